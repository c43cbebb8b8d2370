using System;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.UserManager.UserInterface
{
    /// <summary>
    /// The logon dialog of the programs.
    /// </summary>
    public static class UserInterface
    {
        public static bool DoLogonDialog()
        {
            return DoLogonDialog(null);
        }

        public static bool DoLogonDialog(IWin32Window owner)
        {
            return DoLogonDialog(owner, LogonOptions.None);
        }

        public static bool DoLogonDialog(IWin32Window owner, LogonOptions options)
        {
            return DoLogonDialog(owner, null, options, null);
        }

        /// <summary>
        /// Asks for user name and password until the user-management server accepts them or the user cancels.
        /// A logged-on user is kept unless <see cref="LogonOptions.DoLogon"/> is given.
        /// </summary>
        /// <returns>True when a user is logged on.</returns>
        public static bool DoLogonDialog(IWin32Window owner, string applicationName, LogonOptions options, string personalAccessToken)
        {
            if (personalAccessToken != null)
            {
                throw new NotSupportedException("A logon with a personal access token is not supported.");
            }
            if (LogonData.IsLoggedOn && (options & LogonOptions.DoLogon) == 0)
            {
                return true;
            }
            using (var form = new LogonForm(applicationName ?? LogonData.ApplicationName))
            {
                return form.ShowDialog(owner) == DialogResult.OK;
            }
        }
    }
}
