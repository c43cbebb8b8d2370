using System.Linq;
using Mivotor.DDK.V2.SamplerG1329.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Xunit;

namespace MethodEditorGc.Tests
{
    // Part 086: the editor of the G1329 autosampler on its symbol-table file.
    public class SamplerG1329EditorTests
    {
        // The sampler is an injector and ready for inject; selected, its options page shows, deselected it hides
        // and the device's component is off.
        [Fact]
        public void Initialize_RegistersTheInjector_AndFollowsItsSelection()
        {
            var editing = new Editing(new PlugIn(), "G1329");
            IInjectorDevice injector = editing.Editor.System.InjectorSubsystem.InjectorDevices.Single();
            Assert.Same(editing.Device, editing.Editor.System.InjectorSubsystem.ReadyForInjectDevices.Single().Symbol);
            Assert.True(injector.Selected);
            Assert.Equal(new[] { "Options" }, editing.Editor.WizardPages.Select(page => page.Caption));

            editing.Editor.SelectInjector(null);
            Assert.Empty(editing.Editor.WizardPages);
            Assert.False(editing.Editor.DeviceModels.Single().Component.Enabled);
        }

        // With temperature control on, the nominal temperature must lie within the limits.
        [Fact]
        public void OptionsPage_RefusesANominalTemperatureOutsideTheLimits()
        {
            var editing = new Editing(new PlugIn(), "G1329");
            IPage options = editing.Page("Options");
            Assert.False(Editing.Find(options.Control, "Temperature.Nominal").Enabled);
            Editing.Type(options.Control, "TempCtrl", "1");
            Assert.True(Editing.Find(options.Control, "Temperature.Nominal").Enabled);
            Editing.Type(options.Control, "Temperature.UpperLimit", "20");
            Editing.Type(options.Control, "Temperature.Nominal", "30");
            Assert.Equal(MinMaxNominalController.NominalOutsideLimitsMessage, editing.Editor.Leave(options));
            Editing.Type(options.Control, "Temperature.Nominal", "15");
            Editing.Type(options.Control, "DrawSpeed", "300");
            Assert.Null(editing.Editor.Leave(options));
            Assert.Equal("15", editing.ValueOf("Temperature.Nominal"));
            Assert.Equal("300", editing.ValueOf("DrawSpeed"));
        }

        // Finishing the wizard injects at the start of the run, unless the sampler is not used.
        [Fact]
        public void WizardFinish_AddsAnInjectStep_WhileTheSamplerIsUsed()
        {
            var editing = new Editing(new PlugIn(), "G1329");
            Assert.Null(editing.Editor.FinishWizard());
            Assert.NotNull(editing.Step(SeparationMethodStage.Run, "Inject"));

            var unused = new Editing(new PlugIn(), "G1329");
            unused.Editor.SelectInjector(null);
            Assert.Null(unused.Editor.FinishWizard());
            Assert.Null(unused.Step(SeparationMethodStage.Run, "Inject"));
        }
    }
}
