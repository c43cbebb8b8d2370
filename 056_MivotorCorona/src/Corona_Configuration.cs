/*
 * Wraps a configuration XML string and answers queries about devices, signals, detector model,
 * connection and demo mode. Every query parses the stored string again with XmlDocument and reads
 * one node by XPath. Some boolean answers are cached in nullable fields, and assigning XML clears
 * them so later queries read the new text. The RS and thermal nebulizer answers are derived from
 * the three type checks, and the waste level check depends on the RS answer.
 */
using System;
using System.Xml;
using System.Globalization;
using Mivotor.PhysicalUnits;

namespace Mivotor.Corona
{
    class Corona_Configuration
    {
        string m_configuration;
        /// <summary>
        /// Lazy caches: null means the answer has not been read from the current XML yet. Each is
        /// filled on first call of its method and reset by SetXML.
        /// </summary>
        bool? m_isThermalOrganizerConfigured;
        bool? m_isAdditionalDebugInfoConfigured;
        bool? m_isCorona;
        bool? m_isCoronaPlus;
        bool? m_isCoronaUltra;
        bool? m_isWasteLevelMonitorConfigured;

        internal Corona_Configuration(string xml)
        {
            SetXML(xml);
        }

        /// <summary>
        /// Clearing the caches before storing the text keeps cached answers from describing an
        /// older configuration.
        /// </summary>
        void SetXML(string xml)
        {
            m_isThermalOrganizerConfigured = null;
            m_isAdditionalDebugInfoConfigured = null;
            m_isCorona = null;
            m_isCoronaPlus = null;
            m_isCoronaUltra = null;
            m_isWasteLevelMonitorConfigured = null;
            m_configuration = xml;
        }

        internal string XML
        {
            get { return m_configuration; }
            set { SetXML(value); }
        }

        internal string DeviceName(string selector)
        {
            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            // The selector goes inside double quotes and matches an element at any depth with that
            // id attribute; the first match in document order wins. If there is no match or no
            // Name child, node is null and InnerText throws NullReferenceException.
            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Name");
            return node.InnerText;
        }

        internal string SignalUnit(string selector, string defaultUnit)
        {
            // Not all selectors may have a unit, e.g. FluidRecycleValve
            // Therefore we return a default unit if the selector has no unit.

            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            // A missing Unit yields defaultUnit, but an empty Unit element returns an empty
            // string.
            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Unit");
            if (node == null)
            {
                return defaultUnit;
            }
            return node.InnerText;
        }

        internal double SignalFactor(string selector)
        {
            // Not all selectors need a factor.
            // Therefore we return a default factor of 1.0 if the selector has no factor.

            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Factor");
            if (node == null)
            {
                return 1.0;
            }
            // The invariant culture makes "0.5" read as 0.5 whatever the machine's locale;
            // non-numeric text makes double.Parse throw FormatException.
            return double.Parse(node.InnerText, CultureInfo.InvariantCulture);
        }

        internal bool IsDeviceEnabled(string selector)
        {
            System.Xml.XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("//*[@id=\"" + selector + "\"]/Enabled");
            // The comparison is case sensitive, so "true" gives false; a missing Enabled element
            // throws.
            return node.InnerText == "True";
        }

        internal bool IsThermalOrganizerConfigured()
        {
            if (m_isThermalOrganizerConfigured != null)
                return m_isThermalOrganizerConfigured.Value;
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            // The path starts at the document root, so the root element must be Configuration. If
            // the node is missing, InnerText throws before anything is cached.
            XmlNode node = document.SelectSingleNode("Configuration/Driver/Detector/ThermalOrganizer");
            m_isThermalOrganizerConfigured = (node.InnerText == "True");

            return m_isThermalOrganizerConfigured.Value;
        }

        internal bool IsAdditionalDebugInfoConfigured()
        {
            if (m_isAdditionalDebugInfoConfigured != null)
                return m_isAdditionalDebugInfoConfigured.Value;
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/Detector/AdditionalDebugInfo");
            m_isAdditionalDebugInfoConfigured = (node.InnerText == "True");

            return m_isAdditionalDebugInfoConfigured.Value;
        }

