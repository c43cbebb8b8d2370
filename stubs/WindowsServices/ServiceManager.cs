// Stand-in for the Windows service control manager of this machine (Mono's ServiceController is not
// implemented): the product's services (data vault, scheduler, instrument server) are installed, each a
// file <name>.xml with its status and logon account in the folder WINDOWS_SERVICES_FOLDER (default
// ~/.local/share/ServerStandIns/Services). Start and stop change the status at once.
using System;
using System.IO;
using System.ServiceProcess;
using System.Xml.Linq;
using Mivotor.Torrerix.Common.Services;

namespace Stubs.WindowsServices
{
    public sealed class ServiceManager : IWindowsServiceManager
    {
        private static readonly string[] s_Installed = { ServiceName.DataVault, ServiceName.Scheduler, ServiceName.InstrumentServer };

        private static string Folder
        {
            get
            {
                return Environment.GetEnvironmentVariable("WINDOWS_SERVICES_FOLDER")
                       ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ServerStandIns", "Services");
            }
        }

        public ServiceControllerStatus? GetStatus(string serviceName)
        {
            XElement service = Read(serviceName);
            return service == null ? (ServiceControllerStatus?)null : (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), (string)service.Attribute("Status"));
        }

        public void Start(string serviceName)
        {
            Write(serviceName, "Status", ServiceControllerStatus.Running.ToString());
        }

        public void Stop(string serviceName)
        {
            Write(serviceName, "Status", ServiceControllerStatus.Stopped.ToString());
        }

        public string GetAccount(string serviceName)
        {
            XElement service = Read(serviceName);
            return service == null ? null : (string)service.Attribute("Account");
        }

        public void SetAccount(string serviceName, string account, string password)
        {
            // The password is ignored and only the account is stored, while the Windows service
            // manager sets the logon password together with the account.
            Write(serviceName, "Account", account);
        }

        private static XElement Read(string serviceName)
        {
            string path = Path.Combine(Folder, serviceName + ".xml");
            if (File.Exists(path))
            {
                return XElement.Load(path);
            }
            return Array.IndexOf(s_Installed, serviceName) < 0
                ? null
                : new XElement("Service", new XAttribute("Name", serviceName), new XAttribute("Status", ServiceControllerStatus.Running), new XAttribute("Account", "LocalSystem"));
        }

        private static void Write(string serviceName, string attribute, string value)
        {
            XElement service = Read(serviceName);
            if (service == null)
            {
                throw new InvalidOperationException("Service " + serviceName + " was not found on computer '.'.");
            }
            service.SetAttributeValue(attribute, value);
            Directory.CreateDirectory(Folder);
            service.Save(Path.Combine(Folder, serviceName + ".xml"));
        }
    }
}
