using System.Linq;
using DadDetector;
using Xunit;

namespace SingleDrivers.Tests
{
    // The UV/DAD detector driver (094) under the controller stand-in: replaying its demo recording (Demo.ped beside the
    // driver), and on a serial line to the detector stand-in (stubs/DadDetector, a pseudo-terminal pair).
    // one host per driver at a time: its FIFOs are named after the driver's instance ('DAD', 'Pump')
    [Collection("Driver hosts")]
    public class DetectorTests
    {
        private const string DriverID = "Mivotor.GalleVan.LC200.DAD";

        [Fact]
        public void TheDemoReplaysItsRecordingIntoBothChannels()
        {
            string output = Controller.Run(DriverID, new[] { "Demo Mode=true" },
                "send GetDemoFiles", "set UV.Connected 1", "wait 1500",
                "program UV_VIS_1.AcquisitionOn UV_VIS_2.AcquisitionOn", "wait 2000",
                "program UV_VIS_1.AcquisitionOff UV_VIS_2.AcquisitionOff", "wait 500");

            Assert.Contains("answer: Demo;", output);
            Assert.Contains("Detector firmware: Demo 1.0", output);
            Assert.Contains("data UV_VIS_1: IntData", output);
            Assert.Contains("data UV_VIS_2: IntData", output);
        }

        [Fact]
        public void AfterAcquisitionOffTheControllerFinishesTheChannelsDataAndTheChannelGoesIdle()
        {
            string output = Controller.Run(DriverID, new[] { "Demo Mode=true" },
                "set UV.Connected 1", "wait 1500", "updates off",
                "program UV_VIS_1.Wavelength=280 UV_VIS_1.AcquisitionOn", "wait 2000",
                "program UV_VIS_1.AcquisitionOff", "wait 2000", "get UV_VIS_1.AcquisitionState");

            Assert.Contains("UV_VIS_1: Acquisition: Finishing > Idle.", output);
            Assert.Contains("UV_VIS_1.AcquisitionState = 0 (Idle)", output);
            Assert.DoesNotContain("cannot be disconnected while data are acquired", output);
        }

        [Fact]
        public void OnTheSerialLineTheChannelTakesItsParametersAndReceivesData()
        {
            using (Detector detector = new Detector())
            {
                string output = Controller.Run(DriverID, new[] { "Demo Mode=false", "Port=" + detector.PortName },
                    "set UV.Connected 1", "wait 2500",
                    "program UV_VIS_1.Wavelength=230 UV_VIS_1.Data_Collection_Rate=5 UV_VIS_1.AcquisitionOn", "wait 2500",
                    "get UV_VIS_1.Wavelength");

                Assert.Contains("Detector firmware: LC200 1.0", output);
                Assert.Contains("UV_VIS_1.Wavelength = 230 nm", output);
                Assert.Contains("data UV_VIS_1: IntData", output);
                Assert.DoesNotContain("data UV_VIS_2", output);
                Assert.Equal(230, detector.Wavelength(0));
                Assert.Contains(detector.Commands, command => command.StartsWith("C1C230") && command.Contains("T0.20"));
                Assert.Contains("CR1", detector.Commands);
                Assert.True(detector.Sending(0));
            }
        }

        // Commands queued while the detector is slow to answer go out one at a time, in the order they were given.
        [Fact]
        public void CommandsQueuedWhileAnAnswerIsSlowGoOutInTheirOrder()
        {
            using (Detector detector = new Detector { ReplyDelay = 400 })
            {
                int[] ranges = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 1 };
                Controller.Run(DriverID, new[] { "Demo Mode=false", "Port=" + detector.PortName },
                    new[] { "set UV.Connected 1", "wait 4000" }.Concat(ranges.Select(range => "set UV.Range " + range)).Concat(new[] { "wait 6000" }).ToArray());

                Assert.Equal(ranges.Select(range => "RA" + range.ToString("00")), detector.Commands.Where(command => command.StartsWith("RA")));
            }
        }

        [Fact]
        public void APortThatIsNoSerialLineIsNotConnected()
        {
            string output = Controller.Run(DriverID, new[] { "Demo Mode=false", "Port=/dev/null" },
                "set UV.Connected 1", "wait 1500", "get UV.Connected");

            Assert.Contains("The device could not be connected", output);
            Assert.Contains("UV.Connected = 0 (Disconnected)", output);
        }
    }
}
