using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.Common.Controls.ProgressControls
{
    /// <summary>
    /// A window that shows how far a long operation (a batch print or export) has come.
    /// </summary>
    public class WindowsProgressDialog : Form
    {
        private readonly ProgressBar m_Progress = new ProgressBar { Name = "m_Progress", Dock = DockStyle.Bottom, Minimum = 0, Maximum = 100 };
        private readonly Label m_Message = new Label { Name = "m_Message", Dock = DockStyle.Fill };

        public WindowsProgressDialog()
        {
            Text = "Progress";
            ClientSize = new Size(360, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(m_Message);
            Controls.Add(m_Progress);
        }

        /// <summary>
        /// Shows <paramref name="percent"/> (0 - 100) and what is being done.
        /// </summary>
        public void UpdateProgress(int percent, string message)
        {
            m_Progress.Value = percent < 0 ? 0 : percent > 100 ? 100 : percent;
            m_Message.Text = message ?? string.Empty;
            Application.DoEvents();
        }
    }

    /// <summary>
    /// The progress window of an export into files.
    /// </summary>
    public class WindowsExportFileProgressDialog : WindowsProgressDialog
    {
        public WindowsExportFileProgressDialog()
        {
            Text = "Export";
        }
    }
}
