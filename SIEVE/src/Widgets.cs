using System;
using System.Collections;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using DBAccess;
using Fiona.Commons;
using SIEVE.Commons;
using SIEVE.Data;

namespace SIEVE.Commons
{
    /// <summary>How a workflow step ended.</summary>
    public class ControlWidgetEventArg : EventArgs
    {
        public enum ResultCode { OK, ERROR, CANCELLED }

        public ControlWidgetEventArg(ResultCode outcome) { Outcome = outcome; }

        public ResultCode Outcome { get; private set; }
    }

    /// <summary>
    /// One step of the workflow (align, frame, identify, extract): a panel with its run button. Run
    /// does the step on the open experiment database, stores its state and report there, and tells
    /// the window through ControlEvent once the caller's event has returned.
    /// </summary>
    public class ControlWidget : UserControl
    {
        public delegate void ControlWidgetEventHandler(object sender, ControlWidgetEventArg e);

        public event ControlWidgetEventHandler ControlEvent;

        private readonly Button m_run = new Button { Dock = DockStyle.Top, Enabled = false };
        private string m_title = string.Empty;

        public ControlWidget()
        {
            m_run.Click += (s, e) => Run();
            Controls.Add(m_run);
        }

        public string RPTitle
        {
            get { return m_title; }
            set { m_title = value ?? string.Empty; m_run.Text = "Run " + m_title; }
        }

        public bool RPEnable { get { return m_run.Enabled; } set { m_run.Enabled = value; } }
        public bool Rerun { get; set; }
        public string LogHTML { get; set; }
        public string ProgressOverallText { get; set; }
        public string ProgressTaskText { get; set; }
        [Browsable(false)]
        public Experiment Configuration { get; set; }
        [Browsable(false)]
        public DbConnection DBConnection { get; set; }

        /// <summary>The step's name in the database's project states.</summary>
        protected virtual string StepName { get { return RPTitle; } }

        public void Initialize(DbConnection conn, Experiment config)
        {
            DBConnection = conn;
            Configuration = config;
            RPEnable = conn != null && config != null;
        }

        public void Run()
        {
            ControlWidgetEventArg.ResultCode outcome;
            try
            {
                if (DBConnection == null || Configuration == null)
                    throw new InvalidOperationException("No experiment is open.");
                PopulateFrame pf = new PopulateFrame(DBConnection);
                string report = Process(pf);
                pf.setOutputDetails(StepName, report);
                pf.setProjectState(StepName, "DONE");
                LogHTML = report;
                Logger.Instance.Info(RPTitle + " done for " + Configuration.Name);
                outcome = ControlWidgetEventArg.ResultCode.OK;
            }
            catch (Exception ex)
            {
                LogHTML = "<html><em>" + RPTitle + "</em><br>" + ex.Message + "</html>";
                Logger.Instance.Error(RPTitle + ": " + ex.Message);
                outcome = ControlWidgetEventArg.ResultCode.ERROR;
            }
            SynchronizationContext context = SynchronizationContext.Current;
            if (context != null)
                context.Post(state => OnControlEvent(outcome), null);
            else
                OnControlEvent(outcome);
        }

        protected void OnControlEvent(ControlWidgetEventArg.ResultCode outcome)
        {
            ControlEvent?.Invoke(this, new ControlWidgetEventArg(outcome));
        }

        /// <summary>Does the step on the experiment's raw files and returns its report.</summary>
        protected virtual string Process(PopulateFrame pf)
        {
            foreach (Rawfile raw in Configuration.Rawfiles)
                if (!File.Exists(DatabaseAccessWrapper.LocalPath(raw.FullName)))
                    throw new FileNotFoundException("Raw file \"" + raw.FullName + "\" not found.");
            return "<html><em>" + RPTitle + "</em><br>" + Configuration.Name + ": " + Configuration.Rawfiles.Count + " raw file(s)</html>";
        }
    }
}

namespace SIEVE.ControlLibrary
{
    /// <summary>
    /// Aligns the raw files in time against the first (the reference): each file's shift is the lag at which its
    /// base-peak chromatogram correlates best with the reference's (table Alignment).
    /// </summary>
    public class AlignControl : ControlWidget
    {
        protected override string StepName { get { return "TimeAlign"; } }

