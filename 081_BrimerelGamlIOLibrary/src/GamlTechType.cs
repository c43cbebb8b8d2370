using System;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Numbering is separate from spcTechType, so converting needs an explicit map, not a cast.
    /// </summary>
    public enum GamlTechType 
    {
        TechUnknown     = 0,       // Technique is unknown
        TechAtomic      = 1,       // Atomic Spectroscopy
        TechChrom       = 2,       // Chromatography
        TechFluor       = 3,       // Fluoresence
        TechIr          = 4,       // Infrared Spectroscopy
        TechMs          = 5,       // Mass Spectometry
        TechNir         = 6,       // Near-Infrared Spectroscopy
        TechNmr         = 7,       // Nuclear Magnetic Resonance Spectroscopy
        TechPda         = 8,       // PDA or DAD or Diode Array Detection
        TechParticle    = 9,       // Particle
        TechPolar       = 10,      // Polarimetry
        TechRaman       = 11,      // Raman Spectroscopy
        TechThermal     = 12,      // Thermohysics
        TechUvvis       = 13,      // Ultra-Violet/Visible Spectroscopy
        TechXray        = 14,      // X-Ray Spectroscopy
        // Names used by the converter (part 045) for the same techniques
        Chromatography  = TechChrom,
        PDA             = TechPda,
        MS              = TechMs
    }
}
