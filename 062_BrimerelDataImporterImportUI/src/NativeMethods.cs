using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Brimerel.DataImporter
{
    /// <summary>
    /// What the importer asked of shlwapi/shell32/user32, done in managed code so that it runs under Mono too.
    /// </summary>
    internal static class NativeMethods
    {
        private const string Ellipsis = "...";
        private const int WmHscroll = 0x0114;
        private const int SbLeft = 6;

        /// <summary>
        /// As shlwapi's PathCompactPathEx: writes <paramref name="szPath"/> into <paramref name="pszOut"/> in at most
        /// <paramref name="cchMax"/> - 1 characters (cchMax counts the terminating null), shortening a longer path
        /// by "..." in place of its middle folders (e.g. "C:\data\...\run1.cdf"), or, where even the file name
        /// doesn't fit, to the file name's start and "...".
        /// </summary>
        public static bool PathCompactPathEx(StringBuilder pszOut, string szPath, int cchMax, int dwFlags)
        {
            int max = cchMax - 1;
            pszOut.Length = 0;
            if (szPath == null || max < 0)
            {
                return false;
            }
            if (szPath.Length <= max)
            {
                pszOut.Append(szPath);
                return true;
            }
            int separator = szPath.LastIndexOfAny(new[] { '\\', '/' });
            string tail = szPath.Substring(separator + 1);
            if (separator < 0 || Ellipsis.Length + 1 + tail.Length > max)
            {
                pszOut.Append(max <= Ellipsis.Length ? Ellipsis.Substring(0, max) : tail.Substring(0, max - Ellipsis.Length) + Ellipsis);
                return true;
            }
            tail = szPath.Substring(separator);
            pszOut.Append(szPath, 0, max - Ellipsis.Length - tail.Length).Append(Ellipsis).Append(tail);
            return true;
        }

        /// <summary>
        /// The small (16x16) icon the system shows for the file <paramref name="path"/>.
        /// </summary>
        public static Icon GetSmallIcon(string path)
        {
            using (Icon icon = Icon.ExtractAssociatedIcon(path))
            {
                return new Icon(icon, SystemInformation.SmallIconSize);
            }
        }

        /// <summary>
        /// The messages the importer sends: WM_HSCROLL with SB_LEFT scrolls the window's control fully to the
        /// left (the tree views of Mono's WinForms keep their scroll bar in a field "hbar"). Others are ignored.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control != null && msg == WmHscroll && wParam.ToInt32() == SbLeft)
            {
                for (Type type = control.GetType(); type != null; type = type.BaseType)
                {
                    FieldInfo field = type.GetField("hbar", BindingFlags.Instance | BindingFlags.NonPublic);
                    var scrollBar = field == null ? null : field.GetValue(control) as ScrollBar;
                    if (scrollBar != null)
                    {
                        scrollBar.Value = scrollBar.Minimum;
                        break;
                    }
                }
            }
            return IntPtr.Zero;
        }
    }
}
