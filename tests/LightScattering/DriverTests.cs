using System;
using System.IO;
using System.Text.RegularExpressions;
using ElsdDetector;
using Xunit;

namespace LightScattering.Tests
{
    // The driver (082 with 078) and its configuration dialog (022) under the controller stand-in.
    public class DriverTests
    {
        [Fact]
        public void InSimulationTheDialogConfiguresTheDriverWhichAcquiresTheDemoFileAndStopsOnAnError()
        {
            string configuration = Controller.Configuration("Simulation.xml");
            try
            {
                string output = Controller.Run(configuration,
                    "config 4 ok",
                    "set ELSD.Connected 1", "wait 2000",
                    "program ELSD_Signal.AcquisitionOn", "wait 1000",
                    "set ELSD.LaserNumberChange 30", "set ELSD.GasValve 1", "set ELSD.Laser 1", "set ELSD.OperationMode 1", "wait 1500",
                    "run ELSD_Signal.AcquisitionOn", "wait 7500",
                    "set ELSD.TemperaturesMaximumLimit 30", "wait 2500",
                    "get ELSD.Error");

                // the dialog: the driver's ports, the demo files beside the driver, and the configuration it accepted
                Assert.Contains("list cbSimulationFiles: Peak", output);
                Assert.Contains("send/receive: Brimerel.galnovel.CommonDDK.V1.SendReceive.GetSerialPortsQuestion", output);
                Assert.Contains("list cbxPort: ", output);
                Assert.Contains("Simulation File: Peak", output);
                Assert.Contains("configuration sent", output);
                // the symbols and the simulated detector's values
                Assert.Contains("symbol table: 7 device(s)", output);
                Assert.Contains("value ELSD.SerialNumber = 9876543A25", output);
                // preflight of an acquisition in standby refuses the program, then acquisition of the demo file's peak (80.5 mV at 6 s)
                Assert.Contains("Device in standby, cannot start acquisition", output);
                Assert.Contains("controller: the driver's preflight refused the program; it does not run", output);
                Assert.Contains("data ELSD_Signal: DoubleData2", output);
                Assert.Matches(new Regex(@"value ELSD_Signal\.Signal = [1-8]\d\.\d+ mV"), output);
                // a low laser number is a warning only (after the laser's warm-up), which leaves the acquisition running
                Assert.Contains("Laser number is lower than 50. Restart the detector", output);
                string acquisition = output.Substring(output.IndexOf("> run ELSD_Signal.AcquisitionOn", StringComparison.Ordinal));
                Assert.DoesNotContain("NoMoreData", acquisition.Substring(0, acquisition.IndexOf("TemperaturesMaximumLimit 30", StringComparison.Ordinal)));
                // a temperature above the limit is an error that ends the acquisition
                Assert.Contains("Error: the Optical chamber temparature is above the maximum limit.", output);
                Assert.Contains("ELSD.Error = Temperature above the maximum limit", output);
                Assert.Contains("data ELSD_Signal: NoMoreData", output.Substring(output.IndexOf("TemperaturesMaximumLimit 30", StringComparison.Ordinal)));
            }
            finally
            {
                File.Delete(configuration);
            }
        }

        [Fact]
        public void AManualProgramRunsOnlyWhenItsPreExecutionCheckPasses()
        {
            string configuration = Controller.Configuration("Simulation.xml");
            try
            {
                string output = Controller.Run(configuration,
                    "set ELSD.Connected 1", "wait 2000", "updates off", "set ELSD.OperationMode 1", "wait 1000",
                    "program ELSD.GasValve=0 ELSD.Laser=1 ELSD_Signal.AcquisitionOn", "wait 1500", "get ELSD_Signal.AcquisitionState",
                    "program ELSD.GasValve=1 ELSD.Laser=1", "wait 1500", "get ELSD.GasValve");

                Assert.Contains("ELSD.ELSD_Signal: Gas valve cannot be turned off before acquisition.", output);
                Assert.Contains("ELSD_Signal.AcquisitionState = 0 (Idle)", output);
                Assert.DoesNotContain("Preflight Error", output);
                Assert.Matches(new Regex(@"ELSD\.GasValve = 1 \("), output);
            }
            finally
            {
                File.Delete(configuration);
            }
        }

        [Fact]
        public void OnTheSerialLinkTheDriverTestsConnectsSetsRecordsAndReportsTheDetectorsError()
        {
            using (var detector = new Detector())
            {
                string configuration = Controller.Configuration("Serial.xml", detector.PortName, "LightScatteringTest");
                string recording = Path.Combine(Controller.Bin, "Drivers", "LorraTix.ELSD", "DemoFiles", "LightScatteringTest.txt");
                // the detector finds a fault (its spray chamber sensor open) some seconds into the acquisition
                var fault = new System.Threading.Timer(state => detector.SetError(0x5A));
                detector.CommandReceived += command => { if (command == "CMD_CONTROL_LASER 1") fault.Change(6000, System.Threading.Timeout.Infinite); };
                try
                {
                    string question = "LorraTix.ELSD.Common.SendReceive.TestConnectionLorratixQuestion, LorraTix.ELSD.Common\u2021"
                        + "<TestConnectionLorratixQuestion><ComPort>" + detector.PortName + "</ComPort></TestConnectionLorratixQuestion>";
                    string output = Controller.Run(configuration,
                        "send " + question,
                        "set ELSD.Connected 1", "wait 15000",
                        "set ELSD.DtTemperature.Nominal 55", "set ELSD.GasValve 1", "set ELSD.Laser 1", "wait 1000",
                        "run ELSD_Signal.AcquisitionOn", "wait 9000",
                        "get ELSD.Error");

                    // the connection test of the configuration dialog, on a link of its own
                    Assert.Contains("<IsOk>true</IsOk>", output);
                    Assert.Contains("<Firmware>2301</Firmware>", output);
                    Assert.Contains("<SerialNumber>2300123B45</SerialNumber>", output);
                    // connect, set points, acquisition
                    Assert.Contains("value ELSD.Connected = 1 (Connected)", output);
                    Assert.Contains("value ELSD.SerialNumber = 2300123B45", output);
                    Assert.Contains("value ELSD.DtTemperature.Value = 55.0 °C", output);
                    Assert.Contains("CMD_DT_SETPOINT 55", detector.Commands);
                    Assert.Contains("CMD_OC_SETPOINT 55", detector.Commands);
                    Assert.Contains("data ELSD_Signal: DoubleData2", output);
                    // the error in the detector's data: reported, shown and the acquisition ended
                    Assert.Contains("Hardware error: SC temperature sensor is open.", output);
                    Assert.Contains("ELSD.Error = SC temperature sensor is open", output);
                    Assert.Contains("data ELSD_Signal: NoMoreData", output);
                    // the acquired packets were recorded as a demo file: nine lines (bytes) a packet
                    string[] lines = File.ReadAllLines(recording);
                    Assert.True(lines.Length >= 72 && lines.Length % 9 == 0, lines.Length + " lines");
                }
                finally
                {
                    fault.Dispose();
                    File.Delete(configuration);
                    File.Delete(recording);
                }
            }
        }
    }
}
