using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using SIEVE.Commons;

namespace DBAccess.Odbc
{
    /// <summary>
    /// An experiment database (.sdb) is an SQLite file reached through ODBC (the SQLite3 ODBC driver,
    /// Debian's libsqliteodbc with unixODBC).
    /// </summary>
    public static class OdbcDatabase
    {
        public static string Driver = "SQLite3";

        public static string ConnectionString(string file)
        {
            return "Driver={" + Driver + "};Database=" + file + ";";
        }
    }
}

namespace DBAccess
{
    /// <summary>Connections and commands on an experiment database.</summary>
    public static class DatabaseAccessWrapper
    {
        /// <summary>The file name the native driver opens: the code writes Windows separators.</summary>
        public static string LocalPath(string file)
        {
            if (Path.DirectorySeparatorChar != '\\')
                file = file.Replace('\\', Path.DirectorySeparatorChar);
            return Path.GetFullPath(file);
        }

        public static DbConnection CreateConnection(string file)
        {
            OdbcConnection conn = new OdbcConnection(Odbc.OdbcDatabase.ConnectionString(LocalPath(file)));
            conn.Open();
            return conn;
        }

        public static DbCommand CreateDatabaseCommand(DbConnection conn)
        {
            return conn.CreateCommand();
        }

        public static DbCommand CreateDatabaseCommand(DbConnection conn, string sql, params object[] values)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            foreach (object value in values)
            {
                DbParameter p = cmd.CreateParameter();
                p.Value = value ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }
    }

    /// <summary>Creates a new experiment database with its tables, or opens an existing one.</summary>
    public class CreateDB
    {
        public const string VERSION = "120909A";

        private static readonly string[] Schema =
        {
            "CREATE TABLE Version (id TEXT)",
            "CREATE TABLE Experiment (EID INTEGER PRIMARY KEY, FileName TEXT, Name TEXT, XML TEXT)",
            "CREATE TABLE SIEVEParameters (XML TEXT)",
            "CREATE TABLE ProjectState (Step TEXT PRIMARY KEY, State TEXT)",
            "CREATE TABLE ToolResults (Tool TEXT, Details TEXT)",
            "CREATE TABLE RawFiles (RawID INT, Name TEXT, Color TEXT, Condition TEXT, Subject TEXT, TrendPoint TEXT, Replicate TEXT)",
            "CREATE TABLE RawMeat (FileName TEXT, SWVersion TEXT, Instrument TEXT, Resolution TEXT, FirstScan INT, LastScan INT, " +
                "TStart FLOAT, TStop FLOAT, FullScans INT, MS2Scans INT, AvgIntensity FLOAT, Charges TEXT, FullScanSpacing FLOAT, " +
                "MS1FTMSInjection FLOAT, MSnFTMSInjection FLOAT, MS1ITMSInjection FLOAT, MSnITMSInjection FLOAT, InstMethod TEXT)",
            "CREATE TABLE Alignment (RawID INT, Name TEXT, Shift FLOAT, Correlation FLOAT)",
            "CREATE TABLE Frames (FrameID INTEGER PRIMARY KEY, MZ FLOAT, MZStart FLOAT, MZStop FLOAT, RTStart FLOAT, RTStop FLOAT, Ratio FLOAT, PValue FLOAT, " +
                "RatioZ FLOAT, AvgIntensity FLOAT, CV FLOAT, PC1 FLOAT, ROC FLOAT, Target INT, PerfectPair INT, Cluster INT, Formula TEXT)",
            "CREATE TABLE FrameIntensities (FrameID INT, RawID INT, Intensity FLOAT)",
            "CREATE TABLE Identifications (FrameID INT, Source TEXT, Row INT, Name TEXT, MZ FLOAT, RT FLOAT)",
            "CREATE TABLE FrameFilters (Name TEXT PRIMARY KEY, Value FLOAT)",
            "CREATE TABLE ImportedResults (Source TEXT, Row INT, Line TEXT)",
        };

