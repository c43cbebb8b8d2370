/*
 * Runs a sequence of frame annotators over an experiment's database and stores the settings some
 * of them read. FilterManager keeps at most one annotator of each type plus a final one, and
 * Process hands every one of them the same event in that order. Each FrameAnnotator loads the
 * frames and the files' conditions and computes one value per frame. It writes those values into
 * its own column of Frames in a single transaction, then records a one-line summary under its
 * name. The manager classes save the frame targets, perfect pairs and k-means cluster count that
 * annotators read back, while the parameter managers load named values from XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DBAccess;
using Fiona.Commons;
using SIEVE.Commons;
using SIEVE.Data;

namespace SIEVE.ControlLibrary
{
    /// <summary>When the filters run: after framing, or on a new annotation of the frames.</summary>
    public enum FilterType { FIONA, ANNOTATION }

    /// <summary>A frame filter or annotator the filter manager runs.</summary>
    public interface IFilterComponent
    {
        string Name { get; }
        void Process(FilterType type, SIEVEEventObj e);
    }

    /// <summary>Runs the frame filters and annotators in the order added, the final one last.</summary>
    public class FilterManager : IComponentSink
    {
        /// <summary>
        /// One shared manager; the event handlers below set Current on this instance.
        /// </summary>
        private static readonly FilterManager s_instance = new FilterManager();
        private readonly List<IFilterComponent> m_components = new List<IFilterComponent>();
        /// <summary>
        /// Kept apart from m_components so it always runs after every component added with Add,
        /// however late AddFinal is called; a second AddFinal replaces it.
        /// </summary>
        private IFilterComponent m_final;

        public static FilterManager Instance { get { return s_instance; } }

        /// <summary>
        /// Gives the added components in insertion order, then the final one if set. It is built
        /// anew on each call, so Process sees components added since.
        /// </summary>
        public IEnumerable<IFilterComponent> Components { get { return m_final == null ? m_components : m_components.Concat(new[] { m_final }); } }

        public Experiment Current { get; private set; }

        public void Add(IFilterComponent component)
        {
            // Duplicates are judged by concrete type, so a second instance of a type already added
            // is ignored, even with different settings; the final component is not checked.
            if (!m_components.Any(c => c.GetType() == component.GetType()))
                m_components.Add(component);
        }

        public void AddFinal(IFilterComponent component) { m_final = component; }

        public void Process(FilterType type, SIEVEEventObj e)
        {
            // Every component gets the same type and event, one after another; an exception in one
            // stops the rest.
            foreach (IFilterComponent component in Components)
                component.Process(type, e);
        }

        /// <summary>
        /// Current follows the open and close events: it is set to the event's experiment on open
        /// and cleared on close.
        /// </summary>
        public void HandleOpenEvent(object sender, SIEVEEventObj e) { Current = e.Config; }

        public void HandleCloseEvent(object sender, SIEVEEventObj e) { Current = null; }
    }
}

namespace SIEVE.ControlLibrary.Annotators
{
    /// <summary>
    /// An annotator of the frames: reads the frames with their per-file intensities (tables Frames,
    /// FrameIntensities) and the files' conditions (RawFiles), writes its per-frame result into its column of
    /// Frames, and keeps its summary as its tool result (ToolResults, under its name).
    /// </summary>
    public abstract class FrameAnnotator : IFilterComponent
    {
        /// <summary>
        /// The type name without the word Component, e.g. RatioStatsComponent gives RatioStats;
        /// this name keys the stored summary.
        /// </summary>
        public virtual string Name { get { return GetType().Name.Replace("Component", string.Empty); } }

        public int FramesSeen { get; private set; }

        public void Process(FilterType type, SIEVEEventObj e)
        {
            // Without a database connection nothing is loaded or stored, and FramesSeen keeps its
            // previous value.
            if (e.SQLConn == null)
                return;
            string[] conditions;
            List<Frame> frames = Framer.Load(e.SQLConn, out conditions);
            FramesSeen = frames.Count;
            // With no experiment in the event, a default Experiment is used, so IDMassTolerance
            // takes its default of 10 ppm. setOutputDetails runs only after Annotate has returned
            // its summary.
            new PopulateFrame(e.SQLConn).setOutputDetails(Name, Annotate(e.SQLConn, frames, conditions, e.Config ?? new Experiment()));
        }

        /// <summary>Computes the annotation, stores it and gives its summary.</summary>
        protected abstract string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config);

        /// <summary>Writes one value a frame into a column of Frames.</summary>
        protected static void Store(DbConnection conn, string column, IEnumerable<KeyValuePair<int, object>> values)
        {
            // All updates go into one transaction committed at the end. If an update throws, the
            // using block disposes the uncommitted transaction and so rolls it back.
            using (DbTransaction tx = conn.BeginTransaction())
            {
                foreach (KeyValuePair<int, object> v in values)
                    Sql.Exec(conn, tx, "UPDATE Frames SET " + column + " = ? WHERE FrameID = ?", v.Value ?? DBNull.Value, v.Key);
                tx.Commit();
            }
        }

        protected static void Store(DbConnection conn, string column, List<Frame> frames, Func<Frame, double> value)
        {
            // Each frame's value is computed lazily as Store iterates and passed through Sql.Value
            // before binding.
            Store(conn, column, frames.Select(f => new KeyValuePair<int, object>(f.FrameID, Sql.Value(value(f)))));
        }

        protected static bool TableExists(DbConnection conn, string table)
        {
            // Reads the SQLite catalog table, so the annotators that check for optional tables
            // expect an SQLite database.
            return Sql.Query(conn, "SELECT name FROM sqlite_master WHERE type = 'table' AND name = ?", table).Rows.Count > 0;
        }

        /// <summary>
        /// The invariant culture keeps decimal points in summaries the same in every locale.
        /// </summary>
        protected static string Format(string format, params object[] values) { return string.Format(CultureInfo.InvariantCulture, format, values); }
    }

    /// <summary>The log2 ratios' mean and standard deviation over the frames; each frame's z-score (RatioZ).</summary>
    public class RatioStatsComponent : FrameAnnotator
    {
        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            // Only positive ratios have a logarithm, so frames with a zero or negative ratio are
            // left out of the mean and standard deviation. For ratios 2 and 8 the logs are 1 and 3
            // and the mean is 2.
            double[] logs = frames.Where(f => f.Ratio > 0).Select(f => Math.Log(f.Ratio, 2)).ToArray();
            double mean = logs.Length > 0 ? logs.Average() : double.NaN, sd = Math.Sqrt(Statistics.Variance(logs));
            // A frame gets NaN when its ratio is not positive or when the standard deviation is
            // not above zero, as when all ratios are equal. With mean 2, ratio 8 gives (3 − 2) /
            // sd.
            Store(conn, "RatioZ", frames, f => f.Ratio > 0 && sd > 0 ? (Math.Log(f.Ratio, 2) - mean) / sd : double.NaN);
            return Format("{0} ratio(s): mean log2 ratio {1:0.000}, standard deviation {2:0.000}", logs.Length, mean, sd);
        }
    }

    /// <summary>Each frame's mean intensity over the files (AvgIntensity).</summary>
    public class AverageIntensityComponent : FrameAnnotator
    {
        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            // Per frame, the mean over its files; a frame without intensities gets NaN. The
            // summary instead pools every intensity of every frame, so frames with more values
            // weigh more, and it is 0 when there are none.
            Store(conn, "AvgIntensity", frames, f => f.Intensities.Length > 0 ? f.Intensities.Average() : double.NaN);
            return Format("{0} frame(s), average intensity {1:0.0}", frames.Count, frames.SelectMany(f => f.Intensities).DefaultIfEmpty(0).Average());
        }
    }

    /// <summary>Each frame's largest coefficient of variation (percent) among the replicates of a condition (CV).</summary>
    public class CVComponent : FrameAnnotator
    {
        public static double CV(Frame frame, string[] conditions)
        {
            // For each distinct condition's index n, the values come from Framer.Group. Groups
            // with a single value or a non-positive mean are skipped, and each remaining group
            // gives 100 × standard deviation / mean. The frame's result is the largest of these,
            // or NaN when no group qualifies; a group with mean 100 and standard deviation 10
            // gives 10%.
            return conditions.Distinct().Select((c, n) => Framer.Group(frame, conditions, n)).Where(g => g.Length > 1 && g.Average() > 0)
                .Select(g => 100 * Math.Sqrt(Statistics.Variance(g)) / g.Average()).DefaultIfEmpty(double.NaN).Max();
        }

        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            double[] cvs = frames.Select(f => CV(f, conditions)).ToArray();
            Store(conn, "CV", frames.Select((f, i) => new KeyValuePair<int, object>(f.FrameID, Sql.Value(cvs[i]))));
            // The median is taken at position count/2 of the sorted valid values: the third of 5
            // values, and also the third of 4 (the upper middle). With no valid values,
            // DefaultIfEmpty supplies one NaN and count/2 is 0, so the median reads NaN.
            return Format("median CV {0:0.0}% over {1} frame(s)", cvs.Where(c => !double.IsNaN(c)).OrderBy(c => c).DefaultIfEmpty(double.NaN).ElementAt(cvs.Count(c => !double.IsNaN(c)) / 2), frames.Count);
        }
    }

    /// <summary>
    /// Principal components of the files' log2 intensities (centred per frame): each file's scores on the first
    /// two components (in the summary) and each frame's loading on the first (PC1).
    /// </summary>
    public class PCAComponent : FrameAnnotator
    {
        /// <summary>
        /// File scores on the first and second components, replaced by each Annotate; an entry
        /// stays null when there are no files.
        /// </summary>
        public double[][] Scores { get; private set; }

        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            int n = conditions.Length;
            // One row per file, holding log2 of intensity plus one, so a zero intensity gives 0.
            // Each frame must have at least as many intensities as there are conditions.
            double[][] x = Enumerable.Range(0, n).Select(i => frames.Select(f => Math.Log(f.Intensities[i] + 1, 2)).ToArray()).ToArray();
            // Centres each frame's column across the files, so a frame equally intense in every
            // file becomes all zeros and adds nothing.
            for (int j = 0; j < frames.Count; j++)
            {
                double mean = x.Average(r => r[j]);
                foreach (double[] r in x)
                    r[j] -= mean;
            }
            // The files-by-files Gram matrix of the centred rows. Its eigenvectors give the
            // components over files, and its trace is the total variance used for the percentages.
            double[,] gram = new double[n, n];
            for (int a = 0; a < n; a++)
                for (int b = 0; b < n; b++)
                    gram[a, b] = x[a].Zip(x[b], (p, q) => p * q).Sum();
            double trace = Enumerable.Range(0, n).Sum(i => gram[i, i]);
            Scores = new double[2][];
            double[] u1 = null;
            double l1 = 0;
            StringBuilder sb = new StringBuilder();
            for (int c = 0; c < 2 && n > 0; c++)
            {
                // Power iteration from 1, 2, ..., n: each step multiplies by the Gram matrix and
                // rescales to unit length. lambda, the length before rescaling, approaches the
                // largest eigenvalue. If the matrix maps u to zero, the loop stops and leaves u as
                // it was.
                double[] u = Enumerable.Range(0, n).Select(i => 1.0 + i).ToArray();
                double lambda = 0;
                for (int it = 0; it < 500; it++)
                {
                    double[] w = Enumerable.Range(0, n).Select(a => Enumerable.Range(0, n).Sum(b => gram[a, b] * u[b])).ToArray();
                    lambda = Math.Sqrt(w.Sum(v => v * v));
                    if (lambda == 0)
                        break;
                    u = w.Select(v => v / lambda).ToArray();
                }
                // File i's score is u[i] × √lambda, its coordinate on this component.
                Scores[c] = u.Select(v => v * Math.Sqrt(lambda)).ToArray();
                // The share of variance is lambda over the trace, e.g. 30 of a trace of 40 gives
                // 75.0%.
                sb.Append(Format("PC{0} ({1:0.0}%):", c + 1, trace > 0 ? 100 * lambda / trace : 0));
                for (int i = 0; i < n; i++)
                    sb.Append(Format(" {0}={1:0.000}", i, Scores[c][i]));
                sb.Append("; ");
                // Keeps the first component for the per-frame loadings, because the Gram matrix is
                // changed just below.
                if (c == 0) { u1 = u; l1 = lambda; }
                // Deflation: subtracting lambda·u·uᵀ removes this component, so the second pass of
                // the power iteration converges to the next largest one.
                for (int a = 0; a < n; a++)
                    for (int b = 0; b < n; b++)
                        gram[a, b] -= lambda * u[a] * u[b];
            }
            // Frame j's loading is its centred values weighted by u1 and divided by √l1. When the
            // first eigenvalue is zero, or there are no files, every frame gets NaN.
            Store(conn, "PC1", frames.Select((f, j) => new KeyValuePair<int, object>(f.FrameID,
                Sql.Value(l1 > 0 ? Enumerable.Range(0, n).Sum(i => x[i][j] * u1[i]) / Math.Sqrt(l1) : double.NaN))));
            return "file scores " + sb.ToString().TrimEnd(' ', ';');
        }
    }

    /// <summary>
    /// How well each frame's intensity tells the second condition from the first: the area under its ROC curve
    /// (ROC; the Mann-Whitney statistic over all pairs of files, 1 or 0 when it separates them perfectly).
    /// </summary>
    public class ROCComponent : FrameAnnotator
    {
        /// <summary>
        /// Over all pairs of one value from each group, counts 1 when the second is larger and 0.5
        /// on ties, then divides by the number of pairs. First {1, 2} and second {3, 4} give 4/4 =
        /// 1; first {1, 3} and second {2, 4} give 3/4. An empty group gives NaN.
        /// </summary>
        public static double Auc(double[] first, double[] second)
        {
            if (first.Length == 0 || second.Length == 0)
                return double.NaN;
            return first.Sum(a => second.Sum(b => b > a ? 1 : b == a ? 0.5 : 0)) / (first.Length * second.Length);
        }

        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            // Group index 0 is compared against group index 1; any further conditions are not
            // used.
            double[] auc = frames.Select(f => Auc(Framer.Group(f, conditions, 0), Framer.Group(f, conditions, 1))).ToArray();
            Store(conn, "ROC", frames.Select((f, i) => new KeyValuePair<int, object>(f.FrameID, Sql.Value(auc[i]))));
            // Counts perfect separations in either direction; 0 means every value of the second
            // group lies below every value of the first.
            return Format("{0} of {1} frame(s) separate the conditions (area under the ROC curve 0 or 1)", auc.Count(a => a == 0 || a == 1), frames.Count);
        }
    }

    /// <summary>
    /// The perfect pairs (table PerfectPairs: light and heavy m/z, time window, ppm): frames at the light and the
    /// heavy m/z whose times lie within the window are marked with the pair's number (PerfectPair).
    /// </summary>
    public class PerfectPairComponent : FrameAnnotator
    {
        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            // Every frame starts as NULL, so marks from an earlier run are cleared for frames that
            // no pair matches.
            Dictionary<int, object> marks = frames.ToDictionary(f => f.FrameID, f => (object)DBNull.Value);
            int found = 0;
            // Without a PerfectPairs table, the empty DataTable leaves every frame NULL and the
            // summary reports 0 pairs.
            DataTable pairs = TableExists(conn, "PerfectPairs") ? Sql.Query(conn, "SELECT Light, Heavy, TimeWindow, MassPPM FROM PerfectPairs") : new DataTable();
            for (int p = 0; p < pairs.Rows.Count; p++)
            {
                double light = Sql.Number(pairs.Rows[p][0]), heavy = Sql.Number(pairs.Rows[p][1]), window = Sql.Number(pairs.Rows[p][2]), ppm = Sql.Number(pairs.Rows[p][3]);
                // The m/z tolerance scales with the mass: light 500 at 10 ppm accepts frames with
                // m/z from 499.995 to 500.005.
                foreach (Frame l in frames.Where(f => Math.Abs(f.MZ - light) <= light * ppm / 1e6))
                    foreach (Frame h in frames.Where(f => Math.Abs(f.MZ - heavy) <= heavy * ppm / 1e6 &&
                        Math.Abs((f.RTStart + f.RTStop) / 2 - (l.RTStart + l.RTStop) / 2) <= window))
                    {
                        // Both frames get the pair's 1-based number, and a later pair that matches
                        // the same frame overwrites it.
                        marks[l.FrameID] = marks[h.FrameID] = p + 1;
                        // Counts matched light–heavy frame combinations, not pairs, so found can
                        // exceed the number of pairs.
                        found++;
                    }
            }
            Store(conn, "PerfectPair", marks);
            return Format("{0} of {1} perfect pair(s) found in the frames", found, pairs.Rows.Count);
        }
    }

    /// <summary>
    /// k-means clustering of the frames' profiles (log2 intensities across the files, centred per frame), with the
    /// cluster count of the KMeans table (else the wizard's); each frame's cluster 1..k (Cluster).
    /// </summary>
    public class KMeansComponent : FrameAnnotator
    {
        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            // The wizard's value is the default; each row of a KMeans table overrides it, so the
            // last row read wins.
            int k = SIEVE.Data.Safari.KMeansWizard.K;
            if (TableExists(conn, "KMeans"))
                foreach (DataRow r in Sql.Query(conn, "SELECT K FROM KMeans").Rows)
                    k = Convert.ToInt32(r[0]);
            // Capped at the frame count. With no frames, or a k of zero or below, the method
            // returns before storing anything and leaves Cluster as it was.
            k = Math.Min(k, frames.Count);
            if (k < 1)
                return "no frames to cluster";
            // Each profile is log2(intensity + 1) per file minus the profile's own mean, so frames
            // of the same shape but different overall level fall together. Intensities 1, 3, 7
            // give 1, 2, 3, then −1, 0, 1.
            double[][] v = frames.Select(f => f.Intensities.Select(i => Math.Log(i + 1, 2)).ToArray())
                .Select(r => r.Select(i => i - r.Average()).ToArray()).ToArray();
            Func<double[], double[], double> distance = (a, b) => a.Zip(b, (p, q) => (p - q) * (p - q)).Sum();
            // the first centre is the first frame; each next one the frame farthest from the centres so far
            List<double[]> chosen = new List<double[]>();
            // The copy keeps the centre updates below from writing into the frames' profiles. Ties
            // in distance go to the earlier frame.
            for (int c = 0; c < k; c++)
                chosen.Add((double[])(c == 0 ? v[0] : v.OrderByDescending(r => chosen.Min(m => distance(r, m))).First()).Clone());
            double[][] centres = chosen.ToArray();
            int[] cluster = new int[frames.Count];
            for (int it = 0; it < 100 && frames.Count > 0; it++)
            {
                // Each frame joins its nearest centre, the lowest-numbered one on ties, since
                // OrderBy keeps equal keys in their original order.
                int[] next = v.Select(r => Enumerable.Range(0, k).OrderBy(c => distance(r, centres[c])).First()).ToArray();
                // Unchanged assignments end the loop after this pass's centre update, which then
                // changes nothing; otherwise the loop stops after 100 passes.
                bool same = it > 0 && next.SequenceEqual(cluster);
                cluster = next;
                for (int c = 0; c < k; c++)
                {
                    double[][] members = v.Where((r, i) => cluster[i] == c).ToArray();
                    // A cluster that lost all its members keeps its previous centre. The means run
                    // over conditions.Length positions, so each profile needs that many entries.
                    if (members.Length > 0)
                        centres[c] = Enumerable.Range(0, conditions.Length).Select(d => members.Average(r => r[d])).ToArray();
                }
                if (same)
                    break;
            }
            // Stored 1-based: internal cluster 0 becomes 1.
            Store(conn, "Cluster", frames.Select((f, i) => new KeyValuePair<int, object>(f.FrameID, cluster[i] + 1)));
            return Format("k = {0}; cluster sizes {1}", k, string.Join(", ", Enumerable.Range(0, k).Select(c => cluster.Count(x => x == c))));
        }
    }

    /// <summary>
    /// The elemental formula nearest each frame's neutral mass (m/z taken as [M+H]+) within the identification
    /// mass tolerance, with element counts in the ranges of the elemental formula settings (Formula).
    /// </summary>
    public class ElemCompositionComponent : FrameAnnotator
    {
        /// <summary>
        /// Monoisotopic masses of the elements a formula may contain; elements in the settings
        /// ranges but not in this table are ignored.
        /// </summary>
        private static readonly Dictionary<string, double> Masses = new Dictionary<string, double>
        {
            { "C", 12.0 }, { "H", 1.00782503207 }, { "N", 14.0030740048 }, { "O", 15.99491461956 }, { "S", 31.97207100 }, { "P", 30.97376163 },
        };

        public static string Formula(double neutralMass, double ppm, Dictionary<string, int[]> ranges)
        {
            // C comes first because it maps to the empty string, then the other elements
            // alphabetically. H is left out because its count is derived, not searched.
            string[] heavy = ranges.Keys.Where(e => e != "H" && Masses.ContainsKey(e)).OrderBy(e => e == "C" ? "" : e).ToArray();
            // Without an H range, only formulas with no hydrogen are accepted.
            int[] hRange = ranges.ContainsKey("H") ? ranges["H"] : new[] { 0, 0 };
            int[] counts = new int[heavy.Length];
            string best = null;
            double bestError = double.MaxValue;
            Action<int, double> search = null;
            // Depth-first over the heavy elements' counts, one element per level; counts holds the
            // current choice at each level.
            search = (e, mass) =>
            {
                if (e == heavy.Length)
                {
                    // Once every heavy count is chosen, hydrogens fill the remaining mass, rounded
                    // to the nearest whole number. For 16.0313 with one C, (16.0313 − 12) /
                    // 1.00783 ≈ 4.0, so h = 4.
                    int h = (int)Math.Round((neutralMass - mass) / Masses["H"]);
                    // The error is in ppm of the neutral mass, e.g. 0.001 off at 500 is 2 ppm.
                    double error = Math.Abs(mass + h * Masses["H"] - neutralMass) / neutralMass * 1e6;
                    // Rings plus double bonds: 1 + C + (N + P)/2 − H/2. CH4 gives 1 + 1 − 2 = 0,
                    // which passes, while a negative value is rejected.
                    double rdbe = 1 + counts.Select((c, i) => heavy[i] == "C" ? c : heavy[i] == "N" || heavy[i] == "P" ? c / 2.0 : 0).Sum() - h / 2.0;
                    // A strictly smaller error is needed, so among equal errors the first formula
                    // found is kept.
                    if (h >= hRange[0] && h <= hRange[1] && error <= ppm && error < bestError && rdbe >= 0)
                    {
                        bestError = error;
                        // Written as C, then H, then the other elements alphabetically, omitting
                        // zero counts and counts of 1: one C and four H give CH4.
                        best = string.Concat(heavy.Select((x, i) => new { x, n = counts[i] }).Where(a => a.x == "C" && a.n > 0).Select(a => "C" + (a.n > 1 ? a.n.ToString() : ""))) +
                            (h > 0 ? "H" + (h > 1 ? h.ToString() : "") : "") +
                            string.Concat(heavy.Select((x, i) => new { x, n = counts[i] }).Where(a => a.x != "C" && a.n > 0).Select(a => a.x + (a.n > 1 ? a.n.ToString() : "")));
                    }
                    return;
                }
                // The loop stops once another atom would take the mass past the target plus 1,
                // which prunes branches too heavy to fill with hydrogens.
                for (int n = ranges[heavy[e]][0]; n <= ranges[heavy[e]][1] && mass + n * Masses[heavy[e]] <= neutralMass + 1; n++)
                {
                    counts[e] = n;
                    search(e + 1, mass + n * Masses[heavy[e]]);
                }
            };
            search(0, 0);
            // Null when no combination lies within the tolerance and the ranges.
            return best;
        }

        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            Dictionary<string, int[]> ranges = ElementSettingsForm.Instance().Ranges();
            // Each m/z is read as [M+H]+, so the proton mass is subtracted to get the neutral
            // mass; the tolerance is the experiment's IDMassTolerance in ppm.
            string[] formulas = frames.Select(f => Formula(f.MZ - 1.00727646688, config.IDMassTolerance, ranges)).ToArray();
            Store(conn, "Formula", frames.Select((f, i) => new KeyValuePair<int, object>(f.FrameID, formulas[i])));
            return Format("{0} of {1} frame(s) have an elemental formula within {2} ppm", formulas.Count(x => x != null), frames.Count, config.IDMassTolerance);
        }
    }

    /// <summary>
    /// The final view of the frames' attributes: counts what the annotators found and rebuilds the filtered
    /// frames, so that FilteredFrames carries every annotation.
    /// </summary>
    public class FrameAttribViewComponent : FrameAnnotator
    {
        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            PopulateFrame pf = new PopulateFrame(conn);
            // FilteredFrames is rebuilt before the counts, so the pass count reflects every column
            // the earlier annotators wrote in this run.
            pf.createFilteredFrames();
            // The target and identification counts come from the database and the p-value count
            // from the loaded frames; a NaN p-value is not counted as below 0.05.
            return Format("{0} frame(s), {1} pass the filters; {2} with p-value below 0.05, {3} on a frame target, {4} identified", frames.Count,
                Sql.Query(conn, "SELECT COUNT(*) FROM FilteredFrames").Rows[0][0], frames.Count(f => f.PValue < 0.05),
                Sql.Query(conn, "SELECT COUNT(*) FROM Frames WHERE Target = 1").Rows[0][0],
                Sql.Query(conn, "SELECT COUNT(DISTINCT FrameID) FROM Identifications").Rows[0][0]);
        }
    }
}

namespace SIEVE.ControlLibrary
{
    /// <summary>Annotates frames that match the frame targets (seeds, table FrameTargets): Target 1, else 0.</summary>
    public class FrameTargetAnnotatorComponent : Annotators.FrameAnnotator
    {
        protected override string Annotate(DbConnection conn, List<Frame> frames, string[] conditions, Experiment config)
        {
            DataTable targets = TableExists(conn, "FrameTargets") ? Sql.Query(conn, "SELECT MZ, RTStart, RTStop FROM FrameTargets") : new DataTable();
            // A frame is on a target when the target's m/z lies in the frame's m/z range and the
            // two time spans overlap. A target at 500.0 and 10 to 12 min marks a frame at
            // 499.99–500.01 and 11.5 to 13 min.
            int[] marks = frames.Select(f => targets.Rows.Cast<DataRow>().Any(t => Sql.Number(t[0]) >= f.MZStart && Sql.Number(t[0]) <= f.MZStop &&
                Sql.Number(t[1]) <= f.RTStop && Sql.Number(t[2]) >= f.RTStart) ? 1 : 0).ToArray();
            // Every frame is written, with 0 for no match, so earlier marks are replaced; without
            // a FrameTargets table all frames get 0.
            Store(conn, "Target", frames.Select((f, i) => new KeyValuePair<int, object>(f.FrameID, marks[i])));
            return Format("{0} of {1} frame(s) on the {2} frame target(s)", marks.Sum(), frames.Count, targets.Rows.Count);
        }
    }

}

namespace SIEVE.Data.PepProt
{
    /// <summary>The perfect pairs the perfect-pair wizard read.</summary>
    public static class PerfectPairWizard
    {
        public static bool Valid;
        public static DataTable Pairs;
        public static double TimeWindow, MassPPM;
        public static int AssumedCharge, MaxCharge;
    }

}

namespace SIEVE.Data.Safari
{
    /// <summary>The cluster count chosen for k-means.</summary>
    public static class KMeansWizard
    {
        /// <summary>
        /// KMeansComponent uses this value when the database holds no KMeans table.
        /// </summary>
        public static int K = 3;
    }

}

namespace SIEVE.ControlLibrary
{
    /// <summary>The experiment the raw file editor edits.</summary>
    public static class RawFileEditorController
    {
        public static Experiment config;
    }

    /// <summary>The identification verification dialog's "do not show again".</summary>
    public static class SearchVerifyDialog
    {
        public static bool DoNotShow;

        public static void ResetDoNotShow() { DoNotShow = false; }
    }
}

namespace SIEVE.Data.FrameEdit
{
    /// <summary>The frame targets the frame-target wizard read (a table with m/z and time columns).</summary>
    public static class FrameTargetWizard
    {
        public static bool Valid;
        public static string[] Headers = new string[0];
        public static int MZColumn, RTStartCol, RTStopCol;
        public static DataTable Table;
    }

    /// <summary>Stores frame targets (seeds) in the experiment database.</summary>
    public class FrameTargetManager
    {
        private readonly DbConnection m_conn;

        public FrameTargetManager(DbConnection conn) { m_conn = conn; }

        public string MZColumn { get; set; }
        public string RTColumn { get; set; }
        public string RTStartColumn { get; set; }
        public string RTStopColumn { get; set; }

        public void Save(DataTable table, string name)
        {
            // Save replaces all stored targets, because ClearSeeds creates the table if needed and
            // empties it first. Rows are read through the column names in MZColumn, RTStartColumn
            // and RTStopColumn, which must be set beforehand, and each row is inserted as a
            // separate command.
            ClearSeeds();
            foreach (DataRow row in table.Rows)
                DatabaseAccessWrapper.CreateDatabaseCommand(m_conn, "INSERT INTO FrameTargets (MZ, RTStart, RTStop) VALUES (?, ?, ?)",
                    row[MZColumn], row[RTStartColumn], row[RTStopColumn]).ExecuteNonQuery();
        }

        public void ClearSeeds()
        {
            // Creating the table first lets the DELETE run on a database that has never held
            // targets.
            DatabaseAccessWrapper.CreateDatabaseCommand(m_conn, "CREATE TABLE IF NOT EXISTS FrameTargets (MZ FLOAT, RTStart FLOAT, RTStop FLOAT)").ExecuteNonQuery();
            DatabaseAccessWrapper.CreateDatabaseCommand(m_conn, "DELETE FROM FrameTargets").ExecuteNonQuery();
        }
    }
}

namespace SIEVE.ControlLibrary
{
    /// <summary>Stores perfect pairs (labelled peptide pairs) in the experiment database.</summary>
    public class PerfectPairManager
    {
        /// <summary>
        /// Must be set before SaveToDB or ClearTable; every instance shares this connection.
        /// </summary>
        public static DbConnection DBConnection;

        public void SaveToDB(DataTable pairs, double timeWindow, double massPPM, int assumedCharge, int maxCharge)
        {
            // Replaces every stored pair. Each row's first two columns become Light and Heavy, and
            // the same window, ppm and charges go into every row, so PerfectPairComponent reads
            // them per row.
            ClearTable();
            foreach (DataRow row in pairs.Rows)
                DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "INSERT INTO PerfectPairs (Light, Heavy, TimeWindow, MassPPM, AssumedCharge, MaxCharge) VALUES (?, ?, ?, ?, ?, ?)",
                    row[0], row[1], timeWindow, massPPM, assumedCharge, maxCharge).ExecuteNonQuery();
        }

        public void ClearTable()
        {
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "CREATE TABLE IF NOT EXISTS PerfectPairs (Light FLOAT, Heavy FLOAT, TimeWindow FLOAT, MassPPM FLOAT, AssumedCharge INT, MaxCharge INT)").ExecuteNonQuery();
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "DELETE FROM PerfectPairs").ExecuteNonQuery();
        }
    }
}

namespace SIEVE.ControlLibrary
{
    /// <summary>Stores the k-means cluster count in the experiment database.</summary>
    public class KMeansManager
    {
        public static DbConnection DBConnection;

        public void SaveToDB(int k)
        {
            // Keeps exactly one row: the table is created if needed, emptied, then given the new
            // k, which KMeansComponent reads in place of the wizard's value.
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "CREATE TABLE IF NOT EXISTS KMeans (K INT)").ExecuteNonQuery();
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "DELETE FROM KMeans").ExecuteNonQuery();
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "INSERT INTO KMeans (K) VALUES (?)", k).ExecuteNonQuery();
        }
    }
}

namespace SIEVE.Data.Alignment
{
    /// <summary>The alignment report: the reference file and each file's shift against it (table Alignment).</summary>
    public static class AlignmentReport
    {
        public static string Html(DbConnection conn)
        {
            StringBuilder sb = new StringBuilder("<html><em>Align</em><br>");
            // Ordered by RawID; the first row is shown as the reference without a shift, and an
            // empty table gives only the heading.
            DataTable rows = Sql.Query(conn, "SELECT Name, Shift, Correlation FROM Alignment ORDER BY RawID");
            for (int i = 0; i < rows.Rows.Count; i++)
                sb.Append(i == 0 ? "Reference: " + rows.Rows[i][0] : string.Format(CultureInfo.InvariantCulture, "{0}: shift {1:0.000} min (correlation {2:0.000})",
                    rows.Rows[i][0], Sql.Number(rows.Rows[i][1]), Sql.Number(rows.Rows[i][2]))).Append("<br>");
            return sb.Append("</html>").ToString();
        }
    }
}

namespace SIEVE.Data
{
    /// <summary>
    /// Named parameters of a peak detector or distance measure, loaded from XML
    /// (&lt;Parameters&gt;&lt;Parameter Name="" Value=""/&gt;...&lt;/Parameters&gt;).
    /// </summary>
    public abstract class ParameterManager
    {
        /// <summary>
        /// Changed in place by loadXML and never reassigned, so references to it stay current.
        /// </summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void loadXML(string xml)
        {
            Values.Clear();
            // Cleared before the empty check, so null or empty XML leaves no parameters at all.
            if (string.IsNullOrEmpty(xml))
                return;
            foreach (XElement p in XElement.Parse(xml).Elements("Parameter"))
                Values[(string)p.Attribute("Name")] = (string)p.Attribute("Value");
        }

        public static string ToXML(IEnumerable<KeyValuePair<string, string>> values)
        {
            // Writes the shape loadXML reads; a null value becomes an empty string, so it reads
            // back as empty text rather than null.
            return new XElement("Parameters", values.Select(v => new XElement("Parameter",
                new XAttribute("Name", v.Key), new XAttribute("Value", v.Value ?? string.Empty)))).ToString();
        }
    }

    public class ICISParameterManager : ParameterManager
    {
        /// <summary>
        /// Each subclass keeps one shared instance with its own Values, so loading one kind of
        /// parameters leaves the others untouched.
        /// </summary>
        public static readonly ICISParameterManager Instance = new ICISParameterManager();
    }

    public class GenesisParameterManager : ParameterManager
    {
        public static readonly GenesisParameterManager Instance = new GenesisParameterManager();
    }

    /// <summary>The spectral-distance parameters of component detection.</summary>
    public class SDParameterManager : ParameterManager
    {
        public static readonly SDParameterManager Instance = new SDParameterManager();
    }
}
