using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Returned by ISequencePreflight.GetChanges.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface ISequenceChangeInformation
	{
		/// <summary>
		/// A Flags value, so several reasons can be combined; test single bits, for example
		/// InjectionList | SequenceVariable = 5, and Unrelated = 0 means nothing changed.
		/// </summary>
		SequenceChangeReason Reason { get; }
	}

	/// <summary>
	/// The reason a sequence was changed
	/// </summary>
	[Flags]
	[System.CLSCompliant( true )]
	public enum SequenceChangeReason
	{
		/// <summary>
		/// No change occured.
		/// </summary>
		Unrelated = 0,

		/// <summary>
		/// The list of injections has changed. This also happens after reordering the injections.
		/// </summary>
		InjectionList = 1,

		/// <summary>
		/// The content of the instrument method has been changed. Even switching to a different instrument method triggers this event.
		/// </summary>
		InstrumentMethodContent = 2,

		/// <summary>
		/// The value of a sequence varaible has been changed.
		/// </summary>
		SequenceVariable = 4,
	}
}
