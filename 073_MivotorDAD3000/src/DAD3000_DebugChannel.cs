/*
 * Wraps one DDK channel that the driver feeds point by point through StorePoint. Create must run
 * first: it builds the channel, pins its time-step settings, adds a running-average property and a
 * command to clear it, and hooks the acquisition events. Acquisition-on resets the average and
 * asks the driver to start this channel, and data-finished asks it to stop. Each stored point
 * updates the average and is rescaled against the signal factor published by Connect.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
    internal class DAD3000_DebugChannel
    {
        private IDDK m_ddk;
        private IChannel m_dev;
        private Driver m_driver;
        private uint m_channel_id;
        private double m_signalFactor;
        private ITypeInt m_signalType;

        private IDoubleProperty m_prop_Average;
        private ICommand m_cmd_AverageClear;
        private double m_AverageSum = 0;
        private long m_AverageNum = 0;

        public DAD3000_DebugChannel(Driver driver)
        {
            m_driver = driver;
        }

        public void Create(IDDK ddk, string deviceName, string signalUnit, string helpText, double signalFactor,
                           uint channel_id, string quantity, AuditLevel level)
        {
            m_ddk = ddk;
            m_signalType = m_ddk.CreateInt(-1, 1);
            m_signalType.Unit = signalUnit;
            m_signalFactor = signalFactor;
            m_channel_id = channel_id;
            m_dev = m_ddk.CreateChannel(deviceName, helpText, m_signalType);
            m_dev.NeedsIntegration = false;
            m_dev.PhysicalQuantity = quantity;
            m_dev.SetOwner(Driver.Main.Device);
            m_dev.AuditLevel = level;
            // Equal minimum and maximum plus writes turned off pin the time-step factor at 1 and
            // the divisor at 10.
            Device.TimeStepFactorProperty.DataType.Minimum = 1;
            Device.TimeStepFactorProperty.DataType.Maximum = 1;
            Device.TimeStepFactorProperty.Writeable = false;
            Device.TimeStepDivisorProperty.DataType.Minimum = 10;
            Device.TimeStepDivisorProperty.DataType.Maximum = 10;
            Device.TimeStepDivisorProperty.Writeable = false;
            // Each call to Create adds these handlers again, so Create should run once per
            // instance.
            Device.AcquisitionOnCommand.OnCommand += On_AcquisitionOn;
            Device.AcquisitionOffCommand.OnCommand += On_AcquisitionOff;
            Device.OnDataFinished += On_DataFinished;

            ITypeDouble avgType = m_ddk.CreateDouble(-21.47483648, 21.47483647, 8);
            avgType.Unit = signalUnit;
            // The help text picks the property name: reference gives AverageR, measurement gives
            // AverageM, and any other text gives AverageD.
            if (helpText == Resources.hidReference)
            {
                m_prop_Average = Device.CreateProperty("AverageR", Resources.hidAverage, avgType);
            }
            else if (helpText == Resources.hidMeasurement)
            {
                m_prop_Average = Device.CreateProperty("AverageM", Resources.hidAverage, avgType);
            }
            else
            {
                m_prop_Average = Device.CreateProperty("AverageD", Resources.hidAverage, avgType);
            }
            m_prop_Average.AuditLevel = unchecked((AuditLevel)(-64));
            m_cmd_AverageClear = Device.CreateCommand("AverageClear", Resources.hid_Average_Clear);
            m_cmd_AverageClear.OnCommand += On_AverageClear;
            m_cmd_AverageClear.AuditLevel = unchecked((AuditLevel)(-64));
        }

        public void Connect()
        {
            // StorePoint divides by this published value, so while it is unchanged a raw value
            // ends up multiplied by 100000000 (raw 3 becomes 300000000).
            Device.SignalFactorProperty.Update(m_signalFactor / 100000000.0);
            // State 0 makes isAcqRunning report false until acquisition sets a nonzero state.
            Device.AcquisitionStateProperty.Update(0);
        }

        public void Disconnect()
        {

        }

        private void On_AverageClear(CommandEventArgs e)
        {
            // Clearing the sum and the count together makes the next point start a fresh mean.
            m_prop_Average.Update(0);
            m_AverageSum = 0;
            m_AverageNum = 0;
        }

        private void On_AcquisitionOn(CommandEventArgs e)
        {
            m_prop_Average.Update(0);
            m_AverageSum = 0;
            m_AverageNum = 0;
            // The reset happens before the start, so the average covers only this run.
            Driver.StartChannel(e.RetentionTime, this);
        }

        private void On_AcquisitionOff(CommandEventArgs e)
        {
        }

        private void On_DataFinished(DataFinishedEventArgs e)
        {
            // The driver is told to stop feeding points to this channel.
            Driver.StopChannel(this);
        }

        internal void StorePoint(int timeStampMs, long chlData)
        {
            // The running mean over every point since the last reset: raw values 2 and then 4
            // publish 2 and then 3.
            double dChlData = (double)chlData;
            m_AverageSum += dChlData;
            m_AverageNum ++;
            m_prop_Average.Update(m_AverageSum/m_AverageNum);
            DataPointInt64[] points = new DataPointInt64[1];
            // The millisecond stamp is multiplied by 1000000 in long arithmetic, so 5 ms becomes
            // 5000000.
            points[0] = new DataPointInt64((long)timeStampMs * 1000 * 1000, (long)(dChlData * m_signalFactor / Device.SignalFactorProperty.Value));
            if (!(Double.IsNaN(points[0].Data) || Double.IsInfinity(points[0].Data)))
                Device.UpdateDataEx(points);
        }

        internal bool isAcqRunning()
        {
            // Any nonzero acquisition state counts as running.
            return (Device.AcquisitionStateProperty.Value.Value != 0);
        }

        internal IChannel Device
        {
            get
            {
                return m_dev;
            }
        }

        internal Driver Driver
        {
            get
            {
                return m_driver;
            }
        }
    }
}
