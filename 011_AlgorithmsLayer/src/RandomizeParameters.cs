/*
 * Holds the inputs for a randomize run: an oligonucleotide flag, a report-triplets flag, a name, a
 * sequence, a sequences-stream string and a list of modifications, with non-null defaults set in
 * the constructor.
 */
namespace AlgorithmsLayer
{
    [global::System.Serializable]
    public class RandomizeParameters
    {
        /// <summary>
        /// The field and its property keep the spelling IsOligoNulceotide, and code that refers to
        /// them must use it.
        /// </summary>
        private bool _isOligoNulceotide;

        private bool _reportTriplets;

        private string _name;

        private string _sequence;

        /// <summary>
        /// _sequencesStream is a string, not a stream object, and it starts empty.
        /// </summary>
        private string _sequencesStream;

        private global::System.Collections.Generic.List<Modification> _listModifications;

        public bool IsOligoNulceotide
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._isOligoNulceotide;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._isOligoNulceotide = value;
            }
        }

        public bool ReportTriplets
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return this._reportTriplets;
            }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                this._reportTriplets = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }set
            {
                this._name = value;
            }
        }

        public string Sequence
        {
            get
            {
                return this._sequence;
            }
            set
            {
                this._sequence = value;
            }
        }

        public string SequencesStream
        {
            get
            {
                return this._sequencesStream;
            }
            set
            {
                this._sequencesStream = value;
            }
        }

        /// <summary>
        /// The getter returns the stored list itself, so adding to or removing from the returned
        /// list changes these parameters. The setter swaps in the caller's list, null included,
        /// without copying it.
        /// </summary>
        public global::System.Collections.Generic.List<Modification> Modifications
        {
            get
            {
                return this._listModifications;
            }
            set
            {
                this._listModifications = value;
            }
        }

        /// <summary>
        /// ReportTriplets defaults to true and IsOligoNulceotide to false. The strings start empty,
        /// and Modifications starts as an empty list with capacity 0, so it can be iterated or
        /// added to without a null check.
        /// </summary>
        public RandomizeParameters()
        {
            this._isOligoNulceotide = false;
            this._reportTriplets = true;
            this._name = "";
            this._sequence = "";
            this._sequencesStream = "";
            this._listModifications = new global::System.Collections.Generic.List<Modification>(0);
        }
    }
}
