// Stand-in for the user-management plug-ins of the administration console: a plug-in root that gives a "Users"
// node with one node per user of the user-management stand-in's list (stubs/Servers/users.xml); each editor
// shows what the list holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brimerel.Torrerix.Common.AdminConsole;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Stubs.Servers;

namespace Stubs.AdminConsolePlugins
{
    public sealed class UserManagementPluginRoot : IAdminConsolePluginRoot
    {
        private readonly IAdminConsolePlugin[] m_RootPlugins = { new UsersPlugin() };

        public IEnumerable<IAdminConsolePlugin> RootPlugins
        {
            get { return m_RootPlugins; }
        }

        public event EventHandler RootPluginsChanged;
    }

    public sealed class UsersPlugin : AdminConsolePluginBase
    {
        private List<IAdminConsolePlugin> m_Users;
        private ListView m_View;

        public UsersPlugin()
        {
            Name = "Users";
        }

        public override bool MayHaveSubPlugins
        {
            get { return true; }
        }

        public override IEnumerable<IAdminConsolePlugin> SubPlugins
        {
            get
            {
                if (m_Users == null)
                {
                    m_Users = UserManagementServer.Instance.Users.Select(user => (IAdminConsolePlugin)new UserPlugin(user)).ToList();
                }
                return m_Users;
            }
        }

        public override Control EditControl
        {
            get
            {
                if (m_View == null)
                {
                    m_View = new ListView { View = View.Details, FullRowSelect = true };
                    m_View.Columns.Add("User name", 160);
                    m_View.Columns.Add("Full name", 240);
                    foreach (User user in UserManagementServer.Instance.Users)
                    {
                        m_View.Items.Add(new ListViewItem(new[] { user.Name, user.FullName }));
                    }
                }
                return m_View;
            }
        }

        private sealed class UserPlugin : AdminConsolePluginBase
        {
            private readonly User m_User;
            private Label m_View;

            public UserPlugin(User user)
            {
                m_User = user;
                Name = user.Name;
            }

            public override Control EditControl
            {
                get
                {
                    if (m_View == null)
                    {
                        m_View = new Label { Text = string.Format("User name: {0}\nFull name: {1}", m_User.Name, m_User.FullName), Padding = new Padding(12) };
                    }
                    return m_View;
                }
            }
        }
    }
}
