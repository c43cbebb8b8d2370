using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Called for any start or end of an injection sequence.
	/// </summary>
	[System.CLSCompliant( true )]
	public delegate void SequencePreflightEventHandler( Mivotor.Torrerix.Symbols.SequencePreflightEventArgs args );
}
