/*
 * Adapts spectral field metadata to the SDK interface: scalar values are forwarded on each read,
 * the time, scan and signal axes are wrapped lazily and cached, and the detector type and
 * structured metadata items are converted through wrapper extensions. MsRawMetadata derives from
 * this class without adding anything.
 */
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.RawData
{
    internal class SpectralFieldMetadata : Common.AdapterItem<Mivotor.Torrerix.RawData.ISpectralFieldMetadata>,
        Interfaces.RawData.ISpectralFieldMetadata
    {
        /// <summary>
        /// Axis wrappers, each null until its property is first read and then reused.
        /// </summary>
        private Axis m_TimeAxisAdapter;
        private Axis m_ScanAxisAdapter;
        private Axis m_SignalAxisAdapter;

        public SpectralFieldMetadata(Mivotor.Torrerix.RawData.ISpectralFieldMetadata adaptee) : base(adaptee)
        {
        }

        public bool IsTimeContinuous => Adaptee.IsTimeContinuous;

        public Interfaces.RawData.IAxis TimeAxis
        {
            get
            {
                // A field that never asks for an axis never wraps one; once built, the same
                // wrapper is returned each time.
                if (m_TimeAxisAdapter == null)
                    m_TimeAxisAdapter = new Axis(Adaptee.TimeAxis);
                return m_TimeAxisAdapter;
            }
        }

        public double StepMin => Adaptee.StepMin;
        public double StepMax => Adaptee.StepMax;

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

        public string Name => Adaptee.Name;
        public bool IsFinished => Adaptee.IsFinished;
        public Interfaces.RawData.DetectorType DetectorType => Adaptee.DetectorType.GetSdkWrapper();
        public string DetectorDevice => Adaptee.DetectorDevice;
        public string DetectorSerialNumber => Adaptee.DetectorSerialNumber;
        public string DriverId => Adaptee.DriverId;

        public IEnumerable<Interfaces.RawData.IMetadataItem> StructuredSpectrumMetadata 
            => Adaptee.StructuredSpectrumMetadata.Select(cmMetaDataItem => cmMetaDataItem.GetSdkWrapper());

    }
}
