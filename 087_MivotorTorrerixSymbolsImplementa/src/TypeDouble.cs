/*
 * Abstract base for floating-point symbol types. It holds limits, unit, display digits, named
 * values and a legal value set, all filled from a symbol's XML node by Deserialize. Setters and
 * AddNamedValue throw, so this state is only changed by deserializing. ToString renders the range
 * for display and prefers a named value's name over the number for each limit. Parsing, formatting
 * of single values and limit checks are left to subclasses.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Abstract base class for double type symbols within the client.
    /// </summary>
    public abstract class TypeDouble : Type, ITypeDouble
    {
        /// <summary>
        /// Filled only by Deserialize; also exposed as NamedDoubles.
        /// </summary>
        private NamedDoubleList _namedValues = new NamedDoubleList();
        /// <summary>
        /// Null when the Min or Max attribute is absent or not a number; ToString then leaves that
        /// side of the range empty.
        /// </summary>
        private System.Nullable<double> _min;
        private System.Nullable<double> _max;
        /// <summary>
        /// ToArray returns null until Deserialize runs.
        /// </summary>
        private ValueSetDouble _legalValues = new ValueSetDouble();
        /// <summary>
        /// Cast from a parsed double, so a Digits attribute of "2.9" becomes 2; a missing attribute
        /// gives 0.
        /// </summary>
        private int _digits;
        private string _unit;

        public abstract System.Nullable<double> Parse(string parseString, SymbolParseFlags flags);
        public abstract bool TryParse(string parseString, out Nullable<double> result, SymbolParseFlags flags, out string errorMessage);
        public abstract string ToString(double value);
        public abstract bool CheckLimits(double value, out string errorMessage);

        protected TypeDouble()
        {
        }

        #region ITypeDouble Members

        public System.Nullable<double> Minimum
        {
            get
            {
                return _min;
            }
            set
            {
                throw new System.Exception("This operation is not available in client context.");
            }
        }

        public System.Nullable<double> Maximum
        {
            get
            {
                return _max;
            }
            set
            {
                throw new System.Exception("This operation is not available in client context.");
            }
        }

        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                throw new System.Exception("This operation is not available in client context.");
            }
        }

        public INamedDoubleList NamedValues
        {
            get
            {
                return _namedValues;
            }
        }

        /// <summary>
        /// Returns the value set's own array rather than a copy, and null before Deserialize.
        /// </summary>
        public double[] LegalValues
        {
            get
            {
                return (_legalValues.ToArray());
            }
            set
            {
                throw new System.Exception("This operation is not available in client context.");
            }
        }

        /// <summary>
        /// Mirrors NamedValuesOnly, so legal values are enforced exactly when the Type attribute is
        /// enum.
        /// </summary>
        public bool EnforceLegalValues
        {
            get
            {
                return (NamedValuesOnly);
            }
            set
            {
                OperationNotAvailable();
            }
        }

        /// <summary>
        /// Number of digits after the comma allowed to display.
        /// Valid values: 0...n
        /// </summary>
        public int Digits
        {
            get
            {
                return _digits;
            }
            set
            {
                throw new System.Exception("This operation is not available in client context.");
            }
        }

        public INamedDouble AddNamedValue(string name, double value)
        {
            throw new System.Exception("This operation is not available in client context.");
        }

        public override System.Type DataType
        {
            get
            {
                return typeof(Double);
            }
        }

        public override int DataTypeSize
        {
            get
            {
                return 8;
            }
        }

        #endregion

        /// <summary>
        /// The base runs first to set NamedValuesOnly from the Type attribute. Named values and
        /// legal values then come from the Enum-Value and Value-Set children, and the limits,
        /// digits and unit come from attributes. A repeated call appends named values again but
        /// replaces the legal set.
        /// </summary>
        public override void Deserialize(XmlNode node)
        {
            base.Deserialize(node);

            _namedValues.Deserialize(node);
            _legalValues.Deserialize(node);
            _min = SerializationHelper.GetDoubleAttribute(node, "Min");
            _max = SerializationHelper.GetDoubleAttribute(node, "Max");
            double value;
            SerializationHelper.GetDoubleAttribute(node, "Digits", out value);
            _digits = (int)value;
            // A missing Unit gives "", which ToString treats as no unit.
            SerializationHelper.GetStringAttribute(node, "Unit", out _unit);
        }

        public override string ToString()
        {
            // The current culture's format is cloned because it may be read-only, and
            // NumberDecimalDigits must be set for the N format below.
            NumberFormatInfo nfo = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
            nfo.NumberDecimalDigits = Digits;

            string minAsString = "";
            if (Minimum.HasValue)
            {
                // A limit equal to a named value shows that name. Otherwise the N format adds
                // group separators and Digits decimals, so 1000 with Digits 1 under en-US gives
                // 1,000.0.
                INamedDouble name = _namedValues.Find(Minimum.Value);
                if (null != name)
                {
                    minAsString = name.Name;
                }
                else
                {
                    minAsString = Minimum.Value.ToString("N", nfo);
                }
            }

            string maxAsString = "";
            if (Maximum.HasValue)
            {
                 INamedDouble name = _namedValues.Find(Maximum.Value);
                 if (null != name)
                 {
                     maxAsString = name.Name;
                 }
                 else
                 {
                     maxAsString = Maximum.Value.ToString("N", nfo);
                 }
            }

            StringBuilder result = new StringBuilder();
            // With Min 0, Max 100.5, Digits 1, unit ml and no named values, en-US output is
            // [0.0...100.5 ml]. An absent Min leaves its side empty, as in [...100.5 ml].
            result.AppendFormat("[{0}...{1}", minAsString, maxAsString);
            if (!string.IsNullOrEmpty(Unit))
            {
                result.AppendFormat(" {0}", Unit);
            }
            result.Append("]");
            return (result.ToString());
        }

        #region INamedDoubleList Members

        public INamedDoubleList NamedDoubles
        {
            get
            {
                return _namedValues;
            }
        }

        #endregion
    }
}
