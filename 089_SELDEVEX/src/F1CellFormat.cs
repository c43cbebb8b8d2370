using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// The coclass interface of the cell format: "new F1CellFormat()" creates F1CellFormatClass.
	/// </summary>
	[ComImport]
	[Guid("00020400-0000-0000-C000-000000000046")]
	[CoClass(typeof(F1CellFormatClass))]
	public interface F1CellFormat : IF1CellFormat
	{
	}
}
