/*
 * A method-editor page for a detector channel's pulse-mode settings. It covers the four pulse
 * potentials and widths, the acquisition delay, the filter, the data collection rate and, if the
 * configuration has one, an oven temperature. The constructor rebinds the designer's symbol paths
 * to the real channel and oven names. Initialize must run next: it stores the page and method,
 * wires the page events and builds the controllers. On page enter the channel's activation state
 * is recorded. On leave it is compared with the acquisition checkbox to add or remove an Autozero
 * step in the pre-run stage and to drop the channel's time table steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.ECD3000RS.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.ECD3000RS.EditorPlugIn
{
    /// <summary>
    /// Implements IInitPage, so the editor passes in the page and method later through Initialize.
    /// The parameterless constructor leaves the detector fields null, so only the two-argument
    /// constructor yields a page that Initialize can work with.
    /// </summary>
    internal class PulseModePage : UserControl, IInitPage
    {
        /// <summary>
        /// Assigned in Initialize; every event handler and helper that reaches the page component
        /// depends on it being set first.
        /// </summary>
        private IPage m_Page;
        private IEditMethod m_EditMethod;
        private IDetector m_Detector;
        private DetectorConfiguration m_DetectorConfiguration;
        private PropertyStepTextController m_DCRStepController;
        /// <summary>
        /// Captured on each page enter and read on page leave to tell whether acquisition was
        /// switched on or off during the visit.
        /// </summary>
        private bool m_bChannelActivatedInitially;

        /// <summary>
        /// Reads only the checkbox. When the detector does not have exactly one channel, Initialize
        /// unchecks and disables it, so this stays false.
        /// </summary>
        public bool AcquisitionActivated
        {
            get { return m_chkboxDetectorActive.Checked; }
        }

        // designer only
        public PulseModePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rejects null arguments before anything else touches them.
        /// </summary>
        public PulseModePage(IDetector detector, DetectorConfiguration detectorConfiguration)
        {
            if (detector == null)
                throw new ArgumentNullException("detector");
            if (detectorConfiguration == null)
                throw new ArgumentNullException("detectorConfiguration");

            m_Detector = detector;
            m_DetectorConfiguration = detectorConfiguration;

            // Must run before the renaming below, because InitializeComponent is what sets the
            // design-time symbol paths that get rewritten.
            InitializeComponent();

            // For example, with a single channel named "ECD_A", "ECDRS_1.E1_Potential" becomes
            // "ECD_A.E1_Potential". With zero or several channels the design names are left as
            // they are.
            if (m_Detector.Channels.Count == 1)
                AdjustAllDeviceNames(this, "ECDRS_1", m_Detector.Channels[0].Name);

            // A separate call is needed because the oven controls sit inside m_panelTemperature,
            // and AdjustAllDeviceNames does not descend into nested containers.
            if (m_DetectorConfiguration.TempControlAvailable)
                AdjustAllDeviceNames(m_panelTemperature, "Oven", m_DetectorConfiguration.OvenSymbol);
        }

        #region IInitPage Members
        /// <summary>
        /// The page must implement IPageHelpSupport, because the result of the as-cast is used
        /// directly.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Set help
            (page as IPageHelpSupport).TopicId = HelpTopicIdPage.PulsedAmperometricDetector_Pulse_Mode;

            m_Page = page;
            m_EditMethod = editMethod;

            // Keeps the page's visibility and enabled state in step with the detector's selection
            // from now on; the next two lines set the starting state the same way.
            m_Detector.SelectedChanged += detector_SelectedChanged;

            m_Page.Visible = m_Detector.Selected;
            m_Page.Component.Enabled = m_Detector.Selected;

            m_Page.Component.PageEnterEvent += Component_PageEnterEvent;
            m_Page.Component.PageValidationEvent += Component_PageValidationEvent;
            m_Page.Component.PageLeaveEvent += Component_PageLeaveEvent;

            // DataAcquisitionComponent ties the on/off text boxes and the checkbox to the single
            // channel, and no reference to it is kept here. The constraint controller pairs the
            // pulse-width and acquisition-delay controllers and reports
            // ErrorPulseModeAcquisitionDelay when
            // PulseModeConstraintChecker.AcquisitionDelayConstraint rejects the pair.
            if (m_Detector.Channels.Count == 1)
            {
                new DataAcquisitionComponent(m_Page.Component, m_Detector.Channels[0], m_textBoxAcqOn, m_textBoxAcqOff,
                                             m_chkboxDetectorActive);

                var bcc = new BinaryConstraintController(m_Page.Component, m_Page.Component.Symbol,
                                                               (PropertyStepController)m_propTBoxE1_PulseWidth.Controller, (PropertyStepController)m_propTBoxAcqDelay.Controller);
                bcc.Constraints.Add(new BinaryConstraint(PulseModeConstraintChecker.AcquisitionDelayConstraint, Resources.ErrorPulseModeAcquisitionDelay));
            }
            else
            {
                // With no single channel, the acquisition controls are greyed out and the checkbox
                // is cleared. This keeps AcquisitionActivated false, so validation and page leave
                // make no Autozero or time table changes.
                m_chkboxDetectorActive.Checked = false;
                m_chkboxDetectorActive.Enabled = false;
                m_labelAcqOn.Enabled = false;
                m_textBoxAcqOn.Enabled = false;
                m_labelRangeAcqOn.Enabled = false;
                m_labelAcqOff.Enabled = false;
                m_textBoxAcqOff.Enabled = false;
                m_labelRangeAcqOff.Enabled = false;
            }

            // Must follow the assignment of m_Page, because InitDcrValues reads the
            // Data_Collection_Rate child of m_Page.Component.Symbol.
            InitDcrValues();
            m_DCRStepController = new PropertyStepTextController(m_Page.Component, comboBoxDataCollectionRate, "Data_Collection_Rate");

            // Temperature Controls
            if (m_DetectorConfiguration.TempControlAvailable)
            {
                // The temperature-control checkbox switches the label, text box and range label of
                // the nominal temperature on and off.
                new EnableController(page.Component, (PropertyStepController)propertyStepCheckBoxTempControl.Controller).ControlledItems.AddRange(new Control[] { labelTempNominal, propertyStepTextBoxTempNominal, propertyRangeLabelTempNominal });
            }
            else
                m_panelTemperature.Visible = false;
        }
        #endregion

        /// <summary>
        /// Visibility is reset on every enter, not only in Initialize, so the temperature panel
        /// always follows the configuration.
        /// </summary>
        private void Component_PageEnterEvent(object sender, PageEnterArgs e)
        {
            // Init visibility of temperature controls
            m_panelTemperature.Visible = m_DetectorConfiguration.TempControlAvailable;

            // Unless there is exactly one channel there is nothing to compare on leave, so the
            // channel counts as initially off.
            if (m_Detector.Channels.Count != 1)
            {
                m_bChannelActivatedInitially = false;
                return;
            }

            // Get the method queries from the method
            IMethodQueries methodQueries = m_EditMethod.Queries;

            // This is the baseline that Component_PageLeaveEvent compares with
            // AcquisitionActivated.
            m_bChannelActivatedInitially = methodQueries.IsChannelActivated(m_Detector.Channels[0]);
        }

        /// <summary>
        /// Requires E1 pulse width and acquisition delay to be set together or left empty together,
        /// and checks this only for parameter validation while acquisition is active. For example,
        /// delay set with pulse width empty fails and names E1_PulseWidth; both empty passes.
        /// </summary>
        private void Component_PageValidationEvent(object sender, PageValidationArgs e)
        {
            if (!AcquisitionActivated || e.Context != PageEventContext.Parameter)
                return;

            var pulseWidthConstraint = ((PropertyStepController)m_propTBoxE1_PulseWidth.Controller).SymbolValue as INumericSymbolValue;
            var acquisitionDelayConstraint = ((PropertyStepController)m_propTBoxAcqDelay.Controller).SymbolValue as INumericSymbolValue;

            if (acquisitionDelayConstraint != null && acquisitionDelayConstraint.Value != null)
            {
                if (pulseWidthConstraint == null || pulseWidthConstraint.Value == null)
                {
                    var msg = String.Format(Resources.RecommendedValue, m_DetectorConfiguration.DisplayName("E1_PulseWidth"));
                    e.Fail(msg);
                }
            }
            else if (pulseWidthConstraint != null && pulseWidthConstraint.Value != null)
            {
                var msg = String.Format(Resources.RecommendedValue, m_DetectorConfiguration.DisplayName("AcquisitionDelay"));
                e.Fail(msg);
            }
        }

        /// <summary>
        /// Does nothing on close, when the detector is not selected, or when no device view session
        /// is open. Otherwise it compares the checkbox with the state recorded on enter.
        /// </summary>
        private void Component_PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            if (e.Context == PageEventContext.Close)
                return;     // no change

            if (!m_Detector.Selected || !m_EditMethod.IsDeviceViewSessionOpen)
                return;     // no change

            // In the Invalid context an active acquisition gets its Autozero step whatever the
            // initial state was; CreateAutozeroCommand skips the insert if the step already
            // exists.
            if (e.Context == PageEventContext.Invalid)
            {
                if (AcquisitionActivated)
                    CreateAutozeroCommand(m_Page.Component.Symbol);
            }
            else if (AcquisitionActivated)
            {
                // Switched on during this visit: add the Autozero step.
                if (!m_bChannelActivatedInitially)
                    CreateAutozeroCommand(m_Page.Component.Symbol);
            }
            else if (m_bChannelActivatedInitially)
            {
                // Switched off during this visit: the Autozero step and the channel's time table
                // steps are removed.
                RemoveAutozeroCommand(m_Page.Component.Symbol);

                int cntRemovedSteps = RemoveTimeTableSteps();
                if (cntRemovedSteps > 0)
                {
                    IChannelDescription channel = m_Detector.Channels[0];
                    string msg = string.Format("Channel {1} deactivated, {0} associated time table steps removed from method!", cntRemovedSteps, channel.Name);
                }
            }
        }

        private void detector_SelectedChanged(object sender, System.EventArgs e)
        {
            m_Page.Visible = m_Detector.Selected;
            m_Page.Component.Enabled = m_Detector.Selected;
        }


        /// <summary>
        /// Visits only the direct children of parentControl. For each of the four property control
        /// types it rewrites the leading device name of SymbolPath; any other control is left
        /// alone.
        /// </summary>
        private void AdjustAllDeviceNames(Control parentControl, string designDeviceName, string currentDeviceName)
        {
            foreach (Control item in parentControl.Controls)
            {
                // Parent Control may contain other specialized controls
                // like Gradient On/Off etc.

                // Property CheckBox
                PropertyStepCheckBox propertyCheckBox = item as PropertyStepCheckBox;
                if (propertyCheckBox != null)
                {
                    propertyCheckBox.SymbolPath = AdjustDeviceName(propertyCheckBox.SymbolPath, designDeviceName, currentDeviceName);
                }

                // Property ComboBox
                PropertyStepComboBox propertyComboBox = item as PropertyStepComboBox;
                if (propertyComboBox != null)
                {
                    propertyComboBox.SymbolPath = AdjustDeviceName(propertyComboBox.SymbolPath, designDeviceName, currentDeviceName);
                }

                // Property TextBox
                PropertyStepTextBox propertyStepTextBox = item as PropertyStepTextBox;
                if (propertyStepTextBox != null)
                {
                    propertyStepTextBox.SymbolPath = AdjustDeviceName(propertyStepTextBox.SymbolPath, designDeviceName, currentDeviceName);
                }

                // Range labels
                PropertyRangeLabel propLabel = item as PropertyRangeLabel;
                if (propLabel != null)
                {
                    propLabel.SymbolPath = AdjustDeviceName(propLabel.SymbolPath, designDeviceName, currentDeviceName);
                }
            }
        }
        /// <summary>
        /// Replaces the part before the first dot only when it matches designDeviceName exactly.
        /// "Oven.TempCtrl" with "Oven2" gives "Oven2.TempCtrl". "ECDRS_10.X" does not match
        /// "ECDRS_1", and a path with no dot, such as "Data_Collection_Rate", is returned
        /// unchanged.
        /// </summary>
        private string AdjustDeviceName(string propertyPath, string designDeviceName, string currentDeviceName)
        {
            int indexOfPoint = propertyPath.IndexOf('.');
            if (indexOfPoint < 0)
                return propertyPath;

            if (propertyPath.Substring(0, indexOfPoint) != designDeviceName)
                return propertyPath;

            return currentDeviceName + propertyPath.Substring(indexOfPoint);
        }

        /// <summary>
        /// A list of more than one item counts as already filled, so repeated calls do not add
        /// duplicates.
        /// </summary>
        private void InitDcrValues()
        {
            // if control already inited, do nothing
            if (comboBoxDataCollectionRate.Items.Count > 1)
                return;

            comboBoxDataCollectionRate.Items.Clear();

            // add an empty item since the cbx does not display the value correctly without
            comboBoxDataCollectionRate.Items.Add("");

            // The symbol must have a Data_Collection_Rate child that is an INumericProperty. Its
            // data type formats each configured rate, so the entries match how the property
            // displays values.
            var metaNumeric = (m_Page.Component.Symbol.Child("Data_Collection_Rate") as INumericProperty).DataType;
            foreach (double value in m_DetectorConfiguration.DataCollectionRateValues)
                comboBoxDataCollectionRate.Items.Add(metaNumeric.ToString(value, NumericFormatInfo.DefaultFormat));
        }

        /// <summary>
        /// Returns how many steps it removed: 0 without a session, a configuration stage, or time
        /// steps. A step matches when its symbol is the same object as the channel's child for any
        /// property listed in PropertiesInGrid.
        /// </summary>
        private int RemoveTimeTableSteps()
        {
            if (m_EditMethod == null || !m_EditMethod.IsDeviceViewSessionOpen)
                return 0;

            var lstAbortTimeTableSteps = new List<ISymbolStep>();
            IChannelDescription channel = m_Detector.Channels[0];

            var stage = m_EditMethod.Stages.GetStage(SeparationMethodStage.Configuration, false);
            var timetableSteps = stage != null ? stage.TimeSteps : null;
            if (timetableSteps == null || timetableSteps.Count == 0)
                return 0;

            foreach (var timetableStep in timetableSteps)
            {
                if (timetableStep == null)
                    continue;

                foreach (ISymbolStep step in timetableStep.SymbolSteps)
                {
                    // check all configured properties of grid. Pulse mode controlk page
                    // does not contain all grid stuff.
                    for (int index = 0; index < m_DetectorConfiguration.PropertiesInGrid.Count; index++)
                    {
                        // compare channel-depened-property with method to test
                        if (channel.Symbol.Child(m_DetectorConfiguration.PropertiesInGrid[index].PropertyName) == step.Symbol)
                        {
                            lstAbortTimeTableSteps.Add(step);
                        }
                    }
                }
            }

            // remember cnt before remove
            int cntRemovedSteps = lstAbortTimeTableSteps.Count;

            // Steps are removed only after the scan, so the SymbolSteps collections being
            // enumerated are not changed mid-loop.
            foreach (var step in lstAbortTimeTableSteps)
                step.Remove();

            return cntRemovedSteps;
        }

        /// <summary>
        /// Autozero is optional on the parent symbol. When it exists, the step is put first in the
        /// first pre-run time step, unless a step with the same symbol path is already there, so
        /// repeated page leaves do not stack duplicates.
        /// </summary>
        private void CreateAutozeroCommand(ISymbol parentSymbol)
        {
            if (!m_EditMethod.IsDeviceViewSessionOpen)
                return;

            // optional AUTOZERO
            var symbol = parentSymbol.Child("Autozero");
            if (symbol != null)
            {
                var autozeroStep = m_EditMethod.CreateStep(symbol, m_Page.Component);
                var stage = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.PreRun, true);
                if (FindStepInStage(symbol.Path, stage) == null)
                    stage.SymbolSteps.Insert(0, autozeroStep);
            }
        }

        /// <summary>
        /// Removes at most one step: the first one in the first pre-run time step whose path
        /// matches Autozero. A missing stage or missing Autozero symbol makes this a no-op.
        /// </summary>
        private void RemoveAutozeroCommand(ISymbol parentSymbol)
        {
            if (!m_EditMethod.IsDeviceViewSessionOpen)
                return;

            var symbol = parentSymbol.Child("Autozero");
            var stage = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.PreRun, false);
            if (stage == null || symbol == null)
                return;

            var existingStep = FindStepInStage(symbol.Path, stage);
            if (existingStep != null)
                existingStep.Remove();
        }

        /// <summary>
        /// Linear search by symbol path. Returns null for an empty path, a null stage or no match.
        /// </summary>
        private static ISymbolStep FindStepInStage(string path, ITimeStep stage)
        {
            if (string.IsNullOrEmpty(path) || stage == null)
                return null;

            foreach (var step in stage.SymbolSteps)
                if (step.Symbol.Path == path)
                    return step;

            return null;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PulseModePage));
            separatorLineDataColl = new SeparatorLine();
            m_sepChannelSettings = new SeparatorLine();
            m_panelTemperature = new Panel();
            propertyStepTextBoxTempNominal = new PropertyStepTextBox();
            propertyRangeLabelTempNominal = new PropertyRangeLabel();
            labelTempNominal = new Label();
            propertyStepCheckBoxTempControl = new PropertyStepCheckBox();
            separatorLineTempControl = new SeparatorLine();
            propertyRangeLabelDataCollectionRate = new PropertyRangeLabel();
            comboBoxDataCollectionRate = new ComboBox();
            label8 = new Label();
            m_textBoxAcqOff = new System.Windows.Forms.TextBox();
            m_chkboxDetectorActive = new System.Windows.Forms.CheckBox();
            m_textBoxAcqOn = new System.Windows.Forms.TextBox();
            m_labelAcqOff = new Label();
            m_labelAcqOn = new Label();
            m_propTBoxE1_Potential = new PropertyStepTextBox();
            m_propTBoxE1_PulseWidth = new PropertyStepTextBox();
            m_propTBoxE2_Potential = new PropertyStepTextBox();
            m_propTBoxE2_PulseWidth = new PropertyStepTextBox();
            m_propTBoxE4_PulseWidth = new PropertyStepTextBox();
            m_propTBoxE4_Potential = new PropertyStepTextBox();
            m_propTBoxE3_PulseWidth = new PropertyStepTextBox();
            m_propTBoxE3_Potential = new PropertyStepTextBox();
            m_labelE1 = new Label();
            m_labelE2 = new Label();
            m_labelE4 = new Label();
            m_labelE3 = new Label();
            m_labelPot = new Label();
            m_labelPulseWidth = new Label();
            m_rangePotential = new PropertyRangeLabel();
            m_rangeE4_PulseWidth = new PropertyRangeLabel();
            m_rangeE3_PulseWidth = new PropertyRangeLabel();
            m_rangeE2_PulseWidth = new PropertyRangeLabel();
            m_rangeE1_PulseWidth = new PropertyRangeLabel();
            m_propTBoxAcqDelay = new PropertyStepTextBox();
            m_labelAcqDelay = new Label();
            m_rangeAcqDelay = new PropertyRangeLabel();
            m_rangeFilter = new PropertyRangeLabel();
            m_labelFilter = new Label();
            m_propCBoxFilter = new PropertyStepComboBox();
            m_labelRangeAcqOff = new Label();
            m_labelRangeAcqOn = new Label();
            m_panelTemperature.SuspendLayout();
            SuspendLayout();
            // 
            // separatorLineDataColl
            // 
            separatorLineDataColl.BackColor = Color.Transparent;
            separatorLineDataColl.ForeColor = SystemColors.Desktop;
            separatorLineDataColl.LineColor = Color.LightGray;
            resources.ApplyResources(separatorLineDataColl, "separatorLineDataColl");
            separatorLineDataColl.Name = "separatorLineDataColl";
            separatorLineDataColl.TabStop = false;
            //
            // m_sepChannelSettings
            //
            m_sepChannelSettings.BackColor = Color.Transparent;
            m_sepChannelSettings.ForeColor = SystemColors.Desktop;
            m_sepChannelSettings.LineColor = Color.LightGray;
            resources.ApplyResources(m_sepChannelSettings, "m_sepChannelSettings");
            m_sepChannelSettings.Name = "m_sepChannelSettings";
            m_sepChannelSettings.TabStop = false;
            // 
            // m_panelTemperature
            // 
            m_panelTemperature.Controls.Add(propertyStepTextBoxTempNominal);
            m_panelTemperature.Controls.Add(propertyRangeLabelTempNominal);
            m_panelTemperature.Controls.Add(labelTempNominal);
            m_panelTemperature.Controls.Add(propertyStepCheckBoxTempControl);
            m_panelTemperature.Controls.Add(separatorLineTempControl);
            resources.ApplyResources(m_panelTemperature, "m_panelTemperature");
            m_panelTemperature.Name = "m_panelTemperature";
            // 
            // propertyStepTextBoxTempNominal
            // 
            resources.ApplyResources(propertyStepTextBoxTempNominal, "propertyStepTextBoxTempNominal");
            propertyStepTextBoxTempNominal.Name = "propertyStepTextBoxTempNominal";
            propertyStepTextBoxTempNominal.SymbolPath = "Oven.TemperatureNominal";
            // 
            // propertyRangeLabelTempNominal
            // 
            resources.ApplyResources(propertyRangeLabelTempNominal, "propertyRangeLabelTempNominal");
            propertyRangeLabelTempNominal.Name = "propertyRangeLabelTempNominal";
            propertyRangeLabelTempNominal.SymbolPath = "Oven.TemperatureNominal";
            // 
            // labelTempNominal
            // 
            resources.ApplyResources(labelTempNominal, "labelTempNominal");
            labelTempNominal.Name = "labelTempNominal";
            // 
            // propertyStepCheckBoxTempControl
            // 
            resources.ApplyResources(propertyStepCheckBoxTempControl, "propertyStepCheckBoxTempControl");
            propertyStepCheckBoxTempControl.Name = "propertyStepCheckBoxTempControl";
            propertyStepCheckBoxTempControl.SymbolPath = "Oven.TempCtrl";
            propertyStepCheckBoxTempControl.UseVisualStyleBackColor = true;
            // 
            // separatorLineTempControl
            // 
            separatorLineTempControl.BackColor = Color.Transparent;
            separatorLineTempControl.ForeColor = SystemColors.Desktop;
            separatorLineTempControl.LineColor = Color.LightGray;
            resources.ApplyResources(separatorLineTempControl, "separatorLineTempControl");
            separatorLineTempControl.Name = "separatorLineTempControl";
            separatorLineTempControl.TabStop = false;
            // 
            // propertyRangeLabelDataCollectionRate
            // 
            resources.ApplyResources(propertyRangeLabelDataCollectionRate, "propertyRangeLabelDataCollectionRate");
            propertyRangeLabelDataCollectionRate.Name = "propertyRangeLabelDataCollectionRate";
            propertyRangeLabelDataCollectionRate.SymbolPath = "Data_Collection_Rate";
            // 
            // comboBoxDataCollectionRate
            // 
            comboBoxDataCollectionRate.DropDownHeight = 200;
            comboBoxDataCollectionRate.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDataCollectionRate.FormattingEnabled = true;
            resources.ApplyResources(comboBoxDataCollectionRate, "comboBoxDataCollectionRate");
            comboBoxDataCollectionRate.Name = "comboBoxDataCollectionRate";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // m_textBoxAcqOff
            // 
            resources.ApplyResources(m_textBoxAcqOff, "m_textBoxAcqOff");
            m_textBoxAcqOff.Name = "m_textBoxAcqOff";
            // 
            // m_chkboxDetectorActive
            // 
            resources.ApplyResources(m_chkboxDetectorActive, "m_chkboxDetectorActive");
            m_chkboxDetectorActive.Name = "m_chkboxDetectorActive";
            m_chkboxDetectorActive.UseVisualStyleBackColor = true;
            // 
            // m_textBoxAcqOn
            // 
            resources.ApplyResources(m_textBoxAcqOn, "m_textBoxAcqOn");
            m_textBoxAcqOn.Name = "m_textBoxAcqOn";
            // 
            // m_labelAcqOff
            // 
            resources.ApplyResources(m_labelAcqOff, "m_labelAcqOff");
            m_labelAcqOff.Name = "m_labelAcqOff";
            // 
            // m_labelAcqOn
            // 
            resources.ApplyResources(m_labelAcqOn, "m_labelAcqOn");
            m_labelAcqOn.Name = "m_labelAcqOn";
            // 
            // m_propTBoxE1_Potential
            // 
            resources.ApplyResources(m_propTBoxE1_Potential, "m_propTBoxE1_Potential");
            m_propTBoxE1_Potential.Name = "m_propTBoxE1_Potential";
            m_propTBoxE1_Potential.SymbolPath = "ECDRS_1.E1_Potential";
            // 
            // m_propTBoxE1_PulseWidth
            // 
            resources.ApplyResources(m_propTBoxE1_PulseWidth, "m_propTBoxE1_PulseWidth");
            m_propTBoxE1_PulseWidth.Name = "m_propTBoxE1_PulseWidth";
            m_propTBoxE1_PulseWidth.SymbolPath = "ECDRS_1.E1_PulseWidth";
            // 
            // m_propTBoxE2_Potential
            // 
            resources.ApplyResources(m_propTBoxE2_Potential, "m_propTBoxE2_Potential");
            m_propTBoxE2_Potential.Name = "m_propTBoxE2_Potential";
            m_propTBoxE2_Potential.SymbolPath = "ECDRS_1.E2_Potential";
            // 
            // m_propTBoxE2_PulseWidth
            // 
            resources.ApplyResources(m_propTBoxE2_PulseWidth, "m_propTBoxE2_PulseWidth");
            m_propTBoxE2_PulseWidth.Name = "m_propTBoxE2_PulseWidth";
            m_propTBoxE2_PulseWidth.SymbolPath = "ECDRS_1.E2_PulseWidth";
            // 
            // m_propTBoxE4_PulseWidth
            // 
            resources.ApplyResources(m_propTBoxE4_PulseWidth, "m_propTBoxE4_PulseWidth");
            m_propTBoxE4_PulseWidth.Name = "m_propTBoxE4_PulseWidth";
            m_propTBoxE4_PulseWidth.SymbolPath = "ECDRS_1.E4_PulseWidth";
            // 
            // m_propTBoxE4_Potential
            // 
            resources.ApplyResources(m_propTBoxE4_Potential, "m_propTBoxE4_Potential");
            m_propTBoxE4_Potential.Name = "m_propTBoxE4_Potential";
            m_propTBoxE4_Potential.SymbolPath = "ECDRS_1.E4_Potential";
            // 
            // m_propTBoxE3_PulseWidth
            // 
            resources.ApplyResources(m_propTBoxE3_PulseWidth, "m_propTBoxE3_PulseWidth");
            m_propTBoxE3_PulseWidth.Name = "m_propTBoxE3_PulseWidth";
            m_propTBoxE3_PulseWidth.SymbolPath = "ECDRS_1.E3_PulseWidth";
            // 
            // m_propTBoxE3_Potential
            // 
            resources.ApplyResources(m_propTBoxE3_Potential, "m_propTBoxE3_Potential");
            m_propTBoxE3_Potential.Name = "m_propTBoxE3_Potential";
            m_propTBoxE3_Potential.SymbolPath = "ECDRS_1.E3_Potential";
            // 
            // m_labelE1
            // 
            resources.ApplyResources(m_labelE1, "m_labelE1");
            m_labelE1.Name = "m_labelE1";
            // 
            // m_labelE2
            // 
            resources.ApplyResources(m_labelE2, "m_labelE2");
            m_labelE2.Name = "m_labelE2";
            // 
            // m_labelE4
            // 
            resources.ApplyResources(m_labelE4, "m_labelE4");
            m_labelE4.Name = "m_labelE4";
            // 
            // m_labelE3
            // 
            resources.ApplyResources(m_labelE3, "m_labelE3");
            m_labelE3.Name = "m_labelE3";
            // 
            // m_labelPot
            // 
            resources.ApplyResources(m_labelPot, "m_labelPot");
            m_labelPot.Name = "m_labelPot";
            // 
            // m_labelPulseWidth
            // 
            resources.ApplyResources(m_labelPulseWidth, "m_labelPulseWidth");
            m_labelPulseWidth.Name = "m_labelPulseWidth";
            // 
            // m_rangePotential
            // 
            resources.ApplyResources(m_rangePotential, "m_rangePotential");
            m_rangePotential.Name = "m_rangePotential";
            m_rangePotential.SymbolPath = "ECDRS_1.E1_Potential";
            // 
            // m_rangeE4_PulseWidth
            // 
            resources.ApplyResources(m_rangeE4_PulseWidth, "m_rangeE4_PulseWidth");
            m_rangeE4_PulseWidth.Name = "m_rangeE4_PulseWidth";
            m_rangeE4_PulseWidth.SymbolPath = "ECDRS_1.E4_PulseWidth";
            // 
            // m_rangeE3_PulseWidth
            // 
            resources.ApplyResources(m_rangeE3_PulseWidth, "m_rangeE3_PulseWidth");
            m_rangeE3_PulseWidth.Name = "m_rangeE3_PulseWidth";
            m_rangeE3_PulseWidth.SymbolPath = "ECDRS_1.E3_PulseWidth";
            // 
            // m_rangeE2_PulseWidth
            // 
            resources.ApplyResources(m_rangeE2_PulseWidth, "m_rangeE2_PulseWidth");
            m_rangeE2_PulseWidth.Name = "m_rangeE2_PulseWidth";
            m_rangeE2_PulseWidth.SymbolPath = "ECDRS_1.E2_PulseWidth";
            // 
            // m_rangeE1_PulseWidth
            // 
            resources.ApplyResources(m_rangeE1_PulseWidth, "m_rangeE1_PulseWidth");
            m_rangeE1_PulseWidth.Name = "m_rangeE1_PulseWidth";
            m_rangeE1_PulseWidth.SymbolPath = "ECDRS_1.E1_PulseWidth";
            // 
            // m_propTBoxAcqDelay
            // 
            resources.ApplyResources(m_propTBoxAcqDelay, "m_propTBoxAcqDelay");
            m_propTBoxAcqDelay.Name = "m_propTBoxAcqDelay";
            m_propTBoxAcqDelay.SymbolPath = "ECDRS_1.AcquisitionDelay";
            // 
            // m_labelAcqDelay
            // 
            resources.ApplyResources(m_labelAcqDelay, "m_labelAcqDelay");
            m_labelAcqDelay.Name = "m_labelAcqDelay";
            // 
            // m_rangeAcqDelay
            // 
            resources.ApplyResources(m_rangeAcqDelay, "m_rangeAcqDelay");
            m_rangeAcqDelay.Name = "m_rangeAcqDelay";
            m_rangeAcqDelay.SymbolPath = "ECDRS_1.AcquisitionDelay";
            // 
            // m_rangeFilter
            // 
            resources.ApplyResources(m_rangeFilter, "m_rangeFilter");
            m_rangeFilter.Name = "m_rangeFilter";
            m_rangeFilter.SymbolPath = "ECDRS_1.FilterConstantPulse";
            // 
            // m_labelFilter
            // 
            resources.ApplyResources(m_labelFilter, "m_labelFilter");
            m_labelFilter.Name = "m_labelFilter";
            // 
            // m_propCBoxFilter
            // 
            m_propCBoxFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            m_propCBoxFilter.FormattingEnabled = true;
            resources.ApplyResources(m_propCBoxFilter, "m_propCBoxFilter");
            m_propCBoxFilter.Name = "m_propCBoxFilter";
            m_propCBoxFilter.SymbolPath = "ECDRS_1.FilterConstantPulse";
            // 
            // m_labelRangeAcqOff
            // 
            resources.ApplyResources(m_labelRangeAcqOff, "m_labelRangeAcqOff");
            m_labelRangeAcqOff.Name = "m_labelRangeAcqOff";
            // 
            // m_labelRangeAcqOn
            // 
            resources.ApplyResources(m_labelRangeAcqOn, "m_labelRangeAcqOn");
            m_labelRangeAcqOn.Name = "m_labelRangeAcqOn";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(m_propCBoxFilter);
            Controls.Add(m_rangeFilter);
            Controls.Add(m_labelFilter);
            Controls.Add(m_rangeAcqDelay);
            Controls.Add(m_labelAcqDelay);
            Controls.Add(m_propTBoxAcqDelay);
            Controls.Add(m_rangeE1_PulseWidth);
            Controls.Add(m_rangeE2_PulseWidth);
            Controls.Add(m_rangeE3_PulseWidth);
            Controls.Add(m_rangeE4_PulseWidth);
            Controls.Add(m_rangePotential);
            Controls.Add(m_labelPulseWidth);
            Controls.Add(m_labelPot);
            Controls.Add(m_labelE4);
            Controls.Add(m_labelE3);
            Controls.Add(m_labelE2);
            Controls.Add(m_labelE1);
            Controls.Add(m_propTBoxE4_PulseWidth);
            Controls.Add(m_propTBoxE4_Potential);
            Controls.Add(m_propTBoxE3_PulseWidth);
            Controls.Add(m_propTBoxE3_Potential);
            Controls.Add(m_propTBoxE2_PulseWidth);
            Controls.Add(m_propTBoxE2_Potential);
            Controls.Add(m_propTBoxE1_PulseWidth);
            Controls.Add(m_propTBoxE1_Potential);
            Controls.Add(propertyRangeLabelDataCollectionRate);
            Controls.Add(comboBoxDataCollectionRate);
            Controls.Add(label8);
            Controls.Add(m_textBoxAcqOff);
            Controls.Add(m_chkboxDetectorActive);
            Controls.Add(m_labelRangeAcqOff);
            Controls.Add(m_textBoxAcqOn);
            Controls.Add(m_labelAcqOff);
            Controls.Add(m_labelRangeAcqOn);
            Controls.Add(m_labelAcqOn);
            Controls.Add(m_panelTemperature);
            Controls.Add(m_sepChannelSettings);
            Controls.Add(separatorLineDataColl);
            ForeColor = SystemColors.ControlText;
            Name = "PulseModePage";
            m_panelTemperature.ResumeLayout(false);
            m_panelTemperature.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private SeparatorLine separatorLineDataColl;
        private SeparatorLine m_sepChannelSettings;
        /// <summary>
        /// Holds the oven controls. It is hidden in Initialize and on page enter when the
        /// configuration has no temperature control.
        /// </summary>
        private Panel m_panelTemperature;
        private PropertyStepTextBox propertyStepTextBoxTempNominal;
        private PropertyRangeLabel propertyRangeLabelTempNominal;
        private Label labelTempNominal;
        private PropertyStepCheckBox propertyStepCheckBoxTempControl;
        private SeparatorLine separatorLineTempControl;
        private PropertyRangeLabel propertyRangeLabelDataCollectionRate;
        /// <summary>
        /// A plain ComboBox, not a property control, so AdjustAllDeviceNames skips it.
        /// InitDcrValues fills it, and the PropertyStepTextController created in Initialize binds
        /// it to Data_Collection_Rate.
        /// </summary>
        private ComboBox comboBoxDataCollectionRate;
        private Label label8;
        private System.Windows.Forms.TextBox m_textBoxAcqOff;
        /// <summary>
        /// Backs AcquisitionActivated; page validation and page leave key off its state.
        /// </summary>
        private System.Windows.Forms.CheckBox m_chkboxDetectorActive;
        private System.Windows.Forms.TextBox m_textBoxAcqOn;
        private Label m_labelAcqOff;
        private Label m_labelAcqOn;
        private PropertyStepTextBox m_propTBoxE1_Potential;
        /// <summary>
        /// Together with m_propTBoxAcqDelay, its controller's value feeds both the binary
        /// constraint and the pair check in Component_PageValidationEvent.
        /// </summary>
        private PropertyStepTextBox m_propTBoxE1_PulseWidth;
        private PropertyStepTextBox m_propTBoxE2_Potential;
        private PropertyStepTextBox m_propTBoxE2_PulseWidth;
        private PropertyStepTextBox m_propTBoxE4_PulseWidth;
        private PropertyStepTextBox m_propTBoxE4_Potential;
        private PropertyStepTextBox m_propTBoxE3_PulseWidth;
        private PropertyStepTextBox m_propTBoxE3_Potential;
        private Label m_labelE1;
        private Label m_labelE2;
        private Label m_labelE4;
        private Label m_labelE3;
        private Label m_labelPot;
        private Label m_labelPulseWidth;
        private PropertyRangeLabel m_rangePotential;
        private PropertyRangeLabel m_rangeE4_PulseWidth;
        private PropertyRangeLabel m_rangeE3_PulseWidth;
        private PropertyRangeLabel m_rangeE2_PulseWidth;
        private PropertyRangeLabel m_rangeE1_PulseWidth;
        private PropertyStepTextBox m_propTBoxAcqDelay;
        private Label m_labelAcqDelay;
        private PropertyRangeLabel m_rangeAcqDelay;
        private PropertyRangeLabel m_rangeFilter;
        private Label m_labelFilter;
        private PropertyStepComboBox m_propCBoxFilter;
        private Label m_labelRangeAcqOff;
        private Label m_labelRangeAcqOn;

        #endregion
    }
}
