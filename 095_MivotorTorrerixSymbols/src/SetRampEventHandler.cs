using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Switched between event based and. ramp based devices..
	/// </summary>
	[System.CLSCompliant( true )]
	public delegate void SetRampEventHandler( Mivotor.Torrerix.Symbols.SetRampEventArgs args );
}
