/*
 * Fits a piecewise-linear baseline under a chromatogram given as parallel x and y arrays.
 * GenerateInHouseBaseLine runs three stages in order. GetValleys picks valley points around local
 * maxima as markers. ProcessBaselineAsChromatogram runs GetValleys again on those markers, then
 * for up to ten rounds inserts the deepest sample under any segment the signal dips below.
 * ConstructBaselineFromMarkers interpolates the markers back onto every x. Markers are copied from
 * input x values and found later by exact equality with forward-only scans, and each method except
 * PeakPos catches its own exceptions and passes them to Tracer.Exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS.PeakDetection
{
    /// <summary>
    /// Class used for detecting the baseline
    /// </summary>
    internal class ChromatogramProcessing
    {
        /// <summary>
        /// Generates the baseline after processing the chromatogram as a separate entity
        /// </summary>
        public static void GenerateInHouseBaseLine(double[] arrDblXData, double[] arrDblYData, int nInitialCoefficient, 
            int nProcessedChromatogramCoefficient, out double[] arrDblBaseLine)
        {
            // The output starts as an empty array, so if a stage fails before
            // ConstructBaselineFromMarkers assigns it, the caller gets an empty baseline rather
            // than null.
            arrDblBaseLine = new double[0];
            try
            {
                // The stages share no state; each stage's marker arrays are handed to the next
                // only through these out parameters.
                double[] arrBaselineMarkerX = null;
                double[] arrBaselineMarkerY = null;
                // Detect valleys in the chromatogram (ie TIC) to use as baseline markers
                GetValleys(arrDblXData, arrDblYData, nInitialCoefficient, out arrBaselineMarkerX, out arrBaselineMarkerY);
                double[] arrNewBaselineMarkerX = null;
                double[] arrNewBaselineMarkerY = null;
                // Detect valleys in the baseline markers treated as a chromatogram
                // and adjust the baseline markers accordingly
                ProcessBaselineAsChromatogram(arrDblXData, arrDblYData, arrBaselineMarkerX, arrBaselineMarkerY,
                                              nProcessedChromatogramCoefficient, out arrNewBaselineMarkerX, out arrNewBaselineMarkerY);
                // Construct the baseline using the newly found baseline markers
                ConstructBaselineFromMarkers(arrDblXData, arrNewBaselineMarkerX, arrNewBaselineMarkerY, out arrDblBaseLine);
                
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }

        /// <summary>
        /// Draws lines between the baseline markers specified
        /// </summary>
        private static void ConstructBaselineFromMarkers(double[] arrXData, double[] arrBaselineMarkerX, double[] arrBaselineMarkerY, out double[] arrDblBaseLine)
        {
            // Writes one baseline value per x sample by linear interpolation between consecutive
            // markers, locating each marker by exact equality with a sample x.
            arrDblBaseLine = new double[0];
            try
            {
                // Samples before the first marker and after the last one are never written and
                // stay 0. Example: x {0,1,2,3,4} with markers at x 1 and 3 (y 10 and 20) gives {0,
                // 10, 15, 20, 0}.
                arrDblBaseLine = new double[arrXData.Length];
                int nBaselinePointsIndex = 0;
                // With no markers the result is all zeros of the data's length.
                if (arrBaselineMarkerX.Length != 0)
                {
                    int iStart = 0;
                    int iEnd = 0;
                    // The write index advances with the search, so writing begins at the first
                    // marker's sample.
                    while (iEnd < arrXData.Length && arrXData[iEnd] != arrBaselineMarkerX[0])
                    {
                        iEnd++;
                        nBaselinePointsIndex++;
                    }
                    for (int i = 0; i < arrBaselineMarkerX.Length - 1; i++)
                    {
                        double x0 = arrBaselineMarkerX[i];
                        double y0 = arrBaselineMarkerY[i];
                        double x1 = arrBaselineMarkerX[i + 1];
                        double y1 = arrBaselineMarkerY[i + 1];

                        iStart = iEnd;
                        // The search resumes from the previous marker, so markers must appear in
                        // the same order as their samples in arrXData.
                        while (iEnd < arrXData.Length && arrXData[iEnd] != x1)
                        {
                            iEnd++;
                        }
                        // Each segment writes from its left marker up to but not including its
                        // right marker; that sample is written by the next segment.
                        double m = (y1 - y0) / (x1 - x0);
                        double c = y0 - m * x0;

                        for (int j = iStart; j < iEnd; j++)
                        {
                            double dblBaseLineValue = m * arrXData[j] + c;
                            arrDblBaseLine[nBaselinePointsIndex] = dblBaseLineValue;
                            nBaselinePointsIndex++;
                        }
                    }

                    // The last marker's sample gets the marker's y directly, since no segment
                    // writes its own right end.
                    arrDblBaseLine[nBaselinePointsIndex] = arrBaselineMarkerY[arrBaselineMarkerY.Length - 1];
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }

        /// <summary>
        /// Turns local maxima of arrYData into baseline markers: the start chosen for each peak,
        /// the end of the last peak, and the first and last samples where these don't already cover
        /// them. With no local maximum both outputs stay empty. Example: y {2,5,1,1,6,3} has peaks
        /// at indices 1 and 4, valleys {2,3,5}, starts {0,3} and ends {2,5}, so the markers are at
        /// indices 0, 3 and 5.
        /// </summary>
        private static void GetValleys(double[] arrXData, double[] arrYData, int nCoefficient, out double[] arrValleyX, out double[] arrValleyY)
        {
            arrValleyX = new double[0];
            arrValleyY = new double[0];
            try
            {
                
                ArrayList arrListValleyX = new ArrayList();
                ArrayList arrListValleyY = new ArrayList();

                double[] arrDblPeak = null;
                List<double> peaks = new List<double>();
                // A peak must be strictly higher than both neighbours, so flat tops and the two
                // end samples never count; indices are kept as doubles for DetectValleys.
                for (int i = 1; i < arrYData.Length - 1; i++)
                {
                    if (arrYData[i] > arrYData[i - 1] && arrYData[i] > arrYData[i + 1])
                    {
                        peaks.Add(i);
                    }
                }
                arrDblPeak = peaks.ToArray();

                // Detect valleys for the specified set of peaks
                double[] arrDblValley = null;
                DetectValleys(arrYData, arrDblPeak, out arrDblValley);

                // Detect start and end of peaks for the specified set of peaks
                double[] arrStart = null;
                double[] arrEnd = null;
                // The last index is passed so a peak with no later valley can end at the final
                // sample.
                DetectStartAndEnd(arrXData.Length - 1, arrDblPeak, arrDblValley, out arrStart, out arrEnd);

                // Markers are built only from a non-empty, matching start/end pair; otherwise the
                // outputs stay empty.
                if (arrStart.Length != 0 && arrEnd.Length != 0 && arrStart.Length == arrEnd.Length)
                {
                    // The first sample is added here only when the first start isn't index 0,
                    // which the loop below would add anyway.
                    if (Convert.ToInt32(arrStart[0]) != 0)
                    {
                        arrListValleyX.Add(arrXData[0]);
                        arrListValleyY.Add(arrYData[0]);
                    }
                    for (int i = 0; i < arrStart.Length; i++)
                    {
                        arrListValleyX.Add(arrXData[Convert.ToInt32(arrStart[i])]);
                        arrListValleyY.Add(arrYData[Convert.ToInt32(arrStart[i])]);
                    }
                    arrListValleyX.Add(arrXData[Convert.ToInt32(arrEnd[arrEnd.Length - 1])]);
                    arrListValleyY.Add(arrYData[Convert.ToInt32(arrEnd[arrEnd.Length - 1])]);
                    // The final sample is appended unless the last end already is that sample.
                    if (Convert.ToInt32(arrEnd[arrEnd.Length - 1]) < (arrXData.Length - 1))
                    {
                        arrListValleyX.Add(arrXData[arrXData.Length - 1]);
                        arrListValleyY.Add(arrYData[arrXData.Length - 1]);
                    }
                }

                arrValleyX = new double[arrListValleyX.Count];
                arrListValleyX.CopyTo(arrValleyX);

                arrValleyY = new double[arrListValleyY.Count];
                arrListValleyY.CopyTo(arrValleyY);

            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }         
        }

        /// <summary>
        /// Treats the first-stage markers as a chromatogram and runs GetValleys over them to keep
        /// only the valleys among them, then refines the result against the original data; the
        /// input marker arrays are not modified.
        /// </summary>
        private static void ProcessBaselineAsChromatogram(double[] arrOriginalXData, double[] arrOriginalYData,
            double[] arrBACXData, double[] arrBACYData, int nProcessedChromatogramCoefficient, out double[] arrNewBaselineMarkerX, out double[] arrNewBaselineMarkerY)
        {
            arrNewBaselineMarkerX = new double[0];
            arrNewBaselineMarkerY = new double[0];
            try
            {
                double[] arrXData = null;
                double[] arrYData = null;
                GetValleys(arrBACXData, arrBACYData, nProcessedChromatogramCoefficient, out arrXData, out arrYData);
                if (arrBACXData != null && arrBACXData.Length != 0)
                {
                    // If the second pass finds no valleys, the markers fall back to a straight
                    // line between the first and last first-stage markers, so non-empty input
                    // yields at least two markers.
                    if (arrXData == null || arrXData.Length == 0)
                    {
                        arrYData = new double[2];
                        arrXData = new double[2];
                        arrXData[0] = arrBACXData[0];
                        arrYData[0] = arrBACYData[0];
                        arrXData[1] = arrBACXData[arrBACXData.Length -1];
                        arrYData[1] = arrBACYData[arrBACYData.Length -1];
                    }
                }

                arrNewBaselineMarkerX = arrXData;
                arrNewBaselineMarkerY = arrYData;

                if (arrXData != null && arrYData != null)
                {
                   // Correction runs while some segment still has the signal below it, for at most
                   // ten rounds; each round adds at most one marker per segment.
                   for (int i = 0; i < 10 && DoesBaselineIntersectEntireChromatogram(arrOriginalXData, arrOriginalYData, arrNewBaselineMarkerX, arrNewBaselineMarkerY); i++)
                   {
                       CorrectBaselineEx(arrOriginalXData, arrOriginalYData, ref arrNewBaselineMarkerX, ref arrNewBaselineMarkerY);
                   }
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }

        /// <summary>
        /// Returns true as soon as one segment between neighbouring markers fails
        /// DoesBaselineIntersectChromatogramEx, meaning the signal crosses or dips below it. It
        /// returns false when every segment passes, when there are fewer than two markers, or when
        /// an exception is traced before any failure is found.
        /// </summary>
        private static bool DoesBaselineIntersectEntireChromatogram(double[] arrXData, double[] arrYData,
            double[] arrBaselineMarkerX, double[] arrBaselineMarkerY)
        {
            bool bResult = false;
            try
            {
                int start = 0;
                int end = 0;
                for (int i = 0; i < arrBaselineMarkerX.Length - 1; i++)
                {
                    double x0 = arrBaselineMarkerX[i];
                    double y0 = arrBaselineMarkerY[i];
                    double x1 = arrBaselineMarkerX[i + 1];
                    double y1 = arrBaselineMarkerY[i + 1];
            

                    // start and end are not reset between segments, so each search resumes where
                    // the previous one stopped and markers must lie in ascending sample order.
                    while (start < arrXData.Length && arrXData[start] != x0)
                    {
                        start++;
                    }

                    while (end < arrXData.Length && arrXData[end] != x1)
                    {
                        end++;
                    } 

                    // Both marker samples are included in the slice handed to the check.
                    int nNew = (end - start + 1);
                    double[] arrNewX = new double[nNew];
                    double[] arrNewY = new double[nNew];
                
                    Array.Copy(arrXData, start, arrNewX, 0, nNew);
                    Array.Copy(arrYData, start, arrNewY, 0, nNew);

                    if (!DoesBaselineIntersectChromatogramEx(x0, y0, x1, y1, arrNewX, arrNewY))
                    {
                        bResult = true;
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
            return bResult;
        }

        /// <summary>
        /// Checks samples against the straight line through the two given points, returning true
        /// unless some sample crosses the line or lies below it by at least the tolerance. Example:
        /// the line through (0,0) and (2,2) with a sample at (1,0.5) gives residual -0.5, at or
        /// below -tolerance, so the result is false.
        /// </summary>
        private static bool DoesBaselineIntersectChromatogramEx(double dblStartTime, double dblStartSignal,
            double dblEndTime, double dblEndSignal, double[] arrXData, double[] arrYData)
        {
            bool bIntersect = true;
            try
            {
                // Residuals smaller in size than this count as lying on the line, so the marker
                // samples at the slice ends don't trip the test through rounding.
                double tolerance = 0.000001;
                double slope = (dblEndSignal - dblStartSignal) / (dblEndTime - dblStartTime);
                double Y0 = (dblStartSignal - slope * dblStartTime);


                // The loop doesn't stop at the first failure; a single failing pair is enough to
                // make the result false.
                for (int i = 0; i <= arrXData.Length - 2; i++)
                {
                    double curr_time = (double)arrXData[i];
                    double curr_sig = (double)arrYData[i];
                    double next_time = (double)arrXData[i + 1];
                    double next_sig = (double)arrYData[i + 1];
                  


                    // Pairs where either time is NaN are skipped and can't cause a failure.
                    if ((double.IsNaN(curr_time) == false) && (double.IsNaN(next_time) == false))
                    {
                        // A crossing is a sign change of signal minus line between neighbouring
                        // samples, with both residuals at or beyond the tolerance, or a sample at
                        // least the tolerance below the line.
                        if (((Math.Sign(curr_sig - slope * curr_time - Y0) != Math.Sign(next_sig - slope * next_time - Y0)) 
                            && (Math.Abs(next_sig - slope * next_time - Y0) >= tolerance && Math.Abs(curr_sig - slope * curr_time - Y0) >= tolerance))
                            || (next_sig - slope * next_time - Y0 <= -tolerance))
                        {
                            bIntersect = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
            return bIntersect;
        }

        /// <summary>
        /// Rebuilds the marker list: each segment keeps its left marker, and a segment failing
        /// DoesBaselineIntersectChromatogramEx gains one extra marker at the sample lying furthest
        /// below its line. The last marker is appended after the loop, and the ref arrays are
        /// replaced only once the list is complete, so an exception earlier leaves the caller's
        /// markers unchanged.
        /// </summary>
        private static void CorrectBaselineEx(double[] arrXData, double[] arrYData, ref double[] arrBaselineMarkerX,
            ref double[] arrBaselineMarkerY)
        {
            try
            {
                ArrayList arrListBaselineMarkerX = new ArrayList();
                ArrayList arrListBaselineMarkerY = new ArrayList();
                int start = 0;
                int end = 0;
                for (int i = 0; i < arrBaselineMarkerX.Length - 1; i++)
                {
                    double x0 = arrBaselineMarkerX[i];
                    double y0 = arrBaselineMarkerY[i];
                    double x1 = arrBaselineMarkerX[i + 1];
                    double y1 = arrBaselineMarkerY[i + 1];

                    while (start < arrXData.Length && arrXData[start] != x0)
                    {
                        start++;
                    }

                    while (end < arrXData.Length && arrXData[end] != x1)
                    {
                        end++;
                    }
                    // A right marker not found in the data is clamped to the last sample so the
                    // copy stays inside the array.
                    if (end == arrXData.Length)
                    {
                        end--;
                    }
                    int nNew = (end - start + 1);
                    if (nNew > 0)
                    {
                        double dblNewX = -1;
                        double[] arrNewX = new double[nNew];
                        double[] arrNewY = new double[nNew];

                        Array.Copy(arrXData, start, arrNewX, 0, nNew);
                        Array.Copy(arrYData, start, arrNewY, 0, nNew);

                        
                        arrListBaselineMarkerX.Add(x0);
                        arrListBaselineMarkerY.Add(y0);
                        if (!DoesBaselineIntersectChromatogramEx(x0, y0, x1, y1, arrNewX, arrNewY))
                        {
                            double slope = (y1 - y0) / (x1 - x0);
                            double Y0 = (y0 - slope * x0);

                            double dblNewY = 0;
                            double dblChange = 0;
                            double change = 0;
                            bool bFound = false;
                            // Samples from the left marker up to but not including the right one
                            // are searched; a sample must be strictly below the line and strictly
                            // deeper than the best so far, so among equal depths the first wins.
                            // Example: the line from (0,0) to (4,4) with samples y 0.5, 1, 3 at x
                            // 1 to 3 has residuals -0.5, -1 and 0, so (2,1) is inserted.
                            for (int j = start; j < (end); j++)
                            {
                                double baseloneY = slope * arrXData[j] + Y0;
                                change = arrYData[j] - baseloneY;
                                if (change < 0 && change < dblChange)
                                {
                                    bFound = true;
                                    dblNewY = arrYData[j];
                                    dblNewX = arrXData[j];
                                    dblChange = change;
                                }

                            }
                            if (bFound)
                            {
                                arrListBaselineMarkerX.Add(dblNewX);
                                arrListBaselineMarkerY.Add(dblNewY);
                            }

                        }
                    }
                }

                arrListBaselineMarkerX.Add(arrBaselineMarkerX[(arrBaselineMarkerX.Length - 1)]);
                arrListBaselineMarkerY.Add(arrBaselineMarkerY[(arrBaselineMarkerY.Length - 1)]);
                arrBaselineMarkerX = new double[arrListBaselineMarkerX.Count];
                arrBaselineMarkerY = new double[arrListBaselineMarkerY.Count];
                arrListBaselineMarkerX.CopyTo(arrBaselineMarkerX);
                arrListBaselineMarkerY.CopyTo(arrBaselineMarkerY);
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }

        /// <summary>
        /// Pairs each peak index with a start and an end from the ascending valley indices: the
        /// start is the last valley before the peak and the end the first valley at or after it.
        /// Example: valleys {0,5,9} and peaks {3,7} give starts {0,5} and ends {5,9}.
        /// </summary>
        private static void DetectStartAndEnd(int nNoOfPoints, double[] arrDblPeak, double[] arrDblValley,
            out double[] arrDblStart, out double[] arrDblEnd)
        {
            arrDblStart = new double[0];
            arrDblEnd = new double[0];

            try
            {
                arrDblStart = new double[arrDblPeak.Length];
                arrDblStart.Initialize();
                arrDblEnd = new double[arrDblPeak.Length];
                arrDblEnd.Initialize();

                // i is shared by all peaks and never reset, so the valley scan is forward-only and
                // peaks must be in ascending order.
                int i = 0;
                for (int j = 0; j < arrDblPeak.Length; j++)
                {
                    //      -----
                    //     /
                    //"\__/"
                    //         
                    while (i < arrDblValley.Length - 1)
                    {
                        // While the current valley lies before the peak it is recorded as the
                        // start, and later valleys before the peak overwrite it.
                        if (arrDblPeak[j] > arrDblValley[i])
                        {
                            arrDblStart[j] = arrDblValley[i];
                        }

                        if (arrDblPeak[j] <= arrDblValley[i])
                        {
                            arrDblEnd[j] = arrDblValley[i];
                            break;
                        }

                        // Breaking leaves i in place, so the next peak re-examines the same valley
                        // pair; that is how one valley can end one peak and start the next.
                        if (arrDblPeak[j] <= arrDblValley[i + 1])
                        {
                            arrDblEnd[j] = arrDblValley[i + 1];
                            break;
                        }
                        i++;
                    }

                    // An end still 0 means no valley at or after the peak was reached, so the peak
                    // runs to the last sample.
                    if (arrDblEnd[j] == 0)
                        arrDblEnd[j] = nNoOfPoints;

                    // Once the final peak has reached the last valley, it starts at that valley
                    // and runs to the last sample.
                    if (j == arrDblPeak.Length - 1 && i == arrDblValley.Length - 1)
                    {
                        arrDblStart[j] = arrDblValley[arrDblValley.Length - 1];
                        arrDblEnd[j] = nNoOfPoints;
                        break;
                    }
                }


                //      -----
                //     /  -----
                //"\__/  /          
                //_______/
                //
                //if there are more peaks than valleys last peaks
                if (arrDblPeak.Length > arrDblValley.Length)
                {
                    // Trailing peaks beyond the valley count whose start and end are both still 0
                    // get the last valley as start and the last sample as end.
                    for (int j = arrDblPeak.Length - arrDblValley.Length; j > 0; j--)
                    {
                        if (arrDblStart[arrDblPeak.Length - j] == 0 && arrDblEnd[arrDblPeak.Length - j] == 0)
                        {
                            arrDblStart[arrDblPeak.Length - j] = arrDblValley[arrDblValley.Length - 1];
                            arrDblEnd[arrDblPeak.Length - j] = nNoOfPoints;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }

        /// <summary>
        /// Turns a possibly fractional peak position into an index: the floor, or the ceiling when
        /// that sample is inside the array and higher. Example: 4.5 with y[4]=3 and y[5]=7 gives 5;
        /// whole numbers, as GetValleys passes, come back unchanged.
        /// </summary>
        private static int PeakPos(double[] arrDblYData, double[] arrDblPeak, int iPos)
        {
            int iResult = (int)Math.Floor(arrDblPeak[iPos]);
            if (iResult < arrDblPeak[iPos])
            {
                int iTemp = (int)Math.Ceiling(arrDblPeak[iPos]);
                if (iTemp < arrDblYData.Length && arrDblYData[iResult] < arrDblYData[iTemp])
                {
                    iResult = iTemp;
                }
            }

            return iResult;
        }

        /// <summary>
        /// Lists valley indices in three kinds of range: from index 0 to the first peak, between
        /// each pair of neighbouring peaks, and from the last peak to the end. Every index in a
        /// range whose y equals that range's minimum is listed, so a flat bottom yields several
        /// valleys. Null or empty input gives an empty result. Example: y {2,5,1,1,6,3} with peaks
        /// {1,4} gives {2,3,5}.
        /// </summary>
        private static void DetectValleys(double[] arrDblYData, double[] arrDblPeak, out double[] arrDblValley)
        {
            arrDblValley = new double[0];
            try
            {
                if (arrDblYData != null && arrDblYData.Length > 0 && arrDblPeak != null && arrDblPeak.Length > 0)
                {
                    List<double> arrValley = new List<double>();
                    int a = 0;
                    int b = 0;

                    a = PeakPos(arrDblYData, arrDblPeak, 0);
                    b = 0;

                    // The minimum search starts from index 0, but the listing loop below starts at
                    // 1, so index 0 is never listed even when it holds the minimum.
                    for (int i = 1; i <= a; i++)
                    {
                        if (arrDblYData[i] < arrDblYData[b])
                        {
                            b = i;
                        }
                    }

                    for (int i = 1; i <= a; i++)
                    {
                        if (arrDblYData[i] == arrDblYData[b])
                        {
                            arrValley.Add(i);
                        }
                    }

                    for (int j = 0; j < arrDblPeak.Length - 1; j++)
                    {
                        b = PeakPos(arrDblYData, arrDblPeak, j);
                        a = PeakPos(arrDblYData, arrDblPeak, j + 1);

                        // b starts at the left peak, so the minimum covers the samples from peak j
                        // through peak j+1 inclusive.
                        for (int i = b + 1; i <= a; i++)
                        {
                            if (arrDblYData[i] < arrDblYData[b])
                            {
                                b = i;
                            }
                        }

                        // Listing starts just after the left peak, so the peak itself is never
                        // listed as a valley.
                        for (int i = PeakPos(arrDblYData, arrDblPeak, j) + 1; i <= a; i++)
                        {
                            if (arrDblYData[i] == arrDblYData[b])
                            {
                                arrValley.Add(i);
                            }
                        }
                    }

                    b = PeakPos(arrDblYData, arrDblPeak, arrDblPeak.Length - 1);

                    for (int i = (b + 1); i < arrDblYData.Length; i++)
                    {
                        if (arrDblYData[i] < arrDblYData[b])
                        {
                            b = i;
                        }
                    }


                    for (int i = PeakPos(arrDblYData, arrDblPeak, arrDblPeak.Length - 1) + 1; i < arrDblYData.Length; i++)
                    {
                        if (arrDblYData[i] == arrDblYData[b])
                        {
                            arrValley.Add(i);
                        }
                    }
                    arrDblValley = arrValley.ToArray();
                }
            }
            catch (Exception ex)
            {
                Tracer.Exception(ex);
            }
        }       
    }
}
