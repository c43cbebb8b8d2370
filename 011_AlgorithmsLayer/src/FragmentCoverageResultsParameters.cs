/*
 * Carries the outcome of a fragment coverage calculation: a structural resolution value, matched
 * and total ion counts, and an error message, all starting at zero or empty.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class FragmentCoverageResultsParameters
    {
        private float _structuralResolution;

        private int _ionsMatched;

        private int _ionsTotal;

        private string _errorMessage;

        public float StructuralResolution
        {
            get
            {
                return this._structuralResolution;
            }
            set
            {
                this._structuralResolution = value;
            }
        }

        /// <summary>
        /// MatchedIons and TotalIons read fields named _ionsMatched and _ionsTotal; nothing relates
        /// the two or checks matched against total.
        /// </summary>
        public int MatchedIons
        {
            get
            {
                return this._ionsMatched;
            }
            set
            {
                this._ionsMatched = value;
            }
        }

        public int TotalIons
        {
            get
            {
                return this._ionsTotal;
            }
            set
            {
                this._ionsTotal = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }
            set
            {
                this._errorMessage = value;
            }
        }

        /// <summary>
        /// ErrorMessage starts as an empty string, not null, so its length can be read before any
        /// error is recorded.
        /// </summary>
        public FragmentCoverageResultsParameters()
        {
            this._ionsMatched = 0;
            this._ionsTotal = 0;
            this._structuralResolution = 0f;
            this._errorMessage = "";
        }
    }
}
