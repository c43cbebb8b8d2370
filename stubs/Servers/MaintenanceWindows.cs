// Stand-in for the maintenance-window controllers whose settings discovery publishes: the windows of the hosts
// listed in the file that MAINTENANCE_WINDOWS_FILE names (else maintenance.xml beside this assembly; none when
// it is missing), e.g. <MaintenanceWindows><MaintenanceWindow Host="labpc7" Start="2026-12-14T18:00:00Z"
// End="2026-12-14T20:00:00Z" Announcement="120" ShutdownRequest="15" /></MaintenanceWindows>.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Discovery.Interfaces;

namespace Stubs.Servers
{
    public sealed class MaintenanceWindows : IServiceDataSource
    {
        public XElement GetServiceData(ServiceType type, string hostName)
        {
            string file = Environment.GetEnvironmentVariable("MAINTENANCE_WINDOWS_FILE")
                ?? Path.Combine(Path.GetDirectoryName(typeof(MaintenanceWindows).Assembly.Location), "maintenance.xml");
            if (type != ServiceType.MaintenanceWindowController || !File.Exists(file))
            {
                return null;
            }
            return XDocument.Load(file).Root.Elements("MaintenanceWindow")
                .FirstOrDefault(window => UriHelper.IsHostMatch((string)window.Attribute("Host"), hostName));
        }
    }
}
