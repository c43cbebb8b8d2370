/*
 * Integer counterpart of the named double values. NamedInt holds one name and value, filled by its
 * checked constructor or from the Name and Value attributes of an Enum-Value element. NamedIntList
 * gathers every Enum-Value child of a symbol node in document order. Name lookups ignore case and
 * value lookups compare exactly; both return the first match or null.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    public class NamedInt : INamedInt, ISerializableSymbol
    {
        private string _name;
        private int _value;

        /// <summary>
        /// Used by Deserialize; the name is empty and the value 0 until attributes are read.
        /// </summary>
        public NamedInt()
        {
            _name = "";
        }

        public NamedInt(string name, int lValue)
        {
             NamedValue.CheckNamedValue(name);
            this._name = name;
            this._value = lValue;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }
        }

        public void Deserialize(XmlNode node)
        {
            SerializationHelper.GetStringAttribute(node, "Name", out this._name);
            // Values go through SerializationHelper's integer parse, so "5.0" and "1E2" are read
            // as 5 and 100, while "5.5" fails and leaves 0.
            SerializationHelper.GetIntAttribute(node, "Value", out this._value);
        }
    }

    public class NamedIntList : List<INamedInt>, INamedIntList, ISerializableSymbol
    {
        public void Deserialize(XmlNode node)
        {
            // Each call appends, so deserializing the same list twice doubles its entries.
            XmlNodeList valueNodes = node.SelectNodes("Enum-Value");
            foreach (XmlNode child in valueNodes)
            {
                NamedInt value = new NamedInt();
                value.Deserialize(child);
                Add(value);
            }
        }

        #region INamedIntList Members
        int INamedIntList.Count { get { return this.Count; } }
        /// <summary>
        /// Unlike Find, an unknown name throws; the key is not trimmed.
        /// </summary>
        INamedInt INamedIntList.this[string index]
        {
            get
            {
                INamedInt value = Find(index);
                if (value == null)
                {
                    throw new System.Exception("Name not found in the collection of named values");
                }
                else
                {
                    return value;
                }
            }
        }

        INamedInt INamedIntList.this[int index]
        {
            get { return base[index]; }
        }

        public INamedInt Find(string name)
        {
            foreach (INamedInt namedValueObject in this)
            {
                if (name.Equals(namedValueObject.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return namedValueObject;
                }
            }
            return null;
        }

        /// <summary>
        /// TypeInt.ToString uses this so that a limit such as 0 can be shown by its name.
        /// </summary>
        public INamedInt Find(int value)
        {
            foreach (NamedInt namedValueObject in this)
            {
                if (value == namedValueObject.Value)
                {
                    return namedValueObject;
                }
            }
            return null;
        }

        public INamedInt[] ToIntArray()
        {
            INamedInt[] namedValueArray = new INamedInt[this.Count];
            int i = 0;
            foreach (NamedInt namedValueObject in this)
            {
                namedValueArray[i++] = namedValueObject;
            }
            return (namedValueArray);
        }

        #endregion

        #region IEnumerable<INamedInt> Members

        IEnumerator<INamedInt> IEnumerable<INamedInt>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
