using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Xunit;
using Bravino = Mivotor.DDK.V2.Bravino.EditorPlugIn;

namespace MethodEditorLc.Tests
{
    // Part 034: the integrated LC system's editor (pump, sampler, column oven and sample heater of one module).
    public class LcSystemEditorTests
    {
        private const string WithoutOvens = "<Driver><Device Name=\"LC\"><Device Name=\"Sampler\"><Command Name=\"Inject\" /></Device></Device></Driver>";
        private const string WithoutSampler = "<Driver><Device Name=\"LC\"><Device Name=\"ColumnOven\"><Property Name=\"TempCtrl\" Type=\"int\" Enums=\"0 Off&#10;1 On\" Value=\"1\" /></Device></Device></Driver>";

        private static Editing Open()
        {
            return new Editing(new Bravino.PlugIn(), "Mivotor.Waters.269x", "Waters269x.xml");
        }

        // Each device of the module gets its pages; the pump is registered, the module is the injector.
        [Fact]
        public void Initialize_CreatesThePagesOfTheModulesDevices()
        {
            var editing = Open();
            Assert.Equal(new[] { "Pump", "Gradient", "Sampler", "Oven and Sample Heater" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Equal("Pump", editing.Editor.System.PumpSubsystem.Pumps.Single().DeviceSymbol.Name);
            Assert.Same(editing.Device, editing.Editor.System.InjectorSubsystem.InjectorDevices.Single().Symbol);
        }

        // The pages work only while the module is the selected injector; selected, it waits to be ready once.
        [Fact]
        public void InjectorSelection_EnablesThePages()
        {
            var editing = Open();
            Assert.True(editing.Editor.WizardPages.All(page => page.Enabled));
            editing.Editor.SelectInjector(null);
            Assert.True(editing.Editor.WizardPages.All(page => !page.Enabled));
            editing.Editor.SelectInjector(editing.Editor.System.InjectorSubsystem.InjectorDevices.Single());
            Assert.Same(editing.Device, editing.Editor.System.InjectorSubsystem.ReadyForInjectDevices.Single().Symbol);
        }

        // The pump page's solvent names and lists land in the method.
        [Fact]
        public void PumpGeneralPage_EditsThePumpSettings()
        {
            var editing = Open();
            IPage page = editing.Page("Pump");
            Editing.Type(page, "%B.Equate", "Methanol");
            Editing.Type(page, "DegasserMode", "Continuous");
            Assert.Equal("Methanol", editing.ValueOf("Pump.%B.Equate"));
            Assert.Equal("Continuous", editing.ValueOf("Pump.DegasserMode"));
        }

        // The gradient table becomes the pump's flow steps; an empty cell is refused unless the page is
        // entered for submitting the method.
        [Fact]
        public void PumpGradientPage_WritesTheGradient()
        {
            var editing = Open();
            IPage page = editing.Page("Gradient");
            editing.Editor.Enter(page);
            Editing.AddRow(Editing.Find<DataGridView>(page.Control), "Time", "0", "Flow", "1.5", "%B", "10", "%C", "0", "%D", "0");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Contains("LC.Pump.Flow = 1.5", editing.Steps);

            Editing.AddRow(Editing.Find<DataGridView>(page.Control), "Time", "5", "Flow", "1.5");
            editing.Editor.Enter(page);
            Assert.Contains("needs a value", editing.Editor.Leave(page));
            editing.Editor.Enter(page, PageEventContext.Submit);
            Assert.Null(editing.Editor.Leave(page));
        }

        // The oven page edits the oven's temperature; without oven and heater it is hidden.
        [Fact]
        public void SampleHeaterOvenPage_EditsTheOven_OrHides()
        {
            var editing = Open();
            IPage page = editing.Page("Oven and Sample Heater");
            Editing.Type(page, "ColumnOven.Temperature.Nominal", "40");
            Assert.Equal("40", editing.ValueOf("ColumnOven.Temperature.Nominal"));

            var without = new Editing(new Bravino.PlugIn(), "Mivotor.Waters.269x", WithoutOvens);
            Assert.Equal(new[] { "Sampler" }, without.Editor.WizardPages.Select(candidate => candidate.Caption));
        }

        // A module without a sampler is no injector: its pages open, disabled.
        [Fact]
        public void Initialize_WithoutASampler_OpensThePagesDisabled()
        {
            var editing = new Editing(new Bravino.PlugIn(), "Mivotor.Waters.269x", WithoutSampler);
            Assert.Empty(editing.Editor.System.InjectorSubsystem.InjectorDevices);
            Assert.False(editing.Page("Oven and Sample Heater").Enabled);
        }
    }
}
