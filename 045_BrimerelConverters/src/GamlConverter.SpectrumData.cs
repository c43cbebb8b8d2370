/*
 * Turns one channel of a result into GAML traces. It adds a chromatogram trace for 2D channels, or
 * for 3D PDA/MS channels with a matching extraction setting. For 3D channels whose Chrom reports
 * OutputTimeData, it also adds a spectrum trace holding one trace array per time point.
 * GetSpectrumData reads the channel's time (X) and wavelength or mass (Z) ranges from a Chrom and
 * picks an entry from the shared _extractParameters list. That entry decides what is plotted: a
 * single-wavelength or single-mass slice, a max plot built by GetMaxYValues, or per-time sums.
 * Both traces go into the shared _experiment, and the same idExtra string links the chromatogram's
 * time axis to the spectrum trace's time coordinate.
 */
using System;
using Brimerel.GamlIO.Library;
using System.Runtime.CompilerServices;

using MillenniumToolkit;

namespace Brimerel.Converters
{
    internal partial class GamlConverter
    {
        /// <summary>
        /// Adds this channel's traces to _experiment. mtkResult may be null; then no peaks are
        /// attached and channelId replaces the result ID in the link string. samplingRate and unit
        /// are used only through Utils.GetSamplingRateUnit, which yields the Y-axis units and
        /// label.
        /// </summary>
        private void GetSpectrumData(Result mtkResult, int channelId, string channelName, mtkChannelType mtkChannelType, string unit, float samplingRate, Channel mtkChannel)
        {
            _dbg.Trace4("[GetSpectrumData] Start");
            _dbg.Trace4(string.Format("[GetSpectrumData] channelId: {0}", channelId));
            _dbg.Trace4(string.Format("[GetSpectrumData] channelName: {0}", channelName));

            float[] det1Data = null;
            float[] det2Data = null;

            Chrom mtk3DChrom = new Chrom();
            // The channel is added to the Chrom's Ids before its Ranges or any data are read from
            // it.
            mtk3DChrom.Ids.Add(channelId);

            // get spectrum data
            float[] mtkRanges = mtk3DChrom.Ranges;
            // Ranges is read as four values in this order: time start and end (X), then wavelength
            // or mass start and end (Z). The Z pair bounds the single-slice fallbacks below and
            // the window clamped in GetMaxYValues.
            float startX = mtkRanges[0];
            float endX = mtkRanges[1];
            float startZ = mtkRanges[2];
            float endZ = mtkRanges[3];

            GamlUnits Zunit;
            string ylabel;
            float rate;
            Utils.GetSamplingRateUnit(startX, endX, samplingRate, unit, out Zunit, out ylabel, out rate);

            // Index into _extractParameters. It stays 0 when no entry matches the channel type, so
            // the first entry is used in that case.
            int extractId = 0;

            // Link prefix, PDA_ or MS, later followed by the result ID or channel ID. For example,
            // PDA_ with result ID 42 gives PDA_42.
            string idExtra = "";
            AxisData bmiXaxisRt = null;
            object[] bmiChrom = null;

            // Only 3D channels search for an entry, and the search stops at the first one with
            // ExtractType 1 for PDA or 2 for MS.
            if (mtkChannelType == mtkChannelType.mtkChannel3dPDA || mtkChannelType == mtkChannelType.mtkChannel3dMS)
            {
                bool found = false;
                for (int i = 0; i < _extractParameters.Count && !found; i++)
                {
                    if ((mtkChannelType == mtkChannelType.mtkChannel3dPDA) && (_extractParameters[i].ExtractType == 1))
                    {
                        extractId = i;
                        found = true;
                    }
                    else if ((mtkChannelType == mtkChannelType.mtkChannel3dMS) && (_extractParameters[i].ExtractType == 2))
                    {
                        extractId = i;
                        found = true;
                    }
                }
            }

            // Only these three channel types can set bmiChrom. Any other type leaves it null, so
            // no chromatogram trace is added.
            switch (mtkChannelType)
            {
                case mtkChannelType.mtkChannel2d:
                case mtkChannelType.mtkChannel2dDerived:
                    // 2D channels read the chromatogram directly over the whole time range.
                    bmiChrom = mtk3DChrom.GetChrom(startX, endX);
                    break;

                case mtkChannelType.mtkChannel3dPDA:
                    {
                        if (_extractParameters != null && _extractParameters.Count > 0)
                        {
                            long pdaExtract = _extractParameters[extractId].PDAExtract;

                            // PDAExtract 3 sets only the prefix. With no branch below for it,
                            // bmiChrom stays null and no chromatogram trace is added, though the
                            // spectrum section further down can still run.
                            if (pdaExtract == 1 || pdaExtract == 2 || pdaExtract == 3)
                            {
                                idExtra = "PDA_";
                                // Get chrom data (Extract 1 Wavelength)
                                if (pdaExtract == 1)
                                {
                                    double wavelength = _extractParameters[extractId].PDAnm1;
                                    // A wavelength outside the channel's Z range falls back to
                                    // 254. For example, with a Z range of 190–400, a PDAnm1 of 450
                                    // becomes 254.
                                    if (wavelength < startZ || wavelength > endZ)
                                    {
                                        wavelength = 254;
                                    }
                                    bmiChrom = mtk3DChrom.Get3DChrom(startX, endX, (float)wavelength);
                                }
                                // Get Max Plot
                                else if (pdaExtract == 2)
                                {
                                    // Get3D supplies the time values in element 0. GetMaxYValues
                                    // fills det1Data with the max plot, which is plotted instead
                                    // of bmiChrom[1] when the trace data is chosen below.
                                    bmiChrom = mtk3DChrom.Get3D(startX, endX, startZ, endZ);
                                    GetMaxYValues(mtkChannelType, extractId, mtk3DChrom, startX, endX, startZ, endZ, out det1Data);
                                }
                            }
                        }
                    }
                    break;

                case mtkChannelType.mtkChannel3dMS:
                    if (_extractParameters != null && _extractParameters.Count > 0)
                    {
                        long pdaExtract = _extractParameters[extractId].PDAExtract;
                        long msExtract = _extractParameters[extractId].MSExtract;

                        // MSExtract values other than 1, 2 and 5 leave bmiChrom null.
                        if (msExtract == 1 || msExtract == 2 || msExtract == 5)
                        {
                            idExtra = "MS";
                            try
                            {
                                // Get chrom data (Extract 1 Wavelength)
                                if (msExtract == 1)
                                {
                                    double massvalue = _extractParameters[extractId].MSamu1;
                                    // A mass outside the channel's Z range falls back to 190, just
                                    // as the PDA branch falls back to 254.
                                    if (massvalue < startZ || massvalue > endZ)
                                    {
                                        // use default value
                                        massvalue = 190;
                                    }
                                    bmiChrom = mtk3DChrom.Get3DChrom(startX, endX, (float)massvalue);
                                }
                                else if (msExtract == 2)
                                {
                                    bmiChrom = mtk3DChrom.Get3D(startX, endX, startZ, endZ);
                                    GetMaxYValues(mtkChannelType, extractId, mtk3DChrom, startX, endX, startZ, endZ, out det1Data);
                                }
                                // Get All Sums
                                else if (msExtract == 5)
                                {
                                    // Each row of the 2D array belongs to one time point in
                                    // xValues. Summing across its columns gives a total per time;
                                    // for example, a row of [1, 2, 3] gives 6.
                                    bmiChrom = mtk3DChrom.Get3D(startX, endX, startZ, endZ);
                                    float[] xValues = (float[])bmiChrom[0];
                                    float[,] yValues = (float[,])bmiChrom[1];

                                    det2Data = new float[xValues.Length];
                                    for (int i = 0; i < xValues.Length; i++)
                                    {
                                        det2Data[i] = 0;
                                        for (int j = 0; j < yValues.GetLength(1); j++)
                                        {
                                            det2Data[i] = det2Data[i] + yValues[i, j];
                                        }
                                    }
                                } // end else if
                            } // end try
                            catch (Exception ex)
                            {
                                // A failure in any MS extraction is logged, and the method carries
                                // on with whatever bmiChrom and det arrays were set before the
                                // throw.
                                _dbg.Trace("[GetSpectrumData] ERROR: Cannot extract 3D data.  " + ErrorMessages.GetMessage(ex));
                            }

                        } // end if ms
                    } // end if mtkChannelType.mtkChannel3dMS
                    break;
            }

            // Set only where the chromatogram trace gets a link. bmiXaxisRt is assigned in the
            // same block, so it is set whenever this flag is true.
            bool hasChannelId = false;

            // Add trace data - only add if it's a 2d trace or a extract type specified for 3d trace
            if (bmiChrom != null)
            {
                // The chromatogram trace copies four channel fields as parameters. The spectrum
                // trace added later gets none.
                Trace fgl3dTrace = _experiment.Traces.AddNew();
                Parameters fglParms = fgl3dTrace.Parameters;
                fgl3dTrace.Technique = GamlTechType.Chromatography;
                GamlParameters.Add(fglParms, "Channel", mtkChannel.Get("Channel"), "Channel", "Channel");
                GamlParameters.Add(fglParms, "ChannelId", mtkChannel.Get("ChannelId"), "Channel", "Channel ID");
                GamlParameters.Add(fglParms, "ChannelDescription", mtkChannel.Get("ChannelDescription"), "Channel", "Channel Description");
                GamlParameters.Add(fglParms, "DetUnits", mtkChannel.Get("DetUnits"), "Channel", "Detector Units");

                // Name the trace
                if (mtkChannelType == mtkChannelType.mtkChannel2d || mtkChannelType == mtkChannelType.mtkChannel2dDerived)
                {
                    fgl3dTrace.Name = channelName;
                }
                else if (_extractParameters.Count > 0)
                {
                    // 3D channels are named after the channel plus the chosen entry's derived
                    // channel name. With no extract parameters, the name is not set here.
                    fgl3dTrace.Name = channelName + @" @ " + _extractParameters[extractId].DerivedChanName;
                }


                // Extract the data
                float[] mtkX = (float[])bmiChrom[0];

                // The plotted data is chosen by PDAExtract, or by MSExtract for MS channels. Value 5 (MS
                // only) takes the summed data, value 2 takes the max plot, and anything else takes
                // the raw chromatogram from bmiChrom[1].
                long extractType = 0;
                // With no extract parameters, extractType stays 0 and the raw bmiChrom[1] is
                // plotted.
                if (_extractParameters.Count > 0)
                {
                    extractType = (mtkChannelType == mtkChannelType.mtkChannel3dMS) ? _extractParameters[extractId].MSExtract : _extractParameters[extractId].PDAExtract;
                }
                float[] figData;
                if (extractType == 5 && mtkChannelType == mtkChannelType.mtkChannel3dMS)
                {
                    figData = det2Data;
                }
                else if (extractType == 2)
                {
                    // An MS channel with MSExtract 2 also lands here and plots the max plot in
                    // det1Data.
                    figData = det1Data;
                }
                else
                {
                    figData = (float[])bmiChrom[1];
                }

                TraceArray fglTraceArray = fgl3dTrace.TraceArrays.AddNew();
                fglTraceArray.YData.Values = ConvertFloatsToDoubles(figData);

                // yaxis
                if (!string.IsNullOrEmpty(ylabel))
                {
                    fglTraceArray.YData.Label = ylabel;
                }
                // Y units come from GetSamplingRateUnit, while the label is applied only when it
                // is non-empty.
                fglTraceArray.YData.Units = Zunit;

                // xaxis
                bmiXaxisRt = fglTraceArray.XData.AddNew();
                // The chromatogram's X axis is time in minutes, taken from bmiChrom[0] as the
                // first value order.
                bmiXaxisRt.ValueOrder = GamlValueOrder.Order1;
                bmiXaxisRt.Values = ConvertFloatsToDoubles(mtkX);
                bmiXaxisRt.Units = GamlUnits.Minutes;
                bmiXaxisRt.Label = "Minutes";

                if (mtkResult != null)
                {
                    // Extract peak information
                    GetPeakData(mtkResult, fglTraceArray);
                }

                // Extract linking
                if (_extractParameters.Count > 0)
                {
                    ExtractParameter extractParameter = _extractParameters[extractId];

                    // Check for actual link data
                    if ((extractParameter.MSExtract == 1) || (extractParameter.PDAExtract == 2) || (extractParameter.PDAExtract == 5))
                    {
                        // The result ID is preferred as the link suffix, and channelId is used
                        // only when no result was given.
                        if (mtkResult != null)
                        {
                            idExtra = idExtra + mtkResult.ID;
                        }
                        else
                        {
                            idExtra = idExtra + channelId;
                        }
                        hasChannelId = true;
                    }
                }
            }


            // Link all 3d data together using trace id
            if (mtkChannelType == mtkChannelType.mtkChannel3dPDA || mtkChannelType == mtkChannelType.mtkChannel3dMS)
            {
                if (hasChannelId)
                {
                    // This link on the chromatogram's time axis carries the same idExtra that
                    // becomes the LinkID of the spectrum trace's time coordinate.
                    bmiXaxisRt.Links.AddNew(idExtra, GamlLinksType.LinkToTrace);
                }


                // The spectrum trace is built only when the Chrom reports OutputTimeData. It is
                // skipped when either range pair is zero at both ends.
                if (mtk3DChrom.OutputTimeData)
                {
                    if ((startZ == 0) && (endZ == 0))
                    {
                        _dbg.Trace("[GetSpectrumData] Warning: Start and End X values are equal. Skipping spectrum.");
                    }
                    else if ((startX == 0) && (endX == 0))
                    {
                        _dbg.Trace("[GetSpectrumData] Warning: Start and End Y values are equal. Skipping spectrum.");
                    }
                    else
                    {
                        object[] bmiXY3d = null;
                        try
                        {
                            // Get3D is called again over the full ranges. A failure is logged and
                            // leaves bmiXY3d null, so no spectrum trace is added.
                            bmiXY3d = mtk3DChrom.Get3D(startX, endX, startZ, endZ);
                        }
                        catch (Exception ex)
                        {
                            _dbg.Trace("[GetSpectrumData] ERROR: Cannot extract 3D data.  " + ErrorMessages.GetMessage(ex));
                        }

                        if (bmiXY3d != null)
                        {
                            // get X, Y, Z arrays
                            object time = bmiXY3d[2];
                            object zdata = bmiXY3d[1];
                            object xData = bmiXY3d[0];

                            // As used here, element 0 holds the time values and element 2 the
                            // wavelength or mass values. Element 1 is the intensity grid, indexed
                            // by time first and wavelength or mass second.
                            float[] xWaveData = (float[])time;
                            float[,] bmiYZ3d = (float[,])zdata;
                            float[] ionData = (float[])xData;

                            // gfstotal_x counts wavelength or mass points and gfstotal_y counts
                            // time points, which set the inner and outer loop bounds.
                            long gfstotal_x = xWaveData.Length;
                            long gfstotal_y = ionData.Length;

                            // Add trace data
                            Trace fgl3dTrace = _experiment.Traces.AddNew();
                            fgl3dTrace.Name = channelName;

                            // I do not need to add parameters when adding Trace data
                            // tech type if 3dpda use PDA else use MS
                            if (mtkChannelType == mtkChannelType.mtkChannel3dPDA)
                            {
                                fgl3dTrace.Technique = GamlTechType.PDA;
                            }
                            else
                            {
                                fgl3dTrace.Technique = GamlTechType.MS;
                            }

                            // One buffer, sized to the grid's second dimension, is refilled for
                            // each time point. Each filled row goes through ConvertFloatsToDoubles
                            // before the next fill.
                            float[] fgl3dTraceData = new float[bmiYZ3d.GetLength(1)];

                            // Each time point becomes its own trace array holding one spectrum, in
                            // the same order as the time values.
                            for (int fglYValue = 0; fglYValue < gfstotal_y; fglYValue++)
                            {
                                for (int fglXaxis = 0; fglXaxis < gfstotal_x; fglXaxis++)
                                {
                                    fgl3dTraceData[fglXaxis] = bmiYZ3d[fglYValue, fglXaxis];
                                }

                                TraceArray fglTraceArray = fgl3dTrace.TraceArrays.AddNew();
                                fglTraceArray.YData.Values = ConvertFloatsToDoubles(fgl3dTraceData);
                                fglTraceArray.YData.Label = ylabel;
                                fglTraceArray.YData.Units = Zunit;

                                // process y once
                                if (fglYValue == 0)
                                {
                                    // xaxis: wavelength for PDA, mass for MS
                                    bmiXaxisRt = fglTraceArray.XData.AddNew();
                                    // Only the first trace array gets the wavelength or mass axis,
                                    // as the second value order. Later arrays carry Y values only.
                                    bmiXaxisRt.ValueOrder = GamlValueOrder.Order2;
                                    bmiXaxisRt.Values = ConvertFloatsToDoubles(xWaveData);
                                    bmiXaxisRt.Label = (mtkChannelType == mtkChannelType.mtkChannel3dPDA) ? "nm" : "m/z";
                                    bmiXaxisRt.Units = (mtkChannelType == mtkChannelType.mtkChannel3dPDA) ? GamlUnits.nm : GamlUnits.UnitMasschargeratio;
                                }
                            }

                            // Adding trace R axis.
                            AxisData gfstraceYaxisTimevalues = fgl3dTrace.Coordinates.AddNew();
                            // The trace coordinate lists each trace array's time in minutes as the
                            // first value order. Its LinkID matches the link on the chromatogram
                            // axis, though it lacks the ID suffix when no link was added.
                            gfstraceYaxisTimevalues.ValueOrder = GamlValueOrder.Order1;
                            gfstraceYaxisTimevalues.Values = ConvertFloatsToDoubles(ionData);
                            gfstraceYaxisTimevalues.LinkID = idExtra;
                            gfstraceYaxisTimevalues.Label = "Minutes";
                            gfstraceYaxisTimevalues.Units = GamlUnits.Minutes;
                        }
                    }
                }


            }

            _dbg.Trace4("[GetSpectrumData] Finish");
        }

