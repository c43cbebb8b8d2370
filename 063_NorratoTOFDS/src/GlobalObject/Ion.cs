using System;
using System.IO;

namespace Norrato.TOFDS.GlobalObject {
    /// <summary>Dataobject to catalogue MS Fragment Ions</summary>
    [Serializable]
    public class Ion {
        /// <summary>Fragment Ion Description</summary>
        public string name;
        /// <summary>Fragment Ion Mass</summary>
        public double mass;
        /// <summary>Tolerance (+/-) for the Fragment Ion Mass</summary>
        public double masslo;
        /// <summary>Upper Bound for Fragment Ion Mass (mass + masshi)</summary>
        public double masshi;
        /// <summary>Peak Intensity for the Fragment Ion Mass</summary>
        public double actualmass;
        /// <summary>The relative abundance for this Fragment with respect to m/z</summary>
        public double ratio;
        /// <summary>Tolerance (+/-) for the ratio</summary>
        public double ratiolo;
        /// <summary>Upper bound for m/z abundance (ratio+ratiohi)</summary>
        public double ratiohi;
        /// <summary>The actual m/z abundance</summary>
        public double actualratio;
        /// <summary>The Fragment Mass was found within criteria</summary>
        public bool matchmass;
        /// <summary>The Fragment Ion Abundance was found within criteria</summary>
        public bool matchratio;
        /// <summary>
        /// Start, end and apex were added in later storage versions; double.MinValue means "not
        /// set" for all three.
        /// </summary>
        public double ionStart;
        public double ionEnd;
        public double ionApex;

        /// <summary>
        /// Storage size estimate: name length, 11 doubles of 8 bytes (88), two bools and the 4-byte
        /// header, so a 5-char name gives 5 + 88 + 1 + 1 + 4 = 98. It does not count the string
        /// length prefix.
        /// </summary>
        public int Size { get { return ((name == null) ? 0 : name.Length) + 8 * 11 + 1 + 1 + 4; } }

        /// <summary>Copy Constructor for an exact copy</summary>
        /// <param name="copyfrom"></param>
        public Ion(Ion copyfrom) {
            // Name is a string reference; every other field is a value type, so the copy is fully
            // independent.
            name = copyfrom.name;
            mass = copyfrom.mass;
            masshi = copyfrom.masshi;
            masslo = copyfrom.masslo;
            actualmass = copyfrom.actualmass;
            ratio = copyfrom.ratio;
            ratiohi = copyfrom.ratiohi;
            ratiolo = copyfrom.ratiolo;
            actualratio = copyfrom.actualratio;
            matchmass = copyfrom.matchmass;
            matchratio = copyfrom.matchratio;
            ionStart = copyfrom.ionStart;
            ionEnd = copyfrom.ionEnd;
            ionApex = copyfrom.ionApex;
        }

        /// <summary>Default Constructor</summary>
        public Ion() {
            // double.MinValue marks "not set"; Deserialize uses the same marker when older data
            // lacks these fields.
            ionApex = double.MinValue;
            ionEnd = double.MinValue;
            ionStart = double.MinValue;
        }

        /// <summary>Serialize object for storage</summary>
        /// <param name="bw"></param>
        public void Serialize(BinaryWriter bw) {
            // Header: low 24 bits are the tag 0x4E4F49 and the top byte is the format version (2),
            // written as one little-endian int. Change the version here whenever fields are added
            // after ionApex.
            bw.Write((2 << 24) | 0x4E4F49);

            // Field order must match Deserialize exactly. A null name makes
            // BinaryWriter.Write(string) throw.
            bw.Write(name);
            bw.Write(mass);
            bw.Write(masslo);
            bw.Write(masshi);
            bw.Write(actualmass);
            bw.Write(ratio);
            bw.Write(ratiolo);
            bw.Write(ratiohi);
            bw.Write(actualratio);
            bw.Write(matchmass);
            bw.Write(matchratio);

            // Version 1 added start and end; version 2 added apex.
            bw.Write(ionStart);
            bw.Write(ionEnd);
            bw.Write(ionApex);
        }

        /// <summary>Deserialize object from storage</summary>
        /// <param name="br"></param>
        public void Deserialize(BinaryReader br) {
            // The position is saved so that untagged data can be re-read from its first byte.
            long pos = br.BaseStream.Position;
            uint serialsize = br.ReadUInt32();
            // Untagged data is treated as version 0: rewind and read the first four bytes as the
            // start of the name string.
            if ((serialsize & 0xffffff) == 0x4E4F49) {
                // Keeps only the top byte, the version number.
                serialsize >>= 24;
            } else {
                serialsize = 0;
                br.BaseStream.Position = pos;
            }

            name = br.ReadString();
            mass = br.ReadDouble();
            masslo = br.ReadDouble();
            masshi = br.ReadDouble();
            actualmass = br.ReadDouble();
            ratio = br.ReadDouble();
            ratiolo = br.ReadDouble();
            ratiohi = br.ReadDouble();
            actualratio = br.ReadDouble();
            matchmass = br.ReadBoolean();
            matchratio = br.ReadBoolean();

            // Reset first, so fields the stored version lacks become "not set" rather than keeping
            // old values.
            ionApex = double.MinValue;
            ionEnd = double.MinValue;
            ionStart = double.MinValue;
            if (serialsize > 0) {
                ionStart = br.ReadDouble();
                ionEnd = br.ReadDouble();
                if (serialsize > 1)
                    ionApex = br.ReadDouble();
            }
        }

        /// <summary>Compare another Ion to this Ion</summary>
        /// <param name="obj">Object to compare with this Ion</param>
        /// <returns>True if identical, false otherwise</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool Compare(Object obj) {
            // Null or another type returns false; subclasses of Ion are accepted.
            if (typeof(Ion).IsInstanceOfType(obj)) {
                Ion match = (Ion)obj;

                // Names compare case-insensitively; every other field must match exactly. NaN
                // never equals itself, so an Ion holding NaN never compares equal.
                if (String.Compare(name, match.name, true) != 0) return false;
                if (mass != match.mass) return false;
                if (masslo != match.masslo) return false;
                if (masshi != match.masshi) return false;
                if (actualmass != match.actualmass) return false;
                if (ratio != match.ratio) return false;
                if (ratiolo != match.ratiolo) return false;
                if (ratiohi != match.ratiohi) return false;
                if (actualratio != match.actualratio) return false;
                if (matchmass != match.matchmass) return false;
                if (matchratio != match.matchratio) return false;

                if (ionStart != match.ionStart) return false;
                if (ionEnd != match.ionEnd) return false;
                if (ionApex != match.ionApex) return false;

                return true;
            }
            return false;
        }
    }
}
