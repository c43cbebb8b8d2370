using System;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The cache of the data-vault items that a program works on. A thread creates one for the time
    /// it works on items and makes it its <see cref="Current"/> cache (each thread has its own);
    /// disposing it on that thread ends it as the current cache.
    /// </summary>
    public class ItemCache : IDisposable
    {
        [ThreadStatic]
        private static ItemCache s_Current;
        private bool m_Disposed;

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
            if (ReferenceEquals(s_Current, this))
            {
                s_Current = null;
            }
        }
    }
}
