/*
 * Exposes one integer field from the instrument's status responses as a DDK data channel that
 * produces points at a selectable rate. The constructor splits the target into a property name and
 * an optional index. Init builds the channel's value type, properties and command handlers, and it
 * must run before any member that touches Channel. OnStatusChange caches the latest value in
 * m_currentValue. After AcqOn, a one-shot System.Timers.Timer fires on thread-pool threads, emits
 * enough copies of the cached value to keep pace with the rate times the elapsed time, and re-arms
 * itself until DataFinished sets the stop flag under m_timerLock.
 */
using System;
using System.Collections.Generic;

using Mivotor.Torrerix;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using System.Timers;

using Brimerel.Vanquish.Utils.Properties;
using CmHelpers.ConstraintController;
using System.Collections;

namespace Brimerel.Vanquish.Utils
{
    public class VanquishModule_ChannelDebug : IVanquish_Module
    {
        protected IDDK m_ddk = null;
        protected IChannel m_chl = null;
        protected IDriverInfo m_driverInfo;

        /// <summary>
        /// Status property whose responses feed the channel; when it is empty, OnStatusChange
        /// ignores every package.
        /// </summary>
        protected string m_propertyNameToMonitor = null;
        /// <summary>
        /// Index of the parameter inside that property's response, or -1 when the target had no
        /// comma; it is passed unchanged to GetIntParameterFromResponse.
        /// </summary>
        protected int m_indexToMonitor = 0;
        /// <summary>
        /// Handed to CreateChannelOnInstrument in Init to place the channel.
        /// </summary>
        protected long m_instrumentMap = 0;
        /// <summary>
        /// Signal factor. -- Values from the CAN interface (m_currentValue) are multiplied with this value.
        /// </summary>
        protected double m_signalFactor = 1;

        protected string m_channelName = string.Empty;
        /// <summary>
        /// Unit to show
        /// </summary>
        protected string m_unit = string.Empty;
        /// <summary>
        /// Digits to show
        /// </summary>
        protected int? m_digits = null;
        /// <summary>
        /// Minimum to show -- if not set: -1073741823 * [m_signalFactor], not below -1073741823
        /// </summary>
        protected double? m_min = null;
        /// <summary>
        /// Maximum to show -- if not set: 1073741822 * [m_signalFactor], not above 1073741822
        /// </summary>
        protected double? m_max = null;

        /// <summary>
        /// Start time of the current acquisition, set to zero when the AcqOn command carries an
        /// initial retention time; it is only used for logging here.
        /// </summary>
        protected RetentionTime m_last_acqOn_RT;
        /// <summary>
        /// Environment.TickCount captured at AcqOn; the elapsed time used to pace points is
        /// measured from it.
        /// </summary>
        protected int m_msTicksAcqOn = 0;
        /// <summary>
        /// Points emitted since AcqOn, subtracted from the due count so that each tick sends only
        /// the shortfall.
        /// </summary>
        protected int m_noPointsSend = 0;
        /// <summary>
        /// Makes the missing-value warning and NoMoreData happen once per acquisition; it is reset
        /// at AcqOn.
        /// </summary>
        protected bool bSentUninitializedWarning = false;

        protected System.Timers.Timer acqTimer = null;
        /// <summary>
        /// Guards m_stopSending together with acqTimer.Enabled, so a tick finishing at the same
        /// time as DataFinished cannot re-arm the timer after it was stopped.
        /// </summary>
        private readonly object m_timerLock = new object();
        private bool m_stopSending = false;
        
        protected IStringProperty m_prop_SignalSource = null;
        protected IIntProperty m_prop_DCR = null;
        /// <summary>
        /// Latest raw integer from the monitored property, null until a matching status arrives;
        /// written by OnStatusChange and read by timer callbacks.
        /// </summary>
        protected int? m_currentValue = null;
        protected IDoubleProperty m_prop_Average = null;
        /// <summary>
        /// Running sum and count behind AverageValue; the count grows by one per tick that sends
        /// points, not by one per point.
        /// </summary>
        protected long m_AverageSum = 0;
        protected long m_AverageNum = 0;

