using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Xunit;
using GC2010 = Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin;

namespace MethodEditorGc.Tests
{
    // Part 005: the editor of the GC-2010A on its symbol-table file.
    public class GC2010EditorTests
    {
        // the fluidic setup left: the pages of the selected injector's line show
        private static Editing Open()
        {
            var editing = new Editing(new GC2010.PlugIn(), "GC-2010A");
            Assert.Null(editing.Editor.Leave(editing.Page("Fluidic setup")));
            return editing;
        }

        private static T Button<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // The GC's devices become pages; the GC must be ready to inject, its auto injector is the injector, and
        // the fluidic setup shows the inlet and detector of the injector's analytical line, not the detector of line 2.
        [Fact]
        public void FluidicSetup_ShowsThePagesOfTheInjectorsLine()
        {
            var editing = Open();
            Assert.Same(editing.Device, editing.Editor.System.InjectorSubsystem.ReadyForInjectDevices.Single().Symbol);
            Assert.Same(editing.Device.Child("AOC1"), editing.Editor.System.InjectorSubsystem.InjectorDevices.SelectedInjector.Symbol);
            Assert.Equal(new[] { "GC oven", "Fluidic setup", "AOC1", "INJ1", "FID1 (FID)", "Relays and events", "Relay91", "Aux APC", "APC1" },
                editing.Editor.WizardPages.Select(page => page.Caption));
        }

        // The equilibration time and the oven's temperature program land in the method; a temperature above the
        // oven's range is refused.
        [Fact]
        public void OvenPage_WritesTheTemperatureProgram()
        {
            var editing = Open();
            IPage oven = editing.Page("GC oven");
            Editing.Type(oven.Control, "EquilibrationTime", "5");
            DataGridView grid = GC5890EditorTests.All(oven.Control).OfType<GcRampComponent>().Single().Grid;
            int row = grid.Rows.Add();
            grid.Rows[row].Cells[GcRampComponent.ValueColumn].Value = "500";
            grid.Rows[row].Cells[GcRampComponent.RateColumn].Value = "10";
            Assert.Contains("Row 2", editing.Editor.Leave(oven));
            grid.Rows[row].Cells[GcRampComponent.ValueColumn].Value = "150";
            Assert.Null(editing.Editor.Leave(oven));
            Assert.Equal("5", editing.ValueOf("EquilibrationTime"));
            ITimeStep ramp = editing.Editor.Method.Stages.GetStage(SeparationMethodStage.Method).TimeSteps[0];
            Assert.Equal("150", ((IPropertyStep)ramp.SymbolSteps.Last(step => step.Symbol.Path == "GC.Temperature.Nominal")).SymbolValue.BindingValue);
        }

        // The injector's three-button wash speed and two-button syringe speed write the values the page relates
        // to their buttons (Fast 2 / Middle 1 / Slow 0, Fast 1 / Slow 0).
        [Fact]
        public void InjectorPage_RadioButtonsWriteTheirValues()
        {
            var editing = Open();
            IPage injector = editing.Page("AOC1");
            editing.Editor.Enter(injector);
            Button<RadioButton>(GC5890EditorTests.All(injector.Control).OfType<GC2010.RadioButtonPropertyWith3Buttons>().First(), "ThirdRadioButton").Checked = true;
            Button<RadioButton>(Button<Control>(injector.Control, "SyringeSpeed"), "LowerRadioButton").Checked = true;
            Assert.Null(editing.Editor.Leave(injector));
            Assert.Equal("Slow", editing.ValueOf("AOC1.WashSpeed"));
            Assert.Equal("Slow", editing.ValueOf("AOC1.SyringeSpeed"));
        }

        // A typed inlet temperature lands in the method.
        [Fact]
        public void InletPage_WritesTheTemperature()
        {
            var editing = Open();
            IPage inlet = editing.Page("INJ1");
            editing.Editor.Enter(inlet);
            Editing.Type(inlet.Control, "Temperature.Nominal", "260");
            Assert.Null(editing.Editor.Leave(inlet));
            Assert.Equal("260", editing.ValueOf("INJ1.Temperature.Nominal"));
        }

        // Once the method is edited, the detector in use acquires, with an autozero before every other stage; the
        // hidden detector does neither.
        [Fact]
        public void DetectorPage_AutozeroesAndAcquires_WhenUsed()
        {
            var editing = Open();
            IPage detector = editing.Page("FID1 (FID)");
            editing.Editor.Enter(detector);
            Editing.Type(detector.Control, "Temperature.Nominal", "320");
            Assert.Null(editing.Editor.Leave(detector));
            Assert.Null(editing.Editor.FinishWizard());
            Assert.Equal("320", editing.ValueOf("FID1.Temperature.Nominal"));
            Assert.NotNull(editing.Step(SeparationMethodStage.Initial, "FID1.Autozero"));
            Assert.NotNull(editing.Step(SeparationMethodStage.Method, "FID1.AcqOn"));
            Assert.Null(editing.Step(SeparationMethodStage.Initial, "TCD2.Autozero"));
            Assert.Null(editing.Step(SeparationMethodStage.Method, "TCD2.AcqOn"));
        }

        // A relay checked in the overview keeps its timed-events page, whose rows become State steps.
        [Fact]
        public void RelayOverview_ShowsTheCheckedRelay_WhoseEventsLandInTheRun()
        {
            var editing = Open();
            IPage overview = editing.Page("Relays and events");
            using (var form = new Form())
            {
                form.Controls.Add(overview.Control);
                GC5890EditorTests.All(overview.Control).OfType<CheckedListBox>().Single().SetItemChecked(0, true);
            }
            Assert.Null(editing.Editor.Leave(overview));
            IPage relay = editing.Page("Relay91");
            DataGridView grid = GC5890EditorTests.All(relay.Control).OfType<GcTimedEventsPage>().Single().Grid;
            int row = grid.Rows.Add();
            grid.Rows[row].Cells[GcTimedEventsPage.TimeColumn].Value = "1.5";
            grid.Rows[row].Cells["State"].Value = "On";
            Assert.Null(editing.Editor.Leave(relay));
            ITimeStep at = editing.Editor.Method.Stages.GetStage(SeparationMethodStage.Method).TimeSteps.Single(step => step.Time == 1.5);
            Assert.Equal("On", ((IPropertyStep)at.SymbolSteps.Single()).SymbolValue.BindingValue);
        }

        // An auxiliary APC switched to flow control gets its flow.
        [Fact]
        public void AuxApcPage_SwitchesToFlowControl()
        {
            var editing = Open();
            IPage apc = editing.Page("APC1");
            editing.Editor.Enter(apc);
            Button<RadioButton>(Button<Control>(apc.Control, "FlowMode"), "LowerRadioButton").Checked = true;
            Editing.Type(apc.Control, "Flow.Nominal", "12.5");
            Assert.Null(editing.Editor.Leave(apc));
            Assert.Equal("Flow", editing.ValueOf("APC1.FlowMode"));
            Assert.Equal("12.5", editing.ValueOf("APC1.Flow.Nominal"));
        }
    }
}
