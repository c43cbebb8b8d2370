using System;
using System.Diagnostics;
using System.IO;
using Mivotor.Torrerix.IntegralSP;
using Driver = Mivotor.Torrerix.IntegralSS.Driver;
using Xunit;

namespace IntegralSS.Tests
{
    // Each test runs the sample-prep driver (003) in demo mode under the instrument-controller stand-in, as the
    // README starts it, and reads what the controller prints.
    [CollectionDefinition("IntegralSS controller", DisableParallelization = true)]
    public class ControllerCollection
    {
    }

    [Collection("IntegralSS controller")]
    public class IntegralSSDriverTests
    {
        private const string DriverID = "Mivotor.Integral.SS";
        private static readonly string[] DemoMode = { "Demo Mode=1" };

        // starts the module stand-in (stubs/IntegralModule) as SN0042, which the driver finds on USB, runs the test
        // with it and ends it
        private static void WithTheModule(Action<Process> test, string mode = "")
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Controller.Bin, "IntegralModule.exe") + "\" 0 SN0042" + mode)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process module = Process.Start(start))
            {
                try
                {
                    Environment.SetEnvironmentVariable("USB_DEVICES", "SSPA/SN0042=127.0.0.1:" + module.StandardOutput.ReadLine().Split(':')[1]);
                    test(module);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("USB_DEVICES", null);
                    module.Kill();
                }
            }
        }

        // The default configuration publishes the module; connected in demo mode, the simulated module
        // takes the loading pump's and the rotary valve's settings and the status polling reports them back.
        [Fact]
        public void DemoModule_PublishesItsSymbols_AndThePumpAndTheValveFollowTheirSettings()
        {
            string output = Controller.Run(DriverID, DemoMode, "set SamplePrep.Connected 1", "wait 2000", "updates off",
                "set SamplePrep.LoadingPump.FlowRate 1.5", "set SamplePrep.LoadingPump.Mode 1", "set SamplePrep.RotaryValve_1.SetPosition 3",
                "wait 3000", "get SamplePrep.LoadingPump.FlowRate", "get SamplePrep.LoadingPump.Mode", "get SamplePrep.RotaryValve_1.ActualPosition");

            Assert.Contains("symbol table: 45 device(s)", output);
            Assert.Contains("SamplePrep: Connected.", output);
            Assert.Contains("SamplePrep.LoadingPump.FlowRate = 1.5 mL/min", output);
            Assert.Contains("SamplePrep.LoadingPump.Mode = 1 (On)", output);
            Assert.Contains("SamplePrep: Rotary valve 1 set to position 3.", output);
            Assert.Contains("SamplePrep.RotaryValve_1.ActualPosition = 3 (3)", output);
        }

        // On a host whose culture writes a decimal comma, the configured flow rate and heater temperature are read as
        // the configuration writes them.
        [Fact]
        public void ConfiguredSetPoints_AreReadAlikeUnderACommaCulture()
        {
            string output;
            Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
            try
            {
                output = Controller.Run(DriverID, DemoMode, "set SamplePrep.Connected 1", "wait 3000", "updates off",
                    "get SamplePrep.LoadingPump.FlowRate", "get SamplePrep.VesselHeater.SetPoint");
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", null);
            }

            Assert.Contains("SamplePrep.LoadingPump.FlowRate = 1.0 mL/min", output);
            Assert.Contains("SamplePrep.VesselHeater.SetPoint = 40.0 ", output);
        }

        // A relay command with a duration switches the relay on (state 1) and back when the duration is over; the
        // serial number command reaches the module.
        [Fact]
        public void Commands_SwitchARelayForItsDuration_AndWriteTheSerialNumber()
        {
            string output = Controller.Run(DriverID, DemoMode, "set SamplePrep.Connected 1", "wait 2000", "updates off",
                "run Relay_1.Open Duration=2", "run SamplePrep.SetSerialNumber SetSerialNumber=SN42", "wait 1000",
                "get Relay_1.State", "wait 2500", "get Relay_1.State", "list SamplePrep");

            Assert.Contains("Relay_1.State = 1 (Closed)" + Environment.NewLine + "> wait 2500" + Environment.NewLine + "> get Relay_1.State"
                + Environment.NewLine + "Relay_1.State = 0 (Open)", output);
            // the serial number property of the DDK's standard set
            Assert.Matches(@"  SamplePrep\.\w*Serial\w* = SN42 ", output);
        }

        // A calibration runs on the module and its result becomes the current calibration value.
        [Fact]
        public void LoadingPumpCalibration_StoresTheVolumePerStroke()
        {
            string output = Controller.Run(DriverID, DemoMode, "set SamplePrep.Connected 1", "wait 2000", "updates off",
                "run LoadingPumpCalibration.StartLoadingPumpCal VolumePerPumpStroke=0.2", "wait 3000",
                "get LoadingPumpCalibration.LoadPumpVolPerStrokeCurVal");

            Assert.Contains("SamplePrep: Loading Pump calibration started.", output);
            Assert.Contains("SamplePrep: Calibration done.", output);
            Assert.Contains("LoadingPumpCalibration.LoadPumpVolPerStrokeCurVal = 0.2000 mL/stroke", output);
        }

        // The configuration library's hardware browse, over the controller's send/receive, lists the
        // module that the driver's enumeration finds on USB.
        [Fact]
        public void HardwareBrowse_ListsTheModulesTheDriverFinds()
        {
            string output;
            Environment.SetEnvironmentVariable("USB_DEVICES", "SSPA/SN0042=127.0.0.1:5999");
            try
            {
                output = Controller.Run(DriverID, DemoMode,
                    "send GetNumberOfValves", "dialog Mivotor.Torrerix.IntegralSP Mivotor.Torrerix.IntegralSP.Config.BrowseForHardware 5");
            }
            finally
            {
                Environment.SetEnvironmentVariable("USB_DEVICES", null);
            }

            Assert.Contains("answer: 7", output);
            Assert.Contains("<BrowseForHardware state=\"begin\" /> -> <HardwareList />", output);
            Assert.Contains("row of DataSourceGrViConnectedHardware: SN0042", output);
            Assert.Contains("<BrowseForHardware state=\"end\" /> -> <HardwareList />", output);
        }

        // The download dialog sends a firmware image over the driver's USB link to the module (the
        // stand-in stubs/IntegralModule) in 1024-byte blocks and then reads the module's firmware version.
        [Fact]
        public void FirmwareDownload_SendsTheImageToTheModule_AndReadsItsVersion()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[2500]);
            try
            {
                WithTheModule(module =>
                {
                    string output = Controller.Run(DriverID, DemoMode,
                        "dialog Mivotor.Torrerix.IntegralSP Mivotor.Torrerix.IntegralSP.Config.Download 15 " + file + " SN0042");

                    Assert.Contains("send/receive: StartDownloadFW#SN0042#" + file + " -> OK", output);
                    Assert.Contains("send/receive: DownloadFW -> OK" + Environment.NewLine + "  send/receive: DownloadFW -> OK"
                        + Environment.NewLine + "  send/receive: DownloadFW -> DONE", output);
                    Assert.Contains("send/receive: EndDownloadFW -> Firmware download completed.", output);
                    Assert.Contains("FirmwareVersion = 1.2.3", output);
                    Assert.Equal("firmware image received: 3072 bytes", module.StandardOutput.ReadLine());
                });
            }
            finally
            {
                File.Delete(file);
            }
        }

        // After a disconnect the firmware version is read from the module over a link of its own.
        [Fact]
        public void FirmwareVersion_AfterADisconnect_IsReadFromTheModule()
        {
            WithTheModule(module =>
            {
                string output = Controller.Run(DriverID, DemoMode, "set SamplePrep.Connected 1", "wait 2000", "updates off",
                    "set SamplePrep.Connected 0", "wait 1500", "send GetDownloadFW#SN0042");

                Assert.Contains("answer: 1.2.3", output);
            });
        }

        // The hardware options of a module on USB: with the pressure transducer's bit among the streams, the field
        // after the streams holds the transducer's type.
        [Fact]
        public void HardwareOptions_OfAUsbModule_HoldThePressureTransducersType()
        {
            WithTheModule(module =>
            {
                string answer;
                using (var driver = new Driver())
                    driver.OnSendReceive(null, new CommandHardwareOptions(false, "SN0042").GetXmlText(), out answer);

                string[] fields = CommandHardwareOptionsResponse.Create(answer).HardwareOptions.Split('#');
                Assert.Equal(new[] { "4294967295", "4294967295", "1" }, new[] { fields[0], fields[1], fields[2] });
            });
        }

        // A module that follows each reply at once with a frame of its own: the driver still reads each reply whole.
        [Fact]
        public void HardwareOptions_AreRead_WhenAnotherFrameFollowsEachReply()
        {
            WithTheModule(module =>
            {
                string answer;
                using (var driver = new Driver())
                    driver.OnSendReceive(null, new CommandHardwareOptions(false, "SN0042").GetXmlText(), out answer);

                string[] fields = CommandHardwareOptionsResponse.Create(answer).HardwareOptions.Split('#');
                Assert.Equal(new[] { "4294967295", "4294967295", "1" }, new[] { fields[0], fields[1], fields[2] });
            }, " chatty");
        }

        // On USB the module stand-in answers the driver's commands: the loading pump's deliver-volume start is done.
        [Fact]
        public void UsbModule_StartsTheLoadingPumpsDeliverVolume()
        {
            string file = Path.Combine(Path.GetTempPath(), "integralss-usb-test.xml");
            using (var driver = new Driver())
                File.WriteAllText(file, driver.Configuration.Replace("<Parameter name=\"Demo Mode\">1<", "<Parameter name=\"Demo Mode\">0<")
                    .Replace("<Address></Address>", "<Address>SN0042</Address>"));
            WithTheModule(module =>
            {
                string output = Controller.Run(DriverID, new[] { "--configuration \"" + file + "\"" }, "set SamplePrep.Connected 1",
                    "wait 2000", "run SamplePrep.StartLoadingPumpDeliverVolume Wait=0", "wait 2000");

                Assert.Contains("SamplePrep: Connected.", output);
                Assert.DoesNotContain("Comm err", output);
            });
        }

        // A sample's preflight applies the block rules; without BeginSSSamplePrep it does not run.
        [Fact]
        public void ASampleWithoutItsSamplePrepBlock_IsRefused()
        {
            string output = Controller.Run(DriverID, DemoMode, "updates off", "sample SamplePrep.StreamPosition=1");

            Assert.Contains("audit [Error] SamplePrep: The program has no BeginSSSamplePrep command.", output);
            Assert.Contains("controller: the driver's preflight refused the program; it does not run", output);
        }

        // A module that is not attached: the download is aborted at its start and the dialog keeps no firmware version.
        [Fact]
        public void FirmwareDownload_ToAModuleThatIsNotThere_Aborts()
        {
            string file = Path.GetTempFileName();
            try
            {
                string output = Controller.Run(DriverID, DemoMode, "dialog Mivotor.Torrerix.IntegralSP Mivotor.Torrerix.IntegralSP.Config.Download 3 " + file + " SN0042");

                Assert.Contains("send/receive: StartDownloadFW#SN0042#" + file + " -> ABORT", output);
                Assert.DoesNotContain("send/receive: DownloadFW", output);
                Assert.Contains("FirmwareVersion = " + Environment.NewLine, output);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }

    // The typed XML commands of the configuration library and the driver's copies understand each other.
    public class XmlCommandTests
    {
        private static string Ask(string request)
        {
            string answer;
            using (var driver = new Driver())
                driver.OnSendReceive(null, request, out answer);
            return answer;
        }

        [Fact]
        public void HardwareOptions_OfASimulatedModule_AreAllOptionsAndFirmware000()
        {
            string request = new CommandHardwareOptions(true, "SN0042").GetXmlText();
            Assert.Equal("HardwareOptions", Command.GetName(request));

            var response = CommandHardwareOptionsResponse.Create(Ask(request));

            Assert.Equal("4294967295#4294967295#0#0#0#0#0.0.0", response.HardwareOptions);
        }

        // A request the driver cannot read comes back as the driver's exception, which the library throws again with
        // its type and message.
        [Fact]
        public void FaultyRequest_IsRethrownOnTheLibrarySide()
        {
            string request = new CommandHardwareOptions(true, "SN0042").GetXmlText()
                .Replace(">true<", ">perhaps<");

            var error = Assert.Throws<InvalidOperationException>(() => CommandHardwareOptionsResponse.Create(Ask(request)));

            Assert.Contains("XML document", error.Message);
        }
    }
}

