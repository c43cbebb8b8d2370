/*
 * Declares the shared vocabulary that the data system, its processors and instruments pass between
 * them: axis, status, chart, calibration and configuration enums, several of them bit flags, plus
 * event and callback delegate signatures, chart source and hot-spot interfaces, and small data
 * holders. Only CalibLevel has behaviour: a copy constructor and a binary Load/Save pair that must
 * stay in step with each other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

// The global object contract of the TOF-DS family that the files use and no file holds: enums, delegates and
// interfaces shared by the data system, its processors and instruments (members as their callers use them).
namespace Norrato.TOFDS.GlobalObject
{
    public enum AxisType { TIME, RetentionTime, MASS, INTENSITY, INDEX, ACQUIRE, eAxisTime, eAxisQuantity, eAxisResponse }

    /// <summary>State of a data processor or instrument; the upper bits (Busy, CommsError) qualify the state.</summary>
    [Flags]
    public enum DPAStatus
    {
        /// <summary>
        /// Zero means no bit is set, so this state is matched by equality; HasFlag(dpaOFF) is true
        /// for every value.
        /// </summary>
        dpaOFF = 0,
        Offline = 0x1,
        /// <summary>
        /// IDLE, dpaRunning and BUSY share the values of Idle, Running and Busy, so ToString of
        /// such a value may print either name.
        /// </summary>
        Idle = 0x2, IDLE = Idle,
        Waiting = 0x4,
        Running = 0x8, dpaRunning = Running,
        Complete = 0x10,
        Standby = 0x20,
        PowerOff = 0x40,
        Error = 0x80,
        Alarm = 0x100,
        StandAlone_Idle = 0x200,
        StandAlone_Instrument = 0x400,
        PeakCapture = 0x800,
        ACQUIRING = 0x1000,
        SAVING = 0x2000,
        STOPPED = 0x4000,
        INITIALISING = 0x8000,
        /// <summary>
        /// A state and a qualifier combine by OR: Running | Busy is 0x10008, and HasFlag(Busy)
        /// finds the qualifier whatever state bit sits beside it.
        /// </summary>
        Busy = 0x10000, BUSY = Busy,
        CommsError = 0x20000,
    }

    /// <summary>
    /// Horizontal and vertical bits combine, for example LEFT_JUSTIFY | BOTTOM_EDGE is 0x9.
    /// </summary>
    [Flags]
    public enum Alignment { LEFT_JUSTIFY = 0x1, RIGHT_JUSTIFY = 0x2, TOP_EDGE = 0x4, BOTTOM_EDGE = 0x8 }

    public enum AnnotationStyle { None, Region }

    public enum Annotation { None, Standard, XBaseOnly, BarsOnly }

    public enum ExecutionType { None, Direct }

    /// <summary>
    /// ANY is zero, so (value &amp; ANY) == ANY holds for every value and ANY is the empty mask;
    /// SPECTRUM | CHROMATOGRAM is 0x6.
    /// </summary>
    [Flags]
    public enum DataType : ulong { ANY = 0, TOFMS = 0x1, SPECTRUM = 0x2, CHROMATOGRAM = 0x4, LSC = 0x8, DataTypeMass = 0x10 }

    public enum FlagTypes { ERROR, WARNING }

    /// <summary>
    /// CHART_1D and CHART_2D have ordinals 0 and 1 here and in GetChartType, so a cast between the
    /// two enums keeps them; eChartTotalLossScan, ordinal 2, has no counterpart there.
    /// </summary>
    public enum ChartTypes { CHART_1D, CHART_2D, eChartTotalLossScan }

    public enum GetChartType { CHART_1D, CHART_2D }

    public enum ChartToolStep { None }

    [Flags]
    public enum SupportedChartFeature { None = 0 }

    public enum BaselineCorrectionType { None, TopHat }

    [Flags]
    public enum ConfigurationOptionType { Global = 0x1, User = 0x2, Display = 0x4 }

    public enum DataFileTagType { None }

    public enum ApplicationFlavour { Unknown, TOFDS, BenchTOFAnywhere, BenchTOFAnywhereUnlock, Chromspace }

    public enum Calibration_CompoundType { eAnalyte }
    public enum Calibration_CurveType { eLinear, eQuadratic }
    public enum Calibration_CurvefitWeighting { Equal }
    public enum Calibration_OriginType { eConsiderOrigin }
    public enum Calibration_QuantType { eQuantIon }
    public enum Calibration_RB { eArea }
    public enum Calibration_Unit { ng }

    /// <summary>Which chart a data source is asked for.</summary>
    public class GetChartDataInfo
    {
        /// <summary>
        /// The first five fields match the five parameters of IChartDataSource.GetChartData in type
        /// and order.
        /// </summary>
        public int Flavour;
        public GetChartType ChartType;
        public AxisType AxisType;
        public int ZedIndex;
        public int Start;
        public double Position;
        public CDSRequestType RequestType;
        public double Retention1tR;
        public double Retention2tR;
    }

    public class ChartCurveFitting
    {
        public double[] Coefficients;
    }

    public class DisplayStateObject
    {
        public object State;
    }

    public class SuitabilitySettings
    {
        public int iSSKey;
        public double[] arrParams;
        public bool bActive;
    }

    public interface IChartDataSource
    {
        ChartData GetChartData(int iFlavour, GetChartType gct, AxisType at, int iZedIndex, int iStart);
        string GetConfigString(string sName, string sMass, string sDefault);
        string ParentString { get; }
        string UnderlyingClass { get; }
    }

    /// <summary>What a GetChartDataInfo asks for: a description of the chart or the point at an index.</summary>
    public enum CDSRequestType { DESCRIBE, INDEX }

    /// <summary>What a scanset description holds (flags): the type, the flags only, or the cache only.</summary>
    [Flags]
    public enum SMDescriptionType { TYPENORMAL = 0x1, FLAGSONLY = 0x2, CACHEONLY = 0x4 }

    /// <summary>
    /// The data source events pass the source that raised them, so one handler can serve several
    /// sources; only the scanset-added event passes a file name instead.
    /// </summary>
    public delegate void CDSAppendScansetEvent(IChartDataSource cds);
    public delegate void CDSNoMoreScansetsEvent(IChartDataSource cds);
    public delegate void CDSFlavoursChangedEvent(IChartDataSource cds);
    public delegate void CDSCloseEvent(IChartDataSource cds);
    public delegate void CDSScansetAddedEvent(string sFileName);
    public delegate void CDSSnapshotChangedEventHandler(object sender, CDSSnapshotChangedEventArgs e);

    /// <summary>A chart snapshot of a data source was made (or failed) for a printer/client.</summary>
    public class CDSSnapshotChangedEventArgs : EventArgs
    {
        public string FileName;
        public string PrinterName;
        public string ChartId;
        public bool Collapse;

        public CDSSnapshotChangedEventArgs(string sFileName, string sPrinterName, string sChartId, bool bCollapse)
        {
            FileName = sFileName;
            PrinterName = sPrinterName;
            ChartId = sChartId;
            Collapse = bCollapse;
        }
    }

    public interface IChartHotSpotController
    {
        RectangleF HotSpotDragRange(IDataDisplay parent, int iFlavour, object objData, ref string sHint);
        object SelectHotSpot(IDataDisplay parent, int iFlavour, object objData);
    }

    public interface IChartTool
    {
    }

    public interface IAntiNag
    {
        AntiNagItem[] Items { get; }
    }

    public interface IMethod
    {
    }

    public interface ISequence
    {
    }

    public delegate void MethodChangedEventHandler(object sender, VolatileData vdNew);
    public delegate void MethodUpdateEvent(object sender, bool bApplyImmediate);
    public delegate void OpenFileEventHandler(object sender, string sFile);
    public delegate IDataDisplay DisplayConstructorDelegate(string sType);
    public delegate List<KeyValuePair<string, int>> AllReportsDelegate(IChartDataSource cds, int iFlavour);
    /// <summary>
    /// STACmdInvoke takes an InvokeSTAMethodHandler together with the same key and argument array
    /// that handler takes; both return object.
    /// </summary>
    public delegate object InvokeSTAMethodHandler(Enum enumKey, object[] args);
    public delegate object STACmdInvoke(InvokeSTAMethodHandler fn, Enum enumKey, object[] args);
    public delegate void SaveMostRecentDelegate(string sKey, string[] items);
    public delegate string[] LoadMostRecentDelegate(string sKey);
    public delegate void ModifyResultHandler(object param, object lsParam);
}

namespace Norrato.TOFDS
{
    public delegate void ArchiveEventHandler(object sender, ArchiveEventArgs e);
    public delegate void AddReportItemEventHandler(object sender, AddReportItemEventArgs e);
    public delegate void RecalculateResultHandler(object objParam);

    /// <summary>One calibration level: its amount and the responses measured for it.</summary>
    public class CalibLevel
    {
        public double Amount;
        /// <summary>
        /// Starts empty rather than null, so Save and the copy constructor work on a new level,
        /// which saves a count of zero.
        /// </summary>
        public double[] Responses = new double[0];

        public CalibLevel() { }

        /// <summary>
        /// Clones the response array, so changing a response in the copy leaves the source
        /// untouched; doubles are values, so a shallow clone is enough.
        /// </summary>
        public CalibLevel(CalibLevel copy)
        {
            Amount = copy.Amount;
            Responses = (double[])copy.Responses.Clone();
        }

        /// <summary>
        /// Reads the layout Save writes: an 8-byte Amount, a 4-byte count, then that many 8-byte
        /// responses; a negative count throws at the array allocation. Load and Save must change
        /// together, or data already written can no longer be read back.
        /// </summary>
        public void Load(System.IO.BinaryReader br)
        {
            Amount = br.ReadDouble();
            Responses = new double[br.ReadInt32()];
            for (int i = 0; i < Responses.Length; i++)
                Responses[i] = br.ReadDouble();
        }

        /// <summary>
        /// For Amount 2.5 and responses {10, 12}, this writes 8 + 4 + 2 × 8 = 28 bytes.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw)
        {
            bw.Write(Amount);
            bw.Write(Responses.Length);
            foreach (double d in Responses)
                bw.Write(d);
        }
    }
}
