/*
 * Page members are distinct single bits from 1 to 0x10000, so ORing them never overlaps, e.g. Font
 * 4 | Border 8 = 12; AllPages is int.MaxValue, every positive bit set, and AllExcept is
 * int.MinValue, only the sign bit.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D0C-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1DialogPageConstants
	{
		F1AllPages = int.MaxValue,
		F1AllExcept = int.MinValue,
		F1NumberPage = 1,
		F1AlignmentPage = 2,
		F1FontPage = 4,
		F1BorderPage = 8,
		F1PatternsPage = 0x10,
		F1ProtectionPage = 0x20,
		F1ValidationPage = 0x40,
		F1LineStylePage = 0x80,
		F1NamePage = 0x100,
		F1OptionsPage = 0x200,
		F1AutoFillPage = 0x400,
		F1CalculationPage = 0x800,
		F1ColorPage = 0x1000,
		F1EditPage = 0x2000,
		F1GeneralPage = 0x4000,
		F1ViewPage = 0x8000,
		F1SelectionPage = 0x10000
	}
}
