/*
 * Edits the PTV inlet part of a method for one inlet location. ShowMethod loads a PTVMethod into
 * the on-screen fields between BeginInit and EndInit, and CommitMethod checks those fields and
 * writes them back. Typed private properties convert each text box, check box or combo to a
 * physical quantity, and their setters clamp values to DeviceInfo.PTV limits; Validating handlers
 * reject entries the user makes outside those limits. The inlet-mode combo decides which fields
 * are enabled and whether the PTV program table or the backflush control is shown. SetConfig sets
 * cryogenics and backflush availability, which ShowMethod and CommitMethod both read, and the
 * carrier and backflush child controls are loaded, committed and flagged as modified together with
 * this one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Brimerel.GCMS.Controls;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Method.Inlet
{
	/// <summary>
	/// Summary description for PTVControl.
	/// </summary>
	public class PTVControl : MethodEditorControl
	{
		#region Constants ...............................................................

		/// <summary>
		/// Row indices of tablePTVProgram. The numeric values must match the row each control is
		/// placed in by InitializeComponent (header labels in row 0, injection in row 1, through
		/// cleaning in row 4), because ShowHidePTVProgramRow and ShowHidePTVProgramBackflush
		/// compare these values with TableLayoutPanel.GetRow.
		/// </summary>
		private enum ProgramTableRow
		{
			Header,
			Injection,
			Evaporation,
			Transfer,
			Cleaning
		}

		/// <summary>
		/// Column indices of tablePTVProgram, matched in the same way against GetColumn. Column 0
		/// holds the phase-name labels and column 6 holds the backflush check boxes; the show and
		/// hide logic treats column 6 specially.
		/// </summary>
		private enum ProgramTableColumn
		{
			Header,
			Pressure,
			Rate,
			Temperature,
			Time,
			Flow,
			Backflush
		}

		/// <summary>
		/// Inlet modes in the same order as the seven entries of cboInletMode, so a combo index
		/// maps straight to a mode. Reordering either list without the other would make the combo
		/// select and save the wrong mode; entry 0 is the default used by the constructor and by
		/// the InletMode getter.
		/// </summary>
		private static readonly PTVMode[] InletModeList = new PTVMode[] 
        { 
            PTVMode.PTVSplit, 
            PTVMode.PTVSplitless,
            PTVMode.PTVLargeVolume, 
            PTVMode.Split, 
            PTVMode.Splitless, 
            PTVMode.SplitlessWithSurge, 
            PTVMode.ValveOff 
        };

		#endregion ..................................................................... Constants


		#region Fields ..................................................................

		/// <summary>
		/// Backing flag for HasCryogenics. The flag gates CryoEnable and CryogenicsEnable, so
		/// cryogenics reads as off whenever the configured inlet has none.
		/// </summary>
		private bool m_hasCryogenics = false;
		/// <summary>
		/// Backing flag for HasBackflush. InjectBackflush, CleanBackflush and the program table's
		/// backflush column read this flag directly.
		/// </summary>
		private bool m_hasBackflush = false;
		/// <summary>
		/// Last screen bounds of the PTV chart dialog. It stays Empty until the dialog has been
		/// shown once, and is then reused so the dialog reopens where the user left it.
		/// </summary>
		private System.Drawing.Rectangle m_rectChart = System.Drawing.Rectangle.Empty;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.GroupBox groupPurge;
		private Brimerel.GCMS.Controls.DoubleTextBox txtPurgeFlow;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.CheckBox chkConstantSeptumPurge;
		private System.Windows.Forms.Label label15;
		private Brimerel.GCMS.Controls.DoubleTextBox txtStopPurgeTime;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox groupSurge;
		private Brimerel.GCMS.Controls.DoubleTextBox txtSurgePressure;
		private System.Windows.Forms.Label lblSurgePressureUnits;
		private System.Windows.Forms.Label label11;
		private Brimerel.GCMS.Controls.DoubleTextBox txtSurgeDuration;
		private System.Windows.Forms.Label label10;
		private CarrierControl ctrlCarrier;
		private System.Windows.Forms.Label label7;
		private Brimerel.GCMS.Controls.DoubleTextBox txtTemperature;
		private System.Windows.Forms.CheckBox chkSplitFlowEnable;
		private System.Windows.Forms.ComboBox cboInletMode;
		private System.Windows.Forms.Label label3;
		private Brimerel.GCMS.Controls.DoubleTextBox txtSplitFlow;
		private System.Windows.Forms.GroupBox groupInlet;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private Brimerel.GCMS.Controls.DoubleTextBox txtSplitRatio;
		private System.Windows.Forms.Label label6;
		private Brimerel.GCMS.Controls.DoubleTextBox txtSplitlessTime;
		private BackflushControl ctrlBackflush;
		private System.Windows.Forms.GroupBox groupCryogenics;
		private System.Windows.Forms.CheckBox chkEvaporationPhase;
		private System.Windows.Forms.CheckBox chkCryoEnable;
		private System.Windows.Forms.CheckBox chkCleaningPhase;
		private System.Windows.Forms.GroupBox groupPTVProgram;
		private System.Windows.Forms.TableLayoutPanel tablePTVProgram;
		private System.Windows.Forms.Label lblPhasePressure;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgInjectPressure;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgInjectTime;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgInjectFlow;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgEvapPressure;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgEvapRate;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgEvapTemperature;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgEvapTime;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgTransferPressure;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgTransferRate;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgTransferTemperature;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgTransferTime;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgCleanRate;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgCleanTemperature;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgCleanTime;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgCleanFlow;
		private System.Windows.Forms.Button btnShowPTVChart;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.CheckBox chkProgInjectBackflush;
		private System.Windows.Forms.CheckBox chkProgEvapBackflush;
		private System.Windows.Forms.CheckBox chkProgCleanBackflush;
		private System.Windows.Forms.CheckBox chkRampedPressure;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.Label label27;
		private Brimerel.GCMS.Controls.DoubleTextBox txtTransferTemperatureDelay;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ComboBox cboPostCycleTemperature;
		private Brimerel.GCMS.Controls.DoubleTextBox txtProgEvapFlow;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ComboBox cboCryoCoolStage;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private Brimerel.GCMS.Controls.DoubleTextBox txtCryoThreshold;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label33;
		private Brimerel.GCMS.Controls.DoubleTextBox txtCryoTimeout;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.CheckBox chkTemperatureEnable;

		#endregion ..................................................................... Fields


		#region Initialization ..........................................................

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Initializes the control for a specific detector location.
		/// </summary>
		//------------------------------------------------------------------------	
        public PTVControl(Location location)
            : this()
        {
            // Runs after the parameterless constructor has built the child controls, so the
            // InletDetectorLocation override can pass the location on to ctrlCarrier and
            // ctrlBackflush.
            InletDetectorLocation = location;
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Initializes the control for the default detector location.
		/// </summary>
		//------------------------------------------------------------------------	
        public PTVControl()
            : base()
        {
            // InitializeComponent must come first; every later step touches the designer-created
            // controls.
            InitializeComponent();

            // Initialize the program rows to be hidden
            //
            ShowHidePTVProgramRow(ProgramTableRow.Evaporation, false);
            // Both phase rows start collapsed, matching the unchecked evaporation and cleaning
            // check boxes. Once loaded, their CheckedChanged handlers keep the rows in step.
            ShowHidePTVProgramRow(ProgramTableRow.Cleaning, false);

            // Stack the Program beneath the Backflush
            //
            ctrlBackflush.Location = groupPTVProgram.Location;

            // Select the initial selection
            //
            InletMode = InletModeList[0];
        }

		#endregion ...................................................... Initialization


		#region Properties approach .....................................................

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether the inlet has cryogenics available.
		/// </summary>		
		//------------------------------------------------------------------------	
        private bool HasCryogenics
        {
            get { return m_hasCryogenics;  }
            // The chained assignment makes the cryogenics group's visibility follow the configured
            // flag, so an inlet without cryogenics never shows those fields.
            set { m_hasCryogenics = groupCryogenics.Visible = value;  }
        }

        //------------------------------------------------------------------------	
        private bool CryogenicsEnable
        {
            // ANDed with HasCryogenics, so a check box left checked on an inlet without cryogenics
            // still reads as false. This feeds MinTemperature and MinProgTemperature.
            get { return HasCryogenics && chkCryoEnable.Checked; }
            set { chkCryoEnable.Checked = (HasCryogenics && value); }
        }

        //------------------------------------------------------------------------	
        private CryogenicsType CryogenicsType
        {
            // Set from the instrument config in SetConfig. The property selects which cryogenic
            // minimum temperature MinTemperature and MinProgTemperature apply.
            get;
            set;
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether the inlet has backflush available.
		/// </summary>		
		//------------------------------------------------------------------------	
        private bool HasBackflush
        {
            get { return m_hasBackflush; }
            set 
            {
                // The flag is stored before the two refresh calls because both read m_hasBackflush
                // or HasBackflush to decide what to show.
                m_hasBackflush = value;
                ShowHideBackflush();
                ShowHidePTVProgramBackflush();
            }
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines which inlet mode to use.
		/// </summary>		
		//------------------------------------------------------------------------	
        private PTVMode InletMode
        {
            get
            {
                // The index is checked because SelectedIndex is -1 when nothing is selected. In
                // that case, or for any index past the list, the getter falls back to the first
                // mode instead of throwing.
                int index = cboInletMode.SelectedIndex;
                if( index < 0  || index >= InletModeList.Length )  
                    return InletModeList[0];
                return InletModeList[index];
            }
            set
            {
                // Linear search for the mode's index. A mode not in InletModeList leaves the combo
                // selection unchanged. Setting an index equal to the current one raises no
                // SelectedIndexChanged, so the mode handler runs only on a real change.
                int index = -1;
                for( int i=0; i<InletModeList.Length; ++i )
                {
                    if( InletModeList[i] == value )
                    {
                        index = i;
                        break;
                    }
                }
                
                if( index >= 0 )    
                    cboInletMode.SelectedIndex = index;
            }
        }

        //------------------------------------------------------------------------	
        private bool IsPTVMode
        {
            get 
            { 
                // Decides whether the PTV program group is shown and whether the separate
                // backflush control is hidden, through cboInletMode_SelectedIndexChanged and
                // ShowHideBackflush.
                PTVMode mode = InletMode;
                return ( mode == PTVMode.PTVSplit 
                       || mode == PTVMode.PTVSplitless 
                       || mode == PTVMode.PTVSolventSplit
                       || mode == PTVMode.PTVLargeVolume );
            }
        }

        //------------------------------------------------------------------------	
        private bool IsSplitMode
        {
            get 
            { 
                // Split modes are the ones where the split ratio can be edited and kept in step
                // with the split flow. For example, Split or PTVSplit match here, while Splitless
                // does not.
                PTVMode mode = InletMode;
                return ( mode == PTVMode.PTVSplit 
                       || mode == PTVMode.Split );
            }
        }

        //------------------------------------------------------------------------	
        private bool IsSplitlessMode
        {
            get 
            { 
                // Every mode that is neither split nor ValveOff counts as splitless, such as
                // PTVSplitless, PTVLargeVolume, Splitless and SplitlessWithSurge. This enables the
                // splitless time and the septum-purge options.
                return ( !IsSplitMode && InletMode != PTVMode.ValveOff );
            }
        }


        //------------------------------------------------------------------------	
        private bool CanRampPressure
        {
            get 
            { 
                // Of the modes in InletModeList, only PTVSplitless and PTVLargeVolume pass this
                // test. SetPressureRampsEnable uses it to enable the ramped-pressure check box.
                PTVMode mode = InletMode;
                return ( mode == PTVMode.PTVSplitless 
                        || mode == PTVMode.PTVSolventSplit 
                        || mode == PTVMode.PTVLargeVolume );
            }
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether the temperature is enabled for use.
		/// </summary>		
		//------------------------------------------------------------------------	
        private bool TemperatureEnable
        { 
            get { return chkTemperatureEnable.Checked; }  
            set { chkTemperatureEnable.Checked = value; } 
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the temperature of the inlet while in PTV mode.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Temperature Temperature
		{
			// The text box holds degrees Celsius. The getter rebuilds a Temperature from it
			// without any range check.
			get { return Temperature.FromCelsius(txtTemperature.Value); }
			set
			{
                // While Initializing (inside ShowMethod), the stored value is shown unclamped.
                // ShowMethod sets Temperature before CryoEnable, so clamping then would use a
                // minimum based on the earlier cryogenics state. Outside initialization the value
                // is clamped between MinTemperature and the device maximum.
                var temp = 
                    Initializing ? value : MinMaxValue(value, MinTemperature, DeviceInfo.PTV.Temperature_Max);
                txtTemperature.Value = temp.Celsius;
            }
		}

        //------------------------------------------------------------------------	
        private Temperature MinTemperature
        {
            get
            {
                // Starts from the no-cryogenics minimum. A lower minimum applies only when the
                // inlet has cryogenics and they are enabled. An LN2 or CO2 type picks its own
                // device minimum; any other type keeps the no-cryogenics value.
                Temperature result = DeviceInfo.PTV.Temperature_MinNoCryo;
                if( HasCryogenics && CryogenicsEnable )
                {
                    switch( CryogenicsType )
                    {
                        case CryogenicsType.LN2: result = DeviceInfo.PTV.Temperature_MinLN2;
                        break;
                        case CryogenicsType.CO2: result = DeviceInfo.PTV.Temperature_MinCO2;
                        break;
                    }
                }
                return result;
            }
        }

        private Temperature MinProgTemperature
        {
            get
            {
                // Same selection as MinTemperature but used for the program phase temperatures:
                // ProgTemperature_Validating and the evaporation, transfer and cleaning
                // temperature setters. The lower limit therefore moves as the cryogenics check box
                // changes.
                Temperature result = DeviceInfo.PTV.Temperature_MinNoCryo;
                if (HasCryogenics && CryogenicsEnable)
                {
                    switch (CryogenicsType)
                    {
                        case CryogenicsType.LN2: result = DeviceInfo.PTV.Temperature_MinLN2;
                        break;
                        case CryogenicsType.CO2: result = DeviceInfo.PTV.Temperature_MinCO2;
                        break;
                    }
                }
                return result;
            }
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether the split flow is enabled.
		/// </summary>		
		//------------------------------------------------------------------------	
        private bool SplitFlowEnable
        {
            get { return chkSplitFlowEnable.Checked; }
            set { chkSplitFlowEnable.Checked = value; }
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines at what flow the split flow will operate.
		/// </summary>		
		//------------------------------------------------------------------------	
		private VolumeFlow SplitFlow
		{
			// The text box holds millilitres per minute. The setter clamps to the device
			// split-flow range before display, so a method value outside that range is silently
			// brought inside it on load.
			get { return VolumeFlow.FromMilPerMinute(txtSplitFlow.Value); }
			set 
            { 
                txtSplitFlow.Value = 
                    MinMaxValue(value, DeviceInfo.PTV.SplitFlow_Min, DeviceInfo.PTV.SplitFlow_Max).MilPerMinute; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the ratio to constant flow that the SplitFlow will operate.
		/// </summary>		
		//------------------------------------------------------------------------	
		private double SplitRatio
		{
			// Unlike the other numeric properties, this setter does no clamping. Limits come from
			// txtSplitRatio_Validating and from the range checks in UpdateSplitFlow.
			get { return txtSplitRatio.Value; }
            set { txtSplitRatio.Value = value; }
        }

        //------------------------------------------------------------------------	
        private double MinSplitRatio
        {
            get 
            { 
                // Rounds up to one decimal so that ratio times initial flow does not fall below
                // the minimum split flow. For example, a minimum of 5 and an initial flow of 1.2
                // give 10*5/1.2 = 41.67, which rounds up to 42, so the minimum ratio is 4.2, and
                // 4.2*1.2 = 5.04.
                return Math.Ceiling( 10.0 * DeviceInfo.PTV.SplitFlow_Min / ctrlCarrier.InitialFlow ) / 10.0;
            }
        }

        //------------------------------------------------------------------------	
        private double MaxSplitRatio
        {
            get 
            { 
                // Rounds down to one decimal so that ratio times initial flow stays within the
                // maximum split flow. For example, a maximum of 100 and an initial flow of 1.2
                // give 833.3, which rounds down to 833, so the maximum ratio is 83.3.
                return Math.Floor( 10.0 * DeviceInfo.PTV.SplitFlow_Max / ctrlCarrier.InitialFlow ) / 10.0;
            }
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the amount of time the inlet stays splitless.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan SplitlessTime
		{
			// Time fields are entered in minutes and converted to TimeSpan both ways. The setter
			// clamps to the device range in minutes.
			get { return TimeSpan.FromMinutes(txtSplitlessTime.Value); }
			set 
            { 
                txtSplitlessTime.Value = 
                    MinMaxValue(value, DeviceInfo.PTV.SplitlessTime_Min, DeviceInfo.PTV.SplitlessTime_Max).TotalMinutes; 
            }
		}
		
		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the surge pressure.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Pressure SurgePressure
		{
			// The text box holds pressure in the user's chosen units. FromUserPressure converts it
			// back, and MinMaxUserPressure clamps and converts in the other direction, so the
			// surge limits are applied whatever units are shown.
			get { return FromUserPressure(txtSurgePressure.Value); }
			set 
            { 
                txtSurgePressure.Value = 
                   MinMaxUserPressure(value, DeviceInfo.PTV.SurgePressure_Min, DeviceInfo.PTV.SurgePressure_Max); 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the amount of time to surge the inlet at full head 
        /// pressure.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan SurgeDuration
		{
			// Entered in minutes. The setter clamps the loaded duration to the device
			// surge-duration range.
			get { return TimeSpan.FromMinutes(txtSurgeDuration.Value); }
            set
            {
                txtSurgeDuration.Value =
                    MinMaxValue(value, DeviceInfo.PTV.SurgeDuration_Min, DeviceInfo.PTV.SurgeDuration_Max).TotalMinutes;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the septum purge flow.
		/// </summary>		
		//------------------------------------------------------------------------	
		private VolumeFlow PurgeFlow
		{
			// Entered in millilitres per minute and clamped to the purge-flow range when set.
			get { return VolumeFlow.FromMilPerMinute( txtPurgeFlow.Value ); }
			set 
            {
                txtPurgeFlow.Value =
                    MinMaxValue( value, DeviceInfo.PTV.PurgeFlow_Min, DeviceInfo.PTV.PurgeFlow_Max ).MilPerMinute;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether the septum purge runs constantly.
		/// </summary>		
		//------------------------------------------------------------------------	
		private bool ConstantSeptumPurge
		{
			// When checked, the stop-purge time box is disabled, both by
			// chkConstantSeptumPurge_CheckedChanged and by the inlet-mode handler.
			get { return chkConstantSeptumPurge.Checked; }
            set { chkConstantSeptumPurge.Checked = value; }
		}
   
		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the amount of time to wait to stop the septum purge.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan StopPurgeTime
		{
			// Entered in minutes and clamped to the device stop-purge range when set.
			get { return TimeSpan.FromMinutes( txtStopPurgeTime.Value ); }
            set
            {
                txtStopPurgeTime.Value =
                    MinMaxValue( value, DeviceInfo.PTV.StopPurgeTime_Min, DeviceInfo.PTV.StopPurgeTime_Max ).TotalMinutes;
            }
		}


        //------------------------------------------------------------------------	
        private bool CryoEnable
		{
			// Same gating as CryogenicsEnable. Because the setter ANDs with HasCryogenics,
			// assigning true on an inlet without cryogenics leaves the check box unchecked, and
			// ShowMethod and CommitMethod use this form.
			get { return HasCryogenics && chkCryoEnable.Checked; }
			set { chkCryoEnable.Checked = HasCryogenics && value; }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines to which stage to cool the cryogenics.
		/// </summary>		
		//------------------------------------------------------------------------	
		private PTVCryoCoolStage CryoCoolStage
		{
			// Casts the combo index straight to the enum, so the order of cboCryoCoolStage items
			// must match the enum's numeric order. The same holds in reverse for the setter.
			get { return (PTVCryoCoolStage)cboCryoCoolStage.SelectedIndex; }
			set { cboCryoCoolStage.SelectedIndex = (int)value; }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines to what temperature to cool the cryogenics.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Temperature CryoThreshold
		{			
			// Entered in degrees Celsius. The setter clamps to the fixed threshold range, which
			// does not depend on the cryogenics type.
			get { return Temperature.FromCelsius( txtCryoThreshold.Value ); }
			set 
            { 
                txtCryoThreshold.Value = 
                    MinMaxValue( value, DeviceInfo.PTV.CryoThreshold_Min, DeviceInfo.PTV.CryoThreshold_Max ).Celsius; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the maximum amount of time to allow the cryogenics 
        /// to cool to threshold.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan CryoTimeout
		{
			// Entered in minutes and clamped to the device cryo-timeout range when set.
			get { return TimeSpan.FromMinutes( txtCryoTimeout.Value ); }
            set
            {
                txtCryoTimeout.Value = 
                    MinMaxValue( value, DeviceInfo.PTV.CryoTimeout_Min, DeviceInfo.PTV.CryoTimeout_Max ).TotalMinutes;
            }
		}


		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the carrier flow pressure during inject.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Pressure InjectPressure
		{
			// Program pressures share one device range and the user's pressure units, like
			// SurgePressure. The box is only enabled when ramped pressure is in use (see
			// SetPressureRampsEnable).
			get { return FromUserPressure( txtProgInjectPressure.Value ); }
			set 
            { 
                txtProgInjectPressure.Value = 
                    MinMaxUserPressure( value, DeviceInfo.PTV.ProgPressure_Min, DeviceInfo.PTV.ProgPressure_Max ); 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines how long to wait to inject.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan InjectTime
		{
			// Program times for every phase share the ProgTime range and are entered in minutes.
			get { return TimeSpan.FromMinutes( txtProgInjectTime.Value ); }
            set
            {
                txtProgInjectTime.Value =
                    MinMaxValue( value, DeviceInfo.PTV.ProgTime_Min, DeviceInfo.PTV.ProgTime_Max ).TotalMinutes;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the carrier flow during inject.
		/// </summary>		
		//------------------------------------------------------------------------	
		private VolumeFlow InjectFlow
		{
			// Program flows for every phase share the ProgFlow range, in millilitres per minute.
			get { return VolumeFlow.FromMilPerMinute( txtProgInjectFlow.Value ); }
			set 
            { 
                txtProgInjectFlow.Value = 
                    MinMaxValue( value, DeviceInfo.PTV.ProgFlow_Min, DeviceInfo.PTV.ProgFlow_Max ).MilPerMinute; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether to backflush during inject.
		/// </summary>		
		//------------------------------------------------------------------------	
		private bool InjectBackflush
		{
			// Reads as false on inlets without backflush even if the check box is checked. The
			// evaporation backflush box has no property of its own; it mirrors this one through
			// the two CheckedChanged handlers.
			get { return m_hasBackflush && chkProgInjectBackflush.Checked; }
			set { chkProgInjectBackflush.Checked = m_hasBackflush && value; }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the carrier flow pressure during evap.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Pressure EvapPressure
		{
			// Same pressure conversion and limits as InjectPressure.
			get { return FromUserPressure( txtProgEvapPressure.Value ); }
			set 
            { 
                txtProgEvapPressure.Value = 
                    MinMaxUserPressure( value, DeviceInfo.PTV.ProgPressure_Min, DeviceInfo.PTV.ProgPressure_Max ); 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the rate at which to raise the inlet temperature 
        /// during evap.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TemperatureRate EvapRate
		{
			// The text box holds degrees Celsius per second. The setter clamps the TemperatureRate
			// and then reads it back per second in Celsius for display.
			get { return TemperatureRate.FromCelsiusPerSecond( txtProgEvapRate.Value ); }
			set 
            {
                txtProgEvapRate.Value =
                    MinMaxValue(value, DeviceInfo.PTV.ProgTemperatureRate_Min, DeviceInfo.PTV.ProgTemperatureRate_Max).PerSecond.Celsius;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the evap temperature.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Temperature EvapTemperature
		{
			// Like Temperature, the value is clamped only outside initialization. The lower limit
			// is MinProgTemperature, so it follows the current cryogenics state.
			get { return Temperature.FromCelsius( txtProgEvapTemperature.Value ); }
			set 
            { 
                var temp = 
                    Initializing ? value : MinMaxValue( value, MinProgTemperature, DeviceInfo.PTV.ProgTemperature_Max );
                txtProgEvapTemperature.Value = temp.Celsius; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines how long to evap.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan EvapTime
		{
			// Clamped to the shared program-time range.
			get { return TimeSpan.FromMinutes( txtProgEvapTime.Value ); }
            set
            {
                txtProgEvapTime.Value =
                    MinMaxValue( value, DeviceInfo.PTV.ProgTime_Min, DeviceInfo.PTV.ProgTime_Max ).TotalMinutes;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the carrier flow during evap.
		/// </summary>		
		//------------------------------------------------------------------------	
		private VolumeFlow EvapFlow
		{
			// Clamped to the shared program-flow range. The evaporation flow box is only enabled
			// in program modes.
			get { return VolumeFlow.FromMilPerMinute( txtProgEvapFlow.Value ); }
			set 
            { 
                txtProgEvapFlow.Value = 
                    MinMaxValue( value, DeviceInfo.PTV.ProgFlow_Min, DeviceInfo.PTV.ProgFlow_Max ).MilPerMinute; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the carrier flow pressure during transfer.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Pressure TransferPressure
		{
			// Same pressure conversion and limits as the other program pressures.
			get { return FromUserPressure( txtProgTransferPressure.Value ); }
			set 
            { 
                txtProgTransferPressure.Value = 
                    MinMaxUserPressure( value, DeviceInfo.PTV.ProgPressure_Min, DeviceInfo.PTV.ProgPressure_Max ); 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the rate at which to raise the inlet temperature 
        /// during transfer.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TemperatureRate TransferRate
		{
			// Same rate conversion and limits as EvapRate.
			get { return TemperatureRate.FromCelsiusPerSecond( txtProgTransferRate.Value ); }
            set
            {
                txtProgTransferRate.Value =
                    MinMaxValue( value, DeviceInfo.PTV.ProgTemperatureRate_Min, DeviceInfo.PTV.ProgTemperatureRate_Max ).PerSecond.Celsius;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the transfer temperature.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Temperature TransferTemperature
		{
			// Left unclamped during ShowMethod for the same reason as Temperature; otherwise
			// clamped to the program temperature range.
			get { return Temperature.FromCelsius( txtProgTransferTemperature.Value ); }
			set 
            { 
                var temp = 
                    Initializing ? value : MinMaxValue( value, MinProgTemperature, DeviceInfo.PTV.ProgTemperature_Max );
                txtProgTransferTemperature.Value = temp.Celsius; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines how long to transfer.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan TransferTime
		{
			// Clamped to the shared program-time range.
			get { return TimeSpan.FromMinutes( txtProgTransferTime.Value ); }
            set
            {
                txtProgTransferTime.Value =
                    MinMaxValue( value, DeviceInfo.PTV.ProgTime_Min, DeviceInfo.PTV.ProgTime_Max ).TotalMinutes;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the rate at which to raise the inlet temperature 
        /// during clean.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TemperatureRate CleanRate
		{
			// Same rate conversion and limits as EvapRate.
			get { return TemperatureRate.FromCelsiusPerSecond( txtProgCleanRate.Value ); }
            set
            {
                txtProgCleanRate.Value =
                    MinMaxValue( value, DeviceInfo.PTV.ProgTemperatureRate_Min, DeviceInfo.PTV.ProgTemperatureRate_Max ).PerSecond.Celsius;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines to what temperature to raise the inlet to during clean.
		/// </summary>		
		//------------------------------------------------------------------------	
		private Temperature CleanTemperature
		{
			// Same clamping rule as EvapTemperature and TransferTemperature.
			get { return Temperature.FromCelsius( txtProgCleanTemperature.Value ); }
			set 
            { 
                var temp = 
                    Initializing ? value : MinMaxValue( value, MinProgTemperature, DeviceInfo.PTV.ProgTemperature_Max );
                txtProgCleanTemperature.Value = temp.Celsius; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines how long to clean.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan CleanTime
		{
			// Clamped to the shared program-time range.
			get { return TimeSpan.FromMinutes( txtProgCleanTime.Value ); }
            set
            {
                txtProgCleanTime.Value =
                    MinMaxValue( value, DeviceInfo.PTV.ProgTime_Min, DeviceInfo.PTV.ProgTime_Max ).TotalMinutes;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines the carrier flow during clean.
		/// </summary>		
		//------------------------------------------------------------------------	
		private VolumeFlow CleanFlow
		{
			// Clamped to the shared program-flow range.
			get { return VolumeFlow.FromMilPerMinute( txtProgCleanFlow.Value ); }
			set 
            { 
                txtProgCleanFlow.Value = 
                    MinMaxValue( value, DeviceInfo.PTV.ProgFlow_Min, DeviceInfo.PTV.ProgFlow_Max ).MilPerMinute; 
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether to backflush during clean.
		/// </summary>		
		//------------------------------------------------------------------------	
		private bool CleanBackflush
		{
			// Gated by m_hasBackflush like InjectBackflush, but this box has no mirror; its
			// CheckedChanged only marks the control modified.
			get { return m_hasBackflush && chkProgCleanBackflush.Checked; }
			set { chkProgCleanBackflush.Checked = m_hasBackflush && value; }
		}


		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether to use the evap phase.
		/// </summary>		
		//------------------------------------------------------------------------	
		private bool UseEvaporationPhase
		{
			// Checking or unchecking this box expands or collapses the evaporation row through
			// chkEvaporationPhase_CheckedChanged.
			get { return chkEvaporationPhase.Checked; }
			set { chkEvaporationPhase.Checked = value; }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether to use the clean phase.
		/// </summary>		
		//------------------------------------------------------------------------	
		private bool UseCleaningPhase
		{
			// Checking or unchecking this box expands or collapses the cleaning row through
			// chkCleaningPhase_CheckedChanged.
			get { return chkCleaningPhase.Checked; }
            set { chkCleaningPhase.Checked = value; }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines whether to use ramped pressure.
		/// </summary>		
		//------------------------------------------------------------------------	
		private bool UseRampedPressure
		{
			// Returns the raw check state. SetPressureRampsEnable also disables this box when the
			// mode cannot ramp, but a checked state is kept and committed as is.
			get { return chkRampedPressure.Checked; }
			set { chkRampedPressure.Checked = value; }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines how long to delay the pressure while heating the inlet
        /// to the transfer temperature.
		/// </summary>		
		//------------------------------------------------------------------------	
		private TimeSpan TransferTemperatureDelay
		{
			// Entered in minutes and clamped to the device transfer-delay range when set.
			get { return TimeSpan.FromMinutes( txtTransferTemperatureDelay.Value ); }
            set
            {
                txtTransferTemperatureDelay.Value =
                    MinMaxValue(value, DeviceInfo.PTV.TransferTemperatureDelay_Min, DeviceInfo.PTV.TransferTemperatureDelay_Max)
                        .TotalMinutes;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Determines what inlet temperature mode to be in after preparing
        /// for injection has completed.
		/// </summary>		
		//------------------------------------------------------------------------	
		private PTVPostCycleTempMode PostCycleTemperatureMode
		{
			// Direct index-to-enum cast, so the three cboPostCycleTemperature items must stay in
			// the enum's numeric order.
			get { return (PTVPostCycleTempMode)cboPostCycleTemperature.SelectedIndex; }
			set { cboPostCycleTemperature.SelectedIndex = (int)value; }
		}

		#endregion ...................................................... Properties approach


		#region Properties impl .........................................................

        //------------------------------------------------------------------------
        /// <summary>
        /// Returns if the settings in this control have changed since this 
        /// control was last set.
        /// </summary>
        //------------------------------------------------------------------------
        public override bool IsModified
        {
            // Setting true affects only this control. Setting false also clears the carrier and
            // backflush child flags, so a later commit starts with every part unmodified.
            get { return base.IsModified; }
            set
            { 
                // The base is set first, and IsModified is then re-read. Children are cleared only
                // if the value actually ended up false.
                base.IsModified = value;
                if( !IsModified )
                    ctrlCarrier.IsModified = ctrlBackflush.IsModified = false;
            }
        }

        //------------------------------------------------------------------------	
        public override Location InletDetectorLocation
        {
            // Pushes the location to both child controls so that all three read and write the same
            // inlet slot of the method and config.
            get { return base.InletDetectorLocation;  }
            set 
            { 
                base.InletDetectorLocation = value;
                ctrlCarrier.InletDetectorLocation = value;
                ctrlBackflush.InletDetectorLocation = value;
            }
        }

        #endregion ....................................................... Properties impl


        #region Action and Event handlers ...............................................

		//------------------------------------------------------------------------	
		private void ctrl_IsModified( object sender, EventArgs e )
		{
			// Shared by the designer for text boxes and combos whose changes need no other
			// reaction than flagging the method as edited.
			IsModified = true;
		}

		#region Carrier .................................................................

		//------------------------------------------------------------------------	
		private void ctrlCarrier_IsModifiedChanged( object sender, EventArgs e )
		{
            // Only a change to true is passed up. When IsModified clears the children, this
            // handler runs but does not mark the parent modified again.
            if (ctrlCarrier.IsModified)
                IsModified = true;
        }

		#endregion ............................................................. Carrier

		#region Backflush ...............................................................

		//------------------------------------------------------------------------	
		private void ctrlBackflush_IsModifiedChanged( object sender, EventArgs e )
		{
            // Same one-way propagation as the carrier handler.
            if (ctrlBackflush.IsModified)
                IsModified = true;
        }

		#endregion ............................................................. Backflush

		#region PTV Inlet ...............................................................

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Allows the user to determine which mode the inlet should be in during
        /// the run.
		/// </summary>		
		//------------------------------------------------------------------------	
   		private void cboInletMode_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Update GUI related to PTV modes
            //
            PTVMode mode = InletMode;
            // The mode-dependent flags are computed once up front, and each block below enables or
            // shows a group of fields from them.
            bool isPTVMode = IsPTVMode;
            bool isSplitlessMode = IsSplitlessMode;
            bool isSurgeMode = ( mode == PTVMode.SplitlessWithSurge );
            bool isProgramMode = ( mode == PTVMode.PTVSolventSplit ) || ( mode == PTVMode.PTVLargeVolume );
            bool isValveOffMode = ( mode == PTVMode.ValveOff );

            // Not available while the valve is off
            chkTemperatureEnable.Enabled = !isValveOffMode;
            // The temperature box needs both a non-off valve and its enable check box.
            // chkTemperatureEnable_CheckedChanged applies the same rule when the check box
            // changes.
            txtTemperature.Enabled = !isValveOffMode && TemperatureEnable;

            // User can set Split flow if valve is not off
            chkSplitFlowEnable.Enabled = !isValveOffMode;
            // Same two-condition rule for the split flow box, repeated in
            // chkSplitFlowEnable_CheckedChanged.
            txtSplitFlow.Enabled = !isValveOffMode && SplitFlowEnable;

            // Not valid for Split mode or Off mode
            txtSplitlessTime.Enabled = isSplitlessMode;

            // Only for surge mode
            txtSurgePressure.Enabled = isSurgeMode;
            txtSurgeDuration.Enabled = isSurgeMode;

            chkConstantSeptumPurge.Enabled = isSplitlessMode;
            // The stop-purge time only matters when the purge is not constant, so it also depends
            // on the purge check box.
            txtStopPurgeTime.Enabled = isSplitlessMode && !chkConstantSeptumPurge.Checked;

            // Show inlet program if we are in a PTV mode
            groupPTVProgram.Visible = isPTVMode;
            // Called after groupPTVProgram is shown or hidden. The backflush control sits at the
            // same location, and ShowHideBackflush shows it only outside PTV modes, so the two do
            // not overlap.
            ShowHideBackflush();

            // Only for Program mode
            txtProgInjectFlow.Enabled = isProgramMode;
            // The inject and evaporation backflush boxes are enabled together because their
            // handlers mirror each other's state.
            chkProgInjectBackflush.Enabled = isProgramMode;
            chkProgEvapBackflush.Enabled = isProgramMode;
            txtProgEvapFlow.Enabled = isProgramMode;
            txtTransferTemperatureDelay.Enabled = isProgramMode;

            // The ramp, split-ratio enable and split-ratio value all depend on the mode, so they
            // are refreshed on each mode change. UpdateSplitRatio changes nothing in non-split
            // modes.
            SetPressureRampsEnable();
            SetSplitRatioEnable();
            UpdateSplitRatio();

            // Passes the valve-off state to the carrier control through its AllowGasSaver
            // property.
            ctrlCarrier.AllowGasSaver = !isValveOffMode;

            IsModified = true;
		}

		//------------------------------------------------------------------------	
		private void chkTemperatureEnable_CheckedChanged(object sender, EventArgs e)
		{
			// Repeats the mode handler's rule so that toggling the check box while the valve is
			// off does not enable the temperature box.
			SetTextBoxEnable( TemperatureEnable && InletMode != PTVMode.ValveOff, txtTemperature );
            IsModified = true;
        }

		//------------------------------------------------------------------------	
		private void txtTemperature_Validating( object sender, CancelEventArgs e )
		{
			// The lower bound is MinTemperature, so the accepted range changes with the cryogenics
			// settings. Setting e.Cancel keeps focus in the box until the value is fixed.
			if ( !ValidateValue( txtTemperature.Value, MinTemperature,
                                 DeviceInfo.PTV.Temperature_Max, Resources.Error_Temperature ) )
			{
				e.Cancel = true;
			}
		}

		#endregion ............................................................. PTV Inlet

		#region Split .................................................................

		//------------------------------------------------------------------------	
		private void chkSplitFlowEnable_CheckedChanged(object sender, EventArgs e)
		{
            // Besides the text box, the split-ratio box depends on split-flow enable, so its
            // enable state is refreshed here too.
            SetTextBoxEnable(SplitFlowEnable && InletMode != PTVMode.ValveOff, txtSplitFlow);
            SetSplitRatioEnable();
            IsModified = true;
		}

		//------------------------------------------------------------------------	
		private void txtSplitFlow_Validating( object sender, CancelEventArgs e )
		{
			// Checks the typed value against the same device range the SplitFlow setter clamps to.
			if ( !ValidateValue( txtSplitFlow.Value, DeviceInfo.PTV.SplitFlow_Min,
                                 DeviceInfo.PTV.SplitFlow_Max, Resources.Error_SplitFlow ) )
			{
                e.Cancel = true;
            }
		}

		//------------------------------------------------------------------------		
		private void txtSplitFlow_ValueChanged(object sender, EventArgs e)
		{
            // A new split flow recalculates the ratio. UpdateSplitRatio is a no-op outside split
            // modes or when the flow is out of range.
            UpdateSplitRatio();
        }

 		//------------------------------------------------------------------------	
		private void txtSplitRatio_Validating( object sender, CancelEventArgs e )
		{
            // The ratio is checked only when it is meaningful, in a split mode with the carrier in
            // flow mode. Other cases pass even if the box holds a value outside
            // MinSplitRatio..MaxSplitRatio.
            if ( IsSplitMode && ctrlCarrier.IsFlowMode &&
                 !ValidateValue(txtSplitRatio.Value, MinSplitRatio, MaxSplitRatio, Resources.Error_SplitRatio) )
            {
               e.Cancel = true;
            }
		}

		//------------------------------------------------------------------------	
		private void txtSplitRatio_ValueChanged(object sender, EventArgs e)
		{
            // A new ratio recalculates the split flow from the carrier's initial flow. Together
            // with txtSplitFlow_ValueChanged this keeps the two boxes in step in both directions.
            UpdateSplitFlow();
        }

		#endregion ............................................................. Split

		#region Segment 1 ...............................................................

		//------------------------------------------------------------------------	
		private void txtSplitlessTime_Validating( object sender, CancelEventArgs e )
		{
			// Checks the splitless time in minutes against the device splitless-time range.
			if ( !ValidateValue( txtSplitlessTime.Value, DeviceInfo.PTV.SplitlessTime_Min,
                                 DeviceInfo.PTV.SplitlessTime_Max, Resources.Error_SplitlessTime ) )
			{
                e.Cancel = true;
            }
		}
        //------------------------------------------------------------------------	
        private void chkConstantSeptumPurge_CheckedChanged(object sender, EventArgs e)
        {
            // Looks only at the check box. The inlet-mode handler additionally requires a
            // splitless mode when it sets the same box.
            SetTextBoxEnable( !chkConstantSeptumPurge.Checked, txtStopPurgeTime );
            IsModified = true;
        }

		//------------------------------------------------------------------------	
		private void txtSurgePressure_Validating( object sender, CancelEventArgs e )
		{
			// Uses ValidatePressure rather than ValidateValue because the box is in user pressure
			// units while the limits are Pressure values.
			if ( !ValidatePressure( txtSurgePressure.Value, DeviceInfo.PTV.SurgePressure_Min,
                                    DeviceInfo.PTV.SurgePressure_Max, Resources.Error_SurgePressure ) )
			{
                e.Cancel = true;
            }
		}

		//------------------------------------------------------------------------	
		private void txtSurgeDuration_Validating( object sender, CancelEventArgs e )
		{
			// Checks the surge duration in minutes against the device range.
			if ( !ValidateValue( txtSurgeDuration.Value, DeviceInfo.PTV.SurgeDuration_Min,
                                 DeviceInfo.PTV.SurgeDuration_Max, Resources.Error_SurgeDuration ) )
			{
                e.Cancel = true;
            }
		}

		//------------------------------------------------------------------------	
		private void txtPurgeFlow_Validating(object sender, CancelEventArgs e)
		{
			// Checks the purge flow against the device purge-flow range.
			if ( !ValidateValue( txtPurgeFlow.Value, DeviceInfo.PTV.PurgeFlow_Min,
                                 DeviceInfo.PTV.PurgeFlow_Max, Resources.Error_PurgeFlow ) )
			{
                e.Cancel = true;
            }
		}

		//------------------------------------------------------------------------	
		private void txtStopPurgeTime_Validating(object sender, CancelEventArgs e)
		{
			// Checks the stop-purge time in minutes against the device range.
			if ( !ValidateValue( txtStopPurgeTime.Value, DeviceInfo.PTV.StopPurgeTime_Min,
                                 DeviceInfo.PTV.StopPurgeTime_Max, Resources.Error_StopPurgeDuration ) )
			{
                e.Cancel = true;
            }
		}

		#endregion ............................................................. Segment 1

		#region Cryo ....................................................................

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Turns cryogenics off when the inlet has none.
		/// </summary>		
		//------------------------------------------------------------------------	
		private void groupCryogenics_VisibleChanged(object sender, EventArgs e)
		{
			// Clearing through CryoEnable guarantees an unchecked box, because its setter ANDs
			// with HasCryogenics. That in turn disables the cryo fields through
			// chkCryoEnable_CheckedChanged.
			if ( !HasCryogenics )
			{
				CryoEnable = false;
			}
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Toggle the cryogenic parameters for use.
		/// </summary>		
		//------------------------------------------------------------------------	
		private void chkCryoEnable_CheckedChanged(object sender, EventArgs e)
		{
			// Uses the raw check state. The three cryo fields are editable only while the box is
			// checked.
			bool enabled = chkCryoEnable.Checked;
			cboCryoCoolStage.Enabled = enabled;
			txtCryoThreshold.Enabled = enabled;
			txtCryoTimeout.Enabled = enabled;

            IsModified = true;
        }

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Validate the cryogenic threshold.
		/// </summary>		
		//------------------------------------------------------------------------	
		private void txtCryoThreshold_Validating(object sender, CancelEventArgs e)
		{
			// The threshold range is fixed and does not depend on cryogenics type, unlike the
			// inlet temperature limits.
			if ( !ValidateValue( txtCryoThreshold.Value, DeviceInfo.PTV.CryoThreshold_Min,
                                     DeviceInfo.PTV.CryoThreshold_Max, Resources.Error_CryoThreshold ) )
			{
                e.Cancel = true;
            }
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Validate the cryogenic timeout.
		/// </summary>		
		//------------------------------------------------------------------------	
		private void txtCryoTimeout_Validating(object sender, CancelEventArgs e)
		{
			// Checks the timeout in minutes against the device cryo-timeout range.
			if ( !ValidateValue( txtCryoTimeout.Value, DeviceInfo.PTV.CryoTimeout_Min,
                                 DeviceInfo.PTV.CryoTimeout_Max, Resources.Error_CryoTimeout ) )
			{
                e.Cancel = true;
            }
		}

		#region PTV Program .............................................................
        //------------------------------------------------------------------------	
        private void ctrlCarrier_CarrierModeChanged( object sender, EventArgs e )
        {
            // A switch between flow and pressure carrier modes changes whether the split ratio can
            // be edited.
            SetSplitRatioEnable();
        }

        //------------------------------------------------------------------------	
        private void ctrlCarrier_InitialFlowChanged( object sender, EventArgs e )
        {
            // A new initial flow rescales the split flow to keep the current ratio. For example, a
            // ratio of 50 with the initial flow moving from 1.0 to 1.2 gives a split flow of 60,
            // clamped by the SplitFlow setter.
            UpdateSplitFlow();
        }

        //------------------------------------------------------------------------	
        private void chkProgInjectBackflush_CheckedChanged( object sender, EventArgs e )
        {
            // Keeps the evaporation box equal to the inject box. CheckBox raises CheckedChanged
            // only when the value actually changes, so the two mirroring handlers stop after one
            // round.
            chkProgEvapBackflush.Checked = chkProgInjectBackflush.Checked;
            IsModified = true;
        }

        //------------------------------------------------------------------------	
        private void chkProgEvapBackflush_CheckedChanged( object sender, EventArgs e )
        {
            // The reverse mirror of the inject handler, so either box can be clicked and both end
            // up the same.
            chkProgInjectBackflush.Checked = chkProgEvapBackflush.Checked;
            IsModified = true;
        }

        //------------------------------------------------------------------------	
        private void chkEvaporationPhase_CheckedChanged(object sender, EventArgs e)
        {
            // Expands or collapses the evaporation row. Its backflush cell is shown only if the
            // inlet also has backflush.
            ShowHidePTVProgramRow(ProgramTableRow.Evaporation, chkEvaporationPhase.Checked);
            IsModified = true;
        }

        //------------------------------------------------------------------------	
        private void chkCleaningPhase_CheckedChanged(object sender, EventArgs e)
        {
            // Expands or collapses the cleaning row, with the same backflush rule.
            ShowHidePTVProgramRow(ProgramTableRow.Cleaning, chkCleaningPhase.Checked);
            IsModified = true;
        }

        //------------------------------------------------------------------------	
        private void chkRampedPressure_CheckedChanged(object sender, EventArgs e)
        {
            // Re-applies the rule that the pressure boxes are editable only with ramping checked
            // and allowed by the mode.
            SetPressureRampsEnable();
            IsModified = true;
        }

		//------------------------------------------------------------------------	
		private void txtTransferTemperatureDelay_Validating(object sender, CancelEventArgs e)
		{
			// Checks the transfer delay in minutes against the device range.
			if ( !ValidateValue( txtTransferTemperatureDelay.Value, 
                                 DeviceInfo.PTV.TransferTemperatureDelay_Min,
                                 DeviceInfo.PTV.TransferTemperatureDelay_Max, 
                                 Resources.Error_TransferTemperatureDelay ) )
			{
                e.Cancel = true;
            }
		}

		//------------------------------------------------------------------------	
		private void txtProgInjectPressure_Validating(object sender, CancelEventArgs e)
		{
			// All three program pressure boxes share ProgPressure_Validating so that they use one
			// set of limits and one error message.
			ProgPressure_Validating( txtProgInjectPressure.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgEvapPressure_Validating(object sender, CancelEventArgs e)
		{
			ProgPressure_Validating( txtProgEvapPressure.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgTransferPressure_Validating(object sender, CancelEventArgs e)
		{
			ProgPressure_Validating( txtProgTransferPressure.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgEvapRate_Validating(object sender, CancelEventArgs e)
		{
			// The three rate boxes share ProgTemperatureRate_Validating.
			ProgTemperatureRate_Validating( txtProgEvapRate.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgTransferRate_Validating(object sender, CancelEventArgs e)
		{
			ProgTemperatureRate_Validating( txtProgTransferRate.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgCleanRate_Validating(object sender, CancelEventArgs e)
		{
			ProgTemperatureRate_Validating( txtProgCleanRate.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgEvapTemperature_Validating(object sender, CancelEventArgs e)
		{
			// The three program temperature boxes share ProgTemperature_Validating, whose lower
			// limit follows the cryogenics state.
			ProgTemperature_Validating( txtProgEvapTemperature.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgTransferTemperature_Validating(object sender, CancelEventArgs e)
		{
			ProgTemperature_Validating( txtProgTransferTemperature.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgCleanTemperature_Validating(object sender, CancelEventArgs e)
		{
			ProgTemperature_Validating( txtProgCleanTemperature.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgInjectTime_Validating(object sender, CancelEventArgs e)
		{
			// The four phase time boxes share ProgTime_Validating.
			ProgTime_Validating( txtProgInjectTime.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgEvapTime_Validating(object sender, CancelEventArgs e)
		{
			ProgTime_Validating( txtProgEvapTime.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgTransferTime_Validating(object sender, CancelEventArgs e)
		{
			ProgTime_Validating( txtProgTransferTime.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgCleanTime_Validating(object sender, CancelEventArgs e)
		{
			ProgTime_Validating( txtProgCleanTime.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgInjectFlow_Validating(object sender, CancelEventArgs e)
		{
			// The three flow boxes share ProgFlow_Validating.
			ProgFlow_Validating( txtProgInjectFlow.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgEvapFlow_Validating(object sender, CancelEventArgs e)
		{
			ProgFlow_Validating( txtProgEvapFlow.Value, e );
		}

		//------------------------------------------------------------------------	
		private void txtProgCleanFlow_Validating(object sender, CancelEventArgs e)
		{
			ProgFlow_Validating( txtProgCleanFlow.Value, e );
		}

		//------------------------------------------------------------------------	
		/// <summary>		
		/// Shows the PTV program in a chart format.
		/// </summary>		
		//------------------------------------------------------------------------	
		private void btnShowPTVChart_Click(object sender, EventArgs e)
		{
			// Create a temporary PTV method edited with the data, so the user can see it.
			//
			PTVMethod ptv = new PTVMethod();
			// Fills a fresh PTVMethod through the private CommitMethod overload, which skips the
			// Commit() check that the public overload runs. The chart therefore shows the values
			// exactly as they are entered.
			CommitMethod( ptv );
			// The backflush flag is passed so the dialog knows whether this inlet has backflush.
			using ( PTVChartDlg dlg = new PTVChartDlg( ptv, HasBackflush ) )
			{
				// On first use m_rectChart is Empty and the dialog keeps its default start
				// position. Later it is placed manually at the saved bounds.
				if ( !m_rectChart.IsEmpty )
				{
                    dlg.StartPosition = FormStartPosition.Manual;
					dlg.DesktopBounds = m_rectChart;
				}
                dlg.ShowDialog(this);

				// The bounds are saved after the modal dialog closes, while it is still undisposed
				// inside the using block.
				m_rectChart = dlg.DesktopBounds;
			}
		}

		#endregion ............................................................. PTV Program

		#endregion ............................................................. Cryo

		#endregion ................................................... Action and Event handlers


		#region code managed by the designer
        //------------------------------------------------------------------------	
        protected override void OnPressureUnitsChanged()
        {
            // Runs when the user's pressure units change. The label text and the numeric format of
            // every pressure box are refreshed so displayed values match the new units.
            string pressureUnitsName = EnumEx.ToStringMsg( PressureUnits );
            string format = PressureUnitsFormat;

            lblSurgePressureUnits.Text = pressureUnitsName;
            txtSurgePressure.Format = format;

            // The program table's pressure column header embeds the unit name through a resource
            // format string.
            lblPhasePressure.Text = string.Format( Resources.PTVPhase_PressureLabel, pressureUnitsName );
            txtProgInjectPressure.Format = format;
            txtProgEvapPressure.Format = format;
            txtProgTransferPressure.Format = format;

            // The base implementation is called last, after this control's labels and formats are
            // set.
            base.OnPressureUnitsChanged();
        }

        //------------------------------------------------------------------------	
        public override void EndInit()
        {
            // After the base has ended initialization, the split ratio is recalculated once from
            // the loaded split flow and the carrier's initial flow. This is skipped when the combo
            // has no selection yet.
            base.EndInit();
            if (cboInletMode.SelectedIndex >= 0)
                UpdateSplitRatio();
        }


		//------------------------------------------------------------------------	
		private void SetSplitRatioEnable()
		{
			// All three conditions must hold: a split mode, split flow enabled, and the carrier in
			// flow mode. These mostly match the conditions under which txtSplitRatio_Validating
			// checks the ratio.
			txtSplitRatio.Enabled = IsSplitMode && SplitFlowEnable && ctrlCarrier.IsFlowMode;
		}

		//------------------------------------------------------------------------	
		private void UpdateSplitRatio()
		{
			// Outside split modes the ratio box is left alone.
			if ( IsSplitMode )
			{
				double splitFlow = SplitFlow.MilPerMinute;
				// A split flow outside the device range leaves the previous ratio in place instead
				// of computing a ratio from an invalid flow.
				if ( splitFlow >= DeviceInfo.PTV.SplitFlow_Min.MilPerMinute && 
					 splitFlow <= DeviceInfo.PTV.SplitFlow_Max.MilPerMinute )
				{
					// The ratio is split flow divided by the carrier's initial flow. For example,
					// 50 divided by 1.0 gives 50; with an initial flow of 1.2 it gives about 41.7,
					// shown with one decimal.
					SplitRatio = SplitFlow / ctrlCarrier.InitialFlow;
				}
			}
		}

		//------------------------------------------------------------------------	
		private void UpdateSplitFlow()
		{
			// Skipped during initialization so that loaded split flows are not overwritten.
			// Otherwise the flow is recalculated only when the ratio lies within the range that
			// maps back into the device's split-flow limits.
			if ( !Initializing && IsSplitMode && ctrlCarrier.IsFlowMode &&
                 SplitRatio >= MinSplitRatio && SplitRatio <= MaxSplitRatio )
			{
				// Flow equals initial flow times ratio. For example, 1.2 times 41.7 gives 50.04,
				// and the SplitFlow setter then clamps the result to the device range.
				SplitFlow = ctrlCarrier.InitialFlow * SplitRatio;
			}
		}

        //------------------------------------------------------------------------
        private void ShowHideBackflush()
        {
            // The standalone backflush control shares its location with the PTV program group. It
            // is shown only for backflush-equipped inlets in a non-PTV mode with the valve not
            // off, so the two are never shown together.
            ctrlBackflush.Visible = ( HasBackflush && !IsPTVMode && InletMode != PTVMode.ValveOff );
		}

        //------------------------------------------------------------------------
        private void ShowHidePTVProgramRow(ProgramTableRow row, bool show)
        {
            // The enum value doubles as the table row index.
            int index = (int)row;
            if (show)
                tablePTVProgram.RowStyles[index].SizeType = SizeType.AutoSize;
            else
            {
                // A collapsed row becomes an absolute row of height 0 rather than being removed,
                // so expanding it again only needs the size type set back to AutoSize.
                tablePTVProgram.RowStyles[index].SizeType = SizeType.Absolute;
                tablePTVProgram.RowStyles[index].Height = 0.0f;
            }

            // Each control in that row is shown or hidden. The backflush cell is shown only if the
            // inlet has backflush, so expanding a row does not reveal backflush boxes on inlets
            // without it.
            foreach( Control ctrl in tablePTVProgram.Controls )
            {
                if( tablePTVProgram.GetRow( ctrl ) == index )
                {
                    // The column number is cast to the enum so that the backflush column can be
                    // told apart from the rest.
                    ProgramTableColumn column = (ProgramTableColumn)tablePTVProgram.GetColumn(ctrl);
                    ctrl.Visible = show && ( column != ProgramTableColumn.Backflush || m_hasBackflush );
                }
            }
        }

		//------------------------------------------------------------------------	
		private void ShowHidePTVProgramBackflush()
        {
            foreach( Control ctrl in tablePTVProgram.Controls )
            {
                // Only the backflush column is touched. The transfer row has no control in this
                // column, so only header, injection, evaporation and cleaning cells are affected.
                if(tablePTVProgram.GetColumn( ctrl ) == (int)ProgramTableColumn.Backflush)
                {
                    switch( (ProgramTableRow)tablePTVProgram.GetRow( ctrl ) )
                    {
                        case ProgramTableRow.Evaporation: 
                            // Evaporation and cleaning backflush cells also need their phase
                            // enabled, so that a backflush box does not appear in a collapsed row.
                            ctrl.Visible = m_hasBackflush && UseEvaporationPhase;
                        break;
                        case ProgramTableRow.Cleaning:
                            ctrl.Visible = m_hasBackflush && UseCleaningPhase;
                        break;
                        default: 
                            // The header label and the injection check box depend only on the
                            // backflush flag.
                            ctrl.Visible = m_hasBackflush;
                        break;
                    }
                }
            }
        }

		//------------------------------------------------------------------------	
		private void SetPressureRampsEnable()
		{
            // Ramping needs both the check box and a mode that allows it. The pressure boxes stay
            // disabled in other modes even if the box was left checked.
            bool useRampedPressure = chkRampedPressure.Checked && CanRampPressure;
            chkRampedPressure.Enabled = CanRampPressure;
            txtProgInjectPressure.Enabled = useRampedPressure;
            txtProgEvapPressure.Enabled = useRampedPressure;
            txtProgTransferPressure.Enabled = useRampedPressure;
        }

        //------------------------------------------------------------------------	
        private void ProgPressure_Validating( double value, CancelEventArgs e )
        {
            // Shared check for the three program pressures in user units against the device
            // program-pressure range.
            if ( !ValidatePressure( value, DeviceInfo.PTV.ProgPressure_Min,
                                    DeviceInfo.PTV.ProgPressure_Max, Resources.Error_PTVProgPressure ) )
            {
                e.Cancel = true;
            }
        }

        //------------------------------------------------------------------------	
        private void ProgTemperatureRate_Validating( double value, CancelEventArgs e )
        {
            // Shared check for the three phase rates against the device rate range. The extra true
            // argument selects an overload of ValidateValue defined outside this class.
            if ( !ValidateValue( value, DeviceInfo.PTV.ProgTemperatureRate_Min,
                                 DeviceInfo.PTV.ProgTemperatureRate_Max, true, Resources.Error_PTVProgTemperatureRate ) )
            {
                e.Cancel = true;
            }
        }

        //------------------------------------------------------------------------	
        private void ProgTemperature_Validating( double value, CancelEventArgs e )
        {
            // The lower limit is read at validation time, so enabling cryogenics immediately
            // allows lower program temperatures.
            if ( !ValidateValue( value, MinProgTemperature, 
                                 DeviceInfo.PTV.ProgTemperature_Max, Resources.Error_PTVProgTemperature ) )
            {
                e.Cancel = true;
            }
        }

        //------------------------------------------------------------------------	
        private void ProgTime_Validating( double value, CancelEventArgs e )
        {
            // Shared check for the four phase times, in minutes.
            if ( !ValidateValue( value, DeviceInfo.PTV.ProgTime_Min, 
                                 DeviceInfo.PTV.ProgTime_Max, Resources.Error_PTVProgTime ) )
            {
                e.Cancel = true;
            }
        }

        //------------------------------------------------------------------------	
        private void ProgFlow_Validating( double value, CancelEventArgs e )
        {
            // Shared check for the three phase flows.
            if ( !ValidateValue( value, DeviceInfo.PTV.ProgFlow_Min, 
                                 DeviceInfo.PTV.ProgFlow_Max, Resources.Error_PTVProgFlow ) )
            {
                e.Cancel = true;
            }
        }


        //------------------------------------------------------------------------
        private void CommitMethod( PTVMethod ptv )
        {
            // Copies every field from the UI into the PTV method, including those for phases or
            // modes that are currently disabled or hidden. Gated properties such as CryoEnable and
            // the backflush flags write false when the inlet lacks the feature.
            ptv.SplitMode = InletMode;

            ptv.TemperatureEnable           = TemperatureEnable;
            ptv.Temperature                 = Temperature;

            ptv.SplitFlowEnable             = SplitFlowEnable;
            ptv.SplitFlow                   = SplitFlow;
            ptv.SplitlessTime               = SplitlessTime;

            ptv.SurgePressure               = SurgePressure;
            ptv.SurgeDuration               = SurgeDuration;

            ptv.PurgeFlow                   = PurgeFlow;
            ptv.ConstantSeptumPurge         = ConstantSeptumPurge;
            ptv.StopPurgeTime               = StopPurgeTime;

            // CryoEnable is committed rather than the raw check box, so inlets without cryogenics
            // always store cryogenics as disabled.
            ptv.CryogenicsEnable            = CryoEnable;
            ptv.CryogenicsCoolStage         = CryoCoolStage;
            ptv.CryogenicsThreshold         = CryoThreshold;
            ptv.CryogenicsTimeout           = CryoTimeout;

            ptv.UseEvaporationPhase         = UseEvaporationPhase;
            ptv.UseCleaningPhase            = UseCleaningPhase;
            ptv.UseRampedPressure           = UseRampedPressure;

            ptv.TransferTemperatureDelay    = TransferTemperatureDelay;
            ptv.PostCycleTemperatureMode    = PostCycleTemperatureMode;

            ptv.InjectPressure              = InjectPressure;
            ptv.InjectTime                  = InjectTime;
            ptv.InjectFlow                  = InjectFlow;
            // The evaporation backflush box has no field of its own in the method; it mirrors
            // InjectBackflush on screen.
            ptv.InjectBackflush             = InjectBackflush;

            ptv.EvapPressure                = EvapPressure;
            ptv.EvapRate                    = EvapRate;
            ptv.EvapTemperature             = EvapTemperature;
            ptv.EvapTime                    = EvapTime;
            ptv.EvapFlow                    = EvapFlow;

            ptv.TransferPressure            = TransferPressure;
            ptv.TransferRate                = TransferRate;
            ptv.TransferTemperature         = TransferTemperature;
            ptv.TransferTime                = TransferTime;

            ptv.CleanRate                   = CleanRate;
            ptv.CleanTemperature            = CleanTemperature;
            ptv.CleanTime                   = CleanTime;
            ptv.CleanFlow                   = CleanFlow;
            ptv.CleanBackflush              = CleanBackflush;
        }

        //------------------------------------------------------------------------	
        public override void SetConfig(HermesConfig config)
        {
            // The location's numeric value indexes the per-inlet config array, so config.Inlet
            // must have an entry for this location.
            HermesConfig.InletConfig inletConfig = config.Inlet[(int)InletDetectorLocation];
            // Setting HasCryogenics also shows or hides the cryogenics group. It is set before
            // CryogenicsType, which only affects the minimum temperatures.
            HasCryogenics = inletConfig.HasCryogenics;
            CryogenicsType = config.CryogenicsType;
            // Setting HasBackflush refreshes both the standalone backflush control and the program
            // table's backflush column.
            HasBackflush = inletConfig.HasBackflush;
            ctrlCarrier.SetConfig(config);

            // The backflush child is configured only for inlets that have backflush, matching
            // ShowMethod and CommitMethod, which also skip it otherwise.
            if (HasBackflush)
                ctrlBackflush.SetConfig(config);

            // The base configuration is applied after the child controls and this control's own
            // flags.
            base.SetConfig(config);   
        }

		//------------------------------------------------------------------------	
		public override void ShowMethod( HermesMethod method )
		{
			// BeginInit sets the initializing state used by the temperature setters and
			// UpdateSplitFlow. The finally block guarantees that EndInit runs even if loading
			// throws, so the control is not left stuck in that state.
			BeginInit();	
			try
			{
				// The carrier is loaded first so that its initial flow is current when the split
				// flow and ratio are loaded and recalculated in EndInit.
				ctrlCarrier.ShowMethod( method );
                if( HasBackflush )
				    ctrlBackflush.ShowMethod( method );

				// The method's inlet entry for this location must be a PTVMethod; the as cast
				// yields null for any other type.
				PTVMethod ptv = method.Inlet[(int)InletDetectorLocation] as PTVMethod;

                // The mode is set before the other fields so that the mode handler's enable and
                // show states are in place while values are loaded.
                InletMode               = ptv.SplitMode;

                TemperatureEnable       = ptv.TemperatureEnable;
                Temperature             = ptv.Temperature;

                // The enable flag is set before the flow. Setting SplitFlow raises ValueChanged,
                // which recalculates the ratio for split modes.
                SplitFlowEnable         = ptv.SplitFlowEnable;
                SplitFlow               = ptv.SplitFlow;
                SplitlessTime           = ptv.SplitlessTime;

                SurgePressure           = ptv.SurgePressure;
                SurgeDuration           = ptv.SurgeDuration;

                PurgeFlow               = ptv.PurgeFlow;
                ConstantSeptumPurge     = ptv.ConstantSeptumPurge;
                StopPurgeTime           = ptv.StopPurgeTime;

                // CryoEnable is set after Temperature. This is why the Temperature setter skips
                // clamping during initialization instead of using a minimum based on the earlier
                // cryogenics state.
                CryoEnable              = ptv.CryogenicsEnable;
                CryoCoolStage           = ptv.CryogenicsCoolStage;
                CryoThreshold           = ptv.CryogenicsThreshold;
                CryoTimeout             = ptv.CryogenicsTimeout;
            
                // The phase check boxes expand or collapse their program rows as they are set.
                UseEvaporationPhase     = ptv.UseEvaporationPhase;
                UseCleaningPhase        = ptv.UseCleaningPhase;
                UseRampedPressure       = ptv.UseRampedPressure;

                TransferTemperatureDelay = ptv.TransferTemperatureDelay;
                PostCycleTemperatureMode = ptv.PostCycleTemperatureMode;

                InjectPressure          = ptv.InjectPressure;
                InjectTime              = ptv.InjectTime;
                InjectFlow              = ptv.InjectFlow;
                // Setting the inject backflush also sets the evaporation backflush box through the
                // mirroring handlers.
                InjectBackflush         = ptv.InjectBackflush;

                EvapPressure            = ptv.EvapPressure;
                EvapRate                = ptv.EvapRate;
                // Program temperatures come after CryoEnable, but like Temperature they are shown
                // unclamped while initializing.
                EvapTemperature         = ptv.EvapTemperature;
                EvapTime                = ptv.EvapTime;
                EvapFlow                = ptv.EvapFlow;

                TransferPressure        = ptv.TransferPressure;
                TransferRate            = ptv.TransferRate;
                TransferTemperature     = ptv.TransferTemperature;
                TransferTime            = ptv.TransferTime;

                CleanRate               = ptv.CleanRate;
                CleanTemperature        = ptv.CleanTemperature;
                CleanTime               = ptv.CleanTime;
                CleanFlow               = ptv.CleanFlow;
                CleanBackflush          = ptv.CleanBackflush;
			}
			finally
			{
				// EndInit also recalculates the split ratio from the loaded values (see the
				// override above).
				EndInit();
			}
		}

		//------------------------------------------------------------------------	
		public override bool CommitMethod( HermesMethod method )
		{   
			// Verify data is valid!
            //
			if ( !Commit() )
			    return false;

			// Commit over to the method if valid.
            //
            ctrlCarrier.CommitMethod( method );
            // The backflush child commits only for backflush-equipped inlets, matching ShowMethod.
            if( HasBackflush )
			    ctrlBackflush.CommitMethod( method );

			// Get PTV inlet program
			//
			PTVMethod ptv = method.Inlet[(int)InletDetectorLocation] as PTVMethod;

            // The inlet entry must be a PTVMethod for this location, as in ShowMethod. The private
            // overload then copies every UI field into it.
            CommitMethod( ptv );

			// True means the carrier, the backflush when present, and the PTV inlet were all
			// written.
			return true;
		}


		/// <summary>
        ///Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container holds the designer's non-control components, such as the
			// tooltip. Child controls are disposed by the base class.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

        //------------------------------------------------------------------------
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        //------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( PTVControl ) );
			this.label1 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.groupPurge = new System.Windows.Forms.GroupBox();
			this.txtStopPurgeTime = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtPurgeFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.chkConstantSeptumPurge = new System.Windows.Forms.CheckBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.groupSurge = new System.Windows.Forms.GroupBox();
			this.txtSurgePressure = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtSurgeDuration = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.lblSurgePressureUnits = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.ctrlCarrier = new Brimerel.GCMS.Hermes.Controls.Method.Inlet.CarrierControl();
			this.label7 = new System.Windows.Forms.Label();
			this.txtTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkSplitFlowEnable = new System.Windows.Forms.CheckBox();
			this.cboInletMode = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtSplitFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.groupInlet = new System.Windows.Forms.GroupBox();
			this.txtSplitRatio = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtSplitlessTime = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkTemperatureEnable = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.ctrlBackflush = new Brimerel.GCMS.Hermes.Controls.Method.Inlet.BackflushControl();
			this.groupCryogenics = new System.Windows.Forms.GroupBox();
			this.cboCryoCoolStage = new System.Windows.Forms.ComboBox();
			this.txtCryoTimeout = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtCryoThreshold = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.label33 = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.label31 = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.chkCryoEnable = new System.Windows.Forms.CheckBox();
			this.chkCleaningPhase = new System.Windows.Forms.CheckBox();
			this.chkEvaporationPhase = new System.Windows.Forms.CheckBox();
			this.groupPTVProgram = new System.Windows.Forms.GroupBox();
			this.txtTransferTemperatureDelay = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkRampedPressure = new System.Windows.Forms.CheckBox();
			this.btnShowPTVChart = new System.Windows.Forms.Button();
			this.tablePTVProgram = new System.Windows.Forms.TableLayoutPanel();
			this.lblPhasePressure = new System.Windows.Forms.Label();
			this.txtProgInjectPressure = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.txtProgInjectTime = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgInjectFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgEvapPressure = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgEvapRate = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgEvapTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgEvapTime = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgTransferPressure = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgTransferRate = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgTransferTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgTransferTime = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgCleanRate = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgCleanTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgCleanTime = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.txtProgCleanFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.label26 = new System.Windows.Forms.Label();
			this.chkProgInjectBackflush = new System.Windows.Forms.CheckBox();
			this.chkProgEvapBackflush = new System.Windows.Forms.CheckBox();
			this.chkProgCleanBackflush = new System.Windows.Forms.CheckBox();
			this.txtProgEvapFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.cboPostCycleTemperature = new System.Windows.Forms.ComboBox();
			this.label27 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip( this.components );
			this.groupPurge.SuspendLayout();
			this.groupSurge.SuspendLayout();
			this.ctrlCarrier.BeginInit();
			this.groupInlet.SuspendLayout();
			this.ctrlBackflush.BeginInit();
			this.groupCryogenics.SuspendLayout();
			this.groupPTVProgram.SuspendLayout();
			this.tablePTVProgram.SuspendLayout();
			this.BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources( this.label1, "label1" );
			this.label1.Name = "label1";
			// 
			// label12
			// 
			resources.ApplyResources( this.label12, "label12" );
			this.label12.Name = "label12";
			// 
			// groupPurge
			// 
			this.groupPurge.Controls.Add( this.txtStopPurgeTime );
			this.groupPurge.Controls.Add( this.txtPurgeFlow );
			this.groupPurge.Controls.Add( this.label12 );
			this.groupPurge.Controls.Add( this.label13 );
			this.groupPurge.Controls.Add( this.chkConstantSeptumPurge );
			this.groupPurge.Controls.Add( this.label15 );
			this.groupPurge.Controls.Add( this.label14 );
			resources.ApplyResources( this.groupPurge, "groupPurge" );
			this.groupPurge.Name = "groupPurge";
			this.groupPurge.TabStop = false;
			// 
			// txtStopPurgeTime
			// 
			resources.ApplyResources( this.txtStopPurgeTime, "txtStopPurgeTime" );
			this.txtStopPurgeTime.Format = "F2";
			this.txtStopPurgeTime.Name = "txtStopPurgeTime";
			this.toolTip.SetToolTip( this.txtStopPurgeTime, resources.GetString( "txtStopPurgeTime.ToolTip" ) );
			this.txtStopPurgeTime.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtStopPurgeTime.Validating += new System.ComponentModel.CancelEventHandler( this.txtStopPurgeTime_Validating );
			// 
			// txtPurgeFlow
			// 
			resources.ApplyResources( this.txtPurgeFlow, "txtPurgeFlow" );
			this.txtPurgeFlow.Format = "F1";
			this.txtPurgeFlow.Name = "txtPurgeFlow";
			this.toolTip.SetToolTip( this.txtPurgeFlow, resources.GetString( "txtPurgeFlow.ToolTip" ) );
			this.txtPurgeFlow.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtPurgeFlow.Validating += new System.ComponentModel.CancelEventHandler( this.txtPurgeFlow_Validating );
			// 
			// label13
			// 
			resources.ApplyResources( this.label13, "label13" );
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Name = "label13";
			// 
			// chkConstantSeptumPurge
			// 
			resources.ApplyResources( this.chkConstantSeptumPurge, "chkConstantSeptumPurge" );
			this.chkConstantSeptumPurge.Name = "chkConstantSeptumPurge";
			this.toolTip.SetToolTip( this.chkConstantSeptumPurge, resources.GetString( "chkConstantSeptumPurge.ToolTip" ) );
			this.chkConstantSeptumPurge.CheckedChanged += new System.EventHandler( this.chkConstantSeptumPurge_CheckedChanged );
			// 
			// label15
			// 
			resources.ApplyResources( this.label15, "label15" );
			this.label15.Name = "label15";
			// 
			// label14
			// 
			resources.ApplyResources( this.label14, "label14" );
			this.label14.Name = "label14";
			// 
			// label8
			// 
			resources.ApplyResources( this.label8, "label8" );
			this.label8.Name = "label8";
			// 
			// groupSurge
			// 
			this.groupSurge.Controls.Add( this.txtSurgePressure );
			this.groupSurge.Controls.Add( this.txtSurgeDuration );
			this.groupSurge.Controls.Add( this.label8 );
			this.groupSurge.Controls.Add( this.lblSurgePressureUnits );
			this.groupSurge.Controls.Add( this.label11 );
			this.groupSurge.Controls.Add( this.label10 );
			resources.ApplyResources( this.groupSurge, "groupSurge" );
			this.groupSurge.Name = "groupSurge";
			this.groupSurge.TabStop = false;
			// 
			// txtSurgePressure
			// 
			resources.ApplyResources( this.txtSurgePressure, "txtSurgePressure" );
			this.txtSurgePressure.Format = "F2";
			this.txtSurgePressure.Name = "txtSurgePressure";
			this.toolTip.SetToolTip( this.txtSurgePressure, resources.GetString( "txtSurgePressure.ToolTip" ) );
			this.txtSurgePressure.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtSurgePressure.Validating += new System.ComponentModel.CancelEventHandler( this.txtSurgePressure_Validating );
			// 
			// txtSurgeDuration
			// 
			resources.ApplyResources( this.txtSurgeDuration, "txtSurgeDuration" );
			this.txtSurgeDuration.Format = "F2";
			this.txtSurgeDuration.Name = "txtSurgeDuration";
			this.toolTip.SetToolTip( this.txtSurgeDuration, resources.GetString( "txtSurgeDuration.ToolTip" ) );
			this.txtSurgeDuration.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtSurgeDuration.Validating += new System.ComponentModel.CancelEventHandler( this.txtSurgeDuration_Validating );
			// 
			// lblSurgePressureUnits
			// 
			resources.ApplyResources( this.lblSurgePressureUnits, "lblSurgePressureUnits" );
			this.lblSurgePressureUnits.Name = "lblSurgePressureUnits";
			// 
			// label11
			// 
			resources.ApplyResources( this.label11, "label11" );
			this.label11.Name = "label11";
			// 
			// label10
			// 
			resources.ApplyResources( this.label10, "label10" );
			this.label10.Name = "label10";
			// 
			// ctrlCarrier
			// 
			resources.ApplyResources( this.ctrlCarrier, "ctrlCarrier" );
			this.ctrlCarrier.Name = "ctrlCarrier";
			this.ctrlCarrier.CarrierModeChanged += new System.EventHandler( this.ctrlCarrier_CarrierModeChanged );
			this.ctrlCarrier.InitialFlowChanged += new System.EventHandler( this.ctrlCarrier_InitialFlowChanged );
			this.ctrlCarrier.IsModifiedChanged += new System.EventHandler( this.ctrlCarrier_IsModifiedChanged );
			// 
			// label7
			// 
			resources.ApplyResources( this.label7, "label7" );
			this.label7.Name = "label7";
			// 
			// txtTemperature
			// 
			resources.ApplyResources( this.txtTemperature, "txtTemperature" );
			this.txtTemperature.Format = "F0";
			this.txtTemperature.Name = "txtTemperature";
			this.toolTip.SetToolTip( this.txtTemperature, resources.GetString( "txtTemperature.ToolTip" ) );
			this.txtTemperature.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtTemperature.Validating += new System.ComponentModel.CancelEventHandler( this.txtTemperature_Validating );
			// 
			// chkSplitFlowEnable
			// 
			resources.ApplyResources( this.chkSplitFlowEnable, "chkSplitFlowEnable" );
			this.chkSplitFlowEnable.Name = "chkSplitFlowEnable";
			this.toolTip.SetToolTip( this.chkSplitFlowEnable, resources.GetString( "chkSplitFlowEnable.ToolTip" ) );
			this.chkSplitFlowEnable.CheckedChanged += new System.EventHandler( this.chkSplitFlowEnable_CheckedChanged );
			// 
			// cboInletMode
			// 
			this.cboInletMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInletMode.Items.AddRange( new object[] {
            resources.GetString( "cboInletMode.Items" ),
            resources.GetString( "cboInletMode.Items1" ),
            resources.GetString( "cboInletMode.Items2" ),
            resources.GetString( "cboInletMode.Items3" ),
            resources.GetString( "cboInletMode.Items4" ),
            resources.GetString( "cboInletMode.Items5" ),
            resources.GetString( "cboInletMode.Items6" )} );
			resources.ApplyResources( this.cboInletMode, "cboInletMode" );
			this.cboInletMode.Name = "cboInletMode";
			this.toolTip.SetToolTip( this.cboInletMode, resources.GetString( "cboInletMode.ToolTip" ) );
			this.cboInletMode.SelectedIndexChanged += new System.EventHandler( this.cboInletMode_SelectedIndexChanged );
			// 
			// label3
			// 
			resources.ApplyResources( this.label3, "label3" );
			this.label3.Name = "label3";
			// 
			// txtSplitFlow
			// 
			resources.ApplyResources( this.txtSplitFlow, "txtSplitFlow" );
			this.txtSplitFlow.Format = "F1";
			this.txtSplitFlow.Name = "txtSplitFlow";
			this.toolTip.SetToolTip( this.txtSplitFlow, resources.GetString( "txtSplitFlow.ToolTip" ) );
			this.txtSplitFlow.ValueChanged += new System.EventHandler( this.txtSplitFlow_ValueChanged );
			this.txtSplitFlow.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtSplitFlow.Validating += new System.ComponentModel.CancelEventHandler( this.txtSplitFlow_Validating );
			// 
			// groupInlet
			// 
			this.groupInlet.Controls.Add( this.txtSplitRatio );
			this.groupInlet.Controls.Add( this.txtSplitlessTime );
			this.groupInlet.Controls.Add( this.chkTemperatureEnable );
			this.groupInlet.Controls.Add( this.txtTemperature );
			this.groupInlet.Controls.Add( this.label3 );
			this.groupInlet.Controls.Add( this.chkSplitFlowEnable );
			this.groupInlet.Controls.Add( this.txtSplitFlow );
			this.groupInlet.Controls.Add( this.label4 );
			this.groupInlet.Controls.Add( this.label5 );
			this.groupInlet.Controls.Add( this.label6 );
			this.groupInlet.Controls.Add( this.label7 );
			resources.ApplyResources( this.groupInlet, "groupInlet" );
			this.groupInlet.Name = "groupInlet";
			this.groupInlet.TabStop = false;
			// 
			// txtSplitRatio
			// 
			resources.ApplyResources( this.txtSplitRatio, "txtSplitRatio" );
			this.txtSplitRatio.Format = "F1";
			this.txtSplitRatio.Name = "txtSplitRatio";
			this.toolTip.SetToolTip( this.txtSplitRatio, resources.GetString( "txtSplitRatio.ToolTip" ) );
			this.txtSplitRatio.ValueChanged += new System.EventHandler( this.txtSplitRatio_ValueChanged );
			this.txtSplitRatio.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtSplitRatio.Validating += new System.ComponentModel.CancelEventHandler( this.txtSplitRatio_Validating );
			// 
			// txtSplitlessTime
			// 
			resources.ApplyResources( this.txtSplitlessTime, "txtSplitlessTime" );
			this.txtSplitlessTime.Format = "F2";
			this.txtSplitlessTime.Name = "txtSplitlessTime";
			this.toolTip.SetToolTip( this.txtSplitlessTime, resources.GetString( "txtSplitlessTime.ToolTip" ) );
			this.txtSplitlessTime.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtSplitlessTime.Validating += new System.ComponentModel.CancelEventHandler( this.txtSplitlessTime_Validating );
			// 
			// chkTemperatureEnable
			// 
			resources.ApplyResources( this.chkTemperatureEnable, "chkTemperatureEnable" );
			this.chkTemperatureEnable.Name = "chkTemperatureEnable";
			this.toolTip.SetToolTip( this.chkTemperatureEnable, resources.GetString( "chkTemperatureEnable.ToolTip" ) );
			this.chkTemperatureEnable.CheckedChanged += new System.EventHandler( this.chkTemperatureEnable_CheckedChanged );
			// 
			// label4
			// 
			resources.ApplyResources( this.label4, "label4" );
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources( this.label5, "label5" );
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources( this.label6, "label6" );
			this.label6.Name = "label6";
			// 
			// ctrlBackflush
			// 
			resources.ApplyResources( this.ctrlBackflush, "ctrlBackflush" );
			this.ctrlBackflush.Name = "ctrlBackflush";
			this.ctrlBackflush.IsModifiedChanged += new System.EventHandler( this.ctrlBackflush_IsModifiedChanged );
			// 
			// groupCryogenics
			// 
			this.groupCryogenics.Controls.Add( this.cboCryoCoolStage );
			this.groupCryogenics.Controls.Add( this.txtCryoTimeout );
			this.groupCryogenics.Controls.Add( this.txtCryoThreshold );
			this.groupCryogenics.Controls.Add( this.label33 );
			this.groupCryogenics.Controls.Add( this.label30 );
			this.groupCryogenics.Controls.Add( this.label32 );
			this.groupCryogenics.Controls.Add( this.label31 );
			this.groupCryogenics.Controls.Add( this.label29 );
			this.groupCryogenics.Controls.Add( this.chkCryoEnable );
			resources.ApplyResources( this.groupCryogenics, "groupCryogenics" );
			this.groupCryogenics.Name = "groupCryogenics";
			this.groupCryogenics.TabStop = false;
			this.groupCryogenics.VisibleChanged += new System.EventHandler( this.groupCryogenics_VisibleChanged );
			// 
			// cboCryoCoolStage
			// 
			this.cboCryoCoolStage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources( this.cboCryoCoolStage, "cboCryoCoolStage" );
			this.cboCryoCoolStage.Items.AddRange( new object[] {
            resources.GetString( "cboCryoCoolStage.Items" ),
            resources.GetString( "cboCryoCoolStage.Items1" )} );
			this.cboCryoCoolStage.Name = "cboCryoCoolStage";
			this.toolTip.SetToolTip( this.cboCryoCoolStage, resources.GetString( "cboCryoCoolStage.ToolTip" ) );
			this.cboCryoCoolStage.SelectedIndexChanged += new System.EventHandler( this.ctrl_IsModified );
			// 
			// txtCryoTimeout
			// 
			resources.ApplyResources( this.txtCryoTimeout, "txtCryoTimeout" );
			this.txtCryoTimeout.Format = "F2";
			this.txtCryoTimeout.Name = "txtCryoTimeout";
			this.toolTip.SetToolTip( this.txtCryoTimeout, resources.GetString( "txtCryoTimeout.ToolTip" ) );
			this.txtCryoTimeout.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtCryoTimeout.Validating += new System.ComponentModel.CancelEventHandler( this.txtCryoTimeout_Validating );
			// 
			// txtCryoThreshold
			// 
			resources.ApplyResources( this.txtCryoThreshold, "txtCryoThreshold" );
			this.txtCryoThreshold.Format = "F1";
			this.txtCryoThreshold.Name = "txtCryoThreshold";
			this.toolTip.SetToolTip( this.txtCryoThreshold, resources.GetString( "txtCryoThreshold.ToolTip" ) );
			this.txtCryoThreshold.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtCryoThreshold.Validating += new System.ComponentModel.CancelEventHandler( this.txtCryoThreshold_Validating );
			// 
			// label33
			// 
			resources.ApplyResources( this.label33, "label33" );
			this.label33.Name = "label33";
			// 
			// label30
			// 
			resources.ApplyResources( this.label30, "label30" );
			this.label30.Name = "label30";
			// 
			// label32
			// 
			resources.ApplyResources( this.label32, "label32" );
			this.label32.Name = "label32";
			// 
			// label31
			// 
			resources.ApplyResources( this.label31, "label31" );
			this.label31.Name = "label31";
			// 
			// label29
			// 
			resources.ApplyResources( this.label29, "label29" );
			this.label29.Name = "label29";
			// 
			// chkCryoEnable
			// 
			resources.ApplyResources( this.chkCryoEnable, "chkCryoEnable" );
			this.chkCryoEnable.Name = "chkCryoEnable";
			this.toolTip.SetToolTip( this.chkCryoEnable, resources.GetString( "chkCryoEnable.ToolTip" ) );
			this.chkCryoEnable.CheckedChanged += new System.EventHandler( this.chkCryoEnable_CheckedChanged );
			// 
			// chkCleaningPhase
			// 
			resources.ApplyResources( this.chkCleaningPhase, "chkCleaningPhase" );
			this.chkCleaningPhase.Name = "chkCleaningPhase";
			this.toolTip.SetToolTip( this.chkCleaningPhase, resources.GetString( "chkCleaningPhase.ToolTip" ) );
			this.chkCleaningPhase.CheckedChanged += new System.EventHandler( this.chkCleaningPhase_CheckedChanged );
			// 
			// chkEvaporationPhase
			// 
			resources.ApplyResources( this.chkEvaporationPhase, "chkEvaporationPhase" );
			this.chkEvaporationPhase.Name = "chkEvaporationPhase";
			this.toolTip.SetToolTip( this.chkEvaporationPhase, resources.GetString( "chkEvaporationPhase.ToolTip" ) );
			this.chkEvaporationPhase.CheckedChanged += new System.EventHandler( this.chkEvaporationPhase_CheckedChanged );
			// 
			// groupPTVProgram
			// 
			this.groupPTVProgram.Controls.Add( this.txtTransferTemperatureDelay );
			this.groupPTVProgram.Controls.Add( this.chkRampedPressure );
			this.groupPTVProgram.Controls.Add( this.btnShowPTVChart );
			this.groupPTVProgram.Controls.Add( this.chkCleaningPhase );
			this.groupPTVProgram.Controls.Add( this.tablePTVProgram );
			this.groupPTVProgram.Controls.Add( this.label16 );
			this.groupPTVProgram.Controls.Add( this.label28 );
			this.groupPTVProgram.Controls.Add( this.cboPostCycleTemperature );
			this.groupPTVProgram.Controls.Add( this.chkEvaporationPhase );
			this.groupPTVProgram.Controls.Add( this.label27 );
			resources.ApplyResources( this.groupPTVProgram, "groupPTVProgram" );
			this.groupPTVProgram.Name = "groupPTVProgram";
			this.groupPTVProgram.TabStop = false;
			// 
			// txtTransferTemperatureDelay
			// 
			resources.ApplyResources( this.txtTransferTemperatureDelay, "txtTransferTemperatureDelay" );
			this.txtTransferTemperatureDelay.Format = "F2";
			this.txtTransferTemperatureDelay.Name = "txtTransferTemperatureDelay";
			this.toolTip.SetToolTip( this.txtTransferTemperatureDelay, resources.GetString( "txtTransferTemperatureDelay.ToolTip" ) );
			this.txtTransferTemperatureDelay.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtTransferTemperatureDelay.Validating += new System.ComponentModel.CancelEventHandler( this.txtTransferTemperatureDelay_Validating );
			// 
			// chkRampedPressure
			// 
			resources.ApplyResources( this.chkRampedPressure, "chkRampedPressure" );
			this.chkRampedPressure.Name = "chkRampedPressure";
			this.toolTip.SetToolTip( this.chkRampedPressure, resources.GetString( "chkRampedPressure.ToolTip" ) );
			this.chkRampedPressure.CheckedChanged += new System.EventHandler( this.chkRampedPressure_CheckedChanged );
			// 
			// btnShowPTVChart
			// 
			resources.ApplyResources( this.btnShowPTVChart, "btnShowPTVChart" );
			this.btnShowPTVChart.Name = "btnShowPTVChart";
			this.toolTip.SetToolTip( this.btnShowPTVChart, resources.GetString( "btnShowPTVChart.ToolTip" ) );
			this.btnShowPTVChart.Click += new System.EventHandler( this.btnShowPTVChart_Click );
			// 
			// tablePTVProgram
			// 
			resources.ApplyResources( this.tablePTVProgram, "tablePTVProgram" );
			this.tablePTVProgram.Controls.Add( this.lblPhasePressure, 1, 0 );
			this.tablePTVProgram.Controls.Add( this.txtProgInjectPressure, 1, 1 );
			this.tablePTVProgram.Controls.Add( this.label18, 2, 0 );
			this.tablePTVProgram.Controls.Add( this.label19, 3, 0 );
			this.tablePTVProgram.Controls.Add( this.label20, 4, 0 );
			this.tablePTVProgram.Controls.Add( this.label21, 5, 0 );
			this.tablePTVProgram.Controls.Add( this.label22, 0, 1 );
			this.tablePTVProgram.Controls.Add( this.label23, 0, 2 );
			this.tablePTVProgram.Controls.Add( this.label24, 0, 3 );
			this.tablePTVProgram.Controls.Add( this.label25, 0, 4 );
			this.tablePTVProgram.Controls.Add( this.txtProgInjectTime, 4, 1 );
			this.tablePTVProgram.Controls.Add( this.txtProgInjectFlow, 5, 1 );
			this.tablePTVProgram.Controls.Add( this.txtProgEvapPressure, 1, 2 );
			this.tablePTVProgram.Controls.Add( this.txtProgEvapRate, 2, 2 );
			this.tablePTVProgram.Controls.Add( this.txtProgEvapTemperature, 3, 2 );
			this.tablePTVProgram.Controls.Add( this.txtProgEvapTime, 4, 2 );
			this.tablePTVProgram.Controls.Add( this.txtProgTransferPressure, 1, 3 );
			this.tablePTVProgram.Controls.Add( this.txtProgTransferRate, 2, 3 );
			this.tablePTVProgram.Controls.Add( this.txtProgTransferTemperature, 3, 3 );
			this.tablePTVProgram.Controls.Add( this.txtProgTransferTime, 4, 3 );
			this.tablePTVProgram.Controls.Add( this.txtProgCleanRate, 2, 4 );
			this.tablePTVProgram.Controls.Add( this.txtProgCleanTemperature, 3, 4 );
			this.tablePTVProgram.Controls.Add( this.txtProgCleanTime, 4, 4 );
			this.tablePTVProgram.Controls.Add( this.txtProgCleanFlow, 5, 4 );
			this.tablePTVProgram.Controls.Add( this.label26, 6, 0 );
			this.tablePTVProgram.Controls.Add( this.chkProgInjectBackflush, 6, 1 );
			this.tablePTVProgram.Controls.Add( this.chkProgEvapBackflush, 6, 2 );
			this.tablePTVProgram.Controls.Add( this.chkProgCleanBackflush, 6, 4 );
			this.tablePTVProgram.Controls.Add( this.txtProgEvapFlow, 5, 2 );
			this.tablePTVProgram.Name = "tablePTVProgram";
			// 
			// lblPhasePressure
			// 
			resources.ApplyResources( this.lblPhasePressure, "lblPhasePressure" );
			this.lblPhasePressure.Name = "lblPhasePressure";
			// 
			// txtProgInjectPressure
			// 
			resources.ApplyResources( this.txtProgInjectPressure, "txtProgInjectPressure" );
			this.txtProgInjectPressure.Format = "F2";
			this.txtProgInjectPressure.Name = "txtProgInjectPressure";
			this.toolTip.SetToolTip( this.txtProgInjectPressure, resources.GetString( "txtProgInjectPressure.ToolTip" ) );
			this.txtProgInjectPressure.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgInjectPressure.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgInjectPressure_Validating );
			// 
			// label18
			// 
			resources.ApplyResources( this.label18, "label18" );
			this.label18.Name = "label18";
			// 
			// label19
			// 
			resources.ApplyResources( this.label19, "label19" );
			this.label19.Name = "label19";
			// 
			// label20
			// 
			resources.ApplyResources( this.label20, "label20" );
			this.label20.Name = "label20";
			// 
			// label21
			// 
			resources.ApplyResources( this.label21, "label21" );
			this.label21.Name = "label21";
			// 
			// label22
			// 
			resources.ApplyResources( this.label22, "label22" );
			this.label22.Name = "label22";
			// 
			// label23
			// 
			resources.ApplyResources( this.label23, "label23" );
			this.label23.Name = "label23";
			// 
			// label24
			// 
			resources.ApplyResources( this.label24, "label24" );
			this.label24.Name = "label24";
			// 
			// label25
			// 
			resources.ApplyResources( this.label25, "label25" );
			this.label25.Name = "label25";
			// 
			// txtProgInjectTime
			// 
			this.txtProgInjectTime.Format = "F2";
			resources.ApplyResources( this.txtProgInjectTime, "txtProgInjectTime" );
			this.txtProgInjectTime.Name = "txtProgInjectTime";
			this.toolTip.SetToolTip( this.txtProgInjectTime, resources.GetString( "txtProgInjectTime.ToolTip" ) );
			this.txtProgInjectTime.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgInjectTime.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgInjectTime_Validating );
			// 
			// txtProgInjectFlow
			// 
			this.txtProgInjectFlow.Format = "F1";
			resources.ApplyResources( this.txtProgInjectFlow, "txtProgInjectFlow" );
			this.txtProgInjectFlow.Name = "txtProgInjectFlow";
			this.toolTip.SetToolTip( this.txtProgInjectFlow, resources.GetString( "txtProgInjectFlow.ToolTip" ) );
			this.txtProgInjectFlow.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgInjectFlow.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgInjectFlow_Validating );
			// 
			// txtProgEvapPressure
			// 
			resources.ApplyResources( this.txtProgEvapPressure, "txtProgEvapPressure" );
			this.txtProgEvapPressure.Format = "F2";
			this.txtProgEvapPressure.Name = "txtProgEvapPressure";
			this.toolTip.SetToolTip( this.txtProgEvapPressure, resources.GetString( "txtProgEvapPressure.ToolTip" ) );
			this.txtProgEvapPressure.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgEvapPressure.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgEvapPressure_Validating );
			// 
			// txtProgEvapRate
			// 
			this.txtProgEvapRate.Format = "F1";
			resources.ApplyResources( this.txtProgEvapRate, "txtProgEvapRate" );
			this.txtProgEvapRate.Name = "txtProgEvapRate";
			this.toolTip.SetToolTip( this.txtProgEvapRate, resources.GetString( "txtProgEvapRate.ToolTip" ) );
			this.txtProgEvapRate.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgEvapRate.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgEvapRate_Validating );
			// 
			// txtProgEvapTemperature
			// 
			this.txtProgEvapTemperature.Format = "F0";
			resources.ApplyResources( this.txtProgEvapTemperature, "txtProgEvapTemperature" );
			this.txtProgEvapTemperature.Name = "txtProgEvapTemperature";
			this.toolTip.SetToolTip( this.txtProgEvapTemperature, resources.GetString( "txtProgEvapTemperature.ToolTip" ) );
			this.txtProgEvapTemperature.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgEvapTemperature.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgEvapTemperature_Validating );
			// 
			// txtProgEvapTime
			// 
			this.txtProgEvapTime.Format = "F2";
			resources.ApplyResources( this.txtProgEvapTime, "txtProgEvapTime" );
			this.txtProgEvapTime.Name = "txtProgEvapTime";
			this.toolTip.SetToolTip( this.txtProgEvapTime, resources.GetString( "txtProgEvapTime.ToolTip" ) );
			this.txtProgEvapTime.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgEvapTime.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgEvapTime_Validating );
			// 
			// txtProgTransferPressure
			// 
			resources.ApplyResources( this.txtProgTransferPressure, "txtProgTransferPressure" );
			this.txtProgTransferPressure.Format = "F2";
			this.txtProgTransferPressure.Name = "txtProgTransferPressure";
			this.toolTip.SetToolTip( this.txtProgTransferPressure, resources.GetString( "txtProgTransferPressure.ToolTip" ) );
			this.txtProgTransferPressure.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgTransferPressure.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgTransferPressure_Validating );
			// 
			// txtProgTransferRate
			// 
			this.txtProgTransferRate.Format = "F1";
			resources.ApplyResources( this.txtProgTransferRate, "txtProgTransferRate" );
			this.txtProgTransferRate.Name = "txtProgTransferRate";
			this.toolTip.SetToolTip( this.txtProgTransferRate, resources.GetString( "txtProgTransferRate.ToolTip" ) );
			this.txtProgTransferRate.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgTransferRate.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgTransferRate_Validating );
			// 
			// txtProgTransferTemperature
			// 
			this.txtProgTransferTemperature.Format = "F0";
			resources.ApplyResources( this.txtProgTransferTemperature, "txtProgTransferTemperature" );
			this.txtProgTransferTemperature.Name = "txtProgTransferTemperature";
			this.toolTip.SetToolTip( this.txtProgTransferTemperature, resources.GetString( "txtProgTransferTemperature.ToolTip" ) );
			this.txtProgTransferTemperature.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgTransferTemperature.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgTransferTemperature_Validating );
			// 
			// txtProgTransferTime
			// 
			this.txtProgTransferTime.Format = "F2";
			resources.ApplyResources( this.txtProgTransferTime, "txtProgTransferTime" );
			this.txtProgTransferTime.Name = "txtProgTransferTime";
			this.toolTip.SetToolTip( this.txtProgTransferTime, resources.GetString( "txtProgTransferTime.ToolTip" ) );
			this.txtProgTransferTime.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgTransferTime.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgTransferTime_Validating );
			// 
			// txtProgCleanRate
			// 
			this.txtProgCleanRate.Format = "F1";
			resources.ApplyResources( this.txtProgCleanRate, "txtProgCleanRate" );
			this.txtProgCleanRate.Name = "txtProgCleanRate";
			this.toolTip.SetToolTip( this.txtProgCleanRate, resources.GetString( "txtProgCleanRate.ToolTip" ) );
			this.txtProgCleanRate.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgCleanRate.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgCleanRate_Validating );
			// 
			// txtProgCleanTemperature
			// 
			this.txtProgCleanTemperature.Format = "F0";
			resources.ApplyResources( this.txtProgCleanTemperature, "txtProgCleanTemperature" );
			this.txtProgCleanTemperature.Name = "txtProgCleanTemperature";
			this.toolTip.SetToolTip( this.txtProgCleanTemperature, resources.GetString( "txtProgCleanTemperature.ToolTip" ) );
			this.txtProgCleanTemperature.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgCleanTemperature.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgCleanTemperature_Validating );
			// 
			// txtProgCleanTime
			// 
			this.txtProgCleanTime.Format = "F2";
			resources.ApplyResources( this.txtProgCleanTime, "txtProgCleanTime" );
			this.txtProgCleanTime.Name = "txtProgCleanTime";
			this.toolTip.SetToolTip( this.txtProgCleanTime, resources.GetString( "txtProgCleanTime.ToolTip" ) );
			this.txtProgCleanTime.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgCleanTime.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgCleanTime_Validating );
			// 
			// txtProgCleanFlow
			// 
			this.txtProgCleanFlow.Format = "F1";
			resources.ApplyResources( this.txtProgCleanFlow, "txtProgCleanFlow" );
			this.txtProgCleanFlow.Name = "txtProgCleanFlow";
			this.toolTip.SetToolTip( this.txtProgCleanFlow, resources.GetString( "txtProgCleanFlow.ToolTip" ) );
			this.txtProgCleanFlow.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgCleanFlow.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgCleanFlow_Validating );
			// 
			// label26
			// 
			resources.ApplyResources( this.label26, "label26" );
			this.label26.Name = "label26";
			// 
			// chkProgInjectBackflush
			// 
			resources.ApplyResources( this.chkProgInjectBackflush, "chkProgInjectBackflush" );
			this.chkProgInjectBackflush.Name = "chkProgInjectBackflush";
			this.toolTip.SetToolTip( this.chkProgInjectBackflush, resources.GetString( "chkProgInjectBackflush.ToolTip" ) );
			this.chkProgInjectBackflush.CheckedChanged += new System.EventHandler( this.chkProgInjectBackflush_CheckedChanged );
			// 
			// chkProgEvapBackflush
			// 
			resources.ApplyResources( this.chkProgEvapBackflush, "chkProgEvapBackflush" );
			this.chkProgEvapBackflush.Name = "chkProgEvapBackflush";
			this.toolTip.SetToolTip( this.chkProgEvapBackflush, resources.GetString( "chkProgEvapBackflush.ToolTip" ) );
			this.chkProgEvapBackflush.CheckedChanged += new System.EventHandler( this.chkProgEvapBackflush_CheckedChanged );
			// 
			// chkProgCleanBackflush
			// 
			resources.ApplyResources( this.chkProgCleanBackflush, "chkProgCleanBackflush" );
			this.chkProgCleanBackflush.Name = "chkProgCleanBackflush";
			this.toolTip.SetToolTip( this.chkProgCleanBackflush, resources.GetString( "chkProgCleanBackflush.ToolTip" ) );
			this.chkProgCleanBackflush.CheckedChanged += new System.EventHandler( this.ctrl_IsModified );
			// 
			// txtProgEvapFlow
			// 
			this.txtProgEvapFlow.Format = "F1";
			resources.ApplyResources( this.txtProgEvapFlow, "txtProgEvapFlow" );
			this.txtProgEvapFlow.Name = "txtProgEvapFlow";
			this.toolTip.SetToolTip( this.txtProgEvapFlow, resources.GetString( "txtProgEvapFlow.ToolTip" ) );
			this.txtProgEvapFlow.TextChanged += new System.EventHandler( this.ctrl_IsModified );
			this.txtProgEvapFlow.Validating += new System.ComponentModel.CancelEventHandler( this.txtProgEvapFlow_Validating );
			// 
			// label16
			// 
			resources.ApplyResources( this.label16, "label16" );
			this.label16.Name = "label16";
			// 
			// label28
			// 
			resources.ApplyResources( this.label28, "label28" );
			this.label28.Name = "label28";
			// 
			// cboPostCycleTemperature
			// 
			this.cboPostCycleTemperature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPostCycleTemperature.Items.AddRange( new object[] {
            resources.GetString( "cboPostCycleTemperature.Items" ),
            resources.GetString( "cboPostCycleTemperature.Items1" ),
            resources.GetString( "cboPostCycleTemperature.Items2" )} );
			resources.ApplyResources( this.cboPostCycleTemperature, "cboPostCycleTemperature" );
			this.cboPostCycleTemperature.Name = "cboPostCycleTemperature";
			this.toolTip.SetToolTip( this.cboPostCycleTemperature, resources.GetString( "cboPostCycleTemperature.ToolTip" ) );
			this.cboPostCycleTemperature.SelectedIndexChanged += new System.EventHandler( this.ctrl_IsModified );
			// 
			// label27
			// 
			this.label27.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources( this.label27, "label27" );
			this.label27.Name = "label27";
			// 
			// PTVControl
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.cboInletMode );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.groupInlet );
			this.Controls.Add( this.groupPTVProgram );
			this.Controls.Add( this.groupCryogenics );
			this.Controls.Add( this.groupPurge );
			this.Controls.Add( this.groupSurge );
			this.Controls.Add( this.ctrlCarrier );
			this.Controls.Add( this.ctrlBackflush );
			this.Name = "PTVControl";
			this.groupPurge.ResumeLayout( false );
			this.groupPurge.PerformLayout();
			this.groupSurge.ResumeLayout( false );
			this.groupSurge.PerformLayout();
			this.ctrlCarrier.EndInit();
			this.groupInlet.ResumeLayout( false );
			this.groupInlet.PerformLayout();
			this.ctrlBackflush.EndInit();
			this.groupCryogenics.ResumeLayout( false );
			this.groupCryogenics.PerformLayout();
			this.groupPTVProgram.ResumeLayout( false );
			this.groupPTVProgram.PerformLayout();
			this.tablePTVProgram.ResumeLayout( false );
			this.tablePTVProgram.PerformLayout();
			this.EndInit();
			this.ResumeLayout( false );

		}
		#endregion

		#endregion ................................................. code managed by the designer
	}
}
