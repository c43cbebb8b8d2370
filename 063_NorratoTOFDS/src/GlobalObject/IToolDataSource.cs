using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Tool dataSource
    /// </summary>
    public interface IToolDataSource
    {
        /// <summary>
        /// Return the best matching chart
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="_getChartDataInfo"></param>
        /// <param name="dblPos"></param>
        /// <param name="sCaption"></param>
        /// <returns></returns>
        ChartData ChartData(IChartDataSource cds, GetChartDataInfo _getChartDataInfo, ref double dblPos, ref string sCaption);
        /// <summary>
        /// Return an image that reflects a chart
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="iFlavour"></param>
        /// <param name="gct"></param>
        /// <returns></returns>
        Image ChartSnapshot(IChartDataSource cds, int iFlavour, GetChartType gct);

        /// <summary>
        /// Return details regarding a chart
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="iFlavour"></param>
        /// <param name="gct"></param>
        /// <param name="sFile"></param>
        /// <param name="dtFileCreateTime"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool ChartDetails(IChartDataSource cds, int iFlavour, GetChartType gct, ref string sFile, ref DateTime dtFileCreateTime);

        /// <summary>
        /// Extract spectrum with appropriate sckid & scanset type 
        /// Return as well result index
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="_getChartDataInfo"></param>
        /// <param name="_actualRetention"></param>
        /// <returns></returns>
        ChartData ExtractSpectrum(IChartDataSource cds, GetChartDataInfo _getChartDataInfo, ref double _actualRetention);

        /// <summary>
        /// Extract spectrum with appropriate sckid & scanset type 
        /// Return as well result index
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="_getChartDataInfo"></param>
        /// <returns></returns>
        ChartData[] ExtractSpectrumRange(IChartDataSource cds, GetChartDataInfo _getChartDataInfo, double dblRangeStart, double dblRangeEnd, double dblRangeSpan, double dblRangeStride);

        /// <summary>
        /// Extract a spectrum at a peak rt
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="iFlavour"></param>
        /// <param name="gct"></param>
        /// <param name="dPeak"></param>
        /// <returns></returns>
        ChartData ExtractPeak(IChartDataSource cds, int iFlavour, GetChartType gct, double dPeak);

        /// <summary>
        /// Active settings
        /// </summary>
        VolatileData ActiveSettings { get; set; }

        /// <summary>
        /// Run a tool
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="iFlavour"></param>
        /// <param name="sClass"></param>
        void RunTool(IChartDataSource cds, int iFlavour, string sClass);

        /// <summary>
        /// Handle next step in tool procedure
        /// </summary>
        /// <param name="cds"></param>
        /// <param name="iFlavour"></param>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        void NextToolStep(IChartDataSource cds, int iFlavour, double dX, double dY);

        /// <summary>
        /// Shows the peak nearest the chart point (dX, dY) for the given data source and flavour.
        /// </summary>
        void ShowPeak(IChartDataSource cds, int iFlavour, double dX, double dY);

        /// <summary>
        /// Builds a region of interest from the vertices the user placed on the chart.
        /// </summary>
        RegionOfInterest CreateRegionOfInterest(List<VertexPoint> _points);
    }
}
