namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
	partial class TriPlusGCSamplingPage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriPlusGCSamplingPage));
            this.labelFillStrokes = new System.Windows.Forms.Label();
            this.pStepNumericUpDoFillStrokes = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown();
            this.pStepTeBoFillVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.pRangeLabelFillVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelFillVolume = new System.Windows.Forms.Label();
            this.labelAirVolume = new System.Windows.Forms.Label();
            this.pRangeLabelAirVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoAirVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelPullupDelay = new System.Windows.Forms.Label();
            this.pRangeLabelPullupDelay = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.propertyRangeLabel1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelDelayBubbleElim = new System.Windows.Forms.Label();
            this.separatorLineViscousHandling = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.pStepCoBoPullupDelay = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoDelayBubbleElim = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoSampleDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.labelSampleDepth = new System.Windows.Forms.Label();
            this.pRangeLabelSampleDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pRangeLabelDrawSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelDrawSpeed = new System.Windows.Forms.Label();
            this.pStepCoBoDrawSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.separatorLineAdvanced = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelBubbleEliminationSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelBubbleEliminationSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoBubbleEliminationSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelDelayBetweenStrokes = new System.Windows.Forms.Label();
            this.pRangeLabelDelayBetweenStrokes = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoDelayBetweenStrokes = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelDownSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelDownSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoDownSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.checkBoxUseAdvancedSettings = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoFillStrokes)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFillStrokes
            // 
            resources.ApplyResources(this.labelFillStrokes, "labelFillStrokes");
            this.labelFillStrokes.Name = "labelFillStrokes";
            // 
            // pStepNumericUpDoFillStrokes
            // 
            resources.ApplyResources(this.pStepNumericUpDoFillStrokes, "pStepNumericUpDoFillStrokes");
            this.pStepNumericUpDoFillStrokes.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.pStepNumericUpDoFillStrokes.Name = "pStepNumericUpDoFillStrokes";
            this.pStepNumericUpDoFillStrokes.SymbolPath = "FillStrokes";
            // 
            // pStepTeBoFillVolume
            // 
            resources.ApplyResources(this.pStepTeBoFillVolume, "pStepTeBoFillVolume");
            this.pStepTeBoFillVolume.Name = "pStepTeBoFillVolume";
            this.pStepTeBoFillVolume.SymbolPath = "FillVolume";
            // 
            // pRangeLabelFillVolume
            // 
            resources.ApplyResources(this.pRangeLabelFillVolume, "pRangeLabelFillVolume");
            this.pRangeLabelFillVolume.Name = "pRangeLabelFillVolume";
            this.pRangeLabelFillVolume.SymbolPath = "FillVolume";
            // 
            // labelFillVolume
            // 
            resources.ApplyResources(this.labelFillVolume, "labelFillVolume");
            this.labelFillVolume.Name = "labelFillVolume";
            // 
            // labelAirVolume
            // 
            resources.ApplyResources(this.labelAirVolume, "labelAirVolume");
            this.labelAirVolume.Name = "labelAirVolume";
            // 
            // pRangeLabelAirVolume
            // 
            resources.ApplyResources(this.pRangeLabelAirVolume, "pRangeLabelAirVolume");
            this.pRangeLabelAirVolume.Name = "pRangeLabelAirVolume";
            this.pRangeLabelAirVolume.SymbolPath = "AirVolume";
            // 
            // pStepTeBoAirVolume
            // 
            resources.ApplyResources(this.pStepTeBoAirVolume, "pStepTeBoAirVolume");
            this.pStepTeBoAirVolume.Name = "pStepTeBoAirVolume";
            this.pStepTeBoAirVolume.SymbolPath = "AirVolume";
            // 
            // labelPullupDelay
            // 
            resources.ApplyResources(this.labelPullupDelay, "labelPullupDelay");
            this.labelPullupDelay.Name = "labelPullupDelay";
            // 
            // pRangeLabelPullupDelay
            // 
            resources.ApplyResources(this.pRangeLabelPullupDelay, "pRangeLabelPullupDelay");
            this.pRangeLabelPullupDelay.Name = "pRangeLabelPullupDelay";
            this.pRangeLabelPullupDelay.SymbolPath = "PullupDelay";
            // 
            // propertyRangeLabel1
            // 
            resources.ApplyResources(this.propertyRangeLabel1, "propertyRangeLabel1");
            this.propertyRangeLabel1.Name = "propertyRangeLabel1";
            this.propertyRangeLabel1.SymbolPath = "DelayAfterBubbleElimination";
            // 
            // labelDelayBubbleElim
            // 
            resources.ApplyResources(this.labelDelayBubbleElim, "labelDelayBubbleElim");
            this.labelDelayBubbleElim.Name = "labelDelayBubbleElim";
            // 
            // separatorLineViscousHandling
            // 
            this.separatorLineViscousHandling.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineViscousHandling.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineViscousHandling, "separatorLineViscousHandling");
            this.separatorLineViscousHandling.Name = "separatorLineViscousHandling";
            this.separatorLineViscousHandling.TabStop = false;
            // 
            // pStepCoBoPullupDelay
            // 
            this.pStepCoBoPullupDelay.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPullupDelay, "pStepCoBoPullupDelay");
            this.pStepCoBoPullupDelay.Name = "pStepCoBoPullupDelay";
            this.pStepCoBoPullupDelay.SymbolPath = "PullupDelay";
            // 
            // pStepCoBoDelayBubbleElim
            // 
            this.pStepCoBoDelayBubbleElim.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoDelayBubbleElim, "pStepCoBoDelayBubbleElim");
            this.pStepCoBoDelayBubbleElim.Name = "pStepCoBoDelayBubbleElim";
            this.pStepCoBoDelayBubbleElim.SymbolPath = "DelayAfterBubbleElimination";
            // 
            // pStepCoBoSampleDepth
            // 
            this.pStepCoBoSampleDepth.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoSampleDepth, "pStepCoBoSampleDepth");
            this.pStepCoBoSampleDepth.Name = "pStepCoBoSampleDepth";
            this.pStepCoBoSampleDepth.SymbolPath = "SampleDepth";
            // 
            // labelSampleDepth
            // 
            resources.ApplyResources(this.labelSampleDepth, "labelSampleDepth");
            this.labelSampleDepth.Name = "labelSampleDepth";
            // 
            // pRangeLabelSampleDepth
            // 
            resources.ApplyResources(this.pRangeLabelSampleDepth, "pRangeLabelSampleDepth");
            this.pRangeLabelSampleDepth.Name = "pRangeLabelSampleDepth";
            this.pRangeLabelSampleDepth.SymbolPath = "SampleDepth";
            // 
            // pRangeLabelDrawSpeed
            // 
            resources.ApplyResources(this.pRangeLabelDrawSpeed, "pRangeLabelDrawSpeed");
            this.pRangeLabelDrawSpeed.Name = "pRangeLabelDrawSpeed";
            this.pRangeLabelDrawSpeed.SymbolPath = "DrawSpeed";
            // 
            // labelDrawSpeed
            // 
            resources.ApplyResources(this.labelDrawSpeed, "labelDrawSpeed");
            this.labelDrawSpeed.Name = "labelDrawSpeed";
            // 
            // pStepCoBoDrawSpeed
            // 
            this.pStepCoBoDrawSpeed.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoDrawSpeed, "pStepCoBoDrawSpeed");
            this.pStepCoBoDrawSpeed.Name = "pStepCoBoDrawSpeed";
            this.pStepCoBoDrawSpeed.SymbolPath = "DrawSpeed";
            // 
            // separatorLineAdvanced
            // 
            this.separatorLineAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineAdvanced.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineAdvanced, "separatorLineAdvanced");
            this.separatorLineAdvanced.Name = "separatorLineAdvanced";
            this.separatorLineAdvanced.TabStop = false;
            // 
            // labelBubbleEliminationSpeed
            // 
            resources.ApplyResources(this.labelBubbleEliminationSpeed, "labelBubbleEliminationSpeed");
            this.labelBubbleEliminationSpeed.Name = "labelBubbleEliminationSpeed";
            // 
            // pRangeLabelBubbleEliminationSpeed
            // 
            resources.ApplyResources(this.pRangeLabelBubbleEliminationSpeed, "pRangeLabelBubbleEliminationSpeed");
            this.pRangeLabelBubbleEliminationSpeed.Name = "pRangeLabelBubbleEliminationSpeed";
            this.pRangeLabelBubbleEliminationSpeed.SymbolPath = "BubbleEliminationSpeed";
            // 
            // pStepTeBoBubbleEliminationSpeed
            // 
            resources.ApplyResources(this.pStepTeBoBubbleEliminationSpeed, "pStepTeBoBubbleEliminationSpeed");
            this.pStepTeBoBubbleEliminationSpeed.Name = "pStepTeBoBubbleEliminationSpeed";
            this.pStepTeBoBubbleEliminationSpeed.SymbolPath = "BubbleEliminationSpeed";
            // 
            // labelDelayBetweenStrokes
            // 
            resources.ApplyResources(this.labelDelayBetweenStrokes, "labelDelayBetweenStrokes");
            this.labelDelayBetweenStrokes.Name = "labelDelayBetweenStrokes";
            // 
            // pRangeLabelDelayBetweenStrokes
            // 
            resources.ApplyResources(this.pRangeLabelDelayBetweenStrokes, "pRangeLabelDelayBetweenStrokes");
            this.pRangeLabelDelayBetweenStrokes.Name = "pRangeLabelDelayBetweenStrokes";
            this.pRangeLabelDelayBetweenStrokes.SymbolPath = "DelayBetweenStrokes";
            // 
            // pStepTeBoDelayBetweenStrokes
            // 
            this.pStepTeBoDelayBetweenStrokes.AcceptsReturn = true;
            resources.ApplyResources(this.pStepTeBoDelayBetweenStrokes, "pStepTeBoDelayBetweenStrokes");
            this.pStepTeBoDelayBetweenStrokes.Name = "pStepTeBoDelayBetweenStrokes";
            this.pStepTeBoDelayBetweenStrokes.SymbolPath = "DelayBetweenStrokes";
            // 
            // labelDownSpeed
            // 
            resources.ApplyResources(this.labelDownSpeed, "labelDownSpeed");
            this.labelDownSpeed.Name = "labelDownSpeed";
            // 
            // pRangeLabelDownSpeed
            // 
            resources.ApplyResources(this.pRangeLabelDownSpeed, "pRangeLabelDownSpeed");
            this.pRangeLabelDownSpeed.Name = "pRangeLabelDownSpeed";
            this.pRangeLabelDownSpeed.SymbolPath = "DownSpeed";
            // 
            // pStepTeBoDownSpeed
            // 
            this.pStepTeBoDownSpeed.AcceptsReturn = true;
            resources.ApplyResources(this.pStepTeBoDownSpeed, "pStepTeBoDownSpeed");
            this.pStepTeBoDownSpeed.Name = "pStepTeBoDownSpeed";
            this.pStepTeBoDownSpeed.SymbolPath = "DownSpeed";
            // 
            // checkBoxUseAdvancedSettings
            // 
            resources.ApplyResources(this.checkBoxUseAdvancedSettings, "checkBoxUseAdvancedSettings");
            this.checkBoxUseAdvancedSettings.Name = "checkBoxUseAdvancedSettings";
            this.checkBoxUseAdvancedSettings.ThreeState = true;
            this.checkBoxUseAdvancedSettings.UseVisualStyleBackColor = true;
            this.checkBoxUseAdvancedSettings.CheckedChanged += new System.EventHandler(this.checkBoxUseAdvancedSettings_CheckedChanged);
            // 
            // TriPlusGCSamplingPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxUseAdvancedSettings);
            this.Controls.Add(this.labelDownSpeed);
            this.Controls.Add(this.pRangeLabelDownSpeed);
            this.Controls.Add(this.pStepTeBoDownSpeed);
            this.Controls.Add(this.labelDelayBetweenStrokes);
            this.Controls.Add(this.pRangeLabelDelayBetweenStrokes);
            this.Controls.Add(this.pStepTeBoDelayBetweenStrokes);
            this.Controls.Add(this.labelBubbleEliminationSpeed);
            this.Controls.Add(this.pRangeLabelBubbleEliminationSpeed);
            this.Controls.Add(this.pStepTeBoBubbleEliminationSpeed);
            this.Controls.Add(this.separatorLineAdvanced);
            this.Controls.Add(this.pRangeLabelDrawSpeed);
            this.Controls.Add(this.labelDrawSpeed);
            this.Controls.Add(this.pStepCoBoDrawSpeed);
            this.Controls.Add(this.pRangeLabelSampleDepth);
            this.Controls.Add(this.labelSampleDepth);
            this.Controls.Add(this.pStepCoBoSampleDepth);
            this.Controls.Add(this.pStepCoBoDelayBubbleElim);
            this.Controls.Add(this.pStepCoBoPullupDelay);
            this.Controls.Add(this.separatorLineViscousHandling);
            this.Controls.Add(this.propertyRangeLabel1);
            this.Controls.Add(this.labelDelayBubbleElim);
            this.Controls.Add(this.pRangeLabelPullupDelay);
            this.Controls.Add(this.labelPullupDelay);
            this.Controls.Add(this.labelAirVolume);
            this.Controls.Add(this.pRangeLabelAirVolume);
            this.Controls.Add(this.pStepTeBoAirVolume);
            this.Controls.Add(this.labelFillVolume);
            this.Controls.Add(this.pRangeLabelFillVolume);
            this.Controls.Add(this.pStepTeBoFillVolume);
            this.Controls.Add(this.labelFillStrokes);
            this.Controls.Add(this.pStepNumericUpDoFillStrokes);
            this.Name = "TriPlusGCSamplingPage";
            this.Enter += new System.EventHandler(this.TriPlusGCSamplingPage_Enter);
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoFillStrokes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private System.Windows.Forms.Label labelFillStrokes;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown pStepNumericUpDoFillStrokes;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoFillVolume;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelFillVolume;
		private System.Windows.Forms.Label labelFillVolume;
		private System.Windows.Forms.Label labelAirVolume;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelAirVolume;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoAirVolume;
		private System.Windows.Forms.Label labelPullupDelay;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPullupDelay;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel propertyRangeLabel1;
		private System.Windows.Forms.Label labelDelayBubbleElim;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineViscousHandling;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPullupDelay;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoDelayBubbleElim;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoSampleDepth;
		private System.Windows.Forms.Label labelSampleDepth;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelSampleDepth;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelDrawSpeed;
		private System.Windows.Forms.Label labelDrawSpeed;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoDrawSpeed;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineAdvanced;
		private System.Windows.Forms.Label labelBubbleEliminationSpeed;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelBubbleEliminationSpeed;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoBubbleEliminationSpeed;
		private System.Windows.Forms.Label labelDelayBetweenStrokes;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelDelayBetweenStrokes;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoDelayBetweenStrokes;
		private System.Windows.Forms.Label labelDownSpeed;
		private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelDownSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoDownSpeed;
        private System.Windows.Forms.CheckBox checkBoxUseAdvancedSettings;
	}
}
