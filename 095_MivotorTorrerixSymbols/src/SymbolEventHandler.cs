namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// Represents a method that will handle symbol events.
    /// </summary>
    /// <param name="sender">The symbol (device instance) that raised the event.</param>
    /// <param name="args">The event data.</param>
    public delegate void SymbolEventHandler( object sender, SymbolEventArgs args );
}
