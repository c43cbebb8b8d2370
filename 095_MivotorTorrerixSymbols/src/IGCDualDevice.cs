using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A dual GC device is a single device that serves two instruments, each with its own
	/// description, and holds the shared operation, sharing and timeout properties.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IGCDualDevice : IDevice
	{
		/// <summary>
		/// Callback for equal programs check
		/// </summary>
		event CompareProgramsEventHandler EqualProgramsCallback;

		/// <summary>
		/// Description of 1st instrument
		/// </summary>
		string Instrument1Description { get; set; }
		/// <summary>
		/// Description of 2nd instrument
		/// </summary>
		string Instrument2Description { get; set; }

		/// <summary>
		/// Gets the operation of the GC.
		/// </summary>
		IIntProperty DualOperationProperty { get; }
		/// <summary>
		/// Gets the Instrument that has exclusive access to its common resources (e.g. oven).
		/// </summary>
		IIntProperty SharableProperty { get; }
		/// <summary>
		/// Gets the time out for an idle instrument to start.
		/// </summary>
		IIntProperty DualTimeoutProperty { get; }
	}
}
