/*
 * Checks what an item cache reads from a vault stored on disk, by URI, after items are created,
 * renamed, moved into a recycle bin and back, or deleted. Each test first gets a folder from
 * DataVaultManager and builds the vault Lab in it through CreateVault. It then works through the
 * static ItemCache. NewCache puts a fresh cache in ItemCache.Current, and several tests open a
 * second one in a nested block. That second cache checks what was stored, not what the first cache
 * still holds in memory. xUnit runs tests of the same collection one after another, so these tests
 * never share the static cache at the same time.
 */
using System;
using System.IO;
using System.Linq;
using System.Transactions;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Configuration;
using Mivotor.Torrerix.Data.DataVaultManagementClient;
using Xunit;

namespace DataVault.Tests
{
    // The content of a data vault as the main client reaches it through its item cache: items named by their URIs,
    // created, renamed, moved and deleted, stored by the data-vault service (the stand-in in a folder of the test).
    [Collection("WinForms")]
    public class VaultContentTests
    {
        /// <summary>
        /// Creates a vault with standard settings at folder.Folder/Lab, then fetches it from the
        /// cache by its URI. The host and the "Lab" segment of that URI must match
        /// DataVaultFolderPath and DataVaultName, or the lookup will not find the new vault.
        /// </summary>
        private static IItemContainer CreateVault(DataVaultManager folder)
        {
            new DataVaultManagementClient().CreateStandardDataVault(null, new CreateTorrerix7StandardDataVaultParameters
            {
                DataVaultName = "Lab",
                Settings = new Torrerix7DataVaultSettings(),
                DataVaultFolderPath = Path.Combine(folder.Folder, "Lab")
            });
            return ItemCache.GetItem<IItemContainer>(new Uri("chrom://localhost/Lab"));
        }

        /// <summary>
        /// Assigns and returns the same new instance, so a caller's using block disposes the cache
        /// that it made current.
        /// </summary>
        private static ItemCache NewCache()
        {
            return ItemCache.Current = new ItemCache();
        }

        [Fact]
        public void AnItemUriNamesTheSequenceStoredInAFolderOfTheVault()
        {
            using (var folder = new DataVaultManager())
            {
                // Items are created in this first cache only; the next block checks them through a
                // cache that never saw them.
                using (NewCache())
                {
                    var assays = (IItemContainer)CreateVault(folder).CreateItem(ItemTypeId.Folder, "Caffeine Assay");
                    assays.CreateItem(ItemTypeId.Sequence, "Run_1201");
                }
                using (NewCache())
                {
                    // The space in the folder name is percent-encoded in the URI: "Caffeine Assay"
                    // becomes Caffeine%20Assay.
                    var uri = new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201");
                    Assert.True(ItemCache.TryExists(uri));
                    Assert.Equal(ItemTypeId.Sequence, ItemCache.GetItemTypeFromUri(uri).ItemTypeId);
                    Assert.Equal("Caffeine Assay", ItemCache.GetItem(uri).Parent.Name);
                    // A sibling name that was never created is reported as absent and does not
                    // throw.
                    Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1202")));
                }
            }
        }

        [Fact]
        public void ARenamedFolderIsFoundUnderItsNewNameOnlyAndANameInUseIsRefused()
        {
            using (var folder = new DataVaultManager())
            using (NewCache())
            {
                IItemContainer vault = CreateVault(folder);
                var newFolder = (IEditableDataItem)vault.CreateItem(ItemTypeId.Folder, "New Folder");
                ((IItemContainer)newFolder).CreateItem(ItemTypeId.Sequence, "Sequence");
                vault.CreateItem(ItemTypeId.Folder, "Anions");

                newFolder.Rename("Solvents");

                // "anions" differs from the existing "Anions" only in case, yet it is refused, so
                // the name check ignores case; the failed rename leaves the earlier name in place.
                Assert.Throws<InvalidOperationException>(() => newFolder.Rename("anions"));
                Assert.Equal("Solvents", newFolder.Name);
                // The same cache no longer resolves the old path, and the fresh cache below finds
                // the sequence under the new folder name, so the rename reached storage.
                Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/New%20Folder/Sequence")));
                using (NewCache())
                {
                    Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Solvents/Sequence")));
                }
            }
        }

        [Fact]
        public void ARenameInATransactionIsStoredOnlyWhenTheTransactionCompletes()
        {
            using (var folder = new DataVaultManager())
            using (NewCache())
            {
                var sequence = (IEditableDataItem)((IItemContainer)CreateVault(folder).CreateItem(ItemTypeId.Folder, "Assays")).CreateItem(ItemTypeId.Sequence, "Run_1");
                int committed = 0;
                // Counts Committed events, so the test can tell that the rolled-back rename stored
                // nothing.
                sequence.Committed += (sender, e) => committed++;

                // The scope is disposed without Complete, so the rename inside it is rolled back
                // and the name stays Run_1.
                using (new TransactionScope())
                {
                    sequence.Rename("Run_2");
                }
                Assert.Equal("Run_1", sequence.Name);
                using (var scope = new TransactionScope())
                {
                    sequence.Rename("Run_3");
                    scope.Complete();
                }

                // Only the completed scope raised Committed, so the count is 1 and not 2.
                Assert.Equal(1, committed);
                Assert.Equal("chrom://localhost/Lab/Assays/Run_3", sequence.Url.AbsoluteUri);
            }
        }

        [Fact]
        public void AFolderMovedIntoTheRecycleBinAndBackKeepsItsItemsAndADeletedOneIsGone()
        {
            using (var folder = new DataVaultManager())
            using (NewCache())
            {
                IItemContainer vault = CreateVault(folder);
                // The recycle bin is an ordinary folder created under RecycleBin.FolderName;
                // IsRecycleBin recognises it once it is a parent.
                var bin = (IItemContainer)vault.CreateItem(ItemTypeId.Folder, RecycleBin.FolderName);
                var assays = (IEditableDataItem)vault.CreateItem(ItemTypeId.Folder, "Assays");
                ((IItemContainer)assays).CreateItem(ItemTypeId.Sequence, "Run_1");

                assays.Move(bin);
                Assert.True(RecycleBin.IsRecycleBin(assays.Parent));
                // The URI spells the bin as Recycle%20Bin, so this check depends on the value of
                // RecycleBin.FolderName.
                Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Recycle%20Bin/Assays/Run_1")));
                // Moving the folder back to the vault leaves nothing under the bin's path.
                assays.Move(vault);
                Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Recycle%20Bin/Assays")));
                // Delete removes the folder and its sequence outright: the fresh cache below finds
                // neither, and the bin stays the vault's only child.
                assays.Delete();

                using (NewCache())
                {
                    Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Assays/Run_1")));
                    Assert.Equal(new[] { RecycleBin.FolderName }, ItemCache.GetItem<IParentItem>(new Uri("chrom://localhost/Lab")).Children.Select(child => child.Name));
                }
            }
        }
    }
}
