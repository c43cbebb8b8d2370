// Stand-in for the data-system toolkit's LC calibration of a result: the <Calibration> of the project store that
// the result names (field CalibrationId), with its curves, averaged points and calibration points.
using System;
using System.Globalization;
using System.Linq;

namespace MillenniumToolkit
{
    public class LCCalibration : ToolkitRecord
    {
        public void FetchByResultID(int resultId)
        {
            object calibrationId;
            if (!ToolkitStore.TryField(ToolkitStore.Record("Result", resultId), "CalibrationId", out calibrationId) || calibrationId == DBNull.Value)
            {
                throw ToolkitStore.Error(1065, "The result has no calibration");
            }
            Bind(ToolkitStore.Record("Calibration", Convert.ToInt32(calibrationId)));
        }

        public dynamic Date { get { return Get("Date"); } }
        public dynamic CalibID { get { return Get("CalibID"); } }
        public dynamic ProcessingType { get { return Get("ProcessingType"); } }
        public dynamic ProcMethodName { get { return Get("ProcMethodName"); } }
        public dynamic ProcMethodID { get { return Get("ProcMethodID"); } }
        public dynamic SystemName { get { return Get("SystemName"); } }

        public ToolkitCollection<LCCalCurve> LCCalCurves
        {
            get { return Children<LCCalCurve>("LCCalCurve"); }
        }
    }

    public class LCCalCurve : ToolkitRecord
    {
        public string Name { get { return (string)Optional("Name"); } }

        public ToolkitCollection<AvgCalPoint> AvgCalPoints
        {
            get { return Children<AvgCalPoint>("AvgCalPoint"); }
        }

        public ToolkitCollection<LCCalPoint> LCCalPoints
        {
            get { return Children<LCCalPoint>("LCCalPoint"); }
        }

        /// <summary>The curve's coefficients, from the lowest order up.</summary>
        public double[] Coefficients
        {
            get
            {
                return ((string)Get("Coefficients")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(c => double.Parse(c, CultureInfo.InvariantCulture)).ToArray();
            }
        }

        public dynamic Equation { get { return Get("Equation"); } }
        public dynamic FitType { get { return Get("FitType"); } }
        public dynamic IsForcedThruZero { get { return Get("IsForcedThruZero"); } }
        public dynamic Order { get { return Get("Order"); } }
        public dynamic R { get { return Get("R"); } }
        public dynamic ResidualSumOfSqrs { get { return Get("ResidualSumOfSqrs"); } }
        public dynamic RSqrd { get { return Get("RSqrd"); } }
        public dynamic StdError { get { return Get("StdError"); } }
        public dynamic Weighting { get { return Get("Weighting"); } }
    }

    public class AvgCalPoint : ToolkitRecord
    {
        public dynamic AvgResponse { get { return Get("AvgResponse"); } }
        public dynamic AvgValue { get { return Get("AvgValue"); } }
        public dynamic CalculatedValue { get { return Get("CalculatedValue"); } }
        public dynamic ErrorOfAvg { get { return Get("ErrorOfAvg"); } }
        public dynamic Level { get { return Get("Level"); } }
        public dynamic NumPtsInAverage { get { return Get("NumPtsInAverage"); } }
        public dynamic PctDeviation { get { return Get("PctDeviation"); } }
    }

    public class LCCalPoint : ToolkitRecord
    {
        public dynamic CalculatedValue { get { return Get("CalculatedValue"); } }
        public dynamic ChannelID { get { return Get("ChannelID"); } }
        public dynamic IsIgnoredPt { get { return Get("IsIgnoredPt"); } }
        public dynamic IsManualPt { get { return Get("IsManualPt"); } }
        public dynamic PctDeviation { get { return Get("PctDeviation"); } }
        public dynamic resultId { get { return Get("resultId"); } }
        public dynamic Response { get { return Get("Response"); } }
        public dynamic Level { get { return Get("Level"); } }
        public dynamic XValue { get { return Get("XValue"); } }
    }
}
