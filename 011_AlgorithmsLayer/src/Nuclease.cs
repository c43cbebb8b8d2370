/*
 * Serializable settings for one nuclease: its name, a specificity text, an enzyme specificity
 * level and a phosphate type.
 */
using System;

namespace AlgorithmsLayer
{
	[Serializable]
	public class Nuclease
	{
        #region Private Members
		private EnzymeSpecificityType _enzymeSpecificity;
        private PhosphateType _phosphateType;

        private string _name;
		private string _phosphateLocation;
        private string _specificity;
        #endregion

        #region Public Members
	    /// <summary>
	    /// Defaults are high specificity, no phosphate type, and empty name and specificity;
	    /// _phosphateLocation is not assigned here, so it stays null.
	    /// </summary>
	    public Nuclease()
	    {
	        _enzymeSpecificity = EnzymeSpecificityType.High;
	        _phosphateType = PhosphateType.None;
	        _name = "";
	        _specificity = "";
        }
        #endregion

        #region Properties

        public string Name {
			set { _name = value; }

			get { return _name; }
		}

		/// <summary>
		/// The enum setters accept any value of their type without checking.
		/// </summary>
		public EnzymeSpecificityType EnzymeSpecificity {
			set { _enzymeSpecificity = value; }

			get { return _enzymeSpecificity; }
		}

		public PhosphateType Phospate {
			set { _phosphateType = value; }

			get { return _phosphateType; }
		}

		public string Specificity {
			set { _specificity = value; }

			get { return _specificity; }
		}
		#endregion
	}
}
