/*
 * Connects a detector's symbol table, which holds the operator-facing properties and commands, to
 * a communicator that talks to the hardware. The constructor hooks property-change handlers and
 * error-handler events and creates a timer that does not fire yet. Connect opens the port, reads
 * firmware, serial number and set points, runs one poll and then hooks the preflight and
 * sequence-start events. Each poll runs under _refreshTimerLock. It copies readings and settings
 * from the communicator into the symbol table, builds a StatusResults snapshot for the preflight
 * manager, asks the error handler to check, and re-arms the timer for 500 ms later. Set-point
 * handlers check the acquisition state before they write to the hardware, and Disconnect or a
 * communicator connection error undoes the connection-time subscriptions.
 */
using System;
using System.Threading;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using LorraTix.ELSD.Common;
using LorraTix.ELSD.Common.SendReceive;
using LorraTix.ELSD.Master.Common;
using LorraTix.ELSD.Master.DriverCore.Communication;
using LorraTix.ELSD.Master.DriverCore.DataAcquisition;
using LorraTix.ELSD.Master.DriverCore.ErrorHandling;
using LorraTix.ELSD.Master.DriverCore.Preflight;
using LorraTix.ELSD.Master.DriverCore.Resources;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.Logging;
using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using Brimerel.galnovel.CommonDDK.V1.SendReceive;
using DriverCoreResources = LorraTix.ELSD.Master.DriverCore.Resources;

namespace LorraTix.ELSD.Master.DriverCore
{
    /// <summary>
    /// Driver core for one detector. It owns the polling timer, turns operator set-point changes
    /// into communicator calls, hooks the preflight checks, and handles connect, disconnect and
    /// test-connection requests. Each instance keeps its own configuration and communicator.
    /// </summary>
    public class Operations : IDisposable
    {
        #region Fields

        /// <summary>
        /// Handed to the preflight manager while connected; OnConnectionError calls Disconnect on
        /// it.
        /// </summary>
        private readonly IDDK _ddk;
        private readonly OperationsInterfaces.ISymbolTable _symbolTable;
        private readonly OperationsInterfaces.IPreflightManager _preflightManager;
        /// <summary>
        /// Supplies the COM port for Connect, the model used to decide whether the Et channel
        /// exists, and the pressure unit passed to the acquisition manager.
        /// </summary>
        private DriverConfigurationMaster _configuration;
        private ICommunicator _communicator;
        /// <summary>
        /// One-shot timer: every Change call uses an infinite period, so a new poll is only
        /// scheduled by the previous one and two polls cannot overlap through the timer.
        /// </summary>
        private Timer _refreshTimer;
        private readonly IAcquistionManager _acquistionManager;
        /// <summary>
        /// Serialises the timer callback with Connect and Disconnect. Connect calls
        /// RefreshDeviceStateCallback and may call Disconnect while it holds this lock, which works
        /// because Monitor locks can be re-entered by the owning thread.
        /// </summary>
        private readonly object _refreshTimerLock;
        /// <summary>
        /// Replaced by each poll that reaches the end of its reads; it is passed on to the
        /// preflight manager.
        /// </summary>
        private StatusResults _statusResults;
        private readonly ITraceLogger _traceLogger;
        private readonly IErrorHandler _errorHandler;

        #endregion

