/*
 * Wizard page on which the user chooses which inlet, column and detector pages the instrument
 * method wizard shows. Initialize takes the page lists from the plug-in and binds each non-empty
 * list to a checked list box, removing the panel of an empty one. It then pre-checks items to
 * match the selected injector and the used column side. Each check change only updates
 * m_PagesToShow. ShowPageInWizard is written on the pages when the page is left, or when a fluidic
 * setup change or injector selection change hides all inlet, column and detector pages and redoes
 * the preselection, which discards the user's manual choices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.DDK.V2.ZALVELOR.EditorPlugIn.Properties;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
    public class FluidicSetupPage : UserControl, IInitPage
    {
        /// <summary>
        /// Internal sampler pages. They have no list box and are kept out of m_AllPages. One of
        /// them is shown only if it matches the selected injector.
        /// </summary>
        private List<IGcPage> m_Injectors;
        private List<IGcPage> m_Inlets;
        private List<IGcPage> m_Detectors;
        private List<IGcPage> m_Columns;
        /// <summary>
        /// Pages to make visible when the page is left. The ItemCheck handlers and
        /// ResolveFluidicAndCheckItems keep it in step with the check boxes, and the Contains
        /// checks keep each page in it at most once.
        /// </summary>
        private List<IGcPage> m_PagesToShow;
        /// <summary>
        /// Inlet, column and detector pages only. The capacity of 25 is just an initial size.
        /// </summary>
        private List<IGcPage> m_AllPages; 

        private IPage m_Page;
        private readonly ZALVELORPlugIn m_PlugIn;
        /// <summary>
        /// Injector read at the last resolve. Null means none is selected, and then no item gets
        /// checked.
        /// </summary>
        private IInjectorDevice m_SelectedInjector;
        /// <summary>
        /// Column side used to filter the preselection. It is replaced whenever the plug-in reports
        /// a fluidic setup change.
        /// </summary>
        private ZALVELORPlugIn.UsedColumnSide m_UsedSide;
        
        /// <summary>
        /// Property shown as the text of each bound page in the three list boxes.
        /// </summary>
        private const string StrDisplayMember = "DeviceName";

        private IContainer components;
        private Label laInlets;
        private SeparatorLine separatorLine1;
        private ErrorProvider m_ErrorProvider;
        private Label laDetectors;
        private CheckedListBox m_CheckLiboDetectors;
        private Label laListOfColumns;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel inletPanel;
        private Panel columnPanel;
        private Panel detectorPanel;
        private CheckedListBox m_CheckLiboInlets;
        private CheckedListBox m_CheckLiboColumns;

        /// <summary>
        /// ctor.
        /// </summary>
        /// <param name="plugIn">Plug-in item</param>
        public FluidicSetupPage(ZALVELORPlugIn plugIn)
        {
            InitializeComponent();
            m_PlugIn = plugIn;
            m_PlugIn.OnFluidicSetupChanged += new ZALVELORPlugIn.FluidicSetupChanged(OnFluidicSetupChanged);
            // With Both, every page that has a GcSide is preselected until a side is reported.
            m_UsedSide = ZALVELORPlugIn.UsedColumnSide.Both;
        }

        /// <summary>
        /// Gets called for initialization of the IPage object.
        /// </summary>
        /// <param name="page">IPage object.</param>
        /// <param name="editMethod">Instrument method editor.</param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            (page as IPageHelpSupport).TopicId = (HelpTopicId)16101400;
            
            // Copied into new lists so the page can bind and search them independently of the
            // collections the plug-in returns.
            m_Inlets = new List<IGcPage>(m_PlugIn.GetPages<InletPage>());
            m_Detectors = new List<IGcPage>(m_PlugIn.GetPages<DetectorPage>());
            m_Columns = new List<IGcPage>(m_PlugIn.GetPages<ColumnPage>());
            m_Injectors = new List<IGcPage>(m_PlugIn.GetPages<InternalSamplerPage>());
            m_PagesToShow = new List<IGcPage>();
            m_AllPages = new List<IGcPage>(25);

            // Injector pages are left out here so that the hiding loops in the change handlers
            // skip them. NotifyDependendDevices adds them back when deciding which pages to hide.
            m_AllPages.AddRange(m_Inlets);
            m_AllPages.AddRange(m_Columns);
            m_AllPages.AddRange(m_Detectors);
             
            m_Page = page;

            // Leaving the page is the point at which the checked selection is written to the
            // pages.
            page.Component.PageLeaveEvent += PageLeaveEvent;
            m_Page.Component.SystemComponent.InjectorSubsystem.InjectorDevices.OnApplyInjectorSelection += SystemInjectorSelectionChanged;

            // The boxes must be bound before ResolveFluidicAndCheckItems runs, because the
            // preselection finds items by IndexOf in the bound Items.
            FillCheckboList(m_Inlets, m_CheckLiboInlets, inletPanel);
            FillCheckboList(m_Columns, m_CheckLiboColumns, columnPanel);
            FillCheckboList(m_Detectors, m_CheckLiboDetectors, detectorPanel);

            ResolveFluidicAndCheckItems();
        }

        private void PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            NotifyDependendDevices();
        }

        private void OnFluidicSetupChanged(object sender, ZALVELORPlugIn.UsedColumnSide usedSide)
        {
            m_UsedSide = usedSide;

            // Every page is hidden first, so a page that drops out of the new preselection does
            // not stay visible.
            foreach (IGcPage page in m_AllPages)
            {
                page.ShowPageInWizard = false;
            }

            // Rebuilds m_PagesToShow and the checks for the new side. The pages are shown again
            // only at the next page leave.
            ResolveFluidicAndCheckItems();
        }

        private void SystemInjectorSelectionChanged(object sender, EventArgs e)
        {
            foreach (IGcPage page in m_AllPages)
            {
                page.ShowPageInWizard = false;
            }

            ResolveFluidicAndCheckItems();
        }
        
        /// <summary>
        /// Gets called when active detectors checkbox changed item's check state.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Item check event args.</param>
        private void liboDetectors_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Items holds the bound IGcPage objects, so the cast yields the page whose check state
            // is changing.
            IGcPage modImp = m_CheckLiboDetectors.Items[e.Index] as IGcPage;

            if (modImp != null)
            {
                // ItemCheck fires before the box updates its state, so NewValue must be used
                // instead of CheckedItems. An Indeterminate value changes nothing.
                if (e.NewValue == CheckState.Checked)
                {
                    if (!m_PagesToShow.Contains(modImp))
                    {
                        m_PagesToShow.Add(modImp);
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    m_PagesToShow.Remove(modImp);
                }
            }
        }

        /// <summary>
        /// Gets called when active inlets checkbox changed item's check state.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Item check event args.</param>
        private void CheckLiboInlets_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // A new inlet choice removes any error shown by a failed validation.
            m_ErrorProvider.Clear();
            IGcPage modImp = m_CheckLiboInlets.Items[e.Index] as IGcPage;

            if (modImp != null)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    if (!m_PagesToShow.Contains(modImp))
                    {
                        m_PagesToShow.Add(modImp);
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    m_PagesToShow.Remove(modImp);
                }
            }
        }

        /// <summary>
        /// Gets called when columns checkbox changed item's check state.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Item check event args.</param>
        private void CheckLiboColumns_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            m_ErrorProvider.Clear();
            IGcPage modImp = m_CheckLiboColumns.Items[e.Index] as IGcPage;

            if (modImp != null)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    if (!m_PagesToShow.Contains(modImp))
                    {
                        m_PagesToShow.Add(modImp);
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    m_PagesToShow.Remove(modImp);
                }
            }
        }

        /// <summary>
        /// Gets called when columns already validated and is about to lose focus.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void CheckLiboColumns_Validated(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
        }

        /// <summary>
        /// Gets called when user has to select one or more columns.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void CheckLiboColumns_Validating(object sender, CancelEventArgs e)
        {
            // Fails only if columns exist but none is checked. An empty list always passes.
            // Cancelling keeps the focus in the box until a column is checked.
            if (m_CheckLiboColumns.Items.Count > 0 && m_CheckLiboColumns.CheckedItems.Count == 0)
            {
                e.Cancel = true;
                m_ErrorProvider.SetError(m_CheckLiboColumns, Resources.FluidicPage_ErrSelectColumn);
            }
        }

        /// <summary>
        /// Gets called when user has to select one or more inlets.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void CheckLiboInlets_Validating(object sender, CancelEventArgs e)
        {
            // Same rule as for columns: zero inlets listed passes, and listed inlets with none
            // checked fail.
            if (m_CheckLiboInlets.Items.Count > 0 && m_CheckLiboInlets.CheckedItems.Count == 0)
            {
                e.Cancel = true;
                m_ErrorProvider.SetError(m_CheckLiboInlets, Resources.FluidicPage_ErrSelectInlet);
            }
        }

        /// <summary>
        /// Gets called when inlets already validated and is about to lose focus.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void CheckLiboInlets_Validated(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
        }

        /// <summary>
        /// Pushes the selection to the pages: every page in m_PagesToShow is shown and every other
        /// inlet, column, detector or injector page is hidden.
        /// </summary>
        private void NotifyDependendDevices()
        {
            foreach (IGcPage page in m_PagesToShow)
            {
                page.ShowPageInWizard = true;
            }

            // Example: the pages are inlets A and B, column C, detector D, and injectors I1 and
            // I2. If m_PagesToShow holds I1, A, C and D, then B and I2 are hidden.
            List<IGcPage> pagesToHide = m_AllPages.Concat(m_Injectors).Where(page => !m_PagesToShow.Contains(page)).ToList();

            foreach (IGcPage page in pagesToHide)
            {
                page.ShowPageInWizard = false;
            }
        }

        private void ResolveFluidicAndCheckItems()
        {
            // Clearing the list and unchecking every item keeps the list and the boxes consistent
            // before the new preselection.
            m_PagesToShow.Clear();

            DeselectAllItems();

            m_SelectedInjector = m_Page.Component.SystemComponent.InjectorSubsystem.InjectorDevices.SelectedInjector;

            // With no injector, every box stays unchecked and m_PagesToShow stays empty, so at
            // page leave every inlet, column, detector and injector page is hidden.
            if (m_SelectedInjector == null)
            {
                return;
            }

            // Looks up the internal sampler page by comparing its DeviceName with the injector's
            // symbol name.
            IGcPage injectorPage = m_Injectors.Find(elem => elem.DeviceName == m_SelectedInjector.Symbol.Name);

            if (injectorPage != null)
            {
                m_PagesToShow.Add(injectorPage);
                // For a matching internal sampler page, only modules on the used column side are
                // preselected.
                ActivateGcModules(m_UsedSide);
                return;
            }

            // If the injector has no internal sampler page, no injector page is shown and modules
            // on every side are preselected.
            ActivateGcModules(ZALVELORPlugIn.UsedColumnSide.Both);
        }

        /// <summary>
        /// For inlets, columns and detectors in turn, picks the pages whose GcSide is set and
        /// equals the side's int value, or any set GcSide when the side is Both. It then checks
        /// their items. Each check fires the ItemCheck handler, which adds the page to
        /// m_PagesToShow. Example: for a side whose int value is 1, a page with GcSide 1 is
        /// checked, one with GcSide 2 is skipped, and one with a null GcSide is never preselected.
        /// </summary>
        private void ActivateGcModules(ZALVELORPlugIn.UsedColumnSide usedGcSide)
        {
            List<IGcPage> inletPages = m_Inlets.FindAll(
                page => page.GcSide != null && (usedGcSide != ZALVELORPlugIn.UsedColumnSide.Both
                                                    ? page.GcSide == (int)usedGcSide : true));

            if (inletPages.Count > 0)
            {
                IEnumerator inletEnum = inletPages.GetEnumerator();

                while (inletEnum.MoveNext())
                {
                    IGcPage devPage = (IGcPage)inletEnum.Current;
                    // A page not found in the box gives -1 and is skipped.
                    int i = m_CheckLiboInlets.Items.IndexOf(devPage);

                    if (i >= 0)
                    {
                        m_CheckLiboInlets.SetItemChecked(i, true);
                    }
                }
            }

            List<IGcPage> columnPages = m_Columns.FindAll(page => page.GcSide != null &&
                                                   (usedGcSide != ZALVELORPlugIn.UsedColumnSide.Both
                                                        ? page.GcSide == (int)usedGcSide : true));

            if (columnPages.Count > 0)
            {
                IEnumerator detectorEnum = columnPages.GetEnumerator();

                while (detectorEnum.MoveNext())
                {
                    IGcPage devPage = (IGcPage)detectorEnum.Current;
                    int i = m_CheckLiboColumns.Items.IndexOf(devPage);

                    if (i >= 0)
                    {
                        m_CheckLiboColumns.SetItemChecked(i, true);
                    }
                }
            }

            List<IGcPage> detectorPages = m_Detectors.FindAll(page => page.GcSide != null &&
                                                   (usedGcSide != ZALVELORPlugIn.UsedColumnSide.Both
                                                        ? page.GcSide == (int)usedGcSide : true));

            if (detectorPages.Count > 0)
            {
                IEnumerator detectorEnum = detectorPages.GetEnumerator();

                while (detectorEnum.MoveNext())
                {
                    IGcPage devPage = (IGcPage)detectorEnum.Current;
                    int i = m_CheckLiboDetectors.Items.IndexOf(devPage);

                    if (i >= 0)
                    {
                        m_CheckLiboDetectors.SetItemChecked(i, true);
                    }
                }
            }            
        }

        private void FillCheckboList(ICollection<IGcPage> devicePages, CheckedListBox checkLibo, Control panel)
        {
            // A null or empty collection leaves the box unbound and empty, which lets its
            // validation pass.
            if (devicePages != null && devicePages.Count > 0)
            {
                // Any earlier binding is cleared before the new collection is bound.
                checkLibo.DataSource = null;
                checkLibo.DataSource = devicePages;
                checkLibo.DisplayMember = StrDisplayMember;
                checkLibo.Enabled = true;
            }
            else
            {
                // Removing the panel lets the flow layout close the gap left by a module type with
                // no pages.
                flowLayoutPanel1.Controls.Remove(panel);
            }
        }

        /// <summary>
        /// Deselects all active inlets, detectors and columns item when a new active injector has been selected.
        /// </summary>
        private void DeselectAllItems()
        {
            // CheckedIndices reflects the box's current state, so each uncheck shrinks it and
            // index 0 always points to a checked item until none remain. Each uncheck also fires
            // ItemCheck, which removes that page from m_PagesToShow.
            CheckedListBox.CheckedIndexCollection checkedItemIndices = m_CheckLiboInlets.CheckedIndices; 
            
            while (checkedItemIndices.Count > 0)
            {
                m_CheckLiboInlets.SetItemChecked(checkedItemIndices[0], false);
            }

            checkedItemIndices = m_CheckLiboDetectors.CheckedIndices;

            while (checkedItemIndices.Count > 0)
            {
                m_CheckLiboDetectors.SetItemChecked(checkedItemIndices[0], false);
            }

            checkedItemIndices = m_CheckLiboColumns.CheckedIndices;

            while (checkedItemIndices.Count > 0)
            {
                m_CheckLiboColumns.SetItemChecked(checkedItemIndices[0], false);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the error provider, so it is disposed here along with the control.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls from resources. Inlets and columns get ItemCheck,
        /// Validating and Validated handlers, but detectors get only ItemCheck, so leaving every
        /// detector unchecked is accepted. The panels are added to the flow layout in the order
        /// inlets, columns, detectors.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FluidicSetupPage));
            this.laInlets = new Label();
            this.separatorLine1 = new SeparatorLine();
            this.m_ErrorProvider = new ErrorProvider(this.components);
            this.laDetectors = new Label();
            this.m_CheckLiboDetectors = new CheckedListBox();
            this.laListOfColumns = new Label();
            this.inletPanel = new Panel();
            this.m_CheckLiboInlets = new CheckedListBox();
            this.columnPanel = new Panel();
            this.m_CheckLiboColumns = new CheckedListBox();
            this.detectorPanel = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            this.inletPanel.SuspendLayout();
            this.columnPanel.SuspendLayout();
            this.detectorPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // laInlets
            // 
            resources.ApplyResources(this.laInlets, "laInlets");
            this.laInlets.Name = "laInlets";
            // 
            // separatorLine1
            // 
            this.separatorLine1.BackColor = Color.Transparent;
            this.separatorLine1.ForeColor = SystemColors.Desktop;
            this.separatorLine1.LineColor = Color.LightGray;
            resources.ApplyResources(this.separatorLine1, "separatorLine1");
            this.separatorLine1.Name = "separatorLine1";
            this.separatorLine1.TabStop = false;
            // 
            // m_ErrorProvider
            // 
            this.m_ErrorProvider.ContainerControl = this;
            // 
            // laDetectors
            // 
            resources.ApplyResources(this.laDetectors, "laDetectors");
            this.laDetectors.Name = "laDetectors";
            // 
            // m_CheckLiboDetectors
            // 
            this.m_CheckLiboDetectors.CheckOnClick = true;
            this.m_CheckLiboDetectors.FormattingEnabled = true;
            resources.ApplyResources(this.m_CheckLiboDetectors, "m_CheckLiboDetectors");
            this.m_CheckLiboDetectors.Name = "m_CheckLiboDetectors";
            this.m_CheckLiboDetectors.ThreeDCheckBoxes = true;
            this.m_CheckLiboDetectors.ItemCheck += new ItemCheckEventHandler(this.liboDetectors_ItemCheck);
            // 
            // laListOfColumns
            // 
            resources.ApplyResources(this.laListOfColumns, "laListOfColumns");
            this.laListOfColumns.Name = "laListOfColumns";
            // 
            // inletPanel
            // 
            this.inletPanel.Controls.Add(this.laInlets);
            this.inletPanel.Controls.Add(this.m_CheckLiboInlets);
            resources.ApplyResources(this.inletPanel, "inletPanel");
            this.inletPanel.Name = "inletPanel";
            // 
            // m_CheckLiboInlets
            // 
            this.m_CheckLiboInlets.CheckOnClick = true;
            this.m_CheckLiboInlets.FormattingEnabled = true;
            resources.ApplyResources(this.m_CheckLiboInlets, "m_CheckLiboInlets");
            this.m_CheckLiboInlets.Name = "m_CheckLiboInlets";
            this.m_CheckLiboInlets.Validating += new CancelEventHandler(this.CheckLiboInlets_Validating);
            this.m_CheckLiboInlets.ItemCheck += new ItemCheckEventHandler(this.CheckLiboInlets_ItemCheck);
            this.m_CheckLiboInlets.Validated += new EventHandler(this.CheckLiboInlets_Validated);
            // 
            // columnPanel
            // 
            this.columnPanel.Controls.Add(this.laListOfColumns);
            this.columnPanel.Controls.Add(this.m_CheckLiboColumns);
            resources.ApplyResources(this.columnPanel, "columnPanel");
            this.columnPanel.Name = "columnPanel";
            // 
            // m_CheckLiboColumns
            // 
            this.m_CheckLiboColumns.CheckOnClick = true;
            this.m_CheckLiboColumns.FormattingEnabled = true;
            resources.ApplyResources(this.m_CheckLiboColumns, "m_CheckLiboColumns");
            this.m_CheckLiboColumns.Name = "m_CheckLiboColumns";
            this.m_CheckLiboColumns.Validating += new CancelEventHandler(this.CheckLiboColumns_Validating);
            this.m_CheckLiboColumns.ItemCheck += new ItemCheckEventHandler(this.CheckLiboColumns_ItemCheck);
            this.m_CheckLiboColumns.Validated += new EventHandler(this.CheckLiboColumns_Validated);
            // 
            // detectorPanel
            // 
            this.detectorPanel.Controls.Add(this.laDetectors);
            this.detectorPanel.Controls.Add(this.m_CheckLiboDetectors);
            resources.ApplyResources(this.detectorPanel, "detectorPanel");
            this.detectorPanel.Name = "detectorPanel";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.inletPanel);
            this.flowLayoutPanel1.Controls.Add(this.columnPanel);
            this.flowLayoutPanel1.Controls.Add(this.detectorPanel);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // FluidicSetupPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.separatorLine1);
            this.Name = "FluidicSetupPage";
            ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            this.inletPanel.ResumeLayout(false);
            this.inletPanel.PerformLayout();
            this.columnPanel.ResumeLayout(false);
            this.columnPanel.PerformLayout();
            this.detectorPanel.ResumeLayout(false);
            this.detectorPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
