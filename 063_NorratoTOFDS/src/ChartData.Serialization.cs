/*
 * Gives ChartData its point storage, its native memory and its serialization. Four parallel lists
 * hold X, Y, flags and prop per point, and they grow together through Add(double, double, int).
 * SyncCount copies the point count into iCount of a zeroed native tagChartData block that every
 * constructor allocates at cdChart. Serialization walks the serializable fields by reflection,
 * skips native handles, and stores the linear coefficients separately under "linear". ih and ii
 * free the native blocks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;

namespace Norrato.TOFDS
{
    // The native half of ChartData (the C++ tagChartData it points at through cdChart): the points of the
    // chart, kept here in managed lists, the linear coefficients in the native block, and ISerializable,
    // so a chart travels whole (every managed field of the class and its subclasses) to a remote chart proxy.
    [StructLayout(LayoutKind.Explicit, Size = 72)]
    internal struct tagChartData
    {
        /// <summary>
        /// Size fixes the block at 72 bytes whatever fields are declared, so sizeof and the
        /// allocation cover the whole block.
        /// </summary>
        [FieldOffset(0)] public int iCount;
        [FieldOffset(56)] public double dLinearA;
        [FieldOffset(64)] public double dLinearB;
    }

    internal static unsafe class Module1
    {
        /// <summary>Stores the linear coefficients of a chart.</summary>
        public static void ex(tagChartData* ptcd, double dA, double dB)
        {
            ptcd->dLinearA = dA;
            ptcd->dLinearB = dB;
        }
    }

    public partial class ChartData
    {
        /// <summary>
        /// Index i of each of the four lists describes point i. Every add and every clear changes
        /// all four lists together.
        /// </summary>
        protected List<double> m_lstX = new List<double>();
        protected List<double> m_lstY = new List<double>();
        protected List<int> m_lstFlags = new List<int>();
        protected List<int> m_lstProp = new List<int>();

        public ChartData()
        {
            Initialise();
            AllocNative();
        }

        public ChartData(int iInitialSize) : this()
        {
            // Sets capacity only and adds no points. A negative size is raised to 0, since a
            // negative List.Capacity would throw.
            m_lstX.Capacity = m_lstY.Capacity = m_lstFlags.Capacity = m_lstProp.Capacity = Math.Max(iInitialSize, 0);
        }

        public ChartData(ChartData cdCopy) : this()
        {
            // A null source leaves an empty chart.
            if (cdCopy == null)
                return;
            Add(cdCopy);
            foreach (ChartPeak pk in cdCopy.m_lstPeaks)
                AddChartPeak(new ChartPeak(pk));
            dKey = cdCopy.dKey;
            m_AnnotationStyle = cdCopy.m_AnnotationStyle;
            m_DefaultAnnotation = cdCopy.m_DefaultAnnotation;
            m_arrNotes = cdCopy.m_arrNotes;
            // The flag map gets its own dictionary, so later edits to either chart's map do not
            // affect the other.
            m_mapFlags = cdCopy.m_mapFlags == null ? null : new Dictionary<int, KeyValuePair<GlobalObject.FlagTypes, string>>(cdCopy.m_mapFlags);
            m_supportedChartFeatures = cdCopy.m_supportedChartFeatures;
            ChartLinearCoefficients = cdCopy.ChartLinearCoefficients;
        }

        private unsafe void AllocNative()
        {
            // Zero-filled, so the count and coefficients start at 0.
            cdChart = Marshal.AllocHGlobal(sizeof(tagChartData));
            *(tagChartData*)cdChart.ToPointer() = new tagChartData();
        }

        public virtual int Count
        {
            get { return m_lstX.Count; }
        }

        public void Add(ChartData cdNew, int iStart, int iLen)
        {
            // Stops at the source's end. For example, with 10 points, iStart 8 and iLen 5 copies
            // only points 8 and 9. A source point without a prop entry gets 0.
            for (int i = iStart; i < iStart + iLen && i < cdNew.Count; i++)
            {
                Add(cdNew.XData(i), cdNew.YData(i), cdNew.Flags(i));
                m_lstProp[m_lstProp.Count - 1] = cdNew.m_lstProp.Count > i ? cdNew.m_lstProp[i] : 0;
            }
        }

        public void Add(double dX, double dY, int iFlags)
        {
            m_lstX.Add(dX);
            m_lstY.Add(dY);
            m_lstFlags.Add(iFlags);
            m_lstProp.Add(0);
            SyncCount();
        }

        /// <summary>Copies iLen points from iStart into cdTarget (a new chart when null) and returns it.</summary>
        public virtual ChartData Extract(ChartData cdTarget, int iStart, int iLen)
        {
            // Points are appended to cdTarget rather than replacing its contents. A negative
            // iStart is raised to 0 without shortening iLen, so (-3, 5) copies points 0 to 4.
            ChartData cdRet = cdTarget ?? new ChartData();
            cdRet.Add(this, Math.Max(iStart, 0), iLen);
            return cdRet;
        }

        private unsafe void SyncCount()
        {
            // Does nothing once the block is freed.
            if (cdChart != IntPtr.Zero)
                ((tagChartData*)cdChart.ToPointer())->iCount = m_lstX.Count;
        }

        /// <summary>Dispose(true): the points and the native block.</summary>
        private void ih()
        {
            // ClearData runs first because it writes the zero counts into the native blocks, which
            // must still be allocated at that point.
            ClearData();
            ii();
        }

        /// <summary>Finalizer path: the native block only.</summary>
        private void ii()
        {
            if (cdChart != IntPtr.Zero)
                Marshal.FreeHGlobal(cdChart);
            // Each pointer is set to Zero after freeing, so a second call frees nothing.
            cdChart = IntPtr.Zero;
            if (pdPeak != IntPtr.Zero)
                Marshal.FreeHGlobal(pdPeak);
            pdPeak = IntPtr.Zero;
            disposed = true;
        }

        ~ChartData()
        {
            Dispose(false);
        }

        private static bool IsManaged(FieldInfo fi)
        {
            // Native addresses and wait handles have no meaning in another process, so they are
            // left out of the field walk. The native coefficients travel under "linear" instead.
            return fi.FieldType != typeof(IntPtr) && fi.FieldType != typeof(IntPtr[]) && !typeof(WaitHandle).IsAssignableFrom(fi.FieldType);
        }

        protected ChartData(SerializationInfo info, StreamingContext context)
        {
            Initialise();
            // A fresh native block is allocated because stored pointers are never restored.
            AllocNative();
            // Keys are DeclaringType.Name + "." + field name, so same-named fields in a base class
            // and a subclass stay apart. Renaming a field or a class changes the key it is read
            // under.
            foreach (MemberInfo mi in FormatterServices.GetSerializableMembers(GetType(), context))
            {
                FieldInfo fi = (FieldInfo)mi;
                if (IsManaged(fi))
                    fi.SetValue(this, info.GetValue(fi.DeclaringType.Name + "." + fi.Name, fi.FieldType));
            }
            // The peak cell is never taken from the stream; SyncPeaks allocates a new one only if
            // the restored list has peaks.
            pdPeak = IntPtr.Zero;
            SyncCount();
            SyncPeaks();
            // Restored after AllocNative, so the coefficients land in the new native block.
            ChartLinearCoefficients = (KeyValuePair<double, double>)info.GetValue("linear", typeof(KeyValuePair<double, double>));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (MemberInfo mi in FormatterServices.GetSerializableMembers(GetType(), context))
            {
                FieldInfo fi = (FieldInfo)mi;
                if (IsManaged(fi))
                    info.AddValue(fi.DeclaringType.Name + "." + fi.Name, fi.GetValue(this), fi.FieldType);
            }
            // Once the native block is freed, default (0, 0) coefficients are written instead of
            // reading from it.
            info.AddValue("linear", cdChart == IntPtr.Zero ? new KeyValuePair<double, double>() : ChartLinearCoefficients);
        }
    }

    public partial class DeadLockOrder
    {
        /// <summary>Orders by the time the lock was entered, earliest first.</summary>
        public int Compare(DeadLockLogger x, DeadLockLogger y)
        {
            // An EnterTime that is not a DateTime, such as null, sorts as the earliest, before
            // every real time.
            DateTime tx = x.EnterTime is DateTime ? (DateTime)x.EnterTime : DateTime.MinValue;
            DateTime ty = y.EnterTime is DateTime ? (DateTime)y.EnterTime : DateTime.MinValue;
            return tx.CompareTo(ty);
        }
    }
}
