using System;

namespace CommandLine
{
	/// <summary>
	/// Specifies the argument multiplicity and requirement.
	/// </summary>
	[Flags]
	public enum ArgumentTypes
	{
		/// <summary>
		/// Specifies that the argument is required.
		/// </summary>
		Required = 0x01,

		/// <summary>
		/// Specifies that the argument is unique.
		/// </summary>
		Unique = 0x02,

		/// <summary>
		/// Specifies that the argument can occur multiple time. 
		/// </summary>
		Multiple = 0x04,

		/// <summary>
		/// Specifies that the argument is optional and can occur at most once.
		/// </summary>
		AtMostOnce = 0x00,

		/// <summary>
		/// When arguments of the same type are encountered, the last one wins.
		/// No error is reported, i.e., parsing won't break.
		/// </summary>
		LastOccurenceWins = 0x04,

		/// <summary>
		/// Specifies that the argument can occur multiple time
		/// but only once per type.
		/// </summary>
		MultipleUnique = 0x06
	}
}
