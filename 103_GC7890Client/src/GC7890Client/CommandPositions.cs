using System;
using System.Globalization;

namespace GC7890Client
{
    /// <summary>
    /// Structure for holding the positions tables
    /// </summary>
    public struct PositionSt
    {
        /// <summary>
        /// The value that is sent to CM
        /// </summary>
        public string CmNamedString;
        /// <summary>
        /// The named value, as opposed to an exact positive value
        /// </summary>
        public int CmNamedValue;

        /// <summary>
        /// The string that is sent to the GC
        /// </summary>
        public string GcPrepString;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cmNamedString">Name to send to CM (not used in the program)</param>
        /// <param name="cmNamedValue">Corresponding CM# (not used in the program)</param>
        /// <param name="gcPrepString">Value that is sent to the GC (cannot be negative)</param>
        internal PositionSt(string cmNamedString, int cmNamedValue, string gcPrepString)
        {
            CmNamedString = cmNamedString;
            CmNamedValue = cmNamedValue;
            GcPrepString = gcPrepString;
        }
    };

    /// <summary>
    /// Valid named values for the Move To position in CM
    /// </summary>
    public static class CmdMovePositions
    {
        // value of the most negative (named) command
        public const int MinInt = -16;

        /// <summary>Get the GC value for the given CM value. Handles the
        /// conversion from cm value to gc parameter string for all
        /// types of CM/GC values(positive or negative).
        /// </summary>
        /// <param name="cmValue">Value in CM for the named value
        /// </param>
        /// <returns>Value to pass to GC in Configure command</returns>
        public static string GetGCParameter(int cmValue)
        {
            string retval = string.Empty;
            // Positive values are literal positions sent as digits with the invariant culture, so
            // 12 becomes "12" no matter what the UI locale is.
            if (cmValue > 0) // actual setpoint is the value
            {
                retval = cmValue.ToString(CultureInfo.InvariantCulture);
            }
            else // named state - look up in our table
            {
                // Zero and negative values are named states; the array index is the negated value,
                // so -3 picks entry 3, "BK 1".
                int i = -cmValue;

                // out of range leaves the string empty
                if ((i >= 0) && (i < CmdMovePositionEntries.Length)) // in range
                {
                    retval = CmdMovePositionEntries[i].GcPrepString;
                }
            }

            return retval;
        } // end GetGCParameter

        // Hard coded mapping tables. Must match what the protocol expects.
        // Index of the table = negative CM number.
        public static readonly PositionSt[] CmdMovePositionEntries = new PositionSt[] 
        {
            new PositionSt("Front_Turret1", 0, "FR 1"),
            new PositionSt("Front_Turret2", -1, "FR 2"),
            new PositionSt("Front_Turret3", -2, "FR 3"),
            new PositionSt("Back_Turret1", -3, "BK 1"),
            new PositionSt("Back_Turret2", -4, "BK 2"),
            new PositionSt("Back_Turret3", -5, "BK 3"),
            new PositionSt("BCR_Mixer", -6, "BCR"),
            new PositionSt("BCR_Heater", -7, "HTR"),
            new PositionSt("Unknown_Tray",-8, "UNKT"),
            new PositionSt("Front_Unknown_Turret1",-9, "UNKF 1"),
            new PositionSt("Front_Unknown_Turret2",-10, "UNKF 2"),
            new PositionSt("Front_Unknown_Turret3",-11, "UNKF 3"),
            new PositionSt("Back_Unknown_Turret1",-12, "UNKB 1"),
            new PositionSt("Back_Unknown_Turret2",-13, "UNKB 2"),
            new PositionSt("Back_Unknown_Turret3",-14, "UNKB 3"),
            new PositionSt("Unknown_heater",-15, "UNKHTR"),
            new PositionSt("Unknown_BCR",-16, "UNKBCR") 
        };

    } // end class CmdMovePositions


