using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// Enum values as the user sees them: by their [Description].
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// The attribute of type <paramref name="attributeType"/> on the value; null when it has none.
        /// </summary>
        public static object GetEnumAttribute(Enum value, Type attributeType)
        {
            FieldInfo field = value.GetType().GetField(Enum.GetName(value.GetType(), value) ?? string.Empty);
            return field == null ? null : field.GetCustomAttributes(attributeType, false).FirstOrDefault();
        }

        /// <summary>
        /// The value's description, or its name when it has none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            var description = GetEnumAttribute(value, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return description != null ? description.Description : value.ToString();
        }

        /// <summary>
        /// The value of <paramref name="enumType"/> whose description (or name) is <paramref name="description"/>.
        /// </summary>
        /// <exception cref="ArgumentException">No value has that description.</exception>
        public static object GetEnumValue(string description, Type enumType)
        {
            foreach (Enum value in Enum.GetValues(enumType))
            {
                if (GetEnumDescription(value) == description)
                {
                    return value;
                }
            }
            throw new ArgumentException("No value of " + enumType.Name + " is described as '" + description + "'.", "description");
        }
    }
}
