/*
 * Reads typed values from XML attributes for the symbol classes. Every typed reader funnels
 * through GetStringAttribute, which yields the attribute's text or reports it missing. The numeric
 * readers parse that text with invariant formatting, so the decimal point is '.' whatever the
 * current culture. Readers come in two shapes: an out-parameter form that returns false and leaves
 * 0, false or "" on a missing or bad value, and a nullable form that returns null in those cases.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Globalization;
    using System.Xml;

    public class SerializationHelper
    {
        /// <summary>
        /// Accepts only an optionally signed whole number in -128..127. "65" yields 'A', while
        /// "200", "A" or a missing attribute yield null.
        /// </summary>
        public static char? GetCharAttribute(XmlNode node, string attributeName)
        {
            string attrString;
            if (GetStringAttribute(node, attributeName, out attrString))
            {
                int val;
                if (Int32.TryParse(attrString, NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out val))
                {
                    if (val > sbyte.MaxValue || val < sbyte.MinValue)
                        return null;
                    return (char)val;
                }
            }
            return null;
        }

        /// <summary>
        /// No decimal point or exponent is allowed, and values outside the short range fail parsing
        /// and give null.
        /// </summary>
        public static short? GetShortAttribute(XmlNode node, string attributeName)
        {
            string attrString;
            if (GetStringAttribute(node, attributeName, out attrString))
            {
                short val;
                if (Int16.TryParse(attrString, NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out val))
                    return val;
            }
            return null;
        }

        /// <summary>
        /// Only sign, decimal point and exponent styles are set, so surrounding whitespace fails.
        /// "1.5E3" gives 1500.
        /// </summary>
        public static float? GetFloatAttribute(XmlNode node, string attributeName)
        {
            string attrString;
            if (GetStringAttribute(node, attributeName, out attrString))
            {
                float val;
                if (Single.TryParse(attrString, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out val))
                    return val;
            }
            return null;
        }

        /// <summary>
        /// A decimal point and exponent are allowed, but the result must be whole: "5.0" gives 5,
        /// "1E2" gives 100, and "5.5" fails. val is 0 whenever false is returned.
        /// </summary>
        public static bool GetIntAttribute(XmlNode node, string attributeName, out int val)
        {
            val = 0;
            string attrString;
            if (GetStringAttribute(node, attributeName, out attrString))
            {
                NumberFormatInfo numberFormat = NumberFormatInfo.InvariantInfo;
                if (Int32.TryParse(attrString, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
                    numberFormat, out val))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Null rather than 0 means the attribute was missing or unparsable, which lets TypeInt
        /// tell an absent limit from a zero one.
        /// </summary>
        public static int? GetIntAttribute(XmlNode node, string attributeName)
        {
            int? val = null;
            int lValue;
            if (GetIntAttribute(node, attributeName, out lValue))
                val = lValue;
            return val;
        }

        public static bool GetDoubleAttribute(XmlNode node, string attributeName, out double val)
        {
            val = 0;
            string attrString;
            if (GetStringAttribute(node, attributeName, out attrString))
            {
                NumberFormatInfo numberFormat = NumberFormatInfo.InvariantInfo;
                if (Double.TryParse(attrString, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
                    numberFormat, out val))
                {
                    return true;
                }
            }
            return false;
        }

        public static double? GetDoubleAttribute(XmlNode node, string attributeName)
        {
            double? val = null;
            double dValue;
            if (GetDoubleAttribute(node, attributeName, out dValue))
                val = dValue;
            return val;
        }

        /// <summary>
        /// When the attribute is absent, the out value is "" rather than null, so callers can call
        /// string methods on it without a null check.
        /// </summary>
        public static bool GetStringAttribute(XmlNode node, string attributeName, out string val)
        {
            val = "";
            XmlAttribute attr = node.Attributes[attributeName];
            if (attr == null)
            {
                return false;
            }
            val = attr.InnerText;
            return true;
        }

        /// <summary>
        /// Returns null for a missing attribute, unlike the out-parameter form.
        /// </summary>
        public static string GetStringAttribute(XmlNode node, string attributeName)
        {
            XmlAttribute attr = node.Attributes[attributeName];
            if (attr == null)
            {
                return null;
            }
            return attr.InnerText;
        }

        /// <summary>
        /// Boolean.TryParse accepts True or False in any case; "1" or "yes" fails and leaves false.
        /// </summary>
        public static bool GetBoolAttribute(XmlNode node, string attributeName, out bool val)
        {
            val = false;
            string attrString;
            if (GetStringAttribute(node, attributeName, out attrString))
            {
                if (Boolean.TryParse(attrString, out val))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool? GetBoolAttribute(XmlNode node, string attributeName)
        {
            bool? val = null;
            bool bValue;
            if (GetBoolAttribute(node, attributeName, out bValue))
                val = bValue;
            return val;
        }

        public static XmlNodeList EnumChildNodes(XmlNode parent, string nodeName)
        {
            return parent.SelectNodes(string.Format(CultureInfo.InvariantCulture, "*[@Name = {0}]", ToXPathLiteral(nodeName)));
        }

        /// <summary>
        /// Picks a quoting that XPath can read: double quotes if the text has none, else single
        /// quotes if it has none. Otherwise it uses concat with each double quote as its own
        /// single-quoted piece, so a"b'c becomes concat("a", '"', "b'c"). Null is treated as empty.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
                value = "";
            if (value.IndexOf('"') < 0)
                return "\"" + value + "\"";
            if (value.IndexOf('\'') < 0)
                return "'" + value + "'";
            return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
        }
    }
}