        #region Properties
        /// <summary>
        /// Set from the result of the communicator's Connect and cleared by Disconnect and
        /// OnConnectionError. The poll checks this flag first and then the communicator's own
        /// IsConnected, which can turn false on its own when the link drops.
        /// </summary>
        public bool IsConnected { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Does no hardware I/O. It stores the dependencies, builds the acquisition manager and
        /// wires events through Initialise, and the timer stays idle until Connect.
        /// </summary>
        public Operations(IDDK ddk, OperationsInterfaces.ISymbolTable symbolTable, OperationsInterfaces.IPreflightManager preflightManager, DriverConfigurationMaster configuration, ICommunicator communicator,
            ITraceLogger logger, IErrorHandler errorHandler)
        {
            _ddk = ddk;
            _symbolTable = symbolTable;
            _preflightManager = preflightManager;
            _configuration = configuration;
            _communicator = communicator;
            _refreshTimerLock = new object();
            _traceLogger = logger;
            _errorHandler = errorHandler;

            // Has to run before Initialise, because InitialiseSymbolTableEvents calls
            // _acquistionManager.InitialiseSymbolTableEvents.
            _acquistionManager = new AcquistionManager(_symbolTable, _communicator, _traceLogger, _configuration.PressureUnit);
            Initialise();
        }

        #region Preflight

        /// <summary>
        /// Removes the all preflight events
        /// </summary>
        private void RemovePreflight()
        {
            _traceLogger.LogMessage(AuditLevel.Debug, "RemovePreflight", _symbolTable.Device);
            // Clears the references that InitialisePreflight gave the manager; the unsubscriptions
            // that follow mirror that method one for one.
            _preflightManager.SymbolTable = null;
            _preflightManager.Device = null;
            _preflightManager.DDK = null;

            _symbolTable.Device.OnTransferPreflightToRun -= _preflightManager.OnTransferPreflightToRun;
            _symbolTable.Device.OnPreflightBegin -= _preflightManager.OnPreflightBegin;
            _symbolTable.Device.OnPreflightEnd -= _preflightManager.OnPreflightEnd;
            _symbolTable.Device.OnBatchPreflightSample -= _preflightManager.OnBatchPreflightSample;

            // Undoes each channel subscription, so a later Connect, which subscribes again through
            // InitialisePreflight, does not attach the check twice.
            _symbolTable.SignalChannelOnPreflightCommand -= ChannelOnPreflightCommand;
            _symbolTable.DtTempChannelOnPreflightCommand -= ChannelOnPreflightCommand;
            _symbolTable.OcTempChannelOnPreflightCommand -= ChannelOnPreflightCommand;
            _symbolTable.ScTempChannelOnPreflightCommand -= ChannelOnPreflightCommand;
            _symbolTable.PressureChannelOnPreflightCommand -= ChannelOnPreflightCommand;

            // Same model condition as in InitialisePreflight, so the Et channel handler is removed
            // only where it was added.
            if (_configuration.ModelNo != DetectorType.Elsd1400)
            {
                _symbolTable.EtTempChannelOnPreflightCommand -= ChannelOnPreflightCommand;
            }
        }

        /// <summary>
        /// Initialise the preflight
        /// </summary>
        private void InitialisePreflight()
        {
            _traceLogger.LogMessage(AuditLevel.Debug, "InitialisePreflight", _symbolTable.Device);

            // A null DDK is only logged. It is still assigned to the manager below and the
            // subscriptions go ahead.
            if (_ddk == null)
            {
                _traceLogger.LogMessage(AuditLevel.Debug, AuditMessages.DDKNull, _symbolTable.Device);
            }

            // The manager gets the table, device and DDK before the device events are routed to
            // it, so its handlers have those references when the events fire.
            _preflightManager.SymbolTable = _symbolTable;
            _preflightManager.Device = _symbolTable.Device;
            _preflightManager.DDK = _ddk;

            _symbolTable.Device.OnTransferPreflightToRun += _preflightManager.OnTransferPreflightToRun;
            _symbolTable.Device.OnPreflightBegin += _preflightManager.OnPreflightBegin;
            _symbolTable.Device.OnPreflightEnd += _preflightManager.OnPreflightEnd;
            _symbolTable.Device.OnBatchPreflightSample += _preflightManager.OnBatchPreflightSample;

            // Every channel's preflight command goes to the same device-state check.
            _symbolTable.SignalChannelOnPreflightCommand += ChannelOnPreflightCommand;
            _symbolTable.DtTempChannelOnPreflightCommand += ChannelOnPreflightCommand;
            _symbolTable.OcTempChannelOnPreflightCommand += ChannelOnPreflightCommand;
            _symbolTable.ScTempChannelOnPreflightCommand += ChannelOnPreflightCommand;
            _symbolTable.PressureChannelOnPreflightCommand += ChannelOnPreflightCommand;

            if (_configuration.ModelNo != DetectorType.Elsd1400)
            {
                _symbolTable.EtTempChannelOnPreflightCommand += ChannelOnPreflightCommand;
            }
        }

        /// <summary>
        /// Things to check when prefight event happen
        /// </summary>
        /// <param name="args">arguments</param>
        private void ChannelOnPreflightCommand(CommandEventArgs args)
        {
            // The state check is skipped in the semantic-check pass and runs in the other
            // preflight passes.
            if (!args.RunContext.IsSemanticCheck)
            {
                CheckDeviceStateBeforeAcquisition(args);
            }
        }

        /// <summary>
        /// Method for common check of device state preflights
        /// </summary>
        /// <param name="args">CommandEventArgs</param>
        private void CheckDeviceStateBeforeAcquisition(CommandEventArgs args)
        {
            // Three independent checks: not ready, standby (only when the run is not a sample) and
            // a non-empty error text. Each one only logs a warning preflight message through
            // PreflightManager.LogPreflightMessage, none of them stops the others, and the method
            // returns nothing.
            if (_symbolTable.Ready.Value.Value == (int)ReadyState.NotReady)
            {
                PreflightMessage preflightMessage = new PreflightMessage(_symbolTable.Device.Name, null, "", Resources.PreflightMessages.DeviceNotReadyCannotStartAcquisition, AuditLevel.Warning);
                PreflightManager.LogPreflightMessage(_traceLogger, preflightMessage, _symbolTable.Device);
            }

            // Not for a sample, which hipefully has an inheritor, because it isn't really our business
            if (!args.RunContext.IsSample)
            {
                if (_symbolTable.OperationMode.Value.Value == (int)OperationMode.Standby)
                {
                    PreflightMessage preflightMessage = new PreflightMessage(_symbolTable.Device.Name, null, "OperationMode", Resources.PreflightMessages.DeviceInStandbyCannotStartAcquisition, AuditLevel.Warning);
                    PreflightManager.LogPreflightMessage(_traceLogger, preflightMessage, _symbolTable.Device);
                }
            }

            // Any non-empty Error text counts as an error state. OnSetAnErrorCommand can set it on
            // demand.
            if (!string.IsNullOrEmpty(_symbolTable.Error.Value))
            {
                PreflightMessage preflightMessage = new PreflightMessage(_symbolTable.Device.Name, null, "Error", Resources.PreflightMessages.DeviceInErrorCannotStartAcquisition, AuditLevel.Warning);
                PreflightManager.LogPreflightMessage(_traceLogger, preflightMessage, _symbolTable.Device);
            }
        }

        #endregion

        #region Test Constructor
        /// <summary>
        /// Sets only _ddk and _communicator. Initialise does not run, so no timer is created, no
        /// events are hooked and there is no symbol table.
        /// </summary>
        public Operations(IDDK cmDdk, ICommunicator communicator)
        {
            _ddk = cmDdk;
            _communicator = communicator;
        }
        #endregion

        #endregion

        #region Internal Methods

        /// <summary>
        /// Initialises this instance.
        /// </summary>
        private void Initialise()
        {
            // Hooks the symbol-table handlers, then the error-handler events, then the
            // communicator's ConnectionError, and last creates the timer.
            InitialiseSymbolTableEvents();
            InitialiseErrorHandlerEvents();
            _communicator.ConnectionError += OnConnectionError;
            // An infinite due time creates the timer stopped. The first poll is the direct call in
            // Connect, and its closing Change arms the timer.
            _refreshTimer = new Timer(RefreshDeviceStateCallback, "RefreshDeviceStateCallback",
                TimeSpan.FromMilliseconds(Timeout.Infinite), TimeSpan.FromMilliseconds(Timeout.Infinite));
        }

        /// <summary>
        /// Raised by the poll when the communicator reports that the link is gone, and by
        /// RiseConnectionError.
        /// </summary>
        public event Action ConnectionError;

        /// <summary>
        /// Handles the communicator's ConnectionError, not this class's event. It unhooks the
        /// preflight and sequence-start handlers, clears IsConnected, stops acquisition and
        /// disconnects the DDK. Unlike Disconnect, it does not take the lock or call the
        /// communicator's Disconnect.
        /// </summary>
        private void OnConnectionError()
        {
            _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ConnectionError, _symbolTable.Device);
            RemovePreflight();
            RemoveEvents();
            IsConnected = false;
            _acquistionManager.StopAcquistion();
            _ddk.Disconnect();
        }

