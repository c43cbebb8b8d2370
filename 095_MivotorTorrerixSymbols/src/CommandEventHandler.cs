namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A delegate that describes a callback that is called on command event.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void CommandEventHandler(CommandEventArgs args);
}
