/*
 * A mutable X-Y point in double precision, with a conversion to System.Drawing's single-precision
 * PointF.
 */
namespace Norrato.TOFDS
{
    /// <summary>
    /// Equivalent of .Net's PointF
    /// </summary>
    public class PointD
    {
        public double X;
        public double Y;

        public PointD(double dX, double dY)
        {
            X = dX;
            Y = dY;
        }

        public PointD()
        {
            Y = 0.0;
            X = 0.0;
        }

        public System.Drawing.PointF ToPointF()
        {
            // Casting each coordinate to float can lose precision.
            return new System.Drawing.PointF((float)X, (float)Y);
        }

        public string ToString()
        {
            return string.Format("PointD({0},{1})", X, Y);
        }
    }
}
