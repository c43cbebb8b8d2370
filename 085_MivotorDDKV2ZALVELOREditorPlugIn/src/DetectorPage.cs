/*
 * Builds the detector settings page of the method editor for one channel. The constructor creates
 * an acquisition on/off control, a filter time constant control, a flame threshold control,
 * controlled flow controls, a temperature control, and then aligns them by label. Initialize hooks
 * the page enter and validation events and looks up the autozero command. It then either registers
 * a detector and follows its selection (method creation) or creates the autozero step and hides
 * the acquisition control (setup wizard). Detector selection, channel activation, PageEnabled and
 * ShowPageInWizard all go through ActivateDeactivatePage. That method toggles the page's own
 * controls, its sub-pages and the host page, and adds or removes the autozero step. Initialize
 * must run before any activation change, because HandleAutozeroStep reads m_EditMethod.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.ZALVELOR.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn

{
    public class DetectorPage : UserControl, IInitPage, IGcPage, ISupportGcSubPages
    {
        /// <summary>
        /// Acquisition time range, passed to DataAcquisitionControl with the maximum before the
        /// minimum.
        /// </summary>
        private const double MinAcqTime = 0;
        private const double MaxAcqTime = 999.99;

        /// <summary>
        /// Symbol names resolved as children of the channel; TempCtrl and FilterTimeConstant also
        /// serve as resource keys for the labels.
        /// </summary>
        internal static class DetectorProperties
        {
            public const string FilterConstant = "FilterTimeConstant";
            public const string FlameoutThreshold = "FlameThreshold";
            public const string TemperatureNominal = "Temperature.Nominal";
            public const string TempCtrl = "TempCtrl";
            public const string Autozero = "Autozero";
        }

        /// <summary>
        /// Autozero step of the method, or null when there is none; HandleAutozeroStep keeps it in
        /// step with the channel state.
        /// </summary>
        private ISymbolStep m_AutozeroStep;
        private DataAcquisitionControl m_DataAcquisitionControl;
        private IDetector m_Detector;
        private ISymbol m_AutoZeroCmd;

        private readonly IChannel m_Channel;
        private readonly IEditorPlugIn m_PlugIn;

        private IPage m_Page;
        private IEditMethod m_EditMethod;

        /// <summary>
        /// Pages that are enabled, disabled and shown together with this one; AddSubPages keeps out
        /// duplicates.
        /// </summary>
        private readonly List<IGcPage> m_SubPages;
        /// <summary>
        /// Controls that ActivateDeactivatePage enables or disables; the acquisition control and
        /// the separator lines are not in it.
        /// </summary>
        private List<Control> m_ListOfControls;

        private const string ConstStringCtrl = "Ctrl";
        /// <summary>
        /// Pairs of a control symbol followed by its nominal symbol; AddFlowProperties relies on
        /// each "_Ctrl" entry being directly followed by its "_Nominal" entry.
        /// </summary>
        private readonly string[] m_FlowProperties = new[] {
                                                     "Fuel_Ctrl",
                                                     "Fuel_Nominal",
                                                     "Air_Ctrl",
                                                     "Air_Nominal",
                                                     "Makeup_Ctrl",
                                                     "Makeup_Nominal",
                                                     "Ref_Ctrl",
                                                     "Ref_Nominal",
                                                     "H2_Ctrl",
                                                     "H2_Nominal",
                                                     "N2_Ctrl",
                                                     "N2_Nominal",
                                                     "He_Ctrl",
                                                     "He_Nominal",
                                                     "Ar_Ctrl",
                                                     "Ar_Nominal",
                                                     "Gas1_Ctrl",
                                                     "Gas1_Nominal",
                                                     "Gas2_Ctrl",
                                                     "Gas2_Nominal"
                                                 };

        /// <summary>
        /// The controls are built right away, so m_Channel must be assigned before CreateControls,
        /// since every factory call reads it.
        /// </summary>
        public DetectorPage(IChannel channel, IEditorPlugIn plugIn)
        {
            InitializeComponent();
            m_AutozeroStep = null;
            m_Channel = channel;
            m_PlugIn = plugIn;

            m_SubPages = new List<IGcPage>();

            CreateControls();
        }

        /// <summary>
        /// Removes children from the end; unless deleteHeadlineToo is set, child 0 stays. For
        /// example, with four children and false, indices 3, 2 and 1 are removed and one child is
        /// left.
        /// </summary>
        private void ClearPanel(Control c, bool deleteHeadlineToo)
        {
            var start = (deleteHeadlineToo) ? 0 : 1;
            while (c.Controls.Count > start)
            {
                c.Controls.RemoveAt(c.Controls.Count - 1);
            }
        }

        private void CreateControls()
        {
            // create a list containing all controls added by this page.
            m_ListOfControls = new List<Control>();

            // Call order sets the order inside the panels: the acquisition control, filter and
            // flame threshold go in the signal panel, then the flow controls and the temperature
            // control go in the flow panel.
            CreateDataAcquisitionComponent();

            AddProperties();
            AddFlowProperties();

            AddTemperatureControl();

            // Aligns the labels of each control so that they all have the same width
            // & also aligns the controls so that they have the same position 
            var controlAligner = new AdvancedControlsLayoutManager();
            // Runs after every control has been added, so that all label widths are measured
            // together.
            controlAligner.AlignControlsAccordingToLabels(m_TableLayoutPanel);
        }

        private void CreateDataAcquisitionComponent()
        {
            m_DataAcquisitionControl = new DataAcquisitionControl(m_Channel, MaxAcqTime, MinAcqTime)
            {
                Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)
            };
            // Switching acquisition on or off on this control ends up in ActivateDeactivatePage.
            m_DataAcquisitionControl.AttachToChannelActivationChanged(ChannelActivationChanged);
            m_SignalSettingsPanel.Controls.Add(m_DataAcquisitionControl);
        }

        private void AddTemperatureControl()
        {
            var temperatureControl = AdvancedControlFactory.
              CreateControlledPropertyWithHeadlineControl(m_Channel, DetectorProperties.TempCtrl, DetectorProperties.TemperatureNominal,
              GetResourceString(DetectorProperties.TempCtrl), DetectorLabels.TemperatureNominal, DetectorLabels.Headline_Temperature);

            // The factory can return null; in that case nothing is added or toggled.
            if (temperatureControl == null) return;
            m_FlowSettingsPanel.Controls.Add(temperatureControl);
            m_ListOfControls.Add(temperatureControl);
        }

        /// <summary>
        ///   Initialize the user control. This method is called right after creation
        /// </summary>
        /// <param name="page"></param>
        /// <param name="editMethod"></param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Attaches the help id to the page in order the F1 can trigger the help.
            var pageHelp = page as IPageHelpSupport;
            if(pageHelp != null)
            {
                pageHelp.TopicId = Mivotor.Torrerix.Help.HelpTopicId.U_Use_ZALVELOR_1_Wizard_Page__FID__;
            }

            // it is to remember these instances to use them in other methods.
            m_Page = page;
            m_EditMethod = editMethod;

            // The PageEnterEvent will be called if the page is displayed and the different value are computed.
            m_Page.Component.PageEnterEvent += PageEnterEvent;

            m_Page.Component.PageValidationEvent += PageValidationEvent;

            // The autozero command is the channel child that every autozero step is created from.
            m_AutoZeroCmd = m_Channel.Child(DetectorProperties.Autozero);

            if (m_EditMethod.Mode == EditMode.CreateMethod)
            {
                // The first time that the page is created (This is the creation of a method), the UseDetector method is activated.
                m_Detector = m_PlugIn.System.DataAcquisition.Detectors.Add(m_Channel, true);

                // Set before the handler is attached, so this initial value does not trigger
                // DetectorSelectionChanged.
                m_Detector.Selected = false;
                m_Detector.SelectedChanged += DetectorSelectionChanged;

                // Looks up a step of the autozero command in the method and, through the ref
                // argument, stores it in m_AutozeroStep.
                AdvancedControlsHelper.TryToGetSymbolStep(m_AutoZeroCmd, m_EditMethod, ref m_AutozeroStep);
            }

            // In wizard mode, the autozero step is created.
            if (m_EditMethod.Mode == EditMode.SetupWizard)
            {
                // In the wizard the step is created without checking whether the channel is
                // active.
                m_AutozeroStep = AdvancedControlsHelper.CreateStep(m_AutoZeroCmd, m_Page.Component);

                // In the wizard mode, this control does not appear.
                m_SignalSettingsPanel.Controls.Remove(m_DataAcquisitionControl);
            }
        }

        ///<summary>
        ///The method is called when the page will be showed in the editor.
        ///</summary>
        void PageEnterEvent(object sender, PageEnterArgs e)
        {
            // In the wizard the channel is always active.
            if (m_Page.Component.EditMethod.Mode == EditMode.SetupWizard && m_DataAcquisitionControl != null)
            {
                // In the wizard the acquisition control, though removed from the panel, is marked
                // active.
                m_DataAcquisitionControl.IsChannelActive = true;
            }
            else if (m_DataAcquisitionControl != null && IsChannelActive()) ActivateDeactivatePage(true);
        }

        private void PageValidationEvent(object sender, PageValidationArgs e)
        {
            // On validation the autozero step is added or removed to match the current channel
            // activation.
            HandleAutozeroStep(IsChannelActive());
        }


        #region Page specific Methods

        private void AddFlowProperties()
        {
            // Exceptions are caught and discarded, so a factory call that throws before AddRange
            // leaves the flow panel without any flow control.
            try
            {
                var flowControls = new List<Control>();
                // The loop stops one entry short so that i + 1 stays in range; with 20 entries, i
                // runs from 0 to 18.
                for (var i = 0; i < (m_FlowProperties.Length) - 1; i++)
                {
                    // Only control entries match. For example, "Fuel_Ctrl" at index 0 pairs with
                    // "Fuel_Nominal" at index 1, which becomes "Fuel.Nominal"; the nominal entries
                    // themselves are skipped.
                    if (m_FlowProperties[i].Contains(ConstStringCtrl))
                    {
                        var caption = m_FlowProperties[i + 1];

                        if (string.IsNullOrEmpty(caption)) continue;

                        caption = caption.Replace('_', '.');

                        // The dotted name is passed where AddTemperatureControl passes
                        // "Temperature.Nominal", while the underscore names serve as resource keys
                        // for the two labels.
                        Control control = AdvancedControlFactory.CreateControlledPropertyControl(m_Channel, m_FlowProperties[i], caption, GetResourceString(m_FlowProperties[i]), GetResourceString(m_FlowProperties[i + 1]));

                        if (control != null)
                        {
                            flowControls.Add(control);
                        }
                    }
                }

                if (flowControls.Count > 0)
                {
                    m_FlowSettingsPanel.Controls.AddRange(flowControls.ToArray());
                    m_ListOfControls.AddRange(flowControls);
                }
                else
                {
                    // With no flow controls the separator line is removed as well.
                    // AddTemperatureControl runs later and may still add its control to this
                    // panel.
                    ClearPanel(m_FlowSettingsPanel, true);
                }
            }
            catch (Exception)
            {

            }
        }

        private void AddProperties()
        {
            try
            {
                // Filter Time Constant
                Control legalPropertyControl = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Channel, DetectorProperties.FilterConstant, GetResourceString(DetectorProperties.FilterConstant));
                // A null result leaves the signal panel and the control list unchanged.
                if (legalPropertyControl != null)
                {
                    m_SignalSettingsPanel.Controls.Add(legalPropertyControl);
                    m_ListOfControls.Add(legalPropertyControl);
                }

                // Flame Threshold
                var simpleNumerictrl = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Channel, DetectorProperties.FlameoutThreshold, GetResourceString(DetectorProperties.FlameoutThreshold));
                if (simpleNumerictrl != null)
                {
                    m_SignalSettingsPanel.Controls.Add(simpleNumerictrl);
                    m_ListOfControls.Add(simpleNumerictrl);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns false while the acquisition control does not exist.
        /// </summary>
        public bool IsChannelActive()
        {
            if (m_DataAcquisitionControl == null) return false;
            return m_DataAcquisitionControl.IsChannelActive;
        }

        /// <summary>
        /// The autozero step is handled first, then the acquisition control, the sub-pages, this
        /// page's controls and finally the host page component.
        /// </summary>
        private void ActivateDeactivatePage(bool state)
        {
            HandleAutozeroStep(state);

            if (m_DataAcquisitionControl != null)
            {
                m_DataAcquisitionControl.IsChannelActive = state;
            }

            // SubPages
            if (m_SubPages != null)
            {
                m_SubPages.ForEach(elem => elem.PageEnabled = state);
            }

            // Completes the activation/deactivation
            if (m_ListOfControls != null)
            {
                m_ListOfControls.ForEach(elem => elem.Enabled = state);
            }

            if (m_Page != null && m_Page.Component != null) m_Page.Component.Enabled = state;
        }

        private void HandleAutozeroStep(bool state)
        {
            // Removing and creating happen only when the method is modified. Example: state false,
            // with a live step and a modified method, removes the step and clears the field; the
            // creation block below is then skipped because state is false.
            if (m_AutozeroStep != null && !m_AutozeroStep.Removed && !state && m_EditMethod.Modified)
            {
                m_AutozeroStep.Remove();
                m_AutozeroStep = null;
            }

            // Drops a reference to a step that was removed elsewhere, so that a new step can be
            // created below.
            if (m_AutozeroStep != null && m_AutozeroStep.Removed)
            {
                m_AutozeroStep = null;
            }

            // Create the new empty autozero step if the channel is active.
            if (m_AutozeroStep == null && state && m_EditMethod.Modified)
            {
                // A new autozero step is created only for an active channel in a modified method.
                m_AutozeroStep = AdvancedControlsHelper.CreateStep(m_AutoZeroCmd, m_Page.Component);
            }
        }


        private string GetResourceString(string itemName)
        {
            // ResourceManager.GetString returns null for a key that has no entry.
            return DetectorLabels.ResourceManager.GetString(itemName);
        }

        /// <summary>
        /// Update the status (activation/deactivation) of the IGcPage when the this page symbol changes (UseDetector switch).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Empty arg</param>
        private void DetectorSelectionChanged(object sender, EventArgs e)
        {
            // Detector selection drives activation only while a method is being created, which is
            // the mode where the handler was attached.
            if (m_EditMethod != null && (m_EditMethod.Mode == EditMode.CreateMethod))
            {
                ActivateDeactivatePage(m_Detector.Selected);
            }
        }

        /// <summary>
        /// Update the status (activation/deactivation) of the IGcPage when the this pages symbol changes (Acquisition on and off switch).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Empty arg</param>
        private void ChannelActivationChanged(object sender, EventArgs e)
        {
            ActivateDeactivatePage(IsChannelActive());
        } 
        

        #endregion


        #region IGcPage interface functions.

        public string DeviceName
        {
            get
            {
                // Returns an empty name when no channel was given.
                return (m_Channel == null) ? string.Empty : m_Channel.Name;
            }
        }

        /// <summary>
        /// This property returns the value of the "GC-Side" attribute associated with the channel symbol.
        /// </summary>
        public int? GcSide
        {
            // The value comes from the "GC-Side" attribute of the channel symbol, read by
            // GcPageHelper.
            get { return GcPageHelper.GetGcSideAttributeValue(m_Channel); }
        }

        public bool ShowPageInWizard
        {
            set
            {
                // ActivateDeactivatePage already sets PageEnabled on the sub-pages; the loop below
                // also passes the wizard visibility on to them.
                ActivateDeactivatePage(value);

                // Hide the page in the wizard mode.
                if (m_Page != null)
                {
                    // Both Enabled and Visible follow the value, so a page hidden in the wizard is
                    // also disabled.
                    m_Page.Enabled = value;
                    m_Page.Visible = value;
                }

                // SubPages
                if (m_SubPages != null)
                {
                    m_SubPages.ForEach(elem => elem.ShowPageInWizard = value);
                }
            }
        }

        /// <summary>
        /// This method returns the MODULE or the INLINECOMPONENT of the related IGcPage instance.
        /// </summary>
        public IDevice Device
        {
            get
            {
                return m_Channel;
            }
        }

        /// <summary>
        /// This property activates or deactivates GcPage.
        /// </summary>
        public bool PageEnabled
        {
            set
            {
                // Goes through the same path as channel activation, including adding or removing
                // the autozero step.
                ActivateDeactivatePage(value);
            }
        }

        #endregion

        #region ISupportGcSubPages interface functions.

        /// <summary>
        /// Add a sub IGcPage instance. If one or more IGcPage subinstance are attached, the parent page will activate/deactivate this pages according to it's status.
        /// </summary>
        /// <param name="subPage">IGcPage instance</param>
        public void AddSubPages(IGcPage subPage)
        {
            // A page that is already in the list is ignored, so each sub-page is toggled once.
            if (m_SubPages == null || m_SubPages.Contains(subPage)) return;
            m_SubPages.Add(subPage);
        }

        /// <summary>
        /// Return the list of IGcPage instances contained in the actual page.
        /// </summary>
        public IList<IGcPage> SubPages
        {
            get
            {
                // Returns the live list, so changes made by callers affect which pages get
                // toggled.
                return m_SubPages;
            }
        }

        #endregion

        #region Windows Form designer functions and declarations

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the designer container is disposed here.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider m_ErrorProvider;
        /// <summary>
        /// The separator line added in InitializeComponent is child 0 of each settings panel, which
        /// is the child that ClearPanel keeps.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel m_SignalSettingsPanel;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine m_sepLineSettings;
        /// <summary>
        /// The layout table holding the signal panel in row 0 and the flow panel in row 1;
        /// CreateControls aligns labels across it.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel m_FlowSettingsPanel;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLine1;

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectorPage));
            this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_SignalSettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_sepLineSettings = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.m_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_FlowSettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.separatorLine1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            this.m_SignalSettingsPanel.SuspendLayout();
            this.m_TableLayoutPanel.SuspendLayout();
            this.m_FlowSettingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ErrorProvider
            // 
            this.m_ErrorProvider.ContainerControl = this;
            // 
            // m_SignalSettingsPanel
            // 
            resources.ApplyResources(this.m_SignalSettingsPanel, "m_SignalSettingsPanel");
            this.m_SignalSettingsPanel.Controls.Add(this.m_sepLineSettings);
            this.m_SignalSettingsPanel.Name = "m_SignalSettingsPanel";
            // 
            // m_sepLineSettings
            // 
            this.m_sepLineSettings.BackColor = System.Drawing.Color.Transparent;
            this.m_sepLineSettings.ForeColor = System.Drawing.SystemColors.Desktop;
            this.m_sepLineSettings.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.m_sepLineSettings, "m_sepLineSettings");
            this.m_sepLineSettings.Name = "m_sepLineSettings";
            this.m_sepLineSettings.TabStop = false;
            // 
            // m_TableLayoutPanel
            // 
            resources.ApplyResources(this.m_TableLayoutPanel, "m_TableLayoutPanel");
            this.m_TableLayoutPanel.Controls.Add(this.m_SignalSettingsPanel, 0, 0);
            this.m_TableLayoutPanel.Controls.Add(this.m_FlowSettingsPanel, 0, 1);
            this.m_TableLayoutPanel.Name = "m_TableLayoutPanel";
            // 
            // m_FlowSettingsPanel
            // 
            resources.ApplyResources(this.m_FlowSettingsPanel, "m_FlowSettingsPanel");
            this.m_FlowSettingsPanel.Controls.Add(this.separatorLine1);
            this.m_FlowSettingsPanel.Name = "m_FlowSettingsPanel";
            // 
            // separatorLine1
            // 
            this.separatorLine1.BackColor = System.Drawing.Color.Transparent;
            this.separatorLine1.ForeColor = System.Drawing.SystemColors.Desktop;
            this.separatorLine1.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLine1, "separatorLine1");
            this.separatorLine1.Name = "separatorLine1";
            this.separatorLine1.TabStop = false;
            // 
            // DetectorPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_TableLayoutPanel);
            this.Name = "DetectorPage";
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            this.m_SignalSettingsPanel.ResumeLayout(false);
            this.m_TableLayoutPanel.ResumeLayout(false);
            this.m_TableLayoutPanel.PerformLayout();
            this.m_FlowSettingsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
