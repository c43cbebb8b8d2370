using System.Linq;
using Mivotor.DDK.V2.DC3000.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Xunit;

namespace MethodEditorIc.Tests
{
    // Part 097: the DC module's editor on the module's symbol-table file (heaters, an IC cube, a suppressor).
    public class DC3000EditorTests
    {
        private static Editing Open()
        {
            return new Editing(new PlugIn(), "DC-3000", "DC-3000.xml");
        }

        // The heater page, the cube page (a DC5000CUBE below the module) and, for the DC3000SRS suppressor,
        // its power-mode and options pages in the wizard and its options page in the suppressor view.
        [Fact]
        public void Initialize_CreatesTheHeaterCubeAndSuppressorPages()
        {
            var editing = Open();
            Assert.Equal(new[] { "DC Options", "IC Cube Temperature", "Options (SRS1)", "Options (SRS1)" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Equal(new[] { 2, 1 }, editing.Editor.Views.Select(view => view.Value.Count()));
        }

        // A typed heater temperature, cube temperature and suppressor current land in the method; the heaters are
        // found by their DeviceType.
        [Fact]
        public void TypedValues_LandInTheMethod()
        {
            var editing = Open();
            editing.Type(editing.Page("DC Options"), "Column_TC.TemperatureSet", "40");
            editing.Type(editing.Page("DC Options"), "Compartment_TC.Mode", "1");
            editing.Type(editing.Page("IC Cube Temperature"), "IC_Cube.Cube1_TC.TemperatureSet", "35");
            editing.Type(editing.Editor.WizardPages.Last(), "SRS1.Current", "50");
            Assert.Null(editing.Editor.FinishWizard());
            Assert.EndsWith("DC.Column_TC.TemperatureSet = 40", editing.Lines("Column_TC.TemperatureSet").Single());
            Assert.EndsWith("DC.Compartment_TC.Mode = On", editing.Lines("Compartment_TC.Mode").Single());
            Assert.EndsWith("DC.IC_Cube.Cube1_TC.TemperatureSet = 35", editing.Lines("IC_Cube.Cube1_TC.TemperatureSet").Single());
            Assert.EndsWith("DC.SRS1.Current = 50", editing.Lines("SRS1.Current").Single());
        }
    }
}
