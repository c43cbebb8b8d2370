/*
 * Runs the driver side of a shared-memory FIFO protocol with a separate driver host process: it
 * answers startup, shutdown, init, configuration, send/receive and generic XML requests, and it
 * spreads run-time events (sync, latch, fraction collection, channel control) to the devices.
 * Replies go back through the reply, command, get-configuration and preflight FIFOs, and each
 * reply's Subtype and value fields tell the host which request is being answered and how it ended.
 * The driver status moves from Ready to Initialized when init succeeds, to Ready again on exit,
 * and to one of the failure values on error. Other handlers, such as HandleSendAutoConfiguration,
 * check that status before they act. PreflightThreadFunc runs its own loop over the preflight FIFO
 * until m_running is cleared or a Startup element with subtype 2 arrives, and it keeps run
 * contexts in m_Preflights. Code that uses run contexts always locks the dictionary first and then
 * the single RunContextImpl.
 */
namespace Mivotor.Torrerix.DDK.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Timers;
    using System.Xml;
    using Mivotor.Torrerix.DDK.AutoConfiguration;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.PhysicalUnits;
    using Properties;
    using System.Diagnostics;
    using System.Text;
    using System.Threading;
    using Win32API;
    using System.Linq;
    using System.Collections;
    using DriverStatus = Mivotor.Torrerix.DDK.DriverStatus;
    using LogLevel = Mivotor.Torrerix.DDK.LogLevel;
    using InstrumentID = Mivotor.Torrerix.DDK.InstrumentID;

    // Implements CmDDK namespace for driver programming.
    public partial class DDK : IDDK
    {
        /// <summary>
        /// Routes a fraction-collection event to the FractionCollection device at the element's
        /// DeviceIndex. An unknown index, or a device of another kind, is ignored and gets no
        /// reply.
        /// </summary>
        private void HandleFractionEvent(FifoElement fifoElement)
        {
            FractionEventFE fractionCollectionEvent = fifoElement as FractionEventFE;
            FractionCollection fc = FindDevice(fractionCollectionEvent.DeviceIndex) as FractionCollection;
            if (fc != null)
            {
                // IsFracEnd and FlushOn arrive as integers, and only the value 1 counts as true.
                // Subtypes 1 to 3 use these args, while subtype 0 builds its own args from the
                // tube number alone.
                Symbols.FractionCollectionEventArgs fracArgs = new FractionCollectionEventArgs(fractionCollectionEvent.TubeNumber, fractionCollectionEvent.IsFracEnd == 1,
                    fractionCollectionEvent.FlushOn == 1);
                switch (fractionCollectionEvent.Subtype)
                {
                    case 0: //Get Next Pos String
                        // Subtype 0 is a request, so the device's position string goes back to the
                        // host on the command FIFO as text.
                        string posString = fc.HandleOnGetCurrentTubeNumberAsPositionString(new FractionCollectionEventArgs(fractionCollectionEvent.TubeNumber));
                        FractionEventFE reply = new FractionEventFE();
                        reply.Subtype = 0;
                        // The size is (length + 1) * 2. For example, "A12" gives (3 + 1) * 2 = 8.
                        reply.DataSize = (posString.Length + 1) * 2;
                        m_commandFifo.Write(reply, posString);
                    break;
                    case 1: //Start
                        fc.HandleStartCollect(fracArgs);
                        break;
                    case 2: //Switch
                        fc.HandleSwitchTube(fracArgs);
                        break;
                    case 3: //End
                        fc.HandleEndCollect(fracArgs);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Sends a sync event for the given run context and instrument to every device, in the
        /// order of the Devices collection.
        /// </summary>
        private void HandleSync(Symbols.RunContext_InstrumentID id)
        {
            Symbols.RuntimeEventArgs eventArgs = new RuntimeEventArgs(id);
            foreach (Device device in Devices)
            {
                device.HandleSync(eventArgs);
            }
        }

        /// <summary>
        /// Sends a latch event to every device, in the same way as HandleSync.
        /// </summary>
        private void HandleLatch(Symbols.RunContext_InstrumentID id)
        {
            Symbols.RuntimeEventArgs eventArgs = new RuntimeEventArgs(id);
            foreach (Device device in Devices)
            {
                device.HandleLatch(eventArgs);
            }
        }

        /// <summary>
        /// Passes a preflight-to-run transfer to the device named by DeviceIndex, using the
        /// preflight run context that has the element's Context key.
        /// </summary>
        private void ExecTransferPreflightToRun(FifoElement fifoElement)
        {
            Trace.WriteLine("DDK: PF: ExecTransferPreflightToRun(" + fifoElement.Context + ")");
            // The locks are taken in this order: first the dictionary, then the run context.
            // HandlePreflightBegin and HandlePreflightBlob use the same order.
            lock (m_Preflights)
            {
                if (CheckPfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.ExecTransferPreflightToRun"))
                {
                    RunContextImpl rc = m_Preflights[fifoElement.Context];
                    lock (rc)
                    {
                        Device pico = FindDevice(fifoElement.DeviceIndex);
                        if (pico != null)
                        {
                            // Only device index 0 logs the retention, so each transfer is logged
                            // once and not once per device.
                            if (fifoElement.DeviceIndex == 0)
                            {
                                LoggerImpl.LogDDKMessage(LogLevel.Info, "DDK:Preflight", string.Format("ExecTransferPreflightToRun, RT={0}", fifoElement.Retention), false);
                            }
                            Symbols.PreflightEventArgs eventArgs = new PreflightEventArgs(rc);
                            pico.HandleTransferPreflightToRun(eventArgs);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Lowers the reference count of a run context in m_RunContexts and drops the context when
        /// the count reaches zero. An unknown context is only audited.
        /// </summary>
        private void HandleRunContextDelete(FifoElement fifoElement)
        {
            System.Diagnostics.Trace.WriteLine("DDK: PF: HandleRunContextDelete(" + fifoElement.Context + ") ");
            lock (m_RunContexts)
            {
                if (CheckRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.HandleRunContextDelete"))
                {
                    RunContextImpl rc = m_RunContexts[fifoElement.Context];
                    lock (rc)
                    {
                        // For example, a context shared by two users has UseCount 2. The first
                        // delete leaves 1 and keeps the entry, and the second delete leaves 0 and
                        // removes it.
                        rc.UseCount--;
                        System.Diagnostics.Trace.WriteLine("DDK: PF: rc.UseCount--;");
                        if (rc.UseCount == 0)
                        {
                            m_RunContexts.Remove(fifoElement.Context);
                            System.Diagnostics.Trace.WriteLine("DDK: PF: Remove.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether m_RunContexts holds the element's Context. The caller must hold the lock
        /// on m_RunContexts.
        /// </summary>
        private bool CheckRunContext(FifoElement fifoElement, string callingMethod)
        {
            bool result = m_RunContexts.ContainsKey(fifoElement.Context);
            if (!result)
            {
                // The warning text is the name of the calling method, then the unknown-run-context
                // resource text, then the context number. This lets the log show which handler
                // received the stale context.
                StringBuilder message = new StringBuilder(callingMethod);
                message.Append(Resources.UnknownRunContext + " ");
                message.Append(fifoElement.Context.ToString());
                AuditMessage(fifoElement.DeviceIndex, AuditLevel.Warning, message.ToString(), null);
            }

            return result;
        }

        /// <summary>
        /// Hands a data-finished control element to the channel at DeviceIndex. It looks for an
        /// ordinary channel first and for a spectral channel only if none is found. If neither
        /// exists, the element is dropped.
        /// </summary>
        private void HandleChannelControl(FifoElement fifoElement)
        {
            Symbols.IChannel channel = FindChannel(fifoElement.DeviceIndex);
            if (channel != null)
            {
                (channel as Channel).InternalOnDataFinished(fifoElement);
            }
            else
            {
                Symbols.ISpectralChannel channel3d = Find3DChannel(fifoElement.DeviceIndex);
                if (channel3d != null)
                {
                    (channel3d as SpectralChannel).InternalOnDataFinished(fifoElement);
                }
            }
        }

        /// <summary>
        /// Handles the host's startup request. It records the host's process id and opens a handle
        /// to that process, starts a one-shot watchdog timer, reads the host's file version, and
        /// replies on the reply FIFO according to the current driver status.
        /// </summary>
        private void HandleStartup(FifoElement fifoElement, string ddkHostDriver)
        {
            // The host event handle from the earlier connection phase is no longer needed, so it
            // is closed and marked invalid.
            Win32API.Win32.CloseHandle(m_ddkHostEvent);
            m_ddkHostEvent = Win32API.Win32.InvalidHandleValue;

            // The memory mapped file and the event name contains the process id of the CmDriver.exe in the name.
            // Store now the process id.
            m_cmDriverPID = (uint)fifoElement.DeviceIndex;

            // Open the driver process to get the driver process handle informed when the driver is terminated.
            m_cmDriverHandle = Win32API.Win32.OpenProcess(0x00100000u, false, m_cmDriverPID);

            // Now start the driver timer to see the driver respond.
            m_cmDriverTimer.AutoReset = false;
            // The stopwatch reading becomes the starting point for the watchdog handler
            // OnCmDriverTimedEvent.
            m_RecentCmDriverTimerEventEnd = m_cmDriverTimerStopWatch.ElapsedMilliseconds;
            m_cmDriverTimer.Elapsed += OnCmDriverTimedEvent;
            m_cmDriverTimer.Enabled = true;  // Start now the timer and so the checking of the driver process life.

            // Retrieve driver version from server program.
            m_ServerVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(ddkHostDriver);

            // On failure the reply is a Startup element with subtype 1 and value 0. On success the
            // value is this process's id. Any other status only writes a trace line and sends no
            // reply.
            if (DriverStatus == DriverStatus.NotReady)   // driver Init has failed
            {
                ReportError("Driver_Load_Error", null);
                FifoElement reply = new FifoElement(FifoElement_Type.Startup, 1, 0);
                lock (ReplyFiFo) { ReplyFifoWrite(reply); }
            }
            else if (DriverStatus == DriverStatus.Ready)
            {
                FifoElement reply = new FifoElement(FifoElement_Type.Startup, 1, (int)Win32.GetCurrentProcessId());
                lock (ReplyFiFo) { ReplyFifoWrite(reply); }

                string message = Properties.Resources.Driver_Version;
                AuditMessage(AuditLevel.Information, string.Format(message, DriverAssemblyName, DriverTitle,
                                                              DriverVersion, DriverDescription, DriverCopyright));
            }
            else
                System.Diagnostics.Trace.WriteLine("HandleStartup: Wrong DriverStatus: " + DriverStatus + ", " + DriverStatus.Initialized + " expected!");
        }

        /// <summary>
        /// Tears down the connection. It disconnects, exits the driver, tells the host and the
        /// audit side that shutdown has finished, deletes all FIFOs, and then releases the handle
        /// to the host process.
        /// </summary>
        private void HandleShutdown()
        {
            // m_InShutdown is never reset here, so any later call returns at once.
            if (m_InShutdown) return;   // Guard against re-entrancy
            m_InShutdown = true;

            LoggerImpl.LogDDKMessage(LogLevel.Debug, "DDK:Driver", "ExitDriver", true);

            DoDisconnect();

            HandleExitDriver();

            // A Startup element with subtype 2 marks shutdown. It is written to the reply and
            // audit FIFOs before they are deleted, and PreflightThreadFunc treats the same element
            // as its signal to stop.
            FifoElement reply = new FifoElement(FifoElement_Type.Startup, 2, 0);
            m_ReplyFifo.Write(reply);
            m_auditFifo.Write(reply);
            m_auditFifo.Delete();
            m_commandFifo.Delete();
            m_getConfigFifo.Delete();
            m_ReplyFifo.Delete();
            m_PreflightFifo.Delete();
            m_portFifo.Delete();
            m_asyncTasksFifo.Delete();
            // Clearing m_running also ends the PreflightThreadFunc loop within about one wait
            // timeout, even if no element arrives.
            m_running = false;
            m_driverStatus = DriverStatus.NotReady;

            // Inform driver wrapper for shutdown.
            if (exitHandler != null)
            {
                EventArgs eventargs = new EventArgs();
                exitHandler(eventargs);
            }
            Win32.CloseHandle(m_cmDriverHandle);
            m_cmDriverHandle = IntPtr.Zero;
            m_cmDriverPID = 0;
        }

        /// <summary>
        /// Initializes the driver, but only while the status is Ready. On success the order is:
        /// driver Init, status Initialized, auto-configuration sent, Submit, and then InitialUpdate
        /// on each device.
        /// </summary>
        private void HandleInitDriver()
        {
            LoggerImpl.LogDDKMessage(LogLevel.Debug, "DDK:Driver", "InitDriver", true);

            if (DriverStatus == DriverStatus.Ready)
            {
                try
                {
                    m_driver.Init(this);
                    // The status must be Initialized before HandleSendAutoConfiguration runs,
                    // because that method does nothing below Initialized.
                    m_driverStatus = DriverStatus.Initialized;

                    // With throwException set to true, an auto-configuration failure reaches the
                    // catch below and sets the status to Failed.
                    HandleSendAutoConfiguration(true);

                    Submit();
                    foreach (Device device in Devices)
                    {
                        device.InitialUpdate();
                    }

                    // The driver starts out disconnected, and the connected property is sent as 0
                    // so the host sees the same state.
                    m_connected = false;
                    m_propConnected.Update(0);
                }
                catch (System.Exception exception)
                {
                    Trace.Write(exception.Message);
                    Trace.Write(exception.Source);
                    Trace.Write(exception.StackTrace);

                    // The status is set to Failed before the error is reported on the reply FIFO,
                    // so later requests see the failed state.
                    m_driverStatus = DriverStatus.Failed;
                    ThrowError(ReplyFiFo, "Driver_Init_Error", exception, AuditLevel.Error);
                }
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("HandleInitDriver: Wrong DriverStatus: " + DriverStatus + ", " + DriverStatus.Initialized + " expected!");
                ThrowError(ReplyFiFo, "Driver_Load_Error", null, AuditLevel.Error);
            }
        }

        /// <summary>
        /// Sends each auto-configuration unit of the driver to the reply FIFO. It does this only
        /// when the status is at least Initialized and the driver implements IAutoConfiguration, so
        /// drivers without it send nothing.
        /// </summary>
        private void HandleSendAutoConfiguration(bool throwException)
        {
            if (m_driverStatus >= DriverStatus.Initialized)
            {
                IAutoConfiguration ia = m_driver as IAutoConfiguration;
                if (ia != null)
                {
                    try
                    {
                        IList<IAutoConfigurationUnit> units = ia.AutoConfigurationUnits;

                        foreach (IAutoConfigurationUnit unit in units)
                        {
                            // Only the unit equal to the list's final element is flagged as last.
                            // An empty list sends no unit at all.
                            bool lastUnit = unit == units.Last();
                            AutoConfigurationUnitFE autoConfigurationUnitFE = new AutoConfigurationUnitFE((int)unit.InstrumentID, lastUnit, m_autoconfigurationInitialized);

                            WriteToReplyFifo(autoConfigurationUnitFE, autoConfigurationUnitFE.TextPart(unit.ModuleID, unit.AutoConfigurationID, m_driverID), -1);
                        }

                        // Once the units have been sent with the initialized flag, the
                        // OnInitialized handler is removed, so AutoConfiguration_OnInitialized
                        // will not fire again for this driver.
                        if (m_autoconfigurationInitialized)
                        {
                            ia.OnInitialized -= AutoConfiguration_OnInitialized;
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:AutoConfiguration", "Failed to send auto-configuration unit to RTK:", false);
                        LoggerImpl.LogDDKException("DDK:AutoConfiguration", exception);

                        // When called with false, a failure is only logged and the caller carries
                        // on.
                        if (throwException)
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// Calls the driver's Exit only if the driver exists and was initialized. Otherwise the
        /// status is still set back to Ready. A failing Exit leaves ExitFailed and is reported but
        /// not rethrown.
        /// </summary>
        private void HandleExitDriver()
        {
            try
            {
                if (m_driver != null && m_driverStatus >= DriverStatus.Initialized)
                {
                    m_driver.Exit();
                }
                m_driverStatus = DriverStatus.Ready;
            }
            catch (System.Exception exception)
            {
                m_driverStatus = DriverStatus.ExitFailed;
                ReportError("Driver_Exit_Error", exception);
            }
        }

        /// <summary>
        /// Dispatches configuration commands by subtype. Get replies on m_getConfigFifo, while Set
        /// and InstrumentConfiguration reply on m_commandFifo. SetInstrumentName sends no reply and
        /// raises an instrument-name-changed event instead.
        /// </summary>
        private void HandleConfiguration(FifoElement fifoElement, string text)
        {
            FifoConfiguration_Command configurationSubType = (FifoConfiguration_Command)fifoElement.Subtype;
            switch (configurationSubType)
            {
                case FifoConfiguration_Command.GetConfiguration:
                    try
                    {
                        // A null configuration is sent as an empty string, so the host always gets
                        // a text part.
                        string config = this.m_driver.Configuration ?? String.Empty;

                        lock (m_getConfigFifo)
                        {
                            FifoElement getConfigElem = FifoElement.CreateConfiguration(config);
                            m_getConfigFifo.Write(getConfigElem, config);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        m_driverStatus = DriverStatus.GetConfigurationFailed;
                        ReportError("Driver_Get_Configuration_Error", exception);
                        // On failure the get-configuration FIFO still gets an element, with the
                        // SetConfiguration subtype and value 0, so the host is not left waiting.
                        FifoElement configurationError = new FifoElement(FifoElement_Type.Configuration, (int)FifoConfiguration_Command.SetConfiguration, 0);
                        m_getConfigFifo.Write(configurationError);
                    }
                    break;
                case FifoConfiguration_Command.SetConfiguration:
                    {
                        string configuration = text;
                        try
                        {
                            m_driver.Configuration = configuration;
                            // Parsing runs after the driver has accepted the configuration. A
                            // malformed XML string throws and ends in the catch with
                            // SetConfigurationFailed.
                            RetrieveInstrumentMapInformation(configuration);

                            IPortProvidingDriver portProvider = m_driver as IPortProvidingDriver;
                            if (portProvider != null)
                            {
                                // Ports are set up only after the configuration is in place, and
                                // only for drivers that provide ports.
                                portProvider.InitPorts(this);
                            }

                            // Send a message back to driver host that configuration is done.
                            FifoElement reply = new FifoElement(FifoElement_Type.Configuration, (int)FifoConfiguration_Command.SetConfiguration, 1);
                            // A value of 1 in the reply tells the host that the configuration was
                            // applied.
                            m_commandFifo.Write(reply);
                        }
                        catch (System.Exception exception)
                        {
                            m_driverStatus = DriverStatus.SetConfigurationFailed;
                            ThrowError(m_commandFifo, "Driver_Set_Configuration_Error", exception, AuditLevel.Error);
                        }
                    }
                    break;
                case FifoConfiguration_Command.InstrumentConfiguration:
                    {
                        string configuration = text;
                        try
                        {
                            // Only the instrument map and the names are refreshed here. The
                            // driver's own Configuration is left unchanged.
                            RetrieveInstrumentMapInformation(configuration);

                            // Send a message back to driver host that configuration is done.
                            FifoElement reply = new FifoElement(FifoElement_Type.Configuration, (int)FifoConfiguration_Command.InstrumentConfiguration, 1);
                            m_commandFifo.Write(reply);
                        }
                        catch (System.Exception exception)
                        {
                            m_driverStatus = DriverStatus.SetConfigurationFailed;
                            ThrowError(m_commandFifo, "Driver_Set_Configuration_Error", exception, AuditLevel.Error);
                        }
                    }
                    break;
                case FifoConfiguration_Command.SetInstrumentName:
                    // Retention carries the zero-based instrument index, not a time.
                    int instrumentID = fifoElement.Retention;
                    // convert instrument index into instrument ID
                    InstrumentID instrumentType = InstrumentID.Instrument1;
                    // The indexes 0 to 15 map to Instrument1 to Instrument16. For example, index 2
                    // gives Instrument3. Any other index keeps the default Instrument1 for the
                    // event.
                    switch (instrumentID)
                    {
                        case 0:
                            instrumentType = InstrumentID.Instrument1;
                            break;
                        case 1:
                            instrumentType = InstrumentID.Instrument2;
                            break;
                        case 2:
                            instrumentType = InstrumentID.Instrument3;
                            break;
                        case 3:
                            instrumentType = InstrumentID.Instrument4;
                            break;
                        case 4:
                            instrumentType = InstrumentID.Instrument5;
                            break;
                        case 5:
                            instrumentType = InstrumentID.Instrument6;
                            break;
                        case 6:
                            instrumentType = InstrumentID.Instrument7;
                            break;
                        case 7:
                            instrumentType = InstrumentID.Instrument8;
                            break;
                        case 8:
                            instrumentType = InstrumentID.Instrument9;
                            break;
                        case 9:
                            instrumentType = InstrumentID.Instrument10;
                            break;
                        case 10:
                            instrumentType = InstrumentID.Instrument11;
                            break;
                        case 11:
                            instrumentType = InstrumentID.Instrument12;
                            break;
                        case 12:
                            instrumentType = InstrumentID.Instrument13;
                            break;
                        case 13:
                            instrumentType = InstrumentID.Instrument14;
                            break;
                        case 14:
                            instrumentType = InstrumentID.Instrument15;
                            break;
                        case 15:
                            instrumentType = InstrumentID.Instrument16;
                            break;
                    }
                    // The name is stored under the raw index, and then listeners are told about
                    // the change.
                    m_instrumentNames[instrumentID] = text;

                    InstrumentNameChangedArgs args = new InstrumentNameChangedArgs(instrumentType, text);
                    OnInstrumentNameChangedInternal(args);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Parses the driver configuration XML into m_instrumentMap and m_instrumentNames. Both are
        /// reset first, so values from an earlier configuration never survive.
        /// </summary>
        internal void RetrieveInstrumentMapInformation(String driverConfiguration)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws on malformed text, and the exception goes to the caller.
            xmlDoc.LoadXml(driverConfiguration);

            // Set instrument names to string.Empty
            m_instrumentMap = null;
            for (int i = 0; i < m_instrumentNames.Length; i++)
                m_instrumentNames[i] = string.Empty;

            // Without a Configuration/Driver node, the map stays null and every name stays empty.
            XmlNode driverModalityNode = xmlDoc.SelectSingleNode("Configuration/Driver");
            if(driverModalityNode != null)
            {
                XmlNode timeBaseNode = driverModalityNode.Attributes.GetNamedItem(SZ_TIMEBASE);
                if (timeBaseNode != null)
                {
                    try
                    {
                        // A missing or non-numeric time-base attribute leaves the map null.
                        m_instrumentMap = Convert.ToInt64(timeBaseNode.InnerText);
                    }
                    catch
                    {
                        // Failed to find/convert an instrument map. Do nothing.
                    }
                }

                #region Set instrument names
                // Now try to find instrument labels. Name is <timebaseNameN> where N is the instrument index
                for (int i = 0; i < m_instrumentNames.Length; i++)
                {
                    // The attribute names are built as "timebaseName0", "timebaseName1" and so on,
                    // with invariant-culture digits so the current culture does not change the
                    // name.
                    XmlNode instrumentNameNode = driverModalityNode.Attributes.GetNamedItem("timebaseName" + i.ToString(CultureInfo.InvariantCulture));
                    if (instrumentNameNode != null)
                    {
                        try
                        {
                            m_instrumentNames[i] = instrumentNameNode.InnerText;
                        }
                        catch
                        {
                            // Failed to find a instrument names/convert it to string. Do nothing.
                        }
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Passes a text request to a driver that implements IDriverSendReceive and writes the
        /// answer to the command FIFO. A driver without this interface gets a reply with value 1
        /// and no text.
        /// </summary>
        private void HandleSendReceive(FifoElement fifoElement, ref string text)
        {
            IDriverSendReceive idsr = m_driver as IDriverSendReceive;

            if (idsr == null)
            {
                FifoElement result = new FifoElement(FifoElement_Type.SendReceive, fifoElement.Subtype, 1);
                m_commandFifo.Write(result);
            }
            else
            {
                try
                {
                    string answer;
                    idsr.OnSendReceive(this, text, out answer);

                    // Value 0 marks a handled request that carries an answer. A null answer is
                    // sent as an empty string.
                    FifoElement result = new FifoElement(FifoElement_Type.SendReceive, fifoElement.Subtype, 0);

                    if (answer == null)
                        answer = "";
                    result.DataSize = (answer.Length + 1) * 2;

                    // Any write result other than OK is turned into an exception, so the failure
                    // is reported through ThrowError like a driver error.
                    SharedFifo_Result writeResult = m_commandFifo.Write(result, answer);
                    if (writeResult != SharedFifo_Result.OK)
                        throw new Exception(writeResult.ToString());
                }
                catch (System.Exception exception)
                {
                    ThrowError(m_commandFifo, "HandleSendReceive", exception, AuditLevel.Error);
                }
            }
        }

        /// <summary>
        /// Generic xml request from Chromeleon to instrument.
        /// </summary>
        private void HandleGenericXmlRequest(FifoElement fifoElement, ref string text)
        {
            // Note that here a reply with value 0 means the driver does not implement the
            // interface. This is the reverse of HandleSendReceive, where 1 means not supported.
            IDriverGenericXmlRequest idgxr = m_driver as IDriverGenericXmlRequest;

            if (idgxr == null)
            {
                FifoElement result = new FifoElement(FifoElement_Type.GenericXmlRequest, fifoElement.Subtype, 0);
                m_commandFifo.Write(result);
                return;
            }
            
            try
            {
                string xmlResponse;

                idgxr.OnGenericXmlRequest(this, text, out xmlResponse);

                if (xmlResponse == null) xmlResponse = "";
                
                // The package count is worked out before splitting. It drives the packet-type
                // choice and the progress numbers in the log messages.
                int packages = NoOfPackagesForPipe(xmlResponse);
                // used for the debug message - same for local packages.
                var packagesExpected = packages;

                // Packet types: 1 means a single package, 2 the first of several, 3 a middle
                // package and 4 the last. For example, three chunks are sent as 2, then 3 while
                // packages is 2, then 4 while packages is 1.
                bool singlePackage = packages == 1;
                bool firstPackage = true;

                foreach (var answer in SplitLargeResponseForPipe(xmlResponse))
                {
                    // Non-chunked, single package is always 1
                    int packetType = 1;

                    if (!singlePackage)
                    {
                        if (firstPackage)
                        {
                            // First of a sequence of two or more
                            firstPackage = false;
                            packetType = 2;
                        }
                        else
                        {
                            // Consecutive, but not last
                            packetType = packages > 1 ? 3 : 4;
                        }
                    }
                    FifoElement result = new FifoElement(FifoElement_Type.GenericXmlRequest, fifoElement.Subtype, packetType);
                    result.DataSize = (answer.Length + 1) * 2;
                    // Every chunk carries the full response length in Context, so the receiver
                    // knows the total size from the first chunk onward.
                    result.Context = xmlResponse.Length; // This is the total size of the messages for all chunks

                    // Keep trying to write the package. On busy instrument (lamp change) this could lead to lockup
                    // if this call breaks.
                    int tries = 1; 
                    int sleepDelay = 0;
                    const int maxLoop = 10;
                    // Only BufferOverflow is retried. Any other result counts as written. Each
                    // retry waits 25 ms longer than the one before, for at most 10 attempts: 25 +
                    // 50 + ... + 225 = 1125 ms of sleep before the OverflowException.
                    while (m_commandFifo.Write(result, answer) == SharedFifo_Result.BufferOverflow)
                    {
                        ++tries;
                        sleepDelay += 25;
                        if (tries > maxLoop)
                        {
                            LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:GenericRequest", string.Format("Failed to write package {0:d} of {1:d}, Packet Type {2:d}, length {3:d}, total {4:d}",
                                (packagesExpected - packages), packagesExpected, packetType, answer.Length, xmlResponse.Length), false);
                            throw new OverflowException(Resources.CommandFifoReplyError);
                        }
                        Thread.Sleep(sleepDelay);
                    }

                    // Next chunk or end of chunks
                    --packages;

                    // A chunk that needed more than five attempts (at least five overflows) gets a
                    // warning even though it was written.
                    if (tries > 5)
                    {
                        // Just keep this message for a while to see what happens under busy instrument 
                        LoggerImpl.LogDDKMessage(LogLevel.Warn, "DDK:GenericRequest", string.Format("Written {0:d} of {1:d}, Packet Type {2:d}, length {3:d}, Tries {4:d} of {5:d}",
                            (packagesExpected-packages), packagesExpected, packetType, answer.Length, tries, maxLoop), false);
                    }
                }
            }
            catch (System.Exception exception)
            {
                LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:GenericRequest", string.Format("Exception during writing: {0:s}\n{1:s}", exception.Message, exception.StackTrace), false);
                // Write failures are reported at warning level, not error level as in
                // HandleSendReceive.
                ThrowError(m_commandFifo, "HandleGenericXmlRequest", exception, AuditLevel.Warning);
            }
        }

        /// <summary>
        /// Splits a response into the chunks that are sent through the pipe.
        /// </summary>
        private IEnumerable<string> SplitLargeResponseForPipe(string input)
        {
            // An empty input yields exactly one empty chunk, and the loop below then yields
            // nothing more. This matches NoOfPackagesForPipe, which returns 1.
            if (input.Length == 0)
                yield return input;
            // Every chunk except the last is DEFAULT_CHUNK_SIZE characters long. The last one
            // holds the rest.
            for (var i = 0; i < input.Length; i += DEFAULT_CHUNK_SIZE)
                yield return input.Substring(i, Math.Min(DEFAULT_CHUNK_SIZE, input.Length - i));
        }

        private int NoOfPackagesForPipe(string input)
        {
            // An empty response counts as one package, and SplitLargeResponseForPipe yields
            // one empty chunk for it.
            if (string.IsNullOrEmpty(input))
                return 1;
            // This is ceiling division. For example, with a chunk size of 1000, a 2500-character
            // response gives 1 + 2499 / 1000 = 3, and a 2000-character response gives 1 + 1999 /
            // 1000 = 2.
            return 1 + (input.Length - 1) / DEFAULT_CHUNK_SIZE;
        }

        /// <summary>
        /// Passes a raw-file path to the device at DeviceIndex. An unknown index is ignored.
        /// </summary>
        private void HandleUseRawFilePath(FifoElement fifoElement, ref string text)
        {
            Device msDevice = FindDevice(fifoElement.DeviceIndex);
            if (msDevice != null)
            {
                msDevice.UseMSRawFilePath(text);
            }
        }

        /// <summary>
        /// Body of the preflight thread. It waits up to one second for the host to connect, and
        /// throws if the host does not. It then reads and dispatches preflight FIFO elements until
        /// m_running is false, the connection breaks, or a shutdown element arrives.
        /// </summary>
        internal void PreflightThreadFunc()
        {
            // These three buffers are passed by ref on each read and reused across iterations. A
            // handler only sees the parts that the current element carries.
            FifoElement fifoElement = null;
            String text = null;
            Byte[] data = null;

            Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " started.");

            if (!m_PreflightFifo.WaitForConnection(1000))
            {
                throw new System.Exception(Resources.NoConnectionError);
            }
            Trace.WriteLine("CmDDKDrv has connected.");

            while (m_running)
            {
                // The host process handle is passed with the one-second wait, so the wait can end
                // with ConnectionBroken. A timeout or any other wait result simply loops again and
                // checks m_running.
                SharedFifo_Result result = m_PreflightFifo.WaitForData(1000, m_cmDriverHandle);

                if (result == SharedFifo_Result.DataAvailable)
                {
                    result = m_PreflightFifo.Read(ref fifoElement, ref text, ref data);
                }
                else if (result == SharedFifo_Result.Timeout)
                {
                    continue;
                }
                else if (result == SharedFifo_Result.ConnectionBroken)
                {
                    System.Diagnostics.Trace.WriteLine("PreflightFifo shutdown (CmDriver terminated).");
                    return;
                }
                else
                {
                    continue;
                }

                if (result == SharedFifo_Result.OK)
                {
                    switch (fifoElement.Type)
                    {
                        case FifoElement_Type.BpfControl:
                            HandleBpfControl(fifoElement, text);
                            break;
                        case FifoElement_Type.PfControl:
                            HandlePfControl(fifoElement, text);
                            break;
                        case FifoElement_Type.PfSetIntProperty:
                            HandlePfSetIntProperty(fifoElement);
                            break;
                        case FifoElement_Type.PfSetDoubleProperty:
                            HandlePfSetDoubleProperty(fifoElement);
                            break;
                        case FifoElement_Type.PfSetStringProperty:
                            HandlePfSetStringProperty(fifoElement, text);
                            break;
                        case FifoElement_Type.PfDoubleRamp:
                            HandlePfDoubleRamp(fifoElement);
                            break;
                        case FifoElement_Type.PfSetTimeTable:
                            HandlePfSetTimeTable(fifoElement, data);
                            break;
                        case FifoElement_Type.PfCommand:
                            HandlePfCommand(fifoElement, text);
                            break;
                        case FifoElement_Type.Startup:
                            // Subtype 2 is the shutdown marker that HandleShutdown writes. Other
                            // Startup subtypes are ignored here.
                            if (fifoElement.Subtype == 2)
                            {
                                System.Diagnostics.Trace.WriteLine("PreflightFifo shutdown.");

                                return;
                            }
                            break;
                        case FifoElement_Type.Broadcast:
                            HandlePreflightBroadcast(fifoElement);
                            break;
                        case FifoElement_Type.Blob:
                            HandlePreflightBlob(fifoElement);
                            break;
                        case FifoElement_Type.EqualPreflight:
                            HandlePreflightEqualPreflight(fifoElement);
                            break;
                        case FifoElement_Type.PortProvider:
                            HandlePreflightPortProvider(fifoElement, text);
                            break;
                        case FifoElement_Type.MethodStageUpdate:
                            HandleMethodStageUpdate(fifoElement, m_Preflights, text, ref m_latestPreflightInternalStageUpdate, ref m_latestPreflightDisplayStageUpdate);
                            break;
                        default:
                            // Element types this thread does not handle are written back
                            // unchanged, so the host still gets an answer.
                            m_PreflightFifo.Write(fifoElement);
                            break;
                    }
                }
                else
                {
                    // A failed read is only traced, and the loop goes on with the next element.
                    System.Diagnostics.Trace.WriteLine(string.Format("Failed to read preflight fifo element : {0:s}", result.ToString()));
                }
            }
            System.Diagnostics.Trace.WriteLine("Thread " + Thread.CurrentThread.Name + " has terminated.");
        }

        /// <summary>
        /// Dispatches preflight control subtypes. Begin, End, Latch and Sync are handled first and
        /// then written back to the preflight FIFO as the reply. Delete and Check are not written
        /// back here. Unknown subtypes are written back unchanged.
        /// </summary>
        private void HandlePfControl(FifoElement fifoElement, string text)
        {
            switch ((PreflightControl)fifoElement.Subtype)
            {
                case PreflightControl.Begin:
                    HandlePreflightBegin(fifoElement, text);
                    m_PreflightFifo.Write(fifoElement);
                    break;
                case PreflightControl.End:
                    HandlePreflightEnd(fifoElement);
                    m_PreflightFifo.Write(fifoElement);
                    break;
                case PreflightControl.Latch:
                    HandlePreflightLatch(fifoElement);
                    m_PreflightFifo.Write(fifoElement);
                    break;
                case PreflightControl.Sync:
                    HandlePreflightSync(fifoElement);
                    m_PreflightFifo.Write(fifoElement);
                    break;
                case PreflightControl.Delete:
                    HandlePreflightDelete(fifoElement);
                    break;
                case PreflightControl.Check:
                    break;
                default:
                    m_PreflightFifo.Write(fifoElement);
                    break;
            }
        }

        /// <summary>
        /// Opens or reuses the preflight run context for the element's Context, updates its program
        /// time and use count, and then tells the device at DeviceIndex.
        /// </summary>
        private void HandlePreflightBegin(FifoElement fifoElement, string text)
        {
            Trace.WriteLine("DDK: PF: HandlePreflightBegin(" + fifoElement.Context + "): ");
            lock (m_Preflights)
            {
                RunContextImpl rc;

                // The first Begin for a context must be a RunContextInitFE, because the new
                // context takes its flags, access, instrument and method type from it. Later
                // Begins reuse the stored context and ignore those fields.
                if (!m_Preflights.ContainsKey(fifoElement.Context))
                {
                    RunContextInitFE rfe = fifoElement as RunContextInitFE;
                    rc = new RunContextImpl(this, fifoElement.Context, (RunContextFlag)rfe.ContextFlags, (AccessControl)rfe.UserAccess, rfe.InstrumentID, (Symbols.InstrumentMethodTypeID)rfe.InstrumentMethodType, text);
                    m_Preflights.Add(fifoElement.Context, rc);
                    Trace.WriteLine("DDK: PF: Added.");
                }
                else
                {
                    rc = m_Preflights[fifoElement.Context];
                }
                
                lock (rc)
                {
                    // Retention holds the current program time for this preflight step.
                    rc.ProgramTimeInternal = new RetentionTime(fifoElement.Retention);
                    // Each Begin adds one use, so a context that is shared by several devices or
                    // steps counts every one of them.
                    rc.UseCount++;
                    Trace.WriteLine("DDK: PF: rc.UseCount++, Value is now " + rc.UseCount);
                    Device pico = FindDevice(fifoElement.DeviceIndex);
                    if (pico != null)
                    {
                        // As in ExecTransferPreflightToRun, only device index 0 logs the
                        // run-context flags, so each preflight is logged once.
                        if (fifoElement.DeviceIndex == 0)
                        {
                            LoggerImpl.LogDDKMessage(LogLevel.Info, "DDK:Preflight", string.Format("PreflightBegin: IsSemanticCheck = {0}, ", rc.IsSemanticCheck) +
                                string.Format("IsReadyCheck = {0}, IsPreExecCheck = {1}, IsManual = {2}, IsSample = {3}, ", rc.IsReadyCheck, rc.IsPreExecCheck,
                                rc.IsManual, rc.IsSample)+
                                string.Format("IsEmergency = {0}, IsPowerFailure = {1}", rc.IsEmergency, rc.IsPowerFailure), false);
                        }
                        Symbols.PreflightEventArgs eventArgs = new PreflightEventArgs(rc);
                        pico.HandlePreflightBegin(eventArgs);
                    }
                }
            }
        }
      
        /// <summary>
        /// Adds a blob to a preflight run context and notifies every device. Blobs for an unknown
        /// context are dropped without an audit message, unlike in CheckRunContext.
        /// </summary>
        private void HandlePreflightBlob(FifoElement fifoElement)
        {
            Trace.WriteLine("DDK: PF: HandlePreflightBlob(" + fifoElement.Context + "): ");
            lock (m_Preflights)
            {
                if (!m_Preflights.ContainsKey(fifoElement.Context))
                {
                    return;
                }

                RunContextImpl rc = m_Preflights[fifoElement.Context];
                lock (rc)
                {
                    BlobFE blobFe = fifoElement as BlobFE;
                    //store blob in runcontext
                    if (rc.BlobData == null)
                        rc.BlobData = new ArrayList();

                    //check for duplicates
                    bool found = false;
                    // A blob whose key is already stored is neither added again nor sent to the
                    // devices. The scan goes through every entry.
                    foreach (BlobFE item in rc.BlobData)
                    {
                        if (blobFe.Key() == item.Key())
                            found = true;
                    }
                    if (!found)
                    {
                        rc.BlobData.Add(blobFe);

                        Trace.WriteLine(string.Format("DDK: PF: Blob {0} added.", blobFe.Key()));

                        PreflightEventArgs eventArgs = new PreflightEventArgs(rc);
                        // Each device is notified once per new blob, with the whole run context,
                        // so a device finds the blob in BlobData.
                        foreach (Device device in Devices)
                        {
                            device.HandlePreflightBlobAdded(eventArgs);
                        }
                    }
                }
            }
        }
    }
}
