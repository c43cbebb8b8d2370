/*
 * Menu and button handlers for the main SIEVE form, sharing its experiment settings (config), the
 * open database connection (_dbconn) and that database's path (databasename). Some handlers start
 * helper programs from the application folder. Others save the settings as XML, copy the open
 * database under a new name, or create a new database from a template. The rest import search
 * reports, re-run annotation, or edit peak detection settings kept in the application settings.
 * Handlers that write to the database first check that _dbconn is set, so they do nothing when no
 * experiment is open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using DBAccess;
using ExperimentDefinitionWizard;
using Fiona.Commons;
using Fiona.Engine;
using log4net;
using Syncfusion.Windows.Forms;
using System.Xml;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using SIEVE.Commons;
using System.Xml.Schema;
using System.Data;
using System.Data.Common;
using SIEVE.Data;
using SIEVE.ControlLibrary.Annotators;
using SIEVE.ControlLibrary;

namespace Fiona
{
    public partial class Fiona : Office2007Form, IComponentSource, IFilterSink, IFilterSource
    {
        #region Public Types
        /// <summary>
        /// Kinds of event passed to RaiseEvent; OnPDImport raises OPEN once an import completes.
        /// </summary>
        public enum EventT
        {
            OPEN,
            CLOSE,
            FRAME,
            FILTER,
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sets the batch flag and greys out both run buttons before SetForRunning is checked, so a
        /// false result returns with them already set.
        /// </summary>
        private void OnRunAll(object sender, EventArgs e)
        {
            _runall = true;
            config.setProperty("BATCH", "1");
            buttonRunAll.Enabled = false;
            buttonAdvCERunWorkflow.Enabled = false;
            buttonRunAll.BackColor = Color.LightGray;
            buttonAdvCERunWorkflow.BackColor = Color.LightGray;

            if (!SetForRunning())
            {
                return;
            }

            // Each radio button is tested on its own, so every checked option runs its control, in
            // the order align, frame, search (or extract, analyze, ID for CAEK).
            if (config.Algorithm == Experiment.AlgorithmTypes.SIEVE)
            {
                if (radioButtonWFAlign.Checked == true)
                {
                    this.alignControl.Run();
                }

                if (radioButtonWFFrame.Checked == true)
                {
                    this.frameControl.Run();
                }

                if (radioButtonWFID.Checked == true)
                {
                    this.searchControl.Run();
                }
            }

            if (config.Algorithm == Experiment.AlgorithmTypes.CAEK)
            {
                if (radioButtonAdvCEWorkflowExtract.Checked == true)
                {
                    this.alignControlCE.Run();
                }

                if (radioButtonAdvCEWorkflowAnalyze.Checked == true)
                {
                    this.ceControlPanelExtract.Run();
                }

                if (radioButtonAdvCEWorkflowID.Checked == true)
                {
                    this.searchControlCE.Run();
                }
            }
        }


        /// <summary>
        /// Starts the merge tool from the startup folder without a shell, window or redirected
        /// output, and does not wait for it. A start failure, such as a missing executable, is
        /// reported in a message box.
        /// </summary>
        private void OnFractionMerge(object sender, EventArgs e)
        {
            try
            {
                Process proc = new Process();
                proc.EnableRaisingEvents = false;
                proc.StartInfo.FileName = Application.StartupPath + "/SIEVEMerge.exe";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardError = false;
                proc.StartInfo.RedirectStandardOutput = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
            }
            catch (Exception x)
            {
                MessageBox.Show("Trouble launching SIEVE Fraction Merger: " + x.Message);
            }
        }


        /// <summary>
        /// Writes the current settings, as produced by config.toXML, to a template file the user
        /// picks, proposing config.Name plus ".sxml" as the file name.
        /// </summary>
        private void OnExportParams(object sender, EventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();

            sf.DefaultExt = ".sxml";
            sf.Filter = "SIEVE template file (*.sxml)|*.sxml|XML File|*.xml|All files|*.*";
            sf.FileName = config.Name + ".sxml";
            sf.OverwritePrompt = true;
            sf.Title = "Save SIEVE Parameters";
            sf.ValidateNames = true;
            sf.CreatePrompt = false;
            sf.ShowHelp = false;
            sf.CheckFileExists = false;
            sf.OverwritePrompt = true;

            // A cancel writes nothing, even with a file name prefilled from config.Name.
            if (sf.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // An empty file name also writes nothing.
            if (sf.FileName.Equals(""))
            {
                return;
            }

            string s = config.toXML();
            FileInfo f = new FileInfo(sf.FileName);
            try
            {
                // An existing file is deleted first. If the write then fails, the old file is gone
                // and the error is reported.
                if (f.Exists)
                {
                    f.Delete();
                }
                XmlTextWriter w = new XmlTextWriter(f.FullName, null);
                w.Formatting = Formatting.Indented;
                // WriteRaw copies the string as it is, so the Indented setting does not change its
                // layout.
                w.WriteRaw(s);
                w.Close();
            }
            catch (Exception x)
            {
                MessageBox.Show("Unable to save SIEVE parameters to " + f.FullName + ": " + x.Message);
            }
        }

        private void OnAbout(object sender, EventArgs e)
        {
            AboutBox dlg = new AboutBox();
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Opens the portal address through the shell's default handler.
        /// </summary>
        private void OnOpenWebPortal(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://portal.example/");
        }

        /// <summary>
        /// Starts the raw file analyzer in the same way as the merge tool, and reports a start
        /// failure the same way.
        /// </summary>
        private void OnOpenRawMeat(object sender, EventArgs e)
        {
            try
            {
                Process proc = new Process();
                proc.EnableRaisingEvents = false;
                proc.StartInfo.FileName = Application.StartupPath + "/RawMeat.exe";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardError = false;
                proc.StartInfo.RedirectStandardOutput = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
            }
            catch (Exception x)
            {
                MessageBox.Show("Trouble launching RawMeat raw file analyzer: " + x.Message);
            }
        }


        /// <summary>
        /// Swaps the edited copy in as the active settings and enables both update buttons. When a
        /// database is open, it also stores the new settings there as XML.
        /// </summary>
        private void OnPropertyGridObjectChanged(object sender, EventArgs e)
        {
            config = configcopy;
            buttonAdvUpdate.Enabled = true;
            buttonAdvUpdate.BackColor = Color.LightGray;
            buttonAdvCEUpdate.Enabled = true;
            buttonAdvCEUpdate.BackColor = Color.LightGray;
            if (_dbconn != null)
            {
                PopulateFrame pf = new PopulateFrame(_dbconn);
                pf.setSIEVEParameters(config.toXML());
            }
        }

        /// <summary>
        /// Selection changes, key presses and region changes in the grid all send null arguments to
        /// OnPropertyChanged.
        /// </summary>
        private void OnPropertyGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            OnPropertyChanged(null, null);
        }

        /// <summary>
        /// Checks all settings together. Any error text is shown, and setting e.Cancel keeps focus
        /// in the grid until the errors are corrected.
        /// </summary>
        private void OnPropertyGridValidating(object sender, CancelEventArgs e)
        {
            Validator v = new Validator(config);
            String errs = v.ValidateAll();
            if (!errs.Equals(""))
            {
                MessageBox.Show(errs);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Saves the experiment under a new name by copying the open database file and then
        /// reopening from the copy.
        /// </summary>
        private void OnSaveAs(object sender, EventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog();
            sf.DefaultExt = ".sdb";

            sf.CheckFileExists = false;
            sf.Filter = "SIEVE Database File|*.sdb";
            sf.Title = "Save As...";
            sf.AddExtension = true;
            sf.OverwritePrompt = false;

            sf.CheckFileExists = false;
            DialogResult result = sf.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }

            //
            // Cannot make the database file name the same
            //
            if (sf.FileName.Equals(databasename))
            {
                MessageBox.Show("Cannot overwrite an open database file.");
                OnSaveAs(null, null);
                return;
            }

            FileInfo file = new FileInfo(sf.FileName);
            if (file.Exists)
            {
                MessageBox.Show("Cannot overwrite an existing database file.");
                OnSaveAs(null, null);
                return;
            }

            FileInfo databaseFile = new FileInfo(databasename);

            try
            {
                // CopyTo without an overwrite flag fails on an existing target, which the check
                // above has already excluded.
                databaseFile.CopyTo(sf.FileName);
            }
            catch
            {
                MessageBox.Show("SIEVE is unable to save this experiment to file name: " + databaseFile.FullName);
                return;
            }

            // The connection to the old file is closed before OpenExistingExperiment switches the
            // form to the copy.
            _dbconn.Close();

            OpenExistingExperiment(sf.FileName, false);

        }

        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            OnPropertyChanged(null, null);
        }

        private void propertyGridParams_RegionChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(null, null);
        }

        private void OnLicenseAdmin(object sender, EventArgs e)
        {
            // The license manager is expected in the application's base directory, and a start
            // failure is not caught here.
            String program = AppDomain.CurrentDomain.BaseDirectory + "/" + "Brimerel.Licenses.LicenseManager.exe";
            System.Diagnostics.Process.Start(program);
        }

        /// <summary>
        /// Runs only with an open database. After the import dialog reports completion, the Search
        /// step is marked DONE and the import log is appended to the stored Search output.
        /// </summary>
        private void OnPDImport(object sender, EventArgs e)
        {
            if (_dbconn != null)
            {
                try
                {
                    FormPDImport fp = new FormPDImport(databasename);
                    fp.ShowDialog(this);
                    if (fp.Completed == true)
                    {
                        PopulateFrame pf = new PopulateFrame(_dbconn);
                        pf.setProjectState("Search", "DONE");
                        string o = fp.getLog() ;           
                        String s = pf.getOutputDetails("Search");
                        // With more than one Search result row, the "Search Import" heading is
                        // removed from the existing details before the log is appended.
                        using(System.Data.DataTable dt = pf.getToolResults("Search"))
                            if(dt.Rows.Count > 1)
                                s =  s.Replace("<em>Search Import</em><br>" , "");
                    
                        // Strips the log's document-level tags so that it can sit inside the
                        // existing page, e.g. "<html><body>Log</body></html>" becomes "Log". The
                        // closing html tag of the existing details is dropped and the log follows
                        // after a <br>.
                        o = o.Replace("<!DOCTYPE html>","").Replace("<html>","").Replace("<head>","").Replace("</head>","").Replace("<body>","").Replace("</body>","").Replace("</html>","");
                        s= s.Replace("</html>","") + "<br>"+o;

                        pf.setOutputDetails("Search", s);

                        // The search source switches to IMPORT. searchControl is initialized again
                        // to read the new setting before the settings are stored and the run state
                        // is refreshed.
                        this.config.SearchSource = Experiment.SearchType.IMPORT;

                        //
                        // Force init searchControl
                        //
                        searchControl.Initialize(_dbconn, config);

                        pf.setSIEVEParameters(config.toXML());
                        this.setRunState();

                        // Created as a CLOSE event, then retyped as NEW, with the search, align,
                        // frame and import flags all set before it is raised as OPEN.
                        SIEVEEventObj evt = new SIEVEEventObj(SIEVEEventObj.EvtType.CLOSE, _dbconn, ref config);
                        evt.IsSearched = true;
                        evt.IsAligned = true;
                        evt.IsFramed = true;
                        evt.IsSearchImport = true;
                        evt.EventType = SIEVEEventObj.EvtType.NEW;
                        this.RaiseEvent(EventT.OPEN, evt);
                        tabControlAdvTopNav.SelectedTab = this.tabAnalysis;
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show("Error encountered while importing PD reports: " + x.Message);
                }
            }

        }

        /// <summary>
        /// Runs every statement as one command text. It adds columns with defaults, resets
        /// Minimum_Sp and Maximum_Rank on all IDParameters rows, creates FramesToID, adds a
        /// numbering trigger and writes the new Version id.
        /// </summary>
        private void Schema80725Ato90909AUpdate()
        {
            // After each insert, the trigger sets the new row's HID to the highest HID plus one,
            // e.g. a highest HID of 5 gives 6. A first row starts with the column default 0 and so
            // gets 1.
            string s = @"
ALTER TABLE IDParameters ADD Maximum_FDR FLOAT DEFAULT 1;
ALTER TABLE IDParameters ADD SequestSelector INT DEFAULT 0;
ALTER TABLE IDParameters ADD TrypticSelector INT DEFAULT 0;
ALTER TABLE IDParameters ADD Minimum_PValue REAL DEFAULT 1;

UPDATE IDParameters SET Minimum_Sp=0;
UPDATE IDParameters SET Maximum_Rank=10;

CREATE Table FramesToID ( FrameID INT NOT NULL, RTime FLOAT NOT NULL, MZ FLOAT NOT NULL);

ALTER TABLE Hitlist ADD PValue FLOAT DEFAULT 0;
ALTER TABLE Hitlist ADD FDR FLOAT DEFAULT 0;
ALTER TABLE Hitlist ADD PASS  INT DEFAULT 0;
ALTER TABLE Hitlist ADD HID INT DEFAULT 0;

CREATE TRIGGER t_Hitlist
AFTER INSERT 
ON Hitlist
BEGIN
UPDATE Hitlist SET HID=(SELECT MAX(HID) FROM Hitlist)+1 WHERE rowid = new.rowid;
END;
UPDATE Version SET id='90909A';";
            DbCommand cmd = DatabaseAccessWrapper.CreateDatabaseCommand(_dbconn);
            try
            {
                cmd.CommandText = s;
                cmd.ExecuteNonQuery();
            }
            catch (Exception x)
            {
                // Any failure is rethrown with its message appended to an abort notice, so callers
                // see a single exception type.
                throw new Exception("Unable to update database schema.  Abort." + x.Message);
            }
        }

        /// <summary>
        /// Creates a new experiment and database from a template file. The dialog result is not
        /// checked, so a cancel is detected by the empty file name.
        /// </summary>
        private void OnNewFromTemplate(object sender, EventArgs e)
        {
            OpenFileDialog sf = new OpenFileDialog();
            sf.Multiselect = false;
            sf.Filter = "SIEVE template file (*.sxml)|*.sxml|XML File|*.xml|All files|*.*";
            sf.ShowDialog();
            if (sf.FileName.Equals(""))
            {
                return;
            }

            string s;
            FileInfo info = new FileInfo(sf.FileName);
            //
            // Open experiment file
            //
            try
            {
                TextReader tr = new StreamReader(sf.FileName);
                s = tr.ReadToEnd();
                config = Experiment.Instance(true);
                config.loadFromXml(s);
                CreateDB dbCreate = new CreateDB();
                // The database goes in the template's folder and is named after config.Name, e.g.
                // Exp gives Exp.sdb.
                this.databasename = info.DirectoryName + '\\' + config.Name + ".sdb";
                FileInfo finfo = new FileInfo(this.databasename);

                if (finfo.Exists)
                {
                    // Only a Yes answer creates a new version; No or closing the box counts as
                    // refusal.
                    DialogResult r = MessageBox.Show("SIEVE results file " + this.databasename + " already exists. Create new version?.", "SIEVE", MessageBoxButtons.YesNo);
                    if (r != DialogResult.Yes)
                    {
                        return;
                    }

                    // Takes the first free name from Name_0 to Name_99, e.g. if Exp_0.sdb exists,
                    // Exp_1.sdb is used and config.Name becomes Exp_1.
                    int version = 0;
                    for (int i = 0; i < 100; i++)
                    {
                        this.databasename = info.DirectoryName + '\\' + config.Name + '_' + i + ".sdb";
                        FileInfo ff = new FileInfo(this.databasename);
                        version = i;
                        if (!ff.Exists)
                        {
                            break;
                        }
                    }
                    config.Name = config.Name + '_' + version;
                }

                // If all 100 numbered names exist, the loop ends on Name_99, which exists, so the
                // method returns here without creating a database.
                finfo = new FileInfo(this.databasename);
                if (finfo.Exists)
                {
                    return;
                }
                this._dbconn = dbCreate.CreateDatabase(this.databasename);

                this.InitializeSettings();
                PopulateFrame pf = new PopulateFrame(this._dbconn);
                pf.addExperiment(config.Name + ".xml", Name, s);

                setRunState();
                saveAsMenuItem.Enabled = true;
                saveExperimentTemplateToolStripMenuItem.Enabled = true;
                tabPageAdvRawView.TabEnabled = false;
                
                // CAEK experiments open on the CE process tab, and all others on the standard
                // process tab.
                if (config.Algorithm == Experiment.AlgorithmTypes.CAEK)
                {
                    tabControlAdvTopNav.SelectedTab = tabPageAdvCEProcess;
                }
                else
                {
                    tabControlAdvTopNav.SelectedTab = tabProcess;
                }
                viewExperimentLogFileToolStripMenuItem.Enabled = true;
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }
        }

        /// <summary>
        /// Opens SIEVE.log from the TMPDIR folder in Notepad. An error while building the path
        /// leaves file null and shows the missing-file message.
        /// </summary>
        private void OnOpenLogFile(object sender, EventArgs e)
        {
            FileInfo file = null;
            try
            {
                file = new FileInfo(this.config.GetProperty("TMPDIR") + "\\SIEVE.log");
            }
            catch
            {
            }

            if (file != null && file.Exists)
            {
                Process proc = new Process();
                proc.StartInfo.WorkingDirectory = this.config.GetProperty("TMPDIR");
                proc.StartInfo.FileName = "notepad.exe";
                proc.StartInfo.Arguments = "\"" + file.FullName + "\"";
                proc.Start();
                // WaitForExit blocks this handler until Notepad closes.
                proc.WaitForExit();
            }
            else
            {
                MessageBox.Show("Log file does not exist");
            }
        }

        /// <summary>
        /// Sends one annotation event through the filter manager, with fixed ids (SID 1, EID 1,
        /// FrameID 0) and the normalization flag set. Any exception is discarded without a message.
        /// </summary>
        private void OnRerunAnnotation(object sender, EventArgs e)
        {
            SIEVEEventObj obj = new SIEVEEventObj(SIEVEEventObj.EvtType.ANNOTATION);
            obj.FrameNormalizer = null;
            obj.SID = 1;
            obj.SQLConn = _dbconn;
            obj.IsFramed = true;
            obj.Config = this.config;
            obj.FrameID = 0;
            obj.IsNormEvent = true;
            obj.EID = 1;
            try
            {
                FilterManager.Instance.Process(FilterType.ANNOTATION, obj);
            }
            catch
            {
            }
        }

        private void OnElementalFormulaSettings(object sender, EventArgs e)
        {
            ElementSettingsForm f = ElementSettingsForm.Instance();
            f.ShowDialog();
        }

        /// <summary>
        /// Opens the editor with the default XML from the settings. Only OK with non-null XML
        /// stores the result, loads it into the manager and saves the settings, so a cancel changes
        /// nothing.
        /// </summary>
        private void OnICISParameterSettings(object sender, EventArgs e)
        {
            string partialInitXML = global::Fiona.Properties.Settings.Default.ICISParamsDefault;

            ParameterManagerUI f = new ParameterManagerUI("ICIS Peak Detection",
                ICISParameterManager.Instance, partialInitXML);
            DialogResult dr = f.ShowDialog();
            if (dr == DialogResult.OK && f.XML != null)
            {
                global::Fiona.Properties.Settings.Default.ICISParams = f.XML;
                ICISParameterManager.Instance.loadXML(f.XML);
                global::Fiona.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Same flow as the ICIS editor, using the Genesis settings and manager.
        /// </summary>
        private void OnGenesisParameterSettings(object sender, EventArgs e)
        {
            string partialInitXML = global::Fiona.Properties.Settings.Default.GenesisParamsDefault;

            ParameterManagerUI f = new ParameterManagerUI("Genesis Peak Detection", GenesisParameterManager.Instance, partialInitXML);
            DialogResult dr = f.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK && f.XML != null)
            {
                global::Fiona.Properties.Settings.Default.GenesisParams = f.XML;
                GenesisParameterManager.Instance.loadXML(f.XML);
                global::Fiona.Properties.Settings.Default.Save();
            }

        }

        /// <summary>
        /// Same flow again, using the spectral distance settings and manager.
        /// </summary>
        private void OnSDParameterSettings(object sender, EventArgs e)
        {
            string partialInitXML = global::Fiona.Properties.Settings.Default.SDParamsDefault;

            ParameterManagerUI f = new ParameterManagerUI("Spectral Distance", SDParameterManager.Instance, partialInitXML);
            DialogResult dr = f.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK && f.XML != null)
            {
                global::Fiona.Properties.Settings.Default.SDParams = f.XML;
                SDParameterManager.Instance.loadXML(f.XML);
                global::Fiona.Properties.Settings.Default.Save();
            }

        }

        /// <summary>
        /// Shows nothing while m_batch is set. The caption is used only when it is neither null nor
        /// empty.
        /// </summary>
        private void MessageBoxShow(string text, String caption = null)
        {
            if (m_batch)
                return;
            if (String.IsNullOrEmpty(caption))
                MessageBox.Show(text);
            else
                MessageBox.Show(text, caption);
        }
        #endregion
    }
}
