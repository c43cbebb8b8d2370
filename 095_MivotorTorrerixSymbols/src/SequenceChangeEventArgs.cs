using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Called in the case of any change to a sequence, including starting and ending it
	/// </summary>
	[System.CLSCompliant( true )]
	public delegate void SequenceChangeEventHandler( Mivotor.Torrerix.Symbols.SequencePreflightEventArgs oldSequenceArgs, Mivotor.Torrerix.Symbols.SequencePreflightEventArgs newSequenceArgs );
}
