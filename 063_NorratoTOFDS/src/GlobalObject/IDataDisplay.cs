using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Data display interface
/// </summary>
    public interface IDataDisplay
    {
    /// <summary>
    /// Add data-drop control
    /// </summary>
    void AddDropControl(Control ddpCtrl);

    /// <summary>
    /// Drag & Drop Data Sources
    /// </summary>
    List<object[]> QueueAddDataSource { get; set; }

    /// <summary>
    /// Set constructor delegate
    /// Set all reports delegate
    /// </summary>
    void SetDelegates(DisplayConstructorDelegate displayConstructor, AllReportsDelegate allReports);

    /// <summary>
    /// Add event handlers
    /// </summary>
    /// <param name="openPressed"></param>
    /// <param name="configurationClick"></param>
    void AddEvents(OpenFileEventHandler openPressed, EventHandler configurationClick);

    /// <summary>
    /// Remove event handlers
    /// </summary>
    /// <param name="openPressed"></param>
    /// <param name="configurationClick"></param>
    void RemoveEvents(OpenFileEventHandler openPressed, EventHandler configurationClick);

    /// <summary>
    /// Custom header font
    /// </summary>
    Font FontHeading { get; set; }

    /// <summary>
    /// Custom text font
    /// </summary>
    Font FontText { get; set; }

    /// <summary>
    /// Add ChartDataSource to Bookmark
    /// </summary>
    /// <param name="rcp"></param>
    /// <param name="iFlavour"></param>
    /// <param name="clrDesired"></param>
    /// <param name="clrTransp"></param>
    /// <param name="bmpToolbar"></param>
    /// <param name="_cf"></param>
    /// <param name="bSink"></param>
    /// <param name="bActivate"></param>
    void AddDataSource(IChartDataSource rcp, int iFlavour, Color clrDesired, Color clrTransp, Bitmap bmpToolbar, ChartFlavour _cf, [MarshalAs(UnmanagedType.U1)] bool bSink, [MarshalAs(UnmanagedType.U1)] bool bActivate);

    /// <summary>
    /// Has state-saving on file-close been enabled?
    /// </summary>
    bool SaveStateEnabled { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /// <summary>
    /// Close File Dialog after Complete
    /// </summary>
    bool CloseWhenComplete { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /// <summary>
    /// Chart already on display?
    /// </summary>
    /// <param name="cds"></param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsDisplayingDataSource(IChartDataSource cds);

    /// <summary>
    /// Prompt the user to close a displayed chart
    /// </summary>
    /// <param name="iSecs"></param>
    /// <returns></returns>
    [return: MarshalAs(UnmanagedType.U1)]
    bool QueryAutoClose(int iSecs);

    /// <summary>
    /// Remove ChartDataSource from Bookmark/TransferDisplay
    /// </summary>
    /// <param name="cds"></param>
    /// <param name="iFlavour"></param>
    void RemoveScansetFlavour(IChartDataSource cds, int iFlavour);

    /// <summary>
    /// Restore display state
    /// </summary>
    /// <param name="dsIn"></param>
    void RestoreState(DisplayStateObject dsIn);

    /// <summary>
    /// Make active even if not prompted
    /// </summary>
    void MakeActive();

    /// <summary>
    /// Builds a region of interest from the polygon vertices the user placed on the chart; callers
    /// pass the points in drawing order.
    /// </summary>
    RegionOfInterest CreateRegionOfInterest(List<VertexPoint> _points);
    /// <summary>
    /// Redraws the regions on this display after regions have been added, removed or changed
    /// elsewhere.
    /// </summary>
    void UpdateRegions();
    }
}
