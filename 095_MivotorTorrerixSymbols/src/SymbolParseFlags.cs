using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// Each value is a single bit, so options combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum SymbolParseFlags
    {
        /// <summary>
        /// Zero means no option is set.
        /// </summary>
        None            = 0x0000,
        AllowEmptyField = 0x0001,
        /// <summary>
        /// The name the client-side types use for AllowEmptyField.
        /// </summary>
        AllowEmpty      = AllowEmptyField
    }
}
