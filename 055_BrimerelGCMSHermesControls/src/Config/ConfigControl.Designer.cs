namespace Brimerel.GCMS.Hermes.Controls.Config
{
    partial class ConfigControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigControl));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.pageGeneral = new System.Windows.Forms.TabPage();
            this.ctrlGeneral = new GeneralConfigControl();
            this.pageInlets = new System.Windows.Forms.TabPage();
            this.ctrlInlets = new InletConfigControl();
            this.pageDetectors = new System.Windows.Forms.TabPage();
            this.ctrlDetectors = new DetectorConfigControl();
            this.pageValveOven = new System.Windows.Forms.TabPage();
            this.ctrlValveOven = new ValveOvenConfigControl();
            this.pageAuxControl = new System.Windows.Forms.TabPage();
            this.ctrlAuxControl = new AuxTempConfigControl();
            this.pageAuxCarrier = new System.Windows.Forms.TabPage();
            this.ctrlAuxCarrier = new AuxCarrierConfigControl();
            this.tabControl.SuspendLayout();
            this.pageGeneral.SuspendLayout();
            this.pageInlets.SuspendLayout();
            this.pageDetectors.SuspendLayout();
            this.pageValveOven.SuspendLayout();
            this.pageAuxControl.SuspendLayout();
            this.pageAuxCarrier.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.pageGeneral);
            this.tabControl.Controls.Add(this.pageInlets);
            this.tabControl.Controls.Add(this.pageDetectors);
            this.tabControl.Controls.Add(this.pageValveOven);
            this.tabControl.Controls.Add(this.pageAuxControl);
            this.tabControl.Controls.Add(this.pageAuxCarrier);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tab_Deselected);
            // 
            // pageGeneral
            // 
            this.pageGeneral.Controls.Add(this.ctrlGeneral);
            resources.ApplyResources(this.pageGeneral, "pageGeneral");
            this.pageGeneral.Name = "pageGeneral";
            // 
            // ctrlGeneral
            // 
            resources.ApplyResources(this.ctrlGeneral, "ctrlGeneral");
            this.ctrlGeneral.Name = "ctrlGeneral";
            // 
            // pageInlets
            // 
            this.pageInlets.Controls.Add(this.ctrlInlets);
            resources.ApplyResources(this.pageInlets, "pageInlets");
            this.pageInlets.Name = "pageInlets";
            // 
            // ctrlInlets
            // 
            resources.ApplyResources(this.ctrlInlets, "ctrlInlets");
            this.ctrlInlets.Name = "ctrlInlets";
            // 
            // pageDetectors
            // 
            this.pageDetectors.Controls.Add(this.ctrlDetectors);
            resources.ApplyResources(this.pageDetectors, "pageDetectors");
            this.pageDetectors.Name = "pageDetectors";
            // 
            // ctrlDetectors
            // 
            resources.ApplyResources(this.ctrlDetectors, "ctrlDetectors");
            this.ctrlDetectors.Name = "ctrlDetectors";
            // 
            // pageValveOven
            // 
            this.pageValveOven.Controls.Add(this.ctrlValveOven);
            resources.ApplyResources(this.pageValveOven, "pageValveOven");
            this.pageValveOven.Name = "pageValveOven";
            // 
            // ctrlValveOven
            // 
            resources.ApplyResources(this.ctrlValveOven, "ctrlValveOven");
            this.ctrlValveOven.Name = "ctrlValveOven";
            // 
            // pageAuxControl
            // 
            this.pageAuxControl.Controls.Add(this.ctrlAuxControl);
            resources.ApplyResources(this.pageAuxControl, "pageAuxControl");
            this.pageAuxControl.Name = "pageAuxControl";
            // 
            // ctrlAuxControl
            // 
            resources.ApplyResources(this.ctrlAuxControl, "ctrlAuxControl");
            this.ctrlAuxControl.Name = "ctrlAuxControl";
            // 
            // pageAuxCarrier
            // 
            this.pageAuxCarrier.Controls.Add(this.ctrlAuxCarrier);
            resources.ApplyResources(this.pageAuxCarrier, "pageAuxCarrier");
            this.pageAuxCarrier.Name = "pageAuxCarrier";
            // 
            // ctrlAuxCarrier
            // 
            resources.ApplyResources(this.ctrlAuxCarrier, "ctrlAuxCarrier");
            this.ctrlAuxCarrier.Name = "ctrlAuxCarrier";
            // 
            // ConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "ConfigControl";
            this.tabControl.ResumeLayout(false);
            this.pageGeneral.ResumeLayout(false);
            this.pageInlets.ResumeLayout(false);
            this.pageDetectors.ResumeLayout(false);
            this.pageValveOven.ResumeLayout(false);
            this.pageAuxControl.ResumeLayout(false);
            this.pageAuxCarrier.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage pageGeneral;
        private System.Windows.Forms.TabPage pageInlets;
        private System.Windows.Forms.TabPage pageDetectors;
        private System.Windows.Forms.TabPage pageAuxControl;
        private GeneralConfigControl ctrlGeneral;
        private InletConfigControl ctrlInlets;
        private DetectorConfigControl ctrlDetectors;
        private System.Windows.Forms.TabPage pageValveOven;
        private AuxTempConfigControl ctrlAuxControl;
        private ValveOvenConfigControl ctrlValveOven;
        private System.Windows.Forms.TabPage pageAuxCarrier;
        private AuxCarrierConfigControl ctrlAuxCarrier;
    }
}
