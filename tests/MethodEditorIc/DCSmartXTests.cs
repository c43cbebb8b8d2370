using System.IO;
using System.Linq;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Xunit;

namespace MethodEditorIc.Tests
{
    // Part 067: the DC module's SmartX plug-in in the SmartX editor, on the module's symbol-table file.
    public class DCSmartXTests
    {
        private static SmartXEditor Open(string driverID, string columnMode)
        {
            ISymbol device = SymbolTree.Load(File.ReadAllText(Path.Combine("SymbolTables", "DC-3000.xml"))).Single();
            SymbolTree.SetValue(device.Child("Column_TC.Mode"), columnMode);
            var editor = new SmartXEditor();
            editor.AddPlugIn(new Mivotor.DDK.V2.DC.SmartXPlugIn.PlugIn(), driverID, device);
            return editor;
        }

        private static ISmartXSettingsNode Node(ISmartX smartX, string device, string name)
        {
            return SmartXEditor.SettingsNodes(smartX).First(node => node.DisplayName == device).Children.First(node => node.DisplayName == name);
        }

        // A heater whose mode is On gets its setpoint, delta and a wait on its state, inside its exclusive
        // access; one that is Off only its mode; the cube its mode, the suppressor its power mode and current.
        [Fact]
        public void Startup_WritesTheHeaterCubeAndSuppressorSteps()
        {
            SmartXEditor editor = Open("DC-3000", "1");
            string[] method = editor.MethodText(editor.Startup).Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
            string[] steps = method.Select(line => line.Substring(line.IndexOf("min") + 3).Trim()).ToArray();
            Assert.Equal(new[]
            {
                "DC.Column_TC.AcquireExclusiveAccess", "DC.Compartment_TC.AcquireExclusiveAccess",
                "DC.Column_TC.Mode = 1", "DC.Column_TC.TemperatureSet = 30", "DC.Column_TC.ReadyTempDelta = 0",
                "DC.Compartment_TC.Mode = 0", "DC.SRS1.PowerMode = 1", "DC.SRS1.Current = 30",
                "DC.IC_Cube.Cube1_TC.Mode = 0",
                "Wait DC.Column_TC.TemperatureState", "DC.Column_TC.ReleaseExclusiveAccess", "DC.Compartment_TC.ReleaseExclusiveAccess",
            }, steps);
        }

        // A cube heater whose mode is On is held from SetupEventsAndMetadata to Complete, as the DC heaters are.
        [Fact]
        public void Startup_HoldsACubeHeaterThatIsOn()
        {
            ISymbol device = SymbolTree.Load(File.ReadAllText(Path.Combine("SymbolTables", "DC-3000.xml"))).Single();
            SymbolTree.SetValue(device.Child("IC_Cube.Cube1_TC.Mode"), "1");
            var editor = new SmartXEditor();
            editor.AddPlugIn(new Mivotor.DDK.V2.DC.SmartXPlugIn.PlugIn(), "DC-3000", device);
            string method = editor.MethodText(editor.Startup);
            Assert.Contains("SetupEventsAndMetadata   0.00 min  DC.IC_Cube.Cube1_TC.AcquireExclusiveAccess", method);
            Assert.Contains("Complete           0.00 min  DC.IC_Cube.Cube1_TC.ReleaseExclusiveAccess", method);
        }

        // Switching a heater's mode node to On enables its setpoint (the node's value raises PropertyChanged).
        [Fact]
        public void ModeValueOn_EnablesTheSetpoint()
        {
            SmartXEditor editor = Open("DC-3000", "0");
            Assert.DoesNotContain("Column_TC.TemperatureSet", editor.MethodText(editor.Startup));
            ((ISmartXPropertyNode)Node(editor.Startup, "DC", "Mode")).Value.BindingValue = "On";
            Assert.Contains("DC.Column_TC.TemperatureSet = 30", editor.MethodText(editor.Startup));
        }

        // The heaters are held from Disconnect to End, the suppressor is switched off; a heater's setpoint is
        // written (in CoolDown) only once its "use" node is ticked again.
        [Fact]
        public void Shutdown_HoldsTheHeatersAndSetsTheTickedSetpoints()
        {
            SmartXEditor editor = Open("DC-3000", "1");
            string method = editor.MethodText(editor.Shutdown);
            Assert.Contains("Disconnect         0.00 min  DC.Column_TC.AcquireExclusiveAccess", method);
            Assert.Contains("RunStop            0.00 min  DC.SRS1.PowerMode = 0", method);
            Assert.Contains("End                0.00 min  DC.Column_TC.ReleaseExclusiveAccess", method);
            Assert.DoesNotContain("TemperatureSet", method);

            ISmartXSettingsNode use = Node(editor.Shutdown, "DC", "Column temperature");
            use.Selected = false;
            Assert.DoesNotContain("Column_TC", editor.MethodText(editor.Shutdown));
            use.Selected = true;
            Node(editor.Shutdown, "IC_Cube", "Use IC cube heater 1").UpdateDefaultSelected(false);
            Node(editor.Shutdown, "IC_Cube", "Use IC cube heater 1").UpdateDefaultSelected(true);
            method = editor.MethodText(editor.Shutdown);
            Assert.Contains("CoolDown           0.00 min  DC.Column_TC.TemperatureSet = 30", method);
            Assert.Contains("RunStop            0.00 min  DC.IC_Cube.Cube1_TC.TemperatureSet = 30", method);
        }

        // A heater without a TemperatureSet gets no setpoint node: ticking its "use" node again must not throw.
        [Fact]
        public void HeaterWithoutSetpoint_ItsUseNodeToggles()
        {
            string xml = File.ReadAllText(Path.Combine("SymbolTables", "DC-3000.xml"));
            int start = xml.IndexOf("<Property Name=\"TemperatureSet\"");
            ISymbol device = SymbolTree.Load(xml.Remove(start, xml.IndexOf("/>", start) + 2 - start)).Single();
            var editor = new SmartXEditor();
            editor.AddPlugIn(new Mivotor.DDK.V2.DC.SmartXPlugIn.PlugIn(), "DC-3000", device);
            ISmartXSettingsNode use = Node(editor.Shutdown, "DC", "Column temperature");
            use.Selected = false;
            use.Selected = true;
            Assert.Contains("DC.Column_TC.AcquireExclusiveAccess", editor.MethodText(editor.Shutdown));
        }

        // Under DC-6000 only the DC6000 suppressors and cubes count: the DC3000SRS and DC5000CUBE get no settings.
        [Fact]
        public void DC6000_SkipsThe3000SuppressorAndCube()
        {
            SmartXEditor editor = Open("DC-6000", "1");
            Assert.Equal(new[] { "DC" }, SmartXEditor.SettingsNodes(editor.Startup).Select(node => node.DisplayName));
        }
    }
}
