/*
 * A wash property page that keeps its controls' enabled states consistent with the selected wash
 * frequency, post-wash count and wash mode. Initialize keeps the edit method and sets the page's
 * help topic. The page-enter handler and the change handlers for frequency, post-wash count and
 * wash mode each call one routine, which recomputes every enabled state from the controls' current
 * values.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
  /// <summary>
  /// Wash Page
  /// </summary>
  public partial class TriPlusWashHSPage : UserControl, IInitPage
  {
    #region Members

    /// <summary>
    /// Plug-in supplied to the constructor and held for the page's lifetime.
    /// </summary>
    private TriPlusPlugIn m_plugIn;
    /// <summary>
    /// Null until Initialize is called.
    /// </summary>
    private IEditMethod m_editMethod;
    #endregion // Members

    #region Constructor

    /// <summary>
    /// Init dialog components.
    /// </summary>
    /// <param name="plugin"></param>
    public TriPlusWashHSPage(TriPlusPlugIn plugin)
    {
      m_plugIn = plugin;
      InitializeComponent();
    }

    #endregion // Constructor

    #region IInitPage Members

    /// <summary>
    /// This method is called when the property page shall be displayed.
    /// </summary>
    /// <param name="page"></param>
    /// <param name="editMethod"></param>
    public void Initialize(IPage page, IEditMethod editMethod)
    {
      // Keeps the edit method, then sets the help topic through the page's IPageHelpSupport
      // interface.
      m_editMethod = editMethod;

      (page as IPageHelpSupport).TopicId = (HelpTopicId)17800900;
    }

    #endregion // IInitPage Members

    #region Methods

    /// <summary>
    /// Reapplies the enable rules on entry so they match the values loaded into the controls.
    /// </summary>
    private void Component_PageEnterEvent(object sender, Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.PageEnterArgs e)
    {
      UpdateEnablePostWashControls();
    }

    private void pStepNumericUpDoPostWash_ValueChanged(object sender, EventArgs e)
    {
      UpdateEnablePostWashControls();
    }

    private void pStepCoBoWashMode_SelectedValueChanged(object sender, EventArgs e)
    {
      UpdateEnablePostWashControls();
    }

    private void pStepCoBoWashFrequency_SelectedValueChanged(object sender, EventArgs e)
    {
      UpdateEnablePostWashControls();
    }

    private void UpdateEnablePostWashControls()
    {
      // Controls stay enabled when no frequency is selected or its text is anything other than
      // exactly "Never"; selecting "Never" disables every control below.
      bool active = (this.pStepCoBoWashFrequency.SelectedItem == null) || 
        (this.pStepCoBoWashFrequency.SelectedItem.ToString().CompareTo("Never") != 0);

      this.labelDryTime.Enabled = active;
      this.pStepTeBoDryTime.Enabled = active;
      // Both the step control and its EditorComponent are switched.
      this.pStepTeBoDryTime.EditorComponent.Enabled = active;

      this.labelWashMode.Enabled = active;
      this.pStepCoBoWashMode.Enabled = active;
      this.pStepCoBoWashMode.EditorComponent.Enabled = active;

      this.labelPostWash.Enabled = active;
      this.pStepNumericUpDoPostWash.EditorComponent.Enabled = active;
      this.pStepNumericUpDoPostWash.Enabled = active;

      // The designer caps this value at 15. A value of 0 disables the volume and solvent controls.
      int postWashValue = Convert.ToInt32(this.pStepNumericUpDoPostWash.Value);

      bool postWashActive = active && (postWashValue > 0);
      // For example, with frequency enabled, post wash 2 and mode "MultipleSolvents", solvents 2
      // to 4 are enabled. Any other mode text leaves only solvent 1 enabled.
      bool multipleSolventsActive = postWashActive && (this.pStepCoBoWashMode.Text.CompareTo("MultipleSolvents") == 0);

      this.labelPostWashVolume.Enabled = postWashActive;
      this.pStepTeBoPostWashVolume.Enabled = postWashActive;
      this.pStepTeBoPostWashVolume.EditorComponent.Enabled = postWashActive;
      this.pRangeLabelPostWashVolume.Enabled = postWashActive;

      this.labelPostWashSequence.Enabled = postWashActive;
      // Each solvent combo is changed only when its EditorComponent exists. Otherwise its enabled
      // state is left as it was.
      if (this.pStepCoBoPostWashSolvent1.EditorComponent != null)
      {
        this.pStepCoBoPostWashSolvent1.Enabled = postWashActive;
        this.pStepCoBoPostWashSolvent1.EditorComponent.Enabled = postWashActive;
      }

      if (this.pStepCoBoPostWashSolvent2.EditorComponent != null)
      {
        this.pStepCoBoPostWashSolvent2.Enabled = multipleSolventsActive;
        this.pStepCoBoPostWashSolvent2.EditorComponent.Enabled = multipleSolventsActive;
      }

      if (this.pStepCoBoPostWashSolvent3.EditorComponent != null)
      {
        this.pStepCoBoPostWashSolvent3.Enabled = multipleSolventsActive;
        this.pStepCoBoPostWashSolvent3.EditorComponent.Enabled = multipleSolventsActive;
      }

      if (this.pStepCoBoPostWashSolvent4.EditorComponent != null)
      {
        this.pStepCoBoPostWashSolvent4.Enabled = multipleSolventsActive;
        this.pStepCoBoPostWashSolvent4.EditorComponent.Enabled = multipleSolventsActive;
      }
    }

    #endregion Methods
  }
}
