/*
 * Converts one chromatography result's peaks into a new peak table on the given trace array. The
 * table's parameters receive the result's own fields, LCCAL data, every interval's fields and the
 * processing method, in that order. Each peak gets a 1-based number, a position, a height read
 * from the trace's Y data and, when its fields allow, a straight baseline. Both methods catch and
 * log exceptions instead of rethrowing, so a failure can leave a partly filled table in the trace
 * array.
 */
using System;
using MillenniumToolkit;
using Brimerel.GamlIO.Library;
using Brimerel.GamlIO.Library.Model;

namespace Brimerel.Converters
{
    internal partial class GamlConverter
    {
        #region Process Result

        /// <summary>
        /// Adds no table when the result has no peaks. A table added before an exception stays in
        /// the trace array, holding only what was filled in before the failure.
        /// </summary>
        private void GetPeakData(Result mtkResult, TraceArray traceArray)
        {
            _dbg.Trace4("[GetPeakData] Start");

            try
            {
                MillenniumToolkit.Peaks mtkPeaks = mtkResult.Peaks;

                // check if any peaks are defined for this result
                if (mtkPeaks.Count == 0)
                    return;

                PeakTable peakTable = traceArray.PeakTables.AddNew();

                peakTable.Name = "Result ID " + mtkResult.ID;


                // build the parameters

                var viewer = new ResultViewer();
                // The search criteria are set before the field names are read. Those names go to
                // AddFromFields together with the result's values.
                viewer.Criteria = mtkCriteria.mtkSearch;
                string[] fields = viewer.Fields.Value;
                object[] values = mtkResult.Value;

                GamlParameters.AddFromFields(peakTable.Parameters, fields, values, "Result");

                // retrieve and add additional result stuff
                long channelId = mtkResult.Get("ChannelId");
                FetchLCCAL(mtkResult.ID, peakTable.Parameters, channelId);

                double[] yData;
                // These two-element buffers are reused for every peak. Each slot is written before
                // it is read within a branch, so values left over from an earlier peak are never
                // used.
                double[] baseX = new double[2];
                double[] baseY = new double[2];

                yData = traceArray.YData.Values;

                int peakNumber = 0;

                // build and initialize the Peak array
                foreach (MillenniumToolkit.Peak mtkPeak in mtkPeaks)
                {
                    // The counter is incremented first, so numbering starts at 1, and peakNumber -
                    // 1 is the zero-based index of the current peak in mtkResult.Peaks.
                    peakNumber++;

                    Brimerel.GamlIO.Library.Peak peak = peakTable.Peaks.AddNew();

                    // Get Peak Name
                    var name = GetPeakField(mtkPeak, "Name");
                    if (name != null)
                    {
                        string peakName = name.ToString();
                        if (!string.IsNullOrEmpty(peakName))
                            peak.Name = name.ToString();
                    }
                    peak.Number = peakNumber;

                    // Create a trace to draw peak
                    var rt = GetPeakField(mtkPeak, "Retention Time");
                    if (rt != null)
                    {
                        baseX[0] = Convert.ToDouble(rt);
                        // The retention time is turned into an index on the first X axis, and the
                        // trace's Y value at that index becomes the peak height.
                        long indx = traceArray.XData[0].GetValueIndex(baseX[0]);
                        peak.XValue = baseX[0];
                        peak.YValue = yData[indx];

                        var baseStart = GetPeakField(mtkPeak, "BaselineStart");
                        var baseEnd = GetPeakField(mtkPeak, "BaselineEnd");
                        if (baseStart != null && baseEnd != null)
                        {
                            // baseX[0] held the retention time until now; it is overwritten here
                            // with the baseline start.
                            baseX[0] = Convert.ToDouble(baseStart);
                            baseX[1] = Convert.ToDouble(baseEnd);

                            var objOffData = GetPeakField(mtkPeak, "Offset");
                            var objSlopeData = GetPeakField(mtkPeak, "Slope");
                            if (objOffData != null && objSlopeData != null)
                            {
                                // Baseline end heights come from the line offset + x * slope. For
                                // example, offset 2, slope 0.5, start 4 and end 10 give heights 4
                                // and 7.
                                baseY[0] = Convert.ToDouble(objOffData) + baseX[0] * Convert.ToDouble(objSlopeData);
                                baseY[1] = Convert.ToDouble(objOffData) + baseX[1] * Convert.ToDouble(objSlopeData);
                                Baseline baseline = new Baseline();
                                baseline.StartX = baseX[0];
                                baseline.EndX = baseX[1];
                                baseline.StartY = baseY[0];
                                baseline.EndY = baseY[1];
                                peak.AddBaseline(baseline);
                            }
                        }
                    }
                    else
                    {
                        // no retention time, so build a dummy peak
                        peak.XValue = 0.0;
                        peak.YValue = 0.0;
                        Baseline baseLine = new Baseline();
                        baseLine.StartX = 0.0;
                        baseLine.EndX = 0.0;
                        baseLine.StartY = 0.0;
                        baseLine.EndY = 0.0;
                        peak.AddBaseline(baseLine);
                        // Replaces any name set from the Name field above.
                        peak.Name = "Dummy Peak";
                    }

                    // get the custom Peak fields
                    fields = viewer.PeakFields.Value;

                    values = mtkResult.Peaks.Item(peakNumber - 1).Value;

                    GamlParameters.AddFromFields(peak.Parameters, fields, values, "Peak Parameters");
                }

                FetchIntervalData(mtkResult, peakTable.Parameters);

                // get the processing method
                int pmHandle = mtkResult.Get("ProcessingMethodId");
                object objResultSetId = mtkResult.Get("ResultSetId");
                // _resultSetId changes only when the result holds a real value; otherwise the
                // value from an earlier call is kept.
                if ((objResultSetId != null) && (objResultSetId != DBNull.Value))
                    _resultSetId = Convert.ToInt32(objResultSetId);

                GetProcessMethod(pmHandle, peakTable.Parameters);
            }
            catch (Exception ex)
            {
                _dbg.Trace("[GetPeakData] ERROR: " + ErrorMessages.GetMessage(ex));
            }

            _dbg.Trace4("[GetPeakData] Finish");
        }

        /// <summary>
        /// Adds each interval's values under the same header, labelled "Interval". If an exception
        /// occurs, the intervals added before it stay in the parameters.
        /// </summary>
        private void FetchIntervalData(Result mtkResult, Parameters parameters)
        {
            _dbg.Trace4("[FetchIntervalData] Start");

            try
            {
                ITkIntervals mtkIntervals = mtkResult.TkIntervals;

                // no filter is applied, all intervals are fetched
                var rv = new ResultViewer();
                string[] header = rv.IntervalFields.Value;

                foreach (MillenniumToolkit.TkInterval ti in mtkIntervals)
                {
                    object[] values = ti.Value;
                    GamlParameters.AddFromFields(parameters, header, values, "Interval");
                }
            }
            catch (Exception ex)
            {
                _dbg.Trace("[FetchIntervalData] ERROR: " + ErrorMessages.GetMessage(ex));
            }

            _dbg.Trace4("[FetchIntervalData] Finish");
        }
        #endregion
    }
}
