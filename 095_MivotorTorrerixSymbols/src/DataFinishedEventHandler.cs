namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A delegate that describes a callback that is called when data is finished.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void DataFinishedEventHandler(DataFinishedEventArgs args);
}
