using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// Tells that licences the program needs were not granted. OK ends the program; with <see cref="CanCancel"/>
    /// the user may go on with what was granted (Cancel).
    /// </summary>
    internal class LicensesNotGrantedForm : Form
    {
        private readonly Label m_LabelMessage = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), Name = "m_LabelMessage" };
        private readonly Button m_ButtonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Name = "m_ButtonOK" };
        private readonly Button m_ButtonCancel = new Button { Text = "Continue", DialogResult = DialogResult.Cancel, Name = "m_ButtonCancel", Visible = false };

        public LicensesNotGrantedForm()
        {
            Text = "Licenses";
            Name = "LicensesNotGrantedForm";
            ClientSize = new Size(460, 180);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.Add(m_ButtonOK);
            buttons.Controls.Add(m_ButtonCancel);
            Controls.Add(m_LabelMessage);
            Controls.Add(buttons);
            AcceptButton = m_ButtonOK;
        }

        public bool CanCancel
        {
            get { return m_ButtonCancel.Visible; }
            set { m_ButtonCancel.Visible = value; }
        }

        public string Message
        {
            get { return m_LabelMessage.Text; }
            set { m_LabelMessage.Text = value; }
        }
    }

    /// <summary>
    /// Tells that the licence of the running program is no longer valid: Abort ends the program, Retry goes on.
    /// </summary>
    internal class InvalidLicenseForm : Form
    {
        public InvalidLicenseForm()
        {
            Text = "License";
            Name = "InvalidLicenseForm";
            ClientSize = new Size(420, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Dock = DockStyle.Fill, Padding = new Padding(12), Text = "The license of this client is not valid any more. Save your work and exit, or retry once the license server is back." });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.Add(new Button { Text = "Exit", DialogResult = DialogResult.Abort });
            buttons.Controls.Add(new Button { Text = "Retry", DialogResult = DialogResult.Retry });
            Controls.Add(buttons);
        }
    }

    /// <summary>
    /// Shows an exception nothing handled: Continue goes on, Exit (Abort) ends the program.
    /// </summary>
    internal class UnhandledExceptionForm : Form
    {
        private readonly TextBox m_TextDetails = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
        private Exception m_Exception;

        public UnhandledExceptionForm()
        {
            Text = "Unexpected Error";
            ClientSize = new Size(520, 300);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(m_TextDetails);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.Add(new Button { Text = "Continue", DialogResult = DialogResult.OK });
            buttons.Controls.Add(new Button { Text = "Exit", DialogResult = DialogResult.Abort });
            Controls.Add(buttons);
        }

        public Exception UnhandledException
        {
            get { return m_Exception; }
            set
            {
                m_Exception = value;
                m_TextDetails.Text = value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Exceptions that are no fault of the program: a thread or operation that was ended on purpose.
        /// </summary>
        public static bool CanIgnoreException(Exception exception)
        {
            return exception is System.Threading.ThreadAbortException || exception is OperationCanceledException;
        }
    }
}
