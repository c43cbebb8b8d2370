using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// This class represents a combination of peak/resolution information how it will be needed for Isoprint (2.5.4)
    /// </summary>
    public class PeakInfo
    {
        #region properties

        /// <summary>
        /// Plain data holder; no field is checked, so any value, including null arrays, is
        /// accepted.
        /// </summary>
        private double m_dblRTx;
        private double m_dblRTy;
        private double m_dblStartX;
        private double m_dblStartY;
        private double m_dblEndX;
        private double m_dblEndY;
        private double m_dblHeight;
        private double m_dblWidth;
        private double m_dblArea;
        private IntegrationBaseLine m_eBaseLine;
        private bool m_bIsSolvent;
        private string m_strGroupName;
        private string m_strCompoundName;
        /// <summary>
        /// The baseline arrays are stored by reference, not copied; callers sharing them see each
        /// other's changes.
        /// </summary>
        private double[] m_BaselineXData;
        private double[] m_BaselineYData;

        /// <summary>
        /// RetentionTime X value
        /// </summary>
        public double RTx
        {
            get { return m_dblRTx; }
            set { m_dblRTx = value; }
        }

        /// <summary>
        /// Retntion time Y value
        /// </summary>
        public double RTy
        {
            get { return m_dblRTy; }
            set { m_dblRTy = value; }
        }

        /// <summary>
        /// Peak start X value
        /// </summary>
        public double StartX
        {
            get { return m_dblStartX; }
            set { m_dblStartX = value; }
        }

        /// <summary>
        /// Peak start Y value
        /// </summary>
        public double StartY
        {
            get { return m_dblStartY; }
            set { m_dblStartY = value; }
        }

        /// <summary>
        /// Peak end X value
        /// </summary>
        public double EndX
        {
            get { return m_dblEndX; }
            set { m_dblEndX = value; }
        }

        /// <summary>
        /// Peak end Y value
        /// </summary>
        public double EndY
        {
            get { return m_dblEndY; }
            set { m_dblEndY = value; }
        }

        /// <summary>
        /// Peak height value
        /// </summary>
        public double Height
        {
            get { return m_dblHeight; }
            set { m_dblHeight = value; }
        }

        /// <summary>
        /// Peak width value
        /// </summary>
        public double Width
        {
            get { return m_dblWidth; }
            set { m_dblWidth = value; }
        }

        /// <summary>
        /// Peak area
        /// </summary>
        public double Area
        {
            get { return m_dblArea; }
            set { m_dblArea = value; }
        }

        /// <summary>
        /// Type of baseline that is used for integration
        /// </summary>
        public IntegrationBaseLine BaseLine
        {
            get { return m_eBaseLine; }
            set { m_eBaseLine = value; }
        }

        /// <summary>
        /// True if peak represents solvent
        /// </summary>
        public bool IsSolvent
        {
            // U1 marshals the flag as one byte for native callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bIsSolvent; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_bIsSolvent = value; }
        }

        /// <summary>
        /// Group name of peak (phase name)
        /// </summary>
        public string GroupName
        {
            get { return m_strGroupName; }
            set { m_strGroupName = value; }
        }

        /// <summary>
        /// Name of compound
        /// </summary>
        public string CompoundName
        {
            get { return m_strCompoundName; }
            set { m_strCompoundName = value; }
        }

        /// <summary>
        /// X and Y baseline arrays are expected to pair by index; their lengths are not checked.
        /// </summary>
        public double[] BaselineXData
        {
            get { return m_BaselineXData; }
            set { m_BaselineXData = value; }
        }

        public double[] BaselineYData
        {
            get { return m_BaselineYData; }
            set { m_BaselineYData = value; }
        }

        #endregion

        /// <summary>
        /// Constructor that takes all needed information
        /// </summary>
        /// <param name="dblRTx">RT x value of peak</param>
        /// <param name="dblRTy">RT y value of peak</param>
        /// <param name="dblStartX">start x value of peak</param>
        /// <param name="dblStartY">start y value of peak</param>
        /// <param name="dblEndX">end x value of peak</param>
        /// <param name="dblEndY">end y value of peak</param>
        /// <param name="dblArea">Area of peak</param>
        /// <param name="dblHeight">Height of peak</param>
        /// <param name="dblWidth">Width of peak</param>
        /// <param name="bIsSolvent">True if this is a solvent peak</param>
        /// <param name="strGroupName">Group (phase) name of peak</param>
        /// <param name="strCompoundName">Compund Name of peak</param>
        /// <param name="dblBaselineXData">X-values of baseline</param>
        /// <param name="dblBaselineYData">Y-values of baseline</param>
        /// <param name="eIntegrationBaseLine">Type of baseline that was used for integration</param>
        public PeakInfo(double dblRTx, double dblRTy, double dblStartX, double dblStartY, double dblEndX, double dblEndY, double dblArea, double dblHeight, double dblWidth, [MarshalAsAttribute(UnmanagedType.U1)] bool bIsSolvent, string strGroupName, string strCompoundName, double[] dblBaselineXData, double[] dblBaselineYData, IntegrationBaseLine eIntegrationBaseLine)
        {
            m_dblRTx = dblRTx;
            m_dblRTy = dblRTy;
            m_dblStartX = dblStartX;
            m_dblStartY = dblStartY;
            m_dblEndX = dblEndX;
            m_dblEndY = dblEndY;
            m_dblArea = dblArea;
            m_dblHeight = dblHeight;
            m_dblWidth = dblWidth;
            m_bIsSolvent = bIsSolvent;
            m_strGroupName = strGroupName;
            m_strCompoundName = strCompoundName;
            m_BaselineXData = dblBaselineXData;
            m_BaselineYData = dblBaselineYData;
            m_eBaseLine = eIntegrationBaseLine;
        }

        /// <summary>
        /// Default constructor. Use public properties to define content of this class.
        /// </summary>
        public PeakInfo()
        {
        }
    }
}
