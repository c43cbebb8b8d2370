using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Xunit;
using CmData = Mivotor.Torrerix.Data;
using CmItemCache = Mivotor.Torrerix.Data.ItemCache;
using TrayPosition = Mivotor.Common.LogicUtil.TrayLayout.RackPosition;

namespace Sdk.Tests
{
    // The data items of the SDK (070): sequences with their injections, eWorkflows, locks of single injections and
    // the retention times of a processing method's components, over the platform's vault content.
    [Collection("Sdk")]
    public class ItemsTests
    {
        private static IWorkflow Workflow(SdkSession sdk, params int[] injectionsPerLayoutSample)
        {
            var vault = (CmData.IItemContainer)((Brimerel.Torrerix.Sdk.Data.IDataItemAdapter)sdk.Vault).Adaptee;
            var procedure = (CmData.Procedure)vault.CreateItem(CmData.ItemTypeId.Procedure, "Assay");
            foreach (int count in injectionsPerLayoutSample)
            {
                var sample = new CmData.ProcedureSample("Sample");
                sample.NumberOfInjections.Value = count;
                procedure.SequenceDefinition.Layout.Samples.Add(sample);
            }
            IDataItem workflow;
            Assert.True(sdk.Factory.TryGetItem(procedure.Url, out workflow));
            return (IWorkflow)workflow;
        }

