using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrimerelFisher.CommonCore.MassSpecPlot.Controls
{
    /// <summary>
    /// Base of the plot controls: paints the headings, then the plot below them, then the corner
    /// heading over the plot.
    /// </summary>
    public class PlotControlBase : global::BrimerelFisher.CommonCore.MassSpecPlot.HeadingManager
    {
        public PlotControlBase()
        {
            BackColor = Color.White;
            UnselectedBorderColor = Color.Gray;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        [Browsable(false)]
        public Color UnselectedBorderColor { get; set; }

        /// <summary>The plot this control shows.</summary>
        protected virtual GraphPlotBase Plot
        {
            get { return null; }
        }

        /// <summary>Draws headings and plot into a rectangle.</summary>
        private void DrawPlot(Graphics graphics, Rectangle bounds)
        {
            graphics.FillRectangle(Brushes.White, bounds);
            Rectangle plotArea = DrawTopHeadings(graphics, bounds);
            if (Plot != null)
            {
                Plot.Draw(graphics, plotArea, Font);
            }
            DrawCornerHeading(graphics, plotArea);
        }

        /// <summary>Tells the control that new data is in place, so it is drawn again.</summary>
        public void DataUpdateComplete()
        {
            Invalidate();
        }

        /// <summary>Sample content shown in the designer; derived controls add their own.</summary>
        protected virtual void CreateDesignerData()
        {
            Invalidate();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (DesignMode)
            {
                CreateDesignerData();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawPlot(e.Graphics, ClientRectangle);
        }
    }

    /// <summary>A control showing chromatograms with their detected-peak labels and markers.</summary>
    public class ChromatogramPlotControl : PlotControlBase
    {
        public ChromatogramPlotControl()
        {
            InitializeChromatogram();
        }

        [Browsable(false)]
        public ChromatogramPlot Chromatogram { get; private set; }

        protected override GraphPlotBase Plot
        {
            get { return Chromatogram; }
        }

        /// <summary>Makes the chromatogram plot if there is none yet.</summary>
        public void InitializeChromatogram()
        {
            if (Chromatogram == null)
            {
                Chromatogram = new ChromatogramPlot();
            }
        }

        public void RemoveAllTraces()
        {
            Chromatogram.RemoveAllTraces();
        }

        public void AddDetectedPeakAnnotation(TextLabel annotation)
        {
            Chromatogram.AddAnnotation(annotation);
        }

        public void ClearDetectedPeakAnnotation()
        {
            Chromatogram.ClearAnnotations();
        }

        /// <summary>Adds traces 0..count-1 of the arrays, numbering them on from traceCount.</summary>
        public void AddChromatogramTraces(double[][] times, double[][] intensities, int count, ref int traceCount)
        {
            AddChromatogramTraces(times, intensities, null, count, ref traceCount);
        }

        public void AddChromatogramTraces(double[][] times, double[][] intensities, int[][] scans, int count, ref int traceCount)
        {
            for (int i = 0; i < count; i++)
            {
                var points = PeaksPointArray.FromArrays(intensities[i], times[i], scans == null ? null : scans[i]);
                Chromatogram.AddTrace(points, traceCount++, false, string.Empty, string.Empty);
            }
        }
    }

    /// <summary>A control showing one or more mass spectra with the labels of its PeakLabelBuilder.</summary>
    public class SpectrumPlotControl : PlotControlBase
    {
        private IPeakLabelBuilder _peakLabelBuilder;

        public SpectrumPlotControl()
        {
            Spectrum = new SpectrumPlot();
        }

        [Browsable(false)]
        public SpectrumPlot Spectrum { get; private set; }

        protected override GraphPlotBase Plot
        {
            get { return Spectrum; }
        }

        [Browsable(false)]
        public IPeakLabelBuilder PeakLabelBuilder
        {
            get { return _peakLabelBuilder; }
            set
            {
                _peakLabelBuilder = value;
                Spectrum.SetPeakLabelBuilder(value);
            }
        }

        public void CreateSpectrum(GraphicsScan scan)
        {
            CreateSpectrum(new[] { scan }, null);
        }

        public void CreateSpectrum(GraphicsScan[] scans, string[] titles)
        {
            Spectrum.SetScans(scans, titles);
            Invalidate();
        }
    }

    /// <summary>A control showing a calibration curve.</summary>
    public class CalibrationCurvePlotControl : PlotControlBase
    {
        public CalibrationCurvePlotControl()
        {
            CalibrationCurve = new CalibrationCurvePlot();
        }

        [Browsable(false)]
        public CalibrationCurvePlot CalibrationCurve { get; private set; }

        protected override GraphPlotBase Plot
        {
            get { return CalibrationCurve; }
        }

        /// <summary>Shows the whole data range again.</summary>
        public void ResetScaling()
        {
            CalibrationCurve.Range = null;
            CalibrationCurve.InitializeDataRange();
            Invalidate();
        }
    }
}
