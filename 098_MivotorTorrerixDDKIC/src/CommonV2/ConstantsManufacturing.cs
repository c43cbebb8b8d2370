using System;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// 250 definitions. Coded values of this enum are sent to the connected master firmware.
    /// </summary>
    public enum ProductDataInfo
    {
        /// <summary>
        /// Values are sent to firmware, so member order must not change.
        /// </summary>
        Id,                     // cannot use "index"
        Type,                   // example: 'CV3 ICS' for UA1A1ICS
        BestUsedByDate,
        SerialNumber,
        LotNumber,
        Count,
    }

    /// <summary>
    /// 251 defnitions. Coded values of this enum are sent to the connected master firmware.
    /// </summary>
    public enum ManufacturingDateFormat
    {
        /// <summary>
        /// The only date format; it is zero.
        /// </summary>
        YYMMDD,        // default
    }
}
