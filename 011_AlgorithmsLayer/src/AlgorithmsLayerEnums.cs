/*
 * Numeric options for the mass analysis engine, such as sample, processing, chromatogram,
 * fragmentation, digestion and modification settings. Every enum starts at 0, so a field left at
 * its default takes the first member. The explicit numbers must match what the engine expects for
 * each option.
 */
namespace AlgorithmsLayer
{
    // The enumerations of the engine's managed interface. They were declared in the native half of
    // this assembly; the members are the ones the managed half and its callers use.

    public enum MassAnalyzerSampleType
    {
        /// <summary>
        /// The value 0 is the default of every enum here, so an unset field means Peptide, AllIons,
        /// Full, Automatic and so on.
        /// </summary>
        Peptide = 0,
        OligoNucleotide = 1,
        MultiSampleType = 2
    }

    public enum MassAnalyzerProcessingType
    {
        AllIons = 0,
        ControlTarget = 1,
        TargetAccurate = 2
    }

    public enum MassAnalyzerFileProcessingType
    {
        MultipleFileQ = 0,
        CompareFiles = 1
    }

    public enum ChromatogramType
    {
        TotalIonChromatogram = 0,
        BasePeakChromatogram = 1,
        ExtractedIonChromatogram = 2,
        /// <summary>
        /// ExtractedIon is a second name for 2, and it compares equal to ExtractedIonChromatogram.
        /// </summary>
        ExtractedIon = ExtractedIonChromatogram
    }

    public enum SpectrumType
    {
        Full = 0,
        CentroidSpectrum = 1
    }

    public enum FragmentType
    {
        Automatic = 0,
        Cid = 1,
        Hcd = 2,
        Etd = 3,
        Ecd = 4
    }

    public enum InstrumentModel
    {
        LTQIonTrap = 0,
        Orbitrap = 1
    }

    public enum ResolutionType
    {
        Automatic = 0,
        Manual = 1
    }

    public enum PeakIntegrationType
    {
        Automatic = 0,
        Manual = 1
    }

    public enum IdentificationType
    {
        None = 0,
        MsMs = 1,
        Mass = 2,
        External = 3
    }

    public enum TargetedDatabaseMode
    {
        None = 0,
        All = 1
    }

    public enum StatusUpdate
    {
        /// <summary>
        /// Both is 3, which is the sum of Delegate (1) and Console (2), although the enum has no
        /// Flags attribute.
        /// </summary>
        None = 0,
        Delegate = 1,
        Console = 2,
        Both = 3
    }

    public enum DigestAlgorithm
    {
        Rule = 0,
        MassAnalyzer = 1
    }

    public enum EnzymeSelectivityType
    {
        FullEnzyme = 0,
        SemiEnzyme = 1,
        NonSpecific = 2
    }

    public enum EnzymeSpecificityType
    {
        High = 0,
        Low = 1
    }

    public enum PhosphateType
    {
        None = 0,
        FivePrime = 1,
        ThreePrime = 2,
        ThreePrimeCyclic = 3
    }

    public enum ModificationType
    {
        Default = 0,
        PsiMod = 1,
        UniMod = 2
    }

    public enum SpectralPredictionMethod
    {
        Kinetic = 0,
        Library = 1
    }

    public enum MsMsIdentificationType
    {
        /// <summary>
        /// Here None is 1 and not 0, so default(MsMsIdentificationType) is AllMsMS rather than
        /// None.
        /// </summary>
        AllMsMS = 0,
        None = 1
    }

    public enum GylcosylationType
    {
        NoGlycosylation = 0,
        GlycosylationCHO = 1
    }

    public enum SubstitutionTypes
    {
        None = 0,
        All = 1
    }

    public enum StopVariants
    {
        None = 0,
        All = 1
    }

    public enum IonGroupTypes
    {
        FragmentIons = 0,
        InternalIons = 1
    }

    public enum DisulfideBondType
    {
        Reduced = 0,
        NonReduced = 1
    }

    public enum AlkylationType
    {
        None = 0,
        Carbamidomethyl = 1
    }
}
