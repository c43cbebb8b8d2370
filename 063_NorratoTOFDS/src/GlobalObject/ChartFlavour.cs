using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// BinaryFormatter serialization also covers bmpToolbar and Fit, so both must be serializable.
    /// </summary>
    [Serializable]
    public class ChartFlavour : IDisposable
    {
        public string sCaption; //caption
        public string CaptionPrefix;  //Prefix for Caption (to be used when Caption contains number to be updated)
        public double CaptionTimeValue; //Time value which can be used to update the Caption text (eq Peak)
        public int iId; //id
        public ChartTypes iChartType; //type of chart
        public Color clrChart; //color assigned to chart
        public float LineWidth;  //2.9.1.0
        public DashStyle LineStyle;  //2.9.1.0
        public double dSkew;    //a skew constant
        public double dOffset;  //xaxis offset
        public bool bAbsolute; //determines whether Skew and Offset are relative or absolute
        public bool bInvert; //determine whether chart is in -ve or +ve orientation
        public bool bNormalize; //determines whether chart is zoomed
        public bool bActive; //still in our list
        public bool bSink; //chart chosen to stay in window (see default)
        public bool bAlwaysAnnotate; //skip finding collisions
        public System.Drawing.Bitmap bmpToolbar; //bitmap exported from CommonResources
        public Color ToolBarButtonTransparentColor;
        public bool disposed;
        public bool AdditionalFlavour;
        public Guid UniqueId;  // 1.2.3
        public ChartCurveFitting Fit = null;

        [NonSerialized]
        public string DisplayCaption;

        /// <summary>
        /// Errors from disposing the bitmap are swallowed so disposal never throws.
        /// </summary>
        private void DisposeChartFlavour()
        {
            try
            {
                DisposeInternal();
            }
            catch (Exception)
            {
            }
        }
        private void DisposeInternal()
        {
            if (!disposed)
            {
                System.Drawing.Bitmap tempBitMapObject = bmpToolbar;
                if (tempBitMapObject != null) tempBitMapObject.Dispose();
                disposed = true;
            }
        }

        /// <summary>
        /// UniqueId is never copied; each copy gets a new one. Fit is shared by reference, the
        /// bitmap is cloned.
        /// </summary>
        public ChartFlavour(ChartFlavour cfCopy)
        {
            this.sCaption = cfCopy.sCaption;
            this.CaptionPrefix = cfCopy.CaptionPrefix;
            this.CaptionTimeValue = cfCopy.CaptionTimeValue;
            this.iId = cfCopy.iId;
            this.iChartType = cfCopy.iChartType;
            this.clrChart = cfCopy.clrChart;
            this.LineWidth = cfCopy.LineWidth;
            this.LineStyle = cfCopy.LineStyle;
            this.dSkew = cfCopy.dSkew;
            this.dOffset = cfCopy.dOffset;
            this.bAbsolute = cfCopy.bAbsolute;
            this.bInvert = cfCopy.bInvert;
            this.bNormalize = cfCopy.bNormalize;
            this.bActive = cfCopy.bActive;
            this.bSink = cfCopy.bSink;
            this.bAlwaysAnnotate = cfCopy.bAlwaysAnnotate;
            this.AdditionalFlavour = cfCopy.AdditionalFlavour;
            
            if (cfCopy.bmpToolbar != null)
            {
                try
                {
                    this.bmpToolbar = (System.Drawing.Bitmap)cfCopy.bmpToolbar.Clone();
                }
                catch (Exception)
                {
                    bmpToolbar = null;
                }
            }
            else
            {
                 bmpToolbar = null;
            }

            // A copy is a distinct chart, so it must not share the source's identity.
            this.UniqueId = Guid.NewGuid();
            this.Fit = cfCopy.Fit;
        }

        /// <summary>
        /// Other fields keep their type defaults: no skew, no offset, no normalise.
        /// </summary>
        public ChartFlavour()
        {
            this.UniqueId = Guid.NewGuid();
            this.AdditionalFlavour = false;
            this.ToolBarButtonTransparentColor = System.Drawing.Color.Magenta;
            this.LineWidth = 1f;
            this.LineStyle=DashStyle.Solid;
        }

        /// <summary>
        /// scale the y value (only needs to be calculated once per window) used in 
        /// for a preborning chart y values, we need to know the window height,
        /// because then we ARE preborning them.
        /// </summary>
        /// <param name="dY"></param>
        /// <param name="windowHeight"></param>
        /// <param name="chartHeight"></param>
        /// <param name="scaleType"></param>
        /// <returns></returns>
        public double AdjustY(double dY, double windowHeight, double chartHeight, ScaleType scaleType)
        {
            // Infinity is pinned to the window height, skipping normalise and skew but not the
            // scale step.
            if (dY == double.PositiveInfinity)
            {
                //crap out
                dY = windowHeight;
            }
            else
            {
                //normalize
                if (this.bNormalize)
                {
                    dY = (windowHeight / chartHeight) * dY;
                }
                double temp = this.dSkew;
                if (temp != 0.0)
                {
                    if (!this.bAbsolute)
                    {
                        // Relative skew is a percentage: 200 doubles the value, 50 halves it.
                        dY = (temp / 100) * dY;
                    }
                    else
                    {
                        dY = temp + dY;
                    }
                }
            }
            //standardized between all
            if (scaleType == ScaleType.Logarithm)
            {
                // Values below 1 map to 0 so the log never goes negative or undefined.
                dY = ((dY >= 1.0) ? Math.Log(dY, 10.0) : 0.0);
            }
            else if ((scaleType == ScaleType.Relative) && (chartHeight > 0.0))
            {
                // Relative scale skips a zero or negative chart height to avoid dividing by it.
                dY = (dY * 100) / chartHeight;
            }
            return dY;
        }

        /// <summary>
        /// adjust x value (only needs to be calculated once per window)
        /// </summary>
        /// <param name="dX"></param>
        /// <returns></returns>
        public double AdjustX(double dX)
        {
            double temp = dOffset;
            if (temp != 0.0)
            {
                if (!bAbsolute)
                {
                    dX = dX / (temp / 100);
                }
                else
                {
                    dX = dX - temp;
                }
            }
            return dX;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // true comes from Dispose(); false swallows nothing, so errors reach the caller.
            if (disposing == true)
            {
                this.DisposeChartFlavour();
            }
            else
            {
                this.DisposeInternal();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Dispose(true) has already released the bitmap, so no later finalization is needed.
            GC.SuppressFinalize(this);
        }
    }      
}
