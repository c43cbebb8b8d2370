/*
 * Draws one import task in the tree, showing the task name and an icon that moves from pending to
 * in progress to the final outcome. Log messages become child rows, each with its own icon, and
 * three flags record which kinds of message arrived. SetComplete picks the final icon with errors
 * first, then warnings, then info, then success. Every change scrolls the row into view and back
 * to the left edge.
 */
using System;
using System.Windows.Forms;

namespace Brimerel.DataImporter.ImportUI
{
    internal class ProgressDialogTreeNode : TreeNode
    {
        /// <summary>
        /// WM_HSCROLL sent with SB_LEFT scrolls the tree fully to its left edge after EnsureVisible
        /// may have scrolled it sideways.
        /// </summary>
        private const int WmHscroll = 0x0114;
        private static readonly IntPtr SbLeft = new IntPtr(6);
        private readonly AnimatedImageList m_AnimatedImageList;
        private readonly Brimerel.DataImport.Utilities.ImportTask m_Task;
        private bool m_HasErrors;
        private bool m_HasInfo;
        private bool m_HasWarnings;

        public ProgressDialogTreeNode(Brimerel.DataImport.Utilities.ImportTask task, AnimatedImageList animatedImageList)
        {
            m_Task = task;
            m_AnimatedImageList = animatedImageList;
            Text = m_Task.Name;
            // The node is not yet in a tree here, so SetKey returns at once without setting any
            // key.
            SetKey(ProgressDialog.PendingKey);
        }

        public Guid Guid => m_Task.Guid;

        public Brimerel.DataImport.Utilities.ImportTask Task => m_Task;

        public bool HasErrors => m_HasErrors;

        public void AddError(string text)
        {
            m_HasErrors = true;
            AddChild(text, ProgressDialog.ErrorKey);
        }

        public void AddInfo(string text)
        {
            m_HasInfo = true;
            AddChild(text, ProgressDialog.InfoKey);
        }

        public void AddWarning(string text)
        {
            m_HasWarnings = true;
            AddChild(text, ProgressDialog.WarningKey);
        }

        private void AddChild(string text, string key)
        {
            var treeNode = new TreeNode(text);
            Nodes.Add(treeNode);
            // The key is set after the child has been added, so the row already belongs to the
            // tree.
            treeNode.ImageKey = key;
            treeNode.SelectedImageKey = key;
            ShowNode(treeNode);
        }

        /// <summary>
        /// A row with only info messages shows the info icon when success is false, and the success
        /// icon when it is true; any warning or error overrides both.
        /// </summary>
        public void SetComplete(bool success = false)
        {
            if (m_HasErrors)
            {
                SetKey(ProgressDialog.ErrorKey);
            }
            else if (m_HasWarnings)
            {
                SetKey(ProgressDialog.WarningKey);
            }
            else if (m_HasInfo && !success)
            {
                SetKey(ProgressDialog.InfoKey);
            }
            else
            {
                SetKey(ProgressDialog.SuccessKey);
            }
            ShowNode(this);
        }

        public void SetInProgress()
        {
            SetKey(ProgressDialog.InProgressKey);
            ShowNode(this);
        }

        /// <summary>
        /// Static so that it works for child rows as well as task rows; the node must already
        /// belong to a tree.
        /// </summary>
        public static void ShowNode(TreeNode node)
        {
            TreeView treeView = node.TreeView;
            if (treeView.InvokeRequired)
            {
                Action<TreeNode> worker = ShowNode;
                treeView.Invoke(worker, node);
                return;
            }

            node.EnsureVisible();
            NativeMethods.SendMessage(treeView.Handle, WmHscroll, SbLeft, IntPtr.Zero);
        }

        private void SetKey(string key)
        {
            if (TreeView != null)
            {
                if (TreeView.InvokeRequired)
                {
                    Action<string> worker = SetKey;
                    TreeView.Invoke(worker, key);
                    return;
                }
                // Key changes are wrapped in pause and resume calls on the shared animated image
                // list.
                m_AnimatedImageList.PauseUpdating();
                ImageKey = key;
                SelectedImageKey = key;
                m_AnimatedImageList.ResumeUpdating();
            }
        }
    }
}
