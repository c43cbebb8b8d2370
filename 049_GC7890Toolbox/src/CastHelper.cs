using System;

namespace GC7890Toolbox
{
    internal static class CastHelper
    {
        /// <summary>
        /// Converts an object to a specific type by checking 
        /// whether the type exists on the object or by converting
        /// it.
        /// </summary>
        public static T Cast<T>(object value)
        {
            // *** Most types can be directly cast - this works if they don't
            Type t = typeof(T);

            T result = default(T);

            if (value == null)
            {
                // *** Check for nullable type and assign null
                if (!t.IsValueType || (t.IsValueType && Nullable.GetUnderlyingType(t) != null))
                    result = default(T);
                else
                    throw new InvalidCastException("Assignment of null to a non nullable type!");
            }
            else if (value.GetType() == t || t.IsAssignableFrom(value.GetType()))
            {
                result = (T)value;
            }
            // *** Special handling for some types
            else if (t == typeof(string) || t == typeof(string))
            {
                result = (T)((object)value.ToString());
            }
            else if (t.IsEnum)
            {
                try
                {
                    // Enum.Parse accepts either a member name or a numeric string.
                    result = (T)Enum.Parse(t, value.ToString());
                }
                catch (Exception ex)
                {
                    throw new InvalidCastException("Failure on convert to enum", ex);
                }
            }
            else
            {
                // *** Handle nullables
                if (t.IsGenericType && t.Name == "Nullable`1")
                    t = Nullable.GetUnderlyingType(t);

                try
                {
                    result = (T)Convert.ChangeType(value, t);
                }
                catch (Exception exc)
                {
                    throw new InvalidCastException("Cannot assign value to type:" + t, exc);
                }
            }

            return result;
        }
    }
}
