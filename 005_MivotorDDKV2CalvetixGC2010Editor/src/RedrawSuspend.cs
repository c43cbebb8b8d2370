/*
 * Suspends painting of a control for the lifetime of a RedrawSuspend, counting nested suspensions
 * per control in a static dictionary guarded by a lock. The first instance for a control turns
 * redraw off, and the Dispose that brings the count back to zero turns it on and refreshes the
 * control. Example: two nested instances raise the count to 1, then 2; the first Dispose lowers it
 * to 1, the second removes the entry and repaints.
 */
namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class RedrawSuspend : IDisposable
    {
        private const int WM_SETREDRAW = 11;
        private static readonly Dictionary<Control, int> _ctrls = new Dictionary<Control, int>();
        private Control _ctrl;
        private static readonly object _sync = new object();

        public RedrawSuspend(Control ctrl)
        {
            this._ctrl = ctrl;
            // A control without a window handle yet is neither counted nor suspended.
            if (ctrl.IsHandleCreated)
            {
                lock (_sync)
                {
                    if (!_ctrls.ContainsKey(ctrl))
                    {
                        SetRedraw(ctrl, false);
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
                // An unregistered control or an extra Dispose finds no entry and is ignored.
                if (_ctrls.ContainsKey(this._ctrl) && (--_ctrls[this._ctrl] == 0))
                {
                    _ctrls.Remove(this._ctrl);
                    SetRedraw(this._ctrl, true);
                    this._ctrl.Refresh();
                }
            }
        }

        /// <summary>
        /// WM_SETREDRAW through user32; under Mono (whose user32 only logs the message) or without user32, the
        /// control's layout is suspended and resumed instead, so the changes in between are laid out (and drawn) once.
        /// </summary>
        private static void SetRedraw(Control ctrl, bool redraw)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                try
                {
                    NativeMethods.SendMessage(ctrl.Handle, WM_SETREDRAW, redraw ? new IntPtr(1) : IntPtr.Zero, IntPtr.Zero);
                    return;
                }
                catch (DllNotFoundException)
                {
                }
                catch (EntryPointNotFoundException)
                {
                }
            }
            if (redraw)
                ctrl.ResumeLayout(true);
            else
                ctrl.SuspendLayout();
        }
    }
}
