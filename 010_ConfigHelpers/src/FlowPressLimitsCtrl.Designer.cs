namespace ConfigHelpers
{
    partial class FlowPressLimitsCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlowPressLimitsCtrl));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblPressureUnit = new System.Windows.Forms.Label();
            this.cboPressureUnit = new System.Windows.Forms.ComboBox();
            this.lblPressureMax = new System.Windows.Forms.Label();
            this.lblPressureMin = new System.Windows.Forms.Label();
            this.mtbPressureMaximum = new System.Windows.Forms.MaskedTextBox();
            this.mtbPressureMinimum = new System.Windows.Forms.MaskedTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblPressureRange = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblFlowUnit = new System.Windows.Forms.Label();
            this.cboFlowUnit = new System.Windows.Forms.ComboBox();
            this.lblFlowMax = new System.Windows.Forms.Label();
            this.lblFlowMin = new System.Windows.Forms.Label();
            this.mtbFlowMaximum = new System.Windows.Forms.MaskedTextBox();
            this.mtbFlowMinimum = new System.Windows.Forms.MaskedTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblFlowRange = new System.Windows.Forms.Label();
            this.checkBoxDoubleFlow = new System.Windows.Forms.CheckBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblPressureUnit);
            this.groupBox2.Controls.Add(this.cboPressureUnit);
            this.groupBox2.Controls.Add(this.lblPressureMax);
            this.groupBox2.Controls.Add(this.lblPressureMin);
            this.groupBox2.Controls.Add(this.mtbPressureMaximum);
            this.groupBox2.Controls.Add(this.mtbPressureMinimum);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.lblPressureRange);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblPressureUnit
            // 
            resources.ApplyResources(this.lblPressureUnit, "lblPressureUnit");
            this.lblPressureUnit.Name = "lblPressureUnit";
            // 
            // cboPressureUnit
            // 
            this.cboPressureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPressureUnit.FormattingEnabled = true;
            resources.ApplyResources(this.cboPressureUnit, "cboPressureUnit");
            this.cboPressureUnit.Name = "cboPressureUnit";
            this.cboPressureUnit.SelectedIndexChanged += new System.EventHandler(this.cboPressureUnit_SelectedIndexChanged);
            // 
            // lblPressureMax
            // 
            resources.ApplyResources(this.lblPressureMax, "lblPressureMax");
            this.lblPressureMax.Name = "lblPressureMax";
            // 
            // lblPressureMin
            // 
            resources.ApplyResources(this.lblPressureMin, "lblPressureMin");
            this.lblPressureMin.Name = "lblPressureMin";
            // 
            // mtbPressureMaximum
            // 
            this.mtbPressureMaximum.HidePromptOnLeave = true;
            resources.ApplyResources(this.mtbPressureMaximum, "mtbPressureMaximum");
            this.mtbPressureMaximum.Name = "mtbPressureMaximum";
            this.mtbPressureMaximum.Validating += new System.ComponentModel.CancelEventHandler(this.mtbPressureMaximum_Validating);
            this.mtbPressureMaximum.Validated += new System.EventHandler(this.mtbPressureMaximum_Validated);
            // 
            // mtbPressureMinimum
            // 
            this.mtbPressureMinimum.HidePromptOnLeave = true;
            resources.ApplyResources(this.mtbPressureMinimum, "mtbPressureMinimum");
            this.mtbPressureMinimum.Name = "mtbPressureMinimum";
            this.mtbPressureMinimum.Validating += new System.ComponentModel.CancelEventHandler(this.mtbPressureMinimum_Validating);
            this.mtbPressureMinimum.Validated += new System.EventHandler(this.mtbPressureMinimum_Validated);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblPressureRange
            // 
            resources.ApplyResources(this.lblPressureRange, "lblPressureRange");
            this.lblPressureRange.Name = "lblPressureRange";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxDoubleFlow);
            this.groupBox1.Controls.Add(this.lblFlowUnit);
            this.groupBox1.Controls.Add(this.cboFlowUnit);
            this.groupBox1.Controls.Add(this.lblFlowMax);
            this.groupBox1.Controls.Add(this.lblFlowMin);
            this.groupBox1.Controls.Add(this.mtbFlowMaximum);
            this.groupBox1.Controls.Add(this.mtbFlowMinimum);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblFlowRange);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblFlowUnit
            // 
            resources.ApplyResources(this.lblFlowUnit, "lblFlowUnit");
            this.lblFlowUnit.Name = "lblFlowUnit";
            // 
            // cboFlowUnit
            // 
            this.cboFlowUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFlowUnit.FormattingEnabled = true;
            resources.ApplyResources(this.cboFlowUnit, "cboFlowUnit");
            this.cboFlowUnit.Name = "cboFlowUnit";
            this.cboFlowUnit.SelectedIndexChanged += new System.EventHandler(this.cboFlowUnit_SelectedIndexChanged);
            // 
            // lblFlowMax
            // 
            resources.ApplyResources(this.lblFlowMax, "lblFlowMax");
            this.lblFlowMax.Name = "lblFlowMax";
            // 
            // lblFlowMin
            // 
            resources.ApplyResources(this.lblFlowMin, "lblFlowMin");
            this.lblFlowMin.Name = "lblFlowMin";
            // 
            // mtbFlowMaximum
            // 
            this.mtbFlowMaximum.HidePromptOnLeave = true;
            resources.ApplyResources(this.mtbFlowMaximum, "mtbFlowMaximum");
            this.mtbFlowMaximum.Name = "mtbFlowMaximum";
            this.mtbFlowMaximum.Validating += new System.ComponentModel.CancelEventHandler(this.mtbFlowMaximum_Validating);
            this.mtbFlowMaximum.Validated += new System.EventHandler(this.mtbFlowMaximum_Validated);
            // 
            // mtbFlowMinimum
            // 
            this.mtbFlowMinimum.HidePromptOnLeave = true;
            resources.ApplyResources(this.mtbFlowMinimum, "mtbFlowMinimum");
            this.mtbFlowMinimum.Name = "mtbFlowMinimum";
            this.mtbFlowMinimum.Validating += new System.ComponentModel.CancelEventHandler(this.mtbFlowMinimum_Validating);
            this.mtbFlowMinimum.Validated += new System.EventHandler(this.mtbFlowMinimum_Validated);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblFlowRange
            // 
            resources.ApplyResources(this.lblFlowRange, "lblFlowRange");
            this.lblFlowRange.Name = "lblFlowRange";
            // 
            // checkBoxDoubleFlow
            // 
            resources.ApplyResources(this.checkBoxDoubleFlow, "checkBoxDoubleFlow");
            this.checkBoxDoubleFlow.Name = "checkBoxDoubleFlow";
            this.checkBoxDoubleFlow.UseVisualStyleBackColor = true;
            this.checkBoxDoubleFlow.CheckStateChanged += new System.EventHandler(this.checkBoxDoubleFlow_CheckStateChanged);
            // 
            // FlowPressLimitsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "FlowPressLimitsCtrl";
            this.Load += new System.EventHandler(this.PumpConfigLimitsCtrl_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblPressureUnit;
        private System.Windows.Forms.ComboBox cboPressureUnit;
        private System.Windows.Forms.Label lblPressureMax;
        private System.Windows.Forms.Label lblPressureMin;
        private System.Windows.Forms.MaskedTextBox mtbPressureMaximum;
        private System.Windows.Forms.MaskedTextBox mtbPressureMinimum;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblPressureRange;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblFlowMax;
        private System.Windows.Forms.Label lblFlowMin;
        private System.Windows.Forms.MaskedTextBox mtbFlowMaximum;
        private System.Windows.Forms.MaskedTextBox mtbFlowMinimum;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblFlowRange;
        private System.Windows.Forms.Label lblFlowUnit;
        private System.Windows.Forms.ComboBox cboFlowUnit;
        private System.Windows.Forms.CheckBox checkBoxDoubleFlow;
    }
}
