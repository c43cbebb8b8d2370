/*
 * Exposes a solvent pump as a device in the DDK and drives it through the driver's Comm object.
 * Create builds the device's properties, commands, flow handler, ramp handler and pressure struct
 * and hooks their handlers, so it must run before OnConnect. OnConnect loads the initial values
 * from Comm and starts a worker thread. That thread polls run data every 200 ms, writes it into
 * the properties and stops a downloaded method once its final time has passed. The preflight
 * handlers gather program steps into a PreflightVariables object stored in RunContext.CustomData
 * and check them. OnTransferPreflightToRun then either applies the settings directly or downloads
 * a MelneNexMethod, which becomes m_ActiveMethod. Broadcasts, the polling loop and run transfer
 * all touch m_ActiveMethod under lock(this), and driver callbacks further down update the status
 * properties.
 */
using System;
using System.Globalization;
using System.Threading;

using Mivotor.Torrerix.DDK;
using Brimerel.SurveyorPlus.Pump.Properties;
using CmHelpers;
using Mivotor.Torrerix.Symbols;


namespace Brimerel.SurveyorPlus.Pump {
    /// <summary>
    /// Holds the DDK objects and run state for one pump. The worker thread and the DDK event
    /// handlers share m_ActiveMethod and the live properties, so every change to the active method
    /// is made under lock(this).
    /// </summary>
    internal class MelneNexDevice {
        private IDevice m_MyDevice;
        private MelneNexDriver m_MyDriver;
        private bool m_Connected;
        /// <summary>
        /// These four flow defaults are replaced in Create by the values read from the driver's
        /// LimitsNode before the flow type is built.
        /// </summary>
        private String FlowUnit = "ml/min";
        private double FlowMinimum = 0.0;
        private double FlowMaximum = 1.0;
        private int FlowDigits = 4;
        private int PressureDigits = 1;
        /// <summary>
        /// Counts consecutive failed polling cycles in WorkerThreadBody. Any successful cycle
        /// resets it to 0, and a sixth consecutive failure makes the thread disconnect the driver.
        /// </summary>
        private int m_ErrorCounter;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep after every polling cycle, whether that cycle
        /// succeeded or failed.
        /// </summary>
        private const int StatusUpdateInterval = 200;
        /// <summary>
        /// Number of successful status polls between two GetWellness calls. With a 200 ms sleep,
        /// 300 polls put at least 60 seconds between wellness checks, plus the time each poll
        /// takes.
        /// </summary>
        private const int WellnessUpdate = 300;
        /// <summary>
        /// Advanced only after a successful GetStatus, and reset to 0 each time GetWellness runs.
        /// </summary>
        private int WellnessUpdateCount;
        /// <summary>
        /// Set by Create. When true, OnConnect hooks the ramp handler to the communication
        /// emulator, and the ramp handler also writes the actual flow and the compositions itself.
        /// </summary>
        private bool m_VirtualMode;
        /// <summary>
        /// Latches a successful StopFlow pause. A repeated StopFlow then does nothing, and
        /// RestartFlow resumes the pump only while this latch is set.
        /// </summary>
        private bool m_StopFlowSeen;
        /// <summary>
        /// Pressure limits in user units. Create loads them from LimitsNode,
        /// GetMethodPressureLimits replaces them with the pump's values on connect, and the limit
        /// setters change them later. SetMethodPressureLimits uses them when a method gives no
        /// limit.
        /// </summary>
        private double m_PressureMaximum = 444;
        private double m_PressureMinimum = 0;
        /// <summary>
        /// Unit name taken from LimitsNode. PumpToUser and UserToPump look it up on every
        /// conversion.
        /// </summary>
        private string m_PressureUnit = "bar";
        /// <summary>
        /// Created in Create over m_FlowHandler. OnConnect and OnDisconnect connect and disconnect
        /// it, and it is given the motor-state property to read.
        /// </summary>
        private CmHelpers.IFlowRampHandler m_rampHandler;
        private IStringProperty m_ModelNoProperty;
        private IIntProperty m_PumpStatusProperty;
        private IIntProperty m_DegasserStatusProperty;
        private IDoubleProperty m_OperationTimeProperty;
        private IDoubleProperty m_LeftSealVolumeProperty;
        private IDoubleProperty m_RightSealVolumeProperty;
        private IIntProperty m_PumpOnProperty;
        private IIntProperty m_ProgramRunningProperty;
        private IDoubleProperty m_RunTimeProperty;
        private IIntProperty m_HoldingInjectProperty;
        private IIntProperty m_PumpReadyProperty;
        private IIntProperty m_HomingProperty;
        private IIntProperty m_DownloadingProperty;
        private IIntProperty m_FlowStableProperty;
        private IDoubleProperty m_PurgeTimeProperty;
        private IIntProperty m_PurgeValveProperty;
        private ICommand m_PurgeCommand;
        private ICommand m_PurgeStopCommand;
        private ICommand m_MoveToSealReplacementCommand;
        private ICommand m_ResetLeftSealVolumeCommand;
        private ICommand m_ResetRightSealVolumeCommand;
        private ICommand m_ResetOperationTimeCommand;
        private IDoubleProperty m_CompressibilityProperty;
        private IFlowHandler m_FlowHandler;
        private IStruct m_PressureStruct;
        private IDoubleProperty m_PressureValue;
        private IDoubleProperty m_PressureLowerLimit;
        private IDoubleProperty m_PressureUpperLimit;
        private IStringProperty m_pumpFirmwareVersionProperty;
        private IStringProperty m_converterFirmwareVersionProperty;
        private ICommand m_pumpOnCommand;
        private ICommand m_pumpOffCommand;
        private ICommand m_clearErrorCommand;
        /// <summary>
        /// Set by OnPurge and cleared by OnPurgeStop. While it is set, SetStatusStabilizing and
        /// SetStatusReady report status 1 (Purging) in place of their usual value.
        /// </summary>
        private bool m_bPurging;

        /// <summary>
        /// The method most recently downloaded with success. A non-null value means a pump program
        /// is pending or running and must be ended by EndSample, by abort or by GetStatus once
        /// FinalTime has passed. Read and cleared only under lock(this).
        /// </summary>
        private MelneNexMethod m_ActiveMethod;
        /// <summary>
        /// Started in OnConnect and joined in OnDisconnect. Its loop ends when m_ThreadBreak is
        /// true at the top of an iteration.
        /// </summary>
        Thread m_WorkerThread;
        private bool m_ThreadBreak;

        // Mix preflight data  
        internal class PreflightVariables : FlowHandlerRunContext {
            /// <summary>
            /// Flags filled while OnPreflightEnd walks the program and by OnPreflightBroadcast.
            /// bHasPumpCommands decides whether OnTransferPreflightToRun does anything at all, and
            /// bHasRampCommands chooses between direct control and a method download.
            /// </summary>
            public bool bHasPumpCommands;
            public bool bHasRampCommands;
            /// <summary>
            /// Number of ramp steps counted so far. AcceptableTimeOrCount rejects the program once
            /// this count is above 320.
            /// </summary>
            public int nofRampSteps;
            public bool bHasInject;
            public bool bHasSkippableInject;
            /// <summary>
            /// Set by the WaitUntilLowPressureBypass preflight broadcast. Together with bHasInject
            /// it makes a later WaitUntil0 broadcast an error.
            /// </summary>
            public bool bZeroCrossed;

            /// <summary>
            /// Highest flow seen in flow assignments and at both ends of flow ramps, and the
            /// highest upper pressure limit assigned, in user units. Both stay null until the
            /// program sets them. OnPreflightEnd fills them from live values only in a real
            /// preflight.
            /// </summary>
            public double? dMaxFlow;
            public double? dMaxUpperPressureLimit;

            /// <summary>
            /// Collects initial and final values, pressure limits and ramp points during preflight.
            /// OnTransferPreflightToRun either applies it or downloads it.
            /// </summary>
            public MelneNexMethod Method = new MelneNexMethod();

            /// <summary>
            /// The solvent count goes to FlowHandlerRunContext, which holds the flow handler
            /// preflight data that GetFlowHandlerPreflightData reads back from this object.
            /// </summary>
            public PreflightVariables(int noOfSolvents):base(noOfSolvents)
            {}
        }

        public IDevice Device {
            get { return m_MyDevice; }
        }

        public MelneNexDriver Driver {
            get { return m_MyDriver; }
        }

        /// <summary>
        /// Set to true by OnDisconnect or by the worker after repeated failures. The worker checks
        /// it only at the top of each loop, so the thread stops at most one poll plus one sleep
        /// later.
        /// </summary>
        public bool ThreadBreak {
            get { return m_ThreadBreak; }
            set { m_ThreadBreak = value; }
        }
      

        /// <summary>
        /// Only stores the driver. The MelneNexMethod built here exists just to run SelfTest and is
        /// not kept. All DDK objects are made later by Create.
        /// </summary>
        public MelneNexDevice(MelneNexDriver driver)
        {
            m_MyDriver = driver;
            MelneNexMethod method = new MelneNexMethod();
            method.SelfTest();
        }

        /// <summary>
        /// Builds every property, command, the flow and ramp handlers and the pressure struct on a
        /// new device, and registers the handlers. Flow and pressure ranges come from the driver's
        /// LimitsNode, and solvent names come from SolventsNode. A missing XML node makes
        /// SelectSingleNode return null, and the following InnerText access throws, so Create ends
        /// without returning a device.
        /// </summary>
        internal IDevice Create(IDDK cmDDK, String name, bool virtualMode) {
            UnitConversion convert = new UnitConversion();

            m_VirtualMode = virtualMode;
            m_MyDevice = cmDDK.CreateDevice(name, Resources.HID_PumpDevice);
            m_MyDevice.ImmediateNotReady = true;

            // Model number Property
            ITypeString TypeString = cmDDK.CreateString(20);
            // Model number is a standard property with a fixed text and is never audited.
            m_ModelNoProperty = m_MyDevice.CreateStandardProperty(StandardPropertyID.ModelNumber, TypeString);
            m_ModelNoProperty.Update("Surveyor Plus Pump");
            m_ModelNoProperty.AuditLevel = AuditLevel.NoAudit;

            // OperatingTime
            ITypeDouble TypeOperationTime = cmDDK.CreateDouble(0, 9999.9, 1);
            // Shown in minutes. OnConnect divides Comm.OperationTime by 60 before storing it, so a
            // Comm value of 3600 appears here as 60.
            TypeOperationTime.Unit = convert.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnitMin);
            m_OperationTimeProperty = m_MyDevice.CreateProperty("OperationTime", Resources.HID_OperationTime, TypeOperationTime);
            m_OperationTimeProperty.AuditLevel = AuditLevel.NoAudit;

            // Left seal volume
            ITypeDouble TypeLeftVolume = cmDDK.CreateDouble(0, 1.0, 1);
            TypeLeftVolume.Unit = convert.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnitMl);
            m_LeftSealVolumeProperty = m_MyDevice.CreateProperty("LeftSealVolume", Resources.HID_LeftSealVolume, TypeLeftVolume);
            m_LeftSealVolumeProperty.AuditLevel = AuditLevel.NoAudit;

