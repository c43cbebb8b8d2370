/*
 * Three helpers run the sampler driver in different ways. SamplerHost gives it a mocked DDK and
 * device and collects the device's audit texts. SamplerController runs the real DDK in this
 * process and opens its seven FIFOs from the controller's side. LoopbackSampler is a TCP server on
 * the sampler's port that answers each CR-terminated command through the driver's demo simulation.
 * The tests use SamplerHost to inspect the symbols the driver creates and to raise their events.
 * They use SamplerController for the start-up sequence and LoopbackSampler to record the commands
 * the driver sends over the network. The demo simulation is also called directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Agilent.G1888HS;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;
using Moq;
using SharedFifoAPI;
using Xunit;

namespace DriverKit.Tests
{
    // Tests that use the sampler's TCP port 10001 on this machine run one after the other.
    [CollectionDefinition("G1888HS LAN", DisableParallelization = true)]
    public class G1888HSLanCollection
    {
    }

    // The sampler driver (029) as the driver host runs it: created by its constructor, given its configuration,
    // initialized with a DDK. The DDK is a test double here (the driver test runs the real one, part 035): its symbols are mocks, and
    // the audit messages of the driver's device are collected.
    internal sealed class SamplerHost
    {
        /// <summary>
        /// DefaultValue.Mock makes every member that has no setup return a mock of its own. Every
        /// Create... call therefore yields a mock symbol whose calls Created can look up later.
        /// </summary>
        public readonly Mock<IDDK> DDK = new Mock<IDDK> { DefaultValue = DefaultValue.Mock };
        public readonly Mock<IDevice> Device = new Mock<IDevice> { DefaultValue = DefaultValue.Mock };
        /// <summary>
        /// The driver adds to this list from its own threads, so every access locks it.
        /// </summary>
        public readonly List<string> Audit = new List<string>();
        /// <summary>
        /// Created by a field initializer, which runs before the constructor body, so configure
        /// edits this driver's default configuration.
        /// </summary>
        public readonly IDriver Driver = new G1888HSDriver();

        public SamplerHost(Action<XmlDocument> configure = null)
        {
            // Adds IAttributeDefinition to the device mock before Device.Object is first used. Moq
            // does not allow As after the object exists, and without it a cast of the device to
            // that interface would fail.
            Device.As<IAttributeDefinition>();
            // Whatever name the driver passes, it gets this one device, so all symbols are created
            // on the same mock.
            DDK.Setup(d => d.CreateDevice(It.IsAny<string>(), It.IsAny<string>())).Returns(Device.Object);
            Device.Setup(d => d.AuditMessage(It.IsAny<AuditLevel>(), It.IsAny<string>()))
                  .Callback((AuditLevel level, string text) => { lock (Audit) Audit.Add(text); });
            if (configure != null)
            {
                var doc = new XmlDocument();
                doc.LoadXml(Driver.Configuration);
                configure(doc);
                // The edited configuration is applied before Init, which reads it.
                Driver.Configuration = doc.OuterXml;
            }
            Driver.Init(DDK.Object);
        }

        /// <summary>
        /// Throws if the parameter is not in the document, because SelectSingleNode returns null.
        /// </summary>
        public static void Set(XmlDocument doc, string name, string value)
        {
            doc.SelectSingleNode("//Parameter[@name='" + name + "']").InnerText = value;
        }

        // what the driver got back from a Create... call of a symbol (the first one, or the one for this first argument)
        public static T Created<T>(object owner, string method, object firstArgument = null)
        {
            // Searches the calls recorded on the owner's mock for the first with this method name,
            // and with this first argument if one is given, and returns what it returned. Equals
            // compares boxed values, so an enum argument such as StandardPropertyID matches by
            // value. First throws if no such call was made.
            return (T)((IMocked)owner).Mock.Invocations
                .First(i => i.Method.Name == method && (firstArgument == null || Equals(i.Arguments[0], firstArgument))).ReturnValue;
        }

        public string[] AuditCopy()
        {
            // Copies under the lock, so the caller can iterate while driver threads keep adding.
            lock (Audit)
                return Audit.ToArray();
        }
    }

    // The instrument controller's side of a DDK (part 035) that runs the sampler driver in this process: its seven FIFOs.
    internal sealed class SamplerController : IDisposable
    {
        /// <summary>
        /// The same seven prefixes, in the same order, as the controller's FIFOs in the host test.
        /// </summary>
        private static readonly string[] s_FifoNames = { "Audit7_", "Command7_", "GetConfig7_", "Reply7_", "Preflight7_", "Port7_", "AsyncTasks7_" };
        private readonly Dictionary<string, SharedFifo> m_Fifos = new Dictionary<string, SharedFifo>();
        private readonly DDK m_DDK = new DDK();

        public SamplerController(IDriver driver)
        {
            // A unique name for each controller, so the FIFOs of separate tests do not clash.
            string name = "G1888HS" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // the DDK's threads wait a while for the controller to open their FIFOs: the opening starts first
            Task opening = Task.Run(() =>
            {
                foreach (string fifo in s_FifoNames)
                {
                    var shared = new SharedFifo();
                    // Waits up to 5 s for the DDK to create this FIFO.
                    Assert.Equal(SharedFifo_Result.Success, shared.Open(fifo + name, 5000));
                    m_Fifos[fifo] = shared;
                }
            });
            m_DDK.Init(driver, "Mivotor.Agilent.G1888.Sampler", name, false, "Instrument");
            // Any failed Open in the task comes back here as an exception from Wait, so a missing
            // FIFO fails the constructor.
            opening.Wait();
        }

        public void Send(string fifo, FifoElement element, string text = null)
        {
            // Picks the Write overload by whether text is given. Any result other than Success
            // fails the test.
            Assert.Equal(SharedFifo_Result.Success, text == null ? m_Fifos[fifo].Write(element) : m_Fifos[fifo].Write(element, text));
        }

        // reads the FIFO until an element matches; the others are dropped
        public Tuple<FifoElement, string> Expect(string fifo, Func<FifoElement, string, bool> match)
        {
            // Polls in 200 ms waits for up to 20 s. Elements that don't match are read and
            // dropped, so an element another Expect wants later can be lost.
            var stopwatch = Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < 20000)
            {
                if (m_Fifos[fifo].WaitForData(200, IntPtr.Zero) != SharedFifo_Result.Success)
                    continue;
                FifoElement element = null;
                string text = null;
                byte[] data = null;
                m_Fifos[fifo].Read(ref element, ref text, ref data);
                if (match(element, text))
                    return Tuple.Create(element, text);
            }
            throw new TimeoutException("nothing matching arrived on " + fifo);
        }

        public void Dispose()
        {
            Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Shutdown, 0));
            // Waits for the Startup reply with subtype 2 before the FIFOs are deleted.
            Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.Startup && e.Subtype == 2);
            foreach (SharedFifo fifo in m_Fifos.Values)
                fifo.Delete();
        }
    }

    // The sampler on the network, on 127.0.0.1:10001: each command line it gets is answered by the driver's own
    // simulation of the sampler (G1888HSCommDemo), and kept.
    internal sealed class LoopbackSampler : IDisposable
    {
        /// <summary>
        /// Port 10001, the port the driver uses for the sampler, bound to loopback only.
        /// </summary>
        private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 10001);
        private readonly Thread m_Thread;
        private readonly List<string> m_Commands = new List<string>();

        public LoopbackSampler()
        {
            m_Listener.Start();
            // A background thread, so a Serve still blocked in Accept does not keep the test
            // process alive.
            m_Thread = new Thread(Serve) { IsBackground = true };
            m_Thread.Start();
        }

        public string[] Commands
        {
            // Returns a copy under the lock, because Serve keeps adding from its thread.
            get { lock (m_Commands) return m_Commands.ToArray(); }
        }

        /// <summary>
        /// Accepts one client only and reads it byte by byte. Bytes up to a CR form one command,
        /// without the CR; each command is recorded and then answered with the demo's reply in
        /// ASCII. It ends when the driver closes the link and ReadByte returns -1.
        /// </summary>
        private void Serve()
        {
            try
            {
                using (TcpClient client = m_Listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    // A separate demo sampler for each connection, so its state starts fresh.
                    var sampler = new G1888HSCommDemo(new Mock<IDevice>().Object, "");
                    var line = new StringBuilder();
                    int b;
                    while ((b = stream.ReadByte()) >= 0)
                    {
                        if (b != '\r')
                        {
                            line.Append((char)b);
                            continue;
                        }
                        string command = line.ToString();
                        line.Clear();
                        lock (m_Commands)
                            m_Commands.Add(command);
                        byte[] reply = Encoding.ASCII.GetBytes(sampler.SendCmd(command));
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (Exception)
            {
                // the listener was stopped, or the driver closed the link
            }
        }

        public void Dispose()
        {
            // Stopping the listener makes a pending AcceptTcpClient throw, which ends Serve
            // through its catch.
            m_Listener.Stop();
        }
    }

    [Collection("G1888HS LAN")]
    public class G1888HSDriverTests
    {
        /// <summary>
        /// A mocked run context with IsManual as given and IsReadyCheck true. SetupProperty makes
        /// CustomData keep whatever the driver stores in it.
        /// </summary>
        private static IRunContext Context(bool manual)
        {
            var context = new Mock<IRunContext> { DefaultValue = DefaultValue.Mock };
            context.SetupProperty(c => c.CustomData);
            context.SetupGet(c => c.IsManual).Returns(manual);
            context.SetupGet(c => c.IsReadyCheck).Returns(true);
            return context.Object;
        }

        // Under the DDK (part 035), as the controller starts it: the default configuration (embedded) starts the
        // sampler in demo mode under its configured name; setting Connected connects it to the demo sampler.
        [Fact]
        public void Init_WithTheDefaultConfiguration_PublishesTheSampler_WhichConnectsInDemoMode()
        {
            var driver = new G1888HSDriver();
            var configuration = new XmlDocument();
            configuration.LoadXml(((IDriver)driver).Configuration);
            var driverNode = (XmlElement)configuration.SelectSingleNode("/Configuration/Driver");
            // Adds the timebase attributes the controller supplies. The DDK then sees the same
            // single timebase named Instrument as in its Init call.
            driverNode.SetAttribute("timebase", "1");
            driverNode.SetAttribute("timebaseName0", "Instrument");

            using (var controller = new SamplerController(driver))
            {
                // Startup gets this process's id and, as its text, the DDK assembly's path.
                controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, Process.GetCurrentProcess().Id),
                    typeof(DDK).Assembly.Location);
                controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.Startup);
                controller.Send("Command7_", new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0),
                    configuration.OuterXml);
                // As with the host, the configuration acknowledgement comes back on the command
                // FIFO.
                controller.Expect("Command7_", (e, t) => e.Type == FifoElement_Type.Configuration);
                controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0));
                var symbols = new XmlDocument();
                symbols.LoadXml(controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.DefineSymbols).Item2);

                XmlNode sampler = symbols.SelectSingleNode("/Driver/Device[@Name='Sampler']");
                Assert.NotNull(sampler);
                // * matches an element of any kind, so properties, structs and commands count
                // alike.
                foreach (string name in new[] { "Connected", "FirmwareVersion", "OvenTemp", "VialEquilibrationTime", "GlobalReset", "SoftReset" })
                    Assert.NotNull(sampler.SelectSingleNode("*[@Name='" + name + "']"));

                // Connected is the device's first property: offset 0
                controller.Send("Command7_", new SetIntPropertyFE(1, 0, 0) { Context = -1 });
                // Connecting in demo mode causes an audit text with the demo sampler's firmware
                // version.
                Assert.Contains("A.01.08.DEMO", controller.Expect("Audit7_", (e, t) => t != null && t.Contains("A.01.08.DEMO")).Item2);
                // Setting Connected to 0 disconnects, and the driver confirms it in the audit.
                controller.Send("Command7_", new SetIntPropertyFE(0, 0, 0) { Context = -1 });
                controller.Expect("Audit7_", (e, t) => t == "Headspace sampler disconnected.");
            }
        }

        [Fact]
        public void Init_ReadsTheSavedConfiguration_AndLoopVolumeMayBeMissing()
        {
            // Device Name HS2, Injector Back, and no Loop Volume parameter at all.
            var host = new SamplerHost(doc =>
            {
                SamplerHost.Set(doc, "Device Name", "HS2");
                SamplerHost.Set(doc, "Injector", "Back");
                XmlNode loop = doc.SelectSingleNode("//Parameter[@name='Loop Volume']");
                loop.ParentNode.RemoveChild(loop);
            });
            host.DDK.Verify(d => d.CreateDevice("HS2", It.IsAny<string>()));
            // With Injector set to Back, the test expects this attribute call with value 1.
            host.Device.As<IAttributeDefinition>().Verify(a => a.AddSmall(1055, (char)1));
            // Worked case: the missing loop volume counts as 1 ml and gives 1000 here, while 3 ml
            // below gives 3000, so the value passed is the volume in ml times 1000.
            host.DDK.Verify(d => d.CreateDouble(1000, 1000, 0));

            var threeMl = new SamplerHost(doc => SamplerHost.Set(doc, "Loop Volume", "3"));
            threeMl.DDK.Verify(d => d.CreateDouble(3000, 3000, 0));
        }

        // The lists the configuration dialog offers come from the driver.
        [Fact]
        public void OnSendReceive_AnswersTheDialogsLists()
        {
            var driver = new G1888HSDriver();
            // Asks an uninitialized driver, the same way the configuration dialog does.
            Func<string, string> ask = request =>
            {
                string answer;
                driver.OnSendReceive(null, request, out answer);
                return answer;
            };
            Assert.Equal("NONE#YES_H#YES_L#WAIT_H#WAIT_L", ask("ListGCHandshake"));
            Assert.Equal("Front#Back", ask("ListInjectorSides"));
            Assert.Equal("1#3", ask("ListLoopVolumes"));
            Assert.Equal("kPa#psi#bar", ask("ListPressureUnit"));
            // the network first, then the serial ports of this machine
            Assert.Equal("Network", ask("ListComPorts").Split('#')[0]);
            // nothing listens on the sampler's port
            Assert.Equal("Failed to connect", ask("TestConnection#127.0.0.1"));
        }

        // The sampler's symbols, and a manual positioning command that reaches the sampler.
        [Fact]
        public void Sampler_HasItsPropertiesAndCommands_AndMovesTheCarouselByHand()
        {
            var host = new SamplerHost();
            // Only symbols created directly on the device count, not the members of structs.
            string[] names = host.Device.Invocations
                .Where(i => i.Method.Name == "CreateProperty" || i.Method.Name == "CreateStruct" || i.Method.Name == "CreateCommand")
                .Select(i => (string)i.Arguments[0]).ToArray();
            foreach (string name in new[] { "OvenTemp", "LoopTemp", "TransferLineTemp", "VialEquilibrationTime", "GCCycleTime",
                                            "PressurizationTime", "LoopFillTime", "InjectTime", "ExtractionsPerVial", "MHEConcMode",
                                            "VialSize", "Shaking", "HSStatus", "GCStatus", "CarouselPosition", "TrayPosition",
                                            "SampleValvePosition", "VentValvePosition", "GlobalReset", "SoftReset" })
                Assert.Contains(name, names);
            Assert.True(names.Length >= 40, names.Length + " symbols");
            host.Device.Verify(d => d.CreateInjectHandler(It.IsAny<ITypeDouble>(), It.IsAny<ITypeInt>()));

            // Finds the CarouselPosition struct and, through it, its nominal value property.
            var carousel = SamplerHost.Created<IStruct>(host.Device.Object, "CreateStruct", "CarouselPosition");
            var nominal = SamplerHost.Created<IIntProperty>(carousel, "CreateStandardProperty", StandardPropertyID.NominalValue);
            // The default configuration is in demo mode, so Connect needs no network.
            host.Driver.Connect();
            try
            {
                // A manual set of the carousel position to 5. The driver must write 5 back to the
                // property through Update.
                Mock.Get(nominal).Raise(p => p.OnSetProperty += null,
                    new object[] { new SetIntPropertyEventArgs(nominal, 5, Context(true), new RetentionTime(0.0)) });
                Mock.Get(nominal).Verify(p => p.Update(5));
            }
            finally
            {
                host.Driver.Disconnect();
            }
        }

        // The method check of a program: an injection without the headspace method is refused.
        [Fact]
        public void Preflight_OfAProgramThatInjectsWithoutTheHeadspaceMethod_ReportsItIncomplete()
        {
            var host = new SamplerHost();
            var inject = SamplerHost.Created<IInjectHandler>(host.Device.Object, "CreateInjectHandler").InjectCommand;
            // A context that is not manual. Its ProgramSteps is a mock returned because
            // DefaultValue is Mock.
            var context = Context(false);
            var step = new Mock<ICommandStep>();
            step.SetupGet(s => s.Command).Returns(inject);
            step.SetupGet(s => s.Retention).Returns(new RetentionTime(0.0));
            var steps = new List<IProgramStep> { step.Object };
            // Returns is given a lambda, so every enumeration gets a new enumerator. A single
            // enumerator would already be used up after the first pass.
            Mock.Get(context.ProgramSteps).Setup(s => s.GetEnumerator()).Returns(() => steps.GetEnumerator());

            host.Driver.Connect();
            try
            {
                // Raised in the order begin, command, end, so the driver sees the inject step
                // between the start and the end of the check.
                host.Device.Raise(d => d.OnPreflightBegin += null, new object[] { new PreflightEventArgs(context) });
                Mock.Get(inject).Raise(c => c.OnPreflightCommand += null, new object[] { new CommandEventArgs(inject, context, new RetentionTime(0.0)) });
                host.Device.Raise(d => d.OnPreflightEnd += null, new object[] { new PreflightEventArgs(context) });
            }
            finally
            {
                host.Driver.Disconnect();
            }
            string[] audit = host.AuditCopy();
            Assert.Contains("The headspace method is incomplete.", audit);
            Assert.Contains("The GC cycle time is too short for the headspace method.", audit);
        }

        // Over the network the driver speaks the sampler's ASCII commands.
        [Fact]
        public void Connect_OverTheNetwork_SendsTheSamplersCommands_AndAResetByHand()
        {
            // The listener must be running before Connect, or the driver finds nothing on the
            // port.
            using (var sampler = new LoopbackSampler())
            {
                var host = new SamplerHost(doc =>
                {
                    SamplerHost.Set(doc, "Demo Mode", "False");
                    SamplerHost.Set(doc, "Network Address", "127.0.0.1");
                });
                host.Driver.Connect();
                try
                {
                    var reset = SamplerHost.Created<ICommand>(host.Device.Object, "CreateCommand", "GlobalReset");
                    // A manual GlobalReset while connected. Its command and audit text are checked
                    // below.
                    Mock.Get(reset).Raise(c => c.OnCommand += null, new object[] { new CommandEventArgs(reset, Context(true), new RetentionTime(0.0)) });
                }
                finally
                {
                    host.Driver.Disconnect();
                }
                string[] commands = sampler.Commands;
                // Only the first command's place is fixed; the rest may come in any order and
                // among other commands.
                Assert.Equal("HSCMCS ?", commands[0]);
                foreach (string command in new[] { "HSCMKL ON", "HSCMEE ON", "HSCMMC 0", "HSCMID ?", "HSCMCF ?", "HSCMAM ?", "HSCMGR", "HSCMEE OFF", "HSCMKL OFF" })
                    Assert.Contains(command, commands);
                Assert.Contains("Global reset of the headspace sampler.", host.AuditCopy());
            }
        }

        // The demo mode answers like the sampler: identification, configuration and method, set and read back.
        [Fact]
        public void DemoSampler_AnswersIdentification_AndKeepsWhatIsSet()
        {
            var demo = new G1888HSCommDemo(new Mock<IDevice>().Object, "");
            string id = demo.SendCmd("HSCMID ?");
            Assert.StartsWith("CMHSID", id);
            Assert.Contains("\"DEMO\"", id);
            Assert.Contains("A.01.08.DEMO", id);

            // Every reply ends in CR. A value that is set is then read back as stored.
            Assert.Equal("CMHSCF psi,OFF,0.20,10\r", demo.SendCmd("HSCMCF ?"));
            Assert.Equal("CMHSCF OK\r", demo.SendCmd("HSCMCF kPa,OFF,0.30,20"));
            Assert.Equal("CMHSCF kPa,OFF,0.30,20\r", demo.SendCmd("HSCMCF ?"));

            Assert.Equal("CMHSCP OK\r", demo.SendCmd("HSCMCP 7"));
            Assert.Equal("CMHSCP 7\r", demo.SendCmd("HSCMCP ?"));
            // A bare HSCMCS without a question mark also gets a CMHSCS reply.
            Assert.StartsWith("CMHSCS ", demo.SendCmd("HSCMCS"));
        }

        // With two extractions a vial, a stop after the sample ends the run with that vial.
        [Fact]
        public void DemoSampler_StopsAfterTheCurrentVial_WithTwoExtractionsAVial()
        {
            var demo = new G1888HSCommDemo(new Mock<IDevice>().Object, "");
            Assert.Equal("CMHSAM OK\r", demo.SendCmd("HSCMAM 60,70,80,OFF,1,3,2,0,0,0,0,0,0,0,ON"));
            demo.SendCmd("HSCMST");
            demo.SendCmd("HSCMCS");
            // Per the test's own note, this sets the demo to stop after the current sample.
            Assert.Equal("CMHSSR OK\r", demo.SendCmd("HSCMSR 1"));
            string events = "";
            // Up to 20 polls of at least 5 ms each. Each poll sends HSCMCS and adds the reply to
            // an empty command to events.
            for (int poll = 0; poll < 20; poll++)
            {
                Thread.Sleep(5);
                demo.SendCmd("HSCMCS");
                events += demo.SendCmd("");
            }
            // The run must end with EVHSRE, and no EVHSLV 2 event may appear.
            Assert.Contains("EVHSRE", events);
            Assert.DoesNotContain("EVHSLV 2", events);
        }
    }
}
