using System;

namespace Brimerel.GCMS.GC
{
    /// <summary>The first rule a method breaks.</summary>
    public enum ValidateError
    {
        None = 0,
        RunTimeTooLong,
        NoDataAcquisitionTime
    }

    /// <summary>Where a method does not fit the configuration.</summary>
    [Flags]
    public enum ConfigMismatch
    {
        None = 0,
        Inlet = 1,
        Detector = 2,
        AuxModules = 4
    }
}
