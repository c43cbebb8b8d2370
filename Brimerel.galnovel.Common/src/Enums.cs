using System;
using System.ComponentModel;
using System.Linq;

namespace Brimerel.galnovel.Common.Enums
{
    public static class Enums
    {
        /// <summary>
        /// The text of the member's [Description]; false (and description unchanged) when it has none.
        /// </summary>
        public static bool TryGetEnumDescription(Enum value, ref string description)
        {
            var attribute = Extensions.EnumExtensions.GetAttribute<DescriptionAttribute>(value);
            if (attribute == null)
                return false;
            description = attribute.Description;
            return true;
        }
    }
}

namespace Brimerel.galnovel.Common.Extensions
{
    public static class EnumExtensions
    {
        internal static T GetAttribute<T>(Enum value) where T : Attribute
        {
            var field = value.GetType().GetField(value.ToString());
            return field == null ? null : field.GetCustomAttributes(typeof(T), false).Cast<T>().FirstOrDefault();
        }

        public static bool HasAttribute<T>(this Enum value) where T : Attribute
        {
            return GetAttribute<T>(value) != null;
        }

        /// <summary>
        /// The member's [Name], or its own name when it has none.
        /// </summary>
        public static string GetNameAttribute(this Enum value)
        {
            var attribute = GetAttribute<NameAttribute>(value);
            return attribute == null ? value.ToString() : attribute.Name;
        }

        /// <summary>
        /// The member's [Description], or its own name when it has none.
        /// </summary>
        public static string GetEnumDescription(this Enum value)
        {
            var description = value.ToString();
            Enums.Enums.TryGetEnumDescription(value, ref description);
            return description;
        }
    }
}
