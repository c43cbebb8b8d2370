/*
 * Abstract base for every node in a chain of scanset processors. A node receives scansets from
 * upstream sources through ScansetPipeline sinks registered by AddDataSource, processes them in
 * OnAppendScanSet, pushes them on through its own m_pipeline, and can mirror them into a hidden
 * LineSpectraChromatogram node (m_sdLSCFile). It also serves the results as an IChartDataSource: a
 * 1-D chart in m_cdChartData, guarded by m_objChartLock, plus per-scanset spectra. Parameter
 * lookups try the node's own VData first, then the primary data source, then m_settingsData. The
 * nested RemoteChartAccess socket server sends events to remote chart viewers and answers their
 * calls by reflection. A constructor that takes a file name runs Configure, which creates the
 * lists, pipelines and remote access that most members need, and Dispose takes them apart in a
 * fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using System.Net;
using System.Text;
using System.Diagnostics;
using Norrato.TOFDS.Sequencing;
using Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.Interop;
using Norrato.TOFDS.PeakDetection;
using Norrato.TOFDS.UserInterface;
using Norrato.TOFDS.UserInterface.UserControls;
using Norrato.TOFDS.TracerUtils;

namespace Norrato.TOFDS {

	public abstract partial class SpectralData : IChartDataSource, IDisposable {

        #region Additional Events
        /// <summary>
        /// Chart-data-source events for local subscribers. FireAppendScanset, FireNoMoreScansets
        /// and FireFlavoursChanged raise the first three, OnNoMoreScansets and the Status setter
        /// raise NoMoreScansets directly, and Dispose raises Close once.
        /// </summary>
        public event CDSAppendScansetEvent AppendScanset;
        public event CDSNoMoreScansetsEvent NoMoreScansets;
        public event CDSFlavoursChangedEvent FlavoursChanged;
        public event CDSSnapshotChangedEventHandler SnapshotChanged;
        public event CDSScansetAddedEvent ScansetAdded;
        public event CDSCloseEvent Close;
		/// <summary>
		/// First of the three hooks that ExtractIONSubset drives. It must return the full mass
		/// width of a scan, which scales the requested mass fractions. The base throws, so a
		/// subclass that uses ExtractIONSubset has to override it.
		/// </summary>
		public virtual double ExtractSubsetPrologue() {
			throw new NotImplementedException("ExtractSubetPrologue Not Implemented");
		}
		/// <summary>
		/// Called once after every pixel column has been fetched, before cropping. The base does
		/// nothing.
		/// </summary>
		public virtual void ExtractSubsetEpilogue() {
		}
		/// <summary>
		/// Called once per output pixel column with the time slice [rtLow, rtHigh]. It should write
		/// intensities into arrMasses, binned from massMinimum at massFactor bins per unit of mass,
		/// and leave -1 where there is no data. The base leaves the array untouched, so every entry
		/// stays -1.
		/// </summary>
		public virtual void ExtractSubsetGetSpectrum(double rtLow, double rtHigh, double massMinimum, double massFactor, double bandWidth, ref double[] arrMasses) {
		}

		/// <summary>
		/// The null-conditional invoke makes raising an event with no subscribers a no-op.
		/// </summary>
		protected void FireAppendScanset() {
			AppendScanset?.Invoke(this);
		}
        protected void FireNoMoreScansets() {
            NoMoreScansets?.Invoke(this);
        }
        protected void FireFlavoursChanged() {
            FlavoursChanged?.Invoke(this);
        }
        private void DummyEvents() {
            AppendScanset(null);
            NoMoreScansets(null);
            FlavoursChanged(null);
            SnapshotChanged(null, null);
            ScansetAdded(null);
            Close(null);
        }
        #endregion Events

        /// <summary>
        /// Host-supplied callback that returns the VolatileData for a method id and a class full
        /// name.
        /// </summary>
        public delegate VolatileData ExtractVolatileDataFromMethodHandler(System.Guid guidMethodId, string sClassFullName);
        public ExtractVolatileDataFromMethodHandler ExtractMethodVolatileData { get; set; }

        public delegate VolatileData ExtractVolatileDataFromMostRecentMethodHandler(System.Guid guidMethodId, string sClassFullName);
        public ExtractVolatileDataFromMostRecentMethodHandler ExtractVolatileDataFromMostRecentMethod { get; set; }

        /// <summary>
        /// Response key of the caller that created this node through UpdateFunctionSettings.
        /// RemoteChartAccess sends it with NoMoreScansets and FlavoursChanged so the remote side
        /// can match those events to its request.
        /// </summary>
        protected System.Guid AddGuid { get; set; } = Guid.Empty;

		/// <summary>
		/// Raised near the end of Dispose. AddDataSource subscribes each listener's OnClose to its
		/// source's Closing, so closing a source closes the nodes fed by it.
		/// </summary>
		public event EventHandler Closing;
		private event EventHandler IntStatusChange;
		/// <summary>
		/// Public wrapper over the private IntStatusChange delegate. Adding a handler also forces
		/// the next Status assignment to raise the event even if the state has not changed, so a
		/// new subscriber learns the current state.
		/// </summary>
		public event EventHandler StatusChange {
			add {
				if (IntStatusChange != null)
				{
					lock (IntStatusChange)
					{
						IntStatusChange += value;
					}
				}
				else
				{
					IntStatusChange += value;
				}
				// Cleared again by the Status setter after it raises the event.
				m_bForceStatusEvent = true;
			}
			remove {
				if (IntStatusChange != null)
				{
					lock (IntStatusChange)
					{
						IntStatusChange -= value;
					}
				}
			}
		}
		public event AddReportItemEventHandler AddReportItem;
		public event EventHandler OverlapAS;
		public event QueryUserEventHandler QueryUser;
        public event SamplePrepStartedEventHandler SamplePrepStarted;

        protected void FireSamplePrepStarted(object sender, SamplePrepStartedEventArgs e)
        {
            if(SamplePrepStarted != null)
            {
                SamplePrepStarted(sender, e);
            }
        }

		/// <summary>
		/// The FireReportEvent overloads only differ in which AddReportItemEventArgs constructor
		/// they use. Overloads without an end-sequence value pass 0, and nothing happens when no
		/// handler is attached.
		/// </summary>
		protected void FireReportEvent(string sType, string sMessage) {
			if (AddReportItem != null)
			{
				AddReportItem(this, new AddReportItemEventArgs(sType, sMessage, 0));
			}
		}
		protected void FireReportEvent(string _type, string _message, int _endSequence, Guid _sequenceID, int _itemID) {
			if (AddReportItem != null)
			{
				AddReportItem(this, new AddReportItemEventArgs(_type, _message, _endSequence, _sequenceID, _itemID));
			}
		}
		protected void FireReportEvent(string _type, string _message, int _endSequence) {
			if (AddReportItem != null)
			{
				AddReportItem(this, new AddReportItemEventArgs(_type, _message, _endSequence));
			}
		}
		protected void FireReportEvent(string _key, string _type, string _message) {
			if (AddReportItem != null)
			{
				AddReportItem(this, new AddReportItemEventArgs(_key, _type, _message, 0));
			}
		}
		protected void FireReportEvent(string _key, string _type, string _message, int _endSequence) {
			if (AddReportItem != null)
			{
				AddReportItem(this, new AddReportItemEventArgs(_key, _type, _message, _endSequence));
			}
		}
		protected void FireOverlapAS() {
			if (OverlapAS != null)
			{
				// OverlapAS is raised with null event arguments, so handlers must not read them.
				OverlapAS(this, null);
			}
		}
		protected void FireQueryUser(QueryUserEventArgs e) {
			if (QueryUser != null)
			{
				QueryUser(this, e);
			}
		}
		/// <summary>
		/// Receives the user's answer to a QueryUser event. The base ignores it, so only subclasses
		/// that raise QueryUser need to override it.
		/// </summary>
		public virtual void QueryUserResult(string sResult) {
		}
		public string[] ReportEventTypes() {
			return new string[] { };
		}

		/// <summary>
		/// Serves both as the last index and as the bit mask of the 64-slot arrival-time ring
		/// m_dtBuffer. The &amp; wrap only works while it stays one less than a power of two.
		/// </summary>
		protected const int CIRCBUFSIZE = 63;
		protected const double MINPROCESSINGRATE = 150.0;
		/// <summary>
		/// Set by Dispose. GetScanSet and RCAIp poll it so their waits end when the node closes.
		/// </summary>
		protected System.Threading.ManualResetEvent m_evtClose = new System.Threading.ManualResetEvent(false);
		protected bool GetParentAll = false;
		protected bool PauseWhenCongested = false;
		/// <summary>
		/// While true, losing the last remote viewer closes this node
		/// (OnChartListenerDisconnected). DelayClose is its inverse.
		/// </summary>
		protected bool m_bClosePending = true;
		/// <summary>
		/// Set whenever a scanset is pushed or acquisition ends. GetScanSet resets it and waits on
		/// it in 50 ms slices.
		/// </summary>
		protected System.Threading.ManualResetEvent m_mresNewData = new System.Threading.ManualResetEvent(false);
		/// <summary>
		/// The node's 1-D chart, by default acquisition time against TIC, built during acquisition.
		/// It is replaced and disposed only under m_objChartLock and becomes null after Dispose.
		/// </summary>
		private ChartData m_cdChartData = new ChartData();
		protected object m_objChartLock = new object();
		/// <summary>
		/// Four bytes of unmanaged memory allocated in Configure. Its address, written as text,
		/// names the remote-access server and its write mutex and forms m_sSig, so it acts as a
		/// per-instance identifier. Dispose frees it and sets it back to zero.
		/// </summary>
		protected IntPtr m_pScansets = IntPtr.Zero;
		/// <summary>
		/// Key under which this node registers its sink on each source's pipeline.
		/// </summary>
		public string UniqueId = Guid.NewGuid().ToString();
		/// <summary>
		/// Volatile so that a status written on an acquisition thread is seen by other threads
		/// reading Status.
		/// </summary>
		protected volatile DPAStatus m_currentStatus = DPAStatus.INITIALISING;
		/// <summary>
		/// Maps processor types to their instances. Entries whose value is null are filled at
		/// scanset 0 by OnAppendScanSet, which either reuses an existing listener of that type or
		/// creates one.
		/// </summary>
		protected Dictionary<Type, SpectralData> m_mapQQProcessors = new Dictionary<Type, SpectralData>(0);
		protected System.Guid m_idSpectrum = Guid.NewGuid();
		/// <summary>
		/// Remembers which ion traces ExtractIonTrace has already extracted and for which time
		/// window, so repeated requests are answered without going upstream.
		/// </summary>
		private ExtractedIonsCache m_ExtractedIonsCache = new ExtractedIonsCache();
		/// <summary>
		/// Socket server for remote chart viewers. It stays null when the node is configured with
		/// CHARTHIDDEN, and most users check for that.
		/// </summary>
		private RemoteChartAccess m_rca = null;
		/// <summary>
		/// Index passed to every InstanceMethod call, selecting which of the host's method entries
		/// this node uses.
		/// </summary>
		private int m_multiIndex = 0;

		private bool m_bForceStatusEvent = false;
		/// <summary>
		/// Outgoing pipeline. Listeners attach their sinks to it, and OnAppendScanSet pushes every
		/// accepted scanset into it.
		/// </summary>
		public ScansetPipeline m_pipeline = null;
		/// <summary>
		/// Upstream nodes. RemoveDataSource writes null into a slot rather than removing it, so the
		/// list can hold nulls, and PrimaryDataSource is its first non-null entry.
		/// </summary>
		protected List<SpectralData> m_lstDataSources = null;
		public List<SpectralData> DataListeners
		{
			// Returns a fresh copy of the listeners without null slots and without the LSC mirror,
			// so callers may change it freely.
			get
			{
				var lstList = new List<SpectralData>();
				for (int i = 0; i < m_lstDataListeners.Count; i++)
				{
					if (m_lstDataListeners[i] != m_sdLSCFile && m_lstDataListeners[i] != null)
					{
						lstList.Add(m_lstDataListeners[i]);
					}
				}
				return lstList;
			}
		}
		/// <summary>
		/// Downstream nodes that registered through AddDataSource. It may hold nulls left by
		/// RemoveDataSource, and it also holds the LSC mirror when there is one.
		/// </summary>
		protected List<SpectralData> m_lstDataListeners = null;
		public int NumListeners
		{
			// Subtracts one for the LSC mirror but still counts null slots. For example, three
			// entries of which one is null and one is the mirror give 2.
			get
			{
				return m_lstDataListeners.Count - (m_sdLSCFile == null ? 0 : 1);
			}
		}
		/// <summary>
		/// Number of scansets accepted in sequence, which is also the next scanset number
		/// OnAppendScanSet expects. GetScanSet waits until a requested index falls below it.
		/// </summary>
		protected volatile int m_iLastScanset = 0;
		/// <summary>
		/// Timestamp of the last accepted scanset. It is the MeasurementLength of a root node and
		/// drives the percent-complete figure sent to viewers.
		/// </summary>
		protected double m_dLastScansetTimestamp = 0.0;
		protected bool m_bUseFileCache = true;
		/// <summary>
		/// Hidden LineSpectraChromatogram node that mirrors every scanset when VData.SaveToLSC is
		/// set. It is also registered as a listener, which is why several searches skip it
		/// explicitly.
		/// </summary>
		protected SpectralData m_sdLSCFile = null;
		/// <summary>
		/// Host object and the interface used to reach it. SetCallbacks sets both, and the
		/// reflection calls for reports and signal-to-noise target m_objInstance.
		/// </summary>
		protected object m_objInstance = null;
		protected IInstanceMethod InstanceMethod = null;
		/// <summary>
		/// True once acquisition has completed or results have been loaded. A new scanset 0 clears
		/// it to start another acquisition.
		/// </summary>
		protected volatile bool m_bDataLoaded = false;
		public bool IsFileOpen
		{
			get
			{
				return m_bDataLoaded;
			}
		}
		protected bool m_bNoLog = false;
		private ToolStripMenuItem m_MenuItem = null;
		/// <summary>
		/// The setter subscribes OnMenuItem_Click every time it runs, so the value must not be
		/// null, and assigning the same item twice subscribes the handler twice.
		/// </summary>
		public ToolStripMenuItem MenuItem
		{
			get
			{
				return m_MenuItem;
			}
			set
			{
				m_MenuItem = value;
				m_MenuItem.Click += OnMenuItem_Click;
			}
		}
		private int m_iKey = 0;
		public int Key
		{
			get
			{
				return m_iKey;
			}
			set
			{
				m_iKey = value;
			}
		}
		private string m_sFileName = null;
		private string m_SnapshotFilename = null;
		/// <summary>
		/// Filled with zero values by InitAutoSNSettings, using the same ids as the signal-to-noise
		/// entries of ReportParameters.
		/// </summary>
		protected Dictionary<string, double> m_mapAutoSNSettings = new Dictionary<string, double>();
		protected bool m_bPassthrough = false;
		protected bool m_bMethodDesignMode = false;
        protected bool m_bForceSD02 = false;
        protected bool m_bForceSD03 = false;
        protected bool m_b32BitIndex = false;
        protected bool m_bNoProt = false;
        protected bool m_bHideChart = false;
		public bool DelayClose
		{
			// Inverse of m_bClosePending. The setter also tells the remote access to answer a
			// remote close by echoing Close instead of closing this node.
			get
			{
				return !m_bClosePending;
			}
			set
			{
				m_bClosePending = !value;
				if (m_rca != null)
				{
					m_rca.SuppressCloseEvent = value;
				}
			}
		}
		public bool Passthrough
		{
			get
			{
				return m_bPassthrough;
			}
		}
		public bool UseFileCache
		{
			get
			{
				return m_bUseFileCache;
			}
		}
		public bool MethodDesignMode
        {
            get
            {
                return m_bMethodDesignMode;
            }
            // Setting the mode passes it down recursively to every non-null listener. It needs the
            // listener list that Configure creates.
            set
            {
                m_bMethodDesignMode = value;
                
                foreach(var dataListener in m_lstDataListeners)
                {
                    if(dataListener != null)
                    {
                        dataListener.MethodDesignMode = value;
                    }
                }
            }
        }
		/// <summary>
		/// Start time of the current acquisition, used for the rate logged by OnNoMoreScansets.
		/// </summary>
		protected DateTime m_dtStart;
		/// <summary>
		/// Next slot of the arrival-time ring. It is always masked with CIRCBUFSIZE.
		/// </summary>
		protected int m_dtBufferIndex;
		/// <summary>
		/// 64 arrival times. OnAppendScanSet fills every slot with the start time at scanset 0.
		/// </summary>
		protected DateTime[] m_dtBuffer = new DateTime[CIRCBUFSIZE + 1];
		public string InteropName
		{
			// Set by Configure to the file's leaf name, an underscore and a file time, with spaces
			// replaced by underscores.
			get
			{
				return sName;
			}
		}
		public IntPtr InteropNameHG
		{
			get
			{
				return m_pScansets;
			}
		}
		public string InteropNameHGString
		{
			// The address of m_pScansets as a decimal string, read as 32 or 64 bits according to
			// the process pointer size.
			get
			{
				if (IntPtr.Size != 4)
				{
					return m_pScansets.ToInt64().ToString();
				}
				return m_pScansets.ToInt32().ToString();
			}
		}
		/// <summary>
		/// Second pipeline, created only when the file cache is in use. Reset and Dispose handle it
		/// alongside m_pipeline.
		/// </summary>
		private ScansetPipeline m_cachePipeline = null;
		private string sName = null;
		/// <summary>
		/// Built by Initialize from "SpectralData" and the interop address, giving a per-instance
		/// name.
		/// </summary>
		protected string m_sSig = null;
		public virtual VolatileData VData
		{
			// The base only logs a "Pure virtual function call" exception and returns null. Many
			// members read VData directly, so concrete classes must override it.
			get
			{
				Tracer.Exception(new Exception("Pure virtual function call"), true, false);
				return null;
			}
			set
			{
				Tracer.Exception(new Exception("Pure virtual function call"), true, false);
			}
		}
		public List<string> FileNameList
		{
			// This node's file name first, then, recursively, those of its LSC mirror.
			get
			{
				var lstFiles = new List<string>();
				lstFiles.Add(FileName);
				if (m_sdLSCFile != null)
				{
					lstFiles.AddRange(m_sdLSCFile.FileNameList);
				}
				return lstFiles;
			}
		}
		/// <summary>
		/// Alternative parameter store passed to the calibration constructor. It is the last
		/// fallback in every GetParameterValue overload.
		/// </summary>
		protected TOFParameterList m_settingsData = null;
		/// <summary>
		/// While true, OnAppendScanSet and OnNoMoreScansets ignore everything they receive.
		/// </summary>
		public bool Ignore { get; set; } = false;
		private bool disposed = false;

		public bool IsWindowAttached
		{
			// Reads m_rca directly, so it is only usable on nodes configured with a remote chart,
			// that is, without CHARTHIDDEN.
			get
			{
				return m_rca.IsConnected;
			}
		}

		/// <summary>
		/// The width of the scanset window, in scansets, from the method settings (at least 10).
		/// </summary>
		public int ScanSetWindowWidth
		{
			get
			{
				double dWidth = 0.0;
				double dScansets = 0.0;
				// Two spellings are tried as a width. Only if both fail is "WindowWidth
				// [scansets]" read as a count of scansets.
				if (!GetParameterValue("WindowWidth", "0", -1, out dWidth) && !GetParameterValue("Window width", "0", -1, out dWidth))
				{
					GetParameterValue("WindowWidth [scansets]", "0", -1, out dScansets);
				}
				// With neither kind of value set, a width of 20 is assumed.
				if (dWidth == 0.0 && dScansets == 0.0)
				{
					dWidth = 20.0;
				}
				int iResult = 0;
				// A width is converted with the scanset period, which defaults to 20000 when
				// missing or zero. For example, 20 * 1e6 / 20000 = 1000. A count is halved
				// instead, so 30 scansets give 15.
				if (dScansets == 0.0)
				{
					uint uPeriod;
					GetParameterValue("scanset period", "0", 0, out uPeriod);
					if (uPeriod == 0)
					{
						uPeriod = 20000;
					}
					iResult = (int)(dWidth * 1e6 / uPeriod);
				}
				else
				{
					iResult = (int)(dScansets / 2.0);
				}
				// Lower bound of 10, so a computed 8 is returned as 10.
				if (iResult < 10)
				{
					iResult = 10;
				}
				return iResult;
			}
		}

		public int MultiIndex
		{
			get
			{
				return m_multiIndex;
			}
			set
			{
				m_multiIndex = value;
			}
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so this may run only once per instance.
		/// </summary>
		private void InitAutoSNSettings() {
			m_mapAutoSNSettings.Add("param_SignalRangeFrom", 0.0);
			m_mapAutoSNSettings.Add("param_SignalRangeTo", 0.0);
			m_mapAutoSNSettings.Add("param_NoiseRangeFrom", 0.0);
			m_mapAutoSNSettings.Add("param_NoiseRangeTo", 0.0);
			m_mapAutoSNSettings.Add("param_SignalHeight", 0.0);
			m_mapAutoSNSettings.Add("param_MaxNoise", 0.0);
			m_mapAutoSNSettings.Add("param_MinNoise", 0.0);
			m_mapAutoSNSettings.Add("param_NoisePoints", 0.0);
			m_mapAutoSNSettings.Add("param_AverageNoise", 0.0);
			m_mapAutoSNSettings.Add("param_CorrectedSignal", 0.0);
			m_mapAutoSNSettings.Add("param_RMSNoise", 0.0);
			m_mapAutoSNSettings.Add("param_RMSSUponN", 0.0);
			m_mapAutoSNSettings.Add("param_PkNoises", 0.0);
			m_mapAutoSNSettings.Add("param_PkSUponN", 0.0);
		}
		private void CalcAutoSNRatio() {
		}

		protected int ChartSize() {
			int iSize = 0;
			// The null check outside the lock lets this return 0 after Dispose has cleared the
			// chart.
			if (m_cdChartData != null) {
				lock (m_objChartLock) {
					iSize = m_cdChartData.Count;
				}
			}
			return iSize;
		}
		protected void ResetChart() {
			// Disposal and replacement happen under the lock, so readers never see a disposed
			// chart.
			lock (m_objChartLock) {
				if (m_cdChartData != null) {
					m_cdChartData.Dispose();
				}
				m_cdChartData = new ChartData();
			}
		}
		/// <summary>
		/// Every AddToChart overload takes m_objChartLock, so acquisition threads and chart readers
		/// do not interleave.
		/// </summary>
		protected void AddToChart(double dX, double dY) {
			lock (m_objChartLock) {
				m_cdChartData.Add(dX, dY);
			}
		}
		protected void AddToChart(double dX, double dY, int iFlag) {
			lock (m_objChartLock) {
				m_cdChartData.Add(dX, dY, iFlag);
			}
		}
		protected void AddToChart(ChartData cdNew) {
			lock (m_objChartLock) {
				m_cdChartData.Add(cdNew);
			}
		}
		protected void AddToChart(AnnotationData[] arrNotes) {
			// An empty array is ignored. Otherwise the new notes are appended to any existing
			// ones, and a chart whose annotation style is None is switched to Standard so the
			// notes are shown.
			if (arrNotes.Length != 0) {
				lock (m_objChartLock) {
					var lstNotes = new List<AnnotationData>();
					if (m_cdChartData.arrNotes != null && m_cdChartData.arrNotes.Length != 0) {
						lstNotes.AddRange(m_cdChartData.arrNotes);
					}
					lstNotes.AddRange(arrNotes);
					m_cdChartData.arrNotes = lstNotes.ToArray();
					if (m_cdChartData.AnnotationStyle == Annotation.None) {
						m_cdChartData.AnnotationStyle = Annotation.Standard;
					}
				}
			}
		}
		protected void SetChart(ChartData cdNew) {
			// Takes ownership of cdNew and disposes the chart it replaces.
			lock (m_objChartLock) {
				if (m_cdChartData != null) {
					m_cdChartData.Dispose();
				}
				m_cdChartData = cdNew;
			}
		}
		protected int FindChartX(int iIndex, double dX, ref double dNearest) {
			// When dX is Double.MinValue the given iIndex is used as is. Otherwise the nearest
			// point to dX is found. The index is then clamped to the last point and dNearest
			// receives that point's X. For example, index 7 on a five-point chart becomes 4. The
			// result is -1 after Dispose, and also -1 on an empty chart, where dNearest keeps dX.
			int iResult = iIndex;
			dNearest = dX;
			lock (m_objChartLock) {
				if (m_cdChartData != null) {
					if (dX != Double.MinValue) {
						iResult = m_cdChartData.FindNearest(dX);
					}
					if (iResult >= m_cdChartData.Count) {
						iResult = m_cdChartData.Count - 1;
					}
					if (iResult >= 0 && iResult < m_cdChartData.Count) {
						dNearest = m_cdChartData.XData(iResult);
					}
				} else {
					iResult = -1;
				}
			}
			return iResult;
		}
		protected ChartData FindChartPeak(int iIndex, double dX) {
			ChartData cdResult = null;
			// Returns null unless the chart carries peak data. Otherwise it returns a one-point
			// extract at iIndex, or at the point nearest dX when dX is not Double.MinValue.
			if (m_cdChartData.HasPeakData) {
				lock (m_objChartLock) {
					if (dX != Double.MinValue) {
						iIndex = m_cdChartData.FindNearest(dX);
					}
					cdResult = m_cdChartData.Extract(iIndex, 1);
				}
			}
			return cdResult;
		}
		protected double ChartXValue(int iIndex) {
			// Out-of-range indices give 0.0 rather than throwing. ChartYValue behaves the same
			// way.
			double dResult = 0.0;
			lock (m_objChartLock) {
				if (iIndex >= 0 && iIndex < m_cdChartData.Count) {
					dResult = m_cdChartData.XData(iIndex);
				}
			}
			return dResult;
		}
		protected double ChartYValue(int iIndex) {
			double dResult = 0.0;
			lock (m_objChartLock) {
				if (iIndex >= 0 && iIndex < m_cdChartData.Count) {
					dResult = m_cdChartData.YData(iIndex);
				}
			}
			return dResult;
		}
		protected void AssignNonoverlappingChartColours() {
			// Colours the node's own chart under its lock, using the static lane assignment below.
			lock (m_objChartLock) {
				AssignNonoverlappingChartColours(m_cdChartData);
			}
		}
		protected void UpdatePeakEventResult(int iPeak, IntegrationResult eResult) {
			// Indices past the end of the chart are ignored.
			if (iPeak < m_cdChartData.Count) {
				m_cdChartData.SetEventResult(iPeak, eResult);
			}
		}

		/// <summary>
		/// Builds the GCxGC display settings for a chart data source from its acquisition parameters, keeping the display
		/// choices of any current settings.
		/// </summary>
		public static TOFDSChart.GCxGCSettings CreateChartGCxGCSettings(IChartDataSource cds, TOFDSChart.GCxGCSettings curr) {
			// By default the root id is the parent string of the data source.
			var settings = new TOFDSChart.GCxGCSettings();
			settings.RootId = cds.ParentString;
			// For remote proxies the parent chain is climbed. Each parent string becomes a lookup
			// key by dropping its last ':' field and prefixing ':', so "host:port:1" becomes
			// ":host:port". When a proxy is found under that key, its own parent string is
			// followed next. The last key formed becomes the root id.
			if (typeof(RemoteChartProxy).IsInstanceOfType(cds)) {
				string sParent = cds.ParentString;
				string sRoot = sParent;
				// A proxy with no usable parent is its own root, keyed as ":ip:port".
				if (string.IsNullOrEmpty(sParent) || !sParent.Contains(":")) {
					sRoot = ":" + ((RemoteChartProxy)cds).IP + ":" + ((RemoteChartProxy)cds).Port.ToString();
				} else {
					while (!string.IsNullOrEmpty(sParent) && sParent.Contains(":")) {
						sParent = ":" + sParent.Substring(0, sParent.LastIndexOf(':'));
						sRoot = sParent;
						IChartDataSource cdsParent = RemoteChartProxy.FindCDSKey(sParent);
						if (cdsParent != null) {
							sParent = cdsParent.ParentString;
						}
					}
				}
				settings.RootId = sRoot;
			}
			float fValue;
			// Acquisition periods are read as text. Modulation period, phase shift and cut
			// interval are divided by 60 (for example 6 becomes 0.1). The time shift is stored as
			// read, and unparsable or missing values leave the defaults.
			string sValue = cds.GetConfigString("paramAcqModPeriod", "0", "");
			if (!string.IsNullOrEmpty(sValue) && float.TryParse(sValue, out fValue)) {
				settings.ModulationPeriod = fValue / 60f;
			}
			sValue = cds.GetConfigString("paramAcqPhaseShift", "0", "");
			if (!string.IsNullOrEmpty(sValue) && float.TryParse(sValue, out fValue)) {
				settings.PhaseShift = fValue / 60f;
			}
			sValue = cds.GetConfigString("paramAcqTimeShift", "0", "");
			if (!string.IsNullOrEmpty(sValue) && float.TryParse(sValue, out fValue)) {
				settings.TimeShift = fValue;
			}
			sValue = cds.GetConfigString("paramAcqCutInterval", "0", "");
			if (!string.IsNullOrEmpty(sValue) && float.TryParse(sValue, out fValue)) {
				settings.CutInterval = fValue / 60f;
			}
			// The cut interval is raised to at least one modulation period.
			if (settings.CutInterval < settings.ModulationPeriod) {
				settings.CutInterval = settings.ModulationPeriod;
			}
			// When current settings exist, the user's display choices and cut interval are kept.
			// The modulation period is taken from them only if the configuration gave none. Time
			// shift and root id always come from the freshly read values.
			if (curr != null) {
				settings.CutInterval = curr.CutInterval;
				if (settings.ModulationPeriod == 0f) {
					settings.ModulationPeriod = curr.ModulationPeriod;
				}
				settings.PhaseShift = curr.PhaseShift;
				settings.Contours = curr.Contours;
				settings.InterpolationMode = curr.InterpolationMode;
				settings.LinearityCoefficient = curr.LinearityCoefficient;
				settings.Normalize = curr.Normalize;
				settings.PaletteBase = curr.PaletteBase;
				settings.ShowCrossSections = curr.ShowCrossSections;
			}
			return settings;
		}

        /// <summary>
        /// Used only for debugging.  Very useful to see which SpectralData objects got closed (any not implemeneted yet
        /// will give a superclass, allowing us to identify the ones which mneed adding)
        /// </summary>
        public bool DebugDispose = false;
		/// <summary>
		/// Destructor to cause the unmanaged member (m_pScansets) to be released and cleans up the global memory it points to.
		/// </summary>
		~SpectralData()
		{
			// Dispose(false) skips the managed teardown steps. Any exception is swallowed so that
			// finalization cannot throw.
			try
            {
                Dispose(false);
			}
            catch (Exception)
            {
            }
		}
		public void Dispose()
		{
			// SuppressFinalize stops the finalizer from running a second teardown after an
			// explicit Dispose.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
            try
            {
                if(DebugDispose)
                    Tracer.Info($"Dispose {humanReadableSectionName} {disposing}, {disposed}.");

                // The disposed flag is tested and set under m_objChartLock, so when Dispose races
                // with itself only one caller runs the teardown. bPreviousDisposed actually means
                // "was not yet disposed".
                if (!disposed && m_objChartLock != null)
				{
					var bPreviousDisposed = false;
					lock (m_objChartLock)
					{
						bPreviousDisposed = !disposed;
						disposed = true;
					}
					if (bPreviousDisposed)
					{
                        lock (m_objChartLock)
                        {
                            // Steps taken only for an explicit Dispose. It removes the node from
                            // the diagnostic registry, sets m_evtClose to release threads waiting
                            // in GetScanSet or RCAIp, closes the outgoing pipeline, and detaches
                            // and closes the LSC mirror.
                            if (disposing)
                            {
                                DecActiveObjects();

                                if (DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Set event].");
                                if(m_evtClose!=null)
                                    m_evtClose.Set();

                                if (DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Close pipeline].");
                                if(m_pipeline != null)
                                    m_pipeline.Close();

                                if (m_sdLSCFile != null)
                                {
                                    if (DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Close data file].");
                                    // The mirror first drops this node as its source and then runs
                                    // its own OnClose, which disposes it when closing is allowed.
                                    m_sdLSCFile.RemoveDataSource(this);
                                    m_sdLSCFile.OnClose(this, null);
                                    m_sdLSCFile = null;
                                }

                                // Remote notification and cache-pipeline closing are each wrapped
                                // separately so that a socket failure cannot stop the rest of the
                                // teardown.
                                try
                                {
                                    if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Fire remote chart close event].");
                                    if(m_rca != null)
                                        m_rca.FireEvent("Close");
                                }
                                catch(Exception) { }

                                try
                                {
                                    if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Close cache pipeline].");
                                    if(m_cachePipeline != null)
                                        m_cachePipeline.Close();
                                }
                                catch(Exception) { }

                                if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Remove data sinks].");
                                if(m_lstDataSources != null)
                                {
                                    // Removes this node's sinks from every source pipeline and
                                    // unhooks from their Closing events.
                                    RemoveAllDataSources();
                                }
                                if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Clear method].");
                                InstanceMethod = null;
                            }
                            if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Clear chart].");
                            // The chart is disposed on both the explicit and the finalizer path,
                            // still under the chart lock.
                            if(m_cdChartData != null)
                                m_cdChartData.Dispose();
                            m_cdChartData = null;
                        }
                        if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Close remote chart].");
                        // The remote access is closed after the chart lock is released, and then
                        // the CDS Close event is raised once.
                        if(m_rca != null)
                            m_rca.Close();
                        if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Fire CDS close event].");
						Close?.Invoke(this);
                        if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Clear method variables].");
                        m_objInstance = null;
                        InstanceMethod = null;
                        if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Remove data sources].");
                        if(m_lstDataSources != null)
                        {
                            m_lstDataSources.Clear();
                        }
                        if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Remove data listeners].");
                        if(m_lstDataListeners != null)
                        {
                            m_lstDataListeners.Clear();
                        }
                        // The unmanaged identifier is freed once and zeroed, so
                        // InteropNameHGString reads 0 afterwards.
                        if (m_pScansets != IntPtr.Zero)
                        {
                            if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Free global identitifer].");
                            Marshal.FreeHGlobal(m_pScansets);
                            m_pScansets = IntPtr.Zero;
                        }
                        try
                        {
                            // Closing is raised last. Listeners subscribed through AddDataSource
                            // respond with OnClose, so disposal cascades down the chain.
                            if (Closing != null)
                            {
                                if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Fire closing event].");
                                Closing(this, null);
                            }
                        }
                        catch(Exception) { }
					}
				}
                if(DebugDispose) Tracer.Info($"Dispose {humanReadableSectionName} [Complete].");                
			}
            catch(Exception e)
            {
				Tracer.Exception(e, true, false);
            }
		}
		public virtual void MethodParameterUpdate(object sender, MethodEditorUpdateArgs updateArg) {
		}
		public virtual void UpdateChartDisplay(int iScanset) {
			// Plain progress updates pass bLast = false.
			UpdateChartDisplay(iScanset, false);
		}
		/// <summary>
		/// Informs the remote chart that a scanset has been appended or that no more scansets will follow.
		/// </summary>
		/// <param name="iScanset"></param>
		/// <param name="bLast">True when no more scansets will follow</param>
		public virtual void UpdateChartDisplay(int iScanset, bool bLast) {
			if (m_rca != null)
			{
				if (bLast)
				{
					// The final update tells viewers the scanset count. The remote side suppresses
					// it when SuppressCompleteEvent is set.
					m_rca.NoMoreScansets(this, iScanset);
				}
				else
				{
					// Passing -1 forces the event past the 500 ms throttle in
					// RemoteChartAccess.AppendScanset.
					m_rca.AppendScanset(this, null, iScanset, iScanset == -1);
				}
			}
		}
        public virtual void UpdateChartDisplay(int iScanset, int iComplete)
        {
            if (m_rca != null)
            {
                // Variant for callers that compute their own percent complete. RemoteChartAccess
                // caps it at 100.
                m_rca.AppendScanset(iScanset, iComplete);
            }
        }
		
        public virtual void ChartSnapshotChanged(Guid _clientGuid, bool _snapshotSuccess, string _snapshotFilename) {
			try {
				if (m_rca != null) {
					m_rca.ChartSnapshotChanged(_clientGuid, _snapshotSuccess, _snapshotFilename);
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
		}

		/// <summary>
		/// Additional data sources for this chart, can link the scansets to ourself and maintain the RCA for silent datasource.
		/// </summary>
		/// <param name="sd"></param>
		/// <param name="bLink">Should we be told about the scansets (bool)</param>
		public virtual void AddDataSource(SpectralData sd, bool bLink) {
			// Defaults to filling the new sink and to non-manual mode.
			AddDataSource(sd, bLink, true, false);
		}

        public static string ModifySnapshot(string _snapShot)
        {
            return _snapShot;
        }

		public virtual void AddDataSource(SpectralData sd, bool bLink, bool bManual) {
			AddDataSource(sd, bLink, true, bManual);
		}


        /// <summary>
        /// Additional data sources for this chart, can link the scansets to ourself and maintain the RCA for silent datasource.
        /// </summary>
        /// <param name="sd"></param>
        /// <param name="bLink">Should we be told about the scansets (bool)</param>
        /// <param name="bFill"></param>
        /// <param name="bManual"></param>
        public virtual void AddDataSource(SpectralData sd, bool bLink, bool bFill, bool bManual) {
			try {
				// With bLink, this node registers as a sink on the source's pipeline under
				// UniqueId, supplying its mass-of-interest, append and end callbacks. Without it,
				// only the bookkeeping below is done, so the node is linked but receives no
				// scansets.
				if (bLink) {
					ScansetPipeline.MassOfInterestDelegate massDel = MassOfInterest;
					sd.m_pipeline.AddSink(UniqueId, massDel, OnAppendScanSet, OnNoMoreScansets, bFill, bManual);
				}
				// Subscribing to the source's Closing makes this node close when its source is
				// disposed.
				sd.Closing += OnClose;
				sd.m_lstDataListeners.Add(this);
				// Both sides are updated, this node in the source's listeners and the source in
				// this node's sources. The first non-null source becomes PrimaryDataSource.
				m_lstDataSources.Add(sd);
			} catch (Exception e) {
				Tracer.Exception(e);
			}
		}
		public void RemoveAllDataSources() {
			try {
                // A snapshot of the non-null sources is taken first because RemoveDataSource
                // writes null into m_lstDataSources through the indexer, which would make a
                // foreach over the live list throw.
                var sds = new List<SpectralData>();
                foreach (SpectralData sd in m_lstDataSources)
                {
                    if(sd != null)
                    {
                        sds.Add(sd);
                    }
                }
                foreach (var sp in sds)
                {
					RemoveDataSource(sp);
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
		}

        public void RemoveDataSource(SpectralData sd) {
			try {
				if (m_lstDataSources != null)
				{
					for (int i = 0; i < m_lstDataSources.Count; i++)
					{
						// Sources are matched by reference. Each match loses this node's sink and
						// Closing handler.
						if (ReferenceEquals(m_lstDataSources[i], sd))
						{
							m_lstDataSources[i].m_pipeline.RemoveSink(UniqueId);
							m_lstDataSources[i].Closing -= OnClose;
							int j = 0;
							// This node's slot in the source's listener list is set to null rather
							// than removed, so the positions of the other listeners stay stable.
							for (; j < m_lstDataSources[i].m_lstDataListeners.Count; j++)
							{
								if (ReferenceEquals(m_lstDataSources[i].m_lstDataListeners[j], this))
								{
									m_lstDataSources[i].m_lstDataListeners[j] = null;
									break;
								}
							}
							// The slot is removed only when it was the last one. For example, [A,
							// this] becomes [A], while [this, B] becomes [null, B].
							if (j == m_lstDataSources[i].m_lstDataListeners.Count - 1)
							{
								m_lstDataSources[i].m_lstDataListeners.RemoveAt(j);
							}
							// The source slot itself is also nulled, so PrimaryDataSource moves on
							// to the next non-null source.
							m_lstDataSources[i] = null;
						}
					}
				}
            }
            catch (Exception e) {
				Tracer.Exception(e);
			}
		}


		/// <summary>
		/// Location of saved results for a deferred load. A length of zero means nothing is
		/// pending.
		/// </summary>
		private string m_sOnDemandLoadFile = String.Empty;
		private long m_lOnDemandLoadStart = 0;
		private long m_lOnDemandLoadLength = 0;
		/// <summary>
		/// Tell this object to prepare to do on demand loading from disk.
		/// </summary>
		/// <param name="sFile">The name of the file</param>
		/// <param name="lStart">The offset within the file</param>
		/// <param name="lLength">The amount of data available</param>
		public virtual void OnDemandLoadSettings(string sFile, long lStart, long lLength) {
			m_sOnDemandLoadFile = sFile;
			m_lOnDemandLoadStart = lStart;
			m_lOnDemandLoadLength = lLength;
		}
		/// <summary>
		/// Perform the on demand load.
		/// </summary>
		public void OnDemandLoad() {
			BinaryReader br = null;
			// Runs only when a load is pending. The file is opened for shared reading and
			// positioned at the recorded offset before LoadResult reads it. The length is only
			// tested for being above zero.
			if (m_lOnDemandLoadLength > 0) {
				try {
					br = new BinaryReader(Preferences.WaitFileStream(m_sOnDemandLoadFile, FileMode.Open, FileAccess.Read, FileShare.Read));
					br.BaseStream.Position = m_lOnDemandLoadStart;
					LoadResult(br, null);
				} catch (Exception e) {
					Tracer.Exception(e);
				} finally {
					if (br != null) {
						br.Close();
					}
					// The pending settings are cleared in finally, so a load is attempted at most
					// once even when it fails.
					m_sOnDemandLoadFile = String.Empty;
					m_lOnDemandLoadStart = 0;
					m_lOnDemandLoadLength = 0;
				}
			}
		}

		/// <summary>
		/// Save the results from our ChartData into a file
		/// </summary>
		/// <param name="bw">BinaryWriter that was opened on our target file.</param>
		/// <remarks>This is such basic functionality it should not be in the SpectralData in fact it should all
		/// be in ChartData but SpectralData is already inherited hence an inheritance conflict (C++ style).
		/// In reality this class needs rescoping.
		/// </remarks>
		public virtual void SaveResult(BinaryWriter bw, RecalculateResultHandler recalc, object objParam) {
			// Saved layout, version 4: file name, scanset count, last timestamp, pipeline state,
			// chart, and, when VData.SaveToLSC is set, a flag followed by the mirror's own saved
			// result. LoadResult reads the same order.
			bw.Write((Int16)4);
			bw.Write(FileName);
			bw.Write(m_iLastScanset);
			bw.Write(m_dLastScansetTimestamp);
			m_pipeline.SaveResult(bw);
			lock (m_objChartLock) {
				// An empty chart is written when none exists, so the chart block is always
				// present.
				if (m_cdChartData == null) {
					m_cdChartData = new ChartData();
				}
				m_cdChartData.Serialize(bw);
			}
			if (VData.SaveToLSC) {
				bw.Write(m_sdLSCFile != null);
				if (m_sdLSCFile != null) {
					m_sdLSCFile.SaveResult(bw, recalc, objParam);
				}
			}
		}

		/// <summary>
		/// Loads previously saved data into the ChartData and any data sources we happen to have saved them too.
		/// </summary>
		/// <param name="br">BinaryReader that was opened on our target file</param>
		/// <remarks> This is such basic functionality it should not be in the SpectralData in fact it should all
		/// be in ChartData but SpectralData is already inherited hence an inheritance conflict.
		/// In reality this class needs rescoping. </remarks>
		public virtual void LoadResult(BinaryReader br, object objParam) {
			// Versions above 1 carry the last timestamp. Older files load it as 0.
			Int16 iVer = br.ReadInt16();
			m_sFileName = br.ReadString();
			m_iLastScanset = br.ReadInt32();
			if (iVer > 1) {
				m_dLastScansetTimestamp = br.ReadDouble();
			} else {
				m_dLastScansetTimestamp = 0;
			}
			// The node is marked complete and idle before the pipeline and chart are read.
			m_bDataLoaded = true;
			m_currentStatus = DPAStatus.IDLE;
			m_pipeline.LoadResult(br);
			lock (m_objChartLock) {
				m_cdChartData.Deserialize(br);
			}
			// Any existing mirror is detached and closed before a new one is built for the loaded
			// data.
			if (m_sdLSCFile != null) {
				m_sdLSCFile.RemoveDataSource(this);
				m_sdLSCFile.OnClose(this, null);
				m_sdLSCFile = null;
			}
			// The mirror block is read only when the loading node's VData.SaveToLSC is set, so
			// loading depends on that setting matching the one used when the file was saved.
			if (VData.SaveToLSC) {
				// The mirror's class comes from the registered static element, so its concrete
				// type is whatever Preferences resolves for that name.
				m_sdLSCFile = (SpectralData)Activator.CreateInstance(Preferences.GetStaticElement("Norrato.TOFDS.DataFile.LineSpectraChromatogram").GetType(), new object[] { m_sFileName, SpectralDataProperties.CHARTHIDDEN });
				m_sdLSCFile.AddDataSource(this, false);
				m_sdLSCFile.FileName = m_sFileName;
				if (br.ReadBoolean()) {
					m_sdLSCFile.LoadResult(br, objParam);
				}
			}
			if (iVer == 3) { //Interim format of saved results file that stored the regions of interest on the same level as the result data.
				int iNumRois = br.ReadInt32();
				for (int i = 0; i < iNumRois; i++) {
					new RegionOfInterest(br, (List<VertexPoint>)null); //Read past the region, it is not kept.
				}
			}
			// Tells connected viewers that the loaded data is complete.
			if (m_rca != null) {
				m_rca.FireEvent("NoMoreScansets");
			}
		}

		/// <summary>
		/// Ensures if this has a shared method the instance is checked out appropriately.
		/// </summary>
		/// <param name="samId">ID of the sample calling for the checkout</param>
		public virtual void PrepareForAcquire(Guid samId) {

		}

		/// <summary>
		/// Validates the supplied method variables.
		/// </summary>
		/// <param name="_Vars">Method variables to validate</param>
		/// <returns>Success or failure</returns>
		public virtual bool ValidateMethodVars(Dictionary<string, string> _Vars) {
			return true;
		}

		private void OnChartListenerConnected(object sender, EventArgs e) {
		}
		private void OnChartListenerDisconnected(object sender, EventArgs e) {
			try {
				// Closes only when no viewer remains connected and closing has not been delayed
				// through DelayClose.
				if (!m_rca.IsConnected && m_bClosePending) {
					OnClose(this, null);
				}
			} catch (Exception ex) {
				Tracer.Exception(ex);
			}
		}
		public virtual void OnAppendScanSet(SpectralData sd, Scanset scanset, int iScansetNum) {
			try {
				// Scanset 0 after completion starts a new acquisition, so the loaded flag is
				// cleared.
				if (m_bDataLoaded && iScansetNum == 0) {
					m_bDataLoaded = false;
				}
				// Otherwise, scansets that arrive after completion, or while Ignore is set, are
				// dropped.
				if (!m_bDataLoaded && !Ignore) {
					// Start-of-acquisition reset: counters and pipeline are cleared, and the whole
					// timing ring is filled with the start time so early rate readings measure
					// from the start.
					if (iScansetNum == 0) {
						m_iLastScanset = 0;
						m_dLastScansetTimestamp = 0.0;
						m_pipeline.Reset();
						m_dtStart = DateTime.Now;
                        for (int i = 0; i <= CIRCBUFSIZE; i++)
                        {
                            m_dtBuffer[i] = m_dtStart;
                        }
                        string sTypeName = GetType().FullName;
						if (!m_bNoLog) {
							Tracer.Info(UniqueId + " start acquiring to " + sTypeName + " for " + FileName);
						}
						// A new mirror is built for each acquisition, and only when
						// VData.SaveToLSC is set and the output type includes the LSC bit.
						if (m_sdLSCFile != null) {
							m_sdLSCFile.RemoveDataSource(this);
							m_sdLSCFile.OnClose(this, null);
							m_sdLSCFile = null;
						}
						if (VData.SaveToLSC && ((ulong)OutputType & (ulong)DataType.LSC) == (ulong)DataType.LSC) {
							m_sdLSCFile = (SpectralData)Activator.CreateInstance(Preferences.GetStaticElement("Norrato.TOFDS.DataFile.LineSpectraChromatogram").GetType(), new object[] { FileName, SpectralDataProperties.CHARTHIDDEN });
							m_sdLSCFile.AddDataSource(this, false);
							m_sdLSCFile.FileName = FileName;
						}

						// Only nodes that have a source fill in their qual/quant processors.
						if (PrimaryDataSource != null)
						{
							// Keys are walked by position with ElementAt rather than through a
							// held enumerator, so assigning m_mapQQProcessors[sType] inside the
							// loop is allowed.
							for (int i = 0; i < m_mapQQProcessors.Keys.Count; i++)
							{
								Type sType = m_mapQQProcessors.Keys.ElementAt(i);
								if (m_mapQQProcessors[sType] == null)
								{
									bool bExists = false;
									foreach (var listener in m_lstDataListeners)
									{
										if ((bExists = sType.IsInstanceOfType(listener)))
										{
											m_mapQQProcessors[sType] = listener;
											break;
										}
									}
									//Existing code assumed that any instance it created would be the only instance of that type at all. Now we need to
									//look and see if there is already an instance of that type about and if so programmatically connect it up and
									//command it into operation.
									//
									if(!bExists)
									{
										// When no listener of the type exists, a method-designer
										// instance is created, given this node's mass, and linked
										// with AddDataSource(this, true) so that it receives these
										// scansets.
										var sd2 = (SpectralData)Activator.CreateInstance(sType, new object[] {
											FileName,
											SpectralDataProperties.METHODDESIGNER
										});
										sd2.Method = Preferences.GetStaticElement(sType.FullName).NewMethod((VolatileData)null);
										sd2.MethodDesignMode = true;
										sd2.Method.Mass = MassOfInterest(0);
										sd2.AddDataSource(this, true);
										sd2.SampleType = SampleType;
										sd2.SetMethod(VData.MethodName, VData.MethodId, VData.InstanceFlags);
										sd2.SetCallbacks(m_objInstance, InstanceMethod);
										sd2.FileName = FileName;
										m_mapQQProcessors[sType] = sd2;
									}
								}
								// Every resolved processor is reset, prepared and switched to
								// ACQUIRING before the scanset is handled.
								if (m_mapQQProcessors[sType] != null) {
									m_mapQQProcessors[sType].Reset(false);
									m_mapQQProcessors[sType].PrepareForAcquire(Guid.Empty);
									m_mapQQProcessors[sType].ChangeDPAState(DPAStatus.ACQUIRING);
								}
							}
						}
					}
					int iBuffered = 0;
					bool bDispose = false;
					// Only the expected next scanset number is processed. If m_iLastScanset is 5
					// and scanset 7 arrives, ProcessAppendScanset is skipped and the counter stays
					// at 5, but scanset 7 is still pushed below.
					if (m_iLastScanset == iScansetNum) {
						if (scanset != null) {
							m_dLastScansetTimestamp = scanset.timeStamp;
						}
						Scanset old = scanset;
						scanset = ProcessAppendScanset(sd, scanset, iScansetNum);
						bDispose = !ReferenceEquals(scanset, old); //If this is a different scanset to the one that the instance handed in we Dispose it on return.

						// On the first scanset the mirror's name is brought in line with this
						// node's current file name.
						if (iScansetNum == 0 && VData.SaveToLSC && ((ulong)OutputType & (ulong)DataType.LSC) == (ulong)DataType.LSC && m_sdLSCFile != null) {
							m_sdLSCFile.FileName = FileName;
						}
					}
					// Records this arrival. (index + 1) & CIRCBUFSIZE is the oldest slot, so index
					// 63 is paired with slot 0, and the index then wraps the same way.
					m_dtBuffer[m_dtBufferIndex] = DateTime.Now;
                    
					double dMSec = (m_dtBuffer[m_dtBufferIndex] - m_dtBuffer[(m_dtBufferIndex + 1) & CIRCBUFSIZE]).TotalMilliseconds;
					m_dtBufferIndex = ++m_dtBufferIndex & CIRCBUFSIZE;
					if (dMSec != 0) {
						double dHz = ((iScansetNum < CIRCBUFSIZE ? 20 : iScansetNum) * 1000) / dMSec;
					}
					if (m_iLastScanset == iScansetNum) {
						m_iLastScanset++;
					}
					// Setting ACQUIRING on scanset 0 makes the Status setter start this node's
					// sink on each source pipeline.
					if (iScansetNum == 0) {
						Status = DPAStatus.ACQUIRING;
					}
					// Waiting GetScanSet calls are woken, the scanset is pushed on and mirrored,
					// and a replacement produced by ProcessAppendScanset is disposed. The caller's
					// scanset is left to the caller.
					if (iBuffered > 0 || scanset != null) {
						m_mresNewData.Set();
						m_pipeline.Push(scanset, iScansetNum, false);
						if (VData.SaveToLSC && m_sdLSCFile != null) {
							m_sdLSCFile.OnAppendScanSet(this, scanset, iScansetNum);
						}
						if (bDispose) {
							scanset.Dispose();
						}
					}
				}
			} catch (Exception e) {
				// Exceptions from reflected or wrapped calls carry the real cause inside, so it is
				// logged first.
				if (e.InnerException != null) {
					Tracer.Exception(e.InnerException, true, false);
				}
				Tracer.Exception(e);
			}
		}
		public virtual void OnNoMoreScansets(SpectralData sd, int iNumScansets) {
			try {
				if (!m_bDataLoaded && !Ignore) {
					// The subclass decides whether the data is complete. If not, the node stays
					// incomplete, but waiters are still woken and viewers told.
					if (ProcessNoMoreScansets(sd, iNumScansets)) {
                        m_bDataLoaded = true;
                        m_pipeline.Complete();
                        if (NoMoreScansets != null)
                        {
                            NoMoreScansets(this);
                        }
                        if (VData.SaveToLSC && m_sdLSCFile != null)
                        {
                            m_sdLSCFile.OnNoMoreScansets(this, iNumScansets);
                        }
                        var dSec = ((DateTime.Now - m_dtStart).TotalMilliseconds);
                        // Logged rate, in scansets per second. 1000 scansets in 2000 ms give 1000
                        // * 1000 / 2000 = 500. Fewer than CIRCBUFSIZE scansets are counted as 20,
                        // so 10 scansets in 500 ms give 40.
                        double dHz = dSec == 0 ? 999999 : (((m_iLastScanset < CIRCBUFSIZE ? 20 : m_iLastScanset) * 1000) / dSec);
                        if (!m_bNoLog)
                        {
                            Tracer.Info(UniqueId + " Stop appending to " + GetType().FullName + " for " + FileName + ":" + iNumScansets.ToString() + " processed in " + string.Format("{0:f3}ms @ {1:f2}Hz ", dSec, dHz));
                        }
                        m_bDataLoaded = true;
                        // A node that is saving keeps that state instead of going idle.
                        if (Status != DPAStatus.SAVING) {
                            Status = DPAStatus.IDLE;
                        }
                    }
					m_mresNewData.Set();
					UpdateChartDisplay(iNumScansets, true);
				}

			} catch (Exception e) {
				Tracer.Exception(e);
			}
		}
		public virtual void OnSnapshotChanged(Guid _clientGuid, bool _snapshotSuccess, string _snapshotFilename) {
			try {
				ChartSnapshotChanged(_clientGuid, _snapshotSuccess, _snapshotFilename);
			} catch (Exception e) {
				Tracer.Exception(e);
			}
		}

		/// <summary>
		/// Prevents anything from invoking the OnClose event, used when the FilxeOpen event is creating an object and may invoke them.
		/// </summary>
		public bool AllowClose { get; set; }
		/// <summary>
		/// Object has finished acquire of data and now owns it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        public virtual void OnClose(object sender, EventArgs e) {
			try {
				if (AllowClose)
                {
					// A close is deferred while a remote viewer is connected and the sender is
					// neither a SpectralData nor the remote access itself. m_bClosePending is then
					// set, and the viewer's disconnect closes the node. Configure enables
					// AllowClose.
					if(m_rca != null && !typeof(SpectralData).IsInstanceOfType(sender) && m_rca.IsConnected && !ReferenceEquals(m_rca, sender))
                    {
						m_bClosePending = true;
					}
                    else
                    {
						Status = DPAStatus.IDLE;
						Dispose();
					}
				}

			}
            catch(Exception ex)
            {
				Tracer.Exception(ex);
			}
		}

		public virtual string MassOfInterest(int iFlavour) {
			// The base ignores the flavour and always answers VData.Mass.
			return VData.Mass;
		}
		public string MassOfInterest() {
			return VData.Mass;
		}

		public virtual Scanset GetScanSet(int iScanset, string sMass, ref int iType) {
			// Creates a cancel event that is never set, so this overload waits until the data
			// arrives or the node closes.
			ManualResetEvent mreCancel = new ManualResetEvent(false);
			return GetScanSet(iScanset, sMass, mreCancel, false, ref iType);
		}
		public virtual Scanset GetScanSet(int iScanset, string sMass, ManualResetEvent mreCancelGet, ref int iType) {
			return GetScanSet(iScanset, sMass, mreCancelGet, false, ref iType);
		}
		public virtual Scanset GetScanSet(int iScanset, string sMass, ManualResetEvent mreCancelGet, bool bUnderlying, ref int iType) {
			Scanset ssResult = null;
			try {
				// A node with an LSC mirror answers from the mirror, unless the underlying data is
				// requested explicitly.
				if (!bUnderlying && VData.SaveToLSC && m_sdLSCFile != null) {
					ssResult = m_sdLSCFile.GetScanSet(iScanset, sMass, ref iType);
				} else {
					SpectralData sd;
					// Passthrough nodes, and nodes asked for underlying data that are not data
					// files, fetch from their primary source with their own mass. An underlying
					// request returns that result without further processing.
					if ((m_bPassthrough || (bUnderlying && !supportsDataFileInterface)) && (sd = PrimaryDataSource) != null) {
						ssResult = sd.GetScanSet(iScanset, MassOfInterest(), mreCancelGet, bUnderlying, ref iType);
						if (bUnderlying) {
							return ssResult;
						}
					} else {
						//Wait for the scanset to arrive
						while (!m_bDataLoaded && iScanset >= m_iLastScanset) {
							if (mreCancelGet.WaitOne(0)) {
								return null;
							}
							m_mresNewData.Reset();
							m_mresNewData.WaitOne(50);
							if (m_evtClose.WaitOne(0)) {
								throw new Exception("SpectralData object closing.") { Data = { { "Code", 2097154 } } };
							}
						}
						// Valid indices run from 0 to m_iLastScanset inclusive. Any exception is
						// logged and null is returned.
						if (iScanset < 0 || iScanset > m_iLastScanset) {
							throw new Exception("Index out of bounds: Index = " + iScanset.ToString() + ", Min=0, Max=" + m_iLastScanset.ToString()) { Data = { { "Code", 2097153 } } };
						}
					}
					// The base ProcessGetScanSet replaces the result with the mirror's copy when a
					// mirror exists and otherwise passes it through. The scanset is then stamped
					// with the requested mass.
					ssResult = ProcessGetScanSet(ssResult, sMass, iScanset, ref iType);
					if (ssResult != null) {
						ssResult.mass = sMass;
					}
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return ssResult;
		}

		public virtual bool GetParameterValue(string sValueId, string sMass, int iScanset, out uint uValue) {
			bool bResult = false;
			uValue = 0;
			try {
				SpectralData sd;
				// Lookup order is VData, where "{null}" marks a missing key, then the primary
				// source, then m_settingsData. A value that is present in VData but unparsable
				// returns false without trying the fallbacks.
				string sValue = VData.GetConfigValue(sValueId, "{null}", 1);
				if (sValue != "{null}") {
					bResult = uint.TryParse(sValue, out uValue);
				} else if ((sd = PrimaryDataSource) != null) {
					bResult = sd.GetParameterValue(sValueId, sMass, iScanset, out uValue);
				} else if (m_settingsData != null) {
					// uint.MaxValue marks a missing entry, so a stored value of uint.MaxValue also
					// reads as missing.
					bResult = (uValue = m_settingsData.ReadUInt32(sValueId, uint.MaxValue)) != uint.MaxValue;
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return bResult;
		}
		public virtual bool GetParameterValue(string sValueId, string sMass, int iScanset, out int iValue) {
			bool bResult = false;
			iValue = 0;
			try {
				SpectralData sd;
				string sValue = VData.GetConfigValue(sValueId, "{null}", 1);
				if (sValue != "{null}") {
					bResult = int.TryParse(sValue, out iValue);
				} else if ((sd = PrimaryDataSource) != null) {
					bResult = sd.GetParameterValue(sValueId, sMass, iScanset, out iValue);
				} else if (m_settingsData != null) {
					// int.MinValue serves as the missing marker here.
					bResult = (iValue = m_settingsData.ReadInt32(sValueId, int.MinValue)) != int.MinValue;
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return bResult;
		}
		public virtual bool GetParameterValue(string sValueId, string sMass, int iScanset, SizeF szImage, out object objValue) {
			bool bResult = false;
			objValue = null;
			try {
				SpectralData sd;
				// The two image ids render the node's chart off screen, at the requested size or
				// else 1024x768, with the active regions of interest, in MDGC mode for the second
				// id. The resulting Image is returned in objValue and the caller must dispose it.
				if (sValueId == "paramGraphImagePath" || sValueId == "paramGraphMDGCImagePath") {
					TOFDSChart chart = new TOFDSChart();
					if (szImage.Width > 0f && szImage.Height > 0f) {
						chart.Size = new Size((int)szImage.Width, (int)szImage.Height);
					} else {
						chart.Size = new Size(1024, 768);
					}
					chart.AddPointSource(this, GetChartFlavours()[0], CreateChartGCxGCSettings(this, null));
					chart.Annotations = ActiveRegionsOfInterest;
					if (sValueId == "paramGraphMDGCImagePath") {
						chart.DisplayMode = TOFDSChart.ChartDisplayModes.MDGC;
					}
					chart.NewScansetData();
					objValue = chart.CopyChartImage(false, chart.Size.Width, chart.Size.Height, true);
					chart.RemoveAllPointSources();
					chart.Dispose();
					bResult = true;
				} else {
					sd = PrimaryDataSource;
					// Other ids ask the primary source first, then VData, then the settings store,
					// where "n/a" marks a missing entry.
					if (sd == null || !(bResult = sd.GetParameterValue(sValueId, sMass, iScanset, szImage, out objValue))) {
						string sValue = VData.GetConfigValue(sValueId, "{null}", 1);
						if (sValue != "{null}") {
							bResult = true;
							objValue = sValue;
						} else if (sd != null) {
							bResult = sd.GetParameterValue(sValueId, sMass, iScanset, szImage, out objValue);
						} else if (m_settingsData != null) {
							bResult = (sValue = m_settingsData.ReadString(sValueId, "n/a")) != "n/a";
							if (bResult) {
								objValue = sValue;
							}
						}
					}
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return bResult;
		}
		public virtual bool GetParameterValue(string sValueId, string sMass, int iScanset, out string sValue) {
			bool bResult = false;
			sValue = "";
			try {
				SpectralData sd;
				// The image id renders a 1024x768 chart into a new temporary PNG and returns a
				// file URL with forward slashes. The result is true even when no image was
				// produced, in which case sValue stays empty.
				if (sValueId == "paramGraphImagePath") {
					TOFDSChart chart = new TOFDSChart() { Size = new Size(1024, 768) };
					chart.AddPointSource(this, GetChartFlavours()[0]);
					chart.NewScansetData();
					Image img = chart.CopyChartImage(false, 1024, 768, false);
					chart.RemoveAllPointSources();
					chart.Dispose();
					if (img != null) {
						sValue = Preferences.TempSuffixedFileName("png");
						using (FileStream fs = new FileStream(sValue, FileMode.CreateNew, FileAccess.Write, FileShare.None)) {
							img.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
						}
						sValue = "file://" + sValue.Replace("\\", "/");
						bResult = true;
						img.Dispose();
					}
					bResult = true;
				} else {
					string sConfig = VData.GetConfigValue(sValueId, "{null}", 1);
					if (sConfig != "{null}") {
						sValue = sConfig;
						bResult = true;
					} else if ((sd = PrimaryDataSource) != null) {
						bResult = sd.GetParameterValue(sValueId, sMass, iScanset, out sValue);
					} else if (m_settingsData != null) {
						bResult = (sValue = m_settingsData.ReadString(sValueId, "n/a")) != "n/a";
					}
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return bResult;
		}
		public virtual bool GetParameterValue(string sValueId, string sMass, int iScanset, out double dValue) {
			bool bResult = false;
			dValue = 0.0;
			try {
				SpectralData sd;
				string sValue = VData.GetConfigValue(sValueId, "{null}", 1);
				if (sValue != "{null}") {
					bResult = double.TryParse(sValue, out dValue);
				} else if ((sd = PrimaryDataSource) != null) {
					bResult = sd.GetParameterValue(sValueId, sMass, iScanset, out dValue);
				} else if (m_settingsData != null) {
					// double.MinValue serves as the missing marker here.
					bResult = (dValue = m_settingsData.ReadDouble(sValueId, double.MinValue)) != double.MinValue;
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return bResult;
		}

		public virtual void Reset(bool bResetSources) {
			// Both pipelines are always reset. With bResetSources the count, loaded flag and chart
			// are cleared too, and each source resets this node's sink so it can be fed again from
			// the start.
			if (m_cachePipeline != null) {
				m_cachePipeline.Reset();
			}
			if (m_pipeline != null) {
				m_pipeline.Reset();
			}
			if (bResetSources) {
				m_iLastScanset = 0;
				m_bDataLoaded = false;
				lock (m_objChartLock) {
					if (m_cdChartData != null) {
						m_cdChartData.Dispose();
					}
					m_cdChartData = new ChartData();
				}
				if (m_lstDataSources != null) {
					for (int i = 0; i < m_lstDataSources.Count; i++) {
						if (m_lstDataSources[i] != null) {
							m_lstDataSources[i].m_pipeline.Reset(UniqueId);
						}
					}
				}
			}
			// The reset is passed recursively to every listener with the same flag, so this needs
			// the listener list created by Configure.
			for (int i = 0; i < m_lstDataListeners.Count; i++) {
				if (m_lstDataListeners[i] != null) {
					m_lstDataListeners[i].Reset(bResetSources);
				}
			}
		}

		public virtual Scanset ProcessGetScanSet(Scanset ss, string sMass, int iScanset, ref int iType) {
			// A mirror holds the stored scansets, so it supplies the result. Otherwise the scanset
			// is returned unchanged.
			if (m_sdLSCFile != null) {
				ss = m_sdLSCFile.GetScanSet(iScanset, sMass, ref iType);
			}
			return ss;
		}

		/// <summary>
		/// Finds or registers the chart flag for the supplied message.
		/// </summary>
		/// <returns>The flag key or 0 if there is no message</returns>
		protected int FindChartFlag(FlagTypes ft, string msg) {
			int iFlag = 0;
			// An empty message gives 0, meaning no flag. Flag ids are assigned in order from 1, so
			// with two flags stored a new message gets 3. This does not lock, and
			// ProcessAppendScanset calls it while holding m_objChartLock.
			if (!string.IsNullOrEmpty(msg)) {
				if (m_cdChartData.mapFlags != null) {
					foreach (int iKey in m_cdChartData.mapFlags.Keys) {
						if (m_cdChartData.mapFlags[iKey].Key == ft && m_cdChartData.mapFlags[iKey].Value == msg) {
							iFlag = iKey;
							break;
						}
					}
					if (iFlag == 0) {
						iFlag = m_cdChartData.mapFlags.Count + 1;
						m_cdChartData.mapFlags.Add(iFlag, new KeyValuePair<FlagTypes, string>(ft, msg));
					}
				} else {
					iFlag = 1;
					m_cdChartData.mapFlags = new Dictionary<int, KeyValuePair<FlagTypes, string>>();
					m_cdChartData.mapFlags.Add(iFlag, new KeyValuePair<FlagTypes, string>(ft, msg));
				}
			}
			return iFlag;
		}

		public virtual bool CanProcessOffline {
			get {
				return false;
			}
		}
		public virtual void ProcessOffline(object sd) {
		}
		public virtual Scanset ProcessAppendScanset(SpectralData sd, Scanset scanset, int iScansetNum) {
			Scanset ssResult = scanset;
			try {
				// A TIC point is added only when something can display it, a remote chart or at
				// least one listener. An error message takes priority over a warning for the
				// point's flag.
				if (scanset != null && (m_rca != null || m_lstDataListeners.Count != 0)) {
					lock (m_objChartLock) {
						int iFlag = FindChartFlag(FlagTypes.ERROR, scanset.Error);
						if (iFlag == 0) {
							iFlag = FindChartFlag(FlagTypes.WARNING, scanset.Warning);
						}
						if (m_cdChartData != null) {
							m_cdChartData.Add(scanset.timeStamp, scanset.intensityTIC, iFlag);
						}
					}
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return ssResult;
		}
		public virtual bool ProcessNoMoreScansets(SpectralData sd, int iNumScansets) {
			// The base treats every end-of-data signal as completion.
			return true;
		}
		public virtual Scanset PipeGetScanSet(int iScanset, string sMass, ref int iType) {
			return GetScanSet(iScanset, sMass, ref iType);
		}
		public virtual void PipeAppendScanSet(SpectralData sd, Scanset scanset, int iNum) {
			OnAppendScanSet(sd, scanset, iNum);
		}

		private List<VolatileData> FindAllSiblings(Type t, SpectralData sd, List<VolatileData> listAllCalibs) {
			// Exact type match only, so subclasses of t are not collected. The search then runs
			// depth first over all non-null listeners.
			if (sd.GetType() == t) {
				listAllCalibs.Add(sd.Method);
			}
			foreach (SpectralData sdListener in sd.m_lstDataListeners) {
				if (sdListener != null) {
					listAllCalibs = FindAllSiblings(t, sdListener, listAllCalibs);
				}
			}
			return listAllCalibs;
		}
		protected List<VolatileData> FindAllSiblings(Type t) {
			List<VolatileData> lstResult = new List<VolatileData>();
			SpectralData sd = this;
			// The search starts from the root of the source chain, so it reaches the whole tree.
			while (sd.PrimaryDataSource != null) {
				sd = sd.PrimaryDataSource;
			}
			lstResult = FindAllSiblings(t, sd, lstResult);
			return lstResult;
		}

		private string HRSettings() {
			string sResult = "";
			try {
				// Builds a section header from the registered name, followed by the assembly's
				// full name split at commas. "Name, Culture=neutral, PublicKeyToken=null" becomes
				// the lines "Module=Name", "Culture=neutral" and "PublicKeyToken=null".
				sResult = sResult + "[" + Preferences.GetStaticElement(GetType().FullName).humanReadableSectionName + "]\r\n";
				string[] arrParts = GetType().Assembly.FullName.Split(new char[] { ',' });
				sResult = sResult + "Module=" + arrParts[0].Trim() + "\r\n";
				for (int i = 1; i < arrParts.Length; i++) {
					sResult = sResult + arrParts[i].Trim() + "\r\n";
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return sResult;
		}
		public virtual string BuildPDString(out string SMString) {
			string sResult = "";
			SMString = "";
			try {
				SpectralData sd;
				// The method block comes from the root of the chain. Since each level appends its
				// own HRSettings section, the result lists the sections from the root down to this
				// node.
				if ((sd = PrimaryDataSource) != null) {
					sResult = sd.BuildPDString(out SMString);
				} else {
					// The root uses the host's method info when available and falls back to a bare
					// name entry.
					if (InstanceMethod != null) {
						sResult = InstanceMethod.MethodInfo();
					}
					if (string.IsNullOrEmpty(sResult)) {
						sResult = "[TOF-DS Method]\r\nName=" + VData.MethodName + "\r\n";
					} else {
						sResult = "[TOF-DS Method]\r\n" + sResult;
					}
				}
				if (!string.IsNullOrEmpty(sResult)) {
					sResult += "\r\n";
				}
				// Embedded null characters are stripped before the settings section is appended.
				sResult = sResult.Replace("\0", string.Empty);
				sResult += HRSettings();
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return sResult;
		}
		public virtual string ReadMDString() {
			string sResult = "";
			try {
				SpectralData sd;
				if ((sd = PrimaryDataSource) != null) {
					// Recurses to the root, whose base version returns an empty string.
					sResult = sd.ReadMDString();
				}
			} catch (Exception e) {
				Tracer.Exception(e);
			}
			return sResult;
		}

		#region Instrument
		/// <summary>
		/// Neutral instrument defaults for processing nodes: locking succeeds, no lock is owned,
		/// there is no overlapped mode and no simulation, and sample prep reports success.
		/// Instrument-driving subclasses override them.
		/// </summary>
		public virtual bool InstrumentLock() {
			return true;
		}
		public virtual bool InstrumentOwnLock {
			get {
				return false;
			}
		}
		public virtual bool InstrumentNotOwnLock {
			get {
				return true;
			}
		}
		public virtual bool InstrumentOverlappedMode {
			get {
				return false;
			}
		}
		public virtual InstrumentStatusChangedEventArgs InstrumentStatusArgs {
			get {
				// Built from the virtual properties, so overriding those is enough to change the
				// reported status.
				return new InstrumentStatusChangedEventArgs(GetType().FullName, Status) {
					Overlapped = InstrumentOverlappedMode,
					Simulation = InstrumentSimulated,
					Message = StatusMessage
				};
			}
		}
		public virtual bool InstrumentKeepAlive(string sKey) {
			return false;
		}
		public virtual bool InstrumentNextSampleAfterContinue(string sKey) {
			return false;
		}
		public static InstrumentCategories InstrumentCategory {
			get {
				return InstrumentCategories.NONE;
			}
		}
		public virtual bool InstrumentSimulated {
			get {
				return false;
			}
		}
		public virtual void InstrumentClose() {
		}
		public virtual void InstrumentUnlock() {
		}
		public virtual void InstrumentInitialize() {
		}
		public virtual string InstrumentDataStreamAddress() {
			return "Instrument:Instrument";
		}
		public virtual void InstrumentStateChange(int iInstrumentType, int newState) {
		}
		public virtual bool InstrumentSamplePrep(VolatileData vdMethod, ref DateTime expectedStart, Guid samInstId, bool bSingle, Guid _sequenceID, int _itemID, ref PrepRunStatus _PrepRunStatus, ref object _PrepMethod) {
			return true;
		}
		public virtual void InstrumentStopSamplePrep(Guid id) {
		}
		public virtual void InstrumentSequenceQueueComplete() {
		}
		public virtual void InstrumentUploadMethod(VolatileData _data) {
		}
		#endregion Instrument

		#region Static definitions
		/// <summary>
		/// Static defaults for the class-level interface. A subclass supplies its own statics with
		/// the same names, and the base answers empty, zero or null.
		/// </summary>
		public static List<string> CustomStatusPanels {
			get {
				return new List<string>();
			}
		}
		public static Control CreateCustomPanel(string sStatusPanel) {
			return null;
		}
		public static List<string> DefaultCustomStatus {
			get {
				return new List<string>();
			}
		}
		public static MethodDefinition[] DefaultMethods(string sFile) {
			return null;
		}
		public static MethodDefinition MethodFromFile(string sPath) {
			return null;
		}
		public static VolatileData MethodFromPD(string sPD01) {
			// Returns whatever the static NewMethod gives, which in the base is null.
			return NewMethod(null);
		}
		public static MenuStrip DPAMenu {
			get {
				return null;
			}
		}
		public static Control InstrumentConnectionSetup(Form parent) {
			return null;
		}
		public static Control InstrumentStatusBar(object sender) {
			return null;
		}
		public static bool ColumnDef(string sField, ColumnFieldDef cfd, VolatileData vd) {
			return false;
		}
		public static ISample[] MethodProcessField(IntPtr parentHandle, string sField, object args, ISample[] arrSamples) {
			return arrSamples;
		}
		public static string DataStoreValue(object objData, string sVar) {
			// objData must be a VolatileData. A missing variable gives an empty string.
			return ((VolatileData)objData).GetConfigValue(sVar, "", 1);
		}
		public static int StatusPages {
			get {
				return 0;
			}
		}
		public static Control StatusPage(int iPage, ref string sCaption) {
			sCaption = "";
			return null;
		}
		public static int ConfigPages {
			get {
				return 0;
			}
		}
		public static Control ConfigPage(List<Control> pred, Dictionary<int, List<RegionOfInterest>> rois, int _multiIndex, object objVData, int iPage, bool method, ref string sCaption) {
			sCaption = "";
			return null;
		}
		public static DataType InputType {
			get {
				return DataType.SPECTRUM;
			}
		}
		public static DataType QueryOutputType(DataType dtInput) {
			return DataType.SPECTRUM;
		}
		public virtual DataType OutputType {
			get {
				return DataType.SPECTRUM;
			}
		}
		public static Bitmap DPAIcon {
			get {
				return null;
			}
		}
		public static Bitmap[] AnimationIcons {
			get {
				// One-element array holding the base DPAIcon, which is null.
				return new Bitmap[] { DPAIcon };
			}
		}
		public static List<string> ValidateMethod(Dictionary<VolatileData, List<int>> _methodData, ComponentValidationData[] _componentData, VolatileData _lastRunningSample, bool _methodFlag) {
			return null;
		}
		public static VolatileData LoadMethod(VolatileData objOldVData, BinaryReader archive, string description) {
			return null;
		}
		public static void SaveMethod(VolatileData objVData, BinaryWriter archive, ref string sDescription) {
			sDescription = "";
		}
		public static VolatileData NewMethod(VolatileData objOldVData) {
			return null;
		}
		public static VolatileData CombinedMethod(VolatileData objOldVData) {
			return null;
		}
		#endregion Static definitions

		public virtual string Comment { get; set; }
		public virtual VolatileData Method {
			get {
				// The base logs a "Pure virtual function call" exception and returns null, so
				// concrete classes must override Method.
				Tracer.Exception(new Exception("Pure virtual function call"), true, false);
				return null;
			}
			set {
				Tracer.Exception(new Exception("Pure virtual function call"), true, false);
			}
		}
		public virtual string StatusMessage {
			get {
				return string.Empty;
			}
		}
		public virtual void UpdateStatus() {
		}
		public DPAStatus Status {
			get {
				return m_currentStatus;
			}
			set {
				// Old and new states are compared with the BUSY bit masked out, so moving from
				// ACQUIRING to ACQUIRING|BUSY raises nothing unless a new subscriber has forced an
				// event.
				DPAStatus dsOld = m_currentStatus & ~DPAStatus.BUSY;
				m_currentStatus = value;
				if (m_bForceStatusEvent || dsOld != (m_currentStatus & ~DPAStatus.BUSY)) {
					DPAStatus dsNew = m_currentStatus & ~DPAStatus.BUSY;
					if (dsNew != DPAStatus.STOPPED) {
						// Entering ACQUIRING starts this node's sink on every non-null source
						// pipeline.
						if (dsNew == DPAStatus.ACQUIRING && m_lstDataSources != null) {
							foreach (SpectralData sd in m_lstDataSources) {
								if (sd != null) {
									sd.m_pipeline.Start(UniqueId);
								}
							}
						}
					} else if (dsOld == DPAStatus.ACQUIRING && m_lstDataSources != null) {
						foreach (SpectralData sd in m_lstDataSources) {
							if (sd != null) {
								sd.m_pipeline.Complete(UniqueId);
								m_pipeline.Complete();
								if (NoMoreScansets != null) {
									NoMoreScansets(this);
								}
							}
						}
					}
					// The force flag is cleared and subscribers are told after the pipeline
					// changes have been made.
					m_bForceStatusEvent = false;
					if (IntStatusChange != null) {
						IntStatusChange(this, new EventArgs());
					}
				}
			}
		}
		public virtual void ChangeDPAState(DPAStatus newState) {
			Status = newState;
		}
		public virtual void AddCrossLink(SpectralData sdLink) {
		}
		public static void SelectHotSpot(Form parent, IChartDataSource cds, int iFlavour, object objData) {
		}
		public static RectangleF HotSpotDragRange(Form parent, IChartDataSource cds, int iFlavour, object objData, ref string sbHint) {
			sbHint.Remove(0, sbHint.Length);
			return new RectangleF(0f, 0f, 0f, 0f);
		}
		public static ReportParam[] ReportDataTables {
			get {
				return new ReportParam[0];
			}
		}
		public static ReportParam[] ReportParameters {
			get {
				return new ReportParam[] {
					new ReportParam("paramGraphImagePath", "System.Drawing.Image", "Graph Image"),
					new ReportParam("param_SNRChart", "System.Drawing.Image", "SNR Chart"),
					new ReportParam("param_SignalRangeFrom", "System.String", "Signal Range From"),
					new ReportParam("param_SignalRangeTo", "System.String", "Signal Range To"),
					new ReportParam("param_NoiseRangeFrom", "System.String", "Noise Range From"),
					new ReportParam("param_NoiseRangeTo", "System.String", "Noise Range To "),
					new ReportParam("param_SignalHeight", "System.String", "Signal Height"),
					new ReportParam("param_MaxNoise", "System.String", "Max Noise"),
					new ReportParam("param_MinNoise", "System.String", "Min Noise"),
					new ReportParam("param_NoisePoints", "System.String", "Noise Points"),
					new ReportParam("param_AverageNoise", "System.String", "Average Noise"),
					new ReportParam("param_CorrectedSignal", "System.String", "Corrected Signal"),
					new ReportParam("param_RMSNoise", "System.String", "RMS Noise"),
					new ReportParam("param_RMSSUponN", "System.String", "RMS S Upon N"),
					new ReportParam("param_PkNoises", "System.String", "Pk Noises"),
					new ReportParam("param_PkSUponN", "System.String", "Pk S Upon N")
				};
			}
		}
		public virtual bool FillDataTable(string sName, ReportFileDescription repDesc, List<KeyValuePair<string, SizeF>> imageSizes, ref DataTable table, ref List<Image> images, ISample _sample, Dictionary<Guid, string> _methodDescriptions) {
			// Delegates up the chain, so the root's base version returns false.
			return PrimaryDataSource != null && PrimaryDataSource.FillDataTable(sName, repDesc, imageSizes, ref table, ref images, _sample, _methodDescriptions);
		}
		public void CreateReport(string sReport, ref Dictionary<string, DataTable> paramTables, ref Dictionary<string, object> paramValues, ref List<Image> images, ref string sPreFilter) {
			// Calls a public CreateReport on the host by reflection and needs m_objInstance to be
			// set. The ref arguments are read back from aParams because reflection writes by-ref
			// results into the argument array.
			MethodInfo mi = m_objInstance.GetType().GetMethod("CreateReport");
			if (mi != null) {
				object[] aParams = { this, sReport, paramTables, paramValues, images, sPreFilter };
				mi.Invoke(m_objInstance, aParams);
				paramTables = (Dictionary<string, DataTable>)aParams[2];
				paramValues = (Dictionary<string, object>)aParams[3];
				images = (List<Image>)aParams[4];
				sPreFilter = aParams[5].ToString();
			}
		}

        public virtual int GetMassFlavour(string sMass, bool bSpectrum)
        {
            if(bSpectrum)
            {
                return 1; //Flavor 1 is always assumed to contain spectra when it appears
            }
            return 0;
        }

		/// <summary>
		/// Return the MSD class Description name - this is the name displayed to the user
		/// in the GlobalPreferences Class dropdown.
		/// Normally implemented as a STATIC or dynamically at compile time and returned with a
		/// call to GetRuntimeField();
		/// </summary>
		public string description {
			get {
				// Reads a public static "Description" field of the concrete type and falls back to
				// the type name.
				string sResult = GetType().Name;
				var fieldInfo = GetType().GetField("Description");
				if (fieldInfo != null) {
					sResult = Convert.ToString(fieldInfo.GetValue(null));
				}
				return sResult;
			}
		}
		public bool supportsDataProcessingInterface {
			get {
				// The supports flags read public static fields by name. The lookup does not use
				// FlattenHierarchy, so only a field declared on the concrete type itself is found,
				// and the flag is false otherwise.
				bool bResult = false;
				var fieldInfo = GetType().GetField("supportsDataProcessingInterface");
				if (fieldInfo != null) {
					bResult = Convert.ToBoolean(fieldInfo.GetValue(null));
				}
				return bResult;
			}
		}
		public bool supportsDataFileInterface {
			get {
				bool bResult = false;
				var fieldInfo = GetType().GetField("supportsDataFileInterface");
				if (fieldInfo != null) {
					bResult = Convert.ToBoolean(fieldInfo.GetValue(null));
				}
				return bResult;
			}
		}
		public bool supportsDataConversionInterface {
			get {
				bool bResult = false;
				var fieldInfo = GetType().GetField("supportsDataConversionInterface");
				if (fieldInfo != null) {
					bResult = Convert.ToBoolean(fieldInfo.GetValue(null));
				}
				return bResult;
			}
		}
		public bool supportsSaveAsLSC {
			get {
				bool bResult = false;
				var fieldInfo = GetType().GetField("supportsSaveAsLSC");
				if (fieldInfo != null) {
					bResult = Convert.ToBoolean(fieldInfo.GetValue(null));
				}
				return bResult;
			}
		}
		public bool supportsQualQuantInterface {
			get {
				bool bResult = false;
				var fieldInfo = GetType().GetField("supportsQualQuantInterface");
				if (fieldInfo != null) {
					bResult = Convert.ToBoolean(fieldInfo.GetValue(null));
				}
				return bResult;
			}
		}
		public string humanReadableSectionName {
			get {
				string sResult = "";
				var fieldInfo = GetType().GetField("humanReadableSectionName");
				if (fieldInfo != null) {
					sResult = Convert.ToString(fieldInfo.GetValue(null));
				}
				return sResult;
			}
		}
		public string fileExtension {
			get {
				// Defaults to "lsc" when the concrete type declares no fileExtension field.
				string sResult = "lsc";
				var fieldInfo = GetType().GetField("fileExtension");
				if (fieldInfo != null) {
					sResult = Convert.ToString(fieldInfo.GetValue(null));
				}
				return sResult;
			}
		}
		public string fileDescription {
			get {
				// Defaults to the type name followed by " Files".
				string sResult = GetType().Name + " Files";
				var fieldInfo = GetType().GetField("fileDescription");
				if (fieldInfo != null) {
					sResult = Convert.ToString(fieldInfo.GetValue(null));
				}
				return sResult;
			}
		}
		public virtual double MeasurementLength {
			get {
				// Recurses to the root, whose value is its last scanset timestamp.
				if (PrimaryDataSource != null) {
					return PrimaryDataSource.MeasurementLength;
				}
				return m_dLastScansetTimestamp;
			}
		}
		public virtual bool IsComplete {
			get {
				return m_bDataLoaded;
			}
		}
		public SpectralData PrimaryDataSource
		{
			get {
				SpectralData sdReturn = null;
				// First non-null source, or null when there is none or Configure has not yet
				// created the list.
				if (m_lstDataSources != null && m_lstDataSources.Count > 0) {
					for (int i = 0; i < m_lstDataSources.Count; i++) {
						if (m_lstDataSources[i] != null) {
							sdReturn = m_lstDataSources[i];
							break;
						}
					}
				}
				return sdReturn;
			}
		}
		public virtual string FileName {
			get { 
				// Listeners report their source's name, so the whole chain shares one file name.
				SpectralData sd = this.PrimaryDataSource;
				if (sd != null) {
					return sd.FileName;
				}
				return m_sFileName;
			}
			set {
				// The value is replaced by the source's name when there is a source. A trailing
				// ".lsc" or ".hdr" is then removed in any case, so "run1.LSC" becomes "run1". The
				// value must not be null.
				m_sFileName = value;
				SpectralData sd = this.PrimaryDataSource;
				if (sd != null) {
					m_sFileName = sd.FileName;
				}
				if (m_sFileName.EndsWith(".lsc", StringComparison.InvariantCultureIgnoreCase) || m_sFileName.EndsWith(".hdr", StringComparison.InvariantCultureIgnoreCase)) {
					m_sFileName = m_sFileName.Substring(0, m_sFileName.Length - 4);
				}
			}
		}
		public virtual SampleType SampleType {
			// Stored on VData, so it needs a concrete VData.
			get { return this.VData.SampleType; }
			set { 
				VData.SampleType = value; 
			}
		}

		public bool SuppressCompleteEvent {
			get {
				// False when there is no remote access.
				return m_rca != null && m_rca.SuppressCompleteEvent;
			}
			set {
				if (m_rca != null) {
					m_rca.SuppressCompleteEvent = value;
				}
			}
		}
		/// <summary>
		/// Configure for production use
		/// </summary>
		/// <param name="sFileName"></param>
		public SpectralData(string sFileName) {
			// Every constructor first registers the instance in the diagnostic registry.
			IncActiveObjects();
			InitVariables(sFileName, SpectralDataProperties.NONE);
			Configure(sFileName, SpectralDataProperties.NONE);
		}

		/// <summary>
		/// Constructor to allow a different settings mechanism other than the method editor.
		/// Used only in calibration.
		/// </summary>
		/// <param name="sFileName"></param>
		/// <param name="tplData"></param>        
		public SpectralData(string sFileName, TOFParameterList tplData, SpectralDataProperties sdp) {
			IncActiveObjects();
			// InitVariables always receives NONE here. The sdp flags reach only Configure. The
			// alternative settings store is set before Configure so that parameter lookups can use
			// it.
			InitVariables(sFileName, SpectralDataProperties.NONE);
			m_settingsData = tplData;
			Configure(sFileName, sdp);
		}
		/// <summary>
		/// Configure for specialised cache or special purpose usage
		/// </summary>
		/// <param name="sFileName"></param>
		/// <param name="sdp"></param>
		public SpectralData(string sFileName, SpectralDataProperties sdp) {
			IncActiveObjects();
			InitVariables(sFileName, SpectralDataProperties.NONE);
			Configure(sFileName, sdp);
		}

		public SpectralData() {
			// Only registers the instance. Lists, pipelines and m_pScansets stay unset until a
			// caller runs Configure.
			IncActiveObjects();
		}

		/// <summary>
		/// Setup base variables before configure.
		/// </summary>
		/// <param name="sFileName"></param>
		/// <param name="sdp"></param>
		protected virtual void InitVariables(string sFileName, SpectralDataProperties sdp) {
		}

		public void Configure(string sFileName, SpectralDataProperties sdp) {
			try {
				// Enables OnClose for the node.
				AllowClose = true;
				sName = sFileName;
				// Keeps only the leaf name, then appends a UTC file time and replaces spaces.
				// "dir\my run" becomes "my_run_" followed by the file time.
				if (sName.IndexOf('\\') >= 0) {
					sName = sName.Substring(sName.LastIndexOf('\\') + 1);
				}
				sName = sName + "_" + DateTime.Now.ToFileTimeUtc();
				sName = sName.Replace(' ', '_');
				this.FileName = sFileName;
				m_bDataLoaded = false;
				m_currentStatus = DPAStatus.STOPPED; //This ensures we have no UI buzz but allows everything to initialise
				m_lstDataSources = new List<SpectralData>();
				m_lstDataListeners = new List<SpectralData>();
				// Only the address of these four bytes serves as the instance identifier, through
				// InteropNameHGString.
				m_pScansets = Marshal.AllocHGlobal(4);
				// The property flags are decoded into their separate fields.
				m_bNoLog = ((sdp & SpectralDataProperties.NOLOG) != SpectralDataProperties.NONE);
				m_bPassthrough = ((sdp & SpectralDataProperties.PASSTHROUGH) != SpectralDataProperties.NONE);
				m_bUseFileCache = ((sdp & SpectralDataProperties.NOFILECACHE) == SpectralDataProperties.NONE);
				m_bMethodDesignMode = ((sdp & SpectralDataProperties.METHODDESIGNER) != SpectralDataProperties.NONE);
				// The pipelines must exist before Initialize and before RemoteChartAccess, whose
				// constructor adds a sink on m_pipeline.
				m_pipeline = new ScansetPipeline(this, GetParentAll, PauseWhenCongested);
				if (m_bUseFileCache) {
					m_cachePipeline = new ScansetPipeline(this, GetParentAll, PauseWhenCongested);
				}
				if ((sdp & SpectralDataProperties.ACTIVE) != SpectralDataProperties.NONE) {
					Initialize();
				}
				m_bHideChart = ((sdp & SpectralDataProperties.CHARTHIDDEN) != SpectralDataProperties.NONE);
				// Unless the chart is hidden, the remote-access server is created. Its constructor
				// starts listening and blocks until the server is ready.
				if (!m_bHideChart) {
					Preferences.AccessAppRegistryKey("Sequencer\\Settings", delegate(RegistryKey settingsKey) {
						m_rca = new RemoteChartAccess(this);
						m_rca.Connected += OnChartListenerConnected;
						m_rca.Disconnected += OnChartListenerDisconnected;
						return;
				    });
				}
				// Any exception is logged inside Configure, so construction itself never fails.
				m_bForceSD02 = ((sdp & SpectralDataProperties.FORCESD02) != SpectralDataProperties.NONE);
				m_bForceSD03 = ((sdp & SpectralDataProperties.FORCESD03) != SpectralDataProperties.NONE);
				m_b32BitIndex = ((sdp & SpectralDataProperties.FORCE32ONLY) != SpectralDataProperties.NONE);
				m_bNoProt = ((sdp & SpectralDataProperties.NOPROT) != SpectralDataProperties.NONE);
			} catch (Exception e) {
				Tracer.Exception(e);
			}
		}

		public void Initialize() {
			//In a very crude way, lets build a unique id for this session of this object. It is used to 
			//instance shared memory in CalcularteSNR, LineSpectraChromatogram and ChromIon.
			m_sSig = "SpectralData" + this.InteropNameHGString;
		}

		private Guid guidKey;
		private void IncActiveObjects() {
			// Records the constructing call stack as file leaf, method name and line for each
			// frame, so PrintDiagnostics can show where live instances were created.
			string strStack = "";
			var stStack = new StackTrace(true).GetFrames();

			strStack = "";
			foreach (var sf in stStack)
			{
				string strFile = sf.GetFileName();
				if (!String.IsNullOrEmpty(strFile) && strFile.IndexOf("\\") >= 0) {
					strFile = strFile.Substring(strFile.LastIndexOf("\\") + 1);
				}
				strStack += strFile + ": " + sf.GetMethod().Name + " Line " + sf.GetFileLineNumber().ToString() + "\r\n";

			}
			// The mutex serialises the counter and registry with DecActiveObjects and
			// PrintDiagnostics.
			g_lockCounter.WaitOne();
			try {
				ActiveObjects++;
				guidKey = Guid.NewGuid();
				g_allAlgorithms.Add(guidKey, strStack);
			} catch (Exception) {
			}
			g_lockCounter.ReleaseMutex();
		}
		private void DecActiveObjects() {
			// Called only from an explicit Dispose, which removes this instance's stack record.
			g_lockCounter.WaitOne();
			try {
				g_allAlgorithms.Remove(guidKey);
				ActiveObjects--;
			} catch (Exception) {
			}
			g_lockCounter.ReleaseMutex();
		}
		public static void PrintDiagnostics(string sFile) {
			try {
				// Appends the live count and every recorded creation stack to sFile while holding
				// the registry mutex.
				g_lockCounter.WaitOne();
				using (StreamWriter sr = new StreamWriter(new FileStream(sFile, FileMode.Append, FileAccess.Write, FileShare.Read))) {

					sr.WriteLine("ActiveChartData:" + ActiveObjects.ToString());
					try
					{
						foreach (var key in g_allAlgorithms.Keys)
                        {
							sr.WriteLine("----------\r\n" + g_allAlgorithms[key]);
						}
					} catch (Exception) {
					}
				}
			} finally {
				g_lockCounter.ReleaseMutex();
			}
		}

        /// <summary>
        /// Creation stacks of live instances, keyed by a per-instance Guid.
        /// </summary>
        public static Dictionary<Guid, string> g_allAlgorithms = new Dictionary<Guid, string>();
        /// <summary>
        /// Command codes accepted by UpdateFunctionSettings. Its branches show what each one does.
        /// </summary>
        public const int UpdateFunctionSettings_CMD_Update = 1;
        public const int UpdateFunctionSettings_CMD_Show2 = 2;
        public const int UpdateFunctionSettings_CMD_Remove = 3;
        public const int UpdateFunctionSettings_CMD_Add = 4;
        public const int UpdateFunctionSettings_CMD_Show5 = 5;
        public const int UpdateFunctionSettings_CMD_ImmediateMode = 10;
        public const int UpdateFunctionSettings_CMD_11 = 11;
        public const int UpdateFunctionSettings_CMD_Integration12 = 12;
        public const int UpdateFunctionSettings_CMD_Integration13 = 13;
        public const int UpdateFunctionSettings_CMD_UpdatePeakStatus = 14;
        public const int UpdateFunctionSettings_CMD_PeakException_BaseLine = 15;
        public const int UpdateFunctionSettings_CMD_20 = 20;

        public static int ActiveObjects = 0;
		public static Mutex g_lockCounter = new Mutex(false);

		#region Submethodinterface

		//"Offset T0" = A constant offset to time which accounts for mass per time, Ion Storage flight time and source time after the trigger to start the acquisition.
		//"Mass per Time" is inverted sensitivity as a linear function and is used if the accelerator voltage does not affect sensitivity.
		//  If Mass per Time exists then Mass per Time 2 should be set to 0.
		//"Mass per Time2" is used if the accelerator voltage does effect sensitivity in which case the sensitivity in mass per sample is:
		//  sensitivity = Mass per Time + Time * Mass per Time2;
		//"Mass Deconv Settings" is WVD specific, and is concatenated into a string for ease.
		protected const string MASSCALIB_OFFSETT0 = "Offset T0";
		/// <summary>
		/// GetChartData reads these parameter names to convert a spectrum's x axis between mass and
		/// acquisition time.
		/// </summary>
		protected const string MASSCALIB_MPT = "Mass per Time";
		protected const string MASSCALIB_MPT2 = "Mass per Time2";
        protected const string MASSDECON_SETTINGS = "Mass Deconv Settings";

		#endregion Submethodinterface

		/// <summary>
		/// Attempts to pre-initialise CalcSNR so we know how many peaks to schedule for Shared Memory.
		/// </summary>
		/// <param name="iFlavour">The flavour we wish to communicate about</param>
		/// <returns>state data or null</returns>
		protected object PeakSignalToNoiseInit(int iFlavour) {
			SpectralData sd = this.PrimaryDataSource;
            object objData = null;
            // A qual/quant node with a source lets the source do the work, using the flavour the
            // source assigns to this node's mass. Otherwise the host's CalcSNRInit is called by
            // reflection, and the result is null when the host has no such method.
            if(supportsQualQuantInterface && sd != null)
            {
                //
                // Allow the quant piece to call back to the DataSource to perform the calculation.
                //
                return sd.PeakSignalToNoiseInit(sd.GetMassFlavour(MassOfInterest(iFlavour), false));
            }
            else if (m_objInstance != null)
            {
                var massSpectrum = m_objInstance.GetType().GetMethod("CalcSNRInit");
                if (massSpectrum != null) {
					object[] aParams = { this, iFlavour };
					var oResult = massSpectrum.Invoke(m_objInstance, aParams);
					if (oResult != null) {
						objData = oResult;
					}
				}
			}
			return objData;
		}
		/// <summary>
		/// Performs the basic SNR calcualtion experience earned from Mediate.
		/// </summary>
		/// <param name="dStart">lower bound RT of the signal</param>
		/// <param name="dEnd">upper bound RT of the signal</param>
		/// <param name="dHeight">signal height</param>
		/// <param name="dCorrectedHeight">signal height corrected to remove noise component</param>
		/// <returns>the resulting SNR estimate</returns>
		protected double PeakSignalToNoiseProcess(object objData, double dStart, double dEnd, double dHeight, double dCorrectedHeight) {
			double dRMSSUponN = 0;
			if (m_objInstance != null && objData != null) {
				var massSpectrum = m_objInstance.GetType().GetMethod("CalcSNRProcess");
				if (massSpectrum != null)
                {
					object[] aParams = { objData, dStart, dEnd, dHeight, dCorrectedHeight, false };
					var oResult = massSpectrum.Invoke(m_objInstance, aParams);
					if (oResult != null && oResult is Dictionary<string, object> && ((Dictionary<string, object>)oResult).TryGetValue("param_RMSSUponN", out oResult) && oResult is string) {
						dRMSSUponN = Convert.ToDouble(oResult.ToString());
					}
				}
			}
			return dRMSSUponN;
		}
		/// <summary>
		/// Clean up the object.
		/// </summary>
		/// <param name="objData"></param>
		protected void PeakSignalToNoiseCleanup(object objData) {
			if (m_objInstance != null && objData != null) {
				// Releases the state that PeakSignalToNoiseInit obtained from the host.
				MethodInfo massSpectrum = m_objInstance.GetType().GetMethod("CalcSNRCleanup");
				if (massSpectrum != null) {
					object[] aParams = { objData };
					massSpectrum.Invoke(m_objInstance, aParams);
				}
			}
		}
		public double PeakSignalToNoise(double dStart, double dEnd, double dHeight, double dCorrectedHeight) {
			// Uses the same delegation rule as PeakSignalToNoiseInit. Otherwise the host's
			// CalcPeakSNR is called, and its result is read from the dictionary the same way as in
			// PeakSignalToNoiseProcess.
			if (supportsQualQuantInterface && PrimaryDataSource != null) {
				return PrimaryDataSource.PeakSignalToNoise(dStart, dEnd, dHeight, dCorrectedHeight);
			} else {
				double dRMSSUponN = 0;
				if (m_objInstance != null) {
					MethodInfo massSpectrum = m_objInstance.GetType().GetMethod("CalcPeakSNR");
					if (massSpectrum != null) {
						object[] aParams = { this, dStart, dEnd, dHeight, dCorrectedHeight, false };
						var oResult = massSpectrum.Invoke(m_objInstance, aParams);
						if (oResult != null && oResult is Dictionary<string, object> && ((Dictionary<string, object>)oResult).TryGetValue("param_RMSSUponN", out oResult) && oResult is string) {
							dRMSSUponN = Convert.ToDouble(oResult.ToString());
						}
					}
				}
				return dRMSSUponN;
			}
		}
		protected double MassToTime(double dMass, double dT0, double dMpT, double dMpT2) {
			// Solves dMass = dT0 + dMpT*t + dMpT2*t² for t and returns the larger root, or 0 when
			// there is no real root. With T0 = 1, MpT = 2, MpT2 = 1 and mass 9: c = -8, ratio 2,
			// discriminant 1 + 8 = 9, t = -1 + 3 = 2. dMpT2 must be non-zero.
			dT0 -= dMass;
			double MptRatio = dMpT / dMpT2;
			double Pc = -(MptRatio * 0.5);
			double Pc2 = dT0 / dMpT2;
			double dValue = (MptRatio * MptRatio * 0.25) - Pc2;
			if (dValue < 0) {
				return 0;
			} else if (dValue == 0) {
				return Pc;
			} else { // Always take the bigger point
				dValue = Math.Sqrt(dValue);
				return Pc + dValue;
			}
		}
		protected void UpdatePeakSNR(int iPeak, double dSNR) {
			lock (m_objChartLock)
			{
				// Ignored unless the chart exists, carries peak data and has that peak index.
				if (m_cdChartData != null && m_cdChartData.HasPeakData && iPeak < m_cdChartData.Count)
				{
					m_cdChartData.PeakSignalToNoise(iPeak, dSNR);
				}
			}
		}
		protected void UpdateChartProperty(int index, int iProp) {
			lock (m_objChartLock)
			{
				if (m_cdChartData != null && index < m_cdChartData.Count)
				{
					m_cdChartData.Prop(index, iProp);
				}
			}
		}
		protected void ReplaceChartData() {
			lock (m_objChartLock)
			{
				if (m_cdChartData != null)
				{
					// Makes the next GetChartData(0, ...) return the whole chart once instead of
					// only the newly added points.
					m_cdChartData.ReplaceData = true;
				}
			}
		}
		public virtual ChartData GetChartData(int iFlavour, GetChartType gct, AxisType at, int iZedIndex, int iStart)
		{
			ChartData cdData = null;

			if (iFlavour == 0)
			{
				lock (m_objChartLock)
				{
					// Flavour 0 returns the chart points from iStart onwards, with iStart clamped
					// to the chart. A 100-point chart with iStart 80 yields 20 points.
					if (iStart < 0)
					{
						iStart = 0;
					}
					else if (iStart > m_cdChartData.Count)
					{
						iStart = m_cdChartData.Count;
					}
					int iSize = m_cdChartData.Count - iStart;
					// After ReplaceChartData a full copy is returned once, marked for replacement,
					// and the flag is cleared so later calls return only new points again.
					if (m_cdChartData.ReplaceData)
					{
						cdData = new ChartData(m_cdChartData);
						cdData.ReplaceData = true;
						m_cdChartData.ReplaceData = false;
					}
					else
					{
						cdData = m_cdChartData.Extract(iStart, iSize);
					}
				}
				// For the index axis, the copy's X values, peak profile X values and first
				// sub-peak profile are converted to retention indices outside the chart lock.
				if (at == AxisType.INDEX)
				{
					var ri = RetentionIndexManager.Instance;
					for (var i = 0; i < cdData.Count; i++)
					{
						double dRI = ri.CalculateActiveRI(cdData.XData(i));
						cdData.XData(i, dRI);
						if (cdData.HasPeakData)
						{
							double[] arrPeakX = cdData.PeakProfileXDataArray(i);
							for (int j = 0; j < arrPeakX.Length; j++)
							{
								dRI = ri.CalculateActiveRI(arrPeakX[j]);
								cdData.PeakProfileXData(i, j, dRI);
							}
						}
						if (cdData.HasSubPeaks(i))
						{
							var xData = cdData.SubPeakProfileXDataArray(i, 0);
							var yData = cdData.SubPeakProfileYDataArray(i, 0);
							var riData = new double[xData.Length];
							for (var j = 0; j < xData.Length; j++)
							{
								dRI = ri.CalculateActiveRI(xData[j]);
								riData[j] = dRI;
							}
							cdData.SubPeakProfile(i, 0, riData, yData);
						}
					}
				}
			}
			else if (iZedIndex >= 0)
			{
				Scanset oScanset = null;
				// For spectrum flavours, a scanset is read only when acquisition is complete or
				// the index has arrived, so the call does not wait. Read errors are swallowed and
				// give null.
				if (m_bDataLoaded || iZedIndex <= m_iLastScanset)
				{
					try
					{
						int iType = 0;
						oScanset = GetScanSet(iZedIndex, MassOfInterest(), ref iType);
					}
					catch (Exception) { }
				}
				if (oScanset != null)
				{
					if (cdData == null)
					{
						cdData = new ChartData();
					}
					else
					{
						cdData.ClearData();
					}
					// The spectrum's own axis is recovered from its localized caption.
					AxisType xAxis = (AxisType)Localization.LocalizeEnum(typeof(AxisType), this.GetXAxisCaption(iFlavour, gct));
					string sMass = MassOfInterest(iFlavour);
					// A mass spectrum requested on the acquisition axis is converted sample by
					// sample with MassToTime, and each point keeps its original mass in an
					// annotation.
					if (xAxis == AxisType.MASS && at == AxisType.ACQUIRE)
                    {
						double dT0;
						GetParameterValue(MASSCALIB_OFFSETT0, sMass, -1, out dT0);
						double dMpt;
						GetParameterValue(MASSCALIB_MPT, sMass, -1, out dMpt);
						double dMpT2;
						GetParameterValue(MASSCALIB_MPT2, sMass, -1, out dMpT2);
						//Update the ChartData - Convert from Mass to Time, and tick off points with the Mass that caused it.
						cdData.arrNotes = new AnnotationData[oScanset.numSamples];
						for (int i = 0; i < oScanset.numSamples; i++)
						{
							cdData.arrNotes[i] = new AnnotationData();
							cdData.arrNotes[i].mapNote.Add("Mass", oScanset.sampleValue[i].ToString());
							oScanset.sampleValue[i] = MassToTime(oScanset.sampleValue[i], dT0, dMpt, dMpT2);
							cdData.arrNotes[i].ptAnchor = new PointD(oScanset.sampleValue[i], oScanset.intensity[i]);
						}
						cdData.AnnotationStyle = Annotation.XBaseOnly;
						cdData.ResetExtent(false);
					} else if (xAxis == AxisType.ACQUIRE && at == AxisType.MASS) {
						double dT0;
						GetParameterValue(MASSCALIB_OFFSETT0, sMass, -1, out dT0);
						double dMpt;
						GetParameterValue(MASSCALIB_MPT, sMass, -1, out dMpt);
						double dMpT2;
						GetParameterValue(MASSCALIB_MPT2, sMass, -1, out dMpT2);
						for (int i = 0; i <oScanset.numSamples; i++)
						{
							oScanset.sampleValue[i] = dT0 + (oScanset.sampleValue[i] * dMpt) + (oScanset.sampleValue[i] * oScanset.sampleValue[i] * dMpT2);
						}
						cdData.ResetExtent(false);
					}
                    else if(at == AxisType.MASS)
                    {
                        cdData.AnnotationStyle = Annotation.BarsOnly;
                    }
					cdData.Add(oScanset.sampleValue.PtrBegin, oScanset.intensity.PtrBegin, oScanset.sampleValue.Length);
					// Samples marked as uncertain get flag value 256.
					for (int i = 0; i < oScanset.numSamples; i++)
                    {
						if (oScanset.bUncertainty[i])
                        {
							cdData.Flags(i, 256);
						}
					}
					// The spectrum is keyed by its scanset timestamp and marked for full
					// replacement, and the scanset is disposed before returning.
					cdData.dKey = oScanset.timeStamp;
					cdData.DefaultAnnotation = new AnnotationData();
					cdData.DefaultAnnotation.align = Alignment.LEFT_JUSTIFY | Alignment.BOTTOM_EDGE;
                    cdData.DefaultAnnotation.clrNote = Color.Crimson;
					cdData.ReplaceData = true;
					oScanset.Dispose();
				}
			}
			return cdData;
		}
		public virtual ChartData GetChartData(DetectionType peakDetector, IntegrationBaseLine blType, int iFlavour, double dRT)
		{
			return null;
		}
		public virtual ChartData GetChartData(GetChartDataInfo _getChartDataInfo, ref int _index)
		{
			ChartData cdResult = null;
			_index = -1;
			lock (m_objChartLock)
			{
				// The modulation period is read and divided by 60 as in CreateChartGCxGCSettings.
				float fModPeriod = 0f;
				string sModPeriod = GetConfigString("paramAcqModPeriod", "0", "");
				if (!string.IsNullOrEmpty(sModPeriod) && float.TryParse(sModPeriod, out fModPeriod))
				{
					fModPeriod /= 60f;
				}
				double dRT = _getChartDataInfo.Retention1tR;
				// Index requests are converted back to a retention time first.
				if (_getChartDataInfo.RequestType == CDSRequestType.INDEX)
				{
					dRT = RetentionIndexManager.Instance.CalculateActiveRT(_getChartDataInfo.Retention1tR);
				}
				// A second-dimension position at or past half a modulation period moves to the
				// next modulation. With a period of 0.1 and Retention2tR 0.06 (at least 0.05), one
				// period of 0.1 is added to dRT.
				if (fModPeriod > 0f && _getChartDataInfo.Retention2tR >= fModPeriod / 2f)
				{
					dRT += fModPeriod;
				}
				_index = m_cdChartData.FindNearest(dRT);
			}
			if (_index >= 0)
			{
				// Flavour 1 returns the spectrum at the nearest chart index. Any other flavour
				// returns that single chart point.
				if (_getChartDataInfo.Flavour == 1)
				{
					cdResult = GetChartData(_getChartDataInfo.Flavour, _getChartDataInfo.ChartType, _getChartDataInfo.AxisType, _index, 0);
				}
				else
				{
					lock (m_objChartLock)
					{
						cdResult = m_cdChartData.Extract(_index, 1);
					}
				}
			}
			return cdResult;
		}
		public virtual RectangleF GetChartExtent(int iFlavour, GetChartType gct, AxisType at, int iZedIndex) {
			RectangleF rcResult = default(RectangleF);
			// The chart flavour uses the stored extent. Spectrum flavours build the spectrum only
			// to read its extent and then dispose it.
			if (iFlavour == 0) {
				lock (m_objChartLock) {
					rcResult = m_cdChartData.Extent;
				}
			} else {
				ChartData cd = GetChartData(iFlavour, gct, at, iZedIndex, 0);
				if (cd != null) {
					rcResult = cd.Extent;
					cd.Dispose();
				}
			}
			return rcResult;
		}
		public virtual string GetXAxisCaption(int iFlavour, GetChartType gct) {
			string sCaption = Localization.EnumString(AxisType.TIME);
			// Flavour 1 is labelled as mass and all other flavours as time. GetChartData relies on
			// this caption to tell which axis a spectrum uses.
			if (iFlavour == 1) {
				sCaption = Localization.EnumString(AxisType.MASS);
			}
			return sCaption;
		}
		public virtual string GetYAxisCaption(int iFlavour, GetChartType gct) {
			return Localization.EnumString(AxisType.INTENSITY);
		}
		public virtual bool IsChart2D(int iFlavour, GetChartType gct) {
			return false;
		}
		/// <summary>
		/// Eighteen lane colours. Index 0 goes to peaks that fit the first free lane.
		/// </summary>
		private static Color[] m_colourOrder = new Color[] {
            Color.DarkGray,
            Color.Tan,
            Color.Tomato,
            Color.FromArgb(184, 184, 95),
            Color.Teal,
            Color.PaleGreen,
            Color.Orchid,
            Color.OliveDrab,
            Color.Navy,
            Color.MediumVioletRed,
            Color.MediumSlateBlue,
            Color.DarkSalmon,
            Color.DarkOliveGreen,
            Color.DarkGoldenrod,
            Color.FromArgb(0, 216, 216),
            Color.Chartreuse,
            Color.BurlyWood,
            Color.BlueViolet
        };
		public static void AssignNonoverlappingChartColours(ChartData cd) {
			// Greedy lane assignment. Each lane remembers the x span of its last peak, and a peak
			// takes the first lane whose last end is at or before its start. With lanes starting
			// empty, spans [0,2], [1,3] and [2.5,4] get lanes 0, 1 and 0.
			bool bFoundPassThrough = true;
			PointD[] ranges = new PointD[m_colourOrder.Length];
			for (int i = 0; i < m_colourOrder.Length; i++)
			{
				ranges[i] = new PointD();
			}
			for (int i = 0; i < cd.Count; i++)
			{
				PointD Point;
				// A peak with a single profile that has sub-peaks uses the span of its first
				// sub-peak. Other peaks use their first and last profile points.
				if (cd.HasSubPeaks(i) && cd.PeakProfileCount(i) == 1) {
					var dXVals = cd.SubPeakProfileXDataArray(i, 0);
					Point = new PointD(dXVals[0], dXVals[dXVals.Length - 1]);
				} else {
					Point = new PointD(cd.PeakProfileXData(i, 0), cd.PeakProfileXData(i, cd.PeakProfileCount(i) - 1));
				}
				// If no lane is free, the peak falls back to colour 0 and no lane is updated.
				int iOut = 0;
				for (int j = 0; j < ranges.Length; j++)
				{
					if (ranges[j].Y <= Point.X)
					{
						ranges[j].X = Point.X;
						ranges[j].Y = Point.Y;
						iOut = j;
						break;
					}
				}
				if (bFoundPassThrough && iOut > 0) {
					bFoundPassThrough = false;
				}
				cd.PeakColour(i, m_colourOrder[iOut]);
			}
			// If every peak fits lane 0, the peaks do not overlap and all of them are made fully
			// transparent.
			if (bFoundPassThrough) {
				for (int i = 0; i < cd.Count; i++)
				{
					cd.PeakColour(i, Color.FromArgb(0, 0, 0, 0));
				}
			}
		}

		public virtual int GetXCount(int iFlavour, GetChartType gct, int iZedIndex) {
			int iCount = 0;
			// Qual/quant nodes delegate non-1-D counts to their primary source, which must exist.
			if (supportsQualQuantInterface && gct != GetChartType.CHART_1D) {
				return PrimaryDataSource.GetXCount(iFlavour, gct, iZedIndex);
			}
			// The chart flavour counts chart points. A spectrum flavour with no scanset selected
			// counts 1. Otherwise the selected scanset is read and its sample count returned.
			if (iFlavour == 0) {
				lock (m_objChartLock) {
					iCount = m_cdChartData.Count;
				}
			} else if (iZedIndex < 0) {
				iCount = 1;
			} else {
				int iType = 0;
				Scanset oScanset = GetScanSet(iZedIndex, MassOfInterest(), ref iType);
				if (oScanset != null) {
					iCount = oScanset.numSamples;
					oScanset.Dispose();
				}
			}
			return iCount;
		}
		public virtual ChartFlavour[] GetChartFlavours() {
			// Offers a single 1-D flavour, id 0, which accepts dropped sinks.
			ChartFlavour[] arrCF = new ChartFlavour[1];
			arrCF[0] = new ChartFlavour();
			arrCF[0].iId = 0;
			arrCF[0].iChartType = ChartTypes.CHART_1D;
			arrCF[0].clrChart = System.Drawing.Color.Black;
			arrCF[0].dSkew = 0;
			arrCF[0].dOffset = 0;
			arrCF[0].bAbsolute = true;
			arrCF[0].bInvert = false;
			arrCF[0].bNormalize = false;
			arrCF[0].bActive = false;
			Bitmap bmp = null;
			// The toolbar image comes from a static ChartImage property of the subclass's
			// "Properties.Resources" type. The lookup falls back to a non-public static property,
			// and then to the class's DPAIcon.
			string sNamespace = this.GetType().FullName;
			sNamespace = sNamespace.Substring(0, sNamespace.LastIndexOf('.'));
			sNamespace = sNamespace + ".Properties.Resources";
			var typeFromHandle = this.GetType().Assembly.GetType(sNamespace);
			if (typeFromHandle != null) {
				PropertyInfo pi = typeFromHandle.GetProperty("ChartImage", BindingFlags.Static);
				if (pi == null) {
					pi = typeFromHandle.GetProperty("ChartImage", BindingFlags.NonPublic | BindingFlags.Static);
				}
				if (pi != null) {
					MethodInfo mi = pi.GetGetMethod();
					if (mi == null) {
						mi = pi.GetGetMethod(true);
					}
					if (mi != null) {
						object oBmp = mi.Invoke(null, null);
						if (oBmp != null && oBmp is Bitmap) {
							bmp = (Bitmap)oBmp;
						}
					}
				}
			}
			if (bmp == null) {
				PropertyInfo pi = this.GetType().GetProperty("DPAIcon");
				if (pi != null) {
					MethodInfo mi = pi.GetGetMethod();
					if (mi != null) {
						object oBmp = mi.Invoke(null, null);
						if (oBmp != null && oBmp is Bitmap) {
							bmp = (Bitmap)oBmp;
						}
					}
				}
			}
			arrCF[0].bmpToolbar = bmp;
			arrCF[0].bSink = true;
			int iZed = 0;
			double dRT = 0;
			double dYVal = 0;
			var gcdi = new GetChartDataInfo {
				RequestType = CDSRequestType.DESCRIBE,
				Flavour = 0,
				ChartType = GetChartType.CHART_1D
			};
			// The caption is built by GetFlavourCaption with a DESCRIBE request.
			arrCF[0].sCaption = GetFlavourCaption(gcdi, ref iZed, ref dRT, ref dYVal);
			return arrCF;
		}

		/// <summary>
		/// An interface which returns the result of the equation which has a list of names passed in.
		/// This assumes that the variables passed in have well known names used in the equation.
		/// </summary>
		/// <param name="_expressionNames">List of names</param>
		/// <param name="retentionTime">Retention time of interest</param>
		/// <param name="_modulationPeriod">The modulation time to be considered (GCxGC only)</param>
		/// <returns>List of values associated with the names</returns>
		public virtual double[] GetExpressionResults(string[] _expressionNames, double retentionTime, double _modulationPeriod) {
			throw new Exception("GetExpressionResults in SpectralData Not Implemented");
		}

		/// <summary>
		/// This method is used to inform our caption that our display name has changed in a chart. It does this
		/// by establishing a look up table of old to new. It also is expected to pass this down the data source 
		/// chain. Doing it this way allows Chromicon type displays to "inherit" the name.
		/// </summary>
		/// <param name="_old">Original name</param>
		/// <param name="_new">New name</param>
		public virtual void UpdateMassDesignations(string[] _old, string[] _new) {
			// If the current mass matches an old name, it is renamed and the method returns
			// without telling listeners. Otherwise the mass is forced to the first new name and
			// the change from the original mass is passed on. Mass "44" with old ["73"] and new
			// ["TMS"] becomes "TMS", and listeners are told "44" → "TMS".
			string[] aOld = new string[] { VData.Mass };
			for (int i = 0; i < _old.Length; i++) {
				if (VData.Mass == _old[i]) {
					VData.Mass = _new[i];
					return;
				}
			}
			//If we do not have a matching mass then we need to forceably change it so that
			//any changes sent down the chain do not throw an exception.
			if (_new.Length > 0) {
				VData.Mass = _new[0];
			}

			string[] aNew = new string[] { VData.Mass };
			//Now we forward the update request down the LIST
			foreach (var sd in m_lstDataListeners) {
				if (sd != null) {
					sd.UpdateMassDesignations(aOld, aNew);
				}
			}
		}
		public virtual ChartFlavour[] GetZedFlavours(int iFlavour, GetChartType gct) {
			ChartFlavour[] arrCF = new ChartFlavour[0];
			// The chart flavour offers one 2-D spectrum flavour, id 1, that is not a sink. The
			// concrete type must declare a public static DPAIcon, because it is read directly by
			// reflection.
			if (iFlavour == 0) {
				arrCF = new ChartFlavour[1];
				arrCF[0] = new ChartFlavour();
				arrCF[0].iId = 1;
				arrCF[0].iChartType = ChartTypes.CHART_2D;
				arrCF[0].clrChart = System.Drawing.Color.Black;
				arrCF[0].dSkew = 0;
				arrCF[0].dOffset = 0;
				arrCF[0].bAbsolute = true;
				arrCF[0].bInvert = false;
				arrCF[0].bNormalize = false;
				arrCF[0].bActive = false;
				arrCF[0].bmpToolbar = (Bitmap)(this.GetType()).GetProperty("DPAIcon").GetGetMethod().Invoke(null, null);
				arrCF[0].bSink = false;
				int iZed = 0;
				double dRT = 0;
				double dYVal = 0;
				var gcdi = new GetChartDataInfo {
					RequestType = CDSRequestType.DESCRIBE,
					Flavour = 1,
					ChartType = gct
				};
				arrCF[0].sCaption = GetFlavourCaption(gcdi, ref iZed, ref dRT, ref dYVal);
				arrCF[0].UniqueId = m_idSpectrum;
			}
			return arrCF;
		}
		public virtual string GetFlavourCaption(GetChartDataInfo _getChartDataInfo, ref int iZedIndex, ref double dblXPos, ref double dblYPos 
		) {
			string sCaption = "";
			// The caption starts as the file name.
			sCaption = this.FileName;
			dblYPos = 0;
            lock (m_objChartLock)
            {
				// The nearest point to dblXPos is found unless dblXPos is Double.MinValue. The
				// index is clamped to the last point, and that point's coordinates are returned
				// through the ref parameters.
				if (dblXPos != Double.MinValue)
				{
					iZedIndex = m_cdChartData.FindNearest(dblXPos);
				}
				if (iZedIndex >= m_cdChartData.Count)
				{
					iZedIndex = m_cdChartData.Count - 1;
				}
				if (iZedIndex >= 0)
				{
					dblXPos = m_cdChartData.XData(iZedIndex);
					dblYPos = m_cdChartData.YData(iZedIndex);
				}
			}
			// Spectrum flavours append " Mass Spectrum" and the retention time with up to six
			// decimals, so 12.3456789 is shown as 12.345679.
			if (_getChartDataInfo.Flavour > 0)
            {
				sCaption += " Mass Spectrum";
				if (iZedIndex >= 0)
				{
					sCaption += " RT = " + dblXPos.ToString("0.0#####");
				}
			}
			return sCaption;
		}

		protected double[] ExtractIONSubset(PointF[] _inputRange, int[] _dimensions, bool _interpolatePoints, out double _MaximumIntensity, double[] retentionTimes) {
			double[] data = null;
			double[] outputdata = null;
			_MaximumIntensity = 0;
			try {
				// The requested ranges are fractions. range[0] gives the start and width as
				// fractions of the last retention time, so with a last time of 600, (0.25, 0.5)
				// spans 150 to 450. range[1] does the same for mass against the scan width
				// returned by the prologue.
				double scanwidth = this.ExtractSubsetPrologue();
				var nPixels = _dimensions[0];
				var nScans = _dimensions[1];
				var targetx = _inputRange[0].X * retentionTimes[retentionTimes.Length - 1];
				var targetwidth = _inputRange[0].Y * retentionTimes[retentionTimes.Length - 1];
				var targetendx = targetx + targetwidth;
				double massextension = 0;
				var targetstartmass = _inputRange[1].X * scanwidth;
				var targetwidthmass = _inputRange[1].Y * scanwidth;
				var targetendmass = targetstartmass + targetwidthmass;
				// Each output row covers this much mass. The working row count is at least nScans.
				var massworked = targetwidthmass / nScans;
				var xstart = targetstartmass - massextension;
				var xend = targetendmass + massextension;
				if (xstart < 0) xstart = 0;
				if (xend > scanwidth)
					xend = scanwidth;
				var xwidth = xend - xstart;
				var SubScanCount = (int)((xwidth) / massworked);
				if (SubScanCount < nScans)
					SubScanCount = nScans;

				// Binary search gives the first retention index at or after each bound.
				// Interpolation widens the range by one point on each side so that edge pixels
				// have neighbours.
				var indexstart = Array.BinarySearch(retentionTimes, targetx);
				if (indexstart < 0) indexstart = ~indexstart;
				var indexend = Array.BinarySearch(retentionTimes, targetendx);
				if (indexend < 0) indexend = ~indexend;
				if (_interpolatePoints == true) {
					indexstart -= 1;
					indexend += 1;
					if (indexstart < 0) indexstart = 0;
					if (indexend > retentionTimes.Length) indexend = retentionTimes.Length;
				}
				var actualstarttime = retentionTimes[indexstart];
				var actualendtime = retentionTimes[Math.Min(indexend, retentionTimes.Length - 1)];
				var actualpixelwidth = actualendtime - actualstarttime;
				// The working width grows in proportion to the actual time span compared with the
				// requested width, and never falls below nPixels.
				var timefactor = actualpixelwidth / targetwidth;
				var pixels = (int)(nPixels * timefactor);
				if (pixels < nPixels)
					pixels = nPixels;
				var arraysize = pixels * SubScanCount;

				// Every cell starts at -1, which marks a cell with no data for the interpolation
				// pass.
				data = new double[arraysize];
				for (int i = 0; i < arraysize; i++)
					data[i] = -1;

				if (indexstart > 0)
					indexstart -= 1;
				var temparray = new double[SubScanCount];
				var massfactor = SubScanCount / xwidth;
				var xscale = pixels / actualpixelwidth;
				var UIScale = 0.0;
				if (_interpolatePoints) {
					// The user's mass channel width setting, truncated to an integer n, divides
					// the mass factor by 10^n. With n = 2 and massfactor 50, bandWidth is 0.5.
					// Without interpolation the band width is 0.
					UIScale = massfactor / Math.Pow(10, (int)UserManager.GetUserConfigValueDbl(UserConfigurableItem.MassChannelWidth));
				}
				var beforetime = 0.0;
				var thistime = actualstarttime;
				// Each pixel column takes the time slice from the previous boundary to (j + 1) /
				// xscale after the start. The returned column is stored with a stride of pixels,
				// so row i of column j sits at i * pixels + j.
				for (int j = 0; j < pixels; j++) {
					beforetime = thistime;
					thistime = ((j + 1) / xscale) + actualstarttime;
					for (int i = 0; i < SubScanCount; i++)
						temparray[i] = -1;
					this.ExtractSubsetGetSpectrum(beforetime, thistime, xstart, massfactor, UIScale, ref temparray);
					var file = 0;
					for (int i = 0; i < SubScanCount; i++) {
						var z = temparray[i];
						data[file + j] = z;
						if (z > _MaximumIntensity)
							_MaximumIntensity = z;
						file += pixels;
					}

				}
				// Each mass row's -1 gaps are filled linearly. The ramp starts from 0 at index 0
				// and heads towards 0 past the end. A row [-1, -1, 6, -1, -1, -1] becomes [0, 3,
				// 6, 4.5, 3, 1.5].
				if (_interpolatePoints == true) {//Make the graphics smooth
					int pixelpat = 0;
					for (int i = 0; i < SubScanCount; i++) {
						double previousvalue = 0;
						int previousindex = 0;
						int nextindex = 0;
						int j = 0;
						while (j < pixels && nextindex < pixels) {
							for (nextindex = j + 1; nextindex < pixels && data[pixelpat + nextindex] == -1; nextindex++) { }
							double nextvalue;
							if (nextindex < pixels)
								nextvalue = data[pixelpat + nextindex];
							else
								nextvalue = 0;
							double increment = ((nextvalue - previousvalue) / (nextindex - previousindex));
							for (; j < nextindex; j++) {
								if (data[pixelpat + j] == -1) {
									double interpolated = previousvalue + (increment * (j - previousindex));
									data[pixelpat + j] = interpolated;
									if (interpolated > _MaximumIntensity)
										_MaximumIntensity = interpolated;
								}
							}
							previousindex = nextindex;
							previousvalue = nextvalue;
						}
						pixelpat += pixels;
					}
				}
				this.ExtractSubsetEpilogue();
				// The extra columns and rows are removed equally from both sides. With 110 working
				// pixels for 100 output pixels, the first 5 are skipped. The result has nScans
				// rows of nPixels values, row after row, and is null if anything throws.
				var pixelsToRemove = (pixels - nPixels) / 2;
				var scansToRemove = (SubScanCount - nScans) / 2;
				outputdata = new double[nPixels * nScans];
				var inputstart = scansToRemove * pixels;
				var outputindex = 0;
				for (int j = 0; j < nScans; j++) {
					var inputindex = inputstart + pixelsToRemove;
					var tempoutputindex = outputindex;
					for (int i = 0; i < nPixels; i++) {
						if (tempoutputindex < outputdata.Length && inputindex < data.Length) {
							outputdata[tempoutputindex] = data[inputindex];
						} else {
							MessageBox.Show($"Extracted {i},{outputindex} >= {outputdata.Length}\nSubset {inputindex-inputstart},{inputstart} >= {data.Length}");
						}
						inputindex++; tempoutputindex++;
					}
					inputstart += pixels;
					outputindex += nPixels;
				}
			} catch (Exception ex) {
				Tracer.Exception(ex);
			}
			return outputdata;
		}
		/// <summary>
		/// Extracts a subset of the data spectral data.
		/// </summary>
		/// <param name="range">
		/// The input range as percentages of the current plot range.
		/// x - RT start percentage
		/// y - MZ start percentage
		/// width - RT width percentage
		/// height - MZ width percentage
		/// </param>
		/// <param name="dim">
		/// The output graph dimensions in pixel space. This determines the number of points to calculate, Width x height
		/// </param>
		/// <param name="dMod">
		/// The modulation period for GCxGC experiments.
		/// </param>
		/// <param name="bInterpolate"></param>
		/// <param name="dMaxIntensity"></param>
		/// <param name="arrIndices"></param>
		/// <returns>
		/// A subset of the data times the input dimensions or a zero length array 
		/// </returns>
		public virtual double[] ExtractSubset(int iFlavour, PointF[] range, int[] dim, double dMod, bool bInterpolate, out double dMaxIntensity, out int[] arrIndices) {
			// Delegates to the primary source, so the root's base version returns null.
			dMaxIntensity = 0;
			arrIndices = null;
			SpectralData sd = this.PrimaryDataSource;
			if (sd == null)
            {
				return null;
			}
			return sd.ExtractSubset(iFlavour, range, dim, dMod, bInterpolate, out dMaxIntensity, out arrIndices);
		}



		/// <summary>
		/// Returns a list of captions with left top being the top left of the 2D chart and left bottom being the bottom left of the 2D chart.
		/// </summary>
		/// <param name="iFlavour">Default flavour UInt32.MinValue</param>
		/// <param name="range">Will be modified to correct the values to the nearest RT</param>
		/// <param name="dMod">Modulation Value</param>
		/// <returns>A valid list of captions</returns>
		public virtual string[] ExtractSubsetCaptions(int iFlavour, ref PointF[] range, double dMod) {
			// Delegates the same way as ExtractSubset.
			SpectralData sd = this.PrimaryDataSource;
			if (sd == null) {
				return null;
			}
			return sd.ExtractSubsetCaptions(iFlavour, ref range, dMod);
		}

		private void WriteOffsetsToFile(string _filename, KeyValuePair<int, int>[] _offsets) {
			// Replaces the file with one "value -> key" line per pair.
			if (File.Exists(_filename))
				File.Delete(_filename);
			using (var sw = File.AppendText(_filename)) {
				foreach (var pair in _offsets)
					sw.WriteLine(string.Format("{0} -> {1}", pair.Value, pair.Key));
			}
		}
		private static string ExportSpectrum(int _scansetIndex, PointF[] _spectrumData) {
			var sb = new StringBuilder(20000);
			// One XML element per spectrum with an item element per point. Index and count are
			// written as attributes.
			sb.AppendLine(string.Format("<Spectrum Index=\"{1}\" ItemCount=\"{0}\">", _spectrumData.Length, _scansetIndex));
			for (var i = 0; i < _spectrumData.Length; i++)
				sb.AppendLine(string.Format("\t<SpectrumItem Index=\"{2}\" Mass=\"{0}\" Intensity=\"{1}\" />", _spectrumData[i].X, _spectrumData[i].Y, i));
			sb.AppendLine("</Spectrum>");
			return sb.ToString();
		}
		internal int MassToScreen(double _currentMass, double _baseMass, double _massFactor) {
			// Rounds half away from zero, so (10.5 - 10) * 5 = 2.5 becomes 3.
			return (int)Math.Round((_currentMass - _baseMass) * _massFactor, 0, MidpointRounding.AwayFromZero);
		}
		internal int RetentionTimeToScreen(double _requiredRetentiontime, double _minimumRetentionTime, double _timeFactor) {
			// Same mapping for retention time as MassToScreen does for mass.
			return (int)Math.Round((_requiredRetentiontime - _minimumRetentionTime) * _timeFactor, 0, MidpointRounding.AwayFromZero);
		}
		/// <summary>
		/// Returns a list of reports which this IChartDataSource can provide for a given IChartDataSource flavour.
		/// </summary>
		/// <param name="iFlavour">
		/// The identifier passed into one of the GetFlavours... methods
		/// </param>
		/// <returns>
		/// A generated list or a null
		/// </returns>
		public virtual List<KeyValuePair<string, int>> Reports(int iFlavour, GetChartType gct, double dValue) {
			List<KeyValuePair<string, int>> lstResult = null;
			return lstResult;
		}
		public static List<KeyValuePair<string, ColumnFieldDef>> ReportColumns(int iReportId) {
			List<KeyValuePair<string, ColumnFieldDef>> lstResult = null;
			return lstResult;
		}
		public static List<object[]> ReportData(int iReportId, VolatileData vData, object sett, ChartData cData, ChartData cBaseData) {
			List<object[]> lstResult = null;
			return lstResult;
		}
		public static string[] GetMethodVariables(VolatileData[] vd) {
			return new string[] { };
		}
		public static Image RenderMethodReport(VolatileData[] vd, int iWidth) {
			// Returns a 25-pixel-high placeholder bitmap that the caller must dispose.
			Font fText = new Font("Arial", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			Bitmap bmpResult = new Bitmap(iWidth, 25);
			using (Graphics g = Graphics.FromImage(bmpResult)) {
				g.TextContrast = 0;
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				g.DrawString("No user configurable parameters", fText, Brushes.Black, 8, 0);
			}
			fText.Dispose();
			return bmpResult;
		}
		/// <summary>
		/// Return a list of all identifiers of all tools known so far. Used by settings to give a compelling result to the user.
		/// </summary>
		/// <returns>Valid non-null list or a new empty list.</returns>
		public static List<string> AllTools() {
			List<string> lstResult = new List<string>() {
				"Norrato.TOFDS.Tools.LibrarySearchTool",
				"Norrato.TOFDS.Tools.SignalToNoiseRatio",
				"Norrato.TOFDS.Tools.ViewSpectrum",
				"Norrato.TOFDS.Tools.IndividualSubtraction",
				"Norrato.TOFDS.Tools.RangeSubtraction",
				"Norrato.TOFDS.Tools.SpectralAverage"
			};
			return lstResult;
		}
		/// <summary>
		/// Returns a list of tools which this IChartDataSource supports.
		/// </summary>
		/// <param name="iFlavour">
		/// The identifier passed into one of the GetFlavours... methods
		/// </param>
		/// <returns>
		/// A generated list or a null
		/// </returns>
		public virtual List<string> Tools(int iFlavour, double dValue) {
			// A negative flavour is the bit complement of a real one, so -2 is read as 1.
			if (iFlavour < 0) {
				iFlavour = ~iFlavour;
			}
			List<string> lstResult = new List<string>();
			// Spectrum flavours offer only library search. The chart flavour offers the chart
			// tools, with "-" as a separator.
			if (iFlavour > 0) {
				lstResult.Add("Norrato.TOFDS.Tools.LibrarySearchTool");
			} else {
				lstResult.Add("Norrato.TOFDS.Tools.SignalToNoiseRatio");
				lstResult.Add("-");
				lstResult.Add("Norrato.TOFDS.Tools.ViewSpectrum");
				lstResult.Add("Norrato.TOFDS.Tools.IndividualSubtraction");
				lstResult.Add("Norrato.TOFDS.Tools.RangeSubtraction");
				lstResult.Add("Norrato.TOFDS.Tools.SpectralAverage");
			}
			return lstResult;
		}

		public virtual SupportFunctionType SupportsFunction(string sFunction) {
			SupportFunctionType sft = SupportFunctionType.UNSUPPORTED;
			// A function is NEW when its accepted input types (low 32 bits of InputType) share a
			// bit with this node's output and its excluded types (high 32 bits) share none. It
			// becomes INSTANTIATED whenever a listener of exactly that class already exists.
			DataProcessorDefinition pdd = Preferences.GetStaticElement(sFunction);
			if (pdd != null) {
				DataType dt = this.OutputType;
				if ((((ulong)pdd.InputType & 0xFFFFFFFFUL) & (ulong)dt) != 0 && (((ulong)pdd.InputType & 0xFFFFFFFF00000000UL) >> 32 & (ulong)dt) == 0) {
					sft = SupportFunctionType.NEW;
				}
				foreach (SpectralData sd in m_lstDataListeners) {
					if (sd != null && sd != m_sdLSCFile && sd.GetType().FullName == sFunction) {
						sft = SupportFunctionType.INSTANTIATED;
					}
				}
			}
			return sft;
		}

		/// <summary>
		/// Find any DataListeners or our own parent chain with an object matching the supplied type.
		/// </summary>
		/// <param name="t">Type object to find</param>
		/// <returns>The matching objects</returns>
		public virtual List<SpectralData> MethodSearch(Type t) {
			var lstData = new List<SpectralData>();
			// The node itself is checked first. The search then climbs through slot 0 of each
			// source list, stopping at a null slot, and walks every non-null listener of the root
			// depth first. Unlike OutputTypeSearch, it includes LSC mirrors.
			SpectralData sd = this;
			if (t.IsInstanceOfType(sd))
			{
				lstData.Add(sd);
			}
			while (sd.m_lstDataSources.Count > 0 && sd.m_lstDataSources[0] != null)
            {
				sd = sd.m_lstDataSources[0];
			}
			var stkData = new Stack<SpectralData>();
			stkData.Push(sd);
			while (stkData.Count > 0)
            {
				sd = stkData.Pop();
				if (t.IsInstanceOfType(sd) && !lstData.Contains(sd))
                {
					lstData.Add(sd);
				}
				if (sd.m_lstDataListeners != null)
				{
					foreach (SpectralData sdd in sd.m_lstDataListeners)
                    {
						if (sdd != null)
                        {
							stkData.Push(sdd);
						}
					}
				}
			}
			return lstData;
		}

		/// <summary>
		/// Find any DataListeners or our own parent chain with an object matching the desired output type. 
		/// </summary>
		/// <param name="outputType">A DataType object to match</param>
		/// <returns>A list of SpectralData object or an empty list</returns>
		public virtual List<SpectralData> OutputTypeSearch(DataType outputType)
        {
			var lstData = new List<SpectralData>();
			SpectralData sd = this;
			// Climbs to the root the same way and tests each node's output type with the low/high
			// mask rule of SupportsFunction, skipping each node's LSC mirror.
			while (sd.m_lstDataSources.Count > 0 && sd.m_lstDataSources[0] != null) {
				sd = sd.m_lstDataSources[0];
			}
			var stkData = new Stack<SpectralData>();
			stkData.Push(sd);
			while (stkData.Count > 0) {
				sd = stkData.Pop();
				DataType dtTemp = sd.OutputType;
				if ((((ulong)outputType & 0xFFFFFFFFUL) & (ulong)dtTemp) != 0 && (((ulong)outputType & 0xFFFFFFFF00000000UL) >> 32 & (ulong)dtTemp) == 0) {
					lstData.Add(sd);
				}
				if (sd.m_lstDataListeners != null) {
					foreach (SpectralData sdd in sd.m_lstDataListeners) {
                        if (sdd != null && sdd != sd.m_sdLSCFile)
                        {
							stkData.Push(sdd);
						}
					}
				}
			}
			return lstData;
		}
		/// <summary>
		/// Returns a list of functional settings which this IChartDataSource supports.
		/// </summary>
		/// <param name="iFlavour">
		/// The identifier passed into one of the GetFlavours... methods
		/// </param>
		/// <returns>
		/// A generated list or a null
		/// </returns>
		public virtual List<KeyValuePair<string, VolatileData>> FunctionSettings(int iFlavour, double dValue) {
			if (iFlavour < 0) {
				iFlavour = ~iFlavour;
			}
			List<KeyValuePair<string, VolatileData>> lstResult = new List<KeyValuePair<string, VolatileData>>();
			// Only the chart flavour has settings. Each entry pairs a class name with a settings
			// clone whose tool source names the node as "Type:ip:port".
			if (iFlavour == 0) {
				List<string> lstForBegin = new List<string>();
				VolatileData vd = null;
				if (this.InstanceMethod != null) {
					vd = InstanceMethod.SharedProcessingData(m_objInstance, MultiIndex, this.GetType());
				}
				// Without shared data from the host, the node's own method is used. It is cloned
				// so that editing the settings does not touch the live method.
				if (vd == null) {
					vd = Method;
				}
				vd = vd.Clone();
				object oReplace = null;
				vd.FunctionSettingsCall(this, ref oReplace);
				vd.SetToolSource(null, this, GetType().FullName + ":" + RCAIp + ":" + RCAPort, iFlavour);
				lstResult.Add(new KeyValuePair<string, VolatileData>(GetType().FullName, vd));
				lstForBegin.Add(GetType().FullName);
				for (int i = 0; i <m_lstDataListeners.Count ; i++) {
					SpectralData sd = m_lstDataListeners[i];
					if (sd != null && sd != m_sdLSCFile) {
						DataProcessorDefinition pdd = Preferences.GetStaticElement(sd.GetType().FullName);
						// The first qual/quant listener of each class gets a clone of the combined
						// settings carrying this node's mass. A later listener of the same class
						// is skipped, and other listeners contribute their live Method.
						if (pdd.supportsQualQuantInterface && !lstForBegin.Contains(sd.GetType().FullName)) {
							//Copy the combined settings into the actual list, assume this to be the "LIBRARY" source.
							vd = null;
							if (this.InstanceMethod != null) {
								vd = InstanceMethod.SharedProcessingData(m_objInstance, MultiIndex, sd.GetType());
							}
							if (vd == null) {
								vd = pdd.CombinedMethod(null);
							}
							vd = vd.Clone();
							vd.Mass = MassOfInterest(iFlavour);
						} else {
							//Just use the canned definition of the method if any exists.
							vd = sd.Method;
						}
						if (!pdd.supportsQualQuantInterface || !lstForBegin.Contains(sd.GetType().FullName)) {
							vd.SetToolSource(null, sd, sd.GetType().FullName + ":" + sd.RCAIp + ":" + sd.RCAPort, iFlavour);
							object oReplace2 = sd;
							vd.FunctionSettingsCall(this, ref oReplace2);
							// FunctionSettingsCall may swap in a different target node. If it
							// returns something that is not a SpectralData, the tool source is
							// cleared.
							if (typeof(SpectralData).IsInstanceOfType(oReplace2)) {
								vd.SetToolSource(null, (SpectralData)oReplace2, sd.GetType().FullName + ":" + sd.RCAIp + ":" + sd.RCAPort, iFlavour);
							} else {
								vd.SetToolSource(null, null, null, iFlavour);
							}
							lstResult.Add(new KeyValuePair<string, VolatileData>(sd.GetType().FullName, vd));
							if (!lstForBegin.Contains(sd.GetType().FullName)) {
								lstForBegin.Add(sd.GetType().FullName);
							}
						}
					}
				}
				DataType dt = this.OutputType;
				// Qual/quant processors are offered as new entries only when the output type
				// includes none of the SPECTRUM, CHROMATOGRAM or ANY masks in full.
				bool bCreateInstanceForQuant = (((ulong)dt & (ulong)DataType.SPECTRUM) != (ulong)DataType.SPECTRUM && ((ulong)dt & (ulong)DataType.CHROMATOGRAM) != (ulong)DataType.CHROMATOGRAM && (((ulong)dt & (ulong)DataType.ANY) != (ulong)DataType.ANY));

				foreach (Type pd in Preferences.DPATypes) {
					DataProcessorDefinition pdd = Preferences.GetStaticElement(pd.FullName);
					// Every registered processor class that accepts this output and is not
					// qual/quant is listed with null settings, which means "can be created".
					if ((((ulong)pdd.InputType & 0xFFFFFFFFUL) & (ulong)dt) != 0 && (((ulong)pdd.InputType & 0xFFFFFFFF00000000UL) >> 32 & (ulong)dt) == 0 && !pdd.supportsQualQuantInterface) {
						lstResult.Add(new KeyValuePair<string, VolatileData>(pd.FullName, null));
						if (!lstForBegin.Contains(pd.FullName)) {
							lstForBegin.Add(pd.FullName);
						}
					}
					if (bCreateInstanceForQuant && pdd.supportsQualQuantInterface && !lstForBegin.Contains(pd.FullName)) {
						//Copy the combined settings into the actual list, assume this to be the "LIBRARY" source.
						if (this.InstanceMethod != null) {
							vd = InstanceMethod.SharedProcessingData(m_objInstance, MultiIndex, pdd.GetType());
						}
						if (vd == null) {
							vd = pdd.CombinedMethod(null);
						}
						vd = vd.Clone();
						vd.Mass = MassOfInterest(iFlavour);
						oReplace = null;
						vd.FunctionSettingsCall(this, ref oReplace);
						if (typeof(SpectralData).IsInstanceOfType(oReplace)) {
							vd.SetToolSource(null, (SpectralData)oReplace, ((SpectralData)oReplace).GetType().FullName
								+ ":" + ((SpectralData)oReplace).RCAIp + ":" + ((SpectralData)oReplace).RCAPort, iFlavour);
						} else {
							vd.SetToolSource(null, null, null, iFlavour);
						}
						lstResult.Add(new KeyValuePair<string, VolatileData>(pd.FullName, vd));
						lstForBegin.Add(pd.FullName);
					}
				}
			}
			return lstResult;
		}

		protected virtual void ImmediateModePump(SpectralData sdNew, int iFlavour, VolatileData vData) {
			// The replay length is the mirror's count when a mirror exists, because GetScanSet
			// answers from the mirror.
			int iSize = m_iLastScanset;
			if (m_sdLSCFile != null) {
				iSize = m_sdLSCFile.m_iLastScanset;
			}
			int iNumScansets = 0;
			if (iSize > 0) {
				// GetScanSet may change iType. If it ends up as anything other than TYPENORMAL,
				// with or without FLAGSONLY, one more read with CACHEONLY added is made.
				int iType = (int)SMDescriptionType.FLAGSONLY | (int)SMDescriptionType.TYPENORMAL;
				try {
					//We make the copy of the VolatileData after a LibrarySearch is run, as none of the properties are shared with the
					//incoming data source.
					for (int i = 0; i < iSize; i++) {
						Scanset ss = GetScanSet(i, vData.Mass, ref iType);
						if (ss != null) {
							// Each scanset is disposed as soon as sdNew has taken it, and only
							// non-null scansets are counted.
							sdNew.OnAppendScanSet(this, ss, i);
							ss.Dispose();
							iNumScansets++;
						}
					}
				} finally {
					switch (iType) {
						case (int)SMDescriptionType.TYPENORMAL:
						case (int)SMDescriptionType.FLAGSONLY | (int)SMDescriptionType.TYPENORMAL:
						break;
						default:
						iType |= (int)SMDescriptionType.CACHEONLY; //Force the cleanup of the cache file
						GetScanSet(0, vData.Mass, ref iType);
						break;
					}
				}
			}
			// Not reached if the replay throws, because the finally block has no catch.
			// ImmediateModeFeed handles that.
			sdNew.OnNoMoreScansets(this, iNumScansets);
		}
		private void ImmediateModeFeed(object objParam) {
			bool bResult = true;
			Guid addGuid = Guid.Empty;
			SpectralData sdNewSpectrum = null;
			try {
				// Thread entry point. The argument must be an object[4] holding an int, a string,
				// a VolatileData and a Guid, and any other shape skips the work.
				if (typeof(object[]).IsInstanceOfType(objParam) && ((object[])objParam).Length == 4 && typeof(int).IsInstanceOfType(((object[])objParam)[0]) && typeof(string).IsInstanceOfType(((object[])objParam)[1]) && typeof(VolatileData).IsInstanceOfType(((object[])objParam)[2]) && typeof(Guid).IsInstanceOfType(((object[])objParam)[3]))
                {
					int iFlavour = (int)((object[])objParam)[0];
					string sClass = (string)((object[])objParam)[1];
					VolatileData vdCopy = (VolatileData)((object[])objParam)[2];
					addGuid = (Guid)((object[])objParam)[3];
					string sName = vdCopy.Name;
					// The new node is hidden and gets this node as a source directly, without a
					// pipeline sink, so it receives only what the pump feeds it.
					sdNewSpectrum = (SpectralData)Activator.CreateInstance((Preferences.GetStaticElement(sClass)).GetType(), new object[] { "placeholder", SpectralDataProperties.CHARTHIDDEN });
					sdNewSpectrum.m_lstDataSources.Add(this);

					vdCopy.Mass = MassOfInterest(iFlavour);
					sdNewSpectrum.Method = vdCopy;
					sdNewSpectrum.SampleType = SampleType;
					string sFileName = FileName;
					// An extension is stripped only when the last dot follows the last backslash,
					// so "dir\run.lsc" becomes "dir\run" while "dir.v\run" is kept. An underscore
					// and the settings name are then appended.
					if (sFileName.LastIndexOf('.') > sFileName.LastIndexOf('\\')) {
						sFileName = sFileName.Substring(0, sFileName.LastIndexOf('.'));
					}
					sdNewSpectrum.FileName = sFileName + (String.IsNullOrEmpty(sName) ? "" : ("_" + sName));
					m_SnapshotFilename = sdNewSpectrum.FileName;
					ImmediateModePump(sdNewSpectrum, iFlavour, vdCopy);

				}
			} catch (Exception e) {
				bResult = false;
				Tracer.Exception(e);
			} finally {
				// The result is always reported to viewers with the request key. The temporary
				// node is then unlinked, closed and disposed.
				ChartSnapshotChanged(addGuid, bResult, m_SnapshotFilename);
				if (sdNewSpectrum != null) {
					if (sdNewSpectrum.m_lstDataSources.Contains(this))
                    {
						sdNewSpectrum.m_lstDataSources.Remove(this);
					}
					sdNewSpectrum.OnClose(this, new EventArgs());
					sdNewSpectrum.Dispose();
					sdNewSpectrum = null;
				}
			}
		}
		/// <summary>
		/// For the supplied times supply a scaled intensities for each point to their equivalent in this object. Applies
		/// the scaling as:
		/// result[i] = chart Y at times[i] * (intensities[i] / 4294967295.0);
		/// </summary>
		/// <param name="times">A sorted list of times</param>
		/// <param name="intensities">An array of values where each I[i] should be compared with T[i]</param>
		/// <returns>A scaled intensity values</returns>
		public virtual double[] ScaleProfile(double[] times, double[] intensities) {
			double[] dRtnResult = new double[intensities.Length];
			for (int i = 0; i < intensities.Length; i++) {
				// Each intensity is scaled by the chart value nearest its time. A chart Y of 1000
				// with intensity 2147483647 gives about 500.
				int iBinData = m_cdChartData.FindNearest(times[i]);
				dRtnResult[i] = m_cdChartData.YData(iBinData) * (intensities[i] / 4294967295.0);
			}
			return dRtnResult;
		}

		public static double PeakWidthAtHeight(double[] arrXData, double[] arrYData, double[] arrYBase, double dPeak, double dPeakHeight, double dPCHeight
			, out double dLWidth, out double dRWidth
			) {
			dLWidth = dRWidth = 0.0;
			// The threshold is a percentage of the peak height, so height 1000 at 50 gives 500.
			double dRHeight = dPeakHeight * dPCHeight / 100.0;
			if (arrXData != null && arrYData != null && arrXData.Length > 0) {
				int iIndex = Array.BinarySearch(arrXData, dPeak);
				// With no exact match, the nearer neighbour is chosen. At equal distance the later
				// point wins, and a position beyond the end uses the last point.
				if (iIndex < 0) {
					iIndex = ~iIndex;
					if (iIndex >= arrXData.Length) {
						iIndex--;
					} else if (iIndex > 0) {
						if (dPeak - arrXData[iIndex - 1] < arrXData[iIndex] - dPeak) {
							iIndex--;
						}
					}
				}
				if (iIndex >= 0 && iIndex < arrXData.Length) {
					int tIndex = iIndex;

					//Look through the peak until we get a non peak intensity.
					while (tIndex >= 0 && arrYData[tIndex] - arrYBase[tIndex] > dRHeight) {
						tIndex--;
					}
					if (tIndex < 0) { //Peak profile from edge of peak.
						dLWidth = dPeak - arrXData[0];
					} else if (tIndex < arrYData.Length - 1) { //Interpolate between the points which span the target height to get the width
						dLWidth = dPeak - (arrXData[tIndex] + ((dRHeight - arrYData[tIndex]) / (arrYData[tIndex + 1] - arrYData[tIndex]) * (arrXData[tIndex + 1] - arrXData[tIndex])));
					} //Else do not handle, dLWidth == 0.0 here, this error result causes the zero width we expect for a single point peak.

					tIndex = iIndex;
					//Look through the peak until we get a non peak intensity
					while (tIndex < arrXData.Length && arrYData[tIndex] - arrYBase[tIndex] > dRHeight) {
						tIndex++;
					}

					//Compute the width of the peak
					if (tIndex >= arrXData.Length) { //Handle the off by 1 for the peak at the end
						dRWidth = arrXData[arrXData.Length - 1] - dPeak;
					} else if (tIndex > 0) { //Interpolate between the points which span the target height to get the width
						dRWidth = arrXData[tIndex - 1] + ((1.0 - ((dRHeight - arrYData[tIndex]) / (arrYData[tIndex - 1] - arrYData[tIndex]))) * (arrXData[tIndex] - arrXData[tIndex - 1])) - dPeak;
					}
				}
			}
			return dLWidth + dRWidth;
		}
		/// <summary>
		/// Update a structure to solicit data from the other end of the chain. 
		/// Can assume the iChild was created by the UPDATE or ADD commands.
		/// </summary>
		/// <param name="iFlavour">The UI flavour of the user command</param>
		/// <param name="sClass">The origin data source type info</param>
		/// <param name="vData">Configuration of the request</param>
		/// <param name="iChild">An index to the child which is to be updated or -1 for this one</param>
		/// <param name="iCmd">The command code</param>
		/// <returns>A structure containing an index (-1 for failure, 0+ for success) and the newly created object or null on error</returns>
		public virtual KeyValuePair<int, IChartDataSource> UpdateFunctionSettings(Guid responseKey, int iFlavour, string sClass, VolatileData vData, int iChild, int iCmd) {
			if (iFlavour < 0) {
				iFlavour = ~iFlavour;
			}
			KeyValuePair<int, IChartDataSource> kResult = new KeyValuePair<int, IChartDataSource>(-1, null);
			DataProcessorDefinition pdd = Preferences.GetStaticElement(sClass);
			// Immediate mode starts a worker thread and returns (-1, null) at once. The outcome
			// reaches viewers through the snapshot-changed event.
			if (iCmd == UpdateFunctionSettings_CMD_ImmediateMode) {
				ParameterizedThreadStart pts = new ParameterizedThreadStart(ImmediateModeFeed);
				Preferences.AllocateThread(pts, "Immediate Feed " + this.GetType().Name + " to " + sClass + " GUID " + responseKey).Start(new object[] { iFlavour, sClass, vData, responseKey });
			} else if (iCmd == UpdateFunctionSettings_CMD_Add || iCmd == UpdateFunctionSettings_CMD_UpdatePeakStatus) {
				DataType dt = pdd.InputType;
				// Adding creates a method-designer node of the requested class if that class
				// accepts this node's output. Its key is the listener count before linking, which
				// is the position where it is appended.
				if ((((ulong)dt & 0xFFFFFFFFUL/*bottom, dwords!*/) & (ulong)OutputType) != 0 && (((ulong)dt & 0xFFFFFFFF00000000UL /*top, dwords!*/) >> 32 & (ulong)OutputType) == 0) {
					SpectralData spTarget = (SpectralData)Activator.CreateInstance(pdd.GetType(), new object[] { "placeholder", SpectralDataProperties.METHODDESIGNER });

					//We set the VData here as we know we are representing this peak in the plot based on the mass of our type.
					vData.Mass = MassOfInterest(iFlavour);
					spTarget.Method = vData;
					spTarget.AddGuid = responseKey; //add back the guid of the caller
					spTarget.MethodDesignMode = true;//We require this so that the target can refuse to save when invoked thus.
					int iCount = m_lstDataListeners.Count;
					kResult = new KeyValuePair<int, IChartDataSource>(iCount, spTarget); //We add it to the end
					// When the data is already complete and the new node can process offline, or
					// for a peak-status update, it is linked without filling and in manual mode.
					// Otherwise it is linked normally and is fed as scansets are pushed.
					if (m_bDataLoaded && (spTarget.CanProcessOffline || iCmd == UpdateFunctionSettings_CMD_UpdatePeakStatus)) {
						spTarget.AddDataSource(this, true, false, true);
					} else {
						spTarget.AddDataSource(this, true);
					}
					//Assign our UI description to the one newly created. It is used for any UI created by the newly created object.
					spTarget.SampleType = SampleType;
					spTarget.SetMethod(VData.MethodName, VData.MethodId, VData.InstanceFlags);
					spTarget.SetCallbacks(m_objInstance, InstanceMethod);
					spTarget.FileName = this.FileName;
					spTarget.PrepareForAcquire(Guid.Empty);
					spTarget.ChangeDPAState(DPAStatus.ACQUIRING);
					// The new node's sink is force-completed, and the node processes the finished
					// data on its own thread, with this node as the source.
					if (m_bDataLoaded && spTarget.CanProcessOffline) {
						m_pipeline.ForceComplete(spTarget.UniqueId);
						Preferences.AllocateThread(new ParameterizedThreadStart(spTarget.ProcessOffline), "Offline process " + sClass).Start(this);
					}
				} else if (pdd.supportsQualQuantInterface) {
					VolatileData vdTest = pdd.NewMethod(null);
					object oReplace = null;
					// A qual/quant class that does not accept this output may return an existing
					// node through FunctionSettingsCall, and that node is used instead.
					if (vdTest.FunctionSettingsCall(this, ref oReplace) && oReplace != null && typeof(SpectralData).IsInstanceOfType(oReplace)) {
						kResult = new KeyValuePair<int, IChartDataSource>(iChild, (SpectralData)oReplace);
					}
				}
			} else if (iChild == -1) { //We are the target of the command.
				if (iCmd == UpdateFunctionSettings_CMD_Update) {
					// Update on this node stops it, applies the new method, and reassigns FileName
					// so it is derived again from the source.
					MethodDesignMode = true;
					ChangeDPAState(DPAStatus.STOPPED);
					Method = vData;
					FileName = FileName;
					PrepareForAcquire(Guid.Empty);
					// Complete data that can be processed offline is reprocessed on a new thread
					// from the primary source. Otherwise everything is reset and acquisition
					// restarts, so the sources feed the node again.
					if (m_bDataLoaded && CanProcessOffline) {
						Reset(false);
						PrimaryDataSource.m_pipeline.ForceComplete(UniqueId);
						ChangeDPAState(DPAStatus.STOPPED);
						Preferences.AllocateThread(new ParameterizedThreadStart(ProcessOffline), "Offline process " + sClass).Start(PrimaryDataSource);
					} else {
						Reset(true);
						ChangeDPAState(DPAStatus.ACQUIRING);
					}
				} else if (iCmd == UpdateFunctionSettings_CMD_20) {
					// Command 20 goes to the source for qual/quant classes. Otherwise it goes to
					// the first ChromIon listener, and one is added if none exists.
					if (pdd.supportsQualQuantInterface) {
						if (PrimaryDataSource != null) {
							kResult = PrimaryDataSource.UpdateFunctionSettings(responseKey, iFlavour, sClass, vData, iChild, iCmd);
						}
					} else {
						bool bWasFound = false;
						foreach (SpectralData ssdd in m_lstDataListeners) {
							if ((bWasFound = ssdd != null && ssdd.GetType().FullName == "Norrato.TOFDS.DPA.ChromIon")) {
								kResult = ssdd.UpdateFunctionSettings(responseKey, iFlavour, sClass, vData, iChild, iCmd);
								break;
							}
						}
						//We are the scansets it is our job to find a chromion somewhere and update
						if (!bWasFound) {
							kResult = UpdateFunctionSettings(responseKey, iFlavour, "Norrato.TOFDS.DPA.ChromIon", vData, m_lstDataListeners.Count, UpdateFunctionSettings_CMD_Add);
						}
					}
				}
			} else {
				SpectralData sTarget = null;
				// Show5 looks for a listener of the class whose mass matches, or the only
				// listener, and reports its position among non-null, non-mirror listeners. If none
				// matches, mass-matching listeners are asked recursively.
				if (iCmd == UpdateFunctionSettings_CMD_Show5) {
					int iCounter = 0;
					for (int i = 0; i < m_lstDataListeners.Count; i++) {
						if (m_lstDataListeners[i] != null && m_lstDataListeners[i] != m_sdLSCFile) {
							if (m_lstDataListeners[i].MassOfInterest() == vData.Mass || m_lstDataListeners.Count == 1) {
								if (m_lstDataListeners[i].GetType().FullName == sClass) {
									iChild = iCounter;
									sTarget = m_lstDataListeners[i];
									break;
								}
							}
							iCounter++;
						}
					}
					if (sTarget == null) {
						for (int i = 0; i < m_lstDataListeners.Count; i++) {
							if (m_lstDataListeners[i] != null && m_lstDataListeners[i] != m_sdLSCFile) {
								if (m_lstDataListeners[i].MassOfInterest() == vData.Mass || m_lstDataListeners.Count == 1) {
									kResult = m_lstDataListeners[i].UpdateFunctionSettings(responseKey, iFlavour, sClass, vData, iChild, iCmd);
									if (kResult.Key != -1 && kResult.Value != null) {
										iChild = kResult.Key;
										sTarget = (SpectralData)kResult.Value;
										break;
									}
								}
							}
						}
					}
				} else {
					// Other commands address a listener by its position among non-null, non-mirror
					// listeners. Update also requires the class to match.
					int iCounter = 0;
					for (int i = 0; i < m_lstDataListeners.Count; i++) {
						if (m_lstDataListeners[i] != null && m_lstDataListeners[i] != m_sdLSCFile) {
							if (iCounter == iChild) {
								if (m_lstDataListeners[i].GetType().FullName != sClass && iCmd == UpdateFunctionSettings_CMD_Update) {
									break;
								}
								sTarget = m_lstDataListeners[i];
								break;
							}
							iCounter++;
						}
					}
				}
				if (sTarget != null) {
					switch (iCmd) {
						case UpdateFunctionSettings_CMD_Update:
						sTarget.UpdateFunctionSettings(responseKey, iFlavour, sClass, vData, -1, UpdateFunctionSettings_CMD_Update);
						kResult = new KeyValuePair<int, IChartDataSource>(iChild, sTarget);
						break;
						case UpdateFunctionSettings_CMD_Show2:
						case UpdateFunctionSettings_CMD_Show5:
						kResult = new KeyValuePair<int, IChartDataSource>(iChild, sTarget);
						break;
						case UpdateFunctionSettings_CMD_Remove:
						// Remove stops the target and runs its OnClose, which disposes it unless a
						// remote viewer defers the close.
						if (sTarget != null) {
							sTarget.ChangeDPAState(DPAStatus.STOPPED);
							sTarget.OnClose(this, null);
						}
						break;
					}
				} else if (pdd.supportsQualQuantInterface) {
					// Without a direct target, qual/quant listeners with the same mass are probed
					// with child indexes 0, 1, 2… until one reports the requested class, or until
					// a probe returns both -1 and null.
					string sMass = MassOfInterest(iFlavour);
					for (int i = 0; i < m_lstDataListeners.Count; i++) {
						SpectralData ssdd = m_lstDataListeners[i];
						if (ssdd != null && ssdd.supportsQualQuantInterface && ssdd.MassOfInterest(0) == sMass) {
							int iIndex = 0;
							KeyValuePair<int, IChartDataSource> kTry;
							do {
								kTry = ssdd.UpdateFunctionSettings(responseKey, 0, sClass, vData, iIndex, iCmd);
								if (kTry.Value != null && kTry.Value.UnderlyingClass == sClass) {
									kResult = kTry;
									break;
								}
								iIndex++;
							} while (kTry.Key != -1 || kTry.Value != null);
						}
						if (kResult.Key != -1 || kResult.Value != null) {
							break;
						}
					}
					// An update that finds nothing either updates a node supplied by
					// FunctionSettingsCall for the same mass or falls back to adding a new node.
					if (kResult.Key == -1 && kResult.Value == null && iCmd == UpdateFunctionSettings_CMD_Update) {
						VolatileData vdTest = pdd.NewMethod(null);
						object oReplace = null;
						if (vdTest.FunctionSettingsCall(this, ref oReplace) && oReplace != null
							&& typeof(SpectralData).IsInstanceOfType(oReplace)
							&& ((SpectralData)oReplace).MassOfInterest() == vData.Mass) {
							((SpectralData)oReplace).UpdateFunctionSettings(responseKey, iFlavour, sClass, vData, -1, UpdateFunctionSettings_CMD_Update);
						} else {
							kResult = UpdateFunctionSettings(responseKey, iFlavour, sClass, vData, iChild, UpdateFunctionSettings_CMD_Add);
						}
					} else if (kResult.Key == -1 && kResult.Value == null && iCmd == UpdateFunctionSettings_CMD_Show2) {
						object oReplace = null;
						vData.FunctionSettingsCall(this, ref oReplace);
						kResult = new KeyValuePair<int, IChartDataSource>(iChild, (SpectralData)oReplace);
					}
				}
			}
			return kResult;
		}

		public string ParentString {
			get {
				string sResult = "";
				SpectralData sd = this.PrimaryDataSource;
				if (sd != null) {
					// Format is "ip:port:flavour" of the primary source. RCAIp may block until the
					// source's server has an address.
					sResult = sd.RCAIp + ":" + sd.RCAPort + ":" + sd.GetMassFlavour(MassOfInterest(), false);
				}
				return sResult;
			}
		}

		public string UnderlyingClass {
			get {
				return GetType().FullName;
			}
		}

		public bool SaveUnderlyingMethod(string sNewName, string sAuthor, string sCompany, string sComment, bool _readOnly, ref string sError) {
			bool bResult = false;
			if (InstanceMethod != null) {
				try {
					// Any exception from the host makes the save report failure.
					if (InstanceMethod.SaveMethodAs(m_objInstance, sNewName, sAuthor, sCompany, sComment, _readOnly, ref sError)) {
						bResult = true;
					}
				} catch (Exception) {
				}
			}
			return bResult;
		}

		/// <summary>
		/// Allows a remote object to invoke any public method or a private method which is spec'd as creatable through reflection.
		/// Note - This has potentially serious security implications, lets reserve it only for LSC as it is a singleton+
		/// </summary>
		/// <param name="_name">Name of method</param>
		/// <param name="_args">an objectified list of parameters</param>
		/// <returns>an objectified list of parameters plus return value listed first</returns>
		public object[] RemoteInvoke(string _name, object[] _args) {
			// Public methods are tried first, then non-public instance methods. The result list
			// holds the return value first, omitted when it is null, followed by the out
			// arguments, which reflection writes back into _args. A null return therefore moves
			// the out values to the front.
			MethodInfo mi = this.GetType().GetMethod(_name);
			if (mi == null) {
				mi = this.GetType().GetMethod(_name, BindingFlags.Instance | BindingFlags.NonPublic);
				if (mi == null) {
					throw new Exception("Unsupported command");
				}
			}
			List<object> lstParams = new List<object>();
			object oResult = mi.Invoke(this, _args);
			if (oResult != null) {
				lstParams.Add(oResult);
			}
			int i = 0;
			foreach (var pi in mi.GetParameters()) {
				if (pi.IsOut && i < _args.Length) {
					lstParams.Add(_args[i]);
				}
				i++;
			}
			return lstParams.ToArray();
		}

        #region CrossLinkedInterface
        public IChartDataSource ParentDataSource
        {
			get
            {
				return PrimaryDataSource;
			}
		}
		/// <summary>
		/// The regions of interest active for this object's method.
		/// </summary>
		/// <returns>A list of regions of interest.</returns>
		public List<RegionOfInterest> ActiveRegionsOfInterest {
			get {
				// Needs SetCallbacks to have supplied InstanceMethod.
				return InstanceMethod.GetActiveRegionsOfInterest(m_objInstance, MultiIndex);
			}
			set {
				InstanceMethod.SetActiveRegionsOfInterest(m_objInstance, MultiIndex, value);
				//Inform every display of the chain, starting from the primary data source, that the regions have changed.
				SpectralData sd = this;
				while (sd.PrimaryDataSource != null) {
					sd = sd.PrimaryDataSource;
				}
				sd.RegionsOfInterestChanged();
			}
		}
		public void ForceRefresh() {
			// Raises AppendScanset so that subscribers redraw.
			FireAppendScanset();
		}
		/// <summary>
		/// Recursively informs the SpectralData synchronized displays that the ROI associated with its Method has changed, 
		/// These should also recieve the Primary Data Source ROI too
		/// </summary>
		protected virtual void RegionsOfInterestChanged() {
			// Passes the change recursively to every non-null listener.
			for (int i = 0; i < m_lstDataListeners.Count; i++) {
				if (m_lstDataListeners[i] != null) {
					m_lstDataListeners[i].RegionsOfInterestChanged();
				}
			}
		}
		/// <summary>
		/// Returns a RegionOfInterest on the basis of its Guid key from the private Region of Interest List
		/// </summary>
		/// <param name="gKey">Guid of the region of interest</param>
		/// <returns>The region of interest or null if it cannot be found.</returns>
		public RegionOfInterest FindRegionOfInterest(Guid gKey) {
			return InstanceMethod.FindRegionOfInterest(m_objInstance, MultiIndex, gKey);
		}

		public KeyValuePair<string, Guid> StateData {
			get {
				// An empty name and Guid.Empty mean the host has no result container.
				KeyValuePair<string, Guid> result = new KeyValuePair<string, Guid>(string.Empty, Guid.Empty);
				string sName = null;
				Guid gKey = Guid.Empty;
				if (InstanceMethod != null && InstanceMethod.ResultContainer(m_objInstance, MultiIndex, ref sName, ref gKey)) {
					result = new KeyValuePair<string, Guid>(sName, gKey);
				}
				return result;
			}
		}

		public bool IsPrimaryNode {
			get {
				bool bResult = false;
				// True when the node has no non-null source.
				if (this.PrimaryDataSource == null) {
					bResult = true;
				}
				return bResult;
			}
		}

		public virtual ContextMenuStrip DropMenu() {
			return null;
		}

		public void SetCallbacks(object objInstance, IInstanceMethod instanceMethod) {
			// Must be called before the regions-of-interest, report and signal-to-noise members,
			// which go through these references.
			m_objInstance = objInstance;
			InstanceMethod = instanceMethod;
		}

		public bool IsModified {
			get {
				bool bResult = false;
				if (InstanceMethod != null) {
					try {
						// Exceptions from the host read as "not modified".
						bResult = InstanceMethod.IsModified(m_objInstance);
					} catch (Exception) {
					}
				}
				return bResult;
			}
		}
		/// <summary>
		/// Whether the underlying method is read only.
		/// </summary>
		public bool IsMethodReadOnly {
			get {
				return InstanceMethod != null && InstanceMethod.IsReadOnly;
			}
		}
        /// <summary>
        /// Notifies the instance of the snapshot that has been saved, allowing it to associatively used the guid with our MRU list.
        /// </summary>
        /// <param name="_snapShotGuid"></param>
        public void UpdateMRU(Guid _snapShotGuid)
        {
            if (InstanceMethod != null)
            {
                try
                {
                    InstanceMethod.UpdateMRU(m_objInstance, _snapShotGuid);
                }
                catch (Exception) { }
            }
        }
        public void SetMethod(string sMethodName, Guid idMethod, MethodInstanceFlags mif)
        {
            VData.MethodName = sMethodName;
            VData.MethodId = idMethod;
            // The IAM instance flag marks the method as always modified.
            VData.IsAlwaysModified = (mif == MethodInstanceFlags.IAM);
			VData.InstanceFlags = mif;
                  Tracer.Info($"Method Name={sMethodName}PREPAHEAD::mif={mif}");
		}
		public string MethodName {
			get {
				return VData.MethodName;
			}
		}

		#endregion CrossLinkedInterface

		#region PeakIntegration

		public int ExtractIonTrace(int iFlavour, double dStartRT, double dEndRT, ref double[] arrTimes, ref uint[] arrState, ref ExtractPeakInfo[] arrPeakInfo) {
			// Convenience overload without a progress callback.
			return ExtractIonTrace(iFlavour, dStartRT, dEndRT, ref arrTimes, ref arrState, ref arrPeakInfo, null);
		}

		public virtual int ExtractIonTrace(int _iFlavour, double _dStartRT, double _dEndRT, ref double[] _arrTimes, ref uint[] _arrState, ref ExtractPeakInfo[] _arrPeakInfo, ReadAheadBuffer.ExtractIonTraceCallback _callback) {
			int iResult = 0;
			List<ExtractPeakInfo> lstInfo = new List<ExtractPeakInfo>(_arrPeakInfo.Length);
			for (int i = 0; i < _arrPeakInfo.Length; i++) {
				List<ExtractPeakIon> lstIons = new List<ExtractPeakIon>(_arrPeakInfo[i].arrIons.Length);
				ExtractPeakInfo epi = new ExtractPeakInfo();
				epi.blType = _arrPeakInfo[i].blType;
				epi.dEnd = _arrPeakInfo[i].dEnd;
				epi.dEndY = _arrPeakInfo[i].dEndY;
				epi.dPeak = _arrPeakInfo[i].dPeak;
				epi.dPeakWidth = _arrPeakInfo[i].dPeakWidth;
				epi.dStart = _arrPeakInfo[i].dStart;
				epi.dStartY = _arrPeakInfo[i].dStartY;
				epi.dtType = _arrPeakInfo[i].dtType;
				epi.regionId = _arrPeakInfo[i].regionId;
				// Only ions not yet cached for this time window are requested. Peaks with no
				// missing ions are dropped from the request.
				for (int j = 0; j < _arrPeakInfo[i].arrIons.Length; j++) {
					if (!m_ExtractedIonsCache.Contains(_arrPeakInfo[i].arrIons[j].dMassLo, _arrPeakInfo[i].arrIons[j].dMassHi, _dStartRT, _dEndRT)) {
						lstIons.Add(_arrPeakInfo[i].arrIons[j]);
					}
				}
				if (lstIons.Count > 0) {
					epi.arrIons = lstIons.ToArray();
					lstInfo.Add(epi);
				}
			}
			if (lstInfo.Count > 0) {
				var arrInfo = lstInfo.ToArray();
				// The first request that misses the cache also builds the cache's time and state
				// arrays.
				if (!m_ExtractedIonsCache.CreatedTimes) {
					double dStart = Double.MinValue;
					double dEnd = Double.MaxValue;
					//Get all the data once, this creates the exact times extracted for future points, and the state data.
					IntExtractIonTrace(_iFlavour, dStart, dEnd, ref _arrTimes, ref _arrState, ref arrInfo, _callback);
					m_ExtractedIonsCache.CreateTimeCache(_arrTimes, _arrState);
				}
				// The mirror answers when it exists. Otherwise the primary source answers, using
				// the flavour it assigns to this node's mass.
				if (VData.SaveToLSC && m_sdLSCFile != null) {
					iResult = m_sdLSCFile.ExtractIonTrace(_iFlavour, _dStartRT, _dEndRT, ref _arrTimes, ref _arrState, ref arrInfo, _callback);
				} else if (PrimaryDataSource != null) {
					iResult = PrimaryDataSource.ExtractIonTrace(PrimaryDataSource.GetMassFlavour(MassOfInterest(_iFlavour), false), _dStartRT, _dEndRT, ref _arrTimes, ref _arrState, ref arrInfo, _callback);
				}
				// Only results with a positive count are cached.
				if (iResult > 0) {
					m_ExtractedIonsCache.AddPeakIons(arrInfo, _arrTimes, _arrState, _dStartRT, _dEndRT);
				}
			}
			// The caller's arrays are always filled from the cache, so the result reflects both
			// new and previously cached ions.
			iResult = m_ExtractedIonsCache.GetExtractedIons(_dStartRT, _dEndRT, ref _arrTimes, ref _arrState, ref _arrPeakInfo);
			return iResult;
		}

		private int IntExtractIonTrace(int _iFlavour, double _dStartRT, double _dEndRT, ref double[] _arrTimes, ref uint[] _arrState, ref ExtractPeakInfo[] _arrPeakInfo, ReadAheadBuffer.ExtractIonTraceCallback _callback) {
			int iResult = 0;
			// Same routing as in ExtractIonTrace, but without using the cache.
			if (VData.SaveToLSC && m_sdLSCFile != null) {
				iResult = m_sdLSCFile.ExtractIonTrace(_iFlavour, _dStartRT, _dEndRT, ref _arrTimes, ref _arrState, ref _arrPeakInfo, _callback);
			} else {
				SpectralData sd;
				if ((sd = PrimaryDataSource) != null) {
					iResult = sd.ExtractIonTrace(sd.GetMassFlavour(MassOfInterest(_iFlavour), false), _dStartRT, _dEndRT, ref _arrTimes, ref _arrState, ref _arrPeakInfo, _callback);
				}
			}
			return iResult;
		}

		public virtual void GenerateIonTraceNaturalBaseline(double[] arrTimes, ExtractPeakIon[] arrIons) {
			for (int i = 0; i < arrIons.Length; i++) {
				double[] arrBaseY;
				// Each ion gets a baseline from the in-house generator with both tuning arguments
				// set to 0.
				PeakDetection.ChromatogramProcessing.GenerateInHouseBaseLine(arrTimes, arrIons[i].arrY, 0, 0, out arrBaseY);
				arrIons[i].arrBaseline = arrBaseY;
			}
		}

		public virtual void ExtractIonPeak(int iFlavour, double dStartRT, double dEndRT, ref double[] arrTimes, ref uint[] arrState, ref ExtractPeakInfo[] arrPeakInfo) {
			double dBSRT = 0.0;
			// The trace length is the number of chart points between the two retention times,
			// inclusive, so indices 10 to 19 give 10 points.
			int iAdjust = FindChartX(-1, dStartRT, ref dBSRT);
			int iPointLength = FindChartX(-1, dEndRT, ref dBSRT) - iAdjust + 1;
			for (int i = 0; i < arrPeakInfo.Length; i++) {
				for (int j = 0; j < arrPeakInfo[i].arrIons.Length; j++) {
					arrPeakInfo[i].arrIons[j].arrY = new double[iPointLength];
					arrPeakInfo[i].arrIons[j].arrBaseline = new double[iPointLength];
					Array.Clear(arrPeakInfo[i].arrIons[j].arrBaseline, 0, iPointLength);
					arrPeakInfo[i].arrIons[j].dArea = arrPeakInfo[i].arrIons[j].dHeight = 0.0;
					if (arrPeakInfo[i].arrIons[j].dMassLo == Double.MinValue && arrPeakInfo[i].arrIons[j].dMassHi == Double.MaxValue) {
						//This special case is to correct for the impedance mismatch between ChartData and the IChartDataSource.
						Array.Copy(this.m_cdChartData.YDataArray(), iAdjust, arrPeakInfo[i].arrIons[j].arrY, 0, iPointLength);
					}
				}
			}
			ExtractIonTrace(iFlavour, dStartRT, dEndRT, ref arrTimes, ref arrState, ref arrPeakInfo);
			for (int peakInfoIndex = 0; peakInfoIndex < arrPeakInfo.Length; peakInfoIndex++) {
				for (int iIon = 0; iIon < arrPeakInfo[peakInfoIndex].arrIons.Length; iIon++) {
					// From the point nearest the expected apex, the nearest local maximum on each
					// side is found and the closer one is chosen, the right one on a tie. The
					// boundaries then extend outwards to a local minimum or zero. For Y =
					// [0,2,5,3,1,0] with the apex near index 3, the apex moves to 2, the bounds
					// are 0 and 5, the area is 11 and the height is 5.
					int iMid = Array.BinarySearch(arrTimes, arrPeakInfo[peakInfoIndex].dPeak);
					if (iMid < 0) {
						iMid = ~iMid;
					}
					int iPeakStart = iMid;
					for (; iPeakStart >= 0; iPeakStart--) {
						if ((iPeakStart == 0 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart - 1] <= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart])
						&& (iPeakStart == iPointLength - 1 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart + 1] <= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart])
						) {
							break; //This is the nearest all ascents and max bind from peak centre
						}
					}
					int iPeakEnd = iMid;
					for (; iPeakEnd < iPointLength; iPeakEnd++) {
						if ((iPeakEnd == 0 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd - 1] <= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd])
						&& (iPeakEnd == iPointLength - 1 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd + 1] <= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd])
						) {
							break; //This is the nearest all ascents and max bind from peak centre
						}
					}
					if (Math.Abs(iMid - iPeakStart) < Math.Abs(iPeakEnd - iMid)) {
						iMid = iPeakStart;
					} else {
						iMid = iPeakEnd;
					}
					if (iMid >= iPointLength) {
						iMid = iPointLength - 1;
					}
					if (iMid < 0) {
						iMid = 0;
					}
					arrPeakInfo[peakInfoIndex].arrIons[iIon].dPeak = arrTimes[iMid];
					iPeakStart = iMid - 1;
					for (; iPeakStart >= 0; iPeakStart--) {
						if ((arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart] == 0.0
							|| iPeakStart == 0 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart - 1] >= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart])
						&& (arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart] == 0.0
							|| iPeakStart == iPointLength - 1 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart + 1] >= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart])
						) {
							break; //This is the nearest all descents from peak centre
						}
					}
					if (iPeakStart < 0) {
						iPeakStart++;//Need to reset back to beginning of the peak
					}
					arrPeakInfo[peakInfoIndex].arrIons[iIon].dStart = arrTimes[iPeakStart];
					iPeakEnd = iMid + 1;
					for (; iPeakEnd < iPointLength; iPeakEnd++) {
						if ((arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd] == 0.0
						|| iPeakEnd == 0 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd - 1] >= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd])
						&& (arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd] == 0.0
						|| iPeakEnd == iPointLength - 1 || arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd + 1] >= arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakEnd])
						) {
							break; //This is the nearest all descents from peak centre
						}
					}
					if (iPeakEnd >= iPointLength) {
						iPeakEnd = iPointLength - 1;
					}
					arrPeakInfo[peakInfoIndex].arrIons[iIon].dEnd = arrTimes[iPeakEnd];
					// Area is the plain sum of trace values between the bounds, and height is the
					// largest of them.
					for (; iPeakStart <= iPeakEnd; iPeakStart++) {
						arrPeakInfo[peakInfoIndex].arrIons[iIon].dArea += arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart];
						if (arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart] > arrPeakInfo[peakInfoIndex].arrIons[iIon].dHeight) {
							arrPeakInfo[peakInfoIndex].arrIons[iIon].dHeight = arrPeakInfo[peakInfoIndex].arrIons[iIon].arrY[iPeakStart];
						}
					}

					arrPeakInfo[peakInfoIndex].arrIons[iIon].dWidth = arrPeakInfo[peakInfoIndex].arrIons[iIon].dEnd - arrPeakInfo[peakInfoIndex].arrIons[iIon].dStart;
				}
			}
		}

		#endregion PeakIntegration

		#region AdditionalTIMSFunctionalityToBeMigratedToTheThickClient		
		public virtual string GetConfigString(string sName, string sMass, string sDefault) {
			string sValue = string.Empty;
			// The default is used whenever the string lookup fails.
			if (GetParameterValue(sName, sMass, -1, out sValue) == false) {
				sValue = sDefault;
			}
			return sValue;
		}
		public virtual void SetConfigString(string sName, string sMass, string sValue, bool bUpdate) {
			// A key held in this node's settings is changed on a clone and applied through an
			// Update command, which restarts processing, or written directly when bUpdate is
			// false. Other keys go to the source, and a root that lacks the key ignores them.
			if (VData.GetConfigValue(sName, "$$NOTFOUND$$", 1) != "$$NOTFOUND$$") {
				if (bUpdate) {
					var vDataTemp = VData.Clone(); //update & mediate engines may be using the VData, Cloning allows us to throw updates at them
					vDataTemp.SetConfigValue(sName, sValue, 1);
					UpdateFunctionSettings(Guid.Empty, 0, UnderlyingClass, vDataTemp, -1, UpdateFunctionSettings_CMD_Update);
				} else {
					VData.SetConfigValue(sName, sValue, 1);
				}
			} else {
				if (PrimaryDataSource != null) {
					PrimaryDataSource.SetConfigString(sName, sMass, sValue, bUpdate);
				}
			}
		}
		public DataType GetCurrentOutputType() {
			return OutputType;
		}
		/// <summary>
		/// Return the network visible IP address for this TOF-DS instance.
		/// </summary>
		public string RCAIp {
			get {
				string sResult = ":";
				if (m_rca != null) {
					sResult = m_rca.ServerIPString();
					//Wait until the listener has been assigned its address
					while (!sResult.Contains(':') && !m_evtClose.WaitOne(0)) {
						Thread.Sleep(50);
						sResult = m_rca.ServerIPString();
					}
				}
				// The text before the first ':' is returned. With no remote access the ":"
				// placeholder becomes an empty string, and "host:1234" gives "host".
				if (sResult.IndexOf(':') >= 0) {
					sResult = sResult.Substring(0, sResult.IndexOf(':'));
				}
				return sResult;
			}
		}
		public int RCAPort {
			get {
				int iResult = 0;
				if (m_rca != null) {
					// The text after the first ':'. It is 0 without remote access or when that
					// text is not a number.
					string sPort = m_rca.ServerIPString();
					int.TryParse(sPort.Substring(sPort.IndexOf(':') + 1), out iResult);
				}
				return iResult;
			}
		}

		/// <summary>
		/// Socket server that lets remote chart viewers follow one node. It forwards pipeline and
		/// node events as framed messages, and ProcessMessage turns incoming frames into reflected
		/// calls on itself or on the node, sending back the results.
		/// </summary>
		private class RemoteChartAccess : SocketComms {
			/// <summary>
			/// When set, a remote close request only echoes Close and leaves the node open.
			/// </summary>
			public bool SuppressCloseEvent = false;
			public bool SuppressCompleteEvent = false;
			protected SpectralData m_sd;
			/// <summary>
			/// Named mutex that serialises socket writes from FireEvent and ProcessMessage, so
			/// frames do not interleave.
			/// </summary>
			protected Mutex m_csWrite;
			/// <summary>
			/// Static, so all instances share one throttle signal. ResetAppendScansetEvent clears
			/// it from the remote side.
			/// </summary>
			protected static System.Threading.ManualResetEvent m_evtAppendScansetEvent = new System.Threading.ManualResetEvent(false);
			protected DateTime dtLastAppend = DateTime.Now;

			public RemoteChartAccess(SpectralData sd) : base(sd.InteropNameHGString) {
				m_sd = sd;
				ScansetPipeline.MassOfInterestDelegate massDel = MassOfInterest;
				// Registers as a sink on the node's pipeline under its own type name, so every
				// pushed scanset and the end of data reach the viewer. StartListening and
				// BlockUntilListening make the constructor return only once the server is
				// accepting connections.
				m_sd.m_pipeline.AddSink(GetType().Name, massDel, AppendScanset, NoMoreScansets, false);
				m_sd.Closing += OnClose;
				if (m_sd.Method != null)
				{
					m_sd.Method.MethodChanged += OnMethodChanged;
				}
				m_sd.FlavoursChanged += FlavoursChanged;
				bool bCreatedNew;
				m_csWrite = new Mutex(false, sd.InteropNameHGString, out bCreatedNew);
				StartListening();
				BlockUntilListening();
			}
			private void OnMethodChanged(object sender, VolatileData newVData) {
				FireEvent("MethodChanged", new object[] { newVData });
			}

			private string MassOfInterest() {
				return m_sd.VData.Mass;
			}
			private void OnClose(object sender, EventArgs e) {
				// Runs on the node's Closing: the viewer is told first, then the socket is closed.
				FireEvent("Close");
				Close();
			}
			public void ChartSnapshotChanged(Guid _clientGuid, bool _snapshotSuccess, string _snapshotFilename) {
				try {
					FireEvent("SnapshotChanged", new object[] { _clientGuid, _snapshotSuccess, _snapshotFilename });
				} catch (Exception ex) {
					Tracer.Exception(ex);
				}
			}
			internal void AppendScanset(SpectralData sd, Scanset ss, int iScanset) {
				AppendScanset(sd, ss, iScanset, false);
			}
			internal void AppendScanset(SpectralData sd, Scanset ss, int iScanset, bool bForce) {
				// At most one update is sent every 500 ms unless forced. A set signal is cleared
				// once 5 seconds have passed since the last send.
				if (bForce || (m_evtAppendScansetEvent.WaitOne(0) && (DateTime.Now - dtLastAppend).TotalMilliseconds > 5000)) {
					m_evtAppendScansetEvent.Reset();
				}
				if (bForce || (DateTime.Now - dtLastAppend).TotalMilliseconds > 500) {
					m_evtAppendScansetEvent.Set();
					int iComplete = 100;
					// Percent complete is the last timestamp against the measurement length,
					// rounded up and capped at 100. 30.2 of 60 gives ceil(50.33) = 51. It is 100
					// when the length is 0.
					double dMeas = sd.MeasurementLength;
					if (dMeas > 0) {
						iComplete = Math.Min(100, (int)Math.Ceiling((sd.m_dLastScansetTimestamp * 100) / dMeas));
					}
					FireEvent("AppendScanset", new object[] { iScanset, iComplete });
					dtLastAppend = DateTime.Now;
				}
			}
			internal void AppendScanset(int iScanset, int iComplete) {
				// Same throttle, using a percentage the caller has already computed.
				if (m_evtAppendScansetEvent.WaitOne(0) && (DateTime.Now - dtLastAppend).TotalMilliseconds > 5000) {
					m_evtAppendScansetEvent.Reset();
				}
				if ((DateTime.Now - dtLastAppend).TotalMilliseconds > 500) {
					m_evtAppendScansetEvent.Set();
					if (iComplete > 100) {
						iComplete = 100;
					}
					FireEvent("AppendScanset", new object[] { iScanset, iComplete });
					dtLastAppend = DateTime.Now;
				}
			}
			internal void NoMoreScansets(SpectralData sd, int iNumScansets) {
				// Carries the node's AddGuid so the viewer can match the completion to its
				// request.
				if (!SuppressCompleteEvent) {
					FireEvent("NoMoreScansets", new object[] { sd.AddGuid });
				}
			}

			internal void FlavoursChanged(IChartDataSource sd) {
				FireEvent("FlavoursChanged", new object[] { ((SpectralData)sd).AddGuid });
			}
			public void FireEvent(string strEvent, params object[] arrParams) {
				// Frame layout: 16 zero bytes, a uint32 name length, the UTF-16 name, then for
				// each parameter a uint32 length and its BinaryFormatter bytes, with length 0
				// standing for null. "Close" gives 16 + 4 + 10 = 30 bytes.
				int iTotal = 16;
				List<byte[]> aList = new List<byte[]>();
				byte[] data = Encoding.Unicode.GetBytes(strEvent);
				iTotal += data.Length + 4;
				aList.Add(data);
				if (arrParams != null) {
					BinaryFormatter BF = new BinaryFormatter();
					foreach (object arrParam in arrParams)
					{
						if (arrParam == null) {
							iTotal += 4;
							aList.Add(null);
						} else {
							MemoryStream SW = new MemoryStream();
							BF.Serialize(SW, arrParam);
							data = SW.ToArray();
							SW.Dispose();
							iTotal += data.Length + 4;
							aList.Add(data);
						}
					}
				}

				data = new byte[iTotal];
				//The 16 byte UUID, this is always zeroed.
				new Guid().ToByteArray().CopyTo(data, 0);
				//Write our outgoing Event name
				BitConverter.GetBytes((uint)(aList[0].Length)).CopyTo(data, 16);
				aList[0].CopyTo(data, 20);
				iTotal = 20 + aList[0].Length;
				for (int i = 1; i < aList.Count; i++) {
					BitConverter.GetBytes((uint)(aList[i] == null ? 0 : aList[i].Length)).CopyTo(data, iTotal);
					iTotal += 4;
					if (aList[i] != null) {
						aList[i].CopyTo(data, iTotal);
						iTotal += aList[i].Length;
					}
				}
				bool bLockAcquired = false;
				try {
					m_csWrite.WaitOne();
					bLockAcquired = true;
					// Each frame is preceded by the "TOFDS_01" marker and its uint32 length. Write
					// errors are logged and not rethrown.
					WriteSocket(Encoding.UTF8.GetBytes("TOFDS_01"));
					WriteSocket(BitConverter.GetBytes((uint)data.Length));
					WriteSocket(data);
				} catch (Exception ex) {
					Tracer.Exception(ex, true, false);
				} finally {
					if (bLockAcquired) {
						m_csWrite.ReleaseMutex();
					}
				}
			}
			protected override void ProcessMessage(byte[] message) {
				//Work out what we should pass where
				byte[] uuid = new byte[16];
				Array.Copy(message, uuid, 16);
				int iLength = BitConverter.ToInt32(message, 16);
				string sData = "";
				if (iLength > 0) {
					sData = Encoding.Unicode.GetString(message, 20, iLength);
				}
				byte[] buffer;
				try {
					if (m_sd != null) {
						object oCall = this;
						// This class's own methods, public or private, are looked up first. Then
						// public SpectralData methods are tried on the owning node.
						MethodInfo mi = GetType().GetMethod(sData, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
						if (mi == null) {
							mi = typeof(SpectralData).GetMethod(sData);
							oCall = m_sd;
						}
						if (mi != null) {
							BinaryFormatter BF = new BinaryFormatter();
							ParameterInfo[] arrPI = mi.GetParameters();
							object[] arrParams = new object[arrPI.Length];
							// Parameter payloads start right after the name.
							int param = iLength + 20;
							for (int i = 0; i < arrPI.Length; i++) {
								int iNew = BitConverter.ToInt32(message, param);
								param += 4;
								if (iNew == 0) {
									arrParams[i] = null;
								} else {
									MemoryStream MS = new MemoryStream(message, param, iNew);
									param += iNew;
									// Each argument is deserialized through a ParameterTypeBinder
									// built for that parameter's declared type.
									BF.Binder = new ParameterTypeBinder(arrPI[i].ParameterType);
									arrParams[i] = BF.Deserialize(MS);
									MS.Dispose();
								}
							}
							object oResult = mi.Invoke(oCall, arrParams);
							MemoryStream SW = new MemoryStream();
							// Reply header: id, name length, name, status 0, and a payload length
							// that is filled in later.
							SW.Write(uuid, 0, 16);
							SW.Write(BitConverter.GetBytes((uint)iLength), 0, 4);
							SW.Write(Encoding.Unicode.GetBytes(sData), 0, iLength);
							SW.Write(BitConverter.GetBytes((int)0), 0, 4); //return
							SW.Write(BitConverter.GetBytes((int)0), 0, 4); //over
							// Void methods report typeof(void) as their return type, so they too
							// write a zero-length return entry.
							if (mi.ReturnType != null) {
								if (oResult == null) {
									SW.Write(BitConverter.GetBytes((int)(0)), 0, 4);
								} else {
									MemoryStream MS = new MemoryStream();
									BF.Serialize(MS, oResult);
									byte[] arrResult = MS.ToArray();
									SW.Write(BitConverter.GetBytes(arrResult.Length), 0, 4);
									SW.Write(arrResult, 0, arrResult.Length);
									MS.Dispose();
								}
							}
							// RemoteInvoke replies carry the elements of its argument array. Other
							// calls carry their out and ref arguments in parameter order.
							if (sData == "RemoteInvoke") {
								if (arrParams[1] != null) {
									for (int i = 0; i < ((object[])arrParams[1]).Length; i++) {
										if (((object[])arrParams[1])[i] == null) {
											SW.Write(BitConverter.GetBytes((int)(0)), 0, 4);
										} else {
											MemoryStream MS = new MemoryStream();
											BF.Serialize(MS, ((object[])arrParams[1])[i]);
											byte[] arrResult = MS.ToArray();
											SW.Write(BitConverter.GetBytes(arrResult.Length), 0, 4);
											SW.Write(arrResult, 0, arrResult.Length);
											MS.Dispose();
										}
									}
								}
							} else {
								for (int i = 0; i < arrPI.Length; i++) {
									if (arrPI[i].IsOut || arrPI[i].ParameterType.IsByRef) {
										if (arrParams[i] == null) {
											SW.Write(BitConverter.GetBytes((int)(0)), 0, 4);
										} else {
											MemoryStream MS = new MemoryStream();
											BF.Serialize(MS, arrParams[i]);
											byte[] arrResult = MS.ToArray();
											SW.Write(BitConverter.GetBytes(arrResult.Length), 0, 4);
											SW.Write(arrResult, 0, arrResult.Length);
											MS.Dispose();
										}
									}
								}
							}
							buffer = SW.ToArray();
							// The payload length placeholder is overwritten with everything after
							// the 28-byte header and the name. For "Close" the header is 38 bytes.
							BitConverter.GetBytes(buffer.Length - (28 + iLength)).CopyTo(buffer, 24 + iLength);
							MethodInfo dispCall = null;
							// Results with a parameterless Dispose are disposed once they have
							// been serialized.
							if (oResult != null) {
								if ((dispCall = oResult.GetType().GetMethod("Dispose", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)) != null) {
									dispCall.Invoke(oResult, null);
								}
							}
							// For RemoteInvoke, argument clean-up applies to the inner method name
							// and its argument array.
							if (sData == "RemoteInvoke") {
								sData = arrParams[0].ToString();
								arrParams = (object[])arrParams[1];
							}
							if (arrParams != null) {
								for (int i = 0; i < arrParams.Length; i++) {
									if (arrParams[i] != null) {
										// A "<method>Dispose" helper on this class, such as
										// FillDataTableDispose, takes precedence and is given the
										// leading arguments. Otherwise each argument's own
										// parameterless Dispose is called.
										if ((dispCall = GetType().GetMethod(sData + "Dispose", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) != null) {
											dispCall.Invoke(this, arrParams.Take(dispCall.GetParameters().Length).ToArray());
										} else if ((dispCall = arrParams[i].GetType().GetMethod("Dispose", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null)) != null) {
											dispCall.Invoke(arrParams[i], null);
										}
									}
								}
							}
						} else {
							// An unknown method is answered with status 1 and a UTF-16 message.
							byte[] data = Encoding.Unicode.GetBytes("Unsupported command");
							buffer = new byte[data.Length + iLength + 28];
							uuid.CopyTo(buffer, 0);
							BitConverter.GetBytes((uint)iLength).CopyTo(buffer, 16);
							if (iLength > 0) {
								Encoding.Unicode.GetBytes(sData).CopyTo(buffer, 20);
							}
							BitConverter.GetBytes((uint)(1)).CopyTo(buffer, 20 + iLength); //return
							BitConverter.GetBytes((uint)data.Length).CopyTo(buffer, 24 + iLength);
							data.CopyTo(buffer, 28 + iLength);
						}
					} else {
						// A missing owner is answered with status 1 and a UTF-16 message as well.
						byte[] data = Encoding.Unicode.GetBytes("Handler not assigned");
						buffer = new byte[data.Length + iLength + 28];
						uuid.CopyTo(buffer, 0);
						BitConverter.GetBytes((uint)iLength).CopyTo(buffer, 16);
						if (iLength > 0) {
							Encoding.Unicode.GetBytes(sData).CopyTo(buffer, 20);
						}
						BitConverter.GetBytes((uint)(1)).CopyTo(buffer, 20 + iLength); //return
						BitConverter.GetBytes((uint)data.Length).CopyTo(buffer, 24 + iLength);
						data.CopyTo(buffer, 28 + iLength);
					}
				} catch (Exception ex) {
					// Exceptions are answered with status 0xFFFFFFFF and the exception message.
					Tracer.Exception(ex, true, false);
					byte[] data = Encoding.Unicode.GetBytes(ex.Message);
					buffer = new byte[data.Length + iLength + 28];
					uuid.CopyTo(buffer, 0);
					BitConverter.GetBytes((uint)iLength).CopyTo(buffer, 16);
					if (iLength > 0) {
						Encoding.Unicode.GetBytes(sData).CopyTo(buffer, 20);
					}
					BitConverter.GetBytes((uint)(0xFFFFFFFF)).CopyTo(buffer, 20 + iLength); //return
					BitConverter.GetBytes((uint)data.Length).CopyTo(buffer, 24 + iLength);
					if (data.Length > 0)
						data.CopyTo(buffer, 28 + iLength);
				}
				bool bLockAcquired = false;
				// The reply uses the same marker and length framing as FireEvent, and write errors
				// are ignored.
				try {
					m_csWrite.WaitOne();
					bLockAcquired = true;
					WriteSocket(Encoding.UTF8.GetBytes("TOFDS_01"));
					WriteSocket(BitConverter.GetBytes((UInt32)buffer.Length));
					WriteSocket(buffer);
				} catch (Exception) {
				} finally {
					if (bLockAcquired) {
						m_csWrite.ReleaseMutex();
					}
				}
			}

			/// <summary>
			/// Limits the types that an argument may be reconstituted as: plain values and collections, the TOF-DS
			/// types, and the types its parameter names or types derived from them.
			/// </summary>
			private sealed class ParameterTypeBinder : System.Runtime.Serialization.SerializationBinder {
				private readonly Type m_typeExpected;

				public ParameterTypeBinder(Type t) {
					m_typeExpected = t;
				}

				/// <summary>
				/// Resolves the serialized type by name and throws SerializationException when it
				/// cannot be found or is not admitted.
				/// </summary>
				public override Type BindToType(string assemblyName, string typeName) {
					Type type = Type.GetType(typeName + ", " + assemblyName, false);
					if (type == null || !IsAllowed(type)) {
						throw new System.Runtime.Serialization.SerializationException("Type not permitted: " + typeName);
					}
					return type;
				}

				private bool IsAllowed(Type type) {
					// Arrays and other element types are judged by their element type. Generic
					// types must also have every type argument admitted.
					if (type.HasElementType) {
						return IsAllowed(type.GetElementType());
					}
					if (type.IsGenericType) {
						foreach (Type arg in type.GetGenericArguments()) {
							if (!IsAllowed(arg)) {
								return false;
							}
						}
					}
					// Plain values, object, string, common value types and
					// System.Collections.Generic types are admitted.
					if (type.IsPrimitive || type.IsEnum || type == typeof(object) || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) ||
						type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(Version) || type.Namespace == "System.Collections.Generic") {
						return true;
					}
					Assembly asm = type.Assembly;
					// Other types must come from one of the four assemblies named here, or be
					// assignable to the expected parameter type.
					return asm == typeof(SpectralData).Assembly || asm == typeof(VolatileData).Assembly ||
						asm == typeof(SocketComms).Assembly || asm == typeof(DetectionType).Assembly || IsNamed(m_typeExpected, type);
				}

				private static bool IsNamed(Type expected, Type type) {
					// Element types and generic arguments of the expected type are unwrapped. An
					// expected type of object admits nothing through this rule.
					if (expected.HasElementType) {
						return IsNamed(expected.GetElementType(), type);
					}
					if (expected.IsGenericType) {
						foreach (Type arg in expected.GetGenericArguments()) {
							if (IsNamed(arg, type)) {
								return true;
							}
						}
					}
					return expected != typeof(object) && expected.IsAssignableFrom(type);
				}
			}

			private ChartData GetChartData(int iFlavour, GetChartType gct, AxisType at, int iZedIndex, int iStart) {
				// Remote entry point for the flavour-based chart request. It returns null when
				// there is no owning node.
				if (m_sd == null) {
					return null;
				}
				return m_sd.GetChartData(iFlavour, gct, at, iZedIndex, iStart);
			}
			private ChartData GetChartData2(GetChartDataInfo _getChartDataInfo, ref int iIndex) {
				// Remote entry point for GetChartData(GetChartDataInfo, ref int). The index comes
				// back as a by-ref value in the reply.
				return m_sd.GetChartData(_getChartDataInfo, ref iIndex);
			}
			public ChartData GetChartData3(DetectionType peakDetector, IntegrationBaseLine blType, int iFlavour, double dRT) {
				return m_sd.GetChartData(peakDetector, blType, iFlavour, dRT);
			}
			private byte[] FunctionSettings(int iFlavour, double dValue) {
				// The layout is: entry count; then for each entry its class name, the ip and port
				// of the node it points to, a Guid for its settings (empty when null), and a count
				// of linked settings with a key and Guid for each. A table of distinct settings
				// follows, each with its Guid, type name and serialized body. One settings
				// instance appears once, however many entries share it.
				List<KeyValuePair<string, VolatileData>> lstResult = m_sd.FunctionSettings(iFlavour, dValue);
				Dictionary<VolatileData, Guid> g2V = new Dictionary<VolatileData, Guid>();
				BinaryWriter bw = new BinaryWriter(new MemoryStream());
				bw.Write(lstResult.Count);
				foreach (KeyValuePair<string, VolatileData> kvp in lstResult)
				{
					List<KeyValuePair<string, VolatileData>> lstCombined = new List<KeyValuePair<string, VolatileData>>();
					string result = string.Empty;
					int port = 0;
					if (kvp.Value != null && typeof(SpectralData).IsInstanceOfType(kvp.Value.ChartDataSource)) {
						result = ((SpectralData)kvp.Value.ChartDataSource).RCAIp;
						port = ((SpectralData)kvp.Value.ChartDataSource).RCAPort;
					}
					if (kvp.Value != null) {
						if (!g2V.ContainsKey(kvp.Value)) {
							g2V.Add(kvp.Value, Guid.NewGuid());
						}
						lstCombined = kvp.Value.LinkedSettings;
					}
					bw.Write(kvp.Key);
					bw.Write(result);
					bw.Write(port);
					if (kvp.Value != null) {
						bw.Write(g2V[kvp.Value].ToByteArray());
					} else {
						bw.Write(Guid.Empty.ToByteArray());
					}
					bw.Write(lstCombined.Count);
					foreach (KeyValuePair<string, VolatileData> kvpp in lstCombined)
					{
						Guid gKey = Guid.Empty;
						if (kvpp.Value != null) {
							if (!g2V.ContainsKey(kvpp.Value)) {
								g2V.Add(kvpp.Value, Guid.NewGuid());
							}
							gKey = g2V[kvpp.Value];
						}
						bw.Write(kvpp.Key);
						bw.Write(gKey.ToByteArray());
					}
				}
				bw.Write(g2V.Count);

				foreach (VolatileData vData in g2V.Keys) {
					bw.Write(g2V[vData].ToByteArray());
					bw.Write(vData.GetType().AssemblyQualifiedName);
					vData.Serialize(bw, false);
				}
				byte[] arrResult = ((MemoryStream)bw.BaseStream).ToArray();
				bw.Close();
				return arrResult;
			}
			private string UpdateFunctionSettings(Guid responseKey, int iFlavour, string sClass, VolatileData vData, int iChild, int iCmd) {
				KeyValuePair<int, IChartDataSource> kvp = m_sd.UpdateFunctionSettings(responseKey, iFlavour, sClass, vData, iChild, iCmd);
				// Returns "index:ip:port:type", or "index:::" when there is no node, such as
				// "-1:::" on failure.
				return kvp.Key.ToString() + ":" + (kvp.Value == null ? "::" : ((SpectralData)kvp.Value).RCAIp + ":" + ((SpectralData)kvp.Value).RCAPort.ToString() + ":" + kvp.Value.GetType().FullName);
			}
			private string MassOfInterest2(int iFlavour) {
				return m_sd.MassOfInterest(iFlavour);
			}
			private string ResetAppendScansetEvent() {
				// Lets a viewer clear the shared throttle signal.
				m_evtAppendScansetEvent.Reset();
				return "Reset";
			}
			private int ExtractIonTrace(int iFlavour, double dStartRT, double dEndRT, ref double[] arrTimes, ref uint[] arrState, ref ExtractPeakInfo[] arrPeakInfo) {
				// Remote entry point without a progress callback. The filled arrays go back as
				// by-ref values.
				return m_sd.ExtractIonTrace(iFlavour, dStartRT, dEndRT, ref arrTimes, ref arrState, ref arrPeakInfo, null);
			}
			public object RemoteInvoke(string sName, object[] args) {
				// Unlike SpectralData.RemoteInvoke, only the return value is produced here.
				// ProcessMessage sends the argument array back separately.
				MethodInfo mi = m_sd.GetType().GetMethod(sName);
				if (mi == null) {
					mi = m_sd.GetType().GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic);
					if (mi == null) {
						throw new Exception("Unsupported command");
					}
				}
				return mi.Invoke(m_sd, args);
			}

			public void FillDataTableDispose(string sName, ReportFileDescription repDesc, List<KeyValuePair<string, SizeF>> imageSizes, DataTable table, List<Image> images) {
				// Runs after a FillDataTable reply has been serialized. It disposes the images
				// held in table cells and in the image list.
				foreach (var oItemArr in table.Rows) {
					foreach (var oItem in ((DataRow)oItemArr).ItemArray) {
						if (typeof(Image).IsInstanceOfType(oItem)) {
							((Image)oItem).Dispose();
						}
					}
				}
				foreach (var imgItem in images)
				{
					imgItem.Dispose();
				}
			}
			private string CloseEvent() {
				// Counts the viewer as gone, then either closes the node or, when closing is
				// suppressed, only echoes Close back.
				DecListeners();
				if (!this.SuppressCloseEvent) {
					m_sd.OnClose(this, null);
				} else {
					FireEvent("Close");
				}
				return "Closed";
			}
			/// <summary>
			/// Get Those Regions (of interest) on the supplied and displayed curve.
			/// </summary>
			/// <returns>List of the regions of interest to the SpectralData.</returns>
			private RegionOfInterestList GetActiveRegionsOfInterest() {
				List<RegionOfInterest> lstRoi = m_sd.ActiveRegionsOfInterest;
				// The result is wrapped in a RegionOfInterestList when it is some other list type,
				// so the reply always has that type.
				if (typeof(RegionOfInterestList).IsInstanceOfType(lstRoi)) {
					return (RegionOfInterestList)lstRoi;
				} else {
					RegionOfInterestList lResult = new RegionOfInterestList();
					lResult.AddRange(lstRoi);
					return lResult;
				}
			}
			/// <summary>
			/// Sets the ROI of interest to this curve.
			/// </summary>
			/// <param name="roil"></param>
			private void SetActiveRegionsOfInterest(RegionOfInterestList roil) {
				// Goes through the node's setter, which also notifies the whole chain.
				m_sd.ActiveRegionsOfInterest = roil;
			}

            protected override System.Net.IPEndPoint ServerEndPoint()
            {
                // The local IP is used unless the registry holds a non-empty
                // "ConnectionInterfaceIP" string. Port 0 lets the system choose a port, which is
                // why RCAPort reads the port back from ServerIPString.
                string sIp = Preferences.LocalIP;
                Preferences.AccessAppRegistryKey("Sequencer\\Settings", delegate (RegistryKey settingsKey) {
                    object oPerm = settingsKey.GetValue("ConnectionInterfaceIP");
                    if (oPerm != null && typeof(string).IsInstanceOfType(oPerm) && !string.IsNullOrEmpty(oPerm.ToString()))
                    {
                        sIp = oPerm.ToString();
                    }
                    return;
                });
                return new System.Net.IPEndPoint(IPAddress.Parse(sIp), 0);
            }
        }
		#endregion AdditionalTIMSFunctionalityToBeMigratedToTheThickClient

		/// <summary>
		/// Ids passed to UserManager.GetUserConfigValueDbl. MassChannelWidth supplies the
		/// power-of-ten divisor used by ExtractIONSubset.
		/// </summary>
		private enum UserConfigurableItem : int {
			MassChannelWidth = 0,
		}

	}
}
