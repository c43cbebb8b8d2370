using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Naming of a line or arc of tubes.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface ITubeCollection : IDescription
	{
		/// <summary>
		/// Numbers tubes from firstTube, offset by globalStartIndex.
		/// </summary>
		void AddEnumeration(
						Int32 firstTube,
						Int32 globalStartIndex
						);

		/// <summary>
		/// Numbering with a pattern, where the index replaces the placeholder.
		/// </summary>
		void AddEnumeration(
						 string pattern, // eg "vial0{%d}" is appended the first tube n0 will be appended second n1 etc pp
						 Int32 firstTube,
						 Int32 globalStartIndex
						 );

		/// <summary>
		/// adds enumeration types to the current collection of tubes
		/// </summary>
		void AddEnumeration(
						string [] tubeNames,
						Int32 globalStartIndex
						);

		/// <summary>
		/// Adds names to the current collection of tubes
		/// </summary>
		void AddNames(
						Int32 firstTube
						);

		/// <summary>
		/// Names use the pattern but get no global index.
		/// </summary>
		void AddNames(
						 string pattern, // eg "vial0{%d}" is appended the first tube n0 will be appended second n1 etc pp
						 Int32 firstTube
						 );

		/// <summary>
		/// adds names to the current collection of tubes
		/// </summary>
		void AddNames(
						string [] tubeNames
						);
	}


}
