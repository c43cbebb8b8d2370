using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brimerel.DataImporter.ImportUI
{
    /// <summary>
    /// An image list that has some
    /// support for animation.
    /// </summary>
    internal class AnimatedImageList : Component
    {
        /// <summary>
        /// Static, so all instances share one lock around image list changes and node redraws.
        /// </summary>
        private static readonly object s_Lock = new object();
        /// <summary>
        /// Keyed by image so the frame callback can find its key. Adding the same image twice
        /// throws.
        /// </summary>
        private readonly IDictionary<Image, String> m_AnimatedImages;
        private readonly ImageList m_ImageList;
        private TreeView m_TreeView;

        /// <summary>
        /// Creates a new instance
        /// of <see cref="AnimatedImageList"/>.
        /// </summary>
        public AnimatedImageList()
            : this(null)
        {}

        /// <summary>
        /// Creates a new instance
        /// of <see cref="AnimatedImageList"/>.
        /// </summary>
        /// <param name="treeView">The tree view to associate with the list.</param>
        public AnimatedImageList(TreeView treeView)
        {
            m_ImageList = new ImageList();
            m_AnimatedImages = new Dictionary<Image, String>();
            SetTreeView(treeView);
        }

        /// <summary>
        /// Gets or sets the <see cref="TreeView"/>
        /// that this list should be associated with.
        /// </summary>
        public TreeView TreeView
        {
            get { return m_TreeView; }
            set { SetTreeView(value); }
        }

        /// <summary>
        /// Indicates if any true
        /// animations should be played.
        /// </summary>
        internal bool Updating
        {
            get; private set;
        }

        /// <summary>
        /// Adds a single image to the list.
        /// </summary>
        /// <param name="key">The key to use to retrieve the image.</param>
        /// <param name="image">The image to use.</param>
        public void AddImage(String key, Image image)
        {
            m_ImageList.Images.Add(key, image);
        }

        /// <summary>
        /// Adds a single animated image to the list.
        /// </summary>
        /// <param name="key">The key to use to retrieve the image.</param>
        /// <param name="image">The image to use.</param>
        public void AddAnimatedImage(String key, Image image)
        {
            m_ImageList.Images.Add(key, image);
            m_AnimatedImages.Add(image, key);

            // Frame callbacks arrive on the animator's own thread, not the UI thread.
            ImageAnimator.Animate(image, OnFrameChanged);
        }

        private void SetTreeView(TreeView treeView)
        {
            m_TreeView = treeView;
            if (m_TreeView != null)
            {
                m_TreeView.ImageList = m_ImageList;
            }
        }

        internal void PauseUpdating()
        {
            Updating = false;
        }

        internal void ResumeUpdating()
        {
            Updating = true;
        }

        /// <summary>
        /// Advances the frame even while paused, so playback continues from the current frame on
        /// resume. Only copying the frame into the list and redrawing nodes are skipped.
        /// </summary>
        private void OnFrameChanged(object sender, EventArgs e)
        {
            try
            {
                // The list and the tree view are changed on the tree view's thread only.
                if (m_TreeView != null && m_TreeView.InvokeRequired)
                {
                    EventHandler worker = OnFrameChanged;
                    m_TreeView.BeginInvoke(worker, sender, e);
                    return;
                }
                var image = sender as Image;
                if (image != null)
                {
                    ImageAnimator.UpdateFrames(image);
                    if (!Updating)
                    {
                        return;
                    }
                    String key;
                    if (m_AnimatedImages.TryGetValue(image, out key))
                    {
                        lock (s_Lock)
                        {
                            // The list slot is reassigned so the tree view picks up the new frame;
                            // IndexOfKey returns -1 if the key is gone, which the catch below
                            // absorbs.
                            var index = m_ImageList.Images.IndexOfKey(key);
                            m_ImageList.Images[index] = image;
                        }
                        UpdateNodes(key);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void UpdateNodes(String key)
        {
            try
            {
                if (m_TreeView != null)
                {
                    var index = m_ImageList.Images.IndexOfKey(key);
                    // Checks only top-level nodes; child nodes that use the animated image are not
                    // redrawn.
                    var nodes = from TreeNode node in m_TreeView.Nodes
                                where node.ImageIndex == index
                                      || node.SelectedImageIndex == index
                                      || node.ImageKey == key
                                      || node.SelectedImageKey == key
                                select node;
                    foreach (var node in nodes)
                    {
                        lock (s_Lock)
                        {
                            node.Invalidate();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
