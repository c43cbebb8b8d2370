namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// 0 means no baseline, so a default status never claims one was computed.
    /// </summary>
    public enum PeakBaselineStatus 
    {
        NoBaseline          = 0,       // Baseline is not computed
        ValidBaseline       = 1,       // Baseline is computed and valid
        InvalidBaseline     = 2       // Baseline is computed and invalid
    }
}
