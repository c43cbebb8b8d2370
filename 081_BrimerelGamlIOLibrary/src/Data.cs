/*
 * Holds one axis of numeric values together with its storage settings (byte order, precision),
 * units, value order, label, link ID, links and parameters, and answers lookups on those values.
 * The parameterless constructor sets defaults; the other replaces null or blank text with empty
 * strings and null collections with new empty ones, and the setters ignore null, so Label, LinkID,
 * Links and Parameters are never null. Values is the one member that may be null, and the value
 * accessors and index searches throw in that case or when the array is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.GamlIO.Library
{
    public class Data
    {
        private Parameters _parameters;
        private string _label;
        private Links _links;
        private string _linkID;

        public Data()
        {
            ByteOrder = GamlByteOrder.ByteIntel;
            Precision = GamlPrec.PrecFloat32;   // Default for GAML
            Units = GamlUnits.UnitUnknown;
            ValueOrder = GamlValueOrder.ValueUnspecified;
            _label = string.Empty;
            _linkID = string.Empty;
            _links = new Links();
            _parameters = new Parameters();

            // Values starts null, so NumValues is 0 and FirstValue, LastValue, GetValueIndex and
            // GetValueAtIndex throw until an array is assigned.
            Values = null;
        }

        /// <summary>
        /// Data constructor that is used to create a Data object from GamlData.AxisData values.
        /// </summary>
        public Data(GamlByteOrder byteOrder, GamlPrec precision, GamlUnits units, GamlValueOrder valueOrder,
            string label, string linkID, Links links, Parameters parameters, double[] values)
        {
            ByteOrder = byteOrder;
            Precision = precision;
            Units = units;
            ValueOrder = valueOrder;
            // Whitespace-only text counts as blank: a label of "  " becomes an empty string.
            _label = !string.IsNullOrWhiteSpace(label) ? label : string.Empty;
            _linkID = !string.IsNullOrWhiteSpace(linkID) ? linkID : string.Empty;
            _links = links ?? new Links();
            _parameters = parameters ?? new Parameters();
            // The caller's array reference is stored, not copied, so later changes to that array
            // show through Values.
            Values = values;
        }

        /// <summary>
        /// Number of values in the Values array.
        /// </summary>
        /// <returns>Number of values in the Values array.</returns>
        public long NumValues => Values?.Length ?? 0;

        public string Label
        {
            get => _label;
            set
            {
                if (value != null)
                {
                    _label = value;
                }
            }
        }

        /// <summary>
        /// First Value in the Values array
        /// </summary>
        public double FirstValue
        {
            get
            {
                // Throws a plain Exception instead of returning a default when Values is null or
                // empty; LastValue below follows the same rule.
                if (Values != null && Values.Length > 0)
                {
                    return Values[0];
                }
                else
                {
                    throw new Exception("FirstValue: No values in array");
                }
            }
        }

        public double LastValue
        {
            get
            {
                if (Values != null && Values.Length > 0)
                {
                    return Values[Values.Length - 1];
                }
                else
                {
                    throw new Exception("LastValue: No values in array");
                }
            }
        }

        public GamlUnits Units { get; set; }

        public double[] Values { get; set; }

        public GamlPrec Precision { get; set; }

        public GamlByteOrder ByteOrder { get; set; }

        public Parameters Parameters
        {
            get => _parameters;
            set
            {
                if (value != null)
                {
                    _parameters = value;
                }
            }
        }

        public GamlValueOrder ValueOrder { get; set; }

        /// <summary>
        /// This is a read-only property that determines whether the value in the Values array are ordered from low to high or high to low.
        /// </summary>
        public GamlDataValuesHiLoOrder ValuesHiLoOrder
        {
            get
            {
                // Compares only the first and last elements, so interior values do not affect the
                // result: {5, 3, 1} gives HiToLow, {1, 1} gives LowToHigh because equal ends count
                // as ascending, and a single value or no values gives Unknown.
                if (Values != null && Values.Length > 0)
                {
                    if (Values.Length >= 2)
                    {
                        if (FirstValue > LastValue)
                        {
                            return GamlDataValuesHiLoOrder.HiToLow;
                        }
                        else
                        {
                            return GamlDataValuesHiLoOrder.LowToHigh; 
                        }
                    }
                    else
                    {
                        return GamlDataValuesHiLoOrder.Unknown;
                    }
                }
                else
                {
                    return GamlDataValuesHiLoOrder.Unknown;
                }
            }
        }

        public string LinkID
        {
            get => _linkID;
            set
            {
                if (value != null)
                {
                    _linkID = value;
                }
            }
        }

        public Links Links
        {
            get => _links;
            set
            {
                if (value != null)
                {
                    _links = value;
                }
            }
        }

        /// <summary>
        /// Add a link to the links element of the AxisData object.
        /// </summary>
        /// <param name="linkRef">String containing the links value.</param>
        public void AddLinkRef(string linkRef)
        {
            // Null or blank references are skipped. A reference equal to Utils.NmrFidLinkStr,
            // ignoring case, is stored as an Imaginary link; every other reference becomes an
            // MsOrPda link.
            if (!string.IsNullOrWhiteSpace(linkRef))
            {
                _links.AddNew(string.Compare(linkRef, Utils.NmrFidLinkStr, StringComparison.OrdinalIgnoreCase) == 0 ? 
                    new Link(linkRef, GamlLinksType.Imaginary) : new Link(linkRef, GamlLinksType.MsOrPda));
            }
        }

        public void AddParameter(Parameter parm)
        {
            if (parm != null)
            {
                _parameters.AddNew(parm);
            }
        }

        /// <summary>
        /// Passes the arguments straight to Parameters.AddNew, without the null check the Parameter
        /// overload above applies.
        /// </summary>
        public void AddParameter(string name, string value, string group, string label, string alias)
        {
            _parameters.AddNew(name, value, group, label, alias);
        }

        public Parameters GetParametersByGroup(string group)
        {
            return _parameters.ByGroup(group);
        } 

        public Parameters GetParametersByName(string name)
        {
            return _parameters.ByName(name);
        }

        public Parameters GetParametersByAlias(string alias)
        {
            return _parameters.ByAlias(alias);
        }

        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _parameters.ByNameOrAlias(nameOrAlias);
        }

        public List<string> GetParametersGroupList => _parameters.GroupList;

        public long GetValueIndex(double value)
        {
            // The -1 start also stands for a binary search that was not tried, which sends that
            // case to the fallback below.
            long index = -1; // -1 means value is outside the range of the data, but out-of-range calculated value can be used.

            if (Values != null && Values.Length > 0)
            {
                GamlDataValuesHiLoOrder hiLoOrder = ValuesHiLoOrder;
                // Binary search is attempted only when the ends show ascending order and
                // ValueOrder is not ValueUnspecified; for Values {1, 2, 3} and value 2 it returns
                // 1.
                if (hiLoOrder == GamlDataValuesHiLoOrder.LowToHigh && 
                    ValueOrder != GamlValueOrder.ValueUnspecified)
                {
                    List<double> valuesList = Values.ToList();
                    index = valuesList.BinarySearch(value); // If value is within range of the data, binary search is efficient.
                }

                // List.BinarySearch returns the bitwise complement of the insertion point when
                // there is no exact match: value 2.5 in {1, 2, 3} gives ~2, that is -3, so the
                // nearest-value search in Utils runs instead.
                if (index < 0) // Value passed outside range of values caused BinarySearch to return index less than zero. 
                    // Either that or values were unordered in Values array.
                {
                    index = Utils.FindIndexClosestToValue(Values, value);
                }
            }
            else
            {
                throw new Exception("GetValueAtIndex: There are no values in the Data object");
            }

            return index;
        }

        public double GetValueAtIndex(long index)
        {
            if (Values != null && Values.Length > 0)
            {
                // With 3 values, index 3 or higher throws an Exception whose message gives both
                // the length and the index.
                if (Values.Length > index)
                {
                    return Values[index];
                }
                else
                {
                    throw new Exception($"GetValueAtIndex: The value of index parameter is not valid, the array has {Values.Length} values, the index parameter is: {index}");
                }
            }
            else
            {
                throw new Exception("GetValueAtIndex: There are no values in the Data object");
            }
        }

        public void SetUnits(string units)
        {
            // The text is mapped to an enum value by Utils; the three setters below do the same
            // for precision, byte order and value order.
            Units = Utils.GetUnitFromStr(units);
        }

        public void SetPrecision(string precision)
        {
            Precision = Utils.GetPrecisionFromStr(precision);
        }

        public void SetByteOrder(string byteOrder)
        {
            ByteOrder = Utils.GetByteOrderFromStr(byteOrder);
        }

        public void SetValueOrder(string order)
        {
            ValueOrder = Utils.GetValueOrderFromStr(order);
        }
    }
}
