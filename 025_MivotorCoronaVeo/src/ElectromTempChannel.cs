using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.PropertySpace;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;
using Mivotor.Torrerix.Symbols.Device;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Monitor channel for electrometer temperature; scales, clips to 0..75 and time-stamps points
    /// during acquisition.
    /// </summary>
    internal class ElectromTempChannel
    {
        // Global definition

        private IChannel m_dev;

        // Global variables
        private readonly Driver m_driver;
        private double m_signalFactor;
        private ITypeDouble m_signalType;
        /// <summary>
        /// Shared by the value type and StorePoint's clipping; a reading above 75 is stored as 75.
        /// </summary>
        private const double ElectromTempSignalMin = 0;
        private const double ElectromTempSignalMax = 75;

        //
        // The following fields are used in OnAcqOn, OnDataFinished and StorePoint
        // to compute in-sequence time from RS-232 data points in StorePoint.
        //

        private long? m_firstElectromTempTimeStampMs;
        /// <summary>
        /// The last ACQ ON retention time, added to each point so it is placed relative to the
        /// start of acquisition.
        /// </summary>
        private RetentionTime m_last_acqOn_RT;

        //
        // Constructor
        //

        public ElectromTempChannel(Driver driver)
        {
            m_driver = driver;

            m_last_acqOn_RT = new RetentionTime(0);
        }


        public void Create(IDDK ddk, string deviceName, string signalUnit, double signalFactor)
        {
            // The type's bounds equal the clip bounds, so clipped points are always valid for the
            // type.
            m_signalType = ddk.CreateDouble(ElectromTempSignalMin, ElectromTempSignalMax, 3);
            m_signalType.Unit = signalUnit;
            m_dev = ddk.CreateChannel(deviceName, Resources.hidElectromTempChannel, m_signalType);
            m_dev.NeedsIntegration = false;   // a Temp channel does not need ChromCorder to integrate it
            m_dev.PhysicalQuantity = "Temp";  // plot the channel in the Hardware Tray on the Instrument Home Panel
            m_dev.SetOwner(Driver.Main.Device);

            // divide by 1000 since signalFactor has this form: Signal/1000 [units]
            m_signalFactor = 0.001 * signalFactor;

            // The time base exists only between ACQ ON and data finished; these handlers maintain
            // it.
            Device.AcquisitionOnCommand.OnCommand += OnAcqOn;
            Device.AcquisitionOffCommand.OnCommand += OnAcqOff;
            Device.OnDataFinished += OnDataFinished;   // called after ChromCorder is fully active after an ACQ ON 
        }

        internal void Connect()
        {
            // The published factor is a thousandth of the Create argument.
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

            m_firstElectromTempTimeStampMs = 0; // issue first time stamp in StorePoint
        }
        private void OnAcqOff(CommandEventArgs args)
        {
        }

        //
        // Initialize the new ACQ ON timestamp base.
        //
        private void OnDataFinished(DataFinishedEventArgs args)
        {
            m_firstElectromTempTimeStampMs = null;
        }

        /// <summary>
        /// Stores only while armed. Example: factor 2 and raw 40 give 80, clipped to 75.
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
            if (dataPtWithFactor < ElectromTempSignalMin)
                dataPtWithFactor = ElectromTempSignalMin;
            if (dataPtWithFactor > ElectromTempSignalMax)
                dataPtWithFactor = ElectromTempSignalMax;

            DataPointEx[] ptEx = new DataPointEx[1];

            //
            // Turn host clock into in-sequence time.
            //
            if (!m_firstElectromTempTimeStampMs.HasValue)
                return;  // a sequence must be running that has not yet started the Temp channel acquisition.

            // The first point after ACQ ON turns the zero marker into the run's base time, giving
            // that point offset 0.
            if (m_firstElectromTempTimeStampMs.Value == 0)
                m_firstElectromTempTimeStampMs = timeStampMs;  // this is the time base for channels at the very beginning of a sequence.


            long seqTime = timeStampMs - m_firstElectromTempTimeStampMs.Value;    // an offset in ms from the host sequence start time
            // Offset in ms plus the ACQ ON time (hundredths ×10). Example: 120 (1.2 s) and 800 ms
            // gives 2000 ms.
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
