/*
 * Exposes a signal's metadata through the SDK interface, reading most values from the wrapped
 * signal's Metadata object on each access. The creation version instead comes from the signal's
 * reader, and the audit level and exposure type are converted to SDK types through wrapper
 * extensions. The two axis wrappers are created on first use and then reused for the lifetime of
 * this object.
 */
using System;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.RawData.Collections;
using Brimerel.Torrerix.Sdk.Utilities;
using IAxis = Brimerel.Torrerix.Sdk.Interfaces.RawData.IAxis;
using ISignalMetadata = Brimerel.Torrerix.Sdk.Interfaces.RawData.ISignalMetadata;

namespace Brimerel.Torrerix.Sdk.RawData
{
    internal class SignalMetadata : Common.AdapterItem<Mivotor.Torrerix.Data.ISignal>, ISignalMetadata
    {
        /// <summary>
        /// Cached axis wrappers; each stays null until its property is first read.
        /// </summary>
        private Axis m_SignalAxisAdapter;
        private Axis m_TimeAxisAdapter;

        public SignalMetadata(Mivotor.Torrerix.Data.ISignal adaptee) : base(adaptee) {}

        public string ChannelName => Adaptee.Metadata.ChannelName;
        /// <summary>
        /// Taken from the signal reader, not from Metadata like the neighbouring properties.
        /// </summary>
        public Version CreationVersion => Adaptee.SignalReader.CreationVersion;
        public int DataPointCount => Adaptee.Metadata.DataPointCount;
        public string DetectorDevice => Adaptee.Metadata.DetectorDevice;
        public string DriverId => Adaptee.Metadata.DriverId;
        public bool IsContinuous => Adaptee.Metadata.IsContinuous;
        public bool IsEvaluated => Adaptee.Metadata.IsEvaluated;
        public bool IsFinished => Adaptee.Metadata.IsFinished;
        public bool IsVirtualChannel => Adaptee.Metadata.IsVirtualChannel;
        /// <summary>
        /// Fixed at false for every signal; nothing is read from the wrapped metadata.
        /// </summary>
        public bool IsOnlineExtract => false;
        public string Label => Adaptee.Metadata.Label;
        public AuditLevel Level => Adaptee.Metadata.Level.GetSdkWrapper();

        public IAxis SignalAxis
        {
            get
            {
                // The wrapper is built only on first access, so later reads return the same Axis
                // instance around the axis seen at that moment.
                if (m_SignalAxisAdapter == null)
                    m_SignalAxisAdapter = new Axis(Adaptee.Metadata.SignalAxis);
                return m_SignalAxisAdapter;
            }
        }

        public double StepMax => Adaptee.Metadata.StepMax;
        public double StepMin => Adaptee.Metadata.StepMin;

        public IAxis TimeAxis
        {
            get
            {
                // Same lazy pattern as SignalAxis: one Axis per instance, created on the first
                // read.
                if (m_TimeAxisAdapter == null)
                    m_TimeAxisAdapter = new Axis(Adaptee.Metadata.TimeAxis);
                return m_TimeAxisAdapter;
            }
        }

        public string User => Adaptee.Metadata.User;

        public bool IsExposure => Adaptee.Metadata.IsExposure;

        public string ExposureTime => Adaptee.Metadata.ExposureTime;    
        public Interfaces.RawData.ExposureType ExposureType => Adaptee.Metadata.ExposureType.GetSdkWrapper();
    }
}
