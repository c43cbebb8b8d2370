using System;
using ResponseCode = GalleVan.LC200Series.TELNELIX.CommandResponseEnums;
using System.Globalization;
using System.Threading;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace GalleVan.LC200Series.TELNELIX
{
    /// <summary>
    /// This class provides a single DAD detector Channel to Chromeleon
    /// </summary>
    internal class TELNELIXSingleChannel
    {
        #region Diode range limits

        private const int MinWavelength = 195;
        private const int MaxWavelength = 695;

        #endregion

        #region Member

        private IChannel m_MyCmChannel;
        private TELNELIXDriver m_MyDriver;

        private int m_ChannelIndex;

        private bool m_AcquisitionRunning;
        private double? m_AutozeroAtThisTimestamp;
        private TELNELIXEventArgHandler m_EventArgHandler;
        private double m_signalFactor;
        private int m_offset;

        // Chromeleon channel params
        private IIntProperty m_Wavelength;
        private IIntProperty m_ReferenceWavelength;
        private IIntProperty m_Bandwidth;
        private IDoubleProperty m_SamplingRate;
        private IIntProperty m_AutozeroProp;
        private ICommand m_Autozero;   // the autozero command

        // Set parameters
        // take the lates one before acquisition on
        public int? m_SendWavelength;        // atomic operations, so no lock
        private int? m_SendReferenceWavelength;
        private int? m_SendBandwidth;
        private double? m_SendDataCollectionRate;
        private Mutex m_sendParameterMutex;
        private double? m_startAcqRetTime;

        // array of legal data collection rates
        private double[] m_validDCR;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of a single DAD channel class
        /// </summary>
        /// <param name="channelIndex">index of the channel on the ALDETRA hardware (0,1 ...)</param>
        /// <param name="driver">driver instance the channel belongs to</param>
        public TELNELIXSingleChannel(int channelIndex, TELNELIXDriver driver)
        {
            m_ChannelIndex = channelIndex;           // store the channel number
            m_MyDriver = driver;                     // store the driver refererence
            m_EventArgHandler = new TELNELIXEventArgHandler();
            m_sendParameterMutex = new Mutex();
        }

        #endregion

        #region Public methods

        public IDoubleProperty SamplingRateProp
        {
            get
            {
                return m_SamplingRate;
            }
        }

        /// <summary>
        /// Gets the current sampling rate value = 1/vacquitition frequency of the acquisition.
        /// </summary>
        public double? CurrentSamplingRate
        {
            // Returns the Data_Collection_Rate in Hz, or null until a value is set. Valid only
            // after Create.
            get
            {
                return m_SamplingRate.Value;
            }
        }

        /// <summary>
        /// Creates a single DAD detector channel for Chromeleon registration.
        /// Attaches its own event handlers and sets properties/commands.
        /// </summary>
        /// <param name="cmDDK">Driver DDK instance</param>
        /// <param name="mainDevice">Device the channel is belonging to</param>
        /// <param name="name">Name of the channel: Must not contain blanks or special signs.</param>
        /// <returns>IChannel instance</returns>
        internal IChannel Create(IDDK cmDDK, IDevice mainDevice, String name)
        {
            CultureInfo CurCul = CultureInfo.InvariantCulture;

            // parameters from the ini-file:
            m_signalFactor = 0.001 * Convert.ToDouble(m_MyDriver.ConfigurationParser.ChannelParameter(
                m_ChannelIndex, "Factor", "1.0"), CurCul);
            // Factor comes from the ini file scaled by 0.001, so the default "1.0" gives 0.001. A
            // zero or negative entry falls back to 0.001, which also keeps the offset division
            // below defined. Both values are parsed with the invariant culture and need a '.'
            // decimal point; unparsable text throws FormatException out of Create.
            if (m_signalFactor <= 0.0)
            {
                m_signalFactor = 0.001;
            }
            // The ini offset is given in signal units and stored in raw counts, so it is divided
            // by the factor and truncated toward zero. Offset 0.5 with Factor 1.0 gives 500.
            m_offset = (Int32)(Convert.ToDouble(m_MyDriver.ConfigurationParser.ChannelParameter(
                m_ChannelIndex, "Offset", "0.0"), CurCul) / m_signalFactor);

            // Create channel
            ITypeInt cmData = cmDDK.CreateInt(-1000, 9000);
            cmData.Unit = m_MyDriver.ConfigurationParser.ChannelParameter(m_ChannelIndex, "Unit", "mAU");
            m_MyCmChannel = cmDDK.CreateChannel(
                    name, Properties.Resources.HID_PEDAD_CHANNEL_IDENTIFIER, cmData);

            // Add own event handler to the channel 
            m_MyCmChannel.AcquisitionOffCommand.OnCommand += OnAcqOff;
            m_MyCmChannel.AcquisitionOnCommand.OnCommand += OnAcqOn;
            m_MyCmChannel.OnDataFinished += OnCeaseAcq;
            m_MyCmChannel.OnLatch += OnMyLatch;
            m_MyCmChannel.OnSync += OnMySync;
            m_MyCmChannel.OnPreflightEnd += OnMyPreflightEnd;


            // Set some channel parameters
            m_MyCmChannel.StepProperty.AuditLevel = AuditLevel.Spontaneous;
            m_MyCmChannel.StepProperty.Writeable = false;

            m_MyCmChannel.MaxAutoStepProperty.AuditLevel = AuditLevel.Spontaneous;
            m_MyCmChannel.MaxAutoStepProperty.Writeable = false;

            m_MyCmChannel.AverageProperty.Writeable = false;
            m_MyCmChannel.AverageProperty.AuditLevel = AuditLevel.Spontaneous;

            m_MyCmChannel.TimeStepFactorProperty.DataType.Minimum = 1;
            m_MyCmChannel.TimeStepFactorProperty.DataType.Maximum = 1000;
            m_MyCmChannel.TimeStepFactorProperty.Writeable = false;
            m_MyCmChannel.TimeStepFactorProperty.AuditLevel = AuditLevel.Spontaneous;

            m_MyCmChannel.TimeStepDivisorProperty.DataType.Minimum = 1;
            m_MyCmChannel.TimeStepDivisorProperty.DataType.Maximum = 1;
            m_MyCmChannel.TimeStepDivisorProperty.Writeable = false;
            m_MyCmChannel.TimeStepDivisorProperty.AuditLevel = AuditLevel.Spontaneous;

            m_MyCmChannel.SignalFactorProperty.Writeable = false;
            m_MyCmChannel.SignalFactorProperty.DataType.Minimum = 0.000001;
            m_MyCmChannel.SignalFactorProperty.DataType.Maximum = 1000000;
            m_MyCmChannel.SignalFactorProperty.DataType.Digits = 6;
            m_MyCmChannel.SignalFactorProperty.AuditLevel = AuditLevel.Spontaneous;

            m_MyCmChannel.PhysicalQuantity = "Absorbance";

            // Create Autozero command and register it
            m_Autozero = m_MyCmChannel.CreateCommand(
                "Autozero",
                "Sets the channel output to zero");
            m_Autozero.OnCommand += OnAutozero;

            // Create the autozero property to be considered on committed method:
            ITypeInt MethodAutoZeroInstance = m_MyDriver.DDK.CreateInt(1, 1);
            MethodAutoZeroInstance.AddNamedValue("On", 1);
            // The range is 1..1 with the named value "On". The only value a method can assign is
            // 1, which requests an autozero at that step's retention time.
            m_AutozeroProp = m_MyCmChannel.CreateProperty("TriggerAZ", Properties.Resources.HID_PEDAD_AUTOZERO,
                MethodAutoZeroInstance);
            m_AutozeroProp.OnSetProperty += new SetPropertyEventHandler(m_Autozero_OnSetProperty);

            // Create channel Properties
            int i;
            ITypeDouble dblRange = m_MyDriver.DDK.CreateDouble(0.1, 100.0, 5);
            m_validDCR = new Double[999];
            // Legal rates are 100/i Hz for i = 1..999, running from 100 Hz down to about 0.1001 Hz
            // in descending order. Each one has a period of exactly i hundredths of a second. That
            // period survives the two-decimal timestep sent to the device and passes
            // CheckForValidDataCollectionRate.
            for (i = 1; i < 1000; ++i)
            {
                m_validDCR[i - 1] = 100.0 / i;    // known as data collection rate; note that we return the ms freq by this array
            }

            dblRange.Unit = Properties.Resources.HID_PEDAD_UNIT_HZ;
            dblRange.LegalValues = m_validDCR;
            m_SamplingRate = m_MyCmChannel.CreateProperty("Data_Collection_Rate",
                Properties.Resources.HID_PEDAD_DATA_RATE, dblRange);
            m_SamplingRate.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetDataCollectionRate);
            m_SamplingRate.OnSetProperty += new SetPropertyEventHandler(OnSetDataCollectionRate);
            m_SamplingRate.Writeable = true;
            m_MyCmChannel.AddPropertyToChannelInfo(m_SamplingRate);

            // Create Chromeleon standard WAVELENGTH parameter
            ITypeInt WavelengthInstance = m_MyDriver.DDK.CreateInt(MinWavelength, MaxWavelength);
            WavelengthInstance.Unit = Properties.Resources.HID_PEDAD_UNIT_NM;
            m_Wavelength = m_MyCmChannel.CreateStandardProperty(StandardPropertyID.WavelengthProperty,
                WavelengthInstance);
            m_Wavelength.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetWavelength);
            m_Wavelength.OnSetProperty += new SetPropertyEventHandler(OnSetWavelength);
            m_Wavelength.Writeable = true;
            m_MyCmChannel.AddPropertyToChannelInfo(m_Wavelength);

            // Create Chromeleon standard BANDWIDTH parameter
            ITypeInt BandwidthInstance = m_MyDriver.DDK.CreateInt(1, 250);
            BandwidthInstance.Unit = Properties.Resources.HID_PEDAD_UNIT_NM;
            m_Bandwidth = m_MyCmChannel.CreateStandardProperty(StandardPropertyID.BandwidthProperty, BandwidthInstance);
            m_Bandwidth.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetBandwidth);
            m_Bandwidth.OnSetProperty += new SetPropertyEventHandler(OnSetBandwidth);
            m_Bandwidth.Writeable = true;
            m_MyCmChannel.AddPropertyToChannelInfo(m_Bandwidth);

            // Create Chromeleon standard REFERENCEWAVELENGTH parameter
            ITypeInt RefWavelengthInstance = m_MyDriver.DDK.CreateInt(MinWavelength, MaxWavelength);
            RefWavelengthInstance.Unit = Properties.Resources.HID_PEDAD_UNIT_NM;
            RefWavelengthInstance.AddNamedValue("Off", 0);
            m_ReferenceWavelength = m_MyCmChannel.CreateStandardProperty(
                StandardPropertyID.ReferenceWavelengthProperty, RefWavelengthInstance);
            m_ReferenceWavelength.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetReferenceWavelength);
            m_ReferenceWavelength.OnSetProperty += new SetPropertyEventHandler(OnSetReferenceWavelength);
            m_ReferenceWavelength.Writeable = true;
            m_MyCmChannel.AddPropertyToChannelInfo(m_ReferenceWavelength);

            // Register channel by its main device
            m_MyCmChannel.SetOwner(mainDevice);
            return m_MyCmChannel;
        }

        /// <summary>
        /// This method will be called by the driver OnConnect
        /// </summary>
        internal void OnConnect()
        {
            m_MyCmChannel.AverageProperty.Update(0);
            m_MyCmChannel.MaxAutoStepProperty.Update(5.1);
            m_MyCmChannel.TimeStepFactorProperty.Update(10000);
            m_MyCmChannel.TimeStepDivisorProperty.Update(1000);
            m_MyCmChannel.AcquisitionStateProperty.Update(0);
            m_MyCmChannel.SignalFactorProperty.Update(m_signalFactor);

            // set some startup values, as no defaults given:
            if (m_SamplingRate.Value == null)
            {
                // 10 Hz matches a step of 0.1 s. Defaults are written only where no value exists,
                // so values the properties already hold survive a reconnect.
                m_SamplingRate.Update(10.0);
                if (m_MyCmChannel.StepProperty != null)
                {
                    m_MyCmChannel.StepProperty.Update(0.1);
                }
            }
            if (m_Wavelength.Value == null)
            {
                m_Wavelength.Update(254);
            }
            if (m_ReferenceWavelength.Value == null)
            {
                m_ReferenceWavelength.Update(370);
            }
            if (m_Bandwidth.Value == null)
            {
                m_Bandwidth.Update(1);
            }

            // Drops any autozero request left over from before the connection.
            m_AutozeroAtThisTimestamp = null;

        }

        /// <summary>
        /// This method will be called by the driver OnDisconnect
        /// </summary>
        internal void OnDisconnect()
        {
        }

        #endregion

        #region Channel EventHandlers

        /// <summary>
        /// called at Chromeleon hardware run command
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        public void OnMyLatch(RuntimeEventArgs args)
        {
            // Pending values from before the run are discarded. The next send falls back to the
            // current property values for anything not set again.
            m_SendWavelength = null;
            m_SendReferenceWavelength = null;
            m_SendBandwidth = null;
            m_SendDataCollectionRate = null;
            m_startAcqRetTime = null;
        }

        /// <summary>
        /// called at Chromeleon hardware synchronization
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        public void OnMySync(RuntimeEventArgs args)
        {
            bool sentChannelParameter = false;

             // Pending values are queued before the acquisition-on command, so the device starts
             // with them.
             if (m_SendWavelength != null ||
                 m_SendReferenceWavelength != null ||
                 m_SendBandwidth != null || 
                 m_SendDataCollectionRate != null)
             {
                 SendSingleChannelParameter();      
             }

            /* start the acquisition of hold off all channels were sent before*/
            if (m_startAcqRetTime != null)
            {
                TELNELIXCommand TurnOnCommand = new TELNELIXCommand(
                    m_ChannelIndex, true, new CommandCallback(OnAcqOnCallback));
                m_MyDriver.Comm.PushCommand(TurnOnCommand);
                // Only the acquisition-on push sets this flag; sending pending parameters above
                // does not.
                sentChannelParameter = true;
                m_startAcqRetTime = null;
            }

            /* turn on autozero */
            if (m_AutozeroAtThisTimestamp != null &&
                (Math.Abs(m_AutozeroAtThisTimestamp.Value) > 0.01 || sentChannelParameter == true))
            {
                // An autozero requested at 0.01 min or earlier waits for a sync that also pushes
                // acquisition-on. A later request goes out on the next sync. The sleep blocks this
                // sync call for one second.
                if( sentChannelParameter)
                {
                    //ALDETRA requires to wait between commands, because the first command triggers a reset
                    Thread.Sleep(1000);                                                           
                }
                // The AZ command names the channel as index + 1 in a single digit, the same way as
                // the channel parameter command.
                TELNELIXCommand AzCommand = new TELNELIXCommand(
                    String.Format("AZ{0:d1}", m_ChannelIndex + 1),
                    new CommandCallback(OnAutozeroCallback));
                m_MyDriver.Comm.PushCommand(AzCommand);
                // Cleared after pushing, so each request produces one AZ command.
                m_AutozeroAtThisTimestamp = null;
            }
        }

        /// <summary>
        /// This method sends a channel parameter package for the channel.
        /// It takes the pending parameter values, or the current property values
        /// where none are pending, and passes them as one command to the device.
        /// </summary>
        private void SendSingleChannelParameter()
        {
            // The same mutex guards the pending fields in the OnSet handlers. A Mutex is reentrant
            // for its owning thread and must be released on that same thread.
            m_sendParameterMutex.WaitOne();
            try
            {
                int? wvl = m_SendWavelength;
                int? refwvl = m_SendReferenceWavelength;
                double? Sgnl_col_rt = m_SendDataCollectionRate;
                int? bdw = m_SendBandwidth;
                // A pending value is taken and cleared so it is sent only once. Without a pending
                // value, the current property value is used. If that is also missing, an error is
                // audited and no command is sent, and pending fields already taken stay cleared.
                if (wvl == null)
                {
                    if (m_Wavelength.Value != null)
                    {
                        wvl = m_Wavelength.Value;
                    }
                    else
                    {
                        SendUninitializedErrorMessage("Wavelength");
                    }
                }
                else
                {
                    m_SendWavelength = null;
                }
                if (refwvl == null)
                {
                    if (m_ReferenceWavelength.Value != null)
                    {
                        refwvl = m_ReferenceWavelength.Value;
                    }
                    else
                    {
                        SendUninitializedErrorMessage("RefWavelength");
                    }
                }
                else
                {
                    m_SendReferenceWavelength = null;
                }
                if (Sgnl_col_rt == null)
                {
                    if (m_SamplingRate.Value != null)
                    {
                        Sgnl_col_rt = m_SamplingRate.Value;
                    }
                    else
                    {
                        SendUninitializedErrorMessage("Data_Collection_Rate");
                    }
                }
                else
                {
                    m_SendDataCollectionRate = null;
                }
                if (bdw == null)
                {
                    if (m_Bandwidth.Value != null)
                    {
                        bdw = m_Bandwidth.Value;
                    }
                    else
                    {
                        SendUninitializedErrorMessage("Bandwidth");
                    }
                }
                else
                {
                    m_SendBandwidth = null;
                }
                /* only if all is well defined*/
                if (wvl != null && refwvl != null && bdw != null &&
                    Sgnl_col_rt != null)
                {
                    /* calculate the timestep in seconds */
                    double? fTimeStep = (Sgnl_col_rt > 0.101) ? (1.0 / Sgnl_col_rt) : 9.99;
                    // 9.99s when data collect rate =0.1Hz

                    // The device expects the timestep instead of the data collection rate.
                    var par = new TELNELIXCommand(
                        String.Format(CultureInfo.InvariantCulture,
                        "C{0:d1}C{1:d3}R{2:d3}T{3:f2}B{4:d3}",
                        m_ChannelIndex + 1,
                        wvl,          /* wavelength */
                        refwvl,       /* reference wavelength */
                        fTimeStep,    /* timestep in seconds */
                        bdw),         /* bandwidth */
                        new CommandCallback(OnUpdateChannelParameterResponse));
                    // Format is C<channel index + 1, one digit>C<wavelength, 3 digits>R<reference
                    // wavelength, 3 digits>T<timestep in s, 2 decimals>B<bandwidth, 3 digits>.
                    // OnUpdateChannelParameterResponse reads the fields back by fixed position, so
                    // each field must keep its width. The property ranges keep the integers at
                    // three digits. The timestep stays below 10 s because rates at or below 0.101
                    // Hz are sent as 9.99 s, the period of the lowest legal rate 100/999 Hz.
                    // Example: channel 0, 254 nm, reference 370 nm, 10 Hz and bandwidth 4 give
                    // "C1C254R370T0.10B004".
                    m_MyDriver.Comm.PushCommand(par);

                    // This only warns; the rounded timestep has already been queued.
                    CheckForValidDataCollectionRate(Sgnl_col_rt);
                }
            }
            catch (Exception ex)
            {
                m_MyDriver.dumpT(true, "SendSingleChannelParameter", ex.Message);
            }
            m_sendParameterMutex.ReleaseMutex();
        }

        /// <summary>
        /// Stores the retention time in minutes; OnMySync compares it against 0.01 min.
        /// </summary>
        private void OnAutozero(CommandEventArgs args)
        {
            // Register the autozero request for the next Sync
            m_AutozeroAtThisTimestamp = args.RetentionTime.Minutes;
        }

        private void m_Autozero_OnSetProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs intArgs = args as SetIntPropertyEventArgs;
            if (intArgs != null)
            {
                if (intArgs.NewValue != null)
                {
                    if (intArgs.NewValue.Value == 1)
                    {
                        m_AutozeroAtThisTimestamp = args.RetentionTime.Minutes;
                    }
                }
            }
        }

        public void OnAutozeroCallback(TELNELIXCommandResponse result, TELNELIXCommand cmd)
        {
            // check the result of the command,stop the acquisition if there were problems
            m_MyDriver.ErrorHandler.HandleResponse(m_MyCmChannel, result, String.Empty);
        }

        /// <summary>
        /// Calls back when an AcquisitionOnCommand is executed. Sets the corresponding
        /// device's parameters.
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        private void OnAcqOn(CommandEventArgs args)
        {
            var hsec = args.RetentionTime.HundredthSeconds;
            // Parameters are queued at once, ahead of the acquisition-on command that the next
            // sync pushes.
            SendSingleChannelParameter();

            /* the acquisition itself is started on the next sync */
            this.m_startAcqRetTime = args.RetentionTime.Minutes;
        }
        /// <summary>
        /// Calls back when an AcquisitionOnCommand has been executed.
        /// Updates the acquisition status.
        /// </summary>
        /// <param name="result">TELNELIXCoomandResponse instance with the current status</param>
        /// <param name="cmd">Command that shall be executed</param>
        public void OnAcqOnCallback(TELNELIXCommandResponse result, TELNELIXCommand cmd)
        {
            if (result.Response == ResponseCode.OK)
            {
                m_AcquisitionRunning = true;
            }
            else
            {
                // Any non-OK reply ends the acquisition, so the channel stops waiting for data.
                AbortAcquisition();
            }
        }

        public void OnCeaseAcqCallback(TELNELIXCommandResponse result,
            TELNELIXCommand cmd)
        {
            if (result.Response == ResponseCode.OK)
            {
                m_AcquisitionRunning = false;
            }
            else
            {
                // A failed off command also ends the acquisition on the channel side.
                AbortAcquisition();
            }
        }

        /// <summary>
        /// Calls back when an AcquisitionOffCommand is executed.
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        private void OnAcqOff(CommandEventArgs args)
        {
            // Nothing is sent here. The device is stopped from OnCeaseAcq once the channel reports
            // its data finished.
            var hsec = args.RetentionTime.HundredthSeconds;
        }

        /// <summary>
        /// Aborts the current acquisition by telling the channel that no more
        /// data will follow.
        /// </summary>
        private void AbortAcquisition()
        {
            m_MyCmChannel.NoMoreData();               // the data channel hangs on a sync
            m_AcquisitionRunning = false;
        }
        /// <summary>
        /// If the Acquisition is stopped this method sends the acquisition off
        /// command to the DAD.
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        private void OnCeaseAcq(DataFinishedEventArgs args)
        {
            TELNELIXCommand cmd = new TELNELIXCommand(m_ChannelIndex, false,
                new CommandCallback(OnCeaseAcqCallback));
            m_MyDriver.Comm.PushCommand(cmd);
        }
        #endregion

        #region public callback functions

        public void OnDataPackageReceived(String package)
        {
            var b1 = (sbyte)package[3]; // wavelength 1 digit
            var b2 = (sbyte)package[2];
            var b3 = (sbyte)package[1];
            var hdr = (sbyte)package[0];  // 14 + channel number <->14,15,16,17
            // A packet for another channel, or with any value character below 28, is dropped
            // without producing a data point. Indexes 0 to 3 are read before any check, so the
            // package must hold at least four characters.
            if ((b1 >= 28) && (b2 >= 28) && (b3 >= 28) && (hdr == (14 + m_ChannelIndex)))
            {
                int[] singlevalue = new int[1];
                // Each of the three value characters carries one base-100 digit offset by 28, with
                // package[3] the most significant. The sum minus 100000 is scaled by 10 and
                // shifted by m_offset, in units of m_signalFactor. Example: characters 38, 28, 28
                // give (100000 - 100000) * 10 = 0, and 39, 28, 28 give (110000 - 100000) * 10 =
                // 100000.
                singlevalue[0] = m_offset + ((10000 * (b1 - 28) + 100 * (b2 - 28) + (b3 - 28) - 100000) * 10);
                m_MyCmChannel.UpdateData(0, singlevalue);
            }
        }

        /// <summary>
        /// Handles the event OnSetDataCollectionRate.
        /// If called this method reads the new value and stores it
        /// to be sent to the device on the next sync.
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        public void OnSetDataCollectionRate(SetPropertyEventArgs args)
        {
            m_sendParameterMutex.WaitOne();
            try
            {
                m_SendDataCollectionRate = m_EventArgHandler.GetDouble(args);
            }
            catch (Exception ex)
            {
                m_MyDriver.dumpT(true, "OnSetDataCollectionRate: ", ex.Message);
            }
            m_sendParameterMutex.ReleaseMutex();
        }

        /// <summary>
        /// OnSetWavelength event handler
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        public void OnSetWavelength(SetPropertyEventArgs args)
        {
            m_sendParameterMutex.WaitOne();
            try
            {
                m_SendWavelength = m_EventArgHandler.GetInteger(args);
            }
            catch (Exception ex)
            {
                m_MyDriver.dumpT(true, "OnSetWavelength: ", ex.Message);
            }
            m_sendParameterMutex.ReleaseMutex();
        }

        /// <summary>
        /// OnSetReferenceWavelength event handler
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        public void OnSetReferenceWavelength(SetPropertyEventArgs args)
        {
            m_sendParameterMutex.WaitOne();
            try
            {
                m_SendReferenceWavelength = m_EventArgHandler.GetInteger(args);
            }
            catch (Exception ex)
            {
                m_MyDriver.dumpT(true, "OnSetReferenceWavelength: ", ex.Message);
            }
            m_sendParameterMutex.ReleaseMutex();
        }

        /// <summary>
        /// OnSetBandwidth event handler
        /// </summary>
        /// <param name="args">information structure</param>
        /// <returns></returns>
        public void OnSetBandwidth(SetPropertyEventArgs args)
        {
            m_sendParameterMutex.WaitOne();
            try
            {
                m_SendBandwidth = m_EventArgHandler.GetInteger(args);
            }
            catch (Exception ex)
            {
                m_MyDriver.dumpT(true, "OnSetBandwidth: ", ex.Message);
            }
            m_sendParameterMutex.ReleaseMutex();
        }

        /// <summary>
        /// This method handles the response of the ALDETRA for the send channel
        /// parameter package. If the response is ok, the channel properties are
        /// updated with the values of the sent package.
        /// </summary>
        /// <param name="result">TELNELIXCommandResponse instance with the current status</param>
        /// <param name="cmd">Command that has shall be executed</param>
        public void OnUpdateChannelParameterResponse(TELNELIXCommandResponse result, TELNELIXCommand cmd)
        {
            // The properties change only on an OK reply, so they show what the device accepted.
            // Every reply, OK or not, still goes to the error handler.
            if (result.Response == ResponseCode.OK)
            {
                // Send Channel parameters / update channel properties
                // Channel parameters string structure
                // 3..5: wavelength
                // 7..9: reference wavelength
                // 11..14: timestep in seconds
                // 16..18: bandwidth

                string sendChannelParameterString = cmd.CommandStr;
                int wvl = Convert.ToInt32(sendChannelParameterString.Substring(3, 3));
                int refwvl = Convert.ToInt32(sendChannelParameterString.Substring(7, 3));
                CultureInfo inv = CultureInfo.InvariantCulture;
                // Example: "T0.10" gives a factor of 10000, which is used with the divisor 1000
                // set below, and a step of 0.1 s.
                int timeStepUnified = (int)(100000.0 * Convert.ToDouble(sendChannelParameterString.Substring(11, 4), inv));
                // Despite its name this is the rate in Hz, rebuilt from the rounded timestep. A
                // requested 3 Hz is sent as 0.33 s and comes back as about 3.0303 Hz.
                double stepSize = 1.0 / Convert.ToDouble(sendChannelParameterString.Substring(11, 4), inv);
                int bdw = Convert.ToInt32(sendChannelParameterString.Substring(16, 3));

                /* update the channels */
                m_SamplingRate.Update(stepSize);
                m_MyCmChannel.StepProperty.Update(
                    Convert.ToDouble(sendChannelParameterString.Substring(11, 4), inv));
                m_MyCmChannel.TimeStepFactorProperty.Update(timeStepUnified);
                m_MyCmChannel.TimeStepDivisorProperty.Update(1000);
                m_ReferenceWavelength.Update(refwvl);
                m_Wavelength.Update(wvl);
                m_Bandwidth.Update(bdw);
            }

            m_MyDriver.ErrorHandler.HandleResponse(m_MyCmChannel, result, null);
        }

        #endregion

        #region Preflight section

        public void OnPreflightSetDataCollectionRate(SetPropertyEventArgs args)
        {
            SetDoublePropertyEventArgs dblArgs = args as SetDoublePropertyEventArgs;
            // A null rate passes without a message, and an off-grid rate only draws a warning.
            CheckForValidDataCollectionRate(dblArgs.NewValue);
        }

        public void OnPreflightSetWavelength(SetPropertyEventArgs args)
        {
            // it is not really necessary to do anything what so ever
        }

        public void OnPreflightSetReferenceWavelength(SetPropertyEventArgs args)
        {
            // it is not really necessary to do anything what so ever
        }

        public void OnPreflightSetBandwidth(SetPropertyEventArgs args)
        {
            // it is not really necessary to do anything what so ever
        }

        public void OnMyPreflightEnd(PreflightEventArgs args)
        {
            int? wvl = null, refwvl = null, bdw = null;
            bool acqOnFound = false;
            bool acqOnSecond = false;
            bool acqOffSecond = false;
            // The running state is read once, so the whole program is judged against the state at
            // preflight start.
            bool currentlyAcquRunning = m_AcquisitionRunning;
            bool bandwidthWavelenthsChecked = false;
            int? lastRetTime = null;
            bool newAssignment = false;

            // A ready check starts from the current property values, while a full program
            // preflight starts from null. In both cases nothing is range-checked unless the
            // program assigns at least one of wavelength, reference wavelength, bandwidth or rate.
            if (args.RunContext.IsReadyCheck == true)
            {
                wvl = m_Wavelength.Value;
                refwvl = m_ReferenceWavelength.Value;
                bdw = m_Bandwidth.Value;
            }

            foreach (IProgramStep step in args.RunContext.ProgramSteps)
            {
                // Calculate a guess of the time of the last line
                if (lastRetTime == null)
                {
                    lastRetTime = step.Retention.HundredthSeconds;
                }

                // source/destination set/property set in this step ?
                IPropertyAssignmentStep p = step as IPropertyAssignmentStep;
                // All assignments at one retention time are collected before the range check runs.
                // This way a wavelength and a bandwidth set at the same time are judged together.
                if (step.Retention.HundredthSeconds > lastRetTime)
                {
                    if (bandwidthWavelenthsChecked == false)
                    {
                        // The flag takes the check result, which is true only after an error was
                        // audited. So the check repeats at each later retention time, and once
                        // more after the loop, until one problem is reported.
                        bandwidthWavelenthsChecked = PreflightCheckWavelengthSettings(wvl, refwvl, bdw, newAssignment);
                    }
                    // calculate a guess of when the last received line occured
                    lastRetTime = step.Retention.HundredthSeconds;
                }
                if (p != null)
                {
                    if (p.Property == m_Wavelength)
                    {
                        wvl = ((IIntPropertyValue)p.Value).Value;
                        newAssignment = true;
                    }
                    else if (p.Property == m_ReferenceWavelength)
                    {
                        refwvl = ((IIntPropertyValue)p.Value).Value;
                        newAssignment = true;
                    }
                    else if (p.Property == m_Bandwidth)
                    {
                        bdw = ((IIntPropertyValue)p.Value).Value;
                        newAssignment = true;
                    }
                    else if (p.Property == m_SamplingRate)
                    {
                        /* It is not allowed to set the data collection rate during an acquisition*/
                        double? val = ((IDoublePropertyValue)p.Value).Value;
                        newAssignment = true;
                        // The rate may not change between an AcquisitionOn and the next
                        // AcquisitionOff of this program. It also may not change in a manual ready
                        // check while acquisition is already running.
                        if (acqOnFound == true ||
                            (args.RunContext.IsReadyCheck == true &&
                             args.RunContext.IsManual == true &&
                             currentlyAcquRunning == true))
                        {
                            string msg = string.Format(Properties.Resources.MSG_PEDAD_NO_SET_DURING_ACQUISITION_F,
                                 m_SamplingRate.Name);
                            m_MyCmChannel.AuditMessage(AuditLevel.Error, msg);
                        }
                    }
                }

                // AcquisitionOnCommand or AcquisitionOffCommand found ?
                var c = step as ICommandStep;
                if (c != null)
                {
                    // A second AcquisitionOn or AcquisitionOff anywhere in the program is an
                    // error, even with the opposite command in between.
                    if (m_MyCmChannel.AcquisitionOnCommand == c.Command)
                    {
                        acqOnFound = true;
                        if (acqOnSecond == true)
                        {
                            m_MyCmChannel.AuditMessage(AuditLevel.Error, Properties.Resources.MSG_PEDAD_TWO_ACQON_COMMANDS);
                        }
                        acqOnSecond = true;
                    }
                    else if (m_MyCmChannel.AcquisitionOffCommand == c.Command)
                    {
                        if (acqOffSecond == true)
                        {
                            m_MyCmChannel.AuditMessage(AuditLevel.Error, Properties.Resources.MSG_PEDAD_TWO_ACQOFF_COMMANDS);
                        }
                        acqOffSecond = true;
                        // After an off step the rate may be assigned again without an error.
                        acqOnFound = false;
                    }
                }
            }
            if (bandwidthWavelenthsChecked == false)
            {
                bandwidthWavelenthsChecked = PreflightCheckWavelengthSettings(wvl, refwvl, bdw, newAssignment);
            }
        }

        /// <summary>
        /// Is called by PreflightEnd. Checks that wavelength and reference wavelength
        /// together with the bandwidth stay inside the diode range.
        /// </summary>
        /// <returns>boolean values: true if error occured</returns>
        private bool PreflightCheckWavelengthSettings(
            int? wvl, int? refwvl, int? bdw, bool newAssignment)
        {
            bool ret = false;
            if (wvl != null && bdw != null && newAssignment == true)
            {
                // Half the bandwidth uses integer division, so an odd bandwidth loses its
                // remainder. At 196 nm, bandwidth 3 spans 195..197 and passes, while bandwidth 5
                // reaches 194 and fails.
                int? lowerEdge = wvl - (bdw / 2);
                if (lowerEdge < MinWavelength || (wvl + (bdw / 2)) > MaxWavelength)
                {
                    string msg = string.Format(Properties.Resources.MSG_PEDAD_INV_WVL_RANGE_F, wvl, bdw);
                    m_MyCmChannel.AuditMessage(AuditLevel.Error, msg);
                    ret = true;
                }
            }
            // A reference wavelength of 0 is the named value Off and is not range-checked.
            if (refwvl != null && bdw != null && newAssignment == true
                && refwvl > 0)
            {
                if ((refwvl - (bdw / 2)) < MinWavelength ||
                    (refwvl + (bdw / 2)) > MaxWavelength)
                {
                    string msg = string.Format(Properties.Resources.MSG_PEDAD_INV_REFWVL_RANGE_F, refwvl, bdw);
                    m_MyCmChannel.AuditMessage(AuditLevel.Error, msg);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends an error message to the audittrail with the given text.
        /// This is utility method is used: SendSingleChannelParameter
        /// </summary>
        /// <param name="parameterName"></param>
        private void SendUninitializedErrorMessage(String parameterName)
        {
            string msg = string.Format(Properties.Resources.MSG_PEDAD_ERR_CHANNEL_PAR_NULL_F, parameterName);
            m_MyCmChannel.AuditMessage(AuditLevel.Error, msg);
        }

        /// <summary>
        /// Checks the parameter is one legal value for data collection rate
        /// is set and send a message when not.
        /// This utility method is used: OnPreflightSetDataCollectionRate
        ///     SendSingleChannelParameter
        /// </summary>
        /// <param name="newValue">value set</param>
        private void CheckForValidDataCollectionRate(double? newValue)
        {
            if (newValue == null)
            {
                return;
            }
            CultureInfo CurCul = CultureInfo.InvariantCulture;
            // Rounds the period to two decimals, as the device command does, and compares the rate
            // that results. Example: 100/3 Hz rounds to 0.03 s, gives back 33.33 Hz and raises no
            // warning. 3 Hz rounds to 0.33 s, gives 3.0303 Hz and is warned about.
            string valueconv = string.Format(CurCul, "{0:f2}", 1.0 / newValue);
            double legalValue = 1.0 / Convert.ToDouble(valueconv, CurCul);
            if (Math.Abs(newValue.Value - legalValue) >= 0.00001)
            {
                string msg = string.Format(CurCul, Properties.Resources.MSG_PEDAD_COLLECT_RATE_LEGAL_VALUE_F,
                    newValue, legalValue);
                m_MyCmChannel.AuditMessage(AuditLevel.Warning, msg);
            }
        }

        #endregion
    }
}
