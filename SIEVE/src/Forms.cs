/*
 * Holds the dialogs and helpers that sit around the workflow steps: a progress and about box,
 * element ranges kept in a per-user text file, a search-report importer, the new-experiment
 * wizard, a parameter editor and a raw-file validator. The classes do not call one another; they
 * meet through the shared Experiment, PopulateFrame and CreateDB types. The importer stores the
 * report's rows and then matches them to frames, all on one connection it opens and disposes. The
 * wizard builds the Experiment, runs a RawFileAnalyzer on each listed file and writes the
 * experiment into a new database before raising ImDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlgorithmsLayer;
using DBAccess;
using Fiona.Commons;
using Fiona.CoreEngine;
using SIEVE.ControlLibrary;
using SIEVE.Commons;
using SIEVE.Data;

namespace SIEVE.ControlLibrary
{
    /// <summary>A small window for the progress of a long task.</summary>
    public class ModalProgress : Form
    {
        public ModalProgress()
        {
            Text = "SIEVE";
            Width = 320;
            Height = 100;
        }
    }
}

namespace Fiona.CoreEngine
{
    /// <summary>
    /// What the wizard finds out about one raw file, read through the mass-spectrometry engine's stand-in
    /// (stubs/MassAnalyzerNative, text scans): instrument, scan numbers, time range, full and MS2 scan counts, the
    /// full scans' average total intensity, the charges of their base peaks (from the isotope spacing) and
    /// the average time (minutes) between full scans. A file that is not there is left for the validator.
    /// </summary>
    public class RawFileAnalyzer
    {
        /// <summary>
        /// Reads the whole file once and fills every count from its scan list. Every property keeps
        /// its default (zero or empty) when the file is missing, and all but Instrument keep it
        /// when the file has no scans. SWVersion, Resolution, InstMethod and the four injection
        /// times are never set by this constructor.
        /// </summary>
        public RawFileAnalyzer(string fileName)
        {
            FileName = fileName;
            string path = DatabaseAccessWrapper.LocalPath(fileName);
            // Returning here still leaves FileName set, so the caller gets one analyzer for each
            // listed file, found or not.
            if (!File.Exists(path))
                return;
            ScanFile raw = ScanFile.Read(path);
            Instrument = raw.Instrument;
            if (raw.Scans.Count == 0)
                return;
            List<RawScan> full = raw.MsScans;
            // Min and Max give the right scan range even if the list is out of order, while TStart
            // and TStop take the first and last list entries and so rely on the list being in time
            // order.
            FirstScan = raw.Scans.Min(s => s.Number);
            LastScan = raw.Scans.Max(s => s.Number);
            TStart = raw.Scans[0].Time;
            TStop = raw.Scans[raw.Scans.Count - 1].Time;
            FullScans = full.Count;
            // Every scan that is not in MsScans is counted as MS2.
            MS2Scans = raw.Scans.Count - full.Count;
            AvgIntensity = full.Count == 0 ? 0 : full.Average(s => s.Tic);
            // The first-to-last span divided by the number of gaps; e.g. 11 full scans from 2.0 to
            // 7.0 minutes give 5.0 / 10 = 0.5. Fewer than two full scans give 0.
            FullScanSpacing = full.Count > 1 ? (full[full.Count - 1].Time - full[0].Time) / (full.Count - 1) : 0;
            // For each full scan with a base peak, charges 1 to 4 are tried in order and the first
            // whose next isotope (base-peak m/z plus 1.00336 / z, within 0.01) has intensity wins;
            // FirstOrDefault gives 0 when none does, and those scans are dropped. E.g. a base peak
            // at 500.000 with signal at 500.502 but none near 501.003 counts as 2+. The result
            // lists each charge with its count, lowest first, such as "1+:12 2+:30".
            Charges = string.Join(" ", full.Where(s => s.BasePeakIndex >= 0).Select(s =>
                Enumerable.Range(1, 4).FirstOrDefault(z => s.IntensityAt(s.Masses[s.BasePeakIndex] + 1.00336 / z, 0.01) > 0))
                .Where(z => z > 0).GroupBy(z => z).OrderBy(g => g.Key).Select(g => g.Key + "+:" + g.Count()));
        }

        public string FileName { get; private set; }
        public string SWVersion { get; set; } = string.Empty;
        public string Instrument { get; set; } = string.Empty;
        public double Resolution { get; set; }
        public int FirstScan { get; set; }
        public int LastScan { get; set; }
        public double TStart { get; set; }
        public double TStop { get; set; }
        public int FullScans { get; set; }
        public int MS2Scans { get; set; }
        public double AvgIntensity { get; set; }
        public string Charges { get; set; } = string.Empty;
        public double FullScanSpacing { get; set; }
        public double MS1FTMSInjection { get; set; }
        public double MSnFTMSInjection { get; set; }
        public double MS1ITMSInjection { get; set; }
        public double MSnITMSInjection { get; set; }
        public string InstMethod { get; set; } = string.Empty;
    }
}

namespace SIEVE.ControlLibrary
{
    /// <summary>The program's name and version.</summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Text = "About SIEVE";
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Application.ProductName + " " + Application.ProductVersion });
        }
    }

    /// <summary>
    /// The ranges of the elements allowed in elemental formulas (e.g. "C 0 50"), one element a line,
    /// kept in ElementSettings.txt in the user's application data.
    /// </summary>
    public class ElementSettingsForm : Form
    {
        /// <summary>
        /// Instance builds a new form only when none exists or the last one was disposed; otherwise
        /// it returns the same form, with whatever text is in its box.
        /// </summary>
        private static ElementSettingsForm s_instance;
        private readonly TextBox m_text = new TextBox { Multiline = true, Dock = DockStyle.Fill };

        public static ElementSettingsForm Instance()
        {
            if (s_instance == null || s_instance.IsDisposed)
                s_instance = new ElementSettingsForm();
            return s_instance;
        }

        private ElementSettingsForm()
        {
            Text = "Elemental Formula Settings";
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // The click saves first; the button's DialogResult then closes the form when it was
            // shown as a dialog.
            ok.Click += (s, e) => SaveSettings();
            Controls.Add(m_text);
            Controls.Add(ok);
        }

        public static string SettingsFile
        {
            // The folder is per user; SaveSettings creates the SIEVE folder when it is missing.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SIEVE", "ElementSettings.txt"); }
        }

        public void LoadSettings()
        {
            // With no saved file the box gets four default ranges, which reach the disk only when
            // SaveSettings runs.
            m_text.Text = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : "C 0 50\r\nH 0 100\r\nN 0 10\r\nO 0 20";
        }

        /// <summary>The element ranges of the settings: symbol, least and most count.</summary>
        public Dictionary<string, int[]> Ranges()
        {
            Dictionary<string, int[]> ranges = new Dictionary<string, int[]>();
            foreach (string line in m_text.Lines)
            {
                // Null separators split on any whitespace. A line that is not exactly a symbol and
                // two integers (a blank line, a missing count, a fourth field) is skipped, and a
                // repeated symbol keeps its last line.
                string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                int min, max;
                if (f.Length == 3 && int.TryParse(f[1], out min) && int.TryParse(f[2], out max))
                    ranges[f[0]] = new[] { min, max };
            }
            return ranges;
        }

        public void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, m_text.Text);
        }
    }
}

namespace DBAccess
{
    /// <summary>
    /// Imports a search report (tab-separated text with a header line, as a discoverer program exports
    /// it) into the experiment database.
    /// </summary>
    public class FormPDImport : Form
    {
        private readonly string m_database;
        private readonly TextBox m_file = new TextBox { Dock = DockStyle.Top };
        /// <summary>
        /// HTML summary of the last successful import, returned by getLog; empty until Import has
        /// run to the end.
        /// </summary>
        private string m_log = string.Empty;

        public FormPDImport(string database)
        {
            m_database = database;
            Text = "Import Search Results";
            Width = 420;
            Height = 120;
            Button import = new Button { Text = "Import", Dock = DockStyle.Bottom };
            import.Click += (s, e) =>
            {
                // Close runs only when Import did not throw; on an error the message is shown and
                // the window stays open for another try.
                try { Import(m_file.Text); Close(); }
                catch (Exception ex) { MessageBox.Show(ex.Message, Text); }
            };
            Controls.Add(m_file);
            Controls.Add(import);
        }

        public bool Completed { get; private set; }

        public string FileName { get { return m_file.Text; } set { m_file.Text = value; } }

        public string getLog() { return m_log; }

        /// <summary>
        /// Importing and matching share one connection, so the match sees the rows just stored. The
        /// match settings come from the parameters XML saved in the database. Completed and the log
        /// are set only once both have succeeded.
        /// </summary>
        public void Import(string file)
        {
            int imported, results, matched, frames;
            using (DbConnection conn = CreateDB.OpenDB(m_database))
            {
                if (conn == null)
                    throw new InvalidOperationException("Unable to connect to database \"" + m_database + "\"");
                imported = Import(conn, file);
                Experiment config = new Experiment();
                config.loadFromXml(new PopulateFrame(conn).getSIEVEParameters());
                // Match returns the matched count and gives back the result and frame totals
                // through its out parameters; only matched and frames go into the log.
                matched = SIEVE.Data.Identifier.Match(conn, config, out results, out frames);
            }
            m_log = "<!DOCTYPE html><html><body><em>Search Import</em><br>" + imported + " result(s) from " +
                Path.GetFileName(file) + ", " + matched + " matched to " + frames + " frame(s)</body></html>";
            Completed = true;
        }

        /// <summary>Stores a search report's lines (the header as row 0) in ImportedResults, replacing an earlier import of it.</summary>
        public static int Import(DbConnection conn, string file)
        {
            // Blank lines are dropped before numbering, so row indexes count only non-blank lines,
            // and the first line left is the header stored as row 0.
            string[] lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
            // Fewer than two lines is a header at most; the throw comes before any database write.
            if (lines.Length < 2)
                throw new InvalidDataException("The search report \"" + file + "\" holds no results.");
            PopulateFrame pf = new PopulateFrame(conn);
            // The delete and all inserts share one transaction. Rows are keyed by the bare file
            // name, so an import replaces any earlier import of a file with the same name.
            pf.BeginTransaction();
            pf.deleteImportedResults(Path.GetFileName(file));
            for (int i = 0; i < lines.Length; i++)
                pf.importResult(Path.GetFileName(file), i, lines[i]);
            pf.CommitTransaction();
            // The header is not counted; e.g. 101 non-blank lines give 100 results.
            return lines.Length - 1;
        }
    }
}

namespace ExperimentDefinitionWizard
{
    /// <summary>
    /// Defines a new experiment: its name, algorithm, target, search and raw files (one path a line).
    /// Finish creates the experiment database in the work folder.
    /// </summary>
    public class ExperimentWizard : UserControl
    {
        private readonly TextBox m_name = new TextBox { Dock = DockStyle.Top };
        private readonly ComboBox m_algorithm = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox m_target = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox m_rawFiles = new TextBox { Dock = DockStyle.Fill, Multiline = true };
        /// <summary>
        /// Settings the host passes in through SetProperties; only WORKPATH is read, to place the
        /// database.
        /// </summary>
        private Hashtable m_properties = new Hashtable();

        public event EventHandler ImDone;

        public ExperimentWizard()
        {
            m_algorithm.Items.AddRange(new object[] { Experiment.AlgorithmTypes.SIEVE, Experiment.AlgorithmTypes.CAEK });
            m_algorithm.SelectedIndex = 0;
            m_target.Items.AddRange(new object[] { Experiment.ExpTarget.PROTEOMICS, Experiment.ExpTarget.SMALLMOLECULE, Experiment.ExpTarget.ACCURATEMASS });
            m_target.SelectedIndex = 0;
            Button finish = new Button { Text = "Finish", Dock = DockStyle.Bottom };
            finish.Click += (s, e) => Finish();
            Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            // Cancel raises the same ImDone event without touching IsOK, so a listener reads IsOK
            // to tell a finish from a cancel.
            cancel.Click += (s, e) => ImDone?.Invoke(this, EventArgs.Empty);
            // Docked controls are laid out from the last added to the first, so the buttons take
            // the bottom, the name label and box go on top, and the raw-file box, added first,
            // fills what is left.
            Controls.Add(m_rawFiles);
            Controls.Add(new Label { Text = "Raw files (one a line)", Dock = DockStyle.Top });
            Controls.Add(m_target);
            Controls.Add(m_algorithm);
            Controls.Add(m_name);
            Controls.Add(new Label { Text = "Experiment name", Dock = DockStyle.Top });
            Controls.Add(finish);
            Controls.Add(cancel);
        }

        public string ExperimentName { get { return m_name.Text; } set { m_name.Text = value; } }
        public string RawFiles { get { return m_rawFiles.Text; } set { m_rawFiles.Text = value; } }
        public bool IsOK { get; private set; }
        public string DatabaseName { get; private set; }
        public Experiment Configuration { get; private set; }
        public ArrayList RawFileAnalyzers { get; private set; }

        public void SetProperties(Hashtable props) { m_properties = props; }

        /// <summary>Builds the experiment and its database; a message says what is missing.</summary>
        public void Finish()
        {
            // Blank lines are skipped; each line left is trimmed and split into folder and file
            // name.
            string[] files = m_rawFiles.Lines.Where(l => l.Trim().Length > 0).ToArray();
            if (m_name.Text.Trim().Length == 0 || files.Length == 0)
            {
                MessageBox.Show("Give the experiment a name and at least one raw file.");
                return;
            }
            Experiment config = Experiment.Instance(true);
            config.Name = m_name.Text.Trim();
            config.Algorithm = (Experiment.AlgorithmTypes)m_algorithm.SelectedItem;
            config.ExperimentTarget = (Experiment.ExpTarget)m_target.SelectedItem;
            RawFileAnalyzers = new ArrayList();
            foreach (string file in files)
            {
                // Each ID is the count before the file is added, so IDs run 0, 1, 2 in list order.
                config.Rawfiles.Add(new Rawfile { ID = config.Rawfiles.Count, Name = Path.GetFileName(file.Trim()),
                    Path = Path.GetDirectoryName(file.Trim()), Color = System.Drawing.Color.Black, Condition = string.Empty,
                    Subject = string.Empty, TrendPoint = string.Empty });
                // An analyzer is made even for a missing file, so RawFileAnalyzers stays in step
                // with Rawfiles by index.
                RawFileAnalyzers.Add(new RawFileAnalyzer(file.Trim()));
            }
            string work = m_properties["WORKPATH"] as string;
            // E.g. the name "Liver" with no WORKPATH gives Liver.sdb in the current directory.
            DatabaseName = Path.Combine(string.IsNullOrEmpty(work) ? Environment.CurrentDirectory : work, config.Name + ".sdb");
            // The connection is disposed as soon as the experiment is written; Configuration, IsOK
            // and ImDone follow only if that succeeded.
            using (DbConnection conn = new CreateDB().CreateDatabase(DatabaseName))
                new PopulateFrame(conn).addExperiment(config);
            Configuration = config;
            IsOK = true;
            ImDone?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Fiona.Engine
{
    /// <summary>Shows a parameter set (name and value rows) and gives back its XML on OK.</summary>
    public class ParameterManagerUI : Form
    {
        private readonly DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };

        public ParameterManagerUI(string title, ParameterManager manager, string partialInitXML)
        {
            Text = title;
            Width = 420;
            Height = 360;
            m_grid.Columns.Add("Name", "Name");
            m_grid.Columns.Add("Value", "Value");
            m_grid.Columns[0].ReadOnly = true;
            // Defaults parsed from partialInitXML go in first and the manager's values after, so a
            // key in both shows the manager's value and each key gets a single row.
            Dictionary<string, string> values = new Dictionary<string, string>();
            ParameterManager defaults = new DefaultParameters();
            defaults.loadXML(partialInitXML);
            foreach (KeyValuePair<string, string> p in defaults.Values.Concat(manager.Values))
                values[p.Key] = p.Value;
            foreach (KeyValuePair<string, string> p in values)
                m_grid.Rows.Add(p.Key, p.Value);
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // XML is built only when OK is clicked, from every row's current name and value;
            // Convert.ToString turns an emptied cell into an empty string. Closing any other way
            // leaves XML null.
            ok.Click += (s, e) => XML = ParameterManager.ToXML(m_grid.Rows.Cast<DataGridViewRow>()
                .Select(r => new KeyValuePair<string, string>((string)r.Cells[0].Value, Convert.ToString(r.Cells[1].Value))));
            Controls.Add(m_grid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public string XML { get; private set; }

        /// <summary>
        /// An empty subclass, so the defaults are parsed into a manager separate from the one
        /// passed in.
        /// </summary>
        private class DefaultParameters : ParameterManager { }
    }
}

namespace SIEVE.Commons.ComponentDetailNet
{
    /// <summary>Edits the experiment's parameters.</summary>
    public class ParameterAdjust : Form
    {
        private readonly PropertyGrid m_grid = new PropertyGrid { Dock = DockStyle.Fill };

        public ParameterAdjust()
        {
            Text = "Adjust Parameters";
            Controls.Add(m_grid);
        }

        /// <summary>
        /// The grid edits the given Experiment object itself.
        /// </summary>
        public Experiment Parameters { get { return (Experiment)m_grid.SelectedObject; } set { m_grid.SelectedObject = value; } }
    }
}

namespace Fiona.Commons
{
    /// <summary>Checks an experiment before its workflow runs.</summary>
    public class Validator
    {
        private readonly Experiment m_config;

        public Validator(Experiment config) { m_config = config; }

        /// <summary>Empty when every raw file is there; else one line for each missing file.</summary>
        public string RawFileCheck()
        {
            if (m_config == null)
                return "No experiment is open.";
            // Each missing file adds one line ending in a newline; with none, string.Concat gives
            // an empty string, which means every file was found.
            return string.Concat(m_config.Rawfiles.Where(r => !File.Exists(DatabaseAccessWrapper.LocalPath(r.FullName)))
                .Select(r => "Raw file \"" + r.FullName + "\" not found.\n"));
        }

        public string ValidateAll()
        {
            string errors = RawFileCheck();
            // The name is checked only when there is an experiment; without one, RawFileCheck's
            // message is the only error.
            if (m_config != null && string.IsNullOrWhiteSpace(m_config.Name))
                errors += "The experiment has no name.\n";
            return errors;
        }
    }
}

// Namespaces the window names in using directives without calling a type from them.
namespace Connection
{
    internal static class NamespaceMarker { }
}

namespace BRInflatables
{
    internal static class NamespaceMarker { }
}

namespace BRInflatables.NIST_MoNA_Client.MoNA
{
    internal static class NamespaceMarker { }
}
