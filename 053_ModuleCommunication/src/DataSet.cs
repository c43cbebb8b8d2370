/*
 * Base class for one target's data, plus a process-wide registry that maps a token string to a
 * DataSet subclass and each subclass to its declared status fields. The registry is filled by
 * reflection over the loaded assemblies that CommunicationHelper accepts. It is built on the first
 * lookup if no one called InitializeDataSetTypes before. Per-instance content is a string-keyed
 * dictionary; GetObjectByMeaning and GetContent hand out clones of the stored values, while
 * SetObjectByMeaning stores the given object as it is.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ModuleCommunication
{
    /// <summary>
    /// holds data for one target
    /// </summary>
    [Serializable]
    public class DataSet
    {
        /// <summary>
        /// holds the assigned id, type relationships
        /// </summary>
        static private Dictionary<string,Type> m_dataSetTypes;

        /// <summary>
        /// holds the melaning attribute for each dataset type
        /// </summary>
        static private Dictionary<Type, Dictionary<string, StatusFieldAttribute>> m_fieldAttributes;

        /// <summary>
        /// holds the complete package data for this dataset
        /// </summary>
        private Dictionary<string, object> m_content;

        /// <summary>
        /// Holds the DataSet content stored in an serializable array.
        /// It depends on the used formatter which member will be used to serialized the DataSet.
        /// </summary>
        private object[] m_arrayContent;

        object m_contentLock = new object();

        /// <summary>
        /// Initializes the dat set types.
        /// Should be called in main app startup phase before the communication is connected.
        /// </summary>
        public static void InitializeDataSetTypes()
        {
            // Each call rebuilds both maps from scratch, discarding whatever an earlier call
            // found. Assemblies loaded after the call are not picked up until it runs again.
            m_dataSetTypes = new Dictionary<string, Type>();
            m_fieldAttributes = new Dictionary<Type, Dictionary<string, StatusFieldAttribute>>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Only assemblies that CommunicationHelper.IsFldAssembly accepts are scanned.
                if (CommunicationHelper.IsFldAssembly(assembly))
                {
                    foreach (Type type in assembly.GetTypes())
                    {
                        // IsSubclassOf excludes DataSet itself, so only derived classes are
                        // registered.
                        if (type.IsSubclassOf(typeof(DataSet)))
                        {
                            // Every subclass gets an entry, even one with no status fields, so
                            // GetFieldAttribute(Type) returns an empty dictionary for it rather
                            // than null.
                            m_fieldAttributes[type] = new Dictionary<string, StatusFieldAttribute>();

                            //Check for declared attributes
                            foreach (var attribute in type.GetCustomAttributes(true))
                            {
                                if (attribute is DataSetAttribute)
                                {
                                    DataSetAttribute dataSetAttr = attribute as DataSetAttribute;

                                    // A subclass without a DataSetAttribute, or with an empty
                                    // InternalId, gets field entries but cannot be found by token.
                                    if (!string.IsNullOrEmpty(dataSetAttr.InternalId))
                                    {
                                        // If two types declare the same InternalId, the one
                                        // scanned last replaces the other.
                                        m_dataSetTypes[dataSetAttr.InternalId] = type;
                                    }
                                }
                                else if (attribute is StatusFieldAttribute)
                                {
                                    StatusFieldAttribute fieldAttribute = attribute as StatusFieldAttribute;

                                    // For the same element name on one type, the first attribute
                                    // returned by reflection is kept and later ones are skipped;
                                    // attributes without a name are dropped.
                                    if (fieldAttribute.InternalElementName != null && !m_fieldAttributes[type].ContainsKey(fieldAttribute.InternalElementName))
                                    {
                                        // Maps the declared CLR content type to an ElementType by
                                        // exact match; for example, typeof(System.Int32) gives
                                        // ElementType.Int32.
                                        if (fieldAttribute.ContentType == typeof(System.Byte) || fieldAttribute.ContentType == typeof(System.Byte))
                                        {
                                            fieldAttribute.ElementType = ElementType.Byte;
                                        }
                                        else if (fieldAttribute.ContentType == typeof(System.Int16) || fieldAttribute.ContentType == typeof(System.Int16))
                                        {
                                            fieldAttribute.ElementType = ElementType.Int16;
                                        }
                                        else if (fieldAttribute.ContentType == typeof(System.Int32) || fieldAttribute.ContentType == typeof(System.Int32))
                                        {
                                            fieldAttribute.ElementType = ElementType.Int32;
                                        }
                                        else if (fieldAttribute.ContentType == typeof(System.Int64) || fieldAttribute.ContentType == typeof(System.Int64))
                                        {
                                            fieldAttribute.ElementType = ElementType.Int64;
                                        }
                                        else if (fieldAttribute.ContentType == typeof(System.UInt16) || fieldAttribute.ContentType == typeof(System.UInt16))
                                        {
                                            fieldAttribute.ElementType = ElementType.UInt16;
                                        }
                                        else if (fieldAttribute.ContentType == typeof(System.UInt32) || fieldAttribute.ContentType == typeof(System.UInt32))
                                        {
                                            fieldAttribute.ElementType = ElementType.UInt32;
                                        }
                                        else if (fieldAttribute.ContentType == typeof(System.UInt64) || fieldAttribute.ContentType == typeof(System.UInt64))
                                        {
                                            fieldAttribute.ElementType = ElementType.UInt64;
                                        }
                                        else
                                        {
                                            // Any other content type, including floating-point
                                            // types and strings, is marked Unknown.
                                            fieldAttribute.ElementType = ElementType.Unknown;
                                        }
                                        // The ElementType is written onto the attribute object
                                        // obtained from GetCustomAttributes before that object is
                                        // stored in the map.
                                        m_fieldAttributes[type][fieldAttribute.InternalElementName] = fieldAttribute;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown id. A null id throws ArgumentNullException from the
        /// dictionary lookup.
        /// </summary>
        public static Type GetDataSetType(string id)
        {
            if (m_dataSetTypes == null)
            {
                InitializeDataSetTypes();
            }

            if (m_dataSetTypes.ContainsKey(id))
            {
                return m_dataSetTypes[id];
            }
            return null;
        }

        /// <summary>
        /// A null or unregistered type yields null.
        /// </summary>
        internal static Dictionary<string, StatusFieldAttribute> GetFieldAttribute(Type type)
        {
            if (m_fieldAttributes == null)
            {
                InitializeDataSetTypes();
            }

            if (type != null && m_fieldAttributes.ContainsKey(type))
            {
                return m_fieldAttributes[type];
            }

            return null;
        }

        /// <summary>
        /// Resolves the token to its type first, then to that type's field map; returns null if the
        /// token is empty or unknown.
        /// </summary>
        internal static Dictionary<string, StatusFieldAttribute> GetFieldAttribute(string internalId)
        {
            if (m_dataSetTypes == null)
            {
                InitializeDataSetTypes();
            }
            if (!string.IsNullOrEmpty(internalId))
            {
                if (m_dataSetTypes.ContainsKey(internalId))
                {
                    var type = m_dataSetTypes[internalId];
                    if (m_fieldAttributes.ContainsKey(type))
                    {
                        return m_fieldAttributes[type];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Parameterless so that DataPackage can create subclasses through
        /// Activator.CreateInstance.
        /// </summary>
        public DataSet()
        { }


        /// <summary>
        /// sets the object using a dictionary
        /// </summary>
        /// <param name="value"></param>
        /// <param name="context"></param>
        public virtual void SetObjectData(Dictionary<string, object> value, string context)
        {
            // The dictionary is kept by reference, not copied, and the array form is cleared, so
            // only one of the two representations is set at a time.
            m_content = value;
            m_arrayContent = null;
        }

        /// <summary>
        /// sets the object using an object array
        /// </summary>
        /// <param name="value"></param>
        /// <param name="context"></param>
        public virtual void SetObjectData(object[] value, string context)
        {
            // Clears the dictionary form, so GetObjectByMeaning then returns null for every
            // meaning, and GetContent needs the dictionary to be set again first.
            m_arrayContent = value;
            m_content = null;
        }

        /// <summary>
        /// returns the data of the given meaning or null
        /// </summary>
        /// <param name="meaning"></param>
        /// <returns></returns>
        public virtual object GetObjectByMeaning(string meaning)
        {
            object data = null;
            // A missing meaning, or content never set, gives null rather than an exception.
            if (m_content != null && m_content.ContainsKey(meaning))
            {
                // Callers receive a clone made by CommunicationHelper, so changing the returned
                // object does not change the stored one.
                data = CommunicationHelper.CloneObject(m_content[meaning]);
            }

            return data;
        }

        /// <summary>
        /// returns a copy of the complete content
        /// </summary>
        /// <returns></returns>
        public virtual Dictionary<string, object> GetContent()
        {
            var dict = new Dictionary<string, object>();
            // Iterates m_content directly, so content must first have been set through the
            // dictionary overload of SetObjectData or through SetObjectByMeaning.
            foreach (var kv in m_content) 
            {
                dict[kv.Key] = CommunicationHelper.CloneObject(kv.Value);
            }
            return dict;
        }

        /// <summary>
        /// sets the data for a specific meaning
        /// </summary>
        /// <param name="meaning"></param>
        /// <param name="data"></param>
        public virtual void SetObjectByMeaning(string meaning, object data)
        {
            if (m_content == null)
            {
                // Created on first use, so a DataSet built by the parameterless constructor can be
                // filled key by key, as DataPackage's parsing constructor does.
                m_content = new Dictionary<string, object>();
            }
            // Stores the given object itself, without cloning, and replaces any earlier value for
            // that meaning.
            m_content[meaning] = data;
        }

        /// <summary>
        /// Gets the amount of raw bytes which is used within the dataset.
        /// This method is used within the performance tests.
        /// </summary>
        /// <returns></returns>
        public virtual int GetAmountOfRawBytes()
        {
            // The base class reports zero; subclasses override it with their own count.
            return 0;
        }
    }
}
