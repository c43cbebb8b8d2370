/*
 * Provides reflection helpers: DescribeObject renders an object's public readable properties as a
 * nested tag string, NewInstance creates objects through parameterless constructors that may be
 * non-public, and GetType resolves a type name across the loaded assemblies. DescribeObject guards
 * against cycles with a per-thread stack of the objects currently being described. GetType caches
 * every result under a lock and, on a miss, tries Type.GetType, then the assembly that last
 * matched, then every assembly in the domain after trying to load PalPlusDriverObjects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Telbezo.Palplus.PalPlusApi.Serialization
{
    public static class TypeHelper
    {
        /// <summary>
        /// Includes non-public instance members, so NewInstance can call private or internal
        /// parameterless constructors.
        /// </summary>
        internal const BindingFlags BINDINGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Example output for an object of class Point with X 1 and Y 2: "&lt;Point X='1', Y='2'
        /// &gt;". Non-primitive property values are described recursively, collections become
        /// bracketed lists, and a property whose getter throws shows as 'null'.
        /// </summary>
        public static string DescribeObject(object obj)
        {
            if (obj == null)
            {
                return "null";
            }
            // ThreadStatic fields start as null on every thread, so the list is created lazily per
            // thread rather than with an initializer.
            if (_describing == null)
            {
                _describing = new List<object>();
            }
            // An object already on this thread's stack is printed as "<Point >" for class Point,
            // which stops infinite recursion on cycles such as a parent and child referring to
            // each other.
            if (_describing.Any(o => ReferenceEquals(o, obj)))
            {
                return "<" + obj.GetType().Name + " >";
            }

            StringBuilder sb = new StringBuilder();
            // Pushed here and popped in finally, so the stack ends as it began even when
            // describing fails; nested calls pop their own entries first, leaving this object
            // last.
            _describing.Add(obj);
            try
            {
                Type type = obj.GetType();
                sb.AppendFormat("<{0}", type.Name);

                bool first = false;
                foreach (PropertyInfo info in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    object result = null;
                    try
                    {
                        // Only properties with a public getter are read; continue skips the others
                        // entirely, so they are not printed. Indexed properties throw from
                        // GetValue without index arguments and are printed as 'null'.
                        if (info.GetGetMethod() == null)
                        {
                            continue;
                        }
                        if (info.GetGetMethod().IsPublic == false)
                        {
                            continue;
                        }

                        result = info.GetValue(obj, null);

                        var enumerable = result as System.Collections.IEnumerable;

                        // replacing the result with a composite string representation in all cases of IEnumerables.
                        if (enumerable != null && !(result is String))
                        {
                            StringBuilder composite = new StringBuilder();
                            composite.Append("[");
                            foreach (var o in enumerable)
                            {
                                composite.Append("'");
                                if (o == null)
                                {
                                    composite.Append("null");
                                }
                                else if (Type.GetTypeCode(o.GetType()) == TypeCode.Object)
                                {
                                    // append the object tag
                                    composite.Append(DescribeObject(o));
                                }
                                else
                                {
                                    composite.Append(o);
                                }
                                composite.Append("'");
                                composite.Append(",");
                            }
                            // remove the last comma. Replace would be to costly to use.
                            if (composite.Length > 1)
                            {
                                composite.Remove(composite.Length - 1, 1);
                            }
                            composite.Append("]");
                            result = composite.ToString();
                        }
                        else if (result != null && Type.GetTypeCode(result.GetType()) == TypeCode.Object)
                        {
                            // Nested objects recurse; an object already being described on
                            // this thread is printed as a bare tag.
                            result = DescribeObject(result);
                        }
                    }
                    catch (Exception)
                    {
                        // ignore, we do not want the machinery to fail if the serializer tries to fetch lazy loaded properties.
                    }

                    if (first == true)
                    {
                        sb.Append(",");
                    }
                    else
                    {
                        first = true;
                    }

                    sb.AppendFormat(" {0}='{1}'", info.Name, result ?? "null");
                }
                sb.Append(" >");
            }
            catch (Exception)
            {
                // When inspecting the type itself fails, the object's ToString is appended after
                // whatever was already written.
                sb.Append(obj);
            }
            finally
            {
                _describing.RemoveAt(_describing.Count - 1);
            }
            return sb.ToString();
        }

      
        /// <summary>
        /// The cast throws InvalidCastException when the created object is not a T.
        /// </summary>
        public static T NewInstance<T>(Type type)
        {
            return (T)NewInstance(type);
        }

        /// <summary>
        /// Reflective creation of an type, supports generic and non generic arguments.
        /// </summary>
        /// <param name="type">Type to create a new instance of.</param>
        /// <returns>A new instance.</returns>
        public static object NewInstance(Type type)
        {
            // Null arguments select the parameterless constructor; a type without one makes
            // Activator throw MissingMethodException.
            return Activator.CreateInstance(type, BINDINGS, null, null, CultureInfo.InvariantCulture);
        }

        [ThreadStatic]
        private static List<object> _describing;

        private static readonly NLog.Logger logger = NLog.LogManager.GetLogger(typeof(TypeHelper).FullName);
        /// <summary>
        /// Remembers the assembly that resolved the last name; it is read and written only by
        /// GetTypeInternal while GetType holds the _types lock.
        /// </summary>
        private static Assembly _lastAssemblyUsed = null;
        /// <summary>
        /// Cache keyed by the exact type name string. Failed lookups are stored as null, so a type
        /// loaded later under the same name is never found. Access is locked on the dictionary.
        /// </summary>
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        private static IEnumerable<Assembly> ProvideDomainAssemblies()
        {
            // The load is retried on every call while the assembly is absent; a failure is logged,
            // not thrown, and the assemblies already loaded are still returned.
            if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name.Equals("PalPlusDriverObjects", StringComparison.InvariantCultureIgnoreCase)))
            {
                try
                {
                    Assembly.Load("PalPlusDriverObjects");
                    logger.Debug("Loaded {0} Assembly", "PalPlusDriverObjects");
                }
                catch (Exception)
                {
                    logger.Error("Cannot find {0} Assembly!", "PalPlusDriverObjects");
                }
            }

            return AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>
        /// Lookup and store happen inside one lock, so two threads asking for the same name resolve
        /// it once. A null name makes the dictionary throw ArgumentNullException; an empty name
        /// throws from GetTypeInternal before anything is cached.
        /// </summary>
        public static Type GetType(string typeName)
        {
            Type result = null;
            lock (_types)
            {
                if (!_types.TryGetValue(typeName, out result))
                {
                    result = GetTypeInternal(typeName);
                    _types[typeName] = result;
                }
            }

            return result;
        }

        private static Type GetTypeInternal(string typeName)
        {
            if (String.IsNullOrEmpty(typeName))
            {
                throw new ArgumentNullException("typeName");
            }

            // Without an assembly-qualified name this searches only the calling assembly and
            // mscorlib; the search is case-sensitive and returns null instead of throwing.
            Type type = Type.GetType(typeName, false, false);
            if (type != null)
            {
                return type;
            }

            try
            {
                if (_lastAssemblyUsed != null)
                {
                    type = _lastAssemblyUsed.GetType(typeName);
                    if (type != null)
                    {
                        return type;
                    }
                    // A miss clears the remembered assembly so the full scan below can pick a new
                    // one.
                    _lastAssemblyUsed = null;
                }

                foreach (Assembly assembly in ProvideDomainAssemblies())
                {
                    type = assembly.GetType(typeName, false);
                    if (type != null)
                    {
                        _lastAssemblyUsed = assembly;
                        logger.Debug("Type {0} found in Assembly {1}.", type.Name, assembly.FullName);
                        return type;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the scan is logged at trace level and the name resolves to
                // null, which GetType then caches.
                logger.Trace("Type.GetType(" + typeName + ")", ex);
                return null;
            }
            return null;
        }
    }
}
