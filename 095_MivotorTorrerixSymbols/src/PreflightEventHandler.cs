/*
 * Handler signature for IDevice's preflight events, such as OnPreflightBegin.
 */
using System;

namespace Mivotor.Torrerix.Symbols
{
	[System.CLSCompliant( true )]
	public delegate void PreflightEventHandler( PreflightEventArgs args );
}
