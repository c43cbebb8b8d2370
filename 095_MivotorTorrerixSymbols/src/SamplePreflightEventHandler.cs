/*
 * Handler signature for IDevice.OnBatchPreflightSample, raised for each device and injection.
 */
using System;

namespace Mivotor.Torrerix.Symbols
{
	[System.CLSCompliant( true )]
	public delegate void SamplePreflightEventHandler( SamplePreflightEventArgs args );
}
