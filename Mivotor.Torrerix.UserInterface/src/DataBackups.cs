using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Mivotor.BackupRestore.Engine;
using Mivotor.Common.Controls;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.DataViews;

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    /// <summary>
    /// Backup of the selected item with all it holds into a .cmbx archive, restore of archives into the folder or
    /// data vault of an item, and the import of external data into the selected folder by the data importer.
    /// Backup and restore run in the background and tell their end in the message bar.
    /// </summary>
    public partial class DataNavigatorConsoleObject
    {
        private const string BackupFileExtension = ".cmbx";
        private const string DataImporterExecutable = "DataImporter.exe";

        /// <summary>
        /// The items of a data vault can be backed up, not the vault itself.
        /// </summary>
        private static bool CanBackUp(IDataItem item)
        {
            return item != null && !(item is IDataSource) && item.DataSource != null;
        }

        /// <summary>
        /// The folder or data vault that is <paramref name="item"/> or holds it.
        /// </summary>
        private static IItemContainer FolderOf(IDataItem item)
        {
            while (item != null && !(item is IFolder || item is IDataSource))
            {
                item = item.Parent;
            }
            return item as IItemContainer;
        }

        private void BackUp()
        {
            IDataItem item = Environment.SelectedDataItem;
            if (!CanBackUp(item))
            {
                return;
            }
            string file;
            using (var dialog = new SaveFileDialog { Filter = "Data backups (*.cmbx)|*.cmbx", DefaultExt = BackupFileExtension, FileName = item.Name + BackupFileExtension })
            {
                if (dialog.ShowDialog(TreeView.FindForm()) != DialogResult.OK)
                {
                    return;
                }
                file = dialog.FileName;
            }
            BackupEngine engine = Backup.GetBackupEngine(true, new Version(2, 0), true);
            engine.ErrorOccurred += (sender, e) => Tell(e.Exception.Message, MessageImportance.Error);
            engine.BackupFinished += (sender, e) => Tell(item.Name + " was backed up to " + file + ".", MessageImportance.Information);
            engine.Start(new[] { item.Url }, file, null, item.Name, new BackupOptions(false), true);
        }

        /// <summary>
        /// Restores the archives into the folder or data vault of <paramref name="target"/> (else of the selected
        /// item); an item whose name is taken there gets a new name. An eWorkflow restored while the eWorkflows are
        /// shown is shown there.
        /// </summary>
        private void RestoreBackups(string[] files, IDataItem target)
        {
            IItemContainer destination = FolderOf(target ?? Environment.SelectedDataItem);
            if (destination == null)
            {
                Tell("Select the data vault or folder to restore into.", MessageImportance.Warning);
                return;
            }
            foreach (string file in files)
            {
                var before = destination.Children.Select(child => child.Url).ToList();
                RestoreEngine engine = Restore.GetRestoreEngine(file, true, null, true, false);
                engine.ErrorOccurred += (sender, e) => Tell(e.Exception.Message, MessageImportance.Error);
                engine.MissingPrivilege += (sender, e) => Tell(e.MissingPrivilegeException.Message, MessageImportance.Error);
                engine.RestoreFinished += (sender, e) => TreeView.BeginInvoke(new Action(() =>
                {
                    DataTreeView.SetLastSelectedItemUri(destination.Url);
                    TreeView.Reload();
                    Environment.MessageBarController.AddMessage(file + " was restored into " + destination.Name + ".", MessageImportance.Information);
                    IProcedure eworkflow = destination.Children.OfType<IProcedure>().FirstOrDefault(child => !before.Contains(child.Url));
                    if (eworkflow != null && Environment.SelectedCategory == ConsoleCategory.EworkflowsConsole)
                    {
                        Environment.NavigateToItem(eworkflow.Url);
                    }
                }));
                engine.Start(destination.Url, new OverwriteOptions(OverwriteActions.GenerateNewName, true), true, null);
            }
        }

        /// <summary>
        /// Hands the import to the data importer, with the selected folder as its destination and this console to
        /// open the imported data in.
        /// </summary>
        private void ImportExternalData()
        {
            IItemContainer destination = FolderOf(Environment.SelectedDataItem);
            if (destination != null)
            {
                ApplicationLaunchHelper.TryLaunchApplication(DataImporterExecutable,
                    string.Format("-destination \"{0}\" -processid {1}", destination.Url.AbsoluteUri, Process.GetCurrentProcess().Id), false, true);
            }
        }

        private void Tell(string message, MessageImportance importance)
        {
            TreeView.BeginInvoke(new Action(() => Environment.MessageBarController.AddMessage(message, importance)));
        }
    }
}
