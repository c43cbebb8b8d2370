// Stand-in for the native half of Norrato.TOFDS.Interop (part 036, C++/CLI): the peak-detector
// description (algorithm name, its parameters, the mass it works on, mass tolerance and bounds) and
// the retention window of an identified peak, as parts 012, 036 and 063 use them.
using System;

namespace Norrato.TOFDS.Interop
{
    [Serializable]
    public class Tolerance
    {
        public double LoBound;
        public double HiBound;

        public Tolerance()
        {
        }

        /// <summary>Reads the text ToString writes ("lo:hi"); a single number stands for both bounds.</summary>
        public Tolerance(string text)
        {
            string[] parts = (text ?? "").Split(':');
            LoBound = double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
            HiBound = parts.Length > 1 ? double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : LoBound;
        }

        public override string ToString()
        {
            return LoBound.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + ":" + HiBound.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }

        public Tolerance(double loBound, double hiBound)
        {
            LoBound = loBound;
            HiBound = hiBound;
        }
    }

    [Serializable]
    public class DetectorBounds
    {
        public double Start;
        public double End;

        public DetectorBounds(double start, double end)
        {
            Start = start;
            End = end;
        }
    }

    [Serializable]
    public class DetectionType
    {
        public string PDA;
        public double[] Params;
        public double Mass;
        public Tolerance MassTolerance;
        public DetectorBounds Bounds;

        public DetectionType(string pda, double[] parameters, double mass, Tolerance massTolerance, DetectorBounds bounds)
        {
            PDA = pda;
            Params = parameters;
            Mass = mass;
            MassTolerance = massTolerance ?? new Tolerance(0.5, 0.5);
            Bounds = bounds ?? new DetectorBounds(0.0, 0.0);
        }

        /// <summary>Orders detectors by name, mass, parameters, tolerance and bounds; 0 when they detect alike.</summary>
        public static int Compare(DetectionType a, DetectionType b)
        {
            if (ReferenceEquals(a, b)) return 0;
            if (a == null) return -1;
            if (b == null) return 1;
            int c = string.Compare(a.PDA ?? "", b.PDA ?? "", StringComparison.Ordinal);
            if (c == 0) c = a.Mass.CompareTo(b.Mass);
            int na = a.Params == null ? 0 : a.Params.Length, nb = b.Params == null ? 0 : b.Params.Length;
            if (c == 0) c = na.CompareTo(nb);
            for (int i = 0; c == 0 && i < na; i++)
                c = a.Params[i].CompareTo(b.Params[i]);
            if (c == 0) c = a.MassTolerance.LoBound.CompareTo(b.MassTolerance.LoBound);
            if (c == 0) c = a.MassTolerance.HiBound.CompareTo(b.MassTolerance.HiBound);
            if (c == 0) c = a.Bounds.Start.CompareTo(b.Bounds.Start);
            if (c == 0) c = a.Bounds.End.CompareTo(b.Bounds.End);
            return c;
        }
    }

    /// <summary>Retention window around a peak: limits left/right (time) and top/bottom, with outer factors.</summary>
    [Serializable]
    public struct RetentionWindow
    {
        public double Left;
        public double Right;
        public double Top;
        public double Bottom;
        public double OuterHorizontalFactor;
        public double OuterVerticalFactor;

        public static readonly RetentionWindow Empty = new RetentionWindow();

        public RetentionWindow(double left, double right, double top, double bottom, double outerHorizontalFactor, double outerVerticalFactor)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            OuterHorizontalFactor = outerHorizontalFactor;
            OuterVerticalFactor = outerVerticalFactor;
        }

        public static RetentionWindow DefaultRTWindow()
        {
            return new RetentionWindow(0.0, 0.0, 0.0, 0.0, 1.0, 1.0);
        }
    }
}
