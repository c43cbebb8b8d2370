using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.Shell;
using Mivotor.Torrerix.UserManager.UserInterface;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// The main client in this process: its Main, or its console as its start creates it after a granted licence
    /// (services, logon, item cache, main window), over a data vault "Lab" of the data-vault service's stand-in
    /// in a folder of the test that holds "Caffeine Assay/Run_1201".
    /// </summary>
    internal sealed class Shell : IDisposable
    {
        public static readonly Assembly Program = typeof(ShellForm).Assembly;
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "Shell.Tests." + Guid.NewGuid().ToString("N"));
        private ServiceLocatorScope m_Scope;
        private Exception m_Error;

        public Shell()
        {
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", Path.Combine(m_Folder, "vaults"));
            Environment.SetEnvironmentVariable("WINDOWS_SERVICES_FOLDER", Path.Combine(m_Folder, "services"));
            new DataVaultManagementClient().CreateStandardDataVault(null, new CreateTorrerix7StandardDataVaultParameters
            {
                DataVaultName = "Lab",
                Settings = new Torrerix7DataVaultSettings(),
                DataVaultFolderPath = Path.Combine(m_Folder, "Lab")
            });
            using (ItemCache.Current = new ItemCache())
            {
                var vault = ItemCache.GetItem<IItemContainer>(new Uri("chrom://localhost/Lab"));
                ((IItemContainer)vault.CreateItem(ItemTypeId.Folder, "Caffeine Assay")).CreateItem(ItemTypeId.Sequence, "Run_1201");
            }
        }

        public ShellForm Form { get; private set; }

        /// <summary>Whether <see cref="Open"/> creates the console as after a granted instrument-operation licence too.</summary>
        public bool InstrumentOperation { get; set; }

        public IConsoleEnvironment Console
        {
            get { return Form.ConsoleEnvironment; }
        }

        public static object Controller
        {
            get { return Program.GetType("Mivotor.Torrerix.Shell.InstanceController").GetProperty("AppController", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
        }

        /// <summary>The client's add-in folder, as its start names it to the add-in scope.</summary>
        public static string AddinFolder
        {
            get
            {
                MethodInfo method = Program.GetType("Mivotor.Torrerix.Shell.ShellApplication").GetMethod("OnServiceRegistrationComplete", BindingFlags.Static | BindingFlags.NonPublic);
                byte[] il = method.GetMethodBody().GetILAsByteArray();
                // the string the method hands on (ldstr = 0x72)
                string folder = Enumerable.Range(0, il.Length - 4).Where(i => il[i] == 0x72)
                    .Select(i => TryResolveString(method.Module, BitConverter.ToInt32(il, i + 1)))
                    .First(text => text != null && text.StartsWith("[CommonApplicationData]", StringComparison.Ordinal));
                return folder.Replace("[CommonApplicationData]", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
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

        /// <summary>
        /// The program's Main with <paramref name="args"/>, on a thread of its own (Main names its thread) that
        /// first runs <paramref name="prepare"/> (which sets up the driving of its windows).
        /// </summary>
        public static void Main(Action prepare, params string[] args)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    prepare();
                    Program.GetType("Mivotor.Torrerix.Shell.ShellApplication").GetMethod("Main").Invoke(null, new object[] { args });
                }
                catch (Exception exception)
                {
                    error = exception;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw new Exception("Main failed: " + error.Message, error);
            }
        }

        /// <summary>
        /// Registers the services as the program's start does, logs on as admin through the logon dialog, and
        /// creates the main window with <paramref name="args"/> as the start does after a granted licence.
        /// </summary>
        public ShellForm Open(params string[] args)
        {
            object controller = Controller;
            m_Scope = new ServiceLocatorScope(new ServiceSetup(reg =>
            {
                reg.RegisterDefaultServices();
                Program.GetType("Mivotor.Torrerix.Shell.ServiceRegistrationModule").GetMethod("Register").Invoke(null, new object[] { reg });
                Assembly.Load("Brimerel.Torrerix.Sdk.Impl").GetType("Brimerel.Torrerix.Sdk.AddinServiceRegistrationModule")
                    .GetMethod("Register").Invoke(null, new object[] { reg });
                new Mivotor.Torrerix.ConsoleFramework.ServiceRegistrationModule { ConsoleEnvironmentProvider = (IConsoleEnvironmentProvider)controller }.Register(reg);
            }));
            LogOnAs("admin");
            ItemCache.Current = new ItemCache((IThreadSwitcher)controller);
            // a start remembers no selection of an earlier console of this process
            Mivotor.Torrerix.DataViews.DataTreeView.SetLastSelectedItemUri(null);
            Form = ShellForm.CreateMainWindow(args);
            if (InstrumentOperation)
            {
                // the categories its load adds with that licence
                ((UserControl)Console).Load += (sender, e) => AddInstrumentCategories();
            }
            typeof(Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase)
                .GetProperty("MainForm", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(controller, Form);
            Form.Show();
            PumpFor(1500);
            return Form;
        }

        /// <summary>Adds the categories the console adds with the instrument-operation licence.</summary>
        public void AddInstrumentCategories()
        {
            foreach (string category in new[] { "CreateInstrumentCategoryItem", "CreateEworkflowCategoryItem" })
            {
                typeof(MainConsole).GetMethod(category, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Console, null);
            }
        }

        public void LogOnAs(string user)
        {
            WhenShown("LogonForm", logon =>
            {
                Find<TextBox>(logon, "textBoxUserName").Text = user;
                Find<TextBox>(logon, "textBoxPassword").Text = user;
                Find<Button>(logon, "buttonLogOn").PerformClick();
            });
            Assert.True(UserInterface.DoLogonDialog(null, LogonOptions.Standalone));
        }

        /// <summary>Runs a handler of the main window's menus, as its menu item does.</summary>
        public void Menu(string handler)
        {
            typeof(ShellForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(object), typeof(EventArgs) }, null)
                .Invoke(Form, new object[] { null, EventArgs.Empty });
            PumpFor(300);
        }

        public string SelectedUrl
        {
            get { return Console.SelectedDataItem == null ? null : Uri.UnescapeDataString(Console.SelectedDataItem.Url.ToString()); }
        }

        /// <summary>Types <paramref name="text"/> into the data tree's label editor and ends the edit.</summary>
        public void TypeLabel(string text)
        {
            var tree = Find<TreeView>(Form, "DataTreeView");
            TextBox box = tree.Controls.OfType<TextBox>().FirstOrDefault(b => b.Visible);
            Assert.NotNull(box);
            box.Text = text;
            tree.SelectedNode.EndEdit(false);
            PumpFor(300);
        }

        public string MessageBar
        {
            get
            {
                Control bar = Form.Controls.Find("m_MessageBar", true).FirstOrDefault();
                return bar == null ? null : bar.Text;
            }
        }

        public void WhenShown(string formType, Action<Form> drive)
        {
            Forms.WhenShown(formType, drive, exception => m_Error = m_Error ?? exception);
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

        public static void PumpFor(int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
            {
                // closed as a user closes it: the console unregisters its window from other starts
                Form.Close();
                Form.Dispose();
            }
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
            Environment.SetEnvironmentVariable("WINDOWS_SERVICES_FOLDER", null);
            if (Directory.Exists(m_Folder))
            {
                Directory.Delete(m_Folder, true);
            }
        }
    }
}
