/*
 * Kinds of peak exception, numbered 0 to 7; the sub-peak kinds come first, then baseline and merge
 * kinds.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Peak exception type
    /// </summary>
    public enum PeakExceptionType
    {
        SubPeakIncluded = 0,
        SubPeakRemoved = 1,
        SubPeakStartMoved = 2,
        SubPeakEndMoved = 3,
        FreeBaseLine = 4,
        FreeBaseLineWithPerpendiculars = 5,
        Merge = 6,
        NonMerge = 7,
    }
}
