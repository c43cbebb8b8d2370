/*
 * Turns the instrument's text replies into driver state: each method takes one reply string,
 * usually splits it on commas, checks the token count and numeric ranges, and either stores values
 * in m_prop_ properties, pushes them onto driver channels, or only validates. The fields
 * m_OneWireSetInProgress, m_WavelengthCalibrationInProgress, m_SlitWidthInProgress, m_statusBits
 * and m_prop_Standby change here, and CalculateReady is called after each of them changes, so
 * readiness follows the latest reply. Reference and reference-bandwidth replies fan out by
 * position to per-letter methods, where A through H map to channels 0 through 7. Malformed input
 * is rejected with FormatException, mostly before anything is stored.
 */
#pragma warning restore 1591

using System;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using Mivotor.Torrerix.Symbols;
using Mivotor.DeviceTool;
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
    internal partial class DAD3000_Main
    {        
        // INTENSITY
        // Spectral intensity for a set of predefined wavelengths: 
        // returns seven values at wavelengths 190nm, 230nm, 300nm, 400nm, 500nm, 600nm, 800nm
        // set during wavelength calibration
        internal void Parse_List_Intensity(string response)
        {
            // The count check runs before any update, so a reply with fewer than seven tokens
            // changes none of the seven properties; tokens after the seventh are ignored.
            string[] tokens = response.Split(',');
            if (tokens.GetLength(0) < 7)
            {
                throw new FormatException();
            }

            // Tokens map by position to 190, 230, 300, 400, 500, 600 and 800, in that order; each
            // property is updated and then logged, and a token ParseInt32 cannot read is passed on
            // as its nullable result.
            m_prop_ListIntensity190.Update(ParseInt32(tokens[0]));
            m_prop_ListIntensity190.LogValue();
            m_prop_ListIntensity230.Update(ParseInt32(tokens[1]));
            m_prop_ListIntensity230.LogValue();
            m_prop_ListIntensity300.Update(ParseInt32(tokens[2]));
            m_prop_ListIntensity300.LogValue();
            m_prop_ListIntensity400.Update(ParseInt32(tokens[3]));
            m_prop_ListIntensity400.LogValue();
            m_prop_ListIntensity500.Update(ParseInt32(tokens[4]));
            m_prop_ListIntensity500.LogValue();
            m_prop_ListIntensity600.Update(ParseInt32(tokens[5]));
            m_prop_ListIntensity600.LogValue();
            m_prop_ListIntensity800.Update(ParseInt32(tokens[6]));
            m_prop_ListIntensity800.LogValue();
        }

        //Model
        internal void Parse_Model(string response)
        {
            // Quotes are stripped from both ends and the model is stored before it is checked, so
            // the reported model is kept even when the check below disconnects.
            response = response.Trim('"');
            m_prop_modelNo.Update(response);
            
            // Connection was successful, so check for incorrect assignment
            // of DAD/RS in Configure PDA (CDS-42973)
            if (this.Driver.Cfg.IsRS())
            {
                // The comparison is exact and case-sensitive: an RS configuration needs exactly
                // "DAD-3000RS", and any other configuration needs exactly "DAD-3000", so a plain
                // configuration answered with "DAD-3000RS" also fails.
                if (response != "DAD-3000RS")
                {
                    // On a mismatch the error is audited first and then both the driver and its
                    // DDK are disconnected.
                    this.Driver.Main.Device.AuditMessage(AuditLevel.Error, Resources.DAD3000RS_configured);
                    this.Driver.Disconnect();
                    this.Driver.DDK.Disconnect();
                }
            }
            else if (response != "DAD-3000")
            {
                // Same handling as the RS branch, with the message for the plain configuration.
                this.Driver.Main.Device.AuditMessage(AuditLevel.Error, Resources.DAD3000_configured);
                this.Driver.Disconnect();
                this.Driver.DDK.Disconnect();
            }
        }

        // UV Lamp ADC
        internal void Parse_OneWire_Adc(string response)
        {
            string[] tokens = response.Split(',');
        }

        internal void Parse_OneWire_AdcTemp(string response)
        {
            string[] tokens = response.Split(',');
        }

        internal void Parse_OneWire_Ambient(string response)
        {
            // "." marks a one-wire set as running and "OK" marks it done; any other reply leaves
            // the flag as it was, and CalculateReady runs after every reply that does not throw.
            if (response == ".")                // working on it
            {
                m_OneWireSetInProgress = true;
            }
            else if (response == "OK")          // done working on it
            {
                m_OneWireSetInProgress = false;
            }
            else
            {
                string[] tokens = response.Split(',');
                if (tokens.GetLength(0) < 1)
                {
                    throw new FormatException();
                }
                // No action
            }
            CalculateReady();
        }

        // FlowCell Temp
        // [Flow ADC, Flow Temp]
        internal void Parse_OneWire_FlowCell(string response)
        {
            // No action
            string[] tokens = response.Split(',');
        }

        internal void Parse_OneWire_SupplyTemp(string response)
        {
            // Same "."/"OK" handling of the shared one-wire flag as the ambient reply, so either
            // reply can set or clear it.
            if (response == ".")                // working on it
            {
                m_OneWireSetInProgress = true;
            }
            else if (response == "OK")          // done working on it
            {
                m_OneWireSetInProgress = false;
            }
            else
            {
                string[] tokens = response.Split(',');
                if (tokens.GetLength(0) < 1)
                {
                    throw new FormatException();
                }
                // No action
            }
            CalculateReady();
        }

        // System ADC & System Temp
        // [System ADC, System Temp],
        internal void Parse_OneWire_SysTemp(string response)
        {
            // No action
            string[] tokens = response.Split(',');
        }

        // read 1-WIRE UID data
        internal void Parse_OneWire_System(string response)
        {
            //[SerialNumber]
            string[] tokens = response.Split(',');
            // Only the first token is used, with its quotes trimmed, as the mainboard serial
            // number.
            m_prop_SerialNo_Mainboard.Update(tokens[0].Trim('"'));
        }

        // [Status Unknown]
        internal void Parse_OneWire_Unknown(string response)
        {
            // No action
            string[] tokens = response.Split(',');
        }

        // UV Lamp
        internal void Parse_OneWire_UVLamp(string response)
        {
            // No action
            string[] tokens = response.Split(',');
        }

        // VIS Lamp
        // [TurnedOn(mSec), StabilizedTime, Remained Time(mSec)]
        internal void Parse_OneWire_VISLamp(string response)
        {
            // No action
            string[] tokens = response.Split(',');
        }

        internal void Parse_PeakDetect(string response)
        {
            // "." leaves the calibration flag unchanged and "OK" clears it; any other reply throws
            // before CalculateReady, so readiness is not recomputed for it.
            if (response == ".")                // working on it
            {
            }
            else if (response == "OK")          // done working on it
            {
                m_WavelengthCalibrationInProgress = false;
            }
            else
            {
                throw new FormatException();
            }
            CalculateReady();
        }

        internal void Parse_PeakDetect_Result(string response)
        {
            string[] tokens = response.Split(',');
            if (tokens.GetLength(0) < 2)
            {
                throw new FormatException();
            }
            // The first token is ignored and the second is scaled by HolmToNm; a second token that
            // does not parse gives a null peak through lifted nullable arithmetic.
            m_prop_Peak.Update(ParseInt32(tokens[1]) / HolmToNm);
        }

        internal void Parse_ProtocolVersion(string response)
        {
            string[] tokens = response.Split(',');
            if (tokens.GetLength(0) < 1)
            {
                throw new FormatException();
            }
        }

        // Deuterium Hours for Qualification Grace Period
        internal void Parse_Qualification(string response)
        {
            string[] tokens = response.Split(',');
            // Exactly three or six tokens are accepted; for example "1000,100,50" fills only the
            // three periods, while a six-token reply also carries the operator and date in tokens
            // 3 and 4, and token 5 is not read.
            if ((tokens.GetLength(0) != 3) && (tokens.GetLength(0) != 6))
            {
                throw new FormatException();
            }
            m_prop_QualificationInterval.Update(ParseInt32(tokens[0]));
            m_prop_QualificationWarningPeriod.Update(ParseInt32(tokens[1]));
            m_prop_QualificationGracePeriod.Update(ParseInt32(tokens[2]));
            if (tokens.GetLength(0) == 6)
            {
                // The operator name is stored with its surrounding quotes removed.
                m_prop_LastQualificationOperator.Update(tokens[3].Trim('"'));
                m_prop_LastQualificationDate.Update(ParseDate(tokens[4]));
            }
        }

        internal void Parse_Range3D(string response)
        {
            string[] tokens = response.Split(',');
            // Validation only: exactly two tokens, both numeric and both within 0 to 1023
            // inclusive, so "0,1023" passes and "0,1024" throws; nothing is stored.
            if (tokens.GetLength(0) != 2)
            {
                throw new FormatException();
            }
            int? low = ParseInt32(tokens[0]);
            int? high = ParseInt32(tokens[1]);
            if (low == null)
            {
                throw new FormatException();
            }
            if (high == null)
            {
                throw new FormatException();
            }
            if ((low.Value < 0) || (low.Value > 1023))
            {
                throw new FormatException();
            }
            if ((high.Value < 0) || (high.Value > 1023))
            {
                throw new FormatException();
            }
        }

        internal void Parse_Reference(string response)
        {
            string[] tokens = response.Split(',');
            // A lone "OK" acknowledges a set command and changes nothing.
            if ((tokens.GetLength(0) == 1) && (tokens[0] == "OK"))
            {
                return;
            }

            // A "." in any position means that channel has no new value and is left as it is.
            if (tokens[0] != ".")
            {
                Parse_ReferenceA(tokens[0]);
            }
            // A single-token reply carries only channel A; when more tokens arrive, positions 1 to
            // 7 are read, so the reply is expected to carry all eight channels.
            if (tokens.GetLength(0) == 1)
            {
                return;
            } 
            if (tokens[1] != ".") 
            {
                Parse_ReferenceB(tokens[1]);
            }
            if (tokens[2] != ".")
            {
                Parse_ReferenceC(tokens[2]);
            }
            if (tokens[3] != ".")
            {
                Parse_ReferenceD(tokens[3]);
            }
            if (tokens[4] != ".")
            {
                Parse_ReferenceE(tokens[4]);
            }
            if (tokens[5] != ".")
            {
                Parse_ReferenceF(tokens[5]);
            }
            if (tokens[6] != ".")
            {
                Parse_ReferenceG(tokens[6]);
            }
            if (tokens[7] != ".")
            {
                Parse_ReferenceH(tokens[7]);
            }
        }

        internal void Parse_ReferenceA(string newValue)
        {
            double? value;
            // "off" and "*" both switch the reference to 0, not to null; any other value is the
            // parsed integer divided by WvlToNm, and it becomes null when ParseInt32 returns null.
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceA(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceA(value);
        }

        /// <summary>
        /// The property is updated even when channel 0 does not exist, so the stored reference and
        /// the channel can differ until the channel is created.
        /// </summary>
        internal void Update_ReferenceA(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceA.Update(newReference);

            // The value is pushed to the channel only when Driver.Channel(0) returns a channel, so
            // a missing channel is skipped rather than dereferenced.
            if (Driver.Channel(0) != null)
                Driver.Channel(0).ReferenceWavelength = newReference;
        }

        /// <summary>
        /// Same rules as channel A, applied to reference B and channel 1.
        /// </summary>
        internal void Parse_ReferenceB(string newValue)
        {
            double? value;
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceB(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceB(value);
        }

        /// <summary>
        /// Stores reference B and mirrors it onto channel 1 when that channel exists.
        /// </summary>
        internal void Update_ReferenceB(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceB.Update(newReference);

            if (Driver.Channel(1) != null)
                Driver.Channel(1).ReferenceWavelength = newReference;
        }

        /// <summary>
        /// Same rules as channel A, applied to reference C and channel 2.
        /// </summary>
        internal void Parse_ReferenceC(string newValue)
        {
            double? value;
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceC(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceC(value);
        }

        internal void Update_ReferenceC(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceC.Update(newReference);

            if (Driver.Channel(2) != null)
                Driver.Channel(2).ReferenceWavelength = newReference;
        }

        /// <summary>
        /// Same rules as channel A, applied to reference D and channel 3.
        /// </summary>
        internal void Parse_ReferenceD(string newValue)
        {
            double? value;
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceD(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceD(value);
        }

        internal void Update_ReferenceD(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceD.Update(newReference);

            if (Driver.Channel(3) != null)
                Driver.Channel(3).ReferenceWavelength = newReference;
        }

        /// <summary>
        /// Same rules as channel A, applied to reference E and channel 4.
        /// </summary>
        internal void Parse_ReferenceE(string newValue)
        {
            double? value;
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceE(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceE(value);
        }

        internal void Update_ReferenceE(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceE.Update(newReference);

            if (Driver.Channel(4) != null)
                Driver.Channel(4).ReferenceWavelength = newReference;
        }

        /// <summary>
        /// Same rules as channel A, applied to reference F and channel 5.
        /// </summary>
        internal void Parse_ReferenceF(string newValue)
        {
            double? value;
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceF(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceF(value);
        }

        internal void Update_ReferenceF(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceF.Update(newReference);

            if (Driver.Channel(5) != null)
                Driver.Channel(5).ReferenceWavelength = newReference;
        }

        /// <summary>
        /// Same rules as channel A, applied to reference G and channel 6.
        /// </summary>
        internal void Parse_ReferenceG(string newValue)
        {
            double? value;
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceG(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceG(value);
        }

        internal void Update_ReferenceG(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceG.Update(newReference);

            if (Driver.Channel(6) != null)
                Driver.Channel(6).ReferenceWavelength = newReference;
        }

        /// <summary>
        /// Same rules as channel A, applied to reference H and channel 7.
        /// </summary>
        internal void Parse_ReferenceH(string newValue)
        {
            double? value;
            if (newValue == "off" || newValue == "*")
            {
                Update_ReferenceH(0);
                return;
            }
            value = ParseInt32(newValue) / WvlToNm;
            Update_ReferenceH(value);
        }

        internal void Update_ReferenceH(double? reference)
        {
            double? newReference = reference;
            m_prop_ReferenceH.Update(newReference);

            if (Driver.Channel(7) != null)
                Driver.Channel(7).ReferenceWavelength = newReference;
        }

        internal void Parse_Reference_BandWidth(string response)
        {
            string[] tokens = response.Split(',');
            // Same layout as the reference reply: a lone "OK" is ignored, "." skips a channel, a
            // single token covers only channel A, and otherwise positions 1 to 7 are read for B to
            // H.
            if ((tokens.GetLength(0) == 1) && (tokens[0] == "OK"))
            {
                return;
            }

            if (tokens[0] != ".")
            {
                Parse_Reference_BandWidthA(tokens[0]);
            }
            if (tokens.GetLength(0) == 1)
            {
                return;
            }
            if (tokens[1] != ".")
            {
                Parse_Reference_BandWidthB(tokens[1]);
            }
            if (tokens[2] != ".")
            {
                Parse_Reference_BandWidthC(tokens[2]);
            }
            if (tokens[3] != ".")
            {
                Parse_Reference_BandWidthD(tokens[3]);
            }
            if (tokens[4] != ".")
            {
                Parse_Reference_BandWidthE(tokens[4]);
            }
            if (tokens[5] != ".")
            {
                Parse_Reference_BandWidthF(tokens[5]);
            }
            if (tokens[6] != ".")
            {
                Parse_Reference_BandWidthG(tokens[6]);
            }
            if (tokens[7] != ".")
            {
                Parse_Reference_BandWidthH(tokens[7]);
            }
        }

        internal void Parse_Reference_BandWidthA(string newValue)
        {
            // Unlike the reference parsers, there is no "off" or "*" case here: the token goes
            // straight to ParseInt32, and its nullable result is divided by WvlToNm.
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthA(value);
        }

        /// <summary>
        /// No property holds the bandwidth; the value lives only on channel 0, so it is dropped
        /// when that channel does not exist.
        /// </summary>
        internal void Update_Reference_BandWidthA(double? referenceBw)
        {
            double? newReferenceBw = referenceBw;

            if (Driver.Channel(0) != null)
                Driver.Channel(0).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_Reference_BandWidthB(string newValue)
        {
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthB(value);
        }

        /// <summary>
        /// Same as channel A's bandwidth, for channel 1; channels C to H below follow the same
        /// pattern with indexes 2 to 7.
        /// </summary>
        internal void Update_Reference_BandWidthB(double? referenceBw)
        {

            double? newReferenceBw = referenceBw;

            if (Driver.Channel(1) != null)
                Driver.Channel(1).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_Reference_BandWidthC(string newValue)
        {
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthC(value);
        }

        internal void Update_Reference_BandWidthC(double? referenceBw)
        {
            double? newReferenceBw = referenceBw;

            if (Driver.Channel(2) != null)
                Driver.Channel(2).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_Reference_BandWidthD(string newValue)
        {
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthD(value);
        }

        internal void Update_Reference_BandWidthD(double? referenceBw)
        {
            double? newReferenceBw = referenceBw;

            if (Driver.Channel(3) != null)
                Driver.Channel(3).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_Reference_BandWidthE(string newValue)
        {
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthE(value);
        }

        internal void Update_Reference_BandWidthE(double? referenceBw)
        {
            double? newReferenceBw = referenceBw;

            if (Driver.Channel(4) != null)
                Driver.Channel(4).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_Reference_BandWidthF(string newValue)
        {
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthF(value);
        }

        internal void Update_Reference_BandWidthF(double? referenceBw)
        {
            double? newReferenceBw = referenceBw;

            if (Driver.Channel(5) != null)
                Driver.Channel(5).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_Reference_BandWidthG(string newValue)
        {
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthG(value);
        }

        internal void Update_Reference_BandWidthG(double? referenceBw)
        {
            double? newReferenceBw = referenceBw;

            if (Driver.Channel(6) != null)
                Driver.Channel(6).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_Reference_BandWidthH(string newValue)
        {
            double? value = ParseInt32(newValue) / WvlToNm;
            Update_Reference_BandWidthH(value);
        }

        internal void Update_Reference_BandWidthH(double? referenceBw)
        {
            double? newReferenceBw = referenceBw;

            if (Driver.Channel(7) != null)
                Driver.Channel(7).ReferenceBandwidth = newReferenceBw;
        }

        internal void Parse_ResponseTime(string response)
        {
            string[] tokens = response.Split(',');
            // The time constant from token 0 is parsed before the factor from token 1, and the
            // factor parser recalculates the coefficients, so the recalculation sees both new
            // values.
            Parse_TimeConstant(tokens[0]);

            Parse_TcFactor(tokens[1]);
        }

        internal void Parse_SOImprove(string newValue)
        {
            // "." means no value yet, and the stored property keeps its previous value.
            if (newValue == ".")
            {
                return;
            }
            m_prop_SOImprove.Update(ParseInt32(newValue));
        }

        //Module Serial Number
        internal void Parse_Serial(string response)
        {
            // Surrounding quotes are removed before the module serial number is stored.
            m_prop_Serial.Update(response.Trim('"'));
        }

        // Mfr Serial Number
        internal void Parse_Serial_Manufacturer(string response)
        {
            // Surrounding quotes are removed before the manufacturer serial number is stored.
            m_prop_MfgSN.Update(response.Trim('"'));
        }

        // Service
        internal void Parse_Service(string response)
        {
            string[] tokens = response.Split(',');
            // Two or four tokens are accepted; with four, the last service date is token 2 and
            // token 3 is not read.
            if ((tokens.GetLength(0) != 2) && (tokens.GetLength(0) != 4))
            {
                throw new FormatException();
            }
            m_prop_ServiceInterval.Update(ParseInt32(tokens[0]));
            m_prop_ServiceWarningPeriod.Update(ParseInt32(tokens[1]));
            if (tokens.GetLength(0) == 4)
            {
                m_prop_LastServiceDate.Update(ParseDate(tokens[2]));
            }
        }

        // SHUTTER
        internal void Parse_Shutter(string newValue)
        {
            int? value;
            // Validation only: ".", "off" and "*" are accepted without a check, and anything else
            // must parse to a shutter value from 1 to 3 inclusive; nothing is stored.
            if (newValue == ".")
            {
                return;
            }
            if (newValue == "off" || newValue == "*")
            {
                return;
            }
            value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
            if (value.Value < 1 || value.Value > 3)
            {
                throw new FormatException();
            }
        }

        // SLIT CHANGE COUNT(validate int string, else null. ex: "*" -> null)
        internal void Parse_Slit_ChangeCount(string response)
        {
            // "*" explicitly stores null instead of trying to parse it.
            if (response == "*")
            {
                m_prop_SlitChangeCount.Update(null);
                return;
            }
            m_prop_SlitChangeCount.Update(ParseInt32(response));
        }

        internal void Parse_SlitWidth(string response)
        {
            // "." means the slit is still moving, so the flag is set and readiness recomputed
            // without touching the stored width; any other reply is the new width and clears the
            // flag.
            if (response == ".")
            {
                m_SlitWidthInProgress = true;
                CalculateReady();
                return;
            }
            m_prop_SlitWidth.Update(ParseInt32(response));
            m_SlitWidthInProgress = false;
            CalculateReady();
        }


        internal void Parse_StandBy(string newValue)
        {
            // Only the first character is examined, so a reply such as "10" is treated as "1".
            if (newValue[0] == '1')
            {
                // Standby uses values 0, 1, 2 and 3; entering 1 from 0, 3 or an unset value is
                // audited only if m_auditStandby is already true, and the flag is set afterward,
                // so each later entry of that kind is audited.
                if ((m_prop_Standby.Value == 0) || (m_prop_Standby.Value == 3) || (m_prop_Standby.Value == null))
                {
                    if (m_auditStandby)
                    {
                        Device.AuditMessage(AuditLevel.Information, Resources.external_standby);
                    }
                    m_auditStandby = true;
                }
                // Every "1" reply calls NoMoreData, even when standby was already 1.
                m_prop_Standby.Update(1);
                this.Driver.NoMoreData();
            }
            else if (newValue[0] == '0')
            {
                m_prop_Standby.Update(0);
            }
            else if (newValue[0] == '.')
            {
                // "." moves 0 to 3 and 1 to 2; because 0 becomes 3 before the second test, at most
                // one step happens per reply, and 2 and 3 stay as they are.
                if (m_prop_Standby.Value == 0)
                {
                    m_prop_Standby.Update(3);
                }

                if (m_prop_Standby.Value == 1)
                {
                    m_prop_Standby.Update(2);
                }
            }
            else
            {
                throw new FormatException();
            }
            CalculateReady();
        }


        internal void Parse_StrayLightCorrection(string newValue)
        {
            int? value;
            // Stray light correction must parse to a value from 0 to 65535 inclusive, or the reply
            // is rejected and the property keeps its old value.
            value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
            if (value.Value < 0 || value.Value > 65535)
            {
                throw new FormatException();
            }
            m_prop_StrayLightCorrection.Update(value);
        }

        internal void Parse_System_Status(string newValue)
        {
            // Reading .Value throws InvalidOperationException when ParseInt32 returns null; the
            // cast keeps the bit pattern, so a reply of -1 becomes 0xFFFFFFFF.
            m_statusBits = (uint)(ParseInt32(newValue).Value);     
            CalculateReady();
        }

        internal void Parse_TcFactor(string newValue)
        {
            // The factor is scaled by HolmToNm and the coefficients are recalculated immediately,
            // so values derived from it follow each new reply.
            m_prop_timeConstantFactor.Update(ParseInt32(newValue) / HolmToNm);
            this.Driver.RecalculateCoefficients();
        }

        // Internal ADC Temp
        internal void Parse_Temp_Adc(string newValue)
        {
            // "-", "*" and "." all clear the temperature to null; other replies must be whole
            // tenths of a degree.
            if (newValue == "-" || newValue == "*" || newValue == ".")
            {
                m_prop_AdcTemp.Update(null);
                return;
            }
            int? value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
            // Raw values are in tenths and limited to -550 to 1250, so a raw 253 is shown as 25.3.
            if (value.Value < -550 || value.Value > 1250)
            {
                throw new FormatException();
            }
            m_prop_AdcTemp.Update((double?)value / 10.0);
        }

        // Ambient Temp
        internal void Parse_Temp_Ambient(string newValue)
        {
            // Same rules as the ADC temperature: markers give null, and a raw value from -550 to
            // 1250 is stored as -55.0 to 125.0 degrees.
            if (newValue == "-" || newValue == "*" || newValue == ".")
            {
                m_prop_AmbientTemp.Update(null);
                return;
            }
            int? value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
            if (value.Value < -550 || value.Value > 1250)
            {
                throw new FormatException();
            }
            m_prop_AmbientTemp.Update((double?)value / 10.0);
        }

        internal void Parse_Temp_AutoDiff(string response)
        {
        }
        
        internal void Parse_Temp_AutoTarget(string newValue)
        {
            int? value;

            // "OK" is only audited, with the combined flag values cast to AuditLevel; "off" and
            // "*" are ignored, and any other reply must parse, but nothing is stored.
            if (newValue == "OK")
            {
                Device.AuditMessage((AuditLevel)(AuditFlags.InstrumentWarnings | AuditFlags.InstrumentDebug), "Temp.AutoTarget=OK");
                return;
            }
            if (newValue == "off" || newValue == "*")
            {
                return;
            }            
            value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
        }

        //String format: '<PulseTotalCount>, <PulsePerMicrosec>, <ControlSingalWidth>'
        internal void Parse_Temp_Lamp_Control(string response)
        {
            // The skip check uses capital "Off", and the string comparison is case-sensitive;
            // otherwise the reply is validated only, as three integers within 0 to 50000, 0 to
            // 10000 and 0 to 10000.
            if (response == "Off" || response == "*")
            {
                return;
            }
            string[] tokens = response.Split(',');
            if (tokens.GetLength(0) != 3)
            {
                throw new FormatException();
            }
            int? pulseTotalCount = ParseInt32(tokens[0]);
            int? pulsePerMicrosec = ParseInt32(tokens[1]);
            int? controlSignalWidth = ParseInt32(tokens[2]);

            if (pulseTotalCount == null)
            {
                throw new FormatException();
            }
            if (pulsePerMicrosec == null)
            {
                throw new FormatException();
            }
            if (controlSignalWidth == null)
            {
                throw new FormatException();
            }
            if (pulseTotalCount.Value < 0 || pulseTotalCount.Value > 50000)
            {
                throw new FormatException();
            }
            if (pulsePerMicrosec.Value < 0 || pulsePerMicrosec.Value > 10000)
            {
                throw new FormatException();
            }
            if (controlSignalWidth.Value < 0 || controlSignalWidth.Value > 10000)
            {
                throw new FormatException();
            }
        }

        internal void Parse_Temp_Lamphouse(string newValue)
        {
            // Only "-" and "*" clear the value here, so "." is passed on to ParseInt32, unlike the
            // other temperature parsers.
            if (newValue == "-" || newValue == "*")
            {
                m_prop_LamphouseTemp.Update(null);
                return;
            }
            int? value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
            // The upper limit is 800 and the lower limit is -100, unlike the -550 to 1250 range of
            // the other temperatures.
            if (value.Value < -100 || value.Value > 800)
            {
                throw new FormatException();
            }

            // A raw value from -100 to 800 is stored as -10.0 to 80.0 degrees; for example, a raw
            // 456 becomes 45.6.
            m_prop_LamphouseTemp.Update((double?)value / 10.0);
        }
        internal void Parse_Temp_Supply(string newValue)
        {
            // Same markers, -550 to 1250 range and divide-by-ten scaling as the ambient
            // temperature.
            if (newValue == "-" || newValue == "*" || newValue == ".")
            {
                m_prop_SupplyTemp.Update(null);
                return;
            }
            int? value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
            if (value.Value < -550 || value.Value > 1250)
            {
                throw new FormatException();
            }

            m_prop_SupplyTemp.Update((double?)value / 10.0);
        }
        internal void Parse_Temp_System(string newValue)
        {
            // Same markers, -550 to 1250 range and divide-by-ten scaling as the ambient
            // temperature.
            if (newValue == "-" || newValue == "*" || newValue == ".")
            {
                m_prop_SystemTemp.Update(null);
                return;
            }
            int? value = ParseInt32(newValue);
            if (value == null)
            {
                throw new FormatException();
            }
            if (value.Value < -550 || value.Value > 1250)
            {
                throw new FormatException();
            }

            m_prop_SystemTemp.Update((double?)value / 10.0);
        }

        //String format: '<PulseTotalCount>, <PulsePerMicrosec>, <ControlSingalWidth>'
        internal void Parse_Temp_System_Control(string response)
        {
            // Same validation as the lamp control reply: "Off" or "*" is skipped, otherwise three
            // bounded integers are checked, and nothing is stored.
            if (response == "Off" || response == "*")
            {
                return;
            }
            string[] tokens = response.Split(',');
            if (tokens.GetLength(0) != 3)
            {
                throw new FormatException();
            }
            int? pulseTotalCount = ParseInt32(tokens[0]);
            int? pulsePerMicrosec = ParseInt32(tokens[1]);
            int? controlSignalWidth = ParseInt32(tokens[2]);

            if (pulseTotalCount == null)
            {
                throw new FormatException();
            }
            if (pulsePerMicrosec == null)
            {
                throw new FormatException();
            }
            if (controlSignalWidth == null)
            {
                throw new FormatException();
            }
            if (pulseTotalCount.Value < 0 || pulseTotalCount.Value > 50000)
            {
                throw new FormatException();
            }
            if (pulsePerMicrosec.Value < 0 || pulsePerMicrosec.Value > 10000)
            {
                throw new FormatException();
            }
            if (controlSignalWidth.Value < 0 || controlSignalWidth.Value > 10000)
            {
                throw new FormatException();
            }
        }

        internal void Parse_Temp_SysTarget(string newValue)
        {
        }
    }    
}