        /// <summary>
        /// Initializes the firmware.
        /// </summary>
        private void InitializeFirmware()
        {
            // Connect reads the firmware before StartStreamingData and the serial number after it;
            // TestConnection keeps the same order.
            var firmware = _communicator.GetFirmware();
            _symbolTable.Firmware.Update(firmware);
        }

        /// <summary>
        /// Initializes the serial number.
        /// </summary>
        private void InitializeSerialNumber()
        {
            var serialNumber = _communicator.GetSerialNumber();
            _symbolTable.SerialNumber.Update(serialNumber);
        }

        /// <summary>
        /// Initialises the symbol table events.
        /// </summary>
        private void InitialiseSymbolTableEvents()
        {
            // The Dt handler also drives the Oc and Et set points, while Oc and Et keep their own
            // handlers for direct changes.
            _symbolTable.ScTemperatureNominalChanged += SymbolTableOnScTemperatureNominalChanged;
            _symbolTable.DtTemperatureNominalChanged += SymbolTableOnDtOcEtTemperatureNominalChanged;
            _symbolTable.OcTemperatureNominalChanged += SymbolTableOnOcTemperatureNominalChanged;
            _symbolTable.EtTemperatureNominalChanged += SymbolTableOnEtTemperatureNominalChanged;
            _symbolTable.LaserNumberChangeChanged += SymbolTableOnLaserNumberChanged;
            _symbolTable.GasValveChangeChanged += SymbolTableOnGasValveChanged;
            _symbolTable.LaserChanged += SymbolTableOnLaserNominalChanged;
            // Laser and gas preflight property sets share one handler, which checks them against
            // the acquisition state.
            _symbolTable.LaserPreflightSetProperty += SymbolTableOnLaserGasPreflightSetProperty;
            _symbolTable.GasPreflightSetProperty += SymbolTableOnLaserGasPreflightSetProperty;
            _symbolTable.LaserPOTChanged += SymbolTableOnLaserPotChanged;
            _symbolTable.GasValveChanged += SymbolTableOnGasValveNominalChanged;
            _symbolTable.PressureLowerLimitChanged += SymbolTableOnPressureLowerLimitChanged;
            _symbolTable.PressureControlChanged += SymbolTableOnPressureControlChanged;
            _symbolTable.OnAutoZeroCommand += SymbolTableOnAutoZeroCommand;

            _symbolTable.CalibrationChanged += OnCalibrationNominalChanged;
            _symbolTable.FilterTypeChanged += OnFilterTypeNominalChanged;
            _symbolTable.GainChanged += OnGainNominalChanged;
            _symbolTable.BeeperChanged += OnBeeperNominalChanged;
            _symbolTable.FilterChanged += OnFilterNominalChanged;
            _symbolTable.ScaleChanged += OnScaleNominalChanged;
            _symbolTable.AnalogOutputNominalChanged += OnAnalogOutputNominalChanged;
            _symbolTable.TemperatureMaximumLimitChanged += OnTemperatureMaximumLimitChanged;

            _symbolTable.OverrideReadyChanged += OnOverrideReady;
            _symbolTable.OverrideErrorsChanged += OnOverrideErrors;
            _symbolTable.OverrideLaserChanged += OnOverrideLaser;
            _symbolTable.OverrideGasValveChanged += OnOverrideGasValve;

            _symbolTable.OnOperationModeChanged += OnOperationModeChanged;

            // The acquisition manager hooks its own symbol-table events, on the same table it got
            // in the constructor.
            _acquistionManager.InitialiseSymbolTableEvents();

            _symbolTable.OnCloseCOMPortCommand += OnCloseComPortCommand;
            _symbolTable.OnSetAnErrorCommand += OnSetAnErrorCommand;
        }

        #region Symbol Table events

        private void OnSetAnErrorCommand(CommandEventArgs args)
        {
            // Sets a generic error text. The next poll puts it into StatusResults, and the
            // device-state preflight check treats any non-empty Error as an error.
            _symbolTable.Error.Update(AuditMessages.GenericError);
        }

        private void OnOverrideErrors(SetPropertyEventArgs args)
        {
            // Assumes an int property; any other args type throws InvalidCastException.
            var eventArgs = (SetIntPropertyEventArgs)args;
            _symbolTable.OverrideErrors.Update(eventArgs.NewValue);
        }

        private void OnCloseComPortCommand(CommandEventArgs args)
        {
            ((CommunicatorReal)_communicator).ForceCloseSerialPort();
        }

        private void OnOperationModeChanged(SetPropertyEventArgs args)
        {
            var intArgs = (SetIntPropertyEventArgs)args;
            // The new int value is cast straight to OperationMode and sent to the hardware, with
            // no acquisition-state check.
            _communicator.SetOperationMode((OperationMode)intArgs.NewValue.Value);
        }

        /// <summary>
        /// Symbols the table on laser gas preflight set property.
        /// </summary>
        /// <param name="args">The args.</param>
        private void SymbolTableOnLaserGasPreflightSetProperty(SetPropertyEventArgs args)
        {
            // Acts only in the pre-execution check pass. The bool result is not used here; the
            // effect is the preflight warning that IsOperationPossibleAgainstAcq logs when it
            // refuses.
            if (args.RunContext.IsPreExecCheck)
            {
                var intPreFlightProperty = (SetIntPropertyEventArgs)args;
                IsOperationPossibleAgainstAcq(intPreFlightProperty);
            }
        }

