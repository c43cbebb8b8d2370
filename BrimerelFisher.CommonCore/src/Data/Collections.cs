using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BrimerelFisher.CommonCore.Data
{
    /// <summary>
    /// An ordered collection of data items (peaks, labels) that callers fill, clear and enumerate.
    /// </summary>
    public class ItemCollection<T> : Collection<T>
    {
        public ItemCollection()
        {
        }

        public ItemCollection(IEnumerable<T> items)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Formats enumeration values for display: the [Description] of the value when it has one,
    /// otherwise its name with spaces between the words ("OneOverX" gives "One Over X").
    /// </summary>
    public static class EnumFormat
    {
        public static string ToString(Enum value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            if (field != null)
            {
                var description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (description != null)
                {
                    return description.Description;
                }
            }

            var text = new StringBuilder(name.Length + 4);
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
                {
                    text.Append(' ');
                }
                text.Append(name[i]);
            }
            return text.ToString();
        }
    }

    /// <summary>Flags a raw file stores with each centroid or profile point.</summary>
    [Flags]
    public enum PeakOptions
    {
        None = 0,
        Saturated = 1,
        Fragmented = 2,
        Merged = 4,
        Exception = 8,
        Reference = 16,
        Modified = 32,
        LockPeak = 64
    }

    /// <summary>How a peak edge was found.</summary>
    public enum EdgeType
    {
        Automatic = 0,
        Manual = 1,
        Valley = 2
    }

    /// <summary>Whether a signal-to-noise value could be computed for a peak.</summary>
    public enum NoiseClassification
    {
        Normal = 0,
        NotApplicable = 1,
        Infinite = 2
    }

    /// <summary>
    /// The function fitted to a peak (Peak.FittedFunction). Stored as a number, so the values are
    /// constants rather than an enumeration.
    /// </summary>
    public static class PeakFunction
    {
        public const int None = 0;
        public const int Gaussian = 1;
        public const int ExponentiallyModifiedGaussian = 2;
        public const int Failed = 3;
    }

    /// <summary>Regression used for a calibration curve.</summary>
    public enum RegressionMethod
    {
        Forced = 0,
        Unforced = 1,
        Quadratic = 2,
        AverageResponseFactor = 3
    }

    /// <summary>Weighting of calibration points in the regression.</summary>
    public enum Weighting
    {
        [Description("Equal")]
        Equal = 0,
        [Description("1/X")]
        OneOverX = 1,
        [Description("1/X^2")]
        OneOverXSquared = 2,
        [Description("1/Y")]
        OneOverY = 3,
        [Description("1/Y^2")]
        OneOverYSquared = 4
    }
}

namespace BrimerelFisher.CommonCore.Data.FilterEnums
{
    /// <summary>Polarity of the scans a scan filter selects.</summary>
    public enum PolarityType
    {
        Any = 0,
        Positive = 1,
        Negative = 2
    }
}
