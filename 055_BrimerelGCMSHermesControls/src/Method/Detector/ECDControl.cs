/*
 * Edits the ECD detector settings of a HermesMethod for one inlet/detector location. ShowMethod
 * reads the ECDMethod entry chosen by InletDetectorLocation into the controls through private
 * typed properties, which convert units and pass values through MinMaxValue with the
 * DeviceInfo.ECD limits. CommitMethod runs the base Commit and, only if it succeeds, writes the
 * same properties back. Change handlers set IsModified, and Validating handlers cancel focus
 * changes for out-of-range numbers. The default-pulse check box locks the reference current, pulse
 * amplitude and pulse width fields to device defaults.
 */
namespace Brimerel.GCMS.Hermes.Controls.Method.Detector
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Brimerel.GCMS.Controls;
	using Brimerel.GCMS.Data.PhysicalQuantity;
    using Brimerel.GCMS.GC;
    using Brimerel.GCMS.Hermes;
    using Brimerel.GCMS.Hermes.Controls.Properties;

    using DeviceInfo = Brimerel.GCMS.Hermes.DeviceInfo;

	public class ECDControl : MethodEditorControl, IDetectorEditor
	{
        #region Private fields

        private System.Windows.Forms.CheckBox chkTemperatureEnable;
        private Brimerel.GCMS.Controls.DoubleTextBox txtTemperature;
        private Brimerel.GCMS.Controls.DoubleTextBox txtReferenceCurrent;
        private System.Windows.Forms.CheckBox chkMakeupGasEnable;
        private Brimerel.GCMS.Controls.DoubleTextBox txtMakeupGasFlow;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPulseAmplitude;
        private System.Windows.Forms.GroupBox grpSignal;
        private System.Windows.Forms.CheckBox chkUseDefaultPulseSettings;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkAcquireData;
        private System.Windows.Forms.Panel pnlDigitalFilter;
        private System.Windows.Forms.RadioButton rbDigitalFilterOn;
        private System.Windows.Forms.RadioButton rbDigitalFilterOff;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPulseWidth;

        #endregion

        #region Public constructors

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the location is
        /// stored; ShowMethod and CommitMethod use that location as the index into method.Detector.
        /// </summary>
        public ECDControl(Location location)
            : this()
        {
            this.InletDetectorLocation = location;
        }

        public ECDControl()
        {
            this.InitializeComponent();
        }

        #endregion

		#region Private properties

        private bool TemperatureEnable
        {
            get { return this.chkTemperatureEnable.Checked; }
            set { this.chkTemperatureEnable.Checked = value; }
        }

        /// <summary>
        /// The text box value is read as degrees Celsius; the setter writes it only after
        /// MinMaxValue with the ECD temperature limits.
        /// </summary>
        private Temperature Temperature
        {
            get { return Temperature.FromCelsius(this.txtTemperature.Value); }
            set { this.txtTemperature.Value = MinMaxValue(value, DeviceInfo.ECD.Temperature_Min, DeviceInfo.ECD.Temperature_Max).Celsius; }
        }

        private Current ReferenceCurrent
        {
            // The text box holds nanoamps, so the getter and setter convert through NanoAmps.
            get { return Current.FromNanoAmps(this.txtReferenceCurrent.Value); }
			set { this.txtReferenceCurrent.Value = MinMaxValue(value, DeviceInfo.ECD.ReferenceCurrent_Min, DeviceInfo.ECD.ReferenceCurrent_Max).NanoAmps; }
        }

        private bool UseDefaultPulseSettings
        {
            get { return this.chkUseDefaultPulseSettings.Checked; }
            set { this.chkUseDefaultPulseSettings.Checked = value; }
        }

        private Voltage PulseAmplitude
        {
            get { return Voltage.FromVolts(this.txtPulseAmplitude.Value); }
			set { this.txtPulseAmplitude.Value = MinMaxValue(value, DeviceInfo.ECD.PulseAmplitude_Min, DeviceInfo.ECD.PulseAmplitude_Max).Volts; }
        }

        /// <summary>
        /// The range 0.1 to 2.0 microseconds is hard-coded here and again in
        /// txtPulseWidth_Validating, so both must change together.
        /// </summary>
        private double PulseWidthMicroseconds
        {
            get { return this.txtPulseWidth.Value; }
			set { this.txtPulseWidth.Value = MinMaxValue(value, 0.1, 2.0); }
        }

        private bool MakeupGasEnable
        {
            get { return this.chkMakeupGasEnable.Checked; }
            set { this.chkMakeupGasEnable.Checked = value; }
        }

        private VolumeFlow MakeupGasFlow
        {
            // The text box holds the flow in the unit read and written by MilPerMinute.
            get { return VolumeFlow.FromMilPerMinute(this.txtMakeupGasFlow.Value); }
			set { this.txtMakeupGasFlow.Value = MinMaxValue(value, DeviceInfo.ECD.MakeupGasFlow_Min, DeviceInfo.ECD.MakeupGasFlow_Max).MilPerMinute; }
        }

        private bool AcquireData
        {
            get { return this.chkAcquireData.Checked; }
            set { this.chkAcquireData.Checked = value; }
        }

        private bool UseDigitalFilter
        {
            get { return this.rbDigitalFilterOn.Checked; }
            // Both buttons are set so that false checks the Off button; clearing only the On
            // button would leave neither option checked.
            set
            {
                this.rbDigitalFilterOn.Checked = value;
                this.rbDigitalFilterOff.Checked = !value;
            }
        }
		#endregion

		#region UI notifications

        /// <summary>
        /// Shared by every numeric text box's TextChanged event and by the radio buttons and
        /// acquire-data check box, so any edit marks the editor modified.
        /// </summary>
        private void ctrl_IsModified(object sender, EventArgs e)
		{
			this.IsModified = true;
		}

		/// <summary>
		/// Enables or disables the temperature text box to follow the check box before marking the
		/// editor modified.
		/// </summary>
		private void chkTemperatureEnable_CheckedChanged(object sender, EventArgs e)
		{
            SetTextBoxEnable(this.chkTemperatureEnable.Checked, new TextBox[] { this.txtTemperature });
			this.IsModified = true;
		}

		private void txtTemperature_Validating(object sender, CancelEventArgs e)
		{
			// A false result from ValidateValue cancels the Validating event, so WinForms keeps
			// focus in the text box until the value is within the Celsius range.
			if (!ValidateValue(this.txtTemperature.Value, DeviceInfo.ECD.Temperature_Min.Celsius, DeviceInfo.ECD.Temperature_Max.Celsius, Resources.Error_Temperature))
				e.Cancel = true;
		}

		private void chkUseDefaultPulseSettings_CheckedChanged(object sender, EventArgs e)
		{
			SetPulseSettingsControls();
			this.IsModified = true;
		}

		private void txtReferenceCurrent_Validating(object sender, CancelEventArgs e)
		{
			if (!ValidateValue(this.txtReferenceCurrent.Value, DeviceInfo.ECD.ReferenceCurrent_Min.NanoAmps, DeviceInfo.ECD.ReferenceCurrent_Max.NanoAmps, Resources.Error_ReferenceCurrent))
				e.Cancel = true;
		}

		private void txtPulseAmplitude_Validating(object sender, CancelEventArgs e)
		{
			if (!ValidateValue(this.txtPulseAmplitude.Value, DeviceInfo.ECD.PulseAmplitude_Min.Volts, DeviceInfo.ECD.PulseAmplitude_Max.Volts, Resources.Error_PulseAmplitude))
				e.Cancel = true;
		}

		private void txtPulseWidth_Validating(object sender, CancelEventArgs e)
		{
			// Uses the same 0.1 to 2.0 range that the PulseWidthMicroseconds setter applies.
			if (!ValidateValue(this.txtPulseWidth.Value, 0.1, 2.0, Resources.Error_PulseWidth))
				e.Cancel = true;
		}

		private void chkMakeupGasEnable_CheckedChanged(object sender, EventArgs e)
		{
			SetTextBoxEnable(this.chkMakeupGasEnable.Checked, new TextBox[] { this.txtMakeupGasFlow });
			this.IsModified = true;
		}

		private void txtMakeupGasFlow_Validating(object sender, CancelEventArgs e)
		{
			if (!ValidateValue(this.txtMakeupGasFlow.Value, DeviceInfo.ECD.MakeupGasFlow_Min, DeviceInfo.ECD.MakeupGasFlow_Max, Resources.Error_MakeupGasFlow))
				e.Cancel = true;
		}
		#endregion

		private void SetPulseSettingsControls()
		{
			// When checked, the three pulse fields are disabled and overwritten with the defaults,
			// a 1 microsecond pulse width among them; when unchecked, they are enabled and keep
			// their current values.
			bool check = this.UseDefaultPulseSettings;

			this.txtReferenceCurrent.Enabled = !check;
			this.txtPulseAmplitude.Enabled = !check;
			this.txtPulseWidth.Enabled = !check;

			if (check)
			{
				this.ReferenceCurrent = DeviceInfo.ECD.ReferenceCurrent_Default;
				this.PulseAmplitude = DeviceInfo.ECD.PulseAmplitude_Default;
				this.PulseWidthMicroseconds = 1;
			}
		}

        #region IDetectorEditor implementation
        bool IDetectorEditor.ShowAcquireData
        {
            set
            {
                this.chkAcquireData.Visible = value;
                // Moves the filter panel up into the hidden check box's place and resizes the
                // group to fit. Example: with chkAcquireData.Top at 20, the panel goes to Top 44
                // when shown or 20 when hidden, and the group height becomes the panel's Bottom
                // plus 8.
                this.pnlDigitalFilter.Top = value ? (this.chkAcquireData.Top + 24) : this.chkAcquireData.Top;
                this.grpSignal.Height = this.pnlDigitalFilter.Bottom + 8;
                if (!value) //always true if hidden
                {
                    // Forcing the value keeps CommitMethod from storing false for a box the user
                    // cannot see or change.
                    this.AcquireData = true;
                }
            }
        }
        #endregion

        #region IMethodEditor implementation
        public override void ShowMethod(HermesMethod method)
        {
            // The loads run between BeginInit and EndInit, and the finally block makes sure
            // EndInit runs even if reading the method throws.
            this.BeginInit();
            try
            {
                // The detector entry at this control's location is read as an ECDMethod.
                ECDMethod detectorMethod = method.Detector[(int)this.InletDetectorLocation] as ECDMethod;

                this.TemperatureEnable = detectorMethod.TemperatureEnable;
                this.Temperature = detectorMethod.Temperature;
                this.ReferenceCurrent = detectorMethod.ReferenceCurrent;
                this.PulseAmplitude = detectorMethod.PulseAmplitude;
                this.PulseWidthMicroseconds = detectorMethod.PulseWidthMicroseconds;
                this.MakeupGasEnable = detectorMethod.MakeupGasEnable;
                this.MakeupGasFlow = detectorMethod.MakeupGasFlow;
                this.AcquireData = detectorMethod.AcquireData;
                this.UseDigitalFilter = detectorMethod.UseDigitalFilter;

                // The default check box is inferred from the loaded values: it is checked only
                // when current, amplitude and a 1.0 microsecond width all equal the defaults
                // through AreEqual.
                this.UseDefaultPulseSettings =
                    AreEqual(detectorMethod.ReferenceCurrent.NanoAmps, DeviceInfo.ECD.ReferenceCurrent_Default.NanoAmps) &&
                    AreEqual(detectorMethod.PulseAmplitude.Volts, DeviceInfo.ECD.PulseAmplitude_Default.Volts) &&
                    AreEqual(detectorMethod.PulseWidthMicroseconds, 1.0);

                // Called directly because CheckedChanged fires only when the check state actually
                // changes, so the field enabling would otherwise not be refreshed on load.
                this.SetPulseSettingsControls();
            }
            finally
            {
                this.EndInit();
            }
        }

        public override bool CommitMethod(HermesMethod method)
        {
            // If the base Commit fails, the method is left untouched and false is returned.
            if (!this.Commit())
                return false;

            ECDMethod detectorMethod = method.Detector[(int)this.InletDetectorLocation] as ECDMethod;

            // Values are written in the same order ShowMethod reads them, using the getters' unit
            // conversions.
            detectorMethod.TemperatureEnable = this.TemperatureEnable;
            detectorMethod.Temperature = this.Temperature;
            detectorMethod.ReferenceCurrent = this.ReferenceCurrent;
            detectorMethod.PulseAmplitude = this.PulseAmplitude;
            detectorMethod.PulseWidthMicroseconds = this.PulseWidthMicroseconds;
            detectorMethod.MakeupGasEnable = this.MakeupGasEnable;
            detectorMethod.MakeupGasFlow = this.MakeupGasFlow;
            detectorMethod.AcquireData = this.AcquireData;
            detectorMethod.UseDigitalFilter = this.UseDigitalFilter;

            return true;
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The five numeric text boxes use F1 formatting except temperature, which uses F0. Each
        /// routes TextChanged to ctrl_IsModified and Validating to its own range check. The three
        /// enable/default check boxes have dedicated handlers, and layout and text come from the
        /// resource file.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox grpDetector;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.GroupBox grpGasFlow;
            System.Windows.Forms.Label makelabel6;
            System.Windows.Forms.Label label3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ECDControl));
            this.txtReferenceCurrent = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtPulseWidth = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtPulseAmplitude = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.chkTemperatureEnable = new System.Windows.Forms.CheckBox();
            this.txtTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.chkUseDefaultPulseSettings = new System.Windows.Forms.CheckBox();
            this.chkMakeupGasEnable = new System.Windows.Forms.CheckBox();
            this.txtMakeupGasFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.grpSignal = new System.Windows.Forms.GroupBox();
            this.pnlDigitalFilter = new System.Windows.Forms.Panel();
            this.rbDigitalFilterOn = new System.Windows.Forms.RadioButton();
            this.rbDigitalFilterOff = new System.Windows.Forms.RadioButton();
            this.chkAcquireData = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            grpDetector = new System.Windows.Forms.GroupBox();
            label7 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            grpGasFlow = new System.Windows.Forms.GroupBox();
            makelabel6 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            grpDetector.SuspendLayout();
            grpGasFlow.SuspendLayout();
            this.grpSignal.SuspendLayout();
            this.pnlDigitalFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpDetector
            // 
            grpDetector.Controls.Add(this.txtReferenceCurrent);
            grpDetector.Controls.Add(this.txtPulseWidth);
            grpDetector.Controls.Add(this.txtPulseAmplitude);
            grpDetector.Controls.Add(this.chkTemperatureEnable);
            grpDetector.Controls.Add(this.txtTemperature);
            grpDetector.Controls.Add(label7);
            grpDetector.Controls.Add(this.chkUseDefaultPulseSettings);
            grpDetector.Controls.Add(label4);
            grpDetector.Controls.Add(label1);
            grpDetector.Controls.Add(label5);
            grpDetector.Controls.Add(label2);
            grpDetector.Controls.Add(label8);
            grpDetector.Controls.Add(label9);
            resources.ApplyResources(grpDetector, "grpDetector");
            grpDetector.Name = "grpDetector";
            grpDetector.TabStop = false;
            // 
            // txtReferenceCurrent
            // 
            resources.ApplyResources(this.txtReferenceCurrent, "txtReferenceCurrent");
            this.txtReferenceCurrent.Format = "F1";
            this.txtReferenceCurrent.Name = "txtReferenceCurrent";
            this.txtReferenceCurrent.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtReferenceCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.txtReferenceCurrent_Validating);
            // 
            // txtPulseWidth
            // 
            resources.ApplyResources(this.txtPulseWidth, "txtPulseWidth");
            this.txtPulseWidth.Format = "F1";
            this.txtPulseWidth.Name = "txtPulseWidth";
            this.txtPulseWidth.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtPulseWidth.Validating += new System.ComponentModel.CancelEventHandler(this.txtPulseWidth_Validating);
            // 
            // txtPulseAmplitude
            // 
            resources.ApplyResources(this.txtPulseAmplitude, "txtPulseAmplitude");
            this.txtPulseAmplitude.Format = "F1";
            this.txtPulseAmplitude.Name = "txtPulseAmplitude";
            this.txtPulseAmplitude.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtPulseAmplitude.Validating += new System.ComponentModel.CancelEventHandler(this.txtPulseAmplitude_Validating);
            // 
            // chkTemperatureEnable
            // 
            resources.ApplyResources(this.chkTemperatureEnable, "chkTemperatureEnable");
            this.chkTemperatureEnable.Name = "chkTemperatureEnable";
            this.toolTip.SetToolTip(this.chkTemperatureEnable, resources.GetString("chkTemperatureEnable.ToolTip"));
            this.chkTemperatureEnable.CheckedChanged += new System.EventHandler(this.chkTemperatureEnable_CheckedChanged);
            // 
            // txtTemperature
            // 
            resources.ApplyResources(this.txtTemperature, "txtTemperature");
            this.txtTemperature.Format = "F0";
            this.txtTemperature.Name = "txtTemperature";
            this.toolTip.SetToolTip(this.txtTemperature, resources.GetString("txtTemperature.ToolTip"));
            this.txtTemperature.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.txtTemperature_Validating);
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // chkUseDefaultPulseSettings
            // 
            resources.ApplyResources(this.chkUseDefaultPulseSettings, "chkUseDefaultPulseSettings");
            this.chkUseDefaultPulseSettings.Name = "chkUseDefaultPulseSettings";
            this.toolTip.SetToolTip(this.chkUseDefaultPulseSettings, resources.GetString("chkUseDefaultPulseSettings.ToolTip"));
            this.chkUseDefaultPulseSettings.CheckedChanged += new System.EventHandler(this.chkUseDefaultPulseSettings_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // grpGasFlow
            // 
            grpGasFlow.Controls.Add(this.chkMakeupGasEnable);
            grpGasFlow.Controls.Add(this.txtMakeupGasFlow);
            grpGasFlow.Controls.Add(makelabel6);
            resources.ApplyResources(grpGasFlow, "grpGasFlow");
            grpGasFlow.Name = "grpGasFlow";
            grpGasFlow.TabStop = false;
            // 
            // chkMakeupGasEnable
            // 
            resources.ApplyResources(this.chkMakeupGasEnable, "chkMakeupGasEnable");
            this.chkMakeupGasEnable.Name = "chkMakeupGasEnable";
            this.toolTip.SetToolTip(this.chkMakeupGasEnable, resources.GetString("chkMakeupGasEnable.ToolTip"));
            this.chkMakeupGasEnable.CheckedChanged += new System.EventHandler(this.chkMakeupGasEnable_CheckedChanged);
            // 
            // txtMakeupGasFlow
            // 
            resources.ApplyResources(this.txtMakeupGasFlow, "txtMakeupGasFlow");
            this.txtMakeupGasFlow.Format = "F1";
            this.txtMakeupGasFlow.Name = "txtMakeupGasFlow";
            this.toolTip.SetToolTip(this.txtMakeupGasFlow, resources.GetString("txtMakeupGasFlow.ToolTip"));
            this.txtMakeupGasFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtMakeupGasFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtMakeupGasFlow_Validating);
            // 
            // makelabel6
            // 
            resources.ApplyResources(makelabel6, "label6");
            makelabel6.BackColor = System.Drawing.Color.Transparent;
            makelabel6.Name = "label6";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // grpSignal
            // 
            this.grpSignal.Controls.Add(this.pnlDigitalFilter);
            this.grpSignal.Controls.Add(this.chkAcquireData);
            resources.ApplyResources(this.grpSignal, "grpSignal");
            this.grpSignal.Name = "grpSignal";
            this.grpSignal.TabStop = false;
            // 
            // pnlDigitalFilter
            // 
            this.pnlDigitalFilter.Controls.Add(this.rbDigitalFilterOn);
            this.pnlDigitalFilter.Controls.Add(this.rbDigitalFilterOff);
            this.pnlDigitalFilter.Controls.Add(label3);
            resources.ApplyResources(this.pnlDigitalFilter, "pnlDigitalFilter");
            this.pnlDigitalFilter.Name = "pnlDigitalFilter";
            // 
            // rbDigitalFilterOn
            // 
            resources.ApplyResources(this.rbDigitalFilterOn, "rbDigitalFilterOn");
            this.rbDigitalFilterOn.Name = "rbDigitalFilterOn";
            this.toolTip.SetToolTip(this.rbDigitalFilterOn, resources.GetString("rbDigitalFilterOn.ToolTip"));
            this.rbDigitalFilterOn.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
            // 
            // rbDigitalFilterOff
            // 
            resources.ApplyResources(this.rbDigitalFilterOff, "rbDigitalFilterOff");
            this.rbDigitalFilterOff.Name = "rbDigitalFilterOff";
            this.toolTip.SetToolTip(this.rbDigitalFilterOff, resources.GetString("rbDigitalFilterOff.ToolTip"));
            this.rbDigitalFilterOff.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
            // 
            // chkAcquireData
            // 
            resources.ApplyResources(this.chkAcquireData, "chkAcquireData");
            this.chkAcquireData.Name = "chkAcquireData";
            this.toolTip.SetToolTip(this.chkAcquireData, resources.GetString("chkAcquireData.ToolTip"));
            this.chkAcquireData.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
            // 
            // ECDControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(grpDetector);
            this.Controls.Add(grpGasFlow);
            this.Controls.Add(this.grpSignal);
            this.Name = "ECDControl";
            grpDetector.ResumeLayout(false);
            grpDetector.PerformLayout();
            grpGasFlow.ResumeLayout(false);
            grpGasFlow.PerformLayout();
            this.grpSignal.ResumeLayout(false);
            this.pnlDigitalFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
