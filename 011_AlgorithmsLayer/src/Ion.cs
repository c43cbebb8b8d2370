/*
 * Holds one ion as a mass, charge and intensity, plus the outcome of matching it: Found, the
 * matched mass and the mass error.
 */
namespace AlgorithmsLayer
{
	public class Ion {
        private double _deltaMass;      // mass error 
		private double _intensity;      // ion intensity 
        private double _mass;           // mass (could be mass : charge == m:z )
        private double _matchedMass;

        private int _charge;

        /// <summary>
        /// Found starts false while MatchedMass and DeltaMass start at 0, so an unmatched ion reads
        /// as zero error against zero mass; check Found before using them.
        /// </summary>
        private bool _found;
    
		public Ion() {
            _deltaMass = 0.0;
			_intensity = 0.0;
            _mass = 0.0;
            _matchedMass = 0.0;
            _charge = 0;

            _found = false;
		}
        public double DeltaMass {
            set { _deltaMass = value; }

            get { return _deltaMass; }
        }

        public double Intensity {
            set { _intensity = value; }

            get { return _intensity; }
        }

        public double Mass {
            set { _mass = value; }

            get { return _mass; }
        }

        public double MatchedMass {
            set { _matchedMass = value; }

            get { return _matchedMass; }
        }

        public int Charge {
            set { _charge = value; }

            get { return _charge; }
        }
        
        public bool Found {
            set { _found = value; }

            get { return _found; }
        }
	}
}
