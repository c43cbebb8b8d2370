/*
 * Holds a plugin, a destination, a name and the files to import with them, all fixed at
 * construction.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    internal class FolderNodeData
    {
        public FolderNodeData(IImportPluginInfo plugin, IEnumerable<string> files,
            System.Uri destination, string name)
        {
            Plugin = plugin;
            // Select is deferred: each enumeration of Files re-reads the given sequence and
            // creates new FileInfo objects, so later changes to that sequence show through.
            Files = files.Select(file => new FileInfo(file));
            Destination = destination;
            Name = name;
        }

        public IImportPluginInfo Plugin { get; private set; }
        public IEnumerable<FileInfo> Files { get; private set; }
        public System.Uri Destination { get; private set; }
        public string Name { get; private set; }
    }
}
