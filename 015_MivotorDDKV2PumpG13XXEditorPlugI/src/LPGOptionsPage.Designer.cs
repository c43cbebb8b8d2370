namespace Mivotor.DDK.V2.PumpG13XX.EditorPlugIn
{
	partial class LPGOptionsPage
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LPGOptionsPage));
            this.m_ComboBoxPrimaryChannel = new System.Windows.Forms.ComboBox();
            this.m_RangeLabelPrimaryChannel = new System.Windows.Forms.Label();
            this.m_LabelPrimaryChannel = new System.Windows.Forms.Label();
            this.m_ComboBoxCompressibility = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_RangeLabelCompressibility = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_LabelCompressibility = new System.Windows.Forms.Label();
            this.m_ComboBoxStroke = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_LabelStroke = new System.Windows.Forms.Label();
            this.m_RangeLabelStroke = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.SuspendLayout();
            // 
            // m_ComboBoxPrimaryChannel
            // 
            this.m_ComboBoxPrimaryChannel.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxPrimaryChannel, "m_ComboBoxPrimaryChannel");
            this.m_ComboBoxPrimaryChannel.Name = "m_ComboBoxPrimaryChannel";
            // 
            // m_RangeLabelPrimaryChannel
            // 
            resources.ApplyResources(this.m_RangeLabelPrimaryChannel, "m_RangeLabelPrimaryChannel");
            this.m_RangeLabelPrimaryChannel.Name = "m_RangeLabelPrimaryChannel";
            // 
            // m_LabelPrimaryChannel
            // 
            resources.ApplyResources(this.m_LabelPrimaryChannel, "m_LabelPrimaryChannel");
            this.m_LabelPrimaryChannel.Name = "m_LabelPrimaryChannel";
            // 
            // m_ComboBoxCompressibility
            // 
            this.m_ComboBoxCompressibility.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxCompressibility, "m_ComboBoxCompressibility");
            this.m_ComboBoxCompressibility.Name = "m_ComboBoxCompressibility";
            this.m_ComboBoxCompressibility.SymbolPath = "Compressibility";
            // 
            // m_RangeLabelCompressibility
            // 
            resources.ApplyResources(this.m_RangeLabelCompressibility, "m_RangeLabelCompressibility");
            this.m_RangeLabelCompressibility.Name = "m_RangeLabelCompressibility";
            this.m_RangeLabelCompressibility.SymbolPath = "Compressibility";
            // 
            // m_LabelCompressibility
            // 
            resources.ApplyResources(this.m_LabelCompressibility, "m_LabelCompressibility");
            this.m_LabelCompressibility.Name = "m_LabelCompressibility";
            // 
            // m_ComboBoxStroke
            // 
            this.m_ComboBoxStroke.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxStroke, "m_ComboBoxStroke");
            this.m_ComboBoxStroke.Name = "m_ComboBoxStroke";
            this.m_ComboBoxStroke.SymbolPath = "Stroke";
            // 
            // m_LabelStroke
            // 
            resources.ApplyResources(this.m_LabelStroke, "m_LabelStroke");
            this.m_LabelStroke.Name = "m_LabelStroke";
            // 
            // m_RangeLabelStroke
            // 
            resources.ApplyResources(this.m_RangeLabelStroke, "m_RangeLabelStroke");
            this.m_RangeLabelStroke.Name = "m_RangeLabelStroke";
            this.m_RangeLabelStroke.SymbolPath = "Stroke";
            // 
            // LPGOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_RangeLabelStroke);
            this.Controls.Add(this.m_RangeLabelCompressibility);
            this.Controls.Add(this.m_ComboBoxStroke);
            this.Controls.Add(this.m_ComboBoxCompressibility);
            this.Controls.Add(this.m_LabelStroke);
            this.Controls.Add(this.m_LabelCompressibility);
            this.Controls.Add(this.m_LabelPrimaryChannel);
            this.Controls.Add(this.m_RangeLabelPrimaryChannel);
            this.Controls.Add(this.m_ComboBoxPrimaryChannel);
            this.Name = "LPGOptionsPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		#endregion

        private System.Windows.Forms.ComboBox m_ComboBoxPrimaryChannel;
        private System.Windows.Forms.Label m_RangeLabelPrimaryChannel;
        private System.Windows.Forms.Label m_LabelPrimaryChannel;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxCompressibility;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelCompressibility;
        private System.Windows.Forms.Label m_LabelCompressibility;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxStroke;
        private System.Windows.Forms.Label m_LabelStroke;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelStroke;
    }
}
