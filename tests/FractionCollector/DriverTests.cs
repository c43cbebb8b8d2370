/*
 * Tests the fraction collector driver in two ways. CollectorHost runs it in-process on a mocked
 * DDK whose fraction collection device is also a mock. Tests raise that device's events and read
 * back the symbols and audit messages the driver produced. Meanwhile a Collector object on a
 * pseudo-terminal records the lines the driver sends. SymbolTable instead starts the driver under
 * the real DDK implementation and talks to it over named shared FIFOs, as a host process would,
 * then caches the symbol table the driver posts. Parallel test runs are turned off for the whole
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Mivotor.AFC3000;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using Mivotor.Torrerix.Symbols;
using Moq;
using SharedFifoAPI;
using Xunit;

// The pages are WinForms controls, which the toolkit under Mono does not create on several threads at once; the
// collector stand-ins each hold a pseudo-terminal.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FractionCollector.Tests
{
    // The driver (061) as the driver host runs it, on a DDK test double: its fraction collection device is a mock
    // whose events the tests raise, and whose audit messages are kept. The collector stand-in is on the driver's port.
    internal sealed class CollectorHost : IDisposable
    {
        /// <summary>
        /// With DefaultValue.Mock every unset member returns another mock, so the driver's calls
        /// succeed without setup.
        /// </summary>
        public readonly Mock<IDDK> DDK = new Mock<IDDK> { DefaultValue = DefaultValue.Mock };
        public readonly Mock<IFractionCollection> Device = new Mock<IFractionCollection> { DefaultValue = DefaultValue.Mock };
        public readonly List<string> Audit = new List<string>();
        public readonly AFC3000Driver Driver = new AFC3000Driver();
        public readonly Collector Collector = new Collector();

        public CollectorHost(string simulationMode = "false", string port = null, string enableLogging = "false")
        {
            // Only calls with true as the third argument receive the Device mock; any other call
            // gets an automatic mock instead.
            DDK.Setup(d => d.CreateFractionCollection(It.IsAny<string>(), It.IsAny<string>(), true, It.IsAny<int>())).Returns(Device.Object);
            // Messages from the device and from the DDK go into the same list, each added under
            // its lock.
            Device.Setup(d => d.AuditMessage(It.IsAny<AuditLevel>(), It.IsAny<string>())).Callback((AuditLevel level, string text) => { lock (Audit) Audit.Add(text); });
            DDK.Setup(d => d.AuditMessage(It.IsAny<AuditLevel>(), It.IsAny<string>())).Callback((AuditLevel level, string text) => { lock (Audit) Audit.Add(text); });
            // int properties keep the value the driver gives them
            Device.Setup(d => d.CreateProperty(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<ITypeInt>())).Returns(() =>
            {
                // Each created int property gets its own value cell, so Value returns what Update
                // last set, or null before any update.
                var property = new Mock<IIntProperty> { DefaultValue = DefaultValue.Mock };
                int? value = null;
                property.Setup(p => p.Update(It.IsAny<int?>())).Callback((int? newValue) => value = newValue);
                property.SetupGet(p => p.Value).Returns(() => value);
                return property.Object;
            });
            // Starts from the driver's default configuration and overrides simulation, logging and
            // port; the port defaults to the collector's own name.
            var configuration = new XmlDocument();
            configuration.LoadXml(Driver.Configuration);
            configuration.SelectSingleNode("//Parameter[@name='SimulationMode']").InnerText = simulationMode;
            configuration.SelectSingleNode("//Parameter[@name='EnableLogging']").InnerText = enableLogging;
            configuration.SelectSingleNode("//Parameter[@name='Port']").InnerText = port ?? Collector.PortName;
            Driver.Configuration = configuration.OuterXml;
            // The configuration is set before Init, which creates the device through the DDK mock.
            Driver.Init(DDK.Object);
        }

        // the symbol the driver created under this name
        public T Symbol<T>(string method, string name)
        {
            // Finds the first recorded call of that method whose first argument is the name and
            // returns what the mock gave back then; First throws if the driver never created that
            // symbol.
            return (T)Device.Invocations.First(i => i.Method.Name == method && Equals(i.Arguments[0], name)).ReturnValue;
        }

        public void Collect(int step, int tube)
        {
            // Step 1 starts collecting, step 2 switches tube and any other value ends collecting,
            // each with the same tube number.
            var args = new FractionCollectionEventArgs(tube);
            if (step == 1)
                Device.Raise(d => d.OnStartCollect += null, (object)args);
            else if (step == 2)
                Device.Raise(d => d.OnSwitchTube += null, (object)args);
            else
                Device.Raise(d => d.OnEndCollect += null, (object)args);
        }

        public void Dispose()
        {
            // The driver is disposed first, so it has released the port before the collector
            // closes its end.
            Driver.Dispose();
            Collector.Dispose();
        }
    }

    public class DriverTests
    {
        /// <summary>
        /// One FIFO per channel; the driver's instance name is appended to each of these prefixes.
        /// </summary>
        private static readonly string[] s_FifoNames = { "Audit7_", "Command7_", "GetConfig7_", "Reply7_", "Preflight7_", "Port7_", "AsyncTasks7_" };
        /// <summary>
        /// Cached after the first call, so later tests reuse one startup of the runtime.
        /// </summary>
        private static string s_SymbolTable;

        // Under the DDK runtime (035) as the controller starts the driver with its default configuration: the
        // symbol table it posts (the editor tests edit it).
        internal static string SymbolTable()
        {
            if (s_SymbolTable != null)
                return s_SymbolTable;
            var driver = new AFC3000Driver();
            string name = "AFC" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var fifos = new Dictionary<string, SharedFifo>();
            // DDK.Init creates the FIFOs, so they are opened on another task, each with a 5 s
            // timeout, while Init runs.
            Task opening = Task.Run(() =>
            {
                foreach (string fifo in s_FifoNames)
                {
                    var shared = new SharedFifo();
                    Assert.Equal(SharedFifo_Result.Success, shared.Open(fifo + name, 5000));
                    fifos[fifo] = shared;
                }
            });
            // The last argument names the time base that timebaseName0 matches below.
            new Mivotor.Torrerix.DDK.Implementation.DDK().Init(driver, "Mivotor.AFC3000", name, false, "Instrument");
            opening.Wait();
            var configuration = new XmlDocument();
            configuration.LoadXml(driver.Configuration);
            var driverNode = (XmlElement)configuration.SelectSingleNode("/Configuration/Driver");
            // Declares one time base, named Instrument, on the driver node before the
            // configuration is sent.
            driverNode.SetAttribute("timebase", "1");
            driverNode.SetAttribute("timebaseName0", "Instrument");
            // Startup carries this process's ID and the DDK assembly path; the runtime answers on
            // the Reply FIFO with a Startup element.
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, Process.GetCurrentProcess().Id), typeof(Mivotor.Torrerix.DDK.Implementation.DDK).Assembly.Location);
            Expect(fifos["Reply7_"], FifoElement_Type.Startup);
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0), configuration.OuterXml);
            // The configuration's answer is read from the Command FIFO itself, not from Reply.
            Expect(fifos["Command7_"], FifoElement_Type.Configuration);
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0));
            // InitDriver makes the driver define its symbols; the text of the DefineSymbols
            // element is the symbol table XML.
            s_SymbolTable = Expect(fifos["Reply7_"], FifoElement_Type.DefineSymbols);
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Shutdown, 0));
            // Waiting for the answer to Shutdown comes before the FIFOs are deleted.
            Expect(fifos["Reply7_"], FifoElement_Type.Startup);
            foreach (SharedFifo fifo in fifos.Values)
                fifo.Delete();
            return s_SymbolTable;
        }

        private static string Expect(SharedFifo fifo, FifoElement_Type type)
        {
            // Polls in 200 ms waits for up to 20 s and throws TimeoutException if no element of
            // the type arrives; elements of other types are read and discarded on the way.
            var stopwatch = Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < 20000)
            {
                // Any result other than Success just goes round the loop again until the deadline.
                if (fifo.WaitForData(200, IntPtr.Zero) != SharedFifo_Result.Success)
                    continue;
                FifoElement element = null;
                string text = null;
                byte[] data = null;
                fifo.Read(ref element, ref text, ref data);
                if (element.Type == type)
                    return text;
            }
            throw new TimeoutException(type + " did not arrive");
        }

        [Fact]
        public void Init_PublishesTheCollectorAsAFractionCollection()
        {
            var table = new XmlDocument();
            table.LoadXml(SymbolTable());
            XmlNode device = table.SelectSingleNode("/Driver/Device[@Name='FractionCollector']");
            // The default configuration has one detection channel.
            Assert.Equal("1", device.Attributes["FCMaximumNumberOfDetectionChannels"].Value);
            foreach (string name in new[] { "FirmwareVersion", "CollectMode", "MovementMode", "TubePosition", "Valve", "Rack1", "Rack6", "MoveToRinsePosOnSeqEnd", "MoveTo", "Rack", "RinsePosition" })
                Assert.NotNull(device.SelectSingleNode("*[@Name='" + name + "']"));
            // TubePosition is published read-only; the driver updates it itself.
            Assert.Equal("true", device.SelectSingleNode("Property[@Name='TubePosition']/@Read-Only").Value);
        }

        // Connecting reads the firmware and the racks and sends the valve and the modes; the racks come from the collector.
        [Fact]
        public void Connect_TalksToTheCollector_AndTakesItsRacks()
        {
            using (var host = new CollectorHost())
            {
                host.Collector.Firmware = "1.02";
                host.Driver.Connect();
                // The first five commands, in order: the version query, the valve setting, two
                // mode settings and the rack query.
                Assert.Equal(new[] { "VER", "SOL=0", "SOLMODE=0", "NEXTMODE=2", "GETRACKS" }, host.Collector.Received.Take(5));
                Mock.Get(host.Symbol<IStringProperty>("CreateProperty", "FirmwareVersion")).Verify(p => p.Update("1.02"));
                // The rack data from the collector comes out as 96 in Rack1.
                Mock.Get(host.Symbol<IIntProperty>("CreateProperty", "Rack1")).Verify(p => p.Update(96));
                // Some audit message must name both the collector's version 1.02 and 1.03.
                Assert.Contains(host.Audit, text => text.Contains("1.02") && text.Contains("1.03"));
                host.Driver.Disconnect();
            }
        }

        // A port where no collector answers: the connection fails.
        [Fact]
        public void Connect_WithoutACollector_Fails()
        {
            using (var host = new CollectorHost(port: "/dev/no-such-port"))
            {
                // Only the message is checked, not the exception type; the collector receives
                // nothing.
                Exception failure = Assert.ThrowsAny<Exception>(() => host.Driver.Connect());
                Assert.Equal("Unable to connect to device.", failure.Message);
                Assert.Empty(host.Collector.Received);
            }
        }

        // The run's fraction collection moves the arm and switches the valve; a tube past the racks' last one is refused.
        [Fact]
        public void Collection_MovesToTheTubes_AndOpensTheValveOnlyOverATube()
        {
            using (var host = new CollectorHost())
            {
                host.Driver.Connect();
                int before = host.Collector.Received.Length;
                host.Collect(1, 5);
                host.Collect(2, 6);
                host.Collect(3, 7);
                // Tubes are 1-based in the events and 0-based on the line: start at 5 sends POS=4
                // then SOL=1, switch to 6 sends POS=5, end at 7 sends SOL=0 then POS=6. VER lines
                // are filtered out because they can appear between these commands.
                Assert.Equal(new[] { "POS=4", "SOL=1", "POS=5", "SOL=0", "POS=6" }, host.Collector.Received.Skip(before).Where(line => line != "VER"));
                // After POS=6 the collector's tube counter reads 7.
                Assert.Equal(7, host.Collector.Tube);

                before = host.Collector.Received.Length;
                host.Collect(1, 200);
                // Tube 200 still goes out as POS=199, with no valve command, and the audit reports
                // that the last tube was reached.
                Assert.Equal(new[] { "POS=199" }, host.Collector.Received.Skip(before).Where(line => line != "VER"));
                Assert.Contains("The last available tube has been reached. Sequencer moved the arm to the initial position.", host.Audit);
                host.Driver.Disconnect();
            }
        }

        // A program's preflight checks the racks it sets: a used rack after an unused one is refused.
        [Fact]
        public void Preflight_RefusesARackAfterAnUnusedOne()
        {
            using (var host = new CollectorHost(simulationMode: "true"))
            {
                var context = new Mock<IRunContext> { DefaultValue = DefaultValue.Mock };
                // SetupProperty makes CustomData keep what the driver stores there, so it can
                // carry state from preflight begin through the rack events to preflight end.
                context.SetupProperty(c => c.CustomData);
                context.SetupGet(c => c.IsSemanticCheck).Returns(true);
                context.SetupGet(c => c.ProgramTime).Returns(new RetentionTime(0.0));
                // The first combination uses rack 3 after an unused rack 2 and must be refused;
                // the second uses racks 1 and 2 only and must pass.
                foreach (int[] racks in new[] { new[] { 96, 0, 96, 0, 0, 0 }, new[] { 96, 96, 0, 0, 0, 0 } })
                {
                    // Cleared each round, so the message checked belongs to this combination
                    // alone.
                    host.Audit.Clear();
                    host.Device.Raise(d => d.OnPreflightBegin += null, (object)new PreflightEventArgs(context.Object));
                    for (int i = 0; i < 6; i++)
                    {
                        var rack = host.Symbol<IIntProperty>("CreateProperty", "Rack" + (i + 1));
                        Mock.Get(rack).Raise(p => p.OnPreflightSetProperty += null, (object)new SetIntPropertyEventArgs(rack, racks[i], context.Object, new RetentionTime(0.0)));
                    }
                    host.Device.Raise(d => d.OnPreflightEnd += null, (object)new PreflightEventArgs(context.Object));
                    // Whether the message is expected follows from rack 2: 0 in the first round,
                    // 96 in the second.
                    Assert.Equal(racks[1] == 0, host.Audit.Contains("Illegal rack type combination in the positioner configuration parameters"));
                }
            }
        }

        // In simulation the driver connects and collects without a word on the line.
        [Fact]
        public void Simulation_SendsNothing()
        {
            using (var host = new CollectorHost(simulationMode: "true"))
            {
                host.Driver.Connect();
                host.Collect(1, 5);
                Mock.Get(host.Symbol<IStringProperty>("CreateProperty", "FirmwareVersion")).Verify(p => p.Update("(Simulation)"));
                Mock.Get(host.Symbol<IIntProperty>("CreateProperty", "TubePosition")).Verify(p => p.Update(5));
                // Gives any late write time to reach the collector before checking that nothing
                // arrived.
                Thread.Sleep(300);
                Assert.Empty(host.Collector.Received);
            }
        }

        // The configuration dialog's request; other requests get no answer.
        [Fact]
        public void SendReceive_ListsTheSerialPorts()
        {
            using (var host = new CollectorHost(simulationMode: "true"))
            {
                string answer;
                host.Driver.OnSendReceive(host.DDK.Object, "ListComPorts", out answer);
                // Port names are joined with '#', the form the configuration dialog splits.
                Assert.Equal(string.Join("#", System.IO.Ports.SerialPort.GetPortNames()), answer);
                host.Driver.OnSendReceive(host.DDK.Object, "Version", out answer);
                // Requests other than ListComPorts get an empty answer.
                Assert.Equal(string.Empty, answer);
            }
        }

        // A log that cannot be made is reported, and the driver starts all the same.
        [Fact]
        public void Logging_WithoutItsFolder_IsReported()
        {
            using (var host = new CollectorHost(simulationMode: "true", enableLogging: "true"))
            {
                // With logging on, creating the dump output fails during Init and is reported;
                // Connect still succeeds afterwards.
                Assert.Contains(host.Audit, text => text.StartsWith("Exception when creating dump output: ", StringComparison.Ordinal));
                host.Driver.Connect();
            }
        }
    }
}
