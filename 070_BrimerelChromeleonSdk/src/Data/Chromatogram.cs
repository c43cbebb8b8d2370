using System.Linq.Expressions;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.RawData.Collections;
using Brimerel.Torrerix.Sdk.RawData;
using Brimerel.Torrerix.Sdk.RawData.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// SDK implementation for <see cref="IChromatogram"/>
    /// </summary>
    internal class Chromatogram: DataItem<Mivotor.Torrerix.Data.IChromatogram>, IChromatogram
    {
        #region Fields

        /// <summary>
        /// Storage for <see cref="IDataPointList"/> object
        /// </summary>
        private DataPointList m_DataPointsAdapter;

        /// <summary>
        /// Storage for <see cref="ISignalMetadata"/> object
        /// </summary>
        private SignalMetadata m_MetaDataAdapter;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="Chromatogram"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">When <paramref name="adaptee"/> is null.</exception>
        public Chromatogram(Mivotor.Torrerix.Data.IChromatogram adaptee)
        {
            Initialize(adaptee);
        }

        #endregion

        #region DataItem<Torrerix.Data.IChromatogram> Overrides

        /// <summary>
        /// Notifies that a property value has changed. To avoid excessive parent firing,
        /// notifications for changes in properties of sub-objects are not passed to the
        /// parent object.
        /// </summary>
        /// <param name="info">Property name.</param>
        protected override void NotifyPropertyChanged(string info)
        {
            // Check for parent property change
            if (string.Equals(info, ParentPropertyName,
                    System.StringComparison.OrdinalIgnoreCase))
            {
                // Injection is derived through the parent chain. When the parent changes,
                // listeners are also told that Injection changed.
                NotifyPropertyChanged(DataItemImplExtensions.GetPropertyName(() => Injection));
            }
            base.NotifyPropertyChanged(info);
        }

        /// <summary>
        /// Notifies that a property value is about to change.
        /// To avoid excessive parent firing, notifications for changes in properties of 
        /// sub-objects are not passed to the parent object.
        /// </summary>
        /// <param name="info">Property name.</param>
        protected override void NotifyPropertyChanging(string info)
        {
            // Check for sub-object name change
            if (string.Equals(info, ParentPropertyName,
                    System.StringComparison.OrdinalIgnoreCase))
            {
                // Same rule for the changing notice. The Injection notice goes out before the
                // parent's own notice.
                NotifyPropertyChanging(DataItemImplExtensions.GetPropertyName(() => Injection));
            }
            base.NotifyPropertyChanging(info);
        }

        /// <summary>
        /// Reset internal adapters
        /// </summary>
        protected override void ResetAdapters()
        {
            base.ResetAdapters();
            // The cached adapters are dropped so the next DataPoints or Metadata access rebuilds
            // them from the current adaptee.
            m_DataPointsAdapter = null;
            m_MetaDataAdapter = null;
        }

        #endregion

        #region IChromatogram Members

        public IInjection Injection
        {
            get
            {
                IInjection injection = null;

                // Returns null unless the parent is an ISignal whose parent is an IInjection.
                ISignal signal = Parent as ISignal;
                if (signal != null)
                {
                    injection = signal.Parent as IInjection;
                }

                return injection;
            }
        }

        /// <summary>
        /// Metadata about this signal.
        /// </summary>
        public ISignalMetadata Metadata
        {
            get
            {
                // Created on first access and reused until ResetAdapters clears it.
                if (m_MetaDataAdapter == null)
                {
                    m_MetaDataAdapter = new SignalMetadata(Adaptee.Signal);
                }
                return m_MetaDataAdapter;
            }
        }

        /// <summary>
        /// Data points in this channel.
        /// </summary>
        public IDataPointList DataPoints
        {
            get
            {
                if (m_DataPointsAdapter == null)
                {
                    // Same lazy rule: one DataPointList per adaptee reader, kept until
                    // ResetAdapters.
                    m_DataPointsAdapter = new DataPointList(Adaptee.SignalReader);
                }
                return m_DataPointsAdapter;
            }
        }

        /// <summary>
        /// Export chromatogram to file.
        /// </summary>
        /// <param name="fileName">File selected for export.</param>
        public void ExportRawData(string fileName)
        {
            // This uses the adaptee's own Injection, not the Injection property above, with the
            // data item name as the channel. The export type is always PeakData.
            Mivotor.Torrerix.Functionality.Exporting.RawDataTextExport.ExportChannelToFile(
                                                Adaptee.Injection, 
                                                ((Mivotor.Torrerix.Data.IDataItem)Adaptee).Name,
                                                Mivotor.Torrerix.Functionality.Exporting.ExportDataType.PeakData,
                                                fileName);
        }
        
        #endregion
    }
}
