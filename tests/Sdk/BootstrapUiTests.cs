using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brimerel.DataImport.Utilities;
using Brimerel.Torrerix.Sdk;
using Brimerel.Torrerix.Sdk.Addins;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Mivotor.Torrerix.Common;
using Xunit;
using CmItemCache = Mivotor.Torrerix.Data.ItemCache;
using IItemContainer = Mivotor.Torrerix.Data.IItemContainer;
using ItemTypeId = Mivotor.Torrerix.Data.ItemTypeId;
using IFolder = Brimerel.Torrerix.Sdk.Interfaces.Data.IFolder;
using ISequence = Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence;
using IDataItem = Brimerel.Torrerix.Sdk.Interfaces.Data.IDataItem;

namespace Sdk.Tests
{
    // The SDK's bootstrap, its import and export engines and its dialogs, each opened the way a
    // program of the SDK opens them: a CmSdkScope, then CmSdk's services, against the platform's stand-ins (a data
    // vault "Lab" of the data-vault service stand-in in a folder of the test, the user and licence servers).
    [Collection("Sdk")]
    public class BootstrapUiTests
    {
        private static readonly string s_Bin = Path.GetDirectoryName(typeof(BootstrapUiTests).Assembly.Location);

        public sealed class OwnService
        {
        }

        /// <summary>
        /// The folder "Assays" with the sequence "Run_1" (injections "Blank" and "Standard") and the empty folder
        /// "Archive", stored in the session's vault.
        /// </summary>
        private static void FillLab(SdkSession sdk)
        {
            var vault = CmItemCache.GetItem<IItemContainer>(sdk.Vault.Url);
            var run = (IItemContainer)((IItemContainer)vault.CreateItem(ItemTypeId.Folder, "Assays")).CreateItem(ItemTypeId.Sequence, "Run_1");
            run.CreateItem(ItemTypeId.Injection, "Blank");
            run.CreateItem(ItemTypeId.Injection, "Standard");
            vault.CreateItem(ItemTypeId.Folder, "Archive");
        }

        private static T Item<T>(string url) where T : class, IDataItem
        {
            T item;
            Assert.True(CmSdk.GetItemFactory().TryGetItem(new Uri(url), out item), url);
            return item;
        }

        private static bool Exists(string url)
        {
            IDataItem item;
            return CmSdk.GetItemFactory().TryGetItem(new Uri(url), out item);
        }

        private static string TempFile(string name)
        {
            return Path.Combine(Path.GetTempPath(), "Sdk.Tests." + Guid.NewGuid().ToString("N") + "." + name);
        }

        // The scope of a program of its own opens the product's service scope with the SDK's services (licence
        // client, import add-ins, the add-ins' commands) and the program's, and closes it again.
        [Fact]
        public void AStandaloneScopeOpensTheServiceScopeWithTheSdkServicesAndTheProgramsOwn()
        {
            var own = new OwnService();
            using (new CmSdkScope(s_Bin, true, false, new CmServiceSetup(registration => registration.RegisterSingleton(own))))
            {
                Assert.Same(CmSdk.GetLogon(), CmSdk.GetLogon());
                Assert.Equal(ServiceLocatorStatus.Scoped, ServiceLocator.ScopeStatus);
                Assert.Same(own, ServiceLocator.GetService<OwnService>());
                Assert.NotNull(ServiceLocator.GetService<ImportAddinManager>());
                Assert.IsType<ThirdPartyManager>(ServiceLocator.GetService<IThirdPartyManager>());
                Assert.NotNull(ServiceLocator.GetService<Brimerel.Torrerix.Common.LicenseManagement.ILicenseClient>());
            }
            Assert.Equal(ServiceLocatorStatus.NotScoped, ServiceLocator.ScopeStatus);
        }

        // Inside a program that has its service scope (the console), the SDK opens none and leaves that one in force.
        [Fact]
        public void InsideAProgramsServiceScopeTheSdkUsesThatScopeAndLeavesItInForce()
        {
            using (var console = new ServiceLocatorScope(registration => registration.RegisterDefaultServices()))
            {
                using (new CmSdkScope(s_Bin, false, false))
                {
                    Assert.NotNull(CmSdk.GetLogon());
                    Assert.Throws<InvalidOperationException>(() => ServiceLocator.GetService<ImportAddinManager>());
                }
                Assert.Equal(ServiceLocatorStatus.Scoped, ServiceLocator.ScopeStatus);
                Assert.NotNull(ServiceLocator.GetService<Mivotor.Torrerix.Discovery.Client.IDiscoveryAccess>());
            }
        }

