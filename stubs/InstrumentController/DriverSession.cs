// Stand-in for the instrument controller (see Program.cs): one running driver. It starts the driver host
// (CmDDKHost.exe <driverID> <name> <instrument>), waits for its start-up event "DDKHost7_<driverID>|<name>", opens
// the FIFOs the DDK created (Audit7_/Command7_/GetConfig7_/Reply7_/Preflight7_/Port7_/AsyncTasks7_ + name), and
// talks to the driver the way the DDK expects: Startup, GetConfiguration, SetConfiguration and InitDriver, then the
// symbol table (DefineSymbols) comes back; property values, commands, send/receive and Shutdown follow.
// Everything the driver sends on its own (audit messages, property values, data) is printed as it arrives.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security;
    using System.Threading;
    using System.Xml;
    using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
    using Mivotor.Torrerix.SharedFifoNameSpace;
    using Mivotor.Torrerix.Symbols;
    using SharedFifoAPI;
    using Win32API;

    internal sealed partial class DriverSession : IDisposable
    {
        private const int ReplyTimeout = 30000;
        /// <summary>The run context of what the user does by hand (RunContextFlag Manual), opened after InitDriver.</summary>
        private const int ManualRunContext = 1;
        private const int ManualFlag = 8;
        /// <summary>AccessControl Monitoring | Control | ManualInjection.</summary>
        private const int ManualAccess = 16 | 32 | 16384;
        /// <summary>The DDK's value for an int property without a value (a double one has double.MaxValue).</summary>
        private const int InvalidInt = int.MaxValue;
        /// <summary>The runtime string table's ID that marks a driver's AbortSample (an audit message of level Error).</summary>
        private const int AbortSampleMessage = unchecked((int)0xC1300012);

        private readonly string m_DriverID;
        private readonly string m_Name;
        private readonly string m_InstrumentName;
        private readonly Action<string> m_Print;
        private readonly SharedFifo m_AuditFifo = new SharedFifo();
        private readonly SharedFifo m_CommandFifo = new SharedFifo();
        private readonly SharedFifo m_GetConfigFifo = new SharedFifo();
        private readonly SharedFifo m_ReplyFifo = new SharedFifo();
        private readonly SharedFifo m_PreflightFifo = new SharedFifo();
        private readonly SharedFifo m_PortFifo = new SharedFifo();
        private readonly SharedFifo m_AsyncTasksFifo = new SharedFifo();
        private readonly List<Received> m_Pending = new List<Received>();
        private readonly object m_Requests = new object();
        private readonly List<Thread> m_Readers = new List<Thread>();
        private Process m_Host;
        private volatile bool m_Closing;
        private volatile bool m_EchoUpdates;
        private int m_LastReplyTick;
        private int m_RequestID;

        public DriverSession(string driverID, string name, string instrumentName, Action<string> print)
        {
            m_DriverID = driverID;
            m_Name = name;
            m_InstrumentName = instrumentName;
            m_Print = print;
            EchoUpdates = true;
        }

        /// <summary>The driver's symbol table, once InitDriver has answered.</summary>
        public SymbolTable Symbols { get; private set; }

        /// <summary>Whether property values the driver reports are printed (always after start-up).</summary>
        public bool EchoUpdates { get; set; }

        public string DriverID
        {
            get { return m_DriverID; }
        }

        #region Start-up

        /// <summary>
        /// Starts the host and brings the driver up. <paramref name="parameters"/> replace the text of the
        /// configuration's Parameter elements of that name (e.g. "Demo Mode" = "true").
        /// </summary>
        public void Start(IEnumerable<KeyValuePair<string, string>> parameters, string storedConfiguration = null)
        {
            string eventName = "DDKHost7_" + m_DriverID + "|" + m_Name;
            IntPtr startupEvent = Win32.CreateEvent(Win32.Null, false, false, eventName);
            try
            {
                // a signal left over from an earlier host of the same name does not count
                while (Win32.WaitForSingleObject(startupEvent, 0) == Win32.WAIT_OBJECT_0)
                {
                }
                StartHost();
                var stopwatch = Stopwatch.StartNew();
                while (Win32.WaitForSingleObject(startupEvent, 100) != Win32.WAIT_OBJECT_0)
                {
                    if (m_Host.HasExited)
                        throw new InvalidOperationException("The driver host ended (exit code " + m_Host.ExitCode + ") before the driver was up.");
                    if (stopwatch.ElapsedMilliseconds > ReplyTimeout)
                        throw new TimeoutException("The driver host did not signal " + eventName + ".");
                }
            }
            finally
            {
                Win32.CloseHandle(startupEvent);
            }

            // the DDK waits only a second for the other side of each FIFO
            Open(m_AuditFifo, "Audit7_");
            Open(m_CommandFifo, "Command7_");
            Open(m_GetConfigFifo, "GetConfig7_");
            Open(m_ReplyFifo, "Reply7_");
            Open(m_PreflightFifo, "Preflight7_");
            Open(m_PortFifo, "Port7_");
            Open(m_AsyncTasksFifo, "AsyncTasks7_");
            StartReader(m_ReplyFifo, "Reply");
            StartReader(m_AuditFifo, "Audit");
            StartReader(m_CommandFifo, "Command");
            StartReader(m_GetConfigFifo, "GetConfig");
            StartReader(m_PreflightFifo, "Preflight");

            // Startup: DeviceIndex = this process, text = the file whose version is the server version
            string self = Assembly.GetExecutingAssembly().Location;
            Received reply = Request(m_CommandFifo, WithText(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, Process.GetCurrentProcess().Id), self), self,
                received => received.Element.Type == FifoElement_Type.Startup && received.Element.Subtype == 1);
            if (reply.Element.DeviceIndex == 0)
                throw new InvalidOperationException("The driver did not load.");
            m_Print(string.Format("driver host started: {0} '{1}' in process {2}", m_DriverID, m_Name, reply.Element.DeviceIndex));

            // a stored configuration (--configuration) is handed to the driver; without one the driver's own, and a
            // driver without a configuration of its own gets an empty one
            string configuration = storedConfiguration ?? GetConfiguration();
            if (configuration.Length == 0)
                configuration = "<Configuration><Driver /></Configuration>";
            configuration = Configure(configuration, parameters);
            reply = Request(m_CommandFifo, WithText(new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0), configuration), configuration,
                received => received.Fifo == m_CommandFifo
                    && ((received.Element.Type == FifoElement_Type.Configuration && received.Element.Subtype == (int)FifoConfiguration_Command.SetConfiguration)
                        || received.Element.Type == FifoElement_Type.ExceptionMessage));
            if (reply.Element.Type != FifoElement_Type.Configuration || reply.Element.DeviceIndex != 1)
                throw new InvalidOperationException("The driver refused its configuration: " + reply.Text);
            m_Print("configuration sent");

            m_EchoUpdates = false;
            reply = Request(m_CommandFifo, new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0), null,
                received => received.Fifo == m_ReplyFifo
                    && (received.Element.Type == FifoElement_Type.DefineSymbols || received.Element.Type == FifoElement_Type.ExceptionMessage));
            if (reply.Element.Type != FifoElement_Type.DefineSymbols)
                throw new InvalidOperationException("The driver failed to initialize: " + reply.Text);

            // the first values follow the symbol table; show them with "list", not one by one
            var settle = Stopwatch.StartNew();
            while (Environment.TickCount - Volatile.Read(ref m_LastReplyTick) < 300 && settle.ElapsedMilliseconds < 5000)
                Thread.Sleep(50);
            m_EchoUpdates = true;

            // what the user sets and runs from here on belongs to one manual run context on instrument 1
            var manual = new RunContextInitFE
            {
                Type = FifoElement_Type.PreflightControl,
                Subtype = (int)PreflightControl.RunContextInit,
                Context = ManualRunContext,
                ContextFlags = ManualFlag,
                UserAccess = ManualAccess,
                InstrumentID = 1,
            };
            string user = "<RunContext><UserID>" + SecurityElement.Escape(Environment.UserName) + "</UserID></RunContext>";
            Write(m_CommandFifo, WithText(manual, user), user);
            m_Print(string.Format("symbol table: {0} device(s), {1} properties, {2} commands",
                Symbols.Devices.Count, Symbols.Devices.Sum(device => device.Properties.Count), Symbols.Devices.Sum(device => device.Commands.Count)));
        }

        private void StartHost()
        {
            string host = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CmDDKHost.exe");
            string arguments = Quote(m_DriverID) + " " + Quote(m_Name) + " " + Quote(m_InstrumentName);
            bool mono = Type.GetType("Mono.Runtime") != null;
            var startInfo = new ProcessStartInfo(mono ? "mono" : host, mono ? Quote(host) + " " + arguments : arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
            };
            m_Host = new Process { StartInfo = startInfo, EnableRaisingEvents = true };
            m_Host.OutputDataReceived += (sender, e) => { if (e.Data != null) m_Print("host: " + e.Data); };
            m_Host.ErrorDataReceived += (sender, e) => { if (e.Data != null) m_Print("host: " + e.Data); };
            m_Host.Start();
            m_Host.BeginOutputReadLine();
            m_Host.BeginErrorReadLine();
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }

        private void Open(SharedFifo fifo, string prefix)
        {
            if (fifo.Open(prefix + m_Name, 5000) != SharedFifo_Result.Success)
                throw new InvalidOperationException("The FIFO " + prefix + m_Name + " could not be opened.");
        }

        /// <summary>
        /// The controller's part of the configuration: the driver runs on instrument 1 (attributes timebase and
        /// timebaseName0 of Configuration/Driver, which the DDK reads as instrument map and names), and the given
        /// parameters are set.
        /// </summary>
        private string Configure(string configuration, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            var doc = new XmlDocument();
            doc.LoadXml(configuration);
            var driver = doc.SelectSingleNode("Configuration/Driver") as XmlElement;
            if (driver == null)
                throw new InvalidOperationException("The driver's configuration has no Configuration/Driver element.");
            driver.SetAttribute("timebase", "1");
            driver.SetAttribute("timebaseName0", m_InstrumentName);
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                XmlNodeList nodes = doc.SelectNodes("//Parameter[@name=\"" + parameter.Key + "\"]");
                if (nodes.Count == 0)
                    throw new ArgumentException("The configuration has no parameter \"" + parameter.Key + "\".");
                foreach (XmlNode node in nodes)
                    node.InnerText = parameter.Value;
                m_Print(string.Format("configuration: {0} = {1}", parameter.Key, parameter.Value));
            }
            return doc.OuterXml;
        }

        #endregion

        #region Requests

        /// <summary>The driver's configuration XML (IDriver.Configuration), asked on the get-config FIFO.</summary>
        public string GetConfiguration()
        {
            Received reply = Request(m_GetConfigFifo, new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.GetConfiguration, 0), null,
                received => received.Fifo == m_GetConfigFifo && received.Element.Type == FifoElement_Type.Configuration);
            if (reply.Element.Subtype != (int)FifoConfiguration_Command.GetConfiguration)
                throw new InvalidOperationException("The driver could not give its configuration.");
            return reply.Text;
        }

        public void SetProperty(PropertyEntry property, string text)
        {
            Check(property, property.Path, text);
            string value = property.ValueOf(text);
            FifoElement element;
            if (property.IsString)
            {
                element = new SetStringPropertyFE(text, property.Offset, property.DeviceIndex) { Context = m_RunContext };
                Write(m_CommandFifo, element, text);
                return;
            }
            if (property.IsDouble)
                element = new SetDoublePropertyFE(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture), property.Offset, property.DeviceIndex);
            else
                element = new SetIntPropertyFE(int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture), property.Offset, property.DeviceIndex);
            element.Context = m_RunContext;
            Write(m_CommandFifo, element, null);
        }

        /// <summary>Runs a command; <paramref name="parameters"/> are name/value pairs of its parameters.</summary>
        public void RunCommand(CommandEntry command, IList<KeyValuePair<string, string>> parameters)
        {
            string text = null;
            if (parameters.Count > 0)
            {
                var doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Command");
                doc.AppendChild(root);
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    ValueDeclaration declaration = command.Parameters.Where(known => string.Equals(known.Key, parameter.Key, StringComparison.OrdinalIgnoreCase))
                        .Select(known => known.Value).FirstOrDefault();
                    if (declaration == null)
                        throw new ArgumentException(command.Path + " has no parameter " + parameter.Key + ".");
                    Check(declaration, command.Path + " " + parameter.Key, parameter.Value);
                    XmlElement element = doc.CreateElement("Parameter");
                    element.SetAttribute("Name", command.Parameters.First(known => known.Value == declaration).Key);
                    element.SetAttribute("Value", declaration.ValueOf(parameter.Value));
                    root.AppendChild(element);
                }
                text = doc.OuterXml;
            }
            var execute = new ExecCommandFE { DeviceIndex = command.DeviceIndex, Index = command.Index, Context = m_RunContext };
            Write(m_CommandFifo, execute, text);
            // after a channel's acquisition off the controller tells the channel that its data are finished (the
            // driver's OnDataFinished; the channel goes Idle)
            StandardCommandID id;
            if (Enum.TryParse(command.Path.Substring(command.Path.LastIndexOf('.') + 1), out id) && id == StandardCommandID.AcqOff
                && Symbols.Devices.Any(device => device.Index == command.DeviceIndex && device.Kind.EndsWith("Channel", StringComparison.Ordinal)))
                Write(m_CommandFifo, new FifoElement(FifoElement_Type.DevChannelControl, 0, command.DeviceIndex) { Context = ManualRunContext }, null);
        }

        /// <summary>A value outside what the symbol declares is refused here, as the controller does: nothing is sent.</summary>
        private static void Check(ValueDeclaration declaration, string path, string text)
        {
            string refusal = declaration.Refusal(text);
            if (refusal != null)
                throw new ArgumentException(path + ": " + refusal + "; nothing is sent");
        }

        /// <summary>Hands a text to the driver's IDriverSendReceive and returns its answer.</summary>
        public string SendReceive(string text)
        {
            int id = Interlocked.Increment(ref m_RequestID);
            Received reply = Request(m_CommandFifo, WithText(new FifoElement(FifoElement_Type.SendReceive, id, 0), text), text,
                received => received.Fifo == m_CommandFifo
                    && ((received.Element.Type == FifoElement_Type.SendReceive && received.Element.Subtype == id)
                        || received.Element.Type == FifoElement_Type.ExceptionMessage));
            if (reply.Element.Type == FifoElement_Type.ExceptionMessage)
                throw new InvalidOperationException(reply.Text);
            if (reply.Element.DeviceIndex != 0)
                throw new NotSupportedException("The driver does not answer send/receive requests.");
            return reply.Text ?? string.Empty;
        }

        private static FifoElement WithText(FifoElement element, string text)
        {
            element.DataSize = ((text == null ? 0 : text.Length) + 1) * 2;
            return element;
        }

        private Received Request(SharedFifo fifo, FifoElement element, string text, Func<Received, bool> match)
        {
            // one request at a time: a dialog's workers ask at once, and each request drops the replies before it
            lock (m_Requests)
                return RequestAlone(fifo, element, text, match);
        }

        private Received RequestAlone(SharedFifo fifo, FifoElement element, string text, Func<Received, bool> match)
        {
            lock (m_Pending)
                m_Pending.Clear();
            Write(fifo, element, text);
            var stopwatch = Stopwatch.StartNew();
            lock (m_Pending)
            {
                while (true)
                {
                    Received found = m_Pending.FirstOrDefault(match);
                    if (found != null)
                    {
                        m_Pending.Remove(found);
                        return found;
                    }
                    long left = ReplyTimeout - stopwatch.ElapsedMilliseconds;
                    if (m_Host.HasExited)
                        throw new InvalidOperationException("The driver host has ended (exit code " + m_Host.ExitCode + ").");
                    if (left <= 0 || m_Closing)
                        throw new TimeoutException("The driver did not answer " + element.Type + ".");
                    Monitor.Wait(m_Pending, (int)Math.Min(left, 500));
                }
            }
        }

        private static void Write(SharedFifo fifo, FifoElement element, string text)
        {
            SharedFifo_Result result = text == null ? fifo.Write(element) : fifo.Write(element, text);
            if (result != SharedFifo_Result.Success)
                throw new InvalidOperationException("Writing to the driver failed: " + result);
        }

        #endregion

        #region What the driver sends

        private void StartReader(SharedFifo fifo, string name)
        {
            var reader = new Thread(() => ReadLoop(fifo)) { Name = name + " FIFO reader", IsBackground = true };
            m_Readers.Add(reader);
            reader.Start();
        }

        private void ReadLoop(SharedFifo fifo)
        {
            while (!m_Closing)
            {
                SharedFifo_Result result = fifo.WaitForData(200, IntPtr.Zero);
                if (result == SharedFifo_Result.ConsumerBailed)
                    return;
                if (result != SharedFifo_Result.Success)
                    continue;
                FifoElement element = null;
                string text = null;
                byte[] data = null;
                if (fifo.Read(ref element, ref text, ref data) != SharedFifo_Result.Success)
                    continue;
                if (fifo == m_ReplyFifo)
                    Volatile.Write(ref m_LastReplyTick, Environment.TickCount);
                try
                {
                    Handle(new Received(fifo, element, text, data));
                }
                catch (Exception exception)
                {
                    m_Print("controller: " + element.Type + " not understood: " + exception.Message);
                }
            }
        }

        private void Handle(Received received)
        {
            FifoElement element = received.Element;
            switch (element.Type)
            {
                case FifoElement_Type.AuditMessage:
                    {
                        string text = received.Text ?? string.Empty;
                        int end = text.IndexOf('\0');
                        m_Print(string.Format("audit [{0}] {1}{2}", LevelName(element.Subtype), DevicePrefix(element.DeviceIndex), end < 0 ? text : text.Substring(0, end)));
                        if (m_Checking && (element.Subtype == (int)AuditLevel.Error || element.Subtype == (int)AuditLevel.Abort))
                            m_Refused = true;
                        // as the controller does, an Abort while a program runs aborts the run, and so does the
                        // driver's AbortSample
                        if (m_Running && (element.Subtype == (int)AuditLevel.Abort || (element.Subtype == (int)AuditLevel.Error && element.Index == AbortSampleMessage)))
                            m_Aborted = true;
                        return;
                    }
                case FifoElement_Type.ExceptionMessage:
                    m_Print(string.Format("error [{0}] {1}", (AuditLevel)element.Subtype, received.Text));
                    break;
                case FifoElement_Type.AuditSetPropertyInt:
                case FifoElement_Type.AuditSetPropertyDouble:
                case FifoElement_Type.AuditSetPropertyString:
                    AuditSetProperty(element);
                    return;
                case FifoElement_Type.DevIntProperty:
                case FifoElement_Type.DevDoubleProperty:
                case FifoElement_Type.DevStringProperty:
                    if (received.Fifo == m_ReplyFifo)
                        PropertyValue(received);
                    return;
                case FifoElement_Type.DefineSymbols:
                    Symbols = SymbolTable.Parse(received.Text);
                    // kept where the method editor finds the tables of drivers that are not running
                    Directory.CreateDirectory(MethodEditorHost.SymbolTableFolder);
                    File.WriteAllText(MethodEditorHost.SymbolTableFile(m_DriverID), received.Text);
                    break;
                case FifoElement_Type.Startup:
                    if (element.Subtype == 2 && received.Fifo == m_AuditFifo)
                        m_Print("driver host shuts down");
                    break;
                case FifoElement_Type.Broadcast:
                    m_Print("broadcast " + (Broadcast)element.Subtype);
                    return;
                case FifoElement_Type.MonitorProperty:
                    {
                        // a property of another device (RequestPropertyValue): this controller runs one driver and
                        // knows only the values given with "instrument"; the answer to any other names no value
                        var request = element as MonitorPropertyFE;
                        string text = received.Text ?? string.Empty;
                        int end = text.IndexOf('\0');
                        if (request != null)
                            Write(m_AsyncTasksFifo, new MonitorPropertyFE { CallIndex = request.CallIndex }, InstrumentPropertyAnswer(end < 0 ? text : text.Substring(0, end)));
                        return;
                    }
                case FifoElement_Type.IntData:
                case FifoElement_Type.IntData2:
                case FifoElement_Type.DoubleData2:
                case FifoElement_Type.Int64Data:
                case FifoElement_Type.SpectralData:
                case FifoElement_Type.SpectralData2:
                case FifoElement_Type.SpectrumData:
                    m_Print(string.Format("data {0}{1}: {2} bytes", DevicePrefix(element.DeviceIndex), element.Type, received.Data == null ? 0 : received.Data.Length));
                    return;
                case FifoElement_Type.NoMoreData:
                case FifoElement_Type.DDK_NoMoreDataExpected:
                    m_Print(string.Format("data {0}{1}", DevicePrefix(element.DeviceIndex), element.Type));
                    return;
            }
            lock (m_Pending)
            {
                m_Pending.Add(received);
                Monitor.PulseAll(m_Pending);
            }
        }

        private void PropertyValue(Received received)
        {
            SymbolTable symbols = Symbols;
            PropertyEntry property = symbols == null ? null : symbols.FindProperty(received.Element.DeviceIndex, received.Element.Index);
            if (property == null)
                return;
            string value;
            var intValue = received.Element as SetIntPropertyFE;
            var doubleValue = received.Element as SetDoublePropertyFE;
            if (intValue != null)
                value = intValue.Value == InvalidInt ? null : intValue.Value.ToString(CultureInfo.InvariantCulture);
            else if (doubleValue != null)
                value = doubleValue.Value == double.MaxValue ? null : doubleValue.Value.ToString("F" + property.Digits, CultureInfo.InvariantCulture);
            else
                value = received.Text;
            property.Value = value;
            if (m_EchoUpdates && EchoUpdates)
                m_Print(string.Format("value {0} = {1}", property.Path, property.ShowValue()));
        }

        private void AuditSetProperty(FifoElement element)
        {
            var audit = (AuditSetPropertyFE)element;
            string value;
            if (audit is AuditSetPropertyIntFE)
                value = ((AuditSetPropertyIntFE)audit).Value.ToString(CultureInfo.InvariantCulture);
            else if (audit is AuditSetPropertyDoubleFE)
            {
                var doubleAudit = (AuditSetPropertyDoubleFE)audit;
                value = doubleAudit.Value.ToString("F" + doubleAudit.Digits, CultureInfo.InvariantCulture) + " " + doubleAudit.Unit;
            }
            else
                value = ((AuditSetPropertyStringFE)audit).Value;
            m_Print(string.Format("audit [{0}] {1}{2} = {3}", LevelName(audit.AuditLevel), DevicePrefix(element.DeviceIndex), audit.PropertyName, value));
        }

        // the first name AuditLevel declares for a level (the enum gives levels further names, and ToString picks any)
        private static string LevelName(int level)
        {
            foreach (System.Reflection.FieldInfo field in typeof(AuditLevel).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                if ((int)field.GetValue(null) == level)
                    return field.Name;
            return level.ToString();
        }

        private string DevicePrefix(int deviceIndex)
        {
            SymbolTable symbols = Symbols;
            string device = symbols == null ? null : symbols.DeviceName(deviceIndex);
            return device == null ? string.Empty : device + ": ";
        }

        #endregion

        /// <summary>Asks the host to shut down (the driver exits, the DDK deletes its FIFOs) and waits for it.</summary>
        public void Dispose()
        {
            if (m_Host == null)
                return;
            try
            {
                if (!m_Host.HasExited)
                {
                    m_CommandFifo.Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Shutdown, 0));
                    if (!m_Host.WaitForExit(15000))
                    {
                        m_Print("controller: the driver host did not end; it is stopped");
                        m_Host.Kill();
                    }
                }
                m_Host.WaitForExit();
                m_Print("driver host ended (exit code " + m_Host.ExitCode + ")");
            }
            finally
            {
                // let the readers show what came before the end
                Thread.Sleep(300);
                m_Closing = true;
                foreach (Thread reader in m_Readers)
                    reader.Join(1000);
                foreach (SharedFifo fifo in new[] { m_AuditFifo, m_CommandFifo, m_GetConfigFifo, m_ReplyFifo, m_PreflightFifo, m_PortFifo, m_AsyncTasksFifo })
                    fifo.Delete();
                m_Host.Dispose();
                m_Host = null;
            }
        }

        private sealed class Received
        {
            public Received(SharedFifo fifo, FifoElement element, string text, byte[] data)
            {
                Fifo = fifo;
                Element = element;
                Text = text;
                Data = data;
            }

            public SharedFifo Fifo { get; private set; }
            public FifoElement Element { get; private set; }
            public string Text { get; private set; }
            public byte[] Data { get; private set; }
        }
    }
}
