/*
 * Builds the main window, reads the command line and checks the license. When a parameters file is
 * given, it opens or creates the experiment database and may start the processing workflow. Stage
 * widgets report completion through Signal_ControlEvent, which updates project states and workflow
 * buttons, starts the next stage while a run-all is in progress, and broadcasts the experiment to
 * registered components through RaiseEvent. RaiseEvent rebuilds the progress flags from the
 * project states stored in the database before invoking the open, close or filter handlers. The
 * window stays hidden when the command line disables the UI, and ExitIfDone ends a batch process
 * once its last stage finishes or fails.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Fiona.Commons;
using SIEVE.Commons;
using SIEVE.ControlLibrary;
using DBAccess;
using IO = System.IO;
using System.Linq;
using System.Web;
using Fiona.Torrerix;
using SIEVE.ControlLibrary.Annotators;
using System.Reflection;
using BRInflatables;
using BRInflatables.NIST_MoNA_Client.MoNA;
using SIEVE.Data;
using DBAccess.Provider.CMPT;

namespace Fiona
{
    #region mainForm
    /// <summary>
    /// Main Sieve Form
    /// </summary>
    public partial class Fiona : Syncfusion.Windows.Forms.Office2007Form, IComponentSource, IFilterSink, IFilterSource
    {
        #region Variables

        /// <summary>
        /// Set true only when the startup license check did not report expiry; it is cleared again
        /// when processing is disabled.
        /// </summary>
        private bool VALID { get; set; }
        /// <summary>
        /// Shared progress dialog, created once in the constructor after the designer components
        /// exist.
        /// </summary>
        static public ModalProgress ProgressMessenger { get; set; }
        int m_fnpd = -1;
        /// <summary>
        /// Full path of the experiment database file, filled in only when a parameters file is
        /// given. InitializeSettings reads it to derive the temporary directory and the SDB
        /// property.
        /// </summary>
        string databasename = "";

        #endregion

        #region Class - Constructor
        /// <summary>
        /// Main Window form for the main user interface of the sieve software.
        /// Initializes the main window user interface.
        /// </summary>
        public Fiona()
        {
            VALID = false;
            // Argument parsing runs before anything else. A parse failure is shown in a message
            // box and ends the process with exit code 0 before the window is built.
            try {
                CommandLineArgs.Parse();
            } catch (Exception exp) {
                MessageBox.Show(exp.Message, "Command Line Arguments Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }

            // The batch flag is read once here and later cleared by ExitIfDone, so it marks
            // whether a batch workflow is still pending rather than how the program was started.
            m_batch = CommandLineArgs.IsBatchMode;
            try {
                CommandLineArgs.Initialize();

                InitializeComponent();
                ProgressMessenger = new ModalProgress();

                string directoryname = string.Empty;
                //Initialize logging
                if (global::Fiona.Properties.Settings.Default.LOG_ENABLE) {
                    // In batch mode the log goes next to the parameters file, otherwise next to
                    // the running executable.
                    directoryname = m_batch ? IO.Path.GetDirectoryName(CommandLineArgs.ParametersFile) :
                        IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    Logger.Instance.Initialize("FileAppender", directoryname);
                }
                // The returned day count drives two separate checks below: a value below -1
                // disables processing, and 1 to 7 only warns. For example, 5 gives a five-day
                // warning, while -1 and 0 trigger neither and leave processing enabled.
                int fndays = LicenseWrapper.Instance.CheckLicensedExpire();

                viewExperimentLogFileToolStripMenuItem.Enabled = false;
                // The three parameter managers load their XML before any experiment is opened, so
                // later stages see these settings.
                SIEVE.Data.ICISParameterManager.Instance.loadXML(global::Fiona.Properties.Settings.Default.ICISParams);
                SIEVE.Data.GenesisParameterManager.Instance.loadXML(global::Fiona.Properties.Settings.Default.GenesisParams);
                SDParameterManager.Instance.loadXML(global::Fiona.Properties.Settings.Default.SDParams);
                if (fndays < -1) {
                    MessageBoxShow("The SIEVE license has expired.", "License Expired!");
                    // The license dialog opens with null sender and arguments. Processing stays
                    // disabled for this session even if a new license is entered, hence the
                    // restart message that follows.
                    OnLicenseAdmin(null, null);

                    MessageBoxShow("You must restart SIEVE to activate your license. " +
                        "Meanwhile, SIEVE processing is disabled.  You may continue to view existing results.",
                        null);
                    tabProcess.TabEnabled = false;
                    VALID = false;
                    newExperimentToolStripMenuItem.Enabled = false;
                    saveExperimentTemplateToolStripMenuItem.Enabled = false;
                    createNexExperimentFromXMLTemplateToolStripMenuItem.Enabled = false;
                    toolStripMenuItemPDImport.Enabled = false;
                    viewExperimentLogFileToolStripMenuItem.Enabled = false;
                } else {
                    VALID = true;
                }

                if (fndays < 8 && fndays > 0) {
                    MessageBoxShow("Yikes! The SIEVE license will expire in " + fndays + " days!",
                        "License Warning");
                }

                // Filters are registered in order, with the attribute view added through AddFinal;
                // the frame and extract stages later run them all through Process.
                FilterManager filters = FilterManager.Instance;
                filters.Add(new RatioStatsComponent());
                filters.Add(new AverageIntensityComponent());
                filters.Add(new CVComponent());
                filters.Add(new PCAComponent());
                filters.Add(new ROCComponent());
                filters.Add(new SIEVE.ControlLibrary.FrameTargetAnnotatorComponent());
                filters.Add(new PerfectPairComponent());
                filters.Add(new KMeansComponent());
                filters.Add(new ElemCompositionComponent());
                filters.AddFinal(new FrameAttribViewComponent());

                // Register "Send" events to each of the Widget control
                ArrayList receivers = new ArrayList();
                receivers.Add(filters);
                SIEVE.ControlLibrary.Framework framework_ = new SIEVE.ControlLibrary.Framework();
                framework_.RegisterComponentEvent(this, this.Controls, receivers);
                DBController.Instance();
                InitializeControlWidgets();

                ElementSettingsForm.Instance().LoadSettings();
                SetAppWindowText();

                // Below loads the experiment file and queues proper alignment, framing
                // and component detectiion rocessing
                if (!string.IsNullOrEmpty(CommandLineArgs.ParametersFile)) {
                    // The parameters file holds the experiment XML, and loading it into a fresh
                    // experiment instance must happen before the database path can be built from
                    // it.
                    IO.TextReader tr = new IO.StreamReader(CommandLineArgs.ParametersFile);
                    string expxml = tr.ReadToEnd();

                    config = Experiment.Instance(true);
                    config.loadFromXml(expxml);

                    CreateDB cdb = new CreateDB();

                    // The database sits in the directory given by the last raw file entry's Path
                    // and is named after the experiment; for a path C:\data and name Exp1 it
                    // becomes C:\data\Exp1.sdb.
                    string db = config.Rawfiles.LastOrDefault().Path;
                    databasename = IO.Path.Combine(db, config.Name + ".sdb");

                    //delete sdb file if it exists - gives a fresh start for batch
                    if (IO.File.Exists(databasename) && m_batch && CommandLineArgs.Align) {
                        IO.File.Delete(databasename);

                        Logger.Instance.Warn("Deleted database: " + databasename);
                    }

                    // An existing database is opened as is. Otherwise a new one is created, the
                    // settings are written into the experiment, the experiment rows are added and
                    // the run state is refreshed, in that order.
                    if (IO.File.Exists(databasename)) {
                        OpenExistingExperiment(databasename, true);
                    } else {
                        _dbconn = cdb.CreateDatabase(databasename);
                        InitializeSettings();

                        PopulateFrame populate = new PopulateFrame(_dbconn);
                        populate.addExperiment(config);
                        setRunState();

                        if (m_batch) {
                            // MSE experiments use the CE processing tab; all others use the
                            // standard process tab.
                            tabControlAdvTopNav.SelectedTab = config.Algorithm == Experiment.AlgorithmTypes.MSE ? tabPageAdvCEProcess : tabProcess;
                        }
                    }
                }

                // An align-only batch request runs just the alignment widget, whose completion
                // then calls ExitIfDone. Every other batch request runs the whole chain through
                // OnRunAll.
                if (m_batch) {
                    if (CommandLineArgs.Align && !(CommandLineArgs.Frame)) {
                        alignControl.Run();
                    } else {
                        OnRunAll(null, null);
                    }
                }
            } catch (Exception exp) {
                // When an inner exception exists, its message replaces the outer one.
                string errText = exp.Message;

                if (exp.InnerException != null) {
                    errText = exp.InnerException.Message;
                }

                // A batch run writes the error to the startup error file, and a message box
                // appears only if that write fails. Either way the process ends with exit code 0.
                if (m_batch) {
                    try {
                        IO.File.WriteAllText(CommandLineArgs.StartupErrorFile, errText);
                    }
                    catch {
                        MessageBox.Show("Failed to save the startup error file \"" + CommandLineArgs.StartupErrorFile + "\": " + errText,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                } else {
                    MessageBox.Show(errText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Environment.Exit(0);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Sets main application window text with database name
        /// </summary>
        /// <param name="database"></param>
        private void SetAppWindowText(string database = null)
        {
            // The title prefix depends on the build number and on whether the process is 64-bit.
            // Batch-mode and exit-when-done markers and the database name are then appended, the
            // name only when a non-empty one is passed. The constructor calls this without an
            // argument, so no database suffix appears at startup.
            this.Text = "SIEVE 2.1." + BUILD + " RELEASE";
            if (Environment.Is64BitProcess)
            {
                this.Text = "SIEVEx64 2.1." + BUILD + " RELEASE";
            }
            
            this.Text += " Chromeleon" +
                (m_batch ? " - Batch Mode" + (CommandLineArgs.ExitWhenDone ? " - Exists When Done" : string.Empty) :
                string.Empty) +
                (!string.IsNullOrEmpty(database) ? " - " + database : string.Empty);
        }

        /// <summary>
        /// Ends the process after a batch workflow finishes, logging success when errText is empty
        /// and the error otherwise.
        /// </summary>
        private void ExitIfDone(string errText = null)
        {
            if (!m_batch) {
                return;
            }

            // The batch flag is cleared before the exit check. A run without ExitWhenDone
            // therefore becomes an interactive session, and later completions no longer try to
            // exit.
            m_batch = false;
            
            if (!CommandLineArgs.ExitWhenDone) {
                return;
            }

			if (string.IsNullOrEmpty(errText)) {
				Logger.Instance.Info("Workflow complete. Exiting.");
			} else {
				Logger.Instance.Error("Workflow complete. Exiting. Error: " + errText);
			}

			Environment.Exit(0);
        }

        /// <summary>
        /// Overrides the Form Visible state.
        /// In batch mode the Form is not made visible. Otherwise it is visible.
        /// </summary>
        /// <param name="value">Not used if in batch mode.</param>
        protected override void SetVisibleCore(bool value)
        {
            // When the command line disables the UI, false is passed regardless of value, so any
            // attempt to show the form leaves it hidden.
            base.SetVisibleCore(CommandLineArgs.DisplayUI ? value : CommandLineArgs.DisplayUI);
        }

        /// <summary>
        /// Starts the same full workflow that batch startup triggers through OnRunAll.
        /// </summary>
        public void BatchThread()
        {
            OnRunAll(null, null);
        }
        #endregion

        #region Notifications and Handlers for components
        /// <summary>
        /// Events raised to notify the associated components.
        /// </summary>
        public event EventHandler<SIEVEEventObj> OpenEvent;

        /// <summary>
        /// Selected by RaiseEvent for EventT.CLOSE; OpenEvent is the one raised after each
        /// successful stage.
        /// </summary>
        public event EventHandler<SIEVEEventObj> CloseEvent;

        /// <summary>
        /// Selected by RaiseEvent for EventT.FILTER.
        /// </summary>
        public event EventHandler<SIEVEEventObj> FilterEvent;
        #endregion

        #region Signal (Control Events - Must have at least two readers OPEN and FILTER)

        /// <summary>
        /// Receives completion notices from the processing widgets. Align widgets are recognized by
        /// control name, and frame, identify and extract widgets by report title; the blocks are
        /// independent ifs, so one widget could match more than one. On success a stage raises an
        /// open event and, during a run-all, starts the next stage. On error, the later stages'
        /// project states are reset to NOTDONE.
        /// </summary>
        private void Signal_ControlEvent(object sender, ControlWidgetEventArg e)
        {
            ControlWidget sender_widget = sender as ControlWidget;
            // One event object is built up across the blocks and handed to RaiseEvent, which
            // recomputes its progress flags from the database.
            SIEVEEventObj eventobj = new SIEVEEventObj(1, 1);

            eventobj.Config = config;
            eventobj.SQLConn = _dbconn;
            eventobj.EventType = SIEVEEventObj.EvtType.EVT_STATSUPDATED;
            PopulateFrame populate = new PopulateFrame(_dbconn);
            SIEVEEventObj.EvtType etype;

            #region alignControl events
            if (sender_widget.Name.Equals("alignControl")) {
                if (e.Outcome == ControlWidgetEventArg.ResultCode.ERROR) {
                    populate.setProjectState("Frame", "NOTDONE");
                    populate.setProjectState("Search", "NOTDONE");
                    radioButtonWFFrame.Enabled = false;
                    radioButtonWFID.Enabled = false;
                } else if (e.Outcome == ControlWidgetEventArg.ResultCode.OK) {
                    System.Threading.Thread.Sleep(1000);

                    eventobj.IsAligned = true;
                    radioButtonWFFrame.Enabled = true;
                    radioButtonWFFrame.Checked = true;
                    RaiseEvent(EventT.OPEN, eventobj);

                    // An align-only batch exits here; otherwise, during a run-all, alignment
                    // success starts framing.
                    if (m_batch && CommandLineArgs.Align && !(CommandLineArgs.Frame)) {
                        ExitIfDone();
                    } else if (_runall) {
                        frameControl.Run();
                    }
                } else {
                    // Outcomes other than OK and ERROR end a batch run with a message naming the
                    // widget, its report title and the outcome.
                    ExitIfDone(string.Format("\"{0}\" with report title \"{1}\" completed with e.Outcome = {2}",
						sender_widget.Name, sender_widget.RPTitle, e.Outcome.ToString()));
                }
            }
            #endregion

            #region frameControl events
            if (sender_widget.RPTitle.Equals("Frame")) {
                if (e.Outcome == ControlWidgetEventArg.ResultCode.ERROR) {
                    populate.setProjectState("Search", "NOTDONE");
                    radioButtonWFID.Enabled = false;
                }
                if (e.Outcome == ControlWidgetEventArg.ResultCode.OK) {
                    // Filters are processed on the framed data before the open event is raised.
                    FilterManager.Instance.Process(FilterType.FIONA, eventobj);
                    radioButtonWFID.Enabled = true;
                    radioButtonWFID.Checked = true;
                    eventobj.IsFramed = true;
                    eventobj.EventType = SIEVEEventObj.EvtType.EVT_STATSUPDATED;
                    RaiseEvent(EventT.OPEN, eventobj);
                    if (_runall) {
                        searchControl.Run();
                    }
                }
            }
            #endregion

            #region searchControl events
            if (sender_widget.RPTitle.Equals("Identify")) {
                if (e.Outcome == ControlWidgetEventArg.ResultCode.ERROR) {
                    populate.setProjectState("Search", "NOTDONE");
                } else if (e.Outcome == ControlWidgetEventArg.ResultCode.OK) {
                    etype = SIEVEEventObj.EvtType.EVT_ANNOTATED;
                    if (config.SearchSource == Experiment.SearchType.MASCOT) {
                        etype = SIEVEEventObj.EvtType.EVT_MASCOTSEARCHSTATSUPDATED;
                    }
                    if (config.SearchSource == Experiment.SearchType.AM) {
                        etype = SIEVEEventObj.EvtType.EVT_CMPTSTATSUPDATED;
                    }
                    if (config.SearchSource == Experiment.SearchType.MASCOT) {
                        etype = SIEVEEventObj.EvtType.EVT_MASCOTSEARCHSTATSUPDATED;
                    }
                    eventobj.EventType = etype;
                    eventobj.IsSearched = true;
                    eventobj.EventType = SIEVEEventObj.EvtType.EVT_STATSUPDATED;
                    RaiseEvent(EventT.OPEN, eventobj);
                    
                    // A successful search is the last stage of the standard chain: the analysis
                    // tab is shown, the run-all ends and a pending batch run may exit.
                    tabControlAdvTopNav.SelectedTab = tabAnalysis;

                    _runall = false;
                    ExitIfDone();
                } else {
					ExitIfDone(string.Format("\"{0}\" with report title \"{1}\" completed with e.Outcome = {2}",
						sender_widget.Name, sender_widget.RPTitle, e.Outcome.ToString()));
                }
            }

            #endregion

            #region alignControlCE events
            
            if (sender_widget.Name.Equals("alignControlCE")) {
                if (e.Outcome == ControlWidgetEventArg.ResultCode.ERROR) {
                    // A failed CE alignment resets extraction and search and disables both later
                    // workflow buttons.
                    populate.setProjectState("EXTRACT", "NOTDONE");
                    populate.setProjectState("Search", "NOTDONE");
                    radioButtonAdvCEWorkflowID.Enabled = false;
                    radioButtonAdvCEWorkflowExtract.Enabled = false;
                }
                if (e.Outcome == ControlWidgetEventArg.ResultCode.OK) {
                    // The extract panel is initialized with the current connection and experiment
                    // before it can run.
                    ceControlPanelExtract.Initialize(_dbconn, config);
                    radioButtonAdvCEWorkflowExtract.Enabled = true;
                    radioButtonAdvCEWorkflowExtract.Checked = true;
                    radioButtonAdvCEWorkflowID.Enabled = false;
                    eventobj.IsAligned = true;
                    RaiseEvent(EventT.OPEN, eventobj);
                    if (_runall) {
                        ceControlPanelExtract.Run();
                    }
                    tabControlAdvFionaDetails.SelectedTab = tabPageAdvDetailsFrames;
                }
            }
            #endregion

            #region extractControl events
            
            if (sender_widget.RPTitle.Equals("Extract")) {
                if (e.Outcome == ControlWidgetEventArg.ResultCode.ERROR) {
                    populate.setProjectState("Search", "NOTDONE");
                }
                if (e.Outcome == ControlWidgetEventArg.ResultCode.OK) {
                    // As with framing, filters run before the extract stage raises its event. The
                    // search widget is initialized here so it is ready when the run-all starts it.
                    FilterManager.Instance.Process(FilterType.FIONA, eventobj);
                    radioButtonAdvCEWorkflowID.Enabled = true;
                    radioButtonAdvCEWorkflowID.Checked = false;
                    searchControlCE.Initialize(_dbconn, config);
                    eventobj.IsAnalyzed = true;
                    eventobj.IsExtracted = true;
                    eventobj.IsAligned = true;

                    RaiseEvent(EventT.OPEN, eventobj);

                    if (_runall) {
                        searchControlCE.Run();
                    }
                }
            }
            #endregion

            // After any notice, the other widgets of the active workflow are reinitialized so they
            // reflect the new database state, and the sender is skipped. MSE uses the CE widgets;
            // every other algorithm uses the standard ones.
            if (config.Algorithm == Experiment.AlgorithmTypes.MSE) {
                if (!sender_widget.Equals(ceControlPanelExtract)) {
                    ceControlPanelExtract.Initialize(_dbconn, config);
                }
                if (!sender_widget.Equals(alignControlCE)) {
                    alignControlCE.Initialize(_dbconn, config);
                }
                if (!sender_widget.Equals(searchControlCE)) {
                    searchControlCE.Initialize(_dbconn, config);
                }
            } else {
                if (!sender_widget.Equals(frameControl)) {
                    frameControl.Initialize(_dbconn, config);
                }
                if (!sender_widget.Equals(alignControl)) {
                    alignControl.Initialize(_dbconn, config);
                }
                if (!sender_widget.Equals(searchControl)) {
                    searchControl.Initialize(_dbconn, config);
                }
            }

            if (e.Outcome == ControlWidgetEventArg.ResultCode.ERROR) {
                SetForRunning();
            } else {
                setRunState();
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Writes machine and path settings into the experiment and shows or hides tabs for its
        /// algorithm. It needs databasename, config and _dbconn set first, as the constructor does.
        /// TMPDIR is the database directory joined with a forward slash to the file name without
        /// extension plus _tmp, so C:\data\Exp1.sdb gives C:\data/Exp1_tmp.
        /// </summary>
        private void InitializeSettings()
        {
            System.IO.FileInfo dbfile = new System.IO.FileInfo(databasename);
            config.setProperty("TMPDIR", dbfile.Directory + "/" +
                IO.Path.GetFileNameWithoutExtension(dbfile.FullName) + "_tmp");
            config.setProperty("SEQUESTEXE", global::Fiona.Properties.Settings.Default.SEQUESTEXE);
            config.setProperty("CPUS", global::Fiona.Properties.Settings.Default.CPUS.ToString());
            // Boolean settings are stored as the strings 1 and 0.
            config.setProperty("SMOOTH", global::Fiona.Properties.Settings.Default.SMOOTH ? "1" : "0");
            config.setProperty("WORKPATH", global::Fiona.Properties.Settings.Default.WORKPATH);
            config.setProperty("PARAMPATH", global::Fiona.Properties.Settings.Default.PARAMPATH);
            config.setProperty("RAWPATH", global::Fiona.Properties.Settings.Default.RAWPATH);
            config.setProperty("CSTOKEN", "<CHEMSPIDER_SECURITY_TOKEN>");
            config.setProperty("EXPLORER", @"z:\raw");
            config.setProperty("BATCH", m_batch ? "1" : "0");
            config.setProperty("SDB", databasename);

            configcopy = config;
            SetPropertyGrid(configcopy);

            // Tab availability follows the target and the search source. The AM search source
            // enables only the m/z lookup tab, while the other two tabs depend on the target being
            // small molecule or accurate mass.
            tabPageProtRep.TabEnabled = (config.ExperimentTarget == Experiment.ExpTarget.SMALLMOLECULE && config.SearchSource != Experiment.SearchType.AM);
            tabPageAdvChemSpi.TabEnabled = config.ExperimentTarget == Experiment.ExpTarget.ACCURATEMASS && config.SearchSource != Experiment.SearchType.AM;
            tabPageAdvMZLookup.TabEnabled = config.SearchSource == Experiment.SearchType.AM;
            SearchVerifyDialog.ResetDoNotShow();

            tabAnalysis.TabVisible = true;
            viewExperimentLogFileToolStripMenuItem.Enabled = false;

            rerunFrameAnnotationFiltersToolStripMenuItem.Enabled = false;

            // The pathway feature counts as licensed at any day count above -2, the same threshold
            // at which the constructor disables processing.
            bool pathway_enabled = LicenseWrapper.Instance.CheckLicensedExpireByFeature("SIEVE_PATHWAY") > -2;

            // Informed processing uses the align, frame and search widgets on the process tab;
            // every other algorithm uses the CE align, extract and search widgets on the CE
            // process tab. Only in the first case do pathways also require the accurate-mass
            // target.
            if (config.Algorithm == Experiment.AlgorithmTypes.INFORMEDSIEVE) {
                alignControl.Initialize(_dbconn, config);
                frameControl.Initialize(_dbconn, config);
                searchControl.Initialize(_dbconn, config);
                tabProcess.TabVisible = true;
                tabPageAdvCEProcess.TabVisible = false;
                tabPageAdvPathways.TabVisible = pathway_enabled && config.ExperimentTarget == Experiment.ExpTarget.ACCURATEMASS;
                tabProcess.TabEnabled = true;
                tabAlignment.TabVisible = true;
                Application.DoEvents();
                tabPageFrameDetails.TabVisible = true;
                rerunFrameAnnotationFiltersToolStripMenuItem.Enabled = true;
                tabPageAdvDetailsFrames.TabVisible = true;
                tabPageAdvComponentDetails.TabVisible = false;
            } else {
                ceControlPanelExtract.Initialize(_dbconn, config);
                alignControlCE.Initialize(_dbconn, config);
                searchControlCE.Initialize(_dbconn, config);
                tabProcess.TabVisible = false;
                tabPageAdvCEProcess.TabVisible = true;
                tabPageAdvCEProcess.TabEnabled = true;
                tabPageAdvPathways.TabVisible = pathway_enabled;
                tabAlignment.TabVisible = true;
                tabPageFrameDetails.TabVisible = true;
                rerunFrameAnnotationFiltersToolStripMenuItem.Enabled = true;
                tabPageAdvDetailsFrames.TabVisible = true;
                tabPageAdvComponentDetails.TabVisible = false;
            }

            // Both managers hold the connection statically, so they follow whichever database was
            // initialized last.
            PerfectPairManager.DBConnection = _dbconn;
            KMeansManager.DBConnection = _dbconn;
        }

        /// <summary>
        /// Binds both property grids to the same experiment and limits each grid to its own
        /// categories. The parameters grid omits the two component categories that the CE grid
        /// shows.
        /// </summary>
        private void SetPropertyGrid(Experiment cfg)
        {
            this.propertyGridParams.SelectedObject = cfg;
            this.propertyGridCE.SelectedObject = cfg;
            Attribute[] attributes = new Attribute[] {new CategoryAttribute("0. Global Settings"),
                                                  new CategoryAttribute("2. Basic Component Parameters"),
                                                  new CategoryAttribute("3. Advance Component Parameters"),
                                                  new CategoryAttribute("1. Alignment Parameters"),
                                                  new CategoryAttribute("2. Frame Parameters"),
                                                  new CategoryAttribute("4. Global Identification Parameters"),
                                                  new CategoryAttribute("5. Accurate Mass Identification Parameters"),
                                                  new CategoryAttribute("5. Proteomics Identification Parameters")};

            this.propertyGridCE.BrowsableAttributes = new AttributeCollection(attributes);

            Attribute[] attributesIF = new Attribute[] {new CategoryAttribute("0. Global Settings"),
                                                  new CategoryAttribute("1. Alignment Parameters"),
                                                  new CategoryAttribute("2. Frame Parameters"),
                                                  new CategoryAttribute("4. Global Identification Parameters"),
                                                  new CategoryAttribute("5. Accurate Mass Identification Parameters"),
                                                  new CategoryAttribute("5. Proteomics Identification Parameters")};

            this.propertyGridParams.BrowsableAttributes = new AttributeCollection(attributesIF);

            this.propertyGridParams.Refresh();

            tabAnalysis.TabVisible = true;

            tabPageAdvDetailsFrames.TabVisible = true;
            // The process tab is shown only for informed processing, matching InitializeSettings.
            tabProcess.TabVisible = cfg.Algorithm == Experiment.AlgorithmTypes.INFORMEDSIEVE ? true : false;
        }

        /// <summary>
        /// Picks the handler for the event type, then overwrites the progress flags on e from the
        /// project states read through e.SQLConn. Flags the caller set are replaced by what the
        /// database records. For MSE experiments, framing counts as done when extraction is. DONE
        /// and MERGE both count for align, frame and search, but only DONE for extract and analyze.
        /// Lookup errors are swallowed, and the handler is still called.
        /// </summary>
        protected virtual void RaiseEvent(EventT eventtype, SIEVEEventObj e)
        {
            EventHandler<SIEVEEventObj> eventhandler = null;

            if (eventtype == EventT.OPEN) {
                eventhandler = this.OpenEvent;
            } else if (eventtype == EventT.CLOSE) {
                eventhandler = this.CloseEvent;
            } else if (eventtype == EventT.FILTER) {
                eventhandler = this.FilterEvent;
            }

            try {
                // The check is on the form's connection, but the states are read through the
                // connection carried by the event.
                if (_dbconn != null) {
                    PopulateFrame populate = new PopulateFrame(e.SQLConn);
                    string alignstate = populate.getProjectState("TimeAlign");
                    e.IsAligned = alignstate.Equals("DONE") || alignstate.Equals("MERGE");
                    
                    string framestate = populate.getProjectState("Frame");
                    string extractstate = populate.getProjectState("EXTRACT");

                    if (config.Algorithm == Experiment.AlgorithmTypes.MSE) {
                        framestate = extractstate;
                    }

                    e.IsFramed = framestate.Equals("DONE") || framestate.Equals("MERGE");
             
                    string idstate = populate.getProjectState("Search");
                    e.IsSearched = idstate.Equals("DONE") || idstate.Equals("MERGE");

                    // The extract and analyze lookups have their own catch, so a failure there
                    // still lets IsBatch be set.
                    try {
                        e.IsExtracted = populate.getProjectState("EXTRACT").Equals("DONE");
                        e.IsAnalyzed = populate.getProjectState("ANALYZE").Equals("DONE");
                    }
                    catch {
                    }
                }

                e.IsBatch = m_batch;
            }
            catch {
            }

            // No handler runs for an event type other than the three handled above, or when
            // nothing is subscribed.
            if (eventhandler != null) {
                eventhandler(this, e);
            }
        }

        /// <summary>
        /// Handles the most recently sourced filter events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleFilterEvent(object sender, SIEVEEventObj e)
        {
            // Rebinds the property grids to the experiment carried by the filter event.
            SetPropertyGrid(e.Config);
        }

        public void HandleFrameEvent(object sender, SIEVEEventObj e)
        {
            // Switches to the analysis tab and its second report page.
            this.tabControlAdvTopNav.SelectedTab = tabAnalysis;
            this.tabControlAdvReport.SelectedIndex = 1;
        }

        #endregion
    }
}
#endregion