        protected override string Process(PopulateFrame pf)
        {
            base.Process(pf);
            List<RawData> files = RawData.Load(Configuration, null);
            using (DbTransaction tx = DBConnection.BeginTransaction())
            {
                Sql.Exec(DBConnection, tx, "DELETE FROM Alignment");
                foreach (RawData file in files)
                {
                    double correlation = 1;
                    file.Shift = file == files[0] ? 0 : Aligner.Shift(files[0], file, Configuration.MaxRTShift, out correlation);
                    Sql.Exec(DBConnection, tx, "INSERT INTO Alignment (RawID, Name, Shift, Correlation) VALUES (?, ?, ?, ?)",
                        file.RawID, file.Raw.Name, file.Shift, Sql.Value(correlation));
                }
                tx.Commit();
            }
            return SIEVE.Data.Alignment.AlignmentReport.Html(DBConnection);
        }
    }

    /// <summary>Builds the frames (m/z and retention-time windows) of the aligned files, with ratios and p-values.</summary>
    public class FrameControl : ControlWidget
    {
        protected override string StepName { get { return "Frame"; } }

        protected override string Process(PopulateFrame pf)
        {
            base.Process(pf);
            List<RawData> files = RawData.Load(Configuration, DBConnection);
            List<Frame> frames = Framer.Build(files, Configuration);
            Framer.Save(DBConnection, frames);
            pf.createFilteredFrames();
            string[] conditions = files.Select(f => f.Condition).Distinct().ToArray();
            return "<html><em>Frame</em><br>" + frames.Count + " frame(s) in " + files.Count + " raw file(s)" +
                (conditions.Length > 1 ? "; ratio " + conditions[1] + "/" + conditions[0] + ", " +
                frames.Count(f => f.PValue < 0.05) + " frame(s) with p-value below 0.05" : string.Empty) + "</html>";
        }
    }

    /// <summary>
    /// Identifies the frames: the experiment's search report (if it names one) is imported, and the imported
    /// results are matched to the frames by m/z and retention time.
    /// </summary>
    public class SearchControl : ControlWidget
    {
        protected override string StepName { get { return "Search"; } }

        protected override string Process(PopulateFrame pf)
        {
            base.Process(pf);
            if (!string.IsNullOrEmpty(Configuration.SearchReport))
                DBAccess.FormPDImport.Import(DBConnection, DatabaseAccessWrapper.LocalPath(Configuration.SearchReport));
            int results, frames;
            int matched = Identifier.Match(DBConnection, Configuration, out results, out frames);
            return "<html><em>Identify</em><br>" + matched + " of " + results + " search result(s) matched to " + frames + " frame(s)</html>";
        }
    }

    /// <summary>Component extraction or analysis for the component-extraction algorithm.</summary>
    public class CEControlPanel : ControlWidget
    {
        public enum Function { Extract, Analyze }

        public Function Functionality { get; set; }

        protected override string StepName { get { return Functionality == Function.Extract ? "EXTRACT" : "ANALYZE"; } }
    }

    /// <summary>A titled panel of the main window.</summary>
    public class FancyPanel : Panel
    {
        private readonly Label m_title = new Label { Dock = DockStyle.Top, Height = 20 };

        public FancyPanel() { Controls.Add(m_title); }

        public string RPTitle { get { return m_title.Text; } set { m_title.Text = value; } }
    }

    /// <summary>The help mark beside a panel; its id names the help topic, shown as its tool tip.</summary>
    public class OnlineHelp : Label
    {
        public enum HColor { Light, Blue, Dark }

        private readonly ToolTip m_tip = new ToolTip();
        private string m_id;

        public OnlineHelp() { Text = "?"; }

        public HColor Scheme { get; set; }

        public string OnlineId
        {
            get { return m_id; }
            set { m_id = value; m_tip.SetToolTip(this, "Help topic " + value); }
        }
    }

