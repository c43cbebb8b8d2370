/*
 * Handles queued batch-preflight, preflight-equality and port requests for a driver host and
 * replies through the FIFOs. Batch preflights live in m_BatchPreflights and are reference-counted:
 * updates change an entry, and deletes count it down and drop it at zero. Port requests arrive as
 * XML text. They are matched to provider or user port tables kept per driver, through
 * FindProvidedPort or FindUsedPort. Most handlers answer with one reply element, with or without a
 * string payload. Callers must take m_BatchPreflights before an individual BatchPreflight, and
 * m_Preflights around run-context lookups.
 */
namespace Mivotor.Torrerix.DDK.Implementation {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Xml;

    using Mivotor.Torrerix.DDK.Implementation.Properties;
    using Mivotor.Torrerix.IPCTools;
    using Mivotor.Torrerix.IPCTools.Implementation;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.Symbols.Implementation;

    using IPProxy = Mivotor.Torrerix.IPCTools.IPProxy;
    using IPServices = Mivotor.Torrerix.IPCTools.IPServices;

    public partial class DDK : IDDK {

        #region Private Methods

        /// <summary>
        /// Releases one use of the batch preflight named by the element's Context. The entry is
        /// removed only when its UseCount drops to zero. For example, with two users, the first
        /// delete leaves UseCount 1 and the entry stays. The second delete reaches 0, disposes the
        /// CustomData and removes the entry. An unknown context only produces the warning from
        /// CheckBpfRunContext.
        /// </summary>
        private void ExecBatchPreflightDelete(FifoElement fifoElement) {
            // The outer lock on the dictionary is taken before the inner lock on the entry, the
            // same order as the update methods below. Keep that order so two threads cannot each
            // hold one lock while waiting for the other.
            lock (m_BatchPreflights) {
                BatchPreflight batchPreflight;
                if (CheckBpfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.ExecBatchPreflightDelete")) {
                    batchPreflight = m_BatchPreflights[fifoElement.Context];
                    Trace.WriteLine("DDK: BPF: ExecBatchPreflightDelete(" + fifoElement.Context + "): ");
                    lock (batchPreflight) {
                        batchPreflight.UseCount--;
                        Trace.WriteLine("DDK: BPF: UseCount--;");
                        if (batchPreflight.UseCount == 0) {
                            // This was the last Update process, so this BatchPreflight may be removed now
                            if (batchPreflight.CustomData != null) {
                                try {
                                    IDisposable disposable = batchPreflight.CustomData as IDisposable;
                                    if (disposable != null) {
                                        disposable.Dispose();
                                    }
                                }
                                catch (Exception ex) {
                                    Trace.WriteLine("DDK: BPF: Remove: Exception in ExecBatchPreflightDelete thrown by driver: " + ex.Message);
                                    Trace.WriteLine("DDK: BPF: Call Stack: " + ex.StackTrace);
                                }
                            }
                            m_BatchPreflights.Remove(fifoElement.Context);
                            Trace.WriteLine("DDK: BPF: Remove.");
                        }
                    }
                }
                // Traced whether or not the context was found, so the log shows how many batch
                // preflights remain after every delete request.
                Trace.WriteLine("DDK: BPF: m_BatchPreflights.Count = " + m_BatchPreflights.Count);
            }
        }

        /// <summary>
        /// Passes a batch-preflight update element to the matching BatchPreflight under both locks.
        /// An unknown context is reported and the update is dropped.
        /// </summary>
        private void ExecBatchPreflightUpdate(FifoElement fifoElement) {
            lock (m_BatchPreflights) {
                if (CheckBpfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.ExecBatchPreflightUpdate")) {
                    BatchPreflight batchPreflight = m_BatchPreflights[fifoElement.Context];
                    Trace.WriteLine("DDK: BPF: ExecBatchPreflightUpdate(" + fifoElement.Context + "): ");
                    lock (batchPreflight) {
                        // The as-cast gives null if the element is not a BatchPreflightUpdateFE,
                        // and that null is passed on to Update as it is.
                        batchPreflight.Update(fifoElement as BatchPreflightUpdateFE);
                    }
                }
            }
        }

