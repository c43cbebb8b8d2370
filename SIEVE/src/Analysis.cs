using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AlgorithmsLayer;
using DBAccess;
using SIEVE.Commons;

namespace SIEVE.Data
{
    /// <summary>Commands on an experiment database inside an optional transaction.</summary>
    public static class Sql
    {
        public static int Exec(DbConnection conn, DbTransaction tx, string sql, params object[] values)
        {
            DbCommand cmd = DatabaseAccessWrapper.CreateDatabaseCommand(conn, sql, values);
            cmd.Transaction = tx;
            return cmd.ExecuteNonQuery();
        }

        public static DataTable Query(DbConnection conn, string sql, params object[] values)
        {
            DataTable table = new DataTable();
            using (DbDataReader reader = DatabaseAccessWrapper.CreateDatabaseCommand(conn, sql, values).ExecuteReader())
                table.Load(reader);
            return table;
        }

        public static double Number(object value)
        {
            return value == null || value == DBNull.Value ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public static object Value(double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value) ? (object)DBNull.Value : value;
        }
    }

    /// <summary>
    /// The experiment's raw files as the mass-spectrometry engine's stand-in reads them (stubs/MassAnalyzerNative:
    /// text scans of m/z and intensity), with each file's retention-time shift against the reference.
    /// </summary>
    public class RawData
    {
        public RawData(Rawfile raw, int rawId, ScanFile file)
        {
            Raw = raw;
            RawID = rawId;
            Scans = file.MsScans;
        }

        public Rawfile Raw { get; private set; }
        public int RawID { get; private set; }
        /// <summary>The full scans in time order.</summary>
        public List<RawScan> Scans { get; private set; }
        /// <summary>Minutes this file runs late against the reference: its aligned time is time - Shift.</summary>
        public double Shift { get; set; }
        public string Condition { get; set; }

        public double AlignedTime(RawScan scan) { return scan.Time - Shift; }

        /// <summary>Reads the experiment's raw files, their shifts (table Alignment) and conditions (table RawFiles).</summary>
        public static List<RawData> Load(Experiment config, DbConnection conn)
        {
            List<RawData> files = new List<RawData>();
            for (int i = 0; i < config.Rawfiles.Count; i++)
                files.Add(new RawData(config.Rawfiles[i], i, ScanFile.Read(DatabaseAccessWrapper.LocalPath(config.Rawfiles[i].FullName)))
                    { Condition = config.Rawfiles[i].Condition ?? string.Empty });
            if (conn == null)
                return files;
            foreach (DataRow row in Sql.Query(conn, "SELECT RawID, Shift FROM Alignment").Rows)
                files.Where(f => f.RawID == Convert.ToInt32(row[0])).ToList().ForEach(f => f.Shift = Sql.Number(row[1]));
            foreach (DataRow row in Sql.Query(conn, "SELECT RawID, Condition FROM RawFiles").Rows)
                files.Where(f => f.RawID == Convert.ToInt32(row[0])).ToList().ForEach(f => f.Condition = Convert.ToString(row[1]));
            return files;
        }

        /// <summary>The base-peak chromatogram: each full scan's time and largest intensity.</summary>
        public double[][] BasePeak()
        {
            return new[] { Scans.Select(s => s.Time).ToArray(), Scans.Select(s => s.Intensities.Length == 0 ? 0 : s.Intensities.Max()).ToArray() };
        }

        /// <summary>The ion chromatogram of an m/z window: aligned times and the largest intensity in the window.</summary>
        public double[][] IonChromatogram(double mzStart, double mzStop)
        {
            double mz = (mzStart + mzStop) / 2;
            return new[] { Scans.Select(AlignedTime).ToArray(), Scans.Select(s => s.IntensityAt(mz, (mzStop - mzStart) / 2)).ToArray() };
        }
    }