    /// <summary>A run panel: a step's title, its run state and log.</summary>
    public class RunPanel : FancyPanel
    {
        public bool RPEnable { get { return Enabled; } set { Enabled = value; } }
        public bool Rerun { get; set; }
        public string Log { get; set; }
    }

    /// <summary>Shows the processor count and the memory this process uses.</summary>
    public class ResourceMonitor : Label
    {
        public ResourceMonitor()
        {
            Text = Environment.ProcessorCount + " CPU(s), " + (System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 >> 20) + " MB";
        }
    }

    /// <summary>
    /// A property grid that shows only the properties having one of the browsable attributes (e.g. the
    /// categories a tab shows) or named among the browsable properties, less the hidden ones. Edits go to
    /// the selected object itself.
    /// </summary>
    public class FilteredPropertyGrid : PropertyGrid
    {
        private object m_selected;
        private AttributeCollection m_browsable;
        private AttributeCollection m_hidden;
        private string[] m_browsableProperties;
        private string[] m_hiddenProperties;

        public new object SelectedObject { get { return m_selected; } set { m_selected = value; Refilter(); } }
        public new AttributeCollection BrowsableAttributes { get { return m_browsable; } set { m_browsable = value; Refilter(); } }
        public AttributeCollection HiddenAttributes { get { return m_hidden; } set { m_hidden = value; Refilter(); } }
        public string[] BrowsableProperties { get { return m_browsableProperties; } set { m_browsableProperties = value; Refilter(); } }
        public string[] HiddenProperties { get { return m_hiddenProperties; } set { m_hiddenProperties = value; Refilter(); } }
        public object Diagram { get; set; }

        private bool Shows(PropertyDescriptor p)
        {
            bool any = (m_browsable == null || m_browsable.Count == 0) && (m_browsableProperties == null || m_browsableProperties.Length == 0);
            bool browsable = any || (m_browsable != null && m_browsable.Cast<Attribute>().Any(a => p.Attributes.Contains(a))) ||
                (m_browsableProperties != null && m_browsableProperties.Contains(p.Name));
            bool hidden = (m_hidden != null && m_hidden.Cast<Attribute>().Any(a => p.Attributes.Contains(a))) ||
                (m_hiddenProperties != null && m_hiddenProperties.Contains(p.Name));
            return p.IsBrowsable && browsable && !hidden;
        }

        private void Refilter()
        {
            base.SelectedObject = m_selected == null ? null : new FilteredObject(m_selected,
                TypeDescriptor.GetProperties(m_selected).Cast<PropertyDescriptor>().Where(Shows).ToArray());
        }

        private class FilteredObject : CustomTypeDescriptor
        {
            private readonly PropertyDescriptorCollection m_properties;

            public FilteredObject(object target, PropertyDescriptor[] shown)
                : base(TypeDescriptor.GetProvider(target).GetTypeDescriptor(target))
            {
                m_properties = new PropertyDescriptorCollection(shown.Select(p => (PropertyDescriptor)new OnTarget(p, target)).ToArray());
            }

            public override PropertyDescriptorCollection GetProperties() { return m_properties; }
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return m_properties; }
        }

        /// <summary>A property of the selected object, read and written there whatever component the grid passes.</summary>
        private class OnTarget : PropertyDescriptor
        {
            private readonly PropertyDescriptor m_inner;
            private readonly object m_target;

            public OnTarget(PropertyDescriptor inner, object target) : base(inner) { m_inner = inner; m_target = target; }

