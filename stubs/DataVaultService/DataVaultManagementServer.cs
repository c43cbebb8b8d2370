// Stand-in for the data-vault management service of this machine (a Windows service on each data-vault host).
// Each database that holds a vault is a file Databases/<id>.xml in the folder DATA_VAULTS_FOLDER (default
// ~/.local/share/ServerStandIns/DataVaults): the vault's name, kind, database or connection, raw-data folder,
// schema version, settings, and the host that has it mounted (none: dismounted). Each change is appended to
// AuditTrail.xml there. SQL Server and Oracle are not reached: a multi-user vault keeps its connection string.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Common.Services;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Configuration;

namespace Stubs.DataVaultService
{
    public sealed partial class DataVaultManagementServer : IDataVaultManagementService
    {
        private static readonly object s_Sync = new object();

        private static string Folder
        {
            get
            {
                return Environment.GetEnvironmentVariable("DATA_VAULTS_FOLDER")
                       ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ServerStandIns", "DataVaults");
            }
        }

        private static string Databases
        {
            get { return Path.Combine(Folder, "Databases"); }
        }

        public Version ServiceVersion
        {
            get { return SchemaVersions.RecentVersion; }
        }

        public IList<DataVaultRecord> GetDataVaults(string host)
        {
            lock (s_Sync)
            {
                return ReadAll().Where(e => IsMountedOn(e, host)).Select(ToRecord).ToList();
            }
        }

        public IList<string> GetMountableStandardDatabases(string host)
        {
            lock (s_Sync)
            {
                return ReadAll().Where(e => (string)e.Attribute("Kind") == DataVaultKind.Standard.ToString() && (string)e.Attribute("Type") == DataSourceType.Chromeleon7.ToString()
                                            && string.IsNullOrEmpty((string)e.Attribute("MountedOn")))
                    .Select(e => (string)e.Attribute("DatabaseName")).OrderBy(n => n).ToList();
            }
        }

        public IList<string> GetMultiUserDatabases(string connectionString, bool mountable)
        {
            if (!mountable)
            {
                return new string[0];
            }
            lock (s_Sync)
            {
                return ReadAll().Where(e => (string)e.Attribute("ConnectionString") == connectionString && string.IsNullOrEmpty((string)e.Attribute("MountedOn")))
                    .Select(e => (string)e.Attribute("Schema") ?? (string)e.Attribute("Name")).ToList();
            }
        }

