/*
 * Describes one target for identification: an identification string, a comment, a charge, peptide
 * and precursor masses, a precursor intensity, and a retention time with start and end times. The
 * masses and intensity are doubles, while the three times are floats. Every field starts at zero
 * or the empty string.
 */
using System;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class TargetedIdentification      
	{
        private double _peptideMass;
        private double _precursorMass;
        private double _precusorIntensity;
        private float _retentionTime;
        private float _startTime;
        private float _endTime;
        private int _charge;
        private string _comment;
        private string _identification;

        public TargetedIdentification()
        {
            _charge = 0;
            _peptideMass = 0.0;
            _precusorIntensity = 0.0;
            _precursorMass = 0.0;
            _retentionTime = 0.0F;
            _startTime = 0.0F;
            _endTime = 0.0F;
            _comment = "";
            _identification = "";
        }

        public double PeptideMass
        {
            get {return _peptideMass;}  
            set {_peptideMass = value;}
        }

        public double PrecursorMass
        {
            get {return _precursorMass;}
            set {_precursorMass = value;}
        }

        /// <summary>
        /// Exposes _precusorIntensity under the name PrecursorItensity.
        /// </summary>
        public double PrecursorItensity
        {
            get {return _precusorIntensity;}
            set {_precusorIntensity = value;}
        }

        public float RetentionTime
        {
            get {return _retentionTime;}
            set {_retentionTime = value;}
        }

        /// <summary>
        /// StartTime and EndTime are stored independently of RetentionTime; nothing here requires
        /// StartTime ≤ RetentionTime ≤ EndTime.
        /// </summary>
        public float StartTime
        {
            get {return _startTime;}
            set {_startTime = value;}
        }

        public float EndTime
        {
            get {return _endTime;}
            set {_endTime = value;}
        }

        /// <summary>
        /// Starts at 0 and is not checked, so zero or negative charges are stored as given.
        /// </summary>
        public int Charge
        {
            get {return _charge;}
            set {_charge = value;}
        }

        public string Comment
        {
            get {return _comment;}
            set {_comment = value;}
        }

        public string Identification
        {
            get {return _identification;}
            set {_identification = value;}
        }
    }
}
