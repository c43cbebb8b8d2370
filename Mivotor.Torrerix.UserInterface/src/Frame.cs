/*
 * Keeps the program's data presentation windows, one per item URL, in a static list that each
 * window leaves when it closes. Callers get FrameInfo wrappers with which they show and activate
 * those windows. The second namespace holds a process-wide registry of transaction contexts,
 * looked up by item URL and, optionally, by owner object. Every access to that shared list is
 * taken under its lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame
{
    /// <summary>
    /// A window that presents data items (a studio frame).
    /// </summary>
    public interface IDataPresentationFrameControls
    {
        IDataItem DataItem { get; }
    }

    /// <summary>
    /// An open data presentation window.
    /// </summary>
    public class FrameInfo
    {
        internal FrameInfo(FrameForm form)
        {
            Form = form;
        }

        public Form Form { get; private set; }

        public IDataItem DataItem
        {
            // Form is always a FrameForm, since only the internal constructor, which takes a
            // FrameForm, creates FrameInfo objects.
            get { return ((FrameForm)Form).DataItem; }
        }

        /// <summary>
        /// OpenFrame does not show the window; this shows it and brings it to the front.
        /// </summary>
        public void ActivateFrame()
        {
            Form.Show();
            Form.Activate();
        }
    }

    /// <summary>
    /// The window of one opened item: its name, kind and children.
    /// </summary>
    internal sealed class FrameForm : Form, IDataPresentationFrameControls
    {
        public FrameForm(IDataItem dataItem)
        {
            DataItem = dataItem;
            Text = dataItem.Name;
            Width = 640;
            Height = 480;
            var list = new ListView { Dock = DockStyle.Fill, View = View.List };
            var parent = dataItem as IParentItem;
            if (parent != null)
            {
                // The children are read once here, so later changes to the item do not reach the
                // list.
                list.Items.AddRange(parent.Children.Select(child => new ListViewItem(child.Name)).ToArray());
            }
            Controls.Add(list);
        }

        public IDataItem DataItem { get; private set; }
    }

    /// <summary>
    /// The data presentation windows of the program: one per item.
    /// </summary>
    public static class FrameManager
    {
        /// <summary>
        /// Holds each open frame until its FormClosed handler removes it.
        /// </summary>
        private static readonly List<FrameForm> s_Frames = new List<FrameForm>();

        public static FrameInfo OpenFrame(IDataItem dataItem)
        {
            if (dataItem == null)
            {
                return null;
            }
            // Frames are matched by URL value. A second call for the same item therefore returns a
            // new FrameInfo around the existing window instead of building another.
            FrameForm form = s_Frames.FirstOrDefault(frame => frame.DataItem.Url == dataItem.Url);
            if (form == null)
            {
                form = new FrameForm(dataItem);
                form.FormClosed += (sender, e) => s_Frames.Remove((FrameForm)sender);
                s_Frames.Add(form);
            }
            return new FrameInfo(form);
        }

        public static FrameInfo OpenProcessingMethod(IProcessingMethod processingMethod)
        {
            return OpenFrame(processingMethod);
        }

        public static FrameInfo OpenElectronicReport(IElectronicReport electronicReport)
        {
            return OpenFrame(electronicReport);
        }

        /// <summary>
        /// A form that is not a FrameForm becomes null, which the list never holds, so the answer
        /// is false.
        /// </summary>
        public static bool IsFrameLoaded(Form form)
        {
            return s_Frames.Contains(form as FrameForm);
        }

        /// <summary>
        /// Closes every frame; false when one refuses to close.
        /// </summary>
        public static bool CloseAllOpenFrames(CloseReason reason)
        {
            // Iterates over a copy because each closing frame's FormClosed handler removes it from
            // s_Frames. A frame still visible and undisposed after Close has refused to close; the
            // method stops there and leaves the frames after it open.
            foreach (FrameForm frame in s_Frames.ToList())
            {
                frame.Close();
                if (!frame.IsDisposed && frame.Visible)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions
{
    /// <summary>
    /// The edits of one frame that are not stored yet.
    /// </summary>
    public class FrameTransactionContext
    {
        private readonly List<IDataItem> m_Modified = new List<IDataItem>();

        public FrameTransactionContext(IDataItem dataItem, object owner)
        {
            DataItem = dataItem;
            Owner = owner;
        }

        public IDataItem DataItem { get; private set; }

        public object Owner { get; private set; }

        public IEnumerable<IDataItem> AllModifiedDataItems
        {
            get { return m_Modified; }
        }

        public void AddModified(IDataItem item)
        {
            // Duplicates are skipped by equality, so AllModifiedDataItems lists each item once, in
            // the order it was first reported.
            if (!m_Modified.Contains(item))
            {
                m_Modified.Add(item);
            }
        }
    }

    /// <summary>
    /// Several frame contexts on one thread; edits go to the preferred one.
    /// </summary>
    public class MultiTransactionContext
    {
        public FrameTransactionContext PreferredSubTransactionContext { get; set; }
    }

    /// <summary>
    /// The transaction contexts of the items being edited (one per item and owner).
    /// </summary>
    public static class DataTransactionContext
    {
        private static readonly List<FrameTransactionContext> s_Contexts = new List<FrameTransactionContext>();

        public static FrameTransactionContext GetTxContext(IDataItem dataItem)
        {
            lock (s_Contexts)
            {
                // Matches any owner. When several contexts exist for the URL, the earliest created
                // one is returned.
                return dataItem == null ? null : s_Contexts.FirstOrDefault(context => context.DataItem.Url == dataItem.Url);
            }
        }

        public static FrameTransactionContext OpenTxContext(IDataItem dataItem, object owner)
        {
            lock (s_Contexts)
            {
                // Finds only the context created for this owner, compared by reference.
                return dataItem == null ? null : s_Contexts.FirstOrDefault(context => context.DataItem.Url == dataItem.Url && context.Owner == owner);
            }
        }

        public static FrameTransactionContext CreateTxContext(IDataItem dataItem, object owner)
        {
            if (dataItem == null)
            {
                return null;
            }
            var context = new FrameTransactionContext(dataItem, owner);
            lock (s_Contexts)
            {
                // Added without checking for an existing context for the same item and owner.
                s_Contexts.Add(context);
            }
            return context;
        }

        public static void CloseContext(FrameTransactionContext context, object owner)
        {
            lock (s_Contexts)
            {
                // Removes only this context instance; other contexts of the same item stay.
                s_Contexts.Remove(context);
            }
        }
    }
}
