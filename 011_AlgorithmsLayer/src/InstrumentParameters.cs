/*
 * Serializable record of acquisition settings: collision energy, isolation width, reaction time,
 * resolution, fragment type, instrument model and how resolution is chosen. The constructor
 * supplies a full default set, and the properties read or replace single fields without checks.
 */
using System;

namespace AlgorithmsLayer
{
	[Serializable]
	public class InstrumentParameters {
        private float _collisionEnergy;
        private float _isolationWidth;
        private float _reactionTime;
        private float _resolution;

        private InstrumentModel _instrumentModel;

        private FragmentType _fragmentType;
        private ResolutionType _resolutionType;

        public InstrumentParameters() {

            _collisionEnergy = 35.0f;
            _isolationWidth = 2.0f;
            _reactionTime = 30.0f;
            // Resolution starts at 0, paired with ResolutionType.Automatic; this class attaches no
            // meaning to the number itself.
            _resolution = 0.0f;

            _fragmentType = FragmentType.Cid;
            _instrumentModel = InstrumentModel.LTQIonTrap;
            _resolutionType = ResolutionType.Automatic;
        }

        public float CollisionEnergy {
            set { _collisionEnergy = value; }

            get { return _collisionEnergy; }
        }

        public float IsolationWidth {
            set { _isolationWidth = value; }

            get { return _isolationWidth; }
        }

        public float ReactionTime {
            set { _reactionTime = value; }

            get { return _reactionTime; }
        }

        public float Resolution {
            set { _resolution = value; }

            get { return _resolution; }
        }

        /// <summary>
        /// The enum setters accept any value of the enum type, including casts of undefined
        /// numbers, without checking.
        /// </summary>
        public FragmentType SelectedFragmentType {
            set { _fragmentType = value; }

            get { return _fragmentType; }
        }

        public InstrumentModel SelectedInstrumentModel {
            set { _instrumentModel = value; }

            get { return _instrumentModel; }
        }

        public ResolutionType SelectedResolutionType {
            set { _resolutionType = value; }
            
            get { return _resolutionType; }
        }
	}
}
