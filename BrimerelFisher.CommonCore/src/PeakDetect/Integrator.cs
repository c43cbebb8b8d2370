using System;
using System.Collections.Generic;
using System.Linq;
using BrimerelFisher.CommonCore.Data;
using BrimerelFisher.CommonCore.Data.Business;

namespace BrimerelFisher.CommonCore.PeakDetect
{
    /// <summary>
    /// Finds the peaks of a chromatogram. The baseline is the 10th percentile of the intensities,
    /// the noise the RMS deviation from it of the points below the median. Every local maximum
    /// whose height above the baseline reaches MinimumSignalToNoise times the noise is a peak; its
    /// edges are where the signal stops falling on either side (or comes within the noise, at
    /// least 0.5 % of the peak height, of the baseline), and its
    /// area is the trapezoid sum of the height above the baseline between them.
    /// </summary>
    public class Integrator
    {
        public Integrator()
        {
            MinimumSignalToNoise = 3.0;
        }

        public double MinimumSignalToNoise { get; set; }

        public ItemCollection<Peak> DetectPeaks(Signal signal)
        {
            var peaks = new ItemCollection<Peak>();
            if (signal == null || signal.Length < 3)
            {
                return peaks;
            }

            double[] times = signal.GetTime();
            double[] values = signal.GetIntensity();
            int[] scans = signal.GetScan();
            int n = values.Length;

            double[] sorted = values.OrderBy(v => v).ToArray();
            double baseline = sorted[(int)(0.1 * (n - 1))];
            double median = sorted[(n - 1) / 2];
            double sumSquares = 0;
            int count = 0;
            foreach (double value in values)
            {
                if (value <= median)
                {
                    sumSquares += (value - baseline) * (value - baseline);
                    count++;
                }
            }
            double noise = count > 0 ? Math.Sqrt(sumSquares / count) : 0;

            int lastRight = -1;
            for (int i = 1; i < n - 1; i++)
            {
                if (i <= lastRight || values[i] < values[i - 1] || values[i] < values[i + 1] || values[i] <= baseline)
                {
                    continue;
                }
                double height = values[i] - baseline;
                if (noise > 0 && height < MinimumSignalToNoise * noise)
                {
                    continue;
                }

                // The edges end where the signal stops falling or comes within the noise (at
                // least 0.5 % of the height) of the baseline.
                double edge = Math.Max(noise, 0.005 * height);
                int left = i;
                while (left > 0 && left > lastRight && values[left - 1] <= values[left] && values[left] - baseline > edge)
                {
                    left--;
                }
                int right = i;
                while (right < n - 1 && values[right + 1] <= values[right] && values[right] - baseline > edge)
                {
                    right++;
                }

                double area = 0;
                for (int j = left; j < right; j++)
                {
                    double h1 = Math.Max(0, values[j] - baseline);
                    double h2 = Math.Max(0, values[j + 1] - baseline);
                    area += 0.5 * (h1 + h2) * (times[j + 1] - times[j]);
                }

                var peak = new Peak
                {
                    Apex = MakePoint(times, values, scans, i, baseline),
                    Left = MakePoint(times, values, scans, left, baseline),
                    Right = MakePoint(times, values, scans, right, baseline),
                    LeftEdge = values[left] <= baseline ? EdgeType.Automatic : EdgeType.Valley,
                    RightEdge = values[right] <= baseline ? EdgeType.Automatic : EdgeType.Valley,
                    Area = area,
                    ScanAtApex = scans == null ? 0 : scans[i],
                    RmsNoise = true
                };
                if (noise > 0)
                {
                    peak.SignalToNoise = height / noise;
                    peak.NoiseResult = NoiseClassification.Normal;
                }
                else
                {
                    peak.NoiseResult = NoiseClassification.Infinite;
                }
                peaks.Add(peak);
                lastRight = right;
                i = right;
            }
            return peaks;
        }

        private static PeakPoint MakePoint(double[] times, double[] values, int[] scans, int index, double baseline)
        {
            return new PeakPoint
            {
                RetentionTime = times[index],
                ScanNumber = scans == null ? 0 : scans[index],
                HeightAboveBaseline = values[index] - baseline,
                BaselineHeight = baseline
            };
        }
    }

    /// <summary>One trapezoid of a peak envelope, from (StartPosition, StartIntensity) to (EndPosition, EndIntensity).</summary>
    public class PeakEnvelopeSegment
    {
        public double StartPosition { get; set; }

        public double EndPosition { get; set; }

        public double StartIntensity { get; set; }

        public double EndIntensity { get; set; }
    }

    /// <summary>
    /// Cuts the signal between a peak's left and right edge into trapezoids for shading:
    /// each interval between two signal points becomes OverSample segments, with intensities
    /// interpolated along the signal.
    /// </summary>
    public class PeakEnvelopeGenerator
    {
        public PeakEnvelopeGenerator()
        {
            OverSample = 1;
            PeakEnvelope = new List<PeakEnvelopeSegment>();
        }

        public int OverSample { get; set; }

        public List<PeakEnvelopeSegment> PeakEnvelope { get; private set; }

        public void CreatePeakEnvelopeShape(Peak peak, Signal signal)
        {
            PeakEnvelope = new List<PeakEnvelopeSegment>();
            if (peak == null || signal == null || signal.Length == 0)
            {
                return;
            }

            double start = peak.Left.RetentionTime;
            double end = peak.Right.RetentionTime;
            var positions = new List<double> { start };
            positions.AddRange(signal.GetTime().Where(t => t > start && t < end));
            positions.Add(end);

            int steps = Math.Max(1, OverSample);
            for (int i = 0; i < positions.Count - 1; i++)
            {
                double from = positions[i];
                double width = (positions[i + 1] - from) / steps;
                for (int s = 0; s < steps; s++)
                {
                    double a = from + s * width;
                    double b = a + width;
                    PeakEnvelope.Add(new PeakEnvelopeSegment
                    {
                        StartPosition = a,
                        EndPosition = b,
                        StartIntensity = signal.IntensityAt(a),
                        EndIntensity = signal.IntensityAt(b)
                    });
                }
            }
        }
    }
}
