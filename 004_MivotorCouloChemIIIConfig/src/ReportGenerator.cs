using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Xml;
using Mivotor.CouloChemIII.Config.Properties;

namespace Mivotor.CouloChemIII.Config
{
    /// <summary>
    /// Provides functionality for generating configuration reports.
    /// </summary>
    internal class ReportGenerator
    {
        /// <summary>
        /// Paths below are relative, so this node must contain the Driver element as a child.
        /// </summary>
        private readonly XmlNode m_ConfigurationNode;

        /// <summary>
        /// Initializes a new instance of the ReportGenerator class.
        /// </summary>
        /// <param name="configurationNode">XML node with the configuration</param>
        public ReportGenerator(XmlNode configurationNode)
        {
            m_ConfigurationNode = configurationNode;
        }

        /// <summary>
        /// Builds a detailed configuration report.
        /// </summary>
        /// <returns>A string containing the configuration of the driver</returns>
        public string BuildConfigurationReport()
        {
            Trace.WriteLine("Generating a configuration report string");

            var configReport = new StringBuilder();

            // Call order fixes the section order in the report: general, detector, signals,
            // relays.
            GenerateGeneralSection(configReport);
            GenerateDetectorSection(configReport);
            GenerateSignalsSection(configReport);
            GenerateRelaysSection(configReport);

            return configReport.ToString();
        }

