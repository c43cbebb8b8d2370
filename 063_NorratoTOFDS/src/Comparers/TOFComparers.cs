using System;
using System.Collections.Generic;
using System.Drawing;

namespace Norrato.TOFDS.Comparers
{
    /// <summary>
    /// comparer class that can be used to sort data with x = double and y = float, in ascending order
    /// </summary>
    public class FloatDoubleComparer : IComparer<object>
    {
        /// <summary>
        /// sorting comparer
        /// </summary>
        /// <param name="x">warning, expects double</param>
        /// <param name="y">warning, expects double</param>
        /// <returns></returns>
        public virtual int Compare(object x, object y)
        {
            // Both values are converted to float before subtracting, so doubles that differ only
            // beyond float precision compare as equal.
            float fDeltaX = (float)(Convert.ToSingle(x) - Convert.ToSingle(y));
            if (fDeltaX < 0) return -1;
            if (fDeltaX > 0) return 1;
            return 0;
        }
    }
    /// <summary>
    /// comparer class that can be used to sort data with x as PointF, in ascending order (using the x value)
    /// </summary>
    public class PointFXComparer : IComparer<PointF>
    {
        /// <summary>
        /// sorting comparer
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public virtual int Compare(PointF x, PointF y)
        {
            // Only X is compared; points with the same X compare equal whatever their Y, so their
            // order after sorting is not fixed.
            float fDeltaX = (float)(x.X - y.X);
            if (fDeltaX < 0) return -1;
            if (fDeltaX > 0) return 1;
            return 0;
        }
    }

}
