using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using BrimerelFisher.CommonCore.Data;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data.Interfaces;
using BrimerelFisher.CommonCore.MassSpecPlot;
using BrimerelFisher.CommonCore.MassSpecPlot.Controls;
using BrimerelFisher.CommonCore.MassSpecPlot.Controls.HeadingManager;
using BrimerelFisher.CommonCore.PeakDetect;
using BrimerelFisher.CommonCore.QuantitationGraphics.Properties;


namespace BrimerelFisher.CommonCore.QuantitationGraphics
{
	/// <summary />
	public class ComponentChromatogramControl : ChromatogramPlotControl
	{
		private IContainer components;

		private readonly GraphicMarkerList _envelope = new GraphicMarkerList();
		private readonly ItemCollection<Peak> _peaks = new ItemCollection<Peak>();

		/// <summary>
		/// Placeholder range used until a chromatogram is created. Assigning a new range is what
		/// changes it.
		/// </summary>
		private DoubleRange _chroFullRange = new DoubleRange(1, 2);

		/// <summary />
		public ComponentChromatogramControl()
		{
			// Labeller is created before InitializeComponent, and the create methods depend on it.
			// Setting it to null makes them throw.
			Labeller = new ChromatogramPeakLabelSupport();
			HeadingLabelColor = Color.Black;
			HeadingValueColor = Color.Blue;
			HeadingFilterColor = Color.Red;

			InitializeComponent();
		}

		/// <summary />
		[Category("Graph-Properties")]
		[Description("Labeling for detected peaks")]
		public ChromatogramPeakLabelSupport Labeller { get; set; }

		/// <summary />
		[Browsable(false)]
		public ItemCollection<Peak> Peaks
		{
			get {return _peaks;}
		}

		/// <summary />
		[Browsable(false)]
		public DoubleRange ChroFullRange
		{
			get {return _chroFullRange;}
		}

		/* Control Heading Creation */
		private Color _headingLabelColor;

		/// <summary />
		[Description("Color used for labels (prefixes) in the plot heading")]
		[Category("Graph-Properties")]
		public Color HeadingLabelColor
		{
			get {return _headingLabelColor;}
			set
			{
				_headingLabelColor = value;
				Invalidate();
			}
		}

		private Color _headingValueColor;

		/// <summary />
		[Description("Color used for values in the plot heading")]
		[Category("Graph-Properties")]
		public Color HeadingValueColor
		{
			get {return _headingValueColor;}
			set
			{
				_headingValueColor = value;
				Invalidate();
			}
		}

		private Color _headingFilterColor;

		/// <summary />
		[Category("Graph-Properties")]
		[Description("Color used for scan filter in the plot heading")]
		public Color HeadingFilterColor
		{
			get {return _headingFilterColor;}
			set
			{
				_headingFilterColor = value;
				Invalidate();
			}
		}

		private bool _scaleFactorRight;

		/// <summary />
		[Description("Sets the scale factor in the plot heading to the right.")]
		[Category("Graph-Properties")]
		public bool ScaleFactorRight
		{
			get {return _scaleFactorRight;}
			set
			{
				_scaleFactorRight = value;
				Invalidate();
			}
		}

        /// <summary>
        /// Create a chromatogram based on the passed in parameters
        /// Read the chromatogram Signal values and detect peaks in the near the point specified with PeakDetectSettings
        /// </summary>
        /// <param name="file">IRawData to read the chromatogram signal from</param>
        /// <param name="startTime">Start time to read in minutes</param>
        /// <param name="endTime">End time to read in minutes</param>
        /// <param name="settings">Settings to be sent when reading the chromatogram signal</param>
        /// <param name="name">Display name to be shown in the chromatogram header for the chromatogram</param>
        /// <param name="integrator">PeakDetect.Integrator class used to detect peaks when the signal is read</param>
        /// <param name="smooth">Smoothing settings to be used when reading the chromatogram. Can be set to NULL for no smoothing</param>
        public ItemCollection<Peak> CreateChromatogramFromFile(IRawData file, double startTime, double endTime,
            IPeakChromatogramSettingsAccess settings, string name, Integrator integrator, ISmoothingSettingsAccess smooth)
        {
            var peaks = new ItemCollection<Peak>();
            var reader = new ChromatogramReader
            {
                ChromatogramSettings = new PeakChromatogramSettings(settings),
                File = file,
                Smoothing = smooth
            };

            // A null signal is still passed on below. It removes the existing traces and returns
            // an empty peak list.
            var signal = reader.ReadData(startTime, endTime, false);

            // With no integrator the result is an empty collection, never null.
            if (signal != null && integrator != null)
                peaks = integrator.DetectPeaks(signal);

            // file and settings are dereferenced here even when no signal was read, so neither may
            // be null.
            CreateChromatogramFromSignalAndPeaks(signal, new DoubleRange(startTime, endTime), peaks,
                file.FileName, name, settings.Filter);

            return peaks;
        }

