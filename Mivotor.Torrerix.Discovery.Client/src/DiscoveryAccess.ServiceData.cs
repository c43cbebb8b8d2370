using System;
using System.IO;
using System.Xml.Linq;
using Mivotor.Torrerix.Discovery.Interfaces;

namespace Mivotor.Torrerix.Discovery.Interfaces
{
    /// <summary>
    /// The services discovery knows of besides the servers it hands out.
    /// </summary>
    public enum ServiceType
    {
        MaintenanceWindowController,
    }

    /// <summary>
    /// What a discovery service publishes of a service on a host: its settings as XML.
    /// </summary>
    public interface IServiceDataSource
    {
        /// <summary>The data of the service <paramref name="type"/> on <paramref name="hostName"/>; null when it has none.</summary>
        XElement GetServiceData(ServiceType type, string hostName);
    }
}

namespace Mivotor.Torrerix.Discovery.Client
{
    public sealed partial class DiscoveryAccess
    {
        private const string DefaultOrgUnitSetting = "DefaultOrgUnit";

        /// <summary>
        /// The computer the discovery answers for: this one, or the host of the discovery URL.
        /// </summary>
        public string ComputerName
        {
            get
            {
                DiscoverySource source = Source;
                return source.FactoryType == FactoryType.Url ? new Uri(source.Path).Host : source.Path;
            }
        }

        private static string MaintenanceWindowCacheFile
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mivotor", "Discovery", "MaintenanceWindow.xml");
            }
        }

        /// <summary>
        /// The data discovery publishes for the service <paramref name="type"/> on <paramref name="hostName"/>; null
        /// when it publishes none. The maintenance window of this computer is kept (see
        /// <see cref="GetMaintenanceWindowCachedSettings"/>).
        /// </summary>
        public XElement GetServiceData(ServiceType type, string hostName)
        {
            IServiceDataSource source = GetService<IServiceDataSource>();
            XElement data = source == null ? null : source.GetServiceData(type, hostName);
            if (type == ServiceType.MaintenanceWindowController && string.Equals(hostName, ComputerName, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(MaintenanceWindowCacheFile));
                    if (data != null)
                    {
                        data.Save(MaintenanceWindowCacheFile);
                    }
                    else if (File.Exists(MaintenanceWindowCacheFile))
                    {
                        File.Delete(MaintenanceWindowCacheFile);
                    }
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return data;
        }

        /// <summary>
        /// The maintenance window of this computer as last read from discovery, without asking it; null when none
        /// was read.
        /// </summary>
        public static XElement GetMaintenanceWindowCachedSettings()
        {
            try
            {
                return File.Exists(MaintenanceWindowCacheFile) ? XDocument.Load(MaintenanceWindowCacheFile).Root : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

namespace Mivotor.Torrerix.Discovery.Interfaces
{
    /// <summary>
    /// The clients that run on the computers discovery serves, with their logged-on users (what other stations and
    /// the admin tools see of them).
    /// </summary>
    public interface IClientRegistry
    {
        /// <summary>
        /// Records the state of a client: running with <paramref name="userName"/> logged on, or ended.
        /// </summary>
        void Publish(string computerName, string application, int processId, string userName, bool loggedOn, bool ended);
    }
}
