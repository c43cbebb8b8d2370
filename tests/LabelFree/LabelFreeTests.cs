using System;
using System.Collections;
using System.Diagnostics;
using System.Data.Common;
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
            File.WriteAllText(Path.Combine(m_Dir, "control_1.raw"), "raw");
            File.WriteAllText(Path.Combine(m_Dir, "treated_1.raw"), "raw");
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

        private string Template(string name)
        {
            return "<Experiment Name='" + name + "' Algorithm='SIEVE' ExperimentTarget='PROTEOMICS' SearchSource='FIONA'>" +
                "<Rawfile ID='0' Name='control_1.raw' Path='" + m_Dir + "' Condition='Control' Replicate='1' />" +
                "<Rawfile ID='1' Name='treated_1.raw' Path='" + m_Dir + "' Condition='Treated' Replicate='1' /></Experiment>";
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
            typeof(Fiona.Fiona).GetProperty("VALID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, true);
            FilterManager filters = FilterManager.Instance;
            filters.Add(new RatioStatsComponent());
            filters.Add(new AverageIntensityComponent());
            filters.AddFinal(new FrameAttribViewComponent());
            new Framework().RegisterComponentEvent(window, window.Controls, new ArrayList { filters });
            Call(window, "InitializeControlWidgets");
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
            Assert.Equal(2, config.Rawfiles.Count);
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
        }

        [Fact]
        public void WorkflowRunsAlignThenFrameThenIdentify()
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
            Assert.Contains("Reference: control_1.raw", new PopulateFrame(Field<DbConnection>(window, "_dbconn")).getOutputDetails("TimeAlign"));
        }

        [Fact]
        public void OneStepRunsAloneAndEnablesTheNext()
        {
            Fiona.Fiona window = WindowOnExperiment("LF3");

            Field<AlignControl>(window, "alignControl").Run();

            PumpUntil(() => Field<RadioButtonAdv>(window, "radioButtonWFFrame").Checked);
            Assert.Equal("DONE", State("TimeAlign"));
            Assert.Equal("NOTDONE", State("Frame"));
            Assert.True(Field<FrameControl>(window, "frameControl").RPEnable);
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
