using Brimerel.GCMS.Controls;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls
{
    partial class VaporVolumeCalcDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaporVolumeCalcDlg));
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.Label label19;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label17;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.GroupBox groupBox2;
            System.Windows.Forms.Label label12;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label10;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.GroupBox groupBox3;
            System.Windows.Forms.Label label16;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label15;
            System.Windows.Forms.Label label11;
            System.Windows.Forms.Label label14;
            System.Windows.Forms.Label label13;
            this.txtInletPressure = new DoubleTextBox();
            this.txtInletTemperature = new DoubleTextBox();
            this.txtInjectionVolume = new DoubleTextBox();
            this.lblInletPressureUnits = new System.Windows.Forms.Label();
            this.trkInletPressure = new System.Windows.Forms.TrackBar();
            this.trkInletTemperature = new System.Windows.Forms.TrackBar();
            this.trkInjectionVolume = new System.Windows.Forms.TrackBar();
            this.txtMolecularWeight = new DoubleTextBox();
            this.txtDensity = new DoubleTextBox();
            this.txtBoilingPoint = new DoubleTextBox();
            this.cboSolventType = new System.Windows.Forms.ComboBox();
            this.lblLinerPartNumber = new System.Windows.Forms.Label();
            this.lblLinerVolume = new System.Windows.Forms.Label();
            this.lblVaporVolume = new System.Windows.Forms.Label();
            this.cboLinerType = new System.Windows.Forms.ComboBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.chkVanDerWaals = new System.Windows.Forms.CheckBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label19 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            label12 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            label16 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkInletPressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkInletTemperature)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkInjectionVolume)).BeginInit();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.txtInletPressure);
            groupBox1.Controls.Add(this.txtInletTemperature);
            groupBox1.Controls.Add(this.txtInjectionVolume);
            groupBox1.Controls.Add(this.lblInletPressureUnits);
            groupBox1.Controls.Add(label19);
            groupBox1.Controls.Add(this.trkInletPressure);
            groupBox1.Controls.Add(this.trkInletTemperature);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label17);
            groupBox1.Controls.Add(this.trkInjectionVolume);
            groupBox1.Controls.Add(label1);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // txtInletPressure
            // 
            resources.ApplyResources(this.txtInletPressure, "txtInletPressure");
            this.txtInletPressure.Format = "F1";
            this.txtInletPressure.Name = "txtInletPressure";
            this.txtInletPressure.ValueChanged += new System.EventHandler(this.txtInletPressure_ValueChanged);
            // 
            // txtInletTemperature
            // 
            resources.ApplyResources(this.txtInletTemperature, "txtInletTemperature");
            this.txtInletTemperature.Format = "F0";
            this.txtInletTemperature.Name = "txtInletTemperature";
            this.txtInletTemperature.ValueChanged += new System.EventHandler(this.txtInletTemperature_ValueChanged);
            // 
            // txtInjectionVolume
            // 
            resources.ApplyResources(this.txtInjectionVolume, "txtInjectionVolume");
            this.txtInjectionVolume.Format = "F1";
            this.txtInjectionVolume.Name = "txtInjectionVolume";
            this.txtInjectionVolume.ValueChanged += new System.EventHandler(this.txtInjectionVolume_ValueChanged);
            // 
            // lblInletPressureUnits
            // 
            resources.ApplyResources(this.lblInletPressureUnits, "lblInletPressureUnits");
            this.lblInletPressureUnits.Name = "lblInletPressureUnits";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // trkInletPressure
            // 
            resources.ApplyResources(this.trkInletPressure, "trkInletPressure");
            this.trkInletPressure.LargeChange = 100;
            this.trkInletPressure.Maximum = 10000;
            this.trkInletPressure.Name = "trkInletPressure";
            this.trkInletPressure.TickFrequency = 1000;
            this.trkInletPressure.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trkInletPressure.Value = 1013;
            this.trkInletPressure.ValueChanged += new System.EventHandler(this.trkInletPressure_ValueChanged);
            // 
            // trkInletTemperature
            // 
            resources.ApplyResources(this.trkInletTemperature, "trkInletTemperature");
            this.trkInletTemperature.LargeChange = 10;
            this.trkInletTemperature.Maximum = 450;
            this.trkInletTemperature.Minimum = 100;
            this.trkInletTemperature.Name = "trkInletTemperature";
            this.trkInletTemperature.TickFrequency = 50;
            this.trkInletTemperature.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trkInletTemperature.Value = 200;
            this.trkInletTemperature.ValueChanged += new System.EventHandler(this.trkInletTemperature_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // trkInjectionVolume
            // 
            resources.ApplyResources(this.trkInjectionVolume, "trkInjectionVolume");
            this.trkInjectionVolume.LargeChange = 10;
            this.trkInjectionVolume.Maximum = 100;
            this.trkInjectionVolume.Name = "trkInjectionVolume";
            this.trkInjectionVolume.TickFrequency = 10;
            this.trkInjectionVolume.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trkInjectionVolume.Value = 10;
            this.trkInjectionVolume.ValueChanged += new System.EventHandler(this.trkInjectionVolume_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.txtMolecularWeight);
            groupBox2.Controls.Add(this.txtDensity);
            groupBox2.Controls.Add(this.txtBoilingPoint);
            groupBox2.Controls.Add(label12);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(this.cboSolventType);
            groupBox2.Controls.Add(label6);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // txtMolecularWeight
            // 
            resources.ApplyResources(this.txtMolecularWeight, "txtMolecularWeight");
            this.txtMolecularWeight.Format = "F2";
            this.txtMolecularWeight.Name = "txtMolecularWeight";
            this.txtMolecularWeight.ValueChanged += new System.EventHandler(this.txtSolventParam_ValueChanged);
            this.txtMolecularWeight.Validating += new System.ComponentModel.CancelEventHandler(this.txtMolecularWeight_Validating);
            // 
            // txtDensity
            // 
            resources.ApplyResources(this.txtDensity, "txtDensity");
            this.txtDensity.Format = "F4";
            this.txtDensity.Name = "txtDensity";
            this.txtDensity.ValueChanged += new System.EventHandler(this.txtSolventParam_ValueChanged);
            this.txtDensity.Validating += new System.ComponentModel.CancelEventHandler(this.txtDensity_Validating);
            // 
            // txtBoilingPoint
            // 
            resources.ApplyResources(this.txtBoilingPoint, "txtBoilingPoint");
            this.txtBoilingPoint.Format = "F1";
            this.txtBoilingPoint.Name = "txtBoilingPoint";
            this.txtBoilingPoint.ValueChanged += new System.EventHandler(this.txtSolventParam_ValueChanged);
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.BackColor = System.Drawing.Color.Transparent;
            label12.Name = "label12";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Name = "label4";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.BackColor = System.Drawing.Color.Transparent;
            label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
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
            // cboSolventType
            // 
            resources.ApplyResources(this.cboSolventType, "cboSolventType");
            this.cboSolventType.DropDownHeight = 300;
            this.cboSolventType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSolventType.Name = "cboSolventType";
            this.cboSolventType.SelectedIndexChanged += new System.EventHandler(this.cboSolventType_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(label16);
            groupBox3.Controls.Add(label3);
            groupBox3.Controls.Add(this.lblLinerPartNumber);
            groupBox3.Controls.Add(this.lblLinerVolume);
            groupBox3.Controls.Add(label15);
            groupBox3.Controls.Add(label11);
            groupBox3.Controls.Add(this.lblVaporVolume);
            groupBox3.Controls.Add(label14);
            groupBox3.Controls.Add(this.cboLinerType);
            groupBox3.Controls.Add(label13);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.BackColor = System.Drawing.Color.Transparent;
            label16.Name = "label16";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Name = "label3";
            // 
            // lblLinerPartNumber
            // 
            resources.ApplyResources(this.lblLinerPartNumber, "lblLinerPartNumber");
            this.lblLinerPartNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLinerPartNumber.Name = "lblLinerPartNumber";
            // 
            // lblLinerVolume
            // 
            resources.ApplyResources(this.lblLinerVolume, "lblLinerVolume");
            this.lblLinerVolume.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLinerVolume.Name = "lblLinerVolume";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // lblVaporVolume
            // 
            resources.ApplyResources(this.lblVaporVolume, "lblVaporVolume");
            this.lblVaporVolume.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblVaporVolume.Name = "lblVaporVolume";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // cboLinerType
            // 
            resources.ApplyResources(this.cboLinerType, "cboLinerType");
            this.cboLinerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLinerType.Name = "cboLinerType";
            this.cboLinerType.SelectedIndexChanged += new System.EventHandler(this.cboLinerType_SelectedIndexChanged);
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.CausesValidation = false;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.CausesValidation = false;
            this.btnReset.Name = "btnReset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // chkVanDerWaals
            // 
            resources.ApplyResources(this.chkVanDerWaals, "chkVanDerWaals");
            this.chkVanDerWaals.Name = "chkVanDerWaals";
            this.chkVanDerWaals.UseVisualStyleBackColor = true;
            this.chkVanDerWaals.CheckedChanged += new System.EventHandler(this.chkVanDerWaals_CheckedChanged);
            // 
            // VaporVolumeCalcDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.chkVanDerWaals);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(groupBox3);
            this.Controls.Add(groupBox2);
            this.Controls.Add(groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VaporVolumeCalcDlg";
            this.ShowInTaskbar = false;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkInletPressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkInletTemperature)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkInjectionVolume)).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DoubleTextBox txtInletPressure;
        private DoubleTextBox txtInletTemperature;
        private DoubleTextBox txtInjectionVolume;
        private System.Windows.Forms.Label lblInletPressureUnits;
        private System.Windows.Forms.TrackBar trkInletPressure;
        private System.Windows.Forms.TrackBar trkInletTemperature;
        private System.Windows.Forms.TrackBar trkInjectionVolume;
        private DoubleTextBox txtMolecularWeight;
        private DoubleTextBox txtDensity;
        private DoubleTextBox txtBoilingPoint;
        private System.Windows.Forms.ComboBox cboSolventType;
        private System.Windows.Forms.Label lblLinerPartNumber;
        private System.Windows.Forms.Label lblLinerVolume;
        private System.Windows.Forms.Label lblVaporVolume;
        private System.Windows.Forms.ComboBox cboLinerType;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.CheckBox chkVanDerWaals;
    }
}
