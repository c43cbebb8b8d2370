/*
 * Provides WinForms dialogs and small adapters: an object picker that browses a data tree and
 * lists the filtered children of the selected node, an instrument selector filled after
 * asynchronous discovery, a label control showing an instrument URI, and static wrappers that
 * forward lock calls. In the picker, each tree selection rebuilds the item list through FillItems,
 * and closing with OK runs TakeSelection. SelectedUrls and SelectedParentUrl therefore reflect the
 * user's choice only after an OK close. InitialUrl is applied once the tree's handle exists,
 * either at handle creation or at once if it already exists. The instrument selector starts
 * discovery on Load and posts the completion back to the UI thread before it fills its list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.DataViews;
using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;

namespace Mivotor.Torrerix.UserInterface.CommonControls.ObjectPicker
{
    public enum PickMode
    {
        SimpleSelection,
        PickContainer,
        BrowseMode,
        RestrictedBrowseMode,
        Exploratory
    }

    public enum ObjectPickerView
    {
        Tree,
        List,
        Details
    }

    /// <summary>
    /// Picks data items: the tree of the data vaults and their folders, and the items of the selected one that
    /// pass the filters (all items when there are none). Pick (OK) takes the selected items, or the selected
    /// folder or vault when no item is selected.
    /// </summary>
    public partial class ObjectPickerDialog : Form, IObjectPickerDialog
    {
        private readonly DataTreeView m_Tree = new DataTreeView { Name = "m_Tree", Dock = DockStyle.Left, Width = 260 };
        private readonly ListView m_Items = new ListView { Name = "m_Items", Dock = DockStyle.Fill, View = View.List, HideSelection = false };
        private readonly Button m_ButtonPick = new Button { Name = "m_ButtonPick", Text = "Open", DialogResult = DialogResult.OK };
        /// <summary>
        /// Item type ids the list accepts, kept free of duplicates by AddFilter; an empty list lets
        /// every type through.
        /// </summary>
        private readonly List<ItemTypeId> m_Filters = new List<ItemTypeId>();
        /// <summary>
        /// Held so that a URL set before the tree has a handle can still be selected when the
        /// handle is created.
        /// </summary>
        private Uri m_InitialUrl;

        public ObjectPickerDialog()
        {
            Text = "Select Object";
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(m_ButtonPick);
            // Docking is laid out in reverse of this order: the button panel (added last) takes
            // the bottom, then the tree takes the left, and the list fills what remains.
            Controls.Add(m_Items);
            Controls.Add(m_Tree);
            Controls.Add(buttons);
            AcceptButton = m_ButtonPick;
            CancelButton = cancel;
            // Every change of tree selection rebuilds the item list, so the list always shows the
            // current node's children.
            m_Tree.AfterSelect += (sender, e) => FillItems();
            // SelectItem is deferred until the tree has a handle; the InitialUrl setter handles
            // the case where the handle already exists.
            m_Tree.HandleCreated += (sender, e) =>
            {
                if (m_InitialUrl != null)
                {
                    m_Tree.SelectItem(m_InitialUrl);
                }
            };
            // The selection is read while the controls still exist; a Cancel close leaves the
            // previous SelectedUrls untouched.
            FormClosing += (sender, e) =>
            {
                if (DialogResult == DialogResult.OK)
                {
                    TakeSelection();
                }
            };
            // Starts empty, so a caller enumerating after a cancelled first showing gets no URLs
            // instead of null.
            SelectedUrls = new Uri[0];
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool HideLegacyDataVaults { get; set; }

        public bool HideLockedObjects { get; set; }

        public bool HideReadOnlyDataVaults { get; set; }

        public bool MultiSelect
        {
            get { return m_Items.MultiSelect; }
            set { m_Items.MultiSelect = value; }
        }

        public bool OverwritePrompt { get; set; }

        public string PickButtonText
        {
            get { return m_ButtonPick.Text; }
            set { m_ButtonPick.Text = value; }
        }

        public PickMode PickMode { get; set; }

        public ObjectPickerView DefaultView
        {
            // Any view other than Details reads back as List, so Tree is never returned, and
            // setting Tree gives the List view.
            get { return m_Items.View == View.Details ? ObjectPickerView.Details : ObjectPickerView.List; }
            set { m_Items.View = value == ObjectPickerView.Details ? View.Details : View.List; }
        }

        /// <summary>
        /// The folder or vault the picker opens at (or the parent of the item there).
        /// </summary>
        public Uri InitialUrl
        {
            get { return m_InitialUrl; }
            set
            {
                m_InitialUrl = value;
                // Without a handle, selection waits for the tree's HandleCreated handler, which
                // reads m_InitialUrl.
                if (m_Tree.IsHandleCreated && value != null)
                {
                    m_Tree.SelectItem(value);
                }
            }
        }

        /// <summary>
        /// The channel of a picked chromatogram; the picker shows no channels, so none is picked.
        /// </summary>
        public string SelectedChannel { get; private set; }

        public Uri SelectedParentUrl { get; private set; }

        public IEnumerable<Uri> SelectedUrls { get; private set; }

        public void AddFilter(ItemTypeId itemType)
        {
            // Adding a type twice has no effect.
            if (!m_Filters.Contains(itemType))
            {
                m_Filters.Add(itemType);
            }
        }

        /// <summary>
        /// The locked check runs before the type check, so with HideLockedObjects on, locked items
        /// are hidden even when no filters exist. For example, with filters {A}, an item of type B
        /// or of a type ItemCache cannot resolve fails, while an unlocked item of type A passes.
        /// </summary>
        private bool PassesFilters(IDataItem item)
        {
            if (HideLockedObjects && item.Locked)
            {
                return false;
            }
            if (m_Filters.Count == 0)
            {
                return true;
            }
            ItemType type = ItemCache.GetItemTypeFromUri(item.Url);
            return type != null && m_Filters.Contains(type.ItemTypeId);
        }

        private void FillItems()
        {
            // Redrawing is suspended while the list is cleared and refilled, and resumes at
            // EndUpdate.
            m_Items.BeginUpdate();
            m_Items.Items.Clear();
            // A node whose tag is not an IParentItem leaves the list empty.
            var parent = m_Tree.SelectedNode == null ? null : m_Tree.SelectedNode.Tag as IParentItem;
            if (parent != null)
            {
                foreach (IDataItem child in parent.Children.Where(PassesFilters))
                {
                    // Tag keeps the data item so TakeSelection can read its URL back; Name keys
                    // the entry by absolute URI.
                    m_Items.Items.Add(new ListViewItem(child.Name) { Tag = child, Name = child.Url.AbsoluteUri });
                }
            }
            m_Items.EndUpdate();
        }

        private void TakeSelection()
        {
            // The node's tag is read here as IDataItem, so a vault or folder that has a URL
            // becomes the parent even if it has no children.
            var parent = m_Tree.SelectedNode == null ? null : m_Tree.SelectedNode.Tag as IDataItem;
            SelectedParentUrl = parent == null ? null : parent.Url;
            List<Uri> picked = m_Items.SelectedItems.Cast<ListViewItem>().Select(listItem => ((IDataItem)listItem.Tag).Url).ToList();
            // With no item selected, the node itself is picked when it passes the filters. For
            // example, a vault selected with no filters gives SelectedUrls = [vault URL]. With a
            // filter excluding the vault's type, SelectedUrls is empty.
            if (picked.Count == 0 && parent != null && PassesFilters(parent))
            {
                picked.Add(parent.Url);
            }
            SelectedUrls = picked;
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.InstrumentControls
{
    using Mivotor.Torrerix.Instruments.Client;

    /// <summary>
    /// Picks instruments among those of the instrument controllers that discovery names.
    /// </summary>
    public class InstrumentSelectorForm : Form
    {
        /// <summary>
        /// Each instrument is shown by its Name property.
        /// </summary>
        private readonly ListBox m_List = new ListBox { Name = "m_List", Dock = DockStyle.Fill, DisplayMember = "Name" };
        private readonly InstrumentAccess m_Access = new InstrumentAccess();

        public InstrumentSelectorForm()
        {
            Text = "Select Instrument";
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Name = "m_ButtonOk", Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(m_List);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Completion may arrive on another thread, so FillList is posted to the UI thread; if
            // the form has no handle yet, that completion is ignored.
            m_Access.InitializationComplete += (sender, e) =>
            {
                if (IsHandleCreated)
                {
                    BeginInvoke((Action)FillList);
                }
            };
            // Discovery starts only when the form is first loaded, after its handle exists.
            Load += (sender, e) => m_Access.Initialize();
        }

        public bool MultiSelect
        {
            get { return m_List.SelectionMode == SelectionMode.MultiExtended; }
            set { m_List.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }

        public IInstrument SelectedInstrument
        {
            // Null when nothing is selected or the selected entry is not an IInstrument.
            get { return m_List.SelectedItem as IInstrument; }
        }

        public IEnumerable<IInstrument> SelectedInstruments
        {
            // ToList takes a snapshot, so later selection changes do not alter the returned
            // sequence.
            get { return m_List.SelectedItems.Cast<IInstrument>().ToList(); }
        }

        private void FillList()
        {
            m_List.Items.Clear();
            // Clearing first means a repeated completion replaces the list instead of appending
            // duplicates.
            m_List.Items.AddRange(m_Access.Instruments.Cast<object>().ToArray());
        }
    }

    /// <summary>
    /// Shows an instrument: its name, controller and run state.
    /// </summary>
    public class InstrumentController : UserControl
    {
        private readonly Label m_Label = new Label { Name = "m_Label", Dock = DockStyle.Fill };
        private Uri m_InstrumentUri;

        public InstrumentController()
        {
            Controls.Add(m_Label);
        }

        public Uri InstrumentUri
        {
            get { return m_InstrumentUri; }
            set
            {
                m_InstrumentUri = value;
                // A null URI clears the label; otherwise the URI's string form is shown.
                m_Label.Text = value == null ? string.Empty : value.ToString();
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.SDKBackwardCompatibility
{
    /// <summary>
    /// The privileges the SDK's dialogs check, by the privilege's name.
    /// </summary>
    public enum ServicePrivilege
    {
        CreateInstrumentMethod
    }
}

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    /// <summary>
    /// The console as a process without one of its own sees it: the environment of the provider, when there is one.
    /// </summary>
    public interface IConsoleProxy
    {
        IConsoleEnvironment ConsoleEnvironment { get; }
    }

    public class ConsoleProxy : IConsoleProxy
    {
        private readonly IConsoleEnvironmentProvider m_Provider;

        public ConsoleProxy(IConsoleEnvironmentProvider provider)
        {
            m_Provider = provider;
        }

        public IConsoleEnvironment ConsoleEnvironment
        {
            // With no provider there is no environment, so null is returned instead of throwing.
            get { return m_Provider == null ? null : m_Provider.ConsoleEnvironment; }
        }
    }

    /// <summary>
    /// Values combine bitwise, and None (zero) means no URI kinds are handled.
    /// </summary>
    [Flags]
    public enum DefaultUriHandlerSet
    {
        None = 0,
        HandleDcoomUris = 1
    }

    /// <summary>
    /// Which kinds of URIs the program opens itself.
    /// </summary>
    public interface IUriHandler
    {
        DefaultUriHandlerSet HandlerSet { get; }
    }

    public class UriHandler : IUriHandler
    {
        /// <summary>
        /// The set is stored as given and cannot be changed afterwards.
        /// </summary>
        public UriHandler(DefaultUriHandlerSet handlerSet)
        {
            HandlerSet = handlerSet;
        }

        public DefaultUriHandlerSet HandlerSet { get; private set; }
    }
}

namespace Mivotor.ObjectAuditTrail.Utilities
{
    /// <summary>
    /// Builds the tree that compares two versions of an item in its audit trail.
    /// </summary>
    public interface IVersionComparisonTreeCreator
    {
    }
}

namespace Mivotor.Torrerix.Functionality.DataItemUtilities.DataAuditTrail
{
    public class VersionComparisonTreeCreator : Mivotor.ObjectAuditTrail.Utilities.IVersionComparisonTreeCreator
    {
    }
}

namespace Mivotor.Torrerix.Functionality.DataItemUtilities
{
    public static class SequenceExtensions
    {
        /// <summary>
        /// Forwards to the sequence's own method, so a null sequence throws NullReferenceException.
        /// </summary>
        public static void LockRecursive(ISequence sequence)
        {
            sequence.LockRecursive();
        }

        /// <summary>
        /// Returns the sequence's own result unchanged.
        /// </summary>
        public static bool TryReleaseRecursiveLock(ISequence sequence)
        {
            return sequence.TryReleaseRecursiveLock();
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition
{
    public static class ElectronicReportExtensions
    {
        /// <summary>
        /// Forwards to the report's own Lock, so a null report throws NullReferenceException.
        /// </summary>
        public static void Lock(IElectronicReport electronicReport)
        {
            electronicReport.Lock();
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportView.Wizard
{
    public partial class ElectronicReportCreationWizardForm
    {
        /// <summary>
        /// Chains to the three-argument constructor, passing null for the last two arguments.
        /// </summary>
        public ElectronicReportCreationWizardForm(IParentItem parentItem)
            : this(parentItem, null, null)
        {
        }

        /// <summary>
        /// Reads and writes the form's caption.
        /// </summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
