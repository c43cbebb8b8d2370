namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Set of name/value pairs that can be written along with a spectral dataset.
	/// 
	/// This is the documentation for the official user. You may find more information about the specific
	/// impacts that meta data spectra is showing within chromeleon client tools or about some tricks.
	/// 
	/// Meta data entries are essential in aquiring spectra with monochromator based spectral channels. As such you
	/// can use the subset of spectra types to log the actual scan offsets and sizes vs. the required scan size
	/// but you can use it for all other channel types as well to provide you data with additional information about
	/// the measurement conditions of the underlaying channel.
	/// 
	/// You can either use the entib predifined type or you can create free text entries. Free text entries are visible
	/// in the sepctral waves selection on customized display tab pages as shown in permissible tags at the bottom of the
	/// dialog and in the title area of display windows following any data set references. Moreover the name of the subset may
	/// also be used in headings of the 3D plot table columns.
	/// 
	/// As a note of general order, it is essential to be free of text. As such the tags for the predefined entries are
	/// just a value representation if the predefined entries and the driver tool is responsible for defining appropriate interval values
	/// for the expanded display settings. The driver such be able to display all required information in a plausible and intuitive way.
	/// </summary>
	/// <remarks>
	///Milestone 1
	///Background
	///    Is the type of spectral data set actually a spectral background. Applicable to all conditioning options
	///Corrected
	///    Is the type of spectral data set actually a background corrected spectrum. Applicable to all conditioning options
	///Uncorrected
	///    Is the type of spectral data set actually not corrected for background.
	///
	///Milestone 2
	///The most wanted interset is the recognition of scans, what can be done by finding icons for dynamically creating these icons
	///or rather limiting the set of special meta data keywords to those defined tags.
	///
	///Excitation
	///    Is the excitation wavelength and obviously a wanted entry
	///Emission
	///    Is the emission wavelength and obviously a wanted entry
	///Synchronous
	///    Is the synchronous wavelength and obviously a wanted entry. Additional icons are definitely possible if the driver shows more care
	///    about the spectrum meta datas interpretation
	///Sens
	///    Is a the sensitivity factor for the flure detector. This is to make the spectral data visible to users. The factor is already incoprated
	///    in the actual stored readings and can be used to adjust trace displays and for integration calculations..
	///Scan
	///    Is a format structure that describes scan start and end values and how many discreet intevals were interpolated.
	///
	///Summary information for displaying spectra or chromatographic traces in the right order
	///Note these entries may also be seen as statistical summary values for some spectral data.
    //-    Signal Type
///
///-    Duration
///
///Status. This is finally combined by status and will end either in an icon or in a statement in the 3D plot table.
///
///-    Signal status
	///</remarks>
    public interface ISpectrumMetaData
	{
		/// <summary>
		/// Number of LoadingAbs pairs
		/// </summary>
		int NumberOfEntries { get; }

		/// <summary>
		/// Name of the I-th display value pair
		/// </summary>
		string ShortName( int idx );

		/// <summary>
		/// name of the I-th value pair
		/// </summary>
		string Name( int idx );

		/// <summary>
		/// String representation of the I-e Value pair
		/// </summary>
		string Value( int idx );

		/// <summary>
		/// Compare a set of entries
		/// </summary>
		bool IsSameMetaDataAs( ISpectrumMetaData metaData );
		
		/// <summary>
		/// A property, not a method, even though it produces serialized text.
		/// </summary>
		string ToXml	{ get; }
	}
}