        // The licence client stays in force: a feature is enabled only when the licence server grants it, and the
        // server of the platform refuses.
        [Fact]
        public void AFeatureIsNotEnabledWhenTheLicenceServerRefusesIt()
        {
            using (new SdkSession())
            {
                Assert.False(CmSdk.IsFeatureEnabled(Feature.AbortState));
                Assert.False(CmSdk.IsFeatureEnabled(Feature.IncompleteQueueStatus));
            }
        }

        // The SDK's log file of a relative name lies in the product's log folder; a full path stays.
        [Fact]
        public void TheSdkLogFileOfARelativeNameLiesInTheProductsLogFolder()
        {
            var appender = new SdkRollingFileAppender { File = "sdk.log" };
            string common = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            Assert.Equal(Path.Combine(common, "Mivotor", "Torrerix", "Log", "sdk.log"), appender.File);
            string own = Path.Combine(Path.GetTempPath(), "own.log");
            appender.File = own;
            Assert.Equal(own, appender.File);
        }

        // A sequence exported to a .cmbx archive comes back, with its injections, in another folder.
        [Fact]
        public void ASequenceExportedToAnArchiveIsImportedIntoAnotherFolder()
        {
            using (var sdk = new SdkSession())
            {
                FillLab(sdk);
                string archive = TempFile("Run_1.cmbx");
                var progress = new Progress<double>();
                CmSdk.GetExportEngine().ExportToCmbxAsync(new[] { new Uri("chrom://localhost/Lab/Assays/Run_1") }, archive, "SDK test",
                    CmbxExportOptions.None, CmbxContainerFormat.Cmbx2, progress, CancellationToken.None).Wait(10000);
                Assert.True(File.Exists(archive));

                CmSdk.GetImportEngine().ImportCmbxAsync(new Uri("chrom://localhost/Lab/Archive"), new FileInfo(archive), false, progress, CancellationToken.None).Wait(10000);

                ISequence imported = Item<ISequence>("chrom://localhost/Lab/Archive/Run_1");
                Assert.Equal(new[] { "Blank", "Standard" }, imported.Injections.Select(injection => injection.Name).ToArray());
                Assert.True(Exists("chrom://localhost/Lab/Assays/Run_1"));
            }
        }

        // Only an export with DeleteExportedItemAfter deletes the exported items.
        [Fact]
        public void AnExportDeletesItsItemsOnlyWhenAskedTo()
        {
            using (var sdk = new SdkSession())
            {
                FillLab(sdk);
                var items = new[] { new Uri("chrom://localhost/Lab/Assays/Run_1") };
                var progress = new Progress<double>();
                CmSdk.GetExportEngine().ExportToCmbxAsync(items, TempFile("kept.cmbx"), "", CmbxExportOptions.None, CmbxContainerFormat.Cmbx1, progress, CancellationToken.None).Wait(10000);
                Assert.True(Exists("chrom://localhost/Lab/Assays/Run_1"));

                CmSdk.GetExportEngine().ExportToCmbxAsync(items, TempFile("moved.cmbx"), "", CmbxExportOptions.DeleteExportedItemAfter, CmbxContainerFormat.Cmbx1, progress, CancellationToken.None).Wait(10000);
                Assert.False(Exists("chrom://localhost/Lab/Assays/Run_1"));
            }
        }

        // An archive restored over an item of the same name gets a new name, unless the import overwrites.
        [Fact]
        public void AnImportOverANameInUseMakesANewNameUnlessItOverwrites()
        {
            using (var sdk = new SdkSession())
            {
                FillLab(sdk);
                string archive = TempFile("Run_1.cmbx");
                var progress = new Progress<double>();
                CmSdk.GetExportEngine().ExportToCmbxAsync(new[] { new Uri("chrom://localhost/Lab/Assays/Run_1") }, archive, "", CmbxExportOptions.None, CmbxContainerFormat.Cmbx2, progress, CancellationToken.None).Wait(10000);
                var assays = new Uri("chrom://localhost/Lab/Assays");

                CmSdk.GetImportEngine().ImportCmbxAsync(assays, new FileInfo(archive), false, progress, CancellationToken.None).Wait(10000);
                CmSdk.GetImportEngine().ImportCmbxAsync(assays, new FileInfo(archive), true, progress, CancellationToken.None).Wait(10000);

                Assert.Equal(new[] { "Run_1", "Run_1_1" }, Item<IFolder>("chrom://localhost/Lab/Assays").Children.Select(child => child.Name).OrderBy(name => name).ToArray());
            }
        }

