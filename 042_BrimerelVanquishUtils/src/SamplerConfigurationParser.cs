using System;
using System.Xml;
using System.Windows.Forms;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
	/// This parser should be used to allow to READ values from the devices configuration file based on a XPath query.
	/// </summary>
    public class SamplerConfigurationParser : ConfigurationParser
    {
        /// <summary>
        /// Constructor for the parser that allows to READ the device configuration.
        /// </summary>
        /// <param name="configuration"></param>
        public SamplerConfigurationParser(string configuration)
            : base(configuration)
        {
        }

        /// <summary>
        /// Get the node in the device configuration.
        /// </summary>
        /// <param name="parameter">Name of the parameter.</param>
        public XmlNode GetChargerCommunicationNode(string parameter)
        {
            // The parameter name is inserted verbatim between double quotes, so it must not
            // contain a double quote itself. Only the first matching Parameter is used.
            string xPath = "Configuration/Driver/Device[@name=\"Charger\"]/Communication/Parameter[@name=\"" + parameter + "\"]";

            // Null both when no document is loaded and when no node matches, so callers cannot
            // tell the two apart.
            return (m_xmlDoc == null) ? null : m_xmlDoc.SelectSingleNode(xPath);
        }

        /// <summary>
        /// Returns the desired node from the Driver/Device/Configuration
        /// </summary>
        /// <param name="parameter"></param>
        public XmlNode GetChargerNode(string parameter)
        {
            string xPath = "Configuration/Driver/Device[@name=\"Charger\"]/Parameter[@name=\"" + parameter + "\"]";

            return (m_xmlDoc == null) ? null : m_xmlDoc.SelectSingleNode(xPath);
        }

        #region public properties

        /// <summary>
        /// Returns a bool value if the charger is enabled or not.
        /// </summary>
        public bool ChargerEnabled
        {
            get
            {
                bool isEnabled = false;
                XmlNode node = GetChargerNode("Enabled");
                // A missing node, or text that Boolean.TryParse rejects (anything but true or
                // false in any case, with optional surrounding blanks), reads as disabled.
                if (node != null && Boolean.TryParse(node.InnerText, out isEnabled)) { return isEnabled; }
                return false;
            }
        }

        /// <summary>
        /// Returns a string that holds the selected COM port of the charger.
        /// </summary>
        public string ChargerCOMPort
        {
            get
            {
                string comPort = string.Empty;
                XmlNode chargerCOMPort = GetChargerCommunicationNode("Port");
                // A missing port node yields an empty string rather than null.
                if (chargerCOMPort != null) { comPort = chargerCOMPort.InnerText; }
                return comPort;
            }
        }

        /// <summary>
        /// Reads the number of injection units.
        /// Returns either 1 or 2.
        /// </summary>
        public int NumberOfInjectionUnits
        {
            get
            {
                // One unit is the fallback whenever something is missing: no Subtype node, no
                // coBo_Names or isDual attribute, or no matching name.
                int nrOfInjUnits = 1;
                XmlNode subtypeNode = this.GetDriverParameterNode("Subtype");
                if (subtypeNode == null) { return nrOfInjUnits; }
                XmlAttribute namesAtt = subtypeNode.Attributes.GetNamedItem("coBo_Names") as XmlAttribute;
                XmlAttribute dualAtt = subtypeNode.Attributes.GetNamedItem("isDual") as XmlAttribute;
                if ((namesAtt == null) || (dualAtt == null)) { return nrOfInjUnits; }

                // The two attributes are parallel semicolon lists matched by position. Example:
                // coBo_Names "A;B", isDual "False;True" and Subtype text "B" give 2 units.
                string[] names = namesAtt.InnerText.Split(new char[] { ';' });
                string[] dualStates = dualAtt.InnerText.Split(new char[] { ';' });
                string autoSampler = subtypeNode.InnerText;

                // The scan stops at the end of the shorter list or at the first empty name. Names
                // after an empty entry, as in "A;;B", are never checked.
                for (int i = 0; ((i < names.Length)
                    && (i < dualStates.Length)
                    && !string.IsNullOrEmpty(names[i])); i++)
                {
                    // CompareTo uses the current culture and is case-sensitive.
                    if (names[i].CompareTo(autoSampler) == 0)
                    {
                        bool dual;
                        // A dual flag that does not parse counts as a single unit.
                        if (Boolean.TryParse(dualStates[i], out dual) && dual)
                        {
                            nrOfInjUnits = 2;
                        }

                        // The first matching name decides, and later duplicates are ignored.
                        break;
                    }
                }

                return nrOfInjUnits;
            }
        }

        /// <summary>
        /// Reads the number of injection units.
        /// Returns either 1 or 2.
        /// </summary>
        public int GetNoOfInjectionUnits(VAS_ModelIDs modelID)
        {
            // This is the same lookup as NumberOfInjectionUnits, but the name comes from the model
            // ID instead of the Subtype text.
            int nrOfInjUnits = 1;
            XmlNode subtypeNode = this.GetDriverParameterNode("Subtype");
            if (subtypeNode == null) { return nrOfInjUnits; }
            XmlAttribute namesAtt = subtypeNode.Attributes.GetNamedItem("coBo_Names") as XmlAttribute;
            XmlAttribute dualAtt = subtypeNode.Attributes.GetNamedItem("isDual") as XmlAttribute;
            if ((namesAtt == null) || (dualAtt == null)) { return nrOfInjUnits; }

            string[] names = namesAtt.InnerText.Split(new char[] { ';' });
            string[] dualStates = dualAtt.InnerText.Split(new char[] { ';' });
            // Enum member names cannot contain '-', so underscores are turned into hyphens to
            // match the configured names. A member A_1 compares as "A-1".
            string autoSampler = modelID.ToString().Replace('_', '-');

            for (int i = 0; ((i < names.Length)
                && (i < dualStates.Length)
                && !string.IsNullOrEmpty(names[i])); i++)
            {
                if (names[i].CompareTo(autoSampler) == 0)
                {
                    bool dual;
                    if (Boolean.TryParse(dualStates[i], out dual) && dual)
                    {
                        nrOfInjUnits = 2;
                    }

                    break;
                }
            }

            return nrOfInjUnits;
        }

        /// <summary>
        /// easy check, if the autosampler sub-type has support for temperature control for trays.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Normally this means, if the tray realy has a temperature control, but in fact it defines 
        /// if the autosampler is allowed to accept a srr tray with support fro temperature control.
        /// </para>
        /// Only sampletray version: 128/48 has no temperature control at all.
        /// </remarks>
        public bool HasTemperatureControl
        {
            // Boolean.Parse throws FormatException for text other than true or false. A malformed
            // entry therefore raises here instead of reading as false, as ChargerEnabled does.
            get
            {
                // has temperature control == true / false
                return System.Boolean.Parse(this.DeviceParameter("MainDevice", "TemperatureControl", "False"));
            }
        }

        /// <summary>
        /// easy check, if the autosampler has a barcode reader.
        /// </summary>
        public bool HasBarcodeReader
        {
            // Throws FormatException for a value other than true or false, as
            // HasTemperatureControl does.
            get
            {
                // has barcode reader == true / false
                return System.Boolean.Parse(this.DeviceParameter("MainDevice", "BarcodeSupport", "False"));
            }
        }

        /// <summary>
        /// easy check, if the autosampler has support of external rack transfer
        /// </summary>
        public bool ExternalRackTransferSupport
        {
            // Throws FormatException for a value other than true or false, as
            // HasTemperatureControl does.
            get
            {
                // Support External Rack Transfer == true / false
                return System.Boolean.Parse(this.DeviceParameter("MainDevice", "ExternalRackTransfer", "False"));
            }
        }
        #endregion

        /// <summary>
        /// Returns the node with the hardware syncronization port for the pump stroke sync.
        /// </summary>
        /// <param name="device">The device to read the port from ('MainDevice', 'Needle').</param>
        /// <returns>an xml node containing the port attribute</returns>
        public XmlNode GetPumpStrokeSyncPortNode(string device)
        {
            // Returns null when no document is loaded, or when the parameter and a PumpLink
            // parameter are both absent.
            if (m_xmlDoc != null)
            {
                string xPath = "Configuration/Driver/Device[@name=\"" + device + "\"]/Parameter[@name=\"Pump Stroke Sync Port\"]";
                XmlNode node = m_xmlDoc.SelectSingleNode(xPath);
                // If the parameter is absent but the device has a PumpLink parameter, an empty one
                // is created in the loaded document and returned, so callers get a node they can
                // fill in. Later calls find it with the first query, so it is added only once.
                if (node == null)
                {
                    // Parameter 'Pump Stroke Sync Port' not found, look for the link parameter to the pump device...
                    string xPathLink = "Configuration/Driver/Device[@name=\"" + device + "\"]";
                    XmlNode deviceNode = m_xmlDoc.SelectSingleNode(xPathLink);
                    if (deviceNode != null)
                    {
                        XmlNode linkNode = deviceNode.SelectSingleNode("Parameter[@name=\"PumpLink\"]");
                        if (linkNode != null)
                        {
                            // Add new parameter 'Pump Stroke Sync Port'
                            XmlElement newParm = m_xmlDoc.CreateElement("Parameter", "");
                            XmlAttribute newParmName = m_xmlDoc.CreateAttribute("name", "");
                            newParmName.InnerText = "Pump Stroke Sync Port";
                            newParm.Attributes.Append(newParmName);
                            // Placed directly after PumpLink rather than at the end of the device.
                            deviceNode.InsertAfter(newParm, linkNode);
                            node = newParm;
                        }
                    }
                }
                return node;
            }
            return null;
        }

    }
}
