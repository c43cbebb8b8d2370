namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    partial class TriPlusHSTimeProgramPage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriPlusHSTimeProgramPage));
            this.labelIncubationTime = new System.Windows.Forms.Label();
            this.pRangeLabelIncubationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoIncubationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelIncubTimeOffset = new System.Windows.Forms.Label();
            this.pRangeLabelIncubTimeOffset = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoIncubTimeOffset = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelGCCycleTime = new System.Windows.Forms.Label();
            this.pRangeLabelGCCycleTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoGCCycleTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelVentingTime = new System.Windows.Forms.Label();
            this.pRangeLabelVentingTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoVentingTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelAnticipatedColdTrapStart = new System.Windows.Forms.Label();
            this.pRangeLabelAnticipatedColdTrapStart = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoAnticipatedColdTrapStart = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.separatorLineSamplerTimes = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.separatorLineGCTimes = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelAgitatorOn = new System.Windows.Forms.Label();
            this.pRangeLabelShakerOffTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.pStepTeBoShakerOffTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelAgitatorOff = new System.Windows.Forms.Label();
            this.pStepCoBoShakerOnTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.separatorLineAgitator = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.SuspendLayout();
            // 
            // labelIncubationTime
            // 
            resources.ApplyResources(this.labelIncubationTime, "labelIncubationTime");
            this.labelIncubationTime.Name = "labelIncubationTime";
            // 
            // pRangeLabelIncubationTime
            // 
            resources.ApplyResources(this.pRangeLabelIncubationTime, "pRangeLabelIncubationTime");
            this.pRangeLabelIncubationTime.Name = "pRangeLabelIncubationTime";
            this.pRangeLabelIncubationTime.SymbolPath = "IncubationTime";
            // 
            // pStepTeBoIncubationTime
            // 
            resources.ApplyResources(this.pStepTeBoIncubationTime, "pStepTeBoIncubationTime");
            this.pStepTeBoIncubationTime.Name = "pStepTeBoIncubationTime";
            this.pStepTeBoIncubationTime.SymbolPath = "IncubationTime";
            // 
            // labelIncubTimeOffset
            // 
            resources.ApplyResources(this.labelIncubTimeOffset, "labelIncubTimeOffset");
            this.labelIncubTimeOffset.Name = "labelIncubTimeOffset";
            // 
            // pRangeLabelIncubTimeOffset
            // 
            resources.ApplyResources(this.pRangeLabelIncubTimeOffset, "pRangeLabelIncubTimeOffset");
            this.pRangeLabelIncubTimeOffset.Name = "pRangeLabelIncubTimeOffset";
            this.pRangeLabelIncubTimeOffset.SymbolPath = "IncubTimeOffset";
            // 
            // pStepTeBoIncubTimeOffset
            // 
            this.pStepTeBoIncubTimeOffset.AcceptsReturn = true;
            resources.ApplyResources(this.pStepTeBoIncubTimeOffset, "pStepTeBoIncubTimeOffset");
            this.pStepTeBoIncubTimeOffset.Name = "pStepTeBoIncubTimeOffset";
            this.pStepTeBoIncubTimeOffset.SymbolPath = "IncubTimeOffset";
            // 
            // labelGCCycleTime
            // 
            resources.ApplyResources(this.labelGCCycleTime, "labelGCCycleTime");
            this.labelGCCycleTime.Name = "labelGCCycleTime";
            // 
            // pRangeLabelGCCycleTime
            // 
            resources.ApplyResources(this.pRangeLabelGCCycleTime, "pRangeLabelGCCycleTime");
            this.pRangeLabelGCCycleTime.Name = "pRangeLabelGCCycleTime";
            this.pRangeLabelGCCycleTime.SymbolPath = "GCCycleTime";
            // 
            // pStepTeBoGCCycleTime
            // 
            resources.ApplyResources(this.pStepTeBoGCCycleTime, "pStepTeBoGCCycleTime");
            this.pStepTeBoGCCycleTime.Name = "pStepTeBoGCCycleTime";
            this.pStepTeBoGCCycleTime.SymbolPath = "GCCycleTime";
            this.pStepTeBoGCCycleTime.Validating += new System.ComponentModel.CancelEventHandler(this.pStepTeBoGCCycleTime_Validating);
            // 
            // labelVentingTime
            // 
            resources.ApplyResources(this.labelVentingTime, "labelVentingTime");
            this.labelVentingTime.Name = "labelVentingTime";
            // 
            // pRangeLabelVentingTime
            // 
            resources.ApplyResources(this.pRangeLabelVentingTime, "pRangeLabelVentingTime");
            this.pRangeLabelVentingTime.Name = "pRangeLabelVentingTime";
            this.pRangeLabelVentingTime.SymbolPath = "VentingTime";
            // 
            // pStepTeBoVentingTime
            // 
            resources.ApplyResources(this.pStepTeBoVentingTime, "pStepTeBoVentingTime");
            this.pStepTeBoVentingTime.Name = "pStepTeBoVentingTime";
            this.pStepTeBoVentingTime.SymbolPath = "VentingTime";
            // 
            // labelAnticipatedColdTrapStart
            // 
            resources.ApplyResources(this.labelAnticipatedColdTrapStart, "labelAnticipatedColdTrapStart");
            this.labelAnticipatedColdTrapStart.Name = "labelAnticipatedColdTrapStart";
            // 
            // pRangeLabelAnticipatedColdTrapStart
            // 
            resources.ApplyResources(this.pRangeLabelAnticipatedColdTrapStart, "pRangeLabelAnticipatedColdTrapStart");
            this.pRangeLabelAnticipatedColdTrapStart.Name = "pRangeLabelAnticipatedColdTrapStart";
            this.pRangeLabelAnticipatedColdTrapStart.SymbolPath = "AnticipatedColdTrapStart";
            // 
            // pStepTeBoAnticipatedColdTrapStart
            // 
            resources.ApplyResources(this.pStepTeBoAnticipatedColdTrapStart, "pStepTeBoAnticipatedColdTrapStart");
            this.pStepTeBoAnticipatedColdTrapStart.Name = "pStepTeBoAnticipatedColdTrapStart";
            this.pStepTeBoAnticipatedColdTrapStart.SymbolPath = "AnticipatedColdTrapStart";
            // 
            // separatorLineSamplerTimes
            // 
            this.separatorLineSamplerTimes.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineSamplerTimes.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineSamplerTimes, "separatorLineSamplerTimes");
            this.separatorLineSamplerTimes.Name = "separatorLineSamplerTimes";
            this.separatorLineSamplerTimes.TabStop = false;
            // 
            // separatorLineGCTimes
            // 
            this.separatorLineGCTimes.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineGCTimes.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineGCTimes, "separatorLineGCTimes");
            this.separatorLineGCTimes.Name = "separatorLineGCTimes";
            this.separatorLineGCTimes.TabStop = false;
            // 
            // labelAgitatorOn
            // 
            resources.ApplyResources(this.labelAgitatorOn, "labelAgitatorOn");
            this.labelAgitatorOn.Name = "labelAgitatorOn";
            // 
            // pRangeLabelShakerOffTime
            // 
            resources.ApplyResources(this.pRangeLabelShakerOffTime, "pRangeLabelShakerOffTime");
            this.pRangeLabelShakerOffTime.Name = "pRangeLabelShakerOffTime";
            this.pRangeLabelShakerOffTime.SymbolPath = "ShakerOffTime";
            // 
            // pStepTeBoShakerOffTime
            // 
            resources.ApplyResources(this.pStepTeBoShakerOffTime, "pStepTeBoShakerOffTime");
            this.pStepTeBoShakerOffTime.Name = "pStepTeBoShakerOffTime";
            this.pStepTeBoShakerOffTime.SymbolPath = "ShakerOffTime";
            // 
            // labelAgitatorOff
            // 
            resources.ApplyResources(this.labelAgitatorOff, "labelAgitatorOff");
            this.labelAgitatorOff.Name = "labelAgitatorOff";
            // 
            // pStepCoBoShakerOnTime
            // 
            this.pStepCoBoShakerOnTime.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoShakerOnTime, "pStepCoBoShakerOnTime");
            this.pStepCoBoShakerOnTime.Name = "pStepCoBoShakerOnTime";
            this.pStepCoBoShakerOnTime.SymbolPath = "ShakerOnTime";
            this.pStepCoBoShakerOnTime.TextChanged += new System.EventHandler(this.pStepCoBoShakerOnTime_TextChanged);
            // 
            // separatorLineAgitator
            // 
            this.separatorLineAgitator.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineAgitator.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineAgitator, "separatorLineAgitator");
            this.separatorLineAgitator.Name = "separatorLineAgitator";
            this.separatorLineAgitator.TabStop = false;
            // 
            // TriPlusHSTimeProgramPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.separatorLineAgitator);
            this.Controls.Add(this.pStepCoBoShakerOnTime);
            this.Controls.Add(this.labelAgitatorOff);
            this.Controls.Add(this.labelAgitatorOn);
            this.Controls.Add(this.pRangeLabelShakerOffTime);
            this.Controls.Add(this.pStepTeBoShakerOffTime);
            this.Controls.Add(this.labelGCCycleTime);
            this.Controls.Add(this.separatorLineGCTimes);
            this.Controls.Add(this.pStepTeBoGCCycleTime);
            this.Controls.Add(this.pRangeLabelGCCycleTime);
            this.Controls.Add(this.separatorLineSamplerTimes);
            this.Controls.Add(this.labelAnticipatedColdTrapStart);
            this.Controls.Add(this.pRangeLabelAnticipatedColdTrapStart);
            this.Controls.Add(this.pStepTeBoAnticipatedColdTrapStart);
            this.Controls.Add(this.labelVentingTime);
            this.Controls.Add(this.pRangeLabelVentingTime);
            this.Controls.Add(this.pStepTeBoVentingTime);
            this.Controls.Add(this.labelIncubTimeOffset);
            this.Controls.Add(this.pRangeLabelIncubTimeOffset);
            this.Controls.Add(this.pStepTeBoIncubTimeOffset);
            this.Controls.Add(this.labelIncubationTime);
            this.Controls.Add(this.pRangeLabelIncubationTime);
            this.Controls.Add(this.pStepTeBoIncubationTime);
            this.Name = "TriPlusHSTimeProgramPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelIncubationTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelIncubationTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoIncubationTime;
        private System.Windows.Forms.Label labelIncubTimeOffset;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelIncubTimeOffset;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoIncubTimeOffset;
        private System.Windows.Forms.Label labelGCCycleTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelGCCycleTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoGCCycleTime;
        private System.Windows.Forms.Label labelVentingTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelVentingTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoVentingTime;
        private System.Windows.Forms.Label labelAnticipatedColdTrapStart;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelAnticipatedColdTrapStart;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoAnticipatedColdTrapStart;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineSamplerTimes;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineGCTimes;
        private System.Windows.Forms.Label labelAgitatorOn;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel pRangeLabelShakerOffTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox pStepTeBoShakerOffTime;
        private System.Windows.Forms.Label labelAgitatorOff;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox pStepCoBoShakerOnTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineAgitator;
    }
}
