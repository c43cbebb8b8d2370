using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data.Configuration;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A data vault as its host serves it.
    /// </summary>
    public partial interface IDataSource
    {
        DataSourceType Type { get; }

        /// <summary>The version of the database schema the vault has now.</summary>
        Version PresentSchemaVersion { get; }

        /// <summary>The rights of the logged-on user in the vault.</summary>
        DataSourceUserLevel UserLevel { get; }

        bool IsMultiUserVault { get; }

        bool CloudSynchronizationEnabled { get; }

        /// <summary>The organizational unit the vault belongs to; empty: the computer's default unit.</summary>
        string OrgUnit { get; }

        DataVaultConnectionParameters ConnectionParameters { get; }

        /// <summary>The settings the vault was given.</summary>
        DataVaultSettings ConfiguredSettings { get; }

        /// <summary>The settings in force: the configured ones with the host's configuration.</summary>
        DataVaultSettings EffectiveSettings { get; }

        DataVaultKind GetCm7DataVaultKind();

        /// <summary>True when the schema can be upgraded to <paramref name="version"/>.</summary>
        bool CanUpdateSchema(Version version);
    }

    /// <summary>
    /// A computer that serves data vaults.
    /// </summary>
    public partial interface IDataSourceHost : IParentItem
    {
        IDataSourceList DataSources { get; }

        bool IsLocalHost { get; }

        /// <summary>The version of the host's data-vault service.</summary>
        Version CurrentTypeVersion { get; }

        bool SupportsServiceSettings { get; }

        DataVaultServerSettings Settings { get; }

    }

    /// <summary>
    /// The data vaults of a host, also by their names.
    /// </summary>
    public partial interface IDataSourceList : IList<IDataSource>
    {
        bool ContainsKey(string name);
    }


    public static class DataSourceExtensions
    {
        /// <summary>
        /// True for a vault whose database is served by its own host (not one of another computer).
        /// </summary>
        public static bool IsLocalDataVault(this IDataSource dataSource)
        {
            return dataSource.Host != null && dataSource.Host.IsLocalHost;
        }
    }
}
