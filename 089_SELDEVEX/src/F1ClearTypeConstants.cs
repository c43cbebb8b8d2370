/*
 * Clear operation codes 0 to 3, in the order Dlg, All, Formats, Values.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D19-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1ClearTypeConstants
	{
		F1ClearDlg,
		F1ClearAll,
		F1ClearFormats,
		F1ClearValues
	}
}
