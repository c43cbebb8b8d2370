/*
 * Border line styles numbered 0 to 7 in declaration order, with None as 0 and Hair as 7.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D26-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1BorderStyleConstants
	{
		F1BorderNone,
		F1BorderThin,
		F1BorderMedium,
		F1BorderDashed,
		F1BorderDotted,
		F1BorderThick,
		F1BorderDouble,
		F1BorderHair
	}
}
