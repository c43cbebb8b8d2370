namespace Brimerel.GCMS.Hermes.Controls.Status
{
    partial class MainStatusControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainStatusControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblWaitStatus = new System.Windows.Forms.Label();
            this.lblMainStatus = new System.Windows.Forms.Label();
            this.lblWaitLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblRemainingTime = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblElapsedTime = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnDiagnostics = new System.Windows.Forms.Button();
            this.btnLeakCheck = new System.Windows.Forms.Button();
            this.btnMaintenance = new System.Windows.Forms.Button();
            this.btnColumnSetup = new System.Windows.Forms.Button();
            this.btnZeroTCDFront = new System.Windows.Forms.Button();
            this.btnZeroTCDBack = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnZeroTCDAuxRight = new System.Windows.Forms.Button();
            this.btnZeroTCDAuxLeft = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblWaitStatus);
            this.groupBox1.Controls.Add(this.lblMainStatus);
            this.groupBox1.Controls.Add(this.lblWaitLabel);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblWaitStatus
            // 
            resources.ApplyResources(this.lblWaitStatus, "lblWaitStatus");
            this.lblWaitStatus.AutoEllipsis = true;
            this.lblWaitStatus.Name = "lblWaitStatus";
            // 
            // lblMainStatus
            // 
            resources.ApplyResources(this.lblMainStatus, "lblMainStatus");
            this.lblMainStatus.AutoEllipsis = true;
            this.lblMainStatus.Name = "lblMainStatus";
            // 
            // lblWaitLabel
            // 
            resources.ApplyResources(this.lblWaitLabel, "lblWaitLabel");
            this.lblWaitLabel.Name = "lblWaitLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.lblRemainingTime);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.lblElapsedTime);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Name = "label6";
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
            // lblRemainingTime
            // 
            resources.ApplyResources(this.lblRemainingTime, "lblRemainingTime");
            this.lblRemainingTime.Name = "lblRemainingTime";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblElapsedTime
            // 
            resources.ApplyResources(this.lblElapsedTime, "lblElapsedTime");
            this.lblElapsedTime.Name = "lblElapsedTime";
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.toolTip.SetToolTip(this.btnStart, resources.GetString("btnStart.ToolTip"));
            this.btnStart.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.toolTip.SetToolTip(this.btnStop, resources.GetString("btnStop.ToolTip"));
            this.btnStop.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnDiagnostics
            // 
            resources.ApplyResources(this.btnDiagnostics, "btnDiagnostics");
            this.btnDiagnostics.Name = "btnDiagnostics";
            this.toolTip.SetToolTip(this.btnDiagnostics, resources.GetString("btnDiagnostics.ToolTip"));
            this.btnDiagnostics.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnLeakCheck
            // 
            resources.ApplyResources(this.btnLeakCheck, "btnLeakCheck");
            this.btnLeakCheck.Name = "btnLeakCheck";
            this.toolTip.SetToolTip(this.btnLeakCheck, resources.GetString("btnLeakCheck.ToolTip"));
            this.btnLeakCheck.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnMaintenance
            // 
            resources.ApplyResources(this.btnMaintenance, "btnMaintenance");
            this.btnMaintenance.Name = "btnMaintenance";
            this.toolTip.SetToolTip(this.btnMaintenance, resources.GetString("btnMaintenance.ToolTip"));
            this.btnMaintenance.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnColumnSetup
            // 
            resources.ApplyResources(this.btnColumnSetup, "btnColumnSetup");
            this.btnColumnSetup.Name = "btnColumnSetup";
            this.toolTip.SetToolTip(this.btnColumnSetup, resources.GetString("btnColumnSetup.ToolTip"));
            this.btnColumnSetup.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnZeroTCDFront
            // 
            resources.ApplyResources(this.btnZeroTCDFront, "btnZeroTCDFront");
            this.btnZeroTCDFront.Name = "btnZeroTCDFront";
            this.toolTip.SetToolTip(this.btnZeroTCDFront, resources.GetString("btnZeroTCDFront.ToolTip"));
            this.btnZeroTCDFront.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnZeroTCDBack
            // 
            resources.ApplyResources(this.btnZeroTCDBack, "btnZeroTCDBack");
            this.btnZeroTCDBack.Name = "btnZeroTCDBack";
            this.toolTip.SetToolTip(this.btnZeroTCDBack, resources.GetString("btnZeroTCDBack.ToolTip"));
            this.btnZeroTCDBack.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnZeroTCDAuxRight
            // 
            resources.ApplyResources(this.btnZeroTCDAuxRight, "btnZeroTCDAuxRight");
            this.btnZeroTCDAuxRight.Name = "btnZeroTCDAuxRight";
            this.toolTip.SetToolTip(this.btnZeroTCDAuxRight, resources.GetString("btnZeroTCDAuxRight.ToolTip"));
            this.btnZeroTCDAuxRight.Click += new System.EventHandler(this.Button_Click);
            // 
            // btnZeroTCDAuxLeft
            // 
            resources.ApplyResources(this.btnZeroTCDAuxLeft, "btnZeroTCDAuxLeft");
            this.btnZeroTCDAuxLeft.Name = "btnZeroTCDAuxLeft";
            this.toolTip.SetToolTip(this.btnZeroTCDAuxLeft, resources.GetString("btnZeroTCDAuxLeft.ToolTip"));
            this.btnZeroTCDAuxLeft.Click += new System.EventHandler(this.Button_Click);
            // 
            // MainStatusControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnZeroTCDAuxLeft);
            this.Controls.Add(this.btnZeroTCDBack);
            this.Controls.Add(this.btnZeroTCDAuxRight);
            this.Controls.Add(this.btnZeroTCDFront);
            this.Controls.Add(this.btnColumnSetup);
            this.Controls.Add(this.btnMaintenance);
            this.Controls.Add(this.btnLeakCheck);
            this.Controls.Add(this.btnDiagnostics);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "MainStatusControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblWaitStatus;
        private System.Windows.Forms.Label lblMainStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblRemainingTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblElapsedTime;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnDiagnostics;
        private System.Windows.Forms.Button btnLeakCheck;
        private System.Windows.Forms.Button btnMaintenance;
        private System.Windows.Forms.Button btnColumnSetup;
        private System.Windows.Forms.Button btnZeroTCDFront;
        private System.Windows.Forms.Button btnZeroTCDBack;
        private System.Windows.Forms.Label lblWaitLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnZeroTCDAuxRight;
        private System.Windows.Forms.Button btnZeroTCDAuxLeft;
    }
}
