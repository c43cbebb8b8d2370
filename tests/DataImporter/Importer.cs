using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImporter;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.UserManager.UserInterface;
using Mono.Addins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataImporter.Tests
{
    /// <summary>
    /// The data importer over a data vault "Lab" of the data-vault service's stand-in in a folder of the test, with
    /// the example import plug-in (tests/DataImporter/ExamplePlugin, the README's) installed in the importer's
    /// add-in folder: its Main, or (<see cref="Open"/>) the services, logon and item cache as its start makes them.
    /// </summary>
    internal sealed class Importer : IDisposable
    {
        public const string PluginName = "Time/signal text files";
        public static readonly Assembly Program = typeof(ImportPluginBase).Assembly;
        private static string s_PluginFolder;
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "DataImporter.Tests." + Guid.NewGuid().ToString("N"));
        private ServiceLocatorScope m_Scope;
        private Exception m_Error;
        private readonly System.Collections.Generic.List<System.Windows.Forms.Timer> m_Watchers = new System.Collections.Generic.List<System.Windows.Forms.Timer>();

        public Importer()
        {
            InstallPlugin();
            Directory.CreateDirectory(m_Folder);
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", Path.Combine(m_Folder, "vaults"));
            new DataVaultManagementClient().CreateStandardDataVault(null, new CreateTorrerix7StandardDataVaultParameters
            {
                DataVaultName = "Lab",
                Settings = new Torrerix7DataVaultSettings(),
                DataVaultFolderPath = Path.Combine(m_Folder, "Lab")
            });
        }

        /// <summary>
        /// Copies the example plug-in (Example.CsvImport.dll and its manifest) into a folder of its own below the
        /// add-in folder that the importer's Main registers (removed again at <see cref="Dispose"/>), and loads the
        /// add-ins. Where the README's example is installed too (Addins/Example.CsvImport), the registry keeps the
        /// first copy of the add-in in path order: this one.
        /// </summary>
        public static void InstallPlugin()
        {
            if (s_PluginFolder == null)
            {
                MethodInfo main = Program.GetType("Brimerel.DataImporter.DataImporterApplication").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                byte[] il = main.GetMethodBody().GetILAsByteArray();
                // the folder is the string Main hands to the add-in manager (ldstr = 0x72)
                string registry = Enumerable.Range(0, il.Length - 4).Where(i => il[i] == 0x72)
                    .Select(i => TryResolveString(main.Module, BitConverter.ToInt32(il, i + 1)))
                    .First(text => text != null && text.StartsWith("[CommonApplicationData]", StringComparison.Ordinal));
                AddinManager.Initialize(registry);
                s_PluginFolder = Path.Combine(AddinManager.Registry.RegistryPath, "DataImporter.Tests." + Process.GetCurrentProcess().Id);
                // those of earlier test runs that ended before they removed theirs
                foreach (string folder in Directory.Exists(AddinManager.Registry.RegistryPath) ? Directory.GetDirectories(AddinManager.Registry.RegistryPath, "DataImporter.Tests.*") : new string[0])
                {
                    int id;
                    if (int.TryParse(Path.GetExtension(folder).TrimStart('.'), out id) && !Process.GetProcesses().Any(process => process.Id == id))
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }
            RemovePlugin();
            Directory.CreateDirectory(s_PluginFolder);
            foreach (string file in new[] { "Example.CsvImport.dll", "Example.CsvImport.addin.xml" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(s_PluginFolder, file));
            }
            AddinManager.Registry.Update(null);
        }

        private static void RemovePlugin()
        {
            if (Directory.Exists(s_PluginFolder))
            {
                Directory.Delete(s_PluginFolder, true);
            }
        }

        private static string TryResolveString(Module module, int token)
        {
            try
            {
                return module.ResolveString(token);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public string Folder
        {
            get { return m_Folder; }
        }

        /// <summary>Writes a "time,signal" file into the test's folder.</summary>
        public string WriteFile(string name, string text)
        {
            string path = Path.Combine(m_Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// The services, the add-ins and an item cache as the importer's Main makes them, with admin logged on through
        /// the logon dialog.
        /// </summary>
        public void Open()
        {
            m_Scope = new ServiceLocatorScope(new ServiceSetup(reg =>
            {
                reg.RegisterDefaultServices();
                reg.RegisterSingleton<ImportAddinManager>(new ImportAddinManager());
            }));
            LogOnAsAdmin();
            Assert.True(UserInterface.DoLogonDialog());
            ItemCache.Current = new ItemCache();
        }

        /// <summary>The program's Main with <paramref name="args"/> on a thread of its own that first runs <paramref name="prepare"/>.</summary>
        public static void Main(Action prepare, params string[] args)
        {
            Exception error = null;
            // on the tests' one window thread (see WindowThread)
            WindowThread.Run(() =>
            {
                try
                {
                    prepare();
                    Program.GetType("Brimerel.DataImporter.DataImporterApplication").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                        .Invoke(null, new object[] { args });
                }
                catch (Exception exception)
                {
                    error = exception;
                }
            });
            if (error != null)
            {
                throw new Exception("Main failed: " + error.Message, error);
            }
        }

        /// <summary>Logs admin on in the logon dialog once it shows.</summary>
        public void LogOnAsAdmin()
        {
            WhenShown("LogonForm", logon =>
            {
                Find<TextBox>(logon, "textBoxUserName").Text = "admin";
                Find<TextBox>(logon, "textBoxPassword").Text = "admin";
                Find<Button>(logon, "buttonLogOn").PerformClick();
            });
        }

        public void WhenShown(string formType, Action<Form> drive)
        {
            m_Watchers.Add(Forms.WhenShown(formType, drive, exception => m_Error = m_Error ?? exception));
        }

        /// <summary>Throws what a driven window's handler threw.</summary>
        public void ThrowDriveErrors()
        {
            if (m_Error != null)
            {
                throw new Exception("The drive failed: " + m_Error.Message, m_Error);
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Handles the window messages until <paramref name="done"/> or 60 s.</summary>
        public static void PumpUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 60000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Runs <paramref name="read"/> with a new item cache (what the vault holds now).</summary>
        public static void InNewCache(Action read)
        {
            ItemCache previous = ItemCache.Current;
            try
            {
                using (ItemCache.Current = new ItemCache())
                {
                    read();
                }
            }
            finally
            {
                ItemCache.Current = previous;
            }
        }

        public static T Item<T>(string path) where T : class
        {
            T item;
            return ItemCache.TryGetItem(new Uri("chrom://localhost/" + Uri.EscapeUriString(path)), out item) ? item : null;
        }

        public void Dispose()
        {
            // watchers of windows that did not show must not act on the next test's windows
            WindowThread.Run(() => m_Watchers.ForEach(watcher => watcher.Dispose()));
            RemovePlugin();
            if (ItemCache.Current != null)
            {
                ItemCache.Current.Dispose();
                ItemCache.Current = null;
            }
            if (LogonData.IsLoggedOn)
            {
                LogonData.DoLogoff();
            }
            if (m_Scope != null)
            {
                m_Scope.Dispose();
            }
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", null);
            Directory.Delete(m_Folder, true);
        }
    }
}
