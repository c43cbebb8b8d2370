/*
 * Groups the settings for comparing a blank acquisition with a sample acquisition: the two raw
 * files, a separate peak-detection object for each, the sample type, and a mass tolerance and a
 * time tolerance. All properties are unchecked field pass-throughs.
 */
using System;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class InclusionExclusionParameters      
	{
        private MassAnalyzerSampleType _sampleType;
        private double _massTolerance;
        private double _timeTolerance;
        private string _folder;
        private string _blankFile;
        private string _sampleFile;
        private string _statusMessage;
        private PeakDetection _blankPeakDetection;
        private PeakDetection _samplePeakDetection;

        /// <summary>
        /// Builds two distinct PeakDetection objects, so blank and sample settings can be changed
        /// independently. Assigning the same instance through both setters would make them share
        /// one object.
        /// </summary>
        public InclusionExclusionParameters()
        {
            _blankFile = "";
            _blankPeakDetection = new PeakDetection();
            _folder = "";
            // The tolerances start at 0.001 and 0.1. Their units are not defined here, and no
            // positive or range check is made.
            _massTolerance = 0.001;
            _sampleFile = "";
            _sampleType = MassAnalyzerSampleType.Peptide;
            _statusMessage = "";
            _samplePeakDetection = new PeakDetection();
            _timeTolerance = 0.1;
        }

        public MassAnalyzerSampleType SampleType
        {
            get {return _sampleType;}
            set {_sampleType = value;}
        }

        public double MassTolerance
        {
            get {return _massTolerance;}
            set {_massTolerance = value;}
        }

        public double TimeTolerance
        {
            get {return _timeTolerance;}
            set {_timeTolerance = value;}
        }

        public string Folder
        {
            get {return _folder;}  
            set {_folder = value;}
        }

        /// <summary>
        /// Exposes _blankFile, and SampleRawFile likewise exposes _sampleFile, so these property
        /// and field names differ.
        /// </summary>
        public string BlankRawFile
        {
            get {return _blankFile;}
            set {_blankFile = value;}
        }

        public string SampleRawFile
        {
            get {return _sampleFile;}  
            set {_sampleFile = value;}
        }

        public string StatusMessage
        {
            get {return _statusMessage;}
            set {_statusMessage = value;}
        }

        public PeakDetection BlankPeakDetection
        {
            get {return _blankPeakDetection;}
            set {_blankPeakDetection = value;}
        }

        public PeakDetection SamplePeakDetection
        {
            get {return _samplePeakDetection;}
            set {_samplePeakDetection = value;}
        }
    }
}
