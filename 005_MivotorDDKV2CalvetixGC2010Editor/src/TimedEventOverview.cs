/*
 * Lists the plug-in's timed-event pages in a checked list, where the checked entries decide which
 * of those pages the wizard shows. Initialize collects the pages, hides this page when there are
 * none, and subscribes to the page's leave event. Checking and unchecking items keeps
 * m_PagesToShow in step, and on leaving the page every checked page gets ShowPageInWizard true and
 * every other collected page false. Initialize must run before any item is checked, since it
 * creates m_PagesToShow.
 */
namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
    using Mivotor.Torrerix.Help;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    public class TimedEventOverview : UserControl, IInitPage
    {
        /// <summary>
        /// Null when the plug-in returns no timed-event pages; m_AllPages holds the same pages and
        /// m_PagesToShow the checked subset.
        /// </summary>
        private List<IGcPage> m_TimedEvents;
        private List<IGcPage> m_PagesToShow;
        private List<IGcPage> m_AllPages;
        private IPage m_Page;
        private readonly PlugIn m_PlugIn;
        /// <summary>
        /// Property of each list item that is shown as its text.
        /// </summary>
        private const string StrDisplayMember = "DeviceName";
        private IContainer components;
        private Label laInlets;
        private SeparatorLine separatorLine1;
        private ErrorProvider m_ErrorProvider;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel inletPanel;
        private CheckedListBox m_CheckRelays;
        private ErrorProvider m_WarningProvider;

        public TimedEventOverview(PlugIn plugIn)
        {
            this.InitializeComponent();
            this.m_PlugIn = plugIn;
            // Loads the 16 by 16 pixel image of the resource icon for warnings.
            this.m_WarningProvider.Icon = new Icon(Properties.Resources.Exclamation, 0x10, 0x10);
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            if (page is IPageHelpSupport)
            {
                ((IPageHelpSupport)page).TopicId = HelpTopicId.PlugIns_Calvetix_GC_TimedEvents;
            }
            this.m_PagesToShow = new List<IGcPage>();
            this.m_AllPages = new List<IGcPage>(0x19);
            ICollection<IGcPage> pages = this.m_PlugIn.GetPages<TimedEvents>();
            // A null or empty result leaves m_TimedEvents null, which hides this page and removes
            // the list panel.
            if ((pages != null) && (pages.Count > 0))
            {
                this.m_TimedEvents = new List<IGcPage>(pages);
                this.m_AllPages.AddRange(this.m_TimedEvents);
            }
            // Without a page nothing is wired to page leave, so the checked choices are never
            // applied to the pages.
            if (page != null)
            {
                this.m_Page = page;
                page.Component.PageLeaveEvent += new EventHandler<PageLeaveArgs>(this.PageLeaveEvent);
                if (this.m_TimedEvents == null)
                {
                    m_Page.Visible = false;
                }
            }
            this.FillCheckboList(this.m_TimedEvents, this.m_CheckRelays, this.inletPanel);
        }

        private void PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            this.NotifyDependendDevices();
        }

        /// <summary>
        /// ItemCheck fires before the new state is applied, so CheckedItems still counts the item
        /// being unchecked: a count of 2 means at most one stays checked, and the warning is
        /// cleared. Indeterminate states change nothing.
        /// </summary>
        private void CheckRelays_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            this.m_ErrorProvider.Clear();
            IGcPage item = this.m_CheckRelays.Items[e.Index] as IGcPage;
            if (item != null)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    if (!this.m_PagesToShow.Contains(item))
                    {
                        this.m_PagesToShow.Add(item);
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    this.m_PagesToShow.Remove(item);
                    if (this.m_CheckRelays.CheckedItems.Count <= 2)
                    {
                        this.m_WarningProvider.Clear();
                    }
                }
            }
        }

        private void CheckLiboInlets_Validated(object sender, EventArgs e)
        {
            this.m_ErrorProvider.Clear();
        }

        /// <summary>
        /// Pages are shown first, then every collected page that is not checked is hidden; an
        /// exception while hiding is caught and ends that loop.
        /// </summary>
        private void NotifyDependendDevices()
        {
            foreach (IGcPage page in this.m_PagesToShow)
            {
                page.ShowPageInWizard = true;
            }
            try
            {
                foreach (IGcPage page2 in from page in this.m_AllPages
                    where !this.m_PagesToShow.Contains(page)
                    select page)
                {
                    page2.ShowPageInWizard = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clearing DataSource first makes the list rebind even when the same collection is set
        /// again. With no pages, the given panel is removed from flowLayoutPanel1 instead.
        /// </summary>
        private void FillCheckboList(ICollection<IGcPage> devicePages, CheckedListBox checkLibo, Control panel)
        {
            if ((devicePages != null) && (devicePages.Count > 0))
            {
                checkLibo.DataSource = null;
                checkLibo.DataSource = devicePages;
                checkLibo.DisplayMember = StrDisplayMember;
                checkLibo.Enabled = true;
            }
            else
            {
                this.flowLayoutPanel1.Controls.Remove(panel);
            }
        }

        private void DeselectAllItems()
        {
            // CheckedIndices is live and shrinks with each uncheck, so index 0 is always the next
            // checked item and the loop ends when none remain.
            CheckedListBox.CheckedIndexCollection checkedIndices = this.m_CheckRelays.CheckedIndices;
            while (checkedIndices.Count > 0)
            {
                this.m_CheckRelays.SetItemChecked(checkedIndices[0], false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimedEventOverview));
            this.laInlets = new Label();
            this.separatorLine1 = new SeparatorLine();
            this.m_ErrorProvider = new ErrorProvider(this.components);
            this.inletPanel = new Panel();
            this.m_CheckRelays = new CheckedListBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.m_WarningProvider = new ErrorProvider(this.components);
            ((ISupportInitialize)this.m_ErrorProvider).BeginInit();
            this.inletPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this.m_WarningProvider).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.laInlets, "laInlets");
            this.laInlets.Name = "laInlets";
            this.separatorLine1.BackColor = Color.Transparent;
            this.separatorLine1.ForeColor = SystemColors.Desktop;
            this.separatorLine1.LineColor = Color.LightGray;
            resources.ApplyResources(this.separatorLine1, "separatorLine1");
            this.separatorLine1.Name = "separatorLine1";
            this.separatorLine1.TabStop = false;
            this.m_ErrorProvider.ContainerControl = this;
            this.inletPanel.Controls.Add(this.laInlets);
            this.inletPanel.Controls.Add(this.m_CheckRelays);
            resources.ApplyResources(this.inletPanel, "inletPanel");
            this.inletPanel.Name = "inletPanel";
            this.m_CheckRelays.CheckOnClick = true;
            this.m_CheckRelays.FormattingEnabled = true;
            resources.ApplyResources(this.m_CheckRelays, "m_CheckRelays");
            this.m_CheckRelays.Name = "m_CheckRelays";
            this.m_CheckRelays.ItemCheck += new ItemCheckEventHandler(this.CheckRelays_ItemCheck);
            this.m_CheckRelays.Validated += new EventHandler(this.CheckLiboInlets_Validated);
            this.flowLayoutPanel1.Controls.Add(this.inletPanel);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.m_WarningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.m_WarningProvider.ContainerControl = this;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.flowLayoutPanel1);
            base.Controls.Add(this.separatorLine1);
            base.Name = "TimedEventOverview";
            ((ISupportInitialize)this.m_ErrorProvider).EndInit();
            this.inletPanel.ResumeLayout(false);
            this.inletPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)this.m_WarningProvider).EndInit();
            base.ResumeLayout(false);
        }
    }
}
