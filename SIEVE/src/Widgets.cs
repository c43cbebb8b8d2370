/*
 * Builds the workflow step panels and the result views of the main window, and wires them to the
 * window's events. Each ControlWidget step runs on the open connection, stores its report and
 * state through PopulateFrame and then posts its outcome on the UI context. Views take open and
 * close events carrying the experiment, connection and done flags; the filter panel rebuilds
 * FilteredFrames and raises a filter event; the scatter plot raises the chosen frame ID, which the
 * chromatogram and identification views query. Framework.RegisterComponentEvent makes every
 * subscription by walking the control tree, and a second call would subscribe everything again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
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

        /// <summary>
        /// Stays disabled until Initialize gets both a connection and a configuration.
        /// </summary>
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
            // Null becomes empty, and the button text follows the title, e.g. "Align" shows "Run
            // Align".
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

        /// <summary>
        /// Runs on the caller's thread. Any exception from Process or the database writes becomes
        /// an ERROR outcome with its message in LogHTML, so DONE is stored only when everything
        /// before it succeeded.
        /// </summary>
        public void Run()
        {
            ControlWidgetEventArg.ResultCode outcome;
            try
            {
                if (DBConnection == null || Configuration == null)
                    throw new InvalidOperationException("No experiment is open.");
                PopulateFrame pf = new PopulateFrame(DBConnection);
                string report = Process(pf);
                // The report is stored before the state, so DONE is never recorded without its
                // report.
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
            // Posting to the current context delays ControlEvent until the running handler, such
            // as the button click, has returned; with no context the event is raised at once.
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
            // Every raw file must exist before a step touches it. The steps below call this first
            // and discard its report, keeping only the check.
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
                // Deleting and inserting in one transaction replaces the whole earlier alignment;
                // if anything throws, the transaction is disposed uncommitted and the old rows
                // stay.
                Sql.Exec(DBConnection, tx, "DELETE FROM Alignment");
                foreach (RawData file in files)
                {
                    double correlation = 1;
                    // The first file is the reference, with shift 0 and correlation left at 1;
                    // each other file gets the best lag within MaxRTShift. An empty list never
                    // reaches files[0], because the loop does not run.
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
            // FilteredFrames is rebuilt right after the save, so it holds the new frames under the
            // stored filters.
            pf.createFilteredFrames();
            // Conditions come in the order first met, and the ratio reads second over first, e.g.
            // Control then Treated gives Treated/Control. With one condition the report leaves out
            // the ratio and the p-value count.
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
            // When a report is named it is imported again on every run; without one, matching uses
            // whatever ImportedResults already holds, e.g. from the import window.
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

        /// <summary>
        /// Each function stores its state under its own key, so extract and analyze are tracked
        /// apart; both use the base Process.
        /// </summary>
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
            // The tool tip is set each time the id changes, so it always names the current topic.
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
            // Shifting by 20 turns bytes into whole megabytes, rounded down; the text is set once
            // here and never refreshed.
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
        /// <summary>
        /// Each setter below runs Refilter, so the grid always shows the current selection under
        /// the current filters.
        /// </summary>
        private object m_selected;
        private AttributeCollection m_browsable;
        private AttributeCollection m_hidden;
        private string[] m_browsableProperties;
        private string[] m_hiddenProperties;

        /// <summary>
        /// These members hide the base ones rather than override them, so filtering applies only
        /// when they are set through this type.
        /// </summary>
        public new object SelectedObject { get { return m_selected; } set { m_selected = value; Refilter(); } }
        public new AttributeCollection BrowsableAttributes { get { return m_browsable; } set { m_browsable = value; Refilter(); } }
        public AttributeCollection HiddenAttributes { get { return m_hidden; } set { m_hidden = value; Refilter(); } }
        public string[] BrowsableProperties { get { return m_browsableProperties; } set { m_browsableProperties = value; Refilter(); } }
        public string[] HiddenProperties { get { return m_hiddenProperties; } set { m_hiddenProperties = value; Refilter(); } }
        public object Diagram { get; set; }

        private bool Shows(PropertyDescriptor p)
        {
            // With no browsable attributes and no browsable names, every property qualifies;
            // otherwise it needs a matching attribute or name. A hidden match wins over a
            // browsable one, and a property not marked browsable is never shown; e.g. a name in
            // both BrowsableProperties and HiddenProperties is left out.
            bool any = (m_browsable == null || m_browsable.Count == 0) && (m_browsableProperties == null || m_browsableProperties.Length == 0);
            bool browsable = any || (m_browsable != null && m_browsable.Cast<Attribute>().Any(a => p.Attributes.Contains(a))) ||
                (m_browsableProperties != null && m_browsableProperties.Contains(p.Name));
            bool hidden = (m_hidden != null && m_hidden.Cast<Attribute>().Any(a => p.Attributes.Contains(a))) ||
                (m_hiddenProperties != null && m_hiddenProperties.Contains(p.Name));
            return p.IsBrowsable && browsable && !hidden;
        }

        private void Refilter()
        {
            // The base grid gets a wrapper that exposes only the shown properties; a null
            // selection clears the grid.
            base.SelectedObject = m_selected == null ? null : new FilteredObject(m_selected,
                TypeDescriptor.GetProperties(m_selected).Cast<PropertyDescriptor>().Where(Shows).ToArray());
        }

        private class FilteredObject : CustomTypeDescriptor
        {
            private readonly PropertyDescriptorCollection m_properties;

            /// <summary>
            /// Starts from the target's own type descriptor, so everything but the property list
            /// still comes from the object.
            /// </summary>
            public FilteredObject(object target, PropertyDescriptor[] shown)
                : base(TypeDescriptor.GetProvider(target).GetTypeDescriptor(target))
            {
                // Each property is wrapped so that reads and writes go to the original object
                // rather than to the wrapper the grid holds.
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
            /// <summary>
            /// The component the grid passes is the wrapper; it is ignored in favour of the stored
            /// target.
            /// </summary>
            public override object GetValue(object component) { return m_inner.GetValue(m_target); }
            public override void ResetValue(object component) { m_inner.ResetValue(m_target); }
            public override void SetValue(object component, object value) { m_inner.SetValue(m_target, value); }
            public override bool ShouldSerializeValue(object component) { return m_inner.ShouldSerializeValue(m_target); }
        }
    }

    /// <summary>A view of the open experiment: its name and which steps are done.</summary>
    public class ExperimentView : UserControl, IComponentSink
    {
        private readonly Label m_text = new Label { Dock = DockStyle.Top, Height = 40 };

        public ExperimentView() { Controls.Add(m_text); }

        public override string Text { get { return m_text.Text; } set { m_text.Text = value; } }

        public virtual void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            // The name followed by a word for each step done, e.g. "Liver aligned framed".
            m_text.Text = (e.Config != null ? e.Config.Name : string.Empty) + (e.IsAligned ? " aligned" : string.Empty) +
                (e.IsFramed ? " framed" : string.Empty) + (e.IsSearched ? " identified" : string.Empty);
        }

        public virtual void HandleCloseEvent(object sender, SIEVEEventObj e) { m_text.Text = string.Empty; }
    }

    /// <summary>One line (or set of points) of a plot: a name and its x and y values.</summary>
    public class PlotSeries
    {
        public string Name;
        public double[] X, Y;
    }

    /// <summary>A view that plots series as lines, or as points, scaled to its area.</summary>
    public class PlotView : ExperimentView
    {
        private static readonly Color[] Colors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };

        public PlotView()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public List<PlotSeries> Series { get; } = new List<PlotSeries>();
        protected bool Points { get; set; }
        protected int Selected { get; set; } = -1;

        public void SetSeries(IEnumerable<PlotSeries> series)
        {
            Series.Clear();
            Series.AddRange(series);
            Invalidate();
        }

        /// <summary>
        /// Leaves 40 px on the left, 45 on top, 10 on the right and 20 at the bottom; Max keeps the
        /// area at least 1 px wide and high on a small control.
        /// </summary>
        private Rectangle Area { get { return new Rectangle(40, 45, Math.Max(1, Width - 50), Math.Max(1, Height - 65)); } }

        /// <summary>The pixel of a value of the plot.</summary>
        public Point ToPixel(double x, double y)
        {
            // The scale is worked out again from all series on every call, leaving out NaN and
            // infinite values; with no values at all the range falls back to 0.
            double[] xs = Series.SelectMany(s => s.X).Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).DefaultIfEmpty(0).ToArray();
            double[] ys = Series.SelectMany(s => s.Y).Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).DefaultIfEmpty(0).ToArray();
            // The y range always takes in 0, and the 1e-9 floor keeps a flat series from dividing
            // by zero. E.g. x from 10 to 20 in an area 400 px wide puts x = 15 at Left + 200.
            double x0 = xs.Min(), x1 = Math.Max(xs.Max(), x0 + 1e-9), y0 = Math.Min(0, ys.Min()), y1 = Math.Max(ys.Max(), y0 + 1e-9);
            Rectangle a = Area;
            // Pixel y grows downward, so values are measured up from the bottom edge.
            return new Point(a.Left + (int)((x - x0) / (x1 - x0) * a.Width), a.Bottom - (int)((y - y0) / (y1 - y0) * a.Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(Pens.Gray, Area);
            for (int s = 0; s < Series.Count; s++)
                using (Pen pen = new Pen(Colors[s % Colors.Length]))
                {
                    // Each X is paired with the Y at the same index, so Y must be at least as long
                    // as X.
                    Point[] pixels = Series[s].X.Select((x, i) => ToPixel(x, Series[s].Y[i])).ToArray();
                    // In point mode the point at the Selected index is red in every series; a
                    // single point draws no line in line mode.
                    if (Points)
                        for (int i = 0; i < pixels.Length; i++)
                            e.Graphics.FillEllipse(i == Selected ? Brushes.Red : Brushes.Blue, pixels[i].X - 3, pixels[i].Y - 3, 6, 6);
                    else if (pixels.Length > 1)
                        e.Graphics.DrawLines(pen, pixels);
                    // Legend names stack 12 px apart from the top right of the area.
                    e.Graphics.DrawString(Series[s].Name, Font, Brushes.Black, Area.Right - 120, Area.Top + 12 * s);
                }
        }
    }

    /// <summary>The raw files' base-peak chromatograms on the aligned time scale, once the experiment is aligned.</summary>
    public class Basepeaks : PlotView
    {
        public override void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            base.HandleOpenEvent(sender, e);
            // Before alignment nothing is loaded, so the plot keeps whatever series it already
            // had.
            if (!e.IsAligned || e.Config == null || e.SQLConn == null)
                return;
            try
            {
                SetSeries(RawData.Load(e.Config, e.SQLConn).Select(f =>
                {
                    double[][] bpc = f.BasePeak();
                    // Each file's stored shift is subtracted from its times, putting every
                    // chromatogram on the aligned time scale.
                    return new PlotSeries { Name = f.Raw.Name, X = bpc[0].Select(t => t - f.Shift).ToArray(), Y = bpc[1] };
                }));
            }
            catch (Exception ex)
            {
                // A load failure shows its message as the view text instead of stopping the open
                // event for the other views.
                Text = ex.Message;
            }
        }

        public override void HandleCloseEvent(object sender, SIEVEEventObj e)
        {
            base.HandleCloseEvent(sender, e);
            SetSeries(new PlotSeries[0]);
        }
    }

    /// <summary>A view that follows the frame selected in the frame plot.</summary>
    public class FrameView : PlotView, IFilterSink
    {
        protected Experiment Config { get; private set; }
        protected DbConnection Connection { get; private set; }

        public override void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            base.HandleOpenEvent(sender, e);
            Config = e.Config;
            Connection = e.SQLConn;
        }

        public override void HandleCloseEvent(object sender, SIEVEEventObj e)
        {
            base.HandleCloseEvent(sender, e);
            // With no connection, the frame handlers of the subclasses do nothing until the next
            // open.
            Connection = null;
            SetSeries(new PlotSeries[0]);
        }

        public virtual void HandleFilterEvent(object sender, SIEVEEventObj e) { }

        public virtual void HandleFrameEvent(object sender, SIEVEEventObj e) { }
    }

    /// <summary>The selected frame's ion chromatogram (its m/z window) in each raw file, around its time window.</summary>
    public class RICView : FrameView
    {
        public override void HandleFrameEvent(object sender, SIEVEEventObj e)
        {
            if (Connection == null)
                return;
            // Columns are read by position: 0 MZStart, 1 MZStop, 2 RTStart, 3 RTStop, 4 MZ.
            DataRow frame = Sql.Query(Connection, "SELECT MZStart, MZStop, RTStart, RTStop, MZ FROM Frames WHERE FrameID = ?", e.FrameID).Rows.Cast<DataRow>().FirstOrDefault();
            if (frame == null)
                return;
            // The window is widened by its own width on each side, e.g. a frame from 10.0 to 10.5
            // min shows points from 9.5 to 11.0.
            double start = Sql.Number(frame[2]), stop = Sql.Number(frame[3]), width = stop - start;
            Text = string.Format(CultureInfo.InvariantCulture, "Frame {0}: m/z {1:0.0000}, {2:0.00}-{3:0.00} min", e.FrameID, Sql.Number(frame[4]), start, stop);
            // The raw files are loaded again for every selection.
            SetSeries(RawData.Load(Config, Connection).Select(f =>
            {
                double[][] ric = f.IonChromatogram(Sql.Number(frame[0]), Sql.Number(frame[1]));
                int[] keep = Enumerable.Range(0, ric[0].Length).Where(i => ric[0][i] >= start - width && ric[0][i] <= stop + width).ToArray();
                return new PlotSeries { Name = f.Raw.Name, X = keep.Select(i => ric[0][i]).ToArray(), Y = keep.Select(i => ric[1][i]).ToArray() };
            }));
        }
    }

    /// <summary>The filtered frames plotted by log2 ratio and -log10 p-value; a click selects the nearest frame.</summary>
    public class ScatterPlotFrameSelector : FrameView, IFrameSource
    {
        public ScatterPlotFrameSelector() { Points = true; }

        public event EventHandler<SIEVEEventObj> FrameEvent;

        public int[] FrameIDs { get; private set; } = new int[0];

        /// <summary>
        /// Maps the selected point's index back to its frame ID; -1 when nothing is selected.
        /// </summary>
        public int SelectedFrameID { get { return Selected < 0 ? -1 : FrameIDs[Selected]; } }

        public override void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            base.HandleOpenEvent(sender, e);
            if (!e.IsFramed || e.SQLConn == null)
                return;
            // Only positive ratios and p-values are taken, since both go into logarithms; ordering
            // by FrameID keeps FrameIDs in step with the plotted points.
            DataRow[] rows = Sql.Query(e.SQLConn, "SELECT FrameID, Ratio, PValue FROM FilteredFrames WHERE Ratio > 0 AND PValue > 0 ORDER BY FrameID").Rows.Cast<DataRow>().ToArray();
            FrameIDs = rows.Select(r => Convert.ToInt32(r[0])).ToArray();
            Selected = -1;
            // E.g. ratio 4 and p-value 0.001 plot at x = 2 and y = 3.
            SetSeries(new[] { new PlotSeries { Name = "log2 ratio / -log10 p", X = rows.Select(r => Math.Log(Sql.Number(r[1]), 2)).ToArray(),
                Y = rows.Select(r => -Math.Log10(Sql.Number(r[2]))).ToArray() } });
        }

        /// <summary>
        /// A filter change reloads the points just as an open does, which also clears the
        /// selection.
        /// </summary>
        public override void HandleFilterEvent(object sender, SIEVEEventObj e) { HandleOpenEvent(sender, e); }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Series.Count == 0 || FrameIDs.Length == 0)
                return;
            PlotSeries points = Series[0];
            // Picks the point nearest the click in pixels, however far it is; squared distances
            // are enough to order them.
            Selected = Enumerable.Range(0, FrameIDs.Length).OrderBy(i =>
            {
                Point p = ToPixel(points.X[i], points.Y[i]);
                return (p.X - e.X) * (p.X - e.X) + (p.Y - e.Y) * (p.Y - e.Y);
            }).First();
            Invalidate();
            // Config and Connection are those of the last open, so views that handle the event
            // query the same database.
            FrameEvent?.Invoke(this, new SIEVEEventObj(SIEVEEventObj.EvtType.EVT_STATSUPDATED) { Config = Config, SQLConn = Connection, FrameID = SelectedFrameID });
        }
    }

    /// <summary>The selected frame's identifications: name, m/z and time of each matched search result.</summary>
    public class Identification : FrameView
    {
        private readonly ListBox m_list = new ListBox { Dock = DockStyle.Fill };

        public Identification()
        {
            Controls.Add(m_list);
            // Bringing the list to the front makes it dock last, so it fills the space below the
            // title label.
            m_list.BringToFront();
        }

        public string[] Rows { get { return m_list.Items.Cast<string>().ToArray(); } }

        public override void HandleFrameEvent(object sender, SIEVEEventObj e)
        {
            if (Connection == null)
                return;
            m_list.Items.Clear();
            // Sorted by name; the text then gives the count, 0 when the frame has none.
            foreach (DataRow r in Sql.Query(Connection, "SELECT Name, MZ, RT, Source FROM Identifications WHERE FrameID = ? ORDER BY Name", e.FrameID).Rows)
                m_list.Items.Add(string.Format(CultureInfo.InvariantCulture, "{0}\tm/z {1:0.0000}\t{2:0.00} min\t{3}", r[0], Sql.Number(r[1]), Sql.Number(r[2]), r[3]));
            Text = "Frame " + e.FrameID + ": " + m_list.Items.Count + " identification(s)";
        }
    }

    public class ChemSpiderResults : ExperimentView { }
    public class MZLookupResults : ExperimentView { }
    public class PathwayView : ExperimentView { }

    /// <summary>The experiment's state: its raw files, the steps done, frames, filtered frames and identified frames.</summary>
    public class SIEVEStatusBar : ExperimentView, IFilterSink
    {
        /// <summary>
        /// A filter change reruns the open handler so the filtered count is refreshed.
        /// </summary>
        public void HandleFilterEvent(object sender, SIEVEEventObj e) { HandleOpenEvent(sender, e); }

        public void HandleFrameEvent(object sender, SIEVEEventObj e) { }

        /// <summary>
        /// The base first sets the plain flag text; with an experiment and connection, it is
        /// replaced by counts queried fresh, e.g. "Liver: 6 raw file(s), aligned, 1200 frame(s),
        /// 340 filtered, 85 identified".
        /// </summary>
        public override void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            base.HandleOpenEvent(sender, e);
            if (e.Config == null || e.SQLConn == null)
                return;
            string text = e.Config.Name + ": " + e.Config.Rawfiles.Count + " raw file(s)";
            if (e.IsAligned)
                text += ", aligned";
            if (e.IsFramed)
                text += ", " + Sql.Query(e.SQLConn, "SELECT COUNT(*) FROM Frames").Rows[0][0] + " frame(s), " +
                    Sql.Query(e.SQLConn, "SELECT COUNT(*) FROM FilteredFrames").Rows[0][0] + " filtered";
            if (e.IsSearched)
                text += ", " + Sql.Query(e.SQLConn, "SELECT COUNT(DISTINCT FrameID) FROM Identifications").Rows[0][0] + " identified";
            Text = text;
        }
    }

    /// <summary>
    /// The frame filter panel: one column a filter (largest p-value, least fold change, least average intensity,
    /// largest CV); applying it stores the filters set, rebuilds FilteredFrames and tells the window and the views.
    /// </summary>
    public class FrameFilter : ExperimentView, IFilterSource
    {
        private Experiment m_config;
        private DbConnection m_conn;
        private SIEVEEventObj m_open;
        private readonly DataGridView m_filters = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };

        public event EventHandler<SIEVEEventObj> FilterEvent;

        public FrameFilter()
        {
            // One column for each filter, named by the first entry of each FrameFilters item, over
            // a single editable row.
            foreach (string[] filter in PopulateFrame.FrameFilters)
                m_filters.Columns.Add(filter[0], filter[0]);
            m_filters.Rows.Add();
            Button apply = new Button { Text = "Apply filter", Dock = DockStyle.Right, Width = 100 };
            apply.Click += (s, e) => Apply();
            Controls.Add(m_filters);
            Controls.Add(apply);
            m_filters.BringToFront();
        }

        /// <summary>Sets a filter's value (null clears it) as a user types it in the panel.</summary>
        public void SetFilter(string name, double? value)
        {
            // Written in the invariant culture so Apply reads it back the same way; a name that is
            // no column throws.
            m_filters.Rows[0].Cells[name].Value = value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        public override void HandleOpenEvent(object sender, SIEVEEventObj e)
        {
            base.HandleOpenEvent(sender, e);
            m_config = e.Config;
            m_conn = e.SQLConn;
            // Kept so its done flags can be copied into the filter event.
            m_open = e;
        }

        public void Apply()
        {
            // Without an experiment nothing happens; with an experiment but no connection, nothing
            // is stored but the event is still raised.
            if (m_config == null)
                return;
            if (m_conn != null)
            {
                PopulateFrame pf = new PopulateFrame(m_conn);
                foreach (DataGridViewCell cell in m_filters.Rows[0].Cells)
                {
                    double value;
                    // Every column is written: a blank or unreadable cell stores null, which
                    // clears that filter.
                    pf.setFrameFilter(cell.OwningColumn.Name, double.TryParse(Convert.ToString(cell.Value), NumberStyles.Float,
                        CultureInfo.InvariantCulture, out value) ? value : (double?)null);
                }
                // Rebuilt only after every filter is stored, so it uses the whole new set.
                pf.createFilteredFrames();
            }
            FilterEvent?.Invoke(this, new SIEVEEventObj(SIEVEEventObj.EvtType.EVT_STATSUPDATED) { Config = m_config, SQLConn = m_conn,
                IsAligned = m_open.IsAligned, IsFramed = m_open.IsFramed, IsSearched = m_open.IsSearched });
        }
    }

    /// <summary>Joins the window's events to its views, filter panels and the given receivers.</summary>
    public class Framework
    {
        /// <summary>
        /// Joins the window's open and close events to every view and receiver, the filter panels' events to the
        /// window and to every view that takes them, and the frame plot's selections to the window and to every view
        /// that follows the selected frame.
        /// </summary>
        public void RegisterComponentEvent(IComponentSource source, Control.ControlCollection controls, ArrayList receivers)
        {
            List<object> all = new List<object>();
            // Walks the whole control tree, nested controls included, so views inside panels are
            // reached; receivers are added after, and one that is also in the tree is subscribed
            // twice.
            Walk(controls, all);
            all.AddRange(receivers.Cast<object>());
            foreach (object receiver in all)
                Register(source, receiver);
            // The window comes first when it is a filter sink, so it hears a frame selection
            // before the views.
            foreach (IFrameSource frames in all.OfType<IFrameSource>())
                foreach (IFilterSink sink in new[] { source }.OfType<IFilterSink>().Concat(all.OfType<IFilterSink>()))
                    frames.FrameEvent += sink.HandleFrameEvent;
            // The window was already joined to each filter panel in Register, so it is told of a
            // filter change before the views.
            foreach (IFilterSource filters in all.OfType<IFilterSource>())
                foreach (IFilterSink sink in all.OfType<IFilterSink>())
                    filters.FilterEvent += sink.HandleFilterEvent;
        }

        private static void Walk(Control.ControlCollection controls, List<object> all)
        {
            foreach (Control control in controls)
            {
                all.Add(control);
                // Recursion reaches every level, so children of children are registered too.
                Walk(control.Controls, all);
            }
        }

        /// <summary>
        /// A receiver can be both a sink and a filter source, as FrameFilter is: it gets open and
        /// close events and also feeds the window.
        /// </summary>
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
