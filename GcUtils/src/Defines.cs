namespace GcUtils.Defines
{
    /// <summary>Edge-triggered handshake signal (remote start in, start run out, end run out).</summary>
    public enum EdgeSignal
    {
        None,
        LowToHigh,
        HighToLow
    }

    /// <summary>Level-triggered handshake signal (ready out, inhibit ready, prep run out).</summary>
    public enum LevelSignal
    {
        None,
        High,
        Low
    }

    /// <summary>Full scale of a detector's analog-to-digital converter.</summary>
    public enum AdcFullScale
    {
        OneVolt,
        TenVolt
    }
}