            // Right seal volume 
            ITypeDouble TypeRightVolume = cmDDK.CreateDouble(0, 1.0, 1);
            TypeRightVolume.Unit = convert.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnitMl);
            m_RightSealVolumeProperty = m_MyDevice.CreateProperty("RightSealVolume", Resources.HID_RightSealVolume, TypeRightVolume);
            m_RightSealVolumeProperty.AuditLevel = AuditLevel.NoAudit;

            // Runtime
            ITypeDouble TypeRunTime = cmDDK.CreateDouble(0, 999.99, 2);
            // Seconds with two decimals, range 0 to 999.99. The worker copies it from the polled
            // run time only while ProgramRunning is 1. OnProgRunning sets it to 0 and
            // OnProgStopped sets it to null.
            TypeRunTime.Unit = convert.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnitSec);
            m_RunTimeProperty = m_MyDevice.CreateProperty("RunTime", Resources.HID_RunTime, TypeRunTime);
            m_RunTimeProperty.AuditLevel = AuditLevel.NoAudit;

            // Pump firmware version Property
            ITypeString pumpTypeVersion = cmDDK.CreateString(4);
            // OnConnect fills both firmware strings from Comm. They are audited as configuration
            // data, as are the on, off and clear-error commands.
            m_pumpFirmwareVersionProperty = m_MyDevice.CreateProperty("FirmwareVersion", Resources.HID_PumpMainFirmwareVersion, pumpTypeVersion);
            m_pumpFirmwareVersionProperty.AuditLevel = (AuditLevel.SQLProtocol | AuditLevel.ConfigData);

            // Converter firmware version Property
            ITypeString converterTypeVersion = cmDDK.CreateString(4);
            m_converterFirmwareVersionProperty = m_MyDevice.CreateProperty("FirmwareVersionConverter", Resources.HID_PumpConverterFirmwareVersion, converterTypeVersion);
            m_converterFirmwareVersionProperty.AuditLevel = (AuditLevel.SQLProtocol | AuditLevel.ConfigData);

            // Commands 
            // On
            m_pumpOnCommand = m_MyDevice.CreateCommand("PumpOn", Resources.HID_PumpOn);
            // Pump on and off map to Comm.ResumePump and Comm.PausePump in OnPumpOn and OnPumpOff.
            m_pumpOnCommand.AuditLevel = (AuditLevel.SQLProtocol | AuditLevel.ConfigData);
            m_pumpOnCommand.OnCommand += new CommandEventHandler(OnPumpOn);

            // Off
            m_pumpOffCommand = m_MyDevice.CreateCommand("PumpOff", Resources.HID_PumpOff);
            m_pumpOffCommand.AuditLevel = (AuditLevel.SQLProtocol | AuditLevel.ConfigData);
            m_pumpOffCommand.OnCommand += new CommandEventHandler(OnPumpOff);

            // Clear error Command
            m_clearErrorCommand = m_MyDevice.CreateCommand("ClearError", Resources.HID_ClearError);
            m_clearErrorCommand.AuditLevel = (AuditLevel.SQLProtocol | AuditLevel.ConfigData);
            m_clearErrorCommand.OnCommand += new CommandEventHandler(OnClearError);
      
            // PumpStatus
            ITypeInt TypeStatus = cmDDK.CreateInt(-1, 6);
            // Named values -1 to 6. The SetStatus methods write 0, 2, 3, 4, 5 and 6, and 1 appears
            // only while m_bPurging is set. OnDisconnect writes -1 again.
            TypeStatus.AddNamedValue("NotConnected", -1);
            TypeStatus.AddNamedValue("Off", 0);
            TypeStatus.AddNamedValue("Purging", 1);
            TypeStatus.AddNamedValue("Error", 2);
            TypeStatus.AddNamedValue("Homing", 3);
            TypeStatus.AddNamedValue("Stabilizing", 4);
            TypeStatus.AddNamedValue("Idle", 5);
            TypeStatus.AddNamedValue("Running", 6);
            m_PumpStatusProperty = m_MyDevice.CreateProperty("PumpStatus", Resources.HID_PumpStatus, TypeStatus);
            m_PumpStatusProperty.Update(-1); // Initialize with Not Connected 
            m_PumpStatusProperty.AuditLevel = AuditLevel.NoAudit;

            // Degasser Status
            ITypeInt TypeDegasserStatus = cmDDK.CreateInt(-1, 3);
            // Values 0 to 3 are written by the OnDegasser callbacks, and -1 is restored by
            // OnDisconnect.
            TypeDegasserStatus.AddNamedValue("NotConnected", -1);
            TypeDegasserStatus.AddNamedValue("PumpingDown", 0);
            TypeDegasserStatus.AddNamedValue("Failed", 1);
            TypeDegasserStatus.AddNamedValue("Ready", 2);
            TypeDegasserStatus.AddNamedValue("VacuumLost", 3);
            m_DegasserStatusProperty = m_MyDevice.CreateProperty("DegasserStatus", Resources.HID_DegasserStatus, TypeDegasserStatus);
            m_DegasserStatusProperty.Update(-1); // Initialize with Not Connected 
            m_DegasserStatusProperty.AuditLevel = AuditLevel.NoAudit;


      
            // MotorState
            ITypeInt TypePumpOn = cmDDK.CreateInt(0,1);
            // Written by OnMotorOn and OnMotorOff and also handed to the ramp handler as its
            // MotorOnProperty.
            TypePumpOn.AddNamedValue("MotorOff", 0);
            TypePumpOn.AddNamedValue("MotorOn", 1);
            m_PumpOnProperty = m_MyDevice.CreateProperty("MotorState", "MotorState", TypePumpOn);
            m_PumpOnProperty.Update(0);
            m_PumpOnProperty.AuditLevel = AuditLevel.InformationalAudit;

            // ProgramRunning
            ITypeInt TypeProgramRunning = cmDDK.CreateInt(0,1);
            TypeProgramRunning.AddNamedValue("ProgramNotRunning", 0);
            TypeProgramRunning.AddNamedValue("ProgramRunning", 1);
            m_ProgramRunningProperty = m_MyDevice.CreateProperty("ProgramRunning", "ProgramRunning", TypeProgramRunning);
            m_ProgramRunningProperty.Update(0);
            m_ProgramRunningProperty.AuditLevel = AuditLevel.InformationalAudit;

            // HoldingInject
            ITypeInt TypeHoldingInject = cmDDK.CreateInt(0,1);
            TypeHoldingInject.AddNamedValue("NotHoldingInject", 0);
            TypeHoldingInject.AddNamedValue("HoldingInject", 1);
            m_HoldingInjectProperty = m_MyDevice.CreateProperty("HoldingInject", "HoldingInject", TypeHoldingInject);
            m_HoldingInjectProperty.Update(0);
            m_HoldingInjectProperty.AuditLevel = AuditLevel.InformationalAudit;

            // PumpReady
            ITypeInt TypePumpReady = cmDDK.CreateInt(0,1);
            TypePumpReady.AddNamedValue("NotReady", 0);
            TypePumpReady.AddNamedValue("Ready", 1);
            // Standard ready state. GetStatus recomputes it on every poll: 1 only when Downloading
            // is 0 and FlowStable is 1, otherwise 0.
            m_PumpReadyProperty = m_MyDevice.CreateStandardProperty(StandardPropertyID.ReadyState, TypePumpReady);
            m_PumpReadyProperty.Update(0);

            // Homing
            ITypeInt TypeHoming = cmDDK.CreateInt(0,1);
            TypeHoming.AddNamedValue("NotHoming", 0);
            TypeHoming.AddNamedValue("Homing", 1);
            m_HomingProperty = m_MyDevice.CreateProperty("Homing", "Homing", TypeHoming);
            m_HomingProperty.Update(0);
            m_HomingProperty.AuditLevel = AuditLevel.InformationalAudit;

            // method download in progress
            ITypeInt TypeDownloading = cmDDK.CreateInt(0,1);
            // OnTransferPreflightToRun sets this to 1 around a method download, which makes
            // GetStatus report not ready until the download finishes.
            TypeDownloading.AddNamedValue("NotDownloading", 0);
            TypeDownloading.AddNamedValue("Downloading", 1);
            m_DownloadingProperty = m_MyDevice.CreateProperty("Downloading", "Downloading", TypeDownloading);
            m_DownloadingProperty.Update(0);
            m_DownloadingProperty.AuditLevel = AuditLevel.InformationalAudit;

            // FlowStable 
            ITypeInt TypeFlowStable = cmDDK.CreateInt(0,1);
            TypeFlowStable.AddNamedValue("NotStable", 0);
            TypeFlowStable.AddNamedValue("Stable", 1);
            m_FlowStableProperty = m_MyDevice.CreateProperty("FlowStable", "FlowStable", TypeFlowStable);
            m_FlowStableProperty.Update(0);
            m_FlowStableProperty.AuditLevel = AuditLevel.InformationalAudit;
            
            // Purge time  
            ITypeDouble TypePurgeTime = cmDDK.CreateDouble(1.0, 9.9, 1);
            // Purge time is set in seconds from 1.0 to 9.9 with one decimal, matching the F1
            // format OnSetPurgeTime sends.
            TypePurgeTime.Unit = convert.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnitSec);
            m_PurgeTimeProperty = m_MyDevice.CreateProperty("PurgeTime", Resources.HID_PurgeTime, TypePurgeTime);
            m_PurgeTimeProperty.AuditLevel = AuditLevel.NoAudit;
            m_PurgeTimeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPurgeTime);
            // Purge time and purge valve share one preflight check, which rejects them while a
            // program is running.
            m_PurgeTimeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightPurgeProperty);

            // Purge valve
            ITypeInt TypePurgeSv = cmDDK.CreateInt(1, 4);
            // Valve positions 1 to 4 are named A to D. OnSetPurgeValve sends the number itself.
            TypePurgeSv.AddNamedValue("A", 1);
            TypePurgeSv.AddNamedValue("B", 2);
            TypePurgeSv.AddNamedValue("C", 3);
            TypePurgeSv.AddNamedValue("D", 4);
            m_PurgeValveProperty = m_MyDevice.CreateProperty("PurgeValve", Resources.HID_PurgeValve, TypePurgeSv);
            m_PurgeValveProperty.AuditLevel = AuditLevel.NoAudit;
            m_PurgeValveProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPurgeValve);
            m_PurgeValveProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightPurgeProperty);

            // Purge Command
            m_PurgeCommand = m_MyDevice.CreateCommand("Purge", Resources.HID_Purge);
            m_PurgeCommand.AuditLevel = AuditLevel.NoAudit;
            // Purge and PurgeStop share a preflight check that reports an error while a program is
            // running. Neither command is audited.
            m_PurgeCommand.OnCommand += new CommandEventHandler(OnPurge);
            m_PurgeCommand.OnPreflightCommand += new CommandEventHandler(OnPreflightPurgeCommand);
      
            // PurgeStopCommand
            m_PurgeStopCommand = m_MyDevice.CreateCommand("PurgeStop", Resources.HID_PurgeStop);
            m_PurgeStopCommand.AuditLevel = AuditLevel.NoAudit;
            m_PurgeStopCommand.OnCommand += new CommandEventHandler(OnPurgeStop);
            m_PurgeStopCommand.OnPreflightCommand += new CommandEventHandler(OnPreflightPurgeCommand);
      
            // MoveToSealReplacementPosition 
            m_MoveToSealReplacementCommand = m_MyDevice.CreateCommand("MoveToSealReplacement", Resources.HID_MoveToSealReplacement);
            m_MoveToSealReplacementCommand.AuditLevel = AuditLevel.NoAudit;
            m_MoveToSealReplacementCommand.OnCommand += new CommandEventHandler(OnMoveToSealReplacement);
            // Seal replacement has its own preflight check with a separate error message for a
            // running program.
            m_MoveToSealReplacementCommand.OnPreflightCommand += new CommandEventHandler(OnPreflightMoveToSealReplacement);
      
            // ResetLeftSealVolumeCommand
            m_ResetLeftSealVolumeCommand = m_MyDevice.CreateCommand("ResetLeftSealVolume", Resources.HID_ResetLeftSealVolume);
            m_ResetLeftSealVolumeCommand.AuditLevel = AuditLevel.NoAudit;
            m_ResetLeftSealVolumeCommand.OnCommand += new CommandEventHandler(OnResetLeftSealVolume);
      
            // ResetRightSealVolumeCommand
            m_ResetRightSealVolumeCommand = m_MyDevice.CreateCommand("ResetRightSealVolume", Resources.HID_ResetRightSealVolume);
            m_ResetRightSealVolumeCommand.AuditLevel = AuditLevel.NoAudit;
            m_ResetRightSealVolumeCommand.OnCommand += new CommandEventHandler(OnResetRightSealVolume);
      
            // ResetOperationTimeCommand
            m_ResetOperationTimeCommand = m_MyDevice.CreateCommand("ResetOperationTime", Resources.HID_ResetOperationTime);
            m_ResetOperationTimeCommand.AuditLevel = AuditLevel.NoAudit;
            m_ResetOperationTimeCommand.OnCommand += new CommandEventHandler(OnResetOperationTime);
      
            // Compressibility 
            ITypeDouble TypeCompressibility = cmDDK.CreateDouble(0, 3.0, 2);
            // Compressibility ranges from 0 to 3.0 with two decimals, sent with the F2 format in
            // OnSetCompressibility.
            TypeCompressibility.Unit = convert.PhysUnitName(UnitConversion.PhysUnitEnum.compat_PhysUnitCompressibility);
            m_CompressibilityProperty = m_MyDevice.CreateProperty("Compressibility", Resources.HID_Compressibility, TypeCompressibility);
            m_CompressibilityProperty.AuditLevel = AuditLevel.NoAudit;
            m_CompressibilityProperty.OnSetProperty += new SetPropertyEventHandler(OnSetCompressibility);

            // Limits are parsed with the invariant culture, so a value such as 0.5 reads the same
            // on any system locale. A missing node or a text that does not parse throws out of
            // Create.
            FlowDigits = Int32.Parse(m_MyDriver.LimitsNode.SelectSingleNode("Flow/RangePrecision").InnerText, System.Globalization.CultureInfo.InvariantCulture);
            FlowUnit = m_MyDriver.LimitsNode.SelectSingleNode("Flow/Unit").InnerText;
            FlowMinimum = Double.Parse(m_MyDriver.LimitsNode.SelectSingleNode("Flow/Minimum").InnerText, System.Globalization.CultureInfo.InvariantCulture);
            FlowMaximum = Double.Parse(m_MyDriver.LimitsNode.SelectSingleNode("Flow/Maximum").InnerText, System.Globalization.CultureInfo.InvariantCulture);

            // Flow handler
            ITypeDouble FlowType = cmDDK.CreateDouble(FlowMinimum, FlowMaximum, FlowDigits);
            FlowType.Unit = FlowUnit;

            // One flow handler with NofSolvents components. Components 0 to 3 match solvents A to
            // D throughout this class.
            m_FlowHandler = m_MyDevice.CreateFlowHandler(FlowType, m_MyDriver.NofSolvents, 1);
            m_FlowHandler.FlowValueProperty.HelpText = Resources.HID_FlowCurrent;
            m_FlowHandler.FlowNominalProperty.HelpText = Resources.HID_FlowNominal;
            m_FlowHandler.FlowNominalProperty.OnSetProperty += new SetPropertyEventHandler(OnSetFlow);
            m_FlowHandler.FlowNominalProperty.OnPreflightSetRamp += new SetRampEventHandler(OnPreflightSetFlowRamp);
            // The nominal flow starts at the configured minimum until the program or the user sets
            // it.
            m_FlowHandler.FlowNominalProperty.Update(FlowMinimum);
            // Solvent names come from the A to D child nodes, one per configured solvent. With
            // NofSolvents 2, only A and B are read.
            if (m_MyDriver.NofSolvents > 0) {
                m_FlowHandler.EquateProperties[0].Update(m_MyDriver.SolventsNode.SelectSingleNode("A").InnerText);
            }
            if (m_MyDriver.NofSolvents > 1) {
                m_FlowHandler.EquateProperties[1].Update(m_MyDriver.SolventsNode.SelectSingleNode("B").InnerText);
            }
            if (m_MyDriver.NofSolvents > 2) {
                m_FlowHandler.EquateProperties[2].Update(m_MyDriver.SolventsNode.SelectSingleNode("C").InnerText);
            }
            if (m_MyDriver.NofSolvents > 3) {
                m_FlowHandler.EquateProperties[3].Update(m_MyDriver.SolventsNode.SelectSingleNode("D").InnerText);
            }

            // Set and ramp-preflight handlers are hooked for components 1 to 3 (B, C, D) only.
            // Component 0 gets none here.
            if (m_MyDriver.NofSolvents > 1) {
                m_FlowHandler.ComponentProperties[1].OnSetProperty += new SetPropertyEventHandler(OnSetPropertyGradientB);
            }
            if (m_MyDriver.NofSolvents > 1) {
                m_FlowHandler.ComponentProperties[1].OnPreflightSetRamp += new SetRampEventHandler(OnPreflightSetGradRamp);
            }

            if (m_MyDriver.NofSolvents > 2) {
                m_FlowHandler.ComponentProperties[2].OnSetProperty += new SetPropertyEventHandler(OnSetPropertyGradientC);
            }
            if (m_MyDriver.NofSolvents > 2) {
                m_FlowHandler.ComponentProperties[2].OnPreflightSetRamp += new SetRampEventHandler(OnPreflightSetGradRamp);
            }

            if (m_MyDriver.NofSolvents > 3) {
                m_FlowHandler.ComponentProperties[3].OnSetProperty += new SetPropertyEventHandler(OnSetPropertyGradientD);
            }
            if (m_MyDriver.NofSolvents > 3) {
                m_FlowHandler.ComponentProperties[3].OnPreflightSetRamp += new SetRampEventHandler(OnPreflightSetGradRamp);
            }

            // The ramp handler is built over the same flow handler. It updates the nominal flow
            // and, in virtual mode, also the actual flow and compositions, since no hardware
            // reports them.
            m_rampHandler = FlowRampHandler.CreateFlowRampHandler(m_FlowHandler, m_MyDriver.NofSolvents, 0);
            m_rampHandler.MotorOnProperty = m_PumpOnProperty;
            // One mask entry per solvent channel A to D, passed as they stand to the ramp handler.
            int[] solventSelectorMask = new int[] { 1, 2, 3, 4 };
            m_rampHandler.SolventSelectorMask = solventSelectorMask;
            m_rampHandler.UpdateFlowNominal = true;
            if (m_VirtualMode) {
                m_rampHandler.UpdateFlowActual = true;
                m_rampHandler.UpdateSolventCompositions = true;
            }

            // Pressure Struct
            PressureDigits = Int32.Parse(m_MyDriver.LimitsNode.SelectSingleNode("Pressure/RangePrecision").InnerText, System.Globalization.CultureInfo.InvariantCulture);
            // Pressure limits are read the same way as the flow limits, and the unit name read
            // here becomes m_PressureUnit for every later conversion.
            m_PressureUnit = m_MyDriver.LimitsNode.SelectSingleNode("Pressure/Unit").InnerText;
            m_PressureMinimum = Double.Parse(m_MyDriver.LimitsNode.SelectSingleNode("Pressure/Minimum").InnerText, System.Globalization.CultureInfo.InvariantCulture);
            m_PressureMaximum = Double.Parse(m_MyDriver.LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText, System.Globalization.CultureInfo.InvariantCulture);

            // One pressure type serves the actual value and both limits, so the DDK keeps each of
            // them within the configured minimum and maximum.
            ITypeDouble PressureType = cmDDK.CreateDouble(m_PressureMinimum, m_PressureMaximum, PressureDigits);
            PressureType.Unit = m_PressureUnit;

            m_PressureStruct = m_MyDevice.CreateStruct("Pressure", Resources.HID_PressureStruct);
            m_PressureValue = m_PressureStruct.CreateStandardProperty(StandardPropertyID.ValueActual, PressureType);
            m_PressureValue.HelpText = Resources.HID_PressureStruct;
            // Each limit is initialised to its end of the configured range. Their setters keep the
            // lower limit below the upper one.
            m_PressureLowerLimit = m_PressureStruct.CreateStandardProperty(StandardPropertyID.ValueFastLimitLow, PressureType);
            m_PressureLowerLimit.OnSetProperty += new SetPropertyEventHandler(OnSetPressureLowerLimit);
            m_PressureLowerLimit.Update(m_PressureMinimum);
            m_PressureLowerLimit.HelpText = Resources.HID_LowerPressureLimit;
            m_PressureUpperLimit = m_PressureStruct.CreateStandardProperty(StandardPropertyID.ValueFastLimitHigh, PressureType);
            m_PressureUpperLimit.OnSetProperty += new SetPropertyEventHandler(OnSetPressureUpperLimit);
            m_PressureUpperLimit.Update(m_PressureMaximum);
            m_PressureUpperLimit.HelpText = Resources.HID_UpperPressureLimit;
            // The struct's default property is the actual pressure, which the worker thread
            // updates on every successful poll.
            m_PressureStruct.DefaultGetProperty = m_PressureValue;

            // Pump symbol's event handler
            m_MyDevice.OnPreflightBegin += new PreflightEventHandler(OnPreflightBegin);
            // Preflight order: OnPreflightBegin creates the PreflightVariables, Latch and Sync run
            // per timestamp, ramp and broadcast handlers add flags, OnPreflightEnd checks the
            // whole program, and OnTransferPreflightToRun acts on the result.
            m_MyDevice.OnPreflightEnd += new PreflightEventHandler(OnPreflightEnd);
            m_MyDevice.OnPreflightLatch += new PreflightEventHandler(OnPreflightLatch);
            m_MyDevice.OnPreflightSync += new PreflightEventHandler(OnPreflightSync);
            m_MyDevice.OnTransferPreflightToRun += new PreflightEventHandler(OnTransferPreflightToRun);
            m_MyDevice.OnBroadcast += new BroadcastEventHandler(OnBroadcast);
            m_MyDevice.OnPreflightBroadcast += new BroadcastEventHandler(OnPreflightBroadcast);
            m_MyDevice.OnBatchPreflightSample += new SamplePreflightEventHandler(OnBatchPfSample);

            // The caller gets the same device object that this instance keeps in m_MyDevice.
            return m_MyDevice;
        }

        /// <summary>
        /// Called after Create. It copies the stored counters and settings from Comm into their
        /// properties, marks the device connected, starts the polling thread and reads the pump's
        /// pressure limits. It returns true whenever it completes.
        /// </summary>
        internal bool OnConnect() {
            if (m_VirtualMode) {
                // In virtual mode Comm is expected to be a MelneNexCommEmulator, which then
                // receives the ramp handler's flow updates.
                MelneNexCommEmulator commEmulator = m_MyDriver.Comm as MelneNexCommEmulator;
                m_rampHandler.FlowValuesUpdated += new FlowUpdatedEventHandler(commEmulator.OnFlowValuesUpdated);
            }
            m_rampHandler.Connect();
            m_OperationTimeProperty.Update(m_MyDriver.Comm.OperationTime / 60.0);
            m_LeftSealVolumeProperty.Update(m_MyDriver.Comm.LeftSealVolume);
            m_RightSealVolumeProperty.Update(m_MyDriver.Comm.RightSealVolume);
            m_PurgeTimeProperty.Update(m_MyDriver.Comm.PurgeTime);
            m_PurgeValveProperty.Update(m_MyDriver.Comm.PurgeValve);
            m_CompressibilityProperty.Update(m_MyDriver.Comm.Compressibility);
            m_pumpFirmwareVersionProperty.Update(m_MyDriver.Comm.PumpFirmwareVersion);
            m_converterFirmwareVersionProperty.Update(m_MyDriver.Comm.ConverterFirmwareVersion);
            // Set before the worker starts, because OnBroadcast and OnTransferPreflightToRun do
            // nothing while this is false.
            m_Connected = true;

            m_WorkerThread = new Thread(new ThreadStart(WorkerThreadBody));
            m_WorkerThread.Name = "Surveyor pump worker thread";
            m_WorkerThread.Start();

            // Get the lower and upper pressure limits from the pump
            GetMethodPressureLimits();
            return true;
        }

        /// <summary>
        /// Disconnects the ramp handler and marks both status properties NotConnected before
        /// stopping the worker. Join waits until the loop next checks ThreadBreak, which can take
        /// one poll plus a 200 ms sleep.
        /// </summary>
        internal void OnDisconnect() {
            m_rampHandler.Disconnect();
            m_Connected = false;
            m_PumpStatusProperty.Update(-1);
            m_DegasserStatusProperty.Update(-1);
            ThreadBreak = true;
            // A failed join is reported as an error audit followed by the exception text, and the
            // disconnect completes anyway.
            try {
                m_WorkerThread.Join();
            } catch (Exception e) {
                m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_ReleasePump);
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, e.Message);
            }
        }

        /// <summary>
        /// Accepts a new lower limit only if it is strictly below the current maximum. With a
        /// maximum of 400, a request of 400 is rejected with an error audit and 399.9 is stored. A
        /// null value is ignored.
        /// </summary>
        private void OnSetPressureLowerLimit(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue.HasValue) {
                if (DblArgs.NewValue.Value < m_PressureMaximum) {
                    m_PressureMinimum = DblArgs.NewValue.Value;
                    m_PressureLowerLimit.Update(m_PressureMinimum);
                } else {
                    m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_PressureLowerLimit);
                }
            }
        }

        /// <summary>
        /// Mirror of the lower-limit setter: a new upper limit must be strictly above the current
        /// minimum, otherwise an error is audited and nothing changes.
        /// </summary>
        private void OnSetPressureUpperLimit(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue.HasValue) {
                if (DblArgs.NewValue.Value > m_PressureMinimum) {
                    m_PressureMaximum = DblArgs.NewValue.Value;
                    m_PressureUpperLimit.Update(m_PressureMaximum);
                } else {
                    m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_PressureUpperLimit);
                }
            }
        }
    
        private void OnSetFlow(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue != null) {
            }
        }

        private void OnSetPropertyGradientB(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue != null) {

            }
        }

        private void OnSetPropertyGradientC(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue != null) {

            }
        }

        private void OnSetPropertyGradientD(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue != null) {

            }
        }

        /// <summary>
        /// Sends the new time with one decimal in the invariant culture, so 2.5 becomes KPTIME=2.5.
        /// It then sends the read-back command and refreshes the property from Comm.PurgeTime.
        /// </summary>
        private void OnSetPurgeTime(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue != null) {
                m_MyDriver.Comm.Send("KPTIME=" + DblArgs.NewValue.Value.ToString("F1", CultureInfo.InvariantCulture));
                m_MyDriver.Comm.Send("GPTIME");
                m_PurgeTimeProperty.Update(m_MyDriver.Comm.PurgeTime);
            }
        }

        /// <summary>
        /// The valve number goes out as a whole number, so position 3 becomes KSV=3. As with purge
        /// time, the property is refreshed from Comm after the read-back command.
        /// </summary>
        private void OnSetPurgeValve(SetPropertyEventArgs args) {
            SetIntPropertyEventArgs IntArgs = (SetIntPropertyEventArgs)args;
            if (IntArgs.NewValue != null) {
                m_MyDriver.Comm.Send("KSV=" + IntArgs.NewValue.Value.ToString("F0", CultureInfo.InvariantCulture));
                m_MyDriver.Comm.Send("GSV");
                m_PurgeValveProperty.Update(m_MyDriver.Comm.PurgeValve);
            }
        }

        /// <summary>
        /// Stops any running program and sends the pump-off command before starting the purge.
        /// Setting m_bPurging makes the status callbacks report Purging.
        /// </summary>
        private void OnPurge(CommandEventArgs args) {
            m_MyDriver.Comm.StopProgram();
            m_MyDriver.Comm.Send("KPOFF");
            m_MyDriver.Comm.Send("KPURGE");
            m_bPurging = true;
        }

        /// <summary>
        /// Sends the same purge command that OnPurge sends last and clears m_bPurging, so the
        /// status callbacks fall back to Stabilizing or Idle.
        /// </summary>
        private void OnPurgeStop(CommandEventArgs args) {
            m_MyDriver.Comm.Send("KPURGE");
            m_bPurging = false;
        }

        /// <summary>
        /// Stops the program and sends the pump-off command before the seal-position command, the
        /// same order OnPurge uses.
        /// </summary>
        private void OnMoveToSealReplacement(CommandEventArgs args) {
            m_MyDriver.Comm.StopProgram();
            m_MyDriver.Comm.Send("KPOFF");
            m_MyDriver.Comm.Send("KPSET");
        }

        /// <summary>
        /// Each reset command sends zero and sets the property to 0 at once, with no read-back from
        /// the pump.
        /// </summary>
        private void OnResetLeftSealVolume(CommandEventArgs args) {
            m_MyDriver.Comm.Send("KLSEAL=0");
            m_LeftSealVolumeProperty.Update(0.0);
        }

        private void OnResetRightSealVolume(CommandEventArgs args) {
            m_MyDriver.Comm.Send("KRSEAL=0");
            m_RightSealVolumeProperty.Update(0.0);
        }

        private void OnResetOperationTime(CommandEventArgs args) {
            m_MyDriver.Comm.Send("KOPTM=0");
            m_OperationTimeProperty.Update(0.0);
        }

        /// <summary>
        /// Formats with two decimals in the invariant culture, so 0.457 is sent as KCOMP=0.46. The
        /// property is then refreshed from Comm.Compressibility after the read-back command.
        /// </summary>
        private void OnSetCompressibility(SetPropertyEventArgs args) {
            SetDoublePropertyEventArgs DblArgs = (SetDoublePropertyEventArgs)args;
            if (DblArgs.NewValue != null) {
                m_MyDriver.Comm.Send("KCOMP=" + DblArgs.NewValue.Value.ToString("F2", CultureInfo.InvariantCulture));
                m_MyDriver.Comm.Send("GCOMP");
                m_CompressibilityProperty.Update(m_MyDriver.Comm.Compressibility);
            }
        }

        /// <summary>
        /// Every broadcast is audited, but acted on only while connected. StopFlow and RestartFlow
        /// use m_StopFlowSeen so that each pause is matched by at most one resume.
        /// </summary>
        private void OnBroadcast(BroadcastEventArgs args) {
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "OnBroadcast command: " + args.Broadcast);
            if(m_Connected) {
                switch(args.Broadcast) {
                case Broadcast.StopFlow:
                    // The latch is set only when the pause succeeds, so a failed StopFlow is
                    // audited and a later StopFlow tries again.
                    if(!m_StopFlowSeen) {
                        if(StopPump()) {
                            m_StopFlowSeen = true;
                        } else {
                            m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_StopPump);
                        }
                    }
                    break;
                case Broadcast.RestartFlow:
                    // Without an earlier successful stop, RestartFlow is ignored. A failed resume
                    // leaves the latch set so the next RestartFlow tries again.
                    if(m_StopFlowSeen) {
						if (RestartPump()) {
							m_StopFlowSeen = false;
						}
						else {
							m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_RestartPump);
						}
                    }
                    break;
                // A normal sample end applies the method's final conditions. Terminate and abort
                // keep the conditions that were current at that moment.
                case Broadcast.EndSample:
                    OnSampleEnd();
                    break;
                case Broadcast.SampleTerminate:
                case Broadcast.SampleAbort:
                    OnSampleAbort();
                    break;
                }
            }
        }

        /// <summary>
        /// Ends an active method by freezing the pump at its current state. The actual flow and the
        /// B, C and D values are read first, then the program is stopped, those values are written
        /// back as setpoints with all three flags true, and the method is cleared. Does nothing
        /// when no method is active.
        /// </summary>
        private void OnSampleAbort() {
            lock(this) {
                if (m_ActiveMethod != null) {
                    m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "OnSampleAbort: STOP/CLPRG");

                    // Read before StopProgram so the setpoints reflect the moment of abort. For
                    // example, an abort at 0.8 flow with B at 35 writes 0.8 and 35 back. Channels
                    // that are not configured are sent as 0.0.
                    double FinalFlow = m_FlowHandler.FlowValueProperty.Value.Value;
                    double B = m_MyDriver.NofSolvents > 1 ? m_FlowHandler.ComponentProperties[1].Value.Value : 0.0;
                    double C = m_MyDriver.NofSolvents > 2 ? m_FlowHandler.ComponentProperties[2].Value.Value : 0.0;
                    double D = m_MyDriver.NofSolvents > 3 ? m_FlowHandler.ComponentProperties[3].Value.Value : 0.0;

                    m_MyDriver.Comm.StopProgram();

                    SetFlowRate(FinalFlow);
                    SetProportions(B, C, D, true, true, true);
                    m_MyDriver.Comm.ClearMethod();

                    // Clearing the reference makes later EndSample calls and the GetStatus time
                    // check do nothing for this run.
                    m_ActiveMethod = null;
                }
            }
        }

        /// <summary>
        /// The lock taken here is taken again inside the called method. C# locks can be re-entered
        /// by the thread that holds them.
        /// </summary>
        private void OnSampleEnd() {
            lock(this) {
                StopMethodAndSetIsocraticConditions();
            }
        }

        /// <summary>
        /// Stops the program and sets isocratic conditions from the method's final values, using
        /// the live values where the method has none. Each proportion flag is true only for a final
        /// value set by the method. For example, FinalFlow 1.0 and FinalPercentageB 60 with no C
        /// gives flow 1.0 and B 60 flagged, while C takes its current value with its flag false.
        /// Called for EndSample and by GetStatus once FinalTime has passed.
        /// </summary>
        private void StopMethodAndSetIsocraticConditions() {
            lock(this) {
                if(m_ActiveMethod != null) {
                    m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "StopMethodAndSetIsocraticConditions: STOP/CLPRG");

                    double FinalFlow = (m_ActiveMethod.FinalFlow !=null) ? m_ActiveMethod.FinalFlow.Value : m_FlowHandler.FlowValueProperty.Value.Value;
                    double B = (m_ActiveMethod.FinalPercentageB != null) ? m_ActiveMethod.FinalPercentageB.Value : (m_MyDriver.NofSolvents > 1) ? m_FlowHandler.ComponentProperties[1].Value.Value : 0.0;
                    double C = (m_ActiveMethod.FinalPercentageC != null) ? m_ActiveMethod.FinalPercentageC.Value : (m_MyDriver.NofSolvents > 2) ? m_FlowHandler.ComponentProperties[2].Value.Value : 0.0;
                    double D = (m_ActiveMethod.FinalPercentageD != null) ? m_ActiveMethod.FinalPercentageD.Value : (m_MyDriver.NofSolvents > 3) ? m_FlowHandler.ComponentProperties[3].Value.Value : 0.0;
                    bool SetB = (m_ActiveMethod.FinalPercentageB != null);
                    bool SetC = (m_ActiveMethod.FinalPercentageC != null);
                    bool SetD = (m_ActiveMethod.FinalPercentageD != null);

                    // The program is stopped before the new flow and proportions are sent, and the
                    // method is cleared last.
                    m_MyDriver.Comm.StopProgram();

                    SetFlowRate(FinalFlow);
                    SetProportions(B, C, D, SetB, SetC, SetD);
                    m_MyDriver.Comm.ClearMethod();

                    // Resetting the reference lets the next call return at the null check, so
                    // EndSample and the time check in GetStatus do not stop the same run twice.
                    m_ActiveMethod = null;
                }
            }
        }

        /// <summary>
        /// Skipped during a semantic check, which has no live device state. In a real preflight,
        /// setting a purge property while ProgramRunning is 1 is reported as an error.
        /// </summary>
        private void OnPreflightPurgeProperty(SetPropertyEventArgs args) {
            if (!args.RunContext.IsSemanticCheck) {
                if (m_ProgramRunningProperty.Value != null && m_ProgramRunningProperty.Value == 1) {
                    Device.AuditMessage(AuditLevel.Error, Resources.ERR_NoPurgeWhileRun);
                }
            }
        }

        /// <summary>
        /// The same live ProgramRunning check as for the purge properties, applied to the Purge and
        /// PurgeStop commands.
        /// </summary>
        private void OnPreflightPurgeCommand(CommandEventArgs args) {
            if (!args.RunContext.IsSemanticCheck) {
                if (m_ProgramRunningProperty.Value != null && m_ProgramRunningProperty.Value == 1) {
                    Device.AuditMessage(AuditLevel.Error, Resources.ERR_NoPurgeWhileRun);
                }
            }
        }

        /// <summary>
        /// The same running-program check for the seal replacement command, with its own error
        /// text.
        /// </summary>
        private void OnPreflightMoveToSealReplacement(CommandEventArgs args) {
            if (!args.RunContext.IsSemanticCheck) {
                if (m_ProgramRunningProperty.Value != null && m_ProgramRunningProperty.Value == 1) {
                    Device.AuditMessage(AuditLevel.Error, Resources.ERR_NoMoveToSealRepleacementWhileRun);
                }
            }
        }

        /// <summary>
        /// Rejects a step whose retention time is above 655.35 minutes, or any step reached after
        /// more than 320 ramp steps. The count covers earlier steps only, since OnPreflightEnd
        /// increments it after this check. On false, OnPreflightEnd stops processing the remaining
        /// steps.
        /// </summary>
        private bool AcceptableTimeOrCount(IProgramStep step, PreflightVariables pfVars) {
            // For example, a step at 700 minutes fails here, while one at 655 minutes passes.
            if (step.Retention.Minutes > 655.35 || pfVars.nofRampSteps > 320) {
                m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_AddStep);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handles plain assignments to the nominal flow or to a composition. A value may be
        /// assigned more than once only if it is the same each time: flow 1.0 then 1.0 is accepted,
        /// while 1.0 then 1.5 is audited as an error and returns false. Accepted values become the
        /// method's initial flow or percentage.
        /// </summary>
        private bool IsPropertyAssignment(IProgramStep step, PreflightVariables pfVars) {
            IPropertyAssignmentStep stepAssign = step as IPropertyAssignmentStep;
            if (stepAssign == null) {
                return false;
            }

            // The method inside pfVars persists across all steps of this preflight, which is how
            // repeated assignments are detected.
            MelneNexMethod method = pfVars.Method;

            IDoublePropertyValue value = null;

            if (stepAssign.Property == m_FlowHandler.FlowNominalProperty ||
            (m_MyDriver.NofSolvents > 0 && stepAssign.Property == m_FlowHandler.ComponentProperties[0]) ||
            (m_MyDriver.NofSolvents > 1 && stepAssign.Property == m_FlowHandler.ComponentProperties[1]) ||
            (m_MyDriver.NofSolvents > 2 && stepAssign.Property == m_FlowHandler.ComponentProperties[2]) ||
            (m_MyDriver.NofSolvents > 3 && stepAssign.Property == m_FlowHandler.ComponentProperties[3])) {
                value = stepAssign.Value as IDoublePropertyValue;
             
                // A missing value is handled in the else branch as an error. The returns inside
                // give true only for flow and for components B, C and D.
                if (value.Value!=null) {
                    // we handle 3 distinct cases here.
                    if (stepAssign.Property == m_FlowHandler.FlowNominalProperty) {
                        // The maximum flow includes flow assignments, and OnPreflightEnd uses it
                        // for the high-flow pressure check.
                        if (pfVars.dMaxFlow!=null) {
                            pfVars.dMaxFlow = Math.Max(pfVars.dMaxFlow.Value, value.Value.Value) ; 
                        } else {
                            pfVars.dMaxFlow = value.Value.Value;
                        }
                        if (method.InitialFlow!= null) {
                            if (method.InitialFlow.Value != value.Value.Value) {
                                String propName = value.Property.Owner.Name;
                                m_MyDevice.AuditMessage(AuditLevel.Error, propName+": " + Resources.ERR_MultipleTimes);
                                return false;
                            }
                        }
                        method.InitialFlow = value.Value.Value;
                        return true;
                    } else if (m_MyDriver.NofSolvents > 1 && stepAssign.Property == m_FlowHandler.ComponentProperties[1]) {
                        if (method.InitialPercentageB!=null) {
                            if (method.InitialPercentageB.Value != value.Value.Value) {
                                String propName = value.Property.Owner.Name;
                                m_MyDevice.AuditMessage(AuditLevel.Error, propName+": " + Resources.ERR_MultipleTimes);
                                return false;
                            }
                        }
                        method.InitialPercentageB = value.Value.Value;
                        return true;
                      } else if (m_MyDriver.NofSolvents > 2 && stepAssign.Property == m_FlowHandler.ComponentProperties[2]) {
                        if (method.InitialPercentageC!=null) {
                            if (method.InitialPercentageC.Value != value.Value.Value) {
                                String propName = value.Property.Owner.Name;
                                m_MyDevice.AuditMessage(AuditLevel.Error, propName+": " + Resources.ERR_MultipleTimes);
                                return false;
                            }
                        }
                        method.InitialPercentageC = value.Value.Value;
                        return true;
                      } else if (m_MyDriver.NofSolvents > 3 && stepAssign.Property == m_FlowHandler.ComponentProperties[3]) {
                        if (method.InitialPercentageD!=null) {
                            if (method.InitialPercentageD.Value != value.Value.Value) {
                                String propName = value.Property.Owner.Name;
                                m_MyDevice.AuditMessage(AuditLevel.Error, propName+": " + Resources.ERR_MultipleTimes);
                                return false;
                            }
                        }
                        method.InitialPercentageD = value.Value.Value;
                        return true;
                    }
                } else {
                    // An assignment without a value cannot be checked or downloaded, so it is
                    // reported with the owning property's name.
                    String propName=value.Property.Owner.Name;
                    m_MyDevice.AuditMessage(AuditLevel.Error, propName+": " + Resources.ERR_NoValueInPreflight);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores an assigned lower limit in pump units, converted from user units. A later
        /// assignment overwrites an earlier one, with no duplicate check as flow has. A missing
        /// value is an error.
        /// </summary>
        private bool IsPressureLowerLimitAssignment(IProgramStep step, PreflightVariables pfVars) {
            IPropertyAssignmentStep stepAssign = step as IPropertyAssignmentStep;
            if (stepAssign == null) {
                return false;
            }

            MelneNexMethod method = pfVars.Method;

            IDoublePropertyValue value = null;

            // Matched by reference against the struct's lower-limit property created in Create.
            if (stepAssign.Property == m_PressureLowerLimit) {
                value = stepAssign.Value as IDoublePropertyValue;
             
                if (value.Value!=null) {
                    method.PressureMin = UserToPump(value.Value.Value);
                    return true;
                } else {
                    m_MyDevice.AuditMessage(AuditLevel.Error, "Pressure.LowerLimit: " + Resources.ERR_NoValueInPreflight);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Like the lower-limit check, but it also keeps the highest assigned upper limit in user
        /// units for the high-flow check in OnPreflightEnd.
        /// </summary>
        private bool IsPressureUpperLimitAssignment(IProgramStep step, PreflightVariables pfVars) {
            IPropertyAssignmentStep stepAssign = step as IPropertyAssignmentStep;
            if (stepAssign == null) {
                return false;
            }

            MelneNexMethod method = pfVars.Method;

            IDoublePropertyValue value = null;

            if (stepAssign.Property == m_PressureUpperLimit) {
                value = stepAssign.Value as IDoublePropertyValue;
             
                if (value.Value!=null) {
                    // The method keeps pump units, while dMaxUpperPressureLimit stays in user
                    // units because OnPreflightEnd compares it with PumpToUser of its threshold.
                    method.PressureMax = UserToPump(value.Value.Value);
                    if (pfVars.dMaxUpperPressureLimit!=null) {
                        pfVars.dMaxUpperPressureLimit = Math.Max(pfVars.dMaxUpperPressureLimit.Value, value.Value.Value) ; 
                    } else {
                        pfVars.dMaxUpperPressureLimit = value.Value.Value;
                    }
                    return true;
                } else {
                    m_MyDevice.AuditMessage(AuditLevel.Error, "Pressure.UpperLimit: " + Resources.ERR_NoValueInPreflight);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns a ramp on flow or a composition into two method points. A ramp that starts before
        /// time zero, or that lacks a start or end value, is audited as an error and returns false.
        /// The first ramp on a parameter supplies its initial value unless one was already
        /// assigned, and each ramp overwrites the final value, so the last ramp processed wins.
        /// </summary>
        private bool IsRampStep(IProgramStep step, PreflightVariables pfVars) {
            IRampStep stepRamp = step as IRampStep;
            if (stepRamp == null) {
                return false;
            }

            MelneNexMethod method = pfVars.Method;

            // Both values are cast directly, so a ramp value that is not an IDoublePropertyValue
            // throws an InvalidCastException here.
            IDoublePropertyValue StartValue = (IDoublePropertyValue)stepRamp.StartValue;  
            IDoublePropertyValue EndValue = (IDoublePropertyValue)stepRamp.EndValue;  

            if (StartValue.Property == m_FlowHandler.FlowNominalProperty ||
                (m_MyDriver.NofSolvents > 0 && StartValue.Property == m_FlowHandler.ComponentProperties[0]) ||
                (m_MyDriver.NofSolvents > 1 && StartValue.Property == m_FlowHandler.ComponentProperties[1]) ||
                (m_MyDriver.NofSolvents > 2 && StartValue.Property == m_FlowHandler.ComponentProperties[2]) ||
                (m_MyDriver.NofSolvents > 3 && StartValue.Property == m_FlowHandler.ComponentProperties[3])) {
                // Ramps may not start before the injection at time zero.
                if (step.Retention.Minutes < 0) {
                    String propName = StartValue.Property.Owner.Name;
                    m_MyDevice.AuditMessage(AuditLevel.Error, propName+": " + Resources.ERR_NotBeforeZero);
                    return false;
                }

                if (StartValue.Value != null) {
                    if (EndValue.Value != null) {
                        // Flow is the default parameter code. The branches below switch it to the
                        // B, C or D concentration code.
                        MelneNexMethodStep.Parameter eParam = MelneNexMethodStep.Parameter.FLOW;
                        if (StartValue.Property == m_FlowHandler.FlowNominalProperty) {
                            eParam = MelneNexMethodStep.Parameter.FLOW;
                            if (method.InitialFlow == null) {
                                method.InitialFlow = StartValue.Value.Value;
                            }
                            method.FinalFlow = EndValue.Value.Value;
                            // Determine the maximum flow expected 
                            if (pfVars.dMaxFlow!=null) {
                                pfVars.dMaxFlow = Math.Max(pfVars.dMaxFlow.Value, StartValue.Value.Value) ; 
                            } else {
                                pfVars.dMaxFlow = StartValue.Value.Value;
                            }
                            // The maximum flow takes both ramp ends. A ramp from 0.5 to 2.0 raises
                            // dMaxFlow to at least 2.0.
                            pfVars.dMaxFlow = Math.Max(pfVars.dMaxFlow.Value, EndValue.Value.Value) ;
                            
                        }
                        else if (m_MyDriver.NofSolvents >1 && StartValue.Property == m_FlowHandler.ComponentProperties[1]) {
                            eParam = MelneNexMethodStep.Parameter.BCONC;
                            if (method.InitialPercentageB == null) {
                                method.InitialPercentageB = StartValue.Value.Value;
                            }
                            method.FinalPercentageB = EndValue.Value.Value;
                        }
                        else if (m_MyDriver.NofSolvents >2 && StartValue.Property == m_FlowHandler.ComponentProperties[2]) {
                            eParam = MelneNexMethodStep.Parameter.CCONC;
                            if (method.InitialPercentageC == null) {
                                method.InitialPercentageC = StartValue.Value.Value;
                            }
                            method.FinalPercentageC = EndValue.Value.Value;
                        }
                        else if (m_MyDriver.NofSolvents >3 && StartValue.Property == m_FlowHandler.ComponentProperties[3]) {
                            eParam = MelneNexMethodStep.Parameter.DCONC;
                            if (method.InitialPercentageD == null) {
                                method.InitialPercentageD = StartValue.Value.Value;
                            }
                            method.FinalPercentageD = EndValue.Value.Value;
                        }
                        
                        // The start point is at the step's retention time and the end point is at
                        // retention plus duration. A B ramp from 10 to 90 starting at 2 minutes
                        // and lasting 5 minutes adds (2, BCONC, 10) and (7, BCONC, 90).
                        method.AddStep(new MelneNexMethodStep(step.Retention.Minutes,eParam,StartValue.Value.Value));
                        method.AddStep(new MelneNexMethodStep(step.Retention.Minutes+stepRamp.Duration.Minutes,eParam,EndValue.Value.Value));
              
                        return true;  
                    }
                } 
                {
                    // Reached only when the start or end value is missing, since the success path
                    // returned above.
                    String propName=StartValue.Property.Owner.Name;
                    m_MyDevice.AuditMessage(AuditLevel.Error, propName+": " + Resources.ERR_NoValueInPreflight);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Records which broadcasts appear in the program, using the same PreflightVariables object
        /// as OnPreflightEnd. The order matters: WaitUntil0 is an error if a LoadComplete or
        /// WaitUntilLowPressureBypass broadcast came before it, or in a real preflight if a program
        /// is currently running.
        /// </summary>
        private void OnPreflightBroadcast(BroadcastEventArgs args) {
            switch(args.Broadcast) {
                case Broadcast.WaitUntil0: {
                    PreflightVariables preflightVariables = args.RunContext.CustomData as PreflightVariables;
                    Boolean bSyringeInError = false;
                    if (!args.RunContext.IsSemanticCheck) {
                        if (m_ProgramRunningProperty.Value != null && m_ProgramRunningProperty.Value == 1) {
                            bSyringeInError = true; 
                        }
                    }
                    // Earlier flags count even during a semantic check, while the running-program
                    // test applies only to a real preflight.
                    bSyringeInError = bSyringeInError || preflightVariables.bHasInject || preflightVariables.bZeroCrossed;


                    if (bSyringeInError) {
                        Device.AuditMessage(AuditLevel.Error, Resources.ERR_NoHoldWhileRun);
                    }
                    break;
                }
                // LoadComplete marks the program as injecting. OnPreflightEnd requires this
                // whenever ramps are present.
                case Broadcast.LoadComplete: {
                    PreflightVariables preflightVariables = args.RunContext.CustomData as PreflightVariables;
                    preflightVariables.bHasInject = true;
                    break;
                }
                // RestoreSyringe marks an inject that OnBatchPfSample rejects for blank samples.
                case Broadcast.RestoreSyringe: {
                    PreflightVariables preflightVariables = args.RunContext.CustomData as PreflightVariables;
                    preflightVariables.bHasSkippableInject = true;
                    break;
                }
                // Sets the flag that makes a later WaitUntil0 an error.
                case Broadcast.WaitUntilLowPressureBypass:
                    PreflightVariables preflightVariables1 = args.RunContext.CustomData as PreflightVariables;
                    preflightVariables1.bZeroCrossed = true;
                    break;
            }
        }

        private void OnPreflightBegin(PreflightEventArgs args) {
            // A fresh object per preflight, so flags and collected method steps never carry over
            // between programs.
            args.RunContext.CustomData = new PreflightVariables(m_MyDriver.NofSolvents);
        }

        /// <summary>
        /// Checks the whole program after all preflight events. Each step goes through the time and
        /// count limit, then the assignment, pressure-limit and ramp classifiers, and each match
        /// sets the pump-command flags. Then come the inject and pressure-limit rules, and finally
        /// a check for a high flow combined with a high upper pressure limit.
        /// </summary>
        private void OnPreflightEnd(PreflightEventArgs args) {
            // Returns at once when CustomData is not a FlowHandlerRunContext, so none of the
            // checks below run.
            if ( GetFlowHandlerPreflightData(args.RunContext.CustomData)==null) {
                return ;
            }
            
            PreflightVariables pfVars = args.RunContext.CustomData as PreflightVariables;
            
            bool bHasLowerLimit = false;
            bool bHasUpperLimit = false;

            foreach (IProgramStep step in args.RunContext.ProgramSteps) {
                // A step that fails the time or count limit ends the walk, and the inject and
                // high-flow checks below are skipped too.
                if (!AcceptableTimeOrCount(step, pfVars)) {
                     return;
                }

                if (IsPropertyAssignment(step, pfVars)) {
                    pfVars.bHasPumpCommands = true;
                }

                if (IsPressureLowerLimitAssignment(step, pfVars)) {
                    pfVars.bHasPumpCommands = true;
                    bHasLowerLimit = true;
                }

                if (IsPressureUpperLimitAssignment(step, pfVars)) {
                    pfVars.bHasPumpCommands = true;
                    bHasUpperLimit = true;
                }

				if (IsRampStep(step, pfVars)) {
                    pfVars.bHasPumpCommands = true;
                    pfVars.bHasRampCommands = true;
                    ++pfVars.nofRampSteps;
                }
            }

            // In a sample, any pump command without both pressure limits gives a warning. Ramps
            // without a LoadComplete inject are an error in both samples and other programs.
            if (args.RunContext.IsSample) {
                if (pfVars.bHasPumpCommands) {
                    if (!bHasLowerLimit || !bHasUpperLimit) {
                        m_MyDevice.AuditMessage(AuditLevel.Warning, Resources.ERR_PressureLimitsNotSet);
                    }

                    if (pfVars.bHasRampCommands && !pfVars.bHasInject) {
                        m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_InjectMissing);
                    }
                }
            } else{
                if (pfVars.bHasPumpCommands && pfVars.bHasRampCommands && !pfVars.bHasInject) {
                    m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_InjectMissing);
                }
            }

            // Threshold held in pump units and converted to the user's unit both for the
            // comparison and for the message text.
            double PE200NonePrecision = 215.0;

            // A real preflight fills a missing maximum flow or upper limit from the current actual
            // flow and upper-limit property. A semantic check leaves them null, so the check below
            // runs only when the program set both.
            if (!args.RunContext.IsSemanticCheck)
            {
                if(pfVars.dMaxFlow == null)
                {
                    pfVars.dMaxFlow = m_FlowHandler.FlowValueProperty.Value.Value;
                }
                if(pfVars.dMaxUpperPressureLimit == null)
                {
                    pfVars.dMaxUpperPressureLimit = m_PressureUpperLimit.Value.Value;
                }
            }

            // Applies only when the maximum flow is at least 5.0 and not exactly 10.0. For
            // example, a maximum flow of 6 with an upper limit above the converted threshold is an
            // error, while a maximum of 10.0 or of 4.9 is never checked.
            if(pfVars.dMaxFlow != null && pfVars.dMaxFlow.Value >= 5.0 && pfVars.dMaxFlow.Value != 10.0 && pfVars.dMaxUpperPressureLimit != null)
            {
                if(pfVars.dMaxUpperPressureLimit.Value > PumpToUser(PE200NonePrecision))
                {
                    String auditMessage = String.Format(Resources.ERR_HighFlowPressureLimit, PumpToUser(PE200NonePrecision), m_PressureUnit);
                    m_MyDevice.AuditMessage(AuditLevel.Error, auditMessage);
                }
            }
        }
        
        /// <summary>
        /// Blank samples may not contain a RestoreSyringe inject, because that inject also runs as
        /// a broadcast in the blank.
        /// </summary>
        private void OnBatchPfSample (SamplePreflightEventArgs args) {
            if (args.SamplePreflight.SampleType == SampleType.Blank) {
                if (((PreflightVariables)(args.SamplePreflight.RunContext.CustomData)).bHasSkippableInject ) {
                    // Inject commands as Blank sample are also executed as Broadcast...
                    m_MyDevice.AuditMessage(AuditLevel.Error, Resources.ERR_NoBlankRuns);
                }
            }
        }
    
        /// <summary>
        /// Resets the per-timestamp ramp count and flag, which OnPreflightSetRamp increments and
        /// OnPreflightSync reads for the same timestamp.
        /// </summary>
        private void OnPreflightLatch(PreflightEventArgs args) {
            var data = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            if (data != null) {
              data.bCurveSetInThisTimestamp = false;
              data.noOfRamps = 0;
            }
        }


        /// <summary>
        /// Audits the ramp count for this timestamp only when ramps were counted and both curve
        /// flags in the flow handler data are set.
        /// </summary>
        private  void OnPreflightSync(PreflightEventArgs args) {
            var data = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            if (data!=null) {
                if (data.noOfRamps > 0  && data.bCurveSetInThisPGM && data.bCurveSetInThisTimestamp) {
                    m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, string.Format("Number of ramps: {0:d}", data.noOfRamps));
                }
            }
        }

        /// <summary>
        /// Flow and composition ramps go through the same counter in OnPreflightSetRamp.
        /// </summary>
        private void OnPreflightSetFlowRamp(SetRampEventArgs args) {
             OnPreflightSetRamp(args);
        }

        private void OnPreflightSetGradRamp(SetRampEventArgs args) {
             OnPreflightSetRamp(args);
        }

        /// <summary>
        /// Counts one ramp for the current timestamp. A missing run context or foreign CustomData
        /// is ignored.
        /// </summary>
        private void OnPreflightSetRamp(SetRampEventArgs args) {
            var runContext = args.RunContext;
              if (runContext!=null) {
              var data = GetFlowHandlerPreflightData(runContext.CustomData);
              if (data != null) {
                  ++data.noOfRamps;
              }
            }
        }

    /// <summary>
    /// Returns the flow handler data at index 0 when the blob is a FlowHandlerRunContext
    /// (PreflightVariables is one), otherwise null.
    /// </summary>
    private FlowHandlerPreflightData GetFlowHandlerPreflightData(object blob) {
      FlowHandlerRunContext runContext = blob as FlowHandlerRunContext;
      if (runContext != null) {
        return runContext.FlowHandlerPreflightData(0);
      }
      return null;
    }

    /// <summary>
    /// Applies the checked program when the run starts, under the same lock as the worker's method
    /// stop. Programs without ramps are applied directly through DirectControl. Ramp programs in a
    /// sample are completed with live values and downloaded. A ramp program outside a sample is not
    /// applied here.
    /// </summary>
    private void OnTransferPreflightToRun(PreflightEventArgs args) {
        lock(this) {
            // Nothing is sent to a disconnected pump, including after the worker has given up and
            // cleared m_Connected.
            if(!m_Connected) {
                return;
            }
            PreflightVariables preflightVariables = args.RunContext.CustomData as PreflightVariables;
 
            if (!preflightVariables.bHasPumpCommands) { // If no user commands were specified, we don't toggle the pump which causes internal errors if the pump was off!
                return;
            }
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~~~~~~~ OnTransferPreflightToRun ~~~~~~~~~");

            // Without ramps the settings take effect at once, and any previous active method is
            // dropped. In a sample the branch below then also downloads a constant method.
            if (!preflightVariables.bHasRampCommands) {
                DirectControl(preflightVariables.Method);
                m_ActiveMethod = null;
            }

            
            if (args.RunContext.IsSample) {
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~~~~~~~ IsSample ~~~~~~~~~");
                
                if(preflightVariables.bHasRampCommands)
                {
                    m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~~~~~~~ bHasRampCommands ~~~~~~~~~");
                    // Downloading is 1 while the method is prepared and sent, which keeps the
                    // ready state at 0.
                    m_DownloadingProperty.Update(1);

                    // Values the program never set are filled from the live properties. For
                    // example, a ramp only on B leaves the flow to come from the current actual
                    // flow, and C and D from their live values, or 0.0 if not configured.
                    if (preflightVariables.Method.InitialFlow==null)
                        preflightVariables.Method.InitialFlow = m_FlowHandler.FlowValueProperty.Value.Value;
                    if (preflightVariables.Method.InitialPercentageB==null) 
                          preflightVariables.Method.InitialPercentageB = (m_MyDriver.NofSolvents>1) ? m_FlowHandler.ComponentProperties[1].Value.Value : 0.0;
                    if (preflightVariables.Method.InitialPercentageC==null) 
                        preflightVariables.Method.InitialPercentageC = (m_MyDriver.NofSolvents>2) ? m_FlowHandler.ComponentProperties[2].Value.Value : 0.0;
                    if (preflightVariables.Method.InitialPercentageD==null) 
                        preflightVariables.Method.InitialPercentageD = (m_MyDriver.NofSolvents>3) ? m_FlowHandler.ComponentProperties[3].Value.Value : 0.0;
                
                    if (preflightVariables.Method.FinalFlow==null) 
                        preflightVariables.Method.FinalFlow = m_FlowHandler.FlowValueProperty.Value.Value;
                    if (preflightVariables.Method.FinalPercentageB==null) 
                        preflightVariables.Method.FinalPercentageB = (m_MyDriver.NofSolvents>1) ? m_FlowHandler.ComponentProperties[1].Value.Value : 0.0;
                    if (preflightVariables.Method.FinalPercentageC==null) 
                        preflightVariables.Method.FinalPercentageC = (m_MyDriver.NofSolvents>2) ? m_FlowHandler.ComponentProperties[2].Value.Value : 0.0;
                    if (preflightVariables.Method.FinalPercentageD==null) 
                        preflightVariables.Method.FinalPercentageD = (m_MyDriver.NofSolvents>3) ? m_FlowHandler.ComponentProperties[3].Value.Value : 0.0;
                
                    // Missing limits fall back to the current limit properties converted to pump
                    // units, matching the units IsPressureLowerLimitAssignment and
                    // IsPressureUpperLimitAssignment store.
                    if (preflightVariables.Method.PressureMin==null)
                        preflightVariables.Method.PressureMin = UserToPump(this.m_PressureLowerLimit.Value.Value);
                    if (preflightVariables.Method.PressureMax==null)
                        preflightVariables.Method.PressureMax = UserToPump(this.m_PressureUpperLimit.Value.Value);

                    // Program length in minutes. GetStatus stops the method once the pump's run
                    // time in seconds divided by 60 exceeds it.
                    preflightVariables.Method.FinalTime = args.RunContext.ProgramTime.Minutes;

                    // The method becomes active only if the download succeeded. On failure
                    // m_ActiveMethod is null, so no end-of-run handling follows.
                    m_ActiveMethod = DownloadMethod(preflightVariables.Method) ? preflightVariables.Method : null;

                    m_DownloadingProperty.Update(0);
                }
                else
                  { 
                  m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~~~~~~~ !bHasRampCommands ~~~~~~~~~");
                  m_DownloadingProperty.Update(1);
                  // With no ramps the final values equal the initial ones, so ending the run keeps
                  // the same flow and composition.
                  preflightVariables.Method.FinalFlow = preflightVariables.Method.InitialFlow;
                  preflightVariables.Method.FinalPercentageB = preflightVariables.Method.InitialPercentageB;
                  preflightVariables.Method.FinalPercentageC = preflightVariables.Method.InitialPercentageC;
                  preflightVariables.Method.FinalPercentageD = preflightVariables.Method.InitialPercentageD;
                  
                  // A limit left unset by the program falls back to the current limit property
                  // value, converted to pump units.
                  if (preflightVariables.Method.PressureMin==null)
                      preflightVariables.Method.PressureMin = UserToPump(this.m_PressureLowerLimit.Value.Value);
                  if (preflightVariables.Method.PressureMax==null)
                      preflightVariables.Method.PressureMax = UserToPump(this.m_PressureUpperLimit.Value.Value);
                  preflightVariables.Method.FinalTime = args.RunContext.ProgramTime.Minutes;
                  
                  // Downloaded like a ramp method but with no steps collected, giving the sample a
                  // program of FinalTime minutes that holds constant conditions.
                  m_ActiveMethod = DownloadMethod(preflightVariables.Method) ? preflightVariables.Method : null;

                  m_DownloadingProperty.Update(0);                  
                }
            }
        }
    }
        
        /// <summary>
        /// Pump on and off resume and pause the pump through Comm, the same calls RestartPump and
        /// StopPump use for flow broadcasts.
        /// </summary>
        private void OnPumpOn(CommandEventArgs args) {
            m_MyDriver.Comm.ResumePump();
        }

        private void OnPumpOff(CommandEventArgs args) {
            m_MyDriver.Comm.PausePump();
        }
        
        private void OnClearError(CommandEventArgs args) {
            m_MyDriver.Comm.ClearError();
        }

        /// <summary>
        /// Logs the flow and writes it to Comm.FlowMlPerMin, which carries it to the pump.
        /// </summary>
        private void SetFlowRate(double FlowMlPerMin) {
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "SetFlowRate: " + FlowMlPerMin);
            m_MyDriver.Comm.FlowMlPerMin = FlowMlPerMin;
        }

        /// <summary>
        /// Logs B, C and D, then passes them with their flags. The flags tell Comm which of the
        /// three values were set explicitly. A is not passed.
        /// </summary>
        private void SetProportions(double B, double C, double D, bool SetB, bool SetC, bool SetD) {
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "B: " + B);
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "C: " + C);
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "D: " + D);
            m_MyDriver.Comm.SetProportions(B, C, D, SetB, SetC, SetD);
        }

        /// <summary>
        /// Converts from the library's default unit to the unit named by m_PressureUnit. UserToPump
        /// converts in the opposite direction, so one applied after the other returns the starting
        /// value.
        /// </summary>
        public Double PumpToUser(double pressureInBar) {
            UnitConversion UC = new UnitConversion();
            return UC.PhysUnitConvert(UnitConversion.PhysUnitEnum.Default,
                                      UC.PhysUnitFindLatin(m_PressureUnit),
                                      pressureInBar);
        }

        public Double UserToPump(Double pressure) {
            UnitConversion UC = new UnitConversion();
            return UC.PhysUnitConvert(UC.PhysUnitFindLatin(m_PressureUnit),
                                      UnitConversion.PhysUnitEnum.Default,
                                      pressure);
        }

        /// <summary>
        /// Starts from 0 and 440 in the default unit, since converting Default to Default leaves
        /// them as they are. It lets Comm replace them through the ref parameters and stores the
        /// results in user units as the working minimum and maximum.
        /// </summary>
        private void GetMethodPressureLimits() {
            UnitConversion UC = new UnitConversion();
            double dLowCutOffBar = UC.PhysUnitConvert(UnitConversion.PhysUnitEnum.Default, UnitConversion.PhysUnitEnum.Default, 0);
            double dHighCutOffBar = UC.PhysUnitConvert(UnitConversion.PhysUnitEnum.Default, UnitConversion.PhysUnitEnum.Default, 440);
            m_MyDriver.Comm.GetPressureLimits(ref dLowCutOffBar, ref dHighCutOffBar);
            m_PressureMinimum = PumpToUser(dLowCutOffBar);
            m_PressureMaximum = PumpToUser(dHighCutOffBar);
        }

        /// <summary>
        /// Uses the method's limits, which are already in pump units, or else the working minimum
        /// and maximum converted to pump units, and sends both to Comm.
        /// </summary>
        private void SetMethodPressureLimits(MelneNexMethod method) {
            double dLowCutOffBar = (method.PressureMin != null) ? method.PressureMin.Value : UserToPump(m_PressureMinimum);
                double dHighCutOffBar = (method.PressureMax != null) ? method.PressureMax.Value : UserToPump(m_PressureMaximum);
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "dLowCutOffBar: " + dLowCutOffBar);
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "dHighCutOffBar: " + dHighCutOffBar);
            m_MyDriver.Comm.SetPressureLimits(dLowCutOffBar, dHighCutOffBar);
        }


        /// <summary>
        /// Polls one set of run data and caches it in MelneNexStatus. Returns false on any
        /// exception.
        /// </summary>
        private bool GetStatus()
        {
            try
            {
                // The out values start as 0.0 only for the compiler. GetRunTimeData sets each of
                // them, and a null reading keeps the previous cached value below.
                bool Hardware;
                double RunTimeSec;
                double? FlowMlPerMin = 0.0;
                double? PressureBar = 0.0;
                double? PercentageA = 0.0; 
                double? PercentageB = 0.0; 
                double? PercentageC = 0.0; 
                double? PercentageD = 0.0;

                m_MyDriver.Comm.GetRunTimeData(
                    out Hardware,
                    out RunTimeSec,
                    out FlowMlPerMin,
                    out PressureBar,
                    out PercentageA,
                    out PercentageB,
                    out PercentageC,
                    out PercentageD
                    );
                
                byte pumpStatus;
                // The error code is fetched only when the run data says hardware is present.
                // Otherwise the cached error is reset to 0.
                if (Hardware)
                {
                    pumpStatus = m_MyDriver.Comm.GetError();
                    // Only report an error when it differs from the last one seen
                    if (pumpStatus != MelneNexStatus.m_Error)
                    {
                        switch (pumpStatus)
                        {
                            // Codes 0 and 11 and any unlisted code raise no message, but still
                            // become the cached error.
                            case 0:
                            case 11:
                                break;
                            case 1:
                                m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_HomePositionError);
                                break;
                            case 2:
                                m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_ROMFailure);
                                break;
                            case 3:
                                m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_RAMFailure);
                                break;
                            case 4:
                                m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_CMOSFailure);
                                break;

                            // Out-of-range codes 5 and 6 also log the cached pressure, which still
                            // holds the reading from the previous poll because m_Pressure is
                            // updated further down.
                            case 5:
                                m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_PressureOutOfRange);
                                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~ Pressure: "+MelneNexStatus.m_Pressure);
                                break;

                            case 6:
                                m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_PressureOutOfRange);
                                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~ Pressure: "+MelneNexStatus.m_Pressure);
                                break;
                            case 10:
                                m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_DrainValve);
                                break;
                            default:
                                break;
                        }
                    }
                    // Stored whatever the code is, so repeats of one code stay silent. The
                    // sequence 5, 5, 0, 5 audits only the first 5 and the 5 that follows the 0.
                    MelneNexStatus.m_Error = pumpStatus;
                }
                else
                {
                    MelneNexStatus.m_Error = 0; 
                }
                MelneNexStatus.m_RunTime = RunTimeSec;
                // Each reading is cached only when present, so a null flow, percentage or pressure
                // leaves the last value shown.
                if (FlowMlPerMin != null)
                {
                    MelneNexStatus.m_FlowMlPerMin = FlowMlPerMin.Value;
                }

                if (PercentageA != null)
                {
                    MelneNexStatus.m_EluentA = PercentageA.Value;
                }
                if (PercentageB != null)
                {
                    MelneNexStatus.m_EluentB = PercentageB.Value;
                }
                if (PercentageC != null)
                {
                    MelneNexStatus.m_EluentC = PercentageC.Value;
                }
                if (PercentageD != null)
                {
                    MelneNexStatus.m_EluentD = PercentageD.Value;
                }
                      
                if (PressureBar != null)
                {
                    // Pressure is cached in user units, ready for m_PressureValue.
                    MelneNexStatus.m_Pressure = PumpToUser(PressureBar.Value);
                }

                // Computed on every poll from two properties set elsewhere: the download flag and
                // the FlowStable callbacks.
                bool bReady = ((m_DownloadingProperty.Value == 0) && (m_FlowStableProperty.Value == 1)) ? true : false;
                m_PumpReadyProperty.Update(bReady ? 1 : 0);

                // in case a method has been downloaded, we need to stop and set isocratic conditions
                lock(this)
                {
                    if(m_ActiveMethod != null)
                    {
                        // Compares the run time in seconds divided by 60 with FinalTime in
                        // minutes. A 10-minute method is stopped on the first poll that sees more
                        // than 600 seconds. The property read here was written by the previous
                        // loop, and only while ProgramRunning is 1.
                        if(m_ActiveMethod.FinalTime != null && m_RunTimeProperty.Value != null)
                        if(m_RunTimeProperty.Value.Value / 60.0 > m_ActiveMethod.FinalTime)
                        {
                            StopMethodAndSetIsocraticConditions();
                        }
                    }
                }            
            }
            catch (Exception e)
            {
                // Any exception becomes a failed poll: its text is audited, and the worker counts
                // it toward disconnecting.
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false when Comm.GetWellness throws, which the worker counts as a failed cycle.
        /// </summary>
        private bool GetWellness() {
            try {
			  m_MyDriver.Comm.GetWellness();
			  return true;
            } catch (Exception e) {
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, e.ToString());
                return false;
            }
        }
        
        /// <summary>
        /// StopPump and RestartPump turn exceptions into false, which OnBroadcast uses to decide
        /// whether to change m_StopFlowSeen.
        /// </summary>
        private bool StopPump() {
            try {
                m_MyDriver.Comm.PausePump();
            } catch (Exception) {
                return false;
            }
            return true;
        }
        
        private bool RestartPump() {
            try {
                m_MyDriver.Comm.ResumePump();
            } catch (Exception) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the program's initial flow and proportions, using live values where the program
        /// set none, and flags only the proportions it set. Unlike DownloadMethod, it also sends
        /// the pressure limits to the pump.
        /// </summary>
        private void DirectControl(MelneNexMethod Method) {
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~~~~~~~ DirectControl ~~~~~~~~~");

            double InitialFlow = (Method.InitialFlow != null) ? Method.InitialFlow.Value : m_FlowHandler.FlowValueProperty.Value.Value;
            double B = (Method.InitialPercentageB != null) ? Method.InitialPercentageB.Value : (m_MyDriver.NofSolvents > 1) ? m_FlowHandler.ComponentProperties[1].Value.Value : 0.0;
            double C = (Method.InitialPercentageC != null) ? Method.InitialPercentageC.Value : (m_MyDriver.NofSolvents > 2) ? m_FlowHandler.ComponentProperties[2].Value.Value : 0.0;
            double D = (Method.InitialPercentageD != null) ? Method.InitialPercentageD.Value : (m_MyDriver.NofSolvents > 3) ? m_FlowHandler.ComponentProperties[3].Value.Value : 0.0;
            bool SetB = (Method.InitialPercentageB != null);
            bool SetC = (Method.InitialPercentageC != null);
            bool SetD = (Method.InitialPercentageD != null);

            SetFlowRate(InitialFlow);
            SetProportions(B, C, D, SetB, SetC, SetD);
            SetMethodPressureLimits(Method);
        }

        /// <summary>
        /// Sends the initial settings, logs the limits and final values, converts the method to
        /// binary and downloads it. Any exception is audited and returns false.
        /// </summary>
        private bool DownloadMethod(MelneNexMethod Method) {
            try {
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~~~~~~~ DownloadMethod, Initial settings ~~~~~~~~~");
                double InitialFlow = (Method.InitialFlow != null) ? Method.InitialFlow.Value : m_FlowHandler.FlowValueProperty.Value.Value;
                double B = (Method.InitialPercentageB != null) ? Method.InitialPercentageB.Value : (m_MyDriver.NofSolvents > 1) ? m_FlowHandler.ComponentProperties[1].Value.Value : 0.0;
                double C = (Method.InitialPercentageC != null) ? Method.InitialPercentageC.Value : (m_MyDriver.NofSolvents > 2) ? m_FlowHandler.ComponentProperties[2].Value.Value : 0.0;
                double D = (Method.InitialPercentageD != null) ? Method.InitialPercentageD.Value : (m_MyDriver.NofSolvents > 3) ? m_FlowHandler.ComponentProperties[3].Value.Value : 0.0;
                bool SetB = (Method.InitialPercentageB != null);
                bool SetC = (Method.InitialPercentageC != null);
                bool SetD = (Method.InitialPercentageD != null);

                // The initial flow and proportions go out before the download, so the pump starts
                // from them even if the binary transfer fails.
                SetFlowRate(InitialFlow);
                SetProportions(B, C, D, SetB, SetC, SetD);
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "PressureMin: " + Method.PressureMin);
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "PressureMax: " + Method.PressureMax);

                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "~~~~~~~~~ DownloadMethod, Final settings ~~~~~~~~~");
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "FinalFlow: " + Method.FinalFlow);
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "FinalPercentageB: " + Method.FinalPercentageB);
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "FinalPercentageC: " + Method.FinalPercentageC);
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "FinalPercentageD: " + Method.FinalPercentageD);
                m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "FinalTime: " + Method.FinalTime);

                // The pump is resumed only after the binary method is downloaded. Any exception
                // is audited and makes the result false, and the caller then sets no active method.
                byte[] data = Method.ConvertToBinary();
                m_MyDriver.Comm.Download(data);
                m_MyDriver.Comm.ResumePump();
            } catch (Exception e) {
                m_MyDevice.AuditMessage(AuditLevel.PseudoError, e.Message);
                return false;
            }
            m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "**** DownloadMethod OK ****");
            return true;
        }

        /// <summary>
        /// A thin wrapper over Comm.ClearMethod. The stop paths above call Comm directly.
        /// </summary>
        private void ClearMethod() {
            m_MyDriver.Comm.ClearMethod();
        }

        /// <summary>
        /// Polling loop: after a successful GetStatus it copies the cached values into the
        /// properties under lock(this) and runs a wellness check every 300 polls. It counts
        /// consecutive failures and sleeps 200 ms after each cycle.
        /// </summary>
        private void WorkerThreadBody()
        {
            // Cleared when the thread starts running, so the loop runs until OnDisconnect or the
            // failure limit sets the flag again.
            ThreadBreak = false;
            while (ThreadBreak == false)
            {
                bool ok = GetStatus();
                if (ok)
                {
                    // The lock keeps these property updates apart from the stop and abort
                    // handlers, which read the same flow and component properties.
                    lock (this)
                    {
                        m_PressureValue.Update(MelneNexStatus.m_Pressure);
                        m_FlowHandler.FlowValueProperty.Update(MelneNexStatus.m_FlowMlPerMin);
                        // Run time is published only while a program runs, so OnProgStopped's null
                        // value stays in place between runs.
                        if (m_ProgramRunningProperty.Value != null && m_ProgramRunningProperty.Value == 1)
                        {
                            m_RunTimeProperty.Update(MelneNexStatus.m_RunTime);
                        }
                        if (m_MyDriver.NofSolvents > 0)
                        {
                            m_FlowHandler.ComponentProperties[0].Update(MelneNexStatus.m_EluentA);
                        }
                        if (m_MyDriver.NofSolvents > 1)
                        {
                            m_FlowHandler.ComponentProperties[1].Update(MelneNexStatus.m_EluentB);
                        }
                        if (m_MyDriver.NofSolvents > 2)
                        {
                            m_FlowHandler.ComponentProperties[2].Update(MelneNexStatus.m_EluentC);
                        }
                        if (m_MyDriver.NofSolvents > 3)
                        {
                            m_FlowHandler.ComponentProperties[3].Update(MelneNexStatus.m_EluentD);
                        }
                    }

                    // A failing wellness check replaces ok, so it counts as a failed cycle
                    // although the status poll succeeded.
                    WellnessUpdateCount++;
                    if (WellnessUpdateCount >= WellnessUpdate)
                    {
                        ok = GetWellness();
                        WellnessUpdateCount = 0;
                    }
                }

                if (ok)
                {
                    m_ErrorCounter = 0;
                }
                else
                {
                    m_ErrorCounter += 1;
                    // The sixth failure in a row ends polling: the loop is flagged to stop, the
                    // device is marked disconnected and the driver's ErrorDisconnect is called.
                    // Five failures followed by a success reset the count to 0.
                    if (m_ErrorCounter > 5)
                    {
                        ThreadBreak = true;
                        m_Connected = false;
                        m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_ErrorDisconnect);
                        m_MyDriver.ErrorDisconnect();
                    }
                }

                // The sleep also follows the failure that stopped the loop, which ends at the next
                // check of ThreadBreak.
                Thread.Sleep(StatusUpdateInterval);
            }
        }

        /// <summary>
        /// The degasser callbacks write the values registered for the DegasserStatus property in
        /// Create: 0 PumpingDown, 1 Failed, 2 Ready, 3 VacuumLost.
        /// </summary>
        internal void OnDegasserPumpingDown() {
            m_MyDevice.AuditMessage(AuditLevel.Warning, Resources.WARN_DegasserPumpingDown);
            m_DegasserStatusProperty.Update(0); // PumpingDown
        }

        internal void OnDegasserFailed() {
            m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_DegasserFailed);
            m_DegasserStatusProperty.Update(1); // Failed
        }

        internal void OnDegasserReady() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_DegasserReady);
            m_DegasserStatusProperty.Update(2); // Ready
        }

        internal void OnDegasserVacuumLost() {
            m_MyDevice.AuditMessage(AuditLevel.PseudoError, Resources.ERR_DegasserVacuumLost);
            m_DegasserStatusProperty.Update(3); // VacuumLost
        }

        /// <summary>
        /// Motor state feeds the MotorState property that the ramp handler also reads.
        /// </summary>
        internal void OnMotorOff() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_MotorOff);
            m_PumpOnProperty.Update(0);
        }

        internal void OnMotorOn() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_PumpOn);
            m_PumpOnProperty.Update(1);
        }

        internal void OnError() {

        }

        internal void OnFatalError() {

        }

        /// <summary>
        /// Homing and inject-hold callbacks write the 0 or 1 flags created in Create and audit each
        /// change.
        /// </summary>
        internal void OnHoming() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_Homing);
            m_HomingProperty.Update(1);
        }
        internal void OnNotHoming() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_NoHomeOperation);
            m_HomingProperty.Update(0);
        }

        internal void OnInjectionHeld() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_InjectionHeld);
            m_HoldingInjectProperty.Update(1);
        }

        internal void OnInjectionNotHeld() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_InjectionReleased);
            m_HoldingInjectProperty.Update(0);
        }

        /// <summary>
        /// Flow stability is one of the two inputs to the ready state that GetStatus computes.
        /// </summary>
        internal void OnFlowStable() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_FlowStable);
            m_FlowStableProperty.Update(1);
        }

        internal void OnFlowNotStable() {
            m_MyDevice.AuditMessage(AuditLevel.Warning, Resources.WARN_FlowInstable);
            m_FlowStableProperty.Update(0);
        }

        /// <summary>
        /// Called when the pump reports a running program. Without an active method the start came
        /// from the hardware alone, so the program is stopped at once and nothing else changes.
        /// </summary>
        internal void OnProgRunning() {
			if(m_ActiveMethod == null) {
				m_MyDevice.AuditMessage(AuditLevel.InformationalAudit, "Hardware start signal detected, no pump program to run.");
				m_MyDriver.Comm.StopProgram();
				return;
			}
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_ProgramRunning);
            // The goal is to suppress the stop via symbol (e.g. CtrlIsocratic.OnProgStop)
            // to avoid surging the Flow. 
            // Note: Pump code automatically resets programm, no need for additional ProgStop transaction.
            m_MyDevice.DelayTermination = true;
            // Termination is delayed for up to 60 while the pump program runs. OnProgStopped
            // releases the delay.
            m_MyDevice.TerminationTimeout = 60; 
            // ProgramRunning 1 makes the worker publish run time, and it makes the purge and
            // seal-replacement preflight checks fail.
            m_ProgramRunningProperty.Update(1);
            m_RunTimeProperty.Update((double?)0);
        }

        internal void OnProgStopped() {
            m_MyDevice.AuditMessage(AuditLevel.Informational, Resources.MSG_ProgrammStopped);
            m_ProgramRunningProperty.Update(0);
            // Run time becomes null so no stale value remains between runs. The worker stops
            // updating it while ProgramRunning is 0.
            m_RunTimeProperty.Update((double?)null);
            m_MyDevice.DelayTermination = false;
        }

        
        /// <summary>
        /// The SetStatus methods write the values registered for PumpStatus in Create.
        /// </summary>
        internal void SetStatusOff() {
            m_PumpStatusProperty.Update(0); // Off
        }

        internal void SetStatusError() {
            m_PumpStatusProperty.Update(2); // Error
        }

        internal void SetStatusHoming() {
            m_PumpStatusProperty.Update(3); // Homing
        }

        /// <summary>
        /// Reports 1 (Purging) while a purge started by OnPurge is active, otherwise 4
        /// (Stabilizing).
        /// </summary>
        internal void SetStatusStabilizing() {
            m_PumpStatusProperty.Update(m_bPurging ? 1 
                : 4);
        }

        internal void SetStatusRunning() {
            m_PumpStatusProperty.Update(6); // Running
        }

        /// <summary>
        /// Reports 1 (Purging) while m_bPurging is set, otherwise 5 (Idle).
        /// </summary>
        internal void SetStatusReady() {
            m_PumpStatusProperty.Update(m_bPurging ? 1 
                : m_bPurging ? 1
                : 5);
        }
    }
}