        /// <summary>
        /// Constructor for a Debug module that lets you monitor a specified property with a given factor and a configurable format string.
        /// </summary>
        /// <param name="name">Name of the debug channel.</param>
        /// <param name="valueToMonitor">Name of the value to monitor with the debug channel. Ex: "Pressure" (Pressure,0), "Flowrate" (Flow,0), "Valve" (Valve,1).</param>
        /// <param name="unit">Unit. (NULL/empty = no unit)</param>
        /// <param name="signalFactor">Debug value factor. CAN value will be multiplied with this factor. (NULL = 1)</param>
        /// <param name="digits">Digits to show. (NULL = No special format, all data is cut to integer, the smallest possible unit)</param>
        /// <param name="min">Minimum value. (NULL = -1073741823 * [signalFactor], not below -1073741823)</param>
        /// <param name="max">Maximum value. (NULL = 1073741822 * [signalFactor], not above 1073741822)</param>
        /// <param name="instrumentMap">Instrument Map</param>
        public VanquishModule_ChannelDebug(string name, string valueToMonitor, 
                string unit, double? signalFactor,
                int? digits, double? min, double? max, 
                long instrumentMap)
        {
            m_channelName = name;
            
            // Check if we need to extract the index for an array
            if (valueToMonitor.Contains(","))
            {
                // Only the first two comma-separated parts are used: Valve,1 monitors Valve at
                // index 1, and a non-numeric index such as Valve,x falls back to 0.
                var splitArray = valueToMonitor.Split(',');
                m_propertyNameToMonitor = splitArray[0];
                if (!int.TryParse(splitArray[1], out m_indexToMonitor))
                {
                    m_indexToMonitor = 0;
                }
            }
            else
            {
                // Without a comma, the whole string is the property name and the index is -1.
                m_propertyNameToMonitor = valueToMonitor;
                m_indexToMonitor = -1;
            }

            m_unit = string.IsNullOrEmpty(unit) ? string.Empty : unit;
            // A null factor means 1, so raw values pass through unchanged.
            m_signalFactor = (signalFactor.HasValue) ? signalFactor.Value : 1;
            m_digits = digits;
            m_min = min;
            m_max = max; 
            m_instrumentMap = instrumentMap;
        }
        /// <summary>
        /// Overload with no digits and no explicit range, so Init builds an integer type.
        /// </summary>
        public VanquishModule_ChannelDebug(string name, string valueToMonitor,
            string unit, double? signalFactor,
            long instrumentMap)
            : this(name, valueToMonitor, unit, signalFactor, null, null, null, instrumentMap)
        {
        }
        /// <summary>
        /// Fixed-digits overload; a digits value above 0 makes Init build a double type with the
        /// default range.
        /// </summary>
        public VanquishModule_ChannelDebug(string name, string valueToMonitor,
            string unit, double? signalFactor,
            int digits, long instrumentMap) 
            : this(name, valueToMonitor, unit, signalFactor, digits, null, null, instrumentMap)
        {
        }

        /// <summary>
        /// For derived classes; it leaves the channel unnamed and the monitored property empty, so
        /// OnStatusChange does nothing until a subclass sets these fields.
        /// </summary>
        protected VanquishModule_ChannelDebug()
        {
            m_channelName = string.Empty;
            m_propertyNameToMonitor = string.Empty;
            m_indexToMonitor = -1;
            m_unit = string.Empty;
            m_signalFactor = 1;
            m_digits = null;
            m_min = null;
            m_max = null;
            m_instrumentMap = 0;
        }

