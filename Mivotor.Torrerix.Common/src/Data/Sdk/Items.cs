using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Notifications;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

// The data items the public SDK wraps (sequences, injections, methods, eWorkflows, folders): what they hold
// beside their name, their signatures and log entries. A new item ("new Sequence(name)") lives in memory
// until a container stores it (IItemContainer.Store); items read from a vault are the same classes.
namespace Mivotor.Torrerix.Data
{
    public enum SignatureStatus
    {
        None, AllSignaturesValid, ItemIntegrityViolated, SignatureIntegrityViolated, RevokedSignatureFound,
        ExpiredSignatureFound, InvalidUserFound,
    }

    public enum AcquisitionApprovalStatus
    {
        NoRequestPending, NotApproved, Approved, DefaultApproved, OperationFailed,
    }

    /// <summary>The kind of an injection (stored as its number in the injection's Type value).</summary>
    public enum SampleType
    {
        Sample, UnknownAutoName, UnknownUserName, Standard, System, Zero, Cal, ShutOff,
    }

    /// <summary>The state of an injection's run (stored as its number in the injection's Status value).</summary>
    public enum InjectionStatus
    {
        Unknown, Progress, Success, Error, Paused, Canceled,
    }

    /// <summary>The run state of an eWorkflow (None .. Aborted) and its release state (InDevelopment .. Retired).</summary>
    public enum ProcedureState
    {
        None, Processing, Completed, Aborted, InDevelopment, ReadyForUse, Approved, Retired,
    }

    /// <summary>Who changed a data vault, where and when, with the comment of the change.</summary>
    public interface ITransactionLogEntry
    {
        string DataSourceName { get; }
        string ClientComputer { get; }
        DateTimeOffset StartTime { get; }
        string Comment { get; }
        IIdentity User { get; }
    }

    public interface IElectronicSignature
    {
        SignatureStatus Status { get; }
        ITransactionLogEntry SubmitLogEntry { get; }
        ITransactionLogEntry ReviewLogEntry { get; }
        ITransactionLogEntry ApproveLogEntry { get; }

        /// <summary>The faults found in the signatures; none when all are valid or the item is unsigned.</summary>
        IEnumerable<Exception> Verify();
    }

    public interface ISignableItem : IDataItem
    {
        IElectronicSignature ElectronicSignature { get; }
    }

    public interface ILockableItem : IDataItem
    {
        new bool Locked { get; set; }
    }

    public interface ISequenceDefinitionItem : IDataItem
    {
        string PreferredChannel { get; set; }
        SignatureStatus DesignatedSignatureStates { get; set; }
    }

    /// <summary>An item that injections take their defaults from (a sequence).</summary>
    public interface ISampleParent : IDataItem
    {
    }

    /// <summary>The columns of an injection table by name; null for a column the table does not have.</summary>
    public interface IInjectionFields
    {
        ICustomField this[string name] { get; }
    }

    public interface IInjectionList : IList<IInjection>
    {
        ICustomFieldCollection CustomFields { get; }
        IInjectionFields Fields { get; }
    }

    public partial interface ISequence : ISignableItem, ILockableItem, ISequenceDefinitionItem, ISampleParent
    {
        string Title { get; set; }
        string Instrument { get; set; }
        string Server { get; set; }
        string TableLayout { get; }
        string PreferredReportDefinitionName { get; set; }
        AcquisitionApprovalStatus AcquisitionApproval { get; }
        ICustomFieldCollection CustomFields { get; }
        ICustomFieldValueCollection CustomFieldValues { get; }
        NotificationSettings NotificationSettings { get; }
        IProcedure OriginalProcedure { get; }
        IList<IElectronicReport> ElectronicReports { get; }
        IDictionary<string, IReportDefinition> ReportDefinitions { get; }
        IDictionary<string, IInstrumentMethod> InstrumentMethods { get; }
        IDictionary<string, IProcessingMethod> ProcessingMethods { get; }
    }

