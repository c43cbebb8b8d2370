/*
 * Compares two PeakIdentity objects by serializing each with its own Serialize into memory and
 * comparing the bytes. Equality therefore covers exactly the fields Serialize writes, in its
 * encoding.
 */
using System.IO;

namespace Norrato.TOFDS.Interop
{
    public partial class PeakIdentity
    {
        /// <summary>True when both identities hold the same values (all that Serialize writes).</summary>
        public bool Compare(PeakIdentity other)
        {
            if (other == null)
                return false;
            return System.Linq.Enumerable.SequenceEqual(Bytes(this), Bytes(other));
        }

        private static byte[] Bytes(PeakIdentity pi)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                pi.Serialize(bw);
                // Flushing before ToArray makes sure every buffered byte is included.
                bw.Flush();
                return ms.ToArray();
            }
        }
    }
}
