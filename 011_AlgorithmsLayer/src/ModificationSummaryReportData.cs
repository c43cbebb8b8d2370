/*
 * Serializable row of a modification summary report. It holds the indexes and ids that locate the
 * result, the protein, peptide, sequence and modification text, time shifts, confidence, recovery,
 * a category, and per-entry arrays of abundance, ids and selection flags. The constructor gives
 * every field a non-null starting value, and the properties read or replace fields without checks.
 */
using System;

namespace AlgorithmsLayer
{
    [Serializable]
    public class ModificationSummaryReportData
    {
        #region Private Members

        /// <summary>
        /// ResultIndex, ModificationId and Residue all start at 0, which is also a usable index, so
        /// a new row cannot be told apart from one that refers to index 0.
        /// </summary>
        private int _resultIndex;
        private int _modificationId;
        private int _residue; 

        /// <summary>
        /// Declared nullable, so null can be stored, but the constructor assigns 0.0; a new row
        /// therefore reports HasValue true with value 0 until a caller assigns null.
        /// </summary>
        private System.Nullable<double> _normalizedTimeShift;
        private System.Nullable<double> _predictedTimeShift;

        /// <summary>
        /// Confidence and Recovery start at 0.0, and their range is not checked.
        /// </summary>
        private double _confidence;
        private double _recovery;

        private string _peptides;
        private string _protein;

        private string _modification;
        private string _sequence;

        /// <summary>
        /// Defaults to the text None while the other strings default to empty, so code that tests
        /// for an empty comment will not see a new row as blank.
        /// </summary>
        private string _commentModification;
        private string _category;
        
        /// <summary>
        /// Abundance, Ids and Selected start as zero-length arrays, and the class does not keep
        /// their lengths equal. The getters return the arrays themselves, so writing to an element
        /// changes this row.
        /// </summary>
        private double[] _abundance;
        
        private int[] _ids;

        private bool[] _selected;
        #endregion

        #region Public Members
        public ModificationSummaryReportData()
        {
            _resultIndex = 0;
            _modificationId = 0;
            _residue = 0;

            _normalizedTimeShift = 0.0;
            _predictedTimeShift = 0.0;


            _confidence = 0.0;
            _recovery = 0.0;

            _peptides = "";
            _protein = "";

            _modification = "";
            _sequence = "";
            
            _commentModification = "None";
            _category = "";
            
            _abundance = new double[0];
            
            _ids = new int[0];

            _selected = new bool[0];
        }
        #endregion

        #region Properties

        public int ResultIndex
        {
            get { return _resultIndex; }

            set { _resultIndex = value; }
        }		

        public int ModificationId
        {
            get { return _modificationId; }

            set { _modificationId = value; }
        }		

        public int Residue
        {
            get { return _residue; }

            set { _residue = value; }
        }		

        public System.Nullable<double> NormalizedTimeShift
        {
            get { return _normalizedTimeShift; }

            set { _normalizedTimeShift = value; }
        }		

        public System.Nullable<double> PredictedTimeShift
        {
            get { return _predictedTimeShift; }

            set { _predictedTimeShift = value; }
        }		

        public double Confidence
        {
            get { return _confidence; }

            set { _confidence = value; }
        }		

        public double Recovery
        {
            get { return _recovery; }

            set { _recovery = value; }
        }		

        public string Peptides
        {
            get { return _peptides; }

            set { _peptides = value; }
        }		

        public string Protein
        {
            get { return _protein; }

            set { _protein = value; }
        }		

        public string Modification
        {
            get { return _modification; }

            set { _modification = value; }
        }		

        public string Sequence
        {
            get { return _sequence; }

            set { _sequence = value; }
        }		

        public string CommentModification
        {
            get { return _commentModification; }

            set { _commentModification = value; }
        }		

        public string Category
        {
            get { return _category; }

            set { _category = value; }
        }		

        public double  [] Abundance
        {
            get { return _abundance; }

            set { _abundance = value; }
        }		

        public int [] Ids
        {
            get { return _ids; }

            set { _ids = value; }
        }		

        public bool [] Selected
        {
            get { return _selected; }

            set { _selected = value; }
        }
        #endregion        
    }
}
