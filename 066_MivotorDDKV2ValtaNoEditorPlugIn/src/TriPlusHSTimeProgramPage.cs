/*
 * A user control holding the time-program fields, each bound to its symbol by SymbolPath in the
 * designer. Initialize must run before any event fires, because it stores the edit method and
 * attaches the handlers. A change in the plug-in's inject mode enables or disables the incubation
 * offset and venting fields, and the shaker on-time text controls the off-time field. The GC cycle
 * time is checked against the sampler analytical cycle stage in two places: when its text box
 * validates, and whenever its symbol value validates.
 */
using System;
using System.Windows.Forms;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.DDK.V2.ValtaNo.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{
    public partial class TriPlusHSTimeProgramPage : UserControl, IInitPage
	{
        private TriPlusPlugIn m_plugIn;

		IPage m_page;

		/// <summary>
		/// Read by CheckGCCycleTime; it stays null until Initialize runs.
		/// </summary>
		IEditMethod m_editMethod;

		public TriPlusHSTimeProgramPage(TriPlusPlugIn plugin)
		{
            m_plugIn = plugin;
			InitializeComponent();

		}

		#region IInitPage Members

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			m_page = page;
			m_editMethod = editMethod;
            (page as IPageHelpSupport).TopicId = Topics.Editors_TriPlus;

            m_plugIn.InjectModeChanged += new SelectedInjectModeChanged(m_plugIn_InjectModeChanged);
            page.Component.PageEnterEvent += new EventHandler<PageEnterArgs>(Component_PageEnterEvent);


		}



		#endregion

        void m_plugIn_InjectModeChanged(object sender, string newMode)
        {
            // Only the exact mode "Progressive" enables the offset controls, and only "MHE"
            // enables venting below. Any other mode disables both groups.
            bool condition = newMode.CompareTo("Progressive") == 0;
            labelIncubTimeOffset.Enabled = condition;
            pRangeLabelIncubTimeOffset.Enabled = condition;
            pStepTeBoIncubTimeOffset.Enabled = condition; 
            pStepTeBoIncubTimeOffset.EditorComponent.Enabled = condition;

            condition = newMode.CompareTo("MHE") == 0;
            labelVentingTime.Enabled = condition;
            pStepTeBoVentingTime.Enabled = condition;
            pStepTeBoVentingTime.EditorComponent.Enabled = condition;
            pRangeLabelVentingTime.Enabled = condition;

        }


        private void Component_PageEnterEvent(object sender, PageEnterArgs e)
        {
            // Attaching here re-runs the check on each later symbol validation, and the call after
            // it checks the current value at once.
            pStepTeBoGCCycleTime.Controller.SymbolValue.OnValidation += new EventHandler<ValidationEventArgs>(SymbolValue_OnValidation);
            ValidateGCCycleTime();

        }

        private void pStepCoBoShakerOnTime_TextChanged(object sender, EventArgs e)
        {
            // Empty text returns early and leaves the off-time controls in their last state.
            if (string.IsNullOrEmpty(pStepCoBoShakerOnTime.Text)) return;
            // For example, "Off" or "0" disables the off-time controls, while "5" enables them.
            bool condition = pStepCoBoShakerOnTime.Text.CompareTo("Off") != 0
                &&
                pStepCoBoShakerOnTime.Text.CompareTo("0") != 0;
            labelAgitatorOff.Enabled = condition;
            pStepTeBoShakerOffTime.Enabled = condition;
            pStepTeBoShakerOffTime.EditorComponent.Enabled = condition;
        }

        void SymbolValue_OnValidation(object sender, ValidationEventArgs e)
        {
            ValidateGCCycleTime();
        }

        private void pStepTeBoGCCycleTime_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps focus in the text box until the check passes.
            if (CheckGCCycleTime())
                e.Cancel = false;
            else
                e.Cancel = true;
        }

        private void ValidateGCCycleTime()
        {
            // A symbol value that does not support constraint errors gets no error display.
            ISupportConstraintError errorForOncolumnFlush = pStepTeBoGCCycleTime.Controller.SymbolValue as ISupportConstraintError;
            if (errorForOncolumnFlush != null)
            {
                if (this.CheckGCCycleTime())
                    errorForOncolumnFlush.ConstraintError.ResetError();
                else
                    errorForOncolumnFlush.ConstraintError.SetError(Resources.ConstraintError_GCCycleTimeTooShort, ConstraintErrorSeverity.ErrorUser);
            }
        }


        /// <summary>
        /// Passes when there is no such stage or no numeric value. With a stage Duration.Minutes of
        /// 12, an entry of 10 fails and 12 passes.
        /// </summary>
        private bool CheckGCCycleTime()
        {
            IStage stage = m_editMethod.Stages.GetStage(SeparationMethodStage.SamplerAnalyticalCycle);
            if (stage != null)
            {
                if (pStepTeBoGCCycleTime.Controller.ValueAsDouble != null)
                    return stage.Duration.Minutes <= pStepTeBoGCCycleTime.Controller.ValueAsDouble.Value; 
            }
            return true;
        }

    }
}
