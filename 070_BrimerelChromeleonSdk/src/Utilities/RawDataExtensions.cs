/*
 * Converts underlying raw-data objects and enums into their SDK interface counterparts, and turns
 * underlying privilege exceptions into SDK exceptions. Spectra get a fresh wrapper on every call.
 * Metadata items are wrapped once and the wrapper is reused for as long as the source item stays
 * alive. The two enum maps are one-to-one and throw ArgumentOutOfRangeException for any value they
 * do not list. PerformExportAction logs a privilege failure before rethrowing it as the matching
 * SDK exception type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Functionality.Exporting;
using Mivotor.Torrerix.RawData;
using log4net;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;

namespace Brimerel.Torrerix.Sdk.Utilities
{
  internal static class RawDataExtensions
  {
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof(RawDataExtensions));

    /// <summary>
    /// Keys are held weakly, so an entry disappears once its source item is collected. A wrapper
    /// that refers back to its key does not keep that key alive.
    /// </summary>
    private static readonly ConditionalWeakTable<Mivotor.Torrerix.RawData.IMetadataItem, Interfaces.RawData.IMetadataItem> s_MetadataCache = new ConditionalWeakTable<Mivotor.Torrerix.RawData.IMetadataItem, Interfaces.RawData.IMetadataItem>();

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validation is done by PerformExportAction")]
    internal static void PerformExportAction(Action invoker)
    {
      // Export privilege failures become the SDK export exception, and general privilege failures
      // become the SDK general one. Each keeps the original as its inner exception. Any other
      // exception passes through unchanged.
      try
      {
        invoker();
      }
      catch (Mivotor.Torrerix.Functionality.Exporting.ExportMissingPrivilegeException ex)
      {
        s_Logger.Error(ex.Message, ex);
        throw new Brimerel.Torrerix.Sdk.Interfaces.UserManagement.ExportMissingPrivilegeException(ex.Message, ex);
      }
      catch (Mivotor.Torrerix.Common.UserManagement.Core.MissingPrivilegeException ex)
      {
        s_Logger.Error(ex.Message, ex);
        throw new Brimerel.Torrerix.Sdk.Interfaces.UserManagement.MissingPrivilegeException(ex.Message, ex);
      }
    }

    public static Interfaces.RawData.ISpectrum GetSdkWrapper(this Mivotor.Torrerix.RawData.ISpectrum cmSpectrum)
    {
      // Unlike metadata items, spectra are not cached, so two calls on one spectrum return two
      // distinct wrapper objects.
      return (new Spectrum(cmSpectrum));
    }

    public static Interfaces.RawData.IMetadataItem GetSdkWrapper(this Mivotor.Torrerix.RawData.IMetadataItem cmMetadataItem)
    {
      Interfaces.RawData.IMetadataItem wrappedMetadataItem;

      // The first call for an item creates and stores its wrapper, and later calls return that
      // same instance.
      if (!s_MetadataCache.TryGetValue(cmMetadataItem, out wrappedMetadataItem))
      {
        wrappedMetadataItem = new MetadataItem(cmMetadataItem);
        s_MetadataCache.Add(cmMetadataItem, wrappedMetadataItem);
      }

      return wrappedMetadataItem;
    }

    public static Interfaces.RawData.DetectorType GetSdkWrapper(this Mivotor.Torrerix.RawData.DetectorType detectorType)
    {
      // Each source value maps to the same-named SDK value, except SinglWavelength, which maps to
      // SingleWavelength. A value not listed here leaves the switch and reaches the throw.
      switch (detectorType)
      {
        case Mivotor.Torrerix.RawData.DetectorType.Fluorescence:
          return Interfaces.RawData.DetectorType.Fluorescence;
        case Mivotor.Torrerix.RawData.DetectorType.MultiWavelength:
          return Interfaces.RawData.DetectorType.MultiWavelength;
        case Mivotor.Torrerix.RawData.DetectorType.None:
          return Interfaces.RawData.DetectorType.None;
        case Mivotor.Torrerix.RawData.DetectorType.PulsedElectro:
          return Interfaces.RawData.DetectorType.PulsedElectro;
        case Mivotor.Torrerix.RawData.DetectorType.SinglWavelength:
          return Interfaces.RawData.DetectorType.SingleWavelength;
        case Mivotor.Torrerix.RawData.DetectorType.Universal:
          return Interfaces.RawData.DetectorType.Universal;
      }

      throw new ArgumentOutOfRangeException("detectorType");
    }

    public static Interfaces.RawData.ExposureType GetSdkWrapper(this Mivotor.Torrerix.RawData.ExposureType exposureType)
    {
      // Only Detection, Excitation and Emission are mapped. Any other value throws.
      switch (exposureType)
      {
        case Mivotor.Torrerix.RawData.ExposureType.Detection:
          return Interfaces.RawData.ExposureType.Detection;
        case Mivotor.Torrerix.RawData.ExposureType.Excitation:
          return Interfaces.RawData.ExposureType.Excitation;
        case Mivotor.Torrerix.RawData.ExposureType.Emission:
          return Interfaces.RawData.ExposureType.Emission;
      }

      throw new ArgumentOutOfRangeException("exposureType");
    }
  }
}
