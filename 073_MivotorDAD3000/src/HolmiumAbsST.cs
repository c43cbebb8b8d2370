/*
 * Declares a sequentially laid-out value type that groups three integer indices with wavelength,
 * index and difference values, all set together through one constructor.
 */
#region Using directives

using System.Runtime.InteropServices;

#endregion

namespace Mivotor.DAD3000 {

    [StructLayout(LayoutKind.Sequential)]
    internal struct holmiumAbsST {
        public int startIdx;
        public int endIdx;
        public int minIdx;
        public double minWvl;
        /// <summary>
        /// Nullable, though the constructor always assigns a value; only a default-initialized
        /// instance leaves it null.
        /// </summary>
        public double? realWvl;
        public double realIdx;
        public double diff;

        public holmiumAbsST(int si, int ei, int mi, double mw, double rw, double ri, double d) {
            startIdx = si;
            endIdx = ei;
            minIdx = mi;
            minWvl = mw;
            realWvl = rw;
            realIdx = ri;
            diff = d;
        }
    }
}
