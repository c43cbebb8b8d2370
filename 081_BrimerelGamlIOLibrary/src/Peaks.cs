using System.Collections.Generic;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// The Peaks class.
    /// </summary>
    public class Peaks : IEnumerable<Peak>
    {
        /// <summary>
        /// Get the Peak list as an IEnumerator.
        /// </summary> 
        public IEnumerator<Peak> GetEnumerator()
        {
            return _peaks.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private readonly List<Peak> _peaks = new List<Peak>();

        /// <summary>
        /// Count of the number of Peak objects in the Peaks collection.
        /// </summary>
        public long Count
        {
            get { return _peaks.Count; }
        }

        /// <summary>
        /// Adds an empty Peak to the Peak list.
        /// </summary>
        /// <returns>The Peak added.</returns>
        public Peak AddNew()
        {
            var peak = new Peak();
            _peaks.Add(peak);
            return peak;
        }

        /// <summary>
        /// Adds a Peak to the Peaks list.
        /// </summary>
        /// <param name="peak">The peak to be added.</param>
        public void AddNew(Peak peak)
        {
            // Null peaks are skipped here, but the enumerator can still yield null only if the
            // list was filled some other way; WritePeak tolerates null.
            if (peak != null)
            {
                _peaks.Add(peak);
            }
        }

        /// <summary>
        /// Adds a Peak to the Peaks list.
        /// </summary>
        /// <param name="name">The peak name.</param>
        /// <param name="group">The peak group.</param>
        /// <param name="number">The peak number.</param>
        /// <param name="xValue">The peak xvalue.</param>
        /// <param name="yValue">The peak yvalue.</param>
        /// <param name="baseline">The peak baseline object.</param>
        /// <param name="parameters">A list of parameters.</param>
        /// <returns>The Peak added to the Peaks list.</returns>
        public Peak AddNew(string name, string group, long number, double xValue, double yValue, Baseline baseline, Parameters parameters)
        {
            var peak = new Peak(name, group, number, xValue, yValue, baseline, parameters);
            _peaks.Add(peak);
            return peak;
        }

        /// <summary>
        /// Gets the Peak at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>The Peak at index.</returns>
        public Peak this[int index]
        {
            get
            {
                // An index out of range returns null instead of throwing.
                if (index >= 0 && _peaks.Count > 0 && index < _peaks.Count)
                {
                    return _peaks[index];
                }
                return null;
            }
        }

        /// <summary>
        /// Removes the Peak at the specified index.
        /// </summary>
        /// <param name="index">Index of the peak to be removed.</param>       
        public void RemoveAt(int index)
        {
            // An index out of range is silently ignored.
            if (index >= 0 && _peaks.Count > 0 && index < _peaks.Count)
            {
                _peaks.RemoveAt(index);
            }
        }

        /// <summary>
        /// Clears the list of Peaks.
        /// </summary> 
        public void Clear()
        {
            _peaks.Clear();
        }
    }
}
