namespace Brimerel.TriPlusII.Controls
{
    partial class SPMEMethodConfigurationCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SPMEMethodConfigurationCtrl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxWashStation = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.comboBoxPreWashStationID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBoxInternalStandardStation = new System.Windows.Forms.GroupBox();
            this.comboBoxIntStandardStationID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.labelStation = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxAgitatorID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxSyringID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.labelSyringID = new System.Windows.Forms.Label();
            this.groupBoxInjectors = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxFiberConditioningPort = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeD = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeC = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeB = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeA = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxWashStation.SuspendLayout();
            this.groupBoxInternalStandardStation.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBoxInjectors.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBoxWashStation, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxInternalStandardStation, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.groupBox4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxInjectors, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBoxWashStation
            // 
            this.groupBoxWashStation.Controls.Add(this.label10);
            this.groupBoxWashStation.Controls.Add(this.comboBoxPreWashStationID);
            this.groupBoxWashStation.Controls.Add(this.label11);
            resources.ApplyResources(this.groupBoxWashStation, "groupBoxWashStation");
            this.groupBoxWashStation.Name = "groupBoxWashStation";
            this.groupBoxWashStation.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.UseMnemonic = false;
            // 
            // comboBoxPreWashStationID
            // 
            this.comboBoxPreWashStationID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxPreWashStationID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxPreWashStationID, "comboBoxPreWashStationID");
            this.comboBoxPreWashStationID.Name = "comboBoxPreWashStationID";
            this.comboBoxPreWashStationID.SelectedIndex = -1;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.label11.UseMnemonic = false;
            // 
            // groupBoxInternalStandardStation
            // 
            this.groupBoxInternalStandardStation.Controls.Add(this.comboBoxIntStandardStationID);
            this.groupBoxInternalStandardStation.Controls.Add(this.labelStation);
            resources.ApplyResources(this.groupBoxInternalStandardStation, "groupBoxInternalStandardStation");
            this.groupBoxInternalStandardStation.Name = "groupBoxInternalStandardStation";
            this.groupBoxInternalStandardStation.TabStop = false;
            // 
            // comboBoxIntStandardStationID
            // 
            this.comboBoxIntStandardStationID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxIntStandardStationID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxIntStandardStationID, "comboBoxIntStandardStationID");
            this.comboBoxIntStandardStationID.Name = "comboBoxIntStandardStationID";
            this.comboBoxIntStandardStationID.SelectedIndex = -1;
            // 
            // labelStation
            // 
            resources.ApplyResources(this.labelStation, "labelStation");
            this.labelStation.Name = "labelStation";
            this.labelStation.UseMnemonic = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.comboBoxAgitatorID);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.label9.UseMnemonic = false;
            // 
            // comboBoxAgitatorID
            // 
            this.comboBoxAgitatorID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxAgitatorID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxAgitatorID, "comboBoxAgitatorID");
            this.comboBoxAgitatorID.Name = "comboBoxAgitatorID";
            this.comboBoxAgitatorID.SelectedIndex = -1;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.comboBoxSyringID);
            this.groupBox4.Controls.Add(this.labelSyringID);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxSyringID
            // 
            this.comboBoxSyringID.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxSyringID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxSyringID, "comboBoxSyringID");
            this.comboBoxSyringID.Name = "comboBoxSyringID";
            this.comboBoxSyringID.SelectedIndex = -1;
            // 
            // labelSyringID
            // 
            resources.ApplyResources(this.labelSyringID, "labelSyringID");
            this.labelSyringID.Name = "labelSyringID";
            this.labelSyringID.UseMnemonic = false;
            // 
            // groupBoxInjectors
            // 
            this.groupBoxInjectors.Controls.Add(this.label1);
            this.groupBoxInjectors.Controls.Add(this.comboBoxFiberConditioningPort);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeD);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeC);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeB);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeA);
            this.groupBoxInjectors.Controls.Add(this.label8);
            this.groupBoxInjectors.Controls.Add(this.label6);
            this.groupBoxInjectors.Controls.Add(this.label5);
            this.groupBoxInjectors.Controls.Add(this.label4);
            this.groupBoxInjectors.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBoxInjectors, "groupBoxInjectors");
            this.groupBoxInjectors.Name = "groupBoxInjectors";
            this.groupBoxInjectors.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxFiberConditioningPort
            // 
            this.comboBoxFiberConditioningPort.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxFiberConditioningPort.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxFiberConditioningPort, "comboBoxFiberConditioningPort");
            this.comboBoxFiberConditioningPort.Name = "comboBoxFiberConditioningPort";
            this.comboBoxFiberConditioningPort.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeD
            // 
            this.comboBoxInjectionTypeD.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeD.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeD, "comboBoxInjectionTypeD");
            this.comboBoxInjectionTypeD.Name = "comboBoxInjectionTypeD";
            this.comboBoxInjectionTypeD.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeC
            // 
            this.comboBoxInjectionTypeC.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeC.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeC, "comboBoxInjectionTypeC");
            this.comboBoxInjectionTypeC.Name = "comboBoxInjectionTypeC";
            this.comboBoxInjectionTypeC.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeB
            // 
            this.comboBoxInjectionTypeB.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeB.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeB, "comboBoxInjectionTypeB");
            this.comboBoxInjectionTypeB.Name = "comboBoxInjectionTypeB";
            this.comboBoxInjectionTypeB.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeA
            // 
            this.comboBoxInjectionTypeA.HighLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(249)))));
            this.comboBoxInjectionTypeA.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeA, "comboBoxInjectionTypeA");
            this.comboBoxInjectionTypeA.Name = "comboBoxInjectionTypeA";
            this.comboBoxInjectionTypeA.SelectedIndex = -1;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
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
            // SPMEMethodConfigurationCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "SPMEMethodConfigurationCtrl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBoxWashStation.ResumeLayout(false);
            this.groupBoxWashStation.PerformLayout();
            this.groupBoxInternalStandardStation.ResumeLayout(false);
            this.groupBoxInternalStandardStation.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBoxInjectors.ResumeLayout(false);
            this.groupBoxInjectors.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label labelSyringID;
        private System.Windows.Forms.GroupBox groupBoxInjectors;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBoxInternalStandardStation;
        private System.Windows.Forms.Label labelStation;
        private System.Windows.Forms.Label label8;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxSyringID;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeB;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeA;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxFiberConditioningPort;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeD;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeC;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxIntStandardStationID;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxAgitatorID;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxWashStation;
        private System.Windows.Forms.Label label10;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxPreWashStationID;
        private System.Windows.Forms.Label label11;
    }
}
