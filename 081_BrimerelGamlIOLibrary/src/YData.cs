/*
 * Presents Y axis data as a facade over one Data instance: every property and method forwards to
 * it, and YData keeps no values of its own. Replacing the Data property swaps everything the other
 * members read and write at once. Label and Parameters filter out null before forwarding, but
 * Values, Units, Precision and ByteOrder pass their values straight through.
 */
using System.Collections.Generic;

namespace Brimerel.GamlIO.Library
{
    public class YData
    {
        // Construction
        public YData()
        { }

        // Fields
        private Data _data = new Data();

        /// <summary>
        /// The setter stores any value, null included, and every other member reads through the
        /// stored instance.
        /// </summary>
        public Data Data
        {
            get { return _data; }
            set { _data = value; }
        }

        #region "Values attribute"
        public double[] Values
        {
            get { return _data.Values; }
            set { _data.Values = value; }
        }

        public long NumValues
        {
            get { return _data.NumValues; }
        }
        #endregion

        #region "Label attribue"
        public string Label
        {
            get { return _data.Label; }
            // A null label is ignored and the previous label is kept, but empty strings still pass
            // through.
            set { if (value != null) _data.Label = value; }
        }
        #endregion

        #region "Units attribue"
        public GamlUnits Units
        {
            get { return _data.Units; }
            set { _data.Units = value; }
        }
        #endregion

        #region "Precision attribue"
        public GamlPrec Precision
        {
            get { return _data.Precision; }
            set { _data.Precision = value; }
        }
        #endregion

        #region "ByteOrder attribute"
        public GamlByteOrder ByteOrder
        {
            get { return _data.ByteOrder; }
            set { _data.ByteOrder = value; }
        }
        #endregion

        #region "Parameters attribute"
        public Parameters Parameters
        {
            get { return _data.Parameters; }
            // Null is ignored, so the current Parameters object stays in place.
            set { if (value != null) _data.Parameters = value; }
        }

        public void AddParameter(string name, string value, string group, string label, string alias)
        {
            _data.AddParameter(name, value, group, label, alias);
        }

        public Parameters GetParametersByGroup(string group)
        {
            return _data.GetParametersByGroup(group);
        }

        public Parameters GetParametersByName(string name)
        {
            return _data.GetParametersByName(name);
        }

        public Parameters GetParametersByAlias(string alias)
        {
            return _data.GetParametersByAlias(alias);
        }

        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _data.GetParametersByNameOrAlias(nameOrAlias);
        }

        /// <summary>
        /// A property despite its Get name; it returns whatever list Data provides.
        /// </summary>
        public List<string> GetParametersGroupList
        {
            get { return _data.GetParametersGroupList; }
        }
        #endregion

        /// <summary>
        /// The index is a long to match NumValues, and out-of-range handling is left to Data.
        /// </summary>
        public double GetValueAtIndex(long index)
        {
            return _data.GetValueAtIndex(index);
        }

        /// <summary>
        /// SetUnits, SetPrecision and SetByteOrder pass text to Data, as counterparts of the typed
        /// properties above.
        /// </summary>
        public void SetUnits(string units)
        {
            _data.SetUnits(units);
        }

        public void SetPrecision(string precision)
        {
            _data.SetPrecision(precision);
        }

        public void SetByteOrder(string byteOrder)
        {
            _data.SetByteOrder(byteOrder);
        }
    }
}
