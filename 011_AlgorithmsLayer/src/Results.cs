/*
 * Stores the result of processing one file: its name, the scan filter and integration type used,
 * the sample type, a comment, and lists of Feature and CoverageData records. SetSize, the only
 * method, swaps in a fresh Features list sized for an expected count.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class Results      
	{
        private string _comment;
        private string _filename;
        private string _filter;
        private MassAnalyzerSampleType _sampleType;
        private PeakIntegrationType _integrationType;
        private List<CoverageData> _coverageResults;
        private List<Feature> _features;

        public Results()
        {
            _comment = "";
            _filename = "";
            _filter = "";
            _integrationType = PeakIntegrationType.Automatic;
            _sampleType = MassAnalyzerSampleType.Peptide;
            _coverageResults = new List < CoverageData >(0);
            _features = new List < Feature > (0);
        }

        /// <summary>
        /// Replaces the Features list rather than resizing it, so any features already stored, and
        /// any reference a caller held to the old list, are left behind. numberEntries sets only
        /// the capacity, so Count is 0 afterwards. For example, SetSize(500) gives an empty list
        /// that can take 500 Adds before it reallocates. A negative value makes the List
        /// constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public void SetSize(int numberEntries)
        {
            _features = new List < Feature >(numberEntries);
        }

        public string Comment
        {
            get {return _comment;}
            set {_comment = value;}
        }

        public string Filename
        {
            get {return _filename;}  
            set {_filename = value;}
        }

        public string SelectedFilter
        {
            get {return _filter;}
            set {_filter = value;}
        }

        public MassAnalyzerSampleType SampleType
        {
            get {return _sampleType;}
            set {_sampleType = value;}
        }

        public PeakIntegrationType IntegrationType
        {
            get {return _integrationType;}
            set {_integrationType = value;}
        }

        /// <summary>
        /// The property is named CovergeResults and exposes _coverageResults.
        /// </summary>
        public List<CoverageData> CovergeResults
        {
            get {return _coverageResults;}
            set {_coverageResults = value;}
        }

        public List<Feature> Features
        {
            get {return _features;}
            set {_features = value;}
        }
    }
}
