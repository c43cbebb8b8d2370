/*
 * Bridges a WinForms ListViewItem and the data vault it shows. SetDataVault stores a ListItemData
 * in the item's Tag, holding the vault Uri and query state, and fills the version sub-item.
 * SetQueryResult later replaces that state. The Can* checks read the state back through
 * GetItemData and resolve the vault from the ItemCache by Uri. Every method except SetDataVault
 * expects a ListItemData already in the Tag, and the item needs at least two sub-items.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using log4net;

namespace Mivotor.Torrerix.DataVaultSetup;

internal static class ListViewItemExtensions
{
    private const int VersionIndex = 1;

    private static readonly ILog sm_Log = LogManager.GetLogger(LogNames.ShortName(typeof(DataVaultSetupForm)));

    /// <summary>
    /// Looks the vault up in ItemCache by the Uri stored in the Tag, so the result can be null;
    /// callers test for that.
    /// </summary>
    public static IDataSource GetDataVault(this ListViewItem item)
    {
        IDataSource dataSource;
        ItemCache.TryGetItem(item.GetItemData().Uri, out dataSource);
        return dataSource;
    }

    public static DataVaultQueryResult.QueryProgress GetProgress(this ListViewItem item)
    {
        return item.GetItemData().State.Progress;
    }

    /// <summary>
    /// Only Online and UnsupportedType count as accessible; Offline and Processing do not.
    /// </summary>
    public static bool IsDatabaseAccessible(this ListViewItem item)
    {
        var state = item.GetProgress();
        return (state != DataVaultQueryResult.QueryProgress.Offline) && (state != DataVaultQueryResult.QueryProgress.Processing);
    }


    public static ListItemData GetItemData(this ListViewItem item)
    {
        return item.Tag as ListItemData;
    }
    /// <summary>
    /// The order matters: UpdateVersionColumn reads the Tag, so the item data must be assigned
    /// first.
    /// </summary>
    public static void SetDataVault(this ListViewItem item, IDataSource dataVault)
    {
        item.ImageKey = item.GetImageKey(dataVault);
        item.Tag = item.CreateItemData(dataVault);
        item.UpdateVersionColumn();
    }

    public static void SetQueryResult(this ListViewItem item, DataVaultQueryResult queryResult)
    {
        item.GetItemData().SetQueryResult(queryResult);
        item.UpdateVersionColumn();
    }

    /// <summary>
    /// Unlike the other checks, this one allows Offline items; only Processing blocks dismounting,
    /// besides controller vaults.
    /// </summary>
    public static bool CanDismount(this ListViewItem item)
    {
        var dataVault = item.GetDataVault();
        return item.GetProgress() != DataVaultQueryResult.QueryProgress.Processing &&
               dataVault != null &&
               dataVault.CanDismount();
    }

    /// <summary>
    /// Configure is possible for accessible data vaults that can be configured.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns><c>true</c> if the vault can be configured; otherwise, <c>false</c>.</returns>
    public static bool CanConfigure(this ListViewItem item)
    {
        if (!item.IsDatabaseAccessible())
        {
            return false;
        }
        var dataVault = item.GetDataVault();
        return dataVault != null && dataVault.CanConfigure();
    }

    public static bool CanUpgrade(this ListViewItem item)
    {
        if (!item.IsDatabaseAccessible())
        {
            return false;
        }
        var dataVault = item.GetDataVault();

        // Accessible items are Online or UnsupportedType, and UnsupportedType shows an empty
        // version. A non-empty version text therefore means Online with a known version, for
        // example "7.3".
        return dataVault != null &&
               !string.IsNullOrEmpty(item.SubItems[VersionIndex].Text) &&
               dataVault.IsLocalChromeleon7DataVault() &&
               dataVault.UserLevel != DataSourceUserLevel.Unprivileged &&
               CanUpgrade(dataVault);
    }

    public static bool CanEditLabel(this ListViewItem item)
    {
        if (!item.IsDatabaseAccessible())
        {
            return false;
        }
        var dataVault = item.GetDataVault();
        return dataVault != null && dataVault.IsLocalChromeleon7DataVault();
    }

    // Upgrade is possible for CM7 data vaults from version 7.2 beta 1 or later and local CM7 mounted DVs
    private static bool CanUpgrade(IDataSource dataVault)
    {
        // Either schema target is enough, so a vault that can reach only the pre-7.3.2 compatible
        // schema still qualifies.
        return dataVault.CanUpdateSchema(SchemaVersions.RecentVersion) ||
                dataVault.CanUpdateSchema(SchemaVersions.VersionWithLatestPre732CompatibleSchema);
    }

    private static void UpdateVersionColumn(this ListViewItem item)
    {
        var lvData = item.GetItemData();
        item.SubItems[VersionIndex].Text = lvData.State.GetVersionDisplay();
    }

    /// <summary>
    /// Any exception while reading Type or IsControllerVault falls back to the "na" image key
    /// rather than breaking the list fill.
    /// </summary>
    private static string GetImageKey(this ListViewItem item, IDataSource dataVault)
    {
        if (dataVault == null)
            return "na";

        try
        {
            switch (dataVault.Type)
            {
                case DataSourceType.Chromeleon7:
                    return dataVault.IsControllerVault ? "XV" : "cm7";
                case DataSourceType.Chromeleon6:
                    return "cm6";
                default:
                    return "na";
            }
        }
        catch (Exception e)
        {
            sm_Log.Error("An error occurred during assigning an data vault image.", e);
            return "na";
        }
    }

    /// <summary>
    /// Only local CM7 vaults with a privileged user start as Processing and wait for a version
    /// query. Other vaults get UnsupportedType. A null vault becomes Offline with a null Uri.
    /// </summary>
    private static ListItemData CreateItemData(this ListViewItem item, IDataSource dataVault)
    {
        if (dataVault == null)
        {
            // Unknown
            return new ListItemData(null, DataVaultQueryResult.Offline());
        }

        try
        {
            // Reading vault properties can throw, so such vaults are marked Offline and can no
            // longer be upgraded, configured or renamed.
            if (dataVault.IsLocalChromeleon7DataVault() &&
                (dataVault.UserLevel != DataSourceUserLevel.Unprivileged))
            {
                return new ListItemData(dataVault.Url, DataVaultQueryResult.Processing());
            }
            return new ListItemData(dataVault.Url, DataVaultQueryResult.UnsupportedType());
        }
        catch (Exception e)
        {
            sm_Log.Error("An error occurred during querying data vault type. Setting item to 'offline'.", e);
            return new ListItemData(dataVault.Url, DataVaultQueryResult.Offline());
        }
    }
}
