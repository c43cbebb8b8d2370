/*
 * Drives TriPlusPlugIn inside a wizard-mode MethodEditor on three symbol tables. The first is the
 * default table the Editing harness loads for the driver ID. The second is a copy read from the
 * SymbolTables folder beside the test assembly with its wash lines dropped, and the third is a
 * headspace table. Each test adds the plug-in for one device, builds the pages, enters a page and
 * types values through Editing.Type. It then checks what Leave or FinishWizard return: null means
 * no complaint, and a string is the message refusing the page.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MethodEditorGc.Tests;
using Mivotor.DDK.V2.ValtaNo.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace GcMs.Tests
{
    // The TriPlus autosampler's method-editor plug-in (066) on the symbol table of a GC-liquid sampler.
    public class TriPlusEditorTests
    {
        /// <summary>
        /// The driver ID is also the file name of the symbol tables read from disk, with
        /// "_Headspace" appended for the headspace table.
        /// </summary>
        private const string DriverID = "Mivotor.Brimerel.TriPlus";

        [Fact]
        public void LiquidSamplerGetsItsPagesAndTheTypedValuesBecomeSteps()
        {
            var editing = new Editing(new TriPlusPlugIn(), DriverID);

            Assert.Equal(new[] { "General", "Sampling", "Injection", "GC Liquid Extended", "Wash", "Temperature" },
                editing.Editor.WizardPages.Select(page => page.Caption.Trim()));
            IPage injection = editing.Page("Injection");
            editing.Editor.Enter(injection);
            Editing.Type(injection.Control, "InjectDepth", "70");
            Assert.Null(editing.Editor.Leave(injection));
            Assert.Null(editing.Editor.FinishWizard());

            Assert.Equal("70", editing.ValueOf("InjectDepth"));
            // PreWashSolvent1 was never typed, so its value comes from what the plug-in sets up on
            // its own.
            Assert.Equal("Solvent1", editing.ValueOf("PreWashSolvent1"));
        }

        [Fact]
        public void SolventModeWithoutWashStationIsRefused()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(TriPlusEditorTests).Assembly.Location), "SymbolTables", DriverID + ".xml");
            // Every line containing Name="Wash" is dropped, which takes the wash station out of
            // the device; this relies on that text appearing only on lines that belong to the wash
            // station.
            string table = string.Join("\n", File.ReadAllLines(file).Where(line => !line.Contains("Name=\"Wash\"")));
            // Single requires the reduced table to hold exactly one top-level symbol.
            ISymbol device = SymbolTree.Load(table).Single();
            var editor = new MethodEditor(EditMode.Wizard);
            editor.AddPlugIn(new TriPlusPlugIn(), DriverID, device);
            // The pages are built from the device's symbols, which is why the Wash page is absent
            // for this reduced table.
            editor.InitializePages();
            IPage general = editor.WizardPages.Single(page => page.Caption == "General");
            Assert.DoesNotContain(editor.WizardPages, page => page.Caption.Trim() == "Wash");

            editor.Enter(general);
            Editing.Type(general.Control, "InjectMode", "SolventFlush");

            // Leave validates the page against the device; solvent flush needs a wash station, so
            // the page is refused until a mode that does not use one is typed.
            Assert.Equal("Wash cannot be performed without a wash station!", editor.Leave(general));
            Editing.Type(general.Control, "InjectMode", "Standard");
            Assert.Null(editor.Leave(general));
        }

        [Fact]
        public void HeadspaceCycleTimeMustCoverTheAnalyticalCycle()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(TriPlusEditorTests).Assembly.Location), "SymbolTables", DriverID + "_Headspace.xml");
            ISymbol device = SymbolTree.Load(File.ReadAllText(file)).Single();
            var editor = new MethodEditor(EditMode.Wizard);
            editor.AddPlugIn(new TriPlusPlugIn(), DriverID, device);
            editor.InitializePages();
            Assert.Equal(new[] { "General", "H/S Time", "Sampling", "Injection", "Wash", "Temperature" }, editor.WizardPages.Select(page => page.Caption.Trim()));
            IPage time = editor.WizardPages.Single(page => page.Caption == "H/S Time");
            // a step 35 minutes into the run: the sampler's analytical cycle lasts that long
            editor.Method.GetTimeStep(SeparationMethodStage.Method, 35).SymbolSteps.Add(editor.Method.CreateStep(device.Child("IncubationTime"), time.Component));

            editor.Enter(time);

            // With the cycle time as it stands the page is refused; after 40 is typed, which is
            // more than the 35-minute step, Leave returns null.
            Assert.StartsWith("GC cycle duration is too short", editor.Leave(time));
            Editing.Type(time.Control, "GCCycleTime", "40");
            Assert.Null(editor.Leave(time));
        }
    }
}
