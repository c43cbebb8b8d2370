/*
 * Reads driver settings from an XML configuration string that is loaded once in the constructor,
 * using XPath paths under Configuration/Driver. Most lookups go through ConfigurationParameter,
 * which builds a path to a Parameter element with a matching name attribute. It returns that
 * element's inner text, or the caller's default when there is not exactly one match. Typed
 * wrappers then convert the text and usually fall back to the default when parsing fails. Other
 * methods read attributes straight off Channel, Device or Relay elements, return raw node lists,
 * or read Parameter children of a node the caller supplies. No method here changes the loaded
 * document.
 */
using System;
using System.IO;
using System.Globalization;
using System.Xml;
using Mivotor.CmDDK;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Internal helper class
    /// </summary>
    public class ConfigurationParser
    {
        public ConfigurationParser(string configuration)
        {
            m_xmlDoc = new XmlDocument();
            // LoadXml throws XmlException on malformed text, so no parser is created without a
            // loaded document.
            m_xmlDoc.LoadXml(configuration);
        }

        // Helper functions to get certain device parameters
        public string GetDeviceName(string desiredDevice)
        {
            // The default is the requested device key with spaces turned into underscores, for
            // example "Pump A" becomes "Pump_A".
            return DeviceParameter(desiredDevice, "Device Name", desiredDevice.Replace(' ', '_'));
        }

        public long GetDeviceInstrumentMap(string desiredDevice)
        {
            long bitmask = 0;
            // An empty default marks the parameter as absent, which selects the driver-wide map. A
            // parameter that is present but not a decimal integer yields 0 instead, because the
            // catch leaves bitmask unchanged.
            string bitmaskString = DeviceParameter(desiredDevice, "Instruments", String.Empty);

            // if instrument mask is found within device section
            if (!String.IsNullOrEmpty(bitmaskString))
            {
                try
                {
                    bitmask = Convert.ToInt64(bitmaskString);
                }
                catch
                {
                }
            }

            // If no instrument mask is found within Device parameters, use instrument mask from driver section
            else
            {
                bitmask = GetDriverInstrumentMap();
            }

            return bitmask;
        }

        // Helper functions to get certain device parameters
        public long GetDriverInstrumentMap()
        {
            long bitmask = 0;    // default to 0 (not active)

            // try to find driver node
            XmlNode timebaseNode = m_xmlDoc.SelectSingleNode("Configuration/Driver");
            if (timebaseNode != null)
            {
                // try to get its activation bitmask
                XmlAttribute node = timebaseNode.Attributes.GetNamedItem("timebase") as XmlAttribute;
                if (node != null)
                {
                    try
                    {
                        bitmask = Convert.ToInt64(node.InnerText);
                    }
                    catch
                    {
                    }
                }
            }

            return bitmask;
        }

        /// <summary>
        /// debug mode
        /// </summary>
        public bool IsDebugMode
        {
            // bool.Parse accepts only true or false, ignoring case. Any other text in the
            // parameter throws FormatException out of this getter.
            get { return bool.Parse(DriverParameter("Debug Mode", "false")); }
        }

        /// <summary>
        /// debug file name
        /// </summary>
        public string DebugFileName
        {
            get { return DriverParameter("Debug File", ""); }
        }

        /// <summary>
        /// activate pump view
        /// </summary>
        public bool ActivatePumpView
        {
            // Returns true only when the parameter exists and its text is not exactly "true". A
            // missing parameter falls back to "true" and so yields false, while "false" yields
            // true.
            get { return (DriverParameter("Additional Debug Info", "true").CompareTo("true") != 0); }
        }

        /// <summary>
        /// demo mode
        /// </summary>
        public bool IsDemoMode
        {
            get
            {
                // Demo mode is on when the flag is true. If the flag is false, demo mode is still
                // on when the Communication section has no Address value or an empty one.
                bool demoFromConfig = bool.Parse(DriverParameter("Demo Mode", "false"));
                bool noUSBAddressSet = true;

                // If no demomode set in config file, check if USB address is set
                if (!demoFromConfig)
                {
                    noUSBAddressSet = String.IsNullOrEmpty(USBAddress);
                }

                return (demoFromConfig | noUSBAddressSet);
            }
        }

        public bool IsDefaultConfiguration
        {
            get { return bool.Parse(DriverParameter("Default Config", "false")); }
        }

        /// <summary>
        /// device id
        /// </summary>
        public string DeviceID
        {
            get { return CommunicationParameter("DeviceID", ""); }
        }

        /// <summary>
        /// pump view id
        /// </summary>
        public int PumpViewID
        {
            get { return NumericCommunicationParameter("PumpViewID", 0); }
        }

        /// <summary>
        /// USB address
        /// </summary>
        public string USBAddress
        {
            get { return CommunicationParameter("Address", ""); }
        }

        public string XML
        {
            // Serializes the document as currently held, not the original input string.
            get { return m_xmlDoc.InnerXml; }
        }

        /// <summary>
        /// Retrieves a driver parameter (<config>/Driver) from the XML document
        /// </summary>
        /// <param name="desiredParameter"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string DriverParameter(string desiredParameter, string defaultValue)
        {
            // An empty node path makes ConfigurationParameter look for Parameter elements directly
            // under Driver.
            return ConfigurationParameter("", desiredParameter, defaultValue);
        }

        public bool DriverFlag(string desiredNode, string desiredParameter, bool defaultValue)
        {
            bool retval;
            // The default becomes "True" or "False", which bool.Parse accepts, so a missing
            // parameter returns the default. Text other than true or false also falls back instead
            // of throwing.
            string s = ConfigurationParameter(desiredNode, desiredParameter, defaultValue.ToString());
            try
            {
                retval = bool.Parse(s);
            }
            catch (Exception)
            {
                retval = defaultValue;
            }

            return retval;
        }


        /// <summary>
        /// Retrieves a driver configuration version
        /// </summary>
        public int DriverConfigurationVersion()
        {
            // A missing or non-integer Version parameter gives 0.
            return IntConfigurationParameter("", "Version", 0);
        }

        /// <summary>
        /// Retrieves a specific parameter of a device section
        /// </summary>
        /// <param name="desiredParameter">The name of the parameter that is wanted</param>
        /// <param name="defaultValue">The default value</param>
        /// <returns>The requested parameter</returns>
        public string DeviceParameter(string desiredDevice, string desiredParameter, string defaultValue)
        {
            // The device name is placed inside a double-quoted XPath literal, so it must not
            // contain a double quote. The path is Driver/Device, not Driver/Channels/Device.
            string desiredNode = "Device[@name=\"" + desiredDevice + "\"]";
            return ConfigurationParameter(desiredNode, desiredParameter, defaultValue);
        }

        /// <summary>
        /// Retrieves a specific parameter of a device section
        /// </summary>
        /// <param name="deviceName">The name of the device</param>
        /// <param name="attributeName">The parameter name</param>
        /// <returns>The requested parameter</returns>
        public string DeviceAttribute(string deviceName, string attributeName)
        {
            // Unlike DeviceParameter, this looks under Channels/Device and reads an attribute, not
            // a Parameter child. It returns null when either the element or the attribute is
            // missing. SelectSingleNode takes the first match if names repeat.
            string desiredDevice = "Configuration/Driver/Channels/Device[@name=\"" + deviceName + "\"]";

            XmlNode node = m_xmlDoc.SelectSingleNode(desiredDevice);
            if (node == null)
            {
                return (null);
            }

            XmlAttribute attrib = node.Attributes.GetNamedItem(attributeName) as XmlAttribute;
            if (attrib != null)
            {
                return attrib.Value;
            }

            return(null);
        }

        public int IntDeviceParameter(string desiredDevice, string desiredParameter, int defaultValue)
        {
            int retval;
            string s = DeviceParameter(desiredDevice, desiredParameter, defaultValue.ToString());
            try
            {
                // Convert.ToInt32 uses the current culture. Any conversion failure, including
                // overflow, returns the default.
                retval = Convert.ToInt32(s);
            }
            catch (Exception)
            {
                retval = defaultValue;
            }

            return retval;
        }

        public double DoubleDeviceParameter(string desiredDevice, string desiredParameter, double defaultValue)
        {
            double retval;
            // Both formatting the default and parsing use the invariant culture, so "2.5" reads as
            // 2.5 whatever the system locale is.
            string s = DeviceParameter(desiredDevice, desiredParameter, defaultValue.ToString(CultureInfo.InvariantCulture));
            try
            {
                retval = Convert.ToDouble(s, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                retval = defaultValue;
            }

            return retval;
        }

        // Channel helpers functions
        public virtual int NumberOfChannels(string deviceType)
        {
            // Counts channels whose supportedtype equals the type exactly, plus those equal to the
            // type with "SERVICE" appended. For "PUMP" that means "PUMP" and "PUMPSERVICE", but
            // not "PUMP2".
            XmlNodeList nl = GetChannelNodeList(deviceType);
            XmlNodeList nlS = GetChannelNodeList(deviceType + "SERVICE");
            int s = 0;
            if (nl != null) s += nl.Count;
            if (nlS != null) s += nlS.Count;
            return s;
        }

        public virtual int NumberOfDebugChannels
        {
            get
            {
                // Counts channels whose supportedtype is exactly "DEBUG" or exactly "SERVICE".
                XmlNodeList nl = GetChannelNodeList("DEBUG");
                XmlNodeList nlS = GetChannelNodeList("SERVICE");
                int s = 0;
                if (nl != null) s += nl.Count;
                if (nlS != null) s += nlS.Count;
                return s;
            }
        }

        public string ChannelParameter(string channelName, string desiredParameter, string defaultValue)
        {
            // Resolves to Driver/Channels/Channel[@name]/Parameter[@name] through
            // ConfigurationParameter, so duplicate matches return the default.
            string desiredNode = "Channels/Channel[@name=\"" + channelName + "\"]";
            return ConfigurationParameter(desiredNode, desiredParameter, defaultValue);
        }

        public int IntChannelParameter(string channelName, string desiredParameter, int defaultValue)
        {
            int retval;
            string s = ChannelParameter(channelName, desiredParameter, defaultValue.ToString());
            try
            {
                retval = Convert.ToInt32(s);
            }
            catch (Exception)
            {
                retval = defaultValue;
            }

            return retval;
        }

        public double DoubleChannelParameter(string channelName, string desiredParameter, double defaultValue)
        {
            double retval;
            // Unlike DoubleDeviceParameter, this formats and parses in the current culture. In a
            // locale with a decimal comma, "2.5" fails and the default is returned.
            string s = ChannelParameter(channelName, desiredParameter, defaultValue.ToString());
            try
            {
                retval = Convert.ToDouble(s);
            }
            catch (Exception)
            {
                retval = defaultValue;
            }

            return retval;
        }

        public bool ChannelEnabled(string channelName)
        {
            // A missing parameter gives false. Text other than true or false throws
            // FormatException.
            return bool.Parse(ChannelParameter(channelName, "Enabled", "false"));
        }

        public string ChannelUnit(string channelName, string defaultValue)
        {
            return ChannelParameter(channelName, "Unit", defaultValue);
        }

        public string ChannelName(string channelName)
        {
            // When no Name parameter exists, the lookup key itself is returned as the display
            // name.
            return ChannelParameter(channelName, "Name", channelName);
        }

        public string ChannelAttachedChannelID(string channelName)
        {
            return ChannelAttribute(channelName, "channelid");
        }

        public string ChannelAcqCommand(string channelName)
        {
            string cmd = ChannelAttribute(channelName, "acqCommand");
            if (!String.IsNullOrEmpty(cmd))
            {
                return cmd;
            }
            
            // A missing channel, a missing attribute or an empty attribute all give "PressAcq".
            return "PressAcq";
        }

        public double ChannelAttachedFilterFactor(string channelName)
        {
            string factor = ChannelAttribute(channelName, "filterfactor");
            if (!String.IsNullOrEmpty(factor))
            {
                try
                {
                    // Parsed with the invariant culture. A missing, empty or unparsable attribute
                    // gives 0.22.
                    return Double.Parse(factor, CultureInfo.InvariantCulture);
                }
                catch
                {
                    return 0.22;    // Default if unable to parse
                }
            }

            return 0.22;            // Default if unable to parse
        }

        public string ChannelAttachedDeviceInternalName(string channelName)
        {
            return ChannelAttribute(channelName, "internallink");
        }

        public string ChannelAttribute(string channelName, string attributeName)
        {
            // Uses SelectSingleNode, so the first matching channel wins when names repeat, whereas
            // ConfigurationParameter treats duplicates as missing. Returns null for a missing
            // channel or attribute.
            string desiredDevice = "Configuration/Driver/Channels/Channel[@name=\"" + channelName + "\"]";

            XmlNode node = m_xmlDoc.SelectSingleNode(desiredDevice);
            if (node == null)
            {
                return (null);
            }

            XmlAttribute attrib = node.Attributes.GetNamedItem(attributeName) as XmlAttribute;
            if (attrib != null)
            {
                return attrib.Value;
            }

            return (null);
        }

        public bool ChannelIsHidden(string channelName)
        {
            string hidden = ChannelAttribute(channelName, "hidden");
            if (!String.IsNullOrEmpty(hidden))
            {
                try
                {
                    bool tmpVal;
                    // TryParse leaves tmpVal false for any text other than true or false, so such
                    // values count as not hidden.
                    bool.TryParse(hidden, out tmpVal);
                    return tmpVal;
                }
                catch
                {
                    return false;       // Default if unable to parse
                }
            }

            return false;           // Default if unable to parse
        }

        public double ChannelFactor(string channelName)
        {
            // Parsed with the invariant culture, with "1" as the default. Text that is present but
            // not a number throws FormatException.
            return double.Parse(ChannelParameter(channelName, "Factor", "1"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// digits for showing 
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        public int ChannelDigits(string channelName)
        {
            // Reads the "digits" attribute of the channel's Factor Parameter element. A missing
            // element, a missing attribute or a non-integer value all give 0.
            string sel = "Configuration/Driver/Channels/Channel[@name=\"" + channelName + "\"]/Parameter[@name=\"Factor\"]";
            XmlNode node = m_xmlDoc.SelectSingleNode(sel);
            if (node != null)
            {
                XmlAttribute attrib = node.Attributes["digits"];
                if (attrib != null)
                {
                    try
                    {
                        return int.Parse(attrib.InnerText);
                    }
                    catch
                    {
                        return 0;
                    }
                }

                return 0;
            }

            return 0;
        }

        // Relays

        public string RelayParameter(string relayName, string desiredParameter, string defaultValue)
        {
            string desiredNode = "Relays/Relay[@name=\"" + relayName + "\"]";
            return ConfigurationParameter(desiredNode, desiredParameter, defaultValue);
        }

        public bool IsIODevice(string relayName)
        {
            bool isIODevice = false;

            string desiredDevice = "Configuration/Driver/Relays/Relay[" + "@name=\"" + relayName + "\"]";
            XmlNode node = m_xmlDoc.SelectSingleNode(desiredDevice);
            if (node != null)
            {
                // A missing or unparsable "io" attribute leaves the result false.
                XmlAttribute attrib = node.Attributes["io"] as XmlAttribute;
                if (attrib != null)
                {
                    if (!bool.TryParse(attrib.InnerText, out isIODevice))
                    {
                        isIODevice = false;
                    }
                }
            }

            return isIODevice;
        }

        public int? IOIndex(string relayName)
        {
            // Null means the relay or its ioIdx attribute is missing or not an integer, which
            // keeps these cases apart from a real index of 0.
            int? ioIdx = null;

            string desiredDevice = "Configuration/Driver/Relays/Relay[" + "@name=\"" + relayName + "\"]";
            XmlNode node = m_xmlDoc.SelectSingleNode(desiredDevice);
            if (node != null)
            {
                XmlAttribute attrib = node.Attributes["ioIdx"] as XmlAttribute;
                if (attrib != null)
                {
                    int tmpIdx;
                    if (int.TryParse(attrib.InnerText, out tmpIdx))
                    {
                        ioIdx = tmpIdx;
                    }
                }
            }

            return ioIdx;
        }

        public bool RelayEnabled(string relayName)
        {
            // A missing parameter gives false. Text other than true or false throws
            // FormatException.
            return bool.Parse(RelayParameter(relayName, "Enabled", "false"));
        }

        public string RelayName(string relayName)
        {
            return RelayParameter(relayName, "Name", relayName);
        }

        // Inputs

        public string InputParameter(string inputName, string desiredParameter, string defaultValue)
        {
            string desiredNode = "Inputs/Input[@name=\"" + inputName + "\"]";
            return ConfigurationParameter(desiredNode, desiredParameter, defaultValue);
        }

        public bool InputEnabled(string inputName)
        {
            return bool.Parse(InputParameter(inputName, "Enabled", "false"));
        }

        public string InputName(string inputName)
        {
            return InputParameter(inputName, "Name", inputName);
        }

        /// <summary>
        /// driver communication parameter
        /// </summary>
        public string CommunicationParameter(string desiredParameter, string defaultValue)
        {
            // Looks under Driver/Communication, and duplicate matches return the default like
            // every ConfigurationParameter lookup.
            return ConfigurationParameter("Communication", desiredParameter, defaultValue);
        }

        public int NumericCommunicationParameter(string desiredParameter, int defaultValue)
        {
            int retval;
            string s = CommunicationParameter(desiredParameter, defaultValue.ToString());
            try
            {
                // Non-numeric or out-of-range text returns the default. For PumpViewID that
                // default is 0.
                retval = Convert.ToInt32(s);
            }
            catch (Exception)
            {
                retval = defaultValue;
            }

            return retval;
        }

        // XML read functions
        public XmlNode GetDriverParameterNode(string parameter)
        {
            string desiredNode = "Configuration/Driver/Parameter[@name=\"" + parameter + "\"]";
            // Returns null when the document is null or when no node matches. The first match is
            // taken if several exist.
            if (m_xmlDoc == null) return null;
            return m_xmlDoc.SelectSingleNode(desiredNode);
        }

        public XmlNode GetCommunicationParameterNode(string parameter)
        {
            string desiredNode = "Configuration/Driver/Communication/Parameter[@name=\"" + parameter + "\"]";
            if (m_xmlDoc == null) return null;
            return m_xmlDoc.SelectSingleNode(desiredNode);
        }

        public XmlNode GetChannelParameterNode(string device, string parameter)
        {
            string desiredNode = "Configuration/Driver/Channels/Channel[@name=\"" + device + "\"]/Parameter[@name=\"" + parameter + "\"]";
            if (m_xmlDoc == null) return null;
            return m_xmlDoc.SelectSingleNode(desiredNode);
        }

        public XmlNode GetDeviceParameterNode(string device, string parameter)
        {
            string desiredNode = "Configuration/Driver/Device[@name=\"" + device + "\"]/Parameter[@name=\"" + parameter + "\"]";
            if (m_xmlDoc == null) return null;
            return m_xmlDoc.SelectSingleNode(desiredNode);
        }

        public XmlNode GetDeviceLimitsNode(string device)
        {
            string desiredNode = "Configuration/Driver/Device[@name=\"" + device + "\"]/Limits";
            if (m_xmlDoc == null) return null;
            return m_xmlDoc.SelectSingleNode(desiredNode);
        }

        public XmlNode GetDeviceLimitParameterNode(string device, string limitModule, string parameter)
        {
            // limitModule and parameter are used as element names in the path, not as name
            // attributes. For example "Pressure" and "Max" select Limits/Pressure/Max.
            string desiredNode = "Configuration/Driver/Device[@name=\"" + device + "\"]/Limits/" + limitModule + "/" + parameter;
            if (m_xmlDoc == null) return null;
            return m_xmlDoc.SelectSingleNode(desiredNode);
        }

        public XmlNodeList GetChannelNodeList(string devType)
        {
            // Matches supportedtype exactly and may return an empty list.
            string desiredDevice = String.Format("Configuration/Driver/Channels/Channel[@supportedtype=\"{0}\"]", devType);
            return m_xmlDoc.SelectNodes(desiredDevice);
        }

        public XmlNodeList GetChannelNodeListPattern(string pattern)
        {
            // Matches by substring, so the pattern "PUMP" selects both "PUMP" and "PUMPSERVICE"
            // channels.
            string desiredDevice = String.Format("Configuration/Driver/Channels/Channel[contains(@supportedtype,\"{0}\")]", pattern);
            return m_xmlDoc.SelectNodes(desiredDevice);
        }

        public XmlNodeList GetRelayNodeList()
        {
            string desiredDevice = "Configuration/Driver/Relays/Relay";
            return m_xmlDoc.SelectNodes(desiredDevice);
        }

        public XmlNodeList GetInputNodeList()
        {
            string desiredDevice = "Configuration/Driver/Inputs/Input";
            return m_xmlDoc.SelectNodes(desiredDevice);
        }

        public string NodeParameter(XmlNode node, string parameter, string defaultValue)
        {
            string desiredNode = String.Format("Parameter[@name=\"{0}\"]", parameter);
            // The path is relative to the given node, so only direct Parameter children are
            // searched, and the first match wins. A null node throws NullReferenceException.
            XmlNode childNode = node.SelectSingleNode(desiredNode);
            if (childNode != null && childNode.InnerText != null)
                return childNode.InnerText;
            return defaultValue;
        }

        public int IntNodeParameter(XmlNode node, string parameter, int defaultValue)
        {
            int retval = defaultValue;
            try
            {
                // A missing parameter and unparsable text both leave the default. Parsing uses the
                // invariant culture.
                retval = int.Parse(NodeParameter(node, parameter, defaultValue.ToString(CultureInfo.InvariantCulture)),
                                   CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            return retval;
        }

        public double DoubleNodeParameter(XmlNode node, string parameter, double defaultValue)
        {
            double retval = defaultValue;
            try
            {
                retval = double.Parse(NodeParameter(node, parameter, defaultValue.ToString(CultureInfo.InvariantCulture)),
                                      CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            return retval;
        }

        public bool FlagNodeParameter(XmlNode node, string parameter, bool defaultValue)
        {
            bool retval = defaultValue;
            try
            {
                // The default is rendered as "True" or "False" so that bool.Parse accepts it when
                // the parameter is missing.
                retval = bool.Parse(NodeParameter(node, parameter, defaultValue.ToString(CultureInfo.InvariantCulture)));
            }
            catch
            {
            }

            return retval;
        }

        public bool IsHidden(XmlNode node)
        {
            XmlAttribute attrib = node.Attributes.GetNamedItem("hidden") as XmlAttribute;
            if (attrib != null && attrib.Value != null)
            {
                // Compares after lowering case, so "TRUE" counts as hidden. Any other value, or no
                // attribute, is not hidden.
                if (attrib.Value.ToLower() == "true")
                {
                    return true;
                }
            }

            return false;
        }

        public string LimitParameter(string desiredDevice, string limitModule, string paramName, string defaultValue)
        {
            string desiredNode = "Configuration/Driver/Device[@name=\"" + desiredDevice + "\"]/Limits/" + limitModule + "/" + paramName;
            XmlNodeList node = m_xmlDoc.SelectNodes(desiredNode);

            // Exactly one matching element is required. Zero matches or duplicates return the
            // default, and otherwise the element's inner text is returned.
            if (node.Count != 1)
            {
                return defaultValue;
            }

            return node.Item(0).InnerText;
        }

        public int IntLimitParameter(string desiredDevice, string limitModule, string paramName, int defaultValue)
        {
            string limit = LimitParameter(desiredDevice, limitModule, paramName, defaultValue.ToString());

            int retval = defaultValue;
            try
            {
                // Parsed with the invariant culture. Unparsable text keeps the default.
                retval = int.Parse(limit, CultureInfo.InvariantCulture);
            }

            catch
            {
            }

            return retval;
        }

        public double DoubleLimitParameter(string desiredDevice, string limitModule, string paramName, double defaultValue)
        {
            string limit = LimitParameter(desiredDevice, limitModule, paramName, defaultValue.ToString(CultureInfo.InvariantCulture));

            double retval = defaultValue;
            try
            {
                retval = double.Parse(limit, CultureInfo.InvariantCulture);
            }

            catch
            {
            }

            return retval;
        }

        public int NumberOfProperties(string typeStr)
        {
            // typeStr becomes the section-name prefix, for example "Int" selects IntProperties and
            // "Double" selects DoubleProperties.
            string desiredNode = String.Format("Configuration/Driver/{0}Properties/Property", typeStr);

            XmlNodeList nodes = m_xmlDoc.SelectNodes(desiredNode);
            if (nodes != null)
            {
                return nodes.Count;
            }

            return 0;
        }

        public int IntIntegerPropertyParameter(string propID, string paramName, string defaultValue)
        {
            // There is no fallback here: text that is not an integer makes Convert.ToInt32 throw.
            return Convert.ToInt32(IntegerPropertyParameter(propID, paramName, defaultValue));
        }

        public string IntegerPropertyParameter(string propID, string paramName, string defaultValue)
        {
            return PropertyParameter(false, propID, paramName, defaultValue);
        }

        public int IntDoublePropertyParameter(string propID, string paramName, string defaultValue)
        {
            // Convert.ToInt32 on a string only accepts integer text, so a stored value such as
            // "2.5" throws FormatException instead of rounding.
            return Convert.ToInt32(DoublePropertyParameter(propID, paramName, defaultValue));
        }

        public double DoubleDoublePropertyParameter(string propID, string paramName, string defaultValue)
        {
            // Parsed with the invariant culture, and invalid text throws.
            return Convert.ToDouble(DoublePropertyParameter(propID, paramName, defaultValue), CultureInfo.InvariantCulture);
        }

        public string DoublePropertyParameter(string propID, string paramName, string defaultValue)
        {
            return PropertyParameter(true, propID, paramName, defaultValue);
        }

        public string PropertyParameter(bool isDouble, string propID, string paramName, string defaultValue)
        {
            string desiredNode = String.Empty;

            // Selects the DoubleProperties or IntProperties section, then finds the property by
            // its name attribute.
            if (isDouble)
            {
                desiredNode = "DoubleProperties/Property[@name=\"" + propID + "\"]";
            }
            else
            {
                desiredNode = "IntProperties/Property[@name=\"" + propID + "\"]";
            }

            return ConfigurationParameter(desiredNode, paramName, defaultValue);
        }

        // Internal helpers
        protected string ConfigurationParameter(string desiredNode, string desiredParameter, string defaultValue)
        {
            string node = "";
            // A non-empty node path is inserted between Driver and Parameter. For example
            // "Communication" and "Address" build
            // Configuration/Driver/Communication/Parameter[@name="Address"].
            if (desiredNode != "")
            {
                node = "Configuration/Driver/" + desiredNode + "/Parameter[@name=\"" + desiredParameter + "\"]";
            }
            else
            {
                node = "Configuration/Driver/Parameter[@name=\"" + desiredParameter + "\"]";
            }

            XmlNodeList nodes = m_xmlDoc.SelectNodes(node);
            // Both a missing parameter and a duplicated one return the default.
            if ((nodes == null) || (nodes.Count != 1))
            {
                return defaultValue;
            }

            // InnerText concatenates all text below the element, including that of any child
            // elements.
            return nodes.Item(0).InnerText;
        }

        private int IntConfigurationParameter(string desiredNode, string desiredParameter, int defaultValue)
        {
            string p = ConfigurationParameter(desiredNode, desiredParameter, defaultValue.ToString());
            int retval = defaultValue;
            try
            {
                retval = int.Parse(p, CultureInfo.InvariantCulture);
            }

            catch
            {
            }

            return retval;
        }

        /// <summary>
        /// Protected, so derived classes can query the same loaded document.
        /// </summary>
        protected XmlDocument m_xmlDoc;
    }
}
