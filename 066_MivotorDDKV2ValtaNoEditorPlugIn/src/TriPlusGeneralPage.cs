/*
 * Drives the general page of the TriPlus sampler method editor, a user control whose property-step
 * controls are bound to device symbols by path in InitializeComponent. Selecting an inject mode,
 * or entering the page, shows, enables or resets the enrichment and MHE injections-per-vial
 * controls according to the sampler type and the mode text. For a liquid sampler without a wash
 * station, a mode containing "Solvent" is flagged as a constraint error instead. Accepted mode
 * changes are passed to the owning TriPlusPlugIn, which raises its InjectModeChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.ValtaNo.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    public class TriPlusGeneralPage : UserControl, IInitPage
    {

        /// <summary>
        ///  Storage for plug-in object.
        /// </summary>
        private TriPlusPlugIn m_plugIn;

        private IContainer components = null;
        private PropertyStepComboBox pStepCoBoInjectMode;
        private Label labelInjectMode;
        private SeparatorLine separatorLineGeneralModes;
        private PropertyStepComboBox pStepCoBoInjector;
        private Label labelInjector;
        private Label label1;
        private PropertyStepComboBox pStepCoBoGCStartMode;
        private PropertyStepNumericUpDown pStepNumericUpDoEnrichment;
        private Label labelEnrichments;
        private Label labelEnrichmentDelay;
        private PropertyStepNumericUpDown pStepNumericUpDoEnrichmentDelay;
        private SeparatorLine separatorLineEnrichment;
        private SeparatorLine separatorLineGCSettings;
        private Label labelMHEInjectionsPerVial;
        private PropertyStepNumericUpDown pStepNumericUpDownInjectionsPerVial;

        /// <summary>
        /// The plug-in is stored because every visibility and mode rule on this page reads the
        /// sampler type and wash station from it.
        /// </summary>
        public TriPlusGeneralPage(TriPlusPlugIn plugIn,SelectedInjectModeChanged injModeChanged)
        {
            // Store properties
            m_plugIn = plugIn;

            InitializeComponent();
        }

        /// <summary>
        /// Initializes the page.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Setup help
            ((page as IPageHelpSupport).TopicId) = Mivotor.Torrerix.Help.HelpTopicId.TriplusGeneralParameters;
        }

        /// <summary>
        /// Runs on each inject mode selection. The order matters: the wash-station check may return
        /// before the dependent controls are updated or the plug-in is notified, so this handler
        /// never forwards a rejected mode.
        /// </summary>
        private void pStepCoBoInjectMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(m_plugIn.IsGCLiquid && !m_plugIn.HasWashStation)
            {
                if (pStepCoBoInjectMode != null && pStepCoBoInjectMode.SelectedItem != null)
                {
                     string injMode = ((ComboBox)pStepCoBoInjectMode).SelectedItem.ToString();

                     // The combo box's controller exposes the bound symbol value, which carries
                     // the constraint error shown to the user. It may be null, hence the checks
                     // below.
                     ISupportConstraintError supConstList = ((PropertyStepController)pStepCoBoInjectMode.Controller).SymbolValue;

                     // Any mode text containing "Solvent" gets the no-wash-station error here. For
                     // example, a solvent mode on a liquid sampler with no Wash symbol sets the
                     // error and stops.
                     if (injMode.Contains("Solvent"))
                     {
                         if (supConstList != null)
                         { 
                         			supConstList.ConstraintError.SetError(EditorPlugIn.Properties.Resources.ConstraintError_NoWashStation);
                         }
                         return;

                     }
                     if (supConstList != null)
                     {
                         // Clears an error left by an earlier solvent selection once another mode
                         // is picked.
                         supConstList.ConstraintError.ResetError();
                     }
                }
            }
           
            EnableEnrichmentControls();
            EnableMHEInjectionsPerVialControls();
            
            // Notify plugin reg change
            if (pStepCoBoInjectMode != null && pStepCoBoInjectMode.SelectedItem != null)
            {
                 string strchange = ((ComboBox)pStepCoBoInjectMode).SelectedItem.ToString();
                 // Forwards the new mode text to the plug-in, which raises its InjectModeChanged
                 // event.
                 m_plugIn.InjectModeHasChanged(this, strchange);
            }

        }

        /// <summary>
        /// Re-applies the mode rules when focus enters the page, so the controls reflect the
        /// current mode even if no selection change has fired.
        /// </summary>
        private void TriPlusGeneralPage_Enter(object sender, EventArgs e)
        {
            EnableEnrichmentControls();
            EnableMHEInjectionsPerVialControls();
        }

        private void EnableEnrichmentControls()
        {
            // Without a plug-in or a selected mode there is nothing to decide, so the controls
            // keep their current state.
            if (m_plugIn == null || pStepCoBoInjectMode == null || pStepCoBoInjectMode.SelectedItem == null)
                return;
                      
            bool visible = (m_plugIn.IsGCLiquid || m_plugIn.IsHeadsapce);
            bool enabled = visible;

            string val = ((ComboBox)pStepCoBoInjectMode).SelectedItem.ToString();

            // Enrichment applies to modes containing "Enrichment" or exactly equal to "Single" or
            // "Progressive". CompareTo is case-sensitive, so "single" would not match. Example: a
            // headspace sampler in "Single" mode is visible and enabled, while a liquid sampler in
            // any other mode is visible but disabled.
            enabled = enabled && (val.Contains("Enrichment") || ((val.CompareTo("Single") == 0) || (val.CompareTo("Progressive") == 0)));

            // --- Controls that need to be visible for Liquid and Headspace samplers
            {      
                this.labelEnrichments.Visible = visible;
                this.labelEnrichmentDelay.Visible = visible;
                this.separatorLineEnrichment.Visible = visible;
                this.pStepNumericUpDoEnrichment.Visible = visible;
                this.pStepNumericUpDoEnrichmentDelay.Visible = visible;
            }

            // --- Controls states when visible
            {
                this.labelEnrichments.Enabled = enabled;
                this.labelEnrichmentDelay.Enabled = enabled;
                this.separatorLineEnrichment.Enabled = enabled;
                this.pStepNumericUpDoEnrichment.Enabled = enabled;
                // The count's editor component follows only the sampler type, not the mode, unlike
                // the delay's editor component below.
                pStepNumericUpDoEnrichment.EditorComponent.Enabled = m_plugIn.IsGCLiquid || m_plugIn.IsHeadsapce;
                // A disabled enrichment count is forced to 1, so a mode without enrichment does
                // not keep a larger count from an earlier mode.
                if (!this.pStepNumericUpDoEnrichment.Enabled)
                {
                    this.pStepNumericUpDoEnrichment.Value = 1;
                }
                
                this.pStepNumericUpDoEnrichmentDelay.Enabled = enabled;
                pStepNumericUpDoEnrichmentDelay.EditorComponent.Enabled = enabled;
            }
        }

        private void EnableMHEInjectionsPerVialControls()
        {
            // The injections-per-vial row exists only for headspace samplers. For other types it
            // is hidden and its value is left untouched.
            this.labelMHEInjectionsPerVial.Visible = m_plugIn.IsHeadsapce;
            this.pStepNumericUpDownInjectionsPerVial.Visible = m_plugIn.IsHeadsapce;
            if (m_plugIn.IsHeadsapce)
            {
                string mode = (pStepCoBoInjectMode.SelectedItem != null ? ((ComboBox)pStepCoBoInjectMode).SelectedItem.ToString() : string.Empty);
                pStepNumericUpDownInjectionsPerVial.EditorComponent.Enabled = m_plugIn.IsHeadsapce;
                // Only a mode whose text contains "MHE" enables the count. An empty or any other
                // mode disables it and resets it to 1.
                bool enabled = mode.Contains("MHE");
                this.pStepNumericUpDownInjectionsPerVial.Enabled = enabled;
                if (!enabled)
                {
                    this.pStepNumericUpDownInjectionsPerVial.Value = 1;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose and only if it was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates the controls, applies layout and text from the resource file, binds each
        /// property-step control to its symbol path, and hooks the inject mode selection and page
        /// Enter handlers. The numeric controls are wrapped in BeginInit/EndInit so their settings
        /// apply together.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TriPlusGeneralPage));
            this.pStepCoBoInjectMode = new PropertyStepComboBox();
            this.labelInjectMode = new Label();
            this.separatorLineGeneralModes = new SeparatorLine();
            this.pStepCoBoInjector = new PropertyStepComboBox();
            this.labelInjector = new Label();
            this.label1 = new Label();
            this.pStepCoBoGCStartMode = new PropertyStepComboBox();
            this.pStepNumericUpDoEnrichment = new PropertyStepNumericUpDown();
            this.labelEnrichments = new Label();
            this.labelEnrichmentDelay = new Label();
            this.pStepNumericUpDoEnrichmentDelay = new PropertyStepNumericUpDown();
            this.separatorLineEnrichment = new SeparatorLine();
            this.separatorLineGCSettings = new SeparatorLine();
            this.labelMHEInjectionsPerVial = new Label();
            this.pStepNumericUpDownInjectionsPerVial = new PropertyStepNumericUpDown();
            ((ISupportInitialize)(this.pStepNumericUpDoEnrichment)).BeginInit();
            ((ISupportInitialize)(this.pStepNumericUpDoEnrichmentDelay)).BeginInit();
            ((ISupportInitialize)(this.pStepNumericUpDownInjectionsPerVial)).BeginInit();
            this.SuspendLayout();
            // 
            // pStepCoBoInjectMode
            // 
            this.pStepCoBoInjectMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.pStepCoBoInjectMode.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoInjectMode, "pStepCoBoInjectMode");
            this.pStepCoBoInjectMode.Name = "pStepCoBoInjectMode";
            this.pStepCoBoInjectMode.SymbolPath = "InjectMode";
            this.pStepCoBoInjectMode.SelectedIndexChanged += new EventHandler(this.pStepCoBoInjectMode_SelectedIndexChanged);
            // 
            // labelInjectMode
            // 
            resources.ApplyResources(this.labelInjectMode, "labelInjectMode");
            this.labelInjectMode.Name = "labelInjectMode";
            // 
            // separatorLineGeneralModes
            // 
            this.separatorLineGeneralModes.BackColor = Color.Transparent;
            this.separatorLineGeneralModes.LineColor = Color.LightGray;
            resources.ApplyResources(this.separatorLineGeneralModes, "separatorLineGeneralModes");
            this.separatorLineGeneralModes.Name = "separatorLineGeneralModes";
            this.separatorLineGeneralModes.TabStop = false;
            // 
            // pStepCoBoInjector
            // 
            this.pStepCoBoInjector.DropDownStyle = ComboBoxStyle.DropDownList;
            this.pStepCoBoInjector.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoInjector, "pStepCoBoInjector");
            this.pStepCoBoInjector.Name = "pStepCoBoInjector";
            this.pStepCoBoInjector.SymbolPath = "Injector";
            // 
            // labelInjector
            // 
            resources.ApplyResources(this.labelInjector, "labelInjector");
            this.labelInjector.Name = "labelInjector";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pStepCoBoGCStartMode
            // 
            this.pStepCoBoGCStartMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.pStepCoBoGCStartMode.FormattingEnabled = true;
            resources.ApplyResources(this.pStepCoBoGCStartMode, "pStepCoBoGCStartMode");
            this.pStepCoBoGCStartMode.Name = "pStepCoBoGCStartMode";
            this.pStepCoBoGCStartMode.SymbolPath = "GCStartMode";
            // 
            // pStepNumericUpDoEnrichment
            // 
            resources.ApplyResources(this.pStepNumericUpDoEnrichment, "pStepNumericUpDoEnrichment");
            this.pStepNumericUpDoEnrichment.Name = "pStepNumericUpDoEnrichment";
            this.pStepNumericUpDoEnrichment.SymbolPath = "LoadsPerInject";
            // 
            // labelEnrichments
            // 
            resources.ApplyResources(this.labelEnrichments, "labelEnrichments");
            this.labelEnrichments.Name = "labelEnrichments";
            // 
            // labelEnrichmentDelay
            // 
            resources.ApplyResources(this.labelEnrichmentDelay, "labelEnrichmentDelay");
            this.labelEnrichmentDelay.Name = "labelEnrichmentDelay";
            // 
            // pStepNumericUpDoEnrichmentDelay
            // 
            resources.ApplyResources(this.pStepNumericUpDoEnrichmentDelay, "pStepNumericUpDoEnrichmentDelay");
            this.pStepNumericUpDoEnrichmentDelay.Name = "pStepNumericUpDoEnrichmentDelay";
            this.pStepNumericUpDoEnrichmentDelay.SymbolPath = "LoadRepetitionTime";
            // 
            // separatorLineEnrichment
            // 
            this.separatorLineEnrichment.BackColor = Color.Transparent;
            this.separatorLineEnrichment.LineColor = Color.LightGray;
            resources.ApplyResources(this.separatorLineEnrichment, "separatorLineEnrichment");
            this.separatorLineEnrichment.Name = "separatorLineEnrichment";
            this.separatorLineEnrichment.TabStop = false;
            // 
            // separatorLineGCSettings
            // 
            this.separatorLineGCSettings.BackColor = Color.Transparent;
            this.separatorLineGCSettings.LineColor = Color.LightGray;
            resources.ApplyResources(this.separatorLineGCSettings, "separatorLineGCSettings");
            this.separatorLineGCSettings.Name = "separatorLineGCSettings";
            this.separatorLineGCSettings.TabStop = false;
            // 
            // labelMHEInjectionsPerVial
            // 
            resources.ApplyResources(this.labelMHEInjectionsPerVial, "labelMHEInjectionsPerVial");
            this.labelMHEInjectionsPerVial.Name = "labelMHEInjectionsPerVial";
            // 
            // pStepNumericUpDownInjectionsPerVial
            // 
            resources.ApplyResources(this.pStepNumericUpDownInjectionsPerVial, "pStepNumericUpDownInjectionsPerVial");
            this.pStepNumericUpDownInjectionsPerVial.Name = "pStepNumericUpDownInjectionsPerVial";
            this.pStepNumericUpDownInjectionsPerVial.SymbolPath = "InjectionsPerVial";
            // 
            // TriPlusGeneralPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelMHEInjectionsPerVial);
            this.Controls.Add(this.pStepNumericUpDownInjectionsPerVial);
            this.Controls.Add(this.separatorLineGCSettings);
            this.Controls.Add(this.separatorLineEnrichment);
            this.Controls.Add(this.pStepNumericUpDoEnrichmentDelay);
            this.Controls.Add(this.labelEnrichmentDelay);
            this.Controls.Add(this.labelEnrichments);
            this.Controls.Add(this.pStepNumericUpDoEnrichment);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pStepCoBoGCStartMode);
            this.Controls.Add(this.labelInjector);
            this.Controls.Add(this.pStepCoBoInjector);
            this.Controls.Add(this.labelInjectMode);
            this.Controls.Add(this.pStepCoBoInjectMode);
            this.Controls.Add(this.separatorLineGeneralModes);
            this.Name = "TriPlusGeneralPage";
            this.Enter += new EventHandler(this.TriPlusGeneralPage_Enter);
            ((ISupportInitialize)(this.pStepNumericUpDoEnrichment)).EndInit();
            ((ISupportInitialize)(this.pStepNumericUpDoEnrichmentDelay)).EndInit();
            ((ISupportInitialize)(this.pStepNumericUpDownInjectionsPerVial)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
