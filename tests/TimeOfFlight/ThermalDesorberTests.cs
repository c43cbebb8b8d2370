/*
 * Runs the Norrato.ThermalDesorber driver through scripted Controller.Run sessions and checks the
 * text each session returns for connection, run, abort and method-editor lines. Each script is a
 * list of commands (run, wait, program, broadcast, method, send) carried out in order, so each
 * wait must cover the driver's reaction before the next step. One test instead loads the symbol
 * table the controller leaves in its bin folder. It then drives the method editor's wizard page
 * and split ratio calculator in a real Windows Forms window.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.Norrato.ThermalDesorber.EditorPlugIn;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Norrato.TOFDS.Instrument.BonanzaTD;
using Xunit;

namespace TimeOfFlight.Tests
{
    public class ThermalDesorberTests
    {
        /// <summary>
        /// Used both as the driver to start and as the name of its symbol table file,
        /// SymbolTables/&lt;DriverID&gt;.xml under Controller.Bin.
        /// </summary>
        private const string DriverID = "Norrato.ThermalDesorber";

        [Fact]
        public void The_desorber_connects_in_its_simulation_and_runs_a_method()
        {
            // Connect gets three seconds before the program line sets position 1 and a desorb time
            // of 2 and executes the method; the six-second wait lets the run reach Complete before
            // the output is returned.
            string output = Controller.Run(DriverID,
                "run ThermalDesorber.Connect", "wait 3000",
                "program ThermalDesorber.Position=1 Unity23StageDesorb.TubeDesorbTime1=2 Unity23StageDesorb.ExecuteMethod", "wait 6000");
            Assert.Contains("value ThermalDesorber.Connected = 1 (Connected)", output);
            Assert.Contains("Sending the method for manual sequence item 1.", output);
            Assert.Contains("Report item External signal: Set", output);
            Assert.Contains("Report item Run: Complete", output);
            // The run counts as over only once the driver is back to Idle, which is what lets a
            // later injection start.
            Assert.Contains("State changed from Injected to Idle.", output);
        }

        [Fact]
        public void An_abort_during_an_injection_aborts_the_desorbers_run()
        {
            // the desorber follows the run from the controller's Inject broadcast; only then does the Abort reach it
            string output = Controller.Run(DriverID,
                "run ThermalDesorber.Connect", "wait 3000",
                "program ThermalDesorber.Position=8 ThermalDesorber.Inject 0.2 End", "wait 500", "broadcast Abort", "wait 8000",
                "program ThermalDesorber.Position=9 ThermalDesorber.Inject 0.1 End", "wait 6000");
            // The Abort is broadcast 500 ms after the position 8 injection, while that run is
            // still going.
            Assert.Contains("controller: the run was aborted", output);
            Assert.Contains("Report item Run: Aborted", output);
            // the run's ClockStop after the Abort returns the desorber to Idle: the next injection runs
            Assert.Contains("Report item Run: Complete", output.Substring(output.IndexOf("Report item Run: Aborted")));
        }

        [Fact]
        public void The_method_editor_pages_write_the_desorber_method()
        {
            // The method command fills the wizard pages with the given PrepurgeTime and
            // TrapHoldTime; the output shows each page caption and the resulting method lines.
            string output = Controller.Run(DriverID, "method 2 PrepurgeTime=2.5 TrapHoldTime=4");
            Assert.Contains("page \"Wizard: Tube desorption\"", output);
            Assert.Contains("page \"Wizard: Cold trap\"", output);
            Assert.Contains("Unity23StageDesorb.PrepurgeTime = 2.5", output);
            Assert.Contains("Unity23StageDesorb.TrapHoldTime = 4", output);
            Assert.Contains("ThermalDesorber.MethodMode = Unity23StageDesorb", output);
        }

        [Fact]
        public void The_split_ratio_calculator_opens_from_the_page_and_its_flow_lands_in_the_method()
        {
            // the controller keeps the running driver's symbol table; the editor opens on it as the controller opens it
            Controller.Run(DriverID, "wait 100");
            // Wizard mode is needed because the test looks the page up in WizardPages by its
            // caption.
            var editor = new MethodEditor(EditMode.Wizard);
            // One plug-in is added per Device symbol of the table, all under the same driver id.
            foreach (ISymbol device in SymbolTree.Load(File.ReadAllText(Path.Combine(Controller.Bin, "SymbolTables", DriverID + ".xml"))).Where(symbol => symbol.Type == SymbolType.Device))
                editor.AddPlugIn(new NorratoTDEditorPlugin(), DriverID, device);
            editor.InitializePages();
            IPage page = editor.WizardPages.First(candidate => candidate.Caption == "Tube desorption");
            // The page control must sit in a shown form so its child controls exist and the button
            // click can run.
            using (var form = new Form())
            {
                form.Controls.Add(page.Control);
                form.Show();
                editor.Enter(page);
                // PerformClick below returns only once the calculator has closed, so this
                // UI-thread timer does the dialog's work: every 200 ms it looks for an open
                // SplitRatioCalculator, sets TrapDesorbFlow1 to 40 and closes it with OK, stopping
                // itself first so it acts once.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    SplitRatioCalculator calculator = Application.OpenForms.OfType<SplitRatioCalculator>().FirstOrDefault();
                    if (calculator == null)
                        return;
                    timer.Stop();
                    ((NumericUpDown)calculator.Controls.Find("TrapDesorbFlow1", true).Single()).Value = 40;
                    calculator.DialogResult = DialogResult.OK;
                };
                timer.Start();
                ((Button)page.Control.Controls.Find("SpliRatioCalculatorButton", true).Single()).PerformClick();
                // A timer that is still running means no calculator was ever found.
                Assert.False(timer.Enabled, "the calculator did not open");
                Assert.Equal("40", ((AdvancedPropertyControl)page.Control.Controls.Find("TrapDesorbFlow1", true).Single()).ValueControl.Text);
                // Leave returns null when it accepts the page; only then is the flow expected in
                // the method text.
                Assert.Null(editor.Leave(page));
                Assert.Contains(".TrapDesorbFlow1 = 40", editor.Method.ToText());
            }
        }

        [Fact]
        public void The_configuration_dialog_gets_the_com_ports_from_the_running_driver()
        {
            // The configuration dialog's EnumerateComPorts request goes to the running driver as
            // raw XML, and its reply must report success.
            string output = Controller.Run(DriverID,
                "send <SendReceiveRequest><RequestType>EnumerateComPorts</RequestType></SendReceiveRequest>");
            Assert.Contains("<Success>true</Success>", output);
        }
    }
}
