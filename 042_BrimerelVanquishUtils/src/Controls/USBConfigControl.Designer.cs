namespace Brimerel.Vanquish.Utils.Controls
{
    partial class USBConfigControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USBConfigControl));
            this.bu_BrowseHardware = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.teBo_ModuleAddress = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // bu_BrowseHardware
            // 
            resources.ApplyResources(this.bu_BrowseHardware, "bu_BrowseHardware");
            this.bu_BrowseHardware.Name = "bu_BrowseHardware";
            this.bu_BrowseHardware.UseVisualStyleBackColor = true;
            this.bu_BrowseHardware.Click += new System.EventHandler(this.bu_BrowseHardware_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // teBo_ModuleAddress
            // 
            resources.ApplyResources(this.teBo_ModuleAddress, "teBo_ModuleAddress");
            this.teBo_ModuleAddress.Name = "teBo_ModuleAddress";
            this.teBo_ModuleAddress.ReadOnly = true;
            // 
            // USBConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bu_BrowseHardware);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.teBo_ModuleAddress);
            this.Name = "USBConfigControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button bu_BrowseHardware;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox teBo_ModuleAddress;

    }
}
