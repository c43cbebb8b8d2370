/*
 * Declares a P/Invoke binding to the Win32 SendMessage function in user32.dll for sending window
 * messages.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int wMsg,
            IntPtr wParam, IntPtr lParam);
    }
}
