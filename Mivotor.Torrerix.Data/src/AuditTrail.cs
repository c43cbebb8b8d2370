/*
 * Supplies the administrative audit trail from both ends: an injectable source for who is making a
 * change, and a reader and viewer for the recorded entries of the data-vault management. The
 * client-info provider calls the delegate it was built with each time it is asked.
 * DataVaultManagementAuditTrail fetches a host's entries from the current data-vault management
 * service, and its registration module makes it a singleton so that AuditTrailFormManager can
 * resolve it from the ServiceLocator and show the entries in a modeless window.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Interfaces.Configuration;

namespace Mivotor.Torrerix.Data.Interfaces.Configuration
{
    /// <summary>
    /// Who makes the changes of the administrative audit trail: program, user, computer.
    /// </summary>
    public interface IAdminAuditTrailClientInfoProvider
    {
        Mivotor.Torrerix.Data.Configuration.AuditTrail.AdminAuditTrailClientInformation GetClientInformation();
    }
}

namespace Mivotor.Torrerix.Data.Configuration.AuditTrail
{
    public sealed class AdminAuditTrailClientInformation
    {
        public string Application { get; set; }

        public string UserId { get; set; }

        public string UserName { get; set; }

        public string ClientHostName { get; set; }

        public string ApplicationVersion { get; set; }
    }

    public sealed class AdminAuditTrailClientInfoProvider : IAdminAuditTrailClientInfoProvider
    {
        /// <summary>
        /// Invoked on every GetClientInformation, so each request gets whatever the delegate
        /// returns at that moment; nothing is cached.
        /// </summary>
        private readonly Func<AdminAuditTrailClientInformation> m_GetInformation;

        public AdminAuditTrailClientInfoProvider(Func<AdminAuditTrailClientInformation> getInformation)
        {
            m_GetInformation = getInformation;
        }

        public AdminAuditTrailClientInformation GetClientInformation()
        {
            return m_GetInformation();
        }
    }
}

namespace Mivotor.Torrerix.Data.Common.Configuration
{
    /// <summary>
    /// The administrative audit trail of the data-vault management of a host.
    /// </summary>
    public interface IDataVaultManagementAuditTrail
    {
        System.Collections.Generic.IList<DataVaultAuditTrailEntry> GetEntries(string host);
    }

    public sealed class DataVaultManagementAuditTrail : IDataVaultManagementAuditTrail
    {
        public System.Collections.Generic.IList<DataVaultAuditTrailEntry> GetEntries(string host)
        {
            // Looked up on each call rather than held, so a service that becomes current later is
            // picked up; without one the call throws DataVaultServiceException instead of failing
            // on a null reference.
            IDataVaultManagementService service = DataVaultManagementService.Current;
            if (service == null)
            {
                throw new Common.Exceptions.DataVaultServiceException("No data-vault management service is available.");
            }
            return service.GetAuditTrail(host);
        }
    }

    public static class DataVaultManagementAuditTrailServiceRegistrationModule
    {
        public static void Register(IServiceRegistration serviceRegistration)
        {
            // One shared instance, which AuditTrailFormManager resolves through the
            // ServiceLocator.
            serviceRegistration.RegisterSingleton<IDataVaultManagementAuditTrail>(new DataVaultManagementAuditTrail());
        }
    }
}

namespace Mivotor.Torrerix.UserManager.UserInterface.AdminAuditTrailView
{
    /// <summary>
    /// Shows the administrative audit trails.
    /// </summary>
    public static class AuditTrailFormManager
    {
        /// <summary>
        /// Shows the audit trail of the data-vault management of <paramref name="dataVaultServerHost"/>, newest last.
        /// </summary>
        public static void ShowDataVaultManagementAuditTrail(IWin32Window owner, string dataVaultServerHost)
        {
            // The entries are fetched before the window is built, so a missing service or a failed
            // call throws here and no window appears.
            var entries = ServiceLocator.GetService<Data.Common.Configuration.IDataVaultManagementAuditTrail>().GetEntries(dataVaultServerHost);
            var form = new Form { Text = "Audit Trail - Data Vault Management (" + dataVaultServerHost + ")", Width = 900, Height = 400, Name = "AuditTrailForm" };
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, Name = "m_ListViewAuditTrail" };
            foreach (string column in new[] { "Time", "Operation", "Data Vault", "User", "Computer", "Application", "Comment" })
            {
                // Comment gets 200 pixels, every other column 110.
                list.Columns.Add(column, column == "Comment" ? 200 : 110);
            }
            // Sorted here by Time ascending, whatever order the service returns; times are shown
            // in the current culture's general date-time format.
            foreach (DataVaultAuditTrailEntry entry in entries.OrderBy(e => e.Time))
            {
                list.Items.Add(new ListViewItem(new[] { entry.Time.ToString("G"), entry.Operation, entry.DataVault, entry.UserName, entry.ClientHostName, entry.Application, entry.Comment }));
            }
            form.Controls.Add(list);
            // The window is shown modeless and nothing else holds it, so it disposes of itself
            // once closed.
            form.FormClosed += (s, e) => form.Dispose();
            form.Show(owner);
        }
    }
}
