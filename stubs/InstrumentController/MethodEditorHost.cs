// Stand-in for the instrument controller (see Program.cs): the instrument-method editor of one device's driver.
// It finds the editor plug-in of the driver ID (a public class with [DriverID] implementing IInitEditorPlugIn in an
// assembly under Drivers/), builds the symbol tree from the driver's symbol table (of the running driver, or a
// symbol-table file), lets the DDK V2 editor (MethodEditor) initialize the plug-in and its pages, and shows the
// pages in a form: the wizard pages and the device views. Finishing writes the method steps out as text.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Driver;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    internal sealed class MethodEditorHost
    {
        private readonly string m_DriverID;
        private readonly Action<string> m_Print;
        private MethodEditor m_Editor;
        private Form m_Form;
        private Panel m_PagePanel;
        private ListBox m_Navigation;
        private List<KeyValuePair<string, IPage>> m_Entries;
        private IPage m_Current;
        /// <summary>Why the last box typed into refused to be left; null when it was left.</summary>
        private string m_Refusal;

        public MethodEditorHost(string driverID, Action<string> print)
        {
            m_DriverID = driverID;
            m_Print = print;
        }

        /// <summary>Where the symbol tables of drivers stand (the controller keeps each running driver's there).</summary>
        public static string SymbolTableFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "SymbolTables"); }
        }

        public static string SymbolTableFile(string driverID)
        {
            return Path.Combine(SymbolTableFolder, driverID + ".xml");
        }

        /// <summary>The file the method steps are written to.</summary>
        public string MethodFile
        {
            get { return Path.Combine(Path.GetTempPath(), "InstrumentController", m_DriverID + ".method.txt"); }
        }

        /// <summary>The editor plug-in class of a driver ID, from the assemblies in the Drivers folders; null when none.</summary>
        public static Type FindPlugIn(string driverID)
        {
            string drivers = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Drivers");
            foreach (string file in Directory.GetFiles(drivers, "*.dll", SearchOption.AllDirectories))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                    if (!assembly.GetReferencedAssemblies().Any(name => name.Name == typeof(IInitEditorPlugIn).Assembly.GetName().Name))
                        continue;
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types.Where(type => type != null).ToArray();
                }
                Type found = types.FirstOrDefault(type => type.IsPublic && !type.IsAbstract && typeof(IInitEditorPlugIn).IsAssignableFrom(type)
                    && type.GetCustomAttributes(typeof(DriverIDAttribute), false).Cast<DriverIDAttribute>().Any(attribute => attribute.DriverID == driverID));
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Opens the editor on the symbol table (with the values the running driver reported, when it runs). With
        /// <paramref name="seconds"/> it goes through the wizard on its own, typing the values ("path=value", the path
        /// as the controls' SymbolPath, or "channel.property" / "channel.Active" in a channel grid), finishes, writes
        /// the method and closes after that many seconds; without, the user works the form.
        /// </summary>
        public void Run(string symbolTable, SymbolTable driverValues, int? seconds, IEnumerable<string> values)
        {
            Type plugInType = FindPlugIn(m_DriverID);
            if (plugInType == null)
            {
                m_Print("no method editor plug-in is installed for " + m_DriverID);
                return;
            }
            m_Editor = new MethodEditor(EditMode.Wizard);
            foreach (ISymbol device in SymbolTree.Load(symbolTable).Where(symbol => symbol.Type == SymbolType.Device))
            {
                if (driverValues != null)
                {
                    foreach (PropertyEntry property in driverValues.Devices.SelectMany(entry => entry.Properties).Where(entry => entry.Value != null))
                    {
                        ISymbol symbol = property.Path.StartsWith(device.Name + ".", StringComparison.Ordinal) ? device.Child(property.Path.Substring(device.Name.Length + 1)) : null;
                        if (symbol != null)
                            SymbolTree.SetValue(symbol, property.Value);
                    }
                }
                m_Print(string.Format("method editor: {0} for {1}", plugInType.FullName, device.Path));
                m_Editor.AddPlugIn((IInitEditorPlugIn)Activator.CreateInstance(plugInType), m_DriverID, device);
            }
            m_Editor.InitializePages();
            m_Editor.EnterDeviceViewSession();
            CreateForm();
            if (seconds.HasValue)
            {
                var typed = values.Select(value => value.Split(new[] { '=' }, 2)).Where(pair => pair.Length == 2).ToList();
                m_Form.Shown += (sender, e) =>
                {
                    try
                    {
                        RunWizard(typed);
                    }
                    catch (Exception exception)
                    {
                        m_Print("controller: " + exception);
                    }
                    var closer = new Timer { Interval = Math.Max(1, seconds.Value) * 1000 };
                    closer.Tick += (tickSender, tick) =>
                    {
                        closer.Stop();
                        m_Form.Close();
                    };
                    closer.Start();
                };
            }
            else
            {
                Select(0);
            }
            Application.Run(m_Form);
            m_Print("method editor closed");
        }

        private void CreateForm()
        {
            m_Entries = Entries();
            m_Form = new EditorForm { Text = "Instrument Method Editor - " + m_DriverID, ClientSize = new Size(820, 560), StartPosition = FormStartPosition.CenterScreen };
            m_Navigation = new ListBox { Dock = DockStyle.Left, Width = 220, IntegralHeight = false };
            m_Navigation.Items.AddRange(m_Entries.Select(entry => (object)entry.Key).ToArray());
            m_Navigation.SelectedIndexChanged += (sender, e) =>
            {
                if (m_Navigation.SelectedIndex >= 0 && m_Entries[m_Navigation.SelectedIndex].Value != m_Current && !Select(m_Navigation.SelectedIndex))
                    m_Navigation.SelectedIndex = m_Entries.FindIndex(entry => entry.Value == m_Current);
            };
            m_PagePanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            var finish = new Button { Text = "Finish", Dock = DockStyle.Bottom };
            finish.Click += (sender, e) =>
            {
                if (Finish())
                    m_Form.Close();
            };
            m_Form.Controls.Add(m_PagePanel);
            m_Form.Controls.Add(m_Navigation);
            m_Form.Controls.Add(finish);
        }

        /// <summary>
        /// The editor's window. Under Mono a message box (ShowDialog) disables the other open forms through Enabled, which
        /// raises EnabledChanged on every control of the form (055's Aux temperature page then unticks and locks its row);
        /// .NET disables only the window, which Mono's modal loop does as well. So the form's Enabled goes no further.
        /// </summary>
        private sealed class EditorForm : Form
        {
            protected override void OnEnabledChanged(EventArgs e)
            {
            }
        }

        /// <summary>The visible wizard pages, then the device views' pages (a page shows or hides as others are left).</summary>
        private List<KeyValuePair<string, IPage>> Entries()
        {
            return m_Editor.WizardPages.Select(page => new KeyValuePair<string, IPage>("Wizard: " + page.Caption, page))
                .Concat(m_Editor.Views.SelectMany(view => view.Value.Select(page => new KeyValuePair<string, IPage>(view.Key + ": " + page.Caption, page))))
                .ToList();
        }

        /// <summary>Leaves the current page when its validation passes, then lists the pages anew; false when refused.</summary>
        private bool LeaveCurrent()
        {
            if (m_Current == null)
                return true;
            string failure = m_Editor.Leave(m_Current);
            if (failure != null)
            {
                m_Print(string.Format("page \"{0}\" refused: {1}", m_Current.Caption, failure));
                return false;
            }
            m_Current = null;
            m_Entries = Entries();
            m_Navigation.Items.Clear();
            m_Navigation.Items.AddRange(m_Entries.Select(entry => (object)entry.Key).ToArray());
            return true;
        }

        /// <summary>Leaves the current page (when its validation passes) and shows the entry's page; false when refused.</summary>
        private bool Select(int index)
        {
            IPage page = m_Entries[index].Value;
            if (!LeaveCurrent())
                return false;
            index = m_Entries.FindIndex(entry => entry.Value == page);
            if (index < 0)
                return false;
            m_PagePanel.Controls.Clear();
            page.Control.Dock = DockStyle.Fill;
            m_PagePanel.Controls.Add(page.Control);
            m_Current = page;
            m_Navigation.SelectedIndex = index;
            m_Print(string.Format("page \"{0}\"", m_Entries[index].Key));
            m_Editor.Enter(page);
            if (System.Type.GetType("Mono.Runtime") != null)
                FitGroupBoxes(page.Control);
            return true;
        }

        /// <summary>
        /// Under Mono a group box takes its preferred size from the bounds of a panel docked to fill it, so an AutoSize
        /// group around a panel sized to its contents keeps its first size (and a narrower one cuts the contents):
        /// such groups are given the size of their panel's contents, as .NET's AutoSize gives them.
        /// </summary>
        private static void FitGroupBoxes(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                FitGroupBoxes(control);
                var group = control as GroupBox;
                if (group == null || group.Controls.Count != 1 || group.Controls[0].Dock != DockStyle.Fill || !group.Controls[0].AutoSize)
                    continue;
                Size contents = group.Controls[0].GetPreferredSize(Size.Empty);
                if (!group.AutoSize && contents.Width <= group.DisplayRectangle.Width)
                    continue;
                group.AutoSize = false;
                group.Size = new Size(Math.Max(group.Width, contents.Width + group.Width - group.DisplayRectangle.Width),
                    contents.Height + group.Height - group.DisplayRectangle.Height);
            }
        }

        /// <summary>Finishes the wizard, takes the method over in the device views and writes its steps out.</summary>
        private bool Finish()
        {
            if (m_Current != null)
            {
                string failure = m_Editor.Leave(m_Current);
                if (failure != null)
                {
                    m_Print(string.Format("page \"{0}\" refused: {1}", m_Current.Caption, failure));
                    return false;
                }
                m_Current = null;
            }
            string refused = m_Editor.FinishWizard() ?? m_Editor.Apply();
            if (refused != null)
            {
                m_Print("method refused: " + refused);
                return false;
            }
            m_Editor.LeaveDeviceViewSession();
            m_Print("wizard finished; method steps:");
            string steps = m_Editor.Method.ToText();
            m_Print(steps.TrimEnd());
            Directory.CreateDirectory(Path.GetDirectoryName(MethodFile));
            File.WriteAllText(MethodFile, steps);
            m_Print("method written to " + MethodFile);
            WriteMethodData();
            return true;
        }

        /// <summary>Writes what the plug-ins stored with the method besides its steps: each blob and each printable summary.</summary>
        private void WriteMethodData()
        {
            foreach (KeyValuePair<string, byte[]> blob in m_Editor.Method.MethodData.Blobs)
            {
                string file = Path.Combine(Path.GetDirectoryName(MethodFile), blob.Key + ".blob");
                File.WriteAllBytes(file, blob.Value);
                m_Print(string.Format("method blob {0}: {1} bytes, written to {2}", blob.Key, blob.Value.Length, file));
            }
            foreach (IFormattedMethodData data in m_Editor.Method.MethodData.FormattedData)
            {
                string file = Path.Combine(Path.GetDirectoryName(MethodFile), data.Id.Key + ".xml");
                File.WriteAllText(file, data.Data);
                m_Print(string.Format("method summary {0} ({1}): written to {2}", data.Id.Key, data.LongName, file));
            }
        }

        private void RunWizard(List<string[]> typed)
        {
            bool finished = false;
            for (int index = 0; index < m_Entries.Count && m_Entries[index].Key.StartsWith("Wizard: ", StringComparison.Ordinal); )
            {
                if (!Select(index))
                    break;
                foreach (string[] pair in typed.ToList())
                {
                    if (Type(m_Current.Control, pair[0], pair[1]))
                    {
                        m_Print((m_Refusal == null ? "  typed " : "  refused ") + pair[0] + " = " + pair[1] + (m_Refusal == null ? string.Empty : ": " + m_Refusal));
                        typed.Remove(pair);
                        Application.DoEvents();
                    }
                    if (m_Refusal != null)
                        break;
                }
                // a box that keeps the focus keeps the user on the page
                if (m_Refusal != null)
                    break;
                // leaving the page may show or hide the pages after it
                IPage left = m_Current;
                if (!LeaveCurrent())
                    break;
                index = m_Entries.FindIndex(entry => entry.Value == left) + 1;
                if (index == 0 || index == m_Entries.Count || !m_Entries[index].Key.StartsWith("Wizard: ", StringComparison.Ordinal))
                {
                    finished = Finish();
                    break;
                }
            }
            foreach (string[] pair in typed)
                m_Print("  no control for " + pair[0]);
            if (!finished)
                m_Print("wizard not finished");
        }

        /// <summary>Types a value into the control of a page that edits the path; false when the page has none.</summary>
        private bool Type(Control parent, string path, string value)
        {
            foreach (Control control in parent.Controls)
            {
                // a page's own (unbound) control is typed into by its name (not a property control of the API, which is
                // named after its property: its bound value control takes the value)
                if (SymbolPathOf(control) == path || (SymbolPathOf(control) == null && !(control is Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls.AdvancedPropertyControl) && control.Name == path))
                {
                    var checkBox = control as CheckBox;
                    var comboBox = control as ComboBox;
                    object item = comboBox == null ? null : comboBox.Items.Cast<object>().FirstOrDefault(candidate => string.Equals(candidate.ToString(), value, StringComparison.OrdinalIgnoreCase));
                    if (checkBox != null)
                        checkBox.Checked = value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
                    else if (item != null)
                        comboBox.SelectedItem = item;
                    else
                        m_Refusal = TypeAsUser(control, value, m_Print);
                    return true;
                }
                var grid = control as DataGridView;
                if (grid != null && parent is ChannelGridControl && TypeIntoGrid(grid, path, value))
                    return true;
                if (grid != null && !(parent is ChannelGridControl) && TypeIntoRowOfGrid(grid, path, value))
                    return true;
                if (Type(control, path, value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Types a text into a box as a user does: the box takes the focus and the text, and the focus goes on to the
        /// next control outside the box, so that its Validating handlers run (a message box they show is printed and
        /// closed). Null when the box was left; else why it was not (the texts of its error providers), and its text is
        /// put back. A box that shows another text once left (an up-down box keeps to its range) says so.
        /// </summary>
        internal static string TypeAsUser(Control box, string text, Action<string> print)
        {
            string before = box.Text;
            bool cancelled = false;
            System.ComponentModel.CancelEventHandler watch = (sender, e) => cancelled |= e.Cancel;
            var messages = new Timer { Interval = 200 };
            messages.Tick += (sender, e) =>
            {
                foreach (Form shown in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList())
                {
                    print("  message: " + string.Join(" ", shown.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(field => field.FieldType == typeof(string)).Select(field => field.GetValue(shown)).OfType<string>()));
                    shown.Close();
                }
            };
            box.Focus();
            box.Text = text;
            // typed keys mark an up-down box's text as the user's, which the box then holds to its range
            if (box is UpDownBase)
                typeof(UpDownBase).GetProperty("UserEdit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(box, true, null);
            Application.DoEvents();
            box.Validating += watch;
            messages.Start();
            Form owner = box.FindForm();
            Control next = box;
            for (int step = 0; owner != null && next != null && step < 1000 && (next == box || box.Contains(next) || !next.CanSelect); step++)
                next = owner.GetNextControl(next, true) ?? owner.GetNextControl(null, true);
            if (next != null && next != box)
                next.Focus();
            Application.DoEvents();
            messages.Dispose();
            box.Validating -= watch;
            if (!cancelled)
            {
                double typed, shown;
                if (!(double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out typed) && double.TryParse(box.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out shown) && typed == shown)
                    && box.Text != text)
                    print("  the box shows " + box.Text);
                return null;
            }
            var errors = new List<string>();
            for (Control control = box; control != null; control = control.Parent)
            {
                for (Type type = control.GetType(); type != typeof(Control); type = type.BaseType)
                    errors.AddRange(type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(field => field.FieldType == typeof(ErrorProvider)).Select(field => field.GetValue(control) as ErrorProvider)
                        .Where(provider => provider != null).Select(provider => provider.GetError(box)).Where(error => !string.IsNullOrEmpty(error)));
            }
            box.Text = before;
            return errors.Count > 0 ? string.Join(" ", errors.Distinct()) : "the box keeps the focus";
        }

        private static string SymbolPathOf(Control control)
        {
            var textBox = control as PropertyStepTextBox;
            var comboBox = control as PropertyStepComboBox;
            var checkBox = control as PropertyStepCheckBox;
            string path = textBox != null ? textBox.SymbolPath : comboBox != null ? comboBox.SymbolPath : checkBox != null ? checkBox.SymbolPath : null;
            if (path != null)
                return path;
            // a plain control that a page binds in code: the path of its symbol below the page's symbol
            PropertyStepController controller = PropertyStepController.Of(control);
            ISymbol symbol = controller == null ? null : controller.Symbol;
            string page = controller == null || controller.EditorComponent == null ? null : controller.EditorComponent.Symbol.Path + ".";
            return symbol == null ? null : page != null && symbol.Path.StartsWith(page, StringComparison.Ordinal) ? symbol.Path.Substring(page.Length) : symbol.Path;
        }

        /// <summary>"row.column" sets the cell of a grid whose rows are named in their headers (a column list of a page).</summary>
        private static bool TypeIntoRowOfGrid(DataGridView grid, string path, string value)
        {
            int dot = path.LastIndexOf('.');
            DataGridViewColumn column = dot < 0 ? null : grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(candidate => candidate.HeaderText == path.Substring(dot + 1));
            DataGridViewRow row = column == null ? null : grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(candidate => Equals(candidate.HeaderCell.Value, path.Substring(0, dot)));
            if (row == null)
                return false;
            DataGridViewCell cell = row.Cells[column.Index];
            cell.Value = cell is DataGridViewCheckBoxCell ? (object)(value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase)) : value;
            return true;
        }

        /// <summary>"channel.property" sets the cell of the channel's row in the property's column.</summary>
        private static bool TypeIntoGrid(DataGridView grid, string path, string value)
        {
            int dot = path.LastIndexOf('.');
            if (dot < 0 || !grid.Columns.Contains(path.Substring(dot + 1)))
                return false;
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(candidate => Equals(candidate.Cells["Channel"].Value, path.Substring(0, dot)));
            if (row == null)
                return false;
            DataGridViewCell cell = row.Cells[path.Substring(dot + 1)];
            cell.Value = cell is DataGridViewCheckBoxCell ? (object)(value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase)) : value;
            return true;
        }
    }
}
