using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.GC5890.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace MethodEditorGc.Tests
{
    // Part 074: the editor of the GC 5890 on its symbol-table file.
    public class GC5890EditorTests
    {
        internal static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(All(control)));
        }

        private static Editing Open()
        {
            return new Editing(new PlugIn(), "Mivotor.Agilent.5890");
        }

        // The GC's devices become the oven, inlet, detector, auxiliary and valve pages; the GC must be ready to
        // inject, the channel is a detector.
        [Fact]
        public void Initialize_ClassifiesTheGcDevices_IntoPages()
        {
            var editing = Open();
            Assert.Equal(new[] { "GC oven", "FrontInlet", "FID", "AuxPressure", "Valve1 timed events" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Same(editing.Device, editing.Editor.System.InjectorSubsystem.ReadyForInjectDevices.Single().Symbol);
            Assert.Same(editing.Device.Child("FID"), editing.Editor.System.DataAcquisition.Detectors.Single().Symbol);
        }

        // The oven's temperature program becomes steps of the run; a temperature out of range is refused.
        [Fact]
        public void OvenPage_WritesTheTemperatureProgram()
        {
            var editing = Open();
            IPage oven = editing.Page("GC oven");
            DataGridView grid = All(oven.Control).OfType<GcRampComponent>().Single().Grid;
            int row = grid.Rows.Add();
            grid.Rows[row].Cells[GcRampComponent.ValueColumn].Value = "500";
            grid.Rows[row].Cells[GcRampComponent.RateColumn].Value = "10";
            Assert.Contains("Row 2", editing.Editor.Leave(oven));
            grid.Rows[row].Cells[GcRampComponent.ValueColumn].Value = "150";
            grid.Rows[row].Cells[GcRampComponent.HoldColumn].Value = "2";
            Assert.Null(editing.Editor.Leave(oven));
            ITimeStep ramp = editing.Editor.Method.Stages.GetStage(SeparationMethodStage.Method).TimeSteps[0];
            Assert.Equal(new[] { "GC.TempCtrl", "GC.Temperature.Nominal", "GC.Temperature.Rate", "GC.Temperature.Nominal" }, ramp.SymbolSteps.Where(step => step.Symbol.Path.StartsWith("GC.Temp")).Select(step => step.Symbol.Path));
            Assert.Equal("150", ((IPropertyStep)ramp.SymbolSteps.Last(step => step.Symbol.Path == "GC.Temperature.Nominal")).SymbolValue.BindingValue);
        }

        // The equilibration time is read as the number of its symbol: no number or an empty box keeps the page,
        // a number lands in the method.
        [Fact]
        public void OvenPage_TakesTheEquilibrationTimeOnlyAsANumber()
        {
            var editing = Open();
            IPage oven = editing.Page("GC oven");
            editing.Editor.Enter(oven);
            Editing.Type(oven.Control, "EquilibrationTime", "abc");
            Assert.Equal("\"abc\" is no number.", editing.Editor.Leave(oven));
            Editing.Type(oven.Control, "EquilibrationTime", "");
            Assert.Equal("An empty field is not allowed.", editing.Editor.Leave(oven));
            Editing.Type(oven.Control, "EquilibrationTime", "2.5");
            Assert.Null(editing.Editor.Leave(oven));
            Assert.Equal("2.5", editing.ValueOf("EquilibrationTime"));
        }

        // The inlet's flow mode shows the nominal it controls.
        [Fact]
        public void InletPage_ShowsTheNominalOfTheFlowMode()
        {
            var editing = Open();
            IPage inlet = editing.Page("FrontInlet");
            Editing.Type(inlet.Control, "FrontInlet.FlowMode", "PressureCtrl");
            Assert.False(Editing.Find(inlet.Control, "FrontInlet.Flow.Nominal").Parent.Visible);
            Assert.True(Editing.Find(inlet.Control, "FrontInlet.Pressure.Nominal").Parent.Visible);
            Editing.Type(inlet.Control, "FrontInlet.Pressure.Nominal", "25");
            Assert.Null(editing.Editor.Leave(inlet));
            Assert.Equal("25", editing.ValueOf("FrontInlet.Pressure.Nominal"));
        }

        // A detector acquires with an autozero at the start; switched off, both leave the method.
        [Fact]
        public void DetectorPage_KeepsTheAutozeroInLineWithTheAcquisition()
        {
            var editing = Open();
            Assert.Null(editing.Editor.FinishWizard());
            Assert.NotNull(editing.Step(SeparationMethodStage.Startup, "FID.Autozero"));
            Assert.NotNull(editing.Step(SeparationMethodStage.Method, "FID.AcqOn"));

            All(editing.Page("FID").Control).OfType<DataAcquisitionControl>().Single().IsChannelActive = false;
            Assert.Null(editing.Step(SeparationMethodStage.Startup, "FID.Autozero"));
            Assert.Null(editing.Step(SeparationMethodStage.Method, "FID.AcqOn"));
        }

        // The wizard may show or hide a page before the page's host is given to it: nothing may throw.
        [Fact]
        public void Pages_TakeTheWizardStateBeforeTheirHostPage()
        {
            ISymbol gc = Open().Device;
            new AuxDevicePage((IDevice)gc.Child("AuxPressure")).ShowPageInWizard = true;
            new InletPage((IDevice)gc.Child("FrontInlet")).ShowPageInWizard = true;
            new DetectorPage((IDevice)gc.Child("FID"), null).ShowPageInWizard = true;
        }

        // A valve's timed events become its State steps at their times.
        [Fact]
        public void TimedEventsPage_WritesTheValveStates()
        {
            var editing = Open();
            IPage events = editing.Page("Valve1 timed events");
            DataGridView grid = All(events.Control).OfType<GcTimedEventsPage>().Single().Grid;
            int row = grid.Rows.Add();
            grid.Rows[row].Cells[GcTimedEventsPage.TimeColumn].Value = "1.5";
            grid.Rows[row].Cells["State"].Value = "On";
            Assert.Null(editing.Editor.Leave(events));
            ITimeStep at = editing.Editor.Method.Stages.GetStage(SeparationMethodStage.Method).TimeSteps.Single(step => step.Time == 1.5);
            Assert.Equal("On", ((IPropertyStep)at.SymbolSteps.Single()).SymbolValue.BindingValue);
        }
    }
}
