/*
 * Shows a fixed-size progress form only after work has lasted showTimeout milliseconds, so short
 * work never flashes a window. StartProgress stores the owner and title and starts a WinForms
 * timer. Its first tick stops the timer and shows the form, modeless or modal as the flags say.
 * StopProgress stops a pending timer or hides a shown form. The description lines and the bar can
 * be updated whether or not the form is visible, and a click on Cancel is passed on through
 * UserHasCancelled.
 */
using System;
using System.Windows.Forms;

namespace Mivotor.Torrerix.CommonControls
{
    /// <summary>
    /// Bit values, so Modeless is tested with a mask; Normal, zero, means a modal window.
    /// </summary>
    [Flags]
    public enum ShellProgressDialogFlags
    {
        Normal = 0,
        Modeless = 1
    }

    /// <summary>
    /// A progress window with three lines of description, a progress bar and Cancel, shown after
    /// <c>showTimeout</c> milliseconds of work.
    /// </summary>
    public sealed class ShellProgressDialog : IDisposable
    {
        private readonly ShellProgressDialogFlags m_Flags;
        private readonly Timer m_ShowTimer = new Timer();
        private readonly Form m_Form = new Form { Width = 420, Height = 190, FormBorderStyle = FormBorderStyle.FixedDialog, ControlBox = false, StartPosition = FormStartPosition.CenterParent };
        private readonly Label[] m_Lines = new Label[3];
        private readonly ProgressBar m_Bar = new ProgressBar { Dock = DockStyle.Top };
        private IWin32Window m_Owner;

        public ShellProgressDialog(ShellProgressDialogFlags flags, int showTimeout = 0)
        {
            m_Flags = flags;
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            cancel.Click += (s, e) => UserHasCancelled?.Invoke(this, EventArgs.Empty);
            m_Form.Controls.Add(cancel);
            m_Form.Controls.Add(m_Bar);
            // Controls docked Top that are added later sit above earlier ones. Adding the labels
            // from index 2 down to 0 therefore puts line one at the top, then lines two and three,
            // with the bar below them and Cancel at the bottom.
            for (int i = 2; i >= 0; i--)
            {
                m_Lines[i] = new Label { Dock = DockStyle.Top, Height = 22, AutoEllipsis = true };
                m_Form.Controls.Add(m_Lines[i]);
            }
            // A WinForms timer needs an interval of at least 1, so the default of 0 becomes 1 ms
            // and the form appears on the first tick.
            m_ShowTimer.Interval = Math.Max(1, showTimeout);
            m_ShowTimer.Tick += (s, e) =>
            {
                // Stopped first, so each StartProgress shows the form only once.
                m_ShowTimer.Stop();
                if ((m_Flags & ShellProgressDialogFlags.Modeless) != 0)
                {
                    m_Form.Show(m_Owner);
                }
                else
                {
                    m_Form.ShowDialog(m_Owner);
                }
            };
        }

        public event EventHandler UserHasCancelled;

        public void StartProgress(IWin32Window owner, string title)
        {
            m_Owner = owner;
            m_Form.Text = title;
            m_ShowTimer.Start();
        }

        public void UpdateDescriptionLineOne(string text)
        {
            m_Lines[0].Text = text;
        }

        public void UpdateDescriptionLineTwo(string text)
        {
            m_Lines[1].Text = text;
        }

        public void UpdateDescriptionLineThree(string text)
        {
            m_Lines[2].Text = text;
        }

        public void UpdateProgress(int completed, int total)
        {
            // Maximum is set before Value and Value is clamped into range. For example, (7, 5)
            // shows 5 of 5, and (3, 0) gives Maximum 1 and Value 1.
            m_Bar.Maximum = Math.Max(1, total);
            m_Bar.Value = Math.Max(0, Math.Min(completed, m_Bar.Maximum));
        }

        public void StopProgress()
        {
            // Stopping the timer first keeps a pending tick from showing the form after the work
            // has ended.
            m_ShowTimer.Stop();
            m_Form.Hide();
        }

        public void Dispose()
        {
            m_ShowTimer.Dispose();
            m_Form.Dispose();
        }
    }
}
