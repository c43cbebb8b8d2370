/*
 * Tree node that gathers GroupedFileNode children into one named group with a shared destination
 * and plugin. FromFileNodes builds a group by moving existing file nodes under it and choosing a
 * destination, then derives a name from the children's common prefix through CalculateName. The
 * group watches its child collection and removes itself from the tree once the last child leaves,
 * unless auto-removal is switched off. It keeps its tree text in step with GroupName through its
 * own PropertyChanged event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;

using Syncfusion.Collections;
using Syncfusion.Windows.Forms.Tools;

using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    internal class GroupNode : ImportFormKeyedTreeNodeAdv
    {
        #region Fields 

        private const int MinNameLength = 3;

        private Uri m_Destination;
        private string m_GroupName;
        private ImportPluginWrapper m_Plugin;

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so groups are created through FromFileNodes.
        /// </summary>
        private GroupNode(Uri destination, IImportPluginInfo plugin, string name) : base("Group")
        {
            m_Destination = destination;
            m_Plugin = new ImportPluginWrapper(plugin);
            m_GroupName = name;
            Text = m_GroupName;

            // Subscribed before any edits so that later GroupName changes update Text.
            PropertyChanged += OnPropertyChanged;

            EnableAutoRemoval();
        }

        #endregion

        public override bool IsDraggable
        {
            get { return false; }
        }

        private void RemoveCollectionWhenEmpty(object sender, EventArgs e)
        {
            // Runs after every change to the children, so removing the last child also removes the
            // group.
            if (Nodes.Count == 0)
            {
                Remove();
            }
        }

        /// <summary>
        /// Each call adds another subscription, so Enable and Disable calls must stay balanced.
        /// DisableAutoRemoval removes one subscription, which lets the group stay in the tree while
        /// it is empty.
        /// </summary>
        public void EnableAutoRemoval()
        {
            Nodes.CollectionChanged += RemoveCollectionWhenEmpty;
        }

        public void DisableAutoRemoval()
        {
            Nodes.CollectionChanged -= RemoveCollectionWhenEmpty;
        }

        #region Properties 

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameDestination", "Destination Parent")]
        [LocalizableDescription("DescriptionDestination", "The location to which the new sequence(s) should be imported to.")]
        [Editor(typeof(DestinationEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(DestinationTypeConverter))]
        public Uri Destination
        {
            get { return m_Destination; }
            set
            {
                m_Destination = value;
                OnPropertyChanged(PropertyNameDestination);
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameType", "Import Type")]
        [LocalizableDescription("DescriptionType", "The type of file that will be imported.")]
        public override ImportPluginWrapper PluginWrapper
        {
            get { return m_Plugin; }
            set
            {
                m_Plugin = value;
                OnPropertyChanged(PropertyNamePlugin);
            }
        }

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameSequenceName", "Sequence Name")]
        [LocalizableDescription("DescriptionSequenceName", "The preferred name for the new sequence. " +
            "This may get changed automatically if " +
            "there is already a sequence with that name. " +
            "e.g. NewSequence may get changed to NewSequence_1. " +
            "Any changes to sequence names will be reported as errors during import.")]
        [TypeConverter(typeof(SequenceNameConverter))]
        public string GroupName
        {
            get { return m_GroupName; }
            set
            {
                m_GroupName = value;
                OnPropertyChanged(PropertyNameName);
            }
        }

        #endregion

        #region Methods 

        /// <summary>
        /// Sets GroupName to the longest prefix shared by every child's GroupFileName, but only if
        /// that prefix has at least MinNameLength characters; otherwise the name is left as it is.
        /// Example: shot_001, shot_002 and shot_010 have a shortest length of 8 and share shot_0,
        /// so the group becomes shot_0. By contrast, ab1 and ab2 share only ab, which is too short.
        /// </summary>
        public void CalculateName()
        {
            // Cast throws InvalidCastException if any child is not a GroupedFileNode.
            var names = this.Nodes.Cast<GroupedFileNode>()
                .Select(node => node.GroupFileName).ToArray();

            if (names.Length < 1)
            {
                return;
            }

            var minLength = names.Select(name => name.Length).Min();

            // A name shorter than three characters caps any shared prefix below the minimum, so
            // the scan is skipped.
            if (minLength < MinNameLength)
            {
                return;
            }

            var folderName = new System.Text.StringBuilder();
            for (int i = 0; i < minLength; ++i)
            {
                var boundNameChar = names.Select(name => new
                {
                    source = name,
                    charAt = name[i]
                });

                var uniqueChars = boundNameChar.Select(a => a.charAt).Distinct();
                var numberOfUniqueNames = uniqueChars.Count();

                // Stops at the first position where the names differ.
                if (numberOfUniqueNames != 1)
                {
                    break;
                }

                folderName.Append(names[0][i]);
            }

            var folderNameString = folderName.ToString();
            if (folderNameString.Length >= MinNameLength)
            {
                GroupName = folderNameString;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a GroupName change rewrites Text; other properties leave it alone.
            if (e.PropertyName == PropertyNameName)
            {
                Text = m_GroupName;
            }
        }

        public void AddFile(FileInfo file)
        {
            var groupedFile = new GroupedFileNode(file);
            Nodes.Add(groupedFile);
        }

        public static GroupNode FromFileNodes(Uri destination, IImportPluginInfo plugin, IEnumerable<FileNode> fileNodes, string name)
        {

            var fileNodesArray = fileNodes.ToArray();
            // Collects the distinct destinations of the given file nodes.
            var destArray = fileNodesArray.Select(fileNode => new {
                node = fileNode,
                dest = fileNode.Destination
            }).Select(a => a.dest).Distinct().ToArray();

            var realDest = destination;

            // The argument is overridden only when all nodes share exactly one destination; with
            // mixed destinations or no nodes, the given destination is used.
            if (destArray.Length == 1)
            {
                realDest = destArray[0];
            }

            GroupNode groupNode = new GroupNode(realDest, plugin, name);

            foreach (var fileNode in fileNodesArray)
            {
                ImportControlImageList.AddIcon(fileNode.Source.FullName);

                // The copy is built before Remove. The original node leaves its old parent, and
                // only the new GroupedFileNode joins the group.
                var node = new GroupedFileNode(fileNode);
                fileNode.Remove();

                groupNode.Nodes.Add(node);
            }

            // Runs after every child is added, since the name is derived from all children.
            groupNode.CalculateName();
            return groupNode;
        }
        #endregion
    }
}
