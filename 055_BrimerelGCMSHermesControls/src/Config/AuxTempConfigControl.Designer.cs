namespace Brimerel.GCMS.Hermes.Controls.Config
{
    partial class AuxTempConfigControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuxTempConfigControl));
            this.pnlCyrogenics = new System.Windows.Forms.Panel();
            this.chkOvenCryo = new System.Windows.Forms.CheckBox();
            this.chkInletCryoFront = new System.Windows.Forms.CheckBox();
            this.cboCryoType = new System.Windows.Forms.ComboBox();
            this.chkInletCryoBack = new System.Windows.Forms.CheckBox();
            this.pnlAuxControl = new System.Windows.Forms.Panel();
            this.chkExternalEvents = new System.Windows.Forms.CheckBox();
            this.cboHeater1 = new System.Windows.Forms.ComboBox();
            this.cboHeater2 = new System.Windows.Forms.ComboBox();
            this.chkAuxControlModule = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label21 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label20 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label22 = new System.Windows.Forms.Label();
            groupBox2.SuspendLayout();
            this.pnlCyrogenics.SuspendLayout();
            this.pnlAuxControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.pnlCyrogenics);
            groupBox2.Controls.Add(this.pnlAuxControl);
            groupBox2.Controls.Add(this.chkAuxControlModule);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // pnlCyrogenics
            // 
            this.pnlCyrogenics.Controls.Add(this.chkOvenCryo);
            this.pnlCyrogenics.Controls.Add(this.chkInletCryoFront);
            this.pnlCyrogenics.Controls.Add(this.cboCryoType);
            this.pnlCyrogenics.Controls.Add(this.chkInletCryoBack);
            this.pnlCyrogenics.Controls.Add(label21);
            resources.ApplyResources(this.pnlCyrogenics, "pnlCyrogenics");
            this.pnlCyrogenics.Name = "pnlCyrogenics";
            // 
            // chkOvenCryo
            // 
            resources.ApplyResources(this.chkOvenCryo, "chkOvenCryo");
            this.chkOvenCryo.Name = "chkOvenCryo";
            this.chkOvenCryo.CheckedChanged += new System.EventHandler(this.chkCryo_CheckedChanged);
            // 
            // chkInletCryoFront
            // 
            resources.ApplyResources(this.chkInletCryoFront, "chkInletCryoFront");
            this.chkInletCryoFront.Name = "chkInletCryoFront";
            this.chkInletCryoFront.CheckedChanged += new System.EventHandler(this.chkCryo_CheckedChanged);
            // 
            // cboCryoType
            // 
            resources.ApplyResources(this.cboCryoType, "cboCryoType");
            this.cboCryoType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCryoType.FormattingEnabled = true;
            this.cboCryoType.Name = "cboCryoType";
            // 
            // chkInletCryoBack
            // 
            resources.ApplyResources(this.chkInletCryoBack, "chkInletCryoBack");
            this.chkInletCryoBack.Name = "chkInletCryoBack";
            this.chkInletCryoBack.CheckedChanged += new System.EventHandler(this.chkCryo_CheckedChanged);
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // pnlAuxControl
            // 
            this.pnlAuxControl.Controls.Add(this.chkExternalEvents);
            this.pnlAuxControl.Controls.Add(this.cboHeater1);
            this.pnlAuxControl.Controls.Add(this.cboHeater2);
            this.pnlAuxControl.Controls.Add(label20);
            this.pnlAuxControl.Controls.Add(label22);
            resources.ApplyResources(this.pnlAuxControl, "pnlAuxControl");
            this.pnlAuxControl.Name = "pnlAuxControl";
            // 
            // chkExternalEvents
            // 
            resources.ApplyResources(this.chkExternalEvents, "chkExternalEvents");
            this.chkExternalEvents.Name = "chkExternalEvents";
            // 
            // cboHeater1
            // 
            resources.ApplyResources(this.cboHeater1, "cboHeater1");
            this.cboHeater1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHeater1.FormattingEnabled = true;
            this.cboHeater1.Name = "cboHeater1";
            // 
            // cboHeater2
            // 
            resources.ApplyResources(this.cboHeater2, "cboHeater2");
            this.cboHeater2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHeater2.FormattingEnabled = true;
            this.cboHeater2.Name = "cboHeater2";
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // label22
            // 
            resources.ApplyResources(label22, "label22");
            label22.Name = "label22";
            // 
            // chkAuxControlModule
            // 
            resources.ApplyResources(this.chkAuxControlModule, "chkAuxControlModule");
            this.chkAuxControlModule.Name = "chkAuxControlModule";
            this.chkAuxControlModule.CheckedChanged += new System.EventHandler(this.chkAuxControlModule_CheckedChanged);
            // 
            // AuxTempConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox2);
            this.Name = "AuxTempConfigControl";
            groupBox2.ResumeLayout(false);
            this.pnlCyrogenics.ResumeLayout(false);
            this.pnlAuxControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlCyrogenics;
        private System.Windows.Forms.CheckBox chkOvenCryo;
        private System.Windows.Forms.CheckBox chkInletCryoFront;
        private System.Windows.Forms.ComboBox cboCryoType;
        private System.Windows.Forms.CheckBox chkInletCryoBack;
        private System.Windows.Forms.Panel pnlAuxControl;
        private System.Windows.Forms.CheckBox chkExternalEvents;
        private System.Windows.Forms.ComboBox cboHeater1;
        private System.Windows.Forms.ComboBox cboHeater2;
        private System.Windows.Forms.CheckBox chkAuxControlModule;
    }
}
