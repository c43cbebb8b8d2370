using System;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Used to populate the Preview Chart with selected sample files when the Run Preview Chart button is clicked
    /// </summary>
    public class PreviewChartEventArgs: EventArgs
    {
        /// <summary>
        /// GUID of the record being used
        /// </summary>
        public Guid ParamId;
        /// <summary>
        /// Reference gas window (left)
        /// </summary>
        public double RefLeft;
        /// <summary>
        /// Reference gas window (right)
        /// </summary>
        public double RefRight;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">GUID of record been used</param>
        /// <param name="left">Reference gas window left</param>
        /// <param name="right">Reference gas window right</param>
        public PreviewChartEventArgs(Guid id, double left, double right)
        {
            // The three values are copied as given; the constructor does not check that left is
            // less than right or that the id is non-empty.
            ParamId = id;
            RefLeft = left;
            RefRight = right;
        }
    }
}
