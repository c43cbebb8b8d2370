// Stand-in for the instrument controller (see Program.cs and DriverSession.cs): the other devices of the
// instrument. A driver asks the controller for their property values (IDDK.RequestPropertyValue); here the user
// gives those values by hand ("instrument <device>.<property> <value> [<unit>]"), and the controller answers
// with them: "<instrument>\<device>\<property>\<value>\<unit>". A property nobody gave is not found.
namespace Stubs.InstrumentController
{
    using System;
    using System.Collections.Generic;

    internal sealed partial class DriverSession
    {
        private readonly Dictionary<string, string> m_InstrumentValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Sets the value (and unit) of a property of another device of the driver's instrument.</summary>
        public void SetInstrumentProperty(string deviceAndProperty, string value, string unit)
        {
            string[] names = deviceAndProperty.Split(new[] { '.' }, 2);
            if (names.Length < 2)
                throw new ArgumentException("instrument <device>.<property> <value> [<unit>]");
            lock (m_InstrumentValues)
                m_InstrumentValues[m_InstrumentName + "\\" + names[0] + "\\" + names[1]] = value + "\\" + unit;
        }

        /// <summary>The answer to a request "instrument\device\property": the request with the value and unit, if known.</summary>
        private string InstrumentPropertyAnswer(string request)
        {
            string valueAndUnit;
            lock (m_InstrumentValues)
                return m_InstrumentValues.TryGetValue(request, out valueAndUnit) ? request + "\\" + valueAndUnit : request;
        }
    }
}
