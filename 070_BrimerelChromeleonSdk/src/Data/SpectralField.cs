/*
 * Presents an underlying spectral field as an SDK spectrum list. Count, indexing, time lookup,
 * interpolation and enumeration all go to the adaptee's SpectralFieldReader, and each returned
 * spectrum is wrapped. Metadata is wrapped lazily and dropped by ResetAdapters. Raw data export
 * needs the field's parent to be an injection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.RawData;
using Brimerel.Torrerix.Sdk.RawData.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Functionality.Exporting;
using EnumerableExtensions = Brimerel.Torrerix.Sdk.Interfaces.Common.EnumerableExtensions;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class SpectralField : DataItem<Mivotor.Torrerix.Data.ISpectralField>, Interfaces.Data.ISpectralField
  {
    #region Constructor

    public SpectralField(Mivotor.Torrerix.Data.ISpectralField adaptee)
    {
      Initialize(adaptee);
    }

    #endregion

    #region Overrides

    protected override void ResetAdapters()
    {
      base.ResetAdapters();

      m_MetadataAdapter = null;
    }

    #endregion

    #region ISpectralField Members

    #region IChannel Members

    public Interfaces.RawData.ISpectralFieldMetadata Metadata
    {
      get
      {
        // Cached after the first read; ResetAdapters clears it, so the next read wraps the
        // adaptee's current metadata.
        if (m_MetadataAdapter == null) m_MetadataAdapter =
          new SpectralFieldMetadata(Adaptee.Metadata);

        return m_MetadataAdapter;
      }
    }

    public IEnumerable<double> RetentionTimes
    {
      get { return Adaptee.RetentionTimes; }
    }

    public void ExportRawData(string fileName)
    {
      // The adaptee is cast to the data-item interface to reach Parent. A field not held by an
      // injection makes the export throw an SdkException before any file is written.
      var cmInjection = ((Mivotor.Torrerix.Data.IDataItem) Adaptee).Parent as Mivotor.Torrerix.Data.IInjection;
      if (cmInjection == null)
        throw new Interfaces.Common.SdkException(Properties.ImplResources.InternalError);

      RawDataExtensions.PerformExportAction(
        () => RawDataTextExport.ExportSpectralFieldToFile(cmInjection, Adaptee.Name, fileName));
    }

    #endregion

    #region ISpectrumList Members

    public int Count
    {
      get { return Adaptee.SpectralFieldReader.Count; }
    }

    /// <summary>
    /// No range test happens here; index checks are left to the reader.
    /// </summary>
    public ISpectrum this[int index]
    {
      get { return RawDataExtensions.GetSdkWrapper(Adaptee.SpectralFieldReader[index]); }
    }

    /// <summary>
    /// Both time lookups go straight to the reader, which decides what comes back for a time
    /// outside the stored range.
    /// </summary>
    public int IndexAtOrBefore(double time)
    {
      return Adaptee.SpectralFieldReader.IndexAtOrBefore(time);
    }

    public int IndexAtOrAfter(double time)
    {
      return Adaptee.SpectralFieldReader.IndexAtOrAfter(time);
    }

    public ISpectrum InterpolateSpectrum(double time)
    {
      return RawDataExtensions.GetSdkWrapper(Adaptee.SpectralFieldReader.InterpolateSpectrum(time));
    }

    #endregion

    #endregion

    #region IEnumerable<ISpectrum> Members

    /// <summary>
    /// Lazy: nothing is read until the result is enumerated. Each index is then looked up and
    /// wrapped one at a time in the given order, and a duplicate index yields a spectrum each time
    /// it appears.
    /// </summary>
    IEnumerable<ISpectrum> Interfaces.Data.ISpectralField.GetSpectra(IEnumerable<int> indexes)
    {
      return indexes
        .Select(index => Adaptee.SpectralFieldReader[index])
        .Select(adaptee => adaptee.GetSdkWrapper());
    }

    public IEnumerator<ISpectrum> GetEnumerator()
    {
      // Hands the reader's enumerator to SpectrumEnumerator, which supplies the ISpectrum items.
      return new SpectrumEnumerator(Adaptee.SpectralFieldReader.GetEnumerator());
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #region Fields

    private SpectralFieldMetadata m_MetadataAdapter;

    #endregion
  }
}
