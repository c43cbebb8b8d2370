/*
 * Holds one labelled peak: its mass and label, an ion count, and two double arrays, X and Y.
 */
namespace AlgorithmsLayer
{
    public class IonGroup
    {
        #region Private Members
        private double _peakMass;

        /// <summary>
        /// X and Y start as zero-length arrays, not null, so callers can read Length right away;
        /// the class does not keep the two the same length.
        /// </summary>
        private double[] _x;
        private double[] _y;

        /// <summary>
        /// NumberIons is stored on its own and is not recomputed from the arrays.
        /// </summary>
        private int _numberIons;
        
        private string _peakLabel;
        #endregion Private Members

        #region Public Members

        /// <summary>
        /// Default Construction
        /// </summary>
        public IonGroup()
        {
            _peakMass = 0.0;

            _x = new double[0];
            _y = new double[0];

            _numberIons = 0;
            
            _peakLabel = "";
        }
        #endregion Public Members

        #region Properties

        public double PeakMass {
            get { return _peakMass; }

            set { _peakMass = value; }
        }

        public double[] X {
            get { return _x; }

            set { _x = value; }
        }

        public double[] Y {
            get { return _y; }

            set { _y = value; }
        }

        public int NumberIons {
            get { return _numberIons; }

            set { _numberIons = value; }
        }

        public string PeakLabel {
            get { return _peakLabel; }

            set { _peakLabel = value; }
        }
		#endregion Properties
    }
}
