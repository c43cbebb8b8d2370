/*
 * Holds the outcome of a blank-versus-sample comparison: the two file names, the sample type, a
 * comment, and three lists of InclusionExclusionComponent for the blank, the sample and a
 * consolidated set. Nothing in this class fills the three lists or relates them to each other; it
 * only stores what a caller assigns.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class InclusionExclusionResults      
	{
        private string _comment;
        private string _blankFilename;
        private string _sampleFilename;
        private MassAnalyzerSampleType _sampleType;
        private List<InclusionExclusionComponent> _blankResults;
        private List<InclusionExclusionComponent> _consolidatedResults;
        private List<InclusionExclusionComponent> _sampleResults;

        /// <summary>
        /// Each list starts empty with capacity 0, so it holds no element storage until the first
        /// Add grows it.
        /// </summary>
        public InclusionExclusionResults()
        {
            _comment = "";
            _blankFilename = "";
            _sampleFilename = "";
            _sampleType = MassAnalyzerSampleType.Peptide;
            _blankResults = new List <InclusionExclusionComponent> (0);
            _consolidatedResults = new List <InclusionExclusionComponent> (0);
            _sampleResults = new List <InclusionExclusionComponent> (0);
        }

        public string Comment
        {
            get {return _comment;}
            set {_comment = value;}
        }

        public string BlankFilename
        {
            get {return _blankFilename;}  
            set {_blankFilename = value;}
        }

        public string SampleFilename
        {
            get {return _sampleFilename;}  
            set {_sampleFilename = value;}
        }

        public MassAnalyzerSampleType SampleType
        {
            get {return _sampleType;}
            set {_sampleType = value;}
        }

        /// <summary>
        /// This getter and the two below return the stored lists, not copies. The setters keep the
        /// caller's reference and accept null.
        /// </summary>
        public List<InclusionExclusionComponent> BlankResults
        {
            get {return _blankResults;}
            set {_blankResults = value;}
        }

        public List<InclusionExclusionComponent> ConsolidatedResults
        {
            get {return _consolidatedResults;}
            set {_consolidatedResults = value;}
        }

        public List<InclusionExclusionComponent> SampleResults
        {
            get {return _sampleResults;}
            set {_sampleResults = value;}
        }
    }
}