		/// <summary />
		public void CreateChromatogramFromSignalAndPeak(ChromatogramSignal signal, DoubleRange fullTimeRange,
									Peak peak,	string fileNameWithPath,	string name,	string filterText)
		{
			// A null peak gives a one-item collection holding null. The next overload's Peak cast
			// lets it through, and the peak loop would then throw when it reads FittedPoints.
			var peaks = new Collection<IPeakAccess> { peak };
			CreateChromatogramFromSignalAndPeaks(Signal.FromChromatogramSignal(signal), fullTimeRange, peaks,
				fileNameWithPath, name, filterText);
		}

        /// <summary>
        /// Display a chromatogram from a Signal and Peak, with title information
        /// </summary>
        /// <param name="signal">Signal contains the chromatogram signal data and the associated scan numbers</param>
        /// <param name="fullTimeRange">Full range of data to display the chromatogram</param>
        /// <param name="peak">Peak, if not null, will be displayed with start and stop area shaded</param>
        /// <param name="fileNameWithPath">Raw file name with path for display in the plot heading</param>
        /// <param name="name">Display title/name for this chromatogram compound/component name</param>
        /// <param name="filterText">Filter for this chromatogram is displayed in the plot heading</param>
        public void CreateChromatogramFromSignalAndPeak(Signal signal, DoubleRange fullTimeRange,
									Peak peak,	string fileNameWithPath,	string name,	string filterText)
		{
			var peaks = new Collection<IPeakAccess> { peak };
			CreateChromatogramFromSignalAndPeaks(signal, fullTimeRange, peaks,
				fileNameWithPath, name, filterText);
		}

        /// <summary>
        /// Display a chromatogram from a Signal and Peak, with title information
        /// </summary>
        /// <param name="signal">Signal contains the chromatogram signal data and the associated scan numbers</param>
        /// <param name="fullTimeRange">Full range of data for the plot</param>
        /// <param name="peak">Peak, if not null, will be displayed with start and stop area shaded</param>
        /// <param name="fileNameWithPath">Raw file name with path for display on the plot heading</param>
        /// <param name="name">Display title/name for this chromatogram compound/component name</param>
        /// <param name="filterText">Filter for this chromatogram is displayed in the plot heading</param>
        public void CreateChromatogramFromSignalAndPeak(Signal signal, DoubleRange fullTimeRange,
									IPeakAccess peak,	string fileNameWithPath,	string name,	string filterText)
		{
			var peaks = new Collection<IPeakAccess> { peak };
			CreateChromatogramFromSignalAndPeaks(signal, fullTimeRange, peaks, fileNameWithPath, name, filterText);
		}

		/// <summary />
		public void CreateChromatogramFromSignalAndPeaks(Signal signal, DoubleRange fullTimeRange,
									IEnumerable<Peak> peaks, string fileNameWithPath, string name, string filterText)
		{
			// Peaks are copied into IPeakAccess form so the call goes to the overload that takes
			// the oversample setting. A null peaks argument yields an empty collection.
			var isotopes = new Collection<IPeakAccess>();
			if (peaks != null)
			{
				foreach (var peak in peaks)
				{
					isotopes.Add(peak);
				}
			}
			CreateChromatogramFromSignalAndPeaks(signal, fullTimeRange, isotopes, fileNameWithPath, name, filterText);
		}

