/*
 * Declares the operations an importer uses to build results for one chromatogram. Baselines and
 * peaks are added or removed, and rider baselines, peak descriptions and calibration results are
 * made by the factory methods. Groups and peaks point at a calibration result through the
 * reference string that AddCalibrationResult returns, and nothing reaches the chromatogram until
 * Commit.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.RawData;
using Brimerel.ImportFramework.BaseImportFramework.Interfaces;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// Writes the results another data system computed for a chromatogram: they are collected, then written by
    /// Commit; Fail marks the chromatogram's primary results invalid.
    /// </summary>
    public interface IChromatogramImport
    {
        IChromatogramImportData ChromData { get; }
        void AddBaseline(IEnumerable<DataPoint> points);
        /// <summary>
        /// The two-point overloads give a baseline or range by its two ends only.
        /// </summary>
        void AddBaseline(DataPoint startTime, DataPoint endTime);
        void RemoveBaseline(IEnumerable<DataPoint> points);
        void RemoveBaseline(DataPoint startTime, DataPoint endTime);
        void AddPeak(IImportedPeakDescription description);
        void RemovePeak(IImportedPeakDescription description);
        IImportedPeakDescription CreatePeakDescription(DataPoint start, DataPoint end);
        IRiderBaseline CreateRiderBaseline();
        IRiderBaseline CreateRiderBaseline(DataPoint start, DataPoint end);
        IRiderBaseline CreateRiderBaseline(RiderBaselineType type, DataPoint start, double startSlope, DataPoint end, double endSlope);
        IImportedCalibrationResult CreateCalibrationResult();
        void AddGroup(string name, string calibrationReference);
        /// <summary>
        /// The returned string is what AddGroup and a peak description use to point at this result.
        /// </summary>
        string AddCalibrationResult(IImportedCalibrationResult result);
        void Commit();
        void Fail(Exception ex);
    }
}
