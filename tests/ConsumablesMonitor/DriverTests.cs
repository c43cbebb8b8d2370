using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.IC.Common;
using Xunit;

namespace ConsumablesMonitor.Tests
{
    // The host's FIFOs are named after the driver ID: one CDM driver at a time.
    [CollectionDefinition("CDM driver", DisableParallelization = true)]
    public class CdmDriverCollection
    {
    }

    // The CDM driver (098) as the instrument controller runs it: the controller stand-in starts the driver host,
    // which loads the driver by its ID; the driver's configuration (024's default) simulates the module, whose
    // firmware is the driver's own emulator.
    [Collection("CDM driver")]
    public class DriverTests
    {
        private static readonly string s_BinDir = Path.GetDirectoryName(typeof(IDriver).Assembly.Location);

        // runs the controller with the commands (connected first, property updates off) and returns what it printed
        private static string Controller(params string[] commands)
        {
            return ControllerWith(string.Empty, commands);
        }

        // the same with controller options (e.g. " --configuration <file>") before the commands
        private static string ControllerWith(string options, params string[] commands)
        {
            var arguments = "\"" + Path.Combine(s_BinDir, "InstrumentController.exe") + "\" CDM" + options + " -c \"set CDM.Connected 1\" -c \"wait 4000\" -c \"updates off\""
                            + string.Concat(commands.Select(command => " -c \"" + command + "\"")) + " -c quit";
            var start = new ProcessStartInfo("mono", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = s_BinDir
            };
            using (Process controller = Process.Start(start))
            {
                string error = null;
                controller.ErrorDataReceived += (sender, e) => error += e.Data;
                controller.BeginErrorReadLine();
                string output = controller.StandardOutput.ReadToEnd();
                Assert.True(controller.WaitForExit(120000), "the controller did not end");
                return output + error;
            }
        }

        // The host initializes the driver, connecting opens the emulated firmware and reads its identity;
        // disconnecting closes it again.
        [Fact]
        public void Driver_ConnectsToItsEmulatedModule_AndDisconnects()
        {
            string output = Controller("get CDM.Connected", "get CDM.SerialNo", "get CDM.FirmwareVersion", "get CDM.RfidOption",
                                       "set CDM.Connected 0", "wait 1000", "get CDM.CommunicationState");

            Assert.Contains("CDM: Connected.", output);
            Assert.Contains("CDM.Connected = 1 (Connected)", output);
            Assert.Contains("CDM.SerialNo = Simulated 777", output);
            Assert.Contains("CDM.FirmwareVersion = 1.2.3", output);
            Assert.Contains("CDM.RfidOption = 1 (Communicating_With_RFID)", output);
            Assert.Contains("CDM.CommunicationState = 0 (NotCommunicating)", output);
            // The polling asks the host for the instrument's queue state; the controller knows no such property, and
            // the driver's error manager reports it in the audit trail
            Assert.Contains("audit [Error] CDM: Error property value name not found: Instrument1.System.QueueStartTime", output);
        }

        // The dialog stores the firmware version as the module reports it, e.g. "1.50" (no build part); the driver
        // takes such a configuration and connects.
        [Fact]
        public void Driver_TakesAConfigurationWithATwoPartFirmwareVersion()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, Mivotor.Torrerix.DDK.IC.CDM.Config.ConfigDriver.DefaultXmlText.Replace(">0.0.0<", ">1.50<"));
                string output = ControllerWith(" --configuration \"" + file + "\"", "get CDM.Connected");

                Assert.DoesNotContain("refused its configuration", output);
                Assert.Contains("CDM.Connected = 1 (Connected)", output);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The configuration dialog's requests: the idle module, no USB module to offer, and a firmware download
        // whose file is missing is refused with an audit message.
        [Fact]
        public void SendReceive_AnswersTheConfigurationDialog()
        {
            string output = Controller("send IsModuleIdle", "send GetModuleUsbAddress#", "send StartDownloadFirmware#Demo#/nonexistent/cdm.hex",
                                       "config 2");

            Assert.Contains("> send IsModuleIdle" + Environment.NewLine + "answer: Yes", output);
            Assert.Contains("> send GetModuleUsbAddress#" + Environment.NewLine + "answer: " + Environment.NewLine, output);
            Assert.Contains("/nonexistent/cdm.hex", output);
            Assert.Contains("answer: Abort", output);
            Assert.Contains("configuration dialog: Mivotor.Torrerix.DDK.IC.CDM.Config.MainForm", output);
            Assert.Contains("send/receive: IsModuleIdle -> Yes", output);
        }

        // A scan reads the tags: the simulated consumables lie on the first tags and are sorted into the
        // consumables by their product type; a scan for one consumable leaves the second tag empty.
        [Fact]
        public void Scan_ReadsTheConsumablesOnTheTags()
        {
            string output = Controller("run CDM.Scan", "wait 1500", "run CDM.ConsumablesUpdate", "wait 1000",
                                       "get CDM.Tag_01_Detected", "get CDM.Tag_01_SerialNo", "get CDM.Tag_01_ProductTypeName", "get CDM.Tag_02_SerialNo",
                                       "get CDM.Tag_05_Detected", "get CDM.Consumable_Separator_1.SerialNo", "get CDM.Consumable_Guard_1.SerialNo",
                                       "run CDM.Scan ConsumablesNumber=1", "wait 1500", "get CDM.Tag_02_Detected");

            Assert.Contains("CDM.Tag_01_Detected = 1 (Detected)", output);
            Assert.Contains("CDM.Tag_01_SerialNo = 161110266", output);
            Assert.Contains("CDM.Tag_01_ProductTypeName = Consumable separator column", output);
            Assert.Contains("CDM.Tag_02_SerialNo = 170523278", output);
            Assert.Contains("CDM.Tag_05_Detected = 0 (NotDetected)", output);
            Assert.Contains("CDM.Consumable_Separator_1.SerialNo = 161110266", output);
            Assert.Contains("CDM.Consumable_Guard_1.SerialNo = 170523278", output);
            Assert.Contains("CDM.Tag_02_Detected = 0 (NotDetected)", output);
        }

