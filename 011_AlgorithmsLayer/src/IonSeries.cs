/*
 * Describes one ion series: a number, a name, a series label, a group type and the list of Ion
 * objects in it.
 */
using System.Collections.Generic;

namespace AlgorithmsLayer
{
	public class IonSeries
	{
        #region Private Members
        
        private int _number;
		
        private string _name;
        private string _series;
        
		private IonGroupTypes _groupType;
        
		private List<Ion> _ions;

        #endregion

        public IonSeries() {
			_number = 0;

			_name = "";
			_series = "";

			// The group type defaults to IonGroupTypes.FragmentIons, and Ions starts as an empty
			// list, never null.
			_groupType = IonGroupTypes.FragmentIons;

			_ions = new List<Ion>();
		}

		#region Properties
		
        public int Number {
			get { return _number; }

			set { _number = value; }
        }

		public string Name {
			get { return _name; }

			set { _name = value; }
		}

		public string Series {
			get { return _series; }

			set { _series = value; }
		}

		/// <summary>
		/// This property is named IonGroup but holds an IonGroupTypes value, not an IonGroup
		/// object.
		/// </summary>
		public IonGroupTypes IonGroup {
			set { _groupType = value; }

			get { return _groupType; }
		}

		public List<Ion> Ions {
			set { _ions = value; }

			get { return _ions; }
		}
		#endregion
	}
}
