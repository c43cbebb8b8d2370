namespace Mivotor.Pump4000Utils
{
    /// <summary>
    /// The members of the pump family one driver serves, as the configuration's "DriverType" names them. The
    /// link layer (037) calls the two nano members by their system names.
    /// </summary>
    public enum Pump4000_DriverTypes
    {
        RSSpecific_DriverType,
        NCPSpecific_DriverType,
        NCSSpecific_DriverType,
        ISMSpecific_DriverType,
        HPGSpecific_DriverType,
        CapLCSpecific_DriverType,
        ISaSpecific_DriverType,
        IPSpecific_DriverType,
        ISaMicroSpecific_DriverType,
        UltimateSpecific_DriverType,
        NCS_3200 = NCPSpecific_DriverType,
        NCS_3400 = NCSSpecific_DriverType
    }

    /// <summary>
    /// The model IDs a pump reports in its configuration (the ModelID entry of its answer).
    /// </summary>
    public enum Pump4000_ModelIDs
    {
        HPG,
        HPG2,
        HPGp,
        HPG2p,
        RSLC,
        RSLCp,
        RSLCp_BM,
        ISM,
        ISM_NCP,
        ISM_NCS,
        NCP,
        SD,
        SDLC,
        SD_BM
    }

    /// <summary>
    /// The switching valves of a nano system's column compartment, stored by number.
    /// </summary>
    public enum Pump4000_SupportedValveTypes
    {
        None,
        Valco_06_2,
        Valco_10_2
    }
}
