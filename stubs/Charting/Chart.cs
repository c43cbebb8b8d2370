// Stand-in for the WinForms chart control (System.Windows.Forms.DataVisualization.Charting), whose Mono
// implementation is not usable (Chart.BeginInit throws NotImplementedException). Only the members part 055
// calls: a Chart with chart areas (axis minimum/maximum) and series of points, painted as lines with markers.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    public enum SeriesChartType { Point, FastPoint, Line, FastLine, StepLine, Column, Bar, Area }

    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross, Star4, Star5, Star6, Star10 }

    public class Grid
    {
        public ChartDashStyle LineDashStyle { get; set; }
    }

    public class Axis
    {
        public Axis()
        {
            MajorGrid = new Grid();
            Minimum = double.NaN;
            Maximum = double.NaN;
        }

        public IntervalAutoMode IntervalAutoMode { get; set; }
        public bool IsLabelAutoFit { get; set; }
        public bool IsMarginVisible { get; set; }
        public Grid MajorGrid { get; private set; }
        /// <summary>NaN: from the data.</summary>
        public double Minimum { get; set; }
        public double Maximum { get; set; }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public string Name { get; set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
    }

    public class Series
    {
        public Series()
        {
            Points = new DataPointCollection();
            BorderWidth = 1;
            // The library's Series.Color defaults to Color.Empty and takes a palette colour, but
            // this stub starts every series blue.
            Color = Color.Blue;
        }

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public int BorderWidth { get; set; }
        public Color Color { get; set; }
        public Color MarkerColor { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
    }

    public class SeriesCollection : Collection<Series>
    {
    }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            ChartAreas = new ChartAreaCollection();
            Series = new SeriesCollection();
            BackColor = Color.White;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public SeriesCollection Series { get; private set; }
        public Color BorderlineColor { get; set; }
        public ChartDashStyle BorderlineDashStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle plot = new Rectangle(40, 8, Math.Max(1, Width - 50), Math.Max(1, Height - 30));
            if (BorderlineDashStyle != ChartDashStyle.NotSet)
            {
                using (var border = new Pen(BorderlineColor))
                    e.Graphics.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
            }
            e.Graphics.DrawRectangle(Pens.Gray, plot);
            var points = Series.SelectMany(series => series.Points).ToList();
            if (points.Count == 0)
                return;
            // Only the first chart area's Y-axis Minimum and Maximum are used here, while the X
            // axis always spans the data and Series.ChartArea is ignored; the library applies each
            // series' own area and both axes' limits.
            ChartArea area = ChartAreas.FirstOrDefault();
            double xMin = points.Min(p => p.XValue), xMax = points.Max(p => p.XValue);
            double yMin = area != null && !double.IsNaN(area.AxisY.Minimum) ? area.AxisY.Minimum : points.Min(p => p.YValues[0]);
            double yMax = area != null && !double.IsNaN(area.AxisY.Maximum) ? area.AxisY.Maximum : points.Max(p => p.YValues[0]);
            if (xMax <= xMin) xMax = xMin + 1;
            if (yMax <= yMin) yMax = yMin + 1;
            e.Graphics.DrawString(yMax.ToString("G4"), Font, Brushes.Black, 0, plot.Top);
            e.Graphics.DrawString(yMin.ToString("G4"), Font, Brushes.Black, 0, plot.Bottom - Font.Height);
            e.Graphics.DrawString(xMax.ToString("G4"), Font, Brushes.Black, plot.Right - 30, plot.Bottom + 2);
            // Every series is drawn as a line with square markers whatever its ChartType or
            // MarkerStyle, and an empty MarkerColor gives invisible markers; the library draws by
            // chart type and style and uses the series colour for an empty MarkerColor.
            foreach (Series series in Series.Where(s => s.Points.Count > 0))
            {
                PointF[] line = series.Points.Select(p => new PointF(
                    plot.Left + (float)((p.XValue - xMin) / (xMax - xMin) * plot.Width),
                    plot.Bottom - (float)((p.YValues[0] - yMin) / (yMax - yMin) * plot.Height))).ToArray();
                using (var pen = new Pen(series.Color, series.BorderWidth) { LineJoin = LineJoin.Round })
                {
                    if (line.Length > 1)
                        e.Graphics.DrawLines(pen, line);
                }
                if (series.MarkerStyle != MarkerStyle.None)
                {
                    using (var marker = new SolidBrush(series.MarkerColor))
                    {
                        foreach (PointF point in line)
                            e.Graphics.FillRectangle(marker, point.X - 3, point.Y - 3, 6, 6);
                    }
                }
            }
        }
    }
}
