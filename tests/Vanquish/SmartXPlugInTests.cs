using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace Vanquish.Tests
{
    // The SmartX plug-ins of the family (019 column thermostat, 023 fluorescence detector, 093 autosampler) in the
    // DDK V2 SmartX editor, on their symbol-table files, for a base method of the given steps.
    public class SmartXPlugInTests
    {
        private static ISymbol Device(string driverID)
        {
            return SymbolTree.Load(File.ReadAllText(Path.Combine("SymbolTables", driverID + ".xml"))).Single();
        }

        private static SmartXEditor Open(IInitSmartXPlugIn plugIn, string driverID, ISymbol device, params string[] baseMethodSteps)
        {
            var editor = new SmartXEditor();
            editor.AddPlugIn(plugIn, driverID, device);
            if (baseMethodSteps.Length > 0)
            {
                var method = new EditMethod(EditMode.Edit);
                foreach (string path in baseMethodSteps)
                    method.GetFirstTimeStepOfStage(SeparationMethodStage.Default).SymbolSteps.Add(method.CreateStep(device.Child(path), null));
                editor.BaseMethod = method;
            }
            return editor;
        }

        private static string[] Steps(SmartXEditor editor, ISmartX smartX)
        {
            return editor.MethodText(smartX).Split('\n').Select(line => Regex.Replace(line.Trim(), @"\s+", " ")).Where(line => line.Length > 0).ToArray();
        }

        private static ISmartXSettingsNode Node(ISmartX smartX, string name)
        {
            return SmartXEditor.SettingsNodes(smartX).Single().Children.First(node => node.DisplayName == name);
        }

        private static SmartXEditor Tcc(ISymbol device)
        {
            return Open(new Mivotor.DDK.V2.VTCC.SmartXPlugIn.PlugIn(), "Brimerel.Vanquish.TCC", device);
        }

        // Valves and column check boxes in Startup, every zone's temperature (limits only above audit level
        // Full) in Equilibration, then a wait until the thermostat is ready; an unchecked column writes 0.
        [Fact]
        public void Tcc_startup_sets_valves_columns_and_zone_temperatures_then_waits_until_ready()
        {
            SmartXEditor editor = Tcc(Device("Brimerel.Vanquish.TCC"));
            Node(editor.Startup, "Active column").Children.First(node => node.DisplayName == "Column_1").Selected = false;
            Assert.Equal(new[]
            {
                "Start 0.00 min ColumnComp.WakeUp", "Start 0.00 min ColumnComp.Temp_Compartment.AcqOn",
                "Startup 0.00 min ColumnComp.UpperValve.CurrentPosition = 1",
                "Startup 0.00 min ColumnComp.Column_1.ActiveColumn = 0", "Startup 0.00 min ColumnComp.Column_2.ActiveColumn = 0",
                "Equilibration 0.00 min ColumnComp.Compartment.TempCtrl = 1", "Equilibration 0.00 min ColumnComp.Compartment.Temperature.Nominal = 45",
                "Equilibration 0.00 min ColumnComp.Compartment.Temperature.LowerLimit = 5", "Equilibration 0.00 min ColumnComp.Compartment.ReadyTempDelta = 0.5",
                "Equilibration 0.00 min ColumnComp.PostColumnCooler.TempCtrl = 0", "Equilibration 0.00 min ColumnComp.PostColumnCooler.Temperature.Nominal = 30",
                "Complete 0.00 min ColumnComp.Temp_Compartment.AcqOff", "Complete 0.00 min Wait ColumnComp.Ready = Ready",
            }, Steps(editor, editor.Startup));
        }

        // Shutdown switches every zone off (Disable); the compartment's threshold waits in CoolDown, in standby
        // never below the standby's nominal temperature.
        [Fact]
        public void Tcc_shutdown_switches_the_zones_off_and_standby_waits_for_the_threshold()
        {
            SmartXEditor editor = Tcc(Device("Brimerel.Vanquish.TCC"));
            Assert.Equal(new[] { "Disable 0.00 min ColumnComp.Compartment.TempCtrl = 0", "Disable 0.00 min ColumnComp.PostColumnCooler.TempCtrl = 0" },
                Steps(editor, editor.Shutdown));
            Assert.Empty(Steps(editor, editor.Standby));

            ISmartXSettingsNode compartment = Node(editor.Standby, "Compartment");
            compartment.Selected = true;
            Node(editor.Standby, "Compartment & pre-Heater").Selected = true;
            Assert.Equal(new[]
            {
                "Standby 0.00 min ColumnComp.Compartment.TempCtrl = 1", "Standby 0.00 min ColumnComp.Compartment.Temperature.Nominal = 45",
                "CoolDown 0.00 min Wait ColumnComp.Compartment.Temperature.Value <= 45",
            }, Steps(editor, editor.Standby));
            ((ISmartXValueNode)compartment.Children.Single()).Value.BindingValue = "30";
            Assert.Contains("CoolDown 0.00 min Wait ColumnComp.Compartment.Temperature.Value <= 40", Steps(editor, editor.Standby));
        }

        // A module with index 1 makes every zone's name carry its module number; with automatic column
        // selection only the current column is set.
        [Fact]
        public void Tcc_second_module_numbers_the_zones_and_auto_selection_sets_the_current_column()
        {
            ISymbol device = Device("Brimerel.Vanquish.TCC");
            SymbolTree.SetValue(device.Child("PostColumnCooler.InternalName"), "1:PCC");
            SymbolTree.SetValue(device.Child("AutoColumnSelection"), "On");
            SmartXEditor editor = Tcc(device);
            Assert.Equal(new[] { "Module #1 Compartment", "Module #2 Post-column Cooler", "Current column" },
                SmartXEditor.SettingsNodes(editor.Startup).Single().Children.Select(node => node.DisplayName));
            Assert.Contains("Startup 0.00 min ColumnComp.CurrentColumn = 1", Steps(editor, editor.Startup));
        }

        private static SmartXEditor Fld(params string[] baseMethodSteps)
        {
            return Open(new Mivotor.DDK.V2.VFLD.SmartXPlugIn.PlugIn(), "Brimerel.Vanquish.FLD", Device("Brimerel.Vanquish.FLD"), baseMethodSteps);
        }

        // The detector takes part (startup, shutdown, standby) only when the base method uses one of its
        // channels: an emission channel or the 3D field, not the flow cell.
        [Fact]
        public void Fld_takes_part_only_when_the_base_method_uses_a_channel()
        {
            SmartXEditor unused = Fld("FLD_FlowCell.AcqOn");
            Assert.Empty(Steps(unused, unused.Startup));
            Assert.Empty(Steps(unused, unused.Shutdown));
            Assert.False(SmartXEditor.SettingsNodes(unused.Standby).Single().Selected);

            SmartXEditor scan = Fld("FLD_3DFIELD.ScanMode");
            Assert.True(SmartXEditor.SettingsNodes(scan.Shutdown).Single().Selected);
            Assert.Contains("Equilibration 0.00 min FLD.FLD_FlowCell.TempCtrl = 1", Steps(scan, scan.Startup));
        }

        // The flow cell records and is heated, then the startup waits for its Ready (not once its
        // temperature control is left out); shutdown switches the temperature control off.
        [Fact]
        public void Fld_startup_heats_the_flow_cell_and_waits_for_it_shutdown_switches_it_off()
        {
            SmartXEditor editor = Fld("Emission_1.AcqOn");
            Assert.Equal(new[]
            {
                "Start 0.00 min FLD.FLD_FlowCell.AcqOn", "Equilibration 0.00 min FLD.FLD_FlowCell.TempCtrl = 1",
                "Equilibration 0.00 min FLD.FLD_FlowCell.Temperature.Nominal = 35", "Complete 0.00 min FLD.FLD_FlowCell.AcqOff",
                "Complete 0.00 min Wait FLD.FLD_FlowCell.Ready = Ready",
            }, Steps(editor, editor.Startup));
            Assert.Equal(new[] { "Standby 0.00 min FLD.FLD_FlowCell.TempCtrl = 0" }, Steps(editor, editor.Shutdown));

            Node(editor.Startup, "Flow Cell Temp. Control").Selected = false;
            Assert.Equal(new[] { "Start 0.00 min FLD.FLD_FlowCell.AcqOn", "Complete 0.00 min FLD.FLD_FlowCell.AcqOff" }, Steps(editor, editor.Startup));
        }

        private static SmartXEditor Sampler(params string[] baseMethodSteps)
        {
            return Open(new Mivotor.DDK.V2.VAS.SmartXPlugIn.PlugIn(), "Brimerel.Vanquish.Autosampler", Device("Brimerel.Vanquish.Autosampler"), baseMethodSteps);
        }

        // The sample temperature in the SampleChanger stage, acquisition of the analog channels.
        [Fact]
        public void Sampler_startup_sets_the_sample_temperature_and_records_the_analog_channel()
        {
            SmartXEditor editor = Sampler();
            Assert.Equal(new[]
            {
                "Start 0.00 min Autosampler.Pressure.AcqOn", "SampleChanger 0.00 min Autosampler.TempCtrl = 1",
                "SampleChanger 0.00 min Autosampler.Temperature.Nominal = 10", "SampleChanger 0.00 min Autosampler.Temperature.LowerLimit = 4",
                "SampleChanger 0.00 min Autosampler.Temperature.UpperLimit = 40", "SampleChanger 0.00 min Autosampler.ReadyTempDelta = 1",
                "Complete 0.00 min Autosampler.Pressure.AcqOff",
            }, Steps(editor, editor.Startup));
        }

        // The shared module is held through shutdown and standby; standby keeps the sample temperature; the
        // purge (wait, valve to Inject, delay in seconds for the minutes set) runs only for the sampler that injects.
        [Fact]
        public void Sampler_shutdown_holds_the_module_and_purges_the_injecting_sampler()
        {
            SmartXEditor noInjection = Sampler();
            Assert.Equal(new[] { "Disconnect 0.00 min Autosampler.AcquireExclusiveAccess", "End 0.00 min Autosampler.ReleaseExclusiveAccess" },
                Steps(noInjection, noInjection.Shutdown));
            Assert.Contains("Standby 0.00 min Autosampler.TempCtrl = 1", Steps(noInjection, noInjection.Standby));

            SmartXEditor editor = Sampler("Sampler.Inject");
            ((ISmartXValueNode)Node(editor.Shutdown, "Sampler Purge (Autosampler.Sampler)").Children.Single()).Value.BindingValue = "2.5";
            Assert.Equal(new[]
            {
                "Shutdown 2.50 min Wait Autosampler.Sampler.Ready", "Shutdown 2.50 min Autosampler.Sampler.SwitchValve Position=Inject",
                "Shutdown 2.50 min Delay 150", "Disconnect 0.00 min Autosampler.AcquireExclusiveAccess", "End 0.00 min Autosampler.ReleaseExclusiveAccess",
            }, Steps(editor, editor.Shutdown));
        }

        // Standby holds the shared module as long as the standby's own device node is selected, whatever the
        // shutdown's node is.
        [Fact]
        public void Sampler_standby_holds_the_module_by_its_own_selection()
        {
            SmartXEditor editor = Sampler();
            SmartXEditor.SettingsNodes(editor.Shutdown).Single().Selected = false;
            Assert.Contains("Disconnect 0.00 min Autosampler.AcquireExclusiveAccess", Steps(editor, editor.Standby));

            SmartXEditor.SettingsNodes(editor.Shutdown).Single().Selected = true;
            SmartXEditor.SettingsNodes(editor.Standby).Single().Selected = false;
            Assert.DoesNotContain("Disconnect 0.00 min Autosampler.AcquireExclusiveAccess", Steps(editor, editor.Standby));
        }
    }
}
