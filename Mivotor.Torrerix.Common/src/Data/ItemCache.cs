using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Discovery.Client;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The cache of the data-vault items that a program works on. A thread creates one for the time
    /// it works on items and makes it its <see cref="Current"/> cache (each thread has its own);
    /// disposing it commits its items' changed values and, on that thread, ends it as the current cache.
    /// </summary>
    public partial class ItemCache : IDisposable
    {
        [ThreadStatic]
        private static ItemCache s_Current;
        private bool m_Disposed;
        private readonly Dictionary<Uri, object> m_Items = new Dictionary<Uri, object>();

        public ItemCache()
        {
        }

        /// <summary>
        /// The cache of the calling thread; null when it has none.
        /// </summary>
        public static ItemCache Current
        {
            get { return s_Current; }
            set { s_Current = value; }
        }

        /// <summary>
        /// The item at <paramref name="uri"/>: from the calling thread's current cache, else read from the data
        /// vault that discovery names and kept in the current cache. False when there is no such item of type
        /// <typeparamref name="T"/>.
        /// </summary>
        public static bool TryGetItem<T>(Uri uri, out T item) where T : class
        {
            item = null;
            ItemCache cache = s_Current;
            object found = null;
            if (uri == null || (cache != null && cache.m_Items.TryGetValue(uri, out found)))
            {
                item = found as T;
                return item != null;
            }
            found = FindInDataVaults(uri);
            IDataVaultService dataVault = found == null ? DiscoveryAccess.Instance.GetService<IDataVaultService>() : null;
            found = dataVault == null ? found : dataVault.GetItem(uri);
            if (cache != null && found != null)
            {
                cache.m_Items[uri] = found;
            }
            item = found as T;
            return item != null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            CommitItems();
            if (ReferenceEquals(s_Current, this))
            {
                s_Current = null;
            }
        }
    }
}
