using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mivotor.DDK.V2.GC5890.EditorPlugIn
{
    /// <summary>
    /// UserControl embedded into ChromatographyEditor Page for GC 5890 time-event page.
    /// The time-event page supports all magnitudes belonging to device states only.
    /// </summary>
    public partial class TimedEventsPage : UserControl, IInitPage, IGcPage
    {
        private readonly IDevice m_Device;
        private IPage m_Page;
        private bool m_PageEnabled = true;
    
        /// <summary>
        /// Constructor, needed by designer
        /// </summary>
        public TimedEventsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor, creates controls
        /// </summary>
        /// <param name="device">Instrument that will be displayed in time events page</param>
        public TimedEventsPage(IDevice device)
        {
            InitializeComponent();

            m_Device = device;
            // Only the "State" group is offered, so the timed events grid lists device state
            // magnitudes and nothing else.
            List<string> includedGroups = new List<string> { "State" };
            // The device is passed in the constructor, so the grid exists before Initialize
            // supplies the host page.
            GcTimedEventsPage timedEventsPage = new GcTimedEventsPage(m_Device, includedGroups) { Dock = DockStyle.Fill };
            Controls.Add(timedEventsPage);
        }

        #region IInitPage Members

        /// <summary>
        /// Method that sets up page during the creation process of the page.
        /// </summary>
        /// <param name="page">Page that hosts this control</param>
        /// <param name="editMethod">Contains infos regarding edit mode</param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            ((IPageHelpSupport)page).TopicId = HelpTocIds.DDK_GC_5890_EVENT;
            // Stored for the ShowPageInWizard and PageEnabled setters, which do nothing while it
            // is null.
            m_Page = page;
        }

        #endregion

        #region IGcPage Members

        /// <summary>
        /// Returns the device for which the page was created
        /// </summary>
        public IDevice Device => m_Device;

        /// <summary>
        /// Returns the name of the device for which the page was created
        /// </summary>
        public string DeviceName => m_Device != null ? m_Device.Name : string.Empty;

        /// <summary>
        /// Returns the GC side of the device
        /// </summary>
        public int? GcSide
        {
            get { return null; }
        }

        /// <summary>
        /// Delegate method used to set page visible property
        /// </summary>
        public bool ShowPageInWizard
        {
            set
            {
                if (m_Page != null)
                {
                    // Hidden pages are also disabled, matching the oven page behaviour.
                    m_Page.Enabled = value && m_PageEnabled;
                    m_Page.Visible = value;
                }
            }
        }

        /// <summary>
        /// Delegate method used to set page enabled property
        /// </summary>
        public bool PageEnabled
        {
            set
            {
                if (m_Page != null)
                {
                    m_PageEnabled = value;
                    m_Page.Enabled = value;
                }
            }
        }

        #endregion
    }
}
