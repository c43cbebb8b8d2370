using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;

namespace Mivotor.Torrerix.Common.Addins
{
    /// <summary>
    /// The add-ins of a program for the time of its run.
    /// </summary>
    public interface IAddinScope : IDisposable
    {
        IEnumerable<Assembly> Addins { get; }
        void Initialize(string addinFolder, bool updateRegistry);
    }

    /// <summary>
    /// Loads the add-in assemblies of a folder; "[CommonApplicationData]" in the folder stands for that special
    /// folder. With <c>updateRegistry</c> the folder is scanned again; otherwise the list of the last scan
    /// (addins.lst in the folder) is loaded.
    /// </summary>
    public sealed class AddinScope : IAddinScope
    {
        private const string CommonApplicationData = "[CommonApplicationData]";
        private readonly ILog m_Log;
        private readonly List<Assembly> m_Addins = new List<Assembly>();

        public AddinScope(ILog log)
        {
            m_Log = log;
        }

        public IEnumerable<Assembly> Addins
        {
            get { return m_Addins; }
        }

        public void Initialize(string addinFolder, bool updateRegistry)
        {
            string folder = addinFolder.Replace(CommonApplicationData, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            if (!Directory.Exists(folder))
            {
                return;
            }
            string registry = Path.Combine(folder, "addins.lst");
            IEnumerable<string> files = updateRegistry || !File.Exists(registry)
                ? Directory.GetFiles(folder, "*.dll", SearchOption.AllDirectories)
                : File.ReadAllLines(registry);
            var loaded = new List<string>();
            foreach (string file in files)
            {
                try
                {
                    m_Addins.Add(Assembly.LoadFrom(file));
                    loaded.Add(file);
                }
                catch (Exception e)
                {
                    m_Log.Warn("Add-in not loaded: " + file, e);
                }
            }
            if (updateRegistry)
            {
                try
                {
                    File.WriteAllLines(registry, loaded);
                }
                catch (IOException e)
                {
                    m_Log.Warn("Add-in list not written: " + registry, e);
                }
            }
        }

        public void Dispose()
        {
            m_Addins.Clear();
        }
    }
}
