/*
 * Maps keys to items through weak references, so an entry keeps no item alive; an item is
 * reachable through the cache only while other code still holds it. Every public method locks the
 * dictionary. Lookups, adds and GetOrCreateItem first run CleanUpCache, which sweeps out entries
 * whose target was collected, but no more than once per five seconds. Lookups that meet a dead
 * entry also remove it on the spot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace Brimerel.Torrerix.Sdk.Common
{
    /// <summary>
    /// This is a very simple memory cache that stores any item as long as there are strong references to it.
    /// </summary>
    internal class ItemCache<TKey, TItem> where TItem : class
    {
        private const int CleanUpIntervalSeconds = 5;

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof (ItemCache<TKey, TItem>));

        private readonly Dictionary<TKey, WeakReference<TItem>> m_Cache;

        /// <summary>
        /// Starts at the default DateTimeOffset, so the first CleanUpCache call always passes the
        /// interval check and sweeps.
        /// </summary>
        private DateTimeOffset m_LastCleanUp;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCache{TKey,TItem}"/> class.
        /// </summary>
        public ItemCache()
            : this(null)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ItemCache{TKey,TItem}"/> class.
        /// </summary>
        public ItemCache(IEqualityComparer<TKey> comparer)
        {
            // A null comparer makes the dictionary use the key type's default equality.
            m_Cache = new Dictionary<TKey, WeakReference<TItem>>(comparer);
        }

        public IDictionary<Type, int> GetItemCounts()
        {
            var result = new Dictionary<Type, int>();
            // The lock has no braces and covers the whole foreach below.
            lock (m_Cache)
            foreach (var item in from item in m_Cache
                where item.Value != null && item.Value.IsAlive && item.Value.Target != null
                select item)
            {
                // Counts by the runtime type of each live target, so subclasses of TItem are
                // tallied apart; two live items of type A and one of type B give {A: 2, B: 1}.
                var type = item.Value.Target.GetType();
                var count = 0;
                if (result.TryGetValue(type, out count))
                {
                    count++;
                }
                else
                {
                    count = 1;
                }
                result[type] = count;
            }
            return result;
        }

        public bool ContainsCachedItem(TKey key)
        {
            lock (m_Cache)
            {
                CleanUpCache();

                if (m_Cache.ContainsKey(key))
                {
                    var itemRef = m_Cache[key];
                    if (itemRef.IsAlive && itemRef.Target != null)
                    {
                        return true;
                    }

                    // A dead entry is dropped here, so the next query for this key does not meet
                    // it again.
                    m_Cache.Remove(key);
                    s_Logger.InfoFormat("Item: \"{0}\" removed from cache", key);
                }

                return false;
            }
        }

        internal void CleanUpCache(bool enforce = false)
        {
            lock (m_Cache)
            {
                var now = DateTimeOffset.UtcNow;

                // If the last sweep ran at t = 10 s, a call at t = 14 s skips and one at t = 15 s
                // sweeps; enforce sweeps regardless of the time.
                if (now - m_LastCleanUp >= TimeSpan.FromSeconds(CleanUpIntervalSeconds) || enforce)
                {
                    m_LastCleanUp = now;
                    // Keys are copied into a list first because the dictionary cannot be changed
                    // while it is being enumerated.
                    var deadPairs = m_Cache.Where(pair => !pair.Value.IsAlive).Select(pair => pair.Key).ToList();
                    if (deadPairs.Count > 0)
                    {
                        s_Logger.Info("Clean up unused items");
                        foreach (var pair in deadPairs)
                        {
                            // RemoveCachedItem takes the same lock again, which is allowed because
                            // a thread can re-enter a Monitor lock it already holds.
                            RemoveCachedItem(pair);
                            s_Logger.InfoFormat("Item: \"{0}\" removed from cache", pair);
                        }
                    }
                }
            }
        }

        public bool TryGetCachedItem(TKey key, out TItem item)
        {
            lock (m_Cache)
            {
                CleanUpCache();

                bool result = false;
                item = null;

                WeakReference<TItem> itemRef;
                if (m_Cache.TryGetValue(key, out itemRef))
                {
                    if (itemRef.IsAlive && itemRef.Target != null)
                    {
                        item = itemRef.Target;
                        result = true;
                    }
                    else
                    {
                        m_Cache.Remove(key);
                        s_Logger.InfoFormat("Item: \"{0}\" removed from cache", key);
                    }
                }

                return result;
            }
        }

        public TItem GetOrCreateItem(TKey key, Func<TItem> creationFunc)
        {
            lock (m_Cache)
            {
                CleanUpCache();

                WeakReference<TItem> itemReference;
                // Only Target is checked here; a collected target reads as null and falls through
                // to creation.
                if (m_Cache.TryGetValue(key, out itemReference) && itemReference.Target != null)
                {
                    return itemReference.Target;
                }

                // creationFunc runs while the lock is held, so every other cache call waits until
                // it returns.
                var result = creationFunc();

                // A null result is returned but not cached, so the next call runs creationFunc
                // again.
                if (result != null)
                {
                    m_Cache[key] = new WeakReference<TItem>(result);    
                }
                
                return result;
            }
        }

        public void RemoveCachedItem(TKey key)
        {
            lock (m_Cache)
            {
                if (m_Cache.Remove(key))
                {
                    s_Logger.InfoFormat("Item: \"{0}\" removed from cache", key);
                }
            }
        }

        public void AddItemToCache(TKey key, TItem item)
        {
            lock (m_Cache)
            {
                CleanUpCache();

                s_Logger.InfoFormat("Item: \"{0}\" added to cache", key);
                // Replaces any existing entry for the key.
                m_Cache[key] = new WeakReference<TItem>(item);
            }
        }
    }
}
