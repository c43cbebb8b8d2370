/*
 * Instrument category codes, each a power of two; NONE aliases None at zero.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Instrument categories
    /// </summary>
    public enum InstrumentCategories
    {
        None = 0,
        AutoSampler = 8,
        Modulator = 64,
        GC = 128,
        MassSpectrometer = 2048,
        NONE = None,
    }
}
