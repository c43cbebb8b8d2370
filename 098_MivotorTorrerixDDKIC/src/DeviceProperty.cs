/*
 * Reads one instrument property through the DDK's asynchronous request call and turns the reply
 * into a double, unit, int, bool or string, auditing each kind of failure once per property. The
 * overload that returns RequestPropertyValueArgs does the work: it resets a ManualResetEvent,
 * sends the request, waits for OnReceivedRequestedPropertyValue to store the reply in m_Args and
 * signal, then checks that the reply names the requested property. The typed overloads each call
 * down this chain and add parsing, unit lookup or rounding. Errors go to PropertyErrors, keyed by
 * the dotted full property name, so a later success clears that property's error.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using CmHelpers;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.DDK.IC.CommonV2;

namespace Mivotor.Torrerix.DDK.IC
{
    internal class DeviceProperty : IDisposable
    {
        /// <summary>
        /// Set by the callback once a reply arrives; it is reset before every request so that an
        /// earlier reply cannot end the wait for the current one.
        /// </summary>
        readonly ManualResetEvent m_IsValueReceivedEvent = new ManualResetEvent(false);
        readonly IDDK m_DDK;
        readonly IDriverStates m_Driver;
        /// <summary>
        /// Holds the latest reply written by the callback; it is read again in the retry loop
        /// because a later reply can replace one for a different property.
        /// </summary>
        RequestPropertyValueArgs m_Args;
        readonly PropertyErrors m_Errors;
        bool m_Disposed;

        public DeviceProperty(IDriverStates driver, IAudit audit, IDDK ddk)
        {
            if (ddk == null)
                throw new ArgumentNullException("ddk");

            if (driver == null)
                throw new ArgumentNullException("driver");

            m_Driver = driver;
            m_DDK = ddk;
            // The error managers share this driver and audit, so their reports depend on the same
            // communication state that the wait loop checks.
            m_Errors = new PropertyErrors(m_Driver, audit);
        }

        public PropertyErrors Errors
        {
            [DebuggerStepThrough]
            get
            {
                return m_Errors;
            }
        }

        public static string GetFullName(
            string instrumentName,
            string deviceName,
            string propertyName)
        {
            // For example, ("Inst", "Pump", "Flow") gives "Inst.Pump.Flow"; this string is the key
            // under which errors are set and cleared.
            return string.Concat(instrumentName, '.', deviceName, '.', propertyName);
        }

        /// <summary>
        /// Gets the raw reply, then parses it with the invariant culture and NumberStyles.Any, so
        /// "1.5" parses the same under any locale. unitName is filled from the reply even when
        /// parsing then fails.
        /// </summary>
        public bool TryGetValue(
            string instrumentName,
            string deviceName,
            string propertyName,
            out double value,
            out string unitName)
        {
            var reqPropFullName = GetFullName(
                instrumentName,
                deviceName,
                propertyName);

            // The out value must be assigned before the early returns below; it stays 0 unless
            // parsing succeeds.
            value = 0;

            RequestPropertyValueArgs args;
            if (!TryGetValue(
                instrumentName,
                deviceName,
                propertyName,
                out args,
                true))
            {
                unitName = string.Empty;
                return false;
            }
            unitName = args.Unit;

            // An empty value fails without recording any error, unlike a value that is present but
            // does not parse.
            if (string.IsNullOrEmpty(args.Value))
                return false;

            var err = m_Errors.ConvertingToNumberFailed;

            // Convert the value to a double
            if (!double.TryParse(
                args.Value,
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out value))
            {
                var text = String.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ErrorPropertyValue_ConvertingToNumberFailed,
                    reqPropFullName,
                    args.Value);

                err.Set(reqPropFullName, text);
                return false;
            }
            // Clearing on success removes an earlier conversion error for this property, so the
            // same error is reported again if it recurs.
            err.Clear(reqPropFullName);

            return true;
        }

        /// <summary>
        /// Adds a unit lookup on top of the double overload. When the reply's unit name is not
        /// recognised, unitDefault is used if one is given and the call succeeds. Otherwise a
        /// NoUnit error is recorded, and value stays set even though the result is false.
        /// </summary>
        public bool TryGetValue(
            string instrumentName,
            string deviceName,
            string propertyName,
            out double value,
            out UnitConversion.PhysUnitEnum unit,
            UnitConversion.PhysUnitEnum unitDefault = UnitConversion.PhysUnitEnum.NotDefined)
        {
            var reqPropFullName = GetFullName(
                instrumentName,
                deviceName,
                propertyName);

            string unitName;
            if (!TryGetValue(
                instrumentName,
                deviceName,
                propertyName,
                out value,
                out unitName))
            {
                unit = UnitConversion.PhysUnitEnum.NotDefined;
                return false;
            }

            var err = m_Errors.NoUnit;

            // Get the unit information from the string
            unit = UnitConversionEx.PhysUnitFindName(unitName);
            if (unit == UnitConversion.PhysUnitEnum.NotDefined)
            {
                if (unitDefault == UnitConversion.PhysUnitEnum.NotDefined)
                {
                    var text = String.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ErrorPropertyValue_NoUnit,
                        reqPropFullName);

                    err.Set(reqPropFullName, text);

                    return false;
                }
                unit = unitDefault;
            }
            err.Clear(reqPropFullName);

            return true;
        }

        public bool TryGetValue(
            string instrumentName,
            string deviceName,
            string propertyName,
            out int value)
        {
            string unitName;
            double valueDouble;
            if (!TryGetValue(
                instrumentName,
                deviceName,
                propertyName,
                out valueDouble,
                out unitName))
            {
                value = 0;
                return false;
            }

            // AwayFromZero makes 2.5 round to 3 and -2.5 to -3, where the default banker's
            // rounding would give 2 and -2.
            value = (int)Math.Round(
                valueDouble,
                MidpointRounding.AwayFromZero);

            return true;
        }

        public bool TryGetValue(
            string instrumentName,
            string deviceName,
            string propertyName,
            out bool value)
        {
            string unitName;
            double valueDouble;
            if (!TryGetValue(
                instrumentName,
                deviceName,
                propertyName,
                out valueDouble,
                out unitName))
            {
                value = false;
                return false;
            }

            // The cast truncates toward zero before GetBool, so 0.9 becomes 0 and -1.7 becomes -1.
            value = Property.GetBool((int)valueDouble);
            return true;
        }

        public bool TryGetValue(
            string instrumentName,
            string deviceName,
            string propertyName,
            out string value)
        {
            RequestPropertyValueArgs args;
            if (!TryGetValue(
                instrumentName,
                deviceName,
                propertyName,
                out args))
            {
                value = string.Empty;
                return false;
            }

            // The raw text is returned unchanged and may be empty; no parsing or unit check
            // applies here.
            value = args.Value;
            return true;
        }

        /// <summary>
        /// Get Request Property Value from DDK
        /// </summary>
        /// <returns>False on error</returns>
        public bool TryGetValue(
            string instrumentName,
            string deviceName,
            string propertyName,
            out RequestPropertyValueArgs args,
            bool propertyMustExist = true)
        {
            // Empty strings are rejected with ArgumentNullException as well as nulls.
            if (string.IsNullOrEmpty(instrumentName))
                throw new ArgumentNullException("instrumentName");

            if (string.IsNullOrEmpty(deviceName))
                throw new ArgumentNullException("deviceName");

            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");

            var reqPropFullName = GetFullName(
                instrumentName,
                deviceName,
                propertyName);

            // Reset and clearing m_Args must come before the request; a reply that came in between
            // would otherwise be lost or counted for the wrong call.
            m_IsValueReceivedEvent.Reset();
            m_Args = null;
            args = null;

            m_DDK.RequestPropertyValue(
                instrumentName,
                deviceName,
                propertyName,
                new RequestPropertyValueCallback(OnReceivedRequestedPropertyValue));

            // The wait is split into 1-second slices up to 10 seconds so that it can end early
            // once the driver is neither communicating nor connecting. The Connected property is
            // exempt, so it can still be queried while disconnected. An early exit records no
            // error.
            var waitPeriod = 0;
            var waitPeriodMax = 10 * 1000;
            var isResponseReceived = false;
            while (!isResponseReceived && waitPeriod < waitPeriodMax)
            {
                isResponseReceived = m_IsValueReceivedEvent.WaitOne(1000);
                waitPeriod += 1000;

                if (!m_Driver.IsCommunicating &&
                    m_Driver.CommunicationState != DriverBase.CommunicationStatus.Connecting &&
                    propertyName != Property.Name.Connected)
                {
                    return false;
                }
            }
            // After a timeout m_Args may still be null, or may hold a late reply.
            args = m_Args;

            var err = m_Errors.ReceivingResponseTimedOut;
            if (!isResponseReceived)
            {
                // A timeout is audited only while the driver is communicating or connecting;
                // otherwise the call just returns false.
                if (m_Driver.IsCommunicating ||
                    m_Driver.CommunicationState == DriverBase.CommunicationStatus.Connecting)
                {
                    var text = String.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ErrorPropertyValue_ReceivingResponseTiemedOut,
                        reqPropFullName);

                    err.Set(reqPropFullName, text);
                }
                return false;
            }
            err.Clear(reqPropFullName);

            err = m_Errors.ParamArgsIsNull;
            if (args == null)
            {
                var text = String.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ErrorPropertyValue_ParamArgsIsNull,
                    reqPropFullName);

                err.Set(reqPropFullName, text);
                return false;
            }
            err.Clear(reqPropFullName);

            // The callback may bring a reply for an earlier request, so instrument, device and
            // property names must all match exactly (case-sensitive).
            var wasPropReceived = instrumentName == args.Instrument &&
                deviceName == args.DeviceName &&
                propertyName == args.PropertyName;

            // In some situations, such as immediately after command injection or event start, this call
            // may return values associated with a previous call.
            // If this occurs, wait for the requested value to arrive
            if (!wasPropReceived)
            {
                if (!m_Driver.IsCommunicating &&
                    m_Driver.CommunicationState != DriverBase.CommunicationStatus.Connecting)
                {
                    return false;
                }

                var receivedPropFullName = GetFullName(
                    args.Instrument,
                    args.DeviceName,
                    args.PropertyName);

                Log.WriteLine(
                    "DeviceProperty",
                    "DDK Request Property Value Error: Requested \"" + reqPropFullName +
                        "\" <> Received \"" + receivedPropFullName + "\"");

                // Retries poll m_Args once a second for up to 5 seconds without waiting on the
                // event, so a matching reply can take up to 15 seconds in all. Each retry also
                // ends the call if communication stops.
                var numOfRetries = 0;
                var numOfRetriesMax = 5;
                while (!wasPropReceived && numOfRetries < numOfRetriesMax)
                {
                    numOfRetries++;

                    Thread.Sleep(1000);
                    
                    if (!m_Driver.IsCommunicating &&
                        m_Driver.CommunicationState != DriverBase.CommunicationStatus.Connecting)
                    {
                        return false;
                    }

                    args = m_Args;
                    if (args != null)
                    {
                        wasPropReceived =
                            instrumentName == args.Instrument &&
                            deviceName == args.DeviceName &&
                            propertyName == args.PropertyName;
                    }
                }
            }

            // A reply that still does not match fails with only the log line above and no audited
            // error.
            if (!wasPropReceived)
                return false;

            err = m_Errors.NameNotFound;
            // When the property was not found, the error is recorded only if propertyMustExist is
            // true. Either way the call returns false, and an earlier NameNotFound entry is left
            // in place.
            if (!args.Found)
            {
                if (propertyMustExist)
                {
                    var text = String.Format(
                        CultureInfo.CurrentCulture,
                        Resources.ErrorPropertyValue_NameNotFound,
                        reqPropFullName);

                    err.Set(reqPropFullName, text);
                }
                return false;
            }
            err.Clear(reqPropFullName);
  
            return true;
        }

        /// <summary>
        /// m_Args is written before Set so that the waiting thread, once woken, reads this reply
        /// and not the previous one.
        /// </summary>
        void OnReceivedRequestedPropertyValue(RequestPropertyValueArgs args)
        {
            m_Args = args;
            m_IsValueReceivedEvent.Set();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The event is closed only on explicit disposal; m_Disposed makes repeated Dispose calls
        /// do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    m_IsValueReceivedEvent.Close(); 
                }
                m_Disposed = true;
            }
        }

        /// <summary>
        /// The first three managers get the driver, so they record nothing while it is not
        /// communicating. NoUnit and ConvertingToNumberFailed get null and record whatever the
        /// communication state.
        /// </summary>
        public class PropertyErrors
        {
            public readonly SingleErrorManagerDDKRequestPropertyValue ReceivingResponseTimedOut;
            public readonly SingleErrorManagerDDKRequestPropertyValue ParamArgsIsNull;
            public readonly SingleErrorManagerDDKRequestPropertyValue NameNotFound;
            public readonly SingleErrorManagerDDKRequestPropertyValue NoUnit;
            public readonly SingleErrorManagerDDKRequestPropertyValue ConvertingToNumberFailed;

            public PropertyErrors(IDriverStates driver, IAudit audit)
            {
                if (driver == null)
                    throw new ArgumentNullException("driver");

                ReceivingResponseTimedOut = new SingleErrorManagerDDKRequestPropertyValue(driver, audit);
                ParamArgsIsNull = new SingleErrorManagerDDKRequestPropertyValue(driver, audit);
                NameNotFound = new SingleErrorManagerDDKRequestPropertyValue(driver, audit);
                NoUnit = new SingleErrorManagerDDKRequestPropertyValue(null, audit);
                ConvertingToNumberFailed = new SingleErrorManagerDDKRequestPropertyValue(null, audit);
            }

            /// <summary>
            /// Entries are dropped silently; unlike Clear, no "cleared" message is written for
            /// them.
            /// </summary>
            public void ClearAll()
            {
                ReceivingResponseTimedOut.ClearAll();
                ParamArgsIsNull.ClearAll();
                NameNotFound.ClearAll();
                NoUnit.ClearAll();
                ConvertingToNumberFailed.ClearAll();
            }
        }
    }
}
