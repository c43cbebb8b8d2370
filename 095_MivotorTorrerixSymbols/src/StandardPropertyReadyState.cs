namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// The values of the standard Ready property of a device.
    /// </summary>
    public enum StandardPropertyReadyState
    {
        NotReady = 0,
        Ready = 1
    }
}
