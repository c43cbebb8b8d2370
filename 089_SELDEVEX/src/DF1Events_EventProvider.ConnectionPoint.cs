namespace SELDEVEX
{

    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;

    internal sealed partial class DF1Events_EventProvider : DF1Events_Event
    {
        private IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Unadvises every sink still advised and releases the connection point. Dispose calls it;
        /// a failure on the way is dropped, as the connection may already be gone.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        return;
                    }

                    foreach (DF1Events_SinkHelper aHelper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(aHelper.m_dwCookie);
                    }

                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
