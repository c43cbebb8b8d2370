using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction
{
    /// <summary>
    /// The outcome of a privileged action's authorization: whether it may run, the user's comment and who confirmed it.
    /// </summary>
    public sealed class PrivilegedActionResult
    {
        public PrivilegedActionResult(bool isAuthorized, string comment, LogonUserToken userToken)
        {
            IsAuthorized = isAuthorized;
            Comment = comment;
            UserToken = userToken;
        }

        public bool IsAuthorized { get; private set; }

        public string Comment { get; private set; }

        public LogonUserToken UserToken { get; private set; }
    }

    /// <summary>
    /// Asks the logged-on user to confirm privileged actions with a comment and the password.
    /// </summary>
    public class AuthorizationCommentDialog : Form
    {
        private readonly Label m_Actions = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly TextBox m_Comment = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 60 };
        private readonly TextBox m_Password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };

        public AuthorizationCommentDialog()
        {
            Text = "Authorization";
            Width = 360;
            Height = 260;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(m_Password);
            Controls.Add(new Label { Text = "Password:", Dock = DockStyle.Top });
            Controls.Add(m_Comment);
            Controls.Add(new Label { Text = "Comment:", Dock = DockStyle.Top });
            Controls.Add(m_Actions);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            PrivilegedActionResult = new PrivilegedActionResult(false, null, new LogonUserToken());
        }

        public IList<Common.UserManagement.Core.PrivilegedAction> PrivilegedActions
        {
            set { m_Actions.Text = string.Join(", ", value.Select(action => action.Name)); }
        }

        public PrivilegedActionResult PrivilegedActionResult { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult != DialogResult.OK)
            {
                PrivilegedActionResult = new PrivilegedActionResult(false, null, new LogonUserToken());
                return;
            }
            if (!LogonData.CheckPassword(m_Password.Text))
            {
                MessageBox.Show(this, "The password is wrong.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            PrivilegedActionResult = new PrivilegedActionResult(true, m_Comment.Text, new LogonUserToken(LogonData.LoggedOnUser.Name));
        }
    }
}
