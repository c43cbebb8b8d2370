using System.ComponentModel;
using System.Windows.Forms;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    public partial class LeakCheckDlg
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(LeakCheckDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.cboInlet = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPressureSetpoint = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.lblLeakCheckPressureUnits = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblAllowedPressureDropUnits = new System.Windows.Forms.Label();
            this.txtAllowedPressureDrop = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDuration = new Brimerel.GCMS.Controls.DoubleTextBox();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblElapsedTime = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblRemainingTime = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblPressureActual = new System.Windows.Forms.Label();
            this.lblPressureUnits = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lblStatusMessage = new System.Windows.Forms.Label();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cboInlet
            // 
            this.cboInlet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInlet.FormattingEnabled = true;
            this.cboInlet.Items.AddRange(new object[]
                                             {
                                                 resources.GetString("cboInlet.Items"),
                                                 resources.GetString("cboInlet.Items1")
                                             });
            resources.ApplyResources(this.cboInlet, "cboInlet");
            this.cboInlet.Name = "cboInlet";
            this.cboInlet.SelectedIndexChanged += new System.EventHandler(this.cboInlet_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtPressureSetpoint
            // 
            this.txtPressureSetpoint.Format = "F1";
            resources.ApplyResources(this.txtPressureSetpoint, "txtPressureSetpoint");
            this.txtPressureSetpoint.Name = "txtPressureSetpoint";
            this.txtPressureSetpoint.Validated += new System.EventHandler(this.txtPressureSetpoint_Validated);
            this.txtPressureSetpoint.Validating += new System.ComponentModel.CancelEventHandler(this.txtPressureSetpoint_Validating);
            // 
            // lblLeakCheckPressureUnits
            // 
            resources.ApplyResources(this.lblLeakCheckPressureUnits, "lblLeakCheckPressureUnits");
            this.lblLeakCheckPressureUnits.Name = "lblLeakCheckPressureUnits";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblAllowedPressureDropUnits
            // 
            resources.ApplyResources(this.lblAllowedPressureDropUnits, "lblAllowedPressureDropUnits");
            this.lblAllowedPressureDropUnits.Name = "lblAllowedPressureDropUnits";
            // 
            // txtAllowedPressureDrop
            // 
            this.txtAllowedPressureDrop.Format = "F1";
            resources.ApplyResources(this.txtAllowedPressureDrop, "txtAllowedPressureDrop");
            this.txtAllowedPressureDrop.Name = "txtAllowedPressureDrop";
            this.txtAllowedPressureDrop.Validated += new System.EventHandler(this.txtBox_Validated);
            this.txtAllowedPressureDrop.Validating += new System.ComponentModel.CancelEventHandler(this.txtAllowedPressureDrop_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtDuration
            // 
            this.txtDuration.Format = "F1";
            resources.ApplyResources(this.txtDuration, "txtDuration");
            this.txtDuration.Name = "txtDuration";
            this.txtDuration.Validated += new System.EventHandler(this.txtBox_Validated);
            this.txtDuration.Validating += new System.ComponentModel.CancelEventHandler(this.txtDuration_Validating);
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblElapsedTime
            // 
            this.lblElapsedTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblElapsedTime, "lblElapsedTime");
            this.lblElapsedTime.Name = "lblElapsedTime";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // lblRemainingTime
            // 
            this.lblRemainingTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblRemainingTime, "lblRemainingTime");
            this.lblRemainingTime.Name = "lblRemainingTime";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // lblPressureActual
            // 
            this.lblPressureActual.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblPressureActual, "lblPressureActual");
            this.lblPressureActual.Name = "lblPressureActual";
            // 
            // lblPressureUnits
            // 
            resources.ApplyResources(this.lblPressureUnits, "lblPressureUnits");
            this.lblPressureUnits.Name = "lblPressureUnits";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // lblStatusMessage
            // 
            resources.ApplyResources(this.lblStatusMessage, "lblStatusMessage");
            this.lblStatusMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatusMessage.Name = "lblStatusMessage";
            // 
            // btnStartStop
            // 
            resources.ApplyResources(this.btnStartStop, "btnStart");
            this.btnStartStop.Name = "btnStart";
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.CausesValidation = false;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // LeakCheckDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnStartStop);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.txtDuration);
            this.Controls.Add(this.txtAllowedPressureDrop);
            this.Controls.Add(this.txtPressureSetpoint);
            this.Controls.Add(this.lblPressureUnits);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cboInlet);
            this.Controls.Add(this.lblAllowedPressureDropUnits);
            this.Controls.Add(this.lblStatusMessage);
            this.Controls.Add(this.lblPressureActual);
            this.Controls.Add(this.lblRemainingTime);
            this.Controls.Add(this.lblElapsedTime);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblLeakCheckPressureUnits);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LeakCheckDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cboInlet;
        private Label label2;
        private Brimerel.GCMS.Controls.DoubleTextBox txtPressureSetpoint;
        private Label lblLeakCheckPressureUnits;
        private Label label3;
        private Label lblAllowedPressureDropUnits;
        private Brimerel.GCMS.Controls.DoubleTextBox txtAllowedPressureDrop;
        private Label label4;
        private Label label5;
        private Brimerel.GCMS.Controls.DoubleTextBox txtDuration;
        private PictureBox pictureBox;
        private Label label6;
        private Label lblElapsedTime;
        private Label label8;
        private Label label9;
        private Label lblRemainingTime;
        private Label label11;
        private Label label12;
        private Label lblPressureActual;
        private Label lblPressureUnits;
        private Label label15;
        private Label lblStatusMessage;
        private Button btnStartStop;
        private Button btnClose;
        private Timer timer;
        private ErrorProvider errorProvider;
    }
}
