namespace Brimerel.TriPlusII.Controls
{
    partial class ITEXMethodConfigurationCtrl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ITEXMethodConfigurationCtrl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBoxWaterRemovalPosition = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelSyringID = new System.Windows.Forms.Label();
            this.groupBoxInjectors = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxAgitatorID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxWaterRemovalPositionID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxSyringID = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeD = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeC = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeB = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.comboBoxInjectionTypeA = new Brimerel.GCMS.Controls.ColoredComboBox();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxWaterRemovalPosition.SuspendLayout();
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
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxWaterRemovalPosition, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxInjectors, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.comboBoxAgitatorID);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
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
            this.label9.UseMnemonic = false;
            // 
            // groupBoxWaterRemovalPosition
            // 
            this.groupBoxWaterRemovalPosition.Controls.Add(this.label10);
            this.groupBoxWaterRemovalPosition.Controls.Add(this.comboBoxWaterRemovalPositionID);
            this.groupBoxWaterRemovalPosition.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBoxWaterRemovalPosition, "groupBoxWaterRemovalPosition");
            this.groupBoxWaterRemovalPosition.Name = "groupBoxWaterRemovalPosition";
            this.groupBoxWaterRemovalPosition.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.label10.UseMnemonic = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.UseMnemonic = false;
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
            // labelSyringID
            // 
            resources.ApplyResources(this.labelSyringID, "labelSyringID");
            this.labelSyringID.Name = "labelSyringID";
            this.labelSyringID.UseMnemonic = false;
            // 
            // groupBoxInjectors
            // 
            this.groupBoxInjectors.Controls.Add(this.label1);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeD);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeC);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeB);
            this.groupBoxInjectors.Controls.Add(this.comboBoxInjectionTypeA);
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
            // comboBoxAgitatorID
            // 
            this.comboBoxAgitatorID.HighLightColor = System.Drawing.Color.FromArgb(235, 237, 249);
            this.comboBoxAgitatorID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxAgitatorID, "comboBoxAgitatorID");
            this.comboBoxAgitatorID.Name = "comboBoxAgitatorID";
            this.comboBoxAgitatorID.SelectedIndex = -1;
            // 
            // comboBoxWaterRemovalPositionID
            // 
            this.comboBoxWaterRemovalPositionID.HighLightColor = System.Drawing.Color.FromArgb(235, 237, 249);
            this.comboBoxWaterRemovalPositionID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxWaterRemovalPositionID, "comboBoxWaterRemovalPositionID");
            this.comboBoxWaterRemovalPositionID.Name = "comboBoxWaterRemovalPositionID";
            this.comboBoxWaterRemovalPositionID.SelectedIndex = -1;
            // 
            // comboBoxSyringID
            // 
            this.comboBoxSyringID.HighLightColor = System.Drawing.Color.FromArgb(235, 237, 249);
            this.comboBoxSyringID.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxSyringID, "comboBoxSyringID");
            this.comboBoxSyringID.Name = "comboBoxSyringID";
            this.comboBoxSyringID.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeD
            // 
            this.comboBoxInjectionTypeD.HighLightColor = System.Drawing.Color.FromArgb(235, 237, 249);
            this.comboBoxInjectionTypeD.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeD, "comboBoxInjectionTypeD");
            this.comboBoxInjectionTypeD.Name = "comboBoxInjectionTypeD";
            this.comboBoxInjectionTypeD.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeC
            // 
            this.comboBoxInjectionTypeC.HighLightColor = System.Drawing.Color.FromArgb(235, 237, 249);
            this.comboBoxInjectionTypeC.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeC, "comboBoxInjectionTypeC");
            this.comboBoxInjectionTypeC.Name = "comboBoxInjectionTypeC";
            this.comboBoxInjectionTypeC.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeB
            // 
            this.comboBoxInjectionTypeB.HighLightColor = System.Drawing.Color.FromArgb(235, 237, 249);
            this.comboBoxInjectionTypeB.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeB, "comboBoxInjectionTypeB");
            this.comboBoxInjectionTypeB.Name = "comboBoxInjectionTypeB";
            this.comboBoxInjectionTypeB.SelectedIndex = -1;
            // 
            // comboBoxInjectionTypeA
            // 
            this.comboBoxInjectionTypeA.HighLightColor = System.Drawing.Color.FromArgb(235, 237, 249);
            this.comboBoxInjectionTypeA.InActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboBoxInjectionTypeA, "comboBoxInjectionTypeA");
            this.comboBoxInjectionTypeA.Name = "comboBoxInjectionTypeA";
            this.comboBoxInjectionTypeA.SelectedIndex = -1;
            // 
            // ITEXMethodConfigurationCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ITEXMethodConfigurationCtrl";
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxWaterRemovalPosition.ResumeLayout(false);
            this.groupBoxWaterRemovalPosition.PerformLayout();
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
        private System.Windows.Forms.GroupBox groupBoxWaterRemovalPosition;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label9;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxSyringID;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeB;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeA;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeD;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxInjectionTypeC;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxWaterRemovalPositionID;
        private Brimerel.GCMS.Controls.ColoredComboBox comboBoxAgitatorID;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
