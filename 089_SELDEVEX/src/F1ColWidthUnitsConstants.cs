/*
 * Column width units: Characters is 0 and Twips is 1.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D0D-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1ColWidthUnitsConstants
	{
		F1ColWidthUnitsCharacters,
		F1ColWidthUnitsTwips
	}
}
