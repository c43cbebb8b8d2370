/*
 * Builds a plain-text, localized configuration report for a pump device by reading values through
 * a configuration parser and appending tab-indented lines to one shared StringBuilder.
 * BuildConfigurationReport calls the section writers in a fixed order, so that order is the order
 * of the report. The pump type stored at construction decides which sections appear and how flow
 * unit headers read. Each flow unit section picks its device through an index into the
 * internal-name array. Limits and solvents lines are written by helper controls. Disabled or
 * hidden channels, relays, inputs and columns are left out of the report and logged through Trace.
 */
using System;
using System.Text;
using System.Xml;
using System.Resources;
using System.Diagnostics;

using Mivotor.Pump4000Utils;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
	/// <summary>
	/// This class generates a report string out of the 4000 series configuration data.
	/// </summary>
    class Pump4000ReportGenerator
    {
        /// <summary>
        /// The source of every value in the report. All section writers query it by device name,
        /// parameter name and default value.
        /// </summary>
        private ConfigurationParser m_ConfigurationParser;
        /// <summary>
        /// Looks up localized text by a key that is only known at run time, such as the degasser
        /// value. Fixed texts come from the static Properties.Resources members instead.
        /// </summary>
        private ResourceManager m_resManager;
        /// <summary>
        /// Writes the flow and pressure limits lines for a flow unit from its limits node.
        /// </summary>
        private ConfigHelpers.FlowPressLimitsCtrl m_flowPressCtrl;
        /// <summary>
        /// Writes the solvent lines for a flow unit from its solvents node.
        /// </summary>
        private ConfigHelpers.PumpConfigSolventsCtrl m_solventCtrl;
        /// <summary>
        /// Decides which sections are written, the order of the flow unit sections and the header
        /// text of each one. Through HasSecondFlowUnit, DGP and NCS_35 count as pumps with two flow
        /// units.
        /// </summary>
        private CfgPumpType m_pumpType;
        /// <summary>
        /// Maps a flow unit index to the device name used in the configuration. Index 0 is always
        /// read. Index 1 is also read for DGP and NCS_35, so for those types the array must hold at
        /// least two entries or an IndexOutOfRangeException is thrown.
        /// </summary>
        private string[] m_cfgFlowUnitInternalName;
        /// <summary>
        /// Turns an instrument id stored on a flow unit into a display name for the instruments
        /// line.
        /// </summary>
        private IInstrumentInfo m_instrumentList;

        //property
        private bool HasSecondFlowUnit {get {return (m_pumpType == CfgPumpType.DGP || m_pumpType == CfgPumpType.NCS_35);}}
        
        /// <summary>
		/// Constructor
		/// </summary>
        public Pump4000ReportGenerator(ConfigurationParser configParser, CfgPumpType pumpType, string[] cfgFlowUnitInternalName
                                                    , ConfigHelpers.FlowPressLimitsCtrl flowPressCtrl, ConfigHelpers.PumpConfigSolventsCtrl solventCtrl
                                                    , IInstrumentInfo instrumentList)
        {
            m_pumpType = pumpType;
            m_cfgFlowUnitInternalName = cfgFlowUnitInternalName;
            m_ConfigurationParser = configParser;
            m_flowPressCtrl = flowPressCtrl;
            m_solventCtrl = solventCtrl;
            m_instrumentList = instrumentList;

            //initialize parser from configuration (XmlDocument)
            XmlDocument configDoc = new XmlDocument();
            // LoadXml throws an XmlException if the parser's XML text is not well-formed, so
            // construction fails on such input.
            configDoc.LoadXml(configParser.XML);

            //resource handling for internationalization
            m_resManager = new ResourceManager("Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties.Resources", this.GetType().Assembly);
        }


        /// <summary>
        /// Builds the report string from configuration data.
        /// </summary>
        /// <returns>
        /// A string containing the cconfiguration report.
        /// </returns>
        public string BuildConfigurationReport()
        {
            // Every section appends to this one builder, so the section calls below must keep this
            // order to keep the report layout.
            Trace.WriteLine("Generating a configuration report string");
            StringBuilder configReport = new StringBuilder();
            // Each writer indents its header with two tabs and its detail lines with three or
            // four, which nests the details under their header.
            GenerateGeneralSection(configReport);
            GeneratePumpSection(configReport);
            GenerateFlowmeterSection(configReport);
            // Other pump types write unit 0 first and unit 1 second. For example, a DGP writes the
            // sections headed 1 and 2.
            if (m_pumpType != CfgPumpType.NCS_35)
            {
                GenerateFlowUnitSection(configReport, 0);
                if (HasSecondFlowUnit)
                {
                    GenerateFlowUnitSection(configReport, 1);
                }
            }
            else // NCS-3500: pump before oven
            {
                // NCS_35 writes unit 1 first, which gets the nano header, and then unit 0, which
                // gets the loading header.
                GenerateFlowUnitSection(configReport, 1);
                GenerateFlowUnitSection(configReport, 0);                
            }
            // The oven, signal, relay and input sections come after all flow units for every pump
            // type.
            GenerateOvenSection(configReport);
            GenerateSignalsSection(configReport);
            GenerateRelaysSection(configReport);
            GenerateInputsSection(configReport);
            
            return configReport.ToString();
        }

        /// <summary>
        /// Generates the 'General' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
        private void GenerateGeneralSection(StringBuilder configReport)
        {
            // pump device name
            configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportDeviceNameMain, m_ConfigurationParser.GetDeviceName("MainDevice")));                            
            // In demo mode the report shows only the virtual mode line. The USB address line is
            // written only when demo mode is off, and an empty string is used if no address is
            // set.
            if (m_ConfigurationParser.IsDemoMode)
            {
                // virtual mode on
                configReport.AppendLine("\t\t" + Properties.Resources.ReportVirtualModeOn);
            }
            else
            {
                // no virtual mode
                configReport.AppendLine("\t\t" + Properties.Resources.ReportVirtualModeOff);
                // USB address
                configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportUsbAddress, m_ConfigurationParser.CommunicationParameter("Address", "")));
            }
        }

        /// <summary>
        /// Generates the 'Pump' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
        private void GeneratePumpSection(StringBuilder configReport)
        {
            // This header has no arguments. The pump type and degasser lines below it get one more
            // tab so they appear nested under it.
            configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportUsedPump));

            // pump type
            configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportType, m_ConfigurationParser.DeviceParameter("MainDevice", "Subtype", Properties.Resources.Unknown)));

            // optional degasser
            string degasserType = m_resManager.GetString(m_ConfigurationParser.DeviceParameter("MainDevice", "Degasser", Properties.Resources.None));
            // The degasser value from the configuration is used as a resource key, with the
            // localized None text as the default key. GetString returns null for a key with no
            // resource, so an unknown value or a missing entry gives no degasser line at all.
            if (!String.IsNullOrEmpty(degasserType))
            {
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.DegasserType, degasserType));
            }

            // Only DGP pumps report the shared bottle settings. Both parameters default to "true"
            // when missing. bool.Parse accepts only "true" or "false" in any letter case and
            // throws a FormatException for any other stored text.
            if (m_pumpType == CfgPumpType.DGP) //#APG-3479
            {
                // shared bottles
                bool b_sharedEluentBottles = bool.Parse(m_ConfigurationParser.DeviceParameter("MainDevice", "ShareEluentBottles", "true"));
                bool b_sharedWasteBottles = bool.Parse(m_ConfigurationParser.DeviceParameter("MainDevice", "ShareWasteBottles", "true"));
                // A true value becomes the localized Yes text and a false value the localized No
                // text.
                string value1 = b_sharedEluentBottles ? Properties.Resources.ReportYes : Properties.Resources.ReportNo;
                string value2 = b_sharedWasteBottles ? Properties.Resources.ReportYes : Properties.Resources.ReportNo;
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportSharedEluentBottles, value1));
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportSharedWasteBottle, value2));
            }
        }
	
		/// <summary>
        /// Generates the 'flow unit' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
		/// <param name="index">flow unit index (0 = first flow unit, 1 = second flow unit, left is named 0 and right 1)</param> 
		private void GenerateFlowUnitSection(StringBuilder configReport, int index )
		{
            // Pumps with two flow units get a header that tells the units apart. Pumps with one
            // unit get a generic header, except NCP_32, which gets the nano header.
            if (HasSecondFlowUnit)
			{
                if (m_pumpType != CfgPumpType.NCS_35)
                {
				    // The zero-based index is shown one-based, so index 0 prints as 1 and index 1
				    // prints as 2.
				    configReport.AppendLine(String.Format("\t\t" +Properties.Resources.ReportFlowUnitNumber, index+1));
                }
                else
                {
                    // For NCS_35 the units are told apart by role rather than number: index 1 is
                    // the nano unit and index 0 is the loading unit.
                    configReport.AppendLine(index == 1 ? String.Format("\t\t" + Properties.Resources.ReportNanoFlowUnit)
                                                       : String.Format("\t\t" + Properties.Resources.ReportLoadingFlowUnit));
                }
			}
            else if (m_pumpType != CfgPumpType.NCP_32)
            {
                configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportFlowUnit));
            }
            else // NCP_32: nano pump
            {
                // NCP_32 has a single unit, shown with the same nano header that NCS_35 uses for
                // its unit 1.
                configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportNanoFlowUnit));
            }            
            // name
			configReport.AppendLine(String.Format("\t\t\t"+Properties.Resources.ReportDeviceName, m_ConfigurationParser.GetDeviceName(m_cfgFlowUnitInternalName[index])));

            // The instruments line is written only for pumps with two flow units.
            if (HasSecondFlowUnit)
            {
                //#FEAT36247: left and right pump instruments summary
                int instrumentID = m_ConfigurationParser.IntDeviceParameter(m_cfgFlowUnitInternalName[index], "Instruments", 0);
                // A missing parameter reads as 0, and 0 means no instrument line. A nonzero value
                // is cast to InstrumentID and looked up by name. A null or empty name also writes
                // nothing.
                if (instrumentID != 0)
                {
                    string instrumentList = m_instrumentList.GetInstrumentName((InstrumentID)instrumentID);
                    if (!String.IsNullOrEmpty(instrumentList))
                    {
                        configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportInstrumentList, instrumentList));
                    }
                }
            }

            // Because of the && short-circuit, SyncWithOASSampler is not called at all when the
            // configuration version has no explicit pump link info.
            if (m_ConfigurationParser.CfgVersionWithExplicitPumpLinkInfo && m_ConfigurationParser.SyncWithOASSampler(m_cfgFlowUnitInternalName[index]))
            {
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportOASPumpLink));
            }

            // The Corona shutdown support line uses the same version gate as the link line above.
            if (m_ConfigurationParser.CfgVersionWithExplicitPumpLinkInfo && m_ConfigurationParser.CoronaSupportEnabled(m_cfgFlowUnitInternalName[index]))
            {
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportSupportCoronaShutdown));
            }

            // NCS_35 and NCP_32 pumps get no purge lines at all. Every other type gets either a
            // purge-via-sampler line or the none line.
            if (m_pumpType != CfgPumpType.NCS_35 && m_pumpType != CfgPumpType.NCP_32)
            {
                XmlNode purgeNode = m_ConfigurationParser.GetPurgePortNode(m_cfgFlowUnitInternalName[index]);
                if ((purgeNode != null) && (!String.IsNullOrEmpty(purgeNode.InnerText)))
                {
                    // The purge text is split on backslashes and must give exactly two parts,
                    // which fill the two placeholders. For example, "X\Y" prints X and Y. "X\Y\Z"
                    // gives three parts and writes no purge line, not even the none line.
                    string[] values = purgeNode.InnerText.Split('\\'); 
                    if ((values != null) && (values.Length == 2))
                    {
                        configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportPurgeViaSampler, values[0], values[1]));
                    }
                }
                else
                {
                    // Written when the purge port node is missing or its text is empty.
                    configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportPurgeViaSamplerNone));
                }
            }

            // Limits are written before solvents, and both use three tabs to nest under the flow
            // unit header.
            GenerateLimitsSection(configReport, index);
            GenerateSolventSection(configReport, index);
		}

		/// <summary>
        /// Generates the 'flow pressure limits' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
		/// <param name="index">flow unit index (0 = first flow unit, 1 = second flow unit, left is named 0 and right 1)</param> 
        private void GenerateLimitsSection(StringBuilder configReport, int index)
        {
            // get config settings
            XmlNode limitsNode = m_ConfigurationParser.GetDeviceLimitsNode(m_cfgFlowUnitInternalName[index]);
            
            // generate section
            m_flowPressCtrl.GenerateReport(configReport, "\t\t\t", limitsNode);
        }

		/// <summary>
        /// Generates the 'solvents' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
		/// <param name="index">flow unit index (0 = first flow unit, 1 = second flow unit, left is named 0 and right 1)</param> 
        private void GenerateSolventSection(StringBuilder configReport, int index)
        {
            // get config settings
            XmlNode solventsNode = m_ConfigurationParser.GetDeviceSolventsNode(m_cfgFlowUnitInternalName[index]);

            // generate section
            m_solventCtrl.GenerateReport(configReport, "\t\t\t", solventsNode);
        }

        /// <summary>
        /// Generates the 'flowmeter' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
        private void GenerateFlowmeterSection(StringBuilder configReport)
        {
            // The flowmeter section exists only for the nano pump types NCP_32 and NCS_35. Every
            // other type returns without writing anything.
            if ((m_pumpType != CfgPumpType.NCP_32) && (m_pumpType != CfgPumpType.NCS_35)) return; // #APG-7543
            
            // NCP_32 keeps its flowmeter setting on the "Pump" device and NCS_35 keeps it on
            // "Pump2".
            string cfgPumpName = (m_pumpType == CfgPumpType.NCP_32) ? "Pump" : "Pump2";
            // A missing parameter defaults to "Classic". Any stored text that does not compare
            // equal to "Classic" is reported as the ProFlow flowmeter.
            bool classicFlowmeter = m_ConfigurationParser.DeviceParameter(cfgPumpName, "FlowMeter", "Classic").CompareTo("Classic") == 0;
            string flowMeterText = classicFlowmeter ? Properties.Resources.ReportFlowmeterClassic : Properties.Resources.ReportFlowmeterProFlow;
            configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportFlowmeterType, flowMeterText));
            // For ProFlow, both the left and right solvent list lines are always written, with an
            // empty list when the parameter is missing.
            if (!classicFlowmeter)
            {
                string strListLP = m_ConfigurationParser.DeviceParameter(cfgPumpName, "ProFlowSolventListL", "");
                configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportFlowmeterSolventList, Properties.Resources.LeftPump, strListLP));
                string strListRP = m_ConfigurationParser.DeviceParameter(cfgPumpName, "ProFlowSolventListR", "");
                configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportFlowmeterSolventList, Properties.Resources.RightPump, strListRP));
            }
        }

        /// <summary>
        /// Generate the Oven unit configuration section
        /// </summary>
        /// <param name="configReport">report string</param>
        private void GenerateOvenSection(StringBuilder configReport)
        {
            //#TASK113476
            if (m_pumpType == CfgPumpType.NCS_35)
            {
                // Only NCS_35 has an oven unit. For other pump types this method writes nothing.
                configReport.AppendLine(String.Format("\t\t" + Properties.Resources.ReportOvenUnit));
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportDeviceName, m_ConfigurationParser.GetDeviceName("OvenDevice")));
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportTemperatureChannel));
                // The temperature channel's name line is written only when the channel is enabled.
                // The enabled line itself always appears.
                bool enabled = m_ConfigurationParser.ChannelEnabled("temperature_1");
                String enabledValue = enabled ? Properties.Resources.ReportYes : Properties.Resources.ReportNo;
                configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportEnabled_F, enabledValue));
                if (enabled)
                {
                    configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportDeviceName, m_ConfigurationParser.ChannelName("temperature_1")));
                }
                
                // Valve values default to 0 when missing and are turned into the names of
                // Pump4000_SupportedValveTypes members. Enum.GetName returns null for a value with
                // no member, and the key then becomes the bare "Pump4000_ValveType_" prefix.
                int valveR = m_ConfigurationParser.IntDeviceParameter("OvenDevice", "ValveR", 0);
                int valveL = m_ConfigurationParser.IntDeviceParameter("OvenDevice", "ValveL", 0);
                string Rval = Enum.GetName(typeof(Pump4000_SupportedValveTypes), valveR);
                string Lval = Enum.GetName(typeof(Pump4000_SupportedValveTypes), valveL);
                // Creates a manager with the same resource base name as m_resManager, used to find
                // the localized valve text by its built key.
                ResourceManager valueMng = new ResourceManager("Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties.Resources", this.GetType().Assembly);
                if (valueMng != null)
                {
                    // The left valve is listed before the right one, although the right value is
                    // read first above.
                    configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportValveType, Properties.Resources.ReportLeft, valueMng.GetString("Pump4000_ValveType_" + Lval)));
                    configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportValveType, Properties.Resources.ReportRight, valueMng.GetString("Pump4000_ValveType_" + Rval)));
                }
                // Lists each column device that is enabled and not hidden, one per line under this
                // header, each with four tabs.
                configReport.AppendLine(String.Format("\t\t\t" + Properties.Resources.ReportColumnDevices));
                XmlNodeList columnDeviceNodeList = m_ConfigurationParser.GetColumnNodeList();
                // Counts the listed columns so that an empty list can be shown as None instead of
                // as a bare header.
                int enabledCount = 0;
                foreach (XmlNode channelNode in columnDeviceNodeList)
                {
                    string name = m_ConfigurationParser.NodeParameter(channelNode, "Name", "");
                    // A column with no Enabled flag counts as disabled and is skipped.
                    if (m_ConfigurationParser.FlagNodeParameter(channelNode, "Enabled", false))
                    {
                        // not hidden, like System_Valve?
                        if (!m_ConfigurationParser.IsHidden(channelNode))
                        {
                            configReport.AppendLine("\t\t\t\t" + name);
                            enabledCount++;
                        }
                        else
                        {
                            Trace.WriteLine("Column: " + name + " is marked hidden - so skipped");
                        }
                    }
                    else
                    {
                        Trace.WriteLine("Column: " + name + " is disabled - so skipped");
                    }
                }
                // This covers an empty node list as well as a list where every column is disabled
                // or hidden.
                if (enabledCount == 0)
                {
                    configReport.AppendLine("\t\t\t\t" + Properties.Resources.None);
                }
            }
        }

        /// <summary>
        /// Generates the 'signals' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
        private void GenerateSignalsSection(StringBuilder configReport)
        {
            // NAV and Rack devices
            configReport.AppendLine("\t\t" + Properties.Resources.ReportUsedSignals);  //Signals used: 
            // Channels are selected by the pump type's enum name, for example "DGP". Each channel
            // that is shown gets a name line and then type and factor lines one tab deeper.
            XmlNodeList channelNodeList = m_ConfigurationParser.GetChannelNodeList(m_pumpType.ToString());
            foreach (XmlNode channelNode in channelNodeList)
            {
                string name = m_ConfigurationParser.NodeParameter(channelNode, "Name", "");
                // The Enabled flag defaults to false, so a channel without it is left out, just
                // like a disabled one.
                if (m_ConfigurationParser.FlagNodeParameter(channelNode, "Enabled", false))
                {
                    // not hidden, like CornaSignal?
                    if (!m_ConfigurationParser.IsHidden(channelNode))
                    {
                        configReport.AppendLine("\t\t\t" + name);
                        configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportType, m_ConfigurationParser.NodeParameter(channelNode, "Type", "")));
                        // The factor defaults to 1.0 when the channel does not define one.
                        configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportFactor, m_ConfigurationParser.DoubleNodeParameter(channelNode, "Factor", 1.0)));
                    }
                    else
                    {
                        Trace.WriteLine("Signal: " + name + " is marked hidden - so skipped");
                    }
                }
                else
                {
                    Trace.WriteLine("Signal: " + name + " is disabled - so skipped");
                }
            }

            // FlowmeterSignals
            if ((m_pumpType == CfgPumpType.NCP_32) || (m_pumpType == CfgPumpType.NCS_35))
            {
                // ProFlow flowmeter channels exist only for NCP_32 and NCS_35. For these channels
                // a unit line is written in place of the factor line.
                XmlNodeList flowmeterChannelNodeList = m_ConfigurationParser.GetChannelNodeList("PROFLOW");
                // A null or empty list writes nothing, and no header is added for these channels.
                // They appear right after the regular signals.
                if ((flowmeterChannelNodeList != null) && (flowmeterChannelNodeList.Count > 0))
                {
                    foreach (XmlNode channelNode in flowmeterChannelNodeList)
                    {
                        string name = m_ConfigurationParser.NodeParameter(channelNode, "Name", "");
                        if (m_ConfigurationParser.FlagNodeParameter(channelNode, "Enabled", false))
                        {
                            // not hidden, like Fl_S_Purge?
                            if (!m_ConfigurationParser.IsHidden(channelNode))
                            {
                                configReport.AppendLine("\t\t\t" + name);
                                configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportType, m_ConfigurationParser.NodeParameter(channelNode, "Type", "")));
                                configReport.AppendLine(String.Format("\t\t\t\t" + Properties.Resources.ReportUnit, m_ConfigurationParser.NodeParameter(channelNode, "Unit", "")));
                            }
                            else
                            {
                                Trace.WriteLine("Signal: " + name + " is marked hidden - so skipped");
                            }
                        }
                        else
                        {
                            Trace.WriteLine("Signal: " + name + " is disabled - so skipped");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Generates the 'relays' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
        private void GenerateRelaysSection(StringBuilder configReport)
        {
            // The relays header is always written, even when no relay passes the filter, and no
            // None line is added in that case.
            configReport.AppendLine("\t\t" + Properties.Resources.ReportUsedRelays);
            XmlNodeList relayNodeList = m_ConfigurationParser.GetRelayNodeList();
            foreach (XmlNode relayNode in relayNodeList)
            {
                string name = m_ConfigurationParser.NodeParameter(relayNode, "Name", "");
                // Relays are filtered like signals, enabled and not hidden, but only the name is
                // written.
                if (m_ConfigurationParser.FlagNodeParameter(relayNode, "Enabled", false))
                {
                    // not hidden, like EventOut?
                    if (!m_ConfigurationParser.IsHidden(relayNode))
                    {
                        configReport.AppendLine("\t\t\t" + name);
                    }
                    else
                    {
                        Trace.WriteLine("Relay: " + name + " is marked hidden - so skipped");
                    }
                }
                else
                {
                    Trace.WriteLine("Relay: " + name + " is disabled - so skipped");
                }
            }
        }

        /// <summary>
        /// Generates the logical 'inputs' section of the configuration report.
        /// </summary>
        /// <param name="configReport">The StringBuilder instance, where all report lines are collected.</param>
        private void GenerateInputsSection(StringBuilder configReport)
        {
            // The inputs header is always written. Only enabled, visible inputs appear under it,
            // each as a single name line.
            configReport.AppendLine("\t\t" + Properties.Resources.ReportUsedInputs);
            XmlNodeList inputNodeList = m_ConfigurationParser.GetInputNodeList();
            foreach (XmlNode inputNode in inputNodeList)
            {
                string name = m_ConfigurationParser.NodeParameter(inputNode, "Name", "");
                // An input without an Enabled flag counts as disabled, and the skip is logged
                // through Trace.
                if (m_ConfigurationParser.FlagNodeParameter(inputNode, "Enabled", false))
                {
                    // not hidden, like StartInput?
                    if (!m_ConfigurationParser.IsHidden(inputNode))
                    {
                        configReport.AppendLine("\t\t\t"  + name);
                    }
                    else
                    {
                        Trace.WriteLine("Input: " + name + " is marked hidden - so skipped");
                    }
                }
                else
                {
                    Trace.WriteLine("Input: " + name + " is disabled - so skipped");
                }
            }
        }
	}
}
