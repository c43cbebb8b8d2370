using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Common.InjectionQuery;
using Mivotor.Torrerix.Data;
using ChildCollection = Brimerel.Torrerix.Sdk.Data.Collections.ChildCollection;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Implementation of the <see cref="IInjectionQuery"/> interface.
    /// </summary>
    internal class InjectionQuery : ParentItem<Mivotor.Torrerix.Data.IInjectionQueryDataItem>, Interfaces.Data.IInjectionQuery
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionQuery"/> class.
        /// </summary>
        /// <param name="adaptee">The <see cref="Mivotor.Torrerix.Data.IInjectionQueryDataItem"/> to forward calls to.</param>
        public InjectionQuery(Mivotor.Torrerix.Data.IInjectionQueryDataItem adaptee)
        {
            Initialize(adaptee);
        }

        #endregion Constructors

        #region Public Members

        /// <summary>
        /// A list of all <see cref="Interfaces.Data.IAssociatedFile"/>s.
        /// </summary>
        /// <value>A list of all associated files.</value>
        /// <exception cref="SdkException">
        /// Child Collection of <see cref="DataItem{T}"/> is not set to <see cref="ChildCollection"/>.
        /// </exception>
        public IList<Interfaces.Data.IAssociatedFile> AssociatedFiles
        {
            get
            {
                // The observers below need the concrete ChildCollection type. Any other Children
                // implementation is reported as an internal error rather than returning a list
                // that is not hooked up.
                ChildCollection childCollection = Children as ChildCollection;
                if (childCollection == null)
                    throw new SdkException(ImplResources.InternalError);

                // The observer is held only weakly, so a new one is built whenever none exists yet
                // or the previous one has been collected. Callers keep it alive by holding the
                // returned list.
                if ((m_AssociatedFiles == null) || (!m_AssociatedFiles.IsAlive))
                {
                    m_AssociatedFiles = new WeakReference<ChildCollectionObserver<IAssociatedFileList, IAssociatedFile, Interfaces.Data.IAssociatedFile>>(
                        new ChildCollectionObserver<IAssociatedFileList, IAssociatedFile, Interfaces.Data.IAssociatedFile>(Adaptee.AssociatedFiles, Adaptee, childCollection));
                }
                return m_AssociatedFiles.Target;
            }
        }

        /// <summary>
        /// A list of all <see cref="Interfaces.Data.IDataPresentationLayout"/>s.
        /// </summary>
        /// <value>A list of all data presentation layouts.</value>
        /// <exception cref="SdkException">
        /// Child Collection of <see cref="DataItem{T}"/> is not set to <see cref="ChildCollection"/>.
        /// </exception>
        public IList<Interfaces.Data.IDataPresentationLayout> DataPresentationLayouts
        {
            get
            {
                // The same rule as for AssociatedFiles applies: the Children collection must be a
                // ChildCollection.
                ChildCollection childCollection = Children as ChildCollection;
                if (childCollection == null)
                    throw new SdkException(ImplResources.InternalError);

                // A new observer is built when none exists or the weakly held one has been
                // collected.
                if ((m_DataPresentationLayouts == null) || (!m_DataPresentationLayouts.IsAlive))
                {
                    m_DataPresentationLayouts = new WeakReference<ChildCollectionObserver<IDataPresentationLayoutList, IDataPresentationLayout, Interfaces.Data.IDataPresentationLayout>>(
                        new ChildCollectionObserver<IDataPresentationLayoutList, IDataPresentationLayout, Interfaces.Data.IDataPresentationLayout>(Adaptee.DataPresentationLayouts, Adaptee, childCollection));
                }
                return m_DataPresentationLayouts.Target;
            }
        }

        /// <summary>
        /// A list of all <see cref="IReportTemplate"/>s.
        /// </summary>
        /// <value>A list of the report templates of the query.</value>
        /// <exception cref="SdkException">
        /// Child Collection of <see cref="DataItem{T}"/> is not set to <see cref="ChildCollection"/>.
        /// </exception>
        public IList<Interfaces.Data.IReportTemplate> ReportTemplates
        {
            get
            {
                // The same rule as for AssociatedFiles applies: the Children collection must be a
                // ChildCollection.
                ChildCollection childCollection = Children as ChildCollection;
                if (childCollection == null)
                    throw new SdkException(ImplResources.InternalError);

                // A new observer is built when none exists or the weakly held one has been
                // collected.
                if ((m_ReportTemplates == null) || (!m_ReportTemplates.IsAlive))
                {
                    m_ReportTemplates = new WeakReference<ChildCollectionObserver<IReportDefinitionList, IReportDefinition, Interfaces.Data.IReportTemplate>>(
                        new ChildCollectionObserver<IReportDefinitionList, IReportDefinition, Interfaces.Data.IReportTemplate>(Adaptee.ReportDefinitions, Adaptee, childCollection));
                }
                return m_ReportTemplates.Target;
            }
        }

        /// <summary>
        /// Executes this instance on the data vault it is stored in.
        /// </summary>
        /// <returns>The list of injections that were found matching the query.</returns>
        /// <exception cref="SdkException">
        /// Sdk wrapper not found.<br/>
        /// <paramref name="dataVault"/> is not an <see cref="IDataItemAdapter"/>.
        /// </exception>
        public IEnumerable<Interfaces.Data.IInjection> Execute()
        {
            // This runs the query on the vault that stores it. The null check, privilege checks
            // and adapter checks of the overload all apply.
            return Execute(DataVault);
        }

        /// <summary>
        /// Executes this instance on the given data vault <paramref name="dataVault"/>.
        /// </summary>
        /// <param name="dataVault">The <see cref="IDataVault"/> on which to execute the query on.</param>
        /// <returns>The list of injections that were found matching the query.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataVault"/> is null.</exception>
        /// <exception cref="SdkException">
        /// Sdk wrapper not found.<br/>
        /// <paramref name="dataVault"/> is not an <see cref="IDataItemAdapter"/>.
        /// </exception>
        public IEnumerable<Interfaces.Data.IInjection> Execute(Interfaces.Data.IDataVault dataVault)
        {
            // The vault is checked for null before any privilege check, so a null argument raises
            // ArgumentNullException rather than a privilege error.
            if (dataVault == null)
                throw new System.ArgumentNullException("dataVault");

            // Both the target vault and this query must grant ExecuteQuery. If either check
            // throws, nothing is loaded or executed.
            dataVault.CheckPrivilege("ExecuteQuery");
            this.CheckPrivilege("ExecuteQuery");

            {
                // Only SDK adapters expose the internal data source. Any other IDataVault
                // implementation is treated as an internal error.
                IDataItemAdapter adapter = dataVault as IDataItemAdapter;
                if (adapter == null)
                    throw new SdkException(ImplResources.InternalError);
                {
                    IDataSource dataSource = adapter.Adaptee as IDataSource;
                    if (dataSource == null)
                        throw new SdkException(ImplResources.InternalError);


                    // Get additional data from internal injectionQuery and hook them 
                    IInjectionQueryDataModel injection, view;
                    // The stored XML is parsed into an injection model and a view model so that
                    // both can be rebound to the chosen data source. Either model may be null, and
                    // a null model is passed back unchanged to the save below.
                    InjectionQueryDataModel.LoadInjectionQueryFromXml(Adaptee.XmlData, out injection, out view);
                    if (injection != null)
                    {
                        // If the data source does not implement ISupportDataBaseQuery, the "as"
                        // cast assigns null here.
                        injection.QueryDataSource = dataSource as ISupportDataBaseQuery;
                    }

                    if (view != null)
                    {
                        view.QueryDataSource = dataSource as ISupportDataBaseQuery;
                    }
                    // The rebound models are serialized again, so the executed XML differs from
                    // Adaptee.XmlData only in its query data source.
                    string xmlData = InjectionQueryDataModel.SaveInjectionQueryToXml(injection, view);

                    // A temporary item named "temp" carries the rebound XML, so Adaptee.XmlData
                    // itself is never changed by executing.
                    var internalInjectionQueryDataItem = new InjectionQueryDataItem("temp", xmlData);
                    // Select is deferred, so each result is mapped to its SDK wrapper only while
                    // the caller enumerates. A result without an IInjection wrapper comes back as
                    // null and is not skipped.
                    return Query.Execute(internalInjectionQueryDataItem, dataSource).Select(
                        (internalInjection) => internalInjection.GetSdkWrapper() as Interfaces.Data.IInjection);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether to use detector recorded light or set fixed using <see cref="DefaultChannel"/>
        /// </summary>
        /// <value>The default channel value.</value>
        public string DefaultChannel
        {
            get
            {
                // This is the adaptee's preferred channel, passed through unchanged.
                return Adaptee.PreferredChannel;
            }

            set
            {
                SetPropertyValue(value,
                                 () => DefaultChannel,
                                 (newValue) =>
                {
                    Adaptee.PreferredChannel = newValue;
                });
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IDataPresentationLayout"/> to use as standard view when associated injections are viewed on this instance.
        /// </summary>
        /// <value>The default <see cref="IDataPresentationLayout"/>.</value>
        ///<exception cref="SdkException"><see cref="DefaultDataPresentationLayoutName"/> is not null, but <see cref="DataPresentationLayouts"/> does not contain default view.<br/>
        /// <paramref name="value"/> is not an <see cref="IDataItemAdapter"/>.
        /// </exception>
        public Interfaces.Data.IDataPresentationLayout DefaultDataPresentationLayout
        {
            get
            {
                // The name is only tested for presence in the layout list. The object returned is
                // whatever PreferredDataPresentationLayout holds, and null is returned if any of
                // the three conditions fails.
                if (!string.IsNullOrEmpty(DefaultDataPresentationLayoutName)
                    && Adaptee.DataPresentationLayouts.ContainsKey(DefaultDataPresentationLayoutName)
                    && Adaptee.PreferredDataPresentationLayout != null)
                {
                    return Adaptee.PreferredDataPresentationLayout.GetSdkWrapper() as Interfaces.Data.IDataPresentationLayout;
                }

                return null;
            }

            set
            {
                SetPropertyValue(value,
                                 () => DefaultDataPresentationLayout,
                                 (newValue) =>
                                     {
                                         IDataPresentationLayout reportDefinitionAdaptee = null;
                                         // A null value clears the preferred layout.
                                         if (newValue != null)
                                         {
                                             IDataItemAdapter adapter = newValue as IDataItemAdapter;
                                             if (adapter == null)
                                                 throw new SdkException(ImplResources.InternalError);

                                             // Null is stored both for a null value and for an
                                             // adapter whose adaptee is not an
                                             // IDataPresentationLayout.
                                             reportDefinitionAdaptee = adapter.Adaptee as IDataPresentationLayout;
                                         }
                                         // Only the object reference is set here. The getter keeps
                                         // returning null until DefaultDataPresentationLayoutName
                                         // is also set to a name contained in
                                         // DataPresentationLayouts.
                                         Adaptee.PreferredDataPresentationLayout = reportDefinitionAdaptee;
                                     });
            }
        }

        /// <summary>
        /// Gets or sets the default name of the <see cref="IDataPresentationLayout"/> to use as standard view when associated injections are viewed on this instance.
        /// </summary>
        /// <value>The default dataPresentationLayout name.</value>
        public string DefaultDataPresentationLayoutName
        {
            get
            {
                return Adaptee.PreferredDataPresentationLayoutName;
            }

            set
            {
                SetPropertyValue(value,
                                 () => DefaultDataPresentationLayoutName,
                                 (newValue) =>
                                     {
                                         Adaptee.PreferredDataPresentationLayoutName = newValue;
                                     });
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IReportTemplate"/> to use for report creation when associated injections are viewed on this instance.
        /// </summary>
        /// <value>The default <see cref="IReportTemplate"/>.</value>
        /// <exception cref="SdkException"><see cref="DefaultReportTemplateName"/> is not null, but <see cref="ReportTemplates"/> does not contain default reportDefinition.<br/>
        /// <paramref name="value"/> is not an <see cref="IDataItemAdapter"/>.
        /// </exception>
        public Interfaces.Data.IReportTemplate DefaultReportTemplate
        {
            get
            {
                // The name is only tested for presence in ReportDefinitions. The object returned
                // is whatever PreferredReportDefinition holds, and null is returned if any of the
                // three conditions fails.
                if (!string.IsNullOrEmpty(DefaultReportTemplateName)
                    && Adaptee.ReportDefinitions.ContainsKey(DefaultReportTemplateName)
                    && Adaptee.PreferredReportDefinition != null)
                {
                    return Adaptee.PreferredReportDefinition.GetSdkWrapper() as Interfaces.Data.IReportTemplate;
                }

                return null;
            }

            set
            {
                SetPropertyValue(value,
                                 () => DefaultReportTemplate,
                                 (newValue) =>
                                     {
                                         IReportDefinition reportDefinitionAdaptee = null;
                                         // A null value clears the preferred report definition.
                                         if (newValue != null)
                                         {
                                             IDataItemAdapter adapter = newValue as IDataItemAdapter;
                                             if (adapter == null)
                                                 throw new SdkException(ImplResources.InternalError);

                                             // Null is stored both for a null value and for an
                                             // adapter whose adaptee is not an IReportDefinition.
                                             reportDefinitionAdaptee = adapter.Adaptee as IReportDefinition;
                                         }
                                         // Only the object reference is set here. The getter keeps
                                         // returning null until DefaultReportTemplateName is also
                                         // set to a name contained in ReportDefinitions.
                                         Adaptee.PreferredReportDefinition = reportDefinitionAdaptee;
                                     });
            }
        }

        /// <summary>
        /// Gets or sets the default name of the <see cref="IReportTemplate"/> to use for report creation when associated injections are viewed on this instance.
        /// </summary>
        /// <value>The default reportDefinition name.</value>
        public string DefaultReportTemplateName
        {
            get
            {
                return Adaptee.PreferredReportDefinitionName;
            }

            set
            {
                SetPropertyValue(value,
                                 () => DefaultReportTemplateName,
                                 (newValue) => { Adaptee.PreferredReportDefinitionName = newValue; });
            }
        }

        #endregion Public Members

        #region IInternalDataItem Overrides

        /// <summary>
        /// Hooks up child collection observer.
        /// </summary>
        /// <param name="childCollection">Child collection.</param>
        protected override void HookUpChildCollectionObserver(ChildCollection childCollection)
        {
            // The base hooks up first. An observer is then created only if none exists or it has
            // been collected, so an observer already handed out by a list property is reused
            // rather than duplicated.
            base.HookUpChildCollectionObserver(childCollection);

            if ((m_AssociatedFiles == null) || (!m_AssociatedFiles.IsAlive))
            {
                m_AssociatedFiles = new WeakReference<ChildCollectionObserver<IAssociatedFileList, IAssociatedFile, Interfaces.Data.IAssociatedFile>>(
                    new ChildCollectionObserver<IAssociatedFileList, IAssociatedFile, Interfaces.Data.IAssociatedFile>(Adaptee.AssociatedFiles, Adaptee, childCollection));
            }

            if ((m_DataPresentationLayouts == null) || (!m_DataPresentationLayouts.IsAlive))
            {
                m_DataPresentationLayouts = new WeakReference<ChildCollectionObserver<IDataPresentationLayoutList, IDataPresentationLayout, Interfaces.Data.IDataPresentationLayout>>(
                    new ChildCollectionObserver<IDataPresentationLayoutList, IDataPresentationLayout, Interfaces.Data.IDataPresentationLayout>(Adaptee.DataPresentationLayouts, Adaptee, childCollection));
            }

            if ((m_ReportTemplates == null) || (!m_ReportTemplates.IsAlive))
            {
                m_ReportTemplates = new WeakReference<ChildCollectionObserver<IReportDefinitionList, IReportDefinition, Interfaces.Data.IReportTemplate>>(
                    new ChildCollectionObserver<IReportDefinitionList, IReportDefinition, Interfaces.Data.IReportTemplate>(Adaptee.ReportDefinitions, Adaptee, childCollection));
            }
        }

        /// <summary>
        /// Gets the privilege identifiers to be checked before <paramref name="operation"/> is allowed to proceed.
        /// </summary>
        /// <param name="operation">The <see cref="PrivilegedOperation"/> that should be checked.</param>
        /// <returns>The privilege identifiers to check for.</returns>
        protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
        {
            // The base identifiers are kept, and the query-specific privilege is added to them.
            var ids = new List<string>(base.OnGetPrivilegeIds(operation));
            // Any operation not listed below, including query execution, gets only the base
            // identifiers. Execute checks ExecuteQuery itself.
            switch (operation)
            {
                case PrivilegedOperation.Create:
                    ids.Add("CreateQuery");
                    break;
                case PrivilegedOperation.Copy:
                    ids.Add("CopyQuery");
                    break;
                case PrivilegedOperation.Move:
                    ids.Add("MoveQuery");
                    break;
                case PrivilegedOperation.Delete:
                    ids.Add("DeleteQuery");
                    break;
                case PrivilegedOperation.Rename:
                    ids.Add("RenameQuery");
                    break;
                case PrivilegedOperation.Modify:
                    ids.Add("ModifyQuery");
                    break;
            }
            return ids;
        }

        /// <summary>
        /// Resets the none SDK specific adapter objects (only called when the adaptee has been set anew).
        /// </summary>
        protected override void ResetAdapters()
        {
            // Dropping the weak references makes the next access build observers over the new
            // adaptee's lists instead of the old ones.
            base.ResetAdapters();

            m_AssociatedFiles = null;
            m_DataPresentationLayouts = null;
            m_ReportTemplates = null;
        }

        #endregion IInternalDataItem Overrides
        #region Private Members

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>The query.</value>
        private Mivotor.Torrerix.Data.InjectionQuery Query
        {
            get
            {
                // The query is created on first use and reused for every Execute call on this
                // instance.
                if (m_Query == null)
                {
                    m_Query = new Mivotor.Torrerix.Data.InjectionQuery();
                }
                return m_Query;
            }
        }

        #endregion Private Members
        #region Private Members

        /// <summary>
        /// These observers are held weakly, so this item alone never keeps them alive.
        /// </summary>
        WeakReference<ChildCollectionObserver<IAssociatedFileList, IAssociatedFile, Interfaces.Data.IAssociatedFile>> m_AssociatedFiles;
        WeakReference<ChildCollectionObserver<IDataPresentationLayoutList, IDataPresentationLayout, Interfaces.Data.IDataPresentationLayout>> m_DataPresentationLayouts;
        WeakReference<ChildCollectionObserver<IReportDefinitionList, IReportDefinition, Interfaces.Data.IReportTemplate>> m_ReportTemplates;
        /// <summary>
        /// This field is not cleared by ResetAdapters, so it survives a change of adaptee.
        /// </summary>
        Mivotor.Torrerix.Data.InjectionQuery m_Query;

        #endregion Private Members
    }
}
