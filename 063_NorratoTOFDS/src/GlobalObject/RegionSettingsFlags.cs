/*
 * Bit flags choosing which settings a region inherits; the six powers of two OR together, and
 * InheritAll combines all six into 63.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
    [FlagsAttribute]
    public enum RegionSettingsFlags
    {
        None = 0,
        InheritReject = 1,
        InheritBaselineCorrection = 2,
        InheritBaselineType = 4,
        InheritGroup = 8,
        InheritMerge = 16,
        InheritDetector = 32,
        // Useful aggregates
        InheritAll = InheritReject | InheritBaselineCorrection | InheritBaselineType | InheritGroup | InheritMerge | InheritDetector
    }
}
