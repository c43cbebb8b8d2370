/*
 * Wraps one Data instance and presents it as an axis: every property and method forwards to that
 * instance, so reading or writing here changes the same object the Data property returns. Both
 * constructors create the backing object and the Data setter ignores null, so the wrapper always
 * has one to forward to. Lists of these wrappers are held by Coordinates and by the trace arrays'
 * X data.
 */
using System.Collections.Generic;

namespace Brimerel.GamlIO.Library
{
    public class AxisData
    {
        /// <summary>
        /// Backing object for every member below; it is replaced only through the Data setter, so
        /// references taken earlier keep pointing at the old instance.
        /// </summary>
        private Data _data;

        public AxisData()
        {
            _data = new Data();
        }

        public AxisData(GamlByteOrder byteOrder, GamlPrec precision, GamlUnits units, GamlValueOrder valueOrder,
            string label, string linkID, Links links, Parameters parameters, double[] values)
        {
            _data = new Data(byteOrder, precision, units, valueOrder, label, linkID, links, parameters, values);
        }

        public Data Data
        {
            get => _data;
            // A null assignment is ignored, which keeps _data non-null for every forwarding member
            // below.
            set
            {
                if (value != null)
                {
                    _data = value;
                }
            }
        }


        public double[] Values
        {
            get => _data.Values;
            // No null check here: a null array is stored, after which NumValues is 0 and
            // FirstValue, LastValue and the index lookups throw.
            set => _data.Values = value;
        }

        public long NumValues => _data.NumValues;

        public string Label
        {
            get => _data.Label;
            // Null is dropped here and again in Data.Label, so the label can be set to empty but
            // never to null.
            set
            {
                if (value != null)
                {
                    _data.Label = value;
                }
            }
        }

        public GamlUnits Units
        {
            get => _data.Units;
            set => _data.Units = value;
        }

        public GamlPrec Precision
        {
            get => _data.Precision;
            set => _data.Precision = value;
        }

        public GamlByteOrder ByteOrder
        {
            get => _data.ByteOrder;
            set => _data.ByteOrder = value;
        }

        public GamlValueOrder ValueOrder
        {
            get => _data.ValueOrder;
            set => _data.ValueOrder = value;
        }

        public string LinkID
        {
            get => _data.LinkID;
            set
            {
                if (value != null)
                {
                    _data.LinkID = value;
                }
            }
        }

        public Links Links
        {
            get => _data.Links;
            set
            {
                if (value != null)
                {
                    _data.Links = value;
                }
            }
        }

        public Parameters Parameters
        {
            get => _data.Parameters;
            set
            {
                if (value != null)
                {
                    _data.Parameters = value;
                }
            }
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

        public Parameters GetParmsByAlias(string alias)
        {
            // Forwards to Data.GetParametersByAlias; only the name on this side is shortened.
            return _data.GetParametersByAlias(alias);
        }

        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _data.GetParametersByNameOrAlias(nameOrAlias);
        }

        public List<string> GetParametersGroupList => _data.GetParametersGroupList;

        public double FirstValue => _data.FirstValue;

        public double LastValue => _data.LastValue;


        /// <summary>
        /// Returns the position of the value in Values, using a binary search when the values are
        /// ascending and their order is specified, otherwise the nearest-value search; it throws
        /// when there are no values.
        /// </summary>
        public long GetValueIndex(double value)
        {
            return _data.GetValueIndex(value);
        }


        public double GetValueAtIndex(long index)
        {
            return _data.GetValueAtIndex(index);
        }

        /// <summary>
        /// Parses the text through Utils inside Data.SetUnits; the three setters below follow the
        /// same pattern for precision, byte order and value order.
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

        public void SetValueOrder(string order)
        {
            _data.SetValueOrder(order);
        }
    }
}
