using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Linq;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Class to handle the parsing and generation of the configuration XML.
    /// </summary>
    public class ConfigManager
    {
        #region Private Fields

        /// <summary>
        /// XML configuration document.
        /// </summary>
        private readonly XDocument m_ConfigDocument;
        /// <summary>
        /// XML element representing the driver.
        /// </summary>
        private readonly XElement m_DriverElement;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets and sets the module's name.
        /// </summary>
        public string ModuleName
        {
            get
            {
                // A missing element yields CommonConstants.DefaultModuleName, but an element that
                // exists with no text yields an empty string, not the default.
                return GetNodeValue(ConfigNode.General, ConfigNode.ModuleName, CommonConstants.DefaultModuleName);
            }
            set
            {
                // Writing creates General and ModuleName under Driver if they are missing.
                SetNodeValue(ConfigNode.General, ConfigNode.ModuleName, value);
            }
        }
        /// <summary>
        /// Gets the module's location, currently in workspace property.
        /// </summary>
        public string Location
        {
            get
            {
                // There is no setter, so this value only comes from the XML given to the
                // constructor.
                return GetNodeValue(ConfigNode.General, ConfigNode.Location, CommonConstants.DefaultModuleLocation);
            }
        }
        /// <summary>
        /// Gets and sets the global module simulation  mode.
        /// </summary>
        public bool IsSimulationMode
        {
            get
            {
                bool isSimulationMode;
                // A missing node defaults to "True", so a file without SimulationMode opens in
                // simulation mode; text that bool.TryParse rejects gives false instead.
                if (bool.TryParse(GetNodeValue(ConfigNode.General, ConfigNode.SimulationMode, true.ToString()), out isSimulationMode))
                {
                    return isSimulationMode;
                }
                return false;
            }

            set
            {
                // bool.ToString writes "True" or "False", which bool.TryParse reads back without
                // regard to case.
                SetNodeValue(ConfigNode.General, ConfigNode.SimulationMode, value.ToString());
            }
        }
        /// <summary>
        /// Gets and sets the firmware version.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                // Path is Driver/General/Connection/FirmwareVersion; the setter creates Connection
                // if it is missing.
                return GetNodeValue(ConfigNode.General, ConfigNode.Connection, ConfigNode.FirmwareVersion, CommonConstants.DefaultFirmwareVersion);
            }
            set
            {
                SetNodeValue(ConfigNode.General, ConfigNode.Connection, ConfigNode.FirmwareVersion, value);
            }
        }
        /// <summary>
        /// Gets and sets the usb address.
        /// </summary>
        public string UsbAddress
        {
            get
            {
                // UsbAddress and SerialNumber both fall back to CommonConstants.Demo when their
                // element under Connection is missing.
                return GetNodeValue(ConfigNode.General, ConfigNode.Connection, ConfigNode.UsbAddress, CommonConstants.Demo);
            }
            set
            {
                // Stored as given, with no numeric normalization.
                SetNodeValue(ConfigNode.General, ConfigNode.Connection, ConfigNode.UsbAddress, value);                
            }
        }
        /// <summary>
        /// Gets and sets the serial number.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return GetNodeValue(ConfigNode.General, ConfigNode.Connection, ConfigNode.SerialNumber, CommonConstants.Demo);
            }
            set
            {
                SetNodeValue(ConfigNode.General, ConfigNode.Connection, ConfigNode.SerialNumber, value);                
            }
        }
        /// <summary>
        /// Gets the pressure unit type.
        /// </summary>
        public PressureUnitType PressureUnitType
        {
            get
            {
                // Read from Driver/Option/PressureUnit/Type; there is no setter, so the value only
                // comes from the loaded XML.
                string unitString = GetNodeValue(ConfigNode.Option, ConfigNode.PressureUnit, ConfigNode.Type, "0");
                int unit;
                // A failed parse leaves unit at 0, the same value a missing node gets.
                int.TryParse(unitString, out unit);
                // Only 0 to 3 are mapped; anything else, such as "7" or "-1", becomes 0.
                if (unit < 0 || unit > 3) { unit = 0; }
                return (PressureUnitType)unit;
            }
        }

        #endregion Public Properties 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ConfigManager class with the configuration XML from disk.
        /// </summary>
        /// <param name="configXml">The configuration XML.</param>
        public ConfigManager(string configXml)
        {
            // An empty string is rejected with ArgumentNullException as well; malformed XML throws
            // from XDocument.Parse.
            if (string.IsNullOrEmpty(configXml))
            {
                throw new ArgumentNullException("configXml");
            }

            m_ConfigDocument = XDocument.Parse(configXml);
            // Must run before the driver element is looked up: it adds Configuration and Driver if
            // absent, so m_DriverElement is never null after construction and every write can hang
            // new elements under it.
            EnsureRootNodes();
            // Holds a reference into m_ConfigDocument, so writes through it show up in ToString().
            m_DriverElement = m_ConfigDocument.Element(ConfigNode.Configuration.ToString()).Element(ConfigNode.Driver.ToString());
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns the configuration XML.
        /// </summary>
        /// <returns>The configuration XML.</returns>
        public override string ToString()
        {
            // Serializes the document as edited, including elements the setters created;
            // XDocument.ToString leaves out any XML declaration.
            return m_ConfigDocument.ToString();
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, ConfigNode node, string defaultValue)
        {
            // The enum overloads only convert each ConfigNode with ToString() and forward, so
            // element names in the XML must match the enum member names exactly, case included;
            // renaming a member changes where existing files are read from.
            return ReadNodeValue(page.ToString(), node.ToString(), defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, string node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(string page, string node, string defaultValue)
        {
            return ReadNodeValue(page, node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, ConfigNode parentNode, ConfigNode node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), parentNode.ToString(), node.ToString(), defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, ConfigNode parentNode, string node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), parentNode.ToString(), node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, string parentNode, string node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), parentNode, node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(string page, string parentNode, string node, string defaultValue)
        {
            return ReadNodeValue(page, parentNode, node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, ConfigNode grandparentNode, ConfigNode parentNode, ConfigNode node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), grandparentNode.ToString(), parentNode.ToString(), node.ToString(), defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, ConfigNode grandparentNode, ConfigNode parentNode, string node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), grandparentNode.ToString(), parentNode.ToString(), node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, ConfigNode grandparentNode, string parentNode, string node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), grandparentNode.ToString(), parentNode, node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(ConfigNode page, string grandparentNode, string parentNode, string node, string defaultValue)
        {
            return ReadNodeValue(page.ToString(), grandparentNode, parentNode, node, defaultValue);
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        public string GetNodeValue(string page, string grandparentNode, string parentNode, string node, string defaultValue)
        {
            return ReadNodeValue(page, grandparentNode, parentNode, node, defaultValue);
        }
        /// <summary>
        /// Sets a node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNumericNodeValue(ConfigNode page, ConfigNode parentNode, ConfigNode node, string value)
        {
            // The value is stored in invariant-culture form so it reads the same on any machine:
            // "1,234.5" is written as "1234.5" and "1.5E3" as "1500". Text that does not parse as
            // a double is stored unchanged.
            WriteNodeValue(page.ToString(), parentNode.ToString(), node.ToString(), ConvertNumericString(value));
        }
        /// <summary>
        /// Sets a node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNumericNodeValue(ConfigNode page, ConfigNode grandparentNode, ConfigNode parentNode, ConfigNode node, string value)
        {
            // Same normalization as the three-level overload, one level deeper.
            WriteNodeValue(page.ToString(), grandparentNode.ToString(), parentNode.ToString(), node.ToString(), ConvertNumericString(value));
        }
        /// <summary>
        /// Sets a node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, ConfigNode node, string value)
        {
            // The setters create any missing element on the path and never remove elements.
            WriteNodeValue(page.ToString(), node.ToString(), value);
        } 
        /// <summary>
        /// Sets a node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, string node, string value)
        {
            WriteNodeValue(page.ToString(), node, value);
        }
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, ConfigNode parentNode, ConfigNode node, string value)
        {
            WriteNodeValue(page.ToString(), parentNode.ToString(), node.ToString(), value);
        }
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, ConfigNode parentNode, string node, string value)
        {
            WriteNodeValue(page.ToString(), parentNode.ToString(), node, value);
        } 
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, string parentNode, string node, string value)
        {
            WriteNodeValue(page.ToString(), parentNode, node, value);
        }
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, ConfigNode grandparentNode, ConfigNode parentNode, ConfigNode node, string value)
        {
            WriteNodeValue(page.ToString(), grandparentNode.ToString(), parentNode.ToString(), node.ToString(), value);
        }
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, ConfigNode grandparentNode, ConfigNode parentNode, string node, string value)
        {
            WriteNodeValue(page.ToString(), grandparentNode.ToString(), parentNode.ToString(), node, value);
        }
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, ConfigNode grandparentNode, string parentNode, string node, string value)
        {
            WriteNodeValue(page.ToString(), grandparentNode.ToString(), parentNode, node, value);
        }
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(ConfigNode page, string grandparentNode, string parentNode, string node, string value)
        {
            WriteNodeValue(page.ToString(), grandparentNode, parentNode, node, value);
        }
        /// <summary>
        /// Sets a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        public void SetNodeValue(string page, string grandparentNode, string parentNode, string node, string value)
        {
            WriteNodeValue(page, grandparentNode, parentNode, node, value);
        }

        /// <summary>
        /// Returns whether the Checked value of the node is true or false.
        /// </summary>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <returns>True if the node is checked, otherwise false.</returns>
        public bool IsChecked(ConfigNode parentNode, ConfigNode node)
        {
            // Reads Driver/parentNode/node/Checked, with parentNode in the page slot. A missing
            // Checked node counts as checked, since the default passed is CommonConstants.True.
            return SharedHelper.IsTrue(GetNodeValue(parentNode, node, ConfigNode.Checked, CommonConstants.True));
        }
        /// <summary>
        /// True if the Checked value of the node is true, otherwise false.  If not exist, return default checked flag.
        /// </summary>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultChecked">Default check flag return if the Checked value of the checked node does not exist.</param>
        /// <returns>True if the node is checked, otherwise false.</returns>
        public bool IsChecked(ConfigNode parentNode, ConfigNode node, bool defaultChecked)
        {
            // Same path as above, but a missing Checked node falls back to defaultChecked.
            return SharedHelper.IsTrue(GetNodeValue(parentNode, node, ConfigNode.Checked, defaultChecked ? CommonConstants.True : CommonConstants.False));
        }
        /// <summary>
        /// True if the Checked value of the node is true, otherwise false.  If not exist, return default checked flag.
        /// </summary>
        /// <param name="grandParentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultChecked">Default check flag return if the Checked value of the checked node does not exist.</param>
        /// <returns>True if the node is checked, otherwise false.</returns>
        public bool IsChecked(ConfigNode grandParentNode, ConfigNode parentNode, ConfigNode node, bool defaultChecked)
        {
            // Reads Driver/grandParentNode/parentNode/node/Checked.
            return SharedHelper.IsTrue(GetNodeValue(grandParentNode, parentNode, node, ConfigNode.Checked, defaultChecked ? CommonConstants.True : CommonConstants.False));
        }
        /// <summary>
        /// Whether the Checked value of the node is true or false if reading from configured file.
        /// </summary>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="fromConfiguredFile">True, if checked value is read from the configured file, return true only if the configured file says checked.</param>
        /// <returns>True if the node is checked, otherwise false.</returns>
        public bool GetChecked(ConfigNode parentNode, ConfigNode node, bool fromConfiguredFile)
        {
            // When not reading the configured file the answer is always true, whatever the XML
            // holds.
            if (!fromConfiguredFile)
            {
                return true;
            }
            else
            {
                return IsChecked(parentNode, node);
            }
        } 
        /// <summary>
        /// Whether the Checked value of the node is true or false if reading from configured file.
        /// </summary>
        /// <param name="grandParentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="fromConfiguredFile">True, if checked value is read from the configured file, return true only if the configured file says checked.</param>
        /// <returns>True if the node is checked, otherwise false.</returns>
        public bool GetChecked(ConfigNode grandParentNode, ConfigNode parentNode, ConfigNode node, bool fromConfiguredFile)
        {
            if (!fromConfiguredFile)
            {
                return true;
            }
            else
            {
                return IsChecked(grandParentNode, parentNode, node);
            }
        }
        /// <summary>
        /// Whether the Checked value of the node is true or false if reading from configured file.
        /// </summary>
        /// <param name="grandParentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="fromConfiguredFile">True, if checked value is read from the configured file, return true only if the configured file says checked.</param>
        /// <param name="defaultChecked">Default check flag return if the Checked value of the checked node does not exist.</param>
        /// <returns>True if the node is checked, otherwise file.</returns>
        public bool GetChecked(ConfigNode grandParentNode, ConfigNode parentNode, ConfigNode node, bool fromConfiguredFile, bool defaultChecked)
        {
            // Unlike the two overloads above, this one returns defaultChecked, not true, when not
            // reading the configured file.
            if (!fromConfiguredFile)
            {
                return defaultChecked;
            }
            else
            {
                return IsChecked(grandParentNode, parentNode, node, defaultChecked);
            }
        } 
        /// <summary>
        /// Returns whether the Checked value of the node is true or false.
        /// </summary>
        /// <param name="grandParentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <returns>True if the node is checked, otherwise false.</returns>
        public bool IsChecked(ConfigNode grandParentNode, ConfigNode parentNode, ConfigNode node)
        {
            // A missing Checked node counts as checked here as well.
            return SharedHelper.IsTrue(GetNodeValue(grandParentNode, parentNode, node, ConfigNode.Checked, CommonConstants.True));
        }
        /// <summary>
        /// Sets the Checked value of a nested node.
        /// </summary>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="check">True if the node is to be marked as checked.</param>
        public void SetChecked(ConfigNode parentNode, ConfigNode node, bool check)
        {
            // Writes CommonConstants.True or CommonConstants.False, the same strings the IsChecked
            // overloads pass as defaults.
            SetNodeValue(parentNode, node, ConfigNode.Checked, check ? CommonConstants.True : CommonConstants.False);
        }
        /// <summary>
        /// Sets the Checked value of a nested node.
        /// </summary>
        /// <param name="grandParentNode">Grandparent of the node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="check">True if the node is to be marked as checked.</param>
        public void SetChecked(ConfigNode grandParentNode, ConfigNode parentNode, ConfigNode node, bool check)
        {
            SetNodeValue(grandParentNode, parentNode, node, ConfigNode.Checked, check ? CommonConstants.True : CommonConstants.False);
        }
        /// <summary>
        /// Returns the analog output name configured.  Return original name if not configured.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <param name="analogOutNode">The analog out node.</param>
        /// <returns>The name configured.</returns>
        public string GetAnalogOutName(ConfigNode detectorNode, ConfigNode analogOutNode)
        {
            string originalOutName = string.Empty; 
            // The default name is built from a detector-specific prefix; a detector not listed
            // here keeps an empty prefix, so its default starts with the separator.
            switch (detectorNode)
            {
                case ConfigNode.CD:
                case ConfigNode.CD2:
                case ConfigNode.QD:
                    // CD, CD2 and QD take the name of the first channel listed for the detector in
                    // DetectorConstants.DetectorConfigNodes.
                    originalOutName = DetectorConstants.ChannelsDefault[DetectorConstants.DetectorConfigNodes[detectorNode][0]].Name;
                    break;
                case ConfigNode.ED:
                    originalOutName = DetectorConstants.ED1Prefix;
                    break;
                case ConfigNode.ED2:
                    originalOutName = DetectorConstants.ED2Prefix;
                    break;
            }

            originalOutName = originalOutName + CommonConstants.Underscore + CommonStringId.Analog_Out.ToString();
            // Reads Driver/Detectors/detector/analogOut/Name; the built default is returned only
            // when that element is missing and is never written back.
            return GetNodeValue(ConfigNode.Detectors, detectorNode, analogOutNode, ConfigNode.Name, originalOutName);
        }
        /// <summary>
        /// Sets the analog output name configured with the input name.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <param name="analogOutNode">The analog out node.</param>
        /// <param name="name">The name to be configured.</param>
        public void SetAnalogOutName(ConfigNode detectorNode, ConfigNode analogOutNode, string name)
        {
            SetNodeValue(ConfigNode.Detectors, detectorNode, analogOutNode, ConfigNode.Name, name);
        }

        #endregion Public Methods

        #region Static Methods

        /// <summary>
        /// Gets the connection information.
        /// </summary>
        /// <param name="isSimulationMode">True if it is simulation mode.</param>
        /// <returns>The connection information.</returns>
        public static string GetConnectionInfo(bool isSimulationMode)
        {
            // Both texts come from the resource file, so the result follows the resource culture
            // in effect.
            return isSimulationMode ? Properties.Resources.Simulation : Properties.Resources.Live;
        }
        /// <summary>
        /// Gets the connection information.
        /// </summary>
        /// <param name="isSimulationMode">True if it is simulation mode.</param>
        /// <param name="serialNumber">The serial number</param>
        /// <returns>The connection information.</returns>
        public static string GetConnectionInfo(bool isSimulationMode, string serialNumber)
        {
            if (isSimulationMode)
            {
                return Properties.Resources.Simulation;
            }
            else
            {
                // When live, a non-empty serial number is shown in place of the generic Live text.
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    return serialNumber;
                }
                else
                {
                    return Properties.Resources.Live;
                }
            }
        }

        #endregion Static Methods

        #region Detector Methods

        /// <summary>
        /// Gets the detector trend function.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <returns>The detector trend function.</returns>
        public TrendFunction GetDetectorTrendFunction(ConfigNode detectorNode)
        {
            // A missing Record node gives -1.
            string functionStr = GetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Trend, ConfigNode.Record, "-1");
            int function;
            // Text that does not parse leaves function at 0, not -1, so "abc" reads as
            // TrendFunction value 0.
            int.TryParse(functionStr, out function);
            // Only -1 to 3 are accepted; "5" becomes -1.
            if (function < -1 || function > 3) 
            { 
                function = -1; 
            }

            return (TrendFunction)function;
        }
        /// <summary>
        /// Gets the detector trend seconds.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <returns>The detector trend seconds.</returns>
        public int GetDetectorTrendSeconds(ConfigNode detectorNode)
        {
            // A missing Seconds node gives 30.
            string secondStr = GetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Trend, ConfigNode.Seconds, "30");
            int second;
            // Text that does not parse leaves second at 0, which is in range and kept.
            int.TryParse(secondStr, out second);
            // Values outside 0 to 6000, such as "7000", become 30.
            if (second < 0 || second > 6000) { second = 30; }
            return second;
        }
        /// <summary>
        /// Sets the detector trend record function.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <param name="record">The record function.</param>
        internal void SetDetectorTrendRecord(ConfigNode detectorNode, string record)
        {
            // The record string is stored as given; its range is checked only when read back in
            // GetDetectorTrendFunction.
            SetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Trend, ConfigNode.Record, record);
        }
        /// <summary>
        /// Sets the detector trend seconds.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <param name="seconds">The second.</param>
        internal void SetDetectorTrendSeconds(ConfigNode detectorNode, string seconds)
        {
            // Stored as given; GetDetectorTrendSeconds applies the 0 to 6000 range on reading.
            SetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Trend, ConfigNode.Seconds, seconds);
        }
        /// <summary>
        /// Gets the detector demo state.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <returns>TRUE if demo data is to be used.</returns>
        public bool GetDetectorDemoState(ConfigNode detectorNode)
        {
            // Exact, case-sensitive comparison with CommonConstants.True, unlike the IsChecked
            // overloads, which go through SharedHelper.IsTrue; a missing node means demo data off.
            return CommonConstants.True == GetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Demo, ConfigNode.Checked, CommonConstants.False);
        }
        /// <summary>
        /// Gets the detector demo file.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <returns>The file to be used for detector demo data simulation.</returns>
        public string GetDetectorDemoFile(ConfigNode detectorNode)
        {
            // An empty string means no demo file is set.
            return GetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Demo, ConfigNode.File, string.Empty);
        } 
        /// <summary>
        /// Sets the detector demo file.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <param name="file">The file.</param>
        internal void SetDetectorDemoFile(ConfigNode detectorNode, string file)
        {
            SetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Demo, ConfigNode.File, file);
        }
        /// <summary>
        /// Sets the state of the detector demo checked.
        /// </summary>
        /// <param name="detectorNode">The detector node.</param>
        /// <param name="state">if set to <c>true</c> [state].</param>
        internal void SetDetectorDemoChecked(ConfigNode detectorNode, bool state)
        {
            // Writes the same strings GetDetectorDemoState compares against.
            SetNodeValue(ConfigNode.Detectors, detectorNode, ConfigNode.Demo, ConfigNode.Checked, state ? CommonConstants.True : CommonConstants.False);
        }

        #endregion Detector Methods

        #region Private Methods

        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        private string ReadNodeValue(string page, string node, string defaultValue)
        {
            // Null and empty names both throw ArgumentNullException.
            if (string.IsNullOrEmpty(page))
            {
                throw new ArgumentNullException("page");
            }
            if (string.IsNullOrEmpty(node))
            {
                throw new ArgumentNullException("node");
            }
            // Reads never create elements; any missing step along the path returns defaultValue.
            if (m_DriverElement == null)
            {
                return defaultValue;
            }
            XElement pageElement = m_DriverElement.Element(page);
            if (pageElement == null)
            {
                return defaultValue;
            }
            // Element() returns the first child with that name; later duplicates are never read.
            XElement nodeElement = pageElement.Element(node);
            if (nodeElement == null)
            {
                return defaultValue;
            }
            // Value joins the text of all descendants, and an element that exists but is empty
            // returns an empty string, not defaultValue.
            return nodeElement.Value;
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        private string ReadNodeValue(string page, string parentNode, string node, string defaultValue)
        {
            if (string.IsNullOrEmpty(page))
            {
                throw new ArgumentNullException("page");
            }
            if (string.IsNullOrEmpty(parentNode))
            {
                throw new ArgumentNullException("parentNode");
            }
            if (string.IsNullOrEmpty(node))
            {
                throw new ArgumentNullException("node");
            }
            // Only reached if the constructor did not run EnsureRootNodes first; after it, the
            // driver element is always set.
            if (m_DriverElement == null)
            {
                return defaultValue;
            }
            XElement pageElement = m_DriverElement.Element(page);
            if (pageElement == null)
            {
                return defaultValue;
            }
            XElement parentElement = pageElement.Element(parentNode);
            if (parentElement == null)
            {
                return defaultValue;
            }
            XElement nodeElement = parentElement.Element(node);
            if (nodeElement == null)
            {
                return defaultValue;
            }
            return nodeElement.Value;
        }
        /// <summary>
        /// Returns a nested node value.
        /// </summary>
        /// <param name="page">Page on which the node exists.</param>
        /// <param name="grandparentNode">Parent of the parent node.</param>
        /// <param name="parentNode">Parent of the node.</param>
        /// <param name="node">Name of the node.</param>
        /// <param name="defaultValue">Default value to return if the node is not found.</param>
        /// <returns>Nested node value.</returns>
        private string ReadNodeValue(string page, string grandparentNode, string parentNode, string node, string defaultValue)
        {
            if (string.IsNullOrEmpty(page))
            {
                throw new ArgumentNullException("page");
            }
            if (string.IsNullOrEmpty(grandparentNode))
            {
                throw new ArgumentNullException("grandparentNode");
            }
            if (string.IsNullOrEmpty(parentNode))
            {
                throw new ArgumentNullException("parentNode");
            }
            if (string.IsNullOrEmpty(node))
            {
                throw new ArgumentNullException("node");
            }
            if (m_DriverElement == null)
            {
                return defaultValue;
            }
            XElement pageElement = m_DriverElement.Element(page);
            if (pageElement == null)
            {
                return defaultValue;
            }
            XElement grandparentElement = pageElement.Element(grandparentNode);
            if (grandparentElement == null)
            {
                return defaultValue;
            }
            XElement parentElement = grandparentElement.Element(parentNode);
            if (parentElement == null)
            {
                return defaultValue;
            }
            XElement nodeElement = parentElement.Element(node);
            if (nodeElement == null)
            {
                return defaultValue;
            }
            return nodeElement.Value;
        }
        /// <summary>
        /// Sets a node value.
        /// </summary>
        /// <param name="pageName">Page on which the node exists.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        private void WriteNodeValue(string pageName, string nodeName, string value)
        {
            if (string.IsNullOrEmpty(pageName))
            {
                throw new ArgumentNullException("pageName");
            }
            if (string.IsNullOrEmpty(nodeName))
            {
                throw new ArgumentNullException("nodeName");
            }
            // Missing page and node elements are created and appended, so a write to a new path
            // grows the XML.
            XElement pageElement = GetElement(m_DriverElement, pageName);
            XElement nodeElement = GetElement(pageElement, nodeName);
            // Setting Value replaces all existing content of the element, child elements included;
            // a null value throws ArgumentNullException after the path elements have already been
            // added.
            nodeElement.Value = value;
        }
        /// <summary>
        /// Sets a node value.
        /// </summary>
        /// <param name="pageName">Page on which the node exists.</param>
        /// <param name="parentNodeName">Parent of the node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        private void WriteNodeValue(string pageName, string parentNodeName, string nodeName, string value)
        {
            if (string.IsNullOrEmpty(pageName))
            {
                throw new ArgumentNullException("pageName");
            }
            if (string.IsNullOrEmpty(parentNodeName))
            {
                throw new ArgumentNullException("parentNodeName");
            }
            if (string.IsNullOrEmpty(nodeName))
            {
                throw new ArgumentNullException("nodeName");
            }
            // Each missing level is created in order, so page, parent and node always end up
            // nested as named.
            XElement pageElement = GetElement(m_DriverElement, pageName);
            XElement parentNodeElement = GetElement(pageElement, parentNodeName);
            XElement nodeElement = GetElement(parentNodeElement, nodeName);
            nodeElement.Value = value;
        } 
        /// <summary>
        /// Sets a node value.
        /// </summary>
        /// <param name="pageName">Page on which the node exists.</param>
        /// <param name="grandParentNodeName">Grandparent of the parent node to be set.</param>
        /// <param name="parentNodeName">Parent of the node.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="value">New value of the node.</param>
        private void WriteNodeValue(string pageName, string grandParentNodeName, string parentNodeName, string nodeName, string value)
        {
            if (string.IsNullOrEmpty(pageName))
            {
                throw new ArgumentNullException("pageName");
            }
            if (string.IsNullOrEmpty(grandParentNodeName))
            {
                throw new ArgumentNullException("grandParentNodeName");
            }
            if (string.IsNullOrEmpty(parentNodeName))
            {
                throw new ArgumentNullException("parentNodeName");
            }
            if (string.IsNullOrEmpty(nodeName))
            {
                throw new ArgumentNullException("nodeName");
            }
            XElement pageElement = GetElement(m_DriverElement, pageName);
            XElement grandParentElement = GetElement(pageElement, grandParentNodeName);
            XElement parentNodeElement = GetElement(grandParentElement, parentNodeName);
            XElement nodeElement = GetElement(parentNodeElement, nodeName);
            nodeElement.Value = value;
        }
        /// <summary>
        /// Gets an element of a parent element.
        /// </summary>
        /// <param name="parentNode">Parent element that holds the element to be found.</param>
        /// <param name="nodeName">Name of the element to be found.</param>
        /// <returns>Specified element.</returns>
        private static XElement GetElement(XElement parentNode, string nodeName)
        {
            // Only the first child with the name is returned, matching what ReadNodeValue reads.
            XElement node = parentNode.Element(nodeName);
            if (node == null)
            {
                node = new XElement(nodeName);
                // The new element is appended as the last child; parentNode must not be null,
                // which holds for m_DriverElement once the constructor has run.
                parentNode.Add(node, string.Empty);
            }
            return node;
        }
        /// <summary>
        /// Verifies the configuration XML and sets it to defaults if necessary.
        /// </summary>
        private void EnsureRootNodes()
        {
            try
            {
                string nodeName = ConfigNode.Configuration.ToString();
                // If the parsed root has another name, Element returns null and the Add below
                // throws InvalidOperationException, since a document allows only one root element;
                // the root therefore has to be Configuration.
                XElement element = m_ConfigDocument.Element(nodeName);
                if (element == null)
                {
                    element = new XElement(nodeName);
                    m_ConfigDocument.Add(element);
                }
                nodeName = ConfigNode.Driver.ToString();
                // An existing Driver element is kept with its content; only a missing one is
                // added, empty.
                if (element.Element(nodeName) == null)
                {
                    element.Add(new XElement(nodeName));
                }
            }
            catch (NullReferenceException)
            {
                // Maps a null document to InvalidOperationException; the constructor parses before
                // calling, so there the document is always set.
                throw new InvalidOperationException("Checking root nodes before initializing m_ConfigDocument.");
            }
        }
        /// <summary>
        /// Returns a standardized string for parse-ing and KeyValueList-ing doubles.
        /// </summary>
        /// <param name="oldString">The old string number to be standardized.</param>
        /// <returns>A standardized string for parse-ing and KeyValueList-ing doubles.</returns>
        private string ConvertNumericString(string oldString)
        {
            string newString = oldString;
            // Null and non-numeric strings, such as "abc", come back unchanged.
            double? numericData = GetNumericData(oldString);
            if (numericData != null)
            {
                // Written with '.' as decimal separator and no group separators, so "  -2.50 "
                // becomes "-2.5"; on .NET Framework the default format keeps 15 significant
                // digits.
                newString = numericData.Value.ToString(CultureInfo.InvariantCulture);
            }
            return newString;
        }
        /// <summary>
        /// In debug builds, tries to parse a UI number that parses as double also as int. 
        /// </summary>
        /// <param name="value">The value.</param>
        [Conditional("DEBUG")]
        private void CheckCallWrongMethod(string value)
        {
            // if this number is double, then __.parse where __ is int, short, or uint should fail
            double checkDouble;
            if (double.TryParse(value,
                                NumberStyles.AllowLeadingWhite
                                | NumberStyles.AllowTrailingWhite
                                | NumberStyles.AllowLeadingSign
                                | NumberStyles.AllowDecimalPoint
                                | NumberStyles.AllowThousands
                                | NumberStyles.AllowExponent,
                                CultureInfo.CurrentCulture.NumberFormat,
                                out checkDouble))
            {
                int checkInt;
                int.TryParse(value,
                                    NumberStyles.AllowLeadingWhite
                                    | NumberStyles.AllowTrailingWhite
                                    | NumberStyles.AllowLeadingSign
                                    | NumberStyles.AllowThousands, 
                                    CultureInfo.CurrentCulture.NumberFormat, 
                                    out checkInt);
            }
        }
        /// <summary>
        /// Gets the numeric data from the string returned from UI controls.
        /// </summary>
        /// <param name="value">The numeric data as string</param>
        /// <returns>A double if valid, null otherwise.</returns>
        private double? GetNumericData(string value)
        {
            double data;
            // Parsed with the current culture, as UI controls format numbers: its decimal point
            // and group separator apply; surrounding spaces, a sign and an exponent are allowed,
            // currency symbols and parentheses are not.
            if (double.TryParse(value,
                                NumberStyles.AllowLeadingWhite
                                | NumberStyles.AllowTrailingWhite
                                | NumberStyles.AllowLeadingSign
                                | NumberStyles.AllowDecimalPoint
                                | NumberStyles.AllowThousands
                                | NumberStyles.AllowExponent,
                                CultureInfo.CurrentCulture.NumberFormat,
                                out data))
            {
                return data;
            }
            // Null tells ConvertNumericString the text is not a number, so it keeps the original
            // string.
            return null;        
        }

        #endregion Private Methods
    }
}
