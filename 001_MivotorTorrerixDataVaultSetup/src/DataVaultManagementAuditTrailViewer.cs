/*
 * Instance wrapper over the static AuditTrailFormManager call, which ServiceConfigurationModule
 * registers as a singleton. It opens the data vault management audit trail for a given server
 * host, owned by a window.
 */
using System.Windows.Forms;
using Mivotor.Torrerix.UserManager.UserInterface.AdminAuditTrailView;

namespace Mivotor.Torrerix.DataVaultSetup
{
    internal class DataVaultManagementAuditTrailViewer
    {
        public void ShowAuditTrailForm(IWin32Window owner, string dataVaultServerHost)
        {
            AuditTrailFormManager.ShowDataVaultManagementAuditTrail(owner, dataVaultServerHost);
        }
    }
}
