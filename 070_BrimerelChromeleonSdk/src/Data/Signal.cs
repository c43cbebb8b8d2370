/*
 * Wraps a host signal so that SDK callers get adapters for its chromatogram, data points and
 * metadata. Each adapter is built on first access and cached in a field until ResetAdapters clears
 * them. A parent property-change notification is also raised under the Injection name, because
 * Injection is read from Parent. ExportRawData passes the signal's injection and name to a text
 * exporter and runs it through PerformExportAction.
 */
using System;
using System.Linq.Expressions;

using Mivotor.Torrerix.Functionality.Exporting;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.RawData.Collections;
using Brimerel.Torrerix.Sdk.RawData;
using Brimerel.Torrerix.Sdk.RawData.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>Represents a Signal.</summary>
    internal class Signal : ParentItem<Mivotor.Torrerix.Data.ISignal>, ISignal
    {
        /// <summary>
        /// Lazily built adapter caches; null means the matching property builds a new one on its
        /// next read.
        /// </summary>
        DataPointList m_DataPointsAdapter;
        SignalMetadata m_MetaDataAdapter;
        Chromatogram m_ChromatogramAdapter;

        public Signal(Mivotor.Torrerix.Data.ISignal adaptee)
        {
            Initialize(adaptee);
        }

        /// <summary>
        /// Runs the base reset first, then drops the three caches so later reads wrap the adaptee's
        /// current objects.
        /// </summary>
        protected override void ResetAdapters()
        {
            base.ResetAdapters();
            m_DataPointsAdapter = null;
            m_MetaDataAdapter = null;
            m_ChromatogramAdapter = null;
        }


        protected override void NotifyPropertyChanged(string info)
        {
            // Injection is derived from Parent, so a Parent notification is repeated under the
            // Injection name before the base raises the original one.
            if (string.Equals(info, ParentPropertyName, StringComparison.OrdinalIgnoreCase))
                NotifyPropertyChanged (DataItemImplExtensions.GetPropertyName(() => Injection));

            base.NotifyPropertyChanged (info);
        }

        protected override void NotifyPropertyChanging(string info)
        {
            // Mirrors the changed case, so listeners receive a changing notice for Injection as
            // well as for the parent.
            if (string.Equals(info, ParentPropertyName, StringComparison.OrdinalIgnoreCase))
                NotifyPropertyChanging (DataItemImplExtensions.GetPropertyName(() => Injection));

            base.NotifyPropertyChanging (info);
        }

        #region ISignal implementation

        /// <summary>Gets the injection to which the signal belongs.</summary>
        public IInjection Injection
        {
            // The as cast yields null when the parent is not an injection, rather than throwing.
            get { return Parent as IInjection; }
        }

        /// <summary>Gets the chromatogram of the signal.</summary>
        public IChromatogram Chromatogram
        {
            get
            {
                if (m_ChromatogramAdapter == null)
                    m_ChromatogramAdapter = new Chromatogram (Adaptee.Chromatogram);

                return m_ChromatogramAdapter;
            }
        }

        /// <summary>Gets the points of the signal.</summary>
        public IDataPointList DataPoints
        {
            get
            {
                // DataPointList is built over the adaptee's SignalReader from the first read.
                if (m_DataPointsAdapter == null)
                    m_DataPointsAdapter = new DataPointList(Adaptee.SignalReader);

                return m_DataPointsAdapter;
            }
        }
                
        /// <summary>Gets the metadata associate with the signal.</summary>
        public ISignalMetadata Metadata
        {
            get
            {
                if (m_MetaDataAdapter == null)
                    m_MetaDataAdapter = new SignalMetadata(Adaptee);

                return m_MetaDataAdapter;
            }
        }
                
        /// <summary>Exports the raw data from a signal to the specified file.</summary>
        public void ExportRawData(string fileName)
        {
            RawDataExtensions.PerformExportAction ( () => {
                // The export is addressed by the chromatogram's injection plus this signal's name,
                // and only raw data values are written to fileName.
                RawDataTextExport.ExportChannelToFile (Adaptee.Chromatogram.Injection, Adaptee.Name, ExportDataType.RawDataValues, fileName);
            });
        }
        #endregion
    }
}
