/*
 * Tracks which ion types are switched on, one bool per type. A fresh instance has every flag off;
 * the two-argument constructor and SetIonsUsed switch on a preset chosen from the sample type and
 * the fragmentation type, and NumberIonsUsed counts how many flags are on. The copy constructor
 * duplicates all fifteen flags, so a preset can be edited without touching the source. Marked
 * [Serializable] so the flags travel with the object.
 */
using System;

namespace AlgorithmsLayer {

    [Serializable]
	
	public class IonsUsed {
        #region Private Members
		private bool _aIon;
		private bool _a1Ion;
		private bool _bIon;
		private bool _cIon;
		private bool _xIon;
		private bool _yIon;
		private bool _y2Ion;
		private bool _zIon;
		private bool _z1Ion;
		private bool _H20Ion;
		private bool _NH3Ion;
		private bool _immoniumIon;
		private bool _internalAcylIon;
		private bool _internalImmoniumIon;
		private bool _glycanIon;
        #endregion

        #region Public Members
		/// <summary>
		/// Reads every field of the source; passing null throws NullReferenceException.
		/// </summary>
		public IonsUsed(IonsUsed ions) {
			_aIon = ions._aIon;
			_a1Ion = ions._a1Ion;
			_bIon = ions._bIon;
			_cIon = ions._cIon;
			_xIon = ions._xIon;
			_yIon = ions._yIon;
			_y2Ion = ions._y2Ion;
			_zIon = ions._zIon;
			_z1Ion = ions._z1Ion;
			_H20Ion = ions._H20Ion;
			_NH3Ion = ions._NH3Ion;
			_immoniumIon = ions._immoniumIon;
			_internalAcylIon = ions._internalAcylIon;
			_internalImmoniumIon = ions._internalImmoniumIon;
			_glycanIon = ions._glycanIon;
		}

		/// <summary>
		/// Clears every flag first, then applies the preset; with FragmentType.Cid and a
		/// non-oligonucleotide sample only a, b and y end up on, so NumberIonsUsed returns 3.
		/// </summary>
		public IonsUsed(FragmentType fragmentType, MassAnalyzerSampleType sampleType) {
            _aIon = false;
            _a1Ion = false;
            _bIon = false;
            _cIon = false;
            _xIon = false;
            _yIon = false;
            _y2Ion = false;
            _zIon = false;
            _z1Ion = false;
            _H20Ion = false;
            _NH3Ion = false;
            _immoniumIon = false;
            _internalAcylIon = false;
            _internalImmoniumIon = false;
            _glycanIon = false;

            SetIonsUsed(fragmentType, sampleType);
		}
		public IonsUsed() {
            _aIon = false;
            _a1Ion = false;
            _bIon = false;
            _cIon = false;
            _xIon = false;
            _yIon = false;
            _y2Ion = false; 
            _zIon = false;
            _z1Ion = false;
            _H20Ion = false;
            _NH3Ion = false;
            _immoniumIon = false;
            _internalAcylIon = false;
            _internalImmoniumIon = false;
            _glycanIon = false;
		}

		/// <summary>
		/// Adds one for each set flag among the fourteen listed; GlycanIon is not counted, so an
		/// instance with every flag set returns 14, not 15.
		/// </summary>
		public int NumberIonsUsed() {
			int total = 0;

			total = _aIon ? total + 1 : total;
			total = _a1Ion ? total + 1 : total;
			total = _bIon ? total + 1 : total;
			total = _cIon ? total + 1 : total;
			total = _xIon ? total + 1 : total;
			total = _yIon ? total + 1 : total;
			total = _y2Ion ? total + 1 : total;
			total = _zIon ? total + 1 : total;
			total = _z1Ion ? total + 1 : total;
			total = _H20Ion ? total + 1 : total;       
			total = _NH3Ion ? total + 1 : total;
			total = _immoniumIon ? total + 1 : total;
			total = _internalAcylIon ? total + 1 : total;
			total = _internalImmoniumIon ? total + 1 : total;

			return total;
		}

		/// <summary>
		/// Overwrites only the flags it names, and every other flag keeps its earlier value, so
		/// calling it on a used instance can carry over choices such as H2OIon or the internal ion
		/// flags.
		/// </summary>
		public void SetIonsUsed(FragmentType fragmentType, MassAnalyzerSampleType sampleType) {


			// An oligonucleotide sample takes priority over the fragment type and returns early:
			// a, a1, b, c, y, y2, z, z1 and both internal flags are on and x is off, so a fresh
			// instance then counts 10.
			if (sampleType == MassAnalyzerSampleType.OligoNucleotide) {
				_aIon = true;
				_a1Ion = true;
				_bIon = true;
				_cIon = true;
				_xIon = false;
				_yIon = true;
				_y2Ion = true;
				_zIon = true;
				_z1Ion = true;
				_internalAcylIon = true;
				_internalImmoniumIon = true;

				return;
			}

		    // Automatic, Cid and Hcd share the a, b, y preset; Ecd and Etd add c, z and z1 to it.
		    // Any other fragment type matches no case and leaves every flag unchanged.
		    switch(fragmentType)
		    {
		        case FragmentType.Automatic:
		        case FragmentType.Cid:
		        case FragmentType.Hcd:
		            _aIon = true;
		            _a1Ion = false;
		            _bIon = true;
		            _cIon = false;
		            _xIon = false;
		            _yIon = true;
		            _y2Ion = false;
		            _zIon = false;
		            _z1Ion = false;
		            break;
		        case FragmentType.Ecd:
		        case FragmentType.Etd:
		            _aIon = true;
		            _a1Ion = false;
		            _bIon = true;
		            _cIon = true;
		            _xIon = false;
		            _yIon = true;
		            _y2Ion = false;
		            _zIon = true;
		            _z1Ion = true;
		            break;
		    }

		}
        #endregion Public Members

        #region Properties
        /// <summary>
        /// Each property below sets or reads a single flag directly and has no effect on the
        /// others.
        /// </summary>
        public bool AIon {
			set {_aIon = value;}

			get {return _aIon;}
		}

		public bool A1Ion {
			set {_a1Ion = value;}

			get {return _a1Ion;}
		}

		public bool BIon {
			set {_bIon = value;}

			get {return _bIon;}
		}

		public bool CIon {
			set {_cIon = value;}

			get {return _cIon;}
		}

		public bool XIon {
			set {	_xIon = value;}

			get {return _xIon;}
		}

		public bool YIon {
			set {_yIon = value;}

			get {return _yIon;}
		}

		public bool Y2Ion {
			set {_y2Ion = value;}

			get {return _y2Ion;}
		}

		public bool ZIon {
			set {_zIon = value;}

			get {return _zIon;}
		}

		public bool Z1Ion {
			set {_z1Ion = value;}

			get {return _z1Ion;}
		}

		public bool H2OIon {
			set {_H20Ion = value;}

			get {return _H20Ion;}
		}

		public bool NH3Ion {
			set {_NH3Ion = value;}

			get {return _NH3Ion;}
		}

		public bool ImmoniumIon {
			set {_immoniumIon = value;}

			get {return _immoniumIon;}
		}

		public bool InternalAcylIon {
			set {_internalAcylIon = value;}

			get {return _internalAcylIon;}
		}

		public bool InternalImmoniumIon {
			set {_internalImmoniumIon = value;}

			get {return _internalImmoniumIon;}
		}

		public bool GlycanIon {
			set {_glycanIon = value;}

			get {return _glycanIon;}
        }
		#endregion Properties
	}
}
