using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Common.Controls;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.DataViews;

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    /// <summary>
    /// The edits of the data tree: a new folder below the selection (named in place), rename in place, delete (into
    /// the vault's recycle bin; from there for good), and undo and redo of these edits.
    /// </summary>
    public partial class DataNavigatorConsoleObject
    {
        private const string NewFolderName = "New Folder";
        private readonly Stack<Edit> m_Undo = new Stack<Edit>();
        private readonly Stack<Edit> m_Redo = new Stack<Edit>();

        public override bool IsFeatureSupported(ConsoleFeatures feature)
        {
            IDataItem item = Environment.SelectedDataItem;
            switch (feature)
            {
                case ConsoleFeatures.NewFolder:
                    return ConsoleHelper.GetSelectedParentItem(Environment, typeof(IFolder)) is IItemContainer;
                case ConsoleFeatures.Rename:
                case ConsoleFeatures.Delete:
                    return item is IEditableDataItem && ConsoleHelper.IsDataEditable(item);
                case ConsoleFeatures.Export:
                    return CanBackUp(item);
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

        private void InvokeEdit(ConsoleFeatures feature)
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
                case ConsoleFeatures.Delete:
                    IParentItem from = item.Parent;
                    if (RecycleBin.IsRecycleBin(item) || IsInRecycleBin(item))
                    {
                        Run(() => Delete(item, from));
                        break;
                    }
                    Do(new Edit(() => Move(item, RecycleBinOf(item.DataSource)), () => Move(item, (IItemContainer)from)));
                    break;
                case ConsoleFeatures.Undo:
                    Step(m_Undo, m_Redo, edit => edit.Undo);
                    break;
                case ConsoleFeatures.Redo:
                    Step(m_Redo, m_Undo, edit => edit.Redo);
                    break;
            }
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
