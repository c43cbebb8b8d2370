namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A delegate that describes a callback that is called when a batch or sequence is pre-flighted.
    /// </summary>
   [System.CLSCompliant(true)]
    public delegate void BatchPreflightEventHandler(BatchPreflightEventArgs args);
}
