/*
 * Lets the vault's data items exist before they are stored. A new item gets a record with a fresh
 * Id and no parent, and a container's Store calls StoreBelow to place it. Under an unstored
 * container the item is kept in memory. Under a stored one, its record is created in the vault,
 * its values saved and its in-memory children stored after it, depth first. Sequence, injection
 * and method classes fill in defaults in their constructors. Views such as a sequence's injections
 * are read from the children on every use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Notifications;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

// The data-item classes of the vault content: a new item made in memory ("new Sequence(name)") has no parent
// until a container stores it; an item read from its vault is the same class. What an item holds beside its
// name lives with the item object while the program runs.
namespace Mivotor.Torrerix.Data
{
    public partial interface IItemContainer
    {
        /// <summary>Stores a new item (made with its class's name constructor) and what it holds below this one.</summary>
        void Store(IDataItem newItem);
    }

    public partial interface IFolder : ILockableItem
    {
    }

    public partial interface IDataSource : ILockableItem
    {
    }

    public abstract partial class VaultItem : ILockableItem
    {
        /// <summary>
        /// The fresh Guid gives each new item a distinct Id before any vault sees it. StoreBelow
        /// later passes this Id to the vault and replaces the record with the one returned.
        /// </summary>
        internal static DataItemRecord NewRecord(ItemTypeId type, string name)
        {
            return new DataItemRecord { Id = Guid.NewGuid(), Type = type, Name = name };
        }

        /// <summary>False for a new item no container has stored yet.</summary>
        public bool IsStored
        {
            // An item added to a container that is not in the vault yet already has a parent, so
            // it reads true here too.
            get { return m_Parent != null; }
        }

        bool ILockableItem.Locked
        {
            get { return Locked; }
            set
            {
                // Setting true locks the item. Setting false only tries to unlock, and the result
                // of TryUnlock is not returned.
                if (value)
                {
                    Lock();
                }
                else
                {
                    TryUnlock();
                }
            }
        }

        /// <summary>Stores this new item below <paramref name="container"/>, then the new items it holds below it.</summary>
        internal void StoreBelow(IVaultContainer container)
        {
            // An item already under a different container always throws. Storing again under the
            // same container throws only for the three item classes named here.
            if (m_Parent != null && (m_Parent != container || this is MSRawItem || this is SpectralFieldItem || this is StoredSpectrumItem))
            {
                throw new InvalidOperationException("'" + Name + "' is stored in a data vault already.");
            }
            // A container with no data source is not in the vault yet. The item is kept in its
            // in-memory list with the container as parent and is stored when the container is.
            if (container.DataSource == null)
            {
                container.Content.AddNew(this);
                m_Parent = container;
                return;
            }
            // The stored children are read first, so Add works on the list read from the vault.
            container.Content.EnsureLoaded();
            // The vault creates the record under the container with the item's type, name and Id,
            // and the returned record replaces the in-memory one.
            Record = VaultChildren.Service.CreateItem(container.DataSource.Id, container.Id, Record.Type, Record.Name, Record.Id);
            m_Parent = container;
            // Values are saved only once the record exists in the vault and the parent is set.
            StoreValues();
            container.Content.Add(this);
            VaultChildren.Created(this);
            var self = this as IVaultContainer;
            if (self != null)
            {
                // A container stores its in-memory children below itself. A new sequence holding
                // two new injections therefore enters the vault first, followed by each injection.
                foreach (VaultItem child in self.Content.TakeNew())
                {
                    child.StoreBelow(self);
                }
            }
        }
    }

    public sealed partial class VaultChildren
    {
        /// <summary>Reads the children from the vault unless they are read already.</summary>
        internal void EnsureLoaded()
        {
            // Null means the children have not been read yet.
            if (m_Items == null)
            {
                Reload();
            }
        }

        /// <summary>Adds an item to the children of a new container (kept in memory until the container is stored).</summary>
        internal void AddNew(VaultItem item)
        {
            // Only a new container starts its list here; TakeNew hands the list over later.
            if (m_Items == null)
            {
                m_Items = new List<VaultItem>();
            }
            m_Items.Add(item);
        }

        /// <summary>The items of a new container, which are stored with it (the list then reads from the vault).</summary>
        internal List<VaultItem> TakeNew()
        {
            List<VaultItem> items = m_Items ?? new List<VaultItem>();
            // Clearing the list makes the next EnsureLoaded read the children from the vault. A
            // container with no new items hands back an empty list.
            m_Items = null;
            return items;
        }
    }

    public abstract partial class VaultContainerItem
    {
        /// <summary>
        /// Only VaultItem objects can be stored; the cast throws InvalidCastException for any other
        /// IDataItem.
        /// </summary>
        public void Store(IDataItem newItem)
        {
            ((VaultItem)newItem).StoreBelow(this);
        }
    }

    public sealed partial class DataSource
    {
        private bool m_ReadOnly;

        public void Store(IDataItem newItem)
        {
            ((VaultItem)newItem).StoreBelow(this);
        }

        /// <summary>
        /// For a data source, Locked is only this in-memory read-only flag.
        /// </summary>
        bool ILockableItem.Locked
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }
    }

    /// <summary>A folder.</summary>
    public partial class SubFolder : VaultContainerItem, IFolder
    {
        public SubFolder(string name) : this(null, NewRecord(ItemTypeId.Folder, name)) { }

        internal SubFolder(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    /// <summary>
    /// A sequence: its injections, the methods and reports it holds and the settings of its table.
    /// </summary>
    public partial class Sequence : VaultContainerItem, ISequence
    {
        private readonly SequenceInjections m_Injections;
        /// <summary>
        /// One unsigned signature object serves as the sequence's signature for its whole life.
        /// </summary>
        private readonly IElectronicSignature m_Signature = new UnsignedSignature();

        /// <summary>A new sequence without a name (a preview of the injections an eWorkflow makes).</summary>
        public Sequence() : this(string.Empty) { }

        public Sequence(string name) : this(null, NewRecord(ItemTypeId.Sequence, name)) { }

        internal Sequence(IVaultContainer parent, DataItemRecord record) : base(parent, record)
        {
            // The injection view is made once and reads the children each time it is used.
            m_Injections = new SequenceInjections(this);
            CustomFields = new CustomFieldList();
            // The sequence's values are tied to its own field list. The injection table's fields
            // are a separate list, made next.
            CustomFieldValues = new CustomFieldValueList(CustomFields);
            InjectionCustomFields = new CustomFieldList();
            Title = string.Empty;
            TableLayout = string.Empty;
        }

        public IInjectionList Injections
        {
            get { return m_Injections; }
        }

        public Uri InstrumentUri { get; set; }
        public IReportDefinition PreferredReportDefinition { get; set; }

        public bool DisplayingImportedResults
        {
            // True when any signal of any injection has a Chromatogram marked imported; any other
            // chromatogram class counts as not imported.
            get { return Injections.Any(injection => injection.Signals.Any(signal => signal.Chromatogram is Chromatogram && ((Chromatogram)signal.Chromatogram).IsImported)); }
        }

        public void LockRecursive()
        {
            Lock();
        }

        public bool TryReleaseRecursiveLock()
        {
            return TryUnlock();
        }

        public string Title { get; set; }
        public string Instrument { get; set; }
        public string Server { get; set; }
        public string TableLayout { get; set; }
        public string PreferredReportDefinitionName { get; set; }
        public string PreferredChannel { get; set; }
        public SignatureStatus DesignatedSignatureStates { get; set; }
        public AcquisitionApprovalStatus AcquisitionApproval { get; set; }
        public ICustomFieldCollection CustomFields { get; private set; }
        public ICustomFieldValueCollection CustomFieldValues { get; private set; }

        /// <summary>The custom fields of the sequence's injection table: each injection holds a value for each.</summary>
        public ICustomFieldCollection InjectionCustomFields { get; private set; }

        public NotificationSettings NotificationSettings { get; set; }

        /// <summary>The eWorkflow that created the sequence; null for one made otherwise.</summary>
        public IProcedure OriginalProcedure { get; set; }

        /// <summary>The electronic reports the sequence holds, the newest first.</summary>
        public IList<IElectronicReport> ElectronicReports
        {
            // The children in stored order, reversed, so the last stored report comes first; a new
            // list is built on each access.
            get { return Children.OfType<IElectronicReport>().Reverse().ToList(); }
        }

        public IElectronicSignature ElectronicSignature
        {
            get { return m_Signature; }
        }

        public IDictionary<string, IReportDefinition> ReportDefinitions
        {
            get { return ChildrenByName<IReportDefinition>(); }
        }

        public IDictionary<string, IInstrumentMethod> InstrumentMethods
        {
            get { return ChildrenByName<IInstrumentMethod>(); }
        }

        public IDictionary<string, IProcessingMethod> ProcessingMethods
        {
            get { return ChildrenByName<IProcessingMethod>(); }
        }

        private IDictionary<string, T> ChildrenByName<T>() where T : IDataItem
        {
            // Names compare without case. When two children share a name the later one wins, so
            // "M1" followed by "m1" leaves only the second under that key.
            var items = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
            foreach (T item in Children.OfType<T>())
            {
                items[item.Name] = item;
            }
            return items;
        }
    }

    /// <summary>
    /// A sequence's injections in their order: adding stores a new injection below the sequence, removing
    /// deletes it. The columns are the standard injection values and the sequence's custom fields.
    /// </summary>
    internal sealed class SequenceInjections : IInjectionList, IInjectionFields
    {
        private readonly Sequence m_Sequence;

        public SequenceInjections(Sequence sequence)
        {
            m_Sequence = sequence;
        }

        private List<IInjection> Current
        {
            // Read from the sequence's children on each access, so order and count always follow
            // the children.
            get { return m_Sequence.Children.OfType<IInjection>().ToList(); }
        }

        public ICustomFieldCollection CustomFields
        {
            get { return m_Sequence.InjectionCustomFields; }
        }

        public IInjectionFields Fields
        {
            get { return this; }
        }

        public ICustomField this[string name]
        {
            get
            {
                // InjectVolume and Position get a field typed like the first injection's value, or
                // the default type when the sequence has none. Any other name is matched against
                // the custom fields by mapping name or short name, giving null when none matches.
                IInjection first = Current.FirstOrDefault();
                IType type = null;
                if (name == "InjectVolume")
                {
                    type = first != null ? first.InjectVolume.TorrerixType : Injection.VolumeType();
                }
                else if (name == "Position")
                {
                    type = first != null ? first.Position.TorrerixType : Injection.PositionType();
                }
                if (type != null)
                {
                    return new CustomField(name, name, name, type);
                }
                return CustomFields.OfType<ICustomField>().FirstOrDefault(field => field.MappingName == name || field.ShortName == name);
            }
        }

        public int Count
        {
            get { return Current.Count; }
        }

        public bool IsReadOnly
        {
            // The list reads as read-only while the sequence is locked.
            get { return m_Sequence.Locked; }
        }

        public IInjection this[int index]
        {
            get { return Current[index]; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>Stores a new injection below the sequence, or moves one of another sequence here.</summary>
        public void Add(IInjection item)
        {
            ((VaultItem)item).Move(m_Sequence);
        }

        public void Insert(int index, IInjection item)
        {
            Add(item);
        }

        public bool Remove(IInjection item)
        {
            var injection = item as VaultItem;
            // Only an injection now under this sequence is deleted; anything else gives false.
            if (injection == null || !Current.Contains(item))
            {
                return false;
            }
            injection.Delete();
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        public void Clear()
        {
            // Current returns a fresh list, so deleting inside the loop does not disturb the walk.
            foreach (IInjection injection in Current)
            {
                Remove(injection);
            }
        }

        public int IndexOf(IInjection item)
        {
            // Matches by the list's default equality, not by Id as NamedChildList does.
            return Current.IndexOf(item);
        }

        public bool Contains(IInjection item)
        {
            return Current.Contains(item);
        }

        public void CopyTo(IInjection[] array, int arrayIndex)
        {
            Current.CopyTo(array, arrayIndex);
        }

        public IEnumerator<IInjection> GetEnumerator()
        {
            return Current.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// An injection: its values (each of its column's type), the methods it names and its signals.
    /// </summary>
    public partial class Injection : VaultContainerItem, IInjection
    {
        /// <summary>
        /// A shared empty field list for injections without a sequence, so their value list stays
        /// empty and is not rebuilt on every read.
        /// </summary>
        private static readonly ICustomFieldCollection s_NoFields = new CustomFieldList();
        private ICustomFieldCollection m_ValueFields;
        private CustomFieldValueList m_CustomFieldValues;

        public Injection(string name) : this(null, NewRecord(ItemTypeId.Injection, name)) { }

        /// <summary>A new injection that takes the defaults of <paramref name="parent"/> (a sequence).</summary>
        public Injection(string name, IParentItem parent) : this(name)
        {
            // Only an ISampleParent passes on defaults, and the injection is not stored below the
            // parent here.
            var sampleParent = parent as ISampleParent;
            if (sampleParent != null)
            {
                ApplySampleParentDefaults(sampleParent, false);
            }
        }

        internal Injection(IVaultContainer parent, DataItemRecord record) : base(parent, record)
        {
            // Type and Status hold enum members as numbers, bounded from 0 to the cast values of
            // ShutOff and Canceled.
            Type = new NumericValue(new TypeNumeric(new Range<double>(0, (double)SampleType.ShutOff), (double)SampleType.Sample, 0, string.Empty, false, false));
            Status = new NumericValue(new TypeNumeric(new Range<double>(0, (double)InjectionStatus.Canceled), (double)InjectionStatus.Unknown, 0, string.Empty, false, false));
            InjectTime = new DateTimeOffsetValue(new TypeDateTimeOffset(null, null, new DiscreteValueCollection<DateTimeOffset>()));
            Guid = Text();
            Identification = Text();
            ReplicateId = Text();
            SpikeGroup = Text();
            Category = Text();
            Comment = Text();
            ConcentrationLevel = Text();
            Position = new StringValue(PositionType());
            InjectVolume = new NumericValue(VolumeType());
            DilutionFactor = Amount(1);
            IstdAmount = Amount(1);
            Weight = Amount(1);
            InstrumentMethodName = Text();
            ProcessingMethodName = Text();
        }

        internal static TypeNumeric VolumeType()
        {
            // Volumes range from 0 to 10000 µl. SequenceInjections uses this same type when its
            // sequence has no injection.
            return new TypeNumeric(new Range<double>(0, 10000), 1, 3, "µl", false, false);
        }

        internal static TypeString PositionType()
        {
            return new TypeString(256, string.Empty, new DiscreteValueCollection<string>());
        }

        private static IStringValue Text()
        {
            return new StringValue(new TypeString(256, string.Empty, new DiscreteValueCollection<string>()));
        }

        private static INumericValue Amount(double value)
        {
            // Amounts are bounded only by 0 and double.MaxValue; dilution factor, ISTD amount and
            // weight are given 1.
            return new NumericValue(new TypeNumeric(new Range<double>(0, double.MaxValue), value, 4, string.Empty, false, false));
        }

        public ISequence Sequence
        {
            get { return Parent as ISequence; }
        }

        public INumericValue Type { get; private set; }
        public INumericValue Status { get; private set; }
        public IDateTimeOffsetValue InjectTime { get; private set; }
        public IStringValue Guid { get; private set; }
        public IStringValue Identification { get; private set; }
        public IStringValue ReplicateId { get; private set; }
        public IStringValue SpikeGroup { get; private set; }
        public IStringValue Category { get; private set; }
        public IStringValue Comment { get; private set; }
        public IStringValue ConcentrationLevel { get; private set; }
        public IStringValue Position { get; private set; }
        public INumericValue InjectVolume { get; private set; }
        public INumericValue DilutionFactor { get; private set; }
        public INumericValue IstdAmount { get; private set; }
        public INumericValue Weight { get; private set; }
        public IStringValue InstrumentMethodName { get; private set; }
        public IStringValue ProcessingMethodName { get; private set; }
        /// <summary>The values of the injection table's custom fields (those of its sequence; none while it has no sequence).</summary>
        public ICustomFieldValueCollection CustomFieldValues
        {
            get
            {
                var sequence = Sequence as Sequence;
                ICustomFieldCollection fields = sequence != null ? sequence.InjectionCustomFields : s_NoFields;
                // Rebuilt on first use, or when the sequence's field list is a different object
                // than last time, such as after a move to another sequence. Values held for the
                // old fields are then dropped.
                if (m_CustomFieldValues == null || m_ValueFields != fields)
                {
                    m_ValueFields = fields;
                    m_CustomFieldValues = new CustomFieldValueList(fields);
                }
                return m_CustomFieldValues;
            }
        }

        /// <summary>The instrument method of the sequence that the injection names.</summary>
        public IInstrumentMethod InstrumentMethod
        {
            get { return Sequence == null ? null : Named(Sequence.InstrumentMethods, InstrumentMethodName.Value); }
        }

        public IProcessingMethod ProcessingMethod
        {
            get { return Sequence == null ? null : Named(Sequence.ProcessingMethods, ProcessingMethodName.Value); }
        }

        public bool SingleInjectionLocked { get; set; }
        public ITransactionLogEntry SingleInjectionLockLogEntry { get; set; }

        private static T Named<T>(IDictionary<string, T> items, string name) where T : class
        {
            T item;
            // Null when no name is set or no child has that name; the lookup ignores case through
            // ChildrenByName.
            return name != null && items.TryGetValue(name, out item) ? item : null;
        }

        /// <summary>
        /// Takes the sequence's defaults: the instrument method and processing method of its first injection
        /// (when the sequence holds one) and the inject volume type of its table; with adjustValue also the
        /// volume's default value.
        /// </summary>
        public void ApplySampleParentDefaults(ISampleParent sampleParent, bool adjustValue)
        {
            var sequence = sampleParent as ISequence;
            if (sequence == null)
            {
                return;
            }
            // The first injection other than this one gives the defaults, so an injection already
            // in the sequence never copies from itself. With no other injection nothing changes.
            IInjection first = sequence.Injections.FirstOrDefault(injection => injection != this);
            if (first == null)
            {
                return;
            }
            InstrumentMethodName.Value = first.InstrumentMethodName.Value;
            ProcessingMethodName.Value = first.ProcessingMethodName.Value;
            var volumeType = first.InjectVolume.TorrerixType as ITypeNumeric;
            if (volumeType != null)
            {
                ((IUpdatableType)InjectVolume.TorrerixType).Update(volumeType);
                if (adjustValue)
                {
                    InjectVolume.Value = volumeType.Default;
                }
            }
        }
    }

    public partial class InstrumentMethod : VaultItem, IInstrumentMethod
    {
        /// <summary>A new method without name or script (what a reader fills).</summary>
        public InstrumentMethod() : this(string.Empty) { }

        public InstrumentMethod(string name) : this(null, NewRecord(ItemTypeId.InstrumentMethod, name)) { }

        /// <summary>A new method with <paramref name="method"/> as its script, for the instrument at <paramref name="instrumentUri"/>.</summary>
        public InstrumentMethod(string name, string title, Uri instrumentUri, IMethod method) : this(name)
        {
            Title = title;
            InstrumentUri = instrumentUri;
            Method = method;
            string server;
            string instrument;
            // Server and Instrument stay unset when the URI names no instrument.
            if (instrumentUri != null && TryGetInstrumentNames(instrumentUri, out server, out instrument))
            {
                Server = server;
                Instrument = instrument;
            }
        }

        internal InstrumentMethod(IVaultContainer parent, DataItemRecord record) : base(parent, record)
        {
            Title = string.Empty;
            // A method read from the vault starts from a new instrument method made by the
            // factory, with null as its first argument.
            Method = Mivotor.Torrerix.InstrumentMethod.Implementation.MethodFactory.CreateMethod(null, MethodType.InstrumentMethod);
        }

        public IMethod Method { get; private set; }

        public bool IsCm6Method
        {
            get { return false; }
        }

        public string Title { get; set; }
        public string Instrument { get; set; }
        public string Server { get; set; }
        public Uri InstrumentUri { get; set; }

        /// <summary>The server and instrument an instrument URI ("instrument://server/name") names.</summary>
        private static bool TryGetInstrumentNames(Uri uri, out string server, out string instrument)
        {
            server = uri.Host;
            instrument = Uri.UnescapeDataString(uri.AbsolutePath.Trim('/'));
            return !string.IsNullOrEmpty(instrument);
        }
    }

    public partial class ProcessingMethod : VaultItem, IProcessingMethod
    {
        public ProcessingMethod(string name) : this(null, NewRecord(ItemTypeId.ProcessingMethod, name)) { }

        internal ProcessingMethod(IVaultContainer parent, DataItemRecord record) : base(parent, record)
        {
            Title = new StringValue(new TypeString(1024, string.Empty, new DiscreteValueCollection<string>()));
            Components = new PeakIdentificationList(this);
            DisplaySettings = string.Empty;
        }

        public IStringValue Title { get; private set; }
        public IComponentList Components { get; private set; }

        public string DisplaySettings { get; set; }
    }

    public partial class ReportDefinition : VaultItem, IReportDefinition
    {
        public ReportDefinition(string name) : this(null, NewRecord(ItemTypeId.ReportDefinition, name)) { }

        internal ReportDefinition(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    public partial class ElectronicReport : VaultItem, IElectronicReport
    {
        public ElectronicReport(string name) : this(null, NewRecord(ItemTypeId.ElectronicReport, name)) { }

        internal ElectronicReport(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }
}
