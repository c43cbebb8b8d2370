using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Agilent.Analytical.WS7890.Client;
using GC7890Communication;
using Xunit;
using Xunit.Abstractions;

namespace GC7890.Tests
{
    /// <summary>
    /// The driver (040) as the controller stand-in runs it in the driver host, against a GC stand-in on the GC's
    /// port 9110: the configuration the dialog retrieves gives the device tree, the driver connects, an
    /// injection starts the GC's run and the detector's signal arrives as data.
    /// </summary>
    [Collection("GC")]
    public class DriverRunTests
    {
        private readonly GCDeviceFixture m_GC;
        private readonly ITestOutputHelper m_Output;
        private readonly string m_BinDir = Path.GetDirectoryName(typeof(Communication).Assembly.Location);

        public DriverRunTests(GCDeviceFixture gc, ITestOutputHelper output)
        {
            m_GC = gc;
            m_Output = output;
        }

        private Process Mono(string arguments)
        {
            return Process.Start(new ProcessStartInfo("mono", arguments)
            {
                WorkingDirectory = m_BinDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            });
        }

        /// <summary>The configuration the dialog retrieves from the GC stand-in of the fixture, saved to a file.</summary>
        private string SaveConfiguration(string name)
        {
            string configuration = Path.Combine(Path.GetTempPath(), name);
            Communication.CreateCommunication("127.0.0.1", (uint)m_GC.Port);
            try
            {
                string answer;
                new GC7890Driver.GC7890SystemDriver().OnSendReceive(null, "RetrieveConfiguration#127.0.0.1#" + m_GC.Port, out answer);
                File.WriteAllText(configuration, answer);
            }
            finally
            {
                Communication.DestroyCommunication();
            }
            return configuration;
        }

        [Fact]
        public void Driver_ConnectsShowsTheModulesAndAcquiresTheSignalOfARun()
        {
            string output = RunWithTheSampler("gc7890-run-test.xml", out _, "set GC.Connected 1", "list FrontInlet", "list GC", "updates off",
                "run GC_1.AcquisitionOn", "run FrontInjector.Inject", "wait 6000", "run GC_1.AcquisitionOff", "quit");

            Assert.Contains("symbol table: 6 device(s)", output);
            Assert.Contains("FrontInlet.Temperature.Value = 250.0", output);
            Assert.Contains("GC.Temperature.Value", output);
            Assert.Contains("GC: Connected.", output);
            Assert.Contains("Sequencer: Idle -> Injecting on CM_INJECT", output);
            Assert.Contains("data GC_1: DoubleData2", output);
            Assert.Contains("driver host ended (exit code 0)", output);
        }

        /// <summary>
        /// Runs the controller's commands on a configuration saved as the given name, against a GC stand-in with its
        /// sampler; hands back the controller's output and the method the GC holds after them. The commands go to the
        /// controller's input one by one, as a user types them: the one after "set GC.Connected 1" waits until the
        /// driver has said both that it is connected and that the GC is ready, in whichever order they come (the GC is
        /// not ready for its first seconds, and a connection on a busy machine takes longer).
        /// </summary>
        private string RunWithTheSampler(string name, out Method method, params string[] commands)
        {
            string configuration = SaveConfiguration(name);
            Process gc = Mono("GC7890Device.exe --sampler --quiet --stdin");
            try
            {
                Assert.Contains("listening", gc.StandardOutput.ReadLine());
                Process controller = Mono("InstrumentController.exe Mivotor.Agilent.GC7890 --configuration \"" + configuration + "\"");
                var output = new StringBuilder();
                var ready = new ManualResetEvent(false);
                var connected = new ManualResetEvent(false);
                controller.OutputDataReceived += (sender, line) =>
                {
                    if (line.Data == null)
                        return;
                    lock (output)
                        output.AppendLine(line.Data);
                    if (line.Data.Contains("GCReadyness=Ready"))
                        ready.Set();
                    if (line.Data.Contains("GC: Connected."))
                        connected.Set();
                };
                controller.BeginOutputReadLine();
                foreach (string command in commands)
                {
                    controller.StandardInput.WriteLine(command);
                    controller.StandardInput.Flush();
                    if (command == "set GC.Connected 1")
                        WaitHandle.WaitAll(new WaitHandle[] { ready, connected }, 60000);
                }
                controller.StandardInput.Close();
                controller.WaitForExit();
                // a failing test shows what the controller printed
                m_Output.WriteLine(output.ToString());
                var device = new GCDevice { Url = "http://127.0.0.1:9110", Proxy = new System.Net.WebProxy() };
                device.RequestHeaderValue = new RequestHeader { LicenseKey = device.GetConnectionContext(null) };
                method = device.GetMethod(null);
                return output.ToString();
            }
            finally
            {
                gc.StandardInput.Close();
                gc.WaitForExit(5000);
            }
        }

