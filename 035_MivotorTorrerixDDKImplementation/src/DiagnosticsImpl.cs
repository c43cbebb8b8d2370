namespace Mivotor.Torrerix.DDK.Implementation
{
    using System;
    using System.Text;

    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;

    /// <summary>
    /// Sends diagnostics start and stop notices to the shared queues. The per-instrument run
    /// bookkeeping lives in m_State and is driven by broadcasts.
    /// </summary>
    internal class DiagnosticsImpl : IDiagnostics
    {
        internal DiagnosticsImpl(ISharedFifo auditFifo, ISharedFifo replyFifo)
        {
            if (auditFifo == null)
            {
                throw new ArgumentNullException("auditFifo");
            }

            if (replyFifo == null)
            {
                throw new ArgumentNullException("replyFifo");
            }

            this.m_auditFifo = auditFifo;
            this.m_replyFifo = replyFifo;
        }

        /// <summary>
        /// Sends a diagnostics start notification to Chromeleon.
        /// <para>
        /// After start the diagnostics has been successfully executed Stop has to be called as well.
        /// </para>
        /// <para>
        /// If the method is called more than one time without stopping the previous
        /// diagnostics run, an exception is thrown.
        /// </para>
        /// </summary>
        /// <param name="serialNumber">Can be DDK.Implementation.Driver.SerialNumber or simulated serial number.</param>
        /// <param name="location">Here freely typed location string e.g. inlet. Please use internationalized names.</param>
        /// <param name="diagnosticsCommand">Start Diagnostics command symbol.</param>        
        /// <exception cref="ArgumentException">First parameter is null or first parameter is an empty string or last parameter is null.</exception>
        /// <exception cref="InvalidOperationException">Last parameter is Diagnostics command enabled for multiple devices. Currently this is not supported.</exception>
        /// <exception cref="InvalidOperationException">AddStartInformation has been called a second time without stopping the previous diagnostics run.</exception>
        /// <exception cref="InvalidOperationException">AddStartInformation has been called, but diagnostics is currently not running.</exception>
        public void AddStartInformation(string serialNumber, string location, ICommand diagnosticsCommand)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                throw new ArgumentNullException("serialNumber", "Cannot be Null nor empty");
            }

            // A null location is treated as empty, so the message keeps the same number of fields.
            if (location == null)
            {
                location = string.Empty;
            }

            if (diagnosticsCommand == null)
            {
                throw new ArgumentNullException("diagnosticsCommand");
            }

            var owner = GetOwnerDevice(diagnosticsCommand);

            // This check must come before the cast below. Only a map with a single bit set stands
            // for one instrument that can key the state.
            this.ThrowFoundOnMultipleInstruments(diagnosticsCommand, owner.InstrumentMap);

            var instrumentMap = (RunContext_InstrumentID)owner.InstrumentMap;

            //Is Diagnostics currently running?
            if (!this.m_State.DiagnosticsIsRunningOnRTK(instrumentMap))
            {
                throw new InvalidOperationException("AddStartInformation has been called, but diagnostics is currently not running.");
            }

            //AddStartInformation double calls are not allowed
            if (this.m_State.AddStartInformationAlreadyCalled(instrumentMap) || this.m_State.AddStartInformationWasCalled(instrumentMap))
            {
                throw new InvalidOperationException("AddStartInformation has been called a second time without stopping the previous diagnostics run.");
            }

            try
            {
                // The message is the serial number, location and command name, separated by NUL
                // characters. For example "SN1", "inlet" and "Pump_Test_Run" become
                // "SN1\0inlet\0Pump".
                var startInformation = new StringBuilder();
                startInformation.Append(serialNumber);
                startInformation.Append(SerialNumberDelimiter);
                startInformation.Append(location);
                startInformation.Append(SerialNumberDelimiter);

                // The match ignores case, and everything from the first "_Test_Run" onward is cut
                // off, not just the suffix.
                int startOfSuffix = diagnosticsCommand.Name.IndexOf("_Test_Run", StringComparison.InvariantCultureIgnoreCase);                
                string commandName = startOfSuffix == -1 ? diagnosticsCommand.Name : diagnosticsCommand.Name.Remove(startOfSuffix);
                startInformation.Append(commandName);
                
                // The length passed here is in chars of the built string.
                var data = FifoElement.CreateAddStartInformationDiagnostics(startInformation.Length, owner.Index);
                SharedFifo_Result result;

                // The lock is on the queue object itself, so all writers to this instance are
                // serialized.
                lock (this.m_auditFifo)
                {
                    result = this.m_auditFifo.Write(data, startInformation.ToString());
                }

                // A failed write is only audited and does not throw. The start command is then not
                // recorded, so a later Stop will fail its precondition check.
                if (result != SharedFifo_Result.Success)
                {
                    var auditDevice = GetOwnerDevice(diagnosticsCommand);
                    auditDevice.AuditMessage(AuditLevel.Warning, Properties.Resources.SendDiagnosticsAddStartInformation_Error);
                    auditDevice.AuditMessage(AuditLevel.Debug, string.Format("SharedFifo_Result = {0}", result));
                }
                else
                {
                    this.m_State.AddStartCommand(diagnosticsCommand);                    
                }
            }
            catch (Exception ex)
            {
                this.ReportException(diagnosticsCommand, ex, Properties.Resources.SendDiagnosticsAddStartInformation_Error);
            }
        }

        /// <summary>
        /// Sends Diagnostics notification to Chromeleon.
        /// <para>Called to notify Chromeleon that diagnostics is about to be stopped.</para>
        /// </summary>
        /// <param name="diagnosticsResult">Result of the diagnostics: OK or Failed.</param>
        /// <param name="diagnosticsStartCommand">Start Diagnostics command symbol.</param>
        /// <exception cref="ArgumentException">First parameter is Result.FailureOverridden. This is not allowed for Stop.</exception>
        /// <exception cref="ArgumentException">Last parameter is null.</exception>
        /// <exception cref="InvalidOperationException">Stop has been called, but diagnostics is currently not running.</exception>
        /// <exception cref="InvalidOperationException">Stop has been called, but AddStartInformation has not been called before.</exception>
        /// <exception cref="InvalidOperationException">Command for AddStartInformation and Stop do not match.</exception>
        public void Stop(DiagnosticsV2.Result diagnosticsResult, ICommand diagnosticsStartCommand)
        {
            // FailureOverridden is rejected because Stop accepts only OK or Failed.
            if (DiagnosticsV2.Result.FailureOverridden == diagnosticsResult)
            {
                var message = string.Format("Stop cannot be called with {0}.", DiagnosticsV2.Result.FailureOverridden);
                throw new ArgumentException(message, "diagnosticsResult");
            }

            if (diagnosticsStartCommand == null)
            {
                throw new ArgumentNullException("diagnosticsStartCommand");
            }
            var owner = GetOwnerDevice(diagnosticsStartCommand);

            var instrumentMap = (RunContext_InstrumentID)owner.InstrumentMap;

            //Is Diagnostics currently running?
            if (!this.m_State.DiagnosticsIsRunningOnRTK(instrumentMap))
            {
                throw new InvalidOperationException("Stop cannot be called as currently no diagnostics is running.");
            }

            //Stop requires an preceding AddStartInformation call
            if (!this.m_State.AddStartInformationAlreadyCalled(instrumentMap))
            {
                throw new InvalidOperationException("Stop cannot be called as AddStartInformation has not been called before.");
            }
            // The start and stop commands are compared by reference, so the same command instance
            // passed to AddStartInformation must be used here.
            this.m_State.ThrowIfStartStopDoNotMatch(diagnosticsStartCommand);    //throws on non-matching commands        

            try
            {
                var data = new FifoElement(FifoElement_Type.DiagnosticsStopped, (int)(diagnosticsResult), owner.Index);
                SharedFifo_Result result;

                // The reply queue is written first, and the audit queue only after that succeeds.
                // The start command is cleared only when both writes succeed; otherwise Stop may
                // be called again.
                lock (this.m_replyFifo)
                {
                    result = this.m_replyFifo.Write(data);
                }

                if (result != SharedFifo_Result.Success)
                {
                    owner.AuditMessage(AuditLevel.Warning, Properties.Resources.SendDiagnosticsStop_Error);
                    owner.AuditMessage(AuditLevel.Debug, string.Format("SharedFifo_Result = {0}", result));
                }
                else
                {
                    lock (this.m_auditFifo)
                    {
                        result = this.m_auditFifo.Write(data);
                    }

                    if (result != SharedFifo_Result.Success)
                    {
                        owner.AuditMessage(AuditLevel.Warning, Properties.Resources.SendDiagnosticsStop_Error);
                        owner.AuditMessage(AuditLevel.Debug, string.Format("SharedFifo_Result = {0}", result));
                    }
                    else
                    {
                        this.m_State.RemoveStartCommand(diagnosticsStartCommand);
                    }
                }
            }
            catch (Exception ex)
            {
                this.ReportException(diagnosticsStartCommand, ex, Properties.Resources.SendDiagnosticsStop_Error);
            }
        }

        /// <summary>
        /// Handles diagnostics related broadcasts for the current instrument only.
        /// <para>It has to be possible to distinguish multiple instruments that use the same DDK. </para>
        /// <para>Without this instrument Id it has not been possible to decide which instrument is used for the current broadcast.</para>
        /// </summary>
        /// <param name="instrumentId">ID of the instrument, that shall receive the broadcast.</param>        
        /// <param name="broadcast">Broadcast that will be handled.</param>
        internal void HandleBroadcast(RunContext_InstrumentID instrumentId, Broadcast broadcast)
        {
            // Other broadcasts are ignored. Idle and Stopped both drop the instrument's state,
            // which ends a run even without Stop.
            switch (broadcast)
            {
                case Broadcast.DiagnosticsStarted:
                    this.m_State.AddInstrumentOnBroadcast(instrumentId);
                    break;
                case Broadcast.InstrumentIdle:
                case Broadcast.DiagnosticsStopped:
                    this.m_State.RemoveInstrumentOnBroadcast(instrumentId);
                    break;
            }
        }

        internal static IDevice GetOwnerDevice(ISymbol command)
        {
            // Walks up to 5 owner levels to find the device.
            return GetOwnerDevice(command, 5);
        }

        internal static IDevice GetOwnerDevice(ISymbol command, int maxRecursionDepth)
        {
            // The depth counts the levels still allowed. Once it reaches 0 the walk throws instead
            // of recursing forever. A null owner on the way throws NullReferenceException.
            if (maxRecursionDepth == 0)
            {
                throw new InvalidOperationException("The owner device of the diagnostics start command could not be found");
            }

            if (command.Owner is IDevice device)
            {
                return device;
            }
            return GetOwnerDevice(command.Owner, --maxRecursionDepth);
        }

        private void ReportException(ICommand auditDevce, Exception ex, string abortMsg)
        {
            try
            {
                //Notification about the exception
                var auditDeviceTemp = GetOwnerDevice(auditDevce);
                auditDeviceTemp.AuditMessage(AuditLevel.Warning, abortMsg);
                auditDeviceTemp.AuditMessage(AuditLevel.Debug, ex.Message);
                auditDeviceTemp.AuditMessage(AuditLevel.Debug, ex.Source);
                auditDeviceTemp.AuditMessage(AuditLevel.Debug, ex.StackTrace);
                if (ex.InnerException != null)
                {
                    auditDeviceTemp.AuditMessage(AuditLevel.Debug, "Inner exception ...");
                    auditDeviceTemp.AuditMessage(AuditLevel.Debug, ex.InnerException.Message);
                    auditDeviceTemp.AuditMessage(AuditLevel.Debug, ex.InnerException.Source);
                    auditDeviceTemp.AuditMessage(AuditLevel.Debug, ex.InnerException.StackTrace);
                }
            }
            catch
            {
                //ignore possible exceptions at this point....
            }
        }

        /// <summary>
        /// Throws exception on multiple instruments being present. Currently not supported
        /// for diagnostics commands.
        /// </summary>
        /// <param name="diagnosticsCommand">diagnostics command for temporary use only in the exception message.</param>
        /// <param name="instrumentMap">Ensures existence of only one instrument.</param>
        private void ThrowFoundOnMultipleInstruments(ICommand diagnosticsCommand, long instrumentMap)
        {
            // More than one bit set indicates: device is shared between multiple instruments
            if ((instrumentMap & (instrumentMap - 1)) != 0)
            {
                var message = string.Format("Diagnostics command ({0}) is currently not supported for devices shared between multiple instruments", diagnosticsCommand.Name);
                throw new InvalidOperationException(message);
            }
        }

        /// <summary>
        /// NUL cannot appear in ordinary text, so it splits the fields of the start message without
        /// ambiguity.
        /// </summary>
        private const char SerialNumberDelimiter = '\0';

        private readonly ISharedFifo m_auditFifo;
        private readonly ISharedFifo m_replyFifo;
        private readonly DiagnosticsState m_State = new DiagnosticsState();
    }
}
