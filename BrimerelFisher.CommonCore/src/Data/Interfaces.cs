using BrimerelFisher.CommonCore.Data.Business;

namespace BrimerelFisher.CommonCore.Data.Interfaces
{
    /// <summary>Read access to the scans of a raw data file.</summary>
    public interface IRawData
    {
        string FileName { get; }

        int FirstSpectrum { get; }

        int LastSpectrum { get; }

        ScanStatistics GetScanStatsForScanNumber(int scanNumber);

        SegmentedScan GetSegmentedScanFromScanNumber(int scanNumber);

        string GetFilterForScanNumber(int scanNumber);
    }

    /// <summary>Several chromatograms read together: times, intensities and scans per trace.</summary>
    public interface IChromatogramData
    {
        int Length { get; }

        double[][] PositionsArray { get; }

        double[][] IntensitiesArray { get; }

        int[][] ScanNumbersArray { get; }
    }

    /// <summary>The kinds of chromatogram trace a reader can build from scans.</summary>
    public enum TraceType
    {
        TIC = 0,
        BasePeak = 1,
        MassRange = 2
    }

    /// <summary>Which chromatogram to read: trace kind, scan filter and mass range.</summary>
    public interface IPeakChromatogramSettingsAccess
    {
        TraceType Trace { get; }

        string Filter { get; }

        Range MassRange { get; }
    }

    /// <summary>Moving-average smoothing of a chromatogram.</summary>
    public interface ISmoothingSettingsAccess
    {
        int SmoothingPoints { get; }

        int Repeat { get; }
    }
}
