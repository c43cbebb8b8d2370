namespace Brimerel.Converters
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// GCVT for Empower 3
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("GCVT_EMPOWER3.DBCNVT.1")]
    [Guid("41A225EA-0871-4ADF-BD97-2C5D94318725")]
    [ComVisible(true)]
    public class GcvtEmpower3 : Idbcnvt, IDisposable
    {
        /// <summary>
        /// Holds the ID list so CreateGamlFile can push it onto the converter again before every
        /// conversion.
        /// </summary>
        private string _idList = string.Empty;
        private readonly GamlConverter _gamlConverter = new GamlConverter();
        private string[] _workList;
        private string _projectName = string.Empty;
        private string _databaseName = string.Empty;
        /// <summary>
        /// Copied to the converter before each conversion, and ReadParmsFile overwrites it from the
        /// parameters file.
        /// </summary>
        private bool _createDbExportFile = true; // Backup the database that has been converted

        private string _backUpFile = string.Empty;

        private bool _userCanceled;
        private ParmsFile _parmsFile;
        private readonly Dbg _dbg = new Dbg();

        // Should we treat errors while exporting the database as failure, or just continue on?  Apps can set this property to control what happens.  Note: Apps
        // must report to user in the cass that we need to change this to default to False at some point.  It is True now for backwards compatibility.
        private bool _failOnExportError = true;

        /// <summary>
        /// Stored only here; nothing in this class passes it on to the converter or reads it back.
        /// </summary>
        private bool _oneGamlPerSample = true; // default = true for backwards compatibility

        /// <summary>
        /// Implement IDisposable interface.
        /// </summary>
        public void Dispose()
        {
            // Disposal only disconnects the converter; the disposing flag is never checked, so the
            // same disconnect runs on every path.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overridable Dispose() method.
        /// </summary>
        /// <param name="disposing">Indicates a call from user code or the compilers finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            Disconnect();
        }

        // API
        /// <summary>
        /// InitCallback
        /// </summary>
        /// <returns>
        /// Returns null. Required by IDBCNVT.
        /// </returns>
        public object InitCallback()
        {
            return null;
        }

        /// <summary>
        /// IDList
        /// </summary>
        public string IDList
        {
            set
            {
                _idList = value;
                // The value also goes straight to the converter so that calls made before any
                // conversion see it too.
                _gamlConverter.IdList = value;
            }
        }

        /// <summary>
        /// CreateDBExportFile
        /// </summary>
        public bool CreateDBExportFile
        {
            set { _createDbExportFile = value; }
        }

        /// <summary>
        /// UserCanceled
        /// </summary>
        public bool UserCanceled
        {
            get { return _userCanceled; }
        }

        /// <summary>
        /// BackUpFile
        /// </summary>
        public string BackUpFile
        {
            get { return _backUpFile; }
        }

        /// <summary>
        /// FailOnExportError (should we fail if the database export fails, or just keep going?)
        /// Set this to false if you don't want your applications to fail when we can't export the database.
        /// We need to let users know we're going to change this to false at some point, so if you want it to
        /// start being that way now, please implement your app to do what you wan you application to do when
        /// we set this property to false.
        /// </summary>
        public bool FailOnExportError
        {
            set { _failOnExportError = value; }
        }

        /// <summary>
        /// OneGamlPerSample - Should we put one sample per GAML file (true = default) or
        /// should we put all samples in one GAML file (false = old behavior)?
        /// </summary>
        public bool OneGamlPerSample
        {
            set { _oneGamlPerSample = value; }
        }

        /// <summary>
        /// SilentConvert
        /// </summary>
        public void SilentConvert(string parmsFile, string outFilePath)
        {
            _dbg.Trace4("[SilentConvert] Start");

            // The order is fixed: Connect and ReadWorkList both throw a COMException if the
            // parameters file has not been parsed first.
            ReadParmsFile(parmsFile);
            Connect();
            ReadWorkList();
            // The check comes after ReadParmsFile has already been handed the same value, so it
            // only decides whether conversion runs.
            if (parmsFile != null)
                DoConvertAllItemsInList(outFilePath);

            _dbg.Trace4("[SilentConvert] Finish");
        }

        /// <summary>
        /// ConvertWizard
        /// </summary>
        public void ConvertWizard(string outFilePath)
        {
            _dbg.Trace4("[ConvertWizard] Start");

            // Conversion runs only when the user gets through both dialogs; UserCanceled tells a
            // cancel apart from a failure.
            if (DisplayWizardDialogs())
                DoConvertAllItemsInList(outFilePath);

            _dbg.Trace4("[ConvertWizard] Finish");
        }


        /// <summary>
        /// ReadParmsFile - Read in and parse the parameters (UI) XML file.
        /// </summary>
        /// <param name="parmsFilePath">Full path to parameters file.</param>
        public void ReadParmsFile(string parmsFilePath)
        {
            _parmsFile = new ParmsFile();
            _parmsFile.ParseFile(parmsFilePath);
            _projectName = _parmsFile.Project;
            _databaseName = _parmsFile.Database;
            // Settings from the file replace any values set earlier through CreateDBExportFile or
            // FailOnExportError.
            _createDbExportFile = _parmsFile.CreateDbExport;
            _failOnExportError = _parmsFile.FailOnExportError;
        }

        /// <summary>
        /// Connect - Connect to the database using parameters read from the parms file.
        /// </summary>
        public void Connect()
        {
            if (_parmsFile == null)
            {
                const string error = "Parameters file has not been loaded.";
                _dbg.Trace("[Connect] ERROR: " + error);
                throw new COMException(error);
            }

            _gamlConverter.Login(_parmsFile.Database, _parmsFile.UserName, _parmsFile.Password);
        }

        /// <summary>
        /// ReadWorkList - Read in the list of samples for the project specified in the parameters file.
        /// </summary>
        public void ReadWorkList()
        {
            if (_parmsFile == null)
            {
                const string error = "Parameters file has not been loaded.";
                _dbg.Trace("[ReadWorkList] ERROR: " + error);
                throw new COMException(error);
            }

            // Replaces the whole work list, including any selection the wizard made earlier.
            _workList = _gamlConverter.GetSampleSetNames(_projectName);
        }

        /// <summary>
        /// GetWorkListCount
        /// </summary>
        /// <returns>The number of items in the worklist.</returns>
        public int GetWorkListCount()
        {
            // Reports 0 until a work list has been loaded, rather than throwing.
            int count = _workList == null ? 0 : _workList.Length;
            return count;
        }

        /// <summary>
        /// GetWorkListCountWizard
        /// </summary>
        /// <returns>Display the wizard and return the item count from the selected list.</returns>
        public int GetWorkListCountWizard()
        {
            _dbg.Trace4("[GcvtEmpower3:GetWorkListCountWizard] Start");

            int itemCount = 0;
            // If the wizard is cancelled the count stays 0 even when an earlier work list is still
            // loaded.
            if (DisplayWizardDialogs())
                itemCount = GetWorkListCount();

            _dbg.Trace4(string.Format("[GcvtEmpower3:GetWorkListCountWizard] Finish (Count = {0})", itemCount.ToString()));

            return itemCount;
        }

        /// <summary>
        /// BuildGAMLName
        /// </summary>
        /// <param name="workListItemIndex">The index of the selected item in the worklist array.</param>
        /// <returns>
        /// Returns the GAML file name corresponding to the selected worklist item.
        /// </returns>
        public string BuildGAMLName(int workListItemIndex)
        {
            // Only the upper bound is checked; a negative index gets past this test and fails on
            // the array access. An unloaded work list also fails here.
            if (workListItemIndex >= _workList.Length)
            {
                const string error = "Worklist index is out of range.";
                _dbg.Trace("[BuildGAMLName] ERROR: " + error);
                throw new COMException(error);
            }

            string value = _workList[workListItemIndex];
            // The machine name is part of the name so files from different workstations do not
            // collide.
            string file = Environment.MachineName;
            // _databaseName is set from the parameters file or the wizard login; when it is empty
            // the DB= field comes out empty. Example: "WRK=PC1;DB=;PRJ=Proj A;SMP=Set 1.gaml".
            string name = string.Format("WRK={0};DB={1};PRJ={2};SMP={3}.gaml", file, _databaseName, _projectName, value);
            // Path separators, colons and spaces are removed so the name works as a single file
            // name. The example becomes "WRK=PC1;DB=;PRJ=Proj_A;SMP=Set_1.gaml".
            name = name.Replace("\\", "_");
            // Double slashes must go before single ones so that "//" becomes one underscore, not
            // two.
            name = name.Replace("//", "_");
            name = name.Replace("/", "_");
            // "::" is stripped before ":", although the result is the same either way because both
            // are removed entirely.
            name = name.Replace("::", "");
            name = name.Replace(":", "");
            name = name.Replace(" ", "_");

            _dbg.Trace2(string.Format("[BuildGAMLName] GAMLName = {0}", name));

            return name;
        }

        /// <summary>
        /// GetCreateDate
        /// </summary>
        /// <param name="workListItemIndex">The index of the selected item in the worklist array.</param>
        /// <returns>
        /// Returns the creation date of the sample set corresponding to the selected worklist item.
        /// </returns>
        public DateTime GetCreateDate(int workListItemIndex)
        {
            if (workListItemIndex >= _workList.Length)
            {
                const string error = "Worklist index is out of range.";
                _dbg.Trace("[GetCreateDate] ERROR: " + error);
                throw new COMException(error);
            }

            string sampleSetName = _workList[workListItemIndex];
            DateTime createDate = _gamlConverter.GetCreatedDate(sampleSetName);

            return createDate;
        }

        /// <summary>
        /// GetLastModifiedDate
        /// </summary>
        /// <param name="workListItemIndex">The index of the selected item in the worklist array.</param>
        /// <returns>
        /// Returns the last modified date of the sample set corresponding to the selected worklist item.
        /// </returns>
        public DateTime GetLastModifiedDate(int workListItemIndex)
        {
            if (workListItemIndex >= _workList.Length)
            {
                const string error = "Worklist index is out of range.";
                _dbg.Trace("[GetLastModifiedDate] ERROR: " + error);
                throw new COMException(error);
            }

            string sampleSetName = _workList[workListItemIndex];
            DateTime modDate = _gamlConverter.GetModifiedDate(sampleSetName);

            return modDate;
        }

        /// <summary>
        /// ConvertToGAML
        /// </summary>
        /// <param name="workListItemIndex">The index of the selected item in the worklist array.</param>
        /// <param name="outFilePath">The output file path.</param>
        public void ConvertToGAML(int workListItemIndex, string outFilePath)
        {
            if (workListItemIndex >= _workList.Length)
            {
                const string error = "Worklist index is out of range.";
                _dbg.Trace("[ConvertToGAML] ERROR: " + error);
                throw new COMException(error);
            }

            CreateGamlFile(workListItemIndex, outFilePath);
        }

        /// <summary>
        /// DeleteObject
        /// </summary>
        /// <param name="workListItemIndex">The index of the selected item in the worklist array.</param>
        public void DeleteObject(int workListItemIndex)
        {
            if (workListItemIndex >= _workList.Length)
            {
                const string error = "Worklist index is out of range.";
                _dbg.Trace("[DeleteObject] ERROR: " + error);
                throw new COMException(error);
            }

            // The sample set is deleted under the current project name, so that name has to match
            // the work list it came from.
            _gamlConverter.DeleteSampleSet(_databaseName, _projectName, _workList[workListItemIndex]);
        }

        /// <summary>
        /// Disconnect
        /// </summary>
        public void Disconnect()
        {
            _gamlConverter.Disconnect();
        }
        // End API

        /// <summary>
        /// DisplayWizardDialogs
        ///     1) log in
        ///     2) show sample sets
        /// </summary>
        /// <returns>
        /// Returns true if user successfully chooses sample sets to convert. Returns false otherwise.
        /// </returns>
        private bool DisplayWizardDialogs()
        {
            bool convertItems = false;
            // Reset on every call so a cancel from an earlier run is not reported again.
            _userCanceled = false;

            var logInForm = new LoginForm();
            if (logInForm.ShowDialog() == DialogResult.OK)
            {
                // The login is attempted with whatever the user typed; any failure is left to the
                // converter.
                _gamlConverter.Login(logInForm.dataBaseTextBox.Text, logInForm.userNameTextBox.Text,
                    logInForm.passwordTextBox.Text);
                _databaseName = logInForm.dataBaseTextBox.Text;

                // The form gets the logged-in converter so it can list projects and sample sets.
                var selectList = new SampleSetsForm(_gamlConverter);

                if (selectList.ShowDialog() == DialogResult.OK)
                {
                    _projectName = selectList.GetSelectedProject();
                    _workList = selectList.GetSelectedSampleSets();
                    convertItems = true;
                }
                else
                {
                    _userCanceled = true;
                    _dbg.Trace4("[GcvtEmpower3:DisplayWizardDialogs] User canceled items selection");
                }
            }
            else
            {
                _userCanceled = true;
                _dbg.Trace4("[GcvtEmpower3:DisplayWizardDialogs] User canceled login");
            }

            return convertItems;
        }

        /// <summary>
        /// DoConvertAllItemsInList
        ///     - Will iterate through the worklist and call CreateGamlFile for each item in the worklist.
        ///     - Requires that Login() has been called.
        /// </summary>
        /// <param name="outputFile">Output GAML file.</param>
        private void DoConvertAllItemsInList(string outputFile)
        {
            int convertedCount = 0;

            // Each item is written to its own file in the folder of outputFile, named by
            // BuildGAMLName.
            for (int index = 0; index < _workList.Length; index++)
            {
                string fullOutputFileName = GetGamlOutputFileName(outputFile, index);

                // CreateGamlFile returns false only when the backup copy fails and
                // FailOnExportError is set. Errors from the conversion itself propagate and stop
                // the loop.
                if (CreateGamlFile(index, fullOutputFileName))
                    convertedCount++;
            }

            // No items in the list were successfully converted.
            if (convertedCount == 0)
            {
                const string error = "No items successfully converted in list.";
                _dbg.Trace("[DoConvertAllItemsInList] ERROR: " + error);
                throw new COMException(error);
            }
        }

        /// <summary>
        /// Build the output GAML file name.
        /// </summary>
        /// <param name="outputFile">Output GAML file ("common" path).</param>
        /// <param name="workListItemIndex">The index of the selected item in the worklist array.</param>
        /// <returns>Output GAML file name + path.</returns>
        private string GetGamlOutputFileName(string outputFile, int workListItemIndex)
        {
            // Every occurrence of the file-name text is replaced, so a folder in the path that
            // contains the same text is changed too. Example: "C:\out\x.gaml" becomes
            // "C:\out\WRK=...gaml".
            return string.Format("{0}", outputFile.Replace(Path.GetFileName(outputFile), BuildGAMLName(workListItemIndex)));
        }

        /// <summary>
        /// CreateGamlFile
        /// </summary>
        /// <param name="workListItemIndex">The index of the selected item in the worklist array.</param>
        /// <param name="outputFile">Output GAML file.</param>
        /// <returns>Returns TRUE if the export of the database to the backup location succeeded, FALSE if it did not.</returns>
        private bool CreateGamlFile(long workListItemIndex, string outputFile)
        {
            bool backupSucceeded = true; // assume success
            if (workListItemIndex >= _workList.Length)
            {
                const string error = "Worklist index is out of range.";
                _dbg.Trace("[CreateGAMLFile] ERROR: " + error);
                throw new COMException(error);
            }

            // Settings are applied again before each call because the parameters file or the
            // properties may have changed them since the last call.
            _gamlConverter.IdList = _idList; // Set ID list to be exported
            _gamlConverter.CreateDBExportFile = _createDbExportFile; // Set flag to create DBExport file
            _gamlConverter.FailOnExportError = _failOnExportError;

            // Clear the backup file string
            _backUpFile = string.Empty;

            // Call GAML CNVT
            _gamlConverter.CreateGamlFile(_databaseName, _projectName, _workList[workListItemIndex], outputFile);

            // Copy the database export data that GAML CNVT produced
            // NOTE:  GAML CNVT wants us ignore errors while copying database export so
            // this task will be done last
            if (_createDbExportFile)
            {   // Set the backup file property
                try
                {
                    // Reading the backup path is the step that can fail; an exception here counts
                    // as a failed export.
                    _backUpFile = _gamlConverter.BackUpFile;
                }
                catch
                {   // this wasn't successful
                    // When FailOnExportError is false the exception is swallowed and the item
                    // still counts as converted.
                    if (_failOnExportError)
                    {   // This is a failure
                        backupSucceeded = false;
                    }
                }
            }

            return backupSucceeded;
        }
    } // end class GcvtEmpower3
} // end namespace Brimerel.Converters
