namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Class bundles up the chart tool data.
    /// </summary>
    public class ChartToolData
    {
        /// <summary>
        /// What data in, e.g. EventData.
        /// </summary>
        public IChartDataSource DataSource;

        /// <summary>
        /// Flavour of data.
        /// </summary>
        public int Flavour;

        /// <summary>
        /// Manipulation step.
        /// </summary>
        public ChartToolStep ToolStep;

        /// <summary>
        /// Chart X coord - either time or index.
        /// </summary>
        public double X_Coord;

        /// <summary>
        /// Chart Y coord.
        /// </summary>
        public double Y_Coord;

        /// <summary>
        /// Extra value, e.g. when in zoom, indicates left or right.
        /// SpectrumData in historical comparing.
        /// </summary>
        public double Extra;

        /// <summary>
        /// Tells whether X_Coord holds a time or an index.
        /// </summary>
        public AxisType X_AxisType;

        // Chart needs the 2tR value as well.
        public RetentionTimeData RTData;
    }
}
