namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A delegate that describes a callback that is called when the Fraction Collector is ready to get triggered.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void FractionCollectionEventHandler(FractionCollectionEventArgs args);

    /// <summary>
    /// A delegate that describes a callback that is called when the Fraction Collector is ready to get triggered
    /// and requires a destinations string for fractions.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate string FractionCollectionEventHandlerS(FractionCollectionEventArgs args);
}
