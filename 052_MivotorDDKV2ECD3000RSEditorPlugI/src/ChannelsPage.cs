/*
 * Builds a Windows Forms page for an instrument method editor that shows a detector's channels in
 * a grid, along with data collection rate, oven temperature and post cell cleaning controls that
 * are bound to symbol paths. The two-argument constructor stores the detector and its
 * configuration, and the editor then calls Initialize, which hooks the page's enter, validation
 * and leave events and the detector's selection change. On enter the page takes a snapshot of each
 * channel's activation. Validation on OK fails when an activated channel has an empty grid cell.
 * On leave the page adds or removes an Autozero step at run start and, on Apply, deletes run time
 * table steps of channels deactivated during the visit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
namespace Mivotor.DDK.V2.ECD3000RS.EditorPlugIn
{
	#region ChannelsPage

	/// <summary>
	/// Initialize, the event handlers and the visibility logic all read m_Detector and
	/// m_DetectorConfiguration, so the page needs the two-argument constructor before Initialize
	/// runs.
	/// </summary>
	internal class ChannelsPage : UserControl, IInitPage
	{
		#region Fields

		private IPage           m_Page;
		private IEditMethod     m_EditMethod;
		private IDetector       m_Detector;											
		/// <summary>
		/// Holds one entry per channel editor. It is sized in Initialize and refilled on every page
		/// enter, and on an Apply leave it is compared with the current state to find channels that
		/// were switched off.
		/// </summary>
		private bool[]          m_channelActivatedInitially;
		/// <summary>
		/// Any channel's ActivatedChanged sets this and page enter clears it; it gates the time
		/// table cleanup and the Autozero update on Apply.
		/// </summary>
		private bool            m_bChannelActivationChanged;
		private DetectorConfiguration m_DetectorConfiguration;
		private	PropertyStepTextController m_DCRStepController;
		#endregion // Fields

		private System.ComponentModel.IContainer components;
		private Label label8;
		private SeparatorLine separatorLineDataColl;
		private PropertyStepCheckBox propertyStepCheckBoxTempControl;
		private SeparatorLine separatorLineTempControl;
		private PropertyRangeLabel propertyRangeLabelTempNominal;
		private Label labelTempNominal;
		private ChannelGridControl m_ChannelGrid;
		private CheckBox m_AcquisitionTimesVisible;
        private PropertyStepTextBox propertyStepTextBoxTempNominal;
        private ComboBox comboBoxDataCollectionRate;
        private PropertyRangeLabel propertyRangeLabelDataCollectionRate;
        private PropertyStepCheckBox propertyStepCheckBoxWaitTempReady;
        private PropertyStepTextBox propertyStepTextBoxPostCCDuration;
        private PropertyRangeLabel propertyRangeLabelPostCCDuration;
        private Label labelPostCCDuration;
        private SeparatorLine separatorLineCellCleaning;
		#region Construction, Destruction, Initialization
		/// <summary>
		/// Builds the controls only and leaves the detector and configuration unset.
		/// </summary>
		public ChannelsPage()//DO NOT Erase
		{
			InitializeComponent();
		}

		public ChannelsPage(IDetector detector, DetectorConfiguration detectorConfiguration)//DO NOT Erase
		{
            if (detector == null)
                throw new ArgumentNullException("detector");
            if (detectorConfiguration == null)
                throw new ArgumentNullException("detectorConfiguration");
			m_Detector              = detector;
			m_DetectorConfiguration = detectorConfiguration;						
			InitializeComponent();
           // Must follow InitializeComponent, because the controls it assigns paths to are created
           // there and would be null before it.
           SetOvenSymbols(detectorConfiguration.OvenSymbol);
        }
        /// <summary>
        /// Prefixes the four oven-bound controls with the given symbol; for example "Oven1" gives
        /// "Oven1.TempCtrl". An empty string keeps the paths set by the designer.
        /// </summary>
        public void SetOvenSymbols(String ovenSymbol)
        {
            // if no oven symbol is available.... don't set it....use the current in the details grid symbols
            if (ovenSymbol.Length > 0)
            {
                propertyStepCheckBoxTempControl.SymbolPath = ovenSymbol + ".TempCtrl";
                propertyRangeLabelTempNominal.SymbolPath = ovenSymbol + ".TemperatureNominal";
                propertyStepTextBoxTempNominal.SymbolPath = ovenSymbol + ".TemperatureNominal";
                propertyStepCheckBoxWaitTempReady.SymbolPath = ovenSymbol + ".WaitForTempReady";
            
            }
        }
		private void Component_PageEnterEvent(object sender, PageEnterArgs e)
		{ 
			// Relies on m_channelActivatedInitially having been sized in Initialize to the same
			// editor count.
			for(int i = 0; i < m_ChannelGrid.ChannelsEditors.Count; i++)
			{
				m_channelActivatedInitially[i] = m_ChannelGrid.ChannelsEditors[i].Activated;
			}
			m_bChannelActivationChanged = false;
			VisibilityOfPageControls();
		}//OnPageEnter

        private void Component_PageValidationEvent(object sender, PageValidationArgs e)
        {
            for (int i = 0; i < m_ChannelGrid.ChannelsEditors.Count; i++)
            { 
                // Only OK is checked; Apply and Cancel never fail here. Channels are checked in
                // grid order, and the first empty cell of the first incomplete activated channel
                // ends validation.
                if (m_ChannelGrid.ChannelsEditors[i].Activated && e.Context == PageEventContext.OK)
				{
                    string firstEmptyCellName = FirstEmptyGridCell(i);
                    if (firstEmptyCellName != null)
                    {
                        // The resource string is a format whose placeholder receives the display
                        // name of the empty column.
                        string message = string.Format(Properties.Resources.RecommendedValue, firstEmptyCellName);
                        e.Fail(message);
                        return; // one only once strictly necessary!
                    }
                }
            }//foreach channel
        }

		private void Component_PageLeaveEvent(object sender, PageLeaveArgs e)
		{
			// Cancel leaves the method untouched.
			if(e.Context == PageEventContext.Cancel)
				return;  // no commands are necessary, because no changes were carried out 
			// Nothing is written when the detector is not selected or no device view session is
			// open.
			if(m_Detector.Selected == false ||!m_EditMethod.IsDeviceViewSessionOpen)
				return; // no commands are necessary, because detector don't care for this page!

			if(e.Context == PageEventContext.OK)
			{	
				// On OK the Autozero step is only added, never removed, and no time table steps
				// are deleted on this path.
				if (NumberOfActivatedChannels > 0)
				{
					CreateAutozeroCommand(m_Page.Component.Symbol);
				}
			}
			else
			{ // PageEventContext.Apply
                // Toggling a channel off and back on still sets the flag; the loop then finds no
                // deactivated channel, but the Autozero step is still recomputed.
                if (m_bChannelActivationChanged)
                { 
                    // delete StepTimeTables for deactivated channels
                    for (int i = 0; i < m_ChannelGrid.ChannelsEditors.Count; i++)
				    {
					    IChannelEditor channel = m_ChannelGrid.ChannelsEditors[i];
					    // Only channels that were active on entry and are inactive now qualify.
					    if(channel.Activated == false && m_channelActivatedInitially [i] == true)
					    { // channel de-activated
						    int nCountSteps = this.RemoveTimeTableStepsForDeactivatedChannel(channel);
						    if(nCountSteps>0)
						    { 
							    string sMessage = "Channel "+channel.Name+" deactivated, "+nCountSteps+" associated time table steps removed from method!";
						    }
					    }
				    }//for channels
					
					if (NumberOfActivatedChannels > 0)
				    {
                        CreateAutozeroCommand(m_Page.Component.Symbol);
				    }
				    else
				    {
                        RemoveAutozeroCommand(m_Page.Component.Symbol);
				    }
				}
			}
		}//OnPageLeave
        // called once in initialization method!
		private void detector_SelectedChanged(object sender, EventArgs e)
		{
            // Keeps the page's visibility and enabled state in step with the detector's selection,
            // matching the initial values set in Initialize.
            m_Page.Visible = m_Detector.Selected;
            m_Page.Component.Enabled = m_Detector.Selected;
        }

		private void Channel_ActivationChanged(object sender, EventArgs e)
		{
			m_bChannelActivationChanged = true;
		}

		#endregion // Construction, Destruction, Initialization

		#region Overrides

		#endregion // Overrides

		#region IInitPage Members

		/// <summary>
		/// The order matters here: the grid must be initialised before the activation array is
		/// sized from its editors, and the rate combo is filled before its step controller is
		/// attached.
		/// </summary>
		public void Initialize(IPage page, IEditMethod editMethod)
		{
            ((IPageHelpSupport)page).TopicId =  Mivotor.Torrerix.Help.HelpTopicId.ECD3000RS_TimebaseConfig;
			m_Page          = page;
			m_EditMethod    = editMethod;
			m_Detector.SelectedChanged += this.detector_SelectedChanged;
			// initial the ui Page with the first detector information
			m_Page.Visible  = m_Detector.Selected;
			m_Page.Component.Enabled  = m_Detector.Selected;
			m_Page.Component.PageEnterEvent    += this.Component_PageEnterEvent;
			m_Page.Component.PageValidationEvent  += this.Component_PageValidationEvent; 
			m_Page.Component.PageLeaveEvent   += this.Component_PageLeaveEvent;
            
            m_ChannelGrid.AcquisitionOnEnabled = true; 
			m_ChannelGrid.AcquisitionTimesVisible = m_AcquisitionTimesVisible.Checked;
			// The grid receives a copy of the detector's channels and the configured column set;
			// FirstEmptyGridCell and the time table cleanup scan the same columns.
			m_ChannelGrid.Init(m_Page.Component, new List<IChannelDescription>(m_Detector.Channels), m_DetectorConfiguration.PropertiesInGrid);
			m_channelActivatedInitially = new bool[m_ChannelGrid.ChannelsEditors.Count];
			foreach(IChannelEditor channel in m_ChannelGrid.ChannelsEditors)
				channel.ActivatedChanged += Channel_ActivationChanged;
			InitDcrValues();

			// Binds the already filled combo to the page symbol's Data_Collection_Rate property.
			m_DCRStepController = new PropertyStepTextController(m_Page.Component, comboBoxDataCollectionRate, "Data_Collection_Rate");

            // When temperature control exists, the temperature checkbox's controller enables or
            // disables the nominal temperature label, box, range label and wait-ready checkbox
            // together.
            if (m_DetectorConfiguration.TempControlAvailable)
            {       //Enable Controller that Enables or Disables the entire Temperature Nominal range of controls based on the activation
                EnableController ec = new EnableController(page.Component, propertyStepCheckBoxTempControl.Controller);
                ec.ControlledItems.AddRange(new Control[] { labelTempNominal, propertyStepTextBoxTempNominal, propertyRangeLabelTempNominal, propertyStepCheckBoxWaitTempReady });
			}
		}
		
		#endregion // IInitPage Members

		#region Event Handlers

		private void checkBoxEditAcq_CheckedChanged(object sender, EventArgs e)
		{
			m_ChannelGrid.AcquisitionTimesVisible = m_AcquisitionTimesVisible.Checked;
		}
		#endregion // Event Handlers

		#region Support Methods
		/// <summary>
		/// Pulse mode hides the post cell cleaning group, and the temperature group is shown only
		/// when temperature control is available; this runs on every page enter.
		/// </summary>
		private void VisibilityOfPageControls()
		{
            // visibility of controls and groups in the channel page depends on different properties!
                                    // Pulse Mode has no cell cleaning, post cell cleaning
            separatorLineCellCleaning.Visible = !m_DetectorConfiguration.PulseMode;
            labelPostCCDuration.Visible = !m_DetectorConfiguration.PulseMode;
            propertyStepTextBoxPostCCDuration.Visible = !m_DetectorConfiguration.PulseMode;
            propertyRangeLabelPostCCDuration.Visible = !m_DetectorConfiguration.PulseMode;
                                    // is the temperature property available?
            separatorLineTempControl.Visible = m_DetectorConfiguration.TempControlAvailable;
            propertyStepCheckBoxTempControl.Visible = m_DetectorConfiguration.TempControlAvailable;
            labelTempNominal.Visible = m_DetectorConfiguration.TempControlAvailable;
            propertyStepTextBoxTempNominal.Visible = m_DetectorConfiguration.TempControlAvailable;
            propertyRangeLabelTempNominal.Visible = m_DetectorConfiguration.TempControlAvailable;
            propertyStepCheckBoxWaitTempReady.Visible = m_DetectorConfiguration.TempControlAvailable;
        }
		/// <summary>
		/// Fills the combo only while it holds at most one item, so a repeated call does not add
		/// duplicates. Each configured rate is formatted with the numeric type of the
		/// Data_Collection_Rate property, and the first entry is selected when the list is not
		/// empty.
		/// </summary>
		private void InitDcrValues()
		{
			if (comboBoxDataCollectionRate.Items.Count <= 1)
			{
				comboBoxDataCollectionRate.Items.Clear();
				ITypeNumeric typeNumeric = ((m_Page.Component.Symbol.Child("Data_Collection_Rate") as INumericProperty).DataType);

				// Get the Default Herz Values for the Colleciton Rate
				foreach (double value in m_DetectorConfiguration.DataCollectionRateValues)
					comboBoxDataCollectionRate.Items.Add(typeNumeric.ToString(value, NumericFormatInfo.DefaultFormat));
				if (comboBoxDataCollectionRate.Items.Count > 0)
					comboBoxDataCollectionRate.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Walks the configured columns in order and returns the display name of the first one with
		/// no symbol value or an empty binding value, or null when all are filled. For example,
		/// with columns A and B where only B is empty, it returns B's display name.
		/// </summary>
		private string FirstEmptyGridCell(int channelIndex)
		{
            foreach (ChannelGridColumnInfo columnInfo in m_DetectorConfiguration.PropertiesInGrid)
            {
                ISymbolValue symbol = m_ChannelGrid.GetSymbolValue(columnInfo.PropertyName, channelIndex);
                if (symbol == null)
                    return columnInfo.DisplayName;
                if (String.IsNullOrEmpty(symbol.BindingValue))
                    return columnInfo.DisplayName;
            }
            return null;
		}

		/// <summary>
		/// Applies the same emptiness rule as FirstEmptyGridCell, but to a single property.
		/// </summary>
		private bool IsGridCellEmpty(int channelIndex, string propertyName)
		{
			ISymbolValue symbol = m_ChannelGrid.GetSymbolValue(propertyName, channelIndex);
            if (symbol == null)
                return true;
            return String.IsNullOrEmpty(symbol.BindingValue);
		}

		/// <summary>
		/// Collects every symbol step in the run time table whose symbol equals this channel's
		/// child for any grid property, removes them, and returns how many there were. It returns 0
		/// when the channel has no description, no session is open, or the stage is missing or
		/// empty.
		/// </summary>
		int RemoveTimeTableStepsForDeactivatedChannel(IChannelEditor editor)
		{
			if(editor.ChannelDescription == null || m_EditMethod == null || !m_EditMethod.IsDeviceViewSessionOpen)
				return 0;

            List<ISymbolStep> steps = new List<ISymbolStep>();
			ITimeStepCollection stages = m_EditMethod.Stages.GetStage(SeparationMethodStage.RunTimeTable, false) != null
				? m_EditMethod.Stages.GetStage(SeparationMethodStage.RunTimeTable, false).TimeSteps
				: null;
			if(stages == null ||  stages.Count == 0) return 0;
			foreach( ITimeStep timeStep in stages)
			{
				if(timeStep == null) continue;
				foreach( ISymbolStep symbolStep in timeStep.SymbolSteps)
				{
					for (int i = 0; i < m_DetectorConfiguration.PropertiesInGrid.Count; i++)
					{
						if(editor.ChannelDescription.Symbol.Child(m_DetectorConfiguration.PropertiesInGrid[i].PropertyName) == symbolStep.Symbol)
							steps.Add(symbolStep);
					}
				}
			}
			int nCount = steps.Count;

            // Removal happens after the scan so that SymbolSteps is not changed while it is being
            // enumerated.
            foreach (ISymbolStep step in steps)
				step.Remove();
			return nCount;
		}

        /// <summary>
        /// A step is created on every call, but it is inserted at the front of the first StartRun
        /// time step only when no step with the Autozero path is already there, so repeated OK or
        /// Apply leaves do not duplicate it. Nothing happens if the parent symbol has no Autozero
        /// child.
        /// </summary>
        private void CreateAutozeroCommand(ISymbol parentSymbol)
		{
			if(m_EditMethod.IsDeviceViewSessionOpen == false) return;
			ISymbol autoZeroSymbol = parentSymbol.Child("Autozero");
			if(autoZeroSymbol != null)
			{
                ISymbolStep step = m_EditMethod.CreateStep(autoZeroSymbol, m_Page.Component);  
                ITimeStep firstEventStage = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.StartRun, true);
                if (FindStepInStage(autoZeroSymbol.Path, firstEventStage) == null)// create new StageEvent without command autozero
                    firstEventStage.SymbolSteps.Insert(0, step);
            }
		}

        /// <summary>
        /// Does nothing when the first StartRun time step, the Autozero symbol or a matching step
        /// is absent.
        /// </summary>
        private void RemoveAutozeroCommand(ISymbol parentSymbol)
		{
			if(m_EditMethod.IsDeviceViewSessionOpen == false) return;

			ISymbol autoZeroSymbol = parentSymbol.Child("Autozero");
            ITimeStep firstEventStage = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.StartRun, false);
            if (firstEventStage != null && autoZeroSymbol != null)// edit autozero on,  nothing to remove
			{
                ISymbolStep step = FindStepInStage(autoZeroSymbol.Path, firstEventStage);
				if(step!=null)
					step.Remove();
			}
		}

		/// <summary>
		/// Matches by symbol path and returns the first hit. It returns null for an empty path or a
		/// null stage.
		/// </summary>
		static ISymbolStep FindStepInStage(string path, ITimeStep stage)
		{
			if(string.IsNullOrEmpty(path) || stage == null) return null;

			foreach( ISymbolStep symbolStep in stage.SymbolSteps)
            {
                if (symbolStep.Symbol.Path == path)
                    return symbolStep;
            }
			return null;
		}
        /// <summary>
        /// Counts the editors that are Activated; for example, three channels with the first and
        /// third active give 2. Leaving the page uses this count to decide whether Autozero is
        /// added or removed.
        /// </summary>
        public int NumberOfActivatedChannels
        {
            get
            {

                int nCount = 0;
                for (int i = 0; i < this.m_ChannelGrid.ChannelsEditors.Count; i++)
                {
                    if (this.m_ChannelGrid.ChannelsEditors[i].Activated)
                        nCount++;
                }
                return nCount;
            }
        }
		#endregion // Support Methods

		#region Component Designer generated code

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases the designer's component container.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion // Dispose
		#region Constructor

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelsPage));
            this.label8 = new System.Windows.Forms.Label();
            this.separatorLineDataColl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.separatorLineTempControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.propertyStepCheckBoxTempControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
            this.propertyRangeLabelTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelTempNominal = new System.Windows.Forms.Label();
            this.m_ChannelGrid = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.ChannelGridControl();
            this.m_AcquisitionTimesVisible = new System.Windows.Forms.CheckBox();
            this.propertyStepTextBoxTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.comboBoxDataCollectionRate = new System.Windows.Forms.ComboBox();
            this.propertyRangeLabelDataCollectionRate = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.propertyStepCheckBoxWaitTempReady = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
            this.propertyStepTextBoxPostCCDuration = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.propertyRangeLabelPostCCDuration = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelPostCCDuration = new System.Windows.Forms.Label();
            this.separatorLineCellCleaning = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            System.Windows.Forms.Label m_LabelChannelGridCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_LabelChannelGridCaption
            // 
            resources.ApplyResources(m_LabelChannelGridCaption, "m_LabelChannelGridCaption");
            m_LabelChannelGridCaption.Name = "m_LabelChannelGridCaption";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // separatorLineDataColl
            // 
            this.separatorLineDataColl.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineDataColl.ForeColor = System.Drawing.SystemColors.Desktop;
            this.separatorLineDataColl.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineDataColl, "separatorLineDataColl");
            this.separatorLineDataColl.Name = "separatorLineDataColl";
            this.separatorLineDataColl.TabStop = false;
            // 
            // separatorLineTempControl
            // 
            this.separatorLineTempControl.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineTempControl.ForeColor = System.Drawing.SystemColors.Desktop;
            this.separatorLineTempControl.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineTempControl, "separatorLineTempControl");
            this.separatorLineTempControl.Name = "separatorLineTempControl";
            this.separatorLineTempControl.TabStop = false;
            // 
            // propertyStepCheckBoxTempControl
            // 
            resources.ApplyResources(this.propertyStepCheckBoxTempControl, "propertyStepCheckBoxTempControl");
            this.propertyStepCheckBoxTempControl.Name = "propertyStepCheckBoxTempControl";
            this.propertyStepCheckBoxTempControl.SymbolPath = "ABC_ColumnOven.TempCtrl";
            this.propertyStepCheckBoxTempControl.UseVisualStyleBackColor = true;
            // 
            // propertyRangeLabelTempNominal
            // 
            resources.ApplyResources(this.propertyRangeLabelTempNominal, "propertyRangeLabelTempNominal");
            this.propertyRangeLabelTempNominal.Name = "propertyRangeLabelTempNominal";
            this.propertyRangeLabelTempNominal.SymbolPath = "ABC_ColumnOven.TemperatureNominal";
            // 
            // labelTempNominal
            // 
            resources.ApplyResources(this.labelTempNominal, "labelTempNominal");
            this.labelTempNominal.Name = "labelTempNominal";
            // 
            // m_ChannelGrid
            // 
            resources.ApplyResources(this.m_ChannelGrid, "m_ChannelGrid");
            this.m_ChannelGrid.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_ChannelGrid.Name = "m_ChannelGrid";
            // 
            // m_AcquisitionTimesVisible
            // 
            resources.ApplyResources(this.m_AcquisitionTimesVisible, "m_AcquisitionTimesVisible");
            this.m_AcquisitionTimesVisible.Name = "m_AcquisitionTimesVisible";
            this.m_AcquisitionTimesVisible.UseVisualStyleBackColor = true;
            this.m_AcquisitionTimesVisible.CheckedChanged += new System.EventHandler(this.checkBoxEditAcq_CheckedChanged);
            // 
            // propertyStepTextBoxTempNominal
            // 
            resources.ApplyResources(this.propertyStepTextBoxTempNominal, "propertyStepTextBoxTempNominal");
            this.propertyStepTextBoxTempNominal.Name = "propertyStepTextBoxTempNominal";
            this.propertyStepTextBoxTempNominal.SymbolPath = "ABC_ColumnOven.TemperatureNominal";
            // 
            // comboBoxDataCollectionRate
            // 
            this.comboBoxDataCollectionRate.DropDownHeight = 200;
            this.comboBoxDataCollectionRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataCollectionRate.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDataCollectionRate, "comboBoxDataCollectionRate");
            this.comboBoxDataCollectionRate.Name = "comboBoxDataCollectionRate";
            // 
            // propertyRangeLabelDataCollectionRate
            // 
            resources.ApplyResources(this.propertyRangeLabelDataCollectionRate, "propertyRangeLabelDataCollectionRate");
            this.propertyRangeLabelDataCollectionRate.Name = "propertyRangeLabelDataCollectionRate";
            this.propertyRangeLabelDataCollectionRate.SymbolPath = "Data_Collection_Rate";
            // 
            // propertyStepCheckBoxWaitTempReady
            // 
            resources.ApplyResources(this.propertyStepCheckBoxWaitTempReady, "propertyStepCheckBoxWaitTempReady");
            this.propertyStepCheckBoxWaitTempReady.Name = "propertyStepCheckBoxWaitTempReady";
            this.propertyStepCheckBoxWaitTempReady.SymbolPath = "ABC_ColumnOven.WaitForTempReady";
            this.propertyStepCheckBoxWaitTempReady.UseVisualStyleBackColor = true;
            // 
            // propertyStepTextBoxPostCCDuration
            // 
            resources.ApplyResources(this.propertyStepTextBoxPostCCDuration, "propertyStepTextBoxPostCCDuration");
            this.propertyStepTextBoxPostCCDuration.Name = "propertyStepTextBoxPostCCDuration";
            this.propertyStepTextBoxPostCCDuration.SymbolPath = "PostCellCleanDuration";
            // 
            // propertyRangeLabelPostCCDuration
            // 
            resources.ApplyResources(this.propertyRangeLabelPostCCDuration, "propertyRangeLabelPostCCDuration");
            this.propertyRangeLabelPostCCDuration.Name = "propertyRangeLabelPostCCDuration";
            this.propertyRangeLabelPostCCDuration.SymbolPath = "PostCellCleanDuration";
            // 
            // labelPostCCDuration
            // 
            resources.ApplyResources(this.labelPostCCDuration, "labelPostCCDuration");
            this.labelPostCCDuration.Name = "labelPostCCDuration";
            // 
            // separatorLineCellCleaning
            // 
            this.separatorLineCellCleaning.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineCellCleaning.ForeColor = System.Drawing.SystemColors.Desktop;
            this.separatorLineCellCleaning.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineCellCleaning, "separatorLineCellCleaning");
            this.separatorLineCellCleaning.Name = "separatorLineCellCleaning";
            this.separatorLineCellCleaning.TabStop = false;
            // 
            // ChannelsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.separatorLineCellCleaning);
            this.Controls.Add(this.propertyStepTextBoxPostCCDuration);
            this.Controls.Add(this.propertyRangeLabelPostCCDuration);
            this.Controls.Add(this.labelPostCCDuration);
            this.Controls.Add(this.propertyStepCheckBoxWaitTempReady);
            this.Controls.Add(this.propertyRangeLabelDataCollectionRate);
            this.Controls.Add(this.comboBoxDataCollectionRate);
            this.Controls.Add(this.propertyStepTextBoxTempNominal);
            this.Controls.Add(this.m_AcquisitionTimesVisible);
            this.Controls.Add(this.m_ChannelGrid);
            this.Controls.Add(this.propertyRangeLabelTempNominal);
            this.Controls.Add(this.labelTempNominal);
            this.Controls.Add(this.propertyStepCheckBoxTempControl);
            this.Controls.Add(this.separatorLineTempControl);
            this.Controls.Add(this.separatorLineDataColl);
            this.Controls.Add(m_LabelChannelGridCaption);
            this.Controls.Add(this.label8);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "ChannelsPage";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion //Constructor
		#endregion Component Designer generated code

    }//class ChannelsPage
	#endregion // ChannelsPage

}//namespace
