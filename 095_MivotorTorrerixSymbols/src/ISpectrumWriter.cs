using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Writing PDA and Fluorescence spectrum for testing
	/// IMPORTANT - with few exceptions, no consecutive WriteSpectrum() call, i.e.
	/// spectra waiting for data between these calls are deleted
	/// </summary>
	[System.CLSCompliant( true )]
    public interface ISpectrumWriter{
        /// <summary>
        /// Set all fields, then call Save to write one spectrum.
        /// </summary>
        string Name { get; set; }
		string Comment { get; set; }
		int WavelengthMinimum { get; set; }
		int WavelengthMaximum { get; set; }
		double SignalFactor { get; set; }
		/// <summary>
		/// Values are raw ints; SignalFactor scales them.
		/// </summary>
		int [] DataPoints { get; set; }
		string Unit { get; set; }
		RetentionTime Retention { get; set; }
		/// <summary>
		/// Writes the spectrum from the fields set above.
		/// </summary>
		void Save();
		/// <summary>
		/// There is a funky design in chromeleon data acquisition caching that Serial number needs to be
		/// toggled from an fork to EOF during acquisition. Do not use except for driver support.
		/// </summary>
		/// <remarks>This method is obsolete as of Chromeleon 7.2. Calls to this method are just ignored.</remarks>
		[Obsolete]
		void UpdateSerialNo();

		/// <summary>
		/// Append one meta data entry with a fix name string and a script callable string number affix.
		/// </summary>
		void SetMetaDataEntry( ISpectrumMetaData data );

		/// <summary>
		/// Clean the cached set of meta data for the next spectrum
		/// </summary>
		void CleanMetaDataList();
		
		/// <summary>
		/// Describes the kind of detection and the spectral field the spectrum belongs to.
		/// </summary>
		DetectionPrinciple DetectionPrinciple { get; set; }
		/// <summary>
		/// Name of the spectral field this spectrum is written to.
		/// </summary>
		string SpectralFieldName { get; set; }

		/// <summary>
		/// Declare the content of a meta data entry pair which defines the version of the spectral data.
		/// </summary>
		bool IsContinuousAcq { get; set; }
		/// <summary>
		/// Convenience method to stop consecutive injections and partial hold down
		/// </summary>
		/// <remarks>This method is obsolete as of Chromeleon 7.2. Calls to this method are just ignored.</remarks>
		[Obsolete]
		void NoMoreData();
	}

	/// <summary>
	/// Writing PDA, Fluorescence, and Mass spectrum for testing
	/// IMPORTANT - with few exceptions, no consecutive WriteSpectrum() call, i.e.
	/// spectra waiting for data between these calls are deleted
	/// </summary>
	[System.CLSCompliant( true )]
	public interface ISpectrumWriterExt : ISpectrumWriter
	{
		/// <summary>
		/// Scan axis settings are used by spectra, such as mass spectra, whose axis is not
		/// wavelength.
		/// </summary>
		string ScanType { get; set; }

		/// <summary>
		/// The axis bounds are ints; ScanAxisDivisor presumably scales them.
		/// </summary>
		int ScanAxisMinimum { get; set; }

		int ScanAxisMaximum { get; set; }

		/// <summary>
		/// Write only; there is no getter to read the divisor back.
		/// </summary>
		int ScanAxisDivisor{ set; }

		/// <summary>
		/// Quantity and unit of the scan axis.
		/// </summary>
		string ScanAxisQuantity { get; set; }

		string ScanAxisUnit { get; set; }

		/// <summary>
		/// Quantity of the signal values.
		/// </summary>
		string SignalQuantity { get; set; }
	}
}
