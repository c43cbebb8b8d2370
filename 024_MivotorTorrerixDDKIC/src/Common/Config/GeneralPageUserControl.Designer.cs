namespace Mivotor.Torrerix.DDK.IC.Common.Config
{
    partial class GeneralPageUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralPageUserControl));
            this.m_LabelDeviceName = new System.Windows.Forms.Label();
            this.m_TextBoxModuleName = new System.Windows.Forms.TextBox();
            this.m_GroupBoxMode = new System.Windows.Forms.GroupBox();
            this.m_LabelModuleNotFound = new System.Windows.Forms.Label();
            this.m_ButtonDownload = new System.Windows.Forms.Button();
            this.m_TextBoxFirmwareVersion = new System.Windows.Forms.TextBox();
            this.m_ComboBoxSerialNumber = new System.Windows.Forms.ComboBox();
            this.m_LabelFirmwareVersion = new System.Windows.Forms.Label();
            this.m_LabelModuleSerialNumber = new System.Windows.Forms.Label();
            this.m_RadioButtonSimulation = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonLive = new System.Windows.Forms.RadioButton();
            this.m_labelLocation = new System.Windows.Forms.Label();
            this.m_textBoxLocation = new System.Windows.Forms.TextBox();
            this.m_GroupBoxMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LabelDeviceName
            // 
            resources.ApplyResources(this.m_LabelDeviceName, "m_LabelDeviceName");
            this.m_LabelDeviceName.Name = "m_LabelDeviceName";
            // 
            // m_TextBoxModuleName
            // 
            resources.ApplyResources(this.m_TextBoxModuleName, "m_TextBoxModuleName");
            this.m_TextBoxModuleName.Name = "m_TextBoxModuleName";
            // 
            // m_GroupBoxMode
            // 
            this.m_GroupBoxMode.Controls.Add(this.m_LabelModuleNotFound);
            this.m_GroupBoxMode.Controls.Add(this.m_ButtonDownload);
            this.m_GroupBoxMode.Controls.Add(this.m_TextBoxFirmwareVersion);
            this.m_GroupBoxMode.Controls.Add(this.m_ComboBoxSerialNumber);
            this.m_GroupBoxMode.Controls.Add(this.m_LabelFirmwareVersion);
            this.m_GroupBoxMode.Controls.Add(this.m_LabelModuleSerialNumber);
            this.m_GroupBoxMode.Controls.Add(this.m_RadioButtonSimulation);
            this.m_GroupBoxMode.Controls.Add(this.m_RadioButtonLive);
            resources.ApplyResources(this.m_GroupBoxMode, "m_GroupBoxMode");
            this.m_GroupBoxMode.Name = "m_GroupBoxMode";
            this.m_GroupBoxMode.TabStop = false;
            // 
            // m_LabelModuleNotFound
            // 
            resources.ApplyResources(this.m_LabelModuleNotFound, "m_LabelModuleNotFound");
            this.m_LabelModuleNotFound.ForeColor = System.Drawing.Color.Red;
            this.m_LabelModuleNotFound.Name = "m_LabelModuleNotFound";
            // 
            // m_ButtonDownload
            // 
            resources.ApplyResources(this.m_ButtonDownload, "m_ButtonDownload");
            this.m_ButtonDownload.Name = "m_ButtonDownload";
            this.m_ButtonDownload.UseVisualStyleBackColor = true;
            this.m_ButtonDownload.Click += new System.EventHandler(this.OnDownloadButtonClicked);
            // 
            // m_TextBoxFirmwareVersion
            // 
            resources.ApplyResources(this.m_TextBoxFirmwareVersion, "m_TextBoxFirmwareVersion");
            this.m_TextBoxFirmwareVersion.Name = "m_TextBoxFirmwareVersion";
            this.m_TextBoxFirmwareVersion.ReadOnly = true;
            // 
            // m_ComboBoxSerialNumber
            // 
            this.m_ComboBoxSerialNumber.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxSerialNumber, "m_ComboBoxSerialNumber");
            this.m_ComboBoxSerialNumber.Name = "m_ComboBoxSerialNumber";
            this.m_ComboBoxSerialNumber.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxSerialNumberSelectionChanged);
            // 
            // m_LabelFirmwareVersion
            // 
            resources.ApplyResources(this.m_LabelFirmwareVersion, "m_LabelFirmwareVersion");
            this.m_LabelFirmwareVersion.Name = "m_LabelFirmwareVersion";
            // 
            // m_LabelModuleSerialNumber
            // 
            resources.ApplyResources(this.m_LabelModuleSerialNumber, "m_LabelModuleSerialNumber");
            this.m_LabelModuleSerialNumber.Name = "m_LabelModuleSerialNumber";
            // 
            // m_RadioButtonSimulation
            // 
            resources.ApplyResources(this.m_RadioButtonSimulation, "m_RadioButtonSimulation");
            this.m_RadioButtonSimulation.Name = "m_RadioButtonSimulation";
            this.m_RadioButtonSimulation.TabStop = true;
            this.m_RadioButtonSimulation.UseVisualStyleBackColor = true;
            this.m_RadioButtonSimulation.Click += new System.EventHandler(this.OnRadioButtonSimulationClicked);
            // 
            // m_RadioButtonLive
            // 
            resources.ApplyResources(this.m_RadioButtonLive, "m_RadioButtonLive");
            this.m_RadioButtonLive.Name = "m_RadioButtonLive";
            this.m_RadioButtonLive.TabStop = true;
            this.m_RadioButtonLive.UseVisualStyleBackColor = true;
            this.m_RadioButtonLive.Click += new System.EventHandler(this.OnRadioButtonLiveClicked);
            // 
            // m_labelLocation
            // 
            resources.ApplyResources(this.m_labelLocation, "m_labelLocation");
            this.m_labelLocation.Name = "m_labelLocation";
            // 
            // m_textBoxLocation
            // 
            resources.ApplyResources(this.m_textBoxLocation, "m_textBoxLocation");
            this.m_textBoxLocation.Name = "m_textBoxLocation";
            this.m_textBoxLocation.ReadOnly = true;
            // 
            // GeneralPageUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_textBoxLocation);
            this.Controls.Add(this.m_GroupBoxMode);
            this.Controls.Add(this.m_labelLocation);
            this.Controls.Add(this.m_TextBoxModuleName);
            this.Controls.Add(this.m_LabelDeviceName);
            this.Name = "GeneralPageUserControl";
            this.m_GroupBoxMode.ResumeLayout(false);
            this.m_GroupBoxMode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_LabelDeviceName;
        private System.Windows.Forms.TextBox m_TextBoxModuleName;
        private System.Windows.Forms.GroupBox m_GroupBoxMode;
        private System.Windows.Forms.RadioButton m_RadioButtonSimulation;
        private System.Windows.Forms.RadioButton m_RadioButtonLive;
        private System.Windows.Forms.Label m_LabelFirmwareVersion;
        private System.Windows.Forms.Label m_LabelModuleSerialNumber;
        private System.Windows.Forms.Button m_ButtonDownload;
        private System.Windows.Forms.TextBox m_TextBoxFirmwareVersion;
        private System.Windows.Forms.ComboBox m_ComboBoxSerialNumber;
        private System.Windows.Forms.Label m_LabelModuleNotFound;
        private System.Windows.Forms.Label m_labelLocation;
        private System.Windows.Forms.TextBox m_textBoxLocation;
    }
}
