/*
 * Integer twin of the legal double value set: the Value attribute of each Value-Set child fills
 * one array slot, in document order.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Implements a set of legal int values.
    /// </summary>
    internal class ValueSetInt : IEnumerable, ISerializableSymbol
    {
        private int[] _values;

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Throws before Deserialize. Afterwards an empty array is valid when there are no
            // Value-Set children.
            if (_values == null)
            {
                throw new System.Exception("ValueSetInt not initialized. Cannot provide an enumerator");
            }
            return (_values.GetEnumerator());
        }

        #endregion

        #region ISerializableSymbol Members

        public void Deserialize(XmlNode node)
        {
            XmlNodeList valueNodes = node.SelectNodes("Value-Set");
            _values = new int[valueNodes.Count];
            int i = 0;
            foreach (XmlNode child in valueNodes)
            {
                // Whole-number parsing applies, so "3.0" stores 3, while "3.5" fails and stores 0.
                SerializationHelper.GetIntAttribute(child, XmlAttr.ValueSetValue, out _values[i++]);
            }
        }

        #endregion

        public int[] ToArray()
        {
            return (_values);
        }
    }
}
