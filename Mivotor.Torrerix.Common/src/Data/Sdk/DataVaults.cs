using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Common.UserManagement.Logon;

// What the public SDK reads of a data vault and its server: connection, database, schema versions, global
// custom fields, and dismounting.
namespace Mivotor.Torrerix.Data
{
    public partial interface IDataSource
    {
        /// <summary>True while the vault's host lists the vault.</summary>
        bool Connected { get; }

        string DatabaseProductName { get; }
        string DatabaseProductVersion { get; }

        /// <summary>The custom fields every sequence of the vault may take.</summary>
        ICustomFieldCollection GlobalCustomFields { get; }

        bool ItemAuditTrailEnabled { get; }

        /// <summary>The newest schema version the vault's host serves.</summary>
        Version RecentSchemaVersion { get; }

        /// <summary>Dismounts the vault from its host.</summary>
        void Unmount(bool force);
    }

    public partial interface IDataSourceHost
    {
        /// <summary>Other names the host is reached by (for this computer: its name and "localhost").</summary>
        IEnumerable<string> AlternativeNames { get; }

        /// <summary>The organizational unit of the host's data vaults when they all have the same one; empty otherwise.</summary>
        string OrgUnit { get; }
    }

    public sealed partial class DataSource
    {
        private readonly ICustomFieldCollection m_GlobalCustomFields = new CustomFieldList();

        public bool Connected
        {
            get
            {
                try
                {
                    return DataSourceHost.Service.GetDataVaults(Host.Name).Any(record => record.Id == Id);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public string DatabaseProductName
        {
            get { return m_Record.Kind == DataVaultKind.OracleNetwork ? "Oracle" : "SQL Server"; }
        }

        public string DatabaseProductVersion
        {
            get { return m_Record.SchemaVersion == null ? string.Empty : m_Record.SchemaVersion.ToString(); }
        }

        public ICustomFieldCollection GlobalCustomFields
        {
            get { return m_GlobalCustomFields; }
        }

        public bool ItemAuditTrailEnabled
        {
            get { return m_Record.Settings != null && m_Record.Settings.ItemAuditTrailEnabled; }
        }

        public Version RecentSchemaVersion
        {
            get { return Host.CurrentTypeVersion; }
        }

        public void Unmount(bool force)
        {
            DataSourceHost.Service.DismountDataVault(Id, new DataVaultAuditTrailEntry
            {
                Time = DateTime.Now,
                Host = Host.Name,
                Application = "SDK",
                UserName = LogonData.LoggedOnUser != null ? LogonData.LoggedOnUser.Name : Environment.UserName,
                ClientHostName = Environment.MachineName,
                Operation = "Dismount " + Name,
            });
            Host.Reload();
        }
    }

    public partial interface IDataSourceList : IItemList<IDataSource>
    {
        new int Count { get; }

        new IDataSource this[int index] { get; set; }
    }

    public sealed partial class DataSourceHost
    {
        public IEnumerable<string> AlternativeNames
        {
            get
            {
                if (!IsLocalHost)
                {
                    return Enumerable.Empty<string>();
                }
                return new[] { Environment.MachineName, "localhost" }.Where(name => !string.Equals(name, Name, StringComparison.OrdinalIgnoreCase)).ToList();
            }
        }

        public string OrgUnit
        {
            get
            {
                List<string> units = DataSources.Select(vault => ((DataSource)vault).OrgUnit).Distinct().ToList();
                return units.Count == 1 ? units[0] : string.Empty;
            }
        }
    }
}