        /// <summary>
        /// Hands a new run ID to the batch preflight named by the element's Context through the
        /// UpdateRunIDFE overload of Update. It follows the same lookup and lock order as the other
        /// batch-preflight methods.
        /// </summary>
        private void UpdateSequencePreflightRunID(FifoElement fifoElement, string newID) {
            lock (m_BatchPreflights) {
                if (CheckBpfRunContext(fifoElement, "Mivotor.Chromeleon.DDK.Implementation.DDK.UpdateInjectionRunID")) {
                    BatchPreflight batchPreflight = m_BatchPreflights[fifoElement.Context];
                    Trace.WriteLine("DDK: Update Run ID for ne sample start (" + fifoElement.Context + "): " + newID);
                    lock (batchPreflight) {
                        batchPreflight.Update(fifoElement as UpdateRunIDFE, newID);
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether the element's Context is a known batch preflight. On a miss it raises a
        /// warning audit whose text is the caller's name, the resource message and the context, and
        /// it returns false so callers skip the entry lookup. Every caller here already holds the
        /// m_BatchPreflights lock around this check.
        /// </summary>
        private bool CheckBpfRunContext(FifoElement fifoElement, string callingMethod) {
            bool result = m_BatchPreflights.ContainsKey(fifoElement.Context);
            if (!result) {
                StringBuilder sb = new StringBuilder(callingMethod);
                sb.Append(Resources.UnknownBatchPreflightContext + " ");
                sb.Append(fifoElement.Context.ToString());
                AuditMessage(fifoElement.DeviceIndex, AuditLevel.Warning, sb.ToString(), null);
            }
            return result;
        }

        /// <summary>
        /// Runs the equality check and returns the same element, with its DataSize changed, on the
        /// preflight FIFO.
        /// </summary>
        private void HandlePreflightEqualPreflight(FifoElement fifoElement) {
            ExecEqualPreflight(fifoElement);
            m_PreflightFifo.Write(fifoElement);
        }

        /// <summary>
        /// Same equality check as above, but the element goes back on the general reply FIFO.
        /// </summary>
        private void HandleEqualPreflight(FifoElement fifoElement) {
            ExecEqualPreflight(fifoElement);
            m_ReplyFifo.Write(fifoElement);
        }

        /// <summary>
        /// Compares two preflight run contexts stored in m_Preflights. The element's TickCount is
        /// the key of the earlier context and its Context is the key of the current one. Only a
        /// GCDualDevice performs the comparison. Its answer is written into DataSize: 1 for
        /// success, 0 for failure. If either key is missing, either context is null, or the device
        /// is another type, DataSize is left as it arrived.
        /// </summary>
        private void ExecEqualPreflight(FifoElement fifoElement) {
            lock (m_Preflights) {
                if (m_Preflights.ContainsKey(fifoElement.TickCount) &&
                    m_Preflights.ContainsKey(fifoElement.Context)) {
                    IRunContext last = m_Preflights[fifoElement.TickCount];
                    IRunContext current = m_Preflights[fifoElement.Context];
                    IDevice device = FindDevice(fifoElement.DeviceIndex);

                    if ((last != null && current != null) && (device is GCDualDevice)) {
                        GCDualDevice gcDualDevice = device as GCDualDevice;
                        bool success = gcDualDevice.StartProgramEqualityRequest(last, current);
                        fifoElement.DataSize = success ? 1 : 0;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a preflight parameter to a provided ADC port from an ExecuteCall XML request.
        /// The request carries PortIdentifier, PortType, PfIndex, Time, Parameter and Value. The
        /// reply goes on the preflight FIFO. A driver that provides no ports gets an error reply at
        /// once.
        /// </summary>
        private void HandlePreflightPortProvider(FifoElement fifoElement, string text) {
            IPortProvidingDriver portProvidingDriver = m_driver as IPortProvidingDriver;
            if (portProvidingDriver == null) {
                FifoElement fifoElementError = new FifoElement(FifoElement_Type.PortProviderExecuteCallReply, 0, FifoElement_Error.Other);
                m_PreflightFifo.Write(fifoElementError);
                return;
            }
            try {
                XmlDocument document = new XmlDocument();
                document.LoadXml(text);
                string portName = document.SelectSingleNode("/ExecuteCall/PortIdentifier").InnerText;
                string portType = document.SelectSingleNode("/ExecuteCall/PortType").InnerText;
                string result = null;
                // The port is looked up by both name and type. A missing port is audited as an
                // error and leaves result null, which produces the error reply further down.
                IPort_Provider port = FindProvidedPort(portProvidingDriver, portName, portType);
                if (port == null) {
                    string message = string.Format(Resources.PortNotAvailableInDriver, m_name, portName);
                    AuditMessage(AuditLevel.Error, message);
                }
                else {
                    // PfIndex and Time are parsed with the invariant culture, so they must be
                    // plain integers. Non-numeric text throws and ends in the catch block.
                    int index = int.Parse(document.SelectSingleNode("/ExecuteCall/PfIndex").InnerText, CultureInfo.InvariantCulture);
                    int timeValue = int.Parse(document.SelectSingleNode("/ExecuteCall/Time").InnerText, CultureInfo.InvariantCulture);
                    // The run context is looked up with FindPfContext, and the preflight call is
                    // made, while m_Preflights is held. This keeps the lookup and the call
                    // consistent with other code that changes that table.
                    lock (m_Preflights) {
                        IRunContext runContext = FindPfContext(index);
                        if (portType == "adcPort") {
                            AdcPort_Provider adcPort = port as AdcPort_Provider;
                            string parameter = document.SelectSingleNode("/ExecuteCall/Parameter").InnerText;
                            switch (parameter) {
                                // Only the exact text On switches acquisition on. Any other Value,
                                // including an empty one, passes false. The Time value is wrapped
                                // in a RetentionTime at the point where acquisition changes.
                                case "Acquisition":
                                    XmlNode node = document.SelectSingleNode("/ExecuteCall/Value");
                                    adcPort.PreflightAcquisition(runContext, new RetentionTime(timeValue), node.InnerText == "On");
                                    result = "OK";
                                    break;
                                // The rate is parsed with the invariant culture, so a value such
                                // as 2.5 must use a dot.
                                case "DataCollectionRate":
                                    XmlNode valueNode = document.SelectSingleNode("/ExecuteCall/Value");
                                    adcPort.PreflightSetDataCollectionRate(runContext, new RetentionTime(timeValue), Double.Parse(valueNode.InnerText, CultureInfo.InvariantCulture));
                                    result = "OK";
                                    break;
                            }
                        }
                    }
                }
                // A null result means the port was missing, the type was not adcPort, or the
                // Parameter was not recognised. All of these get the same error reply.
                if (result == null) {
                    FifoElement fifoElementError = new FifoElement(FifoElement_Type.PortProviderExecuteCallReply, 0, FifoElement_Error.Other);
                    m_PreflightFifo.Write(fifoElementError);
                }
                else {
                    FifoElement replyElement = new FifoElement(FifoElement_Type.PortProviderExecuteCallReply, 0, FifoElement_Error.NoError);
                    // The payload size is the text length plus one character, times two bytes per
                    // character. For example, OK gives (2 + 1) * 2 = 6.
                    replyElement.DataSize = (result.Length + 1) * 2;
                    m_PreflightFifo.Write(replyElement, result);
                }
            }
            catch (Exception exception) {
                ThrowError(m_portFifo, "HandlePreflightPortProvider", exception, AuditLevel.Error);
            }
        }

        /// <summary>
        /// Lists the names of every port of one type that the driver provides. The type comes in as
        /// text: adcPort, inputPort, relayPort, genericPort, pumpStrokePort or pumpFlowPort. The
        /// reply goes on the port FIFO as a newline-separated string.
        /// </summary>
        private void HandleGetPortNames(ref string text) {
            IPortProvidingDriver portProvidingDriver = m_driver as IPortProvidingDriver;
            if (portProvidingDriver == null) {
                FifoElement fifoElement = new FifoElement(FifoElement_Type.GetPortNames_Reply, 0, FifoElement_Error.Other);
                m_portFifo.Write(fifoElement);
                return;
            }
            try {
                string names;
                List<string> allPortNames = new List<string>();
                // Any other type string matches no case. It leaves the list empty, which gives the
                // error reply below.
                switch (text) {
                    case "adcPort":
                        if (adcPorts_Provider.ContainsKey(portProvidingDriver)) {
                            foreach (KeyValuePair<string, AdcPort_Provider> port in adcPorts_Provider[portProvidingDriver]) {
                                allPortNames.Add(port.Key);
                            }
                        }
                        break;
                    case "inputPort":
                        if (inputPorts_Provider.ContainsKey(portProvidingDriver)) {
                            foreach (KeyValuePair<string, InputPort_Provider> port in inputPorts_Provider[portProvidingDriver]) {
                                allPortNames.Add(port.Key);
                            }
                        }
                        break;
                    case "relayPort":
                        if (relayPorts_Provider.ContainsKey(portProvidingDriver)) {
                            foreach (KeyValuePair<string, RelayPort_Provider> port in relayPorts_Provider[portProvidingDriver]) {
                                allPortNames.Add(port.Key);
                            }
                        }
                        break;
                    case "genericPort":
                        if (genericPorts_Provider.ContainsKey(portProvidingDriver)) {
                            // Unlike the first three tables, the generic and pump tables are also
                            // checked for a null dictionary stored under the driver key.
                            var genericPorts = genericPorts_Provider[portProvidingDriver];
                            if (genericPorts != null) {
                                foreach (var port in genericPorts) {
                                    allPortNames.Add(port.Key);
                                }
                            }
                        }
                        break;
                    case "pumpStrokePort":
                        if (pumpStrokePorts_Provider.ContainsKey(portProvidingDriver)) {
                            var pumpStrokePorts = pumpStrokePorts_Provider[portProvidingDriver];
                            if (pumpStrokePorts != null) {
                                foreach (var port in pumpStrokePorts) {
                                    allPortNames.Add(port.Key);
                                }
                            }
                        }
                        break;
                    case "pumpFlowPort":
                        if (pumpFlowPorts_Provider.ContainsKey(portProvidingDriver)) {
                            var pumpFlowPorts = pumpFlowPorts_Provider[portProvidingDriver];
                            if (pumpFlowPorts != null) {
                                foreach (var port in pumpFlowPorts) {
                                    allPortNames.Add(port.Key);
                                }
                            }
                        }
                        break;
                }

                StringBuilder allPortNamesStringBuilder = new StringBuilder();
                // AppendLine puts Environment.NewLine after each name, including the last. Two ADC
                // ports A and B give "A\r\nB\r\n" on Windows: six characters, so DataSize is (6 +
                // 1) * 2 = 14.
                foreach (string name in allPortNames) {
                    allPortNamesStringBuilder.AppendLine(name);
                }
                names = allPortNamesStringBuilder.ToString();
                // An empty string means no ports of that type were found. The caller then gets an
                // error reply with no payload, not an empty list.
                if (names.Length > 0) {
                    FifoElement fifoElement = new FifoElement(FifoElement_Type.GetPortNames_Reply, 0, FifoElement_Error.NoError);
                    fifoElement.DataSize = (names.Length + 1) * 2;
                    m_portFifo.Write(fifoElement, names);
                }
                else {
                    FifoElement fifoElement = new FifoElement(FifoElement_Type.GetPortNames_Reply, 0, FifoElement_Error.Other);
                    m_portFifo.Write(fifoElement);
                }
            }
            catch (Exception exception) {
                ThrowError(m_portFifo, "HandleGetPortNames", exception, AuditLevel.Error);
            }
        }

        /// <summary>
        /// Records that another driver has taken one of this driver's ports. The AllocatePort XML
        /// carries PortIdentifier as driver\port, the PortType, and the allocating driver in
        /// ByDriver. The reply echoes the driver\port identifier on success.
        /// </summary>
        private void HandleAllocatePort(ref string text) {
            IPortProvidingDriver portProvidingDriver = m_driver as IPortProvidingDriver;
            if (portProvidingDriver == null) {
                FifoElement fifoElement = new FifoElement(FifoElement_Type.AllocatePort_Reply, 0, FifoElement_Error.Other);
                m_portFifo.Write(fifoElement);
                return;
            }
            try {
                XmlDocument document = new XmlDocument();
                document.LoadXml(text);
                XmlNode node = document.SelectSingleNode("/AllocatePort/PortIdentifier");
                // The identifier is split on the backslash. Drv\Adc1 gives driverName Drv and
                // portName Adc1. An identifier with no backslash throws when index 1 is read, and
                // the catch block reports it.
                string portName = node.InnerText.Split(new char[] { '\\' })[1];
                string driverName = node.InnerText.Split(new char[] { '\\' })[0];
                string type = document.SelectSingleNode("/AllocatePort/PortType").InnerText;
                string allocatorDriverName = document.SelectSingleNode("/AllocatePort/ByDriver").InnerText;

                IPort_Provider port = FindProvidedPort(portProvidingDriver, portName, type);
                if (port != null) {
                    string message = string.Format("CmDDKHost: Port {0} of driver {1} is allocated by driver {2}", portName, driverName, allocatorDriverName);
                    AuditMessage(unchecked((AuditLevel)(-64)), message);
                    // The allocator's name is appended and the list is assigned back through the
                    // property setter, so the provider sees the change. The name is not checked
                    // against the list, so allocating twice lists the same driver twice.
                    List<string> allocatedBy = port.AllocatedBy;
                    allocatedBy.Add(allocatorDriverName);
                    port.AllocatedBy = allocatedBy;
                    var fifoElement = new FifoElement(FifoElement_Type.AllocatePort_Reply, 0, FifoElement_Error.NoError);
                    var reply = driverName + "\\" + portName;
                    // The reply text is the same driver\port string the request carried, rebuilt
                    // from the split parts.
                    fifoElement.DataSize = (reply.Length + 1) * 2;
                    m_portFifo.Write(fifoElement, reply);
                }
                else {
                    // An unknown port gets an error reply with no payload.
                    FifoElement fifoElement = new FifoElement(FifoElement_Type.AllocatePort_Reply, 0, FifoElement_Error.Other);
                    m_portFifo.Write(fifoElement);
                }
            }
            catch (Exception exception) {
                ThrowError(m_portFifo, "HandleAllocatePort", exception, AuditLevel.Error);
            }
        }

        /// <summary>
        /// Frees a provided port by clearing its list of allocating drivers, and always answers ok
        /// when no exception is thrown. The port is looked up with an empty type, so every provider
        /// table is searched and the first port with that name is freed.
        /// </summary>
        private void HandleFreePortByName(ref string portName) {
            IPortProvidingDriver portProvidingDriver = m_driver as IPortProvidingDriver;
            if (portProvidingDriver == null) {
                FifoElement fifoElement = new FifoElement(FifoElement_Type.FreePortByName_Reply, 0, FifoElement_Error.Other);
                m_portFifo.Write(fifoElement);
                return;
            }
            try {
                string reply = "ok";
                IPort_Provider port = FindProvidedPort(portProvidingDriver, portName, string.Empty);
                if (port != null) {
                    List<string> allocatedBy = port.AllocatedBy;
                    string message = string.Empty;
                    if (allocatedBy != null) {
                        // The list is locked while it is read for the audit text and cleared. Only
                        // the first allocator is named in the message, even if several are listed.
                        lock (allocatedBy) {
                            try {
                                if (allocatedBy.Count > 0) {
                                    message = string.Format("CmDDKHost: Port {0} of driver {1} freed (was allocated by driver {2})", ((IPort)port).PortName, ((IPort)port).DriverName, allocatedBy[0]);
                                }
                                else {
                                    message = string.Format("CmDDKHost: Port {0} of driver {1} freed (was allocated by (no driver))", ((IPort)port).PortName, ((IPort)port).DriverName);
                                }
                                allocatedBy.Clear();
                            }
                            catch {
                                // catch exception to prevent deadlock
                            }
                        }
                    }
                    // If AllocatedBy was null, the message is still the empty string and an empty
                    // audit is raised.
                    AuditMessage(unchecked((AuditLevel)(-64)), message);
                    port.AllocatedBy = allocatedBy;
                }
                // The ok reply is also sent when no port matched, so the caller cannot tell a
                // freed port from an unknown one.
                FifoElement fifoElement = new FifoElement(FifoElement_Type.FreePortByName_Reply, 0, FifoElement_Error.NoError);
                if (reply == null) {
                    reply = "";
                }
                fifoElement.DataSize = (reply.Length + 1) * 2;
                m_portFifo.Write(fifoElement, reply);
            }
            catch (Exception exception) {
                ThrowError(m_commandFifo, "HandleFreePortByName", exception, AuditLevel.Error);
            }
        }

        /// <summary>
        /// Runs a live function on a provided port from an ExecuteCall XML request, chosen by
        /// PortType and FunctionName. Each branch sets result to one of three things: a plain reply
        /// such as ok, an ExecuteCall XML document, or the NoReply marker.
        /// </summary>
        private void HandlePortProviderExecuteCall(ref string text) {
            IPortProvidingDriver portProvidingDriver = m_driver as IPortProvidingDriver;
            if (portProvidingDriver == null) {
                FifoElement fifoElement = new FifoElement(FifoElement_Type.PortProviderExecuteCallReply, 0, FifoElement_Error.Other);
                m_portFifo.Write(fifoElement);
                return;
            }
            try {
                XmlDocument document = new XmlDocument();
                document.LoadXml(text);
                string portName = document.SelectSingleNode("/ExecuteCall/PortIdentifier").InnerText;
                string portType = document.SelectSingleNode("/ExecuteCall/PortType").InnerText;
                // result stays null when the port, the type or the function is not recognised.
                // That produces an error reply at the end.
                string result = null;
                IPort_Provider port = FindProvidedPort(portProvidingDriver, portName, portType);
                if (port == null) {
                    string message = string.Format(Resources.PortNotAvailableInDriver, m_name, portName);
                    AuditMessage(AuditLevel.Error, message);
                }
                else {
                    string function = document.SelectSingleNode("/ExecuteCall/FunctionName").InnerText;
                    switch (portType) {
                        case "adcPort":
                            AdcPort_Provider adcPort = port as AdcPort_Provider;
                            switch (function) {
                                // Switching acquisition on or off returns NoReply, so the caller
                                // gets no answer at all for these two functions.
                                case "AcqOn":
                                    adcPort.AcquisitionOn();
                                    result = "NoReply";
                                    break;
                                case "AcqOff":
                                    adcPort.AcquisitionOff();
                                    result = "NoReply";
                                    break;
                                case "SetDataCollectionRate":
                                    // The rate is read from the InnerXml of Parameter with the
                                    // invariant culture. Markup inside the element would make the
                                    // parse throw.
                                    double rate = Double.Parse(document.SelectSingleNode("/ExecuteCall/Parameter").InnerXml, CultureInfo.InvariantCulture);
                                    adcPort.SetDataCollectionRate(rate);
                                    result = "ok";
                                    break;
                                case "GetSupportedDataCollectionRates":
                                    // The rates are joined with commas in invariant format. Rates
                                    // 1, 2.5 and 5 give
                                    // <ExecuteCall><Result>1,2.5,5</Result></ExecuteCall>. A null
                                    // or empty rate array gives an empty Result element.
                                    result = "<ExecuteCall><Result>";
                                    if (adcPort.DataRates != null && (adcPort.DataRates.Length != 0)) {
                                        result += adcPort.DataRates[0].ToString(CultureInfo.InvariantCulture);
                                        for (int i = 1; i < adcPort.DataRates.Length; i++) {
                                            result += string.Format(",{0}", adcPort.DataRates[i].ToString(CultureInfo.InvariantCulture));
                                        }
                                    }
                                    result += "</Result></ExecuteCall>";
                                    break;
                            }
                            break;
                        case "relayPort":
                            IRelayPort_Provider relayPort = port as IRelayPort_Provider;
                            switch (function) {
                                case "SetStatus":
                                    // Zero turns the relay off and any other integer turns it on.
                                    // The parse uses the current culture, unlike the other numeric
                                    // parses here.
                                    int state = int.Parse(document.SelectSingleNode("/ExecuteCall/Parameter").InnerXml);
                                    relayPort.SetStatus(state == 0 ? false : true);
                                    result = "ok";
                                    break;
                            }
                            break;
                        case "genericPort":
                            IGenericPort_Provider genericPort = port as IGenericPort_Provider;
                            switch (function) {
                                case "PortCall":
                                    string str = document.SelectSingleNode("/ExecuteCall/Parameter").InnerXml;
                                    // The generic port's own return value becomes the reply. If
                                    // PortCall returns null, the error reply is sent.
                                    result = genericPort.PortCall(str);
                                    break;
                            }
                            break;
                        case "pumpStrokePort":
                            IPumpStrokePort_Provider pumpPort = port as IPumpStrokePort_Provider;
                            switch (function) {
                                case "StartSyncCycle":
                                    pumpPort.StartSyncCycle();
                                    result = "ok";
                                    break;
                                case "IsReady":
                                    int errcode;
                                    string errMessage;
                                    // The readiness flag becomes 1 or 0. The error code and
                                    // message are placed in an Exception element next to the
                                    // Result.
                                    bool retVal = pumpPort.IsReady(out errcode, out errMessage);
                                    result = string.Format("<ExecuteCall><Result>{0}</Result><Exception><Code>{1}</Code><Message>{2}</Message></Exception></ExecuteCall>", retVal ? 1 : 0, errcode, errMessage);
                                    break;
                                case "IsSyncing":

                                    if (pumpPort.IsSyncing()) {
                                        result = "<ExecuteCall><Result>1</Result></ExecuteCall>";
                                    }
                                    else {
                                        result = "<ExecuteCall><Result>0</Result></ExecuteCall>";
                                    }
                                    break;
                                case "IsVirtualMode":
                                    if (pumpPort.IsVirtualMode()) {
                                        result = "<ExecuteCall><Result>1</Result></ExecuteCall>";
                                    }
                                    else {
                                        result = "<ExecuteCall><Result>0</Result></ExecuteCall>";
                                    }
                                    break;
                                case "GetPumpDeviceName":
                                    // The pump device name is sent as plain text, not wrapped in
                                    // ExecuteCall XML, unlike the flag queries.
                                    result = pumpPort.GetPumpDeviceName();
                                    break;
                            }
                            break;
                        case "pumpFlowPort":
                            IPumpFlowPort_Provider port_Provider = port as IPumpFlowPort_Provider;
                            switch (function) {
                                case "GetFlowRate":
                                    float flow = port_Provider.GetFlowRate();
                                    // The flow rate is formatted with the current culture, so the
                                    // decimal separator depends on the host settings.
                                    result = string.Format("<ExecuteCall><Result>{0}</Result></ExecuteCall>", flow.ToString());
                                    break;
                                case "GetTypeCount":
                                    // Parameter holds the integer value of a
                                    // PumpFlowPort_AllocatorTypeEN member. It is cast straight to
                                    // the enum without a range check.
                                    PumpFlowPort_AllocatorTypeEN type = (PumpFlowPort_AllocatorTypeEN)int.Parse(document.SelectSingleNode("/ExecuteCall/Parameter").InnerText, CultureInfo.InvariantCulture);
                                    int count = port_Provider.GetTypeCount(type);
                                    result = string.Format("<ExecuteCall><Result>{0}</Result></ExecuteCall>", count.ToString());
                                    break;
                                case "IsCapillaryPumpType":
                                    if (port_Provider.IsCapillaryPumpType()) {
                                        result = "<ExecuteCall><Result>1</Result></ExecuteCall>";
                                    }
                                    else {
                                        result = "<ExecuteCall><Result>0</Result></ExecuteCall>";
                                    }
                                    break;
                                case "IsVirtualMode":

                                    if (port_Provider.IsVirtualMode()) {
                                        result = "<ExecuteCall><Result>1</Result></ExecuteCall>";
                                    }
                                    else {
                                        result = "<ExecuteCall><Result>0</Result></ExecuteCall>";
                                    }
                                    break;
                                case "GetPumpDeviceName":
                                    result = port_Provider.GetPumpDeviceName();
                                    break;
                            }
                            break;
                    }
                }
                // Replies follow one rule: null sends an error, NoReply sends nothing, and
                // anything else is sent as the payload.
                if (result == null) {
                    FifoElement fifoElement = new FifoElement(FifoElement_Type.PortProviderExecuteCallReply, 0, FifoElement_Error.Other);
                    m_portFifo.Write(fifoElement);
                }
                else if (result != "NoReply") {
                    FifoElement fifoElement = new FifoElement(FifoElement_Type.PortProviderExecuteCallReply, 0, FifoElement_Error.NoError);
                    fifoElement.DataSize = (result.Length + 1) * 2;
                    m_portFifo.Write(fifoElement, result);
                }
            }
            catch (Exception exception) {
                ThrowError(m_portFifo, "HandlePortProviderExecuteCall", exception, AuditLevel.Error);
            }
        }

        /// <summary>
        /// Passes the whole ExecuteCall XML to the used port it names, through ProcessResult, so
        /// the port reads its own answer. No reply is written. An unknown port, or a driver that
        /// uses no ports, is silently ignored.
        /// </summary>
        private void HandlePortUserExecuteCall(ref string text) {
            IPortUsingDriver portUsingDriver = m_driver as IPortUsingDriver;
            if (portUsingDriver != null) {
                try {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(text);
                    XmlNode node = document.SelectSingleNode("/ExecuteCall/PortIdentifier");
                    IPort_User port_user = FindUsedPort(portUsingDriver, node.InnerText);
                    if (port_user != null) {
                        port_user.ProcessResult(text);
                    }
                }
                catch (Exception exception) {
                    ThrowError(m_portFifo, "HandlePortUserExecuteCall", exception, AuditLevel.Error);
                }
            }
        }

        /// <summary>
        /// Carries out a revoke request for a port this driver uses. The driver's OnRevoked is
        /// called first. Then a RevokePortByName message with the port's name, friendly type name
        /// and function revokePort is sent on the port FIFO. Nothing is sent if the port is not
        /// found.
        /// </summary>
        private void HandlePortUserRevokePortByName(ref string text) {
            IPortUsingDriver portUsingDriver = m_driver as IPortUsingDriver;
            if (portUsingDriver != null) {
                try {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(text);
                    XmlNode node = document.SelectSingleNode("/RevokePort/PortIdentifier");
                    IPort_User port_user = FindUsedPort(portUsingDriver, node.InnerText);
                    if (port_user != null) {
                        portUsingDriver.OnRevoked(port_user);
                        RevokePortByNameFE revokePortByNameFE = new RevokePortByNameFE();
                        revokePortByNameFE.Type = FifoElement_Type.RevokePortByName;
                        string sendText = "<RevokePortByName>";
                        // Port name and type are put into the XML text as they are, without
                        // escaping.
                        sendText += "<PortIdentifier>" + ((IPort)port_user).PortName + "</PortIdentifier>";
                        sendText += "<PortType>" + ((IPort)port_user).FriendlyTypeName + "</PortType>";
                        sendText += "<FunctionName>revokePort</FunctionName>";
                        sendText += "</RevokePortByName>";
                        // The size is counted the same way as the other replies: (characters + 1)
                        // * 2 bytes.
                        revokePortByNameFE.DataSize = (sendText.Length + 1) * 2;
                        m_portFifo.Write(revokePortByNameFE, sendText);
                    }
                }
                catch (Exception exception) {
                    ThrowError(m_portFifo, "HandlePortUserRevokePortByName", exception, AuditLevel.Error);
                }
            }
        }

        /// <summary>
        /// Finds a used port by name alone. It searches the driver's tables in a fixed order: ADC,
        /// input, relay, pump stroke, pump flow, sampler purge, then generic. The first match wins,
        /// so a name that appears in two tables always resolves to the earlier one. Null means no
        /// table has the name.
        /// </summary>
        private IPort_User FindUsedPort(IPortUsingDriver portUser, string portName) {
            IPort_User port = null;
            if (adcPorts_User.ContainsKey(portUser)) {
                Dictionary<string, AdcPort_User> adcPorts = adcPorts_User[portUser];
                if (adcPorts.ContainsKey(portName)) {
                    port = adcPorts[portName];
                }
            }
            if (port != null) {
                return port;
            }
            if (inputPorts_User.ContainsKey(portUser)) {
                Dictionary<string, InputPort_User> inputPorts = inputPorts_User[portUser];
                if (inputPorts.ContainsKey(portName)) {
                    port = inputPorts[portName];
                }
            }
            if (port != null) {
                return port;
            }
            if (relayPorts_User.ContainsKey(portUser)) {
                Dictionary<string, RelayPort_User> relayPorts = relayPorts_User[portUser];
                if (relayPorts.ContainsKey(portName)) {
                    port = relayPorts[portName];
                }
            }
            if (port != null) {
                return port;
            }
            if (pumpStrokePorts_User.ContainsKey(portUser)) {
                Dictionary<string, PumpStrokePort_User> pumpStrokePorts = pumpStrokePorts_User[portUser];
                if (pumpStrokePorts.ContainsKey(portName)) {
                    port = pumpStrokePorts[portName];
                }
            }
            if (port != null) {
                return port;
            }
            if (pumpFlowPorts_User.ContainsKey(portUser)) {
                Dictionary<string, PumpFlowPort_User> pumpFlowPorts = pumpFlowPorts_User[portUser];
                if (pumpFlowPorts.ContainsKey(portName)) {
                    port = pumpFlowPorts[portName];
                }
            }
            if (port != null) {
                return port;
            }
            if (samplerPurgePorts_User.ContainsKey(portUser)) {
                Dictionary<string, SamplerPurgePort_User> samplerPurgePorts = samplerPurgePorts_User[portUser];
                if (samplerPurgePorts.ContainsKey(portName)) {
                    port = samplerPurgePorts[portName];
                }
            }
            if (port != null) {
                return port;
            }
            if (genericPorts_User.ContainsKey(portUser)) {
                Dictionary<string, GenericPort_User> genericPorts = genericPorts_User[portUser];
                if (genericPorts.ContainsKey(portName)) {
                    port = genericPorts[portName];
                }
            }
            return port;
        }

        /// <summary>
        /// Finds a provided port by name. A type string limits the search to that table. A null or
        /// empty type searches ADC, input, relay, pump stroke, pump flow, then generic, and the
        /// first match wins. An unrecognised type string searches nothing and returns null.
        /// </summary>
        private IPort_Provider FindProvidedPort(IPortProvidingDriver portProvider, string portName, string portType) {
            IPort_Provider port = null;
            if (string.IsNullOrEmpty(portType) || portType == "adcPort") {
                if (adcPorts_Provider.ContainsKey(portProvider)) {
                    Dictionary<string, AdcPort_Provider> adcPorts = adcPorts_Provider[portProvider];
                    if (adcPorts.ContainsKey(portName)) {
                        port = adcPorts[portName];
                    }
                }
                if (port != null) {
                    return port;
                }
            }
            if (string.IsNullOrEmpty(portType) || portType == "inputPort") {
                if (inputPorts_Provider.ContainsKey(portProvider)) {
                    Dictionary<string, InputPort_Provider> inputPorts = inputPorts_Provider[portProvider];
                    if (inputPorts.ContainsKey(portName)) {
                        port = inputPorts[portName];
                    }
                }
                if (port != null) {
                    return port;
                }
            }
            if (string.IsNullOrEmpty(portType) || portType == "relayPort") {
                if (relayPorts_Provider.ContainsKey(portProvider)) {
                    Dictionary<string, RelayPort_Provider> relayPorts = relayPorts_Provider[portProvider];
                    if (relayPorts.ContainsKey(portName)) {
                        port = relayPorts[portName];
                    }
                }
                if (port != null) {
                    return port;
                }
            }
            if (string.IsNullOrEmpty(portType) || portType == "pumpStrokePort") {
                if (pumpStrokePorts_Provider.ContainsKey(portProvider)) {
                    Dictionary<string, PumpStrokePort_Provider> pumpStrokePorts = pumpStrokePorts_Provider[portProvider];
                    if (pumpStrokePorts.ContainsKey(portName)) {
                        port = pumpStrokePorts[portName];
                    }
                }
                if (port != null) {
                    return port;
                }
            }
            if (string.IsNullOrEmpty(portType) || portType == "pumpFlowPort") {
                if (pumpFlowPorts_Provider.ContainsKey(portProvider)) {
                    Dictionary<string, PumpFlowPort_Provider> pumpFlowPorts = pumpFlowPorts_Provider[portProvider];
                    if (pumpFlowPorts.ContainsKey(portName)) {
                        port = pumpFlowPorts[portName];
                    }
                }
                if (port != null) {
                    return port;
                }
            }
            // The generic table is the last one checked, so its result is returned directly.
            if (string.IsNullOrEmpty(portType) || portType == "genericPort") {
                if (genericPorts_Provider.ContainsKey(portProvider)) {
                    Dictionary<string, GenericPort_Provider> genericPorts = genericPorts_Provider[portProvider];
                    if (genericPorts.ContainsKey(portName)) {
                        port = genericPorts[portName];
                    }
                }
            }
            return port;
        }
        #endregion
        #region private Properties

        internal bool IsInDeveloperEnvironment {
            get {
                return m_inDeveloperEnvironment;
            }
        }

        /// <summary>
        /// Assigning replaces the stored property reference with no check, so null is accepted.
        /// </summary>
        internal IIntProperty PropConnected {
            get {
                return m_propConnected;
            }
            set {
                m_propConnected = value;
            }
        }

        /// <summary>
        /// Like PropConnected, the setter replaces the logging-level property reference without
        /// validation.
        /// </summary>
        internal IIntProperty PropLoggingLevel {
            get {
                return m_propLoggingLevel;
            }
            set {
                m_propLoggingLevel = value;
            }
        }

        #endregion
    }
}
