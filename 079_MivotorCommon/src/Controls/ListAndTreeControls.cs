using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// An item of a <see cref="CheckedListBox"/>: its text, and whether it is checked.
    /// </summary>
    public interface ICheckedListBoxItem
    {
        bool IsChecked { get; set; }

        int ImageIndex { get; set; }

        string Text { get; }

        string ToolTipText { get; }
    }

    /// <summary>
    /// A list of check boxes over <see cref="ICheckedListBoxItem"/>s: each item shows its text, checked as its
    /// IsChecked (read when the list is shown), and a click sets IsChecked.
    /// </summary>
    public class CheckedListBox : UserControl
    {
        private readonly System.Windows.Forms.CheckedListBox m_List = new System.Windows.Forms.CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };

        public CheckedListBox()
        {
            Items = new ItemCollection(this);
            Controls.Add(m_List);
            m_List.ItemCheck += (sender, e) => Items[e.Index].IsChecked = e.NewValue == CheckState.Checked;
        }

        public ItemCollection Items { get; private set; }

        public int ItemHeight
        {
            get { return m_List.ItemHeight; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            for (int i = 0; i < Items.Count; i++)
            {
                m_List.SetItemChecked(i, Items[i].IsChecked);
            }
        }

        public class ItemCollection : Collection<ICheckedListBoxItem>
        {
            private readonly CheckedListBox m_Owner;

            internal ItemCollection(CheckedListBox owner)
            {
                m_Owner = owner;
            }

            protected override void InsertItem(int index, ICheckedListBoxItem item)
            {
                base.InsertItem(index, item);
                m_Owner.m_List.Items.Insert(index, item.Text);
                m_Owner.m_List.SetItemChecked(index, item.IsChecked);
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                m_Owner.m_List.Items.RemoveAt(index);
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                m_Owner.m_List.Items.Clear();
            }
        }
    }

    /// <summary>
    /// The services of a property grid's editors: the grid's own (its site's), and the grid itself.
    /// </summary>
    public class PropertyGridServiceProvider : IServiceProvider
    {
        private readonly PropertyGrid m_PropertyGrid;

        public PropertyGridServiceProvider(PropertyGrid propertyGrid)
        {
            m_PropertyGrid = propertyGrid;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(m_PropertyGrid))
            {
                return m_PropertyGrid;
            }
            return m_PropertyGrid.Site != null ? m_PropertyGrid.Site.GetService(serviceType) : null;
        }
    }

    /// <summary>
    /// The tree view of the product's dialogs (a TreeViewAdv that UI automation can read: its nodes are plain
    /// tree nodes here).
    /// </summary>
    public class TreeViewAdvUIAutomation : TreeViewAdv
    {
    }

    /// <summary>
    /// Moving the selected sibling nodes of a tree up or down among their siblings.
    /// </summary>
    public static class TreeViewAdvExtensions
    {
        /// <summary>The selected nodes, in tree order.</summary>
        public static IEnumerable<TreeNodeAdv> GetSelectedNodes(this TreeViewAdv treeView)
        {
            return treeView.SelectedNodes.OrderBy(node => node.Level).ThenBy(node => node.Index).ToArray();
        }

        /// <summary>Moves each node <paramref name="steps"/> places up, not past the first place or a node moved before it.</summary>
        public static void MoveUp(this IEnumerable<TreeNodeAdv> nodes, int steps)
        {
            Move(nodes.OrderBy(node => node.Index).ToArray(), -steps);
        }

        /// <summary>Moves each node <paramref name="steps"/> places down, not past the last place or a node moved before it.</summary>
        public static void MoveDown(this IEnumerable<TreeNodeAdv> nodes, int steps)
        {
            Move(nodes.OrderByDescending(node => node.Index).ToArray(), steps);
        }

        /// <summary>Enables up while the first of the nodes can go up, and down while the last can go down.</summary>
        public static void SetUpDownControlsEnabled(this IEnumerable<TreeNodeAdv> nodes, ToolStripItem up, ToolStripItem down)
        {
            TreeNodeAdv[] selected = nodes.ToArray();
            up.Enabled = selected.Length > 0 && selected.Min(node => node.Index) > 0;
            down.Enabled = selected.Length > 0 && selected.Max(node => node.Index) < Siblings(selected[0]).Count - 1;
        }

        private static TreeNodeAdvCollection Siblings(TreeNodeAdv node)
        {
            return node.Parent is TreeNodeAdv ? ((TreeNodeAdv)node.Parent).Nodes : ((TreeViewAdv)node.TreeView).Nodes;
        }

        private static void Move(TreeNodeAdv[] nodes, int offset)
        {
            if (nodes.Length == 0 || nodes[0].TreeView == null)
            {
                return;
            }
            var treeView = (TreeViewAdv)nodes[0].TreeView;
            TreeNodeAdvCollection siblings = Siblings(nodes[0]);
            int limit = offset < 0 ? 0 : siblings.Count - 1;
            foreach (TreeNodeAdv node in nodes)
            {
                int index = offset < 0 ? Math.Max(node.Index + offset, limit) : Math.Min(node.Index + offset, limit);
                if (index != node.Index)
                {
                    node.Remove();
                    siblings.Insert(index, node);
                }
                limit = offset < 0 ? index + 1 : index - 1;
            }
            treeView.SelectedNodes.Clear();
            treeView.SelectedNodes.AddRange(nodes);
        }
    }
}

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Asks the user for one line of text.
    /// </summary>
    public static class BasicInputDialog
    {
        /// <summary>Shows <paramref name="text"/> above a text box holding <paramref name="value"/>; OK gives the typed text.</summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, string value, out string result)
        {
            using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(360, 110) })
            {
                var label = new Label { Name = "labelText", Text = text, Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(340, 20) };
                var textBox = new TextBox { Name = "textBox", Text = value, Location = new System.Drawing.Point(10, 35), Size = new System.Drawing.Size(340, 20) };
                var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(190, 72) };
                var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(275, 72) };
                form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                DialogResult dialogResult = form.ShowDialog(owner);
                result = textBox.Text;
                return dialogResult;
            }
        }
    }

    /// <summary>
    /// The progress shown on a window's taskbar button. That is the Windows shell's (ITaskbarList3); where there is
    /// no such shell (Mono's X11 WinForms) nothing is shown.
    /// </summary>
    public static class TaskbarProgress
    {
        public static void SetValue(IntPtr windowHandle, int value, int maximum)
        {
        }
    }

    /// <summary>
    /// Colours of the product's menus and lists.
    /// </summary>
    public static class ColorTable
    {
        /// <summary>The darker shade of menu items, used to shade alternate groups of list rows.</summary>
        public static System.Drawing.Color MenuItemDarkColor
        {
            get { return System.Drawing.SystemColors.ControlLight; }
        }
    }
}
