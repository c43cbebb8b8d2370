/*
 * Connects the sampler options page to the method editor. Initialize keeps the page, sets its help
 * topic, subscribes to the component's wizard-finish event and wires the temperature controls only
 * when the device symbol has a "TempCtrl" child. When the wizard finishes and the component is
 * active, an "Inject" step is appended to the Run stage. Initialize must run before the other
 * members, since they all read m_Page.
 */
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using System;
using System.Windows.Forms;

namespace Mivotor.DDK.V2.SamplerG1329.EditorPlugIn
{
    public partial class OptionsPage : UserControl, IInitPage
    {
        private IPage m_Page;

        public OptionsPage()
        {
            InitializeComponent();
        }

        #region IInitPage Member

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            (page as IPageHelpSupport).TopicId = HelpTopicId.SamplerG1329_WizardPageOptions;
            m_Page.Component.WizardFinishEvent += new EventHandler<EventArgs>(Component_WizardFinishEvent);

            if (IsTempOptionInstalled())
            {
                InitTempControllers();
            }
        }

        private void Component_WizardFinishEvent(object sender, EventArgs e)
        {
            if (m_Page.Component.IsActive != false)
            {
                ICommand commandInject = m_Page.Component.Symbol.Child("Inject") as ICommand;
                ISymbolStep stepInject = m_Page.Component.EditMethod.CreateStep(commandInject, m_Page.Component);
                // The inject step goes into the first time step of the Run stage, so that stage
                // must hold at least one time step when this runs.
                m_Page.Component.EditMethod.Stages.GetStage(SeparationMethodStage.Run, true).TimeSteps[0].SymbolSteps.Add(stepInject);
            }
        }

        #endregion

        private void InitTempControllers()
        {
            // Enable temperature control
            EnableController ctrlCheckBox = new EnableController(m_Page.Component, m_CheckBoxTempCtrl.Controller);
            // The nine temperature controls (value boxes, captions and range labels for the
            // nominal, lower and upper limits) are registered with the controller behind the
            // TempCtrl check box.
            ctrlCheckBox.ControlledItems.Add(m_TextBoxTemperature);
            ctrlCheckBox.ControlledItems.Add(m_LabelTemperature);
            ctrlCheckBox.ControlledItems.Add(m_RangeLabelTemperature);
            ctrlCheckBox.ControlledItems.Add(m_TextBoxLowerLimit);
            ctrlCheckBox.ControlledItems.Add(m_LabelLowerLimit);
            ctrlCheckBox.ControlledItems.Add(m_RangeLabelLowerLimit);
            ctrlCheckBox.ControlledItems.Add(m_TextBoxUpperLimit);
            ctrlCheckBox.ControlledItems.Add(m_LabelUpperLimit);
            ctrlCheckBox.ControlledItems.Add(m_RangeLabelUpperLimit);

            // Ties the lower-limit, upper-limit and nominal temperature boxes to one controller
            // over the component's symbol.
            MinMaxNominalController ctrlTemperature = new MinMaxNominalController(
                m_Page.Component,
                m_Page.Component.Symbol,
                m_TextBoxLowerLimit.Controller,
                m_TextBoxUpperLimit.Controller,
                m_TextBoxTemperature.Controller);
        }

        /// <summary>
        /// The option counts as installed when the device symbol has a child named "TempCtrl", the
        /// same path the check box binds to.
        /// </summary>
        private bool IsTempOptionInstalled()
        {
            return m_Page.Component.Symbol.Child("TempCtrl") != null;
        }
    }
}
