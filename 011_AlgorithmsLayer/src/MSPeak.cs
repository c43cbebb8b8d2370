/*
 * Serializable description of one mass-spectrum peak: its mass, intensity, charge, a text label
 * and the series it belongs to.
 */
using System;

namespace AlgorithmsLayer
{
    [Serializable]
    public class MSPeak
    {
        #region Private Members
        private double _mass;
        private double _intensity;

        private int _charge;

        private string _label;
        private string _series;
        #endregion Private Members

        #region Public Members
	    /// <summary>
	    /// A new peak has zero mass, intensity and charge, and its label and series are empty
	    /// strings rather than null, so text output can use Label and Series directly.
	    /// </summary>
	    public MSPeak()
	    {
	        _mass = 0.0;
	        _intensity = 0.0;
	        _charge = 0;
            _label = "";
	        _series = "";
	    }
        #endregion Public Members

        #region Properties

        public double Mass {
            get { return _mass; }

            set { _mass = value; }
        }

        public double Intensity {
            get { return _intensity; }

            set { _intensity = value; }
        }

        public int Charge {
            get { return _charge; }

            set { _charge = value; }
        }

        public string Label {
            get { return _label; }

            set { _label = value; }
        }

        public string Series {
            get { return _series; }

            set { _series = value; }
        }
		#endregion Properties
	}
}
