using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

// The pages are WinForms controls, which the toolkit under Mono does not create on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MethodEditorGc.Tests
{
    // The editor as the controller stand-in opens it: the plug-in initialized on the device of a symbol-table file,
    // the pages bound and initialized; values are typed into the control that edits a symbol (its path from the page's
    // symbol), whether it carries a SymbolPath or a page bound it in code.
    internal sealed class Editing
    {
        public readonly MethodEditor Editor = new MethodEditor(EditMode.Wizard);
        public readonly ISymbol Device;

        public Editing(IInitEditorPlugIn plugIn, string driverID)
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Editing).Assembly.Location), "SymbolTables", driverID + ".xml");
            Device = SymbolTree.Load(File.ReadAllText(file)).Single();
            Editor.AddPlugIn(plugIn, driverID, Device);
            Editor.InitializePages();
        }

        public IPage Page(string caption)
        {
            return Editor.WizardPages.Single(page => page.Caption == caption);
        }

        public static void Type(Control parent, string path, string value)
        {
            Control control = Find(parent, path);
            Assert.True(control != null, "no control for " + path);
            var checkBox = control as CheckBox;
            var comboBox = control as ComboBox;
            if (checkBox != null)
                checkBox.Checked = value == "1";
            else if (comboBox != null && comboBox.Items.Cast<object>().Any(item => item.ToString() == value))
                comboBox.SelectedItem = comboBox.Items.Cast<object>().First(item => item.ToString() == value);
            else
                control.Text = value;
        }

        public static Control Find(Control parent, string path)
        {
            foreach (Control control in parent.Controls)
            {
                PropertyStepController controller = PropertyStepController.Of(control);
                if (controller != null && controller.Symbol != null && controller.Symbol.Path == controller.EditorComponent.Symbol.Path + "." + path)
                    return control;
                Control found = Find(control, path);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The step of a symbol (its path from the device) in a stage; null when there is none.</summary>
        public ISymbolStep Step(SeparationMethodStage stage, string path)
        {
            IStage methodStage = Editor.Method.Stages.GetStage(stage, false);
            return methodStage == null ? null : methodStage.TimeSteps.SelectMany(timeStep => timeStep.SymbolSteps).FirstOrDefault(step => step.Symbol == Device.Child(path));
        }

        public string ValueOf(string path, SeparationMethodStage stage = SeparationMethodStage.Default)
        {
            var step = Step(stage, path) as IPropertyStep;
            return step == null ? null : step.SymbolValue.BindingValue;
        }
    }
}
