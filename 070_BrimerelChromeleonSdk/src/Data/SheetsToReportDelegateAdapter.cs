using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Adapts a delegate returning the list of sheets to use for view creation of a given injection to the internal injection type.
    /// </summary>
    internal class SheetsToReportDelegateAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SheetsToReportDelegateAdapter"/> class.
        /// </summary>
        /// <param name="reportTemplate">The reportTemplate for which the sheets list should be return.</param>
        /// <param name="sheetsToReportDelegate">The delegate to forward calls to.</param>
        public SheetsToReportDelegateAdapter(Interfaces.Data.IReportTemplate reportTemplate, Func<Interfaces.Data.IReportTemplate, Interfaces.Data.IInjection, IEnumerable<string>> sheetsToReportDelegate)
        {
            // Neither argument is checked here. A null delegate only fails when GetSheetsToReport
            // is first called.
            m_ReportTemplate = reportTemplate;
            m_SheetsToReportDelegate = sheetsToReportDelegate;
        }

        /// <summary>
        /// Gets the sheets to report.
        /// </summary>
        /// <param name="injection">The injection.</param>
        /// <returns>The names of the sheets to report.</returns>
        public IEnumerable<string> GetSheetsToReport(Mivotor.Torrerix.Data.IInjection injection)
        {
            // The stored template is passed on every call, and the internal injection is mapped to
            // its SDK wrapper. If that wrapper is not an IInjection, the delegate receives null.
            return m_SheetsToReportDelegate(m_ReportTemplate, injection.GetSdkWrapper() as Interfaces.Data.IInjection);
        }

        #region Private members
        private Interfaces.Data.IReportTemplate m_ReportTemplate;
        private Func<Interfaces.Data.IReportTemplate, Interfaces.Data.IInjection, IEnumerable<string>> m_SheetsToReportDelegate;
        #endregion Private members
    }
}