        // A foreign file is imported only into a vault or folder, and only by a plug-in that claims it.
        [Fact]
        public void AForeignFileNoPlugInClaimsOrAWrongDestinationFailsTheImport()
        {
            using (var sdk = new SdkSession())
            {
                FillLab(sdk);
                string file = TempFile("run.xyz");
                File.WriteAllText(file, "1,2");
                IImportEngine engine = CmSdk.GetImportEngine();

                Task<IImportResult> noPlugIn = engine.ImportNonTorrerixDataAsync(new Uri("chrom://localhost/Lab/Assays"), new FileInfo(file), "Run");
                Task<IImportResult> intoSequence = engine.ImportNonTorrerixDataAsync(new Uri("chrom://localhost/Lab/Assays/Run_1"), new FileInfo(file), "Run");

                Assert.Equal(Brimerel.Torrerix.Sdk.Properties.ImplResources.NoImportPluginFound, Assert.Throws<AggregateException>(() => noPlugIn.Wait()).InnerException.Message);
                Assert.Equal("Cannot determine the destination path for the file.", Assert.Throws<AggregateException>(() => intoSequence.Wait()).InnerException.Message);
                // whatever is installed in the SDK's add-in folder, none claims the file
                Assert.DoesNotContain(engine.GetSupportedImporters(), importer => importer.SupportedExtensions.Any(extension => extension.EndsWith(".xyz", StringComparison.OrdinalIgnoreCase)));
            }
        }

        // The object picker opens at its initial folder and picks the selected sequence.
        [Fact]
        public void TheObjectPickerOpensAtTheInitialFolderAndPicksTheSelectedSequence()
        {
            OnGuiThread(() =>
            {
                using (var sdk = new SdkSession())
                {
                    FillLab(sdk);
                    var picker = CmSdk.GetUserInterfaceFactory().CreateObjectPickerDialog();
                    try
                    {
                        picker.AddFilter(typeof(ISequence));
                        picker.InitialUrl = new Uri("chrom://localhost/Lab/Assays");
                        var form = ((Brimerel.Torrerix.Sdk.UserInterface.ObjectPickerDialog)picker).Adaptee;
                        picker.Show();
                        Pump(300);
                        var items = (ListView)form.Controls.Find("m_Items", true).Single();
                        Assert.Equal(new[] { "Run_1" }, items.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray());
                        items.Items[0].Selected = true;
                        form.DialogResult = DialogResult.OK;
                        form.Close();
                        Assert.Equal(new[] { new Uri("chrom://localhost/Lab/Assays/Run_1") }, picker.SelectedUrls.ToArray());
                        Assert.Equal(new Uri("chrom://localhost/Lab/Assays"), picker.SelectedParentUrl);
                    }
                    finally
                    {
                        picker.Dispose();
                    }
                }
            });
        }

        // A type the SDK has no item type for is refused as a filter; the picker's mode maps both ways.
        [Fact]
        public void ThePickerRefusesAFilterOfNoItemTypeAndKeepsItsMode()
        {
            OnGuiThread(() =>
            {
                using (new SdkSession())
                {
                    var picker = CmSdk.GetUserInterfaceFactory().CreateObjectPickerDialog();
                    try
                    {
                        Assert.Throws<ArgumentException>(() => picker.AddFilter(typeof(string)));
                        picker.PickerMode = Brimerel.Torrerix.Sdk.Interfaces.UserInterface.ObjectPickerMode.RestrictedBrowseMode;
                        Assert.Equal(Brimerel.Torrerix.Sdk.Interfaces.UserInterface.ObjectPickerMode.RestrictedBrowseMode, picker.PickerMode);
                    }
                    finally
                    {
                        picker.Dispose();
                    }
                }
            });
        }

        private static void OnGuiThread(Action test)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                try
                {
                    test();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw new Exception(failure.Message, failure);
            }
        }

        private static void Pump(int milliseconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }
    }
}
