/*
 * Finds a method set whose name exactly matches the requested acquisition method name in the
 * toolkit's list of method set names, fetches it, and copies its derived channels, header
 * properties, revision history and method set lines into the parameter collection of _gaml. Header
 * values and lines for a matched set go under the group "<methodGroup>_<setName>", while derived
 * channel values go under groups keyed by channel name. The returned string is the report method
 * of the last method set line processed, or "" when nothing matched, the set has no lines, or an
 * exception occurs before the first line is reached.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

using MillenniumToolkit;

using Brimerel.ChromQual.Framework;
using Brimerel.GamlIO.Library;

namespace Brimerel.Converters
{
    partial class GamlConverter
    {
        #region Methods Set section functions

        /// <summary>
        /// acquisitionMethodName is compared with string.Equals, so the match is ordinal and
        /// case-sensitive; methodGroup only prefixes the group name.
        /// </summary>
        private string GetAcquisitionMethodSet (string acquisitionMethodName, string methodGroup)
        {
            _dbg.Trace4 ("[GetAcquisitionMethodSet] Start");

            _dbg.Trace4 (string.Format (CultureInfo.InvariantCulture, "[GetAcquisitionMethodSet] acquisitionMethodName: {0}", acquisitionMethodName));
            _dbg.Trace4 (string.Format (CultureInfo.InvariantCulture, "[GetAcquisitionMethodSet] methodGroup: {0}", methodGroup));
            string acquisitionMethodSetName = "";

            // Derived channels are written only for the first matching set, so a name listed twice
            // would add header values and lines again but not the channels.
            bool first = true;

            // Every Add call below writes into this one collection taken from _gaml.
            Parameters _parameters = _gaml.Parameters;
            // A failure from the toolkit or a cast ends all processing, and parameters already
            // added stay in the collection.
            try
            {
                var methodSet = new MillenniumToolkit.MethodSet();
                var fetchObj = new MillenniumToolkit.Method();
                // Names returns an object that is cast to string[]; if the cast fails, control
                // passes to the catch block.
                var acquisitionMethodSetNames = ((string[])(fetchObj.Names (mtkMethodType.mtkMethodSetMethod)));

                foreach (var setName in acquisitionMethodSetNames)
                {
                    if (setName.Equals (acquisitionMethodName))
                    {
                        methodSet.Name = setName;
                        // Name must be set before Fetch, and every property read below comes from
                        // the fetched set.
                        methodSet.Fetch ();

                        // For example, methodGroup "Acq" and set "MS1" give the group "Acq_MS1".
                        string _methodGroup = methodGroup + "_" + setName;

                        // DerivedChannels ////////////////////////////
                        if (first)
                        {
                            var derivedChannels = methodSet.DerivedChannels;

                            foreach (MillenniumToolkit.DerivedChannel derivedChannel in derivedChannels)
                            {
                                // Called for each channel before any of that channel's fields are
                                // added.
                                GetExtractChannelInfo (derivedChannel);

                                var derivedChannelParamNames = (string[])derivedChannel.Fields.Value;
                                // The channel name is read at index 0 and becomes part of the
                                // group, e.g. "DerivedChannel_Ch1".
                                string derivedChannelName = ((IDerivedChannel)derivedChannel).Get("ChannelName", 0);
                                foreach (string parmName in derivedChannelParamNames)
                                {
                                    object parmValue = ((IDerivedChannel)derivedChannel).Get (parmName, 0);
                                    string _derivedChannelGroup = "DerivedChannel_" + derivedChannelName;
                                    // Parameters not recognised by Utils.IsKnownParameter go under
                                    // a separate "_Custom" group for the same channel.
                                    if (!Utils.IsKnownParameter (parmName))
                                        _derivedChannelGroup += "_Custom";

                                    string name = null;
                                    // Only "Description" gets a value for the last Add argument;
                                    // for every other field it stays null.
                                    if (parmName.Equals ("Description"))
                                        name = "ChannelDescription";

                                    GamlParameters.Add (_parameters, parmName, parmValue, _derivedChannelGroup, null, name);
                                }

                                // DerivedChannel_PDATimedWavelengths
                                foreach (MillenniumToolkit.PDATimedWavelength pdaTimedWavelength in derivedChannel.PDATimedWavelengths)
                                {
                                    var paramNames = (string[])pdaTimedWavelength.Fields.Value;
                                    // The counter restarts at 1 for each timed wavelength and
                                    // advances per field, so the first field goes to
                                    // "PDATimedWavelengths1", the second to
                                    // "PDATimedWavelengths2", and so on.
                                    int i = 1;
                                    foreach (string paramName in paramNames)
                                    {
                                        string derivedChannelGroup2 = "PDATimedWavelengths" + i.ToString ();

                                        GamlParameters.Add (_parameters, paramName, pdaTimedWavelength.Get (paramName, 0), derivedChannelGroup2);

                                        i++;
                                    }
                                }
                            }
                            first = false;
                        }

                        if (methodSet.Name != null)
                            GamlParameters.Add (_parameters, "MethodSetName", methodSet.Name, _methodGroup);

                        // The invariant culture keeps the date text independent of the machine's
                        // locale.
                        GamlParameters.Add (_parameters, "Date", methodSet.Date.ToString (CultureInfo.InvariantCulture), _methodGroup);
                        GamlParameters.Add (_parameters, "Version", methodSet.Version.ToString (), _methodGroup);

                        // DefaultProcessMethod is skipped when null or empty, while the other
                        // optional strings below are skipped only when null.
                        if (!String.IsNullOrEmpty (methodSet.DefaultProcessMethod))
                        {
                            GamlParameters.Add (_parameters, "DefaultProcessMethod", methodSet.DefaultProcessMethod, _methodGroup);
                        }

                        if (methodSet.DefaultReportMethod != null)
                            GamlParameters.Add (_parameters, "DefaultReportMethod", methodSet.DefaultReportMethod, _methodGroup);

                        GamlParameters.Add (_parameters, "Delete3DChannel", methodSet.Delete3DChannel.ToString(), _methodGroup);

                        if (methodSet.ExportMethod != null)
                            GamlParameters.Add (_parameters, "ExportMethod", methodSet.ExportMethod, _methodGroup);

                        if (methodSet.InstrumentMethod != null)
                            GamlParameters.Add (_parameters, "InstrumentMethod", methodSet.InstrumentMethod.ToString (), _methodGroup);

                        GamlParameters.Add (_parameters, "IsLocked", methodSet.IsLocked.ToString (), _methodGroup);

                        if (methodSet.ModifiedBy != null)
                            GamlParameters.Add (_parameters, "ModifiedBy", methodSet.ModifiedBy.ToString (), _methodGroup);

                        if (methodSet.PDA3DBlankSubtraction != null)
                            GamlParameters.Add (_parameters, "PDA3DBlankSubtraction", methodSet.PDA3DBlankSubtraction.ToString (), _methodGroup);

                        if (methodSet.RevisionComment != null)
                            GamlParameters.Add (_parameters, "RevisionComment", methodSet.RevisionComment.ToString (), _methodGroup, "Revision Comment");

                        object revHistory = methodSet.RevisionHistory;
                        // RevisionHistory can be null or DBNull.Value; both are excluded before
                        // the cast to string[].
                        if ((revHistory != null)&&(revHistory != (object)DBNull.Value))
                        {
                            var revHistoryStr = "";
                            foreach (var rev in ((string[])revHistory))
                            {
                                // Each entry is followed by a newline, so the entries "a" and "b"
                                // give "a\nb\n".
                                revHistoryStr += rev.ToString () + "\n";
                            }
                            GamlParameters.Add (_parameters, "RevisionHistory", revHistoryStr, _methodGroup, "Revision History");
                        }

                        var methodSetLines = methodSet.MethodSetLines;
                        int k = 1;
                        foreach (MillenniumToolkit.MethodSetLine methodSetLine in methodSetLines)
                        {
                            var methodSetVal = "";
                            // The three parts are joined with no separator except their leading
                            // four spaces, e.g. "    1) Channel Name: X    1) Processing Method: Y
                            // 1) Reporting Method: Z".
                            methodSetVal += string.Format (CultureInfo.InvariantCulture, "    {0}) Channel Name: {1}", k, methodSetLine.ChannelName);
                            methodSetVal += string.Format (CultureInfo.InvariantCulture, "    {0}) Processing Method: {1}", k, methodSetLine.ProcessingMethod);
                            methodSetVal += string.Format (CultureInfo.InvariantCulture, "    {0}) Reporting Method: {1}", k, methodSetLine.ReportMethod);
                            // This value is overwritten for every line, so the last line's report
                            // method is the one returned.
                            acquisitionMethodSetName = methodSetLine.ReportMethod;
                            _dbg.Trace4 ("[GetAcquisitionMethodSet] acquisitionMethodSetName: " + acquisitionMethodSetName);

                            var lineNumber = k.ToString ();
                            // Line parameters are named "MethodSetLines_1", "MethodSetLines_2" and
                            // so on, in the order the toolkit enumerates them.
                            GamlParameters.Add (_parameters, "MethodSetLines_" + lineNumber, methodSetVal, _methodGroup, "MethodSet Lines_" + lineNumber);

                            k++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is traced and not rethrown, so callers only see the value
                // collected before the failure.
                _dbg.Trace ("[GetAcquisitionMethodSet] ERROR: " + ErrorMessages.GetMessage (ex));
            }
            _dbg.Trace4 ("[GetAcquisitionMethodSet] Finish");
            return (acquisitionMethodSetName);
        }
        #endregion
    }
}
