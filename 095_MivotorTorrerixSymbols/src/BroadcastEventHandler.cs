namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A delegate that describes a callback that is called on broadcast events.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void BroadcastEventHandler(BroadcastEventArgs args);
}
