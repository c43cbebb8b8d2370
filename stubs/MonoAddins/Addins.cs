// Stand-in for Mono.Addins: the registry is the list of add-in assemblies (*.dll) found below the registry
// folder; Update scans the folder again, and the extension objects are the public classes of those assemblies
// named by the add-ins' manifests (see ExtensionNodes.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Mono.Addins
{
    /// <summary>
    /// The add-ins of this process.
    /// </summary>
    public static class AddinManager
    {
        private const string CommonApplicationData = "[CommonApplicationData]";
        private static AddinRegistry s_Registry;

        public static bool IsInitialized
        {
            get { return s_Registry != null; }
        }

        public static AddinRegistry Registry
        {
            get
            {
                CheckInitialized();
                return s_Registry;
            }
        }

        /// <summary>
        /// Uses the add-ins of the folder "addins" beside the program.
        /// </summary>
        public static void Initialize()
        {
            Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "addins"));
        }

        /// <summary>
        /// Uses the add-ins below <paramref name="configDir"/>; "[CommonApplicationData]" in it stands for that
        /// special folder.
        /// </summary>
        public static void Initialize(string configDir)
        {
            string folder = configDir.Replace(CommonApplicationData, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            s_Registry = new AddinRegistry(Path.GetFullPath(folder));
        }

        /// <summary>
        /// The extension nodes that the add-ins' manifests put below <paramref name="path"/>.
        /// </summary>
        public static IEnumerable<T> GetExtensionNodes<T>(string path) where T : ExtensionNode, new()
        {
            CheckInitialized();
            return ExtensionNodeReader.Read<T>(s_Registry.LoadAddins(), path);
        }

        private static void CheckInitialized()
        {
            if (s_Registry == null)
            {
                throw new InvalidOperationException("Add-in engine not initialized.");
            }
        }
    }

    /// <summary>
    /// The add-in engine's notices.
    /// </summary>
    public static class AddinEngine
    {
        /// <summary>
        /// Raised when an add-in cannot be loaded.
        /// </summary>
        public static event AddinErrorEventHandler AddinLoadError;

        internal static void ReportError(string message, string addinId, Exception exception)
        {
            AddinErrorEventHandler handler = AddinLoadError;
            if (handler != null)
            {
                handler(null, new AddinErrorEventArgs(message, addinId, exception));
            }
        }
    }

    public delegate void AddinErrorEventHandler(object sender, AddinErrorEventArgs args);

    public class AddinErrorEventArgs : EventArgs
    {
        public AddinErrorEventArgs(string message, string addinId, Exception exception)
        {
            Message = message;
            AddinId = addinId;
            Exception = exception;
        }

        public string Message { get; private set; }

        public string AddinId { get; private set; }

        public Exception Exception { get; private set; }
    }

    /// <summary>
    /// The add-in assemblies below a folder, as the last <see cref="Update()"/> found them.
    /// </summary>
    public class AddinRegistry
    {
        private readonly object m_Sync = new object();
        private readonly List<string> m_Files = new List<string>();
        private readonly Dictionary<string, Assembly> m_Loaded = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        public AddinRegistry(string registryPath)
        {
            RegistryPath = registryPath;
        }

        public string RegistryPath { get; private set; }

        public void Update()
        {
            Update(null);
        }

        /// <summary>
        /// Scans the folder for add-in assemblies; <paramref name="monitor"/> (may be null) hears of each.
        /// </summary>
        public void Update(IProgressStatus monitor)
        {
            string[] files = Directory.Exists(RegistryPath) ? Directory.GetFiles(RegistryPath, "*.dll", SearchOption.AllDirectories).OrderBy(file => file, StringComparer.Ordinal).ToArray() : new string[0];
            lock (m_Sync)
            {
                m_Files.Clear();
                m_Files.AddRange(files);
            }
            if (monitor != null)
            {
                monitor.SetMessage("Looking for add-ins in " + RegistryPath);
                for (int i = 0; i < files.Length; i++)
                {
                    monitor.Log("Add-in assembly: " + files[i]);
                    monitor.SetProgress((i + 1) / (double)files.Length);
                }
            }
        }

        internal IEnumerable<Assembly> LoadAddins()
        {
            List<string> files;
            lock (m_Sync)
            {
                files = m_Files.ToList();
            }
            var assemblies = new List<Assembly>();
            foreach (string file in files)
            {
                Assembly assembly;
                lock (m_Sync)
                {
                    m_Loaded.TryGetValue(file, out assembly);
                }
                if (assembly == null)
                {
                    try
                    {
                        assembly = Assembly.LoadFrom(file);
                    }
                    catch (Exception e)
                    {
                        AddinEngine.ReportError("Add-in not loaded: " + file, Path.GetFileNameWithoutExtension(file), e);
                        continue;
                    }
                    lock (m_Sync)
                    {
                        m_Loaded[file] = assembly;
                    }
                }
                assemblies.Add(assembly);
            }
            return assemblies;
        }
    }

    /// <summary>
    /// Hears how a registry update goes.
    /// </summary>
    public interface IProgressStatus
    {
        void SetMessage(string msg);

        void SetProgress(double progress);

        void Log(string msg);
    }
}
