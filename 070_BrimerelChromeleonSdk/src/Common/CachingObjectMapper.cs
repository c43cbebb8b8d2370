/*
 * Maps adaptees to adapters in both directions. Forward lookups go through an item cache, and the
 * factory given to the constructor is run on the adaptee when the cache asks for a new adapter.
 * Reverse lookups read the Adaptee property from the adapter itself.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Common
{
  internal class CachingObjectMapper<TAdaptee, TAdapter> : IObjectMapper<TAdaptee, TAdapter>
    where TAdaptee : class
    where TAdapter : class
  {
    private ItemCache<TAdaptee, TAdapter> m_ElementCache;
    private Func<TAdaptee, TAdapter> m_ObjectFactory;

    public CachingObjectMapper(Func<TAdaptee, TAdapter> elementFactory)
    {
      if (elementFactory == null)
      {
        throw new ArgumentNullException(nameof(elementFactory));
      }

      m_ObjectFactory = elementFactory;
      m_ElementCache = new ItemCache<TAdaptee, TAdapter>();
      // The default filter accepts every adaptee; its setter is private and nothing shown here
      // changes it.
      AdapteeFilter = (TAdaptee node) => true;
    }

    private Func<TAdaptee, bool> AdapteeFilter { get; set; }

    #region 'Methods'

    public T GetAdapter<T>(TAdaptee adaptee) where T : class, TAdapter
    {
      return GetAdapter(adaptee) as T;
    }

    public T GetAdaptee<T>(TAdapter adapter) where T : class, TAdaptee
    {
      return GetAdaptee(adapter) as T;
    }

    public void AddItem(TAdaptee adaptee, TAdapter adapter)
    {
      m_ElementCache.AddItemToCache(adaptee, adapter);
    }

    public void RemoveItem(TAdaptee adaptee)
    {
      m_ElementCache.RemoveCachedItem(adaptee);
    }

    /// <summary>
    /// A null or filtered-out adaptee yields null, since TAdapter is a class.
    /// </summary>
    public TAdapter GetAdapter(TAdaptee adaptee)
    {
      if (adaptee == null)
      {
        return default(TAdapter);
      }
      if (!AdapteeFilter(adaptee))
      {
        return default(TAdapter);
      }
      return m_ElementCache.GetOrCreateItem(adaptee, () => m_ObjectFactory(adaptee));
    }

    /// <summary>
    /// The adapter must implement IAdapterItem&lt;TAdaptee&gt;; otherwise the cast yields null and
    /// reading Adaptee throws.
    /// </summary>
    public TAdaptee GetAdaptee(TAdapter adapter)
    {
      if (adapter == null)
      {
        return default(TAdaptee);
      }

      return (adapter as IAdapterItem<TAdaptee>).Adaptee;
    }

    #endregion 'Methods'

  }
}
