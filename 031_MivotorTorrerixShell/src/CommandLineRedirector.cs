/*
 * Lets one Torrerix process hand its command-line arguments to other running Torrerix processes in
 * the same session, using WM_COPYDATA messages. A receiving process marks its window with
 * RegisterConsole, and the sender finds such windows by enumerating top-level windows and matching
 * process id and property value. Arguments are packed as newline-separated UTF-16 text, sent with
 * a message id that the receiver checks with IsRedirectedMessage and splits again with
 * UnpackCommandLine. A separate window property stores a "locked" flag that other code can set,
 * clear and query.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Mivotor.Common;

namespace Mivotor.Torrerix.Shell
{
	internal class CommandLineRedirector
	{
		private static ILog s_Log = LogManager.GetLogger(typeof(CommandLineRedirector));

		/// <summary>
		/// Window-property keys; the console-id property stores the window's own handle, so a
		/// window matches only when the stored value equals its handle.
		/// </summary>
		private static readonly string s_ConsoleIdProp = "7429CCF3DD6E4D9B9D871BE3052DF4AA";
		private static readonly string s_ConsoleLockedProp = "15280C9567614E10970D604CB8B40379";
		/// <summary>
		/// Sent as the wParam of WM_COPYDATA so the receiver can tell these messages from other
		/// copy-data traffic.
		/// </summary>
		private static readonly int s_MessageId = 9999;

		public static bool IsRedirectedMessage(int messageId)
		{
			return messageId == s_MessageId;
		}

		public static void RegisterConsoleLocked(IntPtr handle)
		{
			NativeMethods.SetProp(handle, s_ConsoleLockedProp, new IntPtr(1));
		}

		public static void UnregisterConsoleLocked(IntPtr handle)
		{
			NativeMethods.RemoveProp(handle, s_ConsoleLockedProp);
		}

		public static bool IsConsoleLocked(IntPtr handle)
		{
			// GetProp returns zero for an unset property, so this is false unless
			// RegisterConsoleLocked was called on the handle.
			return ((IntPtr)NativeMethods.GetProp(handle, s_ConsoleLockedProp)).ToInt32() == 1;
		}

		public static void RegisterConsole(IntPtr handle)
		{
			NativeMethods.SetProp(handle, s_ConsoleIdProp, handle);
		}

		public static void UnregisterConsole(IntPtr handle)
		{
			NativeMethods.RemoveProp(handle, s_ConsoleIdProp);
		}

		public static string[] UnpackCommandLine(string commandLine)
		{
			// Reverses PackCommandLine but drops empty entries, so {"a", "", "b"} comes back as
			// {"a", "b"}.
			return commandLine.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
		}

		private static string PackCommandLine(string[] commandLineArgs)
		{
			StringBuilder message = new StringBuilder();
			foreach (string arg in commandLineArgs)
			{
				message.AppendLine(arg);
			}
			// The terminator is part of the string, so its length counts in the byte size sent.
			message.Append('\0');
			return message.ToString();
		}

		private static IEnumerable<IntPtr> GetRedirectWindowHandles()
		{
			using (var currProc = Process.GetCurrentProcess())
			{
				// Only other processes in the caller's session are candidates; the current process
				// is excluded so it never sends to itself.
				var redirectProcesses = from process in Process.GetProcessesByName("Torrerix")
										where process.SessionId == currProc.SessionId && process.Id != currProc.Id
										select process;
				foreach (var redirectProcess in redirectProcesses)
				{
					var handle = GetRedirectWindowHandle(redirectProcess.Id);
					if (handle != IntPtr.Zero)
						yield return handle;
					redirectProcess.Dispose();
				}
			}
		}

		private static IntPtr GetRedirectWindowHandle(int pid)
		{
			IntPtr handle = IntPtr.Zero;
			NativeMethods.EnumWindowsProc callback =
			(hWnd, lParam) =>
			{
				uint processId;
				NativeMethods.GetWindowThreadProcessId(hWnd, out processId);
				// Returning false stops EnumWindows at the first matching window.
				if (processId == pid && ((IntPtr)NativeMethods.GetProp(hWnd, s_ConsoleIdProp)) == hWnd)
				{
					handle = hWnd;
					return false;
				}
				return true;
			};
			NativeMethods.EnumWindows(callback, IntPtr.Zero);
			return handle;
		}

		public static void SendCommandLine(string[] commandLineArgs)
		{
			// The first running copy found receives the arguments.
			SendCommandLine(commandLineArgs, 0);
		}

		public static void SendCommandLine(string[] commandLineArgs, bool broadcast)
		{
			SendCommandLine(commandLineArgs, broadcast ? -1 : 0);
		}

		/// <summary>
		/// A positive targetPid sends to that process, -1 sends to every candidate, and any other
		/// value sends to the first candidate found.
		/// </summary>
		public static void SendCommandLine(string[] commandLineArgs, int targetPid)
		{
			NativeMethods.COPYDATASTRUCT copyData = new NativeMethods.COPYDATASTRUCT();
			IntPtr pCopyData = IntPtr.Zero;

			try
			{
				var handles = new List<IntPtr>();
				if (targetPid > 0)
				{
					handles.Add(GetRedirectWindowHandle(targetPid));
				}
				else if (targetPid == -1)
				{
					handles.AddRange(GetRedirectWindowHandles());
				}
				else
				{
					var handle = GetRedirectWindowHandles().FirstOrDefault();
					if (handle != IntPtr.Zero)
					{
						handles.Add(handle);
					}
				}

				if (handles.Count > 0)
				{
					string message = PackCommandLine(commandLineArgs);
					copyData.dwData = IntPtr.Zero;
					// Byte count of the UTF-16 text, e.g. {"ab"} packs to "ab\r\n\0", 5 chars, so
					// 10 bytes.
					copyData.cbData = (message.Length) * sizeof(char);
					copyData.lpData = Marshal.StringToHGlobalUni(message);
					pCopyData = Marshal.AllocHGlobal(Marshal.SizeOf(copyData));
					// SendMessage returns only after the target handles the message, so both
					// buffers can be freed in finally once the loop ends.
					Marshal.StructureToPtr(copyData, pCopyData, true);

					foreach (IntPtr handle in handles)
					{
						NativeMethods.SendMessage(handle, NativeMethods.WM_COPYDATA, new IntPtr(s_MessageId), pCopyData);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and swallowed; the caller gets no sign that sending failed.
				s_Log.Error(string.Empty, ex);
			}
			finally
			{
				if (pCopyData != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pCopyData);
				}
				if (copyData.lpData != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(copyData.lpData);
				}
			}
		}
	}
}
