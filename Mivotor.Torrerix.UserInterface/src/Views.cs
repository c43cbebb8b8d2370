using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.UserInterface.VisualComponents.Qualification
{
    /// <summary>
    /// A qualification run: it stores its run as a sequence with the report and tells which.
    /// </summary>
    public abstract class QualificationBase
    {
        protected QualificationBase(IWin32Window owner)
        {
            Owner = owner;
        }

        protected IWin32Window Owner { get; private set; }

        public event EventHandler<DataItemEventArgs> DataItemGenerated;

        protected abstract string Title { get; }

        /// <summary>
        /// Asks for the folder to store the report in and stores it there.
        /// </summary>
        public void PerformQualification()
        {
            using (var dialog = new Form { Text = Title, ClientSize = new Size(420, 120), StartPosition = FormStartPosition.CenterParent })
            {
                var target = new TextBox { Dock = DockStyle.Top, Name = "m_TextTarget" };
                var run = new Button { Text = "Run", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dialog.Controls.Add(target);
                dialog.Controls.Add(new Label { Text = "Store the report in (folder URL):", Dock = DockStyle.Top });
                dialog.Controls.Add(run);
                dialog.AcceptButton = run;
                IItemContainer folder;
                if (dialog.ShowDialog(Owner) != DialogResult.OK || !ItemCache.TryGetItem(new Uri(target.Text), out folder))
                {
                    return;
                }
                // the run is a sequence of its own that holds the report
                var sequence = (IItemContainer)folder.CreateItem(ItemTypeId.Sequence, Title + " " + DateTime.Now.ToString("yyyyMMdd-HHmmss"));
                sequence.CreateItem(ItemTypeId.ReportDefinition, Title);
                EventHandler<DataItemEventArgs> handler = DataItemGenerated;
                if (handler != null)
                {
                    handler(this, new DataItemEventArgs(sequence));
                }
            }
        }
    }

    public class StationQualification : QualificationBase
    {
        public StationQualification(IWin32Window owner)
            : base(owner)
        {
        }

        protected override string Title
        {
            get { return "Station Qualification"; }
        }
    }

    public class InstrumentQualification : QualificationBase
    {
        public InstrumentQualification(IWin32Window owner)
            : base(owner)
        {
        }

        protected override string Title
        {
            get { return "Instrument Qualification"; }
        }

        /// <summary>
        /// Reads the parent of a generated report again, so the report shows.
        /// </summary>
        public static void ReloadDataItem(Uri dataItemUri)
        {
            Mivotor.Torrerix.Functionality.DataItemUtilities.DataItemExtensions.ReloadParentUri(dataItemUri);
        }
    }
}

namespace Mivotor.Torrerix.VirtualColumn
{
    /// <summary>
    /// Defines a virtual column: a named formula over the columns of a view.
    /// </summary>
    public class VirtualColumnForm : Form
    {
        public VirtualColumnForm()
        {
            Text = "Virtual Column";
            ClientSize = new Size(420, 160);
            var name = new TextBox { Dock = DockStyle.Top, Name = "m_TextName" };
            var formula = new TextBox { Dock = DockStyle.Top, Name = "m_TextFormula" };
            Controls.Add(formula);
            Controls.Add(new Label { Text = "Formula:", Dock = DockStyle.Top });
            Controls.Add(name);
            Controls.Add(new Label { Text = "Name:", Dock = DockStyle.Top });
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom };
            close.Click += (sender, e) => Close();
            Controls.Add(close);
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.PanelManagement
{
    /// <summary>
    /// A store of instrument panels; its id is the host name of its panel URIs.
    /// </summary>
    public sealed class PanelStorageManager
    {
        private PanelStorageManager(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public static readonly PanelStorageManager Cache = new PanelStorageManager("panelcache");
        public static readonly PanelStorageManager Default = new PanelStorageManager("paneldefault");
        public static readonly PanelStorageManager Domain = new PanelStorageManager("paneldomain");
        public static readonly PanelStorageManager Local = new PanelStorageManager("panellocal");
    }

    public static class CustomStorageManager
    {
        public const string CustomId = "panelcustom";
    }

    public static class SinglePanelData
    {
        /// <summary>
        /// The URI of a single panel of the given name.
        /// </summary>
        public static string PanelAddress(string name)
        {
            return "panel://panelsingle/" + Uri.EscapeDataString(name);
        }
    }
}

namespace Mivotor.ObjectAuditTrail
{
    /// <summary>
    /// The windows that show the audit trails of items.
    /// </summary>
    public class ObjectAudittrailViewManager
    {
        private readonly List<Form> m_Views = new List<Form>();

        public Form ShowView(IDataItem item)
        {
            var view = new Form { Text = "Audit Trail - " + item.Name };
            view.FormClosed += (sender, e) => m_Views.Remove((Form)sender);
            m_Views.Add(view);
            view.Show();
            return view;
        }

        public void CloseAll()
        {
            foreach (Form view in m_Views.ToList())
            {
                view.Close();
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.DataTypeControls.ObjectAudittrail
{
    using Mivotor.ObjectAuditTrail;

    /// <summary>
    /// The audit trails of data items as the console opens them.
    /// </summary>
    public sealed class ObjectAudittrail
    {
        private static readonly ObjectAudittrail s_Instance = new ObjectAudittrail();
        private ObjectAudittrailViewManager m_ViewManager;

        public static ObjectAudittrail Instance
        {
            get { return s_Instance; }
        }

        public void Initialize(ObjectAudittrailViewManager viewManager)
        {
            m_ViewManager = viewManager;
        }

        public void ShowAudittrail(IDataItem item)
        {
            if (m_ViewManager != null)
            {
                m_ViewManager.ShowView(item);
            }
        }

        public void CloseAllOpenViews()
        {
            if (m_ViewManager != null)
            {
                m_ViewManager.CloseAll();
            }
        }
    }
}

namespace Mivotor.Torrerix.Evaluation.Chromatogram.Cache
{
    public enum ChromatogramCacheMode
    {
        None,
        Memory,
        Disk,
    }

    public static class ChromatogramCacheManager
    {
        public static ChromatogramCacheMode InitialDefaultCacheMode { get; set; } = ChromatogramCacheMode.Memory;

        /// <summary>
        /// The mode the appSetting <paramref name="key"/> names; null when it names none.
        /// </summary>
        public static ChromatogramCacheMode? TryGetModeFromAppConfig(string key)
        {
            ChromatogramCacheMode mode;
            string value = System.Configuration.ConfigurationManager.AppSettings[key];
            return Enum.TryParse(value, true, out mode) ? mode : (ChromatogramCacheMode?)null;
        }
    }

    /// <summary>
    /// The signals read for chromatograms, kept while the program runs.
    /// </summary>
    public static class SignalCache
    {
        private static readonly Dictionary<Uri, object> s_Signals = new Dictionary<Uri, object>();

        public static void Add(Uri signal, object data)
        {
            lock (s_Signals)
            {
                s_Signals[signal] = data;
            }
        }

        public static void Dispose()
        {
            lock (s_Signals)
            {
                foreach (IDisposable data in s_Signals.Values.OfType<IDisposable>())
                {
                    data.Dispose();
                }
                s_Signals.Clear();
            }
        }
    }
}

namespace Mivotor.Torrerix.Data.Queries
{
    /// <summary>
    /// The background tasks that read injections for the views; ended with the program.
    /// </summary>
    public static class InjectionTaskMaster
    {
        private static CancellationTokenSource s_Cancellation = new CancellationTokenSource();

        public static CancellationToken Token
        {
            get { return s_Cancellation.Token; }
        }

        public static void Terminate()
        {
            s_Cancellation.Cancel();
            s_Cancellation = new CancellationTokenSource();
        }
    }

    /// <summary>
    /// The sequences the client watches while they run.
    /// </summary>
    public static class RunningSequencesTracker
    {
        private static readonly HashSet<Uri> s_Tracked = new HashSet<Uri>();

        public static void Track(Uri sequence)
        {
            lock (s_Tracked)
            {
                s_Tracked.Add(sequence);
            }
        }

        public static IEnumerable<Uri> Tracked
        {
            get
            {
                lock (s_Tracked)
                {
                    return s_Tracked.ToList();
                }
            }
        }

        public static void Terminate()
        {
            lock (s_Tracked)
            {
                s_Tracked.Clear();
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    /// <summary>
    /// Brings a modal dialog back to the front while the user clicks on windows it blocks.
    /// </summary>
    public static class ModalityReminder
    {
        private static System.Windows.Forms.Timer s_Timer;

        public static void StartChecking()
        {
            if (s_Timer != null)
            {
                return;
            }
            s_Timer = new System.Windows.Forms.Timer { Interval = 1000 };
            s_Timer.Tick += (sender, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible);
                if (modal != null && Form.ActiveForm != modal && Form.ActiveForm != null && !Form.ActiveForm.Enabled)
                {
                    modal.Activate();
                }
            };
            s_Timer.Start();
        }

        public static void StopChecking()
        {
            if (s_Timer != null)
            {
                s_Timer.Dispose();
                s_Timer = null;
            }
        }
    }
}
