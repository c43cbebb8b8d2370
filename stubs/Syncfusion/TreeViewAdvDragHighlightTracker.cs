// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// While nodes are dragged over a TreeViewAdv, the tracker works out where a drop at the mouse
// point would go relative to the node under it: above it (top quarter), below it (bottom
// quarter) or onto it; a node about to receive a drop onto it is highlighted.
using System.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum TreeViewDropPositions
    {
        None,
        AboveNode,
        OnNode,
        BelowNode
    }

    public class TreeViewAdvDragHighlightTracker
    {
        private readonly TreeViewAdv m_TreeView;
        private TreeNodeAdv m_HighlightNode;

        public TreeViewAdvDragHighlightTracker(TreeViewAdv treeView)
        {
            m_TreeView = treeView;
        }

        public TreeViewDropPositions DropPosition { get; private set; }

        public void SetHighlightNode(TreeNodeAdv node, Point clientPoint)
        {
            TreeViewDropPositions position = TreeViewDropPositions.None;
            if (node != null)
            {
                Rectangle row = node.Bounds;
                int quarter = row.Height / 4;
                if (clientPoint.Y < row.Top + quarter)
                {
                    position = TreeViewDropPositions.AboveNode;
                }
                else if (clientPoint.Y >= row.Bottom - quarter)
                {
                    position = TreeViewDropPositions.BelowNode;
                }
                else
                {
                    position = TreeViewDropPositions.OnNode;
                }
            }

            if (node != m_HighlightNode)
            {
                ClearHighlightNode();
            }

            m_HighlightNode = node;
            DropPosition = position;
            if (node != null)
            {
                m_TreeView.ShowDropHighlight(node, position == TreeViewDropPositions.OnNode);
            }
        }

        public void ClearHighlightNode()
        {
            if (m_HighlightNode != null)
            {
                m_TreeView.ShowDropHighlight(m_HighlightNode, false);
            }

            m_HighlightNode = null;
            DropPosition = TreeViewDropPositions.None;
        }
    }
}