    /// <summary>Retention-time alignment by cross-correlation of base-peak chromatograms.</summary>
    public static class Aligner
    {
        /// <summary>
        /// The shift (minutes) of <paramref name="file"/> against <paramref name="reference"/> within +-maxShift: the lag,
        /// in steps of the reference's scan spacing, at which the two base-peak chromatograms correlate best.
        /// </summary>
        public static double Shift(RawData reference, RawData file, double maxShift, out double correlation)
        {
            double[][] r = reference.BasePeak(), f = file.BasePeak();
            correlation = double.NaN;
            if (r[0].Length < 3 || f[0].Length < 3)
                return 0;
            double step = (r[0][r[0].Length - 1] - r[0][0]) / (r[0].Length - 1);
            int lags = step > 0 ? (int)Math.Round(maxShift / step) : 0;
            double best = 0;
            for (int k = -lags; k <= lags; k++)
            {
                List<double> x = new List<double>(), y = new List<double>();
                for (int i = 0; i < r[0].Length; i++)
                {
                    double t = r[0][i] + k * step;
                    if (t < f[0][0] || t > f[0][f[0].Length - 1])
                        continue;
                    x.Add(r[1][i]);
                    y.Add(Interpolate(f, t));
                }
                double c = Statistics.Pearson(x, y);
                if (x.Count >= 3 && !double.IsNaN(c) && (double.IsNaN(correlation) || c > correlation))
                {
                    correlation = c;
                    best = k * step;
                }
            }
            return best;
        }

        private static double Interpolate(double[][] trace, double t)
        {
            int i = Array.BinarySearch(trace[0], t);
            if (i >= 0)
                return trace[1][i];
            i = ~i;
            double t0 = trace[0][i - 1], t1 = trace[0][i];
            return trace[1][i - 1] + (trace[1][i] - trace[1][i - 1]) * (t - t0) / (t1 - t0);
        }
    }

    /// <summary>A frame: an m/z window by a retention-time window (reference times), with each file's intensity.</summary>
    public class Frame
    {
        public int FrameID;
        public double MZ, MZStart, MZStop, RTStart, RTStop, Ratio, PValue;
        public double[] Intensities;
    }

    /// <summary>Builds frames from the peaks of the aligned files.</summary>
    public static class Framer
    {
        private struct Point
        {
            public double MZ, Time, Intensity;
            public int File, Scan;
        }

