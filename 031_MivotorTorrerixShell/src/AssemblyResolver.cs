/*
 * Hooks the application domain's AssemblyResolve event. When the runtime cannot load an assembly,
 * a DLL with the same simple name is searched for anywhere under the executable's folder and
 * loaded from there. Initialize attaches the handler and Reset detaches it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// Finds assemblies the runtime can't find beside the program in the program's subfolders (plug-ins and their
    /// libraries).
    /// </summary>
    internal static class AssemblyResolver
    {
        public static void Initialize()
        {
            // Removing the handler first means repeated Initialize calls never attach it twice.
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        public static void Reset()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only the simple name is used, so the version, culture and key in the requested name
            // are ignored.
            string fileName = new AssemblyName(args.Name).Name + ".dll";
            string path = Directory.EnumerateFiles(Path.GetDirectoryName(Application.ExecutablePath), fileName, SearchOption.AllDirectories).FirstOrDefault();
            // When several subfolders hold a file of that name, the first one enumerated is
            // loaded. Returning null lets the runtime report the failure as usual.
            return path == null ? null : Assembly.LoadFrom(path);
        }
    }
}