        public DataVaultRecord CreateDataVault(string host, DataVaultRecord dataVault, DataVaultAuditTrailEntry audit)
        {
            lock (s_Sync)
            {
                if (ReadAll().Any(e => IsMountedOn(e, host) && string.Equals((string)e.Attribute("Name"), dataVault.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException("A data vault " + dataVault.Name + " is mounted already.");
                }
                if (dataVault.Kind == DataVaultKind.Standard && dataVault.Type == DataSourceType.Chromeleon7
                    && ReadAll().Any(e => string.Equals((string)e.Attribute("DatabaseName"), dataVault.DatabaseName, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException("The database " + dataVault.DatabaseName + " exists already.");
                }
                dataVault.Id = Guid.NewGuid();
                if (!string.IsNullOrEmpty(dataVault.RawFilePath))
                {
                    Directory.CreateDirectory(dataVault.RawFilePath);
                }
                XElement element = ToElement(dataVault);
                element.SetAttributeValue("MountedOn", host);
                Write(element);
                // a version-6 data source is mounted from its own database, which it does not create
                Audit(audit, dataVault.Type == DataSourceType.Chromeleon6 ? "Mount" : "Create", dataVault.Name);
                return dataVault;
            }
        }

        public DataVaultRecord MountDataVault(string host, DataVaultRecord dataVault, bool ignoreWrongServer, DataVaultAuditTrailEntry audit)
        {
            lock (s_Sync)
            {
                XElement element = ReadAll().FirstOrDefault(e => dataVault.Kind == DataVaultKind.Standard
                    ? string.Equals((string)e.Attribute("DatabaseName"), dataVault.DatabaseName, StringComparison.OrdinalIgnoreCase)
                    : (string)e.Attribute("ConnectionString") == dataVault.ConnectionString && string.Equals((string)e.Attribute("Schema") ?? (string)e.Attribute("Name"), dataVault.Schema, StringComparison.OrdinalIgnoreCase));
                if (element == null)
                {
                    throw new InvalidOperationException("The database holds no data vault.");
                }
                string mountedOn = (string)element.Attribute("MountedOn");
                if (!string.IsNullOrEmpty(mountedOn) && !string.Equals(mountedOn, host, StringComparison.OrdinalIgnoreCase) && !ignoreWrongServer)
                {
                    throw new MountInfoException(mountedOn);
                }
                if (string.Equals(mountedOn, host, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidOperationException("The data vault " + (string)element.Attribute("Name") + " is mounted already.");
                }
                element.SetAttributeValue("MountedOn", host);
                if (dataVault.OrgUnit != null)
                {
                    element.SetAttributeValue("OrgUnit", dataVault.OrgUnit);
                }
                Write(element);
                Audit(audit, "Mount", (string)element.Attribute("Name"));
                return ToRecord(element);
            }
        }

        public void DismountDataVault(Guid id, DataVaultAuditTrailEntry audit)
        {
            Change(id, audit, "Dismount", e => e.SetAttributeValue("MountedOn", null));
        }

        public void RenameDataVault(Guid id, string newName, DataVaultAuditTrailEntry audit)
        {
            lock (s_Sync)
            {
                XElement element = Find(id);
                string host = (string)element.Attribute("MountedOn");
                if (ReadAll().Any(e => IsMountedOn(e, host) && (Guid)e.Attribute("Id") != id && string.Equals((string)e.Attribute("Name"), newName, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException("A data vault " + newName + " is mounted already.");
                }
            }
            Change(id, audit, "Rename to " + newName, e => e.SetAttributeValue("Name", newName));
        }

        public void UpgradeSchema(Guid id, Version version, DataVaultAuditTrailEntry audit)
        {
            // Only the recorded SchemaVersion attribute changes. The items kept in the vault's
            // file are left as they are, whereas a real schema upgrade converts the database
            // itself.
            Change(id, audit, "Upgrade schema to " + version, e => e.SetAttributeValue("SchemaVersion", version));
        }

        public void UpdateConfiguration(Guid id, IList<string> fileServers, string orgUnit, bool cloudSyncEnabled, DataVaultAuditTrailEntry audit)
        {
            Change(id, audit, "Configure", e =>
            {
                e.Elements("FileServer").Remove();
                e.Add(fileServers.Select(address => new XElement("FileServer", address)));
                e.SetAttributeValue("OrgUnit", orgUnit);
                e.SetAttributeValue("CloudSyncEnabled", cloudSyncEnabled);
            });
        }

        public DataVaultServerSettings GetServiceSettings(string host)
        {
            string account = WindowsServiceManager.Current.GetAccount(ServiceName.DataVault) ?? "LocalSystem";
            string domain, user;
            ServiceControllerUtil.SplitAccountNameFormat(account, out domain, out user);
            bool system = string.Equals(account, "LocalSystem", StringComparison.OrdinalIgnoreCase);
            XElement settings = ReadSettings();
            return new DataVaultServerSettings
            {
                LoadBalancingEnabled = (bool?)settings.Attribute("LoadBalancingEnabled") ?? false,
                AccountType = system ? ServiceAccountType.LocalSystem : ServiceAccountType.CustomUser,
                DomainName = system ? string.Empty : domain,
                UserName = system ? string.Empty : user
            };
        }

        public void UpdateServiceSettings(string host, DataVaultServerSettings settings, DataVaultAuditTrailEntry audit)
        {
            lock (s_Sync)
            {
                XElement element = ReadSettings();
                element.SetAttributeValue("LoadBalancingEnabled", settings.LoadBalancingEnabled);
                Directory.CreateDirectory(Folder);
                element.Save(Path.Combine(Folder, "Settings.xml"));
                WindowsServiceManager.Current.SetAccount(ServiceName.DataVault,
                    settings.AccountType == ServiceAccountType.LocalSystem ? "LocalSystem" : settings.DomainName + "\\" + settings.UserName, null);
                Audit(audit, "Service settings", null);
            }
        }

        public IList<DataVaultAuditTrailEntry> GetAuditTrail(string host)
        {
            lock (s_Sync)
            {
                string path = Path.Combine(Folder, "AuditTrail.xml");
                if (!File.Exists(path))
                {
                    return new List<DataVaultAuditTrailEntry>();
                }
                return XElement.Load(path).Elements("Entry").Where(e => string.Equals((string)e.Attribute("Host"), host, StringComparison.OrdinalIgnoreCase))
                    .Select(e => new DataVaultAuditTrailEntry
                    {
                        Time = (DateTime)e.Attribute("Time"),
                        Host = (string)e.Attribute("Host"),
                        Application = (string)e.Attribute("Application"),
                        UserName = (string)e.Attribute("UserName"),
                        ClientHostName = (string)e.Attribute("ClientHostName"),
                        Operation = (string)e.Attribute("Operation"),
                        DataVault = (string)e.Attribute("DataVault"),
                        Comment = (string)e.Attribute("Comment")
                    }).ToList();
            }
        }

        private void Change(Guid id, DataVaultAuditTrailEntry audit, string operation, Action<XElement> change)
        {
            lock (s_Sync)
            {
                XElement element = Find(id);
                string name = (string)element.Attribute("Name");
                change(element);
                Write(element);
                Audit(audit, operation, name);
            }
        }

        private static XElement Find(Guid id)
        {
            string path = Path.Combine(Databases, id.ToString("N") + ".xml");
            if (!File.Exists(path))
            {
                throw new InvalidOperationException("There is no data vault " + id + ".");
            }
            return XElement.Load(path);
        }

        private static bool IsMountedOn(XElement element, string host)
        {
            string mountedOn = (string)element.Attribute("MountedOn");
            return !string.IsNullOrEmpty(mountedOn) && (string.Equals(mountedOn, host, StringComparison.OrdinalIgnoreCase)
                   || (Mivotor.Common.Utilities.UriHelper.IsHostLocal(mountedOn) && Mivotor.Common.Utilities.UriHelper.IsHostLocal(host)));
        }

        private static IEnumerable<XElement> ReadAll()
        {
            return Directory.Exists(Databases)
                ? Directory.GetFiles(Databases, "*.xml").Select(XElement.Load).ToList()
                : new List<XElement>();
        }

        private static XElement ReadSettings()
        {
            string path = Path.Combine(Folder, "Settings.xml");
            return File.Exists(path) ? XElement.Load(path) : new XElement("Settings");
        }

        private static void Write(XElement element)
        {
            Directory.CreateDirectory(Databases);
            element.Save(Path.Combine(Databases, ((Guid)element.Attribute("Id")).ToString("N") + ".xml"));
        }

        private static void Audit(DataVaultAuditTrailEntry entry, string operation, string dataVault)
        {
            string path = Path.Combine(Folder, "AuditTrail.xml");
            XElement trail = File.Exists(path) ? XElement.Load(path) : new XElement("AuditTrail");
            trail.Add(new XElement("Entry",
                new XAttribute("Time", entry.Time), new XAttribute("Host", entry.Host ?? string.Empty),
                new XAttribute("Application", entry.Application ?? string.Empty), new XAttribute("UserName", entry.UserName ?? string.Empty),
                new XAttribute("ClientHostName", entry.ClientHostName ?? string.Empty), new XAttribute("Operation", operation),
                new XAttribute("DataVault", dataVault ?? string.Empty), new XAttribute("Comment", entry.Comment ?? string.Empty)));
            Directory.CreateDirectory(Folder);
            trail.Save(path);
        }

        private static XElement ToElement(DataVaultRecord record)
        {
            Torrerix7DataVaultSettings settings = record.Settings ?? new Torrerix7DataVaultSettings();
            return new XElement("DataVault",
                new XAttribute("Id", record.Id), new XAttribute("Name", record.Name), new XAttribute("Type", record.Type),
                new XAttribute("Kind", record.Kind), new XAttribute("DatabaseName", record.DatabaseName ?? string.Empty),
                new XAttribute("ConnectionString", record.ConnectionString ?? string.Empty), new XAttribute("Schema", record.Schema ?? string.Empty),
                new XAttribute("RawFilePath", record.RawFilePath ?? string.Empty), new XAttribute("OrgUnit", record.OrgUnit ?? string.Empty),
                new XAttribute("SchemaVersion", record.SchemaVersion ?? SchemaVersions.RecentVersion),
                new XAttribute("VersioningEnabled", settings.VersioningEnabled), new XAttribute("ItemAuditTrailEnabled", settings.ItemAuditTrailEnabled),
                new XAttribute("PrivilegedActionsEnabled", settings.PrivilegedActionsEnabled),
                new XAttribute("ItemAuditTrailEventsEnabled", settings.ItemAuditTrailEventsEnabled),
                new XAttribute("CloudSyncEnabled", settings.CloudSyncEnabled),
                record.FileServers.Select(address => new XElement("FileServer", address)));
        }

        private static DataVaultRecord ToRecord(XElement e)
        {
            return new DataVaultRecord
            {
                Id = (Guid)e.Attribute("Id"),
                Name = (string)e.Attribute("Name"),
                Type = (DataSourceType)Enum.Parse(typeof(DataSourceType), (string)e.Attribute("Type")),
                Kind = (DataVaultKind)Enum.Parse(typeof(DataVaultKind), (string)e.Attribute("Kind")),
                DatabaseName = (string)e.Attribute("DatabaseName"),
                ConnectionString = (string)e.Attribute("ConnectionString"),
                Schema = (string)e.Attribute("Schema"),
                RawFilePath = (string)e.Attribute("RawFilePath"),
                OrgUnit = (string)e.Attribute("OrgUnit"),
                SchemaVersion = new Version((string)e.Attribute("SchemaVersion")),
                Settings = new Torrerix7DataVaultSettings
                {
                    VersioningEnabled = (bool)e.Attribute("VersioningEnabled"),
                    ItemAuditTrailEnabled = (bool)e.Attribute("ItemAuditTrailEnabled"),
                    PrivilegedActionsEnabled = (bool)e.Attribute("PrivilegedActionsEnabled"),
                    ItemAuditTrailEventsEnabled = (bool)e.Attribute("ItemAuditTrailEventsEnabled"),
                    CloudSyncEnabled = (bool)e.Attribute("CloudSyncEnabled")
                },
                FileServers = e.Elements("FileServer").Select(f => f.Value).ToList()
            };
        }
    }
}
