using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data.PlatformExtensions;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Types.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using CmComponent = Mivotor.Torrerix.Data.IComponent;
using IComponent = Brimerel.Torrerix.Sdk.Interfaces.Data.IComponent;
using CmComponentList = Mivotor.Torrerix.Data.IComponentList;
using CmPeakIdentificationList = Mivotor.Torrerix.Data.IPeakIdentificationList;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
    /// <summary>
    /// Adapter class for the TorrerixSerialization ComponentList
    /// </summary>
    internal sealed class ComponentList : NotificationAdapterItem<CmComponentList>, IComponentList, ICustomFieldCollectionsProvider
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ComponentList));
        private List<IComponent> m_CachedList;
        private FieldDefinitionCollection m_CustomFieldDefinitionCollectionAdapter;
        private ConcentrationLevelDefinitionCollection m_ConcentrationLevelDefinitionCollectionAdapter;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processingMethod">Parent processing method.</param>
        /// <param name="adaptee">Adaptee to wrap.</param>
        public ComponentList(IProcessingMethod processingMethod, CmComponentList adaptee) : base(adaptee)
        {
            // Used by NotifyPropertyChanging to check privileges.
            ProcessingMethod = processingMethod;

            // this is called when custom fields are removed from the concentration-levels-collection
            Adaptee.ConcentrationLevelCollection.CustomFieldRemoved += OnAdapteeConcentrationLevelCollectionCustomFieldRemoved;
            // The lambda reads DisplaySettings at use time, not at construction. One reader is
            // shared by the concentration level and custom field definition adapters.
            m_ComponentListColumnVisibilityReader = new ColumnVisibilityReader(() => Adaptee.Parent.DisplaySettings,
                "//ProcessingMethodColumnManagement[@type='ComponentColumnManagement']/IColumnVisibilityManagement");
        }
        
        /// <summary>
        /// Keeps each component's concentration levels in step with the collection. The removed
        /// field's display name is dropped from every component. Errors are logged and swallowed so
        /// they do not reach the code raising the event.
        /// </summary>
        private void OnAdapteeConcentrationLevelCollectionCustomFieldRemoved(object sender, EventArgs e)
        {
            try
            {
                if (e is Mivotor.Torrerix.Data.CustomFieldCollectionEventArgs args && args.PropertyDescriptor != null)
                {
                    // Enumerating here builds the cached wrappers if they do not exist yet.
                    foreach (var comp in this) //component
                    {
                        // Only components whose levels are the concrete
                        // ConcentrationLevelCollection are updated.
                        if (comp.ConcentrationLevels is ConcentrationLevelCollection concentrationLevels && args.PropertyDescriptor.DisplayName != null)
                        {
                            concentrationLevels.Remove(args.PropertyDescriptor.DisplayName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                s_Logger.Error("Failed to remove custom field",ex);
            }
        }

        /// <summary>
        /// Forwards a component edit as ItemChanged at the component's current index. The index is
        /// looked up at event time rather than cached. Senders not in the cache are ignored.
        /// </summary>
        private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var component = sender as IComponent;
            if (component != null)
            {
                var index = CachedList.IndexOf(component);
                if (index >= 0)
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        /// <summary>
        /// Same as OnComponentPropertyChanged, but raised before the change as ItemChanging.
        /// </summary>
        private void OnComponentPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            var component = sender as IComponent;
            if (component != null)
            {
                var index = CachedList.IndexOf(component);
                if (index >= 0)
                    OnListChanging(new ListChangingEventArgs(ListChangingType.ItemChanging, index));
            }
        }

        /// <summary>
        /// Parent ProcessingMethod of this instance
        /// </summary>
        [NotNull]
        internal IProcessingMethod ProcessingMethod { get; private set; }

        #region Proxy

        /// <summary>
        /// Cached list for indexer access
        /// </summary>
        private List<IComponent> CachedList
        {
            get
            {
                // Built once from the adaptee's contents on first access and never rebuilt
                // afterwards.
                if (m_CachedList == null)
                {
                    m_CachedList = new List<IComponent>();
                    foreach (var comp in Adaptee)
                    {
                        // We will always return the same IComponent wrapper for the underlying
                        // IComponent, because we never remove from the underlying list. If we
                        // ever improve ComponentList's implementation to support removing, then
                        // we will have to rethink this strategy and keep a Dictionary of weak 
                        // references instead. Do NOT cache indexes (e.g. on constructing a 
                        // ComponentWrapper) because that may go stale in case an insertion evicts 
                        // the Component from its previous index. 
                        var componentWrapper = new Component(this, comp);
                        // Subscribing here makes every component edit raise ListChanging and
                        // ListChanged on this list.
                        componentWrapper.PropertyChanging += OnComponentPropertyChanging;
                        componentWrapper.PropertyChanged += OnComponentPropertyChanged;
                        m_CachedList.Add(componentWrapper);
                    }
                }
                return m_CachedList;
            }
        }

        /// <summary>
        /// Gets the SDK wrapper for the given adaptee if one exists in the current wrapper
        /// list; otherwise it returns null.
        /// </summary>
        /// <param name="adaptee">The adaptee.</param>
        /// <returns>
        /// The SDK wrapper if one exists for the given adaptee in the wrapper list;
        /// otherwise <c>null</c>.
        /// </returns>
        internal IComponent GetSdkWrapper(CmComponent adaptee)
        {
            // Matches by reference, since == on interface types compares references.
            return m_CachedList?.FirstOrDefault(c => ((IAdapterItem<CmComponent>)c).Adaptee == adaptee);
        }

        /// <summary>
        /// Called when a component's sub-property (e.g. compound name) is changed.
        /// </summary>
        public event EventHandler<ListChangedEventArgs> ListChanged;
        /// <summary>
        /// Called when a component's sub-property is going to be changed
        /// </summary>
        public event EventHandler<ListChangingEventArgs> ListChanging;

        private void OnListChanged(ListChangedEventArgs e)
        {
            // Copying to a local prevents a handler removed between the null check and the call
            // from causing a NullReferenceException.
            var handler = ListChanged;
            handler?.Invoke(this, e);
        }

        private void OnListChanging(ListChangingEventArgs e)
        {
            var handler = ListChanging;
            handler?.Invoke(this, e);
        }
        /// <summary>
        /// Checks the validity of the change and raises the NotifyPropertyChanging event
        /// </summary>
        /// <param name="info">the name of the property which shall be modified</param>
        protected override void NotifyPropertyChanging(string info)
        {
            // Changing CustomFieldDefinitions requires the ManageComponentVariables privilege.
            // This check runs before the base change notification. Other properties skip the
            // check.
            if (ProcessingMethod != null && this.CheckPropertyName(info, () => this.CustomFieldDefinitions))
                ProcessingMethod.CheckPrivilege("ManageComponentVariables");

            base.NotifyPropertyChanging(info);
        }
        #endregion

        #region IEnumerable implementation

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.IEnumerator"/> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return CachedList.GetEnumerator();
        }

        #endregion

        #region IComponentList implementation

        private readonly ColumnVisibilityReader m_ComponentListColumnVisibilityReader;
        
        /// <summary>
        /// Gets the concentration level definition collection
        /// </summary>
        public IConcentrationLevelDefinitionCollection ConcentrationLevelDefinitions
        {
            get
            {
                // Created on first access and reused for every later call.
                if (m_ConcentrationLevelDefinitionCollectionAdapter == null)
                    m_ConcentrationLevelDefinitionCollectionAdapter = new ConcentrationLevelDefinitionCollection((Adaptee as CmPeakIdentificationList).ConcentrationLevelCollection, m_ComponentListColumnVisibilityReader);

                return m_ConcentrationLevelDefinitionCollectionAdapter;
            }
        }
        
        /// <summary>
        /// Custom field definition collection.
        /// </summary>
        public IFieldDefinitionCollection CustomFieldDefinitions
        {
            get
            {
                if (m_CustomFieldDefinitionCollectionAdapter == null)
                {
                    m_CustomFieldDefinitionCollectionAdapter = new FieldDefinitionCollection(
                        (Adaptee as CmPeakIdentificationList).CustomFieldCollection, this,
                        FieldDefinitionContext.ComponentList, m_ComponentListColumnVisibilityReader);

                    // Hooked only once, inside the null check, so the subscription is never
                    // duplicated. Changes in the child collection are then reported as changes of
                    // CustomFieldDefinitions.
                    HookChildListNotification(m_CustomFieldDefinitionCollectionAdapter,
                        () => CustomFieldDefinitions);
                }

                return m_CustomFieldDefinitionCollectionAdapter;
            }
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        /// <param name="index">The index of the item to get.</param>
        /// <returns>The item at the specified index.</returns>
        public IComponent this[int index]
        {
            // Unlike the audit trail list, an out-of-range index throws here.
            get { return CachedList[index]; }
        }

        #endregion

        #region Implementation of IEnumerable<IComponent>

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        IEnumerator<IComponent> IEnumerable<IComponent>.GetEnumerator()
        {
            return CachedList.GetEnumerator();
        }

        #endregion


        IEnumerable<ICustomFieldCollection> ICustomFieldCollectionsProvider.GetCustomFieldCollections()
        {
            // Evaluated lazily, giving one custom field collection per component in list order.
            return this.Select(comp => comp.CustomFields);
        }
    }
}
