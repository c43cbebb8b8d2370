// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// TreeViewAdv is a TreeView of TreeNodeAdv nodes. Its node collections report changes through
// CollectionChanged; with SelectionMode MultiSelectSameLevel, Ctrl+click adds a node of the same
// level to SelectedNodes and Shift+click the sibling range from the last clicked node; the
// selected nodes are highlighted. OwnerDrawNodes lets BeforeNodePaint paint under each node's
// text. A node's HelpText is its tooltip. Scroll bar and Office looks are only kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum TreeSelectionMode
    {
        Single,
        MultiSelectSameLevel
    }

    public enum TreeStyle
    {
        Default
    }

    public class TreeNodeAdvPaintEventArgs : EventArgs
    {
        public TreeNodeAdvPaintEventArgs(TreeNodeAdv node, Graphics graphics)
        {
            Node = node;
            Graphics = graphics;
        }

        public TreeNodeAdv Node { get; }

        public Graphics Graphics { get; }
    }

    public delegate void TreeNodeAdvPaintEventHandler(object sender, TreeNodeAdvPaintEventArgs e);

    public class TreeNodeAdv : TreeNode
    {
        private TreeNodeAdvCollection m_Nodes;

        public TreeNodeAdv()
        {
        }

        public TreeNodeAdv(string text)
            : base(text)
        {
        }

        public new TreeNodeAdvCollection Nodes => m_Nodes ?? (m_Nodes = new TreeNodeAdvCollection(base.Nodes));

        /// <summary>Shown as the node's tooltip.</summary>
        public string HelpText
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }

        /// <summary>The area of the node's text.</summary>
        public Rectangle TextBounds => Bounds;

        /// <summary>Takes the node out of its collection, which reports the change.</summary>
        public new void Remove()
        {
            TreeNodeAdvCollection owner = (Parent as TreeNodeAdv)?.Nodes ?? (TreeView as TreeViewAdv)?.Nodes;
            if (owner != null)
            {
                owner.Remove(this);
            }
            else
            {
                base.Remove();
            }
        }
    }

    public class TreeNodeAdvCollection : IEnumerable<TreeNodeAdv>
    {
        private readonly TreeNodeCollection m_Nodes;

        internal TreeNodeAdvCollection(TreeNodeCollection nodes)
        {
            m_Nodes = nodes;
        }

        public event CollectionChangeEventHandler CollectionChanged;

        public int Count => m_Nodes.Count;

        public TreeNodeAdv this[int index] => (TreeNodeAdv)m_Nodes[index];

        public int Add(TreeNodeAdv node)
        {
            int index = m_Nodes.Add(node);
            OnChanged(CollectionChangeAction.Add, node);
            return index;
        }

        public void AddRange(TreeNodeAdv[] nodes)
        {
            m_Nodes.AddRange(nodes);
            OnChanged(CollectionChangeAction.Refresh, null);
        }

        public void Insert(int index, TreeNodeAdv node)
        {
            m_Nodes.Insert(index, node);
            OnChanged(CollectionChangeAction.Add, node);
        }

        public void InsertRange(int index, IList nodes)
        {
            foreach (TreeNodeAdv node in nodes)
            {
                m_Nodes.Insert(index++, node);
            }

            OnChanged(CollectionChangeAction.Refresh, null);
        }

        public void Remove(TreeNodeAdv node)
        {
            TreeViewAdv tree = node.TreeView as TreeViewAdv;
            m_Nodes.Remove(node);
            tree?.OnNodeRemoved(node);
            OnChanged(CollectionChangeAction.Remove, node);
        }

        public void Clear()
        {
            TreeNodeAdv[] nodes = this.ToArray();
            m_Nodes.Clear();
            foreach (TreeNodeAdv node in nodes)
            {
                (node.TreeView as TreeViewAdv)?.OnNodeRemoved(node);
            }

            OnChanged(CollectionChangeAction.Refresh, null);
        }

        public int IndexOf(TreeNodeAdv node) => m_Nodes.IndexOf(node);

        public bool Contains(TreeNodeAdv node) => m_Nodes.Contains(node);

        /// <summary>Orders the nodes by their text.</summary>
        public void Sort(SortOrder order)
        {
            IEnumerable<TreeNodeAdv> sorted = order == SortOrder.Descending
                ? this.OrderByDescending(node => node.Text, StringComparer.CurrentCulture)
                : this.OrderBy(node => node.Text, StringComparer.CurrentCulture);
            TreeNodeAdv[] nodes = sorted.ToArray();
            m_Nodes.Clear();
            m_Nodes.AddRange(nodes);
            OnChanged(CollectionChangeAction.Refresh, null);
        }

        public IEnumerator<TreeNodeAdv> GetEnumerator() => m_Nodes.Cast<TreeNodeAdv>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private void OnChanged(CollectionChangeAction action, TreeNodeAdv node)
        {
            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(action, node));
        }
    }

    /// <summary>The selected nodes of a TreeViewAdv; a clone is a detached copy.</summary>
    public class SelectedNodesCollection : IEnumerable<TreeNodeAdv>, ICloneable
    {
        private readonly List<TreeNodeAdv> m_Nodes = new List<TreeNodeAdv>();
        private readonly TreeViewAdv m_Owner;

        internal SelectedNodesCollection(TreeViewAdv owner)
        {
            m_Owner = owner;
        }

        public int Count => m_Nodes.Count;

        public TreeNodeAdv this[int index] => m_Nodes[index];

        public void Add(TreeNodeAdv node)
        {
            if (node != null && !m_Nodes.Contains(node))
            {
                m_Nodes.Add(node);
                m_Owner?.OnSelectionChanged(new[] { node });
            }
        }

        public void AddRange(IEnumerable<TreeNodeAdv> nodes)
        {
            TreeNodeAdv[] added = nodes.Where(node => node != null && !m_Nodes.Contains(node)).Distinct().ToArray();
            m_Nodes.AddRange(added);
            m_Owner?.OnSelectionChanged(added);
        }

        public void Remove(TreeNodeAdv node)
        {
            if (m_Nodes.Remove(node))
            {
                m_Owner?.OnSelectionChanged(new[] { node });
            }
        }

        public void Clear()
        {
            TreeNodeAdv[] removed = m_Nodes.ToArray();
            m_Nodes.Clear();
            m_Owner?.OnSelectionChanged(removed);
        }

        public bool Contains(TreeNodeAdv node) => m_Nodes.Contains(node);

        public object Clone()
        {
            var copy = new SelectedNodesCollection(null);
            copy.m_Nodes.AddRange(m_Nodes);
            return copy;
        }

        public IEnumerator<TreeNodeAdv> GetEnumerator() => m_Nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal void SetQuietly(IEnumerable<TreeNodeAdv> nodes)
        {
            m_Nodes.Clear();
            m_Nodes.AddRange(nodes.Distinct());
        }

        internal bool RemoveQuietly(TreeNodeAdv node) => m_Nodes.Remove(node);
    }

    public partial class TreeViewAdv : TreeView, ISupportInitialize
    {
        private TreeNodeAdvCollection m_Nodes;
        private TreeNodeAdv m_Anchor;
        private bool m_OwnerDrawNodes;
        private bool m_Selecting;

        public TreeViewAdv()
        {
            SelectedNodes = new SelectedNodesCollection(this);
            ShowNodeToolTips = true;
        }

        /// <summary>Raised when the selected nodes change.</summary>
        public new event EventHandler AfterSelect;

        public event TreeNodeAdvPaintEventHandler BeforeNodePaint;

        public new TreeNodeAdvCollection Nodes => m_Nodes ?? (m_Nodes = new TreeNodeAdvCollection(base.Nodes));

        public SelectedNodesCollection SelectedNodes { get; }

        /// <summary>The focused selected node; setting it makes it the only selected node.</summary>
        public new TreeNodeAdv SelectedNode
        {
            get { return base.SelectedNode as TreeNodeAdv; }
            set
            {
                m_Anchor = value;
                SetSelection(value == null ? new TreeNodeAdv[0] : new[] { value }, value);
            }
        }

        public TreeSelectionMode SelectionMode { get; set; }

        /// <summary>Lets BeforeNodePaint paint under each node's text.</summary>
        public bool OwnerDrawNodes
        {
            get { return m_OwnerDrawNodes; }
            set
            {
                m_OwnerDrawNodes = value;
                DrawMode = value ? TreeViewDrawMode.OwnerDrawText : TreeViewDrawMode.Normal;
            }
        }

        /// <summary>
        /// These labels are never shown in this stub, which uses the TreeView's own node tooltips
        /// instead; in Syncfusion they are the controls that display a node's help text and
        /// tooltip.
        /// </summary>
        public Label HelpTextControl { get; } = new Label();

        public Label ToolTipControl { get; } = new Label();

        public bool CanSelectDisabledNode { get; set; }

        public OfficeScrollBars GridOfficeScrollBars { get; set; }

        public Color MetroColor { get; set; }

        public bool Office2007ScrollBars { get; set; }

        public Office2007ColorScheme Office2007ScrollBarsColorScheme { get; set; }

        public Office2010ColorScheme Office2010ScrollBarsColorScheme { get; set; }

        /// <summary>
        /// ShowFocusRect, Style and ThemesEnabled are only stored in this stub; in Syncfusion they
        /// change how the tree is drawn.
        /// </summary>
        public bool ShowFocusRect { get; set; }

        public TreeStyle Style { get; set; }

        public bool ThemesEnabled { get; set; }

        /// <summary>The node at a point of the client area, or null.</summary>
        public TreeNodeAdv PointToNode(Point clientPoint) => GetNodeAt(clientPoint) as TreeNodeAdv;

        internal void OnSelectionChanged(IEnumerable<TreeNodeAdv> changed)
        {
            if (m_Selecting)
            {
                return;
            }

            TreeNodeAdv focused = SelectedNodes.Contains(base.SelectedNode as TreeNodeAdv) ? base.SelectedNode as TreeNodeAdv : SelectedNodes.LastOrDefault();
            Focus(focused);
            foreach (TreeNodeAdv node in changed)
            {
                Highlight(node, SelectedNodes.Contains(node));
            }

            foreach (TreeNodeAdv node in SelectedNodes)
            {
                Highlight(node, true);
            }

            AfterSelect?.Invoke(this, EventArgs.Empty);
        }

        internal void OnNodeRemoved(TreeNodeAdv node)
        {
            var removed = new List<TreeNodeAdv>();
            foreach (TreeNodeAdv selected in SelectedNodes.ToArray())
            {
                for (TreeNode parent = selected; parent != null; parent = parent.Parent)
                {
                    if (parent == node)
                    {
                        SelectedNodes.RemoveQuietly(selected);
                        Highlight(selected, false);
                        removed.Add(selected);
                        break;
                    }
                }
            }

            if (removed.Count > 0)
            {
                AfterSelect?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (m_Selecting)
            {
                return;
            }

            var node = e.Node as TreeNodeAdv;
            Keys modifiers = ModifierKeys;
            bool multi = SelectionMode == TreeSelectionMode.MultiSelectSameLevel && node != null;
            if (multi && (modifiers & Keys.Shift) == Keys.Shift && m_Anchor != null && m_Anchor.Parent == node.Parent && m_Anchor.TreeView == this)
            {
                int from = Math.Min(m_Anchor.Index, node.Index);
                int to = Math.Max(m_Anchor.Index, node.Index);
                TreeNodeCollection siblings = node.Parent != null ? node.Parent.Nodes : base.Nodes;
                var range = new List<TreeNodeAdv>();
                for (int i = from; i <= to; i++)
                {
                    var sibling = siblings[i] as TreeNodeAdv;
                    if (sibling != null)
                    {
                        range.Add(sibling);
                    }
                }

                SetSelection(range, node);
            }
            else if (multi && (modifiers & Keys.Control) == Keys.Control && SelectedNodes.All(selected => selected.Parent == node.Parent))
            {
                m_Anchor = node;
                SetSelection(SelectedNodes.Concat(new[] { node }), node);
            }
            else
            {
                m_Anchor = node;
                SetSelection(node == null ? new TreeNodeAdv[0] : new[] { node }, node);
            }
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            var node = e.Node as TreeNodeAdv;
            if (!m_OwnerDrawNodes || node == null)
            {
                e.DrawDefault = true;
                base.OnDrawNode(e);
                return;
            }

            bool selected = SelectedNodes.Contains(node);
            using (var background = new SolidBrush(selected ? SystemColors.Highlight : BackColor))
            {
                e.Graphics.FillRectangle(background, e.Bounds);
            }

            BeforeNodePaint?.Invoke(this, new TreeNodeAdvPaintEventArgs(node, e.Graphics));
            TextRenderer.DrawText(e.Graphics, node.Text, node.NodeFont ?? Font, e.Bounds,
                selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            base.OnDrawNode(e);
        }

        private void SetSelection(IEnumerable<TreeNodeAdv> nodes, TreeNodeAdv focused)
        {
            TreeNodeAdv[] previous = SelectedNodes.ToArray();
            SelectedNodes.SetQuietly(nodes);
            Focus(focused);
            foreach (TreeNodeAdv node in previous.Union(SelectedNodes))
            {
                Highlight(node, SelectedNodes.Contains(node));
            }

            AfterSelect?.Invoke(this, EventArgs.Empty);
        }

        private void Focus(TreeNodeAdv focused)
        {
            m_Selecting = true;
            try
            {
                base.SelectedNode = focused;
            }
            finally
            {
                m_Selecting = false;
            }
        }

        /// <summary>Marks a node as the target of a drop onto it, or shows it plainly again.</summary>
        internal void ShowDropHighlight(TreeNodeAdv node, bool highlight)
        {
            if (highlight)
            {
                node.BackColor = SystemColors.HotTrack;
                node.ForeColor = SystemColors.HighlightText;
            }
            else
            {
                Highlight(node, SelectedNodes.Contains(node));
            }
        }

        private void Highlight(TreeNodeAdv node, bool selected)
        {
            // The focused node is drawn selected by the TreeView itself.
            bool extra = selected && node != base.SelectedNode;
            node.BackColor = extra ? SystemColors.Highlight : Color.Empty;
            node.ForeColor = extra ? SystemColors.HighlightText : Color.Empty;
        }
    }
}
