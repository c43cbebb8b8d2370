namespace GcUtils.Defines
{
    /// <summary>A switch of a GC module (a property of enum type Off/On).</summary>
    public enum OnOff
    {
        Off,
        On
    }
}
