/*
 * Handler signature for IDevice.OnSetTimeTable and IDevice.OnPreflightSetTimeTable.
 */
using System;

namespace Mivotor.Torrerix.Symbols
{
	[System.CLSCompliant( true )]
	public delegate void SetTimeTableEventHandler( SetTimeTableEventArgs args );
}
