/*
 * Collects a comment and a password to confirm a set of privileged actions. Validation happens in
 * OnFormClosing after OK: a missing required comment, a second user equal to the logged-on user,
 * or a failed password check shows an error and cancels the close. Only a passing check stores an
 * authorized PrivilegedActionResult; any other close stores an unauthorized one. Assign
 * PrivilegedActions before showing the dialog, because that setter decides whether the second
 * user's name field is visible.
 */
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
    /// Asks the logged-on user to confirm privileged actions with a comment and the password; an action that a second
    /// user authorizes asks for that user's name and password instead.
    /// </summary>
    public class AuthorizationCommentDialog : Form
    {
        private readonly Label m_Actions = new Label { Dock = DockStyle.Top, Height = 40 };
        private readonly TextBox m_Comment = new TextBox { Name = "m_Comment", Dock = DockStyle.Top, Multiline = true, Height = 60 };
        private readonly Label m_UserNameLabel = new Label { Text = "Authorized by:", Dock = DockStyle.Top, Visible = false };
        private readonly TextBox m_UserName = new TextBox { Name = "m_UserName", Dock = DockStyle.Top, Visible = false };
        private readonly TextBox m_Password = new TextBox { Name = "m_Password", Dock = DockStyle.Top, UseSystemPasswordChar = true };
        /// <summary>
        /// Starts empty, so with no actions assigned neither a comment nor a second user is
        /// required.
        /// </summary>
        private IList<Common.UserManagement.Core.PrivilegedAction> m_PrivilegedActions = new List<Common.UserManagement.Core.PrivilegedAction>();

        public AuthorizationCommentDialog()
        {
            Text = "Authorization";
            Width = 360;
            Height = 300;
            var ok = new Button { Name = "m_ButtonOk", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            // Top-docked controls added later end up higher. Adding them from the password upward
            // therefore shows, from top to bottom: actions, comment, the second user's name,
            // password. For the same reason Cancel sits below OK at the bottom.
            Controls.Add(m_Password);
            Controls.Add(new Label { Text = "Password:", Dock = DockStyle.Top });
            Controls.Add(m_UserName);
            Controls.Add(m_UserNameLabel);
            Controls.Add(m_Comment);
            Controls.Add(new Label { Text = "Comment:", Dock = DockStyle.Top });
            Controls.Add(m_Actions);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // Holds an unauthorized result until a validated OK replaces it.
            PrivilegedActionResult = new PrivilegedActionResult(false, null, new LogonUserToken());
        }

        public IList<Common.UserManagement.Core.PrivilegedAction> PrivilegedActions
        {
            set
            {
                m_PrivilegedActions = value;
                m_Actions.Text = string.Join(", ", value.Select(action => action.Name));
                // Shows the "Authorized by" field when any assigned action needs authorization by
                // a second user.
                m_UserNameLabel.Visible = m_UserName.Visible = IsAuthorizationRequired;
            }
        }

        public PrivilegedActionResult PrivilegedActionResult { get; private set; }

        private bool IsAuthorizationRequired
        {
            get { return m_PrivilegedActions.Any(action => action.AuthorizationRequired); }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing handlers registered by callers run before the validation below, and an OK
            // close may still be cancelled after they have run.
            base.OnFormClosing(e);
            // Cancel or any other non-OK close resets the result to unauthorized without
            // validating anything.
            if (DialogResult != DialogResult.OK)
            {
                PrivilegedActionResult = new PrivilegedActionResult(false, null, new LogonUserToken());
                return;
            }
            // With a second-user action, the password is checked against the name typed in the
            // field; otherwise it is checked against the logged-on user.
            string user = IsAuthorizationRequired ? m_UserName.Text.Trim() : LogonData.LoggedOnUser.Name;
            string error = null;
            // The checks run in order, and only the first failure is reported: missing required
            // comment, then same user (compared without regard to case, so "ADMIN" equals
            // "admin"), then password.
            if (m_PrivilegedActions.Any(action => action.CommentRequired) && string.IsNullOrWhiteSpace(m_Comment.Text))
            {
                error = "A comment is required.";
            }
            else if (IsAuthorizationRequired && string.Equals(user, LogonData.LoggedOnUser.Name, System.StringComparison.OrdinalIgnoreCase))
            {
                error = "The action must be authorized by another user.";
            }
            else if (!LogonData.CheckPassword(user, m_Password.Text))
            {
                error = IsAuthorizationRequired ? "The user name or the password is wrong." : "The password is wrong.";
            }
            if (error != null)
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling the close keeps the dialog open with the input intact, and the
                // previous result remains in place.
                e.Cancel = true;
                return;
            }
            // The token names the user whose password was verified: the second user when
            // authorization is required, otherwise the logged-on user.
            PrivilegedActionResult = new PrivilegedActionResult(true, m_Comment.Text, new LogonUserToken(user));
        }
    }
}
