using System;
using System.Collections.Generic;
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
    /// The edits of the data tree: a new folder below the selection (named in place), rename in place, delete (into
    /// the vault's recycle bin; from there for good), cut, copy (with all the item holds and its values) and paste
    /// into a folder or vault (a name in use there gets "_1", ...), save as (a copy under a name the user gives), and undo and redo of these edits.
    /// </summary>
    public partial class DataNavigatorConsoleObject
    {
        private const string NewFolderName = "New Folder";
        private readonly Stack<Edit> m_Undo = new Stack<Edit>();
        private readonly Stack<Edit> m_Redo = new Stack<Edit>();
        private IDataItem m_Clipboard;
        private bool m_ClipboardCut;

        public override bool IsFeatureSupported(ConsoleFeatures feature)
        {
            IDataItem item = Environment.SelectedDataItem;
            switch (feature)
            {
                case ConsoleFeatures.NewFolder:
                case ConsoleFeatures.SpectralLibraryNew:
                case ConsoleFeatures.ViewSettingControlNew:
                case ConsoleFeatures.NewQueryDefinition:
                    return ConsoleHelper.GetSelectedParentItem(Environment, typeof(IFolder)) is IItemContainer;
                case ConsoleFeatures.Rename:
                case ConsoleFeatures.Delete:
                    return item is IEditableDataItem && ConsoleHelper.IsDataEditable(item);
                case ConsoleFeatures.Export:
                case ConsoleFeatures.Copy:
                case ConsoleFeatures.SaveAs:
                    return CanBackUp(item);
                case ConsoleFeatures.Cut:
                    return CanBackUp(item) && item is IEditableDataItem && ConsoleHelper.IsDataEditable(item);
                case ConsoleFeatures.Paste:
                    return m_Clipboard != null && FolderOf(item) != null;
                case ConsoleFeatures.ImportExternalData:
                    return FolderOf(item) != null;
                case ConsoleFeatures.Undo:
                    return m_Undo.Count > 0;
                case ConsoleFeatures.Redo:
                    return m_Redo.Count > 0;
                default:
                    return base.IsFeatureSupported(feature);
            }
        }

        private void InvokeEdit(ConsoleFeatures feature, params object[] arguments)
        {
            if (!IsFeatureSupported(feature))
            {
                return;
            }
            var item = Environment.SelectedDataItem as IEditableDataItem;
            switch (feature)
            {
                case ConsoleFeatures.NewFolder:
                    var parent = (IItemContainer)ConsoleHelper.GetSelectedParentItem(Environment, typeof(IFolder));
                    string name = NewFolderName;
                    for (int number = 2; parent.Children.Any(child => string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase)); number++)
                    {
                        name = NewFolderName + " (" + number + ")";
                    }
                    IDataItem folder = null;
                    if (Do(new Edit(() => folder = parent.CreateItem(ItemTypeId.Folder, name), () => Delete((IEditableDataItem)folder, parent))))
                    {
                        BeginRename();
                    }
                    break;
                case ConsoleFeatures.Rename:
                    BeginRename();
                    break;
                case ConsoleFeatures.SpectralLibraryNew:
                    New("New Spectral Library", ItemTypeId.SpectraLibrary, "Spectral Library");
                    break;
                case ConsoleFeatures.ViewSettingControlNew:
                    New("New View Settings", ItemTypeId.DataPresentationLayout, "View Settings");
                    break;
                case ConsoleFeatures.NewQueryDefinition:
                    // the query editor of the console, with the kind of query
                    Environment.InvokeFeature(ConsoleFeatures.QueryEditor2007, arguments);
                    break;
                case ConsoleFeatures.Delete:
                    IParentItem from = item.Parent;
                    if (RecycleBin.IsRecycleBin(item) || IsInRecycleBin(item))
                    {
                        Run(() => Delete(item, from));
                        break;
                    }
                    Do(new Edit(() => Move(item, RecycleBinOf(item.DataSource)), () => Move(item, (IItemContainer)from)));
                    break;
                case ConsoleFeatures.Cut:
                case ConsoleFeatures.Copy:
                    m_Clipboard = Environment.SelectedDataItem;
                    m_ClipboardCut = feature == ConsoleFeatures.Cut;
                    break;
                case ConsoleFeatures.Paste:
                    Paste(m_Clipboard, FolderOf(Environment.SelectedDataItem));
                    break;
                case ConsoleFeatures.SaveAs:
                    SaveAs(Environment.SelectedDataItem);
                    break;
                case ConsoleFeatures.Undo:
                    Step(m_Undo, m_Redo, edit => edit.Undo);
                    break;
                case ConsoleFeatures.Redo:
                    Step(m_Redo, m_Undo, edit => edit.Redo);
                    break;
            }
        }

        /// <summary>
        /// Creates an item in the selected folder or vault under the name the user gives (the dialog of the other
        /// New commands) and shows it.
        /// </summary>
        private void New(string title, ItemTypeId type, string defaultName)
        {
            using (var dialog = new CreateItemWizardForm(title, type, ConsoleHelper.GetSelectedParentItem(Environment, typeof(IFolder)), defaultName))
            {
                if (dialog.ShowDialog(TreeView.FindForm()) == DialogResult.OK)
                {
                    Run(() => dialog.CreatedItem);
                }
            }
        }

        /// <summary>
        /// A cut item moves (within its vault; into another vault a copy is made and the item goes into its recycle
        /// bin); a copied one is copied with all it holds. A name in use in the target gets "_1", ...
        /// </summary>
        private void Paste(IDataItem source, IItemContainer target)
        {
            var item = source as IEditableDataItem;
            IItemContainer from = source.Parent as IItemContainer;
            if (!m_ClipboardCut || item == null || from == null)
            {
                IDataItem copy = null;
                Do(new Edit(() => copy = CopyAs(source, target, null), () => Delete((IEditableDataItem)copy, target)));
                return;
            }
            m_Clipboard = null;
            if (source.DataSource == target.DataSource)
            {
                string name = item.Name;
                string newName = target.Children.Any(child => child != source && string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase))
                    ? RestoreEngine.NewName(target, name) : name;
                Do(new Edit(() => MoveAs(item, target, newName), () => MoveAs(item, from, name)));
                return;
            }
            IDataItem moved = null;
            Do(new Edit(() =>
            {
                moved = CopyAs(source, target, null);
                Move(item, RecycleBinOf(item.DataSource));
                return moved;
            }, () =>
            {
                Move(item, from);
                return Delete((IEditableDataItem)moved, from);
            }));
        }

        /// <summary>
        /// Asks for the name (the dialog of the New commands) and stores a copy of <paramref name="original"/> under it.
        /// </summary>
        private void SaveAs(IDataItem original)
        {
            IDataItem copy;
            using (var dialog = new CreateItemWizardForm("Save As", ItemTypeId.Unknown, FolderOf(original), original.Name)
                   { Creator = (container, name) => CopyAs(original, container, name) })
            {
                if (dialog.ShowDialog(TreeView.FindForm()) != DialogResult.OK)
                {
                    return;
                }
                copy = dialog.CreatedItem;
            }
            var target = (IItemContainer)copy.Parent;
            string copyName = copy.Name;
            m_Undo.Push(new Edit(() => copy = CopyAs(original, target, copyName), () => Delete((IEditableDataItem)copy, target)));
            m_Redo.Clear();
            Run(() => copy);
        }

        /// <summary>
        /// Stores a copy of <paramref name="item"/> with all it holds in <paramref name="target"/>, named
        /// <paramref name="name"/>, else by the item's name (where that is in use, as a restore names it).
        /// </summary>
        private static IDataItem CopyAs(IDataItem item, IItemContainer target, string name)
        {
            name = name ?? (target.Children.Any(child => string.Equals(child.Name, item.Name, StringComparison.OrdinalIgnoreCase))
                ? RestoreEngine.NewName(target, item.Name) : item.Name);
            item.CopyTo(target, name, CopyOptions.PreseveFileIds);
            return target.Children.First(child => child.Name == name);
        }

        private static IDataItem MoveAs(IEditableDataItem item, IItemContainer target, string name)
        {
            // renamed where the name is free: before the move, or after it when the item goes back beside its namesake
            bool renameFirst = !item.Parent.Children.Any(child => child != item && string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase));
            if (renameFirst && item.Name != name)
            {
                item.Rename(name);
            }
            item.Move(target);
            if (item.Name != name)
            {
                item.Rename(name);
            }
            return item;
        }

        private void BeginRename()
        {
            TreeView.LabelEdit = true;
            if (TreeView.SelectedNode != null)
            {
                TreeView.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// The name typed in place: the item is renamed (and can be renamed back by undo); a refused name keeps the old one.
        /// </summary>
        private void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            var item = e.Node.Tag as IEditableDataItem;
            TreeView.LabelEdit = false;
            if (item == null || e.Label == null || e.Label == item.Name)
            {
                return;
            }
            string oldName = item.Name;
            string newName = e.Label;
            e.CancelEdit = true;
            TreeView.BeginInvoke(new Action(() => Do(new Edit(() => Rename(item, newName), () => Rename(item, oldName)))));
        }

        private static IDataItem Rename(IEditableDataItem item, string name)
        {
            item.Rename(name);
            return item;
        }

        private static IDataItem Move(IEditableDataItem item, IItemContainer target)
        {
            item.Move(target);
            return item;
        }

        private static IDataItem Delete(IEditableDataItem item, IParentItem parent)
        {
            item.Delete();
            return parent;
        }

        private static bool IsInRecycleBin(IDataItem item)
        {
            for (IParentItem parent = item.Parent; parent != null; parent = parent.Parent)
            {
                if (RecycleBin.IsRecycleBin(parent))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The folder "Recycle Bin" right below the vault; made when first needed.
        /// </summary>
        private static IItemContainer RecycleBinOf(IDataSource dataSource)
        {
            return dataSource.Children.FirstOrDefault(RecycleBin.IsRecycleBin) as IItemContainer
                ?? (IItemContainer)((IItemContainer)dataSource).CreateItem(ItemTypeId.Folder, RecycleBin.FolderName);
        }

        private bool Do(Edit edit)
        {
            if (!Run(edit.Redo))
            {
                return false;
            }
            m_Undo.Push(edit);
            m_Redo.Clear();
            return true;
        }

        private void Step(Stack<Edit> from, Stack<Edit> to, Func<Edit, Func<IDataItem>> part)
        {
            Edit edit = from.Pop();
            (Run(part(edit)) ? to : from).Push(edit);
        }

        /// <summary>
        /// Makes the change and shows the item it gives in the tree; a change refused is told in the message bar.
        /// </summary>
        private bool Run(Func<IDataItem> change)
        {
            IDataItem shown;
            try
            {
                shown = change();
            }
            catch (Exception e)
            {
                Environment.MessageBarController.AddMessage(e.Message, MessageImportance.Urgent);
                return false;
            }
            DataTreeView.SetLastSelectedItemUri(shown.Url);
            TreeView.Reload();
            Environment.SelectedDataItem = shown;
            return true;
        }

        /// <summary>
        /// An edit of the data tree: what makes it (again) and what undoes it, each giving the item to show.
        /// </summary>
        private sealed class Edit
        {
            public Edit(Func<IDataItem> redo, Func<IDataItem> undo)
            {
                Redo = redo;
                Undo = undo;
            }

            public Func<IDataItem> Redo { get; private set; }

            public Func<IDataItem> Undo { get; private set; }
        }
    }
}
