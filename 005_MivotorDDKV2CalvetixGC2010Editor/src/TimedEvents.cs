/*
 * Hosts a GcTimedEventsPage inside an editor page, filled to the control and given the device plus
 * the column names State and Duration. Initialize must run before the enabled and wizard setters
 * take effect, since both ignore values while no page is stored.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    public partial class TimedEvents : UserControl, IInitPage, IGcPage
    {
        private IPage m_Page;
        /// <summary>
        /// Last value given to PageEnabled; ShowPageInWizard combines it so that showing a page in
        /// the wizard never re-enables one that was disabled.
        /// </summary>
        private bool m_PageEnabled = true;
        private IDevice m_Device;

        public TimedEvents(IDevice device)
        {
            m_Device = device;
            InitializeComponent();
            Controls.Add(new GcTimedEventsPage(m_Device, new List<string> { "State", "Duration" })
                             { Dock = DockStyle.Fill });
        }

        #region IInitPage Members

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Only pages that support help get a topic id; other pages are stored without one.
            if (page is IPageHelpSupport)
            {
                (page as IPageHelpSupport).TopicId = (HelpTopicId)31701400;
            }
            m_Page = page;
        }

        #endregion

        #region IGcPage Members

        public IDevice Device
        {
            get { return m_Device; }
        }

        public string DeviceName
        {
            get { return m_Device != null ? m_Device.Name : string.Empty; }
        }

        public int? GcSide
        {
            get { return null; }
        }

        #endregion

        #region IGcPage Members

        public bool PageEnabled
        {
            set 
            {
                // Before Initialize stores a page, the value is dropped rather than remembered.
                if (m_Page != null)
                {
                    m_PageEnabled = value;
                    m_Page.Enabled = value;
                }
            }
        }

        public bool ShowPageInWizard
        {
            set
            {
                if (m_Page != null)
                {
                    // Example: PageEnabled false, then ShowPageInWizard true, leaves the page
                    // visible but disabled.
                    m_Page.Enabled = value && m_PageEnabled;
                    m_Page.Visible = value; 
                }
            }
        }

        #endregion
    }
}
