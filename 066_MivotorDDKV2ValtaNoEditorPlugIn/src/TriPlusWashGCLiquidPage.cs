/*
 * Keeps this method-editor page's wash settings consistent by enabling or disabling dependent
 * inputs according to three wash counts and the wash-mode selection. Value-change handlers wired
 * in the designer call one of three update methods. Initialize, which must follow construction,
 * hooks the page-enter event so that all three sections are refreshed whenever the page is shown.
 * The only state the methods share is the designer's controls, which they read and write directly.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;


namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    /// <summary>
    /// Summary description for TriPlusWashGCLiquidPage.
    /// </summary>
    public partial class TriPlusWashGCLiquidPage : UserControl, IInitPage
    {
        private TriPlusPlugIn m_plugIn;
        private IPage m_page;  
        private IEditMethod m_editMethod;
 
        #region IInitPage implementation

        public TriPlusWashGCLiquidPage(TriPlusPlugIn plugin) 
        {
            m_plugIn = plugin;

            InitializeComponent();
        }
        
        /// <summary>
        /// Stores the host page and edit method, sets the page's help topic and subscribes to page
        /// entry. The page must implement IPageHelpSupport, or the cast throws InvalidCastException
        /// before the event is hooked.
        /// </summary>
        public void Initialize
            (IPage page, 
            IEditMethod editMethod) 
        {
            m_page = page;
            m_editMethod = editMethod;
            ((IPageHelpSupport)page).TopicId = (HelpTopicId)17800500;
            m_page.Component.PageEnterEvent += new EventHandler<PageEnterArgs>(Component_PageEnterEvent);
        }

        /// <summary>
        /// Recomputes every section on entry, so the enabled state follows whatever values the
        /// controls currently hold, even if no value-change handler has run since they were loaded.
        /// </summary>
        void Component_PageEnterEvent(object sender, PageEnterArgs e)
        {
            UpdateEnableSampleWashControls();
            UpdateEnablePreWashControls();
            UpdateEnablePostWashControls();
        }

        #endregion

        private void pStepNumericUpDoSampleWash_ValueChanged(object sender, EventArgs e)
        {
            UpdateEnableSampleWashControls();

        }

        private void pStepNumericUpDoPreWash_ValueChanged(object sender, EventArgs e)
        {
            UpdateEnablePreWashControls();
        }

        private void pStepNumericUpDoPostWash_ValueChanged(object sender, EventArgs e)
        {
            UpdateEnablePostWashControls();
        }
        /// <summary>
        /// Wash mode only gates solvents 2 to 4 of the pre- and post-wash sequences, so the
        /// sample-wash section is not refreshed here.
        /// </summary>
        private void pStepCoBoWashMode_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateEnablePreWashControls();
            UpdateEnablePostWashControls();
        }

        /// <summary>
        /// A sample-wash count above zero enables the volume label, text box, its editor component
        /// and its range label; a count of 0 disables all four. For example, 3 enables them and 0
        /// disables them. The designer caps the count at 15.
        /// </summary>
        private void UpdateEnableSampleWashControls()
        {
            bool enablelabel = Convert.ToInt32(pStepNumericUpDoSampleWash.Value) > 0;

            //pStepTeBoSampleWashVolume
            labelSampleWashVolume.Enabled = enablelabel;
            pStepTeBoSampleWashVolume.Enabled = enablelabel;
            pStepTeBoSampleWashVolume.EditorComponent.Enabled = enablelabel;
            pRangeLabelSampleWashVolume.Enabled = enablelabel;
        }

        private void UpdateEnablePreWashControls()
        {
            // Convert.ToInt32 rounds the decimal Value, but only its sign matters here.
            bool enablelabel = Convert.ToInt32(pStepNumericUpDoPreWash.Value) > 0;

            // Solvents 2 to 4 need a nonzero count and wash-mode text equal to "MultipleSolvents".
            // With count 2 and that mode, all four solvents are enabled. With count 2 and any
            // other mode text, only solvent 1 is enabled.
            bool enableSolvent = enablelabel && (pStepCoBoWashMode.Text.CompareTo("MultipleSolvents") == 0);
             
            //pStepTeBoPreWashVolume
            labelPreWashVolume.Enabled = enablelabel;
            pStepTeBoPreWashVolume.Enabled = enablelabel;
            pStepTeBoPreWashVolume.EditorComponent.Enabled = enablelabel;
            pRangeLabelPreWashVolume.Enabled = enablelabel;

            //pStepCoBoPreWashSolvent1
            labelPreWashSequence.Enabled = enablelabel;
            // A solvent combo with no editor component keeps its current Enabled state. The volume
            // text box has no such check and dereferences its editor component directly.
            if (pStepCoBoPreWashSolvent1.EditorComponent != null)
            {
                pStepCoBoPreWashSolvent1.Enabled = enablelabel;
                pStepCoBoPreWashSolvent1.EditorComponent.Enabled = enablelabel;
            }
            //pStepCoBoPreWashSolvent2
            if (pStepCoBoPreWashSolvent2.EditorComponent != null)
            {
                pStepCoBoPreWashSolvent2.Enabled = enableSolvent;
                pStepCoBoPreWashSolvent2.EditorComponent.Enabled = enableSolvent;
            }
            //pStepCoBoPreWashSolvent3
            if (pStepCoBoPreWashSolvent3.EditorComponent != null)
            {
                pStepCoBoPreWashSolvent3.Enabled = enableSolvent;
                pStepCoBoPreWashSolvent3.EditorComponent.Enabled = enableSolvent;
            }
            //pStepCoBoPreWashSolvent4
            if (pStepCoBoPreWashSolvent4.EditorComponent != null)
            {
                pStepCoBoPreWashSolvent4.Enabled = enableSolvent;
                pStepCoBoPreWashSolvent4.EditorComponent.Enabled = enableSolvent;
            }
        }

        /// <summary>
        /// Mirrors UpdateEnablePreWashControls for the post-wash controls, using the post-wash
        /// count and the same wash-mode test. A change to either method's rules normally belongs in
        /// both.
        /// </summary>
        private void UpdateEnablePostWashControls()
        {
            bool enablelabel = Convert.ToInt32(pStepNumericUpDoPostWash.Value) > 0;

            bool enableSolvent = enablelabel && (pStepCoBoWashMode.Text.CompareTo("MultipleSolvents") == 0);

            //pStepTeBoPostWashVolume
            labelPostWashVolume.Enabled = enablelabel;
            pStepTeBoPostWashVolume.Enabled = enablelabel;
            pStepTeBoPostWashVolume.EditorComponent.Enabled = enablelabel;
            pRangeLabelPostWashVolume.Enabled = enablelabel;

            //pStepCoBoPostWashSolvent1
            labelPostWashSequence.Enabled = enablelabel;
            if (pStepCoBoPostWashSolvent1.EditorComponent != null)
            {
                pStepCoBoPostWashSolvent1.Enabled = enablelabel;
                pStepCoBoPostWashSolvent1.EditorComponent.Enabled = enablelabel;
            }
            //pStepCoBoPostWashSolvent2
            if (pStepCoBoPostWashSolvent2.EditorComponent != null)
            {
                pStepCoBoPostWashSolvent2.Enabled = enableSolvent;
                pStepCoBoPostWashSolvent2.EditorComponent.Enabled = enableSolvent;
            }
            //pStepCoBoPostWashSolvent3
            if (pStepCoBoPostWashSolvent3.EditorComponent != null)
            {
                pStepCoBoPostWashSolvent3.Enabled = enableSolvent;
                pStepCoBoPostWashSolvent3.EditorComponent.Enabled = enableSolvent; 
            }
            //pStepCoBoPostWashSolvent4
            if (pStepCoBoPostWashSolvent4.EditorComponent != null)
            {
                pStepCoBoPostWashSolvent4.Enabled = enableSolvent;
                pStepCoBoPostWashSolvent4.EditorComponent.Enabled = enableSolvent;
            }
        }
}
}
