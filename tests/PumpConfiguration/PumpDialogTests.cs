using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation;
using Xunit;

namespace PumpConfiguration.Tests
{
    // The pump configuration dialogs (043) as the controller opens them: found by the driver loader for their
    // driver IDs, on the model's configuration shipped in bin/Drivers/<plug-in>/Configurations.
    [Collection("Pump dialogs")]
    public class PumpDialogTests
    {
        private static readonly string Bin = Path.GetDirectoryName(typeof(IDriver).Assembly.Location);
        private static readonly string Configurations = Path.Combine(Bin, "Drivers", "Mivotor.Torrerix.DDK.Pump4000DriverConfig", "Configurations");

        // the host without the pump driver: the dialog's requests reach it and get no answer
        private sealed class Exchange : IConfigDriverExchange, IConfigSendReceive
        {
            public IWin32Window ParentWindow { get { return null; } }

            public bool DebugMode { get { return false; } }

            public void SendReceive(string send, out string receive)
            {
                receive = string.Empty;
            }
        }

        private sealed class Instruments : IInstrumentInfo
        {
            public long InstrumentMap { get { return 3; } }

            public string GetInstrumentName(InstrumentID instrumentId)
            {
                return instrumentId == InstrumentID.Instrument1 ? "HPLC1" : instrumentId == InstrumentID.Instrument2 ? "HPLC2" : null;
            }
        }

        private static IConfigurationPluginSharedInstruments Plugin(string driverID, string configuration = null, long attachedTo = 1)
        {
            var plugin = (IConfigurationPluginSharedInstruments)new CmDDKLoader().CreateInstance("ConfigurationItem", driverID);
            plugin.Configuration = configuration ?? File.ReadAllText(Path.Combine(Configurations, driverID + ".xml"));
            plugin.InstrumentConfiguration = new Instruments();
            plugin.AttachedTo = attachedTo;
            return plugin;
        }

        // shows the dialog; once it is up, the action works on it, then OK is pressed
        private static bool ShowAndAccept(IConfigurationPlugin plugin, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 500 };
            Exception failure = null;
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                Form form = Application.OpenForms.Cast<Form>().Last();
                try
                {
                    act(form);
                    Find<Button>(form, "bu_OK").PerformClick();
                }
                catch (Exception exception)
                {
                    failure = exception;
                    form.Close();
                }
            };
            timer.Start();
            // Mono validates every control of a closing form, also the instrument combo of a page never shown,
            // which throws (it has no selection); Mono would show that in an exception dialog
            ThreadExceptionEventHandler ignore = (sender, e) => { };
            Application.ThreadException += ignore;
            try
            {
                bool accepted = plugin.ShowConfigurationDialog(new Exchange());
                Assert.Null(failure);
                return accepted;
            }
            finally
            {
                Application.ThreadException -= ignore;
                timer.Dispose();
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().First();
        }

        // shows a tab page so that the controls on it load their settings
        private static void Select(Form form, string page)
        {
            Find<TabControl>(form, "taCo_ConfigOptions").SelectedTab = Find<TabPage>(form, page);
            Application.DoEvents();
        }

        private static string Value(string configuration, string xpath)
        {
            var document = new XmlDocument();
            document.LoadXml(configuration);
            return document.SelectSingleNode(xpath).InnerText;
        }

        // Every model's dialog opens on its configuration, is accepted, gives back the configuration
        // it was handed and reports the model
        [Fact]
        public void EveryModelDialog_OpensAcceptsAndReadsBack()
        {
            string[] models = Directory.GetFiles(Configurations, "*.xml").Select(Path.GetFileNameWithoutExtension).ToArray();
            Assert.Equal(13, models.Length);
            foreach (string driverID in models)
            {
                IConfigurationPluginSharedInstruments plugin = Plugin(driverID);
                Assert.True(ShowAndAccept(plugin, form => { }), driverID);
                string type = Value(File.ReadAllText(Path.Combine(Configurations, driverID + ".xml")), "//Device[@name='MainDevice']/Parameter[@name='Type']");
                Assert.Equal(type, Value(plugin.Configuration, "//Device[@name='MainDevice']/Parameter[@name='Type']"));
                Assert.Contains("Type: " + type, plugin.ConfigurationReport);
                Assert.True(Plugin(driverID, plugin.Configuration).ConfigurationReport.Contains("Virtual mode on"), driverID);
            }
        }

