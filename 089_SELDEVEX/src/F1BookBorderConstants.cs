/*
 * Two border choices: None is 0 and Thin is 1.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D39-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1BookBorderConstants
	{
		F1BookBorderNone,
		F1BookBorderThin
	}
}
