using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Mivotor.DDK.V2.GC5890.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.GC5890.EditorPlugIn
{
    /// <summary>
    /// UserControl embedded into ChromatographyEditor Page for GC 5890 gc inlet
    /// </summary>
    public partial class InletPage : UserControl, IInitPage, IGcPage
    {
        /// <summary>
        /// Host page set by Initialize; null until then, so every setter that touches it must run
        /// after Initialize or check for null.
        /// </summary>
        private IPage m_Page;
        /// <summary>
        /// Set once in CreateControls when the inlet has neither a FlowMode symbol nor temperature
        /// control; the page then stays hidden and ignores wizard and enable requests.
        /// </summary>
        private bool m_DeactivatePage;
        private readonly IDevice m_Inlet;
        /// <summary>
        /// Every control created for the inlet, so that ActivateDeactivatePage can enable or
        /// disable them as a group; the checkbox itself is not in this list.
        /// </summary>
        private List<Control> m_CreateControls;

        /// <summary>
        /// Constructor, needed by designer
        /// </summary>
        public InletPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor, creates controls
        /// </summary>
        /// <param name="inlet">The inlet to create the page for</param>
        public InletPage(IDevice inlet)
        {
            InitializeComponent();
            m_Inlet = inlet;
            // Runs in the constructor, before Initialize, so m_DeactivatePage is already known
            // when Initialize decides page visibility.
            CreateControls();
        }

        /// <summary>
        /// Activates or deactivates the page; this sets the check box depending on the state
        /// </summary>
        /// <param name="state">True activates, False deactivates the page</param>
        private void ActivateDeactivatePage(bool state)
        {
            // Needs m_Page, so this must not be called before Initialize has stored the host page.
            m_Page.Component.Enabled = state;
            m_CreateControls.ForEach(elem => elem.Enabled = state);
            // Setting Checked raises CheckedChanged, which calls back into this method with the
            // same state; the second pass changes nothing, so the recursion ends there.
            m_UseInjCheckBo.Checked = state;
        }

        /// <summary>
        /// Creates controls for FlowMode step and for TemperatureControl
        /// </summary>
        private void CreateControls()
        {
            m_CreateControls = new List<Control>();

            // A null result means the inlet has no flow mode; the flow and pressure controls are
            // then skipped.
            ISymbol flowModeSym = m_Inlet.Child("FlowMode");

            if (flowModeSym != null)
            {
                // The legal values of FlowMode are read from the device rather than hardcoded, so
                // the conditions below match whatever numbers the driver assigns to FlowCtrl and
                // PressureCtrl.
                double flowCtrl = AdvancedControlsHelper.GetNumericValueFormLegalValue(
                    "FlowCtrl", flowModeSym as IProperty);
                double pressureCtrl = AdvancedControlsHelper.GetNumericValueFormLegalValue(
                    "PressureCtrl", flowModeSym as IProperty);
                
                // Only one nominal text box is shown at a time: Flow.Nominal when the mode equals
                // flowCtrl, Pressure.Nominal when it equals pressureCtrl.
                var list = new List<AdvancedPropertyControlDefinition> { new AdvancedPropertyConditionalControlDefinition(
                    "FlowMode", Resources.FlowMode, ControlType.CustomIntComboBox,
                    new List<Condition> {
                    new Condition(item => item == flowCtrl, new List<AdvancedPropertyControlDefinition>{ new
                        AdvancedPropertyControlDefinition(
                            "Flow.Nominal", Resources.FlowNominal, ControlType.TextBox)}),
                    new Condition(item => item == pressureCtrl, new List<AdvancedPropertyControlDefinition>{ new
                        AdvancedPropertyControlDefinition(
                            "Pressure.Nominal", Resources.PressureNominal, ControlType.TextBox)})       
                })};

                List<Control> advancedControls = AdvancedControlFactory.TryCreate(list, m_Inlet);

                // TryCreate may return null; nothing is added to the panel then.
                if (advancedControls != null)
                {
                    m_CreateControls.AddRange(advancedControls);
                    m_FlowPanel.Controls.AddRange(advancedControls.ToArray());
                }
            }

            ControlledPropertyControl temperatureCtrl = AdvancedControlFactory.CreateControlledPropertyControl(m_Inlet,
                    "TempCtrl",
                    "Temperature.Nominal", Resources.Temperature, Resources.TempNominal);

            if (temperatureCtrl != null)
            {
                m_CreateControls.Add(temperatureCtrl);
                m_FlowPanel.Controls.Add(temperatureCtrl);
            }

            // If a gc inlet has no flow mode and no temperature control page should be deactivated.
            if (temperatureCtrl == null && flowModeSym == null)
            {
                m_DeactivatePage = true;
            }

            // Alignment runs after all controls are added, so the label widths include every row.
            var layoutManager = new AdvancedControlsLayoutManager();
            layoutManager.AlignControlsAccordingToLabels(m_FlowPanel);
        }

        #region IInitPage Members

        /// <summary>
        /// Method that set up page during the creation process of the page.
        /// </summary>
        /// <param name="page">Page that hosts this control</param>
        /// <param name="editMethod">Contains infos regarding edit mode</param>
        void IInitPage.Initialize(IPage page, IEditMethod editMethod)
        {
            try
            {
                // Help topic is set only if the host supports it; other hosts are accepted without
                // it.
                if (page is IPageHelpSupport)
                    (page as IPageHelpSupport).TopicId = HelpTocIds.DDK_GC_5890_INLET;
                m_Page = page;
                // Subscribed before the edit mode check so a later page entry in AddMethod mode
                // can still set the checkbox from the method contents.
                page.Component.PageEnterEvent += page_Component_PageEnterEvent;
                page.Enabled = !m_DeactivatePage;
                page.Visible = !m_DeactivatePage;

                // Activate page when editing a method (otherwise inactive)
                // Check will be performed when entering the page
                if (m_Page.Component.EditMethod.Mode == EditMode.EditMethod)
                    ActivateDeactivatePage(true);
            }
            catch (Exception exc)
            {
                // Any failure during setup is traced and leaves the page disabled instead of
                // breaking the editor.
                Trace.WriteLine(exc.Message + Environment.NewLine + exc.StackTrace);
                if (m_Page != null)
                    m_Page.Enabled = false;
            }
        }

        #endregion

        #region IGcPage Members

        /// <summary>
        /// The name of the device this page is created for; empty string if no device
        /// </summary>
        public string DeviceName => m_Inlet != null ? m_Inlet.Name : String.Empty;

        /// <summary>
        /// Gets the value of a a named constant of the device this page is created for. Must be
        /// at least defined for inlets/injectors, ovens and detectors. This attribute is defined by the driver.
        /// </summary>
        public int? GcSide => GcPageHelper.GetGcSideAttributeValue(m_Inlet);

        /// <summary>
        /// Show or hide this method page for wizard mode, true means show, false means hide
        /// </summary>
        public bool ShowPageInWizard
        {
            set
            {
                // A page with no flow mode and no temperature control stays hidden regardless of
                // wizard state.
                if (m_DeactivatePage)
                    return;

                // Wizard mode uses always checkbox state to show/hide pages
                if (m_Page != null)
                {
                    ActivateDeactivatePage(value);
                    m_Page.Visible = value;
                }
            }
        }

        /// <summary>
        /// The device this page is created for, null if no device
        /// </summary>
        public IDevice Device => m_Inlet;

        /// <summary>
        /// Property that sets the page to enabled/disabled
        /// </summary>
        public bool PageEnabled
        {
            set
            {
                if (m_DeactivatePage)
                    return;

                ActivateDeactivatePage(value);
            }
        }
		#endregion

		#region Events

		/// <summary>
		/// Method to handle UseInjector checkbox event
		/// </summary>
		/// <param name="sender">Event sender (checkbox)</param>
		/// <param name="e">Event arguments</param>
		private void m_UseInjCheckBo_CheckedChanged(object sender, EventArgs e)
		{
			ActivateDeactivatePage(m_UseInjCheckBo.Checked);
		}

		/// <summary>
		/// Method to handle Component's PageEnter event (when a page is displayed)
		/// </summary>
		/// <param name="sender">Event sender (the component)</param>
		/// <param name="e">Event arguments</param>
		private void page_Component_PageEnterEvent(object sender, PageEnterArgs e)
		{
			// Only new methods derive the checkbox state from existing symbol steps; in EditMethod
			// mode the page was already activated in Initialize.
			if (m_Page.Component.EditMethod.Mode == EditMode.AddMethod)
			{
				// If symbol steps are found we set activate/deactivate state
				bool found = AdvancedControlsHelper.CheckMethodForSymbolStepsOfDevice(m_Inlet, m_Page.Component.EditMethod);
				ActivateDeactivatePage(found);
			}
		}
		#endregion
	}
}
