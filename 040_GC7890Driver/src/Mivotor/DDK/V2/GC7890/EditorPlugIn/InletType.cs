/*
 * Lists the inlet kinds, each pinned to an explicit integer from 0 to 9.
 */
namespace Mivotor.DDK.V2.GC7890.EditorPlugIn
{
    /// <summary>
    /// Defines the possible inlet types
    /// </summary>
    public enum InletType
    {
        /// <summary>
        /// Generic is 0, so an unset InletType field defaults to it.
        /// </summary>
        Generic = 0,
        PurgedPacked = 1,
        CoolOnColumn = 2,
        SplitSplitless = 3,
        ProgrammableTemperatureVaporizer = 4,
        VolatilesInterface = 5,
        Aci = 6,
        Pcm = 7,
        Multimode = 8,
        Pcm7890 = 9
    }
}
