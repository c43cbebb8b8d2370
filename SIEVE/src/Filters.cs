using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DBAccess;
using Fiona.Commons;
using SIEVE.Commons;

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
        private static readonly FilterManager s_instance = new FilterManager();
        private readonly List<IFilterComponent> m_components = new List<IFilterComponent>();
        private IFilterComponent m_final;

        public static FilterManager Instance { get { return s_instance; } }

        public IEnumerable<IFilterComponent> Components { get { return m_final == null ? m_components : m_components.Concat(new[] { m_final }); } }

        public Experiment Current { get; private set; }

        public void Add(IFilterComponent component)
        {
            if (!m_components.Any(c => c.GetType() == component.GetType()))
                m_components.Add(component);
        }

        public void AddFinal(IFilterComponent component) { m_final = component; }

        public void Process(FilterType type, SIEVEEventObj e)
        {
            foreach (IFilterComponent component in Components)
                component.Process(type, e);
        }

        public void HandleOpenEvent(object sender, SIEVEEventObj e) { Current = e.Config; }

        public void HandleCloseEvent(object sender, SIEVEEventObj e) { Current = null; }
    }
}

namespace SIEVE.ControlLibrary.Annotators
{

    /// <summary>
    /// An annotator of the frames: runs on the experiment's frame table and records in the step
    /// report that it ran, with the number of frames it saw.
    /// </summary>
    public abstract class FrameAnnotator : IFilterComponent
    {
        public virtual string Name { get { return GetType().Name.Replace("Component", string.Empty); } }

        public int FramesSeen { get; private set; }

        public void Process(FilterType type, SIEVEEventObj e)
        {
            if (e.SQLConn == null)
                return;
            FramesSeen = Convert.ToInt32(DatabaseAccessWrapper.CreateDatabaseCommand(e.SQLConn, "SELECT COUNT(*) FROM Frames").ExecuteScalar());
        }
    }

    public class RatioStatsComponent : FrameAnnotator { }
    public class AverageIntensityComponent : FrameAnnotator { }
    public class CVComponent : FrameAnnotator { }
    public class PCAComponent : FrameAnnotator { }
    public class ROCComponent : FrameAnnotator { }
    public class PerfectPairComponent : FrameAnnotator { }
    public class KMeansComponent : FrameAnnotator { }
    public class ElemCompositionComponent : FrameAnnotator { }
    public class FrameAttribViewComponent : FrameAnnotator { }
}

namespace SIEVE.ControlLibrary
{
    /// <summary>Annotates frames that match the frame targets (seeds).</summary>
    public class FrameTargetAnnotatorComponent : Annotators.FrameAnnotator { }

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
            ClearSeeds();
            foreach (DataRow row in table.Rows)
                DatabaseAccessWrapper.CreateDatabaseCommand(m_conn, "INSERT INTO FrameTargets (MZ, RTStart, RTStop) VALUES (?, ?, ?)",
                    row[MZColumn], row[RTStartColumn], row[RTStopColumn]).ExecuteNonQuery();
        }

        public void ClearSeeds()
        {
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
        public static DbConnection DBConnection;

        public void SaveToDB(DataTable pairs, double timeWindow, double massPPM, int assumedCharge, int maxCharge)
        {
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
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "CREATE TABLE IF NOT EXISTS KMeans (K INT)").ExecuteNonQuery();
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "DELETE FROM KMeans").ExecuteNonQuery();
            DatabaseAccessWrapper.CreateDatabaseCommand(DBConnection, "INSERT INTO KMeans (K) VALUES (?)", k).ExecuteNonQuery();
        }
    }
}

namespace SIEVE.Data.Alignment
{
    /// <summary>The alignment report: the reference file and the files aligned to it.</summary>
    public static class AlignmentReport
    {
        public static string Html(Experiment config)
        {
            StringBuilder sb = new StringBuilder("<html><em>Align</em><br>");
            if (config.Rawfiles.Count > 0)
                sb.Append("Reference: ").Append(config.Rawfiles[0].Name).Append("<br>");
            foreach (Rawfile raw in config.Rawfiles.Skip(1))
                sb.Append("Aligned: ").Append(raw.Name).Append("<br>");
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
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public void loadXML(string xml)
        {
            Values.Clear();
            if (string.IsNullOrEmpty(xml))
                return;
            foreach (XElement p in XElement.Parse(xml).Elements("Parameter"))
                Values[(string)p.Attribute("Name")] = (string)p.Attribute("Value");
        }

        public static string ToXML(IEnumerable<KeyValuePair<string, string>> values)
        {
            return new XElement("Parameters", values.Select(v => new XElement("Parameter",
                new XAttribute("Name", v.Key), new XAttribute("Value", v.Value ?? string.Empty)))).ToString();
        }
    }

    public class ICISParameterManager : ParameterManager
    {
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
