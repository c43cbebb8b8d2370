using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.DDK.V2.GC5890.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.GC5890.EditorPlugIn
{
	/// <summary>
	/// UserControl embedded into ChromatographyEditor Page for GC 5890 oven
	/// </summary>
	public partial class OvenPage : UserControl, IInitPage, IGcPage
	{
        private readonly IDevice m_Device;
		private IPage m_Page;
        private bool m_PageEnabled = true;
        private readonly GcRampComponent m_RampComponent;

		/// <summary>
		/// Constructor, needed by designer
		/// </summary>
		public OvenPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor, creates controls
		/// </summary>
        /// <param name="device">The gc oven to create the page for</param>
        public OvenPage(IDevice device)
		{
			// InitializeComponent must run first, since m_GradientPanel is created there.
			InitializeComponent();
		    m_Device = device;
            m_RampComponent = new GcRampComponent {Dock = DockStyle.Fill};
            m_GradientPanel.Controls.Add(m_RampComponent);
		}
        
		#region IInitPage Members

		/// <summary>
		/// Method that set up page during the creation process of the page.
		/// </summary>
		/// <param name="page">Page that hosts this control</param>
		/// <param name="editMethod">Contains infos regarding edit mode</param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
			((IPageHelpSupport)page).TopicId = HelpTocIds.DDK_GC_5890_OVEN;

            m_Page = page;
            // The device's default temperature ramp is the single ramp shown, and the wizard opens
            // it as a temperature ramp.
            var desc = GcRampDescription.CreateDefaultTemperatureRampDescription(m_Device);
            desc.DefaultWizardRampType = RampTypes.Temperature;
            // Needs the host component, so the ramp is initialized here and not in the
            // constructor.
            m_RampComponent.Initialize(page.Component, new List<GcRampDescription>{desc});
		}

		#endregion

		#region IGcPage Members

        /// <summary>
        /// Gets the device this page is created for; null if there is none.
        /// </summary>
        public IDevice Device => m_Device;

        /// <summary>
        /// The name of the device this page is created for; empty string if no device
        /// </summary>
        public string DeviceName => m_Device != null ? m_Device.Name : String.Empty;

        /// <summary>
        /// For ovens no GC side can exist, always returns null
        /// </summary>
        public int? GcSide => null;

        /// <summary>
        /// Enables/disables the user control, this also affects the childs of the control
        /// </summary>
        public bool PageEnabled
        {
            set
            {
                // Before Initialize there is no host page, so the value is dropped rather than
                // stored.
                if (m_Page != null)
                {
                    m_PageEnabled = value;
                    m_Page.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Show or hide this method page for ease of use mode.
        /// </summary>
        public bool ShowPageInWizard
        {
            set
            {
                if (m_Page != null)
                {
                    // Hiding a page in wizard mode also disables it, so hidden settings cannot be
                    // edited.
                    m_Page.Enabled = value && m_PageEnabled;
                    m_Page.Visible = value;
                }
            }
        }

		#endregion
	}
}