    public partial interface IInjection : IParentItem
    {
        ISequence Sequence { get; }
        INumericValue Type { get; }
        INumericValue Status { get; }
        IDateTimeOffsetValue InjectTime { get; }
        IStringValue Guid { get; }
        IStringValue Identification { get; }
        IStringValue ReplicateId { get; }
        IStringValue SpikeGroup { get; }
        IStringValue Category { get; }
        IStringValue Comment { get; }
        IStringValue ConcentrationLevel { get; }
        IStringValue Position { get; }
        INumericValue InjectVolume { get; }
        INumericValue DilutionFactor { get; }
        INumericValue IstdAmount { get; }
        INumericValue Weight { get; }
        IStringValue InstrumentMethodName { get; }
        IStringValue ProcessingMethodName { get; }
        IInstrumentMethod InstrumentMethod { get; }
        IProcessingMethod ProcessingMethod { get; }
        ICustomFieldValueCollection CustomFieldValues { get; }
        bool SingleInjectionLocked { get; }
        ITransactionLogEntry SingleInjectionLockLogEntry { get; }
    }

    /// <summary>The settings of a new sequence that an eWorkflow creates with a single injection.</summary>
    public interface ISingleInjection
    {
        bool AppendToExistingSequence { get; }
        bool IncludeBracketBlock { get; }
        bool IncludeFooterBlock { get; }
        bool IncludeHeaderBlock { get; }
        bool PreserveLayout { get; }
    }

    /// <summary>An injection of an eWorkflow's sequence layout: it stands for as many injections as it names.</summary>
    public interface IProcedureSample : IInjection
    {
        INumericValue NumberOfInjections { get; }

        /// <summary>The instrument whose injections take these values (an eWorkflow's default values); null for a layout's injection.</summary>
        Uri InstrumentUri { get; }
    }

    public interface IProcedureSampleList : IList<IProcedureSample>
    {
        ICustomFieldCollection CustomFields { get; }
    }

    /// <summary>How an eWorkflow lays out the injections of the sequences it creates.</summary>
    public interface ISequenceLayout : IParentItem
    {
        string TableLayout { get; }
        bool UseBracketBeforeSequenceFooter { get; }
        bool UseBracketAfterSequenceHeader { get; }
        int MaxSamplesPerBracket { get; }
        int MaxBrackets { get; }
        int NumberOfAlternatingBrackets { get; }
        IProcedureSampleList Samples { get; }
    }

    /// <summary>An instrument an eWorkflow may run on.</summary>
    public sealed class AssociatedInstrument
    {
        public AssociatedInstrument(string instrumentServerName, string instrumentName)
        {
            InstrumentServerName = instrumentServerName;
            InstrumentName = instrumentName;
        }

        public string InstrumentServerName { get; private set; }
        public string InstrumentName { get; private set; }
    }

    /// <summary>An instrument method an eWorkflow's sequences take.</summary>
    public sealed class AssociatedInstrumentMethod
    {
        public AssociatedInstrumentMethod(IInstrumentMethod method)
        {
            Method = method;
        }

        public IInstrumentMethod Method { get; private set; }
    }

    /// <summary>What an eWorkflow puts into the sequences it creates.</summary>
    public interface ISequenceDefinition : IParentItem
    {
        ICustomFieldCollection CustomFields { get; }
        ICustomFieldValueCollection CustomFieldValues { get; }
        ISequenceLayout Layout { get; }
        NotificationSettings NotificationSettings { get; }
        string PreferredReportDefinition { get; }
        ISingleInjection SingleInjection { get; }
        IList<AssociatedInstrumentMethod> AssociatedInstrumentMethods { get; }
        IList<AssociatedInstrument> AssociatedInstruments { get; }
        string SequenceLocation { get; }
        string SequenceName { get; }
    }

