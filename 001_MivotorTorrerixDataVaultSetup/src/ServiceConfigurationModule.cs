/*
 * Registers the Data Vault Manager's services in the given IServiceRegistration. These are an
 * audit-trail client info provider, a license client and the audit-trail viewer. It then hands the
 * same registration to three more modules for the management client and audit trail. All of these
 * are registered as singletons.
 */
using System;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data.Chromeleon6DataAccess.DataVaultManagementClient;
using Brimerel.Torrerix.Common.LicenseManagement;
using Mivotor.Torrerix.Data.Configuration.AuditTrail;
using Mivotor.Torrerix.DataVaultSetup;
using Mivotor.Torrerix.Data.Common.Configuration;
using Mivotor.Torrerix.Data.Interfaces.Configuration;

namespace Mivotor.Torrerix.DataVaultSetup
{
    public class ServiceConfigurationModule
    {
        public static void Register(IServiceRegistration serviceRegistration)
        {
            // The lambda is not run here, so LogonData is only read when the provider invokes it.
            // This lets registration happen before any user has logged on.
            var adminAuditTrailClientInformationProvider = new AdminAuditTrailClientInfoProvider(() => new AdminAuditTrailClientInformation
            {
                Application = "Data Vault Manager",
                UserId = LogonData.LoggedOnUser.Id,
                UserName = LogonData.LoggedOnUser.Name,
                ClientHostName = Environment.MachineName,
                ApplicationVersion = LogonData.ApplicationVersion
            });
            serviceRegistration.RegisterSingleton<IAdminAuditTrailClientInfoProvider>(adminAuditTrailClientInformationProvider);

            serviceRegistration.RegisterSingleton<ILicenseClient>(new LicenseClient());

            serviceRegistration.RegisterSingleton<DataVaultManagementAuditTrailViewer>();

            DataVaultManagementClientServiceRegistrationModule.Register(serviceRegistration);
            // This class has the same name as the one on the line above. It is qualified as
            // Mivotor.Torrerix.Data.DataVaultManagementClient, while the unqualified name resolves
            // through the Chromeleon6DataAccess using, so both modules run.
            Data.DataVaultManagementClient.DataVaultManagementClientServiceRegistrationModule.Register(serviceRegistration);
            DataVaultManagementAuditTrailServiceRegistrationModule.Register(serviceRegistration);
        }
    }
}