        /// <summary>
        /// Create a chromatogram with overlayed envelope peaks detected for that chromatogram
        /// </summary>
        /// <param name="signal">The signal containing the chromatogram for display</param>
        /// <param name="fullTimeRange">Full range for the plot.  Should be used to set the plot
        /// range as long as zooming has not occured</param>
        /// <param name="peaks">Enumerable set of Peaks that will be shown on the plot with start and stop positions shaded</param>
        /// <param name="fileNameWithPath">Raw file associated with the chromatogram with path for display in plot heading</param>
        /// <param name="name">Display title/name for the chromatogram</param>
        /// <param name="filterText">Filter for the chromatogram displayed in the plot heading</param>
        /// <param name="overSample">Interpolate partial points on this namy datapoints to calcualte peak envelope start/stop</param>
        public void CreateChromatogramFromSignalAndPeaks(Signal signal, DoubleRange fullTimeRange,
					IEnumerable<IPeakAccess> peaks, string fileNameWithPath, string name, string filterText, int overSample = 10)
		{
			// Cleared even when signal is null, so a later repaint of the heading uses the
			// two-line single-trace layout.
			_multiTraceStyle = false;

            InitializeChromatogram();
            RemoveAllTraces();

			Chromatogram.TitleAtRight = false;
			Chromatogram.ShowScalingRight = false;
			Chromatogram.SpaceAtRight = 4.5;
			Chromatogram.TraceTopTitleLines = 0;

			// With a null signal the traces are removed but the peaks, envelopes and heading from
			// the previous call are left in place.
			if (signal != null)
			{
				int count = 0;

				double[][] timeValue = new double[1][];
			    ChromatogramSignal chromatogramSignal = signal.ToChromatogramSignal();
			    timeValue[0] = chromatogramSignal.SignalTimes;
				double[][] intValue = new double[1][];
			    intValue[0] = chromatogramSignal.SignalIntensities;
				int[][] scanValue = new int[1][];
			    scanValue[0] = chromatogramSignal.SignalScans;

				// The stored range is what the plot returns to, and it is exposed through
				// ChroFullRange.
				_chroFullRange = fullTimeRange;
				Chromatogram.Range = ChroFullRange;

				Peaks.Clear();
				_envelope.Clear();
				ClearDetectedPeakAnnotation();

				int envelopeNumber = 1;
				if (peaks != null)
				{
					// Each item is cast to Peak. An IPeakAccess that is not a Peak throws
					// InvalidCastException here.
					foreach (Peak peak in peaks)
					{
						_peaks.Add(peak);
						// Only fitted peaks that are not Gaussian get a shaded envelope; other
						// peaks are still added to Peaks and labelled. envelopeNumber counts only the peaks
						// that got an envelope, so envelope ids start at 1 and skip nothing.
						if (peak.FittedPoints > 0 && peak.FittedFunction != PeakFunction.Gaussian)
						{
							CreatePeakEnvelopeShape(peak, signal, envelopeNumber, 0, overSample);
							envelopeNumber++;
						}
					}
				}

				{
					var label = new TextLabel();
					Chromatogram.ClearMarkers();
					// The envelope list is handed over by reference. Later calls clear and refill
					// the same list instead of replacing it.
					Chromatogram.PPDEnvelopeMarkerList = _envelope;

				    // Scan numbers are optional; without them the trace is added from times and
				    // intensities only.
				    if (chromatogramSignal.SignalScans == null)
				        AddChromatogramTraces(timeValue, intValue, 1, ref count);
				    else
				    {
				        AddChromatogramTraces(timeValue, intValue, scanValue, 1, ref count);
				    }

				    Labeller.SetPeakLabelsAndMarkers(this, label, 0, Peaks);
					HeadingFileName = fileNameWithPath;
					HeadingPeakName = name;
					HeadingFilterText = filterText;
					// The heading is built lazily through StandardHeading, so the Heading*
					// properties set just above must be in place first.
					ConstuctHeading();
					DataUpdateComplete();
				}
			}
		}

		/// <summary />
		[Browsable(false)]
		public string HeadingFilterText
		{
			get { return _headingFilterText; }
			set
			{
				_headingFilterText = value;
				Invalidate();
			}
		}

