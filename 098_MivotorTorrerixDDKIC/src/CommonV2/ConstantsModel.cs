namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// 402 definitions
    /// </summary>
    public enum PositionAB
    {
        A, B,
    }

    /// <summary>
    ///  403 definitions
    /// </summary>
    public enum Cartridge
    {
        /// <summary>
        /// Values are firmware codes and grouped by numeric range; 255 marks an invalid cartridge.
        /// </summary>
        NotInstalled = 0,
        KOH = 1,
        MSA = 2,
        CO3 = 3,
        NaOH = 4,
        LiOH = 5,
        pHModifier = 6,
        CapillaryKOH = 21,  // Capillary IC
        CapillaryMSA = 22,
        /// <summary>
        /// Values from 31 are for 500 uL pump heads and values from 51 for 400 uL heads.
        /// </summary>
        KOH_500 = 31,       // cartridge for pump heads with volume 500uL
        MSA_500 = 32,
        CO3_500 = 33,
        NaOH_500 = 34,
        LiOH_500 = 35,
        pHModifier_500 = 36,
        KOH_400 = 51,
        MSA_400 = 52,
        KMSA = 100,
        Invalid = 255
    };

    /// <summary>
    /// 412 definitions
    /// </summary>
    public enum FirmwareSuppressorType
    {
        /// <summary>
        /// Several names share one value, so converting a value back to a name cannot tell them
        /// apart.
        /// </summary>
        None = 0,

        // ReAGS
        // AERS
        AERS_4mm = 12004,
        AERS_500e_4mm = 12004,  // "AERS 500e" product code made a marketing decision to have the same definition as the raw AERS 4mm suppressor
        AERS_Carbonate_4mm = 12004,
        AERS_2mm = 11004,
        AERS_500e_2mm = 11004,  // "AERS 500e" same
        AERS_Carbonate_2mm = 11004,

        // CERS
        CERS_4mm = 22004,
        CERS_500e_4mm = 22004,
        CERS_2mm = 21004,
        CERS_500e_2mm = 21004,
        SC_CERS_4mm = 22009,
        SC_CERS_2mm = 21009,

        ACRS_4mm = 12006,
        ACRS_2mm = 11006,
        CCRS_4mm = 22006,
        CCRS_2mm = 21006,
        ERD_4mm = 12008,
        ERD_2mm = 11008,
        ACRS_ICE_9mm = 12007,
        ACRS_ICE_4mm = 11007,

        // ReAGS Advance, UA 2.0
        AAERS_4mm = 12003,
        AAERS_2mm = 11003,
        ACERS_4mm = 22003,
        ACERS_2mm = 21003,
    }

    /// <summary>
    /// 903 definitions. Tables maintained by uA.
    /// </summary>
    public enum EluentCategory
    {
        NotApplicable,
        Anion,
        Cation,
    };

    internal enum EluentType
    {
        /// <summary>
        /// Anion types run from 81 to 88 and cation types from 91 to 94.
        /// </summary>
        None = 0,

        EluentTypeStart = 81,

        // START: IC Anion Eluent types
        Carbonate = EluentTypeStart, //  0x51
        Bicarbonate = 82, // 0x52
        Hydroxide = 83, // 0x53
        Tetraborate = 84, // 0x54
        AnionOther = 85, // 0x55
        CarbonateBicarbonate = 86, // 0x56,
        CarbonateHydroxide = 87, // 0x57,
        HydroxideTetraborate = 88,  // 0x58
        // END: IC Anion Eluent types

        // START: IC Cation Eluent types
        H2SO4 = 91, // 0x5b
        MSA = 92, // 0x5c
        CationOther = 93, // 0x5d
        H2SO4MSA = 94, // 0x5e
        // END: IC Cation Eluent types
    };

    /// <summary>
    /// 919 definitions.
    /// </summary>
    public enum EnableState
    {
        Disabled = 0,
        Enabled = 1,
    }

    /// <summary>
    /// 920 definitions
    /// </summary>
    public enum CartridgeLinkMode
    {
        /// <summary>
        /// Values are firmware codes.
        /// </summary>
        SingleEGC = 0,  // only one cartridge installed, total flow limit 0.38 mL/min
        MultiEGC = 1,   // two cartridges installed working independently, total flow limit 0.8 mL/min
        DualEGC = 2,    // work in dual cartridge mode.
    };

    /// <summary>
    /// 1102 definitions
    /// </summary>
    public enum ReadyState
    {
        /// <summary>
        /// Explicit values because firmware reads them.
        /// </summary>
        NotReady = 0,  // not ready to use
        Ready = 1      // ready to use
    }

    /// <summary>
    /// 1101 defintions
    /// </summary>
    public enum SymbolsLevel
    {
        Default, AllServices,
        Basic = Default
    }
}
