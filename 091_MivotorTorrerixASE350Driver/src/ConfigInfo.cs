using System;
using System.Xml.Linq;
using Mivotor.Torrerix.ASE350Common;

namespace Mivotor.Torrerix.ASE350Driver
{
    #pragma warning disable CS1591
    /// <summary>
    /// Class for configuration information from/to xml
    /// </summary>
    public class ConfigInfo
    {
        private ConfigXml m_ConfigXml;

        /// <summary>
        /// Initialize ConfigXml by config driver xml info
        /// </summary>
        /// <param name="config">config xml</param>
        internal ConfigInfo(string config)
        {
            // XDocument.Parse throws on malformed or empty text, so a bad configuration fails at
            // construction time.
            m_ConfigXml = new ConfigXml(XDocument.Parse(config));
        }

        /// <summary>
        /// Initialize ConfigXml by xml document
        /// </summary>
        /// <param name="xDocument">xml document</param>
        internal ConfigInfo(XDocument xDocument)
        {
            m_ConfigXml = new ConfigXml(xDocument);
        }

        /// <summary>
        /// Driver device name
        /// </summary>
        internal string DeviceName
        {
            get
            {
                return m_ConfigXml.GetNodeValue(Node.Config, Node.Name, Define.Extractor);
            }
        }

        /// <summary>
        /// Driver sn
        /// </summary>
        internal string SerialNumber
        {
            get
            {
                return m_ConfigXml.GetNodeValue(Node.AutosamplerFamily, Node.SerialNumber, Define.Demo);
            }
        }

        /// <summary>
        /// Driver usb address
        /// </summary>
        internal string USBAddress
        {
            get
            {
                return m_ConfigXml.GetNodeValue(Node.AutosamplerFamily, Node.USBAddress, Define.Demo);
            }
        }

        /// <summary>
        /// Driver if in simulation mode
        /// </summary>
        internal bool IsSimulationMode
        {
            get
            {
                // Simulation defaults to true, so a configuration without this node runs
                // simulated. The comparison ignores case, so a value such as TRUE also counts as
                // true.
                return m_ConfigXml.GetNodeValue(Node.SimulationMode, Define.True).
                    Equals(Define.True, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Flag to tell if instrument is with vail tray inserted
        /// </summary>
        internal bool HasVialTrayInsert
        {
            get
            {
                // The vial tray insert defaults to false, and any value other than true, in any
                // case, counts as false.
                return m_ConfigXml.GetNodeValue(Node.VialTrayInsert, Define.False).
                    Equals(Define.True, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Solvent type A
        /// </summary>
        internal string SolventTypeA
        {
            get
            {
                // A missing solvent node reads as an empty string, not null.
                return m_ConfigXml.GetNodeValue(Node.SolventA, string.Empty);
            }
            set
            {
                m_ConfigXml.SetNodeValue(Node.SolventA, value);
            }
        }

        /// <summary>
        /// Solvent type B
        /// </summary>
        internal string SolventTypeB
        {
            get
            {
                return m_ConfigXml.GetNodeValue(Node.SolventB, string.Empty);
            }
            set
            {
                m_ConfigXml.SetNodeValue(Node.SolventB, value);
            }
        }

        /// <summary>
        /// Solvent type C
        /// </summary>
        internal string SolventTypeC
        {
            get
            {
                return m_ConfigXml.GetNodeValue(Node.SolventC, string.Empty);
            }
            set
            {
                m_ConfigXml.SetNodeValue(Node.SolventC, value);
            }
        }

        /// <summary>
        /// Pressure unit type PSI/MPa/Bar
        /// </summary>
        internal PressureUnitType PressureUnitType
        {
            get
            {
                return m_ConfigXml.PressureUnitType;
            }
        }
    }
}
