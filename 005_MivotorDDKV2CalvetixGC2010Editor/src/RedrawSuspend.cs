namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Nested suspensions on one control are counted in a static table. Redraw is switched off by
    /// the first instance and back on, with a refresh, only when the last one is disposed.
    /// </summary>
    internal class RedrawSuspend : IDisposable
    {
        private const int WM_SETREDRAW = 11;
        private static readonly Dictionary<Control, int> _ctrls = new Dictionary<Control, int>();
        private Control _ctrl;
        private static readonly object _sync = new object();

        public RedrawSuspend(Control ctrl)
        {
            this._ctrl = ctrl;
            // Controls without a handle are not counted or suspended.
            if (ctrl.IsHandleCreated)
            {
                lock (_sync)
                {
                    if (!_ctrls.ContainsKey(ctrl))
                    {
                        NativeMethods.SendMessage(ctrl.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
                        _ctrls[ctrl] = 1;
                    }
                    else
                    {
                        _ctrls[ctrl]++;
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (_sync)
            {
                // If there is no entry for the control, nothing is sent.
                if (_ctrls.ContainsKey(this._ctrl) && (--_ctrls[this._ctrl] == 0))
                {
                    _ctrls.Remove(this._ctrl);
                    NativeMethods.SendMessage(this._ctrl.Handle, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                    this._ctrl.Refresh();
                }
            }
        }
    }
}
