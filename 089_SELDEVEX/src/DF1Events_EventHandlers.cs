/*
 * Declares one delegate per DF1Events event, each with the exact parameter list and marshalling of
 * the matching COM event method. By-reference parameters are how a handler answers the control: it
 * may rewrite a string or set a short before returning, and the interop layer carries the new
 * value back. The Safe variants carry the same answers in F1EventArg objects marked [In] only, so
 * the handler must change the object itself rather than replace the reference. ComVisible(false)
 * keeps every delegate out of what COM sees.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// Row and column arrive as plain ints passed by value. Changing them inside the handler has no
	/// effect on the caller.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_ClickEventHandler(int nRow, int nCol);

	[ComVisible(false)]
	public delegate void DF1Events_DblClickEventHandler(int nRow, int nCol);

	[ComVisible(false)]
	public delegate void DF1Events_CancelEditEventHandler();

	[ComVisible(false)]
	public delegate void DF1Events_SelChangeEventHandler();

	/// <summary>
	/// [In][Out] together with BStr marshals EditString into the handler and the possibly rewritten
	/// string back out. Cancel likewise returns the handler's value to the caller.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_StartEditEventHandler([In][Out][MarshalAs(UnmanagedType.BStr)] ref string EditString, [In][Out] ref short Cancel);

	/// <summary>
	/// Both arguments are interface references marshalled in only. If the handler assigns a new
	/// object to either parameter, the caller never sees it; only changes made through the existing
	/// object reach the caller.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_SafeStartEditEventHandler([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg EditString, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg CancelFlag);

	[ComVisible(false)]
	public delegate void DF1Events_EndEditEventHandler([In][Out][MarshalAs(UnmanagedType.BStr)] ref string EditString, [In][Out] ref short Cancel);

	[ComVisible(false)]
	public delegate void DF1Events_SafeEndEditEventHandler([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg EditString, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg CancelFlag);

	[ComVisible(false)]
	public delegate void DF1Events_StartRecalcEventHandler();

	[ComVisible(false)]
	public delegate void DF1Events_EndRecalcEventHandler();

	[ComVisible(false)]
	public delegate void DF1Events_TopLeftChangedEventHandler();

	/// <summary>
	/// A ref parameter with no direction attribute still marshals in both directions, so a changed
	/// ObjName goes back to the caller as well.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_ObjClickEventHandler([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

	[ComVisible(false)]
	public delegate void DF1Events_ObjDblClickEventHandler([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

	[ComVisible(false)]
	public delegate void DF1Events_RClickEventHandler(int nRow, int nCol);

	[ComVisible(false)]
	public delegate void DF1Events_RDblClickEventHandler(int nRow, int nCol);

	[ComVisible(false)]
	public delegate void DF1Events_ObjValueChangedEventHandler([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

	[ComVisible(false)]
	public delegate void DF1Events_ModifiedEventHandler();

	/// <summary>
	/// The ComAliasName attributes mark x and y as OLE pixel positions. Both are passed as ints by
	/// value.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_MouseDownEventHandler(short Button, short Shift, [ComAliasName("StdType.OLE_XPOS_PIXELS")] int x, [ComAliasName("StdType.OLE_YPOS_PIXELS")] int y);

	[ComVisible(false)]
	public delegate void DF1Events_MouseUpEventHandler(short Button, short Shift, [ComAliasName("StdType.OLE_XPOS_PIXELS")] int x, [ComAliasName("StdType.OLE_YPOS_PIXELS")] int y);

	[ComVisible(false)]
	public delegate void DF1Events_MouseMoveEventHandler(short Button, short Shift, [ComAliasName("StdType.OLE_XPOS_PIXELS")] int x, [ComAliasName("StdType.OLE_YPOS_PIXELS")] int y);

	[ComVisible(false)]
	public delegate void DF1Events_ObjGotFocusEventHandler([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

	[ComVisible(false)]
	public delegate void DF1Events_ObjLostFocusEventHandler([MarshalAs(UnmanagedType.BStr)] ref string ObjName, int ObjID);

	/// <summary>
	/// The failed entry and its sheet, row and column come in. The entry, the message string and
	/// the short action are in/out, so the handler can rewrite them and the new values are
	/// marshalled back.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_ValidationFailedEventHandler([In][Out][MarshalAs(UnmanagedType.BStr)] ref string pEntry, [In] int nSheet, [In] int nRow, [In] int nCol, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string pShowMessage, [In][Out] ref short pAction);

	[ComVisible(false)]
	public delegate void DF1Events_SafeValidationFailedEventHandler([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg EntryString, int nSheet, int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg MessageString, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg Action);

	/// <summary>
	/// KeyAscii is in/out, so a handler can replace the key value that is handed back.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_KeyPressEventHandler([In][Out] ref short KeyAscii);

	[ComVisible(false)]
	public delegate void DF1Events_KeyDownEventHandler([In][Out] ref short KeyCode, short Shift);

	[ComVisible(false)]
	public delegate void DF1Events_KeyUpEventHandler([In][Out] ref short KeyCode, short Shift);

	[ComVisible(false)]
	public delegate void DF1Events_FoundEventHandler([In] int nSheet, [In] int nRow, [In] int nCol, [In][Out] ref short pCancel);

	[ComVisible(false)]
	public delegate void DF1Events_SafeFoundEventHandler(int nSheet, int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg CancelFlag);

	[ComVisible(false)]
	public delegate void DF1Events_BeforeReplaceEventHandler([In][Out][MarshalAs(UnmanagedType.BStr)] ref string newString, [In] int nSheet, [In] int nRow, [In] int nCol, [In][Out] ref short pAction);

	[ComVisible(false)]
	public delegate void DF1Events_SafeBeforeReplaceEventHandler([In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg newString, int nSheet, int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg Action);

	[ComVisible(false)]
	public delegate void DF1Events_ODBCExecuteErrorEventHandler([In] int nRow, [In] int nCol, [In][Out] ref short pAction);

	[ComVisible(false)]
	public delegate void DF1Events_SafeODBCExecuteErrorEventHandler(int nRow, int nCol, [In][MarshalAs(UnmanagedType.Interface)] ref F1EventArg Action);

	[ComVisible(false)]
	public delegate void DF1Events_StartRangeMoveEventHandler();

	/// <summary>
	/// copyFlag is input only. Cancel is the only parameter that carries the handler's answer back.
	/// </summary>
	[ComVisible(false)]
	public delegate void DF1Events_EndRangeMoveEventHandler([In] short copyFlag, [In][Out] ref short Cancel);

	[ComVisible(false)]
	public delegate void DF1Events_StartFillRangeEventHandler();

	[ComVisible(false)]
	public delegate void DF1Events_EndFillRangeEventHandler([In][Out] ref short Cancel);

	[ComVisible(false)]
	public delegate void DF1Events_SheetTabDblClickEventHandler();
}