        public void Init(IDriverInfo driverInfo, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            m_driverInfo = driverInfo;
            m_ddk = driverInfo.DDK;

            IType type = null;

            // A positive digit count selects a double type. Missing limits default to the fixed
            // bounds scaled by the signal factor and then clamped: a factor of 0.5 gives a minimum
            // of -536870911.5, while a factor of 2 gives -2147483646, which is clamped to
            // -1073741823.
            if (m_digits.HasValue && (m_digits.Value > 0))
            {
                if (!m_min.HasValue)
                {
                    m_min = Convert.ToDouble(-1073741823) * m_signalFactor;
                    if (m_min < Convert.ToDouble(-1073741823))
                    {
                        m_min = Convert.ToDouble(-1073741823);
                    }
                }
                if (!m_max.HasValue)
                {
                    m_max = Convert.ToDouble(1073741822) * m_signalFactor;
                    if (m_max > Convert.ToDouble(1073741822))
                    {
                        m_max = Convert.ToDouble(1073741822);
                    }
                }
                var typeDouble = m_ddk.CreateDouble(m_min.Value, m_max.Value, m_digits.Value);
                if (!string.IsNullOrEmpty(m_unit))
                {
                    typeDouble.Unit = m_unit;
                }
                type = typeDouble;
            }
            else
            {
                // In this integer branch the range always comes from the factor alone and is then
                // clamped. Convert.ToInt32 rounds, so a factor of 0.001 gives a maximum of
                // 1073741.822, stored as 1073742.
                double min = Convert.ToDouble(-1073741823) * m_signalFactor;
                double max = Convert.ToDouble(1073741822) * m_signalFactor;
                if (min < Convert.ToDouble(-1073741823))
                {
                    min = Convert.ToDouble(-1073741823);
                }
                if (max > Convert.ToDouble(1073741822))
                {
                    max = Convert.ToDouble(1073741822);
                }
                var typeInt = m_ddk.CreateInt(Convert.ToInt32(min), Convert.ToInt32(max));
                if (!string.IsNullOrEmpty(m_unit))
                {
                    typeInt.Unit = m_unit;
                }
                type = typeInt;
            }
        
            string channelEnableComment = string.Format(Resources.HID_DebugChannel, m_channelName, m_propertyNameToMonitor);

            // The channel exists from here on, and every later member that goes through Channel
            // depends on this assignment.
            m_chl = m_ddk.CreateChannelOnInstrument(m_channelName, channelEnableComment, type, m_instrumentMap);

            m_chl.NeedsIntegration = false;
            m_chl.PhysicalQuantity = m_unit;
            m_chl.SetOwner(owner);
            
            // Set the Audit Level to "Editable" without AuditTrail: Required for ConstraintController. Use IsEnabled for visibility instead with the HIDE flags
            m_chl.AuditLevel = Common.ChameleonEditableNonAudited;
            
            m_prop_SignalSource = m_chl.CreateProperty("SignalSource", Resources.HID_SignalSource, m_ddk.CreateString(64));
            // Shows the target in readable form, for example Valve Parameter 1 for index 1, or
            // just the name when no index was given.
            if (m_indexToMonitor >= 0)
            {
                m_prop_SignalSource.Update(string.Format("{0} Parameter {1:d}", m_propertyNameToMonitor, m_indexToMonitor));
            }
            else
            {
                m_prop_SignalSource.Update(m_propertyNameToMonitor);
            }
            
            // Adjust the SIGNAL FACTOR Properties
            m_chl.SignalFactorProperty.AuditLevel = Common.ChameleonEditableNonAudited;
            // Limits the user-editable signal factor to the range 0.001 to 100000 with three
            // decimals, but only when the property's type is a double type.
            var signalFactorType = m_chl.SignalFactorProperty.ValueType as ITypeDouble;
            if (signalFactorType != null)
            {
                signalFactorType.Minimum = 0.001;
                signalFactorType.Maximum = 100000;
                signalFactorType.Digits = 3;
            }            

            // Adjust the ACQ RATE (for Aggregate PSD) -- Must modify MAX instead of DEFAULT, because the PERFOMANCE property has set this to 30 and the DEFAULT is now "outside bounds"
            Channel.TimeStepFactorProperty.DataType.Minimum = 5;
            Channel.TimeStepFactorProperty.DataType.Maximum = 100;
            // Read-only to users, so m_prop_DCR_OnSetProperty is the only path that changes the
            // factor afterwards.
            Channel.TimeStepFactorProperty.Writeable = false;
            // The factor is 100 divided by the rate, so 10 matches the default rate of 10 points
            // per second set on Data_Collection_Rate below.
            Channel.TimeStepFactorProperty.Update(10);

            Channel.TimeStepDivisorProperty.DataType.Minimum = 1;
            // The divisor is pinned to exactly 1, so the time step depends on the factor alone.
            Channel.TimeStepDivisorProperty.DataType.Maximum = 1;
            Channel.TimeStepDivisorProperty.Writeable = false;
            Channel.TimeStepDivisorProperty.Update(1);

            // From here on, acquisition commands on the channel drive the timer: AcqOn starts it
            // and DataFinished stops it.
            Channel.AcquisitionOnCommand.OnCommand += new CommandEventHandler(On_AcquisitionOn);
            Channel.AcquisitionOffCommand.OnCommand += new CommandEventHandler(On_AcquisitionOff);
            Channel.OnDataFinished += new DataFinishedEventHandler(On_DataFinished);
            m_last_acqOn_RT = new RetentionTime(0.0);

            m_currentValue = null;
                        
            // The average gets its own double type with 8 decimals and carries the channel's unit.
            var averageType = m_ddk.CreateDouble(-2147483647.0, 2147483646.0, 8);
            averageType.Unit = m_unit;
            m_prop_Average = Channel.CreateProperty("AverageValue", Resources.HID_Average, averageType);

            var rateType = m_ddk.CreateInt(1, 20);
            // The five named rates, 1, 2, 5, 10 and 20 points per second, are the offered choices
            // within the 1 to 20 range.
            rateType.NamedValuesOnly = true;
            rateType.AddNamedValue("", 1);
            rateType.AddNamedValue("", 2);
            rateType.AddNamedValue("", 5);
            rateType.AddNamedValue("", 10);
            rateType.AddNamedValue("", 20);
            
            m_prop_DCR = Channel.CreateProperty("Data_Collection_Rate", Resources.HID_DataCollectionRate, rateType);
            m_prop_DCR.OnSetProperty += new SetPropertyEventHandler(m_prop_DCR_OnSetProperty);
            m_prop_DCR.AuditLevel = Common.ChameleonEditableNonAudited; // ConstraintController + IsEnabled only
            // Starts at 10 points per second, consistent with the time step factor of 10 set
            // above.
            m_prop_DCR.Update(10);

            // Created and activated once per Init; no reference to it is kept here.
            AbstractConstraintController aCCont = new AcqOnAcqOffCountController(Channel);
            aCCont.Activate();

        }

