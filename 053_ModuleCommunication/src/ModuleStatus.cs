using System;
using System.Collections.Generic;
using ModuleCommunication.Properties;

namespace ModuleCommunication
{
    /// <summary>
    /// The base class for module specific Status
    /// </summary>
    /// <remarks>
    /// The only purpose of this class is to provide a base class in the communication class
    /// hierarchy for all Status parsing tasks.
    /// </remarks>
    [Serializable()]
    public abstract class ModuleStatus
    {
        /// <summary>
        /// The static map from module status id to the module status type
        /// </summary>
        private static Dictionary<string, Type> m_moduleStatusTypes;

        /// <summary>
        /// The static map from module status type to the module status id
        /// </summary>
        private static Dictionary<Type, string> m_moduleStatusNames;

        /// <summary>
        /// The static map from module status type to the map between internal id and attributes
        /// </summary>
        private static Dictionary<Type, Dictionary<string, StatusFieldAttribute>> m_fieldAttributes;

        /// <summary>
        /// The time the status has been received from the analyzer.
        /// </summary>
        protected DateTime m_creationTime;

        /// <summary>
        /// The time the status has been received from the analyzer.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                return m_creationTime;
            }
        }

        /// <summary>
        /// The status content
        /// </summary>
        protected Dictionary<string, object> m_content = new Dictionary<string, object>();

        /// <summary>
        /// The constructor
        /// </summary>
        /// <remarks>
        /// The status creation time is set to UTC now.
        /// </remarks>
        public ModuleStatus()
        {
            // set creation time to UTC now
            m_creationTime = DateTime.UtcNow;
            m_content = new Dictionary<string, Object>();
        }

        /// <summary>
        /// Initializes the status object collection.
        /// </summary>
        public static void InitializeModuleStatusTypes()
        {
            // Rebuilding replaces all three maps, so assemblies loaded after the first lookup are
            // only seen if this is called again.
            m_moduleStatusTypes = new Dictionary<string, Type>();
            m_moduleStatusNames = new Dictionary<Type, string>();
            m_fieldAttributes = new Dictionary<Type, Dictionary<string, StatusFieldAttribute>>();
            // The lookup methods run this lazily and only check for null, so any status type must
            // be loaded before the first lookup.
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (CommunicationHelper.IsFldAssembly(assembly))
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        // Indirect subclasses count too; ModuleStatus itself is excluded.
                        if (type.IsSubclassOf(typeof(ModuleStatus)))
                        {
                            // add the type to the map
                            m_fieldAttributes[type] = new Dictionary<string, StatusFieldAttribute>();
                            // check all class attributes
                            foreach (System.Attribute attribute in type.GetCustomAttributes(true))
                            {
                                if (attribute is StatusAttribute)
                                {
                                    StatusAttribute statusAttribute = (StatusAttribute)attribute;
                                    // check valid attribute
                                    if (!string.IsNullOrEmpty(statusAttribute.InternalId))
                                    {
                                        // When two types declare the same id, the type scanned
                                        // last wins the id, while each type keeps its own name
                                        // entry.
                                        m_moduleStatusTypes[statusAttribute.InternalId] = type;
                                        m_moduleStatusNames[type] = statusAttribute.InternalId;
                                    }
                                }
                                else if (attribute is StatusFieldAttribute)
                                {
                                    StatusFieldAttribute statusFieldAttribute = (StatusFieldAttribute)attribute;
                                    // Attributes without an element name are ignored, and for a
                                    // duplicate name only the first one returned by
                                    // GetCustomAttributes is kept.
                                    if (statusFieldAttribute.InternalElementName != null && !m_fieldAttributes[type].ContainsKey(statusFieldAttribute.InternalElementName))
                                    {
                                        m_fieldAttributes[type][statusFieldAttribute.InternalElementName] = statusFieldAttribute;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the module status type for the given target type
        /// </summary>
        /// <param name="id">the target id</param>
        /// <returns>the name of the module status type for the given target type.</returns>
        public static Type GetModuleStatusType(string id)
        {
            if (m_moduleStatusTypes == null)
            {
                InitializeModuleStatusTypes();
            }

            // id must not be null, since Dictionary.ContainsKey throws ArgumentNullException on a
            // null key.
            if (m_moduleStatusTypes.ContainsKey(id))
            {
                return m_moduleStatusTypes[id];
            }

            return null;
        }

        /// <summary>
        /// Returns the module status name for the given module status type
        /// </summary>
        /// <param name="type">the module status type</param>
        /// <returns>the name of the module status type for the given target type.</returns>
        public static string GetModuleStatusName(Type type)
        {
            if (m_moduleStatusNames == null)
            {
                InitializeModuleStatusTypes();
            }

            if (m_moduleStatusNames.ContainsKey(type))
            {
                return m_moduleStatusNames[type];
            }

            // Unknown types give an empty string, not null, unlike the other lookups.
            return "";
        }

        /// <summary>
        /// Returns the map of all status field attributes for the given module status type
        /// </summary>
        /// <param name="type">the module status type</param>
        /// <returns>the map of all status field attributes or null, when type is not found.</returns>
        public static Dictionary<string, StatusFieldAttribute> GetFieldAttribute(Type type)
        {
            if (m_fieldAttributes == null)
            {
                InitializeModuleStatusTypes();
            }

            if (m_fieldAttributes.ContainsKey(type))
            {
                return m_fieldAttributes[type];
            }

            return null;
        }

        /// <summary>
        /// Returns the map of all status field attributes for the given module status type
        /// </summary>
        /// <param name="internalId">the module status internal id</param>
        /// <returns>the map of all status field attributes or null, when type is not found.</returns>
        internal static Dictionary<string, StatusFieldAttribute> GetFieldAttribute(string internalId)
        {
            if (m_moduleStatusTypes == null)
            {
                InitializeModuleStatusTypes();
            }
            
            // Resolves the id to its type first, so only types carrying a StatusAttribute can be
            // found here.
            if (m_moduleStatusTypes.ContainsKey(internalId))
            {
                Type type = m_moduleStatusTypes[internalId];
                if (type != null && m_fieldAttributes.ContainsKey(type))
                {
                    return m_fieldAttributes[type];
                }
            }

            return null;
        }

        /// <summary>
        /// Set the status object to the given value
        /// </summary>
        /// <param name="value">the data to use</param>
        /// <param name="context">the context to use</param>
        public virtual void SetObjectData(Dictionary<string, Object> value, string context)
        {
            // Keys in value that are not declared fields of this type are dropped without notice.
            Dictionary<string, StatusFieldAttribute> fieldAttributes = GetFieldAttribute(this.GetType());
            if (value != null && fieldAttributes != null)
            {
                // we store a collection in the internal form : "Field1" : [value], "Field2" : [value].... and the complete Content in this form : "Content" : [ { "Field1" : [value] , "Field2" : [value] ....} ]
                if (fieldAttributes.Count == 1 && fieldAttributes.ContainsKey("[]"))
                {
                    // A type whose only field is "[]" is a collection status: its content is
                    // stored under list positions instead of field names.
                    Type contentType = fieldAttributes["[]"].ContentType;
                    if (contentType != null)
                    {
                        // Setting a collection replaces the whole content, so positions left over
                        // from a longer earlier collection do not survive.
                        lock (m_content)
                        {
                            m_content.Clear();
                        }
                        AssignCollectionValue(value, contentType, context);
                    }
                }
                else
                {
                    foreach (KeyValuePair<string, Object> valuePair in value)
                    {
                        // Fields missing from value keep their previous content, so this is a
                        // partial update.
                        if (fieldAttributes.ContainsKey(valuePair.Key))
                        {
                            StatusFieldAttribute statusFieldAttribute = fieldAttributes[valuePair.Key];
                            if (statusFieldAttribute != null)
                            {
                                Type requestedType = statusFieldAttribute.ContentType;
                                // A conversion failure here propagates to the caller; fields
                                // assigned earlier in the loop keep their new values.
                                AssignValue(valuePair.Key, valuePair.Value, requestedType, context);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the status as object map
        /// </summary>
        /// <param name="context">the context to use</param>
        /// <returns>the status data</returns>
        public virtual Dictionary<string, Object> GetObjectData(string context)
        {
            Dictionary<string, Object> objectMap = new Dictionary<string, object>();
            // The copy is taken under the lock, so callers get a snapshot they can enumerate while
            // other threads assign values; the values themselves are shared, not cloned.
            lock (m_content)
            {
                foreach (var keyValuePair in m_content)
                {
                    objectMap[keyValuePair.Key] = keyValuePair.Value;
                }
            }
            return objectMap;
        }

        /// <summary>
        /// Get the status as object
        /// </summary>
        /// <param name="internalName">the internal name of the object</param>
        /// <param name="context">the context to use</param>
        /// <returns>the status data</returns>
        public virtual Object GetObjectByInternalName(string internalName, string context)
        {
            Object result = null;
            lock (m_content)
            {
                if (m_content.ContainsKey(internalName))
                {
                    result = m_content[internalName];
                }
            }
            return result;
        }

        /// <summary>
        /// Get the status Object as requested by the meaning
        /// </summary>
        /// <param name="meaning">the requested meaning</param>
        /// <returns>The status Object with the requested meaning or null if unknown.</returns>
        public virtual object GetObjectByMeaning(string meaning)
        {
            Dictionary<string, StatusFieldAttribute> fieldAttributes = GetFieldAttribute(GetType());
            string internalName = null;
            Object result = null;
            // translate the requested meaning into internal name
            if (fieldAttributes != null)
            {
                foreach (var keyValue in fieldAttributes)
                {
                    var attribute = keyValue.Value;
                    // The first field whose meaning matches by ordinal comparison wins; a null
                    // meaning matches fields declared without one.
                    if (attribute != null && attribute.Meaning == meaning)
                    {
                        internalName = keyValue.Key;
                        break;
                    }
                }
            }
            // get the internal value
            if (internalName != null)
            {
                lock (m_content)
                {
                    // For a collection status the meaning maps to the whole list, returned as a
                    // copy of all position keys, e.g. { "0": 5, "1": 7 }.
                    if (internalName == "[]")
                    {
                        // create a map from the collection content
                        Dictionary<string, Object> complete = new Dictionary<string, object>();
                        foreach (var item in m_content)
                        {
                            complete[item.Key] = item.Value;
                        }
                        result = complete;
                    }
                    else if (m_content.ContainsKey(internalName))
                    {
                        result = m_content[internalName];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Merges the given status into this status.
        /// </summary>
        /// <remarks>
        /// In this implementation, both status only contain key value pairs, so we use the implemented set methods.
        /// </remarks>
        /// <param name="other">the status to merge with</param>
        public void Merge(ModuleStatus other)
        {
            if (other != null)
            {
                // Whatever a subclass returns from GetObjectData(null) is what gets merged.
                Merge(other.GetObjectData(null));
            }
        }

        /// <summary>
        /// Merges the given key value pair into this status.
        /// </summary>
        /// <remarks>
        /// In this implementation, both status only contain key value pairs, so we use the implemented set methods.
        /// </remarks>
        /// <param name="key">the internal name of the status to merge with</param>
        /// <param name="value">the value of the status to merge with</param>
        public void Merge(string key,object value)
        {
            // A null key is ignored rather than passed on to a dictionary that would reject it.
            if(key != null)
            {
                Dictionary<string, Object> other = new Dictionary<string, Object>();
                other[key] = value;
                Merge(other);
            }
        }

        /// <summary>
        /// Merges the given status into this status.
        /// </summary>
        /// <remarks>
        /// In this implementation, both status only contain key value pairs, so we use the implemented set methods.
        /// </remarks>
        /// <param name="other">the status as object map to merge with</param>
        public void Merge(Dictionary<string, Object> other)
        {
            // Unlike SetObjectData, this does not require the keys to be declared fields.
            Dictionary<string, StatusFieldAttribute> fieldAttributes = GetFieldAttribute(GetType());
            if (other != null)
            {
                // we store a collection in the internal form : "Field1" : [value], "Field2" : [value].... and the complete Content in this form : "Content" : [ { "Field1" : [value] , "Field2" : [value] ....} ]
                if(fieldAttributes != null && fieldAttributes.Count == 1 && fieldAttributes.ContainsKey("[]"))
                {
                    Type contentType = fieldAttributes["[]"].ContentType;
                    if (contentType != null)
                    {
                        // The collection is written from position 0 without clearing, so positions
                        // beyond the merged count keep their old values.
                        AssignCollectionValue(other, contentType, "Merge");
                    }
                }
                else
                {
                    lock (m_content)
                    {
                        foreach (KeyValuePair<string, Object> valuePair in other)
                        {
                            // Values are stored as given, with no conversion to the declared field
                            // type.
                            m_content[valuePair.Key] = valuePair.Value;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Assign a value to the collection under the given id
        /// </summary>
        /// <param name="value">the value to assign</param>
        /// <param name="requestedType">the requested type</param>
        /// <param name="context">the context to use</param>
        private void AssignCollectionValue(Dictionary<string, Object> value, Type requestedType, string context)
        {
            string exceptionString;

            // The list is typed with the declared content type, so it holds the converted items in
            // order before they are copied into the content.
            System.Collections.IList idList = Activator.CreateInstance(typeof(List<>).MakeGenericType(requestedType)) as System.Collections.IList;
            // Positions follow the enumeration order of value.Values, and failed items are
            // skipped, so later items move down: "1", "x", "3" converted to int give "0": 1 and
            // "1": 3.
            foreach (Object o in value.Values)
            {
                if (o == null)
                {
                    if (!requestedType.IsValueType || Nullable.GetUnderlyingType(requestedType) != null)
                    {
                        idList.Add(o);
                    }
                    else
                    {
                        exceptionString = CommunicationHelper.FormatString("Assignment of null to a non nullable type! Class {0} Field: {1}", GetType().Name, "Collection");
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "AssignCollectionValue", AuditMessageLevel.Error, exceptionString));
                    }
                }
                else if (o.GetType() == requestedType || requestedType.IsAssignableFrom(o.GetType()))
                {
                    idList.Add(o);
                }
                else if (requestedType == typeof(System.String))
                {
                    // ToString may return null for some types, so an empty string is stored
                    // instead.
                    idList.Add((o.ToString()) ?? "");
                }
                else if (requestedType.IsEnum)
                {
                    try
                    {
                        // A parse failure is reported as an audit event and the item is left out,
                        // rather than thrown as in AssignValue.
                        idList.Add(Enum.Parse(requestedType, o.ToString() ?? ""));
                    }
                    catch (System.Exception e)
                    {
                        exceptionString = CommunicationHelper.FormatString(Resources.Exception_occurred, e.Message, e.StackTrace);
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "AssignCollectionValue", AuditMessageLevel.Error, exceptionString));
                    }
                }
                else
                {
                    // Convert.ChangeType cannot target Nullable<T>, so the conversion uses the
                    // underlying type.
                    Type conversionType = requestedType;
                    if (requestedType.IsGenericType && requestedType.Name == "Nullable`1")
                    {
                        Type[] typeArray = requestedType.GetGenericArguments();
                        if (typeArray.Length == 1)
                        {
                            conversionType = typeArray[0];
                        }
                    }

                    try
                    {
                        // Convert.ChangeType uses the current culture, so a string such as "1.5"
                        // parses differently under a culture with a decimal comma.
                        object v = Convert.ChangeType(o, conversionType);
                        idList.Add(v);
                    }
                    catch (System.Exception e)
                    {
                        exceptionString = CommunicationHelper.FormatString(Resources.Exception_occurred, e.Message, e.StackTrace);
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "AssignCollectionValue", AuditMessageLevel.Error, exceptionString));
                    }
                }
            }

            lock (m_content)
            {
                for (int i = 0; i < idList.Count; ++i)
                {
                    // Keys are the positions as decimal strings: "0", "1", "2" and so on.
                    m_content[i.ToString()] = idList[i];
                }
            }
        }

        /// <summary>
        /// Assign a value to the field under the given id
        /// </summary>
        /// <param name="internalId">the id to use</param>
        /// <param name="value">the value to assign</param>
        /// <param name="requestedType">the requested type</param>
        /// <param name="context">the context to use</param>
        private void AssignValue(string internalId, Object value, Type requestedType, string context)
        {
            Object result = null;
            if (value == null)
            {
                if (!requestedType.IsValueType || requestedType.IsValueType && requestedType.IsSubclassOf(typeof(Nullable)))
                {
                    result = value;
                }
            }
            else if (value.GetType() == requestedType || requestedType.IsAssignableFrom(value.GetType()))
            {
                result = value;
            }
            else if (requestedType == typeof(System.String))
            {
                // ToString may return null for some types, so an empty string is stored instead.
                result = (value.ToString()) ?? "";
            }
            else if (requestedType.IsEnum)
            {
                // Enum.Parse accepts member names or numeric strings and is case sensitive; an
                // unknown name throws to the caller.
                result = Enum.Parse(requestedType, value.ToString() ?? "");
            }
            else
            {
                // Convert.ChangeType cannot target Nullable<T>, so a value such as "42" for int?
                // is converted to int 42 instead.
                if (requestedType.IsGenericType && requestedType.Name == "Nullable`1")
                {
                    Type[] typeArray = requestedType.GetGenericArguments(); 
                    if (typeArray.Length == 1)
                    {
                        // Now typeArray[0] is either a class that derives from Nullable or not, so we use either int or Nullable<int> in both cases!
                        requestedType = typeArray[0];
                    }
                }
                // Convert.ChangeType uses the current culture and throws on values it cannot
                // convert; the exception reaches the caller and nothing is stored.
                result = Convert.ChangeType(value, requestedType);
            }
            // The field is written under the lock so concurrent readers never enumerate the
            // content while it changes.
            lock (m_content)
            {
                m_content[internalId] = result;
            }
        }
    }
}