        // The firmware clock is set on connecting and read back on request.
        [Fact]
        public void FirmwareDateTime_IsSetAndReadBack()
        {
            string output = Controller("run CDM.FirmwareDateTimeSet DateTimeUtcText=2030,01,02,03,04,05", "wait 1500", "get CDM.FirmwareDateTimeUTC");

            Assert.Contains("Send command Set Firmware Date Time", output);
            Assert.Contains("CDM.FirmwareDateTimeUTC = 2030-01-02 03:04:05", output);
        }

        // runs the controller with instrument 1's approval file (the sample beside the driver's sources) in place: the
        // instrument's pump and column compartment run, the tags are scanned and the file is approved in a manual
        // program's preflight
        private static string ControllerWithApprovedConsumables(params string[] commands)
        {
            string file = InstrumentData.GetFullFileName("Instrument1", "CDMConsumablesGroups.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Copy(Path.Combine(s_BinDir, "..", "098_MivotorTorrerixDDKIC", "CDMConsumablesGroups.xml"), file, true);
            try
            {
                return Controller(new[] { "instrument Pump.Motor 1", "instrument Pump.Purge 0", "instrument Pump.Flow 1.5 ml/min", "instrument Pump.Pressure 120 bar",
                                          "instrument ColumnCompartment.Mode 1", "instrument ColumnCompartment.Temperature 30 °C",
                                          "run CDM.Scan", "wait 1500", "run CDM.ConsumablesUpdate", "wait 1000", "program CDM.Instrument_1_ConsumablesApproveFromFile",
                                          "wait 2000" }.Concat(commands).ToArray());
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The file puts both simulated consumables into one group of the instrument's pump; approving it names the
        // pump, gives the group the instrument's first flow path and hands that to the firmware, which reports it back.
        [Fact]
        public void ApproveFromFile_ApprovesTheInstrumentsConsumables()
        {
            string output = ControllerWithApprovedConsumables("get CDM.Instrument_1_ConsumablesAreApproved", "get CDM.Device_Pump_1_Name",
                                                              "get CDM.FlowPathsApprovedFW", "get CDM.Device_Pump_1_FlowPaths");

            Assert.Contains("audit [Normal] CDM: Instrument has approved its flow path consumables: Instrument1", output);
            Assert.Contains("CDM.Instrument_1_ConsumablesAreApproved = 1 (True)", output);
            Assert.Contains("CDM.Device_Pump_1_Name = Pump", output);
            Assert.Contains("CDM.FlowPathsApprovedFW = 1", output);
            Assert.Contains("CDM.Device_Pump_1_FlowPaths = 1", output);
        }

        // With approved consumables the polling follows the instrument's pump (flow, pressure, motor) and column
        // compartment, and marks the pump's flow path active only while it runs; the batch check warns of an
        // instrument without approval only.
        [Fact]
        public void Monitoring_FollowsTheDevicesOfApprovedConsumables()
        {
            string output = Controller("batch", "wait 500");
            Assert.Contains("audit [Warning] CDM: Instrument's flow path consumables are not approved: Instrument1", output);

            output = ControllerWithApprovedConsumables("get CDM.Device_Pump_1_FlowRate", "get CDM.Device_Pump_1_Pressure", "get CDM.Device_TC_Column_Temperature",
                                                       "get CDM.FlowPathsActive",
                                                       "instrument Pump.Motor 0", "instrument Pump.Flow 250 µl/min", "wait 1500",
                                                       "get CDM.Device_Pump_1_Mode", "get CDM.FlowPathsActive", "get CDM.Device_Pump_1_FlowRate", "batch", "wait 500");

            Assert.Contains("CDM.Device_Pump_1_FlowRate = 1.500 ml/min", output);
            Assert.Contains("CDM.Device_Pump_1_Pressure = 120.000 bar", output);
            Assert.Contains("CDM.Device_TC_Column_Temperature = 30.000 °C", output);
            Assert.Contains("CDM.FlowPathsActive = 1" + Environment.NewLine, output);
            Assert.Contains("CDM.Device_Pump_1_Mode = 0 (Off)", output);
            Assert.Contains("CDM.FlowPathsActive = 0" + Environment.NewLine, output);
            Assert.Contains("CDM.Device_Pump_1_FlowRate = 0.250 ml/min", output);
            Assert.DoesNotContain("are not approved", output);
        }

        // Firmware dates count minutes from the module's base date; an analytical EGC expires two years after the
        // date in its number.
        [Fact]
        public void DateTimeHelper_ConvertsFirmwareDates()
        {
            uint minutes = DateTimeHelper.GetFirmwareDateTimeOffsetMinutes(new DateTime(2020, 5, 6, 7, 8, 0, DateTimeKind.Utc).ToLocalTime().ToString());
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 0, DateTimeKind.Utc).ToLocalTime().ToString("g"), DateTimeHelper.GetFirmwareDateTimeString(minutes));
            Assert.Equal(DateTimeHelper.Dashes, DateTimeHelper.GetFirmwareDateTimeString(0));

            Assert.Equal(new DateTime(2020, 5, 7), DateTimeHelper.GetAnalyticalEgcExpirationDate("1805A0712345"));
            Assert.Throws<InvalidOperationException>(() => DateTimeHelper.GetAnalyticalEgcExpirationDate("1805"));
        }
    }
}