        /// <summary>
        /// Connects the specified module
        /// </summary>
        public bool Connect()
        {
            // Pushes the configured factor into the channel and resets the acquisition state to 0,
            // which ReadyForInject treats as ready.
            Channel.SignalFactorProperty.Update(m_signalFactor);
            Channel.AcquisitionStateProperty.Update(0);
            return (true);
        }
        
        /// <summary>
        /// Disconnects the specified module
        /// </summary>
        public bool Disconnect()
        {
            return (true);
        }

        public bool ReadyForInject()
        {
            // A null acquisition state counts as not ready; only a value of exactly 0 is ready.
            if (Channel.AcquisitionStateProperty.Value != null)
            {
                return (Channel.AcquisitionStateProperty.Value.Value == 0);
            }
            return false;
        }

        public string ModuleName()
        {
            return m_channelName;
        }

        public IDevice DDKDevice
        {
            get { return m_chl; }
        }

        public virtual void OnStatusChange(VanquishCommPackage package)
        {
            if (string.IsNullOrEmpty(m_propertyNameToMonitor)) { return; }

            // Only packages that carry a response and report the monitored property update the
            // cached value; any other package leaves the previous value in place.
            if ((package != null) && package.HasResponse && package.IsStatusFromProperty(m_propertyNameToMonitor))
            {
                m_currentValue = VanquishUtilities.GetIntParameterFromResponse(package.Response, m_indexToMonitor);
            }
        }

        public void OnRevoked(IPort_User port)
        {
        }

        /// <summary>
        /// There are no child modules, and callers receive null rather than an empty sequence.
        /// </summary>
        public IEnumerable<IVanquish_Module> ChildModules
        {
            get { return null; }
        }
              
        private void On_AcquisitionOn(CommandEventArgs e)
        {
            bSentUninitializedWarning = false;

            // An initial retention time is normalised to zero; any other value is kept as sent.
            if (e.RetentionTime.Initial)
            {
                m_last_acqOn_RT = new RetentionTime(0);
            }
            else
            {
                m_last_acqOn_RT = e.RetentionTime;
            }

            // Reference point for pacing: the first tick counts due points from this moment.
            m_msTicksAcqOn = Environment.TickCount;

            m_driverInfo.DumpWithTime("[{0}]: Received AcqOn at RT {1:F3}", Channel.Name, m_last_acqOn_RT.Minutes);

            // The average and the counters restart with each acquisition, so figures from a
            // previous run do not carry into this one.
            m_prop_Average.Update(0);
            m_AverageSum = 0;
            m_AverageNum = 0;
            m_noPointsSend = 0;

            // The interval follows the rate at AcqOn, so 10 points per second gives a 100 ms tick;
            // a new timer is created for each acquisition.
            acqTimer = new System.Timers.Timer(1000.0 / m_prop_DCR.Value.Value);
            acqTimer.Elapsed += new ElapsedEventHandler(OnAcqusitionSendNewPoint);
            // AutoReset false makes each tick one-shot, and the callback re-arms the timer at its
            // end, so ticks never overlap even when sending takes longer than the interval.
            acqTimer.AutoReset = false;
            lock (m_timerLock)
            {
                m_stopSending = false;
                acqTimer.Enabled = true;
            }
        }

