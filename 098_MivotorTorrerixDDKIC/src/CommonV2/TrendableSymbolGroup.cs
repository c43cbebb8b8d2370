/*
 * Averages recent numeric readings and writes the result to the device's audit trail at a moment
 * chosen by the configured trend function. Values enter a rolling queue through
 * LogTrendIfDataIsInTime, while broadcasts or acquisition events arm TrendDateTime. Either a timer
 * tick or a new value then logs the average once that time has passed. A hold pauses logging and a
 * resume moves the deadline later by the hold's length. InitializeTrend must run before any of
 * this, since it stores the device and subscribes the event handlers.
 */
namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Timers;

    using Mivotor.Torrerix.DDK.IC.Common;
    using Mivotor.Torrerix.DDK.IC.CommonV2.EventArgs;
    using Mivotor.Torrerix.Symbols;

    using CmHelpers;

    public class TrendableSymbolGroup : ConnectableTimerSymbolGroup
    {
        /// <summary>
        /// The queue keeps only the newest 12 values; the 13th enqueue drops the oldest.
        /// </summary>
        private static readonly int s_MaxQueue = 12;

        private readonly Queue<double> m_TrendQueue = new Queue<double>();


        private IDDK m_Ddk;

        private IDevice m_Device;

        private TrendFunction m_TrendFunction;

        private TimeSpan m_Seconds;

        private string m_Unit;

        private bool m_TrendHold;

        private DateTime m_TrendHoldTime;

        protected int TrendPrecision { get; set; }

        protected string TrendUnit { get; set; }

        protected AuditLevel TrendAuditLevel { get; set; }

        protected string TrendName { get; set; }

        public bool TrendHold
        {
            get
            {
                return this.m_TrendHold;
            }
        }

        public DateTime? TrendDateTime { get; set; }

        public void InitializeTrend(IDDK ddk, IDevice device, TrendFunction trendFunction, int seconds, int precision, string unit, string name)
        {
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (seconds < 0)
            {
                throw new ArgumentOutOfRangeException("seconds");
            }

            this.m_Ddk = ddk;
            this.m_Device = device;
            this.m_TrendFunction = trendFunction;
            this.m_Seconds = TimeSpan.FromSeconds(seconds);

            // Only program-start and program-end modes listen for broadcasts, so hold, resume and
            // stop broadcasts affect only those modes.
            if (trendFunction == TrendFunction.ProgramStart || trendFunction == TrendFunction.ProgramEnd)
            {
                this.m_Device.OnBroadcast += this.OnBroadcast;
            }

            this.TrendAuditLevel = 0;

            var channel = this.m_Device as IChannel;
            if (channel != null)
            {
                // Acquisition-on is always observed on channels, but data-finished is subscribed
                // only in AcqOff mode; devices that are not channels get neither.
                channel.AcquisitionOnCommand.OnCommand += this.OnAcquisitionOn;
                if (trendFunction == TrendFunction.AcqOff)
                {
                    channel.OnDataFinished += this.OnDataFinished;
                }
            }

            this.m_Unit = unit;
            this.TrendName = name ?? this.m_Device.Name;
            this.TrendPrecision = precision;

            this.Initialize();
        }

        public void InitializeTrend(IDDK ddk, IDevice device, TrendFunction trendFunction, int seconds, int precision, UnitConversion.PhysUnitEnum physicalUnit, string name)
        {
            // The default enum value gives an empty unit string, so the audit message carries no
            // unit text.
            var value = physicalUnit == default(UnitConversion.PhysUnitEnum) ? string.Empty : UnitConversionEx.PhysUnitName(physicalUnit);

            this.InitializeTrend(ddk, device, trendFunction, seconds, precision, value, name);
        }

        protected void SetTrendDateTime(TrendFunction trendFunction)
        {
            if (this.m_TrendFunction == trendFunction)
            {
                // AcqOff arms the deadline at the current time, while other modes wait the
                // configured delay; with 30 seconds, the deadline is 30 seconds from now. Nothing
                // happens when the argument differs from the configured function.
                this.TrendDateTime = DateTime.Now + TimeSpan.FromSeconds(TrendFunction.AcqOff == trendFunction ? 0 : this.m_Seconds.TotalSeconds);
            }
        }

        protected override void OnTimeElapsed(Object source, ElapsedEventArgs e)
        {
            // Logs only when a deadline is armed, no hold is active and the deadline has passed.
            if (this.TrendDateTime != null && !this.TrendHold && DateTime.Now >= this.TrendDateTime)
            {
                this.TrendToAudit();
            }
        }

        private void OnDataFinished(DataFinishedEventArgs args)
        {
            if (TrendFunction.AcqOff == this.m_TrendFunction)
            {
                // AcqOff logs straight away on data finished, ignoring the deadline and any hold.
                this.TrendToAudit();                                    // TrendPoint
            }
        }

        private void OnAcquisitionOn(CommandEventArgs args)
        {
            if (TrendFunction.AcqOn == this.m_TrendFunction)
            {
                this.SetTrendDateTime(this.m_TrendFunction);            // TrendRegister
            }
        }

        private void OnBroadcast(BroadcastEventArgs args)
        {
            switch (args.Broadcast)
            {
                case Broadcast.Start:                                   // TrendRegister
                    {
                        if (this.m_TrendFunction == TrendFunction.ProgramStart)
                        {
                            this.TrendDateTime = DateTime.Now + this.m_Seconds;
                        }

                        break;
                    }

                case Broadcast.ProgramEnd:                              // TrendRegister
                    {
                        if (this.m_TrendFunction == TrendFunction.ProgramEnd)
                        {
                            this.TrendDateTime = DateTime.Now + this.m_Seconds;
                        }

                        break;
                    }

                case Broadcast.Stop:
                    {
                        // Stop disarms any pending deadline without logging.
                        this.TrendDateTime = null;
                        break;
                    }

                case Broadcast.TrendHold:
                    {
                        this.m_TrendHold = true;
                        this.m_TrendHoldTime = DateTime.Now;
                        break;
                    }

                case Broadcast.TrendResume:
                    {
                        // Shifts the deadline by the hold's length: a deadline 30 seconds away,
                        // held for 15 seconds, ends up 15 seconds later than before; a null
                        // deadline stays null.
                        this.TrendDateTime = this.TrendDateTime + (DateTime.Now - this.m_TrendHoldTime);
                        this.m_TrendHold = false;
                        break;
                    }
            }
        }

        protected virtual void EnqueueTrendData(double? data)
        {
            // data must have a value; Value throws InvalidOperationException for null.
            this.m_TrendQueue.Enqueue(data.Value);
            if (this.m_TrendQueue.Count > s_MaxQueue)
            {
                this.m_TrendQueue.Dequeue();
            }
        }

        protected virtual void LogTrendIfDataIsInTime(double value)
        {
            this.EnqueueTrendData(value);

            // AcqOff is excluded here because that mode logs from OnDataFinished instead.
            if (this.TrendDateTime != null && !this.TrendHold && DateTime.Now >= this.TrendDateTime && this.m_TrendFunction != TrendFunction.AcqOff)
            {
                this.TrendToAudit();
            }
        }

        protected virtual double? TrendToAudit()
        {
            double? average = null;

            if (this.m_TrendQueue.Count > 0)
            {
                // The queue is not cleared, so the next average can still include these values.
                average = DriverHelper.OlympicAverage(this.m_TrendQueue.ToList<double>());
                var format = this.TrendPrecision.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Precision becomes the F format digits: with precision 2 an average of 3.14159
                // prints as 3.14 before the unit.
                var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}: {1:F" + format + "} {2}", this.TrendName, average, this.m_Unit);
                this.m_Device.AuditMessage(this.TrendAuditLevel, message);
            }

            // Clearing the deadline stops repeat logging until an event arms it again; an empty
            // queue logs nothing, still clears it and returns null.
            this.TrendDateTime = null;
            return average;
        }
    }
}
