using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// This class provides methods to help parsing semi-standardized Chromeleon instrument
    /// configuration xml file.
    /// </summary>
    internal static class XmlHelper
    {
        /// <summary>
        /// Gets the elements tagged by a given name in a parent XML element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="tag">Element's tag name.</param>
        /// <returns>List of XML elements tagged with a given name.</returns>
        public static IList<XElement> GetElements(XElement element, string tag)
        {
            if (null == element)
            {
                throw new ArgumentNullException("element");
            }

            if (String.IsNullOrEmpty(tag))
            {
                throw new ArgumentNullException("tag");
            }

            // Only direct children are matched, not descendants.
            var set = element.Elements(tag).ToList();

            // An empty result is treated as a configuration error, so callers never receive an
            // empty list.
            if (set.Count == 0)
            {
                throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.MisingXmlTag, tag, element.Name));
            }
            return set;
        }

        /// <summary>
        /// Gets the first element tagged by a given name in a parent XML element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="tag">Element's tag name.</param>
        /// <returns>The first XML element tagged with a given name.</returns>
        public static XElement GetElement(XElement element, string tag)
        {
            // GetElements already throws on null input and on no match, so the checks below never
            // trigger through this path.
            var list = GetElements(element, tag);
            if (list == null || list.Count == 0)
            {
                throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.MisingXmlTag, tag, element.Name));
            }

            var tagElement = list[0];

            return tagElement;
        }

        /// <summary>
        /// Gets the value of the first XML element with a given tag in some parent XML element.
        /// </summary>
        /// <param name="parentElement">Parent element.</param>
        /// <param name="tag">The element's tag.</param>
        /// <exception cref="ConsumablesConfigurationException">is thrown when any of input parameters fails validation rules.</exception>
        /// <returns>The element's value.</returns>
        public static string GetElementValue(XElement parentElement, string tag)
        {
            // GetElement already throws when the tag is missing.
            var element = GetElement(parentElement, tag);
            if (null == element)
            {
                throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.MisingXmlTag, tag, element.Name));
            }

            var val = element.Value;

            // An element that exists but has empty text counts as missing and reports the same
            // missing-tag error.
            if (string.IsNullOrEmpty(val))
            {
                throw new ConsumablesConfigurationException(String.Format(CultureInfo.CurrentCulture, ConfigError.MisingXmlTag, tag, element.Name));
            }

            return val;
        }
        /// <summary>
        /// Gets the integer value of the first XML element with a given tag in some parent XML element.
        /// </summary>
        /// <param name="parentElement">Parent element.</param>
        /// <param name="tag">The element's tag.</param>
        /// <exception cref="ConsumablesConfigurationException">is thrown when any of input parameters fails validation rules.</exception>
        /// <returns>The element's integer value.</returns>
        public static int GetElementValueInt(XElement parentElement, string tag)
        {
            var value = GetElementValue(parentElement, tag);

            // NumberStyles.Any with the invariant culture accepts signs, thousands separators,
            // spaces and decimal points, so "1,000" parses as 1000; a fractional part like "12.5"
            // fails.
            if (!Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out int iValue))
            {
                // The error names the parent element, not the tag, as the location of the bad
                // value.
                throw new ConsumablesConfigurationException(String.Format(CultureInfo.CurrentCulture, ConfigError.ConfigurationValueIsNotNumber, value, parentElement.Name));
            }

            return iValue;
        }
        /// <summary>
        /// Gets an attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="mustExist">if set to <c>true</c> [must exist].</param>
        /// <returns>Returns the first attribute matching a pecific name of a parent element.</returns>
        /// <exception cref="ArgumentNullException">If a parent element is null or attributes name is null/empty. <see cref="ConsumablesConfigurationException"/> If the attribute cannot be located.</exception>
        public static XAttribute GetAttribute(XElement element, string attributeName, bool mustExist = true)
        {
            if (null == element)
            {
                throw new ArgumentNullException("element");
            }

            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            var attribute = element.Attribute(attributeName);
            // With mustExist false a missing attribute returns null instead of throwing.
            if (null == attribute && mustExist)
            {
                throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.MissingAttribute, attributeName, element.Name));
            }

            return attribute;
        }

        /// <summary>
        /// Gets the value of an attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="attributeName">Attribute's name.</param>
        /// <param name="mustExist">Must exist flag.</param>
        /// <exception cref="ArgumentNullException">is thrown when some mandatory parameter is null/empty string.</exception>
        /// <exception cref="ConsumablesConfigurationException">Thrown when validation rules fail.</exception>
        /// <returns>Attribute's value in case an attribute is defined in a parent element's <paramref name="element"/>.</returns>
        public static string GetAttributeValue(XElement element, string attributeName, bool mustExist = true)
        {
            var attribute = GetAttribute(element, attributeName, mustExist);
            // A missing optional attribute maps to an empty string, so the emptiness check below
            // treats absent and empty alike.
            var attributeValue = (null == attribute) ? String.Empty : attribute.Value;

            // A present but empty attribute is rejected only when mustExist is true; otherwise an
            // empty string is returned.
            if (String.IsNullOrEmpty(attributeValue) && mustExist)
            {
                throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InvalidAttributeValue, attributeName, attributeValue));
            }

            return attributeValue;
        }

        /// <summary>
        /// Gets the attribute value as boolean.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="mustExist">if set to <c>true</c> [must exist].</param>
        /// <exception cref="ArgumentNullException">is thrown when some mandatory parameter is null/empty string.</exception>
        /// <exception cref="ConsumablesConfigurationException">Thrown when validation rules fail.</exception>
        /// <returns>Attribute's value of a parent <paramref name="element"/>.</returns>
        public static bool GetAttributeValueBool(XElement element, string attributeName, bool mustExist = true)
        {
            var attributeValue = GetAttributeValue(element, attributeName, mustExist);
            // An absent or empty optional attribute yields false.
            var value = false;

            // Boolean.TryParse accepts only "True" or "False" in any case, with surrounding
            // whitespace; "1" or "yes" are rejected.
            if (!String.IsNullOrEmpty(attributeValue) && !Boolean.TryParse(attributeValue, out value))
            {
                throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InvalidAttributeValue, attributeName, attributeValue));
            }

            return value;
        }

        /// <summary>
        /// Gets the attribute value as integer.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="mustExist">if set to <c>true</c> [must exist].</param>
        /// <exception cref="ArgumentNullException">is thrown when some mandatory parameter is null/empty string.</exception>
        /// <exception cref="ConsumablesConfigurationException">Thrown when validation rules fail.</exception>
        /// <returns>Attribute's value of a parent <paramref name="element"/>.</returns>
        public static int GetAttributeValueInt(XElement element, string attributeName, bool mustExist = true)
        {
            var attributeValue = GetAttributeValue(element, attributeName, mustExist);
            // An absent or empty optional attribute yields -1, so callers cannot tell it apart
            // from a configured -1.
            var value = -1;

            // Parsing here uses the current culture with default integer style, unlike
            // GetElementValueInt which uses the invariant culture and NumberStyles.Any.
            if (!String.IsNullOrEmpty(attributeValue) && !Int32.TryParse(attributeValue, out value))
            {
                throw new ConsumablesConfigurationException(string.Format(CultureInfo.CurrentCulture, ConfigError.InvalidAttributeValue, attributeName, attributeValue));
            }

            return value;
        }

        // ---------------------------------------------------------
        // Helpers for saving changes back in chromeleon's XML file 
        // -------------------------------------------------------- 

        /// <summary>
        /// Updates an attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">Attribute's name.</param>
        /// <param name="value">Attribute's value.</param>
        /// <param name="format">Value's format.</param>
        /// <param name="isOptional">Is optional flag. If True, removes the attribute if value is null or empty.</param>
        public static void UpdateAttribute(XElement element, string name, int value, string format, bool isOptional = true)
        {
            // Invariant formatting keeps the written value culture independent, for example 5 with
            // format "D3" is written as "005".
            UpdateAttribute(element, name, value.ToString(format, CultureInfo.InvariantCulture), isOptional);
        }

        /// <summary>
        /// Updates an attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">Attribute's name.</param>
        /// <param name="value">Attribute's value.</param>
        /// <param name="isOptional">Is optional flag. If True, removes the attribute if value is null or empty.</param>
        public static void UpdateAttribute(XElement element, string name, int value, bool isOptional = true)
        {
            UpdateAttribute(element, name, value.ToString(CultureInfo.InvariantCulture), isOptional);
        }

        /// <summary>
        /// Updates an attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">Attribute's name.</param>
        /// <param name="value">Attribute's value.</param>
        /// <param name="isOptional">Is optional flag. If True, removes the attribute if value is null or empty.</param>
        public static void UpdateAttribute(XElement element, string name, bool value, bool isOptional = true)
        {
            // The bool is written as "True" or "False", which GetAttributeValueBool reads back.
            UpdateAttribute(element, name, value.ToString(CultureInfo.InvariantCulture), isOptional);
        }

        /// <summary>
        /// Updates an attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">Attribute's name.</param>
        /// <param name="value">Attribute's value.</param>
        /// <param name="isOptional">Is optional flag. If True, removes the attribute if value is null or empty.</param>
        public static void UpdateAttribute(XElement element, string name, string value, bool isOptional = true)
        {
            if (null == element)
            {
                throw new ArgumentNullException("element");
            }

            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Lookup with mustExist false so a missing attribute can be created below instead of
            // throwing.
            var attribute = GetAttribute(element, name, false);

            // An empty value removes an optional attribute instead of writing an empty one; a
            // mandatory attribute is written even when empty.
            if (string.IsNullOrEmpty(value) && isOptional)
            {
                if (null != attribute)
                {
                    attribute.Remove();
                }

                return;
            }

            if (null == attribute)
            {
                // A new attribute is appended after any existing attributes of the element.
                attribute = new XAttribute(name, value);
                element.Add(attribute);
                return;
            }

            attribute.Value = value;
        }
    }
}
