using System.Linq;
using System.Xml;
using GC7890Communication;
using GC7890ConfigHelper;
using GC7890Sequencer;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace GC7890.Tests
{
    /// <summary>
    /// The driver family's own code: the configuration model (GC7890ConfigHelper), the driver's answers to its
    /// configuration dialog (040), the dialog's configuration and report (020) and the sequencer's state machine (046).
    /// </summary>
    [Collection("GC")]
    public class DriverFamilyTests
    {
        private readonly GCDeviceFixture m_GC;

        public DriverFamilyTests(GCDeviceFixture gc)
        {
            m_GC = gc;
        }

        private sealed class OneInstrument : IInstrumentInfo
        {
            public long InstrumentMap { get { return 1; } }
            public string GetInstrumentName(InstrumentID instrumentId) { return "Instrument1"; }
        }

        /// <summary>What the driver answers the dialog's "RetrieveConfiguration#ip#port": the GC's configuration, encoded.</summary>
        private string RetrieveConfiguration()
        {
            Communication.CreateCommunication("127.0.0.1", (uint)m_GC.Port);
            try
            {
                string answer;
                new GC7890Driver.GC7890SystemDriver().OnSendReceive(null, "RetrieveConfiguration#127.0.0.1#" + m_GC.Port, out answer);
                return answer;
            }
            finally
            {
                Communication.DestroyCommunication();
            }
        }

        [Fact]
        public void RetrieveConfiguration_DescribesTheGCsModulesWithoutTemplates()
        {
            var doc = new XmlDocument();
            doc.LoadXml(RetrieveConfiguration());

            Assert.Null(doc.SelectSingleNode("//ConfigurationTemplate"));
            ConfigManager.DecodeDriverConfig(ref doc);
            var config = new ConfigManager();
            config.SetXmlDriverConfig(doc.OuterXml);
            config.CreateConfigObjectsFromXmlDocument();
            Assert.Equal(ConfigurationVersionState.Matched, config.ConfigVersionState);
            Assert.Equal("127.0.0.1", config.GetMainDeviceConfig().ExtendedConfiguration.IP);
            var inlet = config.GetInletConfig().Single();
            Assert.Equal(new object[] { "Front", "SS", true }, new object[] { inlet.ExtendedConfiguration.Location, inlet.ExtendedConfiguration.TypeID, inlet.ExtendedConfiguration.Installed });
            var detector = config.GetDetectorConfig().Single();
            Assert.Equal(Agilent.Analytical.WS7890.Client.DeviceTypeID.FID_EPC, detector.ExtendedConfiguration.TypeID);
            Assert.Equal(detector.ExtendedConfiguration.ChannelRef_0, config.GetChannelInfoConfig().Single().ExtendedConfiguration.ChannelInfoID);
            Assert.Equal("G4513A", config.GetInjectorConfig().Single().FixedConfiguration.Model);
            Assert.True(config.GetSamplerConfig().ExtendedConfiguration.Installed);
        }

        [Fact]
        public void RetrieveConfiguration_OfAGCThatDoesNotAnswer_IsEmpty()
        {
            Communication.CreateCommunication("127.0.0.1", (uint)m_GC.Port);
            try
            {
                string answer;
                new GC7890Driver.GC7890SystemDriver().OnSendReceive(null, "RetrieveConfiguration#127.0.0.1#1", out answer);
                Assert.Equal(string.Empty, answer);
            }
            finally
            {
                Communication.DestroyCommunication();
            }
        }

        [Fact]
        public void ConfigurationPlugin_KeepsTheConfigurationAndReportsItsModules()
        {
            IConfigurationPlugin plugin = new GC7890Config.GC7890ConfigGui();
            ((IConfigurationPluginSharedInstruments)plugin).InstrumentConfiguration = new OneInstrument();
            string stored = RetrieveConfiguration();
            plugin.Configuration = stored;

            Assert.Equal(stored, plugin.Configuration);
            string report = plugin.ConfigurationReport;
            Assert.Contains("Inlet Module: Front", report);
            Assert.Contains("Control Type: FID", report);
            Assert.Contains("Time base: Instrument1", report);
            Assert.Contains("Max Pressure: 100 psi", report);
        }

        /// <summary>The host side of the dialog: the driver answers its default configuration version.</summary>
        private sealed class DialogExchange : IConfigDriverExchange, IConfigSendReceive
        {
            public System.Windows.Forms.IWin32Window ParentWindow { get { return null; } }
            public bool DebugMode { get { return false; } }
            public void SendReceive(string send, out string receive) { receive = send == "DefaultConfigVersion" ? ConfigManager.DefaultConfigVersion.ToString() : string.Empty; }
        }

        // The valve page's gas sampling labels name the injection valve first, the other valve second.
        [Fact]
        public void ValvePage_ShowsTheInjectionValveFirst()
        {
            var doc = new XmlDocument();
            doc.LoadXml(RetrieveConfiguration());
            ConfigManager.DecodeDriverConfig(ref doc);
            XmlNode valves = doc.SelectSingleNode("//WorkingConfiguration/ValveList");
            string[] types = { "SWITCH", "GAS_SAMPLING", "SWITCH" };
            for (int i = 0; i < types.Length; i++)
            {
                XmlElement valve = doc.CreateElement("Device");
                valve.SetAttribute("name", "Valve");
                valve.SetAttribute("type", "default");
                valve.InnerXml = "<Extended><Parameter name=\"DeviceName\">Valve" + (i + 1) + "</Parameter><Parameter name=\"Index\">" + i
                    + "</Parameter><Parameter name=\"Installed\">true</Parameter><Parameter name=\"Type\">" + types[i]
                    + "</Parameter><Parameter name=\"GCSide\">0</Parameter></Extended><Fixed />";
                valves.AppendChild(valve);
            }
            ConfigManager.EncodeDriverConfig(ref doc);
            string[] shown = null;
            using (var gui = new GC7890Config.GC7890ConfigGui())
            {
                IConfigurationPlugin plugin = gui;
                ((IConfigurationPluginSharedInstruments)plugin).InstrumentConfiguration = new OneInstrument();
                plugin.Configuration = doc.OuterXml;
                gui.Shown += (sender, e) =>
                {
                    shown = new[] { "labelFirstValve", "labelSecondValve" }.Select(label =>
                        ((GC7890Config.GasSamplingLocationAdaptor)gui.Controls.Find(label, true).Single().DataBindings["Text"].BindingManagerBase.Current).DeviceName).ToArray();
                    gui.Close();
                };

                plugin.ShowConfigurationDialog(new DialogExchange());
            }

            Assert.Equal(new[] { "Valve2", "Valve1" }, shown.Select(name => name.Substring(0, 6)));
        }

        [Fact]
        public void AnOlderConfiguration_IsTooOldAndTheUpdaterAddsWhatItLacks()
        {
            var doc = ConfigManager.DefaultConfiguration();
            var driver = (XmlElement)doc.SelectSingleNode("//Driver");
            driver.SetAttribute("version", "1");
            XmlNode oven = doc.SelectSingleNode("//WorkingConfiguration/OvenList/Device/Extended/Parameter[@name='MaxTemperatureRate']");
            oven.ParentNode.RemoveChild(oven);
            doc.SelectSingleNode("//WorkingConfiguration/OvenList/Device/Extended/Parameter[@name='CryoType']").InnerText = "CO2";

            var config = new ConfigManager();
            config.SetXmlDriverConfig(doc.OuterXml);
            Assert.Equal(ConfigurationVersionState.TooOld, config.ConfigVersionState);

            string updated = doc.OuterXml;
            Assert.True(new ConfigUpdater(updated).Update(ref updated, ConfigManager.DefaultConfigVersion));
            config.SetXmlDriverConfig(updated);
            config.CreateConfigObjectsFromXmlDocument();
            Assert.Equal(ConfigurationVersionState.Matched, config.ConfigVersionState);
            Assert.Equal(120.0, config.GetOvenConfig().ExtendedConfiguration.MaxTemperatureRate);
            Assert.Equal("CO2", config.GetOvenConfig().ExtendedConfiguration.CryoType);
        }

        [Fact]
        public void ReconfigureDevice_TakesTheTemplateOfTheNewTypeIntoTheSameObject()
        {
            var doc = new XmlDocument();
            doc.LoadXml(RetrieveConfiguration());
            ConfigManager.DecodeDriverConfig(ref doc);
            var config = new ConfigManager();
            config.SetXmlDriverConfig(doc.OuterXml);
            config.CreateConfigObjectsFromXmlDocument();
            var inlet = config.GetInletConfig().Single();
            inlet.ExtendedConfiguration.MaxPressure = 1.0;

            config.ReconfigureDevice(inlet, "Inlet", "PTV");

            Assert.Equal("PTV", inlet.InitializationType);
            Assert.Equal(6894757.0, inlet.ExtendedConfiguration.MaxPressure);
            Assert.Contains("type=\"PTV\"", config.GetXmlDriverConfig());
            Assert.Throws<System.ArgumentException>(() => config.ReconfigureDevice(inlet, "Inlet", "NoSuchInlet"));
        }

        [Fact]
        public void InletControl_ShowsTheMaxPressureInPsi_AndStoresAnEnteredOneBackInDynPerCm2()
        {
            var doc = new XmlDocument();
            doc.LoadXml(RetrieveConfiguration());
            ConfigManager.DecodeDriverConfig(ref doc);
            var config = new ConfigManager();
            config.SetXmlDriverConfig(doc.OuterXml);
            config.CreateConfigObjectsFromXmlDocument();
            var control = new GC7890Config.InletControl();
            control.CreateControl();
            control.Bind(config, "Front");
            var maxPressure = (System.Windows.Forms.NumericUpDown)control.Controls["numericUpDownMaxPressure"];

            Assert.Equal(100m, decimal.Round(maxPressure.Value, 2));
            maxPressure.Value = 50m;
            maxPressure.DataBindings["Value"].WriteValue();
            Assert.Equal(3447378.6, config.GetInletConfig().Single().ExtendedConfiguration.MaxPressure, 0);
        }

        [Fact]
        public void StateMachine_TakesTheFirstTransitionWhoseGuardPasses_ExitEffectEnterInOrder()
        {
            var steps = new System.Collections.Generic.List<string>();
            var idle = new BaseState("Idle");
            var running = new BaseState("Running");
            var waiting = new BaseState("Waiting");
            idle.ExitHandler += sender => steps.Add("exit " + ((BaseState)sender).StateName);
            running.EnterHandler += sender => steps.Add("enter " + ((BaseState)sender).StateName);
            var refused = new BaseTransition("refused", FSMEvent.CM_INJECT, waiting);
            refused.GuardHandler += t => false;
            var taken = new BaseTransition("taken", FSMEvent.CM_INJECT, running);
            taken.EffectHandler += sender => steps.Add("effect " + ((BaseTransition)sender).TransitionName);
            idle.AddTransition(refused);
            idle.AddTransition(taken);

            Assert.Same(idle, idle.RunEvent(FSMEvent.GC_IDLE));
            Assert.Same(running, idle.RunEvent(FSMEvent.CM_INJECT));
            Assert.Equal(new[] { "exit Idle", "effect taken", "enter Running" }, steps);
            Assert.Throws<System.Exception>(() => refused.GuardHandler += t => true);
        }
    }
}
