/*
 * Builds a plain-text summary of a driver configuration held in an XML node and returns it as one
 * string. A ReportGenerator keeps the node passed to its constructor, and its only public method
 * appends three sections to one StringBuilder in a fixed order: general connection and
 * virtual-mode settings, detector options, then signals. Each line is a format string from
 * Properties.Resources with leading tabs, and the number of tabs sets the line's indentation in
 * the report. Paths are resolved relative to the stored node, and most lookups are used without a
 * null check, so a missing required element throws instead of being skipped.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Globalization;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
    class ReportGenerator
    {

        /// <summary>
        /// Every path used in this class is relative to this node and starts with "Driver/". Only
        /// the reference is stored, so edits made to the node after construction appear in a later
        /// report.
        /// </summary>
        private XmlNode m_ConfigurationNode;

        public ReportGenerator(XmlNode configurationNode)
        {
            m_ConfigurationNode = configurationNode;
        }

        /// <summary>
        /// The helpers only append, so the order of these three calls is the order of the report
        /// sections. A missing node or an unparsable boolean throws out of this method, and no
        /// partial report is returned.
        /// </summary>
        public string BuildConfigurationReport()
        {
            Trace.WriteLine("Generating a configuration report string");

            StringBuilder configReport = new StringBuilder();
            GenerateGeneralSection(configReport);
            GenerateDetectorSection(configReport);
            GenerateSignalsSection(configReport);
            return configReport.ToString();
        }

        private void GenerateGeneralSection(StringBuilder configReport)
        {
            // The device-name line takes its text from Driver/Detector/Name.
            XmlNode usbAddressNode = m_ConfigurationNode.SelectSingleNode("Driver/Detector/Name");
            configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportDeviceName, usbAddressNode.InnerText));

            XmlNode addressNode = m_ConfigurationNode.SelectSingleNode("Driver/General/Connection/Address");
            configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportUsbAddress, addressNode.InnerText));

            XmlNode virtualModeStateNode = m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/State");
            // The comparison lowercases with the invariant culture, so "OFF" or "Off" also count
            // as off. Off is the only state that does not read the FileName element.
            if (virtualModeStateNode.InnerText.ToLower(CultureInfo.InvariantCulture) == "off")
            {
                configReport.AppendLine("\t\t" + Properties.Resources.ReportVirtualModeOff);
            }
            else
            {
                XmlNode fileNameNode = m_ConfigurationNode.SelectSingleNode("Driver/General/VirtualMode/FileName");
                // Any state other than "off" or "read", for example "write" or some unexpected
                // value, falls through to the write line. FileName must exist in every non-off
                // case.
                if (virtualModeStateNode.InnerText.ToLower(CultureInfo.InvariantCulture) == "read")
                {
                    configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportVirtualModeRead, fileNameNode.InnerText));
                }
                else
                {
                    configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportVirtualModeWrite, fileNameNode.InnerText));
                }
            }
        }
        private void GenerateDetectorSection(StringBuilder configReport)
        {
            // This variable is reused for each installed / not-installed option below.
            string strParamValue = string.Empty;
            XmlNode modelNode = m_ConfigurationNode.SelectSingleNode("Driver/Detector/Type");
            configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportUsedDetector));
            configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportType, modelNode.InnerText));

            // bool.Parse accepts only "true" or "false" in any letter case, so text such as "1" or
            // "yes" throws FormatException and aborts the whole report.
            bool uvLamp = bool.Parse(m_ConfigurationNode.SelectSingleNode("Driver/Detector/UVLamp").InnerText);
            if (uvLamp)
            {
                strParamValue = Properties.Resources.ReportOptionInstalled;
            }
            else
            {
                strParamValue = Properties.Resources.ReportOptionNotInstalled;
            }
            configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportUVLamp, strParamValue));

            bool visLamp = bool.Parse(m_ConfigurationNode.SelectSingleNode("Driver/Detector/VISLamp").InnerText);
            if (visLamp)
            {
                strParamValue = Properties.Resources.ReportOptionInstalled;
            }
            else
            {
                strParamValue = Properties.Resources.ReportOptionNotInstalled;
            }
            configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportVisLamp, strParamValue));

            bool dacBoard = bool.Parse(m_ConfigurationNode.SelectSingleNode("Driver/Detector/DACBoard").InnerText);
            if (dacBoard)
            {
                strParamValue = Properties.Resources.ReportOptionInstalled;
            }
            else
            {
                strParamValue = Properties.Resources.ReportOptionNotInstalled;
            }

            configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportDacBoard, strParamValue));

            // The SEBoard block is optional. If the Available element is absent, the board is
            // reported as not installed instead of throwing.
            XmlNode seBoardExist = m_ConfigurationNode.SelectSingleNode("Driver/SEBoard/Available");
            if (seBoardExist != null && bool.Parse(seBoardExist.InnerText))
            {
                strParamValue = Properties.Resources.ReportOptionInstalled;
                XmlNode seboardName = m_ConfigurationNode.SelectSingleNode("Driver/SEBoard/Name");
                // If Available is true but Name is missing or empty, no SE board line appears in
                // the report at all.
                if (seboardName != null && (!string.IsNullOrEmpty(seboardName.InnerText)))
                {
                    configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportSEBBoard));
                    configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportSEBBoardName, seboardName.InnerText));
                }
            }
            else
            {
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportSEBBoardNotInstalled));
            }
        }
        private void GenerateSignalsSection(StringBuilder configReport)
        {
            configReport.AppendLine("\t\t" + Properties.Resources.ReportUsedSignals);
            // Signals are listed in document order. Name is looked up before Enabled is checked,
            // and Enabled must exist because its text is parsed directly.
            foreach (XmlNode signalNode in m_ConfigurationNode.SelectNodes("Driver/Signals/Signal"))
            {
                XmlNode signalName = signalNode.SelectSingleNode("Name");
                if (bool.Parse(signalNode.SelectSingleNode("Enabled").InnerText))
                {
                    XmlAttribute hideAttribute = (XmlAttribute)signalNode.Attributes.GetNamedItem("hidden");
                    XmlAttribute supTypeAttribute = (XmlAttribute)signalNode.Attributes.GetNamedItem("supportedtype");
                    // A signal is printed only when Enabled is true and its hidden attribute is
                    // absent or not "true" in any letter case. Skipped signals go only to the
                    // Trace output.
                    if ((hideAttribute != null) && ((hideAttribute.Value.ToLower(CultureInfo.InvariantCulture)) == "true"))
                    {
                        Trace.WriteLine("Signal: " + signalName.InnerText + " is marked hidden - so skipped");
                    }
                    else
                    {
                        configReport.AppendLine("\t\t\t" + signalName.InnerText);

                        XmlNode signalType = signalNode.SelectSingleNode("Type");
                        configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportType, signalType.InnerText));
                        
                        XmlNode signalUnit = signalNode.SelectSingleNode("Unit");
                        configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportUnit, signalUnit.InnerText));

                        XmlNode signalFactor = signalNode.SelectSingleNode("Factor");
                        try
                        {
                            // Factor is parsed with the invariant culture, so "0.5" reads as 0.5
                            // on any machine, and String.Format then renders it in the current
                            // culture. A missing Factor element or text such as "abc" throws here
                            // and is swallowed, so that signal simply has no factor line.
                            double factor = double.Parse(signalFactor.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportFactor, factor));
                        }
                        catch { }
                    }
                }
                else
                {
                    Trace.WriteLine("Signal: " + signalName.InnerText + " is disabled - so skipped");
                }
            }

            // SEBoard signals go under the same heading as the main signals and follow the same
            // enabled and hidden rules. They print only name and type, with no unit or factor.
            XmlNode seBoardExist = m_ConfigurationNode.SelectSingleNode("Driver/SEBoard/Available");
            if (seBoardExist != null && bool.Parse(seBoardExist.InnerText))
            {
                foreach (XmlNode sbSignalNode in m_ConfigurationNode.SelectNodes("Driver/SEBoard/Signals/Signal"))
                {
                    XmlNode sbSignalName = sbSignalNode.SelectSingleNode("Name");
                    // Each SEBoard signal needs an Enabled element, because a missing one throws
                    // and ends the report.
                    if (bool.Parse(sbSignalNode.SelectSingleNode("Enabled").InnerText))
                    {
                        XmlAttribute hideAttribute = (XmlAttribute)sbSignalNode.Attributes.GetNamedItem("hidden");
                        XmlAttribute supTypeAttribute = (XmlAttribute)sbSignalNode.Attributes.GetNamedItem("supportedtype");
                        if ((hideAttribute != null) && ((hideAttribute.Value.ToLower(CultureInfo.InvariantCulture)) == "true"))
                        {
                            Trace.WriteLine("Signal: " + sbSignalName.InnerText + " is marked hidden - so skipped");
                        }
                        else
                        {
                            configReport.AppendLine("\t\t\t" + sbSignalName.InnerText);
                            XmlNode signalType = sbSignalNode.SelectSingleNode("Type");
                            configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportType, signalType.InnerText));

                        }
                    }
                    else
                    {
                        Trace.WriteLine("Signal: " + sbSignalName.InnerText + " is disabled - so skipped");
                    }
                }
            }
        }
    }
}
