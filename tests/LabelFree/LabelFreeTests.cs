using System;
using System.Collections;
using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using DBAccess;
using Fiona.Torrerix;
using SIEVE.Commons;
using SIEVE.ControlLibrary;
using SIEVE.ControlLibrary.Annotators;
using SIEVE.Data;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace LabelFree.Tests
{
    [CollectionDefinition("Label-free window", DisableParallelization = true)]
    public class WindowCollection
    {
    }

    // Part 041, the label-free analysis main window. FLEXnet (stubs/FlexnetUtil) grants no licence, so the
    // window's constructor stops at its licence check; the tests make the window as the constructor does
    // after a granted check and go on from there through the window's own handlers.
    [Collection("Label-free window")]
    public class LabelFreeTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "LabelFree." + Guid.NewGuid().ToString("N"));
        private Exception m_UiError;
        private Fiona.Fiona m_Window;

        public LabelFreeTests()
        {
            Directory.CreateDirectory(m_Dir);
            // caffeine's [M+H]+ ten times higher in the treated files; treated_2 runs 0.4 min late
            WriteRaw("control_1.raw", 0, 20000, 50000);
            WriteRaw("control_2.raw", 0, 22000, 51000);
            WriteRaw("treated_1.raw", 0, 200000, 50500);
            WriteRaw("treated_2.raw", 0.4, 202000, 49500);
            File.WriteAllText(Path.Combine(m_Dir, "report.txt"), "Name\tm/z\tRT [min]\nCaffeine\t195.0877\t4.02\nUnknown\t999.5000\t5.0\n");
            Application.ThreadException += OnThreadException;
        }

        public void Dispose()
        {
            Application.ThreadException -= OnThreadException;
            if (m_Window != null)
            {
                Field<DbConnection>(m_Window, "_dbconn")?.Close();
                m_Window.Dispose();
            }
            Directory.Delete(m_Dir, true);
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            m_UiError = e.Exception;
        }

        /// <summary>
        /// A raw file in the engine stand-in's text format: a full scan every 0.05 min for 10 min (an MS2 scan after
        /// every tenth), Gaussian peaks (sigma 0.1 min) of caffeine (195.0877, apex 4 min, <paramref name="caffeine"/>),
        /// 301.1410 with its isotope (2.5 min, <paramref name="other"/>), 445.1200 (6.5 min) and 520.3000 (8 min), and
        /// low noise, all <paramref name="shift"/> minutes late.
        /// </summary>
        private void WriteRaw(string name, double shift, double caffeine, double other)
        {
            var peaks = new[] { new[] { 195.0877, 4.0, caffeine }, new[] { 301.1410, 2.5, other }, new[] { 302.1444, 2.5, other / 10 },
                new[] { 445.1200, 6.5, 80000 }, new[] { 520.3000, 8.0, 30000 } };
            var text = new System.Text.StringBuilder("instrument Orbitrap\n");
            int number = 1;
            for (int i = 0; i <= 200; i++)
            {
                double t = i * 0.05;
                text.AppendFormat(CultureInfo.InvariantCulture, "scan {0} {1:0.000} FTMS + p ESI Full ms\n", number++, t + shift);
                foreach (double[] p in peaks)
                    text.AppendFormat(CultureInfo.InvariantCulture, "{0:0.0000} {1:0}\n", p[0], p[2] * Math.Exp(-(t - p[1]) * (t - p[1]) / 0.02) + 50);
                text.AppendFormat(CultureInfo.InvariantCulture, "{0:0.0000} 120\n", 150 + (i * 37 % 400));
                if (i % 10 == 0)
                    text.AppendFormat(CultureInfo.InvariantCulture, "scan {0} {1:0.000} ITMS + c ESI d Full ms2 195.09@cid35.00\n138.0662 500\n", number++, t + shift + 0.01);
            }
            File.WriteAllText(Path.Combine(m_Dir, name), text.ToString());
        }

        private string Template(string name)
        {
            return "<Experiment Name='" + name + "' Algorithm='SIEVE' ExperimentTarget='SMALLMOLECULE' SearchSource='FIONA' SearchReport='" +
                Path.Combine(m_Dir, "report.txt") + "'>" +
                "<Rawfile ID='0' Name='control_1.raw' Path='" + m_Dir + "' Condition='Control' Replicate='1' />" +
                "<Rawfile ID='1' Name='control_2.raw' Path='" + m_Dir + "' Condition='Control' Replicate='2' />" +
                "<Rawfile ID='2' Name='treated_1.raw' Path='" + m_Dir + "' Condition='Treated' Replicate='1' />" +
                "<Rawfile ID='3' Name='treated_2.raw' Path='" + m_Dir + "' Condition='Treated' Replicate='2' /></Experiment>";
        }

        /// <summary>The window as its constructor leaves it after a granted licence check, with no experiment.</summary>
        private Fiona.Fiona Window()
        {
            var window = (Fiona.Fiona)FormatterServices.GetUninitializedObject(typeof(Fiona.Fiona));
            typeof(Office2007Form).GetConstructor(Type.EmptyTypes).Invoke(window, null);
            SetField(window, "m_fnpd", -1);
            SetField(window, "databasename", string.Empty);
            CommandLineArgs.Parse(new string[0]);
            CommandLineArgs.Initialize();
            Call(window, "InitializeComponent");
            Fiona.Fiona.ProgressMessenger = new ModalProgress();
            Field<ToolStripMenuItem>(window, "viewExperimentLogFileToolStripMenuItem").Enabled = false;
            ICISParameterManager.Instance.loadXML(Fiona.Properties.Settings.Default.ICISParams);
            GenesisParameterManager.Instance.loadXML(Fiona.Properties.Settings.Default.GenesisParams);
            SDParameterManager.Instance.loadXML(Fiona.Properties.Settings.Default.SDParams);
            typeof(Fiona.Fiona).GetProperty("VALID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, true);
            FilterManager filters = FilterManager.Instance;
            filters.Add(new RatioStatsComponent());
            filters.Add(new AverageIntensityComponent());
            filters.Add(new CVComponent());
            filters.Add(new PCAComponent());
            filters.Add(new ROCComponent());
            filters.Add(new FrameTargetAnnotatorComponent());
            filters.Add(new PerfectPairComponent());
            filters.Add(new KMeansComponent());
            filters.Add(new ElemCompositionComponent());
            filters.AddFinal(new FrameAttribViewComponent());
            new Framework().RegisterComponentEvent(window, window.Controls, new ArrayList { filters });
            DBAccess.Provider.CMPT.DBController.Instance();
            Call(window, "InitializeControlWidgets");
            ElementSettingsForm.Instance().LoadSettings();
            Call(window, "SetAppWindowText", new object[] { null });
            m_Window = window;
            return window;
        }

        /// <summary>A window on a new experiment database made from the template (as the batch start makes it).</summary>
        private Fiona.Fiona WindowOnExperiment(string name)
        {
            Fiona.Fiona window = Window();
            Experiment config = Experiment.Instance(true);
            config.loadFromXml(Template(name));
            string db = Path.Combine(m_Dir, name + ".sdb");
            using (DbConnection conn = new CreateDB().CreateDatabase(db))
                new PopulateFrame(conn).addExperiment(config);
            Call(window, "OpenExistingExperiment", db, false);
            return window;
        }

        private void PumpUntil(Func<bool> done, int milliseconds = 10000)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.Null(m_UiError);
            Assert.True(done());
        }

        /// <summary>Runs <paramref name="drive"/> on the first visible form whose type is named <paramref name="formType"/>.</summary>
        private void WhenShown(string formType, Action<Form> drive)
        {
            Forms.WhenShown(formType, drive, exception => m_UiError = exception);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
        }

        private static object Call(object owner, string name, params object[] arguments)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, arguments);
        }

        private string State(string step)
        {
            return new PopulateFrame(Field<DbConnection>(m_Window, "_dbconn")).getProjectState(step);
        }

        [Fact]
        public void ExperimentOpensFromItsTemplateDatabase()
        {
            Fiona.Fiona window = WindowOnExperiment("LF1");

            Experiment config = Field<Experiment>(window, "config");
            Assert.Equal("LF1", config.Name);
            Assert.Equal(4, config.Rawfiles.Count);
            Assert.EndsWith("LF1.sdb", window.Text);
            Assert.Equal(Path.Combine(m_Dir, "LF1_tmp"), config.GetProperty("TMPDIR").Replace('\\', '/'));
            Assert.Same(Field<TabPageAdv>(window, "tabProcess"), Field<TabControlAdv>(window, "tabControlAdvTopNav").SelectedTab);
            Assert.True(Field<RadioButtonAdv>(window, "radioButtonWFAlign").Checked);
            Assert.False(Field<RadioButtonAdv>(window, "radioButtonWFFrame").Enabled);
        }
        /// <summary>Closes the next message box and gives its text.</summary>
        private Func<string> WhenMessageBox()
        {
            string text = null;
            WhenShown("MessageBoxForm", form =>
            {
                text = Field<string>(form, "msgbox_text");
                form.Close();
            });
            return () => text;
        }

        [Fact]
        public void NewExperimentFromTheWizardOpensItsDatabase()
        {
            Fiona.Fiona window = Window();
            string work = Fiona.Properties.Settings.Default.WORKPATH;
            Fiona.Properties.Settings.Default.WORKPATH = m_Dir;
            try
            {
                WhenShown("WizardContainer", form =>
                {
                    var wizard = form.Controls.OfType<ExperimentDefinitionWizard.ExperimentWizard>().Single();
                    wizard.ExperimentName = "Wizard1";
                    wizard.RawFiles = Path.Combine(m_Dir, "control_1.raw") + "\r\n" + Path.Combine(m_Dir, "treated_1.raw");
                    wizard.Finish();
                });
                Call(window, "NewExperimentClick", null, EventArgs.Empty);
            }
            finally
            {
                Fiona.Properties.Settings.Default.WORKPATH = work;
            }

            Experiment config = Field<Experiment>(window, "config");
            Assert.Equal("Wizard1", config.Name);
            Assert.Equal(Path.Combine(m_Dir, "Wizard1.ini"), config.GetProperty("INIFILE"));
            Assert.EndsWith("Wizard1.sdb", window.Text);
            Assert.Equal("NOTDONE", State("TimeAlign"));
            Assert.True(Field<ToolStripMenuItem>(window, "saveAsMenuItem").Enabled);
            DataRow meat = Sql.Query(Field<DbConnection>(window, "_dbconn"), "SELECT * FROM RawMeat ORDER BY FileName").Rows[1];
            Assert.Equal(Path.Combine(m_Dir, "treated_1.raw"), meat["FileName"]);
            Assert.Equal("Orbitrap", meat["Instrument"]);
            Assert.Equal(new object[] { 1L, 222L, 201L, 21L }, new[] { "FirstScan", "LastScan", "FullScans", "MS2Scans" }.Select(c => (object)Convert.ToInt64(meat[c])));
            Assert.Equal(10.01, Convert.ToDouble(meat["TStop"]), 3);
            Assert.Equal(0.05, Convert.ToDouble(meat["FullScanSpacing"]), 6);
            Assert.Equal("1+:", ((string)meat["Charges"]).Substring(0, 3));
        }

        private DataTable Query(string sql, params object[] values)
        {
            return Sql.Query(Field<DbConnection>(m_Window, "_dbconn"), sql, values);
        }

        /// <summary>The frames (FrameID, MZ, Ratio, PValue and the annotations), caffeine's first.</summary>
        private DataRow[] Frames(string table = "Frames")
        {
            return Query("SELECT * FROM " + table + " ORDER BY ABS(MZ - 195.0877)").Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public void AlignFindsEachFilesShiftAndEnablesFraming()
        {
            Fiona.Fiona window = WindowOnExperiment("LF3");

            Field<AlignControl>(window, "alignControl").Run();

            PumpUntil(() => Field<RadioButtonAdv>(window, "radioButtonWFFrame").Checked);
            Assert.Equal("DONE", State("TimeAlign"));
            Assert.Equal("NOTDONE", State("Frame"));
            Assert.True(Field<FrameControl>(window, "frameControl").RPEnable);
            Assert.Equal(new[] { 0, 0, 0, 0.4 }, Query("SELECT Shift FROM Alignment ORDER BY RawID").Rows.Cast<DataRow>().Select(r => Math.Round(Convert.ToDouble(r[0]), 3)));
            string report = new PopulateFrame(Field<DbConnection>(window, "_dbconn")).getOutputDetails("TimeAlign");
            Assert.Contains("Reference: control_1.raw", report);
            Assert.Contains("treated_2.raw: shift 0.400 min", report);
        }

        [Fact]
        public void FramingSetsTheRaisedPeakApartAndTheFilterKeepsIt()
        {
            Fiona.Fiona window = WindowOnExperiment("LF8");
            Field<AlignControl>(window, "alignControl").Run();
            PumpUntil(() => State("TimeAlign") == "DONE" && Field<FrameControl>(window, "frameControl").RPEnable);

            Field<FrameControl>(window, "frameControl").Run();

            PumpUntil(() => State("Frame") == "DONE" && Field<RadioButtonAdv>(window, "radioButtonWFID").Checked);
            DataRow[] frames = Frames();
            Assert.Equal(5, frames.Length);
            Assert.Equal(195.0877, Convert.ToDouble(frames[0]["MZ"]), 4);
            Assert.InRange(Convert.ToDouble(frames[0]["RTStart"]), 3.4, 3.6);
            Assert.Equal(201050.0 / 21050, Convert.ToDouble(frames[0]["Ratio"]), 3);
            Assert.InRange(Convert.ToDouble(frames[0]["PValue"]), 0, 0.001);
            Assert.All(frames.Skip(1), f => Assert.InRange(Convert.ToDouble(f["Ratio"]), 0.9, 1.1));
            Assert.All(frames.Skip(1), f => Assert.InRange(Convert.ToDouble(f["PValue"]), 0.05, 1));
            Assert.Equal(new[] { 20050.0, 22050, 200050, 202050 }, Query("SELECT Intensity FROM FrameIntensities WHERE FrameID = ? ORDER BY RawID", frames[0]["FrameID"])
                .Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[0])));
            Assert.Contains("5 frame(s) in 4 raw file(s); ratio Treated/Control, 1 frame(s) with p-value below 0.05",
                new PopulateFrame(Field<DbConnection>(window, "_dbconn")).getOutputDetails("Frame"));
            Assert.Equal(5, Frames("FilteredFrames").Length);

            FrameFilter filter = Field<FrameFilter>(window, "frameFilter1");
            filter.SetFilter("MaxPValue", 0.05);
            filter.Apply();

            Assert.Equal(new[] { frames[0]["FrameID"] }, Frames("FilteredFrames").Select(f => f["FrameID"]));
            Assert.EndsWith("5 frame(s), 1 filtered", Field<SIEVEStatusBar>(window, "sieveStatusBar1").Text);
        }

        [Fact]
        public void WorkflowRunsAlignThenFrameThenIdentifiesFromTheSearchReport()
        {
            Fiona.Fiona window = WindowOnExperiment("LF2");
            // as OnRunAll sets it once the licence check passes: each finished step starts the next
            SetField(window, "_runall", true);

            Field<AlignControl>(window, "alignControl").Run();

            PumpUntil(() => State("Search") == "DONE");
            Assert.Equal("DONE", State("TimeAlign"));
            Assert.Equal("DONE", State("Frame"));
            Assert.False(Field<bool>(window, "_runall"));
            Assert.True(Field<RadioButtonAdv>(window, "radioButtonWFID").Checked);
            Assert.Same(Field<TabPageAdv>(window, "tabPageFrameDetails"), Field<TabControlAdv>(window, "tabControlAdvReport").SelectedTab);
            DataRow id = Query("SELECT FrameID, Name, MZ, RT FROM Identifications").Rows.Cast<DataRow>().Single();
            Assert.Equal(Frames()[0]["FrameID"], id["FrameID"]);
            Assert.Equal("Caffeine", id["Name"]);
            Assert.Contains("1 of 2 search result(s) matched to 1 frame(s)", new PopulateFrame(Field<DbConnection>(window, "_dbconn")).getOutputDetails("Search"));
        }

        [Fact]
        public void FiltersAnnotateTheFramesFromTheirIntensities()
        {
            Fiona.Fiona window = WindowOnExperiment("LF9");
            SetField(window, "_runall", true);
            Field<AlignControl>(window, "alignControl").Run();
            PumpUntil(() => State("Search") == "DONE");
            // targets, perfect pairs and k as the wizards leave them; the parameter update saves them
            var targets = new DataTable();
            targets.Columns.Add("MZ", typeof(double));
            targets.Columns.Add("Start", typeof(double));
            targets.Columns.Add("Stop", typeof(double));
            targets.Rows.Add(445.12, 6.4, 6.6);
            SIEVE.Data.FrameEdit.FrameTargetWizard.Table = targets;
            SIEVE.Data.FrameEdit.FrameTargetWizard.Headers = new[] { "MZ", "Start", "Stop" };
            SIEVE.Data.FrameEdit.FrameTargetWizard.MZColumn = 0;
            SIEVE.Data.FrameEdit.FrameTargetWizard.RTStartCol = 1;
            SIEVE.Data.FrameEdit.FrameTargetWizard.RTStopCol = 2;
            var pairs = new DataTable();
            pairs.Columns.Add("Light", typeof(double));
            pairs.Columns.Add("Heavy", typeof(double));
            pairs.Rows.Add(301.1410, 302.1444);
            SIEVE.Data.PepProt.PerfectPairWizard.Pairs = pairs;
            SIEVE.Data.PepProt.PerfectPairWizard.TimeWindow = 0.2;
            SIEVE.Data.PepProt.PerfectPairWizard.MassPPM = 10;
            SIEVE.Data.FrameEdit.FrameTargetWizard.Valid = SIEVE.Data.PepProt.PerfectPairWizard.Valid = true;
            SIEVE.Data.Safari.KMeansWizard.K = 2;
            try
            {
                Call(window, "OnParamUpdate", null, EventArgs.Empty);
                Call(window, "OnRerunAnnotation", null, EventArgs.Empty);
            }
            finally
            {
                SIEVE.Data.FrameEdit.FrameTargetWizard.Valid = SIEVE.Data.PepProt.PerfectPairWizard.Valid = false;
                SIEVE.Data.Safari.KMeansWizard.K = 3;
            }

            DataRow[] frames = Frames("FilteredFrames");
            DataRow caffeine = frames[0];
            Assert.Equal(frames.Max(f => Convert.ToDouble(f["RatioZ"])), Convert.ToDouble(caffeine["RatioZ"]));
            Assert.InRange(Convert.ToDouble(caffeine["RatioZ"]), 1.5, 3);
            Assert.Equal((20050.0 + 22050 + 200050 + 202050) / 4, Convert.ToDouble(caffeine["AvgIntensity"]), 3);
            Assert.Equal(100 * Math.Sqrt(2e6) / 21050, Convert.ToDouble(caffeine["CV"]), 3);
            Assert.Equal(1.0, Convert.ToDouble(caffeine["ROC"]));
            Assert.Equal(frames.Max(f => Math.Abs(Convert.ToDouble(f["PC1"]))), Math.Abs(Convert.ToDouble(caffeine["PC1"])));
            Assert.Equal("C8H10N4O2", caffeine["Formula"]);
            Assert.Equal(new[] { 445.12 }, frames.Where(f => Convert.ToInt32(f["Target"]) == 1).Select(f => Math.Round(Convert.ToDouble(f["MZ"]), 2)));
            Assert.Equal(new[] { 301.141, 302.144 }, frames.Where(f => f["PerfectPair"] != DBNull.Value).Select(f => Math.Round(Convert.ToDouble(f["MZ"]), 3)).OrderBy(m => m));
            Assert.Equal(1, frames.Count(f => Equals(f["Cluster"], caffeine["Cluster"])));
            PCAComponent pca = FilterManager.Instance.Components.OfType<PCAComponent>().Single();
            Assert.True(Math.Sign(pca.Scores[0][0]) == Math.Sign(pca.Scores[0][1]) && Math.Sign(pca.Scores[0][2]) == Math.Sign(pca.Scores[0][3]) &&
                Math.Sign(pca.Scores[0][0]) != Math.Sign(pca.Scores[0][2]));
            Assert.Contains("5 frame(s), 5 pass the filters; 1 with p-value below 0.05, 1 on a frame target, 1 identified",
                new PopulateFrame(Field<DbConnection>(window, "_dbconn")).getOutputDetails("FrameAttribView"));
        }

        [Fact]
        public void BatchRunOfTheTemplateAlignsFramesAndIdentifiesUnattended()
        {
            string template = Path.Combine(m_Dir, "batch.sxml");
            File.WriteAllText(template, Template("Batch2"));
            Fiona.Fiona window = Window();
            CommandLineArgs.Parse(new[] { "/batch", "/params:" + template });
            CommandLineArgs.Initialize();
            SetField(window, "m_batch", true);
            try
            {
                // what the constructor does with the parameters file of a batch start
                Experiment config = Experiment.Instance(true);
                config.loadFromXml(File.ReadAllText(CommandLineArgs.ParametersFile));
                SetField(window, "config", config);
                SetField(window, "databasename", Path.Combine(config.Rawfiles.Last().Path, config.Name + ".sdb"));
                SetField(window, "_dbconn", new CreateDB().CreateDatabase(Field<string>(window, "databasename")));
                Call(window, "InitializeSettings");
                new PopulateFrame(Field<DbConnection>(window, "_dbconn")).addExperiment(config);
                Call(window, "setRunState");

                // the batch run asks the licence again before its steps (stubs/FlexnetUtil refuses)...
                Func<string> message = WhenMessageBox();
                window.BatchThread();
                Assert.StartsWith("The SIEVE license has expired.", message());
                // ... and behind that check OnRunAll starts the chain of steps, which ExitIfDone ends
                SetField(window, "_runall", true);
                Field<AlignControl>(window, "alignControl").Run();

                PumpUntil(() => !Field<bool>(window, "m_batch"), 30000);
            }
            finally
            {
                CommandLineArgs.Parse(new string[0]);
            }
            Assert.Equal("DONE", State("Search"));
        }

        [Fact]
        public void ViewsShowTheChromatogramsAndTheFrameAClickSelects()
        {
            Fiona.Fiona window = WindowOnExperiment("LF10");
            SetField(window, "_runall", true);
            Field<AlignControl>(window, "alignControl").Run();
            PumpUntil(() => State("Search") == "DONE" && !Field<bool>(window, "_runall"));

            // base peaks on the aligned time scale: treated_2's caffeine apex at 4 min, not 4.4
            PlotSeries late = Field<Basepeaks>(window, "basepeaks1").Series.Single(p => p.Name == "treated_2.raw");
            Assert.Equal(4.0, late.X[Array.IndexOf(late.Y, late.Y.Max())], 3);
            var scatter = Field<ScatterPlotFrameSelector>(window, "scatterPlotFrameSelector1");
            Assert.Equal(5, scatter.FrameIDs.Length);
            int caffeine = Convert.ToInt32(Frames()[0]["FrameID"]);
            int i = Array.IndexOf(scatter.FrameIDs, caffeine);
            System.Drawing.Point pixel = scatter.ToPixel(scatter.Series[0].X[i], scatter.Series[0].Y[i]);

            typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(scatter, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pixel.X, pixel.Y, 0) });

            Assert.Equal(caffeine, scatter.SelectedFrameID);
            Assert.Same(Field<TabPageAdv>(window, "tabAnalysis"), Field<TabControlAdv>(window, "tabControlAdvTopNav").SelectedTab);
            RICView ric = Field<RICView>(window, "ricView1");
            Assert.Equal(new[] { 20050.0, 22050, 200050, 202050 }, ric.Series.Select(p => p.Y.Max()));
            Assert.StartsWith("Caffeine\tm/z 195.0877\t4.02 min", Field<Identification>(window, "identification1").Rows.Single());
            Assert.Equal("LF10: 4 raw file(s), aligned, 5 frame(s), 5 filtered, 1 identified", Field<SIEVEStatusBar>(window, "sieveStatusBar1").Text);
        }

        /// <summary>Chooses <paramref name="file"/> in the next file dialog, as a user types it and clicks Open.</summary>
        private void WhenFileDialog(string file)
        {
            WhenShown("DialogForm", form =>
            {
                FileDialog dialog = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Select(f => f.GetValue(form)).OfType<FileDialog>().Single();
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
            });
        }

        [Fact]
        public void TemplateMenuCreatesTheExperimentAndOpenReopensIt()
        {
            Fiona.Fiona window = Window();
            string template = Path.Combine(m_Dir, "menu.sxml");
            File.WriteAllText(template, Template("Menu1"));
            WhenFileDialog(template);

            Call(window, "OnNewFromTemplate", null, EventArgs.Empty);

            string db = Path.Combine(m_Dir, "Menu1.sdb");
            Assert.True(File.Exists(db));
            Assert.Equal(new[] { "Control", "Control", "Treated", "Treated" }, Query("SELECT Condition FROM RawFiles ORDER BY RawID").Rows.Cast<DataRow>().Select(r => r[0]));
            Field<DbConnection>(window, "_dbconn").Close();
            SetField(window, "config", Experiment.Instance(true));
            WhenFileDialog(db);

            Call(window, "OnOpenExistingExp", null, EventArgs.Empty);

            Assert.Equal("Menu1", Field<Experiment>(window, "config").Name);
            Assert.Equal(Path.Combine(m_Dir, "report.txt"), Field<Experiment>(window, "config").SearchReport);
            Assert.EndsWith("Menu1.sdb", window.Text);
            Assert.True(Field<ToolStripMenuItem>(window, "saveAsMenuItem").Enabled);
        }

        [Fact]
        public void RunAllStopsAtTheLicenceCheck()
        {
            Fiona.Fiona window = WindowOnExperiment("LF4");
            Func<string> message = WhenMessageBox();

            Call(window, "OnRunAll", null, EventArgs.Empty);

            Assert.StartsWith("The SIEVE license has expired.", message());
            Assert.Equal("NOTDONE", State("TimeAlign"));
            Assert.False(Field<ButtonAdv>(window, "buttonRunAll").Enabled);
        }

        [Fact]
        public void FilterEventShowsTheExperimentItFiltered()
        {
            Fiona.Fiona window = WindowOnExperiment("LF5");
            Field<FilteredPropertyGrid>(window, "propertyGridParams").SelectedObject = null;

            Field<FrameFilter>(window, "frameFilter1").Apply();

            Assert.Same(Field<Experiment>(window, "config"), Field<FilteredPropertyGrid>(window, "propertyGridParams").SelectedObject);
        }

        // Update stores the parameters of the edited copy that the parameter grids show, and makes it the experiment.
        [Fact]
        public void ParameterUpdateStoresTheEditedCopyOfTheExperiment()
        {
            Fiona.Fiona window = WindowOnExperiment("LF11");
            var copy = new Experiment();
            copy.loadFromXml(Field<Experiment>(window, "config").toXML());
            copy.MaxRTShift = 3.5;
            SetField(window, "configcopy", copy);

            Call(window, "OnParamUpdate", null, EventArgs.Empty);

            var stored = new Experiment();
            stored.loadFromXml(new PopulateFrame(Field<DbConnection>(window, "_dbconn")).getSIEVEParameters());
            Assert.Equal(3.5, stored.MaxRTShift);
            Assert.Equal(4, stored.Rawfiles.Count);
            Assert.Same(copy, Field<Experiment>(window, "config"));
        }

        [Fact]
        public void PeakDetectionParametersAreSavedAndLoaded()
        {
            Fiona.Fiona window = Window();
            string saved = Fiona.Properties.Settings.Default.ICISParams;
            try
            {
                WhenShown("ParameterManagerUI", form =>
                {
                    form.Controls.OfType<DataGridView>().Single().Rows.Add("Baseline", "40");
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                });
                Call(window, "OnICISParameterSettings", null, EventArgs.Empty);

                Assert.Contains("Baseline", Fiona.Properties.Settings.Default.ICISParams);
                Assert.Equal("40", ICISParameterManager.Instance.Values["Baseline"]);
            }
            finally
            {
                Fiona.Properties.Settings.Default.ICISParams = saved;
                Fiona.Properties.Settings.Default.Save();
                ICISParameterManager.Instance.loadXML(saved);
            }
        }

        [Fact]
        public void SettingsDialogSavesAndTheExperimentTakesThem()
        {
            Fiona.Fiona window = WindowOnExperiment("LF6");
            Fiona.Properties.Settings settings = Fiona.Properties.Settings.Default;
            string work = settings.WORKPATH;
            bool proxy = settings.USEPROXY;
            try
            {
                WhenShown("SIEVESettings", form =>
                {
                    Field<ComboBoxAdv>(form, "comboBoxWorkDir").Text = m_Dir;
                    Field<CheckBoxAdv>(form, "checkBoxProxy").Checked = true;
                    Call(form, "OnSave", null, EventArgs.Empty);
                });
                Call(window, "OnSettings", null, EventArgs.Empty);

                settings.Reload();
                Assert.Equal(m_Dir, settings.WORKPATH);
                Assert.Equal(m_Dir, new Fiona.SIEVESettings().WorkPath);
                Assert.Equal("1", Field<Experiment>(window, "config").GetProperty("USEPROXY"));
            }
            finally
            {
                settings.WORKPATH = work;
                settings.USEPROXY = proxy;
                settings.Save();
            }
        }

        [Fact]
        public void SearchReportImportMarksTheSearchDone()
        {
            Fiona.Fiona window = WindowOnExperiment("LF7");
            string report = Path.Combine(m_Dir, "report.txt");
            File.WriteAllText(report, "Sequence\tm/z\tRT\nPEPTIDEK\t450.2\t12.5\nSAMPLER\t401.7\t15.1\n");
            WhenShown("FormPDImport", form =>
            {
                ((FormPDImport)form).FileName = report;
                form.Controls.OfType<Button>().Single(b => b.Text == "Import").PerformClick();
            });

            Call(window, "OnPDImport", null, EventArgs.Empty);

            Assert.Equal("DONE", State("Search"));
            Assert.Equal(Experiment.SearchType.IMPORT, Field<Experiment>(window, "config").SearchSource);
            Assert.Contains("2 result(s) from report.txt", new PopulateFrame(Field<DbConnection>(window, "_dbconn")).getOutputDetails("Search"));
        }

        [Fact]
        public void HelperThatIsNotInstalledIsReported()
        {
            Fiona.Fiona window = Window();
            Func<string> message = WhenMessageBox();

            Call(window, "OnFractionMerge", null, EventArgs.Empty);

            Assert.StartsWith("Trouble launching SIEVE Fraction Merger: ", message());
        }

        [Fact]
        public void BatchModeWithoutALicenceWritesItsStartErrorAndExits()
        {
            string template = Path.Combine(m_Dir, "batch.sxml");
            File.WriteAllText(template, Template("Batch1"));
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fiona.exe") +
                "\" /batch /params:\"" + template + "\" /exit") { UseShellExecute = false };

            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }

            Assert.True(File.Exists(template + ".error"));
            Assert.False(File.Exists(Path.Combine(m_Dir, "Batch1.sdb")));
        }

        [Fact]
        public void LicenceRequestNamesTheFeaturesAndThisHost()
        {
            string cwd = Environment.CurrentDirectory;
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Features.xml"), Path.Combine(m_Dir, "Features.xml"));
            Environment.CurrentDirectory = m_Dir;
            try
            {
                using (var form = new ZallaTix.LicenseForm())
                {
                    form.Show();
                    Application.DoEvents();
                    string request = (string)Call(form, "BuildLicensingString", false);

                    Assert.StartsWith("User Jane Doe, Example Corp, requests the following features: SIEVE, SIEVE_VIEWER", request);
                    Assert.Contains("<Client>" + System.Net.Dns.GetHostName() + "</Client>", request);
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
