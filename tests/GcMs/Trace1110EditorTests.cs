/*
 * Builds each plug-in inside the Editing harness, which is bound to the driver ID
 * "Brimerel.TRACE1110", and then drives the MethodEditor the harness exposes. The first test reads
 * the wizard pages and the plug-in's installed-module counts, finishes the wizard and reads back
 * the step values it produced. The second test enters the GC page and finds the ratio box and the
 * split-flow box among its nested controls. It then pushes a typed ratio through the ratio box's
 * enter and leave handling.
 */
using System.Linq;
using System.Windows.Forms;
using MethodEditorGc.Tests;
using Mivotor.DDK.V2.BrimerelTRACE1110.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Xunit;

namespace GcMs.Tests
{
    // The TRACE 1110 GC's method-editor plug-in (016): pages from its editor description, the split ratio shown beside
    // the inlet's flows, and the start steps it adds when the wizard finishes.
    public class Trace1110EditorTests
    {
        [Fact]
        public void PagesOfTheModulesAndTheStartStepsAfterTheWizard()
        {
            var plugIn = new TRACE1110EditorPlugIn();
            var editing = new Editing(plugIn, "Brimerel.TRACE1110");

            Assert.Equal(new[] { "GC", "Detectors", "Aux heaters", "Timed events" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Equal(1, plugIn.InletsWithEPCinstalled);
            Assert.Equal(1, plugIn.DetectorsWithFlameInstalled);
            // A null result means finishing reported no message, and the step values checked below
            // are read only after this call has run.
            Assert.Null(editing.Editor.FinishWizard());

            Assert.Equal("On", editing.ValueOf("OvenFan"));
            Assert.Equal("Enabled", editing.ValueOf("WaitForFlameReady"));
            Assert.Equal("Enabled", editing.ValueOf("WaitForAuxTempReady"));
            Assert.Equal("250.0", editing.ValueOf("FrontInlet.Temperature.Nominal"));
        }

        [Fact]
        public void SplitRatioFollowsSplitFlowAndColumnFlow()
        {
            var editing = new Editing(new TRACE1110EditorPlugIn(), "Brimerel.TRACE1110");
            IPage gc = editing.Page("GC");

            editing.Editor.Enter(gc);

            // The page's first child holds the tables, and only one level of children is taken
            // from each table, so an edit box nested any deeper would not be found.
            Control[] controls = gc.Control.Controls[0].Controls.Cast<Control>().SelectMany(table => table.Controls.Cast<Control>()).ToArray();
            // Single demands exactly one ratio box on the page; a second box of that type would
            // fail the test here.
            UncontrolledEditControl ratio = controls.OfType<UncontrolledEditControl>().Single();
            SimpleNumericPropertyControl splitFlow = controls.OfType<SimpleNumericPropertyControl>().Single(control => control.Name == "SplitFlow.Nominal");
            Assert.Equal("41", ratio.PropertyValueTextBox.Text);

            // a ratio typed by the user gives the split flow (truncated: 1.2 x 40 = 48)
            ratio.PropertyValueTextBox.Focus();
            // OnEnter and OnLeave are protected members of Control, so they are reached through
            // reflection; calling them around the text change plays the part of a user entering
            // and leaving the box.
            typeof(Control).GetMethod("OnEnter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(ratio, new object[] { System.EventArgs.Empty });
            ratio.PropertyValueTextBox.Text = "40";
            typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(ratio, new object[] { System.EventArgs.Empty });
            // The split-flow box is read only after the leave handling has run on the ratio box.
            Assert.Equal("48", splitFlow.PropertyValueTextBox.Text);
        }
    }
}
