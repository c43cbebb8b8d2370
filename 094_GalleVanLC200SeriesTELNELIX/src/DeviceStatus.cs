namespace GalleVan.LC200Series.TELNELIX
{
    /// <summary>
    /// The status flags returned by the device. Each bit in the
    /// status flag string corresponds to one status
    /// </summary>
    public enum DeviceStatus : int
    {  
        /// <summary>
        /// Unknown is -1, so it never collides with a flag position.
        /// </summary>
        Unknown                 = -1,
        Ready                   = 0,
        UVLampNotEluminated     = 1,
        ReplaceUVLamp           = 2,
        IllegalCommand          = 3,
        DiskError               = 4,
        DiskFull                = 5,
        ErrorInParameter        = 6,
        ChromatogrammOutOfRange = 7,
        DACMalfunction          = 8,
        /// <summary>
        /// Counts the flag positions 0..8, matching the 9-character status string. Unknown is not
        /// counted.
        /// </summary>
        DeviceStatusCount       = 9,
        /// <summary>
        /// Min and Max span -1..8, so a range check using them also accepts Unknown.
        /// </summary>
        DeviceStatusMin         = Unknown,
        DeviceStatusMax         = DACMalfunction
    };
}
