/*
 * Collects metadata from toolkit objects (derived channels, LC calibrations, methods, sample audit
 * data and peaks) and writes it as named, grouped entries through GamlParameters.Add into
 * parameter collections for the GAML export. Most helpers wrap their work in try/catch, log
 * failures through _dbg and return normally, so one bad record does not abort the caller. Entries
 * added before an exception stay in the collection. Shared state comes from the other part of the
 * class: _extractParameters collects derived-channel settings, _gaml.Parameters and
 * _experiment.Parameters receive the entries, and _resultSetId decides how the backup archive is
 * scoped. IsValidLicense instead throws a COMException, so callers must be ready to handle it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security;
using System.ComponentModel;
using System.Dynamic;
using System.Diagnostics;
using System.Globalization;
using FusionCommon;
using ICService;
using MillenniumToolkit;
using NativeDataAccess;
using GamlNumerics = Brimerel.GamlIO.Numerics;
using Brimerel.GamlIO.Library;
using ProgressFunction = Brimerel.GamlIO.Library.Experiment.ProgressFunction;

namespace Brimerel.Converters
{
    /// <summary>
    /// This class will export acquisition data to a GAML file
    /// </summary>
    internal partial class GamlConverter
    {
        /// <summary>
        /// Reads the extraction settings of one derived channel into a new ExtractParameter and
        /// appends it to _extractParameters. The append is the last step in the try, so if any Get
        /// throws, nothing is added for this channel and the error is only traced.
        /// </summary>
        private void GetExtractChannelInfo(MillenniumToolkit.DerivedChannel mtkDerivedChannel)
        {
            _dbg.Trace4("[GetExtractChannelInfo] Start");

            var param = new ExtractParameter(); 
            try
            {
                param.DerivedChanName = mtkDerivedChannel.Get("ChannelName");
                param.ExtractType = mtkDerivedChannel.Get("ExtractType");
                param.PDAExtract = mtkDerivedChannel.Get("PDAExtraction");
                param.MSExtract = mtkDerivedChannel.Get("MSExtraction");

                // get for pda: 1st wavelength and 2nd wavelength
                if (param.ExtractType == 1L)
                {
                    param.PDAnm1 = mtkDerivedChannel.Get("FirstWavelength");
                    param.PDAnm2 = mtkDerivedChannel.Get("SecondWavelength");
                }
                else
                {
                    // get for ms: 1st mass and 2nd mass
                    param.MSamu1 = mtkDerivedChannel.Get("FirstMass");
                    param.MSamu2 = mtkDerivedChannel.Get("SecondMass");
                }

                _extractParameters.Add(param);
            }
            catch (Exception e)
            {
                _dbg.Trace("[GetExtractChannelInfo] ERROR: " + ErrorMessages.GetMessage(e));
            }

            _dbg.Trace4("[GetExtractChannelInfo] Finish");

        }
        #region LC Calibration info

        /// <summary>
        /// Loads the LC calibration for the result and writes its header fields, then, for each
        /// curve, its averaged points, its per-channel calibration points and its fit statistics
        /// into parameters. Curve data is grouped under headers built from the curve name, so
        /// curves stay apart in the output.
        /// </summary>
        private void FetchLCCAL(long resultId, Parameters parameters, long channelId)
        {
            _dbg.Trace4("[FetchLCCAL] Start");

            try
            {
                LCCalibration mtkLc = new LCCalibration();
                // The long result ID is narrowed to int, so it must lie within int range to reach
                // the intended record.
                mtkLc.FetchByResultID((int)resultId);

                GamlParameters.Add(parameters, "Date", mtkLc.Date, "LCCalibration", "Date");
                GamlParameters.Add(parameters, "CalibID", mtkLc.CalibID, "LCCalibration", "Calibration ID");
                GamlParameters.Add(parameters, "ProcessingType", mtkLc.ProcessingType, "LCCalibration", "Processing Type");
                GamlParameters.Add(parameters, "ProcMethodName", mtkLc.ProcMethodName, "LCCalibration", "Processing Method Name");
                GamlParameters.Add(parameters, "ProcMethodID", mtkLc.ProcMethodID, "LCCalibration", "Processing Method ID");
                GamlParameters.Add(parameters, "SystemName", mtkLc.SystemName, "LCCalibration", "SystemName");

                foreach (LCCalCurve lcc in mtkLc.LCCalCurves)
                {
                    String hdrAvgPoint = "LCCalCurve_AvgCalPoint_" + lcc.Name;
                    // Averaged points are written for every point on the curve, with no channel
                    // filter.
                    foreach (AvgCalPoint cc in lcc.AvgCalPoints)
                    {
                        GamlParameters.Add(parameters, "AvgResponse", cc.AvgResponse, hdrAvgPoint, "Average Response");
                        GamlParameters.Add(parameters, "AvgValue", cc.AvgValue, hdrAvgPoint, "Average Value");
                        GamlParameters.Add(parameters, "CalulatedValue", cc.CalculatedValue, hdrAvgPoint, "Calculated Value");
                        GamlParameters.Add(parameters, "ErrorOfAvg", cc.ErrorOfAvg, hdrAvgPoint, "Error of Average");
                        GamlParameters.Add(parameters, "Level", cc.Level, hdrAvgPoint);
                        GamlParameters.Add(parameters, "NumPtsInAverage", cc.NumPtsInAverage, hdrAvgPoint, "Number Points in Average");
                        GamlParameters.Add(parameters, "PctDeviation", cc.PctDeviation, hdrAvgPoint, "Percent Deviation");
                    }

                    String hdrLccal = "LCCalCurve_LCCalPoint_" + lcc.Name;
                    foreach (LCCalPoint lc in lcc.LCCalPoints)
                    {
                        // Only calibration points that belong to the requested channel are
                        // exported; points from other channels of the same curve are skipped.
                        if (lc.ChannelID == channelId)
                        {
                            GamlParameters.Add(parameters, "CalculatedValue", lc.CalculatedValue, hdrLccal, "Calculated Value");
                            GamlParameters.Add(parameters, "ChannelID", lc.ChannelID, hdrLccal, "Channel ID");
                            GamlParameters.Add(parameters, "IsIgnoredPt", lc.IsIgnoredPt, hdrLccal, "Is Ignored Point");
                            GamlParameters.Add(parameters, "IsManualPt", lc.IsManualPt, hdrLccal, "Is Manual Point");
                            GamlParameters.Add(parameters, "PctDeviation", lc.PctDeviation, hdrLccal, "Percent Deviation");
                            GamlParameters.Add(parameters, "ResultId", lc.resultId, hdrLccal, "Result ID");
                            GamlParameters.Add(parameters, "Response", lc.Response, hdrLccal);
                            GamlParameters.Add(parameters, "Level", lc.Level, hdrLccal);
                            GamlParameters.Add(parameters, "XValue", lc.XValue, hdrLccal, "X Value");
                        }
                    }


                    String hdrCal = "LCCalCurve_" + lcc.Name;
                    // Counter used only to number coefficient descriptions from zero. For example,
                    // coefficients [1.5, 0.2] give "Coefficient 0" = "1.5" and "Coefficient 1" =
                    // "0.2".
                    int c = 0;
                    foreach (double coe in lcc.Coefficients)
                    {
                        // Invariant culture keeps the decimal separator as "." whatever the
                        // machine locale, so the exported text parses the same everywhere.
                        GamlParameters.Add(parameters, "Coefficient", coe.ToString(CultureInfo.InvariantCulture), hdrCal, "Coefficient " + c);
                        c++;
                    }
                    GamlParameters.Add(parameters, "Equation", lcc.Equation, hdrCal);
                    GamlParameters.Add(parameters, "FitType", lcc.FitType, hdrCal, "Fit Type");
                    GamlParameters.Add(parameters, "FitType Description", Utils.GetFit(lcc.FitType), hdrCal, "Fit Type Description");
                    GamlParameters.Add(parameters, "IsForcedThruZero", lcc.IsForcedThruZero, hdrCal, "Is Forced Through Zero");
                    GamlParameters.Add(parameters, "Name", lcc.Name, hdrCal);
                    GamlParameters.Add(parameters, "Order", lcc.Order, hdrCal);
                    GamlParameters.Add(parameters, "R", lcc.R, hdrCal, "Correlation Coefficient");
                    GamlParameters.Add(parameters, "ResidualSumOfSqrs", lcc.ResidualSumOfSqrs, hdrCal, "Residual Sum Of Squares");
                    GamlParameters.Add(parameters, "RSqrd", lcc.RSqrd, hdrCal, "Coefficient of Determination ");
                    GamlParameters.Add(parameters, "StdError", lcc.StdError, hdrCal, "Standard Error");
                    GamlParameters.Add(parameters, "Weighting", lcc.Weighting, hdrCal);
                    GamlParameters.Add(parameters, "Weighting", Utils.GetWeighting(lcc.Weighting), hdrCal, "Weighting Description");
                }
            }
            catch (Exception e)
            {
                _dbg.Trace("[FetchLCCAL] ERROR: " + ErrorMessages.GetMessage(e));
            }
            _dbg.Trace4("[FetchLCCAL] Finish");
        }

        #endregion
        #region "Method"
        /// <summary>
        /// Fetches a report method by name and exports its fields. The "ReportMethod_" prefix on
        /// the group name is what makes AddMethodParameters add the report-type entries.
        /// </summary>
        private void AddReportMethod(String reportMethodName)
        {
            _dbg.Trace4("[AddReportMethod] Start");
            try
            {
                Method mtkMethod = new Method();
                mtkMethod.Name = (reportMethodName);

                mtkMethod.Fetch(mtkMethodType.mtkReportMethod);
                AddMethodParameters(mtkMethod, _gaml.Parameters, "ReportMethod_" + reportMethodName);
            }
            catch (Exception e)
            {
                _dbg.Trace("[AddReportMethod] ERROR: " + ErrorMessages.GetMessage(e));
            }
            _dbg.Trace4("[AddReportMethod] Finish");

        }
        /// <summary>
        /// Writes the common method fields, then type-specific fields chosen by substring matches
        /// on groupName, then comments and revision history. The group name therefore both labels
        /// the entries and selects which extra fields are written.
        /// </summary>
        private void AddMethodParameters(MillenniumToolkit.Method mtkMethod, Parameters parameters, String groupName)
        {
            _dbg.Trace4("[AddSampleAuditLogs] Start");
            try
            {
                GamlParameters.Add(parameters, "Date", mtkMethod.Date.ToString(CultureInfo.InvariantCulture), groupName);
                GamlParameters.Add(parameters, "ID", mtkMethod.ID.ToString(), groupName);
                GamlParameters.Add(parameters, "IsLocked", mtkMethod.IsLocked.ToString(), groupName, "Is Locked");
                GamlParameters.Add(parameters, "ModifiedBy", mtkMethod.ModifiedBy.ToString(), groupName, "Modified By");
                GamlParameters.Add(parameters, "Version", mtkMethod.Version.ToString(), groupName);
                if (groupName.Contains("ProcessMethod_"))
                {
                    GamlParameters.Add(parameters, "ProcessingType", mtkMethod.ProcessingType.ToString(), groupName, "Processing Type");
                    GamlParameters.Add(parameters, "Processing Type Description", Utils.GetProcessingMethodType(mtkMethod.ProcessingType), groupName, "Processing Type Description");
                }
                if (groupName.Contains("ReportMethod_"))
                {
                    GamlParameters.Add(parameters, "ReportingMethodType", mtkMethod.ReportingMethodType.ToString(), groupName, "Reporting Method Type");
                    GamlParameters.Add(parameters, "Reporting Method Type Description", Utils.GetReportMethodType(mtkMethod.ReportingMethodType), groupName, "Reporting Method Type Description");
                }
                GamlParameters.Add(parameters, "Comments", mtkMethod.Comments, groupName);

                object mtkRevHist = mtkMethod.RevisionHistory;
                // Revision history may be null or DBNull when absent; in either case, no
                // RevisionHistory entry is written.
                if (mtkRevHist != null && mtkRevHist != DBNull.Value)
                {
                    string revisionHistory = "";
                    // The cast expects a string array; any other type throws and is caught below,
                    // which skips the entry. Each item is followed by a newline, so ["a","b"]
                    // becomes "a\nb\n", with a trailing newline.
                    foreach (string item in (string[])mtkRevHist)
                    {
                        revisionHistory = revisionHistory + item + "\n";
                    }
                    GamlParameters.Add(parameters, "RevisionHistory", revisionHistory, groupName, "Revision History");
                }
            }
            catch (Exception e)
            {
                _dbg.Trace("[AddSampleAuditLogs] ERROR: " + ErrorMessages.GetMessage(e));
            }
            _dbg.Trace4("[AddSampleAuditLogs] Finish");
        }
        /// <summary>
        /// Loads the altered-sample record for the injection and adds its revision comment and
        /// revision history to the experiment's parameters under the "Channel" group.
        /// </summary>
        private void AddSampleAuditLogs(int injectionId)
        {
            _dbg.Trace4("[AddSampleAuditLogs] Start");
            try
            {
                AlterSample mtkAlterSample = new AlterSample();

                mtkAlterSample.ID = injectionId;
                mtkAlterSample.Fetch();
                String revisionCommentTemp = mtkAlterSample.RevisionComment;
                // A null or empty revision comment adds no entry, rather than an empty one.
                if (!string.IsNullOrEmpty(revisionCommentTemp))
                {
                    GamlParameters.Add(_experiment.Parameters, "RevisionComment", revisionCommentTemp, "Channel", "Revision Comment");
                }
                object mtkRevHist = mtkAlterSample.RevisionHistory;
                if (mtkRevHist != null && mtkRevHist != DBNull.Value)
                {
                    string revisionHistory = "";
                    foreach (string item in (string[])mtkRevHist)
                    {
                        revisionHistory = revisionHistory + item + "\n";
                    }
                    GamlParameters.Add(_experiment.Parameters, "RevisionHistory", revisionHistory, "Channel", "Revision History");
                }
            }
            catch (System.Exception ex)
            {
                _dbg.Trace("[Connect] ERROR: " + ErrorMessages.GetMessage(ex));

            }
            _dbg.Trace4("[AddSampleAuditLogs] Finish");
        }
        #endregion

        /// <summary>
        /// Writes a database export archive next to the GAML file, using the same path with a .bak
        /// extension. Returns false if any step throws and true otherwise.
        /// </summary>
        private bool DoCreateBackupFile(string gamlFileName, string sampleSetId, MillenniumToolkit.Ids mtkResultIds)
        {
            bool result = true;

            try
            {
                string strBackupFile = Path.ChangeExtension(gamlFileName, ".bak");
                _dbg.Trace4(string.Format("[CreateBackupFile] Creating DB Export file '{0}' ...", strBackupFile));

                Archive archive = new Archive();
                archive.Filename = (strBackupFile);
                archive.Open(mtkArcAccess.mtkArcWrite);

                // Scope is chosen in priority order: a nonzero _resultSetId wins, then an
                // explicit, non-empty result ID list, and only then the sample set.
                if (_resultSetId != 0)
                {
                    archive.CollectResultSet(_resultSetId);
                }
                else if (mtkResultIds.Count > 0)
                {
                    archive.Ids = (mtkResultIds);
                    archive.Collect(mtkArchiveType.mtkResultArcType);
                }
                else
                {
                    // Convert.ToInt32 throws on non-numeric text, which lands in the catch and
                    // returns false.
                    archive.CollectSampleSet(Convert.ToInt32(sampleSetId));
                }
                // Objects are written before the archive is closed, and Clear runs after Close.
                archive.WriteObjects();
                archive.Close();
                archive.Clear();

                _dbg.Trace4("[CreateBackupFile] Export file created.");
            }
            catch (Exception e)
            {
                _dbg.Trace("[Connect] ERROR: " + ErrorMessages.GetMessage(e));

                result = false;
            }

            return result;

        }
        #region GetFromPeak Method

        /// <summary>
        /// Returns the named peak field, or null when the field holds DBNull or cannot be read, so
        /// callers see a single "no value" marker. Read failures are logged as warnings, not
        /// errors.
        /// </summary>
        private object GetPeakField(MillenniumToolkit.Peak mtkPeak, string fieldName)
        {
            object result;

            try
            {
                result = mtkPeak.Get(fieldName);
                if ((result != null) && (result == DBNull.Value))
                {
                    result = null;
                }
            }
            catch (Exception e)
            {
                _dbg.Trace1(string.Format(@"Warning: Cannot get value for field: {0} (error: {1})", fieldName, ErrorMessages.GetMessage(e)));

                result = null;
            }
            return result;
        }
        #endregion GetFromPeak Method
        #region Common conversion utility methods
        /// <summary>
        /// Widens each float to a double element by element. The conversion is exact. An empty
        /// input gives an empty array. A null input throws, since there is no try/catch here.
        /// </summary>
        private double[] ConvertFloatsToDoubles(float[] floatArray)
        {
            var result = new double[floatArray.Length];
            for (int i = 0; i < floatArray.Length; i++)
            {
                result[i] = floatArray[i];
            }
            return result;
        }

        /// <summary>
        /// If the converter is not licensed, it will throw an exception.
        /// Else it will return silently.
        /// </summary>
        /// <param name="idList"></param>
        private void IsValidLicense(string idList)
        {
            // Returns silently only when idList exactly matches one of the two fixed identifier
            // strings, compared case-sensitively. Null, empty or any other value falls through to
            // the throw.
            if (!string.IsNullOrEmpty(idList))
            {
                if (string.Compare(idList, "23E8C3CA-49DB-4730-B6AD-4793CBEC8CF9") == 0 ||
                    string.Compare(idList, "72792419-DE13-4CE8-BDDF-B219D603EE58") == 0)
                    return;
            }
            throw new COMException("Converter is not licensed");
        }
        #endregion Common conversion utility methods
    }
}
