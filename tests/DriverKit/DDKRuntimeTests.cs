/*
 * Drives a DDK in the test process from the instrument controller's side. ControllerSide opens the
 * seven named shared FIFOs on a background task while DDK.Init starts, so both ends meet within
 * the DDK's waiting time. Send writes elements, and Expect reads until a predicate matches,
 * dropping everything before the match. RunningDDK runs startup, configuration and init once and
 * keeps each reply for the DDKRuntimeTests fixture. Those tests send property sets, commands, a
 * time table and send/receive requests and check what comes back. DDKShutdownTests makes its own
 * ControllerSide, so shutting it down leaves the shared fixture running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using Mivotor.Torrerix.Symbols;
using SharedFifoAPI;
using Xunit;

namespace DriverKit.Tests
{
    // A driver as drivers use the DDK (part 035): one device with a property, a command, a time-table handler, an
    // inject handler whose tray layout is published, and the send/receive pass-through.
    [DriverID("DriverKit.Tests.RuntimeTestDriver")]
    public class RuntimeTestDriver : IDriver, IDriverSendReceive
    {
        public IDevice Device;
        public IIntProperty Speed;
        public IDoubleProperty Temperature;
        public ICommand Home;
        public IChannel Signal;
        /// <summary>
        /// This stays null until a time table arrives, and the time-table test polls it to see when
        /// the handler has run.
        /// </summary>
        public double? InterpolatedTemperature;
        /// <summary>
        /// Exit sets this, and the shutdown test reads it after Dispose.
        /// </summary>
        public bool Exited;

        public string Configuration { get; set; }

        public void Init(IDDK ddk)
        {
            Device = ddk.CreateDevice("Sampler", "test sampler");
            Speed = Device.CreateProperty("Speed", "speed", ddk.CreateInt(0, 100));
            // The handler echoes the new value with Update, which the controller sees as a
            // SetIntPropertyFE on Reply7_, and it writes an audit line such as "Speed set to 42".
            Speed.OnSetProperty += args =>
            {
                int? value = ((SetIntPropertyEventArgs)args).NewValue;
                Speed.Update(value);
                Device.AuditMessage(AuditLevel.Information, "Speed set to " + value);
            };
            Temperature = Device.CreateProperty("Temperature", "temperature", ddk.CreateDouble(0, 200, 1));
            Home = Device.CreateCommand("Home", "move home");
            Home.OnCommand += args => Device.AuditMessage(AuditLevel.Information, "Homing");
            // With the test's records at 100 → 10.0 and 300 → 30.0, interpolating at 200 gives
            // 20.0.
            Device.OnSetTimeTable += args => InterpolatedTemperature =
                args.TimeTable.Interpolate(new RetentionTime(200), Temperature, TimeTableSingularityTreatment.UsePrevious);

            // The rack layout built here is written with WriteInjectionTrayDescription during
            // Init, and RunningDDK captures it from the WriteInjectionTrayDescriptionFE reply.
            IInjectHandler inject = Device.CreateInjectHandler(ddk.CreateDouble(0, 100, 1), ddk.CreateInt(1, 40));
            IRackLayoutDescriptionBuilder rack = inject.CreateRackLayoutDescriptionBuilder();
            ITray tray = rack.AddTray("Carousel", 0, 0);
            tray.SetEllipsoidForm(37, 39);
            ITubesGroup group = tray.AddTubesGroup();
            group.SetEllipsoidForm(2.5, 2.5);
            group.AddArc(40, 17.75, 17.75, 17, 270, 9).AddEnumeration("%p%", 1, 1);
            Device.WriteInjectionTrayDescription(rack.Description);

            Signal = ddk.CreateChannel("Signal", "detector signal", ddk.CreateInt(-100000, 100000));
        }

        public void Exit()
        {
            Exited = true;
        }

        public void Connect()
        {
        }

        public void Disconnect()
        {
        }

        public void OnSendReceive(IDDK ddk, string inputString, out string outputString)
        {
            // The answer goes back to the controller, which the send/receive test sees as "echo:"
            // followed by its request.
            outputString = "echo:" + inputString;
        }
    }

    // The instrument controller's side of one DDK: the seven FIFOs, opened while the DDK starts.
    public sealed class ControllerSide : IDisposable
    {
        /// <summary>
        /// Each name is joined with Name to form the shared FIFO name, so every ControllerSide has
        /// its own set.
        /// </summary>
        public static readonly string[] FifoNames = { "Audit7_", "Command7_", "GetConfig7_", "Reply7_", "Preflight7_", "Port7_", "AsyncTasks7_" };
        public readonly Dictionary<string, SharedFifo> Fifos = new Dictionary<string, SharedFifo>();
        public readonly DDK DDK = new DDK();
        public readonly RuntimeTestDriver Driver;
        /// <summary>
        /// Eight hex characters from a new GUID make the name differ between instances, so the
        /// FIFOs of the fixture, the shutdown test and the port users stay apart.
        /// </summary>
        public readonly string Name = "RuntimeTest" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ControllerSide() : this(new RuntimeTestDriver(), "DriverKit.Tests.RuntimeTestDriver")
        {
        }

        /// <summary>The DDK of another test driver (Driver stays null).</summary>
        public ControllerSide(IDriver driver, string driverID)
        {
            // This is null when the driver is not a RuntimeTestDriver, as with the pump and
            // port-user drivers.
            Driver = driver as RuntimeTestDriver;
            // every DDK thread gives the controller one second to open its FIFO, so the opening starts first
            Task opening = Task.Run(() =>
            {
                foreach (string fifo in FifoNames)
                {
                    var shared = new SharedFifo();
                    // Each Open may wait up to 5000 ms. A failed assertion faults the task, and
                    // opening.Wait rethrows that failure wrapped in an AggregateException.
                    Assert.Equal(SharedFifo_Result.Success, shared.Open(fifo + Name, 5000));
                    Fifos[fifo] = shared;
                }
            });
            DDK.Init(driver, driverID, Name, false, "Instrument");
            // Once the wait returns, all seven FIFOs are in Fifos, so Send and Expect can index
            // them.
            opening.Wait();
        }

        public void Send(string fifo, FifoElement element, string text = null)
        {
            // The overload with text is used only when text is given.
            Assert.Equal(SharedFifo_Result.Success, text == null ? Fifos[fifo].Write(element) : Fifos[fifo].Write(element, text));
        }

        public void Send(string fifo, FifoElement element, byte[] data)
        {
            Assert.Equal(SharedFifo_Result.Success, Fifos[fifo].Write(element, data));
        }

        /// <summary>Reads the FIFO until an element matches; the others are dropped.</summary>
        public Tuple<FifoElement, string, byte[]> Expect(string fifo, Func<FifoElement, string, bool> match)
        {
            // The total budget is 10 s. Each wait lasts at most 200 ms, so the clock is checked
            // regularly even when nothing arrives.
            var stopwatch = Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < 10000)
            {
                if (Fifos[fifo].WaitForData(200, IntPtr.Zero) != SharedFifo_Result.Success)
                    continue;
                FifoElement element = null;
                string text = null;
                byte[] data = null;
                // Non-matching elements are consumed here and lost. A test that needs two elements
                // from one FIFO must therefore expect them in the order they are sent.
                Fifos[fifo].Read(ref element, ref text, ref data);
                if (match(element, text))
                    return Tuple.Create(element, text, data);
            }
            throw new TimeoutException("nothing matching arrived on " + fifo + Name);
        }

        public void Dispose()
        {
            // Shutdown is acknowledged by a Startup element with Subtype 2. Only after that are
            // the FIFO files deleted.
            Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Shutdown, 0));
            Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.Startup && e.Subtype == 2);
            foreach (SharedFifo fifo in Fifos.Values)
                fifo.Delete();
        }
    }

    // Start-up, configuration and init as the controller drives them; what they sent is kept for the tests.
    public sealed class RunningDDK : IDisposable
    {
        public readonly ControllerSide Controller = new ControllerSide();
        public readonly bool EventFileMade;
        public readonly FifoElement StartupReply;
        public readonly FifoElement ConfigurationReply;
        public readonly XmlDocument SymbolTable = new XmlDocument();
        public readonly string InjectionTray;

        public RunningDDK()
        {
            string name = Controller.Name;
            // The check runs right after the ControllerSide is built, before any command. The path
            // combines the driver ID and the controller name.
            EventFileMade = File.Exists(Win32API.NamedEvent.SharedFilePath("DDKHost7_DriverKit.Tests.RuntimeTestDriver|" + name, ".event"));

            Controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, Process.GetCurrentProcess().Id),
                typeof(DDK).Assembly.Location);
            // The startup reply carries the process id in DeviceIndex, as the first test asserts.
            StartupReply = Controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.Startup).Item1;

            Controller.Send("Command7_", new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0),
                "<Configuration><Driver timebase=\"1\" timebaseName0=\"Instrument\" /></Configuration>");
            // The configuration reply arrives on Command7_, not on Reply7_.
            ConfigurationReply = Controller.Expect("Command7_", (e, t) => e.Type == FifoElement_Type.Configuration).Item1;

            Controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0));
            // The tray description is sent before DefineSymbols. Waiting for the symbols first
            // would drop it.
            InjectionTray = Controller.Expect("Reply7_", (e, t) => e is WriteInjectionTrayDescriptionFE).Item2;
            SymbolTable.LoadXml(Controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.DefineSymbols).Item2);
        }

        public void Dispose()
        {
            Controller.Dispose();
        }
    }

    public class DDKRuntimeTests : IClassFixture<RunningDDK>
    {
        private readonly RunningDDK m_DDK;

        public DDKRuntimeTests(RunningDDK runningDDK)
        {
            m_DDK = runningDDK;
        }

        private ControllerSide Controller
        {
            get { return m_DDK.Controller; }
        }

        [Fact]
        public void StartupConfigurationAndInit_PublishTheDriversSymbolTable()
        {
            Assert.True(m_DDK.EventFileMade);
            Assert.Equal(Process.GetCurrentProcess().Id, m_DDK.StartupReply.DeviceIndex);
            Assert.Equal((int)FifoConfiguration_Command.SetConfiguration, m_DDK.ConfigurationReply.Subtype);
            Assert.Equal(1, m_DDK.ConfigurationReply.DeviceIndex);

            // The device is found by name only, whatever its element name is. Connected is not
            // created in Init, so this checks a symbol that the DDK publishes by itself.
            XmlNode device = m_DDK.SymbolTable.SelectSingleNode("/Driver/*[@Name='Sampler']");
            Assert.NotNull(device);
            Assert.NotNull(device.SelectSingleNode("*[@Name='Speed']"));
            Assert.NotNull(device.SelectSingleNode("*[@Name='Home']"));
            Assert.NotNull(device.SelectSingleNode("*[@Name='Connected']"));
        }

        [Fact]
        public void SettingAPropertyAndRunningACommand_ReachTheDriverAndComeBack()
        {
            IIntProperty speed = Controller.Driver.Speed;
            // The element addresses the property by its offset and its device index.
            Controller.Send("Command7_", new SetIntPropertyFE(42, speed.Offset, speed.Device.Index) { Context = -1 });
            var update = (SetIntPropertyFE)Controller.Expect("Reply7_", (e, t) => e is SetIntPropertyFE && e.Index == speed.Offset).Item1;
            Assert.Equal(42, update.Value);
            // The audit Expect matches on the "Speed" prefix, so other audit messages on the FIFO
            // are skipped.
            Assert.Equal("Speed set to 42", Controller.Expect("Audit7_", (e, t) => e.Type == FifoElement_Type.AuditMessage && t.StartsWith("Speed")).Item2);

            ICommand home = Controller.Driver.Home;
            Controller.Send("Command7_", new ExecCommandFE { DeviceIndex = home.Device.Index, Index = home.Index, Context = -1 });
            Assert.Equal((int)AuditLevel.Information, Controller.Expect("Audit7_", (e, t) => t == "Homing").Item1.Subtype);
        }

        [Fact]
        public void ChannelData_FlowsFromAcquisitionOnToTheEndOfData()
        {
            IChannel signal = Controller.Driver.Signal;
            // Data sent before acquisition-on is dropped, so the first IntDataFE holds only 5 and
            // -6.
            signal.UpdateData(0, new[] { 1 });   // before acquisition-on: dropped
            Controller.Send("Command7_", new ExecCommandFE { DeviceIndex = signal.Index, Index = signal.AcquisitionOnCommand.Index, Context = -1 });
            // Acquisition-on is confirmed by the acquisition state property changing to Preparing.
            Controller.Expect("Reply7_", (e, t) => e is SetIntPropertyFE && e.DeviceIndex == signal.Index
                && e.Index == signal.AcquisitionStateProperty.Offset && ((SetIntPropertyFE)e).Value == (int)AcquisitionState.Preparing);

            signal.UpdateData(0, new[] { 5, -6 });
            byte[] data = Controller.Expect("Reply7_", (e, t) => e is IntDataFE && e.DeviceIndex == signal.Index).Item3;
            // The binary payload holds the samples as consecutive 4-byte integers.
            Assert.Equal(new[] { 5, -6 }, new[] { BitConverter.ToInt32(data, 0), BitConverter.ToInt32(data, 4) });

            Controller.Send("Command7_", new ExecCommandFE { DeviceIndex = signal.Index, Index = signal.AcquisitionOffCommand.Index, Context = -1 });
            // NoMoreData is sent after acquisition-off, and the controller sees it as a NoMoreData
            // element for this channel.
            signal.NoMoreData();
            Controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.NoMoreData && e.DeviceIndex == signal.Index);
        }

        [Fact]
        public void ATimeTableFromTheController_IsInterpolatedForTheDriver()
        {
            IDoubleProperty temperature = Controller.Driver.Temperature;
            // records: int32 time (1/100 s), int32 property offset, double value
            var data = new MemoryStream();
            var writer = new BinaryWriter(data);
            foreach (var entry in new[] { Tuple.Create(100, 10.0), Tuple.Create(300, 30.0) })
            {
                writer.Write(entry.Item1);
                writer.Write(temperature.Offset);
                writer.Write(entry.Item2);
            }
            // The records go as the element's binary payload, addressed to the temperature's
            // device.
            Controller.Send("Command7_", new FifoElement(FifoElement_Type.DevSetTimeTable, 0, temperature.Device.Index) { Context = -1 }, data.ToArray());

            var stopwatch = Stopwatch.StartNew();
            // The handler runs on a DDK thread, so the test polls for up to 10 s. After a timeout
            // the value is still null and Assert.Equal fails.
            while (Controller.Driver.InterpolatedTemperature == null && stopwatch.ElapsedMilliseconds < 10000)
                System.Threading.Thread.Sleep(10);
            Assert.Equal(20.0, Controller.Driver.InterpolatedTemperature);
        }

        [Fact]
        public void SendReceive_IsAnsweredByTheDriverOnTheCommandFifo()
        {
            // The answer keeps Subtype 5 and DeviceIndex 0 and comes back on Command7_.
            Controller.Send("Command7_", new FifoElement(FifoElement_Type.SendReceive, 5, 0), "ListComPorts");
            var answer = Controller.Expect("Command7_", (e, t) => e.Type == FifoElement_Type.SendReceive);
            Assert.Equal(new[] { 5, 0 }, new[] { answer.Item1.Subtype, answer.Item1.DeviceIndex });
            Assert.Equal("echo:ListComPorts", answer.Item2);
        }

        [Fact]
        public void TheInjectHandlersRackLayout_IsPublishedAsTrayDescription()
        {
            Assert.False(string.IsNullOrEmpty(m_DDK.InjectionTray));
            Assert.Contains("Carousel", m_DDK.InjectionTray);
        }
    }

    public class DDKShutdownTests
    {
        [Fact]
        public void Shutdown_ExitsTheDriverAndRemovesTheFifos()
        {
            // This controller is not the fixture's, because disposing it shuts its DDK down.
            var controller = new ControllerSide();
            controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, Process.GetCurrentProcess().Id),
                typeof(DDK).Assembly.Location);
            controller.Send("Command7_", new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0),
                "<Configuration><Driver timebase=\"1\" /></Configuration>");
            controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0));
            controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.DefineSymbols);

            // The file paths are taken before Dispose, which deletes the FIFOs.
            string[] files = controller.Fifos.Values.Select(f => f.FilePath).ToArray();
            controller.Dispose();
            Assert.True(controller.Driver.Exited);
            // the FIFOs are deleted right after the shutdown reply
            var stopwatch = Stopwatch.StartNew();
            // The FIFO files are polled for up to 5 s.
            while (files.Any(File.Exists) && stopwatch.ElapsedMilliseconds < 5000)
                System.Threading.Thread.Sleep(10);
            Assert.DoesNotContain(files, File.Exists);
        }
    }
}
