/*
 * Declares the .NET event face of the DF1Events source interface, so a client adds and removes
 * handlers with ordinary event syntax. The ComEventInterface attribute makes the runtime route
 * those add and remove calls to DF1Events_EventProvider. Each event uses the delegate type
 * declared for it, so its parameters and by-reference outputs match the COM method of the same
 * name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// The events of DF1Events as .NET events; the runtime serves them on the control through
	/// DF1Events_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(DF1Events), typeof(DF1Events_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface DF1Events_Event
	{
		/// <summary>
		/// Each event pairs with the delegate named DF1Events_ plus the event name plus
		/// EventHandler. A handler whose signature does not match that delegate will not compile
		/// against the event.
		/// </summary>
		event DF1Events_ClickEventHandler Click;

		event DF1Events_DblClickEventHandler DblClick;

		event DF1Events_CancelEditEventHandler CancelEdit;

		event DF1Events_SelChangeEventHandler SelChange;

		event DF1Events_StartEditEventHandler StartEdit;

		/// <summary>
		/// Some events come in pairs, such as StartEdit and SafeStartEdit. The plain one passes
		/// strings and shorts by reference, while the Safe one passes F1EventArg objects. A client
		/// that subscribes to both gets a call for each one the control raises.
		/// </summary>
		event DF1Events_SafeStartEditEventHandler SafeStartEdit;

		event DF1Events_EndEditEventHandler EndEdit;

		event DF1Events_SafeEndEditEventHandler SafeEndEdit;

		event DF1Events_StartRecalcEventHandler StartRecalc;

		event DF1Events_EndRecalcEventHandler EndRecalc;

		event DF1Events_TopLeftChangedEventHandler TopLeftChanged;

		event DF1Events_ObjClickEventHandler ObjClick;

		event DF1Events_ObjDblClickEventHandler ObjDblClick;

		event DF1Events_RClickEventHandler RClick;

		event DF1Events_RDblClickEventHandler RDblClick;

		event DF1Events_ObjValueChangedEventHandler ObjValueChanged;

		event DF1Events_ModifiedEventHandler Modified;

		event DF1Events_MouseDownEventHandler MouseDown;

		event DF1Events_MouseUpEventHandler MouseUp;

		event DF1Events_MouseMoveEventHandler MouseMove;

		event DF1Events_ObjGotFocusEventHandler ObjGotFocus;

		event DF1Events_ObjLostFocusEventHandler ObjLostFocus;

		event DF1Events_ValidationFailedEventHandler ValidationFailed;

		event DF1Events_SafeValidationFailedEventHandler SafeValidationFailed;

		event DF1Events_KeyPressEventHandler KeyPress;

		event DF1Events_KeyDownEventHandler KeyDown;

		event DF1Events_KeyUpEventHandler KeyUp;

		event DF1Events_FoundEventHandler Found;

		event DF1Events_SafeFoundEventHandler SafeFound;

		event DF1Events_BeforeReplaceEventHandler BeforeReplace;

		event DF1Events_SafeBeforeReplaceEventHandler SafeBeforeReplace;

		event DF1Events_ODBCExecuteErrorEventHandler ODBCExecuteError;

		event DF1Events_SafeODBCExecuteErrorEventHandler SafeODBCExecuteError;

		event DF1Events_StartRangeMoveEventHandler StartRangeMove;

		event DF1Events_EndRangeMoveEventHandler EndRangeMove;

		event DF1Events_StartFillRangeEventHandler StartFillRange;

		event DF1Events_EndFillRangeEventHandler EndFillRange;

		event DF1Events_SheetTabDblClickEventHandler SheetTabDblClick;
	}
}
