/*
 * Edits the flame ionisation detector entry of a HermesMethod chosen by InletDetectorLocation.
 * ShowMethod copies the FIDMethod values into check boxes, radio buttons and number boxes, and
 * CommitMethod copies them back only after the base Commit succeeds. Each enable box turns its
 * number box on or off. The flame box drives the air and hydrogen boxes, and clearing the
 * temperature box also clears the flame box. Validating handlers keep focus in a number box whose
 * value is outside the DeviceInfo.FID limits, and every edit sets IsModified.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Brimerel.GCMS.Data.PhysicalQuantity;
using GCMS = Brimerel.GCMS;
using GC = Brimerel.GCMS.GC;
using Detector = Brimerel.GCMS.Hermes.Controls.Method.Detector;

using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Method.Detector
{
    /// <summary>
    /// Подготовка параметров для детектора с ПИД.
    /// </summary>
    public class FIDControl : MethodEditorControl, IDetectorEditor
    {
        private System.ComponentModel.IContainer components;
        private CheckBox chkFlameOn;
        private GCMS.Controls.DoubleTextBox txtTemperature;
        private GCMS.Controls.DoubleTextBox txtIgnitionThreshold;
        private CheckBox chkTemperatureEnable;
        private GCMS.Controls.DoubleTextBox txtMakeupGasFlow;
        private GCMS.Controls.DoubleTextBox txtHydrogenFlow;
        private GCMS.Controls.DoubleTextBox txtAirFlow;
        private CheckBox chkMakeupGasEnable;
        private CheckBox chkHydrogenEnable;
        private CheckBox chkAirEnable;
        private GroupBox grpSignal;
        private ToolTip toolTip;
        private Panel pnlDigitalFilter;
        private RadioButton rbDigitalFilterOn;
        private RadioButton rbDigitalFilterOff;
        private CheckBox chkAcquireData;

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the location is
        /// stored.
        /// </summary>
        public FIDControl(GC.Location location)
            : this()
        {
            InletDetectorLocation = location;
        }

        public FIDControl()
        {
            InitializeComponent();
        }

        private bool FlameOn
        {
            get { return chkFlameOn.Checked; }
            set { chkFlameOn.Checked = value; }
        }

        private bool TemperatureEnable
        {
            get { return chkTemperatureEnable.Checked; }
            set { chkTemperatureEnable.Checked = value; }
        }

        /// <summary>
        /// The text box holds degrees Celsius. The setter first passes the value through
        /// MinMaxValue with the device's temperature limits.
        /// </summary>
        private Temperature Temperature
        {
            get { return Temperature.FromCelsius(txtTemperature.Value); }
            set { txtTemperature.Value = MinMaxValue(value, DeviceInfo.FID.Temperature_Min, DeviceInfo.FID.Temperature_Max).Celsius; }
        }

        /// <summary>
        /// The text box holds picoamps. The setter passes the value through MinMaxValue with the
        /// threshold limits.
        /// </summary>
        private Current IgnitionThreshold
        {
            get { return Current.FromPicoAmps(txtIgnitionThreshold.Value); }
            set { txtIgnitionThreshold.Value = MinMaxValue(value, DeviceInfo.FID.IgnitionThreshold_Min, DeviceInfo.FID.IgnitionThreshold_Max).PicoAmps; }
        }

        private bool AirEnable
        {
            get { return chkAirEnable.Checked; }
            set { chkAirEnable.Checked = value; }
        }

        /// <summary>
        /// The text box holds the flow as a MilPerMinute number. The same pattern is used for the
        /// hydrogen and makeup flows.
        /// </summary>
        private VolumeFlow AirFlow
        {
            get { return VolumeFlow.FromMilPerMinute(txtAirFlow.Value); }
            set { txtAirFlow.Value = MinMaxValue(value, DeviceInfo.FID.AirFlow_Min, DeviceInfo.FID.AirFlow_Max).MilPerMinute; }
        }

        private bool HydrogenEnable
        {
            get { return chkHydrogenEnable.Checked; }
            set { chkHydrogenEnable.Checked = value; }
        }

        private VolumeFlow HydrogenFlow
        {
            get { return VolumeFlow.FromMilPerMinute(txtHydrogenFlow.Value); }
            set { txtHydrogenFlow.Value = MinMaxValue(value, DeviceInfo.FID.HydrogenFlow_Min, DeviceInfo.FID.HydrogenFlow_Max).MilPerMinute; }
        }

        private bool MakeupGasEnable
        {
            get { return chkMakeupGasEnable.Checked; }
            set { chkMakeupGasEnable.Checked = value; }
        }

        private VolumeFlow MakeupGasFlow
        {
            get { return VolumeFlow.FromMilPerMinute(txtMakeupGasFlow.Value); }
            set { txtMakeupGasFlow.Value = MinMaxValue(value, DeviceInfo.FID.MakeupGasFlow_Min, DeviceInfo.FID.MakeupGasFlow_Max).MilPerMinute; }
        }

        private bool AcquireData
        {
            get { return chkAcquireData.Checked; }
            set { chkAcquireData.Checked = value; }
        }

        /// <summary>
        /// Both radio buttons are written so that the pair shows exactly one choice. The getter
        /// reads only the On button.
        /// </summary>
        private bool UseDigitalFilter
        {
            get { return rbDigitalFilterOn.Checked; }
            set
            {
                rbDigitalFilterOn.Checked = value;
                rbDigitalFilterOff.Checked = !value;
            }
        }

        /// <summary>
        /// A single handler for text changes in the number boxes and for the filter and
        /// acquire-data buttons.
        /// </summary>
        private void ctrl_IsModified(object sender, EventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Air and hydrogen follow the flame state both ways, but makeup gas is only switched on,
        /// never off. Each change raises that box's own handler, which enables or disables its flow
        /// box. For example, clearing the flame box clears air and hydrogen and greys their flows,
        /// while makeup gas stays as it was.
        /// </summary>
        private void chkFlameOn_CheckedChanged(object sender, EventArgs e)
        {
            bool flameOn = chkFlameOn.Checked;
            chkAirEnable.Checked = flameOn;
            chkHydrogenEnable.Checked = flameOn;
            if (flameOn)
            {
                chkMakeupGasEnable.Checked = true;
            }
            chkFlameOn.Focus();
            IsModified = true;
        }

        private void chkTemperatureEnable_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxEnable(chkTemperatureEnable.Checked, new TextBox[] { txtTemperature });
            // Clearing the temperature box also clears the flame box, whose handler then clears
            // air and hydrogen.
            if (!chkTemperatureEnable.Checked)
            {
                chkFlameOn.Checked = false;
            }
            IsModified = true;
        }

        private void txtTemperature_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The temperature and threshold limits are converted to Celsius and picoamps to match
            // the raw text box number. The flow handlers pass the VolumeFlow limits as they are.
            if (!ValidateValue(txtTemperature.Value, DeviceInfo.FID.Temperature_Min.Celsius, DeviceInfo.FID.Temperature_Max.Celsius, Resources.Error_Temperature))
            {
                e.Cancel = true;
            }
        }

        private void txtIgnitionThreshold_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtIgnitionThreshold.Value, DeviceInfo.FID.IgnitionThreshold_Min.PicoAmps, DeviceInfo.FID.IgnitionThreshold_Max.PicoAmps, Resources.Error_FIDIgnitionThreshold))
            {
                e.Cancel = true;
            }
        }

        private void chkAirEnable_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxEnable(chkAirEnable.Checked, new TextBox[] { txtAirFlow });
            IsModified = true;
        }

        private void txtAirFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtAirFlow.Value, DeviceInfo.FID.AirFlow_Min, DeviceInfo.FID.AirFlow_Max, Resources.Error_AirFlow))
            {
                e.Cancel = true;
            }
        }

        private void chkHydrogenEnable_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxEnable(chkHydrogenEnable.Checked, new TextBox[] { txtHydrogenFlow });
            IsModified = true;
        }

        private void txtHydrogenFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtHydrogenFlow.Value, DeviceInfo.FID.HydrogenFlow_Min, DeviceInfo.FID.HydrogenFlow_Max, Resources.Error_HydrogenFlow))
            {
                e.Cancel = true;
            }
        }

        private void chkMakeupGasEnable_CheckedChanged(object sender, EventArgs e)
        {
            SetTextBoxEnable(chkMakeupGasEnable.Checked, new TextBox[] { txtMakeupGasFlow });
            IsModified = true;
        }

        private void txtMakeupGasFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtMakeupGasFlow.Value, DeviceInfo.FID.MakeupGasFlow_Min, DeviceInfo.FID.MakeupGasFlow_Max, Resources.Error_MakeupGasFlow))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// When shown, the filter panel sits 24 pixels below the acquire-data box. When hidden, it
        /// moves up into the box's place, and the group ends 8 pixels below the panel. For example,
        /// with the box at Top 20 and a 30-pixel panel, shown gives panel Top 44 and group height
        /// 82, and hidden gives Top 20 and height 58. A hidden box also forces AcquireData on.
        /// </summary>
        bool IDetectorEditor.ShowAcquireData
        {
            set
            {
                chkAcquireData.Visible = value;
                pnlDigitalFilter.Top = value ? chkAcquireData.Top + 24 : chkAcquireData.Top;
                grpSignal.Height = pnlDigitalFilter.Bottom + 8;
                if (!value)
                {
                    AcquireData = true;
                }
            }
        }

        /// <summary>
        /// The order of assignments matters because the check box handlers run as values are set.
        /// Setting FlameOn overwrites the air, hydrogen and makeup boxes, so their stored values
        /// are applied afterwards. A TemperatureEnable that changes to false clears the flame box
        /// again. The finally block makes EndInit run even if a read throws.
        /// </summary>
        public override void ShowMethod(HermesMethod method)
        {
            BeginInit();
            try
            {
                // The location enum value is used directly as the index into the method's detector
                // list.
                FIDMethod detector = method.Detector[(int)InletDetectorLocation] as FIDMethod;
                FlameOn = detector.FlameOn;
                TemperatureEnable = detector.TemperatureEnable;
                Temperature = detector.Temperature;
                IgnitionThreshold = detector.IgnitionThreshold;
                AirEnable = detector.AirEnable;
                AirFlow = detector.AirFlow;
                HydrogenEnable = detector.HydrogenEnable;
                HydrogenFlow = detector.HydrogenFlow;
                MakeupGasEnable = detector.MakeupGasEnable;
                MakeupGasFlow = detector.MakeupGasFlow;
                AcquireData = detector.AcquireData;
                UseDigitalFilter = detector.UseDigitalFilter;
            }
            finally
            {
                EndInit();
            }
        }

        public override bool CommitMethod(HermesMethod method)
        {
            // If the base Commit fails, nothing is written and the method keeps its previous
            // detector values.
            if (!Commit())
            {
                return false;
            }
            FIDMethod detector = method.Detector[(int)InletDetectorLocation] as FIDMethod;
            // Values are written straight to the FIDMethod, so no check box handler runs here and
            // the order of these lines has no effect.
            detector.FlameOn = FlameOn;
            detector.TemperatureEnable = TemperatureEnable;
            detector.Temperature = Temperature;
            detector.IgnitionThreshold = IgnitionThreshold;
            detector.AirEnable = AirEnable;
            detector.AirFlow = AirFlow;
            detector.HydrogenEnable = HydrogenEnable;
            detector.HydrogenFlow = HydrogenFlow;
            detector.MakeupGasEnable = MakeupGasEnable;
            detector.MakeupGasFlow = MakeupGasFlow;
            detector.AcquireData = AcquireData;
            detector.UseDigitalFilter = UseDigitalFilter;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GroupBox grpDetector;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FIDControl));
            this.txtIgnitionThreshold = new GCMS.Controls.DoubleTextBox();
            this.chkFlameOn = new CheckBox();
            this.chkTemperatureEnable = new CheckBox();
            this.txtTemperature = new GCMS.Controls.DoubleTextBox();
            this.chkAirEnable = new CheckBox();
            this.txtAirFlow = new GCMS.Controls.DoubleTextBox();
            this.chkHydrogenEnable = new CheckBox();
            this.txtHydrogenFlow = new GCMS.Controls.DoubleTextBox();
            this.chkMakeupGasEnable = new CheckBox();
            this.txtMakeupGasFlow = new GCMS.Controls.DoubleTextBox();
            this.grpSignal = new GroupBox();
            this.pnlDigitalFilter = new Panel();
            this.rbDigitalFilterOn = new RadioButton();
            this.rbDigitalFilterOff = new RadioButton();
            this.chkAcquireData = new CheckBox();
            this.toolTip = new ToolTip(this.components);
            grpDetector = new GroupBox();
            Label label3 = new Label();
            Label label4 = new Label();
            Label label1 = new Label();
            GroupBox grpGasFlow = new GroupBox();
            Label label2 = new Label();
            Label label5 = new Label();
            Label label6 = new Label();
            Label label7 = new Label();
            grpDetector.SuspendLayout();
            grpGasFlow.SuspendLayout();
            this.grpSignal.SuspendLayout();
            this.pnlDigitalFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpDetector
            // 
            grpDetector.Controls.Add(this.txtIgnitionThreshold);
            grpDetector.Controls.Add(this.chkFlameOn);
            grpDetector.Controls.Add(this.chkTemperatureEnable);
            grpDetector.Controls.Add(this.txtTemperature);
            grpDetector.Controls.Add(label3);
            grpDetector.Controls.Add(label4);
            grpDetector.Controls.Add(label1);
            resources.ApplyResources(grpDetector, "grpDetector");
            grpDetector.Name = "grpDetector";
            grpDetector.TabStop = false;
            // 
            // txtIgnitionThreshold
            // 
            resources.ApplyResources(this.txtIgnitionThreshold, "txtIgnitionThreshold");
            this.txtIgnitionThreshold.Format = "F1";
            this.txtIgnitionThreshold.Name = "txtIgnitionThreshold";
            this.toolTip.SetToolTip(this.txtIgnitionThreshold, resources.GetString("txtIgnitionThreshold.ToolTip"));
            this.txtIgnitionThreshold.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtIgnitionThreshold.Validating += new System.ComponentModel.CancelEventHandler(this.txtIgnitionThreshold_Validating);
            // 
            // chkFlameOn
            // 
            resources.ApplyResources(this.chkFlameOn, "chkFlameOn");
            this.chkFlameOn.Name = "chkFlameOn";
            this.toolTip.SetToolTip(this.chkFlameOn, resources.GetString("chkFlameOn.ToolTip"));
            this.chkFlameOn.CheckedChanged += new EventHandler(this.chkFlameOn_CheckedChanged);
            // 
            // chkTemperatureEnable
            // 
            resources.ApplyResources(this.chkTemperatureEnable, "chkTemperatureEnable");
            this.chkTemperatureEnable.Name = "chkTemperatureEnable";
            this.toolTip.SetToolTip(this.chkTemperatureEnable, resources.GetString("chkTemperatureEnable.ToolTip"));
            this.chkTemperatureEnable.CheckedChanged += new EventHandler(this.chkTemperatureEnable_CheckedChanged);
            // 
            // txtTemperature
            // 
            resources.ApplyResources(this.txtTemperature, "txtTemperature");
            this.txtTemperature.Format = "F0";
            this.txtTemperature.Name = "txtTemperature";
            this.toolTip.SetToolTip(this.txtTemperature, resources.GetString("txtTemperature.ToolTip"));
            this.txtTemperature.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.txtTemperature_Validating);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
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
            // grpGasFlow
            // 
            grpGasFlow.Controls.Add(this.chkAirEnable);
            grpGasFlow.Controls.Add(this.txtAirFlow);
            grpGasFlow.Controls.Add(label2);
            grpGasFlow.Controls.Add(this.chkHydrogenEnable);
            grpGasFlow.Controls.Add(this.txtHydrogenFlow);
            grpGasFlow.Controls.Add(label5);
            grpGasFlow.Controls.Add(this.chkMakeupGasEnable);
            grpGasFlow.Controls.Add(this.txtMakeupGasFlow);
            grpGasFlow.Controls.Add(label6);
            resources.ApplyResources(grpGasFlow, "grpGasFlow");
            grpGasFlow.Name = "grpGasFlow";
            grpGasFlow.TabStop = false;
            // 
            // chkAirEnable
            // 
            resources.ApplyResources(this.chkAirEnable, "chkAirEnable");
            this.chkAirEnable.Name = "chkAirEnable";
            this.toolTip.SetToolTip(this.chkAirEnable, resources.GetString("chkAirEnable.ToolTip"));
            this.chkAirEnable.CheckedChanged += new EventHandler(this.chkAirEnable_CheckedChanged);
            // 
            // txtAirFlow
            // 
            resources.ApplyResources(this.txtAirFlow, "txtAirFlow");
            this.txtAirFlow.Format = "F1";
            this.txtAirFlow.Name = "txtAirFlow";
            this.toolTip.SetToolTip(this.txtAirFlow, resources.GetString("txtAirFlow.ToolTip"));
            this.txtAirFlow.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtAirFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtAirFlow_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Name = "label2";
            // 
            // chkHydrogenEnable
            // 
            resources.ApplyResources(this.chkHydrogenEnable, "chkHydrogenEnable");
            this.chkHydrogenEnable.Name = "chkHydrogenEnable";
            this.toolTip.SetToolTip(this.chkHydrogenEnable, resources.GetString("chkHydrogenEnable.ToolTip"));
            this.chkHydrogenEnable.CheckedChanged += new EventHandler(this.chkHydrogenEnable_CheckedChanged);
            // 
            // txtHydrogenFlow
            // 
            resources.ApplyResources(this.txtHydrogenFlow, "txtHydrogenFlow");
            this.txtHydrogenFlow.Format = "F1";
            this.txtHydrogenFlow.Name = "txtHydrogenFlow";
            this.toolTip.SetToolTip(this.txtHydrogenFlow, resources.GetString("txtHydrogenFlow.ToolTip"));
            this.txtHydrogenFlow.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtHydrogenFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtHydrogenFlow_Validating);
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.BackColor = System.Drawing.Color.Transparent;
            label5.Name = "label5";
            // 
            // chkMakeupGasEnable
            // 
            resources.ApplyResources(this.chkMakeupGasEnable, "chkMakeupGasEnable");
            this.chkMakeupGasEnable.Name = "chkMakeupGasEnable";
            this.toolTip.SetToolTip(this.chkMakeupGasEnable, resources.GetString("chkMakeupGasEnable.ToolTip"));
            this.chkMakeupGasEnable.CheckedChanged += new EventHandler(this.chkMakeupGasEnable_CheckedChanged);
            // 
            // txtMakeupGasFlow
            // 
            resources.ApplyResources(this.txtMakeupGasFlow, "txtMakeupGasFlow");
            this.txtMakeupGasFlow.Format = "F1";
            this.txtMakeupGasFlow.Name = "txtMakeupGasFlow";
            this.toolTip.SetToolTip(this.txtMakeupGasFlow, resources.GetString("txtMakeupGasFlow.ToolTip"));
            this.txtMakeupGasFlow.TextChanged += new EventHandler(this.ctrl_IsModified);
            this.txtMakeupGasFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtMakeupGasFlow_Validating);
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Name = "label6";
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
            this.pnlDigitalFilter.Controls.Add(label7);
            resources.ApplyResources(this.pnlDigitalFilter, "pnlDigitalFilter");
            this.pnlDigitalFilter.Name = "pnlDigitalFilter";
            // 
            // rbDigitalFilterOn
            // 
            resources.ApplyResources(this.rbDigitalFilterOn, "rbDigitalFilterOn");
            this.rbDigitalFilterOn.Name = "rbDigitalFilterOn";
            this.toolTip.SetToolTip(this.rbDigitalFilterOn, resources.GetString("rbDigitalFilterOn.ToolTip"));
            this.rbDigitalFilterOn.CheckedChanged += new EventHandler(this.ctrl_IsModified);
            // 
            // rbDigitalFilterOff
            // 
            resources.ApplyResources(this.rbDigitalFilterOff, "rbDigitalFilterOff");
            this.rbDigitalFilterOff.Name = "rbDigitalFilterOff";
            this.toolTip.SetToolTip(this.rbDigitalFilterOff, resources.GetString("rbDigitalFilterOff.ToolTip"));
            this.rbDigitalFilterOff.CheckedChanged += new EventHandler(this.ctrl_IsModified);
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // chkAcquireData
            // 
            resources.ApplyResources(this.chkAcquireData, "chkAcquireData");
            this.chkAcquireData.Name = "chkAcquireData";
            this.toolTip.SetToolTip(this.chkAcquireData, resources.GetString("chkAcquireData.ToolTip"));
            this.chkAcquireData.CheckedChanged += new EventHandler(this.ctrl_IsModified);
            // 
            // FIDControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(grpDetector);
            this.Controls.Add(grpGasFlow);
            this.Controls.Add(this.grpSignal);
            this.Name = "FIDControl";
            grpDetector.ResumeLayout(false);
            grpDetector.PerformLayout();
            grpGasFlow.ResumeLayout(false);
            grpGasFlow.PerformLayout();
            this.grpSignal.ResumeLayout(false);
            this.pnlDigitalFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
