using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Xunit;
using ECD = Mivotor.DDK.V2.ECD3000RS.EditorPlugIn;
using M10 = Mivotor.DDK.V2.EllaNor.EditorPlugIn;

namespace MethodEditorLc.Tests
{
    // Part 052: the ECD-3000RS electrochemical detector's editor, in DC and in pulse mode.
    public class Ecd3000RSEditorTests
    {
        private static Editing Open(string table)
        {
            return new Editing(new ECD.PlugIn(), "Mivotor.ECD3000RS", table);
        }

        // The ECD channels are the detector's (the first acquires), the oven and other channels the system's;
        // the mode chooses the channel page.
        [Fact]
        public void Initialize_RegistersTheChannels_AndThePageOfTheMode()
        {
            var editing = Open("ECD3000RS.xml");
            IDetector detector = editing.Editor.System.DataAcquisition.Detectors.Single();
            Assert.Equal(new[] { "ECD_1", "ECD_2" }, detector.Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { true, false }, detector.Channels.Select(channel => channel.InitiallyActivated));
            Assert.Equal(new[] { "ColumnOven", "Pressure" }, editing.Editor.System.DataAcquisition.Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { "Channels", "Time Table" }, editing.Editor.Views.Single().Value.Select(page => page.Caption));
            Assert.Equal("ChannelsPage", editing.Page("Channels").Control.GetType().Name);
            Assert.Equal("PulseModePage", Open("ECD3000RS_Pulse.xml").Page("Channels").Control.GetType().Name);
        }

        // DC mode: grid values and the oven land in the method; an active channel without all its values is
        // refused when the method is taken over.
        [Fact]
        public void ChannelsPage_NeedsTheValuesOfActiveChannels()
        {
            var editing = Open("ECD3000RS.xml");
            IPage page = editing.Page("Channels");
            Editing.Type(page, "ECD_1.Potential", "650");
            Editing.Type(page, "ColumnOven.TemperatureNominal", "35");
            Assert.Equal("650", editing.ValueOf("ECD_1.Potential"));
            Assert.Equal("35", editing.ValueOf("ColumnOven.TemperatureNominal"));
            Assert.Null(editing.Editor.Validate(page, PageEventContext.OK));
            Editing.Type(page, "ECD_2.Active", "1");
            Assert.Contains("Clean Potential", editing.Editor.Validate(page, PageEventContext.OK));
        }

        // Pulse mode: the E1 pulse width must exceed the acquisition delay by 5 ms; acquisition on writes AcqOn.
        [Fact]
        public void PulseModePage_ChecksTheAcquisitionDelay()
        {
            var editing = Open("ECD3000RS_Pulse.xml");
            IPage page = editing.Page("Channels");
            Editing.Type(page, "ECD_1.E1_PulseWidth", "300");
            Editing.Type(page, "ECD_1.AcquisitionDelay", "298");
            Assert.Contains("acquisition delay", editing.Editor.Leave(page));
            Editing.Type(page, "ECD_1.AcquisitionDelay", "150");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Contains("ECD.ECD_1.AcqOn", editing.Steps);
        }

        // Pulse mode: a time-table row breaking the same rule (with the value in force before it) is refused.
        [Fact]
        public void TimetablePage_ChecksItsRows()
        {
            var editing = Open("ECD3000RS_Pulse.xml");
            IPage page = editing.Editor.Views.Single().Value.Single(candidate => candidate.Caption == "Time Table");
            DataGridView grid = Editing.Find<DataGridView>(page.Control);
            Editing.AddRow(grid, "Time", "1", "E1_PulseWidth", "300");
            Assert.Null(editing.Editor.Validate(page, PageEventContext.User));
            Assert.Contains("1.000 min  ECD.ECD_1.E1_PulseWidth = 300", editing.Steps);
            Editing.AddRow(grid, "Time", "2", "AcquisitionDelay", "299");
            Assert.Contains("acquisition delay", editing.Editor.Validate(page, PageEventContext.User));
        }
    }

    // Part 054: the M10-type detector's editor.
    public class M10EditorTests
    {
        private static Editing Open()
        {
            return new Editing(new M10.PlugIn(), "Mivotor.Calvetix.M10Avp", "M10Avp.xml");
        }

        // The channels with a wavelength (or a 3D field) are the detector's: the first and the 3D field
        // acquire; the others acquire for the system.
        [Fact]
        public void Initialize_RegistersTheChannels()
        {
            var editing = Open();
            IDetector detector = editing.Editor.System.DataAcquisition.Detectors.Single();
            Assert.Equal(new[] { "UV_VIS_1", "UV_VIS_2", "3DFIELD" }, detector.Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { true, false, true }, detector.Channels.Select(channel => channel.InitiallyActivated));
            Assert.Equal(new[] { "Temperature_Signal" }, editing.Editor.System.DataAcquisition.Channels.Select(channel => channel.Name));
            Assert.Equal(new[] { "Channel Settings" }, editing.Editor.WizardPages.Select(page => page.Caption));
        }

        // A channel's values land in the method; a wavelength outside the detector's range is refused; an
        // active channel gets its autozero.
        [Fact]
        public void ChannelsPage_ChecksTheWavelengths()
        {
            var editing = Open();
            IPage page = editing.Page("Channel Settings");
            editing.Editor.Enter(page);
            Editing.Type(page, "UV_VIS_1.Wavelength", "230");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Equal("230", editing.ValueOf("UV_VIS_1.Wavelength"));
            editing.Editor.Enter(page);
            Editing.Type(page, "UV_VIS_1.Wavelength", "900");
            Assert.Contains("wavelength range", editing.Editor.Leave(page));
            Editing.Type(page, "UV_VIS_1.Wavelength", "230");
            Assert.Null(editing.Editor.FinishWizard());
            Assert.Contains("PDA.UV_VIS_1.Autozero", editing.Steps);
        }

        // A cell of the 3D field's row, which has no wavelength of its own, takes a typed value without harm.
        [Fact]
        public void ChannelsPage_TakesATypedCellOfThe3DFieldRow()
        {
            var editing = Open();
            IPage page = editing.Page("Channel Settings");
            editing.Editor.Enter(page);
            Editing.Type(page, "3DFIELD.Wavelength", "230");
            Editing.Type(page, "UV_VIS_1.Wavelength", "230");
            Assert.Null(editing.Editor.Leave(page));
        }
    }
}
