using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Data
{
    /// <summary>SDK enumeration AcquisitionApprovalStatus.</summary>
    public enum AcquisitionApprovalStatus
    {
        Approved,
        DefaultApproved,
        Failed,
        NoRequestPending,
        NotApproved,
        Requested
    }

    /// <summary>SDK enumeration CmbxContainerFormat.</summary>
    public enum CmbxContainerFormat
    {
        Cmbx1,
        Cmbx2
    }

    /// <summary>SDK enumeration CmbxExportOptions (flags: ExportEngine tests them with HasFlag).</summary>
    [global::System.Flags]
    public enum CmbxExportOptions
    {
        None = 0,
        DeleteExportedItemAfter = 1
    }

    /// <summary>SDK enumeration CopyOptions.</summary>
    public enum CopyOptions
    {
        AllVersions,
        DoNotOverwrite,
        Overwrite
    }

    /// <summary>Raised by the SDK: DataException.</summary>
    [Serializable]
    public class DataException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public DataException() { }
        public DataException(string message) : base(message) { }
        public DataException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>SDK enumeration DataVaultType.</summary>
    public enum DataVaultType
    {
        Torrerix7,
        Legacy
    }

    /// <summary>SDK enumeration DisposeReason.</summary>
    public enum DisposeReason
    {
        AppDomainUnload,
        Disposed,
        Timeout,
        Unloaded
    }

    /// <summary>SDK interface IAssociatedFile.</summary>
    public interface IAssociatedFile : IDataItem
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem CopyTo(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IParentItem parent, string name, bool resolveShortcut);
        void Create(string path);
        byte[] GetData();
        void SetData(string filePath);
        string ShortcutPath { get; }
    }

    /// <summary>SDK interface IAuditTrail.</summary>
    public interface IAuditTrail : IDataItem
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.AuditLevel HighestSeverity { get; }
        string Instrument { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IAuditTrailMessage> Messages { get; }
        global::System.DateTimeOffset StartDateTime { get; }
    }

    /// <summary>SDK interface ICell.</summary>
    public interface ICell
    {
        /// <summary>Gets the text that is displayed for this cell within a report.</summary>
        string Text { get; }
        /// <summary>Gets or sets the value of this cell.</summary>
        object Value { get; set; }
        /// <summary>Gets the Excel or Torrerix forumula stored in the cell.</summary>
        string Formula { get; }
        /// <summary>Gets the FormulaType of the formula stored in the cell.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.ProcessingMethods.ReportSheets.FormulaType FormulaType { get; }
        /// <summary>Gets the ValueType of the value stored in the cell.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ValueType ValueType { get; }
        /// <summary>Gets the cell address of the cell.</summary>
        string Address { get; }
    }

    /// <summary>SDK interface IChromatogram.</summary>
    public interface IChromatogram : IDataItem
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection Injection { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.ISignalMetadata Metadata { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.Collections.IDataPointList DataPoints { get; }
        /// <summary>Export chromatogram to file.</summary>
        void ExportRawData(string fileName);
    }

    /// <summary>SDK interface IComponent.</summary>
    public interface IComponent
    {
        global::System.Guid Id { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Channel { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Comment { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Name { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IRetentionTimeSettings RetentionTimeSettings { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection CustomFields { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IConcentrationLevelCollection ConcentrationLevels { get; }
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IDataItem.</summary>
    public interface IDataItem
    {
        /// <summary>Flag that this item is locked for transaction, so it is not allowed to move/copy/delete by other items.</summary>
        bool IsInTransaction { get; }
        /// <summary>Gets information about this item's relocation from an earlier data vault.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IRedirectInfo RedirectInfo { get; }
        /// <summary>Returns the audit trail entries associated with this data item.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IItemAuditTrailEntry> ItemAuditTrail { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault DataVault { get; }
        void MoveTo(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IParentItem parent);
        void Reload();
        /// <summary>Returns the creation log entry associated with this data item.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry Creation { get; }
        /// <summary>Returns the latest update log entry associated with this data item.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry LastUpdate { get; }
        /// <summary>Deletes the item.</summary>
        void Delete();
        /// <summary>Gets a value indicating whether the data item is deleted.</summary>
        bool IsDeleted { get; }
        /// <summary>Copies the item to another item entity.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem CopyTo(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IParentItem parent, global::Brimerel.Torrerix.Sdk.Interfaces.Data.CopyOptions copyOptions);
        /// <summary>Copies the item to another item entity.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem CopyTo(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IParentItem parent, string name, global::Brimerel.Torrerix.Sdk.Interfaces.Data.CopyOptions copyOptions);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IParentItem Parent { get; }
        /// <summary>Gets/Sets the name of a Torrerix object.</summary>
        string Name { get; set; }
        /// <summary>Gets the url of the Torrerix data item.</summary>
        global::System.Uri Url { get; }
        /// <summary>Gets the id of the Torrerix object.</summary>
        global::System.Guid Id { get; }
        /// <summary>Checks wether the data item or one of its parents are read-only.</summary>
        bool IsReadOnly { get; }
        event global::System.EventHandler<global::Brimerel.Torrerix.Sdk.Interfaces.Data.DisposeEventArgs> DataDisposing;
        event global::System.EventHandler<global::Brimerel.Torrerix.Sdk.Interfaces.Data.DisposeEventArgs> DataDisposed;
        /// <summary>Check if item has the specified privilege.</summary>
        bool HasPrivilege(string privilegeId);
        /// <summary>Check if item has the specified privilege.</summary>
        void CheckPrivilege(string privilegeId);
        /// <summary>Checks if the user has access to the item.</summary>
        void CheckAccess();
        bool HasAccess();
        void Dispose();
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IDataPresentationLayout.</summary>
    public interface IDataPresentationLayout : IDataItem
    {
    }

    /// <summary>SDK interface IDataVault.</summary>
    public interface IDataVault : IParentItem
    {
        bool IsConnected { get; }
        string DatabaseProductName { get; }
        string DatabaseProductVersion { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IFieldDefinitionCollection GlobalCustomFields { get; }
        bool IsControllerVault { get; }
        bool IsItemAuditTrailEnabled { get; }
        global::System.Version PresentSchemaVersion { get; }
        global::System.Version RecentSchemaVersion { get; }
        void Unmount();
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow> GetWorkflows(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument> instruments);
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow> Workflows { get; }
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow workflow, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVaultServer Server { get; }
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISpectraLibrary spectraLibrary, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAuditTrail instrumentAuditTrail, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout layout, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile file, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport electronicReport, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionQuery injectionQuery, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod instrumentMethod, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IProcessingMethod processingMethod, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder folder, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
    }

    /// <summary>SDK interface IDataVaultServer.</summary>
    public interface IDataVaultServer : IParentItem
    {
        global::System.Collections.Generic.IEnumerable<string> AlternativeNames { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault> DataVaults { get; }
        bool IsLocalHost { get; }
        string OrgUnit { get; }
    }

    /// <summary>SDK interface IElectronicReport.</summary>
    public interface IElectronicReport : IDataItem
    {
        void Print(global::System.Drawing.Printing.PrinterSettings printerSettings);
        void ExportToPdf(string fileName);
    }

    /// <summary>SDK interface IElectronicReportCreationResult.</summary>
    public interface IElectronicReportCreationResult
    {
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem> CreationInfo { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport ElectronicReport { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem> InfoItems { get; }
        bool Successful { get; }
    }

    /// <summary>SDK interface IElectronicSignature.</summary>
    public interface IElectronicSignature
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.SignatureStatus Status { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry SubmitLogEntry { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry ReviewLogEntry { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry ApproveLogEntry { get; }
        global::System.Collections.Generic.IEnumerable<global::System.Exception> Verify();
    }

    /// <summary>SDK interface IExportEngine.</summary>
    public interface IExportEngine
    {
        global::System.Threading.Tasks.Task ExportToCmbxAsync(global::System.Collections.Generic.IEnumerable<global::System.Uri> exportItems, string targetFile, string description, global::Brimerel.Torrerix.Sdk.Interfaces.Data.CmbxExportOptions exportOptions, global::Brimerel.Torrerix.Sdk.Interfaces.Data.CmbxContainerFormat containerFormat, global::System.IProgress<double> progress, global::System.Threading.CancellationToken cancellationToken);
    }

    /// <summary>SDK interface IExportReportResult.</summary>
    public interface IExportReportResult
    {
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem> ExportInfo { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem> InfoItems { get; }
        bool Successful { get; }
    }

    /// <summary>SDK interface IFolder.</summary>
    public interface IFolder : IParentItem
    {
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISpectraLibrary spectraLibrary, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAuditTrail instrumentAuditTrail, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout layout, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile file, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport electronicReport, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionQuery injectionQuery, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod instrumentMethod, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IProcessingMethod processingMethod, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder folder, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
    }

    /// <summary>SDK interface IImportEngine.</summary>
    public interface IImportEngine
    {
        /// <summary>Imports a backup file.</summary>
        global::System.Threading.Tasks.Task ImportCmbxAsync(global::System.Uri destinationUrl, global::System.IO.FileInfo fileToImport, bool overwriteExisting, global::System.IProgress<double> progress, global::System.Threading.CancellationToken cancellationToken);
        /// <summary>Imports a non Torrerix file into a Torrerix system.</summary>
        global::System.Threading.Tasks.Task<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IImportResult> ImportNonTorrerixDataAsync(global::System.Uri destinationUrl, global::System.IO.FileInfo fileToImport, string preferredSequenceName, string methodFolder, string eWorkflowType, string eWorkflowTags);
        /// <summary>Imports a non Torrerix file into a Torrerix system.</summary>
        global::System.Threading.Tasks.Task<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IImportResult> ImportNonTorrerixDataAsync(global::System.Uri destinationUrl, global::System.IO.FileInfo fileToImport, string preferredSequenceName);
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IImporterInfo> GetSupportedImporters();
    }

    /// <summary>SDK interface IImporterInfo.</summary>
    public interface IImporterInfo
    {
        string Name { get; }
        global::System.Collections.Generic.IEnumerable<string> SupportedExtensions { get; }
    }

    /// <summary>SDK interface IImportResult.</summary>
    public interface IImportResult
    {
        global::System.Collections.Generic.IEnumerable<string> Infos { get; }
        global::System.Collections.Generic.IEnumerable<string> Warnings { get; }
        global::System.Collections.Generic.IEnumerable<string> Errors { get; }
    }

    /// <summary>SDK interface IInjection.</summary>
    public interface IInjection : IParentItem
    {
        /// <summary>Gets the field definition by short name.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition GetFieldDefinition(string shortName);
        global::System.Collections.Generic.IEnumerable<string> GetAvailableChannelNames(bool evaluationChannelsOnly, bool onlyMs);
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection CustomFields { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue InjectionVolume { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue DilutionFactor { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue IstdAmount { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue Weight { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.InjectionType InjectionType { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.InjectionStatus Status { get; set; }
        global::System.DateTimeOffset? InjectTime { get; }
        string Guid { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Identification { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue ReplicateId { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue SpikeGroup { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Category { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Comment { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue ConcentrationLevel { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Position { get; set; }
        bool IsLocked { get; }
        /// <summary>Locks only this injection, passed as a one-element array, on its own sequence.</summary>
        bool Lock(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionLockContext context);
        bool Unlock(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionLockContext context);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod InstrumentMethod { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue InstrumentMethodName { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IProcessingMethod ProcessingMethod { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue ProcessingMethodName { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISignal> Signals { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISpectralField> SpectralFields { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IMsRawItem> MsRawItems { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry LockLogEntry { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAuditTrail AuditTrail { get; }
        void ApplySequenceDefaults(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence seq);
        void ApplySequenceDefaults(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence seq, bool adjustValue);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext context);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula);
        /// <summary>Evaluates with only the injection as context, so channel, chromatogram, peak and component stay null.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization parserLocalization);
        /// <summary>Evaluates a formula against the channel, peak and component that the context names.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext context, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization parserLocalization);
    }

    /// <summary>SDK interface IInjectionLockContext.</summary>
    public interface IInjectionLockContext
    {
        string Comment { get; }
    }

    /// <summary>SDK interface IInjectionQuery.</summary>
    public interface IInjectionQuery : IParentItem
    {
        global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile> AssociatedFiles { get; }
        global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout> DataPresentationLayouts { get; }
        global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate> ReportTemplates { get; }
        /// <summary>Executes this instance on the data vault it is stored in.</summary>
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> Execute();
        /// <summary>Executes this instance on the given data vault dataVault.</summary>
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> Execute(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault dataVault);
        /// <summary>Gets or sets the value whether to use detector recorded light or set fixed using DefaultChannel</summary>
        string DefaultChannel { get; set; }
        /// <summary>Gets or sets the IDataPresentationLayout to use as standard view when associated injections are viewed on t...</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout DefaultDataPresentationLayout { get; set; }
        /// <summary>Gets or sets the default name of the IDataPresentationLayout to use as standard view when associated inject...</summary>
        string DefaultDataPresentationLayoutName { get; set; }
        /// <summary>Gets or sets the IReportTemplate to use for report creation when associated injections are viewed on this i...</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate DefaultReportTemplate { get; set; }
        /// <summary>Gets or sets the default name of the IReportTemplate to use for report creation when associated injections...</summary>
        string DefaultReportTemplateName { get; set; }
    }

    /// <summary>SDK interface IInstrumentMethod.</summary>
    public interface IInstrumentMethod : IDataItem
    {
        string Description { get; set; }
        /// <summary>Gets or sets the name of the instrument.</summary>
        string Instrument { get; set; }
        /// <summary>Gets or sets the server of the instrument.</summary>
        string Server { get; set; }
        /// <summary>Gets or sets the instrument's uri.</summary>
        global::System.Uri InstrumentUri { get; set; }
        /// <summary>Gets the script.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.IScript Script { get; }
        /// <summary>Gets the plug in data.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodData.IPlugInData PlugInData { get; }
        global::System.IAsyncResult BeginUpdateInstrumentSymbols(global::System.AsyncCallback callback, object state);
        bool EndUpdateInstrumentSymbols(global::System.IAsyncResult asyncResult);
        /// <summary>Gets the connected instrument.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument ConnectedInstrument { get; }
        /// <summary>Writes the instrument method XML data to the given stream.</summary>
        void WriteTo(global::System.IO.Stream stream);
        /// <summary>Writes the instrument method XML data to the given xmlWriter.</summary>
        void WriteTo(global::System.Xml.XmlWriter xmlWriter);
        /// <summary>Writes the instrument method text report.</summary>
        void WriteTextReportTo(global::System.IO.TextWriter writer, global::Brimerel.Torrerix.Sdk.Interfaces.Data.TextReportSettings reportSettings, global::Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodTextReportSettings instrumentMethodReportSettings);
    }

    /// <summary>SDK interface IItemAuditTrailEntry.</summary>
    public interface IItemAuditTrailEntry
    {
        int Number { get; }
        /// <summary>Gets information about the transaction in the transaction log.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ITransactionLogEntry TransactionLogEntry { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ItemOperation Operation { get; }
        string Description { get; }
        global::System.Type ItemType { get; }
        string RelativePath { get; }
    }

    /// <summary>SDK interface IItemFactory.</summary>
    public interface IItemFactory
    {
        global::System.Collections.Generic.IDictionary<global::System.Type, int> GetItemCounts();
        void Flush();
        /// <summary>Creates a new IAssociatedFile.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile CreateAssociatedFile(string name, global::System.IO.FileInfo fileInfo, bool shortcut);
        /// <summary>Creates a new IAssociatedFile and registers it on the given parent>.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile CreateAssociatedFile(string name, global::System.IO.FileInfo fileInfo, bool shortcut, global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence parent);
        /// <summary>Gets the IDataVaultServer with the given name</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVaultServer GetServer(string name);
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVaultServer> DataVaultServers { get; }
        /// <summary>Gets the item at the passed URL if it exists.</summary>
        bool TryGetItem(global::System.Uri address, out global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem item);
        /// <summary>Gets the item at the passed URL (converted to the Type of T) if it exists and is instance of T.</summary>
        bool TryGetItem<T>(global::System.Uri address, out T item) where T : class, IDataItem;
        /// <summary>Creates a new IInjection without a parent.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection CreateInjection(string injectionName);
        /// <summary>Creates a new IInjection with parent.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection CreateInjection(string injectionName, global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence parent);
        /// <summary>Creates a new IInjectionLockContext.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionLockContext CreateInjectionLockContext(global::System.String comment);
        /// <summary>Creates a new ISequence without parent.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence CreateSequence(string sequenceName);
        /// <summary>Creates a new ISequence and registers it on the given IFolder.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence CreateSequence(string sequenceName, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder parent);
        /// <summary>Creates a new ISequence and registers it on the given IDataVault.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence CreateSequence(string sequenceName, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault parent);
        /// <summary>Creates a new IFolder.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder CreateFolder(string folderName);
        /// <summary>Creates a new IFolder and registers it on the given IFolder.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder CreateFolder(string folderName, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder parent);
        /// <summary>Creates a new IFolder and registers it on the given IDataVault.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder CreateFolder(string folderName, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault parent);
        /// <summary>Tries to create or update a sequence from a work list ('*.ssl') file into the referenced data vault or folder.</summary>
        bool TryUpdateOrCreateSequenceFromWorklist(global::System.IO.FileInfo worklistFile, out global::System.Uri sequenceUrl, out string creationResult);
        /// <summary>Create or update a sequence from the given worklist file into the referenced data vault or folder.</summary>
        bool TryUpdateOrCreateSequenceFromWorklist(global::System.IO.FileInfo worklistFile, out global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence seq, out string creationResult);
        /// <summary>Create or update a sequence from the given stream into the referenced data vault or folder.</summary>
        bool TryUpdateOrCreateSequenceFromWorklist(global::System.IO.Stream worklistStream, out global::System.Uri sequenceUrl, out global::System.String creationResult);
        /// <summary>Create or update a sequence from the given stream into the referenced data vault or folder.</summary>
        bool TryUpdateOrCreateSequenceFromWorklist(global::System.IO.Stream worklistFile, out global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence seq, out string creationResult);
        /// <summary>Create a IEvaluationContext specified by the given channelName.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext CreateEvaluationContext(string channelName);
        /// <summary>Create a IEvaluationContext specified by the given channelName and peakName.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext CreateEvaluationContext(string channelName, string peakName);
        /// <summary>Create a IEvaluationContext specified by the given channelName and peakIndex.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext CreateEvaluationContext(string channelName, int peakIndex);
        /// <summary>Create a ISequenceCreationContext.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceCreationContext CreateWorkflowRunContext();
        /// <summary>Create a new IInstrumentMethod implicitly registers it at the referenced IInstrument.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod CreateInstrumentMethod(string name, global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument, global::Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.ScriptType scriptType);
        /// <summary>Reads an IInstrumentMethod from an XmlReader.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod ReadInstrumentMethodFrom(global::System.Xml.XmlReader reader);
        /// <summary>Reads an IInstrumentMethod from an Stream.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod ReadInstrumentMethodFrom(global::System.IO.Stream stream);
        /// <summary>Creates a new IInjectionQuery</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionQuery CreateQuery(string name, string quickSearch, string computedQuery, bool cultureInvariant);
        /// <summary>Creates a new IInjectionQuery and registers in given folder</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionQuery CreateQuery(string name, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder folder, string quickSearch, string computedQuery, bool cultureInvariant);
        /// <summary>Creates a new IInjectionQuery and registers in given data vault.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionQuery CreateQuery(string name, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault dataVault, string quickSearch, string computedQuery, bool cultureInvariant);
        /// <summary>Create a new ISequenceReadyResultItem</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceReadyResultItem CreateSequenceReadyResultItem(global::Brimerel.Torrerix.Sdk.Interfaces.Data.SequenceReadyResultLevel level, string message, global::System.Uri sourceUrl);
    }

    /// <summary>SDK interface ILibrarySpectrum.</summary>
    public interface ILibrarySpectrum : IDataItem, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IDataPoint>
    {
        /// <summary>Gets or sets the title of the library spectrum.</summary>
        string Title { get; set; }
        string DetectorDevice { get; }
        double StepMax { get; }
        double StepMin { get; }
        string TimeUnit { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IMetadataItem> AdditionalMetadata { get; }
        string Comment { get; }
        double? IntegrationTime { get; }
        double? ReferenceBandwidth { get; }
        double? ReferenceScanAxisValue { get; }
        double RetentionTime { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IAxis ScanAxis { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IAxis SignalAxis { get; }
        /// <summary>Gets the count of IDataPoint elements in the list.</summary>
        int Count { get; }
        /// <summary>Returns the index of the element with the smallest x value that is larger or equal than the given x value.</summary>
        int IndexAtOrAfter(double x);
        /// <summary>Returns the index of the element with the largest x value that is less or equal than the given x value.</summary>
        int IndexAtOrBefore(double x);
        /// <summary>Gets the element at the specified index.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IDataPoint this[int index] { get; }
    }

    /// <summary>SDK interface ILogItem.</summary>
    public interface ILogItem
    {
        string Message { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.LogLevel Level { get; }
    }

    /// <summary>SDK interface IMassSpectrum.</summary>
    public interface IMassSpectrum
    {
        /// <summary>Returns the intensity value of the most abundant signal for the spectrum.</summary>
        double BasePeakIntensity { get; }
        /// <summary>Returns the m/z-value with maximum intensity for the spectrum.</summary>
        double BasePeakMass { get; }
        /// <summary>Returns retention time of the spectrum.</summary>
        double RetentionTime { get; }
        /// <summary>Returns the scan filter text if available, returns null otherwise.</summary>
        string Filter { get; }
        /// <summary>Returns whether the spectrum is a centroid spectrum.</summary>
        bool IsCentroid { get; }
        /// <summary>Returns the scan number of the spectrum.</summary>
        int ScanNumber { get; }
        /// <summary>Returns data points of the spectrum in a collection based at zero index.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.Collections.IDataPointList DataPoints { get; }
    }

    /// <summary>SDK interface IMsFileHeader.</summary>
    public interface IMsFileHeader
    {
        bool HasMsDetector { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<string> AutoFilters { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<double> RetentionTimes { get; }
        int FirstSpectrum { get; }
        int LastSpectrum { get; }
        double StartTime { get; }
        double EndTime { get; }
        double LowMass { get; }
        double HighMass { get; }
        double MassResolution { get; }
        double ExpectedRuntime { get; }
        double MaxIntegratedIntensity { get; }
        int MaxIntensity { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.MsToleranceUnits ToleranceUnit { get; }
        string Name { get; }
        string Model { get; }
        string SerialNumber { get; }
        string SoftwareVersion { get; }
        string HardwareVersion { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Common.Collections.IReadOnlyList<string> ChannelLabels { get; }
    }

    /// <summary>SDK interface IMsRawItem.</summary>
    public interface IMsRawItem : IDataItem
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IMsRawMetadata Metadata { get; }
        global::System.Threading.Tasks.Task<string> RetrieveFilePathAsync();
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IMsFileHeader FileHeader { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IMassSpectrum GetSpectrum(int scanNumber);
        void WriteBinaryDataTo(global::System.IO.BinaryWriter writer);
    }

    /// <summary>SDK enumeration InjectionStatus.</summary>
    public enum InjectionStatus
    {
        Aborted,
        Canceled,
        Error,
        Finished,
        Idle,
        InProgress,
        Paused,
        Running,
        Success,
        Unknown,
        WaitingInQueue
    }

    /// <summary>SDK enumeration InjectionType.</summary>
    public enum InjectionType
    {
        Autozero,
        Calibration,
        Sample,
        ShutOff,
        Standard,
        System,
        Unknown,
        UnknownAutoName
    }

    /// <summary>SDK interface INotificationSettings.</summary>
    public interface INotificationSettings
    {
        bool NotificationsEnabled { get; set; }
        bool NotifySequenceFinished { get; set; }
        bool NotifySequenceAborted { get; set; }
        bool NotifySequenceCancelled { get; set; }
        string NotifyFinishedRecipient { get; set; }
        string NotifyAbortedRecipient { get; set; }
        string NotifyCancelledRecipient { get; set; }
        string EmailSubject { get; set; }
        string EmailBody { get; set; }
        bool IncludeQueueStarter { get; set; }
        bool IncludeCanceller { get; set; }
        bool IncludeCreator { get; set; }
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK enumeration InstrumentMethodReportComponents.</summary>
    [Flags]
    public enum InstrumentMethodReportComponents
    {
        Devices = 1,
        Program = 2,
        ProgramCommands = 4,
        Properties = 8
    }

    /// <summary>SDK interface IParentItem.</summary>
    public interface IParentItem : IDataItem
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.IChildCollection Children { get; }
    }

    /// <summary>SDK interface IPrintReportResult.</summary>
    public interface IPrintReportResult
    {
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem> PrintInfo { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem> InfoItems { get; }
        bool Successful { get; }
    }

    /// <summary>SDK interface IProcessingMethod.</summary>
    public interface IProcessingMethod : IDataItem
    {
        /// <summary>Gets the component list.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.IComponentList Components { get; }
        /// <summary>Gets description of the processing method.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IStringValue Description { get; }
    }

    /// <summary>SDK interface IRedirectInfo.</summary>
    public interface IRedirectInfo
    {
        /// <summary>Gets the redirect url.</summary>
        global::System.Uri RedirectUrl { get; }
        /// <summary>Gets the original url.</summary>
        global::System.Uri OriginalUrl { get; }
        /// <summary>Gets the identity of the user which has changed the redirect info</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IIdentity User { get; }
        /// <summary>Gets the original data vault schema version.</summary>
        global::System.Version OriginalDataVaultSchemaVersion { get; }
    }

    /// <summary>SDK interface IReferenceSpectrum.</summary>
    public interface IReferenceSpectrum : IDataItem, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IDataPoint>
    {
        string DetectorDevice { get; }
        double StepMax { get; }
        double StepMin { get; }
        string TimeUnit { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IMetadataItem> AdditionalMetadata { get; }
        string Comment { get; }
        double? IntegrationTime { get; }
        double? ReferenceBandwidth { get; }
        double? ReferenceScanAxisValue { get; }
        double RetentionTime { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IAxis ScanAxis { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IAxis SignalAxis { get; }
        /// <summary>Gets the count of IDataPoint elements in the list.</summary>
        int Count { get; }
        /// <summary>Returns the index of the element with the smallest x value that is larger or equal than the given x value.</summary>
        int IndexAtOrAfter(double x);
        /// <summary>Returns the index of the element with the largest x value that is less or equal than the given x value.</summary>
        int IndexAtOrBefore(double x);
        /// <summary>Gets the element at the specified index.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.IDataPoint this[int index] { get; }
    }

    /// <summary>SDK interface IReportTemplate.</summary>
    public interface IReportTemplate : IDataItem
    {
        /// <summary>Gets the sheets of the report template.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.ISheetCollection Sheets { get; }
        bool IsModified { get; }
        /// <summary>Renders the report template.</summary>
        void Render(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection injection, string channel);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IPrintReportResult Print(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IPrintReportResult Print(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, global::System.Drawing.Printing.PrinterSettings printerSettings, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToReportDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult Export(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel);
        /// <summary>Exports the report template to Excel.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToExcel(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToExcelDelegate);
        /// <summary>Exports the report template to PDF.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToPdf(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToPdfDelegate);
        /// <summary>Exports the report template to text.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToText(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToTextDelegate);
        /// <summary>Exports the report template to GAML.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToGaml(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToGamlDelegate);
        /// <summary>Exports the report template to AnDI.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToAndi(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToAndiDelegate);
        /// <summary>Exports the report template to RAW format.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToRaw(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToRawDelegate);
        /// <summary>Exports the report template to CMBX format.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToCmbx(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToCmbxDelegate);
        /// <summary>Exports the report template to ADF format.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToAdf(global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> injections, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToAdfDelegate);
    }

    /// <summary>SDK interface IRetentionTimeSettings.</summary>
    public interface IRetentionTimeSettings
    {
        /// <summary>Gets the retention time interpretation.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.RetentionTimeInterpretation Interpretation { get; }
        /// <summary>Gets or sets a value indicating whether this IRetentionTimeSettings is used as reference component.</summary>
        bool IsReferenceComponent { get; set; }
        /// <summary>Gets the reference component if IsReferenceComponent is false.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IComponent ReferenceComponent { get; }
        /// <summary>Gets the retention time according to the specified Interpretation value.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue Time { get; }
        double? AbsoluteRetentionTime { get; }
        void AssociateWithReferenceComponent(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IComponent referenceComponent, global::Brimerel.Torrerix.Sdk.Interfaces.Data.ReferenceComponentTimeDifference timeDifference);
        void DetachFromReferenceComponent();
        /// <summary>Gets the list of available components that can be set as ReferenceComponent</summary>
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IComponent> GetAvailableReferenceComponents();
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface ISequence.</summary>
    public interface ISequence : IParentItem
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow OriginalWorkflow { get; }
        string Instrument { get; set; }
        global::System.Uri InstrumentUri { get; set; }
        string Description { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IParentCustomFieldCollection CustomFields { get; }
        string Server { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.IInjectionList Injections { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate> ReportTemplates { get; }
        string DefaultChannel { get; set; }
        string DefaultReportTemplateName { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate DefaultReportTemplate { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport ElectronicReport { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.INotificationSettings NotificationSettings { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.AcquisitionApprovalStatus AcquisitionApproval { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IPrintReportResult Print();
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IPrintReportResult Print(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, global::System.Drawing.Printing.PrinterSettings printerSettings, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToPrintDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReportCreationResult CreateElectronicReport();
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReportCreationResult CreateElectronicReport(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToFreezeDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult Export();
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToExcel(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToExcelDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToPdf(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToPdfDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToText(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToTextDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToGaml(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToGamlDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToAndi(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToAndiDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToRaw(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToRawDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToCmbx(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToCmbxDelegate);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IExportReportResult ExportToAdf(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, string channel, string fileName, global::System.Func<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection, global::System.Collections.Generic.IEnumerable<string>> sheetsToExportToAdfDelegate);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISpectraLibrary spectraLibrary, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout layout, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile file, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport electronicReport, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod instrumentMethod, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        void Add(global::Brimerel.Torrerix.Sdk.Interfaces.Data.IProcessingMethod processingMethod, global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicSignature ElectronicSignature { get; }
        /// <summary>Gets a value indicating if the data item has been modified in a transaction.</summary>
        bool IsModified { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.TypeUpdateResult UpdateInstrumentTypeDefinition();
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.SignatureStatus DesignatedSignatureStates { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IUpdateFieldDefinitionResult UpdateFieldDefinition(string name, global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault dataVault);
        global::System.Collections.Generic.IEnumerable<string> GetAvailableChannelNames(bool evaluationChannelsOnly, bool onlyMs);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext context);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization parserLocalization);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext context, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization parserLocalization);
        /// <summary>Updates the instrument type definition.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.TypeUpdateResult UpdateInstrumentTypeDefinition(bool tryConnectInstrument);
    }

    /// <summary>SDK interface ISequenceCreationContext.</summary>
    public interface ISequenceCreationContext
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout DataPresentationLayout { get; set; }
        string InjectDeviceName { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument Instrument { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod InstrumentMethod { get; set; }
        int NumberOfSamples { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IProcessingMethod ProcessingMethod { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate ReportTemplate { get; set; }
        string SequenceDescription { get; set; }
        global::System.Uri SequenceLocation { get; set; }
        string SequenceName { get; set; }
        string StartPosition { get; set; }
        global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IRackPosition> RackPositions { get; set; }
        global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IRackPosition> AvailableRackPositions { get; set; }
    }

    /// <summary>SDK interface ISequenceCreationResult.</summary>
    public interface ISequenceCreationResult
    {
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem> CreationInfo { get; }
        bool Successful { get; set; }
        void AddCreationInfo(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILogItem item);
    }

    /// <summary>SDK interface ISequenceDefinition.</summary>
    public interface ISequenceDefinition : IParentItem
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IParentCustomFieldCollection CustomFields { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceLayout SequenceLayout { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.INotificationSettings NotificationSettings { get; }
        bool HasPreferredReportDefinition { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.ISingleInjection SingleInjection { get; }
        /// <summary>Gets the instrument methods associated with this sequence definition.</summary>
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod> AssociatedInstrumentMethods { get; }
    }

    /// <summary>SDK interface ISequenceLayout.</summary>
    public interface ISequenceLayout : IParentItem
    {
        /// <summary>Gets a value indicating whether to use a bracket before the sequence footer.</summary>
        bool UseBracketBeforeSequenceFooter { get; }
        /// <summary>Gets a value indicating whether to use a bracket after the sequence header.</summary>
        bool UseBracketAfterSequenceHeader { get; }
        /// <summary>Gets the maximum number of samples per bracket.</summary>
        int MaxSamplesPerBracket { get; }
        /// <summary>Gets the maximum number of brackets within a sequence.</summary>
        int MaxBrackets { get; }
        /// <summary>Gets the number of blank injections which are used between brackets.</summary>
        int NumberOfAlternatingBrackets { get; }
        /// <summary>Gets the injections which are defined in this sequence.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.IWorkflowInjectionList Injections { get; }
    }

    /// <summary>SDK interface ISequenceReadyResultItem.</summary>
    public interface ISequenceReadyResultItem
    {
        /// <summary>Sets or gets the level of the result item.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.SequenceReadyResultLevel Level { get; set; }
        /// <summary>Gets or sets the message of the result item.</summary>
        string Message { get; set; }
        /// <summary>Gets or sets the url of the relating data item.</summary>
        global::System.Uri SourceUrl { get; set; }
    }

    /// <summary>SDK interface ISheet.</summary>
    public interface ISheet
    {
        /// <summary>Gets whether the sheet has been modified.</summary>
        bool IsModified { get; }
        /// <summary>Gets whether the sheet's settings are to be regarded as protected.</summary>
        bool IsProtected { get; }
        /// <summary>Gets the name of the sheet.</summary>
        string Name { get; }
        /// <summary>Gets the index of the last row with a value in this sheet.</summary>
        int LastRowIndex { get; }
        /// <summary>Gets the index of the last column with a value in this sheet.</summary>
        int LastColumnIndex { get; }
        /// <summary>Gets the collection of cells in this sheet.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.ICellCollection Cells { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.IPageSetup PageSetup { get; }
    }

    /// <summary>SDK interface ISignal.</summary>
    public interface ISignal : IParentItem
    {
        /// <summary>Gets the injection to which the signal belongs.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection Injection { get; }
        /// <summary>Gets the chromatogram of the signal.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.IChromatogram Chromatogram { get; }
        /// <summary>Gets the points of the signal.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.Collections.IDataPointList DataPoints { get; }
        /// <summary>Gets the metadata associate with the signal.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.ISignalMetadata Metadata { get; }
        /// <summary>Exports the raw data from a signal to the specified file.</summary>
        void ExportRawData(string fileName);
    }

    /// <summary>SDK interface ISpectralField.</summary>
    public interface ISpectralField : IDataItem, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.RawData.ISpectrum>
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.ISpectralFieldMetadata Metadata { get; }
        global::System.Collections.Generic.IEnumerable<double> RetentionTimes { get; }
        void ExportRawData(string fileName);
        int Count { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.ISpectrum this[int index] { get; }
        int IndexAtOrBefore(double time);
        int IndexAtOrAfter(double time);
        global::Brimerel.Torrerix.Sdk.Interfaces.RawData.ISpectrum InterpolateSpectrum(double time);
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.RawData.ISpectrum> GetSpectra(global::System.Collections.Generic.IEnumerable<int> indexes);
    }

    /// <summary>SDK interface ISpectraLibrary.</summary>
    public interface ISpectraLibrary : IParentItem
    {
        /// <summary>Gets or sets the title of this spectra library.</summary>
        string Title { get; set; }
        /// <summary>Gets a collection of spectra contained in this library.</summary>
        global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.ILibrarySpectrum> Spectra { get; }
    }

    /// <summary>SDK interface ISupportFormulaEvaluation.</summary>
    public interface ISupportFormulaEvaluation
    {
        global::System.Collections.Generic.IEnumerable<string> GetAvailableChannelNames(bool evaluationChannelsOnly, bool onlyMs);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext context);
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula);
        /// <summary>Evaluates with only the injection as context, so channel, chromatogram, peak and component stay null.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization parserLocalization);
        /// <summary>Evaluates a formula against the channel, peak and component that the context names.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IReportValue Evaluate(string formula, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.IEvaluationContext context, global::Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization parserLocalization);
    }

    /// <summary>SDK enumeration ItemOperation.</summary>
    public enum ItemOperation
    {
        Approve,
        Assimilate,
        CheckIn,
        Checkout,
        ClearAllRequests,
        CopyMove,
        Delete,
        DenyApproval,
        Disassimilate,
        DoNotOverwrite,
        Export,
        ForcedSign,
        GetFile,
        GetWorkflow,
        ImportCdData,
        ImportSpectralField,
        LibSearch,
        Lock,
        Overwrite,
        PutFile,
        RegenerateLibrary,
        RemoveSignature,
        Rename,
        Restore,
        Revert,
        Review,
        SetDefaultApproval,
        Sign,
        SubmitForApproval,
        UndoCheckout,
        Unlock,
        WithdrawRequest,
        WriteProtect
    }

    /// <summary>SDK interface ITransactionLogEntry.</summary>
    public interface ITransactionLogEntry
    {
        string DataVaultName { get; }
        string ClientComputer { get; }
        global::System.DateTimeOffset StartTime { get; }
        string Comment { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IIdentity User { get; }
    }

    /// <summary>SDK interface IWorkflow.</summary>
    public interface IWorkflow : IParentItem
    {
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument> AssociatedInstruments { get; }
        string Description { get; set; }
        bool ShowDescriptionAtLaunch { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ProcedureState State { get; set; }
        string Type { get; set; }
        global::System.Collections.Generic.IList<string> Tags { get; }
        string SequenceLocation { get; }
        string SequenceName { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceCreationResult TryCreateSequence(global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceCreationContext creationContext, out global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence);
        global::System.Collections.Generic.IList<string> GetAvailablePositions(global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument);
        global::System.Collections.Generic.IList<string> GetAvailablePositions(global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument, global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence);
        global::System.Collections.Generic.IList<string> GetAvailablePositions(global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument, string injectDeviceName);
        /// <summary>Returns an empty list when the instrument has no symbol table, no inject device, or no device with the give...</summary>
        global::System.Collections.Generic.IList<string> GetAvailablePositions(global::Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument, string injectDeviceName, global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence);
        global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceDefinition SequenceDefinition { get; }
        global::System.Collections.Generic.IList<global::Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection> GetInjectionListPreview(int numberOfSamples, global::Brimerel.Torrerix.Sdk.Interfaces.Data.ISequenceCreationContext context, string startingPosition, bool ignoreAppendMode);
    }

    /// <summary>SDK interface IWorkflowInjection.</summary>
    public interface IWorkflowInjection : IInjection
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.INumericValue NumberOfInjections { get; }
    }

    /// <summary>Raised by the SDK: LicenseViolationException.</summary>
    [Serializable]
    public class LicenseViolationException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public LicenseViolationException() { }
        public LicenseViolationException(string message) : base(message) { }
        public LicenseViolationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>SDK enumeration LogLevel.</summary>
    public enum LogLevel
    {
        Error,
        Info,
        Warning
    }

    /// <summary>SDK enumeration MsToleranceUnits.</summary>
    public enum MsToleranceUnits
    {
        Da,
        millimass,
        ppm
    }

    /// <summary>SDK enumeration ProcedureState.</summary>
    public enum ProcedureState
    {
        Aborted,
        Completed,
        None,
        Processing
    }

    /// <summary>SDK enumeration ReferenceComponentTimeDifference.</summary>
    public enum ReferenceComponentTimeDifference
    {
        RelativeToPrevious
    }

    /// <summary>SDK enumeration RetentionTimeInterpretation.</summary>
    public enum RetentionTimeInterpretation
    {
        Absolute,
        Expected,
        RelativeSpacingToComponent,
        RelativeToComponent
    }

    /// <summary>SDK enumeration SequenceReadyResultLevel.</summary>
    public enum SequenceReadyResultLevel
    {

    }

    /// <summary>SDK enumeration SignatureStatus.</summary>
    public enum SignatureStatus
    {
        AllSignaturesValid,
        ExpiredSignatureFound,
        InvalidUserFound,
        ItemIntegrityViolated,
        None,
        RevokedSignatureFound,
        SignatureIntegrityViolated
    }

    /// <summary>SDK enumeration TypeUpdateResult.</summary>
    public enum TypeUpdateResult
    {
        Error,
        MatchedAndUpdated,
        NoInstrument
    }

    /// <summary>SDK enumeration ValueType.</summary>
    public enum ValueType
    {
        Boolean,
        Empty,
        Error,
        Numeric,
        Text
    }
}
