/*
 * Checks the advanced options for settings that cannot be combined: an MHE concentration mode
 * versus two parameter-increment steps, and the two steps against each other. Initialize stores
 * the page and wires its enter and leave events. On enter, the page subscribes to value changes of
 * the three symbols behind the checkbox and both combo boxes; on leave, it unsubscribes. Each
 * value change reruns CheckConstraintErrors, which clears and then re-sets the constraint errors
 * on those three symbols.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Mivotor.DDK.V2.G1888HS.EditorPlugIn.Properties;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;

namespace Mivotor.DDK.V2.G1888HS.EditorPlugIn
{
    /// <summary>
    /// AdvancedOptionsPage
    /// </summary>
    public partial class AdvancedOptionsPage : UserControl, IInitPage
    {
        /// <summary>
        /// Set in Initialize and used there to reach the page component whose enter and leave
        /// events drive the subscriptions.
        /// </summary>
        private IPage m_Page;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdvancedOptionsPage()
        {
            // Builds the controls and ties each property control to its symbol through the
            // SymbolPath values set in the designer part.
            InitializeComponent();
        }

        #region IInitPage Members

        /// <summary>
        /// Initializes the page and provides a reference to the page and
        /// the edit method.
        /// </summary>
        /// <param name="page">the associated page</param>
        /// <param name="editMethod">the edit method</param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;

            // Set the id of the help topic that shall be displayed when pressing F1 while the page has the focus.
            ((IPageHelpSupport)page).TopicId = Mivotor.Torrerix.Help.HelpTopicId.Method_editor_window_IHModules_advanced_options;

            // Connect event handler to handle when the user navigates to the page or away from the page.
            m_Page.Component.PageEnterEvent += new EventHandler<PageEnterArgs>(Component_PageEnterEvent);
            // The enter and leave handlers form a pair: under the same connection test, each
            // connected control gets one handler added on enter and removed on leave.
            m_Page.Component.PageLeaveEvent += new EventHandler<PageLeaveArgs>(Component_PageLeaveEvent);
        }

        // Event handler for when the user navigates to the page.
        void Component_PageEnterEvent(object sender, PageEnterArgs e)
        {
            // register to the MHEConcMode and parameter increment symbols
            if (checkBoxMHEConcMode.Controller.IsPropertyStepConnected)
                checkBoxMHEConcMode.Controller.SymbolValue.PropertyChanged += SymbolValue_PropertyChanged;
            if (comboBoxParIncOvenTempStep.Controller.IsPropertyStepConnected)
                comboBoxParIncOvenTempStep.Controller.SymbolValue.PropertyChanged += SymbolValue_PropertyChanged;
            if (comboBoxParIncVialEquilibrationStep.Controller.IsPropertyStepConnected)
                comboBoxParIncVialEquilibrationStep.Controller.SymbolValue.PropertyChanged += SymbolValue_PropertyChanged;
        }

        // Event handler for when the user navigates away from the page.
        void Component_PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            // deregister from the MHEConcMode and parameter increment symbols
            if (checkBoxMHEConcMode.Controller.IsPropertyStepConnected)
                checkBoxMHEConcMode.Controller.SymbolValue.PropertyChanged -= SymbolValue_PropertyChanged;
            if (comboBoxParIncOvenTempStep.Controller.IsPropertyStepConnected)
                comboBoxParIncOvenTempStep.Controller.SymbolValue.PropertyChanged -= SymbolValue_PropertyChanged;
            if (comboBoxParIncVialEquilibrationStep.Controller.IsPropertyStepConnected)
                comboBoxParIncVialEquilibrationStep.Controller.SymbolValue.PropertyChanged -= SymbolValue_PropertyChanged;
        }

        /// <summary>
        /// Shared by all three symbols; only changes to Value trigger a recheck, so other property
        /// notifications are ignored.
        /// </summary>
        void SymbolValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                CheckConstraintErrors();
            }
        }

        /// <summary>
        /// True only when the checkbox value reads as a number above zero; a missing value counts
        /// as inactive.
        /// </summary>
        private bool MHEConcModeActive
        {
            get
            {
                double? mheConcMode = ((PropertyStepController)checkBoxMHEConcMode.Controller).ValueAsDouble;
                return mheConcMode.HasValue && mheConcMode.Value > 0;
            }
        }

        /// <summary>
        /// A step of zero or no value at all means no oven temperature increment is set.
        /// </summary>
        private bool ParIncOvenTempStepSpecified
        {
            get
            {
                double? incOvenTempStep = ((PropertyStepController)comboBoxParIncOvenTempStep.Controller).ValueAsDouble;
                return incOvenTempStep.HasValue && incOvenTempStep.Value > 0;
            }
        }

        /// <summary>
        /// Same test as for the oven step: only a value above zero counts as set.
        /// </summary>
        private bool ParIncVialEquilibrationStepSpecified
        {
            get
            {
                double? incVialEquilibrationStep = ((PropertyStepController)comboBoxParIncVialEquilibrationStep.Controller).ValueAsDouble;
                return incVialEquilibrationStep.HasValue && incVialEquilibrationStep.Value > 0;
            }
        }

        /// <summary>
        /// Starts from a clean state each time, so an error disappears as soon as the conflicting
        /// value is changed back.
        /// </summary>
        private void CheckConstraintErrors()
        {
            ISymbolValue concMode = checkBoxMHEConcMode.Controller.SymbolValue;
            ISymbolValue ovenTempParInc = comboBoxParIncOvenTempStep.Controller.SymbolValue;
            ISymbolValue vialEquilParInc = comboBoxParIncVialEquilibrationStep.Controller.SymbolValue;

            // reset all constraint errors in the Advanced options page before re-checking them.
            ((ISupportConstraintError)concMode).ConstraintError.ResetError();
            ((ISupportConstraintError)ovenTempParInc).ConstraintError.ResetError();
            ((ISupportConstraintError)vialEquilParInc).ConstraintError.ResetError();

            // Example: MHE mode on, oven step 2, vial step 0 puts
            // ErrorMultipleHSExtractionNotAllowed on the checkbox symbol, and the else-if chain
            // below then puts ErrorParameterIncrementsNotAllowed on the oven step.
            if (MHEConcModeActive)
            {
                if (ParIncOvenTempStepSpecified || ParIncVialEquilibrationStepSpecified)
                {
                    ((ISupportConstraintError)concMode).ConstraintError.SetError(Resources.ErrorMultipleHSExtractionNotAllowed);
                }
            }

            // The branches are exclusive: with both steps set (e.g. 2 and 3), both get the
            // mutually exclusive error, and the not-allowed error is skipped even if MHE mode is
            // active. The MHE error above still applies in that case.
            if (ParIncOvenTempStepSpecified && ParIncVialEquilibrationStepSpecified)
            {
                ((ISupportConstraintError)ovenTempParInc).ConstraintError.SetError(Resources.ErrorParameterIncrementsAreMutuallyExclusive);
                ((ISupportConstraintError)vialEquilParInc).ConstraintError.SetError(Resources.ErrorParameterIncrementsAreMutuallyExclusive);
            }
            else if (ParIncOvenTempStepSpecified && MHEConcModeActive)
            {
                ((ISupportConstraintError)ovenTempParInc).ConstraintError.SetError(Resources.ErrorParameterIncrementsNotAllowed);
            }
            else if (ParIncVialEquilibrationStepSpecified && MHEConcModeActive)
            {
                ((ISupportConstraintError)vialEquilParInc).ConstraintError.SetError(Resources.ErrorParameterIncrementsNotAllowed);
            }
        }
        #endregion IInitPage Members
    }
}
