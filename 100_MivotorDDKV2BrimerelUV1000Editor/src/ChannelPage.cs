/*
 * Builds the channel setup page of a detector method editor, where the user picks which channels
 * are active and edits their Wavelength, Range and Response values. The page reacts to the
 * detector's selection state and to the page's enter and validation events. On validation it
 * checks each active channel's wavelength against the chosen lamp and, in the Validate context,
 * requires every column to have a value. It then keeps the startup Autozero step and the command
 * table in line with which channels are active.
 */
namespace Mivotor.DDK.V2.Brimerel.UV1000.EditorPlugIn
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public class ChannelPage : UserControl, IInitPage
    {
        /// <summary>
        /// The detector is stored here, but the grid and event hookups wait for Initialize, because
        /// they need the page component.
        /// </summary>
        public ChannelPage(IDetector detector)
        {
            InitializeComponent();
            m_Detector = detector;
        }

        #region IInitPage Members

        /// <summary>
        /// Initialize must set m_Page before InitChannelGrid and InitDataCollection run, since both
        /// read m_Page.Component.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_EditorMethod = editMethod;

            // Page visibility and enabled state follow the detector's Selected flag from then on.
            m_Detector.SelectedChanged += DetectorSelectionChanged;

            m_Page.Component.PageEnterEvent += PageEnterEvent;
            m_Page.Component.PageValidationEvent += PageValidationEvent;

            InitChannelGrid();
            InitDataCollection();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Sets up three editable columns for each channel of the detector and listens for
        /// activation changes on each channel editor.
        /// </summary>
        public void InitChannelGrid()
        {
            m_PropertiesToEdit = new List<ChannelGridColumnInfo>();
            m_PropertiesToEdit.Add(new ChannelGridColumnInfo("Wavelength", Properties.Resources.PropertyNameWavelength, true));
            m_PropertiesToEdit.Add(new ChannelGridColumnInfo("Range", Properties.Resources.PropertyNameRange, true));
            m_PropertiesToEdit.Add(new ChannelGridColumnInfo("Response", Properties.Resources.PropertyNameResponse, true));

            // The detector's channels are copied into a new list before they are handed to the
            // grid.
            IList<IChannelDescription> channels = new List<IChannelDescription>(m_Detector.Channels);
            m_ChannelGridControl.Init(m_Page.Component, channels, m_PropertiesToEdit);
            m_ChannelGridControl.AcquisitionTimesVisible = true;

            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                m_ChannelGridControl.ChannelsEditors[i].ActivatedChanged += Channel_ActivationChanged;
            }
            // Holds one flag per channel editor; PageEnterEvent fills it and PageValidationEvent
            // reads it by the same index.
            m_channelActivatedInitially = new bool[m_ChannelGridControl.ChannelsEditors.Count];
        }

        public void InitDataCollection()
        {
            // When the component has no numeric child named Data_Collection_Rate, the rate
            // controls are disabled and m_DcrController stays null. Later code checks for that
            // null.
            INumericProperty dcrSymbol = m_Page.Component.Symbol.Child(SYMBOLDCRNAME) as INumericProperty;
            if (null == dcrSymbol)
            {
                m_labelDCR.Enabled = false;
                m_cboxDCR.Enabled = false;
                m_rangeDCR.Enabled = false;
            }
            else
            {
                m_DcrController = new PropertyStepTextController(m_Page.Component, m_cboxDCR, dcrSymbol);
                // The list is filled only when it holds at most one item, so calling this again
                // does not add duplicate entries.
                if (m_cboxDCR.Items.Count <= 1)
                {
                    //fill DCR combobox
                    m_cboxDCR.Items.Clear();
                    // The first entry is empty, followed by each value in DCRValues formatted by
                    // the symbol's numeric type, so the list has eight entries.
                    m_cboxDCR.Items.Add(string.Empty);
                    ITypeNumeric dcrType = dcrSymbol.DataType;
                    foreach (double dcr in DCRValues)
                    {
                        m_cboxDCR.Items.Add(dcrType.ToString(dcr, NumericFormatInfo.DefaultFormat));
                    }
                }
            }
        }
        #endregion

        #region Property
        /// <summary>
        /// Counts the activated channel editors on each read. Validation uses it to decide when the
        /// last active channel is gone.
        /// </summary>
        public int NumberOfActivatedChannels
        {
            get
            {
                int ret = 0;
                for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
                {
                    if (m_ChannelGridControl.ChannelsEditors[i].Activated)
                    {
                        ret++;
                    }
                }
                return ret;
            }
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// The data collection rates offered in the rate combo box, in ascending order.
        /// </summary>
        private static readonly double[] DCRValues = new double[] { 1, 2, 5, 10, 20, 50, 100 };

        void DetectorSelectionChanged(object sender, EventArgs e)
        {
            m_Page.Visible = m_Detector.Selected;
            m_Page.Component.Enabled = m_Detector.Selected;
        }

        void PageEnterEvent(object sender, PageEnterArgs e)
        {
            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                // Takes a snapshot of each channel's activation on entry so that validation can
                // find channels that were switched off while the page was open.
                m_channelActivatedInitially[i] = m_ChannelGridControl.ChannelsEditors[i].Activated;
            }
            if (null != m_DcrController && null != m_DcrController.SymbolValue)
            {
                m_DcrController.SymbolValue.OnValidation += DCRValue_OnValidation;
            }
            CheckDCRValue();
        }

        /// <summary>
        /// Stops at the first failure. The autozero and time table upkeep after the first loop
        /// therefore runs only when every active channel has passed.
        /// </summary>
        void PageValidationEvent(object sender, PageValidationArgs e)
        {
            int len = m_ChannelGridControl.ChannelsEditors.Count;
            for (int i = 0; i < len; i++)
            {
                if (m_ChannelGridControl.ChannelsEditors[i].Activated)
                {
                    ISymbolValue subSymbol = m_ChannelGridControl.GetSymbolValue("Wavelength", i);
                    if (subSymbol != null)
                    {
                        try
                        {
                            // Any parse or lookup error inside this try is swallowed, so that
                            // channel skips the lamp check and goes straight on to the empty-value
                            // check.
                            double lambda = double.Parse(subSymbol.BindingValue, System.Threading.Thread.CurrentThread.CurrentCulture);
                            // A null lamp value passes every lamp check below.
                            double? lamp = m_ComboBoxActiveLamp.Controller.ValueAsDouble;
                            bool is220nmAvailable = false;
                            if (subSymbol.Symbol is INumericProperty numSymbol)
                            {
                                if (numSymbol.ValueType is ITypeNumeric numericType)
                                {
                                    const double minimum220nm = 190;
                                    // The middle wavelength band is decided by whether the
                                    // wavelength symbol's range starts at exactly 190.
                                    is220nmAvailable = numericType.Range.Minimum == minimum220nm;
                                }
                            }
                            // Three bands: above 380 needs lamp value 2.0; from 366 to 380 needs
                            // 1.0 when the range minimum is 190 and 2.0 otherwise; below 366 needs
                            // 1.0. For example, 370 with minimum 190 and lamp 2.0 fails with the
                            // LampD2 message.
                            if (lambda > TungstenLampWavelengthThreshold)
                            {
                                if (lamp != null && lamp != 2.0)
                                {
                                    string msg = string.Format(Properties.Resources.LampW);
                                    e.Fail(msg);
                                    return;
                                }
                            }
                            else if (lambda >= D2ThreshWavelength)
                            {
                                // operational ambiguity
                                if (is220nmAvailable)
                                {
                                    // first priority:  assume 'intended' value
                                    if (lamp != null && lamp != 1.0)
                                    {
                                        string msg = string.Format(Properties.Resources.LampD2);
                                        e.Fail(msg);
                                        return;
                                    }
                                }
                                else
                                {
                                    // second priority:  avoid conflict
                                    if (lamp != null && lamp != 2.0)
                                    {
                                        string msg = string.Format(Properties.Resources.LampW);
                                        e.Fail(msg);
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                if (lamp != null && lamp != 1.0)
                                {
                                    string msg = string.Format(Properties.Resources.LampD2);
                                    e.Fail(msg);
                                    return;
                                }
                            }
                        }
                        catch { }
                    }
                    // Empty values are only rejected in the Validate context. The first column of
                    // an active channel that has a null or empty binding value fails with that
                    // column's display name.
                    if ((e.Context == PageEventContext.Validate))
                    {
                        foreach (ChannelGridColumnInfo columnInfo in m_PropertiesToEdit)
                        {
                            ISymbolValue columnValue = m_ChannelGridControl.GetSymbolValue(columnInfo.PropertyName, i);
                            if ((columnValue == null) || string.IsNullOrEmpty(columnValue.BindingValue))
                            {
                                string msg = string.Format(Properties.Resources.RecommendedValue, columnInfo.DisplayName);
                                e.Fail(msg);
                                return;
                            }
                        }
                    }
                }
            }

            // Runs in every validation context. Autozero is added for each active channel, but
            // FindStepInStage stops a second copy from being inserted.
            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                IChannelEditor editor = m_ChannelGridControl.ChannelsEditors[i];
                ISymbol detectorParentSymbol = m_Page.Component.Symbol;
                if (editor.Activated)
                {
                    CreateAutozeroCommand(detectorParentSymbol);
                }
                else
                {
                    // The Autozero step is removed only once no channel is left active.
                    if (NumberOfActivatedChannels == 0)
                    {
                        RemoveAutozeroCommand(detectorParentSymbol);
                    }
                    // Only channels that were active on page entry and are inactive now have their
                    // time table steps removed.
                    if (m_channelActivatedInitially[i])
                    {
                        int removedSteps = RemoveTimeTableStepsForDeactivatedChannel(editor);
                        if (removedSteps > 0)
                        {
                            string msg = string.Format("Channel {1} deactivated, {0} associated time table steps removed from method!", removedSteps, editor.Name);
                        }
                    }
                }
            }
        }

        void Component_PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            if (null != m_DcrController && null != m_DcrController.SymbolValue)
            {
                m_DcrController.SymbolValue.OnValidation -= DCRValue_OnValidation;
            }
        }

        /// <summary>
        /// Activation changes in the grid and validation of the DCR value both go through
        /// CheckDCRValue.
        /// </summary>
        void Channel_ActivationChanged(object sender, EventArgs e)
        {
            CheckDCRValue();
        }

        void DCRValue_OnValidation(object sender, ValidationEventArgs e)
        {
            CheckDCRValue();
        }
        #endregion

        #region Autozero

        /// <summary>
        /// Does nothing unless a device view session is open. The Autozero step is placed at the
        /// front of the first startup-setup time step, so it comes before the other startup steps.
        /// </summary>
        void CreateAutozeroCommand(ISymbol parentSymbol)
        {
            if (m_EditorMethod.IsDeviceViewSessionOpen)
            {
                ISymbol autozeroSymbol = parentSymbol.Child("Autozero");
                if (autozeroSymbol != null)
                {
                    ISymbolStep step = m_EditorMethod.CreateStep(autozeroSymbol, m_Page.Component);
                    ITimeStep stage = m_EditorMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.StartupSetup, true);
                    // The step is matched by symbol path, so calling this for several active
                    // channels still leaves a single Autozero step.
                    if (null == FindStepInStage(autozeroSymbol.Path, stage))
                    {
                        stage.SymbolSteps.Insert(0, step);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same path match as CreateAutozeroCommand. Nothing happens when there is no
        /// stage or no Autozero child.
        /// </summary>
        void RemoveAutozeroCommand(ISymbol parentSymbol)
        {
            if (m_EditorMethod.IsDeviceViewSessionOpen)
            {
                ISymbol autozeroSymbol = parentSymbol.Child("Autozero");
                ITimeStep stage = m_EditorMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.StartupSetup, false);
                if (stage != null && autozeroSymbol != null)
                {
                    ISymbolStep step = FindStepInStage(autozeroSymbol.Path, stage);
                    if (step != null)
                    {
                        step.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first step whose symbol path equals the given path by ordinal string
        /// comparison. An empty path, a null stage or no match gives null.
        /// </summary>
        static ISymbolStep FindStepInStage(string path, ITimeStep stage)
        {
            if (string.IsNullOrEmpty(path) || (null == stage))
            {
                return null;
            }

            foreach (ISymbolStep symbolStep in stage.SymbolSteps)
            {
                if (symbolStep.Symbol.Path == path)
                {
                    return symbolStep;
                }
            }
            return null;
        }
        #endregion

        #region Timetable Reaction on channel deavtivation

        /// <summary>
        /// If channel is being deactivated, then check if it has anything in the time table and delete every SymbolStep
        /// that modifies any property of the channel.
        /// </summary>
        /// <returns>The number of channel timetable steps deleted</returns>
        private int RemoveTimeTableStepsForDeactivatedChannel(IChannelEditor editor)
        {
            // Returns 0 without changes when the editor has no channel description, there is no
            // method, or no device view session is open.
            if (null != editor.ChannelDescription && null != m_EditorMethod && m_EditorMethod.IsDeviceViewSessionOpen)
            {
                List<ISymbolStep> stepsToRemove = new List<ISymbolStep>();
                // Only the command table body stage is searched. A missing stage or an empty time
                // table leaves nothing to remove.
                ITimeStepCollection timeTable = m_EditorMethod.Stages.GetStage(SeparationMethodStage.CommandTableBody, false)?.TimeSteps;
                if (timeTable != null && timeTable.Count > 0)
                {
                    foreach (ITimeStep timeStep in timeTable)
                    {
                        if (timeStep == null)
                        {
                            continue;
                        }
                        foreach (ISymbolStep step in timeStep.SymbolSteps)
                        {
                            for (int i = 0; i < m_PropertiesToEdit.Count; i++)
                            {
                                // A step matches when its symbol is one of the channel's
                                // Wavelength, Range or Response children, compared by reference.
                                if (editor.ChannelDescription.Symbol.Child(m_PropertiesToEdit[i].PropertyName) == step.Symbol)
                                {
                                    stepsToRemove.Add(step);
                                }
                            }
                        }
                    }
                }
                // Steps are removed after the search has finished, so the step collections are not
                // changed while they are being enumerated.
                int removedSteps = stepsToRemove.Count;
                foreach (ISymbolStep st in stepsToRemove)
                {
                    st.Remove();
                }
                return removedSteps;
            }
            return 0;
        }
        #endregion

        bool CheckDCRValue()
        {
            return true;
        }
        #region IDispose Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelPage));
            this.m_labelDCR = new System.Windows.Forms.Label();
            this.m_rangeDCR = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_SeparatorDataCollection = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.m_LabelStartSettings = new System.Windows.Forms.Label();
            this.m_ChannelGridControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.ChannelGridControl();
            this.m_SeparatorLineSettings = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.m_cboxDCR = new System.Windows.Forms.ComboBox();
            this.m_CheckBoxZeroOnLambdaChange = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
            this.labelActiveLamp = new System.Windows.Forms.Label();
            this.m_ComboBoxActiveLamp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.SuspendLayout();
            // 
            // m_labelDCR
            // 
            resources.ApplyResources(this.m_labelDCR, "m_labelDCR");
            this.m_labelDCR.Name = "m_labelDCR";
            // 
            // m_rangeDCR
            // 
            resources.ApplyResources(this.m_rangeDCR, "m_rangeDCR");
            this.m_rangeDCR.Name = "m_rangeDCR";
            this.m_rangeDCR.SymbolPath = "Data_Collection_Rate";
            // 
            // m_SeparatorDataCollection
            // 
            resources.ApplyResources(this.m_SeparatorDataCollection, "m_SeparatorDataCollection");
            this.m_SeparatorDataCollection.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorDataCollection.ForeColor = System.Drawing.SystemColors.Desktop;
            this.m_SeparatorDataCollection.LineColor = System.Drawing.Color.LightGray;
            this.m_SeparatorDataCollection.Name = "m_SeparatorDataCollection";
            this.m_SeparatorDataCollection.TabStop = false;
            // 
            // m_LabelStartSettings
            // 
            resources.ApplyResources(this.m_LabelStartSettings, "m_LabelStartSettings");
            this.m_LabelStartSettings.Name = "m_LabelStartSettings";
            // 
            // m_ChannelGridControl
            // 
            this.m_ChannelGridControl.AcquisitionOnEnabled = true;
            this.m_ChannelGridControl.AcquisitionTimesVisible = true;
            resources.ApplyResources(this.m_ChannelGridControl, "m_ChannelGridControl");
            this.m_ChannelGridControl.MinimumSize = new System.Drawing.Size(450, 100);
            this.m_ChannelGridControl.Name = "m_ChannelGridControl";
            // 
            // m_SeparatorLineSettings
            // 
            resources.ApplyResources(this.m_SeparatorLineSettings, "m_SeparatorLineSettings");
            this.m_SeparatorLineSettings.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorLineSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_SeparatorLineSettings.LineColor = System.Drawing.Color.LightGray;
            this.m_SeparatorLineSettings.Name = "m_SeparatorLineSettings";
            this.m_SeparatorLineSettings.TabStop = false;
            // 
            // m_cboxDCR
            // 
            this.m_cboxDCR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboxDCR.FormattingEnabled = true;
            resources.ApplyResources(this.m_cboxDCR, "m_cboxDCR");
            this.m_cboxDCR.Name = "m_cboxDCR";
            // 
            // m_CheckBoxZeroOnLambdaChange
            // 
            resources.ApplyResources(this.m_CheckBoxZeroOnLambdaChange, "m_CheckBoxZeroOnLambdaChange");
            this.m_CheckBoxZeroOnLambdaChange.Name = "m_CheckBoxZeroOnLambdaChange";
            this.m_CheckBoxZeroOnLambdaChange.SymbolPath = "ZeroOnLambdaChange";
            this.m_CheckBoxZeroOnLambdaChange.UseVisualStyleBackColor = true;
            // 
            // labelActiveLamp
            // 
            resources.ApplyResources(this.labelActiveLamp, "labelActiveLamp");
            this.labelActiveLamp.Name = "labelActiveLamp";
            // 
            // m_ComboBoxActiveLamp
            // 
            this.m_ComboBoxActiveLamp.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxActiveLamp, "m_ComboBoxActiveLamp");
            this.m_ComboBoxActiveLamp.Name = "m_ComboBoxActiveLamp";
            this.m_ComboBoxActiveLamp.SymbolPath = "ActiveLamp";
            // 
            // ChannelPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ComboBoxActiveLamp);
            this.Controls.Add(this.labelActiveLamp);
            this.Controls.Add(this.m_CheckBoxZeroOnLambdaChange);
            this.Controls.Add(this.m_cboxDCR);
            this.Controls.Add(this.m_LabelStartSettings);
            this.Controls.Add(this.m_ChannelGridControl);
            this.Controls.Add(this.m_SeparatorLineSettings);
            this.Controls.Add(this.m_SeparatorDataCollection);
            this.Controls.Add(this.m_rangeDCR);
            this.Controls.Add(this.m_labelDCR);
            this.Name = "ChannelPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region Components
        private IContainer components = null;
        #region Controls
        private System.Windows.Forms.Label m_labelDCR;
        private PropertyRangeLabel m_rangeDCR;
        private SeparatorLine m_SeparatorDataCollection;
        private System.Windows.Forms.Label m_LabelStartSettings;
        private ChannelGridControl m_ChannelGridControl;
        private SeparatorLine m_SeparatorLineSettings;
        private System.Windows.Forms.ComboBox m_cboxDCR;
        private PropertyStepCheckBox m_CheckBoxZeroOnLambdaChange;
        private System.Windows.Forms.Label labelActiveLamp;
        private PropertyStepComboBox m_ComboBoxActiveLamp;
        #endregion
        #endregion

        protected const string SYMBOLDCRNAME = "Data_Collection_Rate";

        /// <summary>
        /// Wavelengths above this value fall in the upper band of the lamp check in
        /// PageValidationEvent.
        /// </summary>
        private const double TungstenLampWavelengthThreshold = 380;
        /// <summary>
        /// Wavelengths from this value up to the upper threshold form the middle band, where the
        /// lamp rule depends on the wavelength range minimum.
        /// </summary>
        private const double D2ThreshWavelength = 366;

        private IEditMethod m_EditorMethod;

        private IPage m_Page;
        private readonly IDetector m_Detector;

        private IList<ChannelGridColumnInfo> m_PropertiesToEdit;
        /// <summary>
        /// Indexed like ChannelsEditors. It is filled on page entry and read during validation.
        /// </summary>
        private bool[] m_channelActivatedInitially;

        /// <summary>
        /// Stays null when the component has no Data_Collection_Rate property, so every use checks
        /// for null first.
        /// </summary>
        private PropertyStepTextController m_DcrController;
    }
}
