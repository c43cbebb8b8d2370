namespace Mivotor.DDK.V2.PumpG13XX.EditorPlugIn
{
	partial class HPGOptionsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPGOptionsPage));
            this.m_ComboBoxCompressibilityLeftPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_ComboBoxStrokeLeftPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_ComboBoxSolventLeftPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_SeparatorLineLeftPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.m_RangeLabelCompressibilityLeftPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_RangeLabelStrokeLeftPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_RangeLabelSolventLeftPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_LabelCompressibilityLeftPump = new System.Windows.Forms.Label();
            this.m_LabelStrokeLeftPump = new System.Windows.Forms.Label();
            this.m_LabelSolventLeftPump = new System.Windows.Forms.Label();
            this.m_ComboBoxCompressibilityRightPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_ComboBoxStrokeRightPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_ComboBoxSolventRightPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.m_SeparatorLineRightPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.m_RangeLabelCompressibilityRightPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_RangeLabelStrokeRightPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_RangeLabelSolventRightPump = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.m_LabelCompressibilityRightPump = new System.Windows.Forms.Label();
            this.m_LabelStrokeRightPump = new System.Windows.Forms.Label();
            this.m_LabelSolventRightPump = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_ComboBoxCompressibilityLeftPump
            // 
            this.m_ComboBoxCompressibilityLeftPump.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxCompressibilityLeftPump, "m_ComboBoxCompressibilityLeftPump");
            this.m_ComboBoxCompressibilityLeftPump.Name = "m_ComboBoxCompressibilityLeftPump";
            this.m_ComboBoxCompressibilityLeftPump.SymbolPath = "CompressibilityLeftPump";
            // 
            // m_ComboBoxStrokeLeftPump
            // 
            this.m_ComboBoxStrokeLeftPump.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxStrokeLeftPump, "m_ComboBoxStrokeLeftPump");
            this.m_ComboBoxStrokeLeftPump.Name = "m_ComboBoxStrokeLeftPump";
            this.m_ComboBoxStrokeLeftPump.SymbolPath = "StrokeLeftPump";
            // 
            // m_ComboBoxSolventLeftPump
            // 
            this.m_ComboBoxSolventLeftPump.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxSolventLeftPump, "m_ComboBoxSolventLeftPump");
            this.m_ComboBoxSolventLeftPump.Name = "m_ComboBoxSolventLeftPump";
            this.m_ComboBoxSolventLeftPump.SymbolPath = "SolventLeftPump";
            // 
            // m_SeparatorLineLeftPump
            // 
            this.m_SeparatorLineLeftPump.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorLineLeftPump.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.m_SeparatorLineLeftPump.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.m_SeparatorLineLeftPump, "m_SeparatorLineLeftPump");
            this.m_SeparatorLineLeftPump.Name = "m_SeparatorLineLeftPump";
            this.m_SeparatorLineLeftPump.TabStop = false;
            // 
            // m_RangeLabelCompressibilityLeftPump
            // 
            resources.ApplyResources(this.m_RangeLabelCompressibilityLeftPump, "m_RangeLabelCompressibilityLeftPump");
            this.m_RangeLabelCompressibilityLeftPump.Name = "m_RangeLabelCompressibilityLeftPump";
            this.m_RangeLabelCompressibilityLeftPump.SymbolPath = "CompressibilityLeftPump";
            // 
            // m_RangeLabelStrokeLeftPump
            // 
            resources.ApplyResources(this.m_RangeLabelStrokeLeftPump, "m_RangeLabelStrokeLeftPump");
            this.m_RangeLabelStrokeLeftPump.Name = "m_RangeLabelStrokeLeftPump";
            this.m_RangeLabelStrokeLeftPump.SymbolPath = "StrokeLeftPump";
            // 
            // m_RangeLabelSolventLeftPump
            // 
            resources.ApplyResources(this.m_RangeLabelSolventLeftPump, "m_RangeLabelSolventLeftPump");
            this.m_RangeLabelSolventLeftPump.Name = "m_RangeLabelSolventLeftPump";
            this.m_RangeLabelSolventLeftPump.SymbolPath = "SolventLeftPump";
            // 
            // m_LabelCompressibilityLeftPump
            // 
            resources.ApplyResources(this.m_LabelCompressibilityLeftPump, "m_LabelCompressibilityLeftPump");
            this.m_LabelCompressibilityLeftPump.Name = "m_LabelCompressibilityLeftPump";
            // 
            // m_LabelStrokeLeftPump
            // 
            resources.ApplyResources(this.m_LabelStrokeLeftPump, "m_LabelStrokeLeftPump");
            this.m_LabelStrokeLeftPump.Name = "m_LabelStrokeLeftPump";
            // 
            // m_LabelSolventLeftPump
            // 
            resources.ApplyResources(this.m_LabelSolventLeftPump, "m_LabelSolventLeftPump");
            this.m_LabelSolventLeftPump.Name = "m_LabelSolventLeftPump";

            // 
            // m_ComboBoxCompressibilityRightPump
            // 
            this.m_ComboBoxCompressibilityRightPump.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxCompressibilityRightPump, "m_ComboBoxCompressibilityRightPump");
            this.m_ComboBoxCompressibilityRightPump.Name = "m_ComboBoxCompressibilityRightPump";
            this.m_ComboBoxCompressibilityRightPump.SymbolPath = "CompressibilityRightPump";
            // 
            // m_ComboBoxStrokeRightPump
            // 
            this.m_ComboBoxStrokeRightPump.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxStrokeRightPump, "m_ComboBoxStrokeRightPump");
            this.m_ComboBoxStrokeRightPump.Name = "m_ComboBoxStrokeRightPump";
            this.m_ComboBoxStrokeRightPump.SymbolPath = "StrokeRightPump";
            // 
            // m_ComboBoxSolventRightPump
            // 
            this.m_ComboBoxSolventRightPump.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxSolventRightPump, "m_ComboBoxSolventRightPump");
            this.m_ComboBoxSolventRightPump.Name = "m_ComboBoxSolventRightPump";
            this.m_ComboBoxSolventRightPump.SymbolPath = "SolventRightPump";
            // 
            // m_SeparatorLineRightPump
            // 
            this.m_SeparatorLineRightPump.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorLineRightPump.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.m_SeparatorLineRightPump.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.m_SeparatorLineRightPump, "m_SeparatorLineRightPump");
            this.m_SeparatorLineRightPump.Name = "m_SeparatorLineRightPump";
            this.m_SeparatorLineRightPump.TabStop = false;
            // 
            // m_RangeLabelCompressibilityRightPump
            // 
            resources.ApplyResources(this.m_RangeLabelCompressibilityRightPump, "m_RangeLabelCompressibilityRightPump");
            this.m_RangeLabelCompressibilityRightPump.Name = "m_RangeLabelCompressibilityRightPump";
            this.m_RangeLabelCompressibilityRightPump.SymbolPath = "CompressibilityRightPump";
            // 
            // m_RangeLabelStrokeRightPump
            // 
            resources.ApplyResources(this.m_RangeLabelStrokeRightPump, "m_RangeLabelStrokeRightPump");
            this.m_RangeLabelStrokeRightPump.Name = "m_RangeLabelStrokeRightPump";
            this.m_RangeLabelStrokeRightPump.SymbolPath = "StrokeRightPump";
            // 
            // m_RangeLabelSolventRightPump
            // 
            resources.ApplyResources(this.m_RangeLabelSolventRightPump, "m_RangeLabelSolventRightPump");
            this.m_RangeLabelSolventRightPump.Name = "m_RangeLabelSolventRightPump";
            this.m_RangeLabelSolventRightPump.SymbolPath = "SolventRightPump";
            // 
            // m_LabelCompressibilityRightPump
            // 
            resources.ApplyResources(this.m_LabelCompressibilityRightPump, "m_LabelCompressibilityRightPump");
            this.m_LabelCompressibilityRightPump.Name = "m_LabelCompressibilityRightPump";
            // 
            // m_LabelStrokeRightPump
            // 
            resources.ApplyResources(this.m_LabelStrokeRightPump, "m_LabelStrokeRightPump");
            this.m_LabelStrokeRightPump.Name = "m_LabelStrokeRightPump";
            // 
            // m_LabelSolventRightPump
            // 
            resources.ApplyResources(this.m_LabelSolventRightPump, "m_LabelSolventRightPump");
            this.m_LabelSolventRightPump.Name = "m_LabelSolventRightPump";
            // 
            // HPGOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_LabelSolventRightPump);
            this.Controls.Add(this.m_LabelSolventLeftPump);
            this.Controls.Add(this.m_LabelStrokeRightPump);
            this.Controls.Add(this.m_LabelStrokeLeftPump);
            this.Controls.Add(this.m_LabelCompressibilityRightPump);
            this.Controls.Add(this.m_LabelCompressibilityLeftPump);
            this.Controls.Add(this.m_RangeLabelSolventRightPump);
            this.Controls.Add(this.m_RangeLabelSolventLeftPump);
            this.Controls.Add(this.m_RangeLabelStrokeRightPump);
            this.Controls.Add(this.m_RangeLabelStrokeLeftPump);
            this.Controls.Add(this.m_RangeLabelCompressibilityRightPump);
            this.Controls.Add(this.m_RangeLabelCompressibilityLeftPump);
            this.Controls.Add(this.m_SeparatorLineRightPump);
            this.Controls.Add(this.m_ComboBoxSolventRightPump);
            this.Controls.Add(this.m_SeparatorLineLeftPump);
            this.Controls.Add(this.m_ComboBoxStrokeRightPump);
            this.Controls.Add(this.m_ComboBoxSolventLeftPump);
            this.Controls.Add(this.m_ComboBoxCompressibilityRightPump);
            this.Controls.Add(this.m_ComboBoxStrokeLeftPump);
            this.Controls.Add(this.m_ComboBoxCompressibilityLeftPump);
            this.Name = "HPGOptionsPage";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		#region Components
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxCompressibilityLeftPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxStrokeLeftPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxSolventLeftPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine m_SeparatorLineLeftPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelCompressibilityLeftPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelStrokeLeftPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelSolventLeftPump;
        private System.Windows.Forms.Label m_LabelCompressibilityLeftPump;
        private System.Windows.Forms.Label m_LabelStrokeLeftPump;
        private System.Windows.Forms.Label m_LabelSolventLeftPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxCompressibilityRightPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxStrokeRightPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox m_ComboBoxSolventRightPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine m_SeparatorLineRightPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelCompressibilityRightPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelStrokeRightPump;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_RangeLabelSolventRightPump;
        private System.Windows.Forms.Label m_LabelCompressibilityRightPump;
        private System.Windows.Forms.Label m_LabelStrokeRightPump;
        private System.Windows.Forms.Label m_LabelSolventRightPump;
		#endregion

    }
}
