/*
 * Shows a modal lock dialog whose DialogResult tells the caller what to do. Unlock stays open
 * until the password check succeeds and only then returns OK. Log Off and Other User close at once
 * with Abort and Retry. Cancel appears only when CanCancel is set. LogoffComment carries the text
 * the user typed for the logoff that follows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.UserManager.UserInterface;

namespace Mivotor.Torrerix.CommonControls.InactivityMonitor
{
    /// <summary>
    /// The dialog of a client locked by hand or on inactivity. OK: the logged-on user's password unlocked it.
    /// Abort: log off. Retry: log off so that another user can log on. Cancel: only where
    /// <see cref="CanCancel"/> allows it.
    /// </summary>
    public sealed class UnlockClientForm : Form
    {
        private readonly Label labelLockedBy = new Label { Name = "labelLockedBy", Location = new Point(12, 12), Size = new Size(378, 32) };
        private readonly TextBox textBoxPassword = new TextBox { Name = "textBoxPassword", Location = new Point(130, 50), Size = new Size(260, 20), UseSystemPasswordChar = true };
        private readonly TextBox textBoxLogoffComment = new TextBox { Name = "textBoxLogoffComment", Location = new Point(130, 80), Size = new Size(260, 20) };
        private readonly Label labelError = new Label { Name = "labelError", Location = new Point(12, 108), Size = new Size(378, 20), ForeColor = Color.DarkRed };
        /// <summary>
        /// Hidden by default; CanCancel shows it and makes Escape trigger it.
        /// </summary>
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(315, 134), Size = new Size(75, 23), DialogResult = DialogResult.Cancel, Visible = false };

        public UnlockClientForm()
        {
            Icon = UserManagementImages.CmUserApplicationIcon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // Without a control box there is no window close button, so only the buttons shown can
            // end the dialog.
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(402, 190);
            UpdateTitle(LogonData.ShortApplicationName);

            LogonUserData logon = LogonData.GlobalLogonUserData;
            // Without a logged-on user the dialog shows a generic message instead of the user's
            // full name and account name.
            labelLockedBy.Text = logon == null
                ? "This client is locked."
                : string.Format("This client is locked by {0} ({1}). Enter the password to unlock it.", logon.User.FullName, logon.User.Name);

            var buttonUnlock = new Button { Name = "buttonUnlock", Text = "Unlock", Location = new Point(12, 134), Size = new Size(75, 23) };
            // These buttons close the dialog through their DialogResult alone; no handler runs for
            // them.
            var buttonLogOff = new Button { Name = "buttonLogOff", Text = "Log Off", Location = new Point(93, 134), Size = new Size(75, 23), DialogResult = DialogResult.Abort };
            var buttonOtherUser = new Button { Name = "buttonOtherUser", Text = "Other User", Location = new Point(174, 134), Size = new Size(90, 23), DialogResult = DialogResult.Retry };
            buttonUnlock.Click += OnUnlock;
            Controls.AddRange(new Control[]
            {
                labelLockedBy,
                new Label { Text = "Password:", Location = new Point(12, 53), Size = new Size(112, 20) },
                textBoxPassword,
                new Label { Text = "Logoff comment:", Location = new Point(12, 83), Size = new Size(112, 20) },
                textBoxLogoffComment,
                labelError,
                buttonUnlock,
                buttonLogOff,
                buttonOtherUser,
                buttonCancel
            });
            // Enter runs the unlock check; Escape does nothing unless CanCancel has assigned a
            // CancelButton.
            AcceptButton = buttonUnlock;
        }

        public bool CanCancel
        {
            get { return buttonCancel.Visible; }
            set
            {
                buttonCancel.Visible = value;
                // Clearing CancelButton when cancelling is not allowed stops Escape from closing
                // the dialog with Cancel.
                CancelButton = value ? buttonCancel : null;
            }
        }

        /// <summary>
        /// The comment for the logoff that follows when the dialog is not unlocked.
        /// </summary>
        public string LogoffComment
        {
            get { return textBoxLogoffComment.Text; }
        }

        public void UpdateTitle(string applicationName)
        {
            // An empty or null application name gives the title "Locked"; otherwise the result
            // reads, for example, "App - Locked".
            Text = string.IsNullOrEmpty(applicationName) ? "Locked" : applicationName + " - Locked";
        }

        private void OnUnlock(object sender, EventArgs e)
        {
            try
            {
                // Only success sets DialogResult, which closes the dialog. A wrong password or a
                // logon error leaves it open.
                if (LogonData.CheckPassword(textBoxPassword.Text))
                {
                    DialogResult = DialogResult.OK;
                    return;
                }
                labelError.Text = "The password is wrong.";
            }
            catch (LogonException exception)
            {
                // The message from the logon exception is shown in place of the wrong-password
                // text.
                labelError.Text = exception.Message;
            }
            // After any failure the password box is cleared and focused, ready for the next
            // attempt.
            textBoxPassword.Clear();
            textBoxPassword.Focus();
        }
    }
}
