using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.ZALVELOR.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Xunit;

namespace MethodEditorGc.Tests
{
    // Part 085: the editor of a gas chromatograph (ZALVELOR) on its symbol-table file.
    public class ZalvelorEditorTests
    {
        private static Editing Open()
        {
            return new Editing(new ZALVELORPlugIn(), "Mivotor.GalleVan.ZALVELOR");
        }

        // The sampler, fluidic setup, oven and general pages come first; leaving the fluidic setup shows the
        // inlet, column and detector pages of the side the sampler injects on.
        [Fact]
        public void FluidicSetup_ShowsThePagesOfTheInjectorsSide()
        {
            var editing = Open();
            Assert.Equal(new[] { "Fluidic setup", "Sampler", "Valve1 timed events", "GC oven", "GC general" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Null(editing.Editor.Leave(editing.Page("Fluidic setup")));
            Assert.Equal(new[] { "Fluidic setup", "Sampler", "Inlet1", "Column1", "FID", "FID timed events", "Valve1 timed events", "GC oven", "GC general" },
                editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Same(editing.Device.Child("FID"), editing.Editor.System.DataAcquisition.Detectors.Single().Symbol);
        }

        // Values typed into the sampler and detector pages land in the method.
        [Fact]
        public void SamplerAndDetectorPages_WriteTheirValues()
        {
            var editing = Open();
            Editing.Type(editing.Page("Sampler").Control, "Sampler.FillStrokes", "5");
            Editing.Type(editing.Page("GC general").Control, "EquilibrationTime", "1.5");
            Assert.Null(editing.Editor.Leave(editing.Page("Fluidic setup")));
            Editing.Type(editing.Page("FID").Control, "FID.FlameThreshold", "3");
            Assert.Null(editing.Editor.FinishWizard());
            Assert.Equal("5", editing.ValueOf("Sampler.FillStrokes"));
            Assert.Equal("1.5", editing.ValueOf("EquilibrationTime"));
            Assert.Equal("3", editing.ValueOf("FID.FlameThreshold"));
        }

        // The split mode enables the split flow or the split ratio.
        [Fact]
        public void InletPage_EnablesTheSplitValueOfTheSplitMode()
        {
            var editing = Open();
            Assert.Null(editing.Editor.Leave(editing.Page("Fluidic setup")));
            Control inlet = editing.Page("Inlet1").Control;
            Assert.True(Editing.Find(inlet, "Inlet1.SplitFlow").Parent.Enabled);
            Editing.Type(inlet, "Inlet1.SplitCtrlMode", "Ratio");
            Assert.False(Editing.Find(inlet, "Inlet1.SplitFlow").Parent.Enabled);
            Assert.True(Editing.Find(inlet, "Inlet1.SplitRatio.Nominal").Parent.Enabled);
        }
    }
}