        /// <summary>
        /// Called when [override laser command].
        /// </summary>
        /// <param name="args">The args.</param>
        private void OnOverrideLaser(SetPropertyEventArgs args)
        {
            // An override value of 1 disables the laser and sets the Laser symbol to 0, and any
            // other value enables it and sets Laser to 1. For example, NewValue 1 gives
            // ControlLaser(Disabled) and Laser 0, and NewValue 0 gives Enabled and Laser 1.
            var eventArgs = (SetIntPropertyEventArgs)args;
            _symbolTable.OverrideLaser.Update(eventArgs.NewValue);
            _communicator.ControlLaser(eventArgs.NewValue.Value == 1 ? DriverEnabled.Disabled : DriverEnabled.Enabled);
            _symbolTable.Laser.Update(eventArgs.NewValue == 1 ? 0 : 1);
        }

        /// <summary>
        /// Called when [override gas valve command].
        /// </summary>
        /// <param name="args">The args.</param>
        private void OnOverrideGasValve(SetPropertyEventArgs args)
        {
            // Same mapping as the laser override: 1 disables the gas valve and shows GasValve as
            // 0, and any other value enables it and shows 1.
            var eventArgs = (SetIntPropertyEventArgs)args;
            _symbolTable.OverrideGasValve.Update(eventArgs.NewValue);
            _communicator.ControlGasValve(eventArgs.NewValue.Value == 1 ? DriverEnabled.Disabled : DriverEnabled.Enabled);
            _symbolTable.GasValve.Update(eventArgs.NewValue == 1 ? 0 : 1);
        }

        /// <summary>
        /// Called when [override ready].
        /// </summary>
        /// <param name="args">The args.</param>
        private void OnOverrideReady(SetPropertyEventArgs args)
        {
            var eventArgs = (SetIntPropertyEventArgs)args;
            // Copies the override into Ready as well. While OverrideReady is anything other than
            // NotReady, the poll stops writing the hardware ready state, so Ready keeps this
            // value.
            _symbolTable.OverrideReady.Update(eventArgs.NewValue);
            _symbolTable.Ready.Update(eventArgs.NewValue);
        }
        #endregion

        private void InitialiseErrorHandlerEvents()
        {
            // Hardware errors from the communicator go to the error handler, and the handler's
            // AbortAcquisition event comes back here to stop acquisition.
            _communicator.HardwareError += _errorHandler.OnHardwareError;
            _symbolTable.OnClearErrorsCommand += _errorHandler.ClearErrors;
            _errorHandler.AbortAcquisition += ErrorHandlerOnStopAcquisitionChanged;
        }

