using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin.Properties;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    /// <summary>
    /// User control for the fluidic pages
    /// </summary>
    public partial class FluidicSetupPage : UserControl, IInitPage
    {
        /// <summary>
        /// List with inlets of the GC.
        /// </summary>
        private List<IGcPage> m_Inlets;
        /// <summary>
        /// List with detectors of the GC.
        /// </summary>
        private List<IGcPage> m_Detectors;
        /// <summary>
        /// List with the pages that should be displayed
        /// </summary>
        private List<IGcPage> m_PagesToShow;
        /// <summary>
        /// List with the injectors of the GC.
        /// </summary>
        private List<IGcPage> m_Injectors;
        /// <summary>
        /// All page's of the driver
        /// </summary>
        private List<IGcPage> m_AllPages;
        /// <summary>
        /// Liquid setup page
        /// </summary>
        private IPage m_Page;
        /// <summary>
        /// Plug-in that belongs to the fluidic setup page.
        /// </summary>
        private readonly PlugIn m_PlugIn;
        /// <summary>
        /// Selected injector in the combo box.
        /// </summary>
        private IInjectorDevice m_SelectedInjector;
        /// <summary>
        /// Constant for member which should be shown.
        /// </summary>
        private const string StrDisplayMember = "DeviceName";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plugIn">plug-in</param>
        public FluidicSetupPage(PlugIn plugIn)
        {
            InitializeComponent();
            m_PlugIn = plugIn;
        }
        /// <summary>
        /// See <see cref="Mivotor.Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.IInitPage.Initialize"/> for more information.
        /// </summary>
        /// <param name="page">The wrapper that holds this control.</param>
        /// <param name="editMethod">The current edited method.</param>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            if (page is IPageHelpSupport)
                ((IPageHelpSupport)page).TopicId = HelpTopicId.FLUIDIC_INLET_DETECTOR;

            m_PagesToShow = new List<IGcPage>();
            // The lists below stay null when the plug-in returns no pages of that type, which is
            // why later code tests them for null.
            m_AllPages = new List<IGcPage>(25);
            //get all inlets of the GC.
            ICollection<IGcPage> devicePages = m_PlugIn.GetPages<InletPage>();
            if (devicePages != null && devicePages.Count > 0)
            {
                m_Inlets = new List<IGcPage>(devicePages);
                m_AllPages.AddRange(m_Inlets);
            }

            //get all detectors of the GC.
            devicePages = m_PlugIn.GetPages<DetectorPage>();
            if (devicePages != null && devicePages.Count > 0)
            {
                m_Detectors = new List<IGcPage>(devicePages);
                m_AllPages.AddRange(m_Detectors);
            }

            //get all injectors of the GC.
            devicePages = m_PlugIn.GetPages<InjectorPage>();
            if (devicePages != null && devicePages.Count > 0)
            {
                m_Injectors = new List<IGcPage>(devicePages);
                m_AllPages.AddRange(m_Injectors);
            }

            if (page != null)
            {
                m_Page = page;
                // The wizard's page visibility is only pushed out when this page is left, not on
                // each check.
                m_Page.Component.PageLeaveEvent += new EventHandler<PageLeaveArgs>(PageLeaveEvent);
                m_Page.Component.SystemComponent.InjectorSubsystem.InjectorDevices.OnApplyInjectorSelection +=
                    SystemInjectorSelectionChanged;

                // Without any inlet, the page is hidden from the wizard.
                if (m_Inlets == null || m_Inlets.Count == 0)
                {
                    //No inlets in the subsystem so no need to show. 
                    m_Page.Visible = false;
                }
            }

            // The boxes must be bound before the fluidics are resolved, because the resolve step
            // checks items by their index in the box.
            FillCheckboList(m_Inlets, m_CheckLiboInlets, inletPanel);
            FillCheckboList(m_Detectors, m_CheckLiboDetectors, detectorPanel);

            //Resolve injector's fluidics settings and check the appropiate items.
            ResolveFluidicAndCheckItems();
        }

        /// <summary>
        /// Called when the page is left.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The page leave event arguments.</param>
        private void PageLeaveEvent(object sender, PageLeaveArgs e)
        {
            //Notify the dependend devices.
            NotifyDependendDevices();
        }

        /// <summary>
        /// Called when the injector selection has changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The arguments.</param>
        private void SystemInjectorSelectionChanged(object sender, InjectorSelectionChangeArgs e)
        {
            // Every page is hidden first so that pages of the previous injector's line drop out;
            // the new set is only shown again when this page is left.
            if (m_AllPages != null && m_AllPages.Count > 0)
            {
                foreach (var gcPage in m_AllPages)
                {
                    gcPage.ShowPageInWizard = false;
                }

                ResolveFluidicAndCheckItems();
            }
        }

        /// <summary>
        /// Called after the a detector from the myDetectors checklist was selected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void liboDetectors_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            IGcPage detectorPage = m_CheckLiboDetectors.Items[e.Index] as IGcPage;
            if (detectorPage != null)
            {
                // ItemCheck fires before the state changes, so NewValue is the state being
                // applied. An Indeterminate value leaves the list unchanged.
                if (e.NewValue == CheckState.Checked)
                {
                    // The Contains test keeps each page in the list once.
                    if (!m_PagesToShow.Contains(detectorPage))
                    {
                        m_PagesToShow.Add(detectorPage);
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    m_PagesToShow.Remove(detectorPage);
                }
            }
        }

        /// <summary>
        /// Called when an inlet was checked from the inlet check list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckLiboInlets_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //Clear the error if there was any.
            m_ErrorProvider.Clear();

            IGcPage inletPage = m_CheckLiboInlets.Items[e.Index] as IGcPage;
            if (inletPage != null)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    if (!m_PagesToShow.Contains(inletPage))
                    {
                        m_PagesToShow.Add(inletPage);
                    }
                }
                else if (e.NewValue == CheckState.Unchecked)
                {
                    m_PagesToShow.Remove(inletPage);
                }
            }
        }

        /// <summary>
        /// If item checklist were not empty and no items had been checked show an error and cancel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckLiboInlets_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The check only applies when inlets exist, so a GC without inlets can always be left.
            // Setting Cancel keeps focus on the list until an inlet is checked.
            if (m_CheckLiboInlets.Items.Count > 0 && m_CheckLiboInlets.CheckedItems.Count == 0)
            {
                e.Cancel = true;
                m_ErrorProvider.SetError(m_CheckLiboInlets, Resources.FluidicPage_ErrSelectInlet);
            }
        }

        /// <summary>
        /// Clear any possible error.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckLiboInlets_Validated(object sender, EventArgs e)
        {
            m_ErrorProvider.Clear();
        }

        /// <summary>
        /// Notifies the dependend devices
        /// </summary>
        private void NotifyDependendDevices()
        {
            // Pages in m_PagesToShow are skipped by the hide pass below, so showing them first
            // cannot be undone by it.
            foreach (var gcPage in m_PagesToShow)
            {
                gcPage.ShowPageInWizard = true;
            }

            try
            {
                //Hide all other pages.
                foreach (var gcPage in from page in m_AllPages where !m_PagesToShow.Contains(page) select page)
                {
                    gcPage.ShowPageInWizard = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves the fluidic settings of the selected injector and checks the appropiate inlet and detector accordingly.
        /// </summary>
        private void ResolveFluidicAndCheckItems()
        {
            // The list is cleared before the boxes are unchecked. The unchecking and the later
            // checking both raise ItemCheck, and checking is what adds the matching inlet and
            // detector pages back to m_PagesToShow.
            m_PagesToShow.Clear();
            DeselectAllItems();
            // With no selected injector, every box stays unchecked and m_PagesToShow stays empty,
            // so leaving the page hides all device pages.
            m_SelectedInjector = m_Page != null ? m_Page.Component.SystemComponent.InjectorSubsystem.InjectorDevices.SelectedInjector : null;
            if (m_SelectedInjector == null)
            {
                return;
            }

            if (m_Injectors != null)
            {
                // Injectors have no check list, so the matching page is added directly. The match
                // is the first page whose DeviceName equals the symbol name.
                var devicePage = m_Injectors.FirstOrDefault(elem => elem.DeviceName == m_SelectedInjector.Symbol.Name);
                if (devicePage != null)
                {
                    m_PagesToShow.Add(devicePage);
                }
            }

            int? side = GetGcSide(m_SelectedInjector.Symbol);
            SelectInletForGcSide(side);

            SelectDetectorsForGcSide(side);
        }

        /// <summary>
        ///  Returns the GC shaft (1-4) to which the injector is attached.
        /// </summary>
        /// <param name="symbol">Symbol of the injector.</param>
        /// <returns>The GC shaft (1-4) to which the injector is attached, or null if the shaft could not be determined.</returns>
        private int? GetGcSide(ISymbol symbol)
        {
            int? side = null;
            int analyticalLine = GetAnalyticalLineForSelectedInjector();
            if (analyticalLine >= 1 && analyticalLine <= 4)
            {
                side = analyticalLine;
            }
            
            return side;
        }

        /// <summary>
        /// Selects the detectors for the GC side.
        /// </summary>
        /// <param name="side">GC side</param>
        private void SelectDetectorsForGcSide(int? side)
        {
            //select the appropiate detector.
            if (m_Detectors != null && side.HasValue)
            {
                List<IGcPage> pages;
                try
                {
                    pages = m_Detectors.FindAll(delegate(IGcPage page)
                    {
                        // A null side never matches, so pages without a GcSide are never
                        // auto-checked. Several detectors on the same side are all checked.
                        return page.GcSide != null && page.GcSide == side;
                    });
                }
                catch (Exception)
                {
                    pages = null;
                }

                foreach (var page in pages)
                {
                    // Items are the IGcPage objects from the bound list, so IndexOf finds the page
                    // itself. A result below 0 means the page is not in the box.
                    var index = m_CheckLiboDetectors.Items.IndexOf(page);
                    if (index >= 0)
                    {
                        m_CheckLiboDetectors.SetItemChecked(index, true);
                    }
                }
            }
        }
        
        /// <summary>
        /// Selects the inlets for the GC side.
        /// </summary>
        /// <param name="side">GC side</param>
        private void SelectInletForGcSide(int? side)
        {
            //select the appropiate inlet.
            if (m_Inlets != null && side.HasValue)
            {
                List<IGcPage> pages;
                try
                {
                    pages = m_Inlets.FindAll(delegate(IGcPage page)
                    {
                        return page.GcSide != null && page.GcSide == side;
                    });
                }
                catch (Exception)
                {
                    pages = null;
                }

                foreach (var page in pages)
                {
                    var index = m_CheckLiboInlets.Items.IndexOf(page);
                    if (index >= 0)
                    {
                        m_CheckLiboInlets.SetItemChecked(index, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the analytical line for the selected injector.
        /// </summary>
        /// <returns>The analytical line</returns>
        private int GetAnalyticalLineForSelectedInjector()
        {
            INumericProperty midleProperty = m_SelectedInjector.Symbol.Child("AnalyticalLine") as INumericProperty;
            if (midleProperty != null)
            {
                // The numeric value is truncated to an int, so 2.0 gives side 2.
                return (int) midleProperty.Value.Value;
            }

            return 0;
        }

        /// <summary>
        /// Fills the check list with the device pages.
        /// </summary>
        /// <param name="devicePages">List with the device pages.</param>
        /// <param name="checkLibo">Checklist control for the corresponding device type.</param>
        /// <param name="panel">Panel that represent the devices.</param>
        private void FillCheckboList(ICollection<IGcPage> devicePages, CheckedListBox checkLibo, Control panel)
        {
            if (devicePages != null && devicePages.Count > 0)
            {
                // Resetting to null first makes the box rebind even when the same collection is
                // assigned again.
                checkLibo.DataSource = null;
                checkLibo.DataSource = devicePages;
                checkLibo.DisplayMember = StrDisplayMember;
                checkLibo.Enabled = true;
            }
            else
            {
                // With no devices of this type, the whole panel is taken out of the flow layout
                // instead of showing an empty list.
                flowLayoutPanel1.Controls.Remove(panel);
            }
        }

        /// <summary>
        /// Deselects all the items in the checklist boxes.
        /// </summary>
        private void DeselectAllItems()
        {
            //deselect inlets
            CheckedListBox.CheckedIndexCollection indexCollection = m_CheckLiboInlets.CheckedIndices;
            // CheckedIndices is a live view. Each uncheck removes the entry, so index 0 is always
            // the next checked item and the loop ends when Count reaches 0.
            while (indexCollection.Count > 0)
            {
                m_CheckLiboInlets.SetItemChecked(indexCollection[0], false);
            }
            //deselect detectors.
            indexCollection = m_CheckLiboDetectors.CheckedIndices;
            while (indexCollection.Count > 0)
            {
                m_CheckLiboDetectors.SetItemChecked(indexCollection[0], false);
            }
        }
    }
}
