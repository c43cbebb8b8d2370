/*
 * Runs the extraction part of the device as a subdevice. It offers commands to start and abort an
 * extraction, with optional cell and vial positions, and it keeps status symbols that clients can
 * read, plus cell and vial position symbols they can write. Init creates the commands and symbols
 * and attaches the handlers. UpdateStatus then polls the device and passes each reply through
 * property setters, which also audit state changes. OnExtractCommand queues positions, the method
 * and a start command, and arms IsExtractionTriggered; UpdateStatus moves that flag through
 * started to completed. In simulation mode a worker thread steps through the states instead and
 * stops when the main device's shared SimulationStopFlag is set. Both preflight handlers check
 * positions against their limits, and the end-of-preflight handler aborts the injection when a
 * position is out of range.
 */
using System;
using System.Globalization;
using System.Threading;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>
    /// Represents the Mivotor ASE 350 extraction system.
    /// </summary>
    internal class Extraction : Subdevice
    {
        #region Fields

        /// <summary>
        /// Driver that supplies the DDK, the main device, the communication channel, the simulation
        /// mode and the tray-insert flag; assigned in Init.
        /// </summary>
        private ASE350Driver m_Driver;
        /// <summary>
        /// Owning device that holds the method, the rinse controller, the pump volume, the command
        /// queue and the SimulationStopFlag shared with the simulation worker thread.
        /// </summary>
        private ASE350Device m_MainDevice;
        private IDDK m_DDK;
        /// <summary>
        /// Owner device on which every command and symbol of this class is created; it is also what
        /// the Device property returns.
        /// </summary>
        private IDevice m_Device;

        /// <summary>
        /// Its optional cell and vial parameters are read twice: when the command runs, and when
        /// OnPreflightEnd scans the Extract steps of a sample program.
        /// </summary>
        private ICommand m_ExtractCommand;
        private ICommand m_AbortExtractionCommand;

        /// <summary>
        /// Boolean symbol used as an int. It is 0 while an extraction is pending, after a reset and
        /// after an abort. It becomes 1 once UpdateStatus sees a started run return to Idle, or
        /// when the simulation worker ends.
        /// </summary>
        private IIntProperty m_ExtractionCompletedProperty;
        /// <summary>
        /// Holds an ExtractStatus value and is written only through the ExtractionState setter, so
        /// every change of state gets audited.
        /// </summary>
        private IIntProperty m_ExtractionStateProperty;
        private IStringProperty m_ExtractionTotalElapsedTimeProperty;
        private IStringProperty m_ExtractionStepElapsedTimeProperty;

        private IIntProperty m_MethodStateProperty;
        private IStringProperty m_MethodTotalElapsedTimeProperty;
        private IStringProperty m_MethodStepElapsedTimeProperty;
        private IStringProperty m_MethodRemainingTimeProperty;
        /// <summary>
        /// Shown one-based: UpdateStatus adds 1 to the count the device reports.
        /// </summary>
        private IIntProperty m_CurrentStaticCycleProperty;

        /// <summary>
        /// Writeable: a client write queues SetCellPosition through OnSetExtractionProperty, and
        /// each poll overwrites the symbol with the position the device reports.
        /// </summary>
        private IIntProperty m_CellPositionProperty;
        private IIntProperty m_VialPositionProperty;

        /// <summary>
        /// Holds a CellDetectionStatus value; the ExtractionState setter reads the name of this
        /// member to audit the cell size when RunningMethod begins.
        /// </summary>
        private IIntProperty m_CellDetectionStatusProperty;

        /// <summary>
        /// Null when no simulation run is active. OnExtractCommand starts a worker only while it is
        /// null, the worker clears it when it ends, and the abort handler clears it after joining.
        /// </summary>
        private Thread m_SimulationExtractWorkThread = null;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Set when a real Extract command has queued its start, and cleared on completion, on
        /// ResetExtraction or at the end of the simulation. Together with IsExtractionStarted it
        /// forms a three-step handshake in UpdateStatus: triggered, then started once a busy state
        /// is seen, then completed once Idle returns.
        /// </summary>
        private bool IsExtractionTriggered { get; set; }

        /// <summary>
        /// True only between the first busy state polled after a trigger and the return to Idle or
        /// an abort.
        /// </summary>
        private bool IsExtractionStarted { get; set; }

        /// <summary>
        /// Results of the last ValidateCellVialPosition call; OnPreflightEnd reads them right after
        /// making that call.
        /// </summary>
        private bool IsCellPositionValid { get; set; }

        private bool IsVialPositionValid { get; set; }
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Constructs the new instance of the <see cref="Extraction"/>. 
        /// </summary>
        /// <param name="driver">the <see cref="Driver"/> object.</param>
        /// <param name="owner">The device subclassing the <see cref="Subdevice"/>.</param>
        public Extraction(ASE350Driver driver, IDevice owner)
        {
            // All setup lives in Init, so a new instance already has its commands, symbols and
            // handlers in place.
            Init(driver, owner);
        }

        /// <summary>
        /// Initializes basic variables and objects within the new <see cref="Extraction"/> 
        /// </summary>
        /// <param name="driver">the <see cref="Driver"/> object.</param>
        /// <param name="owner">The device subclassing the <see cref="Subdevice"/>.</param>
        public override void Init(ASE350Driver driver, IDevice owner)
        {
            // m_DDK and m_Device must be set before the Create methods run, because each of them
            // builds types from the DDK and symbols on the owner device.
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;

            m_Device = owner;
            CreateCommands();

            // The symbols must exist before the handlers below are attached and the default
            // properties are set. Both steps use the position symbols, which CreateMethodSymbols
            // creates.
            CreateExtractSymbols();
            CreateMethodSymbols();
            CreateCellDetectionStatus();
            // Writeable properties
            m_CellPositionProperty.OnSetProperty += new SetPropertyEventHandler(OnSetExtractionProperty);
            m_VialPositionProperty.OnSetProperty += new SetPropertyEventHandler(OnSetExtractionProperty);

            // Set default properties so that each evaluation only requires one read/write
            m_Device.DefaultGetProperty = m_CellPositionProperty;
            m_Device.DefaultSetProperty = m_CellPositionProperty;
        }

        private void CreateCommands()
        {
            // Start and abort commands are not audited on their own; the setters audit the state
            // changes they cause.
            m_ExtractCommand = m_Device.CreateCommand(Define.Extract, Properties.HelpId.StartExtraction);
            m_ExtractCommand.AuditLevel = AuditLevel.Ignore;
            // The cell parameter uses the same inclusive limits as the cell symbol, so the command
            // rejects out-of-range values before they reach the handler.
            ITypeInt typeCell = m_DDK.CreateInt(Define.CellPositionLowLimit, Define.CellPositionHighLimit);
            IIntParameter cellPositionParameter = m_ExtractCommand.AddParameter(Define.Cell + Define.Position,
                Properties.HelpId.CellPosition, typeCell);
            cellPositionParameter.Required = false;
            cellPositionParameter.AuditLevel = AuditLevel.Ignore;

            // The vial parameter range always ends at the tray-insert high limit; the narrower
            // limit for a device without an insert is only checked in ValidateCellVialPosition.
            ITypeInt typeVial = m_DDK.CreateInt(Define.VialPositionLowLimit, Define.VialPositionHighLimitWithTrayInsert);
            IIntParameter vialPositionParameter = m_ExtractCommand.AddParameter(Define.Vial + Define.Position,
                Properties.HelpId.VialPosition, typeVial);
            // Optional: when a step leaves a position out, OnExtractCommand queues no position
            // command for it.
            vialPositionParameter.Required = false;
            vialPositionParameter.AuditLevel = AuditLevel.Ignore;

            m_AbortExtractionCommand = m_Device.CreateCommand(Define.Abort + Define.Extraction, Properties.HelpId.AbortExtraction);
            m_AbortExtractionCommand.AuditLevel = AuditLevel.Ignore;

            // Two preflight hooks: the per-command one checks the current position symbols, and
            // the device-level end hook scans every Extract step of a sample run.
            m_ExtractCommand.OnPreflightCommand += new CommandEventHandler(OnPreflightCommand);
            m_ExtractCommand.Device.OnPreflightEnd += new PreflightEventHandler(OnPreflightEnd);
            m_ExtractCommand.OnCommand += new CommandEventHandler(OnExtractCommand);
            m_AbortExtractionCommand.OnCommand += new CommandEventHandler(OnAbortExtractionCommand);
        }

        /// <summary>
        /// Create Symbols to retrieve Extract status information.
        /// </summary>
        private void CreateExtractSymbols()
        {
            // Range 0..MaxExtractState; every ExtractStatus member added here gets a display name,
            // so clients see names instead of raw numbers.
            ITypeInt typeExtractState = m_DDK.CreateInt(0, Define.MaxExtractState);
            typeExtractState.AddNamedValue(Define.Abort, (int)ExtractStatus.Abort);
            typeExtractState.AddNamedValue(Define.Idle, (int)ExtractStatus.Idle);
            typeExtractState.AddNamedValue(Define.Check + Define.Tray + Define.Type, (int)ExtractStatus.CheckTrayType);
            typeExtractState.AddNamedValue(Define.Safety + Define.Check, (int)ExtractStatus.SafetyCheck);
            typeExtractState.AddNamedValue(Define.Prerinse, (int)ExtractStatus.PrerinseCell);
            typeExtractState.AddNamedValue(Define.Oven + Define.Wait, (int)ExtractStatus.OvenWait);
            typeExtractState.AddNamedValue(Define.Load + Define.Bottle + Define.Vial, (int)ExtractStatus.LoadBottleVial);
            typeExtractState.AddNamedValue(Define.Load + Define.Cell + Define.Oven + Define.Wait, (int)ExtractStatus.LoadCell);
            typeExtractState.AddNamedValue(Define.Running + Define.Method, (int)ExtractStatus.RunningMethod);
            typeExtractState.AddNamedValue(Define.Unload + Define.Bottle + Define.Vial, (int)ExtractStatus.UnloadBottleVial);
            typeExtractState.AddNamedValue(Define.Unload + Define.Cell, (int)ExtractStatus.UnloadCell);
            typeExtractState.AddNamedValue(Define.Rinse, (int)ExtractStatus.Rinse);
            typeExtractState.AddNamedValue(Define.Finished, (int)ExtractStatus.Finished);
            typeExtractState.AddNamedValue(Define.VialFullError, (int)ExtractStatus.VialFullError);
            typeExtractState.AddNamedValue(Define.PowerupCellInOvenError, (int)ExtractStatus.PowerupCellInOvenError);
            m_ExtractionStateProperty = m_Device.CreateProperty(Define.Extraction + Define.State,
                Properties.HelpId.ExtractState, typeExtractState);
            m_ExtractionStateProperty.AuditLevel = AuditLevel.Ignore;

            // Starts at Idle, so IsExtractionIdle is true before the first poll.
            m_ExtractionStateProperty.Update((int)ExtractStatus.Idle);

            // Shared suffix for both time symbol names, so the extraction and method time symbols
            // follow one naming pattern.
            string timeProperty = Define.Elapsed + Define.Time;
            m_ExtractionTotalElapsedTimeProperty = m_Device.CreateProperty(Define.Extraction + Define.Total + timeProperty,
              Properties.HelpId.ExtractTotalElapsedTime, m_DDK.CreateString(Define.BufferSize));
            m_ExtractionTotalElapsedTimeProperty.AuditLevel = AuditLevel.Expert;
            m_ExtractionTotalElapsedTimeProperty.Update(Define.DefaultTimeDisplay);

            m_ExtractionStepElapsedTimeProperty = m_Device.CreateProperty(Define.Extraction + Define.Step + timeProperty,
              Properties.HelpId.ExtractSteplElapsedTime, m_DDK.CreateString(Define.BufferSize));
            m_ExtractionStepElapsedTimeProperty.AuditLevel = AuditLevel.Expert;
            m_ExtractionStepElapsedTimeProperty.Update(Define.DefaultTimeDisplay);

            // Symbol with False and True labels that is still read and written as 0 and 1 through
            // IIntProperty.
            m_ExtractionCompletedProperty = m_Device.CreateBooleanProperty(Define.Extraction + Define.Completed,
                Properties.HelpId.ExtractionCompleted, Define.False, Define.True);
            m_ExtractionCompletedProperty.AuditLevel = AuditLevel.Ignore;
            // Completed is triggered by IsExtractionStarted flag
            m_ExtractionCompletedProperty.Update(0);
        }

        /// <summary>
        /// Creates Symbols to retrieve method status information.
        /// </summary>
        private void CreateMethodSymbols()
        {
            // Range 0..MaxMethodState with a display name for each MethodStatus used by the device
            // and the simulation.
            ITypeInt typeMethodState = m_DDK.CreateInt(0, Define.MaxMethodState);
            typeMethodState.AddNamedValue(Define.Abort, (int)MethodStatus.Abort);
            typeMethodState.AddNamedValue(Define.Idle, (int)MethodStatus.Idle);
            typeMethodState.AddNamedValue(Define.Heat + Define.Oven, (int)MethodStatus.HeatOven);
            typeMethodState.AddNamedValue(Define.Oven + Define.Preheat, (int)MethodStatus.PreheatCell);
            typeMethodState.AddNamedValue(Define.Fill + Define.ing + Define.Cell, (int)MethodStatus.FillCell);
            typeMethodState.AddNamedValue(Define.Heat + Define.ing + Define.Cell, (int)MethodStatus.HeatingCell);
            typeMethodState.AddNamedValue(Define.Static, (int)MethodStatus.Static);
            typeMethodState.AddNamedValue(Define.Rinsing, (int)MethodStatus.Rinse);
            typeMethodState.AddNamedValue(Define.Purge, (int)MethodStatus.Purge);
            typeMethodState.AddNamedValue(Define.Relief, (int)MethodStatus.PressureRelief);
            typeMethodState.AddNamedValue(Define.Finished, (int)MethodStatus.Finished);
            typeMethodState.AddNamedValue(Define.NoRinse, (int)MethodStatus.NoRinse);

            m_MethodStateProperty = m_Device.CreateProperty(Define.Method + Define.State, Properties.HelpId.MethodState, typeMethodState);
            m_MethodStateProperty.AuditLevel = AuditLevel.Expert;
            // Starts at Idle until the first method-state read or simulation step.
            m_MethodStateProperty.Update((int)MethodStatus.Idle);

            string timeProperty = Define.Elapsed + Define.Time;
            m_MethodTotalElapsedTimeProperty = m_Device.CreateProperty(Define.Method + Define.Total + timeProperty,
              Properties.HelpId.MethodTotalElapsedTime, m_DDK.CreateString(Define.BufferSize));
            m_MethodTotalElapsedTimeProperty.AuditLevel = AuditLevel.Ignore;
            m_MethodTotalElapsedTimeProperty.Update(Define.DefaultTimeDisplay);

            m_MethodStepElapsedTimeProperty = m_Device.CreateProperty(Define.Method + Define.Step + timeProperty,
              Properties.HelpId.MethodSteplElapsedTime, m_DDK.CreateString(Define.BufferSize));
            m_MethodStepElapsedTimeProperty.AuditLevel = AuditLevel.Ignore;
            m_MethodStepElapsedTimeProperty.Update(Define.DefaultTimeDisplay);

            // Bounded by the static-cycle limits, which apply to the one-based value that
            // UpdateStatus stores.
            ITypeInt typeCurrentStaticCycle = m_DDK.CreateInt(Define.StaticCyclesLowLimit, Define.StaticCyclesHighLimit);
            m_CurrentStaticCycleProperty = m_Device.CreateProperty(Define.Current + Define.Static + Define.Cycle,
                Properties.HelpId.CurrentStaticCycle, typeCurrentStaticCycle);
            m_CurrentStaticCycleProperty.AuditLevel = AuditLevel.Ignore;
            // Holds the default until UpdateStatus reads the first cycle from the device.
            m_CurrentStaticCycleProperty.Update(Define.StaticCyclesDefault);

            m_MethodRemainingTimeProperty = m_Device.CreateProperty(Define.Method + Define.Remaining + Define.Time,
                Properties.HelpId.MethodRemainingTime, m_DDK.CreateString(Define.BufferSize));
            m_MethodRemainingTimeProperty.AuditLevel = AuditLevel.Expert;
            m_MethodRemainingTimeProperty.Update(Define.DefaultTimeDisplay);

            //Cell and vial
            ITypeInt typeCellPosition = m_DDK.CreateInt(Define.CellPositionLowLimit, Define.CellPositionHighLimit);
            m_CellPositionProperty = m_Device.CreateProperty(Define.Cell + Define.Position, Properties.HelpId.CellPosition, typeCellPosition);
            m_CellPositionProperty.AuditLevel = AuditLevel.Ignore;
            // Writeable properties
            m_CellPositionProperty.Writeable = true;
            // Starts at the lowest cell position until the first poll replaces it with the
            // device's value.
            m_CellPositionProperty.Update(Define.CellPositionLowLimit);

            // The upper bound of the vial symbol depends on whether the driver reports a tray
            // insert. It is read only here, so the range stays fixed for the life of this
            // instance.
            int vialPositionHighLimits = m_Driver.HasVialTrayInsert ? Define.VialPositionHighLimitWithTrayInsert : Define.VialPositionHighLimitNoTrayInsert;
            ITypeInt typeVialPosition = m_DDK.CreateInt(Define.VialPositionLowLimit, vialPositionHighLimits);
            m_VialPositionProperty = m_Device.CreateProperty(Define.Vial + Define.Position, Properties.HelpId.VialPosition, typeVialPosition);
            // Writeable properties
            m_VialPositionProperty.Writeable = true;
            m_VialPositionProperty.AuditLevel = AuditLevel.Ignore;
            m_VialPositionProperty.Update(Define.VialPositionLowLimit);
        }

        /// <summary>
        /// Creates Symbols to retrieve the cell size detection status information.
        /// </summary>
        private void CreateCellDetectionStatus()
        {
            // Names cover the detectable cell sizes plus the states for not found, AutoSeal open
            // and AutoSeal busy.
            ITypeInt cellStatusType = m_DDK.CreateInt(0, Define.MaxCellDetectionStatus);
            cellStatusType.AddNamedValue(Define.Cell + Define.Not + Define.Found, (int)CellDetectionStatus.NotFound);
            cellStatusType.AddNamedValue(Define.CellSize1mL, (int)CellDetectionStatus.Cell1mL);
            cellStatusType.AddNamedValue(Define.CellSize5mL, (int)CellDetectionStatus.Cell5mL);
            cellStatusType.AddNamedValue(Define.CellSize10mL, (int)CellDetectionStatus.Cell10mL);
            cellStatusType.AddNamedValue(Define.CellSize22mL, (int)CellDetectionStatus.Cell22mL);
            cellStatusType.AddNamedValue(Define.CellSize34mL, (int)CellDetectionStatus.Cell34mL);
            cellStatusType.AddNamedValue(Define.CellSize66mL, (int)CellDetectionStatus.Cell66mL);
            cellStatusType.AddNamedValue(Define.CellSize100mL, (int)CellDetectionStatus.Cell100mL);
            cellStatusType.AddNamedValue(Define.AutoSeal + Define.Open, (int)CellDetectionStatus.AutoSealOpen);
            cellStatusType.AddNamedValue(Define.AutoSeal + Define.Busy, (int)CellDetectionStatus.AutoSealBusy);
            m_CellDetectionStatusProperty = m_Device.CreateProperty(Define.Cell + Define.Detection + Define.Status,
                Properties.HelpId.CellDetectionStatus, cellStatusType);
            m_CellDetectionStatusProperty.AuditLevel = AuditLevel.Ignore;
            // Starts at NotFound, so the size audit in the ExtractionState setter finds no size
            // until a detection state has been polled.
            m_CellDetectionStatusProperty.Update((int)CellDetectionStatus.NotFound);
        }

        #endregion Constructor

        #region Methods Public
        /// <summary>
        /// Connect the subdevice.
        /// </summary>
        /// <returns>True</returns>
        public override bool Connect()
        {
            // The subdevice opens no connection of its own because communication goes through the
            // driver, so this returns true.
            return true;
        }

        /// <summary>
        /// Disconnect the subdevice.
        /// </summary>
        /// <returns>True</returns>
        public override bool Disconnect()
        {
            return true;
        }

        /// <returns>
        /// Device Name.
        /// </returns>
        public override string DeviceName()
        {
            return m_Device.Name;
        }

        /// <summary>
        /// Gets the subdevice object.
        /// </summary>
        /// <returns>
        /// The subdevice object.
        /// </returns> 
        public override IDevice Device
        {
            get { return m_Device; }
        }

        /// <summary>
        /// Updates subdevice and cache them to the symbols.
        /// </summary>
        public override void UpdateStatus()
        {
            // No polling at all while the main device is not connected.
            if (!m_MainDevice.IsDeviceConnected)
                return;

            // One buffer serves every reply. Each value is taken from offset 0 with BitConverter
            // in the platform byte order, so only the first 2 or 4 bytes are used, matching the
            // count passed to SendCommand.
            byte[] dataBuffer = new byte[Define.BufferSize];
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetExtractionStatus, dataBuffer, 2))
            {
                // Assigning through the property audits the change and, on entering RunningMethod,
                // logs the positions and the cell size.
                ExtractionState = BitConverter.ToInt16(dataBuffer, 0);
                // A start is recognised only after a trigger and only on a busy state. For
                // example, after OnExtractCommand a poll that returns Idle changes nothing, and a
                // later poll that returns LoadCell sets IsExtractionStarted.
                if (!IsExtractionStarted && IsExtractionTriggered && ExtractionState != (int)ExtractStatus.Idle && ExtractionState != (int)ExtractStatus.Abort)
                {
                    IsExtractionStarted = true;
                }
                // An abort clears the completion and started flags but leaves
                // IsExtractionTriggered set, so a later busy state is taken as a new start.
                if (ExtractionState == (int)ExtractStatus.Abort)
                {
                    ExtractionCompleted = 0;
                    IsExtractionStarted = false;
                }
                // Completion needs a start that was seen, then Idle. In the example, a poll that
                // returns Idle after LoadCell sets ExtractionCompleted to 1 and clears both flags.
                // Because the start check runs first, a run that begins and ends between two polls
                // never sets completion.
                if (IsExtractionStarted && ExtractionState == (int)ExtractStatus.Idle)
                {
                    ExtractionCompleted = 1;
                    IsExtractionStarted = false;
                    IsExtractionTriggered = false;
                }
            }
            // Times are 32-bit readings formatted by ASE350Device.DisplayTimeInMinuteSecond; a
            // failed read leaves the previous text in place.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetExtractionTotalTime, dataBuffer, 4))
            {
                ExtractionTotalElapsedTime = ASE350Device.DisplayTimeInMinuteSecond(BitConverter.ToInt32(dataBuffer, 0));
            }
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetExtractionStepTime, dataBuffer, 4))
            {
                ExtractionStepElapsedTime = ASE350Device.DisplayTimeInMinuteSecond(BitConverter.ToInt32(dataBuffer, 0));
            }
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetMethodTotalTime, dataBuffer, 4))
            {
                MethodTotalElapsedTime = ASE350Device.DisplayTimeInMinuteSecond(BitConverter.ToInt32(dataBuffer, 0));
            }
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetMethodStepTime, dataBuffer, 4))
            {
                MethodStepElapsedTime = ASE350Device.DisplayTimeInMinuteSecond(BitConverter.ToInt32(dataBuffer, 0));
            }

            // Checked again because the connection may drop during the reads above; the remaining
            // reads are then skipped.
            if (!m_MainDevice.IsDeviceConnected)
                return;

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCurrentStaticCycle, dataBuffer, 2))
            {
                // Add 1 to display natural number
                CurrentStaticCycle = BitConverter.ToInt16(dataBuffer, 0) + 1;
            }
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetMethodTimeRemaining, dataBuffer, 4))
            {
                MethodRemainingTime = ASE350Device.DisplayTimeInMinuteSecond(BitConverter.ToInt32(dataBuffer, 0));
            }
            // The polled positions overwrite the symbols, including a value a client has just
            // written but the device has not applied yet.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellPosition, dataBuffer, 2))
            {
                CellPosition = BitConverter.ToInt16(dataBuffer, 0);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetVialPosition, dataBuffer, 2))
            {
                VialPosition = BitConverter.ToInt16(dataBuffer, 0);
            }
            // The raw detection code goes straight into the symbol; its member name is used for
            // the size audit when RunningMethod begins.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetCellDetectionState, dataBuffer, 2))
            {
                CellDetectionState = BitConverter.ToInt16(dataBuffer, 0);
            }
        }

        /// <summary>
        /// Gets the method status from the instrument.
        /// </summary>
        /// <param name="methodStateBuffer">The buffer array to receive method status.</param>
        public void GetMethodState(byte[] methodStateBuffer)
        {
            // The caller supplies the buffer, which needs at least 2 bytes. MethodState changes
            // only when the read succeeds, and the raw reply stays in the caller's buffer.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetMethodState, methodStateBuffer, 2))
            {
                MethodState = BitConverter.ToInt16(methodStateBuffer, 0);
            }
        }

        // Needs member function for simulation run extract workthread
        private void SimulateRunningMethod()
        {
            // Visits every MethodStatus value strictly between Abort and Finished in numeric
            // order, so the simulated sequence follows the enum's numbering; Finished and any
            // higher values are not visited.
            for (int i = (int)MethodStatus.Abort + 1;
                i < (int)MethodStatus.Finished; i++)
            {
                // Checked before each step, so a stop request ends the simulated method within one
                // sleep interval.
                if (m_MainDevice.SimulationStopFlag)
                {
                    break;
                }

                MethodState = i;

                // The setter has already logged the pump volume on entering PressureRelief; this
                // then sets the volume to its high limit and logs the new value.
                if (i == (int)MethodStatus.PressureRelief)
                {
                    //Set Pump Volume under simulation Mode to the high limit
                    m_MainDevice.PumpVolume.PumpTotalVolume = (float)Define.PumpVolumeHighLimit;
                    ASE350Device.LogPropertyValue(m_MainDevice.PumpVolume.PumpTotalVolumeProperty);
                }

                Thread.Sleep(Define.SimulationStepTimeInterval);
            }

            // Returns to Idle whether the loop ran to the end or was stopped.
            MethodState = (int)MethodStatus.Idle;
        }
        // Needs member function for simulation run extract workthread
        private void SimulateExtractCommand()
        {
            // Runs on the worker thread that OnExtractCommand starts and ends the simulated run by
            // itself.
            Device.AuditMessage(AuditLevel.Info, Properties.Message.RunExtractionInSimulationMode);
            // Cleared first, so a stop left over from an earlier run does not end this one at
            // once.
            m_MainDevice.SimulationStopFlag = false;
            // Unlike the method loop, this one includes Finished, so the last state shown before
            // Idle is Finished.
            for (int i = (int)ExtractStatus.Abort + 1;
                i <= (int)ExtractStatus.Finished; i++)
            {
                if (m_MainDevice.SimulationStopFlag)
                {
                    break;
                }

                ExtractionState = i;

                // OvenWait lasts two intervals, RunningMethod lasts as long as the whole method
                // simulation, and every other state lasts one interval.
                if (i == (int)ExtractStatus.OvenWait)
                {
                    Thread.Sleep(Define.SimulationStepTimeInterval * 2);
                }
                else if (i == (int)ExtractStatus.RunningMethod)
                {
                    // Blocks this worker until the method steps are done; the stop flag is also
                    // checked inside it.
                    SimulateRunningMethod();
                }
                else
                {
                    Thread.Sleep(Define.SimulationStepTimeInterval);
                }
            }

            // Reached after a normal end and after a stop; in both cases the run is reported as
            // completed, the flags are cleared and the state goes back to Idle.
            ExtractionCompleted = 1;
            IsExtractionStarted = false;
            IsExtractionTriggered = false;
            ExtractionState = (int)ExtractStatus.Idle;
            // Clearing the field lets the next Extract command start a new worker.
            m_SimulationExtractWorkThread = null;

        }

        // Return true if manual mode check successfully
        private bool ManualModeChecking()
        {
            // Returns false after a warning when a solvent check fails, and otherwise returns the
            // result of the volume or flow-rate check. Modes other than extraction filter check
            // the plain solvent ratios.
            if (m_MainDevice.Method.Mode != (int)ExtractMode.ExtractionFilter)
            {
                if (m_MainDevice.Method.IsAllSolventRatioZero)
                {
                    m_MainDevice.AuditMessage(AuditLevel.Warning, Properties.Message.SolventRatiosAreZero);
                    return false;
                }

                // Rinse mode checks the fixed extraction volume against the cell size; every other
                // mode except extraction filter checks the flow rate.
                if (m_MainDevice.Method.Mode == (int)ExtractMode.Rinse)
                {
                    return m_MainDevice.CheckFixedVolume((ExtractMode)m_MainDevice.Method.Mode, (Cell)m_MainDevice.Method.CellSize,
                        m_MainDevice.SolventSelection.FixedExtractionVolume);
                }
                else
                {
                    return m_MainDevice.CheckFlowRate((ExtractMode)m_MainDevice.Method.Mode, (Cell)m_MainDevice.Method.CellSize,
                        m_MainDevice.Method.FlowRateNative);
                }
            }
            else
            {
                // For Extraction Filter Mode, need validate Start/End Solvent Ratio instead of Solvent Ratios.
                if (m_MainDevice.SolventSelection.IsAllSolventStartRatioZero)
                {
                    m_MainDevice.AuditMessage(AuditLevel.Warning, Properties.Message.SolventStartRatiosAreZero);
                    return false;
                }

                // Both the start ratios and the end ratios need a non-zero entry; then the flow
                // rate is checked as in the other modes.
                if (m_MainDevice.SolventSelection.IsAllSolventEndRatioZero)
                {
                    m_MainDevice.AuditMessage(AuditLevel.Warning, Properties.Message.SolventEndRatiosAreZero);
                    return false;
                }

                return m_MainDevice.CheckFlowRate((ExtractMode)m_MainDevice.Method.Mode, (Cell)m_MainDevice.Method.CellSize,
                    m_MainDevice.Method.FlowRateNative);
            }

        }

        #endregion

        #region Methods Private
        private void OnExtractCommand(CommandEventArgs args)
        {
            // In simulation no command reaches the device: completion is cleared and a worker
            // plays through the states. A second Extract while a worker is running only clears
            // completion again.
            if (m_Driver.SimulationMode)
            {
                ExtractionCompleted = 0;
                if (m_SimulationExtractWorkThread == null)
                {
                    m_SimulationExtractWorkThread = new Thread(SimulateExtractCommand);
                    m_SimulationExtractWorkThread.Name = "SimulateExtractCommand";
                    m_SimulationExtractWorkThread.Start();
                }

                return;
            }

            // Extraction is refused with a warning unless the rinse controller reports
            // RinseStable.
            if (m_MainDevice.RinseController.RinseState != (int)RinseStatus.RinseStable)
            {
                m_MainDevice.AuditMessage(AuditLevel.Warning, Properties.Message.NoExtractCommand);
                return;
            }

            // Also refused while the software has started a calibration.
            if (m_MainDevice.SoftwareStartedCalibration)
            {
                m_MainDevice.AuditMessage(AuditLevel.Warning, Properties.Message.CalibrationInProgress);
                return;
            }

            // Check the method settings for manual runs outside of a sample.
            if (args.RunContext.IsManual && !args.RunContext.IsSample && !ManualModeChecking())
            {
                // A failed manual check has already audited its reason, so nothing is queued.
                return;
            }

            // The as-cast yields null when the step gave no cell position, and then no
            // SetCellPosition is queued.
            IIntParameterValue pCellPosition = args.ParameterValue(m_ExtractCommand.FindParameter(Define.Cell + Define.Position)) as IIntParameterValue;
            if (pCellPosition != null)
            {
                // Queued at the command's retention time, ahead of the method and the start
                // command.
                m_MainDevice.QueueCommand<Int16>(
                    args.RetentionTime,
                    CommandId.SetCellPosition,
                    (Int16)pCellPosition.Value.Value);
            }
            IIntParameterValue pVialPosition = args.ParameterValue(m_ExtractCommand.FindParameter(Define.Vial + Define.Position)) as IIntParameterValue;
            if (pVialPosition != null)
            {
                m_MainDevice.QueueCommand<Int16>(
                    args.RetentionTime,
                    CommandId.SetVialPosition,
                    (Int16)pVialPosition.Value.Value);
            }

            // The current method settings are queued after the positions and before the start
            // command.
            m_MainDevice.QueueCommand<MethodStruct>(
                args.RetentionTime,
                CommandId.SetMethod,
                m_MainDevice.Method.MethodStruct);

            // The flags are armed before the start is queued, so UpdateStatus can follow the run
            // from its first busy state; completion is cleared for this run.
            IsExtractionTriggered = true;
            IsExtractionStarted = false;
            ExtractionCompleted = 0;
            m_MainDevice.QueueCommand<Int16>(
                args.RetentionTime,
                CommandId.SetMethodExtractionStart,
                (Int16)1);
        }

        /// <summary>
        /// Clears the tracking, so UpdateStatus ignores the device state until the next Extract;
        /// ExtractionCompleted returns to 0.
        /// </summary>
        public void ResetExtraction()
        {
            IsExtractionTriggered = false;
            IsExtractionStarted = false;
            ExtractionCompleted = 0;
        }

        public void AbortExtraction()
        {
            // Sent at once rather than queued, so both aborts ignore retention time; rinsing is
            // aborted before the extraction.
            m_Driver.Communication.Send((ushort)CommandId.SetMethodRinsingAbort, (Int16)1);
            m_Driver.Communication.Send((ushort)CommandId.SetMethodExtractionAbort, (Int16)1);
            ResetExtraction();
        }

        private void OnAbortExtractionCommand(CommandEventArgs args)
        {
            // In simulation the device is not contacted; the shared stop flag makes the worker
            // leave its loop at its next check.
            if (m_Driver.SimulationMode)
            {
                m_MainDevice.SimulationStopFlag = true;
                // Joins only while the worker reports Running; otherwise the worker ends on its
                // own and clears the field itself.
                if (m_SimulationExtractWorkThread != null
                    && m_SimulationExtractWorkThread.ThreadState == ThreadState.Running)
                {
                    // Blocks this handler until the worker has finished its completion steps.
                    m_SimulationExtractWorkThread.Join();
                    m_SimulationExtractWorkThread = null;
                }
                return;
            }

            // Aborts rinsing and the extraction on the device and clears the local tracking.
            AbortExtraction();

            // If the abort command is run during a sample run - abort the run
            if (args.RunContext.IsSample)
            {
                // A sample run is also ended through the main device.
                m_MainDevice.DeviceAbortInjection();
            }
        }

        private void OnPreflightCommand(CommandEventArgs args)
        {
            // Checks the current position symbols, not the command's parameters. The results only
            // go into the validity flags and are not reported here.
            ValidateCellVialPosition((short)m_CellPositionProperty.Value.Value, (short)m_VialPositionProperty.Value.Value);
        }

        private void ValidateCellVialPosition(short cellPosition, short vialPosition)
        {
            // Inclusive ranges. With a tray insert the vial must lie in
            // VialPositionLowLimit..VialPositionHighLimitWithTrayInsert; without one, the
            // NoTrayInsert limit applies.
            IsCellPositionValid = (cellPosition >= Define.CellPositionLowLimit && cellPosition <= Define.CellPositionHighLimit);
            IsVialPositionValid = m_Driver.HasVialTrayInsert ?
                    (vialPosition >= Define.VialPositionLowLimit && vialPosition <= Define.VialPositionHighLimitWithTrayInsert) :
                    (vialPosition >= Define.VialPositionLowLimit && vialPosition <= Define.VialPositionHighLimitNoTrayInsert);
        }

        /// <summary>
        /// Validate the cell position and vial position at the preflight end.
        /// </summary>
        private void OnPreflightEnd(PreflightEventArgs args)
        {
            // Runs only for the ready check of a sample run on a connected device.
            if (m_MainDevice.IsDeviceConnected &&
                args.RunContext.IsSample &&
                args.RunContext.IsReadyCheck)
            {
                // A position that no step supplies stays 0 and is validated as 0.
                short cellPosition = 0;
                short vialPosition = 0;
                bool hasCellPositionValue = false;
                bool hasVialPositionValue = false;

                // Every Extract step is scanned; when several steps give a position, the last one
                // wins.
                foreach (IProgramStep programStep in args.RunContext.ProgramSteps)
                {
                    ICommandStep commandStep = programStep as ICommandStep;
                    if (commandStep != null && commandStep.Command == m_ExtractCommand)
                    {
                        IIntParameterValue pCellPosition = commandStep.ParameterValue(m_ExtractCommand.FindParameter(Define.Cell + Define.Position)) as IIntParameterValue;
                        if (pCellPosition != null)
                        {
                            cellPosition = (short)pCellPosition.Value.Value;
                            hasCellPositionValue = true;
                        }

                        IIntParameterValue pVialPosition = commandStep.ParameterValue(m_ExtractCommand.FindParameter(Define.Vial + Define.Position)) as IIntParameterValue;
                        if (pVialPosition != null)
                        {
                            vialPosition = (short)pVialPosition.Value.Value;
                            hasVialPositionValue = true;
                        }
                    }
                }

                // Nothing is validated when no Extract step gave either position.
                if (hasCellPositionValue || hasVialPositionValue)
                {
                    ValidateCellVialPosition(cellPosition, vialPosition);

                    if (!IsCellPositionValid)
                    {
                        string message = string.Format(CultureInfo.CurrentCulture, Properties.Message.CellPositionOutOfRange, cellPosition,
                        Define.CellPositionLowLimit, Define.CellPositionHighLimit);
                        m_Device.AuditMessage(AuditLevel.Warning, message);
                    }
                    if (!IsVialPositionValid)
                    {
                        string message = m_Driver.HasVialTrayInsert ? string.Format(CultureInfo.CurrentCulture, Properties.Message.CellPositionOutOfRange, vialPosition,
                           Define.VialPositionLowLimit, Define.VialPositionHighLimitWithTrayInsert) : string.Format(CultureInfo.CurrentCulture,
                           Properties.Message.CellPositionOutOfRange, vialPosition, Define.VialPositionLowLimit, Define.VialPositionHighLimitNoTrayInsert);
                        m_Device.AuditMessage(AuditLevel.Warning, message);
                    }

                    // Any invalid position aborts the injection after the warnings have been
                    // audited.
                    if (!IsCellPositionValid || !IsVialPositionValid)
                    {
                        m_MainDevice.DeviceAbortInjection();
                    }
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// True while the state symbol holds Idle, including before the first poll.
        /// </summary>
        internal bool IsExtractionIdle
        {
            get { return ExtractionState == (int)ExtractStatus.Idle; }
        }

        /// <summary>
        /// Reads a missing value as 0; writes go straight to the symbol.
        /// </summary>
        private int ExtractionCompleted
        {
            get { return m_ExtractionCompletedProperty.Value.GetValueOrDefault(); }
            set { m_ExtractionCompletedProperty.Update(value); }
        }

        internal int ExtractionState
        {
            get { return m_ExtractionStateProperty.Value.GetValueOrDefault(); }
            private set
            {
                // Compares with the nullable value, so the first assignment also counts as a
                // change. It audits only on a change but updates the symbol every time.
                if (m_ExtractionStateProperty.Value != value)
                {
                    m_MainDevice.AuditMessage(
                        AuditLevel.Info,
                        string.Format(CultureInfo.CurrentCulture, Properties.Message.ExtractionStatus, ((ExtractStatus)value).ToString()));

                    // On entering RunningMethod, the positions and the cell size are written to
                    // the log.
                    if (value == (int)ExtractStatus.RunningMethod)
                    {
                        ASE350Device.LogPropertyValue(this.CellPositionProperty);
                        ASE350Device.LogPropertyValue(this.VialPositionProperty);
                        //Get the cell size
                        string cellSize = ((CellDetectionStatus)this.CellDetectionState).ToString();
                        if (cellSize.Contains(Define.Size))
                        {
                            string size = cellSize.Replace(Define.Size, string.Empty);
                            ASE350Device.LogPropertyValue(m_CellDetectionStatusProperty);
                            m_MainDevice.AuditMessage(AuditLevel.Info,
                                string.Format(CultureInfo.CurrentCulture, Properties.Message.CellSize, size));

                        }
                    }
                }

                // Updated even when the value has not changed.
                m_ExtractionStateProperty.Update(value);
            }
        }

        internal string ExtractionTotalElapsedTime
        {
            get
            {
                // Empty text falls back to DefaultTimeDisplay; the other time getters below behave
                // the same way.
                if (m_ExtractionTotalElapsedTimeProperty.Value.Length > 0)
                    return m_ExtractionTotalElapsedTimeProperty.Value;
                return Define.DefaultTimeDisplay;
            }
            set { m_ExtractionTotalElapsedTimeProperty.Update(value); }
        }

        internal string ExtractionStepElapsedTime
        {
            get
            {
                if (m_ExtractionStepElapsedTimeProperty.Value.Length > 0)
                    return m_ExtractionStepElapsedTimeProperty.Value;
                return Define.DefaultTimeDisplay;
            }
            set { m_ExtractionStepElapsedTimeProperty.Update(value); }
        }

        internal int MethodState
        {
            get { return m_MethodStateProperty.Value.GetValueOrDefault(); }
            private set
            {
                // The method state is audited only when it changes.
                if (m_MethodStateProperty.Value != value)
                {
                    m_MainDevice.AuditMessage(
                        AuditLevel.Info,
                        string.Format(CultureInfo.CurrentCulture, Properties.Message.MethodStatus,
                        ((MethodStatus)value)).ToString());

                    // Log Pump volume when method is finishing
                    if (value == (int)MethodStatus.PressureRelief)
                    {
                        // Logs the pump total volume symbol and audits the delivered volume with
                        // its unit.
                        ASE350Device.LogPropertyValue(m_MainDevice.PumpVolume.PumpTotalVolumeProperty);
                        m_MainDevice.AuditMessage(
                        AuditLevel.Info,
                        string.Format(CultureInfo.CurrentCulture, Properties.Message.ExtractionVolumeDelivered,
                        m_MainDevice.PumpVolume.PumpTotalVolume, m_MainDevice.PumpVolume.PumpTotalVolumeUnit));
                    }
                }

                // Updated even when the value has not changed.
                m_MethodStateProperty.Update(value);
            }
        }

        internal string MethodTotalElapsedTime
        {
            get
            {
                if (m_MethodTotalElapsedTimeProperty.Value.Length > 0)
                    return m_MethodTotalElapsedTimeProperty.Value;
                return Define.DefaultTimeDisplay;
            }
            set { m_MethodTotalElapsedTimeProperty.Update(value); }
        }

        internal string MethodStepElapsedTime
        {
            get
            {
                if (m_MethodStepElapsedTimeProperty.Value.Length > 0)
                    return m_MethodStepElapsedTimeProperty.Value;
                return Define.DefaultTimeDisplay;
            }
            set { m_MethodStepElapsedTimeProperty.Update(value); }
        }

        /// <summary>
        /// Gets the current static cycle property.
        /// </summary>
        public int CurrentStaticCycle
        {
            // One-based value; UpdateStatus stores the device's zero-based count plus 1.
            get { return m_CurrentStaticCycleProperty.Value.GetValueOrDefault(); }
            set { m_CurrentStaticCycleProperty.Update(value); }
        }

        internal string MethodRemainingTime
        {
            get
            {
                if (m_MethodRemainingTimeProperty.Value.Length > 0)
                    return m_MethodRemainingTimeProperty.Value;
                return Define.DefaultTimeDisplay;
            }
            set { m_MethodRemainingTimeProperty.Update(value); }
        }

        internal IIntProperty CellPositionProperty
        {
            get { return m_CellPositionProperty; }
        }

        /// <summary>
        /// Gets and sets the cell position.
        /// </summary>
        public int CellPosition
        {
            // A missing value reads as 0; UpdateStatus writes the polled position through this
            // setter.
            get { return m_CellPositionProperty.Value.GetValueOrDefault(); }
            set { m_CellPositionProperty.Update(value); }
        }

        internal IIntProperty VialPositionProperty
        {
            get { return m_VialPositionProperty; }
        }

        internal int VialPosition
        {
            // A missing value reads as 0; the polled position is stored through the setter.
            get { return m_VialPositionProperty.Value.GetValueOrDefault(); }
            set { m_VialPositionProperty.Update(value); }
        }

        internal IIntProperty CellSizeProperty
        {
            get { return m_CellDetectionStatusProperty; }
        }

        internal int CellDetectionState
        {
            // A missing value reads as 0, which the ExtractionState setter then reads by member
            // name.
            get { return m_CellDetectionStatusProperty.Value.GetValueOrDefault(); }
            set { m_CellDetectionStatusProperty.Update(value); }
        }
        #endregion

        #region Methods Event Handler
        private void OnSetExtractionProperty(SetPropertyEventArgs args)
        {
            try
            {
                // The value is narrowed to Int16 because both position commands carry a 16-bit
                // value, queued at the write's retention time.
                Int16 intData = (Int16)ASE350Device.GetIntegerValue(args);
                // Dispatches on the symbol that raised the event; a write to any other property
                // queues nothing.
                if (args.Property == m_CellPositionProperty)
                    m_MainDevice.QueueCommand<Int16>(args.RetentionTime, CommandId.SetCellPosition, intData);
                else if (args.Property == m_VialPositionProperty)
                    m_MainDevice.QueueCommand<Int16>(args.RetentionTime, CommandId.SetVialPosition, intData);
            }
            catch (Exception ex)
            {
                // A failure in conversion or queueing becomes a warning audit and does not
                // propagate to the caller.
                string message = string.Format(CultureInfo.CurrentCulture, "OnSetExtractionProperty: {0}", ex.Message);
                Device.AuditMessage(AuditLevel.Warning, message);
            }
        }
        #endregion
    }
}
