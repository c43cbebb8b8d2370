using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;
using System.Xml.XPath;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// Describes IC device &lt;Provider&gt; XML tag. Providers within same &lt;XxxProviders&gt; container 
    /// share same configuration. They are directly connected to the target device and they can only
    /// provide values for that device target.
    /// </summary>
    internal class Providers : List<Provider>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Providers"/> class.
        /// </summary>
        public Providers(XElement instrumentElement, string rootXmlTag)
        {
            // Input is validated before any XPath query so a null element fails with a clear
            // argument error instead of a null reference inside the loop.
            if (instrumentElement == null)
            {
                throw new ArgumentNullException("instrumentElement");
            }

            if (String.IsNullOrEmpty(rootXmlTag))
            {
                throw new ArgumentNullException("rootXmlTag");
            }

            // The tag is joined into an XPath relative to the instrument element; an absent
            // container yields an empty list, not an error, so a device kind with no providers is
            // allowed.
            var providerElements = instrumentElement.XPathSelectElements(rootXmlTag + "/Provider").ToList();

            foreach (XElement element in providerElements)
            {
                // Read a Provider element.
                string deviceName = XmlHelper.GetAttributeValue(element, "device");
                // The link attribute is optional; when it is missing, an empty string is stored,
                // never null.
                string deviceLink = XmlHelper.GetAttributeValue(element, "link", false);
                // Properties are read before the duplicate check, so a malformed property on a
                // duplicated provider reports its own error first.
                PropertyNameValues nameValuePairs = GetPropertyNameValues(element, deviceName);

                // Find an entry out of existing list of provider items.
                Provider provider = GetItem(deviceName);
                
                // Check to make sure the device name is not a duplicated one.
                if (null != provider)
                {
                    // Device names must be unique within one container; the first duplicate aborts
                    // the whole load rather than merging or replacing.
                    throw new InvalidOperationException("Duplicated provider device name = \"" + deviceName + "\"");
                }

                // Device name is never empty here because the device attribute is read as
                // mandatory.
                provider = new Provider(deviceName, deviceLink, nameValuePairs);
                
                // Add to the collection.
                this.Add(provider);
            }

            // In line with Providers configutiation order in CDM XML.
            this.Sort((Provider item1, Provider item2) => 
            { 
                // Ordinal-insensitive culture compare orders providers by device name, so list
                // order does not follow document order.
                return string.Compare(item1.DeviceName, item2.DeviceName); 
            });
        }

        /// <summary>
        /// Collects every Properties/Property pair of one provider, tagged with its device name;
        /// both name and value attributes are mandatory.
        /// </summary>
        private static PropertyNameValues GetPropertyNameValues(XElement providerElement, string deviceName)
        {
            if (null == providerElement)
            {
                throw new ArgumentNullException("providerElement");
            }

            if (String.IsNullOrEmpty(deviceName))
            {
                throw new ArgumentNullException("deviceName");
            }

            var propertyElements = providerElement.XPathSelectElements("Properties/Property").ToList();

            var nameValuePairs = new PropertyNameValues();

            foreach (XElement element in propertyElements)
            {
                // Read a device property element.
                string name = XmlHelper.GetAttributeValue(element, "name");
                string value = XmlHelper.GetAttributeValue(element, "value");

                // Duplicate property names are left to PropertyNameValues to handle.
                nameValuePairs.Add(deviceName, name, value);
            }

            return nameValuePairs;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="deviceName">Device's name to search for.</param>
        /// <returns>Prvider item configured in XML file matching that device name, null if not found.</returns>
        public Provider GetItem(string deviceName)
        {
            // Empty or null names return null rather than throwing, so callers may probe with
            // unset names.
            if (String.IsNullOrEmpty(deviceName))
            {
                return null;
            }

            // Find an entry out of existing list of provider items.
            Provider provider = this.FirstOrDefault(item => item.DeviceName == deviceName);

            return provider;
        }
    }
}
