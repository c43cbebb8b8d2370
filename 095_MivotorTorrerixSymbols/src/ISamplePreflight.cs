using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Per sample data made available to OnBatchPreflightSample.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface ISamplePreflight : IBatchEntryPreflight
	{
		/// <summary>
		/// Identity and content of the sample being preflighted.
		/// </summary>
		string LocalUrl { get; }
		int Number { get; }
		string Position { get; }
		Double InjectVolume { get; }
		/// <summary>
		/// Shows whether this sample is a repeat.
		/// </summary>
		bool IsRepeated { get; }
		SampleType SampleType { get; }
		string ID { get; }
		string Name { get; }
		string Comment { get; }
		/// <summary>
		/// Custom variables that belong to this injection; the sequence-wide ones are on
		/// ISequencePreflight.
		/// </summary>
		List<ICustomVariable> CustomInjectionVariables { get; }
	}

	/// <summary>
	/// The type of the sample, corresponding to the available types in the dialog box used to set up the properties of a sample within a sequence.
	/// </summary>
	public enum SampleType
	{
		/// <summary>
		/// Value 3 is not used, so the numbers are not consecutive; do not renumber them.
		/// </summary>
		Unknown = 0,
		Blankrun = 1,
		Validation = 2,
		Standard = 4,
		Bracketed = 5,
		Matrix = 6,
		Spiked = 7,
		Unspiked = 8,
		Blank = Blankrun,
	}
}
