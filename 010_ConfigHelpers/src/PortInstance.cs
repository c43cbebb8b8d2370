/*
 * Holds a port as a driver name plus a port name, built from an XML driver element, a driver\port
 * string, or nothing. A missing part becomes an empty string. Unless both parts are non-empty, a
 * port counts as empty, prints as a placeholder and matches nothing. PortGlobalIdentifier produces
 * the same driver\port form that the string constructor reads, so a non-empty port round-trips
 * through it.
 */
using System;
using System.Xml;

namespace ConfigHelpers
{
    // Utility Class that encapsulates most things that used to be required to access a Port Instance
    // Exposes the Port Name property and provides methods to construct and deconstruct port indics
    public class PortInstance
    {
        private string m_driverName;
        private string m_portName;

        #region Constructors
        /// <summary>
        /// Reads the driver name from the element's name attribute and the port name from the name
        /// attribute of its Port child. A Port child is expected, and a missing attribute gives an
        /// empty string.
        /// </summary>
        public PortInstance(XmlNode portDriverNode)
        {
            XmlNode portNode = portDriverNode.SelectSingleNode("Port");

            XmlNode instrDrv_nameAttrib = portDriverNode.Attributes.GetNamedItem("name");
            if (instrDrv_nameAttrib != null)
            {
                m_driverName = instrDrv_nameAttrib.InnerText;
            }
            else
            {
                m_driverName = String.Empty;
            }

            XmlNode port_nameAttrib = portNode.Attributes.GetNamedItem("name");
            if (port_nameAttrib != null)
            {
                m_portName = port_nameAttrib.InnerText;
            }
            else
            {
                m_portName = String.Empty;
            }
        }
        public PortInstance()
        {
            m_portName = String.Empty;
            m_driverName = String.Empty;
        }

        /// <summary>
        /// Accepts exactly one backslash: DrvA\Port1 gives driver DrvA and port Port1, while A\B\C
        /// or text with no backslash gives an empty port. \Port1 keeps the port name but leaves the
        /// driver empty, so IsEmptyPort is still true.
        /// </summary>
        public PortInstance(string configString)
        {
            string[] splitArray = configString.Split('\\');
            if ((splitArray != null))
            {
                if (splitArray.Length == 2)
                {
                    m_driverName = splitArray[0];
                    m_portName = splitArray[1];
                    return;
                }
            }
            m_portName = String.Empty;
            m_driverName = String.Empty;
        }
                #endregion

        public string PortName
        {
            get
            {
                return m_portName;
            }
        }

        public string ProvidingDriver
        {
            get
            {
                return m_driverName;
            }
        }

        /// <summary>
        /// Returns "None" when either part is empty; otherwise it joins driver and port with a
        /// backslash.
        /// </summary>
        public string PortGlobalIdentifier
        {
            get
            {
                if ((String.IsNullOrEmpty(m_driverName) || String.IsNullOrEmpty(m_portName)))
                {
                    return "None";
                }
                else
                {
                    return string.Format("{0:s}\\{1:s}", m_driverName, m_portName);
                }
            }
        }

        public bool IsEmptyPort
        {
            get
            {
                //empty if either part is empty
                return (String.IsNullOrEmpty(m_portName) || String.IsNullOrEmpty(m_driverName));
            }
        }

        /// <summary>
        /// Both parts must be non-empty on this instance and equal to the other port's parts by
        /// culture-sensitive comparison, so two empty ports never match.
        /// </summary>
        public bool Matches(PortInstance port)
        {
            return (port != null && !String.IsNullOrEmpty(m_driverName) && !String.IsNullOrEmpty(m_portName) && 
                m_portName.CompareTo(port.PortName) == 0 && m_driverName.CompareTo(port.ProvidingDriver) == 0);

        }

        /// <summary>
        /// The display form puts the port first, as in Port1 (DrvA).
        /// </summary>
        public override string ToString()
        {
            if (!String.IsNullOrEmpty(m_driverName) && !String.IsNullOrEmpty(m_portName))
            {
                return String.Format("{0:s} ({1:s})", m_portName, m_driverName);
            }
            else
            {
                return "<None>";
            }
        }
    }
}
