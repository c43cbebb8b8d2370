namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class describes the data structure used for fraction information
    /// that is collected for each fraction chunk.
    /// </summary>
    public class PeakDetectorFractionInfo
    {
        /// <summary>
        /// Gets or sets the device name of the peak detector that collected the fraction info.
        /// </summary>
        public string PeakDetectorDeviceName { get; set; }

        /// <summary>
        /// Gets or sets the delay time.
        /// </summary>
        public double DelayTime { get; set; }
        
        /// <summary>
        /// Gets or sets whether a peak is detected.
        /// </summary>
        public bool PeakDetected { get; set; }
    }
}
