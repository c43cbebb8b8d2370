/*
 * Declares read-only contracts for raw chromatography and spectral data: single points, axes,
 * named metadata items, the metadata of a signal and of a spectral field, and spectra. Every
 * member is a getter, so consumers can only read these objects. Signal and spectral-field metadata
 * describe their data through IAxis values for time and signal, and the spectral field adds a scan
 * axis, a DetectorType and a sequence of IMetadataItem. IMsRawMetadata and ISpectrum build on
 * these by inheritance.
 */
using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.RawData.Collections;

namespace Brimerel.Torrerix.Sdk.Interfaces.RawData
{
    /// <summary>One data point.</summary>
    public interface IDataPoint
    {
        double X { get; }
        double Y { get; }
    }

    /// <summary>An axis of a signal or spectrum.</summary>
    public interface IAxis
    {
        /// <summary>
        /// Max and Min give the span of the axis, and Quantity and Unit are separate strings, so a
        /// label has to combine them itself.
        /// </summary>
        double Max { get; }
        double Min { get; }
        string Quantity { get; }
        string Unit { get; }
    }

    /// <summary>A named metadata value.</summary>
    public interface IMetadataItem
    {
        string ShortName { get; }
        string Name { get; }
        string StringValue { get; }
        /// <summary>
        /// This value is nullable, so an item need not have a numeric form, while StringValue is a
        /// separate getter beside it.
        /// </summary>
        double? NumericValue { get; }
        int Digits { get; }
        string Unit { get; }
    }

    /// <summary>Metadata of a chromatogram signal.</summary>
    public interface ISignalMetadata
    {
        string ChannelName { get; }
        Version CreationVersion { get; }
        int DataPointCount { get; }
        string DetectorDevice { get; }
        string DriverId { get; }
        bool IsContinuous { get; }
        bool IsEvaluated { get; }
        bool IsFinished { get; }
        bool IsVirtualChannel { get; }
        bool IsOnlineExtract { get; }
        string Label { get; }
        AuditLevel Level { get; }
        IAxis SignalAxis { get; }
        double StepMax { get; }
        double StepMin { get; }
        IAxis TimeAxis { get; }
        string User { get; }
        bool IsExposure { get; }
        string ExposureTime { get; }
        /// <summary>
        /// This uses the ExposureType enum declared at the end of this namespace, while
        /// ExposureTime beside it is a plain string.
        /// </summary>
        ExposureType ExposureType { get; }
    }

    /// <summary>Metadata of a spectral field.</summary>
    public interface ISpectralFieldMetadata
    {
        bool IsTimeContinuous { get; }
        IAxis TimeAxis { get; }
        double StepMin { get; }
        double StepMax { get; }
        IAxis ScanAxis { get; }
        IAxis SignalAxis { get; }
        string Name { get; }
        bool IsFinished { get; }
        DetectorType DetectorType { get; }
        string DetectorDevice { get; }
        string DetectorSerialNumber { get; }
        string DriverId { get; }
        /// <summary>
        /// This is the same IMetadataItem shape as ISpectrum.AdditionalMetadata, so one reader can
        /// handle both.
        /// </summary>
        IEnumerable<IMetadataItem> StructuredSpectrumMetadata { get; }
    }

    /// <summary>Metadata of mass spectrometer raw data.</summary>
    public interface IMsRawMetadata : ISpectralFieldMetadata
    {
    }

    /// <summary>One spectrum with its data points.</summary>
    public interface ISpectrum : IDataPointList
    {
        IEnumerable<IMetadataItem> AdditionalMetadata { get; }
        double RetentionTime { get; }
        /// <summary>
        /// Each spectrum carries its own ScanAxis and SignalAxis, of the same IAxis type that the
        /// field metadata uses.
        /// </summary>
        IAxis ScanAxis { get; }
        IAxis SignalAxis { get; }
        /// <summary>
        /// These three getters are nullable and may have no value for a given spectrum, so callers
        /// test HasValue before use.
        /// </summary>
        double? IntegrationTime { get; }
        double? ReferenceScanAxisValue { get; }
        double? ReferenceBandwidth { get; }
        string Comment { get; }
    }

    /// <summary>Kind of detector of a spectral field.</summary>
    public enum DetectorType { None, SingleWavelength, MultiWavelength, Fluorescence, Universal, PulsedElectro }

    /// <summary>Kind of exposure of an image signal.</summary>
    public enum ExposureType { Detection, Excitation, Emission }
}
