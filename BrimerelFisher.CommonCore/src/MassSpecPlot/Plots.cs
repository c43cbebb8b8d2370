/*
 * Renders chromatograms, mass spectra and calibration curves onto a System.Drawing Graphics.
 * GraphPlotBase keeps its traces, markers and annotations, takes the x range from XRange, and
 * splits the drawing area into one band per trace. Each band gets axes, the markers behind, the
 * trace, the markers in front, annotations, builder labels and titles. Subclasses steer layout
 * through RightSpace, TopTitleSpace and DrawTraceTitles. CalibrationCurvePlot replaces XRange and
 * Draw with its own x-y chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;

namespace BrimerelFisher.CommonCore.MassSpecPlot.Controls
{
    /// <summary>One plotted trace: its readings, whether they are drawn as sticks, and its titles.</summary>
    public class PlotTrace
    {
        /// <summary>
        /// BaseForTrace, XRange and DrawBand read this through Length, X(i) and Y(i) without a null
        /// check, so it must be set before the trace is drawn.
        /// </summary>
        public PeaksPointArray Points { get; set; }

        /// <summary>
        /// When true, each reading in range is drawn as a vertical line from the band bottom. When
        /// false, the readings are joined into one polyline.
        /// </summary>
        public bool Sticks { get; set; }

        public string RightTitle { get; set; }

        public string TopTitle { get; set; }
    }

    /// <summary>
    /// A plot of traces over a shared x axis. Several traces are stacked in bands, each scaled to
    /// its own largest intensity in the x range (BaseForTrace); markers, peak labels and the labels
    /// of a peak label builder are drawn on the trace they belong to.
    /// </summary>
    public class GraphPlotBase
    {
        /// <summary>
        /// These lists are private and exposed only as read-only wrappers, so callers change them
        /// through the Add and Clear methods.
        /// </summary>
        private readonly List<PlotTrace> _traces = new List<PlotTrace>();
        private readonly List<GraphicMarker> _markers = new List<GraphicMarker>();
        private readonly List<TextLabel> _annotations = new List<TextLabel>();

        public GraphPlotBase()
        {
            TraceColor = Color.Black;
            XAxisTitle = string.Empty;
            YAxisTitle = "Relative Abundance";
        }

        /// <summary>
        /// AsReadOnly returns a new wrapper on each call that reflects later changes to the list,
        /// and writes through it throw NotSupportedException.
        /// </summary>
        public IList<PlotTrace> Traces
        {
            get { return _traces.AsReadOnly(); }
        }

        public IList<GraphicMarker> Markers
        {
            get { return _markers.AsReadOnly(); }
        }

        public IList<TextLabel> Annotations
        {
            get { return _annotations.AsReadOnly(); }
        }

        /// <summary>Markers of the peak envelopes, drawn with the other markers.</summary>
        public GraphicMarkerList PPDEnvelopeMarkerList { get; set; }

        /// <summary>The x range shown; null shows all data.</summary>
        public DoubleRange Range { get; set; }

        /// <summary>
        /// This is set only through SetPeakLabelBuilder. When it is null, DrawCustomLabels draws
        /// nothing.
        /// </summary>
        public IPeakLabelBuilder PeakLabelBuilder { get; private set; }

        public Color TraceColor { get; set; }

        public string XAxisTitle { get; set; }

        public string YAxisTitle { get; set; }

        public void SetPeakLabelBuilder(IPeakLabelBuilder builder)
        {
            PeakLabelBuilder = builder;
        }

        public void AddMarker(GraphicMarker marker)
        {
            _markers.Add(marker);
        }

        /// <summary>Removes the markers and detaches the envelope list.</summary>
        public void ClearMarkers()
        {
            // DrawBand treats a null envelope list as empty, so nulling it here also removes the
            // envelope markers from the next Draw.
            _markers.Clear();
            PPDEnvelopeMarkerList = null;
        }

        public void AddAnnotation(TextLabel annotation)
        {
            _annotations.Add(annotation);
        }

        public void ClearAnnotations()
        {
            _annotations.Clear();
        }

        public void RemoveAllTraces()
        {
            _traces.Clear();
        }

        /// <summary>
        /// Only subclasses add traces. Each one becomes the next band down, because band index
        /// equals list index.
        /// </summary>
        protected void AddPlotTrace(PlotTrace trace)
        {
            _traces.Add(trace);
        }

        /// <summary>The largest intensity of a trace inside the x range (0 for no data).</summary>
        public double BaseForTrace(int trace)
        {
            // An index out of range returns 0, which DrawBand turns into a y scale of 1.
            if (trace < 0 || trace >= _traces.Count)
            {
                return 0;
            }
            DoubleRange range = XRange();
            PeaksPointArray points = _traces[trace].Points;
            // Starting at 0 means negative intensities never lower the base. Example: readings
            // (100, 5), (200, 40) and (300, 90) with range 150–250 give 40, because 90 lies
            // outside the range.
            double largest = 0;
            for (int i = 0; i < points.Length; i++)
            {
                if (points.X(i) >= range.Low && points.X(i) <= range.High)
                {
                    largest = Math.Max(largest, points.Y(i));
                }
            }
            return largest;
        }

        /// <summary>The x range drawn: Range, or the span of all traces.</summary>
        public virtual DoubleRange XRange()
        {
            // A Range whose High is not above Low is ignored, and the span of all data is used
            // instead.
            if (Range != null && Range.High > Range.Low)
            {
                return Range;
            }
            // Seeding with the extreme doubles lets the first reading set both bounds.
            double low = double.MaxValue, high = double.MinValue;
            foreach (var trace in _traces)
            {
                for (int i = 0; i < trace.Points.Length; i++)
                {
                    low = Math.Min(low, trace.Points.X(i));
                    high = Math.Max(high, trace.Points.X(i));
                }
            }
            // low stays above high only when no trace has any reading. The default range of 0–1
            // then keeps the x mapping from dividing by zero.
            if (low > high)
            {
                return new DoubleRange(0, 1);
            }
            // When all readings share one x value, the range widens by 0.5 on each side; for
            // example, all at 5 gives 4.5–5.5.
            return high > low ? new DoubleRange(low, high) : new DoubleRange(low - 0.5, high + 0.5);
        }

        /// <summary>Draws the plot into bounds.</summary>
        public virtual void Draw(Graphics graphics, Rectangle bounds, Font font)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            float lineHeight = font.GetHeight(graphics);
            // charWidth is 0.6 of the width of "0" and sizes the left and right margins.
            float charWidth = graphics.MeasureString("0", font).Width * 0.6f;
            // The left margin is six charWidths for the y labels and the top margin is one line,
            // and 3.4 lines come off the height for the x tick labels and title below.
            var area = new RectangleF(bounds.Left + 6 * charWidth, bounds.Top + lineHeight, bounds.Width - 6 * charWidth - RightSpace(charWidth), bounds.Height - 3.4f * lineHeight);
            // An area this small draws nothing at all, not even axes.
            if (area.Width <= 10 || area.Height <= 10)
            {
                return;
            }

            DoubleRange range = XRange();
            // There is always at least one band, so a plot with no traces still draws its empty
            // axes.
            int bands = Math.Max(1, _traces.Count);
            float bandHeight = area.Height / bands;
            for (int band = 0; band < bands; band++)
            {
                // Each band starts TopTitleSpace below its slot top but ends at the slot bottom.
                // Example: area top 20, height 300, three traces and a title space of 12 put band
                // 1 from 132 to 220.
                float top = area.Top + band * bandHeight + TopTitleSpace(lineHeight);
                var bandArea = new RectangleF(area.Left, top, area.Width, area.Top + (band + 1) * bandHeight - top);
                PlotTrace trace = band < _traces.Count ? _traces[band] : null;
                DrawBand(graphics, font, bandArea, range, band, trace, lineHeight);
            }
            // The x axis is drawn once under the whole area, because all bands share the range.
            DrawXAxis(graphics, font, area, range, lineHeight);
        }

        /// <summary>
        /// The default right margin is two charWidths, and ChromatogramPlot widens it.
        /// </summary>
        protected virtual float RightSpace(float charWidth)
        {
            return 2 * charWidth;
        }

        protected virtual float TopTitleSpace(float lineHeight)
        {
            return 0;
        }

        /// <summary>
        /// This is empty by default. It is called once per band that has a trace, after all of that
        /// band's other drawing.
        /// </summary>
        protected virtual void DrawTraceTitles(Graphics graphics, Font font, RectangleF band, PlotTrace trace, double baseValue)
        {
        }

        private void DrawBand(Graphics graphics, Font font, RectangleF band, DoubleRange range, int index, PlotTrace trace, float lineHeight)
        {
            // Each band is scaled to its own base, so heights in different bands cannot be
            // compared.
            double baseValue = BaseForTrace(index);
            // The factor 1.15 puts the base at about 87% of the band height, leaving room above
            // it. A base of 0 uses a scale of 1.
            double yMax = baseValue > 0 ? baseValue * 1.15 : 1;
            // x maps the range linearly onto the band width. Values outside the range fall beyond
            // the band edges.
            Func<double, float> x = v => band.Left + (float)((v - range.Low) / (range.High - range.Low) * band.Width);
            // y clamps intensities to 0…yMax, so negative values sit on the axis and nothing rises
            // above the band top.
            Func<double, float> y = v => band.Bottom - (float)(Math.Max(0, Math.Min(v, yMax)) / yMax * band.Height);

            graphics.DrawLine(Pens.Black, band.Left, band.Top, band.Left, band.Bottom);
            graphics.DrawLine(Pens.Black, band.Left, band.Bottom, band.Right, band.Bottom);
            // The "100" label sits level with the base value, the height the tallest reading in
            // range reaches.
            graphics.DrawString("100", font, Brushes.Black, band.Left - graphics.MeasureString("100", font).Width, y(baseValue) - lineHeight / 2);
            graphics.DrawString("0", font, Brushes.Black, band.Left - graphics.MeasureString("0", font).Width, band.Bottom - lineHeight / 2);

            // Markers from both lists go only to the band whose index equals their
            // TraceMarkerDrawnOn. ToList avoids building the concatenation twice for the two
            // passes.
            var markers = _markers.Concat(PPDEnvelopeMarkerList ?? Enumerable.Empty<GraphicMarker>()).Where(m => m.TraceMarkerDrawnOn == index).ToList();
            // Markers flagged Behind go first, so the trace line is drawn over them.
            foreach (var marker in markers.Where(m => m.Behind))
            {
                DrawMarker(graphics, marker, trace, x, y);
            }

            if (trace != null)
            {
                using (var pen = new Pen(TraceColor))
                {
                    var points = new List<PointF>();
                    for (int i = 0; i < trace.Points.Length; i++)
                    {
                        double position = trace.Points.X(i);
                        // Readings outside the x range are skipped in both modes, so a polyline
                        // joins only the readings in range.
                        if (position < range.Low || position > range.High)
                        {
                            continue;
                        }
                        if (trace.Sticks)
                        {
                            graphics.DrawLine(pen, x(position), band.Bottom, x(position), y(trace.Points.Y(i)));
                        }
                        else
                        {
                            points.Add(new PointF(x(position), y(trace.Points.Y(i))));
                        }
                    }
                    // DrawLines needs at least two points, so a line trace with a single reading
                    // in range draws nothing.
                    if (points.Count > 1)
                    {
                        graphics.DrawLines(pen, points.ToArray());
                    }
                }
            }

            foreach (var marker in markers.Where(m => !m.Behind))
            {
                DrawMarker(graphics, marker, trace, x, y);
            }

            // Annotations are matched to bands by their Trace number, the same way markers are.
            foreach (var annotation in _annotations.Where(a => a.Trace == index))
            {
                DrawPeakLabels(graphics, font, annotation, x, y, range, lineHeight);
            }
            // Builder labels and titles need a trace, so empty bands get neither.
            if (trace != null)
            {
                DrawCustomLabels(graphics, font, index, trace, x, y, range, lineHeight);
                DrawTraceTitles(graphics, font, band, trace, baseValue);
            }
        }

        private static void DrawMarker(Graphics graphics, GraphicMarker marker, PlotTrace trace, Func<double, float> x, Func<double, float> y)
        {
            var outline = new List<PointF>();
            // The outline follows the trace only for DropLeftToRight when there is a trace to
            // read. Otherwise the marker is a quadrilateral down to intensity 0.
            if (marker.DrawDrop && trace != null && marker.FillDirection == GraphicMarker.FillDirectionType.DropLeftToRight)
            {
                // The area between the baseline (start/end intensities) and the trace.
                outline.Add(new PointF(x(marker.StartPosition), y(marker.StartIntensity)));
                outline.Add(new PointF(x(marker.StartPosition), y(marker.DropStartIntensity)));
                // Only readings strictly between the start and end positions join the outline, in
                // the trace's own order.
                for (int i = 0; i < trace.Points.Length; i++)
                {
                    double position = trace.Points.X(i);
                    if (position > marker.StartPosition && position < marker.EndPosition)
                    {
                        outline.Add(new PointF(x(position), y(trace.Points.Y(i))));
                    }
                }
                outline.Add(new PointF(x(marker.EndPosition), y(marker.DropEndIntensity)));
                outline.Add(new PointF(x(marker.EndPosition), y(marker.EndIntensity)));
            }
            else
            {
                outline.Add(new PointF(x(marker.StartPosition), y(0)));
                outline.Add(new PointF(x(marker.StartPosition), y(marker.StartIntensity)));
                outline.Add(new PointF(x(marker.EndPosition), y(marker.EndIntensity)));
                outline.Add(new PointF(x(marker.EndPosition), y(0)));
            }

            if (marker.Fill)
            {
                using (var brush = new SolidBrush(marker.FillColor))
                {
                    graphics.FillPolygon(brush, outline.ToArray());
                }
            }
            // The baseline from the start intensity to the end intensity is drawn when Outline or
            // DrawDrop is set. The vertical drop lines are drawn only with DrawDrop.
            if (marker.Outline || marker.DrawDrop)
            {
                using (var pen = new Pen(marker.LineColor))
                {
                    graphics.DrawLine(pen, x(marker.StartPosition), y(marker.StartIntensity), x(marker.EndPosition), y(marker.EndIntensity));
                    if (marker.DrawDrop)
                    {
                        graphics.DrawLine(pen, x(marker.StartPosition), y(marker.StartIntensity), x(marker.StartPosition), y(marker.DropStartIntensity));
                        graphics.DrawLine(pen, x(marker.EndPosition), y(marker.EndIntensity), x(marker.EndPosition), y(marker.DropEndIntensity));
                    }
                }
            }
            // The symbol is drawn at both ends of the baseline, in the line colour.
            if (marker.SymbolAtMarkerEnds != null)
            {
                marker.SymbolAtMarkerEnds.Draw(graphics, marker.LineColor, new PointF(x(marker.StartPosition), y(marker.StartIntensity)));
                marker.SymbolAtMarkerEnds.Draw(graphics, marker.LineColor, new PointF(x(marker.EndPosition), y(marker.EndIntensity)));
            }
        }

        private static void DrawPeakLabels(Graphics graphics, Font font, TextLabel annotation, Func<double, float> x, Func<double, float> y, DoubleRange range, float lineHeight)
        {
            // One brush and one pen serve every label of the annotation, and the pen is at least 1
            // wide.
            using (var brush = new SolidBrush(annotation.TextColor))
            using (var pen = new Pen(annotation.LineColor, Math.Max(1, annotation.LineThickness)))
            {
                foreach (var label in annotation.Labels)
                {
                    if (label.Position < range.Low || label.Position > range.High)
                    {
                        continue;
                    }
                    string[] lines = label.LineList;
                    // The width is that of the widest line and is used to centre the text on the
                    // position. An empty LineList gives a width of 0.
                    float width = lines.Length == 0 ? 0 : lines.Max(l => graphics.MeasureString(l, font).Width);
                    float left = x(label.Position) - width / 2;
                    // Text sits 2 pixels above the point and grows upward. With three lines, the
                    // first is drawn three line heights above bottom.
                    float bottom = y(label.Intensity) - 2;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        graphics.DrawString(lines[i], font, brush, left, bottom - (lines.Length - i) * lineHeight);
                    }
                    if (annotation.Boxed)
                    {
                        graphics.DrawRectangle(pen, left, bottom - lines.Length * lineHeight, width, lines.Length * lineHeight);
                    }
                }
            }
        }

        private void DrawCustomLabels(Graphics graphics, Font font, int index, PlotTrace trace, Func<double, float> x, Func<double, float> y, DoubleRange range, float lineHeight)
        {
            // Nothing is drawn without a builder, or when the builder reports no custom labels for
            // this trace index.
            if (PeakLabelBuilder == null || !PeakLabelBuilder.HasCustomLabels(index))
            {
                return;
            }
            // Positions to label: the builder's own points when it has them, else the readings.
            DoubleRange[] points = PeakLabelBuilder.GetReplacementLabelPoints(index, range.Low, range.High);
            // For replacement points, Low is used as the position and High as the intensity.
            // Without them, every reading of the trace is a candidate.
            IEnumerable<KeyValuePair<double, double>> candidates = points != null
                ? points.Select(p => new KeyValuePair<double, double>(p.Low, p.High))
                : Enumerable.Range(0, trace.Points.Length).Select(i => new KeyValuePair<double, double>(trace.Points.X(i), trace.Points.Y(i)));
            var placed = new List<RectangleF>();
            // Only the 12 most intense candidates in range are tried, highest first, so stronger
            // peaks win the space. Example: if the boxes at intensities 90, 70 and 50 overlap,
            // only the one at 90 is labelled.
            foreach (var point in candidates.Where(p => p.Key >= range.Low && p.Key <= range.High).OrderByDescending(p => p.Value).Take(12))
            {
                var labels = PeakLabelBuilder.AddCustomLabels(index, point.Key, false);
                // A candidate with no label text is skipped without taking any space.
                if (labels == null || labels.Count == 0)
                {
                    continue;
                }
                float width = labels.Max(l => graphics.MeasureString(l.Text, font).Width);
                // The box is centred on the position and stacks upward from 2 pixels above the
                // point, one line per label.
                var box = new RectangleF(x(point.Key) - width / 2, y(point.Value) - 2 - labels.Count * lineHeight, width, labels.Count * lineHeight);
                // A box that overlaps any placed box is dropped entirely rather than moved.
                if (placed.Any(p => p.IntersectsWith(box)))
                {
                    continue;
                }
                placed.Add(box);
                for (int i = 0; i < labels.Count; i++)
                {
                    graphics.DrawString(labels[i].Text, font, Brushes.Black, box.Left, box.Top + i * lineHeight);
                }
            }
        }

        private void DrawXAxis(Graphics graphics, Font font, RectangleF area, DoubleRange range, float lineHeight)
        {
            // Five intervals give six evenly spaced ticks, with both ends included.
            const int ticks = 5;
            for (int i = 0; i <= ticks; i++)
            {
                double value = range.Low + i * (range.High - range.Low) / ticks;
                float position = area.Left + i * area.Width / ticks;
                // Spans of 50 or more print whole numbers and smaller spans print two decimals;
                // for example, range 0–10 gives 0.00, 2.00 … 10.00. InvariantCulture keeps the
                // decimal point fixed.
                string text = value.ToString(range.High - range.Low >= 50 ? "F0" : "F2", CultureInfo.InvariantCulture);
                graphics.DrawLine(Pens.Black, position, area.Bottom, position, area.Bottom + 3);
                graphics.DrawString(text, font, Brushes.Black, position - graphics.MeasureString(text, font).Width / 2, area.Bottom + 3);
            }
            if (!string.IsNullOrEmpty(XAxisTitle))
            {
                // The title sits one line below the tick labels, centred under the area.
                graphics.DrawString(XAxisTitle, font, Brushes.Black, area.Left + area.Width / 2 - graphics.MeasureString(XAxisTitle, font).Width / 2, area.Bottom + 3 + lineHeight);
            }
        }
    }

    /// <summary>
    /// Chromatograms over time: one or more traces with titles at the right (filter text, split
    /// into lines at SetRightTitleSplit's word) or above, and the scaling of each trace.
    /// </summary>
    public class ChromatogramPlot : GraphPlotBase
    {
        /// <summary>
        /// A null or empty value leaves right titles unsplit.
        /// </summary>
        private string _rightTitleSplit;
        /// <summary>
        /// This is the maximum number of lines of a split right title, and SetRightTitleSplit keeps
        /// it at least 1.
        /// </summary>
        private int _rightTitleSplitLines = 1;

        public ChromatogramPlot()
        {
            XAxisTitle = "Time (min)";
            TraceColor = Color.Black;
        }

        public bool TitleAtRight { get; set; }

        public bool ShowScalingRight { get; set; }

        /// <summary>Characters of space at the right of the traces (the sign is ignored).</summary>
        public double SpaceAtRight { get; set; }

        /// <summary>
        /// These lines are reserved above each band for its top title, and 0 also turns off drawing
        /// of the top title.
        /// </summary>
        public int TraceTopTitleLines { get; set; }

        public bool CenterTraceTopTitle { get; set; }

        /// <summary>Right titles break before each occurrence of split, into at most lines lines.</summary>
        public void SetRightTitleSplit(string split, int lines)
        {
            _rightTitleSplit = split;
            // A count below 1 is raised to 1, which leaves titles unsplit.
            _rightTitleSplitLines = Math.Max(1, lines);
        }

        /// <summary>Adds a trace; sticks draws each reading as a line from the axis.</summary>
        public void AddTrace(PeaksPointArray points, int traceNumber, bool sticks, string rightTitle, string topTitle)
        {
            // Each call adds the next band below the earlier ones.
            AddPlotTrace(new PlotTrace { Points = points, Sticks = sticks, RightTitle = rightTitle, TopTitle = topTitle });
        }

        protected override float RightSpace(float charWidth)
        {
            // Example: SpaceAtRight of -10 with TitleAtRight gives 10 × 2 = 20 charWidths, and
            // values below 2 count as 2.
            return (float)Math.Max(2, Math.Abs(SpaceAtRight)) * charWidth * (TitleAtRight ? 2 : 1);
        }

        protected override float TopTitleSpace(float lineHeight)
        {
            // Draw offsets each band by this amount, and DrawTraceTitles writes the top title into
            // that gap.
            return TraceTopTitleLines * lineHeight;
        }

        protected override void DrawTraceTitles(Graphics graphics, Font font, RectangleF band, PlotTrace trace, double baseValue)
        {
            // The line height is recomputed from the font because the base class passes none to
            // this method.
            float lineHeight = font.GetHeight(graphics);
            if (TraceTopTitleLines > 0 && !string.IsNullOrEmpty(trace.TopTitle))
            {
                float width = graphics.MeasureString(trace.TopTitle, font).Width;
                float left = CenterTraceTopTitle ? band.Left + (band.Width - width) / 2 : band.Left;
                graphics.DrawString(trace.TopTitle, font, Brushes.Black, left, band.Top - lineHeight);
            }
            var lines = new List<string>();
            // Right title lines come first and the scaling line last, stacked from the band top at
            // band.Right + 4 inside the right margin.
            if (TitleAtRight && !string.IsNullOrWhiteSpace(trace.RightTitle))
            {
                lines.AddRange(SplitTitle(trace.RightTitle));
            }
            if (ShowScalingRight)
            {
                // The scaling line is "NL: " followed by the band's base value as formatted by
                // BaseFormat.
                lines.Add("NL: " + new BaseFormat(baseValue).ValueAsString());
            }
            for (int i = 0; i < lines.Count; i++)
            {
                graphics.DrawString(lines[i], font, Brushes.Black, band.Right + 4, band.Top + i * lineHeight);
            }
        }

        private IEnumerable<string> SplitTitle(string title)
        {
            if (string.IsNullOrEmpty(_rightTitleSplit))
            {
                return new[] { title };
            }
            var parts = new List<string>();
            int start = 0;
            int index;
            // The search starts at start + 1 so that a part beginning with the split word does not
            // match again at its own start. The loop stops one short of the limit, so the last
            // part takes the rest. Example: "A scan B scan C" split on "scan" into 2 lines gives
            // "A" and "scan B scan C".
            while (parts.Count < _rightTitleSplitLines - 1 && (index = title.IndexOf(_rightTitleSplit, start + 1, StringComparison.Ordinal)) > 0)
            {
                parts.Add(title.Substring(start, index - start).Trim());
                start = index;
            }
            parts.Add(title.Substring(start).Trim());
            return parts;
        }
    }

    /// <summary>Mass spectra: one trace per scan, centroid scans drawn as sticks.</summary>
    public class SpectrumPlot : GraphPlotBase
    {
        public SpectrumPlot()
        {
            XAxisTitle = "m/z";
        }

        /// <summary>
        /// This replaces all traces and the range. titles may be null or shorter than scans, and
        /// the later scans are then left untitled.
        /// </summary>
        public void SetScans(GraphicsScan[] scans, string[] titles)
        {
            RemoveAllTraces();
            Range = null;
            for (int i = 0; i < scans.Length; i++)
            {
                var points = new PeaksPointArray();
                // Each scan's readings go into a new PeaksPointArray, and IsCentroid decides
                // whether they are drawn as sticks.
                points.PointsArray(scans[i].AllReadings().ToArray());
                string title = titles != null && i < titles.Length ? titles[i] : null;
                AddPlotTrace(new PlotTrace { Points = points, Sticks = scans[i].IsCentroid, TopTitle = title });
            }
            // Range is set to the union of the scans' mass ranges only when every scan has High
            // above Low; for example, 100–500 and 150–800 give 100–800. Otherwise Range stays null
            // and XRange uses the data span.
            if (scans.Length > 0 && scans.All(s => s.HighMass > s.LowMass))
            {
                Range = new DoubleRange(scans.Min(s => s.LowMass), scans.Max(s => s.HighMass));
            }
        }

        protected override float TopTitleSpace(float lineHeight)
        {
            // One line is reserved above every band as soon as any trace has a top title.
            return Traces.Any(t => !string.IsNullOrEmpty(t.TopTitle)) ? lineHeight : 0;
        }

        protected override void DrawTraceTitles(Graphics graphics, Font font, RectangleF band, PlotTrace trace, double baseValue)
        {
            if (!string.IsNullOrEmpty(trace.TopTitle))
            {
                graphics.DrawString(trace.TopTitle, font, Brushes.Black, band.Left, band.Top - font.GetHeight(graphics));
            }
        }
    }

    /// <summary>
    /// A calibration curve: the curve through all points, included and excluded points and those
    /// of external standards in their own colours, axis titles and a border.
    /// </summary>
    public class CalibrationCurvePlot : GraphPlotBase
    {
        /// <summary>
        /// The curve points are filled by AddData, up to the length set by InitializeCurveData.
        /// </summary>
        private XYPoint[] _curve = new XYPoint[0];
        /// <summary>
        /// There are four sets in a fixed order: included, excluded, external included and external
        /// excluded. The index picks the colour and symbol in Draw.
        /// </summary>
        private NamedPoint[][] _sets = new NamedPoint[4][];
        /// <summary>
        /// Only the maxima are used: the width is the x extent from 0 and the height the y extent
        /// from 0. Draw and XRange read it.
        /// </summary>
        private RectangleF _dataRange = new RectangleF(0, 0, 1, 1);

        public CalibrationCurvePlot()
        {
            IncludedSymbolColor = Color.Blue;
            ExcludedSymbolColor = Color.Red;
            ReadOnlyIncludedSymbolColor = Color.DarkGreen;
            ReadOnlyExcludedSymbolColor = Color.Orange;
            BorderColor = Color.Gray;
            // Starting with empty sets lets InitializeDataRange and Draw run before AddData.
            for (int i = 0; i < _sets.Length; i++)
            {
                _sets[i] = new NamedPoint[0];
            }
        }

        public Color IncludedSymbolColor { get; set; }

        public Color ExcludedSymbolColor { get; set; }

        public Color ReadOnlyIncludedSymbolColor { get; set; }

        public Color ReadOnlyExcludedSymbolColor { get; set; }

        public bool IsInternalStandard { get; set; }

        public bool ShowBorder { get; private set; }

        public Color BorderColor { get; private set; }

        public string Title { get; private set; }

        /// <summary>Axis titles: x is the amount with its units, y the response title and label.</summary>
        public void SetAxesLabels(string units, string xTemplate, string yTemplate, string xLabel, string yLabel)
        {
            XAxisTitle = string.IsNullOrEmpty(units) ? "Amount" + xLabel : "Amount [" + units + "]" + xLabel;
            YAxisTitle = yTemplate + yLabel;
        }

        public void InitializeCurveData(int points)
        {
            // AddData copies into this buffer, so this must be called first. With the initial
            // empty buffer, no curve points are kept.
            _curve = new XYPoint[points];
        }

        public void AddData(XYPoint[] curve, NamedPoint[] included, NamedPoint[] excluded, NamedPoint[] externalIncluded, NamedPoint[] externalExcluded)
        {
            // Curve points beyond the buffer length are dropped, and a shorter curve leaves the
            // remaining buffer entries as they were.
            Array.Copy(curve, _curve, Math.Min(curve.Length, _curve.Length));
            // Null sets become empty arrays, so later loops need no null checks.
            _sets = new[] { included ?? new NamedPoint[0], excluded ?? new NamedPoint[0], externalIncluded ?? new NamedPoint[0], externalExcluded ?? new NamedPoint[0] };
        }

        public void SetBorderAttributes(bool show, Color color, bool selectable)
        {
            ShowBorder = show;
            BorderColor = color;
        }

        /// <summary>The data range: from 0 to 5 % beyond the largest amount and response of all points.</summary>
        public void InitializeDataRange()
        {
            var xs = _curve.Select(p => p.X).Concat(_sets.SelectMany(s => s.Select(p => p.X))).ToList();
            var ys = _curve.Select(p => p.Y).Concat(_sets.SelectMany(s => s.Select(p => p.Y))).ToList();
            // Maxima are floored at 0, and an empty list gives 1. Example: a largest amount of 20
            // and response of 4 give a range of 21 by 4.2, and all values at or below 0 give 1.
            double xMax = xs.Count > 0 ? Math.Max(xs.Max(), 0) : 1;
            double yMax = ys.Count > 0 ? Math.Max(ys.Max(), 0) : 1;
            _dataRange = new RectangleF(0, 0, (float)(xMax > 0 ? xMax * 1.05 : 1), (float)(yMax > 0 ? yMax * 1.05 : 1));
        }

        public void SetOrnamentation(string title, string subTitle, string xUnits, string yTitle)
        {
            Title = title;
            if (!string.IsNullOrEmpty(yTitle))
            {
                // An empty yTitle keeps the current y title.
                YAxisTitle = yTitle;
            }
        }

        public override DoubleRange XRange()
        {
            // The x range always runs from 0 to the data range width, whatever Range holds.
            return new DoubleRange(_dataRange.Left, _dataRange.Right);
        }

        public override void Draw(Graphics graphics, Rectangle bounds, Font font)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            float lineHeight = font.GetHeight(graphics);
            float charWidth = graphics.MeasureString("0", font).Width * 0.6f;
            // The margins hold the widest y tick label, half of the last x tick label, and the y title above the top tick.
            float left = Math.Max(8 * charWidth, Enumerable.Range(0, 5).Max(i => graphics.MeasureString((_dataRange.Height * i / 4).ToString("G3", CultureInfo.InvariantCulture), font).Width) + 4);
            float right = Math.Max(2 * charWidth, graphics.MeasureString(_dataRange.Width.ToString("G3", CultureInfo.InvariantCulture), font).Width / 2 + 2);
            // The top margin is 1.6 lines, and 4 lines come off the height for the x ticks and
            // title.
            var area = new RectangleF(bounds.Left + left, bounds.Top + 1.6f * lineHeight, bounds.Width - left - right, bounds.Height - 4f * lineHeight);
            if (area.Width <= 10 || area.Height <= 10)
            {
                return;
            }
            // Both axes start at 0, so each mapping is a pure scale, and a value at the data range
            // maximum reaches the right or top edge of the area.
            Func<double, float> x = v => area.Left + (float)(v / _dataRange.Width * area.Width);
            Func<double, float> y = v => area.Bottom - (float)(v / _dataRange.Height * area.Height);

            if (ShowBorder)
            {
                using (var pen = new Pen(BorderColor))
                {
                    // Subtracting 1 from the width and height keeps the right and bottom border
                    // lines inside bounds, because GDI+ draws rectangle edges one pixel past the
                    // size.
                    graphics.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                }
            }
            graphics.DrawLine(Pens.Black, area.Left, area.Top, area.Left, area.Bottom);
            graphics.DrawLine(Pens.Black, area.Left, area.Bottom, area.Right, area.Bottom);
            // Each axis gets five ticks at quarters of the data range, labelled with three
            // significant digits.
            for (int i = 0; i <= 4; i++)
            {
                double xv = _dataRange.Width * i / 4, yv = _dataRange.Height * i / 4;
                string xt = xv.ToString("G3", CultureInfo.InvariantCulture), yt = yv.ToString("G3", CultureInfo.InvariantCulture);
                graphics.DrawString(xt, font, Brushes.Black, x(xv) - graphics.MeasureString(xt, font).Width / 2, area.Bottom + 2);
                graphics.DrawString(yt, font, Brushes.Black, area.Left - graphics.MeasureString(yt, font).Width - 2, y(yv) - lineHeight / 2);
            }
            graphics.DrawString(XAxisTitle, font, Brushes.Black, area.Left + area.Width / 2 - graphics.MeasureString(XAxisTitle, font).Width / 2, area.Bottom + 2 + lineHeight);
            // The y title sits at the top left of bounds, in the margin above the plot area.
            graphics.DrawString(YAxisTitle, font, Brushes.Black, bounds.Left + 2, bounds.Top);

            // The curve is sorted by x before its points are joined, so AddData need not supply
            // them in order.
            var curve = _curve.OrderBy(p => p.X).Select(p => new PointF(x(p.X), y(p.Y))).ToArray();
            // A curve with fewer than two points draws no line.
            if (curve.Length > 1)
            {
                using (var pen = new Pen(IncludedSymbolColor))
                {
                    graphics.DrawLines(pen, curve);
                }
            }
            var colors = new[] { IncludedSymbolColor, ExcludedSymbolColor, ReadOnlyIncludedSymbolColor, ReadOnlyExcludedSymbolColor };
            var symbols = new[] { new Symbol(Symbol.SymbolType.Circle), new Symbol(Symbol.SymbolType.Cross), new Symbol(Symbol.SymbolType.Square), new Symbol(Symbol.SymbolType.Triangle) };
            // The set index picks the colour and symbol: circles for included, crosses for
            // excluded, squares for external included and triangles for external excluded.
            for (int set = 0; set < _sets.Length; set++)
            {
                foreach (var point in _sets[set])
                {
                    symbols[set].Draw(graphics, colors[set], new PointF(x(point.X), y(point.Y)));
                }
            }
        }
    }
}
