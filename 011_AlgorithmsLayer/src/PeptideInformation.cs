/*
 * Holds the details of one identified peptide: scores, confidence, mass, m/z, retention time,
 * charge, an identifier, position confidences and the sequence. Every property is a plain
 * field-backed value; the constructor starts numbers at zero and strings as empty strings.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class PeptideInformation
    {
        /// <summary>
        /// All the numeric values here are floats, unlike the double masses and retention time in
        /// PeakBase, so values copied from a peak are narrowed to float precision.
        /// </summary>
        private float _combinedScore;

        private float _confidence;

        private float _peptideMass;

        private float _peptideMZ;

        private float _retentionTime;

        private float _similarityScore;

        private float _significanceScore;

        /// <summary>
        /// _charge is a plain int with no sign check, and PeptideMZ is stored rather than derived
        /// from PeptideMass and charge.
        /// </summary>
        private int _charge;

        private string _peptideId;

        /// <summary>
        /// _positionConfidences is a single string, so any per-position structure lives in its
        /// text; this class does not parse it.
        /// </summary>
        private string _positionConfidences;

        private string _sequence;

        /// <summary>
        /// CombinedScore, SimilarityScore and SignificanceScore are stored independently;
        /// CombinedScore is not computed from the other two.
        /// </summary>
        public float CombinedScore
        {
            get
            {
                return this._combinedScore;
            }
            set
            {
                this._combinedScore = value;
            }
        }

        public float Confidence
        {
            get
            {
                return this._confidence;
            }
            set
            {
                this._confidence = value;
            }
        }

        public float PeptideMass
        {
            get
            {
                return this._peptideMass;
            }
            set
            {
                this._peptideMass = value;
            }
        }

        public float PeptideMZ
        {
            get
            {
                return this._peptideMZ;
            }
            set
            {
                this._peptideMZ = value;
            }
        }

        public float RetentionTime
        {
            get
            {
                return this._retentionTime;
            }
            set
            {
                this._retentionTime = value;
            }
        }

        public float SignificanceScore
        {
            get
            {
                return this._significanceScore;
            }
            set
            {
                this._significanceScore = value;
            }
        }

        public float SimilarityScore
        {
            get
            {
                return this._similarityScore;
            }
            set
            {
                this._similarityScore = value;
            }
        }

        public int Charge
        {
            get
            {
                return this._charge;
            }
            set
            {
                this._charge = value;
            }
        }

        public string PeptideId
        {
            get
            {
                return this._peptideId;
            }
            set
            {
                this._peptideId = value;
            }
        }

        public string PositionConfidences
        {
            get
            {
                return this._positionConfidences;
            }
            set
            {
                this._positionConfidences = value;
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
        /// Strings start as empty rather than null, so PeptideId, PositionConfidences and Sequence
        /// can be read and compared before they are filled in.
        /// </summary>
        public PeptideInformation()
        {
            this._charge = 0;
            this._combinedScore = 0f;
            this._confidence = 0f;
            this._peptideMass = 0f;
            this._peptideMZ = 0f;
            this._retentionTime = 0f;
            this._significanceScore = 0f;
            this._similarityScore = 0f;
            this._peptideId = "";
            this._positionConfidences = "";
            this._sequence = "";
        }
    }
}