        internal bool IsWasteLevelMonitorConfigured()
        {
            // Non-RS models return false before the cache is checked, so this cache is only filled
            // for RS configurations.
            if (!IsCoronaUltraRS())
                return false;

            if (m_isWasteLevelMonitorConfigured != null)
                return m_isWasteLevelMonitorConfigured.Value;

            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/Detector/MonitorWasteLevel");
            m_isWasteLevelMonitorConfigured = (node.InnerText == "True");

            return m_isWasteLevelMonitorConfigured.Value;
        }

        internal bool IsCorona()
        {
            if (m_isCorona != null)
                return m_isCorona.Value;
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/Detector/Type");
            // A missing Type counts as a match here and in IsCoronaPlus and IsCoronaUltra, so all
            // three return true when Type is absent.
            m_isCorona = (node == null || node.InnerText == "Corona");

            return m_isCorona.Value;
        }

        internal bool IsCoronaPlus()
        {
            if (m_isCoronaPlus != null)
                return m_isCoronaPlus.Value;
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/Detector/Type");
            m_isCoronaPlus = (node == null || node.InnerText == "Corona plus");

            return m_isCoronaPlus.Value;
        }

        internal bool IsCoronaUltra()
        {
            if (m_isCoronaUltra != null)
                return m_isCoronaUltra.Value;
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/Detector/Type");
            m_isCoronaUltra = (node == null || node.InnerText == "Corona ultra");

            return m_isCoronaUltra.Value;
        }

        internal bool IsCoronaUltraRS()
        {
            // Example: Type "Corona plus" gives false, true, false, so RS is false. Any unmatched
            // text gives three falses, so RS is true. No Type element gives three trues, so RS is
            // false.
            return !IsCorona() && !IsCoronaPlus() && !IsCoronaUltra();
        }

        internal bool HasThermalNebulizer()
        {
            return IsCoronaPlus() || IsCoronaUltra() || IsCoronaUltraRS();
        }

        internal string UsbIndex
        {
            get
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(XML);

                XmlNode node = document.SelectSingleNode("Configuration/Driver/General/Connection/Address");
                // A missing Address yields null, which NeedsEmulator treats like an empty address.
                string index = node == null ? null : node.InnerText;
                return index;
            }
        }

        internal string UsbSerialNumber
        {
            get
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(XML);

                XmlNode node = document.SelectSingleNode("Configuration/Driver/General/Connection/SerialNumber");
                // Unlike UsbIndex, a missing SerialNumber element throws instead of returning
                // null.
                string index = node.InnerText;
                return index;
            }
        }

        internal bool NeedsEmulator
        {
            get
            {
                // With no address, the VirtualMode state is never read. Otherwise only State text
                // exactly "read" returns true.
                if (string.IsNullOrEmpty(UsbIndex))
                    return true;

                XmlDocument document = new XmlDocument();
                document.LoadXml(XML);

                XmlNode node = document.SelectSingleNode("Configuration/Driver/General/VirtualMode/State");
                bool vmState = (node.InnerText == "read");
                return vmState;
            }
        }

        internal string DemoFilePath(string demoFileName)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(XML);

            XmlNode node = document.SelectSingleNode("Configuration/Driver/General/VirtualMode/FileName");
            // This stays empty when FileName is missing or empty, even if demoFileName is given.
            string demoFilePath = "";
            if (node != null && !string.IsNullOrEmpty(node.InnerText))
            {
                // Names are resolved against the executing assembly's directory, and a non-empty
                // demoFileName overrides the configured name. Path.Combine returns the second part
                // unchanged when it is absolute.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(demoFileName))
                {
                    demoFilePath = System.IO.Path.Combine(path, node.InnerText);
                }
                else
                {
                    demoFilePath = System.IO.Path.Combine(path, demoFileName);
                }
            }
            return demoFilePath;
        }
    }
}
