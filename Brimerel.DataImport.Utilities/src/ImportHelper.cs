using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Brimerel.DataImport.Utilities.Properties;
using Mivotor.Torrerix.Data;

namespace Brimerel.DataImport.Utilities
{
    /// <summary>
    /// What import plug-ins and the data importer share: the messages and progress of the running import (the
    /// messages are also kept for the import log), the destination and names of the imported items, and the
    /// plug-ins' file kinds.
    /// </summary>
    public static class ImportHelper
    {
        private static readonly List<string> s_MessageLog = new List<string>();

        public static event EventHandler<ImportEventArgs> ImportEvent;

        public static event EventHandler<ProgressChangedEventArgs> ProgressEvent;

        /// <summary>Reports a message of the import and keeps it in the message log.</summary>
        public static void RaiseImportEvent(object sender, ImportEventArgs e)
        {
            lock (s_MessageLog)
            {
                s_MessageLog.Add(e.EventType + ": " + e.Message);
            }
            EventHandler<ImportEventArgs> handler = ImportEvent;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>Reports how far the import is, in percent.</summary>
        public static void RaiseProgressEvent(object sender, int percent)
        {
            EventHandler<ProgressChangedEventArgs> handler = ProgressEvent;
            if (handler != null)
            {
                handler(sender, new ProgressChangedEventArgs(percent, null));
            }
        }

        public static List<string> GetMessageLog()
        {
            lock (s_MessageLog)
            {
                return s_MessageLog.ToList();
            }
        }

        public static void ClearMessageLog()
        {
            lock (s_MessageLog)
            {
                s_MessageLog.Clear();
            }
        }

        /// <summary>
        /// The folder or data vault at <paramref name="destination"/>; missing folders on its path are created
        /// below the nearest item that exists. Null when there is no such data vault or the path can't hold folders.
        /// </summary>
        public static IParentItem GetOrCreateParent(Uri destination)
        {
            if (destination == null)
            {
                return null;
            }
            try
            {
                return ItemCache.GetItem(destination) as IParentItem;
            }
            catch (ArgumentException)
            {
            }
            string path = destination.AbsoluteUri.TrimEnd('/');
            int slash = path.LastIndexOf('/');
            if (slash <= destination.GetLeftPart(UriPartial.Authority).Length)
            {
                return null;
            }
            var container = GetOrCreateParent(new Uri(path.Substring(0, slash))) as IItemContainer;
            return container == null ? null : container.CreateItem(ItemTypeId.Folder, Uri.UnescapeDataString(path.Substring(slash + 1))) as IParentItem;
        }

        /// <summary>
        /// <paramref name="name"/>, or when <paramref name="parent"/> holds an item of that name (a data vault
        /// keeps one name per parent, in any case) the first free "name_1", "name_2" ...
        /// </summary>
        public static string GetValidName(ItemTypeId typeId, IParentItem parent, string name)
        {
            var names = new HashSet<string>(parent.Children.Select(child => child.Name), StringComparer.OrdinalIgnoreCase);
            string validName = name;
            for (int i = 1; names.Contains(validName); i++)
            {
                validName = name + Resources.ImportPluginBase_NameSeparator + i;
            }
            return validName;
        }

        /// <summary>Each file on its own, named after the file.</summary>
        public static IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> GetAsIndividualFiles(IEnumerable<FileInfo> allFiles)
        {
            return allFiles.Select(file => new KeyValuePair<string, IEnumerable<FileInfo>>(Path.GetFileNameWithoutExtension(file.Name), new[] { file })).ToList();
        }

        public static IEnumerable<FileInfo> SortByDate(IEnumerable<FileInfo> files, Func<FileInfo, DateTime> getDateTime)
        {
            return files.OrderBy(getDateTime).ToList();
        }

        /// <summary>The plug-ins that import from a database: those that claim no file extension.</summary>
        public static IEnumerable<IImportPluginInfo> GetPluginsForDatabases(IEnumerable<IImportPluginInfo> plugins)
        {
            return plugins.Where(plugin => !plugin.Extensions.Any());
        }

        public static IEnumerable<IImportPluginInfo> GetPluginsForFiles(IEnumerable<IImportPluginInfo> plugins)
        {
            return plugins.Where(plugin => plugin.Extensions.Any());
        }

        /// <summary>
        /// A file dialog's filter with one entry per plug-in ("ANDI files (*.cdf;*.nc)|*.cdf;*.nc"), and with
        /// <paramref name="allFiles"/> one for all files.
        /// </summary>
        public static string CreateFilter(IEnumerable<IImportPluginInfo> plugins, bool allFiles)
        {
            List<string> entries = plugins.Select(plugin => string.Format(Resources.FilterFormat, plugin.Name,
                string.Join(";", plugin.Extensions))).ToList();
            if (allFiles)
            {
                entries.Add(Resources.FilterAllFiles);
            }
            return string.Join("|", entries);
        }
    }
}
