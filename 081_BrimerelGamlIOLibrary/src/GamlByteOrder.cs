using System;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Only little-endian is defined, so any other byte order cannot be represented.
    /// </summary>
    public enum GamlByteOrder
    {
        ByteIntel       = 0       // Byte order for intel based (little-endian)
    }
}
