using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for gas regulator pressure; scales, clips to ±150 and stamps points with run
    /// time during acquisition.
    /// </summary>
    internal class GasRegPressureChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// Both the value type and the clipping in StorePoint use these, so they must change
        /// together.
        /// </summary>
        private const double GasRegPressureSignalMin = -150;
        private const double GasRegPressureSignalMax = 150;

        //
        // The following fields are used in OnAcqOn, OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstGasRegPressureTimeStampMs;
        /// <summary>
        /// The retention time of the last ACQ ON; every point's time is offset by it so the trace
        /// aligns with the run.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;

        //
        // Constructor
        //

        public GasRegPressureChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // Three decimals within ±150; matches the clipping so stored points are always in the
            // type's range.
            m_signalType = ddk.CreateDouble(GasRegPressureSignalMin, GasRegPressureSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidGasRegPressureChl, m_signalType);
            m_dev.NeedsIntegration = false;   // a Pressure channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Pressure";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // Points are stored only after ACQ ON arms the base and until data finished clears it.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // The value published is the stored factor, a thousandth of the Create argument.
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

            m_firstGasRegPressureTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }

        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstGasRegPressureTimeStampMs = null;
        }

        /// <summary>
        /// Returns early unless armed. Example: factor 10 and raw -20 give -200, clipped to -150.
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
            if (dataPtWithFactor < GasRegPressureSignalMin)
                dataPtWithFactor = GasRegPressureSignalMin;
            if (dataPtWithFactor > GasRegPressureSignalMax)
                dataPtWithFactor = GasRegPressureSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstGasRegPressureTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the Gas Reg Pressure channel acquisition.

            // The zero marker left by ACQ ON becomes the first point's host time; later points are
            // measured from it.
            if (m_firstGasRegPressureTimeStampMs.Value == 0)
                m_firstGasRegPressureTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstGasRegPressureTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // The ACQ ON time in hundredths of a second is ×10 to give ms. Example: 700 (7 s) and
            // 1200 ms gives 8200 ms.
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
