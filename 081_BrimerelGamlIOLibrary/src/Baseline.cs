/*
 * Holds a baseline's start and end points and its X and Y curve data.
 */
namespace Brimerel.GamlIO.Library
{
    public class Baseline
    {
        public double StartX;
        public double EndX;
        public double StartY;
        public double EndY;
        public Data CurveX;
        public Data CurveY;       
    }
}
