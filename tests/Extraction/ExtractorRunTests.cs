using System;
using System.Linq;
using Xunit;

namespace Extraction.Tests
{
    // The extractor's driver runs under the instrument-controller stand-in, as the README starts it; the tests here
    // run one at a time, and apart from the in-process tests that plug USB devices into this process's environment.
    [CollectionDefinition("ASE350", DisableParallelization = true)]
    public class ASE350Collection
    {
    }

    [Collection("ASE350")]
    public class ExtractorRunTests
    {
        internal static void InOrder(string output, params string[] texts)
        {
            int at = 0;
            foreach (string text in texts)
            {
                int found = output.IndexOf(text, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "\"" + text + "\" missing (in order) from:\n" + output);
                at = found + text.Length;
            }
        }

        // The run: the configuration dialog (038) is accepted in simulation, the driver gets its configuration,
        // connects to the simulated module and runs an extraction started by its Extract command, reporting each step
        // until it is aborted.
        [Fact]
        public void DialogSetsSimulation_TheDriverRunsAnExtractionInIt_ReportingItsSteps_UntilAborted()
        {
            string output = Controller.Run("Mivotor.ASE350", "config 1 ok", "run Extractor.Connect", "wait 1500",
                "run Extractor.Extract CellPosition=3 VialPosition=5", "wait 7000", "run Extractor.AbortExtraction", "wait 4000",
                "get Extractor.ExtractionState", "get Extractor.ExtractionCompleted");

            InOrder(output, "configuration dialog closed: OK", "Simulation mode\tTrue", "configuration sent",
                "Extractor: Connected.", "Run extraction in simulation mode", "Extraction status: CheckTrayType",
                "Extraction status: SafetyCheck", "Extraction status: Idle",
                "Extractor.ExtractionState = 1 (Idle)", "Extractor.ExtractionCompleted = 1");
            Assert.DoesNotContain("Extraction status: Finished", output);
        }

        // A sample runs as the one sample of a sequence: its position is in the batch check, where the driver queues its
        // cell and vial, and at the sample's start the extractor takes them.
        [Fact]
        public void ASampleInItsSequence_ExtractsAtItsPosition()
        {
            string output = Controller.Run("Mivotor.ASE350", "run Extractor.Connect", "wait 1500", "updates off",
                "sample Position=C3V5 Extractor.Extract 0.05 End", "get Extractor.CellPosition", "get Extractor.VialPosition",
                "run Extractor.AbortExtraction", "wait 3000");

            InOrder(output, "Run extraction in simulation mode", "Extractor.CellPosition = 3", "Extractor.VialPosition = 5");
            Assert.DoesNotContain("No more extraction to run", output);
        }

        // Manual control in the simulation: the cell heater reaches what it is set to; a calibration started by the
        // software blocks a second one.
        [Fact]
        public void CellHeaterFollowsItsSetPoint_AndASecondCalibrationIsRefused()
        {
            string output = Controller.Run("Mivotor.ASE350", "run Extractor.Connect", "wait 1500", "set Extractor.CellHeaterTemperatureSet 120", "wait 2500",
                "get Extractor.CellHeaterTemperatureActual", "run Calibration.CalibrateCellHeaterSlope", "wait 1000",
                "run Calibration.CalibrateCellHeaterSlope", "wait 1000");

            InOrder(output, "Extractor.CellHeaterTemperatureActual = 120");
            Assert.Single(output.Split('\n').Where(line => line.Contains("Device is not idle")));
        }

        // A sample whose steps set another property but no oven temperature: at its injection the cell is heated to
        // the method's oven temperature (100 degrees).
        [Fact]
        public void ASampleWithoutAnOvenTemperatureStep_HeatsTheCellToTheMethodsTemperature()
        {
            string output = Controller.Run("Mivotor.ASE350", "run Extractor.Connect", "wait 1500", "updates off",
                "sample Position=C3V5 Extractor.PlateHeaterTemperatureSet=50 Extractor.Extract 0.05 End", "wait 2000",
                "get Extractor.CellHeaterTemperatureSet", "run Extractor.AbortExtraction", "wait 3000");

            InOrder(output, "Run extraction in simulation mode", "Extractor.CellHeaterTemperatureSet = 100 ");
        }
    }
}
