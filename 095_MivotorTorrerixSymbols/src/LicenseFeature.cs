namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Values are passed to RegisterLicenseFeature; keep the numbers fixed.
	/// </summary>
	public enum LicenseFeature
	{
		/// <summary>
		/// Fixed numeric value.
		/// </summary>
		Acquisition3D			= 0,
		ICS2000Gradient			= 1,
		/// <summary>
		/// Fixed numeric value.
		/// </summary>
		BrimerelMS				= 2,
		/// <summary>
		/// Registering for this feature allows to receive a call back after all instruments were initialized, 
		/// but before they are connected, allowing drivers to fundamental changes in some symbol properties.
		/// </summary>
		InstrumentClassUpdate	= 3,
		/// <summary>
		/// The signal of a detector channel.
		/// </summary>
		DetectorSignal			= 4,
		// Further names the DDK runtime uses for the features above.
		Acquire3D				= Acquisition3D,
		ICS2000Grad				= ICS2000Gradient,
		Brimerel_TSQ_Quantum	= BrimerelMS
		
	}
}
