/*
 * Event handlers of the main form that create or open an experiment database, keep the workflow
 * controls in step with the stored step states, and write edited parameters back. The handlers
 * share the form fields `_dbconn`, `databasename`, `config` and `configcopy`. `OpenDB` must run
 * before anything that builds a `PopulateFrame` over `_dbconn`. That includes `setRAF`,
 * `setRunState` and the parameter writers. Creating or opening an experiment replaces the
 * connection and the configuration and points the log at a temp folder. It then calls
 * `setRunState`, which reads each step's state from the database and enables, checks or selects
 * tabs, radio buttons and menu items to match.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data.Odbc;
using System.IO;
using System.Security.Permissions;
using System.Media;
using Fiona.Commons;				// for events
using Fiona.Properties;
using DBAccess;
using SIEVE.Commons;
using SIEVE.Data.Safari;
using SIEVE.Data.PepProt;
using SIEVE.Data.Alignment;
using SIEVE.Data.FrameEdit;
using SIEVE.ControlLibrary;
using Fiona.CoreEngine;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Automation;
using SIEVE.Commons.ComponentDetailNet;
using Connection;
using System.Xml.XPath;
using Fiona.Torrerix;

namespace Fiona
{
	/// <summary>
	/// Fiona basically translates to main form in this application
	/// </summary>
    public partial class Fiona : Syncfusion.Windows.Forms.Office2007Form//Form//
                                , IComponentSource
                                , IFilterSink
                                , IFilterSource
    {
        #region Control Events

        /// <summary>
        /// Create new experiment wizard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewExperimentClick(object sender, EventArgs e)
        {
            // Fills the wizard's property table from the application settings, the text of
            // `m_fnpd` and the current license check result. The wizard receives them before it is
            // shown.
            WizardContainer wizard = new WizardContainer();
            Hashtable properties = new Hashtable();
            properties["RAWPATH"] = Properties.Settings.Default.RAWPATH;
            properties["PARAMPATH"] = Properties.Settings.Default.PARAMPATH;
            properties["WORKPATH"] = Properties.Settings.Default.WORKPATH;
            properties["DISCOVERER"] = m_fnpd.ToString();
            properties["SIEVE_PROTEOMICS"] = LicenseWrapper.Instance.CheckLicensedExpire();
            wizard.SetProperties(properties);
            wizard.ShowDialog();
            // The order below matters. `databasename` is set first because `OpenDB` reads it.
            // `OpenDB` then replaces `_dbconn`. `setRAF` and `setRunState` both read and write
            // through that new connection.
            if (wizard.IsOK)
            {
                this.tabControlAdvTopNav.Refresh();
                databasename = wizard.DatabaseName;
                config = wizard.Configuration;
                wizard.SetProperties(properties);

                OpenDB();

                // The INI path is the database path with ".sdb" replaced by ".ini", so "run1.sdb"
                // becomes "run1.ini". A feature counts as licensed when its check returns anything
                // greater than -2, so -1 still enables it.
                config.setProperty("INIFILE", wizard.DatabaseName.Replace(".sdb", ".ini"));
                config.IsViewerLicensed = (LicenseWrapper.Instance.CheckLicensedExpireByFeature("SIEVE_VIEWER") > -2);
                config.IsCoreLicensed = (LicenseWrapper.Instance.CheckLicensedExpireByFeature("SIEVE_CORE") > -2);

                InitializeSettings();
                setRAF(wizard.RawFileAnalyzers);
                setRunState();
                // This tab choice runs after `setRunState`, so it overrides whatever tab that
                // method selected.
                if (config.Algorithm == Experiment.AlgorithmTypes.XIC) { this.tabControlAdvTopNav.SelectedTab = this.tabPageAdvCEProcess; }
                else { this.tabControlAdvTopNav.SelectedTab = this.tabProcess; }
                this.saveAsMenuItem.Enabled = true;
                this.saveExperimentTemplateToolStripMenuItem.Enabled = true;
                this.tabPageAdvRawView.TabEnabled = false;
                this.viewExperimentLogFileToolStripMenuItem.Enabled = true;

                // The temp directory is optional. When it is set, it is created if missing and the
                // logger is switched to a file appender there. Any failure is only logged, and the
                // new experiment stays open.
                if (config.GetProperty("TMPDIR") != null)
                {
                    try
                    {
                        DirectoryInfo tmpdir = new DirectoryInfo(config.GetProperty("TMPDIR"));
                        if (!tmpdir.Exists)
                        {
                            tmpdir.Create();
                        }
                        Logger.Instance.Initialize("FileAppender", tmpdir.FullName);
                        Logger.Instance.Info("Log file initialized for " + config.Name + " in directory " + tmpdir.FullName);
                        this.viewExperimentLogFileToolStripMenuItem.Enabled = true;
                    }
                    catch (Exception err)
                    {
                        Logger.Instance.Error(err.Message);
                    }
                }
            }
            else
            {
                // Nothing from the wizard is applied here, so the previous experiment, connection
                // and UI remain as they were.
                MessageBox.Show("Experiment definition wizard did not complete successfully.");
            }
        }

        /// <summary>
        /// Stores each analyzer's acquisition metadata through `addRawMeat` on the current
        /// `_dbconn`, so `OpenDB` must have run first. A null list does nothing. An analyzer whose
        /// write throws is skipped silently, and the remaining files are still written.
        /// </summary>
        private void setRAF(ArrayList rafs)
        {
            if (rafs == null)
            {
                return;
            }
            PopulateFrame pf = new PopulateFrame(_dbconn);
            foreach (RawFileAnalyzer raf in rafs)
            {
                try
                {
                    pf.addRawMeat(raf.FileName, raf.SWVersion, raf.Instrument,
                        raf.Resolution.ToString(), raf.FirstScan, raf.LastScan,
                        raf.TStart, raf.TStop, raf.FullScans, raf.MS2Scans,
                        raf.AvgIntensity,
                        raf.Charges, raf.FullScanSpacing,
                        raf.MS1FTMSInjection, raf.MSnFTMSInjection,
                        raf.MS1ITMSInjection, raf.MSnITMSInjection,
                        raf.InstMethod);
                }
                catch { }
            }
        }

        /// <summary>
        /// Opens the database connection
        /// </summary>
        private void OpenDB()
        {
            // Any existing connection is closed and dropped first, so the form holds at most one
            // open database. If the open fails, `_dbconn` stays null and the exception goes to the
            // caller. The window title is updated only on success.
            if (_dbconn != null)
            {
                _dbconn.Close();
                _dbconn = null;
            }
            _dbconn = CreateDB.OpenDB(databasename);
            if (_dbconn == null)
            {
                throw new InvalidOperationException("Unable to connect to database \"" + databasename + "\"");
            }
            SetAppWindowText(databasename);
        }

        /// <summary>
        /// W/R/T the 'File' menu, this is the Exit handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExitClick(object sender, System.EventArgs e)
        {
            // Closes the database before the form so the connection is released on exit.
            if (_dbconn != null)
            {
                _dbconn.Close();
            }
            this.Close();
        }
        
        /// <summary>
        /// W/R/T the 'Run Workflow' button.  Disables all other actions. 
        /// Performed before moving on to RPManager.
        /// </summary>
        /// <returns>true if the workflow may run</returns>
        private bool SetForRunning()
        {
            // Runs the license and raw file checks before the workflow starts. It returns false on
            // a license result below -1. It also returns false when `RawFileCheck` returns a
            // non-empty message; in that case `setRunState` restores the normal controls.
            if (LicenseWrapper.Instance.CheckLicensedExpire() < -1)
            {
                MessageBox.Show("The SIEVE license has expired.  Please update your license and then retry your analysis.");
                return false;
            }

            Validator validator = new Validator(config);
            string validationMessage = validator.RawFileCheck();
            if (!validationMessage.Equals(""))
            {
                MessageBox.Show(validationMessage, "Raw file validation error");
                setRunState();
                return false;
            }

            // On success every run button, parameter grid and experiment menu is locked. Nothing
            // here re-enables them; that happens the next time `setRunState` runs.
            this.alignControl.RPEnable = false;
            this.frameControl.RPEnable = false;
            this.searchControl.RPEnable = false;
            //new adv controls
            this.alignControlCE.RPEnable = false;
            this.ceControlPanelExtract.RPEnable = false;
            this.searchControlCE.RPEnable = false;
            this.buttonRunAll.Enabled = false;
            this.buttonAdvCERunWorkflow.Enabled = false;
            this.propertyGridParams.Enabled = false;
            this.propertyGridCE.Enabled = false;
            this.buttonRunAll.BackColor = Color.LightGray;
            this.buttonAdvCERunWorkflow.BackColor = Color.LightGray;

            this.newExperimentToolStripMenuItem.Enabled = false;
            this.createNexExperimentFromXMLTemplateToolStripMenuItem.Enabled = false;
            this.openExistingExperimentToolStripMenuItem.Enabled = false;
            this.tabAnalysis.TabEnabled = false;
            this.saveAsMenuItem.Enabled = false;
            this.saveExperimentTemplateToolStripMenuItem.Enabled = false;
            this.tabPageAdvRawView.TabEnabled = false;
            // Plays "finish.wav" from the startup folder if it exists, then reports that the run
            // may proceed.
            playSimpleSound("finish");
            return true;
        }

        /// <summary>
        /// Open existing experiment event...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenExistingExp(object sender, EventArgs e)
        {
            // A cancelled dialog leaves `FileName` empty, so nothing changes.
            OpenFileDialog filedlg = new OpenFileDialog();
            filedlg.Multiselect = false;
            filedlg.Filter = "SIEVE Database File|*.sdb";
            filedlg.ShowDialog();
            if (filedlg.FileName.Equals("")) return;
            try
            {
                // The CLOSE event is raised with all step flags false, against the current
                // connection and config, so other views shut down before the new database replaces
                // them.
                SIEVEEventObj obj = new SIEVEEventObj(SIEVEEventObj.EvtType.CLOSEALL, _dbconn, ref config);
                obj.IsSearched = false;
                obj.IsFramed = false;
                obj.IsAligned = false;
                obj.SQLConn = _dbconn;
                obj.Config = config;
                RaiseEvent(EventT.CLOSE, obj); // close other enabled UI's

                OpenExistingExperiment(filedlg.FileName, false);
            }
            catch (Exception ex)
            {
                // On any failure the menus below are left untouched, because the method returns
                // before reaching them.
                MessageBox.Show("Unable to open experiment " + filedlg.FileName + ": " + ex.Message);
                return;
            }
            this.saveAsMenuItem.Enabled = true;
            this.saveExperimentTemplateToolStripMenuItem.Enabled = true;
            this.tabPageAdvRawView.TabEnabled = false;
            this.viewExperimentLogFileToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Open an existing experiment
        /// </summary>
        /// <param name="fn">sdb file to load</param>
        /// <param name="useCurrentConfig">whether or not to update the DB with new EID's and such</param>
        private void OpenExistingExperiment(string fn, bool useCurrentConfig = false)
        {
            // Throws `FileNotFoundException` when the file is missing. `databasename` must be set
            // before `OpenDB`, since `OpenDB` opens whatever that field names.
            FileInfo f = new FileInfo(fn);
            if (!f.Exists)
            {
                throw new FileNotFoundException("The SIEVE database \"" + fn +
                    "\" does not exist.");
            }

            databasename = f.FullName;
            OpenDB();
            PopulateFrame pf = new PopulateFrame(_dbconn);
            String dbVer = pf.DBVersion();

            // A schema mismatch only logs warnings, and opening continues. One older tag is
            // migrated in place. `dbVer` is not re-read after the migration, so that file also
            // reaches the final branch and logs the incompatibility warning.
            if (!dbVer.Equals(DBVERSION))
            {
                if (dbVer.Equals("80725A"))
                {
                    Logger.Instance.Warn("Updating SIEVE results file to new file format in database \"" +
                                databasename + "\"");
                    Schema80725Ato90909AUpdate();
                }
                if (dbVer.Equals("90909A"))
                {
                    Logger.Instance.Warn("The schema of SIEVE database \"" + databasename +
                    "\" is incompatible with the current version of SIEVE. You must rerun the full SIEVE workflow.");
                }
                else
                {
                    Logger.Instance.Warn("The schema of SIEVE database \"" + databasename +
                    "\" is incompatible with the current version of SIEVE.");
                }
            }
            int eid = pf.getEID(fn);

            // With `useCurrentConfig` the in-memory configuration is kept. In batch mode, when
            // framing is requested without alignment, Search and Frame are reset to NOTDONE so
            // those steps run again.
            if (useCurrentConfig)
            {
                if ((m_batch) && (!CommandLineArgs.Align) && (CommandLineArgs.Frame))
                {
    				pf.setProjectState("Search", "NOTDONE");
                    pf.setProjectState("Frame", "NOTDONE");
                }
            }
            else
            {
                // Otherwise the configuration comes from the XML stored in the database. If none
                // is stored, the connection is closed, the title is cleared and the method
                // returns.
                string newConfig = pf.getSIEVEParameters();
                if (newConfig == null)
                {
                    MessageBox.Show("Unable to obtain SIEVE parameters from the database. Abort.");
                    _dbconn.Close();
                    SetAppWindowText(null);
                    return;
                }

                // `config` is replaced before parsing. A parse error shows a message and returns,
                // with the connection still open and no views notified.
                config = Experiment.Instance(true);
                try
                {
                    config.loadFromXml(newConfig);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Experiment parameters are corrupt. " + ex.Message);
				    return;	
                }
            }

            // Navigation stays disabled while settings, logging and views are set up. It is
            // re-enabled only after the OPEN event has been raised.
            this.tabControlAdvTopNav.Enabled = false;
            InitializeSettings();
            // The temp folder sits beside the database and is named after it, so "data/run1.sdb"
            // gives "data/run1_tmp". It is stored as TMPDIR.
            string tmpdir = f.DirectoryName + "/" + Path.GetFileNameWithoutExtension(f.FullName) + "_tmp";

            config.setProperty("TMPDIR", tmpdir);
            if (tmpdir != null)
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(tmpdir);
                    if (!di.Exists)
                    {
                        di.Create();
                    }
                    // Logging is redirected into the temp folder. A failure to create or use it is
                    // logged and does not stop the open.
                    Logger.Instance.Initialize("FileAppender", di.FullName);
                    Logger.Instance.Info("Opened experiment " + config.Name + " in " + f.FullName);
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex.Message);
                }
            }

            this.viewExperimentLogFileToolStripMenuItem.Enabled = true;
            // `DoEvents` lets the form repaint after building the filtered frames and before the
            // views are notified.
            pf.createFilteredFrames();
            Application.DoEvents();
            // XIC experiments take their framed state from the EXTRACT step instead of Frame.
            // Views are told the data is framed when the state is DONE or MERGE.
            string framestate = pf.getProjectState("Frame");
            if (config.Algorithm == Experiment.AlgorithmTypes.XIC)
                framestate = pf.getProjectState("EXTRACT");
            SIEVEEventObj evtobj = new SIEVEEventObj(SIEVEEventObj.EvtType.CREATE, _dbconn, ref config);
            evtobj.IsFramed = (framestate.Equals("DONE") || framestate.Equals("MERGE"));
            evtobj.EventType = SIEVEEventObj.EvtType.CREATE;
            RaiseEvent(EventT.OPEN, evtobj);

            this.tabControlAdvTopNav.Enabled = true;
            setRunState();
            if (config.Algorithm == Experiment.AlgorithmTypes.XIC) { this.tabControlAdvTopNav.SelectedTab = this.tabPageAdvCEProcess; }
            else { this.tabControlAdvTopNav.SelectedTab = this.tabProcess; }
            Application.DoEvents();

            // INI path and feature license flags are set last, after the views have already
            // received the configuration through the OPEN event.
            config.setProperty("INIFILE", f.FullName.Replace(".sdb", ".ini"));
            config.IsViewerLicensed = (LicenseWrapper.Instance.CheckLicensedExpireByFeature("SIEVE_VIEWER") > -2);
            config.IsCoreLicensed = (LicenseWrapper.Instance.CheckLicensedExpireByFeature("SIEVE_CORE") > -2);
        }

        /// <summary>
        /// Routes all six step controls to the single `Signal_ControlEvent` handler. Each call adds
        /// another subscription, so calling this twice would run the handler twice per event.
        /// </summary>
        private void InitializeControlWidgets()
        {
            this.alignControl.ControlEvent += new ControlWidget.ControlWidgetEventHandler(Signal_ControlEvent);
            this.frameControl.ControlEvent += new ControlWidget.ControlWidgetEventHandler(Signal_ControlEvent);
            this.searchControl.ControlEvent += new ControlWidget.ControlWidgetEventHandler(Signal_ControlEvent);
            //new adv control
            this.ceControlPanelExtract.ControlEvent += new ControlWidget.ControlWidgetEventHandler(Signal_ControlEvent);
            this.alignControlCE.ControlEvent += new ControlWidget.ControlWidgetEventHandler(Signal_ControlEvent);
            this.searchControlCE.ControlEvent += new ControlWidget.ControlWidgetEventHandler(Signal_ControlEvent);
        }

        private void playSimpleSound(string sound)
        {
            // Looks for "<sound>.wav" in the application's startup folder. A missing file is
            // ignored silently. `SoundPlayer.Play` returns without waiting for playback to finish.
            FileInfo f = new FileInfo(Application.StartupPath + "/" + sound + ".wav");
            if (!f.Exists) return;

            SoundPlayer player = new SoundPlayer(f.FullName);
            player.Play();
        }

        /// <summary>
        /// Updates the UI to match the state of the project steps
        /// </summary>
        private void setRunState()
        {
            // Reads the stored state of the five workflow steps. `_dbconn` must already be open.
            PopulateFrame pf = new PopulateFrame(_dbconn);
            pf.getEID("");

			string alignState = pf.getProjectState("TimeAlign");
			string frameState = pf.getProjectState("Frame");
			string searchState = pf.getProjectState("Search");

            string extractState = pf.getProjectState("EXTRACT");
            string analyzeState = pf.getProjectState("ANALYZE");


            // Under XIC the extract state stands in for the frame state in both the tab check and
            // the frame switch below.
            if (config.Algorithm == Experiment.AlgorithmTypes.XIC)
                frameState = extractState;

            // These tab flags are provisional. Analysis and Alignment are forced off again further
            // down and re-enabled only by the state switches.
            tabProcess.TabEnabled = true;
            tabAnalysis.TabEnabled = (frameState.ToUpper().Equals("DONE") || (extractState.ToUpper().Equals("DONE")));
            tabAlignment.TabEnabled = alignState.ToUpper().Equals("DONE");
            // The protein report tab is shown only for proteomics experiments and the network
            // search tab only for network targets. Both are hidden when the search source is
            // LOOKUP, which shows the lookup tab instead.
            tabPageProtRep.TabVisible = (config.ExperimentTarget == Experiment.ExpTarget.PROTEOMICS) &&
                    (config.SearchSource != Experiment.SearchType.LOOKUP);
            tabPageProtRep.TabEnabled = (config.ExperimentTarget == Experiment.ExpTarget.PROTEOMICS) &&
                    (config.SearchSource != Experiment.SearchType.LOOKUP);
            tabPageAdvChemSpi.TabVisible = (config.ExperimentTarget == Experiment.ExpTarget.METABONETWORK) &&
                    (config.SearchSource != Experiment.SearchType.LOOKUP);
            tabPageAdvChemSpi.TabEnabled = (config.ExperimentTarget == Experiment.ExpTarget.METABONETWORK) &&
                    (config.SearchSource != Experiment.SearchType.LOOKUP);
            tabPageAdvMZLookup.TabVisible = (config.SearchSource == Experiment.SearchType.LOOKUP);

            #region process control

            // Baseline before the switches: everything runnable is enabled and styled as active.
            // Each switch below then narrows or extends this from its step state.
            buttonRunAll.Enabled = true;
            buttonAdvCERunWorkflow.Enabled = true;
            this.propertyGridParams.Enabled = true;
            this.propertyGridCE.Enabled = true;


            this.newExperimentToolStripMenuItem.Enabled = true;
            this.createNexExperimentFromXMLTemplateToolStripMenuItem.Enabled = true;
            this.openExistingExperimentToolStripMenuItem.Enabled = true;
            this.saveAsMenuItem.Enabled = true;
            this.saveExperimentTemplateToolStripMenuItem.Enabled = true;
            this.tabPageAdvRawView.TabEnabled = false;
            buttonRunAll.BackColor = Color.SteelBlue;
            buttonAdvCERunWorkflow.BackColor = Color.SteelBlue;
            this.toolStripMenuItemPDImport.Enabled = false;
            this.tabAnalysis.TabEnabled = false;
            this.tabAlignment.TabEnabled = false;

            // The sound starts as "finish", and any step in NOTDONE switches it to "start". For
            // example, align DONE with frame NOTDONE plays "start".
            string sound = "finish";
            #region align off

            // These switches compare the exact strings "DONE" and "NOTDONE" without the case
            // folding used above. Any other value keeps the baseline. Later switches override
            // earlier ones: align DONE selects the Alignment tab, but frame DONE later selects
            // Analysis.
            switch (alignState)
            {
                case "DONE":
                    this.tabAnalysis.TabEnabled = true;
                    this.tabAlignment.TabEnabled = true;
                    this.radioButtonWFAlign.Enabled = true;
                    this.radioButtonWFFrame.Enabled = true;
                    this.radioButtonWFID.Enabled = false;
                    this.radioButtonWFFrame.Checked = true;
                    this.tabControlAdvTopNav.SelectedTab = this.tabAlignment;
                    //new adv control alignment off
                    this.radioButtonAdvCEWorkflowExtract.Enabled = true;
                    this.radioButtonAdvCEWorkflowID.Enabled = false;
                    break;
                case "NOTDONE":
                    this.radioButtonWFAlign.Enabled = true;
                    this.radioButtonWFFrame.Enabled = false;
                    this.radioButtonWFID.Enabled = false;
                    this.radioButtonWFAlign.Checked = true;
					this.radioButtonAdvCEWorkflowAnalyze.Checked = true;
					//new adv control alignment off
					this.radioButtonAdvCEWorkflowID.Enabled = false;
                    this.radioButtonAdvCEWorkflowExtract.Enabled = false;
                    this.frameControl.RPEnable = false;
                    sound = "start";
                    break;
            }

            #endregion
            #region extract (advanced experiment control tab)


            // The extract step drives the radio buttons of the advanced workflow panel. DONE
            // enables the analyze option and checks it.
            switch (extractState)
            {
                case "DONE":
                    this.tabAnalysis.TabEnabled = true;
                    this.radioButtonAdvCEWorkflowAnalyze.Enabled = true;
                    this.radioButtonAdvCEWorkflowExtract.Enabled = true;
                    this.radioButtonAdvCEWorkflowID.Enabled = false;
                    this.radioButtonAdvCEWorkflowAnalyze.Checked = true;
                    break;
                case "NOTDONE":
                    this.radioButtonAdvCEWorkflowExtract.Checked = true;
                    this.radioButtonAdvCEWorkflowID.Enabled = false;
                    this.radioButtonAdvCEWorkflowExtract.Enabled = true;
                    sound = "start";
                    break;
            }
            #endregion
            #region id (advanced experiment control tab)


            // A finished analyze step selects the Analysis tab with component details. It also
            // enables every advanced workflow option and checks ID.
            switch (analyzeState)
            {
                case "DONE":
                    this.tabAnalysis.TabEnabled = true;
                    this.tabControlAdvTopNav.SelectedTab = this.tabAnalysis;
					this.tabControlAdvReport.SelectedTab = this.tabPageAdvComponentDetails;
					this.radioButtonAdvCEWorkflowAnalyze.Enabled = true;
                    this.radioButtonAdvCEWorkflowExtract.Enabled = true;
                    this.radioButtonAdvCEWorkflowID.Enabled = true;
                    this.radioButtonAdvCEWorkflowID.Checked = true;
                    break;
                case "NOTDONE":
                    sound = "start";
                    break;
            }
            #endregion
            #region frame

            // Frame DONE unlocks identification and the import menu and selects the frame details
            // report.
            switch (frameState)
            {
                case "DONE":
                    this.tabAnalysis.TabEnabled = true;
                    this.tabAlignment.TabEnabled = true;
                    this.radioButtonWFAlign.Enabled = true;
                    this.radioButtonWFFrame.Enabled = true;
                    this.radioButtonWFID.Enabled = true;
                    this.radioButtonWFID.Checked = true;
                    this.toolStripMenuItemPDImport.Enabled = true;
                    this.tabControlAdvReport.SelectedTab = this.tabPageFrameDetails;
                    this.tabControlAdvTopNav.SelectedTab = this.tabAnalysis;
                    this.tabAnalysis.TabEnabled = true;
                    break;
                case "NOTDONE":
                    this.toolStripMenuItemPDImport.Enabled = false;
                    sound = "start";
                    break;
            }
            #endregion
            #region search (simple)


            // A finished search picks the report tab that matches the search source and enables
            // every workflow option in both panels. Only the LOOKUP source also enables its tab
            // here.
            switch (searchState)
            {
                case "DONE":
                    switch (config.SearchSource)
                    {
                        case Experiment.SearchType.FIONA:
                            {
                                this.tabControlAdvReport.SelectedTab = this.tabPageFrameDetails;

                                break;
                            }
                        case Experiment.SearchType.SEQUEST:
                            {
                                this.tabControlAdvReport.SelectedTab = this.tabPageProtRep;

                                break;
                            }
                        case Experiment.SearchType.CHEMSPIDER:
                            {
                                this.tabControlAdvReport.SelectedTab = this.tabPageAdvChemSpi;
                                break;
                            }
                        case Experiment.SearchType.LOOKUP:
                            {
                                this.tabControlAdvReport.SelectedTab = this.tabPageAdvMZLookup;
                                this.tabPageAdvMZLookup.TabEnabled = true;
                                break;
                            }
                    }

                    this.tabAnalysis.TabEnabled = true;
                    this.radioButtonWFAlign.Enabled = true;
                    this.radioButtonWFFrame.Enabled = true;
                    this.radioButtonWFID.Enabled = true;
                    this.radioButtonWFID.Checked = true;
                    //new adv control analysis
                    this.radioButtonAdvCEWorkflowAnalyze.Enabled = true;
                    this.radioButtonAdvCEWorkflowExtract.Enabled = true;
                    this.radioButtonAdvCEWorkflowID.Enabled = true;
                    this.toolStripMenuItemPDImport.Enabled = true;
                    this.radioButtonAdvCEWorkflowID.Checked = true;
                    break;
                case "NOTDONE":
                    this.radioButtonWFAlign.Enabled = true;
                    sound = "start";
                    break;
            }

            #endregion
            #endregion
            #region disable the 'run workflow' button if/when needed

            // When `VALID` is false, every run, save, export and update control is locked
            // regardless of the step states above.
            if (!VALID)
            {
                this.buttonRunAll.Enabled = false;
                this.buttonAdvCERunWorkflow.Enabled = false;
                this.newExperimentToolStripMenuItem.Enabled = false;
                this.createNexExperimentFromXMLTemplateToolStripMenuItem.Enabled = false;
                this.buttonAdvExport.Enabled = false;
                this.buttonAdvUpdate.Enabled = false;
                this.buttonAdvCEUpdate.Enabled = false;
                this.saveAsMenuItem.Enabled = false;
                this.saveExperimentTemplateToolStripMenuItem.Enabled = false;
                this.tabPageAdvRawView.TabEnabled = false;
                this.toolStripMenuItemPDImport.Enabled = false;

                alignControl.RPEnable = false;
                frameControl.RPEnable = false;
                searchControl.RPEnable = false;
                alignControlCE.RPEnable = false;
                ceControlPanelExtract.RPEnable = false;
                searchControlCE.RPEnable = false;
            }
            #endregion

            // Title, hidden raw view tab, repaint and sound run last, so they apply whatever the
            // switches decided.
            SetAppWindowText(databasename);
            this.tabPageAdvRawView.TabVisible = false;
            this.Refresh();
            playSimpleSound(sound);
        }

        /// <summary>
        /// Shows the parameter adjustment dialog and stores the parameters in the database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAdjustParameters(object sender, EventArgs e)
        {
            // The dialog is given `config` itself, so its edits land on that object. The
            // parameters are written back after every close, whatever button the user chose, as
            // XML inside a transaction. Any exception is shown to the user.
            ParameterAdjust adjust = new ParameterAdjust();
            adjust.Parameters = config;
            adjust.ShowDialog();
            try
            {
                PopulateFrame pf = new PopulateFrame(_dbconn);
                pf.BeginTransaction();
                pf.setSIEVEParameters(config.toXML());
                pf.CommitTransaction();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Enables and highlights both update buttons, but only while `VALID` is true.
        /// </summary>
        private void OnPropertyChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (VALID)
            {
                this.buttonAdvUpdate.Enabled = true;
                this.buttonAdvUpdate.BackColor = Color.SteelBlue;
                this.buttonAdvCEUpdate.Enabled = true;
                this.buttonAdvCEUpdate.BackColor = Color.SteelBlue;
            }
        }

        /// <summary>
        /// Saves the edited parameters and raw files to the database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParamUpdate(object sender, EventArgs e)
        {
            // `result` stays None unless `configcopy` is dirty. The OK/Cancel answer does not stop
            // the save; it only decides whether the dirty flags are cleared at the end.
            DialogResult result = DialogResult.None;
            if (configcopy.IsDirty)
            {
                result = MessageBox.Show("Raw file parameters have changed significantly. Please re-Align & Frame to avoid inconsistencies. ",
                    "Data have changed significantly", MessageBoxButtons.OKCancel);
            }
            PopulateFrame pf = new PopulateFrame(_dbconn);

            // Compares every pair of raw files, using the hash code to skip an item compared with
            // itself. For example, two files both with ID 3 abort the update before anything is
            // written.
            foreach (Rawfile first in configcopy.Rawfiles)
            {
                foreach (Rawfile second in configcopy.Rawfiles)
                {
                    if (first.GetHashCode() != second.GetHashCode() && first.ID == second.ID)
                    {
                        MessageBox.Show("Duplicate RawFile IDs found for rawfiles: " + first.Name + " and " +
                            second.Name + ". Configuration not saved.");
                        return;
                    }
                }
            }

            // The parameters are written from the edited configcopy, which then replaces config. The
            // raw file table is then rebuilt from the new config.
            pf.setSIEVEParameters(configcopy.toXML());
            // From here `config` and `configcopy` are the same object, so flag changes on one show
            // on the other.
            config = configcopy;
            pf.deleteAllRawFilesFromDatabase();

            // Raw file rows are re-added with indices 0, 1, 2 and so on in list order. The stored
            // index follows list position, not `raw.ID`.
            int index = 0;
            foreach (Rawfile raw in config.Rawfiles)
            {
                pf.AddRawFile(index++, raw.Name, raw.Color.ToString(), raw.Condition, raw.Subject,
                    raw.TrendPoint, raw.Replicate.ToString());
            }

            try
            {
                // A valid target wizard maps its chosen column indices to header names, leaves the
                // single RT column blank and saves the table as "FrameTargets". Seeds are cleared
                // only when the seed file is an empty string; null leaves them alone. Errors are
                // only logged as warnings.
                if (FrameTargetWizard.Valid)
                {
                    FrameTargetManager targets = new FrameTargetManager(_dbconn);
                    targets.MZColumn = FrameTargetWizard.Headers[FrameTargetWizard.MZColumn];
                    targets.RTColumn = string.Empty;
                    targets.RTStartColumn = FrameTargetWizard.Headers[FrameTargetWizard.RTStartCol];
                    targets.RTStopColumn = FrameTargetWizard.Headers[FrameTargetWizard.RTStopCol];
                    targets.Save(FrameTargetWizard.Table, "FrameTargets");
                }
                else if (config.FrameSeedFile != null && config.FrameSeedFile.Equals(string.Empty))
                {
                    FrameTargetManager targets = new FrameTargetManager(_dbconn);
                    targets.ClearSeeds();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Warn("Saving frame targets", ex);
            }

            try
            {
                // Perfect pairs follow the same rule: save from a valid wizard, clear the table
                // only for an empty-string setting, and log any failure as a warning.
                if (PerfectPairWizard.Valid)
                {
                    PerfectPairManager pairs = new PerfectPairManager();
                    pairs.SaveToDB(PerfectPairWizard.Pairs, PerfectPairWizard.TimeWindow, PerfectPairWizard.MassPPM,
                        PerfectPairWizard.AssumedCharge, PerfectPairWizard.MaxCharge);
                }
                else if (config.PerfectPair != null && config.PerfectPair.Equals(string.Empty))
                {
                    PerfectPairManager pairs = new PerfectPairManager();
                    pairs.ClearTable();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Warn("Saving perfectpairs", ex);
            }

            try
            {
                // The K-means value is saved on every update, whatever the wizard state. A failure
                // is logged and does not stop the remaining steps.
                KMeansManager kmeans = new KMeansManager();
                kmeans.SaveToDB(KMeansWizard.K);
            }
            catch (Exception ex)
            {
                Logger.Instance.Warn("Saving KMeans", ex);
            }

            // The dirty flags are cleared only when the data had changed significantly and the
            // user confirmed with OK.
            if (configcopy.IsDirty && result == DialogResult.OK)
            {
                config.IsDirty = false;
                configcopy.IsDirty = false;
            }
            // The raw file editor is pointed at the saved configuration, which is now also
            // `config`. The experiment is marked as modified.
            RawFileEditorController.config = configcopy;
            config.isModified = true;
        }

        /// <summary>
        /// Shows the settings dialog and copies the new settings into the experiment
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSettings(object sender, EventArgs e)
        {
            // Settings are reloaded from the settings store after the dialog closes. Only when the
            // dialog reports OK and an experiment is loaded are four values copied into `config`
            // as strings. Booleans become "1" or "0", so SMOOTH set to true stores "1".
            SIEVESettings settings = new SIEVESettings();
            settings.ShowDialog();
            Properties.Settings.Default.Reload();
            Properties.Settings.Default.WORKPATH.ToString();
            if (settings.IsOK && config != null)
            {
                config.setProperty("SEQUESTEXE", Properties.Settings.Default.SEQUESTEXE);
                config.setProperty("CPUS", Properties.Settings.Default.CPUS.ToString());
                config.setProperty("SMOOTH", Properties.Settings.Default.SMOOTH ? "1" : "0");
                config.setProperty("USEPROXY", Properties.Settings.Default.USEPROXY ? "1" : "0");
            }
        }

        #endregion
    }
}
