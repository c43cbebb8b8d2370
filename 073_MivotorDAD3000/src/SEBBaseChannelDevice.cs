/*
 * Base for expansion-board data channels. It pins the channel to a 10 Hz time base and turns
 * irregularly timed measurements into one point every 100 ms by linear interpolation. Each point
 * can pass through an IIR filter and is divided by the signal factor before reaching the channel.
 * m_channel and m_ddk must be set before InitializeChannel and CreateFilter run. CreateFilter must
 * precede SetFilterTime, and StartAcquisition resets the interpolation state and filter at each
 * run start before values are fed to Send10HzMeasurementData.
 */
using System;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
    internal partial class SEBBaseChannelDevice : IFilterable
    {

        #region Members
        protected IChannel m_channel;
        protected IDDK m_ddk;
        protected Driver m_driver;

        /// <summary>
        /// Offset in milliseconds added to every incoming timestamp, taken from the retention time
        /// at acquisition start.
        /// </summary>
        private int m_acqStartMicroSec;
        /// <summary>
        /// Null marks the first value after StartAcquisition, which is sent directly rather than
        /// interpolated.
        /// </summary>
        private int? m_previousTimestampMs;
        /// <summary>
        /// Timestamp of the last point handed to the channel; advanced in 100 ms steps so the
        /// output stays on a fixed grid.
        /// </summary>
        private int m_sentTimestampMs;
        private double m_previousValue;
        /// <summary>
        /// Filter response time in seconds; the coefficient calculation receives 2.2 times this
        /// value.
        /// </summary>
        private double m_responseTimeInSek;
        private IIR_Filter m_filter; // IIR filter

        private IIntProperty m_prop_filter;
        /// <summary>
        /// Eleven a_ and eleven b_ coefficient properties, created in CreateFilter.
        /// </summary>
        private IDoubleProperty[] m_prop_iirCoefficientsA;
        private IDoubleProperty[] m_prop_iirCoefficientsB;
        #endregion // Members

        public SEBBaseChannelDevice(Driver driver)
        {
            this.m_driver = driver;
        }

        #region Channel properties

        public IDoubleProperty[] IirCoefficientsA { get { return m_prop_iirCoefficientsA; } }
        public IDoubleProperty[] IirCoefficientsB { get { return m_prop_iirCoefficientsB; } }
        public int? Filter { get { return m_prop_filter.Value; } }

        #endregion // Channel properties

        #region Methods

        /// <summary>
        /// Factor 10 over divisor 1, with step 0.1, makes the channel expect one point per 100 ms,
        /// matching the bins Send10HzMeasurementData produces. Making both read-only keeps that
        /// rate fixed. With signal factor 1, the later division leaves values unchanged apart from
        /// rounding.
        /// </summary>
        protected void InitializeChannel()
        {
            //initialize the Channel
            m_channel.NeedsIntegration = false;

            // Fix the timebase to be 10Hz for the channels
            m_channel.TimeStepFactorProperty.DataType.Minimum = 10;
            m_channel.TimeStepFactorProperty.DataType.Maximum = 10;
            m_channel.TimeStepFactorProperty.Writeable = false;
            m_channel.TimeStepFactorProperty.AuditLevel = CmSymbolConstants.AUDIT_ADMIN;

            m_channel.TimeStepDivisorProperty.DataType.Minimum = 1;
            m_channel.TimeStepDivisorProperty.DataType.Maximum = 1;
            m_channel.TimeStepDivisorProperty.Writeable = false;
            m_channel.TimeStepDivisorProperty.AuditLevel = CmSymbolConstants.AUDIT_ADMIN;

            m_channel.StepProperty.Update(0.1);
            m_channel.StepProperty.AuditLevel = CmSymbolConstants.AUDIT_ADMIN;

            m_channel.MaxAutoStepProperty.Update(0.1);
            m_channel.MaxAutoStepProperty.AuditLevel = CmSymbolConstants.AUDIT_ADMIN;

            m_channel.AverageProperty.Update(0);
            m_channel.StepProperty.AuditLevel = CmSymbolConstants.AUDIT_ADMIN;

            m_channel.SignalFactorProperty.Update(1);
        }

        protected void StartAcquisition(CommandEventArgs args)
        {
            if (args != null &&
                args.RetentionTime != null &&
                args.RetentionTime.HundredthSeconds != RetentionTime.InvalidValue)
            {
                // Hundredths of a second times 10 gives milliseconds: 1234 (12.34 s) becomes an
                // offset of 12340.
                m_acqStartMicroSec = args.RetentionTime.HundredthSeconds * 10;
            }
            else
            {
                m_acqStartMicroSec = 0;
            }

            // Forces the next value to start a fresh 100 ms sequence instead of interpolating from
            // the previous run's last point.
            m_previousTimestampMs = null;

            // Reset filter
            if (m_filter != null)
            {
                m_filter.Reset_IIR();
                // Internal time base is deciseconds (100ms)
                // time-bins are e.g. 14s/14*100ms=10Hz
                m_filter.CalculateCoefficientsForPass1((m_responseTimeInSek * 2.2), 10);
            }
        }

        /// <summary>
        /// Zero switches the filter type to Off; any other value switches it to Lowpass. It uses
        /// m_filter and m_prop_filter without null checks, so CreateFilter must have run. For
        /// example, 3 s passes 6.6 into the coefficient calculation.
        /// </summary>
        protected void SetFilterTime(int newValue)
        {
            m_responseTimeInSek = newValue;

            if (newValue == 0)
            {
                m_prop_filter.Update(0); // Internal Time Base is 10Hz. Each time bin is 0.1s = 100ms.
            }
            else
            {
                // filter needs to be activated
                m_prop_filter.Update(1);
            }

            // Reset filter
            m_filter.Reset_IIR();
            
            // Internal time base is deciseconds (100ms)
            // time-bins are e.g. 14s/14*100ms=10Hz
            m_filter.CalculateCoefficientsForPass1((m_responseTimeInSek * 2.2), 10);
        }

        /// <summary>
        /// Suppose the previous value was 5 at 1000 ms, the last sent point was 1000, and 10
        /// arrives at 1250. The slope is 5/250 = 0.02 per ms, so points 7 at 1100 and 9 at 1200 are
        /// sent. The next call continues from 1200. A value whose timestamp equals the previous one
        /// takes the else branch and is sent directly.
        /// </summary>
        protected void Send10HzMeasurementData(int timestampMs, double measurementValue)
        {
            timestampMs += m_acqStartMicroSec;


            // it is assumed that data is sent exactly every 100ms, alternatively use the timestamp to identify the correct time bin, which
            // requires quite more complex logic
            // timestamps are sent down for each updated value
            if (m_previousTimestampMs != null && ((int)m_previousTimestampMs) != timestampMs)
            {
                // Equal timestamps are excluded by the condition above, so the divisor is never
                // zero here.
                double increase = (measurementValue - m_previousValue) / (double)(timestampMs - (int)m_previousTimestampMs);

                while (m_sentTimestampMs + 100 <= timestampMs)
                {
                    m_sentTimestampMs += 100;
                    double data = increase * (m_sentTimestampMs - (int)m_previousTimestampMs) + m_previousValue;

                    DoubleDataPoint filteredDataPoint = CreateFilteredDataPoint(m_sentTimestampMs, data);
                    // The filtered value is divided by the signal factor and rounded to the
                    // integer the channel takes.
                    int filteredDataPointToSend = (int)Math.Round(filteredDataPoint.Data / m_channel.SignalFactorProperty.Value.Value);

                    m_channel.UpdateData(new DataPoint(filteredDataPoint.Retention, filteredDataPointToSend));
                }
            }
            else
            {
                // Resets the grid to this timestamp; later points are spaced 100 ms from here.
                m_sentTimestampMs = timestampMs;

                DoubleDataPoint filteredDataPoint = CreateFilteredDataPoint(m_sentTimestampMs, measurementValue);
                int filteredDataPointToSend = (int)Math.Round(filteredDataPoint.Data / m_channel.SignalFactorProperty.Value.Value);

                m_channel.UpdateData(new DataPoint(filteredDataPoint.Retention, filteredDataPointToSend));
            }

            // The raw, unfiltered value is kept, so the next interpolation starts from the
            // measurement rather than the filter output.
            m_previousTimestampMs = timestampMs;
            m_previousValue = measurementValue;
        }

        /// <summary>
        /// The response time defaults to 1 s and the filter type starts at Lowpass. The 22
        /// coefficient properties are left out of the symbol table unless additional debug info is
        /// configured. Writes to them go through On_SetDblProperty.
        /// </summary>
        protected void CreateFilter()
        {
            // filter properties and default values
            this.m_responseTimeInSek = 1;

            this.m_filter = new IIR_Filter(this);

            // filter
            ITypeInt filterType = m_ddk.CreateInt(-1, 3);
            filterType.AddNamedValue("UserDefined", -1);
            filterType.AddNamedValue("Off", 0);
            filterType.AddNamedValue("Lowpass", 1);
            filterType.AddNamedValue("2ndOrderBessel", 2);
            this.m_prop_filter = m_channel.CreateProperty("FilterType", Resources.hidFilterType, filterType);
            this.m_prop_filter.AuditLevel = CmSymbolConstants.AUDIT_ADMIN;

            this.m_prop_filter.OnSetProperty += On_Filter;
            this.m_prop_filter.Update(1);

            ITypeDouble type = m_ddk.CreateDouble(Single.MinValue, Single.MaxValue, 12);

            m_prop_iirCoefficientsA = new IDoubleProperty[11];
            m_prop_iirCoefficientsB = new IDoubleProperty[11];

            for (int i = 0; i < 11; i++)
            {
                m_prop_iirCoefficientsA[i] = m_channel.CreateProperty("a_" + i.ToString(), "a_" + i.ToString(), type);
                m_prop_iirCoefficientsA[i].ExcludeFromSymbolTable = (m_driver.Cfg.IsAdditionalDebugInfoConfigured() == false);
                m_prop_iirCoefficientsA[i].AuditLevel = CmSymbolConstants.AUDIT_ADMIN;
                m_prop_iirCoefficientsA[i].OnSetProperty += On_SetDblProperty;
            }

            for (int i = 0; i < 11; i++)
            {
                m_prop_iirCoefficientsB[i] = m_channel.CreateProperty("b_" + i.ToString(), "b_" + i.ToString(), type);
                m_prop_iirCoefficientsB[i].ExcludeFromSymbolTable = (m_driver.Cfg.IsAdditionalDebugInfoConfigured() == false);
                m_prop_iirCoefficientsB[i].AuditLevel = CmSymbolConstants.AUDIT_ADMIN;
                m_prop_iirCoefficientsB[i].OnSetProperty += On_SetDblProperty;
            }
        }

        /// <summary>
        /// Rejects an undefined value and stores the new type as it is. It does not recompute
        /// coefficients; only StartAcquisition and SetFilterTime do that.
        /// </summary>
        private void On_Filter(SetPropertyEventArgs e)
        {
            SetIntPropertyEventArgs setIntPropParams = (e as SetIntPropertyEventArgs);
            if (false == setIntPropParams.NewValue.HasValue)
            {
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            int newValue = setIntPropParams.NewValue.Value;

            m_prop_filter.Update(newValue);
        }

        /// <summary>
        /// Rejects an undefined value, then stores the new value on whichever coefficient property
        /// raised the event.
        /// </summary>
        private void On_SetDblProperty(SetPropertyEventArgs e)
        {
            SetDoublePropertyEventArgs setDblPropParams = (e as SetDoublePropertyEventArgs);
            IDoubleProperty prop = (e.Property as IDoubleProperty);

            if (false == setDblPropParams.NewValue.HasValue)
            {
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            if (prop != null)
            {
                double newValue = (double)setDblPropParams.NewValue.Value;
                prop.Update(newValue);
            }
        }

        /// <summary>
        /// The retention is the millisecond timestamp divided by 10, so 12300 ms becomes 1230. Any
        /// non-zero filter type, including -1 and 2, sends the value through Next_IIR, provided a
        /// filter exists and the response time is non-zero.
        /// </summary>
        private DoubleDataPoint CreateFilteredDataPoint(int sentTimeStampMs, double value)
        {
            DoubleDataPoint dataPoint = new DoubleDataPoint(sentTimeStampMs / 10, value);
            DoubleDataPoint filteredDataPoint;

            if (m_filter != null &&
                m_prop_filter.Value.Value != 0 &&
                m_responseTimeInSek != 0)
            {
                DoubleDataPoint outputValue;
                m_filter.Next_IIR(dataPoint, out outputValue);
                filteredDataPoint = new DoubleDataPoint(outputValue.Retention, outputValue.Data);
            }
            else
            {
                filteredDataPoint = new DoubleDataPoint(sentTimeStampMs / 10, value);
            }

            return filteredDataPoint;
        }
        #endregion // Methods
    }
}
