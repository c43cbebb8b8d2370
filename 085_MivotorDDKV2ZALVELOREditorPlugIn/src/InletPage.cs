/*
 * Builds the editor page for one GC inlet device. The constructor reads the inlet's child symbols
 * and creates either a single temperature control or a GradientPage for ramped inlet types. It
 * adds split and purge controls when a SplitCtrlMode child exists, and caches the gas and inlet
 * type texts. Initialize must run after construction: it hooks PageEnterEvent and sets page
 * visibility from the m_MakePageInvisible flag that CreateControls computed. Page entry, the
 * use-inlet checkbox and the IGcPage setters all go through ActivateDeactivatePage, which enables
 * or hides panels, fills the info labels and passes the state on to the gradient page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using System.Diagnostics.CodeAnalysis;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents;
using Mivotor.DDK.V2.ZALVELOR.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
    public class InletPage : UserControl, IInitPage, IInletPage, IGcPage
    {
        #region Private Fields
        /// <summary>
        /// Assigned only in Initialize. ActivateDeactivatePage dereferences it, so setting
        /// PageEnabled or ShowPageInWizard before Initialize throws a NullReferenceException.
        /// </summary>
        private IEditorComponent m_EditorComponent;
        private IPage m_Page;
        private readonly IDevice m_Inlet;
        private const double DiffInletOvenTemp = 3.0;
        /// <summary>
        /// Both descriptions stay null when the property is missing, has no value or is out of
        /// range of its lookup array; they are copied into the labels only on activation.
        /// </summary>
        private string m_GasTypeDescription;
        private string m_InletTypeDescription;
        private GradientPage m_GradientPage;
        private readonly IStruct m_GradientStruct;
        private readonly ZALVELORInletType m_InletType;
        /// <summary>
        /// Fixed at construction by whether the inlet has a SplitCtrlMode child; it decides whether
        /// split and purge controls exist at all.
        /// </summary>
        private readonly bool m_HasSplitCtrl;
        private readonly IEditorPlugIn m_PlugIn;
        private readonly ZALVELORPlugIn m_ZalvelorPlugIn;
        /// <summary>
        /// True while PageEnterEvent drives ActivateDeactivatePage, so the checkbox handler ignores
        /// the CheckedChanged raised by setting checkBoUseInlet.Checked.
        /// </summary>
        private bool m_InternalEvent;
        /// <summary>
        /// Computed by CreateControls and read later by Initialize and ShowPageInWizard to hide a
        /// page that has no controls.
        /// </summary>
        private bool m_MakePageInvisible;
        #endregion Private Fields

        #region Designer Fields
        private System.ComponentModel.IContainer components;
        private Label laSelectedInjector;
        private Label laGasType;
        private CheckBox checkBoUseInlet;
        private FlowLayoutPanel masterInletSplitFlowPanel;
        private FlowLayoutPanel masterInletTemperaturePanel;
        private FlowLayoutPanel flowLayoutPanel;
        private Label laActiveInjector;
        private Label laGas;
        private FlowLayoutPanel m_FlowLayoutDeviceInfos;
        private SeparatorLine m_sepLineSplitFlowSettings;
        private Label laInletType;
        private Label laActiveInletType;
        #endregion Designer Fields

        #region Properties
        /// <summary>
        /// GC Symbol Names
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "The array will be used outside of this context.")]
        [SuppressMessage("Microsoft.Security", "CA1823:AvoidUnusedPrivateFields")]
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Used outside of this context.")]
        internal static string[] CGasTypes = { "Helium", "Nitrogen", "Hydrogen", "Argon", "Air" };

        /// <summary>
        /// Like CGasTypes, this array is indexed by the device's numeric property value, and each
        /// entry doubles as the InletLabels resource key for the displayed text.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "The array will be used outside of this context.")]
        [SuppressMessage("Microsoft.Security", "CA1823:AvoidUnusedPrivateFields")]
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Used outside of this context.")]
        internal static string[] CInlTypes = { "None", "PKD", "CAP", "GSV", "PSSI", "PSSO", "POCI", "POCO", "Unknown" };

        /// <summary>
        /// Child symbol paths on the inlet device; several of them also serve as resource keys for
        /// control labels.
        /// </summary>
        internal static class InletProperties
        {
            public const string TempCtrl = "TempCtrl";
            public const string Temperature = "Temperature.Nominal";
            public const string SplitCtrlMode = "SplitCtrlMode";
            public const string SplitFlow = "SplitFlow";
            public const string SplitRatio = "SplitRatioNominal";
            public const string PurgeMode = "PurgeMode";
            public const string PurgeFlow = "PurgeFlow";
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Builds only the designer controls. m_Inlet stays null and CreateControls does not run,
        /// so DeviceName returns an empty string.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal InletPage()
        {
            InitializeComponent();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Template design.")]
        internal InletPage(IDevice inlet, ZALVELORInletType type, ZALVELORPlugIn plugIn, IEditorPlugIn editorPlugIn)
        {
            // Must run before CreateControls, which adds controls into the panels created here.
            InitializeComponent();
            m_Inlet = inlet;
            m_ZalvelorPlugIn = plugIn;
            m_PlugIn = editorPlugIn;
            m_InletType = type;
            // The presence of SplitCtrlMode alone decides split support; no other split symbol is
            // checked.
            m_HasSplitCtrl = inlet.Child("SplitCtrlMode") != null;
            m_GradientStruct = GcPageHelper.GetGradientStruct(inlet);
            // Runs last because it reads m_InletType (through HasTemperatureGradient),
            // m_GradientStruct and m_HasSplitCtrl.
            CreateControls();
        }
        #endregion Constructors

        #region IGC Properties
        /// <summary>
        /// Has split flow or pressure control?
        /// </summary>
        internal bool HasSplitFlowCtrl
        {
            get { return m_HasSplitCtrl; }
        }

        /// <summary>
        /// Has temperature gradient?
        /// </summary>
        internal bool HasTemperatureGradient
        {
            get
            {
                // Only these inlet types use a single temperature setting; every other type,
                // including ones added later to ZALVELORInletType, is treated as having a temperature
                // ramp.
                return !((m_InletType == ZALVELORInletType.CAP) ||
                (m_InletType == ZALVELORInletType.GSV) ||
                (m_InletType == ZALVELORInletType.INVALID) ||
                (m_InletType == ZALVELORInletType.PKD));
            }
        }
        #endregion IGC Properties

        #region Events
        private void PageEnterEvent(object sender, PageEnterArgs e)
        {
            // In read-only mode the checkbox is hidden and the panels keep their current state.
            if (m_EditorComponent.EditMethod.Mode == EditMode.ReadOnly)
            {
                checkBoUseInlet.Visible = false;
                return;
            }
            // The page counts as used when the edited method already contains symbol steps for
            // this inlet.
            m_InternalEvent = true;
            ActivateDeactivatePage(AdvancedControlsHelper.CheckMethodForSymbolStepsOfDevice(m_Inlet, m_Page.Component.EditMethod));
            m_InternalEvent = false;
        }

        private void checkBoUseInlet_CheckedChanged(object sender, EventArgs e)
        {
            // Only user clicks change the page state here; programmatic changes made during page
            // entry are filtered out.
            if (!m_InternalEvent)
            {
                ActivateDeactivatePage(checkBoUseInlet.CheckState == CheckState.Checked);
            }
        }
        #endregion Events

        #region IInitPage
        /// <summary> 
        /// This method is called when the page opens.
        /// It should be used to initialize all required class members and references.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Mivotor.Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.PageEnterArgs")]
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Set the help topic id in the page properties.
            //
            var helpPage = page as IPageHelpSupport;
            // Pages without help support simply get no topic id.
            if(helpPage != null)
            {
                helpPage.TopicId = HelpTopicId.InletsZalvelor;
            }

            m_Page = page;
            m_EditorComponent = page.Component;
            m_EditorComponent.PageEnterEvent += PageEnterEvent;
            // An empty page stays visible only when the method is writable; for example, an empty
            // page in a read-only method is disabled and hidden.
            m_Page.Enabled = !m_MakePageInvisible || editMethod.Mode == EditMode.WriteAllowed;
            m_Page.Visible = m_Page.Enabled;
        }
        #endregion IInitPage

        #region Private Methods
        // Creates the inlet controls
        //
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters")]
        private void CreateControls()
        {
            // Reset so the emptiness check at the end starts from a known state.
            m_MakePageInvisible = false;
            var layoutManager = new AdvancedControlsLayoutManager();

            // Temperature
            //
            if (!HasTemperatureGradient)
            {
                // The factory result is null-checked, so the temperature panel may stay empty.
                var temperatureCtrl = AdvancedControlFactory.CreateControlledPropertyWithHeadlineControl(
                    m_Inlet,
                    InletProperties.TempCtrl,
                    InletProperties.Temperature,
                    GetResourceString(InletProperties.TempCtrl),
                    InletLabels.TemperatureNominal,
                    InletLabels.Headline_Temperature);
                if (temperatureCtrl != null)
                {
                    masterInletTemperaturePanel.Controls.Add(temperatureCtrl);
                }
            }
            // Temperature gradient
            //
            else
            {
                // Ramped inlet types without a gradient struct get no temperature UI at all.
                if (m_GradientStruct != null)
                {
                    GcRampDescription desc;
                    // Without a numeric FollowOven child the default ramp description is used.
                    // Otherwise a custom description is built that also offers a track-oven mode.
                    if (!(m_Inlet.Child("FollowOven") is INumericProperty))
                    {
                        desc = GcRampDescription.CreateDefaultTemperatureRampDescription(m_Inlet);
                    }
                    else
                    {
                        desc = new GcRampDescription(m_Inlet, "Temperature", "TempCtrl", "Temperature.Nominal", "FollowOven");
                        desc.AddSupportedRampMode(RampTypes.ConstantTemp, Resources.Text_ConstantTemperature, 0);
                        desc.AddSupportedRampMode(RampTypes.RampedTemp, Resources.Text_RampedTemperature, 0);
                        desc.AddSupportedRampMode(RampTypes.TrackOven, Resources.Text_TrackOven, 1, 0);
                        desc.AddSupportedRampMode(RampTypes.UseCurrentSettings, Resources.Text_UseCurrentSettigns);
                        desc.AddSupportedRampMode(RampTypes.Disabled, Resources.Text_Disabled);
                    }

                    // The gradient page is not added to this control's panels; callers reach it
                    // through the GradientPage property.
                    m_GradientPage = new GradientPage(m_Inlet, desc, false);
                }
            }

            // Gas type
            //
            var gasType = m_Inlet.Child("GasType") as INumericProperty;
            if (gasType != null)
            {
                if (gasType.Value != null)
                {
                    // Example: a value of 2 selects "Hydrogen", whose resource text becomes the
                    // description; a value of 5 or −1 fails the range check and leaves the
                    // description null.
                    var gas = Convert.ToInt32(gasType.Value.Value);
                    if (gas >= 0 && gas < CGasTypes.Length)
                    {
                        m_GasTypeDescription = GetResourceString(CGasTypes[gas]);
                    }
                }
            }

            // Inlet type
            //
            var inletType = m_Inlet.Child("InletType") as INumericProperty;
            if (inletType != null)
            {
                if (inletType.Value != null)
                {
                    var typ = Convert.ToInt32(inletType.Value.Value);
                    if (typ >= 0 && typ < CInlTypes.Length)
                    {
                        // Example: a value of 8 maps to "Unknown"; 9 or above leaves
                        // m_InletTypeDescription null.
                        m_InletTypeDescription = GetResourceString(CInlTypes[typ]);
                    }
                }
            }

            // Split flow settings
            // 
            if (HasSplitFlowCtrl)
            {

                // Create controls
                //
                var splitFlow = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Inlet, InletProperties.SplitFlow,
                    GetResourceString(InletProperties.SplitFlow));
                // The control binds to the "SplitRatio.Nominal" path, while its label uses the
                // InletProperties.SplitRatio key.
                var splitRatio = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Inlet, "SplitRatio.Nominal",
                    GetResourceString(InletProperties.SplitRatio));
                var purgeFlow = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Inlet, InletProperties.PurgeFlow,
                    GetResourceString(InletProperties.PurgeFlow));

                var splitMode =
                    AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Inlet, InletProperties.SplitCtrlMode,
                        GetResourceString(InletProperties.SplitCtrlMode));
                // The numeric value behind the "Flow" legal value; the split flow field is enabled
                // only while the mode selector holds exactly that value.
                var modeFlow = AdvancedControlsHelper.GetNumericValueFormLegalValue("Flow", m_Inlet, InletProperties.SplitCtrlMode);
                splitMode.AddEnableCondition(
                    item => (item == modeFlow),
                    new List<Control> { splitFlow });

                // Likewise, the ratio field is enabled only in the "Ratio" mode.
                var modeRatio = AdvancedControlsHelper.GetNumericValueFormLegalValue("Ratio", m_Inlet, InletProperties.SplitCtrlMode);
                splitMode.AddEnableCondition(
                    item => (item == modeRatio),
                    new List<Control> { splitRatio });

                var purgeMode =
                    AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Inlet, InletProperties.PurgeMode,
                                                                            GetResourceString(InletProperties.PurgeMode));
                // Purge flow is editable only when the purge mode equals the "Fixed" legal value.
                var modeFixed = AdvancedControlsHelper.GetNumericValueFormLegalValue("Fixed",
                                                                                     m_Inlet, InletProperties.PurgeMode);
                 purgeMode.AddEnableCondition(
                    item => (item == modeFixed),
                    new List<Control> { purgeFlow });

                // Add controls
                //
                masterInletSplitFlowPanel.Controls.Add(splitMode);
                // The order of these adds is the display order within the flow panel.
                masterInletSplitFlowPanel.Controls.Add(splitFlow);
                masterInletSplitFlowPanel.Controls.Add(splitRatio);
                masterInletSplitFlowPanel.Controls.Add(purgeMode);
                masterInletSplitFlowPanel.Controls.Add(purgeFlow);
                // Alignment runs after every control is added, so it sees all the labels.
                layoutManager.AlignControlsAccordingToLabels(masterInletSplitFlowPanel);
            }

            //Generate TabOrder
            GenerateNewTabOrder();

            // Make it invisible, if it is empty
            //
            if ((masterInletSplitFlowPanel.Controls.Count <= 1) &&
                (masterInletTemperaturePanel.Controls.Count == 0))
            {
                // The split panel always holds the separator line from InitializeComponent, so a
                // count of one means no split controls. Example: a ramped inlet without
                // SplitCtrlMode has an empty temperature panel and only the separator, so it is
                // marked invisible.
                m_MakePageInvisible = true;
            }
        }

        internal GradientPage GradientPage
        {
            get
            {
                return m_GradientPage;
            }
        }

        /// <summary> 
        /// Generates a new tab order.
        /// </summary>
        private void GenerateNewTabOrder()
        {
            // Indexes run 0..n-1 in the order the controls were added; only the temperature
            // panel's children are renumbered.
            for (int i = 0; i < masterInletTemperaturePanel.Controls.Count; i++)
            {
                masterInletTemperaturePanel.Controls[i].TabIndex = i;
            }
        }

        /// <summary>
        /// Page activated or deactivated
        /// </summary>
        private void ActivateDeactivatePage(bool state)
        {
            // Ramped inlet types keep the temperature panel hidden even when active, because their
            // temperature is edited in the gradient page.
            masterInletTemperaturePanel.Enabled = state & !HasTemperatureGradient;
            masterInletSplitFlowPanel.Enabled = state & HasSplitFlowCtrl;
            masterInletTemperaturePanel.Visible = state & !HasTemperatureGradient;
            masterInletSplitFlowPanel.Visible = state & HasSplitFlowCtrl;
            // Enables or disables the whole editor component, not just this page's panels.
            m_EditorComponent.Enabled = state;
            // CheckBox raises CheckedChanged only on a real change. When reached from PageEnabled
            // or ShowPageInWizard, the handler runs once more with the same state and then stops,
            // because the value no longer changes.
            checkBoUseInlet.Checked = state;
            // Update the picture.
            if (!state)
            {
                laActiveInjector.Text = String.Empty;
                laGas.Text = String.Empty;
                laActiveInletType.Text = String.Empty;
            }
            else
            {
                // With no selected injector, the label keeps whatever text it had before.
                var injectors = m_PlugIn.System.InjectorSubsystem.InjectorDevices;
                if (injectors != null && injectors.Count > 0 && injectors.SelectedInjector != null)
                {
                    laActiveInjector.Text = injectors.SelectedInjector.Symbol.Name;
                }

                laGas.Text = m_GasTypeDescription;
                laActiveInletType.Text = m_InletTypeDescription;
            }

            if (m_GradientPage != null)
            {
                m_GradientPage.PageEnabled = state;
            }
        }

        private string GetResourceString(string itemName)
        {
            // ResourceManager.GetString returns null for a missing key, and that null flows into
            // labels and descriptions.
            return InletLabels.ResourceManager.GetString(itemName);
        }
        #endregion Private Methods

        #region Implementation of IGCPage
        /// <summary>
        /// Name of the device
        /// </summary>
        public string DeviceName
        {
            get
            {
                if (m_Inlet == null)
                {
                    return String.Empty;
                }
                return m_Inlet.Name;
            }
        }

        /// <summary>
        /// GC side of the device.
        /// </summary>
        public int? GcSide
        {
            get
            {
                // The side value comes entirely from the helper and may be null.
                return GcPageHelper.GetGcSideAttributeValue(m_Inlet);
            }
        }

        /// <summary>
        /// Adjust the view according to the GC mode.
        /// </summary>
        public bool ShowPageInWizard
        {
            set
            {
                // Panels are updated first; the page itself is shown only when value is true and
                // CreateControls found something to display.
                ActivateDeactivatePage(value);
                if (m_Page != null)
                {
                    // For example, with value true but m_MakePageInvisible set, the page ends up
                    // disabled and hidden even though its panels were activated.
                    m_Page.Enabled = value & !m_MakePageInvisible;
                    m_Page.Visible = m_Page.Enabled;
                }
            }
        }

        /// <summary>
        /// Inlet Device
        /// </summary>
        public IDevice Device { get { return m_Inlet;} }

        /// <summary>
        /// GC Inlet. Enable / Disable this entity.
        /// </summary>
        public bool PageEnabled
        {
            // Unlike ShowPageInWizard, this leaves the page's own Enabled and Visible unchanged.
            set { ActivateDeactivatePage(value); }
        }
        #endregion

        #region Not Supported by ZALVELOR

        public IList<IGcPage> ConnectedColumns
        {
            get
            {
                // Returns null rather than an empty list, so callers must check for null.
                return null;
            }
        }

        public void AddConnectedColumn(Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents.IGcPage connectedColumn)
        {
            // Connecting columns is rejected for this inlet page.
            throw new NotSupportedException();
        }

        public bool IsEpcInstalled
        {
            // Reading this property always throws, so callers must not query it for this page.
            get { throw new NotSupportedException(); }
        }        
     
        #endregion

        public bool HasGradientSupport
        {
            get
            {
                // Depends only on the gradient struct, not on the inlet type. A single-temperature
                // inlet can therefore report true while GradientPage stays null.
                return m_GradientStruct != null;
            }
        }

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The separator added to masterInletSplitFlowPanel here is the reason CreateControls
        /// treats a count of one as empty.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(InletPage));
            laSelectedInjector = new Label();
            laGasType = new Label();
            checkBoUseInlet = new CheckBox();
            masterInletSplitFlowPanel = new FlowLayoutPanel();
            m_sepLineSplitFlowSettings = new SeparatorLine();
            masterInletTemperaturePanel = new FlowLayoutPanel();
            flowLayoutPanel = new FlowLayoutPanel();
            laActiveInjector = new Label();
            laGas = new Label();
            m_FlowLayoutDeviceInfos = new FlowLayoutPanel();
            laInletType = new Label();
            laActiveInletType = new Label();
            masterInletSplitFlowPanel.SuspendLayout();
            flowLayoutPanel.SuspendLayout();
            m_FlowLayoutDeviceInfos.SuspendLayout();
            SuspendLayout();
            // 
            // laSelectedInjector
            // 
            resources.ApplyResources(laSelectedInjector, "laSelectedInjector");
            laSelectedInjector.Name = "laSelectedInjector";
            // 
            // laGasType
            // 
            resources.ApplyResources(laGasType, "laGasType");
            laGasType.Name = "laGasType";
            // 
            // checkBoUseInlet
            // 
            resources.ApplyResources(checkBoUseInlet, "checkBoUseInlet");
            checkBoUseInlet.Name = "checkBoUseInlet";
            checkBoUseInlet.UseVisualStyleBackColor = true;
            checkBoUseInlet.CheckedChanged += checkBoUseInlet_CheckedChanged;
            // 
            // masterInletSplitFlowPanel
            // 
            resources.ApplyResources(masterInletSplitFlowPanel, "masterInletSplitFlowPanel");
            masterInletSplitFlowPanel.Controls.Add(m_sepLineSplitFlowSettings);
            masterInletSplitFlowPanel.MinimumSize = new System.Drawing.Size(50, 50);
            masterInletSplitFlowPanel.Name = "masterInletSplitFlowPanel";
            // 
            // m_sepLineSplitFlowSettings
            // 
            m_sepLineSplitFlowSettings.BackColor = System.Drawing.Color.Transparent;
            m_sepLineSplitFlowSettings.ForeColor = System.Drawing.SystemColors.Desktop;
            m_sepLineSplitFlowSettings.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(m_sepLineSplitFlowSettings, "m_sepLineSplitFlowSettings");
            m_sepLineSplitFlowSettings.Name = "m_sepLineSplitFlowSettings";
            m_sepLineSplitFlowSettings.TabStop = false;
            // 
            // masterInletTemperaturePanel
            // 
            resources.ApplyResources(masterInletTemperaturePanel, "masterInletTemperaturePanel");
            masterInletTemperaturePanel.MinimumSize = new System.Drawing.Size(50, 50);
            masterInletTemperaturePanel.Name = "masterInletTemperaturePanel";
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(flowLayoutPanel, "flowLayoutPanel");
            flowLayoutPanel.Controls.Add(masterInletTemperaturePanel);
            flowLayoutPanel.Controls.Add(masterInletSplitFlowPanel);
            flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // laActiveInjector
            // 
            resources.ApplyResources(laActiveInjector, "laActiveInjector");
            laActiveInjector.Name = "laActiveInjector";
            // 
            // laGas
            // 
            resources.ApplyResources(laGas, "laGas");
            laGas.Name = "laGas";
            // 
            // m_FlowLayoutDeviceInfos
            // 
            m_FlowLayoutDeviceInfos.BackColor = System.Drawing.SystemColors.ControlLight;
            m_FlowLayoutDeviceInfos.Controls.Add(laSelectedInjector);
            m_FlowLayoutDeviceInfos.Controls.Add(laActiveInjector);
            m_FlowLayoutDeviceInfos.Controls.Add(laInletType);
            m_FlowLayoutDeviceInfos.Controls.Add(laActiveInletType);
            m_FlowLayoutDeviceInfos.Controls.Add(laGasType);
            m_FlowLayoutDeviceInfos.Controls.Add(laGas);
            resources.ApplyResources(m_FlowLayoutDeviceInfos, "m_FlowLayoutDeviceInfos");
            m_FlowLayoutDeviceInfos.Name = "m_FlowLayoutDeviceInfos";
            // 
            // laInletType
            // 
            resources.ApplyResources(laInletType, "laInletType");
            laInletType.Name = "laInletType";
            // 
            // laActiveInletType
            // 
            resources.ApplyResources(laActiveInletType, "laActiveInletType");
            laActiveInletType.Name = "laActiveInletType";
            // 
            // InletPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_FlowLayoutDeviceInfos);
            Controls.Add(flowLayoutPanel);
            Controls.Add(checkBoUseInlet);
            Name = "InletPage";
            masterInletSplitFlowPanel.ResumeLayout(false);
            flowLayoutPanel.ResumeLayout(false);
            flowLayoutPanel.PerformLayout();
            m_FlowLayoutDeviceInfos.ResumeLayout(false);
            m_FlowLayoutDeviceInfos.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Designer
    }
}
