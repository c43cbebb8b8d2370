using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using log4net;
using Mono.Addins;

namespace Brimerel.DataImport.Utilities
{
    /// <summary>
    /// An import plug-in: it makes the import tasks for files of its kind and imports them into the data vault
    /// (the data importer's helper process calls <see cref="Import"/>, <see cref="SetComment"/> and
    /// <see cref="PostImport"/>).
    /// </summary>
    public interface IImportPlugin
    {
        List<ImportPluginResult> Import(ImportTask task);

        void SetComment(Uri result, string comment);

        void PostImport(Uri uri);

        IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> PreImport(IEnumerable<FileInfo> allFiles);

        DateTime GetDateTime(FileInfo file);

        void GetAdditionalInfo(FileInfo file, out string sampleName, out string samplePosition, out string sampleType);

        bool SupportsGrouping { get; }

        bool SupportsMultiDataItemImport { get; }

        bool SupportsMultiFileImport { get; }

        bool SupportsPluginSpecificFolderHandling { get; }

        bool RequiresTransactionWrapper { get; }

        string TransactionComment { get; set; }

        List<ImportTask> PluginSpecificFolderHandling(IList<FolderNodeInfo> folderNodeInfos, IImportPluginInfo plugin);

        ImportTask CreateImportTask(IImportPluginInfo plugin, Uri destination);

        ImportTask CreateImportTask(IImportPluginInfo plugin, Uri destination, IEnumerable<string> source, string name = null);

        ImportTask CreateImportTask(IImportPluginInfo plugin, Uri destination, string source, string name = null);

        IImportControl GetCustomControl(ImportTask task);

        /// <summary>The classes of the plug-in's import tasks (they travel to the helper process).</summary>
        IEnumerable<Type> GetKnownTypes();
    }

    /// <summary>
    /// An import plug-in as an add-in declares it: its name and the file extensions it imports (as patterns, "*.cdf").
    /// </summary>
    public interface IImportPluginInfo
    {
        string Name { get; }

        IEnumerable<string> Extensions { get; }

        IImportPlugin Instance { get; }

        bool CanImportFile(string fileName);

        /// <summary>The id of the plug-in's node in its add-in's manifest.</summary>
        string Id { get; }

        string AddinId { get; }

        string AddinVersion { get; }
    }

    /// <summary>
    /// One import: the files of <see cref="Sources"/> into the data vault or folder <see cref="Destination"/>,
    /// known to the helper process by its <see cref="Guid"/>.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public abstract class ImportTask : INotifyPropertyChanged
    {
        [DataMember] protected Guid m_Guid;
        [DataMember] protected Uri m_Destination;
        [DataMember] protected List<string> m_Sources = new List<string>();

        public Guid Guid
        {
            get { return m_Guid; }
        }

        public virtual Uri Destination
        {
            get { return m_Destination; }
            set { m_Destination = value; }
        }

        public List<string> Sources
        {
            get { return m_Sources; }
        }

        /// <summary>The preferred name of the item the import makes.</summary>
        public abstract string Name { get; set; }

        /// <summary>The plug-in that imports the task; null when no add-in has it any more.</summary>
        public abstract IImportPluginInfo Plugin { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The task classes of the import plug-ins (serialized as the base class when a task goes to the helper process).
        /// </summary>
        private static IEnumerable<Type> GetKnownTypes()
        {
            return AddinManager.IsInitialized
                ? new ImportAddinManager().GetImportPlugins().SelectMany(plugin => plugin.Instance.GetKnownTypes()).Distinct().ToList()
                : new List<Type>();
        }
    }

    /// <summary>
    /// The import plug-ins of the add-ins: each a node below <see cref="ExtensionPath"/> in an add-in's manifest,
    /// e.g. &lt;ImportPlugin id="cdf" type="My.CdfImport" name="ANDI files" extensions="*.cdf;*.nc"/&gt; (a plug-in with no
    /// extensions imports from a database).
    /// </summary>
    public class ImportAddinManager
    {
        public const string ExtensionPath = "/Brimerel/DataImport/ImportPlugins";

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ImportAddinManager));
        private List<IImportPluginInfo> m_Plugins;

        /// <summary>
        /// The plug-in of the node <paramref name="nodeId"/> of that add-in and version, among those the last
        /// <see cref="GetImportPlugins"/> found (read at the first call).
        /// </summary>
        public bool GetImportPlugin(string nodeId, string addinId, string addinVersion, out IImportPluginInfo plugin)
        {
            plugin = (m_Plugins ?? GetImportPlugins()).FirstOrDefault(known => known.Id == nodeId && known.AddinId == addinId && known.AddinVersion == addinVersion);
            return plugin != null;
        }

        public IEnumerable<IImportPluginInfo> GetImportPlugins()
        {
            var plugins = new List<IImportPluginInfo>();
            foreach (ImportPluginNode node in AddinManager.GetExtensionNodes<ImportPluginNode>(ExtensionPath))
            {
                try
                {
                    plugins.Add(new ImportPluginInfo(node));
                }
                catch (Exception e)
                {
                    s_Logger.Error("Import plug-in not loaded: " + node.TypeName, e);
                }
            }
            m_Plugins = plugins;
            return plugins;
        }

        private sealed class ImportPluginNode : TypeExtensionNode
        {
            [NodeAttribute("name")]
            public string Name { get; set; }

            [NodeAttribute("extensions")]
            public string Extensions { get; set; }
        }

        private sealed class ImportPluginInfo : IImportPluginInfo
        {
            public ImportPluginInfo(ImportPluginNode node)
            {
                Name = node.Name ?? node.Id;
                Id = node.Id;
                AddinId = node.Addin == null ? null : node.Addin.Id;
                AddinVersion = node.Addin == null ? null : node.Addin.Version;
                Extensions = (node.Extensions ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(extension => extension.Trim()).ToList();
                Instance = (IImportPlugin)node.CreateInstance();
            }

            public string Name { get; private set; }

            public IEnumerable<string> Extensions { get; private set; }

            public IImportPlugin Instance { get; private set; }

            public string Id { get; private set; }

            public string AddinId { get; private set; }

            public string AddinVersion { get; private set; }

            /// <summary>True when the file's extension is one of the plug-in's patterns ("*.cdf").</summary>
            public bool CanImportFile(string fileName)
            {
                string pattern = "*" + Path.GetExtension(fileName);
                return Extensions.Any(known => string.Equals(known, pattern, StringComparison.OrdinalIgnoreCase));
            }
        }
    }

    /// <summary>
    /// Writes how an add-in registry update goes to a log.
    /// </summary>
    public class AddinProgressStatus : IProgressStatus
    {
        private readonly ILog m_Log;

        public AddinProgressStatus(ILog log)
        {
            m_Log = log;
        }

        public void SetMessage(string msg)
        {
            m_Log.Info(msg);
        }

        public void SetProgress(double progress)
        {
            m_Log.DebugFormat("Add-in registry update: {0:P0}", progress);
        }

        public void Log(string msg)
        {
            m_Log.Debug(msg);
        }
    }
}
