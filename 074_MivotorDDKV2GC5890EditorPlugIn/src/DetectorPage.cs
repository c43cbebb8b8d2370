/*
 * Builds the settings page for a detector channel inside a flow panel: a data-acquisition checkbox
 * for the channel, a data collection rate choice, polarity radio buttons and a controlled
 * temperature setting, each added only when it can be created. Initialize, called by the host,
 * registers the detector with the system component's data acquisition and subscribes to page
 * enter, page validation and detector selection events. Depending on the edit mode, it also finds
 * or creates the autozero startup step. Detector selection, the acquisition checkbox and page
 * entry all lead to ActivateDeactivatePage. That method keeps the autozero step, the checkbox, the
 * listed controls and the component's enablement in step with one state.
 */
namespace Mivotor.DDK.V2.GC5890.EditorPlugIn {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Mivotor.Torrerix.Help;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
    using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public class DetectorPage : UserControl, IInitPage, IGcPage {

        #region Fields
        /// <summary>
        /// This fields specifies the Min Value and Max Value for Acquisition time slider range
        /// </summary>
        private const double MinAcqTime = 0.0;
        /// <summary>
        /// Passed to DataAcquisitionControl as the maximum and minimum of its acquisition time
        /// range.
        /// </summary>
        private const double MaxAcqTime = 999.99;

        /// <summary>
        /// This fields specifies the offset value for AutoScrollMinSize refreshing in detector page
        /// </summary>
        private const int ScrollOffset = 20;
        /// <summary>
        /// The autozero startup step in the method; null when none is known or after
        /// HandleAutozeroStep drops or removes it.
        /// </summary>
        private ISymbolStep m_AutozeroStep;
        #endregion

        #region Fields

        private DataAcquisitionControl m_DataAcquisitionControl;
        private readonly IDevice m_Detector;
        private BasicDetectorComponent m_DetectorComponent;
        private ISymbol m_AutoZeroCmd;
        private readonly IChannel m_Channel;
        private IPage m_Page;
        private IEditMethod m_EditMethod;
        /// <summary>
        /// Set when the flow panel ends up empty. In device viewer mode Initialize then hides the
        /// page, and ShowPageInWizard ignores requests.
        /// </summary>
        private bool m_DeactivatePageInWizard;
        /// <summary>
        /// Controls whose Enabled flag ActivateDeactivatePage toggles; the acquisition control is
        /// not listed because it is driven through IsChannelActive instead.
        /// </summary>
        private List<Control> m_ListOfControls;
        /// <summary>
        /// Holds one definition, the data collection rate as a binary choice; it becomes a control
        /// only if the factory can build it for this detector.
        /// </summary>
        private readonly List<AdvancedPropertyControlDefinition> m_DetectorProperties;
        private System.ComponentModel.IContainer components;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the DetectorPage class.
        /// </summary>
        /// <param name="detector">The <see cref="IDevice"/> detector</param>
        /// <param name="channel">The <see cref="IChannel"/> channel</param>
        public DetectorPage(IDevice detector, IChannel channel) {
            InitializeComponent();
            m_AutozeroStep = null;
            m_Channel = channel;
            m_Detector = detector;
            m_DetectorProperties = new List<AdvancedPropertyControlDefinition>() {
                    new AdvancedPropertyControlDefinition("Data_Collection_Rate", Properties.DetectorLabels.DataCollectionRate, ControlType.BinaryChoice)
            };
            // Runs after the fields are set because control creation reads m_Channel, m_Detector
            // and m_DetectorProperties.
            CreateControls();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// This initializes all the controls on the DetectorPage.
        /// </summary>
        private void CreateControls() {
            m_ListOfControls = new List<Control>();
            // The call order fixes the panel order: acquisition, data collection rate, polarity,
            // then temperature.
            CreateDataAcquisitionComponent();
            CreatePropertyControls();
            AddTemperatureControl();
            // The panel is empty only when there is no channel and the factory created none of the
            // detector controls.
            if (m_FlowPanel.Controls.Count == 0) {
                m_DeactivatePageInWizard = true;
            }
            var controlLayoutManager = new AdvancedControlsLayoutManager();
            // Runs after every control is added so the alignment takes all labels into account.
            controlLayoutManager.AlignControlsAccordingToLabels(this.m_FlowPanel);
        }


        private void CreateDataAcquisitionComponent() {
            if (m_Channel != null) {
                m_DataAcquisitionControl = new DataAcquisitionControl(m_Channel, MaxAcqTime, MinAcqTime) {
                    //This is required to prevent the FlowPanel from floating
                    Anchor = AnchorStyles.Left | AnchorStyles.Top
                };
                m_FlowPanel.Controls.Add(m_DataAcquisitionControl);
                // Checkbox changes on the acquisition control reach ActivateDeactivatePage through
                // ChannelActivationChanged.
                m_DataAcquisitionControl.AttachToChannelActivationChanged(ChannelActivationChanged);
            }
        }
        private void AddTemperatureControl() {
            var temperature = AdvancedControlFactory.CreateControlledPropertyControl(m_Detector,
             "TempCtrl",
             "Temperature.Nominal",
             Properties.Resources.Temperature,
             Properties.Resources.TempNominal);
            if (temperature != null) {
                m_FlowPanel.Controls.Add(temperature);
                m_ListOfControls.Add(temperature);
            }
        }

        private void CreatePropertyControls() {
            foreach (AdvancedPropertyControlDefinition propDefinition in m_DetectorProperties) {
                var control = AdvancedControlFactory.TryCreate(propDefinition, m_Detector);
                if (control != null) {
                    m_ListOfControls.Add(control);
                    m_FlowPanel.Controls.Add(control);
                }
            }
            // Stays null, and nothing is added, when the factory cannot build a Polarity control
            // for the detector.
            var polControl = AdvancedControlFactory.CreateRadioButtonPropertyWithLabelControl(m_Detector,
              "Polarity",
              Properties.DetectorLabels.Polarity,
              Properties.Resources.Positive,
              Properties.Resources.Negative,
              false);
            if (polControl != null) {
                m_ListOfControls.Add(polControl);
                m_FlowPanel.Controls.Add(polControl);
            }

        }


        #region IInitPage Members

        void IInitPage.Initialize(IPage page, IEditMethod editMethod) {
            // Every step runs inside the try; any exception is traced, and the page is disabled if
            // it was already stored.
            try {
                m_Page = page;
                // The edit method is read from the page's component, not from the editMethod
                // argument.
                m_EditMethod = page.Component.EditMethod;
                m_Page.Component.PageEnterEvent += PageEnterEvent;
                m_Page.Component.PageValidationEvent += PageValidationEvent;
                var helpSupport = page as IPageHelpSupport;
                if (helpSupport != null)
                    helpSupport.TopicId = HelpTopicId.DetectorPage;
                if (m_Channel != null) {
                    m_AutoZeroCmd = m_Channel.Child("Autozero");
                }
                // Registers the detector with the system component's data acquisition; the wrapper
                // is what raises selection changes later.
                IDetector detectorComponent = page.Component.SystemComponent.DataAcquisition.Detectors.Add(m_Detector, true);
                m_DetectorComponent = new BasicDetectorComponent(detectorComponent, page.Component);
                m_DetectorComponent.Detector.SelectedChanged += DetectorSelectionChanged;
                // Assumes the channel has an Autozero child; m_AutoZeroCmd is null when there is
                // no channel, and this call is skipped then.
                if (m_EditMethod.Mode == EditMode.MethodEdit && m_AutoZeroCmd != null)
                    m_AutoZeroCmd.TryToGetSymbolStep(m_Page.Component.EditMethod, ref m_AutozeroStep);
                // The device viewer has no acquisition settings, and an autozero startup step is
                // created here when there is an autozero command.
                if (m_EditMethod.Mode == EditMode.DeviceViewer) {
                    //Remove ACQ Controls when in Device View
                    m_FlowPanel.Controls.Remove(m_DataAcquisitionControl);
                    if (m_AutoZeroCmd != null)
                        m_AutozeroStep = m_AutoZeroCmd.CreateStep(m_Page.Component, SeparationMethodStage.Startup);
                    // In device viewer mode a page with no controls is hidden and disabled here.
                    m_Page.Enabled = !m_DeactivatePageInWizard;
                    m_Page.Visible = !m_DeactivatePageInWizard;
                }
                // Gives the page scroll room of the panel size plus 20 pixels each way; a 400 by
                // 300 panel gives 420 by 320.
                AutoScrollMinSize = new Size(m_FlowPanel.Width + ScrollOffset,
                                                m_FlowPanel.Height + ScrollOffset);
                // Inserts the formatted name of the detector's current Type value into the
                // caption, one character past the device name. For example, caption "Det1
                // Settings" with name "Det1" gives index 0 and insert point 5. Nothing is inserted
                // when that point is not before the caption's end. If the name is absent, IndexOf
                // gives -1 and the insert point is the name's length.
                if (m_Detector.Child("Type") != null) {
                    var valuedSymbol = m_Detector.Child("Type") as INumericProperty;
                    if (valuedSymbol != null) {
                        if (valuedSymbol.Value.HasValue) {
                            int indexOfDeviceName = m_Page.Caption.IndexOf(DeviceName);
                            int lengthOfDeviceName = DeviceName.Length;
                            if ((indexOfDeviceName + lengthOfDeviceName + 1) < m_Page.Caption.Length) {
                                m_Page.Caption = m_Page.Caption.Insert(indexOfDeviceName + lengthOfDeviceName + 1,
                                      string.Format(Properties.Resources.Type, valuedSymbol.DataType.DiscreteValues.Find(valuedSymbol.Value.Value).Name));
                            }
                        }
                    }
                }

            } catch (Exception ex) {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                if (m_Page != null) {
                    m_Page.Enabled = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// This is used for identifying if the channel is active or not .
        /// </summary>
        /// <returns>returns True if the data acquisition control is actived otherwiase,
        /// returns false.</returns>
        public bool IsChannelActive() {
            // Reports inactive when no channel was given and so no acquisition control exists.
            if (m_DataAcquisitionControl == null)
                return false;
            return m_DataAcquisitionControl.IsChannelActive;
        }
        /// <summary>
        /// This method is responsible for activating the page.
        /// </summary>
        /// 
        internal void ActivateDeactivatePage(bool state) {
            // The autozero step is reconciled first, then the checkbox, the page in device viewer
            // mode, the listed controls and the component follow the same state.
            HandleAutozeroStep(state);
            if (m_DataAcquisitionControl != null) {
                m_DataAcquisitionControl.IsChannelActive = state;
            }
            // Page-level enablement changes only in device viewer mode; in other modes only the
            // controls and the component change.
            if (m_EditMethod.Mode == EditMode.DeviceViewer) {
                m_Page.Enabled = state;
            }
            if (m_ListOfControls != null && m_ListOfControls.Count > 0) {
                m_ListOfControls.ForEach(elem => { elem.Enabled = state; });
            }
            m_Page.Component.Enabled = state;

        }

        /// <summary>
        /// This will handle the autozero step creation and removal of that step in method.
        /// </summary>
        /// <param name="state">Checks whether the artefact control is active or not.</param>
        private void HandleAutozeroStep(bool state) {
            // An existing step is removed only when deactivating while a device view session is
            // open. Outside such a session, deactivating keeps the step.
            if (m_AutozeroStep != null && !m_AutozeroStep.Removed && (!state) && m_EditMethod.IsDeviceViewSessionOpen) {
                m_AutozeroStep.Remove();
                m_AutozeroStep = null;
            }
            // Drops a reference to a step removed elsewhere so the next branch can create a fresh
            // one.
            if (m_AutozeroStep != null && m_AutozeroStep.Removed) {
                m_AutozeroStep = null;
            }
            // Activating with no step and an autozero command creates a new startup step. For
            // example, state true and step null give a new step, and a second call with true keeps
            // it.
            if (m_AutozeroStep == null && state && m_AutoZeroCmd != null) {
                m_AutozeroStep = m_AutoZeroCmd.CreateStep(m_Page.Component, SeparationMethodStage.Startup);
            }
        }

        /// <summary>
        /// In device viewer mode the checkbox mirrors the detector selection and the panel is
        /// shown. In method edit mode the page is active only if the method already holds steps for
        /// this detector.
        /// </summary>
        private void PageEnterEvent(object sender, PageEnterArgs e) {
            if (m_Page.Component.EditMethod.Mode == EditMode.DeviceViewer && m_DataAcquisitionControl != null) {
                m_DataAcquisitionControl.IsChannelActive = m_DetectorComponent.Detector.Selected;
                m_FlowPanel.Enabled = m_FlowPanel.Visible = true;
            }
            if (m_Page.Component.EditMethod.Mode == EditMode.MethodEdit) {
                bool artifactExist = m_Detector.CheckMethodForSymbolStepsOfDevice(m_Page.Component.EditMethod);
                ActivateDeactivatePage(artifactExist);
            }
        }
        private void PageValidationEvent(object sender, PageValidationArgs e) {
            // On validation, the autozero step is brought in line with the checkbox state.
            HandleAutozeroStep(IsChannelActive());
        }

        /// <summary>
        /// This event is fired when the DataAcquisition CheckBox is clicked.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">IsChannelActive Event Args.</param>
        private void ChannelActivationChanged(object sender, EventArgs e) {
            // The checkbox state becomes the page state.
            ActivateDeactivatePage(IsChannelActive());
        }


        /// <summary>
        /// This event is fired when the Detector CheckBox is clicked.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">DetectorSelection Event Args</param>
        private void DetectorSelectionChanged(object sender, EventArgs e) {
            // The detector's selection becomes the page state.
            ActivateDeactivatePage(m_DetectorComponent.Detector.Selected);
        }
        #endregion

        #region IGcPage Members
        [Browsable(false)]
        public string DeviceName {
            get {
                if (m_Detector == null)
                    return string.Empty;
                return m_Detector.Name;
            }
        }

        [Browsable(false)]
        public int? GcSide {
            get { return m_Detector.GetGcSideAttributeValue(); }
        }
        [Browsable(false)]
        public bool ShowPageInWizard {
            // Does nothing when the page was deactivated or Initialize has not stored it yet.
            set {
                if (!m_DeactivatePageInWizard) {
                    if (m_Page != null) {
                        ActivateDeactivatePage(value);
                        m_Page.Enabled = value;
                        m_Page.Visible = value;
                    }
                }
            }
        }
        /// <summary>
        /// Gets the detector
        /// </summary>
        [Browsable(false)]
        public IDevice Device {
            get {
                return m_Detector;
            }
        }

        [Browsable(false), Obsolete()]
        public bool PageEnabled {

            // Changes the state through ActivateDeactivatePage without touching visibility.
            set { ActivateDeactivatePage(value); }
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectorPage));
            this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_FlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ErrorProvider
            // 
            this.m_ErrorProvider.ContainerControl = this;
            // 
            // m_FlowPanel
            // 
            resources.ApplyResources(this.m_FlowPanel, "m_FlowPanel");
            this.m_FlowPanel.Name = "m_FlowPanel";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_FlowPanel);
            this.Name = "DetectorPage";
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private ErrorProvider m_ErrorProvider;
        /// <summary>
        /// Hosts every created control; its control count decides m_DeactivatePageInWizard in
        /// CreateControls.
        /// </summary>
        private FlowLayoutPanel m_FlowPanel;
    }
}
