/*
 * A WinForms editor for the FPD detector settings of a HermesMethod, for the detector at
 * InletDetectorLocation. ShowMethod copies each FPDMethod field into checkboxes and
 * DoubleTextBoxes, and CommitMethod copies them back once Commit succeeds. Typed private
 * properties turn text-box doubles into Temperature, Current, Voltage and VolumeFlow values, and
 * the setters pass values through MinMaxValue with the FPD limits. CheckedChanged handlers link
 * controls: enable boxes grey out their fields, and flame on drives the air and hydrogen
 * checkboxes. Validating handlers hold focus on out-of-range input, and edits set IsModified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brimerel.GCMS.Controls;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;
using Brimerel.GCMS.Hermes.DeviceInfo;

namespace Brimerel.GCMS.Hermes.Controls.Method.Detector
{
    /// <summary>
    /// Works as a method editor and as an IDetectorEditor, whose host can hide the acquire-data
    /// option through ShowAcquireData.
    /// </summary>
    public class FPDControl : MethodEditorControl, IDetectorEditor
    {
        /// <summary>
        /// The ToolTip is created with this container, so Dispose releases it through components.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkFlameOn;
        private System.Windows.Forms.CheckBox chkBaseTemperatureEnable;
        private DoubleTextBox txtBaseTemperature;
        private System.Windows.Forms.CheckBox chkCellTemperatureEnable;
        private DoubleTextBox txtCellTemperature;
        private System.Windows.Forms.CheckBox chkAirEnable;
        private DoubleTextBox txtAirFlow;
        private System.Windows.Forms.CheckBox chkHydrogenEnable;
        private DoubleTextBox txtHydrogenFlow;
        /// <summary>
        /// ShowAcquireData resizes this group so that it ends 8 pixels below the digital-filter
        /// panel.
        /// </summary>
        private System.Windows.Forms.GroupBox grpSignal;
        private System.Windows.Forms.Panel pnlDigitalFilter;
        private System.Windows.Forms.RadioButton rbDigitalFilterOn;
        private System.Windows.Forms.RadioButton rbDigitalFilterOff;
        /// <summary>
        /// Forced to checked when ShowAcquireData hides it, so CommitMethod then always writes
        /// AcquireData as true.
        /// </summary>
        private System.Windows.Forms.CheckBox chkAcquireData;
        private DoubleTextBox txtPhotomultiplierVoltage;
        private CheckBox chkUseDefaultPhotomultiplierVoltage;
        private ToolTip toolTip;
        private DoubleTextBox txtIgnitionThreshold;
        private Label label8;

        /// <summary>
        /// Initializes the FPDControl class.
        /// </summary>
        /// <param name="location">the detector location</param>
        public FPDControl(Brimerel.GCMS.GC.Location location)
            : this()
        {
            // Set after this() has run InitializeComponent. ShowMethod and CommitMethod use it as
            // the index into method.Detector, so the parameterless constructor leaves it at its
            // default value.
            InletDetectorLocation = location;
        }

        /// <summary>
        /// Initializes the FPDControl class.
        /// </summary>
        public FPDControl()
            : base()
        {
            // Builds the controls and wires every CheckedChanged, TextChanged and Validating
            // handler, so it must run before any property below is used.
            InitializeComponent();
        }

        private bool FlameOn
        {
            get { return chkFlameOn.Checked; }
            set { chkFlameOn.Checked = value; }
        }

        private bool BaseTemperatureEnable
        {
            get { return chkBaseTemperatureEnable.Checked; }
            set { chkBaseTemperatureEnable.Checked = value; }
        }

        private Temperature BaseTemperature
        {
            // The text box holds degrees Celsius, and the getter wraps that number without
            // checking it. Only the Validating handler enforces the range.
            get { return Temperature.FromCelsius(txtBaseTemperature.Value); }
            set { txtBaseTemperature.Value = MinMaxValue(value, FPD.BaseTemperature_Min, FPD.BaseTemperature_Max).Celsius; }
        }

        private bool CellTemperatureEnable
        {
            get { return chkCellTemperatureEnable.Checked; }
            set { chkCellTemperatureEnable.Checked = value; }
        }

        private Temperature CellTemperature
        {
            get { return Temperature.FromCelsius(txtCellTemperature.Value); }
            set { txtCellTemperature.Value = MinMaxValue(value, FPD.CellTemperature_Min, FPD.CellTemperature_Max).Celsius; }
        }

        private Current IgnitionThreshold
        {
            get 
            { 
                // The box shows nanoamps with one decimal, format F1.
                return Current.FromNanoAmps(txtIgnitionThreshold.Value);                
            }
            set 
            {
                txtIgnitionThreshold.Value = MinMaxValue(value, FPD.IgnitionThreshold_Min, FPD.IgnitionThreshold_Max).NanoAmps;
            }
        }

        private bool UseDefaultPhotomultiplierVoltage
        {
            get { return chkUseDefaultPhotomultiplierVoltage.Checked; }
            set { chkUseDefaultPhotomultiplierVoltage.Checked = value; }
        }

        private Voltage PhotomultiplierVoltage
        {
            get { return Voltage.FromVolts(txtPhotomultiplierVoltage.Value); }
            // The min and max constants use the PhotomultiplerVoltage spelling, while the default
            // constant does not.
            set { txtPhotomultiplierVoltage.Value = MinMaxValue(value, FPD.PhotomultiplerVoltage_Min, FPD.PhotomultiplerVoltage_Max).Volts; }
        }

        private bool AirEnable
        {
            get { return chkAirEnable.Checked; }
            set { chkAirEnable.Checked = value; }
        }

        private VolumeFlow AirFlow
        {
            get { return VolumeFlow.FromMilPerMinute(txtAirFlow.Value); }
            set { txtAirFlow.Value = MinMaxValue(value, FPD.AirFlow_Min, FPD.AirFlow_Max).MilPerMinute; }
        }

        private bool HydrogenEnable
        {
            get { return chkHydrogenEnable.Checked; }
            set { chkHydrogenEnable.Checked = value; }
        }

        private VolumeFlow HydrogenFlow
        {
            get { return VolumeFlow.FromMilPerMinute(txtHydrogenFlow.Value); }
            set { txtHydrogenFlow.Value = MinMaxValue(value, FPD.HydrogenFlow_Min, FPD.HydrogenFlow_Max).MilPerMinute; }
        }

        private bool AcquireData
        {
            get { return chkAcquireData.Checked; }
            set { chkAcquireData.Checked = value; }
        }

        /// <summary>
        /// The getter reads only the On button. The setter writes both buttons, so false checks Off
        /// rather than leaving neither button selected.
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

        private void ctrl_IsModified(object sender, System.EventArgs e)
        {
            // Shared handler for the text boxes' TextChanged and for the radio buttons' and
            // acquire-data checkbox's CheckedChanged.
            IsModified = true;
        }

        /// <summary>
        /// Copies the flame state to both gas checkboxes. When their state changes, their own
        /// handlers enable or grey out the flow boxes.
        /// </summary>
        private void chkFlameOn_CheckedChanged(object sender, System.EventArgs e)
        {
            bool enable = chkFlameOn.Checked;
            chkAirEnable.Checked = enable;
            chkHydrogenEnable.Checked = enable;
            chkFlameOn.Focus();
            IsModified = true;
        }

        private void chkBaseTemperatureEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            SetTextBoxEnable(chkBaseTemperatureEnable.Checked, txtBaseTemperature);
            // Cascade: unchecking base temperature unchecks flame on. Flame off then unchecks air
            // and hydrogen, and their handlers grey out both flow boxes.
            if (!chkBaseTemperatureEnable.Checked)
                chkFlameOn.Checked = false;
            IsModified = true;
        }

        /// <summary>
        /// Setting e.Cancel keeps focus in the box until ValidateValue accepts the value within the
        /// BaseTemperature limits.
        /// </summary>
        private void txtBaseTemperature_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtBaseTemperature.Value, FPD.BaseTemperature_Min, FPD.BaseTemperature_Max, Resources.Error_Temperature))
                e.Cancel = true;
        }

        private void chkCellTemperatureEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            SetTextBoxEnable(chkCellTemperatureEnable.Checked, txtCellTemperature);
            IsModified = true;
        }

        private void txtCellTemperature_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtCellTemperature.Value, FPD.CellTemperature_Min, FPD.CellTemperature_Max, Resources.Error_Temperature))
                e.Cancel = true;
        }

        private void txtIgnitionThreshold_Validating(object sender, CancelEventArgs e)
        {
            // The limits are turned into nanoamps first, so they match the raw number in the text
            // box. The temperature and flow checks pass the quantity limits unchanged.
            if (!ValidateValue(txtIgnitionThreshold.Value, 
                FPD.IgnitionThreshold_Min.NanoAmps, 
                FPD.IgnitionThreshold_Max.NanoAmps, 
                Resources.Error_FPDIgnitionThreshold))
                e.Cancel = true;
        }

        private void chkUseDefaultPhotomultiplierVoltage_CheckedChanged(object sender, System.EventArgs e)
        {
            SetPhotomultiplierVoltageControl();
            IsModified = true;
        }

        private void txtPhotomultiplerVoltage_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtPhotomultiplierVoltage.Value, FPD.PhotomultiplerVoltage_Min.Volts, FPD.PhotomultiplerVoltage_Max.Volts, Resources.Error_PhotomultiplierVoltage))
                e.Cancel = true;
        }

        private void chkAirEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            SetTextBoxEnable(chkAirEnable.Checked, txtAirFlow);
            IsModified = true;
        }

        private void txtAirFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtAirFlow.Value, FPD.AirFlow_Min, FPD.AirFlow_Max, Resources.Error_AirFlow))
                e.Cancel = true;
        }

        private void chkHydrogenEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            SetTextBoxEnable(chkHydrogenEnable.Checked, txtHydrogenFlow);
            IsModified = true;
        }

        private void txtHydrogenFlow_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!ValidateValue(txtHydrogenFlow.Value, FPD.HydrogenFlow_Min, FPD.HydrogenFlow_Max, Resources.Error_HydrogenFlow))
                e.Cancel = true;
        }


        /// <summary>
        /// When the default is chosen, the box is disabled and shows
        /// PhotomultiplierVoltage_Default. When the default is cleared, the box becomes editable
        /// but keeps that value until the user changes it.
        /// </summary>
        private void SetPhotomultiplierVoltageControl()
        {
            bool useDefault = UseDefaultPhotomultiplierVoltage;
            txtPhotomultiplierVoltage.Enabled = !useDefault;
            if (useDefault)
                PhotomultiplierVoltage = FPD.PhotomultiplierVoltage_Default;
        }

        #region IDetectorEditor Members

        /// <summary>
        /// Layout example: if chkAcquireData.Top is 20, the panel sits at 44 when the checkbox is
        /// shown and at 20 when it is hidden. The group box is then sized to the panel's bottom
        /// plus 8.
        /// </summary>
        bool IDetectorEditor.ShowAcquireData
        {
            set
            {
                this.chkAcquireData.Visible = value;
                this.pnlDigitalFilter.Top = value ? this.chkAcquireData.Top + 24 : this.chkAcquireData.Top;
                this.grpSignal.Height = pnlDigitalFilter.Bottom + 8;

                if (!value)
                    this.AcquireData = true;
            }
        }

        #endregion

        #region MethodEditorControl overrides

        /// <summary>
        /// Field order matters. BaseTemperatureEnable comes before FlameOn so that its unchecked
        /// cascade cannot clear the stored flame state. AirEnable and HydrogenEnable come after
        /// FlameOn so that their stored values overwrite what the flame handler copied into them.
        /// </summary>
        public override void ShowMethod(HermesMethod method)
        {
            BeginInit();
            try
            {
                // Reads the detector entry at this control's location as an FPDMethod.
                FPDMethod fpdMethod = method.Detector[(int)InletDetectorLocation] as FPDMethod;
                BaseTemperatureEnable = fpdMethod.TemperatureEnable;
                FlameOn = fpdMethod.FlameOn;
                BaseTemperature = fpdMethod.Temperature;
                CellTemperatureEnable = fpdMethod.CellTemperatureEnable;
                CellTemperature = fpdMethod.CellTemperature;
                IgnitionThreshold = fpdMethod.IgnitionThreshold;
                PhotomultiplierVoltage = fpdMethod.PhotoMultiplierVoltage;
                AirEnable = fpdMethod.AirEnable;
                AirFlow = fpdMethod.AirFlow;
                HydrogenEnable = fpdMethod.HydrogenEnable;
                HydrogenFlow = fpdMethod.HydrogenFlow;
                AcquireData = fpdMethod.AcquireData;
                UseDigitalFilter = fpdMethod.UseDigitalFilter;
                // The default checkbox is not stored in the method. It is worked out by comparing
                // the stored voltage in volts with PhotomultiplierVoltage_Default through
                // AreEqual.
                UseDefaultPhotomultiplierVoltage = AreEqual(fpdMethod.PhotoMultiplierVoltage.Volts, FPD.PhotomultiplierVoltage_Default.Volts);
                // Called directly because the checkbox handler runs only when Checked actually
                // changes. Without this call, the box's enabled state could stay stale from the
                // last method shown.
                SetPhotomultiplierVoltageControl();
            }
            finally
            {
                // Runs in finally, so EndInit is reached even if a field assignment throws.
                EndInit();
            }
        }

        /// <summary>
        /// Returns false and leaves the method unchanged when Commit fails. Otherwise it writes
        /// every field back. Only the voltage value is saved, and the default checkbox is worked
        /// out again on the next ShowMethod.
        /// </summary>
        public override bool CommitMethod(HermesMethod method)
        {
            if (!Commit())
                return false;
            FPDMethod fpdMethod = method.Detector[(int)InletDetectorLocation] as FPDMethod;
            fpdMethod.FlameOn = FlameOn;
            fpdMethod.TemperatureEnable = BaseTemperatureEnable;
            fpdMethod.Temperature = BaseTemperature;
            fpdMethod.CellTemperatureEnable = CellTemperatureEnable;
            fpdMethod.CellTemperature = CellTemperature;
            fpdMethod.IgnitionThreshold = IgnitionThreshold;
            fpdMethod.PhotoMultiplierVoltage = PhotomultiplierVoltage;
            fpdMethod.AirEnable = AirEnable;
            fpdMethod.AirFlow = AirFlow;
            fpdMethod.HydrogenEnable = HydrogenEnable;
            fpdMethod.HydrogenFlow = HydrogenFlow;
            fpdMethod.AcquireData = AcquireData;
            fpdMethod.UseDigitalFilter = UseDigitalFilter;
            return true;
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes components only on explicit disposal. That container owns the ToolTip.
            if ( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox grpDetector;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.GroupBox grpGasFlow;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label7;
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FPDControl));
            this.txtIgnitionThreshold = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkUseDefaultPhotomultiplierVoltage = new System.Windows.Forms.CheckBox();
            this.chkFlameOn = new System.Windows.Forms.CheckBox();
            this.chkCellTemperatureEnable = new System.Windows.Forms.CheckBox();
            this.txtPhotomultiplierVoltage = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtCellTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.chkBaseTemperatureEnable = new System.Windows.Forms.CheckBox();
            this.txtBaseTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.chkAirEnable = new System.Windows.Forms.CheckBox();
            this.txtAirFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.chkHydrogenEnable = new System.Windows.Forms.CheckBox();
            this.txtHydrogenFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.grpSignal = new System.Windows.Forms.GroupBox();
            this.pnlDigitalFilter = new System.Windows.Forms.Panel();
            this.rbDigitalFilterOn = new System.Windows.Forms.RadioButton();
            this.rbDigitalFilterOff = new System.Windows.Forms.RadioButton();
            this.chkAcquireData = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            grpDetector = new System.Windows.Forms.GroupBox();
            label9 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            grpGasFlow = new System.Windows.Forms.GroupBox();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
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
            grpDetector.Controls.Add(this.label8);
            grpDetector.Controls.Add(label9);
            grpDetector.Controls.Add(this.chkUseDefaultPhotomultiplierVoltage);
            grpDetector.Controls.Add(label5);
            grpDetector.Controls.Add(this.chkFlameOn);
            grpDetector.Controls.Add(this.chkCellTemperatureEnable);
            grpDetector.Controls.Add(this.txtPhotomultiplierVoltage);
            grpDetector.Controls.Add(this.txtCellTemperature);
            grpDetector.Controls.Add(this.chkBaseTemperatureEnable);
            grpDetector.Controls.Add(label6);
            grpDetector.Controls.Add(label1);
            grpDetector.Controls.Add(this.txtBaseTemperature);
            grpDetector.Controls.Add(label3);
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
            this.txtIgnitionThreshold.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtIgnitionThreshold.Validating += new System.ComponentModel.CancelEventHandler(this.txtIgnitionThreshold_Validating);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // chkUseDefaultPhotomultiplierVoltage
            // 
            resources.ApplyResources(this.chkUseDefaultPhotomultiplierVoltage, "chkUseDefaultPhotomultiplierVoltage");
            this.chkUseDefaultPhotomultiplierVoltage.Name = "chkUseDefaultPhotomultiplierVoltage";
            this.toolTip.SetToolTip(this.chkUseDefaultPhotomultiplierVoltage, resources.GetString("chkUseDefaultPhotomultiplierVoltage.ToolTip"));
            this.chkUseDefaultPhotomultiplierVoltage.CheckedChanged += new EventHandler(this.chkUseDefaultPhotomultiplierVoltage_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // chkFlameOn
            // 
            resources.ApplyResources(this.chkFlameOn, "chkFlameOn");
            this.chkFlameOn.Name = "chkFlameOn";
            this.toolTip.SetToolTip(this.chkFlameOn, resources.GetString("chkFlameOn.ToolTip"));
            this.chkFlameOn.CheckedChanged += new EventHandler(this.chkFlameOn_CheckedChanged);
            // 
            // chkCellTemperatureEnable
            // 
            resources.ApplyResources(this.chkCellTemperatureEnable, "chkCellTemperatureEnable");
            this.chkCellTemperatureEnable.Name = "chkCellTemperatureEnable";
            this.toolTip.SetToolTip(this.chkCellTemperatureEnable, resources.GetString("chkCellTemperatureEnable.ToolTip"));
            this.chkCellTemperatureEnable.CheckedChanged += new System.EventHandler(this.chkCellTemperatureEnable_CheckedChanged);
            // 
            // txtPhotomultiplierVoltage
            // 
            resources.ApplyResources(this.txtPhotomultiplierVoltage, "txtPhotomultiplierVoltage");
            this.txtPhotomultiplierVoltage.Format = "F0";
            this.txtPhotomultiplierVoltage.Name = "txtPhotomultiplierVoltage";
            this.toolTip.SetToolTip(this.txtPhotomultiplierVoltage, resources.GetString("txtPhotomultiplierVoltage.ToolTip"));
            this.txtPhotomultiplierVoltage.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtPhotomultiplierVoltage.Validating += new System.ComponentModel.CancelEventHandler(this.txtPhotomultiplerVoltage_Validating);
            // 
            // txtCellTemperature
            // 
            resources.ApplyResources(this.txtCellTemperature, "txtCellTemperature");
            this.txtCellTemperature.Format = "F0";
            this.txtCellTemperature.Name = "txtCellTemperature";
            this.toolTip.SetToolTip(this.txtCellTemperature, resources.GetString("txtCellTemperature.ToolTip"));
            this.txtCellTemperature.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtCellTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.txtCellTemperature_Validating);
            // 
            // chkBaseTemperatureEnable
            // 
            resources.ApplyResources(this.chkBaseTemperatureEnable, "chkBaseTemperatureEnable");
            this.chkBaseTemperatureEnable.Name = "chkBaseTemperatureEnable";
            this.toolTip.SetToolTip(this.chkBaseTemperatureEnable, resources.GetString("chkBaseTemperatureEnable.ToolTip"));
            this.chkBaseTemperatureEnable.CheckedChanged += new System.EventHandler(this.chkBaseTemperatureEnable_CheckedChanged);
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // txtBaseTemperature
            // 
            resources.ApplyResources(this.txtBaseTemperature, "txtBaseTemperature");
            this.txtBaseTemperature.Format = "F0";
            this.txtBaseTemperature.Name = "txtBaseTemperature";
            this.toolTip.SetToolTip(this.txtBaseTemperature, resources.GetString("txtBaseTemperature.ToolTip"));
            this.txtBaseTemperature.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtBaseTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.txtBaseTemperature_Validating);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // grpGasFlow
            // 
            grpGasFlow.Controls.Add(this.chkAirEnable);
            grpGasFlow.Controls.Add(this.txtAirFlow);
            grpGasFlow.Controls.Add(label2);
            grpGasFlow.Controls.Add(this.chkHydrogenEnable);
            grpGasFlow.Controls.Add(this.txtHydrogenFlow);
            grpGasFlow.Controls.Add(label4);
            resources.ApplyResources(grpGasFlow, "grpGasFlow");
            grpGasFlow.Name = "grpGasFlow";
            grpGasFlow.TabStop = false;
            // 
            // chkAirEnable
            // 
            resources.ApplyResources(this.chkAirEnable, "chkAirEnable");
            this.chkAirEnable.Name = "chkAirEnable";
            this.toolTip.SetToolTip(this.chkAirEnable, resources.GetString("chkAirEnable.ToolTip"));
            this.chkAirEnable.CheckedChanged += new System.EventHandler(this.chkAirEnable_CheckedChanged);
            // 
            // txtAirFlow
            // 
            resources.ApplyResources(this.txtAirFlow, "txtAirFlow");
            this.txtAirFlow.Format = "F1";
            this.txtAirFlow.Name = "txtAirFlow";
            this.toolTip.SetToolTip(this.txtAirFlow, resources.GetString("txtAirFlow.ToolTip"));
            this.txtAirFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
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
            this.chkHydrogenEnable.CheckedChanged += new System.EventHandler(this.chkHydrogenEnable_CheckedChanged);
            // 
            // txtHydrogenFlow
            // 
            resources.ApplyResources(this.txtHydrogenFlow, "txtHydrogenFlow");
            this.txtHydrogenFlow.Format = "F1";
            this.txtHydrogenFlow.Name = "txtHydrogenFlow";
            this.toolTip.SetToolTip(this.txtHydrogenFlow, resources.GetString("txtHydrogenFlow.ToolTip"));
            this.txtHydrogenFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtHydrogenFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtHydrogenFlow_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Name = "label4";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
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
            // FPDControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpSignal);
            this.Controls.Add(grpGasFlow);
            this.Controls.Add(grpDetector);
            this.Name = "FPDControl";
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
