using System;
using System.ComponentModel;
using System.Reflection;

namespace Brimerel.GCMS.ExtensionMethods
{
    /// <summary>Display texts of the model's enumerations.</summary>
    public static class EnumEx
    {
        /// <summary>
        /// The text shown for an enumeration value: its [Description], else its first declared name
        /// (several names may share one value) with underscores as blanks.
        /// </summary>
        public static string ToStringMsg(this Enum value)
        {
            Type type = value.GetType();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (Equals(field.GetValue(null), value))
                {
                    var description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                    return description != null ? description.Description : field.Name.Replace('_', ' ');
                }
            }
            return value.ToString();
        }
    }

    /// <summary>Display texts of switches.</summary>
    public static class BoolEx
    {
        public static string ToOnOff(this bool value)
        {
            return value ? "On" : "Off";
        }

        public static string ToYesNo(this bool value)
        {
            return value ? "Yes" : "No";
        }

        public static string ToString(this bool value, string trueText, string falseText)
        {
            return value ? trueText : falseText;
        }
    }
}
