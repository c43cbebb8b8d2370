namespace Mivotor.DDK.V2.Bravino.EditorPlugIn
{
	partial class SampleHeaterOvenPage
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleHeaterOvenPage));
			this.separatorLine1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.separatorLine2 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.laOvenTempNom = new System.Windows.Forms.Label();
			this.m_teboOvenTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_labelOvenTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.laMaxOvenTempDev = new System.Windows.Forms.Label();
			this.m_teboOvenMaxTempDev = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_labelOvenMaxTempDev = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_checkboOvenTempControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
			this.m_checkboSampleTempControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
			this.m_labelSamplerMaxTempDev = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_labelSamplerTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_teboSamplerMaxTempDev = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_teboSamplerTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.m_SampleHeaterPanel = new System.Windows.Forms.Panel();
			this.m_OvenPanel = new System.Windows.Forms.Panel();
			this.m_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.m_SampleHeaterPanel.SuspendLayout();
			this.m_OvenPanel.SuspendLayout();
			this.m_FlowLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// separatorLine1
			// 
			this.separatorLine1.BackColor = System.Drawing.Color.Transparent;
			this.separatorLine1.ForeColor = System.Drawing.SystemColors.Desktop;
			this.separatorLine1.LineColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.separatorLine1, "separatorLine1");
			this.separatorLine1.Name = "separatorLine1";
			this.separatorLine1.TabStop = false;
			// 
			// separatorLine2
			// 
			this.separatorLine2.BackColor = System.Drawing.Color.Transparent;
			this.separatorLine2.ForeColor = System.Drawing.SystemColors.Desktop;
			this.separatorLine2.LineColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.separatorLine2, "separatorLine2");
			this.separatorLine2.Name = "separatorLine2";
			this.separatorLine2.TabStop = false;
			// 
			// laOvenTempNom
			// 
			resources.ApplyResources(this.laOvenTempNom, "laOvenTempNom");
			this.laOvenTempNom.Name = "laOvenTempNom";
			// 
			// m_teboOvenTempNominal
			// 
			this.m_teboOvenTempNominal.HasInfoProvider = true;
			resources.ApplyResources(this.m_teboOvenTempNominal, "m_teboOvenTempNominal");
			this.m_teboOvenTempNominal.Name = "m_teboOvenTempNominal";
			this.m_teboOvenTempNominal.SymbolInfoToolTip = null;
			this.m_teboOvenTempNominal.SymbolPath = "ColumnOven.Temperature.Nominal";
			// 
			// m_labelOvenTempNominal
			// 
			resources.ApplyResources(this.m_labelOvenTempNominal, "m_labelOvenTempNominal");
			this.m_labelOvenTempNominal.Name = "m_labelOvenTempNominal";
			this.m_labelOvenTempNominal.SymbolPath = "ColumnOven.Temperature.Nominal";
			// 
			// laMaxOvenTempDev
			// 
			resources.ApplyResources(this.laMaxOvenTempDev, "laMaxOvenTempDev");
			this.laMaxOvenTempDev.Name = "laMaxOvenTempDev";
			// 
			// m_teboOvenMaxTempDev
			// 
			this.m_teboOvenMaxTempDev.HasInfoProvider = true;
			resources.ApplyResources(this.m_teboOvenMaxTempDev, "m_teboOvenMaxTempDev");
			this.m_teboOvenMaxTempDev.Name = "m_teboOvenMaxTempDev";
			this.m_teboOvenMaxTempDev.SymbolInfoToolTip = null;
			this.m_teboOvenMaxTempDev.SymbolPath = "ColumnOven.MaxTempDeviation";
			// 
			// m_labelOvenMaxTempDev
			// 
			resources.ApplyResources(this.m_labelOvenMaxTempDev, "m_labelOvenMaxTempDev");
			this.m_labelOvenMaxTempDev.Name = "m_labelOvenMaxTempDev";
			this.m_labelOvenMaxTempDev.SymbolPath = "ColumnOven.MaxTempDeviation";
			// 
			// m_checkboOvenTempControl
			// 
			resources.ApplyResources(this.m_checkboOvenTempControl, "m_checkboOvenTempControl");
			this.m_checkboOvenTempControl.Name = "m_checkboOvenTempControl";
			this.m_checkboOvenTempControl.SymbolPath = "ColumnOven.TempCtrl";
			this.m_checkboOvenTempControl.UseVisualStyleBackColor = true;
			// 
			// m_checkboSampleTempControl
			// 
			resources.ApplyResources(this.m_checkboSampleTempControl, "m_checkboSampleTempControl");
			this.m_checkboSampleTempControl.Name = "m_checkboSampleTempControl";
			this.m_checkboSampleTempControl.SymbolPath = "SampleHeater.TempCtrl";
			this.m_checkboSampleTempControl.UseVisualStyleBackColor = true;
			// 
			// m_labelSamplerMaxTempDev
			// 
			resources.ApplyResources(this.m_labelSamplerMaxTempDev, "m_labelSamplerMaxTempDev");
			this.m_labelSamplerMaxTempDev.Name = "m_labelSamplerMaxTempDev";
			this.m_labelSamplerMaxTempDev.SymbolPath = "SampleHeater.MaxTempDeviation";
			// 
			// m_labelSamplerTempNominal
			// 
			resources.ApplyResources(this.m_labelSamplerTempNominal, "m_labelSamplerTempNominal");
			this.m_labelSamplerTempNominal.Name = "m_labelSamplerTempNominal";
			this.m_labelSamplerTempNominal.SymbolPath = "SampleHeater.Temperature.Nominal";
			// 
			// m_teboSamplerMaxTempDev
			// 
			this.m_teboSamplerMaxTempDev.HasInfoProvider = true;
			resources.ApplyResources(this.m_teboSamplerMaxTempDev, "m_teboSamplerMaxTempDev");
			this.m_teboSamplerMaxTempDev.Name = "m_teboSamplerMaxTempDev";
			this.m_teboSamplerMaxTempDev.SymbolInfoToolTip = null;
			this.m_teboSamplerMaxTempDev.SymbolPath = "SampleHeater.MaxTempDeviation";
			// 
			// m_teboSamplerTempNominal
			// 
			this.m_teboSamplerTempNominal.HasInfoProvider = true;
			resources.ApplyResources(this.m_teboSamplerTempNominal, "m_teboSamplerTempNominal");
			this.m_teboSamplerTempNominal.Name = "m_teboSamplerTempNominal";
			this.m_teboSamplerTempNominal.SymbolInfoToolTip = null;
			this.m_teboSamplerTempNominal.SymbolPath = "SampleHeater.Temperature.Nominal";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// m_SampleHeaterPanel
			// 
			this.m_SampleHeaterPanel.Controls.Add(this.m_checkboSampleTempControl);
			this.m_SampleHeaterPanel.Controls.Add(this.m_labelSamplerMaxTempDev);
			this.m_SampleHeaterPanel.Controls.Add(this.m_labelSamplerTempNominal);
			this.m_SampleHeaterPanel.Controls.Add(this.m_teboSamplerMaxTempDev);
			this.m_SampleHeaterPanel.Controls.Add(this.m_teboSamplerTempNominal);
			this.m_SampleHeaterPanel.Controls.Add(this.label1);
			this.m_SampleHeaterPanel.Controls.Add(this.label2);
			this.m_SampleHeaterPanel.Controls.Add(this.separatorLine2);
			resources.ApplyResources(this.m_SampleHeaterPanel, "m_SampleHeaterPanel");
			this.m_SampleHeaterPanel.Name = "m_SampleHeaterPanel";
			// 
			// m_OvenPanel
			// 
			this.m_OvenPanel.Controls.Add(this.m_checkboOvenTempControl);
			this.m_OvenPanel.Controls.Add(this.m_labelOvenMaxTempDev);
			this.m_OvenPanel.Controls.Add(this.m_labelOvenTempNominal);
			this.m_OvenPanel.Controls.Add(this.m_teboOvenMaxTempDev);
			this.m_OvenPanel.Controls.Add(this.m_teboOvenTempNominal);
			this.m_OvenPanel.Controls.Add(this.laMaxOvenTempDev);
			this.m_OvenPanel.Controls.Add(this.laOvenTempNom);
			this.m_OvenPanel.Controls.Add(this.separatorLine1);
			resources.ApplyResources(this.m_OvenPanel, "m_OvenPanel");
			this.m_OvenPanel.Name = "m_OvenPanel";
			// 
			// m_FlowLayoutPanel
			// 
			resources.ApplyResources(this.m_FlowLayoutPanel, "m_FlowLayoutPanel");
			this.m_FlowLayoutPanel.Controls.Add(this.m_OvenPanel);
			this.m_FlowLayoutPanel.Controls.Add(this.m_SampleHeaterPanel);
			this.m_FlowLayoutPanel.Name = "m_FlowLayoutPanel";
			// 
			// SampleHeaterOvenPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_FlowLayoutPanel);
			this.Name = "SampleHeaterOvenPage";
			this.m_SampleHeaterPanel.ResumeLayout(false);
			this.m_SampleHeaterPanel.PerformLayout();
			this.m_OvenPanel.ResumeLayout(false);
			this.m_OvenPanel.PerformLayout();
			this.m_FlowLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLine1;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLine2;
		private System.Windows.Forms.Label laOvenTempNom;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_teboOvenTempNominal;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_labelOvenTempNominal;
		private System.Windows.Forms.Label laMaxOvenTempDev;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_teboOvenMaxTempDev;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_labelOvenMaxTempDev;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox m_checkboOvenTempControl;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox m_checkboSampleTempControl;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_labelSamplerMaxTempDev;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel m_labelSamplerTempNominal;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_teboSamplerMaxTempDev;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_teboSamplerTempNominal;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel m_SampleHeaterPanel;
		private System.Windows.Forms.Panel m_OvenPanel;
		private System.Windows.Forms.FlowLayoutPanel m_FlowLayoutPanel;
	}
}
