/*
 * Logs the user on before the setup UI runs. When user mode is off, the logon dialog decides. When
 * it is on, a supplied calling-process user is adopted first, so the dialog shows only if nobody
 * is logged on.
 */
using System.Windows.Forms;
using Mivotor.Torrerix.Common.UserManagement.Logon;
namespace Mivotor.Torrerix.DataVaultSetup;

internal class LogOnManager
{
    public bool TryLogOn(IWin32Window window, LogonUserData callingProcessUser)
    {
        if (!LogonData.IsUserModeEnabled)
        {
            return Mivotor.Torrerix.UserManager.UserInterface.UserInterface.DoLogonDialog(window);
        }

        if (callingProcessUser != null)
        {
            LogonData.GlobalLogonUserData = callingProcessUser;
        }

        return LogonData.IsLoggedOn || Mivotor.Torrerix.UserManager.UserInterface.UserInterface.DoLogonDialog(window);
    }
}
