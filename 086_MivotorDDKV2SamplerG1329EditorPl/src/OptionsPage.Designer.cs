using System.Windows.Forms;
using System.Drawing;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.SamplerG1329.EditorPlugIn
{
    partial class OptionsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsPage));
            this.m_CheckBoxTempCtrl = new PropertyStepCheckBox();
            this.m_TextBoxTemperature = new PropertyStepTextBox();
            this.m_TextBoxLowerLimit = new PropertyStepTextBox();
            this.m_TextBoxUpperLimit = new PropertyStepTextBox();
            this.m_RangeLabelTemperature = new PropertyRangeLabel();
            this.m_RangeLabelLowerLimit = new PropertyRangeLabel();
            this.m_RangeLabelUpperLimit = new PropertyRangeLabel();
            this.m_LabelTemperature = new Label();
            this.m_LabelLowerLimit = new Label();
            this.m_LabelUpperLimit = new Label();
            this.m_TextBoxDrawSpeed = new PropertyStepTextBox();
            this.m_TextBoxDispSpeed = new PropertyStepTextBox();
            this.m_TextBoxSampleHeight = new PropertyStepTextBox();
            this.m_RangeLabelDrawSpeed = new PropertyRangeLabel();
            this.m_RangeLabelDispSpeed = new PropertyRangeLabel();
            this.m_RangeLabelSampleHeight = new PropertyRangeLabel();
            this.m_LabelDrawSpeed = new Label();
            this.m_LabelDispSpeed = new Label();
            this.m_LabelSampleHeight = new Label();
            this.m_ComboBoxWashVial = new PropertyStepComboBox();
            this.m_RangeLabelWashVial = new PropertyRangeLabel();
            this.m_LabelWashVial = new Label();
            this.SuspendLayout();
            // 
            // m_CheckBoxTempCtrl
            // 
            resources.ApplyResources(this.m_CheckBoxTempCtrl, "m_CheckBoxTempCtrl");
            this.m_CheckBoxTempCtrl.Name = "m_CheckBoxTempCtrl";
            this.m_CheckBoxTempCtrl.SymbolPath = "TempCtrl";
            this.m_CheckBoxTempCtrl.UseVisualStyleBackColor = true;
            // 
            // m_TextBoxTemperature
            // 
            this.m_TextBoxTemperature.HasInfoProvider = true;
            resources.ApplyResources(this.m_TextBoxTemperature, "m_TextBoxTemperature");
            this.m_TextBoxTemperature.Name = "m_TextBoxTemperature";
            this.m_TextBoxTemperature.SymbolInfoToolTip = ((ToolTip)(null));
            this.m_TextBoxTemperature.SymbolPath = "Temperature.Nominal";
            // 
            // m_TextBoxLowerLimit
            // 
            this.m_TextBoxLowerLimit.HasInfoProvider = true;
            resources.ApplyResources(this.m_TextBoxLowerLimit, "m_TextBoxLowerLimit");
            this.m_TextBoxLowerLimit.Name = "m_TextBoxLowerLimit";
            this.m_TextBoxLowerLimit.SymbolInfoToolTip = ((ToolTip)(null));
            this.m_TextBoxLowerLimit.SymbolPath = "Temperature.LowerLimit";
            // 
            // m_TextBoxUpperLimit
            // 
            this.m_TextBoxUpperLimit.HasInfoProvider = true;
            resources.ApplyResources(this.m_TextBoxUpperLimit, "m_TextBoxUpperLimit");
            this.m_TextBoxUpperLimit.Name = "m_TextBoxUpperLimit";
            this.m_TextBoxUpperLimit.SymbolInfoToolTip = ((ToolTip)(null));
            this.m_TextBoxUpperLimit.SymbolPath = "Temperature.UpperLimit";
            // 
            // m_RangeLabelTemperature
            // 
            resources.ApplyResources(this.m_RangeLabelTemperature, "m_RangeLabelTemperature");
            this.m_RangeLabelTemperature.Name = "m_RangeLabelTemperature";
            this.m_RangeLabelTemperature.SymbolPath = "Temperature.Nominal";
            // 
            // m_RangeLabelLowerLimit
            // 
            resources.ApplyResources(this.m_RangeLabelLowerLimit, "m_RangeLabelLowerLimit");
            this.m_RangeLabelLowerLimit.Name = "m_RangeLabelLowerLimit";
            this.m_RangeLabelLowerLimit.SymbolPath = "Temperature.LowerLimit";
            // 
            // m_RangeLabelUpperLimit
            // 
            resources.ApplyResources(this.m_RangeLabelUpperLimit, "m_RangeLabelUpperLimit");
            this.m_RangeLabelUpperLimit.Name = "m_RangeLabelUpperLimit";
            this.m_RangeLabelUpperLimit.SymbolPath = "Temperature.UpperLimit";
            // 
            // m_LabelTemperature
            // 
            resources.ApplyResources(this.m_LabelTemperature, "m_LabelTemperature");
            this.m_LabelTemperature.Name = "m_LabelTemperature";
            // 
            // m_LabelLowerLimit
            // 
            resources.ApplyResources(this.m_LabelLowerLimit, "m_LabelLowerLimit");
            this.m_LabelLowerLimit.Name = "m_LabelLowerLimit";
            // 
            // m_LabelUpperLimit
            // 
            resources.ApplyResources(this.m_LabelUpperLimit, "m_LabelUpperLimit");
            this.m_LabelUpperLimit.Name = "m_LabelUpperLimit";
            // 
            // m_TextBoxDrawSpeed
            // 
            this.m_TextBoxDrawSpeed.HasInfoProvider = true;
            resources.ApplyResources(this.m_TextBoxDrawSpeed, "m_TextBoxDrawSpeed");
            this.m_TextBoxDrawSpeed.Name = "m_TextBoxDrawSpeed";
            this.m_TextBoxDrawSpeed.SymbolInfoToolTip = ((ToolTip)(null));
            this.m_TextBoxDrawSpeed.SymbolPath = "DrawSpeed";
            // 
            // m_TextBoxDispSpeed
            // 
            this.m_TextBoxDispSpeed.HasInfoProvider = true;
            resources.ApplyResources(this.m_TextBoxDispSpeed, "m_TextBoxDispSpeed");
            this.m_TextBoxDispSpeed.Name = "m_TextBoxDispSpeed";
            this.m_TextBoxDispSpeed.SymbolInfoToolTip = ((ToolTip)(null));
            this.m_TextBoxDispSpeed.SymbolPath = "DispSpeed";
            // 
            // m_TextBoxSampleHeight
            // 
            this.m_TextBoxSampleHeight.HasInfoProvider = true;
            resources.ApplyResources(this.m_TextBoxSampleHeight, "m_TextBoxSampleHeight");
            this.m_TextBoxSampleHeight.Name = "m_TextBoxSampleHeight";
            this.m_TextBoxSampleHeight.SymbolInfoToolTip = ((ToolTip)(null));
            this.m_TextBoxSampleHeight.SymbolPath = "SampleHeight";
            // 
            // m_RangeLabelDrawSpeed
            // 
            resources.ApplyResources(this.m_RangeLabelDrawSpeed, "m_RangeLabelDrawSpeed");
            this.m_RangeLabelDrawSpeed.Name = "m_RangeLabelDrawSpeed";
            this.m_RangeLabelDrawSpeed.SymbolPath = "DrawSpeed";
            // 
            // m_RangeLabelDispSpeed
            // 
            resources.ApplyResources(this.m_RangeLabelDispSpeed, "m_RangeLabelDispSpeed");
            this.m_RangeLabelDispSpeed.Name = "m_RangeLabelDispSpeed";
            this.m_RangeLabelDispSpeed.SymbolPath = "DispSpeed";
            // 
            // m_RangeLabelSampleHeight
            // 
            resources.ApplyResources(this.m_RangeLabelSampleHeight, "m_RangeLabelSampleHeight");
            this.m_RangeLabelSampleHeight.Name = "m_RangeLabelSampleHeight";
            this.m_RangeLabelSampleHeight.SymbolPath = "SampleHeight";
            // 
            // m_LabelDrawSpeed
            // 
            resources.ApplyResources(this.m_LabelDrawSpeed, "m_LabelDrawSpeed");
            this.m_LabelDrawSpeed.Name = "m_LabelDrawSpeed";
            // 
            // m_LabelDispSpeed
            // 
            resources.ApplyResources(this.m_LabelDispSpeed, "m_LabelDispSpeed");
            this.m_LabelDispSpeed.Name = "m_LabelDispSpeed";
            // 
            // m_LabelSampleHeight
            // 
            resources.ApplyResources(this.m_LabelSampleHeight, "m_LabelSampleHeight");
            this.m_LabelSampleHeight.Name = "m_LabelSampleHeight";
            // 
            // m_ComboBoxWashVial
            // 
            this.m_ComboBoxWashVial.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxWashVial, "m_ComboBoxWashVial");
            this.m_ComboBoxWashVial.Name = "m_ComboBoxWashVial";
            this.m_ComboBoxWashVial.SymbolPath = "WashVial";
            // 
            // m_RangeLabelWashVial
            // 
            resources.ApplyResources(this.m_RangeLabelWashVial, "m_RangeLabelWashVial");
            this.m_RangeLabelWashVial.Name = "m_RangeLabelWashVial";
            this.m_RangeLabelWashVial.SymbolPath = "WashVial";
            // 
            // m_LabelWashVial
            // 
            resources.ApplyResources(this.m_LabelWashVial, "m_LabelWashVial");
            this.m_LabelWashVial.Name = "m_LabelWashVial";
            // 
            // OptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_ComboBoxWashVial);
            this.Controls.Add(this.m_LabelWashVial);
            this.Controls.Add(this.m_LabelSampleHeight);
            this.Controls.Add(this.m_LabelUpperLimit);
            this.Controls.Add(this.m_LabelDispSpeed);
            this.Controls.Add(this.m_LabelLowerLimit);
            this.Controls.Add(this.m_LabelDrawSpeed);
            this.Controls.Add(this.m_RangeLabelWashVial);
            this.Controls.Add(this.m_RangeLabelSampleHeight);
            this.Controls.Add(this.m_LabelTemperature);
            this.Controls.Add(this.m_RangeLabelDispSpeed);
            this.Controls.Add(this.m_RangeLabelUpperLimit);
            this.Controls.Add(this.m_RangeLabelDrawSpeed);
            this.Controls.Add(this.m_RangeLabelLowerLimit);
            this.Controls.Add(this.m_TextBoxSampleHeight);
            this.Controls.Add(this.m_RangeLabelTemperature);
            this.Controls.Add(this.m_TextBoxDispSpeed);
            this.Controls.Add(this.m_TextBoxUpperLimit);
            this.Controls.Add(this.m_TextBoxDrawSpeed);
            this.Controls.Add(this.m_TextBoxLowerLimit);
            this.Controls.Add(this.m_TextBoxTemperature);
            this.Controls.Add(this.m_CheckBoxTempCtrl);
            this.Name = "OptionsPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private PropertyStepCheckBox m_CheckBoxTempCtrl;
        private PropertyStepTextBox m_TextBoxTemperature;
        private PropertyStepTextBox m_TextBoxLowerLimit;
        private PropertyStepTextBox m_TextBoxUpperLimit;
        private PropertyRangeLabel m_RangeLabelTemperature;
        private PropertyRangeLabel m_RangeLabelLowerLimit;
        private PropertyRangeLabel m_RangeLabelUpperLimit;
        private Label m_LabelTemperature;
        private Label m_LabelLowerLimit;
        private Label m_LabelUpperLimit;
        private PropertyStepTextBox m_TextBoxDrawSpeed;
        private PropertyStepTextBox m_TextBoxDispSpeed;
        private PropertyStepTextBox m_TextBoxSampleHeight;
        private PropertyRangeLabel m_RangeLabelDrawSpeed;
        private PropertyRangeLabel m_RangeLabelDispSpeed;
        private PropertyRangeLabel m_RangeLabelSampleHeight;
        private Label m_LabelDrawSpeed;
        private Label m_LabelDispSpeed;
        private Label m_LabelSampleHeight;
        private PropertyStepComboBox m_ComboBoxWashVial;
        private PropertyRangeLabel m_RangeLabelWashVial;
        private Label m_LabelWashVial;
    }
}
