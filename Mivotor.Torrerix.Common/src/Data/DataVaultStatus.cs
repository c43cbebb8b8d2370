using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Discovery.Client;

namespace Mivotor.Torrerix.Data.Common
{
    /// <summary>
    /// A time span in which a data vault is not available (maintenance of its database, for instance).
    /// </summary>
    public class Unavailability
    {
        public Unavailability(DateTimeOffset start, DateTimeOffset end)
        {
            Start = start;
            End = end;
        }

        public DateTimeOffset Start { get; private set; }

        public DateTimeOffset End { get; private set; }

        public bool IsUnavailable(DateTimeOffset time)
        {
            return time >= Start && time < End;
        }
    }

    /// <summary>
    /// What is known of a data vault that can't be reached: since when and until when, and how to try again.
    /// </summary>
    public interface IUnavailabilityInfoModel
    {
        /// <summary>The announced downtime; null when the vault just didn't answer.</summary>
        Unavailability Unavailability { get; }

        /// <summary>Tries to reach the vault again.</summary>
        void Connect(Uri dataVaultUri);
    }

    /// <summary>
    /// Which data vaults answered when last tried: a vault is accessible until reading it fails.
    /// </summary>
    public static class DataVaultStatusManagerHelper
    {
        private static readonly Dictionary<Uri, UnavailabilityInfo> s_Unavailable = new Dictionary<Uri, UnavailabilityInfo>();
        private static readonly HashSet<Uri> s_Accessed = new HashSet<Uri>();

        public static bool IsAccessible(IDataSource dataVault)
        {
            return dataVault == null || IsDataVaultAccessible(dataVault.Url);
        }

        /// <summary>
        /// True once the vault was read successfully.
        /// </summary>
        public static bool IsAccessed(IDataSource dataVault)
        {
            lock (s_Unavailable)
            {
                return dataVault != null && s_Accessed.Contains(dataVault.Url.GetDataVaultUrl() ?? dataVault.Url) && IsAccessible(dataVault);
            }
        }

        public static bool IsDataVaultAccessible(Uri itemUri)
        {
            Uri vault = itemUri.GetDataVaultUrl() ?? itemUri;
            lock (s_Unavailable)
            {
                return !s_Unavailable.ContainsKey(vault);
            }
        }

        /// <summary>
        /// The downtime of the item's vault; null when it is accessible.
        /// </summary>
        public static IUnavailabilityInfoModel GetDowntimeInfo(Uri itemUri)
        {
            Uri vault = itemUri.GetDataVaultUrl() ?? itemUri;
            lock (s_Unavailable)
            {
                UnavailabilityInfo info;
                return s_Unavailable.TryGetValue(vault, out info) ? info : null;
            }
        }

        /// <summary>
        /// Records the outcome of reading the vault.
        /// </summary>
        public static void SetStatus(Uri dataVaultUri, bool accessible, Unavailability unavailability = null)
        {
            Uri vault = dataVaultUri.GetDataVaultUrl() ?? dataVaultUri;
            lock (s_Unavailable)
            {
                if (accessible)
                {
                    s_Unavailable.Remove(vault);
                    s_Accessed.Add(vault);
                }
                else
                {
                    s_Unavailable[vault] = new UnavailabilityInfo(unavailability);
                }
            }
        }

        private sealed class UnavailabilityInfo : IUnavailabilityInfoModel
        {
            public UnavailabilityInfo(Unavailability unavailability)
            {
                Unavailability = unavailability;
            }

            public Unavailability Unavailability { get; private set; }

            public void Connect(Uri dataVaultUri)
            {
                IDataSource vault;
                if (ItemCache.TryGetItem(dataVaultUri.GetDataVaultUrl() ?? dataVaultUri, out vault))
                {
                    try
                    {
                        vault.Reload();
                        SetStatus(dataVaultUri, true);
                    }
                    catch (Exception)
                    {
                        SetStatus(dataVaultUri, false, Unavailability);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A data vault that knows how full its database is.
    /// </summary>
    public interface IDataVaultCapacity
    {
        DatabaseCapacityInfo GetCapacity();
    }

    /// <summary>
    /// Watches how full the databases of the data vaults are and tells when one passes its threshold.
    /// </summary>
    public static class DatabasesMonitor
    {
        public const double ThresholdPercent = 90;
        private static bool s_Running;

        public static event EventHandler<DataEventArgs<DatabaseCapacityInfo>> DatabaseSizeThresholdReached;

        public static void Start()
        {
            s_Running = true;
        }

        public static void Stop()
        {
            s_Running = false;
        }

        /// <summary>
        /// Reads how full the vault's database is and raises <see cref="DatabaseSizeThresholdReached"/> when it is
        /// past the threshold (while the monitor runs).
        /// </summary>
        public static void CheckUsedSpaceLimit(Uri dataVaultUri)
        {
            IDataSource vault;
            if (!s_Running || !ItemCache.TryGetItem(dataVaultUri, out vault))
            {
                return;
            }
            var capacity = vault as IDataVaultCapacity;
            DatabaseCapacityInfo info = capacity == null ? null : capacity.GetCapacity();
            EventHandler<DataEventArgs<DatabaseCapacityInfo>> handler = DatabaseSizeThresholdReached;
            if (info != null && info.UsedSpacePercent >= ThresholdPercent && handler != null)
            {
                handler(null, new DataEventArgs<DatabaseCapacityInfo>(info));
            }
        }
    }

    /// <summary>
    /// Keeps what discovery tells of the data vaults while the client reads its vault list.
    /// </summary>
    public partial class DataDiscoveryClient
    {
        public static IDiscoveryAccess CachedDiscovery { get; private set; }

        public static void CacheDiscoveryData(IDiscoveryAccess discoveryAccess)
        {
            discoveryAccess.Initialize(true);
            CachedDiscovery = discoveryAccess;
        }

        public static void ClearDiscoveryDataCache()
        {
            CachedDiscovery = null;
        }
    }

    /// <summary>
    /// The data vaults of this client, for lists that bind to them; the last one made is <see cref="Current"/>.
    /// </summary>
    public class DataVaultBindingList : BindingList<IDataSource>
    {
        public DataVaultBindingList()
        {
            if (ItemCache.Current != null)
            {
                foreach (IDataSource vault in ItemCache.RootItem.DataSourceHosts.SelectMany(host => host.DataSources))
                {
                    Add(vault);
                }
            }
            Current = this;
        }

        public static DataVaultBindingList Current { get; private set; }
    }
}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// An item, or one of its children, is locked by someone else, so it can't be locked with all its children.
    /// </summary>
    [Serializable]
    public class RecursiveLockException : Exception
    {
        public RecursiveLockException(string message)
            : base(message)
        {
        }
    }
}
