/*
 * Cell attribute codes start at 8, not 0, so HorizontalAlign is 8, WordWrap 9 and ValidationText
 * 27; F1CellFormatClass's get_IsDefined and set_IsDefined take these values as their index.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D3C-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1CellAttrConstants
	{
		F1CellAlignHorizontal = 8,
		F1CellWordWrap,
		F1CellAlignVertical,
		F1CellFontName,
		F1CellFontCharSet,
		F1CellFontSize,
		F1CellFontBold,
		F1CellFontItalic,
		F1CellFontUnderline,
		F1CellFontStrikeout,
		F1CellFontColor,
		F1CellNumberFormat,
		F1CellPatternStyle,
		F1CellPatternFG,
		F1CellPatternBG,
		F1CellProtectionLocked,
		F1CellProtectionHidden,
		F1CellValidationRule,
		F1CellValidationText
	}
}
