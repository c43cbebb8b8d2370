/*
 * Handler signature for IDevice's OnLatch and OnSync events.
 */
using System;

namespace Mivotor.Torrerix.Symbols
{
	[System.CLSCompliant( true )]
	public delegate void RuntimeEventHandler( RuntimeEventArgs args );
}
