namespace Brimerel.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using MillenniumToolkit;
    using GamlIO.Library;


    /// <summary>
    /// This code converts Empower Data to a GAML file which is fed into the conversion
    /// system that was originally created for data exports from Toolkit.
    /// </summary>
    partial class GamlConverter
    {
        /// <summary>
        /// Each converter keeps its own trace helper, project session and flags, so one instance
        /// should serve one conversion at a time.
        /// </summary>
        private readonly Dbg _dbg = new Dbg();

        private Gaml _gaml;
        private Experiment _experiment;
        private MillenniumToolkit.Project _mtkProject;
        private bool _createDbExportFile = true;
        private bool _failOnExportError = true;
        private int _resultSetId;
        private List<ExtractParameter> _extractParameters;

        #region public methods

        /// <summary>
        ///  Constructor.
        /// </summary>
        public GamlConverter()
        {
            _dbg.Trace2("[GamlConverter: Constructor] Start");
            _extractParameters = new List<ExtractParameter>();
        }

        /// <summary>
        /// Create the GAML file.
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="databaseName"></param>
        /// <param name="projectName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="sampleSetNameAndId"></param>
        /// <param name="gamlFileName"></param>
        /// <param name="createDBExport"></param>
        public void CreateGamlFile(string idList, string databaseName, string projectName, string userName, string password,
            string sampleSetNameAndId, string gamlFileName, string createDBExport, string failOnExportError)
        {
            _dbg.Trace2("[CreateGamlFile] Start");
            _dbg.Trace4("[CreateGamlFile] databaseName: " + databaseName);
            _dbg.Trace4("[CreateGamlFile] projectName: " + projectName);
            _dbg.Trace4("[CreateGamlFile] sampleSetNameAndId: " + sampleSetNameAndId);
            _dbg.Trace4("[CreateGamlFile] gamlFileName: " + gamlFileName);
            _dbg.Trace4("[CreateGamlFile] createDBExport: " + createDBExport);
            _dbg.Trace4("[CreateGamlFile] failOnExportError: " + failOnExportError);
            // Check validity of license
            IsValidLicense(idList);
            // Login into project
            DoLogin(databaseName, projectName, userName, password);
            // Any value other than a case-insensitive "true" turns the flag off; a null argument
            // throws here, after login but before the try block, so no logout follows.
            this._createDbExportFile = (createDBExport.Equals("true", StringComparison.OrdinalIgnoreCase));
            this._failOnExportError = (failOnExportError.Equals("true", StringComparison.OrdinalIgnoreCase));
            // Create Gaml-File and optionally a corresponding Database-Export file
            try
            {
                string sampleSetName = "";
                string sampleSetId = "";
                // The split is at the last underscore, so a name that itself contains underscores
                // stays whole; for "Run_A_42" the name is "Run_A" and the id is "42".
                int posOfDoubleUnderScore = sampleSetNameAndId.LastIndexOf("_", StringComparison.Ordinal);
                // With no underscore, or one only at position 0, name and id both stay empty and
                // are passed on that way.
                if (posOfDoubleUnderScore > 0)
                {
                    sampleSetName = sampleSetNameAndId.Substring(0, posOfDoubleUnderScore);
                    sampleSetId = sampleSetNameAndId.Substring(posOfDoubleUnderScore + 1);
                }
                Ids resultIDs;
                DoCreateGamlFile(databaseName, projectName, sampleSetName, sampleSetId, gamlFileName, out resultIDs);

                // Create the export file if requested.
                if (_createDbExportFile)
                {
                    // When the export fails and failing is not requested, the failure is ignored
                    // and the GAML file stays as the only result; the throw still passes through
                    // the finally block, so logout happens.
                    if ((DoCreateBackupFile(gamlFileName, sampleSetId, resultIDs) == false) && _failOnExportError)
                    {
                        throw new COMException("Creation of Backup file failed.");
                    }
                }
            }
            finally
            {
                // Logout from project
                DoLogout();
            }
            _dbg.Trace2("[CreateGamlFile] Finish");
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Login into Empower project.
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="projectName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        private void DoLogin(string databaseName, string projectName, string userName, string password)
        {
            _dbg.Trace4("[DoLogin] Start");
            // The toolkit project object (COM class 19F37CF2-C7C2-11D0-8714-0020AFEE2C2A) is created
            // once and reused on later calls to this instance.
            if (_mtkProject == null)
            {
                _mtkProject = new MillenniumToolkit.Project();
            }
            _mtkProject.Login(databaseName, projectName, userName, password);
            _dbg.Trace4("[DoLogin] Finish");
        }

        /// <summary>
        /// Logout from Empower project.
        /// </summary>
        private void DoLogout()
        {
            _dbg.Trace4("[DoLogout] Start");
            if (_mtkProject != null)
            {
                try
                {
                    // Logout is done by logging in with empty values; any exception is only traced
                    // so that it cannot hide an earlier error leaving the finally block.
                    _mtkProject.Login("", "", "", "");
                }
                catch (Exception ex)
                {
                    _dbg.Trace("[Logout] Exception: " + ex.Message);
                }
            }
            _dbg.Trace4("[DoLogout] Finish");
        }
        #endregion private methods
    }
}