        // Limits and solvent names typed in the dialog are saved and read back
        [Fact]
        public void EditedLimitsAndSolvents_AreSavedAndReadBack()
        {
            IConfigurationPluginSharedInstruments plugin = Plugin("Mivotor.PumpHPG3X00RS");
            Assert.True(ShowAndAccept(plugin, form =>
            {
                Select(form, "taPa_Limits1");
                Find<MaskedTextBox>(form, "mtbFlowMaximum").Text = "5";
                Find<MaskedTextBox>(form, "mtbPressureMaximum").Text = "400";
                Select(form, "taPa_Solvents1");
                Find<TextBox>(form, "txtSolvent2").Text = "Acetonitrile";
            }));
            string saved = plugin.Configuration;
            Assert.Equal("5", Value(saved, "//Device[@name='Pump']/Limits/Flow/Maximum"));
            Assert.Equal("400", Value(saved, "//Device[@name='Pump']/Limits/Pressure/Maximum"));
            Assert.Equal("Acetonitrile", Value(saved, "//Device[@name='Pump']/Solvents/B"));
            string report = Plugin("Mivotor.PumpHPG3X00RS", saved).ConfigurationReport;
            Assert.Contains("Maximum flow: 5.000 ml/min", report);
            Assert.Contains("Maximum pressure: 400.0 bar", report);
            Assert.Contains("Solvent B: Acetonitrile", report);
        }

        // The virtual-mode switch is written to the driver's "Demo Mode" parameter; off, the module
        // address is kept, on, it is cleared
        [Fact]
        public void VirtualModeSwitch_IsWrittenWhereTheDriverReadsIt()
        {
            IConfigurationPluginSharedInstruments plugin = Plugin("Mivotor.PumpLPG3X00SD");
            Assert.True(ShowAndAccept(plugin, form =>
            {
                Find<TextBox>(form, "teBo_ModuleAddress").Text = "SN4711";
                Find<CheckBox>(form, "checkBoxVirtualMode").Checked = false;
            }));
            Assert.Equal("False", Value(plugin.Configuration, "//Driver/Parameter[@name='Demo Mode']"));
            Assert.Equal("SN4711", plugin.ConnectInfo);
            Assert.Contains("USB address: SN4711", plugin.ConfigurationReport);

            plugin = Plugin("Mivotor.PumpLPG3X00SD");
            Assert.True(ShowAndAccept(plugin, form => Find<TextBox>(form, "teBo_ModuleAddress").Text = "SN4711"));
            Assert.Equal("True", Value(plugin.Configuration, "//Driver/Parameter[@name='Demo Mode']"));
            Assert.Equal(string.Empty, plugin.ConnectInfo);
        }

        // A dual pump's flow units serve instruments; moving the pump to an instrument that neither unit
        // serves moves both units there, and the instrument text tells which side serves an instrument
        [Fact]
        public void SharedInstruments_MapFlowUnitsAndDescribeThem()
        {
            string configuration = File.ReadAllText(Path.Combine(Configurations, "Mivotor.PumpDGP3X00RS.xml"));
            // the right flow unit serves instrument 2, the left one instrument 1, the pump both
            var document = new XmlDocument();
            document.LoadXml(configuration);
            document.SelectSingleNode("//Device[@name='Pump2']/Parameter[@name='Instruments']").InnerText = "2";
            IConfigurationPluginSharedInstruments plugin = Plugin("Mivotor.PumpDGP3X00RS", document.OuterXml, 3);
            Assert.Equal("Left pump", plugin.InstrumentInfo(InstrumentID.Instrument1));
            Assert.Equal("Right pump", plugin.InstrumentInfo(InstrumentID.Instrument2));
            Assert.Equal(string.Empty, plugin.InstrumentInfo(InstrumentID.Instrument3));

            plugin.AttachedTo = 4;
            Assert.Equal("4", Value(plugin.Configuration, "//Device[@name='Pump1']/Parameter[@name='Instruments']"));
            Assert.Equal("4", Value(plugin.Configuration, "//Device[@name='Pump2']/Parameter[@name='Instruments']"));
            Assert.Equal("4", Value(plugin.Configuration, "//Device[@name='MainDevice']/Parameter[@name='Instruments']"));
        }
    }

    [CollectionDefinition("Pump dialogs", DisableParallelization = true)]
    public class PumpDialogCollection
    {
    }
}
