namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// A delegate that describes a callback that is called when comparing
    /// two run context objects.
    /// </summary>
    [System.CLSCompliant(true)]
    public delegate void CompareProgramsEventHandler(object sender,
                                                     CompareProgramEventHandlerArgs args);
}
