/*
 * Drives one detector instrument over a comma-separated text protocol. Create builds the device's
 * properties and commands. Connect creates a synchronized send queue and queues the start-up
 * queries, and DoPoll keeps queuing status queries at a rate set by Driver.PollIntervalMs.
 * Property setters and commands turn user changes into TaskSend items, which ProcessSendQueue
 * later passes to Driver.Comm in first-in, first-out order. Each device reply enters through
 * OnTextModeResponse and goes either to ParseError or to ParsePropertyUpdate, which update
 * properties, channel and relay state, and the trend channels. Most state changes end in
 * CalculateReady, which rebuilds Ready and NotReadyCauses; Disconnect and AbortConnect drop the
 * queue, so later TaskSend calls are ignored.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Common;
using Mivotor.CoronaVeo.Properties;

namespace Mivotor.CoronaVeo
{
  internal class Corona_Main
  {
    /// <summary>
    /// These audit levels are plain integers cast to AuditLevel. They are assigned to individual
    /// items and passed to AuditMessage, so each group of items logs at one fixed level. ParseError
    /// uses CommandErrorAuditLevel for the command and shutdown error codes it lists.
    /// </summary>
    private const AuditLevel AuditLevelF0 = (AuditLevel)(-16);
    private const AuditLevel AuditLevelE0 = (AuditLevel)(-32);
    private const AuditLevel AuditLevelD0 = (AuditLevel)(-48);
    private const AuditLevel AuditLevelC0 = (AuditLevel)(-64);
    private const AuditLevel CommandErrorAuditLevel = (AuditLevel)2;

    /// <summary>
    /// Holds the date part of the instrument clock, set from a CLOCK reply. FILTER,DATE and PM,DATE
    /// replies are compared with it. Until a CLOCK reply arrives it holds DateTime.MinValue, so no
    /// reported date counts as earlier and both due flags are set to 0.
    /// </summary>
    DateTime m_systemClock;

    IDDK m_ddk;

    IDevice m_dev;

    private readonly Driver m_driver;

    /// <summary>
    /// The queue is created by Connect and set to null by Disconnect and AbortConnect. While it is
    /// null, every TaskSend call is dropped without notice and ProcessSendQueue does nothing.
    /// </summary>
    private Queue m_SendQueue;
    /// <summary>
    /// Either flag makes DoPoll return without queuing anything. Disconnect sets the first flag,
    /// the IsDownloading setter controls the second, and Connect clears both.
    /// </summary>
    private bool m_isDisconnecting;
    private bool m_isDownloading;
    private IStringProperty m_prop_modelNo;
    private IStringProperty m_prop_demoFileName;
    private IIntProperty m_prop_acqState;
    /// <summary>
    /// Local time of the last CAD data line. CheckDataTimeout compares it with the current time to
    /// detect a stalled acquisition. It also refreshes the value whenever no acquisition runs, so a
    /// new run starts with a full two-minute window.
    /// </summary>
    private DateTime m_mostRecentDataTime;
    /// <summary>
    /// Last AcqState requested through the property setter. RestoreLastAcqOn starts acquisition
    /// when it is 1 and stops it for any other value.
    /// </summary>
    private int m_last_acqState;

    ICommand m_cmd_CmdString;

    private IIntProperty m_prop_ready;

    ICommand m_cmd_Autozero;
    /// <summary>
    /// CalculateReady reports not-ready while this flag is set, and On_Autozero ignores a new
    /// request while it is set. ParseError clears it when an error reply names CAD:AUTOZ, and
    /// Connect clears it at the start of each session.
    /// </summary>
    bool m_AutozeroInProgress;
    IStringProperty m_prop_LastErrorText;
    IIntProperty m_prop_LastErrorCode;
    private IStringProperty m_prop_FirmwareVersion;
    private IStringProperty m_prop_SerialNumber;
    private IStringProperty m_prop_NebulizerSerialNumber;
    private IStringProperty m_prop_LogicBoardSerialNumber;
    private IStringProperty m_prop_LogicBoardRevision;
    private IStringProperty m_prop_CadSerialNumber;
    private IStringProperty m_prop_CadRevision;
    private IStringProperty m_prop_EngineSerialNumber;
    private IStringProperty m_prop_SpraySerialNumber;
    private IStringProperty m_prop_Serial1Number;
    private IStringProperty m_prop_Serial2Number;
    private IIntProperty m_prop_GasState;
    private IDoubleProperty m_prop_gasPressure;
    private IDoubleProperty m_prop_totalFlow;
    private IDoubleProperty m_prop_gasFlowRatio;
    private IDoubleProperty m_prop_chargerVoltage;
    private IDoubleProperty m_prop_chargerCurrent;
    private IDoubleProperty m_prop_trapVoltage;
    private IIntProperty m_prop_trapPower;
    private IIntProperty m_prop_electrometerScale;

    private ICommand m_cmd_UpdateWellness;
    /// <summary>
    /// Incremented on each poll that gets past the disconnect and download guards. In quick-poll
    /// mode only every third count triggers the reduced set of status queries.
    /// </summary>
    private int m_WellnessCheckCounter;

    private IDoubleProperty m_prop_gasRegPressure;
    private IDoubleProperty m_prop_gasRegPressure_Nominal;
    private IIntProperty m_prop_gasRegMode;
    private IDoubleProperty m_prop_gasRegMicroLcFactor;
    private IDoubleProperty m_prop_ElectrometerPowerFunctionRatio;
    private IDoubleProperty m_prop_SignalCalibration;
    private IIntProperty m_prop_drainPumpSpeed;
    private IIntProperty m_prop_drainPump;
    private IIntProperty m_prop_floodStatus;
    private IIntProperty m_prop_leakStatus;
    private IIntProperty m_prop_Alarm;

    private IDoubleProperty m_prop_UnityFactors_PressureHardFactor;
    private IDoubleProperty m_prop_manufGasPressureFactor;
    private IDoubleProperty m_prop_manufGasFlowRatio;
    private IDoubleProperty m_prop_manufGasTotalFlow;
    private ICommand m_cmd_CopyBackup;
    private ICommand m_cmd_ResetFactors;
    private ICommand m_cmd_SetFactors;
    private ICommand m_cmd_ResetSvcLog;
    private ICommand m_cmd_ClearErrorLog;
    private ICommand m_cmd_SetFilterDate;
    private ICommand m_cmd_SetPMDate;
    private ICommand m_cmd_SetClock;
    private IDoubleProperty m_prop_DCR;
    private IDoubleProperty m_prop_Evaporator_Temperature;
    private IIntProperty m_prop_Evaporator_Temperature_Nominal;
    private IIntProperty m_prop_Evaporator_TempCtrl;
    private IIntProperty m_prop_Evaporator_WaitForTempReady;
    private IDoubleProperty m_prop_Evaporator_WaitForTempReadyDelta;
    private IIntProperty m_prop_Evaporator_Temperature_Status;
    private IIntProperty m_prop_Evaporator_Heat_Gain;
    private IIntProperty m_prop_Evaporator_Heat_Dampening;
    private IIntProperty m_prop_Evaporator_Heat_OnTime;

    private IDoubleProperty m_prop_Engine_Temperature;
    private IIntProperty m_prop_Engine_Temperature_Nominal;
    private IIntProperty m_prop_Engine_TempCtrl;
    private IIntProperty m_prop_Engine_WaitForTempReady;
    private IDoubleProperty m_prop_Engine_WaitForTempReadyDelta;
    private IIntProperty m_prop_Engine_Temperature_Status;
    private IIntProperty m_prop_Engine_Heat_Gain;
    private IIntProperty m_prop_Engine_Heat_Dampening;
    private IIntProperty m_prop_Engine_Heat_OnTime;

    private IDoubleProperty m_prop_Electrometer_Temperature;

    private IDoubleProperty m_prop_Autozero_Offset;

    private IIntProperty m_prop_flowRatioState;
    private IIntProperty m_prop_filterChangeDue;
    private IIntProperty m_prop_preventiveMaintenanceDue;
    private IStringProperty m_prop_NotReadyCauses;

    /// <summary>
    /// Only stores the owning driver. Nothing else is usable until Create has built the device and
    /// its items.
    /// </summary>
    public Corona_Main(Driver driver)
    {
      m_driver = driver;
    }

    /// <summary>
    /// Must run before Connect. It creates the device, hooks its broadcast and batch-preflight
    /// events, fixes the model number from the configuration and then builds each group of
    /// properties and commands. The builders only create and wire items. Handlers reached later,
    /// such as CalculateReady and OnBatchPreflightEnd, read many of these fields, so all the
    /// builders must have run before any reply or event arrives.
    /// </summary>
    public void Create(IDDK ddk, string deviceName)
    {
      m_ddk = ddk;
      m_dev = DDK.CreateDevice(deviceName, Resources.hidCAD);

      m_dev.OnBroadcast += new BroadcastEventHandler(m_dev_OnBroadcast);
      m_dev.OnBatchPreflightEnd += new BatchPreflightEventHandler(m_dev_OnBatchPreflightEnd);

      //////////////////
      // Model number //
      //////////////////

      var modeltype = DDK.CreateString(16);
      m_prop_modelNo = Device.CreateStandardProperty(StandardPropertyID.ModelNo, modeltype);
      // The model number is fixed here from the configuration. The VERSION reply later aborts the
      // connection if the instrument's model code does not match the configured model.
      if (Driver.Cfg.IsCoronaVeoRS())
      {
        m_prop_modelNo.Update("Corona Veo RS");
      }
      else
      {
        m_prop_modelNo.Update("Corona Veo SD");
      }

      CreateAutozeroItems();
      CreateControlItems();
      CreateDataProcessingItems();
      CreateInfoItems();
      CreateEvaporatorTemperatureItems();
      CreateEngineTemperatureItems();
      CreateServiceLevelItems();
      CreateManufServiceLevelItems();
    }
    /// <summary>
    /// At the end of a batch preflight, repeats the filter and maintenance warnings while the flags
    /// derived from the last FILTER,DATE and PM,DATE replies are 1. A flag with no value is
    /// skipped.
    /// </summary>
    private void m_dev_OnBatchPreflightEnd(BatchPreflightEventArgs args)
    {
      if (m_prop_filterChangeDue.Value.HasValue)
      {
        if (m_prop_filterChangeDue.Value.Value == 1)
        {
          Device.AuditMessage(AuditLevel.Warning, Resources.warn_FilterChangeDue);
        }
      }
      if (m_prop_preventiveMaintenanceDue.Value.HasValue)
      {
        if (m_prop_preventiveMaintenanceDue.Value.Value == 1)
        {
          Device.AuditMessage(AuditLevel.Warning, Resources.warn_PreventiveMaintenanceDue);
        }
      }
    }
    /// <summary>
    /// Switches the poll interval. It is 333 ms while all devices connect, which DoPoll recognises
    /// as quick-poll mode. It returns to 2000 ms at the end of connecting, on initialize, on an
    /// inject and when the scheduler starts; other broadcasts leave the interval unchanged.
    /// </summary>
    private void m_dev_OnBroadcast(BroadcastEventArgs args)
    {
      switch (args.Broadcast)
      {
        case Broadcast.StartConnectAllDevices:
          {
            Driver.PollIntervalMs = 333;            // Faster poll while connecting

            break;
          }

        case Broadcast.EndConnectAllDevices:
          {
            Driver.PollIntervalMs = 2000;           // Back to normal

            break;
          }

        case Broadcast.Initialize:
          {
            if (m_prop_Engine_Temperature.Value.HasValue)
            {
              double temperature = m_prop_Engine_Temperature.Value.Value;
              // Warns when the last reported engine temperature lies outside 35 to 45 inclusive.
              // For example, 34.9 or 45.1 warns and 40 does not. With no reported value, no check
              // is made.
              if (temperature < 35 || temperature > 45)
              {        // allow for slight variations
                Device.AuditMessage(AuditLevel.Warning, Resources.warn_engine_temperature);
              }
            }

            Driver.PollIntervalMs = 2000;	        // we are only using the Event Priority feature of this technique, so set the poll rate back to default
            break;
          }

        case Broadcast.InjectEvent:
          {
            Driver.PollIntervalMs = 2000;	    // see above comment
            break;
          }

        case Broadcast.StartScheduler:
          {
            Driver.PollIntervalMs = 2000;
            break;
          }

        default:
          {
            break;
          }
      }
    }

    private void CreateAutozeroItems()
    {
      m_cmd_Autozero = Device.CreateCommand("Autozero", Resources.hidAutozero);
      m_cmd_Autozero.OnCommand += new CommandEventHandler(On_Autozero);
      m_cmd_Autozero.ImmediateNotReady = true;
    }
    /// <summary>
    /// Builds status and setup items used by both configurations. FlowRatioState starts at Normal;
    /// ParseError codes 29002 and 29003 move it to Low or High, and a CAD RUN 1 reply moves it
    /// back. The filter and maintenance due flags start at No until date replies are compared with
    /// the device clock. CalculateReady is the only writer of NotReadyCauses, and DemoFileName
    /// stores whatever value is set so the DemoFileName accessor can return it.
    /// </summary>
    private void CreateControlItems()
    {
      ITypeInt flowRatioStateType = DDK.CreateInt(-1, 1);
      flowRatioStateType.AddNamedValue("Low", -1);
      flowRatioStateType.AddNamedValue("Normal", 0);
      flowRatioStateType.AddNamedValue("High", 1);
      m_prop_flowRatioState = Device.CreateProperty(
          "FlowRatioState", Resources.hid_FlowRatioState, flowRatioStateType);
      m_prop_flowRatioState.Update(0);

      ITypeInt filterChangeDueType = DDK.CreateInt(0, 1);
      filterChangeDueType.AddNamedValue("No", 0);
      filterChangeDueType.AddNamedValue("Yes", 1);
      m_prop_filterChangeDue = Device.CreateProperty(
          "FilterChangeDue", Resources.hid_FilterChangeDue, filterChangeDueType);
      m_prop_filterChangeDue.Update(0);

      ITypeInt preventiveMaintenanceDueType = DDK.CreateInt(0, 1);
      preventiveMaintenanceDueType.AddNamedValue("No", 0);
      preventiveMaintenanceDueType.AddNamedValue("Yes", 1);
      m_prop_preventiveMaintenanceDue = Device.CreateProperty(
          "PreventiveMaintenanceDue", Resources.hid_PreventiveMaintenanceDue, preventiveMaintenanceDueType);
      m_prop_preventiveMaintenanceDue.Update(0);

      ITypeString notReadyCausesType = DDK.CreateString(257);
      m_prop_NotReadyCauses = Device.CreateProperty(
          "NotReadyCauses", Resources.hidNotReadyCauses, notReadyCausesType);
      m_prop_NotReadyCauses.AuditLevel = AuditLevelF0;

      ITypeString demoFileNameType = DDK.CreateString(129);
      m_prop_demoFileName = Device.CreateProperty(
          "DemoFileName", Resources.demo_file_name, demoFileNameType);
      m_prop_demoFileName.AuditLevel = AuditLevelD0;
      m_prop_demoFileName.OnSetProperty += new SetPropertyEventHandler(On_DemoFileName);
    }
    /// <summary>
    /// Builds the service-level items. Setting AcqState starts or stops acquisition through
    /// On_AcqState, and CmdString sends a free-text command with a required string parameter. The
    /// gas regulator items are hidden from the symbol table on the SD configuration, where Connect
    /// also skips their queries. The handlers of these items repeat the range of their type before
    /// queuing anything, so an out-of-range value sends nothing.
    /// </summary>
    private void CreateServiceLevelItems()
    {
      ITypeInt acqStateType = DDK.CreateInt(0, 1);
      acqStateType.AddNamedValue("Off", 0);
      acqStateType.AddNamedValue("On", 1);
      m_prop_acqState = Device.CreateProperty("AcqState", Resources.hidAcqState, acqStateType);
      m_prop_acqState.AuditLevel = AuditLevelC0;
      m_prop_acqState.OnSetProperty += new SetPropertyEventHandler(On_AcqState);

      m_cmd_CmdString = Device.CreateCommand("CmdString", Resources.hidCmdString);
      m_cmd_CmdString.OnCommand += new CommandEventHandler(On_CmdString);
      m_cmd_CmdString.AuditLevel = AuditLevelC0;

      ITypeString stringIfaceType = DDK.CreateString(256);
      IParameter parameterString =
          m_cmd_CmdString.AddParameter("String", Resources.hidString, stringIfaceType);
      parameterString.Required = true;

      // Measured regulator pressure, range -10 to 85 psi, starting at 0. GAS_REG,DISPLAY replies
      // refresh it, and both poll modes request those replies.
      ITypeDouble gasPressureType = DDK.CreateDouble(-10.0D, 85.0D, 1);
      gasPressureType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Psi);
      m_prop_gasRegPressure = Device.CreateProperty("GasRegPressure", Resources.hidGasRegPressure, gasPressureType);
      m_prop_gasRegPressure.AuditLevel = AuditLevelF0;
      m_prop_gasRegPressure.Update(0.0D);
      m_prop_gasRegPressure.ExcludeFromSymbolTable = Driver.Cfg.IsCoronaVeoSD();

      //GasPressureNominal
      ITypeDouble gasPressureNominalType = DDK.CreateDouble(55.0D, 65.0D, 1);
      gasPressureNominalType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Psi);
      // The nominal pressure is limited to 55 to 65 psi and starts at 60. A GAS_REG,PRESSURE reply
      // overwrites it with the instrument's own setting.
      m_prop_gasRegPressure_Nominal = Device.CreateProperty("GasRegPressureNominal", Resources.hidGasRegPressureNominal, gasPressureNominalType);
      m_prop_gasRegPressure_Nominal.AuditLevel = AuditLevelF0;
      m_prop_gasRegPressure_Nominal.Update(60.0D);
      m_prop_gasRegPressure_Nominal.OnSetProperty += new SetPropertyEventHandler(On_SetGasRegPressure_Nominal);
      m_prop_gasRegPressure_Nominal.ExcludeFromSymbolTable = Driver.Cfg.IsCoronaVeoSD();

      // Mode 0 (Analytical) and mode 1 (MicroLC) are sent unchanged as the DUAL_FLOW,MODE
      // argument. A MODE reply writes the reported number straight back.
      ITypeInt gasRegModeType = DDK.CreateInt(0, 1);
      gasRegModeType.AddNamedValue("Analytical", 0);
      gasRegModeType.AddNamedValue("MicroLC", 1);
      m_prop_gasRegMode = Device.CreateProperty("GasRegMode", Resources.hidGasRegMode, gasRegModeType);
      m_prop_gasRegMode.OnSetProperty += new SetPropertyEventHandler(On_SetGasRegMode);
      m_prop_gasRegMode.Update(0);
      m_prop_gasRegMode.ExcludeFromSymbolTable = Driver.Cfg.IsCoronaVeoSD();

      // The MicroLC factor is kept as a fraction from 0.5 to 1.0, while the instrument uses a
      // whole percentage. For example, 0.75 is sent as 75, and a reply of 75 is stored as 0.75.
      ITypeDouble gasRegMicroLcFactorType = DDK.CreateDouble(0.5D, 1.0D, 2);
      m_prop_gasRegMicroLcFactor = Device.CreateProperty(
          "GasRegMicroLcFactor", Resources.hidGasRegMicroLcFactor, gasRegMicroLcFactorType);
      m_prop_gasRegMicroLcFactor.AuditLevel = AuditLevelC0;
      m_prop_gasRegMicroLcFactor.Update(0.75D);
      m_prop_gasRegMicroLcFactor.OnSetProperty += new SetPropertyEventHandler(On_SetGasRegMicroLcFactor);
      m_prop_gasRegMicroLcFactor.ExcludeFromSymbolTable = Driver.Cfg.IsCoronaVeoSD();

      // This ratio has no set handler. It changes only through POWERFACTOR_RATIO replies.
      ITypeDouble electrometerPowerFunctionRatioType = DDK.CreateDouble(1.0D, 2.0D, 2);
      m_prop_ElectrometerPowerFunctionRatio = Device.CreateProperty(
          "ElectrometerPowerFunctionRatio", Resources.hidElectrometerPowerFunctionRatio, electrometerPowerFunctionRatioType);
      m_prop_ElectrometerPowerFunctionRatio.AuditLevel = AuditLevelC0;
      m_prop_ElectrometerPowerFunctionRatio.Update(1.50D);

      // A change to this value is sent and then saved with SYSTEM:SAVE,FACT by
      // On_SetSignalCalibration. A SIG_CAL,FACTOR reply overwrites the local value.
      ITypeDouble signalCalibrationType = DDK.CreateDouble(0.5D, 1.5D, 3);
      m_prop_SignalCalibration = Device.CreateProperty("SignalCalibration", Resources.hidSignalCalibration, signalCalibrationType);
      m_prop_SignalCalibration.AuditLevel = AuditLevelC0;
      m_prop_SignalCalibration.Update(1.0D);
      m_prop_SignalCalibration.OnSetProperty += new SetPropertyEventHandler(On_SetSignalCalibration);

      ITypeInt drainPumpSpeedType = DDK.CreateInt(0, 1);
      drainPumpSpeedType.AddNamedValue("1Hz", 0);
      drainPumpSpeedType.AddNamedValue("2Hz", 1);
      m_prop_drainPumpSpeed = Device.CreateProperty("DrainPumpSpeed", Resources.hidDrainPumpSpeed, drainPumpSpeedType);
      m_prop_drainPumpSpeed.OnSetProperty += new SetPropertyEventHandler(On_SetDrainPumpSpeed);
      m_prop_drainPumpSpeed.AuditLevel = AuditLevelC0;
      m_prop_drainPumpSpeed.Update(0);

      // DrainPump starts On. Its preflight handler only warns when a program would set it to 0,
      // and its set handler queues DRAIN_PUMP,STATUS. Status replies, bit 3 of the status word and
      // a detected flood all update it again.
      ITypeInt drainPumpType = DDK.CreateInt(0, 1);
      drainPumpType.AddNamedValue("Off", 0);
      drainPumpType.AddNamedValue("On", 1);
      m_prop_drainPump = Device.CreateProperty("DrainPump", Resources.hidDrainPump, drainPumpType);
      m_prop_drainPump.OnPreflightSetProperty += new SetPropertyEventHandler(On_PreflightSetDrainPump);
      m_prop_drainPump.OnSetProperty += new SetPropertyEventHandler(On_SetDrainPump);
      m_prop_drainPump.Update(1);

      // Flood and leak status both start Dry, so the first Flooded or Leaking report counts as a
      // transition and produces a warning.
      ITypeInt floodStatusType = DDK.CreateInt(0, 1);
      floodStatusType.AddNamedValue("Dry", 0);
      floodStatusType.AddNamedValue("Flooded", 1);
      m_prop_floodStatus = Device.CreateProperty("FloodStatus", Resources.hidFloodStatus, floodStatusType);
      m_prop_floodStatus.Update(0);

      ITypeInt leakStatusType = DDK.CreateInt(0, 1);
      leakStatusType.AddNamedValue("Dry", 0);
      leakStatusType.AddNamedValue("Leaking", 1);
      m_prop_leakStatus = Device.CreateProperty("LeakStatus", Resources.hidLeakStatus, leakStatusType);
      m_prop_leakStatus.Update(0);

      // Alarms is the inverse of the instrument's ALARM,SKIP flag. Enabled (1) is sent as SKIP 0
      // and Disabled (0) as SKIP 1, and replies are inverted the same way.
      ITypeInt alarmType = DDK.CreateInt(0, 1);
      alarmType.AddNamedValue("Disabled", 0);
      alarmType.AddNamedValue("Enabled", 1);
      m_prop_Alarm = Device.CreateProperty("Alarms", Resources.hidAlarm, alarmType);
      m_prop_Alarm.OnSetProperty += new SetPropertyEventHandler(On_SetAlarm);
      m_prop_Alarm.AuditLevel = AuditLevelC0;
    }
    /// <summary>
    /// Builds the manufacturing items. The three Manuf factor properties are read-only, start at 0
    /// and are filled only from ENGINE,UNITY,SET or RESET replies that carry all three values. The
    /// pressure hard factor comes from ENGINE,UNITY,GET. Each command only queues a fixed sequence,
    /// and ParsePropertyUpdate logs the matching replies as audit messages.
    /// </summary>
    private void CreateManufServiceLevelItems()
    {
      ITypeDouble unityFactorsPressureHardFactorType = DDK.CreateDouble(-9999.0D, 9999.0D, 3);
      m_prop_UnityFactors_PressureHardFactor = Device.CreateProperty("UnityFactorsPressureHardFactor", Resources.hidUnityFactorsPressureHardFactor, unityFactorsPressureHardFactorType);
      m_prop_UnityFactors_PressureHardFactor.AuditLevel = AuditLevelC0;

      ITypeDouble manufGasPressureFactorType = DDK.CreateDouble(-9999.0D, 9999.0D, 3);
      m_prop_manufGasPressureFactor = Device.CreateProperty("ManufGasPressureFactor", Resources.hidManufGasPressureFactor, manufGasPressureFactorType);
      m_prop_manufGasPressureFactor.AuditLevel = AuditLevelC0;
      m_prop_manufGasPressureFactor.Writeable = false;
      m_prop_manufGasPressureFactor.Update(0.0D);

      ITypeDouble manufGasFlowRatioType = DDK.CreateDouble(-9999.0D, 9999.0D, 3);
      m_prop_manufGasFlowRatio = Device.CreateProperty("ManufGasFlowRatio", Resources.hidManufGasFlowRatio, manufGasFlowRatioType);
      m_prop_manufGasFlowRatio.AuditLevel = AuditLevelC0;
      m_prop_manufGasFlowRatio.Writeable = false;
      m_prop_manufGasFlowRatio.Update(0.0D);

      ITypeDouble manufGasTotalFlowType = DDK.CreateDouble(-9999.0D, 9999.0D, 3);
      m_prop_manufGasTotalFlow = Device.CreateProperty("ManufGasTotalFlow", Resources.hidManufGasTotalFlow, manufGasTotalFlowType);
      m_prop_manufGasTotalFlow.AuditLevel = AuditLevelC0;
      m_prop_manufGasTotalFlow.Writeable = false;
      m_prop_manufGasTotalFlow.Update(0.0D);

      m_cmd_CopyBackup = Device.CreateCommand("CopyBackup", Resources.hidCopyBackup);
      m_cmd_CopyBackup.OnCommand += new CommandEventHandler(On_CopyBackup);
      m_cmd_CopyBackup.AuditLevel = AuditLevelC0;

      m_cmd_ResetFactors = Device.CreateCommand("ManufResetFactors", Resources.hidManufResetFactors);
      m_cmd_ResetFactors.OnCommand += new CommandEventHandler(On_ResetFactors);
      m_cmd_ResetFactors.AuditLevel = AuditLevelC0;

      m_cmd_SetFactors = Device.CreateCommand("ManufSetFactors", Resources.hidManufSetFactors);
      m_cmd_SetFactors.OnCommand += new CommandEventHandler(On_SetFactors);
      m_cmd_SetFactors.AuditLevel = AuditLevelC0;

      m_cmd_ResetSvcLog = Device.CreateCommand("ManufResetSvcLog", Resources.hidManufResetSvcLog);
      m_cmd_ResetSvcLog.OnCommand += new CommandEventHandler(On_ResetSvcLog);
      m_cmd_ResetSvcLog.AuditLevel = AuditLevelC0;

      m_cmd_ClearErrorLog = Device.CreateCommand("ManufClearErrorLog", Resources.hidManufClearErrorLog);
      m_cmd_ClearErrorLog.OnCommand += new CommandEventHandler(On_ClearErrorLog);
      m_cmd_ClearErrorLog.AuditLevel = AuditLevelC0;

      m_cmd_SetFilterDate = Device.CreateCommand("ManufSetFilterDate", Resources.hidManufSetFilterData);
      m_cmd_SetFilterDate.OnCommand += new CommandEventHandler(On_SetFilterDate);
      m_cmd_SetFilterDate.AuditLevel = AuditLevelD0;

      m_cmd_SetPMDate = Device.CreateCommand("ManufSetPMDate", Resources.hidManufSetPMDate);
      m_cmd_SetPMDate.OnCommand += new CommandEventHandler(On_SetPMDate);
      m_cmd_SetPMDate.AuditLevel = AuditLevelD0;

      m_cmd_SetClock = Device.CreateCommand("ManufSetClock", Resources.hidManufSetClock);
      m_cmd_SetClock.OnCommand += new CommandEventHandler(On_SetClock);
      m_cmd_SetClock.AuditLevel = AuditLevelC0;
    }
    /// <summary>
    /// Sends the host's local date and time in the order month, day, year, hour, minute, second.
    /// Each part is formatted with the invariant culture, so the host locale cannot change the
    /// digits. All six parts come from one DateTime.Now value, so they cannot fall on two sides of
    /// a second boundary.
    /// </summary>
    private void On_SetClock(CommandEventArgs args)
    {
      DateTime systemTimeNow = DateTime.Now;
      int month = systemTimeNow.Month;
      int day = systemTimeNow.Day;
      int year = systemTimeNow.Year;
      int hour = systemTimeNow.Hour;
      int min = systemTimeNow.Minute;
      int sec = systemTimeNow.Second;

      TaskSend("SYSTEM:CLOCK," +
          month.ToString(CultureInfo.InvariantCulture) + "," +
          day.ToString(CultureInfo.InvariantCulture) + "," +
          year.ToString(CultureInfo.InvariantCulture) + "," +
          hour.ToString(CultureInfo.InvariantCulture) + "," +
          min.ToString(CultureInfo.InvariantCulture) + "," +
          sec.ToString(CultureInfo.InvariantCulture));
    }
    /// <summary>
    /// Queues the maintenance date as month, day and year, taken from the local date twelve months
    /// ahead, then queues SYSTEM:SAVE,FACT. AddMonths clamps the day to the length of the target
    /// month, so a day past that month's end becomes its last day.
    /// </summary>
    private void On_SetPMDate(CommandEventArgs args)
    {
      DateTime systemTimeNow = DateTime.Now;
      DateTime oneYearFromNow = systemTimeNow.AddMonths(12);
      int month = oneYearFromNow.Month;
      int day = oneYearFromNow.Day;
      int year = oneYearFromNow.Year;

      if (month > 12)
      {
        month -= 12;
        year++;
      }

      TaskSend("SYSTEM:PM,DATE," +
          month.ToString(CultureInfo.InvariantCulture) + "," +
          day.ToString(CultureInfo.InvariantCulture) + "," +
          year.ToString(CultureInfo.InvariantCulture));

      TaskSend("SYSTEM:SAVE,FACT");
    }
    /// <summary>
    /// Queues the filter date in the same format as the maintenance date, also twelve months after
    /// the local date, followed by SYSTEM:SAVE,FACT.
    /// </summary>
    private void On_SetFilterDate(CommandEventArgs args)
    {
      DateTime systemTimeNow = DateTime.Now;
      DateTime sixMonthsFromNow = systemTimeNow.AddMonths(12);
      int month = sixMonthsFromNow.Month;
      int day = sixMonthsFromNow.Day;
      int year = sixMonthsFromNow.Year;

      if (month > 12)
      {
        month -= 12;
        year++;
      }

      TaskSend("SYSTEM:FILTER,DATE," +
          month.ToString(CultureInfo.InvariantCulture) + "," +
          day.ToString(CultureInfo.InvariantCulture) + "," +
          year.ToString(CultureInfo.InvariantCulture));

      TaskSend("SYSTEM:SAVE,FACT");
    }
    /// <summary>
    /// The manual clear is wrapped between SYSTEM:REMOTE,RAW,1 and SYSTEM:REMOTE,RAW,0, and the
    /// queue keeps that order. The replies to both raw-mode switches and to the RAW,MANUAL command
    /// are logged as audit messages.
    /// </summary>
    private void On_ClearErrorLog(CommandEventArgs args)
    {
      TaskSend("SYSTEM:REMOTE,RAW,1");
      TaskSend("RAW:MANUAL,CLEAR_ERROR\n");
      TaskSend("SYSTEM:REMOTE,RAW,0");
    }
    /// <summary>
    /// Erases sectors 60 through 70 inclusive, which is eleven ERASE_S commands, inside the same
    /// raw-mode wrapper as On_ClearErrorLog. Each command ends with a newline.
    /// </summary>
    private void On_ResetSvcLog(CommandEventArgs args)
    {
      TaskSend("SYSTEM:REMOTE,RAW,1");
      for (UInt32 i = 60; i < 71; ++i)
      {
        TaskSend("RAW:MANUAL,ERASE_S," +
            i.ToString(CultureInfo.InvariantCulture) + "\n");
      }
      TaskSend("SYSTEM:REMOTE,RAW,0");
    }
    /// <summary>
    /// The reply to SET or RESET carries three values. The ENGINE,UNITY branch of
    /// ParsePropertyUpdate stores them in the Manuf properties and logs them.
    /// </summary>
    private void On_SetFactors(CommandEventArgs args)
    {
      TaskSend("SYSTEM:ENGINE,UNITY,SET");
    }
    private void On_ResetFactors(CommandEventArgs args)
    {
      TaskSend("SYSTEM:ENGINE,UNITY,RESET");
    }
    private void On_CopyBackup(CommandEventArgs args)
    {
      TaskSend("SYSTEM:EEPROM,COPYBACKUP");
    }

    /// <summary>
    /// Hooks the preflight events and builds the data collection rate. SD allows rates from 2 to
    /// 100 and RS adds 200; CheckDCR checks runs against the same lists. The rate starts at 10.
    /// </summary>
    private void CreateDataProcessingItems()
    {
      Device.OnPreflightEnd += new PreflightEventHandler(On_PreflightEnd);
      Device.OnTransferPreflightToRun += new PreflightEventHandler(On_PreflightToRun);

      ITypeDouble dcrType;
      double[] dcrLegalValues;

      if (Driver.Cfg.IsCoronaVeoSD())
      {
        dcrType = DDK.CreateDouble(2, 100, 0);
        dcrLegalValues = new double[] { 2, 5, 10, 20, 25, 50, 100 };
      }
      else
      {
        dcrType = DDK.CreateDouble(2, 200, 0);
        dcrLegalValues = new double[] { 2, 5, 10, 20, 25, 50, 100, 200 };
      }

      dcrType.LegalValues = dcrLegalValues;
      for (int i = 0; i < dcrLegalValues.Length; ++i)
      {
        dcrType.AddNamedValue("", (double)dcrLegalValues.GetValue(i));
      }
      dcrType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Ms);

      m_prop_DCR = Device.CreateProperty("Data_Collection_Rate", Resources.hidData_Collection_Rate, dcrType);
      m_prop_DCR.Update(10);
      m_prop_DCR.AuditLevel = AuditLevelE0;	    // by test only (don't allow save) until after FUT	
      // On_DCR refuses changes while acquisition runs. CAD DATA,SET replies can still overwrite
      // the value through Update.
      m_prop_DCR.OnSetProperty += new SetPropertyEventHandler(On_DCR);
    }

    /// <summary>
    /// Builds identity and live-status items. Ready starts at 1 and CalculateReady recalculates it,
    /// and the standard serial number mirrors the CAD serial number from LOGIC replies. Setting the
    /// nebulizer, CAD or spray serial number rewrites all eight logic numbers on the instrument,
    /// while the engine serial is sent alone. Gas pressure, the flows, the voltages, the charger
    /// current, the electrometer temperature and the autozero offset have no set handler and change
    /// only through replies.
    /// </summary>
    private void CreateInfoItems()
    {
      ITypeInt readyType = DDK.CreateInt(0, 1);
      readyType.AddNamedValue("NotReady", 0);
      readyType.AddNamedValue("Ready", 1);
      m_prop_ready = Device.CreateStandardProperty(StandardPropertyID.Ready, readyType);
      m_prop_ready.Update(1);

      ITypeString firmwareVersionType = DDK.CreateString(9);
      m_prop_FirmwareVersion = Device.CreateProperty(
          "FirmwareVersion", Resources.hidFirmwareVersion, firmwareVersionType);
      m_prop_FirmwareVersion.AuditLevel = AuditLevelD0;

      ITypeString serialIfaceType = DDK.CreateString(17);
      m_prop_SerialNumber = Device.CreateStandardProperty(StandardPropertyID.SerialNo, serialIfaceType);
      m_prop_SerialNumber.AuditLevel = AuditLevelE0;

      ITypeString nebulizerSerialNumberType = DDK.CreateString(17);
      m_prop_NebulizerSerialNumber = Device.CreateProperty("NebulizerSerialNo", Resources.hidNebulizerSerialNumber, nebulizerSerialNumberType);
      m_prop_NebulizerSerialNumber.AuditLevel = AuditLevelD0;
      m_prop_NebulizerSerialNumber.OnSetProperty += new SetPropertyEventHandler(m_prop_NebulizerSerialNumber_OnSetProperty);

      ITypeString logicBoardSerialNumberType = DDK.CreateString(17);
      m_prop_LogicBoardSerialNumber = Device.CreateProperty("LogicBoardSerialNo", Resources.hidLogicBoardSerialNumber, logicBoardSerialNumberType);
      m_prop_LogicBoardSerialNumber.AuditLevel = AuditLevelD0;

      ITypeString logicBoardRevisionType = DDK.CreateString(17);
      m_prop_LogicBoardRevision = Device.CreateProperty("LogicBoardRevision", Resources.hidLogicBoardRevision, logicBoardRevisionType);
      m_prop_LogicBoardRevision.AuditLevel = AuditLevelC0;

      ITypeString cadSerialNumberType = DDK.CreateString(17);
      m_prop_CadSerialNumber = Device.CreateProperty("CadSerialNumber", Resources.hidCadSerialNumber, cadSerialNumberType);
      m_prop_CadSerialNumber.AuditLevel = AuditLevelC0;
      m_prop_CadSerialNumber.OnSetProperty += new SetPropertyEventHandler(m_prop_CadSerialNumber_OnSetProperty);

      ITypeString cadRevisionType = DDK.CreateString(17);
      m_prop_CadRevision = Device.CreateProperty("CadRevision", Resources.hidCadRevision, cadRevisionType);
      m_prop_CadRevision.AuditLevel = AuditLevelC0;

      ITypeString engineSerialNumberType = DDK.CreateString(17);
      m_prop_EngineSerialNumber = Device.CreateProperty("EngineSerialNumber", Resources.hidEngineSerialNumber, engineSerialNumberType);
      m_prop_EngineSerialNumber.AuditLevel = AuditLevelC0;
      m_prop_EngineSerialNumber.OnSetProperty += new SetPropertyEventHandler(m_prop_EngineSerialNumber_OnSetProperty);

      ITypeString spraySerialNumberType = DDK.CreateString(17);
      m_prop_SpraySerialNumber = Device.CreateProperty("SpraySerialNumber", Resources.hidSpraySerialNumber, spraySerialNumberType);
      m_prop_SpraySerialNumber.AuditLevel = AuditLevelC0;
      m_prop_SpraySerialNumber.OnSetProperty += new SetPropertyEventHandler(m_prop_SpraySerialNumber_OnSetProperty);

      // Serial1 and Serial2 share one string type object.
      ITypeString serial12NumberType = DDK.CreateString(17);
      m_prop_Serial1Number = Device.CreateProperty("Serial1Number", Resources.hidSerial1Number, serial12NumberType);
      m_prop_Serial2Number = Device.CreateProperty("Serial2Number", Resources.hidSerial2Number, serial12NumberType);
      m_prop_Serial1Number.AuditLevel = AuditLevelC0;
      m_prop_Serial2Number.AuditLevel = AuditLevelC0;

      ITypeInt gasStateType = DDK.CreateInt(0, 1);
      gasStateType.AddNamedValue("Off", 0);
      gasStateType.AddNamedValue("On", 1);

      m_prop_GasState = Device.CreateProperty("GasState", Resources.hidGasState, gasStateType);
      m_prop_GasState.OnSetProperty += new SetPropertyEventHandler(On_SetGasState);

      ITypeDouble gasPressureType = DDK.CreateDouble(0.0D, 1.0D, 1);
      gasPressureType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Psi);
      m_prop_gasPressure = Device.CreateProperty("GasPressure", Resources.hidGasPressure, gasPressureType);
      m_prop_gasPressure.AuditLevel = AuditLevelF0;

      ITypeDouble totalFlowType = DDK.CreateDouble(-1.0D, 1.0D, 2);
      m_prop_totalFlow = Device.CreateProperty("TotalFlow", Resources.hidTotalFlow, totalFlowType);
      m_prop_totalFlow.AuditLevel = AuditLevelC0;

      ITypeDouble gasFlowRatioType = DDK.CreateDouble(-1.0D, 1.0D, 2);
      m_prop_gasFlowRatio = Device.CreateProperty("GasFlowRatio", Resources.hidGasFlowRatio, gasFlowRatioType);
      m_prop_gasFlowRatio.AuditLevel = AuditLevelF0;

      ITypeDouble chargerVoltageType = DDK.CreateDouble(-1.0D, 1.0D, 2);
      chargerVoltageType.Unit = "kV";
      m_prop_chargerVoltage = Device.CreateProperty("ChargerVoltage", Resources.hidChargerVoltage, chargerVoltageType);
      m_prop_chargerVoltage.AuditLevel = AuditLevelC0;

      ITypeDouble chargerCurrentType = DDK.CreateDouble(-1.0D, 1.0D, 2);
      chargerCurrentType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.MicroAmp);
      m_prop_chargerCurrent = Device.CreateProperty("ChargerCurrent", Resources.hidChargerCurrent, chargerCurrentType);
      m_prop_chargerCurrent.AuditLevel = AuditLevelC0;

      ITypeDouble trapVoltageType = DDK.CreateDouble(-1.0D, 1.0D, 2);
      trapVoltageType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Volt);
      m_prop_trapVoltage = Device.CreateProperty("TrapVoltage", Resources.hidTrapVoltage, trapVoltageType);
      m_prop_trapVoltage.AuditLevel = AuditLevelC0;

      ITypeInt trapPowerType = DDK.CreateInt(0, 1);
      trapPowerType.AddNamedValue("Off", 0);
      trapPowerType.AddNamedValue("On", 1);
      m_prop_trapPower = Device.CreateProperty(
          "TrapPower", Resources.hidTrapPower, trapPowerType);
      m_prop_trapPower.AuditLevel = AuditLevelC0;
      m_prop_trapPower.OnSetProperty += new SetPropertyEventHandler(m_prop_trapPower_OnSetProperty);

      ITypeString lastErrorTextType = DDK.CreateString(256);
      m_prop_LastErrorText = Device.CreateProperty(
          "LastErrorText", Resources.hidLastErrorText, lastErrorTextType);
      m_prop_LastErrorText.AuditLevel = AuditLevelC0;

      ITypeInt lastErrorCodeType = DDK.CreateInt(0, 255);
      m_prop_LastErrorCode = Device.CreateProperty(
          "LastErrorCode", Resources.hidLastErrorCode, lastErrorCodeType);
      m_prop_LastErrorCode.AuditLevel = AuditLevelC0;

      // The scale runs from 500000 to 5000000 and starts at 500000. On_SetElectrometerScale sends
      // it as REMOTE,ELECTROFACTOR, and an ELECTROFACTOR reply writes it back.
      ITypeInt electrometerScaleType = DDK.CreateInt(500000, 5000000);
      m_prop_electrometerScale = Device.CreateProperty("ElectrometerScale", Resources.hidElectrometerScale, electrometerScaleType);
      m_prop_electrometerScale.OnSetProperty += new SetPropertyEventHandler(On_SetElectrometerScale);
      m_prop_electrometerScale.Update(500000);
      m_prop_electrometerScale.AuditLevel = AuditLevelC0;
      m_prop_electrometerScale.ImmediateNotReady = true;

      ITypeDouble electrometerTempType = DDK.CreateDouble(10.0D, 110.0D, 1);
      electrometerTempType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.DegC);
      m_prop_Electrometer_Temperature = Device.CreateProperty("ElectrometerTemperature", Resources.hidTemperature, electrometerTempType);
      m_prop_Electrometer_Temperature.AuditLevel = AuditLevelD0;
      m_prop_Electrometer_Temperature.Update(10.0);

      // The offset is stored in picoamperes. ParseStatusDataPart multiplies the reported value by
      // 1.0E+12 before storing it.
      ITypeDouble autozeroOffsetType = DDK.CreateDouble(-1.0D, 1.0D, 6);
      autozeroOffsetType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Pico_Ampere);
      m_prop_Autozero_Offset = Device.CreateProperty("AutozeroOffset", Resources.hidAutozeroOffset, autozeroOffsetType);
      m_prop_Autozero_Offset.AuditLevel = AuditLevelC0;

      m_cmd_UpdateWellness = Device.CreateCommand("UpdateWellness", Resources.hidUpdateWellness);
      m_cmd_UpdateWellness.OnCommand += new CommandEventHandler(On_UpdateWellness);
      m_cmd_UpdateWellness.ImmediateNotReady = true;
      m_cmd_UpdateWellness.AuditLevel = AuditLevelC0;
    }

    /// <summary>
    /// Rewrites all eight logic numbers with a new spray serial number. The other seven are read
    /// from their properties before anything is queued; then LOGIC,RESET and LOGIC,NUMBERS are
    /// queued in that order. The field order matches what the LOGIC reply parser reads as items 3
    /// to 10: logic board serial, logic board revision, CAD serial, CAD revision, nebulizer serial,
    /// spray serial, serial 1, serial 2. An empty or null new value is sent as --none--.
    /// </summary>
    void m_prop_SpraySerialNumber_OnSetProperty(SetPropertyEventArgs args)
    {
      string logicBoardSerialNumber = m_prop_LogicBoardSerialNumber.Value;
      string logicBoardRevision = m_prop_LogicBoardRevision.Value;
      string cadSerialNumber = m_prop_CadSerialNumber.Value;
      string cadRevision = m_prop_CadRevision.Value;
      string nebulizerSerialNumber = m_prop_NebulizerSerialNumber.Value;
      string serial1Number = m_prop_Serial1Number.Value;
      string serial2Number = m_prop_Serial2Number.Value;

      TaskSend("SYSTEM:LOGIC,RESET");

      SetStringPropertyEventArgs stringArgs = args as SetStringPropertyEventArgs;
      string spraySerialNumber = (string.IsNullOrEmpty(stringArgs.NewValue) ? "--none--" : stringArgs.NewValue);

      TaskSend("SYSTEM:LOGIC,NUMBERS",
          logicBoardSerialNumber
          + ","
          + logicBoardRevision
          + ","
          + cadSerialNumber
          + ","
          + cadRevision
          + ","
          + nebulizerSerialNumber
          + ","
          + spraySerialNumber
          + ","
          + serial1Number
          + ","
          + serial2Number);
    }
    /// <summary>
    /// Queues the new trap power with the int overload. NewValue.Value throws
    /// InvalidOperationException if the setter carries no value.
    /// </summary>
    void m_prop_trapPower_OnSetProperty(SetPropertyEventArgs args)
    {
      SetIntPropertyEventArgs intArgs = args as SetIntPropertyEventArgs;
      TaskSend("SYSTEM:TRAP,POWER", intArgs.NewValue.Value);
    }
    /// <summary>
    /// Performs the same rewrite as the spray handler. The nebulizer serial comes from the new
    /// value, with empty sent as --none--, and the spray serial comes from its property.
    /// </summary>
    void m_prop_NebulizerSerialNumber_OnSetProperty(SetPropertyEventArgs args)
    {
      string logicBoardSerialNumber = m_prop_LogicBoardSerialNumber.Value;
      string logicBoardRevision = m_prop_LogicBoardRevision.Value;
      string cadSerialNumber = m_prop_CadSerialNumber.Value;
      string cadRevision = m_prop_CadRevision.Value;
      string spraySerialNumber = m_prop_SpraySerialNumber.Value;
      string serial1Number = m_prop_Serial1Number.Value;
      string serial2Number = m_prop_Serial2Number.Value;

      TaskSend("SYSTEM:LOGIC,RESET");

      SetStringPropertyEventArgs stringArgs = args as SetStringPropertyEventArgs;
      string nebulizerSerialNumber = (string.IsNullOrEmpty(stringArgs.NewValue) ? "--none--" : stringArgs.NewValue);

      TaskSend("SYSTEM:LOGIC,NUMBERS",
          logicBoardSerialNumber
          + ","
          + logicBoardRevision
          + ","
          + cadSerialNumber
          + ","
          + cadRevision
          + ","
          + nebulizerSerialNumber
          + ","
          + spraySerialNumber
          + ","
          + serial1Number
          + ","
          + serial2Number);
    }
    /// <summary>
    /// Performs the same rewrite with the CAD serial replaced. The NUMBERS reply then checks this
    /// serial against the configured USB serial number unless an emulator is configured. --none--
    /// is exempt from that check, so clearing the CAD serial does not abort the connection.
    /// </summary>
    void m_prop_CadSerialNumber_OnSetProperty(SetPropertyEventArgs args)
    {
      string logicBoardSerialNumber = m_prop_LogicBoardSerialNumber.Value;
      string logicBoardRevision = m_prop_LogicBoardRevision.Value;
      string cadRevision = m_prop_CadRevision.Value;
      string nebulizerSerialNumber = m_prop_NebulizerSerialNumber.Value;
      string spraySerialNumber = m_prop_SpraySerialNumber.Value;
      string serial1Number = m_prop_Serial1Number.Value;
      string serial2Number = m_prop_Serial2Number.Value;

      TaskSend("SYSTEM:LOGIC,RESET");

      SetStringPropertyEventArgs stringArgs = args as SetStringPropertyEventArgs;
      string cadSerialNumber = (string.IsNullOrEmpty(stringArgs.NewValue) ? "--none--" : stringArgs.NewValue);

      TaskSend("SYSTEM:LOGIC,NUMBERS",
          logicBoardSerialNumber
          + ","
          + logicBoardRevision
          + ","
          + cadSerialNumber
          + ","
          + cadRevision
          + ","
          + nebulizerSerialNumber
          + ","
          + spraySerialNumber
          + ","
          + serial1Number
          + ","
          + serial2Number);
    }
    /// <summary>
    /// The engine serial is sent on its own, without the LOGIC,RESET step used for the other serial
    /// numbers. An empty value is passed through unchanged.
    /// </summary>
    void m_prop_EngineSerialNumber_OnSetProperty(SetPropertyEventArgs args)
    {
      SetStringPropertyEventArgs stringArgs = args as SetStringPropertyEventArgs;
      TaskSend("SYSTEM:ENGINE,SERIAL", stringArgs.NewValue);
    }

    /// <summary>
    /// Builds the evaporator heating items. TempCtrl, WaitForTempReady and the delta all feed
    /// CalculateReady: with waiting enabled and heating on, the device is not ready while the
    /// reported temperature differs from the nominal by more than the delta. The nominal range
    /// depends on the configuration. SD allows only the two named values 35 (Low) and 50 (High),
    /// and RS allows any whole number from 20 to 100 in °C; both start at 35.
    /// </summary>
    private void CreateEvaporatorTemperatureItems()
    {
      ITypeInt evapTempCtrlType = DDK.CreateInt(0, 1);
      evapTempCtrlType.AddNamedValue("Off", 0);
      evapTempCtrlType.AddNamedValue("On", 1);
      m_prop_Evaporator_TempCtrl = Device.CreateProperty("Evaporator_TempCtrl", Resources.hidTempCtrl, evapTempCtrlType);
      m_prop_Evaporator_TempCtrl.AuditLevel = AuditLevelD0;
      m_prop_Evaporator_TempCtrl.Update(1);
      m_prop_Evaporator_TempCtrl.OnSetProperty += new SetPropertyEventHandler(On_SetEvaporator_TempCtrl);
      m_prop_Evaporator_TempCtrl.ImmediateNotReady = true;

      // Wait for Temp Ready

      ITypeInt evapWaitForTempReadyType = DDK.CreateInt(0, 1);
      evapWaitForTempReadyType.AddNamedValue("No", 0);
      evapWaitForTempReadyType.AddNamedValue("Yes", 1);
      m_prop_Evaporator_WaitForTempReady = Device.CreateProperty("Evaporator_WaitForTempReady", Resources.hidWaitForTempReady, evapWaitForTempReadyType);
      m_prop_Evaporator_WaitForTempReady.AuditLevel = AuditLevelD0;
      m_prop_Evaporator_WaitForTempReady.Update(1);
      m_prop_Evaporator_WaitForTempReady.OnSetProperty += new SetPropertyEventHandler(On_SetEvaporator_WaitForTempReady);
      m_prop_Evaporator_WaitForTempReady.ImmediateNotReady = true;

      // Wait for Temp Ready Delta

      ITypeDouble evapWaitForTempReadyType_delta = DDK.CreateDouble(0.0, 5.0, 1);
      evapWaitForTempReadyType_delta.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Kelvin);
      m_prop_Evaporator_WaitForTempReadyDelta = Device.CreateProperty("Evaporator_WaitForTempReadyDelta", Resources.hidEvaporatorWaitForTempReadyDelta, evapWaitForTempReadyType_delta);
      m_prop_Evaporator_WaitForTempReadyDelta.AuditLevel = AuditLevelD0;
      m_prop_Evaporator_WaitForTempReadyDelta.Update(5.0);
      m_prop_Evaporator_WaitForTempReadyDelta.OnSetProperty += new SetPropertyEventHandler(On_SetEvaporator_WaitForTempReadyDelta);


      // Temperature

      ITypeDouble evaporatorTemperatureType = DDK.CreateDouble(10.0, 100.0, 1);
      evaporatorTemperatureType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.DegC);
      m_prop_Evaporator_Temperature = Device.CreateProperty("Evaporator_Temperature", Resources.hidEvaporatorTemperature, evaporatorTemperatureType);
      m_prop_Evaporator_Temperature.AuditLevel = AuditLevelD0;

      int nominalTempLow = 20;
      int nominalTempHigh = 100;

      if (Driver.Cfg.IsCoronaVeoSD())
      {
        nominalTempLow = 35;
        nominalTempHigh = 50;
      }

      ITypeInt evaporatorNominalTempType = DDK.CreateInt(nominalTempLow, nominalTempHigh);
      if (Driver.Cfg.IsCoronaVeoRS())
      {
        evaporatorNominalTempType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.DegC);
      }
      if (Driver.Cfg.IsCoronaVeoSD())
      {
        evaporatorNominalTempType.AddNamedValue("Low" , nominalTempLow);
        evaporatorNominalTempType.AddNamedValue("High", nominalTempHigh);
        evaporatorNominalTempType.NamedValuesOnly = true;
      }

      m_prop_Evaporator_Temperature_Nominal = Device.CreateProperty("Evaporator_TemperatureNominal",
                                                                   Driver.Cfg.IsCoronaVeoRS() ? Resources.hidTemperature_Nominal : Resources.hidTemperature_NominalSD,
                                                                   evaporatorNominalTempType);
      m_prop_Evaporator_Temperature_Nominal.AuditLevel = AuditLevelD0;
      m_prop_Evaporator_Temperature_Nominal.Update(35);
      m_prop_Evaporator_Temperature_Nominal.OnSetProperty += new SetPropertyEventHandler(On_SetEvaporator_Temperature_Nominal);
      m_prop_Evaporator_Temperature_Nominal.ImmediateNotReady = true;

      // CalculateReady treats any status outside 0 to 1, such as -1, as a fault. A control status
      // of 0 in the status word clears the evaporator temperature.
      ITypeInt evaporatorTemperatureStatusType = DDK.CreateInt(-1, 1);
      evaporatorTemperatureStatusType.AddNamedValue("NotInstalled", 0);
      evaporatorTemperatureStatusType.AddNamedValue("Normal", 1);
      evaporatorTemperatureStatusType.AddNamedValue("Error", -1);
      m_prop_Evaporator_Temperature_Status = Device.CreateProperty("EvaporatorStatus", Resources.hidEvaporatorStatus, evaporatorTemperatureStatusType);
      m_prop_Evaporator_Temperature_Status.AuditLevel = AuditLevelC0;

      ITypeInt evaporatorHeatGainType = DDK.CreateInt(100, 800);
      m_prop_Evaporator_Heat_Gain = Device.CreateProperty("EvaporatorHeatGain", Resources.hidEvaporatorHeatGain, evaporatorHeatGainType);
      m_prop_Evaporator_Heat_Gain.AuditLevel = AuditLevelC0;

      ITypeInt evaporatorHeatDampeningType = DDK.CreateInt(100, 800);
      m_prop_Evaporator_Heat_Dampening = Device.CreateProperty("EvaporatorHeatDampening", Resources.hidEvaporatorHeatDampening, evaporatorHeatDampeningType);
      m_prop_Evaporator_Heat_Dampening.AuditLevel = AuditLevelC0;

      ITypeInt evaporatorHeatOnTimeType = DDK.CreateInt(0, 100);
      evaporatorHeatOnTimeType.Unit = "%";
      m_prop_Evaporator_Heat_OnTime = Device.CreateProperty("EvaporatorHeatOnTime", Resources.hidEvaporatorHeatOnTime, evaporatorHeatOnTimeType);
      m_prop_Evaporator_Heat_OnTime.AuditLevel = AuditLevelC0;
    }
    /// <summary>
    /// Builds the matching engine heating items. The nominal engine temperature has a fixed range
    /// of 20 to 50 °C, starts at 40 and has no set handler, so only ENG_HEAT,TEMP replies change
    /// it.
    /// </summary>
    private void CreateEngineTemperatureItems()
    {
      ITypeInt engineTempCtrlType = DDK.CreateInt(0, 1);
      engineTempCtrlType.AddNamedValue("Off", 0);
      engineTempCtrlType.AddNamedValue("On", 1);
      m_prop_Engine_TempCtrl = Device.CreateProperty("Engine_TempCtrl", Resources.hidTempCtrl, engineTempCtrlType);
      m_prop_Engine_TempCtrl.AuditLevel = AuditLevelC0;
      m_prop_Engine_TempCtrl.Update(1);
      m_prop_Engine_TempCtrl.OnSetProperty += new SetPropertyEventHandler(On_SetEngine_TempCtrl);
      m_prop_Engine_TempCtrl.ImmediateNotReady = true;

      // Wait for Temp Ready

      ITypeInt engineWaitForTempReadyType = DDK.CreateInt(0, 1);
      engineWaitForTempReadyType.AddNamedValue("No", 0);
      engineWaitForTempReadyType.AddNamedValue("Yes", 1);
      m_prop_Engine_WaitForTempReady = Device.CreateProperty("Engine_WaitForTempReady", Resources.hidWaitForTempReady, engineWaitForTempReadyType);
      m_prop_Engine_WaitForTempReady.AuditLevel = AuditLevelC0;
      m_prop_Engine_WaitForTempReady.Update(1);
      m_prop_Engine_WaitForTempReady.OnSetProperty += new SetPropertyEventHandler(On_SetEngine_WaitForTempReady);
      m_prop_Engine_WaitForTempReady.ImmediateNotReady = true;

      // Wait for Temp Ready Delta

      ITypeDouble engineWaitForTempReadyType_delta = DDK.CreateDouble(0.0, 5.0, 1);
      engineWaitForTempReadyType_delta.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Kelvin);
      m_prop_Engine_WaitForTempReadyDelta = Device.CreateProperty("Engine_WaitForTempReadyDelta", Resources.hidEngineWaitForTempReadyDelta, engineWaitForTempReadyType_delta);
      m_prop_Engine_WaitForTempReadyDelta.AuditLevel = AuditLevelC0;
      m_prop_Engine_WaitForTempReadyDelta.Update(5.0);
      m_prop_Engine_WaitForTempReadyDelta.OnSetProperty += new SetPropertyEventHandler(On_SetEngine_WaitForTempReadyDelta);

      // Temperature

      ITypeDouble engineTemperatureType = DDK.CreateDouble(10.0, 110.0, 1);
      engineTemperatureType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.DegC);
      m_prop_Engine_Temperature = Device.CreateProperty("Engine_Temperature", Resources.hidEngineTemperature, engineTemperatureType);
      m_prop_Engine_Temperature.AuditLevel = AuditLevelD0;

      int nominalTempLow = 20;
      int nominalTempHigh = 50;

      ITypeInt engineNominalTempType = DDK.CreateInt(nominalTempLow, nominalTempHigh);
      engineNominalTempType.Unit = PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.DegC);
      m_prop_Engine_Temperature_Nominal = Device.CreateProperty("Engine_TemperatureNominal", Resources.hidTemperature_Nominal, engineNominalTempType);
      m_prop_Engine_Temperature_Nominal.AuditLevel = AuditLevelC0;
      m_prop_Engine_Temperature_Nominal.Update(40);
      m_prop_Engine_Temperature_Nominal.ImmediateNotReady = true;

      ITypeInt engineTemperatureStatusType = DDK.CreateInt(-1, 1);
      engineTemperatureStatusType.AddNamedValue("NotInstalled", 0);
      engineTemperatureStatusType.AddNamedValue("Normal", 1);
      engineTemperatureStatusType.AddNamedValue("Error", -1);
      m_prop_Engine_Temperature_Status = Device.CreateProperty("EngineStatus", Resources.hidEngineStatus, engineTemperatureStatusType);
      m_prop_Engine_Temperature_Status.AuditLevel = AuditLevelC0;

      ITypeInt engineHeatGainType = DDK.CreateInt(100, 800);
      m_prop_Engine_Heat_Gain = Device.CreateProperty("EngineHeatGain", Resources.hidEngineHeatGain, engineHeatGainType);
      m_prop_Engine_Heat_Gain.AuditLevel = AuditLevelC0;

      ITypeInt engineHeatDampeningType = DDK.CreateInt(100, 800);
      m_prop_Engine_Heat_Dampening = Device.CreateProperty("EngineHeatDampening", Resources.hidEngineHeatDampening, engineHeatDampeningType);
      m_prop_Engine_Heat_Dampening.AuditLevel = AuditLevelC0;

      ITypeInt engineHeatOnTimeType = DDK.CreateInt(0, 100);
      engineHeatOnTimeType.Unit = "%";
      m_prop_Engine_Heat_OnTime = Device.CreateProperty("EngineHeatOnTime", Resources.hidEngineHeatOnTime, engineHeatOnTimeType);
      m_prop_Engine_Heat_OnTime.AuditLevel = AuditLevelC0;
    }

    /// <summary>
    /// Starts a session. Queue.Synchronized wraps the queue so each Enqueue, Dequeue, Count and
    /// Clear call takes a lock, which lets handlers and ProcessSendQueue share it. The flags and
    /// AcqState are reset, then the start-up queries are queued in a fixed order. Several replies
    /// can abort the connection: the VERSION model code, STATUS, REMOTE,NORM -1 and a LOGIC,NUMBERS
    /// serial mismatch.
    /// </summary>
    internal void Connect()
    {
      Queue sendQ = new Queue();
      m_SendQueue = Queue.Synchronized(sendQ);

      m_isDisconnecting = false;
      m_isDownloading = false;
      m_prop_acqState.Update(0);
      m_last_acqState = 0;

      //
      // Initialize Chromeleon properties
      //

      // The sequence of instrument Requests to be sent to the device

      TaskSend("SYSTEM:REMOTE,VERSION");
      TaskSend("SYSTEM:STATUS");
      TaskSend("SYSTEM:SELFTEST");
      TaskSend("SYSTEM:REMOTE,NORM");
      // NORM and LOCK are each queried first with the bare command and then set to 1 with the int
      // overload. A NORM reply of -1 aborts the connection.
      TaskSend("SYSTEM:REMOTE,NORM", 1);
      TaskSend("SYSTEM:REMOTE,LOCK");
      TaskSend("SYSTEM:REMOTE,LOCK", 1);
      TaskSend("SYSTEM:GAS");
      TaskSend("SYSTEM:CONTACT,1");
      TaskSend("SYSTEM:CONTACT,2");

      // Thermal Evaporator

      TaskSend("SYSTEM:EVAP_HEAT,TEMP");
      TaskSend("SYSTEM:EVAP_HEAT,DISPLAY");
      TaskSend("SYSTEM:EVAP_HEAT,STATUS");
      TaskSend("SYSTEM:EVAP_HEAT,POWER");

      // Thermal Engine

      TaskSend("SYSTEM:ENG_HEAT,TEMP");
      TaskSend("SYSTEM:ENG_HEAT,DISPLAY");
      TaskSend("SYSTEM:ENG_HEAT,STATUS");
      TaskSend("SYSTEM:ENG_HEAT,POWER");

      if (Driver.Cfg.IsCoronaVeoRS())
      {
        TaskSend("SYSTEM:GAS_REG,DUAL_FLOW,FACTOR");
        TaskSend("SYSTEM:GAS_REG,DUAL_FLOW,MODE");

        TaskSend("SYSTEM:GAS_REG,PRESSURE");
      }
      TaskSend("SYSTEM:GAS_REG,DISPLAY");
      TaskSend("SYSTEM:REMOTE,POWERFACTOR_RATIO");
      TaskSend("SYSTEM:SIG_CAL,FACTOR");
      TaskSend("SYSTEM:ALARM,SKIP");
      TaskSend("SYSTEM:TRAP,POWER");
      TaskSend("SYSTEM:DRAIN_PUMP,SPEED");
      TaskSend("SYSTEM:DRAIN_PUMP,STATUS");
      // The clock request is queued before the filter and maintenance date queries, so it is sent
      // first. The date replies are compared with m_systemClock, which only a CLOCK reply sets.
      TaskSend("SYSTEM:CLOCK");
      TaskSend("SYSTEM:FILTER,DATE");
      TaskSend("SYSTEM:PM,DATE");
      // CAD:RUN 1 starts the CAD, STATUS,ENABLE 0 switches status pushes off, and one FETCH,STATUS
      // 2 request asks for a status record that ParseStatusDataPart handles.
      TaskSend("CAD:RUN", 1);
      TaskSend("CAD:STATUS,ENABLE", 0);
      TaskSend("CAD:FETCH,STATUS", 2);
      TaskSend("CAD:DOWNLOAD");
      TaskSend("CAD:DATA,SET");
      TaskSend("SYSTEM:REMOTE,POWERFACTOR");
      TaskSend("SYSTEM:LOGIC,NUMBERS");
      TaskSend("SYSTEM:ENGINE,SERIAL");
      TaskSend("SYSTEM:ENGINE,UNITY,GET");

      // Clears the autozero flag so a flag left from an earlier session cannot keep the device
      // not-ready.
      m_AutozeroInProgress = false;

      if (Driver.Cfg.IsCoronaVeoRS())
      {
        TaskSend("SYSTEM:FLOW", 1);
      }
    }
    /// <summary>
    /// While acquisition runs and no CAD data line has arrived for more than two minutes, logs the
    /// timeout error and calls Driver.NoMoreData. The timestamp is then reset, so the error repeats
    /// at most once every two minutes rather than on every call. Example: with the last data at
    /// time t, checks up to t+2:00 pass and the first check after that reports.
    /// </summary>
    internal void CheckDataTimeout()
    {
      if (Driver.IsAcqRunning())
      {
        bool overtime = (DateTime.Now - m_mostRecentDataTime).TotalMinutes > 2.0;
        if (overtime)
        {
          string err_data_timeout = string.Format(CultureInfo.InvariantCulture, Resources.err_data_timeout, 2);
          Device.AuditMessage(AuditLevel.Error, err_data_timeout);
          Driver.NoMoreData();
          m_mostRecentDataTime = DateTime.Now;
        }
      }
      else
      {
        m_mostRecentDataTime = DateTime.Now;
      }
    }
    /// <summary>
    /// Queues the status queries for one poll cycle; nothing is sent here directly. Quick-poll mode
    /// is recognised only by the interval being exactly 333 ms, as set by the connect broadcasts.
    /// In that mode only every third call queues the wellness fetch and the regulator pressure;
    /// otherwise each call queues the full set. ProcessSendQueue sends the queued items later.
    /// </summary>
    internal void DoPoll()
    {
      if (m_isDisconnecting)
      {
        return;     // Don't poll while disconnect is in progress.
      }

      if (m_isDownloading)
      {
        return;     // Don't poll while download is in progress.
      }

      bool quickPoll = (Driver.PollIntervalMs == 333);
      ++m_WellnessCheckCounter;

      if (quickPoll)
      {
        // Only one-third as many polls getting only the most critical status values
        if (0 == (m_WellnessCheckCounter % 3))
        {
          // Counter values 3, 6, 9 and so on reach here; 1, 2, 4, 5 and so on queue nothing.
          PollWellnessStatus();     // important to stay connected
          PollGasRegPressure();
        }
      }
      else
      {
        PollWellnessStatus();
        PollFlowState();
        PollThermalEvaporatorStatus();
        PollThermalEngineStatus();
        PollFloodStatus();
        PollLeakStatus();
        PollTrapPower();
        PollGasRegPressure();
      }
    }
    private void PollThermalEvaporatorStatus()
    {
      TaskSend("SYSTEM:EVAP_HEAT,CONTROL,H_GAIN");
      TaskSend("SYSTEM:EVAP_HEAT,CONTROL,H_DAMP");
      TaskSend("SYSTEM:EVAP_HEAT,CONTROL,ON_TIME");
    }
    private void PollThermalEngineStatus()
    {
      TaskSend("SYSTEM:ENG_HEAT,CONTROL,H_GAIN");
      TaskSend("SYSTEM:ENG_HEAT,CONTROL,H_DAMP");
      TaskSend("SYSTEM:ENG_HEAT,CONTROL,ON_TIME");
    }
    /// <summary>
    /// Flow state is queried only on the RS configuration, matching the SYSTEM:FLOW request that
    /// Connect queues only for RS.
    /// </summary>
    private void PollFlowState()
    {
      if (Driver.Cfg.IsCoronaVeoRS())
      {
        TaskSend("SYSTEM:FLOW");
      }
    }
    private void PollFloodStatus()
    {
      TaskSend("SYSTEM:FLOOD,DISPLAY");
    }
    private void PollLeakStatus()
    {
      TaskSend("SYSTEM:LEAK,DISPLAY");
    }
    private void PollTrapPower()
    {
      TaskSend("SYSTEM:TRAP,POWER");
    }
    private void PollGasRegPressure()
    {
      TaskSend("SYSTEM:GAS_REG,DISPLAY");
    }
    /// <summary>
    /// The reply to this single FETCH,STATUS 2 request goes through ParseCadFetchStatus to
    /// ParseStatusDataPart. That method refreshes gas, flows, voltages, temperatures and readiness.
    /// </summary>
    private void PollWellnessStatus()
    {
      TaskSend("CAD:FETCH,STATUS", 2);
    }
    /// <summary>
    /// Logs the reason as an error and drops the queue. Pending items are cleared and the reference
    /// set to null, so nothing more is sent and each later TaskSend is ignored until Connect builds
    /// a new queue.
    /// </summary>
    internal void AbortConnect(string message)
    {
      Device.AuditMessage(AuditLevel.Error, message);

      // Terminate all communications.

      if (m_SendQueue != null)
      {
        m_SendQueue.Clear();
      }
      m_SendQueue = null;
    }
    /// <summary>
    /// Marks the session as disconnecting so DoPoll stops queuing. If a queue still exists, it
    /// queues the shutdown commands and drains them before returning, calling ProcessSendQueue and
    /// then waiting one second for as long as items remain. The queue is then set to null, so
    /// replies parsed afterwards cannot queue more commands. If AbortConnect has already dropped
    /// the queue, nothing is sent and the channel flow state is left as it was.
    /// </summary>
    internal void Disconnect()
    {
      // Disconnect may start while a Connect is running, so need to abort the Connect.

      m_isDisconnecting = true;

      if (m_SendQueue != null)
      {
        TaskSend("CAD:STATUS,ENABLE", 0);      // turn off any reporting
        TaskSend("CAD:RUN", 0);                // Stop the CAD if running
        TaskSend("SYSTEM:REMOTE,LOCK", 0);     // In Chromeleon mode
        TaskSend("SYSTEM:REMOTE,NORM", 0);     // Back to normal operation

        // Channel 0's flow state is reset to 0 locally, without waiting for a reply.
        if (Driver.Channel(0) != null)
        {
          Driver.Channel(0).DetectorFlowState = 0;		// flowing normally
        }

        // Items enqueued during the drain, for example by a reply handler, are picked up in the
        // same pass or the next one.
        while (m_SendQueue.Count > 0)
        {
          ProcessSendQueue();
          Thread.Sleep(1000);
        }

        m_SendQueue = null;
      }
    }
    /// <summary>
    /// Entry point for each device reply. NotSupportedException is rethrown. Any other exception
    /// from parsing is turned into a warning that quotes the raw reply and is not rethrown;
    /// examples are the FormatException thrown for unknown tokens, an IndexOutOfRangeException from
    /// a short reply, or a number that fails to parse.
    /// </summary>
    public void OnTextModeResponse(string response)
    {
      try
      {
        ParseResponse(response);
      }
      catch (NotSupportedException)
      {
        throw;
      }
      catch
      {
        string errorMessage = string.Format(CultureInfo.CurrentCulture,
            Resources.unknown_response, response);
        Device.AuditMessage(AuditLevel.Warning, errorMessage);
      }
    }
    /// <summary>
    /// Strips trailing newline characters. Lines starting with ERROR go to ParseError together with
    /// the identifier that Driver.Comm.LastID() returns; every other line goes to
    /// ParsePropertyUpdate.
    /// </summary>
    private void ParseResponse(string response)
    {
      response = response.TrimEnd('\n');

      if (response.StartsWith("ERROR", StringComparison.Ordinal))
      {
        ParseError(response, Driver.Comm.LastID());
        return;
      }

      ParsePropertyUpdate(response);
    }
    /// <summary>
    /// Dispatches a reply on its first field (SYSTEM, CAD or RAW), then on the fields that follow,
    /// and updates properties or channel state for each known form. Unknown tokens usually throw
    /// FormatException, which OnTextModeResponse reports as an unknown reply; some branches only
    /// break on them instead. Field positions are fixed for each reply type, so a reply with too
    /// few fields throws IndexOutOfRangeException and is reported the same way. Example:
    /// SYSTEM,GAS,1 splits into three items and sets GasState to 1.
    /// </summary>
    private void ParsePropertyUpdate(string response)
    {
      string[] items = response.Split(',');
      string id = items[0];
      switch (id)
      {
        case "SYSTEM":
          {
            string command = items[1];
            switch (command)
            {
              // Trap Power

              case "TRAP":
                {
                  string action = items[2];
                  if (action == "POWER")
                  {
                    // Only SYSTEM,TRAP,POWER,n is accepted, and n is stored as the trap power; any
                    // other TRAP action throws.
                    m_prop_trapPower.Update(int.Parse(items[3], CultureInfo.InvariantCulture));
                    return;
                  }
                  else
                  {
                    throw new FormatException();
                  }
                }

              // Logic

              case "LOGIC":
                {
                  string subcommand = items[2];
                  switch (subcommand)
                  {
                    // LOGIC,RESET and LOGIC,NUMBERS carry the same eight values in items 3 to 10,
                    // and RESET stores them without the serial check below. In both forms the
                    // standard SerialNo property mirrors the CAD serial from item 5.
                    case "RESET":
                      {
                        m_prop_LogicBoardSerialNumber.Update(items[3]);
                        m_prop_LogicBoardRevision.Update(items[4]);
                        string cadSerialNumber = items[5];
                        m_prop_CadSerialNumber.Update(cadSerialNumber);
                        m_prop_CadRevision.Update(items[6]);
                        m_prop_NebulizerSerialNumber.Update(items[7]);
                        m_prop_SpraySerialNumber.Update(items[8]);
                        m_prop_Serial1Number.Update(items[9]);
                        m_prop_Serial2Number.Update(items[10]);
                        m_prop_SerialNumber.Update(cadSerialNumber);

                        break;
                      }
                    case "NUMBERS":
                      {
                        string cadSerialNumber = items[5];

                        // When a real instrument is expected, a CAD serial that differs from the
                        // configured USB serial aborts the connection before any property changes;
                        // --none-- is accepted. With NeedsEmulator set, any serial is stored.
                        if (Driver.Cfg.NeedsEmulator == false &&
                            cadSerialNumber != Driver.Cfg.UsbSerialNumber &&
                            cadSerialNumber != "--none--")
                        {
                          string SN_unexpected_message = string.Format(CultureInfo.InvariantCulture,
                              Resources.SN_unexpected, Driver.Cfg.UsbSerialNumber, cadSerialNumber);
                          Driver.AbortConnect(SN_unexpected_message);
                          return;
                        }

                        m_prop_LogicBoardSerialNumber.Update(items[3]);
                        m_prop_LogicBoardRevision.Update(items[4]);
                        m_prop_CadSerialNumber.Update(cadSerialNumber);
                        m_prop_CadRevision.Update(items[6]);
                        m_prop_NebulizerSerialNumber.Update(items[7]);
                        m_prop_SpraySerialNumber.Update(items[8]);
                        m_prop_Serial1Number.Update(items[9]);
                        m_prop_Serial2Number.Update(items[10]);
                        m_prop_SerialNumber.Update(cadSerialNumber);

                        break;
                      }
                    default:
                      {
                        throw new FormatException();
                      }
                  }
                  break;
                }

              // Clock

              case "CLOCK":
                {
                  // Only the date is used, read as month, day, year in the order On_SetClock
                  // sends. An impossible combination makes the DateTime constructor throw, and the
                  // reply is then reported as unknown.
                  int month = int.Parse(items[2], CultureInfo.InvariantCulture);
                  int day = int.Parse(items[3], CultureInfo.InvariantCulture);
                  int year = int.Parse(items[4], CultureInfo.InvariantCulture);
                  m_systemClock = new DateTime(year, month, day);
                  break;
                }

              // Remote

              case "REMOTE":
                {
                  string subcommand = items[2];
                  switch (subcommand)
                  {
                    case "VERSION":
                      {
                        // Item 3 is the firmware version with its quotes removed and item 5 is the
                        // model code. A code other than the one expected for the configured model
                        // aborts the connection, with X accepted for both models. For example, an
                        // SD configuration answered with A aborts.
                        m_prop_FirmwareVersion.Update(
                            items[3].Trim(new[] { '"' }));
                        string model = items[5];

                        if (Driver.Cfg.IsCoronaVeoRS() &&
                            (model != "A") && // "A" : Corona Veo RS
                            (model != "X"))   // "X" : Emulation
                        {
                          Driver.AbortConnect(Resources.CoronaVeoRS_configured);
                        }

                        if (Driver.Cfg.IsCoronaVeoSD() &&
                            (model != "B") &&  // "B" : Corona Veo SD
                            (model != "X"))    // "X" : Emulation
                        {
                          Driver.AbortConnect(Resources.CoronaVeoSD_configured);
                        }

                        break;
                      }
                    case "NORM":
                      {
                        // Only -1 aborts; every other mode is accepted without a message.
                        int mode = int.Parse(items[3], CultureInfo.InvariantCulture);
                        if (mode == -1)
                        {
                          Driver.AbortConnect(Resources.Cant_connect);
                        }
                        break;
                      }
                    case "POWERFACTOR":
                      {
                        // The power function goes straight to channel 0. With no channel, the
                        // value is dropped.
                        if (Driver.Channel(0) != null)
                        {
                          Driver.Channel(0).PowerFunction = ParseDouble(items[3]);
                        }
                        break;
                      }
                    case "POWERFACTOR_RATIO":
                      {
                        m_prop_ElectrometerPowerFunctionRatio.Update(ParseDouble(items[3]));
                        break;
                      }
                    case "ELECTROFACTOR":
                      {
                        m_prop_electrometerScale.Update(
                            int.Parse(items[3], CultureInfo.InvariantCulture));
                        break;
                      }
                    case "LOCK":
                      {
                        break;
                      }
                    // These are the replies to the raw-mode switches used by the manufacturing log
                    // commands. 0 and 1 log the off and on messages, and any other value logs a
                    // generic message.
                    case "RAW":
                      {
                        switch (int.Parse(items[3], CultureInfo.InvariantCulture))
                        {
                          case 0:
                            Device.AuditMessage(AuditLevelC0, Resources.msg_ManufRawModeOff);
                            break;
                          case 1:
                            Device.AuditMessage(AuditLevelC0, Resources.msg_ManufRawModeOn);
                            break;
                          default:
                            Device.AuditMessage(AuditLevelC0, Resources.msg_ManufUnexpected);
                            break;
                        }
                        break;
                      }
                    default:
                      {
                        throw new FormatException();
                      }
                  }
                  break;
                }

              // Status

              case "STATUS":
                {
                  // Item 2 is a status code. A value from 200 to 290 inclusive aborts with the
                  // code in the message, 999 aborts, and 1000 only logs completion; any other
                  // value passes. Example: 250 aborts and 300 continues.
                  int status = int.Parse(items[2], CultureInfo.InvariantCulture);
                  if (status >= 200 && status <= 290)
                  {
                    string selfTestRunning = string.Format(CultureInfo.InvariantCulture, Resources.err_SelftestRunning, status);
                    Driver.AbortConnect(selfTestRunning);
                    return;
                  }
                  else switch (status)
                    {
                      case 999:
                        Driver.AbortConnect(Resources.err_SelftestFailed);
                        return;

                      case 1000:
                        Device.AuditMessage(AuditLevel.Information, Resources.msg_SelftestCompleted);
                        break;
                    }

                  // Item 3 is checked next and can also abort. 5, 9 and 101 abort with their own
                  // messages, while 1, 2, 8 and any unlisted value pass.
                  switch (int.Parse(items[3], CultureInfo.InvariantCulture))
                  {
                    case 1:
                    case 2:
                      break;
                    case 5:
                      Driver.AbortConnect(Resources.err_Copyright);
                      break;
                    case 8:
                      break;
                    case 9:
                      Driver.AbortConnect(Resources.err_LocalEdit);
                      break;
                    case 101:
                      Driver.AbortConnect(Resources.err_LocalRun);
                      break;
                  }
                  break;
                }

              // Selftest

              case "SELFTEST":
                {
                  // Item 2 is a self-test bit mask. 0 logs success; otherwise one general error is
                  // logged, plus one error for each listed bit that is set. Example: 0x0011 (17)
                  // logs the general error and the messages for bits 0x0001 and 0x0010. Bits above
                  // 0x8000 produce only the general error.
                  int result = int.Parse(items[2], CultureInfo.InvariantCulture);
                  if (result == 0)
                  {
                    Device.AuditMessage(AuditLevelC0, Resources.info_selftest_ok);
                  }
                  else
                  {
                    Device.AuditMessage(AuditLevel.Error, Resources.info_selftest_failed);

                    void AuditSelfTestError(int bit, string message)
                    {
                      if ((result & bit) == bit)
                      {
                        Device.AuditMessage(AuditLevel.Error, message);
                      }
                    }

                    AuditSelfTestError(0x0001, Resources.err_post_HighVvoltsmax);
                    AuditSelfTestError(0x0002, Resources.err_post_HighVvoltsmin);
                    AuditSelfTestError(0x0004, Resources.err_post_HighVcurrentmax);
                    AuditSelfTestError(0x0008, Resources.err_post_HighVcurrentmin);
                    AuditSelfTestError(0x0010, Resources.err_post_Presstransducer1);
                    AuditSelfTestError(0x0020, Resources.err_post_Presstransducer2);
                    AuditSelfTestError(0x0040, Resources.err_post_Presstransducer3);
                    AuditSelfTestError(0x0080, Resources.err_post_Trapvoltageon);
                    AuditSelfTestError(0x0100, Resources.err_post_Trapvoltageoff);
                    AuditSelfTestError(0x0200, Resources.err_post_ElectrometerTemp);
                    AuditSelfTestError(0x0400, Resources.err_post_Clockset);
                    AuditSelfTestError(0x0800, Resources.err_post_Clockrun);
                    AuditSelfTestError(0x1000, Resources.err_post_Batterycheck);
                    AuditSelfTestError(0x2000, Resources.err_post_Crystalfrequencycheck);
                    AuditSelfTestError(0x4000, Resources.err_post_FlashFunctional);
                    AuditSelfTestError(0x8000, Resources.err_post_FloodSensor);
                  }


                  break;
                }

              // Gas

              case "GAS":
                {
                  // Gas state feeds readiness, so readiness is recalculated after this update, as
                  // in the heating branches below.
                  m_prop_GasState.Update(int.Parse(items[2], CultureInfo.InvariantCulture));
                  CalculateReady();
                  break;
                }

              // Thermal Evaporator

              case "EVAP_HEAT":
                {
                  string subcommand = items[2];
                  switch (subcommand)
                  {
                    case "TEMP":
                      {
                        m_prop_Evaporator_Temperature_Nominal.Update(int.Parse(items[3], CultureInfo.InvariantCulture));
                        CalculateReady();
                        break;
                      }
                    case "DISPLAY":
                      {
                        m_prop_Evaporator_Temperature.Update(ParseDouble(items[3]));
                        CalculateReady();
                        break;
                      }
                    case "STATUS":
                      {
                        // A status of 0 clears the evaporator status property. Other values leave
                        // it unchanged until the status word in ParseStatusDataPart sets it.
                        int status = int.Parse(items[3], CultureInfo.InvariantCulture);
                        if (status == 0)
                        {
                          m_prop_Evaporator_Temperature_Status.Update(null);
                        }
                        CalculateReady();
                        break;
                      }
                    case "POWER":
                      {
                        m_prop_Evaporator_TempCtrl.Update(int.Parse(items[3], CultureInfo.InvariantCulture));
                        CalculateReady();
                        break;
                      }
                    case "CONTROL":
                      {
                        switch (items[3])
                        {
                          case "H_GAIN":
                            {
                              m_prop_Evaporator_Heat_Gain.Update(int.Parse(items[4], CultureInfo.InvariantCulture));
                              break;
                            }
                          case "H_DAMP":
                            {
                              m_prop_Evaporator_Heat_Dampening.Update(int.Parse(items[4], CultureInfo.InvariantCulture));
                              break;
                            }
                          case "ON_TIME":
                            {
                              m_prop_Evaporator_Heat_OnTime.Update(int.Parse(items[4], CultureInfo.InvariantCulture));
                              break;
                            }
                          default:
                            {
                              throw new FormatException();
                            }
                        }
                        break;
                      }
                    default:
                      {
                        throw new FormatException();
                      }
                  }
                  break;
                }

              // Thermal Engine

              case "ENG_HEAT":
                {
                  string subcommand = items[2];
                  switch (subcommand)
                  {
                    case "TEMP":
                      {
                        m_prop_Engine_Temperature_Nominal.Update(int.Parse(items[3], CultureInfo.InvariantCulture));
                        CalculateReady();
                        break;
                      }
                    case "DISPLAY":
                      {
                        m_prop_Engine_Temperature.Update(ParseDouble(items[3]));
                        CalculateReady();
                        break;
                      }
                    case "STATUS":
                      {
                        // A status of 0 clears the engine temperature value, which makes
                        // CalculateReady skip the engine temperature comparison.
                        int status = int.Parse(items[3], CultureInfo.InvariantCulture);
                        if (status == 0)
                        {
                          m_prop_Engine_Temperature.Update(null);
                        }
                        CalculateReady();
                        break;
                      }
                    case "POWER":
                      {
                        m_prop_Engine_TempCtrl.Update(int.Parse(items[3], CultureInfo.InvariantCulture));
                        CalculateReady();
                        break;
                      }
                    case "CONTROL":
                      {
                        switch (items[3])
                        {
                          case "H_GAIN":
                            {
                              m_prop_Engine_Heat_Gain.Update(int.Parse(items[4], CultureInfo.InvariantCulture));
                              break;
                            }
                          case "H_DAMP":
                            {
                              m_prop_Engine_Heat_Dampening.Update(int.Parse(items[4], CultureInfo.InvariantCulture));
                              break;
                            }
                          case "ON_TIME":
                            {
                              m_prop_Engine_Heat_OnTime.Update(int.Parse(items[4], CultureInfo.InvariantCulture));
                              break;
                            }
                          default:
                            {
                              throw new FormatException();
                            }
                        }
                        break;
                      }
                    default:
                      {
                        throw new FormatException();
                      }
                  }
                  break;
                }

              // HTGC Gas contacts

              case "CONTACT":
                {
                  // Contacts are reported with numbers starting at 1, while relays are indexed
                  // from 0. So CONTACT,1 updates relay 0 and CONTACT,2 updates relay 1, the two
                  // contacts that Connect queries. A missing relay is ignored.
                  uint ich = uint.Parse(items[2], CultureInfo.InvariantCulture) - 1;
                  int contactState = int.Parse(items[3], CultureInfo.InvariantCulture);
                  Corona_Relay relay = Driver.Relay(ich);
                  if (relay != null)
                  {
                    relay.State = contactState;
                  }
                  break;
                }

              // Flow

              case "FLOW":
                {
                  Corona_CadChannel channel0 = Driver.Channel(0);
                  if (channel0 != null)
                  {
                    // A value of 2 is skipped; -1, 0 and +1 are stored in the channel. Nothing
                    // happens when channel 0 does not exist.
                    int flow = int.Parse(items[2], CultureInfo.InvariantCulture);
                    if (flow != 2)                      // filter out error response
                    {
                      channel0.DetectorFlowState = flow;  // NOTE: -1, 0, +1
                    }
                  }
                  break;
                }

              // Only FACTOR is handled; any other action is ignored rather than rejected.
              case "SIG_CAL":
                {
                  string action = items[2];
                  if (action == "FACTOR")
                  {
                    m_prop_SignalCalibration.Update(ParseDouble(items[3]));
                    break;
                  }
                  break;
                }

              // Gas Regulator
              case "GAS_REG":
                {
                  string subcommand = items[2];
                  switch (subcommand)
                  {
                    // PRESSURE is the nominal setpoint and DISPLAY the measured pressure.
                    // DUAL_FLOW carries the MicroLC factor and mode, and other GAS_REG forms are
                    // ignored.
                    case "PRESSURE":
                      m_prop_gasRegPressure_Nominal.Update(ParseDouble(items[3]));
                      break;
                    case "DISPLAY":
                      m_prop_gasRegPressure.Update(ParseDouble(items[3]));
                      break;
                    case "DUAL_FLOW":
                      {
                        string action = items[3];
                        switch (action)
                        {
                          case "FACTOR":
                            // Converts a percentage to a fraction: a reply of 75 is stored as
                            // 0.75.
                            m_prop_gasRegMicroLcFactor.Update(int.Parse(items[4], CultureInfo.InvariantCulture) / 100.0D);
                            break;
                          case "MODE":
                            m_prop_gasRegMode.Update(int.Parse(items[4], CultureInfo.InvariantCulture));
                            break;
                          default:
                            {
                              // IMPORTANT - do not remove, although seems to be redundant relative to the default behavior
                              break;
                            }
                        }
                        break;
                      }
                    default:
                      {
                        // IMPORTANT - do not remove, although seems to be redundant relative to the default behavior
                        break;
                      }
                  }
                  break;
                }

              // Alarm

              case "ALARM":
                {
                  string action = items[2];
                  if (action == "SKIP")
                  {
                    int state = int.Parse(items[3], CultureInfo.InvariantCulture);
                    // The reply says whether alarms are skipped, so it is inverted. SKIP 1 stores
                    // Disabled (0), and SKIP 0, or any number other than 1, stores Enabled (1).
                    m_prop_Alarm.Update(state == 1 ? 0 : 1);
                    break;
                  }
                  break;
                }

              // Drain Pump

              case "DRAIN_PUMP":
                {
                  // SPEED and STATUS store the reported number; other actions are ignored.
                  string action = items[2];
                  switch (action)
                  {
                    case "SPEED":
                      {
                        m_prop_drainPumpSpeed.Update(int.Parse(items[3], CultureInfo.InvariantCulture));
                        break;
                      }
                    case "STATUS":
                      {
                        m_prop_drainPump.Update(int.Parse(items[3], CultureInfo.InvariantCulture));
                        break;
                      }
                    default:
                      {
                        break;      // IMPORTANT - do not remove, although seems to be redundant relative to the default behavior
                      }
                  }
                  break;
                }

              // Flood

              case "FLOOD":
                {
                  string action = items[2];
                  if (action == "DISPLAY")
                  {
                    // On a change from Dry to Flooded, a warning is logged and the drain pump is
                    // switched on. Repeated Flooded reports, or a report while the property has no
                    // value, do not repeat this. The new status is stored afterwards so the next
                    // report is compared with it.
                    int floodStatus = int.Parse(items[3], CultureInfo.InvariantCulture);
                    if (floodStatus == 1)
                    {
                      if (m_prop_floodStatus.Value.HasValue)
                      {
                        if (m_prop_floodStatus.Value.Value == 0)
                        {  // transition from Dry to Flooded
                          Device.AuditMessage(AuditLevel.Warning, Resources.err_FloodingDetected);
                          TaskSend("SYSTEM:DRAIN_PUMP,STATUS", 1);
                        }
                      }
                    }
                    m_prop_floodStatus.Update(floodStatus);
                  }
                  break;
                }

              // Leak

              case "LEAK":
                {
                  string action = items[2];
                  if (action == "DISPLAY")
                  {
                    // Follows the same transition rule as the flood branch, but only logs a
                    // warning.
                    int leakStatus = int.Parse(items[3], CultureInfo.InvariantCulture);
                    if (leakStatus == 1)
                    {
                      if (m_prop_leakStatus.Value.HasValue)
                      {
                        if (m_prop_leakStatus.Value.Value == 0)
                        {  // transition from Dry to Leaking
                          Device.AuditMessage(AuditLevel.Warning, Resources.err_LeakDetected);
                        }
                      }
                    }
                    m_prop_leakStatus.Update(leakStatus);
                  }
                  break;
                }
              //manuf/EEPROM
              case "EEPROM":
                {
                  // EEPROM replies are accepted without any action.
                  string action = items[2];
                  if (action == "COPYBACKUP")
                  {
                    //do nothing
                  }
                  break;
                }
              //manuf/engine
              case "ENGINE":
                {
                  string action = items[2];
                  switch (action)
                  {
                    case "SERIAL":
                      m_prop_EngineSerialNumber.Update(items[3]);
                      break;
                    case "UNITY":
                      {
                        string unityAction = items[3];
                        switch (unityAction)
                        {
                          // GET stores the pressure hard factor from item 4 and recalculates
                          // readiness.
                          case "GET":
                            m_prop_UnityFactors_PressureHardFactor.Update(ParseDouble(items[4]));
                            CalculateReady();
                            break;
                          // SET and RESET replies with more than five fields are read as carrying
                          // the three factors in items 4 to 6, and the message matching item 3 is
                          // logged. Shorter replies log the generic message with the whole reply.
                          // Example: SYSTEM,ENGINE,UNITY,SET,1.02,0.98,1.10 has seven items and
                          // stores 1.02, 0.98 and 1.10.
                          case "SET":
                          case "RESET":
                            string displayResponse = string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufUnexpected, response);
                            if (items.Length > 5)
                            {
                              m_prop_manufGasPressureFactor.Update(ParseDouble(items[4]));
                              m_prop_manufGasFlowRatio.Update(ParseDouble(items[5]));
                              m_prop_manufGasTotalFlow.Update(ParseDouble(items[6]));
                              string xResp = items[3];
                              switch (xResp)
                              {
                                case "RESET":
                                  displayResponse = string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufResetFactorsResponse, items[4], items[5], items[6]);
                                  break;
                                case "SET":
                                  displayResponse = string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufSetFactorsResponse, items[4], items[5], items[6]);
                                  break;
                                default:
                                  break;
                              }
                            }
                            Device.AuditMessage(AuditLevelC0, displayResponse);
                            CalculateReady();
                            break;
                          default:
                            throw new FormatException();
                        }
                        break;
                      }
                    default:
                      throw new FormatException();
                  }
                  break;
                }
              //manuf/filter;
              case "FILTER":
                {
                  // Items 3 to 5 are month, day and year. When all three are positive, the date is
                  // compared with the device date from the last CLOCK reply. An earlier date sets
                  // FilterChangeDue to 1 and warns; an equal or later date clears it. A zero field
                  // leaves the flag unchanged, and a reply with five or fewer fields only logs the
                  // generic message.
                  string action = items[2];
                  if (action == "DATE")
                  {
                    string response_text = string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufUnexpected, response);
                    if (items.Length > 5)
                    {
                      response_text = string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufFilterDateSet, items[3], items[4], items[5]);
                      int month = int.Parse(items[3], CultureInfo.InvariantCulture);
                      int day = int.Parse(items[4], CultureInfo.InvariantCulture);
                      int year = int.Parse(items[5], CultureInfo.InvariantCulture);
                      if (year > 0 && month > 0 && day > 0)
                      {
                        DateTime servicelogDate = new DateTime(year, month, day);
                        if (servicelogDate < m_systemClock)
                        {
                          m_prop_filterChangeDue.Update(1);
                          Device.AuditMessage(AuditLevel.Warning, Resources.warn_FilterChangeDue);
                        }
                        else
                        {
                          m_prop_filterChangeDue.Update(0);
                        }
                      }
                    }
                    Device.AuditMessage(AuditLevelC0, response_text);
                    break;
                  }
                  else
                  {
                    throw new FormatException();
                  }
                }
              //manuf/PM
              case "PM":
                {
                  // Parses the same way as FILTER,DATE but drives PreventiveMaintenanceDue
                  // instead.
                  string action = items[2];
                  if (action == "DATE")
                  {
                    string response_text = string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufUnexpected, response);
                    if (items.Length > 5)
                    {
                      response_text = string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufPMDateSet, items[3], items[4], items[5]);
                      int month = int.Parse(items[3], CultureInfo.InvariantCulture);
                      int day = int.Parse(items[4], CultureInfo.InvariantCulture);
                      int year = int.Parse(items[5], CultureInfo.InvariantCulture);
                      if (year > 0 && month > 0 && day > 0)
                      {
                        DateTime planedmaintenanceDate = new DateTime(year, month, day);
                        if (planedmaintenanceDate < m_systemClock)
                        {
                          m_prop_preventiveMaintenanceDue.Update(1);
                          Device.AuditMessage(AuditLevel.Warning, Resources.warn_PreventiveMaintenanceDue);
                        }
                        else
                        {
                          m_prop_preventiveMaintenanceDue.Update(0);
                        }
                      }
                    }
                    Device.AuditMessage(AuditLevelC0, response_text);
                    break;
                  }
                  else
                  {
                    throw new FormatException();
                  }
                }

              //manuf/save
              case "SAVE":
                {
                  // SAVE,FACT acknowledges the save queued after date and calibration changes; it
                  // is only logged.
                  string action = items[2];
                  if (action == "FACT")
                  {
                    Device.AuditMessage(AuditLevelC0, Resources.msg_ManufSaveFactors);
                    break;
                  }
                  else
                  {
                    throw new FormatException();
                  }
                }

              default:
                {
                  throw new FormatException();
                }
            }
            break;
          }

        // CAD

        case "CAD":
          {
            switch (items[1])
            {
              // CAD RUN

              case "RUN":
                {
                  // RUN 1 marks channel 0 as flowing with state 1 and resets FlowRatioState to
                  // Normal. RUN 0 tells the channel's device that no more data will come. Other
                  // values are ignored.
                  int cadRun = int.Parse(items[2], CultureInfo.InvariantCulture);
                  if (cadRun == 1)
                  {
                    if (Driver.Channel(0) != null)
                    {
                      Driver.Channel(0).DetectorFlowState = cadRun;  // flowing
                    }
                    m_prop_flowRatioState.Update(0);
                  }
                  if (cadRun == 0)
                  {
                    if (Driver.Channel(0) != null)
                    {
                      Driver.Channel(0).Device.NoMoreData();
                    }
                  }
                  break;
                }

              // Autozero acknowledge

              case "AUTOZ":
                {
                  // The autozero acknowledgement is accepted without action.
                  break;
                }

              // CAD Data

              case "DATA":
                {
                  // DATA,SET,n reports the data setting: any non-zero n sets AcqState to 1, and 0
                  // sets it to 0. Values 1 to 8 also select the collection rate 2, 5, 10, 20, 25,
                  // 50, 100 or 200 ms, so 3 stores 10; other values leave the rate unchanged. Any
                  // other second field marks a data line, with item 2 as the timestamp and item 3
                  // as the detector value.
                  string actionData = items[2];
                  if (actionData == "SET")
                  {
                    int dataSetting = int.Parse(items[3], CultureInfo.InvariantCulture);
                    if (dataSetting != 0)
                    {
                      m_prop_acqState.Update(1);
                    }
                    else
                    {
                      m_prop_acqState.Update(0);
                    }
                    CalculateReady();

                    double? wishedDCR = null;
                    switch (int.Parse(items[3], CultureInfo.InvariantCulture))
                    {
                      case 1:
                        wishedDCR = 2.0;
                        break;
                      case 2:
                        wishedDCR = 5.0;
                        break;
                      case 3:
                        wishedDCR = 10.0;
                        break;
                      case 4:
                        wishedDCR = 20.0;
                        break;
                      case 5:
                        wishedDCR = 25.0;
                        break;
                      case 6:
                        wishedDCR = 50.0;
                        break;
                      case 7:
                        wishedDCR = 100.0;
                        break;
                      case 8:
                        wishedDCR = 200.0;
                        break;
                    }

                    if (wishedDCR.HasValue)
                    {
                      m_prop_DCR.Update(wishedDCR);
                    }
                    break;
                  }
                  else
                  {
                    // Each data line refreshes the time that CheckDataTimeout watches.
                    m_mostRecentDataTime = DateTime.Now;
                    ParseCadDataStream(items);
                    break;
                  }
                }

              // Gas

              case "GAS":
                {
                  // The gas state is taken as reported, even when it was not changed through this
                  // driver. Readiness is not recalculated in this branch.
                  int gasState = int.Parse(items[2], CultureInfo.InvariantCulture);
                  // Presume other applications started/stopped the gas.
                  m_prop_GasState.Update(gasState);
                  break;
                }

              // Status

              case "STATUS":
                {
                  // ENABLE only acknowledges the enable command. Any other action is an
                  // asynchronous status record.
                  string action = items[2];
                  if (action == "ENABLE")
                  {
                    break;		        // ignore ack response
                  }
                  ParseCadAsyncStatus(items);

                  break;
                }

              // CAD Range

              case "RANGE":
                {
                  if (Driver.Channel(0) != null)
                  {
                    Driver.Channel(0).GainRangeCad = int.Parse(items[2], CultureInfo.InvariantCulture);
                  }
                  break;
                }

              // CAD Filter Index

              case "FILTER":
                {
                  if (Driver.Channel(0) != null)
                  {
                    Driver.Channel(0).FilterIndexCad = int.Parse(items[2], CultureInfo.InvariantCulture);
                  }
                  break;
                }

              // CAD Offset

              case "OFFSET":
                {
                  if (Driver.Channel(0) != null)
                  {
                    Driver.Channel(0).Offset = int.Parse(items[2], CultureInfo.InvariantCulture);
                  }
                  break;
                }

              // Download

              case "DOWNLOAD":
                {
                  // DOWNLOAD carries gain range, filter index and offset in items 3 to 5, the same
                  // values that the RANGE, FILTER and OFFSET replies carry one at a time.
                  if (Driver.Channel(0) != null)
                  {
                    Driver.Channel(0).GainRangeCad = int.Parse(items[3], CultureInfo.InvariantCulture);
                    Driver.Channel(0).FilterIndexCad = int.Parse(items[4], CultureInfo.InvariantCulture);
                    Driver.Channel(0).Offset = int.Parse(items[5], CultureInfo.InvariantCulture);
                  }
                  break;
                }

              case "FETCH":
                {
                  string action = items[2];
                  switch (action)
                  {
                    case "STATUS":
                      {
                        ParseCadFetchStatus(items);
                        break;
                      }

                    default:
                      {
                        break;      // IMPORTANT - do not remove, although seems to be redundant relative to the default behavior
                      }
                  }
                  break;
                }

              default:
                {
                  throw new FormatException();
                }
            }
            break;
          }

        // Raw data

        case "RAW":
          // RAW replies are accepted only in the MANUAL form. CLEAR_ERROR may carry an extra field
          // that is placed in the message, ERASE logs a fixed message, and other manual actions
          // are ignored.
          if (items[1] == "MANUAL")
          {
            switch (items[2])
            {
              case "CLEAR_ERROR":
                if (items.Length > 3)
                {
                  Device.AuditMessage(AuditLevelC0, string.Format(CultureInfo.InvariantCulture, Resources.msg_ManufServiceLogSectorClearedFormatted, items[3]));
                }
                else
                {
                  Device.AuditMessage(AuditLevelC0, Resources.msg_ManufServiceLogSectorCleared);
                }
                break;
              case "ERASE":
                Device.AuditMessage(AuditLevelC0, Resources.msg_ManufErrorLogCleared);
                break;
              default:
                break;
            }
            break;
          }
          else
          {
            throw new FormatException();
          }

        default:
          {
            throw new FormatException();
          }
      }
    }
    /// <summary>
    /// Turns one data line into a stored point on channel 0. The time is the acquisition-relative
    /// value from TimestampMs plus Driver.Comm.DemoOffsetMs(), and that value is also written to
    /// the trace output. With no channel, the value is parsed but not stored.
    /// </summary>
    private void ParseCadDataStream(string[] resp)
    {
      int timestampMs = TimestampMs(resp[2]);
      timestampMs += Driver.Comm.DemoOffsetMs();
      string trace = string.Format(CultureInfo.CurrentCulture, "CAD,DATA(timeStampMs)\t{0}", timestampMs);
      Trace.WriteLine(trace);

      double detResp = ParseDouble(resp[3]);
      if (Driver.Channel(0) != null)
      {
        Driver.Channel(0).StorePoint(timestampMs, detResp);
      }
    }
    /// <summary>
    /// Parses a number with the invariant culture, so the decimal separator is a period whatever
    /// the host locale. A sign, an exponent and surrounding spaces are accepted; for example, "
    /// -2.5E-12" parses to -2.5E-12. Anything else throws FormatException, which OnTextModeResponse
    /// reports.
    /// </summary>
    private static double ParseDouble(string resp)
    {
      double ret = double.Parse(
          resp, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
          NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint |
          NumberStyles.AllowThousands | NumberStyles.AllowExponent,
          CultureInfo.InvariantCulture);
      return ret;
    }
    /// <summary>
    /// Converts a CAD timestamp to milliseconds since acquisition start. The text is left-padded to
    /// eight characters and split into two hex digits for hours, two for minutes and four whose
    /// value is added as milliseconds. The hours field feeds only the backward-jump warning; the
    /// returned value takes its hours from m_hours. Example: "0A1B0100" gives hours 10, minutes 27
    /// and 256, a day value of 37,620,256, and a return of 1,620,256 when m_hours is 0.
    /// </summary>
    private int TimestampMs(string response)
    {
      //Timestamps are ASCII-hex, with an estimated u-second resolution, as follows:
      //a) The first two characters specify the hour of the day, limited to range 0 to 23.
      //b) The second two characters specify the current minute, limited to 0 to 59.
      //c) The remaining four characters specify the time to 1/16th second resolution.

      response = response.PadLeft(8, '0');		// add leading zeros if missing

      const int charsPerGroup = 2;
      string hourHex = response.Substring(0 * charsPerGroup, charsPerGroup);
      string minHex = response.Substring(1 * charsPerGroup, charsPerGroup);
      // Substring(4, 4) reads only the first eight characters, so any characters beyond them are
      // ignored.
      string msHex = response.Substring(2 * charsPerGroup, 2 * charsPerGroup);

      int hours = int.Parse(hourHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
      int minutes = int.Parse(minHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
      int milliseconds = int.Parse(msHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

      //Return timestamp in ms
      int timestampThisDay = (((hours * 60) + minutes) * 60 * 1000) + milliseconds;

      // A day value lower than the previous one is only logged; the point is still returned.
      if (m_previousTimestampMs.HasValue && timestampThisDay < m_previousTimestampMs.Value)
      {
        string messageFormat = string.Format(CultureInfo.InvariantCulture,
            Resources.warn_timestamp, response, m_previousTimestampMs.Value, timestampThisDay);
        Device.AuditMessage(AuditLevelC0, messageFormat);
      }
      m_previousTimestampMs = timestampThisDay;
      // A minute value lower than the previous one is taken as an hour rollover; for example, 59
      // followed by 0 increments m_hours. These fields keep their values between calls on this
      // instance.
      if (m_previousMinutes.HasValue && minutes < m_previousMinutes.Value)
      {
        ++m_hours;
        string messageFormat = string.Format(CultureInfo.InvariantCulture,
            Resources.warn_minutewrap, response, m_previousMinutes.Value, minutes, m_hours);
        Device.AuditMessage(AuditLevelC0, messageFormat);
      }
      m_previousMinutes = minutes;

      // Example: after one rollover, minutes 0 and a millisecond part of 512 give 3,600,512 ms.
      int acqTimestampMs = (((m_hours * 60) + minutes) * 60 * 1000) + milliseconds;
      return acqTimestampMs;
    }
    /// <summary>
    /// The FETCH,STATUS reply and the asynchronous STATUS push share one field layout, so both end
    /// in ParseStatusDataPart.
    /// </summary>
    private void ParseCadFetchStatus(string[] resp)
    {
      // This is an opportunistic status update that came after a fetch was requested, which uses the least
      // time in the data acquisition time budget.

      ParseStatusDataPart(resp);
    }
    private void ParseCadAsyncStatus(string[] resp)
    {
      // This is an asynchronous Push of status data, which will only happen if enabled.

      ParseStatusDataPart(resp);
    }
    /// <summary>
    /// Reads a status record by fixed field positions and pushes the values into input ports,
    /// properties and trend channels, then recalculates readiness. Fields 3 and 5 are bit words,
    /// and fields 6 to 10 are measurements present in every record. Fields 11 to 21 are read only
    /// when the record has exactly 22 fields, and fields 13 and 19 are never read. The flow, ratio,
    /// voltage and current plots run in both cases.
    /// </summary>
    private void ParseStatusDataPart(string[] resp)
    {
      // Relay states (contacts)

      int statusFlags = int.Parse(resp[3], CultureInfo.InvariantCulture);
      // Bits 0, 1 and 2 drive input ports 0 to 2, and bit 8 drives port 3. Example: 261 (0x105)
      // sets ports 0, 2 and 3 and clears port 1.
      bool state0 = (statusFlags & 0x0001) == 0x0001;
      Driver.InputPort(0).Update(state0);						//	InputState0
      bool state1 = (statusFlags & 0x0002) == 0x0002;
      Driver.InputPort(1).Update(state1);						//	InputState1
      bool state2 = (statusFlags & 0x0004) == 0x0004;
      Driver.InputPort(2).Update(state2);						//	InputState2
      bool state8 = (statusFlags & (1 << 8)) == (1 << 8);
      Driver.InputPort(3).Update(state8);						//	InputState8

      // HTGC Gas state
      // HTGC Drain

      int gasAndDrainControl = int.Parse(resp[5], CultureInfo.InvariantCulture);
      // Bit 1 means gas on and bit 3 means drain control. Example: 10 (0x0A) sets both, while 2
      // sets gas only and switches the drain pump property to 0.
      bool gasState = (gasAndDrainControl & 0x0002) == 0x0002;
      bool drainControl = (gasAndDrainControl & 0x0008) == 0x0008;
      m_prop_drainPump.Update(drainControl ? 1 : 0);
      m_prop_GasState.Update(gasState ? 1 : 0);

      // Gas Pressure, psi

      double gasPressure = ParseDouble(resp[6]);
      // The pressure from the status record is also plotted on the regulator pressure trend
      // channel.
      m_prop_gasPressure.Update(gasPressure);
      PlotGasRegPressure(gasPressure);

      // Total Flow, ml/min

      double totalFlow = ParseDouble(resp[7]);
      m_prop_totalFlow.Update(totalFlow);

      // Gas Flow Ratio, fraction

      double gasFlowRatio = ParseDouble(resp[8]);
      m_prop_gasFlowRatio.Update(gasFlowRatio);

      // Charger Voltage, kV

      double chargerVoltage = ParseDouble(resp[9]);
      m_prop_chargerVoltage.Update(chargerVoltage);

      // Charger Current, uA

      double chargerCurrent = ParseDouble(resp[10]);
      m_prop_chargerCurrent.Update(chargerCurrent);

      // A record of any other length skips these fields, so the evaporator, engine and
      // electrometer values keep their last reported values.
      if (resp.Length == 22)
      {

        // Trap Voltage, volts

        double trapVoltage = ParseDouble(resp[11]);
        m_prop_trapVoltage.Update(trapVoltage);
        PlotTrapVoltage(trapVoltage);

        // Evaporator Tube Temperature, Celsius

        double evapTubeTemp = ParseDouble(resp[12]);
        PlotEvapTubeTemp(evapTubeTemp);

        // Save the filter index and range values returned in a live status of the CAD measurement mechanism.

        int filterIndex = int.Parse(resp[14], CultureInfo.InvariantCulture);
        if (Driver.Channel(0) != null)
        {
          Driver.Channel(0).FilterIndexCad = filterIndex;
        }

        int gainRange = int.Parse(resp[15], CultureInfo.InvariantCulture);
        if (Driver.Channel(0) != null)
        {
          Driver.Channel(0).GainRangeCad = gainRange;
        }

        // Evaporator Temperature Control Status

        int evapTempCtrlStatus = int.Parse(resp[16], CultureInfo.InvariantCulture);
        m_prop_Evaporator_Temperature_Status.Update(evapTempCtrlStatus);

        // Electrometer Temperature, Celsius

        double electromTemp = ParseDouble(resp[17]);
        m_prop_Electrometer_Temperature.Update(electromTemp);
        PlotElectromTemp(electromTemp);

        // Autozero Offset, A

        double autozeroOffset = ParseDouble(resp[18]);
        // The reported offset is multiplied by 1.0E+12 before it is stored. For example, 2.5E-12
        // is shown as 2.5.
        m_prop_Autozero_Offset.Update(autozeroOffset * 1.0E+12);    // Chromeleon wants to see pA here, not A.

        // resp[19] - spare status flags

        // Engine Temperature, Celsius

        double engineTemp = ParseDouble(resp[20]);
        int engineTempCtrlStatus = int.Parse(resp[21], CultureInfo.InvariantCulture);
        m_prop_Engine_Temperature_Status.Update(engineTempCtrlStatus);

        // A control status of 0 clears the temperature, which removes it from the CalculateReady
        // comparison; otherwise the value read above is stored.
        if (evapTempCtrlStatus == 0)
        {
          m_prop_Evaporator_Temperature.Update(null); // N.C.
        }
        else
        {
          m_prop_Evaporator_Temperature.Update(evapTubeTemp);
        }

        if (engineTempCtrlStatus == 0)
        {
          m_prop_Engine_Temperature.Update(null); // N.C.
        }
        else
        {
          m_prop_Engine_Temperature.Update(engineTemp);
        }
      }

      PlotTotalFlow(totalFlow);
      PlotFlowRatio(gasFlowRatio);
      PlotHighVoltage(chargerVoltage);
      PlotChargerCurrent(chargerCurrent);

      CalculateReady();
    }
    /// <summary>
    /// Handles an ERROR,code,"text" reply. The text shown is the localized resource named errCode
    /// plus the code, such as errCode116, or the device text without quotes if no such resource
    /// exists. The code chooses the audit level, whether the command identifier is appended in
    /// brackets, and whether the run is aborted (the 29000 group). Unknown codes throw
    /// FormatException and are reported as an unknown reply, skipping everything after the switch.
    /// </summary>
    private void ParseError(string response, string propertyID)
    {
      string[] items = response.Split(',');
      int code = int.Parse(items[1], CultureInfo.InvariantCulture);
      string errText = items[2].Trim('"');

      string localizedErrText = Resources.ResourceManager.GetString(
          "errCode" + code.ToString(CultureInfo.InvariantCulture), Resources.Culture);

      if (localizedErrText == null)
      {
        localizedErrText = errText;
      }

      AuditLevel errorLevel = AuditLevel.Error;
      bool logCommunicationsError = false;
      // Example: code 2 for command SYSTEM:GAS is logged at CommandErrorAuditLevel as the text
      // followed by [SYSTEM:GAS]. Code 205 stays at Error with no bracket, and code 15000 is a
      // warning.
      switch (code)
      {
        case 0:     // syntax error
        case 1:     // wrong number of parameters
        case 2:     // parameter out of range
        case 100:   // bad identifier
        case 101:   // high voltage shutdown limit exceeded
        case 102:   // trap voltage shutdown limit exceeded
        case 103:   // evaporator temperature shutdown limit exceeded
        case 104:   // cad temperature shutdown limit exceeded
        case 105:   // gas pressure shutdown limit exceeded
        case 106:   // reserved
        case 107:   // no gas shutdown limit exceeded
        case 108:   // electrometer scale
        case 112:   // electrometer temperature shutdown limit exceeded
        case 115:   // negative gas pressure
        case 116:   // Autozero shutdown limit exceeded
          errorLevel = CommandErrorAuditLevel;
          logCommunicationsError = true;
          break;
        case 200:
        case 201:
        case 202:
        case 210:
        case 215:
        case 999:
          logCommunicationsError = true;
          break;
        case 205:
        case 220:
        case 225:
        case 230:
        case 235:
        case 236:
          break;
        case 15000:     // corona is off
        case 15001:     // no gated events
        case 15002:     // baseline restart not required, no action taken
        case 15008:     // trap is off
        case 15009:     // electrometer scale
        case 15010:     // electrometer offset range
        case 15011:     // electrometer temperature
        case 15012:     // autozero interval
        case 15013:     // autozero preferred offset
        case 15014:     // flood sensor flooding is ignored
        case 15999:     // electrometer autozeroing, no individual affected parameter
          errorLevel = AuditLevel.Warning;
          break;
        // All cases of 29000 errors: we got these when we tried to
        // tell the CAD to run; it's certainly not normal operation.
        case 29000:     // corona is off
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29002:     // gas flow < 0
          // Codes 29002 and 29003 also move FlowRatioState to Low (-1) or High (+1), and only a
          // CAD RUN 1 reply moves it back to Normal.
          m_prop_flowRatioState.Update(-1);
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29003:     // gas flow > 9
          m_prop_flowRatioState.Update(+1);
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29004:     // electrometer scale
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29006:     // trap is off
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29007:     // electrometer offset range
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29008:     // electrometer temperature
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29009:     // autozero interval
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29011:     // evaporator temperature
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29012:     // cad temperature
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29013:     // pressure transducer
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29014:     // no gas flow
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        case 29999:     // negative gas pressure
          errorLevel = AuditLevel.Error;
          RunAborted();
          break;
        default:
          throw new FormatException(Resources.unknown_error_code);
      }

      string messageFormat;
      if (logCommunicationsError)
      {
        messageFormat = string.Format(CultureInfo.CurrentCulture,
            "{0} [{1}]", localizedErrText, propertyID);
      }
      else
      {
        messageFormat = string.Format(CultureInfo.CurrentCulture, "{0}", localizedErrText);
      }

      Device.AuditMessage(errorLevel, messageFormat);
      ErrorText = localizedErrText;
      ErrorCode = code;

      if (propertyID == "CAD:AUTOZ")
      {
        m_AutozeroInProgress = false;
      }
      CalculateReady();
    }
    /// <summary>
    /// ParseError uses these write-only setters to update the last-error properties.
    /// </summary>
    private string ErrorText
    {
      set
      {
        m_prop_LastErrorText.Update(value);
      }
    }
    private int ErrorCode
    {
      set
      {
        m_prop_LastErrorCode.Update(value);
      }
    }
    /// <summary>
    /// Every 29000-group error calls this. It ends data delivery through Driver.NoMoreData and sets
    /// channel 0's flow state to 0, the value that CheckDeviceReady warns about.
    /// </summary>
    private void RunAborted()
    {
      // Force Chromeleon to report device not ready by declaring no more data coming
      Driver.NoMoreData();
      // ... and if our internal notion of whether we're flowing, reflect that also
      if (Driver.Channel(0) != null)
      {
        Driver.Channel(0).DetectorFlowState = 0; //not flowing
      }
    }
    /// <summary>
    /// Each plot helper stamps the value with the local wall-clock time in milliseconds.
    /// DateTime.Ticks counts 100-nanosecond units, so dividing by 10,000 gives milliseconds; 25,000
    /// ticks become 2 ms after integer division. The point is dropped when the driver has no
    /// matching trend channel.
    /// </summary>
    private void PlotTotalFlow(double flow)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.TotalFlow() != null)
      {
        Driver.TotalFlow().StorePoint(gcTimeMs, flow);
      }
    }
    private void PlotFlowRatio(double ratio)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.FlowRatio() != null)
      {
        Driver.FlowRatio().StorePoint(gcTimeMs, ratio);
      }
    }
    private void PlotHighVoltage(double hv)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.HighVoltage() != null)
      {
        Driver.HighVoltage().StorePoint(gcTimeMs, hv);
      }
    }
    private void PlotTrapVoltage(double tv)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.TrapVoltage() != null)
      {
        Driver.TrapVoltage().StorePoint(gcTimeMs, tv);
      }
    }
    private void PlotEvapTubeTemp(double evapTubeTemp)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.EvapTubeTemp() != null)
      {
        Driver.EvapTubeTemp().StorePoint(gcTimeMs, evapTubeTemp);
      }
    }
    private void PlotChargerCurrent(double chargerCurrent)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.ChargerCurrent() != null)
      {
        Driver.ChargerCurrent().StorePoint(gcTimeMs, chargerCurrent);
      }
    }
    private void PlotElectromTemp(double electromTemp)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.ElectromTemp() != null)
      {
        Driver.ElectromTemp().StorePoint(gcTimeMs, electromTemp);
      }
    }
    /// <summary>
    /// Fed from the pressure in the status record, not from GAS_REG,DISPLAY replies.
    /// </summary>
    private void PlotGasRegPressure(double gasRegPressure)
    {
      long gcTimeMs = DateTime.Now.Ticks;
      gcTimeMs /= 10000L;
      if (Driver.GasRegPressure() != null)
      {
        Driver.GasRegPressure().StorePoint(gcTimeMs, gasRegPressure);
      }
    }
    /// <summary>
    /// DDK and Device return null until Create has run.
    /// </summary>
    internal IDDK DDK
    {
      get
      {
        return m_ddk;
      }
    }
    internal IDevice Device
    {
      get
      {
        return m_dev;
      }
    }
    internal Driver Driver
    {
      get
      {
        return m_driver;
      }
    }
    /// <summary>
    /// Returns whatever On_DemoFileName last stored.
    /// </summary>
    internal string DemoFileName
    {
      get
      {
        return m_prop_demoFileName.Value;
      }
    }
    /// <summary>
    /// Returns the collection rate that a PreflightTracker reports for the given run context. The
    /// result is nullable, so callers must handle a missing value.
    /// </summary>
    internal double? Preflight_DCR(IRunContext rc)
    {
      var prefTracker = new PreflightTracker(rc);
      double? dcr = prefTracker.CurrentValue(m_prop_DCR);
      return dcr;
    }
    /// <summary>
    /// Reading this throws InvalidOperationException if the property holds no value. Create sets 10
    /// and On_DCR stores only defined values.
    /// </summary>
    internal double DCR
    {
      get
      {
        return m_prop_DCR.Value.Value;
      }
    }
    /// <summary>
    /// Never returns null: an uncreated property and an unset value both give an empty string.
    /// </summary>
    internal string FirmwareVersionModule
    {
      get
      {
        if (null == m_prop_FirmwareVersion)
        {
          return "";
        }
        return (m_prop_FirmwareVersion.Value ?? "");
      }
    }
    internal bool AutozeroInProgress
    {
      get
      {
        return m_AutozeroInProgress;
      }
    }
    /// <summary>
    /// Write-only switch that pauses DoPoll while a download runs.
    /// </summary>
    internal bool IsDownloading
    {
      set
      {
        m_isDownloading = value;
      }
    }
    /// <summary>
    /// Unwraps the new value of an int property setter. An undefined value throws ArgumentException
    /// with the internal-error text. Callers queue their command only after this returns, so an
    /// undefined value sends nothing.
    /// </summary>
    private static int Int32FromIntEventArgs(SetPropertyEventArgs e)
    {
      var args = e as SetIntPropertyEventArgs;
      if (!args.NewValue.HasValue)
      {
        throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
      }
      return args.NewValue.Value;
    }

    /// <summary>
    /// Double version of the int helper above, with the same rule for undefined values.
    /// </summary>
    private static double DoubleFromDoubleEventArgs(SetPropertyEventArgs e)
    {
      var args = e as SetDoublePropertyEventArgs;
      if (!args.NewValue.HasValue)
      {
        throw new ArgumentException(Resources.ae_internalError_expressionHasUndefinedValue);
      }
      return args.NewValue.Value;
    }

    /// <summary>
    /// Off stops the gas with SYSTEM:GAS 0 and then stops the CAD; On starts the gas with CAD:GAS 1
    /// and then runs the CAD. The property is not updated here; GAS replies and the status word set
    /// it later. Values other than 0 and 1 queue nothing.
    /// </summary>
    private void On_SetGasState(SetPropertyEventArgs e)
    {
      int idx = Int32FromIntEventArgs(e);
      if (idx == 0)			// Off
      {
        TaskSend("SYSTEM:GAS", 0);
        TaskSend("CAD:RUN", 0);
      }
      if (idx == 1)			// On
      {
        TaskSend("CAD:GAS", 1);
        TaskSend("CAD:RUN", 1);
      }
    }
    /// <summary>
    /// Rejects changes during acquisition with a warning and leaves the property unchanged.
    /// Otherwise it stores the value and has the driver recompute its interval-dependent
    /// properties.
    /// </summary>
    private void On_DCR(SetPropertyEventArgs e)
    {
      // Disallow changing the DCR while data acquisition is in progress.
      if (Driver.IsAcqRunning())
      {
        Device.AuditMessage(AuditLevel.Warning, Resources.warn_CannotChangeDCR);
        return;
      }

      m_prop_DCR.Update(DoubleFromDoubleEventArgs(e));

      Driver.SetDcrIntervalProperties(false);
    }
    /// <summary>
    /// Queues the new nominal temperature. If evaporator heating is known to be off, it also queues
    /// heating on, sets TempCtrl to 1 locally and logs the value; when TempCtrl has no value,
    /// heating is left alone. The nominal property itself is set only by an EVAP_HEAT,TEMP reply.
    /// </summary>
    private void On_SetEvaporator_Temperature_Nominal(SetPropertyEventArgs e)
    {
      int evapTemp = Int32FromIntEventArgs(e);
      TaskSend("SYSTEM:EVAP_HEAT,TEMP", evapTemp);

      if (m_prop_Evaporator_TempCtrl.Value.HasValue)
      {
        if (m_prop_Evaporator_TempCtrl.Value.Value == 0) // if heating is off, then turn it on
        {
          TaskSend("SYSTEM:EVAP_HEAT,POWER", 1); // turn it on locally
          m_prop_Evaporator_TempCtrl.Update(1);
          m_prop_Evaporator_TempCtrl.LogValue(); // trigger a Load balance check
        };
      }
    }
    private void On_SetEvaporator_TempCtrl(SetPropertyEventArgs e)
    {
      int evapTempCtrl = Int32FromIntEventArgs(e);
      TaskSend("SYSTEM:EVAP_HEAT,POWER", evapTempCtrl);
    }
    /// <summary>
    /// These settings live only in the driver: nothing is sent, the value is stored and readiness
    /// is recalculated at once.
    /// </summary>
    private void On_SetEvaporator_WaitForTempReady(SetPropertyEventArgs e)
    {
      int waitTempReady = Int32FromIntEventArgs(e);
      m_prop_Evaporator_WaitForTempReady.Update(waitTempReady);
      CalculateReady();
    }
    private void On_SetEvaporator_WaitForTempReadyDelta(SetPropertyEventArgs e)
    {
      double waitTempDelta = DoubleFromDoubleEventArgs(e);
      m_prop_Evaporator_WaitForTempReadyDelta.Update(waitTempDelta);
      CalculateReady();
    }
    /// <summary>
    /// True only when the flag holds 1; an unset flag counts as not waiting.
    /// </summary>
    private bool Evaporator_WaitForTempReady()
    {
      if (m_prop_Evaporator_WaitForTempReady.Value.HasValue)
      {
        if (m_prop_Evaporator_WaitForTempReady.Value.Value == 1) // if 'WaitForTempReady' is 'enabled'
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Heating on or off is sent as given, and ENG_HEAT,POWER replies refresh the property.
    /// </summary>
    private void On_SetEngine_TempCtrl(SetPropertyEventArgs e)
    {
      int engineTempCtrl = Int32FromIntEventArgs(e);
      TaskSend("SYSTEM:ENG_HEAT,POWER", engineTempCtrl);
    }
    private void On_SetEngine_WaitForTempReady(SetPropertyEventArgs e)
    {
      int waitTempReady = Int32FromIntEventArgs(e);
      m_prop_Engine_WaitForTempReady.Update(waitTempReady);
      CalculateReady();
    }
    private void On_SetEngine_WaitForTempReadyDelta(SetPropertyEventArgs e)
    {
      double waitTempDelta = DoubleFromDoubleEventArgs(e);
      m_prop_Engine_WaitForTempReadyDelta.Update(waitTempDelta);
      CalculateReady();
    }
    private bool Engine_WaitForTempReady()
    {
      if (m_prop_Engine_WaitForTempReady.Value.HasValue)
      {
        if (m_prop_Engine_WaitForTempReady.Value.Value == 1) // if 'WaitForTempReady' is 'enabled'
        {
          return true;
        }
      }
      return false;
    }
    private void On_DemoFileName(SetPropertyEventArgs e)
    {
      var args = e as SetStringPropertyEventArgs;
      m_prop_demoFileName.Update(args.NewValue);
    }
    /// <summary>
    /// Any value other than 1 counts as off.
    /// </summary>
    private void On_AcqState(SetPropertyEventArgs e)
    {
      int state = Int32FromIntEventArgs(e);
      if (state == 1) // ON
      {
        m_last_acqState = 1;
      }
      else
      {
        m_last_acqState = 0;
      }
      RestoreLastAcqOn();

    }
    /// <summary>
    /// Starts or stops acquisition through the driver according to m_last_acqState.
    /// </summary>
    private void RestoreLastAcqOn()
    {
      if (m_last_acqState == 1)
      {
        Driver.StartAcq();
      }
      else
      {
        Driver.StopAcq();
      }
    }
    /// <summary>
    /// Sends the free text from the required String parameter, with an empty value, through the
    /// string overload. Its reply is parsed like any other, so an unrecognised reply is reported as
    /// unknown.
    /// </summary>
    private void On_CmdString(CommandEventArgs e)
    {
      var val = e.ParameterValue(m_cmd_CmdString.FindParameter("String")) as IStringParameterValue;
      String cmd_param = val.Value;

      TaskSend(cmd_param, "");
    }
    /// <summary>
    /// Repeats the type's bounds of 500000 to 5000000; a value outside them queues nothing.
    /// </summary>
    private void On_SetElectrometerScale(SetPropertyEventArgs args)
    {
      int scale = Int32FromIntEventArgs(args);
      if (scale >= 500000 && scale <= 5000000)
      {
        TaskSend("SYSTEM:REMOTE,ELECTROFACTOR", scale);
      }
    }
    /// <summary>
    /// Sends the value as invariant text, so 60.5 becomes "60.5", and only when it lies within 55
    /// to 65 psi.
    /// </summary>
    private void On_SetGasRegPressure_Nominal(SetPropertyEventArgs e)
    {
      double GasRegPressure_Nominal = DoubleFromDoubleEventArgs(e);
      if (GasRegPressure_Nominal >= 55.0 && GasRegPressure_Nominal <= 65.0)
      {
        TaskSend("SYSTEM:GAS_REG,PRESSURE", GasRegPressure_Nominal.ToString(CultureInfo.InvariantCulture));
      }
    }
    /// <summary>
    /// Example: 0.75 queues 75. The cast truncates toward zero, so any fraction of a percent is
    /// dropped.
    /// </summary>
    private void On_SetGasRegMicroLcFactor(SetPropertyEventArgs e)
    {
      double factorValue = DoubleFromDoubleEventArgs(e);
      if (factorValue >= 0.5D && factorValue <= 1.0D)
      {
        var prozent = (int)(100.0D * factorValue);
        TaskSend("SYSTEM:GAS_REG,DUAL_FLOW,FACTOR", prozent);
      }
    }
    /// <summary>
    /// The factor is sent as invariant text and then saved with SYSTEM:SAVE,FACT, whose reply is
    /// logged.
    /// </summary>
    private void On_SetSignalCalibration(SetPropertyEventArgs args)
    {
      double signalCalibrationValue = DoubleFromDoubleEventArgs(args);
      if (signalCalibrationValue >= 0.5D && signalCalibrationValue <= 1.5D)
      {
        TaskSend("SYSTEM:SIG_CAL,FACTOR", signalCalibrationValue.ToString(CultureInfo.InvariantCulture));
        TaskSend("SYSTEM:SAVE,FACT");
      }
    }
    /// <summary>
    /// Only 0 and 1 are forwarded, unchanged.
    /// </summary>
    private void On_SetDrainPumpSpeed(SetPropertyEventArgs e)
    {
      int drainPumpSpeed = Int32FromIntEventArgs(e);
      if (drainPumpSpeed == 0)
      {
        TaskSend("SYSTEM:DRAIN_PUMP,SPEED", 0);
      }
      if (drainPumpSpeed == 1)
      {
        TaskSend("SYSTEM:DRAIN_PUMP,SPEED", 1);
      }
    }
    private void On_SetGasRegMode(SetPropertyEventArgs e)
    {
      int gasRegMode = Int32FromIntEventArgs(e);
      if (gasRegMode == 0)
      {
        TaskSend("SYSTEM:GAS_REG,DUAL_FLOW,MODE", 0);
      }
      if (gasRegMode == 1)
      {
        TaskSend("SYSTEM:GAS_REG,DUAL_FLOW,MODE", 1);
      }
    }
    /// <summary>
    /// Runs at preflight, not when the value is applied. It warns when a program would switch the
    /// drain pump off and sends nothing.
    /// </summary>
    private void On_PreflightSetDrainPump(SetPropertyEventArgs args)
    {
      var val = args as SetIntPropertyEventArgs;
      if (val.NewValue.HasValue == true)
      {
        if (val.NewValue.Value == 0)
        {
          Device.AuditMessage(AuditLevel.Warning, Resources.warn_drain_pump_off);
        }
      }
    }
    private void On_SetDrainPump(SetPropertyEventArgs e)
    {
      int drainPump = Int32FromIntEventArgs(e);
      if (drainPump == 0)
      {
        TaskSend("SYSTEM:DRAIN_PUMP,STATUS", 0);
      }
      if (drainPump == 1)
      {
        TaskSend("SYSTEM:DRAIN_PUMP,STATUS", 1);
      }
    }
    /// <summary>
    /// Inverts the value as described for the Alarms property: Enabled (1) queues SKIP 0 and
    /// Disabled (0) queues SKIP 1.
    /// </summary>
    private void On_SetAlarm(SetPropertyEventArgs e)
    {
      int state = Int32FromIntEventArgs(e);
      if (state == 0)
      {
        TaskSend("SYSTEM:ALARM,SKIP", 1);
      }
      if (state == 1)
      {
        TaskSend("SYSTEM:ALARM,SKIP", 0);
      }
    }
    /// <summary>
    /// Ignores a request while an autozero is flagged as in progress. Otherwise it queues CAD:AUTOZ
    /// and recalculates readiness around the request.
    /// </summary>
    private void On_Autozero(CommandEventArgs e)
    {
      if (m_AutozeroInProgress == true)
      {
        return;
      }

      m_AutozeroInProgress = true;
      CalculateReady();
      TaskSend("CAD:AUTOZ");
      m_AutozeroInProgress = false;
      CalculateReady();
    }
    private void On_UpdateWellness(CommandEventArgs args)
    {
      PollWellnessStatus();
    }
    /// <summary>
    /// Returns one flag per channel; the array has a single element, for channel 0. The flag is set
    /// when any program step is an AcqOn command owned by that channel's device.
    /// </summary>
    private bool[] PreflightHasAcqOn(PreflightEventArgs e)
    {
      var ret = new bool[1];
      var steps = e.RunContext.ProgramSteps;
      foreach (var step in steps)
      {
        var csi = step as ICommandStep;
        if (csi != null && csi.Command.Name == "AcqOn")
        {
          for (uint i = 0; i < ret.Length; ++i)  // for each channel in the Corona
          {
            if (Driver.Channel(i) != null && csi.Command.Owner.Equals(Driver.Channel(i).Device))
            {
              ret[i] = true;
            }
          }
        }
      }
      return ret;
    }
    private bool PreflightHasAnyAcqOn(PreflightEventArgs e)
    {
      var acqOn = PreflightHasAcqOn(e);
      return acqOn[0];
    }
    private void On_PreflightToRun(PreflightEventArgs e)
    {
    }
    /// <summary>
    /// Checks only programs that switch channel 0's acquisition on: first the flow state on ready
    /// checks, then the collection rate.
    /// </summary>
    private void On_PreflightEnd(PreflightEventArgs e)
    {
      if (PreflightHasAnyAcqOn(e))
      {
        CheckDeviceReady(e);
        CheckSingleMode(e);
      }
    }
    /// <summary>
    /// On ready checks only, warns when channel 0 reports flow state 0.
    /// </summary>
    private void CheckDeviceReady(PreflightEventArgs e)
    {
      Corona_CadChannel channel = Driver.Channel(0);
      if (e.RunContext.IsReadyCheck)
      {
        if (channel != null && channel.DetectorFlowState == 0)
        {
          Device.AuditMessage(AuditLevel.Warning, Resources.warn_flow_is_diverted);
        }
      }
    }
    private void CheckSingleMode(PreflightEventArgs e)
    {
      // (This assumes that no non-integration CADs are Coronas.)
      // For ready checks, we do the right thing: see if current value of collection rate
      // might turn out to be one of the bad values.
      // For run preflights, we mimic the current state (which moments before preflight, was ready.)
      // We check for command AcqOn, and if found, see whether the current DCR is good.  If we haven't
      // found it yet, the DCR is not right, show a message.  If we do find it, then no message yet.
      // And also look for assignments of the DCR.  If we find an assignment after an AcqOn, the collection
      // rate for the acquisition is incorrect and we show a message.
      double? currentDCR = null;
      // For a ready check, the starting rate is the precondition value. For a run preflight it
      // stays null, so the first AcqOn with no earlier DCR assignment gives no message.
      if (e.RunContext.IsReadyCheck)
      {
        var prefTracker = new PreflightTracker(e.RunContext);
        currentDCR = prefTracker.PreconditionValue(m_prop_DCR);
      }
      bool beforeAcqOn = false;
      foreach (IProgramStep step in e.RunContext.ProgramSteps)
      {
        ICommandStep commandStep = step as ICommandStep;
        // Only the first AcqOn triggers a check, using the rate known at that point.
        if (commandStep != null && commandStep.Command.Name == "AcqOn")
        {
          if (beforeAcqOn == false)
          {
            CheckDCR(currentDCR, true);
          }
          beforeAcqOn = true;
        }

        var propStep = step as IPropertyAssignmentStep;
        // An assignment without a value stops the whole check after one warning. An assignment
        // before the first AcqOn only updates the rate that AcqOn will check, and one after it is
        // checked at once. Example on SD: DCR = 25 followed by AcqOn passes, while AcqOn followed
        // by DCR = 15 warns.
        if (propStep != null && propStep.Property == m_prop_DCR)
        {
          var propVal = propStep.Value;
          var dblVal = propVal as IDoublePropertyValue;
          if (!dblVal.Value.HasValue)
          {
            Device.AuditMessage(AuditLevel.Warning, Resources.Cannot_perform_ready_check);
            return;
          }
          currentDCR = dblVal.Value.Value;
          // AcqOn wasn't found yet, so do not produce a message if the assignment is
          // after AcqOn, in all cases we are going to find it and check later.
          if (beforeAcqOn)
          {
            CheckDCR(currentDCR, false);
          }
        }
      }
    }
    /// <summary>
    /// Accepts 2, 5, 10, 20, 25, 50 and 100 ms, and 200 only on the RS configuration; any other
    /// known value warns with the configuration's recommended-rate message. A missing value warns
    /// that no check is possible unless allowEmpty is set, in which case it passes without a
    /// message. Example: 200 on SD warns with recommended_DCRs_100Hz.
    /// </summary>
    private void CheckDCR(double? currentDCR, bool allowEmpty)
    {
      if (!currentDCR.HasValue && !allowEmpty)
      {
        // Preflight checks are not possible when property values are indeterminate.
        Device.AuditMessage(AuditLevel.Warning, Resources.Cannot_perform_ready_check);
        return;
      }

      switch (currentDCR)
      {
        case 2.0:
        case 5.0:
        case 10.0:
        case 20.0:
        case 25.0:
        case 50.0:
        case 100.0:
        case 200.0 when Driver.Cfg.IsCoronaVeoRS():
          break;
        default:
          if (currentDCR.HasValue)
          {
            if (Driver.Cfg.IsCoronaVeoRS())
            {
              Device.AuditMessage(AuditLevel.Warning, Resources.recommended_DCRs_200Hz);
            }
            else
            {
              Device.AuditMessage(AuditLevel.Warning, Resources.recommended_DCRs_100Hz);
            }
          }
          break;
      }
    }
    /// <summary>
    /// Queue items for the three TaskSend overloads: command only, command with an int, and command
    /// with a string. Their fields are readonly, so a queued item cannot change before
    /// ProcessSendQueue sends it.
    /// </summary>
    private class SendTask_S
    {
      private readonly string m_id;

      public SendTask_S(string id)
      {
        m_id = id;
      }

      public string ID
      {
        get { return m_id; }
      }
    }
    private class SendTask_SI
    {
      private readonly string m_id;
      private readonly int m_value;

      public SendTask_SI(string id, int value)
      {
        m_id = id;
        m_value = value;
      }

      public string ID
      {
        get { return m_id; }
      }

      public int Value
      {
        get { return m_value; }
      }
    }
    private class SendTask_SS
    {
      private readonly string m_id;
      private readonly string m_value;

      public SendTask_SS(string id, string value)
      {
        m_id = id;
        m_value = value;
      }

      public string ID
      {
        get { return m_id; }
      }

      public string Value
      {
        get { return m_value; }
      }
    }
    /// <summary>
    /// Drains the queue in first-in, first-out order and passes each item to the Driver.Comm.Send
    /// overload that matches its type. The three task classes are unrelated, so exactly one branch
    /// sends each item. The loop re-checks the queue reference each time, so it stops early if
    /// Disconnect or AbortConnect drops the queue; items enqueued during the drain are sent in the
    /// same call.
    /// </summary>
    internal void ProcessSendQueue()
    {
      while (m_SendQueue != null && m_SendQueue.Count > 0)
      {
        Object voidTaskItem = m_SendQueue.Dequeue();
        var strTask = voidTaskItem as SendTask_S;
        if (strTask != null)
        {
          Driver.Comm.Send(strTask.ID);
        }
        var strIntTask = voidTaskItem as SendTask_SI;
        if (strIntTask != null)
        {
          Driver.Comm.Send(strIntTask.ID, strIntTask.Value);
        }
        var strStrTask = voidTaskItem as SendTask_SS;
        if (strStrTask != null)
        {
          Driver.Comm.Send(strStrTask.ID, strStrTask.Value);
        }
      }
    }
    /// <summary>
    /// Recomputes Ready and NotReadyCauses from the current property values. Starting from ready,
    /// it adds a cause for an autozero in progress, for evaporator and engine heating when waiting
    /// is enabled, and for gas switched off. A property without a value never blocks readiness.
    /// </summary>
    internal void CalculateReady()
    {
      var notReadyCausesItems = new StringBuilder();
      bool readyState = true;                         // start out assuming device is ready

      if (m_AutozeroInProgress)
      {
        notReadyCausesItems.Append(Resources.nrc1);
        readyState = false;                           // not ready while autozero is in progress
      }

      bool evaporatorStatusFault = false;
      if (Evaporator_WaitForTempReady())              // if 'WaitForTempReady' is 'enabled'
      {
        // A status outside 0 to 1, such as -1, is a fault. The temperature comparison below is
        // then skipped, so nrc5 is added only once.
        if (m_prop_Evaporator_Temperature_Status.Value.HasValue)
        {
          if (m_prop_Evaporator_Temperature_Status.Value.Value < 0
              || m_prop_Evaporator_Temperature_Status.Value.Value > 1)
          {
            notReadyCausesItems.Append(Resources.nrc5);
            readyState = false;							// not ready while wrong temperature status
            evaporatorStatusFault = true;
          }
        }
      }

      if (!evaporatorStatusFault && Evaporator_WaitForTempReady())              // if 'WaitForTempReady' is 'enabled'
      {
        if (m_prop_Evaporator_TempCtrl.Value.HasValue)
        {
          if (m_prop_Evaporator_TempCtrl.Value.Value == 1) // if Evaporator heating is 'On'
          {
            if (m_prop_Evaporator_Temperature.Value != null) // has value
            {
              if (m_prop_Evaporator_Temperature_Nominal.Value.HasValue)
              {
                if (m_prop_Evaporator_WaitForTempReadyDelta.Value != null) // has value
                {
                  // Example with nominal 35 and delta 5: 38.2 is 3.2 away and stays ready, while
                  // 41 is 6 away and adds nrc5. A difference of exactly 5 still counts as ready.
                  if (Math.Abs(m_prop_Evaporator_Temperature.Value.Value - m_prop_Evaporator_Temperature_Nominal.Value.Value)
                      > m_prop_Evaporator_WaitForTempReadyDelta.Value.GetValueOrDefault())
                  {
                    notReadyCausesItems.Append(Resources.nrc5);
                    readyState = false;							// not ready while temperature is being approached
                  }
                }
              }
            }
          }
        }
      }

      bool engineStatusFault = false;
      if (Engine_WaitForTempReady())              // if 'WaitForTempReady' is 'enabled'
      {
        if (m_prop_Engine_Temperature_Status.Value.HasValue)
        {
          if (m_prop_Engine_Temperature_Status.Value.Value < 0
              || m_prop_Engine_Temperature_Status.Value.Value > 1)
          {
            notReadyCausesItems.Append(Resources.nrc6);
            readyState = false;							// not ready while wrong temperature status
            engineStatusFault = true;
          }
        }
      }

      if (!engineStatusFault && Engine_WaitForTempReady())              // if 'WaitForTempReady' is 'enabled'
      {
        if (m_prop_Engine_TempCtrl.Value.HasValue)
        {
          if (m_prop_Engine_TempCtrl.Value.Value == 1) // if Engine heating is 'On'
          {
            if (m_prop_Engine_Temperature.Value != null) // has value
            {
              if (m_prop_Engine_Temperature_Nominal.Value.HasValue)
              {
                if (m_prop_Engine_WaitForTempReadyDelta.Value != null) // has value
                {
                  if (Math.Abs(m_prop_Engine_Temperature.Value.Value - m_prop_Engine_Temperature_Nominal.Value.Value)
                      > m_prop_Engine_WaitForTempReadyDelta.Value.GetValueOrDefault())
                  {
                    notReadyCausesItems.Append(Resources.nrc6);
                    readyState = false;							// not ready while temperature is being approached
                  }
                }
              }
            }
          }
        }
      }

      // Only a known gas state of 0 blocks readiness.
      if (m_prop_GasState.Value.HasValue)
      {
        if (m_prop_GasState.Value.Value == 0)
        {                 // gas is not ready
          notReadyCausesItems.Append(Resources.nrc7);
          readyState = false;                             // not ready while gas not ready
        }
      }

      // When at least one cause was appended, the last two characters of the joined text are
      // removed. The guard keeps Remove from being called with a negative start index on an empty
      // builder, which would throw.
      if (notReadyCausesItems.Length > 0)
      {
        notReadyCausesItems.Remove(notReadyCausesItems.Length - 2, 2);
      }
      m_prop_NotReadyCauses.Update(notReadyCausesItems.ToString());

      m_prop_ready.Update(readyState ? 1 : 0);
    }
    /// <summary>
    /// Each overload enqueues a task only while a queue exists, so calls before Connect or after
    /// Disconnect or AbortConnect are dropped without notice. Nothing is sent here;
    /// ProcessSendQueue sends the items later in the order they were queued.
    /// </summary>
    internal void TaskSend(String id)
    {
      if (m_SendQueue != null)
      {
        m_SendQueue.Enqueue(new SendTask_S(id));
      }
    }
    internal void TaskSend(String id, int value)
    {
      if (m_SendQueue != null)
      {
        m_SendQueue.Enqueue(new SendTask_SI(id, value));
      }
    }
    internal void TaskSend(String id, String value)
    {
      if (m_SendQueue != null)
      {
        m_SendQueue.Enqueue(new SendTask_SS(id, value));
      }
    }

    /// <summary>
    /// State for TimestampMs: the previous day value, the previous minutes field, and the count of
    /// minute rollovers that forms the hour part of returned timestamps. The null starting values
    /// suppress both warnings for the first data line.
    /// </summary>
    internal int? m_previousTimestampMs;
    internal int? m_previousMinutes;
    internal int m_hours;
  }
}
