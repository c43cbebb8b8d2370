using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// An interface for representing a Mivotor Chromeleon PDA channel driver.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IPDAChannel : ISpectralChannel
	{
		/// <summary>
		/// Gets the type for wavelength properties.
		/// </summary>
		ITypeDouble WavelengthType { get; }

		/// <summary>
		/// Gets the lower boundary for the data presentation.
		/// </summary>
		IDoubleProperty MinimumWavelengthProperty { get; }

		/// <summary>
		/// Gets the upper boundary for the data presentation.
		/// </summary>
		IDoubleProperty MaximumWavelengthProperty { get; }

		/// <summary>
		/// Gets the bunching width property.
		/// </summary>
		IDoubleProperty BunchWidthProperty { get; }

		/// <summary>
		/// Gets the wavelength where the reference intensity is measured and therefore
		/// the whole system is normalized.
		/// </summary>
		IDoubleProperty ReferenceWavelengthProperty { get; }

		/// <summary>
		/// Gets the bandwidth property for averaging the reference intensity.
		/// </summary>
		IDoubleProperty ReferenceBandwidthProperty { get; }

		/// <summary>
		/// Gets the value of 1 AU scaled to the spectrum signal factor unit.
		/// </summary>
		double OneAU { get; }

		/// <summary>
		/// Write data to PDA channel for this time step, and indicate if an autozero is to be done.
		/// The data may later be read by Chromeleon to construct a spectrum.
		/// </summary>
		/// <param name="autozero">True, if an autozero has been performed.</param>
		/// <param name="timestamp">The timestamp in instrument's native time format.</param>
		/// <param name="data">A collection of data that must contain as many wavelengths as specified
		/// by the IDevice.Type.Width property at the IPDAChannel.</param>
		/// <remarks>This method is obsolete as of Chromeleon 7.2. Calls to this method are just ignored.</remarks>
		[Obsolete]
        void UpdateData(bool autozero, int timestamp, int[] data );

		/// <summary>
		/// Write data to PDA channel as in UpdateData but also indicate integration time.
		/// </summary>
		/// <param name="autozero">True, if an autozero has been performed.</param>
		/// <param name="timestamp">The timestamp in instrument's native time format.</param>
		/// <param name="integrationtime">The PDA integration time.</param>
		/// <param name="data">A collection of data that must contain as many wavelengths as specified
		/// by the IDevice.Type.Width property at the IPDAChannel.</param>
		/// <remarks>This method is obsolete as of Chromeleon 7.2. Calls to this method are just ignored.</remarks>
		[Obsolete]
        void UpdateData(bool autozero, int timestamp, int integrationtime, int[] data );

		/// <summary>
		/// Gets the PDA write mode which the driver currently sets.
		/// </summary>
		PDAWriteMode WriteMode { get; }

		/// <summary>
		/// Gets or sets the hint for a PDA read mode the driver prefers when providing data for data acquisition.
		/// </summary>
		PDAPreferredReadMode PreferredReadMode { get; set; }
	}
}
