using System;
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

namespace MethodEditorLc.Tests
{
    // The editor as the controller stand-in opens it: the plug-in initialized on the device of a symbol table, the
    // pages bound and initialized; values are typed into the pages' controls by the path of the symbol they edit.
    internal sealed class Editing
    {
        public readonly MethodEditor Editor;
        public readonly ISymbol Device;

        public Editing(IInitEditorPlugIn plugIn, string driverID, string symbolTable, EditMode mode = EditMode.Wizard, Action<MethodEditor> beforePages = null)
        {
            Editor = new MethodEditor(mode);
            Device = SymbolTree.Load(symbolTable.TrimStart().StartsWith("<", StringComparison.Ordinal) ? symbolTable : File(symbolTable)).Single();
            if (beforePages != null)
                beforePages(Editor);
            Editor.AddPlugIn(plugIn, driverID, Device);
            Editor.InitializePages();
        }

        public static string File(string name)
        {
            return System.IO.File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Editing).Assembly.Location), "SymbolTables", name));
        }

        public IPage Page(string caption)
        {
            return Editor.WizardPages.Single(page => page.Caption == caption);
        }

        public string Steps
        {
            get { return Editor.Method.ToText(); }
        }

        /// <summary>The value of a symbol (its path from the device) in the steps the pages' controls edit.</summary>
        public string ValueOf(string path)
        {
            ISymbol symbol = Device.Child(path);
            return Editor.Method.GetAllTimeSteps().SelectMany(timeStep => timeStep.SymbolSteps).OfType<IPropertyStep>().First(step => step.Symbol == symbol).SymbolValue.BindingValue;
        }

        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control as T ?? Find<T>(control);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Types into the control that edits the path (relative to the page's symbol), or into the cell
        /// "row.column" of a grid (a channel grid's channel, or a row header).</summary>
        public static void Type(IPage page, string path, string value)
        {
            Assert.True(TypeInto(page.Control, page.Component.Symbol, path, value), "no control for " + path);
        }

        private static bool TypeInto(Control parent, ISymbol pageSymbol, string path, string value)
        {
            foreach (Control control in parent.Controls)
            {
                if (PathOf(control, pageSymbol) == path)
                {
                    var checkBox = control as CheckBox;
                    var comboBox = control as ComboBox;
                    object item = comboBox == null ? null : comboBox.Items.Cast<object>().FirstOrDefault(candidate => candidate.ToString() == value);
                    if (checkBox != null)
                        checkBox.Checked = value == "1";
                    else if (item != null)
                        comboBox.SelectedItem = item;
                    else
                        control.Text = value;
                    return true;
                }
                var grid = control as DataGridView;
                int dot = path.LastIndexOf('.');
                if (grid != null && dot > 0)
                {
                    string rowName = path.Substring(0, dot), columnName = path.Substring(dot + 1);
                    bool channels = parent is ChannelGridControl;
                    DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(candidate => channels ? candidate.Name == columnName : candidate.HeaderText == columnName);
                    DataGridViewRow row = column == null ? null : grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(candidate => Equals(channels ? candidate.Cells["Channel"].Value : candidate.HeaderCell.Value, rowName));
                    if (row != null)
                    {
                        DataGridViewCell cell = row.Cells[column.Index];
                        cell.Value = cell is DataGridViewCheckBoxCell ? (object)(value == "1" || value == "Yes") : value;
                        return true;
                    }
                }
                if (TypeInto(control, pageSymbol, path, value))
                    return true;
            }
            return false;
        }

        private static string PathOf(Control control, ISymbol pageSymbol)
        {
            var textBox = control as PropertyStepTextBox;
            var comboBox = control as PropertyStepComboBox;
            var checkBox = control as PropertyStepCheckBox;
            if (textBox != null || comboBox != null || checkBox != null)
                return textBox != null ? textBox.SymbolPath : comboBox != null ? comboBox.SymbolPath : checkBox.SymbolPath;
            PropertyStepController controller = PropertyStepController.Of(control);
            return controller == null || controller.Symbol == null ? null : controller.Symbol.Path.Substring(pageSymbol.Path.Length + 1);
        }

        /// <summary>Adds a row to a time-table grid: its cells by column name.</summary>
        public static void AddRow(DataGridView grid, params string[] columnsAndValues)
        {
            int row = grid.Rows.Add();
            for (int index = 0; index < columnsAndValues.Length; index += 2)
                grid.Rows[row].Cells[columnsAndValues[index]].Value = columnsAndValues[index + 1];
        }
    }
}
