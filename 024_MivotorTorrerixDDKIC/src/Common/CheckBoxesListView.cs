/*
 * ListView that intercepts reflected notification messages. When check boxes are on, it rewrites
 * the double-click code in the notification header before the base ListView handles it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>This class extens .NET ListView standard class by processing reflected notifications properly.</summary>
    public class CheckBoxesListView : ListView
    {
        #region Construction

        #endregion

        #region NOTIFY Notify

        [SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            var nMsg = m.Msg;

            switch (nMsg)
            {
                // WM_REFLECT plus 0x004E, that is 0x204E, is the reflected notification. Every
                // other message goes straight to the base handler.
                case NativeMethods.WM_REFLECT + 0x004E:
                    // HandleReflectNotify returns false on every path, so the base handler always
                    // sees this message, with any rewrite already applied.
                    if (HandleReflectNotify(ref m) == false)
                    {
                        base.WndProc(ref m);
                    }

                    return;
            }

            base.WndProc(ref m);
        }

        #endregion

        #region NOTIFYREFLECT - Handler

        /// <summary>Processes a reflected notification message.</summary>
        /// <param name="m">The Windows System.Windows.Forms.Message to process.</param>
        /// <remarks>Returns true if the message has been handled, and false otherwise.</remarks>
        internal bool HandleReflectNotify(ref Message m)
        {
            var bResult = false;
            var hdr = (NativeMethods.NMHDR)m.GetLParam(typeof (NativeMethods.NMHDR));

            switch (hdr.code)
            {
                case NativeMethods.NM_DBLCLK:
                    if (CheckBoxes)
                    {
                        // NM_DBLCLK is -3, so the code becomes -6. StructureToPtr copies the
                        // edited header back into the native buffer, so the base handler reads the
                        // new code.
                        hdr.code = NativeMethods.NM_DBLCLK - 3;
                        Marshal.StructureToPtr(hdr, m.LParam, false);
                    }
                    break;
            }

            return bResult;
        }

        #endregion
    }
}
