/*
 * Wraps the WinForms MessageBox so its window can be changed while it is shown. Each Show overload
 * calls Initialize, which can skip the dialog by returning a stored answer; otherwise it installs
 * a call-window-return hook and a mouse hook on the current thread. While MessageBox.Show runs,
 * MessageBoxHookProc relabels the standard buttons from the Translate table on WM_INITDIALOG. On
 * the first WM_ACTIVATE of a dialog-class window it adds an optional checkbox and extra buttons,
 * and on WM_DESTROY it reads the checkbox. MessageMouseHookProc routes clicks on the extra
 * buttons, and Release, run from a finally block, removes both hooks and may store the answer.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
	public class MessageBoxEx : IDisposable
	{

		static int WM_INITDIALOG = 272;
		/// <summary>
		/// Control IDs of the standard message box buttons as returned by GetDlgCtrlID;
		/// MessageBoxEnumProc switches on them and they double as keys into the Translate table by
		/// name.
		/// </summary>
		const int MBOK = 1;
		const int MBCancel = 2;
		const int MBAbort = 3;
		const int MBRetry = 4;
		const int MBIgnore = 5;
		const int MBYes = 6;
		const int MBNo = 7;

		/// <summary>
		/// Win32 message, hook type and window style values used when hooking the dialog and
		/// creating child controls with CreateWindowExW.
		/// </summary>
		private const int WM_DESTROY = 0x0002;
		private const int WM_ACTIVATE = 0x0006;
		private const int WM_SETFONT = 0x0030;
		private const int WM_GETFONT = 0x0031;
		private const int BM_GETCHECK = 0x00F0;
		private const int WM_LBUTTONUP = 0x0202;
		private const int GW_CHILD = 5;
		private const int WH_MOUSE = 7;
		private const int WH_CALLWNDPROCRET = 12;
		/// <summary>
		/// Dialog item IDs passed to GetDlgItem to find the icon and the message text controls of
		/// the message box.
		/// </summary>
		private const int IDC_MESSAGE_ICON = 20;
		private const int IDC_MESSAGE_TEXT = 0xFFFF;
		private const int BS_AUTOCHECKBOX = 0x00000003;
		private const int WS_TABSTOP = 0x00010000;
		private const int WS_GROUP = 0x00020000;
		private const int WS_VISIBLE = 0x10000000;
		private const int WS_CHILD = 0x40000000;

		/// <summary>
		/// Layout read from the mouse hook's lParam; fields must keep this order for
		/// Marshal.PtrToStructure to map them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		class POINT
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		class MHSTRUCT
		{
			public POINT pt;
			public IntPtr hwnd;
			public int wHitTestCode;
			public int dwExtraInfo;
		}

		/// <summary>
		/// Layout read from the WH_CALLWNDPROCRET hook's lParam, describing a message after the
		/// window procedure has handled it; member order must match the native structure.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		class CWPRETSTRUCT
		{
			public IntPtr lResult;
			public IntPtr lParam;
			public IntPtr wParam;
			public uint message;
			public IntPtr hwnd;
		}

		/// <summary>
		/// Lets Initialize fetch a form's Handle through Control.Invoke on the form's own thread.
		/// </summary>
		private delegate IntPtr HandleDelegate(IWin32Window wForm);

		/// <summary>
		/// Hook handles returned by SetWindowsHookEx; zero means not installed, which Release
		/// checks before unhooking.
		/// </summary>
		protected IntPtr m_hHook = IntPtr.Zero;
		protected IntPtr m_MouseHook = IntPtr.Zero;
		/// <summary>
		/// The hook and enumeration delegates are kept in fields so they stay referenced for as
		/// long as native code may call them; a delegate collected while a hook still points at it
		/// would crash the callback.
		/// </summary>
		private HookProc m_hHookProc = null;
		private HookProc m_MouseProc = null;
		private EnumChildProc m_EnumProc = null;

		/// <summary>
		/// Static, so shared by every instance; MessageBoxHookProc resets it to zero right before
		/// each EnumChildWindows pass and MessageBoxEnumProc increments it once per recognised
		/// button.
		/// </summary>
		private static int m_NumberOfButtons = 0;

		/// <summary>
		/// Set by the mouse hook when an extra button with a result ends the dialog; otherwise left
		/// unchanged.
		/// </summary>
		public DialogResult dialogResult = DialogResult.None;

		[DllImport ("user32.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

		[DllImport ("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		private static extern int UnhookWindowsHookEx(IntPtr idHook);

		[DllImport ("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
		private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport ("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr GetModuleHandle(string name);

		[DllImport ("kernel32.dll", CharSet = CharSet.Auto)]
		private static extern int GetCurrentThreadId();

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern int RealGetWindowClass(IntPtr hwnd, IntPtr pszType, int cchType);

		[DllImport ("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetWindowRect(IntPtr hwnd, ref System.Drawing.Rectangle lpRect);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetClientRect(IntPtr hwnd, ref System.Drawing.Rectangle lpRect);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern int ScreenToClient(IntPtr hwnd, ref System.Drawing.Point pt);

		[DllImport ("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetWindowTextLength(IntPtr hWnd);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetDlgCtrlID(IntPtr hwndCtl);

		[DllImport ("user32.dll", CharSet = CharSet.Unicode)]
		private static extern bool SetWindowText(IntPtr hWnd, string lpString);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool EnumChildWindows(IntPtr hWndParent, EnumChildProc lpEnumFunc, IntPtr lParam);

		[DllImport ("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, EntryPoint  = "CreateWindowEx")]
		private static extern IntPtr CreateWindowEx(int dwExStyle, [MarshalAs(UnmanagedType.LPStr)]string lpClassName, [MarshalAs(UnmanagedType.LPStr)]string lpWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

		[DllImport ("user32.dll", CharSet = CharSet.Unicode, EntryPoint  = "CreateWindowEx")]
		private static extern IntPtr CreateWindowExW(int dwExStyle, [MarshalAs(UnmanagedType.LPWStr)]string lpClassName, [MarshalAs(UnmanagedType.LPWStr)]string lpWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr GetDlgItem(IntPtr hwnd, int id);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern void MoveWindow(IntPtr hwnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr GetWindow(IntPtr hwnd, int uCmd);

		[DllImport ("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr EndDialog(IntPtr hwnd, int uCmd);

		/// <summary>
		/// Mouse hook for the current thread: for negative codes it just passes the call on, as
		/// hook rules require. Otherwise it matches the window under the mouse against the extra
		/// buttons created at activation. On a left-button release over one of them it fires that
		/// button's click event and, if the button carries a DialogResult other than None, records
		/// it and closes the dialog with EndDialog using the result's integer value.
		/// </summary>
		private IntPtr MessageMouseHookProc(int _nCode, IntPtr _wParam, IntPtr _lParam)
		{
			if (_nCode < 0)
			{
				return CallNextHookEx(m_MouseHook, _nCode, _wParam, _lParam);
			}
			MHSTRUCT l_MHSTRUCT = (MHSTRUCT) Marshal.PtrToStructure(_lParam, typeof(MHSTRUCT));
			IntPtr l_nextHook = m_MouseHook;

			// The handle array exists only after the activation branch built extra buttons, and
			// m_bActivated is only true once a dialog was seen, so clicks before that are ignored.
			if (l_MHSTRUCT != null && m_bActivated && m_ExtraButtonHandles != null)
			{
				for (int i=0; i < m_ExtraButtonHandles.Length; ++i)
				{
					if (m_ExtraButtonHandles[i] == l_MHSTRUCT.hwnd)
					{
						// For a mouse hook wParam holds the mouse message ID, so comparing it with
						// WM_LBUTTONUP fires the click on release, not on press.
						if(_wParam == (IntPtr)WM_LBUTTONUP)
						{
							ExtraDialogButton extbtn = m_ExtraButtons[i];
							extbtn.FireClickEvent();
							if (extbtn.dialogResult != DialogResult.None)
							{
								dialogResult = extbtn.dialogResult;
								EndDialog(m_hwnd, (int)extbtn.dialogResult);
							}
						}
					}
				}
			}

			return CallNextHookEx(l_nextHook, _nCode, _wParam, _lParam);
		}

		/// <summary>
		/// Runs after each window procedure call on this thread while the message box is up. Three
		/// cases are handled in turn: WM_INITDIALOG for a dialog-class window relabels buttons; the
		/// first WM_ACTIVATE of a dialog adds controls and may recentre; WM_DESTROY of that same
		/// dialog reads the checkbox. Every path ends in CallNextHookEx so other hooks on the
		/// thread still run.
		/// </summary>
		private IntPtr MessageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			if (nCode < 0)
			{
				return CallNextHookEx(m_hHook, nCode, wParam, lParam);
			}
			CWPRETSTRUCT l_MsgStructure = (CWPRETSTRUCT) Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
			IntPtr l_nextHook = m_hHook;

			if (l_MsgStructure.message == WM_INITDIALOG)
			{
				int l_nLength = GetWindowTextLength(l_MsgStructure.hwnd);
				System.Text.StringBuilder l_ClassName = new System.Text.StringBuilder(10);
				GetClassName(l_MsgStructure.hwnd, l_ClassName, l_ClassName.Capacity);
				// "#32770" is the Win32 dialog class, so other windows receiving WM_INITDIALOG on
				// this thread are left alone; the 10-character buffer is enough for that
				// six-character name.
				if (l_ClassName.ToString() == "#32770")
				{
					m_NumberOfButtons = 0;
					EnumChildWindows(l_MsgStructure.hwnd, m_EnumProc, IntPtr.Zero);
					// When the enumeration found exactly one recognised button, the control with
					// ID MBCancel, if present, gets the OK caption (translated or default).
					if (m_NumberOfButtons == 1)
					{
						IntPtr l_hButton = GetDlgItem(l_MsgStructure.hwnd, MBCancel);
						if (l_hButton != IntPtr.Zero)
						{
							string sOk;
							if (m_translate.ContainsKey("MBOK"))
							{
								sOk = m_translate["MBOK"];
							}
							else
							{
								sOk = "OK";
							}
							SetWindowText(l_hButton, sOk);
						}
					}
				}
			}
			else if (!m_bActivated && (l_MsgStructure.message == WM_ACTIVATE) && IsDialogWindow(l_MsgStructure.hwnd))
			{
				m_bActivated = true;
				m_hwnd = l_MsgStructure.hwnd;

				// Fallback of 25 pixels for the checkbox height and left offset when neither the
				// text control nor the dialog reports a font.
				int l_nFontHeight = 25;
				IntPtr l_hFont = IntPtr.Zero;

				// Prefers the message text control's font so added controls match the message
				// text, falling back to the dialog's own font.
				IntPtr l_hButton = GetDlgItem(m_hwnd, IDC_MESSAGE_TEXT);
				if (l_hButton != IntPtr.Zero)
				{
					l_hFont = SendMessage(l_hButton, WM_GETFONT, IntPtr.Zero, IntPtr.Zero);
				}
				else
				{
					l_hFont = SendMessage(m_hwnd, WM_GETFONT, IntPtr.Zero, IntPtr.Zero);
				}
				if (l_hFont != IntPtr.Zero)
				{
					System.Drawing.Font font = Font.FromHfont(l_hFont);
                    l_nFontHeight =  (int)font.GetHeight();
					if (font != null)
						font.Dispose();
				}

				// m_bInject is true only when the read callback returned true in Initialize; only
				// then is the checkbox added, with the AntiNag text as its caption.
				if (m_bInject)
				{
					IntPtr l_hStatic = GetDlgItem(m_hwnd, IDC_MESSAGE_ICON);
					int l_xPosition;

					// The checkbox lines up with the left edge of the icon, converted from screen
					// to dialog client coordinates; without an icon it is indented by the font
					// height.
					if (l_hStatic != IntPtr.Zero)
					{
						Rectangle l_CtlRect = new Rectangle(0, 0, 0, 0);
						GetWindowRect(l_hStatic, ref l_CtlRect);
						Point pt = new Point(l_CtlRect.Left, l_CtlRect.Top);
						ScreenToClient(m_hwnd, ref pt);
						l_xPosition = pt.X;
					}
					else
					{
						l_xPosition = l_nFontHeight;
					}

					Rectangle l_ClientRect = new Rectangle(0, 0, 0, 0);
					GetClientRect(m_hwnd, ref l_ClientRect);

					// Places the checkbox 70 pixels above the client bottom: with a client
					// rectangle of top 0 and bottom 150, y is -70 and the checkbox sits at 80.
					int y = -70 - l_ClientRect.Top;
					int l_yPosition = l_ClientRect.Bottom + y;

					// The checkbox spans from its left offset to the client's right edge; the
					// client rectangle's left is 0, so Width here is the right edge.
					m_hwndBtn = CreateWindowExW(0, "Button", m_strCheck, (BS_AUTOCHECKBOX | WS_CHILD | WS_TABSTOP | WS_VISIBLE), l_xPosition, l_yPosition, l_ClientRect.Width - l_xPosition, l_nFontHeight, m_hwnd, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
					if (m_hwndBtn != IntPtr.Zero && l_hFont != IntPtr.Zero)
					{
						// wParam is the font handle and lParam 1 asks the control to redraw with
						// it.
						IntPtr wPatam = new IntPtr(1);
						SendMessage(m_hwndBtn, WM_SETFONT, l_hFont, wPatam);
					}
				}

				// Extra buttons are added only to OK-only boxes; for other button sets the list is
				// ignored and m_ExtraButtonHandles stays as it was.
				if (m_ExtraButtons.Count > 0 && m_MessageBoxButtons == MessageBoxButtons.OK)
				{
					m_ExtraButtonHandles = new IntPtr[m_ExtraButtons.Count];
					// The dialog's first child window serves as the reference control whose size
					// and position the new buttons copy.
					IntPtr l_hButtonOK = GetWindow(m_hwnd, GW_CHILD);
					if (l_hButtonOK != IntPtr.Zero)
					{
						Rectangle l_rcButtons = new Rectangle(0, 0, 0, 0);
						GetWindowRect(l_hButtonOK, ref l_rcButtons);
						Point pt = new Point(l_rcButtons.Left, l_rcButtons.Top);
						ScreenToClient(m_hwnd, ref pt);
						int x = pt.X;
						int y = pt.Y;
						// GetWindowRect fills the Rectangle with left, top, right, bottom, so the
						// Width and Height fields hold right and bottom; subtracting Left and Top
						// gives the real size.
						int w = l_rcButtons.Width - l_rcButtons.Left;
						int h = l_rcButtons.Height - l_rcButtons.Top;
						for (int i=0; i < m_ExtraButtons.Count; ++i)
						{
							// Each extra button is stepped left by its width plus a 5-pixel gap:
							// with the reference at x 200 and width 75, the first goes to 120 and
							// the second to 40.
							x += (-5-w);
							string ButtonText = m_ExtraButtons[i].ButtonCaption;
							m_ExtraButtonHandles[i] = CreateWindowExW(0, "Button", ButtonText, (WS_CHILD | WS_TABSTOP | WS_GROUP | WS_VISIBLE), x,y,w,h, m_hwnd, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
							if (m_ExtraButtonHandles[i] != IntPtr.Zero && l_hFont != IntPtr.Zero)
							{
								IntPtr wPatam = new IntPtr(1);
								SendMessage(m_ExtraButtonHandles[i], WM_SETFONT, l_hFont, wPatam);
							}

						}
					}
				}

				// Centres the dialog over the owner window using the same right/bottom reading of
				// the Rectangle. Owner at left 100, top 100, right 900, bottom 700 with a 300×200
				// dialog gives tempX 250 and x 350, and tempY 200 and y 300. This only runs when
				// Initialize received a non-null form.
				if (m_owner != IntPtr.Zero)
				{
					Rectangle l_rcNewDlg = new Rectangle(0,0,0,0);
					Rectangle l_rcOriginal = new Rectangle(0,0,0,0);

					GetWindowRect(m_hwnd, ref l_rcNewDlg);
					GetWindowRect(m_owner, ref l_rcOriginal);

					int l_xNew = l_rcNewDlg.Width - l_rcNewDlg.Left;
					int l_yNew = l_rcNewDlg.Height - l_rcNewDlg.Top;
					int tempX = (l_rcOriginal.Width - l_xNew - l_rcOriginal.Left) / 2;
					int x = l_rcOriginal.Left + tempX;
					int tempY = (l_rcOriginal.Height - l_yNew - l_rcOriginal.Top) / 2;
					int y = l_rcOriginal.Top + tempY;

					MoveWindow(m_hwnd, x, y, l_xNew, l_yNew, false);
				}
			}
			else if (m_bActivated && l_MsgStructure.message == WM_DESTROY && m_hwnd == l_MsgStructure.hwnd)
			{
				if (m_bInject)
				{
					IntPtr l_Value = SendMessage(m_hwndBtn, BM_GETCHECK, IntPtr.Zero, IntPtr.Zero);
					// BM_GETCHECK returns 1 for a checked box; any other value counts as
					// unchecked.
					m_bCheck = (((int)l_Value) == 1);
				}
			}

			return CallNextHookEx(l_nextHook, nCode, wParam, lParam);
		}

		[return:MarshalAs(UnmanagedType.U1)]
		private bool IsDialogWindow(IntPtr hwnd)
		{
			IntPtr ptrString = Marshal.AllocHGlobal(256);
			RealGetWindowClass(hwnd, ptrString, 256);
			string ClsName = Marshal.PtrToStringAuto(ptrString);
			Marshal.FreeHGlobal(ptrString);
			return (ClsName == "#32770");
		}

		/// <summary>
		/// Target of HandleDelegate, run through Invoke so the handle is read on the form's thread.
		/// </summary>
		private IntPtr GetHandle(IWin32Window wForm)
		{
			return wForm.Handle;
		}

		[return:MarshalAs(UnmanagedType.U1)]
		private bool MessageBoxEnumProc(IntPtr hWnd, IntPtr lParam)
		{
			System.Text.StringBuilder l_ClassName = new System.Text.StringBuilder(10);
			string l_Text;
			GetClassName(hWnd, l_ClassName, l_ClassName.Capacity);
			if (l_ClassName.ToString() == "Button")
			{
				switch (GetDlgCtrlID(hWnd))
				{
					case MBOK:
						if (m_translate.ContainsKey("MBOK"))
						{
							l_Text = m_translate["MBOK"];
						}
						else
						{
							l_Text = "OK";
						}
						SetWindowText(hWnd, l_Text);
						m_NumberOfButtons += 1;
						break;
					case MBCancel:
						if (m_translate.ContainsKey("MBCancel"))
						{
							l_Text = m_translate["MBCancel"];
						}
						else
						{
							l_Text = "Cancel";
						}
						SetWindowText(hWnd, l_Text);
						m_NumberOfButtons += 1;
						break;
					case MBAbort:
						if (m_translate.ContainsKey("MBAbort"))
						{
							l_Text = m_translate["MBAbort"];
						}
						else
						{
							l_Text = "Abort";
						}
						SetWindowText(hWnd, l_Text);
						m_NumberOfButtons += 1;
						break;
					case MBRetry:
						if (m_translate.ContainsKey("MBRetry"))
						{
							l_Text = m_translate["MBRetry"];
						}
						else
						{
							l_Text = "Retry";
						}
						SetWindowText(hWnd, l_Text);
						m_NumberOfButtons += 1;
						break;
					case MBIgnore:
						if (m_translate.ContainsKey("MBIgnore"))
						{
							l_Text = m_translate["MBIgnore"];
						}
						else
						{
							l_Text = "Ignore";
						}
						SetWindowText(hWnd, l_Text);
						m_NumberOfButtons += 1;
						break;
					case MBYes:
						if (m_translate.ContainsKey("MBYes"))
						{
							l_Text = m_translate["MBYes"];
						}
						else
						{
							l_Text = "Yes";
						}
						SetWindowText(hWnd, l_Text);
						m_NumberOfButtons += 1;
						break;
					case MBNo:
						if (m_translate.ContainsKey("MBNo"))
						{
							l_Text = m_translate["MBNo"];
						}
						else
						{
							l_Text = "No";
						}
						SetWindowText(hWnd, l_Text);
						m_NumberOfButtons += 1;
						break;
				}
			}
			return true;
		}

		[return:MarshalAs(UnmanagedType.U1)]
		protected bool Initialize(Form owner, string strKey, ref string strText, ref DialogResult res, MessageBoxButtons _buttons)
		{
			m_bInject = false;
			m_MessageBoxButtons = _buttons;
			if (GetDefaultDialogResponse != null)
			{
				m_bInject = GetDefaultDialogResponse(strKey, out res);
			}
			if (m_bInject && (res != DialogResult.None))
			{
				return false;
			}
			// Strips leading and trailing CR/LF, then always appends two line breaks, so the text
			// passed on ends in exactly one blank line.
			char[] cTrim = {'\r', '\n'};
			string l_strText = strText.Trim(cTrim);
			strText = l_strText;
			strText += "\r" + "\n" + "\r" + "\n";

			m_bCheck = false;
			m_bActivated = false;

			m_hwnd = IntPtr.Zero;
			m_hwndBtn = IntPtr.Zero;
			m_owner = IntPtr.Zero;
			if (owner != null)
			{
				// Reading Handle from another thread goes through Invoke so the handle is obtained
				// on the form's UI thread.
				if (owner.InvokeRequired)
				{
					object[] formArgs = {owner};
					m_owner = (IntPtr)owner.Invoke(new HandleDelegate(GetHandle), formArgs);
				}
				else
				{
					m_owner = owner.Handle;
				}
			}

			IntPtr l_hHook = IntPtr.Zero;
			IntPtr l_hInstance = GetModuleHandle(null);
			// Thread-local hooks: hInstance is the process module and the thread ID is the
			// caller's, so only windows created on this thread are seen, which is where
			// MessageBox.Show creates its dialog.
			l_hHook = SetWindowsHookEx(WH_CALLWNDPROCRET, m_hHookProc, l_hInstance, GetCurrentThreadId());
			m_hHook = l_hHook;

			IntPtr l_hMouse = IntPtr.Zero;
			IntPtr l_hMouseInstance = GetModuleHandle(null);
			l_hMouse = SetWindowsHookEx(WH_MOUSE, m_MouseProc, l_hMouseInstance, GetCurrentThreadId());
			m_MouseHook = l_hMouse;

			return true;
		}

		protected void Release(string strKey, DialogResult res)
		{
			if (m_hHook != IntPtr.Zero)
			{
				UnhookWindowsHookEx(m_hHook);
				m_hHook = IntPtr.Zero;
			}

			if (m_MouseHook != IntPtr.Zero)
			{
				UnhookWindowsHookEx(m_MouseHook);
				m_MouseHook = IntPtr.Zero;
			}

			if (m_bInject && m_bCheck && (SetDefaultDialogResponse != null))
			{
				SetDefaultDialogResponse(strKey, res);
			}
		}

		#region Properties

		/// <summary>
		/// Callback asked in Initialize for the given key; its return value turns the checkbox on,
		/// and a non-None out result suppresses the dialog.
		/// </summary>
		public ReadDefaultDialogResponse GetDefaultDialogResponse
		{
			get {
				return m_ReadDefaultDialogRespose;
			}
			set {
				m_ReadDefaultDialogRespose = value;
			}
		}
		/// <summary>
		/// Callback Release uses to store the chosen result under the key once the user ticked the
		/// checkbox.
		/// </summary>
		public WriteDefaultDialogResponse SetDefaultDialogResponse
		{
			get {
				return m_WriteDefaultDialogReponse;
			}
			set {
				m_WriteDefaultDialogReponse = value;
			}
		}

		/// <summary>
		/// Caption of the injected checkbox.
		/// </summary>
		public string AntiNag
		{
			get {
				return m_strCheck;
			}
			set {
				m_strCheck = value;
			}
		}

		/// <summary>
		/// Captions looked up by the button names "MBOK", "MBCancel", "MBAbort", "MBRetry",
		/// "MBIgnore", "MBYes" and "MBNo"; a missing key falls back to the English label.
		/// </summary>
		public Dictionary<string, string> Translate
		{
			get {
				return m_translate;
			}
			set {
				m_translate = value;
			}
		}

		/// <summary>
		/// Buttons added to OK-only boxes, laid out right to left in list order; their index must
		/// line up with m_ExtraButtonHandles for the mouse hook.
		/// </summary>
		public List<ExtraDialogButton> ExtraButtons
		{
			get {
				return m_ExtraButtons;
			}
			set {
				m_ExtraButtons = value;
			}
		}
		#endregion

		/// <summary>
		/// Creates the collections and the three native callback delegates once per instance, so
		/// the same delegates are reused by every Show call.
		/// </summary>
		public MessageBoxEx()
		{
			m_ExtraButtons = new List<ExtraDialogButton>();
			m_translate = new Dictionary<string, string>();
			m_owner = IntPtr.Zero;
			m_hwnd = IntPtr.Zero;
			m_hwndBtn = IntPtr.Zero;
			m_bInject = false;
			m_bCheck = false;
			m_bActivated = false;
			m_ReadDefaultDialogRespose = null;
			m_WriteDefaultDialogReponse = null;
			m_strCheck = String.Empty;
			m_hHook = IntPtr.Zero;
			m_MouseHook = IntPtr.Zero;

			m_hHookProc = new HookProc(MessageBoxHookProc);
			m_MouseProc = new HookProc(MessageMouseHookProc);
			m_EnumProc = new EnumChildProc(MessageBoxEnumProc);
		}

		/// <summary>
		/// Every overload follows the same pattern: Initialize with a null form, show the standard
		/// message box, and Release in a finally block. The hooks are removed even if Show throws.
		/// The owner given here goes only to MessageBox.Show, so m_owner stays zero and the
		/// centring step does not run. When Initialize returns false, the stored result is returned
		/// without showing anything.
		/// </summary>
		public DialogResult Show(IWin32Window owner, string key, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(owner, text, caption, buttons, icon, defButton, options);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(IWin32Window owner, string key, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(owner, text, caption, buttons, icon, defButton);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(IWin32Window owner, string key, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(owner, text, caption, buttons, icon);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(IWin32Window owner, string key, string text, string caption, MessageBoxButtons buttons)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(owner, text, caption, buttons);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		/// <summary>
		/// Overloads without a buttons argument pass MessageBoxButtons.OK to Initialize, which is
		/// what allows extra buttons on them.
		/// </summary>
		public DialogResult Show(IWin32Window owner, string key, string text, string caption)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, MessageBoxButtons.OK))
			{
				try
				{
					l_Result = MessageBox.Show(owner, text, caption);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(IWin32Window owner, string key, string text)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, MessageBoxButtons.OK))
			{
				try
				{
					l_Result = MessageBox.Show(owner, text);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(string key, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton, MessageBoxOptions options)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(text, caption, buttons, icon, defButton, options);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(string key, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(text, caption, buttons, icon, defButton);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(string key, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(text, caption, buttons, icon);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(string key, string text, string caption, MessageBoxButtons buttons)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, buttons))
			{
				try
				{
					l_Result = MessageBox.Show(text, caption, buttons);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(string key, string text, string caption)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, MessageBoxButtons.OK))
			{
				try
				{
					l_Result = MessageBox.Show(text, caption);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		public DialogResult Show(string key, string text)
		{
			DialogResult l_Result = DialogResult.None;
			if (Initialize(null, key, ref text, ref l_Result, MessageBoxButtons.OK))
			{
				try
				{
					l_Result = MessageBox.Show(text);
				}
				finally
				{
					Release(key, l_Result);
				}
			}
			return l_Result;
		}

		[return:MarshalAs(UnmanagedType.U1)]
		private delegate bool EnumChildProc(IntPtr hWnd, IntPtr lParam);

		/// <summary>
		/// Return true to request the checkbox; setting the out result to anything but None also
		/// skips the dialog and returns that result.
		/// </summary>
		[return:MarshalAs(UnmanagedType.U1)]
		public delegate bool ReadDefaultDialogResponse(string _keyString, out DialogResult _dialogResult);
		public delegate void WriteDefaultDialogResponse(string _keyString, DialogResult _dialogResult);

		/// <summary>
		/// Shared signature of both hook procedures, matching the native hook callback.
		/// </summary>
		private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Per-dialog state, reset in Initialize: m_hwnd is the dialog found at activation,
		/// m_hwndBtn the injected checkbox, m_bCheck its state read at destruction.
		/// </summary>
		protected IntPtr m_owner;
		protected IntPtr m_hwnd;
		protected IntPtr m_hwndBtn;
		protected IntPtr[] m_ExtraButtonHandles;
		protected Dictionary<string, string> m_translate;
		protected MessageBoxButtons m_MessageBoxButtons;
		protected bool m_bInject;
		protected bool m_bCheck;
		protected string m_strCheck;
		protected List<ExtraDialogButton> m_ExtraButtons;
		protected bool m_bActivated;
		protected ReadDefaultDialogResponse m_ReadDefaultDialogRespose;
		protected WriteDefaultDialogResponse m_WriteDefaultDialogReponse;

		/// <summary>
		/// Holds no resources; the hooks are removed by Release, not here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
