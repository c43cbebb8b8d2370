using Mivotor.DDK.V2.G1888HS.EditorPlugIn.Properties;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

namespace Mivotor.DDK.V2.G1888HS.EditorPlugIn
{
    partial class AdvancedOptionsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedOptionsPage));
            this.panel = new System.Windows.Forms.Panel();
            this.checkBoxMHEConcMode = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
            this.rangeLabelTempEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxTempEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelTemperatureEquilibrationTime = new System.Windows.Forms.Label();
            this.rangeLabelSequenceValvePurgeTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxSequenceValvePurgeTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelSequenceValvePurgeTime = new System.Windows.Forms.Label();
            this.separatorLineMiscellaneous = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.rangeLabelParIncVialEquilibrationStep = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.comboBoxParIncVialEquilibrationStep = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rangeLabelParIncOvenTempStep = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.comboBoxParIncOvenTempStep = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.labelParIncOvenTempStep = new System.Windows.Forms.Label();
            this.separatorLineParInc = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.labelMHEMode = new System.Windows.Forms.Label();
            this.rangeLabelExtractionsPerVial = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxExtractionsPerVial = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelExtractionsPerVial = new System.Windows.Forms.Label();
            Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorMHE = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.checkBoxMHEConcMode);
            this.panel.Controls.Add(this.rangeLabelTempEquilibrationTime);
            this.panel.Controls.Add(this.textBoxTempEquilibrationTime);
            this.panel.Controls.Add(this.labelTemperatureEquilibrationTime);
            this.panel.Controls.Add(this.rangeLabelSequenceValvePurgeTime);
            this.panel.Controls.Add(this.textBoxSequenceValvePurgeTime);
            this.panel.Controls.Add(this.labelSequenceValvePurgeTime);
            this.panel.Controls.Add(this.separatorLineMiscellaneous);
            this.panel.Controls.Add(this.rangeLabelParIncVialEquilibrationStep);
            this.panel.Controls.Add(this.comboBoxParIncVialEquilibrationStep);
            this.panel.Controls.Add(this.label2);
            this.panel.Controls.Add(this.rangeLabelParIncOvenTempStep);
            this.panel.Controls.Add(this.comboBoxParIncOvenTempStep);
            this.panel.Controls.Add(this.labelParIncOvenTempStep);
            this.panel.Controls.Add(this.separatorLineParInc);
            this.panel.Controls.Add(this.labelMHEMode);
            this.panel.Controls.Add(this.rangeLabelExtractionsPerVial);
            this.panel.Controls.Add(this.textBoxExtractionsPerVial);
            this.panel.Controls.Add(this.labelExtractionsPerVial);
            this.panel.Controls.Add(separatorMHE);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // checkBoxMHEConcMode
            // 
            resources.ApplyResources(this.checkBoxMHEConcMode, "checkBoxMHEConcMode");
            this.checkBoxMHEConcMode.Name = "checkBoxMHEConcMode";
            this.checkBoxMHEConcMode.SymbolPath = "MHEConcMode";
            this.checkBoxMHEConcMode.UseVisualStyleBackColor = true;
            // 
            // rangeLabelTempEquilibrationTime
            // 
            resources.ApplyResources(this.rangeLabelTempEquilibrationTime, "rangeLabelTempEquilibrationTime");
            this.rangeLabelTempEquilibrationTime.Name = "rangeLabelTempEquilibrationTime";
            this.rangeLabelTempEquilibrationTime.SymbolPath = "TempEquilibrationTime";
            // 
            // textBoxTempEquilibrationTime
            // 
            this.textBoxTempEquilibrationTime.HasInfoProvider = true;
            resources.ApplyResources(this.textBoxTempEquilibrationTime, "textBoxTempEquilibrationTime");
            this.textBoxTempEquilibrationTime.Name = "textBoxTempEquilibrationTime";
            this.textBoxTempEquilibrationTime.SymbolInfoToolTip = null;
            this.textBoxTempEquilibrationTime.SymbolPath = "TempEquilibrationTime";
            // 
            // labelTemperatureEquilibrationTime
            // 
            resources.ApplyResources(this.labelTemperatureEquilibrationTime, "labelTemperatureEquilibrationTime");
            this.labelTemperatureEquilibrationTime.Name = "labelTemperatureEquilibrationTime";
            // 
            // rangeLabelSequenceValvePurgeTime
            // 
            resources.ApplyResources(this.rangeLabelSequenceValvePurgeTime, "rangeLabelSequenceValvePurgeTime");
            this.rangeLabelSequenceValvePurgeTime.Name = "rangeLabelSequenceValvePurgeTime";
            this.rangeLabelSequenceValvePurgeTime.SymbolPath = "SequenceValvePurgeTime";
            // 
            // textBoxSequenceValvePurgeTime
            // 
            this.textBoxSequenceValvePurgeTime.HasInfoProvider = true;
            resources.ApplyResources(this.textBoxSequenceValvePurgeTime, "textBoxSequenceValvePurgeTime");
            this.textBoxSequenceValvePurgeTime.Name = "textBoxSequenceValvePurgeTime";
            this.textBoxSequenceValvePurgeTime.SymbolInfoToolTip = null;
            this.textBoxSequenceValvePurgeTime.SymbolPath = "SequenceValvePurgeTime";
            // 
            // labelSequenceValvePurgeTime
            // 
            resources.ApplyResources(this.labelSequenceValvePurgeTime, "labelSequenceValvePurgeTime");
            this.labelSequenceValvePurgeTime.Name = "labelSequenceValvePurgeTime";
            // 
            // separatorLineMiscellaneous
            // 
            this.separatorLineMiscellaneous.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineMiscellaneous.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.separatorLineMiscellaneous.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineMiscellaneous, "separatorLineMiscellaneous");
            this.separatorLineMiscellaneous.Name = "separatorLineMiscellaneous";
            this.separatorLineMiscellaneous.TabStop = false;
            // 
            // rangeLabelParIncVialEquilibrationStep
            // 
            resources.ApplyResources(this.rangeLabelParIncVialEquilibrationStep, "rangeLabelParIncVialEquilibrationStep");
            this.rangeLabelParIncVialEquilibrationStep.Name = "rangeLabelParIncVialEquilibrationStep";
            this.rangeLabelParIncVialEquilibrationStep.SymbolPath = "ParIncVialEquilibrationStep";
            // 
            // comboBoxParIncVialEquilibrationStep
            // 
            this.comboBoxParIncVialEquilibrationStep.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxParIncVialEquilibrationStep, "comboBoxParIncVialEquilibrationStep");
            this.comboBoxParIncVialEquilibrationStep.Name = "comboBoxParIncVialEquilibrationStep";
            this.comboBoxParIncVialEquilibrationStep.SymbolPath = "ParIncVialEquilibrationStep";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rangeLabelParIncOvenTempStep
            // 
            resources.ApplyResources(this.rangeLabelParIncOvenTempStep, "rangeLabelParIncOvenTempStep");
            this.rangeLabelParIncOvenTempStep.Name = "rangeLabelParIncOvenTempStep";
            this.rangeLabelParIncOvenTempStep.SymbolPath = "ParIncOvenTempStep";
            // 
            // comboBoxParIncOvenTempStep
            // 
            this.comboBoxParIncOvenTempStep.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxParIncOvenTempStep, "comboBoxParIncOvenTempStep");
            this.comboBoxParIncOvenTempStep.Name = "comboBoxParIncOvenTempStep";
            this.comboBoxParIncOvenTempStep.SymbolPath = "ParIncOvenTempStep";
            // 
            // labelParIncOvenTempStep
            // 
            resources.ApplyResources(this.labelParIncOvenTempStep, "labelParIncOvenTempStep");
            this.labelParIncOvenTempStep.Name = "labelParIncOvenTempStep";
            // 
            // separatorLineParInc
            // 
            this.separatorLineParInc.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineParInc.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.separatorLineParInc.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineParInc, "separatorLineParInc");
            this.separatorLineParInc.Name = "separatorLineParInc";
            this.separatorLineParInc.TabStop = false;
            // 
            // labelMHEMode
            // 
            resources.ApplyResources(this.labelMHEMode, "labelMHEMode");
            this.labelMHEMode.Name = "labelMHEMode";
            // 
            // rangeLabelExtractionsPerVial
            // 
            resources.ApplyResources(this.rangeLabelExtractionsPerVial, "rangeLabelExtractionsPerVial");
            this.rangeLabelExtractionsPerVial.Name = "rangeLabelExtractionsPerVial";
            this.rangeLabelExtractionsPerVial.SymbolPath = "ExtractionsPerVial";
            // 
            // textBoxExtractionsPerVial
            // 
            this.textBoxExtractionsPerVial.HasInfoProvider = true;
            resources.ApplyResources(this.textBoxExtractionsPerVial, "textBoxExtractionsPerVial");
            this.textBoxExtractionsPerVial.Name = "textBoxExtractionsPerVial";
            this.textBoxExtractionsPerVial.SymbolInfoToolTip = null;
            this.textBoxExtractionsPerVial.SymbolPath = "ExtractionsPerVial";
            // 
            // labelExtractionsPerVial
            // 
            resources.ApplyResources(this.labelExtractionsPerVial, "labelExtractionsPerVial");
            this.labelExtractionsPerVial.Name = "labelExtractionsPerVial";
            // 
            // separatorMHE
            // 
            separatorMHE.BackColor = System.Drawing.Color.Transparent;
            separatorMHE.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            separatorMHE.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(separatorMHE, "separatorMHE");
            separatorMHE.Name = "separatorMHE";
            separatorMHE.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Name = "AdvancedOptionsPage";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
        }

        System.Windows.Forms.Label labelMHEMode;
        PropertyRangeLabel rangeLabelExtractionsPerVial;
        PropertyStepTextBox textBoxExtractionsPerVial;
        System.Windows.Forms.Label labelExtractionsPerVial;

        #endregion Component Designer generated code

        System.Windows.Forms.Panel panel;
        PropertyStepCheckBox checkBoxMHEConcMode;
        PropertyRangeLabel rangeLabelTempEquilibrationTime;
        PropertyStepTextBox textBoxTempEquilibrationTime;
        System.Windows.Forms.Label labelTemperatureEquilibrationTime;
        PropertyRangeLabel rangeLabelSequenceValvePurgeTime;
        PropertyStepTextBox textBoxSequenceValvePurgeTime;
        System.Windows.Forms.Label labelSequenceValvePurgeTime;
        SeparatorLine separatorLineMiscellaneous;
        PropertyRangeLabel rangeLabelParIncVialEquilibrationStep;
        PropertyStepComboBox comboBoxParIncVialEquilibrationStep;
        System.Windows.Forms.Label label2;
        PropertyRangeLabel rangeLabelParIncOvenTempStep;
        PropertyStepComboBox comboBoxParIncOvenTempStep;
        System.Windows.Forms.Label labelParIncOvenTempStep;
        SeparatorLine separatorLineParInc;
    }
}
