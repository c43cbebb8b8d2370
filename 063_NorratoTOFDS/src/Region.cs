/*
 * Stores regions of interest in one binary block and hit-tests points against a scaled drawing
 * region. When the list is serialized, it writes a table of distinct vertices, then each region
 * writes itself against that table under the single "Data" entry. The reading constructor rebuilds
 * the same table before the regions, so both sides must keep that order. NormalizedRegion scales a
 * point by its multipliers and also tests two points shifted diagonally by a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Norrato.TOFDS
{
    [Serializable()]
    [System.Reflection.DefaultMember("Item")]
    public class RegionOfInterestList : List<RegionOfInterest>, System.Runtime.Serialization.ISerializable
    {
        public RegionOfInterestList()
        {
        }

        #region ISerializable Members

        /// <summary>
        /// Reads the stream back in the order GetObjectData wrote it: the vertex count, the X and Y
        /// floats for each vertex, then the region count. Each region is built from the reader with
        /// the rebuilt vertex table.
        /// </summary>
        public RegionOfInterestList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream((byte[])info.GetValue("Data", typeof(byte[])))))
            {
                int i;

                int iVertices = br.ReadInt32();
                List<VertexPoint> vertices = new List<VertexPoint>(iVertices);

                // The index only counts down and is never read, so vertices are appended in stream
                // order and keep the positions they had when written.
                for (i = (iVertices - 1); i >= 0; i--)
                {
                    float x = br.ReadSingle();
                    float y = br.ReadSingle();
                    vertices.Add(new VertexPoint(x, y));
                }

                int iNumRegions = br.ReadInt32();
                for (i = (iNumRegions - 1); i >= 0; i--)
                {
                    this.Add(new RegionOfInterest(br, vertices));
                }
            }
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            using (BinaryWriter bw = new BinaryWriter(new MemoryStream()))
            {
                // build vertex list
                List<VertexPoint> vertices = new List<VertexPoint>();
                foreach (RegionOfInterest roi in this)
                {
                    // List.Contains compares with Equals, so a vertex that several regions share
                    // is written once; the scan grows with the square of the vertex count.
                    foreach (VertexPoint vp in roi.Path)
                    {
                        // Check for vertices being in the list
                        if (!vertices.Contains(vp))
                        {
                            vertices.Add(vp);
                        }
                    }
                }

                bw.Write(vertices.Count);
                for (int i = 0; i < vertices.Count; i++)
                {
                    bw.Write(vertices[i].X);
                    bw.Write(vertices[i].Y);
                }

                // Number of ROI's
                bw.Write(this.Count);

                foreach (RegionOfInterest roi in this)
                {
                    // Each region receives the same deduplicated table that was just written,
                    // which the reading constructor rebuilds before any region is read.
                    roi.Serialize(bw, vertices);
                }

                info.AddValue("Data", ((MemoryStream)bw.BaseStream).ToArray());
            }
        }

        #endregion
    }

    public class NormalizedRegion
    {
        public System.Drawing.Region svtRegion;
        public float xMult;
        public float yMult;
        public RectangleF Bounds;

        /// <summary>
        /// Tests the scaled point first, then (x − dMod, y + dMod), then (x + dMod, y − dMod), and
        /// reports which one hit as offset 0, 1 or −1; on a miss, offset keeps its value. For
        /// example, with x=10, y=5, dMod=1 and both multipliers 2, the points tested are (20,10),
        /// (18,12) and (22,8).
        /// </summary>
        public bool IsVisible(double x, double y, double dMod, ref int offset)
        {
            if (this.svtRegion.IsVisible((float)(this.xMult * x), (float)(this.yMult * y)))
            {
                offset = 0;
                return true;
            }
            else if (this.svtRegion.IsVisible((float)(this.xMult * (x - dMod)), (float)(this.yMult * (y + dMod))))
            {
                offset = 1;
                return true;
            }
            else if (this.svtRegion.IsVisible((float)(this.xMult * (x + dMod)), (float)(this.yMult * (y - dMod))))
            {
                offset = -1;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Same three probes as the overload above, without reporting which one hit.
        /// </summary>
        public bool IsVisible(double x, double y, double dMod)
        {
            if (this.svtRegion.IsVisible((float)(this.xMult * x), (float)(this.yMult * y)))
            {
                return true;
            }
            else if (this.svtRegion.IsVisible((float)(this.xMult * (x - dMod)), (float)(this.yMult * (y + dMod))))
            {
                return true;
            }
            else if (this.svtRegion.IsVisible((float)(this.xMult * (x + dMod)), (float)(this.yMult * (y - dMod))))
            {
                return true;
            }

            return false;
        }
    }
}
