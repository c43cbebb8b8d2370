/*
 * Report output flags; SaveTypes, 1023, masks the low ten bits, so ANDing with it drops
 * RunAsSample and RunAsSequence.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Report handling
    /// </summary>
    [FlagsAttribute]
    public enum ReportHandling
    {
        Ignore = 0,
        Print = 1,
        SaveAsPDF = 2,
        SaveAsExcel = 4,
        SaveAsCSV = 8,
        SaveTypes = 1023,
        RunAsSample = 1024,
        RunAsSequence = 2048, 
    }
}
