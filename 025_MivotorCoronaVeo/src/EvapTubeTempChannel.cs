using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for evaporation tube temperature; scales, clips to 0..120 and time-stamps
    /// points during acquisition.
    /// </summary>
    internal class EvapTubeTempChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// Used by both the value type and StorePoint's clipping; negative readings are raised to
        /// 0.
        /// </summary>
        private const double EvapTubeTempSignalMin = 0;
        private const double EvapTubeTempSignalMax = 120;

        //
        // The following fields are used in OnAcqOn, OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstEvapTubeTempTimeStampMs;
        /// <summary>
        /// Retention time at the last ACQ ON, kept as the time stamp offset for every point in the
        /// run.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;

        //
        // Constructor
        //

        public EvapTubeTempChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // Type bounds match the clip bounds, so every stored point is inside the type's range.
            m_signalType = ddk.CreateDouble(EvapTubeTempSignalMin, EvapTubeTempSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidEvapTubeTempChannel, m_signalType);
            m_dev.NeedsIntegration = false;   // a Temp channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Temp";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // Until ACQ ON fires, the time base stays null and StorePoint discards everything.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // Publishes a thousandth of the Create argument, the form the factor is stored in.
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

            m_firstEvapTubeTempTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }

        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstEvapTubeTempTimeStampMs = null;
        }

        /// <summary>
        /// Stores only while armed. Example: factor 1 and raw 135 give 135, clipped to 120; raw -2
        /// gives 0.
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
            if (dataPtWithFactor < EvapTubeTempSignalMin)
                dataPtWithFactor = EvapTubeTempSignalMin;
            if (dataPtWithFactor > EvapTubeTempSignalMax)
                dataPtWithFactor = EvapTubeTempSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstEvapTubeTempTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the Temp channel acquisition.

            // After ACQ ON the zero marker is replaced by the first point's host time, so that
            // point lands exactly at the ACQ ON time.
            if (m_firstEvapTubeTempTimeStampMs.Value == 0)
                m_firstEvapTubeTempTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstEvapTubeTempTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // The retention time is in hundredths of a second and ×10 gives ms. Example: 600 (6 s)
            // and 1500 ms gives 7500 ms.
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
