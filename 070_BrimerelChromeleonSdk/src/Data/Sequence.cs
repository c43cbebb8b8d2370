/*
 * Adapts an underlying data-layer sequence object (the adaptee) to the SDK sequence interface.
 * Most properties read from and write to the adaptee directly, with setters routed through
 * SetPropertyValue. The NotifyPropertyChanging override refuses changes while the sequence is
 * locked, signed or awaiting acquisition approval. Wrappers for the injection list, custom fields,
 * electronic report and signature are created on first use, cached in fields, and dropped by
 * ResetAdapters so the next access rebuilds them. Printing and exporting are handed to a report
 * template together with the injection list. UpdateInstrumentTypeDefinition looks up the assigned
 * instrument and reshapes the InjectVolume and Position field types to fit that instrument's
 * inject devices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Transactions;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Symbols.Helper;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Evaluation.ReportCategories.ReportContext;
using Mivotor.Torrerix.Functionality.DataItemUtilities;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.LogicUtil.TrayLayout;
using Mivotor.Common.ReportFormula;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Evaluation;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Evaluation;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.Types.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using TypeExtensions = Brimerel.Torrerix.Sdk.Utilities.TypeExtensions;
using DataItemImplExtensions = Brimerel.Torrerix.Sdk.Utilities.DataItemImplExtensions;
using Brimerel.Torrerix.Sdk.Instruments;
using static Mivotor.Common.PhysicalUnits;
using PhysicalUnits = Mivotor.Common.PhysicalUnits;
using Unit = Mivotor.Common.PhysicalUnits.Unit;
using IDevice = Mivotor.Torrerix.Common.Symbols.Interfaces.IDevice;
using IProperty = Mivotor.Torrerix.Common.Symbols.Interfaces.IProperty;
using IInstrumentMethod = Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod;
using ReportValue = Brimerel.Torrerix.Sdk.Evaluation.ReportValue;
using ParserLocalization = Brimerel.Torrerix.Sdk.Interfaces.Evaluation.ParserLocalization;
using ITypeNumeric = Mivotor.Torrerix.Common.DataTypes.ITypeNumeric;
using TypeNumeric = Mivotor.Torrerix.Common.DataTypes.TypeNumeric;
using TypeString = Mivotor.Torrerix.Common.DataTypes.TypeString;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// This class implements <see cref="ISequence"/>.
    /// </summary>
    internal class Sequence : ParentItem<Mivotor.Torrerix.Data.ISequence>, Interfaces.Data.ISequence, ISupportFormulaEvaluation
    {
        /// <summary>
        /// Cached injection list wrapper. It is built by whichever runs first,
        /// HookUpChildCollectionObserver or the Injections getter, and the other then reuses it.
        /// ResetAdapters unhooks, disposes and clears it.
        /// </summary>
        private Data.Collections.InjectionList m_InjectionListAdapter;
        /// <summary>
        /// Cached custom field wrapper, built by the CustomFields getter. OnChildListChanging
        /// compares the event sender against this reference to recognise custom field edits.
        /// ResetAdapters clears it.
        /// </summary>
        private ParentCustomFieldCollection m_CustomFieldCollectionAdapter;
        /// <summary>
        /// Cached wrapper for the first electronic report of the adaptee. The ElectronicReport
        /// getter replaces it when the report's Id changes and clears it when the adaptee has no
        /// report.
        /// </summary>
        private IElectronicReport m_ElectronicReportAdapter;
        /// <summary>
        /// Signature wrapper, created on the first ElectronicSignature read. Delete and
        /// NotifyPropertyChanging check its Status before allowing changes.
        /// </summary>
        private ElectronicSignature m_ElectronicSignatureAdapter;

        /// <summary>
        /// Shared by every injection list wrapper this sequence creates. The reader is given a
        /// delegate rather than a layout object, so it reads Adaptee.TableLayout afresh each time
        /// it is used.
        /// </summary>
        private readonly ColumnVisibilityReader m_ColumnVisibilityReader;

        /// <summary>
        /// Used for the info message when units cannot be converted and for errors caught in
        /// UpdateInstrumentTypeDefinition.
        /// </summary>
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(Sequence));

        #region ctor

        /// <summary>
        /// Wraps an adaptee that already exists. Unlike the name-based constructor, no privilege is
        /// checked here.
        /// </summary>
        public Sequence(Mivotor.Torrerix.Data.ISequence adaptee)
        {
            // The reader's lambda only touches Adaptee when it is invoked. It therefore always
            // sees the adaptee that Initialize stored, whatever the order of these two statements.
            Initialize(adaptee);
            // The path string selects the column visibility section inside the table layout that
            // the reader parses.
            m_ColumnVisibilityReader = new ColumnVisibilityReader(() => Adaptee.TableLayout, "//SequenceEditorViewLayout/IColumnVisibilityManagement");
        }

        public Sequence(string name)
        {
            // The privilege check runs before the underlying sequence is constructed.
            CheckPrivilege("CreateSequence");
            // create new Torrerix Data.Sequence object 
            var adaptee = new Mivotor.Torrerix.Data.Sequence(name);
            Initialize(adaptee);
            m_ColumnVisibilityReader = new ColumnVisibilityReader(() => Adaptee.TableLayout, "//SequenceEditorViewLayout/IColumnVisibilityManagement");
        }
        #endregion ctor

        #region Overrides of ParentItem<Injection.ISequence>
        /// <inheritdoc cref="ParentItem{BrimerelSourceType}.Delete"/>
        public override void Delete()
        {
            // Any signature status other than None blocks deletion, and so does a pending
            // acquisition approval request. Only when both checks pass does the base class perform
            // the delete.
            if (ElectronicSignature.Status != SignatureStatus.None)
            {
                throw new DataException(ImplResources.DeleteSignedSequence);
            }

            if (AcquisitionApproval == AcquisitionApprovalStatus.Requested)
            {
                throw new DataException(ImplResources.DeleteAcquisitionApprovalRequested);
            }

            base.Delete();
        }

        #region child collections
        /// <inheritdoc cref="ParentItem{T}.HookUpChildCollectionObserver"/>
        protected override void HookUpChildCollectionObserver(Data.Collections.ChildCollection childCollection)
        {
            // The base observer runs first. The injection wrapper is then created only if the
            // Injections getter has not already done so, with the same arguments the getter uses.
            base.HookUpChildCollectionObserver(childCollection);

            // Create adapters for child collections
            if (m_InjectionListAdapter == null)
            {
                // A missing child collection cannot back an injection list, so it is treated as an
                // internal error rather than an argument error.
                if (childCollection == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                m_InjectionListAdapter = new Data.Collections.InjectionList(Adaptee.Injections, Adaptee, childCollection, m_ColumnVisibilityReader);
                // Both list changes and item property changes of the injection list are reported
                // under the Injections property name.
                HookChildListNotification(m_InjectionListAdapter, () => Injections);
                HookChildPropertyNotification(m_InjectionListAdapter, () => Injections);
            }
        }

        /// <inheritdoc cref="ParentItem{T}.OnChildListChanging"/>
        protected override void OnChildListChanging(object sender, Data.Collections.ListChangingEventArgs e)
        {
            // The base handling runs first. Only the custom field collection triggers the extra
            // check: adding, deleting, moving or changing a field each requires
            // ManageSequenceVariables, checked on every single operation.
            base.OnChildListChanging(sender, e);
            if (sender == m_CustomFieldCollectionAdapter)
            {
                // For privilege related modifications, check on every operation
                if (e.ListChangingType == Common.Collections.ListChangingType.ItemAdding ||
                    e.ListChangingType == Common.Collections.ListChangingType.ItemDeleting ||
                    e.ListChangingType == Common.Collections.ListChangingType.ItemMoving ||
                    e.ListChangingType == Common.Collections.ListChangingType.ItemChanging)
                {
                    CheckPrivilege("ManageSequenceVariables");
                }
            }
        }
        #endregion

        /// <summary>
        /// Guards every property change before the base notification runs. While locked, only
        /// Parent and IsDeleted may change, and IsReadOnly may change only when IsSelfLocked is
        /// true. Separately, every property except ElectronicSignature and Parent is blocked when
        /// the sequence is signed or approval is requested.
        /// </summary>
        protected override void NotifyPropertyChanging(string info)
        {
            if (IsReadOnly)
            {
                // CheckPropertyName compares the notified name with the property named by the
                // lambda, so these checks survive property renames.
                if (!CheckPropertyName(info, () => Parent) &&
                    !CheckPropertyName(info, () => IsDeleted))
                {
                    // A locked sequence can be unlocked through IsReadOnly only when IsSelfLocked
                    // is true. Any other property, or an unlock without IsSelfLocked, throws.
                    if (!CheckPropertyName(info, () => IsReadOnly) || !IsSelfLocked)
                    {
                        throw new DataException(ImplResources.ModifyReadOnlyDataItem);
                    }
                }
            }

            // This check applies whether or not the sequence is locked. ElectronicSignature is
            // exempt so that signing itself can still be reported on a signed sequence.
            if (!CheckPropertyName(info, () => ElectronicSignature) && !CheckPropertyName(info, () => Parent))
            {
                if (ElectronicSignature.Status != SignatureStatus.None)
                {
                    throw new DataException(ImplResources.ModifySignedSequence);
                }

                if (AcquisitionApproval == AcquisitionApprovalStatus.Requested)
                {
                    throw new DataException(ImplResources.ModifyAcquisitionApprovalRequested);
                }
            }

            // The base notification is reached only when none of the checks above threw.
            base.NotifyPropertyChanging(info);
        }

        /// <inheritdoc cref="ParentItem{T}.ResetAdapters"/>
        protected override void ResetAdapters()
        {
            // The base reset runs first. Each wrapper is then unhooked before it is disposed and
            // cleared, so the parent's handlers no longer point at the old object; the next getter
            // call builds a fresh one.
            base.ResetAdapters();

            if (m_InjectionListAdapter != null)
            {
                UnHookChildListNotification(m_InjectionListAdapter, () => Injections);
                UnHookChildPropertyNotification(m_InjectionListAdapter, () => Injections);

                m_InjectionListAdapter.Dispose();
                m_InjectionListAdapter = null;
            }

            if (m_CustomFieldCollectionAdapter != null)
            {
                // unregister event handler for collection changed
                UnHookChildListNotification(m_CustomFieldCollectionAdapter, () => CustomFields);
                // The custom field wrapper was hooked only for list notifications in its getter,
                // so only that hook is removed here.
                m_CustomFieldCollectionAdapter = null;
            }

            // Both wrappers are rebuilt from the adaptee on their next read.
            m_ElectronicReportAdapter = null;
            m_ElectronicSignatureAdapter = null;
        }

        /// <inheritdoc cref="DataItem{TDataItem}.NotifyPropertyChanged"/>
        protected override void NotifyPropertyChanged(string info)
        {
            // When Name changes and a report exists, the electronic report is renamed to match
            // before listeners hear of the change. The wrapper must be the concrete
            // ElectronicReport class to expose Rename; anything else is an internal error.
            if (CheckPropertyName(info, () => Name) && ElectronicReport != null)
            {
                var electronicReport = ElectronicReport as ElectronicReport;
                if (electronicReport == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                electronicReport.Rename(Name);
            }

            base.NotifyPropertyChanged(info);
        }
        #endregion Overrides of ParentItem<Injection.ISequence>

        #region Implementation of DataItem<ISequence>

        /// <inheritdoc cref="DataItem{TDataItem}.OnGetPrivilegeIds"/>
        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            // Starts from the base class privileges and appends exactly one id for each listed
            // operation. Operations not in the switch get only the base list.
            var privilegeIds = new List<string>(base.OnGetPrivilegeIds(operation));

            switch (operation)
            {
                case PrivilegedOperation.Create:
                    privilegeIds.Add("CreateSequence");
                    break;

                case PrivilegedOperation.Copy:
                    privilegeIds.Add("CopySequence");
                    break;

                case PrivilegedOperation.Move:
                    privilegeIds.Add("MoveSequence");
                    break;

                case PrivilegedOperation.Delete:
                    // Deleting a locked sequence requires its own privilege, DeleteLockedSequence,
                    // instead of DeleteSequence.
                    privilegeIds.Add(IsReadOnly ? "DeleteLockedSequence" : "DeleteSequence");
                    break;

                case PrivilegedOperation.Rename:
                    // Renaming a sequence that already holds raw data requires the stronger
                    // RenameSequenceWithRawData privilege.
                    privilegeIds.Add(DataItemImplExtensions.HasRawData(this) ? "RenameSequenceWithRawData" : "RenameSequence");
                    break;

                case PrivilegedOperation.Modify:
                    // If any injection is Running or WaitingInQueue, modification needs
                    // ModifyRunningSequence. A null list makes the null-conditional return null,
                    // the comparison with true fails, and ModifySequence is used. For example,
                    // three injections with one WaitingInQueue give ModifyRunningSequence.
                    privilegeIds.Add(Injections?.Any(injection => injection.Status == InjectionStatus.Running ||
                                                                  injection.Status == InjectionStatus.WaitingInQueue) == true ? "ModifyRunningSequence" : "ModifySequence");
                    break;

                case PrivilegedOperation.Lock:
                    privilegeIds.Add("LockSequence");
                    break;

                case PrivilegedOperation.Unlock:
                    privilegeIds.Add("UnlockSequence");
                    break;
            }

            return privilegeIds;
        }

        /// <inheritdoc cref="ParentItem{T}.CheckLockedForDelete"/>
        protected override void CheckLockedForDelete()
        {
            // A lock set by someone else blocks deletion. A lock held by this session
            // (IsSelfLocked) does not.
            if (IsReadOnly && !IsSelfLocked)
            {
                throw new DataException(ImplResources.ModifyReadOnlyDataItem);
            }
        }
        #endregion Implementation of DataItem<ISequence>

        #region Implementation of ISequence

        /// <inheritdoc cref="ISequence.OriginalWorkflow"/>
        public IWorkflow OriginalWorkflow => Adaptee.OriginalProcedure?.GetSdkWrapper() as IWorkflow;

        /// <inheritdoc cref="ISequence.Instrument"/>
        public string Instrument
        {
            get => Adaptee.Instrument;

            // After the adaptee stores the new name, the injection field types are re-derived
            // without connecting the instrument. The returned TypeUpdateResult is discarded.
            set => SetPropertyValue(value, () => Instrument, newValue =>
                                                             {
                                                                 Adaptee.Instrument = newValue;
                                                                 UpdateInstrumentTypeDefinition();
                                                             });
        }

        /// <inheritdoc cref="ISequence.InstrumentUri"/>
        public Uri InstrumentUri
        {
            get => Adaptee.InstrumentUri;

            // Same re-derivation as for Instrument. With a null URI,
            // UpdateInstrumentTypeDefinition returns NoInstrument straight away and changes no
            // types.
            set => SetPropertyValue(value, () => InstrumentUri, newValue =>
                                                                {
                                                                    Adaptee.InstrumentUri = newValue;
                                                                    UpdateInstrumentTypeDefinition();
                                                                });
        }

        /// <inheritdoc cref="ISequence.IsReadOnly"/>
        public bool IsReadOnly
        {
            // The read-only state is the adaptee's lock flag, reached through ILockableItem. The
            // cast throws InvalidCastException if the adaptee does not implement that interface.
            get => ((Mivotor.Torrerix.Data.ILockableItem)Adaptee).Locked;

            set => SetPropertyValue(value, () => IsReadOnly, newValue => ((Mivotor.Torrerix.Data.ILockableItem)Adaptee).Locked = newValue);
        }

        /// <inheritdoc cref="ISequence.Description"/>
        public string Description
        {
            // The SDK Description is stored in the adaptee's Title.
            get => Adaptee.Title;

            set => SetPropertyValue(value, () => Description, newValue => Adaptee.Title = newValue);
        }

        /// <inheritdoc cref="ISequence.CustomFields"/>
        public IParentCustomFieldCollection CustomFields
        {
            get
            {
                // create adapter for custom field collection if not existing
                if (m_CustomFieldCollectionAdapter == null)
                {
                    // Built from the adaptee's field definitions and values, in the sequence
                    // context. It is hooked for list notifications so that OnChildListChanging can
                    // apply the privilege check.
                    m_CustomFieldCollectionAdapter = new ParentCustomFieldCollection(Adaptee.CustomFields,
                                                                                     Adaptee.CustomFieldValues,
                                                                                     FieldDefinitionContext.SequenceContext);

                    // register event handler for collection changed
                    HookChildListNotification(m_CustomFieldCollectionAdapter, () => CustomFields);
                }
                return m_CustomFieldCollectionAdapter;
            }
        }

        /// <inheritdoc cref="ISequence.Server"/>
        public string Server
        {
            get => Adaptee.Server;

            set => SetPropertyValue(value, () => Server, newValue => Adaptee.Server = newValue);
        }

        /// <inheritdoc cref="ISequence.Injections"/>
        public IInjectionList Injections
        {
            get
            {
                // The Children cast is checked on every read, even when the wrapper is already
                // cached, so a wrong collection type always surfaces as an internal error.
                var childCollection = Children as Data.Collections.ChildCollection;
                if (childCollection == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                // create adapter for injection list if not existing
                if (m_InjectionListAdapter == null)
                {
                    m_InjectionListAdapter = new Data.Collections.InjectionList(Adaptee.Injections, Adaptee, childCollection, m_ColumnVisibilityReader);
                    HookChildListNotification(m_InjectionListAdapter, () => Injections);
                    HookChildPropertyNotification(m_InjectionListAdapter, () => Injections);
                }
                return m_InjectionListAdapter;
            }
        }

        /// <inheritdoc cref="ISequence.ReportTemplates"/>
        public IEnumerable<IReportTemplate> ReportTemplates => Children.Cast<IDataItem>()
                                                                       .Where(d => d is IReportTemplate)
                                                                       .Select(d => d as IReportTemplate);

        /// <inheritdoc cref="ISequence.DefaultChannel"/>
        public string DefaultChannel
        {
            // Stored as the adaptee's PreferredChannel through the ISequenceDefinitionItem
            // interface.
            get => ((Mivotor.Torrerix.Data.ISequenceDefinitionItem)Adaptee).PreferredChannel;

            set => SetPropertyValue(value, () => DefaultChannel, newValue => ((Mivotor.Torrerix.Data.ISequenceDefinitionItem)Adaptee).PreferredChannel = newValue);
        }

        /// <inheritdoc cref="ISequence.DefaultReportTemplateName"/>
        public string DefaultReportTemplateName
        {
            get => Adaptee.PreferredReportDefinitionName;

            set => SetPropertyValue(value, () => DefaultReportTemplateName, newValue => Adaptee.PreferredReportDefinitionName = newValue);
        }

        /// <inheritdoc cref="ISequence.DefaultReportTemplate"/>
        public IReportTemplate DefaultReportTemplate
        {
            get
            {
                // All three conditions must hold: a non-empty name, that name present as a key in
                // ReportDefinitions, and a non-null preferred definition. The object returned is
                // the PreferredReportDefinition, not the entry found by name. Every read
                // re-evaluates these conditions and wraps the definition again.
                if (!String.IsNullOrEmpty(DefaultReportTemplateName) &&
                    Adaptee.ReportDefinitions.ContainsKey(DefaultReportTemplateName) &&
                    Adaptee.PreferredReportDefinition != null)
                {
                    return Adaptee.PreferredReportDefinition.GetSdkWrapper() as IReportTemplate;
                }

                return null;
            }
        }

        /// <inheritdoc cref="ISequence.ElectronicReport"/>
        public IElectronicReport ElectronicReport
        {
            get
            {
                // Only index 0 of the adaptee's ElectronicReports is considered; any further
                // entries are ignored.
                Mivotor.Torrerix.Data.IElectronicReport adapteeElectronicReport = null;
                if (Adaptee.ElectronicReports.Count > 0)
                {
                    adapteeElectronicReport = Adaptee.ElectronicReports[0];
                }

                // Three cases follow. With no report the cache is cleared. With a report but no
                // cache a wrapper is created. When the report's Id differs from the cached
                // wrapper's Id, for example after a new report replaced the old one, the cache is
                // rebuilt; otherwise the cached wrapper is kept.
                if (adapteeElectronicReport == null)
                {
                    m_ElectronicReportAdapter = null;
                }
                else if (m_ElectronicReportAdapter == null)
                {
                    m_ElectronicReportAdapter = adapteeElectronicReport.GetSdkWrapper() as IElectronicReport;
                }
                else if (!adapteeElectronicReport.Id.Equals(m_ElectronicReportAdapter.Id))
                {
                    m_ElectronicReportAdapter = adapteeElectronicReport.GetSdkWrapper() as IElectronicReport;
                }

                return m_ElectronicReportAdapter;
            }
        }

        /// <inheritdoc cref="ISequence.NotificationSettings"/>
        public INotificationSettings NotificationSettings
        {
            get
            {
                // A new wrapper is created on each read, so two reads return different objects
                // over the same adaptee settings.
                if (Adaptee.NotificationSettings != null)
                {
                    return new NotificationSettings(Adaptee.NotificationSettings);
                }
                return null;
            }
        }

        /// <inheritdoc cref="ISequence.AcquisitionApproval"/>
        public AcquisitionApprovalStatus AcquisitionApproval => Adaptee.AcquisitionApproval.GetSdkWrapper();

        /// <inheritdoc cref="ISequence.Print()"/>
        public IPrintReportResult Print()
        {
            // Prints every injection of the sequence through the default template on the default
            // channel. Without a default template it throws an SdkException rather than printing
            // nothing.
            if (DefaultReportTemplate == null)
            {
                throw new SdkException(ImplResources.PrintFailedNoDefaultReportTemplate);
            }

            return DefaultReportTemplate.Print(Injections, DefaultChannel);
        }

        /// <inheritdoc cref="ISequence.Print(Interfaces.Data.IReportTemplate, string, PrinterSettings, Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IPrintReportResult Print(IReportTemplate reportTemplate, string channel, PrinterSettings printerSettings, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToPrintDelegate)
        {
            // Only the template is null-checked here. The channel, printer settings and sheet
            // delegate are passed through unchanged.
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            return reportTemplate.Print(Injections, channel, printerSettings, sheetsToPrintDelegate);
        }

        /// <inheritdoc cref="ISequence.CreateElectronicReport()"/>
        public IElectronicReportCreationResult CreateElectronicReport()
        {
            // Passes a null sheet delegate to the full overload, so that overload's channel and
            // child checks still apply to the default channel.
            if (DefaultReportTemplate == null)
            {
                throw new SdkException(ImplResources.ElectronicReportCreationFailedNoDefaultReportTemplate);
            }

            return CreateElectronicReport(DefaultReportTemplate, DefaultChannel, null);
        }

        /// <inheritdoc cref="ISequence.CreateElectronicReport(Interfaces.Data.IReportTemplate,string,Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IElectronicReportCreationResult CreateElectronicReport(IReportTemplate reportTemplate, string channel, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToFreezeDelegate)
        {
            // The checks run in this order: template not null, channel not null or empty, and the
            // template a child of this very sequence. A template that belongs to another sequence
            // gives an ArgumentException naming it.
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            if (string.IsNullOrEmpty(channel))
            {
                throw new ArgumentNullException("channel");
            }

            if (!Children.Contains(reportTemplate))
            {
                throw new ArgumentException(string.Format(ImplResources.ReportTemplateNotFound, reportTemplate.Name));
            }

            Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog.PrintLog printLog;
            // The template must be the concrete ReportTemplate class, which creates the report for
            // this sequence and returns the print log through the out parameter.
            var electronicReport = (reportTemplate as ReportTemplate).CreateElectronicReport(this, channel, sheetsToFreezeDelegate, out printLog);
            // A null report means creation failed. The print log is still returned so the caller
            // can inspect what happened.
            if (electronicReport == null)
            {
                // failure, just return result
                return new ElectronicReportCreationResult(null, printLog);
            }

            // Verify that the electronic report actually was added as a child to the sequence
            if (electronicReport.Id != Adaptee.ElectronicReports[0].Id)
            {
                throw new Exception("Electronic Report was not added to sequence");
            }
            // The new report is expected at index 0 of ElectronicReports, the same slot the
            // ElectronicReport getter reads. The cached wrapper is replaced here so that later
            // reads return the report just created.
            m_ElectronicReportAdapter = Adaptee.ElectronicReports[0].GetSdkWrapper() as IElectronicReport;

            // success, that's how we reach this point
            return new ElectronicReportCreationResult(m_ElectronicReportAdapter, printLog);
        }

        /// <inheritdoc cref="ISequence.Export()"/>
        public IExportReportResult Export()
        {
            // Exports every injection through the default template on the default channel. Without
            // a default template it throws an SdkException.
            if (DefaultReportTemplate == null)
            {
                throw new SdkException(ImplResources.ExportFailedNoDefaultReportTemplate);
            }

            return DefaultReportTemplate.Export(Injections, DefaultChannel);
        }

        /// <inheritdoc cref="ISequence.ExportToExcel(Interfaces.Data.IReportTemplate,string,string,Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IExportReportResult ExportToExcel(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToExcelDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            // The format-specific exports below all follow one pattern: reject a null template,
            // then hand the full injection list, channel, file name and sheet delegate to that
            // template's matching export method.
            return reportTemplate.ExportToExcel(Injections, channel, fileName, sheetsToExportToExcelDelegate);
        }

        /// <inheritdoc cref="ISequence.ExportToPdf(Interfaces.Data.IReportTemplate,string,string,Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IExportReportResult ExportToPdf(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToPdfDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            // Unlike CreateElectronicReport, the export methods do not require the template to be
            // a child of this sequence.
            return reportTemplate.ExportToPdf(Injections, channel, fileName, sheetsToExportToPdfDelegate);
        }

        /// <inheritdoc cref="ISequence.ExportToText(Interfaces.Data.IReportTemplate,string,string,Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IExportReportResult ExportToText(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToTextDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            return reportTemplate.ExportToText(Injections, channel, fileName, sheetsToExportToTextDelegate);
        }

        /// <inheritdoc cref="ISequence.ExportToGaml(Interfaces.Data.IReportTemplate,string,string,Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IExportReportResult ExportToGaml(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToGamlDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            // Injections is read afresh here, so its getter's child-collection check runs on every
            // export.
            return reportTemplate.ExportToGaml(Injections, channel, fileName, sheetsToExportToGamlDelegate);
        }

        /// <inheritdoc cref="ISequence.ExportToAndi(Interfaces.Data.IReportTemplate,string,string,Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IExportReportResult ExportToAndi(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToAndiDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            return reportTemplate.ExportToAndi(Injections, channel, fileName, sheetsToExportToAndiDelegate);
        }

        /// <inheritdoc cref="ISequence.ExportToRaw(Interfaces.Data.IReportTemplate,string,string,Func{Interfaces.Data.IReportTemplate,Interfaces.Data.IInjection,IEnumerable{string}})"/>
        public IExportReportResult ExportToRaw(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToRawDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            return reportTemplate.ExportToRaw(Injections, channel, fileName, sheetsToExportToRawDelegate);
        }

        /// <inheritdoc cref="ISequence.ExportToCmbx(Interfaces.Data.IReportTemplate, string, string, Func{Interfaces.Data.IReportTemplate, Interfaces.Data.IInjection, IEnumerable{string}})"/>
        public IExportReportResult ExportToCmbx(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToCmbxDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            return reportTemplate.ExportToCmbx(Injections, channel, fileName, sheetsToExportToCmbxDelegate);
        }

        /// <inheritdoc cref="ISequence.ExportToAdf"/>
        public IExportReportResult ExportToAdf(IReportTemplate reportTemplate, string channel, string fileName, Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToAdfDelegate)
        {
            if (reportTemplate == null)
            {
                throw new ArgumentNullException("reportTemplate");
            }

            // Channel and file name are not validated here; the template's export method receives
            // them as given.
            return reportTemplate.ExportToAdf(Injections, channel, fileName, sheetsToExportToAdfDelegate);
        }

        /// <inheritdoc cref="Interfaces.Data.ISequence.Add(Interfaces.Data.ISpectraLibrary,Interfaces.Data.Collections.AddOperation)"/>
        public void Add(ISpectraLibrary spectraLibrary, AddOperation operation)
        {
            // Each Add overload forwards to the child collection, and the AddOperation argument is
            // passed on to it unchanged.
            Children.Add(spectraLibrary, operation);
        }

        /// <inheritdoc cref="Interfaces.Data.ISequence.Add(Interfaces.Data.IDataPresentationLayout,Interfaces.Data.Collections.AddOperation)"/>
        public void Add(IDataPresentationLayout layout, AddOperation operation)
        {
            Children.Add(layout, operation);
        }

        /// <inheritdoc cref="Interfaces.Data.ISequence.Add(Interfaces.Data.IAssociatedFile,Interfaces.Data.Collections.AddOperation)"/>
        public void Add(Interfaces.Data.IAssociatedFile file, AddOperation operation)
        {
            Children.Add(file, operation);

            // The adapters for AssociatedFile.ContainedObjects are created on demand in DataItem.ContainedObjects
        }

        /// <inheritdoc cref="Interfaces.Data.ISequence.Add(Interfaces.Data.IElectronicReport,Interfaces.Data.Collections.AddOperation)"/>
        public void Add(IElectronicReport electronicReport, AddOperation operation)
        {
            // Adding a report does not touch the cached wrapper; the ElectronicReport getter
            // detects a different first report by its Id.
            Children.Add(electronicReport, operation);
        }

        /// <inheritdoc cref="Interfaces.Data.ISequence.Add(Interfaces.Data.IReportTemplate,Interfaces.Data.Collections.AddOperation)"/>
        public void Add(IReportTemplate reportTemplate, AddOperation operation)
        {
            Children.Add(reportTemplate, operation);
        }

        /// <inheritdoc cref="Interfaces.Data.ISequence.Add(Interfaces.Data.IInstrumentMethod,Interfaces.Data.Collections.AddOperation)"/>
        public void Add(IInstrumentMethod instrumentMethod, AddOperation operation)
        {
            Children.Add(instrumentMethod, operation);
        }

        /// <inheritdoc cref="Interfaces.Data.ISequence.Add(Interfaces.Data.IProcessingMethod,Interfaces.Data.Collections.AddOperation)"/>
        public void Add(IProcessingMethod processingMethod, AddOperation operation)
        {
            Children.Add(processingMethod, operation);
        }
        #endregion Implementation of ISequence

        #region Implementation of ISignableItem

        /// <inheritdoc cref="ISignableItem.ElectronicSignature"/>
        public IElectronicSignature ElectronicSignature
        {
            get
            {
                if (m_ElectronicSignatureAdapter == null)
                {
                    // Created once from the adaptee's signature, reached through ISignableItem,
                    // and kept until ResetAdapters clears it.
                    m_ElectronicSignatureAdapter = new ElectronicSignature(((Mivotor.Torrerix.Data.ISignableItem)Adaptee).ElectronicSignature);
                }
                return m_ElectronicSignatureAdapter;
            }
        }

        /// <summary>
        /// Gets a value indicating if the data item has been modified in a transaction.
        /// </summary>
        public bool IsModified => GetIsModified(this);
        #endregion

        #region Implementation of ISequenceDefinitionItem

        /// <inheritdoc cref="ISequenceDefinitionItem.UpdateInstrumentTypeDefinition"/>
        public TypeUpdateResult UpdateInstrumentTypeDefinition()
        {
            // Never tries to connect the instrument, so a disconnected instrument yields
            // NoInstrument.
            return UpdateInstrumentTypeDefinition(false);
        }

        /// <inheritdoc cref="ISequenceDefinitionItem.DesignatedSignatureStates"/>
        public SignatureStatus DesignatedSignatureStates
        {
            // Converted to the SDK enum on read and back to the adaptee enum on write.
            get => ((Mivotor.Torrerix.Data.ISequenceDefinitionItem)Adaptee).DesignatedSignatureStates.GetSdkWrapper();

            set => SetPropertyValue(value, () => DesignatedSignatureStates, newValue => ((Mivotor.Torrerix.Data.ISequenceDefinitionItem)Adaptee).DesignatedSignatureStates = newValue.GetAdaptee());
        }
        #endregion Implementation of ISequenceDefinitionItem

        #region Implementation of IUpdateTypeDefinitionItem

        /// <inheritdoc cref="IUpdateTypeDefinitionItem.UpdateFieldDefinition"/>
        public IUpdateFieldDefinitionResult UpdateFieldDefinition(string name, IDataVault dataVault)
        {
            // Argument checks come first, then type checks on the vault. A missing field in the
            // vault or in the sequence is reported through result.SetError instead of an
            // exception.
            if (dataVault == null)
            {
                throw new ArgumentNullException("dataVault");
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            var dataVaultAdapter = dataVault as IDataItemAdapter;

            // covers internal errors where dataVault isn't actually a data vault
            if (!(dataVault is IDataItemAdapter))
            {
                throw new SdkException(ImplResources.InternalError);
            }

            var adapteeDataVault = dataVaultAdapter.Adaptee as Mivotor.Torrerix.Data.IDataSource;
            if (adapteeDataVault == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            var result = new UpdateFieldDefinitionResult();

            // ShortName is matched ignoring case, so "batch" finds a vault field named "Batch". If
            // several fields match, the first one is taken.
            var gcfInVault = (from gcf in adapteeDataVault.GlobalCustomFields
                              where String.Equals(gcf.ShortName, name, StringComparison.InvariantCultureIgnoreCase)
                              select gcf).FirstOrDefault();
            if (gcfInVault == null)
            {
                result.SetError(String.Format(ImplResources.CustomFieldNotFoundInDataVault, name));
                return result;
            }

            if (!CustomFields.Contains(name))
            {
                result.SetError(String.Format(ImplResources.CustomFieldNotFoundInSequence, name));
                return result;
            }

            ICustomField resultCustomField = CustomFields[name];
            // The vault field's type is looked up under its MappingName, not under the requested
            // name.
            var type = gcfInVault.TypeDefinitionCollection[gcfInVault.MappingName];

            // UpdateType writes the vault type onto the sequence's custom field and records the
            // outcome in result.
            TypeExtensions.UpdateType(name, type, resultCustomField, result);
            return result;
        }
        #endregion Implementation of IUpdateTypeDefinitionItem

        #region Implementation of IColumnCompositionItem

        /// <inheritdoc cref="IAvailableChannelProvider.GetAvailableChannelNames"/>
        public IEnumerable<string> GetAvailableChannelNames(bool evaluationChannelsOnly, bool onlyMs)
        {
            // The underlying injection list is read directly, not through the SDK wrapper, and a
            // null list is an internal error.
            var injections = Adaptee.Injections;
            if (injections == null)
            {
                throw new SdkException(Properties.ImplResources.InternalError);
            }

            // Flags are combined with bitwise OR, starting from BackEnd. With both arguments true
            // the context is BackEnd | AllCustomDetectors | MsChannels; with both false it is
            // BackEnd alone.
            var channelContext = ChannelContext.BackEnd;

            if (evaluationChannelsOnly)
            {
                channelContext |= ChannelContext.AllCustomDetectors;
            }
            if (onlyMs)
            {
                channelContext |= ChannelContext.MsChannels;
            }

            return ChannelHelpers.GetAvailableChannelNames(injections, channelContext);
        }
        #endregion Implementation of IColumnCompositionItem

        #region Implementation of IEvaluateFormulaItem

        /// <inheritdoc cref="IEvaluateFormulaItem.Evaluate(string,IEvaluationContext)"/>
        public IReportValue Evaluate(string formula, IEvaluationContext context)
        {
            // The evaluation context argument is ignored; the formula is always evaluated against
            // this sequence with the default localization.
            return Evaluate(formula);
        }

        /// <inheritdoc cref="IEvaluateFormulaItem.Evaluate(string)"/>
        public IReportValue Evaluate(string formula)
        {
            return Evaluate(formula, ParserLocalization.Default);
        }

        /// <inheritdoc cref="ISupportFormulaParserLocalization.Evaluate(string,ParserLocalization)"/>
        public IReportValue Evaluate(string formula, ParserLocalization parserLocalization)
        {
            // The activation scope is disposed at the end of the using block, including when
            // parsing or computing throws.
            using (new FormulaOneSideBySideActivationContextScope())
            {
                // The formula text is parsed with the localization chosen by the caller and
                // evaluated against a report context built over the adaptee sequence.
                var reportFormula = new ReportFormula(parserLocalization.CreateLocalizationContext(), formula);
                var context = new SequenceReportContext(Adaptee);
                var result = reportFormula.ComputeResult(context);

                // Evaluate returns the default value if the result is a ReportObject, see <see cref="ReportValue.ReportObjectValue"/>
                if (result.IsReportObject)
                {
                    result = result.ReportObjectValue.GetDefaultValue();
                }

                return new ReportValue(result);
            }
        }

        /// <inheritdoc cref="IEvaluateFormulaItem.Evaluate(string,IEvaluationContext,ParserLocalization)"/>
        public IReportValue Evaluate(string formula, IEvaluationContext context, ParserLocalization parserLocalization)
        {
            // Like the two-argument overload, this discards the context and keeps only the
            // localization.
            return Evaluate(formula, parserLocalization);
        }
        #endregion Implementation of IEvaluateFormulaItem

        #region Private methods

        /// <summary>
        /// Determines whether a data item has been modified in the current transaction.
        /// The function recursively checks children if necessary.
        /// This function is static becasue it must be called recursively for children, which are not SDK objects.
        /// </summary>
        /// <param name="dataItem">The item to check.</param>
        /// <returns>True if the data item was modified in a transaction.</returns>
        private static bool GetIsModified(IDataItem dataItem)
        {
            // Checks run in order. A wrapper whose adaptee has an open Transaction is modified. A
            // report template answers through its own IsModified. A parent item recurses into its
            // children. Anything else is unmodified.
            var adapter = dataItem as IDataItemAdapter;
            if (adapter != null && adapter.Adaptee.Transaction != null)
            {
                return true;
            }

            var reportTemplate = dataItem as IReportTemplate;
            if (reportTemplate != null)
            {
                return reportTemplate.IsModified;
            }

            // Fall back to children
            var parentItem = dataItem as IParentItem;
            if (parentItem != null)
            {
                // Fall back to children. Return result for any child that
                // returns true.
                return parentItem.Children.Select(GetIsModified).Any(result => result);
            }

            return false;
        }

        /// <summary>
        /// An empty or null string gives Unit.None. Otherwise the localized name is tried first,
        /// then the non-localized name, and Unknown is returned if neither is known.
        /// </summary>
        private Unit GetUnit(string unitString)
        {
            var unit = Unit.None;

            if (!string.IsNullOrEmpty(unitString))
            {
                unit = PhysicalUnits.FindForLocalizedName(unitString);
                if (unit == Unit.Unknown)
                {
                    unit = PhysicalUnits.FindForNonLocalizedName(unitString);
                }
            }
            return unit;
        }

        /// <summary>
        /// Updates the inject volume type so that its range encompasses the given devices, as well as the default volume and number of digits of rounding.
        /// </summary>
        /// <param name="injectVolumeType">The <see cref="TypeNumeric"/> for the injectVolume property.</param>
        /// <param name="devices">Devices with a property InjectVolume, whose ranges are to be encompassed.</param>
        /// <returns>True if the type was updated, false otherwise.</returns>
        private bool ApplyInjectVolumeType(TypeNumeric injectVolumeType, IEnumerable<IDevice> devices)
        {
            // Copied to a list so the device sequence is enumerated once and can be counted and
            // indexed.
            var devicesList = devices.ToList();

            // Without an existing range, nothing is changed and the method reports no update.
            if (injectVolumeType.Range == null)
            {
                // We need the range for this to work properly
                return false;
            }

            if (devicesList.Count > 0)
            {
                // we still need to verify that the range is correct because we may
                // only have a default range in the sequence template.
                if (devicesList.Count == 1)
                {
                    // there is only one, we can use its definition.
                    var prop = devicesList[0].GetInjectVolumeProperty();
                    if (prop != null)
                    {
                        var propType = prop.ValueType as ITypeNumeric;
                        if (propType == null)
                        {
                            // A non-numeric InjectVolume type on the device is treated as an
                            // internal error.
                            throw new SdkException(ImplResources.InternalError);
                        }

                        // this will not change anythign if it's the same
                        if (!injectVolumeType.Equals(propType))
                        {
                            injectVolumeType.Update(propType);
                            return true;
                        }
                    }
                }
                else
                {
                    // use the smallest range that covers all of the values,
                    // and use the unit of the first instance
                    var min = injectVolumeType.Range.Minimum;
                    var max = injectVolumeType.Range.Maximum;
                    var digits = injectVolumeType.Digits;
                    var mins = new HashSet<double>();
                    var maxes = new HashSet<double>();
                    var defaults = new HashSet<double>();

                    // basing units on the first instance found
                    var firstProp = devicesList.First().GetInjectVolumeProperty();
                    var firstPropType = firstProp.ValueType as ITypeNumeric;
                    if (firstPropType == null)
                    {
                        throw new SdkException(ImplResources.InternalError);
                    }
                    // The first device's default unit becomes the common unit. Every device's
                    // values are converted into it, and it is also written into the new type.
                    var units = firstPropType.DefaultUnit;
                    var unitForAdfExport = GetUnit(units);
                    IProperty prop;

                    foreach (var dev in devicesList)
                    {
                        prop = dev.GetInjectVolumeProperty();

                        if (prop != null)
                        {
                            //  get the limits and default
                            var pType = prop.ValueType as ITypeNumeric;
                            Unit unitForConversion;

                            if (pType == null)
                            {
                                throw new SdkException(ImplResources.InternalError);
                            }

                            // set digits to the smalles
                            if (pType.Digits < digits)
                            {
                                digits = pType.Digits;
                            }

                            unitForConversion = GetUnit(pType.DefaultUnit);

                            // A device whose unit cannot be converted to the common unit
                            // contributes no default, minimum or maximum; it is only logged. It
                            // still counts toward digits, because digits are taken before this
                            // check.
                            if (unitForConversion.IsConvertible(unitForAdfExport))
                            {
                                // convert the defaults
                                if (pType.Default.HasValue)
                                {
                                    double convertedDefault = unitForConversion.Convert(unitForAdfExport, pType.Default.Value);
                                    defaults.Add(convertedDefault);
                                }

                                if (pType.Range != null)
                                {
                                    // convert min and max
                                    var devMin = unitForConversion.Convert(unitForAdfExport, pType.Range.Minimum);
                                    var devMax = unitForConversion.Convert(unitForAdfExport, pType.Range.Maximum);
                                    mins.Add(devMin);
                                    maxes.Add(devMax);
                                }
                            }
                            else
                            {
                                s_Logger.Info("Failed to convert units");
                            }
                        }
                    }

                    // The widest envelope is taken. For example, device ranges of 1 to 100 and 0.5
                    // to 50 in the same unit give min 0.5 and max 100.
                    if (mins.Count > 0)
                    {
                        min = mins.Min();
                    }

                    if (maxes.Count > 0)
                    {
                        max = maxes.Max();
                    }

                    // choose the first default inside the range, otherwise the minimum
                    double? defaultValue = defaults.Any(dv => dv < max && dv > min) ?
                                           (double?)defaults.First(dv => dv < max && dv > min) :
                                           min;
                    // The new type carries over AllowNullValue and IsValueReadOnly from the
                    // current type, so only range, default, digits and unit change.
                    var newType = new TypeNumeric(new Mivotor.Torrerix.Common.DataTypes.Range<double>(min, max), defaultValue, digits, units, injectVolumeType.AllowNullValue, injectVolumeType.IsValueReadOnly);

                    // Update is applied only when the new type differs from the current one, so an
                    // unchanged envelope returns false.
                    if (!injectVolumeType.Equals(newType))
                    {
                        injectVolumeType.Update(newType);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Merges the rack positions of all given devices into the Position field's list of allowed
        /// values. Positions are compared ignoring case, so "A1" and "a1" count as one. Returns
        /// true only when that list was rebuilt.
        /// </summary>
        private bool ApplyPositionType(TypeString positionType, IEnumerable<IDevice> devices)
        {
            // use sets to maintain a list of unique available positions
            var availablePositions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // gather all available positions
            foreach (var dev in devices)
            {
                var positions = dev.GetRackPositions().ToList();

                foreach (var p in positions)
                {
                    if (!availablePositions.Contains(p.ToString()))
                    {
                        availablePositions.Add(p.ToString());
                    }
                }
            }

            // The allowed values must be a string DiscreteValueCollection. This is checked after
            // the positions are gathered, and any other type is an internal error.
            var discreteSet = positionType.DiscreteValues as Mivotor.Torrerix.Common.DataTypes.DiscreteValueCollection<string>;
            if (discreteSet == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            // When the devices offer no positions, the existing list is left as it is and false is
            // returned.
            if (availablePositions.Count > 0)
            {
                bool modified = false;

                // The list is rebuilt only when its size differs or it holds a name the devices do
                // not offer. Because the set ignores case, an existing {a1, A2} against offered
                // {A1, A2} is kept unchanged.
                if (discreteSet.Count != availablePositions.Count ||
                    discreteSet.Any(item => !availablePositions.Contains(item.Name)))
                {
                    // rebuild the list of available positions
                    discreteSet.Clear();

                    foreach (var pos in availablePositions)
                    {
                        // The position string is passed as both constructor arguments of each
                        // discrete value.
                        discreteSet.Add(new Mivotor.Torrerix.Common.DataTypes.DiscreteValue<string>(pos, pos));
                    }

                    modified = true;
                }

                return modified;
            }

            // no job done.
            return false;
        }
        #endregion Private methods

        #region public methods
        ///  <summary>
        ///  Updates the instrument type definition.
        ///  </summary>
        /// <param name="tryConnectInstrument">if "true", then the instrument will be connected if it's not already</param>
        /// <returns>Information on how the sequence was updated.</returns>
        public TypeUpdateResult UpdateInstrumentTypeDefinition(bool tryConnectInstrument)
        {
            // The whole update runs inside a catch-all. Any exception, including the internal
            // errors thrown below, is logged and returned as Error. A result of MatchedAndUpdated
            // requires that a field type actually changed. A found instrument whose types already
            // match also yields NoInstrument.
            try
            {
                // if there is no instrument associated with this sequence...
                if (InstrumentUri == null)
                {
                    // return
                    return TypeUpdateResult.NoInstrument;
                }
                // find the instrument
                IInstrument instrument;
                // The instrument is located by URI through the SDK instrument access. An unknown
                // URI returns NoInstrument without an error.
                if (!CmSdk.GetInstrumentAccess().TryFindInstrument(InstrumentUri, out instrument))
                {
                    // couldn't find it; leave
                    return TypeUpdateResult.NoInstrument;
                }

                // if the instrument doesn't have its symbols yet,
                if (instrument.Connection != Progress.Connected)
                {
                    // then it needs to be connected
                    if (tryConnectInstrument)
                    {
                        // With the Begin/End pair called back to back, EndConnect waits for the
                        // connection attempt to finish, so the Connection state checked next
                        // reflects its outcome.
                        var result = instrument.BeginConnect(null, null);

                        instrument.EndConnect(result);

                        // if we didn't  connect successfully
                        if (instrument.Connection != Progress.Connected)
                        {
                            // give up
                            return TypeUpdateResult.NoInstrument;
                        }
                    }
                    else
                    {
                        // we're supposed to give up instead
                        return TypeUpdateResult.NoInstrument;
                    }
                }

                // Symbol access requires the concrete SDK Instrument class; any other IInstrument
                // is an internal error.
                var sdkInstrument = instrument as Sdk.Instruments.Instrument;

                if (sdkInstrument == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }
                // find the inject devices in this instrument
                var allInstrumentInjectDevices = (sdkInstrument.Adaptee.SymbolTable.XmlSymbolTable.CreateOfflineSymbolTable(true).RootSymbol).GetInjectDevices().ToList();

                // collect the unique methods in this sequence
                var methodHash = new Dictionary<Guid, IInstrumentMethod>();
                // Instrument methods are collected through the SDK Injections list and
                // deduplicated by Id, so ten injections sharing two methods yield two entries.
                foreach (var inj in Injections)
                {
                    if (inj.InstrumentMethod != null && !methodHash.ContainsKey(inj.InstrumentMethod.Id))
                    {
                        methodHash.Add(inj.InstrumentMethod.Id, inj.InstrumentMethod);
                    }
                }

                // create a list for the relevant inject devices
                var relevantInstrumentInjectDevices = new List<IDevice>();

                // A sequence whose injections have no methods falls back to every inject device of
                // the instrument.
                if (methodHash.Count == 0)
                {
                    // if the sequence has no methods, use all of the injectors in the instrument
                    relevantInstrumentInjectDevices.AddRange(allInstrumentInjectDevices);
                }
                else
                {
                    // find the ones that match device names used in the method(s)
                    foreach (var method in methodHash.Values)
                    {
                        var instrMethod = method as InstrumentMethod;
                        if (instrMethod == null)
                        {
                            throw new SdkException(ImplResources.InternalError);
                        }

                        // Each method contributes at most one device: its inject device matched by
                        // name, ignoring case, against the instrument's devices. A method with no
                        // inject device, or with a name the instrument lacks, adds nothing. Two
                        // methods naming the same device add it twice, which sends
                        // ApplyInjectVolumeType down its multi-device path.
                        var methodInjectDevice = instrMethod.Adaptee.Method.GetInjectDevice();

                        if (methodInjectDevice != null)
                        {
                            var instrumentInjectDevice = allInstrumentInjectDevices.FirstOrDefault(dev => String.Equals(dev.Name, methodInjectDevice.Name, StringComparison.OrdinalIgnoreCase));
                            if (instrumentInjectDevice != null)
                            {
                                relevantInstrumentInjectDevices.Add(instrumentInjectDevice);
                            }
                        }
                    }
                }

                // track if any property sets changed.
                bool somethingUpdated = false;

                // first sample injector's volume
                var injectVolumeProperty = Adaptee.Injections.Fields["InjectVolume"];

                // The InjectVolume field and an InjectVolume entry in its type definitions must
                // both exist; otherwise this step is skipped and counts as no change.
                if ((injectVolumeProperty != null) && (injectVolumeProperty.TypeDefinitionCollection.ContainsKey("InjectVolume")))
                {
                    var injectVolumeType = injectVolumeProperty.TypeDefinitionCollection["InjectVolume"] as TypeNumeric;

                    if (injectVolumeType == null)
                    {
                        throw new SdkException(ImplResources.InternalError);
                    }

                    // A compound assignment on bool always evaluates its right side, so the
                    // position update below runs even when the volume type already changed.
                    somethingUpdated |= ApplyInjectVolumeType(injectVolumeType, relevantInstrumentInjectDevices);
                }

                // then, sample's position
                var positionProperty = Adaptee.Injections.Fields["Position"];

                // Same precondition as for the volume: both the Position field and its Position
                // type entry must exist.
                if ((positionProperty != null) && (positionProperty.TypeDefinitionCollection.ContainsKey("Position")))
                {
                    var positionType = positionProperty.TypeDefinitionCollection["Position"] as TypeString;

                    if (positionType == null)
                    {
                        throw new SdkException(ImplResources.InternalError);
                    }

                    // Any exception here is caught below; the change flags gathered so far are
                    // then discarded and Error is returned.
                    somethingUpdated |= ApplyPositionType(positionType, relevantInstrumentInjectDevices);
                }

                // now return it
                return somethingUpdated ? TypeUpdateResult.MatchedAndUpdated : TypeUpdateResult.NoInstrument;
            }
            catch (Exception e)
            {
                // The exception is logged with its details before being replaced by the Error
                // result, so callers never see it thrown.
                s_Logger.Error("Failed to update the sequence type definition", e);
                return TypeUpdateResult.Error;
            }
        }
        #endregion public methods
    }
}
