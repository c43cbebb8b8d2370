using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS
{
    /// <summary>
    /// Used to calculate band detector points, polygons of visible memory
    /// </summary>
    public partial class PolyGon
    {
        /// <summary>
        /// Gradients and constants are cached per edge; null marks the cache stale after points
        /// change.
        /// </summary>
        private double[] m_Gradient = new double []{};
        private double[] m_Constant = new double[] { };
        private List<PointD> m_Points = new List<PointD>();
        private string m_Key;
        private PointD m_SelectedPoint;
        /// <summary>
        /// Bounds is not a real rectangle type here and is not used by the containment test.
        /// </summary>
        private ValueType m_Bounds;

        /// <summary>
        /// Returns the list of points
        /// </summary>
        public PointD[] PointList
        {
            // Returns a copy of the array, so changing it does not change the polygon; the points
            // are still shared.
            get { return this.m_Points.ToArray(); }
        }

        /// <summary>
        /// Pseudo-Rectangle for a quick check of whether the point is in the ranges.
        /// </summary>
        public ValueType Bounds
        {
            get { return this.m_Bounds; }
            set { this.m_Bounds = value; }
        }

        public string Key
        {
            get { return this.m_Key; }
            set { this.m_Key = value; }
        }

        /// <summary>
        /// Used when point is in the visible memory(from band detector)
        /// </summary>
        public PointD SelectedPoint
        {
            get { return this.m_SelectedPoint; }
        }

        /// <summary>
        /// Adds new point to polygon, reset cache
        /// </summary>
        /// <param name="_newPoint"></param>
        public void Add(PointD _newPoint)
        {
            this.m_Points.Add(_newPoint);
            this.m_Gradient = null;
            this.m_Constant = null;
        }

        /// <summary>
        /// Clears all the points so IsContainedWithin will always return false
        /// </summary>
        public void Clear()
        {
            this.m_Points.Clear();
            this.m_Gradient = null;
            this.m_Constant = null;
        }

        /// <summary>
        /// Will calculate the area of the polygon if it has 3 or more points.  
        /// </summary>
        /// <returns>Area of polygon</returns>
        public double Area()
        {
            int i, j;
            double dblArea;
            if ((this.m_Points == null) || (this.m_Points.Count < 3))
            {
                return 0.0;
            }
            dblArea = 0.0;
            j = (this.m_Points.Count - 1);
            for (i = 0; i < this.m_Points.Count; i++)
            {
                dblArea += (this.m_Points[j].X + this.m_Points[i].X) * (this.m_Points[j].Y - this.m_Points[i].Y);
                j = i;
            }
            return Math.Abs(dblArea * 0.5);
        }

        /// <summary>
        /// Checks whether the Poly-Gon contains the point within its area
        /// </summary>
        /// <param name="point">Point to check whether it's within the poly-gon</param>
        /// <returns>Whether or not the point is within the poly-gon</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsContainedWithin(PointD point)
        {
            int i, j;
            double dX;
            bool inside;
            if ((this.m_Points == null) || (this.m_Points.Count < 3))
            {
                return false;
            }
            if ((this.m_Gradient == null) || (this.m_Constant == null))
            {
                this.CacheLines();
            }
            // Rebuild when the point count has changed since caching, even if the arrays are not
            // null.
            if ((this.m_Gradient.Length != this.m_Points.Count) || (this.m_Constant.Length != this.m_Points.Count))
            {
                this.CacheLines();
            }
            j = (this.m_Points.Count - 1);
            inside = false;
            // Even-odd ray cast: each edge crossing to the left of the point flips the result.
            for (i = 0; i < this.m_Points.Count; i++)
            {
                // Only edges spanning point.Y, with half-open ends so a shared vertex counts once,
                // and with an end left of the point, are tested.
                if ((((this.m_Points[i].Y < point.Y) && (this.m_Points[j].Y >= point.Y)) || ((this.m_Points[j].Y < point.Y) && (this.m_Points[i].Y >= point.Y))) && ((this.m_Points[i].X <= point.X) || (this.m_Points[j].X <= point.X)))
                {
                    dX = point.X;
                    // Edge x at point.Y is gradient times Y plus constant; the point is inside
                    // when an odd number of these lie to its left.
                    if (((this.m_Gradient[i] * point.Y) + this.m_Constant[i]) < dX)
                    {
                        inside = !inside;
                    }
                }
                j = i;
            }
            return inside;
        }

        /// <summary>
        /// This function is used to check whether a _pointX and _pointY is within the polygon also checks the _modulationPeriod
        /// normally set to 0
        /// </summary>
        /// <param name="_pointX">PointX of polygon</param>
        /// <param name="_pointY">PointY of polygon</param>
        /// <param name="_modulationPeriod">normally set to 0</param>
        /// <param name="selectedPoint">not used</param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsContainedWithin(double _pointX, double _pointY, double _modulationPeriod, ref PointD selectedPoint)
        {
            return this.IsVisible(_pointX, _pointY, _modulationPeriod);
        }

        /// <summary>
        /// Used to check if the point is visible within the polygon
        /// </summary>
        /// <param name="_pointX">PointX of polygon</param>
        /// <param name="_pointY">PointY of polygon</param>
        /// <param name="_modulationPeriod">normally 0</param>
        /// <returns>Whether it's visible or not</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisible(double _pointX, double _pointY, double _modulationPeriod)
        {
            // With no modulation the Y is replaced by the first vertex Y, so only X is tested.
            if ((_modulationPeriod <= 0.0) && (this.m_Points.Count > 0))
            {
                _pointY = this.m_Points[0].Y;
            }
            PointD point = new PointD(_pointX, _pointY);
            this.m_SelectedPoint = new PointD(point.X, point.Y);
            if (this.IsContainedWithin(point))
            {
                return true;
            }
            // Tries the point, then shifted by the period diagonally each way; SelectedPoint keeps
            // the first hit.
            PointD point2 = new PointD(_pointX + _modulationPeriod, _pointY - _modulationPeriod);
            this.m_SelectedPoint = new PointD(point2.X, point2.Y);
            if (this.IsContainedWithin(point2))
            {
                return true;
            }
            PointD point3 = new PointD(_pointX - _modulationPeriod, _pointY + _modulationPeriod);
            this.m_SelectedPoint = new PointD(point3.X, point3.Y);
            if (this.IsContainedWithin(point3))
            {
                return true;
            }
            // On a miss SelectedPoint is reset to the origin, not null.
            this.m_SelectedPoint = new PointD(0.0, 0.0);
            return false;
        }

        /// <summary>
        /// Caches the gradients and constants for a given line of points.
        /// </summary>
        private void CacheLines()
        {
            int i, j;
            if ((this.m_Points != null) && (this.m_Points.Count >= 3))
            {
                this.CalculateBounds();
                this.m_Gradient = new double[this.m_Points.Count];
                this.m_Constant = new double[this.m_Points.Count];
                j = (this.m_Points.Count - 1);
                for (i = 0; i < this.m_Points.Count; i++)
                {
                    // Horizontal edges get gradient zero; the crossing test never selects them
                    // since they cannot span point.Y.
                    if (this.m_Points[j].Y == this.m_Points[i].Y)
                    {
                        this.m_Constant[i] = this.m_Points[i].X;
                        this.m_Gradient[i] = 0.0;
                    }
                    else
                    {
                        // Simplifies to Xi - gradient*Yi, so x = gradient*y + constant passes
                        // through both ends of the edge.
                        this.m_Constant[i] = ((this.m_Points[i].X - ((this.m_Points[j].X * this.m_Points[i].Y) / (this.m_Points[j].Y - this.m_Points[i].Y))) + ((this.m_Points[i].X * this.m_Points[i].Y) / (this.m_Points[j].Y - this.m_Points[i].Y)));
                        this.m_Gradient[i] = ((this.m_Points[j].X - this.m_Points[i].X) / (this.m_Points[j].Y - this.m_Points[i].Y));
                    }
                    j = i;
                }
            }
        }
    }
}