        [Fact]
        public void Injector_HasItsSymbols_AndItsVolumeGoesIntoTheMethod()
        {
            Method method;
            string output = RunWithTheSampler("gc7890-volume-test.xml", out method,
                "set GC.Connected 1", "updates off", "list FrontInjector", "run GC.PrivilegeLevel Level=Owner",
                "set FrontInjector.Volume 1.5", "set FrontInjector.Position 7",
                "program GC.Temperature.Nominal=60 FrontInjector.Inject 0.1 End", "wait 6000", "quit");

            Assert.Contains("FrontInjector.L3Volume", output);
            // the injection's program is transferred (its method downloaded), then its Inject is taken
            Assert.Contains("Sequencer: Idle -> WaitForInject on ON_TRANSFERPREFLIGHT_TO_RUN", output);
            Assert.Contains("Sequencer: WaitForInject -> Injecting on CM_INJECT", output);
            Assert.DoesNotContain("An event handler of the driver failed", output);
            // 1.5 µl is not a stop of the 10 µl syringe: 2 µl, 20 % of the syringe, is injected
            Assert.Equal(20.0, method.Sampler.FrontInjector.Sample[0].Volume);
        }

        [Fact]
        public void Detector_KeepsItsGasControlThroughTheDialogsOK()
        {
            Method method;
            string output = RunWithTheSampler("gc7890-dialog-test.xml", out method,
                "config 3 ok", "set GC.Connected 1", "run GC.PrivilegeLevel Level=Owner", "program GC_1.H2Flow.Nominal=35", "wait 3000", "quit");

            Assert.Contains("configuration dialog closed: OK", output);
            Assert.Equal(35, method.GC.Detector[0].Setpoints.FuelFlow);
        }

        [Fact]
        public void AnInjectionsTimedProgram_StartsTheGC_AndItsRunEndsAtTheEnd()
        {
            Method method;
            string output = RunWithTheSampler("gc7890-timed-test.xml", out method,
                "set GC.Connected 1", "run GC.PrivilegeLevel Level=Owner", "set FrontInjector.Position 7",
                "program GC.Temperature.Nominal=60 FrontInjector.Inject 0.1 End", "quit");

            Assert.Contains("Sequencer: WaitForInject -> Injecting on CM_INJECT", output);
            Assert.Contains("Sequencer: Running -> WaitForIdle on SAMPLE_END", output);
        }

        // a sample-prep command of the sampler outside an injector's Init/Done bracket: the preflight refuses the sample
        [Fact]
        public void ASamplePrepCommandOutsideItsBracket_IsRefused()
        {
            Method method;
            string output = RunWithTheSampler("gc7890-prep-test.xml", out method,
                "set GC.Connected 1", "sample Sampler.ReturnAll 0.1 End", "wait 2000", "quit");

            Assert.Contains("audit [Error] Sampler: Error: sample prep command used outside the sample prep", output);
            Assert.Contains("controller: the driver's preflight refused the program", output);
        }

        [Fact]
        public void AnAbortMessageDuringTheRun_AbortsIt()
        {
            Method method;
            string output = RunWithTheSampler("gc7890-abort-test.xml", out method,
                "set GC.Connected 1", "run GC.PrivilegeLevel Level=Owner", "set FrontInjector.Position 0",
                "program GC.Temperature.Nominal=60 FrontInjector.Inject 0.2 End", "wait 3000", "quit");

            Assert.Contains("audit [Abort] FrontInjector: Invalid position", output);
            Assert.Contains("controller: the run was aborted", output);
            // the driver's sequencer takes the abort broadcast; the sample's end is not reached
            Assert.Contains("on CANCEL", output);
            Assert.DoesNotContain("on SAMPLE_END", output);
        }

        [Fact]
        public void Driver_DownloadsTheMethodOfAManualProgram()
        {
            Method method;
            string output = RunWithTheSampler("gc7890-download-test.xml", out method,
                "set GC.Connected 1", "run GC.PrivilegeLevel Level=Owner",
                "program GC.Temperature.Nominal=60 FrontInlet.Temperature.Nominal=260 GC_1.Temperature.Nominal=280 GC_1.Flame=0",
                "wait 5000", "quit");

            // the transaction of method and configuration succeeds, and the status read after it shows the GC's method
            Assert.DoesNotContain("Method download error", output);
            Assert.Contains("value GC.Temperature.Nominal = 60.0", output);
            Assert.Equal(60, method.GC.Oven.Setpoints.Temperature.InitialValue);
            Assert.Equal(260, method.GC.Inlet[0].Setpoints.Temperature.InitialValue);
            // the FID with its gas control (GC_1) takes its set-points too
            Assert.Equal(280, method.GC.Detector[0].Setpoints.Temperature);
            Assert.Equal(OnOffState.OFF, method.GC.Detector[0].Setpoints.Flame);
        }
    }
}
