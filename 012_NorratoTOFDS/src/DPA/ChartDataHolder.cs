/*
 * Holds a set of chart series, each paired by array position with a ChartFlavour, and serves them
 * to a chart display through IChartDataSource. Every series passed in goes through Extract(0,
 * Count), and the results are what the holder stores and later disposes. Flavour-based lookups
 * scan m_flavour for the first matching iId and use that position to index m_data, so the two
 * arrays must stay the same length and order. A single lock object guards the stored series, while
 * m_flavour is read and replaced outside it. Clear, reached from OnClose, the Data setter's
 * disposal loop and the finalizer, disposes the held series, and most remaining interface members
 * return fixed defaults, do nothing or throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Data;


using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.Interop;

namespace Norrato.TOFDS.DPA
{
    public class ChartDataHolder : IChartDataSource, IChartHotSpotController
    {
        // define your chart data object
        // we are going to support an array of data objects here
        // though it should be recognised that we may not expose all
        // of them in the UI.
        private object m_dataLock = new object();
        /// <summary>
        /// Series at position i belongs to m_flavour[i]; the array is null after Clear.
        /// </summary>
        private ChartData[] m_data;
        /// <summary>
        /// Parallel to m_data; entries are matched by their iId field, not by position, in the
        /// flavour lookups.
        /// </summary>
        private ChartFlavour[] m_flavour;
        private string m_sXCaption = "";
        private string m_sYCaption = "";
        /// <summary>
        /// A null cd throws at cd.Length; null entries in cd stay null in m_data. The cf array is
        /// stored as given.
        /// </summary>
        public ChartDataHolder(ChartData[] cd, ChartFlavour[] cf)
        {
            lock (m_dataLock)
            {
                m_data = new ChartData[cd.Length];
                for (int i = 0; i < cd.Length; i++)
                    {
                    if (cd[i] != null)
                    {
                        // Only the object returned by Extract is kept, and that object is what
                        // Clear later disposes.
                        m_data[i] = cd[i].Extract(0, cd[i].Count);
                    }
                }
            }
            // The default axis captions are the localized names of the quantity and response axis
            // types.
            m_sXCaption = Localization.EnumString(AxisType.eAxisQuantity);
            m_sYCaption = Localization.EnumString(AxisType.eAxisResponse);
            m_flavour = cf;

        }

        /// <summary>
        /// Unlike the other constructor, this one has no null check, so a null entry in cd throws
        /// here.
        /// </summary>
        public ChartDataHolder(ChartData[] cd, ChartFlavour[] cf, string xCap, string yCap)
        {
            lock (m_dataLock)
            {
                m_data = new ChartData[cd.Length];
                for (int i = 0; i < cd.Length; i++)
                {
                    m_data[i] = cd[i].Extract(0, cd[i].Count);
                }
            }
            m_sXCaption = xCap;
            m_sYCaption = yCap;
            m_flavour = cf;
        }

        #region IClassData implementation
        /// <summary>
        /// Runs on the garbage collector's thread and takes the same lock as every other user of
        /// m_data.
        /// </summary>
        ~ChartDataHolder()
        {
            // destructor run by the garbage collector
            Clear();			
        }

        /// <summary>
        /// Disposes every non-null series and then drops the array. A second call finds m_data null
        /// and does nothing. Afterwards, members that index m_data directly throw, while
        /// XDataArray, YDataArray and ReplaceData check for null.
        /// </summary>
        public void Clear()
        {
            lock (m_dataLock)
            {
                if (m_data!= null) 
                {
                    // release the memory
                    for (int i = 0; i < m_data.Length; i++)
                    {
                        if (m_data[i] != null)
                        {
                            m_data[i].Dispose();
                        }
                    }
                }
                m_data = null;
            }
        }
        #endregion

        #region IChartDataHolder Members
        public event CDSAppendScansetEvent AppendScanset;
        public event CDSNoMoreScansetsEvent NoMoreScansets;
        public event CDSFlavoursChangedEvent FlavoursChanged;
        public event CDSSnapshotChangedEventHandler SnapshotChanged;
        public event CDSScansetAddedEvent ScansetAdded;

        public event CDSCloseEvent Close;
        void DummyEvents()
        {
            AppendScanset(null);
            NoMoreScansets(null);
            FlavoursChanged(null);
            SnapshotChanged(null,null);
            ScansetAdded(null);
            Close(null);
        }
        /// <summary>
        /// Has the EventHandler shape, so it can be attached to a close event to release the held
        /// series.
        /// </summary>
        public void OnClose(object sender, EventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// Mass flavours are not resolved here; the result is always 0.
        /// </summary>
        public int GetMassFlavour(string sMass, bool bSpectrum)
        {
            return 0;
        }

        /// <summary>
        /// Lookup by peak detector and baseline is not supported; the result is always null.
        /// </summary>
        public ChartData GetChartData(DetectionType peakDetector,
                                       IntegrationBaseLine blType, int iFlavour, double dRT)
        {
            return null;
        }
        /// <summary>
        /// Finds the first flavour whose iId equals iFlavour and returns the tail of its series
        /// starting at iStart. gct, at and iZedIndex are ignored, and null is returned when no
        /// flavour matches.
        /// </summary>
        public ChartData GetChartData(int iFlavour, GetChartType gct, AxisType at,
                                      int iZedIndex, int iStart)
        {
            // extract the specified chart for the current chart information
            ChartData cd = null;
            for (int i = 0; i < m_flavour.Length; i++)
            {
                // one could apply some hideous algorithm here to check that
                // the mass fragment is incorporated and altered to suit and
                // average results over the required masses but
                // this is the best we can do for now
                if (m_flavour[i].iId == iFlavour)
                {
                    lock (m_dataLock)
                    {
                        // For example, with 100 points and iStart 40 this calls Extract(40, 60),
                        // giving points 40 to 99.
                        cd = m_data[i].Extract(iStart, m_data[i].Count - iStart);
                        // This is a kind of orrible hack to make sure that the ReplaceData flag
                        // gets through to extract chart even if the data was requested from the
                        // cache.  Its not nice!
                        cd.ReplaceData = m_data[i].ReplaceData;
                        // Clearing the stored flag means only the first request after new data
                        // arrives sees ReplaceData as true.
                        m_data[i].ReplaceData = false;
                    }
                    break;
                }
            }
            return cd;
        }

        /// <summary>
        /// Returns the whole series for the requested flavour. iIndex is left unchanged, and unlike
        /// the other overload, the ReplaceData flag is neither passed on nor cleared.
        /// </summary>
        public ChartData GetChartData(GetChartDataInfo                          _getChartDataInfo,
                                      ref Int32                                 iIndex)
        {
            ChartData cd = null;
            for (int i = 0; i < m_flavour.Length; i++)
            {
                if (m_flavour[i].iId == _getChartDataInfo.Flavour)
                {
                    lock (m_dataLock)
                    {
                        cd = m_data[i].Extract(0, m_data[i].Count);
                    }
                    break;
                }
            }
            return cd;
        }
        /// <summary>
        /// When no flavour matches, the result is the default RectangleF, with zero position and
        /// zero size.
        /// </summary>
        public RectangleF GetChartExtent(int iFlavour, GetChartType gct, AxisType at,
                                         int iZedIndex)
        {
            RectangleF rc = new RectangleF();
            {
                for (int i = 0; i < m_flavour.Length; i++)
                {
                    // one could apply some hideous algorithem here to check that
                    // the mass fragment is incorporated and altered to suit and
                    // average results over the required masses but
                    // this is the best we can do for now
                    if (m_flavour[i].iId == iFlavour)
                    {
                        lock (m_dataLock)
                        {
                            rc = m_data[i].Extent;
                        }
                        break;
                    }
                }
            }
            return rc;
        }

        /// <summary>
        /// Total-loss-scan flavours get the localized time caption. Every other flavour, and an
        /// unknown id, gets the stored X caption.
        /// </summary>
        public string GetXAxisCaption(int iFlavour, GetChartType gct)
        {
            for (int i = 0; i < m_flavour.Length; i++)
            {
                if (m_flavour[i].iId == iFlavour)
                {
                    if (m_flavour[i].iChartType == ChartTypes.eChartTotalLossScan)
                    {
                        return Localization.EnumString(AxisType.eAxisTime);
                    }
                    break;
                }
            }
            return m_sXCaption;
        }
        /// <summary>
        /// All flavours share one Y caption.
        /// </summary>
        public string GetYAxisCaption(int iFlavour, GetChartType gct)
        {
            return m_sYCaption;
        }
        /// <summary>
        /// Returns the point count of the matching series, or 0 when no flavour matches.
        /// </summary>
        public int GetXCount(int iFlavour, GetChartType gct, int iZedIndex)
        {
            int count = 0;
            {
                for (int i = 0; i < m_flavour.Length; i++)
                {
                    // one could apply some hideous algorithm here to check that
                    // the mass fragment is incorporated and altered to suit and
                    // average results over the required masses but
                    // this is the best we can do for now
                    if (m_flavour[i].iId == iFlavour)
                    {
                        lock (m_dataLock)
                        {
                            count = m_data[i].Count;
                        }
                        break;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// No Z-dimension flavours are offered, so callers get an empty array rather than null.
        /// </summary>
        public ChartFlavour[] GetZedFlavours(int iFlavour, GetChartType gct)
        {
            // return an empty structure array of size zero
            return (new ChartFlavour[0]);
        }
        /// <summary>
        /// Returns the caption of the first flavour matching the requested id, or an empty string.
        /// The ref position and index arguments are never written.
        /// </summary>
        public string GetFlavourCaption(GetChartDataInfo                    _getChartDataInfo,
                                        ref Int32                           iZedIndex,
                                        ref Double                          dblPosX,
                                        ref Double                          dblPosY)
        {
            ChartFlavour  CF;

            for (Int32 i = 0; i < m_flavour.Length; i++)
            {
                if (m_flavour[i].iId == _getChartDataInfo.Flavour)
                {
                    CF = m_flavour[i];
                    return CF.sCaption;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns the holder's own array, so callers see, and can alter, the same elements.
        /// </summary>
        public ChartFlavour[] GetChartFlavours()
        {
            // return the flavours
            return m_flavour;
        }

        public double[] GetExpressionResults(string[] expressions, double retentionTime, double _modulationPeriod)
        {
            throw new Exception("GetExpressionResults in ChartDataHolder Not Implemented");
        }
        /// <summary>
        /// Menus, tools, function settings and reports are not offered. These return null, and
        /// UpdateFunctionSettings returns a pair of 0 and null.
        /// </summary>
        public ContextMenuStrip DropMenu()
        {
            return null;
        }
        public List<string> Tools(int iFlavour, double dValue)
        {
            return null;
        }
        public List<KeyValuePair<string, VolatileData>> FunctionSettings(int iFlavour, double dValue)
        {
            return null;
        }
        public KeyValuePair<int, IChartDataSource> UpdateFunctionSettings(Guid                  responseKey,
                                                                          int                   iFlavour, 
                                                   string                sClass, 
                                                   VolatileData          vData, 
                                                   int                   iChild, 
                                                   int                   iCmd)
        {
            return new KeyValuePair<int, IChartDataSource>(0, null);
        }
        /// <summary>
        /// Always reports failure and leaves sError untouched.
        /// </summary>
        public bool SaveUnderlyingMethod(string sNewName, string sAuthor, string sCompany, string sComment,
            bool _readOnly, ref string sError)
        {
            return false;
        }
        public List<KeyValuePair<string, int>> Reports(int iFlavour, GetChartType gct, double dValue)
        {
            return null;
        }
        public SupportFunctionType SupportsFunction(string sFunction)
        {
            return SupportFunctionType.eFunctionUnknown;
        }
        /// <summary>
        /// Method and state properties describe a node with no backing method: empty strings,
        /// Guid.Empty, not primary, not modified and complete. IsMethodReadOnly throws instead.
        /// </summary>
        public KeyValuePair<string, Guid> StateData
        {
            get { return new KeyValuePair<string,Guid>(string.Empty, Guid.Empty);}
        }
        public bool IsPrimaryNode
        {
            get { return false; }
        }
        public bool IsModified
        {
            get { return false; }
        }
        public bool IsMethodReadOnly
        {
            get 
            {
                throw new Exception("IsMethodReadOnly in ChartDataHolder is Not Implemented");
            }
        }
        public bool IsComplete
        {
            get { return true;}
        }

        public virtual String UnderlyingClass
        {
            get { return ""; }
        }

        public String MethodName
        {
            get { return "";}
        }
        public String FileName
        {
            get {return "";}
        }
        public String ParentString
        {
            get {return "";}
        }

        public VolatileData VData
        {
            get { return null; }
        }
        #region Overridden behaviour
        /// <summary>
        /// Does nothing, so the ref arrays come back exactly as passed.
        /// </summary>
        public void ExtractIonPeak(int                              iFlavour, 
                                   double                           dStartRT,
                                   double                           dEndRT,
                                   ref double[]                     arrTimes,
                                   ref uint[]                       arrState,
                                   ref ExtractPeakInfo[]            arrPeakInfo)
        {
        }
        public string MassOfInterest(int iFlavour)
        {
            return "0";
        }
        public bool IsChart2D(int iFlavour, GetChartType gct)
        {
            return false;
        }
        /// <summary>
        /// Virtual so a subclass can supply traces; here it extracts nothing and returns 0.
        /// </summary>
        virtual public int ExtractIonTrace(int                              iFlavour, 
                                   double                           dStartRT,
                                   double                           dEndRT,
                                   ref double[]                     arrTimes,
                                   ref uint[]                       arrState,
                                   ref ExtractPeakInfo[]            arrPeakInfo)
        {
            return 0;
        }
        /// <summary>
        /// The getter always yields null and the setter discards its value.
        /// </summary>
        public List<RegionOfInterest> ActiveRegionsOfInterest { get { return null; } set {}
        }
#endregion
        virtual public object[] RemoteInvoke(string _name,
                                             object[] _args)
        {
            return null;
        }
        /// <summary>
        /// Config reads always return an empty string and ignore _default; writes are ignored.
        /// </summary>
        public string GetConfigString(string _name, string _mass, string _default)
        {
            return string.Empty;
        }

        public void SetConfigString(string _name, string _mass, string _value, bool _update)
        {
        }

        public IChartDataSource ParentDataSource
        {
            get { return null; }
        }

        public void ForceRefresh()
        {}

        /// <summary>
        /// Produces no report; every ref argument is returned unchanged.
        /// </summary>
        public void CreateReport(String _reportName, ref Dictionary<string, DataTable> _tables,
          ref Dictionary<string, object> _parameters, ref List<Image> _images, ref string _preFilter)
        {
        }

        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public bool AllowClose { get; set; }

        #endregion
        #region IChartHotSpotController Members
        /// <summary>
        /// Optional delegate for hot-spot handling; while null, the two hot-spot methods return
        /// their defaults.
        /// </summary>
        public IChartHotSpotController HotSpotController;

        /// <summary>
        /// sHint is cleared first, so callers get an empty hint even when no controller is set.
        /// </summary>
        virtual public System.Drawing.RectangleF HotSpotDragRange(IDataDisplay parent, int iFlavour, object objData, ref string sHint)
        {
            RectangleF retVal = new RectangleF(0, 0, 0, 0);
            sHint = String.Empty;
            if (HotSpotController != null)
            {
                retVal = HotSpotController.HotSpotDragRange(parent, iFlavour, objData, ref sHint);
            }
            return retVal;
        }

        virtual public object SelectHotSpot(IDataDisplay parent, int iFlavour, object objData)
        {
            object retVal = null;
            if (HotSpotController != null)
            {
                retVal = HotSpotController.SelectHotSpot(parent, iFlavour, objData);
            }
            return retVal;
        }

        /// <summary>
        /// Always reports mass output, whatever is held.
        /// </summary>
        public DataType GetCurrentOutputType()
        {
            return DataType.DataTypeMass;
        }
        #endregion

        #region IChartDataSource Members


        /// <summary>
        /// The setter replaces the flavour array without touching m_data and without the lock, so
        /// callers must keep its length and order in step with the series.
        /// </summary>
        public ChartFlavour[] Flavours
        {
            get { return m_flavour; }
            set { m_flavour = value; }
        }

        #endregion

        /// <summary>
        /// The first flavour; an empty array throws IndexOutOfRangeException.
        /// </summary>
        public ChartFlavour Flavour
        {
            get
            {
                return m_flavour[0];
            }
        }

        /// <summary>
        /// Positional access, not a lookup by iId.
        /// </summary>
        public ChartFlavour GetFlavour(int index)
        {
            return m_flavour[index];
        }

        /// <summary>
        /// The getter returns the stored array itself, which is null after Clear. The setter
        /// disposes every current series before rebuilding from value.
        /// </summary>
        public ChartData[] Data
        {
            get
            { return m_data; }
            set
            {
                lock (m_dataLock)
                {
                    if (m_data != null)
                    {
                        for (int i = 0; i < m_data.Length; i++)
                        {
                            if (m_data[i] != null)
                            {
                                m_data[i].Dispose();
                            }
                        }
                    }
                    m_data = new ChartData[value.Length];
                    for (int i = 0; i < m_data.Length; i++)
                    {
                        if (value[i] == null)
                        {
                            // A null input slot becomes an empty series, so later lookups indexing
                            // m_data[i] do not hit null.
                            m_data[i] = new ChartData();
                        }
                        else
                        {
                            m_data[i] = value[i].Extract(0, value[i].Count);
                            // Flags the new series so the next GetChartData(iFlavour, gct, at,
                            // iZedIndex, iStart) call passes ReplaceData = true once.
                            m_data[i].ReplaceData = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the first series; yields an empty array once the data has been cleared.
        /// </summary>
        public double[] XDataArray
        {
            get
            {
                double[] retval = new double[0];
                lock (m_dataLock)
                {
                    if (m_data != null)
                    {
                        retval = m_data[0].XDataArray();
                    }
                }
                return retval;
            }
        }
        /// <summary>
        /// Same as XDataArray but for Y values of the first series.
        /// </summary>
        public double[] YDataArray
        {
            get
            {
                double[] retval = new double[0];
                lock (m_dataLock)
                {
                    if (m_data != null)
                    {
                        retval = m_data[0].YDataArray();
                    }
                }
                return retval;
            }
        }
        /// <summary>
        /// Rewrites the first series in place: it empties the points, resets the extent, adds the
        /// new arrays, then flags the series for replacement. Does nothing after Clear.
        /// </summary>
        public void ReplaceData(double[] arrX, double[] arrY)
        {
            lock (m_dataLock)
            {
                if (m_data != null)
                {
                    m_data[0].ClearData();
                    m_data[0].ResetExtent(false);
                    m_data[0].Add(arrX, arrY);
                    m_data[0].ReplaceData = true;
                }
            }
        }

        #region IChartDataSource Members


        /// <summary>
        /// Gives cf the smallest non-negative id not already used; for existing ids 0, 1 and 3 the
        /// loop stops at 2. Both arrays then grow by one, and the new slot holds a ChartData built
        /// from cd.
        /// </summary>
        public void AddChart(ChartData cd, ChartFlavour cf)
        {
            lock (m_dataLock)
            {
                List<int> existing  = new List<int>();
                for (int i = 0; i < m_flavour.Length; i++)
                {
                    existing.Add(m_flavour[i].iId);
                }
                cf.iId = 0;
                while (existing.Contains(cf.iId))
                {
                    cf.iId++;
                }
                // OK, now add the chart.
                int curSize = m_data.Length;
                // Both arrays are resized to m_data's length plus one, which keeps them parallel
                // only if they already had equal lengths.
                Array.Resize(ref m_data, curSize + 1);
                Array.Resize(ref m_flavour, curSize + 1);
                m_data[curSize] = new ChartData(cd);
                m_flavour[curSize] = cf;
            }
        }

        /// <summary>
        /// Removes by position, not by iId; an out-of-range index is ignored. The removed series is
        /// disposed, and the later entries shift down one place in both arrays, keeping their
        /// pairing.
        /// </summary>
        public void RemoveChartAt(int i)
        {
            if ((i<0) || (i >= m_flavour.Length))
            {
                return;
            }
            lock (m_dataLock)
            {
                // Slow and clumsy but who cares?
                List<ChartData> data = new List<ChartData>(m_data);
                List<ChartFlavour> flav = new List<ChartFlavour>(m_flavour);

                if (data[i] != null)
                {
                    data[i].Dispose();
                }
                data.RemoveAt(i);
                flav.RemoveAt(i);
                m_data = data.ToArray();
                m_flavour = flav.ToArray();
            }
        }

        #endregion
    }
}
