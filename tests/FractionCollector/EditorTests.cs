using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.AFC3000.EditorPlugIn;
using Mivotor.DDK.V2.FractionCollection.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace FractionCollector.Tests
{
    // The method page (092) in the editor, as the controller stand-in opens it on the symbol table of the running
    // driver (061): the plug-in initialized on the device, the page bound, entered; values typed into its boxes.
    public class EditorTests : System.IDisposable
    {
        private readonly Form m_Form = new Form();
        private readonly MethodEditor m_Editor = new MethodEditor(EditMode.Wizard);
        private readonly ISymbol m_Device = SymbolTree.Load(DriverTests.SymbolTable()).Single();
        private readonly IPage m_Page;

        public EditorTests()
        {
            m_Editor.AddPlugIn(new PlugIn(), "Mivotor.AFC3000", m_Device);
            m_Editor.InitializePages();
            m_Page = m_Editor.WizardPages.Single();
            m_Form.Controls.Add(m_Page.Control);
            m_Form.Show();
            m_Editor.Enter(m_Page);
        }

        public void Dispose()
        {
            m_Form.Dispose();
        }

        private void Racks(params string[] racks)
        {
            for (int i = 0; i < racks.Length; i++)
                Type("Rack" + (i + 1), racks[i]);
        }

        private ComboBox Box(string path)
        {
            return m_Page.Control.Controls.OfType<PropertyStepComboBox>().Single(box => box.SymbolPath == path);
        }

        private void Type(string path, string value)
        {
            Box(path).SelectedItem = value;
        }

        private string ErrorOf(string path)
        {
            return ((ISupportConstraintError)((PropertyStepController)((PropertyStepComboBox)Box(path)).Controller).SymbolValue).ConstraintError.Message;
        }

        // The rules wait until every rack is given; then a bottle after a 96-position rack is refused and the
        // racks after it are locked, and a second 96-position rack is taken.
        [Fact]
        public void RackRules_RefuseABadCombination()
        {
            Assert.Equal(string.Empty, Box("Rack1").Text);
            Racks("96Pos", "Bottle");
            Assert.Null(ErrorOf("Rack2"));
            Racks("96Pos", "Bottle", "NotUsed", "NotUsed", "NotUsed", "NotUsed");
            Assert.Equal("Only a 96Pos rack may follow a 96Pos rack.", ErrorOf("Rack2"));
            Assert.False(Box("Rack3").Enabled);
            Assert.Equal("Only a 96Pos rack may follow a 96Pos rack.", m_Editor.Leave(m_Page));

            Type("Rack2", "96Pos");
            Assert.Null(ErrorOf("Rack2"));
            Assert.True(Box("Rack3").Enabled);
            Assert.Null(m_Editor.Leave(m_Page));
        }

        [Fact]
        public void RackRules_TheFirstRackIsUsed_AndBottlesStandAlone()
        {
            Racks("NotUsed", "NotUsed", "NotUsed", "NotUsed", "NotUsed", "NotUsed");
            Assert.Equal("Rack 1 must be used.", ErrorOf("Rack1"));
            Assert.False(Box("Rack2").Enabled);

            Type("Rack1", "Bottle");
            Assert.Null(ErrorOf("Rack1"));
            Assert.Equal(new[] { "Bottle", "Bottle", "Bottle", "Bottle", "Bottle" }, Enumerable.Range(2, 5).Select(i => Box("Rack" + i).Text));
        }

        // The saw-vertical collection cannot go on moving.
        [Fact]
        public void Validation_RefusesSawVerticalWithContinue()
        {
            Type("CollectMode", "SawVertical");
            Type("MovementMode", "Continue");
            Assert.Equal("The collect mode SawVertical cannot be used with the movement mode Continue.", m_Editor.Leave(m_Page));
            Type("CollectMode", "Vertical");
            Assert.Null(m_Editor.Leave(m_Page));
        }

        // The wizard's finish drains first.
        [Fact]
        public void WizardFinish_DrainsFirst()
        {
            Assert.Null(m_Editor.FinishWizard());
            var first = (IPropertyStep)m_Editor.Method.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.EquilibrationMain, true).SymbolSteps.First();
            Assert.Equal("Valve", first.Symbol.Name);
            Assert.Equal("Drain", first.SymbolValue.BindingValue);
        }

        // The page follows the fraction collection mode the editor keeps for the instrument's plug-ins.
        [Fact]
        public void Page_IsOffWhileNoFractionsAreCollected()
        {
            m_Editor.System.FractionCollectionContext.FractionCollectionMode = FractionCollectionMode.Off;
            Assert.False(m_Page.Enabled);
            Assert.False(m_Page.Component.Enabled);
            m_Editor.System.FractionCollectionContext.FractionCollectionMode = FractionCollectionMode.On;
            Assert.True(m_Page.Enabled);
        }
    }
}
