/*
 * Helps the method-editor tests in two ways. SamplerDriver starts the sampler driver through the
 * DDK runtime over shared FIFOs to obtain the symbol table it defines. Editing loads a
 * single-device symbol table into a wizard-mode editor. A test gets the table from
 * SamplerDriver.SymbolTable or from a file via Editing.File, builds an Editing on it, and types
 * values into a Page by SymbolPath. It then reads the resulting method steps back through ValueOf
 * or ErrorOf. SamplerDriver caches the table after its first success, so later calls skip the
 * driver entirely.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Agilent.G1888HS;
using Mivotor.Torrerix.DDK.Implementation;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.SharedFifoNameSpace;
using SharedFifoAPI;
using Xunit;

// The pages are WinForms controls, which the toolkit under Mono does not create on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MethodEditor.Tests
{
    // The editor as the controller stand-in opens it: the plug-in initialized on each device of a symbol table, the
    // pages bound and initialized; values are typed into the pages' controls by their SymbolPath.
    internal sealed class Editing
    {
        public readonly Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.MethodEditor Editor = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.MethodEditor(EditMode.Wizard);
        public readonly ISymbol Device;

        public Editing(IInitEditorPlugIn plugIn, string driverID, string symbolTable)
        {
            // Single requires the table to hold exactly one device at its root, and throws
            // otherwise.
            Device = SymbolTree.Load(symbolTable).Single();
            Editor.AddPlugIn(plugIn, driverID, Device);
            // The plug-in is added before the pages are initialized, and Page and Type work on the
            // pages initialized here.
            Editor.InitializePages();
        }

        public static string File(string name)
        {
            // The table files are read from a SymbolTables folder beside the test assembly, so
            // they must be copied to the build output.
            return System.IO.File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Editing).Assembly.Location), "SymbolTables", name));
        }

        public IPage Page(string caption)
        {
            // The caption must match exactly one wizard page.
            return Editor.WizardPages.Single(page => page.Caption == caption);
        }

        public static void Type(Control parent, string path, string value)
        {
            Assert.True(TypeInto(parent, path, value), "no control for " + path);
        }

        /// <summary>
        /// Searches the control tree depth-first and stops at the first control bound to the path.
        /// A text box takes the value as Text. A combo box selects the item whose text equals the
        /// value, or else takes it as free text. A check box is checked only for "1".
        /// </summary>
        private static bool TypeInto(Control parent, string path, string value)
        {
            foreach (Control control in parent.Controls)
            {
                var textBox = control as PropertyStepTextBox;
                var comboBox = control as PropertyStepComboBox;
                var checkBox = control as PropertyStepCheckBox;
                if (textBox != null && textBox.SymbolPath == path)
                {
                    control.Text = value;
                    return true;
                }
                if (comboBox != null && comboBox.SymbolPath == path)
                {
                    object item = comboBox.Items.Cast<object>().FirstOrDefault(candidate => candidate.ToString() == value);
                    if (item != null)
                        comboBox.SelectedItem = item;
                    else
                        comboBox.Text = value;
                    return true;
                }
                if (checkBox != null && checkBox.SymbolPath == path)
                {
                    checkBox.Checked = value == "1";
                    return true;
                }
                var grid = control as DataGridView;
                // Any grid inside a ChannelGridControl treats the path as channel.column. For
                // example, A.Active with value "1" sets the Active cell of the row whose Channel
                // is A to true, and other columns get the string. Single throws when no row, or
                // more than one, has that channel.
                if (grid != null && parent is ChannelGridControl)
                {
                    string[] channelAndColumn = path.Split('.');
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(candidate => Equals(candidate.Cells["Channel"].Value, channelAndColumn[0]));
                    row.Cells[channelAndColumn[1]].Value = channelAndColumn[1] == "Active" ? (object)(value == "1") : value;
                    return true;
                }
                // Containers are searched recursively, so controls nested in panels or tabs are
                // found too.
                if (TypeInto(control, path, value))
                    return true;
            }
            return false;
        }

        /// <summary>The step of a symbol (its path from the device) in a stage; null when there is none.</summary>
        public ISymbolStep Step(SeparationMethodStage stage, string path)
        {
            // With false the lookup may return null when the method has no such stage, and Step
            // then returns null.
            IStage methodStage = Editor.Method.Stages.GetStage(stage, false);
            // Flattens the symbol steps of every time step and returns the first one whose symbol
            // is the device's child at the path.
            return methodStage == null ? null : methodStage.TimeSteps.SelectMany(timeStep => timeStep.SymbolSteps).FirstOrDefault(step => step.Symbol == Device.Child(path));
        }

        public string ValueOf(string path)
        {
            // The step is looked up in the default stage, and BindingValue is the bound value as
            // text. A missing step throws here.
            return ((IPropertyStep)Step(SeparationMethodStage.Default, path)).SymbolValue.BindingValue;
        }

        public string ErrorOf(string path)
        {
            // Returns the message of the constraint error on the step's value. This requires the
            // value to support constraint errors.
            return ((ISupportConstraintError)((IPropertyStep)Step(SeparationMethodStage.Default, path)).SymbolValue).ConstraintError.Message;
        }
    }

    // The sampler driver (029) under the DDK runtime (035), as the controller starts it: the symbol table it posts.
    internal static class SamplerDriver
    {
        /// <summary>
        /// Each prefix is joined with the per-run name to form one FIFO name.
        /// </summary>
        private static readonly string[] s_FifoNames = { "Audit7_", "Command7_", "GetConfig7_", "Reply7_", "Preflight7_", "Port7_", "AsyncTasks7_" };
        private static string s_SymbolTable;

        public static string SymbolTable()
        {
            if (s_SymbolTable != null)
                return s_SymbolTable;
            var driver = new G1888HSDriver();
            // A random eight-character suffix keeps these FIFO names apart from those of any other
            // run.
            string name = "HSEditor" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var fifos = new Dictionary<string, SharedFifo>();
            // The opens wait up to 5000 ms each on another task while DDK.Init runs on this
            // thread. opening.Wait rethrows a failed open as an AggregateException.
            Task opening = Task.Run(() =>
            {
                foreach (string fifo in s_FifoNames)
                {
                    var shared = new SharedFifo();
                    Assert.Equal(SharedFifo_Result.Success, shared.Open(fifo + name, 5000));
                    fifos[fifo] = shared;
                }
            });
            new DDK().Init(driver, "Mivotor.Agilent.G1888.Sampler", name, false, "Instrument");
            opening.Wait();
            var configuration = new XmlDocument();
            configuration.LoadXml(((Mivotor.Torrerix.DDK.IDriver)driver).Configuration);
            // The driver's own configuration gets a timebase named Instrument, the same name
            // passed to Init.
            var driverNode = (XmlElement)configuration.SelectSingleNode("/Configuration/Driver");
            driverNode.SetAttribute("timebase", "1");
            driverNode.SetAttribute("timebaseName0", "Instrument");
            // The startup command carries this process id and the runtime assembly location. The
            // runtime answers with a Startup element on the reply FIFO.
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Startup, Process.GetCurrentProcess().Id), typeof(DDK).Assembly.Location);
            Expect(fifos["Reply7_"], FifoElement_Type.Startup);
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0), configuration.OuterXml);
            // The answer to SetConfiguration is awaited on the command FIFO, not the reply FIFO.
            Expect(fifos["Command7_"], FifoElement_Type.Configuration);
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.InitDriver, 0));
            // After InitDriver, the text of the DefineSymbols reply is the symbol table that is
            // cached and returned.
            s_SymbolTable = Expect(fifos["Reply7_"], FifoElement_Type.DefineSymbols);
            // Shutdown is answered with another Startup element. The FIFOs are deleted only after
            // that answer.
            fifos["Command7_"].Write(new FifoElement(FifoElement_Type.Control, (int)FifoControl_Command.Shutdown, 0));
            Expect(fifos["Reply7_"], FifoElement_Type.Startup);
            foreach (SharedFifo fifo in fifos.Values)
                fifo.Delete();
            return s_SymbolTable;
        }

        /// <summary>
        /// Polls in 200 ms waits for up to 20 s and returns the text of the first element of the
        /// wanted type. Elements of other types are read and dropped. If none arrives, a
        /// TimeoutException names the type.
        /// </summary>
        private static string Expect(SharedFifo fifo, FifoElement_Type type)
        {
            var stopwatch = Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < 20000)
            {
                if (fifo.WaitForData(200, IntPtr.Zero) != SharedFifo_Result.Success)
                    continue;
                FifoElement element = null;
                string text = null;
                byte[] data = null;
                fifo.Read(ref element, ref text, ref data);
                if (element.Type == type)
                    return text;
            }
            throw new TimeoutException(type + " did not arrive");
        }
    }
}
