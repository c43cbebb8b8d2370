using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.GalnoTro.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Xunit;

namespace MethodEditorGc.Tests
{
    // Part 027: the editor of the AS3000, AI/AS 1310 and AS2000 autosamplers on their symbol-table files.
    public class GalnoTroEditorTests
    {
        private static Control Named(Control parent, string name)
        {
            return parent.Controls.Find(name, true).First();
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(All(control)));
        }

        // Each model gets its main and wash pages in the wizard and the sampler view; the device is an injector.
        [Fact]
        public void Initialize_AddsTheMainAndWashPages_OfEachModel()
        {
            foreach (string driverID in new[] { "Brimerel.Brimerel.AS3000", "Brimerel.Brimerel.AIAS1310", "Brimerel.Brimerel.AS2000" })
            {
                var editing = new Editing(new GalnoTroPlugIn(), driverID);
                Assert.Equal(new[] { "Main page", "Wash page" }, editing.Editor.WizardPages.Select(page => page.Caption));
                Assert.Equal(2, editing.Editor.Views.Single().Value.Count);
                Assert.Same(editing.Device, editing.Editor.System.InjectorSubsystem.InjectorDevices.Single().Symbol);
            }
            Assert.IsType<As2000MainPage>(new Editing(new GalnoTroPlugIn(), "Brimerel.Brimerel.AS2000").Page("Main page").Control);
        }

        // Delays of (about) zero switch the cold-needle mode on, and the page then writes both delays into the
        // sample preparation.
        [Fact]
        public void SamplerMainPage_WritesTheColdNeedleDelays_IntoTheSamplePreparation()
        {
            var editing = new Editing(new GalnoTroPlugIn(), "Brimerel.Brimerel.AS3000");
            IPage main = editing.Page("Main page");
            editing.Editor.Enter(main);
            Editing.Type(main.Control, "FillStrokes", "5");
            Editing.Type(main.Control, "PreInjDelayTime", "0");
            Editing.Type(main.Control, "PostInjDelayTime", "0");
            Assert.Null(editing.Editor.Leave(main));
            Assert.Equal("5", editing.ValueOf("FillStrokes"));
            Assert.Equal("0.0", editing.ValueOf("PreInjDelayTime", SeparationMethodStage.SamplePreparation));
            Assert.Equal("0.0", editing.ValueOf("PostInjDelayTime", SeparationMethodStage.SamplePreparation));
        }

        // The wash set chosen in a wash control is the one step the method gets for it, with the typed value.
        [Fact]
        public void WashControl_WritesTheChosenWashSet()
        {
            var editing = new Editing(new GalnoTroPlugIn(), "Brimerel.Brimerel.AS2000");
            IPage wash = editing.Page("Wash page");
            editing.Editor.Enter(wash);
            Control preWash = All(wash.Control).OfType<SamplerWashControl>().First();
            var solvents = (ComboBox)Named(preWash, "coboSolventNames");
            solvents.SelectedIndex = 1;
            Named(preWash, "propertyValue").Text = "3";
            Assert.Null(editing.Editor.Leave(wash));
            Assert.Equal("3", editing.ValueOf("PreInjCleanCycB"));
            Assert.Null(editing.Step(SeparationMethodStage.Default, "PreInjCleanCycA"));
        }

        // The AS2000 page's factory-made controls edit their properties; without the injector selected the page
        // and its component are off.
        [Fact]
        public void As2000MainPage_EditsItsProperties_WhileTheInjectorIsSelected()
        {
            var editing = new Editing(new GalnoTroPlugIn(), "Brimerel.Brimerel.AS2000");
            IPage main = editing.Page("Main page");
            Editing.Type(main.Control, "AirAspirationMode", "After");
            Editing.Type(main.Control, "InjectionSpeed", "20");
            Assert.Equal("After", editing.ValueOf("AirAspirationMode"));
            Assert.Equal("20", editing.ValueOf("InjectionSpeed"));
            Assert.Null(Editing.Find(main.Control, "InternalStdVol"));

            editing.Editor.SelectInjector(null);
            Assert.False(main.Enabled);
            Assert.False(main.Component.Enabled);
        }
    }
}
