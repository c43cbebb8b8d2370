/*
 * Builds a SmartX editor around one plug-in and a symbol tree loaded from an XML table, the form a
 * driver posts. Tests then read the startup's settings text and method text. Both are produced
 * from the editor's current state. A change to a settings node therefore shows up in the method
 * text the next time it is read. The first table describes a device named DAD, used under two
 * different driver IDs. The second is a PDA device with diagnostic and calibration channels, and
 * it adds verification and calibration steps only when the editor is under external control.
 */
using System.Linq;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace DiodeArray.Tests
{
    // The SmartX plug-ins (076, 106) in the DDK V2 SmartX editor, on symbol tables in the form a driver posts.
    public class SmartXTests
    {
        /// <summary>
        /// A device with Ready, Autozero, a lamp and its read-only intensity, PeakWidth, a
        /// read-only SlitWidth, a flow-cell serial number that is not "Demo", and one channel with
        /// a Noise limit.
        /// </summary>
        private const string VanquishTable = @"<Driver><Device Name=""DAD"">
            <Property Name=""Ready"" Type=""int"" Value=""1"" />
            <Command Name=""Autozero"" />
            <Property Name=""UV_Lamp"" Type=""int"" Value=""1"" />
            <Property Name=""UVLampIntensity"" Type=""double"" Digits=""3"" Read-Only=""true"" />
            <Property Name=""PeakWidth"" Type=""double"" Digits=""3"" Value=""0.1"" />
            <Property Name=""SlitWidth"" Type=""double"" Digits=""3"" Value=""4"" Read-Only=""true"" />
            <Property Name=""SerialNo_Flowcell"" Type=""string"" Value=""F123"" />
            <Channel Name=""UV_VIS_1""><Property Name=""Wavelength"" Type=""double"" Digits=""3"" Value=""254"" />
              <Struct Name=""Noise""><Property Name=""UpperLimit"" Type=""double"" Digits=""3"" /></Struct></Channel>
          </Device></Driver>";

        /// <summary>
        /// A device with Autozero, a channel with Noise and Drift limits, a diagnostic channel with
        /// the verification test and its result, and a calibration channel.
        /// </summary>
        private const string PdaTable = @"<Driver><Device Name=""PDA"">
            <Command Name=""Autozero"" /><Property Name=""AZ_Done"" Type=""int"" />
            <Channel Name=""UV_VIS_1""><Property Name=""Wavelength"" Type=""double"" Digits=""3"" Value=""254"" />
              <Struct Name=""Noise""><Property Name=""UpperLimit"" Type=""double"" Digits=""3"" /></Struct>
              <Struct Name=""Drift""><Property Name=""UpperLimit"" Type=""double"" Digits=""3"" /></Struct></Channel>
            <Channel Name=""PDA_Diagnostic""><Command Name=""WavelengthVerTest"" />
              <Property Name=""DiagnosticInProgress"" Type=""int"" /><Property Name=""WavelengthVerTestResult"" Type=""int"" /></Channel>
            <Channel Name=""PDA_Calibration""><Command Name=""WavelengthCal"" /><Property Name=""CalibrationInProgress"" Type=""int"" /></Channel>
          </Device></Driver>";

        /// <summary>
        /// ExternalControl is set before the plug-in is added. Single throws unless the table loads
        /// as exactly one symbol tree.
        /// </summary>
        private static SmartXEditor Editor(IInitSmartXPlugIn plugIn, string driverID, string table, bool externalControl = false)
        {
            var editor = new SmartXEditor { ExternalControl = externalControl };
            editor.AddPlugIn(plugIn, driverID, SymbolTree.Load(table).Single());
            return editor;
        }

        [Fact]
        public void Vanquish_detector_gets_its_own_limits_and_only_the_final_autozero()
        {
            // Under this driver ID the same plug-in uses other limits than under the detector's
            // own ID, and it moves autozero to the end of activation.
            SmartXEditor editor = Editor(new Mivotor.DDK.V2.DAD3000.SmartXPlugIn.PlugIn(), "Brimerel.Vanquish.DAD", VanquishTable);
            string settings = SmartXEditor.SettingsText(editor.Startup);
            string method = editor.MethodText(editor.Startup);

            Assert.Contains("Noise upper limit = 0.05", settings);
            Assert.Contains("Minimum lamp intensity = 2.5", settings);
            Assert.Contains("Peak width", settings);
            // SlitWidth is offered only when it can be written; no demo file task without a "Demo" flow cell
            Assert.DoesNotContain("Slit width", settings);
            Assert.DoesNotContain("DemoFileName", method);
            Assert.DoesNotMatch(@"OnLampOn\s+\S+ min  DAD\.Autozero", method);
            Assert.Matches(@"OnActivateEnd\s+\S+ min  DAD\.Autozero", method);
            // The method writes the noise limit from the settings into the channel's
            // Noise.UpperLimit.
            Assert.Contains("DAD.UV_VIS_1.Noise.UpperLimit = 0.05", method);
        }

        [Fact]
        public void Unselected_device_node_writes_no_autozero()
        {
            // With the detector's own driver ID the method does contain an autozero, which gives
            // the deselection below something to remove.
            SmartXEditor editor = Editor(new Mivotor.DDK.V2.DAD3000.SmartXPlugIn.PlugIn(), "Mivotor.DAD3000", VanquishTable);
            string before = editor.MethodText(editor.Startup);
            Assert.Contains("DAD.Autozero", before);

            // the tasks read the device node's selection when the method is written
            SmartXEditor.SettingsNodes(editor.Startup).Single().Selected = false;
            Assert.DoesNotContain("DAD.Autozero", editor.MethodText(editor.Startup));
        }

        [Fact]
        public void Pda_wavelength_calibration_runs_only_under_external_control()
        {
            // One plug-in instance serves both editors, so the only difference between them is the
            // externalControl argument.
            var plugIn = new Mivotor.DDK.V2.PDA.SmartXPlugIn.PlugIn();
            SmartXEditor allStages = Editor(plugIn, "PDA-3000", PdaTable);
            // Without external control the method has no verification test at all.
            Assert.DoesNotContain("WavelengthVerTest", allStages.MethodText(allStages.Startup));

            SmartXEditor editor = Editor(plugIn, "PDA-3000", PdaTable, true);
            string method = editor.MethodText(editor.Startup);
            Assert.Matches(@"Calibration\s+0\.50 min  PDA\.Autozero", method);
            // The recalibration depends on the verification result only once the diagnostic is no
            // longer running.
            Assert.Contains("If (Not PDA.PDA_Diagnostic.DiagnosticInProgress) And (PDA.PDA_Diagnostic.WavelengthVerTestResult = Failed)", method);
            Assert.Matches(@"min    PDA\.PDA_Calibration\.WavelengthCal", method);
            Assert.Matches(@"min  Log PDA\.PDA_Diagnostic\.WavelengthVerTestResult", method);
            // Under external control the method also sets the channel's Drift limit.
            Assert.Contains("PDA.UV_VIS_1.Drift.UpperLimit = 3", method);
        }

        // 106: the If on the verification's result comes only after a wait for the verification test to finish.
        [Fact]
        public void Pda_recalibration_check_waits_for_the_verification_test()
        {
            SmartXEditor editor = Editor(new Mivotor.DDK.V2.PDA.SmartXPlugIn.PlugIn(), "PDA-3000", PdaTable, true);
            // The three lines must follow one another directly: verification command, wait, If.
            // '.' does not cross a line end, and \r?\n accepts either line ending.
            Assert.Matches(@"min  PDA\.PDA_Diagnostic\.WavelengthVerTest\r?\n.*min  Wait Not PDA\.PDA_Diagnostic\.DiagnosticInProgress\r?\n.*min  If ", editor.MethodText(editor.Startup));
        }
    }
}
