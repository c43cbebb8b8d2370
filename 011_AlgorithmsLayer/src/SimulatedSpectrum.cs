/*
 * Pairs a sequence string with a list of IonGroup entries, both starting empty. The Ions getter
 * returns the stored list itself, so callers can add ions in place.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class SimulatedSpectrum      
	{
        private List<IonGroup> _ionsList;
        private string _sequence;

        public SimulatedSpectrum()
        {
            _sequence = "";
            _ionsList = new List<IonGroup>();
        }

        public string Sequence
        {
            get {return _sequence;}
            set {_sequence = value;}
        }

        public List<IonGroup> Ions
        {
            get {return _ionsList;}
            set {_ionsList = value;}
        }
    }
}
