/*
 * Wraps an enumerator of raw data points so callers step through SDK data points, passing
 * movement, reset and disposal straight to the inner enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using Mivotor.Torrerix.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.RawData.Collections
{
    internal class DataPointEnumerator : IEnumerator<Interfaces.RawData.IDataPoint>
    {
        private readonly IEnumerator<Mivotor.Torrerix.RawData.DataPoint> m_Adaptee;

        public DataPointEnumerator(IEnumerator<Mivotor.Torrerix.RawData.DataPoint> adaptee)
        {
            m_Adaptee = adaptee;
        }

        /// <summary>
        /// Converts on every read, and is valid only while the inner enumerator is positioned on an
        /// element.
        /// </summary>
        public IDataPoint Current => m_Adaptee.Current.GetSdkWrapper();
        public void Dispose() => m_Adaptee.Dispose();
        object IEnumerator.Current => Current;
        public bool MoveNext() => m_Adaptee.MoveNext();
        public void Reset() => m_Adaptee.Reset(); 
    }
}
