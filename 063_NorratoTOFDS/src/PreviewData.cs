/*
 * Holds the data for one chart preview: a main chart and an optional overlay chart, each with its
 * flavour, plus axis captions and a header string. Dispose releases both charts at most once
 * through the IDisposable pattern.
 */
using System;

namespace Norrato.TOFDS
{
    [Serializable()]
    public class PreviewData : IDisposable
    {
        public ChartData chart = null;
        public string XCaption;
        public string YCaption;
        public GlobalObject.ChartFlavour flavour;
        public ChartData chartOL = null;
        public GlobalObject.ChartFlavour flavourOL;
        public string headers;

        /// <summary>
        /// Public so callers can see whether the charts were released; free_cs sets it true even
        /// when both charts are null.
        /// </summary>
        public bool disposed = false;

        private void free()
        {
            // Any exception thrown while disposing the charts is caught and dropped, so
            // Dispose(true) does not throw from here.
            try
            {
				free_cs(); 
            }
            catch(Exception) { }
        }

        private void free_cs()
        {
            // This guard stops a second Dispose call from disposing the charts again.
            if (!disposed)
            {
                if (chart != null)
                {
                    chart.Dispose();
                }

                if (chartOL != null)
                {
                    chartOL.Dispose();
                }

            }
            disposed = true;
        }

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] 
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                free();
            }
            else
            {
                // This path calls free_cs directly, so an exception from chart disposal is not
                // caught here.
                free_cs();
            }
        }

        public void Dispose()
        {
            Dispose(true); // _disposing
            System.GC.SuppressFinalize(this);
        }

    }
}
