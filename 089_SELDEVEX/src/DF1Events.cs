/*
 * Declares the event interface that a COM object calls back through IDispatch: each method is one
 * event, and a call is matched by its DispId, not by method order or name. Several events come in
 * pairs: a plain form passes a BSTR or short by reference, and a Safe form under its own DispId
 * passes F1EventArg interface references instead. Parameters marked [In][Out] carry values both
 * ways, so a handler can change an edit string, key code or flag before the call returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// InterfaceIsIDispatch sends every call through IDispatch::Invoke keyed by DispId, so
	/// renumbering a DispId here breaks the link to the event source; FHidden keeps the interface
	/// out of type-library browsers.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("B96F4D02-7A8E-4B55-AE22-1DAD515991D3")]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface DF1Events
	{
		/// <summary>
		/// Row and column arrive by value, so the handler can only read them; DblClick, RClick and
		/// RDblClick take the same pair.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Click(int nRow, int nCol);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void DblClick(int nRow, int nCol);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void CancelEdit();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SelChange();

		/// <summary>
		/// EditString and Cancel are [In][Out] BSTR and short references: the handler reads the
		/// current values, and whatever it assigns is marshaled back to the caller when the call
		/// returns; EndEdit has the same shape.
		/// </summary>
		[DispId(5)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void StartEdit([In][Out][MarshalAs(UnmanagedType.BStr)] ref string EditString, [In][Out] ref short Cancel);

		/// <summary>
		/// Safe counterpart of StartEdit: both values arrive as F1EventArg references marked [In]
		/// only, so reassigning the parameter itself is not copied back. The Safe forms use DispIds
		/// 22 to 27, after the plain events' 1 to 21.
		/// </summary>
		[DispId(22)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SafeStartEdit([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg EditString, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg CancelFlag);

		[DispId(6)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void EndEdit([In][Out][MarshalAs(UnmanagedType.BStr)] ref string EditString, [In][Out] ref short Cancel);

		[DispId(23)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SafeEndEdit([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg EditString, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg CancelFlag);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void StartRecalc();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void EndRecalc();

		[DispId(9)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void TopLeftChanged();

		/// <summary>
		/// ObjName is a BSTR reference and ObjID an int by value; ObjDblClick, ObjValueChanged,
		/// ObjGotFocus and ObjLostFocus take the same pair.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ObjClick([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ObjDblClick([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void RClick(int nRow, int nCol);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void RDblClick(int nRow, int nCol);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ObjValueChanged([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Modified();

		/// <summary>
		/// -605, -607 and -606 are the standard OLE stock-event DispIds for MouseDown, MouseUp and
		/// MouseMove; x and y are typed as pixel positions through the StdType aliases.
		/// </summary>
		[DispId(-605)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void MouseDown(short Button, short Shift, [ComAliasName("StdType.OLE_XPOS_PIXELS")] int x, [ComAliasName("StdType.OLE_YPOS_PIXELS")] int y);

		[DispId(-607)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void MouseUp(short Button, short Shift, [ComAliasName("StdType.OLE_XPOS_PIXELS")] int x, [ComAliasName("StdType.OLE_YPOS_PIXELS")] int y);

		[DispId(-606)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void MouseMove(short Button, short Shift, [ComAliasName("StdType.OLE_XPOS_PIXELS")] int x, [ComAliasName("StdType.OLE_YPOS_PIXELS")] int y);

		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ObjGotFocus([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

		[DispId(17)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ObjLostFocus([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

		/// <summary>
		/// Sheet, row and column come by value, while the entry text, the message and the action
		/// code are [In][Out], so the handler may overwrite any of the three for the caller to read
		/// back.
		/// </summary>
		[DispId(18)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ValidationFailed([In][Out][MarshalAs(UnmanagedType.BStr)] ref string pEntry, [In] int nSheet, [In] int nRow, [In] int nCol, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pShowMessage, [In][Out] ref short pAction);

		[DispId(24)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SafeValidationFailed([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg EntryString, int nSheet, int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg MessageString, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg Action);

		/// <summary>
		/// -603, -602 and -604 are the stock KeyPress, KeyDown and KeyUp DispIds; the key value is
		/// [In][Out] and can be replaced by the handler, while Shift is passed by value.
		/// </summary>
		[DispId(-603)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyPress([In][Out] ref short KeyAscii);

		[DispId(-602)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyDown([In][Out] ref short KeyCode, short Shift);

		[DispId(-604)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void KeyUp([In][Out] ref short KeyCode, short Shift);

		[DispId(19)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Found([In] int nSheet, [In] int nRow, [In] int nCol, [In][Out] ref short pCancel);

		[DispId(25)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SafeFound(int nSheet, int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg CancelFlag);

		[DispId(20)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void BeforeReplace([In][Out][MarshalAs(UnmanagedType.BStr)] ref string newString, [In] int nSheet, [In] int nRow, [In] int nCol, [In][Out] ref short pAction);

		[DispId(26)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SafeBeforeReplace([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg newString, int nSheet, int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg Action);

		[DispId(21)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ODBCExecuteError([In] int nRow, [In] int nCol, [In][Out] ref short pAction);

		[DispId(27)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SafeODBCExecuteError(int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg Action);

		[DispId(28)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void StartRangeMove();

		/// <summary>
		/// copyFlag is input only and Cancel is [In][Out]; EndFillRange carries the same Cancel
		/// reference without a copy flag.
		/// </summary>
		[DispId(29)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void EndRangeMove([In] short copyFlag, [In][Out] ref short Cancel);

		[DispId(30)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void StartFillRange();

		[DispId(31)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void EndFillRange([In][Out] ref short Cancel);

		[DispId(32)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SheetTabDblClick();
	}
}
