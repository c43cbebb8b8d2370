/*
 * Provides the temperature page for a column oven and a sample heater; its controls bind to device
 * properties through the symbol paths set in the designer. The constructor creates the page and
 * registers it with both the wizard and the editor view. Later the host calls Initialize with that
 * page, which fits the layout to the devices present and links each temperature-control check box
 * to its value boxes. PageEnabled can be set before or after Initialize. When the wizard finishes,
 * the oven is added to the ready-for-inject devices if the page is enabled.
 */
#region --- Using directives ---
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
#endregion

namespace Mivotor.DDK.V2.Bravino.EditorPlugIn
{
	public partial class SampleHeaterOvenPage : UserControl, IInitPage
	{
		#region --- Public definitions ---
		internal static class TemperatureProperties
		{
			public const String Temperature = "Temperature.Nominal";
			public const String TempCtrl = "TempCtrl";
			public const String MaxTempDeviation = "MaxTempDeviation";
		}
		#endregion


		#region --- Public Members  ---
		/// <summary>
		/// Before Initialize, m_Page is null, so the value is only stored and then applied at the
		/// end of Initialize.
		/// </summary>
		public bool PageEnabled
		{
			set
			{
				m_PageEnabled = value;
				if (m_Page != null)
				{
					m_Page.Enabled = m_PageEnabled;
				}
			}
		}
		#endregion

		#region --- Member data ---
		private const int SamplerOvenPageHelpTopicId = 16600300;

		private readonly IEditorPlugIn m_PlugIn;
		private readonly IDevice m_Oven;
		private readonly IDevice m_SampleHeater;
		private IPage m_Page;
		private bool m_PageEnabled;
		#endregion

		#region --- Constructor ---
		/// <summary>
		/// Builds the controls only; no page is created or registered.
		/// </summary>
		public SampleHeaterOvenPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Unlike the other arguments, oven and sampleHeater may be null; Initialize chooses the
		/// layout from which of them is null.
		/// </summary>
		public SampleHeaterOvenPage(IEditorPlugIn plugIn, IDeviceModel deviceModel,
			IDevice oven, IDevice sampleHeater, IEditorDeviceView editorView)
		{
			InitializeComponent();

			if (plugIn == null)
				throw new ArgumentNullException("plugIn");

			if (deviceModel == null)
				throw new ArgumentNullException("deviceModel");

			if (editorView == null)
				throw new ArgumentNullException("editorView");

			m_Oven = oven;
			// Defaults to enabled unless PageEnabled is set false before Initialize.
			m_PageEnabled = true;
			m_SampleHeater = sampleHeater;
			m_PlugIn = plugIn;
			IPage page = deviceModel.CreatePage(this, Properties.Resources.SamplerOvenPagePageCaption, 
				plugIn.Symbol);

			(deviceModel.WizardPages).Add(page, WizardPageOrder.OvenPage);
			(editorView.Pages).Add(page);
		}
		#endregion

		#region --- IInitPage ---
		public void Initialize(IPage page, IEditMethod editMethod)
		{
			this.m_Page = page;
			(page as IPageHelpSupport).TopicId = (Mivotor.Torrerix.Help.HelpTopicId)SamplerOvenPageHelpTopicId;

			// Four cases: no device hides the page; oven only drops the heater panel; heater only
			// drops the oven panel; both keep both panels with one controller each.
			if(m_Oven == null && m_SampleHeater == null)
			{
				page.Enabled = page.Visible = false;
			}
			else if(m_Oven != null && m_SampleHeater == null)
			{
				// Registers the oven nominal and deviation boxes as items controlled by the oven
				// temperature-control check box.
				EnableController controller = new EnableController(page.Component, m_checkboOvenTempControl.Controller);
				controller.ControlledItems.AddRange(new Control[]
				{
					m_teboOvenTempNominal,
					m_teboOvenMaxTempDev
				});
				// Removing the panel from the flow layout lets the remaining panel move up into
				// its place.
				m_FlowLayoutPanel.Controls.Remove(m_SampleHeaterPanel);
			}
			else if(m_Oven == null && m_SampleHeater != null)
			{
				EnableController controller = new EnableController(page.Component, m_checkboSampleTempControl.Controller);
				controller.ControlledItems.AddRange(new Control[]
				{
					m_teboSamplerTempNominal,
					m_teboSamplerMaxTempDev
				});
				m_FlowLayoutPanel.Controls.Remove(m_OvenPanel);
			}
			else
			{
				EnableController controller = new EnableController(page.Component, m_checkboOvenTempControl.Controller);
				controller.ControlledItems.AddRange(new Control[]
				{
					m_teboOvenTempNominal,
					m_teboOvenMaxTempDev
				});

				EnableController controller2 = new EnableController(page.Component, m_checkboSampleTempControl.Controller);
				controller2.ControlledItems.AddRange(new Control[]
				{
					m_teboSamplerTempNominal,
					m_teboSamplerMaxTempDev
				});
			}

			// Subscribed in every case, including the hidden-page case.
			m_Page.Component.WizardFinishEvent += new EventHandler<EventArgs>(WizardFinishEvent);

			m_Page.Enabled = m_PageEnabled;
		}
		#endregion

		internal IPage Page
		{
			get
			{
				return m_Page;
			}
		}

		private void WizardFinishEvent(object sender, EventArgs e)
		{
			// Only the oven is added here; the sample heater is not, and nothing is added while
			// the page is disabled.
			if (m_PageEnabled)
			{
				if (m_Oven != null)
					m_PlugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add(m_Oven);
			}
		}
	}
}
