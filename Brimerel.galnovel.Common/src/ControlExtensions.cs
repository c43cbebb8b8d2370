using System;
using System.Windows.Forms;

namespace Brimerel.galnovel.Common.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Runs the action on the control's own thread.
        /// </summary>
        public static void UpdateUi(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