    /// <summary>
    /// Valid named values for the Move To Position parameter for command
    /// Turret, In CM
    /// </summary>
    public static class CmdTurretPositions
    {
        // value number of the most negative named value
        public const int MinInt = -19;

        /// <summary>Get the GC value for the given CM value. Handles the
        /// conversion from cm value to gc parameter string for all
        /// types of CM/GC values(positive or negative).
        /// </summary>
        /// <param name="cmValue">Value in CM for the named value
        /// </param>
        /// <returns>Value to pass to GC in Configure command</returns>
        public static string GetGCParameter(int cmValue)
        {
            string retval = string.Empty;
            if (cmValue > 0) // actual setpoint is the value
            {
                retval = cmValue.ToString(CultureInfo.InvariantCulture);
            }
            else // named state - look up in our table
            {
                // Index is the negated value, so 0 gives "0" and -5 gives "-5".
                int i = -cmValue;

                // out of range leaves the string empty
                if ((i >= 0) && (i < CmdTurretPositionEntries.Length)) // in range
                {
                    retval = CmdTurretPositionEntries[i].GcPrepString;
                }
            }

            return retval;
        } // end GetGCParameter

        /// <summary>
        /// This lookup table is used to save the CM values sent in prepared commands for
        /// later sending to the GC. CM sends the negative index of this array as its
        /// parameter value, and the string specified in the table is what gets sent to the
        /// GC.
        /// </summary>
        public static readonly PositionSt[] CmdTurretPositionEntries = new PositionSt[]
        {
            
            new PositionSt("InjectPosition", 0, "0"),
            new PositionSt("L2", -1, "-1"),
            new PositionSt("L3", -2, "-2"),
            new PositionSt("Wash_A1", -3, "-3"),
            new PositionSt("Wash_A2", -4, "-4"),
            new PositionSt("Wash_A3", -5, "-5"),
            new PositionSt("Wash_A4", -6, "-6"),
            new PositionSt("Wash_A5", -7, "-7"),
            new PositionSt("Wash_A6", -8, "-8"),
            new PositionSt("Wash_B1", -9, "-9"),
            new PositionSt("Wash_B2", -10, "-10"),
            new PositionSt("Wash_B3", -11, "-11"),
            new PositionSt("Wash_B4", -12, "-12"),
            new PositionSt("Waste_A1", -13, "-13"),
            new PositionSt("Waste_A2", -14, "-14"),
            new PositionSt("Waste_A3", -15, "-15"),
            new PositionSt("Waste_B1", -16, "-16"),
            new PositionSt("Waste_B2", -17, "-17"),
            new PositionSt("DoNotMove", -18, "-20"),
            new PositionSt("Home", -19, "-21")
        };

    } // end class CmdTurretPositions

    /// <summary>
    /// Named parameters for the Move To Position field of the Wash 
    /// Sequence command in CM
    /// </summary>
    public static class CmdWashPositions
    {
        // most negative option
        public const int MinInt = -19;

        /// <summary>Get the GC value for the given CM value. Handles the
        /// conversion from cm value to gc parameter string for all
        /// types of CM/GC values(positive or negative).
        /// </summary>
        /// <param name="cmValue">Value in CM for the named value
        /// </param>
        /// <returns>Value to pass to GC in Configure command</returns>
        public static string GetGCParameter(int cmValue)
        {
            string retval = string.Empty;
            if (cmValue > 0) // actual setpoint is the value
            {
                retval = cmValue.ToString(CultureInfo.InvariantCulture);
            }
            else // named state - look up in our table
            {
                // Same negated-index lookup as the turret table, but over this class's own table,
                // so -18 gives "A" and -19 gives "B".
                int i = -cmValue;

                // out of range leaves the string empty
                if ((i >= 0) && (i < CmdTurretPositionEntries.Length)) // in range
                {
                    retval = CmdTurretPositionEntries[i].GcPrepString;
                }
            }

            return retval;
        } // end GetGCParameter

