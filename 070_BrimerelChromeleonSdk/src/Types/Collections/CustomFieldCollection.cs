/*
 * Presents a collection of custom field values as ICustomField adapters, creating each adapter on
 * first access and caching it in a dictionary keyed by field name. Both indexers and the
 * enumerator share that cache and fall back to empty results when no value collection is attached,
 * at which point they drop cached adapters. Each adapter is built by GetAdapter from the field's
 * type definition and is hooked to this collection's property handlers. A change on a single field
 * is therefore re-raised as ListChanging or ListChanged, carrying that field's position in the
 * value collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Properties;
using ICustomField = Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField;
using ICustomFieldCollection = Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection;

namespace Brimerel.Torrerix.Sdk.Types.Collections
{
    internal class CustomFieldCollection : ICustomFieldCollection, IListNotifications
    {
        /// <summary>
        /// Owner passed unchanged to every adapter that GetAdapter builds.
        /// </summary>
        private readonly ISupportCustomFields m_SupportCustomFields;

        /// <summary>
        /// Adapters already handed out, keyed by field name, so repeated lookups return the same
        /// instance and each field keeps one event subscription.
        /// </summary>
        private readonly Dictionary<string, ICustomField> m_CachedAdapters = new Dictionary<string, ICustomField>();

        public CustomFieldCollection(ISupportCustomFields supportCustomFields, ICustomFieldValueCollection fieldValueCollectionAdaptee)
        {
            m_SupportCustomFields = supportCustomFields;
            FieldValueCollectionAdaptee = fieldValueCollectionAdaptee;
        }

        protected IDictionary<string, ICustomField> CachedAdapters => m_CachedAdapters;

        /// <summary>
        /// May be null; every member checks for null first and then treats the collection as empty.
        /// </summary>
        protected ICustomFieldValueCollection FieldValueCollectionAdaptee { get; set; }

        public ICustomField this[int index]
        {
            get
            {
                // Without a value collection no cached adapter can stay valid, so the cache is
                // emptied and null is returned.
                if (FieldValueCollectionAdaptee == null)
                {
                    CachedAdapters.Clear();
                    return null;
                }

                ICustomField customField = null;

                // Positional access needs the value collection to also be an IList; a collection
                // that is only enumerable is reported as an internal error.
                var fieldValues = FieldValueCollectionAdaptee as IList<ICustomFieldValue>;
                if (fieldValues == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                // Example: with three field values, index -1 or 3 throws, while 0 to 2 are valid.
                if (index < 0 || index >= fieldValues.Count)
                {
                    throw new ArgumentOutOfRangeException();
                }

                var fieldValue = fieldValues[index];
                // Reuses a cached adapter for this field's short name; otherwise builds one, which
                // also subscribes this collection to its property events.
                if (!CachedAdapters.TryGetValue(fieldValue.CustomField.ShortName, out customField))
                {
                    customField = GetAdapter(m_SupportCustomFields, fieldValue);
                    if (customField != null)
                    {
                        CachedAdapters.Add(customField.Definition.Name, customField);
                    }
                }

                return customField;
            }
        }

        public int Count
        {
            get
            {
                if (FieldValueCollectionAdaptee == null)
                {
                    return 0;
                }

                return FieldValueCollectionAdaptee.Count;
            }
        }

        public bool Contains(string name)
        {
            // With no value collection, all cached adapters are unsubscribed and dropped before
            // false is reported.
            if (FieldValueCollectionAdaptee == null)
            {
                foreach (var customField in CachedAdapters.Values)
                {
                    UnHookPropertyNotification(customField);
                }

                CachedAdapters.Clear();
                return false;
            }


            // string.Equals here is ordinal and case-sensitive, and no adapter is created just to
            // answer the question.
            return FieldValueCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.CustomField.ShortName, name)) != null;
        }

        public ICustomField this[string name]
        {
            get
            {
                if (FieldValueCollectionAdaptee == null)
                {
                    CachedAdapters.Clear();
                    return null;
                }


                ICustomField customField = null;
                // Case-sensitive ordinal match on short name; if names repeat, the first match
                // wins.
                var fieldValue = FieldValueCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.CustomField.ShortName, name));

                if (fieldValue != null)
                {
                    // The cache is keyed by the requested name in this indexer.
                    if (!CachedAdapters.TryGetValue(name, out customField))
                    {
                        customField = GetAdapter(m_SupportCustomFields, fieldValue);
                        if (customField != null)
                        {
                            CachedAdapters.Add(name, customField);
                        }
                    }
                }
                else
                {
                    // The name no longer exists in the value collection, so any stale adapter from
                    // an earlier lookup is unsubscribed and evicted, and null is returned.
                    if (CachedAdapters.TryGetValue(name, out var adapter))
                    {
                        UnHookPropertyNotification(adapter);
                    }

                    CachedAdapters.Remove(name);
                }

                return customField;
            }
        }

        /// <summary>
        /// As an iterator, none of this runs until the first MoveNext, so the null check and cache
        /// clearing happen when enumeration starts, not when GetEnumerator is called.
        /// </summary>
        public IEnumerator<ICustomField> GetEnumerator()
        {
            if (FieldValueCollectionAdaptee == null)
            {
                foreach (var customField in CachedAdapters.Values)
                {
                    UnHookPropertyNotification(customField);
                }

                CachedAdapters.Clear();
                yield break;
            }

            foreach (var fieldValue in FieldValueCollectionAdaptee)
            {
                ICustomField customField = null;
                if (!CachedAdapters.TryGetValue(fieldValue.CustomField.ShortName, out customField))
                {
                    customField = GetAdapter(m_SupportCustomFields, fieldValue);
                    if (customField != null)
                    {
                        CachedAdapters.Add(fieldValue.CustomField.ShortName, customField);
                    }
                }

                // Skips fields without an adapter so the sequence never yields null.
                if (customField == null)
                {
                    continue;
                }

                yield return customField;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Lets other code raise list events with a chosen change type and index.
        /// </summary>
        internal void RaiseListChanging(ListChangingType type, int index)
        {
            OnListChanging(new ListChangingEventArgs(type, index));
        }

        internal void RaiseListChanged(ListChangedType type, int index)
        {
            OnListChanged(new ListChangedEventArgs(type, index));
        }

        /// <summary>
        /// Removes all listeners for property changing and changed events from the specified custom field.
        /// </summary>
        /// <param name="customField">The custom field that the property event listeners should be removed from</param>
        protected void UnHookPropertyNotification(ICustomField customField)
        {
            if (customField is IPropertyNotifications notifiable)
            {
                notifiable.PropertyChanging -= OnCustomFieldPropertyChanging;
                notifiable.PropertyChanged -= OnCustomFieldPropertyChanged;
            }
        }

        /// <summary>
        /// Adds a listener for property changing and changed events to the specified custom field.
        /// </summary>
        /// <param name="customField">The custom field that the property event listeners should be added for</param>
        protected void HookPropertyNotification(ICustomField customField)
        {
            if (customField is IPropertyNotifications notifiable)
            {
                notifiable.PropertyChanging += OnCustomFieldPropertyChanging;
                notifiable.PropertyChanged += OnCustomFieldPropertyChanged;
            }
        }

        public event EventHandler<ListChangedEventArgs> ListChanged;

        public event EventHandler<ListChangingEventArgs> ListChanging;

        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            // Copies the delegate to a local first, so a handler removed on another thread between
            // the check and the call cannot cause a NullReferenceException.
            var handler = ListChanged;
            handler?.Invoke(this, e);
        }

        protected virtual void OnListChanging(ListChangingEventArgs e)
        {
            var handler = ListChanging;
            handler?.Invoke(this, e);
        }

        protected ICustomField GetAdapter(ISupportCustomFields supportCustomFields, ICustomFieldValue fieldValue)
        {
            if (fieldValue == null)
            {
                throw new ArgumentNullException(nameof(fieldValue));
            }

            ICustomField adapter = null;
            
            // Picks the adapter class by the field's data type: numeric, string or date-time; any
            // other type definition is an internal error. The new adapter is hooked before it is
            // returned, so code that evicts it from the cache must unhook it.
            if (fieldValue.CustomField.TypeDefinition is Mivotor.Torrerix.Common.DataTypes.ITypeNumeric)
            {
                adapter = new NumericCustomField(supportCustomFields, fieldValue);
            }
            else if (fieldValue.CustomField.TypeDefinition is Mivotor.Torrerix.Common.DataTypes.ITypeString)
            {
                adapter = new StringCustomField(supportCustomFields, fieldValue);
            }
            else if (fieldValue.CustomField.TypeDefinition is Mivotor.Torrerix.Common.DataTypes.ITypeDateTime)
            {
                adapter = new DateTimeCustomField(supportCustomFields, fieldValue);
            }
            else
            {
                throw new SdkException(ImplResources.InternalError);
            }

            HookPropertyNotification(adapter);
            return adapter;
        }

        private void OnCustomFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ICustomField customField)
            {
                // get all the keys and grab the index of this cf to signal which item changed
                var collection = FieldValueCollectionAdaptee.ToList<ICustomFieldValue>();
                // Snapshots the values into a list so IndexOf can give a position, matching names
                // case-insensitively, unlike the indexers. Example: with fields A, B and C, a
                // change on B raises ItemChanged at index 1; a field no longer present raises
                // nothing.
                var fieldValue = collection.FirstOrDefault(fv => string.Equals(fv.CustomField.ShortName, customField.Definition.Name, StringComparison.InvariantCultureIgnoreCase));
                if (fieldValue != null)
                {
                    int index = collection.IndexOf(fieldValue);
                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
                }
            }
        }
        /// <summary>
        /// Mirrors OnCustomFieldPropertyChanged, raising ItemChanging at the field's index before
        /// its value changes.
        /// </summary>
        private void OnCustomFieldPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (sender is ICustomField customField)
            {
                // get all the keys and grab the index of this cf to signal which item changed
                var collection = FieldValueCollectionAdaptee.ToList<ICustomFieldValue>();
                var fieldValue = collection.FirstOrDefault(fv => string.Equals(fv.CustomField.ShortName, customField.Definition.Name, StringComparison.InvariantCultureIgnoreCase));
                if (fieldValue != null)
                {
                    int index = collection.IndexOf(fieldValue);
                    OnListChanging(new ListChangingEventArgs(ListChangingType.ItemChanging, index));
                }
            }
        }
    }
}
