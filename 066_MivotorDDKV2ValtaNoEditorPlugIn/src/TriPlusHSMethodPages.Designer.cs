namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    public partial class TriPlusHSSamplingPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelDownSpeed;
        private System.Windows.Forms.Label labelDownSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoDownSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelDrawSpeed;
        private System.Windows.Forms.Label labelDrawSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelSampleDepth;
        private System.Windows.Forms.Label labelSampleDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoSampleDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPullupDelay;
        private System.Windows.Forms.Label labelPullupDelay;
        private System.Windows.Forms.Label labelFillVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelFillVolume;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoFillVolume;
        private System.Windows.Forms.Label labelFillStrokes;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown pStepNumericUpDoFillStrokes;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox pStepCheckBoxPreFill;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoDrawSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoPullupDelay;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Mivotor.DDK.V2.ValtaNo.EditorPlugIn.TriPlusHSSamplingPage));
            this.labelDownSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelDownSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoDownSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.pRangeLabelDrawSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelDrawSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelSampleDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelSampleDepth = new System.Windows.Forms.Label();
            this.pStepCoBoSampleDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pRangeLabelPullupDelay = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelPullupDelay = new System.Windows.Forms.Label();
            this.labelFillVolume = new System.Windows.Forms.Label();
            this.pRangeLabelFillVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoFillVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelFillStrokes = new System.Windows.Forms.Label();
            this.pStepNumericUpDoFillStrokes = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepNumericUpDown();
            this.pStepCheckBoxPreFill = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
            this.pStepTeBoDrawSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.pStepTeBoPullupDelay = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoFillStrokes)).BeginInit();
            this.SuspendLayout();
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
            // pRangeLabelSampleDepth
            // 
            resources.ApplyResources(this.pRangeLabelSampleDepth, "pRangeLabelSampleDepth");
            this.pRangeLabelSampleDepth.Name = "pRangeLabelSampleDepth";
            this.pRangeLabelSampleDepth.SymbolPath = "SampleDepth";
            // 
            // labelSampleDepth
            // 
            resources.ApplyResources(this.labelSampleDepth, "labelSampleDepth");
            this.labelSampleDepth.Name = "labelSampleDepth";
            // 
            // pStepCoBoSampleDepth
            // 
            this.pStepCoBoSampleDepth.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoSampleDepth, "pStepCoBoSampleDepth");
            this.pStepCoBoSampleDepth.Name = "pStepCoBoSampleDepth";
            this.pStepCoBoSampleDepth.SymbolPath = "SampleDepth";
            // 
            // pRangeLabelPullupDelay
            // 
            resources.ApplyResources(this.pRangeLabelPullupDelay, "pRangeLabelPullupDelay");
            this.pRangeLabelPullupDelay.Name = "pRangeLabelPullupDelay";
            this.pRangeLabelPullupDelay.SymbolPath = "PullupDelay";
            // 
            // labelPullupDelay
            // 
            resources.ApplyResources(this.labelPullupDelay, "labelPullupDelay");
            this.labelPullupDelay.Name = "labelPullupDelay";
            // 
            // labelFillVolume
            // 
            resources.ApplyResources(this.labelFillVolume, "labelFillVolume");
            this.labelFillVolume.Name = "labelFillVolume";
            // 
            // pRangeLabelFillVolume
            // 
            resources.ApplyResources(this.pRangeLabelFillVolume, "pRangeLabelFillVolume");
            this.pRangeLabelFillVolume.Name = "pRangeLabelFillVolume";
            this.pRangeLabelFillVolume.SymbolPath = "FillVolume";
            // 
            // pStepTeBoFillVolume
            // 
            resources.ApplyResources(this.pStepTeBoFillVolume, "pStepTeBoFillVolume");
            this.pStepTeBoFillVolume.Name = "pStepTeBoFillVolume";
            this.pStepTeBoFillVolume.SymbolPath = "FillVolume";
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
            // pStepCheckBoxPreFill
            // 
            resources.ApplyResources(this.pStepCheckBoxPreFill, "pStepCheckBoxPreFill");
            this.pStepCheckBoxPreFill.Name = "pStepCheckBoxPreFill";
            this.pStepCheckBoxPreFill.SymbolPath = "PreFill";
            this.pStepCheckBoxPreFill.UseVisualStyleBackColor = true;
            // 
            // pStepTeBoDrawSpeed
            // 
            resources.ApplyResources(this.pStepTeBoDrawSpeed, "pStepTeBoDrawSpeed");
            this.pStepTeBoDrawSpeed.Name = "pStepTeBoDrawSpeed";
            this.pStepTeBoDrawSpeed.SymbolPath = "DrawSpeed";
            // 
            // pStepTeBoPullupDelay
            // 
            resources.ApplyResources(this.pStepTeBoPullupDelay, "pStepTeBoPullupDelay");
            this.pStepTeBoPullupDelay.Name = "pStepTeBoPullupDelay";
            this.pStepTeBoPullupDelay.SymbolPath = "PullupDelay";
            // 
            // TriPlusHSSamplingPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pStepTeBoPullupDelay);
            this.Controls.Add(this.pStepTeBoDrawSpeed);
            this.Controls.Add(this.pStepCheckBoxPreFill);
            this.Controls.Add(this.labelDownSpeed);
            this.Controls.Add(this.pRangeLabelDownSpeed);
            this.Controls.Add(this.pStepTeBoDownSpeed);
            this.Controls.Add(this.pRangeLabelDrawSpeed);
            this.Controls.Add(this.labelDrawSpeed);
            this.Controls.Add(this.pRangeLabelSampleDepth);
            this.Controls.Add(this.labelSampleDepth);
            this.Controls.Add(this.pStepCoBoSampleDepth);
            this.Controls.Add(this.pRangeLabelPullupDelay);
            this.Controls.Add(this.labelPullupDelay);
            this.Controls.Add(this.labelFillVolume);
            this.Controls.Add(this.pRangeLabelFillVolume);
            this.Controls.Add(this.pStepTeBoFillVolume);
            this.Controls.Add(this.labelFillStrokes);
            this.Controls.Add(this.pStepNumericUpDoFillStrokes);
            this.Name = "TriPlusHSSamplingPage";
            ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoFillStrokes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
    public partial class TriPlusHSInjParamPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineDelays;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineInjectProgram;
        private System.Windows.Forms.Label labelPostInjDelayTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPostInjDelayTime;
        private System.Windows.Forms.Label labelPreInjDelay;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPreInjDelayTime;
        private System.Windows.Forms.Label labelInjectSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelInjectSpeed;
        private System.Windows.Forms.Label labelInjectDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelInjectDepth;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineSyringeFlush;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox pStepCheckBoxPreInjSyringeFlush;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoPostInjFlushTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPostInjFlushTime;
        private System.Windows.Forms.Label labelPostInjFlushTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoPreInjDelayTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoPostInjDelayTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoInjectSpeed;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoInjectDepth;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mivotor.DDK.V2.ValtaNo.EditorPlugIn.TriPlusHSInjParamPage));
            this.separatorLineDelays = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.separatorLineInjectProgram = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelPostInjDelayTime = new System.Windows.Forms.Label();
            this.pRangeLabelPostInjDelayTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelPreInjDelay = new System.Windows.Forms.Label();
            this.pRangeLabelPreInjDelayTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelInjectSpeed = new System.Windows.Forms.Label();
            this.pRangeLabelInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelInjectDepth = new System.Windows.Forms.Label();
            this.pRangeLabelInjectDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.separatorLineSyringeFlush = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.pStepCheckBoxPreInjSyringeFlush = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
            this.pStepCoBoPostInjFlushTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.pRangeLabelPostInjFlushTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelPostInjFlushTime = new System.Windows.Forms.Label();
            this.pStepTeBoPreInjDelayTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.pStepTeBoPostInjDelayTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.pStepTeBoInjectSpeed = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.pStepTeBoInjectDepth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.SuspendLayout();
            // 
            // separatorLineDelays
            // 
            this.separatorLineDelays.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineDelays.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineDelays, "separatorLineDelays");
            this.separatorLineDelays.Name = "separatorLineDelays";
            this.separatorLineDelays.TabStop = false;
            // 
            // separatorLineInjectProgram
            // 
            this.separatorLineInjectProgram.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineInjectProgram.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineInjectProgram, "separatorLineInjectProgram");
            this.separatorLineInjectProgram.Name = "separatorLineInjectProgram";
            this.separatorLineInjectProgram.TabStop = false;
            // 
            // labelPostInjDelayTime
            // 
            resources.ApplyResources(this.labelPostInjDelayTime, "labelPostInjDelayTime");
            this.labelPostInjDelayTime.Name = "labelPostInjDelayTime";
            // 
            // pRangeLabelPostInjDelayTime
            // 
            resources.ApplyResources(this.pRangeLabelPostInjDelayTime, "pRangeLabelPostInjDelayTime");
            this.pRangeLabelPostInjDelayTime.Name = "pRangeLabelPostInjDelayTime";
            this.pRangeLabelPostInjDelayTime.SymbolPath = "PostInjDelayTime";
            // 
            // labelPreInjDelay
            // 
            resources.ApplyResources(this.labelPreInjDelay, "labelPreInjDelay");
            this.labelPreInjDelay.Name = "labelPreInjDelay";
            // 
            // pRangeLabelPreInjDelayTime
            // 
            resources.ApplyResources(this.pRangeLabelPreInjDelayTime, "pRangeLabelPreInjDelayTime");
            this.pRangeLabelPreInjDelayTime.Name = "pRangeLabelPreInjDelayTime";
            this.pRangeLabelPreInjDelayTime.SymbolPath = "PreInjDelayTime";
            // 
            // labelInjectSpeed
            // 
            resources.ApplyResources(this.labelInjectSpeed, "labelInjectSpeed");
            this.labelInjectSpeed.Name = "labelInjectSpeed";
            // 
            // pRangeLabelInjectSpeed
            // 
            resources.ApplyResources(this.pRangeLabelInjectSpeed, "pRangeLabelInjectSpeed");
            this.pRangeLabelInjectSpeed.Name = "pRangeLabelInjectSpeed";
            this.pRangeLabelInjectSpeed.SymbolPath = "InjectSpeed";
            // 
            // labelInjectDepth
            // 
            resources.ApplyResources(this.labelInjectDepth, "labelInjectDepth");
            this.labelInjectDepth.Name = "labelInjectDepth";
            // 
            // pRangeLabelInjectDepth
            // 
            resources.ApplyResources(this.pRangeLabelInjectDepth, "pRangeLabelInjectDepth");
            this.pRangeLabelInjectDepth.Name = "pRangeLabelInjectDepth";
            this.pRangeLabelInjectDepth.SymbolPath = "InjectDepth";
            // 
            // separatorLineSyringeFlush
            // 
            this.separatorLineSyringeFlush.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineSyringeFlush.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineSyringeFlush, "separatorLineSyringeFlush");
            this.separatorLineSyringeFlush.Name = "separatorLineSyringeFlush";
            this.separatorLineSyringeFlush.TabStop = false;
            // 
            // pStepCheckBoxPreInjSyringeFlush
            // 
            resources.ApplyResources(this.pStepCheckBoxPreInjSyringeFlush, "pStepCheckBoxPreInjSyringeFlush");
            this.pStepCheckBoxPreInjSyringeFlush.Name = "pStepCheckBoxPreInjSyringeFlush";
            this.pStepCheckBoxPreInjSyringeFlush.SymbolPath = "PreInjSyringeFlush";
            this.pStepCheckBoxPreInjSyringeFlush.UseVisualStyleBackColor = true;
            // 
            // pStepCoBoPostInjFlushTime
            // 
            this.pStepCoBoPostInjFlushTime.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoPostInjFlushTime, "pStepCoBoPostInjFlushTime");
            this.pStepCoBoPostInjFlushTime.Name = "pStepCoBoPostInjFlushTime";
            this.pStepCoBoPostInjFlushTime.SymbolPath = "PostInjFlushTime";
            // 
            // pRangeLabelPostInjFlushTime
            // 
            resources.ApplyResources(this.pRangeLabelPostInjFlushTime, "pRangeLabelPostInjFlushTime");
            this.pRangeLabelPostInjFlushTime.Name = "pRangeLabelPostInjFlushTime";
            this.pRangeLabelPostInjFlushTime.SymbolPath = "PostInjFlushTime";
            // 
            // labelPostInjFlushTime
            // 
            resources.ApplyResources(this.labelPostInjFlushTime, "labelPostInjFlushTime");
            this.labelPostInjFlushTime.Name = "labelPostInjFlushTime";
            // 
            // pStepTeBoPreInjDelayTime
            // 
            resources.ApplyResources(this.pStepTeBoPreInjDelayTime, "pStepTeBoPreInjDelayTime");
            this.pStepTeBoPreInjDelayTime.Name = "pStepTeBoPreInjDelayTime";
            this.pStepTeBoPreInjDelayTime.SymbolPath = "PreInjDelayTime";
            // 
            // pStepTeBoPostInjDelayTime
            // 
            resources.ApplyResources(this.pStepTeBoPostInjDelayTime, "pStepTeBoPostInjDelayTime");
            this.pStepTeBoPostInjDelayTime.Name = "pStepTeBoPostInjDelayTime";
            this.pStepTeBoPostInjDelayTime.SymbolPath = "PostInjDelayTime";
            // 
            // pStepTeBoInjectSpeed
            // 
            resources.ApplyResources(this.pStepTeBoInjectSpeed, "pStepTeBoInjectSpeed");
            this.pStepTeBoInjectSpeed.Name = "pStepTeBoInjectSpeed";
            this.pStepTeBoInjectSpeed.SymbolPath = "InjectSpeed";
            // 
            // pStepTeBoInjectDepth
            // 
            resources.ApplyResources(this.pStepTeBoInjectDepth, "pStepTeBoInjectDepth");
            this.pStepTeBoInjectDepth.Name = "pStepTeBoInjectDepth";
            this.pStepTeBoInjectDepth.SymbolPath = "InjectDepth";
            // 
            // TriPlusHSInjParamPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pStepTeBoInjectDepth);
            this.Controls.Add(this.pStepTeBoInjectSpeed);
            this.Controls.Add(this.pStepTeBoPostInjDelayTime);
            this.Controls.Add(this.pStepTeBoPreInjDelayTime);
            this.Controls.Add(this.pStepCoBoPostInjFlushTime);
            this.Controls.Add(this.pRangeLabelPostInjFlushTime);
            this.Controls.Add(this.labelPostInjFlushTime);
            this.Controls.Add(this.pStepCheckBoxPreInjSyringeFlush);
            this.Controls.Add(this.separatorLineSyringeFlush);
            this.Controls.Add(this.separatorLineDelays);
            this.Controls.Add(this.separatorLineInjectProgram);
            this.Controls.Add(this.labelPostInjDelayTime);
            this.Controls.Add(this.pRangeLabelPostInjDelayTime);
            this.Controls.Add(this.labelPreInjDelay);
            this.Controls.Add(this.pRangeLabelPreInjDelayTime);
            this.Controls.Add(this.labelInjectSpeed);
            this.Controls.Add(this.pRangeLabelInjectSpeed);
            this.Controls.Add(this.labelInjectDepth);
            this.Controls.Add(this.pRangeLabelInjectDepth);
            this.Name = "TriPlusHSInjParamPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
