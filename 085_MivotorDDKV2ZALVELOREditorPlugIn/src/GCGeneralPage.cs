/*
 * Builds a method-editor page for one device with an equilibration-time control and a
 * data-collection-rate control, stacked in a flow panel and aligned by their labels. Initialize
 * stores the host page. ShowPageInWizard and PageEnabled then both act on that page, and the
 * stored enable flag keeps a disabled page from being re-enabled by the wizard.
 */
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
	public partial class GCGeneralPage : UserControl, IInitPage, IGcPage
	{
		private readonly IDevice m_Device;

		/// <summary> Reference to host page. </summary>
		private IPage m_Page;
		/// <summary>
		/// Starts true so that, until PageEnabled is set, showing the page in the wizard also
		/// enables it.
		/// </summary>
		private bool m_PageEnabled = true;

		/// <summary> returns the name of device ( = oven). </summary>
		public string DeviceName
		{
			get { return m_Device != null ? m_Device.Name : string.Empty; }
		}

		/// <summary> returns GcAttribute value for GCSIDE symbol. </summary>
		public int? GcSide
		{
			get { return GcPageHelper.GetGcSideAttributeValue(m_Device); }
		}

		/// <summary> set show page in PPS wizard. </summary>
		public bool ShowPageInWizard
		{
			set
			{
				if (m_Page != null)
				{
					// The page is enabled only if both flags allow it. For example, value true
					// with m_PageEnabled false gives a visible but disabled page.
					m_Page.Enabled = value && m_PageEnabled;
					m_Page.Visible = value;
				}
			}
		}

		/// <returns> returns device (oven). </returns>
		public IDevice Device
		{
			get { return m_Device; }
		}

		/// <summary> Enabled/Disable this page. </summary>
		public bool PageEnabled
		{
			// Needs Initialize to have run first, because m_Page is used without a null check.
			set { m_PageEnabled = value; m_Page.Enabled = value; }
		}

		/// <summary> Constructor. </summary>
		public GCGeneralPage()
		{
			InitializeComponent();
		}


		public GCGeneralPage(IDevice device)
			: this()
		{
			m_Device = device;

			var tempControl = new SimpleNumericPropertyControl(m_Device, "EquilibrationTime",
				Properties.Resources.EquilibrationTime);
			generalPageLayoutPanel.Controls.Add(tempControl);

			var dataCollectionRateControl = new LegalValuesPropertyWithRangeLabelControl(m_Device, "Data_Collection_Rate",
				Properties.Resources.DataCollectionRate);

			generalPageLayoutPanel.Controls.Add(dataCollectionRateControl);

			var acLayoutManager = new AdvancedControlsLayoutManager();
			// Runs after both controls are added so the alignment covers every label.
			acLayoutManager.AlignControlsAccordingToLabels(generalPageLayoutPanel);
		}

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			(page as IPageHelpSupport).TopicId = HelpTopicId.CompMethodParametersGCSystemZALVELORGeneral;
			page.Enabled = true;
			page.Visible = true;
			// Until this is stored, ShowPageInWizard has no effect.
			m_Page = page;
		}
	}
}
