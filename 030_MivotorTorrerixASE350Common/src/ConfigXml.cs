using System;
using System.Xml.Linq;

namespace Mivotor.Torrerix.ASE350Common
{
    public enum Node
    {
        VialTrayInsert,
        Configuration,
        Connection,
        DebugMode,
        Device,
        Driver,
        Enable,
        FileName,
        Firmware,
        Name,
        PressureUnit,
        SerialNumber,
        SimulationMode,
        SolventTypeA,
        SolventTypeB,
        SolventTypeC,
        State,
        Type,
        USBAddress,
        Version,
        // the nodes the configuration dialog (038) writes and the driver (091) reads
        Config,
        AutosamplerFamily,
        SystemInformation,
        FirmwareVersion,
        Option,
        SolventA,
        SolventB,
        SolventC,
    }

    public enum PressureUnitType
    {
        psi,
        MPa,
        bar,
        ATM,
        kPa,
        Bar = bar,
    }

    /// <summary>
    /// Wraps a driver configuration document whose values live under a Configuration root with a
    /// Driver child. Element names come from Node member names, so renaming a Node member changes
    /// the XML it reads and writes.
    /// </summary>
    public class ConfigXml
    {
        #region Private Fields
        private readonly XDocument m_ConfigDocument;
        #endregion

        #region Construction
        /// <summary>
        /// Initialize a new instance of ConfigXml class.
        /// This config is to be used by Flow Module and Driver.
        /// </summary>
        public ConfigXml(XDocument xDocument)
        {
            m_ConfigDocument = xDocument;
            // Guarantees that Configuration and Driver exist, so the getters and setters can chain
            // Element calls without checking for those two levels.
            CheckDefaultNodes();
        }

        /// <summary>
        /// Initialize a new instance of ConfigXml class.
        /// This config is to be used for writing the data file when acquisition runs.
        /// </summary>
        public ConfigXml(string config)
        {
            // A malformed string throws here from XDocument.Parse before any default nodes are
            // added.
            m_ConfigDocument = XDocument.Parse(config);
            CheckDefaultNodes();
        }

        /// <summary>
        /// Returns the xml string which could also be saved to a file.
        /// </summary>
        public string ConfigString
        {
            get
            {
                return m_ConfigDocument.ToString();
            }
        }
        #endregion

        #region Private Methods
        private void CheckDefaultNodes()
        {
            // Element on the document looks only at the root, so a document with a different root
            // element cannot be given a second root and Add would throw.
            if (m_ConfigDocument.Element(Node.Configuration.ToString()) == null)
            {
                m_ConfigDocument.Add(new XElement(Node.Configuration.ToString()));
            }

            if (m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()) == null)
            {
                m_ConfigDocument.Element(Node.Configuration.ToString()).Add(new XElement(Node.Driver.ToString()));
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Get a child node details under Configuration-Driver node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="defaultValue">Return this value if the node is not found</param>
        /// <returns>If the node is found, return the value of Value.
        /// Otherwise, defaultValue</returns>
        public string GetNodeValue(Node node, string defaultValue)
        {
            string value = defaultValue;

            try
            {
                // Any missing level yields null and the NullReferenceException is caught, so a
                // missing node returns defaultValue. A node that exists but is empty returns an
                // empty string, not the default.
                value = m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Element(node.ToString()).Value;
            }
            catch
            {
                // Don't throw while node not found
            }

            return value;
        }

        /// <summary>
        /// Get a child node details under Configuration-Driver-ParentNode node
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="node"></param>
        /// <param name="defaultValue"></param>
        /// <returns>If the node is found, return the value of Value.
        /// Otherwise, defaultValue</returns>
        public string GetNodeValue(Node parentNode, Node node, string defaultValue)
        {
            string value = defaultValue;

            try
            {
                // Same fallback as the single-level getter, with one more nested level that may be
                // missing.
                value = m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Element(parentNode.ToString()).Element(node.ToString()).Value;
            }
            catch
            {
                // Don't throw while node not found
            }

            return value;
        }

        /// <summary>
        /// Check and create a child node under Configuration-Driver node
        /// </summary>
        /// <param name="node"></param>
        private void CheckNode(Node node)
        {
            if (m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Element(node.ToString()) == null)
            {
                m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Add(new XElement(node.ToString()));
            }
        }

        /// <summary>
        /// Check and create a child node under Configuration-Driver-ParentNode node
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="node"></param>
        private void CheckNode(Node parentNode, Node node)
        {
            // The parent is created first so that the lookup below cannot hit a null parent.
            CheckNode(parentNode);

            if (m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Element(parentNode.ToString()).Element(node.ToString()) == null)
            {
                m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Element(parentNode.ToString()).Add(new XElement(node.ToString()));
            }
        }

        /// <summary>
        /// Set value of a child node under Configuration-Driver node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="value"></param>
        public void SetNodeValue(Node node, string value)
        {
            // Creates the node when it is absent, so setting a value never fails on a missing
            // node.
            CheckNode(node);

            m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Element(node.ToString()).Value = value;
        }

        /// <summary>
        /// Set value of a child node under Configuration-Driver-ParentNode node
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="node"></param>
        /// <param name="value"></param>
        public void SetNodeValue(Node parentNode, Node node, string value)
        {
            CheckNode(parentNode, node);

            m_ConfigDocument.Element(Node.Configuration.ToString()).Element(Node.Driver.ToString()).Element(parentNode.ToString()).Element(node.ToString()).Value = value;
        }
        #endregion

        #region Properties
        public PressureUnitType PressureUnitType
        {
            get
            {
                int unitType;

                // A missing or non-numeric value leaves unitType at 0 because TryParse fails,
                // giving psi.
                int.TryParse(GetNodeValue(Node.PressureUnit, Node.Type, Define.NumberZero), out unitType);

                // Only 0 to 3 map to PressureUnitType members. For example, a stored value of 7
                // falls back to 0, which is psi.
                if (unitType < 0 || unitType > 3)
                {
                    unitType = 0;
                }

                return (PressureUnitType)unitType;
            }
        }
        #endregion
    }
}
