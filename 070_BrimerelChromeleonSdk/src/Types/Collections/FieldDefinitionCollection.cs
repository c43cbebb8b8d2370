/*
 * Presents a custom-field collection as SDK field definitions. Each underlying ICustomField is
 * wrapped in a numeric, date/time or string definition, chosen by its type definition. Wrappers
 * are cached per instance, so index, name and enumeration lookups return the same object between
 * calls. An optional column-visibility reader reorders the list and applies hidden flags. Add and
 * Remove raise ListChanging before they change the adaptee and ListChanged after it. When a
 * collections provider is set, they also forward both events to each external collection that is a
 * concrete CustomFieldCollection. The index for each external collection is captured before the
 * change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Torrerix.CustomVariableManager;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;
using DataTypes = Mivotor.Torrerix.Common.DataTypes;
using ICustomField = Mivotor.Torrerix.Data.ICustomField;
using ICustomFieldCollection = Mivotor.Torrerix.Data.ICustomFieldCollection;
using SdkCustomField = Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField;
using SdkCustomFieldCollection = Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection;

namespace Brimerel.Torrerix.Sdk.Types.Collections
{
    /// <summary>
    /// Implementation of IFieldDefinitionCollection that uses an ICustomFieldCollection
    /// to provide its values
    /// </summary>
    internal class FieldDefinitionCollection : IFieldDefinitionCollection, IListNotifications
    {
        #region NotificationInfo inner class
        /// <summary>
        /// Pairs an external collection with the index to report to it. The index is stored rather
        /// than recomputed because it has to be read before the adaptee changes, and both the
        /// Changing and Changed notifications must report that same position.
        /// </summary>
        private class NotificationInfo
        {
            public NotificationInfo(SdkCustomFieldCollection collection, int affectedIndex)
            {
                Collection = collection;
                AffectedIndex = affectedIndex;
            }
            public SdkCustomFieldCollection Collection { get; private set; }
            public int AffectedIndex { get; private set; }
        }
        #endregion


        #region construction / destruction

        /// <summary>
        /// Constructs FieldDefinitionCollection
        /// </summary>
        /// <param name="fieldCollectionAdaptee">field collection to get the value from</param>
        /// <param name="context">index context</param>
        internal FieldDefinitionCollection(ICustomFieldCollection fieldCollectionAdaptee, FieldDefinitionContext context)
        {
            // Without the longer constructor, CollectionsProvider and m_ColumnVisibilityReader
            // stay null. In that case Add and Remove notify no external collections, and no sort
            // order or hidden flags are applied.
            FieldCollectionAdaptee = fieldCollectionAdaptee;
            CollectionContext = context;
        }

        /// <summary>
        /// Chains to the first constructor and then stores the provider and the reader. Either may
        /// be null; every use checks for null and treats it as absent.
        /// </summary>
        internal FieldDefinitionCollection(ICustomFieldCollection fieldCollectionAdaptee, ICustomFieldCollectionsProvider collectionsProvider, 
            FieldDefinitionContext context, ColumnVisibilityReader columnVisibilityReader):this(fieldCollectionAdaptee, context)
        {
            CollectionsProvider = collectionsProvider;
            m_ColumnVisibilityReader = columnVisibilityReader;
        }



        #endregion


        #region protected methods, properties
        /// <summary>
        /// The context for which associated CustomFields are defined
        /// </summary>
        protected FieldDefinitionContext CollectionContext
        {
            get; set;
        }

        /// <summary>
        /// When non-null, Add and Remove forward their Changing and Changed notifications to the
        /// collections this provider returns.
        /// </summary>
        protected ICustomFieldCollectionsProvider CollectionsProvider
        {
            get; set;
        }
        /// <summary>
        /// A list of previously created field definitions.
        /// This is used to cache created custom field adapters. The idea is to use the adapter instance of the
        /// CustomField across Get and Set calls. This is required thus implementations are able to store volatile data,
        /// such as state information whether the custom field is newly added or an existing old one.
        /// </summary>
        protected IDictionary<string, IFieldDefinition> CachedAdapters
        {
            // Lookups use the field's ShortName. Add and the int indexer insert under the
            // adapter's Name, while the string indexer inserts under the requested name. Entries
            // are dropped only when a Remove on the adaptee succeeds.
            get { return m_CachedAdapters; }
        }

        /// <summary>
        /// The field collection
        /// </summary>
        protected ICustomFieldCollection FieldCollectionAdaptee
        {
            get; set;
        }

        /// <summary>
        /// Shared path for the three typed Add overloads. It runs in this order: argument checks, a
        /// name-uniqueness check, a snapshot of the external counts, the Changing events, creation
        /// in the adaptee, caching, and then the Changed events. If the adaptee holds 3 fields,
        /// index is 3, because the new field is appended at position 3.
        /// </summary>
        private IFieldDefinition Add(string name, string description, ITypeAdapter typeAdapter)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            // The uniqueness check runs against the adaptee through CustomVariableManagerHelper. A
            // used name throws before any event is raised, so listeners never see a Changing event
            // without a matching change.
            if (CustomVariableManagerHelper.IsShortNameUsed(name, FieldCollectionAdaptee))
            {
                throw new InvalidOperationException(
                    String.Format(ImplResources.CustomFieldNameInUse, name, name, name));
            }

            // Get the external field collections if the CollectionsProvider is set (ProcedureCustomVariables)
            List<NotificationInfo> toNotify = null;
            // Each external collection's current Count is its append position. For example, an
            // external collection holding 5 fields is told about an item added at index 5. The
            // counts must be read now, before the add makes them grow.
            if (CollectionsProvider != null)
            {
                toNotify = CollectionsProvider.GetCustomFieldCollections()
                .Select(customFieldCollection => new NotificationInfo(customFieldCollection, customFieldCollection.Count))
                .ToList();
            }


            int index = FieldCollectionAdaptee.Count;
            // ListChanging fires before the adaptee is modified. If the adaptee's Add throws, no
            // ListChanged follows.
            OnListChanging(new ListChangingEventArgs(ListChangingType.ItemAdding, index));
            if (toNotify != null)
            {
                RaiseCustomFieldCollectionChanging(ListChangingType.ItemAdding, toNotify);
            }

            // A fresh mapping name is generated for each field. The long name is built from the
            // description combined with that mapping name.
            string mappingName = FieldHelpers.GetNewMappingName();
            string longName = FieldHelpers.CreateLongName(description, mappingName);
            ICustomField customField = FieldCollectionAdaptee.Add(mappingName, name, longName, typeAdapter.Adaptee);
            // The value item type comes from the context, so the new field is typed for the
            // context in which this collection defines fields.
            customField.ValueItemType = CollectionContext.GetValueItemType();

            IFieldDefinition fieldDefinition = CreateFieldDefinition(customField);
            // Caching the new definition lets later lookups return this same instance, together
            // with any state it holds.
            CachedAdapters.Add(fieldDefinition.Name, fieldDefinition);

            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));       // add to end
            if (toNotify != null)
            {
                RaiseCustomFieldCollectionChanged(ListChangedType.ItemAdded, toNotify);
            }

            return fieldDefinition;
        }

        /// <summary>
        /// Checks the type definition in the order numeric, date/time, string. Any other type
        /// throws NotSupportedException, whereas GetAdapter throws SdkException for the same case.
        /// </summary>
        private static IFieldDefinition CreateFieldDefinition(ICustomField customField)
        {
            IFieldDefinition result;
            if (customField.TypeDefinition is DataTypes.ITypeNumeric)
            {
                result = new NumericFieldDefinition(customField);
            }
            else if (customField.TypeDefinition is DataTypes.ITypeDateTime)
            {
                result = new DateTimeFieldDefinition(customField);
            }
            else if (customField.TypeDefinition is DataTypes.ITypeString)
            {
                result = new StringFieldDefinition(customField);
            }
            // ReSharper disable once RedundantIfElseBlock
            else
            {
                throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// Only receivers whose collection is the concrete CustomFieldCollection get the event.
        /// Other implementations are skipped without error.
        /// </summary>
        private static void RaiseCustomFieldCollectionChanging(ListChangingType type, IEnumerable<NotificationInfo> receivers)
        {
            foreach (NotificationInfo info in receivers)
            {
                CustomFieldCollection collection = info.Collection as CustomFieldCollection;
                if (collection != null)
                {
                    collection.RaiseListChanging(type, info.AffectedIndex);
                }
            }
        }

        /// <summary>
        /// Reports ListChanged with the indexes captured before the change, so these match the
        /// earlier Changing notification.
        /// </summary>
        private static void RaiseCustomFieldCollectionChanged(ListChangedType type, IEnumerable<NotificationInfo> receivers)
        {
            foreach (NotificationInfo info in receivers)
            {
                CustomFieldCollection collection = info.Collection as CustomFieldCollection;
                if (collection != null)
                {
                    collection.RaiseListChanged(type, info.AffectedIndex);
                }
            }
        }


        /// <summary>
        /// Notifies subclasses that the list has changed
        /// </summary>
        /// <param name="e">an EventArgs that supplies the event data</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            // Copying the delegate to a local first means a subscriber that detaches between the
            // null check and the call cannot cause a NullReferenceException.
            EventHandler<ListChangedEventArgs> handler = ListChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Notifies subclasses that the list is to be changed
        /// </summary>
        /// <param name="e">an ListChangingEventArgs that supplies the event data</param>
        protected virtual void OnListChanging(ListChangingEventArgs e)
        {
            EventHandler<ListChangingEventArgs> handler = ListChanging;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Never returns null. It returns a definition only for an ICustomField with a numeric,
        /// string or date/time type, checked in that order. Anything else, including a field that
        /// is not an ICustomField, throws SdkException.
        /// </summary>
        protected static IFieldDefinition GetAdapter(IField field)
        {
            ICustomField cField = field as ICustomField;

            if (cField != null)
            {
                if ((cField.TypeDefinition as DataTypes.ITypeNumeric) != null)
                {
                    return new NumericFieldDefinition(cField);
                }

                if ((cField.TypeDefinition as DataTypes.ITypeString) != null)
                {
                    return new StringFieldDefinition(cField);
                }

                if ((cField.TypeDefinition as DataTypes.ITypeDateTime) != null)
                {
                    return new DateTimeFieldDefinition(cField);
                }
            }

            throw new SdkException(ImplResources.InternalError);
        }

        /// <summary>
        /// Returns null only when there is no adaptee. The index is range-checked against the
        /// unsorted snapshot, and is then applied to the list after the reader's sort order. So
        /// index 0 is the first field in display order, not in storage order.
        /// </summary>
        public IFieldDefinition this[int index]
        {
            get
            {
                if (FieldCollectionAdaptee == null)
                {
                    return null;
                }

                // ToList takes a new list, so the sort below reorders a copy and leaves the
                // adaptee's own order untouched.
                var adaptees = FieldCollectionAdaptee.ToList();

                if (adaptees == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                if ((index < 0) || (index >= adaptees.Count))
                {
                    throw new ArgumentOutOfRangeException();
                }

                if (m_ColumnVisibilityReader != null)
                {
                    adaptees = m_ColumnVisibilityReader.ApplySortOrder(adaptees);
                }

                IField adaptee = adaptees[index];

                IFieldDefinition adapter;

                // Reuses the cached adapter when one exists under the field's ShortName, so
                // repeated indexing returns the same object.
                if (!CachedAdapters.TryGetValue(adaptee.ShortName, out adapter))
                {
                    adapter = GetAdapter(adaptee);
                    if (adapter != null)
                    {
                        m_CachedAdapters.Add(adapter.Name, adapter);
                    }
                }
                // Apply visibility from the setting
                m_ColumnVisibilityReader?.ApplyHidden(adapter);

                return adapter;
            }
        }

        #endregion

        #region IFieldDefinitionCollection Members

        /// <summary>
        /// A null typeString, or one that is not an ITypeAdapter, fails the cast and throws
        /// SdkException. A MaxLength above TypeFactory.CustomVariableMaxStringLength throws
        /// InvalidOperationException. Both checks run before any event is raised.
        /// </summary>
        public IFieldDefinition Add(string name, string description, ITypeString typeString)
        {
            ITypeAdapter adapter = typeString as ITypeAdapter;
            if (adapter == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            if (typeString.MaxLength > TypeFactory.CustomVariableMaxStringLength)
            {
                throw new InvalidOperationException(String.Format(ImplResources.CustomStringVariableLengthViolation,
                    TypeFactory.CustomVariableMaxStringLength));
            }

            return Add(name, description, adapter);
        }

        /// <summary>
        /// Unlike the string overload, there is no range or length check here, only the
        /// ITypeAdapter requirement.
        /// </summary>
        public IFieldDefinition Add(string name, string description, ITypeNumeric typeNumeric)
        {
            ITypeAdapter adapter = typeNumeric as ITypeAdapter;
            if (adapter == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            return Add(name, description, adapter);
        }

        /// <summary>
        /// As with numeric, only the ITypeAdapter cast is checked before delegating to the shared
        /// Add.
        /// </summary>
        public IFieldDefinition Add(string name, string description, ITypeDateTime typeDateTime)
        {
            ITypeAdapter adapter = typeDateTime as ITypeAdapter;
            if (adapter == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            return Add(name, description, adapter);
        }

        /// <summary>
        /// Compares ShortName with an ordinal, case-sensitive string.Equals. It queries the
        /// adaptee, not the adapter cache, so a field added directly to the adaptee is still found.
        /// </summary>
        public bool Contains(string name)
        {
            IField field = FieldCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.ShortName, name));
            return (field != null);
        }

        /// <summary>
        /// Returns false when no field has that short name, or when the adaptee's Remove fails. In
        /// the failing case ListChanging has already been raised but ListChanged is not.
        /// </summary>
        public bool Remove(string name)
        {
            IField field = FieldCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.ShortName, name));
            if (field != null)
            {
                // Iterate over the external field collections to send a notification.
                // The external collections are gathered by the CollectionsProvider
                List<NotificationInfo> toNotify = null;
                if (CollectionsProvider != null)
                {
                    // Get the last index of it. This can't be refactored into the above,
                    // as it's got to be done before the actual remove is issued.
                    toNotify = new List<NotificationInfo>();
                    foreach (var customFieldCollection in CollectionsProvider.GetCustomFieldCollections())
                    {
                        // External collections that do not hold a field with this name get no
                        // notification.
                        SdkCustomField customField = customFieldCollection[name];
                        if (customField != null)
                        {
                            // The index is the field's position in the external collection's
                            // enumeration order. It is taken now, because after the removal the
                            // field can no longer be located.
                            int index = customFieldCollection.ToList().IndexOf(customField);
                            NotificationInfo notification = new NotificationInfo(customFieldCollection, index);
                            toNotify.Add(notification);
                        }
                    }
                }

                // The adaptee must also implement IList<IField> to give a position. Otherwise
                // SdkException is thrown, before any event is raised.
                IList<IField> fields = FieldCollectionAdaptee as IList<IField>;
                if (fields == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }
                int fieldIndex = fields.IndexOf(field);

                OnListChanging(new ListChangingEventArgs(ListChangingType.ItemDeleting, fieldIndex));
                if (toNotify != null)
                {
                    RaiseCustomFieldCollectionChanging(ListChangingType.ItemDeleting, toNotify);
                }

                // The adaptee removes by MappingName, not by the short name used for the lookup.
                bool result = FieldCollectionAdaptee.Remove(field.MappingName);

                if (result)
                {
                    CachedAdapters.Remove(name);
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, fieldIndex));
                    if (toNotify != null)
                    {
                        RaiseCustomFieldCollectionChanged(ListChangedType.ItemDeleted, toNotify);
                    }
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// Counts the adaptee directly. The sort order and hidden flags do not affect it.
        /// </summary>
        public int Count
        {
            get { return FieldCollectionAdaptee.Count; }
        }

        /// <summary>
        /// Returns null for an unknown name. Otherwise it returns the cached adapter, or creates
        /// and caches one under the requested name. The else branch cannot be reached after a
        /// successful Contains, because both use the same predicate.
        /// </summary>
        public IFieldDefinition this[string name]
        {
            get
            {
                // this checks, if there is such a named CFC in the collection (NOT THE CACHE!)
                if (!Contains(name))
                {
                    return null;
                }

                IFieldDefinition adapter = null;
                IField field = FieldCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.ShortName, name));
                if (field != null)
                {
                    if (!CachedAdapters.TryGetValue(name, out adapter))
                    {
                        adapter = GetAdapter(field);
                        if (adapter != null)
                        {
                            m_CachedAdapters.Add(name, adapter);
                        }
                    }
                }
                else
                {
                    m_CachedAdapters.Remove(name);
                }
                // Apply visibility from the setting
                m_ColumnVisibilityReader?.ApplyHidden(adapter);
                return adapter;
            }
        }


        #endregion

        #region IFieldDefinitionCollection second group members

        /// <summary>
        /// An iterator, so nothing runs until the first MoveNext. The snapshot is taken at that
        /// point, and later changes to the adaptee do not affect a running enumeration. Adapters
        /// created along the way are cached.
        /// </summary>
        public IEnumerator<IFieldDefinition> GetEnumerator()
        {
            // If there is no reader, or ApplySortOrder returns null, the unsorted snapshot is used
            // instead.
            var sortedList = m_ColumnVisibilityReader?.ApplySortOrder(FieldCollectionAdaptee.ToList()) ?? FieldCollectionAdaptee.ToList();
            foreach (IField field in sortedList)
            {
                IFieldDefinition adapter;

                if (!CachedAdapters.TryGetValue(field.ShortName, out adapter))
                {
                    adapter = GetAdapter(field);
                    if (adapter != null)
                    {
                        CachedAdapters.Add(field.ShortName, adapter);
                    }
                }

                if (adapter != null)
                {
                    m_ColumnVisibilityReader?.ApplyHidden(adapter);
                    yield return adapter;
                }
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic enumerator delegates to the generic one, so both give the same order and
        /// the same cached adapters.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region IListNotification Members

        public event EventHandler<ListChangedEventArgs> ListChanged;

        public event EventHandler<ListChangingEventArgs> ListChanging;

        #endregion

        /// <summary>
        /// An optional reader that supplies sort order and hidden flags. It is null when the short
        /// constructor is used.
        /// </summary>
        private readonly ColumnVisibilityReader m_ColumnVisibilityReader;
        private readonly Dictionary<string, IFieldDefinition> m_CachedAdapters =
            new Dictionary<string, IFieldDefinition>();
    }
}
