/*
 * Runs a pump driver, a port-using driver and the DDK together through the controller's shared
 * FIFOs, all inside the test process. RunningPump wraps PumpTestDriver in a ControllerSide and
 * runs startup, configuration and init once for the whole test class. It keeps the published
 * symbol table, which several tests query by XPath. Each test writes elements into Command7_ or
 * Port7_ and waits with Expect for a matching element on Reply7_, Audit7_ or Port7_; anything read
 * before the match is dropped. The port tests start a second ControllerSide for PortUserTestDriver
 * and act as the controller themselves, passing requests by hand between the two DDKs.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using CmHelpers;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using Mivotor.Torrerix.Symbols;
using Xunit;

namespace DriverKit.Tests
{
    // A pump driver as drivers use the DDK (part 035) and CmHelpers (021): a flow handler with two eluents and its
    // ramp handler, a pressure channel with pump-ripple and linearity calculators, a diagnostics test command marked
    // with 021's symbol attributes, and an input port that other drivers may allocate.
    [DriverID("DriverKit.Tests.PumpTestDriver")]
    public class PumpTestDriver : IDriver, IPortProvidingDriver
    {
        /// <summary>
        /// The fields are public so tests can reach the created objects, their offsets and their
        /// device indices once Init has run.
        /// </summary>
        public IDevice Pump;
        public IFlowHandler Flow;
        public IChannel Pressure;
        public ICommand PumpTest;
        public IInputPort_Provider Leak;
        public IDDK DDK;

        public string Configuration { get; set; }

        public void Init(IDDK ddk)
        {
            DDK = ddk;
            Pump = ddk.CreateDevice("Pump", "test pump");
            // Flow values are limited to the range 0 to 10, so the tests' nominal flow of 1.5 is
            // accepted.
            Flow = Pump.CreateFlowHandler(ddk.CreateDouble(0, 10, 3), 2, 1);
            Mivotor.Torrerix.Symbols.IFlowRampHandler ramps = Flow.CreateFlowRampHandler();
            // With both flags set, the ramp handler itself reports the actual flow and the eluent
            // percentages at each sync, and the flow test expects exactly those updates with no
            // driver code of its own.
            ramps.UpdateFlowActual = true;
            ramps.UpdateSolventCompositions = true;

            Pressure = ddk.CreateChannel("Pressure", "pump pressure", ddk.CreateInt(0, 1000));
            // The 1.25 passed here is published in the symbol table as the channel's
            // defaultRippleLimit, and the calculator test reads it back.
            Pressure.CreatePumpRippleCalculator(0.5, 1.25, 0, 10, 2);
            // The last argument, 8, is published as NumberSegments, and the 2 comes back formatted
            // as slopeMax "2.000".
            Pressure.CreatePressureChannelLinearityCalculator(0, 5, 1, 0, 2, 3, null, 8);

            PumpTest = Pump.CreateCommand("Pump_Test_Run", "pump test");
            // The handler sends start information and a Passed result through the diagnostics
            // interface, both tagged with this command, and the diagnostics test reads them back
            // from Audit7_ and Reply7_.
            PumpTest.OnCommand += args =>
            {
                ddk.Diagnostics.AddStartInformation("SN-42", "inlet", PumpTest);
                ddk.Diagnostics.Stop(Mivotor.Torrerix.DDK.DiagnosticsV2.Result.Passed, PumpTest);
            };
            // These attributes are attached during Init, before the DDK sends the symbol table, so
            // they travel with the symbols they belong to.
            AttachCMDiagnosticsAttributes.AddStartCommandAttribute(PumpTest, "Pump test", true);
            AttachCMDiagnosticsAttributes.AddAbortCommandAttribute(Pump.CreateCommand("Pump_Test_Abort", "abort the pump test"));
            AttachTrayAttributes.AddTrayDescription(Pump, "no tray");
            // Both attributes go on the flow value property, which the symbol table lists as
            // Property Value inside Struct Flow.
            AttachCMPredPerformanceAttributes.AddCounterTypeAttribute(Flow.FlowValueProperty, PredPerfCounterType.Downwards);
            AttachCMPredPerformanceAttributes.AddIntervalFormatAttribute(Flow.FlowValueProperty, EIntervalFormat.if_inWeeks);
        }

        public void InitPorts(IDDK ddk)
        {
            // PortUserTestDriver later allocates this port by the identifier made of the
            // controller name, a backslash and "Leak".
            Leak = ddk.CreateInputPort(this, "Leak");
        }

        public void Exit()
        {
        }

        public void Connect()
        {
        }

        public void Disconnect()
        {
        }
    }

    // A driver that uses other drivers' ports.
    [DriverID("DriverKit.Tests.PortUserTestDriver")]
    public class PortUserTestDriver : IDriver, IPortUsingDriver
    {
        /// <summary>
        /// OnRevoked sets this, and the input-port test checks it against the very port instance it
        /// allocated.
        /// </summary>
        public IPort_User Revoked;
        public IDDK DDK;

        public string Configuration { get; set; }

        public void Init(IDDK ddk)
        {
            DDK = ddk;
            // RunningPump.Start on this driver still waits for a DefineSymbols reply, which the
            // DDK sends after Init.
            ddk.CreateDevice("Detector", "test detector");
        }

        public void Exit()
        {
        }

        public void Connect()
        {
        }

        public void Disconnect()
        {
        }

        public void OnRevoked(IPort_User port)
        {
            Revoked = port;
        }
    }

    // The pump driver's DDK, started, configured and initialized by the controller.
    public sealed class RunningPump : IDisposable
    {
        /// <summary>
        /// The instance is handed to ControllerSide, so the tests reach the same objects that the
        /// DDK initialized.
        /// </summary>
        public readonly PumpTestDriver Driver = new PumpTestDriver();
        public readonly ControllerSide Controller;
        public readonly XmlDocument SymbolTable;

        public RunningPump()
        {
            Controller = new ControllerSide(Driver, "DriverKit.Tests.PumpTestDriver");
            SymbolTable = Start(Controller);
        }

        /// <summary>Start-up, configuration and init; returns the symbol table the DDK publishes.</summary>
        public static XmlDocument Start(ControllerSide controller)
        {
            // The steps run in a fixed order: startup with the process id and the DDK assembly
            // path, then configuration, then InitDriver. None of the earlier replies is awaited,
            // because the Expect below skips them while it waits for DefineSymbols.
            controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, System.Diagnostics.Process.GetCurrentProcess().Id),
                typeof(DDK).Assembly.Location);
            controller.Send("Command7_", new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0),
                "<Configuration><Driver timebase=\"1\" timebaseName0=\"Instrument\" /></Configuration>");
            controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0));
            var symbolTable = new XmlDocument();
            // Item2 is the text payload, which here holds the symbol table XML.
            symbolTable.LoadXml(controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.DefineSymbols).Item2);
            return symbolTable;
        }

        public void Dispose()
        {
            Controller.Dispose();
        }
    }

    /// <summary>
    /// xUnit builds one RunningPump for all tests in this class and disposes it after the last one,
    /// so each test sees the state that earlier tests left behind.
    /// </summary>
    public class DDKPumpTests : IClassFixture<RunningPump>
    {
        private readonly RunningPump m_Pump;

        public DDKPumpTests(RunningPump runningPump)
        {
            m_Pump = runningPump;
        }

        private ControllerSide Controller
        {
            get { return m_Pump.Controller; }
        }

        [Fact]
        public void FlowAndEluentSets_ReachTheRampHandler_AndComeBackAtTheSync()
        {
            XmlNode pump = m_Pump.SymbolTable.SelectSingleNode("/Driver/Device[@Name='Pump']");
            Assert.NotNull(pump.SelectSingleNode("Struct[@Name='Flow']/Property[@Name='Flow']"));
            Assert.NotNull(pump.SelectSingleNode("Struct[@Name='%B']/Property[@Name='Equate']"));

            IFlowHandler flow = m_Pump.Driver.Flow;
            int device = m_Pump.Driver.Pump.Index;
            // an eluent name is echoed at once
            Controller.Send("Command7_", new SetStringPropertyFE("Water", flow.EquateProperties[1].Offset, device) { Context = -1 }, "Water");
            Controller.Expect("Reply7_", (e, t) => e is SetStringPropertyFE && e.Index == flow.EquateProperties[1].Offset && t == "Water");

            // flow and %B take effect at the next sync; %A is the rest of the flow
            Controller.Send("Command7_", new SetDoublePropertyFE(1.5, flow.FlowNominalProperty.Offset, device) { Context = -1 });
            Controller.Send("Command7_", new SetDoublePropertyFE(30, flow.ComponentProperties[1].Offset, device) { Context = -1 });
            Controller.Send("Command7_", new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Sync, 0) { Context = 1 });
            // The predicate compares the offset and the exact double value. Exact equality holds
            // here because 1.5 and 70 are exactly representable.
            Func<IDoubleProperty, double, Func<FifoElement, string, bool>> update = (property, value) => (e, t) =>
                e is SetDoublePropertyFE && e.Index == property.Offset && ((SetDoublePropertyFE)e).Value == value;
            Controller.Expect("Reply7_", update(flow.FlowValueProperty, 1.5));
            Controller.Expect("Reply7_", update(flow.ComponentProperties[0], 70));
        }

        [Fact]
        public void ADiagnosticsRun_IsAnnouncedWithItsModuleAndItsResult()
        {
            ICommand test = m_Pump.Driver.PumpTest;
            // The DiagnosticsStarted broadcast is written to Command7_ before the command, so the
            // DDK reads it first.
            Controller.Send("Command7_", new BroadcastFE
            {
                DeviceIndex = test.Device.Index, Context = 1, RunContextID = -1,
                Broadcast = (int)Broadcast.DiagnosticsStarted, Subtype = (int)Broadcast.DiagnosticsStarted,
            });
            Controller.Send("Command7_", new ExecCommandFE { DeviceIndex = test.Device.Index, Index = test.Index, Context = -1 });

            // serial number, location and the command name without "_Test_Run"
            var start = Controller.Expect("Audit7_", (e, t) => e.Type == FifoElement_Type.AddStartInformationDiagnostics);
            Assert.Equal("SN-42\0inlet\0Pump", start.Item2);
            Assert.Equal(test.Device.Index, start.Item1.DeviceIndex);
            var stop = Controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.DiagnosticsStopped);
            // The diagnostics result travels in the Subtype of the DiagnosticsStopped element.
            Assert.Equal((int)Mivotor.Torrerix.DDK.DiagnosticsV2.Result.Passed, stop.Item1.Subtype);
        }

        [Fact]
        public void CalculatorSettingsArePublished_AndATuneReportIsHandedToTheController()
        {
            XmlNode pressure = m_Pump.SymbolTable.SelectSingleNode("/Driver/Channel[@Name='Pressure']");
            Assert.Equal("1.25", pressure.SelectSingleNode("PumpRipple/@defaultRippleLimit").Value);
            Assert.Equal("8", pressure.SelectSingleNode("LinearityCalculator/@NumberSegments").Value);
            Assert.Equal("2.000", pressure.SelectSingleNode("LinearityCalculator/@slopeMax").Value);
            // a channel has a noise/drift or a pump-ripple calculator, not both
            Assert.Throws<NotSupportedException>(() => m_Pump.Driver.Pressure.CreateNoiseDriftCalculator(0.1, 3, 0.03, 2, 2, 0.8, 20, 1));

            byte[] report = Encoding.UTF8.GetBytes("<TuneReport>ok</TuneReport>");
            m_Pump.Driver.DDK.SaveTuneReport(new MemoryStream(report), new TuneReportMetaData
            {
                ReportBaseName = "Tune", Started = new DateTime(2020, 1, 2), Ended = new DateTime(2020, 1, 3), UserName = "tester", IsSuccessfull = true,
            });
            var saved = Controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.SaveTuneReport);
            // temp file, instrument, first device, report name, start, end, user, result
            string[] fields = saved.Item2.Split('\0');
            try
            {
                Assert.Equal(new[] { "Instrument", "Pump", "Tune" }, fields.Skip(1).Take(3));
                Assert.Equal(new[] { "tester", "Passed" }, fields.Skip(6));
                // The temp file must hold the report bytes unchanged, and the element's Hash must
                // be their SHA-256.
                Assert.Equal(report, File.ReadAllBytes(fields[0]));
                Assert.Equal(SHA256.Create().ComputeHash(report), ((SaveTuneReportFE)saved.Item1).Hash);
            }
            finally
            {
                // The temp file is deleted in finally, so it is removed even when an assertion
                // fails.
                File.Delete(fields[0]);
            }
        }

        [Fact]
        public async Task AnInputPort_IsAllocatedByAnotherDriver_AndItsStateReachesThatDriver()
        {
            var userDriver = new PortUserTestDriver();
            // The second DDK gets its own FIFOs under a different GUID-based Name, so the two
            // instances do not collide.
            using (var user = new ControllerSide(userDriver, "DriverKit.Tests.PortUserTestDriver"))
            {
                RunningPump.Start(user);
                string identifier = Controller.Name + "\\Leak";
                // AllocatePort makes the user DDK send an Alloc_Port request on its Reply7_. The
                // test plays the controller and forwards that request to the pump's DDK.
                var port = (InputPort_User)userDriver.DDK.AllocatePort(userDriver, PortTypes.Input, identifier);

                // the controller hands the request on to the providing driver, naming the allocating one
                string request = user.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.Alloc_Port).Item2;
                // The request gets a ByDriver element naming the allocating driver, inserted
                // before the closing tag, and is written to the pump's Port7_.
                Controller.Send("Port7_", new FifoElement(FifoElement_Type.AllocatePort, 0, 0),
                    request.Replace("</AllocatePort>", "<ByDriver>" + user.Name + "</ByDriver></AllocatePort>"));
                var reply = Controller.Expect("Port7_", (e, t) => e.Type == FifoElement_Type.AllocatePort_Reply);
                // The reply carries its error code in DeviceIndex and the port identifier as text.
                Assert.Equal((int)FifoElement_Error.NoError, reply.Item1.DeviceIndex);
                Assert.Equal(identifier, reply.Item2);
                Assert.Equal(new[] { user.Name }, m_Pump.Driver.Leak.AllocatedBy);

                // a changed input goes out as a state update; the user's status call is answered from it
                m_Pump.Driver.Leak.Update(true);
                string state = Controller.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.UpdateState).Item2;
                // GetStatus blocks until its call is answered, so it runs on a task while the test
                // relays the answer.
                Task<bool> status = Task.Run(() => port.GetStatus());
                string call = user.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.DDKImpl_EXECUTE_CALL).Item2;
                // The call text comes back with a Result element holding the state taken from
                // UpdateState, so GetStatus returns true.
                user.Send("Port7_", new FifoElement(FifoElement_Type.PortUserExecuteCall, 0, 0),
                    call.Replace("</ExecuteCall>", "<Result>" + XElement.Parse(state).Element("Parameter").Value + "</Result></ExecuteCall>"));
                Assert.True(await status);   // GetStatus gives up by itself after 10 s

                // taking the port away tells the using driver
                user.Send("Port7_", new FifoElement(FifoElement_Type.RevokePortByName, 0, 0),
                    "<RevokePort><PortIdentifier>" + identifier + "</PortIdentifier></RevokePort>");
                // The user DDK answers on the same FIFO with a RevokePortByName element. The
                // assertion after it relies on OnRevoked having run by the time that answer
                // arrives.
                user.Expect("Port7_", (e, t) => e.Type == FifoElement_Type.RevokePortByName);
                Assert.Same(port, userDriver.Revoked);
            }
        }

        // A pump-flow port's user asks for the pump's type; the controller's answer ends the call.
        [Fact]
        public async Task APumpFlowPortsUser_GetsThePumpsType()
        {
            var userDriver = new PortUserTestDriver();
            using (var user = new ControllerSide(userDriver, "DriverKit.Tests.PortUserTestDriver"))
            {
                RunningPump.Start(user);
                // The Alloc_Port request from this call is never relayed; the Expect below drops
                // it while it waits for the execute call.
                var port = (PumpFlowPort_User)userDriver.DDK.AllocatePort(userDriver, PortTypes.PumpFlow, Controller.Name + "\\Flow");
                Task<int> type = Task.Run(() => port.GetPumpFlowPortType());
                string call = user.Expect("Reply7_", (e, t) => e.Type == FifoElement_Type.DDKImpl_EXECUTE_CALL).Item2;
                user.Send("Port7_", new FifoElement(FifoElement_Type.PortUserExecuteCall, 0, 0),
                    call.Replace("</ExecuteCall>", "<Result>1</Result></ExecuteCall>"));
                Assert.Equal(1, await type);   // the call gives up by itself after 10 s
            }
        }

        // Part 021's symbol attributes reach the host with the symbols they were attached to.
        [Fact]
        public void CmHelpersSymbolAttributes_ArePublishedWithTheirSymbols()
        {
            XmlNode pump = m_Pump.SymbolTable.SelectSingleNode("/Driver/Device[@Name='Pump']");
            // Attributes returns one "Category:Value" string per Attribute element, in document
            // order.
            Assert.Equal(new[] { "258:no tray" }, Attributes(pump));
            // start command (kind 0) with its test name and "can be scheduled"; abort command (kind 1)
            Assert.Equal(new[] { "320:0", "321:Pump test", "323:1" }, Attributes(pump.SelectSingleNode("Command[@Name='Pump_Test_Run']")));
            Assert.Equal(new[] { "320:1" }, Attributes(pump.SelectSingleNode("Command[@Name='Pump_Test_Abort']")));
            // predictive-performance counter type (Downwards) and interval format (weeks)
            Assert.Equal(new[] { "304:1", "306:1" }, Attributes(pump.SelectSingleNode("Struct[@Name='Flow']/Property[@Name='Value']")));
        }

        private static string[] Attributes(XmlNode symbol)
        {
            // The value comes from the Value attribute when there is one, otherwise from the
            // element's text. For example, Category 258 with the text "no tray" gives "258:no
            // tray".
            return symbol.SelectNodes("Attribute").Cast<XmlElement>()
                .Select(a => a.GetAttribute("Category") + ":" + (a.HasAttribute("Value") ? a.GetAttribute("Value") : a.InnerText)).ToArray();
        }
    }
}
