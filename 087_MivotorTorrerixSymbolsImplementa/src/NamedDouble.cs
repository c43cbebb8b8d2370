/*
 * Maps names to double values for a symbol type. Each NamedDouble is filled either through its
 * checked constructor or by Deserialize, which reads the Name and Value attributes of one
 * Enum-Value element. NamedDoubleList collects one entry per Enum-Value child of a symbol node, in
 * document order. Lookups scan the list linearly and return the first match, so with duplicate
 * names or values only the earliest entry is ever found.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    public class NamedDouble : INamedDouble, ISerializableSymbol
    {
        private string _name;
        private double _value;

        public NamedDouble(string name, double dValue)
        {
            NamedValue.CheckNamedValue(name);
            this._name = name;
            this._value = dValue;
        }

        /// <summary>
        /// Parameterless form used by Deserialize; the name starts empty and the value 0 until
        /// attributes are read.
        /// </summary>
        public NamedDouble()
        {
            _name = "";
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public double Value
        {
            get
            {
                return _value;
            }
        }

        public void Deserialize(XmlNode node)
        {
            // Names read from XML skip the character check that the other constructor applies. A
            // missing Name leaves the name empty, and a missing or unparsable Value leaves 0.
            SerializationHelper.GetStringAttribute(node, "Name", out this._name);
            SerializationHelper.GetDoubleAttribute(node, "Value", out this._value);
        }
    }

    public class NamedDoubleList : List<INamedDouble>, INamedDoubleList, ISerializableSymbol
    {
        public void Deserialize(XmlNode node)
        {
            // Only direct Enum-Value children are selected, and entries are appended, so calling
            // this twice on the same list duplicates every entry.
            XmlNodeList xmlNodeList = node.SelectNodes("Enum-Value");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                NamedDouble nameValue = new NamedDouble();
                nameValue.Deserialize(xmlNode);
                Add(nameValue);
            }
        }

        /// <summary>
        /// Spaces are trimmed before the case-insensitive lookup, so " low " matches an entry named
        /// "Low". With no match, value is 0 and false is returned. valueName must not be null.
        /// </summary>
        public bool TryParse(string valueName, out double value)
        {
            valueName = valueName.Trim();
            INamedDouble nameValue = Find(valueName);
            if (nameValue == null)
            {
                value = 0;
                return false;
            }

            value = nameValue.Value;
            return true;
        }

        /// <summary>
        /// Same trimmed, case-insensitive lookup as TryParse, but a missing name throws instead of
        /// returning false.
        /// </summary>
        public double Parse(string valueName)
        {
            valueName = valueName.Trim();
            INamedDouble nameValue = Find(valueName);
            if (nameValue == null)
            {
                throw new Exception("Failed to parse the named value list for ITypeDouble");
            }

            return nameValue.Value;
        }

        #region INamedDoubleList Members

        int INamedDoubleList.Count
        {
            get
            {
                return this.Count;
            }
        }

        /// <summary>
        /// Name lookup without trimming; unlike Find, an unknown name throws rather than returning
        /// null.
        /// </summary>
        INamedDouble INamedDoubleList.this[string index]
        {
            get
            {
                INamedDouble value = Find(index);
                if (value == null)
                {
                    throw new Exception("Name not found in the collection of named values");
                }
                else
                {
                    return value;
                }
            }
        }

        INamedDouble INamedDoubleList.this[int index]
        {
            get
            {
                return base[index];
            }
        }

        public INamedDouble Find(string name)
        {
            foreach (NamedDouble value in this)
            {
                if (name.Equals(value.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses exact floating-point equality, so 0.1 + 0.2 does not match an entry of 0.3.
        /// TypeDouble.ToString uses this to show a limit by name.
        /// </summary>
        public INamedDouble Find(double val)
        {
            foreach (NamedDouble namedValueObject in this)
            {
                if (val == namedValueObject.Value)
                {
                    return namedValueObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new array in list order; the entries themselves are shared with the list.
        /// </summary>
        public INamedDouble[] ToDoubleArray()
        {
            INamedDouble[] namedValueArray = new INamedDouble[this.Count];
            int i = 0;
            foreach (NamedDouble namedValueObject in this)
            {
                namedValueArray[i++] = namedValueObject;
            }
            return (namedValueArray);
        }

        #endregion
        #region IEnumerable<INamedDouble> Members

        IEnumerator<INamedDouble> IEnumerable<INamedDouble>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
