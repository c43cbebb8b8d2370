/*
 * Looks up a sample set method by name and copies its details into the converter's shared GAML
 * parameter collection. The details are its plate layouts, header properties, revision history and
 * every sample set line, including each line's fields, cumulative percents, moments, K-alphas and
 * mole weights. Group names combine a fixed prefix with a 1-based line index and a 1-based item
 * index, so repeated entries stay apart. Any exception is caught and traced, so parameters added
 * before the failure remain and the caller gets no error back.
 */
using System;
using Brimerel.GamlIO.Library;

namespace Brimerel.Converters
{
    partial class GamlConverter 
    {
        /// <summary>
        /// Get Sample Set Method parameters.
        /// </summary>
        /// <param name="sampleSetMethodName">Sample Set Method name</param>
        private void GetSampleSetMethod(string sampleSetMethodName)
        {
            _dbg.Trace4("[GetSampleSetMethod] Start");
            _dbg.Trace4($"[GetSampleSetMethod] sampleSetMethodName: {sampleSetMethodName}");

            // The flag stays false unless an exact, case-sensitive name match is found; in that
            // case nothing is added to the parameters.
            bool addedSampleSetMethod = false;
            try
            {
                Parameters parameters = _gaml.Parameters;

                var ssmMethodToolkit = new MillenniumToolkit.Method();
                var ssmMethodNames = ssmMethodToolkit.Names(MillenniumToolkit.mtkMethodType.mtkSampleSetMethod);

                // Names may return null or DBNull.Value, and casting DBNull.Value to string[]
                // would throw, so both are checked first.
                if (ssmMethodNames != null && ssmMethodNames != DBNull.Value)
                {
                    foreach (string ssmMethodName in (string[])ssmMethodNames)
                    {
                        if (ssmMethodName.Equals(sampleSetMethodName))
                        {
                            ssmMethodToolkit.Name = ssmMethodName;
                            ssmMethodToolkit.Fetch(MillenniumToolkit.mtkMethodType.mtkSampleSetMethod);
                            addedSampleSetMethod = true;
                            // The search stops at the first match.
                            break;
                        }
                    }
                }

                var group = "Sample Set Method";

                if (true == addedSampleSetMethod)
                {
                    // Sample Set Method
                    var sampleSetMethod = new MillenniumToolkit.SampleSetMethod();
                    // The Method object fetched above is not read again; all the details added
                    // below come from this separately fetched object.
                    sampleSetMethod.Name = sampleSetMethodName;
                    sampleSetMethod.Fetch();

                    // Plate Layouts
                    foreach (MillenniumToolkit.PlateLayout plateLayout in sampleSetMethod.PlateLayouts)
                    {
                        foreach (var fieldName in plateLayout.Fields.Value)
                        {
                            var val = plateLayout.Get(fieldName);
                            // Each layout gets its own group built from its name, so a layout
                            // named "A" adds its fields under "PlateLayout_A".
                            GamlParameters.Add(parameters, fieldName, val, "PlateLayout_" + plateLayout.Name);
                        }
                    }

                    // Only Name is skipped when empty; the other header values are always added,
                    // with Date, Version and IsLocked turned into text by ToString.
                    if (false == String.IsNullOrEmpty(sampleSetMethod.Name))
                        GamlParameters.Add(parameters, "Name", sampleSetMethod.Name, group, "Sample Set Method Name");
                    GamlParameters.Add(parameters, "Date", sampleSetMethod.Date.ToString(), group, "Date");
                    GamlParameters.Add(parameters, "Version", sampleSetMethod.Version.ToString(), group, "Version");
                    GamlParameters.Add(parameters, "ModifiedBy", sampleSetMethod.ModifiedBy, group, "Modified By");
                    GamlParameters.Add(parameters, "RevisionComment", sampleSetMethod.RevisionComment, group, "Revision Comment", "MiscInformation");
                    GamlParameters.Add(parameters, "IsLocked", sampleSetMethod.IsLocked.ToString(), group, "Is Locked");
                    var revisionHistory = sampleSetMethod.RevisionHistory;
                    if (revisionHistory != null && revisionHistory != DBNull.Value)
                    {
                        // Every entry is followed by a newline, so the history {"r1", "r2"}
                        // becomes "r1\nr2\n".
                        var result = string.Empty;
                        foreach (string str in (string[])revisionHistory)
                            result += str.ToString() + "\n";
                        GamlParameters.Add(parameters, "RevisionHistory", result, group, "Revision History");
                    }

                    // The group variable is reused as a prefix, so the second line's fields go
                    // under "SampleSetMethod_SampleSetLine_2".
                    group = "SampleSetMethod_SampleSetLine_";
                    var sampleSetLineIndex = 1;
                    string key;
                    foreach (MillenniumToolkit.SampleSetLine sampleSetLine in sampleSetMethod.SampleSetLines)
                    {
                        // Values and field names are paired by position: the i-th name takes the
                        // i-th value. If there are fewer values than names, the indexing throws,
                        // and the catch below stops all further processing.
                        object[] sampleSetLineFields = sampleSetLine.Value;
                        string[] fieldNames = sampleSetLine.Fields.Value;
                        var i = 0;
                        foreach (var fieldName in fieldNames)
                        {
                            key = group + sampleSetLineIndex;
                            // Unrecognised field names are sent to a separate group, for example
                            // "SampleSetMethod_SampleSetLine_1_Custom".
                            if (true != Utils.IsKnownParameter(fieldName))
                                key = key + "_Custom";
                            string alias = null;
                            // The Vial field is added with the alias VialNumber; every other field
                            // has no alias.
                            if (fieldName.Equals("Vial"))
                                alias = "VialNumber";
                            GamlParameters.Add(parameters, fieldName, sampleSetLineFields[i++], key, null, alias);
                        }

                        var groupIndex = 1;
                        // Cum Percents
                        foreach (MillenniumToolkit.CumPercent cumPercent in sampleSetLine.Moments.CumPercents)
                        {
                            // The cumulative percents are read from the line's Moments collection
                            // rather than from the line itself.
                            key = group + sampleSetLineIndex + "_CumPercent_" + groupIndex.ToString();
                            GamlParameters.AddFromFields(parameters, cumPercent.Fields.Value, cumPercent.Value, key);
                            ++groupIndex;
                        }

                        groupIndex = 1;
                        // Moments
                        foreach (MillenniumToolkit.Moment moment in sampleSetLine.Moments)
                        {
                            key = group + sampleSetLineIndex + "_Moment_" + groupIndex.ToString();
                            GamlParameters.AddFromFields(parameters, moment.Fields.Value, moment.Value, key);
                            ++groupIndex;
                        }

                        groupIndex = 1;
                        // KAlphas
                        foreach (MillenniumToolkit.KAlpha KAlpha in sampleSetLine.KAlphas)
                        {
                            key = group + sampleSetLineIndex + "_KAlphas_" + groupIndex.ToString();
                            GamlParameters.AddFromFields(parameters, KAlpha.Fields.Value, KAlpha.Value, key);
                            ++groupIndex;
                        }

                        groupIndex = 1;
                        // Mole Weights
                        foreach (MillenniumToolkit.MoleWeight moleWeight in sampleSetLine.MoleWeights)
                        {
                            key = group + sampleSetLineIndex + "_MoleWeight_" + groupIndex.ToString();
                            GamlParameters.AddFromFields(parameters, moleWeight.Fields.Value, moleWeight.Value, key);
                            ++groupIndex;
                        }
                        // The line index advances only after all four sub-collections of the
                        // current line have been added.
                        ++sampleSetLineIndex;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged through Trace rather than Trace4 and then swallowed, so the
                // Finish trace below still runs.
                _dbg.Trace("[GetSampleSetMethod] ERROR: " + Brimerel.Converters.ErrorMessages.GetMessage(e));
            }

            _dbg.Trace4("[GetSampleSetMethod] Finish");
        }
    }
}
