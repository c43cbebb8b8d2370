/*
 * Describes a set of optional result filters, each switched on by its own FilterOn flag. They
 * cover area, height and intensity ranges, a score threshold, a time window, and switches for
 * noise spikes, peptide identifications and targeted identifications. A fresh instance has every
 * flag off and every number at 0.0. The class only stores values; it applies no filter and checks
 * nothing itself.
 */
using System;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class ResultsFilter      
	{
        private float _minimumAreaThreshold;
        private float _maximumAreaThreshold;
        private float _minimumHeightThreshold;
        private float _maximumHeightThreshold;
        private float _minimumIntensityThreshold;
        private float _maximumIntensityThreshold;
        private float _scoreThreshold;
        private float _startTime;
        private float _endTime;
        private bool _filterOnArea;
        private bool _filterOnHeight;
        private bool _filterOnIntensity;
        private bool _filterOnNoiseSpikes;
        private bool _filterOnPeptideIds;
        private bool _filterOnScore;
        private bool _filterOnTargetedIds;
        private bool _filterOnTime;

        /// <summary>
        /// Every threshold, including each maximum, starts at 0.0. Switching on FilterOnArea,
        /// FilterOnHeight, FilterOnIntensity or FilterOnTime without also setting the matching
        /// values leaves both bounds of that range at 0.0.
        /// </summary>
        public ResultsFilter()
        {
            _minimumAreaThreshold = 0.0F;
            _maximumAreaThreshold = 0.0F;
            _minimumHeightThreshold = 0.0F;
            _maximumHeightThreshold = 0.0F;
            _minimumIntensityThreshold = 0.0F;
            _maximumIntensityThreshold = 0.0F;
            _scoreThreshold = 0.0F;
            _startTime = 0.0F;
            _endTime = 0.0F;
            _filterOnArea = false;
            _filterOnHeight = false;
            _filterOnIntensity = false;
            _filterOnNoiseSpikes = false;
            _filterOnPeptideIds = false;
            _filterOnScore = false;
            _filterOnTargetedIds = false;
            _filterOnTime = false;
        }

        /// <summary>
        /// Nothing keeps a minimum at or below its maximum, or StartTime at or below EndTime. For
        /// example, a MinimumAreaThreshold of 500 with a MaximumAreaThreshold of 100 is stored as
        /// given.
        /// </summary>
        public float MinimumAreaThreshold
        {
            get { return _minimumAreaThreshold; }
            set { _minimumAreaThreshold = value; }
        }

        public float MaximumAreaThreshold
        {
            get { return _maximumAreaThreshold; }
            set { _maximumAreaThreshold = value; }
        }

        public float MinimumHeightThreshold
        {
            get { return _minimumHeightThreshold; }
            set { _minimumHeightThreshold = value; }
        }

        public float MaximumHeightThreshold
        {
            get { return _maximumHeightThreshold; }
            set { _maximumHeightThreshold = value; }
        }

        public float MinimumIntensityThreshold
        {
            get { return _minimumIntensityThreshold; }
            set { _minimumIntensityThreshold = value; }
        }

        public float MaximumIntensityThreshold
        {
            get { return _maximumIntensityThreshold; }
            set { _maximumIntensityThreshold = value; }
        }

        /// <summary>
        /// A single value with no matching maximum, unlike the area, height and intensity pairs.
        /// </summary>
        public float ScoreThreshold
        {
            get { return _scoreThreshold; }
            set { _scoreThreshold = value; }
        }

        public float StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public float EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        public bool FilterOnArea
        {
            get { return _filterOnArea; }
            set { _filterOnArea = value; }            
        }

        public bool FilterOnHeight
        {
            get { return _filterOnHeight; }
            set { _filterOnHeight = value; }
        }

        public bool FilterOnIntensity
        {
            get { return _filterOnIntensity; }
            set { _filterOnIntensity = value; }
        }

        /// <summary>
        /// These three flags have no numeric setting in this class; what they select is decided by
        /// the code that reads them.
        /// </summary>
        public bool FilterOnNoiseSpikes
        {
            get { return _filterOnNoiseSpikes; }
            set { _filterOnNoiseSpikes = value; }
        }

        public bool FilterOnPeptideIds
        {
            get { return _filterOnPeptideIds; }
            set { _filterOnPeptideIds = value; }
        }

        public bool FilterOnScore
        {
            get { return _filterOnScore; }
            set { _filterOnScore = value; }
        }

        public bool FilterOnTargetedIds
        {
            get { return _filterOnTargetedIds; }
            set { _filterOnTargetedIds = value; }
        }

        public bool FilterOnTime
        {
            get { return _filterOnTime; }
            set { _filterOnTime = value; }
        }
    }
}
