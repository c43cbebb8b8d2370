namespace Brimerel.GCMS.Hermes.Controls.Status
{
    partial class DetectorStatusControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectorStatusControl));
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblDetStateAuxLeft = new System.Windows.Forms.Label();
            this.lblDetStateAuxRight = new System.Windows.Forms.Label();
            this.lblDetStateBack = new System.Windows.Forms.Label();
            this.lblDetStateLabelAuxLeft = new System.Windows.Forms.Label();
            this.lblDetStateLabelAuxRight = new System.Windows.Forms.Label();
            this.lblDetStateLabelBack = new System.Windows.Forms.Label();
            this.lblDetStateFront = new System.Windows.Forms.Label();
            this.lblDetStateLabelFront = new System.Windows.Forms.Label();
            this.lblDetUnitsAuxLeft = new System.Windows.Forms.Label();
            this.lblDetSignalAuxLeft = new System.Windows.Forms.Label();
            this.lblDetSignalLabelAuxLeft = new System.Windows.Forms.Label();
            this.lblDetUnitsAuxRight = new System.Windows.Forms.Label();
            this.lblDetSignalAuxRight = new System.Windows.Forms.Label();
            this.lblDetSignalLabelAuxRight = new System.Windows.Forms.Label();
            this.lblDetSignalLabelFront = new System.Windows.Forms.Label();
            this.lblDetSignalBack = new System.Windows.Forms.Label();
            this.lblDetUnitsBack = new System.Windows.Forms.Label();
            this.lblDetSignalLabelBack = new System.Windows.Forms.Label();
            this.lblDetSignalFront = new System.Windows.Forms.Label();
            this.lblDetUnitsFront = new System.Windows.Forms.Label();
            this.groupBox.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.tableLayoutPanel);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.Controls.Add(this.lblDetStateAuxLeft, 1, 10);
            this.tableLayoutPanel.Controls.Add(this.lblDetStateAuxRight, 1, 7);
            this.tableLayoutPanel.Controls.Add(this.lblDetStateBack, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.lblDetStateLabelAuxLeft, 0, 10);
            this.tableLayoutPanel.Controls.Add(this.lblDetStateLabelAuxRight, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.lblDetStateLabelBack, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.lblDetStateFront, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblDetStateLabelFront, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.lblDetUnitsAuxLeft, 2, 9);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalAuxLeft, 1, 9);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalLabelAuxLeft, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.lblDetUnitsAuxRight, 2, 6);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalAuxRight, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalLabelAuxRight, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalLabelFront, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalBack, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.lblDetUnitsBack, 2, 3);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalLabelBack, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.lblDetSignalFront, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lblDetUnitsFront, 2, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // lblDetStateAuxLeft
            // 
            resources.ApplyResources(this.lblDetStateAuxLeft, "lblDetStateAuxLeft");
            this.lblDetStateAuxLeft.Name = "lblDetStateAuxLeft";
            // 
            // lblDetStateAuxRight
            // 
            resources.ApplyResources(this.lblDetStateAuxRight, "lblDetStateAuxRight");
            this.lblDetStateAuxRight.Name = "lblDetStateAuxRight";
            // 
            // lblDetStateBack
            // 
            resources.ApplyResources(this.lblDetStateBack, "lblDetStateBack");
            this.lblDetStateBack.Name = "lblDetStateBack";
            // 
            // lblDetStateLabelAuxLeft
            // 
            resources.ApplyResources(this.lblDetStateLabelAuxLeft, "lblDetStateLabelAuxLeft");
            this.lblDetStateLabelAuxLeft.Name = "lblDetStateLabelAuxLeft";
            // 
            // lblDetStateLabelAuxRight
            // 
            resources.ApplyResources(this.lblDetStateLabelAuxRight, "lblDetStateLabelAuxRight");
            this.lblDetStateLabelAuxRight.Name = "lblDetStateLabelAuxRight";
            // 
            // lblDetStateLabelBack
            // 
            resources.ApplyResources(this.lblDetStateLabelBack, "lblDetStateLabelBack");
            this.lblDetStateLabelBack.Name = "lblDetStateLabelBack";
            // 
            // lblDetStateFront
            // 
            resources.ApplyResources(this.lblDetStateFront, "lblDetStateFront");
            this.lblDetStateFront.Name = "lblDetStateFront";
            // 
            // lblDetStateLabelFront
            // 
            resources.ApplyResources(this.lblDetStateLabelFront, "lblDetStateLabelFront");
            this.lblDetStateLabelFront.Name = "lblDetStateLabelFront";
            // 
            // lblDetUnitsAuxLeft
            // 
            this.lblDetUnitsAuxLeft.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblDetUnitsAuxLeft, "lblDetUnitsAuxLeft");
            this.lblDetUnitsAuxLeft.Name = "lblDetUnitsAuxLeft";
            // 
            // lblDetSignalAuxLeft
            // 
            resources.ApplyResources(this.lblDetSignalAuxLeft, "lblDetSignalAuxLeft");
            this.lblDetSignalAuxLeft.Name = "lblDetSignalAuxLeft";
            // 
            // lblDetSignalLabelAuxLeft
            // 
            resources.ApplyResources(this.lblDetSignalLabelAuxLeft, "lblDetSignalLabelAuxLeft");
            this.lblDetSignalLabelAuxLeft.Name = "lblDetSignalLabelAuxLeft";
            // 
            // lblDetUnitsAuxRight
            // 
            this.lblDetUnitsAuxRight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblDetUnitsAuxRight, "lblDetUnitsAuxRight");
            this.lblDetUnitsAuxRight.Name = "lblDetUnitsAuxRight";
            // 
            // lblDetSignalAuxRight
            // 
            resources.ApplyResources(this.lblDetSignalAuxRight, "lblDetSignalAuxRight");
            this.lblDetSignalAuxRight.Name = "lblDetSignalAuxRight";
            // 
            // lblDetSignalLabelAuxRight
            // 
            resources.ApplyResources(this.lblDetSignalLabelAuxRight, "lblDetSignalLabelAuxRight");
            this.lblDetSignalLabelAuxRight.Name = "lblDetSignalLabelAuxRight";
            // 
            // lblDetSignalLabelFront
            // 
            resources.ApplyResources(this.lblDetSignalLabelFront, "lblDetSignalLabelFront");
            this.lblDetSignalLabelFront.Name = "lblDetSignalLabelFront";
            // 
            // lblDetSignalBack
            // 
            resources.ApplyResources(this.lblDetSignalBack, "lblDetSignalBack");
            this.lblDetSignalBack.Name = "lblDetSignalBack";
            // 
            // lblDetUnitsBack
            // 
            this.lblDetUnitsBack.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblDetUnitsBack, "lblDetUnitsBack");
            this.lblDetUnitsBack.Name = "lblDetUnitsBack";
            // 
            // lblDetSignalLabelBack
            // 
            resources.ApplyResources(this.lblDetSignalLabelBack, "lblDetSignalLabelBack");
            this.lblDetSignalLabelBack.Name = "lblDetSignalLabelBack";
            // 
            // lblDetSignalFront
            // 
            resources.ApplyResources(this.lblDetSignalFront, "lblDetSignalFront");
            this.lblDetSignalFront.Name = "lblDetSignalFront";
            // 
            // lblDetUnitsFront
            // 
            this.lblDetUnitsFront.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblDetUnitsFront, "lblDetUnitsFront");
            this.lblDetUnitsFront.Name = "lblDetUnitsFront";
            // 
            // DetectorStatusControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox);
            this.Name = "DetectorStatusControl";
            this.groupBox.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label lblDetUnitsAuxLeft;
        private System.Windows.Forms.Label lblDetSignalAuxLeft;
        private System.Windows.Forms.Label lblDetSignalLabelAuxLeft;
        private System.Windows.Forms.Label lblDetUnitsAuxRight;
        private System.Windows.Forms.Label lblDetSignalAuxRight;
        private System.Windows.Forms.Label lblDetSignalLabelAuxRight;
        private System.Windows.Forms.Label lblDetSignalLabelFront;
        private System.Windows.Forms.Label lblDetSignalBack;
        private System.Windows.Forms.Label lblDetUnitsBack;
        private System.Windows.Forms.Label lblDetSignalLabelBack;
        private System.Windows.Forms.Label lblDetSignalFront;
        private System.Windows.Forms.Label lblDetUnitsFront;
        private System.Windows.Forms.Label lblDetStateFront;
        private System.Windows.Forms.Label lblDetStateLabelFront;
        private System.Windows.Forms.Label lblDetStateAuxLeft;
        private System.Windows.Forms.Label lblDetStateAuxRight;
        private System.Windows.Forms.Label lblDetStateBack;
        private System.Windows.Forms.Label lblDetStateLabelAuxLeft;
        private System.Windows.Forms.Label lblDetStateLabelAuxRight;
        private System.Windows.Forms.Label lblDetStateLabelBack;
    }
}
