namespace Brimerel.GCMS.Hermes.Controls.Config
{
	partial class InletConfigControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InletConfigControl));
			System.Windows.Forms.GroupBox grpInletOptins = new System.Windows.Forms.GroupBox();
			this.chkHydrogenSensor = new System.Windows.Forms.CheckBox();
			System.Windows.Forms.GroupBox grpInlets = new System.Windows.Forms.GroupBox();
			this.txtInletNameBack = new System.Windows.Forms.TextBox();
			this.txtInletNameFront = new System.Windows.Forms.TextBox();
			this.lblInletName = new System.Windows.Forms.Label();
			this.cboCarrierGasBack = new System.Windows.Forms.ComboBox();
			this.cboCarrierGasFront = new System.Windows.Forms.ComboBox();
			this.cboInletTypeBack = new System.Windows.Forms.ComboBox();
			this.cboInletTypeFront = new System.Windows.Forms.ComboBox();
			System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
			grpInletOptins.SuspendLayout();
			grpInlets.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpInletOptins
			// 
			grpInletOptins.Controls.Add(this.chkHydrogenSensor);
			resources.ApplyResources(grpInletOptins, "grpInletOptins");
			grpInletOptins.Name = "grpInletOptins";
			grpInletOptins.TabStop = false;
			// 
			// chkHydrogenSensor
			// 
			resources.ApplyResources(this.chkHydrogenSensor, "chkHydrogenSensor");
			this.chkHydrogenSensor.Name = "chkHydrogenSensor";
			// 
			// grpInlets
			// 
			grpInlets.Controls.Add(this.txtInletNameBack);
			grpInlets.Controls.Add(this.txtInletNameFront);
			grpInlets.Controls.Add(this.lblInletName);
			grpInlets.Controls.Add(this.cboCarrierGasBack);
			grpInlets.Controls.Add(this.cboCarrierGasFront);
			grpInlets.Controls.Add(this.cboInletTypeBack);
			grpInlets.Controls.Add(this.cboInletTypeFront);
			grpInlets.Controls.Add(label12);
			grpInlets.Controls.Add(label11);
			grpInlets.Controls.Add(label10);
			grpInlets.Controls.Add(label9);
			resources.ApplyResources(grpInlets, "grpInlets");
			grpInlets.Name = "grpInlets";
			grpInlets.TabStop = false;
			// 
			// txtInletNameBack
			// 
			resources.ApplyResources(this.txtInletNameBack, "txtInletNameBack");
			this.txtInletNameBack.Name = "txtInletNameBack";
			this.txtInletNameBack.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInletName_KeyPress);
			// 
			// txtInletNameFront
			// 
			resources.ApplyResources(this.txtInletNameFront, "txtInletNameFront");
			this.txtInletNameFront.Name = "txtInletNameFront";
			this.txtInletNameFront.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInletName_KeyPress);
			// 
			// lblInletName
			// 
			resources.ApplyResources(this.lblInletName, "lblInletName");
			this.lblInletName.Name = "lblInletName";
			// 
			// cboCarrierGasBack
			// 
			this.cboCarrierGasBack.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCarrierGasBack.FormattingEnabled = true;
			resources.ApplyResources(this.cboCarrierGasBack, "cboCarrierGasBack");
			this.cboCarrierGasBack.Name = "cboCarrierGasBack";
			// 
			// cboCarrierGasFront
			// 
			this.cboCarrierGasFront.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCarrierGasFront.FormattingEnabled = true;
			resources.ApplyResources(this.cboCarrierGasFront, "cboCarrierGasFront");
			this.cboCarrierGasFront.Name = "cboCarrierGasFront";
			// 
			// cboInletTypeBack
			// 
			this.cboInletTypeBack.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInletTypeBack.FormattingEnabled = true;
			resources.ApplyResources(this.cboInletTypeBack, "cboInletTypeBack");
			this.cboInletTypeBack.Name = "cboInletTypeBack";
			this.cboInletTypeBack.SelectedIndexChanged += new System.EventHandler(this.cboInletTypeBack_SelectedIndexChanged);
			// 
			// cboInletTypeFront
			// 
			this.cboInletTypeFront.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInletTypeFront.FormattingEnabled = true;
			resources.ApplyResources(this.cboInletTypeFront, "cboInletTypeFront");
			this.cboInletTypeFront.Name = "cboInletTypeFront";
			this.cboInletTypeFront.SelectedIndexChanged += new System.EventHandler(this.cboInletTypeFront_SelectedIndexChanged);
			// 
			// label12
			// 
			resources.ApplyResources(label12, "label12");
			label12.Name = "label12";
			// 
			// label11
			// 
			resources.ApplyResources(label11, "label11");
			label11.Name = "label11";
			// 
			// label10
			// 
			resources.ApplyResources(label10, "label10");
			label10.Name = "label10";
			// 
			// label9
			// 
			resources.ApplyResources(label9, "label9");
			label9.Name = "label9";
			// 
			// InletConfigControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(grpInletOptins);
			this.Controls.Add(grpInlets);
			this.Name = "InletConfigControl";
			grpInletOptins.ResumeLayout(false);
			grpInlets.ResumeLayout(false);
			grpInlets.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ComboBox cboCarrierGasBack;
		private System.Windows.Forms.ComboBox cboCarrierGasFront;
		private System.Windows.Forms.ComboBox cboInletTypeBack;
		private System.Windows.Forms.ComboBox cboInletTypeFront;
		private System.Windows.Forms.Label lblInletName;
		private System.Windows.Forms.CheckBox chkHydrogenSensor;
		private System.Windows.Forms.TextBox txtInletNameBack;
		private System.Windows.Forms.TextBox txtInletNameFront;
	}
}
