using Mivotor.Torrerix.DataVaultSetup.Properties;

namespace Mivotor.Torrerix.DataVaultSetup;

/// <summary>
/// Query result for the version information of a data vault.
/// </summary>
internal class DataVaultQueryResult
{
    /// <summary>
    /// Only Online carries a real version; every other factory stores an empty string, which
    /// CanUpgrade reads as "no version known".
    /// </summary>
    public static DataVaultQueryResult Online(string version) =>
        new() { Progress = QueryProgress.Online, Version = version };

    public static DataVaultQueryResult Offline() =>
        new() { Progress = QueryProgress.Offline, Version = string.Empty };

    public static DataVaultQueryResult Processing() =>
        new() { Progress = QueryProgress.Processing, Version = string.Empty };

    public static DataVaultQueryResult UnsupportedType() =>
        new() { Progress = QueryProgress.UnsupportedType, Version = string.Empty };

    /// <summary>
    /// Gets the data vault version for CM6 and CM7 data vaults, or an empty
    /// string otherwise.
    /// </summary>
    public string Version { get; private set; }

    /// <summary>
    /// Gets the <see cref="QueryProgress"/> for the request of version information.
    /// </summary>
    public QueryProgress Progress { get; private set; }

    /// <summary>
    /// Gets the string for representing the version, depending on the <see cref="QueryProgress"/>.
    /// </summary>
    /// <returns>A version string.</returns>
    public string GetVersionDisplay()
    {
        // Offline and Processing show a resource text in the version column, while UnsupportedType
        // shows nothing. An empty column is what blocks upgrade in
        // ListViewItemExtensions.CanUpgrade.
        switch (Progress)
        {
            case QueryProgress.Offline:
                return Resources.DataVaultStateOffline;
            case QueryProgress.Processing:
                return Resources.DataVaultStateProcessing;
            case QueryProgress.Online:
                return this.Version;
            case QueryProgress.UnsupportedType:
                return string.Empty;
            default:
                // This is reached only by an enum value added without a case here.
                return "Unknown";
        }
    }

    /// <summary>
    /// Specifies the state of a query of version data.
    /// </summary>
    public enum QueryProgress
    {
        /// <summary>
        /// Version data is not available yet.
        /// </summary>
        Processing,

        /// <summary>
        /// The data vault is not available.
        /// </summary>
        Offline,

        /// <summary>
        /// The data vault is online and version data is available.
        /// </summary>
        Online,

        /// <summary>
        /// Version data for this type of data vault is not available.
        /// </summary>
        UnsupportedType
    }
}
