namespace Brimerel.GCMS.Hermes.Controls.Config
{
    partial class AuxCarrierConfigControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuxCarrierConfigControl));
            this.pnlCarriers2 = new System.Windows.Forms.Panel();
            this.cboCarrierGas4 = new System.Windows.Forms.ComboBox();
            this.cboCarrierGas5 = new System.Windows.Forms.ComboBox();
            this.cboCarrierGas6 = new System.Windows.Forms.ComboBox();
            this.pnlCarriers1 = new System.Windows.Forms.Panel();
            this.cboCarrierGas1 = new System.Windows.Forms.ComboBox();
            this.cboCarrierGas2 = new System.Windows.Forms.ComboBox();
            this.cboCarrierGas3 = new System.Windows.Forms.ComboBox();
            this.chkAuxCarrierModule2 = new System.Windows.Forms.CheckBox();
            this.chkAuxCarrierModule1 = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            groupBox3.SuspendLayout();
            this.pnlCarriers2.SuspendLayout();
            this.pnlCarriers1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(this.pnlCarriers2);
            groupBox3.Controls.Add(this.pnlCarriers1);
            groupBox3.Controls.Add(this.chkAuxCarrierModule2);
            groupBox3.Controls.Add(this.chkAuxCarrierModule1);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // pnlCarriers2
            // 
            this.pnlCarriers2.Controls.Add(label4);
            this.pnlCarriers2.Controls.Add(label6);
            this.pnlCarriers2.Controls.Add(this.cboCarrierGas4);
            this.pnlCarriers2.Controls.Add(label5);
            this.pnlCarriers2.Controls.Add(this.cboCarrierGas5);
            this.pnlCarriers2.Controls.Add(this.cboCarrierGas6);
            resources.ApplyResources(this.pnlCarriers2, "pnlCarriers2");
            this.pnlCarriers2.Name = "pnlCarriers2";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // cboCarrierGas4
            // 
            this.cboCarrierGas4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierGas4.FormattingEnabled = true;
            resources.ApplyResources(this.cboCarrierGas4, "cboCarrierGas4");
            this.cboCarrierGas4.Name = "cboCarrierGas4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // cboCarrierGas5
            // 
            this.cboCarrierGas5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierGas5.FormattingEnabled = true;
            resources.ApplyResources(this.cboCarrierGas5, "cboCarrierGas5");
            this.cboCarrierGas5.Name = "cboCarrierGas5";
            // 
            // cboCarrierGas6
            // 
            this.cboCarrierGas6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierGas6.FormattingEnabled = true;
            resources.ApplyResources(this.cboCarrierGas6, "cboCarrierGas6");
            this.cboCarrierGas6.Name = "cboCarrierGas6";
            // 
            // pnlCarriers1
            // 
            this.pnlCarriers1.Controls.Add(label1);
            this.pnlCarriers1.Controls.Add(label3);
            this.pnlCarriers1.Controls.Add(this.cboCarrierGas1);
            this.pnlCarriers1.Controls.Add(this.cboCarrierGas2);
            this.pnlCarriers1.Controls.Add(label2);
            this.pnlCarriers1.Controls.Add(this.cboCarrierGas3);
            resources.ApplyResources(this.pnlCarriers1, "pnlCarriers1");
            this.pnlCarriers1.Name = "pnlCarriers1";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // cboCarrierGas1
            // 
            this.cboCarrierGas1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierGas1.FormattingEnabled = true;
            resources.ApplyResources(this.cboCarrierGas1, "cboCarrierGas1");
            this.cboCarrierGas1.Name = "cboCarrierGas1";
            // 
            // cboCarrierGas2
            // 
            this.cboCarrierGas2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierGas2.FormattingEnabled = true;
            resources.ApplyResources(this.cboCarrierGas2, "cboCarrierGas2");
            this.cboCarrierGas2.Name = "cboCarrierGas2";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // cboCarrierGas3
            // 
            this.cboCarrierGas3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCarrierGas3.FormattingEnabled = true;
            resources.ApplyResources(this.cboCarrierGas3, "cboCarrierGas3");
            this.cboCarrierGas3.Name = "cboCarrierGas3";
            // 
            // chkAuxCarrierModule2
            // 
            resources.ApplyResources(this.chkAuxCarrierModule2, "chkAuxCarrierModule2");
            this.chkAuxCarrierModule2.Name = "chkAuxCarrierModule2";
            this.chkAuxCarrierModule2.CheckedChanged += new System.EventHandler(this.chkAuxCarrierModule2_CheckedChanged);
            // 
            // chkAuxCarrierModule1
            // 
            resources.ApplyResources(this.chkAuxCarrierModule1, "chkAuxCarrierModule1");
            this.chkAuxCarrierModule1.Name = "chkAuxCarrierModule1";
            this.chkAuxCarrierModule1.CheckedChanged += new System.EventHandler(this.chkAuxCarrierModule1_CheckedChanged);
            // 
            // AuxCarrierConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox3);
            this.Name = "AuxCarrierConfigControl";
            groupBox3.ResumeLayout(false);
            this.pnlCarriers2.ResumeLayout(false);
            this.pnlCarriers1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox chkAuxCarrierModule2;
        private System.Windows.Forms.CheckBox chkAuxCarrierModule1;
        private System.Windows.Forms.ComboBox cboCarrierGas1;
        private System.Windows.Forms.ComboBox cboCarrierGas3;
        private System.Windows.Forms.ComboBox cboCarrierGas2;
        private System.Windows.Forms.ComboBox cboCarrierGas6;
        private System.Windows.Forms.ComboBox cboCarrierGas5;
        private System.Windows.Forms.ComboBox cboCarrierGas4;
        private System.Windows.Forms.Panel pnlCarriers2;
        private System.Windows.Forms.Panel pnlCarriers1;
    }
}
