using System;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.DataVaultSetup;

/// <summary>
/// A scope for a distinguished <see cref="ItemCache"/>. The previous <see cref="ItemCache"/> will set as <see cref="ItemCache.Current"/> if the scope will be disposed.
/// </summary>
/// <remarks> 
/// Note that some <see cref="ItemCache"/> related methods like <see cref="ItemCache.Insert(Mivotor.Chromeleon.Data.IDataItem)"/>
/// will use the <see cref="ItemCache.Current"/> cache only.
/// </remarks>
internal class ItemCacheScope : IDisposable
{
    private bool m_IsDisposed;
    private ItemCache m_OldItemCache;
    private bool m_DisposeCache;

    /// <summary>
    /// The previous Current is captured so nested scopes restore it in reverse order of creation.
    /// </summary>
    public ItemCacheScope(ItemCache itemCache, bool disposeCache = false)
    {
        if (itemCache == null)
        {
            throw new ArgumentNullException(nameof(itemCache));
        }
        m_DisposeCache = disposeCache;
        // The lock is on this instance only, so it does not serialise separate scopes that swap
        // the shared Current.
        lock (this)
        {
            m_OldItemCache = ItemCache.Current;
            ItemCache.Current = itemCache;
        }
    }

    #region IDisposable Members
    public void Dispose()
    {
        lock (this)
        {
            if (!m_IsDisposed)
            {
                // When there was no previous cache, Current is left as is and the scope's cache is
                // not disposed even with disposeCache set.
                if (m_OldItemCache != null)
                {
                    // Keep the outer scope cache instance, when DataVault window gets closed (WUE1006)
                    if (m_DisposeCache && (ItemCache.Current != null))
                    {
                        ItemCache.Current.Dispose();
                    }
                    ItemCache.Current = m_OldItemCache;
                }
                m_IsDisposed = true;
            }
        }
    }
    #endregion
}
