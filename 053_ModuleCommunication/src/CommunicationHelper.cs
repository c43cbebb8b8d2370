/*
 * Reflection helpers for the communication code: formatting that never throws, a name test that
 * picks which assemblies are searched for types, a deep copy of object graphs, and a generic value
 * conversion. The deep copy reads and writes fields directly instead of serializing. It recurses
 * with one visited list carried through the whole call tree.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;


namespace ModuleCommunication
{
    public class CommunicationHelper
    {
        private const string FldAssemblyNameStart = "FLD";
        private const string CommunicationAssemblyName = "ModuleCommunication";

        /// <summary>
        /// Enables to format strings by CommunicationHelper.FormatString("text with {0} {1}", arg0, arg1);
        /// Function is fail save, if an exception raises it return the unformatted string.
        /// </summary>
        /// <param name="format">string with place holders</param>
        /// <param name="args">arguments for place holders</param>
        /// <returns>formatted string</returns>
        public static String FormatString(String format, params object[] args)
        {
            try
            {
                // For example, FormatString("{0} {1}", "a") throws inside String.Format because
                // the second argument is missing, so it returns "{0} {1}" unchanged.
                return String.Format(format, args);
            }
            catch (Exception)
            {
                return format;
            }
        }

        /// <summary>
        /// The name match ignores case, so "modulecommunication" matches and "System" does not; a
        /// null assembly gives false.
        /// </summary>
        public static bool IsFldAssembly(Assembly assembly)
        {
            bool result = false;
            if (assembly != null)
            {
                String assemblyName = assembly.GetName().Name;
                result = (assemblyName.Equals(CommunicationAssemblyName, StringComparison.OrdinalIgnoreCase)
                       || assemblyName.StartsWith(FldAssemblyNameStart, StringComparison.OrdinalIgnoreCase));
            }
            return result;
        }


        /// <summary>
        /// Returns null for null input or when the root object cannot be created; a nested object
        /// that cannot be created becomes null in the copy.
        /// </summary>
        public static Object CloneObject(Object source)
        {
            return CloneObjectInternal(source, null);
        }

        private static Object CloneObjectInternal(Object source, List<Object> parents)
        {
            Object result = null;

            if (null != source)
            {
                Type t = source.GetType();

                if (t == typeof(String))
                {
                    // handle string explicitly
                    result = String.Copy((String)source);
                }
                // handle array explicitly, because this class can clone classes which are not marked as Serializable
                else if (t.IsArray)
                {
                    // Array.Copy fills the new array first, then each element is replaced by its
                    // own clone; arrays themselves are never added to the visited list.
                    Array arr = Array.CreateInstance(t.GetElementType(), ((Array)source).Length);
                    Array.Copy(((Array)source), arr, ((Array)source).Length);
                    for (int i = 0; i < arr.Length; i++)
                    {
                        Object elem = arr.GetValue(i);
                        elem = CloneObjectInternal(elem, parents);
                        arr.SetValue(elem, i);
                    }
                    result = arr;
                }
                else
                {
                    List<FieldInfo> fi = new List<FieldInfo>();
                    // DeclaredOnly, repeated up the BaseType chain, also collects the private
                    // fields of base classes, which one GetFields call on the derived type would
                    // miss.
                    fi.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                    for (Type ti = t.BaseType; ti != null; ti = ti.BaseType)
                        fi.AddRange(ti.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                    

                    Object[] obs = FormatterServices.GetObjectData(source, fi.ToArray());

                    // Marking the source as visited before its fields are cloned stops recursion
                    // on cycles. The list is shared and never shrunk, and Contains compares by
                    // Equals, so a value already in it keeps its original reference in the copy.
                    if (parents == null) parents = new List<Object>();
                    parents.Add(source);

                    for (int i = 0; i < obs.Length; i++)
                    {
                        Object ob = obs[i];
                        if (!parents.Contains(ob)) obs[i] = CloneObjectInternal(ob, parents);                            
                    }                                        

                    try
                    {
                        // No constructor runs here. If this throws, a public parameterless
                        // constructor is tried, and if that fails too, result stays null.
                        result = FormatterServices.GetUninitializedObject(t);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            result = Activator.CreateInstance(t);
                        }
                        catch
                        {
                            // no idea how to create the object
                        }
                        
                    }
                    if (result != null)
                    {
                        FormatterServices.PopulateObjectMembers(result, fi.ToArray(), obs);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Tries, in order: null handling, direct cast, string via ToString, enum parse, nullable
        /// conversion and Convert.ChangeType; every failure surfaces as InvalidCastException.
        /// </summary>
        public static T Cast<T>(Object value)
        {
            Type tp = typeof(T);
            T result = default(T);

            if (value == null)
            {
                // Null is allowed for reference types and Nullable<T> and gives default(T);
                // Cast<int>(null) throws.
                if (!tp.IsValueType || (tp.IsValueType && Nullable.GetUnderlyingType(tp) != null))
                {
                    result = default(T);
                }
                else
                {
                    throw new InvalidCastException("Assignment of null to a non nullable type!");
                }

            }
            else if (value.GetType() == tp || tp.IsAssignableFrom(value.GetType()))
            {
                result = (T)value;
            }
            else if (tp == typeof(String) || tp == typeof(string))
            {
                result = (T)Convert.ChangeType(value.ToString(), tp);
            }
            else if (tp.IsEnum)
            {
                try
                {
                    // Enum.Parse accepts names and numeric text, so Cast<DayOfWeek>(1) parses "1"
                    // and gives Monday.
                    result = (T)Enum.Parse(tp, value != null ? value.ToString() : "");
                }
                catch (Exception)
                {
                    throw new InvalidCastException("Failure on convert to enum");
                }
            }
            else if ((tp.IsGenericType) && (tp.Name == "Nullable`1"))
            {
                // Converts to the underlying type and lets the cast box it back into the nullable;
                // for example, Cast<int?>(5L) converts the long 5 to the int 5.
                tp = Nullable.GetUnderlyingType(tp);
                try
                {
                    result = (T)Convert.ChangeType(value, tp);
                }
                catch (Exception exc)
                {
                    throw new InvalidCastException("Cannot assign value to type:" + tp, exc);
                }

            }
            else
            {
                try
                {
                    // For example, Cast<int>("42") gives 42, while Cast<int>("abc") throws
                    // InvalidCastException wrapping the conversion error.
                    result = (T)Convert.ChangeType(value, tp);
                }
                catch (Exception exc)
                {
                    throw new InvalidCastException("Cannot assign value to type:" + tp, exc);
                }
            }

            return result;
        }
    }
}
