/*
 * Edits one inlet's backflush settings inside a method editor: an enable check box, a start time,
 * and a duration that either follows the GC run time or uses a custom value. The two DoubleTextBox
 * fields hold times in minutes, and the private properties convert them to and from TimeSpan.
 * ShowMethod loads the inlet's backflush fields into those properties between BeginInit and
 * EndInit. CommitMethod writes them back only after Commit succeeds. The check box and
 * radio-button handlers keep the controls' enabled state consistent through
 * SetDurationTextBoxEnable and set IsModified.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using Brimerel.GCMS.Controls;
using Brimerel.GCMS.Hermes;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Method.Inlet
{
    public class BackflushControl : MethodEditorControl
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label1;
        private Brimerel.GCMS.Controls.DoubleTextBox txtStartTime;
        private Brimerel.GCMS.Controls.DoubleTextBox txtDuration;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rbDurationGCRunTime;
        private System.Windows.Forms.RadioButton rbDurationCustom;

        /// <summary>
        /// Defaults are backflush on, a start at 1.5 minutes, and a duration that follows the GC
        /// run time, with 1.5 minutes ready in the custom field. InitializeComponent must run first
        /// because every property here reads or writes its controls.
        /// </summary>
        public BackflushControl()
        {
            InitializeComponent();

            Enable = true;
            StartTime = TimeSpan.FromMinutes(1.5);

            UseCustomDuration = false;
            CustomDuration = TimeSpan.FromMinutes(1.5);
        }

        #region Properties

        private bool Enable
        {
            get { return chkEnable.Checked; }
            set { chkEnable.Checked = value; }
        }

        /// <summary>
        /// The text box holds minutes, so 1.5 there reads back as a 90-second TimeSpan and displays
        /// as 1.50 through the F2 format.
        /// </summary>
        private TimeSpan StartTime
        {
            get
            {
                return TimeSpan.FromMinutes(txtStartTime.Value);
            }
            set
            {
                txtStartTime.Value = MinMaxValue(value, TimeSpan.Zero, Hermes.DeviceInfo.Oven.AcquisitionTime_Max).TotalMinutes;
            }
        }

        private bool UseCustomDuration
        {
            get { return rbDurationCustom.Checked; }
            // Setting false checks the run-time button rather than unchecking the custom one, so
            // one button of the pair in panel1 stays checked.
            set
            {
                if (value)
                    rbDurationCustom.Checked = true;
                else
                    rbDurationGCRunTime.Checked = true;
            }
        }

        private TimeSpan CustomDuration
        {
            get
            {
                return TimeSpan.FromMinutes(txtDuration.Value);
            }
            set
            {
                txtDuration.Value = MinMaxValue(value, TimeSpan.Zero, Brimerel.GCMS.Hermes.DeviceInfo.Oven.AcquisitionTime_Max).TotalMinutes;
            }
        }

        #endregion


        #region Event Handlers
        
        private void ctrl_IsModified(object sender, EventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// The start time and the duration choice follow the check box directly, but the duration
        /// box also depends on the radio choice, so it is updated through SetDurationTextBoxEnable.
        /// </summary>
        private void chkEnable_CheckedChanged(object sender, EventArgs e)
        {
            bool enable = chkEnable.Checked;
            txtStartTime.Enabled = enable;
            rbDurationGCRunTime.Enabled = enable;
            rbDurationCustom.Enabled = enable;

            SetDurationTextBoxEnable();

            IsModified = true;
        }

        /// <summary>
        /// Cancelling keeps focus in the box until ValidateValue accepts a value between zero and
        /// the oven's AcquisitionTime_Max.
        /// </summary>
        private void txtStartTime_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(txtStartTime.Value, TimeSpan.Zero, DeviceInfo.Oven.AcquisitionTime_Max, Resources.Error_BackflushStartTime))
                e.Cancel = true;
        }

        private void cboDurationType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetDurationTextBoxEnable();

            if (txtDuration.Enabled)
            {
                txtDuration.SelectAll();
                txtDuration.Select();
            }

            IsModified = true;
        }

        private void txtDuration_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(txtDuration.Value, TimeSpan.Zero, DeviceInfo.Oven.AcquisitionTime_Max, Resources.Error_BackflushDuration))
                e.Cancel = true;
        }

        #endregion

        /// <summary>
        /// Both buttons sit in panel1, so a switch raises both CheckedChanged handlers. This one
        /// sets IsModified in either direction, so the custom handler does not need to.
        /// </summary>
        private void rbDurationGCRunTime_CheckedChanged(object sender, EventArgs e)
        {
            SetDurationTextBoxEnable();
            IsModified = true;
        }

        private void rbDurationCustom_CheckedChanged(object sender, EventArgs e)
        {
            SetDurationTextBoxEnable();
        }

        /// <summary>
        /// For example, with backflush enabled and the GC run time selected, the duration box is
        /// disabled.
        /// </summary>
        private void SetDurationTextBoxEnable()
        {
            this.txtDuration.Enabled = this.chkEnable.Checked && this.UseCustomDuration;
        }
        
        #region MethodEditorControl

        /// <summary>
        /// EndInit is in a finally block, so it still runs if indexing Inlet by
        /// InletDetectorLocation throws.
        /// </summary>
        public override void ShowMethod(HermesMethod method)
        {
            BeginInit();
            try
            {
                InletMethod inlet = method.Inlet[(int)InletDetectorLocation];

                // Enable is assigned before UseCustomDuration, but both of their handlers
                // recompute the duration box state, so the final state is correct either way.
                this.Enable = inlet.BackflushEnable;
                this.StartTime = inlet.BackflushStartTime;
                this.UseCustomDuration = inlet.BackflushUseCustomDuration;
                this.CustomDuration = inlet.BackflushCustomDuration;
            }
            finally
            {
                EndInit();
            }
        }

        public override bool CommitMethod(HermesMethod method)
        {
            // When Commit returns false, the method is left untouched and no partial edit is
            // written.
            if (!Commit())
                return false;

            InletMethod inlet = method.Inlet[(int)InletDetectorLocation];
            inlet.BackflushEnable = this.Enable;
            inlet.BackflushStartTime = this.StartTime;
            inlet.BackflushUseCustomDuration = this.UseCustomDuration;
            inlet.BackflushCustomDuration = this.CustomDuration;

            return true;
        }

        #endregion
        
        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the tooltip is created with components, so this disposes the tooltip before
            // base disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackflushControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtStartTime = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbDurationCustom = new System.Windows.Forms.RadioButton();
            this.rbDurationGCRunTime = new System.Windows.Forms.RadioButton();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDuration = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.txtStartTime);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.chkEnable);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtDuration);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtStartTime
            // 
            resources.ApplyResources(this.txtStartTime, "txtStartTime");
            this.txtStartTime.Format = "F2";
            this.txtStartTime.Name = "txtStartTime";
            this.toolTip.SetToolTip(this.txtStartTime, resources.GetString("txtStartTime.ToolTip"));
            this.txtStartTime.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtStartTime.Validating += new System.ComponentModel.CancelEventHandler(this.txtStartTime_Validating);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.rbDurationCustom);
            this.panel1.Controls.Add(this.rbDurationGCRunTime);
            this.panel1.Name = "panel1";
            // 
            // rbDurationCustom
            // 
            resources.ApplyResources(this.rbDurationCustom, "rbDurationCustom");
            this.rbDurationCustom.Name = "rbDurationCustom";
            this.rbDurationCustom.TabStop = true;
            this.toolTip.SetToolTip(this.rbDurationCustom, resources.GetString("rbDurationCustom.ToolTip"));
            this.rbDurationCustom.CheckedChanged += new System.EventHandler(this.rbDurationCustom_CheckedChanged);
            // 
            // rbDurationGCRunTime
            // 
            resources.ApplyResources(this.rbDurationGCRunTime, "rbDurationGCRunTime");
            this.rbDurationGCRunTime.Name = "rbDurationGCRunTime";
            this.rbDurationGCRunTime.TabStop = true;
            this.toolTip.SetToolTip(this.rbDurationGCRunTime, resources.GetString("rbDurationGCRunTime.ToolTip"));
            this.rbDurationGCRunTime.CheckedChanged += new System.EventHandler(this.rbDurationGCRunTime_CheckedChanged);
            // 
            // chkEnable
            // 
            resources.ApplyResources(this.chkEnable, "chkEnable");
            this.chkEnable.Name = "chkEnable";
            this.toolTip.SetToolTip(this.chkEnable, resources.GetString("chkEnable.ToolTip"));
            this.chkEnable.CheckedChanged += new System.EventHandler(this.chkEnable_CheckedChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtDuration
            // 
            resources.ApplyResources(this.txtDuration, "txtDuration");
            this.txtDuration.Format = "F2";
            this.txtDuration.Name = "txtDuration";
            this.toolTip.SetToolTip(this.txtDuration, resources.GetString("txtDuration.ToolTip"));
            this.txtDuration.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtDuration.Validating += new System.ComponentModel.CancelEventHandler(this.txtDuration_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // BackflushControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBox1);
            this.Name = "BackflushControl";
            resources.ApplyResources(this, "$this");
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
