/*
 * Carries the inputs and results of one de novo sequencing attempt. The inputs are the raw and
 * result files, the scan filter, peak-detection settings, amino-acid choices and search limits.
 * The results are the found peptide with its masses, charge and score. It extends ItemIdentifier
 * and is marked serializable, so it can be stored or passed as a whole. Every member is a plain
 * field pass-through with no checks.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class DeNovoParameters : ItemIdentifier
    {
        private double _deltaMass;
        private double _monoisotopicMass;
        private double _score;
        private double _theoreticalMass;
        private int _charge;
        private int _distinquishKandQ;
        private int _distinquishIandL;
        private int _maximumTime;
        private int _sequencingEffort;
        private bool _sequenceFound;
        private bool _updateResultFile;
        private string _filter;
        private string _peptide;
        private string _rawFile;
        private string _resultFile;
        private string _residueC;
        private string _residueN;
        private PeakDetection _peakDetection;
        private List<DeNovoAminoAcids> _aminoAcids;

        /// <summary>
        /// Strings start empty and the amino-acid list starts empty, so nothing is null on a fresh
        /// instance. The mass, score and charge fields start at zero, and SequenceFound starts
        /// false.
        /// </summary>
        public DeNovoParameters()
        {
            _deltaMass = 0.0;
            _monoisotopicMass = 0.0;
            _score = 0.0;
            _theoreticalMass = 0.0;
            _charge = 0;
            // These are ints, not bools. The two start at different values, 1 and 0, and any other
            // int is accepted as well.
            _distinquishKandQ = 1;
            _distinquishIandL = 0;
            // The two limits start at 60 and 5. Their units and valid range are neither defined
            // nor checked in this class.
            _maximumTime = 60;
            _sequencingEffort = 5;
            _sequenceFound = false;
            _updateResultFile = false;
            _filter = "";
            _peptide = "";
            _rawFile = "";
            _resultFile = "";
            _residueC = "";
            _residueN = "";
            _peakDetection = new PeakDetection();
            _aminoAcids = new List<DeNovoAminoAcids>();
        }

        /// <summary>
        /// Stored independently of MonoisotopicMass and TheoreticalMass. Nothing here computes it
        /// from them, so a caller who changes one must update the others to keep them consistent.
        /// </summary>
        public double DeltaMass
        {
            get { return _deltaMass; }
            set { _deltaMass = value; }
        }

        public double MonoisotopicMass
        {
            get { return _monoisotopicMass; }
            set { _monoisotopicMass = value; }
        }

        public double Score
        {
            get { return _score; }
            set { _score = value; }
        }

        public double TheoreticalMass
        {
            get { return _theoreticalMass; }
            set { _theoreticalMass = value; }
        }

        public int Charge
        {
            get { return _charge; }
            set { _charge = value; }
        }

        public int DistinquishKandQ
        {
            get { return _distinquishKandQ; }
            set { _distinquishKandQ = value; }
        }

        public int DistinquishIandL
        {
            get { return _distinquishIandL; }
            set { _distinquishIandL = value; }
        }

        public int MaximumTime
        {
            get { return _maximumTime; }
            set { _maximumTime = value; }
        }

        public int SequencingEffort
        {
            get { return _sequencingEffort; }
            set { _sequencingEffort = value; }
        }

        public bool SequenceFound
        {
            get { return _sequenceFound; }
            set { _sequenceFound = value; }
        }

        public bool UpdateResultFile
        {
            get { return _updateResultFile; }
            set { _updateResultFile = value; }
        }

        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public string Peptide
        {
            get { return _peptide; }
            set { _peptide = value; }
        }

        public string RawFile
        {
            get { return _rawFile; }
            set { _rawFile = value; }
        }

        public string ResultFile
        {
            get { return _resultFile; }
            set { _resultFile = value; }
        }

        public string ResidueC
        {
            get { return _residueC; }
            set { _residueC = value; }
        }

        public string ResidueN
        {
            get { return _residueN; }
            set { _residueN = value; }
        }

        /// <summary>
        /// Returns the stored PeakDetection itself, so changing its members alters these
        /// parameters.
        /// </summary>
        public PeakDetection SelectedPeakDetection
        {
            get { return _peakDetection; }
            set { _peakDetection = value; }
        }

        /// <summary>
        /// Returns the live list, not a copy. A null assignment is stored as given.
        /// </summary>
        public List<DeNovoAminoAcids> AminoAcids
        {
            get { return _aminoAcids; }
            set { _aminoAcids = value; }
        }
    }
}
