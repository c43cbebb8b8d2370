using System;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// What the console asks of the item cache: whether an item exists, what kind it is, the thread that owns
    /// the cache and the transaction in progress.
    /// </summary>
    public partial class ItemCache
    {
        [ThreadStatic]
        private static object s_TransactionContext;

        /// <summary>
        /// A cache whose read objects hand their work for the user interface to <paramref name="threadSwitcher"/>.
        /// </summary>
        public ItemCache(IThreadSwitcher threadSwitcher)
            : this()
        {
            ThreadSwitcher = threadSwitcher;
        }

        public IThreadSwitcher ThreadSwitcher { get; private set; }

        /// <summary>
        /// The transaction context of the calling thread's edits; null when none is open.
        /// </summary>
        public static object TransactionContext
        {
            get { return s_TransactionContext; }
            set { s_TransactionContext = value; }
        }

        public static bool TryExists(Uri uri)
        {
            IDataItem item;
            return TryGetItem(uri, out item);
        }

        public static bool Exists(Uri uri)
        {
            return TryExists(uri);
        }

        /// <exception cref="ArgumentException">There is no such item.</exception>
        public static IDataItem GetItem(Uri uri)
        {
            return GetItem<IDataItem>(uri);
        }

        /// <summary>
        /// The kind of the item at <paramref name="uri"/>; null when there is no such item.
        /// </summary>
        public static ItemType GetItemTypeFromUri(Uri uri)
        {
            IDataItem item;
            if (!TryGetItem(uri, out item))
            {
                return null;
            }
            ItemTypeId id = item is IDataSource ? ItemTypeId.DataSource
                : item is IFolder ? ItemTypeId.Folder
                : item is ISequence ? ItemTypeId.Sequence
                : item is IProcedure ? ItemTypeId.Procedure
                : item is IInstrumentMethod ? ItemTypeId.InstrumentMethod
                : item is IProcessingMethod ? ItemTypeId.ProcessingMethod
                : item is IReportDefinition ? ItemTypeId.ReportDefinition
                : item is IElectronicReport ? ItemTypeId.ElectronicReport
                : item is IInjectionQueryDataItem ? ItemTypeId.InjectionQuery
                : item is ISpectraLibrary ? ItemTypeId.SpectraLibrary
                : item is IDataPresentationLayout ? ItemTypeId.DataPresentationLayout
                : ItemTypeId.Unknown;
            return new ItemType(id);
        }
    }
}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A stored query of a data vault.
    /// </summary>
    public partial interface IInjectionQueryDataItem : IDataItem
    {
        Mivotor.Torrerix.Common.InjectionQuery.RuleType RuleType { get; }

        IReportDefinition PreferredReportDefinition { get; set; }
    }

}

namespace Mivotor.Torrerix.Common.InjectionQuery
{
    using Mivotor.Torrerix.Data;

    /// <summary>
    /// The kinds of query a user defines: over injections or over the audit trails.
    /// </summary>
    public enum RuleType
    {
        InjectionQuery,
        DataAuditTrailsQuery,
        InstrumentAuditTrailsQuery,
        AdminAuditTrailsQuery,
    }

    /// <summary>
    /// Creates queries with their editor.
    /// </summary>
    public interface IQueryEditorManager
    {
        /// <summary>
        /// Lets the user define a new query of <paramref name="ruleType"/> and stores it below <paramref name="location"/>.
        /// </summary>
        void CreateQuery(System.Windows.Forms.IWin32Window owner, RuleType ruleType, IDataItem location);
    }
}
