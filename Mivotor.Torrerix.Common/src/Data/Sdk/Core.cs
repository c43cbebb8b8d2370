using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data.Common;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// What the public SDK reads and changes of an item: its deletion, copies, reload, locks, transaction and
    /// the events around its storing and disposal.
    /// </summary>
    public partial interface IDataItem
    {
        /// <summary>Raised before the item is disposed.</summary>
        event EventHandler<DisposeEventArgs> DataDisposing;

        /// <summary>Raised after the item was disposed.</summary>
        event EventHandler<DisposeEventArgs> DataDisposed;

        /// <summary>Raised before a change of the item is stored.</summary>
        event EventHandler<DataItemCommittingEventArgs> Committing;

        /// <summary>The item whose own lock makes this one read-only (itself or a parent); null when it is not locked.</summary>
        IDataItem TopLockingItem { get; }

        /// <summary>The transaction that holds changes of the item not stored yet; null when there is none.</summary>
        Transaction Transaction { get; }

        /// <summary>The version of the item: the items of a data vault here keep a single version.</summary>
        long VersionTransactionNumber { get; }

        ITransactionLogEntry CreationLogEntry { get; }

        ITransactionLogEntry LastUpdateLogEntry { get; }

        /// <summary>Where the item was before it came into this data vault; null when it was not moved here.</summary>
        IRedirectInfo RedirectInfo { get; }

        ReadOnlyCollection<IItemAuditTrailEntry> ItemAuditTrail { get; }

        /// <summary>True once the item was removed from its data vault.</summary>
        bool Deleted { get; }

        /// <summary>Removes the item and all it holds from its data vault.</summary>
        void Delete();

        /// <summary>Reads the item again from its data vault.</summary>
        void Reload();

        /// <summary>Stores a copy of the item named <paramref name="name"/> below <paramref name="parent"/>.</summary>
        void CopyTo(IParentItem parent, string name, CopyOptions options);
    }

    /// <summary>
    /// The items right below a parent. Adding an item stores it below the parent (a new item) or moves it there;
    /// removing one deletes it from its data vault.
    /// </summary>
    public interface IChildCollection : IList<IDataItem>
    {
    }

    /// <summary>
    /// A read-only list of items.
    /// </summary>
    public interface IItemList<T> : IEnumerable<T>
    {
        int Count { get; }

        T this[int index] { get; }
    }

    public enum CopyOptions
    {
        /// <summary>The copy keeps the ids of the files the item refers to.</summary>
        PreseveFileIds,

        /// <summary>The copy refers to its files without their ids (a link).</summary>
        NoFileIds
    }

    /// <summary>
    /// How <see cref="ChildCollection.GetList"/> picks the list of a type.
    /// </summary>
    public enum ParentChildRelationType
    {
        /// <summary>The list of the item kind the type is, or is derived from.</summary>
        DderivedType
    }

    public enum DisposeReason
    {
        AppDomainUnload,
        Disposed,
        Timeout,
        Unloaded
    }

    public class DisposeEventArgs : EventArgs
    {
        public DisposeEventArgs(DisposeReason reason)
        {
            Reason = reason;
        }

        public DisposeReason Reason { get; private set; }
    }

    public class DataItemCommittingEventArgs : DataItemEventArgs
    {
        public DataItemCommittingEventArgs(IDataItem dataItem)
            : base(dataItem)
        {
        }
    }

    /// <summary>
    /// Base of the items of the data model: the members of <see cref="IDataItem"/> that read or change an
    /// item the same way whatever its kind. A derived class implements <see cref="IDataItem"/>; these public
    /// members serve it.
    /// </summary>
    public abstract partial class DataItem
    {
        private static readonly ReadOnlyCollection<IItemAuditTrailEntry> s_NoEntries = new ReadOnlyCollection<IItemAuditTrailEntry>(new IItemAuditTrailEntry[0]);

        public event EventHandler<DisposeEventArgs> DataDisposing;

        public event EventHandler<DisposeEventArgs> DataDisposed;

        public event EventHandler<DataItemCommittingEventArgs> Committing;

        private IDataItem Self
        {
            get { return (IDataItem)this; }
        }

        /// <summary>True while the item has its data (it is read when created).</summary>
        public bool DataLoaded
        {
            get { return true; }
        }

        /// <summary>The data vault the item was in before it was deleted; null while it is in one or was never stored.</summary>
        public IDataSource OldDataSource { get; protected set; }

        /// <summary>The data vault the item is stored in; null for a new item not stored yet.</summary>
        public IDataSource DataSourceInternal
        {
            get { return Self.DataSource; }
        }

        /// <summary>True when the item's data vault keeps the versions of its items.</summary>
        public bool IsVersioned()
        {
            IDataSource dataSource = Self.DataSource;
            var settings = dataSource == null ? null : dataSource.ConfiguredSettings as Mivotor.Torrerix.Data.Configuration.Torrerix7DataVaultSettings;
            return settings != null && settings.VersioningEnabled;
        }

        public IDataItem TopLockingItem
        {
            get
            {
                IDataItem self = Self;
                if (!self.Locked)
                {
                    return null;
                }
                IParentItem parent = self.Parent;
                return parent != null && parent.Locked ? parent.TopLockingItem : self;
            }
        }

        public Transaction Transaction { get; protected set; }

        public long VersionTransactionNumber
        {
            get { return 0; }
        }

        public virtual ITransactionLogEntry CreationLogEntry
        {
            get { return null; }
        }

        public virtual ITransactionLogEntry LastUpdateLogEntry
        {
            get { return null; }
        }

        public virtual IRedirectInfo RedirectInfo
        {
            get { return null; }
        }

        public virtual ReadOnlyCollection<IItemAuditTrailEntry> ItemAuditTrail
        {
            get { return s_NoEntries; }
        }

        public bool Deleted { get; protected set; }

        /// <summary>
        /// Stores a copy below <paramref name="parent"/>: a new item of the same kind with that name, and copies of
        /// the items this one holds.
        /// </summary>
        public void CopyTo(IParentItem parent, string name, CopyOptions options)
        {
            var container = parent as IItemContainer;
            ItemTypeId type = ItemTypeCollection.KnownTypes[GetType()].ItemTypeId;
            if (container == null)
            {
                throw new InvalidOperationException(string.Format("{0} can't hold a copy of {1}.", parent == null ? null : parent.Name, Self.Name));
            }
            IDataItem copy = container.CreateItem(type, name);
            (copy as VaultItem)?.CopyValuesFrom(this as VaultItem);
            var source = this as IParentItem;
            var target = copy as IParentItem;
            if (source != null && target != null)
            {
                foreach (IDataItem child in source.Children.ToList())
                {
                    child.CopyTo(target, child.Name, options);
                }
            }
        }

        /// <summary>Raises <see cref="Committing"/> before a change of the item is stored.</summary>
        protected void OnCommitting()
        {
            EventHandler<DataItemCommittingEventArgs> handler = Committing;
            if (handler != null)
            {
                handler(this, new DataItemCommittingEventArgs(Self));
            }
        }

        /// <summary>
        /// The items below <paramref name="parent"/> as its child collection.
        /// </summary>
        protected static IChildCollection ChildrenOf(IParentItem parent, Func<IEnumerable<IDataItem>> items)
        {
            return new ChildCollection(parent, items);
        }
    }

    /// <summary>
    /// The items right below a parent as one list: the items of each kind (<see cref="ItemTypeCollection"/>) sit
    /// together in a list of their own (<see cref="Lists"/>), and these lists follow one another in the order of
    /// the kinds. The list reads the parent's items at each call, so it always shows what the data vault holds.
    /// </summary>
    public class ChildCollection : IChildCollection
    {
        private readonly IParentItem m_Parent;
        private readonly Func<IEnumerable<IDataItem>> m_Items;
        private readonly List<ItemList> m_Lists;

        public ChildCollection(IParentItem parent, Func<IEnumerable<IDataItem>> items)
        {
            m_Parent = parent;
            m_Items = items;
            m_Lists = ItemTypeCollection.KnownTypes.Select(type => new ItemList(this, type.InterfaceType)).ToList();
            // the parent reads its items now, so the items stored below it from now on join those it knows
            items();
        }

        /// <summary>The lists of the items of each kind, in the order the collection shows them.</summary>
        public IEnumerable<ItemList> Lists
        {
            get { return m_Lists; }
        }

        /// <summary>The list of the items of the kind <paramref name="type"/> is (or derives from).</summary>
        public ItemList GetList(Type type, ParentChildRelationType relation)
        {
            Type kind = ItemTypeCollection.KnownTypes[type].InterfaceType;
            return m_Lists.First(list => list.InterfaceType == kind);
        }

        private List<IDataItem> Items
        {
            get { return m_Lists.SelectMany(list => list).ToList(); }
        }

        internal IEnumerable<IDataItem> Read()
        {
            return m_Items();
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return m_Parent.Locked; }
        }

        /// <summary>Reading gives the item at <paramref name="index"/>; setting one stores it in place of that item.</summary>
        public IDataItem this[int index]
        {
            get { return Items[index]; }
            set
            {
                IDataItem old = Items[index];
                if (!ReferenceEquals(old, value))
                {
                    Add(value);
                    old.Delete();
                }
            }
        }

        public int IndexOf(IDataItem item)
        {
            return Items.IndexOf(item);
        }

        /// <summary>An item keeps its place among the items of its kind in the data vault, so this adds it.</summary>
        public void Insert(int index, IDataItem item)
        {
            Add(item);
        }

        public void RemoveAt(int index)
        {
            Items[index].Delete();
        }

        /// <summary>Stores <paramref name="item"/> below the parent: a new item is created there, a stored one moves there.</summary>
        public void Add(IDataItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            var newItem = item as VaultItem;
            var container = m_Parent as IItemContainer;
            if (newItem != null && !newItem.IsStored && container != null)
            {
                container.Store(item);
            }
            else
            {
                item.Parent = m_Parent;
            }
        }

        public void Clear()
        {
            foreach (IDataItem item in Items)
            {
                item.Delete();
            }
        }

        public bool Contains(IDataItem item)
        {
            return Items.Contains(item);
        }

        public void CopyTo(IDataItem[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        /// <summary>Deletes <paramref name="item"/> when the parent holds it.</summary>
        public bool Remove(IDataItem item)
        {
            if (!Contains(item))
            {
                return false;
            }
            item.Delete();
            return true;
        }

        public IEnumerator<IDataItem> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The items of one kind below a parent (a part of its <see cref="ChildCollection"/>).
    /// </summary>
    public class ItemList : IItemList<IDataItem>
    {
        private readonly ChildCollection m_Owner;

        internal ItemList(ChildCollection owner, Type interfaceType)
        {
            m_Owner = owner;
            InterfaceType = interfaceType;
        }

        public Type InterfaceType { get; private set; }

        private List<IDataItem> Items
        {
            get { return m_Owner.Read().Where(item => ItemTypeCollection.KnownTypes[item.GetType()].InterfaceType == InterfaceType).ToList(); }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public IDataItem this[int index]
        {
            get { return Items[index]; }
        }

        public IEnumerator<IDataItem> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Whether the logged-on user may reach an item and holds a privilege on it. The user-management server of
    /// this installation decides the privileges; items have no access groups of their own, so a logged-on user
    /// (or anyone while user mode is off) reaches every item.
    /// </summary>
    public static class AccessCheck
    {
        public static bool HasAccess(IDataItem item)
        {
            return !LogonData.IsUserModeEnabled || LogonData.IsLoggedOn;
        }

        /// <exception cref="NotInAnyAccessGroupException">The user may not reach the item.</exception>
        public static void CheckAccess(IDataItem item)
        {
            if (!HasAccess(item))
            {
                throw new NotInAnyAccessGroupException(string.Format("You have no access to {0}.", item.Url));
            }
        }

        public static bool HasPrivilege(IDataItem item, string privilegeId)
        {
            return HasAccess(item) && LogonData.HasPrivilege(privilegeId);
        }

        /// <summary>
        /// Throws when the logged-on user may not do <paramref name="privilege"/> in <paramref name="dataVault"/>.
        /// </summary>
        /// <exception cref="UserManagementAccessDeniedException">The user lacks the privilege.</exception>
        public static void CheckPrivilege(IDataSource dataVault, string privilege)
        {
            if (dataVault.UserLevel == Mivotor.Torrerix.Common.DataSourceUserLevel.Unprivileged)
            {
                throw new UserManagementAccessDeniedException("You have no privilege " + privilege + " in the data vault " + dataVault.Name + ".");
            }
            LogonData.CheckPrivilege(privilege);
        }
    }
}

namespace Mivotor.Torrerix.Data.Common
{
    /// <summary>
    /// A kind of data-vault item: the interface its items implement, its id and its display names.
    /// </summary>
    public sealed class ItemTypeInfo
    {
        public ItemTypeInfo(Type interfaceType, ItemTypeId itemTypeId, string name, string pluralName)
        {
            InterfaceType = interfaceType;
            ItemTypeId = itemTypeId;
            Name = name;
            PluralName = pluralName;
        }

        public Type InterfaceType { get; private set; }

        public ItemTypeId ItemTypeId { get; private set; }

        public string Name { get; private set; }

        public string PluralName { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The kinds of items, found by the type of an item or by their interface.
    /// </summary>
    public sealed class ItemTypeCollection : IEnumerable<ItemTypeInfo>
    {
        private readonly List<ItemTypeInfo> m_Types = new List<ItemTypeInfo>
        {
            new ItemTypeInfo(typeof(IDataSourceHost), ItemTypeId.DataVaultServer, "Data Vault Server", "Data Vault Servers"),
            new ItemTypeInfo(typeof(IDataSource), ItemTypeId.DataSource, "Data Vault", "Data Vaults"),
            new ItemTypeInfo(typeof(IFolder), ItemTypeId.Folder, "Folder", "Folders"),
            new ItemTypeInfo(typeof(ISequenceDefinition), ItemTypeId.SequenceDefinition, "Sequence Definition", "Sequence Definitions"),
            new ItemTypeInfo(typeof(ISequenceLayout), ItemTypeId.SequenceLayout, "Sequence Layout", "Sequence Layouts"),
            new ItemTypeInfo(typeof(ISequence), ItemTypeId.Sequence, "Sequence", "Sequences"),
            new ItemTypeInfo(typeof(IProcedure), ItemTypeId.Procedure, "eWorkflow", "eWorkflows"),
            new ItemTypeInfo(typeof(IProcedureSample), ItemTypeId.ProcedureSample, "Sample", "Samples"),
            new ItemTypeInfo(typeof(IInjection), ItemTypeId.Injection, "Injection", "Injections"),
            new ItemTypeInfo(typeof(IInstrumentMethod), ItemTypeId.InstrumentMethod, "Instrument Method", "Instrument Methods"),
            new ItemTypeInfo(typeof(IProcessingMethod), ItemTypeId.ProcessingMethod, "Processing Method", "Processing Methods"),
            new ItemTypeInfo(typeof(IReportDefinition), ItemTypeId.ReportDefinition, "Report Template", "Report Templates"),
            new ItemTypeInfo(typeof(IElectronicReport), ItemTypeId.ElectronicReport, "Electronic Report", "Electronic Reports"),
            new ItemTypeInfo(typeof(IInjectionQueryDataItem), ItemTypeId.InjectionQuery, "Query", "Queries"),
            new ItemTypeInfo(typeof(IAssociatedFile), ItemTypeId.AssociatedFile, "Associated File", "Associated Files"),
            new ItemTypeInfo(typeof(IDataPresentationLayout), ItemTypeId.DataPresentationLayout, "Data Presentation Layout", "Data Presentation Layouts"),
            new ItemTypeInfo(typeof(ISignal), ItemTypeId.Signal, "Signal", "Signals"),
            new ItemTypeInfo(typeof(IChromatogram), ItemTypeId.Chromatogram, "Chromatogram", "Chromatograms"),
            new ItemTypeInfo(typeof(ISpectralField), ItemTypeId.SpectralField, "Spectral Field", "Spectral Fields"),
            new ItemTypeInfo(typeof(ILibrarySpectrum), ItemTypeId.LibrarySpectrum, "Library Spectrum", "Library Spectra"),
            new ItemTypeInfo(typeof(IReferenceSpectrum), ItemTypeId.ReferenceSpectrum, "Reference Spectrum", "Reference Spectra"),
            new ItemTypeInfo(typeof(ISpectraLibrary), ItemTypeId.SpectraLibrary, "Spectra Library", "Spectra Libraries"),
            new ItemTypeInfo(typeof(IMSRawItem), ItemTypeId.MsRawItem, "MS Raw Data", "MS Raw Data"),
            new ItemTypeInfo(typeof(IComponent), ItemTypeId.Component, "Component", "Components"),
        };

        private ItemTypeCollection()
        {
        }

        public static ItemTypeCollection KnownTypes { get; } = new ItemTypeCollection();

        /// <summary>The kind of the items of <paramref name="type"/> (an item's class or its interface).</summary>
        /// <exception cref="KeyNotFoundException">No kind of item has that type.</exception>
        public ItemTypeInfo this[Type type]
        {
            get
            {
                ItemTypeInfo info = m_Types.FirstOrDefault(known => known.InterfaceType.IsAssignableFrom(type));
                if (info == null)
                {
                    throw new KeyNotFoundException(string.Format("{0} is no kind of data-vault item.", type));
                }
                return info;
            }
        }

        public IEnumerator<ItemTypeInfo> GetEnumerator()
        {
            return m_Types.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// An item of a data vault's content, as <see cref="DataItem"/> serves it.
    /// </summary>
    partial class VaultItem : DataItem
    {
        /// <summary>Reads the item again from its data vault (with the items beside it).</summary>
        public void Reload()
        {
            if (m_Parent != null)
            {
                m_Parent.Content.Reload();
            }
        }
    }

    partial class VaultContainerItem
    {
        IChildCollection IParentItem.Children
        {
            get { return ChildrenOf(this, () => Content.Items); }
        }
    }

    /// <summary>
    /// A data vault is added, renamed and removed by the data-vault manager, not as an item.
    /// </summary>
    partial class DataSource : DataItem
    {
        string IDataItem.Name
        {
            get { return Name; }
            set { throw new NotSupportedException("A data vault is renamed by the data-vault manager."); }
        }

        IParentItem IDataItem.Parent
        {
            get { return Parent; }
            set { throw new NotSupportedException("A data vault stays on its host."); }
        }

        IChildCollection IParentItem.Children
        {
            get { return ChildrenOf(this, () => Content.Items); }
        }

        public void Delete()
        {
            throw new NotSupportedException("A data vault is removed by the data-vault manager.");
        }
    }

    partial class DataSourceHost : DataItem
    {
        string IDataItem.Name
        {
            get { return Name; }
            set { throw new NotSupportedException("A data-vault host is named by its computer."); }
        }

        IParentItem IDataItem.Parent
        {
            get { return Parent; }
            set { throw new NotSupportedException("A data-vault host has no parent."); }
        }

        IChildCollection IParentItem.Children
        {
            get { return ChildrenOf(this, () => DataSources); }
        }

        public void Delete()
        {
            throw new NotSupportedException("A data-vault host is removed with its computer.");
        }
    }

    public partial class ItemCache
    {
        /// <summary>True when the SDK made this cache for its own calls (no program's user interface uses it).</summary>
        public bool IsSdkInternal { get; set; }

        /// <summary>
        /// How many items of each class the calling thread's cache holds.
        /// </summary>
        public static IDictionary<Type, int> GetItemCounts()
        {
            ItemCache cache = s_Current;
            var counts = new Dictionary<Type, int>();
            if (cache != null)
            {
                foreach (IGrouping<Type, object> items in cache.m_Items.Values.Distinct().GroupBy(item => item.GetType()))
                {
                    counts[items.Key] = items.Count();
                }
            }
            return counts;
        }

        /// <summary>
        /// Writes the items' changes to their data vaults: a change of an item's name or place is stored when it is
        /// made (or when its transaction commits); its changed values are committed here.
        /// </summary>
        public static void Flush()
        {
            if (s_Current != null)
            {
                s_Current.CommitItems();
            }
        }

        private sealed partial class Root : DataItem
        {
            string IDataItem.Name
            {
                get { return Name; }
                set { throw new NotSupportedException("The root of the data vaults has no name."); }
            }

            IParentItem IDataItem.Parent
            {
                get { return Parent; }
                set { throw new NotSupportedException("The root of the data vaults has no parent."); }
            }

            public int Count
            {
                get { return m_Cache.m_Hosts.Count; }
            }

            public IDataSourceHost this[int index]
            {
                get { return m_Cache.m_Hosts.Values.ElementAt(index); }
            }

            public void Delete()
            {
                throw new NotSupportedException("The root of the data vaults can't be deleted.");
            }

            public void Reload()
            {
                foreach (IDataSourceHost host in m_Cache.m_Hosts.Values.ToList())
                {
                    host.Reload();
                }
            }
        }
    }
}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The components (peaks to identify) of a processing method.
    /// </summary>
    public partial interface IComponentList : IList<IComponent>
    {
        IProcessingMethod Parent { get; }

        /// <summary>The amounts of the components at each concentration level of the calibration.</summary>
        IConcentrationLevelCollection ConcentrationLevelCollection { get; }
    }

    /// <summary>
    /// The component table of a processing method's peak identification, with its custom fields.
    /// </summary>
    public partial interface IPeakIdentificationList : IComponentList
    {
        ICustomFieldCollection CustomFieldCollection { get; }
    }

    /// <summary>
    /// The component table of a processing method: its components, the concentration levels and the custom
    /// fields they have values for.
    /// </summary>
    public class PeakIdentificationList : List<IComponent>, IPeakIdentificationList
    {
        public PeakIdentificationList(IProcessingMethod parent)
        {
            Parent = parent;
            ConcentrationLevelCollection = new ConcentrationLevelList();
            CustomFieldCollection = new CustomFieldList();
        }

        public IProcessingMethod Parent { get; private set; }

        public IConcentrationLevelCollection ConcentrationLevelCollection { get; private set; }

        public ICustomFieldCollection CustomFieldCollection { get; private set; }
    }
}

namespace Mivotor.Torrerix.Data
{
    public partial class Sequence
    {
        private Mivotor.Torrerix.Common.UserManagement.Logon.AuditTrailEventConfiguration m_AuditTrailEventConfiguration;

        /// <summary>A new sequence takes the audit trail configuration of the session that stores it.</summary>
        public void SetAuditTrailEventConfiguration(Mivotor.Torrerix.Common.UserManagement.Logon.AuditTrailEventConfiguration configuration)
        {
            m_AuditTrailEventConfiguration = configuration;
        }
    }
}
