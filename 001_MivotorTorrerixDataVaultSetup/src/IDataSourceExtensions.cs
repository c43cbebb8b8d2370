using System;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Configuration;

namespace Mivotor.Torrerix.DataVaultSetup
    {
    /// <summary>
    /// Extends the <see cref="T:Mivotor.Chromeleon.Data.IDataSource"/> interface with some QoL methods. 
    /// </summary>
    internal static class IDataSourceExtensions
        {
        /// <summary>
        /// Determines whether the data source is a Chromeleon 7 data vault.
        /// </summary>
        /// <param name="dataVault">The data vault.</param>
        /// <returns>True for Chromeleon 7 data vaults.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="dataVault"/> is null.</exception>
        public static bool IsChromeleon7DataVault(this IDataSource dataVault)
            {
            if (dataVault == null)
                {
                throw new ArgumentNullException(nameof(dataVault));
                }
            return dataVault.Type == DataSourceType.Chromeleon7;
            }

        public static bool IsChromeleon6DataVault(this IDataSource dataVault)
            {
            if (dataVault == null)
                {
                throw new ArgumentNullException(nameof(dataVault));
                }
            return dataVault.Type == DataSourceType.Chromeleon6;
            }

        /// <summary>
        /// This throws ArgumentNullException on null before the local check runs.
        /// </summary>
        public static bool IsLocalChromeleon7DataVault(this IDataSource dataVault)
            {
            return IsChromeleon7DataVault(dataVault) && dataVault.IsLocalDataVault();
            }

        /// <summary>
        /// There is no null check here, so any vault kind other than private or uninitialized
        /// counts as multi-user.
        /// </summary>
        public static bool IsMultiUserDataVault(this IDataSource dataVault)
            {
            DataVaultKind dataVaultKind = dataVault.GetCm7DataVaultKind();
            return (dataVaultKind != DataVaultKind.PrivateDataVault) && (dataVaultKind != DataVaultKind.Uninitialized);
            }

        /// <summary>
        /// Controller vaults can never be dismounted.
        /// </summary>
        public static bool CanDismount(this IDataSource dataVault)
            {
            return !dataVault.IsControllerVault;
            }

        /// <summary>
        /// Configure is possible for CM7 data vaults that are no controller vaults and that are either
        /// multi-user data vaults or have a schema version that supports cloud sync.
        /// </summary>
        /// <param name="dataVault">The data vault.</param>
        /// <returns><c>true</c> if the vault can be configured; otherwise, <c>false</c>.</returns>
        public static bool CanConfigure(this IDataSource dataVault)
            {
            // The type check comes first, so the kind and schema tests run only for CM7 vaults.
            return dataVault.IsChromeleon7DataVault() &&
                   !dataVault.IsControllerVault &&
                   (dataVault.IsMultiUserDataVault() || dataVault.PresentSchemaVersion >= SchemaVersions.VersionBaseForCloudSync);
            }

        }
    }
