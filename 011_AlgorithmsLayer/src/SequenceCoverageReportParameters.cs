/*
 * Holds the options for a sequence coverage report: a peptide mass ceiling, minimum confidence,
 * signal and recovery cut-offs, a relative threshold, residues per row, which stop variants to
 * include, and a title. It extends ItemIdentifier and is serializable, and its properties are
 * unchecked field pass-throughs.
 */
using System;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class SequenceCoverageReportParameters : ItemIdentifier
	{
        private float _maximumPeptideMass;
        private float _minimumConfidence;
        private float _minimumMsSignal;
        private float _minimumRecovery;
        private float _relativeThreshold;
        private int _residuesPerRow;
        private StopVariants _variants;
        private string _userSuppliedTitle;

        /// <summary>
        /// Unlike most parameter types here, several fields start with non-zero values. None of
        /// them is range-checked, so ResiduesPerRow can be set to 0 or a negative number, and
        /// MinimumConfidence above 1.
        /// </summary>
        public SequenceCoverageReportParameters()
        {
            _maximumPeptideMass = 9000.0F;
            _minimumConfidence = 0.8F;
            _minimumMsSignal = 0.0F;
            _minimumRecovery = 0.01F;
            _relativeThreshold = 0.0F;
            _residuesPerRow = 50;
            _variants = StopVariants.All;
            _userSuppliedTitle = "User Defined";
        }

        public float MaximumPeptideMass
        {
            get {return _maximumPeptideMass;}  
            set {_maximumPeptideMass = value;}
        }

        public float MinimumConfidence
        {
            get {return _minimumConfidence;}
            set {_minimumConfidence = value;}
        }

        public float MinimumMsSignal
        {
            get {return _minimumMsSignal;}
            set {_minimumMsSignal = value;}
        }

        public float MinimumRecovery
        {
            get {return _minimumRecovery;}
            set {_minimumRecovery = value;}
        }

        public float RelativeThreshold
        {
            get {return _relativeThreshold;}
            set {_relativeThreshold = value;}
        }

        public int ResiduesPerRow
        {
            get {return _residuesPerRow;}
            set {_residuesPerRow = value;}
        }

        public StopVariants Variants
        {
            get {return _variants;}
            set {_variants = value;}
        }

        public string UserSuppliedTitle
        {
            get {return _userSuppliedTitle;}
            set {_userSuppliedTitle = value;}
        }
    }
}
