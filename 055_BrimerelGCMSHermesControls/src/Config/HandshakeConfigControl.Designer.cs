namespace Brimerel.GCMS.Hermes.Controls.Config
{
	partial class HandshakeConfigControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HandshakeConfigControl));
			System.Windows.Forms.GroupBox grpHandshake = new System.Windows.Forms.GroupBox();
			this.cboPrepRun = new System.Windows.Forms.ComboBox();
			this.cboStartRun = new System.Windows.Forms.ComboBox();
			this.cboGCReady = new System.Windows.Forms.ComboBox();
			this.cboInhibitReady = new System.Windows.Forms.ComboBox();
			this.cboEndRun = new System.Windows.Forms.ComboBox();
			this.cboRemoteStart = new System.Windows.Forms.ComboBox();
			System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			grpHandshake.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpHandshake
			// 
			grpHandshake.Controls.Add(label8);
			grpHandshake.Controls.Add(label7);
			grpHandshake.Controls.Add(label6);
			grpHandshake.Controls.Add(label5);
			grpHandshake.Controls.Add(label4);
			grpHandshake.Controls.Add(label3);
			grpHandshake.Controls.Add(this.cboPrepRun);
			grpHandshake.Controls.Add(this.cboStartRun);
			grpHandshake.Controls.Add(this.cboGCReady);
			grpHandshake.Controls.Add(this.cboInhibitReady);
			grpHandshake.Controls.Add(this.cboEndRun);
			grpHandshake.Controls.Add(this.cboRemoteStart);
			resources.ApplyResources(grpHandshake, "grpHandshake");
			grpHandshake.Name = "grpHandshake";
			grpHandshake.TabStop = false;
			// 
			// cboPrepRun
			// 
			this.cboPrepRun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPrepRun.FormattingEnabled = true;
			resources.ApplyResources(this.cboPrepRun, "cboPrepRun");
			this.cboPrepRun.Name = "cboPrepRun";
			// 
			// cboStartRun
			// 
			this.cboStartRun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboStartRun.FormattingEnabled = true;
			resources.ApplyResources(this.cboStartRun, "cboStartRun");
			this.cboStartRun.Name = "cboStartRun";
			// 
			// cboGCReady
			// 
			this.cboGCReady.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGCReady.FormattingEnabled = true;
			resources.ApplyResources(this.cboGCReady, "cboGCReady");
			this.cboGCReady.Name = "cboGCReady";
			// 
			// cboInhibitReady
			// 
			this.cboInhibitReady.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInhibitReady.FormattingEnabled = true;
			resources.ApplyResources(this.cboInhibitReady, "cboInhibitReady");
			this.cboInhibitReady.Name = "cboInhibitReady";
			// 
			// cboEndRun
			// 
			this.cboEndRun.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboEndRun.FormattingEnabled = true;
			resources.ApplyResources(this.cboEndRun, "cboEndRun");
			this.cboEndRun.Name = "cboEndRun";
			// 
			// cboRemoteStart
			// 
			this.cboRemoteStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRemoteStart.FormattingEnabled = true;
			resources.ApplyResources(this.cboRemoteStart, "cboRemoteStart");
			this.cboRemoteStart.Name = "cboRemoteStart";
			// 
			// label8
			// 
			resources.ApplyResources(label8, "label8");
			label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// HandshakeConfigControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(grpHandshake);
			this.Name = "HandshakeConfigControl";
			grpHandshake.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ComboBox cboPrepRun;
		private System.Windows.Forms.ComboBox cboStartRun;
		private System.Windows.Forms.ComboBox cboGCReady;
		private System.Windows.Forms.ComboBox cboInhibitReady;
		private System.Windows.Forms.ComboBox cboEndRun;
		private System.Windows.Forms.ComboBox cboRemoteStart;
	}
}
