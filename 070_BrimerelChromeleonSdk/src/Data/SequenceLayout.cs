using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Represents the layout of <see cref="ISequenceDefinition">sequence definition</see>.
    /// </summary>
    internal class SequenceLayout : ParentItem<Mivotor.Torrerix.Data.ISequenceLayout>, ISequenceLayout
    {
        private WorkflowInjectionList m_WorkflowInjectionListAdapter;
        private readonly ColumnVisibilityReader m_ColumnVisibilityReader;

        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceLayout"/> class
        /// </summary>
        /// <param name="adaptee">The layout whose interface to adapt</param>
        public SequenceLayout(Mivotor.Torrerix.Data.ISequenceLayout adaptee)
        {
            Initialize(adaptee);
            // The lambda reads TableLayout each time it is used, so the reader follows the
            // adaptee's current table layout.
            m_ColumnVisibilityReader = new ColumnVisibilityReader(() => Adaptee.TableLayout,
                "//SequenceLayoutColumnManagement/IColumnVisibilityManagement");
        }

        /// <summary>
        /// Renaming or modifying a layout also requires ModifyEWorkflow, as for sequence
        /// definitions.
        /// </summary>
        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            var baseResult = new List<string>(base.OnGetPrivilegeIds(operation));

            if (operation == PrivilegedOperation.Rename || operation == PrivilegedOperation.Modify)
            {
                baseResult.Add("ModifyEWorkflow");
            }
            return baseResult;

        }

        protected override void ResetAdapters()
        {
            base.ResetAdapters();

            if (m_WorkflowInjectionListAdapter != null)
            {
                // Both the list and the property notifications are removed before disposal,
                // mirroring the two hooks made in Injections.
                this.UnHookChildListNotification<WorkflowInjectionList, IWorkflowInjectionList>(m_WorkflowInjectionListAdapter,
                    () => Injections);
                this.UnHookChildPropertyNotification(m_WorkflowInjectionListAdapter, () => Injections);
                // Disposed as well as dropped, so the next read of Injections builds a new list.
                m_WorkflowInjectionListAdapter.Dispose();
                m_WorkflowInjectionListAdapter = null;
            }
        }

        #region ISequenceLayout members

        /// <summary>
        /// Gets a value indicating whether to use a bracket before the sequence footer.
        /// </summary>
        public bool UseBracketBeforeSequenceFooter
        {
            get { return Adaptee.UseBracketBeforeSequenceFooter; }
        }

        /// <summary>
        /// Gets a value indicating whether to use a bracket after the sequence header.
        /// </summary>
        public bool UseBracketAfterSequenceHeader
        {
            get { return Adaptee.UseBracketAfterSequenceHeader; }
        }

        /// <summary>
        /// Gets the maximum number of samples per bracket.
        /// </summary>
        public int MaxSamplesPerBracket
        {
            get { return Adaptee.MaxSamplesPerBracket; }
        }

        /// <summary>
        /// Gets the maximum number of brackets within a sequence.
        /// </summary>
        public int MaxBrackets
        {
            get { return Adaptee.MaxBrackets; }
        }

        /// <summary>
        /// Gets the number of blank injections which are used between brackets.
        /// </summary>
        public int NumberOfAlternatingBrackets
        {
            get { return Adaptee.NumberOfAlternatingBrackets; }
        }

        /// <summary>
        /// Gets the injections which are defined in this sequence.
        /// </summary>
        public IWorkflowInjectionList Injections
        {
            get
            {
                // Checked on every read, even when the list is already cached; Children of any
                // other type throws InternalError.
                ChildCollection childCollection = Children as ChildCollection;
                if (childCollection == null)
                {
                    throw new Interfaces.Common.SdkException(Properties.ImplResources.InternalError);
                }

                if (m_WorkflowInjectionListAdapter == null)
                {
                    m_WorkflowInjectionListAdapter = new WorkflowInjectionList(Adaptee.Samples, Adaptee, childCollection, m_ColumnVisibilityReader);
                    // Make sure we re-pick the adapter when the adaptee's injections change
                    this.HookChildListNotification<WorkflowInjectionList, IWorkflowInjectionList>(m_WorkflowInjectionListAdapter, () => Injections);
                    // The property hook is needed as well as the list hook; ResetAdapters removes
                    // both.
                    this.HookChildPropertyNotification(m_WorkflowInjectionListAdapter, () => Injections);
                }
                return m_WorkflowInjectionListAdapter;
            }
        }

        #endregion
    }
}
