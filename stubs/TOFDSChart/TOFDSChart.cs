// Stand-in for the TOF-DS chart control of the data system's user interface (not among the parts). Part 012 uses
// it to render a data source's chart to an image (SpectralData.GetParameterValue "paramGraphImagePath"): the
// stand-in asks each point source for its chart data and draws it as a line scaled to the image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norrato.TOFDS;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS.UserInterface.UserControls
{
    public class TOFDSChart : UserControl
    {
        public enum ChartDisplayModes { Standard, GCxGC, MDGC }

        /// <summary>GCxGC display settings of a point source.</summary>
        [Serializable]
        public class GCxGCSettings
        {
            public string RootId;
            public float ModulationPeriod;
            public float PhaseShift;
            public float TimeShift;
            public float CutInterval;
            public int Contours;
            public int InterpolationMode;
            public double LinearityCoefficient;
            public bool Normalize;
            public int PaletteBase;
            public bool ShowCrossSections;
        }

        private readonly List<KeyValuePair<IChartDataSource, ChartFlavour>> m_sources = new List<KeyValuePair<IChartDataSource, ChartFlavour>>();
        private readonly List<ChartData> m_data = new List<ChartData>();

        public ChartDisplayModes DisplayMode { get; set; }

        public List<RegionOfInterest> Annotations { get; set; }

        public void AddPointSource(IChartDataSource cds, ChartFlavour cf)
        {
            AddPointSource(cds, cf, null);
        }

        public void AddPointSource(IChartDataSource cds, ChartFlavour cf, GCxGCSettings settings)
        {
            m_sources.Add(new KeyValuePair<IChartDataSource, ChartFlavour>(cds, cf));
        }

        public void RemoveAllPointSources()
        {
            m_sources.Clear();
            m_data.Clear();
        }

        /// <summary>Fetches the current chart data of every point source.</summary>
        public void NewScansetData()
        {
            m_data.Clear();
            foreach (var kvp in m_sources)
            {
                ChartData cd = kvp.Key.GetChartData(kvp.Value == null ? 0 : kvp.Value.iId, GetChartType.CHART_1D, AxisType.TIME, 0, 0);
                if (cd != null)
                    m_data.Add(cd);
            }
        }

        public Image CopyChartImage(bool bClipboard, int iWidth, int iHeight, bool bBackground)
        {
            Bitmap bmp = new Bitmap(Math.Max(iWidth, 1), Math.Max(iHeight, 1));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                foreach (ChartData cd in m_data)
                {
                    if (cd.Count < 2)
                        continue;
                    RectangleF ext = cd.Extent;
                    float fW = ext.Width > 0 ? ext.Width : 1f, fH = ext.Height > 0 ? ext.Height : 1f;
                    PointF[] pts = new PointF[cd.Count];
                    for (int i = 0; i < cd.Count; i++)
                        pts[i] = new PointF((float)((cd.XData(i) - ext.Left) / fW * (iWidth - 1)), (float)(iHeight - 1 - (cd.YData(i) - ext.Top) / fH * (iHeight - 1)));
                    g.DrawLines(Pens.Blue, pts);
                }
            }
            if (bClipboard)
                Clipboard.SetImage(bmp);
            return bmp;
        }
    }
}
