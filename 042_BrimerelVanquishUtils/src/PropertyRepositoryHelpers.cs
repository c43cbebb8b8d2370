/*
 * Turns XML configuration elements into PropertyRepository rows for a BindingList and later writes
 * edited values back into the same XML. FillBindingList makes one repository per element and fills
 * it with PropertyData entries that BuildPropertyData creates from named Parameter child nodes,
 * keeping each source node with its entry. ApplyBindingListConfiguration then walks the list and
 * copies each entry's value into that node's text, so the XML document reflects edits made through
 * the binding.
 */
using System;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    public class PropertyRepositoryHelpers
    {
        /// <summary>
        /// Every property's UserData must be an XmlNode; values are formatted with the invariant
        /// culture, so a Factor of 1.5 is written as 1.5 whatever the machine's locale.
        /// </summary>
        public static void ApplyBindingListConfiguration(BindingList<PropertyRepository> bindingList)
        {
            foreach (var r in bindingList)
            {
                foreach (var v in r.Properties)
                {
                    (v.UserData as XmlNode).InnerText = string.Format(CultureInfo.InvariantCulture, "{0}", v.Value);
                }
            }
        }

        /// <summary>
        /// Convenience overload that always clears the list before filling it.
        /// </summary>
        public static void FillBindingList(XmlNodeList bindingElements, BindingList<PropertyRepository> bindingList, bool bIsDebugMode)
        {
            FillBindingList(bindingElements, bindingList, bIsDebugMode, true);
        }
               
        public static void FillBindingList(XmlNodeList bindingElements, 
            BindingList<PropertyRepository> bindingList, 
            bool bIsDebugMode,
            bool bCreateNewList)
        {
            bool hidden = false;

            // With bCreateNewList false, the new rows are appended after the rows already present.
            if (bCreateNewList == true)
            {
                bindingList.Clear();
            }

            foreach (XmlNode iNode in bindingElements) 
            {
                var attrNode = iNode.Attributes["hidden"];
                // An absent or empty hidden attribute counts as false; any other value goes
                // through bool.Parse, which accepts only true or false in any letter case and
                // throws otherwise.
                if (attrNode != null && (attrNode.Value.Length > 0))
                {
                    // Read the hidden setting to decide if we include this property or not.
                    // To include it, the hidden option must be false or missing.
                    // If hidden = "true", don't include it.
                    hidden = bool.Parse(attrNode.Value);
                }
                else
                {
                    hidden = false;
                }

                // Equivalent to bIsDebugMode or not hidden: debug mode lists every element, and
                // normal mode skips the hidden ones.
                if (((bIsDebugMode == false) && (hidden == false)) || (bIsDebugMode == true))
                {
                    PropertyRepository config = new PropertyRepository();

                    var node = iNode.SelectSingleNode("Parameter[@name=\"Enabled\"]");
                    // Enabled is added first, so it becomes the repository's default property;
                    // each element must contain Enabled and Name parameters, while Type, Monitor,
                    // Unit and Factor are added only when present.
                    config.Properties.Add(BuildPropertyData("Enabled", node, Type.GetType("System.Boolean"), bool.Parse(node.InnerText)));
                    
                    var typeNode = iNode.SelectSingleNode("Parameter[@name=\"Type\"]");
                    if (typeNode != null)
                    {
                        config.Properties.Add(BuildPropertyData("Type", typeNode, Type.GetType("System.String"), typeNode.InnerText));
                    }
                    
                    var nameNode = iNode.SelectSingleNode("Parameter[@name=\"Name\"]");
                    config.Properties.Add(BuildPropertyData("Name", nameNode, Type.GetType("System.String"), nameNode.InnerText));
                    
                    var monitorNode = iNode.SelectSingleNode("Parameter[@name=\"Monitor\"]");
                    if (monitorNode != null)
                    {
                        config.Properties.Add(BuildPropertyData("Monitor", monitorNode, Type.GetType("System.String"), monitorNode.InnerText));
                    }
                    
                    var unitNode = iNode.SelectSingleNode("Parameter[@name=\"Unit\"]");
                    if (unitNode != null)
                    {
                        config.Properties.Add(BuildPropertyData("Unit", unitNode, Type.GetType("System.String"), unitNode.InnerText));
                    }
                    
                    var factorNode = iNode.SelectSingleNode("Parameter[@name=\"Factor\"]");
                    if (factorNode != null)
                    {
                        // Parsed with the invariant culture, so the XML must use a dot as the
                        // decimal separator, for example 0.1.
                        config.Properties.Add(BuildPropertyData("Factor", factorNode, Type.GetType("System.Double"), double.Parse(factorNode.InnerText, CultureInfo.InvariantCulture)));
                    }
                    
                    bindingList.Add(config);
                }
            }
        }

        /// <summary>
        /// The column name becomes the property name; the readonly, description and digits
        /// attributes refine it, and an empty attribute value counts as absent, leaving the
        /// defaults of writable, no description and no format.
        /// </summary>
        public static PropertyData BuildPropertyData(string colName, XmlNode propertyNode, Type propertyType, object propertyValue)
        {
            string propertyDescription = string.Empty;
            bool propertyReadonly = false;
            string formatString = string.Empty;
 
            string propertyName = colName;

            var readOnlyNode = propertyNode.Attributes["readonly"];
            if (readOnlyNode != null && readOnlyNode.Value.Length > 0)
            {
                propertyReadonly = bool.Parse(readOnlyNode.Value);
            }

            var descriptionNode = propertyNode.Attributes["description"];
            if (descriptionNode != null && descriptionNode.Value.Length > 0)
            {
                propertyDescription = descriptionNode.Value;
            }

            var digitsNode = propertyNode.Attributes["digits"];
            if (digitsNode != null && digitsNode.Value.Length > 0)
            {
                // digits="2" yields the standard numeric format n2, which gives two decimals with
                // group separators.
                formatString = "n" + digitsNode.Value;
            }

            // The source node travels with the entry so that its text can be rewritten later.
            return new PropertyData(propertyName, propertyType, propertyDescription, propertyValue, propertyReadonly, propertyNode, formatString);
        }
    }
}
