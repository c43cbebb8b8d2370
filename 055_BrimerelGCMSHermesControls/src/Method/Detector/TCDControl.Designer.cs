namespace Brimerel.GCMS.Hermes.Controls.Method.Detector
{
    using System;

    partial class TCDControl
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

        #region Windows Forms デザイナで生成されたコード

        /// <summary> 
        /// デザイナのサポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox grpDetector;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TCDControl));
            this.txtTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtFilamentTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.chkTemperatureEnable = new System.Windows.Forms.CheckBox();
            this.chkUseDefaultFilamentTemperature = new System.Windows.Forms.CheckBox();
            this.chkFilamentPowerOn = new System.Windows.Forms.CheckBox();
            this.cboCarrierSource = new System.Windows.Forms.ComboBox();
            this.chkReferenceGasEnable = new System.Windows.Forms.CheckBox();
            this.txtReferenceGasFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblCarrierGas = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.grpSignal = new System.Windows.Forms.GroupBox();
            this.pnlDigitalFilter = new System.Windows.Forms.Panel();
            this.rbDigitalFilterOn = new System.Windows.Forms.RadioButton();
            this.rbDigitalFilterOff = new System.Windows.Forms.RadioButton();
            this.chkAcquireData = new System.Windows.Forms.CheckBox();
            this.chkSignalNegativePolarity = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            grpDetector = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox grpGasFlow = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            grpDetector.SuspendLayout();
            grpGasFlow.SuspendLayout();
            this.grpSignal.SuspendLayout();
            this.pnlDigitalFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpDetector
            // 
            grpDetector.Controls.Add(this.txtTemperature);
            grpDetector.Controls.Add(this.txtFilamentTemperature);
            grpDetector.Controls.Add(this.chkTemperatureEnable);
            grpDetector.Controls.Add(label3);
            grpDetector.Controls.Add(this.chkUseDefaultFilamentTemperature);
            grpDetector.Controls.Add(this.chkFilamentPowerOn);
            grpDetector.Controls.Add(label4);
            grpDetector.Controls.Add(label1);
            resources.ApplyResources(grpDetector, "grpDetector");
            grpDetector.Name = "grpDetector";
            grpDetector.TabStop = false;
            // 
            // txtTemperature
            // 
            resources.ApplyResources(this.txtTemperature, "txtTemperature");
            this.txtTemperature.Format = "F0";
            this.txtTemperature.Name = "txtTemperature";
            this.toolTip.SetToolTip(this.txtTemperature, resources.GetString("txtTemperature.ToolTip"));
            this.txtTemperature.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.txtTemperature_Validating);
            this.txtTemperature.Validated += new EventHandler(txtTemperature_Validated);
            // 
            // txtFilamentTemperature
            // 
            resources.ApplyResources(this.txtFilamentTemperature, "txtFilamentTemperature");
            this.txtFilamentTemperature.Format = "F0";
            this.txtFilamentTemperature.Name = "txtFilamentTemperature";
            this.toolTip.SetToolTip(this.txtFilamentTemperature, resources.GetString("txtFilamentTemperature.ToolTip"));
            this.txtFilamentTemperature.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtFilamentTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.txtFilamentTemperature_Validating);
            // 
            // chkTemperatureEnable
            // 
            resources.ApplyResources(this.chkTemperatureEnable, "chkTemperatureEnable");
            this.chkTemperatureEnable.Name = "chkTemperatureEnable";
            this.toolTip.SetToolTip(this.chkTemperatureEnable, resources.GetString("chkTemperatureEnable.ToolTip"));
            this.chkTemperatureEnable.CheckedChanged += new System.EventHandler(this.chkTemperatureEnable_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // chkUseDefaultFilamentTemperature
            // 
            resources.ApplyResources(this.chkUseDefaultFilamentTemperature, "chkUseDefaultFilamentTemperature");
            this.chkUseDefaultFilamentTemperature.Name = "chkUseDefaultFilamentTemperature";
            this.toolTip.SetToolTip(this.chkUseDefaultFilamentTemperature, resources.GetString("chkUseDefaultFilamentTemperature.ToolTip"));
            this.chkUseDefaultFilamentTemperature.CheckedChanged += new System.EventHandler(this.chkUseDefaultFilamentTemperature_CheckedChanged);
            // 
            // chkFilamentPowerOn
            // 
            resources.ApplyResources(this.chkFilamentPowerOn, "chkFilamentPowerOn");
            this.chkFilamentPowerOn.Name = "chkFilamentPowerOn";
            this.toolTip.SetToolTip(this.chkFilamentPowerOn, resources.GetString("chkFilamentPowerOn.ToolTip"));
            this.chkFilamentPowerOn.CheckedChanged += new System.EventHandler(this.chkFilamentPowerOn_CheckedChanged);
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
            grpGasFlow.Controls.Add(this.cboCarrierSource);
            grpGasFlow.Controls.Add(this.chkReferenceGasEnable);
            grpGasFlow.Controls.Add(this.txtReferenceGasFlow);
            grpGasFlow.Controls.Add(this.lblCarrierGas);
            grpGasFlow.Controls.Add(this.label6);
            grpGasFlow.Controls.Add(this.label5);
            resources.ApplyResources(grpGasFlow, "grpGasFlow");
            grpGasFlow.Name = "grpGasFlow";
            grpGasFlow.TabStop = false;
            // 
            // cboCarrierSource
            // 
            resources.ApplyResources(this.cboCarrierSource, "cboCarrierSource");
            this.cboCarrierSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierSource.Items.AddRange(new object[] {
            resources.GetString("cboCarrierSource.Items"),
            resources.GetString("cboCarrierSource.Items1"),
            resources.GetString("cboCarrierSource.Items2"),
            resources.GetString("cboCarrierSource.Items3"),
            resources.GetString("cboCarrierSource.Items4"),
            resources.GetString("cboCarrierSource.Items5"),
            resources.GetString("cboCarrierSource.Items6"),
            resources.GetString("cboCarrierSource.Items7"),
            resources.GetString("cboCarrierSource.Items8")});
            this.cboCarrierSource.Name = "cboCarrierSource";
            this.toolTip.SetToolTip(this.cboCarrierSource, resources.GetString("cboCarrierSource.ToolTip"));
            this.cboCarrierSource.SelectedIndexChanged += new System.EventHandler(this.cboCarrierSource_SelectedIndexChanged);
            // 
            // chkReferenceGasEnable
            // 
            resources.ApplyResources(this.chkReferenceGasEnable, "chkReferenceGasEnable");
            this.chkReferenceGasEnable.Name = "chkReferenceGasEnable";
            this.toolTip.SetToolTip(this.chkReferenceGasEnable, resources.GetString("chkReferenceGasEnable.ToolTip"));
            this.chkReferenceGasEnable.CheckedChanged += new System.EventHandler(this.chkReferenceGasEnable_CheckedChanged);
            // 
            // txtReferenceGasFlow
            // 
            resources.ApplyResources(this.txtReferenceGasFlow, "txtReferenceGasFlow");
            this.txtReferenceGasFlow.Format = "F1";
            this.txtReferenceGasFlow.Name = "txtReferenceGasFlow";
            this.toolTip.SetToolTip(this.txtReferenceGasFlow, resources.GetString("txtReferenceGasFlow.ToolTip"));
            this.txtReferenceGasFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtReferenceGasFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtReferenceGasFlow_Validating);
            // 
            // lblCarrierGas
            // 
            resources.ApplyResources(this.lblCarrierGas, "lblCarrierGas");
            this.lblCarrierGas.BackColor = System.Drawing.Color.Transparent;
            this.lblCarrierGas.Name = "lblCarrierGas";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // grpSignal
            // 
            this.grpSignal.Controls.Add(this.pnlDigitalFilter);
            this.grpSignal.Controls.Add(this.chkAcquireData);
            this.grpSignal.Controls.Add(this.chkSignalNegativePolarity);
            resources.ApplyResources(this.grpSignal, "grpSignal");
            this.grpSignal.Name = "grpSignal";
            this.grpSignal.TabStop = false;
            // 
            // pnlDigitalFilter
            // 
            this.pnlDigitalFilter.Controls.Add(this.rbDigitalFilterOn);
            this.pnlDigitalFilter.Controls.Add(this.rbDigitalFilterOff);
            this.pnlDigitalFilter.Controls.Add(label2);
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
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // chkAcquireData
            // 
            resources.ApplyResources(this.chkAcquireData, "chkAcquireData");
            this.chkAcquireData.Name = "chkAcquireData";
            this.toolTip.SetToolTip(this.chkAcquireData, resources.GetString("chkAcquireData.ToolTip"));
            this.chkAcquireData.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
            // 
            // chkSignalNegativePolarity
            // 
            resources.ApplyResources(this.chkSignalNegativePolarity, "chkSignalNegativePolarity");
            this.chkSignalNegativePolarity.Name = "chkSignalNegativePolarity";
            this.toolTip.SetToolTip(this.chkSignalNegativePolarity, resources.GetString("chkSignalNegativePolarity.ToolTip"));
            this.chkSignalNegativePolarity.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
            // 
            // TCDControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(grpDetector);
            this.Controls.Add(grpGasFlow);
            this.Controls.Add(this.grpSignal);
            this.Name = "TCDControl";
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

        private Brimerel.GCMS.Controls.DoubleTextBox txtReferenceGasFlow;
        private System.Windows.Forms.CheckBox chkReferenceGasEnable;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkSignalNegativePolarity;
        private System.Windows.Forms.CheckBox chkFilamentPowerOn;
        private System.Windows.Forms.Label label5;
        private Brimerel.GCMS.Controls.DoubleTextBox txtFilamentTemperature;
        private System.Windows.Forms.ComboBox cboCarrierSource;
        private System.Windows.Forms.ToolTip toolTip;
        private Brimerel.GCMS.Controls.DoubleTextBox txtTemperature;
        private System.Windows.Forms.CheckBox chkTemperatureEnable;
        private System.Windows.Forms.CheckBox chkAcquireData;
        private System.Windows.Forms.RadioButton rbDigitalFilterOn;
        private System.Windows.Forms.RadioButton rbDigitalFilterOff;
        private System.Windows.Forms.Label lblCarrierGas;
        private System.Windows.Forms.CheckBox chkUseDefaultFilamentTemperature;
        private System.Windows.Forms.GroupBox grpSignal;
        private System.Windows.Forms.Panel pnlDigitalFilter;
    }
}