        /// <summary>
        /// Builds a max plot holding the largest intensity at each time point, found within the
        /// entry's wavelength or mass window. The window is clamped to the channel's Z range: a Z
        /// range of 190–400 with PDAnm1 210 and PDAnm2 500 gives 210–400.
        /// </summary>
        private void GetMaxYValues(mtkChannelType mtkChannelType, int extractId, Chrom mtkChrom, float startX, float endX, float startZ, float endZ, out float[] yData)
        {
            float realStartZ;
            float realEndZ;
            if (mtkChannelType == mtkChannelType.mtkChannel3dPDA)
            {
                float fixStart = Convert.ToSingle(_extractParameters[extractId].PDAnm1);
                realStartZ = (startZ > fixStart) ? startZ : fixStart;

                float fixEnd = Convert.ToSingle(_extractParameters[extractId].PDAnm2);
                realEndZ = (endZ < fixEnd) ? endZ : fixEnd;
            }
            else
            {
                float fixStart = Convert.ToSingle(_extractParameters[extractId].MSamu1);
                realStartZ = (startZ > fixStart) ? startZ : fixStart;

                float fixEnd = Convert.ToSingle(_extractParameters[extractId].MSamu2);
                realEndZ = (endZ < fixEnd) ? endZ : fixEnd;
            }

            // Get3D over the full ranges is used only for its time values in element 0. The
            // clamped window is what goes to GetSpectra.
            object[] valueSet = mtkChrom.Get3D(startX, endX, startZ, endZ);
            float[] xValues = (float[])valueSet[0];

            yData = new float[xValues.Length];
            for (int i = 0; i < xValues.Length; ++i)
            {
                // One GetSpectra call per time point, with element 1 holding the intensities
                // across the clamped window.
                object[] spectraData = mtkChrom.GetSpectra(realStartZ, realEndZ, xValues[i]);

                float[] yDataSet = (float[])spectraData[1];
                // The maximum starts at 0, so a spectrum that is empty or has only negative values
                // yields 0.
                float maxValue = 0;
                for (int j = 0; j < yDataSet.Length; ++j)
                {
                    if (yDataSet[j] > maxValue)
                    {
                        maxValue = yDataSet[j];
                    }
                }
                yData[i] = maxValue;
            }
        }
    }
}
