/*
 * Carries the settings for an HD exchange run: labelling, LC and quench conditions, chi-square
 * targets and ratios for background, difference and smoothing, simulation and solution counts, and
 * the experiment name, folder and chosen proteins. The constructor fills a complete default set,
 * so a new instance can be used without any setter calls. Marked [Serializable] so the whole set,
 * protein list included, can be stored with the object.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer
{
	
	[Serializable]
	public class HDExchangeParameters {
        /// <summary>
        /// Both switches start true, so modelling and peptide detection stay on unless a caller
        /// turns them off.
        /// </summary>
        private bool _hdxModeling;
        private bool _peptideDetection;

        /// <summary>
        /// Background, difference and smoothing each have a target and a ratio; the constructor
        /// gives every target 0 and every ratio 2.
        /// </summary>
        private float _backgroundTargetChiSquare;
        private float _backgroundTargetChiSquareRatio;
        private float _concentrationOfD;
        private float _differenceTargetChiSquare;
        private float _differenceTargetChiSquareRatio;
        /// <summary>
        /// pH and temperature are stored separately for labelling, LC and quench; their setters
        /// take any float, negative or NaN included, without a range check.
        /// </summary>
        private float _pHLabeling;
        private float _pHLC;
        private float _pHQuench;
        private float _smoothingTargetChiSquare;
        private float _smoothingTargetChiSquareRatio;
        private float _temperatureLabeling;
        private float _temperatureLC;
        private float _temperatureQuench;

        /// <summary>
        /// Not derived from SelectedProteins; the class never compares the two, so changing one
        /// leaves the other as it was.
        /// </summary>
        private int _numberProteins;
        /// <summary>
        /// Setters accept any int here, including 0 or negative counts; the defaults are 1000
        /// simulations and 20 solutions.
        /// </summary>
        private int _numberSimulations;
        private int _numberSolutions;
        
        private string _experimentName;
        private string _folder;

        private List<string> _selectedProteins;
        
		/// <summary>
		/// Beyond the numeric defaults, the experiment name and folder start as empty strings and
		/// the protein list starts as an empty, non-null list.
		/// </summary>
		public HDExchangeParameters() {

			_backgroundTargetChiSquare = 0.0f;
			_backgroundTargetChiSquareRatio = 2.0f;
			_concentrationOfD = 0.9f;
			_differenceTargetChiSquare = 0.0f;
			_differenceTargetChiSquareRatio = 2.0f;
			_hdxModeling = true;
			_peptideDetection = true;
			_pHLabeling = 7.0f;
			_pHLC = 2.4f;
			_pHQuench = 2.7f;
			_smoothingTargetChiSquare = 0.0f;
			_smoothingTargetChiSquareRatio = 2.0f;
			_temperatureLabeling = 25.0f;
			_temperatureLC = 1.0f;
			_temperatureQuench = 1.0f;
			
            _numberProteins = 0;
			_numberSimulations = 1000;
			_numberSolutions = 20;

			_experimentName = "";
			_folder = "";

			_selectedProteins = new List<string>();
		}

        /// <summary>
        /// This and the properties that follow are direct field accessors with no change
        /// notification, so nothing else updates when a value is set.
        /// </summary>
        public float BackgroundTargetChiSquare
        {
            get { return _backgroundTargetChiSquare; }

            set { _backgroundTargetChiSquare = value; }
        }

        public float BackgroundTargetChiSquareRatio
        {
            get { return _backgroundTargetChiSquareRatio; }

            set { _backgroundTargetChiSquareRatio = value; }
        }

        public float ConcentrationOfD
        {
            get { return _concentrationOfD; }

            set { _concentrationOfD = value; }
        }

        public float DifferenceTargetChiSquare
        {
            get { return _differenceTargetChiSquare; }

            set { _differenceTargetChiSquare = value; }
        }

        public float DifferenceTargetChiSquareRatio
        {
            get { return _differenceTargetChiSquareRatio; }

            set { _differenceTargetChiSquareRatio = value; }
        }

        public float pHLabeling
        {
            get { return _pHLabeling; }

            set { _pHLabeling = value; }
        }

        public float pHLC
        {
            get { return _pHLC; }

            set { _pHLC = value; }
        }

        public float pHQuench
        {
            get { return _pHQuench; }

            set { _pHQuench = value; }
        }

        public float SmoothingTargetChiSquare
        {
            get { return _smoothingTargetChiSquare; }

            set { _smoothingTargetChiSquare = value; }
        }

        public float SmoothingTargetChiSquareRatio
        {
            get { return _smoothingTargetChiSquareRatio; }

            set { _smoothingTargetChiSquareRatio = value; }
        }

        public float TemperatureLabeling
        {
            get { return _temperatureLabeling; }

            set { _temperatureLabeling = value; }
        }

        public float TemperatureLC
        {
            get { return _temperatureLC; }

            set { _temperatureLC = value; }
        }

        public float TemperatureQuench
        {
            get { return _temperatureQuench; }

            set { _temperatureQuench = value; }
        }

        public int NumberProteins
        {
            get { return _numberProteins; }

            set { _numberProteins = value; }
        }		

        public int NumberSimulations
        {
            get { return _numberSimulations; }

            set { _numberSimulations = value; }
        }		

        public int NumberSolutions
        {
            get { return _numberSolutions; }

            set { _numberSolutions = value; }
        }

        public bool HDXModeling
        {
            get { return _hdxModeling; }

            set { _hdxModeling = value; }
        }		

        public bool PeptideDetection
        {
            get { return _peptideDetection; }

            set { _peptideDetection = value; }
        }

        /// <summary>
        /// The setter swaps in the caller's list and the getter returns the live list, so adding a
        /// protein through it changes these parameters directly.
        /// </summary>
        public List<string> SelectedProteins {
            set { _selectedProteins = value; }

            get { return _selectedProteins; }
        }		

        public string ExperimentName {
            set { _experimentName = value; }

            get { return _experimentName; }
        }		

        public string Folder {
            set { _folder = value; }

            get { return _folder; }
        }
    }
}
