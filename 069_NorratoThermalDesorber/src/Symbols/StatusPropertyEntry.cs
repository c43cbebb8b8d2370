/*
 * Builds the description of one Chromeleon status property from a Bonanza status value name by
 * asking the instrument's status digest for its help text, units, type, limits and enum members.
 * The constructor sets the unit first and then converts the limits with it. It picks a display
 * name from a fixed table of Bonanza-to-friendly names and falls back to a cleaned-up form of the
 * raw name. For doubles, the number of decimals shown comes from the current value text, and a
 * range whose minimum exceeds its maximum is reported as an error and then closed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static CmHelpers.UnitConversion;
using Norrato.ThermalDesorber.Properties;
using Norrato.TOFDS.Instrument;

namespace Norrato.ThermalDesorber.Symbols
{
    internal class StatusPropertyEntry : BonanzaPropertyEntry
    {
        /// <summary>
        /// One row of the name table: a module, the exact Bonanza status name and the Chromeleon
        /// name that replaces it.
        /// </summary>
        private class StatusPropertyLookup
        {
            public string Module { get; private set; }
            public string Bonanza { get; private set; }
            public string Friendly { get; private set; }
            public StatusPropertyLookup(string module, string bonanza, string friendly)
            {
                Module = module;
                Bonanza = bonanza;
                Friendly = friendly;
            }
        }
        /// <summary>
        /// Different modules can map to the same friendly name, as TD100.Trap6 and Unity.ColdTrap1
        /// both become ColdTrapTemperature, so names are unique only within a module.
        /// </summary>
        private static readonly StatusPropertyLookup[] s_Lookup =
        {
            new StatusPropertyLookup("TD100", "TD100..PurgeGas", "PurgeGas"),
            new StatusPropertyLookup("TD100", "TD100.Cap Heater1", "CapHeaterTemperature"),
            new StatusPropertyLookup("TD100", "TD100.Heated Valve2", "HeatedValveTemperature"),
            new StatusPropertyLookup("TD100", "TD100.Split MFC1", "SplitMFCFlow"),
            new StatusPropertyLookup("TD100", "TD100.Split1", "SplitGaugePressure"),
            new StatusPropertyLookup("TD100", "TD100.TransferLine4", "TransferLineTemperature"),
            new StatusPropertyLookup("TD100", "TD100.Trap MFC2", "TrapMFCFlow"),
            new StatusPropertyLookup("TD100", "TD100.Trap6", "ColdTrapTemperature"),
            new StatusPropertyLookup("TD100", "TD100.Tube Oven3", "TubeOvenTemperature"),
            new StatusPropertyLookup("TD100", "TD100.Tube2", "TubeOvenPressure"),
            new StatusPropertyLookup("Unity", "Unity..PurgeGas", "PurgeGas"),
            new StatusPropertyLookup("Unity", "Unity.ColdTrap1", "ColdTrapTemperature"),
            new StatusPropertyLookup("Unity", "Unity.HeatedValve1", "HeatedValveTemperature"),
            new StatusPropertyLookup("Unity", "Unity.MassFlowController2", "DryPurgeMFCFlow"),
            new StatusPropertyLookup("Unity", "Unity.PressureGauge2", "DryPurgeGaugePressure"),
            new StatusPropertyLookup("Unity", "Unity.SampleTube1", "TubeOvenTemperature"),
            new StatusPropertyLookup("Unity", "Unity.Transfer Line", "TransferLineTemperature"),
            new StatusPropertyLookup("Unity", "Unity.Unity Split Gauge1", "SplitGaugePressure"),
            new StatusPropertyLookup("Unity", "Unity.Unity Split1", "SplitMFCFlow"),
            new StatusPropertyLookup("Unity", "Unity.Unity Trap2", "TrapMFCFlow"),
            new StatusPropertyLookup("Ultra", "Ultra.Cap Heater1", "UltraCapHeaterTemperature"),
            new StatusPropertyLookup("Ultra", "Ultra.Interface2", "UltraInterfaceTemperature"),
            new StatusPropertyLookup("Ultra", "Ultra.TransferLine6", "UltraTransferLineTemperature"),
            new StatusPropertyLookup("Ultra", "Ultra.Tube Pressure1", "UltraTubeGaugePressure"),
            new StatusPropertyLookup("Ultra", "Ultra.TubeOven3", "UltraTubeOvenTemperature"),
            new StatusPropertyLookup("CIAAdvantage", "CIAAdvantage.CanisterLines3", "CIAAdvantageCanisterLinesTemperature"),
            new StatusPropertyLookup("CIAAdvantage", "CIAAdvantage.CIA Canister Gauge2", "CIAAdvantageCanisterGaugePressure"),
            new StatusPropertyLookup("CIAAdvantage", "CIAAdvantage.CIA Vent Gauge1", "CIAAdvantageVentGaugePressure"),
            new StatusPropertyLookup("CIAAdvantage", "CIAAdvantage.CIA Vent1", "CIAAdvantageVentMFCFlow"),
            new StatusPropertyLookup("CIAAdvantage", "CIAAdvantage.Interconnector1", "CIAAdvantageInterconnectorTemperature"),
            new StatusPropertyLookup("CIAAdvantage", "CIAAdvantage.ISDPOven2", "CIAAdvantageISOvenTemperature"),
            new StatusPropertyLookup("CIAAdvantage", "CIAAdvantage.ValveOven1", "CIAAdvantageValveOvenTemperature"),
            new StatusPropertyLookup("CIASatellite", "CIASatellite.CanisterLines3", "CIASatelliteCanisterLinesTemperature"),
            new StatusPropertyLookup("CIASatellite", "CIASatellite.Interconnector1", "CIASatelliteTransferLineTemperature"),
            new StatusPropertyLookup("CIASatellite", "CIASatellite.ValveOven1", "CIASatelliteValveOvenTemperature"),
            new StatusPropertyLookup("Kori", "Kori..PurgeGas", "KoriPurgeGas"),
            new StatusPropertyLookup("Kori", "Kori.ColdTrap1", "KoriColdTrapTemperature"),
            new StatusPropertyLookup("Kori", "Kori.HeatedValve1", "KoriHeatedValveTemperature"),
            new StatusPropertyLookup("Kori", "Kori.Interconnector1", "KoriTransferLineTemperature"),
        };

        /// <summary>
        /// The digest must hold a value for this name under StatusValues, because the current value
        /// text is read by indexer after the metadata query.
        /// </summary>
        public StatusPropertyEntry(string s,
            BonanzaTDInstrument.TDStatusDigest tdStatus,
            PhysUnitEnum pressureUnit)
        {
            // Set first because the StatusValues lookup further down uses BonanzaName as its key.
            BonanzaName = s;
            string help = string.Empty;
            string units = string.Empty;
            Type type = null;
            // These start at the full double range and are passed by ref, so whatever
            // StatusValueDescription leaves in them becomes the property's limits.
            double bMin = double.MinValue;
            double bMax = double.MaxValue;
            List<string> enums = new List<string>();

            // Query Bonanza to get metadata about the current property
            tdStatus.StatusValueDescription(s, ref help, ref units, ref type, ref bMin, ref bMax, ref enums);

            // Set the units. If the Bonanza unit is pressure, use the unit provided by the driver to help conversion
            SetUnit(units, pressureUnit);

            // After setting the units, which indicates if we need conversion, convert the min/max
            Max = ConvertToChromeleon(bMax);
            Min = ConvertToChromeleon(bMin);

            // A table name is used when one matches exactly; any other name goes through
            // CleanupName.
            ChromeleonName = GetChromeleonName(s);

            HelpText = help;
            Type = GetPropertyType(type);

            // If the storage is a list of strings, need to add list members
            if (type == typeof(List<string>))
            {
                // A list-of-strings property with no members still gets built, but it carries an
                // error instead of enum values.
                if (enums != null && enums.Any())
                    AddEnumValues(enums);
                else
                    AddError(true, Resources.Status, ErrorMessages.EnumTypeHasNoMembers);
            }

            // can be done only after setting max and min
            string description = tdStatus.StatusValues[BonanzaName];
            // Decimal places are counted from the current value text in invariant culture, where
            // the separator is '.'; a value such as "42" with no separator and not "---" leaves
            // Digits unchanged.
            if(type == typeof(double))
            {
                if (description.Contains(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator))
                {
                    // Digits after the separator, for example "12.345" has length 6 and the
                    // separator at index 2, so 6 - 1 - 2 = 3 places before unit adjustment.
                    int nrOfDecPlaces = description.Length - 1 - description.IndexOf(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator, StringComparison.Ordinal);
                    Digits = AdjustDigitsForChromeleonUnit(nrOfDecPlaces);
                }
                else if (description == "---")
                {
                    // "---" has no digits to count, so two decimal places are assumed.
                    Digits = AdjustDigitsForChromeleonUnit(2);
                }

                // Checked after conversion; when Min is larger an error is added and Max is raised
                // to Min, so the range becomes one point, such as 5 to 5 when Min is 5 and Max is
                // 3.
                if (Min > Max)
                {
                    AddError(true, Resources.Status, ErrorMessages.MinGreaterThanMax, Min, Max);
                    Max = Min;
                }
            }
        }

        private string GetChromeleonName(string s)
        {
            // Plain string equality on the full Bonanza name, case included; only the first
            // matching row counts.
            StatusPropertyLookup lookup = s_Lookup.FirstOrDefault(l => l.Bonanza == s);
            return lookup != null ? lookup.Friendly : CleanupName(s, false);
        }
    }
}
