/*
 * Keeps an array of double, bool, uint, int, float or long in a block from Marshal.AllocHGlobal,
 * one element every s_elementSize bytes. The static constructor picks a read and a write delegate
 * for T, which the indexer calls on each access. Resize owns allocation and release. Serialization
 * writes a managed array through ToArray and rebuilds it through Resize and the indexer. PtrBegin
 * and PtrEnd point into the block, so they are valid only until the next Resize or release.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Norrato.TOFDS
{
    // The rest of MiArray<T>: an array of T (double, bool, uint, int, float, long) in unmanaged memory, whose
    // PtrBegin/PtrEnd the callers walk with pointers; it serializes as a managed array.
    public partial class MiArray<T>
    {
        /// <summary>
        /// bool is stored as one byte because Marshal.SizeOf gives 4 for a marshalled bool; other
        /// types use their own size, such as 8 for double.
        /// </summary>
        private static readonly int s_elementSize = Marshal.SizeOf(typeof(T) == typeof(bool) ? typeof(byte) : typeof(T));

        static unsafe MiArray()
        {
            Casts = new CastDelegate[1];
            Coercions = new CoerceDelegate[1];
            object c = null, s = null;
            // The delegate type built in the matching branch is the same closed type as
            // CastDelegate for this T, so the casts below succeed; any other T throws, and every
            // use of that MiArray then fails with a TypeInitializationException.
            if (typeof(T) == typeof(double)) { c = (MiArray<double>.CastDelegate)(p => *(double*)p); s = (MiArray<double>.CoerceDelegate)((p, v) => *(double*)p = v); }
            else if (typeof(T) == typeof(bool)) { c = (MiArray<bool>.CastDelegate)(p => *p != 0); s = (MiArray<bool>.CoerceDelegate)((p, v) => *p = (byte)(v ? 1 : 0)); }
            else if (typeof(T) == typeof(uint)) { c = (MiArray<uint>.CastDelegate)(p => *(uint*)p); s = (MiArray<uint>.CoerceDelegate)((p, v) => *(uint*)p = v); }
            else if (typeof(T) == typeof(int)) { c = (MiArray<int>.CastDelegate)(p => *(int*)p); s = (MiArray<int>.CoerceDelegate)((p, v) => *(int*)p = v); }
            else if (typeof(T) == typeof(float)) { c = (MiArray<float>.CastDelegate)(p => *(float*)p); s = (MiArray<float>.CoerceDelegate)((p, v) => *(float*)p = v); }
            else if (typeof(T) == typeof(long)) { c = (MiArray<long>.CastDelegate)(p => *(long*)p); s = (MiArray<long>.CoerceDelegate)((p, v) => *(long*)p = v); }
            else throw new NotSupportedException("MiArray of " + typeof(T).Name);
            Casts[0] = (CastDelegate)c;
            Coercions[0] = (CoerceDelegate)s;
        }

        public unsafe MiArray(int iSize) : this()
        {
            Resize(iSize);
        }

        /// <summary>
        /// A size above int.MaxValue wraps to a negative int, and Resize rejects it.
        /// </summary>
        public MiArray(uint uiSize) : this((int)uiSize)
        {
        }

        protected MiArray(SerializationInfo info, StreamingContext context) : this()
        {
            T[] values = (T[])info.GetValue("values", typeof(T[]));
            Resize(values.Length);
            for (int i = 0; i < values.Length; i++)
                this[i] = values[i];
        }

        ~MiArray()
        {
            Dispose(false);
        }

        public unsafe T this[int index]
        {
            get
            {
                // The offset is computed in long so that index × element size cannot overflow an
                // int; index 3 of a double array reads bytes 24 to 31.
                if (index < 0 || index >= size) throw new IndexOutOfRangeException();
                return Casts[0](buffer + (long)index * s_elementSize);
            }
            set
            {
                if (index < 0 || index >= size) throw new IndexOutOfRangeException();
                Coercions[0](buffer + (long)index * s_elementSize, value);
            }
        }

        public unsafe IntPtr PtrBegin
        {
            get { return (IntPtr)buffer; }
        }

        public unsafe IntPtr PtrEnd
        {
            // Points one past the last element; for an empty array both pointers are zero, so a
            // walk from begin to end does nothing.
            get { return (IntPtr)(buffer + (long)size * s_elementSize); }
        }

        /// <summary>Keeps the first min(old, new) elements; new elements are zero.</summary>
        public unsafe void Resize(int iSize)
        {
            if (iSize < 0) throw new ArgumentOutOfRangeException("iSize");
            byte* pNew = iSize == 0 ? null : (byte*)Marshal.AllocHGlobal((IntPtr)((long)iSize * s_elementSize)).ToPointer();
            // The copy happens before the old block is freed. Growing four doubles to six keeps
            // the first 32 bytes and zeroes bytes 32 to 47. A size of zero leaves the buffer null.
            long lKeep = (long)Math.Min(size, iSize) * s_elementSize;
            for (long l = 0; l < (long)iSize * s_elementSize; l++)
                pNew[l] = l < lKeep ? buffer[l] : (byte)0;
            freeUnmanaged();
            buffer = pNew;
            size = iSize;
        }

        public void CopyFrom(MiArray<T> source)
        {
            int n = source == null ? 0 : source.Length;
            Resize(n);
            for (int i = 0; i < n; i++)
                this[i] = source[i];
        }

        public T[] ToArray()
        {
            T[] ret = new T[size];
            for (int i = 0; i < size; i++)
                ret[i] = this[i];
            return ret;
        }

        /// <summary>As Array.BinarySearch on an ascending array: the index, or the complement of the insertion point.</summary>
        public int BinarySearch(T value)
        {
            var cmp = System.Collections.Generic.Comparer<T>.Default;
            int lo = 0, hi = size - 1;
            while (lo <= hi)
            {
                int mid = lo + (hi - lo) / 2;
                int c = cmp.Compare(this[mid], value);
                if (c == 0) return mid;
                if (c < 0) lo = mid + 1; else hi = mid - 1;
            }
            // For {1, 3, 5} and the value 4, the loop ends with lo = 2 and returns ~2, which is
            // -3; the answer only means something if the array is ascending.
            return ~lo;
        }

        private void free()
        {
            freeUnmanaged();
            disposed = true;
        }

        private unsafe void freeUnmanaged()
        {
            if (buffer != null)
                Marshal.FreeHGlobal((IntPtr)buffer);
            // Nulling the pointer and zeroing the size make a second release harmless and keep the
            // indexer's range check away from freed memory.
            buffer = null;
            size = 0;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes under the key values, the same key the serialization constructor reads.
            info.AddValue("values", ToArray());
        }
    }
}
