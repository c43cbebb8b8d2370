using Xunit;

namespace TimeOfFlight.Tests
{
    public class ThermalDesorberTests
    {
        private const string DriverID = "Norrato.ThermalDesorber";

        [Fact]
        public void The_desorber_connects_in_its_simulation_and_runs_a_method()
        {
            string output = Controller.Run(DriverID,
                "run ThermalDesorber.Connect", "wait 3000",
                "program ThermalDesorber.Position=1 Unity23StageDesorb.TubeDesorbTime1=2 Unity23StageDesorb.ExecuteMethod", "wait 6000");
            Assert.Contains("value ThermalDesorber.Connected = 1 (Connected)", output);
            Assert.Contains("Sending the method for manual sequence item 1.", output);
            Assert.Contains("Report item External signal: Set", output);
            Assert.Contains("Report item Run: Complete", output);
            Assert.Contains("State changed from Injected to Idle.", output);
        }

        [Fact]
        public void The_method_editor_pages_write_the_desorber_method()
        {
            string output = Controller.Run(DriverID, "method 2 PrepurgeTime=2.5 TrapHoldTime=4");
            Assert.Contains("page \"Wizard: Tube desorption\"", output);
            Assert.Contains("page \"Wizard: Cold trap\"", output);
            Assert.Contains("Unity23StageDesorb.PrepurgeTime = 2.5", output);
            Assert.Contains("Unity23StageDesorb.TrapHoldTime = 4", output);
            Assert.Contains("ThermalDesorber.MethodMode = Unity23StageDesorb", output);
        }

        [Fact]
        public void The_configuration_dialog_gets_the_com_ports_from_the_running_driver()
        {
            string output = Controller.Run(DriverID,
                "send <SendReceiveRequest><RequestType>EnumerateComPorts</RequestType></SendReceiveRequest>");
            Assert.Contains("<Success>true</Success>", output);
        }
    }
}
