/*
 * Action codes numbered from zero: Yes is 0, No is 1 and Cancel is 2.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D1D-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1BeforeReplaceConstants
	{
		F1ReplaceYes,
		F1ReplaceNo,
		F1ReplaceCancel
	}
}
