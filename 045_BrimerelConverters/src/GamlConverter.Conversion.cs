/*
 * Exports one Empower sample set to a GAML document and saves it to the given file, returning the
 * IDs of the results it exported. It adds conversion details to the document first, then fetches
 * the channels that match the sample set ID and orders them by injection ID and channel ID. Each
 * new injection ID starts a new experiment in the shared _experiment field, and each channel's
 * field values go either to the document-level parameters or to that experiment. For each channel,
 * the results fetched by its channel ID are passed to GetSpectrumData, or null is passed when the
 * channel has none. Any failure is traced and rethrown as a COMException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using MillenniumToolkit;
using Brimerel.GamlIO.Library;

namespace Brimerel.Converters
{
    /// <summary>
    /// GAML file converter from Empower
    /// </summary>
    partial class GamlConverter
    {
        /// <summary>
        /// Acquire a sample set from Empower, and export it to a GAML file.
        /// </summary>
        /// <param name="databaseName">Empower database name</param>
        /// <param name="projectName">Empower project name</param>
        /// <param name="sampleSetName">Sample set being exported</param>
        /// <param name="sampleSetId">Sample set ID being exported</param>
        /// <param name="gamlFileName">Name of the GAML file that will be created</param>
        /// <param name="mtkResultIds">Output parameter for the MtkResult IDs that have been exported.</param>
        private void DoCreateGamlFile(string databaseName, string projectName, string sampleSetName, string sampleSetId,
            string gamlFileName, out Ids mtkResultIds)
        {
            _dbg.Trace4("[DoCreateGamlFile] Start");
            _resultSetId = 0;
            try
            {
                // A new document is made on each call, so parameters from an earlier export are
                // not carried into this one.
                _gaml = new Gaml();
                mtkResultIds = new Ids();

                ChannelViewer channelViewer = new ChannelViewer
                {
                    Criteria = mtkCriteria.mtkSearch
                };
                SearchField searchField = new SearchField
                {
                    Type = mtkFieldType.mtkChannel,
                    Name = "SampleSetId",
                    Condition = sampleSetId
                };
                channelViewer.SearchFields.Add(searchField);
                Channels channels = channelViewer.Fetch();

                ResultViewer resultViewer = new ResultViewer
                {
                    Criteria = mtkCriteria.mtkSearch
                };
                // The channel fetch has already run, so the same search field object is reused for
                // results by ChannelID. Its Condition is set to each channel's ID before every
                // result fetch below.
                searchField.Type = mtkFieldType.mtkResult;
                searchField.Name = "ChannelID";
                resultViewer.SearchFields.Add(searchField);

                _gaml.Name = sampleSetName;
                Parameters gamlParams = _gaml.Parameters;

                GamlParameters.Add(gamlParams, "converter_name", "Empower3", "Data Conversion",
                    "Converter name");
                GamlParameters.Add(gamlParams, "converter_description", "Empower 3 Chromatography Data System",
                    "Data Conversion", "Converter description");
                // The version stays empty when the assembly has no file location.
                var converterVersion = "";
                string converterLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                if (!String.IsNullOrEmpty(converterLocation))
                {
                    converterVersion = FileVersionInfo.GetVersionInfo(converterLocation).FileVersion;
                }
                GamlParameters.Add(gamlParams, "converter_version", converterVersion, "Data Conversion",
                    "Converter version");
                // Local time on a 12-hour clock with an AM/PM designator, so 14:05 becomes
                // "02:05:00 PM".
                GamlParameters.Add(gamlParams, "conversion_date", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss tt"),
                    "Data Conversion", "Conversion date");
                // For example, database Db1, project P1, sample set SetA with ID 42 give
                // "DB=Db1;PRJ=P1;SMP=SetA_42".
                var converterInputSource = "DB=" + databaseName + ";PRJ=" + projectName + ";SMP=" + sampleSetName +
                                                "_" + sampleSetId;
                GamlParameters.Add(gamlParams, "converter_input_source", converterInputSource,
                    "Data Conversion", "Converter input source");
                GamlParameters.Add(gamlParams, "converter_output_file", gamlFileName, "Data Conversion",
                    "Converter output file name");
                GamlParameters.Add(gamlParams, "ProjectName", projectName, "Project", "Project name");

                _dbg.Trace4(String.Format("[DoCreateGamlFile] Channel Count: {0}", channels.Count));

                //Define the parameters we want to export for each channels
                String[] parameterNames = (String[]) channelViewer.Fields.Value;
                
                //List that will help ordering the channels by injections
                SortedDictionary<String, int> sortedChannels = new SortedDictionary<string, int>();

                //Sort the channels using the InjectionId as the main registry
                for (int i = 0; i < channels.Count; i++)
                {
                    Channel channel = (Channel) channels.Item(i);
                    int channelId = channel.ID;
                    var injectionId = channel.Get("InjectionId");
                    // Keys compare as strings, not numbers, so injection 10 sorts before injection
                    // 2. SortedDictionary.Add throws if the same injection and channel ID pair
                    // occurs twice.
                    string key = injectionId.ToString() + ":" + channelId.ToString();
                    // Only the ID is kept, and the channel object is looked up again in the loop
                    // below.
                    sortedChannels.Add(key, channelId);
                }

                int currentInjId = 0, injId;
                String sampleName = "";

                foreach (KeyValuePair<String, int> keyValuePair in sortedChannels)
                {
                    Channel channel = null;
                    int channelId = keyValuePair.Value;
                    // Every sorted ID came from this same collection, so the scan finds it. The
                    // work grows with the square of the channel count.
                    for (int i = 0; i < channels.Count; i++)
                    {
                        channel = (Channel) channels.Item(i);
                        if (channel.ID == channelId)
                            break;
                    }

                    int id = channel.ID;
                    var sampleId = channel.Get("SampleSetId");
                    // Channels whose sample set ID does not match as a string are skipped
                    // entirely: they get no experiment, parameters or results.
                    if (sampleId.ToString().Equals(sampleSetId))
                    {
                        object injIdObj = channel.Get("InjectionId");
                        injId = Convert.ToInt32(injIdObj);
                        // Sorting puts channels of one injection next to each other, so they share
                        // one experiment. A change of injection ID starts a new experiment.
                        if (injId != currentInjId)
                        {
                            _experiment = _gaml.Experiments.AddNew();
                            currentInjId = injId;
                        }

                        // Values are read by position, so the value array must line up index for
                        // index with the field names taken from the channel viewer.
                        object[] parameterValues = (object[]) channel.Value;
                        String channelElementID = "Channel_" + id;
                        
                        for (int i = 0; i < parameterNames.Length; i++)
                        {
                            String paramName = parameterNames[i];
                            object paramVal = parameterValues[i];
                            // Sample-set fields go to the document-level parameters for every
                            // matching channel. The three special fields trigger an extra lookup
                            // first, and then they are still added with their raw value at the end
                            // of this branch.
                            if (Utils.IsSampleSetParameter(paramName))
                            {
                                if (paramName.Equals("SampleSetMethod"))
                                {
                                    GetSampleSetMethod(paramVal.ToString());
                                }
                                else if (paramName.Equals("InstrumentMethodId"))
                                {
                                    String frmName = GamlInstrumentSetup.GetSetup(Convert.ToInt32(paramVal),
                                        gamlParams);
                                    GamlParameters.Add(gamlParams, "InstrumentMethodName", frmName, "Sample Set");
                                }
                                else if (paramName.Equals("AcqMethodSet"))
                                {
                                    String methodName = GetAcquisitionMethodSet(paramVal.ToString(), "AcqMethodSet");
                                    if (!string.IsNullOrEmpty(methodName)) AddReportMethod(methodName);
                                }

                                GamlParameters.Add(gamlParams, paramName, paramVal, "Sample Set");
                            }
                            else if (paramName.Equals("Channel") || paramName.Equals("DetUnits") ||
                                     paramName.Equals("ChannelId") || paramName.Equals("ChannelDescription"))
                            {
                                // Channel and DetUnits are read directly from the channel further
                                // down. ChannelId and ChannelDescription are not exported as
                                // parameters.
                                continue;
                            }
                            else
                            {
                                if (paramName.Equals("SampleName"))
                                {
                                    // sampleName is not reset between channels, so each experiment
                                    // takes the last SampleName seen. If no channel has one, the
                                    // name is the empty string.
                                    sampleName = paramVal.ToString();
                                }

                                if (Utils.IsChannelParameter(paramName))
                                {
                                    String paramKey = null;
                                    if (paramName.Equals("Channel"))
                                    {
                                        paramKey = "ChannelName";
                                    }

                                    // Parameters are grouped under "Channel_" plus the channel ID,
                                    // for example "Channel_1234", so several channels in one
                                    // experiment keep separate groups.
                                    GamlParameters.Add(_experiment.Parameters, paramName, paramVal,
                                        channelElementID,
                                        null, paramKey);

                                    // The numeric SampleType and ChannelType codes also get a
                                    // readable description entry in the same channel group.
                                    switch (paramName)
                                    {
                                        case "SampleType":
                                        {
                                            int code = Convert.ToInt32(paramVal);
                                            GamlParameters.Add(_experiment.Parameters,
                                                "SampleTypeDescription", Utils.GetSampleTypeName(code),
                                                channelElementID, "Sample Type Description");
                                            break;
                                        }
                                        case "ChannelType":
                                        {
                                            int channelTypeCode = Convert.ToInt32(paramVal);
                                            GamlParameters.Add(_experiment.Parameters,
                                                "ChannelTypeDescription", Utils.GetChannelType(channelTypeCode),
                                                channelElementID, "Channel Type Description");
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Fields that are neither sample-set nor channel fields are
                                    // stored in the "Custom Field" group of the experiment.
                                    GamlParameters.Add(_experiment.Parameters, paramName, paramVal,
                                        "Custom Field");
                                }
                            }
                        }

                        // This runs once per matching channel, so an injection with several
                        // channels passes the same injection ID more than once.
                        AddSampleAuditLogs(injId);
                        //Add Experiment end date (on channels using Acquisition date)
                        object dateAcquired = channel.Get("DateAcquired");
                        // Only a real DateTime is used. It is converted to UTC, and a later
                        // channel of the same injection overwrites the value.
                        if (dateAcquired != null && dateAcquired is DateTime)
                        {
                            DateTime dt = (DateTime) dateAcquired;
                            _experiment.CollectDate = dt.ToUniversalTime();
                            _experiment.CollectDateSet = true;
                        }

                        _experiment.Name = sampleName;
                        String dataChannelName = channel.Get("Channel");
                        var detUt = channel.Get("DetUnits");
                        // The raw field value is cast straight to the channel type enum.
                        mtkChannelType channelType = (mtkChannelType) channel.Get("ChannelType");
                        object samplingRateObj = channel.Get("SamplingRate");
                        float samplingRate = 0;
                        // A missing or DBNull sampling rate leaves the rate at 0.
                        if (samplingRateObj != null && samplingRateObj != DBNull.Value)
                        {
                            samplingRate = Convert.ToSingle(samplingRateObj);
                        }

                        //Get the result for this/these channel(s)
                        searchField.Condition = id.ToString();
                        Results results = resultViewer.Fetch();

                        // A channel with no results is still exported, with a null result passed
                        // to GetSpectrumData.
                        if (results.Count == 0)
                        {
                            GetSpectrumData(null, id,
                                dataChannelName, channelType, detUt.ToString(), samplingRate, channel);
                        }
                        else
                        {
                            for (int j = 0; j < results.Count; j++)
                            {
                                Result result = (Result) results.Item(j);
                                mtkResultIds.Add(result.ID);
                                //We only receive the first result in this case
                                if ((channelType == mtkChannelType.mtkChannel3dPDA ||
                                     channelType == mtkChannelType.mtkChannel3dMS) &&
                                    (_extractParameters.Count == 0 && j > 0))
                                {
                                    break;
                                }

                                GetSpectrumData(result, id,
                                    dataChannelName, channelType, detUt.ToString(), samplingRate, channel);
                            }
                        }
                    }
                }

                _dbg.Trace4(String.Format("[DoCreateGamlFile] Gamlio.SaveFile: {0} ...", gamlFileName));
                // The file is saved only after every channel has been processed. Nothing is saved
                // here if an earlier step throws.
                Gamlio.SaveToFile(_gaml, gamlFileName, true, true);
            }
            catch (Exception e)
            {
                var message = "Creation of GAML file failed. (" + ErrorMessages.GetMessage(e) + ")";
                _dbg.Trace("[DoCreateGamlFile] ERROR: " + message);
                // Only the message text is carried into the COMException; the original exception
                // is not attached as its inner exception.
                throw new COMException(message);
            }

            // This is reached only on success, because the catch block always rethrows.
            _dbg.Trace4("[DoCreateGamlFile] Finish");
        }
    }
}
