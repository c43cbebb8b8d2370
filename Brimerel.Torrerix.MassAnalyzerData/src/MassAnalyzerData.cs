namespace Brimerel.Chromeleon.MassAnalyzerData
{
    /// <summary>What a component detection compares: a control with a sample, or an accurate-mass target.</summary>
    public enum MassAnalyzerTask
    {
        ControlTarget = 0,
        TargetAccurate = 1,
        AllIons = 2
    }

    /// <summary>
    /// Detection values of raw files: noise, thresholds, peak widths, time range, mass tolerance
    /// and accuracy, or the error text when the files could not be queried.
    /// </summary>
    public class RawFileInfo
    {
        public double MsNoise { get; set; }

        public double MsSignalThreshold { get; set; }

        public double TypicalPeakWidth { get; set; }

        public double BeginningPeakWidth { get; set; }

        public double EndingPeakWidth { get; set; }

        public double MaximumPeakWidth { get; set; }

        public double MassTolerance { get; set; }

        public double MaximumRTShift { get; set; }

        public double StartRT { get; set; }

        public double EndRT { get; set; }

        public double MassAccuracy { get; set; }

        public string Error { get; set; }
    }

    /// <summary>
    /// The parameters of a component detection: the raw-file values and the detection settings
    /// (percentages for the chromatographic valley and the centroiding cut-off).
    /// </summary>
    public class MassAnalyzerParameters
    {
        public MassAnalyzerParameters()
        {
            MassAnalyzerTask = MassAnalyzerTask.ControlTarget;
            RawFileInfo = new RawFileInfo();
            RelativeMsSignalThreshold = 1;
            AnalogSignalThreshold = 1;
            GaussianFilterWidth = 3;
            MinimumChromatographyValley = 80;
            MinimumMsPeakWidth = 1.2;
            MaximumMsPeakWidth = 4.2;
            MaximumMass = 30000;
            MassCentroidingCutoff = 15;
        }

        public MassAnalyzerTask MassAnalyzerTask { get; set; }

        public RawFileInfo RawFileInfo { get; set; }

        public double RelativeMsSignalThreshold { get; set; }

        public double AnalogSignalThreshold { get; set; }

        public int GaussianFilterWidth { get; set; }

        /// <summary>Percent.</summary>
        public double MinimumChromatographyValley { get; set; }

        public double MinimumMsPeakWidth { get; set; }

        public double MaximumMsPeakWidth { get; set; }

        public double MaximumMass { get; set; }

        /// <summary>Percent.</summary>
        public double MassCentroidingCutoff { get; set; }
    }

    /// <summary>A chromatogram: times (minutes), intensities and the scan of each point.</summary>
    public class MsSignalData
    {
        public double[] Times { get; set; }

        public double[] Intensities { get; set; }

        public int[] Scans { get; set; }
    }

    /// <summary>A centroid spectrum with its base peak, mass range, filter and signal-to-noise ratio.</summary>
    public class MsSpectrumData
    {
        public double[] Positions { get; set; }

        public double[] Intensities { get; set; }

        public double BasePeakIntensity { get; set; }

        public double BasePeakMass { get; set; }

        public double LowMass { get; set; }

        public double HighMass { get; set; }

        public bool IsCentroid { get; set; }

        public string ScanFilter { get; set; }

        public int SignalToNoise { get; set; }
    }

    /// <summary>A detected component of the sample with the values of the same component in the control.</summary>
    public class ResultComponent
    {
        public int ComponentIndex { get; set; }

        public double RetentionTime { get; set; }

        public double StartTime { get; set; }

        public double EndTime { get; set; }

        public double PeakArea { get; set; }

        public double Mz { get; set; }

        public int ChargeState { get; set; }

        public double MonoMass { get; set; }

        public double AvgMass { get; set; }

        public double ControlRetentionTime { get; set; }

        public double ControlStartTime { get; set; }

        public double ControlEndTime { get; set; }

        public double ControlPeakArea { get; set; }

        public double ControlMz { get; set; }

        public int ControlChargeState { get; set; }

        public double ControlMonoMass { get; set; }

        public double ControlAvgMass { get; set; }
    }
}
