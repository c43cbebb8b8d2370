using Mivotor.Torrerix.DDK.Implementation.Properties;

namespace Mivotor.Torrerix.DDK.Implementation
{
    partial class CmDDKGenericCfg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CmDDKGenericCfg));
            this.trVi_ConfigList = new System.Windows.Forms.TreeView();
            this.prGr_NodeParameter = new System.Windows.Forms.PropertyGrid();
            this.bu_Ok = new System.Windows.Forms.Button();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.taCo_DriverConfig = new System.Windows.Forms.TabControl();
            this.taPa_General = new System.Windows.Forms.TabPage();
            this.taPa_SendReceive = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.riTeBo_ReceiveString = new System.Windows.Forms.RichTextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.bu_Send = new System.Windows.Forms.Button();
            this.riTeBo_SendString = new System.Windows.Forms.RichTextBox();
            this.groupBox1.SuspendLayout();
            this.taCo_DriverConfig.SuspendLayout();
            this.taPa_General.SuspendLayout();
            this.taPa_SendReceive.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // trVi_ConfigList
            // 
            resources.ApplyResources(this.trVi_ConfigList, "trVi_ConfigList");
            this.trVi_ConfigList.Name = "trVi_ConfigList";
            this.trVi_ConfigList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trVi_ConfigList_AfterSelect);
            // 
            // prGr_NodeParameter
            // 
            resources.ApplyResources(this.prGr_NodeParameter, "prGr_NodeParameter");
            this.prGr_NodeParameter.Name = "prGr_NodeParameter";
            this.prGr_NodeParameter.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            // 
            // bu_Ok
            // 
            this.bu_Ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.bu_Ok, "bu_Ok");
            this.bu_Ok.Name = "bu_Ok";
            this.bu_Ok.Click += new System.EventHandler(this.bu_Ok_Click);
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.bu_Cancel, "bu_Cancel");
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.trVi_ConfigList);
            this.groupBox1.Controls.Add(this.prGr_NodeParameter);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // taCo_DriverConfig
            // 
            this.taCo_DriverConfig.Controls.Add(this.taPa_General);
            this.taCo_DriverConfig.Controls.Add(this.taPa_SendReceive);
            resources.ApplyResources(this.taCo_DriverConfig, "taCo_DriverConfig");
            this.taCo_DriverConfig.Name = "taCo_DriverConfig";
            this.taCo_DriverConfig.SelectedIndex = 0;
            // 
            // taPa_General
            // 
            this.taPa_General.Controls.Add(this.groupBox1);
            this.taPa_General.Controls.Add(this.bu_Cancel);
            this.taPa_General.Controls.Add(this.bu_Ok);
            resources.ApplyResources(this.taPa_General, "taPa_General");
            this.taPa_General.Name = "taPa_General";
            this.taPa_General.UseVisualStyleBackColor = true;
            // 
            // taPa_SendReceive
            // 
            this.taPa_SendReceive.Controls.Add(this.groupBox3);
            this.taPa_SendReceive.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.taPa_SendReceive, "taPa_SendReceive");
            this.taPa_SendReceive.Name = "taPa_SendReceive";
            this.taPa_SendReceive.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.riTeBo_ReceiveString);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // riTeBo_ReceiveString
            // 
            resources.ApplyResources(this.riTeBo_ReceiveString, "riTeBo_ReceiveString");
            this.riTeBo_ReceiveString.Name = "riTeBo_ReceiveString";
            this.riTeBo_ReceiveString.ReadOnly = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.bu_Send);
            this.groupBox2.Controls.Add(this.riTeBo_SendString);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // bu_Send
            // 
            resources.ApplyResources(this.bu_Send, "bu_Send");
            this.bu_Send.Name = "bu_Send";
            this.bu_Send.UseVisualStyleBackColor = true;
            this.bu_Send.Click += new System.EventHandler(this.bu_Send_Click);
            // 
            // riTeBo_SendString
            // 
            resources.ApplyResources(this.riTeBo_SendString, "riTeBo_SendString");
            this.riTeBo_SendString.Name = "riTeBo_SendString";
            // 
            // CmDDKGenericCfg
            // 
            this.AcceptButton = this.bu_Ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bu_Cancel;
            this.Controls.Add(this.taCo_DriverConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CmDDKGenericCfg";
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.taCo_DriverConfig.ResumeLayout(false);
            this.taPa_General.ResumeLayout(false);
            this.taPa_SendReceive.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TreeView trVi_ConfigList;
        private System.Windows.Forms.PropertyGrid prGr_NodeParameter;
        private System.Windows.Forms.Button bu_Ok;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl taCo_DriverConfig;
        private System.Windows.Forms.TabPage taPa_General;
        private System.Windows.Forms.TabPage taPa_SendReceive;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button bu_Send;
        private System.Windows.Forms.RichTextBox riTeBo_SendString;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RichTextBox riTeBo_ReceiveString;
    }
}
