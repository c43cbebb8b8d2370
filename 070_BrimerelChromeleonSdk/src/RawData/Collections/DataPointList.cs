/*
 * Wraps an underlying data point list so it can be used through the SDK's read-only data point
 * list interface. Count and both index searches pass straight through to the wrapped list.
 * Indexing and enumeration turn each underlying point into its SDK wrapper: the indexer does this
 * on each read, and enumeration does it through a DataPointEnumerator built around the wrapped
 * list's enumerator.
 */
namespace Brimerel.Torrerix.Sdk.RawData.Collections
{
    using System.Collections;
    using System.Collections.Generic;
    using Brimerel.Torrerix.Sdk.Utilities;
    using Adaptee = Mivotor.Torrerix.RawData.IDataPointList;
    using Interfaces = Brimerel.Torrerix.Sdk.Interfaces.RawData;
    using Utilities = Brimerel.Torrerix.Sdk.Utilities;
    using Common = Brimerel.Torrerix.Sdk.Common;
    using TorrerixAdaptee = Mivotor.Torrerix.RawData.DataPoint;

    internal class DataPointList : Common.AdapterItem<Adaptee>, Interfaces.Collections.IDataPointList
    {
        #region Constructors & Destructor

        public DataPointList(Adaptee adaptee)
            :base(adaptee)
        {
        }

        #endregion

        #region Interfaces.Collections.IDataPointList implementation

        public int Count
        {
            get { return Adaptee.Count; }
        }

        /// <summary>
        /// The index comes from the wrapped list unchanged, including whatever it returns when no
        /// point qualifies.
        /// </summary>
        public int IndexAtOrAfter(double x)
        {
            return Adaptee.IndexAtOrAfter(x);
        }

        public int IndexAtOrBefore(double x)
        {
            return Adaptee.IndexAtOrBefore(x);
        }

        public Interfaces.IDataPoint this[int index]
        {
            get
            {
                // GetSdkWrapper is called on every read. An index out of range is handled by the
                // wrapped list, not here.
                return Adaptee[index].GetSdkWrapper();
            }
        }

        #endregion

        #region IEnumerable Implementation

        public IEnumerator<Interfaces.IDataPoint> GetEnumerator()
        {
            return new DataPointEnumerator(Adaptee.GetEnumerator());
        }

        /// <summary>
        /// The non-generic enumerator delegates to the generic one, so both give the same wrapped
        /// items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
