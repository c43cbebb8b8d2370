using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using log4net;
using Mono.Addins;

namespace Brimerel.DataImport.Utilities
{
    /// <summary>
    /// An import plug-in: it makes the import task for files of its kind.
    /// </summary>
    public interface IImportPlugin
    {
        ImportTask CreateImportTask(IImportPluginInfo plugin, Uri destination, string source, string name = null);
    }

    /// <summary>
    /// An import plug-in as an add-in declares it: its name and the file extensions it imports.
    /// </summary>
    public interface IImportPluginInfo
    {
        string Name { get; }

        IEnumerable<string> Extensions { get; }

        IImportPlugin Instance { get; }

        bool CanImportFile(string fileName);
    }

    /// <summary>
    /// One import: the files of <see cref="Sources"/> into the data vault or folder <see cref="Destination"/>,
    /// known to the helper process by its <see cref="Guid"/>.
    /// </summary>
    [DataContract]
    public abstract class ImportTask
    {
        [DataMember] protected Guid m_Guid;
        [DataMember] protected Uri m_Destination;
        [DataMember] protected List<string> m_Sources = new List<string>();

        public Guid Guid
        {
            get { return m_Guid; }
        }

        public Uri Destination
        {
            get { return m_Destination; }
        }

        public IEnumerable<string> Sources
        {
            get { return m_Sources; }
        }
    }

    /// <summary>
    /// The import plug-ins of the add-ins: each a node below <see cref="ExtensionPath"/> in an add-in's manifest,
    /// e.g. &lt;ImportPlugin id="cdf" type="My.CdfImport" name="ANDI files" extensions=".cdf;.nc"/&gt;.
    /// </summary>
    public class ImportAddinManager
    {
        public const string ExtensionPath = "/Brimerel/DataImport/ImportPlugins";

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ImportAddinManager));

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
                Extensions = (node.Extensions ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(extension => extension.Trim()).ToList();
                Instance = (IImportPlugin)node.CreateInstance();
            }

            public string Name { get; private set; }

            public IEnumerable<string> Extensions { get; private set; }

            public IImportPlugin Instance { get; private set; }

            public bool CanImportFile(string fileName)
            {
                string extension = Path.GetExtension(fileName);
                return Extensions.Any(known => string.Equals(known, extension, StringComparison.OrdinalIgnoreCase));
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
