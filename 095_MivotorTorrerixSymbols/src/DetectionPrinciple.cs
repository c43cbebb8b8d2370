namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration states the detection principle of a detector.
    /// </summary>   
    public enum DetectionPrinciple
    {
        /// <summary>
        /// Unknown principle.
        /// </summary>
        Unknown,
        
        /// <summary>
        /// Absorption.
        /// </summary>
        Absorbance,
        
        /// <summary>
        /// Fluorescence.
        /// </summary>
        Fluorescence,

        /// <summary>
        /// Mass spectrometer.
        /// </summary>
        MS,

        /// <summary>
        /// Amperometry.
        /// </summary>
        Amperometry,

        /// <summary>
        /// Electropherography.
        /// </summary>
        Electropherography,

        /// <summary>
        /// A diode-array (UV/VIS absorbance) detector, the name the detector driver (073) uses.
        /// </summary>
        DAD = Absorbance
    }
}
