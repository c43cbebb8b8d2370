/*
 * Exposes the adaptee's children as a ChildCollection that is built lazily on the first read of
 * Children and held only weakly, so it is rebuilt after being collected. Each new collection has
 * change notification hooked and then gets the overridable observer hook. ResetAdapters unhooks
 * any live collection and drops the reference, forcing a rebuild on the next read.
 */
using System;
using System.Linq.Expressions;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using ChildCollection = Brimerel.Torrerix.Sdk.Data.Collections.ChildCollection;
using IChildCollection = Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.IChildCollection;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal abstract class ParentItem<T> : DataItem<T>, Brimerel.Torrerix.Sdk.Interfaces.Data.IParentItem
    where T : class, Mivotor.Torrerix.Data.IParentItem
  {
    #region Construction

    protected ParentItem() { }

    #endregion

    #region Protected Members

    /// <summary>
    /// Empty by default; overrides run for every newly built collection, which can happen several
    /// times per item.
    /// </summary>
    protected virtual void HookUpChildCollectionObserver(ChildCollection childCollection)
    {
    }

    protected override void ResetAdapters()
    {
      base.ResetAdapters();

      if (m_ChildrenAdapter != null)
      {
        if (m_ChildrenAdapter.Target != null)
        {
          // Skipped when the collection was already collected, since there is no target left to
          // detach from.
          UnHookChildListNotification(m_ChildrenAdapter.Target, () => Children);
        }

        m_ChildrenAdapter = null;
      }
    }

    #endregion

    #region IParentItem Implementation
    public virtual IChildCollection Children
    {
      get
      {
        ChildCollection children = null;
        // The reuse check reads the weak target once into the local, so a live collection stays
        // strongly referenced until it is returned.
        DataItemImplExtensions.PerformAction(() =>
        {
          // Get a new Adapter instance and wrap it
          // ReSharper disable once InvertIf
          if (m_ChildrenAdapter == null || (children = m_ChildrenAdapter.Target) == null)
          {
            // Held weakly, so an unused collection can be collected; the next read then builds and
            // hooks a fresh one. The local holds it strongly until it is hooked and returned.
            children = new ChildCollection(Adaptee.Children, Adaptee);
            m_ChildrenAdapter = new Brimerel.Torrerix.Sdk.Common.WeakReference<ChildCollection>(children);
            HookChildListNotification(children, () => Children);
            HookUpChildCollectionObserver(children);
          }
        });
        return children;
      }
    }
    #endregion


    #region Private Fields

    #region Adapters

    private Brimerel.Torrerix.Sdk.Common.WeakReference<ChildCollection> m_ChildrenAdapter;

    #endregion

    #endregion
  }
}
