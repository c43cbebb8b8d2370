/*
 * Holds the parameter set for peak detection: a retention-time window, mass tolerance and
 * centroiding cutoff, peak-width limits, retention-time shift limits, noise and signal thresholds,
 * a Gaussian filter width, three behaviour flags and an active scan filter. The constructor fills
 * every field with a fixed default. AssignValues then overwrites nine of them with values read
 * from a FileInformation object and leaves the rest at whatever they held. Because those nine are
 * written unconditionally, the order of calls decides which value survives: setting one of them
 * and then calling AssignValues loses the earlier setting.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class PeakDetection
    {
        /// <summary>
        /// _startRT and _endRT are doubles, while every other tuning value here is a float; both
        /// start at 0.
        /// </summary>
        private double _startRT;

        private double _endRT;

        private float _analogDelay;

        private float _analogSignalThreshold;

        private float _massTolerance;

        private float _massCentroidingCutoff;

        private float _maximumMass;

        private float _maximumMsPeakWidth;

        private float _maximumPeakWidth;

        /// <summary>
        /// _maximumRtShiftBefore is exposed as MaximumRTShift, not as a 'Before' property; it pairs
        /// with _maximumRtShiftAfter, which has its own property.
        /// </summary>
        private float _maximumRtShiftBefore;

        private float _minimumChromatographyValley;

        private float _minimumMsPeakWidth;

        private float _msNoise;

        private float _msSignalThreshold;

        private float _relativeMsSignalThreshold;

        private float _signalThreshold;

        private float _typicalPeakWidth;

        /// <summary>
        /// The beginning, typical and ending peak widths are three independent values; no ordering
        /// between them is enforced.
        /// </summary>
        private float _beginningPeakWidth;

        private float _endingPeakWidth;

        private float _maximumRtShiftAfter;

        /// <summary>
        /// _gaussianFilterWidth is the only integer tuning value, and it defaults to 3.
        /// </summary>
        private int _gaussianFilterWidth;

        private bool _ionSuppressionCorrection;

        private bool _processFiltersSeparately;

        private bool _useOldPeakWidthMethod;

        /// <summary>
        /// _activeScanFilter starts as an empty string rather than null.
        /// </summary>
        private string _activeScanFilter;

        public double StartRT
        {
            get
            {
                return this._startRT;
            }
            set
            {
                this._startRT = value;
            }
        }

        public double EndRT
        {
            get
            {
                return this._endRT;
            }
            set
            {
                this._endRT = value;
            }
        }

        public float AnalogDelay
        {
            get
            {
                return this._analogDelay;
            }
            set
            {
                this._analogDelay = value;
            }
        }

        public float AnalogSignalThreshold
        {
            get
            {
                return this._analogSignalThreshold;
            }
            set
            {
                this._analogSignalThreshold = value;
            }
        }

        public float MassTolerance
        {
            get
            {
                return this._massTolerance;
            }
            set
            {
                this._massTolerance = value;
            }
        }

        public float MassCentroidingCutoff
        {
            get
            {
                return this._massCentroidingCutoff;
            }
            set
            {
                this._massCentroidingCutoff = value;
            }
        }

        public float MaximumMass
        {
            get
            {
                return this._maximumMass;
            }
            set
            {
                this._maximumMass = value;
            }
        }

        public float MaximumMsPeakWidth
        {
            get
            {
                return this._maximumMsPeakWidth;
            }
            set
            {
                this._maximumMsPeakWidth = value;
            }
        }

        public float MaximumPeakWidth
        {
            get
            {
                return this._maximumPeakWidth;
            }
            set
            {
                this._maximumPeakWidth = value;
            }
        }

        /// <summary>
        /// AssignValues writes this field from FileInformation.MaxRTShift, so a value set through
        /// this property lasts only until the next AssignValues call.
        /// </summary>
        public float MaximumRTShift
        {
            get
            {
                return this._maximumRtShiftBefore;
            }
            set
            {
                this._maximumRtShiftBefore = value;
            }
        }

        /// <summary>
        /// MaximumRTShiftAfter keeps its constructor default of 0 unless set directly, because
        /// AssignValues does not touch it.
        /// </summary>
        public float MaximumRTShiftAfter
        {
            get
            {
                return this._maximumRtShiftAfter;
            }
            set
            {
                this._maximumRtShiftAfter = value;
            }
        }

        public float MinimumChromatographyValley
        {
            get
            {
                return this._minimumChromatographyValley;
            }
            set
            {
                this._minimumChromatographyValley = value;
            }
        }

        public float MinimumMSPeakWidth
        {
            get
            {
                return this._minimumMsPeakWidth;
            }
            set
            {
                this._minimumMsPeakWidth = value;
            }
        }

        public float MsNoise
        {
            get
            {
                return this._msNoise;
            }
            set
            {
                this._msNoise = value;
            }
        }

        public float MsSignalThreshold
        {
            get
            {
                return this._msSignalThreshold;
            }
            set
            {
                this._msSignalThreshold = value;
            }
        }

        public float RelativeMsSignalThreshold
        {
            get
            {
                return this._relativeMsSignalThreshold;
            }
            set
            {
                this._relativeMsSignalThreshold = value;
            }
        }

        public float SignalThreshold
        {
            get
            {
                return this._signalThreshold;
            }
            set
            {
                this._signalThreshold = value;
            }
        }

        public float TypicalPeakWidth
        {
            get
            {
                return this._typicalPeakWidth;
            }
            set
            {
                this._typicalPeakWidth = value;
            }
        }

        public float BeginningPeakWidth
        {
            get
            {
                return this._beginningPeakWidth;
            }
            set
            {
                this._beginningPeakWidth = value;
            }
        }

        public float EndingPeakWidth
        {
            get
            {
                return this._endingPeakWidth;
            }
            set
            {
                this._endingPeakWidth = value;
            }
        }

        public int GaussianFilterWidth
        {
            get
            {
                return this._gaussianFilterWidth;
            }
            set
            {
                this._gaussianFilterWidth = value;
            }
        }

        /// <summary>
        /// The bool properties here carry MarshalAs U1, so each crosses an interop boundary as one
        /// byte; all three flags default to false.
        /// </summary>
        public bool IonSuppressionCorrection
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._ionSuppressionCorrection;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._ionSuppressionCorrection = value;
            }
        }

        public bool ProcessFiltersSeparately
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._processFiltersSeparately;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._processFiltersSeparately = value;
            }
        }

        public bool UseOldPeakWidthMethod
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._useOldPeakWidthMethod;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._useOldPeakWidthMethod = value;
            }
        }

        public string ActiveScanFilter
        {
            get
            {
                return this._activeScanFilter;
            }
            set
            {
                this._activeScanFilter = value;
            }
        }

        /// <summary>
        /// Sets fixed defaults, for example a mass tolerance of 0.3, a maximum mass of 30000, a
        /// maximum peak width of 1, and typical, beginning and ending peak widths of 0.2.
        /// </summary>
        public PeakDetection()
        {
            this._analogDelay = 0f;
            this._analogSignalThreshold = 1f;
            this._gaussianFilterWidth = 3;
            this._massTolerance = 0.3f;
            this._massCentroidingCutoff = 0.15f;
            this._maximumMass = 30000f;
            this._maximumMsPeakWidth = 4.2f;
            this._maximumPeakWidth = 1f;
            this._maximumRtShiftBefore = 0.5f;
            // The after-shift starts at 0 while the before-shift starts at 0.5, so the two limits
            // differ by default.
            this._maximumRtShiftAfter = 0f;
            this._minimumChromatographyValley = 0.8f;
            this._minimumMsPeakWidth = 1.2f;
            this._msNoise = 1000f;
            this._msSignalThreshold = 20f;
            this._relativeMsSignalThreshold = 1f;
            this._signalThreshold = 0f;
            this._typicalPeakWidth = 0.2f;
            this._beginningPeakWidth = 0.2f;
            this._endingPeakWidth = 0.2f;
            this._endRT = 0.0;
            this._startRT = 0.0;
            this._ionSuppressionCorrection = false;
            this._processFiltersSeparately = false;
            this._useOldPeakWidthMethod = false;
            this._activeScanFilter = "";
        }

        /// <summary>
        /// Copies nine values from fileInformation: the maximum, typical, beginning and ending peak
        /// widths, the maximum retention-time shift, the mass tolerance, the maximum mass, and the
        /// start and end times as StartRT and EndRT. Everything else is left as it was, including
        /// the after-shift, the thresholds, noise, filter width, flags and ActiveScanFilter. A null
        /// argument throws NullReferenceException on the first property read, before any field has
        /// changed.
        /// </summary>
        public void AssignValues(FileInformation fileInformation)
        {
            // The peak-width values arrive as floats and go straight into the matching float
            // fields, with no clamping or unit change.
            float maxPeakWidth = fileInformation.MaxPeakWidth;
            this._maximumPeakWidth = maxPeakWidth;
            float typicalPeakWidth = fileInformation.TypicalPeakWidth;
            this._typicalPeakWidth = typicalPeakWidth;
            float beginningPeakWidth = fileInformation.BeginningPeakWidth;
            this._beginningPeakWidth = beginningPeakWidth;
            float endingPeakWidth = fileInformation.EndingPeakWidth;
            this._endingPeakWidth = endingPeakWidth;
            float maxRTShift = fileInformation.MaxRTShift;
            this._maximumRtShiftBefore = maxRTShift;
            float massTol = fileInformation.MassTolerance;
            this._massTolerance = massTol;
            float maxMass = fileInformation.MaximumMass;
            this._maximumMass = maxMass;
            // StartTime and EndTime are stored directly into the double fields, with no check that
            // the start is at or below the end.
            this._startRT = fileInformation.StartTime;
            this._endRT = fileInformation.EndTime;
        }
    }

}
