using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for high voltage; scales, clips to -50..4500 and time-stamps points during
    /// acquisition.
    /// </summary>
    internal class HighVoltageChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// Shared by the value type and the clipping in StorePoint; widening one without the other
        /// lets points be clipped early or fall outside the type.
        /// </summary>
        private const double HighVoltageSignalMin = -50;
        private const double HighVoltageSignalMax = 4500;

        //
        // The following fields are used in OnAcqOn, OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstHighVoltageTimeStampMs;
        /// <summary>
        /// The last ACQ ON retention time, kept to offset every point's time stamp.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;

        //
        // Constructor
        //

        public HighVoltageChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // Type range equals the clip range, so stored values are always accepted.
            m_signalType = ddk.CreateDouble(HighVoltageSignalMin, HighVoltageSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidHighVoltageChannel, m_signalType);
            m_dev.NeedsIntegration = false;   // a High Voltage channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Potential";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // ACQ ON arms the time base and data finished clears it; StorePoint depends on both to
            // decide whether to store.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // Reports the factor as stored, a thousandth of the Create argument.
            Device.SignalFactorProperty.Update(m_signalFactor);
            Device.AcquisitionStateProperty.Update((int)AcquisitionState.Idle);
        }

        internal void Disconnect()
        {

        }

        // The following private methods (OnAcqOn, OnAcqOff and OnDataFinished) are only called by ChromCorder for channel devices that need
        // their own data channel. E.g. ChromCorder Event, ChromCorder Full Detector, UV Response, MassSpec Response.

        private void OnAcqOn(CommandEventArgs args)
        {
            m_last_acqOn_RT = args.RetentionTime;

            m_firstHighVoltageTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }

        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstHighVoltageTimeStampMs = null;
        }

        /// <summary>
        /// Stores one point only while armed. Example: factor 5 and raw 1000 give 5000, clipped to
        /// 4500.
        /// </summary>
        internal void StorePoint(long timeStampMs, double dataPt)
        {
            // Clip data to signal ranges
            double dataPtWithFactor = dataPt;

            // signalFactor is in scaling factor times 1000 (digits in rs232 are <1000
            double signalFactor = m_signalFactor * 1000;
            // compute the value that your signal display needs based on the scale factor
            dataPtWithFactor *= signalFactor;

            // Perform range check
            if (dataPtWithFactor < HighVoltageSignalMin)
                dataPtWithFactor = HighVoltageSignalMin;
            if (dataPtWithFactor > HighVoltageSignalMax)
                dataPtWithFactor = HighVoltageSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstHighVoltageTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the High Voltage channel acquisition.

            // The first point after ACQ ON replaces the zero marker and becomes time zero for this
            // run.
            if (m_firstHighVoltageTimeStampMs.Value == 0)
                m_firstHighVoltageTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstHighVoltageTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // ms offset plus the ACQ ON time in ms (hundredths × 10). Example: 300 and 40 ms gives
            // 3040 ms.
            ptEx[0] = new DataPointEx(seqTime + (10 * m_last_acqOn_RT.HundredthSeconds), dataPtWithFactor);

            // Update the signal
            Device.UpdateDataEx(ptEx);
        }

        // Access to all properties that this class manages.

        // Sample data channel.

        internal IChannel Device
        {
            get { return m_dev; }
        }

        internal Driver Driver
        {
            get { return m_driver; }
        }

    }
}
