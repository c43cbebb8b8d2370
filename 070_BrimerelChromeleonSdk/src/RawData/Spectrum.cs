/*
 * Adapts one spectrum to the SDK interface, combining its scalar properties, its axes, its
 * additional metadata and list-like access to its data points. The axes, the metadata collection
 * and the data point list are each wrapped on first use and reused afterwards. Count, indexing,
 * both index searches and enumeration all go through one shared DataPointList built over the
 * wrapped spectrum.
 */
using System.Collections;
using System.Collections.Generic;
using Mivotor.Torrerix.RawData;
using Brimerel.Torrerix.Sdk.RawData.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using IMetadataItem = Brimerel.Torrerix.Sdk.Interfaces.RawData.IMetadataItem;

namespace Brimerel.Torrerix.Sdk.RawData
{
    internal class Spectrum : Common.AdapterItem<Mivotor.Torrerix.RawData.ISpectrum>,
        Interfaces.RawData.ISpectrum
    {
        private Axis m_ScanAxisAdapter;
        private Axis m_SignalAxisAdapter;
        private DataPointList m_DataPointListAdapter;
        private Collections.AdditionalMetadata m_AdditionalMetadata;

        public Spectrum(Mivotor.Torrerix.RawData.ISpectrum adaptee) : base(adaptee) { }

        /// <summary>
        /// Creates the point list over the wrapped spectrum once, so every point member shares the
        /// same instance.
        /// </summary>
        private DataPointList DataPointListAdapter
        {
            get
            {
                if (m_DataPointListAdapter == null)
                    m_DataPointListAdapter = new DataPointList(Adaptee);
                return m_DataPointListAdapter;
            }
        }

        /// <summary>
        /// Only the wrapped items are returned; the keys of the underlying dictionary are dropped.
        /// </summary>
        public IEnumerable<IMetadataItem> AdditionalMetadata
        {
            get
            {
                if (m_AdditionalMetadata == null)
                    m_AdditionalMetadata = new Collections.AdditionalMetadata(Adaptee.AdditionalMetadata);
                return m_AdditionalMetadata;
            }
        }

        public double RetentionTime => Adaptee.RetentionTime;

        public Interfaces.RawData.IAxis ScanAxis
        {
            get
            {
                if (m_ScanAxisAdapter == null) 
                    m_ScanAxisAdapter = new Axis(Adaptee.ScanAxis);
                return m_ScanAxisAdapter;
            }
        }

        public Interfaces.RawData.IAxis SignalAxis
        {
            get
            {
                if (m_SignalAxisAdapter == null)
                    m_SignalAxisAdapter = new Axis(Adaptee.SignalAxis);
                return m_SignalAxisAdapter;
            }
        }

        public double? IntegrationTime => Adaptee.IntegrationTime;
        public double? ReferenceScanAxisValue => Adaptee.ReferenceScanAxisValue;
        public double? ReferenceBandwidth => Adaptee.ReferenceBandwidth;
        public string Comment => Adaptee.Comment;

        public int Count => DataPointListAdapter.Count;

        /// <summary>
        /// Delegated search; what is returned, including when no point qualifies, is decided by
        /// DataPointList.
        /// </summary>
        public int IndexAtOrAfter(double x)
        {
            return DataPointListAdapter.IndexAtOrAfter(x);
        }

        public int IndexAtOrBefore(double x)
        {
            return DataPointListAdapter.IndexAtOrBefore(x);
        }

        public Interfaces.RawData.IDataPoint this[int index] => DataPointListAdapter[index];
        public IEnumerator<Interfaces.RawData.IDataPoint> GetEnumerator() { return DataPointListAdapter.GetEnumerator(); }
        /// <summary>
        /// The non-generic path uses the same list, so both enumeration routes yield the same
        /// points.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() { return DataPointListAdapter.GetEnumerator(); }
       
    }
}