        /// <summary>
        /// Writes the device name, connection and virtual mode lines; a missing node throws
        /// NullReferenceException.
        /// </summary>
        private void GenerateGeneralSection(StringBuilder configReport)
        {
            var name = m_ConfigurationNode.SelectSingleNode("Driver/Detector/Name");
            configReport.AppendLine("\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportDeviceName, name.InnerText));
            var address = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/Address");
            var serial = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/SerialNumber");
            var virtualMode = m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/State");
            // The USB address and serial line is written for every state except "read"
            // (case-insensitive), so "off" and "write" both show the connection.
            if (virtualMode.InnerText.ToLower() != "read")
                configReport.AppendLine("\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportUsbAddress, address.InnerText, serial.InnerText));
            // Any state other than "off" or "read" is reported as write mode, including unexpected
            // values.
            if (virtualMode.InnerText.ToLower() == "off")
                configReport.AppendLine("\t\t" + Resources.ReportVirtualModeOff);
            else
            {
                var virtualModeFileName = m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/FileName");
                if (virtualMode.InnerText.ToLower() == "read")
                    configReport.AppendLine("\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportVirtualModeRead, virtualModeFileName.InnerText));
                else
                    configReport.AppendLine("\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportVirtualModeWrite, virtualModeFileName.InnerText));
            }
        }

        /// <summary>
        /// Writes the detector type, cell options and measurement mode, each indented one level
        /// below the heading.
        /// </summary>
        private void GenerateDetectorSection(StringBuilder configReport)
        {
            string README;
            var detectorType = m_ConfigurationNode.SelectSingleNode("Driver/Detector/Type");
            configReport.AppendLine("\t\t" + string.Format(CultureInfo.CurrentCulture,Resources.ReportUsedDetector));
            // Only the exact text "Coulochem III" is replaced by the localized product name; other
            // types are printed as stored.
            if (detectorType.InnerText == "Coulochem III")
                configReport.AppendLine("\t\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportType, Resources.CouloChemIII));
            else
                configReport.AppendLine("\t\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportType, detectorType.InnerText));
            var secondCell = m_ConfigurationNode.SelectSingleNode("Driver/Detector/SecondCell");
            // bool.Parse accepts only "true" or "false" (any case, surrounding whitespace
            // ignored); other text throws FormatException and stops the whole report.
            if (bool.Parse(secondCell.InnerText))
                README = Resources.ReportOptionDual;
            else
                README = Resources.ReportOptionSingle;
            configReport.AppendLine("\t\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportDualCell, README));

            var guardCell = m_ConfigurationNode.SelectSingleNode("Driver/Detector/GuardCell");
            if (bool.Parse(guardCell.InnerText))
                README = Resources.ReportOptionInstalled;
            else
                README = Resources.ReportOptionNotInstalled;
            configReport.AppendLine("\t\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportGuardCell, README));
            var thermalOrganizer = m_ConfigurationNode.SelectSingleNode("Driver/Detector/ThermalOrganizer");
            if (bool.Parse(thermalOrganizer.InnerText))
                README = Resources.ReportOptionInstalled;
            else
                README = Resources.ReportOptionNotInstalled;
            configReport.AppendLine("\t\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportThermalOrganizer, README));

            var mode = m_ConfigurationNode.SelectSingleNode("Driver/Detector/Mode");
            // Mode text must match one of the four labels exactly, case included; any other value
            // is reported as "???".
            if (mode.InnerText.Equals("DC (mA)"))
                README = Resources.ReportOptionDCmilliA;
            else if (mode.InnerText.Equals("DC (µA)"))
                README = Resources.ReportOptionDCmicroA;
            else if (mode.InnerText.Equals("Pulse (mC)"))
                README = Resources.ReportOptionPulsemilliC;
            else if (mode.InnerText.Equals("Pulse (µC)"))
                README = Resources.ReportOptionPulsemicroC;
            else
                README = "???";
            configReport.AppendLine("\t\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportMode, README));
        }

        /// <summary>
        /// Lists enabled signals with their type; disabled or hidden ones are left out of the
        /// report and only traced.
        /// </summary>
        private void GenerateSignalsSection(StringBuilder configReport)
        {
            configReport.AppendLine("\t\t" + Resources.ReportUsedSignals);
            foreach (XmlNode signalConfig in m_ConfigurationNode.SelectNodes("Driver/Signals/Signal"))
            {
                var name = signalConfig.SelectSingleNode("Name");
                if (bool.Parse(signalConfig.SelectSingleNode("Enabled").InnerText))
                {
                    // The hidden attribute is checked only for enabled signals, and only the value
                    // "true" (any case) hides one.
                    if (signalConfig.Attributes.GetNamedItem("hidden") is XmlAttribute hidden && hidden.Value.ToLower() == "true")
                        Trace.WriteLine("Signal: " + name.InnerText + " is marked hidden - so skipped");
                    else
                    {
                        configReport.AppendLine("\t\t\t" + name.InnerText);
                        var type = signalConfig.SelectSingleNode("Type");
                        configReport.AppendLine("\t\t\t\t" + string.Format(CultureInfo.CurrentCulture, Resources.ReportType, type.InnerText));
                    }
                }
                else
                    Trace.WriteLine("Signal: " + name.InnerText + " is disabled - so skipped");
            }
        }

        /// <summary>
        /// Lists enabled relay names using the same enabled and hidden rules as signals, without a
        /// type line.
        /// </summary>
        private void GenerateRelaysSection(StringBuilder configReport)
        {
            configReport.AppendLine("\t\t" + Resources.ReportUsedRelays);
            foreach (XmlNode signalConfig in m_ConfigurationNode.SelectNodes("Driver/Relays/Relay"))
            {
                var name = signalConfig.SelectSingleNode("Name");
                if(bool.Parse(signalConfig.SelectSingleNode("Enabled").InnerText))
                {
                    // An absent hidden attribute means the relay is shown.
                    if (signalConfig.Attributes.GetNamedItem("hidden") is XmlAttribute hidden && hidden.Value.ToLower() == "true")
                        Trace.WriteLine("Relay: " + name.InnerText + " is marked hidden - so skipped");
                    else
                        configReport.AppendLine("\t\t\t" + name.InnerText);
                }
                else
                    Trace.WriteLine("Relay: " + name.InnerText + " is disabled - so skipped");
            }
        }
    }
}
