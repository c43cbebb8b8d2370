/*
 * Manages the connection to the driver and runs the worker loops that drain the shared FIFOs
 * filled by the driver process. StandardCommandHandler routes the connect and disconnect commands
 * to DoConnect and DoDisconnect. Those methods call MyDriver, set m_connected and mirror it in
 * m_propConnected as 1 or 0. Two preflight hooks warn when a disconnect is requested while a
 * channel is still acquiring. Four thread functions each wait on their own FIFO, read one element
 * at a time and dispatch it by type until m_running clears or the driver side bails. The handlers
 * find the run context by the element's Context key in m_RunContexts, resolve the target by device
 * and item index, and apply the value with its retention time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using Mivotor.Torrerix.DDK.Implementation.Properties;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Win32;
using SharedFifoAccess;

namespace Mivotor.Torrerix.DDK.Implementation
{
    public partial class DDK : IDDK
    {
        #region Private Methods

        /// <summary>
        /// Acts only while m_connected is set. The flag and the Connected property are cleared only
        /// after MyDriver.Disconnect returns, so if the driver throws, both still show connected.
        /// The failure is then written to the audit trail and the DDK log and does not propagate to
        /// the caller.
        /// </summary>
        private void DoDisconnect()
        {
            Trace.WriteLine("DDK.DoDisconnect...");

            // Taken before the connected check so that the traced duration covers the driver call.
            var time0 = DateTime.Now;

            if (m_connected)
            {
                try
                {
                    MyDriver.Disconnect();

                    m_connected = false;
                    // Publishes the disconnected state as 0, the same value
                    // OnPreflightDisconnectedInternal checks for when a disconnect is requested
                    // through this property.
                    m_propConnected.Update(0);

                    // Timing is traced only on success; if Disconnect returns 250 ms after time0,
                    // the trace reads "Disconnect took 250 ms.".
                    var delta = DateTime.Now.Subtract(time0);
                    Trace.WriteLine("Disconnect took " + delta.TotalMilliseconds + " ms.");
                }
                catch (Exception ex)
                {
                    AuditMessage(
                        0,
                        AuditLevel.Error,
                        String.Format(
                            Resources.DeviceFailedToDisconnect,
                            ex.Message),
                        null);

                    // The exception is logged in full here, while the audit message above carries
                    // only its Message text.
                    LoggerImpl.LogDDKException("DDK:Disconnect", ex);
                }
            }
            else
            {
                Trace.WriteLine("Not connected, nothing to do.");
            }
        }

        /// <summary>
        /// Does nothing at all when already connected, not even an audit or trace. On success the
        /// order is: audit Connecting, driver connect, set flag and property to 1, audit Connected,
        /// then per-device initialization. Any exception in that block, including one from the
        /// per-device loop after the flag was set, lands in the same catch and is reported as a
        /// failed connect.
        /// </summary>
        private void DoConnect()
        {
            var time0 = DateTime.Now;

            if (!m_connected)
            {
                // Audited before the driver call so the attempt shows in the audit trail even if
                // Connect blocks or throws.
                AuditMessage(0, AuditLevel.Information, Resources.Connecting, null);

                try
                {
                    MyDriver.Connect();

                    // Set only after MyDriver.Connect returns, so a throwing Connect leaves
                    // m_connected false and the property untouched.
                    m_connected = true;
                    m_propConnected.Update(1);


                    AuditMessage(0, AuditLevel.Information, Resources.Connected, null);

                    // For each device, the termination timeout is sent first, and only for devices
                    // that are not excluded from the symbol table. Then every property of that
                    // device flagged MustUpdate is refreshed, so values that depend on a live
                    // connection are pushed once the link exists.
                    foreach (Device device in Devices)
                    {
                        if (!device.ExcludeFromSymbolTable)
                        {
                            device.SendTerminationTimeOut();
                        }

                        foreach (Property property in device.MyProperties)
                        {
                            if (property.MustUpdate)
                            {
                                property.Update();
                            }
                        }
                    }

                    var delta = DateTime.Now.Subtract(time0);
                    Trace.WriteLine("Connect took " + delta.TotalMilliseconds + " ms.");
                }
                catch (Exception ex)
                {
                    // Logged before any audit attempt so the exception is recorded even if
                    // building the audit message fails.
                    LoggerImpl.LogDDKException("DDK:Connect", ex);

                    try
                    {
                        // Trailing line breaks are stripped so the audit line does not end in a
                        // newline; for example, "Port busy\r\n" becomes "Port busy".
                        var cutChars = new char[] {'\n', '\r'};
                        var reason = ex.Message.TrimEnd(cutChars);
                        AuditMessage(0, AuditLevel.Error, String.Format(Resources.DeviceCouldNotBeConnected, reason), null);
                    }
                    catch
                    {
                        // Fallback when trimming or the first audit throws; it formats the
                        // untrimmed message instead. String.Format renders a null argument as an
                        // empty string.
                        AuditMessage(
                            0,
                            AuditLevel.Error,
                            String.Format(Resources.DeviceCouldNotBeConnected, ex.Message),
                            null);
                    }
                }
            }
        }

        /// <summary>
        /// Compares the incoming command with the two standard command objects; any other command
        /// is only traced and has no effect.
        /// </summary>
        internal void StandardCommandHandler(CommandEventArgs args)
        {
            if (args.Command == CommandConnect)
            {
                DoConnect();
            }
            else if (args.Command == CommandDisconnect)
            {
                DoDisconnect();
            }
            else
            {
                Trace.WriteLine("Unknown standard command.");
            }
        }

        /// <summary>
        /// Runs in the preflight of the disconnect command. During a pre-execution check it scans
        /// the devices, and the first Channel or PDAChannel whose acquisition state is non-zero
        /// raises one warning on the disconnect command's device. The break leaves the whole scan,
        /// so at most one warning is issued. The warning does not stop the call:
        /// OnPreflightDisconnect subscribers are still invoked afterwards.
        /// </summary>
        internal void OnPreflightDisconnectInternal(CommandEventArgs args)
        {
            if (args.RunContext.IsPreExecCheck)
            {
                foreach (IDevice dev in Devices)
                {
                    if (dev.Type == SymbolType.Channel)
                    {
                        IChannel ch = dev as IChannel;
                        // Any non-zero acquisition state counts as acquiring; 0 is the only idle
                        // value this check accepts.
                        if (ch.AcquisitionStateProperty.Value != 0)
                        {
                            CommandDisconnect.Device.AuditMessage(
                                AuditLevel.Warning,
                                Resources.Disconnect_While_Acq_Error);
                            break;
                        }
                    }

                    if (dev.Type == SymbolType.PDAChannel)
                    {
                        IPDAChannel ch = dev as IPDAChannel;
                        if (ch.AcquisitionStateProperty.Value != 0)
                        {
                            CommandDisconnect.Device.AuditMessage(
                                AuditLevel.Warning,
                                Resources.Disconnect_While_Acq_Error);
                            break;
                        }
                    }
                }
            }

            // Subscriber exceptions are caught and reported through ReportHandlerError under the
            // delegate's Method name, so a failing handler does not abort the preflight.
            if (OnPreflightDisconnect != null)
            {
                try
                {
                    OnPreflightDisconnect(args);
                }
                catch (Exception ex)
                {
                    ReportHandlerError(OnPreflightDisconnect.Method.ToString(), ex);
                }
            }
        }

        /// <summary>
        /// Covers a disconnect requested by setting the Connected property to 0 instead of running
        /// the command. Sets of other properties, or of Connected to a non-zero value, are ignored.
        /// It runs the same acquisition scan with the same single warning, then invokes
        /// OnPreflightDisconnect with command arguments built for CommandDisconnect. That way
        /// subscribers see the same call shape whichever path requested the disconnect.
        /// </summary>
        internal void OnPreflightDisconnectedInternal(SetPropertyEventArgs args)
        {
            if (args.Property == m_propConnected)
            {
                // The cast relies on sets of m_propConnected arriving as integer property
                // arguments; any other argument type would throw here.
                if (((SetIntPropertyEventArgs) args).NewValue == 0)
                {
                    if (args.RunContext.IsPreExecCheck)
                    {
                        foreach (IDevice dev in Devices)
                        {
                            if (dev.Type == SymbolType.Channel)
                            {
                                IChannel ch = dev as IChannel;
                                if (ch.AcquisitionStateProperty.Value != 0)
                                {
                                    CommandDisconnect.Device.AuditMessage(
                                        AuditLevel.Warning,
                                        Resources.Disconnect_While_Acq_Error);
                                    break;
                                }
                            }

                            if (dev.Type == SymbolType.PDAChannel)
                            {
                                IPDAChannel ch = dev as IPDAChannel;
                                if (ch.AcquisitionStateProperty.Value != 0)
                                {
                                    CommandDisconnect.Device.AuditMessage(
                                        AuditLevel.Warning,
                                        Resources.Disconnect_While_Acq_Error);
                                    break;
                                }
                            }
                        }
                    }

                    if (OnPreflightDisconnect != null)
                    {
                        // Carries over the run context and retention time of the property set so
                        // that handlers judge the disconnect at the same point in the run.
                        var commandEventArgs = new CommandEventArgs(this.CommandDisconnect, args.RunContext, args.RetentionTime);

                        try
                        {
                            OnPreflightDisconnect(commandEventArgs);
                        }
                        catch (Exception ex)
                        {
                            ReportHandlerError(OnPreflightDisconnect.Method.ToString(), ex);
                        }
                    }
                }
            }
        }

        ///
        /// Dispatches all the requests from the Commmand Queue
        /// as long as we are runnning
        /// 
        internal void MainThreadFunc()
        {
            // Runs on a dedicated thread; the thread name in the trace tells the worker loops
            // apart.
            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " started.");

            // Waits on the command, reply and audit FIFOs in that order; the || short-circuits, so
            // once one wait fails the later FIFOs are not waited on. On failure the exception
            // escapes the thread function, and the loop never starts.
            if (!m_commandFifo.WaitForConnection(1000)
                || !m_ReplyFifo.WaitForConnection(1000)
                || !m_auditFifo.WaitForConnection(1000))
            {
                LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:MainThread", "Connection to command, reply or audit fifo timed out.");
                throw new Exception(Resources.NoConnectionError);
            }

            Trace.WriteLine("CmDDKDrv has connected.");

            // Baseline for the once-per-second refresh of CommandQueueLevel below.
            commandFifoLevelReadTime = Environment.TickCount;

            // Declared outside the loop and passed by ref so Read can fill or replace the same
            // variables for every element.
            FifoElement fifoElement = null;
            byte[] data = null;
            string text = null;
            SharedFifo_Result res;

            // m_running is checked only between elements, so clearing it takes effect after the
            // current wait returns and the element is handled. The loop also ends on
            // ConsumerBailed and on a Shutdown control element.
            while (m_running)
            {
                // Wait for response from cmDriver
                res = m_commandFifo.WaitForData(-1, m_cmDriverHandle);
                // Any result other than Success or ConsumerBailed skips the read and waits again.
                if (res != SharedFifo_Result.Success)
                {
                    if (res == SharedFifo_Result.ConsumerBailed)
                    {
                        Trace.WriteLine("CommandFifo shutdown (CmDriver terminated).");
                        LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:MainThread", "CommandFifo shutdown (CmDriver terminated).");
                        return;     // and so terminate the thread
                    }
                    continue;       // must be a time-out... try again
                }

                // let's process the fifo element
                if (m_commandFifo.Read(ref fifoElement, ref text, ref data) == SharedFifo_Result.Success)
                {
                    // The queue level is published when it exceeds the last published value, or
                    // when more than 1000 ms of TickCount have passed. For example, with 3
                    // published, a level of 5 is published at once; a level of 2 only 400 ms later
                    // is skipped; the same 2 after 1200 ms is published. Rises therefore show
                    // immediately and falls at most about once a second, and only while connected.
                    int iFifoLevel = m_commandFifo.GetTotalInUse();
                    if (m_connected && (CommandQueueLevel != null))
                    {
                        if (iFifoLevel > CommandQueueLevel.Value || Environment.TickCount - commandFifoLevelReadTime > 1000)
                        {
                            CommandQueueLevel.Update(iFifoLevel);
                            commandFifoLevelReadTime = Environment.TickCount;
                        }
                    }

                    // Milliseconds from the element's TickCount stamp to now; a stamp of 5000 read
                    // at 5030 gives 30. Int subtraction in the default unchecked context stays
                    // correct across TickCount wrap-around. Only property, ramp, time table,
                    // fraction event, command and broadcast elements pass it to
                    // MaxLatencyToDriver.
                    int latency = Environment.TickCount - fifoElement.TickCount;

                    switch (fifoElement.Type)
                    {
                        case FifoElement_Type.Control:
                            {
                                switch ((FifoControl_Command)(fifoElement.Subtype))
                                {
                                    case FifoControl_Command.Startup:
                                        HandleStartup(fifoElement, text);
                                        break;
                                    case FifoControl_Command.Shutdown:
                                        // Returns directly, so fHandler is not raised for Shutdown
                                        // and the termination trace at the end of the method is
                                        // not written.
                                        HandleShutdown();
                                        // the thread terminates itself after the command queue has been shut down
                                        return;
                                    case FifoControl_Command.InitDriver:
                                        HandleInitDriver();
                                        break;
                                    case FifoControl_Command.ExitDriver:
                                        HandleExitDriver();
                                        break;
                                    case FifoControl_Command.Latch:
                                        // For Latch and Sync the Context field is read as an
                                        // instrument ID rather than as a run context key.
                                        HandleLatch((RunContext_InstrumentID)fifoElement.Context);
                                        break;
                                    case FifoControl_Command.Sync:
                                        HandleSync((RunContext_InstrumentID)fifoElement.Context);
                                        break;
                                    default:
                                        // An unknown control subtype is audited at Abort level but
                                        // does not stop the loop; fHandler is still raised for it.
                                        AuditMessage(0, AuditLevel.Abort,
                                            Resources.UnknownControlCommand + " " +
                                            fifoElement.Subtype.ToString(), null);
                                        break;
                                }
                            }
                            break;
                        case FifoElement_Type.GetConfig:
                            HandleConfiguration(fifoElement, text);
                            break;
                        case FifoElement_Type.SendReceive:
                            HandleSendReceive(fifoElement, ref text);
                            break;
                        case FifoElement_Type.DevIntProperty:
                            HandleIntProperty(fifoElement);
                            if (m_connected && (MaxLatencyToDriver != null)) MaxLatencyToDriver.Update(latency);
                            break;
                        case FifoElement_Type.DevDoubleProperty:
                            HandleDoubleProperty(fifoElement);
                            if (m_connected && (MaxLatencyToDriver != null)) MaxLatencyToDriver.Update(latency);
                            break;
                        case FifoElement_Type.DevStringProperty:
                            HandleStringProperty(fifoElement, text);
                            break;
                        case FifoElement_Type.DevTimeRangeProperty:
                            HandleDoubleRamp(fifoElement);
                            if (m_connected && (MaxLatencyToDriver != null)) MaxLatencyToDriver.Update(latency);
                            break;
                        case FifoElement_Type.DevSetTimeTable:
                            HandleSetTimeTable(fifoElement, data);
                            if (m_connected && (MaxLatencyToDriver != null)) MaxLatencyToDriver.Update(latency);
                            break;
                        case FifoElement_Type.DevFractionEvent:
                            HandleFractionEvent(fifoElement);
                            if (m_connected && (MaxLatencyToDriver != null)) MaxLatencyToDriver.Update(latency);
                            break;
                        case FifoElement_Type.DevCommand:
                            HandleCommand(fifoElement, text);
                            if (m_connected && (MaxLatencyToDriver != null)) MaxLatencyToDriver.Update(latency);
                            break;
                        case FifoElement_Type.DevChannelControl:
                            HandleChannelControl(fifoElement);
                            break;
                        case FifoElement_Type.DevGlobalBroadcast:
                            HandleBroadcast(fifoElement);
                            if (m_connected && (MaxLatencyToDriver != null)) MaxLatencyToDriver.Update(latency);
                            break;
                        case FifoElement_Type.PreflightControl:
                            {
                                // Preflight subtypes not listed here are ignored without an audit,
                                // but fHandler is still raised.
                                switch ((PreflightControl)fifoElement.Subtype)
                                {
                                    case PreflightControl.TransferDevData:
                                        ExecTransferPreflightToRun(fifoElement);
                                        break;
                                    case PreflightControl.DeletePreflight:
                                        HandlePreflightDelete(fifoElement);
                                        break;
                                    case PreflightControl.RunContextInit:
                                        HandleRunContextInit(fifoElement, text);
                                        break;
                                    case PreflightControl.RunContextDelete:
                                        HandleRunContextDelete(fifoElement);
                                        break;
                                }
                            }

                            break;
                        case FifoElement_Type.BatchPreflightControl:
                            {
                                // As with PreflightControl, batch subtypes not listed fall through
                                // silently.
                                switch ((BatchPreflightControl)fifoElement.Subtype)
                                {
                                    case BatchPreflightControl.TransferToActiveDev:
                                        ExecTransferBatchPreflightToRun(fifoElement);
                                        break;
                                    case BatchPreflightControl.DeleteBatchPreflight:
                                        ExecBatchPreflightDelete(fifoElement);
                                        break;
                                    case BatchPreflightControl.BatchPreflightUpdate:
                                        ExecBatchPreflightUpdate(fifoElement);
                                        break;
                                    case BatchPreflightControl.TransferMethodReconcilationData:
                                        ExecTransferBatchPreflightRelevantChanges(fifoElement);
                                        break;
                                }
                            }

                            break;
                        case FifoElement_Type.EqualPreflight:
                            HandleEqualPreflight(fifoElement);
                            break;
                        case FifoElement_Type.GenericXmlRequest:
                            HandleGenericXmlRequest(fifoElement, ref text);
                            break;
                        case FifoElement_Type.UseRawFilePath:
                            HandleUseRawFilePath(fifoElement, ref text);
                            break;
                        case FifoElement_Type.DevUpdateMethodStageName:
                            // The two cached stage strings are passed by ref so a half-filled pair
                            // survives until the matching element arrives.
                            HandleMethodStageUpdate(fifoElement, m_RunContexts, text,
                                                    ref m_latestInternalStageUpdate, ref m_latestDisplayStageUpdate);
                            break;
                        case FifoElement_Type.DevSequenceRunId:
                            UpdateSequencePreflightRunID(fifoElement, text);
                            break;
                        default:
                            AuditMessage(0, AuditLevel.Abort,
                                Resources.UnknownFifoElementType + " " +
                                fifoElement.Type.ToString(), null);
                            break;
                    }

                    // Raised on this worker thread after dispatch for each successfully read
                    // element, including those of unknown type, but not for Shutdown, which
                    // returns earlier.
                    if (fHandler != null)
                    {
                        // notify applications about receiving fifo commands
                        FifoElementArgs fifoArgs = new FifoElementArgs(fifoElement);
                        fHandler(fifoArgs);
                    }
                }
            }

            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " has terminated.");
        }

        /// <summary>
        /// Same loop shape as MainThreadFunc, but on the get-config FIFO, and it only serves
        /// GetConfig elements. Everything else is audited at Abort level. The main loop also routes
        /// GetConfig elements to HandleConfiguration, so that handler can run on both threads at
        /// once. Here ConsumerBailed is written to the DDK log as well as the trace.
        /// </summary>
        internal void GetConfigThreadFunc()
        {
            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " started.");

            // Only this one FIFO is awaited; a timeout throws out of the thread function before
            // the loop starts.
            if (!m_getConfigFifo.WaitForConnection(1000))
            {
                LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:GetConfigThread", "Connection to get config fifo timed out.");
                throw new Exception(Resources.NoConnectionError);
            }

            // Baseline for the once-per-second refresh of GetConfigQueueLevel, which uses the same
            // rule as the command queue.
            getConfigFifoLevelReadTime = Environment.TickCount;

            FifoElement fifoElement = null;
            byte[] data = null;
            string text = null;
            SharedFifo_Result res;

            while (m_running)
            {
                // Wait for response from cmDriver
                res = m_getConfigFifo.WaitForData(-1, m_cmDriverHandle);
                if (res != SharedFifo_Result.Success)
                {
                    if (res == SharedFifo_Result.ConsumerBailed)
                    {
                        Trace.WriteLine("GetConfigFifo shutdown (CmDriver terminated).");
                        LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:GetConfigThread", "GetConfigFifo shutdown (CmDriver terminated).");
                        return; // and so terminate the thread
                    }
                    continue; // must be a time-out... try again
                }

                // let's process the fifo element
                if (m_getConfigFifo.Read(ref fifoElement, ref text, ref data) == SharedFifo_Result.Success)
                {
                    // Same publishing rule as the command queue: publish at once on a rise,
                    // otherwise at most once per 1000 ms, and only while connected.
                    int iFifoLevel = m_getConfigFifo.GetTotalInUse();
                    if (m_connected && (GetConfigQueueLevel != null))
                    {
                        if (iFifoLevel > GetConfigQueueLevel.Value || Environment.TickCount - getConfigFifoLevelReadTime > 1000)
                        {
                            GetConfigQueueLevel.Update(iFifoLevel);
                            getConfigFifoLevelReadTime = Environment.TickCount;
                        }
                    }

                    if (fifoElement.Type == FifoElement_Type.GetConfig)
                    {
                        HandleConfiguration(fifoElement, text);
                    }
                    else
                    {
                        AuditMessage(0, AuditLevel.Abort,
                            Resources.UnknownFifoElementType + " " +
                            fifoElement.Type.ToString(), null);
                    }

                    if (fHandler != null)
                    {
                        // notify applications about receiving fifo commands
                        FifoElementArgs fifoArgs = new FifoElementArgs(fifoElement);
                        fHandler(fifoArgs);
                    }
                }
            }

            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " has terminated.");
        }

        /// <summary>
        /// Serves the port requests (listing, allocating, freeing and revoking ports, and execute
        /// calls) from its own FIFO, with the same wait, read and level logic as the other loops.
        /// Each handler receives the element text by reference. A connection timeout throws without
        /// a DDK log entry, and ConsumerBailed is only traced.
        /// </summary>
        internal void PortThreadFunc()
        {
            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " started.");

            if (!m_portFifo.WaitForConnection(1000))
            {
                throw new Exception(Resources.NoConnectionError);
            }

            Trace.WriteLine("CmDDKDrv has connected.");

            portFifoLevelReadTime = Environment.TickCount;

            FifoElement fifoElement = null;
            byte[] data = null;
            string text = null;
            SharedFifo_Result res;

            while (m_running)
            {
                // Wait for response from cmDriver
                res = m_portFifo.WaitForData(-1, m_cmDriverHandle);
                if (res != SharedFifo_Result.Success)
                {
                    if (res == SharedFifo_Result.ConsumerBailed)
                    {
                        Trace.WriteLine("PortFifo shutdown (CmDriver terminated).");
                        return; // and so terminate the thread
                    }
                    continue; // must be a time-out... try again
                }

                // let's process the fifo element
                if (m_portFifo.Read(ref fifoElement, ref text, ref data) == SharedFifo_Result.Success)
                {
                    int iFifoLevel = m_portFifo.GetTotalInUse();
                    if (m_connected && (PortQueueLevel != null))
                    {
                        if (iFifoLevel > PortQueueLevel.Value || Environment.TickCount - portFifoLevelReadTime > 1000)
                        {
                            PortQueueLevel.Update(iFifoLevel);
                            portFifoLevelReadTime = Environment.TickCount;
                        }
                    }

                    // Traces the type of every port element, so each request shows in the trace
                    // output.
                    Trace.WriteLine("PortThreadFunc: " + fifoElement.Type);

                    // Unknown port element types are audited at Abort level, and the loop
                    // continues.
                    switch (fifoElement.Type)
                    {
                        case FifoElement_Type.GetPortNames:
                            HandleGetPortNames(ref text);
                            break;
                        case FifoElement_Type.AllocatePort:
                            HandleAllocatePort(ref text);
                            break;
                        case FifoElement_Type.FreePortByName:
                            HandleFreePortByName(ref text);
                            break;
                        case FifoElement_Type.PortExecuteCall:
                            HandlePortProviderExecuteCall(ref text);
                            break;
                        case FifoElement_Type.PortUserExecuteCall:
                            HandlePortUserExecuteCall(ref text);
                            break;
                        case FifoElement_Type.RevokePortByName:
                            HandlePortUserRevokePortByName(ref text);
                            break;
                        default:
                            AuditMessage(0, AuditLevel.Abort,
                                Resources.UnknownFifoElementType + " " +
                                fifoElement.Type.ToString(), null);
                            break;
                    }

                    if (fHandler != null)
                    {
                        // notify applications about receiving fifo commands
                        FifoElementArgs fifoArgs = new FifoElementArgs(fifoElement);
                        fHandler(fifoArgs);
                    }
                }
            }

            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " has terminated.");
        }


        /// <summary>
        /// Handles only MonitorResponce elements from the async-tasks FIFO. Unlike the other loops,
        /// it wraps each iteration in a try block, so an exception from the FIFO or the handler is
        /// logged and the loop goes on waiting. It keeps no queue level and raises no fHandler.
        /// ConsumerBailed leaves the loop with break instead of return.
        /// </summary>
        internal void AsyncTasksThreadFunc()
        {
            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " started.");

            if (!m_asyncTasksFifo.WaitForConnection(1000))
            {
                throw new Exception(Resources.NoConnectionError);
            }

            Trace.WriteLine("CmDDKDrv has connected to async pipe.");

            FifoElement fifoElement = null;
            byte[] data = null;
            string text = null;

            while (m_running)
            {
                try
                {
                    // A result other than Success or ConsumerBailed goes back to the loop
                    // condition and waits again.
                    SharedFifo_Result res = m_asyncTasksFifo.WaitForData(-1, m_cmDriverHandle);
                    if (res != SharedFifo_Result.Success)
                    {
                        if (res == SharedFifo_Result.ConsumerBailed)
                        {
                            Trace.WriteLine("PortFifo shutdown (CmDriver terminated).");
                            break; // and so terminate the thread
                        }

                        continue; // must be a time-out... we try again
                    }

                    // let's process the fifo element
                    if (m_asyncTasksFifo.Read(ref fifoElement, ref text, ref data) == SharedFifo_Result.Success)
                    {
                        // Any other element type on this FIFO is audited at Abort level and
                        // otherwise dropped.
                        if (fifoElement.Type == FifoElement_Type.MonitorResponce)
                        {
                            HandleMonitorResponse(fifoElement, text);
                        }
                        else
                        {
                            AuditMessage(0, AuditLevel.Abort,
                                Resources.UnknownFifoElementType + " " +
                                fifoElement.Type.ToString(), null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerImpl.LogDDKException("DDK:AsynchronousTasks", ex);
                }
            }
        }

        //
        // Preflight
        //

        private void HandleRunContextInit(FifoElement fifoElement, string text)
        {
            // Creates the RunContextImpl the first time a Context id is initialized, then
            // increments UseCount on every init, so the first init leaves it at 1 and a second
            // init of the same id leaves it at 2. Holding the m_RunContexts lock makes the
            // check-and-add atomic with other code that locks the dictionary. The cast assumes the
            // element arrived as a RunContextInitFE.
            Trace.WriteLine("DDK: PF: HandleRunContextInit(" + fifoElement.Context + "): ");

            lock (m_RunContexts)
            {
                RunContextImpl rc;

                if (!m_RunContexts.ContainsKey(fifoElement.Context))
                {
                    var runContextInitFE = fifoElement as RunContextInitFE;

                    rc = new RunContextImpl(this,
                        fifoElement.Context,
                        (RunContextFlag) runContextInitFE.ContextFlags,
                        (AccessControl) runContextInitFE.UserAccess,
                        runContextInitFE.InstrumentID,
                        (InstrumentMethodTypeID) runContextInitFE.InstrumentMethodType,
                        text);

                    m_RunContexts.Add(fifoElement.Context, rc);

                    Trace.WriteLine("DDK: PF: Added.");
                }
                else
                {
                    rc = m_RunContexts[fifoElement.Context];
                }

                // The lock order is m_RunContexts first, then the run context;
                // HandleMethodStageUpdate takes them in the same order.
                lock (rc)
                {
                    rc.UseCount++;

                    Trace.WriteLine("DDK: PF: UseCount++;");
                }
            }
        }

        /// <summary>
        /// rc stays null when no run context was initialized for the element's Context, and the
        /// property is then set without one. An unknown device or property index makes the whole
        /// element a no-op.
        /// </summary>
        private void HandleDoubleProperty(FifoElement fifoElement)
        {
            RunContextImpl rc = null;
            if (m_RunContexts.ContainsKey(fifoElement.Context))
            {
                rc = m_RunContexts[fifoElement.Context];
            }

            var setDoublePropertyFE = fifoElement as SetDoublePropertyFE;

            IProperty prop = FindProperty(setDoublePropertyFE.DeviceIndex, setDoublePropertyFE.Index);
            if (prop != null)
            {
                var property = prop as Property;
                var retTime = new RetentionTime(setDoublePropertyFE.Retention);
                if (rc != null)
                {
                    // The run context's program time is moved to this element's retention time
                    // before the set, so code reached from Set sees the current time.
                    rc.ProgramTimeInternal = retTime;
                }

                property.Set(rc, setDoublePropertyFE.Value, retTime);
            }
        }

        /// <summary>
        /// Same flow as HandleDoubleProperty, with the integer value of a SetIntPropertyFE.
        /// </summary>
        private void HandleIntProperty(FifoElement fifoElement)
        {
            RunContextImpl rc = null;
            if (m_RunContexts.ContainsKey(fifoElement.Context))
            {
                rc = m_RunContexts[fifoElement.Context];
            }

            var setIntPropertyFE = fifoElement as SetIntPropertyFE;

            IProperty prop = FindProperty(setIntPropertyFE.DeviceIndex, setIntPropertyFE.Index);
            if (prop != null)
            {
                var property = prop as Property;
                var retTime = new RetentionTime(setIntPropertyFE.Retention);
                if (rc != null)
                {
                    rc.ProgramTimeInternal = retTime;
                }

                property.Set(rc, setIntPropertyFE.Value, retTime);
            }
        }

        /// <summary>
        /// Same flow as HandleDoubleProperty; the string value comes from the element's text, not
        /// from the element itself.
        /// </summary>
        private void HandleStringProperty(FifoElement fifoElement, string text)
        {
            RunContextImpl rc = null;
            if (m_RunContexts.ContainsKey(fifoElement.Context))
            {
                rc = m_RunContexts[fifoElement.Context];
            }

            var setStringPropertyFE = fifoElement as SetStringPropertyFE;

            IProperty prop = FindProperty(setStringPropertyFE.DeviceIndex, setStringPropertyFE.Index);
            if (prop != null)
            {
                var property = prop as Property;
                var retTime = new RetentionTime(setStringPropertyFE.Retention);
                if (rc != null)
                {
                    rc.ProgramTimeInternal = retTime;
                }

                property.Set(rc, text, retTime);
            }
        }

        /// <summary>
        /// Collects a method-stage name (UpdateType 0) and a display-stage name (UpdateType 1) into
        /// the two caches and applies them as a pair. Each cache is filled only while empty. For
        /// example, method "A" arrives and is cached; a second method "B" is ignored; display "X"
        /// completes the pair. Then UpdateMethodStages("A", "X") runs on the run context of the
        /// element that completed the pair, and both caches are cleared. Null or empty text never
        /// fills a cache.
        /// </summary>
        private void HandleMethodStageUpdate(FifoElement fifoElement, Dictionary<int, RunContextImpl> rcDir, string text,
                                             ref string latestInternalStageUpdate, ref string latestDisplayStageUpdate)
        {
            // Without a run context dictionary, nothing is cached and nothing is applied.
            if (rcDir == null) return;

            var updateStageNameFE = fifoElement as UpdateStageNameFE;

            if (updateStageNameFE != null)
            {
                if (updateStageNameFE.UpdateType == 0 /* enMethodStage */ && string.IsNullOrEmpty(latestInternalStageUpdate))
                {
                    latestInternalStageUpdate = text;
                }

                if (updateStageNameFE.UpdateType == 1 /* enDisplayStage */ && string.IsNullOrEmpty(latestDisplayStageUpdate))
                {
                    latestDisplayStageUpdate = text;
                }

                if (!string.IsNullOrEmpty(latestInternalStageUpdate) && !string.IsNullOrEmpty(latestDisplayStageUpdate))
                {
                    // trigger a method context update on the respective run context (this will call the relevant device methods)
                    lock (rcDir)
                    {
                        RunContextImpl rc = null;
                        if (rcDir.ContainsKey(fifoElement.Context))
                        {
                            // Nested locks follow the dictionary-then-context order also used by
                            // HandleRunContextInit.
                            rc = rcDir[fifoElement.Context];
                            lock (rc)
                            {
                                rc.UpdateMethodStages(latestInternalStageUpdate, latestDisplayStageUpdate);
                            }
                        }

                        //NOTE: to avoid incoherent data being set to method context we need to clear up the cached strings
                        latestInternalStageUpdate = string.Empty;
                        // Both caches are cleared even when no run context matched, so the next
                        // pair always starts from scratch.
                        latestDisplayStageUpdate = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the command by device and command index and executes it with the element's
        /// retention time. parameterString is passed through unchanged. rc is null when the Context
        /// has no initialized run context, and an unknown command leaves the element without
        /// effect.
        /// </summary>
        private void HandleCommand(FifoElement fifoElement, string parameterString)
        {
            RunContextImpl rc = null;
            if (m_RunContexts.ContainsKey(fifoElement.Context))
            {
                rc = m_RunContexts[fifoElement.Context];
            }

            var execCommandFE = fifoElement as ExecCommandFE;

            ICommand cmd = FindCommand(execCommandFE.DeviceIndex, execCommandFE.Index);
            if (cmd != null)
            {
                var command = cmd as Command;
                var retTime = new RetentionTime(execCommandFE.Retention);
                if (rc != null)
                {
                    rc.ProgramTimeInternal = retTime;
                }

                command.Exec(rc, retTime, parameterString);
            }
        }

        /// <summary>
        /// The ramp starts at the element's retention time and lasts Duration, both converted to
        /// RetentionTime; the start and end values come straight from the element. As with the
        /// other setters, the run context's program time is moved to the start time first.
        /// </summary>
        private void HandleDoubleRamp(FifoElement fifoElement)
        {
            RunContextImpl rc = null;
            if (m_RunContexts.ContainsKey(fifoElement.Context))
            {
                rc = m_RunContexts[fifoElement.Context];
            }

            var setDoubleRampFE = fifoElement as SetDoubleRampFE;

            IProperty prop = FindProperty(setDoubleRampFE.DeviceIndex, setDoubleRampFE.Index);
            if (prop != null)
            {
                var property = prop as Property;
                var retTime = new RetentionTime(setDoubleRampFE.Retention);
                if (rc != null)
                {
                    rc.ProgramTimeInternal = retTime;
                }
                property.SetDoubleRamp(rc,
                    retTime,                                        // StartTime
                    new RetentionTime(setDoubleRampFE.Duration),    // Duration
                    setDoubleRampFE.StartValue,                     // StartValue
                    setDoubleRampFE.EndValue);                      // EndValue
            }
        }

        // 
        // Global Broadcast
        // 
        void HandleBroadcast(FifoElement fifoElement)
        {
            // Here the element's Context holds an instrument ID. When the device index resolves,
            // DeviceIndex 0 alone is logged, so each broadcast is logged once. The device receives
            // arguments carrying either the run context or the instrument ID. The diagnostics part
            // always receives the broadcast, even when no device was found, and it takes the
            // broadcast value from Subtype rather than from broadcastFE.Broadcast.
            var broadcastFE = fifoElement as BroadcastFE;

            RunContext_InstrumentID curInstrumentID = (RunContext_InstrumentID)fifoElement.Context;

            var device = FindDevice(fifoElement.DeviceIndex);
            if (device != null)
            {
                // filter based on device index, only log standard driver. We log on standard driver since we might have different instruments from and to.
                if (fifoElement.DeviceIndex == 0)
                {
                    LoggerImpl.LogDDKMessage(LogLevel.StartStop, "DDK:Broadcast",
                        String.Format("Broadcast:{0}, RT={1}",
                            Enum.GetName(typeof(Broadcast),
                                broadcastFE.Broadcast),
                            fifoElement.Retention));
                }
                BroadcastEventArgs args;
                // A negative RunContextID means no run context. Otherwise the id must be present
                // in the dictionary with a non-null entry; if not, the instrument ID is used
                // instead.
                if (broadcastFE.RunContextID >= 0 && m_RunContexts != null && m_RunContexts.ContainsKey(broadcastFE.RunContextID) && m_RunContexts[broadcastFE.RunContextID] != null)
                {
                    args = new BroadcastEventArgs((Broadcast)broadcastFE.Broadcast, m_RunContexts[broadcastFE.RunContextID]);
                }
                else
                {
                    //get the instrument id reliability from the broadcast
                    args = new BroadcastEventArgs((Broadcast)broadcastFE.Broadcast, curInstrumentID);
                }

                device.HandleBroadcast(args);
            }

            // Send it to the Diagnostics implementation for inter-device communication
            m_Diagnostics.HandleBroadcast(curInstrumentID, (Broadcast)fifoElement.Subtype);
        }

        /// <summary>
        /// Builds a TimeTable from the element and its raw data bytes for the addressed device and
        /// hands it over together with the run context, which may be null. Unlike the property
        /// setters, this handler leaves the run context's program time unchanged. An unknown device
        /// index drops the element.
        /// </summary>
        void HandleSetTimeTable(FifoElement fifoElement, byte[] data)
        {
            RunContextImpl rc = null;
            if (m_RunContexts.ContainsKey(fifoElement.Context))
            {
                rc = m_RunContexts[fifoElement.Context];
            }

            Device dev = FindDevice(fifoElement.DeviceIndex);
            if (dev != null)
            {
                ITimeTable timeTable = new TimeTable(dev, fifoElement, data);

                var args = new SetTimeTableEventArgs(dev, rc, timeTable);
                dev.HandleSetTimeTable(args);
            }
        }

        #endregion
    }
}