        /// <summary>A peak-detection parameter: the ICIS set's value, else the Genesis set's, else the default.</summary>
        public static double Parameter(string name, double fallback)
        {
            string text;
            double value;
            if (!ICISParameterManager.Instance.Values.TryGetValue(name, out text) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                if (!GenesisParameterManager.Instance.Values.TryGetValue(name, out text) || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    value = fallback;
            return value;
        }

        /// <summary>
        /// Readings at or above MinIntensity seed frames, most intense first: a frame is the seed's m/z +- FrameMZWidth ppm
        /// by its aligned time +- FrameRTWidth / 2, kept when one file has readings in at least MinScans of its scans.
        /// Each file's intensity in a frame is its largest reading there; Ratio is the mean of the second condition
        /// over the mean of the first, PValue Welch's t-test between them.
        /// </summary>
        public static List<Frame> Build(List<RawData> files, Experiment config)
        {
            double minIntensity = Parameter("MinIntensity", 1000), minScans = Parameter("MinScans", 3);
            List<Point> points = new List<Point>();
            for (int f = 0; f < files.Count; f++)
                for (int s = 0; s < files[f].Scans.Count; s++)
                {
                    RawScan scan = files[f].Scans[s];
                    for (int i = 0; i < scan.Masses.Length; i++)
                        if (scan.Intensities[i] >= minIntensity)
                            points.Add(new Point { MZ = scan.Masses[i], Time = files[f].AlignedTime(scan), Intensity = scan.Intensities[i], File = f, Scan = s });
                }
            Point[] byMass = points.OrderBy(p => p.MZ).ToArray();
            double[] masses = byMass.Select(p => p.MZ).ToArray();
            bool[] used = new bool[byMass.Length];
            List<Frame> frames = new List<Frame>();
            foreach (int seed in Enumerable.Range(0, byMass.Length).OrderByDescending(i => byMass[i].Intensity).ToArray())
            {
                if (used[seed])
                    continue;
                Point p = byMass[seed];
                double half = p.MZ * config.FrameMZWidth / 1e6, start = p.Time - config.FrameRTWidth / 2, stop = p.Time + config.FrameRTWidth / 2;
                int first = Array.BinarySearch(masses, p.MZ - half);
                first = first < 0 ? ~first : first;
                while (first > 0 && masses[first - 1] >= p.MZ - half)
                    first--;
                List<int> members = new List<int>();
                for (int i = first; i < byMass.Length && masses[i] <= p.MZ + half; i++)
                    if (!used[i] && byMass[i].Time >= start && byMass[i].Time <= stop)
                        members.Add(i);
                used[seed] = true;
                if (members.GroupBy(i => byMass[i].File).Max(g => g.Select(i => byMass[i].Scan).Distinct().Count()) < minScans)
                    continue;
                members.ForEach(i => used[i] = true);
                double mz = members.Sum(i => byMass[i].MZ * byMass[i].Intensity) / members.Sum(i => byMass[i].Intensity);
                frames.Add(new Frame { FrameID = frames.Count + 1, MZ = mz, MZStart = mz - half, MZStop = mz + half, RTStart = start, RTStop = stop });
            }
            foreach (Frame frame in frames)
            {
                frame.Intensities = files.Select(f => f.Scans.Where(s => f.AlignedTime(s) >= frame.RTStart && f.AlignedTime(s) <= frame.RTStop)
                    .Select(s => s.IntensityAt(frame.MZ, (frame.MZStop - frame.MZStart) / 2)).DefaultIfEmpty(0).Max()).ToArray();
                Compare(frame, files.Select(f => f.Condition).ToArray());
            }
            return frames;
        }

        /// <summary>Ratio and Welch p-value of the second condition (in RawID order) against the first.</summary>
        public static void Compare(Frame frame, string[] conditions)
        {
            string[] names = conditions.Distinct().ToArray();
            frame.Ratio = frame.PValue = double.NaN;
            if (names.Length < 2)
                return;
            double[] a = Group(frame, conditions, 0), b = Group(frame, conditions, 1);
            frame.Ratio = a.Average() > 0 ? b.Average() / a.Average() : double.NaN;
            frame.PValue = Statistics.WelchP(a, b);
        }

        /// <summary>The intensities of the files of the n-th condition (in RawID order).</summary>
        public static double[] Group(Frame frame, string[] conditions, int n)
        {
            string[] names = conditions.Distinct().ToArray();
            return n < names.Length ? frame.Intensities.Where((v, i) => i < conditions.Length && conditions[i] == names[n]).ToArray() : new double[0];
        }

        /// <summary>Replaces the database's frames and per-file intensities.</summary>
        public static void Save(DbConnection conn, List<Frame> frames)
        {
            using (DbTransaction tx = conn.BeginTransaction())
            {
                Sql.Exec(conn, tx, "DELETE FROM Frames");
                Sql.Exec(conn, tx, "DELETE FROM FrameIntensities");
                Sql.Exec(conn, tx, "DELETE FROM Identifications");
                foreach (Frame f in frames)
                {
                    Sql.Exec(conn, tx, "INSERT INTO Frames (FrameID, MZ, MZStart, MZStop, RTStart, RTStop, Ratio, PValue) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                        f.FrameID, f.MZ, f.MZStart, f.MZStop, f.RTStart, f.RTStop, Sql.Value(f.Ratio), Sql.Value(f.PValue));
                    for (int i = 0; i < f.Intensities.Length; i++)
                        Sql.Exec(conn, tx, "INSERT INTO FrameIntensities (FrameID, RawID, Intensity) VALUES (?, ?, ?)", f.FrameID, i, f.Intensities[i]);
                }
                tx.Commit();
            }
        }

        /// <summary>The database's frames with their per-file intensities (RawID order) and the files' conditions.</summary>
        public static List<Frame> Load(DbConnection conn, out string[] conditions)
        {
            conditions = Sql.Query(conn, "SELECT Condition FROM RawFiles ORDER BY RawID").Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0])).ToArray();
            Dictionary<int, Frame> frames = new Dictionary<int, Frame>();
            foreach (DataRow r in Sql.Query(conn, "SELECT FrameID, MZ, MZStart, MZStop, RTStart, RTStop, Ratio, PValue FROM Frames ORDER BY FrameID").Rows)
                frames[Convert.ToInt32(r[0])] = new Frame { FrameID = Convert.ToInt32(r[0]), MZ = Sql.Number(r[1]), MZStart = Sql.Number(r[2]), MZStop = Sql.Number(r[3]),
                    RTStart = Sql.Number(r[4]), RTStop = Sql.Number(r[5]), Ratio = Sql.Number(r[6]), PValue = Sql.Number(r[7]), Intensities = new double[conditions.Length] };
            foreach (DataRow r in Sql.Query(conn, "SELECT FrameID, RawID, Intensity FROM FrameIntensities").Rows)
            {
                Frame frame;
                int raw = Convert.ToInt32(r[1]);
                if (frames.TryGetValue(Convert.ToInt32(r[0]), out frame) && raw < frame.Intensities.Length)
                    frame.Intensities[raw] = Sql.Number(r[2]);
            }
            return frames.Values.ToList();
        }
    }

