// Stand-in for the native mass-spectrometry engine behind part 011 (the C++ CMassAnalyzerDoc of
// AlgorithmsLayer). It works on raw files in the text format of ScanFile.cs and detects
// components by a plain method:
//   1. readings at or above the signal threshold (MsNoise x MsSignalThreshold) inside the time
//      window seed mass traces, most intense first; a trace collects, scan by scan, the largest
//      reading within the mass accuracy (ppm) of the seed;
//   2. each trace is a chromatographic peak from its apex out to where it falls below the
//      threshold; peaks wider than MaximumPeakWidth or seen in fewer than two scans are dropped;
//   3. peaks whose apexes lie within a typical peak width and whose m/z differ by 1.00336/z
//      (z = 1..6) form one isotope cluster: a component with charge z, monoisotopic m/z and mass,
//      average mass and the summed area of its isotopes.
// Two files (control, then sample) are compared by pairing components of equal charge whose
// monoisotopic masses agree within MassTolerance (Da) and whose times agree within MaximumRTShift;
// a component found in one file only is measured in the other at the same m/z and time.
// Results are saved in a plain text .pmf file (see SaveResults).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AlgorithmsLayer
{
    /// <summary>Values the engine derives from raw files as defaults for detection.</summary>
    public struct NativeFileValues
    {
        public double MsNoise;
        public double MsSignalThreshold;
        public double TypicalPeakWidth;
        public double BeginningPeakWidth;
        public double EndingPeakWidth;
        public double MaximumPeakWidth;
        public double MassTolerance;
        public double MaximumRtShift;
        public double StartTime;
        public double EndTime;
        public double MassAccuracy;
        public int InstrumentModel;
    }

    /// <summary>The detection settings the engine uses.</summary>
    public struct NativeDetectionSettings
    {
        public double MsNoise;
        public double SignalThreshold;
        public double TypicalPeakWidth;
        public double MaximumPeakWidth;
        public double StartTime;
        public double EndTime;
        public double MaximumRtShift;
        public double MassTolerance;
        public double MassAccuracy;
        public double MaximumMass;
    }

    /// <summary>A detected (or measured) component of one file.</summary>
    public sealed class NativeFeature
    {
        public int Index;
        public double RetentionTime;
        public double StartTime;
        public double EndTime;
        public int ApexScan;
        public int StartScan;
        public int EndScan;
        public int NumberOfScans;
        public double Mz;
        public int Charge;
        public double MonoMass;
        public double AvgMass;
        public double Area;
        public double Height;
        public double Noise;

        public NativeFeature Copy()
        {
            return (NativeFeature)MemberwiseClone();
        }
    }

    /// <summary>A chromatogram: times (minutes), intensities and scan numbers.</summary>
    public sealed class NativeChromatogram
    {
        public double[] Times = new double[0];
        public double[] Intensities = new double[0];
        public int[] Scans = new int[0];
    }

    /// <summary>A scan returned as a spectrum.</summary>
    public sealed class NativeSpectrum
    {
        public int ScanNumber;
        public double Time;
        public string Filter = "";
        public double[] Masses = new double[0];
        public double[] Intensities = new double[0];
        public double Noise;
    }

    /// <summary>The state of one CMassAnalyzerDoc: raw files, results, log and flags.</summary>
    internal sealed class Engine
    {
        internal const double IsotopeSpacing = 1.0033548378;
        internal const double Proton = 1.007276466812;

        private readonly Dictionary<string, ScanFile> _files = new Dictionary<string, ScanFile>(StringComparer.OrdinalIgnoreCase);
        private readonly object _lock = new object();

        internal string LogFile;
        internal uint MessageCount;
        internal volatile bool StopRequested;
        internal bool MultiThreading = true;
        internal int SampleType;
        internal string ProcessingType = "ControlTarget";
        internal List<string> ResultFiles = new List<string>();
        internal List<List<NativeFeature>> Results = new List<List<NativeFeature>>();
        internal NativeDetectionSettings Settings;

        internal void Log(string message)
        {
            MessageCount++;
            if (!string.IsNullOrEmpty(LogFile))
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + " " + message + Environment.NewLine);
            }
        }

        internal ScanFile Load(string path)
        {
            lock (_lock)
            {
                ScanFile file;
                if (!_files.TryGetValue(path, out file))
                {
                    file = ScanFile.Read(path);
                    _files[path] = file;
                    Log("Read " + path + ": " + file.Scans.Count + " scans");
                }
                return file;
            }
        }

        internal void ReleaseFiles()
        {
            lock (_lock)
            {
                _files.Clear();
            }
        }

        internal void Reset()
        {
            ReleaseFiles();
            ResultFiles.Clear();
            Results.Clear();
        }

        /// <summary>The raw file of a result set, or the named file.</summary>
        internal ScanFile FileFor(string rawFile, int fileNumber)
        {
            if (!string.IsNullOrEmpty(rawFile))
            {
                return Load(rawFile);
            }
            if (fileNumber < 0 || fileNumber >= ResultFiles.Count)
            {
                throw new ArgumentOutOfRangeException("fileNumber", "No result file number " + fileNumber);
            }
            return Load(ResultFiles[fileNumber]);
        }

        internal NativeFeature FeatureFor(int fileNumber, int index)
        {
            if (fileNumber < 0 || fileNumber >= Results.Count || index < 0 || index >= Results[fileNumber].Count)
            {
                throw new ArgumentOutOfRangeException("index", "No component " + index + " in result file " + fileNumber);
            }
            return Results[fileNumber][index];
        }

        // ---- defaults from raw files ----

        internal NativeFileValues QueryFileValues(IList<string> paths)
        {
            var scans = paths.Select(Load).SelectMany(f => f.MsScans).ToList();
            if (scans.Count == 0)
            {
                throw new InvalidDataException("The raw files hold no scans");
            }
            var intensities = scans.SelectMany(s => s.Intensities).OrderBy(i => i).ToArray();
            double noise = intensities.Length == 0 ? 0 : intensities[intensities.Length / 2];
            double spacing = scans.Count > 1 ? (scans.Last().Time - scans.First().Time) / (scans.Count - 1) : 0.01;

            // Typical peak width: width at the threshold of the base peak's trace in each file.
            var widths = new List<double>();
            foreach (var path in paths)
            {
                var fileScans = Load(path).MsScans;
                var apexScan = fileScans.OrderByDescending(s => s.BasePeakIndex < 0 ? 0 : s.Intensities[s.BasePeakIndex]).FirstOrDefault();
                if (apexScan == null || apexScan.BasePeakIndex < 0)
                {
                    continue;
                }
                double mz = apexScan.Masses[apexScan.BasePeakIndex];
                var trace = fileScans.Select(s => s.IntensityAt(mz, mz * 10e-6)).ToArray();
                double half = trace.Max() / 2;
                int count = trace.Count(v => v >= half);
                widths.Add(Math.Max(1, count) * spacing);
            }
            double typical = widths.Count > 0 ? widths.Average() : 0.2;
            var files = paths.Select(Load).ToList();
            return new NativeFileValues
            {
                MsNoise = noise,
                MsSignalThreshold = 3,
                TypicalPeakWidth = typical,
                BeginningPeakWidth = typical,
                EndingPeakWidth = typical,
                MaximumPeakWidth = typical * 5,
                MassTolerance = 0.02,
                MaximumRtShift = typical * 2,
                StartTime = scans.Min(s => s.Time),
                EndTime = scans.Max(s => s.Time),
                MassAccuracy = 10,
                InstrumentModel = files.All(f => f.Instrument == "Orbitrap") ? 1 : 0
            };
        }

        // ---- detection ----

        internal List<NativeFeature> DetectFile(ScanFile file, NativeDetectionSettings settings)
        {
            var scans = file.MsScans;
            if (settings.EndTime > settings.StartTime)
            {
                scans = scans.Where(s => s.Time >= settings.StartTime && s.Time <= settings.EndTime).ToList();
            }
            double threshold = Math.Max(settings.SignalThreshold, 1e-9);
            var seeds = new List<Tuple<int, int>>();
            for (int s = 0; s < scans.Count; s++)
            {
                for (int r = 0; r < scans[s].Masses.Length; r++)
                {
                    if (scans[s].Intensities[r] >= threshold)
                    {
                        seeds.Add(Tuple.Create(s, r));
                    }
                }
            }
            seeds.Sort((a, b) => scans[b.Item1].Intensities[b.Item2].CompareTo(scans[a.Item1].Intensities[a.Item2]));

            var used = new HashSet<Tuple<int, int>>();
            var peaks = new List<NativeFeature>();
            foreach (var seed in seeds)
            {
                if (StopRequested)
                {
                    break;
                }
                if (used.Contains(seed))
                {
                    continue;
                }
                double mz = scans[seed.Item1].Masses[seed.Item2];
                double tolerance = mz * Math.Max(settings.MassAccuracy, 1) * 1e-6;

                // Trace the m/z from the apex scan outwards while it stays above the threshold.
                var points = new SortedDictionary<int, Tuple<int, double, double>>();
                for (int direction = -1; direction <= 1; direction += 2)
                {
                    for (int s = direction < 0 ? seed.Item1 : seed.Item1 + 1; s >= 0 && s < scans.Count; s += direction)
                    {
                        int best = -1;
                        for (int r = 0; r < scans[s].Masses.Length; r++)
                        {
                            if (Math.Abs(scans[s].Masses[r] - mz) <= tolerance && (best < 0 || scans[s].Intensities[r] > scans[s].Intensities[best]))
                            {
                                best = r;
                            }
                        }
                        if (best < 0 || scans[s].Intensities[best] < threshold)
                        {
                            break;
                        }
                        points[s] = Tuple.Create(best, scans[s].Masses[best], scans[s].Intensities[best]);
                    }
                }
                foreach (var point in points)
                {
                    used.Add(Tuple.Create(point.Key, point.Value.Item1));
                }
                if (points.Count < 2)
                {
                    continue;
                }
                int first = points.Keys.First(), last = points.Keys.Last();
                double width = scans[last].Time - scans[first].Time;
                if (settings.MaximumPeakWidth > 0 && width > settings.MaximumPeakWidth)
                {
                    continue;
                }
                double area = 0;
                int previous = -1;
                foreach (var point in points)
                {
                    if (previous >= 0)
                    {
                        area += 0.5 * (points[previous].Item3 + point.Value.Item3) * (scans[point.Key].Time - scans[previous].Time);
                    }
                    previous = point.Key;
                }
                double weightedMz = points.Values.Sum(p => p.Item2 * p.Item3) / points.Values.Sum(p => p.Item3);
                peaks.Add(new NativeFeature
                {
                    RetentionTime = scans[seed.Item1].Time,
                    StartTime = scans[first].Time,
                    EndTime = scans[last].Time,
                    ApexScan = scans[seed.Item1].Number,
                    StartScan = scans[first].Number,
                    EndScan = scans[last].Number,
                    NumberOfScans = points.Count,
                    Mz = weightedMz,
                    Charge = 1,
                    Area = area,
                    Height = scans[seed.Item1].Intensities[seed.Item2],
                    Noise = settings.MsNoise
                });
            }
            return Cluster(peaks, settings);
        }

        /// <summary>Joins isotope peaks into components (see the top of this file).</summary>
        private static List<NativeFeature> Cluster(List<NativeFeature> peaks, NativeDetectionSettings settings)
        {
            double window = Math.Max(settings.TypicalPeakWidth, 1e-6);
            var byMz = peaks.OrderBy(p => p.Mz).ToList();
            var taken = new HashSet<NativeFeature>();
            var components = new List<NativeFeature>();
            foreach (var peak in byMz)
            {
                if (taken.Contains(peak))
                {
                    continue;
                }
                List<NativeFeature> best = new List<NativeFeature> { peak };
                int bestCharge = 1;
                for (int z = 6; z >= 1; z--)
                {
                    var cluster = new List<NativeFeature> { peak };
                    NativeFeature current = peak;
                    while (true)
                    {
                        double target = current.Mz + IsotopeSpacing / z;
                        double tolerance = target * Math.Max(settings.MassAccuracy, 1) * 1e-6 * 2;
                        var next = byMz.FirstOrDefault(p => !taken.Contains(p) && !cluster.Contains(p) && Math.Abs(p.Mz - target) <= tolerance && Math.Abs(p.RetentionTime - peak.RetentionTime) <= window);
                        if (next == null)
                        {
                            break;
                        }
                        cluster.Add(next);
                        current = next;
                    }
                    if (cluster.Count > best.Count)
                    {
                        best = cluster;
                        bestCharge = z;
                    }
                }
                foreach (var member in best)
                {
                    taken.Add(member);
                }
                var apex = best.OrderByDescending(p => p.Height).First();
                double totalHeight = best.Sum(p => p.Height);
                double monoMass = (peak.Mz - Proton) * bestCharge;
                double averageOffset = best.Select((p, i) => i * IsotopeSpacing * p.Height).Sum() / totalHeight;
                var component = apex.Copy();
                component.Mz = peak.Mz;
                component.Charge = bestCharge;
                component.MonoMass = monoMass;
                component.AvgMass = monoMass + averageOffset;
                component.Area = best.Sum(p => p.Area);
                component.StartTime = best.Min(p => p.StartTime);
                component.EndTime = best.Max(p => p.EndTime);
                component.StartScan = best.Min(p => p.StartScan);
                component.EndScan = best.Max(p => p.EndScan);
                if (settings.MaximumMass > 0 && monoMass > settings.MaximumMass)
                {
                    continue;
                }
                components.Add(component);
            }
            components.Sort((a, b) => a.RetentionTime.CompareTo(b.RetentionTime));
            return components;
        }

        /// <summary>
        /// Detects components in every file. With the ControlTarget or TargetAccurate processing
        /// and two files, the result is two lists of equal length, control first, paired by index.
        /// Any other processing keeps one list per file.
        /// </summary>
        internal void Detect(IList<string> paths, string processing, NativeDetectionSettings settings)
        {
            StopRequested = false;
            Settings = settings;
            ProcessingType = processing;
            var files = paths.Select(Load).ToList();
            var detected = new List<NativeFeature>[files.Count];
            if (MultiThreading)
            {
                Parallel.For(0, files.Count, i => detected[i] = DetectFile(files[i], settings));
            }
            else
            {
                for (int i = 0; i < files.Count; i++)
                {
                    detected[i] = DetectFile(files[i], settings);
                }
            }
            for (int i = 0; i < files.Count; i++)
            {
                Log(string.Format(CultureInfo.InvariantCulture, "{0}: {1} components", paths[i], detected[i].Count));
            }

            ResultFiles = paths.ToList();
            bool paired = files.Count == 2 && (processing == "ControlTarget" || processing == "TargetAccurate");
            Results = paired ? Pair(files, detected, processing == "TargetAccurate", settings) : detected.ToList();
            for (int set = 0; set < Results.Count; set++)
            {
                for (int i = 0; i < Results[set].Count; i++)
                {
                    Results[set][i].Index = i;
                }
            }
        }

        private List<List<NativeFeature>> Pair(List<ScanFile> files, List<NativeFeature>[] detected, bool targetOnly, NativeDetectionSettings settings)
        {
            var control = new List<NativeFeature>();
            var sample = new List<NativeFeature>();
            var unmatchedSample = new List<NativeFeature>(detected[1]);
            if (!targetOnly)
            {
                foreach (var feature in detected[0])
                {
                    var match = unmatchedSample
                        .Where(s => s.Charge == feature.Charge && Math.Abs(s.MonoMass - feature.MonoMass) <= settings.MassTolerance && Math.Abs(s.RetentionTime - feature.RetentionTime) <= settings.MaximumRtShift)
                        .OrderBy(s => Math.Abs(s.RetentionTime - feature.RetentionTime))
                        .FirstOrDefault();
                    if (match != null)
                    {
                        unmatchedSample.Remove(match);
                    }
                    control.Add(feature);
                    sample.Add(match ?? Measure(files[1], feature, settings));
                }
            }
            foreach (var feature in targetOnly ? detected[1] : unmatchedSample)
            {
                var match = targetOnly
                    ? detected[0].FirstOrDefault(c => c.Charge == feature.Charge && Math.Abs(c.MonoMass - feature.MonoMass) <= settings.MassTolerance && Math.Abs(c.RetentionTime - feature.RetentionTime) <= settings.MaximumRtShift)
                    : null;
                control.Add(match ?? Measure(files[0], feature, settings));
                sample.Add(feature);
            }
            return new List<List<NativeFeature>> { control, sample };
        }

        /// <summary>Measures a component of another file in this file: its m/z over its time range.</summary>
        internal NativeFeature Measure(ScanFile file, NativeFeature feature, NativeDetectionSettings settings)
        {
            var result = feature.Copy();
            var chromatogram = MassChromatogram(file, feature.Mz, settings.MassAccuracy, feature.StartTime - settings.MaximumRtShift, feature.EndTime + settings.MaximumRtShift);
            Integrate(result, chromatogram, feature.StartTime - settings.MaximumRtShift, feature.EndTime + settings.MaximumRtShift);
            return result;
        }

        /// <summary>Sets area, height, apex and range of a feature from its chromatogram between two times.</summary>
        internal static void Integrate(NativeFeature feature, NativeChromatogram chromatogram, double start, double end)
        {
            var inside = Enumerable.Range(0, chromatogram.Times.Length).Where(i => chromatogram.Times[i] >= start && chromatogram.Times[i] <= end).ToList();
            feature.Area = 0;
            feature.Height = 0;
            feature.NumberOfScans = inside.Count;
            if (inside.Count == 0)
            {
                return;
            }
            for (int k = 1; k < inside.Count; k++)
            {
                int a = inside[k - 1], b = inside[k];
                feature.Area += 0.5 * (chromatogram.Intensities[a] + chromatogram.Intensities[b]) * (chromatogram.Times[b] - chromatogram.Times[a]);
            }
            int apex = inside.OrderByDescending(i => chromatogram.Intensities[i]).First();
            if (chromatogram.Intensities[apex] <= 0)
            {
                // Nothing of the m/z in the window: area and height stay 0, the times as they were.
                return;
            }
            feature.Height = chromatogram.Intensities[apex];
            feature.RetentionTime = chromatogram.Times[apex];
            feature.ApexScan = chromatogram.Scans[apex];
            feature.StartTime = chromatogram.Times[inside.First()];
            feature.EndTime = chromatogram.Times[inside.Last()];
            feature.StartScan = chromatogram.Scans[inside.First()];
            feature.EndScan = chromatogram.Scans[inside.Last()];
        }

        // ---- chromatograms and spectra ----

        internal static NativeChromatogram TraceOf(ScanFile file, Func<RawScan, double> value, double start, double end)
        {
            var scans = file.MsScans.Where(s => (end <= start) || (s.Time >= start && s.Time <= end)).ToList();
            return new NativeChromatogram
            {
                Times = scans.Select(s => s.Time).ToArray(),
                Intensities = scans.Select(value).ToArray(),
                Scans = scans.Select(s => s.Number).ToArray()
            };
        }

        internal static NativeChromatogram MassChromatogram(ScanFile file, double mz, double accuracyPpm, double start, double end)
        {
            double tolerance = mz * Math.Max(accuracyPpm, 1) * 1e-6;
            return TraceOf(file, s => s.IntensityAt(mz, tolerance), start, end);
        }

        internal static NativeSpectrum SpectrumOf(ScanFile file, int scanNumber, double noise)
        {
            var scan = file.Scans.FirstOrDefault(s => s.Number == scanNumber);
            if (scan == null)
            {
                throw new ArgumentOutOfRangeException("scanNumber", "No scan " + scanNumber + " in " + file.Path);
            }
            return new NativeSpectrum
            {
                ScanNumber = scan.Number,
                Time = scan.Time,
                Filter = scan.Filter,
                Masses = (double[])scan.Masses.Clone(),
                Intensities = (double[])scan.Intensities.Clone(),
                Noise = noise
            };
        }

        // ---- result files ----

        /// <summary>
        /// Writes the results as text: a line "pmf 1", "processing &lt;type&gt;", one line
        /// "file &lt;n&gt; &lt;path&gt;" per raw file, the settings, and one tab-separated line per
        /// component "feature &lt;file&gt; &lt;index&gt; &lt;rt&gt; &lt;start&gt; &lt;end&gt; &lt;apex scan&gt;
        /// &lt;start scan&gt; &lt;end scan&gt; &lt;scans&gt; &lt;m/z&gt; &lt;charge&gt; &lt;mono mass&gt;
        /// &lt;average mass&gt; &lt;area&gt; &lt;height&gt; &lt;noise&gt;".
        /// </summary>
        internal void SaveResults(string path)
        {
            using (var writer = new StreamWriter(path))
            {
                writer.WriteLine("pmf\t1");
                writer.WriteLine("processing\t" + ProcessingType);
                for (int i = 0; i < ResultFiles.Count; i++)
                {
                    writer.WriteLine("file\t{0}\t{1}", i, ResultFiles[i]);
                }
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "settings\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}",
                    Settings.MsNoise, Settings.SignalThreshold, Settings.TypicalPeakWidth, Settings.MaximumPeakWidth, Settings.StartTime,
                    Settings.EndTime, Settings.MaximumRtShift, Settings.MassTolerance, Settings.MassAccuracy, Settings.MaximumMass));
                for (int set = 0; set < Results.Count; set++)
                {
                    foreach (var f in Results[set])
                    {
                        writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "feature\t{0}\t{1}\t{2:R}\t{3:R}\t{4:R}\t{5}\t{6}\t{7}\t{8}\t{9:R}\t{10}\t{11:R}\t{12:R}\t{13:R}\t{14:R}\t{15:R}",
                            set, f.Index, f.RetentionTime, f.StartTime, f.EndTime, f.ApexScan, f.StartScan, f.EndScan, f.NumberOfScans,
                            f.Mz, f.Charge, f.MonoMass, f.AvgMass, f.Area, f.Height, f.Noise));
                    }
                }
            }
            Log("Saved results to " + path);
        }

        internal void OpenResults(string path)
        {
            var files = new List<string>();
            var results = new List<List<NativeFeature>>();
            var settings = new NativeDetectionSettings();
            string processing = "ControlTarget";
            int lineNumber = 0;
            foreach (string line in File.ReadLines(path))
            {
                lineNumber++;
                string[] f = line.Split('\t');
                Func<int, double> d = i => double.Parse(f[i], CultureInfo.InvariantCulture);
                Func<int, int> n = i => int.Parse(f[i], CultureInfo.InvariantCulture);
                if (lineNumber == 1 && f[0] != "pmf")
                {
                    throw new InvalidDataException(path + " is not a results file");
                }
                switch (f[0])
                {
                    case "processing":
                        processing = f[1];
                        break;
                    case "file":
                        files.Add(f[2]);
                        results.Add(new List<NativeFeature>());
                        break;
                    case "settings":
                        settings = new NativeDetectionSettings
                        {
                            MsNoise = d(1), SignalThreshold = d(2), TypicalPeakWidth = d(3), MaximumPeakWidth = d(4), StartTime = d(5),
                            EndTime = d(6), MaximumRtShift = d(7), MassTolerance = d(8), MassAccuracy = d(9), MaximumMass = d(10)
                        };
                        break;
                    case "feature":
                        results[n(1)].Add(new NativeFeature
                        {
                            Index = n(2), RetentionTime = d(3), StartTime = d(4), EndTime = d(5), ApexScan = n(6), StartScan = n(7), EndScan = n(8),
                            NumberOfScans = n(9), Mz = d(10), Charge = n(11), MonoMass = d(12), AvgMass = d(13), Area = d(14), Height = d(15), Noise = d(16)
                        });
                        break;
                }
            }
            ResultFiles = files;
            Results = results;
            Settings = settings;
            ProcessingType = processing;
            Log("Opened results " + path);
        }
    }
}
