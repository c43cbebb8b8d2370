namespace Mivotor.DDK.V2.G1888HS.EditorPlugIn
{
    partial class MainOptionsPage
    {
        private System.ComponentModel.IContainer components = null;

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelTransferLineTemp;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox comboBoxTransferLineTemp;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelLoopTemp;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox comboBoxLoopTemp;
        private System.Windows.Forms.Label labelTransferLineTemperature;
        private System.Windows.Forms.Label labelLoopTemperature;

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelOvenTemp;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox comboBoxOvenTemp;
        private System.Windows.Forms.Label labelOvenTemperature;

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineTemperatures;

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelInjectTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxInjectTime;
        private System.Windows.Forms.Label labelInjectTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelLoopEquilibrationTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxLoopEquilibrationTime;
        private System.Windows.Forms.Label label1;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelLoopFillTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxLoopFillTime;
        private System.Windows.Forms.Label labelLoopFillTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelPressurizationEqTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxPressurizationEqTime;
        private System.Windows.Forms.Label labelPressurizationEqTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelPressurizationTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxPressurizationTime;
        private System.Windows.Forms.Label labelPressurizationTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelVialEquilibrationTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxVialEquilibrationTime;
        private System.Windows.Forms.Label labelVialEquilibrationTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelGCCycleTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxGCCycleTime;
        private System.Windows.Forms.Label labelGCCycleTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineTime;

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox textBoxVialSize;

        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelShaking;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox comboBoxShaking;
        private System.Windows.Forms.Label labelShaking;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel rangeLabelVialSize;
        private System.Windows.Forms.Label labelVialSize;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine separatorLineVial;
        private System.Windows.Forms.Panel panel;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainOptionsPage));
            this.rangeLabelTransferLineTemp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.comboBoxTransferLineTemp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.rangeLabelLoopTemp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.comboBoxLoopTemp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.labelTransferLineTemperature = new System.Windows.Forms.Label();
            this.labelLoopTemperature = new System.Windows.Forms.Label();
            this.rangeLabelOvenTemp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.comboBoxOvenTemp = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.labelOvenTemperature = new System.Windows.Forms.Label();
            this.separatorLineTemperatures = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.panel = new System.Windows.Forms.Panel();
            this.rangeLabelInjectTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxInjectTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelInjectTime = new System.Windows.Forms.Label();
            this.rangeLabelLoopEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxLoopEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rangeLabelLoopFillTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxLoopFillTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelLoopFillTime = new System.Windows.Forms.Label();
            this.rangeLabelPressurizationEqTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxPressurizationEqTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelPressurizationEqTime = new System.Windows.Forms.Label();
            this.rangeLabelPressurizationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxPressurizationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelPressurizationTime = new System.Windows.Forms.Label();
            this.rangeLabelVialEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxVialEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelVialEquilibrationTime = new System.Windows.Forms.Label();
            this.rangeLabelGCCycleTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.textBoxGCCycleTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.labelGCCycleTime = new System.Windows.Forms.Label();
            this.separatorLineTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.textBoxVialSize = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.rangeLabelShaking = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.comboBoxShaking = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepComboBox();
            this.labelShaking = new System.Windows.Forms.Label();
            this.rangeLabelVialSize = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.labelVialSize = new System.Windows.Forms.Label();
            this.separatorLineVial = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // rangeLabelTransferLineTemp
            // 
            resources.ApplyResources(this.rangeLabelTransferLineTemp, "rangeLabelTransferLineTemp");
            this.rangeLabelTransferLineTemp.Name = "rangeLabelTransferLineTemp";
            this.rangeLabelTransferLineTemp.SymbolPath = "TransferLineTemp.Nominal";
            // 
            // comboBoxTransferLineTemp
            // 
            this.comboBoxTransferLineTemp.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTransferLineTemp, "comboBoxTransferLineTemp");
            this.comboBoxTransferLineTemp.Name = "comboBoxTransferLineTemp";
            this.comboBoxTransferLineTemp.SymbolPath = "TransferLineTemp.Nominal";
            // 
            // rangeLabelLoopTemp
            // 
            resources.ApplyResources(this.rangeLabelLoopTemp, "rangeLabelLoopTemp");
            this.rangeLabelLoopTemp.Name = "rangeLabelLoopTemp";
            this.rangeLabelLoopTemp.SymbolPath = "LoopTemp.Nominal";
            // 
            // comboBoxLoopTemp
            // 
            this.comboBoxLoopTemp.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLoopTemp, "comboBoxLoopTemp");
            this.comboBoxLoopTemp.Name = "comboBoxLoopTemp";
            this.comboBoxLoopTemp.SymbolPath = "LoopTemp.Nominal";
            // 
            // labelTransferLineTemperature
            // 
            resources.ApplyResources(this.labelTransferLineTemperature, "labelTransferLineTemperature");
            this.labelTransferLineTemperature.Name = "labelTransferLineTemperature";
            // 
            // labelLoopTemperature
            // 
            resources.ApplyResources(this.labelLoopTemperature, "labelLoopTemperature");
            this.labelLoopTemperature.Name = "labelLoopTemperature";
            // 
            // rangeLabelOvenTemp
            // 
            resources.ApplyResources(this.rangeLabelOvenTemp, "rangeLabelOvenTemp");
            this.rangeLabelOvenTemp.Name = "rangeLabelOvenTemp";
            this.rangeLabelOvenTemp.SymbolPath = "OvenTemp.Nominal";
            // 
            // comboBoxOvenTemp
            // 
            this.comboBoxOvenTemp.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxOvenTemp, "comboBoxOvenTemp");
            this.comboBoxOvenTemp.Name = "comboBoxOvenTemp";
            this.comboBoxOvenTemp.SymbolPath = "OvenTemp.Nominal";
            // 
            // labelOvenTemperature
            // 
            resources.ApplyResources(this.labelOvenTemperature, "labelOvenTemperature");
            this.labelOvenTemperature.Name = "labelOvenTemperature";
            // 
            // separatorLineTemperatures
            // 
            this.separatorLineTemperatures.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineTemperatures.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.separatorLineTemperatures.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineTemperatures, "separatorLineTemperatures");
            this.separatorLineTemperatures.Name = "separatorLineTemperatures";
            this.separatorLineTemperatures.TabStop = false;
            // 
            // panel
            // 
            this.panel.Controls.Add(this.rangeLabelInjectTime);
            this.panel.Controls.Add(this.textBoxInjectTime);
            this.panel.Controls.Add(this.labelInjectTime);
            this.panel.Controls.Add(this.rangeLabelLoopEquilibrationTime);
            this.panel.Controls.Add(this.textBoxLoopEquilibrationTime);
            this.panel.Controls.Add(this.label1);
            this.panel.Controls.Add(this.rangeLabelLoopFillTime);
            this.panel.Controls.Add(this.textBoxLoopFillTime);
            this.panel.Controls.Add(this.labelLoopFillTime);
            this.panel.Controls.Add(this.rangeLabelPressurizationEqTime);
            this.panel.Controls.Add(this.textBoxPressurizationEqTime);
            this.panel.Controls.Add(this.labelPressurizationEqTime);
            this.panel.Controls.Add(this.rangeLabelPressurizationTime);
            this.panel.Controls.Add(this.textBoxPressurizationTime);
            this.panel.Controls.Add(this.labelPressurizationTime);
            this.panel.Controls.Add(this.rangeLabelVialEquilibrationTime);
            this.panel.Controls.Add(this.textBoxVialEquilibrationTime);
            this.panel.Controls.Add(this.labelVialEquilibrationTime);
            this.panel.Controls.Add(this.rangeLabelGCCycleTime);
            this.panel.Controls.Add(this.textBoxGCCycleTime);
            this.panel.Controls.Add(this.labelGCCycleTime);
            this.panel.Controls.Add(this.separatorLineTime);
            this.panel.Controls.Add(this.textBoxVialSize);
            this.panel.Controls.Add(this.rangeLabelShaking);
            this.panel.Controls.Add(this.comboBoxShaking);
            this.panel.Controls.Add(this.labelShaking);
            this.panel.Controls.Add(this.rangeLabelVialSize);
            this.panel.Controls.Add(this.labelVialSize);
            this.panel.Controls.Add(this.separatorLineVial);
            this.panel.Controls.Add(this.rangeLabelTransferLineTemp);
            this.panel.Controls.Add(this.comboBoxTransferLineTemp);
            this.panel.Controls.Add(this.rangeLabelLoopTemp);
            this.panel.Controls.Add(this.comboBoxLoopTemp);
            this.panel.Controls.Add(this.labelTransferLineTemperature);
            this.panel.Controls.Add(this.labelLoopTemperature);
            this.panel.Controls.Add(this.labelOvenTemperature);
            this.panel.Controls.Add(this.comboBoxOvenTemp);
            this.panel.Controls.Add(this.rangeLabelOvenTemp);
            this.panel.Controls.Add(this.separatorLineTemperatures);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // rangeLabelInjectTime
            // 
            resources.ApplyResources(this.rangeLabelInjectTime, "rangeLabelInjectTime");
            this.rangeLabelInjectTime.Name = "rangeLabelInjectTime";
            this.rangeLabelInjectTime.SymbolPath = "InjectTime";
            // 
            // textBoxInjectTime
            // 
            resources.ApplyResources(this.textBoxInjectTime, "textBoxInjectTime");
            this.textBoxInjectTime.Name = "textBoxInjectTime";
            this.textBoxInjectTime.SymbolPath = "InjectTime";
            // 
            // labelInjectTime
            // 
            resources.ApplyResources(this.labelInjectTime, "labelInjectTime");
            this.labelInjectTime.Name = "labelInjectTime";
            // 
            // rangeLabelLoopEquilibrationTime
            // 
            resources.ApplyResources(this.rangeLabelLoopEquilibrationTime, "rangeLabelLoopEquilibrationTime");
            this.rangeLabelLoopEquilibrationTime.Name = "rangeLabelLoopEquilibrationTime";
            this.rangeLabelLoopEquilibrationTime.SymbolPath = "LoopEquilibrationTime";
            // 
            // textBoxLoopEquilibrationTime
            // 
            resources.ApplyResources(this.textBoxLoopEquilibrationTime, "textBoxLoopEquilibrationTime");
            this.textBoxLoopEquilibrationTime.Name = "textBoxLoopEquilibrationTime";
            this.textBoxLoopEquilibrationTime.SymbolPath = "LoopEquilibrationTime";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rangeLabelLoopFillTime
            // 
            resources.ApplyResources(this.rangeLabelLoopFillTime, "rangeLabelLoopFillTime");
            this.rangeLabelLoopFillTime.Name = "rangeLabelLoopFillTime";
            this.rangeLabelLoopFillTime.SymbolPath = "LoopFillTime";
            // 
            // textBoxLoopFillTime
            // 
            resources.ApplyResources(this.textBoxLoopFillTime, "textBoxLoopFillTime");
            this.textBoxLoopFillTime.Name = "textBoxLoopFillTime";
            this.textBoxLoopFillTime.SymbolPath = "LoopFillTime";
            // 
            // labelLoopFillTime
            // 
            resources.ApplyResources(this.labelLoopFillTime, "labelLoopFillTime");
            this.labelLoopFillTime.Name = "labelLoopFillTime";
            // 
            // rangeLabelPressurizationEqTime
            // 
            resources.ApplyResources(this.rangeLabelPressurizationEqTime, "rangeLabelPressurizationEqTime");
            this.rangeLabelPressurizationEqTime.Name = "rangeLabelPressurizationEqTime";
            this.rangeLabelPressurizationEqTime.SymbolPath = "PressurizationEqTime";
            // 
            // textBoxPressurizationEqTime
            // 
            resources.ApplyResources(this.textBoxPressurizationEqTime, "textBoxPressurizationEqTime");
            this.textBoxPressurizationEqTime.Name = "textBoxPressurizationEqTime";
            this.textBoxPressurizationEqTime.SymbolPath = "PressurizationEqTime";
            // 
            // labelPressurizationEqTime
            // 
            resources.ApplyResources(this.labelPressurizationEqTime, "labelPressurizationEqTime");
            this.labelPressurizationEqTime.Name = "labelPressurizationEqTime";
            // 
            // rangeLabelPressurizationTime
            // 
            resources.ApplyResources(this.rangeLabelPressurizationTime, "rangeLabelPressurizationTime");
            this.rangeLabelPressurizationTime.Name = "rangeLabelPressurizationTime";
            this.rangeLabelPressurizationTime.SymbolPath = "PressurizationTime";
            // 
            // textBoxPressurizationTime
            // 
            resources.ApplyResources(this.textBoxPressurizationTime, "textBoxPressurizationTime");
            this.textBoxPressurizationTime.Name = "textBoxPressurizationTime";
            this.textBoxPressurizationTime.SymbolPath = "PressurizationTime";
            // 
            // labelPressurizationTime
            // 
            resources.ApplyResources(this.labelPressurizationTime, "labelPressurizationTime");
            this.labelPressurizationTime.Name = "labelPressurizationTime";
            // 
            // rangeLabelVialEquilibrationTime
            // 
            resources.ApplyResources(this.rangeLabelVialEquilibrationTime, "rangeLabelVialEquilibrationTime");
            this.rangeLabelVialEquilibrationTime.Name = "rangeLabelVialEquilibrationTime";
            this.rangeLabelVialEquilibrationTime.SymbolPath = "VialEquilibrationTime";
            // 
            // textBoxVialEquilibrationTime
            // 
            resources.ApplyResources(this.textBoxVialEquilibrationTime, "textBoxVialEquilibrationTime");
            this.textBoxVialEquilibrationTime.Name = "textBoxVialEquilibrationTime";
            this.textBoxVialEquilibrationTime.SymbolPath = "VialEquilibrationTime";
            // 
            // labelVialEquilibrationTime
            // 
            resources.ApplyResources(this.labelVialEquilibrationTime, "labelVialEquilibrationTime");
            this.labelVialEquilibrationTime.Name = "labelVialEquilibrationTime";
            // 
            // rangeLabelGCCycleTime
            // 
            resources.ApplyResources(this.rangeLabelGCCycleTime, "rangeLabelGCCycleTime");
            this.rangeLabelGCCycleTime.Name = "rangeLabelGCCycleTime";
            this.rangeLabelGCCycleTime.SymbolPath = "GCCycleTime";
            // 
            // textBoxGCCycleTime
            // 
            resources.ApplyResources(this.textBoxGCCycleTime, "textBoxGCCycleTime");
            this.textBoxGCCycleTime.Name = "textBoxGCCycleTime";
            this.textBoxGCCycleTime.SymbolPath = "GCCycleTime";
            // 
            // labelGCCycleTime
            // 
            resources.ApplyResources(this.labelGCCycleTime, "labelGCCycleTime");
            this.labelGCCycleTime.Name = "labelGCCycleTime";
            // 
            // separatorLineTime
            // 
            this.separatorLineTime.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineTime.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.separatorLineTime.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineTime, "separatorLineTime");
            this.separatorLineTime.Name = "separatorLineTime";
            this.separatorLineTime.TabStop = false;
            // 
            // textBoxVialSize
            // 
            resources.ApplyResources(this.textBoxVialSize, "textBoxVialSize");
            this.textBoxVialSize.Name = "textBoxVialSize";
            this.textBoxVialSize.SymbolPath = "VialSize";
            // 
            // rangeLabelShaking
            // 
            resources.ApplyResources(this.rangeLabelShaking, "rangeLabelShaking");
            this.rangeLabelShaking.Name = "rangeLabelShaking";
            this.rangeLabelShaking.SymbolPath = "Shaking";
            // 
            // comboBoxShaking
            // 
            this.comboBoxShaking.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxShaking, "comboBoxShaking");
            this.comboBoxShaking.Name = "comboBoxShaking";
            this.comboBoxShaking.SymbolPath = "Shaking";
            // 
            // labelShaking
            // 
            resources.ApplyResources(this.labelShaking, "labelShaking");
            this.labelShaking.Name = "labelShaking";
            // 
            // rangeLabelVialSize
            // 
            resources.ApplyResources(this.rangeLabelVialSize, "rangeLabelVialSize");
            this.rangeLabelVialSize.Name = "rangeLabelVialSize";
            this.rangeLabelVialSize.SymbolPath = "VialSize";
            // 
            // labelVialSize
            // 
            resources.ApplyResources(this.labelVialSize, "labelVialSize");
            this.labelVialSize.Name = "labelVialSize";
            // 
            // separatorLineVial
            // 
            this.separatorLineVial.BackColor = System.Drawing.Color.Transparent;
            this.separatorLineVial.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.separatorLineVial.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.separatorLineVial, "separatorLineVial");
            this.separatorLineVial.Name = "separatorLineVial";
            this.separatorLineVial.TabStop = false;
            // 
            // MainOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Name = "MainOptionsPage";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
