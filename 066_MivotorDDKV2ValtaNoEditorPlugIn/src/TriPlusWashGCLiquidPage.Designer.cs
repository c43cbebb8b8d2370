namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    partial class TriPlusWashGCLiquidPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriPlusWashGCLiquidPage));
            this.separatorLineGeneral = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelWashSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelWashSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoWashSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelWashDepth = new System.Windows.Forms.Label();
            this.pRangeLabelWashDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoWashDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelWasteDepth = new System.Windows.Forms.Label();
            this.pRangeLabelWasteDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoWasteDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.separatorLinePreWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelPreWashVolume = new System.Windows.Forms.Label();
            this.pRangeLabelPreWashVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoPreWashVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelPreWash = new System.Windows.Forms.Label();
            this.labelPreWashSequence = new System.Windows.Forms.Label();
            this.pStepCoBoPreWashSolvent1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoPreWashSolvent2 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoPreWashSolvent3 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoPreWashSolvent4 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.separatorLineSampleWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelSampleWash = new System.Windows.Forms.Label();
            this.pStepNumericUpDoSampleWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown();
            this.labelSampleWashVolume = new System.Windows.Forms.Label();
            this.pRangeLabelSampleWashVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoSampleWashVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.pStepCoBoPostWashSolvent4 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoPostWashSolvent3 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoPostWashSolvent2 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pStepCoBoPostWashSolvent1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.labelPostWashSequence = new System.Windows.Forms.Label();
            this.labelPostWash = new System.Windows.Forms.Label();
            this.pStepNumericUpDoPostWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown();
            this.labelPostWashVolume = new System.Windows.Forms.Label();
            this.pStepTeBoPostWashVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.separatorLinePostWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.pRangeLabelPostWashVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepCoBoWashMode = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.labelWashMode = new System.Windows.Forms.Label();
            this.propertyRangeLabel1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepNumericUpDoPreWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoSampleWash)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoPostWash)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoPreWash)).BeginInit();
            this.SuspendLayout();
            // 
            // separatorLineGeneral
            // 
            this.separatorLineGeneral.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineGeneral.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineGeneral, "separatorLineGeneral");
            this.separatorLineGeneral.Name = "separatorLineGeneral";
            this.separatorLineGeneral.TabStop = false;
            // 
            // labelWashSpeed
            // 
            resources.ApplyResources(this.labelWashSpeed, "labelWashSpeed");
            this.labelWashSpeed.Name = "labelWashSpeed";
            // 
            // pRangeLabelWashSpeed
            // 
            resources.ApplyResources(this.pRangeLabelWashSpeed, "pRangeLabelWashSpeed");
            this.pRangeLabelWashSpeed.Name = "pRangeLabelWashSpeed";
            this.pRangeLabelWashSpeed.SymbolPath = "WashSpeed";
            // 
            // pStepTeBoWashSpeed
            // 
            resources.ApplyResources(this.pStepTeBoWashSpeed, "pStepTeBoWashSpeed");
            this.pStepTeBoWashSpeed.Name = "pStepTeBoWashSpeed";
            this.pStepTeBoWashSpeed.SymbolPath = "WashSpeed";
            // 
            // labelWashDepth
            // 
            resources.ApplyResources(this.labelWashDepth, "labelWashDepth");
            this.labelWashDepth.Name = "labelWashDepth";
            // 
            // pRangeLabelWashDepth
            // 
            resources.ApplyResources(this.pRangeLabelWashDepth, "pRangeLabelWashDepth");
            this.pRangeLabelWashDepth.Name = "pRangeLabelWashDepth";
            this.pRangeLabelWashDepth.SymbolPath = "WashDepth";
            // 
            // pStepTeBoWashDepth
            // 
            resources.ApplyResources(this.pStepTeBoWashDepth, "pStepTeBoWashDepth");
            this.pStepTeBoWashDepth.Name = "pStepTeBoWashDepth";
            this.pStepTeBoWashDepth.SymbolPath = "WashDepth";
            // 
            // labelWasteDepth
            // 
            resources.ApplyResources(this.labelWasteDepth, "labelWasteDepth");
            this.labelWasteDepth.Name = "labelWasteDepth";
            // 
            // pRangeLabelWasteDepth
            // 
            resources.ApplyResources(this.pRangeLabelWasteDepth, "pRangeLabelWasteDepth");
            this.pRangeLabelWasteDepth.Name = "pRangeLabelWasteDepth";
            this.pRangeLabelWasteDepth.SymbolPath = "WasteDepth";
            // 
            // pStepTeBoWasteDepth
            // 
            resources.ApplyResources(this.pStepTeBoWasteDepth, "pStepTeBoWasteDepth");
            this.pStepTeBoWasteDepth.Name = "pStepTeBoWasteDepth";
            this.pStepTeBoWasteDepth.SymbolPath = "WasteDepth";
            // 
            // separatorLinePreWash
            // 
            this.separatorLinePreWash.BackColor = System.Drawing.Color.Transparent;
            this.separatorLinePreWash.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLinePreWash, "separatorLinePreWash");
            this.separatorLinePreWash.Name = "separatorLinePreWash";
            this.separatorLinePreWash.TabStop = false;
            // 
            // labelPreWashVolume
            // 
            resources.ApplyResources(this.labelPreWashVolume, "labelPreWashVolume");
            this.labelPreWashVolume.Name = "labelPreWashVolume";
            // 
            // pRangeLabelPreWashVolume
            // 
            resources.ApplyResources(this.pRangeLabelPreWashVolume, "pRangeLabelPreWashVolume");
            this.pRangeLabelPreWashVolume.Name = "pRangeLabelPreWashVolume";
            this.pRangeLabelPreWashVolume.SymbolPath = "PreWashVolume";
            // 
            // pStepTeBoPreWashVolume
            // 
            resources.ApplyResources(this.pStepTeBoPreWashVolume, "pStepTeBoPreWashVolume");
            this.pStepTeBoPreWashVolume.Name = "pStepTeBoPreWashVolume";
            this.pStepTeBoPreWashVolume.SymbolPath = "PreWashVolume";
            // 
            // labelPreWash
            // 
            resources.ApplyResources(this.labelPreWash, "labelPreWash");
            this.labelPreWash.Name = "labelPreWash";
            // 
            // labelPreWashSequence
            // 
            resources.ApplyResources(this.labelPreWashSequence, "labelPreWashSequence");
            this.labelPreWashSequence.Name = "labelPreWashSequence";
            // 
            // pStepCoBoPreWashSolvent1
            // 
            this.pStepCoBoPreWashSolvent1.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPreWashSolvent1, "pStepCoBoPreWashSolvent1");
            this.pStepCoBoPreWashSolvent1.Name = "pStepCoBoPreWashSolvent1";
            this.pStepCoBoPreWashSolvent1.SymbolPath = "PreWashSolvent1";
            // 
            // pStepCoBoPreWashSolvent2
            // 
            this.pStepCoBoPreWashSolvent2.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPreWashSolvent2, "pStepCoBoPreWashSolvent2");
            this.pStepCoBoPreWashSolvent2.Name = "pStepCoBoPreWashSolvent2";
            this.pStepCoBoPreWashSolvent2.SymbolPath = "PreWashSolvent2";
            // 
            // pStepCoBoPreWashSolvent3
            // 
            this.pStepCoBoPreWashSolvent3.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPreWashSolvent3, "pStepCoBoPreWashSolvent3");
            this.pStepCoBoPreWashSolvent3.Name = "pStepCoBoPreWashSolvent3";
            this.pStepCoBoPreWashSolvent3.SymbolPath = "PreWashSolvent3";
            // 
            // pStepCoBoPreWashSolvent4
            // 
            this.pStepCoBoPreWashSolvent4.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPreWashSolvent4, "pStepCoBoPreWashSolvent4");
            this.pStepCoBoPreWashSolvent4.Name = "pStepCoBoPreWashSolvent4";
            this.pStepCoBoPreWashSolvent4.SymbolPath = "PreWashSolvent4";
            // 
            // separatorLineSampleWash
            // 
            this.separatorLineSampleWash.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineSampleWash.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineSampleWash, "separatorLineSampleWash");
            this.separatorLineSampleWash.Name = "separatorLineSampleWash";
            this.separatorLineSampleWash.TabStop = false;
            // 
            // labelSampleWash
            // 
            resources.ApplyResources(this.labelSampleWash, "labelSampleWash");
            this.labelSampleWash.Name = "labelSampleWash";
            // 
            // pStepNumericUpDoSampleWash
            // 
            resources.ApplyResources(this.pStepNumericUpDoSampleWash, "pStepNumericUpDoSampleWash");
            this.pStepNumericUpDoSampleWash.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.pStepNumericUpDoSampleWash.Name = "pStepNumericUpDoSampleWash";
            this.pStepNumericUpDoSampleWash.SymbolPath = "SampleWash";
            this.pStepNumericUpDoSampleWash.ValueChanged += new System.EventHandler(this.pStepNumericUpDoSampleWash_ValueChanged);
            // 
            // labelSampleWashVolume
            // 
            resources.ApplyResources(this.labelSampleWashVolume, "labelSampleWashVolume");
            this.labelSampleWashVolume.Name = "labelSampleWashVolume";
            // 
            // pRangeLabelSampleWashVolume
            // 
            resources.ApplyResources(this.pRangeLabelSampleWashVolume, "pRangeLabelSampleWashVolume");
            this.pRangeLabelSampleWashVolume.Name = "pRangeLabelSampleWashVolume";
            this.pRangeLabelSampleWashVolume.SymbolPath = "SampleWashVolume";
            // 
            // pStepTeBoSampleWashVolume
            // 
            resources.ApplyResources(this.pStepTeBoSampleWashVolume, "pStepTeBoSampleWashVolume");
            this.pStepTeBoSampleWashVolume.Name = "pStepTeBoSampleWashVolume";
            this.pStepTeBoSampleWashVolume.SymbolPath = "SampleWashVolume";
            // 
            // pStepCoBoPostWashSolvent4
            // 
            this.pStepCoBoPostWashSolvent4.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPostWashSolvent4, "pStepCoBoPostWashSolvent4");
            this.pStepCoBoPostWashSolvent4.Name = "pStepCoBoPostWashSolvent4";
            this.pStepCoBoPostWashSolvent4.SymbolPath = "PostWashSolvent4";
            // 
            // pStepCoBoPostWashSolvent3
            // 
            this.pStepCoBoPostWashSolvent3.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPostWashSolvent3, "pStepCoBoPostWashSolvent3");
            this.pStepCoBoPostWashSolvent3.Name = "pStepCoBoPostWashSolvent3";
            this.pStepCoBoPostWashSolvent3.SymbolPath = "PostWashSolvent3";
            // 
            // pStepCoBoPostWashSolvent2
            // 
            this.pStepCoBoPostWashSolvent2.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPostWashSolvent2, "pStepCoBoPostWashSolvent2");
            this.pStepCoBoPostWashSolvent2.Name = "pStepCoBoPostWashSolvent2";
            this.pStepCoBoPostWashSolvent2.SymbolPath = "PostWashSolvent2";
            // 
            // pStepCoBoPostWashSolvent1
            // 
            this.pStepCoBoPostWashSolvent1.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPostWashSolvent1, "pStepCoBoPostWashSolvent1");
            this.pStepCoBoPostWashSolvent1.Name = "pStepCoBoPostWashSolvent1";
            this.pStepCoBoPostWashSolvent1.SymbolPath = "PostWashSolvent1";
            // 
            // labelPostWashSequence
            // 
            resources.ApplyResources(this.labelPostWashSequence, "labelPostWashSequence");
            this.labelPostWashSequence.Name = "labelPostWashSequence";
            // 
            // labelPostWash
            // 
            resources.ApplyResources(this.labelPostWash, "labelPostWash");
            this.labelPostWash.Name = "labelPostWash";
            // 
            // pStepNumericUpDoPostWash
            // 
            resources.ApplyResources(this.pStepNumericUpDoPostWash, "pStepNumericUpDoPostWash");
            this.pStepNumericUpDoPostWash.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.pStepNumericUpDoPostWash.Name = "pStepNumericUpDoPostWash";
            this.pStepNumericUpDoPostWash.SymbolPath = "PostWash";
            this.pStepNumericUpDoPostWash.ValueChanged += new System.EventHandler(this.pStepNumericUpDoPostWash_ValueChanged);
            // 
            // labelPostWashVolume
            // 
            resources.ApplyResources(this.labelPostWashVolume, "labelPostWashVolume");
            this.labelPostWashVolume.Name = "labelPostWashVolume";
            // 
            // pStepTeBoPostWashVolume
            // 
            this.pStepTeBoPostWashVolume.AcceptsReturn = true;
            resources.ApplyResources(this.pStepTeBoPostWashVolume, "pStepTeBoPostWashVolume");
            this.pStepTeBoPostWashVolume.Name = "pStepTeBoPostWashVolume";
            this.pStepTeBoPostWashVolume.SymbolPath = "PostWashVolume";
            // 
            // separatorLinePostWash
            // 
            this.separatorLinePostWash.BackColor = System.Drawing.Color.Transparent;
            this.separatorLinePostWash.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLinePostWash, "separatorLinePostWash");
            this.separatorLinePostWash.Name = "separatorLinePostWash";
            this.separatorLinePostWash.TabStop = false;
            // 
            // pRangeLabelPostWashVolume
            // 
            resources.ApplyResources(this.pRangeLabelPostWashVolume, "pRangeLabelPostWashVolume");
            this.pRangeLabelPostWashVolume.Name = "pRangeLabelPostWashVolume";
            this.pRangeLabelPostWashVolume.SymbolPath = "PostWashVolume";
            // 
            // pStepCoBoWashMode
            // 
            this.pStepCoBoWashMode.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoWashMode, "pStepCoBoWashMode");
            this.pStepCoBoWashMode.Name = "pStepCoBoWashMode";
            this.pStepCoBoWashMode.SymbolPath = "WashMode";
            this.pStepCoBoWashMode.SelectedValueChanged += new System.EventHandler(this.pStepCoBoWashMode_SelectedValueChanged);
            // 
            // labelWashMode
            // 
            resources.ApplyResources(this.labelWashMode, "labelWashMode");
            this.labelWashMode.Name = "labelWashMode";
            // 
            // propertyRangeLabel1
            // 
            resources.ApplyResources(this.propertyRangeLabel1, "propertyRangeLabel1");
            this.propertyRangeLabel1.Name = "propertyRangeLabel1";
            this.propertyRangeLabel1.SymbolPath = "PreWashVolume";
            // 
            // pStepNumericUpDoPreWash
            // 
            resources.ApplyResources(this.pStepNumericUpDoPreWash, "pStepNumericUpDoPreWash");
            this.pStepNumericUpDoPreWash.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.pStepNumericUpDoPreWash.Name = "pStepNumericUpDoPreWash";
            this.pStepNumericUpDoPreWash.SymbolPath = "PreWash";
            this.pStepNumericUpDoPreWash.ValueChanged += new System.EventHandler(this.pStepNumericUpDoPreWash_ValueChanged);
            // 
            // TriPlusWashGCLiquidPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelWashMode);
            this.Controls.Add(this.pStepCoBoWashMode);
            this.Controls.Add(this.pRangeLabelPostWashVolume);
            this.Controls.Add(this.pStepCoBoPostWashSolvent4);
            this.Controls.Add(this.pStepCoBoPostWashSolvent3);
            this.Controls.Add(this.pStepCoBoPostWashSolvent2);
            this.Controls.Add(this.pStepCoBoPostWashSolvent1);
            this.Controls.Add(this.labelPostWashSequence);
            this.Controls.Add(this.labelPostWash);
            this.Controls.Add(this.pStepNumericUpDoPostWash);
            this.Controls.Add(this.labelPostWashVolume);
            this.Controls.Add(this.pStepTeBoPostWashVolume);
            this.Controls.Add(this.separatorLinePostWash);
            this.Controls.Add(this.labelSampleWash);
            this.Controls.Add(this.pStepNumericUpDoSampleWash);
            this.Controls.Add(this.labelSampleWashVolume);
            this.Controls.Add(this.pRangeLabelSampleWashVolume);
            this.Controls.Add(this.pStepTeBoSampleWashVolume);
            this.Controls.Add(this.separatorLineSampleWash);
            this.Controls.Add(this.pStepCoBoPreWashSolvent4);
            this.Controls.Add(this.pStepCoBoPreWashSolvent3);
            this.Controls.Add(this.pStepCoBoPreWashSolvent2);
            this.Controls.Add(this.pStepCoBoPreWashSolvent1);
            this.Controls.Add(this.labelPreWashSequence);
            this.Controls.Add(this.labelPreWash);
            this.Controls.Add(this.pStepNumericUpDoPreWash);
            this.Controls.Add(this.propertyRangeLabel1);
            this.Controls.Add(this.labelPreWashVolume);
            this.Controls.Add(this.pRangeLabelPreWashVolume);
            this.Controls.Add(this.pStepTeBoPreWashVolume);
            this.Controls.Add(this.separatorLinePreWash);
            this.Controls.Add(this.labelWasteDepth);
            this.Controls.Add(this.pRangeLabelWasteDepth);
            this.Controls.Add(this.pStepTeBoWasteDepth);
            this.Controls.Add(this.labelWashDepth);
            this.Controls.Add(this.pRangeLabelWashDepth);
            this.Controls.Add(this.pStepTeBoWashDepth);
            this.Controls.Add(this.labelWashSpeed);
            this.Controls.Add(this.pRangeLabelWashSpeed);
            this.Controls.Add(this.pStepTeBoWashSpeed);
            this.Controls.Add(this.separatorLineGeneral);
            this.Name = "TriPlusWashGCLiquidPage";
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoSampleWash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoPostWash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoPreWash)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineGeneral;
        private System.Windows.Forms.Label labelWashSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelWashSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoWashSpeed;
        private System.Windows.Forms.Label labelWashDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelWashDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoWashDepth;
        private System.Windows.Forms.Label labelWasteDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelWasteDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoWasteDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLinePreWash;
        private System.Windows.Forms.Label labelPreWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPreWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoPreWashVolume;
        private System.Windows.Forms.Label labelPreWash;
        private System.Windows.Forms.Label labelPreWashSequence;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPreWashSolvent1;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPreWashSolvent2;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPreWashSolvent3;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPreWashSolvent4;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineSampleWash;
        private System.Windows.Forms.Label labelSampleWash;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown pStepNumericUpDoSampleWash;
        private System.Windows.Forms.Label labelSampleWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelSampleWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoSampleWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPostWashSolvent4;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPostWashSolvent3;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPostWashSolvent2;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPostWashSolvent1;
        private System.Windows.Forms.Label labelPostWashSequence;
        private System.Windows.Forms.Label labelPostWash;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown pStepNumericUpDoPostWash;
        private System.Windows.Forms.Label labelPostWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoPostWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLinePostWash;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPostWashVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoWashMode;
        private System.Windows.Forms.Label labelWashMode;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel propertyRangeLabel1;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown pStepNumericUpDoPreWash;
    }
}
