/*
 * Holds the legal double values of a symbol. They are read from the Value attribute of each
 * Value-Set child in document order and handed out as an array or an enumerator.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Implements a set of legal double values.
    /// </summary>
    internal class ValueSetDouble : IEnumerable, ISerializableSymbol
    {
        private double[] _values;

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Throws until Deserialize has run at least once.
            if (_values == null)
            {
                throw new System.Exception("ValueSetDouble not initialized. Cannot provide an enumerator");
            }
            return (_values.GetEnumerator());
        }

        #endregion

        #region ISerializableSymbol Members

        public void Deserialize(XmlNode node)
        {
            XmlNodeList valueNodes = node.SelectNodes("Value-Set");
            // The array is replaced on each call. A child whose Value is missing or not a number
            // stores 0 in its slot.
            _values = new double[valueNodes.Count];
            int i = 0;
            foreach (XmlNode child in valueNodes)
            {
                SerializationHelper.GetDoubleAttribute(child, XmlAttr.ValueSetValue, out _values[i++]);
            }
        }

        #endregion

        public double[] ToArray()
        {
            return (_values);
        }
    }
}
