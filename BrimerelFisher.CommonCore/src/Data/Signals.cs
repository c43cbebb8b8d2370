using System;
using System.Collections.Generic;
using System.Linq;
using BrimerelFisher.CommonCore.Data.Interfaces;

namespace BrimerelFisher.CommonCore.Data.Business
{
    /// <summary>
    /// One chromatogram: parallel arrays of retention times (minutes), intensities and the scan
    /// number each point came from (scans may be null).
    /// </summary>
    public class ChromatogramSignal
    {
        public ChromatogramSignal()
        {
            Times = new double[0];
            Intensities = new double[0];
        }

        public ChromatogramSignal(double[] times, double[] intensities, int[] scans)
        {
            Times = times ?? new double[0];
            Intensities = intensities ?? new double[0];
            SignalScans = scans;
        }

        public double[] Times { get; set; }

        public double[] Intensities { get; set; }

        public int[] SignalScans { get; set; }

        /// <summary>The same array as Times.</summary>
        public double[] SignalTimes
        {
            get { return Times; }
            set { Times = value; }
        }

        /// <summary>The same array as Intensities.</summary>
        public double[] SignalIntensities
        {
            get { return Intensities; }
            set { Intensities = value; }
        }
    }

    /// <summary>
    /// A signal to integrate or plot: time/intensity pairs and optional scan numbers, always in
    /// time order.
    /// </summary>
    public class Signal
    {
        private readonly double[] _times;
        private readonly double[] _intensities;
        private readonly int[] _scans;

        public Signal(double[] times, double[] intensities, int[] scans)
        {
            if (times == null || intensities == null)
            {
                throw new ArgumentNullException(times == null ? "times" : "intensities");
            }
            if (times.Length != intensities.Length || (scans != null && scans.Length != times.Length))
            {
                throw new ArgumentException("Times, intensities and scans must have the same length");
            }
            _times = times;
            _intensities = intensities;
            _scans = scans;
        }

        public int Length
        {
            get { return _times.Length; }
        }

        public double[] GetTime()
        {
            return _times;
        }

        public double[] GetIntensity()
        {
            return _intensities;
        }

        /// <summary>The scan numbers, or null when the signal has none.</summary>
        public int[] GetScan()
        {
            return _scans;
        }

        /// <summary>The intensity at a time, interpolated linearly between the two nearest points.</summary>
        public double IntensityAt(double time)
        {
            int n = _times.Length;
            if (n == 0)
            {
                return 0;
            }
            if (time <= _times[0])
            {
                return _intensities[0];
            }
            if (time >= _times[n - 1])
            {
                return _intensities[n - 1];
            }
            int index = Array.BinarySearch(_times, time);
            if (index >= 0)
            {
                return _intensities[index];
            }
            int upper = ~index;
            int lower = upper - 1;
            double fraction = (time - _times[lower]) / (_times[upper] - _times[lower]);
            return _intensities[lower] + fraction * (_intensities[upper] - _intensities[lower]);
        }

        public ChromatogramSignal ToChromatogramSignal()
        {
            return new ChromatogramSignal(_times, _intensities, _scans);
        }

        public static Signal FromTimeAndIntensity(double[] times, double[] intensities)
        {
            return new Signal(times, intensities, null);
        }

        public static Signal FromChromatogramSignal(ChromatogramSignal signal)
        {
            return signal == null ? null : new Signal(signal.Times, signal.Intensities, signal.SignalScans);
        }

        public static Signal[] FromChromatogramSignals(ChromatogramSignal[] signals)
        {
            return signals == null ? null : signals.Select(FromChromatogramSignal).ToArray();
        }

        public static Signal[] FromChromatogramData(IChromatogramData data)
        {
            if (data == null)
            {
                return null;
            }
            var signals = new Signal[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                int[] scans = data.ScanNumbersArray == null ? null : data.ScanNumbersArray[i];
                signals[i] = new Signal(data.PositionsArray[i], data.IntensitiesArray[i], scans);
            }
            return signals;
        }
    }

    /// <summary>Read access to a detected peak.</summary>
    public interface IPeakAccess
    {
        PeakPoint Apex { get; }

        PeakPoint Left { get; }

        PeakPoint Right { get; }

        double Area { get; }

        double SignalToNoise { get; }

        string Name { get; }
    }

    /// <summary>A point of a detected peak: time, scan, height above the baseline and the baseline.</summary>
    public class PeakPoint
    {
        public double RetentionTime { get; set; }

        public int ScanNumber { get; set; }

        public double HeightAboveBaseline { get; set; }

        public double BaselineHeight { get; set; }
    }

    /// <summary>
    /// A chromatographic peak found by an integrator: apex and edges, area, noise and the fit
    /// (FittedPoints, FittedFunction, FittedRT) when a function was fitted to it.
    /// </summary>
    public class Peak : IPeakAccess
    {
        public Peak()
        {
            Apex = new PeakPoint();
            Left = new PeakPoint();
            Right = new PeakPoint();
            NoiseResult = NoiseClassification.NotApplicable;
        }

        public PeakPoint Apex { get; set; }

        public PeakPoint Left { get; set; }

        public PeakPoint Right { get; set; }

        public EdgeType LeftEdge { get; set; }

        public EdgeType RightEdge { get; set; }

        public double Area { get; set; }

        public int ScanAtApex { get; set; }

        public double SignalToNoise { get; set; }

        public NoiseClassification NoiseResult { get; set; }

        /// <summary>True when SignalToNoise was computed against RMS noise.</summary>
        public bool RmsNoise { get; set; }

        public string Name { get; set; }

