/*
 * Each test runs the pump driver through Controller.Run with a configuration and a script of
 * controller commands, then asserts on the returned text. The tests against a real connection
 * create a Pump object, pass its Address into the configuration and afterwards check the pump's
 * recorded commands, flow, composition and motor state. Each test must switch the pump on with
 * Pump.PumpOn before programming flow and composition. The using block disposes the Pump object
 * after the assertions.
 */
using System.Linq;
using NetworkPump;
using Xunit;

namespace SingleDrivers.Tests
{
    // The quaternary LC pump driver (071) under the controller stand-in: in its demo (the emulator) and against the
    // pump stand-in on loopback (stubs/NetworkPump), which the configuration's Address points it at.
    // one host per driver at a time: its FIFOs are named after the driver's instance ('DAD', 'Pump')
    [Collection("Driver hosts")]
    public class PumpTests
    {
        /// <summary>
        /// Selects which driver Controller.Run loads; all tests in this class share it.
        /// </summary>
        private const string DriverID = "Mivotor.Brimerel.SurveyorPlus.Pump";

        [Fact]
        public void DemoPublishesThePumpAndFollowsAManualProgram()
        {
            // list Pump prints the driver's published symbols, which the first two assertions
            // check for a command and a property.
            string output = Controller.Run(DriverID, new[] { "Demo Mode=true" },
                "list Pump", "set Pump.Connected 1", "wait 1500", "run Pump.PumpOn",
                "program Pump.Flow.Flow=1.5 Pump.%B.Value=30", "wait 2500",
                "get Pump.Flow.Value", "get Pump.%A.Value", "get Pump.%B.Value", "get Pump.Pressure.Value", "send Purge#1");

            Assert.Contains("command Pump.MoveToSealReplacement", output);
            Assert.Contains("Pump.%D.Equate = Buffer", output);
            Assert.Contains("Pump.FirmwareVersion = Demo", output);
            Assert.Contains("Pump.Flow.Value = 1.500 ml/min", output);
            // Only %B is programmed, so %A takes the rest: 100 − 30 = 70.
            Assert.Contains("Pump.%A.Value = 70.0 %", output);
            Assert.Contains("Pump.%B.Value = 30.0 %", output);
            // the emulator's pressure follows the flow: 1.5 of 10 ml/min at most, of 400 bar at most
            Assert.Contains("Pump.Pressure.Value = 60.0 bar", output);
            // Carriage returns are stripped so that an empty answer followed by a newline matches
            // whatever line ending the output uses.
            Assert.Contains("answer: \n", output.Replace("\r", string.Empty));
        }

        [Fact]
        public void AGradientSetThroughThePropertiesReachesThePump()
        {
            using (Pump pump = new Pump())
            {
                string output = Controller.Run(DriverID, new[] { "Demo Mode=false", "Address=" + pump.Address },
                    "set Pump.Connected 1", "wait 1500", "run Pump.PumpOn",
                    "program Pump.Flow.Flow=2 Pump.%B.Value=30 Pump.%C.Value=10", "wait 2000",
                    "get Pump.%B.Value", "get Pump.Pressure.Value", "get Pump.FirmwareVersion", "get Pump.PurgeTime");

                // %A is derived from the programmed solvents, 100 − 30 − 10 = 60, and %D stays 0.
                Assert.Equal(new float[] { 60, 30, 10, 0 }, pump.Composition);
                Assert.Equal(2f, pump.Flow);
                Assert.True(pump.MotorOn);
                // The exact command KEXTS=4 must be among those the pump received.
                Assert.Contains("KEXTS=4", pump.Commands);
                Assert.Contains("Pump.%B.Value = 30.0 %", output);
                // The pressure read at flow 2 is 80 bar, the same ratio as the emulator: 2 of 10
                // ml/min of 400 bar.
                Assert.Contains("Pump.Pressure.Value = 80.0 bar", output);
                Assert.Contains("Pump.FirmwareVersion = 1.02", output);
                Assert.Contains("Pump.PurgeTime = 2.5 s", output);
            }
        }

        [Fact]
        public void APressureAboveTheUpperLimitIsReportedAsThePumpsError()
        {
            using (Pump pump = new Pump())
            {
                // An upper limit of 50 bar sits below the 80 bar that a flow of 2 ml/min brought
                // in the previous test, so the pump must stop.
                string output = Controller.Run(DriverID, new[] { "Demo Mode=false", "Address=" + pump.Address },
                    "set Pump.Connected 1", "wait 1500", "run Pump.PumpOn",
                    "program Pump.Pressure.UpperLimit=50 Pump.Flow.Flow=2", "wait 2000", "get Pump.MotorState");

                // The pump's motor must have been switched off, and the driver must report the
                // error and read MotorState back as 0.
                Assert.False(pump.MotorOn);
                Assert.Contains("Pump error: the pressure is out of its limits.", output);
                Assert.Contains("Pump.MotorState = 0 (MotorOff)", output);
            }
        }

        [Fact]
        public void APumpThatDoesNotAnswerIsNotConnected()
        {
            // Nothing listens on loopback port 1, so the connection is refused and the refusal
            // text is appended to the driver's message.
            string output = Controller.Run(DriverID, new[] { "Demo Mode=false", "Address=127.0.0.1:1" },
                "set Pump.Connected 1", "wait 1500", "get Pump.Connected");

            Assert.Contains("The device could not be connected: Connection refused", output);
            Assert.Contains("Pump.Connected = 0 (Disconnected)", output);
        }
    }
}
