/*
 * Wraps a MillenniumToolkit project session to list databases, projects and sample sets, read a
 * sample set's created and modified dates, delete a sample set, and run an external executable
 * that writes a GAML file. Login checks the license and then tests the credentials, which are kept
 * in fields and reused by every later call. Each of those calls opens a session with the stored
 * values and closes it by logging in with empty strings. Sample sets are named by "name_id"
 * strings built by GetSampleSetNames and split at the last underscore elsewhere. Most failures are
 * rethrown as COMException with a readable message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MillenniumToolkit;
using Brimerel.Millennium.Common.Interfaces;

namespace Brimerel.Converters
{
  /// <summary>
  /// Holds one connection's settings and credentials across calls. Set IdList before Login, because
  /// the license check reads it. For one sample set, call GetCreatedDate before GetModifiedDate,
  /// because the modified date can fall back to a value the created-date lookup stores.
  /// </summary>
  internal class GamlConverter 
  {
    #region Constants
    #endregion

    #region Declarations
    /// <summary>
    /// Compared against two fixed identifiers by IsValidLicense. It is also passed unescaped as the
    /// first argument to the export executable.
    /// </summary>
    private string _idList = string.Empty;

    /// <summary>
    /// Created lazily by DoLogin or GetDatabaseNames and reused for every later session.
    /// </summary>
    private Project _mtkProject;
    /// <summary>
    /// Login sets these four values. GetSampleSetNames and DeleteSampleSet change the database and
    /// project, so later calls log in with the most recent values.
    /// </summary>
    private string _databaseName;
    private string _projectName;
    private string _userName;
    private string _password;

    private readonly Dbg _dbg = new Dbg();

    /// <summary>
    /// Set only when an export succeeds with the export-file flag on. Otherwise it keeps the path
    /// from an earlier export, or stays empty.
    /// </summary>
    private string _backUpFile = string.Empty;

    private bool _createDbExportFile;
    private bool _failOnExportError;

    /// <summary>
    /// Latest DateAcquired seen by the most recent DoGetCreatedDate. It is reset to MinValue at the
    /// start of each lookup.
    /// </summary>
    private DateTime _newestCreatedDate = DateTime.MinValue;
    #endregion

    #region Get/Set
    /// <summary>
    /// Write-only; there is no getter for this value.
    /// </summary>
    public string IdList
    {
      set { _idList = value; }
    }

    public bool CreateDBExportFile
    {
      set
      {
        _dbg.Trace2("[CreateDBExportFile] value: " + value);
        _createDbExportFile = value;
      }
    }

    /// <summary>
    /// After a flagged export of "C:\out\run.xml", this returns "C:\out\run.bak".
    /// </summary>
    public string BackUpFile
    {
      get { return _backUpFile; }
    }

    /// <summary>
    /// Passed to the export executable as "True" or "False"; nothing in this class reads it
    /// otherwise.
    /// </summary>
    public bool FailOnExportError
    {
      set { _failOnExportError = value; }
    }    
    #endregion

    
    #region Construction, Destruction, & Initialization
    #endregion

    #region Events and delegates
    #endregion

    #region Methods

    /// <summary>
    /// Validates the credentials by logging in and straight back out. The values are kept for later
    /// calls, and the project name is cleared, so the test login is made at database level.
    /// </summary>
    public void Login(string databaseName, string userName, string password)
    {
      _dbg.Trace2("[Login] Start");

      // Throws before any field is set, so an unlicensed call leaves the earlier credentials
      // untouched.
      IsValidLicense();

      _databaseName = databaseName;
      _projectName = string.Empty;
      _userName = userName;
      _password = password;

      try
      {
        _mtkProject = new Project();
        DoLogin();
        DoLogout();
      }
      catch (Exception e)
      {
        // Any failure from creating the project, logging in or logging out ends up here as a
        // single COMException.
        string message = "Login failed. (" + ErrorMessages.GetMessage(e) + ")";
        _dbg.Trace("[Connect] ERROR: " + message);
        throw new COMException(message);
      }

      _dbg.Trace2("[Login] Finish");
    }

    public void Disconnect()
    {
    }

    /// <summary>
    /// Needs no login: it only creates the project object if none exists and returns its Services
    /// list.
    /// </summary>
    public string[] GetDatabaseNames()
    {
      if (_mtkProject == null)
      {
        _mtkProject = new Project();
      }

      return _mtkProject.Services;
    }

    /// <summary>
    /// Logs in with the stored database, user and current project name, then reads the names
    /// visible to that session.
    /// </summary>
    public string[] GetProjectNames()
    {
      _dbg.Trace2("[GetProjectNames] Start");

      DoLogin();
      string[] names = _mtkProject.Names;
      DoLogout();

      _dbg.Trace2("[GetProjectNames] Finish");
      return names;
    }

    public string[] GetSampleSetNames(string projectName)
    {
      _dbg.Trace2("[GetSampleSetNames] Start");

      // The project name stays stored after this call, so later GetCreatedDate and GetModifiedDate
      // calls search the same project.
      _projectName = projectName;

      DoLogin();
      string[] names;
      try
      {
        names = DoGetSampleSetNames();
      }
      finally
      {
        DoLogout();
      }
      _dbg.Trace2("[GetSampleSetNames] Finish");

      return names;
    }
   
    /// <summary>
    /// Opens a session only for the duration of the lookup. The finally block logs out even when
    /// the lookup throws.
    /// </summary>
    public DateTime GetCreatedDate(string sampleSetNameAndId)
    {
      _dbg.Trace2("[GetCreatedDate] Start");
      _dbg.Trace2(string.Format("[GetCreatedDate] SampleSetNameAndId: {0}", sampleSetNameAndId));

      DoLogin();
      DateTime createdDate;
      try
      {
        createdDate = DoGetCreatedDate(sampleSetNameAndId);
      }
      finally
      {
        DoLogout();
      }
      _dbg.Trace2("[GetCreatedDate] Finish");

      return createdDate;
    }

    /// <summary>
    /// Relies on _newestCreatedDate from an earlier GetCreatedDate when no processed result is
    /// found.
    /// </summary>
    public DateTime GetModifiedDate(string sampleSetNameAndId)
    {
      _dbg.Trace2(string.Format("[GetModifiedDate] Start (SampleSetNameAndId: '{0}')", sampleSetNameAndId));

      DoLogin();
      DateTime modifiedDate;
      try
      {
        modifiedDate = DoGetModifiedDate(sampleSetNameAndId);
      }
      finally
      {
        DoLogout();
      }
      _dbg.Trace2("[GetModifiedDate] Finish");

      return modifiedDate;
    }

    /// <summary>
    /// Opens no toolkit session here. The user name and password come from the last Login, and the
    /// other values are passed straight to the executable.
    /// </summary>
    public void CreateGamlFile(string databaseName, string projectName, string sampleSetNameAndId, string gamlFileName)
    {
      _dbg.Trace2("[CreateGamlFile] Start");
      _dbg.Trace2(string.Format("[CreateGamlFile] databaseName: {0}", databaseName));
      _dbg.Trace2(string.Format("[CreateGamlFile] projectName: {0}", projectName));
      _dbg.Trace2(string.Format("[CreateGamlFile] sampleSetNameAndId: {0}", sampleSetNameAndId));
            
      // The executable is found by location relative to this assembly, not by search path.
      var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      // The export runs in a separate executable placed next to this assembly. All nine values,
      // including the password and the two flags as "True" or "False", are passed as quoted
      // command-line arguments in this fixed order; all but the id list are escaped by
      // QuoteArgument, so a quote or a trailing backslash in them arrives unchanged.
      var startInfo = new ProcessStartInfo
      {
        FileName = Path.Combine(assemblyLocation, "gcvtEmpower3App.exe"),
        CreateNoWindow = true,  
        WindowStyle = ProcessWindowStyle.Hidden,  
        Arguments = string.Format("\"{0}\" {1} {2} {3} {4} {5} {6} {7} {8}",
        _idList, QuoteArgument(databaseName), QuoteArgument(_userName), QuoteArgument(_password), QuoteArgument(projectName),
        QuoteArgument(sampleSetNameAndId), QuoteArgument(gamlFileName), QuoteArgument(_createDbExportFile), QuoteArgument(_failOnExportError)),
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true
      };

      _dbg.Trace2("[CreateGamlFile] Starting exectutable: " + startInfo.FileName);
      using (var process = Process.Start(startInfo))
      {
        if (process == null)
        {
          _dbg.Trace("Cannot start process");
          throw new COMException("Cannot start process");
        }

        // Standard output is read on a separate task while the process runs; standard error is
        // drained and discarded.
        StreamReader stream = process.StandardOutput;
        // Reading standard output while the process runs stops a full output pipe from stalling
        // the helper before it exits.
        var outputTask = Task.Factory.StartNew(() => stream.ReadToEnd());
        process.BeginErrorReadLine();

        // Wait for executable.
        _dbg.Trace4("[CreateGamlFile] Waiting for executable to finish ...");
        // 1000 × 60 × 60 = 3,600,000 milliseconds; WaitForExit returns false if the process is
        // still running after that time.
        int oneHour = 1000 * 60 * 60;
        bool didFinish = process.WaitForExit(oneHour);
        if (!didFinish)
        {
          string message = "Conversion failed.  Executable ran for more than 1 hour.";
          _dbg.Trace("[CreateGamlFile] ERROR: " + message);
          _dbg.Trace2("[CreateGamlFile] Stopping executable ...");
          // The process is killed before throwing, so a timed-out helper does not keep running in
          // the background.
          process.Kill();
          throw new COMException(message);
        }
        // Only a negative exit code counts as failure, and the text the helper wrote to standard
        // output becomes the error message. On Unix an exit status is one byte, so -2 arrives as 254.
        if ((Environment.OSVersion.Platform == PlatformID.Unix ? (sbyte)process.ExitCode : process.ExitCode) < 0)
        {
          // Result blocks until the reading task has consumed all of standard output. The process
          // has exited by this point, so the wait is short.
          string errorMessage = outputTask.Result;
          if (string.IsNullOrEmpty(errorMessage))
          {
            errorMessage = "Conversion failed.  Unknown error.";
          }
          _dbg.Trace(string.Format("[CreateGamlFile] ERROR:  {0}", errorMessage));
          throw new COMException(errorMessage);
        }
      }
         
      // ChangeExtension replaces only the last extension; a name with no extension simply gains
      // ".bak".
      if (_createDbExportFile)
      {
        _backUpFile = Path.ChangeExtension(gamlFileName, ".bak");
      }

      _dbg.Trace2("[CreateGamlFile] Finish");
    }

    /// <summary>
    /// Stores the database and project so that DoLogin opens the session in which DoDeleteSampleSet
    /// runs.
    /// </summary>
    public void DeleteSampleSet(string databaseName, string projectName, string sampleSetNameAndId)
    {
      _dbg.Trace2("[DeleteSampleSet] Start");
      _dbg.Trace4(string.Format("[DeleteSampleSet] databaseName: {0}", databaseName));
      _dbg.Trace4(string.Format("[DeleteSampleSet] projectName: {0}", projectName));
      _dbg.Trace4(string.Format("[DeleteSampleSet] sampleSetNameAndId: {0}", sampleSetNameAndId));

      _databaseName = databaseName;
      _projectName = projectName;
      DoLogin();
      try
      {
        DoDeleteSampleSet(databaseName, projectName, sampleSetNameAndId);
      }
      finally
      {
        DoLogout();
      }

      _dbg.Trace2("[DeleteSampleSet] Finish");
    }
    #endregion

    #region Private methods
    // One command-line argument in quotes, read back unchanged by the Windows rules: backslashes
    // before a quote or at the end are doubled and each quote is escaped.
    private static string QuoteArgument(object value)
    {
      // Each run of backslashes followed by a quote is doubled, and the quote gets its own
      // backslash. Worked example: a\"b becomes a\\\"b. Booleans arrive here as "True" or "False"
      // through Convert.ToString.
      string text = Regex.Replace(Convert.ToString(value), @"(\\*)""", @"$1$1\""");
      // Trailing backslashes are doubled so they cannot escape the closing quote. Worked example:
      // C:\dir\ becomes "C:\dir\\".
      return "\"" + Regex.Replace(text, @"(\\+)\z", "$1$1") + "\"";
    }

    /// <summary>
    /// Logs in with whatever the four fields hold at the time of the call, so callers must set them
    /// first.
    /// </summary>
    private void DoLogin()
    {
      if (_mtkProject == null)
      {
        _mtkProject = new Project();
      }
      _mtkProject.Login(_databaseName, _projectName, _userName, _password);
    }

    /// <summary>
    /// Logging in with four empty strings is how a session is ended. A failure here is only traced,
    /// so it never hides the result or exception of the operation being closed.
    /// </summary>
    private void DoLogout()
    {
      if (_mtkProject != null)
      {
        try
        {
          _mtkProject.Login("", "", "", "");
        }
        catch (Exception e)
        {
          _dbg.Trace("[Logout] Exception: " + e.Message);
        }
      }
    }

    /// <summary>
    /// Searches sample-set names matching "*" in ascending order and reads two channel values per
    /// row. Index 0 is the name and index 1 is the id, in the order the fields were added.
    /// </summary>
    private string[] DoGetSampleSetNames()
    {
      _dbg.Trace4("[DoGetSampleSetNames] Start");
      _dbg.Trace4("[DoGetSampleSetNames] Project Name: " + _projectName);

      // The "indexed property getter" for mtk API is not availdable in C#,
      // so the channel values are read through a dynamic type.

      string[] names;
      try
      {
        var mtkChannelViewer = new ChannelViewer();
        var mtkFields = new Fields();
        mtkFields.Type = mtkFieldType.mtkChannel;
        mtkFields.Add("SampleSetName");
        mtkFields.Add("SampleSetId");
        mtkChannelViewer.Criteria = mtkCriteria.mtkSearch;
        mtkChannelViewer.Fields = mtkFields;

        var mtkSearchField = new SearchField();
        mtkSearchField.Type = mtkFieldType.mtkSampleSet;
        mtkSearchField.Name = "SampleSetName";
        mtkSearchField.Condition = "*";
        mtkSearchField.Operator = mtkOperator.mtkEQ;
        mtkSearchField.OrderBy = mtkOrderBy.mtkAscending;
        mtkChannelViewer.SearchFields.Add(mtkSearchField);

        Channels mtkChannels = mtkChannelViewer.Fetch();
        _dbg.Trace("DEBUG: Channel Count: " + mtkChannels.Count);
        var allNameAndIds = new List<string>();
        foreach (Channel mtkChannel in mtkChannels)
        {
          string name = mtkChannel.Value[0].ToString();
          string id = mtkChannel.Value[1].ToString();
          // Combined as name, underscore, id. The readers split at the last underscore, so a name
          // that itself contains underscores still round-trips: "My_Set_42" gives "My_Set" and
          // "42".
          string nameAndId = name + "_" + id;
          // Channels repeat for each injection of a sample set. The Contains check keeps only the
          // first "name_id" of each, in fetch order, and rows with an empty name are dropped.
          if (!string.IsNullOrEmpty(name) && !allNameAndIds.Contains(nameAndId))
          {
            allNameAndIds.Add(nameAndId);
          }
        }

        names = new string[allNameAndIds.Count];
        int index = 0;
        foreach (string nameAndId in allNameAndIds)
        {
          _dbg.Trace4(string.Format("[DoGetSampleSetNames] sampleSetNameAndId: {0}", nameAndId));
          names[index++] = nameAndId;
        }
      }
      catch (Exception e)
      {
        string message = "Failed to get Sample Set names. (" + ErrorMessages.GetMessage(e) + ")";
        _dbg.Trace("[DoGetSampleSetNames] ERROR: " + message);
        throw new COMException(message);
      }

      _dbg.Trace4("[DoGetSampleSetNames] Finish");
      return names;
    }

    /// <summary>
    /// Returns the earliest DateAcquired among channels whose name and id match. If nothing
    /// matches, or the string has no underscore after its first character, it returns
    /// DateTime.MinValue.
    /// </summary>
    private DateTime DoGetCreatedDate(string sampleSetNameAndId)
    {
      _dbg.Trace4("[DoGetCreatedDate] Start");

      DateTime createdDate = DateTime.MinValue;
      // Cleared first, so a failed or empty lookup leaves MinValue and no value from an earlier
      // sample set survives.
      _newestCreatedDate = DateTime.MinValue;
      try
      {
        string sampleSetName = "";
        string sampleSetId = "";
        int index = sampleSetNameAndId.LastIndexOf("_", StringComparison.Ordinal);
        if (index > 0)
        {
          sampleSetName = sampleSetNameAndId.Substring(0, index);
          sampleSetId = sampleSetNameAndId.Substring(index + 1);
        }

        // Here firstTime means a date has already been taken. The first match is accepted as is,
        // and later matches replace it only when they are earlier.
        bool firstTime = false;
        var fields = new Fields();
        fields.Type = mtkFieldType.mtkChannel;
        fields.Add("SampleSetName");
        fields.Add("SampleSetId");
        fields.Add("InjectionId");
        fields.Add("DateAcquired");
        var channelViewer = new ChannelViewer();
        channelViewer.Criteria = mtkCriteria.mtkSearch;
        channelViewer.Fields = fields;

        var searchField = new SearchField();
        searchField.Type = mtkFieldType.mtkSampleSet;
        searchField.Name = "SampleSetName";
        searchField.Operator = mtkOperator.mtkEQ;
        searchField.OrderBy = mtkOrderBy.mtkAscending;
        var searchFields = new SearchFields();
        searchFields.Add(searchField);

        var channels = channelViewer.Fetch();
        foreach (Channel channel in channels)
        {
          object obj;
          string sampleSetName2;
          string sampleSetId2 = "";
          obj = channel.Get("SampleSetName");
          if (obj != null)
          {
            sampleSetName2 = obj.ToString();
            obj = channel.Get("SampleSetId");
            if (obj != null)
            {
              sampleSetId2 = obj.ToString();
            }
            if (sampleSetName2.Equals(sampleSetName) && sampleSetId2.Equals(sampleSetId))
            {
              obj = channel.Get("DateAcquired");
              if (obj != null)
              {
                DateTime createDateTemp = Convert.ToDateTime(obj);
                // Worked example: acquisition times 10:00, 09:00 and 11:00 give a created date of
                // 09:00 and a newest created date of 11:00.
                if (!firstTime || DateTime.Compare(createdDate, createDateTemp) > 0)
                {
                  createdDate = createDateTemp;
                  firstTime = true;
                }
                if (DateTime.Compare(_newestCreatedDate, createDateTemp) < 0)
                {
                  _newestCreatedDate = createDateTemp;
                }
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        string message = "Failed to get Created date. (" + ErrorMessages.GetMessage(e) + ")";
        _dbg.Trace("[DoGetCreatedDate] ERROR: " + message);
        throw new COMException(message);
      }

      _dbg.Trace4("[DoGetCreatedDate] Finish");
      return createdDate;
    }

    /// <summary>
    /// Returns the latest DateProcessed among results linked to the matching channels. If none is
    /// found, it falls back to the newest acquisition date stored by the previous created-date
    /// lookup.
    /// </summary>
    private DateTime DoGetModifiedDate(string sampleSetNameAndId)
    {
      _dbg.Trace4("[DoGetModifiedDate] Start");
      DateTime modifiedDate = DateTime.MinValue;
      try
      {
        string sampleSetName ="";
        string sampleSetId="";
        int index = sampleSetNameAndId.LastIndexOf("_", StringComparison.Ordinal);
        if (index > 0)
        {
          sampleSetName = sampleSetNameAndId.Substring(0, index);
          sampleSetId = sampleSetNameAndId.Substring(index + 1);
        }

        bool firstTime = false;
        var fields = new Fields();
        fields.Type = mtkFieldType.mtkChannel;
        fields.Add("SampleSetName");
        fields.Add("SampleSetId");
        fields.Add("InjectionId");
        fields.Add("ChannelId");
        var channelViewer = new ChannelViewer();
        channelViewer.Criteria = mtkCriteria.mtkSearch;
        channelViewer.Fields = fields;

        var searchField = new SearchField();
        searchField.Type = mtkFieldType.mtkSampleSet;
        searchField.Name = "SampleSetName";
        searchField.Operator = mtkOperator.mtkEQ;
        searchField.OrderBy = mtkOrderBy.mtkAscending;
        var searchFields = new SearchFields();
        searchFields.Add(searchField);

        var channels = channelViewer.Fetch();

        // The same Fields object is reused for the result query. It keeps the channel field names
        // and gains the result fields.
        fields.Type = mtkFieldType.mtkResult;
        fields.Add("ChannelId");
        fields.Add("ResultId");
        fields.Add("DateProcessed");
        var resultViewer = new ResultViewer();
        resultViewer.Criteria = mtkCriteria.mtkSearch;
        resultViewer.Fields = fields;

        // One result search field is reused, and its Condition is set to each channel's ID before
        // each fetch.
        searchField = new SearchField();
        searchField.Name = "ChannelId";
        searchField.Type = mtkFieldType.mtkResult;
        searchField.Operator = mtkOperator.mtkEQ;
        searchField.OrderBy = mtkOrderBy.mtkAscending;
        resultViewer.SearchFields.Add(searchField);

        for (int i = 0; i < channels.Count; i++)
        {
          Channel channel = (Channel)channels.Item(i);
          string sampleSetName2 = "";
          string sampleSetId2 ="";
          object obj = channel.Get("SampleSetName");
          if (obj != null)
          {
            sampleSetName2 = obj.ToString();
            obj = channel.Get("SampleSetId");
            if (obj != null)
            {
              sampleSetId2 = obj.ToString();
            }            
            if (sampleSetName2.Equals(sampleSetName) && sampleSetId2.Equals(sampleSetId))
            {
              object injectionId = channel.Get("InjectionId");
              int injectionId2 = Convert.ToInt32(injectionId);
              // Note: If this is a CTID with acquisition only, the channel info will not have injection Id.
              while (channel.Get("InjectionId") == injectionId2)
              {
                searchField.Condition = channel.ID.ToString();
                var results = resultViewer.Fetch();
                for (int j = 0; j < results.Count; j++)
                {
                  obj = results.Item(j).Get("DateProcessed");
                  if (obj != null)
                  {
                    var modifiedDateTemp = Convert.ToDateTime(obj);
                    // Keeps the latest date: the first date found is accepted, and later ones
                    // replace it only when newer.
                    if (!firstTime || DateTime.Compare(modifiedDate, modifiedDateTemp) < 0)
                    {
                      modifiedDate = modifiedDateTemp;
                      firstTime = true;
                    }
                  }
                }
                // Get next channel and then compare injection ID.
                if (i + 1 >= channels.Count)
                {
                  break;
                }
                // When the next channel has the same injection id, i is advanced, so the outer
                // loop will not visit that channel again.
                channel = (Channel)channels.Item(i + 1);
                if (channel.Get("InjectionId") == injectionId2)
                {
                  i += 1;
                }
              }
            }
          }
        }

        // If we can't find modified date for result, using newest createdDate.
        if (!firstTime)
        {
          // Without a preceding GetCreatedDate for this sample set, this is MinValue or the newest
          // date of whichever set was looked up last.
          modifiedDate = _newestCreatedDate;
        }
      }
      catch (Exception e)
      {
        string message = "Failed to get Modified date. (" + ErrorMessages.GetMessage(e) + ")";
        _dbg.Trace("[DoGetModifiedDate] ERROR: " + message);
        throw new COMException(message);
      }

      _dbg.Trace4("[DoGetModifiedDate] Finish");
      return modifiedDate;
    }

    /// <summary>
    /// Deletes by numeric id only. The database and project parameters are not read here; the
    /// session opened by the caller decides where the delete applies.
    /// </summary>
    public void DoDeleteSampleSet(string databaseName, string projectName, string sampleSetNameAndId)
    {
      _dbg.Trace4("[DoGetDeleteSampleSet] Start");

      try
      {
        // An index of 0 or less means there is no underscore, or only a leading one. The
        // COMException thrown for that is caught below and rewrapped under the delete-failure
        // message.
        int index = sampleSetNameAndId.LastIndexOf("_", StringComparison.Ordinal);
        if (index <= 0)
        {
          throw new COMException("Invalid sample name: " + sampleSetNameAndId);
        }
        string sampleSetId = sampleSetNameAndId.Substring(index + 1);
        
        var ids = new Ids();
        // Convert.ToInt32 throws for an id that is not numeric or too large for an int, for
        // example "Set_abc". That error is also reported as a failed delete.
        ids.Add(Convert.ToInt32(sampleSetId));

        var mtkArchive = new Archive();
        mtkArchive.Ids = ids;
        mtkArchive.DeleteObjectsFromDatabase(mtkArchiveType.mtkSampleSetArcType);
      }
      catch (Exception e)
      {
        string message = "Failed to delete Sample Set. (" + ErrorMessages.GetMessage(e) + ")";
        _dbg.Trace("[DoDeleteSampleSet] ERROR: " + message);
        throw new COMException(message);
      }

      _dbg.Trace4("[DoDeleteSampleSet] Finish");
    }

    /// <summary>
    /// Passes only when _idList exactly and case-sensitively equals one of the two identifiers
    /// below. An empty or different value throws.
    /// </summary>
    private void IsValidLicense()
    {
      if (!string.IsNullOrEmpty(_idList))
      {
        if (string.CompareOrdinal(_idList, "23E8C3CA-49DB-4730-B6AD-4793CBEC8CF9") == 0 || string.CompareOrdinal(_idList, "72792419-DE13-4CE8-BDDF-B219D603EE58") == 0)
        {
          return;
        }
      }
      
      string message = "Converter is not licensed.";
      _dbg.Trace("[IsValidLicenses] ERROR: " + message);
      throw new COMException("Converter is not licensed");
    }
    #endregion

  }
}
