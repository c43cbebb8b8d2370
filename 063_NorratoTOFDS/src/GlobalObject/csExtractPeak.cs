/*
 * Two serializable data holders for an extracted peak. ExtractPeakInfo gives the peak's position,
 * width, bounds, baseline and detection types and region id, and holds an array of ExtractPeakIon,
 * each covering a mass range with its own Y and baseline arrays and peak figures.
 */
using Norrato.TOFDS.Interop;
using System;

namespace Norrato.TOFDS.GlobalObject
{
    [Serializable]
    public class ExtractPeakIon
    {
        public double dMassLo;
        public double dMassHi;
        public double[] arrY;
        public double[] arrBaseline;
        public double dPeak;
        public double dStart;
        public double dEnd;
        public double dArea;
        public double dWidth;
        public double dHeight;
    }
    
    [Serializable]
    public class ExtractPeakInfo
    {
        public double dPeak;
        public double dPeakWidth;
        public double dStart;
        public double dEnd;
        public double dStartY;
        public double dEndY;
        public IntegrationBaseLine blType;
        public DetectionType dtType;
        public Guid regionId;
        public ExtractPeakIon[] arrIons;
    }
}
