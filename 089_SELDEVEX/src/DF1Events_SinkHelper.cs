/*
 * Implements the DF1Events interface with one public delegate field per event and one method per
 * event that calls that field. Code outside this class sets the field for each event it wants, and
 * the object then receives the control's calls. A method whose field is still null returns at once
 * and leaves every by-reference argument as it came in, so the caller gets its own values back.
 * By-reference arguments are passed straight through, so whatever the delegate writes into them
 * becomes the method's output. Each field holds a single delegate reference, which may be
 * multicast; the class itself never combines or removes delegates.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// The sink advised on the control's connection point: it passes each event to the one delegate
	/// set on it, and drops the events whose delegate is null.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class DF1Events_SinkHelper : DF1Events
	{
		/// <summary>
		/// The field is public so that code outside the class can set it directly. While it is
		/// null, Click does nothing.
		/// </summary>
		public DF1Events_ClickEventHandler m_ClickDelegate;

		public DF1Events_DblClickEventHandler m_DblClickDelegate;

		public DF1Events_CancelEditEventHandler m_CancelEditDelegate;

		public DF1Events_SelChangeEventHandler m_SelChangeDelegate;

		public DF1Events_StartEditEventHandler m_StartEditDelegate;

		public DF1Events_SafeStartEditEventHandler m_SafeStartEditDelegate;

		public DF1Events_EndEditEventHandler m_EndEditDelegate;

		public DF1Events_SafeEndEditEventHandler m_SafeEndEditDelegate;

		public DF1Events_StartRecalcEventHandler m_StartRecalcDelegate;

		public DF1Events_EndRecalcEventHandler m_EndRecalcDelegate;

		public DF1Events_TopLeftChangedEventHandler m_TopLeftChangedDelegate;

		public DF1Events_ObjClickEventHandler m_ObjClickDelegate;

		public DF1Events_ObjDblClickEventHandler m_ObjDblClickDelegate;

		public DF1Events_RClickEventHandler m_RClickDelegate;

		public DF1Events_RDblClickEventHandler m_RDblClickDelegate;

		public DF1Events_ObjValueChangedEventHandler m_ObjValueChangedDelegate;

		public DF1Events_ModifiedEventHandler m_ModifiedDelegate;

		public DF1Events_MouseDownEventHandler m_MouseDownDelegate;

		public DF1Events_MouseUpEventHandler m_MouseUpDelegate;

		public DF1Events_MouseMoveEventHandler m_MouseMoveDelegate;

		public DF1Events_ObjGotFocusEventHandler m_ObjGotFocusDelegate;

		public DF1Events_ObjLostFocusEventHandler m_ObjLostFocusDelegate;

		public DF1Events_ValidationFailedEventHandler m_ValidationFailedDelegate;

		public DF1Events_SafeValidationFailedEventHandler m_SafeValidationFailedDelegate;

		public DF1Events_KeyPressEventHandler m_KeyPressDelegate;

		public DF1Events_KeyDownEventHandler m_KeyDownDelegate;

		public DF1Events_KeyUpEventHandler m_KeyUpDelegate;

		public DF1Events_FoundEventHandler m_FoundDelegate;

		public DF1Events_SafeFoundEventHandler m_SafeFoundDelegate;

		public DF1Events_BeforeReplaceEventHandler m_BeforeReplaceDelegate;

		public DF1Events_SafeBeforeReplaceEventHandler m_SafeBeforeReplaceDelegate;

		public DF1Events_ODBCExecuteErrorEventHandler m_ODBCExecuteErrorDelegate;

		public DF1Events_SafeODBCExecuteErrorEventHandler m_SafeODBCExecuteErrorDelegate;

		public DF1Events_StartRangeMoveEventHandler m_StartRangeMoveDelegate;

		public DF1Events_EndRangeMoveEventHandler m_EndRangeMoveDelegate;

		public DF1Events_StartFillRangeEventHandler m_StartFillRangeDelegate;

		public DF1Events_EndFillRangeEventHandler m_EndFillRangeDelegate;

		public DF1Events_SheetTabDblClickEventHandler m_SheetTabDblClickDelegate;

		/// <summary>
		/// The constructor sets this to 0, and no other member of this class reads or writes it.
		/// Its value is therefore owned entirely by the code that uses the sink.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// The constructor is internal, so only code in this assembly can create sinks. Every field
		/// is set explicitly to the default the runtime would give it anyway, so a new sink
		/// forwards nothing until a delegate is assigned.
		/// </summary>
		internal DF1Events_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_ClickDelegate = null;
			this.m_DblClickDelegate = null;
			this.m_CancelEditDelegate = null;
			this.m_SelChangeDelegate = null;
			this.m_StartEditDelegate = null;
			this.m_SafeStartEditDelegate = null;
			this.m_EndEditDelegate = null;
			this.m_SafeEndEditDelegate = null;
			this.m_StartRecalcDelegate = null;
			this.m_EndRecalcDelegate = null;
			this.m_TopLeftChangedDelegate = null;
			this.m_ObjClickDelegate = null;
			this.m_ObjDblClickDelegate = null;
			this.m_RClickDelegate = null;
			this.m_RDblClickDelegate = null;
			this.m_ObjValueChangedDelegate = null;
			this.m_ModifiedDelegate = null;
			this.m_MouseDownDelegate = null;
			this.m_MouseUpDelegate = null;
			this.m_MouseMoveDelegate = null;
			this.m_ObjGotFocusDelegate = null;
			this.m_ObjLostFocusDelegate = null;
			this.m_ValidationFailedDelegate = null;
			this.m_SafeValidationFailedDelegate = null;
			this.m_KeyPressDelegate = null;
			this.m_KeyDownDelegate = null;
			this.m_KeyUpDelegate = null;
			this.m_FoundDelegate = null;
			this.m_SafeFoundDelegate = null;
			this.m_BeforeReplaceDelegate = null;
			this.m_SafeBeforeReplaceDelegate = null;
			this.m_ODBCExecuteErrorDelegate = null;
			this.m_SafeODBCExecuteErrorDelegate = null;
			this.m_StartRangeMoveDelegate = null;
			this.m_EndRangeMoveDelegate = null;
			this.m_StartFillRangeDelegate = null;
			this.m_EndFillRangeDelegate = null;
			this.m_SheetTabDblClickDelegate = null;
		}

		/// <summary>
		/// Every forwarder works the same way: test the field, then call it with the same
		/// arguments. This method has no by-reference arguments, so it only notifies and returns
		/// nothing to the caller.
		/// </summary>
		public void Click(int nRow, int nCol)
		{
			if (this.m_ClickDelegate != null)
			{
				this.m_ClickDelegate(nRow, nCol);
			}
		}

		public void DblClick(int nRow, int nCol)
		{
			if (this.m_DblClickDelegate != null)
			{
				this.m_DblClickDelegate(nRow, nCol);
			}
		}

		public void CancelEdit()
		{
			if (this.m_CancelEditDelegate != null)
			{
				this.m_CancelEditDelegate();
			}
		}

		public void SelChange()
		{
			if (this.m_SelChangeDelegate != null)
			{
				this.m_SelChangeDelegate();
			}
		}

		/// <summary>
		/// Both arguments are forwarded by reference. If the delegate sets Cancel to 1, the caller
		/// receives 1. With no delegate set, EditString and Cancel return unchanged.
		/// </summary>
		public void StartEdit(ref string EditString, ref short Cancel)
		{
			if (this.m_StartEditDelegate != null)
			{
				this.m_StartEditDelegate(ref EditString, ref Cancel);
			}
		}

		/// <summary>
		/// Forwards the two F1EventArg references, so the delegate acts on the same objects the
		/// caller passed. Any state the delegate changes on them is visible to the caller after
		/// this returns.
		/// </summary>
		public void SafeStartEdit(ref F1EventArg EditString, ref F1EventArg CancelFlag)
		{
			if (this.m_SafeStartEditDelegate != null)
			{
				this.m_SafeStartEditDelegate(ref EditString, ref CancelFlag);
			}
		}

		public void EndEdit(ref string EditString, ref short Cancel)
		{
			if (this.m_EndEditDelegate != null)
			{
				this.m_EndEditDelegate(ref EditString, ref Cancel);
			}
		}

		public void SafeEndEdit(ref F1EventArg EditString, ref F1EventArg CancelFlag)
		{
			if (this.m_SafeEndEditDelegate != null)
			{
				this.m_SafeEndEditDelegate(ref EditString, ref CancelFlag);
			}
		}

		public void StartRecalc()
		{
			if (this.m_StartRecalcDelegate != null)
			{
				this.m_StartRecalcDelegate();
			}
		}

		public void EndRecalc()
		{
			if (this.m_EndRecalcDelegate != null)
			{
				this.m_EndRecalcDelegate();
			}
		}

		public void TopLeftChanged()
		{
			if (this.m_TopLeftChangedDelegate != null)
			{
				this.m_TopLeftChangedDelegate();
			}
		}

		/// <summary>
		/// ObjName is passed by reference and ObjID by value, so only the name can come back
		/// changed.
		/// </summary>
		public void ObjClick(ref string ObjName, int ObjID)
		{
			if (this.m_ObjClickDelegate != null)
			{
				this.m_ObjClickDelegate(ref ObjName, ObjID);
			}
		}

		public void ObjDblClick(ref string ObjName, int ObjID)
		{
			if (this.m_ObjDblClickDelegate != null)
			{
				this.m_ObjDblClickDelegate(ref ObjName, ObjID);
			}
		}

		public void RClick(int nRow, int nCol)
		{
			if (this.m_RClickDelegate != null)
			{
				this.m_RClickDelegate(nRow, nCol);
			}
		}

		public void RDblClick(int nRow, int nCol)
		{
			if (this.m_RDblClickDelegate != null)
			{
				this.m_RDblClickDelegate(nRow, nCol);
			}
		}

		public void ObjValueChanged(ref string ObjName, int ObjID)
		{
			if (this.m_ObjValueChangedDelegate != null)
			{
				this.m_ObjValueChangedDelegate(ref ObjName, ObjID);
			}
		}

		public void Modified()
		{
			if (this.m_ModifiedDelegate != null)
			{
				this.m_ModifiedDelegate();
			}
		}

		/// <summary>
		/// All mouse arguments are passed by value, so this method only notifies and returns
		/// nothing to the caller.
		/// </summary>
		public void MouseDown(short Button, short Shift, int x, int y)
		{
			if (this.m_MouseDownDelegate != null)
			{
				this.m_MouseDownDelegate(Button, Shift, x, y);
			}
		}

		public void MouseUp(short Button, short Shift, int x, int y)
		{
			if (this.m_MouseUpDelegate != null)
			{
				this.m_MouseUpDelegate(Button, Shift, x, y);
			}
		}

		public void MouseMove(short Button, short Shift, int x, int y)
		{
			if (this.m_MouseMoveDelegate != null)
			{
				this.m_MouseMoveDelegate(Button, Shift, x, y);
			}
		}

		public void ObjGotFocus(ref string ObjName, int ObjID)
		{
			if (this.m_ObjGotFocusDelegate != null)
			{
				this.m_ObjGotFocusDelegate(ref ObjName, ObjID);
			}
		}

		public void ObjLostFocus(ref string ObjName, int ObjID)
		{
			if (this.m_ObjLostFocusDelegate != null)
			{
				this.m_ObjLostFocusDelegate(ref ObjName, ObjID);
			}
		}

		/// <summary>
		/// pEntry, pShowMessage and pAction are passed by reference and carry the delegate's
		/// changes back; the sheet, row and column are copies. For example, if the delegate sets
		/// pAction to 2 and rewrites pShowMessage, the caller receives both new values, because
		/// this method adds no step of its own.
		/// </summary>
		public void ValidationFailed(ref string pEntry, int nSheet, int nRow, int nCol, ref string pShowMessage, ref short pAction)
		{
			if (this.m_ValidationFailedDelegate != null)
			{
				this.m_ValidationFailedDelegate(ref pEntry, nSheet, nRow, nCol, ref pShowMessage, ref pAction);
			}
		}

		public void SafeValidationFailed(ref F1EventArg EntryString, int nSheet, int nRow, int nCol, ref F1EventArg MessageString, ref F1EventArg Action)
		{
			if (this.m_SafeValidationFailedDelegate != null)
			{
				this.m_SafeValidationFailedDelegate(ref EntryString, nSheet, nRow, nCol, ref MessageString, ref Action);
			}
		}

		/// <summary>
		/// KeyAscii is passed by reference, so a delegate that sets it to 0 hands 0 back as the key
		/// value.
		/// </summary>
		public void KeyPress(ref short KeyAscii)
		{
			if (this.m_KeyPressDelegate != null)
			{
				this.m_KeyPressDelegate(ref KeyAscii);
			}
		}

		/// <summary>
		/// KeyCode returns whatever value the delegate leaves in it, while Shift is a copy.
		/// </summary>
		public void KeyDown(ref short KeyCode, short Shift)
		{
			if (this.m_KeyDownDelegate != null)
			{
				this.m_KeyDownDelegate(ref KeyCode, Shift);
			}
		}

		public void KeyUp(ref short KeyCode, short Shift)
		{
			if (this.m_KeyUpDelegate != null)
			{
				this.m_KeyUpDelegate(ref KeyCode, Shift);
			}
		}

		/// <summary>
		/// pCancel is the only output. With no delegate set, it goes back exactly as received.
		/// </summary>
		public void Found(int nSheet, int nRow, int nCol, ref short pCancel)
		{
			if (this.m_FoundDelegate != null)
			{
				this.m_FoundDelegate(nSheet, nRow, nCol, ref pCancel);
			}
		}

		/// <summary>
		/// Mirrors Found, but passes the cancel answer as an F1EventArg reference instead of a
		/// short.
		/// </summary>
		public void SafeFound(int nSheet, int nRow, int nCol, ref F1EventArg CancelFlag)
		{
			if (this.m_SafeFoundDelegate != null)
			{
				this.m_SafeFoundDelegate(nSheet, nRow, nCol, ref CancelFlag);
			}
		}

		public void BeforeReplace(ref string newString, int nSheet, int nRow, int nCol, ref short pAction)
		{
			if (this.m_BeforeReplaceDelegate != null)
			{
				this.m_BeforeReplaceDelegate(ref newString, nSheet, nRow, nCol, ref pAction);
			}
		}

		public void SafeBeforeReplace(ref F1EventArg newString, int nSheet, int nRow, int nCol, ref F1EventArg Action)
		{
			if (this.m_SafeBeforeReplaceDelegate != null)
			{
				this.m_SafeBeforeReplaceDelegate(ref newString, nSheet, nRow, nCol, ref Action);
			}
		}

		/// <summary>
		/// Follows the same pattern: row and column come in, and pAction is the single in/out
		/// value.
		/// </summary>
		public void ODBCExecuteError(int nRow, int nCol, ref short pAction)
		{
			if (this.m_ODBCExecuteErrorDelegate != null)
			{
				this.m_ODBCExecuteErrorDelegate(nRow, nCol, ref pAction);
			}
		}

		public void SafeODBCExecuteError(int nRow, int nCol, ref F1EventArg Action)
		{
			if (this.m_SafeODBCExecuteErrorDelegate != null)
			{
				this.m_SafeODBCExecuteErrorDelegate(nRow, nCol, ref Action);
			}
		}

		public void StartRangeMove()
		{
			if (this.m_StartRangeMoveDelegate != null)
			{
				this.m_StartRangeMoveDelegate();
			}
		}

		/// <summary>
		/// copyFlag reaches the delegate as a copy, so only Cancel can come back changed.
		/// </summary>
		public void EndRangeMove(short copyFlag, ref short Cancel)
		{
			if (this.m_EndRangeMoveDelegate != null)
			{
				this.m_EndRangeMoveDelegate(copyFlag, ref Cancel);
			}
		}

		public void StartFillRange()
		{
			if (this.m_StartFillRangeDelegate != null)
			{
				this.m_StartFillRangeDelegate();
			}
		}

		public void EndFillRange(ref short Cancel)
		{
			if (this.m_EndFillRangeDelegate != null)
			{
				this.m_EndFillRangeDelegate(ref Cancel);
			}
		}

		/// <summary>
		/// Like the other forwarders, this drops the event when no delegate is set. Any exception
		/// the delegate throws propagates out of this method.
		/// </summary>
		public void SheetTabDblClick()
		{
			if (this.m_SheetTabDblClickDelegate != null)
			{
				this.m_SheetTabDblClickDelegate();
			}
		}
	}
}
