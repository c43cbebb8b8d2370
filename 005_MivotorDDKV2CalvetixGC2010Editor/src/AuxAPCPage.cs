/*
 * Builds a WinForms editor page for a device's flow and pressure settings, choosing one of two
 * layouts in the constructor. If the device exposes FlowCtrl and FlowMode, and at least one of
 * Pressure.Nominal or Flow.Nominal uses ramp syntax, a GcRampComponent is filled with one
 * GcRampDescription per available line. Otherwise a group box is built holding an APC check box, a
 * pressure/flow radio pair and numeric fields. Initialize must run after construction, because it
 * stores the page that the enable logic reads later. In the group-box layout, check box changes,
 * radio changes, page entry and wizard visibility all lead into EnableDisableControls, which
 * enables each numeric field only when its mode is selected and APC is on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin.Properties;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    /// <summary>
    /// Implements an editor page, that can be inserted into the editor.
    /// This class inherits from UserControl.
    /// The functionality is implemented in the UserControl.
    /// enhanced by AuxAPC section
    /// </summary>
    public partial class AuxAPCPage : UserControl, IInitPage, IGcPage
    {
        /// <summary>List of all controls that should be enable/disable on page enter/leave</summary>
        private readonly List<Control> m_ListOfControls = new List<Control>();

        /// <summary>
        /// Queried by symbol path for every control; the device's child symbols alone decide which
        /// layout and which controls exist.
        /// </summary>
        private readonly IDevice m_Device;
        /// <summary>
        /// Set only in Initialize, and null until then; ActivateDeactivatePage and
        /// EnableDisableControl dereference it.
        /// </summary>
        private IPage m_Page;

        /// <summary>
        /// Created only on the ramp path; on the group-box path it stays null, and Initialize skips
        /// binding it.
        /// </summary>
        private GcRampComponent m_FlowComponent;
        /// <summary>
        /// Non-null only when CreateRampInfoCollectionForFlow chose the ramp layout, so its null
        /// state also records which layout the page uses.
        /// </summary>
        private List<GcRampDescription> m_FlowInfoCollection;
        private GroupBox m_FlowSettingsGroupBox;
        /// <summary>
        /// Not added to m_ListOfControls, so ActivateDeactivatePage never disables the APC box
        /// itself, only the controls that depend on it.
        /// </summary>
        private PropertyStepCheckBox m_FlowCtrlControl;
        private RadioButtonPropertyWithRangeLabelControl m_FlowModeControl;
        /// <summary>
        /// Null when the device has no Flow.Nominal symbol; EnableDisableControl accepts null and
        /// does nothing.
        /// </summary>
        private Control m_Flow;
        private Control m_Pressure;

        public AuxAPCPage(IDevice device)
        {
            m_Device = device;

            // Runs before CreateControls so the designer resources are applied to the control
            // before the dynamic children are added.
            InitializeComponent();

            CreateControls();
        }

        /// <summary>Creates the controls for flow and pressure.</summary>
        private void CreateControls()
        {
            m_FlowInfoCollection = CreateRampInfoCollectionForFlow();
            // A null collection means the ramp layout is not possible, for example when neither
            // nominal property has ramp syntax, so the page falls back to the group box.
            if (m_FlowInfoCollection != null)
            {
                m_FlowComponent = new GcRampComponent { Dock = DockStyle.Fill };
                Controls.Add(m_FlowComponent);
                // Returning here skips the label alignment below for the ramp layout; Initialize
                // aligns both layouts again later in any case.
                return;
            }
            else
            {
                m_FlowSettingsGroupBox = CreateFlowSettingsGroupBox();
                Controls.Add(m_FlowSettingsGroupBox);
            }

            // Lines up the numeric and radio controls by their label widths once they are in the
            // group box.
            MyAdvancedControlsLayoutManager.AlignControlsAccordingToLabels(this);
        }

        #region Creation of flow and pressure page related controls and components - old implementation

        private GroupBox CreateFlowSettingsGroupBox()
        {
            // Remains null when none of the four symbols exist, so the page then shows no flow
            // settings at all.
            GroupBox groupBox = null;
            ISymbol symbol;

            // Look if there is something to display
            bool exists = m_Device.Child("FlowCtrl") != null || m_Device.Child("FlowMode") != null ||
                          m_Device.Child("Pressure.Nominal") != null || m_Device.Child("Flow.Nominal") != null;

            if (exists)
            {
                // AutoSize together with a GrowAndShrink top-down panel lets the box fit whatever
                // subset of the four controls gets added.
                groupBox = new GroupBox { Name = "Panel", AutoSize = true, Text = Resources.GasFlowSettings };

                var panel = new FlowLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };

                groupBox.Controls.Add(panel);

                // APC chechbox
                symbol = m_Device.Child("FlowCtrl");
                if (symbol != null)
                {
                    m_FlowCtrlControl = new PropertyStepCheckBox
                    {
                        AutoSize = true,
                        SymbolPath = "FlowCtrl",
                        Text = Resources.UseAPC
                    };

                    // Checking or clearing APC re-evaluates the mode radio and both numeric fields
                    // through EnableDisableControls.
                    m_FlowCtrlControl.CheckStateChanged += OnFlowCtrlChanged;
                    panel.Controls.Add(m_FlowCtrlControl);
                }

                // Flow/Pressure Control
                symbol = m_Device.Child("FlowMode");
                if (symbol != null)
                {
                    // The upper button is labelled pressure and the lower flow;
                    // EnableDisableControls reads index 0 as pressure and 1 as flow, so this order
                    // has to match that switch.
                    m_FlowModeControl = AdvancedControlFactory.CreateRadioButtonPropertyWithLabelControl(m_Device,
                                                                                                         "FlowMode",
                                                                                                         Resources.FlowMode,
                                                                                                         Resources.Pressure,
                                                                                                         Resources.Flow,
                                                                                                         false);
                    // Both buttons share one handler, which acts only for the button that became
                    // checked, so a switch of mode updates the page once.
                    m_FlowModeControl.AttachToLowerRadioButtonCheckedChanged(new EventHandler(OnFlowModeChanged));
                    m_FlowModeControl.AttachToUpperRadioButtonCheckedChanged(new EventHandler(OnFlowModeChanged));

                    panel.Controls.Add(m_FlowModeControl);
                    // Listed so ActivateDeactivatePage can disable the control along with the
                    // numeric fields.
                    m_ListOfControls.Add(m_FlowModeControl);
                }

                // Pressure
                symbol = m_Device.Child("Pressure.Nominal");
                if (symbol != null)
                {
                    m_Pressure = AdvancedControlFactory.CreateSimpleNumericPropertyControl(
                        m_Device, "Pressure.Nominal", Resources.AuxAPCPressure);
                    panel.Controls.Add(m_Pressure);
                    m_ListOfControls.Add(m_Pressure);
                }
                
                // Flow
                symbol = m_Device.Child("Flow.Nominal");
                if (symbol != null)
                {
                    m_Flow = AdvancedControlFactory.CreateSimpleNumericPropertyControl(
                        m_Device, "Flow.Nominal", Resources.AuxAPCFlow);
                    panel.Controls.Add(m_Flow);
                    m_ListOfControls.Add(m_Flow);
                }
            }

            return groupBox;
        }

        #endregion Creation of flow and pressure page related controls and components - old implementation

        #region Creation of flow and pressure page related controls and components - new implementaton
        /// <summary>Fill the collection of GcRampDescription which are components of the flow ramp grid</summary>
        private List<GcRampDescription> CreateRampInfoCollectionForFlow()
        {
            // Stays null unless a ramped mode is added, which tells CreateControls to use the
            // group box instead.
            List<GcRampDescription> result = null;
            bool createRamps = false;
            var flowModeSymbol = m_Device.Child("FlowMode") as INumericProperty;
            var flowCtrlSymbol = m_Device.Child("FlowCtrl") as INumericProperty;

            // Both symbols must be numeric properties because each ramp line is tied to the APC
            // switch and to the flow mode.
            if (flowCtrlSymbol != null && flowModeSymbol != null)
            {
                var collection = new List<GcRampDescription>();

                // Create Pressure Programming line
                INumericProperty pressureSymbol = m_Device.Child("Pressure.Nominal") as INumericProperty;
                ISymbol pressureValueSymbol = m_Device.Child("Pressure");
                
                // A line is built only when both the nominal setpoint and the value symbol exist;
                // otherwise that line is left out and only the other line can appear.
                if (pressureSymbol != null && pressureValueSymbol != null)
                {
                    var gcRampDescriptionForPressure = new GcRampDescription(pressureValueSymbol, flowCtrlSymbol,
                                                                             pressureSymbol, flowModeSymbol);

                    // The 0 matches the radio index that EnableDisableControls maps to pressure;
                    // the flow line uses 1.
                    gcRampDescriptionForPressure.AddSupportedRampMode(RampTypes.ConstantValue,
                                                                      Resources.ConstantPressure, 0, null);

                    if (pressureSymbol.IsRampSyntax)
                    {
                        gcRampDescriptionForPressure.AddSupportedRampMode(RampTypes.RampedValue,
                                                                          Resources.RampedPressure, 0, null);
                        // Any one line with ramp syntax is enough to select the ramp layout.
                        // Example: pressure ramped and flow constant-only still gives a collection
                        // of two lines.
                        createRamps = true;
                    }

                    // Disabled and Inherit are added after the constant and ramped modes on each
                    // line, so every line offers them in the same order.
                    gcRampDescriptionForPressure.AddSupportedRampMode(RampTypes.Disabled, Resources.Disabled);
                    gcRampDescriptionForPressure.AddSupportedRampMode(RampTypes.Inherit,
                                                                      Resources.UseCurrentSettings);

                    collection.Add(gcRampDescriptionForPressure);
                }
                
                // Create Flow Programming line
                INumericProperty flowSymbol = m_Device.Child("Flow.Nominal") as INumericProperty;
                ISymbol flowValueSymbol = m_Device.Child("Flow");

                if (flowSymbol != null && flowValueSymbol != null)
                {
                    var gcRampDescriptionForFlow = new GcRampDescription(flowValueSymbol, flowCtrlSymbol,
                                                                         flowSymbol, flowModeSymbol);

                    gcRampDescriptionForFlow.AddSupportedRampMode(RampTypes.ConstantValue,
                                                                  Resources.ConstantFlow, 1, null);

                    if (flowSymbol.IsRampSyntax)
                    {
                        gcRampDescriptionForFlow.AddSupportedRampMode(RampTypes.RampedValue, Resources.RampedFlow, 1, null);
                        createRamps = true;
                    }

                    gcRampDescriptionForFlow.AddSupportedRampMode(RampTypes.Disabled, Resources.Disabled);
                    gcRampDescriptionForFlow.AddSupportedRampMode(RampTypes.Inherit, Resources.UseCurrentSettings);

                    collection.Add(gcRampDescriptionForFlow);
                }
                
                // Without ramp syntax on either line, the collection is dropped even if
                // constant-value lines were built.
                if (createRamps)
                {
                    result = collection;
                }
            }

            return result;
        }

        #endregion Creation of flow and pressure page related controls and components - new implementaton

        #region Flow and Pressure Related Events and Event Handlers - old implementation

        private void OnFlowCtrlChanged(object sender, EventArgs e)
        {
            EnableDisableControls();
        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged on a mode switch, once unchecking and once
        /// checking; the Checked filter ignores the unchecking one.
        /// </summary>
        private void OnFlowModeChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            if (radioButton != null && radioButton.Checked)
            {
                EnableDisableControls();
            }
        }

        #endregion Flow and Pressure Related Events and Event Handlers

        #region Control, Page related Events and Event Handlers

        /// <summary>
        /// Entering the page re-applies the enable rules, because the symbol values behind the
        /// controls may have changed while the page was hidden.
        /// </summary>
        private void OnPageEnterEvent(object sender, PageEnterArgs e)
        {
            EnableDisableControls();
        }

        /// <summary>
        /// Updates the GUI
        /// </summary>
        /// <param name="active"><code>true</code> if the device is active; otherwise <code>false</code>.</param>
        private void ActivateDeactivatePage(bool active)
        {
            // Groups all the Enabled changes under one RedrawSuspend scope, so the page is not
            // redrawn after each change.
            using (new RedrawSuspend(this))
            {
                m_Page.Component.Enabled = active;

                // Only in Wizard mode does the page itself follow the active state; in other modes
                // only its component is switched.
                if (m_Page.Component.EditMethod.Mode == EditMode.Wizard)
                {
                    m_Page.Enabled = active;
                }

                // Applies the blanket state first; when active, EnableDisableControls then narrows
                // it, so dependent fields do not stay enabled against the APC or mode rules.
                m_ListOfControls.ForEach(ctrl => ctrl.Enabled = active);

                if (active)
                {
                    EnableDisableControls();
                }
            }
        }

        /// <summary>Enables/Disables the specified control, and if it is a supported editor component (i.e. ISupportEditorComponent), it also updates its editor component</summary>
        /// <param name="ctrl">The control to enable/disable</param>
        /// <param name="enabled">true if the control shall be enabled, false otherwise</param>
        private void EnableDisableControl(Control ctrl, bool enabled)
        {
            if (ctrl != null)
            {
                ctrl.Enabled = enabled;

                // Controls backed by an editor component also need that component updated, since
                // setting Control.Enabled alone does not pass to it.
                var editorCompCtrl = ctrl as ISupportEditorComponent;

                if (editorCompCtrl != null)
                {
                    IEditMethod pageEditMethod = m_Page.Component.EditMethod;
                    // Since && binds tighter than ||, the second argument is true when the method
                    // was modified in Simple mode, or at any time in Wizard mode.
                    editorCompCtrl.EditorComponent.SetEnabled(enabled, pageEditMethod.Modified && pageEditMethod.Mode == EditMode.Simple ||
                        pageEditMethod.Mode == EditMode.Wizard);
                }
            }
        }

        /// <summary>Controls the enabled state of all controls on the page</summary>
        private void EnableDisableControls()
        {
            // The radio pair is usable only while APC is checked; with no APC box the radio keeps
            // whatever state it already had.
            if (m_FlowCtrlControl != null)
            {
                EnableDisableControl(m_FlowModeControl, m_FlowCtrlControl.Checked);
            }

            FlowMode flowMode = FlowMode.Indeterminate;
            
            if(m_FlowModeControl != null)
            {
                // Any index other than 0 or 1, such as no selection, leaves the mode
                // Indeterminate, which disables both numeric fields.
                switch (MyAdvancedControlsLayoutManager.GetSelectedIndexFromRadioButton(m_FlowModeControl))
                {
                    case 0:
                        flowMode = FlowMode.Pressure;
                        break;
                    case 1:
                        flowMode = FlowMode.Flow;
                        break;
                }
            }
                            
            // With no mode control the mode stays Indeterminate, so the && short-circuits before
            // m_FlowCtrlControl is read and both fields end up disabled. A field is enabled only
            // when its mode is selected and the APC box, if present, is checked.
            EnableDisableControl(m_Flow, flowMode == FlowMode.Flow && (m_FlowCtrlControl == null || m_FlowCtrlControl.Checked));
            EnableDisableControl(m_Pressure, flowMode == FlowMode.Pressure && (m_FlowCtrlControl == null || m_FlowCtrlControl.Checked));
        }

        #endregion Control, Page related Events and Event Handlers

        #region If IInitPage Members

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // The help topic is set only when the page implements IPageHelpSupport; otherwise the
            // page has no topic.
            var helpSupport = page as IPageHelpSupport;
            if (helpSupport != null)
            {
                helpSupport.TopicId = HelpTopicId.AuxApcPage;
            }
            
            m_Page = page;
            // Subscribed here, not in the constructor, because the page is known only now; each
            // call adds another handler.
            m_Page.Component.PageEnterEvent += OnPageEnterEvent;

            if (m_FlowComponent != null && m_FlowInfoCollection != null)
            {
                // The ramp component needs the page's component, so it can only be bound here, not
                // while the page is being constructed.
                m_FlowComponent.Initialize(page.Component, m_FlowInfoCollection);
            }

            MyAdvancedControlsLayoutManager.AlignControlsAccordingToLabels(this);
            // Alignment runs after the ramp component is initialized, so the controls it creates
            // are included as well.
            MyAdvancedControlsLayoutManager.AlignGroupBoxes(this);
        }

        #endregion If IInitPage Members

        #region If IGcPage Members

        public IDevice Device
        {
            get { return m_Device; }
        }

        public string DeviceName
        {
            get
            {
                // Returns an empty string rather than null, so callers can use the name without a
                // null check.
                if (m_Device == null)
                {
                    return string.Empty;
                }

                return m_Device.Name;
            }
        }

        public int? GcSide
        {
            // Always null: this page does not belong to a particular GC side.
            get { return null; }
        }

        public bool PageEnabled
        {
            set
            {
                // Before Initialize has run there is no page to update, so the value is dropped.
                if (m_Page != null)
                {
                    m_Page.Enabled = value;
                }
            }
        }

        public bool ShowPageInWizard
        {
            set
            {
                // Runs before the page's own flags are set, so the inner controls are already in
                // the right state when the page becomes visible or hidden.
                ActivateDeactivatePage(value);

                if (m_Page != null)
                {
                    m_Page.Enabled = value;
                    m_Page.Visible = value;
                }
            }
        }

        #endregion If IGcPage Members

        /// <summary>
        /// The numeric values are never used as radio indices: index 0 maps to Pressure, whose
        /// value is 1, and the switch in EnableDisableControls does that mapping explicitly.
        /// </summary>
        private enum FlowMode
        {
            Indeterminate = -1,
            Flow,
            Pressure
        }
    }
}
