namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration identifies the different possibilities as to what can trigger a fraction.
    /// </summary>   
    public enum FractionTriggerReason
    {
        /// <summary>
        /// No reason
        /// </summary>
        Unknown,

        /// <summary>
        /// Peak Detector
        /// </summary>
        PeakDetector,

        /// <summary>
        /// Time-based; time slicing mode
        /// </summary>
        TimeBasedTimeSlice,

        /// <summary>
        /// Time-based; specified number of fractions mode
        /// </summary>
        TimeBasedNumberOfFractions,

        /// <summary>
        /// Volume-based
        /// </summary>
        Volume,

        /// <summary>
        /// Digital Trigger
        /// </summary>
        DigitalTrigger,

        /// <summary>
        /// Recovery
        /// </summary>
        Recovery,

        /// <summary>
        /// External trigger
        /// </summary>
        External,

        /// <summary>
        /// Overfill
        /// </summary>
        Overfill
    }
}
