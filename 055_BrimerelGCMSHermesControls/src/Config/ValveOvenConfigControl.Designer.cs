namespace Brimerel.GCMS.Hermes.Controls.Config
{
    partial class ValveOvenConfigControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValveOvenConfigControl));
            this.chkValveOvenEvents = new System.Windows.Forms.CheckBox();
            this.pnlHeaters = new System.Windows.Forms.Panel();
            this.cboHeater1 = new System.Windows.Forms.ComboBox();
            this.cboHeater2 = new System.Windows.Forms.ComboBox();
            this.chkValveOvenModule = new System.Windows.Forms.CheckBox();
            this.pnlValveTypes = new System.Windows.Forms.Panel();
            this.cboValveType1 = new System.Windows.Forms.ComboBox();
            this.cboValveType2 = new System.Windows.Forms.ComboBox();
            this.cboValveType3 = new System.Windows.Forms.ComboBox();
            this.cboValveType4 = new System.Windows.Forms.ComboBox();
            this.cboValveType5 = new System.Windows.Forms.ComboBox();
            this.cboValveType6 = new System.Windows.Forms.ComboBox();
            this.cboValveType7 = new System.Windows.Forms.ComboBox();
            this.cboValveType8 = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label20 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label22 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            groupBox2.SuspendLayout();
            this.pnlHeaters.SuspendLayout();
            this.pnlValveTypes.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.pnlValveTypes);
            groupBox2.Controls.Add(this.chkValveOvenEvents);
            groupBox2.Controls.Add(this.pnlHeaters);
            groupBox2.Controls.Add(this.chkValveOvenModule);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // chkValveOvenEvents
            // 
            resources.ApplyResources(this.chkValveOvenEvents, "chkValveOvenEvents");
            this.chkValveOvenEvents.Name = "chkValveOvenEvents";
            this.chkValveOvenEvents.CheckedChanged += new System.EventHandler(this.chkValveOvenEvents_CheckedChanged);
            // 
            // pnlHeaters
            // 
            this.pnlHeaters.Controls.Add(this.cboHeater1);
            this.pnlHeaters.Controls.Add(this.cboHeater2);
            this.pnlHeaters.Controls.Add(label20);
            this.pnlHeaters.Controls.Add(label22);
            resources.ApplyResources(this.pnlHeaters, "pnlHeaters");
            this.pnlHeaters.Name = "pnlHeaters";
            // 
            // cboHeater1
            // 
            this.cboHeater1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHeater1.FormattingEnabled = true;
            resources.ApplyResources(this.cboHeater1, "cboHeater1");
            this.cboHeater1.Name = "cboHeater1";
            // 
            // cboHeater2
            // 
            this.cboHeater2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHeater2.FormattingEnabled = true;
            resources.ApplyResources(this.cboHeater2, "cboHeater2");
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
            // chkValveOvenModule
            // 
            resources.ApplyResources(this.chkValveOvenModule, "chkValveOvenModule");
            this.chkValveOvenModule.Name = "chkValveOvenModule";
            this.chkValveOvenModule.CheckedChanged += new System.EventHandler(this.chkValveOvenModule_CheckedChanged);
            // 
            // pnlValveTypes
            // 
            this.pnlValveTypes.Controls.Add(this.cboValveType8);
            this.pnlValveTypes.Controls.Add(this.cboValveType4);
            this.pnlValveTypes.Controls.Add(label8);
            this.pnlValveTypes.Controls.Add(label4);
            this.pnlValveTypes.Controls.Add(this.cboValveType7);
            this.pnlValveTypes.Controls.Add(this.cboValveType3);
            this.pnlValveTypes.Controls.Add(label7);
            this.pnlValveTypes.Controls.Add(label3);
            this.pnlValveTypes.Controls.Add(this.cboValveType6);
            this.pnlValveTypes.Controls.Add(this.cboValveType2);
            this.pnlValveTypes.Controls.Add(label6);
            this.pnlValveTypes.Controls.Add(label2);
            this.pnlValveTypes.Controls.Add(this.cboValveType5);
            this.pnlValveTypes.Controls.Add(label5);
            this.pnlValveTypes.Controls.Add(this.cboValveType1);
            this.pnlValveTypes.Controls.Add(label1);
            resources.ApplyResources(this.pnlValveTypes, "pnlValveTypes");
            this.pnlValveTypes.Name = "pnlValveTypes";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // cboValveType1
            // 
            this.cboValveType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType1.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType1, "cboValveType1");
            this.cboValveType1.Name = "cboValveType1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // cboValveType2
            // 
            this.cboValveType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType2.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType2, "cboValveType2");
            this.cboValveType2.Name = "cboValveType2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // cboValveType3
            // 
            this.cboValveType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType3.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType3, "cboValveType3");
            this.cboValveType3.Name = "cboValveType3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // cboValveType4
            // 
            this.cboValveType4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType4.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType4, "cboValveType4");
            this.cboValveType4.Name = "cboValveType4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // cboValveType5
            // 
            this.cboValveType5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType5.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType5, "cboValveType5");
            this.cboValveType5.Name = "cboValveType5";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // cboValveType6
            // 
            this.cboValveType6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType6.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType6, "cboValveType6");
            this.cboValveType6.Name = "cboValveType6";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // cboValveType7
            // 
            this.cboValveType7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType7.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType7, "cboValveType7");
            this.cboValveType7.Name = "cboValveType7";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // cboValveType8
            // 
            this.cboValveType8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValveType8.FormattingEnabled = true;
            resources.ApplyResources(this.cboValveType8, "cboValveType8");
            this.cboValveType8.Name = "cboValveType8";
            // 
            // ValveOvenConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox2);
            this.Name = "ValveOvenConfigControl";
            groupBox2.ResumeLayout(false);
            this.pnlHeaters.ResumeLayout(false);
            this.pnlValveTypes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.CheckBox chkValveOvenEvents;
        private System.Windows.Forms.Panel pnlHeaters;
        private System.Windows.Forms.ComboBox cboHeater1;
        private System.Windows.Forms.ComboBox cboHeater2;
        private System.Windows.Forms.CheckBox chkValveOvenModule;
        private System.Windows.Forms.Panel pnlValveTypes;
        private System.Windows.Forms.ComboBox cboValveType4;
        private System.Windows.Forms.ComboBox cboValveType3;
        private System.Windows.Forms.ComboBox cboValveType2;
        private System.Windows.Forms.ComboBox cboValveType1;
        private System.Windows.Forms.ComboBox cboValveType8;
        private System.Windows.Forms.ComboBox cboValveType7;
        private System.Windows.Forms.ComboBox cboValveType6;
        private System.Windows.Forms.ComboBox cboValveType5;
    }
}
