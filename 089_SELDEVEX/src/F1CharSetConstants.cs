/*
 * Character-set codes whose values match the Windows GDI font charset numbers; members are not in
 * numeric order, so Johab (130) follows Oem (255), and Mac is 77.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D3B-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1CharSetConstants
	{
		F1AnsiCharSet = 0,
		F1SymbolCharSet = 2,
		F1ShiftJisCharSet = 128,
		F1HangeulCharSet = 129,
		F1GB2312CharSet = 134,
		F1ChineseBig5CharSet = 136,
		F1OemCharSet = 255,
		F1JohabCharSet = 130,
		F1HebrewCharSet = 177,
		F1ArabicCharSet = 178,
		F1GreekCharSet = 161,
		F1TurkishCharSet = 162,
		F1VietnameseCharSet = 163,
		F1ThaiCharSet = 222,
		F1EastEuropeCharSet = 238,
		F1RussianCharSet = 204,
		F1MacCharSet = 77,
		F1BalticCharSet = 186
	}
}
