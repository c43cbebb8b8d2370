using System;
using System.DirectoryServices;
using System.Security.Principal;
using System.Windows.Forms;

namespace Mivotor.Torrerix.Common.Services
{
    /// <summary>
    /// A user account of the directory, as "domain" and "name".
    /// </summary>
    public sealed class UserAccount
    {
        public string Domain { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Lets the user pick a user of the Active Directory domain: the users whose account name contains the
    /// typed text are searched in the domain of this machine.
    /// </summary>
    public class ActiveDirectoryBrowserDialog : Form
    {
        private readonly TextBox m_Search = new TextBox { Dock = DockStyle.Top };
        private readonly ListBox m_Users = new ListBox { Dock = DockStyle.Fill };

        public ActiveDirectoryBrowserDialog()
        {
            Text = "Select User";
            Width = 360;
            Height = 320;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var search = new Button { Text = "Search" };
            search.Click += (s, e) => Search();
            buttons.Controls.AddRange(new Control[] { cancel, ok, search });
            Controls.Add(m_Users);
            Controls.Add(m_Search);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The directory entry of the chosen user, or null.
        /// </summary>
        public DirectoryEntry SelectedUser
        {
            get { return m_Users.SelectedItem as DirectoryEntry; }
        }

        /// <summary>
        /// The chosen user's account (its NT name split in domain and name), or null.
        /// </summary>
        public UserAccount SelectedUserAccount
        {
            get
            {
                var sid = SelectedUser == null ? null : SelectedUser.Properties["objectSid"].Value as byte[];
                if (sid == null)
                {
                    return null;
                }
                string domain, name;
                ServiceControllerUtil.SplitAccountNameFormat(new SecurityIdentifier(sid, 0).Translate(typeof(NTAccount)).ToString(), out domain, out name);
                return new UserAccount { Domain = domain, Name = name };
            }
        }

        private void Search()
        {
            m_Users.Items.Clear();
            m_Users.DisplayMember = "Name";
            try
            {
                using (var searcher = new DirectorySearcher(new DirectoryEntry(), "(&(objectCategory=person)(objectClass=user)(sAMAccountName=*" + m_Search.Text + "*))"))
                {
                    foreach (SearchResult result in searcher.FindAll())
                    {
                        m_Users.Items.Add(result.GetDirectoryEntry());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
