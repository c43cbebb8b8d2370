/*
 * Lists one host's data vaults as items. A host object asks the data-vault management service for
 * that host's vault records when the list is first read or on Reload, wraps each record in a vault
 * object, and stores each vault in the current item cache when one exists. Every service call goes
 * through the static Service property, which throws DataVaultServiceException when no service is
 * current, so most members here can throw it. A vault keeps the record it was built from, and most
 * of its properties read that snapshot; PresentSchemaVersion asks the service again on every read.
 * Hosts and vaults have no parent, are never locked, and discard Committed handlers, so they raise
 * no events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data.Common.Exceptions;
using Mivotor.Torrerix.Data.Configuration;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A host's data vaults as its data-vault management service lists them.
    /// </summary>
    public sealed partial class DataSourceHost : IDataSourceHost
    {
        /// <summary>The scheme of item URIs ("chrom://host/vault/folder/item").</summary>
        internal const string UriScheme = "chrom";
        /// <summary>
        /// Null until DataSources or Reload first fills it. Reload replaces the whole list, so a
        /// reference taken earlier still holds the old vault objects.
        /// </summary>
        private DataSourceList m_DataSources;

        public DataSourceHost(string name)
        {
            Name = name;
            Url = new Uri(UriScheme + "://" + name + "/");
            // Each instance gets a fresh id, so two host objects for the same name have different
            // ids.
            Id = Guid.NewGuid();
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }

        public Uri Url { get; private set; }

        public IParentItem Parent
        {
            get { return null; }
        }

        IDataSource IDataItem.DataSource
        {
            get { return null; }
        }

        public bool Locked
        {
            get { return false; }
        }

        public event EventHandler<DataItemCommittedEventArgs> Committed
        {
            add { }
            remove { }
        }

        public bool IsLocalHost
        {
            get { return UriHelper.IsHostLocal(Name); }
        }

        public Version CurrentTypeVersion
        {
            get { return Service.ServiceVersion; }
        }

        public bool SupportsServiceSettings
        {
            // Service settings are offered only for the local host, but Settings itself does not
            // check this and asks the service for any host.
            get { return IsLocalHost; }
        }

        public DataVaultServerSettings Settings
        {
            // Asks the service on every read; nothing is cached here.
            get { return Service.GetServiceSettings(Name); }
        }

        public IDataSourceList DataSources
        {
            get
            {
                // An empty answer from the service still leaves a non-null, empty list, so later
                // reads do not load again.
                if (m_DataSources == null)
                {
                    Reload();
                }
                return m_DataSources;
            }
        }

        internal static IDataVaultManagementService Service
        {
            get
            {
                // Read on every access, so a service that is replaced or cleared takes effect at
                // the next call.
                IDataVaultManagementService service = DataVaultManagementService.Current;
                if (service == null)
                {
                    throw new DataVaultServiceException("No data-vault management service is available.");
                }
                return service;
            }
        }

        public IEnumerable<IDataItem> Children
        {
            get { return DataSources; }
        }

        public void Reload()
        {
            // The List constructor enumerates the query at once, so the service is asked once and
            // each record gets one new vault object. Old vault objects, and any content they had
            // loaded, are not reused.
            m_DataSources = new DataSourceList(Service.GetDataVaults(Name).Select(record => (IDataSource)new DataSource(this, record)));
            ItemCache cache = ItemCache.Current;
            // Without a current cache the vaults live only in the list. With a cache, each vault
            // is stored under its Url and replaces any earlier object at that URI.
            if (cache != null)
            {
                foreach (IDataSource dataSource in m_DataSources)
                {
                    cache.Insert(dataSource);
                }
            }
        }
    }

    internal sealed partial class DataSourceList : List<IDataSource>, IDataSourceList
    {
        public DataSourceList(IEnumerable<IDataSource> dataSources)
            : base(dataSources)
        {
        }

        public bool ContainsKey(string name)
        {
            // Compares names case-insensitively, so "Vault1" matches "VAULT1". A null name matches
            // only a vault whose name is also null.
            return this.Any(dataSource => string.Equals(dataSource.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A data vault of a host.
    /// </summary>
    public sealed partial class DataSource : IDataSource
    {
        /// <summary>
        /// A snapshot of the vault as the service listed it when the host loaded; this object never
        /// refreshes it.
        /// </summary>
        private readonly DataVaultRecord m_Record;
        /// <summary>
        /// Built on the first read of ConfiguredSettings and kept afterwards, so changes made to it
        /// survive later reads.
        /// </summary>
        private Chromeleon7DataVaultSettings m_ConfiguredSettings;

        public DataSource(IDataSourceHost host, DataVaultRecord record)
        {
            Host = host;
            m_Record = record;
        }

        public Guid Id
        {
            get { return m_Record.Id; }
        }

        public string Name
        {
            get { return m_Record.Name; }
        }

        public Uri Url
        {
            // The name is escaped so it stays one path segment, and a new Uri is built on each
            // read.
            get { return new Uri(Host.Url, Uri.EscapeDataString(m_Record.Name)); }
        }


        public IParentItem Parent
        {
            get { return null; }
        }

        IDataSource IDataItem.DataSource
        {
            get { return this; }
        }

        public bool Locked
        {
            get { return false; }
        }

        public event EventHandler<DataItemCommittedEventArgs> Committed
        {
            add { }
            remove { }
        }

        public IEnumerable<IDataItem> Children
        {
            // Reading the children loads the vault's top level from the content service on first
            // use.
            get { return Content.Items; }
        }

        public void Reload()
        {
            // Re-reads only the vault's top-level items, not anything deeper.
            Content.Reload();
        }

        public DataSourceType Type
        {
            get { return m_Record.Type; }
        }

        public IDataSourceHost Host { get; private set; }

        /// <summary>
        /// The schema version the vault's database has now, as its host reads it.
        /// </summary>
        public Version PresentSchemaVersion
        {
            get
            {
                // Asks the service again on each read and matches by id. If the vault is no longer
                // listed, it falls back to the version recorded at load.
                DataVaultRecord present = DataSourceHost.Service.GetDataVaults(Host.Name).FirstOrDefault(record => record.Id == Id);
                return (present ?? m_Record).SchemaVersion;
            }
        }

        public DataSourceUserLevel UserLevel
        {
            get { return DataSourceUserLevel.MainSystem; }
        }

        public bool IsControllerVault
        {
            get { return m_Record.IsControllerVault; }
        }

        public bool IsMultiUserVault
        {
            // Only the two network kinds count as multi-user; every other kind is single-user.
            get { return m_Record.Kind == DataVaultKind.Network || m_Record.Kind == DataVaultKind.OracleNetwork; }
        }

        public bool CloudSynchronizationEnabled
        {
            // A record without settings counts as sync disabled.
            get { return m_Record.Settings != null && m_Record.Settings.CloudSyncEnabled; }
        }

        public string OrgUnit
        {
            // Never null: a missing org unit becomes an empty string.
            get { return m_Record.OrgUnit ?? string.Empty; }
        }

        public DataVaultConnectionParameters ConnectionParameters
        {
            get
            {
                // Builds a new object on each read. Each file-server address in the record becomes
                // one FileServerConfiguration, in the same order.
                return new Chromeleon7DataVaultConnectionParameters
                {
                    OrgUnit = OrgUnit,
                    FileServers = m_Record.FileServers.Select(address => new FileServerConfiguration(address)).ToList()
                };
            }
        }

        /// <summary>
        /// The vault's own settings; a change to them is stored by the next configuration update.
        /// </summary>
        public DataVaultSettings ConfiguredSettings
        {
            // Copied from the record's settings once; the same object is returned on every later
            // read.
            get { return m_ConfiguredSettings ?? (m_ConfiguredSettings = Copy(new Chromeleon7DataVaultSettings())); }
        }

        public DataVaultSettings EffectiveSettings
        {
            get
            {
                // Built fresh on each read from the record's settings, with the record's raw file
                // path as the root. Changes made to the returned object are therefore not kept.
                var settings = Copy(new Chromeleon7DataVaultSettingsAndConfiguration());
                settings.FileRootPath = m_Record.RawFilePath;
                return settings;
            }
        }

        public DataVaultKind GetCm7DataVaultKind()
        {
            return m_Record.Kind;
        }

        public bool CanUpdateSchema(Version version)
        {
            // True only for the one vault type named here, when a present version is known and is
            // older than version. For example, present 2.1 with target 2.3 gives true, and present
            // 2.3 gives false. PresentSchemaVersion is read twice, so this can make two service
            // calls.
            return Type == DataSourceType.Chromeleon7 && PresentSchemaVersion != null && PresentSchemaVersion < version;
        }

        private T Copy<T>(T settings) where T : Torrerix7DataVaultSettings
        {
            // A record without settings copies the defaults of a newly constructed settings
            // object.
            Torrerix7DataVaultSettings own = m_Record.Settings ?? new Torrerix7DataVaultSettings();
            // Only these five flags are copied; every other property of the target keeps the value
            // its constructor set.
            settings.VersioningEnabled = own.VersioningEnabled;
            settings.ItemAuditTrailEnabled = own.ItemAuditTrailEnabled;
            settings.PrivilegedActionsEnabled = own.PrivilegedActionsEnabled;
            settings.ItemAuditTrailEventsEnabled = own.ItemAuditTrailEventsEnabled;
            settings.CloudSyncEnabled = own.CloudSyncEnabled;
            return settings;
        }
    }
}
