/*
 * Codes 0 to 2, with NoCell as 0, then Value and Text.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D1F-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1ControlCellConstants
	{
		F1ControlNoCell,
		F1ControlCellValue,
		F1ControlCellText
	}
}
