/*
 * Collects import sources (single files, whole folders and database connections) as nodes in a
 * tree, then turns them into a list of import tasks when the user presses Import. Each added file
 * is matched to plugins by its upper-cased extension through m_PluginExtensions and becomes a
 * FileNode, a GroupNode of several files, or a FolderNode. Drag-and-drop and the toolbar regroup
 * and reorder these nodes, and the property grid or a plugin's own control edits the selected
 * node. AddNode and the other edits call UpdateControl to keep the toolbar state in step.
 * ProcessNodes builds m_Tasks, and Tasks exposes it, so read Tasks only after ProcessNodes has
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Help;
using Mivotor.Common.Controls;
using Mono.Addins;
using Syncfusion.Collections;
using Syncfusion.Windows.Forms.Tools;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImporter.Properties;
using Syncfusion.Windows.Forms;

namespace Brimerel.DataImporter.ImportUI
{
    internal class ImportForm : Office2007Form
    {

        /// <summary>
        /// Stage counters written by GetFilesInFolders and read again in ProcessNodes, so later
        /// search dialogs continue the same stage numbering.
        /// </summary>
        private int m_StageNum;
        private int m_TotalStages;
        private readonly IEnumerable<IImportPluginInfo> m_ImportPlugins;
        /// <summary>
        /// Tracks the highlighted drop target; its DropPosition decides above, below or on-node
        /// behaviour in both the drag-over checks and the drop itself.
        /// </summary>
        private readonly TreeViewAdvDragHighlightTracker m_Tracker;
        /// <summary>
        /// One custom editor per node, created on first selection and reused afterwards, so a
        /// plugin control keeps its state between selections.
        /// </summary>
        private readonly Dictionary<TreeNodeAdv, IImportControl> m_CustomControls = new Dictionary<TreeNodeAdv, IImportControl>();
        /// <summary>
        /// Stays unset until ProcessNodes runs; Tasks wraps it, so Tasks must not be read before
        /// then.
        /// </summary>
        private List<ImportTask> m_Tasks;
        /// <summary>
        /// Only the constructors that take a destination set this; after the parameterless
        /// constructor alone it stays null.
        /// </summary>
        private readonly Uri m_DefaultDestination;
        /// <summary>
        /// Maps an upper-cased extension key such as "*.TIF" to every plugin that claims it; one
        /// extension may map to several plugins.
        /// </summary>
        private readonly Dictionary<string, List<IImportPluginInfo>> m_PluginExtensions;
        /// <summary>
        /// Whichever editor (the property grid or a plugin control in Panel2) is currently shown;
        /// AfterSelect hides it before choosing the next.
        /// </summary>
        private Control m_ActiveEditorControl;

        public ImportForm()
        {
            // Must come first, because every later step touches controls the designer code
            // creates.
            InitializeComponent();

            // OrderBy on a bool puts false before true, so names containing "Torrerix" sort
            // ahead of the rest. The sort is lazy over the array and runs again on every
            // enumeration.
            var impMan = ServiceLocator.GetService<ImportAddinManager>();
            // alphabetical sort with Torrerix plugins first
            m_ImportPlugins = impMan.GetImportPlugins().ToArray()
                    .OrderBy(p => !p.Name.Contains("Torrerix")).ThenBy(p => p.Name);

            // When the first query finds nothing, Mono.Addins is initialized if needed and its
            // registry rescanned. The retried list keeps the manager's order and is not sorted by
            // the rule above.
            if (!m_ImportPlugins.Any())
            {
                // force a registry update and try again
                if (!AddinManager.IsInitialized)
                {
                    AddinManager.Initialize();
                }
                AddinManager.Registry.Update();
                m_ImportPlugins = impMan.GetImportPlugins().ToArray();
            }

            // With still no plugins, the user is told and the form is closed with Cancel.
            if (!m_ImportPlugins.Any())
            {
                MessageBox.Show(this, Resources.NoImportAddinsPresentText, Resources.NoImportAddinsPresentCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
                Close();
            }

            // The Database button only makes sense when at least one plugin imports from
            // databases; DBToolStripMenuItem_Click relies on it being hidden otherwise.
            var databasePlugins = ImportHelper.GetPluginsForDatabases(m_ImportPlugins).ToList();

            if (!databasePlugins.Any())
            {
                DBToolStripMenuItem.Visible = false; // hide the Database button if there are no DBImport plugins
            }

            // Finds the property grid's internal PropertyGridView child by full type name
            // (case-insensitive) and, through reflection, replaces its private serviceProvider
            // field with a PropertyGridServiceProvider that wraps the grid. If the field is not
            // found, the grid is left as it is.
            foreach (Control control in propertyGrid.Controls)
            {
                if (string.Compare(control.GetType().FullName, "System.Windows.Forms.PropertyGridInternal.PropertyGridView", true, CultureInfo.InvariantCulture) != 0)
                {
                    continue;
                }

                var field = control.GetType().GetField("serviceProvider", BindingFlags.Instance | BindingFlags.NonPublic);

                if (field != null)
                {
                    field.SetValue(control, new PropertyGridServiceProvider(propertyGrid));
                }
            }

            labelInfo.Text = Resources.NoFilesSelected;
            
            m_Tracker = new TreeViewAdvDragHighlightTracker(treeViewItems);
            // A shared image list; AddFile registers each file's icon in it before the node is
            // added.
            treeViewItems.StateImageList = ImportControlImageList.Instance;

            // Only properties whose attributes match this localizable "CategoryImport" category
            // appear in the grid, so other public properties of the selected objects stay hidden.
            propertyGrid.BrowsableAttributes = new AttributeCollection(new LocalizableCategoryAttribute("CategoryImport", "Import Settings"));
            // The tree panel starts at a third of the form width, for example 300 pixels on a
            // 900-pixel form.
            splitContainer.SplitterDistance = Width / 3;
            
            // The property grid is the starting editor, so the first AfterSelect has a control to
            // hide.
            m_ActiveEditorControl = propertyGrid;

            TorrerixColors.Apply(this); // sets background colors of form etc

            // Fires when top-level nodes are added or removed and keeps Import enabled only while
            // the tree has at least one node.
            treeViewItems.Nodes.CollectionChanged += ImporterControlOnCollectionChanged;

            // The title-bar help button and F1 both open the same help topic.
            HelpButton = true;
            HelpRequested += OnHelpRequested;
            HelpButtonClicked += OnHelpButtonClicked;
        }

        /// <summary>
        /// Builds the extension map used for filtering, dropping and adding files. Keys are
        /// upper-cased, and GetExtension looks files up as "*" plus the upper-cased extension, so
        /// "scan.tif" is looked up as "*.TIF". A plugin listing both "*.tif" and "*.TIF" is stored
        /// once under that key, because Contains rejects the duplicate.
        /// </summary>
        private ImportForm(Uri defaultDestination)
            : this()
        {
            m_DefaultDestination = defaultDestination;

            m_PluginExtensions = new Dictionary<string, List<IImportPluginInfo>>();
            foreach (var plugin in m_ImportPlugins)
            {
                foreach (var extensionUpper in plugin.Extensions.Select(e => e.ToUpperInvariant()))
                {
                    List<IImportPluginInfo> plugins;
                    if (!m_PluginExtensions.TryGetValue(extensionUpper, out plugins))
                    {
                        plugins = new List<IImportPluginInfo>();
                        m_PluginExtensions[extensionUpper] = plugins;
                    }

                    if (!plugins.Contains(plugin))
                    {
                        plugins.Add(plugin);
                    }
                }
            }

            // Sets the empty-list labels and toolbar state before any nodes exist.
            UpdateControl();
        }

        /// <summary>
        /// AddRange skips AddNode, so these prepared nodes are not expanded; UpdateControl is
        /// called once after all are in.
        /// </summary>
        public ImportForm(Uri defaultDestination, IEnumerable<TreeNodeAdv> nodes)
            : this(defaultDestination)
        {
            treeViewItems.Nodes.AddRange(nodes.ToArray());

            UpdateControl();
        }

        /// <summary>
        /// A null file list gives an empty form rather than an error.
        /// </summary>
        public ImportForm(Uri defaultDestination, IEnumerable<string> files)
            : this(defaultDestination)
        {
            if (files != null)
            {
                AddFiles(files);
            }
        }

        /// <summary>
        /// Rebuilds tree nodes from existing tasks; every element is cast to DefaultImportTask. A
        /// task with one source whose path has no extension becomes a DatabaseNode, and one with an
        /// extension becomes a FileNode. Any other source count, including zero, becomes a
        /// GroupNode named after the task.
        /// </summary>
        public ImportForm(Uri defaultDestination, IEnumerable<ImportTask> tasks)
            : this(defaultDestination)
        {
            foreach (DefaultImportTask task in tasks)
            {
                var sourceList = task.Sources;
                var destination = task.Destination;
                var plugin = task.Plugin;
                var name = task.Name; // Used for GroupNode.GroupName
                if (sourceList.Count == 1)
                {
                    // Check if an extension exists
                    if (string.IsNullOrEmpty(Path.GetExtension(task.Source)))
                    {
                        AddNode(new DatabaseNode(task));
                    }
                    else
                    {
                        AddNode(new FileNode(plugin, new FileInfo(sourceList[0]), destination));
                    }
                }
                else
                {
                    var fileNodes = sourceList.Select(file => new FileNode(plugin, new FileInfo(file), destination)).ToList();
                    AddNode(GroupNode.FromFileNodes(destination, plugin, fileNodes, name));
                }
            }
        }

        /// <summary>
        /// The array of <see cref="TreeNodeAdv"/> instances that should be imported.
        /// </summary>
        public IEnumerable<TreeNodeAdv> Nodes
        {
            // Only top-level nodes that are ImportFormKeyedTreeNodeAdv are returned, and child
            // nodes of groups are not included. The query is lazy, so it reflects the tree at the
            // time it is enumerated.
            get
            {
                return treeViewItems.Nodes.Cast<TreeNodeAdv>()
                                    .Select(node => new { node, keyedNode = node as ImportFormKeyedTreeNodeAdv })
                                    .Where(a => a.keyedNode != null)
                                    .Select(a => a.keyedNode);
            }
        }

        public ReadOnlyCollection<ImportTask> Tasks
        {
            get { return new ReadOnlyCollection<ImportTask>(m_Tasks); }
        }

        /// <summary>
        /// Cancelling stops the form from entering its default "what's this" cursor mode after the
        /// topic has been opened.
        /// </summary>
        private void OnHelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();

            e.Cancel = true;
        }

        private void ShowHelp()
        {
            new HelpManager().DisplayTopicId(this, HelpTopicId.ImportForm);
        }

        /// <summary>
        /// Marking the request handled stops it from passing on to parent controls after the topic
        /// has been shown.
        /// </summary>
        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();

            hlpevent.Handled = true;
        }

        private void ImporterControlOnCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            buttonImport.Enabled = (treeViewItems.Nodes.Count > 0);
        }

        /// <summary>
        /// Starts at the last used folder only if that folder still exists, saves the new choice to
        /// settings, then adds one FolderNode for it. Files inside are searched only later, in
        /// ProcessNodes.
        /// </summary>
        private void FolderToolStripMenuItemClick(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(Settings.Default.LastOpenedFolder) && Directory.Exists(Settings.Default.LastOpenedFolder))
                {
                    dialog.SelectedPath = Settings.Default.LastOpenedFolder;
                }
                dialog.ShowNewFolderButton = false;
                dialog.Description = Resources.Select_the_folder_to_add;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    var selectedPath = dialog.SelectedPath;
                    Settings.Default.LastOpenedFolder = selectedPath;
                    Settings.Default.Save();
                    var folder = new FolderNode(new DirectoryInfo(selectedPath), m_DefaultDestination, null);
                    AddNode(folder);
                }
            }
        }

        

        /// <summary>
        /// The filter lists only file-based plugins; the chosen files then go through the same
        /// extension routing as dropped files.
        /// </summary>
        private void FileToolStripMenuItemClick(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;

                dialog.Title = Resources.Select_the_files_to_add;
                dialog.Filter = ImportHelper.CreateFilter(ImportHelper.GetPluginsForFiles(m_ImportPlugins), true);

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    var fileNames = dialog.FileNames;
                    AddFiles(fileNames);
                }
            }
        }

        /// <summary>
        /// With more than one database plugin the user picks one and may cancel; otherwise the
        /// single entry is taken. The constructor hides this button when the list is empty.
        /// </summary>
        private void DBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var databasePlugins = ImportHelper.GetPluginsForDatabases(m_ImportPlugins).ToList();

            IImportPluginInfo selectedPlugin = null;

            if (databasePlugins.Count > 1)
            {
                using (var dialog = new DatabaseTypeSelectionDialog(databasePlugins))
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        selectedPlugin = dialog.SelectedPlugin;
                    }
                    else
                    {
                        return; // the user cancelled
                    }
                }
            }
            else
            {
                selectedPlugin = databasePlugins[0];
            }
            
            if (selectedPlugin != null)
            {
                var plugin = selectedPlugin.Instance;
                // The plugin creates a task and a custom control for it. Only a wrapper that is
                // also a Control is shown in a host dialog, and only an OK result calls UpdateTask
                // and then adds the task as a DatabaseNode.
                var importTask = plugin.CreateImportTask(selectedPlugin, m_DefaultDestination);

                IImportControl importControlWrapper = plugin.GetCustomControl(importTask);

                var importControl = importControlWrapper as Control;

                if (importControl != null)
                {
                    using (var form = new ImportControlHost(selectedPlugin.Name, importControl))
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            importControlWrapper.UpdateTask();
                            AddDatabaseImport(importTask);
                        }
                }
            }
            
        }

        /// <summary>
        /// The selection is copied to an array first, so removing nodes does not change the
        /// collection being looped over.
        /// </summary>
        private void ToolStripButtonRemoveClick(object sender, EventArgs e)
        {
            var selection = treeViewItems.SelectedNodes;
            if (selection != null) RemoveNodes(selection.ToArray());
        }

        private void RemoveNodes(IEnumerable nodes)
        {
            foreach (TreeNodeAdv node in nodes)
                node.Remove();

            UpdateControl();
        }

        /// <summary>
        /// Every new node goes in at the top level, is expanded and triggers a refresh of the
        /// toolbar state.
        /// </summary>
        internal void AddNode(TreeNodeAdv node)
        {
            treeViewItems.Nodes.Add(node);
            node.Expand();

            UpdateControl();
        }

        #region Drag

        /// <summary>
        /// The effect starts as None, so any data other than dropped files or tree-node arrays is
        /// refused.
        /// </summary>
        private void TreeViewItemsDragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                OnFileDragOver(e);
            }
            else if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])))
            {
                OnNodeDragOver(e);
            }
        }

        private void OnNodeDragOver(DragEventArgs e)
        {
            e.Effect = CanMoveNodes(e) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// Updates the highlight first, whatever the outcome, so the user sees the target even for
        /// refused drops. A move is allowed only when all dragged nodes share one exact type and
        /// one plugin wrapper. Over empty space only GroupedFileNodes may drop, which takes them
        /// out of their group. Otherwise the target's plugin must match and VerifyNodeCombination
        /// decides from the types and drop position.
        /// </summary>
        private bool CanMoveNodes(DragEventArgs e)
        {
            Point clientPoint;
            var target = GetTarget(e, out clientPoint);

            m_Tracker.SetHighlightNode(target, clientPoint);

            var dropNodes = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];

            if (dropNodes == null || dropNodes.Length == 0)
            {
                return false;
            }

            if (GetDropTypeCount(dropNodes) != 1)
            {
                return false;
            }

            var dropPlugins = GetDropPlugins(dropNodes);

            if (dropPlugins.Length > 1 || dropPlugins.Length == 0)
            {
                return false;
            }

            var dropType = dropNodes[0].GetType();

            if (target == null)
            {
                if (dropType == typeof(GroupedFileNode))
                    return true;
                return false;
            }

            if (!VerifyPluginsMatch(dropPlugins[0], target)) return false;

            var targetType = target.GetType();
            if (VerifyNodeCombination(dropType, targetType))
                return true;

            return false;
        }

        /// <summary>
        /// Counts exact runtime types, for example two FileNodes give 1, while a FileNode with a
        /// GroupedFileNode gives 2.
        /// </summary>
        private static int GetDropTypeCount(IEnumerable<TreeNodeAdv> dropNodes)
        {
            return dropNodes.Select(node => new { node, type = node.GetType() })
                            .Select(a => a.type)
                            .Distinct()
                            .Count();
        }

        /// <summary>
        /// Non-keyed nodes are skipped, so a drag made only of such nodes yields an empty array,
        /// which CanMoveNodes refuses.
        /// </summary>
        private static ImportPluginWrapper[] GetDropPlugins(IEnumerable<TreeNodeAdv> dropNodes)
        {
            return dropNodes.Select(node => new { node, pluginSettings = node as ImportFormKeyedTreeNodeAdv })
                            .Where(a => a.pluginSettings != null)
                            .Select(a => a.pluginSettings.PluginWrapper)
                            .Distinct()
                            .ToArray();
        }

        /// <summary>
        /// A target without a plugin wrapper always passes; a keyed target must carry the same
        /// wrapper as the dragged nodes.
        /// </summary>
        private static bool VerifyPluginsMatch(ImportPluginWrapper dropPlugin, TreeNodeAdv targetNode)
        {
            var targetPluginWrapper = targetNode as ImportFormKeyedTreeNodeAdv;
            if ((targetPluginWrapper != null) && (targetPluginWrapper.PluginWrapper != dropPlugin))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allowed moves: a FileNode dropped onto a GroupNode joins it, one dropped onto another
        /// FileNode makes a new group, and one dropped above or below a GroupedFileNode is inserted
        /// beside it. GroupedFileNodes may go anywhere. Types are compared exactly, so subclasses
        /// do not match these cases.
        /// </summary>
        private bool VerifyNodeCombination(Type dropType, Type targetType)
        {
            bool result = false;
            var dropPosition = m_Tracker.DropPosition;
            if ((dropType == typeof(FileNode)) && (targetType == typeof(GroupNode)))
            {
                // Drop onto the group
                if (dropPosition == TreeViewDropPositions.OnNode)
                {
                    result = true;
                }
            }
            else if ((dropType == typeof(FileNode)) && (targetType == typeof(FileNode)))
            {
                // Drop onto the filenode to create a group
                if (dropPosition == TreeViewDropPositions.OnNode)
                {
                    result = true;
                }
            }
            else if ((dropType == typeof(FileNode)) && (targetType == typeof(GroupedFileNode)))
            {
                // Drop onto the group
                if ((dropPosition == TreeViewDropPositions.AboveNode) || (dropPosition == TreeViewDropPositions.BelowNode))
                {
                    result = true;
                }
            }
            else if (dropType == typeof(GroupedFileNode))
            {
                // Move the file in the group
                return true;
            }
            return result;
        }

        /// <summary>
        /// Copy is offered only when every path that is an existing file has an extension key in
        /// the map (compared ignoring case). Other paths, such as folders, are not checked here,
        /// and one unknown file extension refuses the whole drop.
        /// </summary>
        private void OnFileDragOver(DragEventArgs e)
        {
            var paths = e.Data.GetData(DataFormats.FileDrop) as string[];

            if (paths != null)
            {
                foreach (var path in paths)
                {
                    if (File.Exists(path))
                    {
                        var extension = string.Format("*{0}", Path.GetExtension(path));
                        if (!m_PluginExtensions.Keys.Contains(extension, StringComparer.InvariantCultureIgnoreCase))
                        {
                            return;
                        }
                    }
                }

                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Path.GetExtension returns null only for a null path, giving "*.*". A name without an
        /// extension gives an empty string and so the key "*". Example: "scan.tif" gives "*.TIF".
        /// </summary>
        private static string GetExtension(string path)
        {
            var extension = Path.GetExtension(path);

            if (extension != null)
            {
                var extensionUpper = extension.ToUpperInvariant();
                return string.Format("*{0}", extensionUpper);
            }

            return "*.*";
        }

        /// <summary>
        /// The highlight is cleared after either kind of drop, so no target stays marked.
        /// </summary>
        private void TreeViewItemsDragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                OnFileDragDrop(e);
            }
            else if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])))
            {
                OnNodeDragDrop(e);
            }

            m_Tracker.ClearHighlightNode();
        }

        /// <summary>
        /// Applies the move that CanMoveNodes allowed, using the first node's exact type and the
        /// target's type. A BelowNode drop of GroupedFileNodes onto a GroupNode header inserts them
        /// at the start of that group (index 0). Any other target for GroupedFileNodes moves them
        /// out to the top level.
        /// </summary>
        private void OnNodeDragDrop(DragEventArgs e)
        {
            var dropNodes = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];
            if (dropNodes == null || dropNodes.Length == 0)
            {
                return;
            }

            Point clientPoint;
            var target = GetTarget(e, out clientPoint);

            var dropType = dropNodes[0].GetType();

            if (target == null)
            {
                if (dropType == typeof(GroupedFileNode))
                {
                    var fileNodes = (from node in dropNodes
                                    select new { node, gfn = node as GroupedFileNode } into a
                                    where a.gfn != null
                                    select a.gfn)
                                    .ToArray();
                    MoveFilesOutOfGroup(fileNodes);
                }
                return;
            }

            var targetType = target.GetType();

            if (dropType == typeof(FileNode))
            {
                var nodes = (from node in dropNodes
                             select new { node, fileNode = node as FileNode } into a
                             where a.fileNode != null
                             select a.fileNode);

                if (targetType == typeof(GroupNode))
                {
                    DragFilesToGroup(target as GroupNode, nodes);
                    return;
                }

                if (targetType == typeof(GroupedFileNode))
                {
                    var groupedFileNode = target as GroupedFileNode;
                    DragFilesToGroup(groupedFileNode, nodes);
                    return;
                }

                if (targetType == typeof(FileNode))
                {
                    var fileNode = target as FileNode;
                    CreateGroupFromFiles(fileNode, nodes);
                    return;
                }
            }
            else if (dropType == typeof(GroupedFileNode))
            {
                var fileNodes = (from node in dropNodes
                                 select new { node, gfn = node as GroupedFileNode } into a
                                 where a.gfn != null
                                 select a.gfn)
                                .ToArray();
                if (targetType == typeof(GroupedFileNode))
                {
                    var groupedFileNode = target as GroupedFileNode;
                    MoveFilesInGroup(groupedFileNode, fileNodes);
                    return;
                }
                
                if (targetType == typeof(GroupNode) && m_Tracker.DropPosition == TreeViewDropPositions.BelowNode)
                {
                    var groupNode = target as GroupNode;
                    MoveFilesInGroup(groupNode, fileNodes);
                    return;
                }

                MoveFilesOutOfGroup(fileNodes);
            }
        }

        /// <summary>
        /// Union removes duplicates, so the target appears once even if it is also among the
        /// dragged nodes. A group is made only when all nodes share one plugin. It keeps their
        /// common destination, or uses the default when destinations differ. Example: destinations
        /// D1, D1, D2 give two distinct values, so the default is used.
        /// </summary>
        private void CreateGroupFromFiles(FileNode fileNode, IEnumerable<FileNode> fileNodes)
        {
            var nodes = fileNodes.Union(new[] {fileNode}).ToArray();

            // Count the distinct destinations and plugins of the nodes
            var destinationCount = nodes.Select(node => node.Destination).Distinct().Count();
            var pluginsCount = nodes.Select(node => node.Task.Plugin).Distinct().Count();
            if (pluginsCount == 1)
            {
                var destination = (destinationCount == 1) ? nodes[0].Destination : m_DefaultDestination;
                var plugin = nodes[0].Task.Plugin;
                var groupNode = GroupNode.FromFileNodes(destination, plugin, nodes, GetNewName());
                AddNode(groupNode);
            }
        }

        /// <summary>
        /// A BelowNode drop inserts after the target. Example: target at index 2 gives first insert
        /// at 3, the next at 4.
        /// </summary>
        private void DragFilesToGroup(GroupedFileNode groupedFileNode, IEnumerable<FileNode> fileNodes)
        {
            var groupNode = groupedFileNode.Group;
            var index = groupedFileNode.Index;
            if (m_Tracker.DropPosition == TreeViewDropPositions.BelowNode)
            {
                index += 1;
            }
            DragFilesToGroup(groupNode, fileNodes, index);
        }

        /// <summary>
        /// Each file becomes a new top-level FileNode before the grouped original is removed.
        /// Nodes.Add is used directly rather than AddNode, so no expand or toolbar refresh happens
        /// here.
        /// </summary>
        private void MoveFilesOutOfGroup(IEnumerable<GroupedFileNode> groupedFileNodes)
        {
            foreach (var fileNode in groupedFileNodes)
            {
                var node = FileNode.FromGroupedFileNode(fileNode);
                treeViewItems.Nodes.Add(node);
                fileNode.Remove();
            }
        }

        private void MoveFilesInGroup(GroupedFileNode groupedFileNode, GroupedFileNode[] groupedFileNodes)
        {
            var groupNode = groupedFileNode.Group;
            var dropPosition = m_Tracker.DropPosition;
            var index = groupedFileNode.Index;
            if (dropPosition == TreeViewDropPositions.BelowNode)
            {
                index += 1;
            }
            MoveFilesInGroup(groupNode, groupedFileNodes, index);
        }

        /// <summary>
        /// Moves file nodes to group node.
        /// </summary>
        /// <param name="group">groupNode to which nodes will be moved</param>
        /// <param name="groupedFileNodes">Nodes that will be moved</param>
        /// <param name="index">Index where it will be moved</param>
        private void MoveFilesInGroup(GroupNode group, GroupedFileNode[] groupedFileNodes, int index = 0)
        {
            var newNodes = new List<TreeNodeAdv>();
            foreach (var originalFileNode in groupedFileNodes)
            {
                var fileNode = GroupedFileNode.FromGroupedFileNode(originalFileNode);
                group.Nodes.Insert(index++, fileNode);
                newNodes.Add(fileNode);
            }

            treeViewItems.SelectedNodes.Clear();
            treeViewItems.SelectedNodes.AddRange(newNodes);

            foreach (var fileNode in groupedFileNodes)
            {
                fileNode.Remove();
            }
        }

        /// <summary>
        /// An index of -1 appends. Otherwise nodes are inserted one after another from index
        /// onward. Each FileNode is wrapped as a GroupedFileNode and then removed from its old
        /// place.
        /// </summary>
        private static void DragFilesToGroup(GroupNode groupNode, IEnumerable<FileNode> fileNodes, int index = -1)
        {
            foreach (var fileNode in fileNodes)
            {
                var node = new GroupedFileNode(fileNode);
                if (index == -1)
                {
                    groupNode.Nodes.Add(node);
                }
                else
                {
                    groupNode.Nodes.Insert(index++, node);
                }
                fileNode.Remove();
            }
        }

        /// <summary>
        /// Drag events give screen coordinates, so they are converted to tree coordinates.
        /// PointToNode returns null over empty space, which callers treat as a drop onto the top
        /// level.
        /// </summary>
        private TreeNodeAdv GetTarget(DragEventArgs e, out Point clientPoint)
        {
            var screenPoint = new Point(e.X, e.Y);
            clientPoint = treeViewItems.PointToClient(screenPoint);
            return treeViewItems.PointToNode(clientPoint);
        }

        private void OnFileDragDrop(DragEventArgs e)
        {
            var paths = e.Data.GetData(DataFormats.FileDrop) as string[];

            if (paths != null)
            {
                AddFiles(paths);
            }
        }

        #endregion

        /// <summary>
        /// The placeholder label shows only for an empty tree, and the properties hint only when
        /// nothing is selected. Sort needs exactly one selected GroupNode. Move up and down are
        /// considered only when every selected node is a GroupedFileNode, and the extension method
        /// then decides each button.
        /// </summary>
        private void UpdateControl()
        {
            var nonEmpty = (treeViewItems.Nodes.Count > 0);
            labelInfo.Visible = !nonEmpty;
            var nodesSelected = (treeViewItems.SelectedNodes.Count > 0);
            labelProperties.Text = nonEmpty ? Resources.SelectItemForSettings : String.Empty;
            labelProperties.Visible = !nodesSelected;
            toolStripButtonRemove.Enabled = nodesSelected;
            var selectedNodes = treeViewItems.GetSelectedNodes().ToArray();
            var allGrouped = selectedNodes.Length > 0 && selectedNodes.All(n => n is GroupedFileNode);
            var groupSelected = selectedNodes.Length == 1 && selectedNodes[0] is GroupNode;
            sortByAcquisitionDatetimeToolStripMenuItem.Enabled = groupSelected;
            if (allGrouped)
            {
                selectedNodes.SetUpDownControlsEnabled(moveUpToolStripMenuItem, moveDownToolStripMenuItem);
            }
            else
            {
                moveUpToolStripMenuItem.Enabled = false;
                moveDownToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// The form is disabled while ProcessNodes may open search and arrangement dialogs. The
        /// result is OK even if the user cancelled one of those, and errors for single nodes are
        /// shown without stopping the import.
        /// </summary>
        private void ImportClick(object sender, EventArgs e)
        {
            Enabled = false;

            ProcessNodes();

            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Only a single selected node that implements IHasCustomControl gets a plugin editor. On
        /// first use the control is cached, docked to fill Panel2 and added there. Afterwards the
        /// cached one is reused. It returns false when the node supplies no control, so the
        /// property grid is used instead.
        /// </summary>
        private bool PluginCustomControl()
        {
            if (treeViewItems.SelectedNodes.Count == 1)
            {
                TreeNodeAdv node = treeViewItems.SelectedNode;
                if ((node != null) && (node is IHasCustomControl))
                {
                    Control control;
                    if (!m_CustomControls.ContainsKey(node))
                    {
                        var importImpl = (node as IHasCustomControl).ImportControl;
                        if (importImpl == null)
                        {
                            return false;
                        }
                        m_CustomControls.Add(node, importImpl);
                        control = importImpl.ImportControl;
                        importImpl.ImportControl.Dock = DockStyle.Fill;
                        splitContainer.Panel2.Controls.Add(importImpl.ImportControl);
                    }
                    else
                    {
                        control = m_CustomControls[node].ImportControl;
                    }
                    m_ActiveEditorControl = control;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Import is disabled while editors are swapped and turned back on in finally, even if the
        /// swap throws. For the property grid, each selected FileNode is replaced by its Task, so
        /// the grid edits the task's settings, while other nodes are shown as they are.
        /// </summary>
        private void TreeViewItemsAfterSelect(object sender, EventArgs e)
        {
            buttonImport.Enabled = false;

            try
            {
                if (m_ActiveEditorControl != null)
                {
                    m_ActiveEditorControl.Visible = false;
                }

                if (!PluginCustomControl())
                {
                    m_ActiveEditorControl = propertyGrid;
                    var node = (from n in treeViewItems.SelectedNodes.Cast<object>()
                                select new { node = n, fileNode = n as FileNode } into a
                                select a.fileNode == null ? a.node : (object)a.fileNode.Task).ToArray();
                    propertyGrid.SelectedObjects = node;
                    propertyGrid.Refresh();
                }

                m_ActiveEditorControl.Visible = true;
            }
            finally
            {
                UpdateControl();
                buttonImport.Enabled = true;
            }
        }

        /// <summary>
        /// Existing directories are added at once as FolderNodes. Files are sorted by plugin
        /// through the extension map. A file whose extension several plugins claim is listed under
        /// each of them, and a file with no matching plugin is dropped without notice.
        /// </summary>
        internal void AddFiles(IEnumerable<string> paths)
        {
            // Group the files by plugin
            IDictionary<IImportPluginInfo, IList<string>> filesByPlugin = new Dictionary<IImportPluginInfo, IList<string>>();
            foreach (var path in paths)
            {
                if (Directory.Exists(path))
                {
                    AddFolder(new DirectoryInfo(path));
                }
                else
                {
                    List<IImportPluginInfo> plugins;
                    var extension = GetExtension(path);
                    if (m_PluginExtensions.TryGetValue(extension, out plugins))
                    {
                        foreach (var plugin in plugins)
                        {
                            IList<string> files;
                            if (!filesByPlugin.TryGetValue(plugin, out files))
                            {
                                files = new List<string>();
                                filesByPlugin[plugin] = files;
                            }
                            files.Add(path);
                        }
                    }
                }
            }

            foreach (var keyValuePair in filesByPlugin)
            {
                var plugin = keyValuePair.Key;
                IList<string> files = keyValuePair.Value;
                AddFiles(plugin, files);
            }
        }

        /// <summary>
        /// Files are sorted by name first. A multi-file plugin with more than one file gets
        /// PreImport to split them into groups, each becoming a GroupNode named by its key or, for
        /// a null key, the next free name. Otherwise, including a single file for a multi-file
        /// plugin, each file becomes its own FileNode.
        /// </summary>
        private void AddFiles(IImportPluginInfo plugin, IEnumerable<string> fileNames)
        {
            var filesSorted = fileNames.OrderBy(s => s).ToArray();

            if (plugin.Instance.SupportsMultiFileImport && filesSorted.Length > 1)
            {
                var importPlugin = plugin.Instance;
                var files = filesSorted.Select(file => new FileInfo(file)).ToArray();
                var sortedFilePattern = importPlugin.PreImport(files);

                foreach (var group in sortedFilePattern)
                {
                    var fileNodes = group.Value.Select(sortedFile => new FileNode(plugin, sortedFile, m_DefaultDestination));
                    var groupName = group.Key ?? GetNewName();
                    var groupNode = GroupNode.FromFileNodes(m_DefaultDestination, plugin, fileNodes, groupName);
                    AddNode(groupNode);
                }
            }
            else
            {
                foreach (var fileName in filesSorted)
                {
                    var file = new FileInfo(fileName);
                    AddFile(plugin, file);
                }
            }
        }

        /// <summary>
        /// Looks only at top-level GroupNode names and returns the first free "SequenceNN" counting
        /// from 1. Example: with Sequence01 and Sequence03 taken, it returns Sequence02; number 100
        /// would format as "Sequence100".
        /// </summary>
        private string GetNewName()
        {
            var usedNames = (from node in treeViewItems.Nodes.Cast<TreeNodeAdv>()
                             select new { node, groupNode = node as GroupNode } into a
                             where a.groupNode != null
                             select a.groupNode.GroupName)
                            .ToArray();
            var sequence = 1;
            while (true)
            {
                var newName = string.Format("Sequence{0:00}", sequence);
                if (!usedNames.Contains(newName)) return newName;
                ++sequence;
            }
        }

        /// <summary>
        /// A null plugin or file is ignored; the icon is registered before the node is added, so
        /// the tree can show it.
        /// </summary>
        private void AddFile(IImportPluginInfo plugin, FileInfo fileInfo)
        {
            if ((plugin != null) && (fileInfo != null))
            {
                ImportControlImageList.AddIcon(fileInfo.FullName);

                AddNode(new FileNode(plugin, fileInfo, m_DefaultDestination));
            }
        }

        private void AddFolder(DirectoryInfo folder)
        {
            AddNode(new FolderNode(folder, m_DefaultDestination, null));
        }

        private void AddDatabaseImport(ImportTask task)
        {
            AddNode(new DatabaseNode(task));
        }

        /// <summary>
        /// The drag starts only when every selected node reports IsDraggable; a single fixed node
        /// blocks the whole drag.
        /// </summary>
        private void TreeViewItemsItemDrag(object sender, ItemDragEventArgs e)
        {
            if (treeViewItems.GetSelectedNodes().Cast<ImportFormKeyedTreeNodeAdv>().All(n => n.IsDraggable))
            {
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        private void TreeViewItemsDragLeave(object sender, EventArgs e)
        {
            m_Tracker.ClearHighlightNode();
        }

        #region Move nodes

        private void MoveUpToolStripMenuItemClick(object sender, EventArgs e)
        {
            treeViewItems.GetSelectedNodes().MoveUp(1);
            UpdateControl();
        }

        private void MoveDownToolStripMenuItemClick(object sender, EventArgs e)
        {
            treeViewItems.GetSelectedNodes().MoveDown(1);
            UpdateControl();
        }

        #endregion

        /// <summary>
        /// The group's files are read and sorted by the plugin's GetDateTime into an array before
        /// Clear, so the sort does not read from a list it is emptying. Clearing and refilling
        /// happen between DisableAutoRemoval and EnableAutoRemoval.
        /// </summary>
        private void SortByAcquisitionDatetimeToolStripMenuItemClick(object sender, EventArgs e)
        {
            var selectedNodes = treeViewItems.SelectedNodes;
            if (selectedNodes.Count == 1 && selectedNodes[0] is GroupNode)
            {
                var groupNode = selectedNodes[0] as GroupNode;
                var pluginWrapper = groupNode.PluginWrapper;
                if (pluginWrapper != null && pluginWrapper.Plugin != null)
                {
                    var plugin = pluginWrapper.Plugin.Instance;
                    var files = ImportHelper.SortByDate(from fileNode in groupNode.Nodes.Cast<GroupedFileNode>()
                                 select fileNode.Source, plugin.GetDateTime).ToArray();
                    groupNode.DisableAutoRemoval();
                    groupNode.Nodes.Clear();
                    foreach (var fileInfo in files)
                    {
                        groupNode.AddFile(fileInfo);
                    }
                    groupNode.EnableAutoRemoval();
                }
            }
        }

        /// <summary>
        /// Escape clicks the cancel button of the parent form when this form is hosted inside one;
        /// a top-level form has no ParentForm and ignores the key.
        /// </summary>
        private void TreeViewItemsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (ParentForm != null && ParentForm.CancelButton != null)
                    ParentForm.CancelButton.PerformClick();
            }
        }

        /// <summary>
        /// Works in two passes. Top-level nodes first: database and file nodes give their own Task,
        /// a group asks its plugin for one task over its files in tree order, and folders are set
        /// aside. A failure on one node shows its message and the loop goes on. Then folders are
        /// searched and turned into tasks by plugin ability: multi-file plugins go through pattern
        /// and arrangement dialogs, plain plugins get one task per file, and plugins with their own
        /// folder handling are called once.
        /// </summary>
        internal void ProcessNodes()
        {
            var folderNodes = new List<FolderNode>();
            m_Tasks = new List<ImportTask>(); // Task list where we add the imports to

            foreach (TreeNodeAdv node in Nodes)
            {
                try
                {
                    ImportTask task = null;

                    if (node is DatabaseNode)
                    {
                        task = (node as DatabaseNode).Task;
                    }
                    if (node is FileNode)
                    {
                        task = (node as FileNode).Task;
                    }
                    else if (node is FolderNode)
                    {
                        folderNodes.Add((node as FolderNode));
                    }
                    else if (node is GroupNode)
                    {
                        var groupNode = (node as GroupNode);
                        var fileNames = groupNode.Nodes.Cast<ImportFormKeyedTreeNodeAdv>()
                                                 .Where(child => child is GroupedFileNode)
                                                 .Select(child => new { child, fileNode = child as GroupedFileNode })
                                                 .Select(a => a.fileNode.Source.FullName);
                        task = groupNode.PluginWrapper.Plugin.Instance.CreateImportTask(groupNode.PluginWrapper.Plugin, 
                            groupNode.Destination, fileNames, groupNode.GroupName);
                    }

                    if (task != null)
                    {
                        m_Tasks.Add(task);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            var handledFolderPlugins = new HashSet<IImportPluginInfo>();
            // ToArray runs every folder's search dialog before any arrangement dialog. Example
            // with two folders: stages 1 and 2 of 3, leaving m_StageNum at 2 and m_TotalStages at
            // 3 for the dialogs below.
            foreach (var folderNodeData in GetFilesInFolders(folderNodes).ToArray())
            {
                var pluginInfo = folderNodeData.Plugin;
                var files = folderNodeData.Files;
                var destination = folderNodeData.Destination;

                var plugin = pluginInfo.Instance;
                if (plugin.SupportsMultiFileImport)
                {
                    var sortedFilePattern = plugin.PreImport(files);
                    var fileSearchForm = new FileSearchForm(m_StageNum, m_TotalStages, sortedFilePattern, pluginInfo);
                    // Cancelling here or in the arrangement dialog stops all remaining folder
                    // processing, but tasks already added are kept.
                    if (fileSearchForm.ShowDialog(this) == DialogResult.Cancel) // default is OK
                    {
                        break;
                    }

                    using (var dialog = fileSearchForm.SequenceArrangementDialog)
                    {
                        var dialogResult = dialog.ShowDialog(this);
                        if (dialogResult == DialogResult.OK)
                        {
                            foreach (var pair in dialog.Result)
                            {
                                var name = pair.Key;
                                var filePaths = pair.Value.Select(fileInfo => fileInfo.FullName).ToList();
                                var task = pluginInfo.Instance.CreateImportTask(pluginInfo, destination, filePaths, name);
                                m_Tasks.Add(task);
                            }
                        }
                        else if (dialogResult == DialogResult.Cancel)
                        {
                            break;
                        }
                    }
                }
                else if (!plugin.SupportsPluginSpecificFolderHandling)
                {
                    foreach (var file in files)
                    {
                        var task = pluginInfo.Instance.CreateImportTask(pluginInfo, destination, file.FullName, null);
                        m_Tasks.Add(task);
                    }
                }
                else
                {
                    // Add returns false for a plugin already handled, so each such plugin is
                    // called once with all folders that either have no plugin or name this one.
                    if (handledFolderPlugins.Add(pluginInfo))
                    {
                        var foldersInfo = folderNodes.Where(folderNode => folderNode.PluginWrapper.Plugin == null || folderNode.PluginWrapper.Plugin == pluginInfo)
                                                     .Select(folderNode => folderNode.FolderNodeInfo).ToList();
                        m_Tasks.AddRange(plugin.PluginSpecificFolderHandling(foldersInfo, pluginInfo));
                    }
                }
            }
        }

        /// <summary>
        /// Lazy: each folder's search dialog opens only as the caller asks for the next item. A
        /// folder with a fixed plugin is searched for that plugin only, and otherwise for all
        /// plugins. Stages run from 1 to the folder count out of folders plus one. Cancel ends the
        /// sequence, and only non-empty file lists are yielded.
        /// </summary>
        private IEnumerable<FolderNodeData> GetFilesInFolders(IEnumerable<FolderNode> folders)
        {
            var folderNodes = folders.ToArray();
            var numFolders = folderNodes.Length;
            for (var folderNodeIndex = 0; folderNodeIndex < numFolders; ++folderNodeIndex)
            {
                var folderNode = folderNodes[folderNodeIndex];
                var source = folderNode.Source;
                var pluginInfo = folderNode.PluginWrapper.Plugin;
                var destination = folderNode.Destination;
                var searchSubfolders = folderNode.SearchSubfolders;

                var enabledPluginInfo = (pluginInfo != null) ? new[] { pluginInfo } : m_ImportPlugins;

                var stageNum = folderNodeIndex + 1;
                m_StageNum = folderNodeIndex + 1;
                m_TotalStages = numFolders + 1;

                using (var form = new FileSearchForm(source, enabledPluginInfo, stageNum, m_TotalStages, searchSubfolders))
                {
                    if (form.ShowDialog(this) == DialogResult.Cancel) // default is DialogResult.OK
                    {
                        yield break;
                    }
                    var files = form.Files;
                    foreach (var fileList in files)
                    {
                        if (fileList.Value.Count > 0)
                        {
                            yield return new FolderNodeData(fileList.Key, fileList.Value, destination, null);
                        }
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Syncfusion.Windows.Forms.ButtonAdv buttonCancel;
        private Syncfusion.Windows.Forms.ButtonAdv buttonImport;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label labelInfo;
        private Syncfusion.Windows.Forms.Tools.TreeViewAdv treeViewItems;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton folderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRemove;
        private System.Windows.Forms.ToolStripButton sortByAcquisitionDatetimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton moveDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton moveUpToolStripMenuItem;
        private System.Windows.Forms.Label labelProperties;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ToolStripButton DBToolStripMenuItem;

        /// <summary>
        /// Disposes the designer's components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The drag-over and drop handlers are attached to labelInfo as well as
        /// the tree, so files dropped on the empty-list placeholder are handled the same way.
        /// Import and Cancel are set as the form's accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportForm));
            splitContainer = new System.Windows.Forms.SplitContainer();
            labelInfo = new System.Windows.Forms.Label();
            treeViewItems = new Mivotor.Common.Controls.TreeViewAdvUIAutomation();
            toolStrip = new System.Windows.Forms.ToolStrip();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripButton();
            folderToolStripMenuItem = new System.Windows.Forms.ToolStripButton();
            DBToolStripMenuItem = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            sortByAcquisitionDatetimeToolStripMenuItem = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripButton();
            moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripButton();
            labelProperties = new System.Windows.Forms.Label();
            propertyGrid = new System.Windows.Forms.PropertyGrid();
            buttonCancel = new Syncfusion.Windows.Forms.ButtonAdv();
            buttonImport = new Syncfusion.Windows.Forms.ButtonAdv();
            flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(treeViewItems)).BeginInit();
            toolStrip.SuspendLayout();
            flowLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer
            // 
            splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(splitContainer, "splitContainer");
            splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(labelInfo);
            splitContainer.Panel1.Controls.Add(treeViewItems);
            splitContainer.Panel1.Controls.Add(toolStrip);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(labelProperties);
            splitContainer.Panel2.Controls.Add(propertyGrid);
            resources.ApplyResources(splitContainer.Panel2, "splitContainer.Panel2");
            splitContainer.TabStop = false;
            // 
            // labelInfo
            // 
            labelInfo.AllowDrop = true;
            labelInfo.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(labelInfo, "labelInfo");
            labelInfo.Name = "labelInfo";
            labelInfo.DragDrop += new System.Windows.Forms.DragEventHandler(TreeViewItemsDragDrop);
            labelInfo.DragOver += new System.Windows.Forms.DragEventHandler(TreeViewItemsDragOver);
            // 
            // treeViewItems
            // 
            treeViewItems.AllowDrop = true;
            treeViewItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            treeViewItems.CanSelectDisabledNode = false;
            resources.ApplyResources(treeViewItems, "treeViewItems");
            treeViewItems.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.None;
            // 
            // 
            // 
            treeViewItems.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeViewItems.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("treeViewItems.HelpTextControl.Location")));
            treeViewItems.HelpTextControl.Name = "helpText";
            treeViewItems.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("treeViewItems.HelpTextControl.Size")));
            treeViewItems.HelpTextControl.TabIndex = ((int)(resources.GetObject("treeViewItems.HelpTextControl.TabIndex")));
            treeViewItems.HelpTextControl.Text = resources.GetString("treeViewItems.HelpTextControl.Text");
            treeViewItems.HideSelection = false;
            treeViewItems.MetroColor = System.Drawing.Color.FromArgb(17, 158, 218);
            treeViewItems.Name = "treeViewItems";
            treeViewItems.Office2007ScrollBars = true;
            treeViewItems.SelectionMode = Syncfusion.Windows.Forms.Tools.TreeSelectionMode.MultiSelectSameLevel;
            treeViewItems.ShowFocusRect = true;
            treeViewItems.Style = Syncfusion.Windows.Forms.Tools.TreeStyle.Default;
            treeViewItems.ThemesEnabled = true;
            // 
            // 
            // 
            treeViewItems.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            treeViewItems.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            treeViewItems.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("treeViewItems.ToolTipControl.Location")));
            treeViewItems.ToolTipControl.Name = "toolTip";
            treeViewItems.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("treeViewItems.ToolTipControl.Size")));
            treeViewItems.ToolTipControl.TabIndex = ((int)(resources.GetObject("treeViewItems.ToolTipControl.TabIndex")));
            treeViewItems.ToolTipControl.Text = resources.GetString("treeViewItems.ToolTipControl.Text");
            treeViewItems.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(TreeViewItemsItemDrag);
            treeViewItems.AfterSelect += new System.EventHandler(TreeViewItemsAfterSelect);
            treeViewItems.DragDrop += new System.Windows.Forms.DragEventHandler(TreeViewItemsDragDrop);
            treeViewItems.DragOver += new System.Windows.Forms.DragEventHandler(TreeViewItemsDragOver);
            treeViewItems.DragLeave += new System.EventHandler(TreeViewItemsDragLeave);
            treeViewItems.KeyDown += new System.Windows.Forms.KeyEventHandler(TreeViewItemsKeyDown);
            // 
            // toolStrip
            // 
            toolStrip.ForeColor = System.Drawing.Color.MidnightBlue;
            toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            fileToolStripMenuItem,
            folderToolStripMenuItem,
            DBToolStripMenuItem,
            toolStripSeparator1,
            toolStripButtonRemove,
            sortByAcquisitionDatetimeToolStripMenuItem,
            toolStripSeparator2,
            moveDownToolStripMenuItem,
            moveUpToolStripMenuItem});
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Name = "toolStrip";
            toolStrip.TabStop = true;
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            fileToolStripMenuItem.Image = Resources.AddFile16;
            resources.ApplyResources(fileToolStripMenuItem, "fileToolStripMenuItem");
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Click += new System.EventHandler(FileToolStripMenuItemClick);
            // 
            // folderToolStripMenuItem
            // 
            folderToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            folderToolStripMenuItem.Image = Resources.AddFolder16;
            resources.ApplyResources(folderToolStripMenuItem, "folderToolStripMenuItem");
            folderToolStripMenuItem.Name = "folderToolStripMenuItem";
            folderToolStripMenuItem.Click += new System.EventHandler(FolderToolStripMenuItemClick);
            // 
            // DBToolStripMenuItem
            // 
            DBToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            DBToolStripMenuItem.Image = Resources.AddDatabase;
            resources.ApplyResources(DBToolStripMenuItem, "DBToolStripMenuItem");
            DBToolStripMenuItem.Name = "DBToolStripMenuItem";
            DBToolStripMenuItem.Click += new System.EventHandler(DBToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonRemove
            // 
            toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonRemove.Image = Resources.Minus16;
            resources.ApplyResources(toolStripButtonRemove, "toolStripButtonRemove");
            toolStripButtonRemove.Name = "toolStripButtonRemove";
            toolStripButtonRemove.Click += new System.EventHandler(ToolStripButtonRemoveClick);
            // 
            // sortByAcquisitionDatetimeToolStripMenuItem
            // 
            sortByAcquisitionDatetimeToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            sortByAcquisitionDatetimeToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            sortByAcquisitionDatetimeToolStripMenuItem.Image = Resources.Sort16;
            resources.ApplyResources(sortByAcquisitionDatetimeToolStripMenuItem, "sortByAcquisitionDatetimeToolStripMenuItem");
            sortByAcquisitionDatetimeToolStripMenuItem.Name = "sortByAcquisitionDatetimeToolStripMenuItem";
            sortByAcquisitionDatetimeToolStripMenuItem.Click += new System.EventHandler(SortByAcquisitionDatetimeToolStripMenuItemClick);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // moveDownToolStripMenuItem
            // 
            moveDownToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            moveDownToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            moveDownToolStripMenuItem.Image = Resources.Down16;
            moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            moveDownToolStripMenuItem.Click += new System.EventHandler(MoveDownToolStripMenuItemClick);
            // 
            // moveUpToolStripMenuItem
            // 
            moveUpToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            moveUpToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            moveUpToolStripMenuItem.Image = Resources.Up16;
            moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            moveUpToolStripMenuItem.Click += new System.EventHandler(MoveUpToolStripMenuItemClick);
            // 
            // labelProperties
            // 
            labelProperties.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(labelProperties, "labelProperties");
            labelProperties.Name = "labelProperties";
            // 
            // propertyGrid
            // 
            resources.ApplyResources(propertyGrid, "propertyGrid");
            propertyGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            propertyGrid.Name = "propertyGrid";
            propertyGrid.ToolbarVisible = false;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Default;
            buttonCancel.UseVisualStyle = true;
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += new System.EventHandler(ButtonCancelClick);
            // 
            // buttonImport
            // 
            resources.ApplyResources(buttonImport, "buttonImport");
            buttonImport.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2010;
            buttonImport.Name = "buttonImport";
            buttonImport.Office2007ColorScheme = Syncfusion.Windows.Forms.Office2007Theme.Default;
            buttonImport.UseVisualStyle = true;
            buttonImport.UseVisualStyleBackColor = true;
            buttonImport.Click += new System.EventHandler(ImportClick);
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(flowLayoutPanel, "flowLayoutPanel");
            flowLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanel.Controls.Add(buttonCancel);
            flowLayoutPanel.Controls.Add(buttonImport);
            flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // ImportForm
            // 
            AcceptButton = buttonImport;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(splitContainer);
            Controls.Add(flowLayoutPanel);
            Icon = Resources.data_importer;
            Name = "ImportForm";
            UseOffice2007SchemeBackColor = true;
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel1.PerformLayout();
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(treeViewItems)).EndInit();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            flowLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
