/*
 * Keys numbered 1 to 28 identifying each system suitability test; no member has value zero, so a
 * default-initialized field of this type matches no named key.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Suitability function keys for each test
    /// </summary>
    public enum SuitabilityFunctionKeys
    {
        Coelution = 1,
        RTShift = 2,
        PeakWidth = 3,
        PeakTailing = 4,
        ColumnOverload = 5,
        BaselineTruncation = 6,
        SignalToNoiseTest = 7,
        IRFail = 8,
        QIExist = 9,
        dQM = 10,
        LOD = 11,
        LOQ = 12,
        ULL = 13,
        CarryoverLimit = 14,
        MissingIS = 15,
        CutOffConc = 16,
        MinimumCurveFit = 17,
        AverageRF = 18,
        RFDeviation = 19,
        Accuracy = 20,
        RelativeRF = 21,
        MinimumArea = 22,
        MinimumHeight = 23,
        PeakResolution = 24,
        PeakSymmetry = 25,
        ManualIntegration = 26,
        SubPeaksOutsideRegions = 27,
        /// <summary>
        /// Values are explicit, so new tests can be appended without renumbering the existing ones.
        /// </summary>
        SubPeaksInOtherRegions = 28,
    }
}
