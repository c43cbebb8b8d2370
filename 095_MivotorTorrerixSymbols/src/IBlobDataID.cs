namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// One can request uninterpreted data blobs from the oss.data symbol.
    /// The symbols communicate their data format by issuing an identifier.
    /// Unless the data blob is interpreted by the symbol itself, the IBlobDataID
    /// gives the data format that is held within the blob, e.g.
    /// - Chromatogram
    /// - Spectrum
    /// - DiodeArrayChromatogram
    /// - Audit data streams
    /// </summary>
    public interface IBlobDataID
    {
        /// <summary>
        /// Returns the id.
        /// </summary>
        /// <returns>The id.</returns>
        string GetId();
    }
}
