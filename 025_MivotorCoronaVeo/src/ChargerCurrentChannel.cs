using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for charger current; scales, clips to ±10 and stamps points with run time
    /// during acquisition.
    /// </summary>
    internal class ChargerCurrentChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// These bounds drive both the value type and the clipping in StorePoint, so editing one
        /// set changes what is displayed and what is accepted.
        /// </summary>
        private const double ChargerCurrentSignalMin = -10;
        private const double ChargerCurrentSignalMax = 10;

        //
        // The following fields are used in OnAcqOn, OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstChargerCurrentTimeStampMs;
        /// <summary>
        /// Holds the retention time of the most recent ACQ ON; each stored point is offset by it.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;

        //
        // Constructor
        //

        public ChargerCurrentChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // Three decimals inside ±10; the same bounds as the clipping, so stored points fit the
            // type.
            m_signalType = ddk.CreateDouble(ChargerCurrentSignalMin, ChargerCurrentSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidChargerCurrentChannel, m_signalType);
            m_dev.NeedsIntegration = false;   // a Current channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Current";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // ACQ ON arms and data finished disarms the time base; without them StorePoint never
            // stores anything.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // Reports the factor in its stored form, a thousandth of the value passed to Create.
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

            m_firstChargerCurrentTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }

        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstChargerCurrentTimeStampMs = null;
        }

        /// <summary>
        /// Drops the point unless armed. Example: factor 0.5 and raw 30 give 15, clipped to 10.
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
            if (dataPtWithFactor < ChargerCurrentSignalMin)
                dataPtWithFactor = ChargerCurrentSignalMin;
            if (dataPtWithFactor > ChargerCurrentSignalMax)
                dataPtWithFactor = ChargerCurrentSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstChargerCurrentTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the Charger Current channel acquisition.

            // The zero marker set by ACQ ON is swapped for the first point's host time, which
            // becomes offset 0.
            if (m_firstChargerCurrentTimeStampMs.Value == 0)
                m_firstChargerCurrentTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstChargerCurrentTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // ACQ ON hundredths times 10 give ms. Example: 50 (0.5 s) and 2000 ms after the base
            // gives 2500 ms.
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
