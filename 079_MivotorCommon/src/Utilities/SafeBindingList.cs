using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// A binding list that other threads may read while it changes: every change and every copy
    /// (<see cref="SafeCollectionExtensions.SafeToList{T}"/>) holds the list's SyncRoot.
    /// </summary>
    public class SafeBindingList<T> : BindingList<T>
    {
        public SafeBindingList()
        {
        }

        public SafeBindingList(IList<T> list)
            : base(list)
        {
        }

        public object SyncRoot
        {
            get { return ((ICollection)this).SyncRoot; }
        }

        /// <summary>
        /// Adds the items with a single Reset notification at the end.
        /// </summary>
        public void AddMany(IEnumerable<T> items)
        {
            lock (SyncRoot)
            {
                bool raise = RaiseListChangedEvents;
                RaiseListChangedEvents = false;
                try
                {
                    foreach (T item in items)
                    {
                        Add(item);
                    }
                }
                finally
                {
                    RaiseListChangedEvents = raise;
                }
            }
            ResetBindings();
        }

        protected override void InsertItem(int index, T item)
        {
            lock (SyncRoot)
            {
                base.InsertItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            lock (SyncRoot)
            {
                base.RemoveItem(index);
            }
        }

        protected override void SetItem(int index, T item)
        {
            lock (SyncRoot)
            {
                base.SetItem(index, item);
            }
        }

        protected override void ClearItems()
        {
            lock (SyncRoot)
            {
                base.ClearItems();
            }
        }
    }

    public static class SafeCollectionExtensions
    {
        /// <summary>
        /// A copy of the items; with <paramref name="lockSource"/> the copy is taken under the
        /// source collection's SyncRoot, so a list that changes on another thread is copied whole.
        /// </summary>
        public static List<T> SafeToList<T>(this IEnumerable<T> source, bool lockSource = false)
        {
            var collection = source as ICollection;
            if (lockSource && collection != null)
            {
                lock (collection.SyncRoot)
                {
                    return source.ToList();
                }
            }
            return source.ToList();
        }

        public static T[] SafeToArray<T>(this IEnumerable<T> source, bool lockSource = false)
        {
            return source.SafeToList(lockSource).ToArray();
        }
    }
}
