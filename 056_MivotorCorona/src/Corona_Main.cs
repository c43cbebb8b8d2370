/*
 * Runs one detector instrument over a text command link. Create builds the DDK device with its
 * properties and commands. Connect opens a synchronized queue and enqueues the start-up queries.
 * All later requests from polls, property handlers and service commands are only enqueued by
 * TaskSend until ProcessSendQueue passes them to Driver.Comm in FIFO order. Replies enter through
 * OnTextModeResponse: ERROR lines go to ParseError and the rest to ParsePropertyUpdate, which
 * updates properties, channel 0, relays and input ports or aborts the connection, and many
 * branches then call CalculateReady to rebuild Ready and NotReadyCauses. Preflight handlers check
 * data rates and Ultra RS waste state; Disconnect drains and drops the queue.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using System.Diagnostics;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Text;

namespace Mivotor.Corona
{
    /// <summary>
    /// Holds every DDK property and command of one detector device, together with the outgoing
    /// command queue. The owning Driver supplies the configuration (Driver.Cfg), the communication
    /// object, the channels, the relays and the input ports, and this class reads and writes them.
    /// </summary>
    internal class Corona_Main
    {
        /// <summary>
        /// Only stores the driver. DDK, Device and every property field stay null until Create
        /// runs, so none of them may be used before Create.
        /// </summary>
        public Corona_Main(Driver driver)
        {
            m_driver = driver;
        }

        /// <summary>
        /// Must run once before Connect. It keeps the IDDK, creates the device, hooks its broadcast
        /// handler and then creates every property and command field that the parsing, polling and
        /// readiness code later dereference. The model string written here is chosen by the same
        /// Driver.Cfg checks that later decide which items are hidden from the symbol table.
        /// </summary>
        public void Create(IDDK ddk, string deviceName)
        {
            // Create the device (i.e. modules) with its driver.
            m_ddk = ddk;
            m_dev = DDK.CreateDevice(deviceName, Properties.Resources.hidCAD);
            m_dev.OnBroadcast += new BroadcastEventHandler(m_dev_OnBroadcast);

            // Create a string property for model number.
            ITypeString modelNoType = DDK.CreateString(16);
            // The model property holds 16 characters, and each of the four names written below
            // fits in it; the longest, "Corona ultra RS", has 15.
            m_prop_modelNo = Device.CreateStandardProperty(StandardPropertyID.ModelNo, modelNoType);
            if (Driver.Cfg.IsCorona())
            {
                m_prop_modelNo.Update("Corona");
            }
            else if (Driver.Cfg.IsCoronaPlus())
            {
                m_prop_modelNo.Update("Corona plus");
            }
            else if (Driver.Cfg.IsCoronaUltra())
            {
                m_prop_modelNo.Update("Corona ultra");
            }
            else // Corona ultra RS
            {
                m_prop_modelNo.Update("Corona ultra RS");
            }

            // order is important. create (and initialize) the lines as they appear in the config file
            CreateAutozeroItems();
            CreateControlItems();
            CreateDataProcessingItems();
            CreateInfoItems();
            CreateTemperatureItems();
            CreateNebulizerTemperatureItems();
            CreateServiceLevelItems();
            CreateUltraManufServiceLevelItems();
        }

        /// <summary>
        /// Adjusts Driver.PollIntervalMs from device broadcasts. AcqOn sets 1000 / 3, which integer
        /// division makes 333 ms, and the four broadcasts listed below restore 2000 ms. Any other
        /// broadcast leaves the interval unchanged, so a value set by AcqOn stays in force until
        /// one of those four arrives.
        /// </summary>
        void m_dev_OnBroadcast(BroadcastEventArgs args)
        {
            switch (args.Broadcast)
            {
                case Broadcast.AcqOn:
                    Driver.PollIntervalMs = 1000 / 3; // ~333 during acq
                    break;

                // Any of these broadcasts returns polling to 2 s. Only AcqOn speeds it up.
                case Broadcast.AcqOff:
                case Broadcast.Disconnecting:
                case Broadcast.Offline:
                case Broadcast.NotBusy:
                    Driver.PollIntervalMs = 2000; // out of acq
                    break;
            } // switch
        }

        /// <summary>
        /// The Autozero command is marked ImmediateNotReady. Its handler On_Autozero queues
        /// CAD:AUTOZ while toggling m_AutozeroInProgress around two CalculateReady calls.
        /// </summary>
        void CreateAutozeroItems()
        {
            m_cmd_Autozero = Device.CreateCommand("Autozero", Properties.Resources.hidAutozero);
            m_cmd_Autozero.OnCommand += new CommandEventHandler(On_Autozero);
            m_cmd_Autozero.ImmediateNotReady = true;
        }

        /// <summary>
        /// NotReadyCauses is written only by CalculateReady and is not audited, because many parsed
        /// replies rewrite it. DemoFileName is stored by On_DemoFileName and read back through the
        /// DemoFileName accessor.
        /// </summary>
        void CreateControlItems()
        {
            // NotReadyCauses 
            ITypeString notReadyCausesType = DDK.CreateString(257); // 256+1 chars
            m_prop_NotReadyCauses = Device.CreateProperty("NotReadyCauses", Properties.Resources.hidNotReadyCauses, notReadyCausesType);
            m_prop_NotReadyCauses.AuditLevel = AuditLevel.None; // no audit 

            // DemoFileName
            ITypeString demoFileNameType = DDK.CreateString(129);
            m_prop_demoFileName = Device.CreateProperty("DemoFileName", Properties.Resources.demo_file_name, demoFileNameType);
            m_prop_demoFileName.AuditLevel = AuditLevel.Expert;
            m_prop_demoFileName.OnSetProperty += new SetPropertyEventHandler(On_DemoFileName);
        }

        /// <summary>
        /// Service-level items. AcqState lets a service user start or stop acquisition through
        /// On_AcqState. CmdString sends an arbitrary text line, taken from its required String
        /// parameter of up to 256 characters, through the same queue as every other command.
        /// </summary>
        void CreateServiceLevelItems()
        {
            // AcqState property aka Collectoff
            ITypeInt acqStateInfo = DDK.CreateInt(0, 1);
            // Only 0 and 1 are legal values; On_AcqState treats 1 as on and any other value as
            // off.
            acqStateInfo.AddNamedValue("Off", 0);
            acqStateInfo.AddNamedValue("On", 1);

            m_prop_acqState = Device.CreateProperty("AcqState", Properties.Resources.hidAcqState, acqStateInfo);
            m_prop_acqState.AuditLevel = AuditLevel.Service;
            // using modify event (rather than using IProperty::Writeable) so that property is disabled (not just hidden) when offline            
            m_prop_acqState.OnSetProperty += new SetPropertyEventHandler(On_AcqState);

            // generic serial command string
            m_cmd_CmdString = Device.CreateCommand("CmdString", Properties.Resources.hidCmdString);
            // On_CmdString reads the parameter by name and queues the text unchanged, so this
            // class performs no check of the command syntax.
            m_cmd_CmdString.OnCommand += new CommandEventHandler(On_CmdString);
            m_cmd_CmdString.AuditLevel = AuditLevel.Service;

            ITypeString paramType = DDK.CreateString(256);
            // On_CmdString looks this parameter up by the same name "String", so a rename here
            // must be repeated there.
            IParameter stringParam = m_cmd_CmdString.AddParameter("String", Properties.Resources.hidString, paramType);
            stringParam.Required = true;
        }

        /// <summary>
        /// Creates the manufacturing items, each hidden from the symbol table unless the
        /// configuration is Ultra or Ultra RS. The three factor properties are read-only, start at
        /// 0, and change only when a SYSTEM ENGINE UNITY reply is parsed. The commands queue raw
        /// service sequences, and their replies are audited at Service level.
        /// </summary>
        void CreateUltraManufServiceLevelItems()
        {
            // manufacturing engine factors
            ITypeDouble intEngineGasPressFactorType = DDK.CreateDouble(-9999, 9999, 3);
            // The range is -9999 to 9999 with three decimals; values parsed from replies are
            // passed to Update without clamping in this class.
            m_prop_manufGasPressureFactor = Device.CreateProperty("ManufGasPressureFactor", Properties.Resources.hidManufGasPressureFactor, intEngineGasPressFactorType);
            m_prop_manufGasPressureFactor.AuditLevel = AuditLevel.Service;
            m_prop_manufGasPressureFactor.Writeable = false;
            m_prop_manufGasPressureFactor.Update(0.0000);
            m_prop_manufGasPressureFactor.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            ITypeDouble intEngineGasFlowRatioType = DDK.CreateDouble(-9999, 9999, 3);
            m_prop_manufGasFlowRatio = Device.CreateProperty("ManufGasFlowRatio", Properties.Resources.hidManufGasFlowRatio, intEngineGasFlowRatioType);
            m_prop_manufGasFlowRatio.AuditLevel = AuditLevel.Service;
            m_prop_manufGasFlowRatio.Writeable = false;
            m_prop_manufGasFlowRatio.Update(0.0000);
            m_prop_manufGasFlowRatio.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            ITypeDouble intEngineGasTotalFlowType = DDK.CreateDouble(-9999, 9999, 3);
            m_prop_manufGasTotalFlow = Device.CreateProperty("ManufGasTotalFlow", Properties.Resources.hidManufGasTotalFlow, intEngineGasTotalFlowType);
            m_prop_manufGasTotalFlow.AuditLevel = AuditLevel.Service;
            m_prop_manufGasTotalFlow.Writeable = false;
            m_prop_manufGasTotalFlow.Update(0.0000);
            m_prop_manufGasTotalFlow.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            // Each of the six commands below is wired to its own On_ handler in the same way and
            // gets the same Service audit level and Ultra-only visibility.
            m_cmd_ResetFactors = Device.CreateCommand("ManufResetFactors", Properties.Resources.hidManufResetFactors);
            m_cmd_ResetFactors.OnCommand += new CommandEventHandler(On_ResetFactors);
            m_cmd_ResetFactors.AuditLevel = AuditLevel.Service;
            m_cmd_ResetFactors.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            m_cmd_SetFactors = Device.CreateCommand("ManufSetFactors", Properties.Resources.hidManufSetFactors);
            m_cmd_SetFactors.OnCommand += new CommandEventHandler(On_SetFactors);
            m_cmd_SetFactors.AuditLevel = AuditLevel.Service;
            m_cmd_SetFactors.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            m_cmd_ResetSvcLog = Device.CreateCommand("ManufResetSvcLog", Properties.Resources.hidManufResetSvcLog);
            m_cmd_ResetSvcLog.OnCommand += new CommandEventHandler(On_ResetSvcLog);
            m_cmd_ResetSvcLog.AuditLevel = AuditLevel.Service;
            m_cmd_ResetSvcLog.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            m_cmd_ClearErrorLog = Device.CreateCommand("ManufClearErrorLog", Properties.Resources.hidManufClearErrorLog);
            m_cmd_ClearErrorLog.OnCommand += new CommandEventHandler(On_ClearErrorLog);
            m_cmd_ClearErrorLog.AuditLevel = AuditLevel.Service;
            m_cmd_ClearErrorLog.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            m_cmd_SetFilterDate = Device.CreateCommand("ManufSetFilterDate", Properties.Resources.hidManufSetFilterData);
            m_cmd_SetFilterDate.OnCommand += new CommandEventHandler(On_SetFilterDate);
            m_cmd_SetFilterDate.AuditLevel = AuditLevel.Service;
            m_cmd_SetFilterDate.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();

            m_cmd_SetPMDate = Device.CreateCommand("ManufSetPMDate", Properties.Resources.hidManufSetPMDate);
            m_cmd_SetPMDate.OnCommand += new CommandEventHandler(On_SetPMDate);
            m_cmd_SetPMDate.AuditLevel = AuditLevel.Service;
            m_cmd_SetPMDate.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltra() && !Driver.Cfg.IsCoronaUltraRS();
        }

        /// <summary>
        /// Queues a preventive-maintenance date twelve months after the current local date, as
        /// month, day and year in invariant digits, then queues SYSTEM:SAVE,FACT. AddMonths clamps
        /// to the last day of the target month when the current day does not exist there, for
        /// example day 31 moving into a month that ends on the 30th.
        /// </summary>
        void On_SetPMDate(CommandEventArgs args)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddMonths(12);
            int month = dt.Month;
            int day = dt.Day;
            int year = dt.Year;
            if (month > 12)
            {
                month -= 12;
                ++year;
            }
            // Example: month 3, day 7 and a four-digit year Y produce SYSTEM:PM,DATE,3,7,Y; the
            // numbers are not zero-padded.
            TaskSend("SYSTEM:PM,DATE," + month.ToString(CultureInfo.InvariantCulture) + "," + day.ToString(CultureInfo.InvariantCulture) + "," + year.ToString(CultureInfo.InvariantCulture));
            // SAVE,FACT is queued after the date, so the FIFO queue sends it second.
            TaskSend("SYSTEM:SAVE,FACT");
        }

        /// <summary>
        /// Same sequence as On_SetPMDate, but six months ahead and with the FILTER keyword. The
        /// replies to both are audited in the FILTER / PM branch of ParsePropertyUpdate.
        /// </summary>
        void On_SetFilterDate(CommandEventArgs args)
        {
            DateTime dt = DateTime.Now;
            dt = dt.AddMonths(6);
            int month = dt.Month;
            int day = dt.Day;
            int year = dt.Year;
            if (month > 12)
            {
                month -= 12;
                ++year;
            }
            TaskSend("SYSTEM:FILTER,DATE," + month.ToString(CultureInfo.InvariantCulture) + "," + day.ToString(CultureInfo.InvariantCulture) + "," + year.ToString(CultureInfo.InvariantCulture));
            TaskSend("SYSTEM:SAVE,FACT");
        }

        /// <summary>
        /// Wraps a single RAW:MANUAL,CLEAR_ERROR line between SYSTEM:REMOTE,RAW,1 and
        /// SYSTEM:REMOTE,RAW,0. The FIFO queue sends the three entries in the order queued, so the
        /// raw line is always framed by the two mode switches. The parser audits each RAW mode
        /// reply as raw mode on or off.
        /// </summary>
        void On_ClearErrorLog(CommandEventArgs args)
        {
            TaskSend("SYSTEM:REMOTE,RAW,1");
            // The raw line carries its own trailing newline, unlike the other queued commands.
            TaskSend("RAW:MANUAL,CLEAR_ERROR\n");
            TaskSend("SYSTEM:REMOTE,RAW,0");
        }

        /// <summary>
        /// Queues one ERASE_S command for each sector from 60 up to and including 70, eleven in
        /// all, inside the same raw-mode framing as On_ClearErrorLog.
        /// </summary>
        void On_ResetSvcLog(CommandEventArgs args)
        {
            TaskSend("SYSTEM:REMOTE,RAW,1");
            // Example: the loop produces RAW:MANUAL,ERASE_S,60, then 61, and so on up to 70, each
            // ending in a newline.
            for (uint sector = 60; sector < 71; sector++)
            {
                TaskSend("RAW:MANUAL,ERASE_S," + sector.ToString(CultureInfo.InvariantCulture) + "\n");
            }
            TaskSend("SYSTEM:REMOTE,RAW,0");
        }

        /// <summary>
        /// SET and RESET both draw a SYSTEM ENGINE UNITY reply, which updates the three read-only
        /// factor properties and audits the values.
        /// </summary>
        void On_SetFactors(CommandEventArgs args)
        {
            TaskSend("SYSTEM:ENGINE,UNITY,SET");
        }

        void On_ResetFactors(CommandEventArgs args)
        {
            TaskSend("SYSTEM:ENGINE,UNITY,RESET");
        }

        /// <summary>
        /// Registers the preflight handlers and creates Data_Collection_Rate, whose legal values
        /// depend on the model. Corona and Corona plus allow 2 to 60 Hz, Ultra adds 100, and Ultra
        /// RS adds 100 and 200. CheckDCR accepts the same lists, except that it accepts 100 for
        /// every model.
        /// </summary>
        void CreateDataProcessingItems()
        {
            Device.OnPreflightEnd += new PreflightEventHandler(On_PreflightEnd);
            Device.OnTransferPreflightToRun += new PreflightEventHandler(On_PreflightToRun);

            ITypeDouble dcrType;
            double[] dcrs;
            if (Driver.Cfg.IsCoronaUltra())
            {
                dcrType = DDK.CreateDouble(2, 100, 0);
                dcrs = new double[] { 2, 5, 10, 20, 30, 60, 100 };
            }
            else if (Driver.Cfg.IsCoronaUltraRS())
            {
                dcrType = DDK.CreateDouble(2, 200, 0);
                dcrs = new double[] { 2, 5, 10, 20, 30, 60, 100, 200 };
            }
            else
            {
                dcrType = DDK.CreateDouble(2, 60, 0);
                dcrs = new double[] { 2, 5, 10, 20, 30, 60 };
            }
            dcrType.LegalValues = dcrs;
            // Registers each legal rate as a named value with an empty name, one per array entry;
            // for Ultra RS that makes eight entries.
            for (int i = 0; i < dcrs.GetLength(0); i++)
            {
                dcrType.AddNamedValue("", (double)dcrs.GetValue(i));
            }
            dcrType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuHZ);

            // Starts at 10 Hz, so the DCR accessor has a value from creation onward. Later values
            // come from On_DCR or from a CAD DATA SET reply.
            m_prop_DCR = Device.CreateProperty("Data_Collection_Rate", Properties.Resources.hidData_Collection_Rate, dcrType);
            m_prop_DCR.Update(10.0);
            m_prop_DCR.AuditLevel = AuditLevel.Advanced;
            // On_DCR refuses a change with a warning while acquisition runs.
            m_prop_DCR.OnSetProperty += new SetPropertyEventHandler(On_DCR);
        }

        /// <summary>
        /// Creates the status items that the parser fills in. Ready is recomputed by
        /// CalculateReady; firmware version and serial number come from the REMOTE VERSION reply;
        /// gas, pressure, flow, voltages, current and temperatures come mostly from the status
        /// fields in ParseStatusDataPart. The waste items and PowerFunction are hidden unless the
        /// configuration is Ultra RS.
        /// </summary>
        void CreateInfoItems()
        {
            // ready property
            ITypeInt readyType = DDK.CreateInt(0, 1);
            readyType.AddNamedValue("NotReady", 0);
            readyType.AddNamedValue("Ready", 1);
            m_prop_ready = Device.CreateStandardProperty(StandardPropertyID.Ready, readyType);
            m_prop_ready.Update(1); // assume ready, until preflight / go-ready check fails

            // FirmwareVersion
            ITypeString fvType = DDK.CreateString(9);   // 8 chars + terminating zero
            m_prop_FirmwareVersion = Device.CreateProperty("FirmwareVersion", Properties.Resources.hidFirmwareVersion, fvType);
            m_prop_FirmwareVersion.AuditLevel = AuditLevel.Expert;

            // SerialNumber 
            // There's no point in letting the user edit the serial number because the software in the module enforces the serial number, 
            // and thus if the user changes it from the actual settting in the module, the driver will always say it's 'unexpected'. 
            ITypeString snType = DDK.CreateString(17);
            // Filled from field 6 of the REMOTE VERSION reply. When the configuration does not
            // need the emulator, a mismatch with Driver.Cfg.UsbSerialNumber aborts the connection.
            m_prop_SerialNumber = Device.CreateStandardProperty(StandardPropertyID.SerialNo, snType);
            m_prop_SerialNumber.AuditLevel = AuditLevel.Advanced;

            // GasState
            ITypeInt gasStateType = DDK.CreateInt(0, 1);
            gasStateType.AddNamedValue("Off", 0);
            gasStateType.AddNamedValue("On", 1);
            // GasState is also overwritten by SYSTEM GAS and CAD GAS replies and by bit 1 of the
            // status output field, so a value set by the user is replaced by the next such reply.
            m_prop_GasState = Device.CreateProperty("GasState", Properties.Resources.hidGasState, gasStateType);
            // user can turn gas on or off
            m_prop_GasState.OnSetProperty += new SetPropertyEventHandler(On_SetGasState);              

            // GasPressure
            ITypeDouble gasPressureType = DDK.CreateDouble(0.0, 1.0, 1);
            gasPressureType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuPSI);
            // Declared range 0.0 to 1.0 psi with one decimal; the value from field 6 of the status
            // reply is passed on as parsed.
            m_prop_gasPressure = Device.CreateProperty("GasPressure", Properties.Resources.hidGasPressure, gasPressureType);
            m_prop_gasPressure.AuditLevel = AuditLevel.Service;

            // TotalFlow
            ITypeDouble totalFlowType = DDK.CreateDouble(-1.0, 1.0, 2);
            m_prop_totalFlow = Device.CreateProperty("TotalFlow", Properties.Resources.hidTotalFlow, totalFlowType);
            m_prop_totalFlow.AuditLevel = AuditLevel.Service;

            // GasFlowRatio
            ITypeDouble gasFlowRatioType = DDK.CreateDouble(-1.0, 1.0, 2);
            m_prop_gasFlowRatio = Device.CreateProperty("GasFlowRatio", Properties.Resources.hidGasFlowRatio, gasFlowRatioType);
            m_prop_gasFlowRatio.AuditLevel = AuditLevel.Service;

            // CoronaVoltage
            ITypeDouble coronaVoltageType = DDK.CreateDouble(-1.0, 1.0, 2);
            coronaVoltageType.Unit = "kV";
            m_prop_highVoltageAppliedVolts = Device.CreateProperty("CoronaVoltage", Properties.Resources.hidCoronaVoltage, coronaVoltageType);
            m_prop_highVoltageAppliedVolts.AuditLevel = AuditLevel.Service;

            // CoronaCurrent
            ITypeDouble coronaCurrentType = DDK.CreateDouble(-1.0, 1.0, 2);
            coronaCurrentType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuUA);
            m_prop_highVoltageCurrent = Device.CreateProperty("CoronaCurrent", Properties.Resources.hidCoronaCurrent, coronaCurrentType);
            m_prop_highVoltageCurrent.AuditLevel = AuditLevel.Service;

            // TrapVoltage
            ITypeDouble trapVoltageType = DDK.CreateDouble(-1.0, 1.0, 2);
            trapVoltageType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuV);
            m_prop_trapVoltage = Device.CreateProperty("TrapVoltage", Properties.Resources.hidTrapVoltage, trapVoltageType);
            m_prop_trapVoltage.AuditLevel = AuditLevel.Service;

            // LastErrorText
            ITypeString lastErrorText = DDK.CreateString(256);
            // Set through the ErrorText setter by ParseError, with the resource text or, when no
            // resource exists, the firmware's own quoted text.
            m_prop_LastErrorText = Device.CreateProperty("LastErrorText", Properties.Resources.hidLastErrorText, lastErrorText);
            m_prop_LastErrorText.AuditLevel = AuditLevel.Service;

            // Written through the ErrorCode setter after each ERROR reply whose id ParseError
            // recognises.
            ITypeInt lastErrorCode = DDK.CreateInt(0, 255);
            m_prop_LastErrorCode = Device.CreateProperty("LastErrorCode", Properties.Resources.hidLastErrorCode, lastErrorCode);
            m_prop_LastErrorCode.AuditLevel = AuditLevel.Service;

            // WasteLevel
            ITypeInt wasteLevelType = DDK.CreateInt(0, 3);
            wasteLevelType.AddNamedValue("Below_50_percent", 0);
            wasteLevelType.AddNamedValue("50_to_100_percent", 1);
            wasteLevelType.AddNamedValue("Above_100_percent", 2);
            wasteLevelType.AddNamedValue("Disabled", 3);
            // Filled from SYSTEM BOTTLE LEVEL replies. Level 2 makes CalculateReady add a
            // not-ready cause and makes CheckWasteLevelAndWarn audit an abort once.
            m_prop_wasteLevel = Device.CreateProperty("WasteLevel", Properties.Resources.hidWasteLevel, wasteLevelType);
            m_prop_wasteLevel.Update(3); // default for no response
            m_prop_wasteLevel.AuditLevel = AuditLevel.Expert;
            m_prop_wasteLevel.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltraRS();

            // WasteStatus
            ITypeInt wasteStatusType = DDK.CreateInt(0, 1);
            wasteStatusType.AddNamedValue("Disabled", 0);
            wasteStatusType.AddNamedValue("Enabled", 1);
            // Value 0 makes CheckDeviceReady warn that waste checking is disabled instead of
            // judging the level.
            m_prop_wasteBottleStatus = Device.CreateProperty("WasteStatus", Properties.Resources.hidWasteBottleStatus, wasteStatusType);
            m_prop_wasteBottleStatus.Update(0); // default for disabled
            m_prop_wasteBottleStatus.AuditLevel = AuditLevel.Service;
            m_prop_wasteBottleStatus.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltraRS();

            // PowerFunction
            ITypeDouble powerFunctionType = DDK.CreateDouble(1, 3, 2);
            // Range 1 to 3 with two decimals. On_SetPowerFunction only queues the new value; the
            // property changes when the REMOTE POWERFACTOR reply is parsed.
            m_prop_powerFunction = Device.CreateProperty("PowerFunction", Properties.Resources.hidPowerFunction, powerFunctionType);
            m_prop_powerFunction.OnSetProperty += new SetPropertyEventHandler(On_SetPowerFunction);
            m_prop_powerFunction.Update(1);
            m_prop_powerFunction.AuditLevel = AuditLevel.Advanced;
            m_prop_powerFunction.ExcludeFromSymbolTable = !Driver.Cfg.IsCoronaUltraRS();
            m_prop_powerFunction.ImmediateNotReady = true;

            // UpdateWellness
            m_cmd_UpdateWellness = Device.CreateCommand("UpdateWellness", Properties.Resources.hidUpdateWellness);
            m_cmd_UpdateWellness.OnCommand += new CommandEventHandler(On_UpdateWellness);
            // UpdateWellness queues the same CAD:FETCH,STATUS request that DoPoll sends on every
            // fifth call.
            m_cmd_UpdateWellness.ImmediateNotReady = true;
        }

        /// <summary>
        /// Creates the thermal organizer items, all hidden from the symbol table unless a thermal
        /// organizer is configured. TempCtrl and TemperatureNominal reach the instrument only
        /// through their handlers, Temperature and ThermalOrganizerStatus are filled from replies,
        /// and WaitForTempReady stays in the driver to decide whether CalculateReady checks
        /// temperature at all.
        /// </summary>
        void CreateTemperatureItems()
        {
            // TempCtrl
            ITypeInt tempCtrlType = DDK.CreateInt(0, 1);
            tempCtrlType.AddNamedValue("Off", 0);
            tempCtrlType.AddNamedValue("On", 1);
            // After creation, only On_SetTemperature_Nominal and the HEAT POWER reply change this
            // value; its own set handler only queues the command.
            m_prop_TempCtrl = Device.CreateProperty("TempCtrl", Properties.Resources.hidTempCtrl, tempCtrlType);
            m_prop_TempCtrl.AuditLevel = AuditLevel.Expert;
            m_prop_TempCtrl.Update(1); // default 'On'
            m_prop_TempCtrl.OnSetProperty += new SetPropertyEventHandler(On_SetTempCtrl);
            m_prop_TempCtrl.ExcludeFromSymbolTable = !Driver.Cfg.IsThermalOrganizerConfigured();
            m_prop_TempCtrl.ImmediateNotReady = true;

            // WaitForTempReady
            ITypeInt waitForTempCtrlType = DDK.CreateInt(0, 1);
            waitForTempCtrlType.AddNamedValue("No", 0);
            waitForTempCtrlType.AddNamedValue("Yes", 1);
            m_prop_WaitForTempReady = Device.CreateProperty("WaitForTempReady", Properties.Resources.hidWaitForTempReady, waitForTempCtrlType);
            m_prop_WaitForTempReady.AuditLevel = AuditLevel.Expert;
            // The default of Yes means CalculateReady checks the organizer temperature from the
            // start of the session.
            m_prop_WaitForTempReady.Update(1); // default 'Yes'
            m_prop_WaitForTempReady.OnSetProperty += new SetPropertyEventHandler(On_SetWaitForTempReady);
            m_prop_WaitForTempReady.ExcludeFromSymbolTable = !Driver.Cfg.IsThermalOrganizerConfigured();
            m_prop_WaitForTempReady.ImmediateNotReady = true;

            // Temperature
            ITypeDouble tempType = DDK.CreateDouble(20, 60, 1);
            tempType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuDEGC);
            // Range 20 to 60 °C with one decimal. A status of 0, from the HEAT STATUS reply or
            // from the status field, sets it to null, and CalculateReady then skips the
            // temperature comparison.
            m_prop_Temperature = Device.CreateProperty("Temperature", Properties.Resources.hidTemperature, tempType);
            m_prop_Temperature.AuditLevel = AuditLevel.Expert;
            m_prop_Temperature.ExcludeFromSymbolTable = !Driver.Cfg.IsThermalOrganizerConfigured();

            // TemperatureNominal
            ITypeInt tempNominalType = DDK.CreateInt(25, 60);
            tempNominalType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuDEGC);
            // Default 32 °C. With a thermal organizer configured and WaitForTempReady on,
            // CalculateReady reports not ready whenever the measured temperature is more than 2
            // away from this value.
            m_prop_Temperature_Nominal = Device.CreateProperty("TemperatureNominal", Properties.Resources.hidTemperature_Nominal, tempNominalType);
            m_prop_Temperature_Nominal.AuditLevel = AuditLevel.Expert;
            m_prop_Temperature_Nominal.Update(32);
            m_prop_Temperature_Nominal.OnSetProperty += new SetPropertyEventHandler(On_SetTemperature_Nominal);
            m_prop_Temperature_Nominal.ExcludeFromSymbolTable = !Driver.Cfg.IsThermalOrganizerConfigured();
            m_prop_Temperature_Nominal.ImmediateNotReady = true;

            // The status range is 0 to 2 for Ultra models and 0 to 8 otherwise. CalculateReady
            // treats every value above 1 as an error status, so in both cases only NotInstalled
            // and Normal count as ready.
            int tempStatusTopDomain = 8;
            if (Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS())
            {
                tempStatusTopDomain = 2;
            }
            // TemperatureStatus
            ITypeInt tempStatusType = DDK.CreateInt(0, tempStatusTopDomain);
            if (Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS())
            {
                tempStatusType.AddNamedValue("NotInstalled", 0);
                tempStatusType.AddNamedValue("Normal", 1);
                tempStatusType.AddNamedValue("Error", 2);
            }
            else
            {
                tempStatusType.AddNamedValue("NotInstalled", 0);
                tempStatusType.AddNamedValue("Normal", 1);
                tempStatusType.AddNamedValue("BoardError", 2);
                tempStatusType.AddNamedValue("UnderRange", 3);
                tempStatusType.AddNamedValue("OverRange", 4);
                tempStatusType.AddNamedValue("SensorShorted", 5);
                tempStatusType.AddNamedValue("ConvertError", 6);
                tempStatusType.AddNamedValue("NotHeating", 7);
                tempStatusType.AddNamedValue("OverTemp", 8);
            }
            // Filled from field 16 of a status reply that has exactly 22 fields.
            m_prop_Temperature_Status = Device.CreateProperty("ThermalOrganizerStatus", Properties.Resources.hidTempStatus, tempStatusType);
            m_prop_Temperature_Status.AuditLevel = AuditLevel.Service;
            m_prop_Temperature_Status.ExcludeFromSymbolTable = !Driver.Cfg.IsThermalOrganizerConfigured();
        }

        /// <summary>
        /// Mirrors CreateTemperatureItems for the nebulizer heater, gated by
        /// Driver.Cfg.HasThermalNebulizer instead of the thermal organizer. The commands and
        /// replies use NEB instead of HEAT, and the nominal temperature is also hidden on Corona
        /// plus.
        /// </summary>
        void CreateNebulizerTemperatureItems()
        {
            // TempCtrl
            ITypeInt tempCtrlType = DDK.CreateInt(0, 1);
            tempCtrlType.AddNamedValue("Off", 0);
            tempCtrlType.AddNamedValue("On", 1);
            m_prop_Nebulizer_TempCtrl = Device.CreateProperty("Nebulizer_TempCtrl", Properties.Resources.hidTempCtrl, tempCtrlType);
            m_prop_Nebulizer_TempCtrl.AuditLevel = AuditLevel.Expert;
            m_prop_Nebulizer_TempCtrl.Update(1); // default 'On'
            m_prop_Nebulizer_TempCtrl.OnSetProperty += new SetPropertyEventHandler(On_SetNebulizer_TempCtrl);
            m_prop_Nebulizer_TempCtrl.ExcludeFromSymbolTable = !Driver.Cfg.HasThermalNebulizer();
            m_prop_Nebulizer_TempCtrl.ImmediateNotReady = true;

            // WaitForTempReady
            ITypeInt waitForTempType = DDK.CreateInt(0, 1);
            waitForTempType.AddNamedValue("No", 0);
            waitForTempType.AddNamedValue("Yes", 1);
            m_prop_Nebulizer_WaitForTempReady = Device.CreateProperty("Nebulizer_WaitForTempReady", Properties.Resources.hidWaitForTempReady, waitForTempType);
            m_prop_Nebulizer_WaitForTempReady.AuditLevel = AuditLevel.Expert;
            m_prop_Nebulizer_WaitForTempReady.Update(1); // default 'Yes'
            m_prop_Nebulizer_WaitForTempReady.OnSetProperty += new SetPropertyEventHandler(On_SetNebulizer_WaitForTempReady);
            m_prop_Nebulizer_WaitForTempReady.ExcludeFromSymbolTable = !Driver.Cfg.HasThermalNebulizer();
            m_prop_Nebulizer_WaitForTempReady.ImmediateNotReady = true;

            // Temperature
            ITypeDouble tempType = DDK.CreateDouble(10, 60, 1);
            tempType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuDEGC);
            // Range 10 to 60 °C, which reaches lower than the organizer temperature's range.
            m_prop_Nebulizer_Temperature = Device.CreateProperty("Nebulizer_Temperature", Properties.Resources.hidTemperature, tempType);
            m_prop_Nebulizer_Temperature.AuditLevel = AuditLevel.Expert;
            m_prop_Nebulizer_Temperature.ExcludeFromSymbolTable = !Driver.Cfg.HasThermalNebulizer();

            // Nebulizer_TemperatureNominal - Ultra and Ultra RS have a wider range
            int TempMin = 15;
            int TempMax = 30;
            if (Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS())
            {
                TempMin = 5;
                TempMax = 35;
            }
            // Example: on Ultra models the nominal can be set from 5 to 35 °C, elsewhere from 15
            // to 30. The default of 30 lies inside both ranges.
            ITypeInt tempNominalType = DDK.CreateInt(TempMin, TempMax);
            tempNominalType.Unit = Mivotor.Common.PhysicalUnits.GetNonLocalizedName(
                Mivotor.Common.PhysicalUnits.Unit.cpuDEGC);
            m_prop_Nebulizer_Temperature_Nominal = Device.CreateProperty("Nebulizer_TemperatureNominal", Properties.Resources.hidTemperature_Nominal, tempNominalType);
            m_prop_Nebulizer_Temperature_Nominal.AuditLevel = AuditLevel.Expert;
            m_prop_Nebulizer_Temperature_Nominal.Update(30);
            m_prop_Nebulizer_Temperature_Nominal.OnSetProperty += new SetPropertyEventHandler(On_SetNebulizer_Temperature_Nominal);
            m_prop_Nebulizer_Temperature_Nominal.ExcludeFromSymbolTable = !Driver.Cfg.HasThermalNebulizer() || Driver.Cfg.IsCoronaPlus();
            m_prop_Nebulizer_Temperature_Nominal.ImmediateNotReady = true;

            int tempStatusTopDomain = 8;
            if (Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS())
            {
                tempStatusTopDomain = 2;
            }
            // TemperatureStatus
            ITypeInt tempStatusType = DDK.CreateInt(0, tempStatusTopDomain);
            if (Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS())
            {
                tempStatusType.AddNamedValue("NotInstalled", 0);
                tempStatusType.AddNamedValue("Normal", 1);
                tempStatusType.AddNamedValue("Error", 2);
            }
            else
            {
                tempStatusType.AddNamedValue("NotInstalled", 0);
                tempStatusType.AddNamedValue("Normal", 1);
                tempStatusType.AddNamedValue("BoardError", 2);
                tempStatusType.AddNamedValue("UnderRange", 3);
                tempStatusType.AddNamedValue("OverRange", 4);
                tempStatusType.AddNamedValue("SensorShorted", 5);
                tempStatusType.AddNamedValue("ConvertError", 6);
                tempStatusType.AddNamedValue("NotHeating", 7);
                tempStatusType.AddNamedValue("OverTemp", 8);
            }
            // Filled from field 21 of a status reply that has exactly 22 fields.
            m_prop_Nebulizer_Temperature_Status = Device.CreateProperty("NebulizerStatus", Properties.Resources.hidNebulizerStatus, tempStatusType);
            m_prop_Nebulizer_Temperature_Status.AuditLevel = AuditLevel.Service;
            m_prop_Nebulizer_Temperature_Status.ExcludeFromSymbolTable = !Driver.Cfg.HasThermalNebulizer();
        }

        /// <summary>
        /// Starts a session. It creates a fresh synchronized queue, clears the disconnecting flag,
        /// resets the acquisition state and queues the start-up sequence. Nothing is transmitted
        /// here; the commands leave in exactly this order when ProcessSendQueue runs. Their replies
        /// drive the checks that can abort the connection: serial and model number, self-test and
        /// mode status, and the NORM value.
        /// </summary>
        internal void Connect()
        {
            // set up the synchronized t/r queue
            var q = new Queue();
            // Queue.Synchronized wraps each single Enqueue, Dequeue, Count and Clear call in a
            // lock, so calls from different threads do not corrupt the queue.
            m_SendQueue = Queue.Synchronized(q);
            m_isDisconnecting = false;

            // Initial values 
            m_prop_acqState.Update(0);      // off
            // On_AcqState and RestoreLastAcqOn work from this copy of the acquisition request.
            m_last_acqState = 0;            // off

            // The VERSION reply supplies firmware, serial number and model code, and the STATUS
            // reply supplies the self-test and mode codes; either can lead to Driver.AbortConnect.
            TaskSend("SYSTEM:REMOTE,VERSION");
            TaskSend("SYSTEM:STATUS");
            TaskSend("SYSTEM:SELFTEST");
            TaskSend("SYSTEM:REMOTE,NORM");
            // NORM and LOCK are each queued twice, first as a query without a value and then with
            // the value 1; DISPLAY is sent with 0.
            TaskSend("SYSTEM:REMOTE,NORM", 1);
            TaskSend("SYSTEM:REMOTE,LOCK");
            TaskSend("SYSTEM:REMOTE,LOCK", 1);
            TaskSend("SYSTEM:REMOTE,DISPLAY", 0);

            TaskSend("SYSTEM:GAS");
            // Relay contacts are queried one at a time, and the CONTACT reply maps contact n to
            // Driver.Relay(n - 1). On Ultra RS only contacts 1 and 2 are queried.
            TaskSend("SYSTEM:CONTACT,1");
            TaskSend("SYSTEM:CONTACT,2");
            if (!Driver.Cfg.IsCoronaUltraRS())
            {
                TaskSend("SYSTEM:CONTACT,3");
                TaskSend("SYSTEM:CONTACT,4");
            }

            // Heater and nebulizer queries are queued only when the matching hardware is
            // configured; otherwise their properties keep their creation defaults.
            if (Driver.Cfg.IsThermalOrganizerConfigured())
            {
                // The HEAT TEMP, DISPLAY, STATUS and POWER replies fill the nominal temperature,
                // the measured temperature, its validity and the heater power.
                TaskSend("SYSTEM:HEAT,TEMP");
                TaskSend("SYSTEM:HEAT,DISPLAY");
                TaskSend("SYSTEM:HEAT,STATUS");
                TaskSend("SYSTEM:HEAT,POWER");
            }

            if (Driver.Cfg.HasThermalNebulizer()) // indicates whether a ChargedAerosolNebulizer is present in the device config file
            {
                TaskSend("SYSTEM:NEB,TEMP");
                TaskSend("SYSTEM:NEB,DISPLAY");
                TaskSend("SYSTEM:NEB,STATUS");
                TaskSend("SYSTEM:NEB,POWER");
            }

            // Sets the run flag, turns the unsolicited status off, requests one status fetch, and
            // reads range, filter, offset and the data setting. The CAD DATA SET reply then sets
            // AcqState and the data collection rate.
            TaskSend("CAD:RUN", 1);
            TaskSend("CAD:STATUS,ENABLE", 0);
            TaskSend("CAD:FETCH,STATUS", 2);
            TaskSend("CAD:RANGE");
            TaskSend("CAD:FILTER");
            TaskSend("CAD:OFFSET");
            TaskSend("CAD:DATA,SET");

            // Clears any autozero flag left over from an earlier session, so CalculateReady does
            // not list autozero as a cause.
            m_AutozeroInProgress = false;

            //Corona Ultra RS requires extra setup
            if (Driver.Cfg.IsCoronaUltraRS())
            {
                // Resets the waste history, so CheckWasteLevelAndWarn warns and aborts again in
                // this session.
                m_PrevWasteLevelValue = 0;
                TaskSend("SYSTEM:FLOW", 1);
                // POWERFACTOR without a value reads the current power function into its property.
                TaskSend("SYSTEM:REMOTE,POWERFACTOR");
                if (Driver.Cfg.IsWasteLevelMonitorConfigured())
                {
                    // Detection is switched on or off at the instrument to match the
                    // configuration, and the level is queried only when the monitor is configured.
                    SetWasteLevelDetectionState(true);
                    TaskSend("SYSTEM:BOTTLE,STATUS");
                    TaskSend("SYSTEM:BOTTLE,LEVEL");
                }
                else
                {
                    SetWasteLevelDetectionState(false);
                }
            }
        }

        /// <summary>
        /// Makes a decisions about stopping acquisition due to DataTimeout.
        /// </summary>
        internal void CheckDataTimeout()
        {
            // While acquisition runs and more than two minutes have passed since the last CAD data
            // point, this audits an abort, ends the data through Driver.NoMoreData and restarts
            // the timer. Example: with the last point at time t, a check at t + 121 s sees 2.02
            // minutes and aborts; a check at t + 119 s does nothing. While no acquisition runs,
            // the time is kept current, so idle time before a run never counts toward the limit.
            if (Driver.IsAcqRunning()) {   // It should be true
                int max = 2;
                var tooLong = (DateTime.Now - m_mostRecentDataTime).TotalMinutes > max;
                if (tooLong) {
                    var msg = String.Format(CultureInfo.InvariantCulture, Properties.Resources.err_data_timeout, max);
                    Device.AuditMessage(AuditLevel.Abort, msg);
                    Driver.NoMoreData(); // this requisitions the data channel(s).
                    m_mostRecentDataTime = DateTime.Now; // reset timer: Start again from zero until we receive another data point                       
                }
            } else { // not Acq Running - reset data-received-time
                m_mostRecentDataTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Called on each poll tick. It only queues requests: the organizer and nebulizer
        /// temperature displays and the waste level on every call when configured, and the status
        /// fetch on every fifth call.
        /// </summary>
        internal void DoPoll()
        {
            // Going offline (or even disconnected), so don't poll anything
            if (m_isDisconnecting) return;

            PollThermalOrganizerStatus();
            PollThermalNebulizerStatus();
            PollWasteBottleLevel();

            // Only update the wellness status every 5 times we're called to other tasks don't get delayed
            m_WellnessCheckCounter++;
            // Example: the counter reaches 5, 10 and 15 on the fifth, tenth and fifteenth calls,
            // so those calls also queue CAD:FETCH,STATUS. Connect does not reset the counter, so
            // the count runs on across sessions.
            if (m_WellnessCheckCounter % 5 == 0)
            {
                PollWellnessStatus();
            }
        }

        /// Requests the thermal organizer temperature.
        private void PollThermalOrganizerStatus()
        {
            if (Driver.Cfg.IsThermalOrganizerConfigured())
            {
                TaskSend("SYSTEM:HEAT,DISPLAY");
            }
        }

        /// Requests the nebulizer temperature.
        private void PollThermalNebulizerStatus()
        {
            if (Driver.Cfg.HasThermalNebulizer())
            {
                TaskSend("SYSTEM:NEB,DISPLAY");
            }
        }

        /// Updates the waste bottle level property.
        private void PollWasteBottleLevel()
        {
            // Queried only on Ultra RS with the waste monitor configured, the same condition under
            // which CalculateReady uses the level.
            if (Driver.Cfg.IsCoronaUltraRS() && Driver.Cfg.IsWasteLevelMonitorConfigured())
            {
                TaskSend("SYSTEM:BOTTLE,LEVEL");
            }
        }

        /// Enables or disables whether the Corona Ultra RS should detect bottle level
        private void SetWasteLevelDetectionState(bool bEnabled)
        {
            // Sends 1 or 0 with BOTTLE,STATUS. The reply updates WasteStatus, which
            // CheckDeviceReady reads.
            if (Driver.Cfg.IsCoronaUltraRS())
            {
                TaskSend("SYSTEM:BOTTLE,STATUS", bEnabled ? 1 : 0);
            }
        }

        /// Every 5 calls to DoPoll, we request the CAD status
        private void PollWellnessStatus()
        {
            // Uses the same value 2 that Connect sends; ParseCadFetchStatus parses the reply.
            TaskSend("CAD:FETCH,STATUS", 2);
        }

        /// <summary>
        /// Audits the reason at Abort level and discards every queued command, including those not
        /// yet sent. With the queue null, later TaskSend calls do nothing and Disconnect skips its
        /// shutdown sequence.
        /// </summary>
        internal void AbortConnect(string message)
        {
            Device.AuditMessage(AuditLevel.Abort, message);
            m_SendQueue.Clear();
            m_SendQueue = null;
        }

        /// <summary>
        /// Sets m_isDisconnecting first so DoPoll stops queuing. If a queue exists, it then queues
        /// the shutdown commands, clears channel 0's detector flow state and drains the queue.
        /// ProcessSendQueue empties the queue in one pass, so the loop normally runs once and then
        /// waits one second before the queue is dropped.
        /// </summary>
        internal void Disconnect()
        {
            // Suppress issuing of serial commands from the driver to the interface
            m_isDisconnecting = true;

            // If Connect aborted then there may not be a send queue
            if (m_SendQueue != null)
            {
                // Stop transmitting polling commmands
                TaskSend("CAD:STATUS,ENABLE", 0);

                // Set RUN flag to FALSE to tell the Engine to exit the run loop
                TaskSend("CAD:RUN", 0);

                // Go back to local control -- Set to programmable to local mode
                TaskSend("SYSTEM:REMOTE,LOCK", 0);
                // The shutdown commands only enter the queue here; the loop below is what passes
                // them to Driver.Comm before the queue is dropped.
                TaskSend("SYSTEM:REMOTE,NORM", 0);

                // Channel 0 may be absent, so, as elsewhere in this class, it is tested for null
                // before use.
                if (Driver.Channel(0) != null)
                {
                    Driver.Channel(0).DetectorFlowState = 0;
                }

                while (m_SendQueue.Count > 0) 
                {
                    // Send any pending commands
                    ProcessSendQueue();

                    // Give the interface time to send the commands
                    Thread.Sleep(1000);
                }
                // From here on TaskSend discards commands until Connect creates a new queue.
                m_SendQueue = null;
            }
        }

        /// <summary>
        /// Entry point for each text reply. NotSupportedException is rethrown to the caller. Any
        /// other exception from parsing is turned into a Warning audit that quotes the raw reply,
        /// such as a FormatException for an unknown keyword or error code, an index past the fields
        /// received, or a failed number parse. One malformed reply therefore does not stop later
        /// ones.
        /// </summary>
        public void OnTextModeResponse(string response)
        {
            try
            {
                ParseResponse(response);
            }
            catch (NotSupportedException)
            {
                // this must pass unchanged - do not change this catch clause
                throw;
            }
            catch
            {
                // respond sympathetically
                string message = String.Format(CultureInfo.CurrentCulture,
                                Properties.Resources.unknown_response, response);
                Device.AuditMessage(AuditLevel.Warning, message);
            }
        }

        /// <summary>
        /// Strips trailing newline characters. Lines starting with ERROR go to ParseError together
        /// with the ID returned by Driver.Comm.LastID(); all other lines go to ParsePropertyUpdate.
        /// </summary>
        void ParseResponse(string response)
        {
            response = response.TrimEnd(new char[] { '\n' });
 
            if (response.StartsWith("ERROR"))
            {
                ParseError(response, Driver.Comm.LastID());
                return;
            }

            ParsePropertyUpdate(response);
        }

        /// <summary>
        /// Splits the reply on commas and dispatches on the leading fields. Field 0 must be exactly
        /// SYSTEM, CAD or RAW, field 1 names the subsystem, field 2 usually the item, and values
        /// start at field 3. At most levels an unknown keyword throws FormatException, which
        /// OnTextModeResponse turns into a warning; CAD FETCH and RAW MANUAL ignore unknown items
        /// silently. Example: "SYSTEM,HEAT,DISPLAY,31.5" sets Temperature to 31.5 and recalculates
        /// readiness.
        /// </summary>
        void ParsePropertyUpdate(string response)
        {
            string[] resp = response.Split(new char[] { ',' });
            string cmd = resp[0];  // The command e.g. "SYSTEM"

            switch (cmd)
            {
                case "SYSTEM":
                    switch (resp[1])
                    {
                        case "REMOTE":
                            switch (resp[2])
                            {
                                case "VERSION":
                                    // Field 3 is the firmware version, with its surrounding double
                                    // quotes removed.
                                    m_prop_FirmwareVersion.Update(resp[3].Trim(new char[] { '"' }));
                                    // "0 = PCB Module, 1 = PCB, 2 = PCB, 3=Date Mfg, 4=Mfg #, 5=Mod Date, 6 = Serial#, 7 = Hardware Rev, 8 = Model#"
                                    m_prop_SerialNumber.Update(resp[6]);
                                    // A serial number has been configured, so not the 'emulator' configuration,
                                    // therefore gets checked: if not equal to what is configured, it's an error.
                                    if (!Driver.Cfg.NeedsEmulator && Driver.Cfg.UsbSerialNumber != resp[6])
                                    {
                                        // The break leaves the VERSION case, so after a
                                        // serial-number mismatch the model check below is skipped.
                                        string snMessage = String.Format(CultureInfo.InvariantCulture,
                                            Properties.Resources.SN_unexpected,
                                            Driver.Cfg.UsbSerialNumber,
                                            resp[6]);
                                        Driver.AbortConnect(snMessage);
                                        break;
                                    }

                                    // The model number must match the configured instrument type
                                    int modelNo = int.Parse(resp[8]);
                                    // Field 8 is parsed as an integer model code. Code 3245 with
                                    // an Ultra or Ultra RS configuration, or code 51922 with a
                                    // Corona or Corona plus configuration, aborts the connection;
                                    // every other combination, including any other code, is
                                    // accepted.
                                    if (modelNo == 3245 && (Driver.Cfg.IsCoronaUltra() || Driver.Cfg.IsCoronaUltraRS()))
                                    {
                                        Driver.AbortConnect(Properties.Resources.CoronaUltra_configured);
                                    }
                                    else if (modelNo == 51922 && (Driver.Cfg.IsCorona() || Driver.Cfg.IsCoronaPlus()))
                                    {
                                        Driver.AbortConnect(Properties.Resources.Corona_configured);
                                    }
                                    break;

                                case "NORM":    // Instrument is back in local control
                                    // A value of -1 aborts the connection. The NORM replies to the
                                    // query and to each set value all pass through here.
                                    int value = int.Parse(resp[3]);
                                    if (-1 == value) // Can't go back to local control
                                    {
                                        Driver.AbortConnect(Properties.Resources.Cant_connect);
                                    }
                                    break;

                                case "POWERFACTOR":
                                    // Sets PowerFunction from the reply; this is how a value
                                    // chosen in On_SetPowerFunction becomes visible.
                                    m_prop_powerFunction.Update(ParseDouble(resp[3]));
                                    break;

                                case "RAW":
                                    // Values 0 and 1 report raw mode off and on, following the
                                    // framing commands of the manufacturing handlers; any other
                                    // value is audited as unexpected.
                                    switch (int.Parse(resp[3]))
                                    {
                                        case 0:
                                            Device.AuditMessage(AuditLevel.Service, Properties.Resources.msg_ManufRawModeOff);
                                            break;
                                        case 1:
                                            Device.AuditMessage(AuditLevel.Service, Properties.Resources.msg_ManufRawModeOn);
                                            break;
                                        default:
                                            Device.AuditMessage(AuditLevel.Service, Properties.Resources.msg_ManufUnexpected);
                                            break;
                                    }
                                    break;

                                // LOCK and DISPLAY are acknowledged with no action; any other
                                // REMOTE item throws FormatException.
                                case "LOCK":
                                case "DISPLAY":
                                    break;
                                default:
                                    throw (new FormatException());
                            } // switch
                            break;

                        case "STATUS":
                            // Field 2 is a self-test code. Codes 200 to 290 mean the test is still
                            // running and 999 that it failed, and both abort. Code 1000 is audited
                            // as completed, and parsing goes on to the mode code in field 3.
                            // Example: "SYSTEM,STATUS,1000,5" audits completion and accepts mode
                            // 5; "SYSTEM,STATUS,250,1" aborts without reading the mode.
                            int code = int.Parse(resp[2]);
                            if (code >= 200 && code <= 290)
                            {
                                string msg = String.Format(CultureInfo.InvariantCulture,
                                                Properties.Resources.err_SelftestRunning, code);
                                Driver.AbortConnect(msg);
                                break;
                            }
                            else if (code == 999)
                            {
                                Driver.AbortConnect(Properties.Resources.err_SelftestFailed);
                                break;
                            }
                            else if (code == 1000)
                            {
                                Device.AuditMessage(AuditLevel.Information, Properties.Resources.msg_SelftestCompleted);
                            }

                            // Modes 1, 2, 5 and 8 are accepted, 9 and 101 abort, and any other
                            // mode passes silently.
                            int modecode = int.Parse(resp[3]);
                            if (modecode == 1 || modecode == 2 || modecode == 5 || // ready states 
                                modecode == 8)                               // not ready, but acceptable
                            {
                                break; // normal, don't do anything
                            }
                            else if (modecode == 9)
                            {  // local edit 
                                Driver.AbortConnect(Properties.Resources.err_LocalEdit);
                                break;
                            }
                            else if (modecode == 101)
                            {  // local run 
                                Driver.AbortConnect(Properties.Resources.err_LocalRun);
                                break;
                            }
                            break;

                        case "SELFTEST":
                            break;

                        case "GAS":
                            // SYSTEM GAS updates GasState and recalculates readiness, so gas off
                            // adds its not-ready cause at once.
                            m_prop_GasState.Update(int.Parse(resp[2]));
                            CalculateReady();
                            break;

                        case "HEAT":
                            switch (resp[2])
                            {
                                case "TEMP":
                                    // After creation this is the only place where the nominal
                                    // temperature changes, so a value sent by
                                    // On_SetTemperature_Nominal appears once the instrument
                                    // reports it back.
                                    m_prop_Temperature_Nominal.Update(int.Parse(resp[3]));
                                    CalculateReady();
                                    break;
                                case "DISPLAY":
                                    m_prop_Temperature.Update(ParseDouble(resp[3]));
                                    CalculateReady();
                                    break;
                                case "STATUS":
                                    int value = int.Parse(resp[3]);
                                    // Status 0 clears the measured temperature, so CalculateReady
                                    // does not compare a stale reading.
                                    if (value == 0)
                                    {
                                        // If the temperature isn't being read, then it also isn't valid.
                                        m_prop_Temperature.Update(null);
                                    }
                                    CalculateReady();
                                    break;
                                case "POWER":
                                    m_prop_TempCtrl.Update(int.Parse(resp[3]));
                                    CalculateReady();
                                    break;
                                default:
                                    throw (new FormatException());
                            } // switch
                            break;
                        // Same handling as HEAT, applied to the nebulizer properties.
                        case "NEB":
                            switch (resp[2])
                            {
                                case "TEMP":
                                    m_prop_Nebulizer_Temperature_Nominal.Update(int.Parse(resp[3]));
                                    CalculateReady();
                                    break;
                                case "DISPLAY":
                                    m_prop_Nebulizer_Temperature.Update(ParseDouble(resp[3]));
                                    CalculateReady();
                                    break;
                                case "STATUS":
                                    int value = int.Parse(resp[3]);
                                    if (value == 0)
                                    {
                                        // If the temperature isn't being read, then it also isn't valid.
                                        m_prop_Nebulizer_Temperature.Update(null);
                                    }
                                    CalculateReady();
                                    break;
                                case "POWER":
                                    m_prop_Nebulizer_TempCtrl.Update(int.Parse(resp[3]));
                                    CalculateReady();
                                    break;
                                default:
                                    throw (new FormatException());
                            } // switch
                            break;

                        case "CONTACT":
                            // Contact numbers in the reply are one-based and relays are
                            // zero-based: "SYSTEM,CONTACT,2,1" sets relay 1 to state 1. A null
                            // relay is skipped.
                            uint relayNumber = uint.Parse(resp[2]) - 1;
                            int newState = int.Parse(resp[3]);
                            if (Driver.Relay(relayNumber) != null)
                            {
                                Driver.Relay(relayNumber).State = newState;
                            }
                            break;

                        case "BOTTLE":
                            switch (resp[2])
                            {
                                case "STATUS":
                                    m_prop_wasteBottleStatus.Update(int.Parse(resp[3]));
                                    CalculateReady();
                                    break;
                                case "LEVEL":
                                    // The level field is parsed twice: once for the property and
                                    // CalculateReady, and once for the warning logic in
                                    // CheckWasteLevelAndWarn.
                                    m_prop_wasteLevel.Update(int.Parse(resp[3]));
                                    CalculateReady();
                                    CheckWasteLevelAndWarn(int.Parse(resp[3]));
                                    break;
                                default:
                                    throw (new FormatException());
                            } // switch
                            break;

                        case "FLOW":
                            if (Driver.Channel(0) != null)
                            {
                                // Stores the flow state from field 2 on channel 0;
                                // CheckDeviceReady warns when it is 0.
                                Driver.Channel(0).DetectorFlowState = int.Parse(resp[2]);
                            }
                            break;

                        case "ENGINE":
                            // "SYSTEM:ENGINE"
                            switch (resp[2])
                            {
                                case "UNITY":
                                    {
                                        // Only RESET and SET are accepted; any other value throws
                                        // FormatException. The message defaults to the
                                        // unexpected-reply text built from the raw reply. When
                                        // more than five fields arrive, fields 4, 5 and 6 are
                                        // parsed into the three factor properties and quoted in
                                        // the SET or RESET message instead.
                                        if (resp[3] == "RESET" || resp[3] == "SET")
                                        {
                                            string message = String.Format(CultureInfo.InvariantCulture,
                                            Properties.Resources.msg_ManufUnexpected, response);
                                            if (resp.Length > 5)
                                            {
                                                m_prop_manufGasPressureFactor.Update(ParseDouble(resp[4]));
                                                m_prop_manufGasFlowRatio.Update(ParseDouble(resp[5]));
                                                m_prop_manufGasTotalFlow.Update(ParseDouble(resp[6]));
                                                switch (resp[3])
                                                {
                                                    case "RESET":
                                                        message = String.Format(CultureInfo.InvariantCulture,
                                                        Properties.Resources.msg_ManufResetFactorsResponse,
                                                        resp[4],
                                                        resp[5],
                                                        resp[6]);
                                                        break;
                                                    case "SET":
                                                        message = String.Format(CultureInfo.InvariantCulture,
                                                        Properties.Resources.msg_ManufSetFactorsResponse,
                                                        resp[4],
                                                        resp[5],
                                                        resp[6]);
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            Device.AuditMessage(AuditLevel.Service, message);
                                        }
                                        else
                                        {
                                            throw (new FormatException());
                                        }
                                        CalculateReady();
                                        break;
                                    } // case UNITY
                                default:
                                    throw (new FormatException());
                            } // select ENGINE
                            break;
                        case "FILTER":
                        case "PM":
                            {
                                // FILTER and PM share this case and differ only in the message
                                // chosen by field 1. When more than five fields arrive, fields 3
                                // to 5 are quoted as received; otherwise the unexpected-reply text
                                // is audited.
                                switch (resp[2])
                                {
                                    case "DATE":
                                        string message = String.Format(CultureInfo.InvariantCulture,
                                            Properties.Resources.msg_ManufUnexpected, response);
                                        if (resp.Length > 5)
                                        {
                                            switch (resp[1])
                                            {
                                                case "FILTER":
                                                    message = String.Format(CultureInfo.InvariantCulture,
                                                    Properties.Resources.msg_ManufFilterDateSet,
                                                    resp[3],
                                                    resp[4],
                                                    resp[5]);
                                                    break;
                                                case "PM":
                                                    message = String.Format(CultureInfo.InvariantCulture,
                                                    Properties.Resources.msg_ManufPMDateSet,
                                                    resp[3],
                                                    resp[4],
                                                    resp[5]);
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        Device.AuditMessage(AuditLevel.Service, message);
                                        break;
                                    default:
                                        throw (new FormatException());
                                } // case DATE
                            } // discriminate SYSTEM:FILTER or SYSTEM:PM
                            break;

                        case "SAVE":
                            // SAVE,FACT is the only known item; it follows the date commands
                            // queued by On_SetPMDate and On_SetFilterDate.
                            switch (resp[2])
                            {
                                case "FACT":
                                    Device.AuditMessage(AuditLevel.Service, Properties.Resources.msg_ManufSaveFactors);
                                    break;
                                default:
                                    throw (new FormatException());
                            } // case SAVE
                            break;
                        default:
                            throw (new FormatException());
                    } // switch
                    break;

                case "CAD":  // "CAD" or "CAD:"
                    switch (resp[1])
                    {
                        case "RUN":
                            {
                                // On Ultra RS, run code 1 marks detector flow on for channel 0.
                                // Code 0, on any model, ends the data through the channel device's
                                // NoMoreData. Other codes change nothing.
                                int code = int.Parse(resp[2]);
                                if (Driver.Cfg.IsCoronaUltraRS() && (code == 1) && (Driver.Channel(0) != null))
                                {
                                    Driver.Channel(0).DetectorFlowState = code;
                                }
                                if ((code == 0) && (Driver.Channel(0) != null))
                                {
                                    Driver.Channel(0).Device.NoMoreData();
                                }
                            }
                            break;
                        case "AUTOZ": // ultra response
                            break;
                        case "DATA":
                            switch (resp[2])
                            {
                                case "SET":
                                    // done once, just after connection
                                    int value = int.Parse(resp[3]);
                                    // Any nonzero value means acquisition is on. The same value
                                    // then selects the rate: 1 to 6 map to 2, 5, 10, 20, 30 and 60
                                    // Hz, and any other code leaves Data_Collection_Rate
                                    // unchanged. Example: "CAD,DATA,SET,3" sets AcqState to 1 and
                                    // the rate to 10.
                                    if (0 != value)
                                    {
                                        m_prop_acqState.Update(1);
                                    }
                                    else
                                    {
                                        m_prop_acqState.Update(0);
                                    }
                                    CalculateReady();

                                    double? dcr = null;
                                    switch (int.Parse(resp[3]))
                                    {
                                        case 1:
                                            // Leading zeros are ordinary decimal digits in C#, so
                                            // 02 is 2.
                                            dcr = 02;
                                            break;
                                        case 2:
                                            dcr = 05;
                                            break;
                                        case 3:
                                            dcr = 10;
                                            break;
                                        case 4:
                                            dcr = 20;
                                            break;
                                        case 5:
                                            dcr = 30;
                                            break;
                                        case 6:
                                            dcr = 60;
                                            break;
                                    }
                                    if (dcr.HasValue)
                                    {
                                        // dcr is written only when one of the six codes matched.
                                        m_prop_DCR.Update(dcr);
                                    }
                                    break;

                                default: // normal data point streaming
                                    m_mostRecentDataTime = DateTime.Now; // indicate we received data
                                    // Every CAD DATA reply whose field 2 is not SET is a data
                                    // point, with a hex timestamp in field 2 and the value in
                                    // field 3. Refreshing m_mostRecentDataTime first keeps
                                    // CheckDataTimeout from aborting while points keep arriving.
                                    ParseCadDataStream(resp);
                                    break;
                            } // case DATA
                            break;

                        case "GAS": // ultra response
                            // CAD GAS updates GasState without recalculating readiness; the next
                            // CalculateReady call picks up the new value.
                            m_prop_GasState.Update(int.Parse(resp[2]));
                            break;
                        case "STATUS": // ultra response
                            // The ENABLE acknowledgement carries no status fields. Every other CAD
                            // STATUS reply is parsed like a fetched status.
                            if (resp[2] == "ENABLE")
                            {
                                break;
                            }
                            ParseCadAsyncStatus(resp);
                            break;
                        case "RANGE":
                            if (Driver.Channel(0) != null)
                            {
                                // RANGE, FILTER and OFFSET each carry one integer in field 2;
                                // DOWNLOAD carries all three, in fields 3 to 5.
                                Driver.Channel(0).GainRangeCad = int.Parse(resp[2]);
                            }
                            break;
                        case "FILTER":
                            if (Driver.Channel(0) != null)
                            {
                                Driver.Channel(0).FilterConstantCad = int.Parse(resp[2]);
                            }
                            break;
                        case "OFFSET":
                            if (Driver.Channel(0) != null)
                            {
                                Driver.Channel(0).Offset = int.Parse(resp[2]);
                            }
                            break;
                        case "DOWNLOAD":
                            if (Driver.Channel(0) != null)
                            {
                                Driver.Channel(0).GainRangeCad = int.Parse(resp[3]);
                                Driver.Channel(0).FilterConstantCad = int.Parse(resp[4]);
                                Driver.Channel(0).Offset = int.Parse(resp[5]);
                            }
                            break;
                        case "FETCH":
                            switch (resp[2])
                            {
                                case "STATUS": // response to Fetch mask 0x02_00_00_00
                                    // Other FETCH items are ignored without an exception, unlike
                                    // most unknown keywords.
                                    ParseCadFetchStatus(resp);
                                    break;
                                default:
                                    break;
                            } // case FETCH
                            break;
                        default:
                            throw (new FormatException());
                    } // case CAD
                    break;

                case "RAW":
                    switch (resp[1])
                    {
                        case "MANUAL":
                            switch (resp[2])
                            {
                                // Audits the sector-cleared message, formatted with field 3 when
                                // the reply has one. An ERASE reply audits the error-log message,
                                // and any other MANUAL item is ignored.
                                case "CLEAR_ERROR":
                                    if (resp.Length > 3)
                                    {
                                        Device.AuditMessage(AuditLevel.Service, String.Format(CultureInfo.InvariantCulture, Properties.Resources.msg_ManufServiceLogSectorClearedFormatted, resp[3]));
                                    }
                                    else
                                    {
                                        Device.AuditMessage(AuditLevel.Service, Properties.Resources.msg_ManufServiceLogSectorCleared);
                                    }
                                    break;
                                case "ERASE":
                                    Device.AuditMessage(AuditLevel.Service, Properties.Resources.msg_ManufErrorLogCleared);
                                    break;
                                default:
                                    break;
                            } // case MODE
                            break;
                        default:
                            throw (new FormatException());
                    } // select RAW
                    break;

                default:
                    throw (new FormatException());
            } // switch( cmd )

        } // void ParsePropertyUpdate( string response)

        /// <summary>
        /// Converts the hex timestamp to milliseconds, adds Driver.Comm.DemoOffsetMs, traces the
        /// result and stores the parsed value on channel 0. TimestampMs must see every point in
        /// arrival order, because it carries the previous timestamp and minute from one call to the
        /// next.
        /// </summary>
        void ParseCadDataStream(string[] resp)
        {
            int t = TimestampMs(resp[2]);
            t += Driver.Comm.DemoOffsetMs();
            string msg = String.Format(CultureInfo.CurrentCulture, 
                "CAD,DATA(timeStampMs)\t{0}", t);
            // Each point is written to the trace output, which costs one formatted string per
            // point.
            Trace.WriteLine(msg);
            double v = this.ParseDouble(resp[3]);

            if (Driver.Channel(0) != null)
            {
                // dispatch the data
                Driver.Channel(0).StorePoint(t, v);
            }
        }

        /// <summary>
        /// Parses with the invariant culture, so the decimal separator is always a period whatever
        /// the user's locale. The styles allow surrounding spaces, a leading sign, a decimal point,
        /// thousands separators and an exponent, so " -.5 " gives -0.5 and "1.2E3" gives 1200. Text
        /// such as a word throws FormatException, which reaches OnTextModeResponse.
        /// </summary>
        double ParseDouble(string resp)
        {
            // in case they didn't specify leading 0 before decimal
            double f = double.Parse(resp,
                NumberStyles.AllowLeadingWhite |
                NumberStyles.AllowTrailingWhite |
                NumberStyles.AllowLeadingSign |
                NumberStyles.AllowDecimalPoint |
                NumberStyles.AllowThousands |
                NumberStyles.AllowExponent,
                CultureInfo.InvariantCulture);
            return f;
        }

        /// <summary>
        /// Reads an eight-digit hex stamp, left-padded with zeros: two digits of hours, two of
        /// minutes and four of milliseconds, the last at most 0xFFFF, 65535. The device hour feeds
        /// only the backwards check. The returned value uses m_hours instead, which starts at 0 and
        /// grows by one each time the minute field goes down. Example: "0102ABCD" gives hour 1,
        /// minute 2 and 43981 ms, so v is 3763981, while the result with m_hours 0 is 163981.
        /// </summary>
        int TimestampMs(string response)
        {
            // Example: "1A2B" becomes "00001A2B", giving hours 0, minutes 0 and 6699 ms.
            response = response.PadLeft(8, '0');
            // convert to milliseconds
            string hh = response.Substring(0, 2);
            string mm = response.Substring(2, 2);
            string ms = response.Substring(4, 4);
            int h = int.Parse(hh, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int m = int.Parse(mm, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int s = int.Parse(ms, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int v = ((h * 60) + m) * 60 * 1000 + s;

            // Validation: detect time going backwards, is presumed sign of problem.
            if (m_previousTimestampMs != null && v < m_previousTimestampMs)
            {
                // This is only an audit; the value is still accepted and becomes the new
                // reference.
                string err = String.Format(CultureInfo.InvariantCulture, Properties.Resources.warn_timestamp, response, m_previousTimestampMs, v);
                Device.AuditMessage(AuditLevel.Service, err);
            }
            m_previousTimestampMs = v;


            // modulo reconstruction
            if (m_previousMinutes.HasValue && m < m_previousMinutes.Value)
            {
                m_hours++; // modulo wrapped, must be next hour
                // Example: a previous minute of 59 followed by minute 0 raises m_hours from 0 to
                // 1, so the result continues from 3600000 ms instead of starting again at 0.
                string warn = String.Format(CultureInfo.InvariantCulture, Properties.Resources.warn_minutewrap, response, m_previousMinutes.Value, m, m_hours);
                Device.AuditMessage(AuditLevel.Service, warn);
            }
            m_previousMinutes = m;

            int converted = ((m_hours * 60) + m) * 60 * 1000 + s;
            return converted;
        }

        /// <summary>
        /// The fetched and the unsolicited status replies share one layout and one parser.
        /// </summary>
        void ParseCadFetchStatus(string[] resp)
        {
            ParseStatusDataPart(resp);
        }

        void ParseCadAsyncStatus(string[] resp)
        {
            ParseStatusDataPart(resp);
        }

        /// <summary>
        /// Every status reply fills the input ports, gas state, pressure, total flow, flow ratio,
        /// corona voltage and current from fields 3 and 5 to 10. Only when exactly 22 fields arrive
        /// does it also fill trap voltage, both temperatures and their statuses, and channel 0's
        /// filter constant and gain range. Fields 4, 13 and 17 to 19 are not read. It ends with
        /// CalculateReady, so new gas and temperature values take effect at once.
        /// </summary>
        void ParseStatusDataPart(string[] resp)
        {
            // resp[1] is "FETCH"
            // resp[2] is "STATUS"
            // resp[3] is gas status
            // resp[4] is contact status
            // resp[5] is Gas/Standby/* status
            // resp[6] is gas pressure
            // resp[7] is total flow rate
            // resp[8] is gas flow ratio 
            // resp[9] pump voltage
            // resp[10] pump current
            // resp[11] trap voltage
            // resp[12] temperature

            // gas line
            byte gasInputStatus = byte.Parse(resp[3]);

            // Example: a field 3 of "5" sets bits 0 and 2, so input port 0 (no flow) and port 2
            // (over pressure) become true and port 1 false. byte.Parse throws for values above
            // 255.
            bool noFlow = (gasInputStatus & 0x01) == 0x01;
            Driver.InputPort(0).Update(noFlow); // gas input port

            bool spareInStatus = (gasInputStatus & 0x02) == 0x02;
            Driver.InputPort(1).Update(spareInStatus); // spare input port

            bool overPressure = (gasInputStatus & 0x04) == 0x04;
            Driver.InputPort(2).Update(overPressure);

            // Gas/Standby control line
            byte gasOutputStatus = byte.Parse(resp[5]);
            // Only bit 1 of field 5 is used: "2" or "3" turn GasState on, and "0" or "1" turn it
            // off.
            bool gasEnabled = (gasOutputStatus & 0x02) == 0x02;
            m_prop_GasState.Update(gasEnabled ? 1 : 0);

            // gas pressure
            double gasPressure = ParseDouble(resp[6]);
            m_prop_gasPressure.Update(gasPressure);

            // total flow
            double totalFlow = ParseDouble(resp[7]);
            m_prop_totalFlow.Update(totalFlow);

            // gas flow ratio
            double gfratio = ParseDouble(resp[8]);
            m_prop_gasFlowRatio.Update(gfratio);

            // pump voltage
            double pvolt = ParseDouble(resp[9]);
            // Fields 9 and 10 go to the properties published as CoronaVoltage and CoronaCurrent.
            m_prop_highVoltageAppliedVolts.Update(pvolt);

            // pump current
            double pcurr = ParseDouble(resp[10]);
            m_prop_highVoltageCurrent.Update(pcurr);

            // Exactly 22 fields are required; a shorter or longer reply leaves everything below at
            // its previous value.
            if (resp.Length == 22)
            {
                // trap voltage
                double tvolt = ParseDouble(resp[11]);
                m_prop_trapVoltage.Update(tvolt);

                // temperature
                double temp = this.ParseDouble(resp[12]);

                // DCR mode
                int dcrMode = int.Parse(resp[14]);
                // Field 14 goes to FilterConstantCad and field 15 to GainRangeCad, the same
                // channel settings that the CAD FILTER and RANGE replies write.
                if (Driver.Channel(0) != null)
                {
                    Driver.Channel(0).FilterConstantCad = dcrMode;
                }

                // range
                int range = int.Parse(resp[15]);
                if (Driver.Channel(0) != null)
                {
                    Driver.Channel(0).GainRangeCad = range;
                }
                
                int tempStatus = int.Parse(resp[16]);
                m_prop_Temperature_Status.Update(tempStatus);

                // The temperature in field 12 is parsed before the status is checked, so that
                // field must be numeric even when status 0 discards it.
                if (tempStatus == 0)
                {
                    m_prop_Temperature.Update(null); // If the temperature isn't being read it also isn't valid, so overwrite whatever we previously had
                }
                else
                {
                    m_prop_Temperature.Update(temp);
                }

                // nebulizer temperature
                double nebTemp = ParseDouble(resp[20]);
                
                int nebTempStatus = int.Parse(resp[21]);
                m_prop_Nebulizer_Temperature_Status.Update(nebTempStatus);

                if (nebTempStatus == 0)
                {
                    m_prop_Nebulizer_Temperature.Update(null); // If the temperature isn't being read it also isn't valid, so overwrite whatever we previously had
                }
                else
                {
                    m_prop_Nebulizer_Temperature.Update(nebTemp);
                }
                
            }

            CalculateReady();
        }

        /// <summary>
        /// Handles replies of the form ERROR,id,"text". The text is looked up as the resource
        /// errCode followed by the decimal id in the current resource culture, falling back to the
        /// quoted firmware text. The id then sets the audit level and decides whether the ID from
        /// Driver.Comm.LastID() is appended in brackets; the major codes also stop data and clear
        /// channel 0's flow state. An unknown id throws before anything is audited or stored, so
        /// LastErrorText and LastErrorCode keep their old values.
        /// </summary>
        void ParseError(string response, string propertyID)
        {
            string[] resp = response.Split(new char[] { ',' });
            int id = int.Parse(resp[1]);
            string m = resp[2].Trim(new char[] { '"' });
            // Example: id 210 looks up the resource errCode210.
            string errText = Properties.Resources.ResourceManager.GetString("errCode" + id.ToString(CultureInfo.InvariantCulture), Properties.Resources.Culture);
            if (null == errText)
            {
                errText = m; // Fallback to returning the English reportd by the firmware
            }

            // Abort is the default level, so codes 210, 215, 220 and 225, which set no level of
            // their own, are audited at Abort.
            AuditLevel level = AuditLevel.Abort;
            bool PrefixMessageWithID = false;
            switch (id)
            {
                // information
                case 0:
                // Codes 0 to 2 are the only ones audited at Error level.
                case 1:
                case 2:
                    level = AuditLevel.Error;
                    PrefixMessageWithID = true;
                    break;

                case 0xD2: // 210 GAS_OFF
                    PrefixMessageWithID = true;
                    break;

                // Corona plus only 
                case 0xD7: // 215 RESET_AUTOZ - CMDS_ERROR(215), "DET_FAIL_TO_ZERO"
                    PrefixMessageWithID = true;
                    break;
                // 220 and 225 are audited at Abort, without the command ID and without stopping
                // data.
                case 220: // SYS_NOT_READY
                case 225: // SYS_AUTOZ_INPROG
                    break;

                // major: stop data acquisition
                case 10002:   // logical mismatch, i.e. should be in remote state when it's not.
                case 29000: // Gas is off, turning it on now
                case 29001: // No flow: check plumbing and power
                case 29002: // Gas is off and cannot be enabled
                case 29003: // Trap heat is off and cannot be enabled
                case 29004: // Trap temp out of range
                case 29005: // Start up
                case 29006: // Pressure error
                case 29007: // Flow error
                case 29008: // Trap sensor open
                    // These codes end acquisition through Driver.NoMoreData and mark detector flow
                    // off, which CheckDeviceReady reports during a later Ultra RS ready check.
                    level = AuditLevel.Abort;
                    this.Driver.NoMoreData();
                    if (Driver.Channel(0) != null)
                    {
                        Driver.Channel(0).DetectorFlowState = 0;
                    }
                    break;

                default:
                    throw new FormatException(Properties.Resources.unknown_error_code);
            } // switch

            string m2;
            if (PrefixMessageWithID)
            {
                // Example: text T with the ID CAD:AUTOZ gives "T [CAD:AUTOZ]".
                m2 = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]",
                                                errText, propertyID);
            }
            else
            {
                m2 = string.Format(CultureInfo.CurrentCulture, "{0}",
                                                errText);
            }

            Device.AuditMessage(level, m2);

            // LastErrorText and LastErrorCode are set after the audit for every recognised code.
            ErrorText = errText;
            ErrorCode = id;

            // Even if we didn't get a 'finished' message, the device is clearly no longer autozeroing as it's reported a completion
            if (propertyID == "CAD:AUTOZ")
            {
                m_AutozeroInProgress = false;
            }

            // If we just reported "System not ready" then we should also be setting NotReadyCauses
            CalculateReady();
        } // void ParseError( string response, string propertyID )

        internal IDDK DDK { get { return m_ddk; } }
        internal IDevice Device { get { return m_dev; } }
        internal Driver Driver { get { return m_driver; } }
        /// <summary>
        /// Returns the stored demo file name, which On_DemoFileName stores unchanged.
        /// </summary>
        internal string DemoFileName { get { return m_prop_demoFileName.Value; } }

        /// <summary>
        /// Returns the rate that PreflightTracker computes as current for the given run context;
        /// the result is nullable.
        /// </summary>
        internal double? Preflight_DCR(IRunContext rc)
        {
            double? retv;
            var pft = new PreflightTracker(rc);
            retv = pft.CurrentValue(m_prop_DCR);
            return retv;
        }

        /// <summary>
        /// Casts the property value, which exists from Create onward because Create sets it to 10.
        /// </summary>
        internal double DCR { get { return (double)m_prop_DCR.Value; } }
        /// <summary>
        /// Returns an empty string both before the property is created and while no version reply
        /// has been parsed.
        /// </summary>
        internal string FirmwareVersionModule
        {
            get
            {
                if (null == m_prop_FirmwareVersion) return "";  // e.g. not registered yet
                if (null == m_prop_FirmwareVersion.Value) return "";
                return m_prop_FirmwareVersion.Value;
            }
        }

        /// <summary>
        /// Set and cleared inside On_Autozero; ParseError and Connect also clear it.
        /// </summary>
        internal bool AutozeroInProgress { get { return m_AutozeroInProgress; } }
        // set-only props
        string ErrorText { set { m_prop_LastErrorText.Update(value); } }
        /// <summary>
        /// ErrorCode and ErrorText are write-only and forward to the LastErrorCode and
        /// LastErrorText properties.
        /// </summary>
        internal int ErrorCode { set { m_prop_LastErrorCode.Update(value); } }

        /// <summary>
        /// Extracts the int from a set event and throws ArgumentException when the new value is
        /// null. Every handler that calls it is attached to an int property, which the as cast
        /// relies on.
        /// </summary>
        static int Int32FromIntEventArgs(SetPropertyEventArgs e)
        {
            SetIntPropertyEventArgs args = e as SetIntPropertyEventArgs;
            if (!args.NewValue.HasValue)
            {
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }
            return args.NewValue.Value;
        }

        /// <summary>
        /// The double counterpart, used by On_DCR and On_SetPowerFunction, both of which are
        /// attached to double properties.
        /// </summary>
        static double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
        {
            SetDoublePropertyEventArgs args = e as SetDoublePropertyEventArgs;
            if (!args.NewValue.HasValue)
            {
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }
            return (double)args.NewValue.Value;
        }

        /// <summary>
        /// Value 0 queues SYSTEM:GAS,0 and then CAD:RUN,0; value 1 queues CAD:GAS,1 and then
        /// CAD:RUN,1; other values queue nothing. The property is not updated here; the gas replies
        /// and status fields set it.
        /// </summary>
        void On_SetGasState(SetPropertyEventArgs e)
        {
            int binary = Int32FromIntEventArgs(e);
            switch (binary)
            {
                case 0:     // user turned gas off, need to tell all channels to turn off
                    TaskSend("SYSTEM:GAS", 0);
                    TaskSend("CAD:RUN", 0);
                    break;
                case 1:     // user turned gas on, need to tell properties to turn on
                    TaskSend("CAD:GAS", 1); // Turn properties on
                    TaskSend("CAD:RUN", 1); // Tell all channels to re-connect
                    break;
            }
        }

        /// <summary>
        /// While acquisition runs, the rate is left unchanged and a warning is audited. Otherwise
        /// the new rate is stored at once without sending anything to the instrument, and
        /// Driver.SetDcrIntervalProperties(false) recalculates the settings that depend on the
        /// rate.
        /// </summary>
        void On_DCR(SetPropertyEventArgs e)
        {
            if (Driver.IsAcqRunning())
            {
                Device.AuditMessage(AuditLevel.Warning,
                    Properties.Resources.warn_CannotChangeDCR);
                return;
            }

            m_prop_DCR.Update(DoubleFromDoubleEventArgs(e));
            // also affect peak peak width, if peak width is 'default'
            Driver.SetDcrIntervalProperties(false);
        }

        /// <summary>
        /// Queues the new nominal temperature. If the heater control is known to be off, it also
        /// queues HEAT,POWER,1, shows TempCtrl as 1 at once and logs it. An unknown (null) control
        /// state skips the power command.
        /// </summary>
        void On_SetTemperature_Nominal(SetPropertyEventArgs e)
        {
            int temperature = Int32FromIntEventArgs(e);
            TaskSend("SYSTEM:HEAT,TEMP", temperature);  // Set the temperature    

            // If we're changing the temperature, then the temperature controller should be on
            if (m_prop_TempCtrl.Value.HasValue)
            {
                if (m_prop_TempCtrl.Value.Value == 0)
                {
                    TaskSend("SYSTEM:HEAT,POWER", 1);     // Turn temperature controller on
                    m_prop_TempCtrl.Update(1);          // Display the new value
                    m_prop_TempCtrl.LogValue();
                }
            }
        }

        void On_SetTempCtrl(SetPropertyEventArgs e)
        {
            int newState = Int32FromIntEventArgs(e);
            TaskSend("SYSTEM:HEAT,POWER", newState);
        }

        /// <summary>
        /// WaitForTempReady is a driver-side setting: nothing is sent, and the CalculateReady call
        /// that follows already uses the new value.
        /// </summary>
        void On_SetWaitForTempReady(SetPropertyEventArgs e)
        {
            int waitForTempReady = Int32FromIntEventArgs(e);
            m_prop_WaitForTempReady.Update(waitForTempReady);
            CalculateReady();
        }

        /// <summary>
        /// True only when the property holds exactly 1; null counts as No.
        /// </summary>
        internal bool WaitForTempReady()
        {
            if (m_prop_WaitForTempReady.Value.HasValue)
            {
                if (m_prop_WaitForTempReady.Value.Value == 1)
                {
                return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The nebulizer counterpart of On_SetTemperature_Nominal, using the NEB commands.
        /// </summary>
        void On_SetNebulizer_Temperature_Nominal(SetPropertyEventArgs e)
        {
            int temperature = Int32FromIntEventArgs(e);
            TaskSend("SYSTEM:NEB,TEMP", temperature);  // Set the temperature    

            // If we're changing the temperature, then the temperature controller should be on
            if (m_prop_Nebulizer_TempCtrl.Value.HasValue)
            {
                if (m_prop_Nebulizer_TempCtrl.Value.Value == 0)
                {
                    TaskSend("SYSTEM:NEB,POWER", 1);     // Turn temperature controller on
                    m_prop_Nebulizer_TempCtrl.Update(1);          // Display the new value
                    m_prop_Nebulizer_TempCtrl.LogValue();
                }
            }
        }

        void On_SetNebulizer_TempCtrl(SetPropertyEventArgs e)
        {
            int newState = Int32FromIntEventArgs(e);
            TaskSend("SYSTEM:NEB,POWER", newState);
        }

        void On_SetNebulizer_WaitForTempReady(SetPropertyEventArgs e)
        {
            int waitForTempReady = Int32FromIntEventArgs(e);
            m_prop_Nebulizer_WaitForTempReady.Update(waitForTempReady);
            CalculateReady();
        }

        internal bool Nebulizer_WaitForTempReady()
        {
            if (m_prop_Nebulizer_WaitForTempReady.Value.HasValue)
            {
                if (m_prop_Nebulizer_WaitForTempReady.Value.Value == 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the text as given; the cast relies on the event coming from the string property.
        /// </summary>
        void On_DemoFileName(SetPropertyEventArgs e)
        {
            SetStringPropertyEventArgs args = e as SetStringPropertyEventArgs;
            m_prop_demoFileName.Update(args.NewValue); // validated already
        }

        /// <summary>
        /// Any value other than 1 counts as off. The request is applied at once through
        /// RestoreLastAcqOn. The AcqState property itself is set only by Connect and by CAD DATA
        /// SET replies.
        /// </summary>
        void On_AcqState(SetPropertyEventArgs e)
        {
            int newValue = Int32FromIntEventArgs(e);
            if (1 == newValue) // acq On, 
            {
                m_last_acqState = 1;
            }
            else // acq Off
            {
                m_last_acqState = 0;
            }
            RestoreLastAcqOn();
        }

        /// <summary>
        /// Starts or stops acquisition through the driver to match m_last_acqState.
        /// </summary>
        void RestoreLastAcqOn()
        {
            // see if operator want to turn on the daq module
            if (m_last_acqState == 1)
            {
                Driver.StartAcq();
            }
            else
            {
                Driver.StopAcq();
            }
        }

        /// The user wants to send a serial command string to the interface
        void On_CmdString(CommandEventArgs e)
        {
            // The String parameter is required, so a value is expected. It is sent with an empty
            // value through the string overload of TaskSend.
            IStringParameterValue str = e.ParameterValue(m_cmd_CmdString.FindParameter("String")) as IStringParameterValue;

            // Send to the interfacce.
            string strValue = str.Value;
            TaskSend(strValue, "");
        }

        /// <summary>
        /// Values outside 1 to 3 are ignored without a message. The number is sent as invariant
        /// text, for example 2.5 as "2.5", and the property changes only when the POWERFACTOR reply
        /// arrives.
        /// </summary>
        void On_SetPowerFunction(SetPropertyEventArgs args)
        {
            double newValue = DoubleFromDoubleEventArgs(args);
            if (newValue >= 1 && newValue <= 3)
            {
                TaskSend("SYSTEM:REMOTE,POWERFACTOR", newValue.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// A call made while the flag is set returns at once. Otherwise the flag is set,
        /// CalculateReady adds the autozero cause, CAD:AUTOZ is queued, and the flag is cleared and
        /// readiness recalculated. All of this happens before the command is sent, because TaskSend
        /// only enqueues.
        /// </summary>
        void On_Autozero(CommandEventArgs e)
        {
            if (m_AutozeroInProgress) return;

            m_AutozeroInProgress = true;
            // Hide autozero button during the autozero
            CalculateReady();

            TaskSend("CAD:AUTOZ");
            m_AutozeroInProgress = false;

            // Show autozero button again
            CalculateReady();
        }

        void On_UpdateWellness(CommandEventArgs args)
        {
            PollWellnessStatus();
        }

        /// <summary>
        /// Returns one flag per channel, sized for a single channel. An element is true when any
        /// program step is an AcqOn command owned by that channel's device.
        /// </summary>
        private bool[] PreflightHasAcqOn(PreflightEventArgs e)
        {
            bool[] yes = new bool[1]; // one per channel
            foreach (IProgramStep step in e.RunContext.ProgramSteps)
            {
                var cmdStep = step as ICommandStep;
                if (null != cmdStep && cmdStep.Command.Name == "AcqOn")
                {
                    for (uint uchl = 0; uchl < yes.GetLength(0); uchl++)
                    {
                        // Owner is compared with Equals against the channel's device, so AcqOn
                        // commands of other devices in the program are ignored.
                        if (Driver.Channel(uchl) != null && cmdStep.Command.Owner.Equals(Driver.Channel(uchl).Device))
                        {
                            yes[uchl] = true;
                        }
                    } // for each channel of device
                } // if command step for this device
            } // for each scheduled step
            return yes;
        }

        /// <summary>
        /// Only channel 0 is looked at.
        /// </summary>
        private bool PreflightHasAnyAcqOn(PreflightEventArgs e)
        {
            bool[] haeo = PreflightHasAcqOn(e);
            return haeo[0];
        }

        void On_PreflightToRun(PreflightEventArgs e) // see copy in LC_Channel 
        {
        }

        /// <summary>
        /// Runs the device and rate checks only when the program switches acquisition on for
        /// channel 0; programs without such a step pass with no message.
        /// </summary>
        void On_PreflightEnd(PreflightEventArgs e) // called for 'go-ready-check' also. 
        {
            bool acqOn = PreflightHasAnyAcqOn(e);
            if (acqOn)
            {
                CheckDeviceReady(e);
                CheckSingleMode(e);
            }
        } // void On_PreflightEnd( PreflightEventArgs e )

        /// <summary>
        /// Checks the waste bottle and nebulizer flow state during a ready check.
        /// </summary>
        /// <param name="e"></param>
        private void CheckDeviceReady(PreflightEventArgs e)
        {
            // Only ready checks on Ultra RS are inspected; ordinary preflights and other models
            // return without messages. Waste level 2 is audited at Error and the other levels at
            // Warning, and an unknown level throws FormatException out of this handler.
            if (e.RunContext.IsReadyCheck)
            {
                if (Driver.Cfg.IsCoronaUltraRS())
                {
                    //Is the bottle level sensor enabled?
                    if (m_prop_wasteBottleStatus.Value.HasValue)
                    {
                        int wasteBottleStatus = System.Convert.ToInt32(m_prop_wasteBottleStatus.Value);
                        if (wasteBottleStatus == 0) // monitor disabled
                        {
                            Device.AuditMessage(AuditLevel.Warning, Properties.Resources.warn_WasteCheckDisabled);  // warning
                        }
                        else
                        {
                            //waste level sensing is enabled
                            if (m_prop_wasteLevel.Value.HasValue)
                            {
                                int wasteLevel = System.Convert.ToInt32(m_prop_wasteLevel.Value);
                                switch (wasteLevel)
                                {
                                    case 0: // below half full
                                        break;
                                    case 1: // half to full
                                        Device.AuditMessage(AuditLevel.Warning, Properties.Resources.warn_CheckWasteLevel);   // warning
                                        break;
                                    case 2: // over full
                                        Device.AuditMessage(AuditLevel.Error, Properties.Resources.err_WasteLevelTooHigh);  // error
                                        break;
                                    case 3: // unable to determine level
                                        Device.AuditMessage(AuditLevel.Warning, Properties.Resources.warn_CannotDetermineWasteLevel);   // warning
                                        break;
                                    default:
                                        throw (new FormatException(Properties.Resources.err_UnknownWasteLevelCode));
                                } // switch
                            } // if we have a reading from the device
                        } // if the bottle level sensor is enabled
                    } // if we know whether the bottle level sensor is enabled

                    // If flow is off for the detector, warn it
                    if (Driver.Channel(0) != null && Driver.Channel(0).DetectorFlowState == 0)
                    {
                        // Warns when channel 0's last flow state is 0. The SYSTEM FLOW and CAD RUN
                        // replies and the major error codes set that state.
                        Device.AuditMessage(AuditLevel.Warning, Properties.Resources.warn_NebulizerFlowOff);
                    }
                } // Corona Ultra RS checks
            }
        }

        /// <summary>
        /// Tracks the data rate through the program steps. A ready check starts from the
        /// precondition value and other preflights start from null. The first AcqOn checks the
        /// current rate and tolerates null; after that, each rate assignment is checked as it is
        /// seen, while assignments before the first AcqOn only update the tracked value. An
        /// assignment with no value ends the check with a warning. Example: DCR=15 then AcqOn warns
        /// with the recommended rates; AcqOn then DCR=200 warns unless the model is Ultra RS.
        /// </summary>
        void CheckSingleMode(PreflightEventArgs e)
        {
            double? currentDCR = null;
            if (e.RunContext.IsReadyCheck)
            {
                var pft = new PreflightTracker(e.RunContext);
                // Only ready checks start from the precondition value; in other preflights the
                // rate before the first assignment is treated as unknown.
                currentDCR = pft.PreconditionValue(m_prop_DCR);
            }
            bool HaveSeenAcqOn = false;
            foreach (IProgramStep step in e.RunContext.ProgramSteps)
            {
                var cmdStep = step as ICommandStep;
                if (null != cmdStep && cmdStep.Command.Name == "AcqOn")
                {
                    if (!HaveSeenAcqOn) // to get initial value of DCR if not set mid-program 
                    {
                        CheckDCR(currentDCR, true /* tolerate null for first check */);
                    }
                    HaveSeenAcqOn = true;
                }
                var propertyStep = step as IPropertyAssignmentStep;
                if (null != propertyStep && propertyStep.Property == m_prop_DCR)
                {
                    IPropertyValue value = propertyStep.Value;
                    var dpv = value as IDoublePropertyValue;
                    if (!dpv.Value.HasValue)
                    {
                        Device.AuditMessage(AuditLevel.Warning,
                            Properties.Resources.Cannot_perform_ready_check);
                        return;
                    }
                    currentDCR = dpv.Value;
                    if (HaveSeenAcqOn)
                    {
                        CheckDCR(currentDCR, false);
                    }
                } // is set data rate
            } // for each step
        }

        // This method will run multiple times in any preflight check that contains an Acq On command, passing in the data rate or the run setup.
        // Once for each Set Data Rate command between the Acq On's
        void CheckDCR(Nullable<double> currentDCR, bool allowEmpty)
        {
            // With no value and allowEmpty false, a warning that the check cannot be performed is
            // audited.
            if (!currentDCR.HasValue && !allowEmpty)
            {
                Device.AuditMessage(AuditLevel.Warning,
                    Properties.Resources.Cannot_perform_ready_check);
                return;
            }

            // Accepts 2, 5, 10, 20, 30, 60 and 100 for every model and 200 only on Ultra RS;
            // anything else goes to Recommend. A null value that gets this far falls to the
            // default case, where Recommend stays silent because there is no value.
            switch (currentDCR)
            {
                case 2:
                case 5:
                case 10:
                case 20:
                case 30:
                case 60:
                case 100:
                    // ok
                    break;
                case 200:
                    // for Ultra RS only
                    if (Driver.Cfg.IsCoronaUltraRS())
                    {
                        // ok
                    }
                    else
                    {
                        Recommend(currentDCR);
                    }
                    break;
                default:
                    {
                        Recommend(currentDCR);
                        break;
                    }
            }
        }

        /// <summary>
        /// Generates a message explaining the recommended data rate, depending on whether
        /// the instrument is an Ultra or not.
        /// </summary>
        private void Recommend(Nullable<double> currentDCR)
        {
            // Chooses the recommendation text by model: Ultra RS first, then Ultra, then all
            // others.
            if (currentDCR.HasValue)
            {
                if (Driver.Cfg.IsCoronaUltraRS())
                {
                    Device.AuditMessage(AuditLevel.Warning,
                        Properties.Resources.recommended_DCRs_ultra_RS);
                }
                else if (Driver.Cfg.IsCoronaUltra())
                {
                   
                    Device.AuditMessage(AuditLevel.Warning,
                        Properties.Resources.recommended_DCRs_ultra);
                }
                else
                {
                    
                    Device.AuditMessage(AuditLevel.Warning,
                        Properties.Resources.recommended_DCRs);
                }
            }
        }

        /// <summary>
        /// Passes queued entries to Driver.Comm in FIFO order until the queue is empty. The entry's
        /// type picks the Send overload: no value, an int value or a string value. Entries of any
        /// other type are dropped. The null test runs on every pass because Disconnect or
        /// AbortConnect can set the queue field to null.
        /// </summary>
        internal void ProcessSendQueue()
        {
            // nullref protection
            // "If Connect aborted then there may not be a send queue"
            // the referenced comment indicates this isn't the only cause of a null reference, 
            // hence the extra null test below
            while (null != m_SendQueue && 0 < m_SendQueue.Count)
            {
                object o = m_SendQueue.Dequeue();
                var stask = o as SendTask_S;
                if (null != stask)
                {
                    Driver.Comm.Send(stask.ID);
                    continue;
                }

                var sitask = o as SendTask_SI;
                if (null != sitask)
                {
                    Driver.Comm.Send(sitask.ID, sitask.Value);
                    continue;
                }

                var sstask = o as SendTask_SS;
                if (null != sstask)
                {
                    Driver.Comm.Send(sstask.ID, sstask.Value);
                    continue;
                }

                // else forget it
            }
        }

        /// <summary>
        /// Audits once per rise in level: a warning on a rise from 0 to 1, and an Abort audit on a
        /// rise from 0 or 1 to 2. m_PrevWasteLevelValue never goes down here, so after the abort
        /// further readings do nothing until Connect resets it to 0. Example: readings 0, 1, 1, 2,
        /// 2 give one warning at the first 1 and one abort at the first 2; readings 0, 2 give only
        /// the abort.
        /// </summary>
        internal void CheckWasteLevelAndWarn(int newLevel)
        {
            // 0 = below half full, 1 = half to full, 2 = over full
            if (1 == newLevel && 0 == m_PrevWasteLevelValue)
            {
                Device.AuditMessage(AuditLevel.Warning, Properties.Resources.warn_ShouldEmptyWasteBottle);
                m_PrevWasteLevelValue = 1;
            }
            else if (newLevel == 2)
            {
                if ((0 == m_PrevWasteLevelValue) || (1 == m_PrevWasteLevelValue))
                {
                    Device.AuditMessage(AuditLevel.Abort, Properties.Resources.abort_WasteLevelTooHigh);
                    m_PrevWasteLevelValue = 2;
                }
            }
        }

        /// <summary>
        /// Rebuilds readiness from scratch on every call. Each failing check appends its resource
        /// text and clears ready; then the last two characters are removed and both NotReadyCauses
        /// and Ready are written. The checks cover autozero in progress, thermal organizer and
        /// nebulizer status and temperature (each only when its WaitForTempReady is on), a full
        /// waste bottle on Ultra RS with the monitor, and gas off.
        /// </summary>
        internal void CalculateReady()
        {
            StringBuilder notReadyCauses = new StringBuilder();
            bool ready = true;

            if (m_AutozeroInProgress)
            {
                notReadyCauses.Append(Properties.Resources.nrc1);
                ready = false;
            }

            if (Driver.Cfg.IsThermalOrganizerConfigured())
            {
                bool tempStatusFault = false;
                if (WaitForTempReady()) // Only check if the value is to be considered by the driver
                {
                    if (m_prop_Temperature_Status.Value.HasValue)
                    {
                        // A status outside 0 and 1 is an error status and skips the temperature
                        // comparison, so the same cause is not appended twice for one heater.
                        if ((m_prop_Temperature_Status.Value.Value < 0) || (m_prop_Temperature_Status.Value.Value > 1))
                        {
                            notReadyCauses.Append(Properties.Resources.nrc4);
                            ready = false;
                            tempStatusFault = true;
                        }
                    }
                }
                if (!tempStatusFault && WaitForTempReady()) // Only check if the value is to be considered by the driver
                {
                    if (m_prop_TempCtrl.Value.HasValue)
                    {
                        if (m_prop_TempCtrl.Value.Value == 1 &&   // only if the power is enabled
                            m_prop_Temperature.Value.HasValue &&
                            m_prop_Temperature_Nominal.Value.HasValue)
                        {
                            // Example: nominal 32 and measured 34.5 differ by 2.5, which is more
                            // than 2, so the instrument is not ready; 33.9 and 30.0 pass, since a
                            // difference of exactly 2 is still within range.
                            if (Math.Abs(m_prop_Temperature.Value.Value - m_prop_Temperature_Nominal.Value.Value) > 2) // Threshold is +-2C
                            {
                                notReadyCauses.Append(Properties.Resources.nrc4);
                                ready = false;
                            }
                        }
                    }
                }
            }

            if (Driver.Cfg.HasThermalNebulizer())
            {
                // The same two-stage check for the nebulizer, appending its own cause text.
                bool nebulizerStatusFault = false;
                if (Nebulizer_WaitForTempReady()) // Only check if the value is to be considered by the driver
                {
                    if (m_prop_Nebulizer_Temperature_Status.Value.HasValue)
                    {
                        if ((m_prop_Nebulizer_Temperature_Status.Value.Value < 0) || (m_prop_Nebulizer_Temperature_Status.Value.Value > 1))
                        {
                            notReadyCauses.Append(Properties.Resources.nrc5);
                            ready = false;
                            nebulizerStatusFault = true;
                        }
                    }
                }
                if (!nebulizerStatusFault && Nebulizer_WaitForTempReady()) // Only check if the value is to be considered by the driver
                {
                    if (m_prop_Nebulizer_TempCtrl.Value.HasValue)
                    {
                        if (m_prop_Nebulizer_TempCtrl.Value.Value == 1 &&   // only if the power is enabled
                            m_prop_Nebulizer_Temperature.Value.HasValue &&
                            m_prop_Nebulizer_Temperature_Nominal.Value.HasValue)
                        {
                            if (Math.Abs(m_prop_Nebulizer_Temperature.Value.Value - m_prop_Nebulizer_Temperature_Nominal.Value.Value) > 2) // Threshold is +-2C
                            {
                                notReadyCauses.Append(Properties.Resources.nrc5);
                                ready = false;
                            }
                        }
                    }
                }
            }

            if (Driver.Cfg.IsCoronaUltraRS() && Driver.Cfg.IsWasteLevelMonitorConfigured())
            {
                if (m_prop_wasteLevel.Value.HasValue)
                {
                    // Only level 2 blocks readiness; level 1 is left to the warnings from
                    // CheckWasteLevelAndWarn and CheckDeviceReady.
                    if (m_prop_wasteLevel.Value.Value == 2) {
                        notReadyCauses.Append(Properties.Resources.nrc6);
                        ready = false;
                    }
                }
            }

            if (m_prop_GasState.Value.HasValue)
            {
                // A null gas state, before any reply has arrived, does not block readiness.
                if (m_prop_GasState.Value.Value == 0)
                {
                    notReadyCauses.Append(Properties.Resources.nrc7);
                    ready = false;
                }
            }

            if (notReadyCauses.Length > 0)
            {
                // Example: two causes whose texts end in ", " leave the builder holding "X, Y, ",
                // which becomes "X, Y".
                notReadyCauses.Remove(notReadyCauses.Length - 2, 2); // remove extra trailing comma and space
            }
            m_prop_NotReadyCauses.Update(notReadyCauses.ToString());
            m_prop_ready.Update(ready?1:0);
        } // calculateReady()

        // non-command task send - query 
        internal void TaskSend(string id)
        {
            // Each TaskSend overload drops the command when no queue exists: before Connect, and
            // after Disconnect or AbortConnect.
            if (m_SendQueue != null)
            {
                m_SendQueue.Enqueue(new SendTask_S(id));
            }
        }

        // task send with an integer value
        internal void TaskSend(string id, int value)
        {
            if (m_SendQueue != null)
            {
                m_SendQueue.Enqueue(new SendTask_SI(id, value));
            }
        }

        // task send with a string value
        internal void TaskSend(string id, string value)
        {
            if (m_SendQueue != null)
            {
                m_SendQueue.Enqueue(new SendTask_SS(id, value));
            }
        }

        // Queued command without value
        class SendTask_S
        {
            /// <summary>
            /// The three task classes are read-only holders; ProcessSendQueue tells them apart by
            /// type to choose the Comm.Send overload.
            /// </summary>
            public SendTask_S(string id)
            {
                m_id = id;
            }
            public string ID
            {
                get
                {
                    return m_id;
                }
            }
            readonly string m_id;
        }

        // Queued command with an integer value
        class SendTask_SI
        {
            public SendTask_SI(string id, int value)
            {
                m_id = id;
                m_value = value;
            }
            public string ID
            {
                get
                {
                    return m_id;
                }
            }
            public int Value
            {
                get
                {
                    return m_value;
                }
            }
            readonly string m_id;
            readonly int m_value;
        }

        // Queued command with a string value
        class SendTask_SS
        {
            public SendTask_SS(string id, string value)
            {
                m_id = id;
                m_value = value;
            }
            public string ID
            {
                get
                {
                    return m_id;
                }
            }
            public string Value
            {
                get
                {
                    return m_value;
                }
            }
            readonly string m_id;
            readonly string m_value;
        }

        IDDK m_ddk;
        IDevice m_dev;
        readonly Driver m_driver;
        /// <summary>
        /// Null outside a session; TaskSend and ProcessSendQueue test it before use.
        /// </summary>
        Queue m_SendQueue;
        /// <summary>
        /// Set by Disconnect and cleared by Connect; DoPoll returns at once while it is set.
        /// </summary>
        bool m_isDisconnecting;
        IStringProperty m_prop_modelNo;
        IStringProperty m_prop_demoFileName;
        IIntProperty m_prop_acqState;
        /// <summary>
        /// Time of the last CAD data point, of the last timeout abort, or of the last
        /// CheckDataTimeout call made while no acquisition ran.
        /// </summary>
        DateTime m_mostRecentDataTime;
        /// <summary>
        /// The last acquisition request from the AcqState property: 1 for on, 0 for off.
        /// </summary>
        int m_last_acqState;
        ICommand m_cmd_CmdString;
        IIntProperty m_prop_ready;
        ICommand m_cmd_Autozero;
        /// <summary>
        /// While set, CalculateReady adds the autozero cause and On_Autozero returns without
        /// queuing.
        /// </summary>
        bool m_AutozeroInProgress;
        IStringProperty m_prop_LastErrorText;
        IIntProperty m_prop_LastErrorCode;
        IStringProperty m_prop_FirmwareVersion;
        IStringProperty m_prop_SerialNumber;
        IIntProperty m_prop_GasState;
        IDoubleProperty m_prop_gasPressure;
        IDoubleProperty m_prop_totalFlow;
        IDoubleProperty m_prop_gasFlowRatio;
        IDoubleProperty m_prop_highVoltageAppliedVolts;
        IDoubleProperty m_prop_highVoltageCurrent;
        IDoubleProperty m_prop_trapVoltage;
        IIntProperty m_prop_wasteBottleStatus;
        IIntProperty m_prop_wasteLevel;
        IDoubleProperty m_prop_powerFunction;
        ICommand m_cmd_UpdateWellness;
        /// <summary>
        /// Counts the DoPoll calls that pass the disconnect test; Connect does not reset it.
        /// </summary>
        int m_WellnessCheckCounter;
        /// <summary>
        /// The highest waste level already acted on by CheckWasteLevelAndWarn in this session.
        /// </summary>
        int m_PrevWasteLevelValue;
        IDoubleProperty m_prop_manufGasPressureFactor;
        IDoubleProperty m_prop_manufGasFlowRatio;
        IDoubleProperty m_prop_manufGasTotalFlow;
        ICommand m_cmd_ResetFactors;
        ICommand m_cmd_SetFactors;
        ICommand m_cmd_ResetSvcLog;
        ICommand m_cmd_ClearErrorLog;
        ICommand m_cmd_SetFilterDate;
        ICommand m_cmd_SetPMDate;
        IDoubleProperty m_prop_DCR;
        IDoubleProperty m_prop_Temperature;
        IIntProperty m_prop_Temperature_Nominal;
        IIntProperty m_prop_TempCtrl;
        IIntProperty m_prop_WaitForTempReady;
        IIntProperty m_prop_Temperature_Status;
        IDoubleProperty m_prop_Nebulizer_Temperature;
        IIntProperty m_prop_Nebulizer_Temperature_Nominal;
        IIntProperty m_prop_Nebulizer_TempCtrl;
        IIntProperty m_prop_Nebulizer_WaitForTempReady;
        IIntProperty m_prop_Nebulizer_Temperature_Status;
        IStringProperty m_prop_NotReadyCauses;

        /// <summary>
        /// Device timestamp of the previous data point in milliseconds, used for the backwards
        /// check; null until the first point.
        /// </summary>
        internal Nullable<int> m_previousTimestampMs = null;
        /// <summary>
        /// Minute field of the previous point; a smaller new minute counts as the start of a new
        /// hour.
        /// </summary>
        internal Nullable<int> m_previousMinutes = null;
        /// <summary>
        /// Hours counted by minute wraps since the object was created. Neither Connect nor
        /// Disconnect resets any of these three timestamp fields.
        /// </summary>
        internal int m_hours = 0;

    }
}
