using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;

namespace Mivotor.Torrerix.DataViews
{
    /// <summary>
    /// A file the user chose to import (a backup or a worklist), or the item to restore into.
    /// </summary>
    public class ImportSelectedEventArgs : EventArgs
    {
        public ImportSelectedEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public ImportSelectedEventArgs(IDataItem selectedItem)
        {
            SelectedItem = selectedItem;
        }

        public string FileName { get; private set; }

        public IDataItem SelectedItem { get; private set; }
    }

    /// <summary>
    /// The tree of the data vaults: hosts, vaults, and below them their folders and items, read when expanded.
    /// </summary>
    public class DataTreeView : TreeView
    {
        private static Uri s_LastSelectedItemUri;

        public DataTreeView()
        {
            HideSelection = false;
            BeforeExpand += (sender, e) => FillChildren(e.Node);
            HandleCreated += (sender, e) => Reload();
        }

        /// <summary>
        /// The item the tree selects when it is first filled.
        /// </summary>
        public static void SetLastSelectedItemUri(Uri uri)
        {
            s_LastSelectedItemUri = uri;
        }

        public static string KindOf(IDataItem item)
        {
            ItemType type = item == null ? null : ItemCache.GetItemTypeFromUri(item.Url);
            return type == null ? string.Empty : type.ItemTypeId.ToString();
        }

        /// <summary>
        /// Reads the vaults of the current item cache again.
        /// </summary>
        public void Reload()
        {
            if (ItemCache.Current == null)
            {
                return;
            }
            BeginUpdate();
            Nodes.Clear();
            if (!ItemCache.RootItem.DataSourceHosts.Any())
            {
                ItemCache.GetHost("localhost");
            }
            foreach (IDataSourceHost host in ItemCache.RootItem.DataSourceHosts)
            {
                foreach (IDataSource vault in host.DataSources)
                {
                    Nodes.Add(CreateNode(vault));
                }
            }
            EndUpdate();
            if (s_LastSelectedItemUri != null)
            {
                SelectItem(s_LastSelectedItemUri);
            }
        }

        /// <summary>
        /// Selects the node of the item at <paramref name="url"/>, expanding its parents; false when it has none.
        /// </summary>
        public bool SelectItem(Uri url)
        {
            s_LastSelectedItemUri = url;
            TreeNode node = Find(Nodes, url);
            if (node != null)
            {
                SelectedNode = node;
            }
            return node != null;
        }

        private TreeNode Find(TreeNodeCollection nodes, Uri url)
        {
            foreach (TreeNode node in nodes)
            {
                var item = (IDataItem)node.Tag;
                if (UriHelper.IsUriMatch(item.Url, url))
                {
                    return node;
                }
                if (UriHelper.IsHostMatch(url.Host, item.Url.Host)
                    && Uri.UnescapeDataString(url.AbsolutePath).StartsWith(Uri.UnescapeDataString(item.Url.AbsolutePath).TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase))
                {
                    FillChildren(node);
                    node.Expand();
                    TreeNode found = Find(node.Nodes, url);
                    if (found == null && node.Nodes.Count > 0 && node.Nodes[0].Tag != null)
                    {
                        // a child made since the node was filled: fill it again
                        node.Nodes.Clear();
                        node.Nodes.Add(new TreeNode());
                        FillChildren(node);
                        found = Find(node.Nodes, url);
                    }
                    return found;
                }
            }
            return null;
        }

        private static TreeNode CreateNode(IDataItem item)
        {
            var node = new TreeNode(item.Name) { Tag = item, Name = item.Url.AbsoluteUri };
            if (item is IParentItem && !(item is ISequence))
            {
                node.Nodes.Add(new TreeNode());
            }
            return node;
        }

        private static void FillChildren(TreeNode node)
        {
            if (node.Nodes.Count != 1 || node.Nodes[0].Tag != null)
            {
                return;
            }
            node.Nodes.Clear();
            var parent = node.Tag as IParentItem;
            if (parent == null)
            {
                return;
            }
            foreach (IDataItem child in parent.Children.Where(child => child is IParentItem || child is IDataPresentationLayout))
            {
                node.Nodes.Add(CreateNode(child));
            }
        }
    }

    /// <summary>
    /// Shown instead of the data view while the selected vault can't be reached: checks it and tells the result.
    /// </summary>
    public class VaultStatusView : UserControl
    {
        private readonly Label m_Status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public VaultStatusView()
        {
            Controls.Add(m_Status);
        }

