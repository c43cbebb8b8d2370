/*
 * Holds one annotated outline: a list of world-coordinate vertices plus text, colours, border
 * style and an optional datum, drawn and hit-tested in view pixels through the WorldTransform in
 * m_wt. Every view-space member (Bounds, PointPath, Datum, Centrepoint, the Contains overloads)
 * converts vertices through m_wt, so m_wt must be set before any of them is used. Serialize and
 * Deserialize use a versioned binary layout in which each path vertex is written as an index into
 * a shared vertex list, and the copy constructor round-trips through that layout to rebind a copy
 * onto a different list. When a dModPeriod is given, Contains and Flatten treat X as the start of
 * a column one period wide and Y as the offset within it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;

namespace Norrato.TOFDS
{
    /// <summary>
    /// Path order matters: PointPath, SortBounds, Flatten and the one-dimensional Contains all read
    /// specific indices, and the closed outline always runs from the last vertex back to the first.
    /// </summary>
    [Serializable()]
    public class RegionOfInterest
    {
        /// <summary>
        /// Black with alpha 0. The constructors use it as the default FillColour so that a new
        /// region draws no fill.
        /// </summary>
        public static Color TransparentFill;
        private bool hasDatum;
        /// <summary>
        /// Written as 16 raw bytes by Serialize and compared by IsEqualTo; no constructor shown
        /// assigns it, so it stays Guid.Empty until set or read from a stream.
        /// </summary>
        public Guid Key;
        /// <summary>
        /// The vertex objects are meant to be shared with the list passed to Serialize and
        /// Deserialize. Serialize stores each one by its position in that list rather than by
        /// value.
        /// </summary>
        public List<VertexPoint> Path;
        public string Name;
        public string Text;
        public bool VerticalText;
        public Color BorderColour;
        public Color FillColour;
        public DashStyle BorderStyle;
        public int BorderWidth;
        /// <summary>
        /// The datum in world coordinates. When it is null, the Datum property falls back to the
        /// computed Centrepoint.
        /// </summary>
        public VertexPoint m_datum;
        public bool OpenEnded;
        public bool IsSolvent;
        public GlobalObject.AnnotationStyle Style;
        public bool Hidden;
        /// <summary>
        /// Carried through the binary format as four Int32 values. IsEqualTo does not compare it.
        /// </summary>
        public Rectangle InvDatum;
        /// <summary>
        /// Maps between world and view coordinates. It is replaced by a new WorldTransform on every
        /// Deserialize call.
        /// </summary>
        private WorldTransform m_wt;

        static RegionOfInterest()
        {
            TransparentFill = Color.FromArgb(0, Color.Black);
        }

        public bool HasDatum
        {
            get
            {
                return hasDatum;
            }
            set
            {
                // Turning the datum on keeps an existing m_datum, or else captures the current
                // Centrepoint, converted back to world units. Turning it off discards the stored
                // point, so turning it on again recomputes it from the outline.
                if (value)
                {
                    if (m_datum == null)
                    {
                        Point pt = this.Centrepoint;
                        m_datum = m_wt.ViewToWorldAPt(pt);
                    }
                }
                else if (m_datum != null)
                {
                    m_datum = null;
                }
                hasDatum = value;
            }
        }

        public Rectangle WorldView
        {
            get
            {
                return m_wt.View;
            }
            set
            {
                m_wt.View = value;
            }
        }

        /// <summary>
        /// The getter and setter both work in view pixels, while the value is stored in world
        /// units. The setter does not change HasDatum.
        /// </summary>
        public Point Datum
        {
            get
            {
                VertexPoint adatum = m_datum;
                Point result;
                if (adatum == null)
                {
                    result = this.Centrepoint;
                }
                else
                {
                    result = m_wt.WorldToViewAPt(adatum);
                }
                return result;
            }
            set
            {
                m_datum = m_wt.ViewToWorldAPt(value);
            }
        }

        /// <summary>
        /// Contains(PointF, double) divides dModPeriod by this value to turn one period into a
        /// vertical step in pixels.
        /// </summary>
        public double PtPerPxlY
        {
            get
            {
                return m_wt.PtPerPxlY;
            }
        }

        /// <summary>
        /// Resets every display field to its default and takes wt. Path is left untouched, so a
        /// region built this way has a null Path until one is assigned, and every member that
        /// indexes Path needs it set first.
        /// </summary>
        private void InitWorldTransform(WorldTransform wt)
        {
            VerticalText = false;
            Text = "";
            Name = "Region of interest 1";
            FillColour = TransparentFill;
            BorderColour = Color.Black;
            BorderStyle = DashStyle.Solid;
            BorderWidth = 1;
            m_datum = null;
            InvDatum = new Rectangle();
            OpenEnded = false;
            m_wt = wt;
            Style = GlobalObject.AnnotationStyle.Region;
            hasDatum = false;
            Hidden = false;
        }

        /// <summary>
        /// Sets the defaults for every field Deserialize may skip for older file versions, then
        /// reads the stream. BorderColour and m_wt come from Deserialize, which always reads them.
        /// </summary>
        private void InitBinaryReader(BinaryReader br, List<VertexPoint> allVerts)
        {
            VerticalText = false;
            Text = "";
            Name = "";
            FillColour = TransparentFill;
            BorderStyle = DashStyle.Solid;
            BorderWidth = 1;
            m_datum = null;
            InvDatum = new Rectangle();
            OpenEnded = false;
            Style = GlobalObject.AnnotationStyle.Region;
            hasDatum = false;
            Hidden = false;
            Deserialize(br, allVerts);
        }

        public RegionOfInterest(SerializationInfo info, StreamingContext context)
        {

        }

        /// <summary>
        /// Produces a copy whose Path holds the vertex objects of newVerts instead of copyVerts.
        /// copy is written with its vertices stored as indices into copyVerts, and those indices
        /// are then resolved against newVerts. A vertex of copy that is not in copyVerts is written
        /// as -1 and comes back as a new (0,0) vertex.
        /// </summary>
        public RegionOfInterest(RegionOfInterest copy, List<VertexPoint> copyVerts, List<VertexPoint> newVerts)
        {
            VerticalText = false;
            Text = "";
            Name = "";
            FillColour = TransparentFill;
            BorderStyle = DashStyle.Solid;
            BorderWidth = 1;
            m_datum = null;
            InvDatum = new Rectangle();
            OpenEnded = false;
            Style = GlobalObject.AnnotationStyle.Region;
            hasDatum = false;
            Hidden = false;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            copy.Serialize(bw, copyVerts);
            BinaryReader br = new BinaryReader(ms);
            // The reader shares the writer's stream, whose position is at the end after writing.
            // It must be rewound, or Deserialize would read past the end.
            br.BaseStream.Position = 0;
            Deserialize(br, newVerts);
        }

        public RegionOfInterest(BinaryReader br, List<VertexPoint> allVerts)
        {
            InitBinaryReader(br, allVerts);
        }

        /// <summary>
        /// The transform read from the stream is discarded; wt replaces it after Deserialize has
        /// finished.
        /// </summary>
        public RegionOfInterest(WorldTransform wt, BinaryReader br, List<VertexPoint> allVerts)
        {
            InitBinaryReader(br, allVerts);
            m_wt = wt;
        }

        /// <summary>
        /// Builds a two-vertex range on Y = 0 from dX1 to dX2. With a zero period, Contains(double,
        /// double) and Flatten read only the first and last X, so dX1 is expected to be the lower
        /// bound.
        /// </summary>
        public RegionOfInterest(WorldTransform wt, double dX1, double dX2)
        {
            VerticalText = false;
            Text = "";
            Name = "Region of interest 1";
            FillColour = TransparentFill;
            BorderColour = Color.Black;
            BorderStyle = DashStyle.Solid;
            BorderWidth = 1;
            m_datum = null;
            InvDatum = new Rectangle();
            OpenEnded = false;
            m_wt = wt;
            VertexPoint[] verts = new VertexPoint[2];
            verts[0] = new VertexPoint((float)dX1, (float)0);
            verts[1] = new VertexPoint((float)dX2, (float)0);
            Path = new List<VertexPoint>(verts);
            Style = GlobalObject.AnnotationStyle.Region;
            hasDatum = false;
            Hidden = false;
        }

        /// <summary>
        /// Builds three vertices, (dX1,dY1), (dX1,dY2) and (dX2,dY2). Closing the outline adds the
        /// edge back to (dX1,dY1). For example, 0,0,4,3 gives a right triangle with corners (0,0),
        /// (0,3) and (4,3).
        /// </summary>
        public RegionOfInterest(WorldTransform wt, double dX1, double dY1, double dX2, double dY2)
        {
            VerticalText = false;
            Text = "";
            Name = "Region of interest 1";
            FillColour = TransparentFill;
            BorderColour = Color.Black;
            BorderStyle = DashStyle.Solid;
            BorderWidth = 1;
            m_datum = null;
            InvDatum = new Rectangle();
            OpenEnded = false;
            m_wt = wt;

            VertexPoint[] verts = new VertexPoint[3];
            float ddX1 = (float)dX1;
            verts[0] = new VertexPoint(ddX1, (float)dY1);
            float ddY2 = (float)dY2;
            verts[1] = new VertexPoint(ddX1, ddY2);
            verts[2] = new VertexPoint((float)dX2, ddY2);
            Path = new List<VertexPoint>(verts);
            Style = GlobalObject.AnnotationStyle.Region;
            hasDatum = false;
            Hidden = false;
        }

        public RegionOfInterest(WorldTransform wt)
        {
            InitWorldTransform(wt);
        }

        /// <summary>
        /// Only roi's transform is taken; every other field gets the defaults from
        /// InitWorldTransform, and Path stays null.
        /// </summary>
        public RegionOfInterest(RegionOfInterest roi)
        {
            InitWorldTransform(roi.m_wt);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Writes the version-5 layout. The field order here must match the read order in
        /// Deserialize exactly. The datum is written only when hasDatum is true, and the transform
        /// is written by m_wt itself.
        /// </summary>
        public void Serialize(BinaryWriter bw, List<VertexPoint> allVerts)
        {
            bw.Write(5);//file version
            bw.Write(this.Key.ToByteArray());
            bw.Write(Name);
            bw.Write(Path.Count);
            for (int i = 0; i < Path.Count; ++i)
                bw.Write(allVerts.IndexOf(Path[i]));
            bw.Write(Text);
            bw.Write(VerticalText);
            bw.Write(BorderColour.ToArgb());
            bw.Write(FillColour.ToArgb());
            bw.Write((Int16)BorderStyle);
            bw.Write(BorderWidth);
            bw.Write(hasDatum);
            if (hasDatum)
                m_datum.Serialize(bw);
            bw.Write(InvDatum.X);
            bw.Write(InvDatum.Y);
            bw.Write(InvDatum.Width);
            bw.Write(InvDatum.Height);
            m_wt.Serialize(bw);
            bw.Write(OpenEnded);
            bw.Write(IsSolvent);
            bw.Write((Int16)Style);
            bw.Write(Hidden);
        }

        /// <summary>
        /// Reads any version from 1 to 5. The Key, name, path, text, colours, border, datum,
        /// InvDatum, transform and OpenEnded are present in every version. IsSolvent, Style and
        /// Hidden are read only from the versions that added them, and otherwise keep whatever
        /// value the object already held. For example, a version-3 stream sets Style but leaves
        /// Hidden as it was.
        /// </summary>
        public void Deserialize(BinaryReader br, List<VertexPoint> allVerts)
        {
            int iFileVer = br.ReadInt32();
            int allVertsIdx;
            this.Key = new Guid(br.ReadBytes(16));
            Name = br.ReadString();
            int PathCount = br.ReadInt32();
            Path = new List<VertexPoint>(PathCount);
            // Before version 4, vertices were stored inline, so each one is read as a new
            // VertexPoint owned only by this path and allVerts is ignored.
            if (iFileVer < 4)
            {
                for (int i = PathCount; i > 0; --i)
                    Path.Add(new VertexPoint(br));
            }
            else
            {
                for (int i = PathCount; i > 0; --i)
                {
                    allVertsIdx = br.ReadInt32();
                    // A null allVerts or an out-of-range index does not throw. That slot gets a
                    // fresh (0,0) vertex, so the path always keeps PathCount entries.
                    if ((allVerts != null) && (allVertsIdx >= 0) && (allVertsIdx < allVerts.Count))
                        Path.Add(allVerts[allVertsIdx]);
                    else
                        Path.Add(new VertexPoint((float)0.0, (float)0.0));
                }
            }
            Text = br.ReadString();
            VerticalText = br.ReadBoolean();
            BorderColour = Color.FromArgb(br.ReadInt32());
            FillColour = Color.FromArgb(br.ReadInt32());
            BorderStyle = (DashStyle)br.ReadInt16();
            BorderWidth = br.ReadInt32();
            m_datum = null;
            hasDatum = br.ReadBoolean();
            if (hasDatum)
                m_datum = new VertexPoint(br);
            InvDatum.X = br.ReadInt32();
            InvDatum.Y = br.ReadInt32();
            InvDatum.Width = br.ReadInt32();
            InvDatum.Height = br.ReadInt32();
            m_wt = new WorldTransform(br);
            OpenEnded = br.ReadBoolean();
            if (iFileVer > 1)
                IsSolvent = br.ReadBoolean();
            if (iFileVer > 2)
                Style = (GlobalObject.AnnotationStyle)br.ReadInt16();
            if (iFileVer > 4)
                Hidden = br.ReadBoolean();
        }

        /// <summary>
        /// Computes the view-pixel bounding box of all vertices, with at least 30 pixels in each
        /// direction. Path must contain at least one vertex.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                int iPt;
                Rectangle r;
                Point ptPath = m_wt.WorldToViewAPt(Path[0]);
                // The box starts as an empty rectangle 7 pixels up and to the left of the first
                // vertex. The first loop pass stretches it to that vertex, so only that corner
                // keeps a 7-pixel margin when the first vertex is extreme.
                r = new Rectangle(ptPath.X - 7, ptPath.Y - 7, 0, 0);
                iPt = 0;
                if (0 < Path.Count)
                {
                    do
                    {
                        ptPath = m_wt.WorldToViewAPt(Path[iPt]);
                        if (ptPath.X < r.X)
                        {
                            // Growing left or up moves the origin while keeping the right or
                            // bottom edge fixed. Growing right or down moves only the far edge.
                            // Example: starting from (3,13,0,0), vertices (10,20) then (50,25)
                            // give (3,13,7,7), then (3,13,47,12), and the minimum then raises the
                            // height to 30.
                            int ir = r.Width - ptPath.X;
                            r.Width = r.X + ir;
                            r.X = ptPath.X;
                        }
                        if (ptPath.X > r.Right)
                        {
                            int irt = r.Width - r.Right;
                            r.Width = ptPath.X + irt;
                        }
                        if (ptPath.Y < r.Y)
                        {
                            int ib = r.Height - ptPath.Y;
                            r.Height = r.Y + ib;
                            r.Y = ptPath.Y;
                        }
                        if (ptPath.Y > r.Bottom)
                        {
                            int irm = r.Height - r.Bottom;
                            r.Height = ptPath.Y + irm;
                        }
                        iPt++;
                    }
                    while (iPt < Path.Count);
                }
                // This minimum keeps small regions large enough to hit and to step through in
                // Contains(PointF, double).
                if (r.Width < 30)
                    r.Width = 30;
                if (r.Height < 30)
                    r.Height = 30;
                return r;
            }
        }

        /// <summary>
        /// Returns the vertices in view pixels followed by the first and second vertices again, so
        /// it has Count + 2 points and needs at least two vertices. Example: vertices a,b,c give
        /// a,b,c,a,b.
        /// </summary>
        public Point[] PointPath
        {
            get
            {
                int iJunk;
                Point[] p = new Point[Path.Count + 2];
                for (iJunk = 0; iJunk < Path.Count; ++iJunk)
                {
                    Point ptPath = m_wt.WorldToViewAPt(Path[iJunk]);
                    p[iJunk] = ptPath;
                }
                Point ptPath2 = m_wt.WorldToViewAPt(Path[0]);
                p[Path.Count] = ptPath2;
                Point ptPath3 = m_wt.WorldToViewAPt(Path[1]);
                p[Path.Count + 1] = ptPath3;
                return p;
            }
        }

        /// <summary>
        /// For closed outlines with more than one vertex, this rotates Path so that the vertex
        /// nearest (by m_wt.ViewDistance) to the point (0, Zoom.Bottom) comes first. The cyclic
        /// order is unchanged, and ties keep the earliest index.
        /// </summary>
        public void SortBounds()
        {
            if (!OpenEnded)
                if (Path.Count > 1)
                {
                    int iJunk = 0;
                    RectangleF rBounds = m_wt.Zoom;
                    VertexPoint ptCorner = new VertexPoint(0, rBounds.Bottom);
                    for (int iPath = 1; iPath < Path.Count; iPath++)
                        if (m_wt.ViewDistance(ptCorner, Path[iPath]) < m_wt.ViewDistance(ptCorner, Path[iJunk]))
                            iJunk = iPath;
                    if (iJunk > 0)
                    {
                        // Each pass moves the front vertex to the end. Example: nearest index 2 in
                        // [a,b,c,d] takes two passes and gives [c,d,a,b].
                        for (int iPath = iJunk; iPath > 0; --iPath)
                        {
                            Path.Add(Path[0]);
                            Path.RemoveAt(0);
                        }
                    }
                }
        }

        /// <summary>
        /// Returns a bounding box whose X is taken directly from the vertices, while each Y is
        /// scaled by dModPeriod and divided by m_wt.Max.Y. Example: Y = 0.5, dModPeriod = 4 and
        /// Max.Y = 2 give 1. Unlike Bounds, there is no margin and no minimum size.
        /// </summary>
        public RectangleF GetGCxGCBoundingRect(double dModPeriod)
        {
            int iJunk;
            float fPtY;
            PointF max = m_wt.Max;
            double dPtY = (Path[0].Y * dModPeriod);
            RectangleF r = new RectangleF(Path[0].X, (float)(dPtY / max.Y), 0f, 0f);
            for (iJunk = 1; iJunk < Path.Count; iJunk++)
            {
                PointF max2 = m_wt.Max;
                double dPtY2 = (Path[iJunk].Y * dModPeriod);
                fPtY = (float)(dPtY2 / max2.Y);
                double dPtX = Path[iJunk].X;
                double dRectX = r.X;
                if (dPtX < dRectX)
                {
                    double floatVal_ptPath_X = r.X;
                    double dGrowLeft = floatVal_ptPath_X - Path[iJunk].X;
                    r.Width = (float)(r.Width + dGrowLeft);
                    r.X = Path[iJunk].X;
                }
                if (fPtY < r.Y)
                {
                    double floatVal_ptPath_Y = r.Y;
                    double dGrowUp = floatVal_ptPath_Y - fPtY;
                    r.Height = (float)(r.Height + dGrowUp);
                    r.Y = fPtY;
                }
                double dPtX2 = Path[iJunk].X;
                if (dPtX2 > r.Right)
                {
                    double floatVal_ptPath_X2 = Path[iJunk].X;
                    double dGrowRight = floatVal_ptPath_X2 - r.Right;
                    r.Width = (float)(r.Width + dGrowRight);
                }
                if (fPtY > r.Bottom)
                {
                    double floatVal_ptPath_Y2 = fPtY;
                    double dGrowDown = floatVal_ptPath_Y2 - r.Bottom;
                    r.Height = (float)(r.Height + dGrowDown);
                }
            }
            return r;
        }

        /// <summary>
        /// Hit-tests a view pixel against the closed outline built from PointPath. GraphicsPath
        /// defaults to the alternate fill mode, so overlapping parts of a self-crossing outline
        /// count as outside.
        /// </summary>
        public bool Contains(Point pt)
        {
            Point[] p = PointPath;
            byte[] vecTypesAry = new byte[p.Length];
            vecTypesAry[0] = 0;
            for (int iV = 1; iV < vecTypesAry.Length - 1; ++iV)
                vecTypesAry[iV] = 1;
            // 0 marks the start point and 1 a line segment. The last entry, 129, is a line segment
            // with the close-subpath flag (128), which joins the outline back to its start.
            vecTypesAry[vecTypesAry.Length - 1] = 128 + 1;
            GraphicsPath p1 = new GraphicsPath(p, vecTypesAry);
            Region selection = new Region(p1);
            // A 1x1 rectangle at pt is intersected with the filled outline; any remaining scan
            // rectangle means the pixel lies inside.
            Rectangle t1 = new Rectangle(pt.X, pt.Y, 1, 1);
            selection.Intersect(t1);
            RectangleF[] sz = selection.GetRegionScans(new Matrix());
            return ((sz != null) ? ((sz.Length > 0) ? 1 : 0) : 0) == 1;
        }

        /// <summary>
        /// Without a positive dModPeriod (zero, negative or NaN), pt is simply tested in view
        /// coordinates. Otherwise it is tested at a set of vertical pixel offsets, one period
        /// apart, and matches if any shifted copy falls inside the outline.
        /// </summary>
        public bool Contains(PointF pt, double dModPeriod)
        {
            PointF ptModding = pt;
            if (!(dModPeriod > 0.0))
                return Contains(m_wt.WorldToView(pt));
            else
            {
                Rectangle rView = this.m_wt.View;
                // After this shift, the rectangle spans from View.Y - View.Height to View.Y. The
                // two loops below collect offsets until a copy of Bounds, stepped by one period
                // each time, has moved past that span in each direction.
                rView.Y -= rView.Height;
                List<int> aModPath = new List<int>();
                Rectangle r = Bounds;
                aModPath.Add(0);
                int iMod = 0;
                while (r.Bottom > rView.Top)
                {
                    if (!aModPath.Contains(iMod))
                        aModPath.Add(iMod);
                    // The step is one period converted to pixels, never less than 1, so both loops
                    // end. Example: dModPeriod 6 and PtPerPxlY 0.05 give 120 pixels, so the
                    // offsets are 0, -120, -240 and so on.
                    iMod -= Math.Max(1, (int)(dModPeriod / m_wt.PtPerPxlY));
                    double d = (dModPeriod / m_wt.PtPerPxlY);
                    r.Y -= Math.Max(1, (int)d);
                }
                r = Bounds;
                iMod = 0;
                // Offset 0 is already in the list from the first loop; the Contains check skips it
                // and any other repeat.
                while (r.Top < rView.Bottom)
                {
                    if (!aModPath.Contains(iMod))
                        aModPath.Add(iMod);
                    iMod += Math.Max(1, (int)(dModPeriod / m_wt.PtPerPxlY));
                    double d = (dModPeriod / m_wt.PtPerPxlY);
                    r.Y += Math.Max(1, (int)d);
                }
                Point ptNew = new Point();
                Point ptPin = m_wt.WorldToView(ptModding);
                // Stops at the first offset whose shifted point lies inside; the offsets are tried
                // in the order they were collected.
                for (int iPtrn = 0; iPtrn < aModPath.Count; ++iPtrn)
                {
                    ptNew = ptPin;
                    ptNew.Y += aModPath[iPtrn];
                    if (Contains(ptNew))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// With a positive period, the time stamp is folded into a column start X and a remainder
        /// Y, then tested as a point. Otherwise it only matches if Path[0].X &lt;= timeStamp &lt;=
        /// the last vertex's X, so a path whose first X is larger than its last never matches.
        /// </summary>
        public bool Contains(double timeStamp, double dModPeriod)
        {
            if (dModPeriod > 0)
            {
                // Example: timeStamp 13.5 with period 4 gives column 12 and remainder 1.5, so the
                // point tested is (12, 1.5).
                float fXSibling = (float)(Math.Floor(timeStamp / dModPeriod) * dModPeriod);
                PointF p = new PointF(fXSibling, (float)((float)timeStamp - (double)fXSibling));
                return Contains(p, dModPeriod);
            }
            else
                return (timeStamp >= Path[0].X && timeStamp <= Path[Path.Count - 1].X) ? true : false;
        }

        // Line segment used to find where the outline crosses a vertical line
        private class LineSegment
        {
            private double dA;
            private double dB;
            private bool bVert;
            public PointF Start;
            public PointF End;

            /// <summary>
            /// Start is always the end with the smaller X. A segment with equal X at both ends is
            /// marked vertical and has no slope. Otherwise dA is the slope and dB the intercept, so
            /// Y = dA * X + dB. Example: (1,2) to (3,6) gives dA = 2 and dB = 0.
            /// </summary>
            public LineSegment(PointF a, PointF b)
            {
                bool bRangeY;
                double floatVal_a_Y = a.Y;
                double dDeltaY = floatVal_a_Y - b.Y;
                double floatVal_a_X = a.X;

                if ((a.X > b.X))
                {
                    this.Start = b;
                    this.End = a;
                }
                else
                {
                    this.Start = a;
                    this.End = b;
                }
                float floatVal_a_X2 = a.X;

                if ((floatVal_a_X2 == b.X))
                    bRangeY = true;
                else
                    bRangeY = false;

                this.bVert = bRangeY;
                if ((bRangeY == false))
                {
                    double floatVal_a_Y2 = a.Y;
                    this.dA = dDeltaY / (floatVal_a_X - b.X);
                    this.dB = floatVal_a_Y2 - (a.X * this.dA);
                }
            }

            // bEnd is set true if fX lies at the X of either end of the segment.
            public float[] IntersectionPt(float fX, ref bool bEnd)
            {
                bEnd = fX == this.Start.X || fX == this.End.X;
                // The X range check is inclusive at both ends, which is why a vertex shared by two
                // segments can be reported twice. A vertical segment never yields a crossing,
                // although bEnd can still be set true.
                if (!bVert && fX >= this.Start.X && fX <= this.End.X)
                    return new float[] { (float)(this.dA * fX + this.dB) };
                else
                    return new float[0];
            }
        }

        /// <summary>
        /// Copies the vertices into double-precision points in the same order, without adding a
        /// closing point.
        /// </summary>
        public static PointD[] CreatePolyGon(List<VertexPoint> _meshPoints)
        {
            PointD[] polyGon = new PointD[_meshPoints.Count];
            for (int iPnt = 0; iPnt < _meshPoints.Count; ++iPnt)
                polyGon[iPnt] = new PointD((double)_meshPoints[iPnt].X, (double)_meshPoints[iPnt].Y);
            return polyGon;
        }

        public PointD[] CreatePolyGon()
        {
            PointD[] polyGon = new PointD[this.Path.Count];
            for (int iPnt = 0; iPnt < this.Path.Count; ++iPnt)
                polyGon[iPnt] = new PointD((double)this.Path[iPnt].X, (double)this.Path[iPnt].Y);
            return polyGon;
        }

        // Scales the path coordinates by powers of ten before building the region.
        public static Region CreateNormalizedRegion(List<VertexPoint> path, ref float xMult, ref float yMult)
        {
            // There is one extra slot because the first vertex is repeated at the end to close the
            // path.
            byte[] pathTypes = new byte[path.Count + 1];
            PointF[] pathPoints = new PointF[path.Count + 1];

            // Computes the bounds of all vertices the same way as GetGCxGCBoundingRect, but
            // without scaling. Only Right and Bottom are used below, and path must not be empty.
            RectangleF bounds = new RectangleF(path[0].X, path[0].Y, 0f, 0f);
            for (int i = 0; i < path.Count; i++)
            {
                double floatVal_Path_X = path[i].X;
                if ((floatVal_Path_X < bounds.X))
                {
                    double floatVal_Bounds_X = bounds.X;
                    double dGrowLeft = floatVal_Bounds_X - path[i].X;
                    bounds.Width = (float)(bounds.Width + dGrowLeft);
                    bounds.X = path[i].X;
                }
                float floatVal_Path_Y = path[i].Y;
                if ((floatVal_Path_Y < bounds.Y))
                {
                    double floatVal_Bounds_Y = bounds.Y;
                    double dGrowUp = floatVal_Bounds_Y - path[i].Y;
                    bounds.Height = (float)(bounds.Height + dGrowUp);
                    bounds.Y = path[i].Y;
                }
                float floatVal_Path_X2 = path[i].X;
                if ((floatVal_Path_X2 > bounds.Right))
                {
                    double floatVal_Path_X3 = path[i].X;
                    double dGrowRight = floatVal_Path_X3 - bounds.Right;
                    bounds.Width = (float)(bounds.Width + dGrowRight);
                }
                float floatVal_Path_Y2 = path[i].Y;
                if ((floatVal_Path_Y2 > bounds.Bottom))
                {
                    double floatVal_Path_Y3 = path[i].Y;
                    double dGrowDown = floatVal_Path_Y3 - bounds.Bottom;
                    bounds.Height = (float)(bounds.Height + dGrowDown);
                }
            }


            // The scale is chosen so that the far edge lands near a fixed magnitude before GDI+
            // builds the region. Math.Log10 is the base-ten logarithm. For example, a right edge of
            // 20 gives ceil(3 - 1.3) = 2, so the multiplier is 100. A right or bottom edge of 0 or
            // below gives an infinite or NaN multiplier.
            xMult = (float)Math.Pow(10, Math.Ceiling(3 - Math.Log10(bounds.Right)));
            yMult = (float)Math.Pow(10, Math.Ceiling(3 - Math.Log10(bounds.Bottom)));

            for (int i = 0; i < path.Count; ++i)
            {
                pathTypes[i] = (byte)(i == 0 ? 0 : 1);
                PointF floatMeshPix = new PointF((float)((double)path[i].X * xMult), (float)((double)path[i].Y * yMult));
                pathPoints[i] = floatMeshPix;
            }
            // Repeating vertex 0 with type 129 (line plus close-subpath) closes the outline. The
            // multipliers are handed back through the ref arguments, so a caller can divide region
            // coordinates by them to return to path units.
            PointF floatMeshPix2 = new PointF((float)((double)path[0].X * xMult), (float)((double)path[0].Y * yMult));
            pathPoints[pathPoints.Length - 1] = floatMeshPix2;
            pathTypes[pathTypes.Length - 1] = 128 + 1;

            return new Region(new GraphicsPath(pathPoints, pathTypes));
        }

        public Region CreateNormalizedRegion(ref float xMult, ref float yMult)
        {
            return CreateNormalizedRegion(this.Path, ref xMult, ref yMult);
        }

        /// <summary>
        /// Turns the outline into a list of (low, high) pairs. With a zero period there is a single
        /// pair, from the first to the last vertex X. Otherwise the outline is cut at every
        /// multiple of the period across its X range, and each pair is a run of Y inside the
        /// outline added to that multiple. This undoes the fold done by Contains(double, double). A
        /// path with fewer than two vertices and a nonzero period gives an empty list.
        /// </summary>
        public List<KeyValuePair<double, double>> Flatten(float fModPeriod)
        {
            List<float> result;
            int iJunk;
            List<KeyValuePair<double, double>> pm = new List<KeyValuePair<double, double>>();
            if (fModPeriod == 0f)
            {
                KeyValuePair<double, double> t = new KeyValuePair<double, double>((double)Path[0].X, (double)Path[Path.Count - 1].X);
                pm.Add(t);
            }
            else
            {
                PointF[] aPathPoints = new PointF[Path.Count];
                for (iJunk = 0; iJunk < Path.Count; ++iJunk)
                {
                    PointF floatPath = new PointF(Path[iJunk].X, Path[iJunk].Y);
                    aPathPoints[iJunk] = floatPath;
                }
                int aPathTypesLength = aPathPoints.Length;
                // One segment per vertex, with the last one wrapping from the final vertex back to
                // the first, so the outline is treated as closed. Only the X range of rBounds is
                // used afterwards.
                LineSegment[] aPathSegments = new LineSegment[aPathTypesLength];
                if (aPathTypesLength > 1)
                {
                    RectangleF rBounds = new RectangleF(aPathPoints[0].X, aPathPoints[0].Y, 0f, 0f);
                    for (iJunk = 0; iJunk < aPathPoints.Length; iJunk++)
                    {
                        double floatVal_aPathPoints_iJunk_X = aPathPoints[iJunk].X;
                        double floatVal_rBounds_X = rBounds.X;
                        if (floatVal_aPathPoints_iJunk_X < floatVal_rBounds_X)
                        {
                            double floatVal_rBounds_X2 = rBounds.X;
                            double dGrowLeft = floatVal_rBounds_X2 - aPathPoints[iJunk].X;
                            rBounds.Width = (float)(rBounds.Width + dGrowLeft);
                            rBounds.X = aPathPoints[iJunk].X;
                        }
                        float floatVal_aPathPoints_iJunk_X2 = aPathPoints[iJunk].X;
                        float floatVal_rBounds_Right = rBounds.Right;
                        if (floatVal_aPathPoints_iJunk_X2 > floatVal_rBounds_Right)
                        {
                            float floatVal_aPathPoints_iJunk_X3 = aPathPoints[iJunk].X;
                            float floatVal_rBounds_X3 = rBounds.X;
                            double dNewWidth = floatVal_aPathPoints_iJunk_X3 - floatVal_rBounds_X3;

                            rBounds.Width = (float)dNewWidth;
                        }
                        float floatVal_aPathPoints_iJunk_Y = aPathPoints[iJunk].Y;
                        float floatVal_rBounds_Y = rBounds.Y;
                        if (floatVal_aPathPoints_iJunk_Y < floatVal_rBounds_Y)
                        {
                            double floatVal_rBounds_Y2 = rBounds.Y;
                            float floatVal_aPathPoints_iJunk_Y2 = aPathPoints[iJunk].Y;
                            double dGrowUp = floatVal_rBounds_Y2 - floatVal_aPathPoints_iJunk_Y2;

                            rBounds.Height = (float)(rBounds.Height + dGrowUp);
                            rBounds.Y = aPathPoints[iJunk].Y;
                        }
                        float floatVal_aPathPoints_iJunk_Y3 = aPathPoints[iJunk].Y;
                        float floatVal_rBounds_Bottom = rBounds.Bottom;
                        if (floatVal_aPathPoints_iJunk_Y3 > floatVal_rBounds_Bottom)
                        {
                            float floatVal_aPathPoints_iJunk_Y4 = aPathPoints[iJunk].Y;
                            float floatVal_rBounds_Y3 = rBounds.Y;
                            double dNewHeight = floatVal_aPathPoints_iJunk_Y4 - floatVal_rBounds_Y3;

                            rBounds.Height = (float)dNewHeight;
                        }
                        aPathSegments[iJunk] = new LineSegment(aPathPoints[iJunk], aPathPoints[(iJunk + 1) % aPathPoints.Length]);
                    }
                    float floatVal_rBounds_Left = rBounds.Left;
                    // The columns run from the multiple at or below the left edge up to, but not
                    // including, one period past the multiple at or below the right edge. Example:
                    // period 4 with X from 5 to 10 gives fModulus 4 and an end of 12, so the
                    // columns at 4 and 8 are cut.
                    float fModulus = (float)(Math.Floor((double)floatVal_rBounds_Left / (double)fModPeriod) * (double)fModPeriod);
                    double floatVal_fModPeriod = (double)fModPeriod;
                    float floatVal_rBounds_Right3 = rBounds.Right;
                    double dModulusFinal = (float)((double)(float)(Math.Floor((double)floatVal_rBounds_Right3 / floatVal_fModPeriod) * floatVal_fModPeriod) + floatVal_fModPeriod);
                    if (fModulus < dModulusFinal)
                    {
                        for (; ; )
                        {
                            result = new List<float>();
                            bool bDataVal = false;
                            for (int i = 0; i < aPathSegments.Length; ++i)
                            {
                                // Collects the Y where each segment crosses the vertical line X =
                                // fModulus.
                                result.AddRange(aPathSegments[i].IntersectionPt(fModulus, ref bDataVal));
                                // A crossing at a vertex shared by two consecutive segments is reported twice;
                                // the repeated value is removed.
                                if (bDataVal && result.Count > 1)
                                {
                                    double floatVal_result_LastVal = result[result.Count - 1];
                                    float floatVal_result_LastVal2 = result[result.Count - 2];
                                    if (floatVal_result_LastVal == floatVal_result_LastVal2)
                                    {
                                        if (aPathSegments[i].Start == aPathSegments[i - 1].End || aPathSegments[i - 1].Start == aPathSegments[i].End)
                                        {
                                            result.RemoveAt(result.Count - 1);
                                        }
                                    }
                                }
                            }
                            // After sorting, the crossings are paired as first with second, third
                            // with fourth, and so on, each pair being a run inside the outline. An
                            // odd leftover crossing is dropped.
                            result.Sort();
                            for (int i = 0; i <= result.Count - 2; i += 2)
                            {
                                int iPairTwo = i + 1;
                                // Each Y is shifted by the column start, so the pair is expressed
                                // in the same units as a time stamp. Example: crossings 1.5 and
                                // 2.5 in column 8 give (9.5, 10.5).
                                KeyValuePair<double, double> pmVal = new KeyValuePair<double, double>((double)Math.Min(result[i] + fModulus, result[iPairTwo] + fModulus), (double)Math.Max(result[i] + fModulus, result[iPairTwo] + fModulus));
                                pm.Add(pmVal);
                            }
                            fModulus = (float)((double)fModulus + (double)fModPeriod);
                            if (fModulus >= dModulusFinal)
                            {
                                break;
                            }
                        }
                        return pm;
                    }
                    return pm;
                }
            }
            return pm;
        }

        /// <summary>
        /// Starts from the mean of all world vertices. When there are more than two vertices and
        /// that mean falls outside the outline, it instead tries, in order, the mean of all
        /// vertices but one. The first of those that lies inside wins; if none does, the plain mean
        /// is kept. The result is returned in view pixels.
        /// </summary>
        public Point Centrepoint
        {
            get
            {
                double dVal = 0.0,
                       dVal2 = 0.0;
                PointF centre = new PointF();
                for (int i = 0; i < Path.Count; ++i)
                {
                    dVal += Path[i].X;
                    dVal2 += Path[i].Y;
                }
                dVal = dVal / Path.Count;
                dVal2 = dVal2 / Path.Count;
                centre = new PointF((float)dVal, (float)dVal2);
                if (Path.Count > 2 && !Contains(this.m_wt.WorldToView(centre)))
                {
                    PointF newPt;
                    for (int i = 0; i < Path.Count; ++i)
                    {
                        // The mean without vertex i is the total minus that vertex over n - 1.
                        // Example: X values 0, 0 and 9 have a mean of 3; dropping the first gives
                        // (9 - 0) / 2 = 4.5.
                        newPt = new PointF((float)((dVal * Path.Count - Path[i].X) / (Path.Count - 1)),
                            (float)((dVal2 * Path.Count - Path[i].Y) / (Path.Count - 1)));
                        if (Contains(this.m_wt.WorldToView(newPt)))
                        {
                            centre = newPt;
                            break;
                        }
                    }
                }
                return this.m_wt.WorldToView(centre);
            }
        }

        /// <summary>
        /// Compares by value: the settings fields, then the datum and every path vertex by X and Y
        /// coordinates, not by object identity. m_wt and InvDatum are not compared. The first
        /// difference found returns false.
        /// </summary>
        public bool IsEqualTo(RegionOfInterest _alt)
        {
            if (hasDatum != _alt.hasDatum)
                return false;
            if (Key != _alt.Key)
                return false;
            if (Name != _alt.Name)
                return false;
            if (Text != _alt.Text)
                return false;
            if (VerticalText != _alt.VerticalText)
                return false;
            if (BorderColour != _alt.BorderColour)
                return false;
            if (FillColour != _alt.FillColour)
                return false;
            if (BorderStyle != _alt.BorderStyle)
                return false;
            if (BorderWidth != _alt.BorderWidth)
                return false;
            if (OpenEnded != _alt.OpenEnded)
                return false;
            if (IsSolvent != _alt.IsSolvent)
                return false;
            if (Style != _alt.Style)
                return false;
            if (Hidden != _alt.Hidden)
                return false;
            int iNdx;
            VertexPoint dtmThis = this.m_datum;
            VertexPoint dtmOther = _alt.m_datum;
            // A datum present on only one side counts as a difference, even when hasDatum matched
            // above.
            if (((dtmThis == null) && (dtmOther != null)) || ((dtmThis != null) && (dtmOther == null)))
                return false;
            if (dtmThis != null)
            {
                if ((dtmThis.X != dtmOther.X) || (dtmThis.Y != dtmOther.Y))
                    return false;
            }
            List<VertexPoint> vthis = this.Path;
            List<VertexPoint> vother = _alt.Path;
            // A path that is null on only one side, or that differs in count, is unequal. Vertices
            // are compared position by position, so the same outline starting at a different
            // vertex counts as different.
            if (((vthis == null) && (vother != null)) || ((vthis != null) && (vother == null)))
                return false;
            if (vthis != null)
            {
                if (this.Path.Count != _alt.Path.Count)
                    return false;
                for (iNdx = 0; iNdx < this.Path.Count; ++iNdx)
                {
                    if ((this.Path[iNdx].X != _alt.Path[iNdx].X) || (this.Path[iNdx].Y != _alt.Path[iNdx].Y))
                        return false;
                }
            }
            return true;
        }
    }
}
