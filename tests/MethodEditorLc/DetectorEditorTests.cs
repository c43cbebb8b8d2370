using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Xunit;
using UV1000 = Mivotor.DDK.V2.Brimerel.UV1000.EditorPlugIn;
using G1321 = Mivotor.DDK.V2.FLDetectorG1321.EditorPlugIn;

namespace MethodEditorLc.Tests
{
    // Part 100: the UV-1000 detector's editor on its symbol-table file (the detector is its own channel).
    public class UV1000EditorTests
    {
        private static Editing Open()
        {
            return new Editing(new UV1000.PlugIn(), "UV1000", "UV1000.xml");
        }

        // The device is the detector's one channel, active in a new method; channel page and time table.
        [Fact]
        public void Initialize_RegistersTheDeviceAsItsActiveChannel()
        {
            var editing = Open();
            IChannelDescription channel = editing.Editor.System.DataAcquisition.Detectors.Single().Channels.Single();
            Assert.Same(editing.Device, channel.Symbol);
            Assert.True(channel.InitiallyActivated);
            Assert.Equal(new[] { "Channels", "Time Table" }, editing.Editor.Views.Single().Value.Select(page => page.Caption));
            Assert.Contains("UV.AcqOn", editing.Steps);
        }

        // The wavelength decides the lamp (above 380 nm the W lamp, below the D2 lamp); an empty cell of an
        // active channel is refused when the method is taken over.
        [Fact]
        public void ChannelPage_ChecksTheLampAgainstTheWavelength_AndEmptyCells()
        {
            var editing = Open();
            IPage page = editing.Page("Channels");
            editing.Editor.Enter(page);
            Editing.Type(page, "UV.Wavelength", "420");
            Editing.Type(page, "ActiveLamp", "D2");
            Assert.Contains("tungsten", editing.Editor.Leave(page));
            Editing.Type(page, "ActiveLamp", "W");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Equal("420", editing.ValueOf("Wavelength"));

            Editing.Type(page, "UV.Range", "");
            Assert.Null(editing.Editor.Validate(page, PageEventContext.User));
            Assert.Contains("Range", editing.Editor.Validate(page, PageEventContext.Validate));
        }

        // In the device views an active channel puts an autozero first into the start-up; switched off, the
        // channel drops the autozero and its time-table steps.
        [Fact]
        public void ChannelPage_KeepsAutozeroAndTimeTableInStepWithTheChannel()
        {
            var editing = Open();
            Assert.Null(editing.Editor.FinishWizard());
            Assert.Null(editing.Editor.Apply());
            ITimeStep start = editing.Editor.Method.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.StartupSetup);
            Assert.Equal("Autozero", start.SymbolSteps.First().Symbol.Name);

            var timeTable = (IPropertyStep)editing.Editor.Method.CreateStep(editing.Device.Child("Wavelength"), null);
            timeTable.SymbolValue.BindingValue = "230";
            editing.Editor.Method.GetTimeStep(SeparationMethodStage.CommandTableBody, 2).SymbolSteps.Add(timeTable);
            IPage page = editing.Page("Channels");
            editing.Editor.Enter(page);
            Editing.Type(page, "UV.Active", "0");
            Assert.Null(editing.Editor.Validate(page, PageEventContext.Apply));
            Assert.True(timeTable.Removed);
            Assert.DoesNotContain(start.SymbolSteps, step => step.Symbol.Name == "Autozero");
        }

        // A row of the time table becomes a wavelength step at its time.
        [Fact]
        public void TimeTablePage_WritesItsRowsAsSteps()
        {
            var editing = Open();
            IPage page = editing.Page("Time Table");
            Editing.AddRow(Editing.Find<DataGridView>(page.Control), "Time", "1.5", "Channel", "UV", "Wavelength", "300");
            Assert.Contains("1.500 min  UV.Wavelength = 300", editing.Steps);
        }
    }

    // Part 057: the G1321 fluorescence detector's editor.
    public class G1321EditorTests
    {
        private static Editing Open()
        {
            return new Editing(new G1321.PlugIn(), "G1321", "G1321.xml");
        }

        // Channels with both wavelengths and the field channel are the detector's, other channels of the
        // sample-processing levels acquire for the system; one options page.
        [Fact]
        public void Initialize_SortsTheChannels()
        {
            var editing = Open();
            Assert.Equal(new[] { "Emission_A", "Emission_B", "FL_Field" }, editing.Editor.System.DataAcquisition.Detectors.Single().Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { "Pressure" }, editing.Editor.System.DataAcquisition.Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { "Options" }, editing.Editor.WizardPages.Select(page => page.Caption));
        }

        // In single scan mode only the first channel may acquire: entering the page switches the others off,
        // and one switched on again is refused.
        [Fact]
        public void ChannelsPage_AllowsOnlyTheFirstChannelInSingleScanMode()
        {
            var editing = Open();
            IPage page = editing.Page("Options");
            Editing.Type(page, "Emission_B.Active", "1");
            Editing.Type(page, "Emission_B.EmWavelength", "420");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Equal("420", editing.ValueOf("Emission_B.EmWavelength"));

            Editing.Type(page, "ScanMode", "Single");
            editing.Editor.Enter(page);
            Assert.False(Editing.Find<ChannelGridControl>(page.Control).ChannelsEditors[1].Activated);
            Editing.Type(page, "Emission_B.Active", "1");
            Assert.Contains("Emission_A", editing.Editor.Leave(page));
        }
    }
}