        public event EventHandler<DataEventArgs<Uri>> DataVaultStatusChanged;

        public event EventHandler<DataEventArgs<Uri>> DataVaultStatusCheckStarted;

        private IDataSource m_DataVault;
        private bool? m_Told;

        /// <summary>
        /// The vault shown; the view tells what is known of it, unless it tells that already (of a check).
        /// </summary>
        public IDataSource DataVault
        {
            get { return m_DataVault; }
            set
            {
                bool? accessible = value == null ? (bool?)null : DataVaultStatusManagerHelper.IsAccessible(value);
                if (!Equals(value?.Url, m_DataVault?.Url) || accessible != m_Told)
                {
                    m_Status.Text = value == null ? string.Empty : "The data vault " + value.Name + (accessible == true ? " is available." : " is not available.");
                    m_Told = accessible;
                }
                m_DataVault = value;
            }
        }

        /// <summary>
        /// Reads the vault again: it is accessible when that works.
        /// </summary>
        public void CheckStatus(IDataSource dataVault)
        {
            if (dataVault == null)
            {
                return;
            }
            DataVault = dataVault;
            EventHandler<DataEventArgs<Uri>> started = DataVaultStatusCheckStarted;
            if (started != null)
            {
                started(this, new DataEventArgs<Uri>(dataVault.Url));
            }
            bool accessible;
            try
            {
                dataVault.Reload();
                accessible = true;
            }
            catch (Exception e)
            {
                accessible = false;
                m_Status.Text = "The data vault " + dataVault.Name + " is not available: " + e.Message;
            }
            if (accessible)
            {
                m_Status.Text = "The data vault " + dataVault.Name + " is available.";
            }
            m_Told = accessible;
            DataVaultStatusManagerHelper.SetStatus(dataVault.Url, accessible);
            EventHandler<DataEventArgs<Uri>> changed = DataVaultStatusChanged;
            if (changed != null)
            {
                changed(this, new DataEventArgs<Uri>(dataVault.Url));
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    using Mivotor.Torrerix.Common.UserManagement.Core;

    /// <summary>
    /// The browser of a data view: its name is what the console asks for to tell the browser has the focus.
    /// </summary>
    public class DataBrowser : ListView
    {
    }

    /// <summary>
    /// The privileges of the logged-on user for console commands.
    /// </summary>
    public static class ContainedObjectsHelper
    {
        public static bool HasUserPrivilege(string privilege)
        {
            try
            {
                LogonData.CheckPrivilege(privilege);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks the user to confirm the action on <paramref name="item"/> with a comment when user mode is on; without
        /// user mode the action is authorized without comment.
        /// </summary>
        public static PrivilegedActionResult AuthorizeAndComment(IDataItem item, string privilege, IWin32Window owner)
        {
            if (!HasUserPrivilege(privilege))
            {
                return new PrivilegedActionResult(false, null, new LogonUserToken());
            }
            if (!LogonData.IsUserModeEnabled)
            {
                return new PrivilegedActionResult(true, null, new LogonUserToken(LogonData.LoggedOnUserName));
            }
            using (var dialog = new AuthorizationCommentDialog())
            {
                dialog.ShowDialog(owner);
                return dialog.PrivilegedActionResult;
            }
        }
    }

    /// <summary>
    /// The images of the kinds of items.
    /// </summary>
    public static class ContainedObjectType
    {
        public const string DefaultRecycleBinFolderImageKey = "RecycleBin";
        private static ImageList s_ImageList;

        public static ImageList ImageList
        {
            get
            {
                if (s_ImageList == null)
                {
                    s_ImageList = new ImageList();
                    foreach (string name in Enum.GetNames(typeof(ItemTypeId)).Concat(new[] { DefaultRecycleBinFolderImageKey }))
                    {
                        s_ImageList.Images.Add(name, new Bitmap(16, 16));
                    }
                }
                return s_ImageList;
            }
        }

        public static int GetNormalImageIndex(ItemTypeId itemTypeId)
        {
            return ImageList.Images.IndexOfKey(itemTypeId.ToString());
        }
    }

    /// <summary>
    /// Runs an action and hands its exception to a handler.
    /// </summary>
    public static class MethodWrapper
    {
        public static void Invoke(Action action, Action<Exception> exceptionHandler)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                exceptionHandler(e);
            }
        }
    }
}
