using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// The product's colours for a window.
    /// </summary>
    public static class TorrerixColors
    {
        public static readonly Color Background = Color.FromArgb(0xEF, 0xF3, 0xF8);

        public static void Apply(Control control)
        {
            control.BackColor = Background;
        }
    }

    /// <summary>
    /// Menu separators of the product's menus.
    /// </summary>
    public class MenuStripSeparator : ToolStripSeparator
    {
    }

    public static class ControlHelper
    {
        /// <summary>
        /// Runs <paramref name="action"/> on the control's thread (posted when called from another thread); does
        /// nothing once the control is gone.
        /// </summary>
        public static void SafeInvoke<T>(Control control, Action<T> action, T argument)
        {
            if (control == null || control.IsDisposed)
            {
                return;
            }
            if (control.InvokeRequired)
            {
                if (control.IsHandleCreated)
                {
                    control.BeginInvoke(action, argument);
                }
            }
            else
            {
                action(argument);
            }
        }
    }

    /// <summary>
    /// Starts the other programs of the product that stand beside this one.
    /// </summary>
    public static class ApplicationLaunchHelper
    {
        /// <summary>
        /// Starts <paramref name="fileName"/> from this program's folder (with mono when this runs under it);
        /// <paramref name="waitForExit"/> waits for it; <paramref name="showError"/> tells the user when it can't start.
        /// </summary>
        public static bool TryLaunchApplication(string fileName, bool waitForExit, bool showError)
        {
            return TryLaunchApplication(fileName, string.Empty, waitForExit, showError);
        }

        /// <summary>
        /// Starts <paramref name="fileName"/> as above with <paramref name="arguments"/> on its command line.
        /// </summary>
        public static bool TryLaunchApplication(string fileName, string arguments, bool waitForExit, bool showError)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            try
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("The file is missing.", path);
                }
                bool mono = Type.GetType("Mono.Runtime") != null;
                var start = mono
                    ? new ProcessStartInfo("mono", "\"" + path + "\" " + arguments) { UseShellExecute = false }
                    : new ProcessStartInfo(path, arguments) { UseShellExecute = true };
                using (Process process = Process.Start(start))
                {
                    if (waitForExit && process != null)
                    {
                        process.WaitForExit();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                if (showError)
                {
                    MessageBox.Show(fileName + " can't be started: " + e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }
    }
}
