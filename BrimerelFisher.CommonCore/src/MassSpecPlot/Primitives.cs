/*
 * Holds the plain data a mass spectrum or chromatogram plot draws from, and the small drawing
 * helpers the plot uses. Readings travel as PeaksPoint values inside a PeaksPointArray.
 * GraphicsScan keeps one such array per segment, each with its own mass range, and AllReadings
 * walks them segment by segment. Markers, symbols and peak labels carry only style and position.
 * TextBlock both collects heading text and lays it out with GDI+, filling itself through its
 * LateCreate callback each time it is created or drawn, and BaseFormat turns a normalisation value
 * into short exponent text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using BrimerelFisher.CommonCore.Data;

namespace BrimerelFisher.CommonCore.MassSpecPlot
{
    /// <summary>A pair of doubles: a range (Low, High) or a point (mass, intensity).</summary>
    public class DoubleRange
    {
        /// <summary>
        /// No check is made that low is below high; both values are stored as given.
        /// </summary>
        public DoubleRange(double low, double high)
        {
            Low = low;
            High = high;
        }

        public double Low { get; set; }

        public double High { get; set; }
    }

    /// <summary>A plotted reading: position (time or m/z), intensity and the raw-file flags.</summary>
    public struct PeaksPoint
    {
        public double Position { get; set; }

        public double Intensity { get; set; }

        public int ScanNumber { get; set; }

        /// <summary>
        /// Each boolean property below reads or writes part of this value, so a flag set directly
        /// here shows through them and the reverse.
        /// </summary>
        public PeakOptions Flags { get; set; }

        public bool Saturated
        {
            get { return Has(PeakOptions.Saturated); }
            set { Set(PeakOptions.Saturated, value); }
        }

        public bool Fragmented
        {
            get { return Has(PeakOptions.Fragmented); }
            set { Set(PeakOptions.Fragmented, value); }
        }

        public bool LockPeak
        {
            get { return Has(PeakOptions.LockPeak); }
            set { Set(PeakOptions.LockPeak, value); }
        }

        public bool Merged
        {
            get { return Has(PeakOptions.Merged); }
            set { Set(PeakOptions.Merged, value); }
        }

        public bool Modified
        {
            get { return Has(PeakOptions.Modified); }
            set { Set(PeakOptions.Modified, value); }
        }

        public bool Reference
        {
            get { return Has(PeakOptions.Reference); }
            set { Set(PeakOptions.Reference, value); }
        }

        public bool Exception
        {
            get { return Has(PeakOptions.Exception); }
            set { Set(PeakOptions.Exception, value); }
        }

        private bool Has(PeakOptions flag)
        {
            // True when the flag shares any set bit with Flags.
            return (Flags & flag) != 0;
        }

        private void Set(PeakOptions flag, bool value)
        {
            // Only the flag's bits change: setting ORs them in and clearing masks them out, so
            // with Saturated and Merged set, Set(Saturated, false) leaves Merged set.
            Flags = value ? Flags | flag : Flags & ~flag;
        }
    }

    /// <summary>The readings of one trace or scan segment, in position order.</summary>
    public class PeaksPointArray
    {
        /// <summary>
        /// Starts empty and is never null, so Length and AllReadings work before any points are
        /// set.
        /// </summary>
        private PeaksPoint[] _points = new PeaksPoint[0];

        public int Length
        {
            get { return _points.Length; }
        }

        /// <summary>
        /// Returns a copy of the struct, so changing a value or flag on the result does not change
        /// the stored reading.
        /// </summary>
        public PeaksPoint this[int index]
        {
            get { return _points[index]; }
        }

        /// <summary>Replaces the readings with the given points.</summary>
        public void PointsArray(PeaksPoint[] points)
        {
            // Keeps the caller's array itself rather than a copy, so later writes to that array
            // show here; null becomes an empty array.
            _points = points ?? new PeaksPoint[0];
        }

        /// <summary>
        /// X and Y give the position and intensity of one reading; an index outside 0 to Length-1
        /// throws.
        /// </summary>
        public double X(int index)
        {
            return _points[index].Position;
        }

        public double Y(int index)
        {
            return _points[index].Intensity;
        }

        public static PeaksPointArray FromArrays(double[] intensities, double[] positions)
        {
            return FromArrays(intensities, positions, null);
        }

        public static PeaksPointArray FromArrays(double[] intensities, double[] positions, int[] scans)
        {
            // Only indexes that have both values become points: 5 intensities with 4 positions
            // give 4 points, and the fifth intensity is dropped.
            int length = Math.Min(intensities.Length, positions.Length);
            var points = new PeaksPoint[length];
            for (int i = 0; i < length; i++)
            {
                points[i].Position = positions[i];
                points[i].Intensity = intensities[i];
                // Scan numbers are optional and may be shorter than the data; a missing one is
                // left as 0.
                points[i].ScanNumber = scans != null && i < scans.Length ? scans[i] : 0;
            }
            var array = new PeaksPointArray();
            array.PointsArray(points);
            return array;
        }
    }

    /// <summary>A point of a plotted series.</summary>
    public struct XYPoint
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>A plotted point that keeps the keys of the sample and peak it stands for.</summary>
    public struct NamedPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public string Key { get; set; }

        public string PeakKey { get; set; }
    }

    /// <summary>
    /// A scan prepared for plotting: readings and mass range per segment, the scan's mass range,
    /// base peak and whether it is centroided.
    /// </summary>
    public class GraphicsScan
    {
        /// <summary>
        /// Both arrays always have the same length, which the Segments setter keeps; a range stays
        /// null until SetSegmentMassRange is called for its segment.
        /// </summary>
        private PeaksPointArray[] _readings;
        private DoubleRange[] _ranges;

        public GraphicsScan(int segments)
        {
            // Runs the Segments setter, which creates the per-segment arrays; a count below 1
            // gives one segment.
            Segments = segments;
        }

        public int ScanNumber { get; set; }

        public double LowMass { get; set; }

        public double HighMass { get; set; }

        public double BasePeakIntensity { get; set; }

        public double BasePeakMass { get; set; }

        public bool IsCentroid { get; set; }

        /// <summary>Number of segments; setting it keeps the readings of the segments that remain.</summary>
        public int Segments
        {
            get { return _readings.Length; }
            set
            {
                // At least one segment is kept, so a value of 0 or less gives 1.
                int count = Math.Max(1, value);
                var readings = new PeaksPointArray[count];
                var ranges = new DoubleRange[count];
                for (int i = 0; i < count; i++)
                {
                    // Existing segments keep their readings and ranges by index. Growing from 2 to
                    // 3 keeps segments 0 and 1 and adds an empty reading array and a null range,
                    // while shrinking drops the trailing segments.
                    readings[i] = _readings != null && i < _readings.Length ? _readings[i] : new PeaksPointArray();
                    ranges[i] = _ranges != null && i < _ranges.Length ? _ranges[i] : null;
                }
                _readings = readings;
                _ranges = ranges;
            }
        }

        /// <summary>Sets the readings of a segment from the first count points of the array.</summary>
        public void SetReadings(PeaksPointArray readings, int count, int segment)
        {
            // Copies at most count points and never more than the source holds, so count 10 on 6
            // readings copies 6; the scan then holds its own array, not the source's.
            var points = new PeaksPoint[Math.Min(count, readings.Length)];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = readings[i];
            }
            var array = new PeaksPointArray();
            array.PointsArray(points);
            // A segment outside 0 to Segments-1 throws; otherwise the new readings replace the old
            // ones.
            _readings[segment] = array;
        }

        public PeaksPointArray GetReadings(int segment)
        {
            return _readings[segment];
        }

        public void SetSegmentMassRange(double low, double high, int segment)
        {
            // Stored as given, without comparing it to the whole scan's LowMass and HighMass.
            _ranges[segment] = new DoubleRange(low, high);
        }

        /// <summary>All readings of all segments in order.</summary>
        public IEnumerable<PeaksPoint> AllReadings()
        {
            // Lazy: nothing is read until enumeration, and readings come segment 0 first, each
            // segment in its stored order.
            foreach (var segment in _readings)
            {
                for (int i = 0; i < segment.Length; i++)
                {
                    yield return segment[i];
                }
            }
        }
    }

    /// <summary>A symbol drawn at data points or marker ends.</summary>
    public class Symbol : ICloneable
    {
        public enum SymbolType
        {
            None = 0,
            Circle = 1,
            Square = 2,
            SquareVertical = 3,
            Triangle = 4,
            Cross = 5
        }

        public Symbol(SymbolType type)
        {
            Type = type;
            // The default size is 6 units, which gives a half-size of 3 around the centre in Draw.
            Size = 6;
        }

        public SymbolType Type { get; set; }

        public int Size { get; set; }

        public object Clone()
        {
            // A shallow copy; Type and Size are values, so the clone can be resized or retyped
            // without touching the original.
            return MemberwiseClone();
        }

        /// <summary>Draws the symbol centred on a point.</summary>
        public void Draw(Graphics graphics, Color color, PointF at)
        {
            // Shapes are laid out from the centre: with Size 6, half is 3, so a circle fills the 6
            // by 6 box whose corner is 3 left of and 3 above the point.
            float half = Size / 2f;
            using (var pen = new Pen(color))
            using (var brush = new SolidBrush(color))
            {
                switch (Type)
                {
                    case SymbolType.Circle:
                        graphics.FillEllipse(brush, at.X - half, at.Y - half, Size, Size);
                        break;
                    case SymbolType.Square:
                        graphics.FillRectangle(brush, at.X - half, at.Y - half, Size, Size);
                        break;
                    case SymbolType.SquareVertical:
                        // Half as wide as it is tall: with Size 6 the bar is 3 wide and 6 high,
                        // and its left edge at X - 1.5 keeps it centred.
                        graphics.FillRectangle(brush, at.X - half / 2, at.Y - half, half, Size);
                        break;
                    case SymbolType.Triangle:
                        // Apex up: the top vertex is half above the point, and the base runs half
                        // below it, from half left to half right.
                        graphics.FillPolygon(brush, new[] { new PointF(at.X, at.Y - half), new PointF(at.X - half, at.Y + half), new PointF(at.X + half, at.Y + half) });
                        break;
                    case SymbolType.Cross:
                        // The cross is the only shape drawn with the pen, as two outlined
                        // diagonals; None, or any other value, draws nothing.
                        graphics.DrawLine(pen, at.X - half, at.Y - half, at.X + half, at.Y + half);
                        graphics.DrawLine(pen, at.X - half, at.Y + half, at.X + half, at.Y - half);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A shape drawn over a trace between two positions: a filled or outlined area from
    /// (StartPosition, StartIntensity) to (EndPosition, EndIntensity) down to the axis (Trapezoidal,
    /// None) or between the baseline and the drop intensities (Filled with DrawDrop).
    /// </summary>
    public class GraphicMarker
    {
        public enum Style
        {
            None = 0,
            Trapezoidal = 1,
            Filled = 2
        }

        public enum ScaleType
        {
            classic = 0,
            XY = 1,
            Workspace = 2
        }

        public enum FillDirectionType
        {
            DropLeftToRight = 0,
            Down = 1
        }

        public GraphicMarker()
        {
            // New markers fill in light grey with a black line; MarkerStyle, Scale and
            // FillDirection start at their first enum values (None, classic, DropLeftToRight).
            Fill = true;
            LineColor = Color.Black;
            FillColor = Color.LightGray;
        }

        public int IdValue { get; set; }

        public Color FillColor { get; set; }

        public Color LineColor { get; set; }

        public ScaleType Scale { get; set; }

        public ScaleType IntensityScale { get; set; }

        public bool Behind { get; set; }

        public bool DrawDrop { get; set; }

        public Style MarkerStyle { get; set; }

        public string GroupName { get; set; }

        public double StartPosition { get; set; }

        public double EndPosition { get; set; }

        public double StartIntensity { get; set; }

        public double EndIntensity { get; set; }

        public double DropStartIntensity { get; set; }

        public double DropEndIntensity { get; set; }

        public int TraceMarkerDrawnOn { get; set; }

        public bool Outline { get; set; }

        public bool Fill { get; set; }

        public Symbol SymbolAtMarkerEnds { get; set; }

        public FillDirectionType FillDirection { get; set; }
    }

    /// <summary>A list of markers, such as the envelopes of detected peaks.</summary>
    public class GraphicMarkerList : List<GraphicMarker>
    {
    }

    /// <summary>
    /// One piece of label text for a peak; HasSmallText for flags written in a smaller font.
    /// </summary>
    public class TextLabelData
    {
        public TextLabelData(string text) : this(text, true, false)
        {
        }

        public TextLabelData(string text, bool centred, bool leftAligned)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public bool HasSmallText { get; set; }
    }

    /// <summary>Supplies the label text a plot writes at peaks.</summary>
    public interface IPeakLabelBuilder
    {
        Size GetLabelSizeInChars(Size size);

        bool HasCustomLabels(int traceId);

        ReadOnlyCollection<TextLabelData> AddCustomLabels(int traceId, double position, bool testDraw);

        bool LabelAboveGraph();

        bool ContainsSubscript();

        DoubleRange[] GetReplacementLabelPoints(int traceId, double startXRange, double endXRange);
    }

    /// <summary>A label of several lines anchored at a peak apex of a trace.</summary>
    public class PeakLabel
    {
        public string[] LineList { get; set; }

        public int Lines { get; set; }

        public int Priority { get; set; }

        public TextLabel.XAnchor XAnchor { get; set; }

        public TextLabel.YAnchor YAnchor { get; set; }

        public TextLabel.TextAlign TextAlign { get; set; }

        public bool AboveGraph { get; set; }

        public double Position { get; set; }

        public double Intensity { get; set; }

        public double EndPosition { get; set; }

        public double EndIntensity { get; set; }

        public int Trace { get; set; }

        /// <summary>Per line: true when the line holds formula markup.</summary>
        public bool[] Formula { get; set; }

        /// <summary>The lines in use, copied when the label is added.</summary>
        public string[] Text
        {
            get { return (LineList ?? new string[0]).Take(Lines).ToArray(); }
        }
    }

    /// <summary>
    /// The peak labels of one trace with the style they are drawn in (colours, line, box,
    /// rotation).
    /// </summary>
    public class TextLabel
    {
        public enum XAnchor
        {
            Left = 0,
            Center = 1,
            Right = 2
        }

        public enum YAnchor
        {
            Top = 0,
            Center = 1,
            Bottom = 2
        }

        public enum TextAlign
        {
            Left = 0,
            Center = 1,
            Right = 2
        }

        private readonly List<PeakLabel> _labels = new List<PeakLabel>();

        public TextLabel()
        {
            LineColor = Color.Black;
            TextColor = Color.Black;
            LineThickness = 1;
        }

        public ReadOnlyCollection<PeakLabel> Labels
        {
            // A read-only view over the live list, so labels added later appear in it, but callers
            // can only add through AddNewLabel.
            get { return _labels.AsReadOnly(); }
        }

        public bool SmoothJoiningLine { get; set; }

        public int LineThickness { get; set; }

        public Color LineColor { get; set; }

        public Color TextColor { get; set; }

        public bool AllowLabelsBelowPeakApex { get; set; }

        public bool ElbowMarkersPermitted { get; set; }

        public bool AutoSpaceForRotatedLabels { get; set; }

        public bool Boxed { get; set; }

        public bool Rotate { get; set; }

        public int RotatedLabelSpace { get; set; }

        public bool ProtectFromOverlap { get; private set; }

        public bool ProtectFromTrace { get; private set; }

        public int Trace { get; set; }

        /// <summary>Adds a label; its text lines are copied, so the caller may reuse its array.</summary>
        public void AddNewLabel(PeakLabel label)
        {
            label.LineList = label.Text;
            label.Lines = label.LineList.Length;
            _labels.Add(label);
        }

        public void SetProtection(bool fromOverlap, bool fromTrace)
        {
            // Both flags have private setters, so this is the only way to change them, and they
            // always change together.
            ProtectFromOverlap = fromOverlap;
            ProtectFromTrace = fromTrace;
        }
    }

    /// <summary>Fills a heading block when it is drawn.</summary>
    public delegate void Create(TextBlock block);

    /// <summary>
    /// A block of heading text, a given number of lines about Width characters wide. Its content
    /// is made when it is drawn, by LateCreate: Append continues the current line after a gap
    /// (in character widths), Add starts text at a column of a line (-1001 right aligned, -1002
    /// centred). "&lt;sup&gt;...&lt;/sup&gt;" in a text is written raised.
    /// </summary>
    public class TextBlock
    {
        /// <summary>
        /// Sentinel columns: Draw compares a column with these exactly before treating it as a
        /// character position, so any other negative column is placed that many character widths
        /// left of the area.
        /// </summary>
        public const double RightAligned = -1001.0;
        public const double Centred = -1002.0;

        private readonly List<TextItem> _items = new List<TextItem>();
        /// <summary>
        /// The line Append writes to; Add moves it to the line it wrote, and ClearMessages resets
        /// it to 0.
        /// </summary>
        private int _currentLine;

        public TextBlock(float width, int lines, Font font)
        {
            Width = width;
            Lines = lines;
            Font = font;
        }

        public float Width { get; private set; }

        public int Lines { get; private set; }

        public Font Font { get; set; }

        public Create LateCreate { get; set; }

        public void ClearMessages()
        {
            _items.Clear();
            _currentLine = 0;
        }

        public void Append(string text, double gap, Color color)
        {
            Append(text, gap, color, false);
        }

        public void Append(string text, double gap, Color color, bool bold)
        {
            // A Column of NaN marks an appended item, so Draw places it after the end of the
            // previous item on the same line rather than at a fixed column.
            _items.Add(new TextItem { Text = text ?? string.Empty, Line = _currentLine, Gap = gap, Column = double.NaN, Color = color, Bold = bold });
        }

        public void Add(string text, double column, int line, Color color)
        {
            Add(text, column, line, color, false);
        }

        public void Add(string text, double column, int line, Color color, bool bold)
        {
            // Only Add checks the line; Append uses whichever line Add last set, or 0.
            if (line < 0 || line >= Lines)
            {
                throw new ArgumentOutOfRangeException("line", "The block has " + Lines + " lines");
            }
            _currentLine = line;
            _items.Add(new TextItem { Text = text ?? string.Empty, Line = line, Gap = 0, Column = column, Color = color, Bold = bold });
        }

        /// <summary>Runs LateCreate and returns the text of each line (for display and tests).</summary>
        public string[] Create()
        {
            // LateCreate runs on every call, before the lines are built, so the result shows the
            // items present after it has run.
            if (LateCreate != null)
            {
                LateCreate(this);
            }
            var lines = new string[Lines];
            for (int line = 0; line < Lines; line++)
            {
                // Empty texts are skipped, and the rest are joined with single spaces in the order
                // added, ignoring gaps, columns and colours; markup stays as written, so "m/z"
                // then "500" gives "m/z 500".
                lines[line] = string.Join(" ", _items.Where(i => i.Line == line && i.Text.Length > 0).Select(i => i.Text));
            }
            return lines;
        }

        /// <summary>Draws the block into a rectangle, one text line per font height.</summary>
        public void Draw(Graphics graphics, RectangleF area)
        {
            // Runs LateCreate through Create first, so drawing always shows the block's current
            // content.
            Create();
            Font font = Font ?? SystemFonts.DefaultFont;
            // One character width is taken as 0.6 of the measured width of a zero; gaps and
            // columns are multiples of it.
            float charWidth = graphics.MeasureString("0", font).Width * 0.6f;
            float lineHeight = font.GetHeight(graphics);
            using (var bold = new Font(font, FontStyle.Bold))
            {
                // Holds, for each line, where the last drawn item ended, measured from the area's
                // left edge; every line starts at 0.
                float[] x = new float[Lines];
                foreach (var item in _items)
                {
                    Font itemFont = item.Bold ? bold : font;
                    float width = MeasureMarkup(graphics, item.Text, itemFont);
                    float left;
                    if (double.IsNaN(item.Column))
                    {
                        // An appended item starts gap character widths after the previous item's
                        // end, so a previous end of 40 with gap 2 and a character width of 5 gives
                        // 50.
                        left = x[item.Line] + (float)(item.Gap * charWidth);
                    }
                    else if (item.Column == RightAligned)
                    {
                        // A right-aligned item ends flush with the area's right edge, and a
                        // centred one splits the spare width equally on both sides.
                        left = area.Width - width;
                    }
                    else if (item.Column == Centred)
                    {
                        left = (area.Width - width) / 2;
                    }
                    else
                    {
                        left = (float)(item.Column * charWidth);
                    }
                    DrawMarkup(graphics, item.Text, itemFont, item.Color, new PointF(area.Left + left, area.Top + item.Line * lineHeight));
                    // Every item moves the line's end, whatever its placement, so a later Append
                    // follows the item drawn just before it, right-aligned and centred items
                    // included.
                    x[item.Line] = left + width;
                }
            }
        }

        /// <summary>
        /// Splits text into runs, each paired with true when raised: "ab&lt;sup&gt;2&lt;/sup&gt;c"
        /// gives ("ab", false), ("2", true), ("c", false). Tags match in any case, an unclosed
        /// &lt;sup&gt; raises the rest of the text, and empty text yields nothing.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, bool>> Parts(string text)
        {
            int position = 0;
            while (position < text.Length)
            {
                int open = text.IndexOf("<sup>", position, StringComparison.OrdinalIgnoreCase);
                if (open < 0)
                {
                    yield return new KeyValuePair<string, bool>(text.Substring(position), false);
                    yield break;
                }
                int close = text.IndexOf("</sup>", open, StringComparison.OrdinalIgnoreCase);
                if (close < 0)
                {
                    close = text.Length;
                }
                yield return new KeyValuePair<string, bool>(text.Substring(position, open - position), false);
                // 5 and 6 are the lengths of the opening and closing tags, skipped here and below.
                yield return new KeyValuePair<string, bool>(text.Substring(open + 5, close - open - 5), true);
                // Clamped so that a missing closing tag, with close set to the end, ends the loop
                // instead of running past the text.
                position = Math.Min(text.Length, close + 6);
            }
        }

        /// <summary>
        /// Sums the widths of the runs, measuring raised runs in a font 0.7 times the size, as
        /// DrawMarkup lays them out; empty runs add nothing.
        /// </summary>
        private static float MeasureMarkup(Graphics graphics, string text, Font font)
        {
            float width = 0;
            using (var small = new Font(font.FontFamily, font.Size * 0.7f, font.Style))
            {
                foreach (var part in Parts(text))
                {
                    if (part.Key.Length > 0)
                    {
                        width += graphics.MeasureString(part.Key, part.Value ? small : font).Width;
                    }
                }
            }
            return width;
        }

        private static void DrawMarkup(Graphics graphics, string text, Font font, Color color, PointF at)
        {
            using (var brush = new SolidBrush(color))
            using (var small = new Font(font.FontFamily, font.Size * 0.7f, font.Style))
            {
                float x = at.X;
                foreach (var part in Parts(text))
                {
                    if (part.Key.Length == 0)
                    {
                        continue;
                    }
                    Font partFont = part.Value ? small : font;
                    // A raised run uses the 0.7-size font and is shifted up by 0.3 of the base
                    // font's Size, so by 3 for a Size of 10.
                    graphics.DrawString(part.Key, partFont, brush, x, part.Value ? at.Y - font.Size * 0.3f : at.Y);
                    // Each run starts where the previous one ended, using the same measurement as
                    // MeasureMarkup so that drawn and measured widths agree.
                    x += graphics.MeasureString(part.Key, partFont).Width;
                }
            }
        }

        /// <summary>One piece of text of a block.</summary>
        public class TextItem
        {
            public string Text { get; set; }

            public int Line { get; set; }

            public double Gap { get; set; }

            public double Column { get; set; }

            public Color Color { get; set; }

            public bool Bold { get; set; }
        }
    }

    /// <summary>
    /// Formats the value a trace is normalised to: three significant digits in exponent form,
    /// e.g. 1234567 gives "1.23E6", 0 gives "0".
    /// </summary>
    public class BaseFormat
    {
        private readonly double _value;

        public BaseFormat(double value)
        {
            _value = value;
        }

        public string ValueAsString()
        {
            // Zero, NaN and infinities all print as "0", which also keeps Log10 from being given
            // 0.
            if (_value == 0 || double.IsNaN(_value) || double.IsInfinity(_value))
            {
                return "0";
            }
            // The exponent is the power of ten of the leading digit: 1234567 gives 6 and a
            // mantissa of 1.234567, printed as "1.23E6", and 0.05 gives -2 and "5.00E-2".
            int exponent = (int)Math.Floor(Math.Log10(Math.Abs(_value)));
            double mantissa = _value / Math.Pow(10, exponent);
            // Rounding to two places can carry into a second digit: 9999 gives a mantissa of
            // 9.999, which rounds to 10.00, so it becomes 0.9999 with exponent 4 and prints
            // "1.00E4".
            if (Math.Round(mantissa, 2) >= 10)
            {
                mantissa /= 10;
                exponent++;
            }
            // The invariant culture keeps the point as the decimal separator whatever the system
            // locale is.
            return mantissa.ToString("F2", CultureInfo.InvariantCulture) + "E" + exponent.ToString(CultureInfo.InvariantCulture);
        }
    }
}
