/*
 * Maintains a parent collection of custom fields, where each new field is created together with
 * its initial value. The base class gets a null field collection, and field definitions go through
 * this class's own FieldCollectionAdaptee. Adding happens in two steps around the typed Add
 * overloads. BeginAdd validates, raises ListChanging, creates the field and fetches its value
 * object by mapping name. The overload then sets the value, and FinishAdd wraps it, hooks property
 * notification, caches it and raises ListChanged. Remove raises the same pair of events and
 * unhooks a cached adapter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Torrerix.CustomVariableManager;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;
using DataTypes = Mivotor.Torrerix.Common.DataTypes;
using ICustomField = Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField;
using ICustomFieldCollection = Mivotor.Torrerix.Data.ICustomFieldCollection;

namespace Brimerel.Torrerix.Sdk.Types.Collections
{
    internal class ParentCustomFieldCollection : CustomFieldCollection, IParentCustomFieldCollection
    {
        #region construction / destruction
        /// <summary>
        /// The value collection goes to the base. BeginAdd later reads values through the inherited
        /// FieldValueCollectionAdaptee.
        /// </summary>
        public ParentCustomFieldCollection(ICustomFieldCollection fieldCollectionAdaptee,
            ICustomFieldValueCollection fieldValueCollectionAdaptee, FieldDefinitionContext context)
            : base(null, fieldValueCollectionAdaptee)
        {
            CollectionContext = context;
            FieldCollectionAdaptee = fieldCollectionAdaptee;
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
        /// The field collection
        /// </summary>
        protected ICustomFieldCollection FieldCollectionAdaptee
        {
            get; set;
        }

        /// <summary>
        /// Begins the add.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="type">The type.</param>
        /// <param name="index">The index.</param>
        /// <returns>The newly create field.</returns>
        /// <exception cref="System.ArgumentNullException">description</exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        /// <exception cref="Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException"></exception>
        private ICustomFieldValue BeginAdd(string name, string description, DataTypes.IType type, out int index)
        {
            // The description, adaptee and short-name checks all run before ListChanging, so
            // rejected input raises no events.
            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            if (FieldCollectionAdaptee == null)
            {
                throw new InvalidOperationException();
            }

            CheckShortName(name);
            // The current count is the append position. With 4 existing fields, both events report
            // index 4.
            index = FieldCollectionAdaptee.Count;
            OnListChanging(new ListChangingEventArgs(ListChangingType.ItemAdding, index));

            string mappingName = FieldHelpers.GetNewMappingName();
            string longName = FieldHelpers.CreateLongName(description, mappingName);
            // The value item type is set on the field the adaptee returns, taken from the context.
            FieldCollectionAdaptee.Add(mappingName, name, longName, type).ValueItemType
                = CollectionContext.GetValueItemType();
            // The value is looked up by the new mapping name. If it is absent, SdkException
            // follows, after ListChanging has already been raised and the field has already been
            // added to the adaptee.
            ICustomFieldValue result = FieldValueCollectionAdaptee.GetByMappingName(mappingName);

            if (result == null)
            {
                throw new SdkException(ImplResources.InternalError);
            }

            return result;
        }

        /// <summary>
        /// Finishes the add.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private ICustomField FinishAdd(string name, ICustomFieldValue fieldValue, int index)
        {
            // Wraps the value through the base adapter logic and hooks its property notifications.
            // It then caches the wrapper under the short name, which Remove uses to unhook it
            // later.
            ICustomField customField = base.GetAdapter(null, fieldValue);
            HookPropertyNotification(customField);
            CachedAdapters.Add(name, customField);

            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

            return customField;
        }

        /// <summary>
        /// Checks if the new short name (URI reference) is unique throughout the system.
        /// </summary>
        /// <param name="name">The short name of the custom variable to be created</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="name"/> is already in use for another custom variable.</exception>
        private void CheckShortName(string name)
        {
            // Uniqueness is checked with CustomVariableManagerHelper against this collection's
            // adaptee. The format string receives the name three times.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            
            if (CustomVariableManagerHelper.IsShortNameUsed(name, FieldCollectionAdaptee))
            {
                throw new InvalidOperationException(
                    string.Format(ImplResources.CustomFieldNameInUse, name, name, name));
            }
        }
        #endregion

        #region IParentCustomFieldCollection Members

        /// <summary>
        /// A null value is allowed and stored as is. If the created value is not numeric,
        /// InvalidOperationException is thrown after the field already exists in the adaptee, and
        /// without a ListChanged event.
        /// </summary>
        public void Add(string name, string description, ITypeNumeric typeNumeric, double? value)
        {
            if (typeNumeric == null)
            {
                throw new ArgumentNullException("typeNumeric");
            }

            int index;
            ICustomFieldValue fieldValue = BeginAdd(name, description, typeNumeric.GetAdaptee(), out index);
            DataTypes.INumericValue numericValue = fieldValue.Value as DataTypes.INumericValue;
            if (numericValue == null)
            {
                throw new InvalidOperationException();
            }

            numericValue.Value = value;
            FinishAdd(name, fieldValue, index);
        }

        public void Add(string name, string description, ITypeString typeString, string value)
        {
            if (typeString == null)
            {
                throw new ArgumentNullException("typeString");
            }

            // The length limit is enforced before BeginAdd, so an oversized type causes no events
            // and no new field.
            if (typeString.MaxLength > TypeFactory.CustomVariableMaxStringLength)
            {
                throw new InvalidOperationException(
                    string.Format(ImplResources.CustomStringVariableLengthViolation, TypeFactory.CustomVariableMaxStringLength));
            }

            int index;
            ICustomFieldValue fieldValue = BeginAdd(name, description, typeString.GetAdaptee(), out index);
            DataTypes.IStringValue stringValue = fieldValue.Value as DataTypes.IStringValue;
            if (stringValue == null)
            {
                throw new InvalidOperationException();
            }

            stringValue.Value = value;
            FinishAdd(name, fieldValue, index);
        }

        public void Add(string name, string description, ITypeDateTime typeDateTime, DateTime? value)
        {
            if (typeDateTime == null)
            {
                throw new ArgumentNullException("typeDateTime");
            }

            int index;
            ICustomFieldValue fieldValue = BeginAdd(name, description, typeDateTime.GetAdaptee(), out index);
            DataTypes.IDateTimeValue dateTimeValue = fieldValue.Value as DataTypes.IDateTimeValue;
            if (dateTimeValue == null)
            {
                throw new InvalidOperationException();
            }

            dateTimeValue.Value = value;
            FinishAdd(name, fieldValue, index);
        }

        /// <summary>
        /// A null adaptee throws here instead of returning false. A missing name returns false.
        /// Notifications are unhooked before the cache entry is dropped, so the removed wrapper
        /// stops reporting through this collection.
        /// </summary>
        public bool Remove(string name)
        {
            if (FieldCollectionAdaptee == null)
            {
                throw new InvalidOperationException();
            }

            IField field = FieldCollectionAdaptee.FirstOrDefault(cf => string.Equals(cf.ShortName, name));
            if (field != null)
            {
                IList<IField> fields = FieldCollectionAdaptee as IList<IField>;
                if (fields == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }
                int index = fields.IndexOf(field);

                OnListChanging(new ListChangingEventArgs(ListChangingType.ItemDeleting, index));

                bool result = FieldCollectionAdaptee.Remove(field.MappingName);
                if (result)
                {
                    if (CachedAdapters.ContainsKey(name))
                    {
                        UnHookPropertyNotification(CachedAdapters[name]);
                    }
                    CachedAdapters.Remove(name);

                    OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
                }

                return result;
            }

            return false;
        }
        #endregion
    }
}