		/// <summary />
		[Browsable(false)]
		public string HeadingPeakName
		{
			get { return _headingPeakName; }
			set
			{
				_headingPeakName = value;
				Invalidate();
			}
		}

		/// <summary />
		[Browsable(false)]
		public string HeadingFileName
		{
			get { return _headingFileName; }
			set
			{
				_headingFileName = value;
				Invalidate();
			}
		}

		private string _headingFilterText;
		private string _headingPeakName;
		private string _headingFileName;

		private bool _multiTraceStyle;

		private void ConstuctHeading()
		{
			// The stacked layout shows only the file name. The single-trace layout adds a second
			// line holding the name, scale factor and filter.
			int numberLines = _multiTraceStyle ? 1 : 2;
			var block = new TextBlock(60, numberLines, Font) { LateCreate = StandardHeading };
			SetHeading(HeaderPosition.Left, block, false, false);
		}

		private void StandardHeading(TextBlock block)
		{
			CreateHeading(block, HeadingFileName, HeadingPeakName, HeadingFilterText);
		}

		private void CreateHeading(TextBlock heading, string fileNameWithPath, string name, string filterText)
		{
			heading.ClearMessages();

			string text = Path.GetFileNameWithoutExtension(fileNameWithPath);
			heading.Append(text, 0, HeadingValueColor, true);
			if (!_multiTraceStyle)
			{
				heading.Append(name, 1, HeadingValueColor, true);
				text = Resources.NormalizeTitle;
				if (ScaleFactorRight)
				{
					// This position puts the scale factor label at the right, as opposed to inline
					// after the name.
					heading.Add(text, -1001, 0, HeadingLabelColor, true);
				}
				else
				{
					heading.Append(text, 1, HeadingLabelColor, true);
				}
				// The scale factor shown is always the one for trace 0, which is the only trace in
				// the single-trace layout.
				var baseValue = Chromatogram.BaseForTrace(0);
				var format = new BaseFormat(baseValue);
				heading.Append(format.ValueAsString(), 0.5, HeadingValueColor, true);
				heading.Add(Resources.FilterTitle, 0, 1, HeadingLabelColor, true);
				heading.Append(filterText, 0.5, HeadingFilterColor, true);
			}
		}

		private void CreatePeakEnvelopeShape(Peak peak, Signal signal, int nPeakNumber, int trace, int overSample = 10)
		{
			var generator = new PeakEnvelopeGenerator { OverSample = overSample };
			generator.CreatePeakEnvelopeShape(peak, signal);
			var envelope = generator.PeakEnvelope;
			Color fillColor;
			// Every marker of one peak shares a single fill colour, so the whole envelope of that
			// peak is shaded uniformly.
			if (Labeller.UsePeakFillColorForPpd)
			{
				fillColor = Labeller.PeakFillColor;
			}
			else
			{
				// The hue offset is derived from the fitted retention time: FittedRT 1.23 gives
				// (ushort)246 & 0x3f = 54, so the fill is ARGB(192, 246, 138, 192). Masking to
				// 0..63 keeps 192 + symbol at or below 255, which Color.FromArgb requires.
				ushort symbol = (ushort)((ushort)(peak.FittedRT * 200.0) & 0x3f);
				fillColor = Color.FromArgb(192, 192 + symbol, 192 - symbol, 192);
			}
			foreach (var peakItem in envelope)
			{
				var marker = new GraphicMarker
				{
					IdValue = nPeakNumber,
					FillColor = fillColor,
					LineColor = fillColor,
					Scale = GraphicMarker.ScaleType.XY,
					IntensityScale = GraphicMarker.ScaleType.XY,
					Behind = false,
					DrawDrop = false,
					MarkerStyle = GraphicMarker.Style.None,
					GroupName = "PPD",
					StartPosition = peakItem.StartPosition,
					EndPosition = peakItem.EndPosition,
					StartIntensity = peakItem.StartIntensity,
					EndIntensity = peakItem.EndIntensity,
					TraceMarkerDrawnOn = trace
				};

				_envelope.Add(marker);
			}
		}

