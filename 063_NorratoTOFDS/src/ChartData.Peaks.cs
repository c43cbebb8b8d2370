/*
 * Stores the peaks of a chart and the index-based access to its points and peaks. ChartPeak
 * carries one peak's profile, baseline, measured values and nested sub-peaks, makes deep copies of
 * itself, and writes and reads itself in a fixed binary order. ChartData keeps peaks in
 * m_lstPeaks, reached by peak number through many one-line getters and setters. Every change to
 * the peak count goes through SyncPeaks, just as point changes go through SyncCount. The extent is
 * cached and rebuilt on demand. Serialize and Deserialize carry points, peaks and linear
 * coefficients in one stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
    // The native half of ChartData, continued: point access, extent and the peaks of a chart (each with its
    // profile, baseline, sub-peaks and integration result). The native peak block (pdPeak) holds the peak
    // count; HasPeakData looks at it. The detectors set each peak's values; the chart keeps them.
    [Serializable]
    public class ChartPeak
    {
        /// <summary>
        /// ProfileX and ProfileY are parallel lists. AddPeakProfile always appends to both, which
        /// keeps their counts equal.
        /// </summary>
        public List<double> ProfileX = new List<double>();
        public List<double> ProfileY = new List<double>();
        /// <summary>
        /// Baselines start as empty arrays rather than null, so Write, the copy constructor and the
        /// baseline counters work on a peak that never got a baseline.
        /// </summary>
        public double[] BaselineX = new double[0];
        public double[] BaselineY = new double[0];
        public string Group = string.Empty;
        public Color Colour = Color.Empty;
        public IntegrationBaseLine BaselineType = IntegrationBaseLine.ocNaturalBaseline;
        public IntegrationResult Result;
        public List<ChartPeak> SubPeaks = new List<ChartPeak>();
        /// <summary>
        /// AddPeak sets Apex and Height. The other values, Time1tR and Time2tR included, stay 0
        /// until their setters are called.
        /// </summary>
        public double Apex, Height, Area, Width, SignalToNoise, Time1tR, Time2tR;

        public ChartPeak() { }

        /// <summary>
        /// Deep copy: the lists and arrays are copied and sub-peaks are copied recursively, so
        /// editing the copy's profile or baseline never changes the source.
        /// </summary>
        public ChartPeak(ChartPeak copy)
        {
            ProfileX.AddRange(copy.ProfileX);
            ProfileY.AddRange(copy.ProfileY);
            BaselineX = (double[])copy.BaselineX.Clone();
            BaselineY = (double[])copy.BaselineY.Clone();
            Group = copy.Group;
            Colour = copy.Colour;
            BaselineType = copy.BaselineType;
            Result = copy.Result;
            Apex = copy.Apex; Height = copy.Height; Area = copy.Area; Width = copy.Width;
            SignalToNoise = copy.SignalToNoise; Time1tR = copy.Time1tR; Time2tR = copy.Time2tR;
            foreach (ChartPeak sp in copy.SubPeaks)
                SubPeaks.Add(new ChartPeak(sp));
        }

        /// <summary>
        /// Record layout, which Read must mirror field for field: ProfileX, ProfileY, BaselineX and
        /// BaselineY as length-prefixed arrays; then Group, Colour as ARGB, BaselineType and Result
        /// as Int32; then the seven doubles Apex to Time2tR; then the sub-peak count followed by
        /// each sub-peak, recursively. There is no marker or version, so Write and Read must change
        /// together.
        /// </summary>
        public void Write(System.IO.BinaryWriter bw)
        {
            WriteArray(bw, ProfileX.ToArray()); WriteArray(bw, ProfileY.ToArray());
            WriteArray(bw, BaselineX); WriteArray(bw, BaselineY);
            // BinaryWriter.Write throws on a null string, so a null Group is written as empty and
            // reads back as an empty string.
            bw.Write(Group ?? ""); bw.Write(Colour.ToArgb()); bw.Write((int)BaselineType); bw.Write((int)Result);
            foreach (double d in new double[] { Apex, Height, Area, Width, SignalToNoise, Time1tR, Time2tR })
                bw.Write(d);
            bw.Write(SubPeaks.Count);
            foreach (ChartPeak sp in SubPeaks)
                sp.Write(bw);
        }

        public static ChartPeak Read(System.IO.BinaryReader br)
        {
            ChartPeak pk = new ChartPeak();
            pk.ProfileX.AddRange(ReadArray(br)); pk.ProfileY.AddRange(ReadArray(br));
            pk.BaselineX = ReadArray(br); pk.BaselineY = ReadArray(br);
            pk.Group = br.ReadString(); pk.Colour = Color.FromArgb(br.ReadInt32());
            pk.BaselineType = (IntegrationBaseLine)br.ReadInt32(); pk.Result = (IntegrationResult)br.ReadInt32();
            pk.Apex = br.ReadDouble(); pk.Height = br.ReadDouble(); pk.Area = br.ReadDouble(); pk.Width = br.ReadDouble();
            pk.SignalToNoise = br.ReadDouble(); pk.Time1tR = br.ReadDouble(); pk.Time2tR = br.ReadDouble();
            // The recursion ends at a sub-peak whose stored sub-peak count is 0.
            for (int i = br.ReadInt32(); i > 0; i--)
                pk.SubPeaks.Add(Read(br));
            return pk;
        }

        /// <summary>
        /// Format: an Int32 count, then each double, taking 4 + 8·n bytes. For example, three
        /// values take 28 bytes.
        /// </summary>
        internal static void WriteArray(System.IO.BinaryWriter bw, double[] arr)
        {
            bw.Write(arr.Length);
            foreach (double d in arr)
                bw.Write(d);
        }

        internal static double[] ReadArray(System.IO.BinaryReader br)
        {
            // A negative count read from a damaged stream makes this allocation throw
            // OverflowException.
            double[] arr = new double[br.ReadInt32()];
            for (int i = 0; i < arr.Length; i++)
                arr[i] = br.ReadDouble();
            return arr;
        }
    }

    public partial class ChartData
    {
        /// <summary>
        /// The position in this list is the peak number that every per-peak accessor takes. Numbers
        /// are not checked beforehand, so an out-of-range number throws ArgumentOutOfRangeException
        /// from the list indexer.
        /// </summary>
        protected List<ChartPeak> m_lstPeaks = new List<ChartPeak>();
        /// <summary>
        /// Empty means the bounds are not computed yet. Extent then computes them on the next read,
        /// and Deserialize resets the cache to Empty.
        /// </summary>
        protected RectangleF m_rfExtent = RectangleF.Empty;

        /// <summary>
        /// The array forms return new copies, so changing a returned array never changes the chart.
        /// </summary>
        public virtual double XData(int iIndex) { return m_lstX[iIndex]; }
        public virtual double[] XDataArray() { return m_lstX.ToArray(); }
        public virtual double YData(int iIndex) { return m_lstY[iIndex]; }
        public virtual double[] YDataArray() { return m_lstY.ToArray(); }
        public virtual int Flags(int iIndex) { return m_lstFlags[iIndex]; }
        public virtual int[] FlagsArray() { return m_lstFlags.ToArray(); }
        public virtual int[] PropArray() { return m_lstProp.ToArray(); }

        /// <summary>
        /// Empties the four parallel point lists and the peaks together, then writes the new zero
        /// counts into the native blocks.
        /// </summary>
        public void ClearData()
        {
            m_lstX.Clear();
            m_lstY.Clear();
            m_lstFlags.Clear();
            m_lstProp.Clear();
            m_lstPeaks.Clear();
            SyncCount();
            SyncPeaks();
        }

        /// <summary>Index of the point whose X is nearest dVal (-1 for an empty chart).</summary>
        public virtual int FindNearest(double dVal)
        {
            return Nearest(m_lstX, dVal);
        }

        /// <summary>
        /// Linear scan that returns -1 for an empty list. Only a strictly smaller distance replaces
        /// the current best, so ties keep the earlier index. For example, X = {1, 3} with dVal 2
        /// gives 0.
        /// </summary>
        private static int Nearest(IList<double> lst, double dVal)
        {
            int iRet = -1;
            for (int i = 0; i < lst.Count; i++)
                if (iRet < 0 || Math.Abs(lst[i] - dVal) < Math.Abs(lst[iRet] - dVal))
                    iRet = i;
            return iRet;
        }

        public virtual RectangleF Extent
        {
            get
            {
                // RectangleF.IsEmpty is also true when the width or height is 0 or less. An empty
                // chart, a single point or a flat trace therefore rescans on every read.
                if (m_rfExtent.IsEmpty)
                    ResetExtent(true);
                return m_rfExtent;
            }
        }

        public virtual double Left { get { return Extent.Left; } }
        public virtual double Right { get { return Extent.Right; } }

        /// <summary>The bounds of the points (and of the peak profiles when peaks count in the extent); bExact false adds a 5% margin in Y.</summary>
        public virtual void ResetExtent(bool bExact)
        {
            // Peak profiles are added to copies, so the chart's own point lists are never changed
            // here.
            List<double> xs = new List<double>(m_lstX), ys = new List<double>(m_lstY);
            if (m_includePeaksInExtent)
                foreach (ChartPeak pk in m_lstPeaks) { xs.AddRange(pk.ProfileX); ys.AddRange(pk.ProfileY); }
            // No points and no counted profiles: the extent stays Empty instead of being built
            // from the MaxValue/MinValue seeds.
            if (xs.Count == 0)
            {
                m_rfExtent = RectangleF.Empty;
                return;
            }
            double l = double.MaxValue, r = double.MinValue, t = double.MaxValue, b = double.MinValue;
            foreach (double d in xs) { l = Math.Min(l, d); r = Math.Max(r, d); }
            foreach (double d in ys) { t = Math.Min(t, d); b = Math.Max(b, d); }
            // Example: Y from 10 to 30 gives a margin of 1, so the extent runs from 9 to 31 with
            // height 22. X never gets a margin.
            if (!bExact)
            {
                double dMargin = (b - t) * 0.05;
                t -= dMargin;
                b += dMargin;
            }
            // Top holds the smallest Y and the height reaches to the largest. Values are narrowed
            // to float.
            m_rfExtent = new RectangleF((float)l, (float)t, (float)(r - l), (float)(b - t));
        }

        /// <summary>
        /// Compares the point count, the peak count, and each point's X, Y and flags exactly. The
        /// contents of the peaks, the Prop values and the linear coefficients are not compared.
        /// </summary>
        public virtual bool Compare(object obj)
        {
            ChartData cd = obj as ChartData;
            if (cd == null || cd.Count != Count || cd.m_lstPeaks.Count != m_lstPeaks.Count)
                return false;
            for (int i = 0; i < Count; i++)
                if (cd.XData(i) != XData(i) || cd.YData(i) != YData(i) || cd.Flags(i) != Flags(i))
                    return false;
            return true;
        }

        #region peaks
        /// <summary>
        /// Allocates the native int cell the first time a peak exists, and from then on keeps it
        /// equal to the peak count. A chart that never had peaks leaves pdPeak at Zero. ii frees
        /// the cell.
        /// </summary>
        private unsafe void SyncPeaks()
        {
            if (m_lstPeaks.Count > 0 && pdPeak == IntPtr.Zero)
                pdPeak = Marshal.AllocHGlobal(sizeof(int));
            if (pdPeak != IntPtr.Zero)
                *(int*)pdPeak.ToPointer() = m_lstPeaks.Count;
        }

        /// <summary>
        /// Every peak addition in this class goes through here so the native count follows. The
        /// return value is the new peak's number.
        /// </summary>
        private int AddChartPeak(ChartPeak pk)
        {
            m_lstPeaks.Add(pk);
            SyncPeaks();
            return m_lstPeaks.Count - 1;
        }

        public int PeakCount
        {
            get { return m_lstPeaks.Count; }
        }

        /// <summary>Adds a peak with its apex at (dApexX, dApexY); returns its index.</summary>
        public int AddPeak(double dApexX, double dApexY)
        {
            // The apex Y becomes Height. The profile and baseline start empty.
            return AddChartPeak(new ChartPeak { Apex = dApexX, Height = dApexY });
        }

        /// <summary>
        /// Appends one profile point to both lists. PeakProfile replaces the whole profile instead.
        /// </summary>
        public void AddPeakProfile(int iPeak, double dX, double dY)
        {
            m_lstPeaks[iPeak].ProfileX.Add(dX);
            m_lstPeaks[iPeak].ProfileY.Add(dY);
        }

        /// <summary>
        /// Replaces the profile with copies of the arrays. The two lengths are not checked against
        /// each other, and PeakProfileCount reports the X count.
        /// </summary>
        public virtual void PeakProfile(int _peak, double[] _xdata, double[] _ydata)
        {
            ChartPeak pk = m_lstPeaks[_peak];
            pk.ProfileX = new List<double>(_xdata);
            pk.ProfileY = new List<double>(_ydata);
        }

        public virtual void PeakBaseline(int _peak, double[] _xdata, double[] _ydata)
        {
            // The arrays are cloned on the way in, as the baseline getters clone on the way out,
            // so no caller ever shares the stored arrays.
            m_lstPeaks[_peak].BaselineX = (double[])_xdata.Clone();
            m_lstPeaks[_peak].BaselineY = (double[])_ydata.Clone();
        }

        /// <summary>Makes iCount sub-peak slots of a peak.</summary>
        public void AddSubPeaks(int iPeak, int iCount)
        {
            // Slots are appended after any existing sub-peaks, so two calls with 2 give 4. Their
            // values are then filled through the SubPeak setters by index.
            for (int i = 0; i < iCount; i++)
                m_lstPeaks[iPeak].SubPeaks.Add(new ChartPeak());
        }

        public void SubPeakProfile(int iPeak, int iSubPeak, double[] _xdata, double[] _ydata)
        {
            ChartPeak sp = m_lstPeaks[iPeak].SubPeaks[iSubPeak];
            sp.ProfileX = new List<double>(_xdata);
            sp.ProfileY = new List<double>(_ydata);
        }

        public void SetEventResult(int iPeak, IntegrationResult eResult)
        {
            m_lstPeaks[iPeak].Result = eResult;
        }

        public virtual void ResetPeakProfileExtent(int iPeak, bool bExact)
        {
            // The peak number is not used here; the extent of the whole chart is rebuilt.
            ResetExtent(bExact);
        }

        public virtual int PeakProfileCount(int iPeak) { return m_lstPeaks[iPeak].ProfileX.Count; }
        public virtual double PeakProfileXData(int iPeak, int iIndex) { return m_lstPeaks[iPeak].ProfileX[iIndex]; }
        public virtual double[] PeakProfileXDataArray(int iPeak) { return m_lstPeaks[iPeak].ProfileX.ToArray(); }
        public virtual double PeakProfileYData(int iPeak, int iIndex) { return m_lstPeaks[iPeak].ProfileY[iIndex]; }
        public virtual double[] PeakProfileYDataArray(int iPeak) { return m_lstPeaks[iPeak].ProfileY.ToArray(); }
        /// <summary>
        /// Same nearest rule as FindNearest, applied to the X profile of peak iIndex.
        /// </summary>
        public virtual int FindPeakProfileNearest(int iIndex, double value) { return Nearest(m_lstPeaks[iIndex].ProfileX, value); }
        public virtual int PeakBaselineCount(int iPeak) { return m_lstPeaks[iPeak].BaselineX.Length; }
        public virtual double PeakBaselineXData(int iPeak, int iIndex) { return m_lstPeaks[iPeak].BaselineX[iIndex]; }
        public virtual double[] PeakBaselineXDataArray(int iPeak) { return (double[])m_lstPeaks[iPeak].BaselineX.Clone(); }
        public virtual double PeakBaselineYData(int iPeak, int iIndex) { return m_lstPeaks[iPeak].BaselineY[iIndex]; }
        public virtual double[] PeakBaselineYDataArray(int iPeak) { return (double[])m_lstPeaks[iPeak].BaselineY.Clone(); }
        public virtual double PeakArea(int iPeak) { return m_lstPeaks[iPeak].Area; }
        public virtual double PeakHeight(int iPeak) { return m_lstPeaks[iPeak].Height; }
        public virtual double PeakWidth(int iPeak) { return m_lstPeaks[iPeak].Width; }
        public virtual double PeakSignalToNoise(int iPeak) { return m_lstPeaks[iPeak].SignalToNoise; }
        public virtual string PeakGroup(int iPeak) { return m_lstPeaks[iPeak].Group; }
        public virtual Color PeakColour(int iIndex) { return m_lstPeaks[iIndex].Colour; }
        public virtual IntegrationBaseLine PeakBaselineType(int iIndex) { return m_lstPeaks[iIndex].BaselineType; }
        public virtual IntegrationResult PeakEventResult(int iIndex) { return m_lstPeaks[iIndex].Result; }
        /// <summary>
        /// Returns the same Result as PeakEventResult.
        /// </summary>
        public virtual IntegrationResult GetEventResult(int iIndex) { return m_lstPeaks[iIndex].Result; }
        public virtual bool HasSubPeaks(int iIndex) { return m_lstPeaks[iIndex].SubPeaks.Count > 0; }
        public virtual double[] SubPeakProfileXDataArray(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].ProfileX.ToArray(); }
        public virtual double[] SubPeakProfileYDataArray(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].ProfileY.ToArray(); }
        /// <summary>
        /// These overloads, which take a sub-peak index, return a clone of that sub-peak's
        /// baseline.
        /// </summary>
        public virtual double[] PeakBaselineXDataArray(int iPeak, int iSubPeak) { return (double[])m_lstPeaks[iPeak].SubPeaks[iSubPeak].BaselineX.Clone(); }
        public virtual double[] PeakBaselineYDataArray(int iPeak, int iSubPeak) { return (double[])m_lstPeaks[iPeak].SubPeaks[iSubPeak].BaselineY.Clone(); }
        public virtual double SubPeakArea(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].Area; }
        public virtual double SubPeakHeight(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].Height; }
        public virtual double SubPeakWidth(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].Width; }
        public virtual double SubPeakApex(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].Apex; }
        public virtual double SubPeakSignalToNoise(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].SignalToNoise; }
        public virtual IntegrationBaseLine SubPeakBaselineType(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].BaselineType; }
        public virtual IntegrationResult SubPeakEventResult(int iPeak, int iSubPeak) { return m_lstPeaks[iPeak].SubPeaks[iSubPeak].Result; }

        /// <summary>GCxGC position of a peak's apex: first dimension = modulation start (apex time less the phase
        /// offset, whole periods), second dimension = time within the period (minutes to seconds).</summary>
        public virtual bool PeakGCxGCLocation(int iPeak, float fModPeriod, ref double d1tr, ref double d2tr, ref double d1trOffset)
        {
            // Returns false for a non-positive period or an invalid peak number, leaving the refs
            // unchanged. d1trOffset is only read, never written.
            if (fModPeriod <= 0 || iPeak < 0 || iPeak >= m_lstPeaks.Count)
                return false;
            double dApex = m_lstPeaks[iPeak].Apex - d1trOffset;
            // Example: period 0.5, offset 0.02 and apex 1.27 give dApex 1.25 and 2 whole periods,
            // so d1tr = 1.02 and d2tr = 0.25 · 60 = 15. Floor, rather than truncation, keeps d2tr
            // between 0 and period · 60 even when the apex lies before the offset.
            double dPeriods = Math.Floor(dApex / fModPeriod);
            d1tr = dPeriods * fModPeriod + d1trOffset;
            d2tr = (dApex - dPeriods * fModPeriod) * 60.0;
            return true;
        }
        /// <summary>
        /// Setters by point index. The index must already exist; they never append.
        /// </summary>
        public void XData(int iIndex, double dValue) { m_lstX[iIndex] = dValue; }
        public void Flags(int iIndex, int iFlags) { m_lstFlags[iIndex] = iFlags; }
        public void Prop(int iIndex, int iProp) { m_lstProp[iIndex] = iProp; }

        /// <summary>Appends iCount points read from native arrays of doubles (X and Y).</summary>
        public unsafe void Add(IntPtr pX, IntPtr pY, int iCount)
        {
            // Reads iCount doubles from each pointer without bounds checks, so both native arrays
            // must hold at least iCount values. Flags are set to 0.
            double* px = (double*)pX.ToPointer(), py = (double*)pY.ToPointer();
            for (int i = 0; i < iCount; i++)
                Add(px[i], py[i], 0);
        }

        public void Add(double[] arrX, double[] arrY)
        {
            // Pairs values up to the shorter array's length; the extra values of the longer one
            // are ignored.
            for (int i = 0; i < arrX.Length && i < arrY.Length; i++)
                Add(arrX[i], arrY[i], 0);
        }

        /// <summary>
        /// Setters by peak number, and by sub-peak number below, mirroring the getters above. The
        /// indexes must already exist.
        /// </summary>
        public void PeakProfileXData(int iPeak, int iIndex, double dValue) { m_lstPeaks[iPeak].ProfileX[iIndex] = dValue; }
        public void PeakArea(int iPeak, double dValue) { m_lstPeaks[iPeak].Area = dValue; }
        public void PeakHeight(int iPeak, double dValue) { m_lstPeaks[iPeak].Height = dValue; }
        public void PeakWidth(int iPeak, double dValue) { m_lstPeaks[iPeak].Width = dValue; }
        public void PeakSignalToNoise(int iPeak, double dValue) { m_lstPeaks[iPeak].SignalToNoise = dValue; }
        public void PeakColour(int iPeak, Color clr) { m_lstPeaks[iPeak].Colour = clr; }
        public void PeakBaselineType(int iPeak, IntegrationBaseLine bl) { m_lstPeaks[iPeak].BaselineType = bl; }
        public void PeakEventResult(int iPeak, IntegrationResult ir) { m_lstPeaks[iPeak].Result = ir; }
        public void Peak1tR(int iPeak, double dValue) { m_lstPeaks[iPeak].Time1tR = dValue; }
        public void Peak2tR(int iPeak, double dValue) { m_lstPeaks[iPeak].Time2tR = dValue; }
        public void SubPeakBaseline(int iPeak, int iSubPeak, double[] _xdata, double[] _ydata)
        {
            // Cloned, so later changes to the caller's arrays do not reach the stored baseline.
            m_lstPeaks[iPeak].SubPeaks[iSubPeak].BaselineX = (double[])_xdata.Clone();
            m_lstPeaks[iPeak].SubPeaks[iSubPeak].BaselineY = (double[])_ydata.Clone();
        }
        public void SubPeakArea(int iPeak, int iSubPeak, double dValue) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].Area = dValue; }
        public void SubPeakHeight(int iPeak, int iSubPeak, double dValue) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].Height = dValue; }
        public void SubPeakWidth(int iPeak, int iSubPeak, double dValue) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].Width = dValue; }
        public void SubPeakApex(int iPeak, int iSubPeak, double dValue) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].Apex = dValue; }
        public void SubPeakBaselineType(int iPeak, int iSubPeak, IntegrationBaseLine bl) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].BaselineType = bl; }
        public void SubPeakEventResult(int iPeak, int iSubPeak, IntegrationResult ir) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].Result = ir; }
        public void SubPeak1tR(int iPeak, int iSubPeak, double dValue) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].Time1tR = dValue; }
        public void SubPeak2tR(int iPeak, int iSubPeak, double dValue) { m_lstPeaks[iPeak].SubPeaks[iSubPeak].Time2tR = dValue; }
        #endregion

        /// <summary>Writes the points, the peaks and the linear coefficients (the chart's result data).</summary>
        public void Serialize(System.IO.BinaryWriter bw)
        {
            // Layout, mirrored by Deserialize: an Int32 point count; then 24 bytes per point (X
            // and Y as doubles, flags and prop as Int32); then the peak count and each ChartPeak
            // record; then the two linear coefficients.
            bw.Write(Count);
            for (int i = 0; i < Count; i++)
            {
                bw.Write(m_lstX[i]); bw.Write(m_lstY[i]); bw.Write(m_lstFlags[i]); bw.Write(m_lstProp[i]);
            }
            bw.Write(m_lstPeaks.Count);
            foreach (ChartPeak pk in m_lstPeaks)
                pk.Write(bw);
            KeyValuePair<double, double> kvp = ChartLinearCoefficients;
            // Key is written before Value, and Deserialize rebuilds the pair in that same order.
            bw.Write(kvp.Key);
            bw.Write(kvp.Value);
        }

        public void Deserialize(System.IO.BinaryReader br)
        {
            // Clearing first makes deserializing replace the chart's points and peaks instead of
            // appending to them.
            ClearData();
            for (int i = br.ReadInt32(); i > 0; i--)
            {
                // C# evaluates arguments left to right, so X, Y and flags are read in the order
                // Serialize wrote them. Add sets Prop to 0, and the next line overwrites it with
                // the stored value.
                Add(br.ReadDouble(), br.ReadDouble(), br.ReadInt32());
                m_lstProp[m_lstProp.Count - 1] = br.ReadInt32();
            }
            for (int i = br.ReadInt32(); i > 0; i--)
                AddChartPeak(ChartPeak.Read(br));
            ChartLinearCoefficients = new KeyValuePair<double, double>(br.ReadDouble(), br.ReadDouble());
            // Drops the cached bounds so Extent is computed from the loaded data.
            m_rfExtent = RectangleF.Empty;
        }
    }
}
