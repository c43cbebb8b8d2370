/*
 * Runs the detector driver through Controller.Run and searches the text it returns. Controller.Run
 * takes the driver ID, optional extra arguments and a script of commands such as set, run, get,
 * wait, sample and smartx. The fixed waits in each script give the driver time to connect and
 * acquire before the next command. Tests that need another configuration write an edited copy of
 * the default XML into Controller.Bin and pass it with --configuration. The USB test also starts a
 * separate device process on a free loopback port and points the driver at it through the
 * USB_DEVICES environment variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace DiodeArray.Tests
{
    // The detector driver (073) run by the controller stand-in in its driver host, with its configuration dialog (002)
    // and its SmartX plug-in (076).
    public class DetectorTests
    {
        /// <summary>
        /// Also the name of the folder under Drivers that holds the default configuration file.
        /// </summary>
        private const string DriverID = "Mivotor.DAD3000";

        [Fact]
        public void Dialog_sets_demo_mode_and_a_channel_acquires_the_demo_file()
        {
            string output = Controller.Run(DriverID, "config 4 ok", "wait 1000", "set UV.Connected 1", "wait 4000", "updates off",
                "run UV_VIS_1.AcquisitionOn", "wait 2500", "run UV_VIS_1.AcquisitionOff", "wait 500");

            // the dialog asks the driver for its demo files and, with no module address, takes the virtual mode
            Assert.Contains("<GetVirtualModeFiles /> -> <VirtualModeFiles><File><Name>demo.dad3000</Name>", output);
            Assert.Contains("Virtual mode read: demo.dad3000", output);
            Assert.Contains("UV: Connected.", output);
            Assert.Contains("Reading from demo file", output);
            // At least five data blocks for UV_VIS_1 must arrive in the 2.5 s of acquisition; the
            // whole output is passed as the failure message.
            Assert.True(Regex.Matches(output, @"data UV_VIS_1: Int64Data").Count >= 5, output);
        }

        [Fact]
        public void On_USB_the_driver_connects_to_the_detector_stand_in_and_a_channel_acquires_its_spectra()
        {
            // the module address names the DAD-3000 that the USB stand-in plugs in; no demo file is read or written
            string configuration = Path.Combine(Controller.Bin, "usb-dad3000.xml");
            // Gives the module an address and clears the demo file name, so the driver has no demo
            // file to fall back on.
            File.WriteAllText(configuration, File.ReadAllText(Path.Combine(Controller.Bin, "Drivers", DriverID, "DAD3000DefaultConfig.xml"))
                .Replace("<Address></Address>", "<Address>SN4711</Address>").Replace("<FileName>demo.dad3000</FileName>", "<FileName></FileName>"));
            // Binding to port 0 makes the system pick a free port; the listener is stopped again
            // at once so the device process can bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The serial number passed here must be the same one as in the Address element and in
            // the USB_DEVICES entry, or the driver will not match the device.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(Controller.Bin, "Dad3000Device.exe") + "\" " + port + " SN4711")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            string output;
            using (Process detector = Process.Start(start))
            {
                try
                {
                    // Waits for the device's first output line, so the device is listening before
                    // the driver tries to connect.
                    detector.StandardOutput.ReadLine(); // listening
                    Environment.SetEnvironmentVariable("USB_DEVICES", "DAD-3000/SN4711=127.0.0.1:" + port);
                    output = Controller.Run(DriverID, new[] { "--configuration " + configuration }, "set UV.Connected 1", "wait 4000",
                        "updates off", "run UV_VIS_1.AcquisitionOn", "wait 2500", "run UV_VIS_1.AcquisitionOff", "wait 500");
                }
                finally
                {
                    // The finally block clears the variable and kills the device even when the run
                    // throws, so no later test sees either of them.
                    Environment.SetEnvironmentVariable("USB_DEVICES", null);
                    detector.Kill();
                }
            }

            Assert.Contains("UV: USB driver version 1.1.0.19", output);
            Assert.Contains("UV: Connected.", output);
            Assert.Contains("UV: DAD-3000 serial number SN4711 (SN4711), firmware version 1.10.0, model DAD-3000", output);
            Assert.Contains("UV_VIS_1: Acquisition: started > Running.", output);
            // With no demo file text in the output, the spectra can only have come from the device
            // process.
            Assert.DoesNotContain("demo file", output);
            Assert.True(Regex.Matches(output, @"data UV_VIS_1: Int64Data").Count >= 5, output);
        }

        [Fact]
        public void Values_outside_a_symbols_limits_are_refused_by_the_controller_and_values_inside_go_on()
        {
            // FindPeak At=900 and a wavelength of 950 both lie above the 190..800 nm limits, while
            // 254 lies inside them; the final get reads back the value that was applied.
            string output = Controller.Run(DriverID, "set UV.Connected 1", "wait 4000", "updates off",
                "run UV.FindPeak At=900", "set UV_VIS_1.Wavelength 950", "set UV_VIS_1.Wavelength 254", "wait 1500", "get UV_VIS_1.Wavelength");

            Assert.Contains("controller: UV.FindPeak At: 900 is outside the limits 190.0..800.0 nm; nothing is sent", output);
            Assert.Contains("controller: UV_VIS_1.Wavelength: 950 is outside the limits 190.0..800.0 nm; nothing is sent", output);
            Assert.DoesNotContain("An event handler of the driver failed", output);
            Assert.DoesNotContain("Wavelength=9500", output);
            // The value read back shows that the refused settings left the accepted one in force,
            // and it is formatted with one decimal.
            Assert.Contains("UV_VIS_1.Wavelength = 254.0 nm", output);
        }

        [Fact]
        public void A_sample_is_checked_and_runs_on_a_configuration_without_the_3D_field()
        {
            string configuration = Path.Combine(Controller.Bin, "no-3dfield-dad3000.xml");
            // The non-greedy pattern turns off the Enabled of the 3dfield signal only. Without
            // RegexOptions.Singleline, '.' does not match a newline, so the signal must stand on
            // one line; if nothing matches, the file is written unchanged.
            File.WriteAllText(configuration, Regex.Replace(File.ReadAllText(Path.Combine(Controller.Bin, "Drivers", DriverID, "DAD3000DefaultConfig.xml")),
                @"(<Signal id=""3dfield""[^>]*>.*?<Enabled>)True(</Enabled>)", "${1}False${2}"));
            // The sample command puts a program through the driver's checks, and the test looks
            // for the absence of their failure messages.
            string output = Controller.Run(DriverID, new[] { "--configuration " + configuration }, "set UV.Connected 1", "wait 4000",
                "updates off", "sample UV_VIS_1.Wavelength=260 0.05 End", "wait 500");

            Assert.Contains("UV: Connected.", output);
            Assert.DoesNotContain("preflight event handler of the driver failed", output);
            Assert.DoesNotContain("refused the program", output);
        }

        [Fact]
        public void An_error_log_entry_whose_code_has_no_text_shows_the_detectors_message()
        {
            // the demo detector reports its error log on connecting; no text is known for its code 2026
            string output = Controller.Run(DriverID, "set UV.Connected 1", "wait 4000", "updates off");

            Assert.Contains("error 2026, , 1919154: Unknown error 2026 (\"Slit width change failed.\")", output);
        }

        [Fact]
        public void SmartX_startup_of_the_running_demo_detector_adds_its_steps()
        {
            // The smartx command prints one line per SmartX step: stage, time, then step.
            string output = Controller.Run(DriverID, "set UV.Connected 1", "wait 4000", "updates off", "smartx");

            // the flow cell reports "Demo": the startup plays the startup demo file, then the usual one again
            Assert.Matches(@"Start\s+0\.00 min  UV\.DemoFileName = SmartStartup\.dad3000", output);
            Assert.Matches(@"OnLampOn\s+0\.50 min  UV\.Autozero", output);
            Assert.Matches(@"OnActivateEnd\s+0\.00 min  Wait UV\.Ready", output);
            Assert.Matches(@"OnActivateEnd\s+0\.00 min  UV\.DemoFileName = demo\.dad3000", output);
            Assert.Matches(@"Shutdown\s+0\.00 min  UV\.UV_Lamp = 0", output);
        }
    }
}
