using System;
using System.Collections.Generic;
using System.Configuration;
using Mivotor.Torrerix.Data.Configuration;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A data vault as the data-vault management service keeps it.
    /// </summary>
    [Serializable]
    public sealed class DataVaultRecord
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public DataSourceType Type { get; set; }

        public DataVaultKind Kind { get; set; }

        /// <summary>The database of a standard vault on the host's own SQL Server.</summary>
        public string DatabaseName { get; set; }

        /// <summary>The connection string of a multi-user vault's database server.</summary>
        public string ConnectionString { get; set; }

        public string Schema { get; set; }

        public string RawFilePath { get; set; }

        public string OrgUnit { get; set; }

        public Version SchemaVersion { get; set; }

        public bool IsControllerVault { get; set; }

        public Torrerix7DataVaultSettings Settings { get; set; }

        public List<string> FileServers { get; set; } = new List<string>();
    }

    /// <summary>
    /// An entry of the administrative audit trail of the data-vault management.
    /// </summary>
    [Serializable]
    public sealed class DataVaultAuditTrailEntry
    {
        public DateTime Time { get; set; }

        public string Host { get; set; }

        public string Application { get; set; }

        public string UserName { get; set; }

        public string ClientHostName { get; set; }

        public string Operation { get; set; }

        public string DataVault { get; set; }

        public string Comment { get; set; }
    }

    /// <summary>
    /// The data-vault management service of a host (a Windows service on the host): it creates, mounts,
    /// dismounts, renames, upgrades and configures the host's data vaults and writes each change to its
    /// administrative audit trail. The setting "DataVaultManagementService" (a program's appSettings, else
    /// those beside this assembly) names the type that speaks for it.
    /// </summary>
    public interface IDataVaultManagementService
    {
        Version ServiceVersion { get; }

        /// <summary>The vaults mounted on <paramref name="host"/>.</summary>
        IList<DataVaultRecord> GetDataVaults(string host);

        /// <summary>The databases of the host's own SQL Server that hold a vault and are not mounted.</summary>
        IList<string> GetMountableStandardDatabases(string host);

        /// <summary>The databases of a database server that hold a vault (<paramref name="mountable"/>) or none.</summary>
        IList<string> GetMultiUserDatabases(string connectionString, bool mountable);

        DataVaultRecord CreateDataVault(string host, DataVaultRecord dataVault, DataVaultAuditTrailEntry audit);

        /// <summary>Mounts the vault in a database (by its database name or its connection string and schema).</summary>
        DataVaultRecord MountDataVault(string host, DataVaultRecord dataVault, bool ignoreWrongServer, DataVaultAuditTrailEntry audit);

        void DismountDataVault(Guid id, DataVaultAuditTrailEntry audit);

        void RenameDataVault(Guid id, string newName, DataVaultAuditTrailEntry audit);

        void UpgradeSchema(Guid id, Version version, DataVaultAuditTrailEntry audit);

        void UpdateConfiguration(Guid id, IList<string> fileServers, string orgUnit, bool cloudSyncEnabled, DataVaultAuditTrailEntry audit);

        DataVaultServerSettings GetServiceSettings(string host);

        void UpdateServiceSettings(string host, DataVaultServerSettings settings, DataVaultAuditTrailEntry audit);

        IList<DataVaultAuditTrailEntry> GetAuditTrail(string host);
    }

    public static class DataVaultManagementService
    {
        private const string Setting = "DataVaultManagementService";
        private static IDataVaultManagementService s_Current;

        /// <summary>
        /// The service the setting names; null when none is set or it cannot be made.
        /// </summary>
        public static IDataVaultManagementService Current
        {
            get
            {
                if (s_Current == null)
                {
                    string typeName = ConfigurationManager.AppSettings[Setting];
                    if (typeName == null)
                    {
                        var element = ConfigurationManager.OpenExeConfiguration(typeof(DataVaultManagementService).Assembly.Location).AppSettings.Settings[Setting];
                        typeName = element == null ? null : element.Value;
                    }
                    Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName, false);
                    s_Current = type == null ? null : (IDataVaultManagementService)Activator.CreateInstance(type);
                }
                return s_Current;
            }
        }
    }
}
