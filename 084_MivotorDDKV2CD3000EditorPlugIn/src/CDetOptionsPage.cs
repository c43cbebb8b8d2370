/*
 * Backs a detector options page in an instrument method editor, with autozero yes/no, cell heater
 * on/off with set temperature and compensation, data collection rate, and channel selection. The
 * public constructor resolves the cell heater symbol once and keeps it in a read-only field;
 * Initialize must run next, because it stores the page and edit method that every handler reads
 * and it subscribes the page events. In Run mode the page loads its choices from the method on
 * page enter and writes them back on page leave. In Config mode they are written on wizard finish,
 * and only when the detector is selected. Whenever the heater symbol is null, the cell heater
 * group is disabled and all heater code is skipped.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using Brimerel.IC.InstrumentMethod;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.Helpers;
using Mivotor.DDK.V2.CommonPages.Channels;
using IStep = Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IStep;

namespace Mivotor.DDK.V2.CD3000.EditorPlugIn
{
    /// <summary>
    /// Hosted as a page through IInitPage; no page, edit method or event handler exists until
    /// Initialize is called.
    /// </summary>
    public class CDetOptionsPage : UserControl, IInitPage
    {
        #region Constructors
        /// <summary>
        /// Builds the child controls only; the public constructor chains here so the controls exist
        /// before it configures them.
        /// </summary>
        protected CDetOptionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binding the combobox to the fixed Yes/No array makes index 0 mean "run autozero" and
        /// index 1 mean "do not", which InitAutoZero and CommitAutoZero rely on.
        /// </summary>
        public CDetOptionsPage(IDetector detector)
            : this()
        {
            if (detector == null)
                throw new ArgumentNullException("detector");
            m_Detector = detector;
            m_DeviceSymbol = m_Detector.Symbol;

            // Set the data source for the Autozero combobox
            m_CBox_AutoZero.DataSource = m_AutoZeroChoices;

            //bug 13582 MS9 requries Temperature control for Cell Heaters
            m_CellHeaterSymbol = GetCellHeaterSymbol(m_DeviceSymbol);

            // Initialize symbol paths for the ChannelControl
            InitSymbolPaths();
        }

        /// <summary>
        /// Tries four places in turn and stops at the first hit: a child named CellHeater, a device
        /// of type CellHeater found through Util, a child named Cell2Heater, and finally the first
        /// child that has a ReadyTempDelta child. Returns null when all four fail, and callers
        /// treat that as "no cell heater".
        /// </summary>
        static ISymbol GetCellHeaterSymbol(ISymbol deviceSymbol)
        {
            ISymbol cellHeaterSymbol = deviceSymbol.Child(PropertyName.CellHeater);
            if (cellHeaterSymbol == null)
            {
                IDevice device;
                if (Util.TryGetDeviceByDeviceType(deviceSymbol, DeviceType.CellHeater, out device))
                    cellHeaterSymbol = device;
                if (cellHeaterSymbol == null)
                {
                    cellHeaterSymbol = deviceSymbol.Child(PropertyName.Cell2Heater);
                    if (cellHeaterSymbol == null)
                        cellHeaterSymbol = deviceSymbol.Children.FirstOrDefault(symbol => symbol.Child(PropertyName.ReadyTempDelta) != null);
                }
            }
            return cellHeaterSymbol;
        }
        #endregion

        #region IInitPage Members
        /// <summary>
        /// The order of work matters: events are wired first, then the autozero and heater controls
        /// are loaded, and only after that are the temperature controllers built, since those need
        /// m_Page.Component.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_EditMethod = editMethod;

            // Add handlers
            ((IPageHelpSupport)m_Page).TopicId = DDKHelpTopicID.Plugin_CDet_OptionsPage;

            // Modes other than Run and Config get neither a load-on-enter nor a commit-on-finish
            // handler; only leave and validation are wired for them.
            switch (m_EditMethod.Mode)
            {
                case EditMode.Run:
                    m_Page.Component.PageEnterEvent += OnPageEnter;
                    break;
                case EditMode.Config:
                    m_Page.Component.WizardFinishEvent += OnWizardFinish;
                    break;
            }

            m_Page.Component.PageLeaveEvent += OnPageLeave;
            m_Page.Component.PageValidationEvent += OnPageValidation;

            //Init autozero
            InitAutoZero();

            // ChannelControl
            m_ChannelControl.InitializeChannels(m_Page, m_EditMethod);

            // Initialize cell heater on/off
            InitCellHeater_Mode();

            // The set-temperature controller is bound to a path made of the heater name, as in
            // "CellHeater.TemperatureSet". The compensation path is used as it stands.
            if (m_CellHeaterSymbol != null)
            {
                m_TempController = new PropertyStepTextController(m_Page.Component, m_CellHeater_Temp, m_CellHeaterSymbol.Name + ".TemperatureSet");
                m_TempCompController = new PropertyStepTextController(m_Page.Component, m_CellHeater_TempComp, PropertyName.Temperature_Compensation);

                if ((m_CellHeater_Temp != null) && (m_TempController.EditorComponent != null))
                {
                    m_TempController.EditorComponent.Enabled = m_CellHeater_Temp.Enabled;
                    // The heater is looked up again by name under the page component's symbol. A
                    // heater found through the device search may not sit there, and in that case
                    // the up/down control keeps its designer limits.
                    ISymbol cellHeaterSymbol = m_Page.Component.Symbol.Child(m_CellHeaterSymbol.Name);
                    if (cellHeaterSymbol != null)
                    {
                        // Both limits come from the numeric type's range and are cast to decimal,
                        // so NumericUpDown rejects values the property would reject.
                        m_CellHeater_Temp.Minimum = (decimal)(((cellHeaterSymbol.Child("TemperatureSet") as INumericProperty)).ValueType as ITypeNumeric).Range.Minimum;
                        m_CellHeater_Temp.Maximum = (decimal)(((cellHeaterSymbol.Child("TemperatureSet") as INumericProperty)).ValueType as ITypeNumeric).Range.Maximum;
                    }
                }
                if ((m_CellHeater_TempComp != null) && (m_TempCompController.EditorComponent != null))
                {
                    m_TempCompController.EditorComponent.Enabled = m_CellHeater_TempComp.Enabled;

                    m_CellHeater_TempComp.Minimum = (decimal)((m_Page.Component.Symbol.Child(PropertyName.Temperature_Compensation) as INumericProperty).ValueType as ITypeNumeric).Range.Minimum;
                    m_CellHeater_TempComp.Maximum = (decimal)((m_Page.Component.Symbol.Child(PropertyName.Temperature_Compensation) as INumericProperty).ValueType as ITypeNumeric).Range.Maximum;
                }
                m_TempController.ShowHelpBubble = false;
                m_TempCompController.ShowHelpBubble = false;
            }

            m_DataCollectionRate.Controller.ShowHelpBubble = false;

            // A read-only rate can't be picked from the list, so the combobox becomes editable
            // text to show the current value even when that value matches no item.
            var dcr_NumProp = m_Page.Component.Symbol.Child(PropertyName.Data_Collection_Rate) as INumericProperty;
            if (!dcr_NumProp.Writeable)
            {
                m_DataCollectionRate.DropDownStyle = ComboBoxStyle.DropDown;
                m_DataCollectionRate.Text = dcr_NumProp.Value.ToString();
            }

            m_Detector.SelectedChanged += OnDetectorSelectedChanged;
        }
        #endregion

        #region Init
        private void InitSymbolPaths()
        {
            InitSymbolPaths_CellHeater();
        }

        /// <summary>
        /// Keeps only the last two segments of the set-temperature path, so
        /// "A.CellHeater.TemperatureSet" becomes "CellHeater.TemperatureSet"; paths of one or two
        /// segments are kept whole. With no heater or no TemperatureSet child, the range label
        /// keeps its designer path "TemperatureSet".
        /// </summary>
        private void InitSymbolPaths_CellHeater()
        {
            if (m_CellHeaterSymbol == null)
                return;
            var symbol = m_CellHeaterSymbol.Child("TemperatureSet");
            if (symbol == null)
                return;
            string symbolPath1 = symbol.Path;
            string[] parts = symbolPath1.Split('.');
            if (parts.Length > 2)
            {
                symbolPath1 = parts[parts.Length - 2] + "." + parts[parts.Length - 1];
            }

            m_CellHeater_Temp_Range.SymbolPath = symbolPath1;
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Channel scripts are written in every mode. Autozero and heater mode are committed here
        /// only in Run mode, because Config mode commits them in OnWizardFinish.
        /// </summary>
        private void OnPageLeave(object sender, PageLeaveArgs e)
        {
            if (m_EditMethod.Mode == EditMode.Run)
            {
                CommitAutoZero();
                CommitCellHeater_Mode();
                // commit channel state to script
                m_ChannelControl.WriteScripts();
            }
            else {
                // when page leaves, commit channel state to script
                m_ChannelControl.WriteScripts();
            }
        }

        /// <summary>
        /// Reloads from the method on every entry, so edits made elsewhere since the last visit are
        /// shown.
        /// </summary>
        private void OnPageEnter(object sender, PageEnterArgs e)
        {
            // after page entered
            if (m_EditMethod.Mode == EditMode.Run)
            {
                InitAutoZero();
                InitCellHeater_Mode();
            }
        }
        
        /// <summary>
        /// An unselected detector leaves its autozero and heater mode steps as they are.
        /// </summary>
        private void OnWizardFinish(object sender, EventArgs e)
        {
            if (m_Detector.Selected)
            {
                CommitAutoZero();
                CommitCellHeater_Mode();
            }
        }

        /// <summary>
        /// Blocks leaving the page only when channels exist, none is selected, and the user
        /// declines to continue. Fail is passed an empty message.
        /// </summary>
        private void OnPageValidation(object sender, PageValidationArgs e)
        {
            // if there are channels
            if (m_ChannelControl.ChannelCount > 0 && m_ChannelControl.NoChannelSelected)    // and there are no channels selected
            {
                // ask if the user wants to continue
                if (!m_ChannelControl.UserWantContinue())
                {
                    // Don't want to continue, stay on this page
                    e.Fail(string.Empty); // system displays on message box with cancel button
                }
            }

        }

        /// <summary>
        /// Config mode shows Yes when the device has an Autozero command. Run mode shows Yes only
        /// when an autozero step is already in the prepare-run stage. Any other mode shows No.
        /// Errors are traced and rethrown.
        /// </summary>
        private void InitAutoZero()
        {
            try
            {
                bool autoZeroExists = false;
                if (m_EditMethod.Mode == EditMode.Config)
                {
                    // check if autozero command is in the DetectorSetup stage commands
                    if (m_DeviceSymbol.Child(CommandName.AutoZero) is ICommand)
                        autoZeroExists = true;
                }
                else if (m_EditMethod.Mode == EditMode.Run)
                {
                    ITimeStep timeStep = DDKHelper.PrepareRunStage(m_EditMethod);
                    ISymbolStep autoZeroStep = DDKHelper.FindStepInStage(m_DeviceSymbol.Child(CommandName.AutoZero).Path, timeStep);
                    if (autoZeroStep != null)
                        autoZeroExists = true;
                }

                // Set the data source selection
                m_CBox_AutoZero.SelectedIndex = autoZeroExists ? 0 : 1;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Config mode reads the Mode property's current value; Run mode reads the value of the
        /// Mode step in the instrument setup stage. Errors disable the whole heater group instead
        /// of propagating.
        /// </summary>
        private void InitCellHeater_Mode()
        {
            m_GroupBox_CellHeater.Enabled = (m_CellHeaterSymbol != null);

            if (m_CellHeaterSymbol == null)
                return;
            try
            {
                ISymbol modeSymbol = m_CellHeaterSymbol.Child(PropertyName.Mode);
                INumericProperty numericProperty = modeSymbol as INumericProperty;

                #region Bug 18502
                // Stays null in Run mode when the setup stage has no Mode step, which leaves both
                // radio buttons unchecked.
                double? val = null;
                //Bug 19389 - when out of offline, set val to value of mode as is
                if (m_EditMethod.Mode == EditMode.Config)
                {
                    val = numericProperty.Value;
                }
                else if (m_EditMethod.Mode == EditMode.Run)
                {
                    ITimeStep timeStep = DDKHelper.InstrumentSetupStage(m_EditMethod);
                    IPropertyStep step = DDKHelper.FindStepInStage(numericProperty.Path, timeStep) as IPropertyStep;
                    if (step != null)
                    {
                        val = (step.SymbolValue as INumericSymbolValue).Value;
                    }
                }
                #endregion

                ITypeNumeric typeNumeric = (numericProperty as IProperty).ValueType as ITypeNumeric;
                // The HasValue test is needed because GetValueOrDefault yields 0 for a missing
                // value. If "Off" had discrete value 0, then without it a method with no Mode step
                // would show Off checked.
                m_CellHeater_On.Checked = (typeNumeric.DiscreteValues.FindByName("On").Value == val.GetValueOrDefault() && val.HasValue);
                m_CellHeater_Off.Checked = (typeNumeric.DiscreteValues.FindByName("Off").Value == val.GetValueOrDefault() && val.HasValue);
                UpdateControl_CellHeater_Temperature();
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
                m_GroupBox_CellHeater.Enabled = false;
            }
        }

        /// <summary>
        /// Reconciles the prepare-run stage with the combobox. Index 1 removes an existing autozero
        /// step; otherwise a step is added only when none exists, so repeated commits never
        /// duplicate it. Errors are traced and rethrown.
        /// </summary>
        private void CommitAutoZero()
        {
            try
            {
                ITimeStep timeStep = DDKHelper.PrepareRunStage(m_EditMethod);
                ISymbolStep autoZeroStep = DDKHelper.FindStepInStage(m_DeviceSymbol.Child(CommandName.AutoZero).Path, timeStep);

                if (m_CBox_AutoZero.SelectedIndex == 1)   // not to run autozero
                {
                    if (autoZeroStep != null)
                        autoZeroStep.Remove();
                }
                else           // run autozero
                {
                    if (autoZeroStep == null)
                    {
                        // The step is created from the page component's own Autozero command,
                        // while the search above uses the device symbol's path.
                        ICommand autoZeroCommand = m_Page.Component.Symbol.Child(CommandName.AutoZero) as ICommand;
                        ICommandStep step = m_Page.Component.CreateStep(autoZeroCommand) as ICommandStep;
                        timeStep.SymbolSteps.Add(step);
                    }
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Writes the radio choice into the instrument setup stage as a Mode step. Errors are only
        /// traced, unlike CommitAutoZero.
        /// </summary>
        private void CommitCellHeater_Mode()
        {
            if (m_CellHeaterSymbol == null)
                return;
            try
            {
                ITimeStep timeStep = DDKHelper.InstrumentSetupStage(m_EditMethod);

                ISymbol modeSymbol = m_CellHeaterSymbol.Child(PropertyName.Mode);
                IPropertyStep modeStep = DDKHelper.FindStepInStage(modeSymbol.Path, timeStep) as IPropertyStep;
                // Enabled reads false whenever the group box is disabled, so a failed
                // InitCellHeater_Mode or a missing heater removes any Mode step here.
                if (!m_CellHeater_On.Enabled)
                {
                    if (modeStep != null)
                        modeStep.Remove();
                    return;
                }
                INumericProperty numericProperty = modeSymbol as INumericProperty;
                ITypeNumeric typeNumeric = (numericProperty as IProperty).ValueType as ITypeNumeric;
                // Off is written whenever On is unchecked, including when neither button is
                // checked.
                double val = (m_CellHeater_On.Checked ? typeNumeric.DiscreteValues.FindByName("On").Value : typeNumeric.DiscreteValues.FindByName("Off").Value);

                if (modeStep == null)
                {
                    modeStep = m_Page.Component.CreateStep(numericProperty) as IPropertyStep;
                    modeStep.SymbolValue.BindingValue = val.ToString(CultureInfo.CurrentCulture);
                    // Inserting at the TemperatureSet step's index puts Mode just ahead of it.
                    // When no such step exists, Mode goes at the end.
                    int index = DDKHelper.GetStepInStageIndex(m_CellHeaterSymbol.Child("TemperatureSet").Path, timeStep);
                    if (index >= 0)
                        timeStep.SymbolSteps.Insert(index, modeStep);
                    else
                        timeStep.SymbolSteps.Add(modeStep);
                }
                else
                {
                    // Writing only on change avoids touching an unchanged binding; the value is
                    // formatted in the current culture on both paths.
                    string bindingVal = val.ToString(CultureInfo.CurrentCulture);
                    if (modeStep.SymbolValue.BindingValue != bindingVal)
                        modeStep.SymbolValue.BindingValue = bindingVal;
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }

        private void OnCellHeater_On_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControl_CellHeater_Temperature();
        }


        /// <summary>
        /// Disabling the panel also raises EnabledChanged on both up/down controls inside it, which
        /// drives OnCellTempEnabledChanged and OnTempCompEnabledChanged.
        /// </summary>
        private void UpdateControl_CellHeater_Temperature()
        {
            //two controls under m_CellHeater_Temperature_Control. Cell Heater temp and Temp Comp
            m_CellHeater_Temperature_Control.Enabled = m_CellHeater_On.Checked;

        }

        /// <summary>
        /// Uses the edit method reached through the page component. Outside Config mode, selection
        /// changes have no effect on the page.
        /// </summary>
        private void OnDetectorSelectedChanged(object sender, EventArgs e)
        {
            // turn off/on the page
            if (m_Page.Component.EditMethod.Mode == EditMode.Config)
            {
                m_Page.Visible = m_Detector.Selected;
                m_ChannelControl.NoDetector = !m_Detector.Selected;
            }
        }
        #endregion

        #region Field
        /// <summary>
        /// The order is fixed: index 0 is Yes and index 1 is No.
        /// </summary>
        private static readonly string[] m_AutoZeroChoices = { "Yes", "No" };
        private IPage m_Page;
        private IEditMethod m_EditMethod;
        private readonly IDetector m_Detector;
        private readonly ISymbol m_DeviceSymbol;
        /// <summary>
        /// May be null; every heater path checks it before use.
        /// </summary>
        private readonly ISymbol m_CellHeaterSymbol;    //Bug 14221:
        /// <summary>
        /// Both controllers stay null until Initialize finds a heater, so the EnabledChanged
        /// handlers test for null.
        /// </summary>
        private PropertyStepTextController m_TempController;
        private PropertyStepTextController m_TempCompController;
        #endregion

        #region Hardcode Path
        /// <summary>
        /// Names passed to Child when looking up commands, devices and properties by name.
        /// </summary>
        private static class CommandName
        {
            public const string AutoZero = "Autozero";
        }

        private static class DeviceType		//Bug 14221:
        {
            public const string CellHeater = "CellHeater";
        }

        private static class PropertyName		//Bug 14221: change some hardcoded properties to INST Device specific
        {
            public const string CellHeater = "CellHeater";
            public const string Cell2Heater = "Cell2Heater";
            public const string Mode = "Mode";
            public const string TemperatureSet = "TemperatureSet";
            public const string Temperature_Compensation = "Temperature_Compensation";
            public const string Data_Collection_Rate = "Data_Collection_Rate";
            public const string ReadyTempDelta = "ReadyTempDelta";
        }
        #endregion

        /// <summary>
        /// Copies the up/down control's enabled state onto the controller's editor. When the
        /// control is re-enabled with an empty text box, the property's current value is put back
        /// in. Does nothing before Initialize has built the controller.
        /// </summary>
        private void OnCellTempEnabledChanged(object sender, EventArgs e)
        {
            //all this because ChamelEditor does not yet implement enable/disable propertystep view
            //Workaround until V7.3
            if ((m_TempController != null) && (m_TempController.EditorComponent != null) && (m_CellHeater_Temp != null))
            {
                m_TempController.EditorComponent.Enabled = m_CellHeater_Temp.Enabled;

                // bug(16431)V7.01 - Cell heater controls values once disabled and re-enabled do not update
                if ((m_CellHeater_Temp.Controls != null) && (m_CellHeater_Temp.Controls.Count > 1) && (m_CellHeater_Temp.Enabled))
                {
                    var ctrl = m_CellHeater_Temp.Controls[1] as TextBox;        // the first control is the up/down(+/-) control
                    if ((ctrl != null) && (string.IsNullOrEmpty(ctrl.Text)) && (m_TempController.SymbolValue != null))
                    {
                        var numProp = m_TempController.SymbolValue.Symbol as INumericProperty;
                        if (numProp != null)
                            ctrl.Text = numProp.Value.ToString();
                    }
                }
            }

        }
        /// <summary>
        /// Does the same as OnCellTempEnabledChanged, for the temperature compensation input and
        /// its controller.
        /// </summary>
        private void OnTempCompEnabledChanged(object sender, EventArgs e)
        {
            if ((m_TempCompController != null) && (m_TempCompController.EditorComponent != null) && (m_CellHeater_TempComp != null))
            {
                m_TempCompController.EditorComponent.Enabled = m_CellHeater_TempComp.Enabled;

                // bug(16431)V7.01 - Cell heater controls values once disabled and re-enabled do not update
                if ((m_CellHeater_TempComp.Controls != null) && (m_CellHeater_TempComp.Controls.Count > 1) && (m_CellHeater_TempComp.Enabled))
                {
                    var ctrl = m_CellHeater_TempComp.Controls[1] as TextBox;        // the first control is the up/down(+/-) control
                    if ((ctrl != null) && (string.IsNullOrEmpty(ctrl.Text)) && (m_TempCompController.SymbolValue != null))
                    {
                        var numProp = m_TempCompController.SymbolValue.Symbol as INumericProperty;
                        if (numProp != null)
                            ctrl.Text = numProp.Value.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// COmmon code to handler on get focus for "numericUpDown" controls.
        /// selects the entire content 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNumericUpDownControlEnter(object sender, EventArgs e)
        {
            // Senders that are not NumericUpDown are ignored.
            NumericUpDown numUpDown = sender as NumericUpDown;
            if (numUpDown != null)
                numUpDown.Select(0, numUpDown.Text.Length);
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        private Label m_DataCollectionRate_Label;
        private Label m_DataCollectionRate_Unit;
        private Label m_Label_AutoZero;
        private PropertyStepComboBox m_DataCollectionRate;
        private ComboBox m_CBox_AutoZero;
        private GroupBox m_GroupBox_CellHeater;
        private Label m_CellHeater_TempComp_Label;
        private RadioButton m_CellHeater_Off;
        private RadioButton m_CellHeater_On;
        private NumericUpDown m_CellHeater_Temp;
        private Label m_CellHeater_Temp_Label;
        private Panel m_CellHeater_Temperature_Control;
        private ChannelControl m_ChannelControl;
        private NumericUpDown m_CellHeater_TempComp;
        private PropertyRangeLabel m_Rise_Time_Range;
        private Label m_Rise_Time_Label;
        private PropertyStepTextBox m_Rise_Time;
        private PropertyRangeLabel m_CellHeater_TempComp_Range;
        private PropertyRangeLabel m_CellHeater_Temp_Range;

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
        /// On and Off share the group box as their parent, so WinForms keeps them mutually
        /// exclusive. Only On needs a CheckedChanged handler, because any switch changes its state.
        /// The SymbolPath strings set here bind the property-step controls and range labels by
        /// name.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CDetOptionsPage));
            this.m_DataCollectionRate_Label = new System.Windows.Forms.Label();
            this.m_DataCollectionRate_Unit = new System.Windows.Forms.Label();
            this.m_Label_AutoZero = new System.Windows.Forms.Label();
            this.m_DataCollectionRate = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_CBox_AutoZero = new System.Windows.Forms.ComboBox();
            this.m_GroupBox_CellHeater = new System.Windows.Forms.GroupBox();
            this.m_CellHeater_Temp_Range = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_CellHeater_TempComp_Range = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_CellHeater_Temperature_Control = new System.Windows.Forms.Panel();
            this.m_CellHeater_Temp = new System.Windows.Forms.NumericUpDown();
            this.m_CellHeater_Temp_Label = new System.Windows.Forms.Label();
            this.m_CellHeater_TempComp = new System.Windows.Forms.NumericUpDown();
            this.m_CellHeater_TempComp_Label = new System.Windows.Forms.Label();
            this.m_CellHeater_Off = new System.Windows.Forms.RadioButton();
            this.m_CellHeater_On = new System.Windows.Forms.RadioButton();
            this.m_Rise_Time_Range = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_Rise_Time_Label = new System.Windows.Forms.Label();
            this.m_Rise_Time = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.m_ChannelControl = new Mivotor.DDK.V2.CommonPages.Channels.ChannelControl();
            this.m_GroupBox_CellHeater.SuspendLayout();
            this.m_CellHeater_Temperature_Control.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CellHeater_Temp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_CellHeater_TempComp)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DataCollectionRate_Label
            // 
            resources.ApplyResources(this.m_DataCollectionRate_Label, "m_DataCollectionRate_Label");
            this.m_DataCollectionRate_Label.Name = "m_DataCollectionRate_Label";
            // 
            // m_DataCollectionRate_Unit
            // 
            resources.ApplyResources(this.m_DataCollectionRate_Unit, "m_DataCollectionRate_Unit");
            this.m_DataCollectionRate_Unit.Name = "m_DataCollectionRate_Unit";
            // 
            // m_Label_AutoZero
            // 
            resources.ApplyResources(this.m_Label_AutoZero, "m_Label_AutoZero");
            this.m_Label_AutoZero.Name = "m_Label_AutoZero";
            // 
            // m_DataCollectionRate
            // 
            this.m_DataCollectionRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_DataCollectionRate.FormattingEnabled = true;
            this.m_DataCollectionRate.Items.AddRange(new object[] {
            resources.GetString("m_DataCollectionRate.Items")});
            resources.ApplyResources(this.m_DataCollectionRate, "m_DataCollectionRate");
            this.m_DataCollectionRate.Name = "m_DataCollectionRate";
            this.m_DataCollectionRate.SymbolPath = "Data_Collection_Rate";
            // 
            // m_CBox_AutoZero
            // 
            this.m_CBox_AutoZero.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_CBox_AutoZero.FormattingEnabled = true;
            resources.ApplyResources(this.m_CBox_AutoZero, "m_CBox_AutoZero");
            this.m_CBox_AutoZero.Name = "m_CBox_AutoZero";
            // 
            // m_GroupBox_CellHeater
            // 
            this.m_GroupBox_CellHeater.Controls.Add(this.m_CellHeater_Temp_Range);
            this.m_GroupBox_CellHeater.Controls.Add(this.m_CellHeater_TempComp_Range);
            this.m_GroupBox_CellHeater.Controls.Add(this.m_CellHeater_Temperature_Control);
            this.m_GroupBox_CellHeater.Controls.Add(this.m_CellHeater_Off);
            this.m_GroupBox_CellHeater.Controls.Add(this.m_CellHeater_On);
            resources.ApplyResources(this.m_GroupBox_CellHeater, "m_GroupBox_CellHeater");
            this.m_GroupBox_CellHeater.Name = "m_GroupBox_CellHeater";
            this.m_GroupBox_CellHeater.TabStop = false;
            // 
            // m_CellHeater_Temp_Range
            // 
            resources.ApplyResources(this.m_CellHeater_Temp_Range, "m_CellHeater_Temp_Range");
            this.m_CellHeater_Temp_Range.Name = "m_CellHeater_Temp_Range";
            this.m_CellHeater_Temp_Range.SymbolPath = "TemperatureSet";
            // 
            // m_CellHeater_TempComp_Range
            // 
            resources.ApplyResources(this.m_CellHeater_TempComp_Range, "m_CellHeater_TempComp_Range");
            this.m_CellHeater_TempComp_Range.Name = "m_CellHeater_TempComp_Range";
            this.m_CellHeater_TempComp_Range.SymbolPath = "Temperature_Compensation";
            // 
            // m_CellHeater_Temperature_Control
            // 
            this.m_CellHeater_Temperature_Control.Controls.Add(this.m_CellHeater_Temp);
            this.m_CellHeater_Temperature_Control.Controls.Add(this.m_CellHeater_Temp_Label);
            this.m_CellHeater_Temperature_Control.Controls.Add(this.m_CellHeater_TempComp);
            this.m_CellHeater_Temperature_Control.Controls.Add(this.m_CellHeater_TempComp_Label);
            resources.ApplyResources(this.m_CellHeater_Temperature_Control, "m_CellHeater_Temperature_Control");
            this.m_CellHeater_Temperature_Control.Name = "m_CellHeater_Temperature_Control";
            // 
            // m_CellHeater_Temp
            // 
            this.m_CellHeater_Temp.DecimalPlaces = 1;
            resources.ApplyResources(this.m_CellHeater_Temp, "m_CellHeater_Temp");
            this.m_CellHeater_Temp.Name = "m_CellHeater_Temp";
            this.m_CellHeater_Temp.EnabledChanged += new System.EventHandler(this.OnCellTempEnabledChanged);
            this.m_CellHeater_Temp.Enter += new System.EventHandler(this.OnNumericUpDownControlEnter);
            // 
            // m_CellHeater_Temp_Label
            // 
            resources.ApplyResources(this.m_CellHeater_Temp_Label, "m_CellHeater_Temp_Label");
            this.m_CellHeater_Temp_Label.Name = "m_CellHeater_Temp_Label";
            // 
            // m_CellHeater_TempComp
            // 
            this.m_CellHeater_TempComp.DecimalPlaces = 1;
            this.m_CellHeater_TempComp.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.m_CellHeater_TempComp, "m_CellHeater_TempComp");
            this.m_CellHeater_TempComp.Name = "m_CellHeater_TempComp";
            this.m_CellHeater_TempComp.EnabledChanged += new System.EventHandler(this.OnTempCompEnabledChanged);
            this.m_CellHeater_TempComp.Enter += new System.EventHandler(this.OnNumericUpDownControlEnter);
            // 
            // m_CellHeater_TempComp_Label
            // 
            resources.ApplyResources(this.m_CellHeater_TempComp_Label, "m_CellHeater_TempComp_Label");
            this.m_CellHeater_TempComp_Label.Name = "m_CellHeater_TempComp_Label";
            // 
            // m_CellHeater_Off
            // 
            resources.ApplyResources(this.m_CellHeater_Off, "m_CellHeater_Off");
            this.m_CellHeater_Off.Name = "m_CellHeater_Off";
            this.m_CellHeater_Off.TabStop = true;
            this.m_CellHeater_Off.UseVisualStyleBackColor = true;
            // 
            // m_CellHeater_On
            // 
            resources.ApplyResources(this.m_CellHeater_On, "m_CellHeater_On");
            this.m_CellHeater_On.Name = "m_CellHeater_On";
            this.m_CellHeater_On.TabStop = true;
            this.m_CellHeater_On.UseVisualStyleBackColor = true;
            this.m_CellHeater_On.CheckedChanged += new System.EventHandler(this.OnCellHeater_On_CheckedChanged);
            // 
            // m_Rise_Time_Range
            // 
            resources.ApplyResources(this.m_Rise_Time_Range, "m_Rise_Time_Range");
            this.m_Rise_Time_Range.Name = "m_Rise_Time_Range";
            this.m_Rise_Time_Range.SymbolPath = "Rise_Time";
            // 
            // m_Rise_Time_Label
            // 
            resources.ApplyResources(this.m_Rise_Time_Label, "m_Rise_Time_Label");
            this.m_Rise_Time_Label.Name = "m_Rise_Time_Label";
            // 
            // m_Rise_Time
            // 
            resources.ApplyResources(this.m_Rise_Time, "m_Rise_Time");
            this.m_Rise_Time.Name = "m_Rise_Time";
            this.m_Rise_Time.SymbolPath = "Rise_Time";
            // 
            // m_ChannelControl
            // 
            resources.ApplyResources(this.m_ChannelControl, "m_ChannelControl");
            this.m_ChannelControl.Name = "m_ChannelControl";
            this.m_ChannelControl.NoDetector = false;
            // 
            // CDetOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Rise_Time_Range);
            this.Controls.Add(this.m_Rise_Time_Label);
            this.Controls.Add(this.m_Rise_Time);
            this.Controls.Add(this.m_ChannelControl);
            this.Controls.Add(this.m_GroupBox_CellHeater);
            this.Controls.Add(this.m_CBox_AutoZero);
            this.Controls.Add(this.m_DataCollectionRate);
            this.Controls.Add(this.m_Label_AutoZero);
            this.Controls.Add(this.m_DataCollectionRate_Unit);
            this.Controls.Add(this.m_DataCollectionRate_Label);
            this.Name = "CDetOptionsPage";
            this.m_GroupBox_CellHeater.ResumeLayout(false);
            this.m_GroupBox_CellHeater.PerformLayout();
            this.m_CellHeater_Temperature_Control.ResumeLayout(false);
            this.m_CellHeater_Temperature_Control.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_CellHeater_Temp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_CellHeater_TempComp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
