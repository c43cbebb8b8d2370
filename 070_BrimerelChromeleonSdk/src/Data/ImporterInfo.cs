/*
 * Copies a plugin's name and extensions into an SDK importer description; the new List copies the
 * extensions, so later changes to the plugin's sequence are not seen.
 */
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.DataImport.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class ImporterInfo : IImporterInfo
    {
        public ImporterInfo(IImportPluginInfo pluginInfo)
        {
            Name = pluginInfo.Name;
            SupportedExtensions = new List<string>(pluginInfo.Extensions);
        }

        public string Name { get; private set; }

        public IEnumerable<string> SupportedExtensions { get; private set; }
    }
}