    /// <summary>Matches imported search results to frames by m/z and retention time.</summary>
    public static class Identifier
    {
        /// <summary>
        /// Each imported result (a tab-separated line under its report's header, row 0) whose m/z lies within the
        /// frame's m/z +- IDMassTolerance ppm and whose time lies within the frame's window widened by IDTimeTolerance
        /// is kept for that frame (table Identifications). Gives the number of results matched.
        /// </summary>
        public static int Match(DbConnection conn, Experiment config, out int results, out int framesHit)
        {
            List<Frame> frames = Sql.Query(conn, "SELECT FrameID, MZ, RTStart, RTStop FROM Frames").Rows.Cast<DataRow>().Select(r => new Frame
                { FrameID = Convert.ToInt32(r[0]), MZ = Sql.Number(r[1]), RTStart = Sql.Number(r[2]), RTStop = Sql.Number(r[3]) }).ToList();
            DataTable rows = Sql.Query(conn, "SELECT Source, Row, Line FROM ImportedResults ORDER BY Source, Row");
            Dictionary<string, string[]> headers = rows.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r[1]) == 0)
                .ToDictionary(r => (string)r[0], r => ((string)r[2]).Split('\t'));
            int matched = 0;
            HashSet<int> hit = new HashSet<int>();
            results = 0;
            using (DbTransaction tx = conn.BeginTransaction())
            {
                Sql.Exec(conn, tx, "DELETE FROM Identifications");
                foreach (DataRow r in rows.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r[1]) > 0))
                {
                    string[] header, fields = ((string)r[2]).Split('\t');
                    if (!headers.TryGetValue((string)r[0], out header))
                        continue;
                    int mzCol = Array.FindIndex(header, h => h.Trim().Equals("mz", StringComparison.OrdinalIgnoreCase) || h.IndexOf("m/z", StringComparison.OrdinalIgnoreCase) >= 0);
                    int rtCol = Array.FindIndex(header, h => h.Trim().StartsWith("RT", StringComparison.OrdinalIgnoreCase) || h.IndexOf("retention", StringComparison.OrdinalIgnoreCase) >= 0);
                    int nameCol = Enumerable.Range(0, header.Length).FirstOrDefault(i => i != mzCol && i != rtCol);
                    double mz, rt;
                    if (mzCol < 0 || rtCol < 0 || Math.Max(mzCol, rtCol) >= fields.Length ||
                        !double.TryParse(fields[mzCol], NumberStyles.Float, CultureInfo.InvariantCulture, out mz) ||
                        !double.TryParse(fields[rtCol], NumberStyles.Float, CultureInfo.InvariantCulture, out rt))
                        continue;
                    results++;
                    bool any = false;
                    foreach (Frame f in frames.Where(f => Math.Abs(f.MZ - mz) <= f.MZ * config.IDMassTolerance / 1e6 &&
                        rt >= f.RTStart - config.IDTimeTolerance && rt <= f.RTStop + config.IDTimeTolerance))
                    {
                        Sql.Exec(conn, tx, "INSERT INTO Identifications (FrameID, Source, Row, Name, MZ, RT) VALUES (?, ?, ?, ?, ?, ?)",
                            f.FrameID, r[0], r[1], nameCol < fields.Length ? fields[nameCol] : string.Empty, mz, rt);
                        hit.Add(f.FrameID);
                        any = true;
                    }
                    if (any)
                        matched++;
                }
                tx.Commit();
            }
            framesHit = hit.Count;
            return matched;
        }
    }

    /// <summary>The statistics the steps and filters use.</summary>
    public static class Statistics
    {
        public static double Variance(IList<double> x)
        {
            if (x.Count < 2)
                return double.NaN;
            double mean = x.Average();
            return x.Sum(v => (v - mean) * (v - mean)) / (x.Count - 1);
        }

        public static double Pearson(IList<double> x, IList<double> y)
        {
            if (x.Count < 2)
                return double.NaN;
            double mx = x.Average(), my = y.Average(), sxy = 0, sxx = 0, syy = 0;
            for (int i = 0; i < x.Count; i++)
            {
                sxy += (x[i] - mx) * (y[i] - my);
                sxx += (x[i] - mx) * (x[i] - mx);
                syy += (y[i] - my) * (y[i] - my);
            }
            return sxx == 0 || syy == 0 ? double.NaN : sxy / Math.Sqrt(sxx * syy);
        }

        /// <summary>Two-sided p-value of Welch's t-test; NaN when a group has fewer than two values.</summary>
        public static double WelchP(IList<double> a, IList<double> b)
        {
            if (a.Count < 2 || b.Count < 2)
                return double.NaN;
            double va = Variance(a) / a.Count, vb = Variance(b) / b.Count, diff = a.Average() - b.Average();
            if (va + vb == 0)
                return diff == 0 ? 1 : 0;
            double t = diff / Math.Sqrt(va + vb);
            double df = (va + vb) * (va + vb) / (va * va / (a.Count - 1) + vb * vb / (b.Count - 1));
            return IncompleteBeta(df / 2, 0.5, df / (df + t * t));
        }

        /// <summary>The regularized incomplete beta function I_x(a, b), by its continued fraction.</summary>
        public static double IncompleteBeta(double a, double b, double x)
        {
            if (x <= 0)
                return 0;
            if (x >= 1)
                return 1;
            if (x > (a + 1) / (a + b + 2))
                return 1 - IncompleteBeta(b, a, 1 - x);
            double front = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * Math.Log(x) + b * Math.Log(1 - x)) / a;
            double c = 1, d = 1 - (a + b) * x / (a + 1);
            d = 1 / (Math.Abs(d) < 1e-300 ? 1e-300 : d);
            double f = d;
            for (int m = 1; m <= 300; m++)
            {
                for (int odd = 0; odd < 2; odd++)
                {
                    double num = odd == 0 ? m * (b - m) * x / ((a + 2 * m - 1) * (a + 2 * m)) : -(a + m) * (a + b + m) * x / ((a + 2 * m) * (a + 2 * m + 1));
                    d = 1 + num * d;
                    d = 1 / (Math.Abs(d) < 1e-300 ? 1e-300 : d);
                    c = 1 + num / c;
                    c = Math.Abs(c) < 1e-300 ? 1e-300 : c;
                    f *= c * d;
                }
                if (Math.Abs(c * d - 1) < 1e-12)
                    break;
            }
            return front * f;
        }

        /// <summary>ln Gamma(x) by Lanczos' approximation (g = 7).</summary>
        public static double LogGamma(double x)
        {
            double[] g = { 0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313, -176.61502916214059,
                12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7 };
            if (x < 0.5)
                return Math.Log(Math.PI / Math.Abs(Math.Sin(Math.PI * x))) - LogGamma(1 - x);
            x -= 1;
            double sum = g[0];
            for (int i = 1; i < g.Length; i++)
                sum += g[i] / (x + i);
            double t = x + 7.5;
            return 0.5 * Math.Log(2 * Math.PI) + (x + 0.5) * Math.Log(t) - t + Math.Log(sum);
        }
    }
}
