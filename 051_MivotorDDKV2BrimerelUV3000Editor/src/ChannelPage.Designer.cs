using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

namespace Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn
{
    partial class ChannelPage
    {
        private System.ComponentModel.IContainer components = null;

        /// Releases the resources used by the page.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// Creates the controls of the page.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn.ChannelPage));
            this.m_LabelStartSettings = new System.Windows.Forms.Label();
            this.m_ChannelGridControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.ChannelGridControl();
            this.m_SeparatorLineSettings = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.m_CheckBoxZeroOnNewWavelength = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
            this.m_ComboBoxAcquisitionMode = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.SuspendLayout();
            // 
            // m_LabelStartSettings
            // 
            resources.ApplyResources(this.m_LabelStartSettings, "m_LabelStartSettings");
            this.m_LabelStartSettings.Name = "m_LabelStartSettings";
            // 
            // m_ChannelGridControl
            // 
            this.m_ChannelGridControl.AcquisitionOnEnabled = true;
            this.m_ChannelGridControl.AcquisitionTimesVisible = true;
            resources.ApplyResources(this.m_ChannelGridControl, "m_ChannelGridControl");
            this.m_ChannelGridControl.MinimumSize = new System.Drawing.Size(450, 100);
            this.m_ChannelGridControl.Name = "m_ChannelGridControl";
            // 
            // m_SeparatorLineSettings
            // 
            resources.ApplyResources(this.m_SeparatorLineSettings, "m_SeparatorLineSettings");
            this.m_SeparatorLineSettings.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorLineSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_SeparatorLineSettings.LineColor = System.Drawing.Color.LightGray;
            this.m_SeparatorLineSettings.Name = "m_SeparatorLineSettings";
            this.m_SeparatorLineSettings.TabStop = false;
            // 
            // m_CheckBoxZeroOnNewWavelength
            // 
            resources.ApplyResources(this.m_CheckBoxZeroOnNewWavelength, "m_CheckBoxZeroOnNewWavelength");
            this.m_CheckBoxZeroOnNewWavelength.Name = "m_CheckBoxZeroOnNewWavelength";
            this.m_CheckBoxZeroOnNewWavelength.SymbolPath = "ZeroOnNewWavelength";
            this.m_CheckBoxZeroOnNewWavelength.UseVisualStyleBackColor = true;
            // 
            // m_ComboBoxAcquisitionMode
            // 
            this.m_ComboBoxAcquisitionMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxAcquisitionMode, "m_ComboBoxAcquisitionMode");
            this.m_ComboBoxAcquisitionMode.Name = "m_ComboBoxAcquisitionMode";
            this.m_ComboBoxAcquisitionMode.SymbolPath = "AcquisitionMode";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ComboBoxAcquisitionMode);
            this.Controls.Add(this.m_CheckBoxZeroOnNewWavelength);
            this.Controls.Add(this.m_LabelStartSettings);
            this.Controls.Add(this.m_ChannelGridControl);
            this.Controls.Add(this.m_SeparatorLineSettings);
            this.Name = "ChannelPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private Label m_LabelStartSettings;
        private ChannelGridControl m_ChannelGridControl;
        private SeparatorLine m_SeparatorLineSettings;
        private PropertyStepCheckBox m_CheckBoxZeroOnNewWavelength;
        private PropertyStepComboBox m_ComboBoxAcquisitionMode;
    }
}
