/*
 * Represents a source folder in the import tree that is to be searched for importable files. Its
 * folder, destination and subfolder flag live in a FolderNodeInfo object. The Source, Destination
 * and SearchSubfolders properties read and write straight through to that object, so it always
 * reflects edits. The plugin is held separately as an ImportPluginWrapper. Each setter stores the
 * value and then calls OnPropertyChanged with the matching property name. The attributes place all
 * four properties in one property-grid category.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;

using Syncfusion.Windows.Forms.Tools;

using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    internal class FolderNode : ImportFormKeyedTreeNodeAdv
    {
        #region Fields 

        /// <summary>
        /// Not readonly, unlike m_FolderNodeInfo, because the PluginWrapper setter replaces it.
        /// </summary>
        private ImportPluginWrapper m_Plugin;
        private readonly FolderNodeInfo m_FolderNodeInfo;

        #endregion

        #region Constructors

        public FolderNode(DirectoryInfo directoryInfo, Uri destination, IImportPluginInfo plugin)
            : base("Folder")
        {
            m_FolderNodeInfo = new FolderNodeInfo();
            
            m_FolderNodeInfo.Source = directoryInfo;
            m_FolderNodeInfo.Destination = destination;
            // Subfolder search starts enabled, matching the DefaultValue(true) on
            // SearchSubfolders.
            m_FolderNodeInfo.SearchSubfolders = true;

            m_Plugin = new ImportPluginWrapper(plugin);

            // The node text is taken from the folder name once; setting Source later does not
            // change Text here.
            Text = Source.Name;
        }

        #endregion

        #region Properties 

        public override bool IsDraggable
        {
            get { return false; }
        }

        public FolderNodeInfo FolderNodeInfo
        {
            // Returns the same instance the properties write to, so any holder of it sees later
            // edits.
            get { return m_FolderNodeInfo; }
        }

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameType", "Import Type")]
        [LocalizableDescription("DescriptionTypeFolder", "The type of file that will be imported. If this is set to 'All Types' the folder will be searched for all possible files that can be imported.")]
        [DefaultValue(typeof(ImportPluginWrapper), null)]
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
        [LocalizableDisplayName("DisplayNameSource", "Source Path")]
        [LocalizableDescription("DescriptionSource", "The source path of the file that will be used.")]
        public DirectoryInfo Source
        {
            get { return m_FolderNodeInfo.Source; }
            set
            {
                m_FolderNodeInfo.Source = value;
                OnPropertyChanged(PropertyNameSource);
            }
        }

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameDestination", "Destination Parent")]
        [LocalizableDescription("DescriptionDestination", "The location to which the new sequence(s) should be imported to.")]
        [Editor(typeof(DestinationEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(DestinationTypeConverter))]
        public Uri Destination
        {
            get { return m_FolderNodeInfo.Destination; }
            set
            {
                m_FolderNodeInfo.Destination = value;
                OnPropertyChanged(PropertyNameDestination);
            }
        }

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameSearchSubfolders", "Search Subfolders")]
        [LocalizableDescription("DescriptionSearchSubfolders", "If set to false only the specified folder will be searched. If set to true then any subfolders will also be searched for items to import.")]
        [DefaultValue(true)]
        public bool SearchSubfolders
        {
            get { return m_FolderNodeInfo.SearchSubfolders; }
            set
            {
                m_FolderNodeInfo.SearchSubfolders = value;
                OnPropertyChanged(PropertyNameSearchSubfolders);
            }
        }

        #endregion
    }
}
