/*
 * Draws a time chart of a PTV inlet method: the inlet temperature program, the carrier flow, and
 * bars for the purge, split and optional backflush valves, all against time in minutes. OnLoad
 * works out every phase boundary time from the method once and sets the zoom range. CalcRectangles
 * splits the panel into stacked bands, and it runs again on each resize. The Paint handler then
 * draws each band, and CalcX maps times to pixels using the current zoom level. The zoom buttons
 * change that level and repaint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Brimerel.GCMS.GC;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Method.Inlet
{
    /// <summary>
    /// Tool-window form built for one PTV method. What it draws is fixed when it loads.
    /// </summary>
    public class PTVChartDlg : Form
    {
        private static readonly Color GraphColor = Color.FromArgb(32, 32, 128);
        private static readonly Color ValveColor = Color.FromArgb(64, 128, 64);
        /// <summary>
        /// The x axis runs from TimeMin (1.5 minutes before start) to m_timeMax. The preparation
        /// phase spans TimePrep to TimeStart, and every phase time is measured from TimeStart.
        /// </summary>
        private static readonly TimeSpan TimeMin = TimeSpan.FromMinutes(-1.5);
        private static readonly TimeSpan TimePrep = TimeSpan.FromMinutes(-1.0);
        private static readonly TimeSpan TimeStart = TimeSpan.Zero;
        /// <summary>
        /// Scales a span by dividing its milliseconds. It gives the visible span for a zoom level
        /// and the midpoint of two times.
        /// </summary>
        private static TimeSpan Div(TimeSpan time, double div)
        {
            return TimeSpan.FromMilliseconds(time.TotalMilliseconds / div);
        }
        /// <summary>
        /// Ratio of two spans as a plain number. CalcX uses it to get a time's fraction of the full
        /// axis.
        /// </summary>
        private static double Div(TimeSpan time1, TimeSpan time2)
        {
            return time1.TotalMilliseconds / time2.TotalMilliseconds;
        }
        /// <summary>
        /// Dividing a signed temperature difference by a rate gives a negative span when the target
        /// is below the start temperature. Taking the absolute value turns a cooling ramp into a
        /// positive duration.
        /// </summary>
        private static TimeSpan Abs(TimeSpan time)
        {
            return TimeSpan.FromTicks(Math.Abs(time.Ticks));
        }

        /// <summary>
        /// Method and backflush flag from the constructor. The flag decides whether the backflush
        /// band gets any height and whether it is drawn.
        /// </summary>
        private PTVMethod m_ptv;
        private bool m_backflush;

        /// <summary>
        /// m_range is the zoom level, from 0 (most zoomed in) up to m_rangeMax (whole axis). For
        /// each step below m_rangeMax, CalcX doubles the x scale.
        /// </summary>
        private int m_range;
        private int m_rangeMax;

        /// <summary>
        /// Band rectangles inside the panel. CalcRectangles recomputes them on load and on resize.
        /// </summary>
        private Rectangle m_rectBounds;
        private Rectangle m_rectLabels;
        private Rectangle m_rectTemperature;
        private Rectangle m_rectFlow;
        private Rectangle m_rectPurge;
        private Rectangle m_rectSplit;
        private Rectangle m_rectBackflush;
        private Rectangle m_rectAxis;

        /// <summary>
        /// Phase boundary times, set only in OnLoad and measured from TimeStart. m_timeMax is the
        /// right end of the fully zoomed-out axis.
        /// </summary>
        private TimeSpan m_timeEvapStart;
        private TimeSpan m_timeEvapRampEnd;
        private TimeSpan m_timeTransferStart;
        private TimeSpan m_timeTransferRampStart;
        private TimeSpan m_timeTransferRampEnd;
        private TimeSpan m_timeCleanStart;
        private TimeSpan m_timeCleanRampEnd;
        private TimeSpan m_timeEnd;
        private TimeSpan m_timeMax;
        private IContainer components;
        private Panel pnlChart;
        private Button btnZoomIn;
        private Button btnZoomOut;
        private ImageList imageList;

        /// <summary>
        /// Only stores its arguments. All times are derived in OnLoad, so the method must be
        /// complete before the form is shown.
        /// </summary>
        public PTVChartDlg(PTVMethod ptv, bool backflush)
        {
            InitializeComponent();

            m_ptv = ptv;
            m_backflush = backflush;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Calculate times
            m_timeEvapStart = TimeStart + m_ptv.InjectTime;
            // The evaporation ramp ends where it starts unless the phase is used with a positive
            // rate. A zero or negative rate gives an instant step in the trace.
            m_timeEvapRampEnd = m_timeEvapStart;
            Temperature tempEvap;
            TimeSpan timeEvap;
            if (m_ptv.UseEvaporationPhase)
            {
                tempEvap = m_ptv.EvapTemperature;
                if (m_ptv.EvapRate.PerMinute.Celsius > 0)
                {
                    // The ramp runs from the inlet's base Temperature to the evaporation
                    // temperature. For example, 50 °C to 100 °C at 10 °C/min adds 5 minutes.
                    m_timeEvapRampEnd += PTVChartDlg.Abs((tempEvap - ((InletMethod)m_ptv).Temperature) / m_ptv.EvapRate);
                }
                timeEvap = m_ptv.EvapTime;
            }
            else
            {
                // With no evaporation phase the temperature stays at the base value, and the
                // transfer ramp below starts from there.
                tempEvap = ((InletMethod)m_ptv).Temperature;
                timeEvap = TimeSpan.Zero;
            }
            m_timeTransferStart = m_timeEvapRampEnd + timeEvap;
            m_timeTransferRampStart = m_timeTransferStart;
            // Only solvent split and large volume injection delay the transfer ramp by
            // TransferTemperatureDelay. In other modes the ramp starts as soon as the transfer
            // phase does.
            if (IsSolventSplitOrLargeVolume)
            {
                m_timeTransferRampStart += m_ptv.TransferTemperatureDelay;
            }
            m_timeTransferRampEnd = m_timeTransferRampStart;
            if (m_ptv.TransferRate.PerMinute.Celsius > 0)
            {
                // Ramps from tempEvap, which is the evaporation temperature or the base
                // temperature, up to the transfer temperature.
                m_timeTransferRampEnd += PTVChartDlg.Abs((m_ptv.TransferTemperature - tempEvap) / m_ptv.TransferRate);
            }
            m_timeCleanStart = m_timeTransferRampEnd + m_ptv.TransferTime;
            m_timeCleanRampEnd = m_timeCleanStart;
            TimeSpan timeClean;
            if (m_ptv.UseCleaningPhase)
            {
                if (m_ptv.CleanRate.PerMinute.Celsius > 0)
                {
                    // The cleaning ramp starts from the transfer temperature, matching the point
                    // where the temperature trace begins that segment.
                    m_timeCleanRampEnd += PTVChartDlg.Abs((m_ptv.CleanTemperature - m_ptv.TransferTemperature) / m_ptv.CleanRate);
                }
                timeClean = m_ptv.CleanTime;
            }
            else
            {
                timeClean = TimeSpan.Zero;
            }
            m_timeEnd = m_timeCleanRampEnd + timeClean;
            // Leaves two minutes after the end of the method. The post-cycle temperature segment
            // and the last flow segment are drawn there.
            m_timeMax = m_timeEnd + TimeSpan.FromMinutes(2.0);

            // Get ranges
            m_rangeMax = (int)(Math.Log10(m_timeMax.TotalMinutes / 8.0) / Math.Log10(2.0)) + 1;
            // Short methods can give a negative level, for example a span under 2 minutes gives
            // -1. Clamping to 0 leaves a single level with both zoom buttons disabled.
            if (m_rangeMax < 0)
                m_rangeMax = 0;
            // Opens fully zoomed out.
            m_range = m_rangeMax;
            SetRangeButtons();

            CalcRectangles();
        }
        /// <summary>
        /// Bands depend on the panel size, so they are recomputed before the repaint.
        /// </summary>
        private void pnlChart_Resize(object sender, EventArgs e)
        {
            CalcRectangles();
            pnlChart.Invalidate();
        }
        private void pnlChart_Paint(object sender, PaintEventArgs e)
        {
            // The background goes first because it fills the plot area white. Every band is drawn
            // over it.
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            DrawBackground(e.Graphics);
            DrawTemperature(e.Graphics);
            DrawFlow(e.Graphics);
            DrawPurge(e.Graphics);
            DrawSplit(e.Graphics);
            if (m_backflush)
            {
                DrawBackflush(e.Graphics);
            }
        }
        /// <summary>
        /// SetRangeButtons runs even when the level did not change, so the enabled state of both
        /// buttons stays in step with m_range.
        /// </summary>
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            if (m_range > 0)
            {
                m_range--;
                pnlChart.Invalidate();
            }
            SetRangeButtons();
        }
        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            if (m_range < m_rangeMax)
            {
                m_range++;
                pnlChart.Invalidate();
            }
            SetRangeButtons();
        }

        /// <summary>
        /// Both modes share the same flow and valve behaviour: an inject flow during injection, the
        /// split valve open until transfer, and optional backflush during injection.
        /// </summary>
        private bool IsSolventSplitOrLargeVolume
        {
            get
            {
                return m_ptv.SplitMode == PTVMode.SolventSplit || m_ptv.SplitMode == PTVMode.LargeVolumeInjection;
            }
        }
        /// <summary>
        /// Disables each zoom button at its end of the range 0..m_rangeMax.
        /// </summary>
        private void SetRangeButtons()
        {
            btnZoomIn.Enabled = m_range > 0;
            btnZoomOut.Enabled = m_range < m_rangeMax;
        }
        /// <summary>
        /// Gets the time's fraction of TimeMin..m_timeMax, doubles it once per zoom level below the
        /// maximum, then scales it to the bounds width. Example: axis ending at 30 min, levels 0 of
        /// 2. Time 0 gives 1.5/31.5 = 0.048, times 4 = 0.19 of the width. Later times fall past the
        /// right edge.
        /// </summary>
        private int CalcX(TimeSpan time)
        {
            double fraction = PTVChartDlg.Div(time - TimeMin, m_timeMax - TimeMin);
            for (int i = m_range; i < m_rangeMax; i++)
                fraction *= 2.0;
            return (int)Math.Round(m_rectBounds.Width * fraction) + m_rectBounds.Left;
        }
        /// <summary>
        /// Linear mapping with min at rect.Bottom and max at rect.Top. For 40..120 °C in a 100 px
        /// band, 80 °C lands 50 px above the bottom. Callers must pass max different from min.
        /// </summary>
        private int CalcY(Temperature value, Temperature min, Temperature max, Rectangle rect)
        {
            return Convert.ToInt32(rect.Bottom - rect.Height * (value - min) / (max - min));
        }
        private int CalcY(VolumeFlow value, VolumeFlow min, VolumeFlow max, Rectangle rect)
        {
            return Convert.ToInt32(rect.Bottom - rect.Height * (value - min) / (max - min));
        }
        /// <summary>
        /// Stacks bands upward from the bottom, after a 55 px left margin for section labels. For a
        /// 300 px panel: axis at 280, backflush at 259 (or zero height), split at 239, purge at
        /// 219, flow (a third of the height, 100 px) at 119. Temperature fills 10..119 below the 10
        /// px phase label strip.
        /// </summary>
        private void CalcRectangles()
        {
            m_rectBounds = pnlChart.ClientRectangle;
            m_rectBounds.X += 55;
            m_rectBounds.Width -= 55;

            m_rectLabels = m_rectBounds;
            m_rectLabels.Height = 10;

            m_rectAxis = m_rectBounds;
            m_rectAxis.Height = 20;
            m_rectAxis.Y = m_rectBounds.Bottom - m_rectAxis.Height;

            m_rectBackflush = m_rectBounds;
            m_rectBackflush.Height = m_backflush ? 20 : 0;
            m_rectBackflush.Y = m_rectAxis.Top - m_rectBackflush.Height - 1;

            m_rectSplit = m_rectBounds;
            m_rectSplit.Height = 20;
            m_rectSplit.Y = m_rectBackflush.Top - m_rectSplit.Height;

            m_rectPurge = m_rectBounds;
            m_rectPurge.Height = 20;
            m_rectPurge.Y = m_rectSplit.Top - m_rectPurge.Height;

            m_rectFlow = m_rectBounds;
            m_rectFlow.Height = m_rectFlow.Height / 3;
            m_rectFlow.Y = m_rectPurge.Top - m_rectFlow.Height;

            m_rectTemperature = m_rectBounds;
            m_rectTemperature.Y = m_rectLabels.Bottom;
            m_rectTemperature.Height = m_rectFlow.Top - m_rectLabels.Bottom;
        }
        /// <summary>
        /// Places the label in the left margin at the panel's left edge, centred vertically on the
        /// band.
        /// </summary>
        private void DrawSectionLabel(Graphics g, Rectangle rect, string label)
        {
            using (Brush brush = new SolidBrush(pnlChart.ForeColor))
            {
                g.DrawString(label, pnlChart.Font, brush, pnlChart.ClientRectangle.Left, rect.Top + (rect.Height - pnlChart.Font.Height) / 2);
            }
        }
        /// <summary>
        /// Uses the long label if it fits between the two times with 2 px to spare. Otherwise it
        /// tries label2, then the first letter of label1. The label is centred on the midpoint of
        /// the two times in the top strip.
        /// </summary>
        private void DrawPhaseLabel(Graphics g, Font font, TimeSpan time1, TimeSpan time2, string label1, string label2)
        {
            string label = label1;
            int width = CalcX(time2) - CalcX(time1);
            if (label2 != null)
            {
                if (width < g.MeasureString(label, pnlChart.Font).Width + 2)
                    label = label2;
            }
            if (width < g.MeasureString(label, pnlChart.Font).Width + 2)
                label = label1.Substring(0, 1);

            using (Brush brush = new SolidBrush(pnlChart.ForeColor))
            {
                float x = CalcX(Div((time1 + time2), 2.0)) - g.MeasureString(label, pnlChart.Font).Width / 2;
                g.DrawString(label, font, brush, x, m_rectLabels.Top);
            }
        }

        private void DrawBackground(Graphics g)
        {
            // The white plot area excludes the axis strip. One pixel is taken off the width so the
            // right border line falls inside the panel.
            Rectangle rect = m_rectBounds;
            rect.Height -= m_rectAxis.Height;
            g.FillRectangle(Brushes.White, rect);
            rect.Width -= 1;
            g.DrawRectangle(Pens.Black, rect);

            using (Font font = new Font(FontFamily.GenericSansSerif, 8.0f))
            {
                int range = m_range;
                // Visible span is m_timeMax divided by 2 for each level below the maximum. For
                // example, 30 min at level 0 of 2 gives 7.5 min, which picks 1-minute ticks.
                TimeSpan timeRange = PTVChartDlg.Div(m_timeMax, Math.Pow(2.0, m_rangeMax - range));
                double interval;
                if (timeRange.TotalMinutes > 500.0)
                    interval = 50.0;
                else if (timeRange.TotalMinutes > 200.0)
                    interval = 20.0;
                else if (timeRange.TotalMinutes > 100.0)
                    interval = 10.0;
                else if (timeRange.TotalMinutes > 50.0)
                    interval = 5.0;
                else if (timeRange.TotalMinutes > 20.0)
                    interval = 2.0;
                else if (timeRange.TotalMinutes > 5.0)
                    interval = 1.0;
                else
                    interval = 0.5;

                // Small intervals (2, 1 or 0.5) start at -1, labelled "prep", and step by 1 until
                // reaching 0, then step by the interval. With 0.5 the ticks are -1, 0, 0.5, 1.0
                // and so on. Labels use no decimals except for half-minute ticks.
                for (double i = (interval < 5.0 ? -1.0 : 0.0); i <= timeRange.TotalMinutes; i += (i < 0.0 ? 1.0 : interval))
                {
                    int x = CalcX(TimeSpan.FromMinutes(i));
                    g.DrawLine(Pens.Black, x, m_rectAxis.Top, x, m_rectAxis.Top + 5);
                    string label = (i == -1.0 ? "prep" : i.ToString(interval >= 1.0 ? "F0" : "F1"));
                    SizeF size = g.MeasureString(label, font);
                    g.DrawString(label, font, Brushes.Black, x - size.Width / 2, m_rectAxis.Top + 7);
                }

                // Grey vertical lines mark phase boundaries. The evaporation and cleaning lines
                // are drawn only when those phases are enabled.
                using (Pen pen = new Pen(Color.FromArgb(192, 192, 192)))
                {
                    int y1 = m_rectBounds.Top + 1;
                    int y2 = m_rectAxis.Top - 1;
                    int x;
                    x = CalcX(PTVChartDlg.TimePrep);
                    g.DrawLine(pen, x, y1, x, y2);
                    x = CalcX(PTVChartDlg.TimeStart);
                    g.DrawLine(pen, x, y1, x, y2);
                    if (m_ptv.UseEvaporationPhase)
                    {
                        x = CalcX(m_timeEvapStart);
                        g.DrawLine(pen, x, y1, x, y2);
                    }
                    x = CalcX(m_timeTransferStart);
                    g.DrawLine(pen, x, y1, x, y2);
                    if (m_ptv.UseCleaningPhase)
                    {
                        x = CalcX(m_timeCleanStart);
                        g.DrawLine(pen, x, y1, x, y2);
                    }
                    x = CalcX(m_timeEnd);
                    g.DrawLine(pen, x, y1, x, y2);
                }

                // Preparation is labelled unconditionally. Every other phase is labelled only when
                // its span has positive length, and a missing short label skips the second
                // fallback.
                DrawPhaseLabel(g, font, PTVChartDlg.TimePrep, PTVChartDlg.TimeStart, Resources.PTVPhase_Preparation, null);
                if (m_timeEvapStart > PTVChartDlg.TimeStart)
                {
                    DrawPhaseLabel(g, font, PTVChartDlg.TimeStart, m_timeEvapStart, Resources.PTVPhase_Injection, Resources.PTVPhase_InjectionShort);
                }
                if (m_ptv.UseEvaporationPhase && m_timeTransferStart > m_timeEvapStart)
                {
                    DrawPhaseLabel(g, font, m_timeEvapStart, m_timeTransferStart, Resources.PTVPhase_Evaporation, Resources.PTVPhase_EvaporationShort);
                }
                if (m_timeCleanStart > m_timeTransferStart)
                {
                    DrawPhaseLabel(g, font, m_timeTransferStart, m_timeCleanStart, Resources.PTVPhase_Transfer, Resources.PTVPhase_TransferShort);
                }
                if (m_ptv.UseCleaningPhase && m_timeEnd > m_timeCleanStart)
                {
                    DrawPhaseLabel(g, font, m_timeCleanStart, m_timeEnd, Resources.PTVPhase_Clean, null);
                }
            }
        }
        private void DrawTemperature(Graphics g)
        {
            Rectangle rect = m_rectTemperature;
            DrawSectionLabel(g, rect, Resources.PTVChart_Temperature);

            g.DrawLine(Pens.Black, CalcX(PTVChartDlg.TimeMin), rect.Bottom, CalcX(m_timeMax), rect.Bottom);

            // The range covers the base and transfer temperatures plus the evaporation and
            // cleaning temperatures only when those phases are enabled. Disabled phases cannot
            // stretch the scale.
            Temperature tempMax = ((InletMethod)m_ptv).Temperature;
            if (tempMax < m_ptv.EvapTemperature && m_ptv.UseEvaporationPhase)
                tempMax = m_ptv.EvapTemperature;
            if (tempMax < m_ptv.TransferTemperature)
                tempMax = m_ptv.TransferTemperature;
            if (tempMax < m_ptv.CleanTemperature && m_ptv.UseCleaningPhase)
                tempMax = m_ptv.CleanTemperature;

            Temperature tempMin = ((InletMethod)m_ptv).Temperature;
            if (tempMin > m_ptv.EvapTemperature && m_ptv.UseEvaporationPhase)
                tempMin = m_ptv.EvapTemperature;
            if (tempMin > m_ptv.TransferTemperature)
                tempMin = m_ptv.TransferTemperature;
            if (tempMin > m_ptv.CleanTemperature && m_ptv.UseCleaningPhase)
                tempMin = m_ptv.CleanTemperature;

            // The tick step grows with the maximum. The minimum is floored to a step, and the
            // maximum is ceiled and raised one more step so max is always above min. For 40..250
            // °C with step 20, the axis runs 40..280 and ticks go 40..260.
            int interval;
            if (tempMax.Celsius > 1000)
                interval = 200;
            else if (tempMax.Celsius > 500)
                interval = 100;
            else if (tempMax.Celsius > 100)
                interval = 20;
            else
                interval = 10;
            tempMin = Temperature.FromCelsius(Math.Floor(tempMin.Celsius / interval) * interval);
            tempMax = Temperature.FromCelsius(Math.Ceiling(tempMax.Celsius / interval) * interval + interval);

            using (Font font = new Font(FontFamily.GenericSansSerif, 6.0f))
            {
                int x = CalcX(PTVChartDlg.TimeMin);
                for (int temp = Convert.ToInt32(tempMin.Celsius); temp < tempMax.Celsius; temp += interval)
                {
                    int y = CalcY(Temperature.FromCelsius(temp), tempMin, tempMax, rect);
                    g.DrawLine(Pens.Black, x, y, x + 3, y);
                    // The minimum is a multiple of the step, so every tick is one. Only even
                    // multiples are labelled, which labels every other tick: 40 and 80, but not
                    // 60.
                    if (temp / interval % 2 == 0)
                    {
                        string label = temp.ToString();
                        SizeF size = g.MeasureString(label, font);
                        using (Brush brush = new SolidBrush(pnlChart.ForeColor))
                        {
                            g.DrawString(label, font, brush, x - size.Width - 2, y - font.Height / 2);
                        }
                    }
                }
            }

            // Final hold temperature. Without cleaning it equals the transfer temperature, so the
            // cleaning segment of the trace lies flat.
            Temperature tempEnd = m_ptv.UseCleaningPhase ? m_ptv.CleanTemperature : m_ptv.TransferTemperature;

            using (Pen pen = new Pen(PTVChartDlg.GraphColor, 2.0f))
            {
                // Builds the program as a polyline. It holds the base temperature to evaporation
                // start, ramps to the evaporation level (or stays put), holds until the transfer
                // ramp, ramps to transfer, holds to clean start, ramps to tempEnd, and holds to
                // the end.
                List<Point> points = new List<Point>();
                int x = CalcX(TimeMin); 
                int y = CalcY(((InletMethod)m_ptv).Temperature, tempMin, tempMax, rect); 
                points.Add(new Point(x, y));

                x = CalcX(m_timeEvapStart);
                points.Add(new Point(x, y));
                x = CalcX(m_timeEvapRampEnd);
                y = CalcY(m_ptv.UseEvaporationPhase ? m_ptv.EvapTemperature : ((InletMethod)m_ptv).Temperature, tempMin, tempMax, rect);
                points.Add(new Point(x, y));

                x = CalcX(m_timeTransferRampStart);
                points.Add(new Point(x, y));
                x = CalcX(m_timeTransferRampEnd);
                y = CalcY(m_ptv.TransferTemperature, tempMin, tempMax, rect);
                points.Add(new Point(x, y));

                x = CalcX(m_timeCleanStart);
                points.Add(new Point(x, y));
                x = CalcX(m_timeCleanRampEnd);
                y = CalcY(tempEnd, tempMin, tempMax, rect);
                points.Add(new Point(x, y));
                x = CalcX(m_timeEnd);
                points.Add(new Point(x, y));

                // With a post-cycle mode the line continues to the axis end. It slants back to the
                // base temperature for PostInjection and otherwise stays at tempEnd. With Off it
                // stops at m_timeEnd.
                if (m_ptv.PostCycleTemperatureMode != PTVPostCycleTempMode.Off)
                {
                    x = CalcX(m_timeMax);
                    y = CalcY(m_ptv.PostCycleTemperatureMode == PTVPostCycleTempMode.PostInjection ? ((InletMethod)m_ptv).Temperature : tempEnd, tempMin, tempMax, rect);
                    points.Add(new Point(x, y));
                }

                g.DrawLines(pen, points.ToArray());
            }
        }
        private void DrawFlow(Graphics g)
        {
            Rectangle rect = m_rectFlow;
            DrawSectionLabel(g, rect, Resources.PTVChart_Flow);

            g.DrawLine(Pens.Black, CalcX(PTVChartDlg.TimeMin), rect.Bottom, CalcX(m_timeMax), rect.Bottom);

            // Split flow counts only when enabled, and inject flow only in solvent split or large
            // volume modes. Both otherwise count as zero when scaling the axis.
            VolumeFlow flowSplit = (m_ptv.SplitFlowEnable ? m_ptv.SplitFlow : VolumeFlow.Zero);
            VolumeFlow flowInject = (IsSolventSplitOrLargeVolume ? m_ptv.InjectFlow : VolumeFlow.Zero);

            VolumeFlow flowMax = flowSplit;
            if (flowMax.MilPerMinute < flowInject.MilPerMinute)
                flowMax = flowInject;
            if (m_ptv.UseEvaporationPhase)
            {
                if (flowMax.MilPerMinute < m_ptv.EvapFlow.MilPerMinute)
                    flowMax = m_ptv.EvapFlow;
            }
            if (m_ptv.UseCleaningPhase)
            {
                if (flowMax.MilPerMinute < m_ptv.CleanFlow.MilPerMinute)
                    flowMax = m_ptv.CleanFlow;
            }

            // Same scaling rule as temperature, but with a zero floor. A zero maximum becomes 2,
            // so the range never collapses.
            int interval;
            if (flowMax.MilPerMinute > 1000)
                interval = 200;
            else if (flowMax.MilPerMinute > 500)
                interval = 100;
            else if (flowMax.MilPerMinute > 100)
                interval = 20;
            else if (flowMax.MilPerMinute > 10)
                interval = 10;
            else
                interval = 2;
            VolumeFlow flowMin = VolumeFlow.Zero;
            flowMax = VolumeFlow.FromMilPerMinute(Math.Ceiling(flowMax.MilPerMinute / interval) * interval + interval);

            using (Font font = new Font(FontFamily.GenericSansSerif, 6.0f))
            {
                int x = CalcX(PTVChartDlg.TimeMin);
                for (int flow = 0; flow < flowMax.MilPerMinute; flow += interval)
                {
                    int y = CalcY(VolumeFlow.FromMilPerMinute(flow), flowMin, flowMax, rect);
                    g.DrawLine(Pens.Black, x, y, x + 3, y);
                    if (flow / interval % 2 == 0)
                    {
                        string label = flow.ToString();
                        SizeF size = g.MeasureString(label, font);
                        using (Brush brush = new SolidBrush(pnlChart.ForeColor))
                        {
                            g.DrawString(label, font, brush, x - size.Width - 2, y - font.Height / 2);
                        }
                    }
                }
            }

            using (Pen pen = new Pen(PTVChartDlg.GraphColor, 2.0f))
            {
                // Split flow runs up to the preparation time. Splitless drops to zero there.
                // Solvent and LVI modes switch to inject flow, then to evaporation flow if used,
                // then to zero at transfer start. Each step adds two points at one x so the line
                // is vertical.
                List<Point> points = new List<Point>();
                TimeSpan time = PTVChartDlg.TimeMin;
                int y = CalcY(flowSplit, flowMin, flowMax, rect);
                points.Add(new Point(CalcX(time), y));

                time = PTVChartDlg.TimePrep;
                points.Add(new Point(CalcX(time), y));
                if (m_ptv.SplitMode == PTVMode.Splitless)
                {
                    y = CalcY(VolumeFlow.Zero, flowMin, flowMax, rect);
                    points.Add(new Point(CalcX(time), y));
                }
                else if (IsSolventSplitOrLargeVolume)
                {
                    y = CalcY(flowInject, flowMin, flowMax, rect);
                    points.Add(new Point(CalcX(time), y));
                    if (m_ptv.UseEvaporationPhase)
                    {
                        time = m_timeEvapStart;
                        points.Add(new Point(CalcX(time), y));
                        y = CalcY(m_ptv.EvapFlow, flowMin, flowMax, rect);
                        points.Add(new Point(CalcX(time), y));
                    }
                    time = m_timeTransferStart;
                    points.Add(new Point(CalcX(time), y));
                    y = CalcY(VolumeFlow.Zero, flowMin, flowMax, rect);
                    points.Add(new Point(CalcX(time), y));
                }
                if (m_ptv.SplitMode == PTVMode.Splitless || IsSolventSplitOrLargeVolume)
                {
                    // Zero flow lasts until SplitlessTime after the transfer ramp ends, clamped to
                    // the axis end. In other modes time stays at the preparation time.
                    time = m_timeTransferRampEnd + m_ptv.SplitlessTime;
                    if (time > m_timeMax)
                        time = m_timeMax;
                    points.Add(new Point(CalcX(time), y));
                }
                // Each later segment is added only if time has not already passed it. Without
                // cleaning, m_timeEnd equals m_timeCleanStart, so the clean flow segment is
                // skipped.
                if (time < m_timeCleanStart)
                {
                    y = CalcY(flowSplit, flowMin, flowMax, rect);
                    points.Add(new Point(CalcX(time), y));
                    time = m_timeCleanStart;
                    points.Add(new Point(CalcX(time), y));
                }
                if (time < m_timeEnd)
                {
                    y = CalcY(m_ptv.CleanFlow, flowMin, flowMax, rect);
                    points.Add(new Point(CalcX(time), y));
                    time = m_timeEnd;
                    points.Add(new Point(CalcX(time), y));
                }
                if (time < m_timeMax)
                {
                    y = CalcY(flowSplit, flowMin, flowMax, rect);
                    points.Add(new Point(CalcX(time), y));
                    points.Add(new Point(CalcX(m_timeMax), y));
                }

                g.DrawLines(pen, points.ToArray());
            }
        }
        /// <summary>
        /// Draws a thin full-width line and, over it, bars half the band height where the purge
        /// valve is shown active. Inflate removes a quarter of the height from the top and bottom.
        /// </summary>
        private void DrawPurge(Graphics g)
        {
            Rectangle rect = m_rectPurge;
            DrawSectionLabel(g, rect, Resources.PTVChart_Purge);

            using (Pen pen = new Pen(PTVChartDlg.ValveColor))
            {
                int y = rect.Top + rect.Height / 2;
                g.DrawLine(pen, CalcX(PTVChartDlg.TimeMin), y, CalcX(m_timeMax), y);
            }

            rect.Inflate(0, -rect.Height / 4);
            using (Brush brush = new SolidBrush(PTVChartDlg.ValveColor))
            {
                // On-column mode, or constant septum purge, shows the purge on for the whole axis.
                // Otherwise it is on until preparation and again from StopPurgeTime after the
                // transfer ramp end.
                if (m_ptv.SplitMode == PTVMode.OnColumn || ((InletMethod)m_ptv).ConstantSeptumPurge)
                {
                    rect.X = CalcX(PTVChartDlg.TimeMin);
                    rect.Width = CalcX(m_timeMax) - rect.X;
                    g.FillRectangle(brush, rect);
                }
                else
                {
                    rect.X = CalcX(PTVChartDlg.TimeMin);
                    rect.Width = CalcX(PTVChartDlg.TimePrep) - rect.X;
                    g.FillRectangle(brush, rect);
                    rect.X = CalcX(m_timeTransferRampEnd + ((InletMethod)m_ptv).StopPurgeTime);
                    rect.Width = CalcX(m_timeMax) - rect.X;
                    // The bar is skipped when its start lies at or beyond the axis end.
                    if (rect.Width > 0)
                        g.FillRectangle(brush, rect);
                }
            }
        }
        /// <summary>
        /// On-column mode shows the split bar across the whole axis. Other modes get an early bar
        /// that depends on the mode, plus a bar from SplitlessTime after the transfer ramp end to
        /// the axis end.
        /// </summary>
        private void DrawSplit(Graphics g)
        {
            Rectangle rect = m_rectSplit;
            DrawSectionLabel(g, rect, Resources.PTVChart_Split);

            using (Pen pen = new Pen(PTVChartDlg.ValveColor))
            {
                int y = rect.Top + rect.Height / 2;
                g.DrawLine(pen, CalcX(PTVChartDlg.TimeMin), y, CalcX(m_timeMax), y);
            }

            rect.Inflate(0, -rect.Height / 4);
            using (Brush brush = new SolidBrush(PTVChartDlg.ValveColor))
            {
                if (m_ptv.SplitMode == PTVMode.OnColumn)
                {
                    rect.X = CalcX(PTVChartDlg.TimeMin);
                    rect.Width = CalcX(m_timeMax) - rect.X;
                    g.FillRectangle(brush, rect);
                }
                else 
                {
                    // Splitless keeps the split bar only until preparation. Solvent split and LVI
                    // keep it until transfer start, matching the zero-flow step in DrawFlow.
                    if (m_ptv.SplitMode == PTVMode.Splitless)
                    {
                        rect.X = CalcX(PTVChartDlg.TimeMin);
                        rect.Width = CalcX(PTVChartDlg.TimePrep) - rect.X;
                        g.FillRectangle(brush, rect);
                    }
                    else if (IsSolventSplitOrLargeVolume)
                    {
                        rect.X = CalcX(PTVChartDlg.TimeMin);
                        rect.Width = CalcX(m_timeTransferStart) - rect.X;
                        g.FillRectangle(brush, rect);
                    }
                    rect.X = CalcX(m_timeTransferRampEnd + m_ptv.SplitlessTime);
                    rect.Width = CalcX(m_timeMax) - rect.X;
                    if (rect.Width > 0)
                        g.FillRectangle(brush, rect);
                }
            }
        }
        /// <summary>
        /// Called only when the flag is set, so its band has height. It draws an injection bar
        /// (preparation to transfer start) and a cleaning bar (clean start to end), each only when
        /// its mode and flag allow it.
        /// </summary>
        private void DrawBackflush(Graphics g)
        {
            Rectangle rect = m_rectBackflush;
            DrawSectionLabel(g, rect, Resources.PTVChart_Backflush);

            using (Pen pen = new Pen(PTVChartDlg.ValveColor))
            {
                int y = rect.Top + rect.Height / 2;
                g.DrawLine(pen, CalcX(PTVChartDlg.TimeMin), y, CalcX(m_timeMax), y);
            }

            rect.Inflate(0, -rect.Height / 4);
            using (Brush brush = new SolidBrush(PTVChartDlg.ValveColor))
            {
                if (IsSolventSplitOrLargeVolume)
                {
                    if (m_ptv.InjectBackflush)
                    {
                        rect.X = CalcX(PTVChartDlg.TimePrep);
                        rect.Width = CalcX(m_timeTransferStart) - rect.X;
                        g.FillRectangle(brush, rect);
                    }
                }
                if (m_ptv.UseCleaningPhase)
                {
                    if (m_ptv.CleanBackflush)
                    {
                        rect.X = CalcX(m_timeCleanStart);
                        rect.Width = CalcX(m_timeEnd) - rect.X;
                        g.FillRectangle(brush, rect);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the image list used by the zoom buttons.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the panel's Paint and Resize events and the button clicks
        /// to the handlers above. Sizes, positions and texts come from the form's resource file
        /// through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Brimerel.GCMS.Hermes.Controls.Method.Inlet.PTVChartDlg));
            this.pnlChart = new System.Windows.Forms.Panel();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlChart
            // 
            resources.ApplyResources(this.pnlChart, "pnlChart");
            this.pnlChart.BackColor = System.Drawing.Color.Transparent;
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlChart_Paint);
            this.pnlChart.Resize += new System.EventHandler(this.pnlChart_Resize);
            // 
            // btnZoomIn
            // 
            resources.ApplyResources(this.btnZoomIn, "btnZoomIn");
            this.btnZoomIn.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnZoomIn.FlatAppearance.BorderSize = 0;
            this.btnZoomIn.ImageList = this.imageList;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(2)))), ((int)(((byte)(252)))));
            this.imageList.Images.SetKeyName(0, "ZoomIn.bmp");
            this.imageList.Images.SetKeyName(1, "ZoomOut.bmp");
            // 
            // btnZoomOut
            // 
            resources.ApplyResources(this.btnZoomOut, "btnZoomOut");
            this.btnZoomOut.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnZoomOut.FlatAppearance.BorderSize = 0;
            this.btnZoomOut.ImageList = this.imageList;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // PTVChartDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnZoomOut);
            this.Controls.Add(this.btnZoomIn);
            this.Controls.Add(this.pnlChart);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PTVChartDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
    }
}
