using System;

namespace Norrato.TOFDS.GlobalObject
{
    ///<summary>Delegate for PreviewChart event</summary>
    public delegate void PreviewChartEventHandler(Object sender, PreviewChartEventArgs e);
}
