namespace Mivotor.DDK.V2.FLDetectorG1321.EditorPlugIn
{
    partial class ChannelsPage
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
            System.Windows.Forms.Label m_LabelStartSettings;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelsPage));
            this.m_CheckBoxEditAcqTimes = new System.Windows.Forms.CheckBox();
            this.m_ChannelsGrid = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.ChannelGridControl();
            this.m_ComboBoxPeakWidth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_LabelPeakWidth = new System.Windows.Forms.Label();
            this.m_ComboBoxScanMode = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_LabelScanMode = new System.Windows.Forms.Label();
            this.m_RangeScanMode = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_RangePeakWidth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            m_LabelStartSettings = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_LabelStartSettings
            // 
            resources.ApplyResources(m_LabelStartSettings, "m_LabelStartSettings");
            m_LabelStartSettings.Name = "m_LabelStartSettings";
            // 
            // m_CheckBoxEditAcqTimes
            // 
            resources.ApplyResources(this.m_CheckBoxEditAcqTimes, "m_CheckBoxEditAcqTimes");
            this.m_CheckBoxEditAcqTimes.Name = "m_CheckBoxEditAcqTimes";
            this.m_CheckBoxEditAcqTimes.UseVisualStyleBackColor = true;
            this.m_CheckBoxEditAcqTimes.CheckedChanged += new System.EventHandler(this.m_CheckBoxEditAcqTimes_CheckedChanged);
            // 
            // m_ChannelsGrid
            // 
            this.m_ChannelsGrid.AcquisitionOnEnabled = true;
            this.m_ChannelsGrid.AcquisitionTimesVisible = false;
            resources.ApplyResources(this.m_ChannelsGrid, "m_ChannelsGrid");
            this.m_ChannelsGrid.Name = "m_ChannelsGrid";
            // 
            // m_ComboBoxPeakWidth
            // 
            this.m_ComboBoxPeakWidth.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxPeakWidth, "m_ComboBoxPeakWidth");
            this.m_ComboBoxPeakWidth.Name = "m_ComboBoxPeakWidth";
            this.m_ComboBoxPeakWidth.SymbolPath = "PeakWidth";
            // 
            // m_LabelPeakWidth
            // 
            resources.ApplyResources(this.m_LabelPeakWidth, "m_LabelPeakWidth");
            this.m_LabelPeakWidth.Name = "m_LabelPeakWidth";
            // 
            // m_ComboBoxScanMode
            // 
            this.m_ComboBoxScanMode.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxScanMode, "m_ComboBoxScanMode");
            this.m_ComboBoxScanMode.Name = "m_ComboBoxScanMode";
            this.m_ComboBoxScanMode.SymbolPath = "ScanMode";
            // 
            // m_LabelScanMode
            // 
            resources.ApplyResources(this.m_LabelScanMode, "m_LabelScanMode");
            this.m_LabelScanMode.Name = "m_LabelScanMode";
            // 
            // m_RangeScanMode
            // 
            resources.ApplyResources(this.m_RangeScanMode, "m_RangeScanMode");
            this.m_RangeScanMode.Name = "m_RangeScanMode";
            this.m_RangeScanMode.SymbolPath = "ScanMode";
            // 
            // m_RangePeakWidth
            // 
            resources.ApplyResources(this.m_RangePeakWidth, "m_RangePeakWidth");
            this.m_RangePeakWidth.Name = "m_RangePeakWidth";
            this.m_RangePeakWidth.SymbolPath = "PeakWidth";
            // 
            // ChannelsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(m_LabelStartSettings);
            this.Controls.Add(this.m_RangePeakWidth);
            this.Controls.Add(this.m_RangeScanMode);
            this.Controls.Add(this.m_ComboBoxScanMode);
            this.Controls.Add(this.m_ComboBoxPeakWidth);
            this.Controls.Add(this.m_LabelScanMode);
            this.Controls.Add(this.m_LabelPeakWidth);
            this.Controls.Add(this.m_CheckBoxEditAcqTimes);
            this.Controls.Add(this.m_ChannelsGrid);
            this.Name = "ChannelsPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.ChannelGridControl m_ChannelsGrid;
        private System.Windows.Forms.CheckBox m_CheckBoxEditAcqTimes;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxPeakWidth;
        private System.Windows.Forms.Label m_LabelPeakWidth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxScanMode;
        private System.Windows.Forms.Label m_LabelScanMode;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeScanMode;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangePeakWidth;
    }
}
