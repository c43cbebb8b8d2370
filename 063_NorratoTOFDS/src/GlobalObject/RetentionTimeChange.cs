using System;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Retention time change
    /// </summary>
    [FlagsAttribute]
    public enum RetentionTimeChange
    {
        /// <summary>
        /// Flags combine; for example Time1tR | Offset1tR = 5.
        /// </summary>
        None = 0,
        Time1tR = 1,
        Time2tR = 2,
        Offset1tR = 4,
    }
}
