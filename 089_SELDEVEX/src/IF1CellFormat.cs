/*
 * Declares a cell format's indexed properties for late binding. Each get_ and set_ pair shares one
 * DispId, so the two are the read and write halves of one dispatch property. Border color and the
 * defined flags are indexed by a border or attribute constant. The string properties take a
 * workbook handle, hSS, and the RC forms also take a row and column.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// The default interface of F1CellFormatClass, with the members and DispIds that class
	/// declares. Its interface ID is not among these declarations: it is declared as a dispatch
	/// interface, so calls go through IDispatch by these DispIds.
	/// </summary>
	[ComImport]
	[Guid("00020400-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IF1CellFormat
	{
		/// <summary>
		/// Colors are OLE_COLOR values carried as uint, so a get_ result can go straight back into
		/// set_BorderColor.
		/// </summary>
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: ComAliasName("StdType.OLE_COLOR")]
		uint get_BorderColor([In] F1BorderConstants WhichBorder);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_BorderColor([In] F1BorderConstants WhichBorder, [In][ComAliasName("StdType.OLE_COLOR")] uint pBorderColor);

		/// <summary>
		/// Strings cross as BSTRs in both directions, and each Local form has its own DispId,
		/// separate from the plain form.
		/// </summary>
		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_NumberFormat([In] int hSS);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_NumberFormat([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pNumberFormat);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_NumberFormatLocal([In] int hSS);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_NumberFormatLocal([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pNumberFormatLocal);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ValidationRule([In] int hSS);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_ValidationRule([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRule);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ValidationRuleLocal([In] int hSS);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_ValidationRuleLocal([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRuleLocal);

		/// <summary>
		/// The RC forms take the row and column after the handle, and the setter takes the new
		/// value last, the order every setter here keeps.
		/// </summary>
		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ValidationRuleRC([In] int hSS, [In] int nRow, [In] int nCol);

		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_ValidationRuleRC([In] int hSS, [In] int nRow, [In] int nCol, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRuleRC);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_ValidationRuleLocalRC([In] int hSS, [In] int nRow, [In] int nCol);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_ValidationRuleLocalRC([In] int hSS, [In] int nRow, [In] int nCol, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRuleLocalRC);

		/// <summary>
		/// IsDefined and IsBorderDefined hold one flag per attribute or border, and set_ writes the
		/// flag for the constant passed.
		/// </summary>
		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool get_IsDefined([In] F1CellAttrConstants Attribute);

		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_IsDefined([In] F1CellAttrConstants Attribute, [In] bool pIsDefined);

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool get_IsBorderDefined([In] F1BorderConstants Border);

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_IsBorderDefined([In] F1BorderConstants Border, [In] bool pIsBorderDefined);
	}
}
