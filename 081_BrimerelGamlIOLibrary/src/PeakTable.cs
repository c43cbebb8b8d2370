using System.Collections.Generic;

namespace Brimerel.GamlIO.Library.Model
{
    /// <summary>
    /// A named table of peaks, with its own parameters; it sits under the y data of a trace array.
    /// </summary>
    public class PeakTable
    {
        private string _name;
        private readonly Parameters _parameters;
        private readonly Peaks _peaks;

        /// <summary>
        /// Constructor for an empty PeakTable.
        /// </summary>
        public PeakTable()
        {
            _name = string.Empty;
            _parameters = new Parameters();
            _peaks = new Peaks();
        }

        /// <summary>
        /// Gets or sets the name; null is ignored, so the name is never null.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != null)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// The table's parameters.
        /// </summary>
        public Parameters Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// The table's peaks.
        /// </summary>
        public Peaks Peaks
        {
            get { return _peaks; }
        }

        /// <summary>
        /// Adds a peak to the table.
        /// </summary>
        /// <param name="peak">The peak to be added; null is skipped.</param>
        public void AddPeak(Peak peak)
        {
            _peaks.AddNew(peak);
        }

        /// <summary>
        /// Get the table's parameters for which either the name or an alias match the specified string.
        /// </summary>
        public Parameters GetParametersByNameOrAlias(string nameOrAlias)
        {
            return _parameters.ByNameOrAlias(nameOrAlias);
        }
    }

    /// <summary>
    /// The PeakTables class: the peak tables of one trace array.
    /// </summary>
    public class PeakTables : IEnumerable<PeakTable>
    {
        private readonly List<PeakTable> _peakTables = new List<PeakTable>();

        /// <summary>
        /// Get the PeakTable list as an IEnumerator.
        /// </summary>
        public IEnumerator<PeakTable> GetEnumerator()
        {
            return _peakTables.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Count of the number of PeakTable objects in the collection.
        /// </summary>
        public long Count
        {
            get { return _peakTables.Count; }
        }

        /// <summary>
        /// Adds an empty PeakTable to the list.
        /// </summary>
        /// <returns>The PeakTable added.</returns>
        public PeakTable AddNew()
        {
            var peakTable = new PeakTable();
            _peakTables.Add(peakTable);
            return peakTable;
        }
    }
}