        // A sequence made in a folder holds its injections and values, in the vault as the platform reads it.
        [Fact]
        public void ASequenceOfAFolderHoldsItsInjectionsAndTheirValuesInTheVault()
        {
            using (var sdk = new SdkSession())
            {
                IFolder folder = sdk.Factory.CreateFolder("Caffeine Assay", sdk.Vault);
                ISequence sequence = sdk.Factory.CreateSequence("Run_1201", folder);
                sequence.Description = "Tablets, lot 7";
                IInjection standard = sdk.Factory.CreateInjection("Std 1", sequence);
                standard.InjectionType = InjectionType.Standard;
                sdk.Factory.CreateInjection("Tablet 1", sequence);

                Assert.Equal(new[] { "Std 1", "Tablet 1" }, sequence.Injections.Select(injection => injection.Name));
                Assert.Equal(InjectionType.Standard, sequence.Injections[0].InjectionType);
                var stored = CmItemCache.GetItem<CmData.ISequence>(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201"));
                Assert.Equal("Tablets, lot 7", stored.Title);
                Assert.Equal(new[] { "Std 1", "Tablet 1" }, stored.Injections.Select(injection => injection.Name));
            }
        }

        // A locked sequence refuses changes; the user who locked it may unlock it, and the sequence is open again.
        [Fact]
        public void ALockedSequenceRefusesChangesUntilItsLockerUnlocksIt()
        {
            using (var sdk = new SdkSession())
            {
                var sequence = (Brimerel.Torrerix.Sdk.Data.Sequence)sdk.Factory.CreateSequence("Run_1", sdk.Factory.CreateFolder("Assay", sdk.Vault));
                sequence.IsReadOnly = true;

                Assert.Throws<DataException>(() => sequence.Description = "changed");
                sequence.IsReadOnly = false;
                sequence.Description = "changed";

                Assert.False(sequence.IsReadOnly);
                Assert.Equal("changed", sequence.Description);
            }
        }

        // Locking a folder asks for the privilege to lock it, and unlocking it for the privilege to unlock it.
        [Fact]
        public void LockingAFolderAsksForTheLockPrivilegeAndUnlockingItForTheUnlockPrivilege()
        {
            using (var sdk = new SdkSession())
            {
                var vault = (CmData.IItemContainer)((Brimerel.Torrerix.Sdk.Data.IDataItemAdapter)sdk.Vault).Adaptee;
                var folder = new PrivilegeRecordingFolder((CmData.IFolder)vault.CreateItem(CmData.ItemTypeId.Folder, "Assay"));

                folder.IsReadOnly = true;
                folder.IsReadOnly = false;

                Assert.Equal(new[] { "LockFolder", "UnlockFolder" }, folder.AskedPrivileges);
                Assert.False(folder.IsReadOnly);
            }
        }

        private sealed class PrivilegeRecordingFolder : Brimerel.Torrerix.Sdk.Data.Folder
        {
            public readonly List<string> AskedPrivileges = new List<string>();

            public PrivilegeRecordingFolder(CmData.IFolder adaptee) : base(adaptee)
            {
            }

            protected override IEnumerable<string> OnGetPrivilegeIds(Brimerel.Torrerix.Sdk.Data.PrivilegedOperation operation)
            {
                List<string> privilegeIds = base.OnGetPrivilegeIds(operation).ToList();
                AskedPrivileges.AddRange(privilegeIds);
                return privilegeIds;
            }
        }

        // A single injection is locked once, with the comment of its lock, and unlocked once; one without a sequence
        // can't be locked.
        [Fact]
        public void AnInjectionIsLockedOnceWithTheLocksCommentAndAnInjectionWithoutSequenceCannotBeLocked()
        {
            using (var sdk = new SdkSession())
            {
                ISequence sequence = sdk.Factory.CreateSequence("Run_1", sdk.Factory.CreateFolder("Assay", sdk.Vault));
                IInjection injection = sdk.Factory.CreateInjection("Tablet 1", sequence);
                IInjectionLockContext context = sdk.Factory.CreateInjectionLockContext("results reviewed");

                Assert.True(injection.Lock(context));
                Assert.False(injection.Lock(context));
                Assert.True(injection.IsLocked);
                Assert.Equal("results reviewed", injection.LockLogEntry.Comment);
                Assert.True(injection.Unlock(context));
                Assert.Null(injection.LockLogEntry);
                Assert.ThrowsAny<InvalidOperationException>(() => sdk.Factory.CreateInjection("Loose").Lock(context));
            }
        }

        // An eWorkflow's preview gives each layout injection as often as it stands for, on the free rack positions
        // from the start position on.
        [Fact]
        public void AWorkflowPreviewRepeatsLayoutInjectionsOnRackPositionsFromTheStartPosition()
        {
            using (var sdk = new SdkSession())
            {
                IWorkflow workflow = Workflow(sdk, 2);
                ISequenceCreationContext context = sdk.Factory.CreateWorkflowRunContext();
                context.RackPositions = new[] { "A1", "A2", "A3", "A4" }
                    .Select(tube => (IRackPosition)new Brimerel.Torrerix.Sdk.Instruments.RackPosition(new TrayPosition("Red", tube, "R")))
                    .ToList();

                IList<IInjection> preview = workflow.GetInjectionListPreview(2, context, "R:A2", false);

                Assert.Equal(new[] { "Sample 1.1", "Sample 1.2", "Sample 2.1", "Sample 2.2" }, preview.Select(injection => injection.Name));
                Assert.Equal(new[] { "R:A2", "R:A2", "R:A3", "R:A3" }, preview.Select(injection => injection.Position.Value));
            }
        }

        // A preview without an instrument passes over the eWorkflow's default values of its instruments.
        [Fact]
        public void AWorkflowPreviewWithoutInstrumentPassesOverTheInstrumentsDefaultValues()
        {
            using (var sdk = new SdkSession())
            {
                IWorkflow workflow = Workflow(sdk, 1);
                var procedure = (CmData.Procedure)((Brimerel.Torrerix.Sdk.Data.IDataItemAdapter)workflow).Adaptee;
                procedure.AssignDefaultValues = new List<CmData.IProcedureSample> { new CmData.ProcedureSample("Defaults") { InstrumentUri = new Uri("instrument://Lab/HPLC_1") } };
                ISequenceCreationContext context = sdk.Factory.CreateWorkflowRunContext();
                context.RackPositions = new[] { "A1", "A2" }
                    .Select(tube => (IRackPosition)new Brimerel.Torrerix.Sdk.Instruments.RackPosition(new TrayPosition("Red", tube, "R")))
                    .ToList();

                IList<IInjection> preview = workflow.GetInjectionListPreview(1, context, "R:A1", false);

                Assert.Equal(new[] { "Sample 1" }, preview.Select(injection => injection.Name));
            }
        }

        // An eWorkflow run without an instrument creates no sequence and says why.
        [Fact]
        public void AWorkflowRunWithoutInstrumentCreatesNoSequence()
        {
            using (var sdk = new SdkSession())
            {
                IWorkflow workflow = Workflow(sdk);
                ISequenceCreationContext context = sdk.Factory.CreateWorkflowRunContext();
                context.NumberOfSamples = 3;
                context.RackPositions = new List<IRackPosition>();

                ISequence sequence;
                ISequenceCreationResult result = workflow.TryCreateSequence(context, out sequence);

                Assert.False(result.Successful);
                Assert.Null(sequence);
                Assert.Contains(result.CreationInfo, info => info.Level == LogLevel.Error);
            }
        }

        // What the SDK sets on a sequence and its injection stays in the vault: a new session (a new item cache)
        // reads the description and the injection's values back.
        [Fact]
        public void ASequencesDescriptionAndItsInjectionsValuesComeBackInANewSession()
        {
            using (var sdk = new SdkSession())
            {
                ISequence sequence = sdk.Factory.CreateSequence("Run_1201", sdk.Factory.CreateFolder("Caffeine Assay", sdk.Vault));
                IInjection injection = sdk.Factory.CreateInjection("Std 1", sequence);
                sequence.Description = "Tablets, lot 7";
                injection.InjectionType = InjectionType.Standard;
                injection.Position.Value = "RA2";
                injection.InjectionVolume.Value = 2.5;
                injection.Comment.Value = "fresh standard";
                sequence.Injections.CustomFieldDefinitions.Add("Lot", "Lot number", Brimerel.Torrerix.Sdk.CmSdk.GetTypeFactory().CreateStringType(20, null));
                ((Brimerel.Torrerix.Sdk.Interfaces.Types.IStringCustomField)injection.CustomFields["Lot"]).Value = "L-7";
                CmItemCache.Current.Dispose();
                CmItemCache.Current = new CmItemCache();

                var stored = CmItemCache.GetItem<CmData.Sequence>(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201"));
                CmData.IInjection standard = stored.Injections.Single();
                Assert.Equal("Tablets, lot 7", stored.Title);
                Assert.Equal((double)CmData.SampleType.Standard, standard.Type.Value);
                Assert.Equal("RA2", standard.Position.Value);
                Assert.Equal(2.5, standard.InjectVolume.Value);
                Assert.Equal("fresh standard", standard.Comment.Value);
                Assert.Equal("L-7", standard.CustomFieldValues.Single(value => value.CustomField.ShortName == "Lot").Value.BindingValue);
            }
        }
    }
}
