/*
 * Reads and writes an object's properties that carry DataMemberAttribute, keying each by the
 * attribute's Name, or by the property name when Name is null or empty. Reading reflects over the
 * type on every call, and the contract-checked entry points first require DataContractAttribute on
 * the object's type. Writing builds a per-type map from member name to property once, keeps it in
 * a static dictionary guarded by a lock, and assigns only the keys found in that map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Reflection;

namespace Telbezo.Palplus.PalPlusApi.Serialization
{
    internal class PalPlusDataContractReflector
    {
        internal class ReflectorPropertys
        {
            internal Dictionary<string, PropertyInfo> Properties { get; set; }
        }

        /// <summary>
        /// Per-type member maps, filled and used only by SetDataMemberValues, so reads never hit
        /// this cache.
        /// </summary>
        private static Dictionary<Type, ReflectorPropertys> infos = new Dictionary<Type,ReflectorPropertys>();

        /// <summary>
        /// Includes non-public instance properties, so private data members are read and written
        /// too.
        /// </summary>
        private const BindingFlags flags
            = BindingFlags.Instance
            | BindingFlags.Public
            | BindingFlags.NonPublic
            | BindingFlags.GetProperty
            | BindingFlags.SetProperty;

        /// <summary>
        /// Throws on null; returns false with a null dictionary when the type lacks
        /// DataContractAttribute.
        /// </summary>
        internal static bool TryGetDataMemberValuesForContract(object dataContractObject, out Dictionary<string, object> dataMemberDicrionary)
        {
            if (dataContractObject == null)
            {
                throw new ArgumentNullException("dataContractObject");
            }

            dataMemberDicrionary = null;

            if( !dataContractObject.GetType().IsDefined(typeof(DataContractAttribute), true) )
            {
                return false;
            }
            dataMemberDicrionary = GetDataMemberValues(dataContractObject);

            return true;
        }

        /// <summary>
        /// Returns null for a non-contract object, because the boolean result of the Try call is
        /// dropped.
        /// </summary>
        internal static Dictionary<string, object> GetDataMemberValuesForContract(object dataContractObject)
        {
            if (dataContractObject == null)
            {
                throw new ArgumentNullException("dataContractObject");
            }

            Dictionary<string, object> dict = null;
            TryGetDataMemberValuesForContract(dataContractObject, out dict);
            return dict;
        }

        /// <summary>
        /// Skips the DataContractAttribute check; if two properties resolve to the same name, the
        /// one enumerated later overwrites the earlier value.
        /// </summary>
        internal static Dictionary<string, object> GetDataMemberValues(object configuration)
        {
            var res = new Dictionary<string, object>();
 
            foreach (var p in configuration.GetType().GetProperties(flags))
            {
                string propName = GetPropertyName(p);

                if (propName != null)
                {
                    res[propName] = p.GetValue(configuration, null);
                }
            }
 
            return res;
        }

        /// <summary>
        /// Example: [DataMember] on Speed yields "Speed", [DataMember(Name = "spd")] yields "spd",
        /// and no attribute yields null, which excludes the property.
        /// </summary>
        private static string GetPropertyName(PropertyInfo propertyInfo)
        {
             var attr = (DataMemberAttribute)propertyInfo
             .GetCustomAttributes(typeof(DataMemberAttribute), true)
             .FirstOrDefault();

            if (attr == null)
            {
                return null;
            }

            var name = attr.Name;

            if (string.IsNullOrEmpty(name))
            {
                name = propertyInfo.Name;
            }

            return name;
        }

        internal static void SetDataMemberValues(IEnumerable<KeyValuePair<string, object>> parameters, object configuration)
        {
            ReflectorPropertys info;
            lock (infos)
            if( !infos.TryGetValue( configuration.GetType(), out info  ) )
            {
                info = new ReflectorPropertys();
                // ToDictionary throws if two properties resolve to the same member name, so such a
                // type fails here and is never cached.
                info.Properties = configuration.GetType().GetProperties(flags).Where((p)=> GetPropertyName(p) != null ).ToDictionary((p)=> GetPropertyName(p), (p)=> p );
                
                // The static cache is only read and written while holding its lock.
                infos[configuration.GetType()] = info;
            }

            var props = info.Properties; 

            // Keys with no matching member are ignored silently; a value of the wrong type makes
            // SetValue throw partway, leaving earlier assignments in place.
            foreach (var kvp in parameters)
            {
                PropertyInfo prop;
                if( props.TryGetValue( kvp.Key, out prop ) && ( GetPropertyName(prop) != null )  )
                {
                    prop.SetValue(configuration, kvp.Value, null);
                }
            }
        }
    }
}
