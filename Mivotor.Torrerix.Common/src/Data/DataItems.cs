using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// An item of a data vault (folder, sequence, method, report ...), named by its URI.
    /// </summary>
    public partial interface IDataItem
    {
        /// <summary>
        /// Raised when a change of the item (a new name, for instance) is stored in its data vault.
        /// </summary>
        event EventHandler<DataItemCommittedEventArgs> Committed;

        IParentItem Parent { get; set; }
        IDataSource DataSource { get; }
        bool Locked { get; }
    }

    /// <summary>
    /// An item that holds other items.
    /// </summary>
    public partial interface IParentItem : IDataItem
    {
        IChildCollection Children { get; }
        void Reload();
    }

    public partial interface IFolder : IParentItem
    {
    }

    /// <summary>
    /// A parent item of a data vault that new items can be stored in.
    /// </summary>
    public partial interface IItemContainer : IParentItem
    {
        /// <summary>
        /// Creates an item of <paramref name="type"/> named <paramref name="name"/> below this one and stores it.
        /// </summary>
        IDataItem CreateItem(ItemTypeId type, string name);
    }

    /// <summary>
    /// An item of a data vault the user may rename or delete.
    /// </summary>
    public partial interface IEditableDataItem : IDataItem
    {
        void Rename(string name);

        /// <summary>Removes the item and all it holds from its data vault.</summary>
        void Delete();

        /// <summary>Moves the item below <paramref name="target"/> (paste, into the recycle bin and back).</summary>
        void Move(IItemContainer target);
    }

    /// <summary>
    /// A data vault: the topmost parent of its items.
    /// </summary>
    public partial interface IDataSource : IParentItem
    {
        IDataSourceHost Host { get; }
        bool IsControllerVault { get; }
    }

    public partial interface IInstrumentMethod : IDataItem
    {
    }

    public partial interface IProcessingMethod : IDataItem
    {
    }

    public partial interface IReportDefinition : IDataItem
    {
    }

    public partial interface IElectronicReport : IDataItem
    {
        new IParentItem Parent { get; set; }

        /// <summary>
        /// Locks the report for the user who edits it.
        /// </summary>
        void Lock();
    }

    /// <summary>
    /// An eWorkflow.
    /// </summary>
    public partial interface IProcedure : IParentItem
    {
    }

    /// <summary>
    /// Switches code onto the thread that owns the item cache.
    /// </summary>
    public interface IThreadSwitcher
    {
        void SwitchThread(Action code, ItemCache cache);
    }

    public enum ItemTypeId
    {
        Unknown, DataSource, Folder, Sequence, Injection, InstrumentMethod, ProcessingMethod, ReportDefinition,
        ElectronicReport, Procedure,
        DataVaultServer, InjectionQuery, Component, SpectraLibrary, LibrarySpectrum, Signal, Chromatogram, ReferenceSpectrum,
        AssociatedFile, DataPresentationLayout, SpectralField, AuditTrail, MsRawItem, SequenceDefinition,
        SequenceLayout, ProcedureSample, Sample,
        /// <summary>No kind (the same as Unknown).</summary>
        None = Unknown,
        /// <summary>A container of chromatography data (a folder).</summary>
        ChromatographyStudy = Folder,
    }

    /// <summary>
    /// The kind of item a URI names.
    /// </summary>
    public class ItemType
    {
        public ItemType(ItemTypeId itemTypeId)
        {
            ItemTypeId = itemTypeId;
        }

        public ItemTypeId ItemTypeId { get; private set; }
    }

    public abstract partial class DataItem
    {
        /// <summary>
        /// True when items of <paramref name="parentType"/> may hold items of <paramref name="childType"/>:
        /// folders and data vaults hold every kind, sequences hold methods and reports.
        /// </summary>
        public static bool IsParentOfType(Type parentType, Type childType)
        {
            if (typeof(IFolder).IsAssignableFrom(parentType) || typeof(IDataSource).IsAssignableFrom(parentType))
            {
                return true;
            }
            return typeof(ISequence).IsAssignableFrom(parentType) && !typeof(IParentItem).IsAssignableFrom(childType);
        }
    }

    public enum ItemReloadOptions
    {
        None,
        Recursive,
        /// <summary>A host reads its configuration (its mounted vaults) from its server.</summary>
        ConfigurationServer,
    }

    public static class DataItemReload
    {
        /// <summary>
        /// Reads the item's children again from its data vault (an item without children has nothing to read).
        /// </summary>
        public static void Reload(this IDataItem item, ItemReloadOptions options)
        {
            var parent = item as IParentItem;
            if (parent == null)
            {
                return;
            }
            parent.Reload();
            if (options == ItemReloadOptions.Recursive)
            {
                foreach (IDataItem child in parent.Children.ToList())
                {
                    child.Reload(options);
                }
            }
        }
    }

    public class DataItemEventArgs : EventArgs
    {
        public DataItemEventArgs(IDataItem dataItem)
            : this(dataItem, dataItem == null ? null : dataItem.Url)
        {
        }

        public DataItemEventArgs(IDataItem dataItem, Uri dataItemUri)
        {
            DataItem = dataItem;
            DataItemUri = dataItemUri;
        }

        public IDataItem DataItem { get; private set; }

        public Uri DataItemUri { get; private set; }
    }

    public class DataItemCommittedEventArgs : DataItemEventArgs
    {
        public DataItemCommittedEventArgs(IDataItem dataItem)
            : base(dataItem)
        {
        }
    }
}