namespace IntegralSS.Tests
{
    using System.Collections.Generic;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using Moq;

    // The driver's preflight of a program, on a DDK test double: a sample program must hold one sample-prep block
    // and one stream selection; a manual run is not checked.
    public class PreflightTests
    {
        private static List<string> Preflight(bool manual)
        {
            var ddk = new Mock<IDDK> { DefaultValue = DefaultValue.Mock };
            var device = new Mock<IDevice> { DefaultValue = DefaultValue.Mock };
            var errors = new List<string>();
            ddk.Setup(d => d.CreateDevice(It.IsAny<string>(), It.IsAny<string>())).Returns(device.Object);
            device.Setup(d => d.AuditMessage(AuditLevel.Error, It.IsAny<string>())).Callback((AuditLevel level, string text) => errors.Add(text));
            var context = new Mock<IRunContext> { DefaultValue = DefaultValue.Mock };
            context.SetupGet(c => c.IsSample).Returns(!manual);
            context.SetupGet(c => c.IsManual).Returns(manual);
            context.SetupGet(c => c.IsReadyCheck).Returns(true);
            context.SetupGet(c => c.IsPreExecCheck).Returns(true);

            using (var driver = new Driver())
            {
                driver.Init(ddk.Object);
                device.Raise(d => d.OnPreflightBegin += null, new object[] { new PreflightEventArgs(context.Object) });
                device.Raise(d => d.OnPreflightEnd += null, new object[] { new PreflightEventArgs(context.Object) });
            }
            return errors;
        }

        [Fact]
        public void EmptySampleProgram_LacksTheSamplePrepBlockAndTheStream()
        {
            Assert.Equal(new[] { "The program has no BeginSSSamplePrep command.", "The program has no EndSSSamplePrep command.",
                "The program selects no stream." }, Preflight(false));
        }

        [Fact]
        public void ManualRun_IsNotChecked()
        {
            Assert.Empty(Preflight(true));
        }
    }
}
