using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Norrato.TOFDS.Interop;
using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.PeakDetection;

using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS 
{
    /// <summary>
    /// PeakDetectionAlgorithm - Interface for the Peak Detection Algorithms within Tracer
    /// </summary>
    public abstract class PeakDetectionAlgorithm
    {
        private const string START_TIME_FIELD = "tof clock ticks";
        private const ulong constInvalidDirAdd = ulong.MaxValue;

        protected string MD01;
        protected string SM01;
        protected string PD01;

        /// <summary>
        /// A delegate that passes on a collection of new peak chromatograms, their scanset profiles and a baseline chart
        /// </summary>
        public delegate void NewPeakDataEventHandler(object sender, List<ChartData> newChart, List<Scanset> newProfiles, ChartData newBaseline);

        /// <summary>
        /// A delegate that returns a list of all the profiles from a PDA
        /// </summary>
        /// <param name="_getSpectrum">whether to include mass spectrum</param>
        /// <returns>an ordered collection of scansets, in timelapse order</returns>
        public delegate List<Scanset> ParentAllScansetDelegate(bool _getSpectrum);

        /// <summary>
        /// A delegate that returns the parent chart data
        /// </summary>
        /// <returns>The parent chart data</returns>
        public delegate ChartData ParentChartDataDelegate();

        /// <summary>
        /// Get a <see cref="Scanset"/>
        /// </summary>
        /// <param name="iScansetNum">The scanset number to extract</param>
        /// <param name="_getSpectrum">whether to include mass spectrum</param>
        /// <param name="iGetType">On input, the kind of data to return.  Will be set on return, for To Document call only, to indicate if the GridChartControl will be adding any additional profiles not returned from the PDA</param>
        /// <returns>The requested scanset from the datasource</returns>
        public delegate Scanset ParentScansetDelegate(int iScansetNum, bool _getSpectrum, ref int iGetType);

        /// <summary>
        /// The parent data extractor to call to notify the Data Extraction Control of a new peak chromatogram
        /// </summary>
        public NewPeakDataEventHandler NewPeakData = null;

        /// <summary>
        /// Whether this peak detection algorithm is the deconvolution algorithm
        /// </summary>
        public bool IsDeconvolution
        {
            get {
                // Identified by full type name, so a renamed or moved subclass no longer matches.
                return this.GetType().FullName == "Norrato.TOFDS.PeakDetection.Deconvolution";
            }
        }
        public bool IsNICurveFitting
        {
            get {
                return this.GetType().FullName == "Norrato.TOFDS.PeakDetection.NICurveFitting";
            }
        }
        /// <summary>
        /// A modifiable <see cref="PeakParameter"/> object that defines the interface that returns user interface speicifc information
        /// about the parameters used for peak detection 
        /// </summary>
        private List<PeakParameter> m_ParameterList = null;
        public virtual List<PeakParameter> ParameterList
        {	// use default implementation
            get { return this.m_ParameterList; }
            set { this.m_ParameterList = value; }
        }

        /// <summary>
        /// Override this method in the calculator class to initialise any data structures or to
        /// attach the new chart event handler
        /// </summary>
        /// <param name="sd">The spectral data from the root client</param>
        /// <param name="pcdd">A delegate provided by the ParentDataExtractor to fetch the parent chart data</param>
        /// <param name="psd">A delegate provided by the ParentDataExtractor to fetch a Scanset from the datasource</param>
        public virtual void Initialize(SpectralData sd, ParentChartDataDelegate pcdd, ParentScansetDelegate psd){}

        /// <summary>
        /// Override this method in the calculator class to notify the calculator that another scanset has
        /// recently become available from the data source
        /// </summary>
        /// <param name="scanset">The most recently acquired scanset from the datasource</param>
        public virtual void AddScanset(Scanset scanset){}

        /// <summary>
        /// Override this in the calculator class to cancel any background processing that might be occurring.
        /// Called when using been requested to cancel processing, usually on account of data source termination
        /// </summary>
        public virtual void Cancel(){}


        #region Parameter Accessors
        
        /// <summary>
        /// An image to display in a button on the user interface that fires off configuration/extraction for this PDA
        /// This is useful for a PDA that may not only have parameters but that might want to display an interface of
        /// its own
        /// </summary>
        public virtual Image ButtonImage
        {
            get {
                return null;
            }
        }

        /// <summary>
        /// The calculator's default Peak Label
        /// </summary>
        public virtual string Name
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Accessor function for the parameters to the peak calculator.  In a derived class, overriding the get function may
        /// be sufficient to show the parameters.  However the set is used to set the parameter!  So by default, only the parameters
        /// specified in the PeakParameterList will be used.  To have other parameters, the set will need to be overridden, or a 
        /// List type overriden with the ParameterList accessor
        /// </summary>
        public virtual double[] Param
        {
            get {
                double[] arrDParams = new double[this.m_ParameterList.Count];
                for (int ip = 0; ip < this.m_ParameterList.Count; ++ip) {
                    arrDParams[ip] = this.m_ParameterList[ip].ToDouble();
                }
                return arrDParams;
            }
            set {
                // Values beyond the parameter count are ignored; missing values leave those
                // parameters unchanged.
                for (int ip = 0; ip < ParameterList.Count; ++ip) {
                    if (ip < value.Length) {
                        ParameterList[ip].FromDouble(value[ip]);
                    }
                }
            }
        }

        /// <summary>
        /// Access function to get the default parameters
        /// </summary>
        public virtual double[] ParameterDefaults()
        {
            double[] arrDParams = new double[this.m_ParameterList.Count];
            for (int ip = 0; ip < this.m_ParameterList.Count; ++ip) {
                arrDParams[ip] = this.m_ParameterList[ip].GlobalDefaultValue;
            }
            return arrDParams;
        }

        /// <summary>
        /// Name of a file to use for preprocessing
        /// </summary>
        public virtual string PreProcessedFile {
            get { return null; }
            set {}
        }
        /// <summary>
        /// The mass used for detection
        /// </summary>
        public virtual double Mass {
            get { return double.MinValue; }
            set {}
        }
        /// <summary>
        /// The mass tolerance used for detection
        /// </summary>
        public virtual Tolerance MassTolerance {
            get { return new Tolerance(0.5, 0.5); }
            set {}
        }
        /// <summary>
        /// Specifies whether a parameter should be stored as a string
        /// </summary>
        public virtual bool StringParameters {
            get { return false; }
        }
        /// <summary>
        /// Specifies whether a detector definition merges peaks
        /// </summary>
        public virtual bool MergesPeaks {
            get { return false; }
        }
        /// <summary>
        /// Specifies whether merged peaks are editable
        /// </summary>
        public virtual bool MergedPeakEditingSupported {
            get { return false; }
        }
        /// <summary>
        /// Specifies whether sub peaks are editable
        /// </summary>
        public virtual bool SubPeakEditingSupported {
            get { return false; }
        }
        /// <summary>
        /// Specifies the number of additional chart flavours
        /// </summary>
        public virtual int NumberOfAdditionalChartFlavours {
            get { return 0; }
        }

        /// <summary>
        /// Specifies the detectors retention time bounds
        /// </summary>
        public DetectorBounds Bounds {
            get; set;
        }

        #endregion

        #region Comparison Tools
        // set up sort classes
        protected IntensityIndexSort intensityIndexSort = new IntensityIndexSort();
        protected RTIndexSort rtIndexSort = new RTIndexSort();
        protected ItemIndexSort itemIndexSort = new ItemIndexSort();

        #endregion

        public PeakDetectionAlgorithm()
        {
            m_ParameterList = new List<PeakParameter>();
            Bounds = new DetectorBounds(0.0, 0.0);
        }
        /// <summary>
        /// Overwrite thie method to return an array of Y values for a given chart flavour
        /// </summary>
        /// <param name="_chartIndex">The chart index to fetch the array for</param>
        /// <returns>An array of floats representing the Y data array</returns>
        public virtual float[] YDataArray(int _chartIndex)
        {
            return new float[0];
        }

        /// <summary>
        /// Overwrite thie method to return an array of X values for a given chart flavour
        /// </summary>
        /// <param name="_chartIndex">The chart index to fetch the array for</param>
        /// <returns>An array of doubles representing the X data array</returns>
        public virtual double[] XDataArray(int _chartIndex)
        {
            return new double[0];
        }

        /// <summary>
        /// Overwrite this method to provide a name for the legend that describes the additional
        /// chart flavour
        /// </summary>
        public virtual string GetChartFlavourName(int _chartIndex)
        {
            return "Chart Flavor " + _chartIndex.ToString();
        }

        /// <summary>
        /// Overwrite this mthod to provide a bitmap to be displayed in the item legend
        /// </summary>
        public virtual Bitmap GetChartFlavourImage(int _chartIndex)
        {
            return null;
        }

        /// <summary>
        /// Overwrite this mthod to provide the transparency color used by the referenced bitmap
        /// </summary>
        public virtual Color GetChartFlavourImageTransparentColour(int _chartIndex)
        {
            return Color.Magenta;
        }

        /// <summary>
        /// Overwrite this mthod to provide the colour to be used instead of a bitmap in the legend
        /// </summary>
        public virtual Color GetChartFlavourColour(int _chartIndex)
        {
            return Color.Black;
        }

        public virtual void ExtractIonData(Scanset ss, ChartData cd, double dMassLo, double dMassHi, double dPeak, double dStart, double dEnd, IntegrationBaseLine blType, ChartData naturalBaseline, ref double[] arrX, ref ExtractPeakIon ion)
        {
        }

        public virtual bool IsAllowedWith(IChartDataSource sd)
        {
            return true;
        }

        /// <summary>
        /// Call this method to fire (whether there are one or more subscribers) the new chart event handler defined above
        /// </summary>
        /// <param name="sender">The sender of the event request, usually me</param>
        /// <param name="newChart">The new chart data from the peak detection to be submitted</param>
        /// <param name="newProfiles">The collection of scanset profiles to be used by ChartData may be empty</param>
        /// <param name="newBaseline">The baseline tic to be used by ChartData</param>
        protected void FirePeakDataEvent(object sender, List<ChartData> newChart, List<Scanset> newProfiles, ChartData newBaseline)
        {
            if (this.NewPeakData != null) {
                this.NewPeakData(sender, newChart, newProfiles, newBaseline);
            }
        }

        /// <summary>
        /// Synchronous peak detection method, as opposed to the asynchronous DetectPeaks.  To be called ideally be derived methods
        /// which fetch scanset X and Y data and wish to run peak detection from memory from this base class.  The return peak chart
        /// is supplied via the ByRef parameter.
        /// </summary>
        /// <param name="arrTimes">The time array to be analysed</param>
        /// <param name="arrIntensity">The intensity array to be analysed</param>
        /// <param name="peakChart">Ret parameter filled by method with the peak chart data from the peak detection analysis</param>
        /// <returns>A list of scansets, maybe empty</returns>
        public virtual List<Scanset> SyncDetect(double[] arrTimes, double[] arrIntensity, ref ChartData peakChart)
        {
            return null;
        }
        /// <summary>
        /// Synchronous peak detection over an array of scansets
        /// </summary>
        /// <param name="arrScanset">The array of scansets to be analysed</param>
        /// <param name="peakChart">Ret parameter filled by method with the peak chart data from the peak detection analysis</param>
        /// <returns>A list of scanset, maybe empty</returns>
        public virtual List<Scanset> SyncDetect(Scanset[] arrScanset, ref ChartData peakChart)
        {
            return null;
        }

        public virtual void SetNumberOfAdditionalFlavours(int _numberOfAdditionalFlavours)
        {
        }

        public virtual void SetXData(double[] _xData)
        {
        }

        public virtual void SetYData(int _chartIndex, float[] _yData)
        {
        }

        /// <summary>
        /// Duplicate x values are dropped, keeping the first y, before the baseline is generated.
        /// Each original point then takes the baseline value of the nearest unique x.
        /// </summary>
        public virtual List<PointD> CalculateNaturalBaseline(List<PointD> peakGraph)
        {
            List<double> xSorted = new List<double>(peakGraph.Count);
            List<double> ySorted = new List<double>(peakGraph.Count);

            int index = 0;
            for (int x = 0; x < peakGraph.Count; x++)
            {
                // The duplicate check only compares with the last kept x, so peakGraph must be
                // sorted by x for every duplicate to be removed.
                if ((index == 0) || (xSorted[index - 1] != peakGraph[x].X))
                {
                    xSorted.Add(peakGraph[x].X);
                    ySorted.Add(peakGraph[x].Y);
                    index++;
                }
            }

            //create a xbaseline
            double[] xBaseLine = new double[xSorted.Count];

            ChromatogramProcessing.GenerateInHouseBaseLine(xSorted.ToArray(), ySorted.ToArray(), 0, 0, out xBaseLine);

            List<PointD> naturalBaseLine = new List<PointD>(peakGraph.Count);

            for (int i = 0; i < peakGraph.Count; ++i) {
                int indexX = xSorted.BinarySearch(peakGraph[i].X);

                // The complement of a negative BinarySearch result is the insertion point. The
                // left neighbour is chosen when the insertion point is past the end or the left
                // neighbour is strictly nearer. Example: x list 1,3 and query 2.5 pick 3.
                if (indexX < 0) {
                    indexX = ~indexX;
                    if (indexX > 0) {
                        if ((indexX == xSorted.Count) || (Math.Abs(xSorted[indexX - 1] - peakGraph[i].X) < Math.Abs(xSorted[indexX] - peakGraph[i].X))) {
                            indexX--;
                        }
                    }
                }				

                naturalBaseLine.Add(new PointD(peakGraph[i].X, xBaseLine[indexX]));
            }
            return naturalBaseLine;
        }

        protected void ParseLSCFile(string strFilePath, ref List<Scanset> elutionScansets)
        {
            elutionScansets = new List<Scanset>();
            BinaryReader br = null;
            try {
                FileStream fileStream = Preferences.WaitFileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 256);
                Int32 iFileStreamLength = (Int32)fileStream.Length;
                fileStream.Close();

                // The stream is reopened with a buffer as large as the whole file, so later seeks
                // stay within one buffer.
                br = new BinaryReader(Preferences.WaitFileStream(strFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, iFileStreamLength));

                ulong llDI01Position;
                // The file must begin with one of the FT blocks, or nothing is read. The directory
                // position read there is not used afterwards.
                if (ProcessBlocks(br, new EBlockId[] { 
                    EBlockId.FT01, EBlockId.FT02, EBlockId.FT03, EBlockId.FT04, EBlockId.FT05, EBlockId.FT06 }, out llDI01Position))
                {
                    bool bStopProcessing = false;
                    UInt32 uiBlockId, uiBlockLength;
                    UInt32 uiSlice = 0;
                    long position;
                    double dblFirstTimeSlice = 0.0;

                    SM01 = "";
                    MD01 = "";
                    PD01 = "";

                    while (!bStopProcessing) {
                        uiBlockId = br.ReadUInt32();
                        uiBlockLength = br.ReadUInt32();

                        // Block lengths include the 8-byte id and length header already read, so
                        // the end of the block is the current position plus length minus 8.
                        position = br.BaseStream.Position + (uiBlockLength - 8);

                        switch ((EBlockId)uiBlockId) {
                            case EBlockId.FT01:
                            case EBlockId.FT02:
                            case EBlockId.FT03:
                            case EBlockId.FT04:
                            case EBlockId.FT05:
                            // A second FT block or a directory block marks the end of the data
                            // blocks. The reader is left in place and reading stops.
                            case EBlockId.FT06: bStopProcessing = true; break;

                            case EBlockId.PD01: PD01 = GetDescriptionData(br, (int)uiBlockLength - 8); break;

                            case EBlockId.SM01:
                            case EBlockId.SM02: SM01 = GetDescriptionData(br, (int)uiBlockLength - 8); break;

                            case EBlockId.SD01:
                            case EBlockId.SD02:
                            { Scanset ss; SetSpectralData(br, (int)uiSlice, uiBlockLength, uiBlockId, ref dblFirstTimeSlice, out ss); elutionScansets.Add(ss); uiSlice++; } break;

                            case EBlockId.SD03:
                            case EBlockId.SD04:
                            { Scanset ss; SetSpectralData(br, (int)uiSlice, uiBlockLength, uiBlockId, ref dblFirstTimeSlice, out ss); elutionScansets.Add(ss); uiSlice++; } break;

                            case EBlockId.MD01:
                            case EBlockId.MD02: MD01 = GetDescriptionData(br, (int)uiBlockLength - 8); break;

                            case EBlockId.DI01:
                            case EBlockId.DI02: bStopProcessing = true; break;
                        }
                        // unless stopping processing, move to the block end
                        if (!bStopProcessing) {
                            br.BaseStream.Position = position;
                        }
                    }
                }
            }
            catch (Exception) {
            }
            finally {
                if (br != null) {
                    br.Close();
                }
            }
        }

        private string GetDescriptionData(BinaryReader br, int iLength)
        {
            string strReturn = "";
            try {
                byte[] uReturn = br.ReadBytes(iLength);
                strReturn = Encoding.UTF8.GetString(uReturn); ;
            } catch (Exception e) {
                Tracer.Exception(e);
            }
            return strReturn;
        }


        private bool SetSpectralData(BinaryReader br, int iSlice, uint uiBlockLength, uint iBlockId, ref double dblFirstTimeSlice, out Scanset scanset)
        {
            bool bReturn = false;
            scanset = null;
            try {
                uint uiSampleIndex, uiMassIndex;
                uint uiTickCount = br.ReadUInt32();
                double dblTime = Preferences.TOFTimeToMinDouble(br.ReadUInt32(), uiTickCount);
                // The first slice sets the time origin. A positive start time in the session or
                // mass header comments is preferred; otherwise the first slice's own time becomes
                // zero. Later slices and all profile times subtract the same origin.
                if (iSlice == 0) {
                    string strHeader = String.Empty;
                    dblFirstTimeSlice = -1.0;
                    if(!string.IsNullOrEmpty(SM01)) {
                        strHeader = SM01;
                    } else if(!string.IsNullOrEmpty(MD01))
                        strHeader = MD01;
                    if (!string.IsNullOrEmpty(strHeader)) {
                        double dblDelay = GetStartTime(ref strHeader);
                        if(dblDelay > 0.0) {
                            //doesn't account for rollover in display chart
                            dblFirstTimeSlice = dblDelay;
                            dblTime -= dblFirstTimeSlice;
                        }
                        else {
                            dblFirstTimeSlice = dblTime;
                            dblTime = 0.0;
                        }

                    }
                    else {
                        dblFirstTimeSlice = dblTime;
                        dblTime = 0.0;
                    }
                } else {
                    dblTime -= dblFirstTimeSlice;
                }
                br.ReadUInt32();	// reserved
                scanset = new Scanset();
                scanset.profileScaled = false;

                uiSampleIndex = br.ReadUInt32();
                uiMassIndex = 0;

                // SD03 and SD04 carry a profile count and a per-sample uncertainty word. SD04 also
                // stores intensity as a double instead of a 32-bit integer.
                if ((iBlockId == (uint)EBlockId.SD03) || (iBlockId == (uint)EBlockId.SD04)) {
                    uiMassIndex = br.ReadUInt32();
                    scanset.profileScaled = true;
                }

                scanset.numSamples = (int)uiSampleIndex;
                scanset.numProfiles = (int)uiMassIndex;

                scanset.timeStamp = dblTime;
                scanset.intensityTIC = 0.0;

                double dblMassValue, dblMassIntensity, dblMassUncertainty;

                for (int uii = 0; uii < uiSampleIndex; uii++) {
                    dblMassValue = (double)(br.ReadUInt32());

                    if (iBlockId==(uint)EBlockId.SD04) {
                        dblMassIntensity=br.ReadDouble();
                    } else  {
                        dblMassIntensity=(double)br.ReadUInt32();
                    }
                    
                    // Mass values are stored as integers in thousandths. Example: 123456 gives
                    // 123.456.
                    scanset.sampleValue[uii] = dblMassValue / 1000;
                    scanset.intensity[uii] = dblMassIntensity;
                    scanset.intensityTIC += dblMassIntensity;

                    dblMassUncertainty = 0.0;

                    if ((iBlockId == (uint)EBlockId.SD03) || (iBlockId == (uint)EBlockId.SD04)) {
                        dblMassUncertainty = (double)br.ReadUInt32();
                    }
                    // A sample counts as uncertain only when its uncertainty word is exactly 1.
                    scanset.bUncertainty[uii] = (dblMassUncertainty == 1.0);
                }

                for (int uii = 0; uii < uiMassIndex; uii++)    {
                    uiTickCount = br.ReadUInt32();
                    dblTime = Preferences.TOFTimeToMinDouble(br.ReadUInt32(), uiTickCount);
                    dblTime -= dblFirstTimeSlice;
                    scanset.profileTimeStamp[uii] = dblTime;
                    
                    scanset.profileIntensity[uii] = ((double)br.ReadUInt32());
                }
            } catch (Exception e) {
                Tracer.Exception(e);
            }
            return bReturn;
        }
        private double GetStartTime(ref string strHeader)
        {
            double dblStart = -1;
            try {

            // The header is searched case-insensitively for the tick field. The digits after it,
            // skipping '=', up to the first space or non-digit, form one 64-bit number.
            int iStart = strHeader.ToLower().IndexOf(START_TIME_FIELD);
            if(iStart > 0) {
                //TOF clock ticks=4153140482378952 ms
                string strTime = strHeader.Substring(iStart + START_TIME_FIELD.Length).Trim();
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                int iIndex = 0;
                while(!strTime[iIndex].Equals(' ')) {
                    char c = strTime[iIndex];
                    if(Char.IsDigit(c)) {
                        sb.Append(c);
                    }
                    else if(!c.Equals('=')) {
                        break;
                    }
                    ++iIndex;
                    if(iIndex >= strTime.Length) {
                        break;
                    }
                }            
                // The low 32 bits are the tick count and the high 32 bits the time word, matching
                // the argument order of TOFTimeToMinDouble used for slices.
                byte[] bytes = BitConverter.GetBytes(Convert.ToUInt64(sb.ToString()));
                uint iTickCount = BitConverter.ToUInt32(bytes, 0);
                dblStart = Preferences.TOFTimeToMinDouble(BitConverter.ToUInt32(bytes, 4), iTickCount);
            }
            } catch(Exception ex) {
                Tracer.Exception(ex);
            }
            return dblStart;

        }

        private bool ProcessBlocks(BinaryReader objBinaryReader, EBlockId[] arrBlockId, out ulong ulDI01Position)
        {

            bool bReturn = false;
            ulDI01Position = 0;

            try {
                bReturn = false;
                EBlockId uiBlockId = EBlockId.None;
                int iBlockLength = 0;

                /* iBlockLength limited to the current profile of 32-bit */

                iBlockLength = 0;
                List<EBlockId> lBlockId = new List<EBlockId>();
                lBlockId.AddRange(arrBlockId);

                uiBlockId = (EBlockId)objBinaryReader.ReadUInt32();
                if (lBlockId.Contains(uiBlockId)) {
                    iBlockLength = (int)(objBinaryReader.ReadUInt32()) - 8;
                    bReturn = true;
                }

                if (bReturn) {
                    switch (uiBlockId) {
                        case EBlockId.SD01: break;

                        // 4 Byte Pointers for 32 Bit Files (v2.x)

                        case EBlockId.DI01: break;

                        case EBlockId.ER01: break;

                        case EBlockId.SD02: break;
                        case EBlockId.SD03: break;
                        case EBlockId.SD04: break;

                        case EBlockId.FT01:
                        case EBlockId.FT02:
                        case EBlockId.FT03:
                        case EBlockId.FT05:
                        case EBlockId.FT06:
                            ulDI01Position = objBinaryReader.ReadUInt32();
                            // A 32-bit all-ones directory address is widened to the 64-bit invalid
                            // marker, so both file widths share one sentinel.
                            if (ulDI01Position == uint.MaxValue) {
                                ulDI01Position = constInvalidDirAdd;
                            }
                            break;

                        case EBlockId.FT04:
                            ulDI01Position = (ulong)objBinaryReader.ReadInt64();
                            break;

                        case EBlockId.MD01: MD01 = GetDescriptionData(objBinaryReader, iBlockLength); break;

                        case EBlockId.MD02: MD01 = GetDescriptionData(objBinaryReader, iBlockLength); break;

                        case EBlockId.PD01: PD01 = GetDescriptionData(objBinaryReader, iBlockLength); break;

                        case EBlockId.SM01: SM01 = GetDescriptionData(objBinaryReader, iBlockLength); break;
                        case EBlockId.SM02: SM01 = GetDescriptionData(objBinaryReader, iBlockLength); break;
                    }
                }
            } catch (Exception e) {
                Tracer.Exception(e);
            }
            return bReturn;
        }

        /// <summary>
        /// Sort a list of scansets by retention time
        /// </summary>
        /// <param name="a">The first scanset to compare against the second</param>
        /// <param name="b">The second scanset to compare against the first</param>
        /// <returns>-1, 0, 1</returns>
        protected int RTScansetSort(Scanset a, Scanset b)
        {
            if (a.timeStamp < b.timeStamp) {
                return -1;
            }
            else if (a.timeStamp > b.timeStamp) {
                return 1;
            }
            else {
                return 0;
            }
        }

        /// <summary>
        /// Helper method to expunge items from the peak indices lists
        /// </summary>
        /// <param name="iRemove">the id to remove</param>
        /// <param name="ssRemove">the scanset, for both rt and intensity sorting</param>
        /// <param name="indexArea">the area / intensity index to remove the id from</param>
        /// <param name="indexTime">the time index to remove the id from</param>
        protected void RemoveFromIndices(int iRemove, Scanset ssRemove, List<KeyValuePair<double, int>> indexArea, List<KeyValuePair<double, int>> indexTime)
        {
            // get intensity index of scanset and use to position to the first element which matches the intensity
            int pos = indexArea.BinarySearch(new KeyValuePair<double, int>(ssRemove.intensityTIC, 0), intensityIndexSort);
            while (pos > 0 && indexArea[pos].Key == ssRemove.intensityTIC) pos--;
            while (pos < indexArea.Count && indexArea[pos].Value != iRemove) pos++;

            if (pos < indexArea.Count && indexArea[pos].Value == iRemove) {
                indexArea.RemoveAt(pos);
            }

            // get time index of scanset and use to position to the first item which matches the time
            pos = indexTime.BinarySearch(new KeyValuePair<double, int>(ssRemove.timeStamp, 0), rtIndexSort);
            while (pos > 0 && indexTime[pos].Key == ssRemove.timeStamp) pos--;
            while (pos < indexTime.Count && indexTime[pos].Value != iRemove) pos++;

            if (pos < indexTime.Count && indexTime[pos].Value == iRemove) {
                indexTime.RemoveAt(pos);
            }
        }

        /// <summary>
        /// For manual peak detection, has a peak script action already been taken on this exact region
        /// </summary>
        /// <param name="dt">The detection type as saved in the region profile</param>
        /// <returns>0 if they are equal (the PDA, all parameters, masses, and mass tolerances)</returns>
        public int CompareDetectionType(DetectionType dt)
        {
            // Ordering is by algorithm type name (case-insensitive), then parameter count and
            // values, then mass, mass tolerance, and detector bounds. 0 means the same detection.
            // A null DetectionType sorts after.
            int iReturn = 0;
            if(dt == null) {
                iReturn = 1;
            } else {
                iReturn = string.Compare(this.GetType().FullName, dt.PDA, true);
                if(iReturn == 0) {
                    if(m_ParameterList == null && dt.Params != null && dt.Params.Length > 0) {
                        iReturn = -1;
                    } else if(dt.Params == null
                       && m_ParameterList != null && m_ParameterList.Count > 0) {
                        iReturn = 1;
                    } else if(m_ParameterList == null && dt.Params == null) {
                        iReturn = 0;
                    } else if(m_ParameterList == null && dt.Params != null) {
                        iReturn = -1;
                    } else if(m_ParameterList != null && dt.Params == null) {
                        iReturn = 1;
                    } else if (this.m_ParameterList.Count > dt.Params.Length) {
                        iReturn = 1;
                    } else if (this.m_ParameterList.Count < dt.Params.Length) {
                        iReturn = -1;
                    } else {
                        for(int ip = 0 ; ip < m_ParameterList.Count ; ++ip) {
                            double dblValue = m_ParameterList[ip].ToDouble();
                            if(dblValue < dt.Params[ip]) {
                                iReturn = -1;
                                break;
                            } else if(dblValue > dt.Params[ip]) {
                                iReturn = 1;
                                break;
                            }
                        }
                    }
                }
                if(iReturn == 0) {
                    // Mass is compared only when either side has one set; 0 and double.MinValue
                    // both mean no mass.
                    if(Mass != 0.0 && Mass != double.MinValue || dt.Mass != 0.0 && dt.Mass != double.MinValue) {
                        if(Mass < dt.Mass) {
                            iReturn = -1;
                        } else if(Mass > dt.Mass) {
                            iReturn = 1;
                        }
                    }
                    if(iReturn == 0) {
                        if(MassTolerance.LoBound < dt.MassTolerance.LoBound) {
                            iReturn = -1;
                        } else if(MassTolerance.LoBound > dt.MassTolerance.LoBound) {
                            iReturn = 1;
                        } else if(MassTolerance.HiBound < dt.MassTolerance.HiBound) {
                            iReturn = -1;
                        } else if(MassTolerance.HiBound > dt.MassTolerance.HiBound) {
                            iReturn = 1;
                        }
                    }

                    if(iReturn == 0) {
                        if(Bounds.Start < dt.Bounds.Start) {
                            iReturn = -1;
                        } else if(Bounds.Start > dt.Bounds.Start) {
                            iReturn = 1;
                        } else if(Bounds.End < dt.Bounds.End) {
                            iReturn = -1;
                        } else if(Bounds.End > dt.Bounds.End) {
                            iReturn = 1;
                        }
                    }
                }
            }
            return iReturn;
        }

        protected int SortPeaksByRT(KeyValuePair<Scanset, List<int>> a, KeyValuePair<Scanset, List<int>> b)
        {
            if (a.Key.timeStamp < b.Key.timeStamp) {
                return -1;
            }
            else if (a.Key.timeStamp > b.Key.timeStamp) {
                return 1;
            }
            else {
                return 0;
            }
        }

        protected double ConvertUIntToDouble(uint x)
        {
            // shenanigans is necessary because the spectral data services can return some unsigned integers
            // like the intensity, for example, that are out of range of a signed integer.  Treating unsigned
            // integers as signed causes some fun conversion problems
            return (double)x;
        }

        #region Peak descript Annotation

        /// <summary>
        /// This function merges peaks based on the detector definition threshold parameters and specified window
        /// </summary>
        /// <param name="regionKey">The guid to assign as the detection analysis</param>
        /// <param name="psd">A delegate to fetch the scansets contained within the region</param>
        /// <param name="iNumPeaks">The number of peaks in the chromatogram, or ChartDataSource.NumberOfScansets</param>
        /// <param name="arrX">The array of times in use by the data source</param>
        /// <param name="arrY">The intensities in use by the data source</param>
        /// <param name="fModPeriod">The science period</param>
        /// <param name="_rsd">a settings data containing the thresholds required to process the picking</param>
        /// <param name="dMinCorr">a double per the _spectraDataParameter.IntegrationParameters.Correlate parameter</param>
        /// <param name="peakExceptions">a list of peaks which must not be merged, or must be merged, in accordance to the Peak Script settings</param>
        /// <param name="cdChart">The resulting chart data returned from the picking</param>
        /// <returns>Returns a list of KeyValuePairs containing the scanset for the peak and the indices of the profiles comprising the parent chromatogram that were combined to create the peak</returns>
        public virtual List<KeyValuePair<Scanset, List<int>>> MergePeaks(Guid regionKey, ParentAllScansetDelegate psd, int iNumPeaks, double[] arrX, double[] arrY, float fModPeriod, RegionSettingsData _rsd, double dMinCorr, List<PeakException> peakExceptions, out ChartData cdChart)
        {
            if (!_rsd.useMerge) {
                return GetNonMergedPeaks(regionKey, psd, iNumPeaks, fModPeriod, out cdChart);
            }
            else {
                // Settings are percentages. Example: a 5% threshold gives 0.05, and a front window
                // low of 10 with period 4.0 gives 0.4 time units.
                double threshold = _rsd.mergeIntensityThreshold / 100;
                double overlap = _rsd.mergeOverlapPercent / 100;

                double spfLo = _rsd.mergeFrontWindowLow * fModPeriod / 100;
                double spfHi = _rsd.mergeFrontWindowHigh * fModPeriod / 100;
                double sptLo = _rsd.mergeTailWindowLow * fModPeriod / 100;
                double sptHi = _rsd.mergeTailWindowHigh * fModPeriod / 100;
                double heightTolerance = _rsd.mergeConsiderPeakHeight ? _rsd.mergePeakHeightTolerance / 100 : -1.0;

                return GetMergedPeaks(regionKey, psd, iNumPeaks, arrX, arrY, fModPeriod, threshold, overlap, heightTolerance, dMinCorr, spfLo, spfHi, sptLo, sptHi, peakExceptions, out cdChart);


            }
        }

        /// <summary>
        /// This function merges peaks based on the specified threshold parameters and specified window.
        /// It also allocates all sub peaks in the results.
        /// </summary>
        /// <param name="regionKey">The guid to assign as the detection analysis</param>
        /// <param name="psd">A delegate to fetch the scansets contained within the region</param>
        /// <param name="iNumPeaks">The number of peaks contained within the region, or ChartDataSource.NumberOfScansets</param>
        /// <param name="arrX">The array of times in use by the data source</param>
        /// <param name="arrY">The array of intensities in use by the data source</param>
        /// <param name="fModPeriod">The simple period of the time array</param>
        /// <param name="intensityThreshold">parameter to merge peak</param>
        /// <param name="overlapPercent">parameter to merge peak</param>
        /// <param name="_heightTolerance">the allowed height increase of a merged sub peak, negative to ignore peak height</param>
        /// <param name="dMinCorr">a double corresponding to the correlate parameter in the manual peak detection integration parameters</param>
        /// <param name="dSPFLo">window to merge peak</param>
        /// <param name="dSPFHi">window to merge peak</param>
        /// <param name="dSPTLo">window to merge peak</param>
        /// <param name="dSPTHi">window to merge peak</param>
        /// <param name="_peakException">a list of peaks and their Correlate parameter </param>
        /// <param name="cdChart">the resulting chart data returned from the picking</param>
        /// <returns>Returns a list of KeyValuePairs containing the scanset for the peak and the indices of the profiles comprising the parent chromatogram that were combined to create the peak</returns>
        public List<KeyValuePair<Scanset, List<int>>> GetMergedPeaks(Guid regionKey, ParentAllScansetDelegate psd,
                int iNumPeaks, double[] arrX, double[] arrY, float fModPeriod, double intensityThreshold, double overlapPercent,
                double _heightTolerance,
                double dMinCorr, double dSPFLo, double dSPFHi, double dSPTLo, double dSPTHi, List<PeakException> _peakException, out ChartData cdChart)
        {
            List<List<SubPeakProfile>> mergedSubPeaks = new List<List<SubPeakProfile>>();
            //create sorted index: intensity, rt, <scanset, pos>
            // index list for intensity and elution time sorted sequences
            List<KeyValuePair<double, int>> intensityIndexList = new List<KeyValuePair<double, int>>(iNumPeaks);
            List<KeyValuePair<double, int>> rtIndexList = new List<KeyValuePair<double, int>>(iNumPeaks);

            /*          Create indices        */

            DateTime startDateTime = DateTime.Now;
            // All sub-peak scansets of the region are loaded once. Positions in this list are the
            // ids stored in both indices and in the returned index lists.
            List<Scanset> allSubpeakScansets = psd(dMinCorr > 0);
            for (int i = 0; i < allSubpeakScansets.Count; i++) {
                Scanset ss = allSubpeakScansets[i];
                if (ss != null) {
                    // list item 0 = intensity of scanset tic, 1 = position in peak profile
                    intensityIndexList.Add(new KeyValuePair<double, int>(ss.intensityTIC, i));
                    // list item 0 = timestamp of scanset, 1 = position in peak profile
                    rtIndexList.Add(new KeyValuePair<double, int>(ss.timeStamp, i));
                }
            }
            Tracer.Info("Load scansets " + allSubpeakScansets.Count.ToString() + " " + (dMinCorr > 0).ToString() + " " + (DateTime.Now - startDateTime).TotalMilliseconds.ToString("0.####"));
            // create array: index of x and closest time in axis window in second array
            int lo = 0, hi = 1, reserveHi = 2;
            // Row 0 (lo = +period) is used while extending toward later times and row 1 (lo =
            // -period) while extending toward earlier times. Columns hi and reserveHi hold the low
            // and high window widths for that side.
            double[][] arrIndex = { 
                                      new double[] { fModPeriod, dSPFLo, dSPFHi },
                                      new double[] { -fModPeriod, dSPTLo, dSPTHi }
                                  };

            double dIntensityMax = 0.0;
            // From here on the count follows the list actually returned. Null entries still take a
            // position but are never indexed.
            iNumPeaks = allSubpeakScansets.Count;

            // 	Sort Indices
            intensityIndexList.Sort(intensityIndexSort);
            // Both indices must stay sorted with the same comparers that RemoveFromIndices and the
            // window searches use. Binary searches on them would be invalid otherwise.
            rtIndexList.Sort(rtIndexSort);


            while (intensityIndexList.Count > 0) {
                //since regions, all scansets are new

                //we need to limit peaks within a region causing exceptions
                SubPeakProfile ssAddScanset = null;
                SubPeakProfile mainSubPeak = null;
                List<SubPeakProfile> mergedPeak = new List<SubPeakProfile>();

                // Seeds are tried in falling TIC order because intensityIndexList is sorted
                // descending. The first sub-peak not tied up by an exception becomes the main
                // sub-peak of a new merged peak.
                for (int j = 0; j < intensityIndexList.Count; j++) {
                    int pos = intensityIndexList[j].Value;
                    ssAddScanset = mainSubPeak = new SubPeakProfile(pos, allSubpeakScansets[pos], allSubpeakScansets[pos].profileTimeStamp.ToArray(), allSubpeakScansets[pos].profileIntensity.ToArray());
                    if (!HasPeakException(_peakException, ssAddScanset.ssSubPeak.timeStamp, ssAddScanset.ssSubPeak.timeStamp)) {
                        mergedPeak.Add(ssAddScanset);
                        // Stores the seed's apex height, which is the reference for the relative
                        // intensity threshold applied to every candidate of this peak.
                        dIntensityMax = ssAddScanset.ssSubPeak.peakIdentity[0].height;
                        RemoveFromIndices(pos, ssAddScanset.ssSubPeak, intensityIndexList, rtIndexList);
                        break;
                    }
                }
                // When every remaining sub-peak is held by an exception, no seed is found. The
                // leftovers must then be placed by exception, or an exception is thrown.
                if (mergedPeak.Count > 0) {

                    // Two passes. The first pass grows the merged list on one side of the main
                    // sub-peak. The list is then reversed, so that its last element is the other
                    // extreme and the second pass grows from there. The Reverse at the start of
                    // pass one is harmless because the list holds only the main sub-peak at that
                    // point.
                    for (int limit = 0; limit < 2; limit++) //1st find subpeak to right of mergedPeak[0] then find subpeak to left of mergedPeak[0]
                    {
                        mergedPeak.Reverse();
                        // Each step extends from the most recently added sub-peak, not from the
                        // main one. This lets a chain of sub-peaks one period apart be followed
                        // until no candidate passes the filters.
                        ssAddScanset = mergedPeak[mergedPeak.Count - 1]; //skip first subpeak (extended last of opposite merged peak array)

                        do {
                            // The expected window for the next sub-peak is this sub-peak's own
                            // profile span shifted by one modulation period. Leaving the right
                            // edge (arrIndex[0]) subtracts +period; leaving the left edge
                            // (arrIndex[1]) subtracts -period. Example: profile 12.1..12.4 with
                            // period 4.0 gives 8.1..8.4 on the first pass and 16.1..16.4 on the
                            // second.
                            double subpeakRTstart = ssAddScanset.ssSubPeak.profileTimeStamp[0] - arrIndex[limit][lo];
                            double subpeakRTend = ssAddScanset.ssSubPeak.profileTimeStamp[ssAddScanset.ssSubPeak.numProfiles - 1] - arrIndex[limit][lo];

                            //find smallest element index that is greater than or equal to expected time
                            int l = rtIndexList.BinarySearch(new KeyValuePair<double, int>(ssAddScanset.ssSubPeak.timeStamp - arrIndex[limit][lo] - arrIndex[limit][hi], 0), rtIndexSort);
                            if (l < 0) {
                                l = ~l;
                            }
                            if (l >= rtIndexList.Count) {
                                ssAddScanset = null;
                                break;
                            }
                            // 	find largest element index that is less than expected time
                            int r = rtIndexList.BinarySearch(new KeyValuePair<double, int>(ssAddScanset.ssSubPeak.timeStamp - arrIndex[limit][lo] + arrIndex[limit][reserveHi], 0), rtIndexSort);
                            if (r < 0) {
                                //if r is negative, flip the sign
                                r = ~r;
                                r--;
                            }

                            //SUBSCAN EQUALS r
                            List<int> subpeakIndexes = new List<int>();
                            //Check subpeaks for match by looking through index of subpeaks
                            for (int t = l; t <= r; t++) {
                                double peaksubscantstart = allSubpeakScansets[rtIndexList[t].Value].profileTimeStamp[0];
                                double peaksubscanttend = allSubpeakScansets[rtIndexList[t].Value].profileTimeStamp[allSubpeakScansets[rtIndexList[t].Value].numProfiles - 1];
                                // Candidates barred by an exception relative to the main sub-peak
                                // are skipped. The main sub-peak's timestamp is used, not the
                                // chain's current end, so exceptions are keyed to the merged peak.
                                if (HasPeakException(_peakException, mainSubPeak.ssSubPeak.timeStamp, rtIndexList[t].Key)) {
                                    continue;
                                }

                                // Candidate and expected window are accepted outright when either
                                // fully contains the other. Otherwise the overlapping length is
                                // compared, as a fraction of either span, against overlapPercent.
                                // Example: expected 8.1..8.4 and candidate 8.2..8.6 overlap by
                                // 0.2. That is 0.67 of the expected span, so it is kept when
                                // overlapPercent is below 0.67.
                                if (subpeakRTstart <= peaksubscantstart && subpeakRTend >= peaksubscanttend)
                                //subpeak is fully within the period of the peak scanset profile
                                {
                                    subpeakIndexes.Add(rtIndexList[t].Value);
                                }
                                else if (subpeakRTstart >= peaksubscantstart && subpeakRTend <= peaksubscanttend) //peak scanset is within period of subpeak
                                {
                                    subpeakIndexes.Add(rtIndexList[t].Value);
                                }
                                else if (peaksubscantstart >= subpeakRTstart) //startpoint of peak scanset profile is after the start of subpeak
                                {
                                    // Either division can be 0/0 or x/0 when a profile has a
                                    // single time point. The resulting NaN compares false and
                                    // infinity compares true, which decides whether the candidate
                                    // is added.
                                    if (((subpeakRTend - peaksubscantstart) / (subpeakRTend - subpeakRTstart) > overlapPercent) || ((subpeakRTend - peaksubscantstart) / (peaksubscanttend - peaksubscantstart) > overlapPercent))
                                        subpeakIndexes.Add(rtIndexList[t].Value);
                                }
                                else //startpoint of peak scanset profile is before the start of subpeak
                                {
                                    if (((peaksubscanttend - subpeakRTstart) / (subpeakRTend - subpeakRTstart) > overlapPercent) || ((peaksubscanttend - subpeakRTstart) / (peaksubscanttend - peaksubscantstart) > overlapPercent))
                                        subpeakIndexes.Add(rtIndexList[t].Value);
                                } //if
                            }//for


                            // if a first scanset in subpeak list does not correlate to last subpeak then don't add.
                            if (subpeakIndexes.Count == 0) {
                                ssAddScanset = null;
                                break;          //go to next merged subpeak array
                            }

                            //first pass removes subpeak intensity < factor of merged intensity
                            if (_heightTolerance >= 0) {
                                for (int tt = 0; tt < subpeakIndexes.Count; tt++) {
                                    SubPeakProfile last = mergedPeak[mergedPeak.Count - 1];
                                    double intensityMax = last.ssSubPeak.peakIdentity[0].height + last.ssSubPeak.peakIdentity[0].height * _heightTolerance;
                                    if (allSubpeakScansets[subpeakIndexes[tt]].peakIdentity[0].height > intensityMax) {
                                        // RemoveAt(tt--) keeps the index on the element that moved
                                        // into the removed slot, so none is skipped.
                                        subpeakIndexes.RemoveAt(tt--);
                                    }
                                }
                            }
                            // The threshold is relative to the main sub-peak's height
                            // (dIntensityMax), not to the last one added. Example: main height
                            // 5000 and threshold 0.05 reject candidates below 250.
                            for (int tt = 0; tt < subpeakIndexes.Count; tt++)
                                if (allSubpeakScansets[subpeakIndexes[tt]].peakIdentity[0].height < dIntensityMax * intensityThreshold) {
                                    subpeakIndexes.RemoveAt(tt--);
                                }

                            // end of 1st pass


                            if (subpeakIndexes.Count == 0) {
                                ssAddScanset = null;
                                break;
                            }

                            //algorithm indentified s peak to add to merged peak ab
                            //perform spectral search here
                            // 1. filter subpeakIndexes to those with matching mass charge profiles, by comparing intensities of mass charges that match?  this
                            // will also already exclude those subpeaks which already are spectrally pure, which means that the result of the spectra rarely will
                            // be longer than two.  can also first check that the peak range covers a mass already. do the peak correlation with highest mass tag
                            if (dMinCorr > 0) {
                                for (int si = 0; si < subpeakIndexes.Count; si++) {
                                    // The spectral match is always against the main sub-peak, with
                                    // a 0.1 mass tolerance, so drift along the chain cannot pull
                                    // in unrelated spectra.
                                    if (!mainSubPeak.MatchSpectrum(allSubpeakScansets[subpeakIndexes[si]], 0.1, dMinCorr)) {
                                        subpeakIndexes.RemoveAt(si--);
                                    }
                                }
                            }

                            if (subpeakIndexes.Count == 0) {
                                ssAddScanset = null;
                                break;
                            }
                            else if (subpeakIndexes.Count == 1)	{ //only one subpeak found so add it
                                ssAddScanset = new SubPeakProfile(subpeakIndexes[0], allSubpeakScansets[subpeakIndexes[0]], allSubpeakScansets[subpeakIndexes[0]].profileTimeStamp.ToArray(), allSubpeakScansets[subpeakIndexes[0]].profileIntensity.ToArray());
                                mergedPeak.Add(ssAddScanset);
                                // Every sub-peak taken is removed from both indices so it cannot
                                // join another peak. This also keeps the outer while loop moving
                                // toward empty.
                                RemoveFromIndices(subpeakIndexes[0], ssAddScanset.ssSubPeak, intensityIndexList, rtIndexList);
                            }
                            else {
                                // With several candidates, the one whose apex is closest to the
                                // expected time (this apex minus the shift) wins. The others stay
                                // in the indices for later peaks.
                                double d1 = ssAddScanset.ssSubPeak.timeStamp - arrIndex[limit][lo];
                                double d2;
                                int pos = subpeakIndexes[0];
                                double d3 = Math.Abs(allSubpeakScansets[subpeakIndexes[0]].timeStamp - d1);

                                //found branch subpeak, find closest
                                for (int si = 1; si < subpeakIndexes.Count; si++) {
                                    if (d3 > (d2 = Math.Abs(allSubpeakScansets[subpeakIndexes[si]].timeStamp - d1))) {
                                        d3 = d2;
                                        pos = subpeakIndexes[si];
                                    }
                                }

                                ssAddScanset = new SubPeakProfile(pos, allSubpeakScansets[pos], allSubpeakScansets[pos].profileTimeStamp.ToArray(), allSubpeakScansets[pos].profileIntensity.ToArray());
                                mergedPeak.Add(ssAddScanset);
                                RemoveFromIndices(pos, ssAddScanset.ssSubPeak, intensityIndexList, rtIndexList);
                            }

                        } while (ssAddScanset != null);
                    } //for

                    // After automatic chaining, sub-peaks forced to merge into this main sub-peak
                    // are attached, even when the window tests would not have chosen them.
                    AllocatePeakExceptions(_peakException, allSubpeakScansets, intensityIndexList, rtIndexList, mergedPeak, mainSubPeak);

                    mergedSubPeaks.Add(mergedPeak);
                }
                else {
                    AllocateRemainingPeakExceptions(_peakException, allSubpeakScansets, mergedSubPeaks, intensityIndexList, rtIndexList);
                }
            }
            List<KeyValuePair<Scanset, List<int>>> peaks = CreatePeakScansets(mergedSubPeaks, regionKey, fModPeriod);
            cdChart = CreateMergedChartData(allSubpeakScansets, peaks, fModPeriod);
            // The sub-peak scansets are disposed once the peaks and chart have been built. The
            // returned peak scansets are new objects, and CreateMergedChartData copies the profile
            // arrays it needs with ToArray before this point.
            foreach (Scanset ss in allSubpeakScansets) {
                if (ss != null) {
                    ss.Dispose();
                }
            }

            return peaks;
        }

        /// <summary>
        /// Add peaks which are to be allocated to a specific parent by a peak exception
        /// </summary>
        /// <param name="_peakException">a list of the peak exceptions</param>
        /// <param name="_allSubpeakScansets">a list of scan sets</param>
        /// <param name="_areaPeakIndexList">a list of intensity indices, if a scanset is removed from the parent, it is removed from here</param>
        /// <param name="_rtPeakIndexList">a list of RT indices, if a scanset is removed from the parent, it is removed from here</param>
        /// <param name="_subPeaksInPeak">the list of merged sub peaks of the resulting grouping</param>
        /// <param name="mainSubPeak">the main subpeak of the grouping</param>
        private void AllocatePeakExceptions(List<PeakException> _peakException, List<Scanset> _allSubpeakScansets, List<KeyValuePair<double, int>> _areaPeakIndexList, List<KeyValuePair<double, int>> _rtPeakIndexList, List<SubPeakProfile> _subPeaksInPeak, SubPeakProfile mainSubPeak)
        {
            if (_peakException != null) {
                for (int ex = 0; ex < _peakException.Count; ex++) {
                    // Exceptions match by exact double equality of retention times, so values must
                    // be the same stored timestamps, not recomputed ones.
                    if ((_peakException[ex].MergedPeakRt == mainSubPeak.ssSubPeak.timeStamp) && (_peakException[ex].Type == PeakExceptionType.Merge)) {
                        for (int j = 0; j < _rtPeakIndexList.Count; j++) {
                            if (_rtPeakIndexList[j].Key == _peakException[ex].SubPeakRt) {
                                SubPeakProfile mePeak = new SubPeakProfile(_rtPeakIndexList[j].Value, _allSubpeakScansets[_rtPeakIndexList[j].Value], _allSubpeakScansets[_rtPeakIndexList[j].Value].profileTimeStamp.ToArray(), _allSubpeakScansets[_rtPeakIndexList[j].Value].profileIntensity.ToArray());

                                // A forced sub-peak earlier than the current first entry is
                                // inserted at the front to keep the list in time order. Otherwise
                                // it is appended.
                                if ((_subPeaksInPeak.Count > 0) && (_rtPeakIndexList[j].Key < _subPeaksInPeak[0].ssSubPeak.timeStamp)) {
                                    _subPeaksInPeak.Insert(0, mePeak);
                                }
                                else
                                    _subPeaksInPeak.Add(mePeak);

                                //remove it from the index, now it has been allocated
                                RemoveFromIndices(_rtPeakIndexList[j].Value, mePeak.ssSubPeak, _areaPeakIndexList, _rtPeakIndexList);
                                // Only the first index entry with the matching time is taken per
                                // exception. The inner loop stops there because removal changes
                                // the list being scanned.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add sub peaks which have been set to joined by a peak exception, but which could not be associated with a parent through the normal
        /// automatic joining process
        /// </summary>
        /// <param name="_peakException">a list of peak exceptions</param>
        /// <param name="_allSubpeakScansets">a list of scan sets</param>
        /// <param name="_mergedSubPeaks">a list of all the merged subpeaks thus far</param>
        /// <param name="_areaPeakIndexList">a list of intensity indices, if a scanset is removed from the parent, it is removed from here</param>
        /// <param name="_rtPeakIndexList">a list of rt indices, if a scanset is removed from the parent, it is removed from here</param>
        private void AllocateRemainingPeakExceptions(List<PeakException> _peakException, List<Scanset> _allSubpeakScansets, List<List<SubPeakProfile>> _mergedSubPeaks, List<KeyValuePair<double, int>> _areaPeakIndexList, List<KeyValuePair<double, int>> _rtPeakIndexList)
        {
            if (_peakException != null) {
                // Runs until every remaining sub-peak is placed. Each sub-peak is attached to the
                // merged peak that already holds a sub-peak at the exception's MergedPeakRt, and
                // an exception is thrown when any cannot be placed.
                while (_rtPeakIndexList.Count > 0) {
                    //exceptions seem to have found its peak before manual joined peaks
                    //for each subpeak in the merged array, look for possible missing sub peak
                    double rtPeak = 0.0;
                    bool found = false;
                    foreach (KeyValuePair<double, int> rtie in _rtPeakIndexList) {
                        foreach (PeakException pe in _peakException) {
                            if ((pe.Type == PeakExceptionType.Merge) && (pe.SubPeakRt == rtie.Key)) {
                                rtPeak = pe.MergedPeakRt;
                                break;
                            }
                        }
                        // An rtPeak of 0.0 means no Merge exception names this sub-peak, which
                        // ends processing with an exception. A merged peak stored at time exactly
                        // 0.0 cannot be matched here.
                        if (rtPeak != 0.0) {
                            foreach (List<SubPeakProfile> mptie in _mergedSubPeaks) {
                                foreach (SubPeakProfile spp in mptie) {
                                    if (spp.ssSubPeak.timeStamp == rtPeak) {
                                        int pos = rtie.Value;
                                        SubPeakProfile mePeak = new SubPeakProfile(pos, _allSubpeakScansets[pos], _allSubpeakScansets[pos].profileTimeStamp.ToArray(), _allSubpeakScansets[pos].profileIntensity.ToArray());

                                        if (mePeak.ssSubPeak.timeStamp < mptie[0].ssSubPeak.timeStamp) {
                                            mptie.Insert(0, mePeak);
                                        }
                                        else
                                            mptie.Add(mePeak);

                                        RemoveFromIndices(mePeak.iPeak, mePeak.ssSubPeak, _areaPeakIndexList, _rtPeakIndexList);

                                        found = true;
                                        break;
                                    }
                                }
                                if (found) {
                                    break;
                                }
                            }
                            if (!found) {
                                continue;
                            }
                            else {
                                // After one placement the foreach must stop, because
                                // RemoveFromIndices changed _rtPeakIndexList and continuing the
                                // enumeration would throw. The outer while restarts the scan.
                                break;
                            }
                        }
                        else {
                            throw new Exception("Not all sub peaks have been merged to a Peak and no peak exception found");
                        }
                    }
                    if (!found) {
                        throw new Exception("Not all sub peaks have been merged to a Peak");
                    }
                }
            }
            else {
                throw new Exception("Not all sub peaks have been merged to a Peak and there are no peak exception");
            }
        }


        /// <summary>
        /// Create a scanset representing the peak
        /// </summary>
        /// <param name="_mergedSubPeaks">a list of the merged sub peaks</param>
        /// <param name="_regionKey">the region to allocate the peak to</param>
        /// <param name="_modPeriod">the science period</param>
        /// <returns>Returns a list of scansets and the indices of the sub peaks contained therewithin</returns>
        private List<KeyValuePair<Scanset, List<int>>> CreatePeakScansets(List<List<SubPeakProfile>> _mergedSubPeaks, Guid _regionKey, float _modPeriod)
        {
            // Builds one peak scanset per merged list. The profile has two extra zero points, one
            // period before the first sub-peak and one after the last, so the chart draws a closed
            // peak.
            List<KeyValuePair<Scanset, List<int>>> peaks = new List<KeyValuePair<Scanset, List<int>>>(_mergedSubPeaks.Count);
            DetectionType dt = new DetectionType(Name, Param, Mass, MassTolerance, Bounds);
            RetentionWindow dw = RetentionWindow.DefaultRTWindow();

            //for each merged subpeak array create a scanset
            foreach (List<SubPeakProfile> lspp in _mergedSubPeaks) {
                List<int> indices = new List<int>();
                int maxIntensityScansetIndex = 0;
                for (int spp = 0; spp < lspp.Count; spp++) {
                    // Loop over the sub-peaks in their list order, which is elution order, so the
                    // peak's profile points stay in time order.
                    indices.Add(lspp[spp].iPeak);		//add sub peak to index
                    if (lspp[spp].ssSubPeak.intensityTIC > lspp[maxIntensityScansetIndex].ssSubPeak.intensityTIC) {
                        maxIntensityScansetIndex = spp;
                    }
                }

                // The peak takes its spectrum layout from the sub-peak with the largest TIC. Its
                // profile length is sub-peak count + 2 for the two zero end points.
                Scanset ss = new Scanset(lspp[maxIntensityScansetIndex].ssSubPeak.numSamples, lspp.Count + 2);
                ss.lPos = lspp[maxIntensityScansetIndex].ssSubPeak.lPos;
                ss.lLen = lspp[maxIntensityScansetIndex].ssSubPeak.lLen;

                double totalIntensity = 0.0;
                double value = 0.0;
                double peakRT = 0.0;
                double ApexpeakRT = 0.0;
                double subpeakRT = 0.0;
                double dIntensityMax = 0.0;

                //these are calculated
                //totalIntensity of subpeaks
                //value peak retention time

                //stored for input to instance
                //peakRT peak retention time
                //ApexpeakRT peak apex time
                //subpeakRT offset of the 1tR within the science period

                peakRT = CalculatePeak1tr(lspp, _modPeriod);	// 1tR
                ApexpeakRT = CalculatePeak2tr(lspp, peakRT, _modPeriod); // 2tR

                // The 2tR must fall in [0, period). When the fit puts it outside, one period moves
                // between 1tR and 2tR. Example: period 4, 1tR 8, 2tR 4.3 become 1tR 12, 2tR 0.3.
                if (ApexpeakRT >= _modPeriod) {
                    peakRT += _modPeriod;
                    ApexpeakRT -= _modPeriod;
                }
                else if (ApexpeakRT < 0.0) {
                    peakRT -= _modPeriod;
                    ApexpeakRT += _modPeriod;
                }

                for (int spp = 0; spp < lspp.Count; spp++) {
                    double sub_value = lspp[spp].ssSubPeak.intensityTIC;
                    if (sub_value > dIntensityMax) {
                        dIntensityMax = sub_value;
                    }
                }

                for (int spp = 0; spp < lspp.Count; spp++) {
                    ss.profileTimeStamp[spp + 1] = lspp[spp].ssSubPeak.timeStamp;
                    ss.profileIntensity[spp + 1] = lspp[spp].ssSubPeak.intensityTIC;
                    totalIntensity += lspp[spp].ssSubPeak.intensityTIC;
                }

                subpeakRT = peakRT;
                // Splits 1tR into the period boundary and the offset within the period. Example:
                // period 4 and 1tR 9.5 give peakRT 8 and subpeakRT 1.5.
                peakRT = Math.Floor(peakRT / _modPeriod) * _modPeriod;	// 1tR modulated to nearest science period boundary
                subpeakRT -= peakRT;


                // NaN can come from a failed fit, for example a zero period or a degenerate cubic.
                // All retention values are then zeroed so the peak still gets finite times.
                if(Double.IsNaN(peakRT) || Double.IsNaN(ApexpeakRT) || Double.IsNaN(subpeakRT) || Double.IsNaN(value)) {
                    Tracer.Info("PeakDetetionAlgorithm: MergePeaks NAN error");
                    peakRT = 0;
                    ApexpeakRT = 0;
                    subpeakRT = 0;
                    value = 0;
                }
                if(ApexpeakRT < 0.0) {
                    ApexpeakRT += _modPeriod;
                    peakRT -= _modPeriod;
                }
                RetentionTimeData rtd= new RetentionTimeData(peakRT, ApexpeakRT, subpeakRT);
                value = rtd.RetentionTime;

                ss.profileTimeStamp[0] = ss.profileTimeStamp[1] - _modPeriod;
                ss.profileTimeStamp[lspp.Count + 1] = ss.profileTimeStamp[lspp.Count] + _modPeriod;
                ss.profileIntensity[0] = ss.profileIntensity[lspp.Count + 1] = 0.0;

                ss.sampleValue.CopyFrom(lspp[maxIntensityScansetIndex].ssSubPeak.sampleValue);
                for (int i = 0; i < lspp[maxIntensityScansetIndex].ssSubPeak.numSamples; i++) {
                    // The spectrum of the largest sub-peak is rescaled so its intensities sum to
                    // the merged total. Example: sub-peak TIC 200, total 500 and a sample of 50
                    // give 125. A sub-peak TIC of 0 gives NaN or infinity here.
                    ss.intensity[i] = totalIntensity * lspp[maxIntensityScansetIndex].ssSubPeak.intensity[i] / lspp[maxIntensityScansetIndex].ssSubPeak.intensityTIC;
                    ss.bUncertainty[i] = false;
                }

                ss.intensityTIC = totalIntensity;
                ss.timeStamp = value;

                ss.profileScaled = false;

                ss.peakDetector = dt;
                ss.peakRegion = _regionKey;
                ss.mass = "0";

                ss.peakIdentity = new PeakIdentity[1];
                ss.peakIdentity[0] = new PeakIdentity();
                ss.peakIdentity[0].rt = new RetentionTimeData(peakRT, ApexpeakRT, subpeakRT);
                ss.peakIdentity[0].mass = "0";
                ss.peakIdentity[0].area = totalIntensity;
                ss.peakIdentity[0].width = ss.profileTimeStamp[lspp.Count+1] - ss.profileTimeStamp[0];
                ss.peakIdentity[0].height = dIntensityMax;
                ss.peakIdentity[0].startpt = ss.profileTimeStamp[0];
                ss.peakIdentity[0].endpt = ss.profileTimeStamp[lspp.Count+1];
                ss.peakIdentity[0].startpty = 0.0;
                ss.peakIdentity[0].endpty = 0.0;
                ss.peakIdentity[0].baselinetype = IntegrationBaseLine.ocNaturalBaseline;
                ss.peakIdentity[0].signaltonoise = 0.0;
                ss.peakIdentity[0].retentionwindow = dw;
                ss.peakIdentity[0].retentionwindowauto = dw;
                peaks.Add(new KeyValuePair<Scanset, List<int>>(ss, indices));

            }

            // Peaks are returned in retention order, regardless of the intensity-driven order in
            // which they were merged.
            peaks.Sort(new Comparison<KeyValuePair<Scanset, List<int>>>(SortPeaksByRT));

            return peaks;
        }

        /// <summary>
        /// 1tR by sub-peak count: one sub-peak uses its own period boundary, two use the
        /// intensity-weighted average, and three or more use a cubic fit around the most intense
        /// one.
        /// </summary>
        private double CalculatePeak1tr(List<SubPeakProfile> _subPeaks, double _modPeriod)
        {
            if ((_subPeaks == null) || (_subPeaks.Count == 0))
                return 0.0;

            if (_subPeaks.Count == 1)
                return Math.Floor(_subPeaks[0].ssSubPeak.timeStamp / _modPeriod) * _modPeriod;

            if (_subPeaks.Count == 2)
                return CalculateWeightedAverage1tr(_subPeaks, _modPeriod);

            return CalculateCubicAcrossHighestIntensity(_subPeaks, _modPeriod);
        }

        /// <summary>
        /// Instead of fitting the points to four points with the highest point at center, give preference to highest point and the 3 closest points to it on either side 
        /// if there is a subpeak beyond the start or end of the peak, it will be taken as a zero and the highest point would not be at the center
        /// </summary>
        /// <param name="_subPeaks">a list of the sub peaks forming the peak</param>
        /// <param name="_modPeriod">the science period</param>
        /// <returns>a double representing the 1t retention</returns>
        private double CalculateCubicAcrossHighestIntensity(List<SubPeakProfile> _subPeaks, double _modPeriod)
        {
            if (_subPeaks.Count < 3) {
                return 0.0;
            }
            int maxIntensitySubPeakIndex = GetHighestIntensitySubPeakIndex(_subPeaks);
            // When the maximum is at either end, the full fit is used, because a window centred on
            // the maximum would run off the list.
            if(maxIntensitySubPeakIndex == 0 || maxIntensitySubPeakIndex >= (_subPeaks.Count - 1)) {
                return CalculateFullCubicFit(_subPeaks, _modPeriod);
            }
            int iPointCount = 4;
            double[] arrX = new double[iPointCount];
            double[] arrY = new double[iPointCount];
            double[] arrW = new double[iPointCount];
            int iNextPoint = 0;
            double modulatedFirstTime = Math.Floor(_subPeaks[0].ssSubPeak.timeStamp / _modPeriod) * _modPeriod;
            // The first window puts the maximum third of four points. When the maximum is second,
            // a zero point one period before the first sub-peak pads the window. Sub-peak times
            // are taken as consecutive period boundaries from the first one, not from their own
            // timestamps.
            int iLow = maxIntensitySubPeakIndex - 2; //center the highest point
            if(maxIntensitySubPeakIndex == 1) {
                arrX[iNextPoint] = modulatedFirstTime -  _modPeriod;
                arrY[iNextPoint] = 0.0; //center the highest point
                arrW[iNextPoint] = 1.0;
                ++iNextPoint;
                ++iLow; //set to the very first point
            }
            while(iNextPoint < iPointCount) {
                arrX[iNextPoint] = modulatedFirstTime + iLow * _modPeriod;
                arrY[iNextPoint] = _subPeaks[iLow].ssSubPeak.intensityTIC;
                arrW[iNextPoint] = 1.0;
                ++iLow;
                ++iNextPoint;
            }

            double intensityFirstFitAt1tr;
            double tr1FirstFit = CalculateCubic1trFor4Points(arrX, arrY, out intensityFirstFitAt1tr);
            
            // The second window puts the maximum second. When the maximum is next to last, the
            // missing fourth point is a zero one period after the last sub-peak.
            iLow = maxIntensitySubPeakIndex - 1; //center the highest point on the second peak
            iNextPoint = 0;
            while(iNextPoint < iPointCount && iLow < _subPeaks.Count) {
                arrX[iNextPoint] = modulatedFirstTime + iLow * _modPeriod;
                arrY[iNextPoint] = _subPeaks[iLow].ssSubPeak.intensityTIC;
                arrW[iNextPoint] = 1.0;
                ++iLow;
                ++iNextPoint;
            }
            if(maxIntensitySubPeakIndex == _subPeaks.Count - 2) {
                arrX[iPointCount - 1] = modulatedFirstTime + _subPeaks.Count * _modPeriod;
                arrY[iPointCount - 1] = 0.0; 
                arrW[iPointCount - 1] = 1.0;
            }

            double intensitySecondFitAt1tr;
            double tr1SecondFit = CalculateCubic1trFor4Points(arrX, arrY, out intensitySecondFitAt1tr);

            // Of the two fits, the one with the higher fitted intensity at its apex is chosen. A
            // result at or below zero counts as failure and falls back to the weighted average.
            double dApex = intensityFirstFitAt1tr > intensitySecondFitAt1tr ? tr1FirstFit : tr1SecondFit;
            if(dApex <= 0.0) {
                dApex = CalculateWeightedAverage1tr(_subPeaks, _modPeriod);
                Tracer.Info("Cubic across highest subpeak failed. Used Weighted Average. 1tr = " + dApex.ToString());
            } else {
                Tracer.Info("1tr = " + dApex.ToString());
            }

            return dApex;
        }

        private double CalculateCubic1trFor4Points(double[] _arrX, double[] _arrY, out double _intensityAt1tr)
        {
            double _dApex = 0.0;
            _intensityAt1tr = 0.0;
            double[] arrCoefficients = CalculatePolynomialCoefficientsFor4Points(_arrX, _arrY);
            // A null result from CalculatePolynomialCoefficientsFor4Points (fewer than four
            // points) would fail on Length before this check.
            if(arrCoefficients.Length > 3) {
                // The derivative of ax^3+bx^2+cx+d is 3ax^2+2bx+c. It is stored constant term
                // first, as used for FindRationalPolynomialRoots.
                double[] cubicDiffCoefficients = new double[] { 0, 0, arrCoefficients[0] * 3 }; //3ax2 + 2bx + c = 0;
                cubicDiffCoefficients[1] = arrCoefficients[1] * 2;
                cubicDiffCoefficients[0] = arrCoefficients[2] * 1;
                double[] arrCubicDiffRoots = Norrato.TOFDS.Common.DataRegression.FindRationalPolynomialRoots(cubicDiffCoefficients);
                if (arrCubicDiffRoots != null) {
                    double dApexTemp = 0.0;
                    double tempIntensityAt1tr = double.MinValue;
                    foreach(double root in arrCubicDiffRoots) {
                        double tempIntensity = arrCoefficients[0] * Math.Pow(root, 3) + arrCoefficients[1] * Math.Pow(root, 2) + arrCoefficients[2] * root + arrCoefficients[3];
                        if(tempIntensity > tempIntensityAt1tr) {
                            tempIntensityAt1tr = tempIntensity;
                            dApexTemp = root;
                        }
                    }
                    // The coefficients are in x shifted so that the third point is 0, so the point
                    // shift is added back to return an absolute time.
                    _dApex = dApexTemp + _arrX[2];
                    _intensityAt1tr = tempIntensityAt1tr;
                    Tracer.Info("Results from Find Polynomial roots. 1tr = " + _dApex.ToString() + " Intensity = " + _intensityAt1tr.ToString());
                } else {
                    string tempStr = "Cubic fit Find Polynomial roots failed. subpeak count = " + (_arrX.Length - 1).ToString() + " timestamps: ";
                    foreach(double d in _arrX)
                        tempStr += d.ToString() + ", ";
                    Tracer.Info(tempStr);
                }
            }
            return _dApex;
        }

        /// <summary>
        /// Simultaneous Linear Equation solver used to solve for cubic coefficients that fit an array of X and Y values
        /// The x values are shifted so that the third point lies at x = 0
        /// </summary>
        /// <param name="_arrX">An array of X points to fit the cubic to</param>
        /// <param name="_arrY">An array of Y points to fit the cubic to</param>
        /// <returns>An array ordered for ax3 + bx2 + cx + d with those coefficients in that order</returns>
        private double[] CalculatePolynomialCoefficientsFor4Points(double[] _arrX, double[] _arrY)
        {
            if(_arrX.Length < 4 || _arrY.Length < 4) {
                return null;
            }
            // Values are rounded through float before solving, which limits the fit to single
            // precision.
            double x1 = (float)_arrX[0];
            double x2 = (float)_arrX[1];
            double x3 = (float)_arrX[2];
            double x4 = (float)_arrX[3];
            double y1 = (float)_arrY[0];
            double y2 = (float)_arrY[1];
            double y3 = (float)_arrY[2];
            double y4 = (float)_arrY[3];
            // convert to solve for x = 0 at point3, and simplify calculations
            double _x1 = x1 - x3;
            double _x2 = x2 - x3;
            double _x4 = x4 - x3;
            double _x1Pow2 = _x1 * _x1;
            double _x2Pow2 = _x2 * _x2;
            double _x4Pow2 = _x4 * _x4;
            double _x1Pow3 = _x1Pow2 * _x1;
            double _x2Pow3 = _x2Pow2 * _x2;
            double _x4Pow3 = _x4Pow2 * _x4;

            // These terms come from eliminating a and b from the three equations with x3 at 0,
            // which leaves d = y3. Repeated x values make the divisors zero, giving infinity or
            // NaN.
            double exponentialRelation1 = (_x1Pow2 * _x2Pow3) - (_x1Pow3 * _x2Pow2);
            double exponentialRelation2 = (_x4Pow2 * _x2Pow3) - (_x4Pow3 * _x2Pow2);

            double d = y3;
            double c = ((y1 * _x2Pow3 * exponentialRelation2) - (y2 * _x1Pow3 * exponentialRelation2) +
                (y2 * _x4Pow3 * exponentialRelation1) - (y3 * _x2Pow3 * exponentialRelation2) + (y3 *
                _x1Pow3 * exponentialRelation2) + (y3 * _x2Pow3 * exponentialRelation1) - (y3 * _x4Pow3 * exponentialRelation1) -
                (y4 * _x2Pow3 * exponentialRelation1)) /
                ((_x1 * _x2 * exponentialRelation2 * (_x2Pow2 - _x1Pow2)) + (_x2 * _x4 * exponentialRelation1 * (_x4Pow2 - _x2Pow2)));
            double b = ((y1 * _x2Pow3) - (c * _x1 * _x2Pow3) - (y3 * _x2Pow3) - (y2 * _x1Pow3) + (c * _x1Pow3 * _x2) + (y3 * _x1Pow3))
                / exponentialRelation1;
            double a = (y1 - (b * _x1Pow2) - (c * _x1) - y3) / (_x1Pow3);

            return new double[4] { a, b, c, d };
        }

        /// <summary>
        /// Fit all sub peaks to a cubic to find the apex
        /// </summary>
        /// <param name="_subPeaks">a list of all the sub peaks in the peak</param>
        /// <param name="_modPeriod">teh science period</param>
        /// <returns>a double representing the 1t retention</returns>
        private double CalculateFullCubicFit(List<SubPeakProfile> _subPeaks, double _modPeriod)
        {
            if (_subPeaks.Count < 3) {
                return 0.0;
            }

            int maxIntensitySubPeakIndex = GetHighestIntensitySubPeakIndex(_subPeaks);
            int iSubPeakCount = _subPeaks.Count;
            double dApex = 0.0;

            // At most four sub-peaks plus one zero padding point are fitted. With the maximum
            // last, the padding is one period after it and the four points end there. Otherwise
            // the padding is one period before the first and the first four sub-peaks follow.
            int iSubPeakSubset = _subPeaks.Count > 4 ? 4 : _subPeaks.Count;
            double[] arrX = new double[iSubPeakSubset + 1];
            double[] arrY = new double[iSubPeakSubset + 1];
            double[] arrW = new double[iSubPeakSubset + 1];
            double maxIntensity = GetHighestIntensity(_subPeaks);

            double modulatedFirstTime = Math.Floor(_subPeaks[0].ssSubPeak.timeStamp / _modPeriod) * _modPeriod;
            if(maxIntensitySubPeakIndex == _subPeaks.Count - 1)	{
                //max in last subpeak
                //X values
                arrX[iSubPeakSubset] = modulatedFirstTime + (maxIntensitySubPeakIndex + 1) * _modPeriod;
                arrY[iSubPeakSubset] = 0.0;
                arrW[iSubPeakSubset] = 1.0;
                int maxIndex = 1 + maxIntensitySubPeakIndex - iSubPeakSubset;

                for (int i = 0; i < iSubPeakSubset; i++) {
                    arrX[i] = modulatedFirstTime + maxIndex * _modPeriod;
                    arrY[i] = _subPeaks[maxIndex].ssSubPeak.intensityTIC;
                    arrW[i] = 1.0;
                    maxIndex++;
                }
            }
            else {
                //X values
                arrX[0] = modulatedFirstTime - _modPeriod;
                arrY[0] = 0;
                arrW[0] = 1.0;

                //Calculate x values for first iSubPeakCount subpeaks
                for (int i = 0; i < iSubPeakSubset; i++) {
                    arrX[i + 1] = modulatedFirstTime + i * _modPeriod;
                    arrY[i + 1] = _subPeaks[i].ssSubPeak.intensityTIC;
                    // d is computed but not used in the weight; every point has weight 1.
                    double d = _subPeaks[i].ssSubPeak.intensityTIC / maxIntensity;
                    arrW[i + 1] = 1.0;		// no weighting (d * d);
                }
            }

            double _intensityAt1tr;
            dApex = CalculateCubic1tr(arrX, arrY, arrW, out _intensityAt1tr);
            if (dApex <= 0.0) {
                dApex = CalculateWeightedAverage1tr(_subPeaks, _modPeriod);
                Tracer.Info("Used Weighted Average. 1tr = " + dApex.ToString());
            } else {
                Tracer.Info("1tr = " + dApex.ToString());
            }

            return dApex;
        }

        private List<SubPeakProfile> GetRelevantSubPeaks(List<SubPeakProfile> _subPeaks)
        {
            List<SubPeakProfile> subPeaks = new List<SubPeakProfile>();
            double maxIntensity = GetHighestIntensity(_subPeaks);

            foreach (SubPeakProfile sp in _subPeaks) {
                if (sp.ssSubPeak.intensityTIC >= maxIntensity * 0.1) {
                    subPeaks.Add(sp);
                }
            }

            return subPeaks;
        }
        /// <summary>
        /// Figure out max intensity of all sub peaks in the list
        /// </summary>
        /// <param name="_subPeaks">a list of sub peaks </param>
        /// <returns>the intensity</returns>
        private double GetHighestIntensity(List<SubPeakProfile> _subPeaks)
        {
            double maxIntensity = 0.0;
            double intensity = 0.0;

            for (int sp = 0; sp < _subPeaks.Count; sp++) {
                intensity = _subPeaks[sp].ssSubPeak.intensityTIC;

                if (intensity > maxIntensity) {
                    maxIntensity = intensity;
                }
            }

            return maxIntensity;
        }
        /// <summary>
        /// Figure out what is the subpeak with the max intensity in a list of subpeaks
        /// </summary>
        /// <param name="_subPeaks">a list of subpeaks</param>
        /// <returns>the index of the highest intensity subpeak</returns>
        private int GetHighestIntensitySubPeakIndex(List<SubPeakProfile> _subPeaks)
        {
            int index = 0;
            double maxIntensity = 0.0;
            double intensity = 0.0;

            for (int i = 0; i < _subPeaks.Count; i++) {
                intensity = _subPeaks[i].ssSubPeak.intensityTIC;

                if (intensity > maxIntensity) {
                    maxIntensity = intensity;
                    index = i;
                }
            }

            return index;
        }

        /// <summary>
        /// Fit a cubic to an array of X and Y values and return the position of its maximum
        /// </summary>
        /// <param name="_arrX">An array of X points to fit the cubic to</param>
        /// <param name="_arrY">An array of Y points to fit the cubic to</param>
        /// <param name="_arrW">An Array weight adjustments for those points</param>
        /// <param name="_intensityAt1tr">the fitted intensity at the returned position</param>
        /// <returns>a double representing the 1t retention</returns>
        private double CalculateCubic1tr(double[] _arrX, double[] _arrY, double[] _arrW, out double _intensityAt1tr)
        {
            // Exactly four points use the direct solver. Other counts use a least-squares fit
            // whose coefficients are constant term first, the reverse order of the four-point
            // solver, so the derivative is built from indices 1..3.
            if(_arrX.Length == 4)
                return CalculateCubic1trFor4Points(_arrX, _arrY, out _intensityAt1tr);
            
            double _dApex = 0.0;
            _intensityAt1tr = 0.0;
            double[] arrCoefficients = Norrato.TOFDS.Common.DataRegression.PolynomialFit(_arrX, _arrY, _arrW, false, 3);

            if (arrCoefficients.Length > 3) {
                double[] cubicDiffCoefficients = new double[] { 0.0, 0.0, arrCoefficients[3] * 3 }; //3ax2 + 2bx + c = 0;
                cubicDiffCoefficients[1] = arrCoefficients[2] * 2;
                cubicDiffCoefficients[0] = arrCoefficients[1] * 1;
                double[] arrCubicDiffRoots = Norrato.TOFDS.Common.DataRegression.FindRationalPolynomialRoots(cubicDiffCoefficients);

                //find out maximum intensity of roots
                if (arrCubicDiffRoots != null) {
                    double dApex = 0.0;
                    double tempIntensityAt1tr = double.MinValue;
                    foreach (double root in arrCubicDiffRoots) {
                        double tempIntensity = arrCoefficients[3] * Math.Pow(root, 3) + arrCoefficients[2] * Math.Pow(root, 2) + arrCoefficients[1] * root + arrCoefficients[0];
                        if (tempIntensity > tempIntensityAt1tr) {
                            tempIntensityAt1tr = tempIntensity;
                            dApex = root;
                        }
                    }
                    // Unlike the four-point path, the root is not shifted here, so the result is
                    // on the fitted x scale.
                    Tracer.Info("Results from Find Polynomial roots. 1tr = " + dApex.ToString() + " subpeak count = " + (_arrX.Length - 1).ToString());
                    _dApex = dApex;
                    _intensityAt1tr = tempIntensityAt1tr;
                }
                else {
                    string tempStr = "Cubic fit Find Polynomial roots failed. subpeak count = " + (_arrX.Length - 1).ToString() + " timestamps: ";
                    foreach (double d in _arrX)
                        tempStr += d.ToString() + ", ";
                    Tracer.Info(tempStr);
                }
            }
            return _dApex;
        }

        /// <summary>
        /// Similar to the Cubic fit algorithm, with more freedom of fit, and the same potential pitfall with find polynomial roots failure
        /// </summary>
        /// <param name="arrX">An array of X points to fit the quartic to</param>
        /// <param name="arrY">An array of Y points to fit the quartic to</param>
        /// <param name="arrW">An Array weight adjustments for those points</param>
        /// <returns>a double representing the 1t retention</returns>
        private double CalculateQuartic1tr(double[] arrX, double[] arrY, double[] arrW)
        {
            double dApex = 0.0;

            double[] coefficents = Norrato.TOFDS.Common.DataRegression.PolynomialFit(arrX, arrY, arrW, false, 4);

            if (coefficents.Length > 4) {
                double[] quarticDifferential = new double[] { 0, 0, 0, coefficents[4] * 4 };//4ax3 + 3bx2 + 2cx + d = 0;
                quarticDifferential[2] = coefficents[3] * 3;
                quarticDifferential[1] = coefficents[2] * 2;
                quarticDifferential[0] = coefficents[1] * 1;
                double[] roots = Norrato.TOFDS.Common.DataRegression.FindRationalPolynomialRoots(quarticDifferential);

                double dApexTemp = 0.0;
                double tempIntensityAt1tr = double.MinValue;

                if (roots != null) {
                    foreach (double root in roots) {
                        double tempIntensity = coefficents[4] * Math.Pow(root, 4) + coefficents[3] * Math.Pow(root, 3) + coefficents[2] * Math.Pow(root, 2) + coefficents[1] * root + coefficents[0];
                        if (tempIntensity > tempIntensityAt1tr) {
                            tempIntensityAt1tr = tempIntensity;
                            dApexTemp = root;
                        }
                    }
                    Tracer.Info("Results from Find Polynomial roots. 1tr = " + dApexTemp.ToString() + " subpeak count = " + (arrX.Length - 1).ToString());
                    dApex = dApexTemp;
                }
                else {
                    string tempStr = "Quartic fit find Polynomial roots failed. subpeak count = " + (arrX.Length - 1).ToString() + " timestamps: ";
                    foreach (double d in arrX)
                        tempStr += d.ToString() + ", ";
                    Tracer.Info(tempStr);

                    double intensityAt1tr;
                    dApex = CalculateCubic1tr(arrX, arrY, arrW, out intensityAt1tr);
                    Tracer.Info("Used Cubic fit. 1tr = " + dApex.ToString());
                }
            }

            return dApex;
        }
        /// <summary>
        /// Apex is the average of the apex (scanset retention time) of the sub peaks, weighed by their intensities
        /// </summary>
        /// <param name="_subPeaks">A list of the Sub Peaks</param>
        /// <param name="_modPeriod">The simple science period to use for the rounding</param>
        /// <returns>a double representing 1t retention</returns>
        private double CalculateWeightedAverage1tr(List<SubPeakProfile> _subPeaks, double _modPeriod)
        {
            double totalIntensity = 0.0;
            double totalWeightedIntensity = 0.0;
            double weightedRT1 = 0.0;
            double modRT = double.MinValue;
            double intensity = 0.0;
            double rt = 0.0;
            double maxIntensity = 0.0;

            maxIntensity = GetHighestIntensity(_subPeaks);

            for (int spp = 0; spp < _subPeaks.Count; spp++) {
                intensity = _subPeaks[spp].ssSubPeak.intensityTIC;
                rt = Math.Floor(_subPeaks[spp].ssSubPeak.timeStamp / _modPeriod) * _modPeriod;		// 1tR modulated to nearest science period boundary
                if (modRT == double.MinValue) {
                    modRT = rt;
                }
                else  {
                    modRT += _modPeriod;
                }
                if (intensity >= maxIntensity * 0.1) {
                    weightedRT1 += modRT * intensity;
                    totalWeightedIntensity += intensity;
                }
                totalIntensity += intensity;

            }

            // If no sub-peak had positive weight, for example all TICs 0, a plain average of the
            // boundaries is used instead.
            if (totalWeightedIntensity > 0.0) {
                weightedRT1 /= totalWeightedIntensity;
            }
            else  {
                weightedRT1 = 0.0;

                modRT = double.MinValue;
                for (int spp = 0; spp < _subPeaks.Count; spp++) {
                    rt = Math.Floor(_subPeaks[spp].ssSubPeak.timeStamp / _modPeriod) * _modPeriod;		// 1tR modulated to nearest science period boundary
                    if (modRT == double.MinValue) {
                        modRT = rt;
                    }
                    else {
                        modRT += _modPeriod;
                    }

                    weightedRT1 += modRT;
                }
                if (_subPeaks.Count > 1) {
                    weightedRT1 /= _subPeaks.Count;
                }
            }

            return weightedRT1;
        }
        /// <summary>
        /// Using the two point intensity calculation with highest intensities, calculate 2tR
        /// </summary>
        /// <param name="subPeaks">A list containing all the subpeaks in this merged peak array</param>
        /// <param name="_apex1tR">a double containing the time of the Apex</param>
        /// <param name="_modPeriod"> a double containing the modulation period</param>
        /// <returns>Returns Apex2tR</returns>
        private double CalculatePeak2tr(List<SubPeakProfile> subPeaks, double _apex1tR, double _modPeriod)
        {
            // 2tR is linearly interpolated from the offsets of the two sub-peaks whose boundaries
            // bracket the 1tR. When 1tR is past the last boundary, the last two sub-peaks are used
            // instead.
            if ((subPeaks == null) || (subPeaks.Count == 0))
                return 0.0;

            if (subPeaks.Count == 1)
                return subPeaks[0].ssSubPeak.timeStamp - _apex1tR;

            int Y1_index = 0;
            int Y2_index = 0;
            for (int i = 0; i < subPeaks.Count; i++) {
                if (Math.Floor(subPeaks[i].ssSubPeak.timeStamp / _modPeriod) * _modPeriod > _apex1tR) {
                    break;
                }
                Y1_index = i;
            }
            Y2_index = 0;
            if (Y1_index < (subPeaks.Count - 1)) {
                Y2_index = Y1_index + 1;
            }
            else {
                Y2_index = subPeaks.Count - 1;
                Y1_index = Y2_index - 1;
            }

            double X1 = Math.Floor(subPeaks[Y1_index].ssSubPeak.timeStamp / _modPeriod) * _modPeriod;
            double X2 = Math.Floor(subPeaks[Y2_index].ssSubPeak.timeStamp / _modPeriod) * _modPeriod;
            // Two sub-peaks can fall in the same period. The second boundary is then moved on a
            // period so the slope has a non-zero divisor.
            if (X1 == X2) {
                X2 += _modPeriod;
            }
            double Y1 = subPeaks[Y1_index].ssSubPeak.timeStamp - X1;
            double Y2 = subPeaks[Y2_index].ssSubPeak.timeStamp - X2;

            // Example: X1 8, Y1 1.2, X2 12, Y2 1.0 give m = -0.05. At 1tR 10 the 2tR is 1.1.
            double m = (Y1 - Y2) / (X1 - X2);
            double c = Y2 - (Y1 - Y2) / (X1 - X2) * X2;

            return (m * _apex1tR + c);
        }


        private void OldCalculateRetentionValues(List<SubPeakProfile> subPeaks, double _modPeriod, out double dApex, out double Apex1tR, out double Apex2tR)
        {
            double totalIntensity = 0.0;
            double totalInversePeaksArea = 0.0;
            double modTime = double.MinValue;
            double intensity = 0.0;
            double profileTime = 0.0;
            double modProfileTime = 0.0;
            double subTime = 0.0;
            dApex = 0.0;
            Apex1tR = 0.0;
            Apex2tR = 0.0;
            double maxIntensity = 0.0;

            for (int spp = 0; spp < subPeaks.Count; spp++) {
                intensity = subPeaks[spp].ssSubPeak.intensityTIC;

                if (intensity > maxIntensity) {
                    maxIntensity = intensity;
                }
            }

            for (int spp = 0; spp < subPeaks.Count; spp++) {
                intensity = subPeaks[spp].ssSubPeak.intensityTIC;
                profileTime = subPeaks[spp].ssSubPeak.timeStamp;
                modProfileTime = Math.Floor(profileTime / _modPeriod) * _modPeriod;		// 1tR modulated to nearest science period boundary
                if (modTime == double.MinValue) {
                    modTime = modProfileTime;
                }
                else  {
                    modTime += _modPeriod;
                }

                subTime = profileTime - modTime;//2tR

                if (intensity >= maxIntensity * 0.1) {
                    Apex1tR = Apex1tR + modTime * intensity;
                    Apex2tR = Apex2tR + subTime * intensity;
                    dApex = dApex + subPeaks[spp].ssSubPeak.timeStamp * subPeaks[spp].ssSubPeak.intensityTIC;
                    totalIntensity += intensity;
                }
                totalInversePeaksArea += intensity;
            }

            if (totalIntensity > 0.0) {
                dApex = dApex / totalIntensity;
                Apex1tR = Apex1tR / totalIntensity;
                Apex2tR = Apex2tR / totalIntensity;
            }
            else  {
                Apex1tR = 0.0;
                Apex2tR = 0.0;
                dApex = 0.0;
                modTime = double.MinValue;
                for (int spp = 0; spp < subPeaks.Count; spp++) {
                    profileTime = subPeaks[spp].ssSubPeak.timeStamp;
                    modProfileTime = Math.Floor(profileTime / _modPeriod) * _modPeriod;		// 1tR modulated to nearest science period boundary
                    if (modTime == double.MinValue)
                        modTime = modProfileTime;
                    else
                        modTime += _modPeriod;

                    subTime = profileTime - modTime;//2tR

                    Apex1tR = Apex1tR + modTime;
                    Apex2tR = Apex2tR + subTime;
                    dApex = dApex + profileTime;
                }
                if (subPeaks.Count > 1) {
                    Apex1tR = Apex1tR / subPeaks.Count;
                    Apex2tR = Apex2tR / subPeaks.Count;
                    dApex = dApex / subPeaks.Count;
                }
            }
        }

        private ChartData CreateMergedChartData(List<Scanset> _allSubpeakScansets, List<KeyValuePair<Scanset, List<int>>> _peaks, float _modPeriod)
        {
            // Builds one chart peak per merged peak. Sub-peak slot 0 and the last slot are empty
            // boundary entries one period before the first and after the last real sub-peak; real
            // sub-peaks occupy slots 1..n.
            ChartData cd = new ChartData(1);
            foreach (KeyValuePair<Scanset, List<int>> KeyValuePeakIndexList in _peaks) {
                Scanset ss = KeyValuePeakIndexList.Key;
                List<int> subPeakIndex = KeyValuePeakIndexList.Value;

                double[] baselineX = new double[ss.numProfiles];
                double[] baselineY = new double[ss.numProfiles];

                int newPeak = cd.AddPeak(ss.timeStamp, ss.peakIdentity[0].height);

                for (int i = 0; i < ss.numProfiles; i++) {
                    cd.AddPeakProfile(newPeak, ss.profileTimeStamp[i], ss.profileIntensity[i]);
                    baselineX[i] = ss.profileTimeStamp[i];
                    baselineY[i] = 0.0;
                }
                if ((ss.peakIdentity != null) && (ss.peakIdentity.Length != 0)) {
                    cd.Peak1tR(newPeak, ss.peakIdentity[0].rt.Time1tr + ss.peakIdentity[0].rt.Offset1tr);
                    cd.Peak2tR(newPeak, ss.peakIdentity[0].rt.Time2tr);
                }
                cd.AddSubPeaks(newPeak, ss.numProfiles);
                for (int j = 0; j < subPeakIndex.Count; j++) {

                    // The full length of the profile array is used, not numProfiles, so the whole
                    // stored profile is copied.
                    int numProfiles = _allSubpeakScansets[subPeakIndex[j]].profileTimeStamp.Length;
                    double[] subpeakProfileX = _allSubpeakScansets[subPeakIndex[j]].profileTimeStamp.ToArray();
                    double[] subpeakProfileY = _allSubpeakScansets[subPeakIndex[j]].profileIntensity.ToArray();
                    double[] subpeakBaselineX = _allSubpeakScansets[subPeakIndex[j]].profileTimeStamp.ToArray();

                    double[] subpeakBaselineY = new double[numProfiles];
                    Array.Clear(subpeakBaselineY, 0, numProfiles);

                    double totalIntensity = 0, intensityMax = 0.0;
                    for (int k = 0; k < numProfiles; k++) {
                        totalIntensity += subpeakProfileY[k] * subpeakProfileX[k];
                        if (subpeakProfileY[k] > intensityMax) {
                            intensityMax = subpeakProfileY[k];
                        }
                    }
                    double apex1tR = Math.Floor(_allSubpeakScansets[subPeakIndex[j]].timeStamp / _modPeriod) * _modPeriod;
                    double apex2tR = _allSubpeakScansets[subPeakIndex[j]].timeStamp - apex1tR;

                    cd.SubPeak1tR(newPeak, j + 1, apex1tR);
                    cd.SubPeak2tR(newPeak, j + 1, apex2tR);
                    cd.SubPeakProfile(newPeak, j + 1, subpeakProfileX, subpeakProfileY);
                    cd.SubPeakBaseline(newPeak, j + 1, subpeakBaselineX, subpeakBaselineY);
                    cd.SubPeakBaselineType(newPeak, j + 1, IntegrationBaseLine.ocNaturalBaseline);
                    cd.SubPeakArea(newPeak, j + 1, _allSubpeakScansets[subPeakIndex[j]].intensityTIC);
                    cd.SubPeakWidth(newPeak, j + 1, subpeakProfileX[subpeakProfileX.Length - 1] - subpeakProfileX[0]);
                    cd.SubPeakApex(newPeak, j + 1, _allSubpeakScansets[subPeakIndex[j]].timeStamp);
                    cd.SubPeakHeight(newPeak, j + 1, intensityMax);
                    cd.SubPeakEventResult(newPeak, j + 1, IntegrationResult.ocPartialRightPeak);
                }
                //add 0 subpeak
                //add 1 boundary subpeak
                cd.SubPeakProfile(newPeak, 0, new double[0], new double[0]);
                cd.SubPeakBaseline(newPeak, 0, new double[0], new double[0]);
                cd.SubPeakBaselineType(newPeak, 0, IntegrationBaseLine.ocNaturalBaseline);
                cd.SubPeakArea(newPeak, 0, 0.0);
                cd.SubPeakWidth(newPeak, 0, 0.0);
                // The boundary apex reads back the apex of slot 1, so the real sub-peaks must be
                // filled in first.
                cd.SubPeakApex(newPeak, 0, (cd.SubPeakApex(newPeak, 1)) - _modPeriod);
                cd.SubPeakHeight(newPeak, 0, 0.0);
                cd.SubPeakEventResult(newPeak, 0, IntegrationResult.ocPartialRightPeak);

                cd.SubPeakProfile(newPeak, subPeakIndex.Count + 1, new double[0], new double[0]);
                cd.SubPeakBaseline(newPeak, subPeakIndex.Count + 1, new double[0], new double[0]);
                cd.SubPeakBaselineType(newPeak, subPeakIndex.Count + 1, IntegrationBaseLine.ocNaturalBaseline);
                cd.SubPeakArea(newPeak, subPeakIndex.Count + 1, 0.0);
                cd.SubPeakWidth(newPeak, subPeakIndex.Count + 1, 0.0);
                // Likewise reads slot n, which was set in the loop above.
                cd.SubPeakApex(newPeak, subPeakIndex.Count + 1, (cd.SubPeakApex(newPeak, subPeakIndex.Count)) + _modPeriod);
                cd.SubPeakHeight(newPeak, subPeakIndex.Count + 1, 0.0);
                cd.SubPeakEventResult(newPeak, subPeakIndex.Count + 1, IntegrationResult.ocPartialRightPeak);

                cd.Peak1tR(newPeak, ss.peakIdentity[0].rt.Time1tr + ss.peakIdentity[0].rt.Offset1tr);
                cd.Peak2tR(newPeak, ss.peakIdentity[0].rt.Time2tr);
                cd.PeakColour(newPeak, Color.FromArgb(0,0,0,0));
                cd.PeakBaseline(newPeak, baselineX, baselineY);
                cd.PeakBaselineType(newPeak, IntegrationBaseLine.ocNaturalBaseline);
                cd.PeakArea(newPeak, ss.intensityTIC);
                cd.PeakWidth(newPeak, ss.peakIdentity[0].width);
                cd.PeakHeight(newPeak, ss.peakIdentity[0].height);
                cd.PeakEventResult(newPeak, IntegrationResult.ocPartialRightPeak);
            }
            return cd;
        }

        /// <summary>
        /// True means this sub-peak may not join the peak at dPeakRt. NonMerge bars just that
        /// pairing, while Merge ties the sub-peak to one peak and bars all others. Times are
        /// matched exactly.
        /// </summary>
        public virtual bool HasPeakException(List<PeakException> peakExceptions, double dPeakRt, double dSubPeakRt)
        {
            if (peakExceptions != null) {
                foreach (PeakException pk in peakExceptions) {
                    if (pk.SubPeakRt == dSubPeakRt) {
                        if (pk.Type == PeakExceptionType.NonMerge) {
                            if (pk.MergedPeakRt == dPeakRt) {										// if two peaks are joined, they can still have other peaks joined
                                return true;														// on the left or right
                            }
                        }
                        else if (pk.Type == PeakExceptionType.Merge) {
                            if (pk.MergedPeakRt != dPeakRt) {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Allows the generation of a chart data for non merged peaks, used when peak merging is switched off.
        /// </summary>
        /// <param name="regionKey">The guid to assign as the detection analysis</param>
        /// <param name="psd">A delegate to fetch the scansets contained within the region</param>
        /// <param name="iNumPeaks">The number of peaks in the chromatogram, or ChartDataSource.NumberOfScansets</param>
        /// <param name="fModPeriod">The science period</param>
        /// <param name="cdChart">The resulting chart data returned from the picking</param>
        /// <returns>Returns a list of KeyValuePairs containing the scanset for the peak and the indices of the profile comprising the parent chromatogram that was used to create the peak</returns>
        private List<KeyValuePair<Scanset, List<int>>> GetNonMergedPeaks(Guid regionKey, ParentAllScansetDelegate psd, int iNumPeaks, float fModPeriod, out ChartData cdChart)
        {
            // Without merging, each scanset becomes its own peak, framed by zero points one period
            // before and after. It is assigned to the region in place.
            List<Scanset> allSubpeakScansets = psd(false);
            List<KeyValuePair<Scanset, List<int>>> peaks = new List<KeyValuePair<Scanset, List<int>>>(iNumPeaks);
            ChartData cd = new ChartData(1);

            for (int i = 0; i < allSubpeakScansets.Count; i++) {
                Scanset ss = allSubpeakScansets[i];
                if (ss != null) {
                    ss.peakRegion = regionKey;
                    //setup list of indices for peaks
                    peaks.Add(new KeyValuePair<Scanset, List<int>>(ss, new List<int>(new int[] { i })));

                    // Requires peakIdentity[0] on every non-null scanset fetched.
                    int newPeak = cd.AddPeak(ss.timeStamp, ss.peakIdentity[0].height);
                    cd.AddPeakProfile(newPeak, ss.timeStamp - fModPeriod, 0.0);
                    cd.AddPeakProfile(newPeak, ss.timeStamp, ss.intensityTIC);
                    cd.AddPeakProfile(newPeak, ss.timeStamp + fModPeriod, 0.0);
                    cd.AddSubPeaks(newPeak, 3);
                    cd.SubPeakProfile(newPeak, 0, new double[0], new double[0]);
                    cd.SubPeakBaseline(newPeak, 0, new double[0], new double[0]);
                    cd.SubPeakBaselineType(newPeak, 0, IntegrationBaseLine.ocNaturalBaseline);
                    cd.SubPeakArea(newPeak, 0, 0.0);
                    cd.SubPeakWidth(newPeak, 0, 0.0);
                    cd.SubPeakApex(newPeak, 0, ss.timeStamp - fModPeriod);
                    cd.SubPeakHeight(newPeak, 0, 0.0);
                    cd.SubPeakEventResult(newPeak, 0, IntegrationResult.ocPartialRightPeak);


                    int numProfiles = ss.numProfiles;
                    double[] subpeakProfileX = ss.profileTimeStamp.ToArray();
                    double[] subpeakProfileY = ss.profileIntensity.ToArray();
                    double[] subpeakBaselineX = ss.profileTimeStamp.ToArray();

                    double[] subpeakProfileYLocal = new double[numProfiles];
                    double[] subpeakBaselineY = new double[numProfiles];

                    Array.Clear(subpeakBaselineY, 0, numProfiles);
                    double totalIntensity = 0, intensityMax = 0.0;
                    for (int k = 0; k < numProfiles; k++) {
                        subpeakProfileYLocal[k] = (double)subpeakProfileY[k];
                        totalIntensity += subpeakProfileYLocal[k] * subpeakProfileX[k];
                        if (subpeakProfileYLocal[k] > intensityMax) {
                            intensityMax = subpeakProfileYLocal[k];
                        }
                    }

                    cd.SubPeakProfile(newPeak, 1, subpeakProfileX, subpeakProfileYLocal);
                    cd.SubPeakBaseline(newPeak, 1, subpeakBaselineX, subpeakBaselineY);
                    cd.SubPeakBaselineType(newPeak, 1, IntegrationBaseLine.ocNaturalBaseline);
                    cd.SubPeakArea(newPeak, 1, ss.intensityTIC);
                    cd.SubPeakWidth(newPeak, 1, subpeakProfileX[subpeakProfileX.Length - 1] - subpeakProfileX[0]);
                    cd.SubPeakApex(newPeak, 1, ss.timeStamp);
                    cd.SubPeakHeight(newPeak, 1, intensityMax);
                    cd.SubPeakEventResult(newPeak, 1, IntegrationResult.ocPartialRightPeak);

                    cd.SubPeakProfile(newPeak, 2, new double[0], new double[0]);
                    cd.SubPeakBaseline(newPeak, 2, new double[0], new double[0]);
                    cd.SubPeakBaselineType(newPeak, 2, IntegrationBaseLine.ocNaturalBaseline);
                    cd.SubPeakArea(newPeak, 2, 0.0);
                    cd.SubPeakWidth(newPeak, 2, 0.0);
                    cd.SubPeakApex(newPeak, 2, ss.timeStamp + fModPeriod);
                    cd.SubPeakHeight(newPeak, 2, 0.0);
                    cd.SubPeakEventResult(newPeak, 2, IntegrationResult.ocPartialRightPeak);


                    cd.PeakColour(newPeak, Color.FromArgb(0, 0, 0, 0));
                    cd.PeakBaseline(newPeak, new double[] { ss.timeStamp - fModPeriod, ss.timeStamp, ss.timeStamp + fModPeriod }, new double[] { 0, 0, 0 });
                    cd.PeakBaselineType(newPeak, IntegrationBaseLine.ocNaturalBaseline);
                    cd.PeakArea(newPeak, ss.intensityTIC);
                    cd.PeakWidth(newPeak, ss.peakIdentity[0].width);
                    cd.PeakHeight(newPeak, ss.peakIdentity[0].height);
                    cd.PeakEventResult(newPeak, IntegrationResult.ocPartialRightPeak);
                }
            }

            peaks.Sort(SortPeaksByRT);
            cdChart = cd;
            return peaks;
        }

        #endregion
        /// <summary>
        /// A comparer that allows us to sort scansets by their timestamp.
        /// </summary>
        protected class CompareByTimestamp : IComparer<Scanset>
        {
            /// <summary>
            /// Comparer method between two scansets, null scansets are sorted last
            /// </summary>
            /// <param name="x">an element to compare with</param>
            /// <param name="y">the other element to compare with</param>
            /// <returns>-1, 0, or 1 as necessary</returns>
            public int Compare(Scanset x, Scanset y)
            {
                if (x == y) {
                    return 0;
                }
                else if (x == null && y != null) {
                    return 1;
                }
                else if (x != null && y == null) {
                    return -1;
                }
                else if (x.timeStamp < y.timeStamp) {
                    return -1;
                }
                else if (x.timeStamp > y.timeStamp) {
                    return 1;
                }
                else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Sorts by key descending, largest intensity first. The order must match that of
        /// intensityIndexList for RemoveFromIndices to work.
        /// </summary>
        protected class IntensityIndexSort : IComparer<KeyValuePair<double, int>>
        {
            public int Compare(KeyValuePair<double, int> a, KeyValuePair<double, int> b)
            {
                if (a.Key > b.Key) {
                    return -1;
                }
                else if (a.Key < b.Key) {
                    return 1;
                }
                else {
                    return 0;
                }
            }
        }

        protected class ItemIndexSort : IComparer<KeyValuePair<double, int>>
        {
            public int Compare(KeyValuePair<double, int> a, KeyValuePair<double, int> b)
            {
                if (a.Value > b.Value) {
                    return -1;
                }
                else if (a.Value < b.Value) {
                    return 1;
                }
                else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Sorts by key ascending. Equality ignores the key and compares only the id, while the
        /// hash uses both.
        /// </summary>
        protected class RTIndexSort : IComparer<KeyValuePair<double, int>>, IEqualityComparer<KeyValuePair<double, int>>
        {
            public int Compare(KeyValuePair<double, int> a, KeyValuePair<double, int> b)
            {
                if (a.Key > b.Key) {
                    return 1;
                }
                else if (a.Key < b.Key) {
                    return -1;
                }
                else {
                    return 0;
                }
            }

            public bool Equals(KeyValuePair<double, int> a, KeyValuePair<double, int> b)
            {
                return a.Value == b.Value;
            }

            public int GetHashCode(KeyValuePair<double, int> a)
            {
                return (int)(a.Key * a.Value);
            }
        }

        protected class SubPeakProfile
        {
            public Scanset ssSubPeak;
            public double[] profileX;
            public double[] profileY;
            public int iPeak;	//will need to look for in peaks list

            public List<KeyValuePair<double, double>> comparisonSpectrum = new List<KeyValuePair<double, double>>();
            public bool m_bCompromised;

            public SubPeakProfile(int peak, Scanset ss, double[] arrX, double[] arrY)
            {
                iPeak = peak;
                ssSubPeak = ss;
                profileX = arrX;
                profileY = arrY;

                // state flags MS_COMPROMISED (0x10000000) and MS_SP_COMPROMISED (0x20000000)
                m_bCompromised = ((ss.state & 0x30000000) != 0);
                for (int i = 0; i < ss.numSamples; i++) {
                    if (!ss.bUncertainty[i]) {
                        comparisonSpectrum.Add(new KeyValuePair<double, double>(ss.sampleValue[i], ss.intensity[i]));
                    }
                }
                comparisonSpectrum.Sort(CompareIntensityDesc);
            }

            private int CompareIntensityDesc(KeyValuePair<double, double> a, KeyValuePair<double, double> b)
            {
                if (a.Value < b.Value) {
                    return 1;
                }
                else if (a.Value > b.Value) {
                    return -1;
                }
                else {
                    return 0;
                }
            }

            public bool MatchSpectrum(Scanset ss, double dMassDiff, double dMinCorr)
            {
                double dMinCorrTenativeMatch = dMinCorr * 0.8;
                bool bMatch = true;
                List<KeyValuePair<double, double>> subpeakSpectrum = new List<KeyValuePair<double, double>>();
                for (int i = 0; i < ss.numSamples; i++) {
                    if (!ss.bUncertainty[i]) {
                        subpeakSpectrum.Add(new KeyValuePair<double, double>(ss.sampleValue[i], ss.intensity[i]));
                    }
                }
                subpeakSpectrum.Sort(CompareIntensityDesc);

                // if its compromised use reduced match threshold.
                bool bCompromisedPeaks = ((ss.state & 0x30000000) != 0);
                int iMinCount = Math.Min(comparisonSpectrum.Count, subpeakSpectrum.Count);
                int iPos1 = 0;
                int iPos2 = subpeakSpectrum.Count;
                /* take first element in comparisonSpectrum, loop through subpeakSpectrum checking for a match. 
                 * if match none found, check second element in comparisonSpectrum
                 * break if found, or end of loop is reached
                 */
                while (iPos2 == subpeakSpectrum.Count && iPos1 < iMinCount) {
                    iPos2 = 0;
                    while (iPos2 < subpeakSpectrum.Count &&
                        (Math.Abs(subpeakSpectrum[iPos2].Key - comparisonSpectrum[iPos1].Key) > dMassDiff)) {
                        iPos2++;
                    }
                    if (iPos2 == subpeakSpectrum.Count) iPos1++;
                }
                if (iPos2 == subpeakSpectrum.Count) { //no peaks match, flunk
                    bMatch = false;
                } else {
                    double dVar = 0.0;
                    double dCovar = 0.0;
                    double dPower1 = 0.0;
                    double dPower2 = 0.0;
                    double dProduct = 0.0;
                    int iCountSamples = 0;

                    // The Pearson correlation uses at most the ten strongest reference masses. A
                    // mass missing from the candidate counts as abundance 0.
                    for (int iPos = 0, iTen = 0; iPos < iMinCount && iTen < 10; ++iPos, ++iTen) {
                        int jPassed = 0;
                        for (; jPassed < subpeakSpectrum.Count; jPassed++) {
                            if (Math.Abs(subpeakSpectrum[jPassed].Key - comparisonSpectrum[iPos].Key) <= dMassDiff) {
                                break;
                            }
                        }

                        double dRelativeComparisonAbundance = (comparisonSpectrum[iPos1].Value != 0.0) ? comparisonSpectrum[iPos].Value * 1000.0 / comparisonSpectrum[iPos1].Value : 0.0;
                        double dRelativeSubpeakAbundance = ((jPassed != subpeakSpectrum.Count) && (subpeakSpectrum[iPos2].Value != 0.0)) ? subpeakSpectrum[jPassed].Value * 1000.0 / subpeakSpectrum[iPos2].Value : 0.0;
                        ++iCountSamples;
                        dVar += dRelativeComparisonAbundance;
                        dCovar += dRelativeSubpeakAbundance;
                        dPower1 += dRelativeComparisonAbundance * dRelativeComparisonAbundance;
                        dPower2 += dRelativeSubpeakAbundance * dRelativeSubpeakAbundance;
                        dProduct += dRelativeComparisonAbundance * dRelativeSubpeakAbundance;
                    }
                    double dTemp = (iCountSamples * dPower1 - Math.Pow(dVar, 2)) * (iCountSamples * dPower2 - Math.Pow(dCovar, 2));
                    double dMatch = dTemp == 0 ? 0.0 : (iCountSamples * dProduct - dVar * dCovar) / Math.Sqrt(dTemp);

                    // The match passes when the correlation exceeds dMinCorr. When either spectrum
                    // is flagged compromised, 80% of dMinCorr is enough.
                    bMatch = bMatch && dMatch > dMinCorr || (bCompromisedPeaks || m_bCompromised) && (dMatch > dMinCorrTenativeMatch);
                }
                return bMatch;
            }
        }

        /// <summary>
        /// Identifiers of the known blocks in a data file
        /// </summary>
        private enum EBlockId : int
        {
            None = 0,
            FT01 = 825250886, /* 'FT  '- 1st Processed Data File Status Information*/
            FT02 = 842028102, /* 'FT' - 2nd Processed Data File Status Information*/
            FT03 = 858805318, /* 'FT' - 3rd Processed Data File Status Information*/
            FT04 = 875582534, /* 'FT' - 4th Processed Data File Status Information*/
            FT05 = 892359750, /* 'FT' - 5th Processed Data File Status Information*/
            FT06 = 909136966, /* 'FT' - 6th Processed Data File Status Information*/
            PD01 = 825246800, /* 'PD  '- Method Name*/

            SD01 = 825246803, /* 'SD  '- Spectral Matrix Binary Format Datum */
            SD02 = 842024019, /* 'SD '- Spectral Matrix Ascii Format Datum */
            SD03 = 858801235, /* 'SD  '- Spectral Matrix Binary Format Datum (with uncertainty) */
            SD04 = 875578451, /* 'SD  '- Spectral Matrix Binary Format Datum (scaled) */

            MD01 = 825246797, /* 'MD  '- Uncalibrated Mass Spectrum Binary Format Datum */
            MD02 = 842024013, /* 'MD '- Uncalibrated Mass Spectrum Ascii Format Datum */

            ER01 = 825250373, /* 'ER  '- Data File Integrity Status Indicator */
            DI01 = 825248068, /* 'DI  '- Directory Information Datum (32 bit) */
            DI02 = 842025284, /* 'DI  '- Directory Information Datum (64 bit) */
            IT01 = 825250889, /* 'IT  '- Integrated Timed Peak or Event */
            IT02 = 842028105, /* 'IT '- Integrated Timed Peak or Event (Combines high resolution) */

            SM01 = 825249107, /* 'SM  '- Session comments*/
            SM02 = 842026323, /* 'SM '- Human readable comments*/
        }
    }
}
