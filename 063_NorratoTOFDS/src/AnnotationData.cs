/*
 * Holds one chart note made of an anchor point, an alignment, a name-to-value text map, a color,
 * an optional hotspot object and a priority flag, and moves it to and from a binary stream. The
 * BinaryReader constructor reads fields in exactly the order Serialize writes them, so a change to
 * either must be mirrored in the other. The copy constructor builds a new point and a new
 * dictionary, and rebuilds the hotspot by passing it through Preferences.StructureToBytes and
 * BytesToStructure. Compare checks all six fields, matching note values without regard to case.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
namespace Norrato.TOFDS
{
    /// <summary>
    /// Summary for csAnnotationData
    /// </summary>
    public class AnnotationData
    {
        public PointD ptAnchor; //x-y
        public Norrato.TOFDS.GlobalObject.Alignment align; //alignment
        /// <summary>
        /// When loaded from a stream, no key is empty, because entries with an empty name are
        /// dropped on read.
        /// </summary>
        public Dictionary<string, string> mapNote; //parallel structure holds names and corresponding values
        public System.Drawing.Color clrNote; //color
        /// <summary>
        /// Stored in the stream as a length-prefixed byte block via Preferences; a stored length of
        /// zero gives null.
        /// </summary>
        public object hotspotData; //hotspot data
        public bool bPriority; //priority flag

        /// <summary>
        /// Stream layout is two doubles for the anchor, a 16-bit alignment, a 32-bit entry count,
        /// then for each entry a 32-bit byte length and UTF-16 bytes for the name and again for the
        /// value, a 32-bit ARGB color, a length-prefixed hotspot block and a one-byte priority
        /// flag.
        /// </summary>
        public AnnotationData(System.IO.BinaryReader br)
        {
            int iHotSpotLength;
            double dX = br.ReadDouble();
            double dY = br.ReadDouble();
            this.ptAnchor = new PointD(dX, dY);
            this.align = (Norrato.TOFDS.GlobalObject.Alignment)br.ReadInt16();
            int iName, iValue;
            string sName, sValue;
            int iCount = br.ReadInt32();
            // The count read from the stream is used as the initial capacity, so a negative count
            // throws here before any entry is read.
            this.mapNote = new Dictionary<string, string>(iCount);
            if (iCount > 0)
            {
                for (int i = iCount; i > 0; i--)
                {
                    sName = sValue = "";
                    iName = br.ReadInt32();
                    // A length of zero or less leaves the string empty and reads no bytes, which
                    // matches Serialize writing only the length for empty text.
                    if (iName > 0)
                    {
                        byte[] name = br.ReadBytes(iName);
                        sName = System.Text.Encoding.Unicode.GetString(name);
                    }
                    iValue = br.ReadInt32();
                    if (iValue > 0)
                    {
                        byte[] value = br.ReadBytes(iValue);
                        sValue = System.Text.Encoding.Unicode.GetString(value);
                    }
                    // Entries with an empty name are still consumed from the stream so the
                    // following fields stay aligned, but they are not kept; a repeated name makes
                    // Add throw.
                    if (!string.IsNullOrEmpty(sName))
                    {
                        this.mapNote.Add(sName, sValue);
                    }
                }
            }
            // The color comes back from its packed ARGB integer, so a named color is restored as a
            // plain ARGB color with the same components.
            System.Drawing.Color color = System.Drawing.Color.FromArgb(br.ReadInt32());
            this.clrNote = color;
            //hotspot is a .net structure - can't be inserted directly into database
            this.hotspotData = null;
            iHotSpotLength = br.ReadInt32();
            if (iHotSpotLength == 0)
            {
                this.hotspotData = null;
            }
            else
            {
                // The block is handed whole to BytesToStructure from offset 0 with its full
                // length.
                this.hotspotData = Preferences.BytesToStructure(br.ReadBytes(iHotSpotLength), 0, iHotSpotLength);
            }

            bPriority = br.ReadBoolean();
        }

        /// <summary>
        /// Edits to noteCopy's anchor or map after this call do not reach the new note, since both
        /// are rebuilt rather than shared.
        /// </summary>
        public AnnotationData(AnnotationData noteCopy)
        {
            int iSize;
            byte[] arr;
            double dX = noteCopy.ptAnchor.X;
            double dY = noteCopy.ptAnchor.Y;
            this.ptAnchor = new PointD(dX, dY);
            this.align = noteCopy.align;
            //parallel structure holds names and corresponding values
            this.mapNote = new Dictionary<string, string>(noteCopy.mapNote.Count);
            foreach (string sKey in noteCopy.mapNote.Keys)
            {
                this.mapNote.Add(sKey, noteCopy.mapNote[sKey]);
            }
            //color
            this.clrNote = noteCopy.clrNote;
            //hotspot is a .net structure - can't be inserted directly into database
            arr = Preferences.StructureToBytes(noteCopy.hotspotData);
            iSize = arr.Length;
            // A zero-length byte form gives a null hotspot, the same rule the stream constructor
            // uses.
            if (0 == iSize)
            {
                this.hotspotData = null;
            }
            else
            {
                this.hotspotData = Preferences.BytesToStructure(arr, 0, iSize);
            }

            bPriority = noteCopy.bPriority;
        }

        /// <summary>
        /// Starts at (0,0) in crimson with an empty map and no hotspot; align and bPriority keep
        /// their type defaults of zero and false.
        /// </summary>
        public AnnotationData()
        {
            this.ptAnchor = new PointD(0.0, 0.0);
            this.clrNote = System.Drawing.Color.Crimson;
            this.hotspotData = null;
            this.mapNote = new Dictionary<string, string>();
        }

        /// <summary>
        /// Serializes our data to a BinaryWriter
        /// </summary>
        /// <param name="bw">BinaryWriter</param>
        public void Serialize(BinaryWriter bw)
        {
            int iSize;
            bw.Write(this.ptAnchor.X);
            bw.Write(this.ptAnchor.Y);
            bw.Write((short)this.align);
            // The count goes first so the reader knows how many pairs follow; a two-character name
            // such as "ab" is written as length 4 and then 4 bytes.
            bw.Write(this.mapNote.Count);
            foreach (string sKey in this.mapNote.Keys)
            {
                byte[] name = System.Text.Encoding.Unicode.GetBytes(sKey);
                bw.Write(name.Length);
                iSize = name.Length;
                if (iSize > 0)
                {
                    bw.Write(name, 0, iSize);
                }
                byte[] value = System.Text.Encoding.Unicode.GetBytes(this.mapNote[sKey]);
                bw.Write(value.Length);
                iSize = value.Length;
                if (iSize > 0)
                {
                    bw.Write(value, 0, iSize);
                }
            }
            // The color is kept as one 32-bit ARGB integer.
            bw.Write(this.clrNote.ToArgb());
            byte[] arr = Preferences.StructureToBytes(this.hotspotData);
            // The length is written even when it is zero, so the reader knows whether hotspot
            // bytes follow.
            bw.Write(arr.Length);
            iSize = arr.Length;
            if (iSize > 0)
            {
                bw.Write(arr, 0, iSize);
            }
            bw.Write(bPriority);
        }

        /// <summary>
        /// Performs a deep comparison on our member variables.
        /// </summary>
        /// <param name="obj">object to compare</param>
        /// <returns>true if identical otherwise false</returns>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool Compare(object obj)
        {
            //make sure they match types
            if (obj.GetType() != typeof(AnnotationData))
            {
                return false;
            }
            // Fields are checked in stream order, and the first mismatch returns false.
            AnnotationData note = (AnnotationData)obj;
            //check each property to see if they match up

            //anchor - x,y
            if (this.ptAnchor.X == note.ptAnchor.X && this.ptAnchor.Y == note.ptAnchor.Y)
            {
                if (this.align != note.align)
                {
                    return false;
                }
                //dictionaries don't match up
                if (mapNote.Count != note.mapNote.Count)
                {
                    return false;
                }
                //check each string for a matching pair
                foreach (string sKey in this.mapNote.Keys)
                {
                    if (!note.mapNote.ContainsKey(sKey))
                    {
                        return false;
                    }
                    // A third argument of true ignores case, so "Peak" and "peak" count as equal
                    // values, while keys must match exactly through the dictionary lookup.
                    if (string.Compare(this.mapNote[sKey], note.mapNote[sKey], true) != 0)
                    {
                        return false;
                    }
                }
                //color
                if (this.clrNote.ToArgb() != note.clrNote.ToArgb())
                {
                    return false;
                }
                object tempObject = this.hotspotData;
                if ((tempObject == null) && (note.hotspotData != null))
                {
                    return false;
                }
                if ((tempObject != null) && (note.hotspotData == null))
                {
                    return false;
                }
                // Both null cases are settled above, so the hotspot's own Equals decides only when
                // both sides hold an object.
                if ((tempObject != null) && (!tempObject.Equals(note.hotspotData)))
                {
                    return false;
                }

                if (bPriority != note.bPriority)
                {
                    return false;
                }
                return true;
            }
            // Reached when the anchor X or Y differs.
            return false;
        }
    }
}