		// overridden to provide a sample heading which might look like a real heading for the designer
		protected override void CreateDesignerData()
		{
			// Design-time only: it shows fixed sample text so the heading layout can be previewed
			// without data.
			var designerHeading = new TextBlock(60, 2, Font) { LateCreate = DesignerHeading  };
			SetHeading(HeaderPosition.Left, designerHeading, false, false);
			base.CreateDesignerData();
		}

		private void DesignerHeading(TextBlock block)
		{
			CreateHeading(block, "ExampleFileName", "ThePeak", "+ MS100 [200-1000]");
		}

        /// <summary>
        /// Create a stacked chromatogram plot from chromatogram data.  Adds peaks to all chromatograms based on the Peak Label settings
        /// </summary>
        /// <param name="signal">IChromatogramData containing chromatograms and scans for each chromatogram</param>
        /// <param name="fullTimeRange">Full time range from the files read</param>
        /// <param name="peaks">Array of peak lists with detected peaks for each chromatogram</param>
        /// <param name="fileNameWithPath">Raw file name with path for display in heading</param>
        /// <param name="titlesAboveTrace">Array of titles to show above each trace (compound names typically)</param>
        /// <param name="tittlesToRight">Array of titles to show to the right of each chromatogram trace - typically filter info is shown here</param>
        /// <param name="showTitlesAbove">Enable display of compound name for each trace along top of the chromatogram</param>
		public void CreateChromatogramFromSignalAndPeaks(IChromatogramData signal, DoubleRange fullTimeRange, ItemCollection<Peak>[] peaks,
			string fileNameWithPath, string[] titlesAboveTrace, string[] tittlesToRight, bool showTitlesAbove)
		{
			CreateChromatogramFromSignalAndPeaks(Signal.FromChromatogramData(signal), fullTimeRange, peaks, fileNameWithPath, titlesAboveTrace, tittlesToRight, showTitlesAbove);
		}

        /// <summary>
        /// Create a stacked chromatogram plot from an array of signals.  Adds peaks to all chromatograms based on the Peak Label settings
        /// </summary>
        /// <param name="signals">Array of ChromatogramSignal containing chromatograms and scans for each chromatogram</param>
        /// <param name="fullTimeRange">Full time range from the files read</param>
        /// <param name="peaks">Array of peak lists with detected peaks for each chromatogram</param>
        /// <param name="fileNameWithPath">Raw file name with path for display in heading</param>
        /// <param name="titlesAboveTrace">Array of titles to show above each trace (compound names typically)</param>
        /// <param name="tittlesToRight">Array of titles to show to the right of each chromatogram trace - typically filter info is shown here</param>
        /// <param name="showTitlesAbove">Enable display of compound name for each trace along top of the chromatogram</param>
		public void CreateChromatogramFromSignalAndPeaks(ChromatogramSignal[] signals, DoubleRange fullTimeRange, ItemCollection<Peak>[] peaks,
			string fileNameWithPath, string[] titlesAboveTrace, string[] tittlesToRight, bool showTitlesAbove)
		{
			CreateChromatogramFromSignalAndPeaks(Signal.FromChromatogramSignals(signals), fullTimeRange, peaks, fileNameWithPath, titlesAboveTrace, tittlesToRight, showTitlesAbove);
		}

