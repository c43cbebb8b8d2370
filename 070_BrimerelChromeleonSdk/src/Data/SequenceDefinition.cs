/*
 * Wraps a sequence definition from the data layer for the SDK. Adapters for custom fields and the
 * single injection are built on first access. When the custom field adapter is created, it is
 * hooked into this item's child-list notifications. ResetAdapters unhooks and drops it, so the
 * next CustomFields read builds a fresh one from the current adaptee. Rename and Modify operations
 * require one extra privilege id on top of those from the base class. Layout, notification
 * settings and associated instrument methods are wrapped on each read and not cached in this
 * class.
 */
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Types.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Represents the DataVault implementation of the <see cref="ISequenceDefinition"/> interface.
    /// </summary>
    internal class SequenceDefinition : ParentItem<Mivotor.Torrerix.Data.ISequenceDefinition>, Interfaces.Data.ISequenceDefinition
    {
        /// <summary>
        /// Lazily created adapters. Only the custom field adapter is cleared by ResetAdapters, so
        /// the single injection adapter survives a reset.
        /// </summary>
        private ParentCustomFieldCollection m_CustomFieldCollectionAdapter;
        private SingleInjection m_SingleInjectionAdapter;

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="SequenceDefinition"/> class.
        /// </summary>
        public SequenceDefinition(Mivotor.Torrerix.Data.ISequenceDefinition adaptee)
        {
            Initialize(adaptee);
        }

        protected override void ResetAdapters()
        {
            base.ResetAdapters();

            if (m_CustomFieldCollectionAdapter != null)
            {
                // Unhooks with the same type arguments and property selector that CustomFields
                // used when hooking. It then clears the field so the next read recreates the
                // adapter.
                this.UnHookChildListNotification<ParentCustomFieldCollection, IParentCustomFieldCollection>(m_CustomFieldCollectionAdapter, () => CustomFields);
                m_CustomFieldCollectionAdapter = null;
            }
        }

        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            // Copies the base privilege ids into a new list so the extra id can be appended. For
            // example, Modify yields the base ids plus ModifyEWorkflow, while Delete or any other
            // operation gets only the base ids.
            var baseResult = new List<string>(base.OnGetPrivilegeIds(operation));

            if(operation == PrivilegedOperation.Rename || operation == PrivilegedOperation.Modify)
            {
                baseResult.Add("ModifyEWorkflow");
            }
            return baseResult;
        }

        #region ISequenceDefinition Members

        public IParentCustomFieldCollection CustomFields
        {
            get
            {
                if (m_CustomFieldCollectionAdapter == null)
                {
                    m_CustomFieldCollectionAdapter = new ParentCustomFieldCollection(Adaptee.CustomFields, Adaptee.CustomFieldValues, FieldDefinitionContext.Sequence);

                    this.HookChildListNotification<ParentCustomFieldCollection, IParentCustomFieldCollection>(m_CustomFieldCollectionAdapter, () => CustomFields);
                }

                return m_CustomFieldCollectionAdapter;
            }
        }

        public ISequenceLayout SequenceLayout
        {
            // The as cast yields null if the wrapper returned for the layout is not an
            // ISequenceLayout.
            get { return Adaptee.Layout.GetSdkWrapper() as ISequenceLayout; }
        }

        public INotificationSettings NotificationSettings
        {
            get
            {
                // Builds a new NotificationSettings wrapper on every read, or returns null when
                // the adaptee has none.
                return Adaptee.NotificationSettings != null ? new Types.NotificationSettings(Adaptee.NotificationSettings) : null;
            }
        }

        public bool HasPreferredReportDefinition
        {
            // True only when the stored preferred report definition is neither null nor an empty
            // string.
            get { return !string.IsNullOrEmpty(Adaptee.PreferredReportDefinition); }
        }

        public ISingleInjection SingleInjection
        {
            get
            {
                if (m_SingleInjectionAdapter == null)
                {
                    m_SingleInjectionAdapter = new SingleInjection(this.Adaptee.SingleInjection);

                }

                return m_SingleInjectionAdapter;
            }
        }

        /// <summary>
        /// Gets the instrument methods associated with this sequence definition.
        /// </summary>
        public IEnumerable<IInstrumentMethod> AssociatedInstrumentMethods
        {
            get 
            {
                // This is a lazy iterator, so the underlying list is read only when enumeration
                // starts. An element whose wrapper is not an IInstrumentMethod comes out as null
                // rather than being skipped.
                foreach (var associatedMethod in Adaptee.AssociatedInstrumentMethods)
                {
                    yield return associatedMethod.Method.GetSdkWrapper() as IInstrumentMethod;
                }
            }
        }
        #endregion

    }
}
