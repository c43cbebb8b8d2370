using System;
using System.Drawing;

using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data;
using BrimerelFisher.CommonCore.MassSpecPlot;
using BrimerelFisher.CommonCore.PeakDetect;
using BrimerelFisher.CommonCore.Data.Interfaces;

using BrimerelFisher.CommonCore.MassSpecPlot.Controls;

using DataScan = BrimerelFisher.CommonCore.Data.Business.Scan;
using PlotScan = BrimerelFisher.CommonCore.MassSpecPlot.GraphicsScan;

namespace BrimerelFisher.CommonCore.QuantitationGraphics
{
  /// <summary>
  /// Component Spectrum Control holds an instance of a component spectrum
  /// control, including a heading, spectrum data and centroid labels
  /// </summary>
  public class ComponentSpectrumControl : SpectrumPlotControl
  {
    // Color of the heading labels
    private Color _headingLabelColor;

    // Color of the heading values
    private Color _headingValueColor;

    // Color of the scan filter
    private Color _headingFilterColor;

    // path of raw file
    private string _headingPath;

    // scan number
    private int _headingScanNumber;

    // scan time
    private double _headingScanTime;

    // created heading
    private readonly TextBlock _heading;

    // created filter
    private string _headingFilter;

    // designer components
    private System.ComponentModel.IContainer components;

    // peak envelope markers
    private readonly GraphicMarkerList _envelope = new GraphicMarkerList();

    #region Constructors and Destructor
    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public ComponentSpectrumControl()
    {
      this.HeadingLabelColor = Color.Black;
      this.HeadingValueColor = Color.Blue;
      this.HeadingFilterColor = Color.Red;
      // The heading block is created once and reused. Each plot call only swaps its LateCreate
      // delegate.
      _heading = new TextBlock(60, 2, Font);
      this.CentroidStreamLabelBuilder = new SpectrumPeakLabelBuilder();
      // Labels are drawn by the base class through PeakLabelBuilder, so it must point at the same
      // builder that the plot methods fill.
      PeakLabelBuilder = this.CentroidStreamLabelBuilder; 
      InitializeComponent();
    }

    #endregion