        /// <summary>
        /// Create a stacked chromatogram plot from an array of signals.  Adds peaks to all chromatograms based on the Peak Label settings
        /// </summary>
        /// <param name="signal">Array of Signal containing chromatograms and scans for each chromatogram</param>
        /// <param name="fullTimeRange">Full time range from the files read</param>
        /// <param name="peaks">Array of peak lists with detected peaks for each chromatogram</param>
        /// <param name="fileNameWithPath">Raw file name with path for display in heading</param>
        /// <param name="titlesAboveTrace">Array of titles to show above each trace (compound names typically)</param>
        /// <param name="tittlesToRight">Array of titles to show to the right of each chromatogram trace - typically filter info is shown here</param>
        /// <param name="showTitlesAbove">Enable display of compound name for each trace along top of the chromatogram</param>
        /// <param name="overSample">Interpolate partial points on this namy datapoints to calcualte peak envelope start/stop</param>
		public void CreateChromatogramFromSignalAndPeaks(Signal[] signal, DoubleRange fullTimeRange, ItemCollection<Peak>[] peaks,
			string fileNameWithPath, string[] titlesAboveTrace, string[] tittlesToRight, bool showTitlesAbove, int overSample = 10)
		{
			// This flag is set before the guard, so a rejected call still switches the heading to
			// its one-line layout on the next repaint.
			_multiTraceStyle = true;

			// Each signal needs a matching peak list. If the arrays are null or their lengths
			// differ, nothing is redrawn and the earlier plot stays on screen.
			if (signal != null && peaks != null && signal.Length == peaks.Length)
			{
				int trace = 0;
				int chromatogramsToDisplay = signal.Length;
				RemoveAllTraces();

				AddChroTraces(tittlesToRight, titlesAboveTrace, signal, chromatogramsToDisplay, peaks, ref trace, showTitlesAbove, overSample);

				HeadingFileName = fileNameWithPath;
				ConstuctHeading();
				DataUpdateComplete();
				Invalidate();
			}
		}

        private void AddChroTraces(string[] filters, string[] compounds, Signal[] signals, int numChros,
            ItemCollection<Peak>[] peaks, ref int traceCounter, bool showTitlesAbove, int overSample)
		{
			// Markers, envelopes and annotations are all cleared before any trace is added, so the
			// envelope ids cannot collide with those of an earlier plot.
			Chromatogram.ClearMarkers();
			_envelope.Clear();
			ClearDetectedPeakAnnotation();

			Chromatogram.TitleAtRight = true;
			Chromatogram.ShowScalingRight = true;
			// A negative spacing goes with TitleAtRight = true. The single-trace layout resets it
			// to 4.5.
			Chromatogram.SpaceAtRight = -9;
			Chromatogram.SetRightTitleSplit(Resources.FilterSplit, 4);
			Chromatogram.TraceTopTitleLines = showTitlesAbove ? 1 : 0;
			Chromatogram.CenterTraceTopTitle = false;
			Chromatogram.PPDEnvelopeMarkerList = _envelope;

			for (int i = 0; i < numChros; i++)
			{
				int nPeakNumber = 0;
				var label = new TextLabel();
				Signal signal = signals[i];
				double[] intensities = signal.GetIntensity();
				double[] times = signal.GetTime();
				int[] scans = signal.GetScan();
				PeaksPointArray points = scans == null ? PeaksPointArray.FromArrays(intensities, times) : PeaksPointArray.FromArrays(intensities, times, scans);
				string rightTitle = filters[i];
				if (rightTitle == null)
				{
					// A non-empty blank title still reserves the right-hand title line, which
					// keeps the traces spaced evenly when a filter is missing.
					rightTitle = "        "; // dummy to set up white line above trace
				}
				// Peaks is refilled for every trace. After the loop it holds only the last trace's
				// peaks, while _envelope keeps the markers of all traces.
				Peaks.Clear();
				var displayPeaks = peaks[i];
				if (displayPeaks != null)
				{
					foreach (var peak in displayPeaks)
					{
						_peaks.Add(peak);
						{
							if (peak.FittedPoints > 0 && peak.FittedFunction != PeakFunction.Gaussian)
							{
								// In the stacked layout envelope ids restart at 0 for each trace,
								// and each envelope is drawn on trace i. The single-trace layout
								// starts its ids at 1 instead.
								CreatePeakEnvelopeShape(peak, signal, nPeakNumber++, i, overSample);
							}					
						}
					}
				}

				// Labels are placed from Peaks as filled for this trace, so this call must come
				// after the peak loop and before the next Clear.
				Labeller.SetPeakLabelsAndMarkers(this, label, i, Peaks);

				// compounds is indexed only when showTitlesAbove is true, so it may be null when
				// titles are hidden. filters, however, is always indexed and must have at least
				// numChros entries.
				Chromatogram.AddTrace(points, traceCounter++, false, rightTitle, showTitlesAbove ? compounds[i] : string.Empty);				
			}
		}

		/// <summary />
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
