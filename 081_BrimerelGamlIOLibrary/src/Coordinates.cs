/*
 * Keeps an ordered list of axis objects and lets callers enumerate it, add entries and remove them
 * by position. Out-of-range positions never throw: the indexer returns null and RemoveAt does
 * nothing, so callers must check the indexer's result for null.
 */
using System.Collections.Generic;
using System.Collections;

namespace Brimerel.GamlIO.Library
{
    public class Coordinates : IEnumerable<AxisData>
    {
        private readonly List<AxisData> _axisDataList = new List<AxisData>();

        public IEnumerator<AxisData> GetEnumerator()
        {
            return _axisDataList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Exposed as long although the list count is an int.
        /// </summary>
        public long Count => _axisDataList.Count;

        public AxisData this[int index]
        {
            get
            {
                // Any index below 0, or at or past Count, yields null; with two entries, index 2
                // returns null rather than throwing.
                if (index >= 0 && _axisDataList.Count > 0 && index < _axisDataList.Count)
                {
                    return _axisDataList[index];
                }
                else
                {
                    return null;
                }
            }
        }

        public AxisData AddNew()
        {
            AxisData axisData = new AxisData();
            _axisDataList.Add(axisData);

            return axisData;
        }

        public AxisData AddNew(GamlByteOrder byteOrder, GamlPrec precision, GamlUnits units,
            GamlValueOrder valueOrder, string label, string linkID, Links links, Parameters parameters, double[] values)
        {
            AxisData axisData = new AxisData(byteOrder, precision, units, valueOrder, label, linkID, links, parameters, values);
            _axisDataList.Add(axisData);

            return axisData;
        }

        /// <summary>
        /// Null is ignored, so this overload never adds a null entry, and the other two always add
        /// a newly built object.
        /// </summary>
        public void AddNew(AxisData axisData)
        {
            if (axisData != null)
            {
                _axisDataList.Add(axisData);
            }
        }

        public void RemoveAt(int index)
        {
            if (index >= 0 && _axisDataList.Count > 0 && index < _axisDataList.Count)
            {
                _axisDataList.RemoveAt(index);
            }
        }

        public void Clear()
        {
            _axisDataList.Clear();
        }
    }
}