            public override Type ComponentType { get { return m_inner.ComponentType; } }
            public override bool IsReadOnly { get { return m_inner.IsReadOnly; } }
            public override Type PropertyType { get { return m_inner.PropertyType; } }
            public override bool CanResetValue(object component) { return m_inner.CanResetValue(m_target); }
            public override object GetValue(object component) { return m_inner.GetValue(m_target); }
            public override void ResetValue(object component) { m_inner.ResetValue(m_target); }
            public override void SetValue(object component, object value) { m_inner.SetValue(m_target, value); }
            public override bool ShouldSerializeValue(object component) { return m_inner.ShouldSerializeValue(m_target); }
        }
    }

    /// <summary>A view of the open experiment: its name and which steps are done.</summary>
    public class ExperimentView : UserControl, IComponentSink
    {
        private readonly Label m_text = new Label { Dock = DockStyle.Fill };

        public ExperimentView() { Controls.Add(m_text); }

        public virtual void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            m_text.Text = (e.Config != null ? e.Config.Name : string.Empty) + (e.IsAligned ? " aligned" : string.Empty) +
                (e.IsFramed ? " framed" : string.Empty) + (e.IsSearched ? " identified" : string.Empty);
        }

        public virtual void HandleCloseEvent(object sender, SIEVEEventObj e) { m_text.Text = string.Empty; }
    }

    public class Basepeaks : ExperimentView { }
    public class RICView : ExperimentView { }
    public class ScatterPlotFrameSelector : ExperimentView { }
    public class Identification : ExperimentView { }
    public class ChemSpiderResults : ExperimentView { }
    public class MZLookupResults : ExperimentView { }
    public class PathwayView : ExperimentView { }
    public class SIEVEStatusBar : ExperimentView { }

    /// <summary>
    /// The frame filter panel: one row a filter (largest p-value, least fold change, least average intensity,
    /// largest CV); applying it stores the filters set, rebuilds FilteredFrames and tells the window.
    /// </summary>
    public class FrameFilter : ExperimentView, IFilterSource
    {
        private Experiment m_config;
        private DbConnection m_conn;
        private readonly DataGridView m_filters = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };

        public event EventHandler<SIEVEEventObj> FilterEvent;

        public FrameFilter()
        {
            m_filters.Columns.Add("Filter", "Filter");
            m_filters.Columns.Add("Value", "Value");
            m_filters.Columns[0].ReadOnly = true;
            foreach (string[] filter in PopulateFrame.FrameFilters)
                m_filters.Rows.Add(filter[0], string.Empty);
            Button apply = new Button { Text = "Apply filter", Dock = DockStyle.Bottom };
            apply.Click += (s, e) => Apply();
            Controls.Add(m_filters);
            Controls.Add(apply);
        }

        /// <summary>Sets a filter's value (null clears it) as a user types it in the panel.</summary>
        public void SetFilter(string name, double? value)
        {
            foreach (DataGridViewRow row in m_filters.Rows)
                if ((string)row.Cells[0].Value == name)
                    row.Cells[1].Value = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        public override void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            base.HandleOpenEvent(sender, e);
            m_config = e.Config;
            m_conn = e.SQLConn;
        }

        public void Apply()
        {
            if (m_config == null)
                return;
            if (m_conn != null)
            {
                PopulateFrame pf = new PopulateFrame(m_conn);
                foreach (DataGridViewRow row in m_filters.Rows)
                {
                    double value;
                    pf.setFrameFilter((string)row.Cells[0].Value, double.TryParse(Convert.ToString(row.Cells[1].Value), NumberStyles.Float,
                        CultureInfo.InvariantCulture, out value) ? value : (double?)null);
                }
                pf.createFilteredFrames();
            }
            FilterEvent?.Invoke(this, new SIEVEEventObj(SIEVEEventObj.EvtType.EVT_STATSUPDATED) { Config = m_config, SQLConn = m_conn });
        }
    }

    /// <summary>Joins the window's events to its views, filter panels and the given receivers.</summary>
    public class Framework
    {
        public void RegisterComponentEvent(IComponentSource source, Control.ControlCollection controls, ArrayList receivers)
        {
            foreach (Control control in controls)
            {
                Register(source, control);
                RegisterComponentEvent(source, control.Controls, new ArrayList());
            }
            foreach (object receiver in receivers)
                Register(source, receiver);
        }

        private static void Register(IComponentSource source, object receiver)
        {
            IComponentSink sink = receiver as IComponentSink;
            if (sink != null)
            {
                source.OpenEvent += sink.HandleOpenEvent;
                source.CloseEvent += sink.HandleCloseEvent;
            }
            IFilterSource filters = receiver as IFilterSource;
            IFilterSink window = source as IFilterSink;
            if (filters != null && window != null)
                filters.FilterEvent += window.HandleFilterEvent;
        }
    }
}
