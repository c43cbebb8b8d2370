using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.PumpG13XX.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;
using Xunit;

namespace MethodEditorGc.Tests
{
    // Part 015: the editor of the G1310/G1311/G1312 pumps on their symbol-table files.
    public class PumpG13XXEditorTests
    {
        // The pump is registered (pump, its channels, ready for inject); general, options and gradient pages go to
        // the wizard and the view, which opens on the gradient; the default gradient lands in the run's time table.
        [Fact]
        public void Initialize_RegistersThePump_AndItsPages()
        {
            var editing = new Editing(new UltimatePumpPlugIn(), "G1311");
            ISystemComponent system = editing.Editor.System;
            Assert.Same(editing.Device, system.PumpSubsystem.Pumps.Single().DeviceSymbol);
            Assert.Same(editing.Device, system.InjectorSubsystem.ReadyForInjectDevices.Single().Symbol);
            Assert.Equal(new[] { "General settings", "Options", "Flow gradient" }, editing.Editor.WizardPages.Select(page => page.Caption));
            IEditorDeviceView view = editing.Editor.DeviceModels.Single().EditorDeviceViews.Single();
            Assert.Equal("Flow gradient", view.DefaultPage.Caption);
            Assert.Equal("1.000", editing.ValueOf("Flow", SeparationMethodStage.Method));
        }

        // A gradient value out of its range keeps the gradient page from being left.
        [Fact]
        public void GradientPage_RefusesACompositionOutOfRange()
        {
            var editing = new Editing(new UltimatePumpPlugIn(), "G1310");
            IPage gradient = editing.Page("Flow gradient");
            DataGridView grid = ((PumpGradientPage)gradient.Control).Grid;
            grid.Rows[0].Cells["%B"].Value = "150";
            Assert.Contains("%B", editing.Editor.Leave(gradient));
            grid.Rows[0].Cells["%B"].Value = "40";
            Assert.Null(editing.Editor.Leave(gradient));
            Assert.Equal("40", editing.ValueOf("%B", SeparationMethodStage.Method));
        }

        // The LPG page binds the primary channel where the pump has one, and hides it where not.
        [Fact]
        public void LpgOptionsPage_BindsThePrimaryChannel_OnlyWhereThePumpHasIt()
        {
            var quaternary = new Editing(new UltimatePumpPlugIn(), "G1311");
            IPage options = quaternary.Page("Options");
            Editing.Type(options.Control, "PrimaryChannel", "C");
            Editing.Type(options.Control, "Compressibility", "120");
            Assert.Equal("C", quaternary.ValueOf("PrimaryChannel"));
            Assert.Equal("120", quaternary.ValueOf("Compressibility"));
            Assert.Equal(HelpTopicId.PumpG13xxPages, ((IPageHelpSupport)options).TopicId);

            var isocratic = new Editing(new UltimatePumpPlugIn(), "G1310");
            Assert.Null(Editing.Find(isocratic.Page("Options").Control, "PrimaryChannel"));
            Assert.False(isocratic.Page("Options").Control.Controls.Cast<Control>().Single(control => control is ComboBox && !(control is PropertyStepComboBox)).Visible);
        }

        // The G1312 gets the HPG page on the left and right pumps' settings.
        [Fact]
        public void HpgOptionsPage_EditsBothPumps()
        {
            var editing = new Editing(new UltimatePumpPlugIn(), "G1312");
            IPage options = editing.Page("Options");
            Assert.IsType<HPGOptionsPage>(options.Control);
            Editing.Type(options.Control, "SolventRightPump", "Methanol");
            Editing.Type(options.Control, "StrokeLeftPump", "50");
            Assert.Equal("Methanol", editing.ValueOf("SolventRightPump"));
            Assert.Equal("50", editing.ValueOf("StrokeLeftPump"));
            Assert.Equal(HelpTopicId.PumpG13xxHPGPages, ((IPageHelpSupport)options).TopicId);
        }
    }
}
