using System.Data;

using Norrato.TOFDS.Sequencing;

namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Provides data display types the ability to further abstract reports that are generated in the background.
/// </summary>
  public interface IReportDataSource
  {
    /// <summary>
    /// Query the data source with a series of requested parameters
    /// </summary>
    /// <param name="sNames"></param>
    /// <returns></returns>
    string[] ParameterValues(string[] sNames);

    /// <summary>
    /// Fill the supplied datatable with data
    /// </summary>
    /// <param name="cds"></param>
    /// <param name="iFlavour"></param>
    /// <param name="repDesc"></param>
    /// <param name="dataTable"></param>
    /// <returns></returns>
    DataTable FillDataSource(IChartDataSource cds, int iFlavour, ReportFileDescription repDesc, DataTable dataTable);
  }
}
