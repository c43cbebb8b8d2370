using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

// The pages are WinForms controls, which the toolkit under Mono does not create on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MethodEditorIc.Tests
{
    // The editor as the controller stand-in opens it: the plug-in initialized on the device of a symbol-table file,
    // the pages bound and initialized; values are typed into the controls bound to a symbol (path from the device).
    internal sealed class Editing
    {
        public readonly MethodEditor Editor = new MethodEditor(EditMode.Wizard);
        public readonly ISymbol Device;

        /// <param name="mode">the value the device's Mode property reports, when given</param>
        public Editing(IInitEditorPlugIn plugIn, string driverID, string file, string mode = null)
        {
            Device = SymbolTree.Load(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Editing).Assembly.Location), "SymbolTables", file))).Single();
            if (mode != null)
                SymbolTree.SetValue(Device.Child("Mode"), mode);
            Editor.AddPlugIn(plugIn, driverID, Device);
            Editor.InitializePages();
        }

        public IPage Page(string caption)
        {
            return Editor.WizardPages.First(page => page.Caption == caption);
        }

        public void Type(IPage page, string path, string value)
        {
            Control control = Find(page.Control, Device.Child(path));
            Assert.True(control != null, "no control for " + path);
            var checkBox = control as CheckBox;
            if (checkBox != null)
                checkBox.Checked = value == "1";
            else
                control.Text = value;
        }

        private static Control Find(Control parent, ISymbol symbol)
        {
            foreach (Control control in parent.Controls)
            {
                PropertyStepController controller = PropertyStepController.Of(control);
                if (controller != null && controller.Symbol == symbol)
                    return control;
                Control found = Find(control, symbol);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The method's lines ("stage minutes path [= value]") of a symbol path from the device.</summary>
        public string[] Lines(string path)
        {
            return Editor.Method.ToText().Split('\n').Select(line => line.Trim()).Where(line => line.Contains(" " + Device.Path + "." + path)).ToArray();
        }
    }
}
