/*
 * Keeps, for each item cache, the data-vault hosts read so far, and resolves item URIs to cached
 * items. When a URI names a host that is not yet known, the host is read from the service. GetHost
 * registers the current cache in a list shared by all threads, loads a host only once, and stores
 * it in both the host map and the item map. TerminateAll later clears every registered cache under
 * the same lock. Root presents the host map as the top of the item tree, and members that need a
 * cache throw InvalidOperationException when none is current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The data-vault hosts and their vaults in the cache.
    /// </summary>
    public partial class ItemCache
    {
        /// <summary>
        /// ThreadStatic, so each thread has its own flag, which stays false until set on that
        /// thread.
        /// </summary>
        [ThreadStatic]
        private static bool s_IsSetup;
        /// <summary>
        /// Holds every cache that GetHost has used. Because all threads share it, it is only read
        /// or changed while locked on itself.
        /// </summary>
        private static readonly List<ItemCache> s_All = new List<ItemCache>();
        /// <summary>
        /// Keys are case-insensitive, so "LAB1" and "lab1" share one host object.
        /// </summary>
        private readonly Dictionary<string, IDataSourceHost> m_Hosts = new Dictionary<string, IDataSourceHost>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// True on a thread whose cache serves the data-vault setup.
        /// </summary>
        public static bool IsSetup
        {
            get { return s_IsSetup; }
            set { s_IsSetup = value; }
        }

        /// <summary>
        /// The root of the current cache: the hosts it has read.
        /// </summary>
        public static IRootItem RootItem
        {
            // A new Root on every read, but it wraps the cache's own host map, so it also sees
            // hosts added later.
            get { return new Root(RequiredCurrent); }
        }

        private static ItemCache RequiredCurrent
        {
            get
            {
                if (s_Current == null)
                {
                    throw new InvalidOperationException("The thread has no item cache.");
                }
                return s_Current;
            }
        }

        /// <summary>
        /// The data-vault host <paramref name="hostName"/> with its vaults, kept in the current cache.
        /// </summary>
        public static IDataSourceHost GetHost(string hostName)
        {
            ItemCache cache = RequiredCurrent;
            lock (s_All)
            {
                // Registers the cache only once, so that TerminateAll can clear it.
                if (!s_All.Contains(cache))
                {
                    s_All.Add(cache);
                }
            }
            IDataSourceHost host;
            // The first request for a name builds and loads the host. Later requests return the
            // same object without calling the service.
            if (!cache.m_Hosts.TryGetValue(hostName, out host))
            {
                host = new DataSourceHost(hostName);
                // The vault list is loaded before the host is stored, so a failing service call
                // leaves no host in the map.
                host.Reload();
                cache.m_Hosts[hostName] = host;
                // Also stored under its URI, so URI lookups find the host.
                cache.Insert(host);
            }
            return host;
        }

        /// <summary>
        /// The item at <paramref name="uri"/>; a data vault not in the cache is looked up on its host.
        /// </summary>
        /// <exception cref="ArgumentException">There is no such item.</exception>
        public static T GetItem<T>(Uri uri) where T : class
        {
            T item;
            // A cache hit returns at once, with no service call.
            if (TryGetItem(uri, out item))
            {
                return item;
            }
            if (uri != null && s_Current != null)
            {
                // On a miss, re-reads the vault list of the URI's host, which puts all of that
                // host's vaults into the cache, then tries once more.
                GetHost(uri.Host).Reload();
                if (TryGetItem(uri, out item))
                {
                    return item;
                }
            }
            // Reached when uri is null, when no cache is current, or when the second lookup also
            // misses.
            throw new ArgumentException("There is no item " + uri + ".", nameof(uri));
        }

        public void Insert(IDataItem item)
        {
            m_Items[item.Url] = item;
        }

        /// <summary>
        /// Ends the work of every cache: they forget their items.
        /// </summary>
        public static void TerminateAll()
        {
            lock (s_All)
            {
                foreach (ItemCache cache in s_All)
                {
                    // Empties each cache but leaves it registered in s_All, so it can fill again
                    // later.
                    cache.m_Items.Clear();
                    cache.m_Hosts.Clear();
                }
            }
        }

        private sealed partial class Root : IRootItem, IDataSourceHostList
        {
            private readonly ItemCache m_Cache;

            public Root(ItemCache cache)
            {
                m_Cache = cache;
            }

            public Guid Id
            {
                get { return Guid.Empty; }
            }

            public string Name
            {
                get { return string.Empty; }
            }

            public Uri Url
            {
                // The host is empty, so the root sits above every host URI.
                get { return new Uri(DataSourceHost.UriScheme + ":///"); }
            }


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

            public IDataSourceHostList DataSourceHosts
            {
                get { return this; }
            }

            public IDataSourceHost this[string name]
            {
                // Throws KeyNotFoundException for a host not yet read; call TryGetValue to test
                // first.
                get { return m_Cache.m_Hosts[name]; }
            }

            public bool ContainsKey(string name)
            {
                return m_Cache.m_Hosts.ContainsKey(name);
            }

            public bool TryGetValue(string name, out IDataSourceHost host)
            {
                return m_Cache.m_Hosts.TryGetValue(name, out host);
            }

            public IEnumerator<IDataSourceHost> GetEnumerator()
            {
                // Enumerates a copy, so hosts added while a caller iterates do not break the
                // enumeration.
                return m_Cache.m_Hosts.Values.ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
