namespace Brimerel.TriPlusII.Controls
{
	partial class SelectModulesCtrl2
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectModulesCtrl2));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.editSamplerModuleCtrl = new Brimerel.TriPlusII.Controls.EditSamplerModuleCtrl();
            this.groupBoxWorkingMode = new System.Windows.Forms.GroupBox();
            this.radioButtonSPMEArrow = new System.Windows.Forms.RadioButton();
            this.radioButtonITEX = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.radioButtonSPME = new System.Windows.Forms.RadioButton();
            this.radioButtonGCHeadspace = new System.Windows.Forms.RadioButton();
            this.radioButtonGCLiquids = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxWorkingMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.editSamplerModuleCtrl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxWorkingMode, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // editSamplerModuleCtrl
            // 
            this.editSamplerModuleCtrl.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.editSamplerModuleCtrl, "editSamplerModuleCtrl");
            this.editSamplerModuleCtrl.Name = "editSamplerModuleCtrl";
            // 
            // groupBoxWorkingMode
            // 
            this.groupBoxWorkingMode.Controls.Add(this.radioButtonSPMEArrow);
            this.groupBoxWorkingMode.Controls.Add(this.radioButtonITEX);
            this.groupBoxWorkingMode.Controls.Add(this.buttonOK);
            this.groupBoxWorkingMode.Controls.Add(this.radioButtonSPME);
            this.groupBoxWorkingMode.Controls.Add(this.radioButtonGCHeadspace);
            this.groupBoxWorkingMode.Controls.Add(this.radioButtonGCLiquids);
            resources.ApplyResources(this.groupBoxWorkingMode, "groupBoxWorkingMode");
            this.groupBoxWorkingMode.Name = "groupBoxWorkingMode";
            this.groupBoxWorkingMode.TabStop = false;
            // 
            // radioButtonSPMEArrow
            // 
            resources.ApplyResources(this.radioButtonSPMEArrow, "radioButtonSPMEArrow");
            this.radioButtonSPMEArrow.Name = "radioButtonSPMEArrow";
            this.radioButtonSPMEArrow.UseVisualStyleBackColor = true;
            this.radioButtonSPMEArrow.CheckedChanged += new System.EventHandler(this.radioButtonSPMEArrow_CheckedChanged);
            // 
            // radioButtonITEX
            // 
            resources.ApplyResources(this.radioButtonITEX, "radioButtonITEX");
            this.radioButtonITEX.Name = "radioButtonITEX";
            this.radioButtonITEX.UseVisualStyleBackColor = true;
            this.radioButtonITEX.CheckedChanged += new System.EventHandler(this.radioButtonITEX_CheckedChanged);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonSPME
            // 
            resources.ApplyResources(this.radioButtonSPME, "radioButtonSPME");
            this.radioButtonSPME.Name = "radioButtonSPME";
            this.radioButtonSPME.UseVisualStyleBackColor = true;
            this.radioButtonSPME.CheckedChanged += new System.EventHandler(this.radioButtonSPME_CheckedChanged);
            // 
            // radioButtonGCHeadspace
            // 
            resources.ApplyResources(this.radioButtonGCHeadspace, "radioButtonGCHeadspace");
            this.radioButtonGCHeadspace.Name = "radioButtonGCHeadspace";
            this.radioButtonGCHeadspace.UseVisualStyleBackColor = true;
            this.radioButtonGCHeadspace.CheckedChanged += new System.EventHandler(this.radioButtonGCHeadspace_CheckedChanged);
            // 
            // radioButtonGCLiquids
            // 
            resources.ApplyResources(this.radioButtonGCLiquids, "radioButtonGCLiquids");
            this.radioButtonGCLiquids.Checked = true;
            this.radioButtonGCLiquids.Name = "radioButtonGCLiquids";
            this.radioButtonGCLiquids.TabStop = true;
            this.radioButtonGCLiquids.UseVisualStyleBackColor = true;
            this.radioButtonGCLiquids.CheckedChanged += new System.EventHandler(this.radioButtonGCLiquids_CheckedChanged);
            // 
            // SelectModulesCtrl2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SelectModulesCtrl2";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBoxWorkingMode.ResumeLayout(false);
            this.groupBoxWorkingMode.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.GroupBox groupBoxWorkingMode;
		private System.Windows.Forms.RadioButton radioButtonSPME;
		private System.Windows.Forms.RadioButton radioButtonGCHeadspace;
		private System.Windows.Forms.RadioButton radioButtonGCLiquids;
		private System.Windows.Forms.Button buttonOK;
		private EditSamplerModuleCtrl editSamplerModuleCtrl;
        private System.Windows.Forms.RadioButton radioButtonITEX;
        private System.Windows.Forms.RadioButton radioButtonSPMEArrow;
	}
}
