using Brimerel.GCMS.ExtensionMethods;

namespace Brimerel.GCMS.Hermes.Controls.Method.Inlet
{
    partial class SSLControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SSLControl));
            this.cboInletMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtSplitRatio = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtSplitlessTime = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.chkTemperatureEnable = new System.Windows.Forms.CheckBox();
            this.txtTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkSplitFlowEnable = new System.Windows.Forms.CheckBox();
            this.txtSplitFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtSurgePressure = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtSurgeDuration = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblSurgePressureUnits = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.grpSeptumPurge = new System.Windows.Forms.GroupBox();
            this.txtStopPurgeTime = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtPurgeFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.chkConstantSeptumPurge = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.ctrlCarrier = new Brimerel.GCMS.Hermes.Controls.Method.Inlet.CarrierControl();
            this.ctrlBackflush = new Brimerel.GCMS.Hermes.Controls.Method.Inlet.BackflushControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.chkHeliumConservationEnable = new System.Windows.Forms.CheckBox();
            this.txtHeliumConservationDelay = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtGSVStartTime = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.txtGSVDuration = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.grpHeliumConservation = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.grpGasSamplingValve = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpSeptumPurge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlCarrier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBackflush)).BeginInit();
            this.grpHeliumConservation.SuspendLayout();
            this.grpGasSamplingValve.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cboInletMode
            // 
            this.cboInletMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInletMode.Items.AddRange(new object[] {
            resources.GetString("cboInletMode.Items"),
            resources.GetString("cboInletMode.Items1"),
            resources.GetString("cboInletMode.Items2")});
            resources.ApplyResources(this.cboInletMode, "cboInletMode");
            this.cboInletMode.Name = "cboInletMode";
            this.toolTip.SetToolTip(this.cboInletMode, resources.GetString("cboInletMode.ToolTip"));
            this.cboInletMode.SelectedIndexChanged += new System.EventHandler(this.cboInletMode_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtSplitRatio);
            this.groupBox1.Controls.Add(this.txtSplitlessTime);
            this.groupBox1.Controls.Add(this.chkTemperatureEnable);
            this.groupBox1.Controls.Add(this.txtTemperature);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.chkSplitFlowEnable);
            this.groupBox1.Controls.Add(this.txtSplitFlow);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // txtSplitRatio
            // 
            resources.ApplyResources(this.txtSplitRatio, "txtSplitRatio");
            this.txtSplitRatio.Format = "F1";
            this.txtSplitRatio.Name = "txtSplitRatio";
            this.toolTip.SetToolTip(this.txtSplitRatio, resources.GetString("txtSplitRatio.ToolTip"));
            this.txtSplitRatio.ValueChanged += new System.EventHandler(this.txtSplitRatio_ValueChanged);
            this.txtSplitRatio.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtSplitRatio.Validating += new System.ComponentModel.CancelEventHandler(this.txtSplitRatio_Validating);
            // 
            // txtSplitlessTime
            // 
            resources.ApplyResources(this.txtSplitlessTime, "txtSplitlessTime");
            this.txtSplitlessTime.Format = "F2";
            this.txtSplitlessTime.Name = "txtSplitlessTime";
            this.toolTip.SetToolTip(this.txtSplitlessTime, resources.GetString("txtSplitlessTime.ToolTip"));
            this.txtSplitlessTime.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtSplitlessTime.Validating += new System.ComponentModel.CancelEventHandler(this.txtSplitlessTime_Validating);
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // chkSplitFlowEnable
            // 
            resources.ApplyResources(this.chkSplitFlowEnable, "chkSplitFlowEnable");
            this.chkSplitFlowEnable.Name = "chkSplitFlowEnable";
            this.toolTip.SetToolTip(this.chkSplitFlowEnable, resources.GetString("chkSplitFlowEnable.ToolTip"));
            this.chkSplitFlowEnable.CheckedChanged += new System.EventHandler(this.chkSplitFlowEnable_CheckedChanged);
            // 
            // txtSplitFlow
            // 
            resources.ApplyResources(this.txtSplitFlow, "txtSplitFlow");
            this.txtSplitFlow.Format = "F1";
            this.txtSplitFlow.Name = "txtSplitFlow";
            this.toolTip.SetToolTip(this.txtSplitFlow, resources.GetString("txtSplitFlow.ToolTip"));
            this.txtSplitFlow.ValueChanged += new System.EventHandler(this.txtSplitFlow_ValueChanged);
            this.txtSplitFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtSplitFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtSplitFlow_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtSurgePressure);
            this.groupBox2.Controls.Add(this.txtSurgeDuration);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.lblSurgePressureUnits);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // txtSurgePressure
            // 
            resources.ApplyResources(this.txtSurgePressure, "txtSurgePressure");
            this.txtSurgePressure.Format = "F2";
            this.txtSurgePressure.Name = "txtSurgePressure";
            this.toolTip.SetToolTip(this.txtSurgePressure, resources.GetString("txtSurgePressure.ToolTip"));
            this.txtSurgePressure.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtSurgePressure.Validating += new System.ComponentModel.CancelEventHandler(this.txtSurgePressure_Validating);
            // 
            // txtSurgeDuration
            // 
            resources.ApplyResources(this.txtSurgeDuration, "txtSurgeDuration");
            this.txtSurgeDuration.Format = "F2";
            this.txtSurgeDuration.Name = "txtSurgeDuration";
            this.toolTip.SetToolTip(this.txtSurgeDuration, resources.GetString("txtSurgeDuration.ToolTip"));
            this.txtSurgeDuration.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtSurgeDuration.Validating += new System.ComponentModel.CancelEventHandler(this.txtSurgeDuration_Validating);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblSurgePressureUnits
            // 
            resources.ApplyResources(this.lblSurgePressureUnits, "lblSurgePressureUnits");
            this.lblSurgePressureUnits.Name = "lblSurgePressureUnits";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // grpSeptumPurge
            // 
            this.grpSeptumPurge.Controls.Add(this.txtStopPurgeTime);
            this.grpSeptumPurge.Controls.Add(this.txtPurgeFlow);
            this.grpSeptumPurge.Controls.Add(this.label12);
            this.grpSeptumPurge.Controls.Add(this.label13);
            this.grpSeptumPurge.Controls.Add(this.chkConstantSeptumPurge);
            this.grpSeptumPurge.Controls.Add(this.label15);
            this.grpSeptumPurge.Controls.Add(this.label14);
            resources.ApplyResources(this.grpSeptumPurge, "grpSeptumPurge");
            this.grpSeptumPurge.Name = "grpSeptumPurge";
            this.grpSeptumPurge.TabStop = false;
            // 
            // txtStopPurgeTime
            // 
            resources.ApplyResources(this.txtStopPurgeTime, "txtStopPurgeTime");
            this.txtStopPurgeTime.Format = "F2";
            this.txtStopPurgeTime.Name = "txtStopPurgeTime";
            this.toolTip.SetToolTip(this.txtStopPurgeTime, resources.GetString("txtStopPurgeTime.ToolTip"));
            this.txtStopPurgeTime.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtStopPurgeTime.Validating += new System.ComponentModel.CancelEventHandler(this.txtStopPurgeTime_Validating);
            // 
            // txtPurgeFlow
            // 
            resources.ApplyResources(this.txtPurgeFlow, "txtPurgeFlow");
            this.txtPurgeFlow.Format = "F1";
            this.txtPurgeFlow.Name = "txtPurgeFlow";
            this.toolTip.SetToolTip(this.txtPurgeFlow, resources.GetString("txtPurgeFlow.ToolTip"));
            this.txtPurgeFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtPurgeFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtPurgeFlow_Validating);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Name = "label13";
            // 
            // chkConstantSeptumPurge
            // 
            resources.ApplyResources(this.chkConstantSeptumPurge, "chkConstantSeptumPurge");
            this.chkConstantSeptumPurge.Name = "chkConstantSeptumPurge";
            this.toolTip.SetToolTip(this.chkConstantSeptumPurge, resources.GetString("chkConstantSeptumPurge.ToolTip"));
            this.chkConstantSeptumPurge.CheckedChanged += new System.EventHandler(this.chkConstantSeptumPurge_CheckedChanged);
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
            // ctrlCarrier
            // 
            resources.ApplyResources(this.ctrlCarrier, "ctrlCarrier");
            this.ctrlCarrier.Name = "ctrlCarrier";
            this.ctrlCarrier.CarrierModeChanged += new System.EventHandler(this.ctrlCarrier_CarrierModeChanged);
            this.ctrlCarrier.InitialFlowChanged += new System.EventHandler(this.ctrlCarrier_InitialFlowChanged);
            this.ctrlCarrier.IsModifiedChanged += new System.EventHandler(this.ctrlCarrier_IsModifiedChanged);
            // 
            // ctrlBackflush
            // 
            resources.ApplyResources(this.ctrlBackflush, "ctrlBackflush");
            this.ctrlBackflush.Name = "ctrlBackflush";
            this.ctrlBackflush.IsModifiedChanged += new System.EventHandler(this.ctrlBackflush_IsModifiedChanged);
            // 
            // chkHeliumConservationEnable
            // 
            resources.ApplyResources(this.chkHeliumConservationEnable, "chkHeliumConservationEnable");
            this.chkHeliumConservationEnable.Name = "chkHeliumConservationEnable";
            this.toolTip.SetToolTip(this.chkHeliumConservationEnable, resources.GetString("chkHeliumConservationEnable.ToolTip"));
            this.chkHeliumConservationEnable.CheckedChanged += new System.EventHandler(this.chkHeliumConservationEnable_CheckedChanged);
            // 
            // txtHeliumConservationDelay
            // 
            resources.ApplyResources(this.txtHeliumConservationDelay, "txtHeliumConservationDelay");
            this.txtHeliumConservationDelay.Format = "F2";
            this.txtHeliumConservationDelay.Name = "txtHeliumConservationDelay";
            this.toolTip.SetToolTip(this.txtHeliumConservationDelay, resources.GetString("txtHeliumConservationDelay.ToolTip"));
            this.txtHeliumConservationDelay.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtHeliumConservationDelay.Validating += new System.ComponentModel.CancelEventHandler(this.txtHeliumConservationDelay_Validating);
            // 
            // txtGSVStartTime
            // 
            resources.ApplyResources(this.txtGSVStartTime, "txtGasSamplingStartTime");
            this.txtGSVStartTime.Format = "F2";
            this.txtGSVStartTime.Name = "txtGasSamplingStartTime";
            this.toolTip.SetToolTip(this.txtGSVStartTime, resources.GetString("txtGasSamplingStartTime.ToolTip"));
            this.txtGSVStartTime.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtGSVStartTime.Validating += new System.ComponentModel.CancelEventHandler(this.txtGSVStartTime_Validating);
            // 
            // txtGSVDuration
            // 
            resources.ApplyResources(this.txtGSVDuration, "txtGasSamplingDuration");
            this.txtGSVDuration.Format = "F2";
            this.txtGSVDuration.Name = "txtGasSamplingDuration";
            this.toolTip.SetToolTip(this.txtGSVDuration, resources.GetString("txtGasSamplingDuration.ToolTip"));
            this.txtGSVDuration.TextChanged += new System.EventHandler(this.ctrl_IsModified);
            this.txtGSVDuration.Validating += new System.ComponentModel.CancelEventHandler(this.txtGSVDuration_Validating);
            // 
            // grpHeliumConservation
            // 
            this.grpHeliumConservation.Controls.Add(this.chkHeliumConservationEnable);
            this.grpHeliumConservation.Controls.Add(this.txtHeliumConservationDelay);
            this.grpHeliumConservation.Controls.Add(this.label9);
            this.grpHeliumConservation.Controls.Add(this.label2);
            resources.ApplyResources(this.grpHeliumConservation, "grpHeliumConservation");
            this.grpHeliumConservation.Name = "grpHeliumConservation";
            this.grpHeliumConservation.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // grpGasSamplingValve
            // 
            this.grpGasSamplingValve.Controls.Add(this.label19);
            this.grpGasSamplingValve.Controls.Add(this.txtGSVDuration);
            this.grpGasSamplingValve.Controls.Add(this.label17);
            this.grpGasSamplingValve.Controls.Add(this.label18);
            this.grpGasSamplingValve.Controls.Add(this.txtGSVStartTime);
            this.grpGasSamplingValve.Controls.Add(this.label16);
            resources.ApplyResources(this.grpGasSamplingValve, "grpGasSamplingValve");
            this.grpGasSamplingValve.Name = "grpGasSamplingValve";
            this.grpGasSamplingValve.TabStop = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // SSLControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpGasSamplingValve);
            this.Controls.Add(this.grpHeliumConservation);
            this.Controls.Add(this.cboInletMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.grpSeptumPurge);
            this.Controls.Add(this.ctrlCarrier);
            this.Controls.Add(this.ctrlBackflush);
            this.Name = "SSLControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpSeptumPurge.ResumeLayout(false);
            this.grpSeptumPurge.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlCarrier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlBackflush)).EndInit();
            this.grpHeliumConservation.ResumeLayout(false);
            this.grpHeliumConservation.PerformLayout();
            this.grpGasSamplingValve.ResumeLayout(false);
            this.grpGasSamplingValve.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cboInletMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkSplitFlowEnable;
        private Brimerel.GCMS.Controls.DoubleTextBox txtSplitFlow;
        private System.Windows.Forms.Label label4;
        private Brimerel.GCMS.Controls.DoubleTextBox txtTemperature;
        private Brimerel.GCMS.Controls.DoubleTextBox txtSplitRatio;
        private Brimerel.GCMS.Controls.DoubleTextBox txtSplitlessTime;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private Brimerel.GCMS.Controls.DoubleTextBox txtSurgeDuration;
        private System.Windows.Forms.Label lblSurgePressureUnits;
        private Brimerel.GCMS.Controls.DoubleTextBox txtSurgePressure;
        private System.Windows.Forms.GroupBox grpSeptumPurge;
        private System.Windows.Forms.CheckBox chkConstantSeptumPurge;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label12;
        private Brimerel.GCMS.Controls.DoubleTextBox txtStopPurgeTime;
        private System.Windows.Forms.Label label13;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPurgeFlow;
        private CarrierControl ctrlCarrier;
        private BackflushControl ctrlBackflush;
        private System.Windows.Forms.CheckBox chkTemperatureEnable;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox grpHeliumConservation;
        private System.Windows.Forms.GroupBox grpGasSamplingValve;
        private System.Windows.Forms.CheckBox chkHeliumConservationEnable;
        private Brimerel.GCMS.Controls.DoubleTextBox txtHeliumConservationDelay;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label19;
        private Brimerel.GCMS.Controls.DoubleTextBox txtGSVDuration;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private Brimerel.GCMS.Controls.DoubleTextBox txtGSVStartTime;
        private System.Windows.Forms.Label label16;
    }
}
