/*
 * Win32 message constants and the NMHDR header layout that CheckBoxesListView uses to detect and
 * rewrite reflected notifications.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    internal class NativeMethods
    {
        #region Constructors

        #endregion

        #region Public Constants

        // Message UI
        public const int WM_USER = 0x0400;
        public const int WM_REFLECT = 0x2000;


        //
        // Notification Codes
        //

        // Notify
        public const int NM_DBLCLK = -3;

        #endregion

        #region Message/Structure/Enum Structures

        #region Nested type: NMHDR

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public struct NMHDR
        {
            /// <summary>
            /// nint and nuint keep the first two fields pointer-sized, matching the native header
            /// on both 32-bit and 64-bit processes.
            /// </summary>
            public nint hwndFrom;
            public nuint idFrom;
            public int code;
        }

        #endregion

        #endregion
    }
}
