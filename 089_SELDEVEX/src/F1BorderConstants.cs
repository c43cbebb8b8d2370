/*
 * Border sides start at -2: HInside is -2, VInside -1, Top 0, Left 1, Bottom 2 and Right 3.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D25-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1BorderConstants
	{
		F1HInsideBorder = -2,
		F1VInsideBorder,
		F1TopBorder,
		F1LeftBorder,
		F1BottomBorder,
		F1RightBorder
	}
}
