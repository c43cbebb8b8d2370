using System;
using System.Collections.Generic;
using System.Linq;

namespace BrimerelFisher.CommonCore.Data.Business
{
    /// <summary>A closed range of values, such as the mass range of a scan segment.</summary>
    public class Range
    {
        public Range()
        {
        }

        public Range(double low, double high)
        {
            Low = low;
            High = high;
        }

        public double Low { get; set; }

        public double High { get; set; }

        public bool Includes(double value)
        {
            return value >= Low && value <= High;
        }
    }

    /// <summary>
    /// Summary values of one scan: its number, time, mass (or wavelength) range, base peak and
    /// total ion current.
    /// </summary>
    public class ScanStatistics
    {
        public int ScanNumber { get; set; }

        public double StartTime { get; set; }

        public double LowMass { get; set; }

        public double HighMass { get; set; }

        public double ShortWavelength { get; set; }

        public double LongWavelength { get; set; }

        public double BasePeakMass { get; set; }

        public double BasePeakIntensity { get; set; }

        public bool IsCentroidScan { get; set; }
    }

    /// <summary>
    /// The readings of one scan, stored back to back per segment in Positions, Intensities and
    /// Flags; SegmentSizes gives the number of readings in each segment.
    /// </summary>
    public class SegmentedScan
    {
        public SegmentedScan()
        {
            Positions = new double[0];
            Intensities = new double[0];
            Flags = new PeakOptions[0];
            SegmentSizes = new int[0];
        }

        public int SegmentCount
        {
            get { return SegmentSizes == null ? 0 : SegmentSizes.Length; }
        }

        public int PositionCount
        {
            get { return Positions == null ? 0 : Positions.Length; }
        }

        public double[] Positions { get; set; }

        public double[] Intensities { get; set; }

        public PeakOptions[] Flags { get; set; }

        public int[] SegmentSizes { get; set; }

        public Range[] Ranges { get; set; }

    }

    /// <summary>
    /// The centroids of a scan with their per-peak values (resolution, baseline, noise, charge,
    /// flags), all arrays of the same Length.
    /// </summary>
    public class CentroidStream
    {
        public CentroidStream()
        {
            Masses = new double[0];
            Intensities = new double[0];
            Resolutions = new double[0];
            Baselines = new double[0];
            Noises = new double[0];
            Charges = new double[0];
            Flags = new PeakOptions[0];
        }

        public int Length
        {
            get { return Masses == null ? 0 : Masses.Length; }
        }

        public double[] Masses { get; set; }

        public double[] Intensities { get; set; }

        public double[] Resolutions { get; set; }

        public double[] Baselines { get; set; }

        public double[] Noises { get; set; }

        public double[] Charges { get; set; }

        public PeakOptions[] Flags { get; set; }
    }

    /// <summary>One scan as read from a raw file: readings, statistics, filter text and centroids.</summary>
    public class Scan
    {
        public SegmentedScan SegmentedScan { get; set; }

        public ScanStatistics ScanStatistics { get; set; }

        public string ScanType { get; set; }

        public CentroidStream CentroidScan { get; set; }

        public bool HasCentroidStream
        {
            get { return CentroidScan != null && CentroidScan.Length > 0; }
        }
    }
}
