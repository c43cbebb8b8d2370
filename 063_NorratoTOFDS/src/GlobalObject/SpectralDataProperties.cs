using System;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Flags combine, and each option takes one bit in the low range.
    /// </summary>
    [FlagsAttribute]
    public enum SpectralDataProperties
    {
        None = 0,

        /// <summary>
        /// Use managed, deferred object
        /// </summary>
        Passthrough = 0x00000001,

        /// <summary>
        /// Allow UseDiskCache flag on objects
        /// </summary>
        UseDiskCache = 0x00000002,

        /// <summary>
        /// Is this being accessed via a remote interface
        /// </summary>
        UseRemoting = 0x00000004,

        /// <summary>
        /// Don't show sample binary folder, add method folder if it doesn't exist
        /// </summary>
        HideChart = 0x00000008,

        /// <summary>
        /// Force SD02 format - this will cause 32bit data to fail so better to disable elsewhere
        /// </summary>
        ForceSD02 = 0x00000010,

        /// <summary>
        /// Force SD03 format
        /// </summary>
        ForceSD03 = 0x00000020,

        /// <summary>
        /// SaveMethod - no binary access to output directory
        /// </summary>
        MethodDesign = 0x00000040,

        /// <summary>
        /// Use 32Bit indexes - attribute to ensure old data isn't improperly read
        /// </summary>
        Index32Bit = 0x00000080,
        /// <summary>
        /// NoLog and NoProt take the next free bits, 256 and 512.
        /// </summary>
        NoLog = 0x00000100,
        NoProt = 0x00000200,
        NoFileCache = 0x00000400,
        Active = 0x00000800,
        NONE = None, PASSTHROUGH = Passthrough, CHARTHIDDEN = HideChart, FORCESD02 = ForceSD02, FORCESD03 = ForceSD03,
        METHODDESIGNER = MethodDesign, FORCE32ONLY = Index32Bit, NOLOG = NoLog, NOPROT = NoProt, NOFILECACHE = NoFileCache, ACTIVE = Active,
    }
}