        public DbConnection CreateDatabase(string name)
        {
            string file = DatabaseAccessWrapper.LocalPath(name);
            if (File.Exists(file))
                throw new IOException("The SIEVE database \"" + name + "\" already exists.");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            DbConnection conn = DatabaseAccessWrapper.CreateConnection(file);
            foreach (string sql in Schema)
                DatabaseAccessWrapper.CreateDatabaseCommand(conn, sql).ExecuteNonQuery();
            DatabaseAccessWrapper.CreateDatabaseCommand(conn, "INSERT INTO Version (id) VALUES (?)", VERSION).ExecuteNonQuery();
            return conn;
        }

        /// <summary>Opens an existing database; null when the file is missing or cannot be opened.</summary>
        public static DbConnection OpenDB(string name)
        {
            try
            {
                return File.Exists(DatabaseAccessWrapper.LocalPath(name)) ? DatabaseAccessWrapper.CreateConnection(name) : null;
            }
            catch (OdbcException)
            {
                return null;
            }
        }
    }

    /// <summary>Reads and writes the experiment, its parameters, raw files, step states and step reports.</summary>
    public class PopulateFrame
    {
        private readonly DbConnection m_conn;
        private DbTransaction m_transaction;

        public PopulateFrame(DbConnection conn) { m_conn = conn; }

        private DbCommand Command(string sql, params object[] values)
        {
            DbCommand cmd = DatabaseAccessWrapper.CreateDatabaseCommand(m_conn, sql, values);
            cmd.Transaction = m_transaction;
            return cmd;
        }

        private object Scalar(string sql, params object[] values)
        {
            object o = Command(sql, values).ExecuteScalar();
            return o == DBNull.Value ? null : o;
        }

        public void BeginTransaction() { m_transaction = m_conn.BeginTransaction(); }

        public void CommitTransaction()
        {
            m_transaction.Commit();
            m_transaction = null;
        }

        public string DBVersion() { return (string)Scalar("SELECT id FROM Version"); }

        public void addExperiment(Experiment config)
        {
            addExperiment(config.Name + ".xml", config.Name, config.toXML());
        }

        /// <summary>Stores the experiment's XML as its parameters, and its raw files (a template's too).</summary>
        public void addExperiment(string fileName, string name, string xml)
        {
            Command("INSERT INTO Experiment (FileName, Name, XML) VALUES (?, ?, ?)", fileName, name, xml).ExecuteNonQuery();
            setSIEVEParameters(xml);
            Experiment config = new Experiment();
            config.loadFromXml(xml);
            int index = 0;
            foreach (Rawfile raw in config.Rawfiles)
                AddRawFile(index++, raw.Name, raw.Color.ToString(), raw.Condition, raw.Subject, raw.TrendPoint, raw.Replicate.ToString());
        }

        /// <summary>The experiment's id; -1 when none is stored.</summary>
        public int getEID(string fileName)
        {
            object eid = Scalar("SELECT MIN(EID) FROM Experiment");
            return eid == null ? -1 : Convert.ToInt32(eid);
        }

        public string getSIEVEParameters() { return (string)Scalar("SELECT XML FROM SIEVEParameters"); }

        public void setSIEVEParameters(string xml)
        {
            Command("DELETE FROM SIEVEParameters").ExecuteNonQuery();
            Command("INSERT INTO SIEVEParameters (XML) VALUES (?)", xml).ExecuteNonQuery();
        }

        /// <summary>DONE, NOTDONE or MERGE; a step never run is NOTDONE.</summary>
        public string getProjectState(string step)
        {
            return (string)Scalar("SELECT State FROM ProjectState WHERE Step = ?", step) ?? "NOTDONE";
        }

        public void setProjectState(string step, string state)
        {
            Command("INSERT OR REPLACE INTO ProjectState (Step, State) VALUES (?, ?)", step, state).ExecuteNonQuery();
        }

        public string getOutputDetails(string tool)
        {
            return (string)Scalar("SELECT Details FROM ToolResults WHERE Tool = ? ORDER BY rowid DESC LIMIT 1", tool) ?? "<html></html>";
        }