    #region Labels and Text
    /// <summary>
    /// Gets the centroid stream label builder.
    /// </summary>
    [System.ComponentModel.Category("Graph-Properties")]
    [System.ComponentModel.Description("Centroid Stream Peak Labelling Options")]
    public SpectrumPeakLabelBuilder CentroidStreamLabelBuilder
    {
      get;
      private set;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the item collection of peaks currently plotted on the graph
    /// These will be plotted as PeakPositionDetector Envelopes
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public ItemCollection<Peak> Peaks
    {
      get { return _peaks; }
    }
    readonly ItemCollection<Peak> _peaks = new ItemCollection<Peak>();

    /// <summary>
    /// Gets or sets the color used for labels (prefixes) in the plot heading.
    /// </summary>
    [System.ComponentModel.Category("Graph-Properties")]
    [System.ComponentModel.Description("Color used for labels (prefixes) in the plot heading")]
    public Color HeadingLabelColor
    {
      get { return _headingLabelColor; }
      set
      {
        _headingLabelColor = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the color used for values in the plot heading.
    /// </summary>
    [System.ComponentModel.Category("Graph-Properties")]
    [System.ComponentModel.Description("Color used for values in the plot heading")]
    public Color HeadingValueColor
    {
      get { return _headingValueColor; }
      set
      {
        _headingValueColor = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the color used for scan filter in the plot heading.
    /// </summary>
    [System.ComponentModel.Category("Graph-Properties")]
    [System.ComponentModel.Description("Color used for scan filter in the plot heading")]
    public Color HeadingFilterColor
    {
      get { return _headingFilterColor; }
      set
      {
        _headingFilterColor = value;
        this.Invalidate();
      }
    }

    #endregion


    #region Method

    #region Non-Event Based Methods

    /// <summary>
    /// Create spectrum plot from the specified scan data and status
    /// Optionally plot from the Centroid Stream, dynamically created if not already available
    /// Optionally use the Centroid derived points or the full segmented scan data readings
    /// </summary>
    /// <param name="scanData">The scan data.</param>
    /// <param name="scanStats">The scan statistics.</param>
    /// <param name="filter">The filter string</param>
    /// <param name="rawFileNameWithPath">Name of the raw file.</param>
    /// <param name="centroidStream">The centroid stream.</param>
    /// <param name="plotCentroidDataOnly">if set to <c>true</c> [plot centroid data only].</param>
    public void CreatePlot(SegmentedScan scanData, ScanStatistics scanStats, string filter, string rawFileNameWithPath, CentroidStream centroidStream, bool plotCentroidDataOnly)
    {
      if (scanData == null)
      {

        throw new ArgumentNullException("scanData");
      }

      if (scanStats == null)
      {
        throw new ArgumentNullException("scanStats");
      }

      var graphicsScan = SegmentedScanToGraphicsScan(scanData, scanStats, centroidStream, plotCentroidDataOnly);
      
      SetScan(centroidStream, rawFileNameWithPath, filter, scanStats.StartTime, graphicsScan);
    }

    /// <summary>
    /// Create spectrum plot from the specified scan data and peak data
    /// Optionally plot from the Centroid Stream, dynamically created if not already available
    /// Optionally use the Centroid derived points or the full segmented scan data readings
    /// PPD Envelope is also plotted if over sample > 0
    /// </summary>
    /// <param name="scanData">The scan data.</param>
    /// <param name="peaks">Peaks from the same scan.</param>
    /// <param name="scanStats">The scan statistics.</param>
    /// <param name="filter">The filter string</param>
    /// <param name="rawFileNameWithPath">Name of the raw file.</param>
    /// <param name="centroidStream">The centroid stream.</param>
    /// <param name="plotCentroidDataOnly">if set to <c>true</c> [plot centroid data only].</param>
    /// <param name="overSample">The oversampling used to create the Envelope mesh</param>
    public void CreatePlotWithPeaks(SegmentedScan scanData, ItemCollection<Peak> peaks, ScanStatistics scanStats, string filter, string rawFileNameWithPath, CentroidStream centroidStream, bool plotCentroidDataOnly, int overSample = 1)
    {
      if (scanData == null)
      {

        throw new ArgumentNullException("scanData");
      }

      if (scanStats == null)
      {
        throw new ArgumentNullException("scanStats");
      }

      var graphicsScan = SegmentedScanToGraphicsScan(scanData, scanStats, centroidStream, plotCentroidDataOnly);

      this.SetScanAndPeaks(centroidStream, rawFileNameWithPath, filter, scanStats.StartTime, graphicsScan, peaks, overSample);


    }

    /// <summary>
    /// Create spectrum plot from the specified scan data 
    /// Optionally plot from the Centroid Stream, dynamically created if not already available
    /// Optionally use the Centroid derived points or the full segmented scan data readings
    /// </summary>
    /// <param name="scanData">The scan data.</param>
    /// <param name="rawFileNameWithPath">Name of the raw file.</param>
    public void CreatePlot(DataScan scanData, string rawFileNameWithPath)
    {
      if (scanData == null)
      {

        throw new ArgumentNullException("scanData");
      }

      CreatePlot(scanData.SegmentedScan, scanData.ScanStatistics, scanData.ScanType, rawFileNameWithPath, scanData.CentroidScan, false);        
  }

    /// <summary>
    /// Create trace overlay spectra plot from an array of scans and titles
    /// </summary>
    /// <param name="scanData">The scan data.</param>
    /// <param name="titles">The titles.</param>
    public void CreatePlots(DataScan[] scanData, string[] titles)
    {
      this.CreatePlots(scanData, titles, new Create(MakeEmptyHeading), false); 
    }

    /// <summary>
    /// Create trace overlay spectra plot from an array of scans and titles
    /// </summary>
    /// <param name="scanData">The scan data.</param>
    /// <param name="titles">The titles.</param>
    /// <param name="createHeading">The heading constructor delegate.</param>
    public void CreatePlots(DataScan[] scanData, string[] titles, Create createHeading)
    {
      this.CreatePlots(scanData, titles, createHeading, false); 
    }

    /// <summary>
    /// Create trace overlay spectra plot from an array of scans and titles
    /// </summary>
    /// <param name="scanData">The scan data.</param>
    /// <param name="titles">The titles.</param>
    /// <param name="createHeading">The heading constructor delegate.</param>
    /// <param name="plotCentroidDataOnly">Limit data to the centroided data</param>
    public void CreatePlots(DataScan[] scanData, string[] titles, Create createHeading, bool plotCentroidDataOnly)
    {
      if (scanData == null)
      {
        throw new ArgumentNullException("scanData");
      }

      // Envelopes from an earlier single-scan plot are dropped, but the Peaks collection is left
      // as it was.
      _envelope.Clear();
      // The heading is rebuilt later through the delegate, so the delegate must not be null when
      // the heading is drawn.
      _heading.LateCreate = createHeading;
      SetHeading(HeadingManager.HeaderPosition.Above, _heading, false, false);

      int index = 0;
      var graphicsScans = new PlotScan[scanData.Length];
      this.CentroidStreamLabelBuilder.ClearLabels();
      foreach (var item in scanData)
      {
        if (item == null)
        {
          throw new ArgumentNullException("scanData", @"Null Scan reference in scanData array");
        }

        graphicsScans[index] = SegmentedScanToGraphicsScan(item.SegmentedScan, item.ScanStatistics, item.CentroidScan, plotCentroidDataOnly);
        // AddLabels keeps earlier labels, so after the loop each scan's centroid labels stay,
        // under that scan's trace index.
        AddLabels(item.CentroidScan, index);
        index++;
      }

      this.CreateSpectrum(graphicsScans, titles);

      Invalidate();
    }

    /// <summary>
    /// Create spectra plot from list of scans, peaks and titles
    /// </summary>
    /// <param name="scanData">The scan data array.</param>
    /// <param name="peaks">The peaks item collection</param>
    /// <param name="titles">The titles.</param>
    /// <param name="createHeading">The heading constructor delegate.</param>
    /// <param name="plotCentroidDataOnly">Limit data to the centroided data</param>
    /// <param name="overSample">oversample ratio for the envelope mesh.</param>
    public void CreatePlotsWithPeaks(DataScan[] scanData, ItemCollection<Peak> peaks, string[] titles, Create createHeading, bool plotCentroidDataOnly, int overSample = 1)
    {
      if (scanData == null)
      {
        throw new ArgumentNullException("scanData");
      }

      _heading.LateCreate = createHeading;
      SetHeading(HeadingManager.HeaderPosition.Above, _heading, false, false);

      int index = 0;
      var graphicsScans = new PlotScan[scanData.Length];
      this.CentroidStreamLabelBuilder.ClearLabels();
      foreach (var item in scanData)
      {
        if (item == null)
        {
          throw new ArgumentNullException("scanData", @"Null Scan reference in scanData array");
        }

        graphicsScans[index] = SegmentedScanToGraphicsScan(item.SegmentedScan, item.ScanStatistics, item.CentroidScan, plotCentroidDataOnly);
        AddLabels(item.CentroidScan, index);
        index++;
      }

      Peaks.Clear();
      _envelope.Clear();
      // Envelope numbering starts at 1 and only counts peaks with fitted points. Every peak,
      // fitted or not, is still added to Peaks.
      var peakNumber = 1;
      if (peaks != null)
      {
        foreach (var item in peaks)
        {
          this._peaks.Add(item);
          if (item.FittedPoints > 0)
          {
            // All envelopes are drawn against the first scan and on trace 0, so an empty scanData
            // array fails here when any peak has fitted points.
            this.CreatePeakEnvelopeShape(item, graphicsScans[0], peakNumber, 0, overSample);
            peakNumber++;
          }
        }
      }

      // The spectrum is built before the marker list is assigned, and existing markers are cleared
      // first, so only this call's envelopes are shown.
      this.CreateSpectrum(graphicsScans, titles);
      Spectrum.ClearMarkers();
      Spectrum.PPDEnvelopeMarkerList = _envelope;

      Invalidate();
    }

    #endregion

    #region Event Based Methods
    /// <summary>
    /// Create spectrum plot from the specified scan data
    /// Optionally plot from the Centroid Stream 
    /// Optionally use Centroid derived points or the full segmented scan data points
    /// </summary>
    /// <param name="scanData">The scan data.</param>
    /// <param name="rawFileNameWithPath">Name of the raw file.</param>
    /// <param name="plotCentroidDataOnly">if set to <c>true</c> [plot centroid data only].</param>
    public void CreatePlot(DataScan scanData, string rawFileNameWithPath, bool plotCentroidDataOnly)
    {
      if (scanData == null)
      {

        throw new ArgumentNullException("scanData");
      }

      // This overload passes a centroid stream only when the scan reports one. The other DataScan
      // overload always passes CentroidScan.
      CentroidStream labels = scanData.HasCentroidStream ? scanData.CentroidScan : null;
        
      CreatePlot(scanData.SegmentedScan, scanData.ScanStatistics, scanData.ScanType, rawFileNameWithPath, labels, plotCentroidDataOnly);        
    }

    /// <summary>
    /// Create spectra plot from scan and peaks
    /// </summary>
    /// <param name="scanData">The scan data array.</param>
    /// <param name="peaks">The peaks item collection</param>
    /// <param name="rawFileNameWithPath">Name of the raw file.</param>
    /// <param name="plotCentroidDataOnly">if set to <c>true</c> [plot centroid data only].</param>
    public void CreatePlotFromScanAndPeaks(DataScan scanData, ItemCollection<Peak> peaks, string rawFileNameWithPath, bool plotCentroidDataOnly)
    {
      if (scanData == null)
      {
        throw new ArgumentNullException("scanData");
      }

      this.CreatePlotWithPeaks(scanData.SegmentedScan, peaks, scanData.ScanStatistics, scanData.ScanType, rawFileNameWithPath, scanData.CentroidScan, plotCentroidDataOnly, 1);
    }

    #endregion
    #endregion

    #region Plot helpers
    /// <summary>
    /// Sets the scan.
    /// </summary>
    /// <param name="labels">The labels.</param>
    /// <param name="fileNameWithPath">The file name WITH the PATH</param>
    /// <param name="filter">The filter text.</param>
    /// <param name="scanTime">The scan time.</param>
    /// <param name="scanItem">The scan item.</param>
    private void SetScan(CentroidStream labels, string fileNameWithPath, string filter, double scanTime, PlotScan scanItem)
    {
      // Only trace 0 is labelled, and labels may be null when the scan has no centroid stream.
      this.CentroidStreamLabelBuilder.ClearLabels();
      this.CentroidStreamLabelBuilder.SetLabelData(0, labels);
      PeakLabelBuilder = this.CentroidStreamLabelBuilder;

      _envelope.Clear();
      this.CreateSpectrum(scanItem);
      // Only the file name without folder or extension goes in the heading.
      _headingPath = System.IO.Path.GetFileNameWithoutExtension( fileNameWithPath);
      _headingScanNumber = scanItem.ScanNumber;
      _headingScanTime = scanTime;
      _headingFilter = filter;
      // The heading text is built later through MakeHeading, which reads the fields set just
      // above, so those fields must be assigned before the control repaints.
      _heading.LateCreate = this.MakeHeading;
      SetHeading(HeadingManager.HeaderPosition.Above, _heading, false, false);
      Invalidate();

    }

    /// <summary>
    /// Sets the scan and peaks.
    /// </summary>
    /// <param name="labels">The labels.</param>
    /// <param name="fileNameWithPath">The file name WITH the PATH</param>
    /// <param name="filter">The filter text.</param>
    /// <param name="scanTime">The scan time.</param>
    /// <param name="scanItem">The scan item.</param>
    /// <param name="peaks">The peaks.</param>
    /// <param name="overSample">The oversampling used to create the Envelope mesh</param>
    private void SetScanAndPeaks(CentroidStream labels, string fileNameWithPath, string filter, double scanTime, PlotScan scanItem, ItemCollection<Peak> peaks, int overSample)
    {
      this.CentroidStreamLabelBuilder.ClearLabels();
      this.CentroidStreamLabelBuilder.SetLabelData(0, labels);
      PeakLabelBuilder = this.CentroidStreamLabelBuilder;

      Peaks.Clear();
      _envelope.Clear();
      var peakNumber = 1;
      if (peaks != null)
      {
        foreach (var item in peaks)
        {
          this._peaks.Add(item);
          if (item.FittedPoints > 0)
          {
            this.CreatePeakEnvelopeShape(item, scanItem, peakNumber, 0, overSample);
            peakNumber++;
          }
        }
      }

      this.CreateSpectrum(scanItem);
      // ClearMarkers runs after CreateSpectrum, so markers from an earlier plot are gone before
      // the new envelope list is attached.
      Spectrum.ClearMarkers();
      Spectrum.PPDEnvelopeMarkerList = _envelope;

      _headingPath = System.IO.Path.GetFileNameWithoutExtension(fileNameWithPath);
      _headingScanNumber = scanItem.ScanNumber;
      _headingScanTime = scanTime;
      _headingFilter = filter;
      _heading.LateCreate = this.MakeHeading;
      SetHeading(HeadingManager.HeaderPosition.Above, _heading, false, false);
      Invalidate();
    }

    /// <summary>
    /// Creates the peak PPD envelope shape.
    /// </summary>
    /// <param name="peak">The peak information</param>
    /// <param name="scanItem">The scan item</param>
    /// <param name="nPeakNumber">The peak number.</param>
    /// <param name="trace">The trace number.</param>
    /// <param name="overSample">The oversampling used to build an envelope of a particular resolution</param>

    private void CreatePeakEnvelopeShape(Peak peak, PlotScan scanItem, int nPeakNumber, int trace, int overSample)
    {
      // The envelope is fitted against segment 0 of the plotted scan only. Readings from later
      // segments are not passed to the generator.
      var peaksPointArray = scanItem.GetReadings(0);
      var x = new Double[peaksPointArray.Length];
      var y = new Double[peaksPointArray.Length];
      int n;
      for (n = 0; n < peaksPointArray.Length; n++)
      {
        x[n] = peaksPointArray.X(n);
        y[n] = peaksPointArray.Y(n);
      }
      var signal = Signal.FromTimeAndIntensity(x, y);

      
      var penv = new PeakEnvelopeGenerator { OverSample = overSample }; 
      penv.CreatePeakEnvelopeShape(peak, signal);
 
      var segments = penv.PeakEnvelope;

      // The fitted retention time is scaled by 200, truncated to 16 bits and masked to 0..63, so
      // each peak gets a slightly different green/blue tint. Example: FittedRT 1.23 gives 246,
      // masked to 54, so the colour is (192, 246, 138, 192). The 63 cap keeps 192 + offset at or
      // below 255.
      var offset = (ushort)((ushort)(peak.FittedRT * 200) & 0x3f);
      // Alpha 192 makes the envelope partly transparent, so the spectrum stays visible under the
      // markers.
      var color = Color.FromArgb(192, 192 + offset, 192 - offset, 192);
      foreach (PeakEnvelopeSegment item in segments)
      {
        var shape = new GraphicMarker
                      {
                        IdValue = nPeakNumber,
                        FillColor = color,
                        LineColor = color,
                        Scale = GraphicMarker.ScaleType.classic,
                        IntensityScale = GraphicMarker.ScaleType.classic,
                        Behind = false,
                        DrawDrop = false,
                        MarkerStyle = GraphicMarker.Style.Trapezoidal,
                        GroupName = "PPD",
                        StartPosition = item.StartPosition,
                        EndPosition = item.EndPosition,
                        StartIntensity = item.StartIntensity,
                        EndIntensity = item.EndIntensity,
                        TraceMarkerDrawnOn = trace
                      };

        _envelope.Add(shape);
      }
      
    #endregion

    }

    #region Heading helpers
    /// <summary>
    /// Determines which labels/scan/status to plot.
    /// </summary>
    /// <param name="labels">The labels.</param>
    /// <param name="traceId">The trace id.</param>
    private void AddLabels(CentroidStream labels, int traceId)
    {
      // The first trace clears the labels of every trace; later traces add to them.
      if (traceId == 0)
      {
        this.CentroidStreamLabelBuilder.ClearLabels();
      }
      this.CentroidStreamLabelBuilder.SetLabelData(traceId, labels);
      PeakLabelBuilder = this.CentroidStreamLabelBuilder;
    }

    /// <summary>
    /// Makes the heading.
    /// </summary>
    /// <param name="block">The block to be constructed.</param>
    private void MakeHeading(TextBlock block)
    {
      block.ClearMessages();
      block.Append(_headingPath, 0, HeadingValueColor);
      block.Append("#", 0.5, HeadingLabelColor);
      block.Append(_headingScanNumber.ToString(), 0.1, HeadingValueColor);
      block.Append(Properties.Resources.RTTitle, 1, HeadingLabelColor);
      block.Append(_headingScanTime.ToString("F2"), 0.5, HeadingValueColor);
      block.Append(Properties.Resources.NormalizeTitle, 1, HeadingLabelColor);
      // The normalisation value is read from trace 0 at the time the heading is built, so
      // CreateSpectrum must already have run.
      double normalizedTo = Spectrum.BaseForTrace(0);
      var baseFormat = new BaseFormat(normalizedTo);
      block.Append(baseFormat.ValueAsString(), 0.5, HeadingValueColor);
      // The filter line is added only when there is filter text.
      if (!(String.IsNullOrEmpty(_headingFilter)))
      {
        block.Add(Properties.Resources.FilterTitle, 0, 1, HeadingLabelColor);
        block.Append(_headingFilter, 0.5, HeadingFilterColor );
      }
    } 

    /// <summary>
    /// Makes an empty heading
    /// </summary>
    /// <param name="block">The block.</param>
    private static void MakeEmptyHeading(TextBlock block)
    {
      block.ClearMessages();
    }

    #endregion

    #region Scan translation methods

    /// <summary>
    /// Converts a segmented scan into graph readings.
    /// 
    /// Progressive scans are only put into the graph if they are in progressive order. Out of order rescan
    /// data points will not be added.
    /// </summary>
    /// <param name="segmentedScanData">The data to copy from.</param>
    /// <param name="stats">The info containing start and end time.</param>
    /// <param name="labelStream">The label stream having <see cref="BrimerelFisher.CommonCore.Data.Business.Label"/> data</param>
    /// <param name="plotLabelDataOnly">Should the plot be limited to label points, otherwise readings from segmented data will be use to make the profile data</param>
    private PlotScan SegmentedScanToGraphicsScan(SegmentedScan segmentedScanData, ScanStatistics stats, CentroidStream labelStream, bool plotLabelDataOnly)
    {
      PlotScan scan;
      // A positive LongWavelength marks a wavelength scan, and its range is used for the axis
      // instead of the mass range.
      if (stats.LongWavelength > 0)
      {
        scan = new PlotScan(1) { LowMass = stats.ShortWavelength, HighMass = stats.LongWavelength, BasePeakIntensity = stats.BasePeakIntensity, BasePeakMass = stats.BasePeakMass, IsCentroid = stats.IsCentroidScan, Segments = segmentedScanData.SegmentCount };
      }
      else
      {

        scan = new PlotScan(1) { LowMass = stats.LowMass, HighMass = stats.HighMass, BasePeakIntensity = stats.BasePeakIntensity, BasePeakMass = stats.BasePeakMass, IsCentroid = stats.IsCentroidScan, Segments = segmentedScanData.SegmentCount };
      }

      bool plotFromLabels = labelStream != null;
      // Label points are used only when a centroid stream exists and the caller asks for centroid
      // data; otherwise the profile readings are converted. The plot is then marked as centroid
      // whatever the statistics say.
      if (plotFromLabels && plotLabelDataOnly)
      {
        scan.IsCentroid = true;
        var length = labelStream.Length;
        var labelReadings = new PeaksPoint[length];
        var masses = labelStream.Masses;
        var intensities = labelStream.Intensities;
        for (int n = 0; n < length; n++)
        {
          labelReadings[n].Position = masses[n];
          labelReadings[n].Intensity = intensities[n];
        }

        var peaks = new PeaksPointArray();
        peaks.PointsArray(labelReadings);
        scan.SetReadings(peaks, length, 0);
        // Label data is always put into segment 0 and uses the mass range of the first segment, so
        // Ranges must contain at least one entry.
        scan.SetSegmentMassRange(segmentedScanData.Ranges[0].Low, segmentedScanData.Ranges[0].High, 0);
      }
      else
      {
        ConvertFromSegmentedScan( scan, segmentedScanData);
      }

      scan.ScanNumber = stats.ScanNumber;

      return scan;
    }

    /// <summary>
    /// Converts from a segmented scan data object to a GraphicsScan object with all calculations made.
    /// </summary>
    /// <param name="scan">The graphic scan to fill.</param>
    /// <param name="segmentedScanData">The data to convert from.</param>
    private void ConvertFromSegmentedScan( PlotScan scan, SegmentedScan segmentedScanData)
    {
      var segmentStart = 0;
      // Segments lie back to back in the flat Positions and Intensities arrays, so segmentStart
      // adds up the sizes of the earlier segments.
      for (var seg = 0; seg < segmentedScanData.SegmentCount; seg++)
      {
        var segmentSize = ConvertSegment(scan, segmentedScanData, seg, segmentStart);
        segmentStart += segmentSize;
      }
    }

    /// <summary>
    /// Converts a single segment scan data object to a plottable format.
    /// </summary>
    /// <param name="scan">The graphic scan data source.</param>
    /// <param name="segmentedScanData">The data to convert from.</param>
    /// <param name="seg">The which segment (numbered from 0).</param>
    /// <param name="segmentStart">The segment start.</param>
    /// <returns>The size of the segment.</returns>
    private int ConvertSegment(PlotScan scan, SegmentedScan segmentedScanData, int seg, int segmentStart)
    {
      int segmentSize = segmentedScanData.SegmentSizes[seg];

      var pickOut = new bool[segmentSize];
      var intensities = segmentedScanData.Intensities;
      var positions = segmentedScanData.Positions;
      var pickedCount = 0;

      // Positions are taken as m/z or wavelength values, which are never negative, so -1.0 lets
      // the first reading of every segment through. Only readings with a position strictly greater
      // than the last kept one are picked, which drops out-of-order rescan points and duplicates.
      var lastPosition = -1.0;
      for (var n = 0; n < segmentSize; n++)
      {
        double position = positions[n + segmentStart];
        if (position > lastPosition)
        {
          pickOut[n] = true;
          pickedCount++;
          lastPosition = position;

          // A run of zero-intensity readings is cut down to its first and last point. That keeps
          // the baseline drop at each side of a peak but removes the flat points in between.
          if (intensities[n + segmentStart] == 0.0)
          {
            var scanIndex = n;
            // Indices here are relative to the segment, so segmentStart is added each time the
            // shared Positions and Intensities arrays are read.
            while (scanIndex < segmentSize && intensities[scanIndex + segmentStart] == 0.0)
            {
              scanIndex++;
            }

            // The zeros run to the end of the segment, so the last reading is also kept to close
            // the baseline. Its position is not checked against lastPosition here.
            if (scanIndex >= segmentSize)
            {
              var previousScanIndex = scanIndex - 1;
              if (previousScanIndex > n)
              {
                n = previousScanIndex;

                pickOut[n] = true;
                pickedCount++;
              }
            }
            else
            {
              // The zero run is followed by a non-zero reading. Jumping n to the last zero keeps
              // that point when it is in order, and the loop increment then lands on the non-zero
              // reading. When the run is a single zero, nothing more is needed.
              if (scanIndex > (n + 1))
              {
                n = scanIndex - 1;

                position = positions[n + segmentStart];
                if (position > lastPosition)
                {
                  pickOut[n] = true;
                  pickedCount++;
                  lastPosition = position;
                }
              }
            }
          }
        }
      }

      // pickedCount matches the number of true entries in pickOut, so this second pass fills
      // points exactly.
      var points = new PeaksPoint[pickedCount];
      int pickedIndex = 0;
      for (int n = 0; n < segmentSize; n++)
      {
        if (pickOut[n])
        {
          points[pickedIndex].Position = segmentedScanData.Positions[n + segmentStart];
          var intensity = segmentedScanData.Intensities[n + segmentStart];
          points[pickedIndex].Intensity = intensity;

          var options = new PeaksPoint();
          TranslateFlags(segmentedScanData.Flags[n + segmentStart], ref options);
          points[pickedIndex].Flags = options.Flags;
          pickedIndex++;
        }
      }

      var peaks = new PeaksPointArray();
      peaks.PointsArray(points);

      // Without ranges, each segment keeps whatever mass range PlotScan gives it by default.
      if (segmentedScanData.Ranges != null)
      {
        scan.SetSegmentMassRange(segmentedScanData.Ranges[seg].Low, segmentedScanData.Ranges[seg].High, seg);
      }
      scan.SetReadings(peaks, pickedCount, seg);

      // The full segment size is returned, not the picked count, because the caller moves
      // segmentStart through the raw arrays.
      return segmentSize;
    }

    /// <summary>
    /// Each raw peak flag is copied into the matching PeaksPoint flag one at a time. Flags not
    /// listed here are dropped.
    /// </summary>
    private static void TranslateFlags(PeakOptions rawfileFlags, ref PeaksPoint  peaksPointFlags)
    {
      if ((rawfileFlags & PeakOptions.Saturated) != 0 )
      {
        peaksPointFlags.Saturated = true;
      }

      if ((rawfileFlags & PeakOptions.Fragmented) != 0)
      {
        peaksPointFlags.Fragmented = true;
      }

      if ((rawfileFlags & PeakOptions.LockPeak) != 0)
      {
        peaksPointFlags.LockPeak = true;
      }

      if ((rawfileFlags & PeakOptions.Merged) != 0)
      {
        peaksPointFlags.Merged = true;
      }

      if ((rawfileFlags & PeakOptions.Modified) != 0)
      {
        peaksPointFlags.Modified = true;
      }

      if ((rawfileFlags & PeakOptions.Reference) != 0)
      {
        peaksPointFlags.Reference = true;
      }

      if ((rawfileFlags & PeakOptions.Exception) != 0)
      {
        peaksPointFlags.Exception = true;
      }
    }

    #endregion

    #region Designer Support Methods
    /// <summary>
    /// Makes the designer heading.
    /// </summary>
    /// <param name="block">The block to be constructed.</param>
    private void MakeDesignerHeading(TextBlock block)
    {

      const String filename = "The/File/Name/Plotted";
      const int scanNumber = 55;
      block.ClearMessages();
        block.Append(filename, 0, HeadingValueColor);
        block.Append("#", 0.5, HeadingLabelColor);
        block.Append(scanNumber.ToString(), 0.1, HeadingValueColor);
      block.Append(Properties.Resources.RTTitle, 1, HeadingLabelColor);
      const double time = 1.5;
      block.Append(time.ToString("F2"), 0.5, HeadingValueColor);
      block.Append(Properties.Resources.NormalizeTitle, 1, HeadingLabelColor);
      double normalizedTo = Spectrum.BaseForTrace(0);
      var baseFormat = new BaseFormat(normalizedTo);
      block.Append(baseFormat.ValueAsString(), 0.5, HeadingValueColor);
      string filterText = "MS 100 [0-1000]";
      if (!(String.IsNullOrEmpty(filterText)))
      {
        block.Add(Properties.Resources.FilterTitle, 0, 1, HeadingLabelColor);
        block.Append(filterText, 0.5, HeadingFilterColor);
      }
    }

    /// <summary>
    /// Create plots with dummy data for the VS designer.
    /// </summary>
    protected override void CreateDesignerData()
    {
      SetHeading(HeadingManager.HeaderPosition.Above, _heading, false, false);
      // The designer heading delegate is set before the base class builds the sample data that the
      // heading reads.
      _heading.LateCreate = this.MakeDesignerHeading;
      base.CreateDesignerData();
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // The components container is disposed only on an explicit dispose, not from the finalizer.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }

    #endregion
  }
}
