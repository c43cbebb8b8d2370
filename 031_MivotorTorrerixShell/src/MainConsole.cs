/*
 * Hosts a two-pane console as a user control: a Syncfusion GroupBar on the left holds one category
 * item per area (Data always, Instruments and eworkflow only under instrument operation), and the
 * view panel on the right shows one view console object or the vault status view at a time.
 * Console objects live in m_ConsoleObjects. The data navigator and data view are built in the
 * constructor but attached to the UI only on first use, while the instrument, eworkflow and
 * dashboard pairs are created on first GetConsoleObject. Every selection setter records URIs in
 * m_NavigationHistory, a linear list in which the current selection's position divides back
 * entries from forward entries. NavigateToItem, NavigateBack and NavigateForward move through that
 * list, and m_SuspendNavigationHistory stops the selection changes they cause from rewriting it.
 * Command-line arguments, wizard features and change notifications all pass through the
 * IConsoleEnvironment members implemented here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.InjectionQuery;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.DataViews;
using Mivotor.Torrerix.Functionality.DataItemUtilities;
using Mivotor.Torrerix.Functionality.Exporting.WorklistImport;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.UserInterface.InstrumentControls;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions;
using Mivotor.Common;
using Mivotor.Common.Controls;
using Mivotor.Common.Utilities;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;
using Brimerel.Torrerix.Common.LicenseManagement;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// Console window
    /// </summary>
    public class MainConsole : UserControl, IConsoleEnvironment, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Shared logger for argument-processing failures, failed background space-limit checks and
        /// exceptions caught by the wizard feature wrappers.
        /// </summary>
        private static log4net.ILog s_Log = log4net.LogManager.GetLogger(typeof(MainConsole));

        /// <summary>
        /// Names carried in the PropertyChangedEventArgs that the selection and status setters
        /// raise through m_PropertyChangeManager; listeners compare against these strings.
        /// </summary>
        public const string PropertySelectedCategory = "SelectedCategory";
        public const string PropertySelectedObject = "SelectedObject";
        public const string PropertySelectedDataItem = "SelectedDataItem";
        public const string PropertySelectedInstrumentListItem = "SelectedInstrumentListItem";
        public const string PropertySelectedEworkflow = "SelectedEworkflow";
        public const string PropertyStatusText = "StatusText";

        /// <summary>
        /// The category items are compared by reference in SelectedCategory and
        /// OnGroupBarItemSelected. Instrument and eworkflow items stay null unless instrument
        /// operation is active, and the dashboard item is only assigned by
        /// CreateDashboardCategoryItem.
        /// </summary>
        private GroupBarItem m_InstrumentCategoryItem;
        private GroupBarItem m_DataCategoryItem;
        private GroupBarItem m_EworkflowCategoryItem;
        private GroupBarItem m_DashboardCategoryItem;
        /// <summary>
        /// Created in PrecreateDataObjects and kept in the view panel for the control's whole life;
        /// it is shown in place of the data view when the selected item's vault is not accessible.
        /// </summary>
        private VaultStatusView m_VaultStatusView;
        /// <summary>
        /// Backing field for SelectedDataItem; only the setter assigns it, and it also drives the
        /// status view's vault and the history entries.
        /// </summary>
        private IDataItem m_SelectedDataItem;
        /// <summary>
        /// Backing field for SelectedInstrumentListItem; null means no instrument is selected, so
        /// GetCurrentNavigationUri yields no URI in the Instruments category.
        /// </summary>
        private InstrumentListItem m_SelectedInstrumentListItem;
        /// <summary>
        /// The selected procedure and m_SelectedEworkflowNavigationUri are kept in step by the two
        /// eworkflow setters, each of which resets the other field before recomputing it.
        /// </summary>
        private IProcedure m_SelectedEworkflow;
        /// <summary>
        /// Procedure URL, optionally with a "Tag=" query that names the navigator's selected tab;
        /// this is the form stored in the navigation history for eworkflows.
        /// </summary>
        private Uri m_SelectedEworkflowNavigationUri;
        /// <summary>
        /// Backing field for StatusText; change events are raised only when the text actually
        /// differs.
        /// </summary>
        private string m_StatusText;
        /// <summary>
        /// True while NavigateToUrl runs, so the selection setters it triggers neither trim nor
        /// append history entries; the history is adjusted by the calling navigation method
        /// instead.
        /// </summary>
        private bool m_SuspendNavigationHistory;
        private ILicenseClient m_LicenseClient;
        /// <summary>
        /// Created lazily by the MessageBarController property from the hosting ShellForm's message
        /// bar.
        /// </summary>
        private MultiMessageBarController m_MessageBarController;
        /// <summary>
        /// Last expanded width of the navigation pane, restored by OnGroupBarStateChanged when the
        /// group bar expands again.
        /// </summary>
        private int m_NavigatorWidth;
        /// <summary>
        /// Last eworkflow navigation URI for which forward history was trimmed; re-selecting the
        /// same URI therefore skips the trimming and only moves the entry to the end.
        /// </summary>
        private Uri m_PreviousEworkFlowNavigationUri;

        /// <summary>
        /// Holds the PropertyChanged subscribers added through the explicit INotifyPropertyChanged
        /// event.
        /// </summary>
        private PropertyChangeManager m_PropertyChangeManager = new PropertyChangeManager();
        /// <summary>
        /// Each of these managers backs one explicit IConsoleEnvironment selection event and is
        /// raised by the matching setter.
        /// </summary>
        private EventManager m_SelectedDataItemChangedManager = new EventManager();
        private EventManager m_SelectedInstrumentListItemChangedManager = new EventManager();
        private EventManager m_SelectedEworkflowChangedManager = new EventManager();
        /// <summary>
        /// Lookups use Single and SingleOrDefault by ObjectId, so at most one object per id may be
        /// registered; a duplicate would make those lookups throw.
        /// </summary>
        private List<IConsoleObject> m_ConsoleObjects = new List<IConsoleObject>();
        /// <summary>
        /// Ordered oldest to newest, with each URI held once because SaveNavigationHistory removes
        /// an existing copy before appending. Entries before the current selection's URI are back
        /// history and entries after it are forward history.
        /// </summary>
        private List<Uri> m_NavigationHistory = new List<Uri>();

        /// <summary>
        /// Designer-owned container; disposed at the end of Dispose.
        /// </summary>
        private IContainer components = null;
        private SplitContainerAdv m_SplitContainer;
        private GroupBar m_GroupBar;
        /// <summary>
        /// Overlay labels shown by ShowLoading over the navigator and view panes while a console
        /// object pair is being built.
        /// </summary>
        private System.Windows.Forms.Label m_LabelLoadingNavigator;
        private System.Windows.Forms.Label m_LabelLoadingView;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Public constructor 
        /// </summary>
        public MainConsole()
        {
            // Required because of the Visual Studio Forms Designer
            InitializeComponent();

            // Ensure that ConsoleObjects are precreated that need to be precreated
            PrecreateDataObjects();

            // The rest of the console objects will be created lazily when used 
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Needs the control to be hosted on a ShellForm by the time of first access, because the
        /// controller wraps that form's message bar. Callers reach it through BeginInvoke, so the
        /// access happens after the current message finishes.
        /// </summary>
        private MultiMessageBarController MessageBarController
        {
            get
            {
                if (m_MessageBarController == null)
                {
                    ShellForm shellForm = this.FindForm() as ShellForm;
                    m_MessageBarController = new MultiMessageBarController(shellForm.MessageBar);
                }
                return m_MessageBarController;
            }
        }

        /// <summary>
        /// OnLoad builds the category items only while this is false, OnDataVaultStatusCheckStarted
        /// ignores events until it is true, and IsConsoleLoading reports its negation.
        /// </summary>
        internal bool ConsoleLoaded
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved from the service locator on first access and cached for the control's lifetime.
        /// </summary>
        private ILicenseClient LicenseClient
        {
            get
            {
                if (m_LicenseClient == null)
                {
                    m_LicenseClient = ServiceLocator.GetService<ILicenseClient>();
                }
                return m_LicenseClient;
            }
        }

        /// <summary>
        /// Exposes the designer's group bar; the category items, their client controls and the
        /// collapse state all live on it.
        /// </summary>
        public GroupBar GroupBarControl
        {
            get
            {
                return m_GroupBar;
            }
        }

        /// <summary>
        /// The right-hand split panel; view console objects and the vault status view are docked
        /// into it, with only one of them visible at a time.
        /// </summary>
        private Panel ViewPanel
        {
            get
            {
                return m_SplitContainer.Panel2;
            }
        }

        /// <summary>
        /// Nearest entry first. With history [A, B, C] and B current, Take(1) gives [A], so the
        /// result is [A]. With no current URI the whole list is reversed, and a current URI missing
        /// from the list makes IndexOf return -1, so Take yields nothing.
        /// </summary>
        internal IEnumerable<Uri> BackNavigationHistory
        {
            get
            {
                Uri currentNavigationUri = GetCurrentNavigationUri();
                if (currentNavigationUri == null)
                {
                    return m_NavigationHistory.AsEnumerable().Reverse();
                }
                return m_NavigationHistory.Take(m_NavigationHistory.IndexOf(currentNavigationUri)).Reverse();
            }
        }

        /// <summary>
        /// Nearest entry first, in list order. With history [A, B, C] and A current, Skip(1) gives
        /// [B, C]. If the current URI is not in the list, IndexOf is -1, Skip(0) applies and the
        /// whole list is returned.
        /// </summary>
        internal IEnumerable<Uri> ForwardNavigationHistory
        {
            get
            {
                Uri currentNavigationUri = GetCurrentNavigationUri();
                if (currentNavigationUri == null)
                {
                    return new Uri[0];
                }
                return m_NavigationHistory.Skip(m_NavigationHistory.IndexOf(currentNavigationUri) + 1);
            }
        }

        /// <summary>
        /// With [A, B, C] and B current, 1 + 1 = 2 &lt; 3, so the result is true; with C current, 3
        /// &lt; 3 is false. Without a current URI it is always false.
        /// </summary>
        internal bool CanNavigateForward
        {
            get
            {
                Uri currentNavigationUri = GetCurrentNavigationUri();
                if (currentNavigationUri == null)
                {
                    return false;
                }
                return m_NavigationHistory.IndexOf(currentNavigationUri) + 1 < m_NavigationHistory.Count;
            }
        }

        /// <summary>
        /// Without a current URI any entry counts as back history; otherwise the current entry must
        /// have an index of at least 1, so a current URI at index 0 or missing from the list (-1)
        /// gives false.
        /// </summary>
        internal bool CanNavigateBack
        {
            get
            {
                Uri currentNavigationUri = GetCurrentNavigationUri();
                if (currentNavigationUri == null)
                {
                    return m_NavigationHistory.Count > 0;
                }
                return m_NavigationHistory.IndexOf(currentNavigationUri) - 1 >= 0;
            }
        }

        /// <summary>
        /// Only a changed value reaches the splitter, and the splitter is moved only if it is not
        /// already there. This matters because OnSplitContainerSplitterMoved writes the distance
        /// back into this property.
        /// </summary>
        internal int NavigatorWidth
        {
            get
            {
                return m_NavigatorWidth;
            }
            set
            {
                if (value != m_NavigatorWidth)
                {
                    m_NavigatorWidth = value;

                    if (m_SplitContainer.SplitterDistance != m_NavigatorWidth)
                    {
                        m_SplitContainer.SplitterDistance = m_NavigatorWidth;
                    }
                }
            }
        }

        /// <summary>
        /// Lets callers ask whether the restricted-vault view currently covers the data view.
        /// </summary>
        internal bool VaultStatusViewVisible
        {
            get
            {
                return m_VaultStatusView.Visible;
            }
        }

        #endregion Properties

        #region Protected methods (Overridables)

        /// <summary>
        /// Called on load, creates the category bar item and its selection behaviour
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(EventArgs e)
        {
            // Skipped in the designer and once the console counts as loaded, so a repeated OnLoad
            // does not add the category items a second time.
            if (!DesignMode && !ConsoleLoaded)
            {
                // Initialize UI controls that could not be set in designer
                m_SplitContainer.Panel1.BackgroundColor = new BrushInfo(Office2007Colors.Default.GroupBarBorderColor);
                // These colours are set here because the designer's gradient brushes are replaced
                // at runtime with the theme's group bar border colour.
                m_SplitContainer.Panel2.BackgroundColor = new BrushInfo(Office2007Colors.Default.GroupBarBorderColor);

                // Create entries for first level navigation
                CreateDataCategoryItem();
                // The resulting order is fixed by the calls: data added gives [Data], Insert(0)
                // gives [Instruments, Data], and Insert(2) gives [Instruments, Data, Eworkflow].
                // Insert(2) needs two items already present, so the eworkflow item must come last.
                if (InstanceController.AppController.IsInstrumentOperation)
                {
                    CreateInstrumentCategoryItem();
                    CreateEworkflowCategoryItem();
                }
                
                // Initialize UI controls that could not be set in designer
                GroupBarControl.CollapsedText = Properties.Resources.GroupBarCollapsedText;
                // Tooltips and the collapsed caption come from resources, so they follow the UI
                // culture.
                GroupBarControl.MinimizeButtonToolTip = Properties.Resources.MinimizeButtonToolTip;
                GroupBarControl.ExpandButtonToolTip = Properties.Resources.ExpandButtonToolTip;
                GroupBarControl.NavigationPaneTooltip = Properties.Resources.NavigationPaneTooltip;
                GroupBarControl.TextAlign = Syncfusion.Windows.Forms.Tools.TextAlignment.Center;
                // Overrides the designer's AllowDrop = true on the group bar.
                GroupBarControl.AllowDrop = false;

                // Setting Panel1MinSize to the collapsed width keeps the splitter from hiding the
                // group bar entirely. Seeding NavigatorWidth from the current distance gives
                // OnGroupBarStateChanged a width to restore after the first collapse.
                m_SplitContainer.Panel1MinSize = GroupBarControl.CollapsedWidth;
                NavigatorWidth = m_SplitContainer.SplitterDistance;

                // Start to react on navigation category selection changes
                SubscribeGroupBarSelectionEvents();
            }

            // Called after the setup so that Load subscribers see the category items already in
            // place.
            base.OnLoad(e);
        }

        /// <summary>
        /// Runs from the constructor right after InitializeComponent. The data navigator and data
        /// view are registered but their layouts are left suspended and they are not parented;
        /// CreateDataObjects attaches them and resumes layout the first time GetConsoleObject sees
        /// the navigator or view without a parent.
        /// </summary>
        private void PrecreateDataObjects()
        {
            // Create new DataNavigatorConsoleObject explicitly because it is needed for the data connection tree
            // Data view will be created lazily
            IConsoleObject dataObject = new DataNavigatorConsoleObject(this);
            // Registered immediately so that MainData lookups (ProcessArguments, SelectDataItem,
            // ShowDataViewObjects) find the navigator before anything has been shown.
            m_ConsoleObjects.Add(dataObject);

            dataObject.Control.SuspendLayout();
            // Sized to the group bar's client area at construction time; the control's layout
            // stays suspended until CreateDataObjects resumes it.
            dataObject.Control.Size = GroupBarControl.ClientSize;
            dataObject.Control.TabStop = true;

            ((DataNavigatorConsoleObject)dataObject).OnImportSelected += ImportSelectedHandler;
            // Docked to fill but not yet added to ViewPanel; that happens in CreateDataObjects.
            IConsoleObject dataViewObject = new DataViewConsoleObject(this);
            m_ConsoleObjects.Add(dataViewObject);
            dataViewObject.Control.SuspendLayout();
            dataViewObject.Control.Dock = DockStyle.Fill;
            dataViewObject.Control.TabStop = true;

            // The panel's layout is suspended only around adding the vault status view, so a
            // single layout pass follows.
            ViewPanel.SuspendLayout();

            // Create new VaultStatusView explicitly because it is needed for connection checks
            m_VaultStatusView = new VaultStatusView();
            m_VaultStatusView.SuspendLayout();
            // Starts hidden; ShowVaultStatusView is the only place that makes it visible and
            // brings it to the front.
            m_VaultStatusView.Visible = false;
            m_VaultStatusView.Dock = DockStyle.Fill;
            // These subscriptions are removed again in Dispose before the view is disposed.
            m_VaultStatusView.DataVaultStatusChanged += OnDataVaultStatusChanged;
            m_VaultStatusView.DataVaultStatusCheckStarted += OnDataVaultStatusCheckStarted;
            ViewPanel.Controls.Add(m_VaultStatusView);
            m_VaultStatusView.ResumeLayout(false);

            ViewPanel.ResumeLayout(false);
        }

        /// <summary>
        /// Must run after the instrument and data items exist, because Insert(2) is out of range
        /// with fewer than two items in the collection.
        /// </summary>
        private void CreateEworkflowCategoryItem()
        {
            m_EworkflowCategoryItem = new GroupBarItem();

            // Set the entry to be between two extremes, not at extremes
            m_EworkflowCategoryItem.Padding = 10;

            // Caption and icon come from the shell's resources.
            m_EworkflowCategoryItem.Text = Properties.Resources.eWorkflowCategoryText;
            m_EworkflowCategoryItem.Icon = Properties.Resources.Procedures;

            // Add the entry to the navigation inside its container bar
            GroupBarControl.GroupBarItems.Insert(2, m_EworkflowCategoryItem);
        }

        /// <summary>
        /// Appended rather than inserted, so it is the only item until the instrument and eworkflow
        /// items are inserted around it.
        /// </summary>
        private void CreateDataCategoryItem()
        {
            m_DataCategoryItem = new GroupBarItem();

            // Set the entry to be between two extremes, not at extremes
            m_DataCategoryItem.Padding = 10;

            // Caption and icon come from the shell's resources.
            m_DataCategoryItem.Text = Properties.Resources.DataCategoryText;
            m_DataCategoryItem.Icon = Properties.Resources.Data;
           
            // Add the entry to the navigation inside its container bar
            GroupBarControl.GroupBarItems.Add(m_DataCategoryItem);
        }

        /// <summary>
        /// Insert(0) places Instruments ahead of Data in the group bar.
        /// </summary>
        private void CreateInstrumentCategoryItem()
        {
            m_InstrumentCategoryItem = new GroupBarItem();

            // Set the entry to be between two extremes, not at extremes
            m_InstrumentCategoryItem.Padding = 10;

            // Caption and icon come from the shell's resources.
            m_InstrumentCategoryItem.Text = Properties.Resources.InstrumentCategoryText;
            m_InstrumentCategoryItem.Icon = Properties.Resources.Instruments;

            // Add the entry to the navigation inside its container bar
            GroupBarControl.GroupBarItems.Insert(0, m_InstrumentCategoryItem);
        }

        /// <summary>
        /// Calls to this method only take effect when the DASHBOARD symbol is defined where the
        /// call is built. Otherwise m_DashboardCategoryItem stays null and no group bar item maps
        /// to ConsoleCategory.Dashboard.
        /// </summary>
        [Conditional("DASHBOARD")]
        private void CreateDashboardCategoryItem()
        {
            m_DashboardCategoryItem = new GroupBarItem();

            // Set the entry to be between two extremes, not at extremes
            m_DashboardCategoryItem.Padding = 10;

            // Caption and icon come from the shell's resources.
            m_DashboardCategoryItem.Text = Properties.Resources.DashboardCategoryText;
            m_DashboardCategoryItem.Icon = Properties.Resources.ChromLach;

            // Add the entry to the navigation inside its container bar
            GroupBarControl.GroupBarItems.Add(m_DashboardCategoryItem);
        }

        /// <summary>
        /// Receives the arguments, does some initial work and returns whether an additional object 
        /// needs to be created, like a sequence wizard
        /// </summary>
        /// <param name="arguments">The arguments array that was received from the command line</param>
        /// <returns>Whether additional processing is taking place in background, logon in particular </returns>
        public bool ProcessArguments(string[] arguments)
        {
            // Becomes true only when a recognised argument form has been acted on; help requests,
            // unrecognised file types, missing category items and exceptions all leave it false.
            bool loginDone = false;

            // With no arguments nothing is parsed and false is returned at once.
            if (arguments.Length != 0)
            {
                try
                {
                    // Parse throws on malformed arguments, and the outer catch turns that into a
                    // logged and reported error with a false result.
                    ParsedCommandLineArguments commandLineArguments = new ParsedCommandLineArguments();
                    commandLineArguments.Parse(arguments); // Raises exceptions when failing 

                    // Help takes priority over every other option in the same command line.
                    if (commandLineArguments.ShowHelp)
                    {
                        // If main UI shown, need to keep free of modal dialogs, so:
                        new HelpManager().DisplayTopicId(this, HelpTopicId.Workflow_Torrerix_Start_From_Command_Line_With_Arguments);

                        // Overcome missing login because the user must sort out the missing arguments together with the login dialog
                        loginDone = false;
                    }
                    else if (commandLineArguments.IsTorrerixUriSpecified)
                    {
                        // The item URI stays null when MainUri throws, so the item handling below
                        // is skipped and only the exception message is shown.
                        Uri chromeleonItemUri = null;
                        // Collects at most one message per call; the last assignment wins and is
                        // posted to the message bar at the end.
                        string errMsg = string.Empty;

                        try
                        {
                            chromeleonItemUri = commandLineArguments.MainUri;
                        }
                        catch (UriException ex)
                        {
                            errMsg = ex.Message;
                        }
                        // Looks up the precreated data navigator (id MainData), not the data view;
                        // FirstOrDefault tolerates the object being absent.
                        IConsoleObject dataView = m_ConsoleObjects.FirstOrDefault(item => item.ObjectId == ConsoleObjectId.MainData);

                        // The setter reaches GetConsoleObject for the data objects, which attaches
                        // precreated ones to the UI. The Parent check below therefore tells
                        // whether that attaching has happened.
                        SelectedCategory = ConsoleCategory.Data;
                        // Data items are passed on to the data type if their IDs fit to a
                        // data type that handles the item or a sub item. Urls that refer to
                        // data items will be navigated therein if the responsible data type
                        // handles navigation. Unknown item types and unknown children such
                        // as modules or vials will show a message in the Shell console.
                        // Urls that refer to a researcher, vault or host though will always
                        // be handled by the data tree.
                        if (chromeleonItemUri != null && !commandLineArguments.IsUriEmpty(chromeleonItemUri))
                        {
                            if (chromeleonItemUri.Segments.Length >= 2)
                            {
                                // While the data tree is not yet attached, the URI is only
                                // remembered so that the tree selects it when it loads; no cache
                                // check or navigation happens on this path.
                                if (dataView == null || dataView.Control == null || dataView.Control.Parent == null)
                                {
                                    // Preset data tree with the requested item
                                    DataTreeView.SetLastSelectedItemUri(chromeleonItemUri);
                                }
                                else
                                {
                                    // The requested item may not be available, but its parent is likely to be already 
                                    // online. Reload the data from the parent item.
                                    if (!ItemCache.TryExists(chromeleonItemUri))
                                    {
                                        // Walks up the ancestors, reloading cached ones, until the
                                        // requested item appears in the cache.
                                        ReloadDeepestExistingParentFolder(chromeleonItemUri);
                                    }

                                    // Applies only when the URI denotes the vault itself, that is,
                                    // when it matches its own vault URL.
                                    if (ItemCache.TryExists(chromeleonItemUri) && UriHelper.IsUriMatch(chromeleonItemUri, chromeleonItemUri.GetDataVaultUrl()))
                                    {
                                        if (!DataVaultStatusManagerHelper.IsDataVaultAccessible(chromeleonItemUri))
                                        {
                                            // A connection is started when downtime info exists
                                            // and either has no unavailability record (the ??
                                            // true) or reports being unavailable right now.
                                            IUnavailabilityInfoModel dataVaultDowntimeInfo = DataVaultStatusManagerHelper.GetDowntimeInfo(chromeleonItemUri);

                                            // Start a Connection for a DataVault that is restricted
                                            if (dataVaultDowntimeInfo != null && (dataVaultDowntimeInfo.Unavailability?.IsUnavailable(DateTimeOffset.Now) ?? true))
                                            {
                                                dataVaultDowntimeInfo.Connect(chromeleonItemUri);
                                            }
                                        }
                                    }

                                    // Currently selected data item will always be displayed in data view
                                    if (!ItemCache.TryExists(chromeleonItemUri) || !NavigateToItem(chromeleonItemUri))
                                    {
                                        // Set both when the item is missing from the cache and
                                        // when NavigateToItem reports that the selection did not
                                        // land on it.
                                        errMsg = string.Format(Properties.Resources.DataMissingReceivedUrl, chromeleonItemUri);
                                    }
                                }
                                // Studio opening is requested for any URI that passed the segment
                                // check, even if the item itself could not be found.
                                if (commandLineArguments.OpenStudio)
                                {
                                    ConsoleHelper.LazyInvokeObjectFeature(this, ConsoleObjectId.MainDataView, ConsoleFeatures.Studio, commandLineArguments);
                                }
                            }
                            else
                            {
                                // Set for URIs with no segment below the root.
                                errMsg = string.Format(Properties.Resources.InvalidReceivedUrl, chromeleonItemUri);
                            }
                        }

                        // BeginInvoke queues the message until after the current message handling,
                        // which needs this control's window handle to exist.
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            // Posted to avoid exception during login
                            this.BeginInvoke(new Action(() => MessageBarController.AddMessage(errMsg, MessageImportance.Urgent)));
                        }
                        // Counts as handled even when an error message was queued.
                        loginDone = true;
                    }
                    else if (commandLineArguments.OpenStudio)
                    {
                        // Studio without an item URI: only the Data category is selected, and the
                        // studio feature receives the parsed arguments.
                        SelectedCategory = ConsoleCategory.Data;
                        ConsoleHelper.LazyInvokeObjectFeature(this, ConsoleObjectId.MainDataView, ConsoleFeatures.Studio, commandLineArguments);
                        // Counts as handled once the studio request has been passed on.
                        loginDone = true;
                    }
                    else if (commandLineArguments.IsTorrerixInstrumentUriSpecified)
                    {
                        // An instrument URI is handled separately from data URIs and leads to the
                        // Instruments category.
                        Uri instrumentAppUri = commandLineArguments.MainInstrumentUri;

                        // Ensure that the instrument console object exists because it subscribes
                        // to instrument control manager events that raise while navigating 
                        GetConsoleObject(ConsoleObjectId.InstrumentNavigator);

                        // Select the Instruments view
                        SelectedCategory = ConsoleCategory.Instruments;

                        // Select the instrument
                        if (!commandLineArguments.IsUriEmpty(instrumentAppUri) && !NavigateToItem(instrumentAppUri))
                        {
                            // An empty instrument URI only selects the category; the message
                            // appears only for a non-empty URI whose navigation failed.
                            ShowInstrumentErrorMessage(instrumentAppUri);
                        }
                        // Counts as handled even when the instrument could not be selected.
                        loginDone = true;
                    }
                    else // ANY REMAINING COMMAND LINE ARGUMENTS WILL BE INTERPRETED AS FILENAMES
                    {
                        // Only single argument accepted for the moment 
                        if (
                            (Path.GetExtension(arguments[0]).Equals(".cmbx", StringComparison.InvariantCultureIgnoreCase)
                             || Path.GetExtension(arguments[0]).Equals(".cmb", StringComparison.InvariantCultureIgnoreCase))
                            && m_DataCategoryItem != null)
                        {
                            // Select the Sequences container
                            SelectedCategory = ConsoleCategory.Data;

                            // Call sequence loader
                            ConsoleHelper.LazyInvokeObjectFeature(this, ConsoleObjectId.MainData, ConsoleFeatures.OpenFile, arguments[0]);
                            // Reached only for .cmb or .cmbx as the first argument and only once
                            // OnLoad has created the data item; further arguments are ignored.
                            loginDone = true;
                        }
                        else if 
                            (XmlWorklistImport.IsXmlWorklist(Path.GetExtension(arguments[0]))
                            || XmlWorklistImport.IsCsvWorklist(Path.GetExtension(arguments[0])))
                        {
                            // A recognised worklist extension without the data item ends here with
                            // a false result instead of falling through to the other file types.
                            if (m_DataCategoryItem != null)
                            {
                                // Select the Sequences container
                                SelectedCategory = ConsoleCategory.Data;

                                // Call sequence loader
                                ConsoleHelper.LazyInvokeObjectFeature(this, ConsoleObjectId.MainData, ConsoleFeatures.OpenFile, arguments[0]);
                                // Only the first argument is passed to the data navigator's
                                // OpenFile feature.
                                loginDone = true;
                            }
                        }
                        else if (Path.GetExtension(arguments[0]).Equals(".ewfx", StringComparison.InvariantCultureIgnoreCase)
                            && m_EworkflowCategoryItem != null)
                        {
                            // The data tree picks the vault or folder to restore into, as for a .cmbx
                            SelectedCategory = ConsoleCategory.Data;

                            // Select the Eworkflow container
                            SelectedCategory = ConsoleCategory.Eworkflow;

                            // Call eworkflow viewer
                            ConsoleHelper.LazyInvokeObjectFeature(this, ConsoleObjectId.EworkflowNavigator, ConsoleFeatures.OpenFile, arguments[0]);
                            // Requires the eworkflow category item, which exists only under
                            // instrument operation; otherwise the branch is not taken and false is
                            // returned.
                            loginDone = true;
                        }
                        else if (Path.GetExtension(arguments[0]).Equals(".panx", StringComparison.InvariantCultureIgnoreCase)
                            && m_InstrumentCategoryItem != null)
                        {
                            // Select the Instruments container
                            SelectedCategory = ConsoleCategory.Instruments;

                            // Call panel loader
                            ConsoleHelper.LazyInvokeObjectFeature(this, ConsoleObjectId.InstrumentViewAndSetup, ConsoleFeatures.OpenFile, 
                                arguments.Where(item => item.EndsWith(".panx", StringComparison.CurrentCultureIgnoreCase)).ToArray());
                            // Unlike the other file types, every argument ending in .panx is
                            // passed to the instrument view in one call.
                            loginDone = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from parsing or dispatching is logged, reported to the user,
                    // and turned into a false result.
                    s_Log.Error(string.Empty, ex);
                    ChromeleonExceptionHandler.ReportError(ex);

                    loginDone = false;
                }
            }

            // True means a recognised argument form was acted on; false also covers an empty
            // argument list.
            return loginDone;
        }

        /// <summary>
        /// Shared by the command-line path and IConsoleEnvironment.NavigateToItem, so both report a
        /// missing instrument with the same message.
        /// </summary>
        private void ShowInstrumentErrorMessage(Uri instrumentAppUri)
        {
            string errMsg = string.Format(Properties.Resources.InstrumentMissingReceivedUrl, instrumentAppUri);

            // Posted to avoid exception during login
            this.BeginInvoke(new Action(() => MessageBarController.AddMessage(errMsg, MessageImportance.Urgent)));
        }

        /// <summary>
        /// There's currently no API available to refresh a data item. This is specifically needed to 
        /// get new child items that have been created during an Intelligent Sequence run.
        /// </summary>
        /// <param name="dataUri"></param>
        private static void ReloadDeepestExistingParentFolder(Uri dataUri)
        {
            // Reload as many parents until the data URI's identification path is satisfied
            for (Uri parentUri = dataUri.ParentUri(); parentUri != null && parentUri.Segments.Length > 1; parentUri = parentUri.ParentUri())
            {
                // The loop starts at the immediate parent and moves upward while the parent still
                // has more than one segment, so a host-only URI (Segments ["/"]) is never
                // reloaded; ancestors not in the cache are skipped.
                IDataItem parentItem;
                if (ItemCache.TryGetItem(parentUri, out parentItem))
                {
                    // Reloading the parent refreshes its child items, after which the cache may
                    // know the requested item.
                    parentItem.Reload(ItemReloadOptions.None);

                    // Stops at the first reload that makes the item appear; otherwise it goes on
                    // to higher ancestors.
                    if (ItemCache.TryExists(dataUri))
                    {
                        // The parent's child items may have changed, so now the requested item could exist too
                        break;
                    }
                }
            }
        }

        #endregion Protected methods (Construction)

        #region Internal methods

        /// <summary>
        /// Leaves the current selection's URI as the only entry, so afterwards there is no back or
        /// forward history.
        /// </summary>
        internal void ResetNavigationHistory()
        {
            m_NavigationHistory.Clear();
            Uri currentNavigationUri = GetCurrentNavigationUri();
            if (currentNavigationUri != null)
            {
                m_NavigationHistory.Add(currentNavigationUri);
            }
        }        

        /// <summary>
        /// Finds the nearest forward entry that is still valid, dropping stale data and eworkflow
        /// entries from the history as it goes, then navigates there without recording a new entry.
        /// </summary>
        internal void NavigateForward()
        {
            /*As back navigation and forward navigation are enabled
             *this has been added to skip stale eworkflow instances*/
            if (!ForwardNavigationHistory.Any())
            {
                return;
            }

            /* This will always return the first of forward navigation history
             * This wont show any issues since the first is the immediate forward instance
             */
            Uri nextavailableforwardurl = ForwardNavigationHistory.FirstOrDefault();
            // Only entries with the chrom scheme are checked for staleness; a nearest entry with
            // another scheme, such as an instrument URI, is navigated to directly.
            if (nextavailableforwardurl != null && nextavailableforwardurl.Scheme == "chrom")
            {

                // Determine whether the forward navigation entry corresponds to an existing data item which still is available.
                bool itemIsAvailable = false;
                // Each pass either finds an available item or removes one URI, so the loop ends.
                // An entry whose item type is unknown is accepted and left to NavigateToUrl.
                while (!itemIsAvailable && ForwardNavigationHistory.Any(item => item.Scheme == "chrom"))
                {
                    // Get the next forward history item.
                    nextavailableforwardurl = ForwardNavigationHistory.FirstOrDefault(item => item.Scheme == "chrom");

                    // Determine the type of the data item.
                    ItemType itemType = (nextavailableforwardurl == null) ? null : ItemCache.GetItemTypeFromUri(nextavailableforwardurl);

                    // Check whether the item is still available.
                    if (itemType != null)
                    {
                        // The loop picks the nearest forward entry with the chrom scheme, which
                        // may lie beyond nearer entries of other schemes.
                        IConsoleObject consoleObject;

                        // Procedures are checked by the eworkflow navigator and everything else by
                        // the data navigator; GetConsoleObject creates the eworkflow pair on first
                        // use if needed.
                        switch (itemType.ItemTypeId)
                        {
                            case ItemTypeId.Procedure:
                                consoleObject = GetConsoleObject(ConsoleObjectId.EworkflowNavigator);
                                break;
                            default:
                                consoleObject = GetConsoleObject(ConsoleObjectId.MainData);
                                break;
                        }

                        // The owning navigator answers whether it can navigate to this URI in its
                        // current state.
                        object queryResult = consoleObject.QueryStatus(ConsoleObjectStatus.NavigationReactsOnCurrentState, nextavailableforwardurl);

                        // A null answer counts as available; any other answer is unboxed as bool.
                        itemIsAvailable = (queryResult == null) || (bool)queryResult;

                        // Skip the stale url from forward navigation
                        if (!itemIsAvailable)
                        {
                            // Removing the entry shortens ForwardNavigationHistory, so the next
                            // pass looks at the following candidate.
                            m_NavigationHistory.Remove(nextavailableforwardurl);
                        }

                    }
                    else
                    {
                        // An entry whose item type the cache cannot resolve is not treated as
                        // stale.
                        itemIsAvailable = true;
                    }
                }
            }
            if (nextavailableforwardurl != null)
            {
                // NavigateToUrl suspends history writes, so the list keeps its order and only the
                // current position moves to the target.
                NavigateToUrl(nextavailableforwardurl);
            }
        }

        /// <summary>
        /// Maps the URI to an instrument, a procedure or a data item, selects it through the usual
        /// selection paths, and returns true only if the resulting selection matches. History
        /// writes are suspended for the duration.
        /// </summary>
        internal bool NavigateToUrl(Uri navigationUri)
        {
            m_SuspendNavigationHistory = true;

            bool ok = false;

            // Splits an eworkflow navigation URI into its item URI and its tab tag; other URIs
            // come back unchanged with an empty tag.
            Tuple<Uri, string> itemUriTuple = NavigationToItemUri(navigationUri);
            Uri itemUri = itemUriTuple.Item1;
            string eworkflowNavigationTag = itemUriTuple.Item2;

            // Instrument URIs are tried first, so they never reach the vault checks below.
            if (InstrumentListItem.IsValidUri(itemUri))
            {
                SelectInstrument(itemUri);

                // Verify whether the click triggered navigation
                ok = (SelectedInstrumentListItem != null) && InstrumentListItem.IsUriMatch(SelectedInstrumentListItem.Uri, itemUri);
            }
            else if (DataVaultStatusManagerHelper.IsDataVaultAccessible(itemUri) || UriHelper.IsUriMatch(itemUri, itemUri.GetDataVaultUrl()))
            {

                // Hosts can be reloaded here because they are already online
                DataItemExtensions.ReloadParentUri(itemUri);

                // This branch is reached only for an accessible vault, or for a URI that is the
                // vault itself, after its parent has been reloaded.
                IDataItem dataItem;

                if (ItemCache.TryGetItem(itemUri, out dataItem))
                {
                    IProcedure procedure = dataItem as IProcedure;

                    // Procedures are selected through the eworkflow category; any other cached
                    // item goes through the data category.
                    if (procedure != null)
                    {
                        // Setting the navigation URI first stores the tab tag and looks the
                        // procedure up again before the navigator is asked to select it.
                        SelectedEworkflowNavigationUri = navigationUri;

                        SelectEworkflow(procedure, eworkflowNavigationTag);

                        // Verify whether the click triggered navigation
                        ok = (SelectedEworkflow != null) && UriHelper.IsUriMatch(SelectedEworkflow.Url, procedure.Url);

                    }
                    else
                    {
                        // Match uses the item's original URI, since the selected item may be a
                        // different object for the same URL.
                        SelectDataItem(dataItem);
                        
                        // Verify whether the click triggered navigation
                        ok = (SelectedDataItem != null) && UriHelper.IsUriMatch(ConsoleHelper.GetOriginalUri(SelectedDataItem), dataItem.Url);
                    }
                }
            }

            // If posting the URL failed, remove it from the navigation history so we don't keep asking for it
            if(!ok)
            {
                // A failed URI is removed so that back and forward do not keep offering it; a URI
                // missing from the list leaves it unchanged.
                m_NavigationHistory.Remove(navigationUri);
            }

            // Re-enables history recording for later user-driven selections.
            m_SuspendNavigationHistory = false;

            return ok;
        }

        /// <summary>
        /// Mirror of NavigateForward: finds the nearest back entry that is still valid, dropping
        /// stale data and eworkflow entries, then navigates there.
        /// </summary>
        internal void NavigateBack()
        {
            /*As back navigation and forward navigation are enabled
             * this has been added to skip stale eworkflow instances 
             */
            if (!BackNavigationHistory.Any()) // No back navigation - don't do anything further
            {
                return;
            }

            /* This will always return the first of back navigation history
	         * This wont show any issues since the first is the immediate back instance
	         */
            Uri nextavailablebackurl = BackNavigationHistory.FirstOrDefault();

            // Only chrom scheme entries are checked for staleness; others are navigated to
            // directly.
            if (nextavailablebackurl != null && nextavailablebackurl.Scheme == "chrom")
            {

                // Determine whether the back navigation entry corresponds to an existing data or eworkflow item which still is available.

                bool itemIsAvailable = false;
                // Each pass either accepts a candidate or removes one from the history, so the
                // loop ends once no chrom entries remain behind the current position.
                while (!itemIsAvailable && BackNavigationHistory.Any(item => item.Scheme == "chrom"))
                {
                    // Get the next back history item.
                    nextavailablebackurl =
                        BackNavigationHistory.FirstOrDefault(item => item.Scheme == "chrom");

                    // Determine the type of the data item.
                    ItemType itemType = (nextavailablebackurl == null) ? null : ItemCache.GetItemTypeFromUri(nextavailablebackurl);

                    // Check whether the item is still available.
                    if (itemType != null)
                    {
                        IConsoleObject consoleObject;

                        // Procedures are checked by the eworkflow navigator, other items by the
                        // data navigator.
                        switch (itemType.ItemTypeId)
                        {
                            case ItemTypeId.Procedure:
                                consoleObject = GetConsoleObject(ConsoleObjectId.EworkflowNavigator);
                                break;
                            default:
                                consoleObject = GetConsoleObject(ConsoleObjectId.MainData);
                                break;
                        }

                        // Same staleness query as in NavigateForward.
                        object queryResult = consoleObject.QueryStatus(ConsoleObjectStatus.NavigationReactsOnCurrentState, nextavailablebackurl);

                        // A null answer counts as available.
                        itemIsAvailable = (queryResult == null) || (bool)queryResult;

                        // Skip the stale url from back navigation
                        if (!itemIsAvailable && nextavailablebackurl != null)
                        {
                            // Removing the stale entry lets the next pass pick the next older
                            // candidate.
                            m_NavigationHistory.Remove(nextavailablebackurl);
                        }
                    }
                    else
                    {
                        // An entry of unknown type is accepted as it is.
                        itemIsAvailable = true;
                    }
                }
            }
            if (nextavailablebackurl != null)
            {
                // Navigation runs with history writes suspended, so only the current position
                // changes.
                NavigateToUrl(nextavailablebackurl);

            }
        }

        /// <summary>
        /// The current position in the history depends on the selected category: the instrument's
        /// URI, the data item's original URI, or the procedure URI with its tab tag. The dashboard
        /// has none, so history reads treat it as having no current entry.
        /// </summary>
        private Uri GetCurrentNavigationUri()
        {
            Uri currentNavigationUri = null;
            switch (SelectedCategory)
            {
                case ConsoleCategory.Instruments:
                    if (SelectedInstrumentListItem != null)
                    {
                        currentNavigationUri = NavigationUri(SelectedInstrumentListItem);
                    }
                    break;

                case ConsoleCategory.Data:
                    if (SelectedDataItem != null)
                    {
                        currentNavigationUri = NavigationUri(SelectedDataItem);
                    }
                    break;
                case ConsoleCategory.Eworkflow:
                    if (SelectedEworkflow != null)
                    {
                        currentNavigationUri = NavigationUri(SelectedEworkflow);
                    }
                    break;
                case ConsoleCategory.Dashboard:
                    currentNavigationUri = null;
                    break;
            }
            return currentNavigationUri;
        }        

        #endregion

        #region Private methods (Construction)

        /// <summary>
        /// Called lazily from GetConsoleObject for either instrument id, and always creates both
        /// objects. The navigator becomes the Instruments category's client and the view is docked
        /// into ViewPanel, so m_InstrumentCategoryItem must already exist.
        /// </summary>
        private void CreateInstrumentObjects()
        {
            // Create entries for second level navigation
            ShowLoading(Properties.Resources.LoadInstrumentNavigationText, Properties.Resources.LoadInstrumentViewText);

            // Registered before its control is used, so the Single lookup in GetConsoleObject
            // finds it once creation returns.
            IConsoleObject instrumentObject = new InstrumentNavigatorConsoleObject(this);
            m_ConsoleObjects.Add(instrumentObject);

            instrumentObject.Control.TabStop = true;


            //attach instrument control to group item
            m_InstrumentCategoryItem.Client = instrumentObject.Control;

            ViewPanel.SuspendLayout();

            IConsoleObject instrumentViewObject = new InstrumentViewConsoleObject(this);
            m_ConsoleObjects.Add(instrumentViewObject);

            instrumentViewObject.Control.SuspendLayout();
            instrumentViewObject.Control.Dock = DockStyle.Fill;
            instrumentViewObject.Control.TabStop = true;
            ViewPanel.Controls.Add(instrumentViewObject.Control);

            instrumentViewObject.Control.ResumeLayout(false);
            ViewPanel.ResumeLayout(false);
            // One explicit layout pass after both suspended layouts are resumed without performing
            // layout.
            ViewPanel.PerformLayout();

            // Hides the loading labels that ShowLoading displayed at the start.
            HideLoading();
        }

        /// <summary>
        /// Unlike the other creators, this reuses the precreated objects: it attaches the navigator
        /// to the data category, adds the view to ViewPanel, and resumes the layouts left suspended
        /// in PrecreateDataObjects. Single throws if either object is not registered.
        /// </summary>
        private void CreateDataObjects()
        {
            // Create entries for second level navigation
            ShowLoading(Properties.Resources.LoadDataNavigationText, Properties.Resources.LoadDataViewText);

            //attach data control to group item
            IConsoleObject dataObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.MainData);
            // Gives the data category item its client control, which places the navigator in the
            // group bar.
            m_DataCategoryItem.Client = dataObject.Control;
            dataObject.Control.ResumeLayout(false);
            dataObject.Control.PerformLayout();

            ViewPanel.SuspendLayout();

            // The view control's Parent becomes non-null here, which stops GetConsoleObject from
            // calling this method again for the view.
            IConsoleObject dataViewObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.MainDataView);
            ViewPanel.Controls.Add(dataViewObject.Control);
            dataViewObject.Control.ResumeLayout(false);
            ViewPanel.ResumeLayout(false);
            ViewPanel.PerformLayout();

            // Hides the loading labels shown at the start of the method.
            HideLoading();
        }

        /// <summary>
        /// Created lazily for either eworkflow id; both objects are built together, and the
        /// navigator becomes the eworkflow category's client.
        /// </summary>
        private void CreateEworkflowObjects()
        {
            // Create entries for second level navigation
            ShowLoading(Properties.Resources.LoadEworkflowNavigationText, Properties.Resources.LoadEworkflowViewText);

            // Registered before its control is attached, so later id lookups find it.
            IConsoleObject eworkflowObject = new ProcedureNavigatorConsoleObject(this);
            m_ConsoleObjects.Add(eworkflowObject);
            eworkflowObject.Control.TabStop = true;


            //attach eworkflow control to group item
            m_EworkflowCategoryItem.Client = eworkflowObject.Control;

            ViewPanel.SuspendLayout();

            IConsoleObject eworkflowViewObject = new ProcedureViewConsoleObject(this);
            m_ConsoleObjects.Add(eworkflowViewObject);
            eworkflowViewObject.Control.SuspendLayout();
            eworkflowViewObject.Control.Dock = DockStyle.Fill;
            eworkflowViewObject.Control.TabStop = true;
            ViewPanel.Controls.Add(eworkflowViewObject.Control);

            // Layout is resumed without performing it, then laid out once below.
            eworkflowViewObject.Control.ResumeLayout(false);
            ViewPanel.ResumeLayout(false);
            ViewPanel.PerformLayout();

            HideLoading();
        }

        /// <summary>
        /// Created lazily for either dashboard id; both objects are built together and the
        /// navigator is attached to m_DashboardCategoryItem.
        /// </summary>
        private void CreateDashboardObjects()
        {
            // Create entries for second level navigation
            ShowLoading(Properties.Resources.LoadDashboardNavigationText, Properties.Resources.LoadDashboardViewText);

            IConsoleObject dashboardObject = new DashboardNavigatorConsoleObject(this);
            m_ConsoleObjects.Add(dashboardObject);
            dashboardObject.Control.TabStop = true;

            // Gives the dashboard category item its client control, which places the navigator in
            // the group bar.
            m_DashboardCategoryItem.Client = dashboardObject.Control;

            ViewPanel.SuspendLayout();

            IConsoleObject dashboardViewObject = new DashboardConsoleObject(this);

            m_ConsoleObjects.Add(dashboardViewObject);

            dashboardViewObject.Control.SuspendLayout();
            dashboardViewObject.Control.Dock = DockStyle.Fill;
            dashboardViewObject.Control.TabStop = true;

            // Docked into ViewPanel like the other view objects, so ShowConsoleViewObject can
            // switch to it.
            ViewPanel.Controls.Add(dashboardViewObject.Control);
            dashboardViewObject.Control.ResumeLayout(false);
            ViewPanel.ResumeLayout(false);
            ViewPanel.PerformLayout();

            HideLoading();
        }

        /// <summary>
        /// Splitter height assumed between the group bar's header and its item buttons when
        /// ShowLoading sizes the navigator label.
        /// </summary>
        private static readonly int m_GroupBarSplitterHeight = 6; // Never changed

        /// <summary>
        /// Shows the view and navigation loading labels, which are hidden by HideLoading once the new 
        /// console object has been created
        /// </summary>
        /// <param name="loadingNavigationText">Indicates the view loading</param>
        /// <param name="loadViewText">Indicates the navigation pane loading</param>
        private void ShowLoading(string loadingNavigationText, string loadViewText)
        {
            // Sizes the navigator label to the free client area of the expanded group bar. For
            // example, header 30, splitter 6, three items of 32 and a navigation pane of 20 give
            // 152; with a client height of 600 the label is 600 - 152 - 2 = 446 high and its text
            // is padded down by 223.
            int labelTop;

            if (!GroupBarControl.Collapsed)
            {
                int headerHeight = GroupBarControl.HeaderHeight
                                    + m_GroupBarSplitterHeight // Default splitter height
                                    + GroupBarControl.GroupBarItemHeight * GroupBarControl.GroupBarItems.Count
                                    + GroupBarControl.NavigationPaneHeight;
                    
                m_LabelLoadingNavigator.SetBounds(
                    GroupBarControl.Left + 1,
                    GroupBarControl.Top + GroupBarControl.HeaderHeight + 1,
                    GroupBarControl.ClientSize.Width - 2,
                    GroupBarControl.ClientSize.Height - headerHeight - 2); // Without two pixels border
                    
                // Top padding of half the label height pushes the text to about the vertical
                // middle of the free area.
                m_LabelLoadingNavigator.Padding = new Padding(0, m_LabelLoadingNavigator.ClientSize.Height / 2, 0, 0);
                m_LabelLoadingNavigator.Text = loadingNavigationText;
                m_LabelLoadingNavigator.BringToFront();

                m_LabelLoadingNavigator.Visible = true;
            }

            // The view label's text is aligned with the navigator's text when that label is
            // visible; with the group bar collapsed it is placed at half the view panel's height.
            labelTop = m_LabelLoadingNavigator.Visible
                ? m_LabelLoadingNavigator.Padding.Top + m_LabelLoadingNavigator.Top - 1 // With one pixels inner spacing
                : ViewPanel.ClientSize.Height / 2;

            m_LabelLoadingView.Padding = new Padding(0, labelTop, 0, 0);
            m_LabelLoadingView.Text = loadViewText;
            m_LabelLoadingView.BringToFront();

            // The label stays visible until HideLoading runs at the end of the creating method.
            m_LabelLoadingView.Visible = true;

            // Important to avoid a flickering of the main panel because the console object will
            // be created after this and thus delayed background operations must return
            Update();
        }

        /// <summary>
        /// Called at the end of every Create*Objects method to remove the overlays that ShowLoading
        /// displayed.
        /// </summary>
        private void HideLoading()
        {
            m_LabelLoadingNavigator.Visible = false;
            m_LabelLoadingView.Visible = false;
        }

        #endregion Private methods (Construction)

        #region Private methods (event handling)

        /// <summary>
        /// Reacts only while both this control and the status view are alive and a vault URI is
        /// given. An inaccessible vault shows the status view only if it is the selected data item
        /// and the Data category is active; otherwise the status view is hidden. An accessible
        /// selected vault gets a background space-limit check, and the navigator is refreshed for
        /// the URI in every case.
        /// </summary>
        private void OnDataVaultStatusChanged(object sender, DataEventArgs<Uri> e)
        {
            if (!IsDisposed && !m_VaultStatusView.IsDisposed && e.Data != null)
            {
                // The vault the status view is currently bound to, set from the selected data
                // item's data source.
                IDataSource vaultSourceOfData = m_VaultStatusView.DataVault;

                if (vaultSourceOfData != null)
                {
                    // Even early events of a vault being restricted are considered for the studio
                    if (!DataVaultStatusManagerHelper.IsAccessible(vaultSourceOfData))
                    {
                        // The data navigator object may have already been disposed
                        if (UriHelper.IsUriMatch(vaultSourceOfData.Url, e.Data) && vaultSourceOfData == SelectedDataItem)
                        {
                            if (SelectedCategory == ConsoleCategory.Data)
                            {
                                ShowVaultStatusView(vaultSourceOfData);
                            }
                        }
                        else
                        {
                            HideVaultStatusView();
                        }
                    }
                    // Check here too in order to come here only for the vault's data, not all children also
                    else if (UriHelper.IsUriMatch(vaultSourceOfData.Url, e.Data) && vaultSourceOfData == SelectedDataItem)
                    {
                        // Runs only when the event concerns the selected vault itself, not its
                        // children.
                        CheckUsedSpaceLimit(vaultSourceOfData);
                    }
                }
                // Refreshes the navigator for this vault URI even when the status view's vault is
                // null.
                RefreshDataVault(e.Data);
            }
        }

        /// <summary>
        /// Repaints the data navigator when a background status check starts, but only once the
        /// console has loaded and the navigator control still has a live window handle.
        /// </summary>
        private void OnDataVaultStatusCheckStarted(object sender, DataEventArgs<Uri> e)
        {
            if(ConsoleLoaded && !IsDisposed && !m_VaultStatusView.IsDisposed && e.Data != null)
            {
                // GetConsoleObject attaches the data objects if they were only precreated, so this
                // call can build the data UI.
                IConsoleObject containedObject = GetConsoleObject(ConsoleObjectId.MainData);

                // Treeview may already be disposed while menu isn't, unfortunately both Control may return false
                if (containedObject != null && containedObject.Control != null && !containedObject.Control.IsDisposed &&
                    containedObject.Control.IsHandleCreated)
                {
                    containedObject.Control.Refresh(); // This is needed for background threaded data vault restriction check with context menu
                }
            }
        }

        /// <summary>
        /// Runs the space-limit check on a thread-pool thread through the delegate's BeginInvoke,
        /// so the UI thread does not wait for it.
        /// </summary>
        private void CheckUsedSpaceLimit(IDataSource dataVault)
        {
            Action task = () => DatabasesMonitor.CheckUsedSpaceLimit(dataVault.Url);

            AsyncCallback callback = (IAsyncResult ar) =>
            {
                try
                {
                    // EndInvoke rethrows any exception from the check, which is then only logged
                    // together with the vault and host names; nothing is shown in the UI.
                    task.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    string errMsg = string.Format(Properties.Resources.DatabaseSizeLimitCheckFailed, dataVault.Name, dataVault.Host.Name, ex.Message);
                    s_Log.Error(errMsg, ex);
                }
            };
            // The callback runs on the worker thread, and no state is passed.
            task.BeginInvoke(callback, null);
        }

        /// <summary>
        /// Before the user switches categories, forward entries past the current selection are
        /// removed, so the next selection is appended right after it. A popped-out pane of a
        /// collapsed group bar is closed.
        /// </summary>
        private void OnGroupBarItemSelectionChanging(object sender, GroupBarItemSelectionChangingEventArgs args)
        {
            RemoveForwardNavigationHistory(GetCurrentNavigationUri());
            AutoHideNavigationPane();
        }

        /// <summary>
        /// Maps the newly selected group bar item to its category and runs the full category
        /// setter, which shows the views and records history. The setter's SelectGroupBarItem does
        /// nothing here because the item is already selected.
        /// </summary>
        private void OnGroupBarItemSelected(object sender, EventArgs e)
        {
            GroupBarItem item = GroupBarControl.GroupBarItems[GroupBarControl.SelectedItem];

            if (item == m_DataCategoryItem)
            {
                SelectedCategory = ConsoleCategory.Data;
            }
            else if (item == m_InstrumentCategoryItem)
            {
                SelectedCategory = ConsoleCategory.Instruments;
            }
            else if (item == m_EworkflowCategoryItem)
            {
                SelectedCategory = ConsoleCategory.Eworkflow;
            }
            else if (item == m_DashboardCategoryItem)
            {
                SelectedCategory = ConsoleCategory.Dashboard;
            }
            else
            {
                // Thrown for any item that is not one of the category items, with the item's text
                // as the message.
                throw new InvalidOperationException(item.Text);
            }
        }        

        /// <summary>
        /// Only a collapsed group bar shows its content as a popup, so only then is the popup
        /// closed.
        /// </summary>
        private void AutoHideNavigationPane()
        {
            if (GroupBarControl.Collapsed)
            {
                GroupBarControl.HidePopup();
            }
        }

        /// <summary>
        /// The splitter shrinks to the collapsed width when the bar collapses and returns to
        /// NavigatorWidth when it expands; the width saved while expanded is not overwritten.
        /// </summary>
        private void OnGroupBarStateChanged(object sender, EventArgs e)
        {
            // Consider the case of minimizing the navigation bar
            if (GroupBarControl.Collapsed)
            {
                // Reduce panel width already at start of animation

                m_SplitContainer.SplitterDistance = GroupBarControl.CollapsedWidth;  // Minimum possible width
            }
            else
            {
                // Restore last expanded width at end of animation

                m_SplitContainer.SplitterDistance = NavigatorWidth;
            }
        }

        /// <summary>
        /// Dragging to the collapsed width or less collapses the bar. Dragging wider records the
        /// new width and expands a collapsed bar. For a collapsed width of 30, a drag to 25
        /// collapses the bar and OnGroupBarStateChanged sets the distance to 30, which the second
        /// branch ignores since 30 is not greater than 30.
        /// </summary>
        private void OnSplitContainerSplitterMoved(object sender, Syncfusion.Windows.Forms.Tools.Events.SplitterMoveEventArgs e)
        {
            if (!GroupBarControl.Collapsed && m_SplitContainer.SplitterDistance <= GroupBarControl.CollapsedWidth)
            {
                GroupBarControl.Collapsed = true;
            }
            else if (m_SplitContainer.SplitterDistance > GroupBarControl.CollapsedWidth)
            {
                NavigatorWidth = m_SplitContainer.SplitterDistance;

                if (GroupBarControl.Collapsed)
                {
                    GroupBarControl.Collapsed = false;
                }
            }
        }

        /// <summary>
        /// Passes the ImportSelected event on to the shell. This is only necessary because 
        /// the DataViews component was not restructered for a declarative approach yet.
        /// </summary>
        /// <param name="sender">always null</param>
        /// <param name="e">Information about the main import target node</param>
        private void ImportSelectedHandler(object sender, ImportSelectedEventArgs e)
        {
            // Re-raised with this control as sender, so subscribers never see the navigator
            // object.
            if (OnImportSelected != null)
            {
                OnImportSelected(this, e);
            }
        }

        #endregion Private methods (event handling)

        #region Public methods

        /// <summary>
        /// Asks each console object in registration order and stops at the first refusal; with no
        /// objects it returns true. Objects after a refusal are not asked.
        /// </summary>
        public bool CloseAllConsoleObjects(CloseReason reason)
        {
            bool ok = true;

            foreach (IConsoleObject consoleObject in m_ConsoleObjects)
            {
                ok = consoleObject.CanClose(reason);

                if (!ok)
                {
                    break;
                }
            }

            return ok;
        }

        /// <summary>
        /// Only items without a data source or from a controller vault are opened in a frame. True
        /// means a frame opened and was activated, which callers use to skip navigating to the
        /// item.
        /// </summary>
        private static bool ShowInStudio(IDataItem dataItem)
        {
            if (dataItem != null && (dataItem.DataSource == null || dataItem.DataSource.IsControllerVault))
            {
                FrameInfo frame = FrameManager.OpenFrame(dataItem);

                if (frame != null)
                {
                    frame.ActivateFrame();
                    return true;
                }
            }
            return false;
        }
        #region Create Data Items

        /// <summary>
        /// The selected item is passed as the target folder, null when it is not a folder; the
        /// selected instrument is passed only while the Instruments category is active.
        /// </summary>
        internal void CreateSequence()
        {
            ISequence sequence;
            if (WizardInvokeHelper.TryInvokeSequenceWizard(SelectedDataItem as IFolder, 
                (SelectedCategory == ConsoleCategory.Instruments && SelectedInstrumentListItem != null) ? SelectedInstrumentListItem.Instrument : null, 
                out sequence))
            {
                // Navigates to the new sequence only when it was not opened in a frame.
                if (!ShowInStudio(sequence))
                {
                    // Not done if sequence was launched in the studio
                    NavigateToItem(sequence.Url);
                }
            }
        }

        /// <summary>
        /// Same flow as CreateSequence, but the sequence comes from a worklist import and no
        /// instrument is passed.
        /// </summary>
        internal void CreateSequenceFromWorklist()
        {
            ISequence sequence;
            if (WizardInvokeHelper.TryInvokeWorklistImport(this.FindForm(), SelectedDataItem as IFolder, out sequence))
            {
                if (!ShowInStudio(sequence))
                {
                    // Not done if sequence was launched in the studio
                    NavigateToItem(sequence.Url);
                }
            }
        }

        /// <summary>
        /// The parent comes from ConsoleHelper based on the current selection and the method type.
        /// After the wizard, the console navigates to the nearest navigable parent of the new
        /// method rather than to the method itself.
        /// </summary>
        internal void CreateProcessingMethod()
        {
            IParentItem parentDataItem = ConsoleHelper.GetSelectedParentItem(this, typeof(IProcessingMethod));

            if (parentDataItem != null)
            {
                IProcessingMethod processingMethod;
                if (WizardInvokeHelper.TryInvokeProcessingMethodWizard(
                    this.FindForm(),
                    ((SelectedCategory == ConsoleCategory.Instruments) && (SelectedInstrumentListItem != null)) ? SelectedInstrumentListItem.Instrument : null,
                    parentDataItem,
                    out processingMethod))
                {
                    if (!ShowInStudio(processingMethod))
                    {
                        // The parent may be null, in which case no navigation happens.
                        IParentItem item = ConsoleHelper.FindNavigableParentItem(processingMethod);
                        if (item != null)
                            NavigateToItem(item.Url);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the wizard with the parent's URL; its result is not used, so neither studio opening
        /// nor navigation follows.
        /// </summary>
        internal void CreateInstrumentMethod()
        {
            IParentItem parentDataItem = ConsoleHelper.GetSelectedParentItem(this, typeof(IInstrumentMethod));

            if (parentDataItem != null)
            {
                IInstrumentMethod instrumentMethod;
                WizardInvokeHelper.TryInvokeInstrumentMethodWizard(
                    this.FindForm(),
                    ((SelectedCategory == ConsoleCategory.Instruments) && (SelectedInstrumentListItem != null)) ? SelectedInstrumentListItem.Instrument : null,
                    (parentDataItem != null) ? parentDataItem.Url : null,
                    out instrumentMethod);
            }
        }

        /// <summary>
        /// Uses the current selection for the parent and the form for the owner.
        /// </summary>
        internal void CreateReportTemplate()
        {
            CreateReportTemplate(null, null);
        }

        /// <summary>
        /// Either argument may be null: the parent then comes from the selection and the owner from
        /// the hosting form.
        /// </summary>
        internal void CreateReportTemplate(IParentItem parentDataItem, IWin32Window owner)
        {
            parentDataItem = parentDataItem ?? ConsoleHelper.GetSelectedParentItem(this, typeof(IReportDefinition));

            if (parentDataItem != null)
            {
                IReportDefinition reportDefinition;
                if (WizardInvokeHelper.TryInvokeReportDefinitionWizard(
                     owner ?? this.FindForm(),
                    ((SelectedCategory == ConsoleCategory.Instruments) && (SelectedInstrumentListItem != null)) ? SelectedInstrumentListItem.Instrument : null,
                    parentDataItem,
                    out reportDefinition))
                {
                    // Under an injection query parent the wizard's result is left as it is, with
                    // no studio or navigation step.
                    if (parentDataItem is IInjectionQueryDataItem)
                    {
                        return;// No further operation
                    }
                    if (!ShowInStudio(reportDefinition))
                    {
                        // Navigates to the nearest navigable parent of the new template, if any.
                        IParentItem item = ConsoleHelper.FindNavigableParentItem(reportDefinition);
                        if (item != null)
                            NavigateToItem(item.Url);
                    }
                }
            }
        }


        /// <summary>
        /// Uses the selected item when it is a parent item, else its parent; with nothing selected
        /// no wizard is shown.
        /// </summary>
        internal void CreateElectronicReport()
        {
            IParentItem parentDataItem = (SelectedDataItem as IParentItem) ?? (SelectedDataItem == null ? null : SelectedDataItem.Parent);

            if (parentDataItem != null)
            {
                IElectronicReport rt;
                if (WizardInvokeHelper.TryInvokeElectronicReportWizard(
                    this.FindForm(),
                    ((SelectedCategory == ConsoleCategory.Instruments) && (SelectedInstrumentListItem != null)) ? SelectedInstrumentListItem.Instrument : null,
                    parentDataItem,
                    out rt))
                {
                    // The console navigates only when the report did not open in a frame.
                    if (!ShowInStudio(rt))
                    {
                        // Not done if report was launched in the studio
                        IParentItem parent = ConsoleHelper.FindNavigableParentItem(rt);

                        if (parent != null)
                            NavigateToItem(parent.Url);
                    }
                }
            }
        }

        /// <summary>
        /// Throws on null. Forward entries past the current selection are dropped, the URL is
        /// navigated to, and it is then appended to the history (moved if already present). For
        /// example, [A, B, C] with B current, navigating to D gives [A, B] and then [A, B, D].
        /// </summary>
        protected virtual bool NavigateToItem(Uri url)
        {
            if (url == null)
            {
                throw new ArgumentNullException("url");
            }

            RemoveForwardNavigationHistory(GetCurrentNavigationUri());

            // Execute navigation
            bool succeeded = NavigateToUrl(url);

            // NavigateToUrl doesn't consider that current item may be the same as just navigated to
            SaveNavigationHistory(url);

            return succeeded;
        }
        #endregion

        #endregion Public methods

        #region Protected methods (Properties)

        /// <summary>
        /// Switching category first makes sure the instrument pair exists and is shown before the
        /// navigator is asked to select the URL.
        /// </summary>
        private void SelectInstrument(Uri url)
        {
            SelectedCategory = ConsoleCategory.Instruments;

            GetConsoleObject(ConsoleObjectId.InstrumentNavigator).InvokeFeature(ConsoleFeatures.SelectItem, url);
        }

        /// <summary>
        /// The tab tag is passed along so that the navigator can reopen the same tab.
        /// </summary>
        private void SelectEworkflow(IProcedure procedure, string query)
        {
            SelectedCategory = ConsoleCategory.Eworkflow;

            GetConsoleObject(ConsoleObjectId.EworkflowNavigator).InvokeFeature(ConsoleFeatures.SelectItem, procedure, query);
        }

        /// <summary>
        /// If the data navigator is not yet attached, the URI is handed to the tree for
        /// preselection and the category switch then attaches it. Otherwise the navigator is asked
        /// to select the item unless it is already selected.
        /// </summary>
        private void SelectDataItem(IDataItem dataItem)
        {
            // Preset the data view with the selected data item.
            if (m_ConsoleObjects.SingleOrDefault(item => item.ObjectId == ConsoleObjectId.MainData).Control.Parent == null)
            {
                DataTreeView.SetLastSelectedItemUri(dataItem.Url);
                SelectedCategory = ConsoleCategory.Data;
            }
            else
            {
                SelectedCategory = ConsoleCategory.Data;

                if (dataItem != SelectedDataItem)
                {
                    GetConsoleObject(ConsoleObjectId.MainData).InvokeFeature(ConsoleFeatures.SelectItem, dataItem);
                }
            }
        }
                
        /// <summary>
        /// Saves the specified uri to the history for back / forward navigation
        /// </summary>
        /// <param name="navigationUri">The current uri to check</param>
        private void SaveNavigationHistory(Uri navigationUri)
        {
            // Only navigate if allowed and we have a history
            if (!m_SuspendNavigationHistory && m_NavigationHistory != null)
            {
                // Re-add the URL instead of simply leaving the previous one in place. The undesired side effect of leaving the previous URL in
                // place is that going back and forward may require more intermediate steps.

                if (m_NavigationHistory.Contains(navigationUri))
                {
                    // Moving an existing entry to the end keeps each URI once: saving B into [A,
                    // B, C] gives [A, C, B].
                    m_NavigationHistory.Remove(navigationUri);
                }

                // Suspension during NavigateToUrl and a null list both skip recording entirely.
                m_NavigationHistory.Add(navigationUri);
            }
        }

        /// <summary>
        /// Clears all intermediate back history before specified uri so we can't accidentially navigate back to URLS before that uri
        /// </summary>
        /// <param name="navigationUri">The current uri to check</param>
        private void RemoveForwardNavigationHistory(Uri navigationUri)
        {
            // Only navigate if allowed and we have a history
            if (!m_SuspendNavigationHistory && m_NavigationHistory != null)
            {
                // Nothing happens for a null URI or one that is not in the history. With [A, B, C,
                // D] and B, the entries C and D are removed, so the following save appends after
                // B.
                if (navigationUri != null)
                {
                    try
                    {
                        if (m_NavigationHistory.IndexOf(navigationUri) > -1)
                        {
                            // Removing new entries from the history
                            List<Uri> forwardHistory = m_NavigationHistory.Skip(m_NavigationHistory.IndexOf(navigationUri) + 1).ToList<Uri>();

                            // Remove all items that we are navigating away from--don't allow to get back to those
                            if (forwardHistory.Count > 0)
                            {
                                // Removes by value, so every listed URI disappears wherever it
                                // sits in the list.
                                m_NavigationHistory.RemoveAll(url => forwardHistory.Contains(url));
                            }
                        }
                    }
                    catch
                    { }//To avoid "Collection was modified; enumeration operation may not execute" error
                }
            }
        }

        /// <summary>
        /// Selects the instrument category
        /// </summary>
        private void SelectInstrumentCategory()
        {
            // Selects the item without raising the group bar selection events, then records the
            // current instrument so that switching categories is itself a history step.
            if (m_InstrumentCategoryItem != null)
            {
                SelectGroupBarItem(m_InstrumentCategoryItem);

                // Loging to GUI after start step needs the instrument selection to live
                if (SelectedInstrumentListItem != null)
                {
                    // Only recorded when an instrument is selected.
                    SaveNavigationHistory(NavigationUri(SelectedInstrumentListItem));
                }
            }
        }

        /// <summary>
        /// Selects the data category
        /// </summary>
        private void SelectDataCategory()
        {
            // Same pattern for data: the current data item is recorded when the category is
            // selected.
            if (m_DataCategoryItem != null)
            {
                SelectGroupBarItem(m_DataCategoryItem);

                // Loging to GUI after start step needs the data selection to live
                if (SelectedDataItem != null)
                {
                    // Only recorded when a data item is selected.
                    SaveNavigationHistory(NavigationUri(SelectedDataItem));
                }
            }
        }

        /// <summary>
        /// Selects the eworkflow category
        /// </summary>
        private void SelectEworkflowCategory()
        {
            // Same pattern for eworkflows, recording the procedure URI with its current tab tag.
            if (m_EworkflowCategoryItem != null)
            {
                SelectGroupBarItem(m_EworkflowCategoryItem);

                // Loging to GUI after start step needs the Eworkflow selection to live
                if (SelectedEworkflow != null)
                {
                    // Only recorded when a procedure is selected.
                    SaveNavigationHistory(NavigationUri(SelectedEworkflow));
                }
            }
        }
       
        /// <summary>
        /// Selects the Dashboard category
        /// </summary>
        private void SelectDashboardCategory()
        {

            // No history entry follows, because the dashboard has no navigation URI.
            SelectGroupBarItem(m_DashboardCategoryItem);

        }

        /// <summary>
        /// Selects the specified group item, i.e. expands it. Doesn't initiate navigation
        /// </summary>
        /// <param name="item">The console's group bar item to expand</param>
        private void SelectGroupBarItem(GroupBarItem item)
        {
            // The selection events are unsubscribed around the change, so
            // OnGroupBarItemSelectionChanging and OnGroupBarItemSelected do not trim history or
            // re-enter the category setter.
            int selectedItem = GroupBarControl.GroupBarItems.IndexOf(item);

            if (GroupBarControl.SelectedItem != selectedItem)
            {
                UnsubscribeGroupBarSelectionEvents();

                GroupBarControl.SelectedItem = selectedItem;

                SubscribeGroupBarSelectionEvents();
            }
            // Runs whether or not the selection changed.
            AutoHideNavigationPane();
        }

        /// <summary>
        /// Must stay paired with UnsubscribeGroupBarSelectionEvents; otherwise handlers could be
        /// attached twice and run twice per selection.
        /// </summary>
        private void SubscribeGroupBarSelectionEvents()
        {
            GroupBarControl.GroupBarItemSelected += OnGroupBarItemSelected;
            GroupBarControl.GroupBarItemSelectionChanging += OnGroupBarItemSelectionChanging;
        }

        /// <summary>
        /// Also called from Dispose, so clearing the group bar items there does not run the
        /// category handlers.
        /// </summary>
        private void UnsubscribeGroupBarSelectionEvents()
        {
            GroupBarControl.GroupBarItemSelected -= OnGroupBarItemSelected;
            GroupBarControl.GroupBarItemSelectionChanging -= OnGroupBarItemSelectionChanging;
        }

        #endregion Protected methods (Properties)

        #region IConsoleEnvironment implementation (Properties)

        /// <summary>
        /// Not stored anywhere: the category is derived from the group bar's selected item by
        /// reference. An item that matches no category field throws.
        /// </summary>
        protected virtual ConsoleCategory SelectedCategory
        {
            get
            {
                GroupBarItem item = GroupBarControl.GroupBarItems[GroupBarControl.SelectedItem];

                if (item == m_DataCategoryItem)
                {
                    return ConsoleCategory.Data;
                }
                else if (item == m_InstrumentCategoryItem)
                {
                    return ConsoleCategory.Instruments;
                }
                else if (item == m_EworkflowCategoryItem)
                {
                    return ConsoleCategory.Eworkflow;
                }
                else if (item == m_DashboardCategoryItem)
                {
                    return ConsoleCategory.Dashboard;
                }
                else
                {
                    throw new InvalidOperationException(item.Text);
                }
            }
            // Works in two steps: select the group bar item, then read the category back and show
            // that category's objects. If the requested item is null (for example Instruments
            // without instrument operation), the group bar stays put and the category that is
            // still selected is shown again.
            set
            {
                switch (value)
                {
                    case ConsoleCategory.Data:
                        SelectDataCategory();
                        break;

                    case ConsoleCategory.Instruments:
                        SelectInstrumentCategory();
                        break;

                    case ConsoleCategory.Eworkflow:
                        SelectEworkflowCategory();
                        break;

                    case ConsoleCategory.Dashboard:
                        SelectDashboardCategory();
                        break;

                    default:
                        // Only the four known categories are accepted.
                        throw new InvalidOperationException(value.ToString());
                }

                // Reading the getter rather than using value means the objects shown always match
                // what the group bar actually has selected.
                switch (SelectedCategory)
                {
                    case ConsoleCategory.Data:
                        ShowDataViewObjects();
                        // Going through GetConsoleObject creates or attaches the category's
                        // navigator on first use, and the assignment focuses it.
                        SelectedObject = GetConsoleObject(ConsoleObjectId.MainData);
                        break;

                    case ConsoleCategory.Instruments:
                        ShowInstrumentViewObjects();
                        SelectedObject = GetConsoleObject(ConsoleObjectId.InstrumentNavigator);
                        break;

                    case ConsoleCategory.Eworkflow:
                        ShowEworkflowViewObjects();
                        SelectedObject = GetConsoleObject(ConsoleObjectId.EworkflowNavigator);
                        break;

                    case ConsoleCategory.Dashboard:
                        ShowDashboardViewObjects();
                        SelectedObject = GetConsoleObject(ConsoleObjectId.DashboardNavigator);
                        break;

                    default:
                        // Reached only if the getter returns a category outside the four cases.
                        throw new InvalidOperationException(value.ToString());
                }

                // Raised on every assignment, even when the category did not change.
                m_PropertyChangeManager.RaiseEvent(new PropertyChangedEventArgs(PropertySelectedCategory), this);
            }
        }

        /// <summary>
        /// The setter treats an equal item as unchanged. A new non-null item gets a transaction
        /// context (for sequences), becomes the vault status view's vault, and enters the history
        /// after trimming forward entries past the previous item.
        /// </summary>
        protected virtual IDataItem SelectedDataItem
        {
            get
            {
                return m_SelectedDataItem;
            }
            set
            {
                // Stays false for an equal value, in which case no events are raised, though the
                // data view is still refreshed at the end.
                bool selectedHasChanged = false;
                if (!object.Equals(value, m_SelectedDataItem))
                {
                    IDataItem previousSelectedItem = m_SelectedDataItem;
                    IDataItem currentSelectedItem = value;
                    if (currentSelectedItem == null)
                    {
                        m_SelectedDataItem = null;
                        selectedHasChanged = true;
                    }
                    else
                    {
                        try
                        {
                          // For a sequence this opens or creates a frame transaction context and
                          // throws if none is available; the catch below swallows that, so the
                          // selection stays unchanged.
                          FrameTransactionContext frameTransactionContext = EnsureTransactionContext(currentSelectedItem);
                            if (ItemCache.TransactionContext is MultiTransactionContext)
                            {
                                ((MultiTransactionContext)ItemCache.TransactionContext).PreferredSubTransactionContext = frameTransactionContext;
                            }
							// The item becomes selected only after the transaction context
							// succeeded.
							m_SelectedDataItem = currentSelectedItem;
                            selectedHasChanged = true;

                            if (m_VaultStatusView != null)
                            {
                                // Binds the status view to the new item's vault, so later vault
                                // status events are checked against it.
                                m_VaultStatusView.DataVault = currentSelectedItem.DataSource;
                            }
                            
                            // Null for no previous item or one whose URI cannot be computed;
                            // trimming is then skipped.
                            Uri previousNavigationUri = GetPreviousDataItemNavigationUri(previousSelectedItem);

                            if (previousNavigationUri != null)
                            {
                                RemoveForwardNavigationHistory(previousNavigationUri);
                            }

                            // Navigates within a data view without calling navigate, so differenciate these situation
                            SaveNavigationHistory(NavigationUri(currentSelectedItem));

                        }
                        catch { }
                    }
                }

                // Change events fire only when there is no item, no data source, or a vault that
                // counts as accessed; otherwise the selection changes silently.
                if (selectedHasChanged)
                {
                    if (m_SelectedDataItem == null || m_SelectedDataItem.DataSource == null
                        || DataVaultStatusManagerHelper.IsAccessed(m_SelectedDataItem.DataSource))
                    {
                        m_SelectedDataItemChangedManager.RaiseEvent(this);

                        m_PropertyChangeManager.RaiseEvent(PropertySelectedDataItem, this);
                    }
                }

                // The data view is refreshed on every assignment while the Data category is
                // active, so the status view and the data view switch with the item's vault.
                if (SelectedCategory == ConsoleCategory.Data)
                {
                    ShowDataViewObjects();
                }
            }
        }

        /// <summary>
        /// Returns null for items that need no context; for those that do, a null context throws
        /// instead of being returned.
        /// </summary>
        private FrameTransactionContext EnsureTransactionContext(IDataItem currentSelectedItem)
        {
            if (IsTransactionContextNeeded(currentSelectedItem))
            {
                FrameTransactionContext frameTransactionContext = GetOrCreateFrameTransactionContext(currentSelectedItem);

                if (frameTransactionContext == null)
                {
                    throw new NoNullAllowedException("Frame transaction context must be available.");
                }
                return frameTransactionContext;
            }
            return null;
        }

        /// <summary>
        /// Only sequences need a frame transaction context.
        /// </summary>
        private static bool IsTransactionContextNeeded(IDataItem currentSelectedItem)
        {
            bool isTransactionContextNeeded = false;
            if (currentSelectedItem is ISequence)
                isTransactionContextNeeded = true;
            return isTransactionContextNeeded;
        }

        /// <summary>
        /// An already open context is reused; only when none exists is a new one created with this
        /// control as owner.
        /// </summary>
        private FrameTransactionContext GetOrCreateFrameTransactionContext(IDataItem currentSelectedItem)
        {
            return DataTransactionContext.OpenTxContext(currentSelectedItem, this) ?? DataTransactionContext.CreateTxContext(currentSelectedItem, this);
        }

        /// <summary>
        /// Any exception from computing the URI is mapped to null, so the selection setter can go
        /// on.
        /// </summary>
        private Uri GetPreviousDataItemNavigationUri(IDataItem lastSelectedItem)
        {
            Uri previousNavigationUri;
            if (lastSelectedItem != null)
            {
                try
                {
                    previousNavigationUri = NavigationUri(lastSelectedItem);
                }
                catch (Exception)
                {
                    previousNavigationUri = null;
                }
            }
            else
            {
                previousNavigationUri = null;
            }

            return previousNavigationUri;
        }

        /// <summary>
        /// Each of these helpers switches the visible view object and then closes the navigation
        /// pane's popup if the bar is collapsed.
        /// </summary>
        private void ShowInstrumentViewObjects()
        {
            ShowConsoleViewObject(ConsoleObjectId.InstrumentViewAndSetup);
            AutoHideNavigationPane();
        }

        private void ShowEworkflowViewObjects()
        {
            ShowConsoleViewObject(ConsoleObjectId.EworkflowView);
            AutoHideNavigationPane();
        }

        private void ShowDashboardViewObjects()
        {
            ShowConsoleViewObject(ConsoleObjectId.DashboardView);
            AutoHideNavigationPane();
        }

        /// <summary>
        /// Re-entry guard for ShowDataViewObjects: a nested call made while the method runs returns
        /// at once. The finally block clears it even if showing throws.
        /// </summary>
        private bool m_ShowingDataView = false;

        private void ShowDataViewObjects()
        {
            if (!m_ShowingDataView)
            {
                try
                {
                    m_ShowingDataView = true;

                    ConsoleObjectId consoleObjectId = ConsoleObjectId.MainDataView;
                    
                    // May attach the precreated data objects on first use.
                    IConsoleObject consoleObject = GetConsoleObject(consoleObjectId);

                    if (consoleObject != null)
                    {
                        // A selected item whose vault is not accessible shows the status view
                        // instead of the data view; no selection or a vault-less item shows the
                        // data view.
                        IDataSource dataVaultSourceOfSelectedItem = SelectedDataItem?.DataSource;

                        // Data vault restrictions always show as restricted
                        if (dataVaultSourceOfSelectedItem != null && !DataVaultStatusManagerHelper.IsAccessible(dataVaultSourceOfSelectedItem))
                        {
                            ShowVaultStatusView(dataVaultSourceOfSelectedItem);
                        }
                        else
                        {
                            ShowConsoleViewObject(consoleObject);
                        }
                        AutoHideNavigationPane();
                    }
                }
                finally
                {
                    m_ShowingDataView = false;
                }
            }            
        }

        /// <summary>
        /// Resolves the id through GetConsoleObject, which may create the object lazily before it
        /// is shown.
        /// </summary>
        private void ShowConsoleViewObject(ConsoleObjectId objectId)
        {
            IConsoleObject consoleViewObject = GetConsoleObject(objectId);
            ShowConsoleViewObject(consoleViewObject);
        }

        /// <summary>
        /// The status view is always hidden first; then the given view becomes visible and every
        /// other view object is hidden. Navigator objects are not affected because only view
        /// objects pass the filter.
        /// </summary>
        private void ShowConsoleViewObject(IConsoleObject consoleViewObject)
        {
            HideVaultStatusView();
            
            // Show consoleViewObject and hide all other controls
            foreach (IConsoleObject consoleObject in this.m_ConsoleObjects.Where(item => IsConsoleViewObject(item)))
            {
                bool visible = consoleObject == consoleViewObject;

                // Visible is assigned only when it changes, so views already in the right state
                // are not repainted.
                if (visible != consoleObject.Control.Visible) // Skip expensive painting when possible
                {
                    consoleObject.Control.Visible = visible;
                }
            }
        }

        /// <summary>
        /// Leaves the status view's vault binding as it is.
        /// </summary>
        private void HideVaultStatusView()
        {
            if (m_VaultStatusView.Visible)
            {
                m_VaultStatusView.Visible = false;
            }
        }

        /// <summary>
        /// Does nothing while the view is already visible, so its vault is only rebound when the
        /// view is first shown.
        /// </summary>
        internal void ShowVaultStatusView(IDataSource dataVault)
        {
            if (!m_VaultStatusView.Visible)
            {
                m_VaultStatusView.DataVault = dataVault;
                m_VaultStatusView.Visible = true;
                m_VaultStatusView.BringToFront();
            }
        }

        /// <summary>
        /// Outside the Data category the request is ignored; inside it the status view is shown and
        /// a check is started for the vault.
        /// </summary>
        private void CheckVaultStatus(IDataSource dataVault)
        {
            if (SelectedCategory == ConsoleCategory.Data)
            {
                ShowVaultStatusView(dataVault);
                m_VaultStatusView.CheckStatus(dataVault);
            }
        }

        /// <summary>
        /// Asks only the data navigator to refresh this vault, then re-evaluates the data view
        /// while Data is active so that the status view appears or disappears.
        /// </summary>
        private void RefreshDataVault(Uri dataVaultUri)
        {
            if (dataVaultUri != null)
            {
                // Only refresh the vault data for the particular vault
                ConsoleHelper.InvokeObjectFeature(this, ConsoleObjectId.MainData, ConsoleFeatures.RefreshData, dataVaultUri);

                // Any vault status change triggers the update of the Data view. This shows:
                //    + Warning label that the selected item is an item of a restricted database instance
                //    + Prevention of creation of a sequence due to database or processing method wizard due to processing method instance restriction state
                if (SelectedCategory == ConsoleCategory.Data)
                {
                    ShowDataViewObjects();
                }
            }
        }

        /// <summary>
        /// True for the four view ids; navigator objects are excluded, which keeps them out of the
        /// visibility switching.
        /// </summary>
        internal static bool IsConsoleViewObject(IConsoleObject consoleObject)
        {
            return consoleObject.ObjectId == ConsoleObjectId.MainDataView
                || consoleObject.ObjectId == ConsoleObjectId.EworkflowView
                || consoleObject.ObjectId == ConsoleObjectId.DashboardView
                || consoleObject.ObjectId == ConsoleObjectId.InstrumentViewAndSetup;
        }
        
#endregion IConsoleEnvironment implementation (Properties)

        #region IConsoleEnvironment implementation (Events)

        /// <summary>
        /// Raised by ImportSelectedHandler when the data navigator reports an import selection.
        /// </summary>
        public event EventHandler<Mivotor.Torrerix.DataViews.ImportSelectedEventArgs> OnImportSelected;

        /// <summary>
        /// Subscribers are kept in the manager that the SelectedDataItem setter raises.
        /// </summary>
        event EventHandler IConsoleEnvironment.SelectedDataItemChanged
        {
            add
            {
                m_SelectedDataItemChangedManager.Add(value);
            }
            remove
            {
                m_SelectedDataItemChangedManager.Remove(value);
            }
        }

        /// <summary>
        /// Compared by reference. A new instrument enters the history after forward entries past
        /// the previous one are trimmed. Null clears the selection and still raises the change
        /// events but adds no history entry. The maintenance-window message is updated with the
        /// instrument's host, or an empty host.
        /// </summary>
        protected virtual InstrumentListItem SelectedInstrumentListItem
        {
            get
            {
                return m_SelectedInstrumentListItem;
            }
            set
            {
                if (value != m_SelectedInstrumentListItem)
                {
                    // Computed before the field is replaced, because the new value overwrites the
                    // only reference to the old instrument.
                    Uri previousNavigationUri = (m_SelectedInstrumentListItem != null) ? NavigationUri(m_SelectedInstrumentListItem) : null;
                    m_SelectedInstrumentListItem = value;

                    // A NULL value may be assigned without selecting another instrument
                    if (m_SelectedInstrumentListItem != null)
                    {
                        if (previousNavigationUri != null)
                        {
                            RemoveForwardNavigationHistory(previousNavigationUri);
                        }

                        // Navigates within instrument navigation so memorize it
                        SaveNavigationHistory(NavigationUri(m_SelectedInstrumentListItem));
                    }

                    // Notify about changes
                    m_SelectedInstrumentListItemChangedManager.RaiseEvent(this);
                    // Raised on any real change, including a change to null.
                    m_PropertyChangeManager.RaiseEvent(PropertySelectedInstrumentListItem, this);

                    string instrumentAppHost = string.Empty;
                    if (m_SelectedInstrumentListItem != null && m_SelectedInstrumentListItem.Uri != null)
                    {
                        // The host stays empty when no instrument or no URI is selected.
                        instrumentAppHost = m_SelectedInstrumentListItem.Uri.Host;
                    }

                    // Can't use Chromeleon 7.2 switches because this is the common code base
                    InstanceController.AppController.SetMaintenanceWindowNotificationMessage(instrumentAppHost, true);
                }

                // The view is re-shown while Instruments is active, even when the value did not
                // change.
                if (SelectedCategory == ConsoleCategory.Instruments)
                {
                    ShowInstrumentViewObjects();
                }
            }
        }
       
        /// <summary>
        /// Subscribers are kept in the manager raised by the instrument setter.
        /// </summary>
        event EventHandler IConsoleEnvironment.SelectedInstrumentListItemChanged
        {
            add
            {
                m_SelectedInstrumentListItemChangedManager.Add(value);
            }
            remove
            {
                m_SelectedInstrumentListItemChangedManager.Remove(value);
            }
        }

        /// <summary>
        /// Derives the navigation URI from the procedure and the navigator's current tab. Forward
        /// history is trimmed only when that URI differs from the last one recorded, and the URI is
        /// then recorded. Null clears both fields and still raises the change events.
        /// </summary>
        protected virtual IProcedure SelectedEworkflow
        {
            get
            {
                return m_SelectedEworkflow;
            }
            set
            {
                if (value != m_SelectedEworkflow)
                {
                    m_SelectedEworkflowNavigationUri = null;
                    m_SelectedEworkflow = value;

                    // A NULL value may be assigned without selecting another eworkflow
                    if (m_SelectedEworkflow != null)
                    {
                        // The URI includes the tag of the currently selected tab, so the same
                        // procedure on different tabs gives different history entries.
                        m_SelectedEworkflowNavigationUri = NavigationUri(m_SelectedEworkflow);

                        if (m_PreviousEworkFlowNavigationUri != m_SelectedEworkflowNavigationUri)
                        {
                            RemoveForwardNavigationHistory(m_PreviousEworkFlowNavigationUri);
                            m_PreviousEworkFlowNavigationUri = m_SelectedEworkflowNavigationUri;
                        }

                        // Navigates within Eworkflow navigation so memorize it
                        SaveNavigationHistory(m_SelectedEworkflowNavigationUri);
                    }

                    // Notify about changes
                    m_SelectedEworkflowChangedManager.RaiseEvent(this);
                    // Raised on any real change, including null.
                    m_PropertyChangeManager.RaiseEvent(PropertySelectedEworkflow, this);
                }

                if (SelectedCategory == ConsoleCategory.Eworkflow)
                {
                    ShowEworkflowViewObjects();
                }
            }
        }

        /// <summary>
        /// The reverse of SelectedEworkflow: history is updated from the URI, then the tag is
        /// stripped and the procedure looked up in the cache. If it is not cached,
        /// SelectedEworkflow stays null while the URI is kept.
        /// </summary>
        protected virtual Uri SelectedEworkflowNavigationUri
        {
            get
            {
                return m_SelectedEworkflowNavigationUri;
            }
            set
            {
                if (value != m_SelectedEworkflowNavigationUri)
                {
                    // Cleared first, so a lookup failure below leaves no stale procedure behind.
                    m_SelectedEworkflow = null;
                    m_SelectedEworkflowNavigationUri = value;

                    // A NULL value may be assigned without selecting another eworkflow
                    if (m_SelectedEworkflowNavigationUri != null)
                    {
                        if (m_PreviousEworkFlowNavigationUri != m_SelectedEworkflowNavigationUri)
                        {
                            RemoveForwardNavigationHistory(m_PreviousEworkFlowNavigationUri);
                            m_PreviousEworkFlowNavigationUri = m_SelectedEworkflowNavigationUri;
                        }

                        // Navigates within Eworkflow navigation so memorize it
                        SaveNavigationHistory(m_SelectedEworkflowNavigationUri);

                        // Splits off the tab tag so that the plain procedure URL can be looked up.
                        Tuple<Uri, string> itemUriTuple = NavigationToItemUri(m_SelectedEworkflowNavigationUri);

                        IProcedure item;
                        if (itemUriTuple != null && itemUriTuple.Item1 != null && ItemCache.TryGetItem<IProcedure>(itemUriTuple.Item1, out item))
                        {
                            m_SelectedEworkflow = item;
                        }
                    }

                    // Notify about changes
                    m_SelectedEworkflowChangedManager.RaiseEvent(this);
                    // Raised for every real change of the URI, whether or not the procedure was
                    // found.
                    m_PropertyChangeManager.RaiseEvent(PropertySelectedEworkflow, this);
                }

                // The view is re-shown while the eworkflow category is active.
                if (SelectedCategory == ConsoleCategory.Eworkflow)
                {
                    ShowEworkflowViewObjects();
                }
            }
        }

        /// <summary>
        /// Shared by both eworkflow setters, so subscribers are notified whichever of them changed.
        /// </summary>
        event EventHandler IConsoleEnvironment.SelectedEworkflowChanged
        {
            add
            {
                m_SelectedEworkflowChangedManager.Add(value);
            }
            remove
            {
                m_SelectedEworkflowChangedManager.Remove(value);
            }
        }

        /// <summary>
        /// Compared with the current culture; notification fires only on a real change.
        /// </summary>
        protected virtual string StatusText
        {
            get
            {
                return m_StatusText;
            }
            set
            {
                if (!string.Equals(value, m_StatusText, StringComparison.CurrentCulture))
                {
                    m_StatusText = value;
                    m_PropertyChangeManager.RaiseEvent(new PropertyChangedEventArgs(PropertyStatusText), this);
                }
            }
        }

        /// <summary>
        /// Returns the registered object for the id. Instrument, eworkflow and dashboard pairs are
        /// created together on the first request for either id. The precreated data pair is
        /// attached on first request. Any other unregistered id throws.
        /// </summary>
        protected virtual IConsoleObject GetConsoleObject(ConsoleObjectId objectId)
        {
            IConsoleObject consoleObject = m_ConsoleObjects.SingleOrDefault(item => item.ObjectId == objectId);

            if (consoleObject == null)
            {
                // Lazy creation
                switch (objectId)
                {
                    case ConsoleObjectId.InstrumentNavigator:
                    case ConsoleObjectId.InstrumentViewAndSetup:
                        CreateInstrumentObjects();
                        break;

                    case ConsoleObjectId.EworkflowNavigator:
                    case ConsoleObjectId.EworkflowView:
                        CreateEworkflowObjects();
                        break;

                    case ConsoleObjectId.DashboardNavigator:
                    case ConsoleObjectId.DashboardView:
                        CreateDashboardObjects();
                        break;

                    default:
                        throw new InvalidOperationException(objectId.ToString());
                }

                // Single confirms that the creation just run registered an object with the
                // requested id.
                consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == objectId);
            }
            else if (objectId == ConsoleObjectId.MainData || objectId == ConsoleObjectId.MainDataView)
            {
                // Already created but perhaps not loaded because it isn't loaded on demand but preloaded
                if (consoleObject.Control.Parent == null)
                {
                    // A data navigator or view without a parent was precreated but never attached,
                    // so the attaching is done now.
                    CreateDataObjects();
                }
            }

            return consoleObject;
        }

        /// <summary>
        /// The category's view object counts as active only while it contains the focus; otherwise
        /// its navigator does. Single throws if the category's objects were never created.
        /// </summary>
        private IConsoleObject ActiveConsoleObject
        {
            get
            {
                IConsoleObject consoleObject = null;

                switch (SelectedCategory)
                {
                    case ConsoleCategory.Dashboard:
                        consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.DashboardView);
                        if (!consoleObject.Control.ContainsFocus)
                        {
                            consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.DashboardNavigator);
                        }
                        break;

                    case ConsoleCategory.Data:
                        consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.MainDataView);
                        if (!consoleObject.Control.ContainsFocus)
                        {
                            consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.MainData);
                        }
                        break;

                    case ConsoleCategory.Eworkflow:
                        consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.EworkflowView);
                        if (!consoleObject.Control.ContainsFocus)
                        {
                            consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.EworkflowNavigator);
                        }
                        break;

                    case ConsoleCategory.Instruments:
                        consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.InstrumentViewAndSetup);
                        if (!consoleObject.Control.ContainsFocus)
                        {
                            consoleObject = m_ConsoleObjects.Single(item => item.ObjectId == ConsoleObjectId.InstrumentNavigator);
                        }
                        break;

                    default:
                        throw new InvalidOperationException(SelectedCategory.ToString());
                }
                return consoleObject;
            }
        }

        /// <summary>
        /// Reading returns the focus-based active object rather than the last value set, so a get
        /// after a set can return a different object.
        /// </summary>
        protected virtual IConsoleObject SelectedObject
        {
            get
            {
                return ActiveConsoleObject;
            }
            set
            {
                // Ignored for null objects or controls and when the control is already this
                // control's active control.
                if (value != null && value.Control != null && value.Control != this.ActiveControl)
                {
                    // Reset data view because the selected DataSource may have assigned a tool strip that shouldn't be showed here
                    if (IsConsoleViewObject(value))
                    {
                        ShowConsoleViewObject(value);
                    }

                    // Pass focus to selected object, which will then forward focus immediately when possible
                    if (this.GroupBarControl.Controls.Contains(value.Control) || this.ViewPanel.Contains(value.Control))
                    {
                        // Focus is given only to controls hosted in the group bar or the view
                        // panel.
                        value.Control.Focus();
                    }

                    m_PropertyChangeManager.RaiseEvent(new PropertyChangedEventArgs(PropertySelectedObject), this);
                    // Also closes the popup of a collapsed navigation pane after the focus change.
                    AutoHideNavigationPane();
                }
            }
        }
        #endregion
        #region Private Methods (General)

        /// <summary>
        /// Used as the failure callback for wizard features, so their errors are logged and
        /// reported without propagating further.
        /// </summary>
        private void GeneralExceptionHandler(Exception ex)
        {
            s_Log.Error(string.Empty, ex);
            ChromeleonExceptionHandler.ReportError(ex);
        }

        #endregion Private methods (General)

        #region Private methods (Navigation URI's)

        /// <summary>
        /// The instrument's own URI is its history entry.
        /// </summary>
        private Uri NavigationUri(InstrumentListItem instrumentListItem)
        {
            return instrumentListItem.Uri;
        }

        /// <summary>
        /// The data item's original URI is its history entry, the same URI that NavigateToUrl
        /// compares against.
        /// </summary>
        private Uri NavigationUri(IDataItem dataItem)
        {
            return ConsoleHelper.GetOriginalUri(dataItem);
        }

        /// <summary>
        /// Uses the tag of the currently selected tab, so the URI reflects the navigator's state at
        /// the time of the call.
        /// </summary>
        private Uri NavigationUri(IProcedure procedure)
        {
            return EworkflowNavigationUri(procedure, EWorkflowNavigationTag(ConsoleObjectStatus.SelectedTab));
        }

        /// <summary>
        /// Does not create the eworkflow navigator: without one the tag is empty, and a non-string
        /// answer becomes null. Both give a URI without a query.
        /// </summary>
        private string EWorkflowNavigationTag(ConsoleObjectStatus tagStatus)
        {
            IConsoleObject eworkflowObject = m_ConsoleObjects.FirstOrDefault(item=>item.ObjectId==ConsoleObjectId.EworkflowNavigator);
            if (eworkflowObject!= null)
            {
                return eworkflowObject.QueryStatus(tagStatus) as string;
            }
            return string.Empty;
        }

        private static Uri EworkflowNavigationUri(IProcedure procedure, string tag)
        {
            if (procedure != null)
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    UriBuilder uriBuilder = new UriBuilder(procedure.Url);
                    uriBuilder.Query = @"Tag=" + Uri.EscapeDataString(tag);
                    return uriBuilder.Uri;
                }
                else
                {
                    return procedure.Url;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Removes background navigation settings from item uri's
        /// </summary>
        /// <param name="navigationUri">The navigation uri to transform</param>
        /// <returns>The transformed navigation Uri</returns>
        private Tuple<Uri, string> NavigationToItemUri(Uri navigationUri)
        {
            if (!string.IsNullOrEmpty(navigationUri.Query))
            {
                ItemType itemType = ItemCache.GetItemTypeFromUri(navigationUri);

                if (itemType != null)
                {
                    if (itemType.ItemTypeId == ItemTypeId.Procedure)
                    {
                        if (navigationUri.Query.StartsWith(@"?Tag="))
                        {
                            UriBuilder uriBuilder = new UriBuilder(navigationUri);
                            // The tag is unescaped after removing the "?Tag=" prefix.
                            string navigationTag = Uri.UnescapeDataString(uriBuilder.Query.Replace("?Tag=", string.Empty));
                            uriBuilder.Query = string.Empty;
                            return new Tuple<Uri, string>(uriBuilder.Uri, navigationTag);
                        }
                    }
                }
            }
            return new Tuple<Uri, string>(navigationUri, string.Empty);
        }        

        #endregion Private methods (Navigation URI's)

        #region IConsoleEnvironment implementation (Properties)

        /// <summary>
        /// The explicit interface members below forward to the protected virtual properties, so the
        /// setters' history and notification logic applies to callers that use the interface too.
        /// </summary>
        ConsoleCategory IConsoleEnvironment.SelectedCategory
        {
            get
            {
                return SelectedCategory;
            }
            set
            {
                SelectedCategory = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected data item.
        /// </summary>
        IDataItem IConsoleEnvironment.SelectedDataItem
        {
            get
            {
                return SelectedDataItem;
            }
            set
            {
                SelectedDataItem = value;
            }
        }

        InstrumentListItem IConsoleEnvironment.SelectedInstrumentListItem 
        {
            get
            {
                return SelectedInstrumentListItem;
            }
            set
            {
                SelectedInstrumentListItem = value;
            }
        }

        IConsoleObject IConsoleEnvironment.SelectedObject
        {
            get
            {
                return SelectedObject;
            }
            set
            {
                SelectedObject = value;
            }
        }

        IProcedure IConsoleEnvironment.SelectedEworkflow
        {
            get
            {
                return SelectedEworkflow;
            }
            set
            {
                SelectedEworkflow = value;
            }
        }

        Uri IConsoleEnvironment.SelectedEworkflowNavigationUri
        {
            get
            {
                return SelectedEworkflowNavigationUri;
            }
            set
            {
                SelectedEworkflowNavigationUri = value;
            }
        }

        /// <summary>
        /// Plain storage; nothing in this control reads it.
        /// </summary>
        FilterBar IConsoleEnvironment.InstrumentFilterBar
        {
            get;
            set;
        }

        string IConsoleEnvironment.StatusText
        {
            get
            {
                return StatusText;
            }
            set
            {
                StatusText = value;
            }
        }

        IConsoleObject IConsoleEnvironment.GetConsoleObject(ConsoleObjectId objectId)
        {
            return GetConsoleObject(objectId);
        }

        /// <summary>
        /// A failed navigation produces a message only for instrument URIs; failed data or
        /// eworkflow navigation stays silent here.
        /// </summary>
        void IConsoleEnvironment.NavigateToItem(Uri url)
        {
            // A console object's instrument (a panel's) that is not found is told as one named at the start
            if (!NavigateToItem(url) && InstrumentListItem.IsValidUri(url))
            {
                ShowInstrumentErrorMessage(url);
            }
        }

        /// <summary>
        /// Plain storage; this control does not set or read it.
        /// </summary>
        bool IConsoleEnvironment.NavigationPaneWasCollapsed
        {
            get;
            set;
        }

        /// <summary>
        /// The group bar is focused before its state changes. After an expand, focus goes to the
        /// selected item's client, provided the index is valid and the item has a client.
        /// </summary>
        bool IConsoleEnvironment.NavigationPaneNowCollapsed
        {
            get
            {
                return GroupBarControl.Collapsed;
            }
            set
            {
                if (value != GroupBarControl.Collapsed)
                {
                    GroupBarControl.Focus();                    
                    GroupBarControl.Collapsed = value;

                    if (!GroupBarControl.Collapsed && GroupBarControl.SelectedItem >= 0 && GroupBarControl.SelectedItem < GroupBarControl.GroupBarItems.Count
                        && GroupBarControl.GroupBarItems[GroupBarControl.SelectedItem].Client != null)
                    {
                        GroupBarControl.GroupBarItems[GroupBarControl.SelectedItem].Client.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// True once no ShellForm remains open.
        /// </summary>
        bool IConsoleEnvironment.IsApplicationExiting
        {
            get
            {
                return NativeMethods.OpenForms.OfType<ShellForm>().Any() == false;
            }
        }

        /// <summary>
        /// The reverse of ConsoleLoaded.
        /// </summary>
        bool IConsoleEnvironment.IsConsoleLoading
        {
            get
            {
                return (ConsoleLoaded == false);
            }
        }

        /// <summary>
        /// Plain storage; nothing in this control reads it.
        /// </summary>
        bool IConsoleEnvironment.IsConsoleClosing
        {
            get;
            set;
        }

        /// <summary>
        /// Hands out the live list, oldest first, so readers see later changes.
        /// </summary>
        IEnumerable<Uri> IConsoleEnvironment.NavigationHistory
        {
            get { return m_NavigationHistory; }
        }

        IMultiMessageBarController IConsoleEnvironment.MessageBarController
        {
            get
            {
                return this.MessageBarController; 
            }
        }

        /// <summary>
        /// The features handled here run wizards or refreshes; any other feature is passed to the
        /// selected object when that object supports it.
        /// </summary>
        void IConsoleEnvironment.InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
            switch (feature)
            {
                case ConsoleFeatures.SequenceWizard:
                    // Requires exactly one argument, the target folder; other counts are silently
                    // ignored.
                    if (arguments.Length != 1)
                    {
                        break;
                    }
                    
                    // Cancel invocation immediately if there's no license available at all
                    if (!InstanceController.AppController.IsInstrumentOperation)
                    {
                        // Without instrument operation a warning is shown and no wizard runs.
                        MessageBox.Show(this,
                            string.Format(CultureInfo.CurrentCulture,
                            Properties.Resources.NoInstrumentOperationLicenseWarning,
                            Properties.Resources.SequenceWizardText, Properties.Resources.SequencesText),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        break;
                    }

                    // Continue main program flow
                    ISequence sequence;
                    // This overload passes no instrument, and the new sequence is always navigated
                    // to, with no frame opened.
                    if (WizardInvokeHelper.TryInvokeSequenceWizard(arguments[0] as IFolder, out sequence))
                    {
                        NavigateToItem(sequence.Url);
                    }

                    break;

                case ConsoleFeatures.InstrumentMethodWizard:

                    // Same license check as the sequence wizard.
                    if (!InstanceController.AppController.IsInstrumentOperation)
                    {
                        MessageBox.Show(this,
                            string.Format(CultureInfo.CurrentCulture,
                            Properties.Resources.NoInstrumentOperationLicenseWarning,
                            Properties.Resources.InstrumentMethodWizardText, Properties.Resources.InstrumentMethodsText),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                    }

                    // MethodWrapper runs the creation and routes any exception to
                    // GeneralExceptionHandler.
                    MethodWrapper.Invoke(this.CreateInstrumentMethod, this.GeneralExceptionHandler);
                    break;

                case ConsoleFeatures.ProcessingMethodWizard:
                    // No license check is made for processing methods.
                    MethodWrapper.Invoke(this.CreateProcessingMethod, this.GeneralExceptionHandler);
                    break;

                case ConsoleFeatures.ReportDefinitionWizard:
                    // In case wizard invoked from the Report configuration dialog
                    if (arguments.Length == 2)
                    {
                        // Both arguments must have the right types; a wrong type makes them null,
                        // which leads to an InvalidOperationException that is logged and reported.
                        IParentItem parent = arguments[0] as IParentItem;
                        Form owner = arguments[1] as Form;
                        try
                        {
                            if (parent != null && owner != null)
                            {
                                CreateReportTemplate(parent, owner);
                            }
                            else
                                throw new InvalidOperationException();
                        }
                        catch (Exception ex)
                        {
                            this.GeneralExceptionHandler(ex);
                        }
                    }
                    else
                    {
                        // Any other argument count falls back to the selection-based overload.
                        MethodWrapper.Invoke(this.CreateReportTemplate, this.GeneralExceptionHandler);
                    }
                    break;

                case ConsoleFeatures.RefreshVault:
                    // Side effect: the console switches to the Data category and focuses the data
                    // view before the refresh.
                    this.InvokeConsoleObjectFeature(
                        ConsoleCategory.Data,
                        ConsoleObjectId.MainDataView,
                        ConsoleFeatures.RefreshVault);
                    break;

                case ConsoleFeatures.RefreshView:
                    // Injection query items are refreshed in their own view; everything else uses
                    // the main data view.
                    if (this.SelectedDataItem is IInjectionQueryDataItem)
                    {
                        this.InvokeConsoleObjectFeature(
                        ConsoleCategory.Data,
                        ConsoleObjectId.MainInjectionQueryDataView,
                        ConsoleFeatures.RefreshView);

                    }

                    else
                    {
                    this.InvokeConsoleObjectFeature(
                        ConsoleCategory.Data,
                        ConsoleObjectId.MainDataView,
                        ConsoleFeatures.RefreshView);

                    } break;

                case ConsoleFeatures.ElectronicReportWizard:
                    // The data view is refreshed after the wizard whether or not a report was
                    // created.
                    MethodWrapper.Invoke(this.CreateElectronicReport, this.GeneralExceptionHandler);

                    // NavigateToItem uses entirely different internal environment handling and thus won't refresh the data view
                    ConsoleHelper.InvokeObjectFeature(this, ConsoleObjectId.MainDataView, ConsoleFeatures.RefreshData);
                    break;

                case ConsoleFeatures.QueryEditor2007:
                    {
                      IQueryEditorManager manager = ServiceLocator.GetService<IQueryEditorManager>();

                        // The first argument must be a RuleType value.
                        RuleType ruleType = (RuleType)(arguments[0]); //There is only one argument for this case.
                        // The query is created against the current data selection.
                        manager.CreateQuery(this, ruleType, SelectedDataItem);
                        break;
                    }
                default:
                    // the New commands of the selected console object (spectral library, view settings, query)
                    if (ConsoleHelper.IsFeatureSupported(SelectedObject, feature))
                    {
                        // Invoked on the focus-based selected object, which may be a view or a
                        // navigator.
                        SelectedObject.InvokeFeature(feature, arguments);
                    }
                    break;
            }
        }

        /// <summary>
        /// Order matters: the category switch creates and shows the objects, the object assignment
        /// focuses it, and the invoke then reads SelectedObject again. That read returns the view
        /// only if it now holds focus, otherwise the category's navigator.
        /// </summary>
        private void InvokeConsoleObjectFeature(ConsoleCategory category, ConsoleObjectId objectId, ConsoleFeatures feature, params object[] arguments)
        {
            SelectedCategory = category;
            SelectedObject = GetConsoleObject(objectId);
            SelectedObject.InvokeFeature(feature, arguments);
        }

        void IConsoleEnvironment.CheckVaultStatus(IDataSource dataVault)
        {
            // Forwards to the private method, which acts only in the Data category.
            CheckVaultStatus(dataVault);
        }
        #endregion IConsoleEnvironment implementation (Properties)

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// Subscribers are kept in m_PropertyChangeManager, which every setter here raises.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                m_PropertyChangeManager.Add(value);
            }
            remove
            {
                m_PropertyChangeManager.Remove(value);
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases the console objects, the navigation items and the designer components
        /// </summary>
        /// <param name="disposing">Whether managed resources are released</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the group bar first so that clearing its items cannot trigger
            // category changes. Then it disposes the category items and the status view, detaches
            // and disposes every console object's control, and finally closes a transaction
            // context still open for the selected item.
            if (disposing)
            {
                UnsubscribeGroupBarSelectionEvents();

                // Clearing the active control first keeps focus off child controls that are about
                // to be disposed.
                ActiveControl = null;
                SuspendLayout();
                ViewPanel.SuspendLayout();
                GroupBarControl.SuspendLayout();
                // Items are removed from the group bar before being disposed one by one.
                GroupBarControl.GroupBarItems.Clear();

                if (m_DataCategoryItem != null)
                {
                    m_DataCategoryItem.Dispose();
                }
                if (m_InstrumentCategoryItem != null)
                {
                    m_InstrumentCategoryItem.Dispose();
                }
                if (m_EworkflowCategoryItem != null)
                {
                    m_EworkflowCategoryItem.Dispose();
                }

                if (m_VaultStatusView != null)
                {
                    // The status view is unbound from its vault and its events unhooked before
                    // removal, so no status callbacks reach this disposed control.
                    m_VaultStatusView.DataVault = null;
                    m_VaultStatusView.DataVaultStatusChanged -= OnDataVaultStatusChanged;
                    m_VaultStatusView.DataVaultStatusCheckStarted -= OnDataVaultStatusCheckStarted;

                    if (ViewPanel.Controls.Contains(m_VaultStatusView))
                    {
                        ViewPanel.Controls.Remove(m_VaultStatusView);
                    }
                    m_VaultStatusView.Dispose();
                }

                foreach (IConsoleObject consoleObject in m_ConsoleObjects)
                {
                    DataNavigatorConsoleObject dataNavigator = consoleObject as DataNavigatorConsoleObject;
                    if (dataNavigator != null)
                    {
                        // Unhooks the import event that PrecreateDataObjects attached.
                        dataNavigator.OnImportSelected -= ImportSelectedHandler;
                    }

                    if (consoleObject.Control != null)
                    {
                        // Each control is removed from whichever container holds it before
                        // disposal.
                        if (ViewPanel.Contains(consoleObject.Control))
                        {
                            ViewPanel.Controls.Remove(consoleObject.Control);
                        }
                        else if (GroupBarControl.Controls.Contains(consoleObject.Control))
                        {
                            GroupBarControl.Controls.Remove(consoleObject.Control);
                        }
                        consoleObject.Control.Dispose();
                    }
                }
                // The list is emptied so that later lookups find no disposed objects.
                m_ConsoleObjects.Clear();

                if (SelectedDataItem != null)
                {
                    // OpenTxContext only finds an existing context here, as in
                    // GetOrCreateFrameTransactionContext where a null result leads to creation, so
                    // nothing new is created during disposal.
                    FrameTransactionContext frameTransactionContext = DataTransactionContext.OpenTxContext(SelectedDataItem, this);
                    if (frameTransactionContext != null)
                    {
                        DataTransactionContext.CloseContext(frameTransactionContext, this);
                    }
                }

                if (components != null)
                {
                    // Releases the designer's components last.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Component Designer generated code

        /// <summary>
        /// Designer-generated layout: the left panel holds the group bar plus its loading label and
        /// is fixed in width, and the right panel holds the view loading label. It also wires
        /// SplitterMoved and StateChanged, and several of these settings are replaced at runtime in
        /// OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainConsole));
            this.m_SplitContainer = new SplitContainerAdv();
            this.m_LabelLoadingNavigator = new System.Windows.Forms.Label();
            this.m_GroupBar = new Syncfusion.Windows.Forms.Tools.GroupBar();
            this.m_LabelLoadingView = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitContainer)).BeginInit();
            this.m_SplitContainer.Panel1.SuspendLayout();
            this.m_SplitContainer.Panel2.SuspendLayout();
            this.m_SplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GroupBar)).BeginInit();
            this.SuspendLayout();
            // 
            // m_SplitContainer
            // 
            resources.ApplyResources(this.m_SplitContainer, "m_SplitContainer");
            this.m_SplitContainer.FixedPanel = Syncfusion.Windows.Forms.Tools.Enums.FixedPanel.Panel1;
            this.m_SplitContainer.HotExpandLine = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(107)))), ((int)(((byte)(207)))));
            this.m_SplitContainer.Name = "m_SplitContainer";
            // 
            // m_SplitContainer.Panel1
            // 
            this.m_SplitContainer.Panel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(194)))), ((int)(((byte)(203))))), System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(231))))));
            this.m_SplitContainer.Panel1.Controls.Add(this.m_LabelLoadingNavigator);
            this.m_SplitContainer.Panel1.Controls.Add(this.m_GroupBar);
            // 
            // m_SplitContainer.Panel2
            // 
            this.m_SplitContainer.Panel2.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(194)))), ((int)(((byte)(203))))), System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(227)))), ((int)(((byte)(231))))));
            this.m_SplitContainer.Panel2.Controls.Add(this.m_LabelLoadingView);
            resources.ApplyResources(this.m_SplitContainer.Panel2, "m_SplitContainer.Panel2");
            this.m_SplitContainer.SplitterDistance = 285;
            this.m_SplitContainer.SplitterWidth = 5;
            this.m_SplitContainer.Style = Syncfusion.Windows.Forms.Tools.Enums.Style.Office2010Blue;
            this.m_SplitContainer.TabStop = false;
            this.m_SplitContainer.SplitterMoved += new Syncfusion.Windows.Forms.Tools.Events.SplitterMoveEventHandler(this.OnSplitContainerSplitterMoved);
            // 
            // m_LabelLoadingNavigator
            // 
            this.m_LabelLoadingNavigator.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.m_LabelLoadingNavigator, "m_LabelLoadingNavigator");
            this.m_LabelLoadingNavigator.Name = "m_LabelLoadingNavigator";
            // 
            // m_GroupBar
            // 
            this.m_GroupBar.AllowCollapse = true;
            this.m_GroupBar.AllowDrop = true;
            this.m_GroupBar.AnimatedSelection = false;
            this.m_GroupBar.BackColor = System.Drawing.Color.White;
            this.m_GroupBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.m_GroupBar, "m_GroupBar");
            this.m_GroupBar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(77)))), ((int)(((byte)(140)))));
            this.m_GroupBar.GroupBarItemCursor = System.Windows.Forms.Cursors.Hand;
            this.m_GroupBar.Name = "m_GroupBar";
            this.m_GroupBar.Office2007Theme = unchecked((Office2007Theme)(-1));
            this.m_GroupBar.PopupClientSize = new System.Drawing.Size(0, 0);
            this.m_GroupBar.ShowPopupGripper = true;
            this.m_GroupBar.StackedMode = true;
            this.m_GroupBar.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Office2010;
            this.m_GroupBar.StateChanged += this.OnGroupBarStateChanged;
            // 
            // m_LabelLoadingView
            // 
            resources.ApplyResources(this.m_LabelLoadingView, "m_LabelLoadingView");
            this.m_LabelLoadingView.Name = "m_LabelLoadingView";
            // 
            // MainConsole
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_SplitContainer);
            this.Name = "MainConsole";
            this.m_SplitContainer.Panel1.ResumeLayout(false);
            this.m_SplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_SplitContainer)).EndInit();
            this.m_SplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_GroupBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code
    }
}
