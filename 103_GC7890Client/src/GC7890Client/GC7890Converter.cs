/*
 * Converts between the instrument client's enum types and their string or integer forms. Inlet and
 * injector positions are parsed by case-insensitive Enum.Parse. Device type, number of stops, cryo
 * type and gas are found by stepping through integer values up to a fixed bound and comparing
 * ToString text exactly, falling back to UNKNOWN. On/off state moves between a 0/1 form and a
 * 0/1/2 form in which 0 stands for UNKNOWN.
 */
using Agilent.Analytical.WS7890.Client;

namespace GC7890Client
{
    public class GC7890Converter
    {
        public static InletPositionID Get_InletPositionID_FromString(string sInletPositionID)
        {
            // ignoreCase true matches member names in any casing, and Enum.Parse also takes a
            // digit string. An unmatched name throws ArgumentException and null throws
            // ArgumentNullException, so callers get an exception here, not UNKNOWN.
            InletPositionID position = (InletPositionID)System.Enum.Parse(typeof(InletPositionID), sInletPositionID, true);
            return position;
        }
        public static string Get_InletPositionID(InletPositionID position)
        {
            // Yields the underlying number as text, e.g. "1", not the member name.
            // Get_InletPositionID_FromString still reads it back to the same value because
            // Enum.Parse accepts digit strings.
            return ((int)position).ToString();
        }

        public static InjectorPositionID Get_InjectorPositionID_FromString(string sInjectorPositionID)
        {
            InjectorPositionID position = (InjectorPositionID)System.Enum.Parse(typeof(InjectorPositionID), sInjectorPositionID, true);
            return position;
        }

        public static DeviceTypeID Get_DeviceTypeID_FromString(string sDeviceTypeID)
        {
            // Counts from UNKNOWN's underlying value up to 29 and compares each value's ToString
            // with the input exactly, so "fid" does not match FID. A value in that range with no
            // named member prints as digits, so that digit string also matches.
            for (DeviceTypeID i = DeviceTypeID.UNKNOWN; (int)i <= 29; i++)
            {
                if (i.ToString() == sDeviceTypeID)
                {
                    return i;
                }
            }
            // Input that matches nothing, null included, yields UNKNOWN instead of an exception.
            return DeviceTypeID.UNKNOWN;
        }

        public static Agilent.Analytical.WS7890.Client.NumberOfStops Get_NumberOfStops_FromString(string sNumberOfStops)
        {
            for (Agilent.Analytical.WS7890.Client.NumberOfStops ns = Agilent.Analytical.WS7890.Client.NumberOfStops.UNKNOWN; (int)ns <= 2; ns++)
            {
                if (ns.ToString() == sNumberOfStops)
                {
                    return ns;
                }
            }
            return Agilent.Analytical.WS7890.Client.NumberOfStops.UNKNOWN;
        }

        public static Agilent.Analytical.WS7890.Client.CryoTypeID Get_CryoTypeID_FromString(string sCryoTypeID)
        {
            for (Agilent.Analytical.WS7890.Client.CryoTypeID ct = Agilent.Analytical.WS7890.Client.CryoTypeID.UNKNOWN; (int)ct <= 4; ct++)
            {
                if (ct.ToString() == sCryoTypeID)
                {
                    return ct;
                }
            }
            return Agilent.Analytical.WS7890.Client.CryoTypeID.UNKNOWN;
        }

        public static Agilent.Analytical.WS7890.Client.GasID Get_GasID_FromString(string sGasID)
        {
            for (Agilent.Analytical.WS7890.Client.GasID g = Agilent.Analytical.WS7890.Client.GasID.UNKNOWN; (int)g <= 7; g++)
            {
                if (g.ToString() == sGasID)
                {
                    return g;
                }
            }
            return Agilent.Analytical.WS7890.Client.GasID.UNKNOWN;
        }

        public static string Get_PressureUnitsEnum_AsString(PressureUnitsEnum AgilentPressureUnit)
        {
            switch (AgilentPressureUnit)
            {
                case PressureUnitsEnum.UNKNOWN:
                    return "UKNKNOWN_PRESSURE_UNIT";
                case PressureUnitsEnum.PSI:
                    return "psi";
                case PressureUnitsEnum.KPA:
                    return "kPa";
                case PressureUnitsEnum.BAR:
                    return "bar";

            }
            // Reached only for a value outside the four listed cases, such as an integer cast to
            // the enum; a marker string comes back instead of an exception.
            return "ILLEGAL_PRESSURE_UNIT";
        }

        public static int Get_CmOnOff_FromOnOffState(OnOffState onOffState)
        {
            // OFF, or any value whose underlying integer is 0, gives 0; ON and every other value
            // give 1.
            if (onOffState == OnOffState.OFF || (int)onOffState == 0)
                return 0;
            else
                return 1;
        }
        public static OnOffState Get_OnOffState_FromCmOnOff(int onOffState)
        {
            // Shifts the 0/1 form up by one to reuse Get_OnOffState_FromInt: 0 becomes 1 and OFF,
            // 1 becomes 2 and ON, while -1 becomes 0 and 5 becomes 6, both UNKNOWN.
            return Get_OnOffState_FromInt(onOffState + 1);
        }
        public static OnOffState Get_OnOffState_FromInt(int onOffState)
        {
            // 0 and any number other than 1 or 2 both end as UNKNOWN, so the result cannot tell an
            // explicit unknown from an out-of-range input.
            switch (onOffState)
            {
                case 0:
                    return OnOffState.UNKNOWN;
                case 1:
                    return OnOffState.OFF;
                case 2:
                    return OnOffState.ON;
                default:
                    return OnOffState.UNKNOWN;
            }
        }
    }
}
