using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Sub table that manages the descriptions of the tubes in a fraction collection
	/// within a Chromeleon instrument and within an instrument configuration.
	/// For multi rack fraction collections that allow movements of racks, different
	/// distortions are needed for different zstates.
	/// 
	/// This sub table supports the enumeration of types and distortion values. walking
	/// the fraction collection xml with a person familiar with the fraction collection
	/// in the configuration is the most efficient way to complete the xml.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IRectangularTubeCollection : IDescription
	{
		/// <summary>
		/// firstTube and globalStartIndex set where numbering starts; the scheme sets the order in
		/// which tubes are counted.
		/// </summary>
		void AddEnumeration	(
							EnumerationScheme enumerationScheme,
							Int32 firstTube,
							Int32 globalStartIndex
							);

		/// <summary>
		/// Same as the overload above but with a name pattern; for the pattern format see
		/// ITubeCollection.
		/// </summary>
		void AddEnumeration	(
							EnumerationScheme enumerationScheme,
							string pattern,
							Int32 firstTube,
							Int32 globalStartIndex
							);

		/// <summary>
		/// adds enumeration types to the current collection of tubes
		/// </summary>
		void AddEnumeration	(
							EnumerationScheme enumerationScheme,
							string [] tubeNames,
							Int32 globalStartIndex
							);

		/// <summary>
		/// Support for arc and rectangle distortion generators.
		/// </summary>
		void SetDistortion	( Distortion distortion );
	}
}
