namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration contains special meta data values that allow Chromeleon to perform complex 
    /// computation on spectra. 
    /// </summary>    
    public enum SpectrumMetaDataSpecialValues
    {
        /// <summary>
        /// Used to distinguish fractionable wavelengths.
        /// </summary>
        FractionableWavelengths,
        
        /// <summary>
        /// Used to save trigger wavelengths.
        /// </summary>
        TriggerWavelengths,
    }
}
