/*
 * Wraps a data source from the underlying data layer as an SDK data vault. Most properties read
 * straight through to the adaptee, while the ParentItem base supplies Children, privilege checks
 * and change notification. NotifyPropertyChanging vets changes against the adaptee's lock flag,
 * and OnChildListChanging vets edits to the global custom field list against a privilege. The
 * custom field adapter is created on first read and hooked into child list notification;
 * ResetAdapters unhooks and drops it so the next read builds a fresh one. Workflows and other
 * items enter Children through typed Add overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Types.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class DataVault : ParentItem<Mivotor.Torrerix.Data.IDataSource>, Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVault
    {
        public DataVault(Mivotor.Torrerix.Data.IDataSource adaptee)
        {
            Initialize(adaptee);
        }

        /// <summary>
        /// While the vault is locked, only two changes reach the base: a change of Parent, and a
        /// change of IsReadOnly itself when IsSelfLocked is true. For example, changing any other
        /// property of a locked vault throws DataException, and so does clearing IsReadOnly when
        /// IsSelfLocked is false. An unlocked vault passes every change to the base.
        /// </summary>
        protected override void NotifyPropertyChanging(string info)
        {
            if (IsReadOnly && !CheckPropertyName(info, () => Parent))
            {
                if (!CheckPropertyName(info, () => IsReadOnly) || !IsSelfLocked)
                {
                    throw new Brimerel.Torrerix.Sdk.Interfaces.Data.DataException(Properties.ImplResources.ModifyReadOnlyDataItem);
                }
            }
            base.NotifyPropertyChanging(info);
        }

        /// <summary>
        /// Edits to the global custom field list require the ModifyDataVaultCustomVariables
        /// privilege; other child lists go straight to the base. Reading GlobalCustomFields here
        /// creates and hooks its adapter if none exists yet, and the == is a reference comparison
        /// against that adapter.
        /// </summary>
        protected override void OnChildListChanging(object sender, Brimerel.Torrerix.Sdk.Data.Collections.ListChangingEventArgs e)
        {
            if (sender == GlobalCustomFields)
            {
                CheckPrivilege("ModifyDataVaultCustomVariables");
            }
            base.OnChildListChanging(sender, e);
        }

        /// <summary>
        /// The adapter is unhooked before the field is cleared; clearing it without unhooking would
        /// leave the old adapter hooked while the next GlobalCustomFields read hooks a new one.
        /// </summary>
        protected override void ResetAdapters()
        {
            base.ResetAdapters();

            if (m_GlobalCustomFieldCollectionAdapter != null)
            {
                UnHookChildListNotification(m_GlobalCustomFieldCollectionAdapter, () => GlobalCustomFields);
                m_GlobalCustomFieldCollectionAdapter = null;
            }
        }

        /// <summary>
        /// Adds one id to the base list for Rename, Lock and Unlock, reusing the folder ids for
        /// locking. Any other operation gets the base list unchanged.
        /// </summary>
        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            List<string> privileges = new List<string>(base.OnGetPrivilegeIds(operation));
            switch (operation)
            {
                case PrivilegedOperation.Rename:
                    privileges.Add("RenameDataVault");
                    break;
                case PrivilegedOperation.Lock:
                    privileges.Add("LockFolder");
                    break;
                case PrivilegedOperation.Unlock:
                    privileges.Add("UnlockFolder");
                    break;
            }
            return privileges;
        }

        /// <summary>
        /// Connection and database details are read from the adaptee on each access, not cached.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return Adaptee.Connected;
            }
        }

        public string DatabaseProductName
        {
            get
            {
                return Adaptee.DatabaseProductName;
            }
        }

        public string DatabaseProductVersion
        {
            get
            {
                return Adaptee.DatabaseProductVersion;
            }
        }

        /// <summary>
        /// Null until GlobalCustomFields is first read, and null again after ResetAdapters.
        /// </summary>
        private Brimerel.Torrerix.Sdk.Types.Collections.FieldDefinitionCollection m_GlobalCustomFieldCollectionAdapter;
        public Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.IFieldDefinitionCollection GlobalCustomFields
        {
            get
            {
                if (m_GlobalCustomFieldCollectionAdapter == null)
                {
                    m_GlobalCustomFieldCollectionAdapter = new Brimerel.Torrerix.Sdk.Types.Collections.FieldDefinitionCollection(Adaptee.GlobalCustomFields, Brimerel.Torrerix.Sdk.Interfaces.Types.FieldDefinitionContext.DataVault);
                    HookChildListNotification(m_GlobalCustomFieldCollectionAdapter, () => GlobalCustomFields);
                }
                return m_GlobalCustomFieldCollectionAdapter;
            }
        }

        public bool IsControllerVault
        {
            get
            {
                return Adaptee.IsControllerVault;
            }
        }

        public bool IsItemAuditTrailEnabled
        {
            get
            {
                return Adaptee.ItemAuditTrailEnabled;
            }
        }

        public Version PresentSchemaVersion
        {
            get
            {
                return Adaptee.PresentSchemaVersion;
            }
        }

        public Version RecentSchemaVersion
        {
            get
            {
                return Adaptee.RecentSchemaVersion;
            }
        }

        /// <summary>
        /// The privilege check runs before the adaptee is unmounted.
        /// </summary>
        public void Unmount()
        {
            CheckPrivilege("MountDismountDataVault");
            Adaptee.Unmount(false);
        }

        /// <summary>
        /// Matching compares the two application URIs through InstrumentUri.IsUriMatch, not object
        /// identity.
        /// </summary>
        private bool IsInstrumentMatch(Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument associated, Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument instrument)
        {
            return Mivotor.Torrerix.Instruments.Client.InstrumentUri.IsUriMatch(associated.ApplicationUri, instrument.ApplicationUri);
        }

        /// <summary>
        /// An empty instruments sequence means no filter and returns every workflow child.
        /// Otherwise a workflow is kept if it has no associated instruments, or if any associated
        /// instrument matches any given one. For example, with instruments {A}: a workflow tied to
        /// nothing is kept, one tied to {B} is kept only if B's URI matches A's, and one tied to
        /// {A, C} is kept. The filtered result is a deferred query, so instruments is enumerated
        /// again whenever it is evaluated; a null instruments throws from Count.
        /// </summary>
        public IEnumerable<Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow> GetWorkflows(IEnumerable<IInstrument> instruments)
        {
            if (instruments.Count() == 0)
            {
                return Children.OfType<Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow>();
            }

            return from workflow in Children.OfType<Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow>()
                   where workflow.AssociatedInstruments.Count() == 0 ||
                         workflow.AssociatedInstruments.Any(ai => instruments.Any(instrument => IsInstrumentMatch(ai, instrument)))
                   select workflow;
        }

        /// <summary>
        /// Every child that is a workflow, the same result as GetWorkflows with no instruments.
        /// </summary>
        public IEnumerable<Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow> Workflows
        {
            get
            {
                return Children.OfType<Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow>();
            }
        }

        /// <summary>
        /// Each Add overload forwards to Children.Add with the caller's operation; the overloads
        /// fix which item kinds can be passed to a vault.
        /// </summary>
        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IWorkflow workflow, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(workflow, operation);
        }

        /// <summary>
        /// The as cast yields null when the host's SDK wrapper is not an IDataVaultServer.
        /// </summary>
        public Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVaultServer Server
        {
            get
            {
                return Adaptee.Host.GetSdkWrapper() as Brimerel.Torrerix.Sdk.Interfaces.Data.IDataVaultServer;
            }
        }

        /// <summary>
        /// The read-only state is the adaptee's Locked flag. The setter goes through
        /// SetPropertyValue rather than writing Locked directly, and NotifyPropertyChanging names
        /// IsReadOnly as the one property a self-locked vault may change.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return Adaptee.Locked;
            }
            set
            {
                SetPropertyValue(value, () => IsReadOnly, (newValue) => Adaptee.Locked = newValue);
            }
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.ISpectraLibrary spectraLibrary, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(spectraLibrary, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IAuditTrail instrumentAuditTrail, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(instrumentAuditTrail, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IDataPresentationLayout layout, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(layout, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IAssociatedFile file, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(file, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IElectronicReport electronicReport, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(electronicReport, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionQuery injectionQuery, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(injectionQuery, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IReportTemplate reportTemplate, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(reportTemplate, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IInstrumentMethod instrumentMethod, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(instrumentMethod, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IProcessingMethod processingMethod, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(processingMethod, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence sequence, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(sequence, operation);
        }

        public void Add(Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder folder, Brimerel.Torrerix.Sdk.Interfaces.Data.Collections.AddOperation operation)
        {
            Children.Add(folder, operation);
        }
    }

}
