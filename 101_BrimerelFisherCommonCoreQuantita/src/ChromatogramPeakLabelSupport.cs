using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using BrimerelFisher.CommonCore.Data;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data.FilterEnums;
using BrimerelFisher.CommonCore.MassSpecPlot;
using BrimerelFisher.CommonCore.MassSpecPlot.Controls;
using BrimerelFisher.CommonCore.QuantitationGraphics.Properties;

namespace BrimerelFisher.CommonCore.QuantitationGraphics
    {
    /// <summary>
    /// General class for handling the display of automatic peak labels and decorations.
    /// This is also used for peaks that are 'manual' peaks. <see cref="PeakLabelSupport"/>
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChromatogramPeakLabelSupport : IPeakLabelBuilder, ICloneable
        {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ChromatogramPeakLabelSupport()
            {
            // Defaults label RT, area and height at 2 decimals. These match the DefaultValue
            // attributes on the properties.
            Precision = 2;
            LabelRT  = true;
            LabelArea  = true;
            LabelHeight = true;

            MassPrecision = 2;
            TimePrecision = 2;

            PeakBaselineSymbol = new Symbol( Symbol.SymbolType.SquareVertical );

            // Alpha 200 of 255 makes the fill partly transparent.
            PeakFillColor = Color.FromArgb( 200, Color.DarkBlue);
            PeakBaselineColor = Color.SteelBlue;
            PeakOutlineColor = Color.SteelBlue;

            LineColor = Color.SteelBlue;
            TextColor = Color.Black;

            ElbowMarkersPermitted = true;
            AllowLabelsBelowPeakApex = true;
            }

        #region Peak Fills, Baselines

        /// <summary>
        /// Color for the baseline under the peak.
        /// </summary>
        [Description( "Color for baseline below peak" )]
        public Color PeakBaselineColor { get; set; }

        /// <summary>
        /// Color for the Peak Outline
        /// </summary>
        [Description( "Color for outline of peak" )]
        public Color PeakOutlineColor { get; set; }

        /// <summary>
        /// Color for the Peak Fill
        /// </summary>
        [Description( "Color for fill of peak" )]
        public Color PeakFillColor { get; set; }

        /// <summary>
        /// Should the Peak detection points use the peak fill color?
        /// </summary>
        public bool UsePeakFillColorForPpd { get; set; }

        /// <summary>
        /// The symbol to be used at each end of the markers used to show peak shape and fills
        /// </summary>
        [Browsable( false )]
        public Symbol PeakBaselineSymbol { get; set; }

        #endregion

        #region Peak Label options

        /// <summary>
        /// Copy all the values from the one object to another. 
        /// Used when a new document is loaded and need to remember settings.
        /// </summary>
        /// <param name="from">Instance to copy from.</param>
        public void CopyFrom( ChromatogramPeakLabelSupport from )
            {
            // Every setting must be copied here. Clone relies on this method, so a property
            // missing from this list is lost on cloning.
            Precision = from.Precision;
            LabelRT = from.LabelRT;
            LabelArea = from.LabelArea;
            LabelHeight = from.LabelHeight;
            LabelBasePeak = from.LabelBasePeak;
            LabelMassToCharge = from.LabelMassToCharge;
            LabelName = from.LabelName;
            LabelScanNumber = from.LabelScanNumber;
            LabelSignalToNoise = from.LabelSignalToNoise;
            MassPrecision = from.MassPrecision;
            TimePrecision = from.TimePrecision;

            // The symbol is cloned so the two settings objects never share one Symbol instance. A
            // null source symbol throws here.
            PeakBaselineSymbol = from.PeakBaselineSymbol.Clone() as Symbol;

            PeakFillColor = from.PeakFillColor;
            PeakBaselineColor = from.PeakBaselineColor;
            PeakOutlineColor = from.PeakOutlineColor;
            UsePeakFillColorForPpd = from.UsePeakFillColorForPpd;

            LineColor = from.LineColor;
            TextColor = from.TextColor;

            ElbowMarkersPermitted = from.ElbowMarkersPermitted;
            AllowLabelsBelowPeakApex = from.AllowLabelsBelowPeakApex;

            BoxLabels = from.BoxLabels;
            CharsPerLabel = from.CharsPerLabel;
            LinesPerLabel = from.LinesPerLabel;
            LineThickness = from.LineThickness;
            RotateLabels = from.RotateLabels;
            SmoothJoiningLine = from.SmoothJoiningLine;
            }

        /// <summary>
        /// Gets the size of the labelInChars text given the size in chars passed in
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public Size GetLabelSizeInChars(Size size)
            {
            // Height grows by the line count and width is replaced. For example, (5,2) with 3
            // lines per label and 10 chars gives (10,5).
            size.Height += _linesPerLabel;
            size.Width = CharsPerLabel;
            return size;
            }

        /// <summary>
        /// Color for the joining line
        /// </summary>
        [Description( "Color of peak label joining lines and boxes" )]
        public Color LineColor { get; set; }


        /// <summary>
        /// Thickness of the joining line
        /// </summary>
        [Description( "Thickness of peak label joining lines and boxes" )]
        public int LineThickness { get; set; }


        /// <summary>
        /// Color of the text associated with the label
        /// </summary>
        [Description( "Color of label text" )]
        public Color TextColor { get; set; }

        /// <summary>
        /// Whether or not we are smoothing the joining line
        /// </summary>
        [Description( "Enable smoothing (ant-alias) of peak label joining lines" )]
        public bool SmoothJoiningLine { get; set; }

        /// <summary>
        /// the precision to be used when formatting the label text.
        /// </summary>
        [Description( "Precision for labels, except for mass and time" )]
        [DefaultValue(2)]
        public int Precision { get; set; }

        /// <summary>
        /// show RT in label
        /// </summary>
        [Description( "PeakLabel the retention time" )]
        [DefaultValue( true )]
        public bool LabelRT { get; set; }
 
        /// <summary>
        /// show area in label
        /// </summary>
        [Description( "PeakLabel the Area" )]
        [DefaultValue( true )]
        public bool LabelArea { get; set; }


        /// <summary>
        /// show scan number in label
        /// </summary>
        [Description( "PeakLabel the Scan Number" )]
        [DefaultValue( false )]
        public bool LabelScanNumber { get; set; }


        /// <summary>
        /// show height in label
        /// </summary>
        [Description( "PeakLabel the Peak Height" )]
        [DefaultValue( true )]
        public bool LabelHeight { get; set; }

        /// <summary>
        /// Include the signal to noise ratio in the peak labelInChars
        /// </summary>
        [DefaultValue( false )]
        [Description( "PeakLabel the Signal to Noise ratio" )]
        public bool LabelSignalToNoise { get; set; }

        /// <summary>
        /// show Name in label
        /// </summary>
        [Description( "PeakLabel the Peak Name" )]
        [DefaultValue( false )]
        public bool LabelName { get;  set;  }


        /// <summary>
        /// Put a box around the label text
        /// </summary>
        [DefaultValue( false )]
        [Description( "Put a box around the label text" )]
        public bool BoxLabels { get; set; }


        /// <summary>
        /// Precision of the mass labels
        /// </summary>
        [Description( "Precision of mass labels" )]
        [DefaultValue(2)]
        public int MassPrecision { get;  set;  }

        /// <summary>
        /// Precision of the time labels
        /// </summary>
        [DefaultValue(2)]
        [Description( "Precision of time labels" )]
        public int TimePrecision { get; set; }

        /// <summary>
        /// Characters per label.
        /// </summary>
        [Browsable( false )]
        public int CharsPerLabel { get;  set;  }

        /// <summary>
        /// Lines per label.
        /// </summary>
        [Browsable( false )]
        public int LinesPerLabel
            {
            get
                {
                return _linesPerLabel;
                }

            set
                {
                _linesPerLabel = value;
                }
            }

        private int _linesPerLabel;

        /// <summary>
        /// Whether elbow markers may be used to offset elbows
        /// </summary>
        [Description( "Permits elbows (routing) of lines to offset peaks." )]
        [DefaultValue( true )]
        public bool ElbowMarkersPermitted { get; set; }


        /// <summary>
        /// Whether peaks are allowed to have their labels placed below the peak
        /// </summary>
        [Description( "Permits peak labels to be placed below the peak apex." )]
        [DefaultValue( true )]
        public bool AllowLabelsBelowPeakApex { get; set; }

        /// <summary>
        /// Create labels that are rotated 90 degrees
        /// </summary>
        [Description( "rotate peak label text" )]
        [DefaultValue( false )]
        public bool RotateLabels { get; set; }

        /// <summary>
        /// Label the base peak mass
        /// </summary>
        [DefaultValue( false )]
        [Description( "Label the base peak mass" )]
        public bool LabelBasePeak { get; set; }

        /// <summary>
        /// Label the mass/charge peak
        /// </summary>
        [Description( "Label the mass to charge" )]
        [DefaultValue( false )]
        public bool LabelMassToCharge { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a filled baseline marker to the plot, spanning the left to right edge of the peak.
        /// Only peaks with FittedPoints of 0 or FittedFunction of 3 get one. The latter are filled
        /// LightPink instead of PeakFillColor.
        /// </summary>
        private void AddPeakMarkersToPlot( GraphPlotBase plot, int iTrace, IEnumerable<IPeakAccess> detectedPeaks )
            {
            Color color;
            foreach( Peak p in detectedPeaks )
                {
                color = Color.LightPink;

                // only need the marker for automatic peaks or peaks with problems
                if( p.FittedPoints == 0 || p.FittedFunction == 3 )
                    {
                    GraphicMarker gm = new GraphicMarker();
                    gm.MarkerStyle = GraphicMarker.Style.Filled;
                    gm.IntensityScale = GraphicMarker.ScaleType.Workspace;
                    gm.Behind = false;
                    gm.StartIntensity = p.Left.BaselineHeight;
                    gm.EndIntensity = p.Right.BaselineHeight;
                    gm.StartPosition = p.Left.RetentionTime;
                    gm.EndPosition = p.Right.RetentionTime;
                    gm.TraceMarkerDrawnOn = iTrace;
                    gm.Outline = true;
                    gm.Fill = true;
                    gm.LineColor = PeakBaselineColor;
                    gm.FillColor = p.FittedFunction == 3 ? color : PeakFillColor;
                    gm.SymbolAtMarkerEnds = PeakBaselineSymbol;
                    gm.DrawDrop = true;
                    // Drop intensities are absolute: height above baseline plus baseline height at
                    // each edge. For example, 400 + 50 gives 450.
                    gm.DropStartIntensity = p.Left.HeightAboveBaseline + p.Left.BaselineHeight;
                    gm.DropEndIntensity = p.Right.HeightAboveBaseline + p.Right.BaselineHeight;
                    gm.FillDirection = GraphicMarker.FillDirectionType.DropLeftToRight;
                    // All markers share this group name, so they can be handled together as
                    // baseline markers.
                    gm.GroupName = "BaselineMarker";
                    plot.AddMarker( gm );
                    }
                }
            }

        private void AddPeakLabelsToPlot( TextLabel detectedAnnotation, int traceId, IList<IPeakAccess> detected )
            {
            // An empty peak list returns before the annotation is touched, so no label styling is
            // applied either.
            if( detected.Count == 0 || detectedAnnotation == null )
                {
                return;
                }

            //...full labelInChars is built as a peak labelInChars in up to 8 lines...
            int nLines = GetNumberOfLabels();
            string[] lineList = new string[nLines];
            bool[] formula = new bool[nLines];

            formula.Initialize();

            //...Built one formatString containing the various labels desired...
            StringBuilder sbLabelFormat = new StringBuilder( 10 );

            //...setup the pieces that are constants...
            sbLabelFormat.Append( "{0:F" );
            // Builds a composite format item. For example, Precision 2 gives "{0:F2}", which
            // prints 12.3456 as "12.35". The mass and time formats below follow the same pattern
            // with their own precisions.
            sbLabelFormat.AppendFormat( "{0:d}", Precision );        // A standard label line has this amount of digits...
            sbLabelFormat.Append( "}" );

            StringBuilder sbMassLabelFormat = new StringBuilder( 10 );
            sbMassLabelFormat.Append( "{0:F" );
            sbMassLabelFormat.AppendFormat( "{0:d}", MassPrecision );
            sbMassLabelFormat.Append( "}" );

            StringBuilder sbTimeLabelFormat = new StringBuilder( 10 );
            sbTimeLabelFormat.Append( "{0:F" );
            sbTimeLabelFormat.AppendFormat( "{0:d}", TimePrecision );
            sbTimeLabelFormat.Append( "}" );

            //...If there are any peaks, I want to label these in the dataset...
            foreach( Peak thisPeak in detected )
                {
                AddOnePeakLabel(formula, sbLabelFormat, sbMassLabelFormat, sbTimeLabelFormat, thisPeak, lineList, detectedAnnotation, traceId);
                }

            // Styling is applied to the annotation after all labels are added. Boxed labels also
            // turn on automatic spacing for rotated labels.
            detectedAnnotation.SmoothJoiningLine = SmoothJoiningLine;
            detectedAnnotation.LineThickness = LineThickness;
            detectedAnnotation.LineColor = LineColor;
            detectedAnnotation.TextColor = TextColor;
            detectedAnnotation.AllowLabelsBelowPeakApex = AllowLabelsBelowPeakApex;
            detectedAnnotation.ElbowMarkersPermitted = ElbowMarkersPermitted;
            detectedAnnotation.AutoSpaceForRotatedLabels = BoxLabels;
            detectedAnnotation.Boxed = BoxLabels;
            detectedAnnotation.Rotate = RotateLabels;
            detectedAnnotation.RotatedLabelSpace = 3;
            detectedAnnotation.SetProtection( true, true );
            detectedAnnotation.Trace = traceId;
            }

        /// <summary>
        /// Builds one label for a peak. Line order is fixed: RT, scan, name, area, height, S/N,
        /// base peak, m/z. A peak with no enabled lines adds no label.
        /// </summary>
        private void AddOnePeakLabel( bool[] formula, StringBuilder sbLabelFormat, StringBuilder massLabelFormat,
            StringBuilder timeLabelFormat, Peak thisPeak, string[] lineList, TextLabel detectedAnnotation, int traceId )
            {
            int iNextLine = 0;
            Array.Clear( formula, 0, formula.Length );

            // A peak counts as manual if either edge is manual. This selects the manual prefixes
            // for area and height.
            bool bIsManual = thisPeak.RightEdge == EdgeType.Manual
                            || thisPeak.LeftEdge == EdgeType.Manual;

            if( LabelRT )
                {
                lineList[iNextLine++] = GetRetentionTimeLabel( thisPeak, timeLabelFormat );
                }

            if( LabelScanNumber )
                {
                lineList[iNextLine++] = GetScanLabel( thisPeak );
                }

            // A null name is skipped without using a line, so the lines after it move up.
            if( LabelName && thisPeak.Name != null)
                {
                lineList[iNextLine++] = thisPeak.Name;
                }

            if( LabelArea )
                {
                lineList[iNextLine++] = GetAreaLabel( thisPeak, bIsManual, sbLabelFormat );
                }

            if( LabelHeight )
                {
                lineList[iNextLine++] = GetHeightLabel( thisPeak, bIsManual, sbLabelFormat );
                }

            if( LabelSignalToNoise )
                {
                // The S/N line's index is passed in so that, for an RMS noise result, the matching
                // entry of the formula array can be flagged. The index is only advanced after the
                // call returns.
                lineList[iNextLine] = GetSignalToNoiseLabel( thisPeak, iNextLine, sbLabelFormat, formula );
                iNextLine++;
                }

            // A base peak mass or m/z of exactly 0 is treated as absent and produces no line.
            if( LabelBasePeak && thisPeak.BasePeakMass != 0 )
                {
                lineList[iNextLine++] = GetBasePeakLabel( thisPeak, massLabelFormat );
                }

            if( LabelMassToCharge && thisPeak.MassToCharge != 0 )
                {
                lineList[iNextLine++] = GetMassToChargeLabel( thisPeak, massLabelFormat );
                }

            // Only lines 0 to iNextLine-1 of lineList belong to this peak. Lines is set to that
            // count.
            if( iNextLine > 0 )
                {
                //...Add baseline height to the horizontal coordinate of the peak's apex...
                double fLabelBasedCoordinate = thisPeak.Apex.HeightAboveBaseline + thisPeak.Apex.BaselineHeight;

                //...Display the label...
                detectedAnnotation.AddNewLabel( new PeakLabel()
                    {
                    LineList = lineList,
                    Lines = iNextLine,
                    Priority = (int)thisPeak.Apex.HeightAboveBaseline,
                    XAnchor = TextLabel.XAnchor.Center,
                    YAnchor = TextLabel.YAnchor.Bottom,
                    TextAlign = TextLabel.TextAlign.Left,
                    AboveGraph = true,
                    Position = thisPeak.Apex.RetentionTime,
                    Intensity = fLabelBasedCoordinate,
                    EndPosition = thisPeak.Apex.RetentionTime,
                    EndIntensity = fLabelBasedCoordinate,
                    Trace = traceId,
                    Formula = (bool[])formula.Clone()
                    } );
                }
            }

        private static string GetMassToChargeLabel( Peak thisPeak, StringBuilder massLabelFormat )
            {
            System.Text.StringBuilder sbMassToChargeLabel;
            sbMassToChargeLabel = new System.Text.StringBuilder( 30 );

            // The resource prefix is joined to the format item, so the prefix must not itself
            // contain unescaped braces.
            sbMassToChargeLabel.AppendFormat( Resources.PeakLabelMassToChargePrefix + massLabelFormat, thisPeak.MassToCharge );
            return sbMassToChargeLabel.ToString();
            }


        private static string GetBasePeakLabel( Peak thisPeak, StringBuilder massLabelFormat )
            {
            System.Text.StringBuilder sbBasePeakMassLabel;
            sbBasePeakMassLabel = new System.Text.StringBuilder( 30 );

            sbBasePeakMassLabel.AppendFormat( Resources.PeakLabelBasePeakPrefix + massLabelFormat, thisPeak.BasePeakMass );
            return sbBasePeakMassLabel.ToString();
            }


        private static string GetHeightLabel( Peak thisPeak, bool isManual, StringBuilder sLabelFormat )
            {
            StringBuilder sbHeightLabel = new StringBuilder();
            if( isManual )
                {
                sbHeightLabel.AppendFormat( Resources.PeakLabelPrefixManualHeight + sLabelFormat, thisPeak.Apex.HeightAboveBaseline );
                }
            else
                {
                sbHeightLabel.AppendFormat( Resources.PealLabelPrefixAutomaticHeight + sLabelFormat, thisPeak.Apex.HeightAboveBaseline );
                }
            return sbHeightLabel.ToString();
            }
            

        private static string GetAreaLabel( Peak thisPeak, bool isManual, StringBuilder sLabelFormat )
            {
            StringBuilder sbAreaLabel = new StringBuilder();
            if (isManual)
                {
                sbAreaLabel.AppendFormat(Resources.PeakLabelPrefixManualArea + sLabelFormat, thisPeak.Area);
                }
            else
                {
                sbAreaLabel.AppendFormat(Resources.PealLabelPrefixAutomaticArea + sLabelFormat, thisPeak.Area);
                }
            return sbAreaLabel.ToString();
            }


        private static string GetScanLabel( Peak thisPeak )
            {
            System.Text.StringBuilder sbScanLabel;
            sbScanLabel = new System.Text.StringBuilder( 30 );

            // The scan number is concatenated into the format string rather than passed as an
            // argument, so no precision applies.
            sbScanLabel.AppendFormat( Resources.PeakLabelPrefixScanNumber + thisPeak.ScanAtApex );
            return sbScanLabel.ToString();
            }


        private static string GetRetentionTimeLabel( Peak thisPeak, StringBuilder timeLabelFormat )
            {
            System.Text.StringBuilder sbRTLabel;
            sbRTLabel = new System.Text.StringBuilder( 30 );

            sbRTLabel.AppendFormat( Resources.PeakLabelPrefixRt + timeLabelFormat, thisPeak.Apex.RetentionTime );
            return sbRTLabel.ToString();
            }


        private string GetSignalToNoiseLabel( Peak thisPeak, int nLines, StringBuilder sLabelFormat, bool[] bFormula)
            {
            StringBuilder sbSignalToNoise = new StringBuilder();             
            // Any noise classification other than the three listed produces an empty line that
            // still occupies its slot.
            switch( thisPeak.NoiseResult )
                {
                case NoiseClassification.NotApplicable:
                    sbSignalToNoise.Append( Resources.PeakLabelSignalToNoiseNotApplicable );
                    break;
                case NoiseClassification.Infinite:
                    sbSignalToNoise.Append( Resources.PeakLabelSignalToNoiseInfinite );
                    break;
                case NoiseClassification.Normal:
                    double fSignalToNoise = thisPeak.SignalToNoise;
                    sbSignalToNoise.AppendFormat( Resources.PeakLabelSignalToNoisePrefix + sLabelFormat, fSignalToNoise );
                    if( thisPeak.RmsNoise )
                        {
                        sbSignalToNoise.Append( "<" + Resources.PeakLabelRmsUnits + ">" );
                        //...Need to tell the label class which label entry needs a formula (it adds the &0 so it isn't
                        // counted in the label size entries)...
                        bFormula[nLines] = true;
                        }
                    break;
                }
            return sbSignalToNoise.ToString();
            }

        /// <summary>
        /// Create peak labels and peak markers to the graph in the given control.
        /// </summary>
        /// <param name="control">The control to add items to.</param>
        /// <param name="detectedAnnotation">The annotation group to add labels to.</param>
        /// <param name="traceID">The trace id for the peaks.</param>
        /// <param name="detected">The list of peaks to build markers and labels for.</param>
        public void SetPeakLabelsAndMarkers(ChromatogramPlotControl control, TextLabel detectedAnnotation,
            int traceID, ItemCollection<Peak> detected)
            {
            // A null peak collection is turned into an empty list, so the overload below adds no
            // labels and no markers.
            Collection<IPeakAccess> peaks = new Collection<IPeakAccess>();
            if (detected != null)
                {
                foreach (Peak peak in detected)
                    {
                    peaks.Add(peak);
                    }
                }
            SetPeakLabelsAndMarkers(control, detectedAnnotation, traceID, peaks);
            }

        /// <summary>
        /// Create peak labels and peak markers to the graph in the given control.
        /// </summary>
        /// <param name="control">The control to add items to.</param>
        /// <param name="detectedAnnotation">The annotation group to add labels to.</param>
        /// <param name="traceID">The trace id for the peaks.</param>
        /// <param name="detected">The list of peaks to build markers and labels for.</param>
        public void SetPeakLabelsAndMarkers( ChromatogramPlotControl control, TextLabel detectedAnnotation,
            int traceID, IList<IPeakAccess> detected )
            {
            // set the size of the peak labelInChars
            int nLines = GetNumberOfLabels();
            int nLabelChars = 10;
            LinesPerLabel = nLines;
            CharsPerLabel = nLabelChars;

            // Give the preferences to GraphPlotBase so it can use them when adding ChromatogrpahLabels to peaks
            // This will be used when adding the peak labels.
            control.Chromatogram.SetPeakLabelBuilder( this );

            // Labels are built before the annotation is handed to the control, and markers are
            // added last.
            AddPeakLabelsToPlot( detectedAnnotation, traceID, detected );

            if( detectedAnnotation != null )
                {
                control.AddDetectedPeakAnnotation( detectedAnnotation );
                }

            AddPeakMarkersToPlot( control.Chromatogram, traceID, detected );
            }

        private int GetNumberOfLabels()
            {
            int nLines = 0;
            if( LabelArea )
                {
                ++nLines;
                }

            if( LabelHeight )
                {
                ++nLines;
                }

            if( LabelRT )
                {
                ++nLines;
                }

            if( LabelSignalToNoise )
                {
                ++nLines;
                }

            if( LabelScanNumber )
                {
                ++nLines;
                }

            if( LabelName )
                {
                ++nLines;
                }

            if( LabelBasePeak )
                {
                ++nLines;
                }

            if( LabelMassToCharge )
                {
                ++nLines;
                }
            return nLines;
            }


        /// <summary>
        /// Always reports custom labels, even though AddCustomLabels returns null.
        /// </summary>
        bool IPeakLabelBuilder.HasCustomLabels( int traceId )
            {
            return true;
            }


        public ReadOnlyCollection<TextLabelData> AddCustomLabels( int traceId, double position, bool testDraw )
            {         
            // ChromatographPeakLabelSupport does not have custom labels
            return null;
            }

        public bool LabelAboveGraph( )
            {
            return false;
            }


        /// <summary>
        /// Subscript space is reserved whenever S/N labelling is on, because an RMS S/N line
        /// carries formula text. Keep this in step with GetSignalToNoiseLabel.
        /// </summary>
        public bool ContainsSubscript()
            {
            return LabelSignalToNoise;
            }

        public DoubleRange[] GetReplacementLabelPoints( int traceId, double startXRange, double endXRange )
            {
            return null;
            }
        #endregion

        #region ICloneable Members

        public object Clone()
            {
            // A new instance is filled by CopyFrom, so the clone gets its own Symbol.
            ChromatogramPeakLabelSupport peakLabelSupport = new ChromatogramPeakLabelSupport();

            peakLabelSupport.CopyFrom( this );

            return peakLabelSupport;
            }
        #endregion
        }
    }
