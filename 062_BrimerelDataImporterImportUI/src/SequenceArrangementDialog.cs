/*
 * Lets the user arrange import files into named sequences before import. The public constructor
 * turns each non-empty input group into a directory node of file nodes in treeViewFiles and a
 * sequence node of injection nodes in treeViewSequences. Selection changes in either tree call
 * UpdateControls, which enables only the actions the current selection supports. Adding, removing,
 * moving, sorting and renaming edit treeViewSequences, and Result reads that tree back as pairs of
 * sequence name and ordered files. When the plugin supports grouping, adjacent injections with
 * matching date, barcode and vial share a GroupingIndex, and the paint handler shades
 * even-numbered groups.
 */
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Help;
using Mivotor.Common.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    partial class SequenceArrangementDialog : Office2007Form
    {
        /// <summary>
        /// Keys under which LoadImagesFromResources registers the node images in imageList, which
        /// the designer sets as StateImageList of both trees.
        /// </summary>
        internal const string FileInfoKey = "FileInfo";
        internal const string SequenceKey = "Sequence";
        internal const string InjectionKey = "Injection";
        internal const string FolderKey = "Folder";

        /// <summary>
        /// Set only by the public constructor; its Instance supplies SupportsGrouping, GetDateTime
        /// and GetAdditionalInfo for grouping and sorting.
        /// </summary>
        private readonly IImportPluginInfo m_Plugin;

        /// <summary>
        /// Set by ButtonCancelClick so that FormClosing does not run the cancel path a second time;
        /// FormClosing resets it on every call.
        /// </summary>
        private bool m_CancelHandled;
        /// <summary>
        /// Set by the OK and Cancel handlers; FormClosing cancels the close while it is still
        /// false.
        /// </summary>
        private bool m_CloseForm;

        /// <summary>
        /// InitializeComponent must run first because it creates imageList, which
        /// LoadImagesFromResources fills. The closing UpdateControls call disables every action,
        /// because neither tree has a selection yet.
        /// </summary>
        private SequenceArrangementDialog ()
        {
            InitializeComponent ();

            Icon = Properties.Resources.data_importer;

            LoadImagesFromResources ();

            Mivotor.Common.Controls.TorrerixColors.Apply (this);

            UpdateControls ();
        }

        /// <summary>
        /// Each group becomes one sequence, with one injection per file in input order. The same
        /// files are also listed under a directory node in the left tree. Groups with no files add
        /// nothing to either tree.
        /// </summary>
        public SequenceArrangementDialog ( IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> groups, IImportPluginInfo plugin )
            : this ()
        {
            m_Plugin = plugin;

            int count = 0;
            foreach (KeyValuePair<string, IEnumerable<FileInfo>> group in groups)
            {
                string name = group.Key ?? string.Format ( Properties.Resources.NumberedSequenceFormat, count++ );

                // Create sequence
                SequenceTreeNodeAdv sequenceNode = new SequenceTreeNodeAdv ( name, imageList );

                // Extract files from list as we need some information (date etc.)                    
                IList<FileInfo> files = new List<FileInfo> ( group.Value );

                // An empty group is skipped here, and the sequence node built above is simply
                // dropped.
                if ( files.Count >= 1 )
                {
                    // The first file's directory labels the whole group, so any files of the group
                    // from other directories are still listed under it.
                    DirectoryInfo dir = files [ 0 ].Directory;

                    DirectoryInfoTreeNodeAdv dirNode = new DirectoryInfoTreeNodeAdv ( dir, imageList );
                    dirNode.HelpText = dir.FullName;

                    // Create one directly right now
                    foreach ( FileInfo file in group.Value )
                    {
                        // Each file gets one node in the left tree and one injection under the
                        // sequence. Later additions create extra injections that refer to these
                        // same file nodes.
                        FileInfoTreeNodeAdv fileNode = new FileInfoTreeNodeAdv ( file, imageList );
                        dirNode.Nodes.Add ( fileNode );

                        // Create a child node for every file
                        InjectionTreeNodeAdv injectionNode = new InjectionTreeNodeAdv ( fileNode, imageList );
                        sequenceNode.Nodes.Add ( injectionNode );

                        sequenceNode.Expand ();
                    }
                    // If the plugin supports grouping, we should group by date and sample info directly.
                    if ( m_Plugin.Instance.SupportsGrouping )
                    {
                        // Grouping runs on the input order here, because this constructor does not
                        // sort the sequence.
                        sequenceNode.IsGrouped = true;
                        ApplyGroupingByDateAndSampleInfo ( sequenceNode );
                    }

                    // Sort them
                    dirNode.Nodes.Sort ( SortOrder.Ascending );

                    // Add them
                    treeViewFiles.Nodes.Add ( dirNode );

                    // The sequence is named after the sanitised directory name. Groups from the
                    // same directory therefore start with equal names, which
                    // GetUniqueSequenceNames resolves afterwards.
                    name = DataItemArgumentTester.SanitiseItemName ( dir.Name, ItemTypeId.Sequence, string.Empty );

                    sequenceNode.Text = name;
                    treeViewSequences.Nodes.Add ( sequenceNode );
                }
            }

            // This runs only after every sequence is in the tree, so every name is checked against
            // all the others.
            GetUniqueSequenceNames ();
        }

        /// <summary>
        /// Compares every node with each later node, using a case-sensitive ordinal comparison, and
        /// renames a later duplicate. For example, three nodes named "Run" keep "Run" for the
        /// first. The second becomes SequenceNameFormat applied to "Run" and 1. The third collides
        /// with both and ends with suffix 2.
        /// </summary>
        private void GetUniqueSequenceNames ()
        {
            for ( int i = 0; i < treeViewSequences.Nodes.Count; i++ )
            {
                string origName = ( treeViewSequences.Nodes [ i ] as SequenceTreeNodeAdv ).Text;

                for ( int j = i + 1; j < treeViewSequences.Nodes.Count; j++ )
                {
                    SequenceTreeNodeAdv node = ( treeViewSequences.Nodes [ j ] as SequenceTreeNodeAdv );
                    if ( string.CompareOrdinal ( node.Text, origName ) == 0 )
                    {
                        string newName = origName;
                        GetUniqueSequenceName ( origName, ref newName, 1 );
                        node.Text = newName;
                    }
                }

            }

        }

        /// <summary>
        /// Scans all sequence nodes. When one already has the candidate name, the candidate becomes
        /// SequenceNameFormat of origName with the current suffix, and the suffix increases. The
        /// method then recurses to recheck the new candidate from the first node, so recursion
        /// depth grows with the number of collisions.
        /// </summary>
        private void GetUniqueSequenceName ( string origName, ref string newName, int suffix )
        {
            foreach ( SequenceTreeNodeAdv node in treeViewSequences.Nodes )
            {
                if ( string.CompareOrdinal ( node.Text, newName ) == 0 )
                {
                    newName = string.Format ( Properties.Resources.SequenceNameFormat, origName, suffix++ );
                    GetUniqueSequenceName ( origName, ref newName, suffix );
                }
            }
        }

        /// <summary>
        /// Each enumeration walks the current tree anew, so it reflects the arrangement at the time
        /// it is read.
        /// </summary>
        public IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> Result
        {
            get { return GetResult (); }
        }


        /// <summary>
        /// Yields sequences in tree order, each with its files in display order. A sequence without
        /// injections yields an empty list. The inner foreach casts every child to
        /// InjectionTreeNodeAdv.
        /// </summary>
        private IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> GetResult ()
        {
            foreach ( SequenceTreeNodeAdv sequenceNode in treeViewSequences.Nodes )
            {
                IList<FileInfo> injections = new List<FileInfo> ();
                foreach ( InjectionTreeNodeAdv n in sequenceNode.Nodes )
                {
                    injections.Add ( n.FileInfo );
                }

                yield return new KeyValuePair<string, IEnumerable<FileInfo>> ( sequenceNode.Text, injections );
            }
        }


        /// <summary>
        /// Must run after InitializeComponent has created imageList.
        /// </summary>
        private void LoadImagesFromResources ()
        {
            imageList.Images.Add ( FileInfoKey, Properties.Resources.File16 );
            imageList.Images.Add ( SequenceKey, Properties.Resources.Sequence16 );
            imageList.Images.Add ( InjectionKey, Properties.Resources.Injection16 );
            imageList.Images.Add ( FolderKey, Properties.Resources.Directory16 );
        }


        /// <summary>
        /// Also called from FormClosing when the dialog is closed by other means. Setting both
        /// flags lets that close go ahead and keeps FormClosing from repeating this path.
        /// </summary>
        private void ButtonCancelClick ( object sender, EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            m_CloseForm = true;
            m_CancelHandled = true;
            Close ();
        }


        /// <summary>
        /// Performs no validation of its own. m_CloseForm lets FormClosing allow the close, while
        /// m_CancelHandled stays false.
        /// </summary>
        private void ButtonOkClick ( object sender, EventArgs e )
        {
            m_CloseForm = true;
            DialogResult = DialogResult.OK;
            Close ();
        }


        /// <summary>
        /// The individual buttons and menu items are updated first, because the two drop-down
        /// buttons are then enabled from those items' Enabled values. With nothing selected, both
        /// drop-downs end up disabled.
        /// </summary>
        private void UpdateControls ()
        {
            UpdateButtonAdd ();
            UpdateButtonRemove ();

            UpdateMoveUpDown ();
            UpdateSequenceRemoveRenameSort ();

            toolStripDropDownSequence.Enabled = addToolStripMenuItem.Enabled ||
                                                removeToolStripMenuItem.Enabled ||
                                                renameToolStripMenuItem.Enabled ||
                                                sortByInjectionTimeToolStripMenuItem.Enabled;

            toolStripDropDownInjection.Enabled = moveUpToolStripMenuItem.Enabled ||
                                                 moveDownToolStripMenuItem.Enabled;
        }

        /// <summary>
        /// Rename, remove and sort apply only when exactly one node is selected and it is a
        /// sequence.
        /// </summary>
        private void UpdateSequenceRemoveRenameSort ()
        {
            SelectedNodesCollection selection = treeViewSequences.SelectedNodes;

            bool validSelection = false;
            if ( selection.Count == 1 && selection [ 0 ] is SequenceTreeNodeAdv )
            {
                validSelection = true;
            }

            renameToolStripMenuItem.Enabled = validSelection;
            removeToolStripMenuItem.Enabled = validSelection;
            sortByInjectionTimeToolStripMenuItem.Enabled = validSelection;
        }

        /// <summary>
        /// Every selected node must be an injection. Moving up needs the smallest selected index
        /// above 0, and moving down needs the largest below the last index. For example, with five
        /// injections and indices 1 and 3 selected, both moves are enabled. With 0 and 4 selected,
        /// neither is.
        /// </summary>
        private void UpdateMoveUpDown ()
        {
            SelectedNodesCollection selection = treeViewSequences.SelectedNodes;

            bool canMoveUp = false;
            bool canMoveDown = false;

            if ( selection.Count > 0 )
            {
                bool validSelection = true;

                int minSelectedIndex = int.MaxValue;
                int maxSelectedIndex = int.MinValue;

                foreach ( TreeNodeAdv selectedNode in selection )
                {
                    if ( ! ( selectedNode is InjectionTreeNodeAdv ) )
                    {
                        validSelection = false;
                        break;
                    }

                    int index = selectedNode.Index;

                    if ( index < minSelectedIndex )
                    {
                        minSelectedIndex = index;
                    }
                    if ( index > maxSelectedIndex )
                    {
                        maxSelectedIndex = index;
                    }
                }

                if ( validSelection )
                {
                    // there have to be a group with all selected nodes
                    int selectedLevel = selection [ 0 ].Parent.Nodes.Count;

                    canMoveUp = ( minSelectedIndex > 0 );
                    canMoveDown = ( maxSelectedIndex < selectedLevel - 1 );
                }
            }

            moveUpToolStripMenuItem.Enabled = canMoveUp;
            moveDownToolStripMenuItem.Enabled = canMoveDown;
        }



        /// <summary>
        /// Enabled only when the selection is non-empty and every selected node is an injection.
        /// </summary>
        private void UpdateButtonRemove ()
        {
            SelectedNodesCollection selection = treeViewSequences.SelectedNodes;

            bool enabled = false;
            if ( selection.Count > 0 )
            {
                // all selected nodes have to be injection nodes, otherwise we cannot remove it.
                // We don't want the user to remove one sequencenode.
                // Nor that he selects some FileInfoNodes and InjectionNodes.
                bool validSelection = true;
                foreach ( TreeNodeAdv selectedNode in selection )
                {
                    if ( ! ( selectedNode is InjectionTreeNodeAdv ) )
                    {
                        validSelection = false;
                        break;
                    }
                }

                enabled = validSelection;
            }

            buttonRemoveFile.Enabled = enabled;

        }

        /// <summary>
        /// Only the first selected left node is type-checked, so a directory node there disables
        /// adding. On the right, one selected node of any kind is enough; several nodes must all be
        /// injections.
        /// </summary>
        private void UpdateButtonAdd ()
        {
            SelectedNodesCollection selectedFileNodes = treeViewFiles.SelectedNodes;
            SelectedNodesCollection selectedInjectionNodes = treeViewSequences.SelectedNodes;

            bool canAdd = false;
            if ( selectedFileNodes.Count > 0 )
            {
                if ( selectedFileNodes [ 0 ] is FileInfoTreeNodeAdv )
                {
                    // we can always add to one sequencenode, just one FileInfoNode selected.
                    if ( selectedInjectionNodes.Count == 1 )
                    {
                        canAdd = true;
                    }

                    // we can also insert into a level (sibling nodes only) and the selected injectionnodes have to be siblings 
                    // together with the FileInfoNodes, of cause.
                    if ( selectedInjectionNodes.Count > 1 )
                    {
                        bool canInsert = true;
                        foreach ( TreeNodeAdv selectedNode in selectedInjectionNodes )
                        {
                            // we just insert into levels containing InjectionNodes
                            if ( ! ( selectedNode is InjectionTreeNodeAdv ) )
                            {
                                canInsert = false;
                                break;
                            }
                        }

                        canAdd = canInsert;

                    }
                }
            }

            buttonAddFile.Enabled = canAdd;
        }


        /// <summary>
        /// With one sequence selected, the files are appended to its end. Otherwise they are
        /// inserted after the highest selected index, in the first selected node's parent. For
        /// example, with injections 2 and 4 selected and two files, the new nodes land at indices 5
        /// and 6. File nodes stay in the left tree, so a file can be added more than once. Grouping
        /// is cleared, because new injections carry no group index.
        /// </summary>
        private void ButtonAddFileClick ( object sender, EventArgs e )
        {
            SelectedNodesCollection selectedFileNodes = treeViewFiles.SelectedNodes;
            SelectedNodesCollection selectedSequenceOrInjectionNodes = treeViewSequences.SelectedNodes;

            if ( selectedSequenceOrInjectionNodes.Count == 1 )
            {
                if ( selectedSequenceOrInjectionNodes [ 0 ] is SequenceTreeNodeAdv )
                {
                    SequenceTreeNodeAdv selectedSequenceNode = selectedSequenceOrInjectionNodes [ 0 ] as SequenceTreeNodeAdv;
                    foreach ( FileInfoTreeNodeAdv node in selectedFileNodes )
                    {
                        InjectionTreeNodeAdv injection = new InjectionTreeNodeAdv ( node, imageList );

                        selectedSequenceNode.Nodes.Add ( injection );
                    }

                    selectedSequenceNode.IsGrouped = false;
                    return;
                }
            }

            if ( selectedSequenceOrInjectionNodes.Count > 0 )
            {
                // the nodes should be added right to the last selected node. Take the maximum index
                // of all selected nodes.
                int endIndex = selectedSequenceOrInjectionNodes.Cast<TreeNodeAdv> ().Select ( node => node.Index ).Max () + 1;

                SequenceTreeNodeAdv sequence = selectedSequenceOrInjectionNodes [ 0 ].Parent as SequenceTreeNodeAdv;

                IList injections = new List<InjectionTreeNodeAdv> ();
                foreach ( FileInfoTreeNodeAdv node in selectedFileNodes )
                {
                    InjectionTreeNodeAdv injection = new InjectionTreeNodeAdv ( node, imageList );
                    injections.Add ( injection );
                }

                sequence.Nodes.InsertRange ( endIndex, injections );
                sequence.IsGrouped = false;
            }
        }

        /// <summary>
        /// Rejects a name that any sequence node already has, using exact, case-sensitive matching
        /// that includes the node being renamed. It then applies the item-name rules of
        /// DataItemArgumentTester. On success, message is null.
        /// </summary>
        private bool CheckName ( string sequenceName, out string message )
        {
            foreach ( TreeNodeAdv node in treeViewSequences.Nodes )
            {
                if ( node.Text == sequenceName )
                {
                    message = Properties.Resources.EnterUniqueName;
                    return false;
                }
            }

            ValidationResult vr = DataItemArgumentTester.ValidateItemName ( sequenceName, ItemTypeId.Sequence );
            if ( !vr.Successful )
            {
                message = vr.Message;
                return false;
            }

            message = null;
            return true;
        }

        /// <summary>
        /// Works on a clone, because removing a node changes SelectedNodes during the loop. The
        /// parent is read before Remove detaches the node. Only the injection goes away; its file
        /// node stays in treeViewFiles.
        /// </summary>
        private void ButtonRemoveFileClick ( object sender, EventArgs e )
        {
            SelectedNodesCollection selectedNodes = treeViewSequences.SelectedNodes.Clone () as SelectedNodesCollection;

            foreach ( TreeNodeAdv node in selectedNodes )
            {
                SequenceTreeNodeAdv parentSequence = node.Parent as SequenceTreeNodeAdv;

                node.Remove ();

                if ( parentSequence != null )
                {
                    parentSequence.IsGrouped = false;
                }
            }
        }

        private void TreeViewSequencesAfterSelect ( object sender, EventArgs e )
        {
            UpdateControls ();
        }

        private void TreeViewFilesAfterSelect ( object sender, EventArgs e )
        {
            UpdateControls ();
        }

        /// <summary>
        /// The new sequence starts empty. Selecting it makes it the single target for the next add.
        /// </summary>
        private void AddToolStripMenuItemClick ( object sender, EventArgs e )
        {
            string newName;
            if ( GetName ( Properties.Resources.EnterAName, Properties.Resources.AddSequence, string.Empty, out newName ) )
            {
                // Create new SequenceNode
                SequenceTreeNodeAdv sequenceNode = new SequenceTreeNodeAdv ( newName, imageList );
                treeViewSequences.Nodes.Add ( sequenceNode );

                // This is better for the user
                treeViewSequences.SelectedNode = sequenceNode;
            }
        }

        /// <summary>
        /// Keeps prompting until the name passes CheckName or the user leaves the input dialog with
        /// anything other than OK. After each rejection, the error is shown and the next prompt
        /// starts from a sanitised version of the rejected text. On cancel it returns false with
        /// newName null.
        /// </summary>
        private bool GetName ( string text, string caption, string oldName, out string newName )
        {
            string suggestedName = oldName;
            while ( BasicInputDialog.Show ( this, text, caption, suggestedName, out suggestedName ) == DialogResult.OK )
            {
                string message;
                if ( CheckName ( suggestedName, out message ) )
                {
                    newName = suggestedName;
                    return true;
                }

                MessageBox.Show ( this, message, Properties.Resources.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error );
                // create sane name to start edit
                suggestedName = DataItemArgumentTester.SanitiseItemName ( suggestedName, ItemTypeId.Sequence, string.Empty );
            }

            newName = null;
            return false;
        }

        /// <summary>
        /// Asks for confirmation first. Removing a sequence drops all its injections, while their
        /// files remain in the left tree.
        /// </summary>
        private void RemoveToolStripMenuItemClick ( object sender, EventArgs e )
        {
            TreeNodeAdv node = treeViewSequences.SelectedNode;

            if ( node is SequenceTreeNodeAdv )
            {
                DialogResult dr = MessageBox.Show ( this, Properties.Resources.ConfirmDeleteMessage, Properties.Resources.ConfirmDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question );

                if ( dr == DialogResult.Yes )
                {
                    node.Remove ();
                }
            }
        }

        /// <summary>
        /// Submitting the unchanged name is rejected by CheckName, because the node's own text is
        /// already in the tree.
        /// </summary>
        private void RenameToolStripMenuItemClick ( object sender, EventArgs e )
        {
            TreeNodeAdv node = treeViewSequences.SelectedNode;

            if ( node is SequenceTreeNodeAdv )
            {
                string oldName = node.Text;
                string newName;
                if ( GetName ( Properties.Resources.EnterNewName, Properties.Resources.RenameSequence, oldName, out newName ) )
                {
                    node.Text = newName;
                }
            }
        }

        /// <summary>
        /// The nodes are gathered into an array and passed to its MoveDown extension with step 1.
        /// UpdateControls runs afterwards because the indices have changed. Grouping is then
        /// cleared for each moved node's sequence, because the order no longer matches the computed
        /// groups.
        /// </summary>
        private void MoveDownToolStripMenuItemClick ( object sender, EventArgs e )
        {
            var allSelected = treeViewSequences.SelectedNodes.Cast<TreeNodeAdv> ()
                .Select ( selectedNode => selectedNode );
            var ary = allSelected as TreeNodeAdv [] ?? allSelected.ToArray ();
            ary.MoveDown ( 1 );

            UpdateControls ();

            foreach ( var node in ary.Where ( node => node.Parent is SequenceTreeNodeAdv ) )
            {
                var seq = node.Parent as SequenceTreeNodeAdv;
                if ( seq != null ) seq.IsGrouped = false;
            }
        }

        /// <summary>
        /// Mirrors MoveDownToolStripMenuItemClick, using MoveUp with step 1 and the same refresh
        /// and grouping reset.
        /// </summary>
        private void MoveUpToolStripMenuItemClick ( object sender, EventArgs e )
        {
            var allSelected = treeViewSequences.SelectedNodes.Cast<TreeNodeAdv> ()
                .Select ( selectedNode => selectedNode );
            var ary = allSelected as TreeNodeAdv [] ?? allSelected.ToArray ();
            ary.MoveUp ( 1 );

            UpdateControls ();

            foreach ( var node in ary.Where ( node => node.Parent is SequenceTreeNodeAdv ) )
            {
                var seq = node.Parent as SequenceTreeNodeAdv;
                if ( seq != null ) seq.IsGrouped = false;
            }
        }

        private void SetLabelMaxSize ()
        {
            // The description label needs MaximumSize to word wrap correctly.
            // labelDescription.Width is dependent on panelInfo.Height, but not valid until eventually "shown".
            labelDescription.MaximumSize = new Size ( panelInfo.Width, this.Height );
        }

        /// <summary>
        /// Runs on every resize, so the wrap width follows panelInfo's width.
        /// </summary>
        private void SequenceArrangementDialogResize ( object sender, EventArgs e )
        {
            SetLabelMaxSize ();
        }

        /// <summary>
        /// Runs once the dialog is shown, when panelInfo has its final width.
        /// </summary>
        private void SequenceArrangementDialogShown ( object sender, EventArgs e )
        {
            SetLabelMaxSize ();
        }

        void ShowHelp ()
        {
            HelpManager hmgr = new HelpManager ();
            hmgr.DisplayTopicId ( this, HelpTopicId.ImportSequenceArrangement );
        }

        /// <summary>
        /// Cancelling the event stops the form from entering the default help mode that follows a
        /// click on the title-bar help button.
        /// </summary>
        private void SequenceArrangementDialogHelpButtonClicked ( object sender, CancelEventArgs e )
        {
            ShowHelp ();
            e.Cancel = true;
        }

        /// <summary>
        /// Marking the event handled stops the request from going on to the parent controls.
        /// </summary>
        private void SequenceArrangementDialogHelpRequested ( object sender, HelpEventArgs hlpevent )
        {
            ShowHelp ();
            hlpevent.Handled = true;
        }

        /// <summary>
        /// When neither OK nor Cancel has run, for example when the title-bar close button is used,
        /// the cancel path runs first, which sets DialogResult and both flags. m_CancelHandled is
        /// then reset for the next close attempt. The close goes ahead only when m_CloseForm is
        /// true.
        /// </summary>
        private void SequenceArrangementDialogFormClosing ( object sender, FormClosingEventArgs e )
        {
            if ( !m_CloseForm && !m_CancelHandled )
            {
                ButtonCancelClick ( sender, e );
            }
            m_CancelHandled = false;
            // Allow explicit close with dialog result.
            e.Cancel = !m_CloseForm;
        }

        /// <summary>
        /// Sorts the files with ImportHelper.SortByDate, using the plugin's GetDateTime, and
        /// rebuilds the injection nodes from the sorted files. This discards any selection inside
        /// the sequence. Grouping is recomputed afterwards when supported, because it compares
        /// neighbouring dates.
        /// </summary>
        private void SortByInjectionTimeToolStripMenuItemClick ( object sender, EventArgs e )
        {
            SelectedNodesCollection selection = treeViewSequences.SelectedNodes;
            if ( selection.Count == 1 )
            {
                TreeNodeAdv node = selection [ 0 ];
                if ( node is SequenceTreeNodeAdv )
                {
                    SequenceTreeNodeAdv sequenceNode = node as SequenceTreeNodeAdv;

                    var files = from x in sequenceNode.Nodes.Cast<InjectionTreeNodeAdv> ()
                                let injectionNode = x
                                select new { injectionNode, file = injectionNode.FileInfo };

                    IEnumerable<FileInfo> sorted = ImportHelper.SortByDate ( files.Select ( a => a.file ), m_Plugin.Instance.GetDateTime );

                    sequenceNode.Nodes.Clear ();
                    foreach ( FileInfo fileInfo in sorted )
                    {
                        InjectionTreeNodeAdv injectionNode = new InjectionTreeNodeAdv ( fileInfo, imageList );
                        sequenceNode.Nodes.Add ( injectionNode );
                    }

                    if ( m_Plugin.Instance.SupportsGrouping )
                    {
                        sequenceNode.IsGrouped = true;
                        ApplyGroupingByDateAndSampleInfo ( sequenceNode );
                    }
                    else
                    {
                        sequenceNode.IsGrouped = false;
                    }
                }
            }
        }

        /// <summary>
        /// Compares each injection only with the one before it, so the result depends on the
        /// current order. The first injection gets index 0. A changed date starts a new group, and
        /// so does any date equal to DateTime.MaxValue. An unchanged date keeps the group only when
        /// both barcode and vial also match. For example, dates t1, t1, t1, t2 with barcodes A, A,
        /// B, B give indexes 0, 0, 1, 2. Children that are not injections are skipped and do not
        /// update the remembered values.
        /// </summary>
        private void ApplyGroupingByDateAndSampleInfo ( SequenceTreeNodeAdv sequenceNode )
        {
            DateTime lastDate = DateTime.MaxValue;
            string lastBarcode = string.Empty;
            string lastVialInfo = string.Empty;
            int groupingIndex = 0;

            // No possibility to group if there are no injections
            for ( int i = 0 ; i < sequenceNode.Nodes.Count ; i++ )
            {
                InjectionTreeNodeAdv injectionNode = sequenceNode.Nodes [ i ] as InjectionTreeNodeAdv;
                if ( injectionNode != null )
                {
                    // injection is sorted by date
                    DateTime injectionDate = m_Plugin.Instance.GetDateTime ( ( sequenceNode.Nodes [ i ] as InjectionTreeNodeAdv ).FileInfo );
                    string sampleName, barcode, vialInfo;
                    m_Plugin.Instance.GetAdditionalInfo ( ( sequenceNode.Nodes [ i ] as InjectionTreeNodeAdv ).FileInfo,
                                                                      out sampleName, out barcode, out vialInfo );
                    // First
                    if ( i == 0 )
                    {
                        injectionNode.GroupingIndex = groupingIndex;
                    }
                    else // different from the last one, increment the index.
                        if ( !injectionDate.Equals ( lastDate ) || injectionDate.Equals ( DateTime.MaxValue ) )
                        {
                            // A date equal to DateTime.MaxValue never joins the previous group.
                            injectionNode.GroupingIndex = ++groupingIndex;
                        } // same date
                        else
                            // same barcode, same vial -> same group
                            if ( string.CompareOrdinal ( barcode, lastBarcode ) == 0 && string.CompareOrdinal ( vialInfo, lastVialInfo ) == 0 )
                            {
                                // The date, barcode and vial all match the previous injection, so
                                // the node shares its group.
                                injectionNode.GroupingIndex = groupingIndex;
                            }
                            else
                            {
                                injectionNode.GroupingIndex = ++groupingIndex;
                            }

                    // remember these values
                    lastDate = injectionDate;
                    // The remembered barcode and vial are compared with the next injection only
                    // when its date is unchanged.
                    lastBarcode = barcode;
                    lastVialInfo = vialInfo;
                }
            }
        }

        /// <summary>
        /// Applies only to injections whose sequence is flagged as grouped, which OwnerDrawNodes
        /// makes possible. Even indexes get MenuItemDarkColor behind the text and odd ones a
        /// transparent fill, so indexes 0, 0, 1, 2 paint as shaded, shaded, clear, shaded.
        /// </summary>
        private void TreeViewSequencesBeforeNodePaint ( object sender, TreeNodeAdvPaintEventArgs e )
        {
            // fill the background of nodes with an even grouping index.
            if ( e.Node.Parent is SequenceTreeNodeAdv && ( ( e.Node.Parent as SequenceTreeNodeAdv ).IsGrouped ) )
            {
                if ( e.Node is InjectionTreeNodeAdv )
                {
                    SolidBrush brush = ( ( e.Node as InjectionTreeNodeAdv ).GroupingIndex % 2 == 0 )
                                           ? new SolidBrush ( ColorTable.MenuItemDarkColor )
                                           : new SolidBrush ( Color.Transparent );

                    Rectangle rect = new Rectangle ( e.Node.TextBounds.X, e.Node.TextBounds.Y, e.Node.TextBounds.Width, e.Node.TextBounds.Height );
                    e.Graphics.FillRectangle ( brush, rect );
                }
            }
        }
    }
}
