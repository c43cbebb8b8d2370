using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for the flow ratio; scales, clips to ±1.5 and stamps each point with run
    /// time during acquisition.
    /// </summary>
    internal class FlowRatioChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// Used both for the value type in Create and for clipping in StorePoint; keep them in
        /// step.
        /// </summary>
        private const double FlowRatioSignalMin = -1.5;
        private const double FlowRatioSignalMax = 1.5;

        //
        // The following fields are used in OnAcqOn, OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstFlowRatioTimeStampMs;
        /// <summary>
        /// Retention time of the last ACQ ON, added to each point's offset so the trace starts
        /// where acquisition began.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;

        //
        // Constructor
        //

        public FlowRatioChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // Three decimals keep ratio resolution at 0.001 inside ±1.5.
            m_signalType = ddk.CreateDouble(FlowRatioSignalMin, FlowRatioSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidFlowRatioChannel, m_signalType);
            m_dev.NeedsIntegration = false;   // a Flow ratio channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Ratio";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // The time base is armed by ACQ ON and cleared by data finished; without these
            // handlers no point is ever stored.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // The published factor is a thousandth of the value given to Create.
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

            m_firstFlowRatioTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }


        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstFlowRatioTimeStampMs = null;
        }

        /// <summary>
        /// Drops points unless ACQ ON has armed the time base. Example: factor 1 and raw 2 give 2,
        /// clipped to 1.5.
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
            if (dataPtWithFactor < FlowRatioSignalMin)
                dataPtWithFactor = FlowRatioSignalMin;
            if (dataPtWithFactor > FlowRatioSignalMax)
                dataPtWithFactor = FlowRatioSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstFlowRatioTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the Flow Ratio channel acquisition.

            // Zero marks a freshly armed run; the first point after ACQ ON becomes the base and
            // gets offset 0.
            if (m_firstFlowRatioTimeStampMs.Value == 0)
                m_firstFlowRatioTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstFlowRatioTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // The retention time is in hundredths of a second, so times 10 gives ms. Example: 250
            // (2.5 s) and 100 ms after the base gives 2600 ms.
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
