/*
 * Hosts a plugin-based administration console in one form: a navigator tree of plugin nodes on the
 * left and the selected plugin's editor control on the right split panel. Top-level nodes come
 * from the admin module list, either as single plugins or as plugin roots that supply several
 * nodes. Tree selection changes pass through a 250 ms timer before the active plugin is
 * deactivated (possibly prompting to save) and the new one is activated. Flag fields track
 * internal selection changes and deselections interrupted by a newer selection. The form also
 * shows the logged-on user and domain controller state, adds lock and about items to the system
 * menu, locks the client after inactivity, and persists window, splitter and selected-node
 * settings in the user profile.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Mivotor.AdminConsole.Properties;
using Mivotor.Torrerix.CommonControls;
using Mivotor.Torrerix.CommonControls.InactivityMonitor;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Common.UserProfiles;
using Mivotor.Torrerix.UserInterface.CommonControls.AboutForm;
using Mivotor.Torrerix.UserInterface.DiscoveryControls;
using Mivotor.Common.Controls;
using Syncfusion.Windows.Forms;
using Brimerel.Torrerix.Common.AdminConsole;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Data;

#endregion

namespace Mivotor.AdminConsole
{
    /// <summary>
    /// The main window of the Chromeleon Administration Console application.
    /// </summary>
    public sealed class MainWindow : Office2007Form, IAdminConsole
    {
        /// <summary>
        /// Command id appended to the window's system menu; WndProc compares incoming messages
        /// against it to open the About box.
        /// </summary>
        private const int MENU_ID_APP_ABOUT = 1100;
        /// <summary>
        /// Last reported domain controller state, written on the UI thread by
        /// DomainControllerConnectionStatusChanged and read by the hover handler to pick the
        /// tooltip text.
        /// </summary>
        private volatile bool m_DomainControllerIsOnline;
        private readonly ToolTip m_DomainControllerStatusTooltip = new ToolTip();
        
        /// <summary>
        /// Plugin whose editor currently fills the right panel, or null. After
        /// DeselectActivePlugin, a non-null value means the old plugin refused or cancelled
        /// leaving, and callers treat that as failure.
        /// </summary>
        private IAdminConsolePlugin m_ActivePlugin;
        private PluginTreeNode m_ActivePluginTreeNode;
        private HelpManager m_HelpManager;
        private IDiscoveryAccess m_DiscoveryAccess;
        private SystemMenuHelper m_SystemMenu;
        private const int MENU_ID_LOCK_CLIENT = 32000;

        private AdminConsoleProfileSettings m_ProfileSettings;
        /// <summary>
        /// Maps each registered plugin root to its module id; ContainsValue on the id keeps a
        /// module from being registered twice, and the entries are replayed when the tree is
        /// rebuilt in service mode.
        /// </summary>
        private Dictionary<IAdminConsolePluginRoot, string> m_RootIds = new Dictionary<IAdminConsolePluginRoot, string>();
        /// <summary>
        /// Debounce timer for tree selection: each selection restarts it, and its tick performs the
        /// actual plugin switch.
        /// </summary>
        private readonly Timer m_SelectionUpdateTimer;
        /// <summary>
        /// Set by SelectPlugin and cleared at the start of DeselectActivePlugin;
        /// DeselectActivePlugin checks it after each plugin callback so that a selection requested
        /// during those callbacks wins over the one being processed.
        /// </summary>
        private bool m_DeselectOperationInterruptedByANewSelection;
        /// <summary>
        /// While true, TreeViewNavigatorAfterSelect ignores selection changes so programmatic
        /// selection does not schedule a plugin switch.
        /// </summary>
        private bool m_InternallySettingNodeSelection;
        /// <summary>
        /// Makes Dispose run its cleanup once even if it is entered again.
        /// </summary>
        private bool m_IsDisposing;
        private InactivityMonitor m_InactivityMonitor;
        /// <summary>
        /// Designer text of the user label, captured before it is first overwritten and shown again
        /// whenever no user is logged on.
        /// </summary>
        private string m_NoUserLoggedOnText;

        private IContainer components;
        private Syncfusion.Windows.Forms.Tools.SplitContainerAdv splitContainerAdv1;
        private TreeView treeViewNavigator;
        private Syncfusion.Windows.Forms.Tools.StatusStripEx statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelLoggedOnUser;
        private Syncfusion.Windows.Forms.Tools.StatusStripLabel toolStripStatusLabelSelectionInfo;
        private ImageList imageList;
        private Syncfusion.Windows.Forms.Tools.StatusStripLabel statusStripLabelDomainController;
        private Syncfusion.Windows.Forms.Tools.StatusStripLabel statusStripLabelSpacer;

        /// <summary>
        /// Initializes the Administration Console UI.
        /// </summary>
        /// <remarks>
        /// The plugins made available by the <c>AdminConsoleServices</c> class.
        /// Registers the object as the Administration Console implementation to be used by such plugins.
        /// </remarks>
        public MainWindow()
        {
            // Lets the form's key handlers see keys before the focused child control, so they can
            // be forwarded to the active plugin.
            KeyPreview = true;
            
            InitializeComponent();
            // Both initializers use controls and the image list created by InitializeComponent, so
            // they must follow it.
            InitializeSystemMenu();
            InitializeStatusBar();

            // this AutoScale property is used to centralize controls that may have been implicitly
            // set by the .NET Framework depending on the system font size set by the user (in Windows XP)
            AutoScaleDimensions = new SizeF(6, 13);
            AutoScaleMode = AutoScaleMode.Font;

            // Loaded before the plugins so SelectAnyPlugin can use the saved node path and the
            // saved splitter distance replaces the designer value.
            LoadProfileSettings();

            Text = Resources.NAME_APPLICATION;
            Icon = Mivotor.Torrerix.UserManager.UserInterface.UserManagementImages.CmUserApplicationIcon;

            // The tree uses the same image list as PluginTreeNode, so node image indexes resolve
            // against it.
            treeViewNavigator.ImageList = PluginTreeNode.ImageList;

            // 250 ms gives rapid selection changes (for example, arrowing through the tree) time
            // to settle, so only the last node's editor is loaded.
            m_SelectionUpdateTimer = new Timer {Interval = 250};
            m_SelectionUpdateTimer.Tick += SelectionUpdateTimer_Tick;

            // This form is registered as the console implementation before any plugin is
            // instantiated by LoadAllRootPlugins.
            AdminConsoleCommands.Register(this);
            LoadAllRootPlugins();
            ShowDiscoveryLocationInTitle();

            KeyDown += MainWindow_KeyDown;
            KeyPress += MainWindow_KeyPress;
            KeyUp += MainWindow_KeyUp;

            // Runs last because it needs the populated tree and the loaded profile settings.
            SelectAnyPlugin();
        }

        /// <summary>
        /// Created on first use with the policy's locking duration; because creation happens only
        /// once, the Inactive handler is attached only once.
        /// </summary>
        private InactivityMonitor InactivityMonitor
        {
            get
            {
                if (m_InactivityMonitor == null)
                {
                    m_InactivityMonitor = new InactivityMonitor(LogonData.Policies.ClientLockingDuration, 0);
                    m_InactivityMonitor.Inactive += OnClientInactive;
                }
                return m_InactivityMonitor;
            }
        }

        #region UI Logic
        // Shows the Domain Controller status
        private void BindDiscoveryControllerStatus()
        {
            // Hover shows and leave hides a tooltip describing the connection state, since the
            // label itself displays only an image.
            statusStripLabelDomainController.MouseHover += StatusStripLabelDomainControllerMouseHover;
            statusStripLabelDomainController.MouseLeave += StatusStripLabelDomainControllerMouseLeave;
            // Applies the current state once before subscribing, so the icon is correct at startup
            // rather than only after the first change; OnClosing removes the subscription.
            DomainControllerConnectionStatusChanged(null, DiscoveryExtensions.IsDomainControllerOnline);
            DiscoveryExtensions.DomainControllerConnectionStatusChanged += DomainControllerConnectionStatusChanged;
        }

        /// <summary>
        /// Closes the tool tip for the domain controller status
        /// </summary>
        private void StatusStripLabelDomainControllerMouseLeave(object sender, EventArgs e)
        {
            m_DomainControllerStatusTooltip.Hide(statusStrip1);
        }


        /// <summary>
        /// Shows the tool tip for the domain controller status
        /// </summary>
        private void StatusStripLabelDomainControllerMouseHover(object sender, EventArgs e)
        {
            // The tooltip is positioned relative to the status strip, 30 px left of the label's
            // right edge and 20 px above its top, so it appears just above the icon.
            m_DomainControllerStatusTooltip.Show(m_DomainControllerIsOnline ? Resources.DomainControllerStatusOnlineText : Resources.DomainControllerStatusOfflineText, statusStrip1, new Point((statusStripLabelDomainController.Bounds.Right) - 30, (statusStripLabelDomainController.Bounds.Top) - 20));
        }


        /// <summary>
        /// Sets the specified node as the selected one without firing selection update events.
        /// </summary>
        /// <param name="node">The node to select.</param>
        private void SetNodeSelectionWithoutUpdateEvents(TreeNode node)
        {
            // Guards against nested use; the flag makes TreeViewNavigatorAfterSelect return early,
            // and the finally clears it even if setting the selection throws.
            if (m_InternallySettingNodeSelection)
            {
                return;
            }

            m_InternallySettingNodeSelection = true;
            try
            {
                treeViewNavigator.SelectedNode = node;
            }
            finally
            {
                m_InternallySettingNodeSelection = false;
            }
        }

        /// <summary>
        /// Triggers an asynchronous selection of the plugin's editor view.
        /// </summary>
        private void CallDelayedSelection()
        {
            // Stopping before starting restarts the 250 ms countdown, so only the last of several
            // quick selections reaches DoDelayedSelectionNow.
            StopDelayedSelection();
            m_SelectionUpdateTimer.Start();
        }

        /// <summary>
        /// Cancels any pending asynchronous plugins selection.
        /// </summary>
        private void StopDelayedSelection()
        {
            m_SelectionUpdateTimer.Stop();
        }

        /// <summary>
        /// Immediate selection of any pending asynchronous plugin selection.
        /// </summary>
        /// <remarks>
        /// If a pending async selection was triggered, the selection is done immediately.
        /// Otherwise, this method does nothing.
        /// </remarks>
        private void DoDelayedSelectionNow()
        {
            // A WinForms Timer repeats, so it is stopped first to make each scheduled switch run
            // only once.
            StopDelayedSelection();
            IAdminConsolePlugin newActivePlugin = null;

            var selectedPluginNode = treeViewNavigator.SelectedNode as PluginTreeNode;
            // A node whose TreeView is null has been removed from the tree and is treated as
            // selecting no plugin.
            if (selectedPluginNode != null && selectedPluginNode.TreeView != null)
            {
                newActivePlugin = selectedPluginNode.Plugin;
            }

            // Nothing to do when the selection already shows the active plugin, including when
            // both are null.
            if (ReferenceEquals(m_ActivePlugin, newActivePlugin))
            {
                return;
            }

            // Remembered so the tree can be pointed back at the old node if the old plugin refuses
            // to leave.
            PluginTreeNode oldActivePluginNode = m_ActivePluginTreeNode;
            DeselectActivePlugin();
            // A SelectPlugin call made during the deselect callbacks has taken over, so this older
            // switch is abandoned.
            if (m_DeselectOperationInterruptedByANewSelection)
            {
                return;
            }

            // If currently active plugin could not be deselected for some reason
            // revert to previously selected one.
            if (m_ActivePlugin != null)
            {
                SetNodeSelectionWithoutUpdateEvents(oldActivePluginNode);
                StopDelayedSelection();
                return;
            }

            SelectActivePlugin(selectedPluginNode);
        }

        private void LoadProfileSettings()
        {
            // Any failure is reported and the form continues with designer defaults.
            try
            {
                // note that profiles can not be read in non-User mode
                if (!LogonData.AreUserProfilesSupported)
                {
                    return;
                }

                m_ProfileSettings = new AdminConsoleProfileSettings();
                // If no stored setting can be read, the fresh settings object is kept but no
                // window position or splitter distance is applied.
                if (!LogonData.ReadUserProfileSetting("AdminConsole/Settings", m_ProfileSettings))
                {
                    return;
                }

                m_ProfileSettings.LoadWindowPosition(this);
                // restore the position of the navigator divider:
                if (m_ProfileSettings.NavigatorSplitterDistance > 0)
                {
                    splitContainerAdv1.SplitterDistance = m_ProfileSettings.NavigatorSplitterDistance;
                }
            }
            catch (Exception exception)
            {
                ChromeleonExceptionHandler.ReportError(exception);
            }
        }

        private void SaveProfileSettings()
        {
            // Without user profiles there is nowhere to write, so nothing is saved.
            if (!LogonData.AreUserProfilesSupported)
            {
                return;
            }

            // Created here if LoadProfileSettings returned before creating one or failed, so the
            // current state can still be saved.
            if (m_ProfileSettings == null)
            {
                m_ProfileSettings = new AdminConsoleProfileSettings();
            }

            m_ProfileSettings.SaveWindowPosition(this);

            // save the position of the navigator divider
            m_ProfileSettings.NavigatorSplitterDistance = splitContainerAdv1.SplitterDistance;
            // save the tree path of the selected node:
            if (treeViewNavigator.SelectedNode != null)
            {
                // FullPath joins node texts with the tree's path separator; SelectAnyPlugin splits
                // the stored path on backslash to walk it back.
                m_ProfileSettings.NavigatorSelectedNodePath = treeViewNavigator.SelectedNode.FullPath;
            }

            // The profile is written only when a setting actually changed, and Dirty is reset
            // afterwards.
            if (m_ProfileSettings.Dirty)
            {
                LogonData.WriteUserProfileSetting("AdminConsole/Settings", m_ProfileSettings);
                m_ProfileSettings.Dirty = false;
            }
        }

        private void SelectAnyPlugin()
        {
            // In non-user mode the fallback node is "policies"; otherwise it is "user" or
            // "orgunits".
            var isNonUserMode = !LogonData.IsUserModeEnabled;

            PluginTreeNode nodeToSelect = null;
            PluginTreeNode userOrgNode = null;
            PluginTreeNode firstNodeExceptUserAndPolicies = null;

            // Null when there are no settings or no stored path, in which case MatchesNodeToSelect
            // never matches.
            string[] nodeToSelectPathElements = m_ProfileSettings?.NavigatorSelectedNodePath?.Split(new[] { '\\' });

            foreach (TreeNode node in treeViewNavigator.Nodes)
            {
                var pluginTreeNode = node as PluginTreeNode;
                if (pluginTreeNode == null)
                {
                    continue;
                }

                string currentNodeId = pluginTreeNode.PluginId;

                var isSecondOptionToSelect =
                    isNonUserMode
                    ? currentNodeId == "policies"
                    : currentNodeId == "user" ||
                      currentNodeId == "orgunits";

                PluginTreeNode currentNodeToSelect;
                // A node on the saved path takes priority; a later top-level match would replace
                // an earlier one.
                if (MatchesNodeToSelect(pluginTreeNode, nodeToSelectPathElements, out currentNodeToSelect))
                {
                    nodeToSelect = currentNodeToSelect;
                }
                else if (isSecondOptionToSelect && userOrgNode == null)
                {
                    userOrgNode = pluginTreeNode;
                }
                else if (firstNodeExceptUserAndPolicies == null)
                {
                    firstNodeExceptUserAndPolicies = pluginTreeNode;
                }
            }

            // Priority: restored node, then the fallback node, then the first other top-level
            // node; null if the tree holds no plugin nodes.
            treeViewNavigator.SelectedNode = nodeToSelect ?? userOrgNode ?? firstNodeExceptUserAndPolicies;

            // cancel the delay timer, to prevent accidental change of tree selection by a user
            StopDelayedSelection();
        }

        /// <summary>
        /// Recursively matches a saved path: levelIndex is the depth being compared, the return
        /// value says whether this node matches, and matchedNode receives the deepest matching
        /// descendant. Example: saved "A\\B\\C" with existing nodes A and A\\B but no C matches at
        /// A, then at B, finds no matching child, and yields B.
        /// </summary>
        private bool MatchesNodeToSelect(PluginTreeNode node, string[] nodeToSelectPathElements, out PluginTreeNode matchedNode, int levelIndex = 0)
        {
            bool matches = false;
            matchedNode = null;

            if (nodeToSelectPathElements != null && (levelIndex < nodeToSelectPathElements.Length))
            {
                // build the beginning part of the node.FullPath that corresponds to the nodeToSelectPath of same length.
                var expectedBeginningOfCurrentNodePath = new StringBuilder(nodeToSelectPathElements[0]);
                // Builds the first levelIndex + 1 path elements joined by backslash, the FullPath
                // a node at this depth must have.
                for (int i = 1; i <= levelIndex; i++)
                {
                    expectedBeginningOfCurrentNodePath.Append('\\');
                    expectedBeginningOfCurrentNodePath.Append(nodeToSelectPathElements[i]);
                }

                // string.Compare is culture-sensitive and case-sensitive here, so node texts must
                // match the stored path's casing.
                if (string.Compare(expectedBeginningOfCurrentNodePath.ToString(), node.FullPath) == 0)
                {
                    // current node it is matching as expected, so try also its children:
                    matches = true;
                    matchedNode = node;
                    // Children may be created only on demand, so they are materialized before the
                    // next level is searched.
                    node.ExpandChildrenIfNotExpandedYet();
                    foreach (var childNode in node.Nodes)
                    {
                        PluginTreeNode matchingChildNode;
                        if ((childNode is PluginTreeNode) &&
                            MatchesNodeToSelect(childNode as PluginTreeNode, nodeToSelectPathElements, out matchingChildNode,
                                levelIndex + 1))
                        {
                            matchedNode = matchingChildNode;
                            // The first child that matches deeper ends the search; its result
                            // replaces this node as the match.
                            break;
                        }
                    }
                }
            }

            return matches;
        }

        private void ShowDiscoveryLocationInTitle(string name)
        {
            // An empty name leaves only the application name; otherwise the name is appended in
            // parentheses.
            Text = string.IsNullOrEmpty(name)
                ? Resources.NAME_APPLICATION
                : string.Format("{0} ({1})", Resources.NAME_APPLICATION, name);
        }

        private void ShowDiscoveryLocationInTitle()
        {
            m_DiscoveryAccess = DiscoveryAccess.Instance;
            var dic = m_DiscoveryAccess.Source;
            // A URL-based discovery source shows its path; any other source shows the local host
            // name.
            ShowDiscoveryLocationInTitle(dic.FactoryType == FactoryType.Url ? dic.Path : Dns.GetHostName());
        }

        private void LoadAllRootPlugins()
        {
            try
            {
                foreach (AdminConsolePluginClassInfo pluginInfo in AdminConsolePlugins.AdminModuleList)
                {
                    // Each module is created in its own try so one failing module becomes an error
                    // node instead of stopping the others.
                    try
                    {
                        var root = pluginInfo.CreateInstance();
                        var plugin = root as IAdminConsolePlugin;
                        if (plugin != null)
                        {
                            // A plain plugin becomes one top-level node with no owning root.
                            AddTopLevelPlugin(pluginInfo.Id, plugin, null);
                        }
                        else
                        {
                            var pluginRoot = root as IAdminConsolePluginRoot;
                            if (pluginRoot != null)
                            {
                                // A root whose module id is already registered is skipped, which
                                // matters when the list is loaded again in service mode.
                                if (!m_RootIds.ContainsValue(pluginInfo.Id))
                                {
                                    AddTopLevelPluginRoot(pluginInfo.Id, pluginRoot);
                                }
                                continue;
                            }
                            // An object implementing neither interface is shown as an error node
                            // naming its class.
                            plugin = new ErrorPlugin
                            {
                                Error = new Exception("Plugin class supports no Administration Console interface: " + pluginInfo.Class),
                                Name = pluginInfo.Name,
                            };
                            AddTopLevelPlugin(pluginInfo.Id, plugin, null);
                        }
                    }
                    catch (Exception exception)
                    {
                        ErrorPlugin errorPlugin = new ErrorPlugin {Error = exception, Name = pluginInfo.Name};
                        AddTopLevelPlugin(pluginInfo.Id, errorPlugin, null);
                    }
                }
            }
            catch (Exception exception)
            {
                // Reports failures outside the per-module try, such as enumerating the module list
                // itself.
                ChromeleonExceptionHandler.ReportError(exception);
            }
        }

        private void ReloadRootPluginInServiceMode()
        {
            // Called after the tree was cleared: registered roots are re-added by id, which only
            // rebuilds their nodes, then the module list recreates the plain plugins while
            // skipping those root ids.
            foreach (var rootInfo in m_RootIds)
            {
                AddTopLevelPluginRoot(rootInfo.Value, rootInfo.Key);
            }

            LoadAllRootPlugins();
        }

        private void DeselectActivePlugin()
        {
            // Only interruptions that happen during this call count; callers read the outcome from
            // m_ActivePlugin, which is null only on success.
            m_DeselectOperationInterruptedByANewSelection = false;

            if (m_ActivePlugin == null)
            {
                m_ActivePluginTreeNode = null;
                return;
            }

            try
            {
                // allow the plugin to release any resources, etc
                if (!m_ActivePlugin.OnDeactivate())
                {
                    // plugin refuses to close!
                    return;
                }

                StatusBarText = string.Empty;

                // unload the current plugins' editor control
                // with the OnDeactivate, the plugin might already have prevented the deactivation/unloading
                // of its editor control
                if (m_DeselectOperationInterruptedByANewSelection || m_ActivePlugin == null)
                {
                    // plugin does not like to leave or got replaced, deactivate operation is cancelled!
                    return;
                }
                m_DeselectOperationInterruptedByANewSelection = false;

                // ask user and potentially save modifications:
                SaveModificationsResult saveStatus = m_ActivePlugin.AskAndSaveModifications();
                if (m_DeselectOperationInterruptedByANewSelection || m_ActivePlugin == null)
                {
                    // plugin got replaced by another one or the deactivation was cancelled!
                    return;
                }

                // When the user cancels the save prompt, the plugin is reactivated after its
                // OnDeactivate and stays active.
                if (saveStatus == SaveModificationsResult.Cancel)
                {
                    // saving was cancelled, the deactivation / replacement with another plugin is ignored!
                    m_ActivePlugin.OnActivate();
                    return;
                }

                // Only a plugin with no remaining modifications is unloaded; clearing Panel2
                // removes its editor.
                if (!m_ActivePlugin.Modified)
                {
                    m_ActivePluginTreeNode = null;
                    m_ActivePlugin = null;
                    splitContainerAdv1.Panel2.Controls.Clear();
                }
                else
                {
                    // plugin rejected the modifications, the deactivation / replacement with another plugin is ignored!
                    m_ActivePlugin.OnActivate();
                }
            }
            catch (Exception exception)
            {
                // On any failure the error is reported and the plugin is reactivated, so it stays
                // active; a second failure is only reported.
                ChromeleonExceptionHandler.ReportError(exception);
                if (m_ActivePlugin != null)
                {
                    try
                    {
                        m_ActivePlugin.OnActivate();
                    }
                    catch (Exception ex)
                    {
                        ChromeleonExceptionHandler.ReportError(ex);
                    }
                }
            }
        }

        private void PlaceView(Control view)
        {
            // make sure that the splitter panel contains only the new view and nothing else
            // the view might already be placed
            splitContainerAdv1.Panel2.Controls.Clear();
            if (view != null)
            {
                splitContainerAdv1.Panel2.Controls.Add(view);
                // Fill makes the view resize with the panel.
                view.Dock = DockStyle.Fill;
            }
        }

        private void SelectActivePlugin(PluginTreeNode node)
        {
            if (node == null)
            {
                return;
            }

            IAdminConsolePlugin pluginToBeAttached = node.Plugin;
            if (pluginToBeAttached == null)
            {
                return;
            }
            // The state is set before EditControl is read, so plugin code running during
            // activation sees itself as active.
            m_ActivePluginTreeNode = node;
            m_ActivePlugin = pluginToBeAttached;

            // VALUE: editor node name
            StatusBarText = node.Text;

            try
            {
                // Show the plugin's user interface
                Control control = m_ActivePlugin.EditControl;
                if (control != null)
                {
                    // When called off the UI thread, the method returns after the fields are set
                    // but before placing the view or calling OnActivate.
                    if (splitContainerAdv1.InvokeRequired)
                    {
                        return;
                    }
                    PlaceView(control);
                }
                // OnActivate follows placement so the plugin's control is already in the form when
                // it activates.
                m_ActivePlugin.OnActivate();
            }
            catch (Exception e)
            {
                // report error and revert to a null plugin
                m_ActivePluginTreeNode = null;
                m_ActivePlugin = null;

                if (pluginToBeAttached.HandleError(e))
                {
                    return;
                }

                var pluginWindow = new ErrorPluginWindow();
                pluginWindow.ErrorMessage = e.Message;
                pluginWindow.ErrorDetails = e.Message + "\n\n" + e.StackTrace;
                PlaceView(pluginWindow);
            }
        }

        #endregion

        #region Root and Top Level Plugin Nodes
        private string GetRootPluginId(IAdminConsolePluginRoot pluginRoot)
        {
            // Null for a null or unregistered root, so AddRootPluginNodes then creates nodes with
            // a null id.
            if (pluginRoot == null || !m_RootIds.ContainsKey(pluginRoot))
            {
                return null;
            }

            return m_RootIds[pluginRoot];
        }

        public void AddTopLevelPluginRoot(string id, IAdminConsolePluginRoot pluginRoot)
        {
            if (pluginRoot == null)
            {
                throw new ArgumentNullException("pluginRoot");
            }
            // A known id is either the same root being re-added, which rebuilds its nodes, or a
            // different root reusing the id, which is ignored.
            if (m_RootIds.ContainsValue(id))
            {
                if (m_RootIds.ContainsKey(pluginRoot))
                {
                    AddRootPluginNodes(pluginRoot);
                }
                return;
            }

            // The change handler is attached only on first registration, so re-adding a root does
            // not subscribe twice.
            pluginRoot.RootPluginsChanged += PluginRoot_RootPluginsChanged;
            m_RootIds[pluginRoot] = id;
            AddRootPluginNodes(pluginRoot);
        }

        private void AddRootPluginNodes(IAdminConsolePluginRoot root)
        {
            if (root == null)
            {
                return;
            }
            var rootPlugins = root.RootPlugins;
            if (rootPlugins == null)
            {
                return;
            }

            // Every top-level node supplied by one root carries the root's module id.
            string rootPluginId = GetRootPluginId(root);
            foreach (IAdminConsolePlugin rootRluginObject in rootPlugins)
            {
                AddTopLevelPlugin(rootPluginId, rootRluginObject, root);
            }
        }

        private void RemoveRootPluginNodes(IAdminConsolePluginRoot root)
        {
            if (root == null)
            {
                return;
            }

            // Only top-level nodes owned by this root are removed; they are collected first
            // because removing while enumerating the collection would throw.
            var nodesToRemove = new List<PluginTreeNode>();
            foreach (TreeNode treeNode in treeViewNavigator.Nodes)
            {
                PluginTreeNode pluginNode = treeNode as PluginTreeNode;
                if (pluginNode != null && (pluginNode.PluginRoot == root))
                {
                    nodesToRemove.Add(pluginNode);
                }
            }

            foreach (var nodeToRemove in nodesToRemove)
            {
                treeViewNavigator.Nodes.Remove(nodeToRemove);
            }
        }

        private static int GetSortOrderIndexOf(TreeNode node)
        {
            PluginTreeNode pluginNode = node as PluginTreeNode;
            if (pluginNode == null || pluginNode.Plugin == null)
            {
                // Non-plugin nodes and nodes without a plugin sort after all real plugins.
                return int.MaxValue;
            }
            return pluginNode.Plugin.SortOrderIndex;
        }

        public void AddTopLevelPlugin(string id, IAdminConsolePlugin plugin, IAdminConsolePluginRoot pluginRoot)
        {
            if (plugin == null)
            {
                throw new ArgumentNullException("plugin");
            }

            // A null Parent marks the plugin as top level; both parent-walking methods stop there.
            plugin.Parent = null;

            PluginTreeNode newNode = new PluginTreeNode(this, id, plugin, pluginRoot);
            var sortIndex = plugin.SortOrderIndex;

            // Inserts before the first node with a larger index, so equal indexes keep insertion
            // order. Example: existing indexes 10, 20, 20, 30 and a new 20 put the new node at
            // position 3, before 30.
            for (int i = 0; i < treeViewNavigator.Nodes.Count; i++)
            {
                if (GetSortOrderIndexOf(treeViewNavigator.Nodes[i]) > sortIndex)
                {
                    treeViewNavigator.Nodes.Insert(i, newNode);
                    return;
                }
            }

            treeViewNavigator.Nodes.Add(newNode);
        }

        private static PluginTreeNode FindPluginNode(IEnumerable nodes, IAdminConsolePlugin plugin)
        {
            // Searches only the given collection, not descendants, and returns the first plugin
            // node whose plugin equals the argument, or null.
            PluginTreeNode pluginNodeLevel = nodes.OfType<PluginTreeNode>().FirstOrDefault(pluginNode => pluginNode.Plugin == plugin);

            return pluginNodeLevel;
        }

        private PluginTreeNode FindPluginNode(IAdminConsolePlugin plugin)
        {
            if (plugin == null)
            {
                throw new ArgumentNullException("plugin");
            }

            // start by building the list of parent plugins
            List<IAdminConsolePlugin> path = new List<IAdminConsolePlugin> {plugin};
            // Collects the plugin and its ancestors leaf first. Example: C under B under A gives
            // [C, B, A], and the loop below starts at index 2 with A.
            while (plugin.Parent != null)
            {
                plugin = plugin.Parent;
                path.Add(plugin);
            }

            int mLevel = path.Count - 1;

            // find the node of the root plugin belonging to this plugin
            var nodes = treeViewNavigator.Nodes;
            PluginTreeNode pluginNode = null;
            // Walks from the top-level node down through children that already exist; nothing is
            // expanded, so a plugin under unexpanded nodes is not found and null is returned.
            while (mLevel >= 0)
            {
                plugin = path[mLevel];
                pluginNode = FindPluginNode(nodes, plugin);

                if (pluginNode == null)
                {
                    return null;
                }

                nodes = pluginNode.Nodes;
                mLevel--;
            }

            return pluginNode;
        }
        #endregion

        #region Form Overrides
        protected override void OnClosed(EventArgs e)
        {
            // Settings are saved after the form closes, followed by the console services shutdown.
            base.OnClosed(e);
            SaveProfileSettings();
            AdminConsoleServices.ShutDown();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // The active plugin's help topic is used when it has one; otherwise the default
            // handling runs.
            if (!hevent.Handled)
            {
                // try to get a topic from the selected plugin
                if (m_ActivePlugin != null)
                {
                    HelpTopicId topicId = m_ActivePlugin.HelpTopic;
                    if (topicId != HelpTopicId.None)
                    {
                        hevent.Handled = true;
                        AdminConsoleCommands.ShowHelp(this, topicId);
                        return;
                    }
                }
            }

            if (!hevent.Handled)
            {
                base.OnHelpRequested(hevent);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Monitoring starts only once the form is visible.
            StartInactivityMonitor();
        }
        #endregion

        #region Status Bar Stuff
        private void InitializeStatusBar()
        {
            // Skipped in the designer, where logon and discovery data are not available.
            if (DesignMode)
            {
                return;
            }

            // Order matters: index 0 is the online image and index 1 the offline image used by
            // DomainControllerConnectionStatusChanged.
            imageList.Images.Add(Resources.ACTIVE);
            imageList.Images.Add(Resources.DOWN);

            // Must run before UpdateLoggedOnUserInfo overwrites the label.
            m_NoUserLoggedOnText = StatusBarUserInfoText;

            UpdateLoggedOnUserInfo();
            BindDiscoveryControllerStatus();
            // Keeps the user label current when the logged-on user changes.
            LogonData.GlobalLoggedOnUserChanged += LogonData_GlobalLoggedOnUserChanged;
        }

        /// <summary>
        /// Updates image state according to domain controller connection status.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="isOnline">True when a connection exists</param>
        private void DomainControllerConnectionStatusChanged(object sender, bool isOnline)
        {
            // The event may arrive on another thread; BeginInvoke reposts the same call to the UI
            // thread and returns immediately.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => DomainControllerConnectionStatusChanged(sender, isOnline)));
                return;
            }
            m_DomainControllerIsOnline = isOnline;
            if (isOnline)
            {
                statusStripLabelDomainController.Image = imageList.Images[0];
            }
            else
            {
                statusStripLabelDomainController.Image = imageList.Images[1];
            }
        }

        private void UpdateLoggedOnUserInfo()
        {
            var loggedOnUser = LogonData.GlobalLogonUserData;
            // With no logged-on user, the captured designer text is shown instead of a name.
            if (loggedOnUser == null)
            {
                StatusBarUserInfoText = m_NoUserLoggedOnText;
                return;
            }

            string loggingInformation = loggedOnUser.User.Name;
            StatusBarUserInfoText = loggingInformation;
        }

        #endregion

        #region System Menu

        private void InitializeSystemMenu()
        {
            m_SystemMenu = new SystemMenuHelper(this);
            m_SystemMenu.AppendSeparator();
            m_SystemMenu.AppendItem(Resources.MENU_LOCK_CLIENT, MENU_ID_LOCK_CLIENT);
            m_SystemMenu.AppendItem(Resources.MENU_APP_ABOUT, MENU_ID_APP_ABOUT);
            
            // The lock item is enabled only when user mode is on and a user is logged on at the
            // time the menu is built.
            bool canLockClient = (LogonData.IsUserModeEnabled && LogonData.IsLoggedOn);
            m_SystemMenu.EnableMenuItem(MENU_ID_LOCK_CLIENT, canLockClient);
        }

        [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // System menu commands handled here are consumed and not passed to the base class; all
            // other messages get default handling.
            if (SystemMenuHelper.IsMessageOfId(ref m, MENU_ID_APP_ABOUT))
            {
                OnAppAbout();
            }
            else if (SystemMenuHelper.IsMessageOfId(ref m, MENU_ID_LOCK_CLIENT))
            {
                OnLockClient();
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        private void OnAppAbout()
        {
            // Ctrl+Shift while choosing About switches to service mode: the first time, it logs in
            // and rebuilds the whole tree; once in service mode, it just shows the About box.
            if (((Control.ModifierKeys & Keys.Control) == Keys.Control) && ((Control.ModifierKeys & Keys.Shift) == Keys.Shift))
            {
                if (UserProfiles.ServiceMode)
                {
                    ShowAboutBox();
                }
                else
                {
                    UserProfiles.ServiceModeLogIn();
                    treeViewNavigator.Nodes.Clear();
                    ReloadRootPluginInServiceMode();
                }
            }
            else
            {
                ShowAboutBox();
            }
        }

        private void ShowAboutBox()
        {
            // Shown modally with this form as owner and disposed when it closes.
            using (AboutForm about = new AboutForm())
            {
                about.ShowLicenseDetailsButton = false;
                about.Owner = this;
                about.ShowDialog();
            }
        }

        private void OnLockClient()
        {
            LockClient(false);
        }

        #endregion

        #region TreeView Stuff

        /// <summary>
        /// Signature used with BeginInvoke to re-enter ResynchronizePluginChildren on the UI
        /// thread.
        /// </summary>
        private delegate void DoThreadedReSynchronizeChildren(IAdminConsolePlugin plugin);

        private void UseReSynchronizeChildren(IAdminConsolePlugin plugin)
        {
            ResynchronizePluginChildren(plugin);
        }

        /// <summary>
        /// Refreshes the active plugin.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the refresh operation actually was performed.
        /// <c>false</c> if the refresh operation was canceled e.g. by the plugin
        /// or if there is no active plugin.
        /// </returns>
        private bool RefreshActivePlugin()
        {
            if (m_ActivePlugin == null)
            {
                return false;
            }

            // A wait cursor and suspended layout cover the refresh; the finally restores both even
            // when Refresh throws, which the key handler catches.
            Cursor oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            SuspendLayout();

            try
            {
                return m_ActivePlugin.Refresh();
            }
            finally
            {
                ResumeLayout();
                Cursor = oldCursor;
            }
        }

        private void TreeViewNavigatorAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Programmatic selections made through SetNodeSelectionWithoutUpdateEvents do not
            // schedule a switch.
            if (m_InternallySettingNodeSelection)
            {
                return;
            }

            var pluginNode = treeViewNavigator.SelectedNode as PluginTreeNode;
            if (pluginNode == null || pluginNode.TreeView == null)
            {
                return;
            }

            // Node selection is changed back to the one with loaded active plugin, no need for plugin change logic.
            if (pluginNode == m_ActivePluginTreeNode)
            {
                StopDelayedSelection();
                return;
            }

            // Asynchronously select new plugin node
            CallDelayedSelection();
        }

        private void TreeViewNavigatorBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // the node may not be a PluginTreeNode but rather an expand node placeholder
            var node = e.Node as PluginTreeNode;
            if (node != null)
            {
                node.ExpandChildrenIfNotExpandedYet();
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnClosing(CancelEventArgs e)
        {
            // Tries to unload the current plugin, which may prompt to save; if it remains active,
            // the close is cancelled. The discovery unsubscribe and reset run before that
            // decision.
            DeselectActivePlugin();
            DiscoveryExtensions.DomainControllerConnectionStatusChanged -= DomainControllerConnectionStatusChanged;
            DiscoveryExtensions.Reset();

            if (m_ActivePlugin != null)
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }

        private void MainWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // some keyboard input may be handled at the MainWindow level
            if (e.Handled)
            {
                return;
            }

            if (m_ActivePlugin == null)
            {
                return;
            }

            // refresh
            if (((e.KeyCode == Keys.F5) && (e.Modifiers == Keys.None)))
            {
                try
                {
                    if (RefreshActivePlugin())
                    {
                        e.Handled = true;
                    }
                }
                catch (Exception exception)
                {
                    e.Handled = true;
                    // The plugin gets the first chance to handle a refresh failure; otherwise it
                    // is reported.
                    if (m_ActivePlugin == null || !m_ActivePlugin.HandleError(exception))
                    {
                        ChromeleonExceptionHandler.ReportError(exception);
                    }
                }
            }

            // pass the event to the editor view if not handled yet
            if (!e.Handled)
            {
                m_ActivePlugin.OnKeyUp(e);
            }
        }

        private void MainWindow_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            if (m_ActivePlugin == null)
            {
                return;
            }

            // Key presses go to the plugin unless already handled.
            m_ActivePlugin.OnKeyPress(e);
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }

            if (m_ActivePlugin == null)
            {
                return;
            }

            // Key downs go to the plugin unless already handled.
            m_ActivePlugin.OnKeyDown(e);
        }

        private void PluginRoot_RootPluginsChanged(object sender, EventArgs e)
        {
            var pluginRoot = sender as IAdminConsolePluginRoot;
            if (pluginRoot == null)
            {
                return;
            }

            // Rebuilds all of the root's top-level nodes; AddTopLevelPlugin places them back into
            // sort order.
            RemoveRootPluginNodes(pluginRoot);
            AddRootPluginNodes(pluginRoot);
        }

        private void SelectionUpdateTimer_Tick(object sender, EventArgs e)
        {
            DoDelayedSelectionNow();
        }

        #endregion

        #region Inactivity Monitor and Client Locking
        private void OnClientInactive(object sender, EventArgs e)
        {
            // Inactivity always shows a lock that cannot be cancelled.
            LockClient(false);
        }

        public DialogResult LockClient(bool canCancel)
        {
            // Monitoring is stopped so the inactivity timeout cannot fire again while the lock
            // dialog is open.
            StopInactivityMonitor();

            using (UnlockClientForm lockForm = new UnlockClientForm())
            {
                lockForm.UpdateTitle(LogonData.ShortApplicationName);
                lockForm.CanCancel = canCancel;
                DialogResult result = lockForm.ShowDialog(this);
                // OK means unlocked; Cancel counts only when allowed. Both resume monitoring and
                // return.
                if (result == DialogResult.OK || (canCancel && result == DialogResult.Cancel))
                {
                    StartInactivityMonitor();
                    return result;
                }

                // Logoff, close, restart
                LogonData.NextLogoffComment = lockForm.LogoffComment;
                if (result == DialogResult.Retry)
                {
                    Process.Start(Application.ExecutablePath);
                }
                Close();
                return result;
            }
        }

        private void StartInactivityMonitor()
        {
            // Runs only with user mode on, a logged-on user and a positive locking duration;
            // otherwise the monitor is never created.
            if (LogonData.IsUserModeEnabled && LogonData.IsLoggedOn && LogonData.Policies.ClientLockingDuration > 0)
            {
                InactivityMonitor.Start();
            }
        }

        private void StopInactivityMonitor()
        {
            // Same condition as StartInactivityMonitor, so stopping never creates a monitor that
            // starting would not.
            if (LogonData.IsUserModeEnabled && LogonData.IsLoggedOn && LogonData.Policies.ClientLockingDuration > 0)
            {
                InactivityMonitor.Stop();
            }
        }

        private void LogonData_GlobalLoggedOnUserChanged(object sender, EventArgs e)
        {
            UpdateLoggedOnUserInfo();
        }

        #endregion

        #region IAdminConsole Members

        private static List<IAdminConsolePlugin> BuildParentPluginPath(IAdminConsolePlugin plugin)
        {
            // Recursive, root first. Example: C under B under A yields [A, B, C], the reverse
            // order of the list built in FindPluginNode.
            if (plugin == null)
            {
                return new List<IAdminConsolePlugin>();
            }

            List<IAdminConsolePlugin> result = BuildParentPluginPath(plugin.Parent);
            result.Add(plugin);
            return result;
        }

        public bool SelectPlugin(bool delayLoadEditor, params IAdminConsolePlugin[] pluginPath)
        {
            if (pluginPath == null)
            {
                return false;
            }

            // A single plugin is expanded to its full root-first ancestor path; longer arrays must
            // already be root first.
            if (pluginPath.Length == 1)
            {
                pluginPath = BuildParentPluginPath(pluginPath[0]).ToArray();
            }

            // disable delayed selection in case of the same selection request was re-issued quickly.
            StopDelayedSelection();

            // mark any already ongoing deselection request as interrupted.
            m_DeselectOperationInterruptedByANewSelection = true;

            // now determine the target node to which the selection should jump.
            // and make sure that all parent nodes are expanded to ensure that the specified node is accessible.
            PluginTreeNode pluginNode = null;
            // Each step expands its parent on demand before searching its children, so unloaded
            // branches can be reached.
            foreach (IAdminConsolePlugin nextPlugin in pluginPath)
            {
                TreeNodeCollection nodesCollectionToLookIn;
                if (pluginNode != null)
                {
                    pluginNode.ExpandChildrenIfNotExpandedYet();
                    nodesCollectionToLookIn = pluginNode.Nodes;
                }
                else
                {
                    nodesCollectionToLookIn = treeViewNavigator.Nodes;
                }
                pluginNode = FindPluginNode(nodesCollectionToLookIn, nextPlugin);
                if (pluginNode == null)
                {
                    return false;
                }
            }

            // Reached with null only for an empty path array.
            if (pluginNode == null)
            {
                return false;
            }

            if (pluginNode.Plugin == m_ActivePlugin)
            {
                return true;
            }

            // DeselectActivePlugin clears the interruption flag at its start, so only a further
            // request during it cancels this one.
            DeselectActivePlugin();

            // Check if active plugin could be replaced with a new one
            if (m_ActivePlugin != null)
            {
                return false;
            }

            // The node is selected silently and the timer is started; without delayLoadEditor the
            // switch is done at once. True means the switch was accepted even if the editor loads
            // later.
            SetNodeSelectionWithoutUpdateEvents(pluginNode);
            CallDelayedSelection();
            if (!delayLoadEditor)
            {
                // need to open immediately, not delayed:
                DoDelayedSelectionNow();
            }

            return true;
        }

        public void ExpandPlugin(params IAdminConsolePlugin[] pluginPath)
        {
            if (pluginPath == null)
            {
                return;
            }

            if (pluginPath.Length == 1)
            {
                pluginPath = BuildParentPluginPath(pluginPath[0]).ToArray();
            }

            // find the target node, and make sure that all relevant parents are expanded:
            PluginTreeNode pluginNode = null;
            // Each node on the path is materialized and expanded visibly, including the last one;
            // selection does not change, and a missing node stops the walk silently.
            foreach (IAdminConsolePlugin nextPlugin in pluginPath)
            {
                pluginNode = FindPluginNode((pluginNode == null) ? treeViewNavigator.Nodes : (pluginNode.Nodes), nextPlugin);
                if (pluginNode == null)
                {
                    return;
                }
                pluginNode.ExpandChildrenIfNotExpandedYet();
                pluginNode.Expand();
            }
        } // end of ExpandPlugin

        public HelpManager HelpManager
        {
            get
            {
                // Created on first access and reused afterwards.
                if (m_HelpManager == null)
                {
                    m_HelpManager = new HelpManager();
                }

                return m_HelpManager;
            }
        }

        public void ResynchronizePluginChildren(IAdminConsolePlugin plugin)
        {
            if (plugin == null)
            {
                throw new ArgumentNullException("plugin");
            }
            // Calls from other threads are posted to the UI thread; a null plugin throws before
            // any posting.
            if (InvokeRequired)
            {
                BeginInvoke(new DoThreadedReSynchronizeChildren(UseReSynchronizeChildren), new object[] {plugin});
                return;
            }

            // A plugin whose node does not exist in the tree is ignored.
            PluginTreeNode pluginNode = FindPluginNode(plugin);
            if (pluginNode == null)
            {
                return;
            }

            pluginNode.ReSynchronizeChildren();
        }

        public IAdminConsolePlugin ActivePlugin
        {
            get
            {
                return m_ActivePlugin;
            }

            set
            {
                // Unlike DeselectActivePlugin, this ignores OnDeactivate's result, asks nothing
                // about saving and leaves the editor panel unchanged.
                if (m_ActivePlugin == value)
                {
                    return;
                }

                // set and activate the new plugin
                if (m_ActivePlugin != null)
                {
                    m_ActivePlugin.OnDeactivate();
                }
                m_ActivePlugin = value;
                if (m_ActivePlugin != null)
                {
                    m_ActivePlugin.OnActivate();
                    // update treeview
                    PluginTreeNode pluginNode = FindPluginNode(m_ActivePlugin);
                    if (pluginNode != null)
                    {
                        // This raises AfterSelect; m_ActivePluginTreeNode is not updated here, so
                        // a delayed switch is scheduled, and DoDelayedSelectionNow then finds this
                        // plugin already active and does nothing.
                        treeViewNavigator.SelectedNode = pluginNode;
                    }
                }
            }
        }

        public string StatusBarText
        {
            get
            {
                return toolStripStatusLabelSelectionInfo.Text;
            }

            set
            {
                // Null is shown as empty text.
                toolStripStatusLabelSelectionInfo.Text = value ?? string.Empty;
            }
        }

        public string StatusBarUserInfoText
        {
            get
            {
                return toolStripStatusLabelLoggedOnUser.Text;
            }

            set
            {
                // Null is shown as empty text.
                toolStripStatusLabelLoggedOnUser.Text = value ?? string.Empty;
            }
        }

        public void ShowEditorView(Control view)
        {
            // Lets a plugin replace the editor panel content with its own control through the same
            // single-view rule.
            PlaceView(view);
        }
        #endregion

        #region Disposing

        /// <summary>
        ///  Dispose the control, freeing and disposing all resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Returns early if cleanup has already started, so it runs only once.
                if (m_IsDisposing)
                {
                    return;
                }

                if (disposing)
                {
                    m_IsDisposing = true;

                    // Only plugins of top-level nodes are disposed here, and only those
                    // implementing IDisposable.
                    foreach (var disposable in treeViewNavigator.Nodes.OfType<PluginTreeNode>().Select(item => item.Plugin).OfType<IDisposable>())
                    {
                        disposable.Dispose();
                    }

                    treeViewNavigator.Nodes.Clear();

                    if (m_InactivityMonitor != null)
                    {
                        // The handler is detached before disposal so the monitor no longer
                        // references this form.
                        m_InactivityMonitor.Inactive -= OnClientInactive;
                        m_InactivityMonitor.Dispose();
                    }

                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                // The base class is always disposed, even when the cleanup above throws.
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout: a split container with the navigator tree in a fixed left panel and
        /// the editor area on the right, and a bottom status strip with selection text, a wide
        /// spacer, the right-aligned domain controller icon and the user label. Its designer
        /// splitter distance of 240 may be replaced by the saved profile value.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainWindow));
            splitContainerAdv1 = new Syncfusion.Windows.Forms.Tools.SplitContainerAdv();
            treeViewNavigator = new TreeView();
            statusStrip1 = new Syncfusion.Windows.Forms.Tools.StatusStripEx();
            toolStripStatusLabelSelectionInfo = new Syncfusion.Windows.Forms.Tools.StatusStripLabel();
            statusStripLabelSpacer = new Syncfusion.Windows.Forms.Tools.StatusStripLabel();
            statusStripLabelDomainController = new Syncfusion.Windows.Forms.Tools.StatusStripLabel();
            toolStripStatusLabelLoggedOnUser = new ToolStripStatusLabel();
            imageList = new ImageList(components);
            ((ISupportInitialize)splitContainerAdv1).BeginInit();
            splitContainerAdv1.Panel1.SuspendLayout();
            splitContainerAdv1.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainerAdv1
            // 
            splitContainerAdv1.BeforeTouchSize = 7;
            resources.ApplyResources(splitContainerAdv1, "splitContainerAdv1");
            splitContainerAdv1.FixedPanel = Syncfusion.Windows.Forms.Tools.Enums.FixedPanel.Panel1;
            splitContainerAdv1.HotExpandLine = Color.FromArgb(101, 107, 207);
            splitContainerAdv1.Name = "splitContainerAdv1";
            // 
            // splitContainerAdv1.Panel1
            // 
            splitContainerAdv1.Panel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, Color.FromArgb(190, 194, 203), Color.FromArgb(223, 227, 231));
            splitContainerAdv1.Panel1.Controls.Add(treeViewNavigator);
            // 
            // splitContainerAdv1.Panel2
            // 
            splitContainerAdv1.Panel2.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, Color.FromArgb(190, 194, 203), Color.FromArgb(223, 227, 231));
            splitContainerAdv1.SplitterDistance = 240;
            splitContainerAdv1.Style = Syncfusion.Windows.Forms.Tools.Enums.Style.Office2007Silver;
            // 
            // treeViewNavigator
            // 
            resources.ApplyResources(treeViewNavigator, "treeViewNavigator");
            treeViewNavigator.HideSelection = false;
            treeViewNavigator.HotTracking = true;
            treeViewNavigator.Name = "treeViewNavigator";
            treeViewNavigator.BeforeExpand += TreeViewNavigatorBeforeExpand;
            treeViewNavigator.AfterSelect += TreeViewNavigatorAfterSelect;
            // 
            // statusStrip1
            // 
            statusStrip1.BackColor = SystemColors.Control;
            statusStrip1.BeforeTouchSize = new Size(788, 22);
            statusStrip1.Dock = Syncfusion.Windows.Forms.Tools.DockStyleEx.Bottom;
            statusStrip1.Items.AddRange(new ToolStripItem[]
            {
                toolStripStatusLabelSelectionInfo,
                statusStripLabelSpacer,
                statusStripLabelDomainController,
                toolStripStatusLabelLoggedOnUser
            });
            resources.ApplyResources(statusStrip1, "statusStrip1");
            statusStrip1.MetroColor = Color.Empty;
            statusStrip1.Name = "statusStrip1";
            statusStrip1.OfficeColorScheme = Syncfusion.Windows.Forms.Tools.ToolStripEx.ColorScheme.Silver;
            statusStrip1.ShowItemToolTips = true;
            // 
            // toolStripStatusLabelSelectionInfo
            // 
            toolStripStatusLabelSelectionInfo.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripStatusLabelSelectionInfo.Margin = new Padding(0, 4, 0, 2);
            toolStripStatusLabelSelectionInfo.Name = "toolStripStatusLabelSelectionInfo";
            resources.ApplyResources(toolStripStatusLabelSelectionInfo, "toolStripStatusLabelSelectionInfo");
            // 
            // statusStripLabelSpacer
            // 
            statusStripLabelSpacer.Margin = new Padding(0, 4, 0, 2);
            statusStripLabelSpacer.Name = "statusStripLabelSpacer";
            statusStripLabelSpacer.Padding = new Padding(1500, 0, 1500, 0);
            resources.ApplyResources(statusStripLabelSpacer, "statusStripLabelSpacer");
            // 
            // statusStripLabelDomainController
            // 
            statusStripLabelDomainController.Alignment = ToolStripItemAlignment.Right;
            statusStripLabelDomainController.DisplayStyle = ToolStripItemDisplayStyle.Image;
            statusStripLabelDomainController.Margin = new Padding(0, 4, 0, 2);
            statusStripLabelDomainController.Name = "statusStripLabelDomainController";
            statusStripLabelDomainController.Padding = new Padding(0, 0, 10, 0);
            resources.ApplyResources(statusStripLabelDomainController, "statusStripLabelDomainController");
            // 
            // toolStripStatusLabelLoggedOnUser
            // 
            toolStripStatusLabelLoggedOnUser.Name = "toolStripStatusLabelLoggedOnUser";
            resources.ApplyResources(toolStripStatusLabelLoggedOnUser, "toolStripStatusLabelLoggedOnUser");
            // 
            // imageList
            // 
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(imageList, "imageList");
            imageList.TransparentColor = Color.Transparent;
            // 
            // MainWindow
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerAdv1);
            Controls.Add(statusStrip1);
            Name = "MainWindow";
            splitContainerAdv1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerAdv1).EndInit();
            splitContainerAdv1.ResumeLayout(false);
            statusStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
