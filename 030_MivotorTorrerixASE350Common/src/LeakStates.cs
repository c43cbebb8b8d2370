namespace Mivotor.Torrerix.ASE350Common
{
    // states of the leak sensor that the driver (091) shows
    public enum LeakStatus
    {
        Dry,
    }

    public enum LeakAbortBypass
    {
        Abort,
        Bypass,
    }
}
