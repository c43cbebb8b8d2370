/*
 * Represents one named sequence with its residue string, a weight, a protein number and a list of
 * Modification records. The two constructors differ only in the name: one takes it from the
 * caller, the other uses the empty string.
 */
using System;
using System.Collections.Generic;

namespace AlgorithmsLayer  
{
    [Serializable]
	public class SequenceEntry      
	{
        private List<Modification> _modifications;
        private double _weight;
        private int _proteinNumber;
        private string _name;
        private string _sequence;

        /// <summary>
        /// The name is stored as passed, so a null argument gives a null Name. Every other field
        /// gets the same value as in the parameterless constructor.
        /// </summary>
        public SequenceEntry(string name)
        {
            _weight = 0.0;
            _proteinNumber = 0;
            _name = name;
            _sequence = "";
            _modifications = new List<Modification>();
        }

        public SequenceEntry()
        {
            _weight = 0.0;
            _proteinNumber = 0;
            _name = "";
            _sequence = "";
            _modifications = new List<Modification>();
        }

        /// <summary>
        /// Not computed from Sequence or Modifications; it stays 0.0 until a caller sets it.
        /// </summary>
        public double Weight
        {
            get {return _weight;}
            set {_weight = value;}
        }

        public int ProteinNumber
        {
            get { return _proteinNumber; }
            set { _proteinNumber = value; }
        }

        public string Name
        {
            get {return _name;}
            set {_name = value;}
        }

        public string Sequence
        {
            get {return _sequence;}
            set {_sequence = value;}
        }

        public List<Modification> Modifications
        {
            get {return _modifications;}
            set {_modifications = value;}
        }
    }
}
