using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Switched between event based and. ramp based devices..
	/// </summary>
	[System.CLSCompliant( true )]
	public delegate void SetPropertyEventHandler( Mivotor.Torrerix.Symbols.SetPropertyEventArgs args );
}
