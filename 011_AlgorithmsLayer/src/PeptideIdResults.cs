/*
 * Holds one peptide identification result: a mass, a probability, a score and a sequence, all zero
 * or empty after construction.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class PeptideIdResults
    {
        private double _mass;

        private float _probability;

        private float _score;

        private string _sequence;

        public double Mass
        {
            get
            {
                return this._mass;
            }
            set
            {
                this._mass = value;
            }
        }

        public float Probability
        {
            get
            {
                return this._probability;
            }
            set
            {
                this._probability = value;
            }
        }

        public float Score
        {
            get
            {
                return this._score;
            }
            set
            {
                this._score = value;
            }
        }

        public string Sequence
        {
            get
            {
                return this._sequence;
            }
            set
            {
                this._sequence = value;
            }
        }

        /// <summary>
        /// Sequence starts as an empty string rather than null, so string operations on it work
        /// before a result is filled in; the numeric values start at 0.
        /// </summary>
        public PeptideIdResults()
        {
            this._mass = 0.0;
            this._probability = 0f;
            this._score = 0f;
            this._sequence = "";
        }
    }
}
