/*
 * Base for read-only SDK collections that mirror a SafeBindingList of client objects through a
 * lazily built list of SDK wrappers. Nothing is wrapped or subscribed until AdapterList is read or
 * a CollectionModified handler is added or removed. At that point AssureInitialized wraps each
 * adaptee with GetSdkWrapper and attaches to ListChanged once. Each later change asks the
 * subclass, under ThisLock, whether to Reset, and then raises CollectionModified outside the lock.
 * Dispose detaches the handler only if initialization ran.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Mivotor.Common.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments.Collections
{
    internal abstract class NotifyCollection<TAdaptee, TAdapter>: AdapterItem<SafeBindingList<TAdaptee>>, INotifyCollection<TAdapter>
        where TAdaptee: class
        where TAdapter: class
    {
        /// <summary>
        /// Guards lazy initialization, the UpdateRequired/Reset step and enumeration; exposed as
        /// ThisLock so other code in the assembly can share it.
        /// </summary>
        private readonly object m_ThisLock = new object();

        private EventHandler m_CollectionModified;

        /// <summary>
        /// Null until AssureInitialized runs; once non-null it also marks that the ListChanged
        /// handler is attached.
        /// </summary>
        private SafeBindingList<TAdapter> m_AdapterList;

        private bool m_Disposed;

        protected NotifyCollection(SafeBindingList<TAdaptee> adaptee)
            : base(adaptee)
        {
        }

        internal object ThisLock
        {
            get { return m_ThisLock; }
        }

        protected SafeBindingList<TAdapter> AdapterList
        {
            get
            {
                AssureInitialized();
                return m_AdapterList;
            }
        }

        /// <summary>
        /// Checks for null under ThisLock so concurrent first calls build the list and subscribe
        /// only once. Monitor locks are re-entrant, so reaching this from GetEnumerator while
        /// ThisLock is held does not block.
        /// </summary>
        private void AssureInitialized()
        {
            lock (ThisLock)
            {
                if (m_AdapterList == null)
                {
                    m_AdapterList = new SafeBindingList<TAdapter>();
                    foreach (var adaptee in Adaptee.SafeToList(true))
                    {
                        var item = GetSdkWrapper(adaptee);
                        m_AdapterList.Add(item);
                    }

                    var context = SynchronizationContext.Current;
                    try
                    {
                        // The handler is attached while SynchronizationContext.Current is null;
                        // the caller's context is put back in finally.
                        SynchronizationContext.SetSynchronizationContext(null);
                        Adaptee.ListChanged += OnAdapteeListChanged;
                    }
                    finally
                    {
                        SynchronizationContext.SetSynchronizationContext(context);
                    }
                }
            }
        }

        /// <summary>
        /// Called under ThisLock with the current adaptee list, and only when UpdateRequired
        /// returned true.
        /// </summary>
        protected abstract void Reset(IList<TAdaptee> adapteeList);

        /// <summary>
        /// Decides, under ThisLock, whether a change needs Reset; never consulted for ItemChanged
        /// notifications.
        /// </summary>
        protected abstract bool UpdateRequired(IList<TAdaptee> adapteeList);

        /// <summary>
        /// Wraps one client object; used for each adaptee when the wrapper list is first built.
        /// </summary>
        protected abstract TAdapter GetSdkWrapper(TAdaptee adaptee);

        /// <summary>
        /// Runs its body once; later calls find m_Disposed set and do nothing. The unsubscribe is
        /// skipped when m_AdapterList is null, because the handler was then never attached.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing && Adaptee != null && m_AdapterList != null)
                {
                    Adaptee.ListChanged -= OnAdapteeListChanged;
                }

                m_Disposed = true;
            }
        }

        private void OnAdapteeListChanged(object sender, ListChangedEventArgs e)
        {
            lock (ThisLock)
            {
                var semanticallyIdenticalList = Adaptee.SafeToList(true);

                // ItemChanged skips UpdateRequired and Reset; every other change type asks the
                // subclass first.
                if ((e.ListChangedType != ListChangedType.ItemChanged)
                    && UpdateRequired(semanticallyIdenticalList))
                {
                    Reset(semanticallyIdenticalList);
                }
            }

            // Raised for every notification, including ItemChanged and changes where no Reset
            // happened, and without holding ThisLock.
            FireCollectionModified(this, EventArgs.Empty);
        }

        #region implementation of IReadOnlyList<TAdapter> interface

        /// <summary>
        /// Returns an enumerator that can be used to walk through the collection.
        /// </summary>
        /// <returns>An enumerator object that walks the list.  This enumerator is not validated against list changes.</returns>
        public IEnumerator<TAdapter> GetEnumerator()
        {
            // Reading AdapterList triggers lazy initialization; the enumerator comes from
            // AdapterList.SafeToList(true) while ThisLock is held.
            lock (ThisLock)
            {
                return AdapterList.SafeToList(true).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (ThisLock)
            {
                return AdapterList.SafeToList(true).GetEnumerator();
            }
        }

        #endregion

        #region implementation on INotifyCollection<TAdapter> interface

        /// <summary>
        /// Adding or removing a handler forces initialization, so the ListChanged subscription that
        /// feeds this event exists once anyone listens.
        /// </summary>
        public event EventHandler CollectionModified
        {
            add
            {
                AssureInitialized();
                m_CollectionModified += value;
            }

            remove
            {
                AssureInitialized();
                m_CollectionModified -= value;
            }
        }

        private void FireCollectionModified(object sender, EventArgs args)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the check and the call cannot cause a NullReferenceException.
            var eventHandler = m_CollectionModified;
            if (eventHandler != null)
            {
                eventHandler(sender, args);
            }
        }

        #endregion

        /// <summary>
        /// Detaches from the adapted list; calling it again has no effect.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
