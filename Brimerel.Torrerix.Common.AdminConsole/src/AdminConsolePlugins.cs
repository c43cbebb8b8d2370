using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// The modules of the administration console.
    /// </summary>
    public static class AdminConsolePlugins
    {
        /// <summary>
        /// The module list of the program's folder.
        /// </summary>
        public const string ModuleListFileName = "AdminModules.xml";

        /// <summary>
        /// The entries of the module list, read anew at each call: &lt;Module Id= Name= Class= /&gt; under the
        /// root element.
        /// </summary>
        public static IEnumerable<AdminConsolePluginClassInfo> AdminModuleList
        {
            get
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ModuleListFileName);
                return XDocument.Load(path).Root.Elements("Module")
                    .Select(module => new AdminConsolePluginClassInfo((string)module.Attribute("Id"), (string)module.Attribute("Name"), (string)module.Attribute("Class")))
                    .ToList();
            }
        }
    }
}