        private void OnAnalogOutputNominalChanged(SetPropertyEventArgs args)
        {
            // OperationIsPossible lets manual changes through. Otherwise it allows them only while
            // the signal channel's acquisition state is 0. A refused change logs a warning and
            // leaves the symbol and the hardware unchanged.
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeAnalogOutput, _symbolTable.Device);
                return;
            }
            var intArgs = (SetIntPropertyEventArgs)args;
            // The symbol is updated before the hardware write. Some handlers, such as scale,
            // filter and gain, only write to the hardware and leave the symbol to the next poll's
            // read-back.
            _symbolTable.AnalogOutput.Update(intArgs.NewValue);
            _communicator.SetAnalogOutput(intArgs.NewValue.Value);
        }

        private void OnTemperatureMaximumLimitChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeTempMaxLimit, _symbolTable.Device);
                return;
            }
            var intArgs = (SetIntPropertyEventArgs)args;
            // Kept only in the symbol table. The Sc, Dt, Oc and Et set-point handlers use it as
            // their upper bound, and it goes into StatusResults.
            _symbolTable.TemperatureMaximumLimit.Update(intArgs.NewValue);
        }

        private void OnScaleNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeScale, _symbolTable.Device);
                return;
            }
            var intArgs = (SetIntPropertyEventArgs)args;
            // The poll reads the full scale back and maps it inversely: any nonzero hardware value
            // shows as 0 and a zero value shows as 1.
            _communicator.SetFullScale(intArgs.NewValue.Value);
        }

        private void OnFilterNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeFilter, _symbolTable.Device);
                return;
            }
            var intArgs = (SetIntPropertyEventArgs)args;
            _communicator.SetFilterWeight(intArgs.NewValue.Value);
        }

        private void OnBeeperNominalChanged(SetPropertyEventArgs args)
        {
            var intArgs = (SetIntPropertyEventArgs)args;
            // Beeper changes have no acquisition-state check; the int is cast straight to
            // DriverEnabled.
            _communicator.SetBeeper((DriverEnabled)intArgs.NewValue.Value);
        }

        private void OnGainNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeGain, _symbolTable.Device);
                return;
            }
            var intArgs = (SetIntPropertyEventArgs)args;
            // Like scale, the gain read-back is inverted by the poll: for example, a hardware gain
            // of 2 shows as 0 and 0 shows as 1.
            _communicator.SetGain((Gain)intArgs.NewValue.Value);
        }

        private void OnFilterTypeNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeFilterType, _symbolTable.Device);
                return;
            }
            var intArgs = (SetIntPropertyEventArgs)args;
            _communicator.SetBaseLineTracking((FilterType)intArgs.NewValue.Value);
        }

        private void OnCalibrationNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeCalibration, _symbolTable.Device);
                return;
            }
            var intArgs = (SetIntPropertyEventArgs)args;
            _communicator.SetCalibrationFactor(intArgs.NewValue.Value);
        }

        private void SymbolTableOnLaserNumberChanged(SetPropertyEventArgs args)
        {
            var doubleArgs = (SetDoublePropertyEventArgs)args;
            // Updates the symbol and passes the value to the communicator's demo setter, with no
            // acquisition check.
            _symbolTable.LaserNumberChange.Update(doubleArgs.NewValue);
            _communicator.SetLaserNumberForDemo(doubleArgs.NewValue.Value);
        }

        private void SymbolTableOnAutoZeroCommand(CommandEventArgs args)
        {
            // Autozero is sent only while Ready equals ReadyState.Ready. Otherwise the request is
            // just logged at normal level and no exception is raised.
            if (_symbolTable.Ready.Value.Value == (int)ReadyState.Ready)
            {
                _communicator.Autozero();
            }
            else
            {
                _traceLogger.LogMessage(AuditLevel.Normal, PreflightMessages.AutoZeroNotReady, _symbolTable.Device);
            }
        }

        private void SymbolTableOnPressureLowerLimitChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangePressureLowerLimit, _symbolTable.Device);
                return;
            }
            var doublePropertyArgs = (SetDoublePropertyEventArgs)args;
            // Stored in the symbol table only; nothing is sent to the hardware here.
            _symbolTable.PressureLowerLimit.Update(doublePropertyArgs.NewValue);
        }

        private void SymbolTableOnPressureControlChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangePressureControlFlag, _symbolTable.Device);
                return;
            }
            var intPropertyArgs = (SetIntPropertyEventArgs)args;
            // Like the lower limit, the pressure-control flag stays in the symbol table and is not
            // written to the hardware here.
            _symbolTable.PressureControl.Update(intPropertyArgs.NewValue);
        }

        /// <summary>
        /// This method is periodically called to keep the internal device state updated.
        /// </summary>
        /// <param name="state"></param>
        private void RefreshDeviceStateCallback(object state)
        {
            // Connect and Disconnect take the same lock, so a poll cannot run halfway through
            // connecting or tearing down.
            lock (_refreshTimerLock)
            {
                RunAndReportFatalErrors(() =>
                {
                    // While disconnected, the timer keeps ticking every 500 ms without touching
                    // the hardware. The re-arm after the action is skipped in this case because
                    // IsConnected is false.
                    if (!IsConnected)
                    {
                        _refreshTimer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(Timeout.Infinite));
                        return;
                    }

                    // A dropped link raises ConnectionError and then throws.
                    // RunAndReportFatalErrors catches the exception and writes an error report,
                    // and the outer re-arm does not run while the flags are false.
                    if (!_communicator.IsConnected)
                    {
                        ConnectionError?.Invoke();
                        throw new ConnectionTimeoutException(AuditMessages.ConnectionInterrupted);
                    }

                    // The reads run one after another. An exception partway through leaves the
                    // earlier symbols updated and skips the rest, including the snapshot and the
                    // error check.
                    var scTemp = _communicator.GetScTemperature();
                    _symbolTable.ScTemperatureValue.Update(scTemp);
                    var dtTemp = _communicator.GetDtTemperature();
                    _symbolTable.DtTemperatureValue.Update(dtTemp);
                    var ocTemp = _communicator.GetOcTemperature();
                    _symbolTable.OcTemperatureValue.Update(ocTemp);
                    var etTemp = _communicator.GetEtTemperature();
                    // The Et symbol is null on models without that channel. The communicator is
                    // still queried because etTemp goes into StatusResults.
                    if (_symbolTable.EtTemperatureValue != null)
                    {
                        _symbolTable.EtTemperatureValue.Update(etTemp);
                    }
                    var gasPressure = _communicator.GetGasPressure();
                    // The raw gas pressure is converted to whatever unit the Pressure symbol's
                    // data type declares before it is stored.
                    var pressureUnit = _symbolTable.PressureValue.DataType.Unit;
                    var convertedGasPressure = Communication.Helpers.ConvertGasPressure(gasPressure, pressureUnit);
                    _symbolTable.PressureValue.Update(convertedGasPressure);

                    var laserStatus = _communicator.GetLaserStatus();
                    _symbolTable.Laser.Update(Convert.ToInt32(laserStatus));
                    var gasValve = _communicator.GetGasValveStatus();
                    _symbolTable.GasValve.Update(gasValve);
                    var gasValveStatus = Convert.ToInt32(_communicator.GetGasValveStatus());
                    _symbolTable.GasValve.Update(gasValveStatus);
                    var readyState = _communicator.GetReadyState();
                    // The hardware ready state is written only while OverrideReady equals NotReady
                    // and the value has changed. A set override keeps the value that
                    // OnOverrideReady stored.
                    if (_symbolTable.OverrideReady.Value == (int)ReadyState.NotReady && _symbolTable.Ready.Value != readyState)
                    {
                        _symbolTable.Ready.Update(readyState);
                    }
                    var laserNumber = _communicator.GetLaserNumber();
                    _symbolTable.LaserNumber.Update(laserNumber);

                    var laserPot = _communicator.GetLaserPot();
                    _symbolTable.LaserPOT.Update((int)laserPot);
                    var beeper = Convert.ToInt32(_communicator.GetBeeperStatus());
                    _symbolTable.Beeper.Update(beeper);
                    var filterType = Convert.ToInt32(_communicator.GetFilterType());
                    _symbolTable.FilterType.Update(filterType);
                    var gain = _communicator.GetGain();
                    // Inverse mapping shared with InitializeProperties: a nonzero hardware gain,
                    // for example 2, shows as 0, and 0 shows as 1.
                    _symbolTable.Gain.Update(gain != 0 ? 0 : 1);
                    var calibration = _communicator.GetCalibrationFactor();
                    _symbolTable.Calibration.Update(calibration);
                    var filter = _communicator.GetFilterWeight();
                    _symbolTable.Filter.Update(filter);
                    var scale = _communicator.GetFullScale();
                    _symbolTable.Scale.Update(scale != 0 ? 0 : 1);
                    var operationMode = (int)_communicator.GetOperationMode();
                    _symbolTable.OperationMode.Update(operationMode);

                    var autoZero = _communicator.GetAutoZeroValue();
                    _symbolTable.AutozeroSignal.Update(autoZero);

                    // Mixes fresh hardware readings with values held in symbols: acquisition
                    // state, override errors, error text and the temperature limit.
                    _statusResults = new StatusResults(scTemp, dtTemp, ocTemp, etTemp,
                        (DriverEnabled)Convert.ToInt32(laserStatus), (DriverEnabled)Convert.ToInt32(gasValve),
                        (AcquisitionState?)_symbolTable.SignalChannel.AcquisitionStateProperty.Value,
                        readyState, _symbolTable.OverrideErrors.Value, _symbolTable.Error.Value,
                        _symbolTable.TemperatureMaximumLimit.Value);

                    // The preflight manager gets the snapshot before the error handler checks, so
                    // both work from the same poll.
                    _preflightManager.StatusResults = _statusResults;
                    _errorHandler.CheckForErrors();
                    // Re-armed after the poll, so the next poll starts 500 ms
                    // after this one ends rather than at a fixed rate.
                    _refreshTimer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(Timeout.Infinite));
                }
                );
                // A failed read still leaves polling running while the link is up.
                if (IsConnected && _communicator.IsConnected)
                {
                    // Runs after the action whether or not it threw. After a successful poll it
                    // repeats the inner Change with the same values, so the next tick is still 500
                    // ms away.
                    _refreshTimer.Change(TimeSpan.FromMilliseconds(500), TimeSpan.FromMilliseconds(Timeout.Infinite));
                }
            }
        }

        /// <summary>
        /// Checks the acquisition state, then the limit, then updates the symbol and the hardware.
        /// For example, with a limit of 80, NewValue 85 is refused with a warning, and 70 sets the
        /// symbol to 70 and calls SetScSetPoint(70).
        /// </summary>
        private void SymbolTableOnScTemperatureNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeScTempAcq, _symbolTable.Device);
                return;
            }

            var newIntValue = ((SetIntPropertyEventArgs)args).NewValue;
            if (newIntValue > _symbolTable.TemperatureMaximumLimit.Value)
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeScTempAboveLimit, _symbolTable.Device);
                return;
            }

            _traceLogger.LogMessage(AuditLevel.Debug, AuditMessages.ChangeScTempTo + ((SetIntPropertyEventArgs)args).NewValue, _symbolTable.Device);
            _symbolTable.ScTemperatureNominal.Update(((SetIntPropertyEventArgs)args).NewValue);
            _communicator.SetScSetPoint((int)((SetIntPropertyEventArgs)args).NewValue);
        }

        /// <summary>
        /// After setting Dt, passes the same args to the Et handler (when Et exists) and the Oc
        /// handler, so one Dt change sets all three to the same value. Each handler repeats the
        /// acquisition and limit checks.
        /// </summary>
        private void SymbolTableOnDtOcEtTemperatureNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeDtTempAcq, _symbolTable.Device);
                return;
            }

            var newIntValue = ((SetIntPropertyEventArgs)args).NewValue;
            if (newIntValue > _symbolTable.TemperatureMaximumLimit.Value)
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeDtTempAboveLimit, _symbolTable.Device);
                return;
            }

            _symbolTable.DtTemperatureNominal.Update(((SetIntPropertyEventArgs)args).NewValue);
            _communicator.SetDtSetPoint((int)((SetIntPropertyEventArgs)args).NewValue);
            // The Et follow-up runs only on models that have the Et symbol; the Oc follow-up below
            // always runs.
            if (_symbolTable.EtTemperatureNominal != null)
            {
                SymbolTableOnEtTemperatureNominalChanged(args);
                _traceLogger.LogMessage(AuditLevel.Message, string.Format(AuditMessages.ChangeEtToDt, ((SetIntPropertyEventArgs)args).NewValue.Value), _symbolTable.Device);
                _symbolTable.EtTemperatureNominal.LogValue();
            }
            SymbolTableOnOcTemperatureNominalChanged(args);

            _traceLogger.LogMessage(AuditLevel.Message, String.Format(AuditMessages.ChangeOcToDt, ((SetIntPropertyEventArgs)args).NewValue.Value), _symbolTable.Device);
            _symbolTable.OcTemperatureNominal.LogValue();
        }

        private void SymbolTableOnEtTemperatureNominalChanged(SetPropertyEventArgs args)
        {
            // Returns quietly on models without an Et set point, before any check or log.
            if (_symbolTable.EtTemperatureNominal == null)
            {
                return;
            }

            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeEtTempAcq, _symbolTable.Device);
                return;
            }

            var newIntValue = ((SetIntPropertyEventArgs)args).NewValue;
            if (newIntValue > _symbolTable.TemperatureMaximumLimit.Value)
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeEtTempAboveLimit, _symbolTable.Device);
                return;
            }
            _symbolTable.EtTemperatureNominal.Update(((SetIntPropertyEventArgs)args).NewValue);
            _communicator.SetEtSetPoint((int)((SetIntPropertyEventArgs)args).NewValue);
        }

        private void SymbolTableOnOcTemperatureNominalChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeOcTempAcq, _symbolTable.Device);
                return;
            }

            var newIntValue = ((SetIntPropertyEventArgs)args).NewValue;
            if (newIntValue > _symbolTable.TemperatureMaximumLimit.Value)
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeOcTempAboveLimit, _symbolTable.Device);
                return;
            }
            _symbolTable.OcTemperatureNominal.Update(((SetIntPropertyEventArgs)args).NewValue);
            _communicator.SetOcSetPoint((int)((SetIntPropertyEventArgs)args).NewValue);
        }

        /// <summary>
        /// Switches the laser when the operation is possible against the acquisition state.
        /// </summary>
        /// <param name="args">The args.</param>
        private void SymbolTableOnLaserNominalChanged(SetPropertyEventArgs args)
        {
            // Communicator exceptions from switching the laser are reported through OnFatalError
            // and do not reach the caller. The other set-point handlers are not wrapped this way.
            RunAndReportFatalErrors(() =>
            {
                var intArgs = (SetIntPropertyEventArgs)args;
                if (IsOperationPossibleAgainstAcq(intArgs))
                {
                    _communicator.ControlLaser((DriverEnabled)intArgs.NewValue.Value);
                }
                else
                {
                    _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.TurnOffLaser, _symbolTable.Device);
                }
            }
            );
        }

        /// <summary>
        /// Catches any exception, writes an error report and log entry, and does not rethrow.
        /// </summary>
        private void RunAndReportFatalErrors(Action driverAction)
        {
            try
            {
                driverAction();
            }
            catch (Exception exception)
            {
                OnFatalError(exception);
            }
        }

        private void SymbolTableOnLaserPotChanged(SetPropertyEventArgs args)
        {
            if (!OperationIsPossible(args, args.RunContext.IsManual))
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.ChangeLaserPOT, _symbolTable.Device);
                return;
            }
            // Only the hardware is written; the LaserPOT symbol is refreshed by the next poll.
            _communicator.SetLaserPot(((SetIntPropertyEventArgs)args).NewValue.Value);
        }

        private void SymbolTableOnGasValveNominalChanged(SetPropertyEventArgs args)
        {
            var intArgs = (SetIntPropertyEventArgs)args;
            // Same rule as the laser: switching on is always allowed, but switching off during
            // acquisition is refused and only logged.
            if (IsOperationPossibleAgainstAcq(intArgs))
            {
                _communicator.ControlGasValve((DriverEnabled)intArgs.NewValue.Value);
            }
            else
            {
                _traceLogger.LogMessage(AuditLevel.Warning, AuditMessages.SwitchOffGasValve, _symbolTable.Device);
            }
        }

        private void SymbolTableOnGasValveChanged(SetPropertyEventArgs args)
        {
            var intArgs = (SetIntPropertyEventArgs)args;
            _symbolTable.GasValveChange.Update(intArgs.NewValue);
            // Demo path: updates the symbol and passes the value to the communicator's demo
            // setter, with no acquisition check.
            _communicator.SetGasValveForDemo(intArgs.NewValue.Value);
        }

        private void ErrorHandlerOnStopAcquisitionChanged()
        {
            // Raised by the error handler's AbortAcquisition event, which is hooked in
            // InitialiseErrorHandlerEvents.
            _acquistionManager.StopAcquistion();
        }
        #endregion

        #region Communicator methods

        /// <summary>
        /// Connects the driver to the hardware.
        /// </summary>
        public void Connect()
        {
            // Runs entirely under the poll lock. After a successful port open it reads the
            // firmware, starts streaming, reads the serial number, seeds the set points, runs the
            // first poll, and then hooks the preflight and sequence-start events.
            lock (_refreshTimerLock)
            {
                IsConnected = _communicator.Connect(_configuration.ComPort);
                if (!IsConnected)
                {
                    // Stops streaming, closes the communicator and unhooks any handlers from an
                    // earlier connection before reporting the failure to the caller.
                    Disconnect();
                    throw new InvalidOperationException(AuditMessages.ConnectionNotEstablished);
                }
                InitializeFirmware();
                _communicator.StartStreamingData();
                InitializeSerialNumber();
                InitializeProperties();
                // Runs the first poll synchronously on this thread, re-entering the lock. Because
                // IsConnected is now true, the poll ends by arming the timer.
                RefreshDeviceStateCallback(null);
                // Preflight is hooked after the first poll, so the checks and the preflight
                // manager see populated symbols and a StatusResults snapshot.
                InitialisePreflight();
                InitializeEvents();
            }
        }

        private void InitializeEvents()
        {
            _symbolTable.Device.OnSequenceStart += OnSequenceStart;
        }

        private void OnSequenceStart(SequencePreflightEventArgs args)
        {
            // At each sequence start the device is switched to Run mode; this is unhooked by
            // RemoveEvents.
            _communicator.SetOperationMode(OperationMode.Run);
        }

        /// <summary>
        /// Is Operation possible depending on the acquisiton state
        /// </summary>
        /// <returns></returns>
        private bool IsOperationPossibleAgainstAcq(SetIntPropertyEventArgs afterValue)
        {
            // Allowed when the acquisition state is 0 or the new value is nonzero. For example,
            // during acquisition NewValue 1 (switch on) passes and NewValue 0 (switch off) is
            // refused with a preflight warning.
            var result = _symbolTable.SignalChannel.AcquisitionStateProperty.Value == 0 || afterValue.NewValue != 0;
            if (!result)
            {
                var preflightFatalError = new PreflightMessage(_symbolTable.Device.Name, null, afterValue.Property.Name, AuditMessages.ExecuteCommandAcq,
                    AuditLevel.Warning);
                PreflightManager.LogPreflightMessage(_traceLogger, preflightFatalError, _symbolTable.Device);
            }
            return result;
        }

        private bool OperationIsPossible(SetPropertyEventArgs args, bool isManual)
        {
            // Manual changes are accepted at once. Otherwise only an acquisition state of 0
            // passes, and unlike IsOperationPossibleAgainstAcq the new value plays no part.
            if (isManual)
                return true;
            var result = _symbolTable.SignalChannel.AcquisitionStateProperty.Value == 0;
            if (!result)
            {
                var preflightFatalError = new PreflightMessage(_symbolTable.Device.Name, null, args.Property.Name, AuditMessages.ExecuteCommandAcqSeq,
                    AuditLevel.Warning);
                PreflightManager.LogPreflightMessage(_traceLogger, preflightFatalError, _symbolTable.Device);
            }
            return result;
        }

        /// <summary>
        /// Seeds the symbols once at connect time. The poll reads actual temperatures but not the
        /// Sc, Dt, Oc and Et set points, so those symbols change afterwards only through their
        /// handlers.
        /// </summary>
        private void InitializeProperties()
        {
            var laserStatus = Convert.ToInt32(_communicator.GetLaserStatus());
            _symbolTable.Laser.Update(laserStatus);
            var scSetPoint = (int)_communicator.GetScSetPoint();
            _symbolTable.ScTemperatureNominal.Update(scSetPoint);
            var dtSetPoint = (int)_communicator.GetDtSetPoint();
            _symbolTable.DtTemperatureNominal.Update(dtSetPoint);
            var ocSetPoint = (int)_communicator.GetOcSetPoint();
            _symbolTable.OcTemperatureNominal.Update(ocSetPoint);
            var etSetPoint = (int)_communicator.GetEtSetPoint();
            if (_symbolTable.EtTemperatureNominal != null)
            {
                _symbolTable.EtTemperatureNominal.Update(etSetPoint);
            }
            var beeper = Convert.ToInt32(_communicator.GetBeeperStatus());
            _symbolTable.Beeper.Update(beeper);
            var calibration = _communicator.GetCalibrationFactor();
            _symbolTable.Calibration.Update(calibration);
            var filterType = Convert.ToInt32(_communicator.GetFilterType());
            _symbolTable.FilterType.Update(filterType);
            var gain = _communicator.GetGain();
            // Same inverse gain and scale mapping as in the poll, so the values shown do not jump
            // on the first poll.
            _symbolTable.Gain.Update(gain != 0 ? 0 : 1);
            var filter = _communicator.GetFilterWeight();
            _symbolTable.Filter.Update(filter);
            var scale = _communicator.GetFullScale();
            _symbolTable.Scale.Update(scale != 0 ? 0 : 1);

            // Any model other than the two listed shows as "Unknown".
            switch (_configuration.ModelNo)
            {
                case DetectorType.Elsd1400:
                    _symbolTable.DetectorType.Update("1300/1400");
                    break;
                case DetectorType.Elsd2300:
                    _symbolTable.DetectorType.Update("2300");
                    break;
                default:
                    _symbolTable.DetectorType.Update("Unknown");
                    break;
            }
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // Only the timer is disposed and cleared; the connection is left as it is and
            // Disconnect must be called separately.
            SafeDispose.SafelyDisposeOf(_refreshTimer);
            _refreshTimer = null;
        }
        #endregion

        /// <summary>
        /// Disconnects driver from hardware.
        /// </summary>
        public void Disconnect()
        {
            lock (_refreshTimerLock)
            {
                // The null check lets Disconnect run on an instance whose communicator was never
                // set.
                if (_communicator != null)
                {
                    // Streaming is stopped before the port is closed, the reverse of the order in
                    // Connect.
                    _communicator.StopStreamingData();
                    _communicator.Disconnect();
                }
                // With the flag cleared, later timer ticks only re-arm the timer without touching
                // the hardware.
                IsConnected = false;
                RemovePreflight();
                RemoveEvents();
            }
        }

        private void RemoveEvents()
        {
            // Undoes InitializeEvents, so a later Connect subscribes OnSequenceStart only once.
            _symbolTable.Device.OnSequenceStart -= OnSequenceStart;
        }

        #region TestingMethods
        /// <summary>
        /// For DLL testing purposes
        /// </summary>
        /// <param name="inputString"></param>
        /// <param name="testCommunicator"></param>
        /// <returns></returns>
        public string OnSendReceive(string inputString, ICommunicator testCommunicator)
        {
            Type type;
            // Deserialises the request. An IAnswerable answers itself and is serialised back, a
            // test-connection question is filled in by TestConnection, and any other object is
            // serialised back unchanged.
            var deserializedObject = TypeResolver.ResolveTypeAndDeserialise(inputString, out type);

            if (deserializedObject is IAnswerable)
            {
                var answerable = (IAnswerable)deserializedObject;
                answerable.Answer();
                return Serialisation.SerializeObject(answerable, true);
            }
            else
            if (deserializedObject is TestConnectionLorratixQuestion)
            {
                TestConnection((TestConnectionLorratixQuestion)deserializedObject, testCommunicator);
            }
            return Serialisation.SerializeObject(deserializedObject, true);
        }

        public void TestConnection(TestConnectionLorratixQuestion question, ICommunicator testCommunicator)
        {
            // IsOk starts false and is set true only after the test communicator connects and both
            // reads succeed.
            var isConnected = false;
            question.IsOk = false;
            // Checks the communicator's own link state rather than IsConnected. If this instance
            // holds the link, it disconnects before the test port is opened.
            if (_communicator != null && _communicator.IsConnected)
            {
                isConnected = true;
                Disconnect();
            }
            var communicator = testCommunicator;
            // The test communicator is closed and disposed only on the success path; if Connect
            // returns false the question keeps IsOk false.
            if (communicator.Connect(question.ComPort))
            {
                question.Firmware = communicator.GetFirmware();
                communicator.StartStreamingData();
                question.SerialNumber = communicator.GetSerialNumber();
                question.IsOk = true;
                communicator.StopStreamingData();
                communicator.Disconnect();
                communicator.Dispose();
            }

            if (isConnected)
            {
                // Reconnects only if this instance was connected before the test. Connect throws
                // InvalidOperationException if the port cannot be reopened.
                Connect();
            }
        }
        #endregion

        private void OnFatalError(Exception exception)
        {
            // The error report gets the symbol table, communicator and configuration as context,
            // and the exception is then logged at error level.
            ErrorReporting.GenerateErrorReport("Operations", exception, _symbolTable, _communicator, _configuration);
            _traceLogger.LogMessage(AuditLevel.Error, string.Format(AuditMessages.ErrorLogFile, exception), _symbolTable.Device, exception);
        }

        protected virtual void RiseConnectionError()
        {
            // Raises this class's ConnectionError for subscribers; it is virtual, so a derived
            // class can replace how it is raised.
            ConnectionError?.Invoke();
        }
   }
}
