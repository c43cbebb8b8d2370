namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A set of predefined meta data keywords that should be supported by the visualization tools.
	/// They recognize some behaviour already in chromeelon 7.2, but this enumeratyion is to be
	/// used to allow interprocess tools to recongnize and exploit a growing set of special
	/// meta data rules. 
	/// </summary>
	public enum SpectrumMetaDataSpecialValues
	{
		/// <summary>
		/// Excitation - mostly for fluorimetry/luminescence but it is worth as well
		/// </summary>
		Excitation,
		/// <summary>
		/// Emission - mostly for fluorimetry/luminescence but it is worth as well
		/// </summary>
		Emission,
		/// <summary>
		/// Synchrone value - mostly for fluorimetry/luminescence but it is worth as well
		/// </summary>
		Synchronous,
		/// <summary>
		/// The members after Synchronous have no summaries; the ISpectrumMetaData remarks describe
		/// some of them.
		/// </summary>
		Sens,
		Scan,
		FilterWheel,
		Pmt,
		Background,
		BackgroundID,
		SignalType,
		Duration,
		/// <summary>
		/// Order sets the implicit values; keep it.
		/// </summary>
		SignalStatus,
		// Further names CmHelpers uses for the keywords above.
		SpectrumType = Background,
		Sensitivity = Sens,
		Speed = Scan,
		PMT = Pmt
	}
}
