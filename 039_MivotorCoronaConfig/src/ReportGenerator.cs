/*
 * Turns an XML configuration node into a tab-indented text report with one entry per line. The
 * constructor keeps the node, and BuildConfigurationReport then runs four section writers in a
 * fixed order: general, detector, signals, relays. Each writer appends lines to one shared
 * StringBuilder and reads its data by XPath paths under Driver. Labels and format strings come
 * from the Resources class, while skipped signals and relays appear only in the trace output. The
 * writers use the nodes they select without null checks, so a configuration lacking an expected
 * element ends the build with an exception.
 */
namespace Mivotor.Corona.Config
{
    using System;
    using System.Diagnostics;
    using System.Text;
    using System.Xml;
    using Mivotor.Corona.Config.Properties;

    #region Default

    internal class ReportGenerator
    #endregion
    {
        #region Methods

        /// <summary>
        /// Constructor for a report generator
        /// </summary>
        /// <param name="configurationNode">Xml node that describes the configuration.</param>
        public ReportGenerator(XmlNode configurationNode)
        {
            // The node is kept by reference, so the report reflects the node's content when
            // BuildConfigurationReport runs, not when the generator is created.
            this.m_ConfigurationNode = configurationNode;
        }

        /// <summary>
        /// Gathers the report information from the xml configuration message and generates a report string 
        /// </summary>
        /// <returns>The generated report string.</returns>
        public string BuildConfigurationReport()
        {
            Trace.WriteLine("Generating a configuration report string");

            StringBuilder configReport = new StringBuilder();
            // Generate general section.
            this.GenerateGeneralSection(configReport);
            // Generate detectors section.
            this.GenerateDetectorSection(configReport);
            // Generate signals section.
            this.GenerateSignalsSection(configReport);
            // Generate relays section.
            this.GenerateRelaysSection(configReport);

            // Every section line is written with AppendLine, so the returned text ends with a line
            // break.
            return configReport.ToString();
        }

        /// <summary>
        /// Generates the general section of the report
        /// </summary>
        /// <param name="configReport">String builder object to generate the report.</param>
        private void GenerateGeneralSection(StringBuilder configReport)
        {
            // Device name
            XmlNode deviceNameNode = this.m_ConfigurationNode.SelectSingleNode("Driver/Detector/Name");
            // Resources.ReportDeviceName is the format string, and the name element's text is
            // argument 0. Two tabs indent every general-section line.
            configReport.AppendLine(string.Format("\t\t" + Resources.ReportDeviceName, deviceNameNode.InnerText));
            // USB or Ethernet address/serial number
            XmlNode addressNode = this.m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/Address");
            XmlNode serialNode = this.m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/SerialNumber");
            // The VirtualMode state text decides both whether the connection line appears and
            // which virtual-mode line follows.
            XmlNode virtModeNode = this.m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/State");
            // Lower-casing makes the test case-insensitive, so "Read" also suppresses the
            // connection line. Every other state, including "off", prints it.
            if (virtModeNode.InnerText.ToLower() != "read")
            {
                // The address is format argument 0 and the serial number is argument 1.
                configReport.AppendLine(string.Format("\t\t" + Resources.ReportUsbAddress, addressNode.InnerText, serialNode.InnerText));
            }
            // Virtual mode
            if (virtModeNode.InnerText.ToLower() == "off")
            {
                configReport.AppendLine("\t\t" + Resources.ReportVirtualModeOff);
                // In off mode no FileName element is read, so it may be absent.
                return;
            }
            else
            {
                // Any state other than off reaches here. For example, "write" or any unknown text
                // falls to the write-mode line, and only "read" gets the read-mode line.
                XmlNode virtFileNode = this.m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/FileName");
                if (virtModeNode.InnerText.ToLower() == "read")
                {
                    configReport.AppendLine(string.Format("\t\t" + Resources.ReportVirtualModeRead, virtFileNode.InnerText));
                }
                else
                {
                    configReport.AppendLine(string.Format("\t\t" + Resources.ReportVirtualModeWrite, virtFileNode.InnerText));
                }
                return;
            }
        }

        /// <summary>
        /// Generates the detector section of the report
        /// </summary>
        /// <param name="configReport">String builder object to generate the report.</param>
        private void GenerateDetectorSection(StringBuilder configReport)
        {
            // Always overwritten below, and used only when the thermal organizer is installed.
            string optionMsg = String.Empty;
            XmlNode thermalOrgNode;
            XmlNode detectorNode = this.m_ConfigurationNode.SelectSingleNode("Driver/Detector/Type");
            // The heading has no placeholders, and its type and option lines below are indented
            // one tab deeper.
            configReport.AppendLine(string.Format("\t\t" + Resources.ReportUsedDetector));
            // These are exact, case-sensitive comparisons. A known type text is replaced by its
            // localized name, and any other text is printed as it stands.
            if (detectorNode.InnerText == "Corona/Corona plus")
            {
                configReport.AppendLine(string.Format("\t\t\t" + Resources.ReportType, Resources.Corona));
            }
            else
                if (detectorNode.InnerText == "Corona ultra")
            {
                configReport.AppendLine(string.Format("\t\t\t" + Resources.ReportType, Resources.CoronaUltra));
            }
            else
                    if (detectorNode.InnerText == "Corona ultra RS")
            {
                configReport.AppendLine(string.Format("\t\t\t" + Resources.ReportType, Resources.CoronaUltraRS));
                // The waste-level element is read only for the RS variant.
                XmlNode monitorWasteLevelNode = this.m_ConfigurationNode.SelectSingleNode("Driver/Detector/MonitorWasteLevel");
                // Compares against bool.TrueString and bool.FalseString, which are "True" and
                // "False" exactly. Other text, such as "true", writes neither line.
                if (monitorWasteLevelNode.InnerText == bool.TrueString)
                {
                    configReport.AppendLine(string.Format("\t\t\t" + Resources.MonitorWasteLevelEnabled));
                }
                if (monitorWasteLevelNode.InnerText == bool.FalseString)
                {
                    configReport.AppendLine(string.Format("\t\t\t" + Resources.MonitorWasteLevelDisabled));
                }
            }
            else
            {
                configReport.AppendLine(string.Format("\t\t\t" + Resources.ReportType, detectorNode.InnerText));
            }
            thermalOrgNode = this.m_ConfigurationNode.SelectSingleNode("Driver/Detector/ThermalOrganizer");
            // bool.Parse accepts "true" or "false" in any letter case and throws FormatException
            // on other text, which ends the report build.
            if (bool.Parse(thermalOrgNode.InnerText))
            {
                optionMsg = Resources.ReportOptionInstalled;
            }
            else
            {
                optionMsg = Resources.ReportOptionNotInstalled;
            }

            // Only an installed organizer produces a line, and that line carries the installed
            // text.
            if (bool.Parse(thermalOrgNode.InnerText))
                {
                    configReport.AppendLine(string.Format("\t\t\t" + Resources.ReportThermalOrganizer, optionMsg));
            }
        }

        /// <summary>
        /// Generates the signals section of the report.
        /// </summary>
        /// <param name="configReport">String builder object to generate the report.</param>
        private void GenerateSignalsSection(StringBuilder configReport)
        {
            configReport.AppendLine("\t\t" + Resources.ReportUsedSignals);
            // Signals are reported in document order. An empty list leaves only the heading.
            XmlNodeList nodeList = this.m_ConfigurationNode.SelectNodes("Driver/Signals/Signal");
            foreach (XmlNode selectedNode in nodeList)
            {
                XmlNode nameNode = selectedNode.SelectSingleNode("Name");
                // Is signal enabled?
                XmlNode enabledNode = selectedNode.SelectSingleNode("Enabled");
                // A signal is skipped unless its Enabled text parses as true. Non-boolean text
                // throws here.
                if (bool.Parse(enabledNode.InnerText))
                {
                    // Hidden? 
                    XmlAttribute hiddenAttribute = (XmlAttribute)selectedNode.Attributes.GetNamedItem("hidden");
                    XmlAttribute suppAttribute = (XmlAttribute)selectedNode.Attributes.GetNamedItem("supportedtype");
                    // A missing hidden attribute means the signal is shown. Otherwise the value is
                    // compared case-insensitively, so "TRUE" also hides it.
                    if ((hiddenAttribute != null) && (hiddenAttribute.Value.ToLower() == "true"))
                    {
                        Trace.WriteLine("Signal: " + nameNode.InnerText + " is marked hidden - so skipped");
                    }
                    else
                    {
                        // Name:
                        configReport.AppendLine("\t\t\t" + nameNode.InnerText);
                        // Type:
                        XmlNode typeNode = selectedNode.SelectSingleNode("Type");
                        // Type, unit and factor use four tabs, so they nest under the signal name
                        // written with three.
                        configReport.AppendLine(string.Format("\t\t\t\t" + Resources.ReportType, typeNode.InnerText));
                        // Unit:
                        XmlNode unitNode = selectedNode.SelectSingleNode("Unit");
                        // The unit text is inserted unchanged as format argument 0.
                        configReport.AppendLine(string.Format("\t\t\t\t" + Resources.ReportUnit, unitNode.InnerText));
                        // Factor:
                        XmlNode factorNode = selectedNode.SelectSingleNode("Factor");
                        // The factor text is copied as written, without parsing or number
                        // formatting.
                        configReport.AppendLine(string.Format("\t\t\t\t" + Resources.ReportFactor, factorNode.InnerText));
                    }
                }
                else
                {
                    Trace.WriteLine("Signal: " + nameNode.InnerText + " is disabled - so skipped");
                }
            }
        }

        /// <summary>
        /// Generates the relay section of the report.
        /// </summary>
        /// <param name="configReport">String builder object to generate the report.</param>
        private void GenerateRelaysSection(StringBuilder configReport)
        {
            // The relays heading is written even when no relay follows it.
            configReport.AppendLine("\t\t" + Resources.ReportUsedRelays);
            // Relays are reported in document order, listing only their names.
            XmlNodeList nodeList = this.m_ConfigurationNode.SelectNodes("Driver/Relays/Relay");
            foreach (XmlNode selectedNode in nodeList)
            {
                XmlNode nameNode = selectedNode.SelectSingleNode("Name");
                // Is relay enabled?
                XmlNode enabledNode = selectedNode.SelectSingleNode("Enabled");
                // The same enabled and hidden rules as for signals apply here.
                if (bool.Parse(enabledNode.InnerText))
                {
                    // Hidden? 
                    XmlAttribute hiddenAttribute = (XmlAttribute)selectedNode.Attributes.GetNamedItem("hidden");
                    // Hidden relays are left out of the report text and only traced.
                    if ((hiddenAttribute != null) && (hiddenAttribute.Value.ToLower() == "true"))
                    {
                        Trace.WriteLine("Relay: " + nameNode.InnerText + " is marked hidden - so skipped");
                    }
                    else
                    {
                        // Name:
                        configReport.AppendLine("\t\t\t" + nameNode.InnerText);
                    }
                }
                else
                {
                    // Disabled relays are left out of the report as well, with their names going
                    // only to the trace output.
                    Trace.WriteLine("Relay: " + nameNode.InnerText + " is disabled - so skipped");
                }
            }
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Readonly node for configuration data
        /// </summary>
        private readonly XmlNode m_ConfigurationNode;

        #endregion Fields
    }
}
