/*
 * Edits the carrier gas part of an inlet method: a mode combo picks one of four modes and shows
 * the one matching docked panel, holding a constant flow box, a constant pressure box, or a grid
 * of flow or pressure ramps. Each grid is bound through its BindingSource to a RampCollection
 * field, so grid edits land in those lists. ShowMethod and ShowCarrierProgram load an InletMethod
 * or ICarrierProgram into the controls, converting pressures into the user's units. CommitMethod
 * and CommitCarrierProgram write the values back. Edits set IsModified, Validating handlers cancel
 * out-of-range input, and CarrierModeChanged and InitialFlowChanged notify listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brimerel.GCMS.Hermes.Controls.Method.Inlet
{
	using Brimerel.GCMS.Data;
	using Brimerel.GCMS.Data.PhysicalQuantity;
	using Brimerel.GCMS.ExtensionMethods;
	using Brimerel.GCMS.GC;
	using Brimerel.GCMS.Hermes.Controls;
	using Brimerel.GCMS.Hermes.Controls.Properties;

	public partial class CarrierControl : MethodEditorControl
	{
		/// <summary>
		/// Row limit for each grid, counting the initial row; AddRamp refuses to add at this count
		/// and SetFlowButtons or SetPressureButtons disables the Add button.
		/// </summary>
		private const int MaxFlowRamps = 4;
		private const int MaxPressureRamps = 4;

		private bool m_showCarrierOptions;
		private bool m_allowGasSaver;
		/// <summary>
		/// Lists behind the two grids; the ramp setters refill them in place, so each binding
		/// source keeps pointing at the same list object.
		/// </summary>
		private RampCollection m_flowRamps = new RampCollection();
		private RampCollection m_pressureRamps = new RampCollection();

		/// <summary>
		/// Must match the column order given to both grids in InitializeComponent (Rate,
		/// FinalValue, HoldTimeMinutes), since e.ColumnIndex is cast straight to this enum.
		/// </summary>
		private enum ColumnIndex
		{
			Rate = 0,
			FinalValue = 1,
			HoldTime = 2,
		}

		/// <summary>
		/// The four panels share grpProgram and are docked Fill on top of each other, so they start
		/// hidden and only the mode handler makes one visible. The binding sources are switched
		/// from the Ramp type to the real lists before any rows exist. Setting CarrierMode last
		/// changes the combo's index, which goes through cboCarrierMode_SelectedIndexChanged to
		/// show the matching panel.
		/// </summary>
		public CarrierControl()
		{
			this.InitializeComponent();

			this.pnlConstFlow.Dock = DockStyle.Fill;
			this.pnlConstPressure.Dock = DockStyle.Fill;
			this.pnlProgFlow.Dock = DockStyle.Fill;
			this.pnlProgPressure.Dock = DockStyle.Fill;

			this.pnlConstFlow.Visible = false;
			this.pnlConstPressure.Visible = false;
			this.pnlProgFlow.Visible = false;
			this.pnlProgPressure.Visible = false;

			this.flowRampBindingSource.DataSource = this.m_flowRamps;
			this.pressureRampBindingSource.DataSource = this.m_pressureRamps;

			this.ShowCarrierOptions = true;
			this.AllowGasSaver = true;
			this.CarrierMode = CarrierMode.ConstantFlow;
		}

		//---EVENT HANDLERS 460

		#region UI event handlers

		private void ctrl_IsModified(object sender, EventArgs e)
		{
			// Shared by the TextChanged events of the value boxes and by the vacuum compensation
			// check box.
			this.IsModified = true;
		}

		//***CARRIER

		private void cboCarrierMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Read from the combo's SelectedIndex, so this is the mode the user just picked.
			CarrierMode mode = this.CarrierMode;

			// Both flow modes title the group as flow; both pressure modes title it as pressure.
			this.grpProgram.Text = (mode == CarrierMode.ConstantFlow ||
				mode == CarrierMode.FlowRamp) ? Resources.CarrierFlow : Resources.CarrierPressure;

			// Exactly one of the four comparisons is true for a given mode, so one panel shows.
			this.pnlConstFlow.Visible = (mode == CarrierMode.ConstantFlow);
			this.pnlConstPressure.Visible = (mode == CarrierMode.ConstantPressure);
			this.pnlProgFlow.Visible = (mode == CarrierMode.FlowRamp);
			this.pnlProgPressure.Visible = (mode == CarrierMode.PressureRamp);

			this.IsModified = true;

			// Raised after IsModified is set, so listeners see the control already marked as
			// changed.
			this.OnCarrierModeChanged();
		}

		//***CONSTANT FLOW

		private void chkConstFlowEnable_CheckedChanged(object sender, EventArgs e)
		{
			this.SetTextBoxEnable(this.chkConstFlowEnable.Checked,
				this.txtCarrierFlow
				);

			this.IsModified = true;
		}

		private void txtCarrierFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Setting e.Cancel keeps focus in the box until the value is in range.
			if (!this.ValidateValue(this.txtCarrierFlow.Value,
				DeviceInfo.Carrier.CarrierFlow_Min,
				DeviceInfo.Carrier.CarrierFlow_Max,
				Resources.Error_CarrierFlow))
			{
				e.Cancel = true;
			}
		}

		private void txtCarrierFlow_ValueChanged(object sender, EventArgs e)
		{
			// Only constant flow mode reports from here; in flow ramp mode the initial flow is
			// reported by dgvFlowRamps_CellValidated instead.
			if (this.CarrierMode == CarrierMode.ConstantFlow)
			{
				// Only notify when the value is within the allowed range.
				double flow = this.txtCarrierFlow.Value;
				// ValueChanged can fire before Validating has checked the value, so the range is
				// tested here as well, in mL/min.
				if (flow >= DeviceInfo.Carrier.CarrierFlow_Min.MilPerMinute &&
					flow <= DeviceInfo.Carrier.CarrierFlow_Max.MilPerMinute)
				{
					this.OnInitialFlowChanged();
				}
			}
		}

		//***CONSTANT PRESSURE

		private void chkConstPressure_CheckedChanged(object sender, EventArgs e)
		{
			this.SetTextBoxEnable(this.chkConstPressureEnable.Checked,
				this.txtCarrierPressure
				);

			this.IsModified = true;
		}

		private void txtCarrierPressure_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The box holds the user's pressure units, so the pressure-aware check is used rather
			// than ValidateValue.
			if (!this.ValidatePressure(this.txtCarrierPressure.Value,
				DeviceInfo.Carrier.CarrierPressure_Min,
				DeviceInfo.Carrier.CarrierPressure_Max,
				Resources.Error_CarrierPressure))
			{
				e.Cancel = true;
			}
		}

		//***FLOW RAMP

		private void chkProgFlowEnable_CheckedChanged(object sender, EventArgs e)
		{
			// Disabling the panel disables the grid and its Add and Remove buttons together;
			// SetDataGridViewVisual only recolours the grid to match.
			bool enable = this.chkProgFlowEnable.Checked;

			this.pnlFlowRamps.Enabled = enable;
			this.SetDataGridViewVisual(this.dgvFlowRamps, enable);

			this.IsModified = true;
		}

		//***PRESSURE RAMP

		private void chkProgPressureEnable_CheckedChanged(object sender, EventArgs e)
		{
			bool enable = this.chkProgPressureEnable.Checked;

			this.pnlPressureRamps.Enabled = enable;
			this.SetDataGridViewVisual(this.dgvPressureRamps, enable);

			this.IsModified = true;
		}

		#endregion

		#region TAB-Options

		private void chkGasSaverEnable_CheckedChanged(object sender, EventArgs e)
		{
			// Recomputes the text boxes' state from both the check box and AllowGasSaver.
			this.SetGasSaverEnable();
			this.IsModified = true;
		}

		private void txtGasSaverFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!this.ValidateValue(this.txtGasSaverFlow.Value,
				DeviceInfo.Carrier.GasSaverFlow_Min,
				DeviceInfo.Carrier.GasSaverFlow_Max,
				Resources.Error_GasSaverFlow))
			{
				e.Cancel = true;
			}

		}

		private void txtGasSaverTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The upper limit is MaxGasSaverTime, the same bound the GasSaverTime setter clamps
			// to.
			if (!this.ValidateValue(this.txtGasSaverTime.Value,
				DeviceInfo.Carrier.GasSaverTime_Min,
				DeviceInfo.Carrier.MaxGasSaverTime,
				Resources.Error_GasSaverTime))
			{
				e.Cancel = true;
			}
		}

		#endregion

		#region Flow Ramp
		/// <summary>
		/// The flow grid holds plain numbers in mL/min (rates in mL/min per minute), so the
		/// defaults are turned into those numbers before AddRamp uses them.
		/// </summary>
		private void btnAddFlowRamp_Click(object sender, EventArgs e)
		{
			double defaultRate = DeviceInfo.Carrier.CarrierFlowRate_Default.PerMinute.MilPerMinute;
			double valueIncrement = DeviceInfo.Carrier.CarrierFlowIncrease_Default.MilPerMinute;

			this.AddRamp(this.dgvFlowRamps, MaxFlowRamps, defaultRate, valueIncrement);
			this.SetFlowButtons();
		}

		private void btnRemoveFlowRamp_Click(object sender, EventArgs e)
		{
			// SetFlowButtons afterwards reflects the new row count and current row.
			this.RemoveRamp(this.dgvFlowRamps);
			this.SetFlowButtons();
		}

		private void dgvFlowRamps_CurrentCellChanged(object sender, EventArgs e)
		{
			// Remove depends on which row is current, so it is re-evaluated on every cell move.
			this.SetFlowButtons();
		}

		private void dgvFlowRamps_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Set the initial cell to empty.
			if (e.ColumnIndex == (int)ColumnIndex.Rate && e.RowIndex == 0)
			{
				// The initial program line has no rate: the cell is read-only and shown empty,
				// while the underlying rate value stays unchanged.
				this.dgvFlowRamps[(int)ColumnIndex.Rate, 0].ReadOnly = true;
				// Setting FormattingApplied stops the grid from applying the column's F3 format to
				// the empty string.
				e.Value = String.Empty;
				e.FormattingApplied = true;
			}
		}

		private void dgvFlowRamps_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// The initial rate cell is shown empty, so it is not validated.
			if (e.ColumnIndex == (int)ColumnIndex.Rate && e.RowIndex == 0)
			{
				return; // Don't validate the initial rate.
			}
			// FormattedValue is the text as typed; a non-number shows a message box and cancels,
			// leaving the cell in edit.
			if (!double.TryParse(e.FormattedValue.ToString(), out double value))
			{
				this.ShowErrorMessage(Resources.Error_NotNumber);
				e.Cancel = true;
				return;
			}

			bool valid = true;
			// Each column is checked against its own limits: Rate against the per-minute flow-rate
			// limits, FinalValue against the constant-flow limits, HoldTime against the hold-time
			// limits.
			switch ((ColumnIndex)e.ColumnIndex)
			{
				case ColumnIndex.Rate:
					valid = this.ValidateValue(value,
						DeviceInfo.Carrier.CarrierFlowRate_Min.PerMinute,
						DeviceInfo.Carrier.CarrierFlowRate_Max.PerMinute,
						Resources.Error_CarrierFlowRate);
					break;
				case ColumnIndex.FinalValue:
					valid = this.ValidateValue(value,
						DeviceInfo.Carrier.CarrierFlow_Min,
						DeviceInfo.Carrier.CarrierFlow_Max,
						Resources.Error_CarrierFlow);
					break;
				case ColumnIndex.HoldTime:
					valid = this.ValidateValue(value,
						DeviceInfo.Carrier.HoldTime_Min,
						DeviceInfo.Carrier.HoldTime_Max,
						Resources.Error_HoldTime);
					break;
			}
			if (!valid)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// CellValidated runs only after CellValidating did not cancel, so row 0's final flow is
		/// already in range when InitialFlowChanged is raised.
		/// </summary>
		private void dgvFlowRamps_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			if (this.CarrierMode == CarrierMode.FlowRamp &&
				e.RowIndex == 0 &&
				e.ColumnIndex == (int)ColumnIndex.FinalValue)
			{
				this.OnInitialFlowChanged();
			}
		}

		private void dgvFlowRamps_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			this.IsModified = true;
		}
		#endregion

		#region Pressure Ramp
		private void btnAddPressureRamp_Click(object sender, EventArgs e)
		{
			// The pressure grid holds numbers in the user's pressure units, so the device defaults
			// are converted with ToUserPressure first.
			double defaultRate = ToUserPressure(DeviceInfo.Carrier.CarrierPressureRate_Default.PerMinute);
			double valueIncrement = ToUserPressure(DeviceInfo.Carrier.CarrierPressureIncrease_Default);

			this.AddRamp(this.dgvPressureRamps, MaxPressureRamps, defaultRate, valueIncrement);
			this.SetPressureButtons();
		}

		private void btnRemovePressureRamp_Click(object sender, EventArgs e)
		{
			this.RemoveRamp(this.dgvPressureRamps);
			this.SetPressureButtons();
		}

		private void dgvPressureRamps_CurrentCellChanged(object sender, EventArgs e)
		{
			this.SetPressureButtons();
		}

		private void dgvPressureRamps_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Set the initial cell to empty.
			if (e.ColumnIndex == (int)ColumnIndex.Rate && e.RowIndex == 0)
			{
				// The initial program line has no rate: the cell is read-only and shown empty,
				// while the underlying rate value stays unchanged.
				this.dgvPressureRamps[(int)ColumnIndex.Rate, 0].ReadOnly = true;
				e.Value = String.Empty;
				e.FormattingApplied = true;
			}
		}

		private void dgvPressureRamps_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// The initial rate cell is shown empty, so it is not validated.
			if (e.ColumnIndex == (int)ColumnIndex.Rate && e.RowIndex == 0)
			{
				return; // Don't validate the initial rate.
			}
			// Same parsing rule as the flow grid: non-numeric text is rejected before any range
			// check.
			if (!double.TryParse(e.FormattedValue.ToString(), out double value))
			{
				this.ShowErrorMessage(Resources.Error_NotNumber);
				e.Cancel = true;
				return;
			}
			bool valid = true;
			switch ((ColumnIndex)e.ColumnIndex)
			{
				case ColumnIndex.Rate:
					// Rate and FinalValue are in user pressure units and go through the
					// pressure-aware checks; hold time uses the same limits as the flow grid.
					valid = this.ValidatePressureRate(value,
						DeviceInfo.Carrier.CarrierPressureRate_Min,
						DeviceInfo.Carrier.CarrierPressureRate_Max,
						Resources.Error_CarrierPressureRate);
					break;
				case ColumnIndex.FinalValue:
					valid = this.ValidatePressure(value,
						DeviceInfo.Carrier.CarrierPressure_Min,
						DeviceInfo.Carrier.CarrierPressure_Max,
						Resources.Error_CarrierPressure);
					break;
				case ColumnIndex.HoldTime:
					valid = this.ValidateValue(value,
						DeviceInfo.Carrier.HoldTime_Min,
						DeviceInfo.Carrier.HoldTime_Max,
						Resources.Error_HoldTime);
					break;
			}
			if (!valid)
			{
				e.Cancel = true;
			}
		}

		private void dgvPressureRamps_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// A row index of -1 is the header row; only data cell changes mark the method
			// modified.
			if (e.RowIndex < 0)
			{
				return;
			}
			this.IsModified = true;
		}
		#endregion

		#region Public methods

		public void ShowMethod(InletMethod inlet)
		{
			// The try/finally makes sure EndInit runs even if loading throws. The program is shown
			// first, then the option controls; setting GasSaverEnable goes through its
			// CheckedChanged handler.
			this.BeginInit();
			try
			{
				this.ShowProgram(inlet);
				this.VacuumCompensation = inlet.VacuumCompensation;
				this.GasSaverEnable = inlet.GasSaverEnable;
				this.GasSaverFlow = inlet.GasSaverFlow;
				this.GasSaverTime = inlet.GasSaverTime;
			}
			finally
			{
				this.EndInit();
			}
		}

		/// <summary>
		/// Loads only mode, values and ramps; the vacuum compensation and gas saver controls keep
		/// their current state.
		/// </summary>
		public void ShowCarrierProgram(ICarrierProgram carrier)
		{
			this.BeginInit();
			try
			{
				this.ShowProgram(carrier);
			}
			finally
			{
				this.EndInit();
			}
		}

		/// <summary>
		/// Does no validation of its own and returns true; the HermesMethod overload runs Commit
		/// first and stops when it fails.
		/// </summary>
		public bool CommitMethod(InletMethod inlet)
		{
			this.CommitProgram(inlet);
			inlet.VacuumCompensation = this.VacuumCompensation;
			inlet.GasSaverEnable = this.GasSaverEnable;
			inlet.GasSaverFlow = this.GasSaverFlow;
			inlet.GasSaverTime = this.GasSaverTime;
			return true;
		}

		public bool CommitCarrierProgram(ICarrierProgram carrier)
		{
			return this.CommitProgram(carrier);
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Only texts and display formats change here: the units label, the pressure box format and
		/// the headers and formats of the pressure grid's Rate and FinalValue columns.
		/// </summary>
		protected override void OnPressureUnitsChanged()
		{
			string pressureUnits = this.PressureUnits.ToStringMsg();
			string pressureUnitsFormat = this.PressureUnitsFormat;

			this.lblCarrierPressureUnits.Text = pressureUnits;
			this.txtCarrierPressure.Format = pressureUnitsFormat;

			DataGridViewColumn pressureRateCol = this.dgvPressureRamps.Columns[(int)ColumnIndex.Rate];
			pressureRateCol.HeaderText = string.Format(Resources.PressureRamp_PressureRateLabel, pressureUnits);
			pressureRateCol.DefaultCellStyle.Format = pressureUnitsFormat;

			DataGridViewColumn pressureCol = this.dgvPressureRamps.Columns[(int)ColumnIndex.FinalValue];
			pressureCol.HeaderText = string.Format(Resources.PressureRamp_PressureLabel, pressureUnits);
			pressureCol.DefaultCellStyle.Format = pressureUnitsFormat;

			base.OnPressureUnitsChanged();
		}

		protected virtual void OnCarrierModeChanged()
		{
			if (this.CarrierModeChanged != null)
				this.CarrierModeChanged(this, new EventArgs());
		}

		protected virtual void OnInitialFlowChanged()
		{
			if (this.InitialFlowChanged != null)
				this.InitialFlowChanged(this, new EventArgs());
		}

		#endregion

		//---PROPERTIES 860

		#region Instrument and Units Settings

		[System.ComponentModel.Category("Carrier")]
		[DefaultValue(true)]
		public bool ShowCarrierOptions
		{
			get
			{
				return this.m_showCarrierOptions;
			}
			// Resizes grpProgram from the control's current height. Example: Height 400,
			// grpProgram.Top 40, grpOptions.Height 100 gives 400 - 40 - 100 - 8 = 252 when shown,
			// and 400 - 40 = 360 when hidden.
			set
			{
				this.m_showCarrierOptions = value;
				this.grpOptions.Visible = value;
				this.grpProgram.Height = value ? this.Height - this.grpProgram.Top - this.grpOptions.Height - 8 :
					this.Height - this.grpProgram.Top;
			}
		}

		[System.ComponentModel.Category("Carrier")]
		[DefaultValue(true)]
		public bool AllowGasSaver
		{
			get
			{
				return this.m_allowGasSaver;
			}
			// When false, the gas saver check box and both text boxes are disabled, but the check
			// box's Checked state is kept and still committed.
			set
			{
				this.m_allowGasSaver = value;
				this.SetGasSaverEnable();
			}
		}

		[System.ComponentModel.Category("Property Changed")]
		public event EventHandler CarrierModeChanged;

		[System.ComponentModel.Category("Property Changed")]
		public event EventHandler InitialFlowChanged;

		#endregion

		#region IMethodControl Members

		public override void ShowMethod(HermesMethod method)
		{
			// InletDetectorLocation, cast to int, selects which entry of method.Inlet this control
			// edits.
			InletMethod inlet = method.Inlet[(int)this.InletDetectorLocation];
			this.ShowMethod(inlet);
		}

		public override bool CommitMethod(HermesMethod method)
		{
			// If Commit fails, nothing is written into the method and false is returned.
			if (!this.Commit())
			{
				return false;
			}
			InletMethod inlet = method.Inlet[(int)this.InletDetectorLocation];
			return this.CommitMethod(inlet);
		}

		#endregion

		//---HELPERS 1100

		#region Ramp Helpers

		// Identify State Propereties
		[System.ComponentModel.Browsable(false)]
		public bool IsFlowMode
		{
			get
			{
				return (this.CarrierMode == CarrierMode.ConstantFlow ||
					this.CarrierMode == CarrierMode.FlowRamp);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool IsProgramMode
		{
			get
			{
				return (this.CarrierMode == CarrierMode.FlowRamp ||
					this.CarrierMode == CarrierMode.PressureRamp);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public VolumeFlow InitialFlow
		{
			// Whenever IsProgramMode is true, including pressure ramp mode, the value comes from
			// the first flow ramp row read as mL/min, so at least one flow row must exist; the
			// FlowRamps getter ends any open cell edit first.
			get
			{
				if (!this.IsProgramMode)
				{
					// Constant flow.
					return this.ConstantFlow;
				}
				else
				{
					// First line of program.
					return VolumeFlow.FromMilPerMinute(this.FlowRamps[0].FinalValue);
				}
			}
		}

		//***COMMON

		private CarrierMode CarrierMode
		{
			// Combo item order must match the CarrierMode enum values, since the index is cast
			// both ways; setting a different index raises SelectedIndexChanged.
			get
			{
				return (CarrierMode)this.cboCarrierMode.SelectedIndex;
			}
			set
			{
				this.cboCarrierMode.SelectedIndex = (int)value;
			}
		}

		//***FLOW RAMP

		private bool FlowEnable
		{
			// The getter reads the constant or the ramp check box depending on IsProgramMode,
			// while the setter sets both, so the enable state carries over when the mode changes.
			get
			{
				if (!this.IsProgramMode)
				{
					return this.chkConstFlowEnable.Checked;
				}
				else
				{
					return this.chkProgFlowEnable.Checked;
				}
			}
			set
			{
				this.chkConstFlowEnable.Checked = value;
				this.chkProgFlowEnable.Checked = value;
			}
		}

		private VolumeFlow ConstantFlow
		{
			get
			{
				return VolumeFlow.FromMilPerMinute(this.txtCarrierFlow.Value);
			}
			// MinMaxValue clamps the loaded flow into the device range before it is shown in
			// mL/min.
			set
			{
				this.txtCarrierFlow.Value = MinMaxValue(value,
					DeviceInfo.Carrier.CarrierFlow_Min,
					DeviceInfo.Carrier.CarrierFlow_Max
					).MilPerMinute;
			}
		}

		private Ramp[] FlowRamps
		{
			get
			{
				// EndEdit pushes a cell still being typed into the list so the returned array
				// includes it.
				this.dgvFlowRamps.EndEdit();
				return this.m_flowRamps.ToRampArray();
			}
			set
			{
				// CancelEdit drops any open cell edit before the list is replaced;
				// ResetBindings(false) makes the grid reread the rows without rebuilding its
				// columns.
				this.dgvFlowRamps.CancelEdit();
				this.m_flowRamps.Clear();
				this.m_flowRamps.AddRange(value);
				this.flowRampBindingSource.ResetBindings(false);
				this.SetFlowButtons();
			}
		}

		//***PRESSURE RAMP

		private bool PressureEnable
		{
			get
			{
				if (!this.IsProgramMode)
				{
					return this.chkConstPressureEnable.Checked;
				}
				else
				{
					return this.chkProgPressureEnable.Checked;
				}
			}
			set
			{
				this.chkConstPressureEnable.Checked = value;
				this.chkProgPressureEnable.Checked = value;
			}
		}

		private Pressure ConstantPressure
		{
			get
			{
				// The box holds user units; FromUserPressure turns that number back into a
				// Pressure, and the setter clamps to the device range before converting to user
				// units.
				return FromUserPressure(this.txtCarrierPressure.Value);
			}
			set
			{
				this.txtCarrierPressure.Value = MinMaxUserPressure(value,
					DeviceInfo.Carrier.CarrierPressure_Min,
					DeviceInfo.Carrier.CarrierPressure_Max
					);
			}
		}

		private Ramp[] PressureRamps
		{
			get
			{
				// As with FlowRamps, EndEdit first so a typed but uncommitted value is included.
				this.dgvPressureRamps.EndEdit();
				return this.m_pressureRamps.ToRampArray();
			}
			set
			{
				this.dgvPressureRamps.CancelEdit();
				this.m_pressureRamps.Clear();
				this.m_pressureRamps.AddRange(value);
				this.pressureRampBindingSource.ResetBindings(false);
				this.SetPressureButtons();
			}
		}

		private void ShowProgram(ICarrierProgram carrier)
		{
			// The mode is set first so the matching panel is visible; the enable check boxes and
			// values follow.
			this.CarrierMode = carrier.CarrierMode;
			this.FlowEnable = carrier.FlowEnable;
			this.PressureEnable = carrier.PressureEnable;

			this.ConstantFlow = carrier.ConstantFlow;
			this.ConstantPressure = carrier.ConstantPressure;

			// Flow Ramp.
			List<Ramp> rampList = new List<Ramp>();
			foreach (VolumeFlowRamp ramp in carrier.FlowRamps)
			{
				// Flow ramps become plain numbers: rate in mL/min per minute, final value in
				// mL/min, hold time passed through unchanged.
				Ramp r = new Ramp(ramp.Rate.PerMinute.MilPerMinute, ramp.FinalValue.MilPerMinute, ramp.HoldTime);
				rampList.Add(r);
			}
			this.FlowRamps = rampList.ToArray();

			// Pressure Ramp.
			rampList.Clear();
			foreach (PressureRamp ramp in carrier.PressureRamps)
			{
				// Pressure rate and final value are converted into the user's units so they match
				// the grid's column formats.
				double rate = ToUserPressure(ramp.Rate.PerMinute);
				double finalValue = ToUserPressure(ramp.FinalValue);
				Ramp r = new Ramp(rate, finalValue, ramp.HoldTime);
				rampList.Add(r);
			}
			this.PressureRamps = rampList.ToArray();
		}

		/// <summary>
		/// The reverse of ShowProgram; both carrier ramp lists are cleared and rebuilt from the
		/// grids, so deleted rows disappear from the method.
		/// </summary>
		private bool CommitProgram(ICarrierProgram carrier)
		{
			carrier.CarrierMode = this.CarrierMode;
			carrier.FlowEnable = this.FlowEnable;
			carrier.PressureEnable = this.PressureEnable;

			carrier.ConstantFlow = this.ConstantFlow;
			carrier.ConstantPressure = this.ConstantPressure;

			// Flow Ramp.
			carrier.FlowRamps.Clear();
			Ramp[] ramps = this.FlowRamps;
			foreach (Ramp ramp in ramps)
			{
				VolumeFlowRamp vfr = new VolumeFlowRamp(
					VolumeFlowRate.FromMilPerMinutePerMinute(ramp.Rate),
					VolumeFlow.FromMilPerMinute(ramp.FinalValue),
					ramp.HoldTime
					);
				carrier.FlowRamps.Add(vfr);
			}

			// Pressure Ramp.
			carrier.PressureRamps.Clear();
			ramps = this.PressureRamps;
			foreach (Ramp ramp in ramps)
			{
				// The rate number is read as user pressure per minute: converting it as a pressure
				// gives its kPa value, which is then wrapped as kPa per minute. Example: a rate
				// cell of 10 becomes FromUserPressure(10).KPA kPa/min.
				PressureRate rate = PressureRate.FromKPAperMinute(FromUserPressure(ramp.Rate).KPA);
				Pressure finalValue = FromUserPressure(ramp.FinalValue);
				PressureRamp pr = new PressureRamp(rate, finalValue, ramp.HoldTime);
				carrier.PressureRamps.Add(pr);
			}

			return true;
		}

		private void SetFlowButtons()
		{
			// Example with MaxFlowRamps 4: three rows leave Add enabled, four disable it. Remove
			// needs a current row other than row 0.
			this.btnAddFlowRamp.Enabled = (this.m_flowRamps.Count < MaxFlowRamps);
			this.btnRemoveFlowRamp.Enabled = (this.dgvFlowRamps.CurrentRow != null &&
				this.dgvFlowRamps.CurrentRow.Index > 0);
		}

		private void SetPressureButtons()
		{
			this.btnAddPressureRamp.Enabled = (this.m_pressureRamps.Count < MaxPressureRamps);
			this.btnRemovePressureRamp.Enabled = (this.dgvPressureRamps.CurrentRow != null &&
				this.dgvPressureRamps.CurrentRow.Index > 0);
		}

		/// <summary>
		/// Enabled colours are the normal window and highlight colours; disabled ones use the
		/// control background and inactive caption text so the grid looks greyed.
		/// </summary>
		private void SetDataGridViewVisual(DataGridView dgv, bool enable)
		{
			if (enable)
			{
				dgv.RowsDefaultCellStyle.BackColor = SystemColors.Window;
				dgv.RowsDefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
				dgv.RowsDefaultCellStyle.ForeColor = SystemColors.WindowText;
				dgv.RowsDefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
				dgv.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.WindowText;
			}
			else
			{
				dgv.RowsDefaultCellStyle.BackColor = SystemColors.Control;
				dgv.RowsDefaultCellStyle.SelectionBackColor = SystemColors.Control;
				dgv.RowsDefaultCellStyle.ForeColor = SystemColors.InactiveCaptionText;
				dgv.RowsDefaultCellStyle.SelectionForeColor = SystemColors.InactiveCaptionText;
				dgv.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.InactiveCaptionText;
			}
		}

		private void ShowErrorMessage(string msg)
		{
			// Owned by this control, so the box is modal to its window.
			System.Windows.Forms.MessageBox.Show(this, msg, Resources.InstrumentName,
			    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		private void AddRamp(DataGridView dgv, int maxRamps, double defaultRate, double valueIncrement)
		{
			// If there are validation errors, don't add the ramp.
			if (!this.Validate())
			{
				return;
			}

			BindingSource bs = dgv.DataSource as BindingSource;
			if (bs.Count >= maxRamps)
			{
				return;
			}

			// Clone the last ramp and add a new ramp.
			Ramp oldRamp = (Ramp)bs[bs.Count - 1];
			Ramp newRamp = (Ramp)oldRamp.Clone();
			if (newRamp.Rate == 0)
			{
				newRamp.Rate = defaultRate;
			}
			newRamp.FinalValue += valueIncrement;

			// Add ramp to data source.
			bs.Add(newRamp);

			// Select the new ramp.
			dgv.CurrentCell = dgv[0, bs.Count - 1];
			// The new row's first cell becomes current, which also updates the Remove button
			// through CurrentCellChanged.
			dgv.CurrentCell.Selected = true;

			this.IsModified = true;
		}

		private void RemoveRamp(DataGridView dgv)
		{
			// If there are validation errors, don't remove the ramp.
			if (!this.Validate())
			{
				return;
			}

			BindingSource bs = dgv.DataSource as BindingSource;
			// No current row gives -1, which falls into the same refusal as row 0.
			int rampIndex = (dgv.CurrentRow != null) ? dgv.CurrentRow.Index : -1;
			if (rampIndex <= 0)
			{
				// The init ramp cannot be removed.
				return;
			}
			else
			{
				// Remove ramp from data source.
				bs.RemoveAt(rampIndex);
			}

			// Refresh Select before the bindings are refreshed.
			if (rampIndex >= bs.Count)
			{
				// If last ramp selected previously, the last ramp will need to be selected.
				dgv.CurrentCell = dgv[dgv.CurrentCellAddress.X, rampIndex - 1];
				dgv.CurrentCell.Selected = true;
			}

			this.IsModified = true;
		}

		#endregion

		private void SetGasSaverEnable()
		{
			// The check box is usable only when AllowGasSaver is true, and the flow and time boxes
			// only when both it is allowed and checked.
			this.chkGasSaverEnable.Enabled = this.AllowGasSaver;
			bool enable = this.AllowGasSaver && this.chkGasSaverEnable.Checked;
			this.SetTextBoxEnable(enable,
				this.txtGasSaverFlow,
				this.txtGasSaverTime
				);
		}

		private bool GasSaverEnable
		{
			get
			{
				return this.chkGasSaverEnable.Checked;
			}
			set
			{
				this.chkGasSaverEnable.Checked = value;
			}
		}

		private VolumeFlow GasSaverFlow
		{
			get
			{
				return VolumeFlow.FromMilPerMinute(this.txtGasSaverFlow.Value);
			}
			set
			{
				// Clamped to the gas saver flow range before being shown in mL/min.
				this.txtGasSaverFlow.Value = MinMaxValue(value,
					DeviceInfo.Carrier.GasSaverFlow_Min,
					DeviceInfo.Carrier.GasSaverFlow_Max
					).MilPerMinute;
			}
		}

		private TimeSpan GasSaverTime
		{
			get
			{
				// The box holds minutes; for example 2.5 becomes a TimeSpan of 2 minutes 30
				// seconds, and the setter clamps before converting back with TotalMinutes.
				return TimeSpan.FromMinutes(this.txtGasSaverTime.Value);
			}
			set
			{
				this.txtGasSaverTime.Value = MinMaxValue(value,
					DeviceInfo.Carrier.GasSaverTime_Min,
					DeviceInfo.Carrier.MaxGasSaverTime
					).TotalMinutes;
			}
		}

		private bool VacuumCompensation
		{
			get
			{
				return this.chkVacuumCompensation.Checked;
			}
			set
			{
				this.chkVacuumCompensation.Checked = value;
			}
		}
	}
}
