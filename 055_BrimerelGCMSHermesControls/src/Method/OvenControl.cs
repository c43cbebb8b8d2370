/*
 * Provides the oven section of a method editor. It shows an editable ramp table bound to m_ramps
 * through rampBindingSource, a line chart of the temperature program, and fields for maximum
 * temperature, timeouts, cryogenics and data-acquisition time. ShowMethod copies a HermesMethod's
 * oven settings into these controls inside BeginInit/EndInit and then pulls ramp temperatures into
 * range. CommitMethod runs Commit's checks and writes the values back. SetConfig has to come
 * before ShowMethod, because the visibility flags it sets decide what UseOvenRunTime and
 * CryogenicsEnable read and write. Adding, removing or editing a ramp redraws the chart through
 * UpdateChart, and SetButtons refreshes the toolbar buttons.
 */
namespace Brimerel.GCMS.Hermes.Controls.Method
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;

    using Brimerel.GCMS.Controls;
    using Brimerel.GCMS.Data;
    using Brimerel.GCMS.Data.PhysicalQuantity;
    using Brimerel.GCMS.Hermes.Controls.Properties;

    using Resources = Brimerel.GCMS.Hermes.Controls.Properties.Resources;

    #endregion

    /// <summary>
    /// Oven page of the method editor; row 0 of the ramp list is the initial temperature and every
    /// later row is a ramp to a new final value.
    /// </summary>
    public class OvenControl : MethodEditorControl
    {
        #region Fields

        /// <summary>
        /// Shared by the grid (through rampBindingSource), the chart, the add/remove handlers and
        /// Commit's total-time check; the add handler clones the entry at index Count - 1, so at
        /// least one entry must exist.
        /// </summary>
        private RampCollection m_ramps = new RampCollection();

        /// <summary>
        /// Backing field; the property setter also shows or hides the acquisition-time group and
        /// moves grpOptions.
        /// </summary>
        private bool m_showDataAcqTime;

        /// <summary>
        /// Backing field; the property setter also shows or hides pnlCryogenics.
        /// </summary>
        private bool m_hasCryogenics;

        #endregion

        /// <summary>
        /// Follows the grid's column order: number, Rate, FinalValue, HoldTimeMinutes.
        /// CellValidating casts e.ColumnIndex to it.
        /// </summary>
        private enum ColumnIndex
        {
            RampNum,
            Rate,
            Temperature,
            HoldTime
        }

        public OvenControl()
        {
            this.InitializeComponent();

            // Replaces the designer's typeof(Ramp) data source with the live list, so grid edits
            // write straight into m_ramps.
            this.rampBindingSource.DataSource = this.m_ramps;
        }

        #region Properties

        /// <summary>
        /// Lower bound for ramp temperatures, used by cell validation and AdjustRampTemperatures.
        /// It starts at the no-cryo minimum and changes only when cryogenics is both present and
        /// checked: CryoBlast selects the LN2 minimum, CryoTrap the CO2 minimum, and any other type
        /// keeps the no-cryo value.
        /// </summary>
        private Temperature MinimumTemperature
        {
            get
            {
                var minTemp = DeviceInfo.Oven.Temperature_MinNoCryo;

                if (this.HasCryogenics && this.CryogenicsEnable)
                {
                    switch (this.CryogenicsType)
                    {
                        case Brimerel.GCMS.GC.CryogenicsType.CryoBlast:
                            minTemp = DeviceInfo.Oven.Temperature_MinLN2;
                            break;
                        case Brimerel.GCMS.GC.CryogenicsType.CryoTrap:
                            minTemp = DeviceInfo.Oven.Temperature_MinCO2;
                            break;
                    }
                }

                return minTemp;
            }
        }

        private bool ShowDataAcqTime
        {
            get { return this.m_showDataAcqTime; }

            set
            {
                this.m_showDataAcqTime = value;
                this.grpDataAcqTime.Visible = value;
                this.grpDataAcqTime.Enabled = value;

                // When the acquisition group is hidden, grpOptions takes its place; otherwise
                // grpOptions sits 8 pixels below it.
                this.grpOptions.Top = value ? this.grpDataAcqTime.Bottom + 8 : this.grpDataAcqTime.Top;
            }
        }

        private bool HasCryogenics
        {
            get { return this.m_hasCryogenics; }

            set
            {
                this.m_hasCryogenics = value;

                this.pnlCryogenics.Visible = value;
            }
        }

        private Brimerel.GCMS.GC.CryogenicsType CryogenicsType { get; set; }

        /// <summary>
        /// Whenever the acquisition group is hidden, the getter reports true and the setter checks
        /// the oven radio button. For example, with ShowDataAcqTime false, setting false still
        /// leaves rbDataAcqTimeOven checked and rbDataAcqTimeCustom unchecked.
        /// </summary>
        private bool UseOvenRunTime
        {
            get { return !this.ShowDataAcqTime || this.rbDataAcqTimeOven.Checked; }

            set
            {
                this.rbDataAcqTimeOven.Checked = value || !this.ShowDataAcqTime;
                this.rbDataAcqTimeCustom.Checked = !value && this.ShowDataAcqTime;
            }
        }

        /// <summary>
        /// The text box holds minutes. The setter passes the TimeSpan through MinMaxValue between
        /// zero and AcquisitionTime_Max and then stores TotalMinutes, so 90 seconds becomes 1.5.
        /// </summary>
        private TimeSpan CustomDataAcqTime
        {
            get { return TimeSpan.FromMinutes(this.txtDataAcqTimeCustom.Value); }

            set
            {
                this.txtDataAcqTimeCustom.Value = MinMaxValue(
                    value,
                    TimeSpan.Zero,
                    DeviceInfo.Oven.AcquisitionTime_Max).TotalMinutes;
            }
        }

        /// <summary>
        /// Stored in Celsius. The setter bounds the value by MaxTemperature_Min and
        /// MaxTemperature_Max, whereas txtMaxTemp_Validating checks typed input against
        /// Temperature_MinNoCryo and MaxTemperature_Max.
        /// </summary>
        private Temperature MaximumTemperature
        {
            get { return Temperature.FromCelsius(this.txtMaxTemp.Value); }

            set
            {
                this.txtMaxTemp.Value = MinMaxValue(
                    value,
                    DeviceInfo.Oven.MaxTemperature_Min,
                    DeviceInfo.Oven.MaxTemperature_Max).Celsius;
            }
        }

        private TimeSpan PrepRunTimeout
        {
            get { return TimeSpan.FromMinutes(this.txtPrepRunTimeout.Value); }

            set
            {
                this.txtPrepRunTimeout.Value = MinMaxValue(
                    value,
                    TimeSpan.Zero,
                    DeviceInfo.Oven.PrepRunTimeout_Max).TotalMinutes;
            }
        }

        private TimeSpan EquilibrationTime
        {
            get { return TimeSpan.FromMinutes(this.txtEquilibrationTime.Value); }

            set
            {
                this.txtEquilibrationTime.Value = MinMaxValue(
                    value,
                    TimeSpan.Zero,
                    DeviceInfo.Oven.EquilibrationTime_Max).TotalMinutes;
            }
        }

        private TimeSpan ReadyDelay
        {
            get { return TimeSpan.FromMinutes(this.txtReadyDelay.Value); }

            set
            {
                this.txtReadyDelay.Value = MinMaxValue(value, TimeSpan.Zero, DeviceInfo.Oven.ReadyDelay_Max).TotalMinutes;
            }
        }

        private bool OvenOn
        {
            get { return this.chkOvenOn.Checked; }

            set { this.chkOvenOn.Checked = value; }
        }

        /// <summary>
        /// Reads false whenever the configuration has no cryogenics, whatever the checkbox holds;
        /// the setter can only check the box when HasCryogenics is true.
        /// </summary>
        private bool CryogenicsEnable
        {
            get { return this.HasCryogenics && this.chkCryoEnable.Checked; }

            set { this.chkCryoEnable.Checked = this.HasCryogenics && value; }
        }

        private Temperature CryogenicsThreshold
        {
            get { return Temperature.FromCelsius(this.txtCryoThreshold.Value); }

            set
            {
                this.txtCryoThreshold.Value = MinMaxValue(
                    value,
                    DeviceInfo.Oven.CryoThreshold_Min,
                    DeviceInfo.Oven.CryoThreshold_Max).Celsius;
            }
        }

        private TimeSpan CryogenicsTimeout
        {
            get { return TimeSpan.FromMinutes(this.txtCryoTimeout.Value); }

            set
            {
                this.txtCryoTimeout.Value = MinMaxValue(
                    value,
                    TimeSpan.Zero,
                    DeviceInfo.Oven.CryoTimeout_Max).TotalMinutes;
            }
        }

        /// <summary>
        /// The getter calls EndEdit so a cell still being typed reaches m_ramps before it is
        /// copied. The setter calls CancelEdit so a pending edit is not written into the list being
        /// replaced. ResetBindings(false) tells the grid that the rows changed but the schema did
        /// not.
        /// </summary>
        private Ramp[] Ramps
        {
            get
            {
                this.dgvRamps.EndEdit();
                return this.m_ramps.ToRampArray();
            }

            set
            {
                this.dgvRamps.CancelEdit();

                this.m_ramps.Clear();
                this.m_ramps.AddRange(value);
                this.rampBindingSource.ResetBindings(false);

                this.UpdateChart();

                this.SetButtons();
            }
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Shared handler for text and radio changes that only flags the method as edited.
        /// </summary>
        private void ctrl_IsModified(object sender, EventArgs e)
        {
            this.IsModified = true;
        }

        /// <summary>
        /// Validate runs first, so a field that fails validation blocks the add. The list is capped
        /// at 33 rows, counting the initial row. The new ramp copies the last row; for example,
        /// rate 0 and final 50 becomes rate 10 and final 60, and with a maximum of 55 the final
        /// value is cut to 55.
        /// </summary>
        private void btnAddRamp_Click(object sender, EventArgs e)
        {
            if (!this.Validate())
            {
                return;
            }

            if (this.m_ramps.Count >= 33)
            {
                return;
            }

            var newRamp = (Ramp)this.m_ramps[this.m_ramps.Count - 1].Clone();

            if (newRamp.Rate == 0)
            {
                // default value of 10 seems reasonable.
                newRamp.Rate = 10.0;
            }

            // offset new final value to not overlap the existing ramp.
            newRamp.FinalValue += 10.0;
            if (newRamp.FinalValue > this.MaximumTemperature.Celsius)
            {
                newRamp.FinalValue = this.MaximumTemperature.Celsius;
            }

            this.rampBindingSource.Add(newRamp);

            // The ramp is added before TotalTime is checked. If the program would exceed the
            // longest acquisition time, the ramp is removed again so the list is left as it was.
            if (this.m_ramps.TotalTime > DeviceInfo.Oven.AcquisitionTime_Max)
            {
                this.rampBindingSource.Remove(newRamp);

                MessageBox.Show(
                    this,
                    Resources.Error_OvenRampTime,
                    Resources.InstrumentName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Selecting the first cell of the new row also raises CurrentCellChanged, which
            // refreshes the buttons.
            this.dgvRamps.CurrentCell = this.dgvRamps[0, this.m_ramps.Count - 1];
            this.dgvRamps.CurrentCell.Selected = true;

            this.UpdateChart();

            this.SetButtons();

            this.IsModified = true;
        }

        /// <summary>
        /// Row 0 can never be removed, and neither can anything when no row is current (index -1).
        /// </summary>
        private void btnRemoveRamp_Click(object sender, EventArgs e)
        {
            if (!this.Validate())
            {
                return;
            }

            var index = this.dgvRamps.CurrentRow != null ? this.dgvRamps.CurrentRow.Index : -1;

            if (index <= 0)
            {
                return;
            }

            this.rampBindingSource.RemoveAt(index);

            // After the last row is removed, the old index points past the end, so the current
            // cell moves to the row above in the same column.
            if (index >= this.m_ramps.Count)
            {
                this.dgvRamps.CurrentCell = this.dgvRamps[
                        this.dgvRamps.CurrentCellAddress.X,
                        index - 1];
                this.dgvRamps.CurrentCell.Selected = true;
            }

            this.UpdateChart();

            this.SetButtons();

            this.IsModified = true;
        }

        /// <summary>
        /// Enables the custom-time text box only while its radio button is checked.
        /// </summary>
        private void rbRunTimeSpecific_CheckedChanged(object sender, EventArgs e)
        {
            this.SetTextBoxEnable(this.rbDataAcqTimeCustom.Checked, this.txtDataAcqTimeCustom);

            this.IsModified = true;
        }

        /// <summary>
        /// Cancelling keeps focus in the box until its minutes lie between zero and the maximum
        /// acquisition time.
        /// </summary>
        private void txtRunTimeSpecific_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(this.txtDataAcqTimeCustom.Value, TimeSpan.Zero, DeviceInfo.Oven.AcquisitionTime_Max, Resources.Error_AcquisitionTime))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// First checks the range. If any ramp ends above the new maximum, the user is asked to
        /// confirm; answering No cancels and keeps focus. On Yes, the Validated handler then lowers
        /// those ramps to the new maximum.
        /// </summary>
        private void txtMaxTemp_Validating(object sender, CancelEventArgs e)
        {
            var newMaxTemp = this.MaximumTemperature.Celsius;

            if (!ValidateValue(newMaxTemp, DeviceInfo.Oven.Temperature_MinNoCryo, DeviceInfo.Oven.MaxTemperature_Max, Resources.Error_MaxTemperature))
            {
                e.Cancel = true;
                return;
            }

            var needWarning = false;
            foreach (var ramp in this.m_ramps)
            {
                if (ramp.FinalValue > newMaxTemp)
                {
                    needWarning = true;
                    break;
                }
            }

            if (needWarning && !this.WarnOKRampChange())
            {
                e.Cancel = true;
                return;
            }
        }

        private void txtMaxTemp_Validated(object sender, EventArgs e)
        {
            this.AdjustRampTemperatures();
        }

        private void txtPrepRunTimeout_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(this.txtPrepRunTimeout.Value, TimeSpan.Zero, DeviceInfo.Oven.PrepRunTimeout_Max, Resources.Error_PrepRunTimeout))
            {
                e.Cancel = true;
            }
        }

        private void txtEquilibrationTime_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(this.txtEquilibrationTime.Value, TimeSpan.Zero, DeviceInfo.Oven.EquilibrationTime_Max, Resources.Error_EquilibrationTime))
            {
                e.Cancel = true;
            }
        }

        private void txtReadyDelay_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(this.txtReadyDelay.Value, TimeSpan.Zero, DeviceInfo.Oven.ReadyDelay_Max, Resources.Error_ReadyDelay))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Also subscribed to chkOvenOn.CheckedChanged; either way it acts on chkCryoEnable's
        /// state. Clearing cryogenics raises MinimumTemperature back to the no-cryo value. If ramps
        /// lie below it and the user declines, the box is re-checked, which runs this handler again
        /// with the box checked before returning. While Initializing, the prompt and the ramp
        /// adjustment are skipped, but the text boxes are still enabled or disabled.
        /// </summary>
        private void chkCryoEnable_CheckedChanged(object sender, EventArgs e)
        {
            var cryoEnable = this.chkCryoEnable.Checked;

            if (!this.Initializing)
            {
                if (!cryoEnable)
                {
                    var minTemp = this.MinimumTemperature.Celsius;
                    if (this.m_ramps.Any(ramp => ramp.FinalValue < minTemp) && !this.WarnOKRampChange())
                    {
                        this.chkCryoEnable.Checked = true;
                        return;
                    }
                }

                this.AdjustRampTemperatures();
            }

            this.SetTextBoxEnable(cryoEnable, this.txtCryoThreshold, this.txtCryoTimeout);

            this.IsModified = true;
        }

        private void txtCryoThreshold_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(this.txtCryoThreshold.Value, DeviceInfo.Oven.CryoThreshold_Min, DeviceInfo.Oven.CryoThreshold_Max, Resources.Error_CryoThreshold))
            {
                e.Cancel = true;
            }
        }

        private void txtCryoTimeout_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(this.txtCryoTimeout.Value, TimeSpan.Zero, DeviceInfo.Oven.CryoTimeout_Max, Resources.Error_CryoTimeout))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Keeps the remove button tied to whether the current row is the initial one.
        /// </summary>
        private void dgvRamps_CurrentCellChanged(object sender, EventArgs e)
        {
            this.SetButtons();
        }

        /// <summary>
        /// Column 0 is unbound. Row 0 shows the resource label and other rows show their index, so
        /// row 3 shows "3". Row 0's rate cell is blanked and made read-only because the initial row
        /// has no ramp-up.
        /// </summary>
        private void dgvRamps_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // display Ramp #
            if (e.ColumnIndex == 0)
            {
                e.Value = e.RowIndex == 0 ? Resources.OvenRamp_Initial : e.RowIndex.ToString();
                e.FormattingApplied = true;
            }

            // ensure that blank is shown (no warning)
            else if (e.ColumnIndex == 1 && e.RowIndex == 0)
            {
                this.dgvRamps[1, 0].ReadOnly = true;
                e.Value = string.Empty;
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Skips the number column and the initial row's rate. Any text that does not parse as a
        /// double is rejected with a message. Temperature limits are read when the cell is
        /// validated, so they follow the current cryogenics and maximum-temperature settings.
        /// </summary>
        private void dgvRamps_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 0 || (e.ColumnIndex == 1 && e.RowIndex == 0))
            {
                return;
            }

            double value;
            if (!double.TryParse(e.FormattedValue.ToString(), out value))
            {
                MessageBox.Show(this, Resources.Error_NotNumber, Resources.InstrumentName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }

            var isValid = true;

            switch ((ColumnIndex)e.ColumnIndex)
            {
                case ColumnIndex.Rate:
                    isValid = ValidateValue(value, DeviceInfo.Oven.TemperatureRate_Min, DeviceInfo.Oven.TemperatureRate_Max, false, Resources.Error_TemperatureRate);
                    break;

                case ColumnIndex.Temperature:
                    isValid = ValidateValue(value, this.MinimumTemperature, this.MaximumTemperature, Resources.Error_Temperature);
                    break;

                case ColumnIndex.HoldTime:
                    isValid = ValidateValue(value, TimeSpan.Zero, DeviceInfo.Oven.HoldTime_Max, Resources.Error_HoldTime);
                    break;
            }

            if (!isValid)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Each committed cell change redraws the chart and its run time.
        /// </summary>
        private void dgvRamps_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            this.UpdateChart();

            this.IsModified = true;
        }

        /// <summary>
        /// Shows the binding exception's message; the event arguments are left as they arrive.
        /// </summary>
        private void dgvRamps_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(this, e.Exception.Message, Resources.InstrumentName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Draws the chart and sets the buttons before the base class raises Load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.UpdateChart();

            this.SetButtons();

            base.OnLoad(e);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        private bool WarnOKRampChange()
        {
            return MessageBox.Show(this,
                                   Resources.Warn_OvenRampTemperature,
                                   Resources.InstrumentName,
                                   MessageBoxButtons.YesNo,
                                   MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Skipped while Initializing, which is why ShowMethod calls it after EndInit. Each final
        /// value is pulled into the current min..max range; for example, with a maximum of 300 a
        /// ramp at 320 becomes 300. The grid and chart are refreshed only if some value changed.
        /// </summary>
        private void AdjustRampTemperatures()
        {
            // ignore this on load
            if (this.Initializing)
            {
                return;
            }

            var minTemp = this.MinimumTemperature.Celsius;
            var maxTemp = this.MaximumTemperature.Celsius;

            var changedRamps = false;
            foreach (var ramp in this.m_ramps)
            {
                if (ramp.FinalValue < minTemp)
                {
                    ramp.FinalValue = minTemp;
                    changedRamps = true;
                }
                else if (ramp.FinalValue > maxTemp)
                {
                    ramp.FinalValue = maxTemp;
                    changedRamps = true;
                }
            }

            if (changedRamps)
            {
                this.rampBindingSource.ResetBindings(false);
                this.UpdateChart();
            }
        }

        /// <summary>
        /// The initial row gives a point at time 0 and another after its hold. Each later ramp
        /// first adds |final - previous| / rate minutes, which is skipped when the rate is 0 and
        /// gives a vertical step, then adds its hold. For example, initial 50 held 2 min, then
        /// 10/min to 150 held 5 min, gives points (0,50), (2,50), (12,150), (17,150) and a label of
        /// "17.00".
        /// </summary>
        private void UpdateChart()
        {
            var series = this.chart.Series[0];
            if (series == null)
            {
                series = new Series();
                this.chart.Series.Add(series);
            }
            series.Points.Clear();

            var min = 0.0;
            var currTemp = 0.0;
            var currTime = TimeSpan.Zero;
            for (var i = 0; i < this.m_ramps.Count; i++)
            {
                var ramp = this.m_ramps[i];

                if (i == 0)
                {
                    // need to put in Initial Value even if Rate / HoldTime are 0
                    series.Points.Add(new DataPoint(currTime.TotalMinutes, ramp.FinalValue));
                }
                else
                {
                    if (ramp.Rate > 0.0)
                    {
                        currTime += TimeSpan.FromMinutes(Math.Abs(ramp.FinalValue - currTemp) / ramp.Rate);
                    }

                    series.Points.Add(new DataPoint(currTime.TotalMinutes, ramp.FinalValue));
                }

                currTime += ramp.HoldTime;
                series.Points.Add(new DataPoint(currTime.TotalMinutes, ramp.FinalValue));

                currTemp = ramp.FinalValue;

                if (ramp.FinalValue < min)
                {
                    min = ramp.FinalValue;
                }
            }

            // min starts at 0, so the axis floor only drops for negative temperatures: a lowest
            // value of -35 gives -40.
            this.chart.ChartAreas[0].AxisY.Minimum = Math.Floor(min / 10.0) * 10.0;

            this.lblRunTimeOven.Text = currTime.TotalMinutes.ToString("F2");

            // This warns on every redraw whose total exceeds the limit, including the redraws from
            // cell edits and from Ramps being set.
            if (currTime > DeviceInfo.Oven.AcquisitionTime_Max)
            {
                MessageBox.Show(
                    this,
                    Resources.Error_OvenRampTime,
                    Resources.InstrumentName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Add is enabled below 33 rows; remove is enabled only on a non-initial current row.
        /// </summary>
        private void SetButtons()
        {
            this.btnAddRamp.Enabled = this.m_ramps.Count < 33;
            this.btnRemoveRamp.Enabled = this.dgvRamps.CurrentRow != null && this.dgvRamps.CurrentRow.Index > 0;
        }

        #endregion

        #region Inherited Methods

        /// <summary>
        /// Each failing check returns false with a message. The checks are: field validation,
        /// finishing an in-progress cell edit, the oven program's total time, and, when a custom
        /// acquisition time is chosen, that it does not exceed the program's total time. That last
        /// failure moves focus to the custom box.
        /// </summary>
        public override bool Commit()
        {
            if (!this.Validate() || (this.dgvRamps.IsCurrentCellInEditMode && !this.dgvRamps.EndEdit()))
            {
                return false;
            }

            if (this.m_ramps.TotalTime > DeviceInfo.Oven.AcquisitionTime_Max)
            {
                MessageBox.Show(
                    this,
                    Resources.Error_OvenRampTime,
                    Resources.InstrumentName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                return false;
            }

            if (!this.UseOvenRunTime && this.CustomDataAcqTime > this.m_ramps.TotalTime)
            {
                MessageBox.Show(this, Resources.Error_DataAcqTime, Resources.InstrumentName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.txtDataAcqTimeCustom.SelectAll();
                this.txtDataAcqTimeCustom.Focus();

                return false;
            }

            return true;
        }

        /// <summary>
        /// The visibility flags must be set before ShowMethod runs, because the UseOvenRunTime and
        /// CryogenicsEnable setters read them.
        /// </summary>
        public override void SetConfig(HermesConfig config)
        {
            this.ShowDataAcqTime = config.HasDetector;
            this.HasCryogenics = config.HasOvenCryogenics;
            CryogenicsType = config.CryogenicsType;

            base.SetConfig(config);
        }

        /// <summary>
        /// Properties are set between BeginInit and EndInit so that Initializing suppresses ramp
        /// adjustment and the cryogenics prompt. CryogenicsEnable is set before Ramps, so the list
        /// is loaded under the final cryogenics state.
        /// </summary>
        public override void ShowMethod(HermesMethod method)
        {
            this.BeginInit();
            try
            {
                var oven = method.Oven;

                this.UseOvenRunTime = method.UseOvenRunTime;
                this.CustomDataAcqTime = method.CustomDataAcqTime;

                this.MaximumTemperature = oven.MaxTemperature;
                this.PrepRunTimeout = oven.PrepRunTimeout;
                this.EquilibrationTime = oven.EquilibrationTime;
                this.ReadyDelay = oven.ReadyDelay;

                this.OvenOn = oven.OvenOn;
                this.CryogenicsEnable = oven.CryogenicsEnable;
                this.CryogenicsThreshold = oven.CryogenicsThreshold;
                this.CryogenicsTimeout = oven.CryogenicsTimeout;

                var rateArray = new List<Ramp>();
                foreach (var ramp in oven.Ramps)
                {
                    // Converts typed quantities to plain numbers for the grid: Celsius per minute,
                    // Celsius and a TimeSpan hold.
                    var ovenRamp = new Ramp(ramp.Rate.PerMinute.Celsius, ramp.FinalValue.Celsius, ramp.HoldTime);
                    rateArray.Add(ovenRamp);
                }

                this.Ramps = rateArray.ToArray();
            }
            finally
            {
                this.EndInit();
            }

            // This must be done after the EndInit() since it relies on the current temperature values
            this.AdjustRampTemperatures();
        }

        /// <summary>
        /// Leaves the method untouched if Commit fails. Otherwise oven.Ramps is cleared and rebuilt
        /// from the Ramps getter, converting the Celsius values back to typed quantities.
        /// </summary>
        public override bool CommitMethod(HermesMethod method)
        {
            if (!this.Commit())
            {
                return false;
            }

            var oven = method.Oven;

            method.UseOvenRunTime = this.UseOvenRunTime;
            method.CustomDataAcqTime = this.CustomDataAcqTime;

            oven.MaxTemperature = this.MaximumTemperature;
            oven.PrepRunTimeout = this.PrepRunTimeout;
            oven.EquilibrationTime = this.EquilibrationTime;
            oven.ReadyDelay = this.ReadyDelay;

            oven.OvenOn = this.OvenOn;
            oven.CryogenicsEnable = this.CryogenicsEnable;
            oven.CryogenicsThreshold = this.CryogenicsThreshold;
            oven.CryogenicsTimeout = this.CryogenicsTimeout;

            oven.Ramps.Clear();
            foreach (var ramp in this.Ramps)
            {
                var ovenRamp = new TemperatureRamp(TemperatureRate.FromCelsiusPerMinute(ramp.Rate), Temperature.FromCelsius(ramp.FinalValue), ramp.HoldTime);
                oven.Ramps.Add(ovenRamp);
            }

            return true;
        }

        /// <summary>
        /// components owns the binding source and tooltip created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Designer

        private IContainer components;
        private Chart chart;
        private DataGridView dgvRamps;
        private BindingSource rampBindingSource;
        private GroupBox grpDataAcqTime;
        private Label label3;
        private Label lblRunTimeOven;
        private RadioButton rbDataAcqTimeCustom;
        private RadioButton rbDataAcqTimeOven;
        private DoubleTextBox txtDataAcqTimeCustom;
        private Label label4;
        private GroupBox grpOptions;
        private DoubleTextBox txtPrepRunTimeout;
        private DoubleTextBox txtMaxTemp;
        private Label label8;
        private Label label6;
        private Label label7;
        private Label label5;
        private DoubleTextBox txtEquilibrationTime;
        private Label label10;
        private Label label9;
        private CheckBox chkCryoEnable;
        private DoubleTextBox txtCryoThreshold;
        private DoubleTextBox txtReadyDelay;
        private Label lblCryoThresholdUnits;
        private Label label12;
        private Label lblCryoThreshold;
        private Label label11;
        private ToolStrip toolStrip;
        private ToolStripButton btnAddRamp;
        private ToolStripButton btnRemoveRamp;
        private ToolStripLabel lblRamps;
        private Panel pnlRamps;
        private Panel pnlCryogenics;
        private ToolTip toolTip;
        private CheckBox chkOvenOn;
        private DoubleTextBox txtCryoTimeout;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Unbound column filled by CellFormatting; the next three columns bind to Rate, FinalValue
        /// and HoldTimeMinutes.
        /// </summary>
        private DataGridViewTextBoxColumn RampNum;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;

        /// <summary>
        /// Builds and lays out the controls and subscribes every handler above. The binding source
        /// is left typed to Ramp until the constructor assigns m_ramps.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var chartArea = new ChartArea();
            var resources = new ComponentResourceManager(typeof(OvenControl));
            var series = new Series();
            var rateCellStyle = new DataGridViewCellStyle();
            var temperatureCellStyle = new DataGridViewCellStyle();
            var holdTimeCellStyle = new DataGridViewCellStyle();
            this.chart = new Chart();
            this.dgvRamps = new DataGridView();
            this.rampBindingSource = new BindingSource(this.components);
            this.grpDataAcqTime = new GroupBox();
            this.lblRunTimeOven = new Label();
            this.txtDataAcqTimeCustom = new DoubleTextBox();
            this.rbDataAcqTimeOven = new RadioButton();
            this.rbDataAcqTimeCustom = new RadioButton();
            this.label3 = new Label();
            this.label4 = new Label();
            this.grpOptions = new GroupBox();
            this.txtMaxTemp = new DoubleTextBox();
            this.chkOvenOn = new CheckBox();
            this.txtPrepRunTimeout = new DoubleTextBox();
            this.txtEquilibrationTime = new DoubleTextBox();
            this.txtReadyDelay = new DoubleTextBox();
            this.pnlCryogenics = new Panel();
            this.txtCryoTimeout = new DoubleTextBox();
            this.txtCryoThreshold = new DoubleTextBox();
            this.chkCryoEnable = new CheckBox();
            this.label2 = new Label();
            this.lblCryoThresholdUnits = new Label();
            this.label1 = new Label();
            this.lblCryoThreshold = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.label9 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.toolStrip = new ToolStrip();
            this.lblRamps = new ToolStripLabel();
            this.btnRemoveRamp = new ToolStripButton();
            this.btnAddRamp = new ToolStripButton();
            this.pnlRamps = new Panel();
            this.toolTip = new ToolTip(this.components);
            this.RampNum = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this.chart).BeginInit();
            ((ISupportInitialize)this.dgvRamps).BeginInit();
            ((ISupportInitialize)this.rampBindingSource).BeginInit();
            this.grpDataAcqTime.SuspendLayout();
            this.grpOptions.SuspendLayout();
            this.pnlCryogenics.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.pnlRamps.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();

            // chart
            this.chart.BorderlineColor = Color.Black;
            this.chart.BorderlineDashStyle = ChartDashStyle.Solid;
            chartArea.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chartArea.AxisX.IsLabelAutoFit = false;
            chartArea.AxisX.IsMarginVisible = false;
            chartArea.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
            chartArea.AxisY.IsLabelAutoFit = false;
            chartArea.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
            chartArea.AxisY.Minimum = 0.0;
            chartArea.Name = "ChartArea";
            this.chart.ChartAreas.Add(chartArea);
            resources.ApplyResources(this.chart, "chart");
            this.chart.Name = "chart";
            series.BorderWidth = 3;
            series.ChartArea = "ChartArea";
            series.ChartType = SeriesChartType.Line;
            series.Color = Color.Red;
            series.MarkerColor = Color.Black;
            series.MarkerStyle = MarkerStyle.Square;
            series.Name = "Series";
            this.chart.Series.Add(series);
            this.chart.TabStop = false;

            // dgvRamps
            this.dgvRamps.AllowUserToAddRows = false;
            this.dgvRamps.AllowUserToDeleteRows = false;
            this.dgvRamps.AllowUserToResizeRows = false;
            this.dgvRamps.AutoGenerateColumns = false;
            this.dgvRamps.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRamps.Columns.AddRange(new DataGridViewColumn[]
                {
                    this.RampNum,
                    this.dataGridViewTextBoxColumn1,
                    this.dataGridViewTextBoxColumn2,
                    this.dataGridViewTextBoxColumn3
                });
            this.dgvRamps.DataSource = this.rampBindingSource;
            resources.ApplyResources(this.dgvRamps, "dgvRamps");
            this.dgvRamps.MultiSelect = false;
            this.dgvRamps.Name = "dgvRamps";
            this.dgvRamps.RowHeadersVisible = false;
            this.dgvRamps.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvRamps.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvRamps.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvRamps_CellFormatting);
            this.dgvRamps.CellValidating += new DataGridViewCellValidatingEventHandler(this.dgvRamps_CellValidating);
            this.dgvRamps.CellValueChanged += new DataGridViewCellEventHandler(this.dgvRamps_CellValueChanged);
            this.dgvRamps.CurrentCellChanged += new EventHandler(this.dgvRamps_CurrentCellChanged);
            this.dgvRamps.DataError += new DataGridViewDataErrorEventHandler(this.dgvRamps_DataError);

            // rampBindingSource
            this.rampBindingSource.DataSource = typeof(Ramp);

            // grpDataAcqTime
            this.grpDataAcqTime.Controls.Add(this.lblRunTimeOven);
            this.grpDataAcqTime.Controls.Add(this.txtDataAcqTimeCustom);
            this.grpDataAcqTime.Controls.Add(this.rbDataAcqTimeOven);
            this.grpDataAcqTime.Controls.Add(this.rbDataAcqTimeCustom);
            this.grpDataAcqTime.Controls.Add(this.label3);
            this.grpDataAcqTime.Controls.Add(this.label4);
            resources.ApplyResources(this.grpDataAcqTime, "grpDataAcqTime");
            this.grpDataAcqTime.Name = "grpDataAcqTime";
            this.grpDataAcqTime.TabStop = false;

            // lblRunTimeOven
            this.lblRunTimeOven.AutoEllipsis = true;
            this.lblRunTimeOven.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblRunTimeOven, "lblRunTimeOven");
            this.lblRunTimeOven.Name = "lblRunTimeOven";

            // txtDataAcqTimeCustom
            resources.ApplyResources(this.txtDataAcqTimeCustom, "txtDataAcqTimeCustom");
            this.txtDataAcqTimeCustom.Format = "F2";
            this.txtDataAcqTimeCustom.Name = "txtDataAcqTimeCustom";
            this.txtDataAcqTimeCustom.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtDataAcqTimeCustom.Validating += new CancelEventHandler(this.txtRunTimeSpecific_Validating);

            // rbDataAcqTimeOven
            resources.ApplyResources(this.rbDataAcqTimeOven, "rbDataAcqTimeOven");
            this.rbDataAcqTimeOven.Name = "rbDataAcqTimeOven";
            this.toolTip.SetToolTip(this.rbDataAcqTimeOven, resources.GetString("rbDataAcqTimeOven.ToolTip"));
            this.rbDataAcqTimeOven.CheckedChanged += new EventHandler(this.ctrl_IsModified);

            // rbDataAcqTimeCustom
            resources.ApplyResources(this.rbDataAcqTimeCustom, "rbDataAcqTimeCustom");
            this.rbDataAcqTimeCustom.Name = "rbDataAcqTimeCustom";
            this.toolTip.SetToolTip(this.rbDataAcqTimeCustom, resources.GetString("rbDataAcqTimeCustom.ToolTip"));
            this.rbDataAcqTimeCustom.CheckedChanged += new EventHandler(this.rbRunTimeSpecific_CheckedChanged);

            // label3
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            // label4
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";

            // grpOptions
            this.grpOptions.Controls.Add(this.txtMaxTemp);
            this.grpOptions.Controls.Add(this.chkOvenOn);
            this.grpOptions.Controls.Add(this.txtPrepRunTimeout);
            this.grpOptions.Controls.Add(this.txtEquilibrationTime);
            this.grpOptions.Controls.Add(this.txtReadyDelay);
            this.grpOptions.Controls.Add(this.pnlCryogenics);
            this.grpOptions.Controls.Add(this.label5);
            this.grpOptions.Controls.Add(this.label6);
            this.grpOptions.Controls.Add(this.label7);
            this.grpOptions.Controls.Add(this.label8);
            this.grpOptions.Controls.Add(this.label9);
            this.grpOptions.Controls.Add(this.label10);
            this.grpOptions.Controls.Add(this.label11);
            this.grpOptions.Controls.Add(this.label12);
            resources.ApplyResources(this.grpOptions, "grpOptions");
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.TabStop = false;

            // txtMaxTemp
            this.txtMaxTemp.Format = "F1";
            resources.ApplyResources(this.txtMaxTemp, "txtMaxTemp");
            this.txtMaxTemp.Name = "txtMaxTemp";
            this.toolTip.SetToolTip(this.txtMaxTemp, resources.GetString("txtMaxTemp.ToolTip"));
            this.txtMaxTemp.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtMaxTemp.Validating += new CancelEventHandler(this.txtMaxTemp_Validating);
            this.txtMaxTemp.Validated += new EventHandler(this.txtMaxTemp_Validated);

            // chkOvenOn
            resources.ApplyResources(this.chkOvenOn, "chkOvenOn");
            this.chkOvenOn.Name = "chkOvenOn";
            this.toolTip.SetToolTip(this.chkOvenOn, resources.GetString("chkOvenOn.ToolTip"));
            this.chkOvenOn.CheckedChanged += new EventHandler(this.chkCryoEnable_CheckedChanged);

            // txtPrepRunTimeout
            this.txtPrepRunTimeout.Format = "F2";
            resources.ApplyResources(this.txtPrepRunTimeout, "txtPrepRunTimeout");
            this.txtPrepRunTimeout.Name = "txtPrepRunTimeout";
            this.toolTip.SetToolTip(this.txtPrepRunTimeout, resources.GetString("txtPrepRunTimeout.ToolTip"));
            this.txtPrepRunTimeout.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtPrepRunTimeout.Validating += new CancelEventHandler(this.txtPrepRunTimeout_Validating);

            // txtEquilibrationTime
            this.txtEquilibrationTime.Format = "F2";
            resources.ApplyResources(this.txtEquilibrationTime, "txtEquilibrationTime");
            this.txtEquilibrationTime.Name = "txtEquilibrationTime";
            this.toolTip.SetToolTip(this.txtEquilibrationTime, resources.GetString("txtEquilibrationTime.ToolTip"));
            this.txtEquilibrationTime.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtEquilibrationTime.Validating += new CancelEventHandler(this.txtEquilibrationTime_Validating);

            // txtReadyDelay
            this.txtReadyDelay.Format = "F2";
            resources.ApplyResources(this.txtReadyDelay, "txtReadyDelay");
            this.txtReadyDelay.Name = "txtReadyDelay";
            this.toolTip.SetToolTip(this.txtReadyDelay, resources.GetString("txtReadyDelay.ToolTip"));
            this.txtReadyDelay.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtReadyDelay.Validating += new CancelEventHandler(this.txtReadyDelay_Validating);

            // pnlCryogenics
            this.pnlCryogenics.Controls.Add(this.txtCryoTimeout);
            this.pnlCryogenics.Controls.Add(this.txtCryoThreshold);
            this.pnlCryogenics.Controls.Add(this.chkCryoEnable);
            this.pnlCryogenics.Controls.Add(this.label2);
            this.pnlCryogenics.Controls.Add(this.lblCryoThresholdUnits);
            this.pnlCryogenics.Controls.Add(this.label1);
            this.pnlCryogenics.Controls.Add(this.lblCryoThreshold);
            resources.ApplyResources(this.pnlCryogenics, "pnlCryogenics");
            this.pnlCryogenics.Name = "pnlCryogenics";

            // txtCryoTimeout
            resources.ApplyResources(this.txtCryoTimeout, "txtCryoTimeout");
            this.txtCryoTimeout.Format = "F2";
            this.txtCryoTimeout.Name = "txtCryoTimeout";
            this.toolTip.SetToolTip(this.txtCryoTimeout, resources.GetString("txtCryoTimeout.ToolTip"));
            this.txtCryoTimeout.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtCryoTimeout.Validating += new CancelEventHandler(this.txtCryoTimeout_Validating);

            // txtCryoThreshold
            resources.ApplyResources(this.txtCryoThreshold, "txtCryoThreshold");
            this.txtCryoThreshold.Format = "F1";
            this.txtCryoThreshold.Name = "txtCryoThreshold";
            this.toolTip.SetToolTip(this.txtCryoThreshold, resources.GetString("txtCryoThreshold.ToolTip"));
            this.txtCryoThreshold.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtCryoThreshold.Validating += new CancelEventHandler(this.txtCryoThreshold_Validating);

            // chkCryoEnable
            resources.ApplyResources(this.chkCryoEnable, "chkCryoEnable");
            this.chkCryoEnable.Name = "chkCryoEnable";
            this.toolTip.SetToolTip(this.chkCryoEnable, resources.GetString("chkCryoEnable.ToolTip"));
            this.chkCryoEnable.CheckedChanged += new EventHandler(this.chkCryoEnable_CheckedChanged);

            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            // lblCryoThresholdUnits
            resources.ApplyResources(this.lblCryoThresholdUnits, "lblCryoThresholdUnits");
            this.lblCryoThresholdUnits.Name = "lblCryoThresholdUnits";

            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            // lblCryoThreshold
            resources.ApplyResources(this.lblCryoThreshold, "lblCryoThreshold");
            this.lblCryoThreshold.Name = "lblCryoThreshold";

            // label5
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";

            // label6
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";

            // label7
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";

            // label8
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";

            // label9
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";

            // label10
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";

            // label11
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";

            // label12
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";

            // toolStrip
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[]
                {
                    this.lblRamps,
                    this.btnRemoveRamp,
                    this.btnAddRamp
                });
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.System;

            // lblRamps
            this.lblRamps.Name = "lblRamps";
            resources.ApplyResources(this.lblRamps, "lblRamps");

            // btnRemoveRamp
            this.btnRemoveRamp.Alignment = ToolStripItemAlignment.Right;
            this.btnRemoveRamp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnRemoveRamp, "btnRemoveRamp");
            this.btnRemoveRamp.Name = "btnRemoveRamp";
            this.btnRemoveRamp.Click += new EventHandler(this.btnRemoveRamp_Click);

            // btnAddRamp
            this.btnAddRamp.Alignment = ToolStripItemAlignment.Right;
            this.btnAddRamp.BackColor = Color.Transparent;
            this.btnAddRamp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnAddRamp, "btnAddRamp");
            this.btnAddRamp.Name = "btnAddRamp";
            this.btnAddRamp.Click += new EventHandler(this.btnAddRamp_Click);

            // pnlRamps
            this.pnlRamps.Controls.Add(this.dgvRamps);
            this.pnlRamps.Controls.Add(this.toolStrip);
            resources.ApplyResources(this.pnlRamps, "pnlRamps");
            this.pnlRamps.Name = "pnlRamps";

            // RampNum
            this.RampNum.Frozen = true;
            resources.ApplyResources(this.RampNum, "RampNum");
            this.RampNum.Name = "RampNum";
            this.RampNum.ReadOnly = true;
            this.RampNum.Resizable = DataGridViewTriState.False;

            // dataGridViewTextBoxColumn1
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Rate";
            rateCellStyle.Format = "F1";
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = rateCellStyle;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";

            // dataGridViewTextBoxColumn2
            this.dataGridViewTextBoxColumn2.DataPropertyName = "FinalValue";
            temperatureCellStyle.Format = "F1";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = temperatureCellStyle;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";

            // dataGridViewTextBoxColumn3
            this.dataGridViewTextBoxColumn3.DataPropertyName = "HoldTimeMinutes";
            holdTimeCellStyle.Format = "F2";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = holdTimeCellStyle;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";

            // OvenControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chart);
            this.Controls.Add(this.pnlRamps);
            this.Controls.Add(this.grpDataAcqTime);
            this.Controls.Add(this.grpOptions);
            this.Name = "OvenControl";
            ((ISupportInitialize)this.chart).EndInit();
            ((ISupportInitialize)this.dgvRamps).EndInit();
            ((ISupportInitialize)this.rampBindingSource).EndInit();
            this.grpDataAcqTime.ResumeLayout(false);
            this.grpDataAcqTime.PerformLayout();
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.pnlCryogenics.ResumeLayout(false);
            this.pnlCryogenics.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.pnlRamps.ResumeLayout(false);
            this.pnlRamps.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
