using System.Linq;
using Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Xunit;

namespace MethodEditor.Tests
{
    // Part 018: the A/D converter's editor on the converter's symbol-table file.
    public class A2DEditorTests
    {
        private static Editing Open(string symbolTable = null)
        {
            return new Editing(new PlugIn(), "Brimerel.A2D", symbolTable ?? Editing.File("Brimerel.A2D.xml"));
        }

        // The converter's channel devices are the detector's channels; its channel page and time table go to the
        // wizard and the instrument-method view; without channel devices there is no channel page.
        [Fact]
        public void Initialize_RegistersTheChannels_AndAChannelPageOnlyForChannelDevices()
        {
            var editing = Open();
            Assert.Equal(new[] { "A2D_Analog", "A2D_Analog2" }, editing.Editor.System.DataAcquisition.Detectors.Single().Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { "Channels", "Time Table" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Equal(new[] { "Channels", "Time Table" }, editing.Editor.Views.Single().Value.Select(page => page.Caption));

            var bare = Open("<Driver><Device Name=\"A2D\"><Command Name=\"Inject\" /></Device></Driver>");
            Assert.Equal(new[] { "Time Table" }, bare.Editor.WizardPages.Select(page => page.Caption));
        }

        // The page edits each channel's rate and range and registers both injectors; a channel switched off while
        // the page is shown loses its default steps when the page is left; the page follows the detector's selection.
        [Fact]
        public void ChannelPage_EditsEachChannel_AndDropsTheStepsOfAChannelSwitchedOff()
        {
            var editing = Open();
            IPage channels = editing.Page("Channels");
            Assert.Equal(new[] { "A2D", "A2D_Injector2" }, editing.Editor.System.InjectorSubsystem.InjectorDevices.Select(injector => injector.Symbol.Name));
            Editing.Type(channels.Control, "A2D_Analog2.Active", "1");
            editing.Editor.Enter(channels);
            Editing.Type(channels.Control, "A2D_Analog2.Data_Collection_Rate", "10Hz");
            Assert.Equal("10Hz", editing.ValueOf("A2D_Analog2.Data_Collection_Rate"));

            Editing.Type(channels.Control, "A2D_Analog2.Active", "0");
            Assert.Null(editing.Editor.Leave(channels));
            Assert.Null(editing.Step(SeparationMethodStage.Default, "A2D_Analog2.Data_Collection_Rate"));
            Assert.Null(editing.Step(SeparationMethodStage.Default, "A2D_Analog2.VoltageRange"));
            Assert.NotNull(editing.Step(SeparationMethodStage.Default, "A2D_Analog.VoltageRange"));

            editing.Editor.System.DataAcquisition.Detectors.Single().Selected = false;
            Assert.DoesNotContain(channels, editing.Editor.WizardPages);
        }
    }
}