        /// <summary>
        /// This lookup table is used to save the CM values sent in prepared commands for
        /// later sending to the GC. CM sends the negative index of this array as its
        /// parameter value, and the string specified in the table is what gets sent to the
        /// GC.
        /// </summary>
        public static readonly PositionSt[] CmdTurretPositionEntries = new PositionSt[]
        {
            
            new PositionSt("InjectPosition", 0, "0"),
            new PositionSt("L2", -1, "-1"),
            new PositionSt("L3", -2, "-2"),
            new PositionSt("Wash_A1", -3, "-3"),
            new PositionSt("Wash_A2", -4, "-4"),
            new PositionSt("Wash_A3", -5, "-5"),
            new PositionSt("Wash_A4", -6, "-6"),
            new PositionSt("Wash_A5", -7, "-7"),
            new PositionSt("Wash_A6", -8, "-8"),
            new PositionSt("Wash_B1", -9, "-9"),
            new PositionSt("Wash_B2", -10, "-10"),
            new PositionSt("Wash_B3", -11, "-11"),
            new PositionSt("Wash_B4", -12, "-12"),
            new PositionSt("Waste_A1", -13, "-13"),
            new PositionSt("Waste_A2", -14, "-14"),
            new PositionSt("Waste_A3", -15, "-15"),
            new PositionSt("Waste_B1", -16, "-16"),
            new PositionSt("Waste_B2", -17, "-17"),
            new PositionSt("A", -18, "A"),
            new PositionSt("B", -19, "B")
        };

    } // end class CmdWashPositions

    /// <summary>
    /// Named parameters for Move to Position for the Syringe Move
    /// in CM
    /// </summary>
    public static class CmdSyringePositions
    {
        // most negative named state
        public const int MinInt = -10;

        /// <summary>Get the GC value for the given CM value. Handles the
        /// conversion from cm value to gc parameter string for all
        /// types of CM/GC values(positive or negative).
        /// </summary>
        /// <param name="cmValue">Value in CM for the named value
        /// </param>
        /// <returns>Value to pass to GC in Configure command</returns>
        public static string GetGCParameter(int cmValue)
        {
            string retval = string.Empty;
            if (cmValue > 0) // actual setpoint is the value
            {
                retval = cmValue.ToString(CultureInfo.InvariantCulture);
            }
            else // named state - look up in our table
            {
                // The array position is one less than the negated CmNamedValue;
                // cmValue -1 gives "S_HOME" and -2 gives "S_NO_MOVE".
                int i = -cmValue - 1;

                // out of range leaves the string empty
                if ((i >= 0) && (i < CmdTurretPositionEntries.Length)) // in range
                {
                    retval = CmdTurretPositionEntries[i].GcPrepString;
                }
            }

            return retval;
        } // end GetGCParameter

        /// <summary>
        /// This lookup table is used to save the CM values sent in prepared commands for
        /// later sending to the GC. CM sends an entry's CmNamedValue (its negated index minus one) as its
        /// parameter value, and the string specified in the table is what gets sent to the
        /// GC.
        /// </summary>
        public static readonly PositionSt[] CmdTurretPositionEntries = new PositionSt[]
        {
            
            new PositionSt("Home", -1, "S_HOME"),
            new PositionSt("DoNotMove", -2, "S_NO_MOVE"),
            new PositionSt("COCInjectPosition", -3, "S_COC"),
            new PositionSt("SSLInjectPosition", -4, "S_SS"),
            new PositionSt("Waste", -5, "S_WASTE"),
            new PositionSt("Sample", -6, "S_SAMP"),
            new PositionSt("Solvent", -7, "S_SOLV"),
            new PositionSt("VialSeptum", -8, "S_HS"),
            new PositionSt("TurretTop", -9, "S_TUR_TOP"),
            new PositionSt("MaxVialDepth", -10, "S_SOLV_MAX")
        };

    } // end class CmdSyringePositions

}