        private void OnAcqusitionSendNewPoint(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (m_currentValue != null)
                {
                    // Calculate the number of points to send 
                    int millisecondsPassed = Environment.TickCount - m_msTicksAcqOn;
                    // Catch-up count: at rate 10 with 1530 ms elapsed, Convert.ToInt32(15.3) gives
                    // 15 points due, and with 12 already sent this tick sends 3. Because the count
                    // comes from elapsed time, a late tick sends more points instead of letting
                    // the stream drift.
                    int pointsNumToSend = (Convert.ToInt32((m_prop_DCR.Value.Value * millisecondsPassed) / 1000.0) - m_noPointsSend);

                    if (pointsNumToSend > 0)
                    {
                        // The average gets one sample per sending tick and is scaled by the signal
                        // factor only for display; the stored sum stays raw.
                        m_AverageSum = m_AverageSum + m_currentValue.Value;
                        m_AverageNum++;
                        m_prop_Average.Update((((double)m_AverageSum) / m_AverageNum) * m_signalFactor);

                        // All points of one tick carry the same value, the latest cached reading.
                        int[] debugData = new int[pointsNumToSend];
                        
                        for (int i = 0; i < pointsNumToSend; i++)
                        {
                            debugData[i] = m_currentValue.Value;
                        }

                        Channel.UpdateData(0, debugData);
                        m_noPointsSend += pointsNumToSend;
                    }
                }
                else
                {
                    // With no reading yet, a warning goes to the audit trail once and the channel
                    // is told that no more data will come; later ticks stay silent until the next
                    // AcqOn.
                    if (!bSentUninitializedWarning)
                    {
                        Channel.AuditMessage(AuditLevel.AuditTrailWarning, string.Format(AuditTrailMessages.Err_NoDebugDataYet, m_propertyNameToMonitor));
                        Channel.NoMoreData();
                        bSentUninitializedWarning = true;
                    }
                }
            }
            catch
            {
                // ignore this sporadic error.
            }

            // The timer is re-armed only while m_stopSending is false; checking under the lock
            // closes the gap with On_DataFinished disabling the timer in between.
            lock (m_timerLock)
            {
                if (!m_stopSending)
                {
                    acqTimer.Enabled = true;        // START
                }
            }
        }

        private void On_AcquisitionOff(CommandEventArgs e)
        {
            m_driverInfo.DumpWithTime("[{0}]: Received acqOff, Number of points: {1:d}", Channel.Name, m_noPointsSend);
        }

        private void On_DataFinished(DataFinishedEventArgs e)
        {
            m_driverInfo.DumpWithTime("[{0}]: Received ceaseAcq, Number of points: {1:d}", Channel.Name, m_noPointsSend);
            // Sets the flag and disables the timer as one step under the lock, so a tick that is
            // already running will not re-enable it.
            lock (m_timerLock)
            {
                m_stopSending = true;
                acqTimer.Enabled = false;
            }
        }
        
        void m_prop_DCR_OnSetProperty(SetPropertyEventArgs args)
        {
            var e = args as SetIntPropertyEventArgs;

            if (e != null)
            {
                // A null value or a value outside 1 to 20 is ignored, leaving both the rate and
                // the time step unchanged.
                if (e.NewValue != null && (e.NewValue.Value >= 1) && (e.NewValue.Value <= 20))
                {
                    m_prop_DCR.Update(e.NewValue.Value);

                    Channel.TimeStepDivisorProperty.Update(1);
                    // Integer division maps the rate to the time step factor: 20 gives 5, 10 gives
                    // 10, 5 gives 20, 2 gives 50 and 1 gives 100, all within the 5 to 100 range
                    // set in Init. Each tick reads the new rate for its point count, and the next
                    // AcqOn reads it for the timer interval.
                    Channel.TimeStepFactorProperty.Update(100 / e.NewValue.Value);
                }
            }
        }

        public IChannel Channel
        {
            get { return m_chl; }
        }

        /// <summary>
        /// Any nonzero acquisition state means running, and a null state means not running.
        /// </summary>
        public bool isAcqRunning()
        {
            if (Channel.AcquisitionStateProperty.Value != null)
            {
                return Channel.AcquisitionStateProperty.Value.Value != 0;
            }
            return (false);
        }
    }
}
