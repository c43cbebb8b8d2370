using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using System.Drawing;
using BrimerelFisher.CommonCore.MassSpecPlot;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data;
using System.ComponentModel;

namespace BrimerelFisher.CommonCore.QuantitationGraphics
{
    /// <summary>
    /// Classes which maintains a list of labels for a trace
    /// </summary>
    class TraceLabels
    {
        /// <summary>
        /// Gets or sets then trace number
        /// </summary>
        public int TraceId { get; set; }

        /// <summary>
        /// Gets or sets the peak labels
        /// </summary>
        public CentroidStream Peaks { get; set; }
    }

    /// <summary>
    /// Enables display of custom labels on the mass spectrum
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SpectrumPeakLabelBuilder : IPeakLabelBuilder
    {
        /// <summary>
        /// Gets the settings which select the labels to show
        /// </summary>
        public SpectrumLabelsControlData LabelSettings { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating the number of decimals to use in the labels
        /// </summary>
        public int LabelDecimals { get; set; }

        /// <summary>
        /// Gets or sets peak Labels Lists 
        /// These lists are stored per trace
        /// </summary>
        private readonly List<TraceLabels> _rawfileLabelData = new List<TraceLabels>();

        /// <summary>
        /// Flag indicating that the mass has been added to the labels.
        /// </summary>
        private bool _massLabelAdded;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SpectrumPeakLabelBuilder()
        {
            LabelDecimals = 2;
            LabelSettings = new SpectrumLabelsControlData();
        }

        /// <summary>
        /// Removes the labels of all traces
        /// </summary>
        public void ClearLabels()
        {
            _rawfileLabelData.Clear();
        }

        /// <summary>
        /// Add the peaks for the specified trace
        /// </summary>
        /// <param name="traceId">
        /// The trace that owns the peak labels
        /// </param>
        /// <param name="labels">
        /// The peak labels
        /// </param>
        public void SetLabelData(int traceId, CentroidStream labels)
        {
            // Traces are appended without any duplicate check. If the same traceId is added twice,
            // the lookups return the first entry whose Peaks is not null, so the later data is
            // ignored until ClearLabels is called.
            _rawfileLabelData.Add(new TraceLabels { Peaks = labels, TraceId = traceId });
        }

        #region IPeakLabelBuilder Members
        /// <summary>
        /// Retrieve the size of a bounding box around the text of the labels
        /// </summary>
        /// <param name="size">The size of a single TestSizeInChars instance</param>
        /// <returns>The size enlarged by the lines and characters of the labels</returns>
        public Size GetLabelSizeInChars(Size size)
        {
            int countOfCustomLabels = 0;

            if (LabelSettings.LabelMass) countOfCustomLabels++;
            if (LabelSettings.LabelResolution) countOfCustomLabels++;
            if (LabelSettings.LabelWidth) countOfCustomLabels++;
            if (LabelSettings.LabelBaseline) countOfCustomLabels++;
            if (LabelSettings.LabelNoise) countOfCustomLabels++;
            if (LabelSettings.LabelCharge) countOfCustomLabels++;
            if (LabelSettings.SpecLabelFlags) countOfCustomLabels++;

            // Each line is widened by the decimal count plus 6 characters for text that is not the
            // value itself. For example, with 2 decimals the width grows by 8 characters. Each
            // enabled label adds one line to the height.
            int extraCharLengthForNonLabelText = LabelDecimals + 6;

            size.Height += countOfCustomLabels;
            size.Width += extraCharLengthForNonLabelText;

            return size;
        }

        /// <summary>
        /// Gets a value indicating whether the trace has custom labels
        /// </summary>
        /// <param name="traceId">
        /// The trace to test
        /// </param>
        /// <returns>
        /// True if the trace has custom labels, false otherwise
        /// </returns>
        bool IPeakLabelBuilder.HasCustomLabels(int traceId)
        {
            if (_rawfileLabelData != null)
            {
                foreach (var traceLabels in _rawfileLabelData)
                {
                    if ((traceLabels.Peaks != null) && (traceLabels.TraceId == traceId))
                    {
                        // The first matching trace decides the result. It returns false when its
                        // Masses array is null, and any later entry with the same id is never
                        // checked.
                        return traceLabels.Peaks.Masses != null;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the labels for the trace
        /// </summary>
        /// <param name="traceId">
        /// traceId of the trace to find labels for
        /// </param>
        /// <returns>
        /// null if there are no labels for the trace, otherwise the labels
        /// </returns>
        private CentroidStream LabelsForTrace(int traceId)
        {
            if (_rawfileLabelData != null)
            {
                foreach (var traceLabels in _rawfileLabelData)
                {
                    if ((traceLabels.Peaks != null) && (traceLabels.TraceId == traceId))
                    {
                        return traceLabels.Peaks;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Generate the labels to display when testDraw is false,
        /// else generate the size of the labels
        /// </summary>
        /// <param name="traceId">
        /// The trace id to generate labels for
        /// </param>
        /// <param name="mass">
        /// The trace mass to label
        /// </param>
        /// <param name="testDraw">
        /// False to generate content, true to test rendering
        /// </param>
        /// <returns>The labels for the trace</returns>
        public ReadOnlyCollection<TextLabelData> AddCustomLabels(int traceId, double mass, bool testDraw)
        { 
            // The flag is reset before every call, so each call can emit one mass label.
            // AddMassLabel sets it once the label is made, which keeps a second mass label out of
            // the same call.
            _massLabelAdded = false;
            var list = AddRawFileLabelData(LabelsForTrace(traceId), mass);
            return new ReadOnlyCollection<TextLabelData>(list);
        }

        /// <summary>
        /// Gets the replacement label points 
        /// </summary>
        /// <param name="traceId">
        /// The trace id to find labels on
        /// </param>
        /// <param name="startXRange">
        /// The starting X axis mass to label
        /// </param>
        /// <param name="endXRange">
        /// The ending X axis mass to label
        /// </param>
        /// <returns>
        /// all of the data points in a new allocation if there are labels to display for the trace, otherwise null
        /// </returns>
        public DoubleRange[] GetReplacementLabelPoints(int traceId, double startXRange, double endXRange)
        {
            var labels = LabelsForTrace(traceId);
            // Null is returned only when the trace has no labels or no masses. An empty range
            // gives an empty array.
            if ((labels != null) && (labels.Masses != null))
            {
                var length = labels.Length;
                var replacementDataStream = new List<DoubleRange>();
                var massData = labels.Masses;
                var intensityData = labels.Intensities;
                for (var iz = 0; iz < length; iz++)
                {
                    var mass = massData[iz];
                    // Both bounds are inclusive. If startXRange is greater than endXRange, no peak
                    // matches and an empty array is returned rather than null.
                    if (mass >= startXRange && mass <= endXRange)
                    {
                        // Intensities is indexed with the same position as Masses, so the two
                        // arrays must be at least Length long.
                        replacementDataStream.Add(new DoubleRange(mass, intensityData[iz]));
                    }
                }

                return replacementDataStream.ToArray();
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Creates the labels for the peak at the given mass from rawfile data.
        /// </summary>
        /// <returns>List of labels that contain the text of a raw label to display</returns>
        private List<TextLabelData> AddRawFileLabelData(CentroidStream rawfileLabelData, double massToLabel)
        {
            List<TextLabelData> retVal = new List<TextLabelData>();
            int numLabels = 0;
            if (rawfileLabelData != null)
            {
                numLabels = rawfileLabelData.Length;
            }

            StringBuilder tempStringBuilder = new StringBuilder();
            StringBuilder sLabelFormat = new StringBuilder(10);
            // The result is a composite format string such as "{0:F2}" when LabelDecimals is 2. It
            // is built once per call and shared by the width label.
            sLabelFormat.Append("{0:F");
            sLabelFormat.AppendFormat("{0:d}", LabelDecimals);
            sLabelFormat.Append("}");

            bool found = false;
            if (rawfileLabelData != null)
            {
                double[] masses = rawfileLabelData.Masses;
                double[] resolutions = rawfileLabelData.Resolutions;
                double[] baselines = rawfileLabelData.Baselines;
                double[] noises = rawfileLabelData.Noises;
                double[] charge = rawfileLabelData.Charges;
                PeakOptions[] flags = rawfileLabelData.Flags;
                // The loop stops at the first match, so when a mass appears more than once only
                // the first peak is labelled.
                for (int i = 0; (i < numLabels) && !found; i++)
                {
                    double mass = masses[i];
                    // The match uses exact floating-point equality, so massToLabel must be a value
                    // taken from this same Masses array. A mass that was recomputed or rounded
                    // finds no peak and yields an empty list.
                    if (mass == massToLabel)
                    {
                        found = true;
                        mass = masses[i];
                        double resolution = resolutions[i];

                        TextLabelData tempLabel = AddMassLabel(mass);
                        if (tempLabel != null)
                        {
                            retVal.Add(tempLabel);
                        }

                        if (LabelSettings.LabelResolution)
                        {
                            tempLabel = GetResolutionLabel(resolution, tempStringBuilder);
                            retVal.Add(tempLabel);
                        }

                        // A resolution of zero would make the width division produce infinity, so
                        // no width label is produced for that peak even when the setting is on.
                        if (LabelSettings.LabelWidth && resolution != 0)
                        {
                            tempLabel = GetWidthLabel(sLabelFormat, mass, resolution, tempStringBuilder);
                            retVal.Add(tempLabel);
                        }

                        if (LabelSettings.LabelBaseline)
                        {
                            tempLabel = GetBaselineLabel(i, tempStringBuilder, baselines);
                            retVal.Add(tempLabel);
                        }

                        if (LabelSettings.LabelNoise)
                        {
                            tempLabel = GetNoiseLabel(i, tempStringBuilder, noises);
                            retVal.Add(tempLabel);
                        }

                        if (LabelSettings.LabelCharge)
                        {
                            tempLabel = GetChargeLabel(i, tempStringBuilder, charge);
                            retVal.Add(tempLabel);
                        }

                        if (LabelSettings.SpecLabelFlags)
                        {
                            int iFlag;
                            var flagsLabel = GetFlagsLabel(i, flags, out iFlag);

                            // Only peaks that have at least one flag set get a flags label. For
                            // the others no line is added, even though GetLabelSizeInChars counted
                            // one when the setting is on.
                            if (iFlag != 0)
                            {
                                // The builder is shared by all the labels of one peak, so it must
                                // be emptied before each new text. Otherwise the text of the
                                // previous label would carry over.
                                tempStringBuilder.Length = 0;
                                tempStringBuilder.Append(flagsLabel);
                                // special case for flags because of the alignment
                                var disposableLabel = new TextLabelData(tempStringBuilder.ToString(), false, true)
                                {
                                    HasSmallText = true
                                };
                                tempLabel = disposableLabel;
                                retVal.Add(tempLabel);
                            }
                        }
                    } // if (mass == value...)
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets the flags label
        /// 
        /// The flags are not consumed and alloc is not made,
        /// the text is lost when the TextLabelData object is disposed
        /// </summary>
        /// <param name="i">
        /// The index of the flag to return info on
        /// </param>
        /// <param name="flags">
        /// The set of flags for all points in the set
        /// </param>
        /// <param name="iFlag">
        /// out: the number of flags in this label (int)
        /// </param>
        /// <returns>
        /// Returns the flags in a string
        /// </returns>
        private static string GetFlagsLabel(int i, PeakOptions[] flags, out int iFlag)
        {
            string flagsLabel = string.Empty;
            // indicate (in the label) that there are flags 
            iFlag = 0;
            // The order of these tests fixes the order of the letters. Only the first letter, S,
            // has no leading space. When Saturated is not set, the label begins with a space, as
            // in " F M".
            if (0 != (flags[i] & PeakOptions.Saturated))
            {
                flagsLabel += "S";
                iFlag++;
            }
            if (0 != (flags[i] & PeakOptions.Fragmented))
            {
                flagsLabel += " F";
                iFlag++;
            }
            if (0 != (flags[i] & PeakOptions.Merged))
            {
                flagsLabel += " M";
                iFlag++;
            }
            if (0 != (flags[i] & PeakOptions.Reference))
            {
                flagsLabel += " R";
                iFlag++;
            }
            if (0 != (flags[i] & PeakOptions.Exception))
            {
                flagsLabel += " E";
                iFlag++;
            }
            if (0 != (flags[i] & PeakOptions.Modified))
            {
                flagsLabel += " #";
                iFlag++;
            }
            return flagsLabel;
        }

        /// <summary>
        /// Gets the charge label
        /// 
        /// The charge is not consumed and alloc is not made,
        /// the text is lost when the TextLabelData object is disposed
        /// </summary>
        /// <param name="i">
        /// The index of the charge to return info on
        /// </param>
        /// <param name="tempStringBuilder">
        /// The string builder to append the text to
        /// </param>
        /// <param name="charge">
        /// The set of charges for all points in the set
        /// </param>
        /// <returns>
        /// Returns the charge buffer in a string
        /// </returns>
        private static TextLabelData GetChargeLabel(int i, StringBuilder tempStringBuilder, double[] charge)
        {
            var testCharge = charge[i];
            tempStringBuilder.Length = 0;
            tempStringBuilder.AppendFormat("z={0:F0}", testCharge);
            return new TextLabelData(tempStringBuilder.ToString());
        }

        /// <summary>
        /// Gets the noise label
        /// 
        /// The noise is not consumed and alloc is not made,
        /// the text is lost when the TextLabelData object is disposed
        /// </summary>
        /// <param name="i">
        /// The index of the noise to return info on
        /// </param>
        /// <param name="tempStringBuilder">
        /// The string builder to append the text to
        /// </param>
        /// <param name="noise">
        /// The set of noises for all points in the set
        /// </param>
        /// <returns>
        /// The noise label in the string
        /// </returns>
        private static TextLabelData GetNoiseLabel(int i, StringBuilder tempStringBuilder, double[] noise)
        {
            var testNoise = noise[i];
            tempStringBuilder.Length = 0;
            tempStringBuilder.AppendFormat("N={0:F0}", testNoise);
            return new TextLabelData(tempStringBuilder.ToString());
        }

        /// <summary>
        /// Gets the baseline label
        /// 
        /// The baseline is not consumed and alloc is not made,
        /// the text is lost when the TextLabelData object is disposed
        /// </summary>
        /// <param name="i">
        /// The index of the baseline to return info on
        /// </param>
        /// <param name="tempStringBuilder">
        /// The string builder to append the text to
        /// </param>
        /// <param name="baselines">
        /// The set of baselines for all points in the set
        /// </param>
        /// <returns>
        /// The label in the string
        /// </returns>
        private static TextLabelData GetBaselineLabel(int i, StringBuilder tempStringBuilder, double[] baselines)
        {
            var testBaseline = baselines[i];
            tempStringBuilder.Length = 0;
            tempStringBuilder.AppendFormat("B={0:F0}", testBaseline);
            return new TextLabelData(tempStringBuilder.ToString());
        }

        /// <summary>
        /// Gets the width label
        /// 
        /// The width is not consumed and alloc is not made,
        /// the text is lost when the TextLabelData object is disposed
        /// </summary>
        /// <param name="sLabelFormat">
        /// string format builder for the label
        /// </param>
        /// <param name="mass">
        /// The mass of the point
        /// </param>
        /// <param name="resolution">
        /// The resolution of the point
        /// </param>
        /// <param name="tempStringBuilder">
        /// The string builder to append the text to
        /// </param>
        /// <returns>
        /// The width of the resolution
        /// </returns>
        private static TextLabelData GetWidthLabel(StringBuilder sLabelFormat, double mass, double resolution, StringBuilder tempStringBuilder)
        {
            // Width in milli-mass units is mass divided by resolution, scaled by 1000. For
            // example, mass 500 at resolution 100000 gives 1000 * 500 / 100000 = 5 mmu. The caller
            // skips this call when resolution is zero, so the division never runs with a zero
            // divisor.
            double width = 1000.0 * mass / resolution;
            tempStringBuilder.Length = 0;
            tempStringBuilder.AppendFormat("W=" + sLabelFormat + " mmu", width);
            return new TextLabelData(tempStringBuilder.ToString());
        }

        /// <summary>
        /// Gets the resolution label
        /// 
        /// The resolution is not consumed and alloc is not made,
        /// the text is lost when the TextLabelData object is disposed
        /// </summary>
        /// <param name="resolution">
        /// The resolution to return info on
        /// </param>
        /// <param name="tempStringBuilder">
        /// The string builder to append the text to
        /// </param>
        /// <returns>
        /// The resolution in the string
        /// </returns>
        private static TextLabelData GetResolutionLabel(double resolution, StringBuilder tempStringBuilder)
        {
            var testResolution = resolution;
            tempStringBuilder.Length = 0;
            tempStringBuilder.AppendFormat("R={0:F0}", testResolution);
            return new TextLabelData(tempStringBuilder.ToString());
        }

        /// <summary>
        /// Return a new mass label, unless the label has already been output (only output a single label)
        /// </summary>
        /// <param name="mass">
        /// The mass to format
        /// </param>
        /// <returns>
        /// A new mass label or 
        /// null if the mass label has already been output
        /// </returns>
        private TextLabelData AddMassLabel(double mass)
        {
            TextLabelData textLabel = null;
            // The label is produced only when the mass setting is on and no mass label has been
            // made since AddCustomLabels last reset the flag.
            if (LabelSettings.LabelMass && !_massLabelAdded)
            {
                StringBuilder sTempLabel = new StringBuilder();
                sTempLabel.Length = 0;
                StringBuilder sLabelFormat = new StringBuilder();
                sLabelFormat.Length = 0;

                sLabelFormat.Append("{0:F");
                sLabelFormat.AppendFormat("{0:d}", LabelDecimals);
                sLabelFormat.Append("}");

                sTempLabel.Remove(0, sTempLabel.Length);
                sTempLabel.AppendFormat(sLabelFormat.ToString(), mass);
                textLabel = new TextLabelData(sTempLabel.ToString());
                _massLabelAdded = true;
            }

            return textLabel;
        }

        /// <summary>
        /// Gets a value indicating whether to draw the labels above the points
        /// </summary>
        /// <returns>
        /// True if the labels should be drawn above the points, false otherwise
        /// </returns>
        public bool LabelAboveGraph()
        {
            var maxLength = 0;
            foreach (var traceLabels in _rawfileLabelData)
            {
                if (traceLabels != null)
                {
                    var peaks = traceLabels.Peaks;
                    if (peaks != null)
                    {
                        maxLength = Math.Max(maxLength, peaks.Length);
                    }
                }
            }

            // The result is true when any stored trace has at least one peak.
            return (maxLength > 0);
        }

        /// <summary>
        /// Gets a value indicating whether the labels must be interpreted to determine if they contain subscripts
        /// </summary>
        /// <returns>
        /// Always returns false
        /// </returns>
        public bool ContainsSubscript()
        {
            return false;
        }
    }
}
