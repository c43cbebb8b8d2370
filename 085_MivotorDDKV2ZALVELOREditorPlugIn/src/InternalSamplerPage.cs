/*
 * A settings page for an injector device's method properties, built as a Windows Forms user
 * control. The constructor lays out two flow panels, builds wash and injection property controls
 * from definition lists bound to the device, and hooks the inlet-position selector. Initialize
 * must be called next: it stores the hosting page and subscribes to injector selection changes.
 * After that, the selection handler and the interface setters switch the page on or off. Inlet
 * changes made in maintenance mode are passed to the plug-in as a column side.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.ZALVELOR.EditorPlugIn.Properties;
using ControlType = Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls.ControlType;

using IDeviceModel = Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IDeviceModel;

#endregion

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
    public class InternalSamplerPage : UserControl, IInitPage, IGcPage
    {
        /// <summary>
        /// Device the generated controls read and write. It is fixed at construction and may be
        /// null, which DeviceName and the selection handler check for.
        /// </summary>
        private readonly IDevice m_Injector;
        
        //Wrapper containing device requests
        private BasicInjectorComponent m_BasicInjectorComponent;

        /// <summary>
        /// Assigned only in Initialize. Every member that touches it needs Initialize to have run
        /// first.
        /// </summary>
        private IPage m_Page;
        private readonly ZALVELORPlugIn m_PlugIn;
        /// <summary>
        /// Each entry pairs a device property name with a label and a control kind. The name is
        /// also the key that FindControlWithName uses later, as "InletPosition" is.
        /// </summary>
        private readonly List<AdvancedPropertyControlDefinition> m_WashPropertiesDef;
        private readonly List<AdvancedPropertyControlDefinition> m_InjectParamsDef;

        private IContainer components;
        private FlowLayoutPanel m_WashLayout;
        private FlowLayoutPanel m_injectParamLayout;
        private SeparatorLine m_sepLineWashSettings;
        private SeparatorLine m_sepLineInjectorSettings;
        
        public InternalSamplerPage(IDevice injector, ZALVELORPlugIn gcPlugin)
        {
            // Runs first so that both flow panels exist before CreateControls adds controls to
            // them.
            InitializeComponent();

            m_WashPropertiesDef = new List<AdvancedPropertyControlDefinition>
                {
                    new AdvancedPropertyControlDefinition("RinseBeforeReady",                   InjectorLabels.RinseBeforeReady,    ControlType.LegalValues),
                    new AdvancedPropertyControlDefinition("Prewash",                            InjectorLabels.Prewash,             ControlType.Numeric),
                    new AdvancedPropertyControlDefinition("SampleWash",                         InjectorLabels.SampleWash,          ControlType.Numeric),
                    new AdvancedPropertyControlDefinition("PostWash",                           InjectorLabels.PostWash,            ControlType.Numeric),
                    new AdvancedPropertyControlDefinition("WashProgram",                        InjectorLabels.WashProgram,         ControlType.LegalValues)
                };

            m_InjectParamsDef = new List<AdvancedPropertyControlDefinition>
                {
                    new AdvancedPropertyControlDefinition("FillStrokes",                        InjectorLabels.FillStrokes,        ControlType.Numeric),
                    new AdvancedPropertyControlDefinition("Visc_Delay",                         InjectorLabels.Visc_Delay,         ControlType.Numeric),
                    new AdvancedPropertyControlDefinition("SyringeSpeed",                       InjectorLabels.SyringeSpeed,       ControlType.LegalValues),
                    new AdvancedPropertyControlDefinition("InletPosition",                      InjectorLabels.InletPosition,      ControlType.LegalValues)
                };

            m_Injector = injector;

            m_PlugIn = gcPlugin;

            // Runs last because it reads m_Injector and both definition lists.
            CreateControls();
        }
        
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            
            //Instanciate wrapper class for the injector and add page's device model
            m_BasicInjectorComponent = new BasicInjectorComponent(m_Page.DeviceModel as IDeviceModel, m_Injector) { AutoEnableDeviceComponentOnSelectionChange = false };

            //Add delegate of OnApplyInjectorSelection:
            // - Will be called by IAS when clicking Apply, Ok buttons or when a new injector is selected
            m_BasicInjectorComponent.InjectorDevice.OnApplyDeviceSelection += OnApplyInjectorSelection;


            // Help integration -- DO NOT REMOVE!
            (page as IPageHelpSupport).TopicId = (HelpTopicId)17700100;
        }

        /// <summary>
        /// Sets the same flag on both the page's component and the page itself.
        /// </summary>
        private void ActivateDeactivatePage(bool state)
        {
            m_Page.Component.Enabled = state;
            m_Page.Enabled = state;
        }

        private void CreateControls()
        {
            var layoutManager = new AdvancedControlsLayoutManager();

            //Wash Settings
            List<Control> washPropertiesControls = AdvancedControlFactory.TryCreate(m_WashPropertiesDef, m_Injector);

            // A null result adds nothing and leaves only the separator line in the panel. The
            // alignment below still runs.
            if (washPropertiesControls != null)
            {
                m_WashLayout.Controls.AddRange(washPropertiesControls.ToArray());
            }
            layoutManager.AlignControlsAccordingToLabels(m_WashLayout);

            //Injector Settings
            List<Control> injectParamClients = AdvancedControlFactory.TryCreate(m_InjectParamsDef, m_Injector);
            if (injectParamClients != null)
            {
                m_injectParamLayout.Controls.AddRange(injectParamClients.ToArray());
            }

            layoutManager.AlignControlsAccordingToLabels(m_injectParamLayout);

            //Get InletPosition Control
            var inletPositionCtrl = AdvancedControlsHelper.FindControlWithName<LegalValuesPropertyControl>("InletPosition", m_injectParamLayout);
            // No handler is attached if no inlet control was created, so inlet changes then never
            // reach the plug-in.
            if (inletPositionCtrl != null)
            {
                inletPositionCtrl.AttachToSelectedValueChanged(OnInletPositionChanged);
            }
        }
        
        private bool IsInjectorSelected
        {
            get
            {
                // Returns false until Initialize has created the component.
                return m_BasicInjectorComponent != null && m_BasicInjectorComponent.InjectorDevice.Selected;
            }
        }

        private void OnInletPositionChanged(object sender, EventArgs e)
        {
            var ctrlLegalValue = sender as System.Windows.Forms.ComboBox;
            // Only ComboBox senders count, and only in maintenance mode. In other modes the inlet
            // choice stays a plain property edit.
            if (ctrlLegalValue != null &&
                m_Page.Component.EditMethod.Mode == EditMode.Maintenance)
            {
                //Retrieve the literal value behind the selected item
                int index = ctrlLegalValue.SelectedIndex;

                // Index 0 maps to Left and any other index maps to Right, including -1 when
                // nothing is selected. For example, a SelectedIndex of 1 yields Right.
                m_PlugIn.NewInletSelectedInInternalSampler(index == 0 ? 
                    ZALVELORPlugIn.UsedColumnSide.Left : ZALVELORPlugIn.UsedColumnSide.Right);
            }
        }

        /// <summary>
        /// Chooses how far the page is toggled. If the script is updated and a device exists, both
        /// the page and its component follow the selection. If the method is unmodified, only the
        /// page's Enabled flag follows and the component is left alone. In every other case both
        /// follow.
        /// </summary>
        private void OnApplyInjectorSelection(object sender, DeviceSelectionChangeArgs e)
        {
            bool injSelected = IsInjectorSelected;

            //change page state only when in configuration editing mode
            //and when controllers have been selected and added to the system
            if (e.UpdateScript && m_Injector != null)
            {
                ActivateDeactivatePage(injSelected);
            }
            else
            {
                //if no method has been edited do nothing 
                if (!m_Page.Component.EditMethod.Modified)
                {
                    m_Page.Enabled = injSelected;
                    return;
                }

                //reenable page only if component was enabled
                //PLEASE NOTE: do not use BasicInjectorComponent class member here, as
                //this class will automatically enable the component even in method mode. 
                ActivateDeactivatePage(injSelected);
            }
        }

        #region IGcPage implementation

        public string DeviceName
        {
            get
            {
                // Falls back to an empty string when no device was passed in.
                return m_Injector == null ? string.Empty : m_Injector.Name;
            }
        }

        public int? GcSide
        {
            // The value comes entirely from the device's attributes, and null is a possible
            // result.
            get {return GcPageHelper.GetGcSideAttributeValue(m_Injector);}
        }

        public bool ShowPageInWizard
        {
            set {
                // Enables or disables the page and its component before the page's own visibility
                // is set below.
                ActivateDeactivatePage(value);
                var page = m_Page;
                if (page != null)
                {
                    page.Enabled = value;
                    // Hiding goes together with disabling, so a page left out of the wizard is
                    // neither shown nor usable.
                    page.Visible = value;
                }}
        }

        public IDevice Device
        {
            get { return m_Injector; }
        }

        #endregion

        #region IInitPage implementation


        public bool PageEnabled
        {
            // Write-only: it toggles both the page and its component, and needs Initialize to have
            // run first.
            set { ActivateDeactivatePage(value); }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container. Child controls are released by the
            // base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the panels and separators are created, and resumed at the end.
        /// Sizes and positions come from the resource file. Each separator is added to its panel
        /// before CreateControls appends the property controls, so it stays the first child.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InternalSamplerPage));
            m_WashLayout = new FlowLayoutPanel();
            m_sepLineWashSettings = new SeparatorLine();
            m_injectParamLayout = new FlowLayoutPanel();
            m_sepLineInjectorSettings = new SeparatorLine();
            m_WashLayout.SuspendLayout();
            m_injectParamLayout.SuspendLayout();
            SuspendLayout();
            // 
            // m_WashLayout
            // 
            resources.ApplyResources(m_WashLayout, "m_WashLayout");
            m_WashLayout.Controls.Add(m_sepLineWashSettings);
            m_WashLayout.Name = "m_WashLayout";
            // 
            // m_sepLineWashSettings
            // 
            m_sepLineWashSettings.BackColor = Color.Transparent;
            m_sepLineWashSettings.ForeColor = SystemColors.Desktop;
            m_sepLineWashSettings.LineColor = Color.LightGray;
            resources.ApplyResources(m_sepLineWashSettings, "m_sepLineWashSettings");
            m_sepLineWashSettings.Name = "m_sepLineWashSettings";
            m_sepLineWashSettings.TabStop = false;
            // 
            // m_injectParamLayout
            // 
            resources.ApplyResources(m_injectParamLayout, "m_injectParamLayout");
            m_injectParamLayout.Controls.Add(m_sepLineInjectorSettings);
            m_injectParamLayout.Name = "m_injectParamLayout";
            // 
            // m_sepLineInjectorSettings
            // 
            m_sepLineInjectorSettings.BackColor = Color.Transparent;
            m_sepLineInjectorSettings.ForeColor = SystemColors.Desktop;
            m_sepLineInjectorSettings.LineColor = Color.LightGray;
            resources.ApplyResources(m_sepLineInjectorSettings, "m_sepLineInjectorSettings");
            m_sepLineInjectorSettings.Name = "m_sepLineInjectorSettings";
            m_sepLineInjectorSettings.TabStop = false;
            // 
            // InternalSamplerPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_injectParamLayout);
            Controls.Add(m_WashLayout);
            Name = "InternalSamplerPage";
            m_WashLayout.ResumeLayout(false);
            m_injectParamLayout.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
