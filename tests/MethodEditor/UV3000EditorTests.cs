using System.Linq;
using Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;
using Xunit;

namespace MethodEditor.Tests
{
    // Part 051: the UV-3000 detector's editor on the detector's symbol-table file.
    public class UV3000EditorTests
    {
        private static Editing Open()
        {
            return new Editing(new PlugIn(), "UV3000", Editing.File("UV3000.xml"));
        }

        // The blocks of sample-processing level with a wavelength are the detector's channels (the first one
        // acquires in a new method), other such blocks acquire for the system; channel page and time table go to
        // the wizard and the view.
        [Fact]
        public void Initialize_RegistersTheDetectorChannels_AndItsTwoPages()
        {
            var editing = Open();
            IDetector detector = editing.Editor.System.DataAcquisition.Detectors.Single();
            Assert.Equal(new[] { "UV_VIS_1", "UV_VIS_2" }, detector.Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { true, false }, detector.Channels.Select(channel => channel.InitiallyActivated));
            Assert.Equal(new[] { "Lamp" }, editing.Editor.System.DataAcquisition.Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { "Channels", "Time Table" }, editing.Editor.WizardPages.Select(page => page.Caption));
            Assert.Equal(new[] { "Channels", "Time Table" }, editing.Editor.Views.Single().Value.Select(page => page.Caption));
            Assert.Equal(HelpTopicId.WizInstrSetup_TimeTable, ((IPageHelpSupport)editing.Page("Time Table")).TopicId);
            Assert.Contains("UV.UV_VIS_1.AcqOn", editing.Editor.Method.ToText());
        }

        // A second channel needs its values, and with it the wavelengths must all lie on one side of 450/451 nm;
        // taken over in the device views, the method gets the acquisition mode and an autozero at its start.
        [Fact]
        public void ChannelPage_ChecksTheChannelValues_AndSetsTheAcquisitionMode()
        {
            var editing = Open();
            IPage channels = editing.Page("Channels");
            editing.Editor.Enter(channels);
            Editing.Type(channels.Control, "UV_VIS_2.Active", "1");
            Assert.NotNull(editing.Editor.Leave(channels));

            Editing.Type(channels.Control, "UV_VIS_2.Wavelength", "500");
            string mixed = editing.Editor.Leave(channels);
            Assert.NotNull(mixed);
            Assert.Equal(mixed, editing.ErrorOf("UV_VIS_1.Wavelength"));

            Editing.Type(channels.Control, "UV_VIS_2.Wavelength", "280");
            Assert.Null(editing.ErrorOf("UV_VIS_1.Wavelength"));
            Assert.Null(editing.Editor.Leave(channels));
            Assert.Null(editing.Editor.FinishWizard());
            Assert.Null(editing.Editor.Apply());

            Assert.Equal("MultiWavelength", editing.ValueOf("AcquisitionMode"));
            Assert.Equal(editing.Device.Child("Autozero"), editing.Editor.Method.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup).SymbolSteps.First().Symbol);
        }

        // A channel switched off drops its time-table steps when the method is validated in the device views.
        [Fact]
        public void ChannelPage_RemovesTheTimeTableStepsOfAChannelSwitchedOff()
        {
            var editing = Open();
            Assert.Null(editing.Editor.FinishWizard());
            var timeTable = (IPropertyStep)editing.Editor.Method.CreateStep(editing.Device.Child("UV_VIS_1.Wavelength"), null);
            timeTable.SymbolValue.BindingValue = "230";
            editing.Editor.Method.GetTimeStep(SeparationMethodStage.Method, 2).SymbolSteps.Add(timeTable);
            IPage channels = editing.Page("Channels");
            editing.Editor.Enter(channels);
            Editing.Type(channels.Control, "UV_VIS_1.Active", "0");
            Assert.Null(editing.Editor.Validate(channels, PageEventContext.Apply));
            Assert.True(timeTable.Removed);
            Assert.Equal("SingleWavelength", editing.ValueOf("AcquisitionMode"));
        }
    }
}
