/*
 * Lets the user choose which auxiliary APC pages appear in the method wizard. Initialize collects
 * the plug-in's AuxAPCPage pages and binds them to the checked list by DeviceName. If there are
 * none, it hides the host page and removes the inlet panel. Ticking or unticking items updates
 * m_PagesToShow, and leaving the host page copies that selection into each page's
 * ShowPageInWizard. Initialize must run before any item is checked, because it creates the lists
 * the handlers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin.Properties;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    public partial class AuxAPCOverview : UserControl, IInitPage
    {
        /// <summary>
        /// Stays null when the plug-in returns no AuxAPC pages; Initialize relies on that null to
        /// hide the host page and skip binding.
        /// </summary>
        private List<IGcPage> m_AuxAPCs;


        /// <summary>
        /// Pages currently ticked; the check handler avoids adding a page twice.
        /// </summary>
        private List<IGcPage> m_PagesToShow; 
        /// <summary>
        /// Every known page, so that pages absent from m_PagesToShow can be hidden when the user
        /// leaves the page.
        /// </summary>
        private List<IGcPage> m_AllPages;
        private IPage m_Page;
        private readonly PlugIn m_PlugIn;
        private const string StrDisplayMember = "DeviceName";
        
        public AuxAPCOverview(PlugIn plugIn)
        {
            InitializeComponent();

            m_PlugIn = plugIn;
            m_WarningProvider.Icon = new System.Drawing.Icon(Properties.Resources.Exclamation, 16, 16);
            

        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            // Hook up HelpTopicId
            if (page is IPageHelpSupport)
            {
                (page as IPageHelpSupport).TopicId = (Mivotor.Torrerix.Help.HelpTopicId)31701500;
            }

            m_PagesToShow = new List<IGcPage>();
            m_AllPages = new List<IGcPage>(25);

            ICollection<IGcPage> auxAPCpages = m_PlugIn.GetPages<AuxAPCPage>();
            if (auxAPCpages != null && auxAPCpages.Count > 0)
            {
                m_AuxAPCs = new List<IGcPage>(auxAPCpages);
                m_AllPages.AddRange(m_AuxAPCs);
            }
           

            if (page != null)
            {
                m_Page = page;
                // The selection is applied only when the user leaves this page, not on each click.
                page.Component.PageLeaveEvent += PageLeaveEvent;
                
                if (m_AuxAPCs == null)
                {
                    m_Page.Visible = false;
                }

                
            }

            FillCheckboList(m_AuxAPCs, m_CheckAuxAPC, inletPanel);
           
         
        }

        private void PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            NotifyDependendDevices();
        }

        private void CheckRelays_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            m_ErrorProvider.Clear();
           
            // The list is bound to the pages themselves, so each item casts back to its page.
            IGcPage page = m_CheckAuxAPC.Items[e.Index] as IGcPage;

            if (page != null)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    if (!m_PagesToShow.Contains(page))
                        m_PagesToShow.Add(page);
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    m_PagesToShow.Remove(page);
                    // ItemCheck fires before the list changes, so CheckedItems still counts the
                    // item being unticked; a count of 2 here leaves one ticked item afterwards.
                    if (m_CheckAuxAPC.CheckedItems.Count <= 2)
                    {
                        m_WarningProvider.Clear();
                    }
                }
            }
       }

        private void CheckLiboInlets_Validated(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
        }

        /// <summary>
        /// Ticked pages are shown first, then every other page in m_AllPages is hidden.
        /// </summary>
        private void NotifyDependendDevices()
        {
            // Show selected pages
            foreach (IGcPage page in m_PagesToShow)
            {
                page.ShowPageInWizard = true;
            }
            
            try
            {
                // Hide unselected pages
                foreach (IGcPage page in m_AllPages.Where(page => !m_PagesToShow.Contains(page)))
                {
                    page.ShowPageInWizard = false;
                }


            }
            catch (Exception) { }
        }


        private void FillCheckboList(ICollection<IGcPage> devicePages, CheckedListBox checkLibo, Control panel)
        {
            if (devicePages != null && devicePages.Count > 0)
            {
                // Clears any earlier binding before the pages are bound.
                checkLibo.DataSource = null;
                checkLibo.DataSource = devicePages;
                checkLibo.DisplayMember = StrDisplayMember;
                checkLibo.Enabled = true;
            }
            else
            {
                flowLayoutPanel1.Controls.Remove(panel);
            }

        }
    }
}
