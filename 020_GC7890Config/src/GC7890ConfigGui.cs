/*
 * Implements the driver's configuration dialog plugin. The host sets Configuration, which is kept
 * decoded in sConfiguration, then calls ShowConfigurationDialog and reads Configuration back in
 * encoded form. ShowConfigurationDialog checks the host's default config version and can upgrade
 * an old configuration. It then loads the XML into a ConfigManager, binds every tab to that
 * manager's config objects and shows the form modally. On OK it recomputes sampler and detector
 * dependencies and serializes the manager back into sConfiguration. AttachedTo and the instrument
 * helpers read and write the FrontInstrument and BackInstrument parameters directly in the XML
 * string, while event handlers keep enabled states, instrument locations and injector/sampler
 * models consistent during editing.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Mivotor.Torrerix.DDK;

using GC7890ConfigHelper;
using GC7890Config.Tools;
using static GC7890ConfigHelper.ConfigManager;
using GC7890Client;

namespace GC7890Config
{
    [DriverIDAttribute("Mivotor.Agilent.GC7890"),
    CustomIconAttribute("GC.bmp")]
    public partial class GC7890ConfigGui : System.Windows.Forms.Form, IConfigurationPluginSharedInstruments, IConfigurationPlugin, IConfigurationDescriptors
    {
        /// <summary>
        /// Holds the live config objects that every tab binds to. It is created once in the
        /// constructor and refilled by CreateNewConfig, so the inlet controls initialised with it
        /// keep pointing at the same instance.
        /// </summary>
        private ConfigManager m_ConfigManager;
        /// <summary>
        /// Decoded configuration XML. Configuration, AttachedTo, ConnectInfo and the instrument
        /// helpers all parse it with LoadXml, so it must hold a parseable document before any of
        /// them is used. It is replaced from the manager only after the dialog is confirmed with
        /// OK.
        /// </summary>
        private string sConfiguration = string.Empty;
        /// <summary>
        /// Host channel for string requests such as "DefaultConfigVersion" and "FindServerIP#...".
        /// It is assigned at the start of ShowConfigurationDialog, so handlers that use it depend
        /// on the dialog having been opened that way.
        /// </summary>
        private IConfigSendReceive m_SendReceive;

        /// <summary>
        /// Replaced on each CreateNewConfig; its NormalizeConfiguration output is what the manager
        /// actually loads.
        /// </summary>
        private GC7890ConfigXml xmlHelper;
        private Mivotor.Torrerix.DDK.HelpManager m_HelpManager;
        /// <summary>
        /// Last instrument bitmask passed to AttachedTo. It serves as the fallback whenever the XML
        /// has no FrontInstrument yet (value 0).
        /// </summary>
        private Int64 m_InstalledInstrumentMap;
        /// <summary>
        /// Selected indices of the injector type combos after the last handled change. The
        /// SelectedIndexChanged handlers compare against them so that re-firing the same index does
        /// not reconfigure the injector.
        /// </summary>
        private int m_FrontInjectorLastSelectedIndex;
        private int m_BackInjectorLastSelectedIndex;
        /// <summary>
        /// These sources wrap the front and back injector extended configs. Changes to properties
        /// bound through them, such as Installed, raise CurrentItemChanged, which recomputes
        /// instrument locations.
        /// </summary>
        private BindingSource m_FrontInjectorBindingSource = new BindingSource();
        private BindingSource m_BackInjectorBindingSource = new BindingSource();
        public GC7890ConfigGui()
        {
            // Created before InitializeComponent so the manager exists when the inlet controls are
            // initialised below.
            this.m_ConfigManager = new ConfigManager();
            InitializeComponent();
            this.m_HelpManager = new HelpManager();
            // Init runs after InitializeComponent has created the controls; before that these
            // fields are still null.
            this.frontInletControl.Init(this.m_ConfigManager);
            this.backInletControl.Init(this.m_ConfigManager);

            // Both sources share one handler; they only receive their DataSource later, in
            // BindALSTab.
            this.m_FrontInjectorBindingSource.CurrentItemChanged += new System.EventHandler(this.CurrentItemChanged);
            this.m_BackInjectorBindingSource.CurrentItemChanged += new System.EventHandler(this.CurrentItemChanged);
        }

        #region IConfigurationPlugin Member

        /// <summary>
        /// Conversion happens only at this boundary. The getter encodes a fresh parse of
        /// sConfiguration and leaves the stored string decoded; the setter decodes the incoming XML
        /// before storing it. Both throw XmlException from LoadXml on text that is not well-formed
        /// XML, including an empty string.
        /// </summary>
        string IConfigurationPlugin.Configuration
        {
            get
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(this.sConfiguration);
                GC7890ConfigHelper.ConfigManager.EncodeDriverConfig(ref xmlDoc);
                return xmlDoc.InnerXml;
            }
            set
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(value);
                GC7890ConfigHelper.ConfigManager.DecodeDriverConfig(ref xmlDoc);
                this.sConfiguration = xmlDoc.InnerXml;
            }
        }

        /// <summary>
        /// The report is built from the decoded XML plus the instrument info the host supplied via
        /// InstrumentConfiguration.
        /// </summary>
        string IConfigurationPlugin.ConfigurationReport
        {
            get
            {
                return ReportGenerator.PrintReport(this.sConfiguration, this.m_instrumentInfo);
            }
        }

        /// <summary>
        /// Returns true only when the versions match, any needed upgrade succeeded and the user
        /// closed with OK. Only in that case is the edited XML written back to sConfiguration.
        /// </summary>
        bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
        {
            bool bResult;
            m_SendReceive = configDriverExchange as IConfigSendReceive;
            string response;
            // int.Parse throws if the host answers with text that is not an integer. A different
            // number skips all editing and shows ERROR_VERSION_MISMATCH.
            m_SendReceive.SendReceive("DefaultConfigVersion", out response);
            bResult = GC7890ConfigHelper.ConfigManager.DefaultConfigVersion == int.Parse(response);

            if (bResult)
            {
                // Loading the current XML sets ConfigVersionState, which decides the path: use the
                // XML as is when Matched, offer an upgrade when TooOld, refuse in any other state.
                m_ConfigManager.SetXmlDriverConfig(this.sConfiguration);
                if (m_ConfigManager.ConfigVersionState != ConfigurationVersionState.Matched)
                {
                    if (m_ConfigManager.ConfigVersionState == ConfigurationVersionState.TooOld)
                    {
                        if (MessageBox.Show(global::GC7890Config.Properties.Resources.DO_CONFIG_UPDATE,
                            global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                            MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.Yes)
                        {
                            // Update rewrites sConfiguration in place to the default version; an
                            // empty result counts as a failure as well.
                            ConfigUpdater updater = new ConfigUpdater(this.sConfiguration);

                            if (!updater.Update(ref this.sConfiguration,
                                GC7890ConfigHelper.ConfigManager.DefaultConfigVersion)
                                    || String.IsNullOrEmpty(this.sConfiguration))
                            {
                                // error during update
                                MessageBox.Show(global::GC7890Config.Properties.Resources.ERROR_UPDATE_FAILED,
                                     global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                                    MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                bResult = false;
                            }
                            else
                            {
                                Int64 nOld_Front;
                                Int64 nOld_Back;
                                // An upgraded XML may lack instrument assignments. When
                                // FrontInstrument reads 0, both Front and Back receive the bitmask
                                // last passed to AttachedTo.
                                GetInstrumentFromConfig(out nOld_Front, out nOld_Back);
                                if (nOld_Front == 0)
                                {
                                    this.SetFrontBackInstrument(this.m_InstalledInstrumentMap, "Front");
                                    this.SetFrontBackInstrument(this.m_InstalledInstrumentMap, "Back");
                                }
                            }
                        }
                        else
                        {
                            // Declining the upgrade ends the call with false and no further
                            // message.
                            bResult = false;
                        }
                    }
                    else
                    {
                        MessageBox.Show(global::GC7890Config.Properties.Resources.ERROR_NO_DOWNGRADE,
                           global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                           MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        bResult = false;
                    }
                }

                if (bResult)
                {
                    // The manager is rebuilt from sConfiguration, which may just have been
                    // upgraded. Binding has to follow, because the bindings point at the newly
                    // created config objects.
                    this.CreateNewConfig(this.sConfiguration);

                    this.SetupDataBinding();

                    // The serialize button is shown only when the host runs in debug mode.
                    buttonSerializeGC.Visible = configDriverExchange.DebugMode;

                    // Blocks until the form closes: buttonOk_Click sets DialogResult to OK and
                    // buttonCancel carries DialogResult Cancel.
                    base.ShowDialog(configDriverExchange.ParentWindow);

                    bResult = this.DialogResult == System.Windows.Forms.DialogResult.OK && bResult;
                }
                if (bResult)
                {
                    // Dependencies are computed once after the dialog rather than live, so the
                    // sampler and tray Installed flags reflect the final injector choices before
                    // serialization.
                    this.UpdateConfigDependencies();
                    this.sConfiguration = m_ConfigManager.GetXmlDriverConfig();
                }

                // Dump current configuration
                if (configDriverExchange.DebugMode)
                {
                    try
                    {
                        // Writes an indented copy to "<device name>ConfigDump.xml", relative to
                        // the process's current directory. This runs whenever debug mode is on,
                        // also after Cancel, when sConfiguration still holds the input. Any error,
                        // such as a device name that is not a valid file name, is ignored.
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(this.sConfiguration);
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        XmlWriter writer = XmlWriter.Create(
                            this.textBoxDeviceName.Text + "ConfigDump.xml", settings);
                        xmlDoc.WriteTo(writer);
                        writer.Close();
                    }
                    catch (Exception)
                    {
                        // catch all exception
                    }
                }
            }
            else
            {
                MessageBox.Show(global::GC7890Config.Properties.Resources.ERROR_VERSION_MISMATCH,
                global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
            return bResult;
        }


        #endregion

        #region IConfigurationDescriptors Member

        /// <summary>
        /// The getter reports the XML's assignment as front OR back; for example, front 1 and back
        /// 2 give 3. While FrontInstrument is 0 or missing, it returns the map last set instead.
        /// </summary>
        public long AttachedTo
        {
            get
            {
                Int64 front, back;
                GetInstrumentFromConfig(out front, out back);
                if (front == 0)
                {
                    return this.m_InstalledInstrumentMap;
                }
                else
                {
                    return front | back;
                }
            }
            set
            {
                // The new map is always remembered, but the XML is touched only when the map
                // differs from front OR back.
                this.m_InstalledInstrumentMap = value;
                Int64 front;
                Int64 back;
                GetInstrumentFromConfig(out front, out back);
                // Check old with new...
                if ((front | back) != value)
                {
                    // old values not set yet or equal...
                    if (front == 0)
                    {
                        // On first assignment, with no front instrument stored yet, both the Front
                        // and Back parameters receive the whole map.
                        SetFrontBackInstrument(value, "Front");
                        SetFrontBackInstrument(value, "Back");
                    }
                    else
                    {
                        // Changed, but we need to give this one a separate instrument pool
                        double diffFront = (front ^ value) == 0 ? 0 : Math.Log(front ^ value, 2.0);
                        // XOR keeps the bits in which a side differs from the new map. Its base-2
                        // log is a whole number only when exactly one bit differs, and a zero XOR
                        // gives 0, so a fractional part means the side differs by more than one
                        // bit. Example: front 1, back 2, value 10. Then front^value = 11 with log2
                        // ≈ 3.46, so front is unique; back^value = 8 with log2 = 3, so back is
                        // not.
                        double diffBack = (back ^ value) == 0 ? 0 : Math.Log(back ^ value, 2.0);

                        // Difference in front?
                        bool frontIsUnique = (diffFront - Math.Floor(diffFront)) != 0;
                        // Difference in back?
                        bool backIsUnique = (diffBack - Math.Floor(diffBack)) != 0;

                        // A location is chosen only when exactly one side is unique. Otherwise
                        // location stays "" and 0 is written to any MainDevice parameters named
                        // just "Instrument".
                        string location = "";
                        Int64 newInstrumentAll = 0;
                        // Special Case, difference in one but not the other...
                        if (frontIsUnique && !backIsUnique)
                        {
                            location = "Front";
                            // Continuing the example, newInstrumentAll = 10 - 2 = 8, so Front gets
                            // instrument 8 while Back keeps 2. When value equals back, the whole
                            // value is used instead.
                            newInstrumentAll = (value - back == 0) ? value : value - back;
                        }
                        else if (backIsUnique && !frontIsUnique)
                        {
                            location = "Back";
                            newInstrumentAll = (value - front == 0) ? value : value - front;
                        }
                        SetFrontBackInstrument(newInstrumentAll, location);
                    }

                }
            }
        }

        public Mivotor.Torrerix.DDK.IInstrumentInfo InstrumentConfiguration
        {
            // Kept for the configuration report and the timebase tab; only a setter is exposed to
            // the host.
            set { m_instrumentInfo = value; }
        }
        private IInstrumentInfo m_instrumentInfo;

        /// <summary>
        /// Overwrites every MainDevice parameter named "&lt;backfront&gt;Instrument" anywhere in
        /// the document with the decimal value, then reserializes. SelectNodes returns an empty
        /// list rather than null when nothing matches, so sConfiguration is then rewritten
        /// unchanged.
        /// </summary>
        private void SetFrontBackInstrument(Int64 newvalue, string backfront)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(this.sConfiguration);

            // Look for FrontInstrument in Mainconfig
            XmlNodeList frontInstrument = xmlDoc.SelectNodes(
                String.Format("//Device[@name='MainDevice']/Extended/Parameter[@name='{0}Instrument']", backfront));

            if (frontInstrument != null)
            {
                // New value was found
                foreach (XmlNode curFrontInstrumentXML in frontInstrument)
                {
                    curFrontInstrumentXML.InnerText = newvalue.ToString();
                }
                this.sConfiguration = xmlDoc.InnerXml;
            }
        }


        #endregion
        #region IConfigurationLog Member
        /// <summary>
        /// Returns the virtual-mode text when the DemoMode parameter parses as true, and otherwise
        /// the raw IP parameter text. bool.Parse accepts only "true" or "false" in any case and
        /// throws on other text.
        /// </summary>
        public string ConnectInfo
        {
            get
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(this.sConfiguration);

                String sConnect;
                if (bool.Parse(xmlDoc.SelectSingleNode("//WorkingConfiguration/MainDeviceList/Device[@name='MainDevice']/Extended/Parameter[@name='DemoMode']").InnerText))
                {
                    // We are in virtual mode
                    sConnect = global::GC7890Config.Properties.Resources.CONNECT_INFO_VIRTUAL;
                }
                else
                {
                    sConnect = xmlDoc.SelectSingleNode("//WorkingConfiguration/MainDeviceList/Device[@name='MainDevice']/Extended/Parameter[@name='IP']").InnerText;
                }
                return sConnect;
            }
        }

        /// <summary>
        /// Returns the label for the side the given instrument id occupies. Both applies when the
        /// id equals front and front equals back; otherwise front or back alone. The result is
        /// empty when no front instrument is assigned or the id matches neither side.
        /// </summary>
        public string InstrumentInfo(Mivotor.Torrerix.DDK.InstrumentID Instrument)
        {
            string instrumentinfo = String.Empty;

            Int64 front, back;
            GetInstrumentFromConfig(out front, out back);

            if (front > 0)
            {
                if ((Int64)Instrument == front && front == back)
                {
                    instrumentinfo = global::GC7890Config.Properties.Resources.INSTRUMENT_INFO_BOTH;
                }
                else if ((Int64)Instrument == front)
                {
                    instrumentinfo = global::GC7890Config.Properties.Resources.INSTRUMENT_INFO_FRONT;
                }
                else if ((Int64)Instrument == back)
                {
                    instrumentinfo = global::GC7890Config.Properties.Resources.INSTRUMENT_INFO_BACK;
                }
            }
            return instrumentinfo;
        }

        /// <summary>
        /// Missing parameters leave the outputs at 0, which callers read as "not assigned yet";
        /// non-numeric text makes Int64.Parse throw. This lookup requires the
        /// WorkingConfiguration/MainDeviceList path, which is narrower than the path
        /// SetFrontBackInstrument writes to.
        /// </summary>
        private void GetInstrumentFromConfig(out Int64 front, out Int64 back)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(this.sConfiguration);

            // Look for FrontInstrument in Mainconfig
            XmlNode frontInstrument = xmlDoc.SelectSingleNode("//WorkingConfiguration/MainDeviceList/Device[@name='MainDevice']/Extended/Parameter[@name='FrontInstrument']");

            // Look for BackInstrument in Mainconfig
            XmlNode backInstrument = xmlDoc.SelectSingleNode("//WorkingConfiguration/MainDeviceList/Device[@name='MainDevice']/Extended/Parameter[@name='BackInstrument']");
            // Get old Value
            front = 0;
            back = 0;

            if (frontInstrument != null)
            {
                front = Int64.Parse(frontInstrument.InnerText);
            }
            if (backInstrument != null)
            {
                back = Int64.Parse(backInstrument.InnerText);
            }
        }

        #endregion

        #region Copmmon function

        /// <summary>
        /// Sampler, controller and tray follow the injector bay. The sampler counts as installed if
        /// injector entry 0 or 1 is installed, and the tray only if its InstallRequest (the tray
        /// checkbox) is also set. At least two injector entries are expected.
        /// </summary>
        private void UpdateConfigDependencies()
        {
            // Update Sampler Dependencies
            bool bBayInstalled = m_ConfigManager.GetInjectorConfig()[0].ExtendedConfiguration.Installed ||
                m_ConfigManager.GetInjectorConfig()[1].ExtendedConfiguration.Installed;
            m_ConfigManager.GetSamplerConfig().ExtendedConfiguration.Installed = bBayInstalled;
            m_ConfigManager.GetSamplerConfig().ControllerConfiguration.ExtendedConfiguration.Installed = bBayInstalled;
            m_ConfigManager.GetSamplerConfig().TrayConfiguration.ExtendedConfiguration.Installed = bBayInstalled
                && m_ConfigManager.GetSamplerConfig().TrayConfiguration.ExtendedConfiguration.InstallRequest;


            // Each detector control then applies its own dependency rules to its config.
            this.frontDetectorControl.UpdateConfigDependencies();
            this.backDetectorControl.UpdateConfigDependencies();
            this.aux1DetectorControl.UpdateConfigDependencies();
            this.aux2DetectorControl.UpdateConfigDependencies();
        }

        /// <summary>
        /// Order matters here: the XML is normalized first, objects are built from the normalized
        /// XML, and only then can locations be derived from those objects.
        /// </summary>
        private void CreateNewConfig(string xmlString)
        {
            // Validate Configuration
            this.xmlHelper = new GC7890Config.Tools.GC7890ConfigXml(xmlString);
            this.m_ConfigManager.SetXmlDriverConfig(this.xmlHelper.NormalizeConfiguration());

            // Initialize Config-Manager
            this.m_ConfigManager.CreateConfigObjectsFromXmlDocument();
            UpdateInstrumentLocations();
        }

        /// <summary>
        /// Derives InstalledOnInstrument for injectors, sampler, inlets and valves from Location
        /// strings and valve settings. It runs after each load and whenever an injector binding
        /// source reports a change.
        /// </summary>
        internal void UpdateInstrumentLocations()
        {
            TimebaseLocation n_Location = TimebaseLocation.None;

            // Set Device timebase based on injector location
            foreach (InjectorConfig injectorCfg in m_ConfigManager.GetInjectorConfig())
            {
                // Any Location other than exactly "Front" or "Back", including other letter case,
                // is treated as Front.
                switch (injectorCfg.ExtendedConfiguration.Location)
                {
                    case "Front":
                        injectorCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Front;
                        break;
                    case "Back":
                        injectorCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Back;
                        break;
                    default:
                        injectorCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Front;
                        break;
                }

                // Build side if device is installed
                if (injectorCfg.ExtendedConfiguration.Installed)
                    n_Location |= injectorCfg.ExtendedConfiguration.InstalledOnInstrument;
            }

            // If there's any other sampler installed
            if (n_Location != TimebaseLocation.None)
            {
                // The sampler's side is the OR of the sides of installed injectors; installed
                // front and back injectors, for example, give Front | Back. With no injector
                // installed, the sampler keeps its previous InstalledOnInstrument.
                m_ConfigManager.GetSamplerConfig().ExtendedConfiguration.InstalledOnInstrument = n_Location;
                m_ConfigManager.GetSamplerConfig().ControllerConfiguration.ExtendedConfiguration.InstalledOnInstrument = n_Location;
                m_ConfigManager.GetSamplerConfig().TrayConfiguration.ExtendedConfiguration.InstalledOnInstrument = n_Location;
            }

            // Set Device timebase based on inlet location
            foreach (InletConfig inletCfg in m_ConfigManager.GetInletConfig())
            {
                // Inlets use the same string mapping but, unlike injectors, do not feed the
                // sampler's side.
                switch (inletCfg.ExtendedConfiguration.Location)
                {
                    case "Front":
                        inletCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Front;
                        break;
                    case "Back":
                        inletCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Back;
                        break;
                    default:
                        inletCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Front;
                        break;
                }
            }

            // Valve management
            foreach (ValveConfig valveCfg in m_ConfigManager.GetValveConfig())
            {
                switch (valveCfg.ExtendedConfiguration.Type)
                {
                    case Agilent.Analytical.WS7890.Client.ValveType.UniBody:
                        // UniBody valves take their side from GCSide 0 (Front) or 1 (Back); any
                        // other GCSide leaves InstalledOnInstrument unchanged.
                        switch (valveCfg.ExtendedConfiguration.GCSide)
                        {
                            case 0:
                                valveCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Front;
                                break;
                            case 1:
                                valveCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Back;
                                break;
                        }
                        break;
                    case Agilent.Analytical.WS7890.Client.ValveType.SixPort:
                        // A SixPort valve follows the installed UniBody valves and receives the OR
                        // of their InstalledOnInstrument values as they stand at this point of the
                        // loop. A UniBody valve later in the list therefore contributes its
                        // previous value, not the one this pass sets.
                        if (m_ConfigManager.GetValveConfig().Exists(item =>
                            (item.ExtendedConfiguration.Type == Agilent.Analytical.WS7890.Client.ValveType.UniBody
                            && item.ExtendedConfiguration.Installed)))
                        {
                            // one of our unibody valves is installed
                            // Get location from these valves
                            TimebaseLocation n_UniBodyLocation = TimebaseLocation.None;
                            foreach (ValveConfig cur_valveCfg in m_ConfigManager.GetValveConfig())
                            {
                                if (cur_valveCfg.ExtendedConfiguration.Type == Agilent.Analytical.WS7890.Client.ValveType.UniBody
                                    && cur_valveCfg.ExtendedConfiguration.Installed)
                                    n_UniBodyLocation |= cur_valveCfg.ExtendedConfiguration.InstalledOnInstrument;
                            }

                            // As soon we found another location, we can apply this to every
                            // valve in the list
                            if (n_UniBodyLocation != TimebaseLocation.None)
                            {
                                valveCfg.ExtendedConfiguration.InstalledOnInstrument = n_UniBodyLocation;
                            }

                        }
                        else
                        {
                                // With no installed UniBody valve, Both is reduced to Front, and a
                                // single side is kept.
                                if (valveCfg.ExtendedConfiguration.InstalledOnInstrument == TimebaseLocation.Both)
                                {
                                //set it to front
                                valveCfg.ExtendedConfiguration.InstalledOnInstrument = TimebaseLocation.Front;
                            }
                            
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Each Bind method clears its tab's existing bindings first, so this can run again after a
        /// retrieved configuration. WinForms DataBindings.Add throws when the same property of a
        /// control is already bound.
        /// </summary>
        private void SetupDataBinding()
        {
            this.BindGeneralTab();
            this.BindOptionTab();
            this.BindInletTabs();
            this.BindALSTab();
            this.BindOvenTab();
            this.BindDetectorTabs();
            this.BindColumnTab();
            this.BindAuxPressureTab();
            this.BindValveTab();
            this.BindTimebaseTab();
        }


        /// <summary>
        /// Recurses through all descendants but leaves the bindings of parent itself untouched.
        /// Combo DataSource assignments are not bindings; the Bind methods replace them directly.
        /// </summary>
        private void ClearAllBindings(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                child.DataBindings.Clear();
                ClearAllBindings(child);
            }
        }

        #endregion

        #region Data Binding Functions for different Tabs
        /// <summary>
        /// Text boxes use the default update mode, so the config value changes when the box
        /// validates. The demo checkbox uses OnPropertyChanged, so the config and the enabled
        /// states follow each click.
        /// </summary>
        private void BindGeneralTab()
        {
            this.ClearAllBindings(this.tabPageGeneral);
            // Bind controls to config values we have right now
            this.textBoxDeviceName.DataBindings.Add("Text", m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration, "DeviceName");

            // IP Address
            this.textBoxIPAddress.DataBindings.Add("Text",
                m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration, "IP");

            // Demo Mode
            this.checkBoxVirtualMode.DataBindings.Add("Checked",
                m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration, "DemoMode", false, DataSourceUpdateMode.OnPropertyChanged);
            this.textBoxDetectorFile.DataBindings.Add("Text",
                m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration, "DemoFilename");
            this.comboBoxSinkIP.DataBindings.Add("Text",
                m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration, "SignalSinkIP");

            // Update Enabled Properties
            this.UpdateGeneralEnabledProperties();
        }

        private void BindALSTab()
        {
            ClearAllBindings(this.tabPageALS);
            InjectorConfig frontInjectorConfig;
            InjectorConfig backInjectorConfig;

            // Whichever of the first two injector entries has Location "front" (ignoring case)
            // drives the front group. The other entry drives the back group without its own
            // Location being checked.
            if(m_ConfigManager.GetInjectorConfig()[0].ExtendedConfiguration.Location.ToLower() == "front")
            {
                frontInjectorConfig = m_ConfigManager.GetInjectorConfig()[0];
                backInjectorConfig = m_ConfigManager.GetInjectorConfig()[1];
            }
            else
            {
                frontInjectorConfig = m_ConfigManager.GetInjectorConfig()[1];
                backInjectorConfig = m_ConfigManager.GetInjectorConfig()[0];
            }
            

            // The Installed checkboxes bind through these sources, so toggling them raises
            // CurrentItemChanged and instrument locations are recomputed at once.
            m_FrontInjectorBindingSource.DataSource = frontInjectorConfig.ExtendedConfiguration;
            m_BackInjectorBindingSource.DataSource = backInjectorConfig.ExtendedConfiguration;

            // ALS
            this.textBoxALSName.DataBindings.Add("Text",
                m_ConfigManager.GetSamplerConfig().ExtendedConfiguration, "DeviceName");

            // Tray
            this.checkBoxTrayInstalled.DataBindings.Add("Checked",
                m_ConfigManager.GetSamplerConfig().TrayConfiguration.ExtendedConfiguration, "InstallRequest",
                false, DataSourceUpdateMode.OnPropertyChanged);

            // BCR
            this.checkBoxBCRInstalled.DataBindings.Add("Checked",
                m_ConfigManager.GetSamplerConfig().TrayConfiguration.ExtendedConfiguration, "BCRInstalled"
                ,false, DataSourceUpdateMode.OnPropertyChanged);

            // Front Injector Installed
            this.checkBoxFrontInjectorInstalled.DataBindings.Add("Checked",
                this.m_FrontInjectorBindingSource, "Installed", false, DataSourceUpdateMode.OnPropertyChanged);


            this.textBoxFrontInjectorName.DataBindings.Add("Text",
                frontInjectorConfig.ExtendedConfiguration, "DeviceName");

            // Each combo gets its own copy of the supported list, so WinForms gives it its own
            // currency manager and selecting in one combo does not move the other. Assigning
            // DataSource can fire SelectedIndexChanged, which reaches the injector type handlers.
            this.comboBoxFrontInjectorType.DataSource = GC7890ConfigXml.SupportedInjectors.Clone();
            this.comboBoxFrontInjectorType.DisplayMember = "FriendlyName";
            this.comboBoxFrontInjectorType.ValueMember = "Name";
            // SelectedValue is bound through the Name member, so Model stores the name while the
            // combo shows FriendlyName.
            this.comboBoxFrontInjectorType.DataBindings.Add("SelectedValue",
                frontInjectorConfig.ExtendedConfiguration, "Model");

            // Back Injector Installed
            this.checkBoxBackInjectorInstalled.DataBindings.Add("Checked",
                this.m_BackInjectorBindingSource, "Installed", false, DataSourceUpdateMode.OnPropertyChanged);

            this.textBoxBackInjectorName.DataBindings.Add("Text",
                backInjectorConfig.ExtendedConfiguration, "DeviceName");

            this.comboBoxBackInjectorType.DataSource = GC7890ConfigXml.SupportedInjectors.Clone();
            this.comboBoxBackInjectorType.DisplayMember = "FriendlyName";
            this.comboBoxBackInjectorType.ValueMember = "Name";
            this.comboBoxBackInjectorType.DataBindings.Add("SelectedValue",
                backInjectorConfig.ExtendedConfiguration, "Model");

            // Init Enabled States
            UpdateALSEnabledProperties();

            // Recorded after binding has settled the selection, so the first user change is
            // compared with the bound model rather than with an index from an earlier binding.
            m_FrontInjectorLastSelectedIndex = comboBoxFrontInjectorType.SelectedIndex;
            m_BackInjectorLastSelectedIndex = comboBoxBackInjectorType.SelectedIndex;
        }

        private void BindInletTabs()
        {
            // Front
            this.ClearAllBindings(this.frontInletControl);
            // The location string tells each shared inlet control which inlet entries of the
            // manager to bind.
            this.frontInletControl.Bind(this.m_ConfigManager, "Front");
            this.frontInletControl.UpdateEnabledProperties();
            // Back
            this.ClearAllBindings(this.backInletControl);
            this.backInletControl.Bind(this.m_ConfigManager, "Back");
            this.backInletControl.UpdateEnabledProperties();
        }

        private void BindDetectorTabs()
        {
            // Front
            this.ClearAllBindings(this.tabPageFrontDetector);
            // Four instances of the same control bind to the entries for "Front", "Back", "Aux1"
            // and "Aux2".
            this.frontDetectorControl.Bind(this.m_ConfigManager, "Front");
            this.frontDetectorControl.UpdateEnabledProperties();
            // Back
            this.ClearAllBindings(this.tabPageBackDetector);
            this.backDetectorControl.Bind(this.m_ConfigManager, "Back");
            this.backDetectorControl.UpdateEnabledProperties();
            // Aux1
            this.ClearAllBindings(this.tabPageAux1Detector);
            this.aux1DetectorControl.Bind(this.m_ConfigManager, "Aux1");
            this.aux1DetectorControl.UpdateEnabledProperties();
            // Aux2
            this.ClearAllBindings(this.tabPageAux2Detector);
            this.aux2DetectorControl.Bind(this.m_ConfigManager, "Aux2");
            this.aux2DetectorControl.UpdateEnabledProperties();
        }

        private void BindOptionTab()
        {
            this.ClearAllBindings(this.tabPageOption);
            string unit = "Pressure";
            MainDeviceConfig mainDeviceConfig = m_ConfigManager.GetMainDeviceConfig();
            // The unit list comes from the "Pressure" entry of UnitMaps, and PressureUnit stores
            // the gcName member. Selection changes fire comboBoxPressureUnit_SelectedIndexChanged,
            // which refreshes both inlet pressure displays.
            this.comboBoxPressureUnit.DataSource = GC7890ConfigXml.UnitMaps[unit].Clone();
            this.comboBoxPressureUnit.DisplayMember = "FriendlyName";
            this.comboBoxPressureUnit.ValueMember = "gcName";
            this.comboBoxPressureUnit.DataBindings.Add("SelectedValue",
                mainDeviceConfig.ExtendedConfiguration, "PressureUnit");
        }

        private void BindOvenTab()
        {
            this.ClearAllBindings(this.tabPageOven);
            this.ovenControl.Bind(this.m_ConfigManager.GetOvenConfig());
        }

        private void BindColumnTab()
        {
            this.ClearAllBindings(this.tabPageColumn);
            this.columnControl.Bind(this.m_ConfigManager.GetColumnConfig());
        }

        /// <summary>
        /// Splits the '#'-separated candidates into the sink combo and resolves destination via DNS
        /// to its first address, leaving it empty on any failure. It then asks the host
        /// "FindServerIP#&lt;address&gt;" and writes the answer into the SignalSinkIP node, falling
        /// back to the first candidate when the answer is empty. Example: "a#b" with an empty
        /// answer stores "a". An empty or null list changes neither the combo nor the node.
        /// </summary>
        private void FillPossibleSignalSinkIPs(String signalSinkIPs, XmlNode signalSinkIP, String destination)
        {
            // Fill possible remote port IP Addresses
            if (!String.IsNullOrEmpty(signalSinkIPs))
            {
                string[] possibleSignalSinkIPs = signalSinkIPs.Split('#');
                this.comboBoxSinkIP.DataSource = possibleSignalSinkIPs;
                string localDriverIP = String.Empty;
                try
                {
                    localDriverIP = System.Net.Dns.GetHostAddresses(destination)[0].ToString();
                }
                catch (Exception)
                {
                    localDriverIP = String.Empty;
                }
                // Auto find
                string subnetAddress;
                // The request is sent even when resolution failed, in that case with nothing after
                // '#'.
                m_SendReceive.SendReceive("FindServerIP#" + localDriverIP, out subnetAddress);
                if (String.IsNullOrEmpty(subnetAddress))
                {
                    signalSinkIP.InnerXml = possibleSignalSinkIPs[0];
                }
                else
                {
                    signalSinkIP.InnerXml = subnetAddress;
                }
            }
        }
        
        private void BindAuxPressureTab()
        {
            this.ClearAllBindings(this.tabPageAuxPressure);
            // The aux pressure control receives the main device config alongside the EPC and PCM
            // configs.
            this.auxPressureControl.Bind(this.m_ConfigManager.GetAuxEPCConfig(),
                this.m_ConfigManager.GetAuxPCMConfig(),
                this.m_ConfigManager.GetMainDeviceConfig());
        }

        private void BindValveTab()
        {
            this.ClearAllBindings(this.tabPageValve);
            valveControl.Bind(m_ConfigManager.GetValveConfig());
        }

        private void BindTimebaseTab()
        {
            this.ClearAllBindings(this.tabPageTimebase);
            // The timebase control binds to the whole manager plus the host's instrument info.
            this.timebaseControl.Bind(this.m_ConfigManager, m_instrumentInfo);
        }
        #endregion

        /// <summary>
        /// Virtual mode and IP exclude each other. Checked disables the IP label and box and
        /// enables the detector file box; unchecked does the reverse.
        /// </summary>
        private void UpdateGeneralEnabledProperties()
        {
            bool virtualMode = checkBoxVirtualMode.Checked;
            labelDeviceIP.Enabled = !virtualMode;
            textBoxIPAddress.Enabled = !virtualMode;
            textBoxDetectorFile.Enabled = virtualMode;
        }

        private void UpdateALSEnabledProperties()
        {
            // Tray and BCR checkboxes are usable only while at least one injector is checked, and
            // each injector's name and type fields follow its own checkbox.
            checkBoxTrayInstalled.Enabled = (checkBoxFrontInjectorInstalled.Checked || checkBoxBackInjectorInstalled.Checked);
            checkBoxBCRInstalled.Enabled = checkBoxTrayInstalled.Enabled;

            // Front Injector
            bool bFrontInjectorState = checkBoxFrontInjectorInstalled.Checked;
            labelFrontInjector.Enabled = bFrontInjectorState;
            textBoxFrontInjectorName.Enabled = bFrontInjectorState;
            labelFrontInjectorType.Enabled = bFrontInjectorState;
            comboBoxFrontInjectorType.Enabled = bFrontInjectorState;

            // Back Injector
            bFrontInjectorState = checkBoxBackInjectorInstalled.Checked;
            // The same variable is reused here for the back injector state.
            labelBackInjector.Enabled = bFrontInjectorState;
            textBoxBackInjectorName.Enabled = bFrontInjectorState;
            labelBackInjectorType.Enabled = bFrontInjectorState;
            comboBoxBackInjectorType.Enabled = bFrontInjectorState;
        }

        /// <summary>
        /// Parses only the first space-separated token, so "10 uL" gives 10. On failure erg is 0, a
        /// message box is shown and false is returned.
        /// </summary>
        private bool firstToDouble(String str, out double erg)
        {
            string[] numbers = str.Split(' ');
            bool bResult = true;
            if (!double.TryParse(numbers[0], out erg))
            {
                MessageBox.Show(Properties.Resources.ERROR_INVALID_NUMBER,
                  global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                      MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                bResult = false;
            }
            return bResult;
        }

        private HelpTopics.TopicId GetCurrentHelpTopic()
        {
            // Writes each help topic name containing "GC7890", with its computed id, to the trace
            // output; this has no effect on the returned topic.
            foreach (string s in Enum.GetNames(typeof(HelpTopics.TopicId))) { if (s.Contains("GC7890")) { Trace.WriteLine(string.Format("{0} = {1}", s, (int)Enum.Parse(typeof(HelpTopics.TopicId), s) + 0x2000000)); } }
            // Matches the designer Name of the selected tab, so renaming a tab page needs a
            // matching case here. Unknown names fall back to the general tab topic.
            switch (this.tabControlGC7890.SelectedTab.Name)
            {
                
                case "tabPageGeneral":
                    return HelpTopics.TopicId.GC7890_GeneralTab;
                case "tabPageFrontInlet":
                case "tabPageBackInlet":
                    return HelpTopics.TopicId.GC7890_InletTab;
                case "tabPageOven":
                    return HelpTopics.TopicId.GC7890_OvenTab;
                case "tabPageColumn":
                    return HelpTopics.TopicId.GC7890_ColumnTab;
                case "tabPageFrontDetector":
                case "tabPageBackDetector":
                case "tabPageAux1Detector":
                case "tabPageAux2Detector":
                    return HelpTopics.TopicId.GC7890_DetectorTab;
                case "tabPageALS":
                    return HelpTopics.TopicId.GC7890_ALSTab;
                case "tabPageOption":
                    return HelpTopics.TopicId.GC7890_OptionTab;
                case "tabPageAuxPressure":
                    return HelpTopics.TopicId.GC7890_AuxPressureTab;
                case "tabPageValve":
                    return HelpTopics.TopicId.GC7890_Valve;
                case "tabPageTimebase":
                    return HelpTopics.TopicId.GC7890_Timebase;
            }
            return HelpTopics.TopicId.GC7890_GeneralTab;

        }

        /// <summary>
        /// Only an empty IP outside virtual mode counts as invalid; whitespace or malformed text
        /// passes. The message is shown here, so callers just return or cancel.
        /// </summary>
        private Boolean IsIPAddressInvalid()
        {
            Boolean invalidIPAddress = false;
            if (!checkBoxVirtualMode.Checked &&
                  String.IsNullOrEmpty(this.textBoxIPAddress.Text))
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ERROR_EMPTY_IP,
                     global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                     MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                invalidIPAddress = true;
            }
            return invalidIPAddress;
        }

        #region ControlEvents and Validators
        /// <summary>
        /// Fetches the instrument's configuration through the host and rebuilds the whole dialog
        /// from it. The button has CausesValidation false, so clicking it does not validate the
        /// focused field first.
        /// </summary>
        private void buttonRetrieveConfig_Click(object sender, EventArgs e)
        {
            if (IsIPAddressInvalid())
                return;

            // Build message to server
            string request, response;
            request = "RetrieveConfiguration#";
            // The request reads "RetrieveConfiguration#<ip>#9110". The call is synchronous, so the
            // button is disabled and the wait cursor shown until it returns.
            request += this.textBoxIPAddress.Text + "#9110";
            buttonRetrieveConfig.Enabled = false;
            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            m_SendReceive.SendReceive(request, out response);
            Cursor = oldCursor;
            buttonRetrieveConfig.Enabled = true;

            if (!String.IsNullOrEmpty(response))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(response);
                GC7890ConfigHelper.ConfigManager.DecodeDriverConfig(ref xmlDoc);

                // IP and Front/Back instruments are read from the current manager before
                // CreateNewConfig replaces its objects with the retrieved ones. They are written
                // back afterwards, so user-entered connection and instrument assignments survive
                // the retrieval.
                string subnetAddress = m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.IP;

                int frontInstrument = m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.FrontInstrument;

                int backInstrument = m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.BackInstrument;

                string possibleSignalSinkIPs;
                m_SendReceive.SendReceive("PossibleSignalSinkIPs", out possibleSignalSinkIPs);
                // Fill possible remote port IP Addresses
                XmlNode signalSinkIP = xmlDoc.SelectSingleNode(
                    "/Configuration/Driver/WorkingConfiguration/MainDeviceList/Device[@name='MainDevice']/Extended/Parameter[@name='SignalSinkIP']");
                // The chosen sink IP is written into the retrieved XML before the manager is
                // built, so the rebound combo shows it.
                FillPossibleSignalSinkIPs(possibleSignalSinkIPs, signalSinkIP, subnetAddress);


                // Create ConfigManager
                CreateNewConfig(xmlDoc.InnerXml);

                // Restore manually entered Values
                m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.IP = subnetAddress;
                m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.FrontInstrument = frontInstrument;
                m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.BackInstrument = backInstrument;

                // Bind all elements again
                this.SetupDataBinding();
            }
            else
            {
                // retrieve config failed due to timeout
                MessageBox.Show(String.Format(Properties.Resources.ERROR_CONFIG_FROM_GC,
                    this.textBoxDeviceName.Text),
                   Properties.Resources.ERROR_CAPTION,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void checkBoxVirtualMode_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateGeneralEnabledProperties();
        }

        private void Sampler_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateALSEnabledProperties();
        }

        /// <summary>
        /// Reconfigures only when the ALS name box is visible and non-empty and the index really
        /// changed. The index is recorded in every case, so the next event compares against it.
        /// </summary>
        private void BackInjectorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox thisInjectorType = sender as ComboBox;
            if (this.textBoxALSName.Visible && !String.IsNullOrEmpty(this.textBoxALSName.Text)
                && m_BackInjectorLastSelectedIndex  != thisInjectorType.SelectedIndex)
            {
                UpdateInjectorSamplerConfig(thisInjectorType,
                    this.checkBoxBackInjectorInstalled, this.textBoxBackInjectorName, "Back");
            }
            m_BackInjectorLastSelectedIndex = thisInjectorType.SelectedIndex;

        }

        /// <summary>
        /// Follows the same rules as the back handler, applied to the front group.
        /// </summary>
        private void FrontInjectorType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox thisInjectorType = sender as ComboBox;
            if (this.textBoxALSName.Visible && !String.IsNullOrEmpty(this.textBoxALSName.Text)
                && m_FrontInjectorLastSelectedIndex != thisInjectorType.SelectedIndex)
            {
                UpdateInjectorSamplerConfig(thisInjectorType,
                    this.checkBoxFrontInjectorInstalled, this.textBoxFrontInjectorName, "Front");
            }
            m_FrontInjectorLastSelectedIndex = thisInjectorType.SelectedIndex;
        }

        /// <summary>
        /// Shared by the device, ALS and injector name boxes; cancelling keeps focus in the box
        /// until the name passes.
        /// </summary>
        private void OnDeviceNameValidating(object sender, CancelEventArgs e)
        {
            e.Cancel = !GC7890ConfigXml.IsValidChromeleonDeviceName(sender);
        }

        
        /// <summary>
        /// Both inlet controls are refreshed, so either inlet tab shows pressures in the newly
        /// chosen unit.
        /// </summary>
        private void comboBoxPressureUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.frontInletControl.UpDatePressure();
            this.backInletControl.UpDatePressure();

        }

        /// <summary>
        /// Refreshes the pressure display and limits for the current unit; ReadValue then pulls the
        /// bound value again so the box shows it in that unit.
        /// </summary>
        private void tabPageFrontInlet_Enter(object sender, EventArgs e)
        {
            this.frontInletControl.UpDatePressure();
            this.frontInletControl.UpdatePressureControlLimits();
            this.frontInletControl.PressureBinding.ReadValue();
        }

        private void tabPageBackInlet_Enter(object sender, EventArgs e)
        {
            this.backInletControl.UpDatePressure();
            this.backInletControl.UpdatePressureControlLimits();
            this.backInletControl.PressureBinding.ReadValue();
        }

        /// <summary>
        /// Expects a combo whose DataSource is a string[] of "number unit" entries ordered from
        /// smallest to largest. Example: with entries "5 uL" to "100 uL" and text "250", a range
        /// message shows 5, 100 and "uL" and Select returns focus; e.Cancel stays false.
        /// </summary>
        private void OnInjectorSyringe_Validating(object sender, CancelEventArgs e)
        {
            ComboBox check = sender as ComboBox;
            string[] syringeSet = (string[])check.DataSource;
            double userDefSyringe;
            if (firstToDouble(check.Text, out userDefSyringe))
            {
                double minSyringe;
                firstToDouble(syringeSet[0], out minSyringe);
                double maxSyringe;
                firstToDouble(syringeSet[syringeSet.Length - 1], out maxSyringe);
                if (minSyringe > userDefSyringe || userDefSyringe > maxSyringe)
                {
                    string unit = syringeSet[0].Split(' ')[1];
                    MessageBox.Show(string.Format(Properties.Resources.ERROR_OUT_OF_RANGE, minSyringe, maxSyringe, unit),
                      global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                          MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    check.Select();
                }
            }
        }

        /// <summary>
        /// Opens help on the topic that belongs to the selected tab.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
        }

        private void GC7890ConfigGui_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
            // Marks the F1 request as served, so it is not passed on to parent controls.
            hlpevent.Handled = true;
        }

        private void textBoxIPAddress_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = IsIPAddressInvalid();
        }

        /// <summary>
        /// Closes the form only after the IP and signal sink checks pass. Setting DialogResult on a
        /// modal form closes it, and ShowConfigurationDialog then reads OK.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (IsIPAddressInvalid())
                return;
            // SinkIP must be filled
            if (string.IsNullOrEmpty(this.comboBoxSinkIP.Text))
            {
                MessageBox.Show(Properties.Resources.ERROR_EMPTY_SIGNAL_SINK_IP,
                    Properties.Resources.ERROR_CAPTION,
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Close dialog
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Column enabled states are recomputed on each entry, picking up edits made on other tabs.
        /// </summary>
        private void tabPageColumn_Enter(object sender, EventArgs e)
        {
            this.columnControl.UpdateEnabledProperties();
        }
        /// <summary>
        /// Accepts only text that IPAddress.TryParse understands and otherwise cancels the focus
        /// change.
        /// </summary>
        private void comboBoxSinkIP_Validating(object sender, CancelEventArgs e)
        {
            System.Net.IPAddress test;
            if (!System.Net.IPAddress.TryParse(this.comboBoxSinkIP.Text, out test))
            {
                MessageBox.Show(Properties.Resources.ERROR_NOT_A_IP,
                       global::GC7890Config.Properties.Resources.ERROR_CAPTION,
                       MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }

        }

        private void tabPageAuxPressure_Enter(object sender, EventArgs e)
        {
            this.auxPressureControl.UpdateFormat();
        }

        /// <summary>
        /// Shows the host's raw reply to "SerializeGCState"; the button is visible only in debug
        /// mode.
        /// </summary>
        private void buttonSerializeGC_Click(object sender, EventArgs e)
        {
            string retVal;
            this.m_SendReceive.SendReceive("SerializeGCState", out retVal);
            MessageBox.Show(retVal);
        }

        /// <summary>
        /// The grid is refreshed on each entry, so location changes made on other tabs appear.
        /// </summary>
        private void tabPageTimebase_Enter(object sender, EventArgs e)
        {
            this.timebaseControl.UpdateGridView();
        }

        /// <summary>
        /// Raised by both injector binding sources.
        /// </summary>
        private void CurrentItemChanged(object sender, EventArgs e)
        {
            UpdateInstrumentLocations();
        }

        #endregion
        #region Injector Settings

        /// <summary>
        /// Returns the first injector entry whose Location matches exactly, with letter case
        /// counting, or null when none does.
        /// </summary>
        private InjectorConfig FindOurInjectorConfig(string location)
        {
            InjectorConfig ourInjectorConfig = null;
            foreach (InjectorConfig injectorconfig in m_ConfigManager.GetInjectorConfig())
            {
                if (injectorconfig.ExtendedConfiguration.Location == location)
                {
                    ourInjectorConfig = injectorconfig;
                    break;
                }
            }
            return ourInjectorConfig;
          }

        private void UpdateInjectorSamplerConfig(ComboBox injectorType, CheckBox injectorInstalledCB,
            TextBox injectorNameTB, string location)
        {
            // UI values and current sides are captured first because ReconfigureDevice resets the
            // injector and sampler, as the restore block below shows.
            bool bInjectorInstalled = injectorInstalledCB.Checked;
            string sInjectorName = injectorNameTB.Text;
            string sSamplerName = this.textBoxALSName.Text;
            bool bTrayInstalled = checkBoxTrayInstalled.Checked;
            bool bBCRInstalled = checkBoxBCRInstalled.Checked;
            // The model is looked up by index in the original list. This matches the combo because
            // its data source is a copy of that list in the same order.
            string sNew_sampler_model = GC7890ConfigXml.SupportedInjectors[injectorType.SelectedIndex].Name;

            InjectorConfig InjectorConfig = FindOurInjectorConfig(location);
            SamplerConfig samplerConfig = m_ConfigManager.GetSamplerConfig();
            TimebaseLocation eInjectorTimebaseLocation = InjectorConfig.ExtendedConfiguration.InstalledOnInstrument;
            TimebaseLocation eSamplerTimebaseLocation = samplerConfig.ExtendedConfiguration.InstalledOnInstrument;
            bool bSamplerInstalled = samplerConfig.ExtendedConfiguration.Installed;

            // Injector needs to set firstor it wil lbe overwrite by the sampler
            this.m_ConfigManager.ReconfigureDevice(InjectorConfig, "Injector", sNew_sampler_model);

            // The sampler model follows the injector model. "G4513A" gives sampler "G4514A";
            // "G4567A" gives "G3430A", clears both tray models and sets the injector's fixed
            // model; anything else gives "G3430A".
            switch (sNew_sampler_model)
            {
                case "G4513A": // autoinjector
                    this.m_ConfigManager.ReconfigureDevice(samplerConfig, "Sampler", "G4514A");
                    break;
                case "G4567A":
                    this.m_ConfigManager.ReconfigureDevice(samplerConfig, "Sampler", "G3430A");
                    samplerConfig.TrayConfiguration.ExtendedConfiguration.Model = "";
                    samplerConfig.TrayConfiguration.FixedConfiguration.Model = "";
                    InjectorConfig.FixedConfiguration.Model = sNew_sampler_model;
                    break;
                default: //manual injector
                    this.m_ConfigManager.ReconfigureDevice(samplerConfig, "Sampler", "G3430A");
                    break;
            }

            // Set properties again we lost during reconfiguration
            //Injector setup
            InjectorConfig.ExtendedConfiguration.Location = location;
            InjectorConfig.ExtendedConfiguration.Installed = bInjectorInstalled;
            InjectorConfig.ExtendedConfiguration.Model = sNew_sampler_model;
            InjectorConfig.ExtendedConfiguration.DeviceName = sInjectorName;
            InjectorConfig.ExtendedConfiguration.InstalledOnInstrument = eInjectorTimebaseLocation;
            //Sampler setup
            samplerConfig.ExtendedConfiguration.DeviceName = sSamplerName;
            // Sampler Installed is restored from the captured value, not recomputed;
            // UpdateConfigDependencies recomputes it when the dialog closes with OK.
            samplerConfig.ExtendedConfiguration.Installed = bSamplerInstalled;
            samplerConfig.ControllerConfiguration.ExtendedConfiguration.Installed = bSamplerInstalled;
            samplerConfig.TrayConfiguration.ExtendedConfiguration.InstallRequest = bTrayInstalled;
            samplerConfig.TrayConfiguration.ExtendedConfiguration.BCRInstalled = bBCRInstalled;

            samplerConfig.ExtendedConfiguration.InstalledOnInstrument = eSamplerTimebaseLocation;
            samplerConfig.ControllerConfiguration.ExtendedConfiguration.InstalledOnInstrument = eSamplerTimebaseLocation;
            samplerConfig.TrayConfiguration.ExtendedConfiguration.InstalledOnInstrument = eSamplerTimebaseLocation;
        }

        #endregion
    }
}
