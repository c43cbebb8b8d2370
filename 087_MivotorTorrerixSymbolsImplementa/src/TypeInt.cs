/*
 * Abstract base for integer symbol types. Like the floating-point base, it is filled from an XML
 * symbol node and exposes limits, unit, named values and a legal value set, and every setter
 * throws. It also records whether the Type attribute marks the symbol as bool. ToString renders
 * the range and uses names for limits that match a named value. Parsing and limit checks belong to
 * subclasses.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Abstract base class for int type symbols within the client.
    /// </summary>
    public abstract class TypeInt : Type, ITypeInt
    {
        private NamedIntList _namedValues = new NamedIntList();

        private System.Nullable<int> _min;
        private System.Nullable<int> _max;

        private ValueSetInt _legalValues = new ValueSetInt();

        private string _unit;

        /// <summary>
        /// True only when the Type attribute is exactly "bool".
        /// </summary>
        private bool _isBool;

        public abstract System.Nullable<int> Parse(string parseString, SymbolParseFlags flags);
        public abstract bool TryParse(string parseString, out System.Nullable<int> result, SymbolParseFlags flags, out string errorMessage);
        public abstract string ToString(int value);
        public abstract bool CheckLimits(int value, out string errorMessage);

        protected TypeInt()
        {
        }

        #region ITypeInt Members

        public System.Nullable<int> Minimum
        {
            get
            {
                return _min;
            }
            set
            {
                OperationNotAvailable();
            }
        }

        public System.Nullable<int> Maximum
        {
            get
            {
                return _max;
            }
            set
            {
                OperationNotAvailable();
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
                OperationNotAvailable();
            }
        }

        public INamedIntList NamedValues
        {
            get
            {
                return _namedValues;
            }
        }

        public int[] LegalValues
        {
            get
            {
                return (_legalValues.ToArray());
            }
            set
            {
                OperationNotAvailable();
            }
        }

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
        /// Always throws inside OperationNotAvailable, so the return is never reached.
        /// </summary>
        public INamedInt AddNamedValue(string name, int value)
        {
            OperationNotAvailable();
            return null;
        }

        public bool Boolean
        {
            get
            {
                return (_isBool);
            }
        }

        #endregion

        public override System.Type DataType
        {
            get
            {
                return typeof(int);
            }
        }

        public override int DataTypeSize
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Runs the base first for NamedValuesOnly, then reads the Type attribute again for the
        /// bool flag. A missing Type gives "", so both flags stay false. Named values append on
        /// repeat calls, while the legal set is replaced.
        /// </summary>
        public override void Deserialize(XmlNode node)
        {
            base.Deserialize(node);
            _namedValues.Deserialize(node);
            _legalValues.Deserialize(node);
            string typeAttr;
            SerializationHelper.GetStringAttribute(node, XmlAttr.Type, out typeAttr);
            _isBool = (typeAttr.Equals(XmlAttrVal.Bool, StringComparison.Ordinal));
            // The nullable readers keep an absent or non-integer limit null, distinct from a limit
            // of 0; "10.0" is accepted as 10.
            _min = SerializationHelper.GetIntAttribute(node, "Min");
            _max = SerializationHelper.GetIntAttribute(node, "Max");
            SerializationHelper.GetStringAttribute(node, "Unit", out _unit);
        }

        /// <summary>
        /// With Min 0 named Off, Max 10 and unit s, this gives [Off...10 s]; with no Min it gives
        /// [...10 s].
        /// </summary>
        public override string ToString()
        {
            // Named values?
            string minAsString = "";
            if (Minimum.HasValue)
            {
                INamedInt name = _namedValues.Find(Minimum.Value);
                if (null != name)
                {
                    minAsString = name.Name;
                }
                else
                {
                    // Formats the held int with the current culture and no group separators,
                    // unlike the N format used for doubles.
                    minAsString = Minimum.ToString();
                }
            }

            // Named values?
            string maxAsString = "";
            if (Maximum.HasValue)
            {
                INamedInt name = _namedValues.Find(Maximum.Value);
                if (null != name)
                {
                    maxAsString = name.Name;
                }
                else
                {
                    maxAsString = Maximum.ToString();
                }
            }

            StringBuilder result = new StringBuilder();
            result.AppendFormat("[{0}...{1}", minAsString, maxAsString);
            if (!string.IsNullOrEmpty(Unit))
            {
                result.AppendFormat(" {0}", Unit);
            }
            result.Append("]");
            return (result.ToString());
        }


        #region INamedIntList Members

        public INamedIntList NamedIntegers
        {
            get
            {
                return (_namedValues);
            }
        }

        #endregion
    }
}
