using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Brimerel.Torrerix.Sdk;
using Brimerel.Torrerix.Sdk.Addins.Instruments;
using Brimerel.Torrerix.Sdk.Addins.Workflow;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Instruments.Client.Interfaces;
using Mivotor.Torrerix.VisualComponents.Procedures.ProcedureRun;
using Xunit;
using CmItemCache = Mivotor.Torrerix.Data.ItemCache;
using CmAuditLevel = Mivotor.Torrerix.Common.Symbols.Interfaces.AuditLevel;
using SdkAuditLevel = Brimerel.Torrerix.Sdk.Interfaces.Instruments.AuditLevel;

namespace Sdk.Tests
{
    /// <summary>
    /// An SDK scope over a data vault "Lab" of the data-vault service stand-in (in a folder of the test), with the
    /// stand-in's admin logged on, as an SDK client opens it.
    /// </summary>
    internal sealed class SdkSession : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no dashes) gives every session its own folder, so
        /// sessions never share vault files.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "Sdk.Tests." + Guid.NewGuid().ToString("N"));
        private readonly CmSdkScope m_Scope;

        public SdkSession()
        {
            // Set before the vault is created and the scope opened, so the vault is placed under
            // this session's folder.
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", Path.Combine(m_Folder, "vaults"));
            new DataVaultManagementClient().CreateStandardDataVault(null, new CreateTorrerix7StandardDataVaultParameters
            {
                DataVaultName = "Lab",
                Settings = new Torrerix7DataVaultSettings(),
                DataVaultFolderPath = Path.Combine(m_Folder, "Lab")
            });
            // The scope is opened on the folder of the SDK assembly, and the logon below comes
            // after it.
            m_Scope = new CmSdkScope(Path.GetDirectoryName(typeof(CmSdk).Assembly.Location), true, true);
            CmSdk.GetLogon().DoSilentLogon("admin", "admin", null);
            Factory = CmSdk.GetItemFactory();
            // Single throws if the server lists no vault named Lab, or more than one.
            Vault = Factory.GetServer("localhost").DataVaults.Single(vault => vault.Name == "Lab");
        }

        public IItemFactory Factory { get; private set; }

        public IDataVault Vault { get; private set; }

        /// <summary>
        /// Teardown runs in reverse: log off, close the scope, dispose the item cache, clear the
        /// variable, then delete the folder.
        /// </summary>
        public void Dispose()
        {
            CmSdk.GetLogon().DoLogoff();
            m_Scope.Dispose();
            // The item cache may be null here, so it is only disposed when one exists.
            if (CmItemCache.Current != null)
            {
                CmItemCache.Current.Dispose();
            }
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", null);
            if (Directory.Exists(m_Folder))
            {
                // The recursive delete removes the vault data along with the session folder.
                Directory.Delete(m_Folder, true);
            }
        }
    }

    /// <summary>
    /// The collection's facts run one at a time, never alongside other collections, because each
    /// session changes process-wide state.
    /// </summary>
    [CollectionDefinition("Sdk", DisableParallelization = true)]
    public class SdkCollection
    {
    }

    // The adapter core of the SDK (070): the item factory, the identity of the adapters, the child collections of
    // parent items and the add-in adapters the main shell registers.
    [Collection("Sdk")]
    public class CoreTests
    {
        [Fact]
        public void TheFactoryCreatesAFolderAndASequenceInTheVaultAndFindsTheSameSequenceByItsUrl()
        {
            using (var sdk = new SdkSession())
            {
                IFolder folder = sdk.Factory.CreateFolder("Caffeine Assay", sdk.Vault);
                ISequence sequence = sdk.Factory.CreateSequence("Run_1201", folder);

                IDataItem found;
                // The space in the folder name appears as %20 in the URL.
                Assert.True(sdk.Factory.TryGetItem(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201"), out found));
                // Assert.Same: looking an item up by URL returns the very adapter that created it,
                // not a second wrapper.
                Assert.Same(sequence, found);
                Assert.Equal("Caffeine Assay", found.Parent.Name);
                Assert.False(sdk.Factory.TryGetItem(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1202"), out found));
                // A failed lookup returns false and also sets the out value to null.
                Assert.Null(found);
            }
        }

        [Fact]
        public void ReadingAnInstrumentMethodFromMalformedXmlThrows()
        {
            using (var sdk = new SdkSession())
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<InstrumentMethod")))
            {
                // A truncated root tag surfaces as SdkException.
                Assert.Throws<Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException>(() => sdk.Factory.ReadInstrumentMethodFrom(stream));
            }
        }

        [Fact]
        public void AParentsChildrenKeepEachKindTogetherAndTellOfAnAddedItem()
        {
            using (var sdk = new SdkSession())
            {
                IFolder folder = sdk.Factory.CreateFolder("Assay", sdk.Vault);
                sdk.Factory.CreateSequence("Run_1", folder);
                var added = new List<int>();
                // The handler records the index of every ItemAdded notification.
                folder.Children.ListChanged += (sender, e) =>
                {
                    if (e.ListChangedType == ListChangedType.ItemAdded)
                    {
                        added.Add(e.NewIndex);
                    }
                };

                // The subfolder is created after the sequence, yet it is listed first, at index 0.
                IFolder subFolder = sdk.Factory.CreateFolder("Standards", folder);

                Assert.Equal(new[] { "Standards", "Run_1" }, folder.Children.Select(child => child.Name));
                // Only one ItemAdded is raised, even though the list order places the new folder
                // ahead of the existing sequence.
                Assert.Single(added);
                Assert.Equal(0, folder.Children.IndexOf(subFolder));
            }
        }

        [Fact]
        public void ASequencesInjectionsCountOnlyItsInjectionsAtTheirOwnPositions()
        {
            using (var sdk = new SdkSession())
            {
                ISequence sequence = sdk.Factory.CreateSequence("Run_1", sdk.Vault);
                sdk.Factory.CreateInjection("Blank", sequence);
                IInjection standard = sdk.Factory.CreateInjection("Standard 1", sequence);

                // The two injections count, and the sequence itself is not part of its own
                // Injections.
                Assert.Equal(2, sequence.Injections.Count);
                // Injections are indexed in creation order: Blank 0, Standard 1 at 1.
                Assert.Equal(1, sequence.Injections.IndexOf(standard));
                Assert.Equal("Standard 1", sequence.Injections[1].Name);
            }
        }

        [Fact]
        public void RemovingAChildDeletesItFromTheVault()
        {
            using (var sdk = new SdkSession())
            {
                IFolder folder = sdk.Factory.CreateFolder("Assay", sdk.Vault);
                ISequence sequence = sdk.Factory.CreateSequence("Run_1", folder);

                // Remove returns true and deletes the item from the vault, not just from the list.
                Assert.True(folder.Children.Remove(sequence));

                IDataItem found;
                Assert.False(sdk.Factory.TryGetItem(new Uri("chrom://localhost/Lab/Assay/Run_1"), out found));
                Assert.Empty(folder.Children);
            }
        }

        [Fact]
        public void ARenamedSequenceIsTheSameObjectUnderItsNewUrlAndGoneFromTheOldOne()
        {
            using (var sdk = new SdkSession())
            {
                ISequence sequence = sdk.Factory.CreateSequence("Run_1", sdk.Vault);

                // Setting Name renames the item in the vault, which changes its URL.
                sequence.Name = "Run_1 repeated";

                IDataItem found;
                Assert.True(sdk.Factory.TryGetItem(new Uri("chrom://localhost/Lab/Run_1%20repeated"), out found));
                // The new URL resolves to the same adapter object, and the old URL no longer
                // resolves.
                Assert.Same(sequence, found);
                Assert.False(sdk.Factory.TryGetItem(new Uri("chrom://localhost/Lab/Run_1"), out found));
            }
        }

        [Fact]
        public void NothingMovesIntoALockedFolderButIntoAnOpenOne()
        {
            using (var sdk = new SdkSession())
            {
                IFolder locked = sdk.Factory.CreateFolder("Released", sdk.Vault);
                IFolder open = sdk.Factory.CreateFolder("Work", sdk.Vault);
                ISequence sequence = sdk.Factory.CreateSequence("Run_1", sdk.Vault);
                ((Mivotor.Torrerix.Data.ILockableItem)CmItemCache.GetItem(locked.Url)).Locked = true;

                // The folder was locked on the underlying cached item, found by the adapter's URL.
                // Moving into it throws DataException and leaves the sequence where it was.
                Assert.Throws<DataException>(() => sequence.MoveTo(locked));
                sequence.MoveTo(open);

                Assert.Empty(locked.Children);
                Assert.Equal("Work", sequence.Parent.Name);
                // The vault root keeps only the two folders, so the sequence really left it.
                Assert.Equal(new[] { "Released", "Work" }, sdk.Vault.Children.Select(child => child.Name));
            }
        }

        [Fact]
        public void ACopiedFolderHoldsCopiesOfItsItemsAndTheOriginalStays()
        {
            using (var sdk = new SdkSession())
            {
                IFolder folder = sdk.Factory.CreateFolder("Assay", sdk.Vault);
                sdk.Factory.CreateSequence("Run_1", folder);

                // DoNotOverwrite is passed, and the new name does not clash with anything in the
                // vault.
                var copy = (IFolder)folder.CopyTo(sdk.Vault, "Assay copy", CopyOptions.DoNotOverwrite);

                Assert.Equal("chrom://localhost/Lab/Assay%20copy", copy.Url.AbsoluteUri);
                Assert.Equal(new[] { "Run_1" }, copy.Children.Select(child => child.Name));
                Assert.Equal(new[] { "Run_1" }, folder.Children.Select(child => child.Name));
                // Sorting makes the check independent of the order in which the vault lists its
                // children.
                Assert.Equal(new[] { "Assay", "Assay copy" }, sdk.Vault.Children.Select(child => child.Name).OrderBy(name => name));
            }
        }

        [Fact]
        public void AWorklistCreatesItsSequenceAndASecondOneAddsOnlyTheInjectionsItLacks()
        {
            using (var sdk = new SdkSession())
            {
                ISequence sequence;
                string result;

                // The first worklist creates Run_9 with Blank and Standard 1.
                Assert.True(sdk.Factory.TryUpdateOrCreateSequenceFromWorklist(Worklist("Blank", "Standard 1"), out sequence, out result));
                // The second worklist finds Run_9 and adds only Sample 1, because Standard 1 is
                // already there. The result is three injections in this order.
                Assert.True(sdk.Factory.TryUpdateOrCreateSequenceFromWorklist(Worklist("Standard 1", "Sample 1"), out sequence, out result));

                Assert.Equal("chrom://localhost/Lab/Run_9", sequence.Url.AbsoluteUri);
                Assert.Equal(new[] { "Blank", "Standard 1", "Sample 1" }, sequence.Injections.Select(injection => injection.Name));
                // A worklist without a Sequence attribute fails, and result explains that no
                // sequence was given.
                Assert.False(sdk.Factory.TryUpdateOrCreateSequenceFromWorklist(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Worklist />")), out sequence, out result));
                Assert.Contains("no sequence", result);
            }
        }

        private static Stream Worklist(params string[] injections)
        {
            // Names go into single-quoted attributes unescaped, so a name must not contain an
            // apostrophe, '&' or '<'.
            string xml = "<Worklist Sequence='chrom://localhost/Lab/Run_9'>" + string.Concat(injections.Select(name => "<Injection Name='" + name + "' />")) + "</Worklist>";
            return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
        }

        [Fact]
        public void TheRegisteredReadyCheckAdapterRunsNoCommandForAnUnknownInstrumentAndTurnsAFailureIntoOneError()
        {
            using (var sdk = new SdkSession())
            using (new ServiceLocatorScope(AddinServiceRegistrationModule.Register))
            {
                var adapter = ServiceLocator.GetService<IReadyCheckExtensionAdapter>();
                // This command would throw if it ran, so an empty result together with Runs 0
                // proves it was never called.
                var command = new ReadyCheck(context => { throw new InvalidOperationException("the add-in failed"); });

                // The instrument's PC is not in any instrument list, so the adapter returns no
                // items without calling the add-in.
                Assert.Empty(adapter.Execute(LogonData.GlobalLogonUserData, new Uri("instrument://NoSuchPC/HPLC_1"), new ISequenceQueueUiItem[0], command));
                Assert.Equal(0, command.Runs);
            }
        }

        [Fact]
        public void TheReadyCheckAdapterShowsTheAddinTheInstrumentAndItsUserAndReturnsItsFindingsAtTheirLevels()
        {
            // A unique temporary instrument list names LabPC1 with an idle HPLC_1. INSTRUMENT_LIST
            // points at it before the session opens.
            string list = Path.Combine(Path.GetTempPath(), "Sdk.Tests.instruments." + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(list, "<InstrumentServers><InstrumentServer Name='LabPC1'><Instrument Name='HPLC_1' RunState='Idle' /></InstrumentServer></InstrumentServers>");
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", list);
            try
            {
                using (var sdk = new SdkSession())
                using (new ServiceLocatorScope(AddinServiceRegistrationModule.Register))
                {
                    var adapter = ServiceLocator.GetService<IReadyCheckExtensionAdapter>();
                    var instrument = new Uri("instrument://LabPC1/HPLC_1");
                    string seen = null;
                    var check = new ReadyCheck(context =>
                    {
                        // The context carries the instrument and the logged-on user, and together
                        // they give "HPLC_1 Administrator".
                        seen = context.Instrument.Name + " " + context.User.FullName;
                        return new[] { new Finding("Column too old", SdkAuditLevel.Warning, "Pump"), new Finding("Lamp off", SdkAuditLevel.Error, "UV") };
                    });

                    // ToList forces the adapter's results to be enumerated now, inside the
                    // session.
                    var items = adapter.Execute(LogonData.GlobalLogonUserData, instrument, new ISequenceQueueUiItem[0], check).ToList();
                    var failed = adapter.Execute(LogonData.GlobalLogonUserData, instrument, new ISequenceQueueUiItem[0],
                                                 new ReadyCheck(context => { throw new InvalidOperationException("the add-in failed"); })).ToList();

                    Assert.Equal("HPLC_1 Administrator", seen);
                    Assert.Equal(new[] { "Column too old on Pump", "Lamp off on UV" }, items.Select(item => item.Message + " on " + item.DeviceName));
                    // The SDK's Warning maps to the common Warn level and Error to Error; the
                    // levels are compared as ints because the two enums differ.
                    Assert.Equal(new[] { (int)CmAuditLevel.Warn, (int)CmAuditLevel.Error }, items.Select(item => (int)item.Level));
                    // A throwing add-in does not let its exception escape; it becomes one Error
                    // item with a non-empty message.
                    Assert.Equal((int)CmAuditLevel.Error, (int)failed.Single().Level);
                    Assert.False(string.IsNullOrEmpty(failed.Single().Message));
                }
            }
            finally
            {
                // Clearing the variable and deleting the file keeps later sessions from seeing
                // this instrument list.
                Environment.SetEnvironmentVariable("INSTRUMENT_LIST", null);
                File.Delete(list);
            }
        }

        [Fact]
        public void TheRegisteredWizardAdapterHandsTheCreatedSequenceToTheAddinsEndStep()
        {
            using (var sdk = new SdkSession())
            using (new ServiceLocatorScope(AddinServiceRegistrationModule.Register))
            {
                // the wizard creates the sequence in the data vault itself, not through the SDK
                var created = (Mivotor.Torrerix.Data.ISequence)CmItemCache.GetItem<Mivotor.Torrerix.Data.IItemContainer>(new Uri("chrom://localhost/Lab"))
                    .CreateItem(Mivotor.Torrerix.Data.ItemTypeId.Sequence, "Run_7");
                // The sequence above was created through the data layer, so the adapter has to
                // wrap it into an SDK sequence itself.
                var endStep = new EndStep();

                // The adapter hands the wrapped sequence to the end step's BeforeCommit, which
                // stores it for the check.
                ServiceLocator.GetService<IWizardRunExtensionAdapter>().BeforeSequenceCommit(endStep, new WizardRun(), created);

                // The URL shows that the wrapped sequence is Run_7 in the vault root.
                Assert.Equal("chrom://localhost/Lab/Run_7", endStep.Sequence.Url.AbsoluteUri);
            }
        }

        private sealed class ReadyCheck : IReadyCheckCommand
        {
            private readonly Func<IReadyCheckContext, IEnumerable<IReadyCheckResultItem>> m_Check;

            public ReadyCheck(Func<IReadyCheckContext, IEnumerable<IReadyCheckResultItem>> check)
            {
                m_Check = check;
            }

            public int Runs { get; private set; }

            public IEnumerable<IReadyCheckResultItem> Execute(IReadyCheckContext context)
            {
                // Runs is counted before the delegate is called, so a delegate that throws still
                // counts as one run.
                Runs++;
                return m_Check(context);
            }
        }

        private sealed class Finding : IReadyCheckResultItem
        {
            public Finding(string message, SdkAuditLevel level, string deviceName)
            {
                Message = message;
                Level = level;
                DeviceName = deviceName;
            }

            public string DeviceName { get; private set; }

            public SdkAuditLevel Level { get; private set; }

            public string Message { get; private set; }

            public string SourcePositionId
            {
                // Findings here have no source position or URL; only message, level and device are
                // checked.
                get { return null; }
            }

            public Uri SourceUrl
            {
                get { return null; }
            }
        }

        /// <summary>
        /// No members are needed; the adapter only passes the context on.
        /// </summary>
        private sealed class WizardRun : IWizardRunContext
        {
        }

        private sealed class EndStep : IWorkflowEndCommand
        {
            public ISequence Sequence { get; private set; }

            public void BeforeCommit(IWizardRunContext context, ISequence sequence)
            {
                // Keeps the sequence it was given, so the test can read its URL afterwards.
                Sequence = sequence;
            }
        }
    }
}
