using System;
using System.Collections;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.RawData;
using Brimerel.Torrerix.Sdk.RawData.Collections;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Implementation of the <see cref="Interfaces.Data.ILibrarySpectrum"/> interface.
    /// </summary>
    internal class LibrarySpectrum : DataItem<Mivotor.Torrerix.Data.ILibrarySpectrum>, Interfaces.Data.ILibrarySpectrum
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LibrarySpectrum"/> class.
        /// </summary>
        /// <param name="adaptee">The <see cref="Mivotor.Torrerix.Data.ILibrarySpectrum"/> to forward calls to.</param>
        public LibrarySpectrum(Mivotor.Torrerix.Data.ILibrarySpectrum adaptee)
        {
            Initialize(adaptee);
        }

        #endregion Constructors

        #region IInternalDataItem Overrides

        /// <summary>
        /// Resets the none SDK specific adapter objects (only called when the adaptee has been set anew).
        /// </summary>
        protected override void ResetAdapters()
        {
            // The axis and data point adapters wrap members of the old adaptee. Clearing them
            // makes the next access rebuild them from the new one.
            base.ResetAdapters();

            m_ScanAxisAdapter = null;
            m_SignalAxisAdapter = null;
            m_DataPointListAdapter = null;
            m_AdditionalMetadata = null;
        }

        #endregion IInternalDataItem Overrides

        #region Private methods

        /// <summary>
        /// Returns an instance of the class <see cref="DataPointList"/>.
        /// </summary>
        private DataPointList DataPointListAdapter
        {
            get
            {
                // The adapter is built on first access and reused. Count, the indexer, both index
                // searches and both enumerators all go through this one instance.
                if (m_DataPointListAdapter == null)
                {
                    // The whole spectrum adaptee is passed, because the spectrum itself is the
                    // source of the data points.
                    m_DataPointListAdapter = new DataPointList(Adaptee);
                }
                return m_DataPointListAdapter;
            }
        }

        private Brimerel.Torrerix.Sdk.RawData.Axis m_ScanAxisAdapter;
        private Brimerel.Torrerix.Sdk.RawData.Axis m_SignalAxisAdapter;
        private DataPointList m_DataPointListAdapter;
        #endregion Private methods

        #region ILibrarySpectrum Members

        /// <summary>
        /// Gets or sets the title of the library spectrum.
        /// </summary>
        /// <value>The title of the library spectrum.</value>
        public string Title
        {
            get
            {
                return Adaptee.Title;
            }
            set
            {
                // The change goes through SetPropertyValue and is not written straight to the
                // adaptee.
                SetPropertyValue<string>(value, () => Title,
                    (newValue) => Adaptee.Title = newValue);
            }
        }

        #endregion ILibrarySpectrum Members

        #region ISelfContainedSpectrum Members

        /// <summary>
        ///  The detector device on which the spectrum was recorded.
        /// </summary>
        public string DetectorDevice
        {
            get
            {
                // The explicit cast throws InvalidCastException if the adaptee does not implement
                // ISelfContainedSpectrum. StepMax, StepMin and TimeUnit below make the same cast.
                return ((Mivotor.Torrerix.Data.ISelfContainedSpectrum)Adaptee).DetectorDevice;
            }
        }

        /// <summary>
        ///  The detector maximum axis value on which the spectrum was recorded.
        /// </summary>
        public double StepMax
        {
            get
            {
                return ((Mivotor.Torrerix.Data.ISelfContainedSpectrum)Adaptee).StepMax;
            }
        }

        /// <summary>
        ///  The detector minimum axis value on which the spectrum was recorded.
        /// </summary>
        public double StepMin
        {
            get
            {
                return ((Mivotor.Torrerix.Data.ISelfContainedSpectrum)Adaptee).StepMin;
            }
        }

        /// <summary>
        ///  The time unit of the retention time.
        /// </summary>
        public string TimeUnit
        {
            get
            {
                return ((Mivotor.Torrerix.Data.ISelfContainedSpectrum)Adaptee).TimeUnit;
            }
        }
        
        #endregion ISelfContainedSpectrum Members

        #region ISpectrum Members

        /// <summary>
        /// The additional metadata.
        /// </summary>
        public IEnumerable<Brimerel.Torrerix.Sdk.Interfaces.RawData.IMetadataItem> AdditionalMetadata
        {
            get
            {
                // The metadata is wrapped once on first access, and the same wrapper is returned
                // afterwards.
                if (m_AdditionalMetadata == null)
                {
                    m_AdditionalMetadata = new Brimerel.Torrerix.Sdk.RawData.Collections.AdditionalMetadata(Adaptee.AdditionalMetadata);
                }
                return m_AdditionalMetadata;
            }
        }

        private Brimerel.Torrerix.Sdk.RawData.Collections.AdditionalMetadata m_AdditionalMetadata;

        /// <summary>
        /// The comment.
        /// </summary>
        public string Comment
        {
            get
            {
                return Adaptee.Comment;
            }
        }

        /// <summary>
        /// The integration time.
        /// </summary>
        public double? IntegrationTime
        {
            get
            {
                return Adaptee.IntegrationTime;
            }
        }

        /// <summary>
        /// The reference bandwidth.
        /// </summary>
        public double? ReferenceBandwidth
        {
            get
            {
                return Adaptee.ReferenceBandwidth;
            }
        }

        /// <summary>
        /// The reference scan axis value.
        /// </summary>
        public double? ReferenceScanAxisValue
        {
            get
            {
                return Adaptee.ReferenceScanAxisValue;
            }
        }

        /// <summary>
        /// The retention time.
        /// </summary>
        public double RetentionTime
        {
            get
            {
                return Adaptee.RetentionTime;
            }
        }

        /// <summary>
        /// The scan axis unit.
        /// </summary>
        public IAxis ScanAxis
        {
            get
            {
                // This adapter is created lazily and cleared by ResetAdapters, so it always
                // follows the current adaptee's scan axis.
                if (m_ScanAxisAdapter == null)
                {
                    m_ScanAxisAdapter = new Axis(Adaptee.ScanAxis);
                }
                return m_ScanAxisAdapter;
            }
        }

        /// <summary>
        /// The signal axis unit.
        /// </summary>
        public IAxis SignalAxis
        {
            get
            {
                // This adapter is created lazily and cleared by ResetAdapters, so it always
                // follows the current adaptee's signal axis.
                if (m_SignalAxisAdapter == null)
                {
                    m_SignalAxisAdapter = new Axis(Adaptee.SignalAxis);
                }
                return m_SignalAxisAdapter;
            }
        }

        #endregion ISpectrum Members

        #region IDataPointList Members

        /// <summary>
        /// Gets the count of IDataPoint elements in the list.
        /// </summary>
        public int Count
        {
            get { return DataPointListAdapter.Count; }
        }

        /// <summary>
        /// Returns the index of the element with the smallest x value that is larger or equal than the given x value.
        /// </summary>
        /// <param name="x">The x value to search for.</param>
        /// <returns>The index of the element with the smallest x value that is larger or equal than the given x value.</returns>
        public int IndexAtOrAfter(double x)
        {
            // The search result, including the value returned when no point qualifies, is whatever
            // DataPointList returns.
            return DataPointListAdapter.IndexAtOrAfter(x);
        }

        /// <summary>
        /// Returns the index of the element with the largest x value that is less or equal than the given x value.
        /// </summary>
        /// <param name="x">The x value to search for.</param>
        /// <returns>The index of the element with the largest x value that is less or equal than the given x value.</returns>
        public int IndexAtOrBefore(double x)
        {
            return DataPointListAdapter.IndexAtOrBefore(x);
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">Index of the element.</param>
        /// <returns>Element at the specified index.</returns>
        public IDataPoint this[int index]
        {
            // The valid index range and the failure on a bad index come from DataPointList.
            get { return DataPointListAdapter[index]; }
        }

        #endregion IDataPointList Members

        #region IEnumerable<IDataPoint> Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerator<IDataPoint> that can be used to iterate through the collection.</returns>
        public IEnumerator<IDataPoint> GetEnumerator()
        {
            return DataPointListAdapter.GetEnumerator();
        }

        #endregion IEnumerable<IDataPoint> Members

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator is the same generic enumerator from the shared adapter.
            return DataPointListAdapter.GetEnumerator();
        }

        #endregion IEnumerable Members
    }
}