        public double BasePeakMass { get; set; }

        public double MassToCharge { get; set; }

        /// <summary>Number of points of a fitted curve; 0 when no function was fitted.</summary>
        public int FittedPoints { get; set; }

        /// <summary>One of the PeakFunction values.</summary>
        public int FittedFunction { get; set; }

        public double FittedRT { get; set; }
    }

    /// <summary>Which chromatogram a ChromatogramReader reads.</summary>
    public class PeakChromatogramSettings : IPeakChromatogramSettingsAccess
    {
        public PeakChromatogramSettings()
        {
            Filter = string.Empty;
            MassRange = new Range();
        }

        public PeakChromatogramSettings(IPeakChromatogramSettingsAccess settings) : this()
        {
            if (settings != null)
            {
                Trace = settings.Trace;
                Filter = settings.Filter ?? string.Empty;
                MassRange = settings.MassRange ?? new Range();
            }
        }

        public TraceType Trace { get; set; }

        public string Filter { get; set; }

        public Range MassRange { get; set; }
    }

    /// <summary>
    /// Reads a chromatogram from a raw file: for every scan in the time window whose filter
    /// matches, one point (total ion current, base peak or the sum over a mass range), optionally
    /// smoothed by a moving average.
    /// </summary>
    public class ChromatogramReader
    {
        public IRawData File { get; set; }

        public PeakChromatogramSettings ChromatogramSettings { get; set; }

        public ISmoothingSettingsAccess Smoothing { get; set; }

        /// <summary>
        /// Reads scans from startTime to endTime (minutes). Returns null when no scan matches.
        /// With includeReferenceAndExceptionData false, readings flagged Reference or Exception
        /// are left out of the sums.
        /// </summary>
        public Signal ReadData(double startTime, double endTime, bool includeReferenceAndExceptionData)
        {
            if (File == null)
            {
                throw new InvalidOperationException("No raw file to read from");
            }
            var settings = ChromatogramSettings ?? new PeakChromatogramSettings();
            var times = new List<double>();
            var intensities = new List<double>();
            var scans = new List<int>();

            for (int scan = File.FirstSpectrum; scan <= File.LastSpectrum; scan++)
            {
                ScanStatistics stats = File.GetScanStatsForScanNumber(scan);
                if (stats == null || stats.StartTime < startTime || stats.StartTime > endTime)
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(settings.Filter))
                {
                    string filter = File.GetFilterForScanNumber(scan) ?? string.Empty;
                    if (filter.IndexOf(settings.Filter, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        continue;
                    }
                }

                SegmentedScan data = File.GetSegmentedScanFromScanNumber(scan);
                double value = 0;
                for (int i = 0; data != null && i < data.PositionCount; i++)
                {
                    PeakOptions flags = data.Flags != null && i < data.Flags.Length ? data.Flags[i] : PeakOptions.None;
                    if (!includeReferenceAndExceptionData && (flags & (PeakOptions.Reference | PeakOptions.Exception)) != 0)
                    {
                        continue;
                    }
                    double position = data.Positions[i];
                    double intensity = data.Intensities[i];
                    switch (settings.Trace)
                    {
                        case TraceType.TIC:
                            value += intensity;
                            break;
                        case TraceType.BasePeak:
                            value = Math.Max(value, intensity);
                            break;
                        case TraceType.MassRange:
                            if (settings.MassRange.Includes(position))
                            {
                                value += intensity;
                            }
                            break;
                    }
                }
                times.Add(stats.StartTime);
                intensities.Add(value);
                scans.Add(stats.ScanNumber);
            }

            if (times.Count == 0)
            {
                return null;
            }

            double[] values = intensities.ToArray();
            if (Smoothing != null && Smoothing.SmoothingPoints > 1)
            {
                for (int pass = 0; pass < Math.Max(1, Smoothing.Repeat); pass++)
                {
                    values = MovingAverage(values, Smoothing.SmoothingPoints);
                }
            }
            return new Signal(times.ToArray(), values, scans.ToArray());
        }

        private static double[] MovingAverage(double[] values, int points)
        {
            int half = points / 2;
            var result = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                int from = Math.Max(0, i - half);
                int to = Math.Min(values.Length - 1, i + half);
                double sum = 0;
                for (int j = from; j <= to; j++)
                {
                    sum += values[j];
                }
                result[i] = sum / (to - from + 1);
            }
            return result;
        }
    }

    /// <summary>One calibration level: amount, response and the keys of the sample and peak it came from.</summary>
    public class CalibrationCurvePoint
    {
        public double Amount { get; set; }

        public double Response { get; set; }

        public string Key { get; set; }

        public string PeakKey { get; set; }
    }

    /// <summary>
    /// The points of a calibration curve (all, included, excluded, and the external standards'
    /// included and excluded), its equation text and R² (negative when no curve is available).
    /// </summary>
    public class CalibrationCurveData
    {
        public CalibrationCurveData()
        {
            Points = new List<CalibrationCurvePoint>();
            Included = new List<CalibrationCurvePoint>();
            Excluded = new List<CalibrationCurvePoint>();
            Equation = string.Empty;
            RSquared = -1;
        }

        public List<CalibrationCurvePoint> Points { get; set; }

        public List<CalibrationCurvePoint> Included { get; set; }

        public List<CalibrationCurvePoint> Excluded { get; set; }

        public List<CalibrationCurvePoint> ExternalIncluded { get; set; }

        public List<CalibrationCurvePoint> ExternalExcluded { get; set; }

        public string Equation { get; set; }

        public double RSquared { get; set; }

        public bool IsInternalStandard { get; set; }
    }
}
