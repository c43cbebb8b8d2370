using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for the total flow reading; scales each raw point, clips it to the range
    /// below and stamps it with run time while an acquisition is active.
    /// </summary>
    internal class TotalFlowChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// These limits are used both for the channel's value type and for clipping in StorePoint,
        /// so changing one range changes both.
        /// </summary>
        private const double TotalFlowSignalMin = -1;
        private const double TotalFlowSignalMax = 10;

        //
        // The following fields are used in OnAcqOn(), OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstTotalFlowTimeStampMs;
        /// <summary>
        /// Retention time of the last ACQ ON; StorePoint adds it so points continue from the time
        /// the acquisition was started.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;


        //
        // Constructor
        //

        public TotalFlowChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // Three decimals; the range matches the clip limits, so a clipped point always fits
            // the type.
            m_signalType = ddk.CreateDouble(TotalFlowSignalMin, TotalFlowSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidTotalFlowChannel, m_signalType);
            m_dev.NeedsIntegration = false;   // a pressure channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Pressure";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // Without these handlers the time base is never armed and StorePoint drops every
            // point.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // Publishes the stored factor, which is a thousandth of the value passed to Create.
            Device.SignalFactorProperty.Update(m_signalFactor);
            Device.AcquisitionStateProperty.Update((int)AcquisitionState.Idle);
        }

        internal void Disconnect()
        {
        }

        // The following private methods (OnAcqOn, OnAcqOff and OnDataFinished) are only called by ChromCorder for channel devices that need
        // their own data channel. E.g. ChromCorderEvent, ChromCorder Full Detector, UV Response, MassSpec Response.

        private void OnAcqOn(CommandEventArgs args)
        {
            m_last_acqOn_RT = args.RetentionTime;

            m_firstTotalFlowTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }

        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstTotalFlowTimeStampMs = null;
        }

        /// <summary>
        /// Points arriving before ACQ ON or after data finished are dropped. Example: factor 2
        /// stored as 0.002, raw 3000 gives 3000 * 2 = 6000, clipped to 10.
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
            if (dataPtWithFactor < TotalFlowSignalMin)
                dataPtWithFactor = TotalFlowSignalMin;
            if (dataPtWithFactor > TotalFlowSignalMax)
                dataPtWithFactor = TotalFlowSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstTotalFlowTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the Total Flow channel acquisition.

            // Zero means armed but no point seen yet; the first point sets the base, so its
            // seqTime is 0.
            if (m_firstTotalFlowTimeStampMs.Value == 0)
                m_firstTotalFlowTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstTotalFlowTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // HundredthSeconds times 10 gives ms. Example: ACQ ON at 12.34 s (1234) and a point
            // 500 ms after the first gives 500 + 12340 = 12840 ms.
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
