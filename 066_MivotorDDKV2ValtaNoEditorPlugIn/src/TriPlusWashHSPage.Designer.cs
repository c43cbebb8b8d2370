namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
  partial class TriPlusWashHSPage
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriPlusWashHSPage));
      this.labelWashMode = new System.Windows.Forms.Label();
      this.pStepCoBoWashMode = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
      this.pRangeLabelPostWashVolume = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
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
      this.labelWashFrequency = new System.Windows.Forms.Label();
      this.pStepCoBoWashFrequency = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
      this.labelDryTime = new System.Windows.Forms.Label();
      this.pRangeLabelDryTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
      this.pStepTeBoDryTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
      this.separatorLineGeneral = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
      ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoPostWash)).BeginInit();
      this.SuspendLayout();
      // 
      // labelWashMode
      // 
      resources.ApplyResources(this.labelWashMode, "labelWashMode");
      this.labelWashMode.Name = "labelWashMode";
      // 
      // pStepCoBoWashMode
      // 
      this.pStepCoBoWashMode.FormattingEnabled = true;
      resources.ApplyResources(this.pStepCoBoWashMode, "pStepCoBoWashMode");
      this.pStepCoBoWashMode.Name = "pStepCoBoWashMode";
      this.pStepCoBoWashMode.SymbolPath = "WashMode";
      this.pStepCoBoWashMode.SelectedValueChanged += new System.EventHandler(this.pStepCoBoWashMode_SelectedValueChanged);
      // 
      // pRangeLabelPostWashVolume
      // 
      resources.ApplyResources(this.pRangeLabelPostWashVolume, "pRangeLabelPostWashVolume");
      this.pRangeLabelPostWashVolume.Name = "pRangeLabelPostWashVolume";
      this.pRangeLabelPostWashVolume.SymbolPath = "PostWashVolume";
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
      // labelWashFrequency
      // 
      resources.ApplyResources(this.labelWashFrequency, "labelWashFrequency");
      this.labelWashFrequency.Name = "labelWashFrequency";
      // 
      // pStepCoBoWashFrequency
      // 
      this.pStepCoBoWashFrequency.FormattingEnabled = true;
      resources.ApplyResources(this.pStepCoBoWashFrequency, "pStepCoBoWashFrequency");
      this.pStepCoBoWashFrequency.Name = "pStepCoBoWashFrequency";
      this.pStepCoBoWashFrequency.SymbolPath = "WashFrequency";
      this.pStepCoBoWashFrequency.SelectedValueChanged += new System.EventHandler(this.pStepCoBoWashFrequency_SelectedValueChanged);
      // 
      // labelDryTime
      // 
      resources.ApplyResources(this.labelDryTime, "labelDryTime");
      this.labelDryTime.Name = "labelDryTime";
      // 
      // pRangeLabelDryTime
      // 
      resources.ApplyResources(this.pRangeLabelDryTime, "pRangeLabelDryTime");
      this.pRangeLabelDryTime.Name = "pRangeLabelDryTime";
      this.pRangeLabelDryTime.SymbolPath = "DryTime";
      // 
      // pStepTeBoDryTime
      // 
      resources.ApplyResources(this.pStepTeBoDryTime, "pStepTeBoDryTime");
      this.pStepTeBoDryTime.Name = "pStepTeBoDryTime";
      this.pStepTeBoDryTime.SymbolPath = "DryTime";
      // 
      // separatorLineGeneral
      // 
      this.separatorLineGeneral.BackColor = System.Drawing.Color.Transparent;
      this.separatorLineGeneral.LineColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.separatorLineGeneral, "separatorLineGeneral");
      this.separatorLineGeneral.Name = "separatorLineGeneral";
      this.separatorLineGeneral.TabStop = false;
      // 
      // TriPlusWashHSPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelWashFrequency);
      this.Controls.Add(this.pStepCoBoWashFrequency);
      this.Controls.Add(this.separatorLineGeneral);
      this.Controls.Add(this.labelDryTime);
      this.Controls.Add(this.pRangeLabelDryTime);
      this.Controls.Add(this.pStepTeBoDryTime);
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
      this.Name = "TriPlusWashHSPage";
      ((System.ComponentModel.ISupportInitialize)(this.pStepNumericUpDoPostWash)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label labelWashMode;
    private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoWashMode;
    private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelPostWashVolume;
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
    private System.Windows.Forms.Label labelWashFrequency;
    private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoWashFrequency;
    private System.Windows.Forms.Label labelDryTime;
    private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelDryTime;
    private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoDryTime;
    private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineGeneral;
  }
}
