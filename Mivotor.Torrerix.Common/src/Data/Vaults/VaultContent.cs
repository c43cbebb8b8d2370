/*
 * Reads and edits the items stored inside data vaults through the content service, which must be
 * the same object as the management service. Each vault or container item owns a VaultChildren
 * that loads its direct children on first use, reuses objects whose ids it already holds, and
 * mirrors them into the current item cache. Edits go through Apply: outside a transaction, the
 * service call and the cache update run at once. Inside a transaction, they are enlisted and run
 * when the transaction prepares, and Committed is raised only after commit. Renaming, moving or
 * deleting an item drops its old URI and everything below it from the cache, and the cache can
 * resolve a URI by walking vault, folder and item names down from the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Common.Exceptions;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// An item of a data vault's content (folder, sequence, injection, method, report ...) as the vault's database keeps it.
    /// </summary>
    [Serializable]
    public sealed class DataItemRecord
    {
        public Guid Id { get; set; }

        public ItemTypeId Type { get; set; }

        public string Name { get; set; }

        /// <summary>The values the item keeps beside its id, type and name (name -> culture-invariant text); null when it keeps none.</summary>
        public Dictionary<string, string> Values { get; set; }
    }

    /// <summary>
    /// The content of a host's data vaults, kept in each vault's database by the host's data-vault service (the
    /// type the setting "DataVaultManagementService" names serves it too). A parent is named by its id; the
    /// vault's own id names its top level.
    /// </summary>
    public interface IDataVaultContentService
    {
        IList<DataItemRecord> GetChildren(Guid dataVaultId, Guid parentId);

        /// <summary>Stores a new item; it keeps <paramref name="id"/> when one is given (an item made in memory before).</summary>
        /// <exception cref="InvalidOperationException">The parent holds an item of that name already.</exception>
        DataItemRecord CreateItem(Guid dataVaultId, Guid parentId, ItemTypeId type, string name, Guid id = default(Guid));

        /// <exception cref="InvalidOperationException">The parent holds an item of that name already.</exception>
        void RenameItem(Guid dataVaultId, Guid id, string name);

        void MoveItem(Guid dataVaultId, Guid id, Guid newParentId);

        /// <summary>Removes the item and all it holds.</summary>
        void DeleteItem(Guid dataVaultId, Guid id);

        /// <summary>Replaces the values the item keeps (<see cref="DataItemRecord.Values"/>).</summary>
        void SetItemValues(Guid dataVaultId, Guid id, IDictionary<string, string> values);
    }

    internal interface IVaultContainer : IItemContainer
    {
        /// <summary>
        /// The child list of a vault or container item; its owner creates it on first use and keeps
        /// it.
        /// </summary>
        VaultChildren Content { get; }
    }

    /// <summary>
    /// The items right below a vault or a container item, read from the vault's service when first asked for or reloaded.
    /// </summary>
    public sealed partial class VaultChildren
    {
        /// <summary>
        /// The vault or container whose children these are. Its DataSource and Id choose what is
        /// read from the service.
        /// </summary>
        private readonly IVaultContainer m_Owner;
        /// <summary>
        /// Null until the first read or Reload. While it is null, Add and Remove leave it alone.
        /// </summary>
        private List<VaultItem> m_Items;

        internal VaultChildren(IVaultContainer owner)
        {
            m_Owner = owner;
        }

        internal static IDataVaultContentService Service
        {
            get
            {
                // The management service must also implement the content interface, or every
                // content call throws DataVaultServiceException. It also throws when no service is
                // current.
                var service = DataSourceHost.Service as IDataVaultContentService;
                if (service == null)
                {
                    throw new DataVaultServiceException("The data-vault service serves no vault content.");
                }
                return service;
            }
        }

        public IEnumerable<IDataItem> Items
        {
            get
            {
                if (m_Items == null)
                {
                    Reload();
                }
                // Returns a copy, so callers can iterate while items are added or removed.
                return m_Items.Cast<IDataItem>().ToList();
            }
        }

        public void Reload()
        {
            IDataSource vault = m_Owner.DataSource;
            // An owner outside any vault has nothing to read. It keeps what it already holds, or
            // an empty list, and does not call the service.
            if (vault == null)
            {
                m_Items = m_Items ?? new List<VaultItem>();
                return;
            }
            IList<DataItemRecord> records;
            try
            {
                // The parent id is the owner's id, which for a vault is the vault's own id.
                records = Service.GetChildren(vault.Id, m_Owner.Id);
            }
            catch (Exception)
            {
                // Marks the vault unavailable and rethrows; m_Items stays as it was.
                DataVaultStatusManagerHelper.SetStatus(vault.Url, false);
                throw;
            }
            // Only a successful read marks the vault available.
            DataVaultStatusManagerHelper.SetStatus(vault.Url, true);
            List<VaultItem> old = m_Items ?? new List<VaultItem>();
            // Keeps the existing object for each child whose id is already known and swaps in the
            // new record, so references held elsewhere see new names and values. Example: if A and
            // B are known and the service returns B and C, B stays the same object, C is built
            // new, and A leaves the list.
            m_Items = records.Select(record => Reuse(old, record) ?? VaultItem.Read(m_Owner, record)).ToList();
            if (ItemCache.Current != null)
            {
                // Each child is stored under its current URI, replacing any object already at that
                // URI.
                m_Items.ForEach(ItemCache.Current.Insert);
            }
        }

        public IDataItem Create(ItemTypeId type, string name)
        {
            // Sequences take no folders, sequences or procedures. This is checked before the
            // service is asked, so a refused item is never stored.
            if (m_Owner is ISequence && (type == ItemTypeId.Folder || type == ItemTypeId.Sequence || type == ItemTypeId.Procedure))
            {
                throw new InvalidOperationException("A sequence can't hold a " + type + ".");
            }
            // The service creates the item and returns its record; the new item is built from that
            // record.
            VaultItem item = VaultItem.Read(m_Owner, Service.CreateItem(m_Owner.DataSource.Id, m_Owner.Id, type, name));
            Add(item);
            Created(item);
            return item;
        }

        internal void Add(VaultItem item)
        {
            // When the list is not loaded yet, the item is not added here, because the next read
            // brings it in from the service. The cache still gets it.
            if (m_Items != null)
            {
                // Removes any entry with the same id first, so adding an item twice leaves one
                // entry.
                Remove(item);
                m_Items.Add(item);
            }
            if (ItemCache.Current != null)
            {
                ItemCache.Current.Insert(item);
            }
        }

        internal void Remove(VaultItem item)
        {
            if (m_Items != null)
            {
                // Matches by id rather than by reference, so a different object for the same item
                // is removed too.
                m_Items.RemoveAll(known => known.Id == item.Id);
            }
        }

        private static VaultItem Reuse(List<VaultItem> old, DataItemRecord record)
        {
            // Updates the record in place on the known object. It returns null for an unseen id,
            // so the caller builds a new item.
            VaultItem item = old.FirstOrDefault(known => known.Id == record.Id);
            if (item != null)
            {
                item.Record = record;
            }
            return item;
        }
    }

    /// <summary>
    /// An item of a data vault's content. A change made inside a transaction is stored when the transaction
    /// commits (a failure aborts it) and dropped when it rolls back; outside one it is stored at once. Each stored
    /// change raises <see cref="Committed"/>.
    /// </summary>
    public abstract partial class VaultItem : IEditableDataItem
    {
        /// <summary>
        /// Null for an item that is not placed below a vault or container; Url and DataSource are
        /// then null too.
        /// </summary>
        private IVaultContainer m_Parent;
        /// <summary>
        /// This item's own lock; Locked also checks the parents.
        /// </summary>
        private bool m_Locked;

        internal VaultItem(IVaultContainer parent, DataItemRecord record)
        {
            m_Parent = parent;
            Record = record;
        }

        /// <summary>
        /// Replaced on each reload of the parent's children, so the same object follows the stored
        /// state.
        /// </summary>
        internal DataItemRecord Record { get; set; }

        public event EventHandler<DataItemCommittedEventArgs> Committed;

        public Guid Id
        {
            get { return Record.Id; }
        }

        public string Name
        {
            get { return Record.Name; }
            // A stored item is renamed through the service, and inside a transaction only once it
            // commits. An unstored item just changes its record.
            set { if (IsStored) { Rename(value); } else { Record.Name = value; } }
        }

        public Uri Url
        {
            get { return m_Parent == null || m_Parent.Url == null ? null : new Uri(m_Parent.Url.AbsoluteUri.TrimEnd('/') + "/" + Uri.EscapeDataString(Record.Name)); }
        }

        public IParentItem Parent
        {
            get { return m_Parent; }
            // Setting the parent moves the item. A value that is not a vault container throws
            // InvalidCastException.
            set { Move((IItemContainer)value); }
        }

        public IDataSource DataSource
        {
            get { return m_Parent == null ? null : m_Parent.DataSource; }
        }

        /// <summary>
        /// Locked by its own lock or by the recursive lock of a parent.
        /// </summary>
        public bool Locked
        {
            // Walks up the parents, so a lock on any ancestor locks everything below it.
            get { return m_Locked || (m_Parent != null && m_Parent.Locked); }
        }

        internal static VaultItem Create(IVaultContainer parent, DataItemRecord record)
        {
            // Chooses the item class from the record type; any type not listed throws
            // ArgumentException.
            switch (record.Type)
            {
                case ItemTypeId.Folder: return new FolderItem(parent, record);
                case ItemTypeId.Sequence: return new SequenceItem(parent, record);
                case ItemTypeId.Procedure: return new ProcedureItem(parent, record);
                case ItemTypeId.Injection: return new InjectionItem(parent, record);
                case ItemTypeId.InstrumentMethod: return new InstrumentMethodItem(parent, record);
                case ItemTypeId.ProcessingMethod: return new ProcessingMethodItem(parent, record);
                case ItemTypeId.ReportDefinition: return new ReportDefinitionItem(parent, record);
                case ItemTypeId.ElectronicReport: return new ElectronicReportItem(parent, record);
                case ItemTypeId.InjectionQuery: return new InjectionQueryDataItem(parent, record);
                case ItemTypeId.SpectraLibrary: return new SpectraLibrary(parent, record);
                case ItemTypeId.DataPresentationLayout: return new DataPresentationLayout(parent, record);
                case ItemTypeId.Signal: return new Signal(parent, record);
                case ItemTypeId.Chromatogram: return new Chromatogram(parent, record);
                case ItemTypeId.AssociatedFile: return new AssociatedFile(parent, record);
                default: throw new ArgumentException("A data vault holds no items of type " + record.Type + ".");
            }
        }

        public void Rename(string name)
        {
            // The old URI is taken before the change, so the cache can drop it and everything
            // below it even if the change runs later, at commit.
            Uri old = Url;
            Apply(() =>
            {
                VaultChildren.Service.RenameItem(DataSource.Id, Id, name);
                Record.Name = name;
                // Record.Name is set first, so that Moved stores the item under its new URI.
                Moved(old);
            });
        }

        public void Delete()
        {
            Uri old = Url;
            Apply(() =>
            {
                VaultChildren.Service.DeleteItem(DataSource.Id, Id);
                // Takes the item out of its parent's loaded list; the item keeps its own parent
                // reference.
                m_Parent.Content.Remove(this);
                Deleted = true;
                // Drops the item and every cached item below it.
                ItemCache.Forget(old);
            });
        }

        public void Move(IItemContainer target)
        {
            var container = (IVaultContainer)target;
            // Moving to the current parent does nothing: no service call and no event.
            if (container == m_Parent)
            {
                return;
            }
            if (!IsStored)
            {
                // An unstored item goes to StoreBelow, which skips the service move and the
                // Committed event raised here.
                StoreBelow(container);
                return;
            }
            Uri old = Url;
            Apply(() =>
            {
                VaultChildren.Service.MoveItem(DataSource.Id, Id, container.Id);
                // Order matters here. The item leaves the old parent's list before m_Parent
                // changes, and joins the new list afterwards, so Add caches it under the new URI.
                m_Parent.Content.Remove(this);
                m_Parent = container;
                container.Content.Add(this);
                Moved(old);
            });
        }

        public void Lock()
        {
            // Only sets the lock; TryUnlock is the way to clear it.
            m_Locked = true;
        }

        protected bool TryUnlock()
        {
            // Clears this item's own lock and reports whether it was set. A lock on a parent is
            // unaffected.
            bool locked = m_Locked;
            m_Locked = false;
            return locked;
        }

        private void Moved(Uri old)
        {
            // Forgets the old URI and everything below it. Only this item is stored again here;
            // its descendants are not.
            ItemCache.Forget(old);
            if (ItemCache.Current != null)
            {
                ItemCache.Current.Insert(this);
            }
        }

        private void Apply(Action change)
        {
            // Called at once, even when the change later rolls back.
            OnCommitting();
            Transaction transaction = System.Transactions.Transaction.Current;
            if (transaction == null)
            {
                change();
                OnCommitted();
            }
            else
            {
                // Inside a transaction nothing changes yet: Change runs the edit when the
                // transaction prepares, and this field holds the transaction until OnCommitted
                // clears it.
                Transaction = transaction;
                transaction.EnlistVolatile(new Change(change, OnCommitted), EnlistmentOptions.None);
            }
        }

        private void OnCommitted()
        {
            Transaction = null;
            // Copies the handler first, so a handler removed in the meantime does not cause a null
            // call.
            EventHandler<DataItemCommittedEventArgs> handler = Committed;
            if (handler != null)
            {
                handler(this, new DataItemCommittedEventArgs(this));
            }
        }

        /// <summary>
        /// A change stored when its transaction prepares to commit.
        /// </summary>
        private sealed class Change : IEnlistmentNotification
        {
            private readonly Action m_Store;
            private readonly Action m_Committed;

            public Change(Action store, Action committed)
            {
                m_Store = store;
                m_Committed = committed;
            }

            public void Prepare(PreparingEnlistment preparingEnlistment)
            {
                try
                {
                    // The edit runs here. If it throws, the transaction is forced to roll back
                    // with that exception, and Committed is not raised.
                    m_Store();
                    preparingEnlistment.Prepared();
                }
                catch (Exception e)
                {
                    preparingEnlistment.ForceRollback(e);
                }
            }

            public void Commit(Enlistment enlistment)
            {
                // Committed is raised only after the whole transaction commits.
                m_Committed();
                enlistment.Done();
            }

            public void Rollback(Enlistment enlistment)
            {
                // Nothing to undo here, and Committed is not raised.
                enlistment.Done();
            }

            public void InDoubt(Enlistment enlistment)
            {
                enlistment.Done();
            }
        }
    }

    public abstract partial class VaultContainerItem : VaultItem, IVaultContainer
    {
        private VaultChildren m_Content;

        internal VaultContainerItem(IVaultContainer parent, DataItemRecord record)
            : base(parent, record)
        {
        }

        public VaultChildren Content
        {
            // Created on first use and kept, so the loaded list survives between reads.
            get { return m_Content ?? (m_Content = new VaultChildren(this)); }
        }

        public IEnumerable<IDataItem> Children
        {
            get { return Content.Items; }
        }

        public void Reload()
        {
            Content.Reload();
        }

        public IDataItem CreateItem(ItemTypeId type, string name)
        {
            return Content.Create(type, name);
        }
    }

    internal sealed partial class FolderItem : SubFolder, IFolder
    {
        public FolderItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    internal sealed partial class ProcedureItem : Procedure, IProcedure
    {
        public ProcedureItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    /// <summary>
    /// A sequence: its injections and the methods and reports it holds.
    /// </summary>
    internal sealed partial class SequenceItem : Sequence, ISequence
    {
        public SequenceItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    internal sealed partial class InjectionItem : Injection, IInjection
    {
        public InjectionItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    internal sealed partial class InstrumentMethodItem : InstrumentMethod, IInstrumentMethod
    {
        public InstrumentMethodItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    internal sealed partial class ProcessingMethodItem : ProcessingMethod, IProcessingMethod
    {
        public ProcessingMethodItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    internal sealed partial class ReportDefinitionItem : ReportDefinition, IReportDefinition
    {
        public ReportDefinitionItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    internal sealed partial class ElectronicReportItem : ElectronicReport, IElectronicReport
    {
        public ElectronicReportItem(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    /// <summary>
    /// A data vault holds its content below it.
    /// </summary>
    public sealed partial class DataSource : IVaultContainer
    {
        private VaultChildren m_Content;

        public VaultChildren Content
        {
            // Created on first use and kept, like a container item's content.
            get { return m_Content ?? (m_Content = new VaultChildren(this)); }
        }

        public IDataItem CreateItem(ItemTypeId type, string name)
        {
            return Content.Create(type, name);
        }
    }

    public partial class ItemCache
    {
        /// <summary>
        /// Forgets, in the current cache, the item at <paramref name="url"/> and those below it (renamed, moved or deleted).
        /// </summary>
        internal static void Forget(Uri url)
        {
            ItemCache cache = s_Current;
            if (cache == null)
            {
                return;
            }
            string below = url.AbsoluteUri.TrimEnd('/') + "/";
            // Collects the keys first, because removing entries while enumerating the key
            // collection would throw.
            foreach (Uri key in cache.m_Items.Keys.Where(key => key == url || key.AbsoluteUri.StartsWith(below, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                cache.m_Items.Remove(key);
            }
        }

        /// <summary>
        /// The item an item URI ("chrom://host/vault/folder/item") names, read down from its vault on the host's
        /// data-vault service; null when there is none or no service or cache to read it with.
        /// </summary>
        private static object FindInDataVaults(Uri uri)
        {
            if (s_Current == null || !uri.IsAbsoluteUri || uri.Scheme != DataSourceHost.UriScheme || uri.Segments.Length < 2
                || DataVaultManagementService.Current == null)
            {
                return null;
            }
            try
            {
                // Prefers a host already in the cache, matched by UriHelper rather than by exact
                // name; otherwise it loads the host.
                IDataSourceHost host = RootItem.DataSourceHosts.FirstOrDefault(known => UriHelper.IsHostMatch(known.Name, uri.Host)) ?? GetHost(uri.Host);
                IDataItem item = null;
                IEnumerable<IDataItem> children = host.DataSources;
                foreach (string segment in uri.Segments.Skip(1).Select(segment => Uri.UnescapeDataString(segment.TrimEnd('/'))))
                {
                    // Matches names case-insensitively at each level; reading Children may load
                    // that level from the service.
                    item = children.FirstOrDefault(child => string.Equals(child.Name, segment, StringComparison.OrdinalIgnoreCase));
                    var parent = item as IParentItem;
                    if (item == null || parent == null)
                    {
                        // A missing name, or an item that is not a parent, leaves nothing below.
                        // Any further segment then yields null, so a non-parent item can only end
                        // the path.
                        children = Enumerable.Empty<IDataItem>();
                        continue;
                    }
                    children = parent.Children;
                }
                if (item != null && UriHelper.IsUriMatch(item.Url, uri))
                {
                    // Stored under the URI that was asked for, which UriHelper accepted as
                    // matching item.Url.
                    s_Current.m_Items[uri] = item;
                    return item;
                }
            }
            catch (DataVaultServiceException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            // A missing service (DataVaultServiceException) or missing cache
            // (InvalidOperationException) also ends in null here rather than an exception.
            return null;
        }
    }
}
