using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.Services;

namespace Mivotor.Torrerix.Data.Configuration
{
    /// <summary>
    /// The settings of a data vault.
    /// </summary>
    [Serializable]
    public class DataVaultSettings
    {
    }

    /// <summary>
    /// The settings of a data vault of this product's present generation: versioning and audit trail of the
    /// items (GLP mode), privileged actions, audit-trail events, cloud synchronisation.
    /// </summary>
    [Serializable]
    public class Torrerix7DataVaultSettings : DataVaultSettings
    {
        public bool VersioningEnabled { get; set; }

        public bool ItemAuditTrailEnabled { get; set; }

        public bool PrivilegedActionsEnabled { get; set; }

        public bool ItemAuditTrailEventsEnabled { get; set; }

        public bool CloudSyncEnabled { get; set; }
    }

    /// <summary>
    /// The same settings under the name the vault configuration uses.
    /// </summary>
    [Serializable]
    public class Chromeleon7DataVaultSettings : Torrerix7DataVaultSettings
    {
    }

    /// <summary>
    /// The settings in force, with the folder of the vault's raw data.
    /// </summary>
    [Serializable]
    public class Chromeleon7DataVaultSettingsAndConfiguration : Chromeleon7DataVaultSettings
    {
        public string FileRootPath { get; set; }
    }

    [Serializable]
    public class DataVaultConnectionParameters
    {
    }

    /// <summary>
    /// How a vault is reached: its organizational unit and the file servers (load balancers) of its raw data.
    /// </summary>
    [Serializable]
    public class Chromeleon7DataVaultConnectionParameters : DataVaultConnectionParameters
    {
        public string OrgUnit { get; set; }

        public IList<FileServerConfiguration> FileServers { get; set; } = new List<FileServerConfiguration>();
    }

    /// <summary>
    /// A file server of a vault's raw data, by the address of its raw-file service.
    /// </summary>
    [Serializable]
    public class FileServerConfiguration
    {
        public FileServerConfiguration(string address)
        {
            Address = address;
        }

        public string Address { get; private set; }
    }

    /// <summary>
    /// The settings of a host's data-vault service: its logon account and whether it balances the load of
    /// raw-data access over file servers.
    /// </summary>
    [Serializable]
    public class DataVaultServerSettings
    {
        public bool LoadBalancingEnabled { get; set; }

        public ServiceAccountType AccountType { get; set; }

        public string DomainName { get; set; }

        public string UserName { get; set; }
    }
}
