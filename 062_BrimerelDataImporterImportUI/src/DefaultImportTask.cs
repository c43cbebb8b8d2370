/*
 * A data-contract import task that holds the plugin, destination, source paths and name for one
 * import, and shows them in a property grid. Of the fields declared here, only the name and the
 * plugin's addin id, addin version and node id are data members. The plugin wrapper is built once
 * in the constructor, while Plugin is looked up again from the ImportAddinManager on every get,
 * using the three stored ids. Both convenience constructors chain to the two-argument one, which
 * sets a new Guid and the destination, and then they fill the source list and the name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.UserInterface.CommonControls.ObjectPicker;
using Mivotor.Common.Controls;
using Brimerel.Torrerix.Common.AdminConsole;
using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    [DataContract]
    public class DefaultImportTask : ImportTask
    {
        #region Constants

        /// <summary>
        /// The display names and descriptions repeat the fallback strings passed to the Localizable
        /// attributes below. PropertyNameName is the name raised by the Name setter and checked by
        /// FileNode to refresh its text.
        /// </summary>
        public const string CategoryImport = "Import Settings";
        public const string PropertyNameSource = "Source";
        public const string PropertyNameDestination = "Destination";
        public const string PropertyNameName = "Name";
        public const string PropertyNamePlugin = "Plugin";
        public const string PropertyNameSearchSubfolders = "SearchSubfolders";
        public const string DisplayNameDestination = "Destination Parent";
        public const string DisplayNameSequenceName = "Sequence Name";
        public const string DisplayNameItemName = "Item Name";
        public const string DisplayNameSource = "Source Path";
        public const string DisplayNameType = "Import Type";
        public const string DisplayNameSearchSubfolders = "Search Subfolders";
        public const string DescriptionDestination = "The location to which the new item(s) should be imported to.";
        public const string DescriptionSequenceName = "The preferred name for the new item. This may get changed automatically if there is already an item with that name. e.g. NewSequence may get changed to NewSequence_1. Any changes to item names will be reported as errors during import.";
        public const string DescriptionItemName = "The name of this particular item in the sequence.";
        public const string DescriptionSource = "The source path of the file that will be used.";
        public const string DescriptionType = "The type of file that will be imported.";
        public const string DescriptionTypeFolder = "The type of file that will be imported. If this is set to 'All Types' the folder will be searched for all possible files that can be imported.";
        public const string DescriptionSearchSubfolders = "If set to false only the specified folder will be searched. If set to true then any subfolders will also be searched for items to import.";
        #endregion

        #region Data Stored Members

        /// <summary>
        /// Not readonly, because the Name setter replaces it after construction.
        /// </summary>
        [DataMember] private string m_Name;

        /// <summary>
        /// These three ids are what Plugin passes to the addin manager, so together they must
        /// identify the plugin the task was created with.
        /// </summary>
        [DataMember] private readonly string m_PluginAddinId;
        [DataMember] private readonly string m_PluginAddingVersion;
        [DataMember] private readonly string m_PluginNodeId;

        #endregion

        #region Non-Data Stored Members
        private readonly ImportPluginWrapper m_PluginWrapper;
        #endregion

        #region Constructors
        /// <summary>
        /// Custom <see cref="ImportTask"/> that stores all of the information required to
        /// perform an import.
        /// </summary>
        /// <param name="plugin">The import plugin.</param>
        /// <param name="destination">The destination folder</param>
        /// <param name="sources">The source files</param>
        /// <param name="name">The name to be used.</param>
        [RefreshProperties(RefreshProperties.All)]
        public DefaultImportTask(IImportPluginInfo plugin,
                          Uri destination,
                          IEnumerable<String> sources,
                          String name = null)
            : this(plugin, destination)
        {
            // Copies the given sequence into a new list, so later changes to the caller's
            // collection do not reach the task. A null sources argument makes the List constructor
            // throw.
            m_Sources = new List<string>(sources);
            m_Name = name;
        }

        /// <summary>
        /// Custom <see cref="ImportTask"/> that stores all of the information required to
        /// perform an import.
        /// </summary>
        /// <param name="plugin">The import plugin.</param>
        /// <param name="destination">The destination folder</param>
        /// <param name="source">The source file</param>
        /// <param name="name">The name to be used.</param>
        [RefreshProperties(RefreshProperties.All)]
        public DefaultImportTask(IImportPluginInfo plugin,
                          Uri destination,
                          String source,
                          String name = null)
            : this(plugin, destination)
        {
            // When no name is given, it is taken from the file name without its extension, e.g. a
            // source "C:\data\run1.raw" gives the name "run1".
            m_Sources = new List<string>(new[] { source });
            m_Name = name ?? System.IO.Path.GetFileNameWithoutExtension(source);
        }

        /// <summary>
        /// Custom <see cref="ImportTask"/> that stores all of the information required to
        /// perform an import.
        /// </summary>
        /// <param name="plugin">The import plugin.</param>
        /// <param name="destination">The destination folder</param>
        [RefreshProperties(RefreshProperties.All)]
        public DefaultImportTask(IImportPluginInfo plugin,
                          Uri destination)
        {
            // Every task gets a fresh Guid, even when two tasks share the same plugin and source.
            m_Guid = Guid.NewGuid();
            m_PluginWrapper = new ImportPluginWrapper(plugin);
            // The plugin argument must not be null, since its members are read here.
            m_PluginAddinId = plugin.AddinId;
            m_PluginNodeId = plugin.Id;
            m_PluginAddingVersion = plugin.AddinVersion;
            m_Destination = destination;
        }

        #endregion

        #region Properties

        public override IImportPluginInfo Plugin
        {
            get
            {
                // Plugin is resolved on every read and is null when the manager service is absent
                // or finds no plugin matching the stored ids.
                var importAddinManager = ServiceLocator.GetService<ImportAddinManager>();
                IImportPluginInfo plugin;
                if (importAddinManager != null && importAddinManager.GetImportPlugin(m_PluginNodeId, m_PluginAddinId, m_PluginAddingVersion, out plugin))
                {
                    return plugin;
                }
                return null;
            }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameType", "Import Type")]
        [LocalizableDescription("DescriptionType", "The type of file that will be imported.")]
        public ImportPluginWrapper PluginWrapper
        {
            get { return m_PluginWrapper; }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameSource", "Source Path")]
        [LocalizableDescription("DescriptionSource", "The source path of the file that will be used.")]
        public virtual String Source
        {
            // The getter reads the first source and throws if the list is empty. The setter
            // replaces the first entry, or adds one when the list is empty, and leaves any other
            // sources alone.
            get { return m_Sources[0]; }
            set
            {
                if (m_Sources.Count > 0)
                {
                    m_Sources[0] = value;
                }
                else
                {
                    m_Sources.Add(value);
                }
            }
        }


        /// <summary>
        /// The destination is picked through DestinationEditor's dialog. DestinationTypeConverter
        /// refuses conversion from string, so the grid does not accept typed text for it.
        /// </summary>
        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameDestination", "Destination Parent")]
        [LocalizableDescription("DescriptionDestination", "The location to which the new item(s) should be imported to.")]
        [Editor(typeof(DestinationEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(DestinationTypeConverter))]
        public override Uri Destination
        {
            get { return m_Destination; }
            set { m_Destination = value; }
        }

        [Browsable(true)]
        [LocalizableCategory("CategoryImport", "Import Settings")]
        [LocalizableDisplayName("DisplayNameSequenceName", "Sequence Name")]
        [LocalizableDescription("DescriptionSequenceName", "The preferred name for the new item. This may get changed automatically if there is already an item with that name. e.g. NewSequence may get changed to NewSequence_1. Any changes to item names will be reported as errors during import.")]
        [TypeConverter(typeof(SequenceNameConverter))]
        public override String Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                // Raised even when the new value equals the old one. FileNode listens for this
                // name to update its text.
                OnPropertyChanged(new PropertyChangedEventArgs(PropertyNameName));
            }
        }
        #endregion
    }
}
