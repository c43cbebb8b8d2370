using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.AS3000.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace MethodEditorIc.Tests
{
    // Part 105: the AS-3000 autosampler's editor on its symbol-table file.
    public class AS3000EditorTests
    {
        /// <summary>The steps of a stage as the method writes them ("path [= value | parameters]").</summary>
        private static string[] Steps(Editing editing, string stage)
        {
            return editing.Editor.Method.ToText().Split('\n').Select(line => line.Trim()).Where(line => line.StartsWith(stage + " "))
                .Select(line => line.Substring(line.IndexOf(" min  ") + 6)).ToArray();
        }

        private static T Control<T>(IPage page, string name) where T : Control
        {
            return (T)page.Control.Controls.Find(name, true).Single();
        }

        // The sampler is an injector; its pages are enabled only while it is the selected one.
        [Fact]
        public void Pages_FollowTheInjectorSelection()
        {
            var editing = new Editing(new PlugIn(), "AS-3000", "AS-3000.xml");
            Assert.Equal(new[] { "Sampler Setup", "Sample Preparation" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Same(editing.Device, editing.Editor.System.InjectorSubsystem.InjectorDevices.SelectedInjector.Symbol);
            Assert.True(editing.Page("Sampler Setup").Enabled);
            editing.Editor.SelectInjector(null);
            Assert.False(editing.Page("Sampler Setup").Enabled);
            Assert.False(editing.Page("Sample Preparation").Enabled);
        }

        // The setup page's flush volume, valve position and tray temperature (off) and the wizard's finish write
        // the setup (with its waits, the last one for the sample) and the injection.
        [Fact]
        public void WizardFinish_WritesTheSetupAndTheInjection()
        {
            var editing = new Editing(new PlugIn(), "AS-3000", "AS-3000.xml");
            IPage setup = editing.Page("Sampler Setup");
            editing.Editor.Enter(setup);
            setup.Control.Controls.OfType<CustomNumericUpDown>().Single().Value = 500;
            Control<RadioButton>(setup, "m_RadioButtonPositionTwo").Checked = true;
            Control<RadioButton>(setup, "m_RadioButtonOff").Checked = true;
            Assert.Null(editing.Editor.Leave(setup));
            Assert.Null(editing.Editor.FinishWizard());
            Assert.Equal(new[]
            {
                "AS.AcquireExclusiveAccess", "AS.Sampler_DiverterValve.Position_2", "AS.Flush Volume=500", "Wait Condition=AS.FlushState, Run=Hold, Timeout=Infinite",
                "AS.TrayTemperature.Nominal = OFF", "AS.WaitForTemperature = False", "Wait Condition=AS.SampleReady, Run=Hold, Timeout=Infinite",
            }, Steps(editing, "Default").Where(step => !step.StartsWith("AS.SyringeSpeed") && !step.StartsWith("AS.CutSegmentVolume") && !step.StartsWith("AS.NeedleHeight") && !step.StartsWith("AS.CycleTime")));
            Assert.Equal(new[]
            {
                "AS.Load", "Wait Condition=AS.CycleTimeState, Run=Hold, Timeout=Infinite", "AS.Inject", "Wait Condition=AS.InjectState, Run=Hold, Timeout=Infinite", "AS.ReleaseExclusiveAccess",
            }, Steps(editing, "Reinjection"));
        }

        // A concentrating sampler starts with a Concentrate preparation step, injects by its inject valve and
        // homes and overlaps in the run.
        [Fact]
        public void Concentrate_PreparesInjectsAndOverlaps()
        {
            var editing = new Editing(new PlugIn(), "AS-3000", "AS-3000.xml", "Concentrate");
            Assert.Null(editing.Editor.FinishWizard());
            Assert.Equal(new[] { "AS.Concentrate Position=LoadPosition, Count=3, Cycles=1" }, Steps(editing, "SamplePreparation"));
            Assert.Equal(new[] { "Wait Condition=AS.CycleTimeState, Run=Hold, Timeout=Infinite", "AS.Sampler_InjectValve.InjectPosition" }, Steps(editing, "Reinjection"));
            Assert.Equal(new[] { "AS.Home", "AS.BeginOverlap", "AS.ReleaseExclusiveAccess" }, Steps(editing, "Method"));
        }

        // 105 SetupPage: an existing method whose setup holds no wait-for-temperature step opens on the setup page,
        // with the wait box cleared.
        [Fact]
        public void SetupPage_OpensAMethodWithoutTheWaitForTemperatureStep()
        {
            var editor = new MethodEditor(EditMode.Establish);
            ISymbol device = SymbolTree.Load(System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Editing).Assembly.Location), "SymbolTables", "AS-3000.xml"))).Single();
            editor.AddPlugIn(new PlugIn(), "AS-3000", device);
            editor.InitializePages();
            editor.Method.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup).SymbolSteps.Add(editor.Method.CreateStep(device.Child("CycleTime"), null));
            IPage setup = editor.WizardPages.First(page => page.Caption == "Sampler Setup");
            editor.Enter(setup);
            Assert.False(Control<CheckBox>(setup, "m_CheckBoxWait").Checked);
        }

        // 105 CustomNumericUpDown: a flush volume typed out of range is refused when the box is left, and the arrow
        // that moves the value puts the text right.
        [Fact]
        public void FlushVolume_OutOfRangeText_IsRefused_AndTheArrowPutsItRight()
        {
            var box = new FlushVolumeBox { Minimum = 100, Maximum = 9999, Value = 100 };
            Assert.NotEqual(System.IntPtr.Zero, box.Handle);
            Assert.True(box.TypeAndLeave("20000"));
            Assert.Equal("20000", box.Text);
            box.DownButton();
            Assert.Equal("9998", box.Text);
        }

        private sealed class FlushVolumeBox : CustomNumericUpDown
        {
            /// <summary>Types the text as the controller stand-in does and leaves the box (its text box loses the
            /// focus, then the box validates); whether the validation refuses the text.</summary>
            public bool TypeAndLeave(string text)
            {
                Text = text;
                UserEdit = true;
                OnTextBoxLostFocus(this, System.EventArgs.Empty);
                var e = new System.ComponentModel.CancelEventArgs();
                OnValidating(e);
                return e.Cancel;
            }
        }

        // A preparation step added from the list gets the page's default parameters.
        [Fact]
        public void PreparationPage_FillsTheDefaultParameters()
        {
            var editing = new Editing(new PlugIn(), "AS-3000", "AS-3000.xml");
            CommandListControl list = Control<CommandListControl>(editing.Page("Sample Preparation"), "m_CommandControl");
            list.AddCommandStep((Mivotor.Torrerix.DDK.V2.Symbols.Client.ICommand)editing.Device.Child("Mix"));
            Assert.Equal(new[] { "AS.Mix Vial=CurrentVial, Cycles=5, Volume=250.0" }, Steps(editing, "SamplePreparation"));
        }
    }
}