        public void setOutputDetails(string tool, string details)
        {
            Command("INSERT INTO ToolResults (Tool, Details) VALUES (?, ?)", tool, details).ExecuteNonQuery();
        }

        public DataTable getToolResults(string tool)
        {
            DataTable table = new DataTable(tool);
            using (DbDataReader reader = Command("SELECT Tool, Details FROM ToolResults WHERE Tool = ?", tool).ExecuteReader())
                table.Load(reader);
            return table;
        }

        public void deleteAllRawFilesFromDatabase() { Command("DELETE FROM RawFiles").ExecuteNonQuery(); }

        public void AddRawFile(int index, string name, string color, string condition, string subject, string trendPoint, string replicate)
        {
            Command("INSERT INTO RawFiles (RawID, Name, Color, Condition, Subject, TrendPoint, Replicate) VALUES (?, ?, ?, ?, ?, ?, ?)",
                index, name, color, condition, subject, trendPoint, replicate).ExecuteNonQuery();
        }

        public void addRawMeat(string fileName, string swVersion, string instrument, string resolution, int firstScan, int lastScan,
            double tStart, double tStop, int fullScans, int ms2Scans, double avgIntensity, string charges, double fullScanSpacing,
            double ms1FTMS, double msnFTMS, double ms1ITMS, double msnITMS, string instMethod)
        {
            Command("INSERT INTO RawMeat VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", fileName, swVersion, instrument,
                resolution, firstScan, lastScan, tStart, tStop, fullScans, ms2Scans, avgIntensity, charges, fullScanSpacing,
                ms1FTMS, msnFTMS, ms1ITMS, msnITMS, instMethod).ExecuteNonQuery();
        }

        /// <summary>The frame filters (table FrameFilters) and the condition each puts on a frame.</summary>
        public static readonly string[][] FrameFilters =
        {
            new[] { "MaxPValue", "PValue <= ?" },
            new[] { "MinFoldChange", "(Ratio >= ? OR Ratio * ? <= 1)" },
            new[] { "MinAvgIntensity", "AvgIntensity >= ?" },
            new[] { "MaxCV", "CV <= ?" },
        };

        public void setFrameFilter(string name, double? value)
        {
            Command("DELETE FROM FrameFilters WHERE Name = ?", name).ExecuteNonQuery();
            if (value.HasValue)
                Command("INSERT INTO FrameFilters (Name, Value) VALUES (?, ?)", name, value.Value).ExecuteNonQuery();
        }

        /// <summary>Rebuilds the table of frames that pass the filters set (all frames until a filter is set).</summary>
        public void createFilteredFrames()
        {
            Command("DROP TABLE IF EXISTS FilteredFrames").ExecuteNonQuery();
            Command("CREATE TABLE FilteredFrames AS SELECT * FROM Frames WHERE 0").ExecuteNonQuery();
            string where = "1";
            System.Collections.Generic.List<object> values = new System.Collections.Generic.List<object>();
            using (DbDataReader reader = Command("SELECT Name, Value FROM FrameFilters").ExecuteReader())
                while (reader.Read())
                    foreach (string[] filter in FrameFilters)
                        if (filter[0] == reader.GetString(0))
                        {
                            where += " AND " + filter[1];
                            foreach (char c in filter[1])
                                if (c == '?')
                                    values.Add(Convert.ToDouble(reader.GetValue(1)));
                        }
            Command("INSERT INTO FilteredFrames SELECT * FROM Frames WHERE " + where, values.ToArray()).ExecuteNonQuery();
        }

        public void deleteImportedResults(string source)
        {
            Command("DELETE FROM ImportedResults WHERE Source = ?", source).ExecuteNonQuery();
        }

        public void importResult(string source, int row, string line)
        {
            Command("INSERT INTO ImportedResults (Source, Row, Line) VALUES (?, ?, ?)", source, row, line).ExecuteNonQuery();
        }
    }

}

namespace DBAccess.Provider.CMPT
{
    /// <summary>The one database controller of the program.</summary>
    public class DBController
    {
        private static DBController s_instance;

        public static DBController Instance()
        {
            return s_instance ?? (s_instance = new DBController());
        }
    }
}
