using System;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Chooses which link ID attribute is used for the twin or peak reference.
    /// </summary>
    public enum GamlLinksType  
    {
        MsOrPda     = 0,   // use atomicTwinID for MS and PDA
        Imaginary   = 1,   // use imaginaryTwinID for FTIR
        Hyphenated  = 2,  // use hyphenatedPeakID for FTIR-GC
        NmrFid      = Imaginary,  // the NMR FID link (Link's name for what Data sets as Imaginary)
        LinkToTrace = MsOrPda     // the converter's (part 045) name: a 2D trace's time axis linked to its spectra
    }
}
