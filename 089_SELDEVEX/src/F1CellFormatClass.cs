/*
 * Declares a COM-imported class whose extern methods have no .NET body: constructing it creates
 * the COM object registered under its Guid, and each call is forwarded into that object. Every
 * property appears as a get_ and set_ pair sharing one DispId. Each accessor takes an index first:
 * a side from F1BorderConstants, a code from F1CellAttrConstants, or an int hSS, with row and
 * column added in the RC forms. Strings cross as BSTRs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// With ClassInterfaceType.None no class interface is generated, so callers reach these members
	/// through IF1CellFormat or F1CellFormat.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("B96F4D3E-7A8E-4B55-AE22-1DAD515991D3")]
	public class F1CellFormatClass : IF1CellFormat, F1CellFormat
	{
		/// <summary>
		/// The shared DispId 5 makes get_ and set_ the two halves of one indexed property; the
		/// color travels as an OLE_COLOR held in a uint.
		/// </summary>
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: ComAliasName("StdType.OLE_COLOR")]
		public virtual extern uint get_BorderColor([In] F1BorderConstants WhichBorder);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_BorderColor([In] F1BorderConstants WhichBorder, [In][ComAliasName("StdType.OLE_COLOR")] uint pBorderColor);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_NumberFormat([In] int hSS);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_NumberFormat([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pNumberFormat);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_NumberFormatLocal([In] int hSS);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_NumberFormatLocal([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pNumberFormatLocal);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ValidationRule([In] int hSS);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_ValidationRule([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRule);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ValidationRuleLocal([In] int hSS);

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_ValidationRuleLocal([In] int hSS, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRuleLocal);

		/// <summary>
		/// The RC forms take hSS, nRow and nCol as index arguments, so in the setter the new rule
		/// comes fourth, after all three.
		/// </summary>
		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ValidationRuleRC([In] int hSS, [In] int nRow, [In] int nCol);

		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_ValidationRuleRC([In] int hSS, [In] int nRow, [In] int nCol, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRuleRC);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ValidationRuleLocalRC([In] int hSS, [In] int nRow, [In] int nCol);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_ValidationRuleLocalRC([In] int hSS, [In] int nRow, [In] int nCol, [In][MarshalAs(UnmanagedType.BStr)] string pValidationRuleLocalRC);

		/// <summary>
		/// Indexed by F1CellAttrConstants, whose codes start at 8; without MarshalAs, COM interop
		/// carries the bool as a VARIANT_BOOL.
		/// </summary>
		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool get_IsDefined([In] F1CellAttrConstants Attribute);

		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_IsDefined([In] F1CellAttrConstants Attribute, [In] bool pIsDefined);

		/// <summary>
		/// Indexed by F1BorderConstants, whose sides run from -2 (HInside) to 3 (Right).
		/// </summary>
		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool get_IsBorderDefined([In] F1BorderConstants Border);

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_IsBorderDefined([In] F1BorderConstants Border, [In] bool pIsBorderDefined);
	}
}
