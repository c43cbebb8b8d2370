/*
 * Tree node for one file inside a GroupNode; it shows the file name without its extension and
 * holds the file's FileInfo. It can be built from a FileNode's source, from a FileInfo, or copied
 * from another GroupedFileNode through FromGroupedFileNode. Its plugin is always read from the
 * parent node and is never stored here.
 */
using System.ComponentModel;
using System.IO;

using Syncfusion.Windows.Forms.Tools;

namespace Brimerel.DataImporter.ImportUI
{
    internal class GroupedFileNode : ImportFormKeyedTreeNodeAdv
    {
        #region Fields 

        /// <summary>
        /// Fixed at construction; setting Source later does not change it.
        /// </summary>
        private readonly string m_GroupFileName;
        private FileInfo m_Source;


        #endregion

        #region Constructors 

        public GroupedFileNode(FileNode fileNode) : this(fileNode.Source)
        {
        }

        /// <summary>
        /// Chains to the FileInfo constructor, which already derives these values from
        /// other.Source; the assignments then copy other's stored values over them.
        /// </summary>
        private GroupedFileNode(GroupedFileNode other) : this(other.Source)
        {
            m_GroupFileName = other.GroupFileName;
            m_Source = other.Source;
            Text = m_GroupFileName;
        }

        /// <summary>
        /// Example: shot_001.png gives .png as the base argument and shot_001 as GroupFileName and
        /// Text.
        /// </summary>
        public GroupedFileNode(FileInfo fileInfo) : base(Path.GetExtension(fileInfo.FullName))
        {
            m_Source = fileInfo;
            m_GroupFileName = Path.GetFileNameWithoutExtension(m_Source.FullName);
            Text = m_GroupFileName;
        }

        #endregion

        public GroupNode Group
        {
            // Null when the node has no parent or its parent is not a GroupNode.
            get { return Parent as GroupNode; }
        }

        public override bool IsDraggable
        {
            get { return true; }
        }

        #region Properties 

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameSource", "Source Path")]
        [LocalizableDescription("DescriptionSource", "The source path of the file that will be used.")]
        public FileInfo Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                OnPropertyChanged(PropertyNameSource);
            }
        }

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameItemName", "Item Name")]
        [LocalizableDescription("DescriptionItemName", "The name of this particular item in the sequence.")]
        public string GroupFileName => m_GroupFileName;

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameType", "Import Type")]
        [LocalizableDescription("DescriptionType", "The type of file that will be imported.")]
        public override ImportPluginWrapper PluginWrapper
        {
            // Requires a parent that is an ImportFormKeyedTreeNodeAdv; otherwise the as-cast
            // yields null and this throws NullReferenceException. The setter always throws
            // NotSupportedException, so the plugin can only be changed on the parent.
            get { return (Parent as ImportFormKeyedTreeNodeAdv).PluginWrapper; }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        #endregion

        #region Methods 

        public static GroupedFileNode FromGroupedFileNode(GroupedFileNode original)
        {
            return new GroupedFileNode(original);
        }

        #endregion Methods 
    }
}
