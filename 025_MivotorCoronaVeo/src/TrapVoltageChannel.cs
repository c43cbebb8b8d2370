using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for trap voltage; scales, clips to -50..4500 and stamps points with run time
    /// during acquisition.
    /// </summary>
    internal class TrapVoltageChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// Limits shared by the value type and the clipping; change them together.
        /// </summary>
        private const double TrapVoltageSignalMin = -50;
        private const double TrapVoltageSignalMax = 4500;

        //
        // The following fields are used in OnAcqOn, OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstTrapVoltageTimeStampMs;
        /// <summary>
        /// The ACQ ON retention time added to each point, so the trace lines up with the start of
        /// acquisition.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;

        //
        // Constructor
        //

        public TrapVoltageChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // The type uses the same bounds as the clipping, so clipped points always fit.
            m_signalType = ddk.CreateDouble(TrapVoltageSignalMin, TrapVoltageSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidTrapVoltageChannel, m_signalType);
            m_dev.NeedsIntegration = false;   // a Trap Voltage channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Potential";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // Points are stored only between ACQ ON and data finished, so these subscriptions are
            // required.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // The value published is a thousandth of the factor handed to Create.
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

            m_firstTrapVoltageTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }

        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstTrapVoltageTimeStampMs = null;
        }

        /// <summary>
        /// Returns without storing unless armed. Example: factor 3 and raw -100 give -300, clipped
        /// to -50.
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
            if (dataPtWithFactor < TrapVoltageSignalMin)
                dataPtWithFactor = TrapVoltageSignalMin;
            if (dataPtWithFactor > TrapVoltageSignalMax)
                dataPtWithFactor = TrapVoltageSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstTrapVoltageTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the Trap Voltage channel acquisition.

            // Zero is the armed marker; the first point then sets the base and sits at offset 0.
            if (m_firstTrapVoltageTimeStampMs.Value == 0)
                m_firstTrapVoltageTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstTrapVoltageTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // Adds the ACQ ON time converted from hundredths of a second to ms. Example: 1000 (10
            // s) and 250 ms gives 10250 ms.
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
