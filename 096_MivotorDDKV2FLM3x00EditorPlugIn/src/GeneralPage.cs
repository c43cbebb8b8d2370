/*
 * Provides the page for temperature settings. The TempCtrl check box enables or disables every
 * temperature text box, label and range label through an EnableController. A
 * MinMaxNominalController ties the lower limit, upper limit and nominal text boxes to the
 * component's Temperature symbol. The other step controls bind themselves through the SymbolPath
 * values set in InitializeComponent. Initialize has to run after construction, because both
 * controllers need the page's component.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.FLM3x00.EditorPlugIn.Properties;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.FLM3x00.EditorPlugIn
{
  public class GeneralPage : System.Windows.Forms.UserControl, IInitPage
  {
    /// <summary>
    /// Links the three limit and nominal text boxes to the Temperature symbol and its children.
    /// </summary>
    private MinMaxNominalController m_TemperatureController;
    /// <summary>
    /// Switches its ControlledItems according to the state of the temperature control check box.
    /// </summary>
    private EnableController m_EnableController;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    private System.Windows.Forms.TextBox m_TextBoxNominal;
    private System.Windows.Forms.TextBox m_TextBoxUpperLimit;
    private System.Windows.Forms.TextBox m_TextBoxLowerLimit;
    private PropertyStepCheckBox m_TempControlCheckBox;
    private System.Windows.Forms.Label m_LabelUpperLimit;
    private PropertyStepTextBox m_TextBoxEquilibrationTime;
    private PropertyStepTextBox m_TextBoxReadyTempDelta;
    private PropertyRangeLabel m_RangeLabelNominalTemperature;
    private PropertyRangeLabel m_RangeLabelLowerLimit;
    private PropertyRangeLabel m_RangeLabelUpperLimit;
    private PropertyRangeLabel m_RangeLabelEquilibrationTime;
    private PropertyRangeLabel m_RangeLabelReadyTempDelta;
    private System.Windows.Forms.Label m_LabelTemperature;
    private System.Windows.Forms.Label m_LabelLowerLimit;
    private System.Windows.Forms.Label m_LabelEquilibrationTime;
    private System.Windows.Forms.Label m_LabelReadyTempDelta;

    public GeneralPage()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    public void Initialize(IPage page, IEditMethod editMethod)
    {
      (page as IPageHelpSupport).TopicId = (HelpTopicId)13500100;
      // Uses the controller of the check box that InitializeComponent created, so this call has to
      // come after the constructor.
      m_EnableController = new EnableController(page.Component, m_TempControlCheckBox.Controller);
      m_EnableController.ControlledItems.AddRange(new Control[] { m_TextBoxLowerLimit, m_TextBoxUpperLimit, m_TextBoxNominal, m_TextBoxEquilibrationTime, m_TextBoxReadyTempDelta });
      // Receives the parent Temperature symbol, while the range labels point at its Nominal,
      // LowerLimit and UpperLimit children.
      m_TemperatureController = new MinMaxNominalController(page.Component,
                                                              page.Component.Symbol.Child("Temperature"),
                                                              m_TextBoxLowerLimit, m_TextBoxUpperLimit, m_TextBoxNominal);
      // The labels and range labels are also controlled, so they change state together with their
      // text boxes.
      m_EnableController.ControlledItems.AddRange(new Control[] { m_LabelLowerLimit, m_LabelUpperLimit, m_LabelTemperature, m_LabelEquilibrationTime, m_LabelReadyTempDelta });
      m_EnableController.ControlledItems.AddRange(new Control[] { m_RangeLabelLowerLimit, m_RangeLabelUpperLimit, m_RangeLabelNominalTemperature, m_RangeLabelEquilibrationTime, m_RangeLabelReadyTempDelta });
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralPage));
      this.m_LabelTemperature = new System.Windows.Forms.Label();
      this.m_LabelLowerLimit = new System.Windows.Forms.Label();
      this.m_LabelEquilibrationTime = new System.Windows.Forms.Label();
      this.m_LabelReadyTempDelta = new System.Windows.Forms.Label();
      this.m_TextBoxNominal = new System.Windows.Forms.TextBox();
      this.m_TextBoxUpperLimit = new System.Windows.Forms.TextBox();
      this.m_TextBoxLowerLimit = new System.Windows.Forms.TextBox();
      this.m_TempControlCheckBox = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
      this.m_LabelUpperLimit = new System.Windows.Forms.Label();
      this.m_TextBoxEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
      this.m_TextBoxReadyTempDelta = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
      this.m_RangeLabelNominalTemperature = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
      this.m_RangeLabelLowerLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
      this.m_RangeLabelUpperLimit = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
      this.m_RangeLabelEquilibrationTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
      this.m_RangeLabelReadyTempDelta = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
      //
      // m_SeparatorLine1
      //
      SeparatorLine m_SeparatorLine1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
      this.SuspendLayout();
      m_SeparatorLine1.BackColor = System.Drawing.Color.Transparent;
      m_SeparatorLine1.ForeColor = System.Drawing.SystemColors.Desktop;
      m_SeparatorLine1.LineColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(m_SeparatorLine1, "m_SeparatorLine1");
      m_SeparatorLine1.Name = "m_SeparatorLine1";
      m_SeparatorLine1.TabStop = false;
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
      // m_LabelEquilibrationTime
      //
      resources.ApplyResources(this.m_LabelEquilibrationTime, "m_LabelEquilibrationTime");
      this.m_LabelEquilibrationTime.Name = "m_LabelEquilibrationTime";
      //
      // m_LabelReadyTempDelta
      //
      resources.ApplyResources(this.m_LabelReadyTempDelta, "m_LabelReadyTempDelta");
      this.m_LabelReadyTempDelta.Name = "m_LabelReadyTempDelta";
      //
      // m_TextBoxNominal
      //
      resources.ApplyResources(this.m_TextBoxNominal, "m_TextBoxNominal");
      this.m_TextBoxNominal.Name = "m_TextBoxNominal";
      //
      // m_TextBoxUpperLimit
      //
      resources.ApplyResources(this.m_TextBoxUpperLimit, "m_TextBoxUpperLimit");
      this.m_TextBoxUpperLimit.Name = "m_TextBoxUpperLimit";
      //
      // m_TextBoxLowerLimit
      //
      resources.ApplyResources(this.m_TextBoxLowerLimit, "m_TextBoxLowerLimit");
      this.m_TextBoxLowerLimit.Name = "m_TextBoxLowerLimit";
      //
      // m_TempControlCheckBox
      //
      resources.ApplyResources(this.m_TempControlCheckBox, "m_TempControlCheckBox");
      this.m_TempControlCheckBox.Name = "m_TempControlCheckBox";
      this.m_TempControlCheckBox.SymbolPath = "TempCtrl";
      this.m_TempControlCheckBox.UseVisualStyleBackColor = true;
      //
      // m_LabelUpperLimit
      //
      resources.ApplyResources(this.m_LabelUpperLimit, "m_LabelUpperLimit");
      this.m_LabelUpperLimit.Name = "m_LabelUpperLimit";
      //
      // m_TextBoxEquilibrationTime
      //
      this.m_TextBoxEquilibrationTime.HasInfoProvider = true;
      resources.ApplyResources(this.m_TextBoxEquilibrationTime, "m_TextBoxEquilibrationTime");
      this.m_TextBoxEquilibrationTime.Name = "m_TextBoxEquilibrationTime";
      this.m_TextBoxEquilibrationTime.SymbolInfoToolTip = null;
      this.m_TextBoxEquilibrationTime.SymbolPath = "EquilibrationTime";
      //
      // m_TextBoxReadyTempDelta
      //
      this.m_TextBoxReadyTempDelta.HasInfoProvider = true;
      resources.ApplyResources(this.m_TextBoxReadyTempDelta, "m_TextBoxReadyTempDelta");
      this.m_TextBoxReadyTempDelta.Name = "m_TextBoxReadyTempDelta";
      this.m_TextBoxReadyTempDelta.SymbolInfoToolTip = null;
      this.m_TextBoxReadyTempDelta.SymbolPath = "ReadyTempDelta";
      //
      // m_RangeLabelNominalTemperature
      //
      resources.ApplyResources(this.m_RangeLabelNominalTemperature, "m_RangeLabelNominalTemperature");
      this.m_RangeLabelNominalTemperature.Name = "m_RangeLabelNominalTemperature";
      this.m_RangeLabelNominalTemperature.SymbolPath = "Temperature.Nominal";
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
      // m_RangeLabelEquilibrationTime
      //
      resources.ApplyResources(this.m_RangeLabelEquilibrationTime, "m_RangeLabelEquilibrationTime");
      this.m_RangeLabelEquilibrationTime.Name = "m_RangeLabelEquilibrationTime";
      this.m_RangeLabelEquilibrationTime.SymbolPath = "EquilibrationTime";
      //
      // m_RangeLabelReadyTempDelta
      //
      resources.ApplyResources(this.m_RangeLabelReadyTempDelta, "m_RangeLabelReadyTempDelta");
      this.m_RangeLabelReadyTempDelta.Name = "m_RangeLabelReadyTempDelta";
      this.m_RangeLabelReadyTempDelta.SymbolPath = "ReadyTempDelta";
      //
      // GeneralPage
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
      this.Controls.Add(m_SeparatorLine1);
      this.Controls.Add(this.m_RangeLabelReadyTempDelta);
      this.Controls.Add(this.m_RangeLabelEquilibrationTime);
      this.Controls.Add(this.m_RangeLabelUpperLimit);
      this.Controls.Add(this.m_RangeLabelLowerLimit);
      this.Controls.Add(this.m_RangeLabelNominalTemperature);
      this.Controls.Add(this.m_LabelReadyTempDelta);
      this.Controls.Add(this.m_LabelEquilibrationTime);
      this.Controls.Add(this.m_TextBoxReadyTempDelta);
      this.Controls.Add(this.m_TextBoxEquilibrationTime);
      this.Controls.Add(this.m_LabelUpperLimit);
      this.Controls.Add(this.m_LabelLowerLimit);
      this.Controls.Add(this.m_LabelTemperature);
      this.Controls.Add(this.m_TempControlCheckBox);
      this.Controls.Add(this.m_TextBoxLowerLimit);
      this.Controls.Add(this.m_TextBoxUpperLimit);
      this.Controls.Add(this.m_TextBoxNominal);
      this.Name = "GeneralPage";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
