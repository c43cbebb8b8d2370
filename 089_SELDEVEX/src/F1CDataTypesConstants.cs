/*
 * Data type codes numbered 0 to 6 in declaration order, with Char first and Long last.
 */
using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	[Guid("B96F4D16-7A8E-4B55-AE22-1DAD515991D3")]
	public enum F1CDataTypesConstants
	{
		F1CDataChar,
		F1CDataDouble,
		F1CDataDate,
		F1CDataTime,
		F1CDataTimeStamp,
		F1CDataBool,
		F1CDataLong
	}
}
