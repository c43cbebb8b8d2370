/*
 * Holds an ordered list of AxisData entries behind an enumerable collection that avoids throwing.
 * Out-of-range reads return null, while out-of-range removes and null adds do nothing. The AddNew
 * overloads that build an entry also return it, so the caller can fill it in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.GamlIO.Library
{
    public class XData : IEnumerable<AxisData>
    {
        private readonly List<AxisData> _axisDataList = new List<AxisData>();

        /// <summary>
        /// Yields entries in insertion order; changing the list mid-enumeration makes the List
        /// enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<AxisData> GetEnumerator()
        {
            return _axisDataList.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public long Count
        {
            get { return _axisDataList.Count; }
        }

        public AxisData this[int index]
        {
            get
            {
                // With 2 entries, indexes 0 and 1 return entries, while -1 and 2 return null, so
                // check the result for null.
                if (index >= 0 && _axisDataList.Count > 0 && index < _axisDataList.Count)
                    return _axisDataList[index];
                return null;
            }
        }

        public AxisData AddNew()
        {
            AxisData axisData = new AxisData();
            _axisDataList.Add(axisData);
            return axisData;
        }

        public AxisData AddNew(
          GamlByteOrder byteOrder,
          GamlPrec precision,
          GamlUnits units,
          GamlValueOrder valueOrder,
          string label,
          string linkID,
          Links links,
          Parameters parameters,
          double[] values)
        {
            AxisData axisData = new AxisData(byteOrder, precision, units, valueOrder, label, linkID, links, parameters, values);
            _axisDataList.Add(axisData);
            return axisData;
        }

        public void AddNew(AxisData axisData)
        {
            // A null argument is skipped, and Count stays the same.
            if (axisData != null)
                _axisDataList.Add(axisData);
        }

        public void RemoveAt(int index)
        {
            // A valid removal shifts later entries down one place, so indexes held by callers can
            // go stale.
            if (index >= 0 && _axisDataList.Count > 0 && index < _axisDataList.Count)
                _axisDataList.RemoveAt(index);
        }

        public void Clear()
        {
            _axisDataList.Clear();
        }
    }
}
