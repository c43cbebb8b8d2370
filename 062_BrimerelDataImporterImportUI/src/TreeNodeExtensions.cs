/*
 * Two TreeNode helpers that do nothing for a node outside a tree and otherwise marshal onto the
 * tree's thread before acting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brimerel.DataImporter.ImportUI
{
    internal static class TreeNodeExtensions
    {
        public static void Invalidate(this TreeNode node)
        {
            TreeView treeView = node.TreeView;
            if (treeView != null)
            {
                if (treeView.InvokeRequired)
                {
                    Action<TreeNode> worker = Invalidate;
                    treeView.Invoke(worker, node);
                    return;
                }
                Rectangle bounds = node.Bounds;
                // Moves the repaint rectangle to the control's left edge, so the icon and indent
                // to the left of the text are redrawn; the width stays that of the text.
                bounds.X = 0;
                treeView.Invalidate(bounds);
            }
        }

        public static void SetIndexFromKey(this TreeNode node, string key)
        {
            TreeView treeView = node.TreeView;
            if (treeView != null)
            {
                if (treeView.InvokeRequired)
                {
                    Action<TreeNode, string> worker = SetIndexFromKey;
                    treeView.Invoke(worker, node, key);
                    return;
                }
                var imageList = treeView.ImageList;
                if (imageList != null)
                {
                    // IndexOfKey returns -1 for an unknown key, and that -1 is assigned to the
                    // node unchanged.
                    int index = imageList.Images.IndexOfKey(key);
                    node.ImageIndex = index;
                    node.SelectedImageIndex = index;
                }
            }
        }
    }
}
