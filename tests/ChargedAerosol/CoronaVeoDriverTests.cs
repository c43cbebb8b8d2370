using System.IO;
using Xunit;

namespace ChargedAerosol.Tests
{
    // The Corona Veo driver (025) in its emulator, under the instrument-controller stand-in.
    [Collection("Corona controller")]
    public class CoronaVeoDriverTests
    {
        // The driver publishes the detector, the CAD channel and its diagnostic channels; connected
        // to its emulator it reads the detector's status, and acquisition replays the demo file into the channel.
        [Fact]
        public void Emulator_ReportsStatus_AndReplaysTheDemoFile()
        {
            string output = Controller.Run("Mivotor.CoronaVeo", "set CoronaVeo.Connected 1", "wait 4000", "updates off",
                "get CoronaVeo.Engine_Temperature", "list ElectromTemp", "run CAD_1.AcquisitionOn", "wait 3000", "run CAD_1.AcquisitionOff", "wait 1000");

            Assert.Contains("symbol table: 6 device(s)", output);
            Assert.Contains("CoronaVeo.Engine_Temperature = 40.0 °C", output);
            Assert.Contains("Channel ElectromTemp", output);
            Assert.Contains("Demo file contains data points: " + Path.Combine(Controller.Bin, "Drivers", "Mivotor.CoronaVeo", "demo.coronaveo"), output);
            Assert.Contains("data CAD_1: DoubleData2", output);
            Assert.Contains("data CAD_1: NoMoreData", output);
        }

        // The firmware list names the *.run files beside the driver with the version their name carries.
        [Fact]
        public void FirmwareList_NamesRunFiles_WithTheirVersion()
        {
            string firmware = Path.Combine(Controller.Bin, "Drivers", "Mivotor.CoronaVeo", "cadveo-v2.15.run");
            File.WriteAllText(firmware, "S0\n");
            try
            {
                string output = Controller.Run("Mivotor.CoronaVeo", "updates off", "send <GetFirmwareList/>");

                Assert.Contains("<Firmware><Name>cadveo-v2.15.run</Name><Version>2.15</Version></Firmware>", output);
            }
            finally
            {
                File.Delete(firmware);
            }
        }
    }
}