    public partial interface IProcedure : ILockableItem
    {
        ISequenceDefinition SequenceDefinition { get; }
        string Description { get; set; }
        bool ShowDescriptionAtLaunch { get; set; }
        ProcedureState State { get; set; }
        IStringValue Type { get; }
        IList<string> Tags { get; }

        /// <summary>Per instrument (by URI) the injection values a new sequence starts with; may be null.</summary>
        IList<IProcedureSample> AssignDefaultValues { get; }
    }

    public partial interface IProcessingMethod
    {
        IStringValue Title { get; }
        IComponentList Components { get; }
    }

    public partial interface IInstrumentMethod
    {
        /// <summary>The method's script (its stages and steps on the instrument's symbols).</summary>
        IMethod Method { get; }

        /// <summary>True for a method of the former product generation, which has no script here.</summary>
        bool IsCm6Method { get; }

        string Title { get; set; }
        string Instrument { get; set; }
        string Server { get; set; }
        Uri InstrumentUri { get; set; }
    }

    /// <summary>A file kept in a data vault (a copy, or a shortcut to the file's path).</summary>
    public interface IAssociatedFile : IDataItem
    {
        string ShortcutPath { get; }

        /// <summary>What the file is about.</summary>
        string Comment { get; set; }

        /// <summary>Copies the file below <paramref name="parent"/>; a shortcut is copied as the file it names when resolveShortcut.</summary>
        IAssociatedFile CopyTo(IParentItem parent, string name, bool resolveShortcut, bool overwrite);

        /// <summary>Writes the file's content to <paramref name="path"/>.</summary>
        void Create(string path);

        byte[] GetData();

        void SetData(string filePath);
    }

    /// <summary>An entry of an item's own audit trail (its history of changes).</summary>
    public interface IItemAuditTrailEntry
    {
        int Number { get; }
        ITransactionLogEntry TransactionLogEntry { get; }
        ItemOperation Operation { get; }
        string Description { get; }
        /// <summary>The item interface of the item the entry tells of.</summary>
        Type ItemType { get; }
        string RelativePath { get; }
    }

    /// <summary>Where an item was moved from, when it is read from its old place.</summary>
    public interface IRedirectInfo
    {
        Uri RedirectUrl { get; }
        Uri OriginalUrl { get; }
        IIdentity User { get; }
        Version OriginalDataVaultSchemaVersion { get; }
    }

    /// <summary>
    /// A change log entry made now on this computer by the user logged on, with the comment set for the
    /// current transaction.
    /// </summary>
    public sealed class TransactionLogEntry : ITransactionLogEntry
    {
        public TransactionLogEntry(string dataSourceName, IIdentity user)
            : this(dataSourceName, user, TransactionHelper.GetTransactionComment(Transaction.Current))
        {
        }

        public TransactionLogEntry(string dataSourceName, IIdentity user, string comment)
        {
            DataSourceName = dataSourceName;
            ClientComputer = Environment.MachineName;
            StartTime = DateTimeOffset.Now;
            Comment = comment;
            User = user;
        }

        public string DataSourceName { get; private set; }
        public string ClientComputer { get; private set; }
        public DateTimeOffset StartTime { get; private set; }
        public string Comment { get; private set; }
        public IIdentity User { get; private set; }
    }

    /// <summary>The signature of an item nobody has signed: no log entries and nothing to verify.</summary>
    public sealed class UnsignedSignature : IElectronicSignature
    {
        public SignatureStatus Status
        {
            get { return SignatureStatus.None; }
        }

        public ITransactionLogEntry SubmitLogEntry
        {
            get { return null; }
        }

        public ITransactionLogEntry ReviewLogEntry
        {
            get { return null; }
        }

        public ITransactionLogEntry ApproveLogEntry
        {
            get { return null; }
        }

        public IEnumerable<Exception> Verify()
        {
            return Enumerable.Empty<Exception>();
        }
    }
}
