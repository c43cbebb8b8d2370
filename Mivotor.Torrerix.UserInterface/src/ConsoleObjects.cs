/*
 * Defines the objects that fill the console's panes: each pairs a Windows Forms control, built
 * lazily, with the set of features it answers to, and reacts to the shared console environment.
 * Controls push their selection into the environment as the selected data item, instrument or
 * eWorkflow. The view objects subscribe to the environment's change events and redraw, so a
 * selection in a navigator reaches its view without either object knowing the other. Commands
 * arrive through InvokeFeature with loosely typed arguments, which each object picks apart by
 * type, and status goes back through QueryStatus. Objects also reach each other through the
 * environment, as the eWorkflow navigator does when it hands eWorkflow files to the data
 * navigator's import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.DataViews;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.UserInterface.InstrumentControls;

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    /// <summary>
    /// A console object: a control in one of the console's panes with the features it offers.
    /// </summary>
    public abstract class ConsoleObjectBase : IConsoleObject
    {
        /// <summary>
        /// The features given to the constructor. IsFeatureSupported searches them linearly, so an
        /// object built with none reports every feature as unsupported.
        /// </summary>
        private readonly ConsoleFeatures[] m_Features;
        private Control m_Control;

        protected ConsoleObjectBase(IConsoleEnvironment environment, ConsoleObjectId objectId, params ConsoleFeatures[] features)
        {
            Environment = environment;
            ObjectId = objectId;
            m_Features = features;
        }

        protected IConsoleEnvironment Environment { get; private set; }

        public ConsoleObjectId ObjectId { get; private set; }

        /// <summary>
        /// The control is built on first access and cached, so CreateControl runs at most once per
        /// object. Any member that reads Control, including the environment event handlers in
        /// subclasses, builds it if it does not exist yet.
        /// </summary>
        public Control Control
        {
            get { return m_Control ?? (m_Control = CreateControl()); }
        }

        protected abstract Control CreateControl();

        public virtual bool IsFeatureSupported(ConsoleFeatures feature)
        {
            return m_Features.Contains(feature);
        }

        /// <summary>
        /// These are the defaults for objects that handle no commands: InvokeFeature ignores
        /// everything, QueryStatus answers null and CanClose always allows closing.
        /// </summary>
        public virtual void InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
        }

        public virtual object QueryStatus(ConsoleObjectStatus status, params object[] arguments)
        {
            return null;
        }

        public virtual bool CanClose(CloseReason reason)
        {
            return true;
        }
    }

    /// <summary>
    /// The data navigator: the tree of the data vaults with their folders and items. Selecting a node makes its
    /// item the console's selected data item.
    /// </summary>
    public partial class DataNavigatorConsoleObject : ConsoleObjectBase
    {
        public DataNavigatorConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.MainData, ConsoleFeatures.Refresh, ConsoleFeatures.RefreshData, ConsoleFeatures.SelectItem,
                   ConsoleFeatures.OpenFile, ConsoleFeatures.Import)
        {
        }

        public event EventHandler<ImportSelectedEventArgs> OnImportSelected;

        public DataTreeView TreeView
        {
            get { return (DataTreeView)Control; }
        }

        protected override Control CreateControl()
        {
            var tree = new DataTreeView { Name = "DataTreeView" };
            // A cleared selection (null node), or a node whose Tag is not an IDataItem, sets the
            // console's selected data item to null.
            tree.AfterSelect += (sender, e) => Environment.SelectedDataItem = e.Node == null ? null : e.Node.Tag as IDataItem;
            tree.AfterLabelEdit += OnAfterLabelEdit;
            return tree;
        }

        /// <summary>
        /// Cases are tried in order. The guarded Import and OpenFile cases must stay above the
        /// plain OpenFile/Import case at the end, which takes whatever their conditions reject.
        /// </summary>
        public override void InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
            switch (feature)
            {
                case ConsoleFeatures.Refresh:
                case ConsoleFeatures.RefreshData:
                    TreeView.Reload();
                    break;
                case ConsoleFeatures.SelectItem:
                    // An IDataItem argument wins. Only without one is the first Uri argument used,
                    // and with neither, nothing is selected.
                    var item = arguments.OfType<IDataItem>().FirstOrDefault();
                    Uri url = item != null ? item.Url : arguments.OfType<Uri>().FirstOrDefault();
                    if (url != null)
                    {
                        TreeView.SelectItem(url);
                    }
                    break;
                case ConsoleFeatures.NewFolder:
                case ConsoleFeatures.Rename:
                case ConsoleFeatures.Delete:
                case ConsoleFeatures.Undo:
                case ConsoleFeatures.Redo:
                case ConsoleFeatures.Cut:
                case ConsoleFeatures.Copy:
                case ConsoleFeatures.Paste:
                case ConsoleFeatures.SaveAs:
                case ConsoleFeatures.SpectralLibraryNew:
                case ConsoleFeatures.ViewSettingControlNew:
                case ConsoleFeatures.NewQueryDefinition:
                    InvokeEdit(feature, arguments);
                    break;
                // A string[] as the first argument is a batch of backups. It is restored into the
                // first IDataItem among the arguments, or with null when there is none; this is
                // the form in which the eWorkflow navigator forwards its files.
                case ConsoleFeatures.Import when arguments.FirstOrDefault() is string[]:
                    RestoreBackups((string[])arguments[0], arguments.OfType<IDataItem>().FirstOrDefault());
                    break;
                // Only a single string ending in .cmbx or .cmb, in any letter case, is restored as
                // a backup. For example, "Run.CMB" matches, while "run.csv" falls through to the
                // import event below.
                case ConsoleFeatures.OpenFile when arguments.FirstOrDefault() is string backup
                    && (backup.EndsWith(".cmbx", StringComparison.OrdinalIgnoreCase) || backup.EndsWith(".cmb", StringComparison.OrdinalIgnoreCase)):
                    RestoreBackups(new[] { backup }, null);
                    break;
                case ConsoleFeatures.Export:
                    BackUp();
                    break;
                case ConsoleFeatures.ImportExternalData:
                    ImportExternalData();
                    break;
                case ConsoleFeatures.OpenFile:
                case ConsoleFeatures.Import:
                    // The handler is copied into a local before the null check, so an unsubscribe
                    // between the check and the call cannot leave a null to invoke. Without a
                    // string argument or without subscribers, the command is dropped.
                    string file = arguments.OfType<string>().FirstOrDefault();
                    EventHandler<ImportSelectedEventArgs> handler = OnImportSelected;
                    if (file != null && handler != null)
                    {
                        handler(this, new ImportSelectedEventArgs(file));
                    }
                    break;
            }
        }

        public override object QueryStatus(ConsoleObjectStatus status, params object[] arguments)
        {
            switch (status)
            {
                case ConsoleObjectStatus.SelectedUrl:
                    // SelectedUrl always yields an array, empty when nothing is selected, so
                    // callers can enumerate it without a null check. The other statuses answer
                    // null when nothing is selected or the status is not handled.
                    return Environment.SelectedDataItem == null ? new Uri[0] : new[] { Environment.SelectedDataItem.Url };
                case ConsoleObjectStatus.SelectedDataSource:
                    return Environment.SelectedDataItem == null ? null : Environment.SelectedDataItem.DataSource;
                case ConsoleObjectStatus.NavigationReactsOnCurrentState:
                    return true;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// The data view: the items of the selected folder, sequence or vault in a list.
    /// </summary>
    public class DataViewConsoleObject : ConsoleObjectBase
    {
        /// <summary>
        /// The item last passed to Show, whose URL QueryStatus reports. It stays set even when the
        /// item has no children to list.
        /// </summary>
        private IDataItem m_Shown;

        public DataViewConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.MainDataView, ConsoleFeatures.Refresh, ConsoleFeatures.RefreshView, ConsoleFeatures.RefreshData)
        {
            // Registered at construction, so the list follows every change of the selected data
            // item. The first such change also builds the control through Show.
            environment.SelectedDataItemChanged += (sender, e) => Show(Environment.SelectedDataItem);
        }

        protected override Control CreateControl()
        {
            var list = new ListView { View = View.Details, FullRowSelect = true, Name = "DataView" };
            list.Columns.Add("Name", 240);
            list.Columns.Add("Type", 160);
            return list;
        }

        public override void InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
            if (feature == ConsoleFeatures.Refresh || feature == ConsoleFeatures.RefreshView || feature == ConsoleFeatures.RefreshData)
            {
                Show(Environment.SelectedDataItem);
            }
        }

        private void Show(IDataItem item)
        {
            m_Shown = item;
            var list = (ListView)Control;
            // BeginUpdate and EndUpdate hold off redrawing while the rows are replaced. An item
            // that is not an IParentItem leaves the list empty.
            list.BeginUpdate();
            list.Items.Clear();
            var parent = item as IParentItem;
            if (parent != null)
            {
                foreach (IDataItem child in parent.Children)
                {
                    // Each row keeps its child in Tag. The second column uses the data tree's kind
                    // text, so both controls name kinds alike.
                    list.Items.Add(new ListViewItem(new[] { child.Name, DataTreeView.KindOf(child) }) { Tag = child });
                }
            }
            list.EndUpdate();
        }

        public override object QueryStatus(ConsoleObjectStatus status, params object[] arguments)
        {
            // Unlike the data navigator, this answers null rather than an empty array when nothing
            // is shown or another status is asked.
            return status == ConsoleObjectStatus.SelectedUrl && m_Shown != null ? new[] { m_Shown.Url } : null;
        }
    }

    /// <summary>
    /// The instrument navigator: the instruments of the instrument controllers that discovery names.
    /// </summary>
    public class InstrumentNavigatorConsoleObject : ConsoleObjectBase
    {
        public InstrumentNavigatorConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.InstrumentNavigator, ConsoleFeatures.Refresh, ConsoleFeatures.SelectItem)
        {
        }

        protected override Control CreateControl()
        {
            var list = new ListBox { Name = "InstrumentList", DisplayMember = "Name" };
            // Selecting a row publishes its InstrumentListItem to the environment, which drives
            // the instrument view. Clearing the selection publishes null.
            list.SelectedIndexChanged += (sender, e) => Environment.SelectedInstrumentListItem = list.SelectedItem as InstrumentListItem;
            Fill(list);
            return list;
        }

        private static void Fill(ListBox list)
        {
            list.Items.Clear();
            // A new InstrumentAccess is built on every fill. The completion handler is attached
            // before Initialize, so a completion raised during that call is not missed.
            var access = new InstrumentAccess();
            // the instruments are listed in the background: their list is read once it is complete
            using (var listed = new System.Threading.ManualResetEventSlim())
            {
                access.InitializationComplete += (sender, e) => listed.Set();
                access.Initialize();
                // Waits at most 10 seconds. After a timeout, the list holds whatever the access
                // has in Instruments at that moment, possibly nothing.
                listed.Wait(TimeSpan.FromSeconds(10));
            }
            foreach (IInstrument instrument in access.Instruments)
            {
                list.Items.Add(new InstrumentListItem(instrument));
            }
        }

        public override void InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
            var list = (ListBox)Control;
            if (feature == ConsoleFeatures.Refresh)
            {
                Fill(list);
            }
            else if (feature == ConsoleFeatures.SelectItem)
            {
                Uri url = arguments.OfType<Uri>().FirstOrDefault();
                // Every row is an InstrumentListItem, so the Cast holds. When no row matches, or
                // no Uri is passed, the selection is set to null and cleared.
                list.SelectedItem = list.Items.Cast<InstrumentListItem>().FirstOrDefault(item => InstrumentListItem.IsUriMatch(item.Uri, url));
            }
        }
    }

    /// <summary>
    /// The view of the selected instrument: its controller, run state and queue; a panel file (.panx, an XML document
    /// whose root names its instrument: &lt;Panel Instrument="instrument://host/name"&gt;) opens on its instrument.
    /// </summary>
    public class InstrumentViewConsoleObject : ConsoleObjectBase
    {
        private string m_Panel;

        public InstrumentViewConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.InstrumentViewAndSetup, ConsoleFeatures.Refresh, ConsoleFeatures.OpenFile)
        {
            environment.SelectedInstrumentListItemChanged += (sender, e) =>
            {
                // A panel name belongs to the instrument it was opened for, so any change of
                // instrument drops it before redrawing.
                m_Panel = null;
                Show();
            };
        }

        protected override Control CreateControl()
        {
            return new Label { Name = "InstrumentView", Dock = DockStyle.Fill };
        }

        private void Show()
        {
            InstrumentListItem item = Environment.SelectedInstrumentListItem;
            if (item != null)
            {
                // The instrument is refreshed before its RunState is read into the label.
                item.Instrument.Refresh();
            }
            // With panel "Main", the label reads "Panel Main: " followed by the item name, " on ",
            // the server name, ": " and the run state. Without a panel the prefix is left out, and
            // without a selection the label is empty.
            Control.Text = item == null ? string.Empty
                : (m_Panel == null ? string.Empty : "Panel " + m_Panel + ": ") + item.Name + " on " + item.Instrument.ServerName + ": " + item.Instrument.RunState;
        }

        public override void InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
            if (feature == ConsoleFeatures.Refresh)
            {
                Show();
            }
            else if (feature == ConsoleFeatures.OpenFile)
            {
                foreach (string file in arguments.OfType<string>())
                {
                    // The root's Instrument attribute is read as a string; a panel without it
                    // gives null, which makes the Uri constructor throw. The panel name is stored
                    // after navigating, because a resulting change of instrument clears m_Panel in
                    // the handler above. For "Setup.panx" the name becomes "Setup"; with several
                    // files, the label ends on the last one.
                    Environment.NavigateToItem(new Uri((string)System.Xml.Linq.XDocument.Load(file).Root.Attribute("Instrument")));
                    m_Panel = System.IO.Path.GetFileNameWithoutExtension(file);
                    Show();
                }
            }
        }
    }

    /// <summary>
    /// The eWorkflow navigator: the eWorkflows of the selected data vault (in its folders too, not in its recycle bin;
    /// of every vault of the data tree while none is selected). An eWorkflow file (.ewfx, an archive of the
    /// backup) is restored into the selected vault as the data tree restores backups.
    /// </summary>
    public class ProcedureNavigatorConsoleObject : ConsoleObjectBase
    {
        public ProcedureNavigatorConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.EworkflowNavigator, ConsoleFeatures.Refresh, ConsoleFeatures.SelectItem, ConsoleFeatures.OpenFile)
        {
        }

        protected override Control CreateControl()
        {
            var list = new ListBox { Name = "EworkflowList", DisplayMember = "Name" };
            // Selecting a row publishes it as the environment's selected eWorkflow.
            list.SelectedIndexChanged += (sender, e) => Environment.SelectedEworkflow = list.SelectedItem as IProcedure;
            Fill(list, null, false);
            return list;
        }

        /// <summary>
        /// Lists the eWorkflows of the vault of <paramref name="shown"/> (else of the selected data item; of every vault
        /// of the data tree while neither is), read again from the vaults when <paramref name="reread"/>.
        /// </summary>
        private void Fill(ListBox list, IProcedure shown, bool reread)
        {
            IDataItem item = shown ?? Environment.SelectedDataItem;
            if (!ItemCache.RootItem.DataSourceHosts.Any())
            {
                // The localhost host is requested when no host is known yet, before the vaults
                // below are enumerated.
                ItemCache.GetHost("localhost");
            }
            // For example, with a selected item in vault V only V is searched. With no item, or an
            // item without a data source, every vault of every known host is searched.
            IEnumerable<IDataSource> vaults = item != null && item.DataSource != null ? new[] { item.DataSource }
                : ItemCache.RootItem.DataSourceHosts.SelectMany(host => host.DataSources);
            list.Items.Clear();
            // ToArray forces the lazy query here, so the reloads and the recursive walk all happen
            // during this call.
            list.Items.AddRange(vaults.SelectMany(vault => EworkflowsOf(vault, reread)).ToArray<object>());
        }

        private static IEnumerable<IProcedure> EworkflowsOf(IParentItem parent, bool reread)
        {
            // Reload runs when this method is called, before the children are read. For nested
            // folders, that happens only as the returned sequence is enumerated.
            if (reread)
            {
                parent.Reload();
            }
            // Children are copied once, so the eWorkflow pass and the folder pass read the same
            // snapshot. This level's eWorkflows come first, then those of each folder, depth
            // first.
            List<IDataItem> children = parent.Children.ToList();
            return children.OfType<IProcedure>().Concat(children.OfType<IFolder>().Where(folder => !RecycleBin.IsRecycleBin(folder))
                .SelectMany(folder => EworkflowsOf(folder, reread)));
        }

        public override void InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
            var list = (ListBox)Control;
            if (feature == ConsoleFeatures.OpenFile)
            {
                // The file names go inside an explicit object[] as one string[] argument. Passed
                // directly, the string[] would itself become the params array, and the data
                // navigator's restoring Import case matches only a string[] first argument. No
                // target item is passed, so the restore gets null for it.
                Environment.GetConsoleObject(ConsoleObjectId.MainData).InvokeFeature(ConsoleFeatures.Import, new object[] { arguments.OfType<string>().ToArray() });
                return;
            }
            var procedure = arguments.OfType<IProcedure>().FirstOrDefault();
            if (feature == ConsoleFeatures.Refresh)
            {
                // Refresh ignores the arguments: it rereads the vaults of the selected eWorkflow
                // and selects it again. When no eWorkflow was selected, this leaves the selection
                // cleared.
                procedure = Environment.SelectedEworkflow;
                Fill(list, procedure, true);
                list.SelectedItem = procedure;
            }
            // An eWorkflow the walk does not find, such as one in a recycle bin, is added so it
            // can still be selected. Setting SelectedItem publishes it through the handler
            // attached in CreateControl.
            if (feature == ConsoleFeatures.SelectItem && procedure != null)
            {
                Fill(list, procedure, false);
                if (!list.Items.Contains(procedure))
                {
                    list.Items.Add(procedure);
                }
                list.SelectedItem = procedure;
            }
        }
    }

    /// <summary>
    /// The view of the selected eWorkflow, its editor: New eWorkflow creates one in the selected folder or vault and
    /// opens it.
    /// </summary>
    public class ProcedureViewConsoleObject : ConsoleObjectBase
    {
        public ProcedureViewConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.EworkflowView, ConsoleFeatures.Refresh, ConsoleFeatures.NewEworkflow)
        {
            // The label mirrors the name of the selected eWorkflow and empties when there is none.
            environment.SelectedEworkflowChanged += (sender, e) => Control.Text = Environment.SelectedEworkflow == null ? string.Empty : Environment.SelectedEworkflow.Name;
        }

        protected override Control CreateControl()
        {
            return new Label { Name = "EworkflowView", Dock = DockStyle.Fill };
        }

        public override void InvokeFeature(ConsoleFeatures feature, params object[] arguments)
        {
            if (feature != ConsoleFeatures.NewEworkflow)
            {
                return;
            }
            // The wizard is offered the selected parent item of type IFolder as its target. Only
            // on OK does the console navigate to the created item.
            using (var dialog = new CreateItemWizardForm("New eWorkflow", ItemTypeId.Procedure, ConsoleHelper.GetSelectedParentItem(Environment, typeof(IFolder)), "eWorkflow"))
            {
                if (dialog.ShowDialog(Control.FindForm()) == DialogResult.OK)
                {
                    Environment.NavigateToItem(dialog.CreatedItem.Url);
                }
            }
        }
    }

    /// <summary>
    /// Declares no features, so IsFeatureSupported is false for every feature and the base class's
    /// empty command handling applies. Its control is a named, empty panel.
    /// </summary>
    public class DashboardNavigatorConsoleObject : ConsoleObjectBase
    {
        public DashboardNavigatorConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.DashboardNavigator)
        {
        }

        protected override Control CreateControl()
        {
            return new Panel { Name = "DashboardNavigator" };
        }
    }

    /// <summary>
    /// Like the dashboard navigator, it supports no features and shows an empty named panel.
    /// </summary>
    public class DashboardConsoleObject : ConsoleObjectBase
    {
        public DashboardConsoleObject(IConsoleEnvironment environment)
            : base(environment, ConsoleObjectId.DashboardView)
        {
        }

        protected override Control CreateControl()
        {
            return new Panel { Name = "DashboardView" };
        }
    }
}
