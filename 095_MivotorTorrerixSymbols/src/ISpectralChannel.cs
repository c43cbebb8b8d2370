namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// An interface for representing a Mivotor Chromeleon Spectral channel driver, i.e.
	/// a PDA or a WPS channel. It it used to adjust the generated data to be flexibly
	/// presented. 
	/// </summary>
	[System.CLSCompliant( true )]
	public interface ISpectralChannel : IDevice
	{
		/// <summary>
		/// Gets the property for the signal trace display factor.
		/// </summary>
		IDoubleProperty SignalFactorProperty { get; }

		/// <summary>
		/// Gets the timeing/timing correcting property.
		/// </summary>
		IDoubleProperty RetentionProperty { get; }

		/// <summary>
		/// Gets the data rate limiter/multiplier.
		/// </summary>
		IIntProperty TimeStepFactorProperty { get; }

		/// <summary>
		/// Gets the data rate reducer.
		/// </summary>
		IIntProperty TimeStepDivisorProperty { get; }

		/// <summary>
		/// Gets the allocated acquisition state which can be toggled on and off by a method program
		/// to save memory and computer resources while no data is being acquired.
		/// </summary>
		IIntProperty AcquisitionStateProperty { get; }

		/// <summary>
		/// Gets the acquisition off command (event) for this spectral channel.
		/// This event is executed inside the starter thread and should immeditely send one or some commands to
		/// the instrument which are required to implement the total suspension of theacquisition mode.
		/// </summary>
		ICommand AcquisitionOffCommand { get; }

		/// <summary>
		/// The Acquisition On method is called in a limited context prior to the reala
		/// reset of AcquisitionOff events. However these ar note executed within the start thread.
		/// It is sufficient to deactivate program controlled data resets and return.
		/// </summary>
		ICommand AcquisitionOnCommand { get; }

		/// <summary>
		/// Error notification for acquisition drivers that map more than one signal to a single
		/// channel or WPS extension dlls other channels and need to return the main channels
		/// memory rights.
		/// </summary>
		event DataFinishedEventHandler OnDataFinished;

		/// <summary>
		/// the callback shuts off new memory assignnent for the clients. It ends with a final data finished
		/// event that is to be passed to chromeleon clients.
		/// </summary>
		/// <remarks>This method is obsolete as of Chromeleon 7.2. Calls to this method are just ignored.</remarks>
		[System.Obsolete]
		void NoMoreData();

		// These members are unused but kept to maintain binary compatibility.
#pragma warning disable RS0017, RS0022
		[System.Obsolete]
		int MaximumNumberOfDataPoints
#pragma warning restore RS0017, RS0022
		{
			// Obsolete and not used; kept only so the binary layout stays compatible.
			get;
		}
	}

}
