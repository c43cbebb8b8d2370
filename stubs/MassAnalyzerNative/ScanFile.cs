// Stand-in for the raw-file reader of the native mass-spectrometry engine behind part 011
// (the C++ half of AlgorithmsLayer). Instead of vendor raw files it reads a plain text file of
// scans:
//
//   # a comment; blank lines are ignored
//   instrument Orbitrap              (optional: LTQIonTrap or Orbitrap)
//   scan <number> <time in minutes> [filter text]
//   <m/z> <intensity>                (one centroid per line, until the next scan line)
//
// Numbers use '.' as the decimal point. A filter text containing "ms2" marks an MS/MS scan.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AlgorithmsLayer
{
    /// <summary>One scan of a raw file: number, time (minutes), filter and centroids in m/z order.</summary>
    public sealed class RawScan
    {
        public int Number;
        public double Time;
        public string Filter = "";
        public double[] Masses = new double[0];
        public double[] Intensities = new double[0];

        public bool IsMsMs
        {
            get { return Filter.IndexOf("ms2", StringComparison.OrdinalIgnoreCase) >= 0; }
        }

        public double Tic
        {
            get { return Intensities.Sum(); }
        }

        /// <summary>Index of the base peak, -1 for an empty scan.</summary>
        public int BasePeakIndex
        {
            get
            {
                int best = -1;
                for (int i = 0; i < Intensities.Length; i++)
                {
                    if (best < 0 || Intensities[i] > Intensities[best])
                    {
                        best = i;
                    }
                }
                return best;
            }
        }

        /// <summary>The largest intensity within tolerance (Da) of an m/z, 0 when none.</summary>
        public double IntensityAt(double mz, double tolerance)
        {
            double best = 0;
            int i = Array.BinarySearch(Masses, mz - tolerance);
            for (i = i < 0 ? ~i : i; i < Masses.Length && Masses[i] <= mz + tolerance; i++)
            {
                best = Math.Max(best, Intensities[i]);
            }
            return best;
        }
    }

    /// <summary>A raw file read from the text format above: its instrument and MS scans.</summary>
    public sealed class ScanFile
    {
        public string Path;
        public string Instrument = "LTQIonTrap";
        public List<RawScan> Scans = new List<RawScan>();

        /// <summary>Full scans only (not MS/MS), in time order.</summary>
        public List<RawScan> MsScans
        {
            get { return Scans.Where(s => !s.IsMsMs).ToList(); }
        }

        public static ScanFile Read(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Raw file not found", path);
            }
            var file = new ScanFile { Path = path };
            RawScan scan = null;
            var masses = new List<double>();
            var intensities = new List<double>();
            int lineNumber = 0;
            foreach (string raw in File.ReadLines(path))
            {
                lineNumber++;
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields[0] == "instrument" && fields.Length > 1)
                {
                    file.Instrument = fields[1];
                }
                else if (fields[0] == "scan")
                {
                    Finish(scan, masses, intensities);
                    if (fields.Length < 3)
                    {
                        throw new FormatException(string.Format("{0}({1}): a scan line needs a number and a time", path, lineNumber));
                    }
                    scan = new RawScan
                    {
                        Number = int.Parse(fields[1], CultureInfo.InvariantCulture),
                        Time = double.Parse(fields[2], CultureInfo.InvariantCulture),
                        Filter = fields.Length > 3 ? string.Join(" ", fields, 3, fields.Length - 3) : ""
                    };
                    file.Scans.Add(scan);
                }
                else
                {
                    if (scan == null || fields.Length < 2)
                    {
                        throw new FormatException(string.Format("{0}({1}): expected 'scan <number> <time>' or '<m/z> <intensity>'", path, lineNumber));
                    }
                    masses.Add(double.Parse(fields[0], CultureInfo.InvariantCulture));
                    intensities.Add(double.Parse(fields[1], CultureInfo.InvariantCulture));
                }
            }
            Finish(scan, masses, intensities);
            file.Scans.Sort((a, b) => a.Time.CompareTo(b.Time));
            return file;
        }

        private static void Finish(RawScan scan, List<double> masses, List<double> intensities)
        {
            if (scan != null)
            {
                var order = Enumerable.Range(0, masses.Count).OrderBy(i => masses[i]).ToArray();
                scan.Masses = order.Select(i => masses[i]).ToArray();
                scan.Intensities = order.Select(i => intensities[i]).ToArray();
            }
            masses.Clear();
            intensities.Clear();
        }
    }
}
