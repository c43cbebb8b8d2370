/*
 * Serializable container that pairs an array of report headers with an array of report data rows.
 * Both start as empty arrays, not null, and each property hands out or replaces the array itself.
 */
using System;

namespace AlgorithmsLayer
{
    [Serializable]
    public class ModificationSummaryReport
    {
        #region Private Members
        /// <summary>
        /// The class does not relate the lengths of the two arrays; any pairing of headers with
        /// rows is left to the code that fills them.
        /// </summary>
        private ModificationSummaryReportData[] _modSummaryReportData;
        private ModificationSummaryReportHeader[] _modSummaryReportHeader;
        #endregion

        #region Public Members
        public ModificationSummaryReport()
        {
            _modSummaryReportData = new ModificationSummaryReportData[0];

            _modSummaryReportHeader = new ModificationSummaryReportHeader[0];
        }
        #endregion

        #region Properties

        public ModificationSummaryReportHeader [] ModSummaryReportHeader {
            get { return _modSummaryReportHeader; }

            set { _modSummaryReportHeader = value; }
        }		

        public ModificationSummaryReportData [] ModSummaryReportData {
            get { return _modSummaryReportData; }

            set { _modSummaryReportData = value; }
        }
        #endregion
    }
}
