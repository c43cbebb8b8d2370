/*
 * Runs preflight checks for the device on the program steps of a run, turned into assignments:
 * device error state, assignments during acquisition, laser and gas valve state, and temperature
 * limits. The host calls OnPreflightBegin, OnTransferPreflightToRun and OnPreflightEnd; the begin
 * and end handlers put the current StatusResults on the run context's CustomData, and
 * DetermineIfDeviceStatusAvailable reads it back for pre-execution checks. Each check method adds
 * its PreflightMessage results to the shared Warnings list, which every handler clears first and
 * logs in its finally block. A PreflightCheckException ends the checks and is logged as one
 * message, while any other exception is logged and passed to an error report. Device, SymbolTable
 * and DDK must be set before any handler runs, because the checks and the TraceLogger use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Brimerel.galnovel.CommonDDK.V1.Logging;
using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Extras;
using LorraTix.ELSD.Master.DriverCore.Resources;

using LorraTix.ELSD.Master.DriverCore.OperationsInterfaces;

namespace LorraTix.ELSD.Master.DriverCore.Preflight
{
    public class PreflightManager  : IPreflightManager 
    {
        /// <summary>
        /// Guards _statusResults for the StatusResults property and for the null test and clone in
        /// OnPreflightEnd, so a status read there cannot interleave with a write through the
        /// setter.
        /// </summary>
        private readonly object _statusResultsLock = new object();
        /// <summary>
        /// Read by OnFatalError for error reports; the checks reach it through
        /// SymbolTable.SignalChannel.Name.
        /// </summary>
        private ISymbolTable _symbolTable = null;
        private Mivotor.Torrerix.Symbols.IDevice _device = null;
        private Mivotor.Torrerix.DDK.IDDK _ddk = null;
        private StatusResults _statusResults = null;

       

        public ISymbolTable SymbolTable
        {
            get { return this._symbolTable; }
            set { this._symbolTable = value; }
        }
       

        public Mivotor.Torrerix.Symbols.IDevice Device
        {
            get { return this._device; }
            set { this._device = value; }
        }

        /// <summary>
        /// The DDK handle each handler passes to a new TraceLogger.
        /// </summary>
        public Mivotor.Torrerix.DDK.IDDK DDK
        {
            get { return this._ddk; }
            set { this._ddk = value; }
        }

        /// <summary>
        /// Holds the messages from a single handler call; the check methods append to it and the
        /// handler's finally block logs each entry.
        /// </summary>
        protected List<PreflightMessage> Warnings { set; get; }

        /// <summary>
        /// Latest device status; the handlers hand it to runs through RunContext.CustomData instead
        /// of passing it directly.
        /// </summary>
        public StatusResults StatusResults
        {
            get
            {
                lock (_statusResultsLock)
                    return _statusResults;
            }
            set
            {
                lock (_statusResultsLock)
                    _statusResults = value;
            }
        }

        public PreflightManager()
        {
            // Created here so the handlers can call Clear and AddRange without a null check.
            Warnings = new List<PreflightMessage>();
        }

        /// <summary>
        /// Stores the reference itself (no clone) so the pre-execution checks in
        /// OnTransferPreflightToRun can recover it through DetermineIfDeviceStatusAvailable.
        /// </summary>
        public void OnPreflightBegin(Mivotor.Torrerix.Symbols.PreflightEventArgs args)
        {
            //for the end of run preflight, the StatusResult will be used
            //so save it on the run context
            args.RunContext.CustomData = StatusResults;
        }

        public void OnTransferPreflightToRun(Mivotor.Torrerix.Symbols.PreflightEventArgs args)
        {
            TraceLogger traceLogger = new TraceLogger(DDK);
            // Clearing first keeps messages from an earlier handler call from being logged a
            // second time.
            Warnings.Clear();

            Assignment[] assignments = Assignment.ConvertProgramStepsToAssignments(args.RunContext.ProgramSteps);
            // A program made only of a single Connect or Disconnect command returns here, before
            // the try, so it gets no checks and nothing is logged.
            if (assignments.Length == 1 && (assignments[0] is CommandAssignment))
            {
                if ((assignments[0] as CommandAssignment).Command == "Connect"
                    || (assignments[0] as CommandAssignment).Command == "Disconnect")
                    return;
            }

            try
            {
                //for debugging, pass in "ERROR TEST" for the sample name to invoke an exception inside the Preflight manager
                if (args.RunContext.CustomData is string && ((string)args.RunContext.CustomData).ToString() == "ERROR TEST")
                    throw new NotImplementedException(PreflightMessages.DebugError);

                // Null unless this is a pre-execution check, in which case it is the status stored
                // on CustomData by OnPreflightBegin.
                var currentDeviceState = DetermineIfDeviceStatusAvailable(args.RunContext);

                // At most one branch runs and a semantic check takes priority; a run that matches
                // none of them, such as a sample run that is not a pre-execution check, gets no
                // checks here.
                if (args.RunContext.IsSemanticCheck)
                {
                    RunSemanticCheck(assignments);
                }
                else if (args.RunContext.IsManual && args.RunContext.IsPreExecCheck)
                {
                    RunManualCheck(assignments, true, currentDeviceState);
                }
                else if (args.RunContext.IsSample && args.RunContext.IsPreExecCheck)
                {
                    RunSampleCheck(assignments, true, currentDeviceState, args.RunContext);
                }
            }
            catch (PreflightCheckException pfe)
            {
                // Log the preflight message to the audit trail
                LogPreflightMessage(traceLogger, pfe.PreflightMessage, Device);
            }
            catch (Exception ex)
            {
                // Any exception other than PreflightCheckException is logged twice, first at Error
                // level with a short message and then at Debug level with the full exception text,
                // before being reported.
                traceLogger.LogMessage(AuditLevel.Error, PreflightMessages.PreflightError, Device, ex);
                // log the full message from the error so it can be debugged later if needed
                traceLogger.LogMessage(AuditLevel.Debug, PreflightMessages.PreflightErrorDetails + ex?.ToString(), Device, ex);
                OnFatalError("OnTransferPreflightToRun", ex);
            }
            finally
            {
                // Runs even after an exception, so warnings gathered by the checks that finished
                // before the throw are still logged, each at its own audit level.
                foreach (PreflightMessage pfm in Warnings)
                {
                    // Log the preflight message to the audit trail
                    LogPreflightMessage(traceLogger, pfm, Device);
                }
            }
        }

        private void OnFatalError(string sourceDetails, Exception error)
        {
            // The symbol table is passed to the error report along with the source name and the
            // exception.
            ErrorReporting.GenerateErrorReport(sourceDetails, error, _symbolTable);
        }

        public void OnPreflightEnd(Mivotor.Torrerix.Symbols.PreflightEventArgs args)
        {
            // Replaces CustomData with a clone taken under the lock so the manual branch below can
            // read it; when StatusResults is null, CustomData keeps whatever it already held.
            lock (_statusResultsLock)
                if (StatusResults != null)
                    args.RunContext.CustomData = StatusResults.Clone();

            TraceLogger traceLogger = new TraceLogger(DDK);
            Warnings.Clear();

            Assignment[] assignments = Assignment.ConvertProgramStepsToAssignments(args.RunContext.ProgramSteps);
 

            try
            {
                //for debugging, pass in "ERROR TEST" for the sample name to invoke an exception inside the Preflight manager
                if (args.RunContext.CustomData is string && ((string)args.RunContext.CustomData).ToString() == "ERROR TEST")
                    throw new NotImplementedException(PreflightMessages.DebugError);

                // This branch set only runs the sample check when IsPreExecCheck is false, so the
                // sample check here always receives a null status.
                var currentDeviceState = DetermineIfDeviceStatusAvailable(args.RunContext);

                if (args.RunContext.IsSemanticCheck)
                {
                    RunSemanticCheck(assignments);
                }
                else if (args.RunContext.IsManual && !args.RunContext.IsPreExecCheck)
                {
                    // The manual check reads the status stored on the run context above.
                    RunManualCheck(assignments, false, args.RunContext.CustomData as StatusResults);
                }
                else if (args.RunContext.IsEmergency)
                {
                    // Emergency runs are tested before sample runs, so a run flagged as both goes
                    // down this branch.
                    RunEmergencyReadyCheck(assignments);
                }   
                else if (args.RunContext.IsSample && !args.RunContext.IsPreExecCheck)
                {
                    RunSampleCheck(assignments, false, currentDeviceState, args.RunContext);
                }
            }
            catch (PreflightCheckException pfe)
            {
                // Log the preflight message to the audit trail
                LogPreflightMessage(traceLogger, pfe.PreflightMessage, Device);
            }
            catch (Exception ex)
            {
                traceLogger.LogMessage(AuditLevel.Error, PreflightMessages.PreflightError, Device, ex);
                // log the full message from the error so it can be debugged later if needed
                traceLogger.LogMessage(AuditLevel.Debug, PreflightMessages.PreflightErrorDetails + ex?.ToString(), Device, ex);
                OnFatalError("OnPreflightEnd", ex);
            }
            finally
            {
                foreach (PreflightMessage pfm in Warnings)
                {
                    // Log the preflight message to the audit trail
                    LogPreflightMessage(traceLogger, pfm, Device);
                }
            }
        }

        /// <summary>
        /// Logs at the message's own audit level and passes no exception to the logger.
        /// </summary>
        public static void LogPreflightMessage(ITraceLogger traceLogger, PreflightMessage preflightMessage, Mivotor.Torrerix.Symbols.IDevice device)
        {
            traceLogger.LogMessage(preflightMessage.AuditLevel, preflightMessage.AuditMessage, device, null);
               
        }


        /// <summary>
        /// Determine if device status is available for use.  Use reflected data 
        /// when preflight is attached to the instrument.
        /// </summary>
        public static StatusResults DetermineIfDeviceStatusAvailable(IRunContext runContext)
        {
            // An explicit cast: a null CustomData yields null, and a value of another type throws
            // InvalidCastException, which the handlers' general catch logs and reports.
            StatusResults currentDeviceState = null;
            if (runContext.IsPreExecCheck)
            {
                currentDeviceState = (StatusResults)runContext.CustomData;
            }
            return currentDeviceState;
        }

        /// <summary>
        /// Issue automatic preflight 'errors' before an acquisition is started
        /// </summary>
        public void RunSampleCheck(Assignment[] assignments, bool isPreExecCheck, StatusResults currentDeviceState, IRunContext runContext)
        {
            // The device error state is checked only before execution and only when the program
            // has real steps.
            if (isPreExecCheck && !DeviceHasNoSteps(runContext))
            {
                CheckForDeviceErrors(currentDeviceState);
            }

            // No profiling assignments during acquisition
            DataAcquisitionChecks DataAcquisitionChecks = new DataAcquisitionChecks(Device.Name);
            DataAcquisitionChecks.NoAssignmentsDuringAcquisition(assignments, currentDeviceState);

            // Check laser, make sure it's on before acquisition
            LaserChecks laserChecks = new LaserChecks(Device.Name);
            // The signal channel name is passed in together with the current status.
            Warnings.AddRange(laserChecks.LaserOnBeforeAcquisition(assignments, "Laser",
                isPreExecCheck, SymbolTable.SignalChannel.Name, currentDeviceState));

            // Check gas valve, make sure it's open before acquisition
            GasValveChecks gasValveChecks = new GasValveChecks(Device.Name);
            Warnings.AddRange(gasValveChecks.GasValveOpenBeforeAcquisition(assignments, "GasValve",
                isPreExecCheck, SymbolTable.SignalChannel.Name, currentDeviceState));

            // Check temperatures
            TemperatureChecks temperatureChecks = new TemperatureChecks(Device.Name);
            // Each of the four temperature symbols is checked against the same
            // TemperaturesMaximumLimit symbol.
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "EtTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "DtTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "ScTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "OcTemperature"));
        }

        private bool DeviceHasNoSteps(IRunContext runContext)
        {
            // True for an empty program or one whose steps are all latch, broadcast or sync steps;
            // for example a program with one latch step counts as having no steps, so device
            // errors are not checked.
            return runContext.ProgramSteps.Count == 0 || runContext.ProgramSteps.Cast<object>().All(programStep => programStep is ILatchStep || programStep is IBroadcastStep || programStep is ISyncStep);
        }


        private void CheckForDeviceErrors(StatusResults currentDeviceState)
        {
            // Blocks the run only when errors are not overridden (OverrideErrors is 0) and Error
            // is non-empty; for example Error set with OverrideErrors 1 passes this check.
            if (currentDeviceState.OverrideErrors == 0 && !string.IsNullOrEmpty(currentDeviceState.Error))
            {
                // Abort level; the handlers catch this exception and log only its message, and the
                // remaining checks do not run.
                throw new PreflightCheckException((Device as ISymbol).Name, null, null, PreflightMessages.DeviceIsInErrorState, AuditLevel.Abort);
            }
        }

        public void RunEmergencyReadyCheck(Assignment[] assignments)
        {
        }

        public void RunManualCheck(Assignment[] assignments, bool isPreExecCheck, StatusResults currentDeviceStatus)
        {
            // Manual checks depend on the device status; this exception falls into the handlers'
            // general catch, which logs it and generates an error report.
            if (currentDeviceStatus == null)
            {
                throw new ArgumentNullException("currentDeviceStatus", PreflightMessages.DeviceStatusManualChecks);
            }

            // Check laser, make sure it's on before acquisition
            LaserChecks laserChecks = new LaserChecks(Device.Name);
            Warnings.AddRange(laserChecks.LaserOnBeforeAcquisition(assignments, "Laser",
                isPreExecCheck, SymbolTable.SignalChannel.Name, currentDeviceStatus));
            // Besides the shared checks, manual runs also check that the laser and the gas valve
            // are not turned off during a manual acquisition.
            Warnings.AddRange(laserChecks.LaserCannotBeTurnedOffDuringManualAcqusition(assignments, "Laser", isPreExecCheck, currentDeviceStatus));

            //Check gas valve, make sure it's open before acquisition
            GasValveChecks gasValveChecks = new GasValveChecks(Device.Name);
            Warnings.AddRange(gasValveChecks.GasValveOpenBeforeAcquisition(assignments, "GasValve",
                isPreExecCheck, SymbolTable.SignalChannel.Name, currentDeviceStatus));
            Warnings.AddRange(gasValveChecks.GasValveCannotBeTurnedOffDuringManualAcqusition(assignments, "GasValve", isPreExecCheck, currentDeviceStatus));

            // Check temperatures
            TemperatureChecks temperatureChecks = new TemperatureChecks(Device.Name);
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "EtTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "DtTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "ScTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "OcTemperature"));
        }

        public void OnBatchPreflightSample(SamplePreflightEventArgs args)
        {

        }

        /// <summary>
        /// Runs without a device status (null) and with isPreExecCheck false, so the checks can use
        /// only the assignments themselves.
        /// </summary>
        public void RunSemanticCheck(Assignment[] assignments)
        {
            // No profiling assignments during acquisition
            DataAcquisitionChecks DataAcquisitionChecks = new DataAcquisitionChecks(Device.Name);
            Warnings.AddRange(DataAcquisitionChecks.NoAssignmentsDuringAcquisition(assignments, null));

            // Check laser, make sure it's on before acquisition
            var Elsd_laser_state = this.SymbolTable.SignalChannel.Name;
            LaserChecks laserChecks = new LaserChecks(Device.Name);
            Warnings.AddRange(laserChecks.LaserOnBeforeAcquisition(assignments, "Laser",
                false, Elsd_laser_state, null));

            // Check gas valve, make sure it's open before acquisition
            GasValveChecks gasValveChecks = new GasValveChecks(Device.Name);
            Warnings.AddRange(gasValveChecks.GasValveOpenBeforeAcquisition(assignments, "GasValve",
                false, Elsd_laser_state, null));

            // Check temperatures
            TemperatureChecks temperatureChecks = new TemperatureChecks(Device.Name);
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "EtTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "DtTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "ScTemperature"));
            Warnings.AddRange(temperatureChecks.TemperatureIsInsideMaxLimit(assignments, "TemperaturesMaximumLimit", "OcTemperature"));
        }
    }
}
