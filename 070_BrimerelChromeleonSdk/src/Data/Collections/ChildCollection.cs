/*
 * Presents a Mivotor child collection as an SDK list of IDataItem wrappers, translating every read
 * and write between SDK adapters and the underlying adaptee items. Each mutation checks privileges
 * first, then raises ListChanging and per-type observer notifications, then changes the adaptee,
 * then raises the matching ListChanged notifications. Items that pass through the collection get
 * their PropertyChanged and PropertyChanging events hooked, so a property edit on an item is
 * reported as an ItemChanged on the list. Observers are keyed by item interface type and receive
 * indexes relative to that type's own sub-list, not to the whole collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
    /// <summary>
    /// Adapter that implements IList&lt;IDataItem&gt; over the adaptee; most members wrap adaptee
    /// access in DataItemImplExtensions.PerformAction.
    /// </summary>
    internal class ChildCollection :
        AdapterItem<Mivotor.Torrerix.Data.IChildCollection>,
        IList<IDataItem>,
        Interfaces.Data.Collections.IChildCollection,
        IListNotifications
    {
        private static readonly log4net.ILog s_Logger =
            log4net.LogManager.GetLogger(typeof(ChildCollection));

        /// <summary>
        /// Exposes the live hook list itself, so callers see and can alter the same instances this
        /// class uses to avoid double hooking.
        /// </summary>
        internal IList<object> PropertyNotificationHooks { get { return m_PropertyNotificationHooks; } }

        /// <summary>
        /// Left null when the global item factory is not an ItemFactory, so code using it must
        /// allow for null.
        /// </summary>
        internal ItemFactory Factory { get; set; }

        /// <summary>
        /// SDK wrapper of the owning parent; target privilege checks and Add(item, name, operation)
        /// both go through it.
        /// </summary>
        protected IParentItem Parent { get; private set; }

        /// <summary>
        /// Holds at most one observer per item interface type; Subscribe rejects a second observer
        /// for the same interface.
        /// </summary>
        private readonly Dictionary<Type, IChildCollectionObserver> m_Observers =
            new Dictionary<Type, IChildCollectionObserver>();

        /// <summary>
        /// Items whose PropertyChanged/PropertyChanging are currently handled by this collection;
        /// it keeps an item from being hooked twice.
        /// </summary>
        private readonly List<object> m_PropertyNotificationHooks = new List<object>();

        public ChildCollection(Mivotor.Torrerix.Data.IChildCollection adaptee, Mivotor.Torrerix.Data.IParentItem parentItem) : base(adaptee)
        {
            // The cast yields null if the wrapper does not implement IParentItem; later privilege
            // checks and Add(item, name, operation) rely on it being set.
            Parent = parentItem.GetSdkWrapper() as IParentItem;
            ItemFactory itemFactory = CmSdk.GetItemFactory() as ItemFactory;
            if (itemFactory != null)
            {
                Factory = itemFactory;
            }
        }

        /// <summary>
        /// Turns a property change of a hooked item into an ItemChanged list event at the item's
        /// position in the adaptee, and a Modify observer notification at its position within its
        /// type's sub-list.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var dataItem = sender as IDataItem;
            if (dataItem != null)
            {
                Mivotor.Torrerix.Data.IDataItem item = GetItemAdaptee(dataItem);
                // Full-collection index; NotifyObserverListChanged converts it to the per-type
                // index itself.
                int index = Adaptee.IndexOf(item);

                NotifyObserverListChanged(item.GetType(), ObserverNotification.Modify, index);

                OnListChanged(new DataItemListChangedEventArgs(ListChangedType.ItemChanged, index, dataItem));
            }
        }

        /// <summary>
        /// Counterpart of OnPropertyChanged fired before the property changes, reported as
        /// ItemChanging so listeners can act before the edit.
        /// </summary>
        protected virtual void OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            var dataItem = sender as IDataItem;
            if (dataItem != null)
            {
                Mivotor.Torrerix.Data.IDataItem item = GetItemAdaptee(dataItem);
                int index = Adaptee.IndexOf(item);

                NotifyObserverListChanging(item.GetType(), ObserverNotification.Modify, index);

                OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemChanging, index, dataItem));
            }
        }

        /// <summary>
        /// Registers the observer under the interface type that KnownTypes maps the given type to,
        /// so concrete types sharing an interface share one observer slot.
        /// </summary>
        internal void Subscribe(Type type, IChildCollectionObserver observer)
        {
            Type key = Mivotor.Torrerix.Data.Common.ItemTypeCollection.KnownTypes[type].InterfaceType;
            // A second Subscribe for the same interface type throws InvalidOperationException and
            // leaves the first observer in place.
            if (m_Observers.ContainsKey(key))
                throw new InvalidOperationException();


            m_Observers.Add(key, observer);
        }

        public event EventHandler<ListChangedEventArgs> ListChanged;

        public event EventHandler<ListChangingEventArgs> ListChanging;

        /// <summary>
        /// Forwards an upcoming change to the observer for the item's interface type, turning the
        /// full-collection index into an index within that type's sub-list. With no observer it
        /// only logs at Info level.
        /// </summary>
        private void NotifyObserverListChanging(Type itemType, ObserverNotification notificationType,
            int affectedIndex)
        {
            IChildCollectionObserver observer;
            Type key = Mivotor.Torrerix.Data.Common.ItemTypeCollection.KnownTypes[itemType].InterfaceType;
            if (m_Observers.TryGetValue(key, out observer))
            {
                int index = -1;
                ListChangingType type;

                switch (notificationType)
                {
                    // Insert, RemoveAt, Remove and Modify subtract the items in sub-lists ahead of
                    // this type. Example: sub-lists A (2 items) then B (3 items); a B item at full
                    // index 3 becomes local index 3 - 2 = 1.
                    case ObserverNotification.Insert:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangingType.ItemAdding;
                        break;

                    // Before the add the sub-list count is where the new item will land: with 3
                    // items of this type, the reported index is 3. The passed index is ignored.
                    case ObserverNotification.Add:
                        index = CountCollection(itemType);
                        type = ListChangingType.ItemAdding;
                        break;

                    case ObserverNotification.RemoveAt:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangingType.ItemDeleting;
                        break;

                    case ObserverNotification.Remove:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangingType.ItemDeleting;
                        break;
                    case ObserverNotification.Modify:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangingType.ItemChanging;
                        break;
                    // Clear reports a Reset with index -1, whatever index was passed.
                    case ObserverNotification.Clear:
                        index = -1;
                        type = ListChangingType.Reset;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(notificationType));
                }

                observer.RaiseListChanging(type, index);
            }
            else
            {
                s_Logger.InfoFormat("No observer for the specified type: {0}", itemType);
            }
        }

        /// <summary>
        /// Same mapping as NotifyObserverListChanging but after the change, with ListChangedType
        /// values; a missing observer is logged at Warn level here rather than Info.
        /// </summary>
        private void NotifyObserverListChanged(Type itemType, ObserverNotification notificationType, int affectedIndex)
        {
            IChildCollectionObserver observer;
            Type key = Mivotor.Torrerix.Data.Common.ItemTypeCollection.KnownTypes[itemType].InterfaceType;

            if (m_Observers.TryGetValue(key, out observer))
            {
                int index = -1;
                ListChangedType type;

                switch (notificationType)
                {
                    case ObserverNotification.Insert:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangedType.ItemAdded;
                        break;

                    case ObserverNotification.Add:
                        // After the add the sub-list has grown by one, so the new item is the last
                        // one: 4 items after adding gives index 3, the same value reported by the
                        // Changing call.
                        index = CountCollection(itemType) - 1;
                        type = ListChangedType.ItemAdded;
                        break;

                    case ObserverNotification.RemoveAt:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangedType.ItemDeleted;
                        break;

                    case ObserverNotification.Remove:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangedType.ItemDeleted;
                        break;
                    case ObserverNotification.Modify:
                        index = affectedIndex - CountBeforeCollection(itemType);
                        type = ListChangedType.ItemChanged;
                        break;
                    case ObserverNotification.Clear:
                        index = -1;
                        type = ListChangedType.Reset;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(notificationType));
                }

                observer.RaiseListChanged(type, index);
            }
            else
            {
                s_Logger.WarnFormat("No observer for the specified type: {0}", itemType);
            }
        }

        /// <summary>
        /// Returns how many items sit in the adaptee's sub-lists ahead of the sub-list for the
        /// given type, which is the offset between full and per-type indexes. Throws SdkException
        /// if the adaptee is not a Mivotor ChildCollection.
        /// </summary>
        internal int CountBeforeCollection(Type type)
        {
            Mivotor.Torrerix.Data.ChildCollection childCollection =
               Adaptee as Mivotor.Torrerix.Data.ChildCollection;
            if (childCollection == null)
                throw new SdkException(Properties.ImplResources.InternalError);

            // The sub-list for the type is found by the DderivedType relation, then located among
            // Lists by reference.
            Mivotor.Torrerix.Data.ItemList list = childCollection.GetList(type, Mivotor.Torrerix.Data.ParentChildRelationType.DderivedType);

            int result = 0;

            // Adds up the counts of the sub-lists in order until the matching one is reached.
            foreach (var l in childCollection.Lists)
            {
                if (l == list)
                    return result;

                result += l.Count;
            }

            // Reached only when no sub-list matches; the result is then the total of all
            // sub-lists.
            return result;
        }

        /// <summary>
        /// Number of items of the given type, from its sub-list; used to place Add notifications at
        /// the end of that sub-list.
        /// </summary>
        internal int CountCollection(Type type)
        {
            Mivotor.Torrerix.Data.ChildCollection childCollection =
               Adaptee as Mivotor.Torrerix.Data.ChildCollection;
            if (childCollection == null)
                throw new SdkException(Properties.ImplResources.InternalError);

            return childCollection.GetList(type, Mivotor.Torrerix.Data.ParentChildRelationType.DderivedType).Count;
        }

        /// <summary>
        /// Checks source privileges only for an item that currently has a parent, i.e. one that
        /// already lives somewhere. The privilege ids come from the item, and the check is made
        /// through the item's current Parent.
        /// </summary>
        private void CheckSourcePrivilege(IDataItem affectedItem, PrivilegedOperation operation)
        {
            if (affectedItem.Parent != null)
            {
                var privilegedIdProvider = affectedItem as ISupportCheckPrivileges;
                if (privilegedIdProvider == null)
                {
                    throw new SdkException(Properties.ImplResources.InternalError);
                }

                var ids = privilegedIdProvider.GetPrivilegeIds(operation);

                foreach (var id in ids)
                {
                    ((IParentItem)affectedItem.Parent).CheckPrivilege(id);
                }
            }
        }

        /// <summary>
        /// Checks privileges against this collection's Parent, the place the item is going to or
        /// being removed from. Throws SdkException if the item cannot supply privilege ids.
        /// </summary>
        private void CheckTargetPrivilege(IDataItem affectedItem, PrivilegedOperation operation)
        {
            var privilegedIdProvider = affectedItem as ISupportCheckPrivileges;
            if (privilegedIdProvider == null)
            {
                throw new SdkException(Properties.ImplResources.InternalError);
            }

            // An item with no parent is not yet in the tree, so a Generic, Copy or Move of it is
            // checked as Create; Delete and other operations stay as passed.
            if ((operation == PrivilegedOperation.Generic) ||
                (operation == PrivilegedOperation.Copy) ||
                (operation == PrivilegedOperation.Move))
            {
                if (affectedItem.Parent == null)
                {
                    operation = PrivilegedOperation.Create;
                }
            }

            // Each id is checked in turn; the first failing CheckPrivilege call throws and stops
            // the remaining checks.
            var ids = privilegedIdProvider.GetPrivilegeIds(operation);

            foreach (var id in ids)
            {
                Parent.CheckPrivilege(id);
            }
        }

        /// <summary>
        /// Source is checked before target, so a refusal at the item's current parent stops the
        /// operation before the target is checked; callers run this before any notification is
        /// raised.
        /// </summary>
        protected void CheckPrivilege(IDataItem affectedItem, PrivilegedOperation operation)
        {
            CheckSourcePrivilege(affectedItem, operation);
            CheckTargetPrivilege(affectedItem, operation);
        }

        /// <summary>
        /// Unwraps an SDK adapter to its Mivotor item; anything not implementing IDataItemAdapter
        /// gives SdkException.
        /// </summary>
        protected virtual Mivotor.Torrerix.Data.IDataItem GetItemAdaptee(IDataItem adapter)
        {
            var adapted = adapter as IDataItemAdapter;
            if (adapted == null)
            {
                throw new SdkException(Properties.ImplResources.InternalError);
            }

            return adapted.Adaptee;
        }

        /// <summary>
        /// Wraps an adaptee item and hooks its property events, so every read through the indexer,
        /// RemoveAt or the enumerator also hooks that item.
        /// </summary>
        protected virtual IDataItem GetItemAdapter(Mivotor.Torrerix.Data.IDataItem adaptee)
        {
            IDataItem adapter = adaptee.GetSdkWrapper();

            // HookPropertyNotification checks the hook list first, so repeated reads of the same
            // wrapper do not add duplicate handlers.
            HookPropertyNotification(adapter);

            return adapter;
        }

        /// <summary>
        /// Subscribes both property handlers and records the item, only if it is not yet recorded
        /// and it implements IPropertyNotifications; other items are not recorded.
        /// </summary>
        protected void HookPropertyNotification<TValue>(TValue item)
        {
            if (!m_PropertyNotificationHooks.Contains(item))
            {
                s_Logger.Info("Notification hook required");
                var notifyingItem = item as IPropertyNotifications;
                if (notifyingItem != null)
                {
                    notifyingItem.PropertyChanged += OnPropertyChanged;
                    notifyingItem.PropertyChanging += OnPropertyChanging;
                    m_PropertyNotificationHooks.Add(item);
                }
            }
            else
            {
                s_Logger.Info("No notification hook required - item already hooked");
            }
        }
        /// <summary>
        /// Removes both handlers and drops the item from the hook list; an item that does not
        /// implement IPropertyNotifications is left alone.
        /// </summary>
        protected void UnHookPropertyNotification<TValue>(TValue item)
        {
            var notifyingItem = item as IPropertyNotifications;
            if (notifyingItem != null)
            {
                notifyingItem.PropertyChanged -= OnPropertyChanged;
                notifyingItem.PropertyChanging -= OnPropertyChanging;
                m_PropertyNotificationHooks.Remove(item);
            }
        }

        /// <summary>
        /// Reads the event into a local first so a handler removed on another thread between the
        /// null test and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            EventHandler<ListChangedEventArgs> listChanged = ListChanged;
            if (listChanged != null)
            {
                listChanged(this, e);
            }
        }

        protected virtual void OnListChanging(ListChangingEventArgs e)
        {
            EventHandler<ListChangingEventArgs> listChanging = ListChanging;
            if (listChanging != null)
            {
                listChanging(this, e);
            }
        }

        /// <summary>
        /// Uses the item's own Name as the target name.
        /// </summary>
        public void Add(IDataItem item, AddOperation operation)
        {
            Add(item, item.Name, operation);
        }

        /// <summary>
        /// Adds by copy, link or move into the Parent's adaptee; Copy and Link create a new adaptee
        /// item via CopyTo, while Move re-parents the existing one. A null item throws
        /// ArgumentNullException before any check.
        /// </summary>
        public void Add(IDataItem item, string name, AddOperation operation)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // The AddOperation is mapped to a PrivilegedOperation so CheckTargetPrivilege can turn
            // it into Create for an unparented item.
            CheckPrivilege(item, operation.GetPrivilegedOperation());
            DataItemImplExtensions.PerformAction(() =>
            {
                var itemAdapter = item as IDataItemAdapter;
                if (itemAdapter == null)
                {
                    throw new SdkException(Properties.ImplResources.InternalError);
                }

                var parentAdapter = Parent as IDataItemAdapter;
                if (parentAdapter == null)
                {
                    throw new SdkException(Properties.ImplResources.InternalError);
                }

                ISupportPropertyNotification affectedPropertyNotification = item as ISupportPropertyNotification;
                Mivotor.Torrerix.Data.IParentItem parent = parentAdapter.Adaptee as Mivotor.Torrerix.Data.IParentItem;
                    // Parent can be null when user is added

                int index = Count;
                // The index is the current Count, so the new item is announced at the end of the
                // collection.
                NotifyObserverListChanging(item.GetAdapteeType(), ObserverNotification.Add, index);
                OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemAdding, index, item));

                switch (operation)
                {
                    // Copy passes CopyOptions.PreseveFileIds to CopyTo; Link passes NoFileIds;
                    // both copy the adaptee item into the parent under the given name.
                    case AddOperation.Copy:
                        itemAdapter.Adaptee.CopyTo(parent, name, Mivotor.Torrerix.Data.CopyOptions.PreseveFileIds);
                        break;

                    case AddOperation.Link:
                        itemAdapter.Adaptee.CopyTo(parent, name, Mivotor.Torrerix.Data.CopyOptions.NoFileIds);
                        break;

                    // Move raises PropertyChanging/PropertyChanged for Parent around the
                    // re-parenting, since the item's Parent value changes.
                    case AddOperation.Move:
                        if (affectedPropertyNotification != null)
                        {
                            affectedPropertyNotification.RaisePropertyChanging(
                                DataItemImplExtensions.GetPropertyName(() => item.Parent));
                        }
                        // Read before the Parent assignment, because afterwards the item always
                        // has a parent.
                        bool noParent = itemAdapter.Adaptee.Parent == null;

                        itemAdapter.Adaptee.Parent = parent;

                        // A Sequence that had no parent gets the active logon audit trail event
                        // configuration when it is first placed.
                        if (noParent)
                        {
                            var seq = itemAdapter.Adaptee as Mivotor.Torrerix.Data.Sequence;
                            if (seq != null)
                                seq.SetAuditTrailEventConfiguration(Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.ActiveAuditTrailEventConfiguration);
                        }
                        if (affectedPropertyNotification != null)
                        {
                            affectedPropertyNotification.RaisePropertyChanged(
                                DataItemImplExtensions.GetPropertyName(() => item.Parent));
                        }
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(operation));
                }

                // Any other AddOperation throws ArgumentOutOfRangeException after the Changing
                // events were raised, so those events get no matching Changed events.
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
                NotifyObserverListChanged(item.GetAdapteeType(), ObserverNotification.Add, index);
            });
        }

        /// <summary>
        /// Returns -1 when the item is not in the adaptee; an item that is not an IDataItemAdapter
        /// throws SdkException.
        /// </summary>
        public int IndexOf(IDataItem item)
        {
            int foundIndex = -1;
            DataItemImplExtensions.PerformAction(() =>
            {
                var itemAdaptee = GetItemAdaptee(item);
                foundIndex = Adaptee.IndexOf(itemAdaptee);
            });

            return foundIndex;
        }

        /// <summary>
        /// Inserts an existing item at a full-collection index, checking it as a Move.
        /// </summary>
        public virtual void Insert(int index, IDataItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Index equal to Count is allowed and appends; anything below 0 or above Count throws.
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Checked before PerformAction, so a privilege failure raises no list or observer
            // events.
            CheckPrivilege(item, PrivilegedOperation.Move);

            DataItemImplExtensions.PerformAction(() =>
            {
                NotifyObserverListChanging(item.GetAdapteeType(), ObserverNotification.Insert, index);
                OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemAdding, index, item));

                ISupportPropertyNotification affectedPropertyNotification = item as ISupportPropertyNotification;
                if (affectedPropertyNotification != null)
                {
                    affectedPropertyNotification.RaisePropertyChanging(DataItemImplExtensions.GetPropertyName(() => item.Parent));
                }

                var itemAdaptee = GetItemAdaptee(item);
                // Only the Mivotor adaptee is inserted; the SDK wrapper is hooked afterwards so
                // later property edits are reported.
                Adaptee.Insert(index, itemAdaptee);

                HookPropertyNotification(item);

                NotifyObserverListChanged(item.GetAdapteeType(), ObserverNotification.Insert, index);
                OnListChanged(new DataItemListChangedEventArgs(ListChangedType.ItemAdded, index, item));

                if (affectedPropertyNotification != null)
                {
                    affectedPropertyNotification.RaisePropertyChanged(DataItemImplExtensions.GetPropertyName(() => item.Parent));
                }
            });
        }

        /// <summary>
        /// Removes the item at a full-collection index; an index outside 0..Count-1 does nothing
        /// and throws nothing.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            IDataItem affectedAdapter = null;
            if (index >= 0 && index < Adaptee.Count)
            {
                // GetItemAdapter hooks the item here, and UnHookPropertyNotification below
                // releases it after the removal.
                affectedAdapter = GetItemAdapter(Adaptee[index]);
            }

            if (affectedAdapter != null)
            {
                CheckPrivilege(affectedAdapter, PrivilegedOperation.Delete);

                ISupportPropertyNotification affectedPropertyNotification =
                    affectedAdapter as ISupportPropertyNotification;
                if (affectedPropertyNotification != null)
                {
                    affectedPropertyNotification.RaisePropertyChanging(DataItemImplExtensions.GetPropertyName(() => affectedAdapter.Parent));
                }

                OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemDeleting, index, affectedAdapter));
                NotifyObserverListChanging(affectedAdapter.GetAdapteeType(), ObserverNotification.RemoveAt, index);

                // Only the removal runs inside PerformAction; the privilege check and the
                // notifications above run outside it.
                DataItemImplExtensions.PerformAction(() => Adaptee.RemoveAt(index));
                UnHookPropertyNotification(affectedAdapter);

                NotifyObserverListChanged(affectedAdapter.GetAdapteeType(), ObserverNotification.RemoveAt, index);
                OnListChanged(new DataItemListChangedEventArgs(ListChangedType.ItemDeleted, index, affectedAdapter));

                if (affectedPropertyNotification != null)
                {
                    affectedPropertyNotification.RaisePropertyChanged(DataItemImplExtensions.GetPropertyName(() => affectedAdapter.Parent));
                }
            }
        }

        /// <summary>
        /// Getter wraps and hooks the adaptee item; the setter replaces an item and is reported as
        /// a delete of the old item plus an add of the new one.
        /// </summary>
        public virtual IDataItem this[int index]
        {
            get
            {
                IDataItem adapter = null;
                DataItemImplExtensions.PerformAction(() =>
                {
                    var item = Adaptee[index];
                    adapter = GetItemAdapter(item);
                });

                return adapter;
            }
            // Replacement order: Delete check and unhook of the old item, Move check of the new
            // one, both Changing rounds, the assignment, hook of the new item, both Parent
            // PropertyChanged events, then Added for the new item before Deleted for the old one.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                // Unlike Insert, index equal to Count is rejected, since a slot must already exist
                // to be replaced.
                if (index < 0 || index >= Adaptee.Count)
                {
                    throw new ArgumentOutOfRangeException();
                }

                IDataItem affectedAdapter = GetItemAdapter(Adaptee[index]);
                ISupportPropertyNotification affectedNotification = value as ISupportPropertyNotification;
                ISupportPropertyNotification affectedNotificationAdapter = affectedAdapter as ISupportPropertyNotification;

                if (affectedAdapter != null)
                {
                    CheckPrivilege(affectedAdapter, PrivilegedOperation.Delete);
                    UnHookPropertyNotification(affectedAdapter);

                    if (affectedNotificationAdapter != null)
                    {
                        affectedNotificationAdapter.RaisePropertyChanging(DataItemImplExtensions.GetPropertyName(() => affectedAdapter.Parent));
                    }

                    OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemDeleting, index,
                        affectedAdapter));
                    NotifyObserverListChanging(affectedAdapter.GetAdapteeType(), ObserverNotification.RemoveAt, index);
                }

                // Checked after the old item has already been unhooked and had Changing events
                // raised, so a failure here leaves those without Changed events.
                CheckPrivilege(value, PrivilegedOperation.Move);

                if (affectedNotification != null)
                {
                    affectedNotification.RaisePropertyChanging(DataItemImplExtensions.GetPropertyName(() => value.Parent));
                }

                OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemAdding, index, value));
                NotifyObserverListChanging(value.GetAdapteeType(), ObserverNotification.Insert, index);

                Mivotor.Torrerix.Data.IDataItem itemAdaptee = GetItemAdaptee(value);

                // Adaptee assignment inside PerformAction; only the adaptee slot changes, and the
                // old adaptee item is no longer in the list afterwards.
                DataItemImplExtensions.PerformAction(() => Adaptee[index] = itemAdaptee);

                HookPropertyNotification(value);

                if (affectedNotificationAdapter != null && affectedAdapter != null)
                {
                    affectedNotificationAdapter.RaisePropertyChanged(DataItemImplExtensions.GetPropertyName(() => affectedAdapter.Parent));
                }
                if (affectedNotification != null)
                {
                    affectedNotification.RaisePropertyChanged(DataItemImplExtensions.GetPropertyName(() => value.Parent));
                }

                OnListChanged(new DataItemListChangedEventArgs(ListChangedType.ItemAdded, index, value));
                NotifyObserverListChanged(value.GetAdapteeType(), ObserverNotification.Insert, index);

                if (affectedAdapter != null)
                {
                    NotifyObserverListChanged(affectedAdapter.GetAdapteeType(), ObserverNotification.RemoveAt, index);
                    OnListChanged(new DataItemListChangedEventArgs(ListChangedType.ItemDeleted, index, affectedAdapter));
                }
            }
        }

        /// <summary>
        /// Appends an existing item, checked as a Move; the Mivotor item itself is added, not a
        /// copy.
        /// </summary>
        public virtual void Add(IDataItem item)
        {
            CheckPrivilege(item, PrivilegedOperation.Move);

            // Captured before the add: with 5 items the new one is reported at index 5.
            int affectedIndex = Adaptee.Count;

            ISupportPropertyNotification affectedPropertyNotification = item as ISupportPropertyNotification;
            if (affectedPropertyNotification != null)
            {
                affectedPropertyNotification.RaisePropertyChanging(DataItemImplExtensions.GetPropertyName(() => item.Parent));
            }

            NotifyObserverListChanging(item.GetAdapteeType(), ObserverNotification.Add, affectedIndex);
            OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemAdding, affectedIndex, item));

            Mivotor.Torrerix.Data.IDataItem itemAdaptee = GetItemAdaptee(item);
            // Hooking happens after the add, so the item's Parent PropertyChanging raised above is
            // not seen by this collection.
            DataItemImplExtensions.PerformAction(() => Adaptee.Add(itemAdaptee));
            HookPropertyNotification(item);

            NotifyObserverListChanged(item.GetAdapteeType(), ObserverNotification.Add, affectedIndex);
            OnListChanged(new DataItemListChangedEventArgs(ListChangedType.ItemAdded, affectedIndex, item));

            if (affectedPropertyNotification != null)
            {
                affectedPropertyNotification.RaisePropertyChanged(DataItemImplExtensions.GetPropertyName(() => item.Parent));
            }
        }

        /// <summary>
        /// Empties the collection after checking Delete on every item; a failed check throws before
        /// anything is removed.
        /// </summary>
        public virtual void Clear()
        {
            DataItemImplExtensions.PerformAction(() =>
            {
                // Snapshot taken because after Adaptee.Clear the items are gone, yet they must
                // still be unhooked and get PropertyChanged for Parent.
                var oldList = Adaptee.ToList();

                // First pass: every item must pass its Delete check, and gets PropertyChanging for
                // Parent, before the adaptee is touched.
                foreach (Mivotor.Torrerix.Data.IDataItem item in Adaptee)
                {
                    var adapter = GetItemAdapter(item);
                    CheckPrivilege(adapter, PrivilegedOperation.Delete);

                    ISupportPropertyNotification affectedPropertyNotification =
                        adapter as ISupportPropertyNotification;
                    if (affectedPropertyNotification != null)
                    {
                        affectedPropertyNotification.RaisePropertyChanging(DataItemImplExtensions.GetPropertyName(() => adapter.Parent));
                    }
                }

                // Each registered observer key gets a Reset, whether or not the collection held
                // items of that type.
                foreach (Type key in m_Observers.Keys)
                {
                    NotifyObserverListChanging(key, ObserverNotification.Clear, -1);
                }

                OnListChanging(new DataItemListChangingEventArgs(ListChangingType.Reset, -1, null));

                // Single bulk clear of the adaptee; no per-item delete events are raised, only the
                // Reset events.
                Adaptee.Clear();

                // Each item is wrapped again, which re-hooks it, and then unhooked, so it ends
                // with no handlers from this collection.
                foreach (Mivotor.Torrerix.Data.IDataItem item in oldList)
                {
                    var adapter = GetItemAdapter(item);
                    UnHookPropertyNotification(adapter);

                    ISupportPropertyNotification affectedPropertyNotification =
                        adapter as ISupportPropertyNotification;
                    if (affectedPropertyNotification != null)
                    {
                        affectedPropertyNotification.RaisePropertyChanged(DataItemImplExtensions.GetPropertyName(() => adapter.Parent));
                    }
                }

                foreach (Type key in m_Observers.Keys)
                {
                    NotifyObserverListChanged(key, ObserverNotification.Clear, -1);
                }

                OnListChanged(new DataItemListChangedEventArgs(ListChangedType.Reset, -1, null));
            });
        }

        /// <summary>
        /// Looks up by adaptee identity; an item that is not an IDataItemAdapter throws
        /// SdkException.
        /// </summary>
        public bool Contains(IDataItem item)
        {
            bool result = false;

            DataItemImplExtensions.PerformAction(() =>
            {
                Mivotor.Torrerix.Data.IDataItem itemAdaptee = GetItemAdaptee(item);
                result = Adaptee.Contains(itemAdaptee);
            });

            return result;
        }

        /// <summary>
        /// Copies through the indexer, so each item is wrapped and hooked; the array must have
        /// Count slots from arrayIndex or the array access throws.
        /// </summary>
        public void CopyTo(IDataItem[] array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
            {
                array[i + arrayIndex] = this[i];
            }
        }

        /// <summary>
        /// Read inside PerformAction; the value is the full count across all per-type sub-lists.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                DataItemImplExtensions.PerformAction(() => count = Adaptee.Count);

                return count;
            }
        }

        /// <summary>
        /// Mirrors the adaptee's IsReadOnly; the mutating members here do not consult it.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                bool result = false;
                DataItemImplExtensions.PerformAction(() => result = Adaptee.IsReadOnly);

                return result;
            }
        }

        /// <summary>
        /// Removes an item found by adaptee identity and returns whether the adaptee removed it.
        /// </summary>
        public virtual bool Remove(IDataItem item)
        {
            bool result = false;

            DataItemImplExtensions.PerformAction(() =>
            {
                Mivotor.Torrerix.Data.IDataItem itemAdaptee = GetItemAdaptee(item);
                // Index found before removal, because the item is gone afterwards; it is -1 when
                // the item is not present.
                int affectedIndex = Adaptee.IndexOf(itemAdaptee);

                CheckPrivilege(item, PrivilegedOperation.Delete);

                ISupportPropertyNotification affectedPropertyNotification = item as ISupportPropertyNotification;
                if (affectedPropertyNotification != null)
                {
                    affectedPropertyNotification.RaisePropertyChanging(DataItemImplExtensions.GetPropertyName(() => item.Parent));
                }

                OnListChanging(new DataItemListChangingEventArgs(ListChangingType.ItemDeleting, affectedIndex, item));
                // Uses the adaptee's runtime type for the observer lookup, where the other members
                // use GetAdapteeType on the wrapper.
                NotifyObserverListChanging(itemAdaptee.GetType(), ObserverNotification.RemoveAt, affectedIndex);

                result = Adaptee.Remove(itemAdaptee);
                UnHookPropertyNotification(item);

                // Changed events and PropertyChanged for Parent are raised only when the adaptee
                // really removed the item; the unhook above happens either way.
                if (result)
                {
                    NotifyObserverListChanged(itemAdaptee.GetType(), ObserverNotification.RemoveAt, affectedIndex);
                    OnListChanged(new DataItemListChangedEventArgs(ListChangedType.ItemDeleted, affectedIndex, item));

                    if (affectedPropertyNotification != null)
                    {
                        affectedPropertyNotification.RaisePropertyChanged(DataItemImplExtensions.GetPropertyName(() => item.Parent));
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// Lazy iterator: each adaptee item is wrapped and hooked only as the enumeration reaches
        /// it.
        /// </summary>
        public IEnumerator<IDataItem> GetEnumerator()
        {
            foreach (Mivotor.Torrerix.Data.IDataItem item in this.Adaptee)
            {
                yield return this.GetItemAdapter(item);
            }
        }

        /// <summary>
        /// Non-generic enumeration goes through the same wrapping iterator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
