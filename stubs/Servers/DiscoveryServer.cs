// Stand-in for the discovery service: it serves this machine only and names the stand-ins of this folder as
// the user-management server, the licence server, the instrument controllers and the data vault
// (InstrumentControllers), and the maintenance windows it publishes (MaintenanceWindows). The domain controller (here: the user-management
// server) is online while its user list can be read.
using System;
using Brimerel.Torrerix.Common.LicenseManagement;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Common.UserManagement.Service;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Discovery.Interfaces;
using Mivotor.Torrerix.Instruments.Server;

namespace Stubs.Servers
{
    public sealed class DiscoveryServer : IDiscoveryService
    {
        private readonly bool m_ServesThisMachine;

        public DiscoveryServer(DiscoverySource source)
        {
            m_ServesThisMachine = UriHelper.IsHostLocal(source.FactoryType == FactoryType.Url ? new Uri(source.Path).Host : source.Path);
        }

        public bool IsDomainControllerOnline
        {
            get { return m_ServesThisMachine && UserManagementServer.Instance.IsAvailable; }
        }

        public T GetService<T>() where T : class
        {
            if (!m_ServesThisMachine)
            {
                return null;
            }
            if (typeof(T) == typeof(IUserManagementService))
            {
                return (T)(object)UserManagementServer.Instance;
            }
            if (typeof(T) == typeof(ILicenseServer))
            {
                return (T)(object)new LicenseServer();
            }
            if (typeof(T) == typeof(IInstrumentServerDirectory) || typeof(T) == typeof(IDataVaultService))
            {
                return (T)(object)new InstrumentControllers();
            }
            if (typeof(T) == typeof(IClientRegistry))
            {
                return (T)(object)ClientRegistry.Instance;
            }
            if (typeof(T) == typeof(IServiceDataSource))
            {
                return (T)(object)new MaintenanceWindows();
            }
            return null;
        }
    }
}
