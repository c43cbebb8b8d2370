/*
 * Valve type codes with explicit, non-sequential values grouped by valve family. Each name states
 * its position and port counts, and None is 0.
 */
using CmSymbols;

namespace Brimerel.Vanquish.Utils
{
    public enum Vanquish_ValveType
    {
        None = 0,
        ValcoHP_02Pos_06Port = 118,
        ValcoHP_02Pos_08Port = 120,
        ValcoHP_02Pos_10Port = 122,
        ValcoHP_06Pos_07Port = 102,
        /// <summary>
        /// The Unknown entry for this family has its own code, separate from None.
        /// </summary>
        ValcoHP_Unknown = 96,
        
        /// <summary>
        /// Members are listed out of numeric order, so their order in the source says nothing about
        /// their values.
        /// </summary>
        BrimerelDHPV_03Pos_05Port = 53,
        BrimerelDHPV_04Pos_05Port = 37,
        BrimerelDHPV_02Pos_06Port = 54,
        BrimerelDHPV_02Pos_10Port = 58,
        BrimerelDHPV_06Pos_07Port = 38,
        BrimerelDHPV_10Pos_11Port = 42,

        /// <summary>
        /// This family repeats the same position and port layouts as the one above, under its own
        /// codes.
        /// </summary>
        BrimerelMPV_03Pos_05Port = 245,
        BrimerelMPV_04Pos_05Port = 229,
        BrimerelMPV_02Pos_06Port = 246,
        BrimerelMPV_02Pos_10Port = 250,
        BrimerelMPV_06Pos_07Port = 230,
        BrimerelMPV_10Pos_11Port = 234,
    }

}
