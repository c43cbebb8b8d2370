using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.RawData;
using Brimerel.ImportFramework.ImportedResultsFramework;

namespace Brimerel.ImportFramework.BaseImportFramework.Interfaces
{
    /// <summary>
    /// How a rider baseline (below a peak that rides on another one) runs from its start to its end.
    /// </summary>
    public enum RiderBaselineType
    {
        /// <summary>A straight line from the start to the end.</summary>
        Linear,

        /// <summary>An exponential skim, leaving the start and reaching the end with the given slopes.</summary>
        Exponential
    }

    /// <summary>
    /// The baseline of a peak that rides on another peak.
    /// </summary>
    public interface IRiderBaseline
    {
        RiderBaselineType Type { get; set; }
        DataPoint Start { get; set; }
        double StartSlope { get; set; }
        DataPoint End { get; set; }
        double EndSlope { get; set; }
    }

    /// <summary>
    /// A peak as another data system found it: where it starts and ends, its name, retention time, area, height,
    /// amount, the calibration it was quantified with, its rider baseline and the additional values it has.
    /// </summary>
    public interface IImportedPeakDescription
    {
        DataPoint Start { get; }
        DataPoint End { get; }
        string Name { get; set; }
        double RetentionTime { get; set; }
        double Area { get; set; }
        double Height { get; set; }
        double? Amount { get; set; }

        /// <summary>The reference of the calibration result the peak was quantified with (given by AddCalibrationResult).</summary>
        string CalibrationReference { get; set; }

        IRiderBaseline RiderBaseline { get; set; }

        /// <summary>The peak's values of the additional values defined for the data file (name -> value as text).</summary>
        IDictionary<string, string> AdditionalValues { get; }
    }

    /// <summary>
    /// A calibration another data system made: its name, type (e.g. "Linear"), coefficients (offset first) and
    /// coefficient of determination.
    /// </summary>
    public interface IImportedCalibrationResult
    {
        string Name { get; set; }
        string CalibrationType { get; set; }
        IList<double> Coefficients { get; }
        double CoefficientOfDetermination { get; set; }
    }

    /// <summary>
    /// An additional value defined for a data file: its name (see Utility.BuildName), unit header and number format.
    /// </summary>
    public interface IAdditionalValueMetaData
    {
        string Name { get; }
        string Unit { get; }
        string Format { get; }
    }

    public interface IAdditionalValueMetaDataCollection : IEnumerable<IAdditionalValueMetaData>
    {
        int Count { get; }

        void Add(string name, string unit, string format);
    }

    /// <summary>
    /// The results imported for a chromatogram: baselines (each a series of points), peaks, groups (name ->
    /// calibration reference) and calibration results (reference -> result).
    /// </summary>
    public interface IImportedChromResults
    {
        IReadOnlyList<IList<DataPoint>> Baselines { get; }
        IReadOnlyList<IImportedPeakDescription> Peaks { get; }
        IReadOnlyDictionary<string, string> Groups { get; }
        IReadOnlyDictionary<string, IImportedCalibrationResult> CalibrationResults { get; }
    }

    /// <summary>
    /// What is imported for a chromatogram.
    /// </summary>
    public interface IChromatogramImportData
    {
        Uri ChromUri { get; set; }
        string ImporterVersion { get; set; }
        string FrameworkVersion { get; set; }
        IAdditionalValueMetaDataCollection AdditionalValueMetaData { get; }
        IImportedChromResults ChromResults { get; }
    }

    /// <summary>
    /// Imports results for the chromatograms of an injection.
    /// </summary>
    public interface IInjectionImport
    {
        IChromatogramImport CreateChromatogramResultSet(IChromatogram ichrom, string importSourceType);
        void RemoveChromatogramResultsSet(IChromatogramImport ichrom);
        void Commit();
        IEnumerable<IChromatogramImportData> Chromatograms { get; }
    }
}
