using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// An item of the data vaults' tree: the root, a data-vault host (a computer that serves data vaults), a data vault.
    /// </summary>
    public partial interface IDataItem
    {
        Guid Id { get; }

        string Name { get; set; }

        Uri Url { get; }
    }

    public enum DataSourceType
    {
        Chromeleon7,
        Chromeleon6,
        XVault,
        /// <summary>The SDK's names: the current vault generation (the first value) and the legacy one (the second).</summary>
        Torrerix7 = 0,
        Legacy = 1
    }

    /// <summary>
    /// The kind of a data vault: where its database lives (a vault being created may not know yet).
    /// </summary>
    public enum DataVaultKind
    {
        Uninitialized,
        Standard,
        PrivateDataVault = Standard,
        Network,
        OracleNetwork
    }

    /// <summary>
    /// Data-vault hosts by their names.
    /// </summary>
    public interface IDataSourceHostList : IEnumerable<IDataSourceHost>, IItemList<IDataSourceHost>
    {
        IDataSourceHost this[string name] { get; }

        bool ContainsKey(string name);

        bool TryGetValue(string name, out IDataSourceHost host);
    }

    /// <summary>
    /// The root of the tree: the data-vault hosts this client knows.
    /// </summary>
    public partial interface IRootItem : IDataItem
    {
        IDataSourceHostList DataSourceHosts { get; }
    }
}

namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// The rights of a user in a data vault.
    /// </summary>
    public enum DataSourceUserLevel
    {
        Unprivileged,
        SubUser,
        User,
        System,
        MainSystem
    }
}
