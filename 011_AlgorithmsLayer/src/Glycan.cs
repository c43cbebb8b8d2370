/*
 * Serializable value holder for one glycan: its mass, numbering, type code, id and name, each
 * exposed through a plain get/set property.
 */
using System;

namespace AlgorithmsLayer {
	[Serializable]
	public class Glycan {
        #region Private Members
        private double _mass;

        /// <summary>
        /// The constructor does not set these two fields, so they keep the float default of 0.
        /// </summary>
        private float _basicity;
        private float _chargeMassFactor;

        private int _fragmentNumber;
        private int _glycanNumber;
        private int _numberAC;

        private short _type;

        private string _id;
        private string _name;
        #endregion

        #region Public Members
        /// <summary>
        /// Zeroes every numeric field it sets and gives Id and Name empty strings, so no property
        /// of a new Glycan returns null.
        /// </summary>
        public Glycan() {
            _mass = 0.0;

            _fragmentNumber = 0;
            _glycanNumber = 0;
            _numberAC = 0;
            
            _type = 0;

            _id = "";
            _name = "";
        }
        #endregion

        #region Properties

        /// <summary>
        /// Mass is kept in double precision, while the counters are int and the type code is a
        /// short.
        /// </summary>
        public double Mass{
            get { return _mass; }

            set { _mass = value; }
        }

        public int FragmentNumber {
            get { return _fragmentNumber; }

            set { _fragmentNumber = value; }
        }

        public int GylcanNumber{
            get { return _glycanNumber; }

            set { _glycanNumber = value; }
        }

        public int NumberAC{
            get { return _numberAC; }
            
            set { _numberAC = value; }
        }

        public short Type{
            get { return _type; }

            set { _type = value; }
        }

        public string Id {
            get { return _id; }

            set { _id = value; }
        }

        public string Name {
            get { return _name; }

            set { _name = value; }
        }

        #endregion
	}
}
