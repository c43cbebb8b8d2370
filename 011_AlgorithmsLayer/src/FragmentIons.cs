/*
 * Groups fragment ion series under one comment, id and sequence; callers build it and then add
 * IonSeries objects to Ions.
 */
using System.Collections.Generic;

namespace AlgorithmsLayer
{
	public class FragmentIons
	{
        #region Private Members
		
        private int _charge;
        
		private string _comment;
		private string _id;
		private string _sequence;

		private List<IonSeries> _ions;

        #endregion
         
        #region Public Members

		/// <summary>
		/// Both constructors leave Id, Sequence and the Ions list empty rather than null; this one
		/// also stores the given comment as is.
		/// </summary>
		public FragmentIons(string comment) {
			_comment = comment;

			_id = "";
			_sequence = "";

			_ions = new List<IonSeries>();
		}

		public FragmentIons() {

			_comment = "";

			_id = "";
			_sequence = "";

			_ions = new List<IonSeries>();
		}
        #endregion

        #region Properties
        public List<IonSeries> Ions {
			set { _ions = value; }

			get { return _ions; }
        }

		public string Comment {
			set { _comment = value; }

			get { return _comment; }
		}

		public string Id {
			set { _id = value; }

			get { return _id; }
		}

		public string Sequence {
			set { _sequence = value; }

			get { return _sequence; }
		}
        #endregion

	}
}
