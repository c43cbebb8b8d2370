/*
 * Turns comma-separated text responses into property updates for lamphouse temperature, timers, UV
 * and VIS lamp state, one-wire progress, validation progress, and per-channel wavelength and
 * bandwidth. Each Parse_ method takes one response string and, when it holds several fields,
 * splits it on commas. Placeholder tokens such as "-", "*", "off" or "." become null, zero, a
 * negative sentinel or a skipped field, and numbers pass through ParseInt32, ParseTime or
 * ParseTimeT before an m_prop_ field is updated. A wrong field count or a bad value throws
 * FormatException, in some parsers after earlier fields have already been written. Lamp, one-wire
 * and validation parsers set shared in-progress flags and then call CalculateReady, while
 * wavelength and bandwidth parsers hand each field to an Update_ method that writes to
 * Driver.Channel(0) through Driver.Channel(7) when that channel exists.
 */
using System;
using Mivotor.Torrerix.DriverHelper;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
    partial class DAD3000_Main
    {
        #region Temperature

        /// <summary>
        /// Reads the lamphouse temperature target. The first field is either "off" or "*", stored
        /// as 0.0, or an integer in tenths, so "350" becomes 35.0. An optional second field is only
        /// validated and is never stored.
        /// </summary>
        internal void Parse_Temp_Target(string response)
        {
            // A response without commas still yields a one-element array, so index 0 always exists
            // here.
            var responseArray = response.Split(',');

            if (responseArray[0] == "off" || responseArray[0] == "*")
            {
                m_prop_LamphouseTempNominal.Update(0.0);
            }
            else
            {
                // A null from ParseInt32 is rejected as a format error rather than stored as an
                // empty temperature.
                var temperature = ParseInt32(responseArray[0]);
                if (!temperature.HasValue)
                {
                    throw new System.FormatException();
                }
                // The raw value must lie between 100 and 700 inclusive, so a value outside that
                // range is rejected even if it parses as an integer. The check runs on raw units,
                // before the division by ten.
                if (temperature.Value < 100 || temperature.Value > 700)
                {
                    throw new System.FormatException();
                }
                // The lifted division turns the int? into a double?. The accepted raw range
                // 100..700 maps to 10.0..70.0, so "420" is stored as 42.0.
                m_prop_LamphouseTempNominal.Update(temperature / 10.0);
            }

            // When present, the second field must be exactly "0" or "1". This check runs after the
            // nominal value has been updated, so a response such as "350,7" throws but leaves 35.0
            // stored.
            if (responseArray.Length > 1 && responseArray[1] != "0" && responseArray[1] != "1")
            {
                throw new System.FormatException();
            }
        }

        #endregion Temperature

        /// <summary>
        /// The raw value is divided by 1000.0, so "2500" becomes 2.5. A null from ParseInt32 stays
        /// null through the lifted division.
        /// </summary>
        internal void Parse_TimeConstant(string newValue)
        {
            m_prop_responseTime.Update(ParseInt32(newValue) / 1000.0);
            // Coefficients are recalculated on every call, after m_prop_responseTime already holds
            // the new value.
            Driver.RecalculateCoefficients();
        }

        #region Timers

        /// <summary>
        /// "-" or "*" is stored as null, and the method returns before ParseTime sees the
        /// placeholder. The other single-field timer parsers below follow the same pattern, each
        /// for its own property.
        /// </summary>
        internal void Parse_Timer_Cell_UV(string response)
        {
            if (response == "-" || response == "*")
            {
                m_prop_CellUVExposureTime.Update(null);
                return;
            }
            m_prop_CellUVExposureTime.Update(ParseTime(response));
        }

        internal void Parse_Timer_Cell_VIS(string response)
        {
            if (response == "-" || response == "*")
            {
                m_prop_CellVISExposureTime.Update(null);
                return;
            }
            m_prop_CellVISExposureTime.Update(ParseTime(response));
        }

        internal void Parse_Timer_Optics_UV(string response)
        {
            if (response == "-" || response == "*")
            {
                m_prop_OpticsUVExposureTime.Update(null);
                return;
            }
            m_prop_OpticsUVExposureTime.Update(ParseTime(response));
        }

        internal void Parse_Timer_Optics_VIS(string response)
        {
            if (response == "-" || response == "*")
            {
                m_prop_OpticsVISExposureTime.Update(null);
                return;
            }
            m_prop_OpticsVISExposureTime.Update(ParseTime(response));
        }

        internal void Parse_Timer_Standby(string response)
        {
            if (response == "-" || response == "*")
            {
                m_prop_StandbyHours.Update(null);
                return;
            }
            m_prop_StandbyHours.Update(ParseTime(response));
        }

        /// <summary>
        /// The system timer response must have exactly two fields: operating hours first and
        /// power-on time second. Unlike the single-field timers, neither field accepts a
        /// placeholder, so both go straight to ParseTime.
        /// </summary>
        internal void Parse_Timer_System(string response)
        {
            var responseArray = response.Split(',');
            // For a one-dimensional array, GetLength(0) equals Length. Responses such as "12" or
            // "1,2,3" throw here before any property changes.
            if (responseArray.GetLength(0) != 2)
            {
                throw new System.FormatException();
            }
            m_prop_OperatingHours.Update(ParseTime(responseArray[0]));
            m_prop_PowerOnTime.Update(ParseTime(responseArray[1]));
        }

        /// <summary>
        /// Takes two fields. The lamp operation time is always parsed, while the on-time may be "-"
        /// or "*", which is stored as null.
        /// </summary>
        internal void Parse_Timer_UV(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 2)
            {
                throw new System.FormatException();
            }
            // The operation time is written before the placeholder check, so for "1200,-" the
            // operation time is still updated while the on-time becomes null.
            m_prop_UVLampOperationTime.Update(ParseTime(responseArray[0]));
            if (responseArray[1] == "-" || responseArray[1] == "*")
            {
                m_prop_UVLampOnTime.Update(null);
                return;
            }
            m_prop_UVLampOnTime.Update(ParseTime(responseArray[1]));
        }

        /// <summary>
        /// Uses the same two-field layout and placeholder rule as Parse_Timer_UV, applied to the
        /// VIS lamp properties.
        /// </summary>
        internal void Parse_Timer_VIS(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 2)
            {
                throw new System.FormatException();
            }
            m_prop_VISLampOperationTime.Update(ParseTime(responseArray[0]));
            if (responseArray[1] == "-" || responseArray[1] == "*")
            {
                m_prop_VISLampOnTime.Update(null);
                return;
            }
            m_prop_VISLampOnTime.Update(ParseTime(responseArray[1]));
        }

        #endregion Timers

        #region UV Lamp

        /// <summary>
        /// Maps the lamp status response to a state value. A first character of 'E' gives -2 plus
        /// an error audit, '.' gives -1 while ignition runs, and anything else is parsed as an
        /// integer. An empty string throws IndexOutOfRangeException at newValue[0].
        /// </summary>
        internal void Parse_UVLamp(string newValue)
        {
            if (newValue[0] == 'E')
            {
                // A failed ignition also clears the in-progress flag.
                m_SetUVLampInProgress = false;
                m_prop_UVLamp.Update(-2);
                Device.AuditMessage(AuditLevel.Error, Resources.UV_Lamp_ignition_failed);
            }
            else if (newValue[0] == '.')
            {
                m_SetUVLampInProgress = true;
                // The igniting message is logged only when the previous value was 0. Once -1 is
                // stored, later "." responses find -1 and log nothing, so the sequence 0, ".", "."
                // produces a single message.
                if (m_prop_UVLamp.Value.HasValue && m_prop_UVLamp.Value.Value == 0)
                {
                    Device.AuditMessage(AuditLevel.Normal, Resources.UV_Lamp_igniting);
                }
                m_prop_UVLamp.Update(-1);
            }
            else
            {
                m_SetUVLampInProgress = false;
                // The check below reads the value after this update, so the audit fires on every
                // call whose parsed value is 1. An unparseable value gives null and no message.
                m_prop_UVLamp.Update(ParseInt32(newValue));
                if (m_prop_UVLamp.Value.HasValue && m_prop_UVLamp.Value.Value == 1)
                {
                    Device.AuditMessage(AuditLevel.Normal, Resources.UV_Lamp_on);
                }
            }

            // Runs on each branch, after both the in-progress flag and the lamp property have been
            // updated.
            CalculateReady();
        }

        internal void Parse_UVLamp_AutoOn(string newValue)
        {
            // The int? from ParseInt32 is stored as it is, including null.
            m_prop_UVAutoOn.Update(ParseInt32(newValue));
        }

        /// <summary>
        /// Requires exactly three fields: ignitions, current trials and failures. Each field maps
        /// "-" or "*" to null on its own, so "12,*,3" stores 12, null and 3.
        /// </summary>
        internal void Parse_UVLamp_Ignition(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 3)
            {
                throw new System.FormatException();
            }

            if (responseArray[0] == "-" || responseArray[0] == "*")
            {
                m_prop_UVLampIgnitions.Update(null);
            }
            else
            {
                m_prop_UVLampIgnitions.Update(ParseInt32(responseArray[0]));
            }

            if (responseArray[1] == "-" || responseArray[1] == "*")
            {
                m_prop_UVLampIgnitionCurrentTrials.Update(null);
            }
            else
            {
                m_prop_UVLampIgnitionCurrentTrials.Update(ParseInt32(responseArray[1]));
            }

            if (responseArray[2] == "-" || responseArray[2] == "*")
            {
                m_prop_UVLampIgnitionFailures.Update(null);
                return;
            }
            m_prop_UVLampIgnitionFailures.Update(ParseInt32(responseArray[2]));
        }

        /// <summary>
        /// "-" or "*" is stored as -1.0, not null. Any other value is the int? from ParseInt32,
        /// widened to double?.
        /// </summary>
        internal void Parse_UVLamp_Intensity(string newValue)
        {
            if (newValue == "-" || newValue == "*")
            {
                m_prop_UVLampIntensity.Update(-1.0);
                return;
            }
            m_prop_UVLampIntensity.Update(ParseInt32(newValue));
        }

        /// <summary>
        /// Requires exactly three fields. The first is read by ParseTime as the previous operation
        /// time, and the second by ParseTimeT as the last change date.
        /// </summary>
        internal void Parse_UVLamp_LampChange(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 3)
            {
                throw new System.FormatException();
            }
            m_prop_PreviousUVLampOperationTime.Update(ParseTime(responseArray[0]));
            m_prop_LastUVLampChangeDate.Update(ParseTimeT(responseArray[1]));
        }

        /// <summary>
        /// Both the warning and the limit are raw integers divided by 4.0, so "8000,10000" gives
        /// 2000.0 and 2500.0. "off" or "*" gives 0.0, not null.
        /// </summary>
        internal void Parse_UVLamp_TimerLimits(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 2)
            {
                throw new System.FormatException();
            }

            // Both branches are typed double?, so a null from ParseInt32 reaches the property as
            // null while a placeholder becomes 0.0.
            double? warning = (responseArray[0] == "off" || responseArray[0] == "*")
                ? 0.0
                : ParseInt32(responseArray[0]) / 4.0;
            double? limit = (responseArray[1] == "off" || responseArray[1] == "*")
                ? 0.0
                : ParseInt32(responseArray[1]) / 4.0;

            // Both values are computed before either property is updated, and the warning is
            // written before the limit.
            m_prop_UVLampOperationTimeWarning.Update(warning);
            m_prop_UVLampOperationTimeLimit.Update(limit);
        }

        internal void Parse_UVOpVolt(string newValue)
        {
            // Only "*" counts as a placeholder here. A "-" falls through to ParseInt32, unlike in
            // the intensity parsers.
            if (newValue == "*")
            {
                m_prop_UVLampVoltage.Update(null);
                return;
            }
            m_prop_UVLampVoltage.Update(ParseInt32(newValue));
        }

        #endregion UV Lamp

        #region VIS Lamp

        /// <summary>
        /// Uses the same state mapping and audit rules as Parse_UVLamp, with the VIS flag, property
        /// and messages.
        /// </summary>
        internal void Parse_VISLamp(string newValue)
        {
            if (newValue[0] == 'E')
            {
                m_SetVISLampInProgress = false;
                m_prop_VISLamp.Update(-2);
                Device.AuditMessage(AuditLevel.Error, Resources.VIS_Lamp_ignition_failed);
            }
            else if (newValue[0] == '.')
            {
                m_SetVISLampInProgress = true;
                if (m_prop_VISLamp.Value.HasValue && m_prop_VISLamp.Value.Value == 0)
                {
                    Device.AuditMessage(AuditLevel.Normal, Resources.VIS_Lamp_igniting);
                }
                m_prop_VISLamp.Update(-1);
            }
            else
            {
                m_SetVISLampInProgress = false;
                m_prop_VISLamp.Update(ParseInt32(newValue));
                if (m_prop_VISLamp.Value.HasValue && m_prop_VISLamp.Value.Value == 1)
                {
                    Device.AuditMessage(AuditLevel.Normal, Resources.VIS_Lamp_on);
                }
            }

            CalculateReady();
        }

        internal void Parse_VISLamp_AutoOn(string newValue)
        {
            // The int? from ParseInt32 is stored as it is, including null.
            m_prop_VISAutoOn.Update(ParseInt32(newValue));
        }

        /// <summary>
        /// Requires exactly three fields. The first field sets the ignition count and the third
        /// sets the failure count, each with "-" or "*" stored as null.
        /// </summary>
        internal void Parse_VISLamp_Ignition(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 3)
            {
                throw new System.FormatException();
            }

            if (responseArray[0] == "-" || responseArray[0] == "*")
            {
                m_prop_VISLampIgnitions.Update(null);
            }
            else
            {
                m_prop_VISLampIgnitions.Update(ParseInt32(responseArray[0]));
            }

            if (responseArray[2] == "-" || responseArray[2] == "*")
            {
                m_prop_VISLampIgnitionFailures.Update(null);
                return;
            }
            m_prop_VISLampIgnitionFailures.Update(ParseInt32(responseArray[2]));
        }

        internal void Parse_VISLamp_Intensity(string newValue)
        {
            // Like the UV parser, a placeholder is stored as the sentinel -1.0 rather than null.
            if (newValue == "-" || newValue == "*")
            {
                m_prop_VISLampIntensity.Update(-1.0);
                return;
            }
            m_prop_VISLampIntensity.Update(ParseInt32(newValue));
        }

        /// <summary>
        /// Requires exactly three fields. ParseTime reads the first field and ParseTimeT reads the
        /// second, as in the UV lamp change parser.
        /// </summary>
        internal void Parse_VISLamp_LampChange(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 3)
            {
                throw new System.FormatException();
            }
            m_prop_PreviousVISLampOperationTime.Update(ParseTime(responseArray[0]));
            m_prop_LastVISLampChangeDate.Update(ParseTimeT(responseArray[1]));
        }

        /// <summary>
        /// Uses the same /4.0 scaling and "off"/"*" to 0.0 rule as the UV timer limits.
        /// </summary>
        internal void Parse_VISLamp_TimerLimits(string response)
        {
            var responseArray = response.Split(',');
            if (responseArray.GetLength(0) != 2)
            {
                throw new System.FormatException();
            }

            double? warning = (responseArray[0] == "off" || responseArray[0] == "*")
                ? 0.0
                : ParseInt32(responseArray[0]) / 4.0;
            double? limit = (responseArray[1] == "off" || responseArray[1] == "*")
                ? 0.0
                : ParseInt32(responseArray[1]) / 4.0;

            m_prop_VISLampOperationTimeWarning.Update(warning);
            m_prop_VISLampOperationTimeLimit.Update(limit);
        }

        #endregion VIS Lamp

        #region  OneWire

        /// <summary>
        /// "." marks the rescan as running and "OK" marks it finished. Any other text throws before
        /// CalculateReady runs and leaves the flag unchanged.
        /// </summary>
        internal void Parse_OneWire_Rescan(string response)
        {
            if (response == "OK")
            {
                m_ReplaceBrimerelSensorPrepareInProgress = false;
            }
            else if (response == ".")
            {
                m_ReplaceBrimerelSensorPrepareInProgress = true;
            }
            else
            {
                throw new System.FormatException();
            }

            CalculateReady();
        }

        /// <summary>
        /// Follows the same "." / "OK" protocol as the rescan, applied to the compare-chain flag.
        /// </summary>
        internal void Parse_OneWire_CompareChain(string response)
        {
            if (response == "OK")
            {
                m_OneWireCompareChainInProgress = false;
            }
            else if (response == ".")
            {
                m_OneWireCompareChainInProgress = true;
            }
            else
            {
                throw new System.FormatException();
            }

            CalculateReady();
        }

        #endregion  OneWire

        #region Validation

        /// <summary>
        /// "." leaves m_WavelengthValidationInProgress unchanged rather than setting it; only "OK"
        /// clears the flag. CalculateReady runs in both of those cases.
        /// </summary>
        internal void Parse_Validate_External(string response)
        {
            if (response == ".")
            {
                // Nothing to do - validation in progress
            }
            else if (response == "OK")
            {
                m_WavelengthValidationInProgress = false;
            }
            else
            {
                throw new System.FormatException();
            }

            CalculateReady();
        }

        /// <summary>
        /// Handles the response exactly like Parse_Validate_External and writes the same flag.
        /// </summary>
        internal void Parse_Validate(string response)
        {
            if (response == ".")
            {
                // Nothing to do - validation in progress
            }
            else if (response == "OK")
            {
                m_WavelengthValidationInProgress = false;
            }
            else
            {
                throw new System.FormatException();
            }

            CalculateReady();
        }

        #endregion Validation

        #region Wavelength

        /// <summary>
        /// A lone "OK" is an acknowledgement and changes nothing. Otherwise the fields are channel
        /// values in order A to H, and "." skips a channel, so "2540,.,.,.,.,.,.,." updates only
        /// channel A.
        /// </summary>
        internal void Parse_Wavelength(string response)
        {
            var responseArray = response.Split(',');

            if (responseArray.GetLength(0) == 1 && responseArray[0] == "OK")
            {
                return;
            }

            // A single field other than "OK", such as "2540", is treated as channel A only.
            if (responseArray[0] != ".")
            {
                Parse_WavelengthA(responseArray[0]);
            }
            if (responseArray.GetLength(0)== 1)
            {
                return;
            }
            // Fields 1 to 7 are indexed directly, so a multi-field response needs at least eight
            // fields. With fewer, IndexOutOfRangeException is thrown after the earlier channels
            // have already been updated.
            if (responseArray[1] != ".")
            {
                Parse_WavelengthB(responseArray[1]);
            }
            if (responseArray[2] != ".")
            {
                Parse_WavelengthC(responseArray[2]);
            }
            if (responseArray[3] != ".")
            {
                Parse_WavelengthD(responseArray[3]);
            }
            if (responseArray[4] != ".")
            {
                Parse_WavelengthE(responseArray[4]);
            }
            if (responseArray[5] != ".")
            {
                Parse_WavelengthF(responseArray[5]);
            }
            if (responseArray[6] != ".")
            {
                Parse_WavelengthG(responseArray[6]);
            }
            if (responseArray[7] != ".")
            {
                Parse_WavelengthH(responseArray[7]);
            }
        }

        /// <summary>
        /// Scales the raw integer by WvlToNm and throws before any update when the result is
        /// outside MIN_WAVELENGTH..MAX_WAVELENGTH. A null from ParseInt32 makes wavelength null,
        /// and lifted comparisons with null are false, so null passes the check and is stored.
        /// </summary>
        internal void Parse_WavelengthA(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthA(wavelength);
        }

        /// <summary>
        /// The property is always updated, but the channel only when Driver.Channel(0) is not null.
        /// Letters A to H map to channel indexes 0 to 7.
        /// </summary>
        internal void Update_WavelengthA(double? wavelength)
        {
            m_prop_WavelengthA.Update(wavelength);
            if (Driver.Channel(0) != null)
            {
                Driver.Channel(0).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same scaling and range check as Parse_WavelengthA, for channel index 1.
        /// </summary>
        internal void Parse_WavelengthB(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthB(wavelength);
        }

        internal void Update_WavelengthB(double? wavelength)
        {
            m_prop_WavelengthB.Update(wavelength);
            if (Driver.Channel(1) != null)
            {
                Driver.Channel(1).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same scaling and range check as Parse_WavelengthA, for channel index 2.
        /// </summary>
        internal void Parse_WavelengthC(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthC(wavelength);
        }

        internal void Update_WavelengthC(double? wavelength)
        {
            m_prop_WavelengthC.Update(wavelength);
            if (Driver.Channel(2) != null)
            {
                Driver.Channel(2).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same scaling and range check as Parse_WavelengthA, for channel index 3.
        /// </summary>
        internal void Parse_WavelengthD(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthD(wavelength);
        }

        internal void Update_WavelengthD(double? wavelength)
        {
            m_prop_WavelengthD.Update(wavelength);
            if (Driver.Channel(3) != null)
            {
                Driver.Channel(3).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same scaling and range check as Parse_WavelengthA, for channel index 4.
        /// </summary>
        internal void Parse_WavelengthE(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthE(wavelength);
        }

        internal void Update_WavelengthE(double? wavelength)
        {
            m_prop_WavelengthE.Update(wavelength);
            if (Driver.Channel(4) != null)
            {
                Driver.Channel(4).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same scaling and range check as Parse_WavelengthA, for channel index 5.
        /// </summary>
        internal void Parse_WavelengthF(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthF(wavelength);
        }

        internal void Update_WavelengthF(double? wavelength)
        {
            m_prop_WavelengthF.Update(wavelength);
            if (Driver.Channel(5) != null)
            {
                Driver.Channel(5).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same scaling and range check as Parse_WavelengthA, for channel index 6.
        /// </summary>
        internal void Parse_WavelengthG(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthG(wavelength);
        }

        internal void Update_WavelengthG(double? wavelength)
        {
            m_prop_WavelengthG.Update(wavelength);
            if (Driver.Channel(6) != null)
            {
                Driver.Channel(6).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same scaling and range check as Parse_WavelengthA, for channel index 7.
        /// </summary>
        internal void Parse_WavelengthH(string newValue)
        {
            var wavelength = ParseInt32(newValue) / WvlToNm;
            if (wavelength < MIN_WAVELENGTH || wavelength > MAX_WAVELENGTH)
            {
                throw new System.FormatException();
            }
            Update_WavelengthH(wavelength);
        }

        internal void Update_WavelengthH(double? wavelength)
        {
            m_prop_WavelengthH.Update(wavelength);
            if (Driver.Channel(7) != null)
            {
                Driver.Channel(7).Wavelength = wavelength;
            }
        }

        /// <summary>
        /// Uses the same field layout, "." skipping and lone-"OK" acknowledgement as
        /// Parse_Wavelength, including the need for eight fields once more than one is sent.
        /// </summary>
        internal void Parse_Wavelength_BandWidth(string response)
        {
            var responseArray = response.Split(',');

            if (responseArray.GetLength(0) == 1 && responseArray[0] == "OK")
            {
                return;
            }

            if (responseArray[0] != ".")
            {
                Parse_Wavelength_BandWidthA(responseArray[0]);
            }

            if (responseArray.GetLength(0)== 1)
            {
                return;
            }

            if (responseArray[1] != ".")
            {
                Parse_Wavelength_BandWidthB(responseArray[1]);
            }
            if (responseArray[2] != ".")
            {
                Parse_Wavelength_BandWidthC(responseArray[2]);
            }
            if (responseArray[3] != ".")
            {
                Parse_Wavelength_BandWidthD(responseArray[3]);
            }
            if (responseArray[4] != ".")
            {
                Parse_Wavelength_BandWidthE(responseArray[4]);
            }
            if (responseArray[5] != ".")
            {
                Parse_Wavelength_BandWidthF(responseArray[5]);
            }
            if (responseArray[6] != ".")
            {
                Parse_Wavelength_BandWidthG(responseArray[6]);
            }
            if (responseArray[7] != ".")
            {
                Parse_Wavelength_BandWidthH(responseArray[7]);
            }
        }

        /// <summary>
        /// Applies the same WvlToNm scaling as the wavelength parsers but no range check, so any
        /// parsed value, or null, is passed on.
        /// </summary>
        internal void Parse_Wavelength_BandWidthA(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthA(bandwidth);
        }

        /// <summary>
        /// Bandwidth is kept only on the channel object, with no m_prop_ property. When
        /// Driver.Channel(0) is null, the value is dropped.
        /// </summary>
        internal void Update_Wavelength_BandWidthA(double? bandwidth)
        {
            if (Driver.Channel(0) != null)
            {
                Driver.Channel(0).Bandwidth = bandwidth;
            }
        }

        /// <summary>
        /// Uses the same scaling as Parse_Wavelength_BandWidthA, without a range check, for channel
        /// index 1.
        /// </summary>
        internal void Parse_Wavelength_BandWidthB(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthB(bandwidth);
        }

        internal void Update_Wavelength_BandWidthB(double? bandwidth)
        {
            if (Driver.Channel(1) != null)
            {
                Driver.Channel(1).Bandwidth = bandwidth;
            }
        }

        /// <summary>
        /// Uses the same scaling as Parse_Wavelength_BandWidthA, without a range check, for channel
        /// index 2.
        /// </summary>
        internal void Parse_Wavelength_BandWidthC(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthC(bandwidth);
        }

        internal void Update_Wavelength_BandWidthC(double? bandwidth)
        {
            if (Driver.Channel(2) != null)
            {
                Driver.Channel(2).Bandwidth = bandwidth;
            }
        }

        /// <summary>
        /// Uses the same scaling as Parse_Wavelength_BandWidthA, without a range check, for channel
        /// index 3.
        /// </summary>
        internal void Parse_Wavelength_BandWidthD(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthD(bandwidth);
        }

        internal void Update_Wavelength_BandWidthD(double? bandwidth)
        {
            if (Driver.Channel(3) != null)
            {
                Driver.Channel(3).Bandwidth = bandwidth;
            }
        }

        /// <summary>
        /// Uses the same scaling as Parse_Wavelength_BandWidthA, without a range check, for channel
        /// index 4.
        /// </summary>
        internal void Parse_Wavelength_BandWidthE(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthE(bandwidth);
        }

        internal void Update_Wavelength_BandWidthE(double? bandwidth)
        {
            if (Driver.Channel(4) != null)
            {
                Driver.Channel(4).Bandwidth = bandwidth;
            }
        }

        /// <summary>
        /// Uses the same scaling as Parse_Wavelength_BandWidthA, without a range check, for channel
        /// index 5.
        /// </summary>
        internal void Parse_Wavelength_BandWidthF(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthF(bandwidth);
        }

        internal void Update_Wavelength_BandWidthF(double? bandwidth)
        {
            if (Driver.Channel(5) != null)
            {
                Driver.Channel(5).Bandwidth = bandwidth;
            }
        }

        /// <summary>
        /// Uses the same scaling as Parse_Wavelength_BandWidthA, without a range check, for channel
        /// index 6.
        /// </summary>
        internal void Parse_Wavelength_BandWidthG(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthG(bandwidth);
        }

        internal void Update_Wavelength_BandWidthG(double? bandwidth)
        {
            if (Driver.Channel(6) != null)
            {
                Driver.Channel(6).Bandwidth = bandwidth;
            }
        }

        /// <summary>
        /// Uses the same scaling as Parse_Wavelength_BandWidthA, without a range check, for channel
        /// index 7.
        /// </summary>
        internal void Parse_Wavelength_BandWidthH(string newValue)
        {
            var bandwidth = ParseInt32(newValue) / WvlToNm;
            Update_Wavelength_BandWidthH(bandwidth);
        }

        internal void Update_Wavelength_BandWidthH(double? bandwidth)
        {
            if (Driver.Channel(7) != null)
            {
                Driver.Channel(7).Bandwidth = bandwidth;
            }
        }

        #endregion  Wavelength
    }
}
