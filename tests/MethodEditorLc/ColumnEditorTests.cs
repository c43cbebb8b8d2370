using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;
using FLM = Mivotor.DDK.V2.FLM3x00.EditorPlugIn;
using TCC = Mivotor.DDK.V2.TCC3x00.EditorPlugIn;

namespace MethodEditorLc.Tests
{
    // Parts 096 and 048: the column compartments' pages (temperature control and columns).
    public class ColumnEditorTests
    {
        // The pump of another module's plug-in, registered before the compartment's pages are made.
        private static void AddPump(MethodEditor editor)
        {
            var pump = (IDevice)SymbolTree.Load(Editing.File("Waters269x.xml")).Single().Child("Pump");
            editor.System.PumpSubsystem.Pumps.Add(editor.System.PumpSubsystem.CreatePumpDescription(pump));
        }

        // The limits and the nominal temperature (plain boxes) land in the method; a nominal value outside
        // the limits is refused; temperature control off disables the boxes.
        [Fact]
        public void FlmGeneralPage_EditsTheTemperatureWithinItsLimits()
        {
            var editing = new Editing(new FLM.PlugIn(), "FLM3x00", "FLM3x00.xml");
            IPage page = editing.Page("General");
            Editing.Type(page, "Temperature.UpperLimit", "50");
            Editing.Type(page, "Temperature.Nominal", "40");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Equal("40", editing.ValueOf("Temperature.Nominal"));
            Editing.Type(page, "Temperature.Nominal", "60");
            Assert.NotNull(editing.Editor.Leave(page));

            Editing.Type(page, "TempCtrl", "0");
            Assert.False(page.Control.Controls.Cast<Control>().Single(control => control.Name == "m_TextBoxNominal").Enabled);
        }

        // A column switched on in the grid lands in the method; a new method takes the only pump's
        // pressure; the property list shows each column's values and marks a missing one.
        [Fact]
        public void FlmColumnPage_EditsTheColumns_AndListsTheirProperties()
        {
            var editing = new Editing(new FLM.PlugIn(), "FLM3x00", "FLM3x00.xml", beforePages: AddPump);
            IPage page = editing.Page("Columns");
            editing.Editor.Enter(page);
            Assert.Equal("Pump", editing.ValueOf("Column_1.SystemPressure"));
            Editing.Type(page, "Column_2.Active", "Yes");
            Assert.Equal("Yes", editing.ValueOf("Column_2.ActiveColumn"));

            ListViewItem length = Editing.Find<ListView>(page.Control).Items.Cast<ListViewItem>().Single(item => item.Text == "Length");
            Assert.Equal("150 mm", length.SubItems[1].Text);
            Assert.Equal(Color.Red, length.SubItems[2].ForeColor);
        }

        // With a post-column cooler its section edits the cooler's values and follows its switch.
        [Fact]
        public void TccGeneralPage_EditsThePostColumnCooler()
        {
            var editing = new Editing(new TCC.PlugIn(), "TCC3x00", "TCC3x00.xml");
            IPage page = editing.Page("General");
            Control nominal = Editing.Find<Panel>(page.Control).Controls.Cast<Control>().Single(control => control.Name == "m_TextBoxNominalPcc");
            Assert.False(nominal.Enabled);
            Editing.Type(page, "Cooler_TempCtrl", "1");
            Assert.True(nominal.Enabled);
            Editing.Type(page, "Cooler_Temperature.Nominal", "20");
            Assert.Null(editing.Editor.Leave(page));
            Assert.Equal("20", editing.ValueOf("Cooler_Temperature.Nominal"));
        }

        // The column grid switches columns on and, on the first visit of a new method, takes the only pump.
        [Fact]
        public void TccColumnPage_EditsTheColumns()
        {
            var editing = new Editing(new TCC.PlugIn(), "TCC3x00", "TCC3x00.xml", beforePages: AddPump);
            IPage page = editing.Page("Columns");
            editing.Editor.Enter(page);
            Assert.Equal("Pump", editing.ValueOf("Column_2.SystemPressure"));
            Editing.Type(page, "Column_2.Active", "Yes");
            Assert.Contains("ColumnOven.Column_2.ActiveColumn = Yes", editing.Steps);
        }
    }
}
