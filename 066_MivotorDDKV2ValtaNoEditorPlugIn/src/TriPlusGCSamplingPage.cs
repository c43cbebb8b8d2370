/*
 * Lets the user edit sampling parameters and enables the three advanced fields (down speed, bubble
 * elimination speed, delay between strokes) only when wanted. Initialize must run before the page
 * is entered, because the Enter handler reads the stored edit method. On entry the advanced check
 * box is set from the existing field values, and toggling it enables or disables those fields
 * through one shared helper.
 */
using System;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    public partial class TriPlusGCSamplingPage : System.Windows.Forms.UserControl, IInitPage
    {
        private TriPlusPlugIn m_plugIn;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IEditMethod m_editMethod;

        public TriPlusGCSamplingPage(TriPlusPlugIn plugin)
        {
            m_plugIn = plugin;
            InitializeComponent();
        }

        /// <summary>
        /// Stores the edit method that the Enter handler reads later, and sets the help topic on
        /// the host page.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_editMethod = editMethod;
            (page as IPageHelpSupport).TopicId = (Mivotor.Torrerix.Help.HelpTopicId)17800200;
        }

        private void TriPlusGCSamplingPage_Enter(object sender, EventArgs e)
        {
            // Set advanced CheckBox depending on entered values in editor
            if (m_editMethod.Mode == EditMode.Edit)
            {
                // In Edit mode, any non-empty advanced field turns the box on so existing values
                // stay editable. For example, a delay between strokes alone is enough.
                bool advancedSettingsChanged = false;
                advancedSettingsChanged |= !String.IsNullOrEmpty(pStepTeBoDownSpeed.Text);
                advancedSettingsChanged |= !String.IsNullOrEmpty(pStepTeBoBubbleEliminationSpeed.Text);
                advancedSettingsChanged |= !String.IsNullOrEmpty(pStepTeBoDelayBetweenStrokes.Text);

                checkBoxUseAdvancedSettings.CheckState = advancedSettingsChanged ? CheckState.Checked : CheckState.Unchecked;
                // Called directly because setting CheckState raises CheckedChanged only when the
                // checked value actually changes.
                UpdateAdvancedSettings(advancedSettingsChanged);
            }
            else
            {
                checkBoxUseAdvancedSettings.CheckState = CheckState.Unchecked;
                UpdateAdvancedSettings(false);
            }
        }

        private void checkBoxUseAdvancedSettings_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                // The box is three-state, so Indeterminate disables the fields just as Unchecked
                // does.
                bool enabled = (checkBox.CheckState == CheckState.Checked ? true : false);
                this.UpdateAdvancedSettings(enabled);
            }
        }

        private void UpdateAdvancedSettings(bool enabled)
        {
            // Each setting's label, input (the step control and its inner editor) and range label
            // change together.
            this.labelDownSpeed.Enabled = enabled;
            this.pStepTeBoDownSpeed.EditorComponent.Enabled = enabled;
            this.pStepTeBoDownSpeed.Enabled = enabled;
            this.pRangeLabelDownSpeed.Enabled = enabled;

            this.labelBubbleEliminationSpeed.Enabled = enabled;
            this.pStepTeBoBubbleEliminationSpeed.EditorComponent.Enabled = enabled;
            this.pStepTeBoBubbleEliminationSpeed.Enabled = enabled;
            this.pRangeLabelBubbleEliminationSpeed.Enabled = enabled;

            this.labelDelayBetweenStrokes.Enabled = enabled;
            this.pStepTeBoDelayBetweenStrokes.EditorComponent.Enabled = enabled;
            this.pStepTeBoDelayBetweenStrokes.Enabled = enabled;
            this.pRangeLabelDelayBetweenStrokes.Enabled = enabled;
        }
    }
}
