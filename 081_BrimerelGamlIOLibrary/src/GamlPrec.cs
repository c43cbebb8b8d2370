namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Storage width of the encoded value arrays; 32-bit values lose precision compared with
    /// doubles in memory.
    /// </summary>
    public enum GamlPrec 
    {
        PrecFloat32     = 0,       // Precison as 32bits floating point array
        PrecFloat64     = 1        // Precison as 64bits floating point array
    }
}
