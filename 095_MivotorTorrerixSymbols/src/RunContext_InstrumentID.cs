/*
 * A flags enumeration with one bit for each of sixteen instruments, so that
 * IRunContext.InstrumentID can mark several instruments at once.
 */
using System;

namespace Mivotor.Torrerix.Symbols
{

	[Flags]
	public enum RunContext_InstrumentID
	{
		None = 0,
		Instrument1 = (1 << 0),
		Instrument2 = (1 << 1),
		/// <summary>
		/// Instrument1 | Instrument3 gives 1 + 4 = 5.
		/// </summary>
		Instrument3 = (1 << 2),
		Instrument4 = (1 << 3),
		Instrument5 = (1 << 4),
		Instrument6 = (1 << 5),
		Instrument7 = (1 << 6),
		Instrument8 = (1 << 7),
		Instrument9 = (1 << 8),
		Instrument10 = (1 << 9),
		Instrument11 = (1 << 10),
		Instrument12 = (1 << 11),
		Instrument13 = (1 << 12),
		Instrument14 = (1 << 13),
		Instrument15 = (1 << 14),
		Instrument16 = (1 << 15),
	}
}
