/*
 * Holds the sensor expansion board's calibration values, decoded from a comma-separated reply, as
 * nullable doubles. It also keeps two device properties: the last calibration date and a
 * calibrated/not-calibrated status. The constructor registers both properties on the parent
 * device. Parse then fills the fields by fixed position, dividing each integer by a fixed divisor.
 * A field stays null until a reply supplies it, and keeps its earlier value whenever the parse
 * helper returns no value for its position, so values persist across partial replies.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.SensorExpansionBoard;
using CmHelpers;

namespace Mivotor.DAD3000
{
    internal class BoardCalibration
    {
        #region Members
        /// <summary>
        /// Each field is null until Parse has seen a parseable integer at its position. The divisor
        /// applied there sets the scale: hundredths, tenths for gains, thousandths for the Vac
        /// entry and the pH offset.
        /// </summary>
        private double? m_rSwitch;
        private double? m_vac;
        private double? m_dummyFactor;
        private double? m_NtcFactor_pH;
        private double? m_NtcFactor_Cond;
        private double? m_Gain1;
        private double? m_Gain2;
        private double? m_Gain3;
        private double? m_Offset1;
        private double? m_Offset2;
        private double? m_Offset3;
        private double? m_OffsetpH_mV;

        /// <summary>
        /// Stored on the parent device rather than in a field, so the date and status are visible
        /// as device properties, not only through this class.
        /// </summary>
        private IStringProperty m_prop_lastCalibration;
        private IIntProperty m_prop_isValid;
        #endregion // Members

        #region Constructor
        internal BoardCalibration(IDDK ddk, IDevice parent)
        {
            UnitConversion uc = new UnitConversion();
            // One 50-character string type for the date property; the status property gets its own
            // 0..1 integer type with named values.
            ITypeString typeText = ddk.CreateString(50);

            // date of the last board calibration
            m_prop_lastCalibration = parent.CreateProperty("PCMBoardCalibLastDate", Resources.hidBoardCalibLastDate, typeText);
            m_prop_lastCalibration.AuditLevel = AuditLevel.Configuration;

            // state
            ITypeInt typeState = ddk.CreateInt(0, 1);
            typeState.AddNamedValue("NotCalibrated", 0);
            typeState.AddNamedValue("Calibrated", 1);
            m_prop_isValid = parent.CreateProperty("PCMBoardCalibStatus", Resources.hidBoardCalibStatus, typeState);
            m_prop_isValid.AuditLevel = AuditLevel.Dynamic;
        }
        #endregion // Constructor

        #region Getter
        internal double? RSwitch_Ohm { get { return m_rSwitch; } }
        /// <summary>
        /// Unlike every other getter, this never returns null: without a parsed position 1 it falls
        /// back to 10.0. A raw 9876 gives 9.876.
        /// </summary>
        internal double Vac { get { return (m_vac.HasValue ? m_vac.Value : 10.0); } }
        internal double? DummyFactor { get { return m_dummyFactor; } }
        internal double? NTCFactor_pH { get { return m_NtcFactor_pH; } }
        internal double? NTCFactor_Cond { get { return m_NtcFactor_Cond; } }
        internal double? Gain1 { get { return m_Gain1; } }
        internal double? Gain2 { get { return m_Gain2; } }
        internal double? Gain3 { get { return m_Gain3; } }
        internal double? Offset1_MicroSiemens { get { return m_Offset1; } }
        internal double? Offset2_MicroSiemens { get { return m_Offset2; } }
        internal double? Offset3_MicroSiemens { get { return m_Offset3; } }
        internal double? Offset_pH_mV { get { return m_OffsetpH_mV; } }
        internal bool Valid
        {
            get
            {
                // Any stored status above zero counts as calibrated; a property with no value yet
                // reads as false instead of failing.
                return m_prop_isValid.Value.HasValue ? m_prop_isValid.Value.Value > 0 : false;
            }
        }
        #endregion // Getter   

        #region Methods
        /// <summary>
        /// A null or empty message is ignored entirely. Otherwise positions 0 to 13 are read
        /// independently, so a bad entry only skips its own field.
        /// </summary>
        internal void Parse(String message)
        {
            if (false == String.IsNullOrEmpty(message))
            {
                String[] parameterArray = message.Split(',');
                int? value;

                // 1. SE BOARD RESISTANCES
                // SEBrSwitch 
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 0);
                // Position 0 is in hundredths: a raw 1234 becomes 12.34.
                if (value.HasValue) { m_rSwitch = value.Value / 100.0; }

                // SEBVac
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 1);
                // Thousandths: a raw 10000 gives the same 10.0 that the Vac getter uses as its
                // default.
                if (value.HasValue) { m_vac = value.Value / 1000.0; }

                // SEBDummyFactor
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 2);
                if (value.HasValue) { m_dummyFactor = value.Value / 100.0; }

                // SEBpHNTCFactor
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 3);
                if (value.HasValue) { m_NtcFactor_pH = value.Value / 100.0; }

                // SEBCondNTCFactor
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 4);
                if (value.HasValue) { m_NtcFactor_Cond = value.Value / 100.0; }

                // 2. GAINS
                // SEBGain1
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 5);
                // Gains use tenths: a raw 25 becomes 2.5.
                if (value.HasValue) { m_Gain1 = value.Value / 10.0; }

                // SEBGain2
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 6);
                if (value.HasValue) { m_Gain2 = value.Value / 10.0; }

                // SEBGain3
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 7);
                if (value.HasValue) { m_Gain3 = value.Value / 10.0; }

                // 3. OFFSET
                // SEBOffset1
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 8);
                // Offsets use hundredths: a raw -150 becomes -1.5.
                if (value.HasValue) { m_Offset1 = value.Value / 100.0; }

                // SEBOffset2
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 9);
                if (value.HasValue) { m_Offset2 = value.Value / 100.0; }

                // SEBOffset3
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 10);
                if (value.HasValue) { m_Offset3 = value.Value / 100.0; }

                // SEBOffsetpH_mV
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 11);
                // Thousandths: a raw 2500 becomes 2.5.
                if (value.HasValue) { m_OffsetpH_mV = value.Value / 1000.0; }

                // 4. Timestamp
                if (12 < parameterArray.Length && parameterArray[12] != "*")
                {
                    // Position 12 is only read when it exists and is not "*". If ParseDate yields
                    // an empty string, the stored date is left unchanged. If it throws, the date
                    // is cleared to an empty string instead.
                    try
                    {
                        string parsedTimeStamp = DAD3000_Main.ParseDate(parameterArray[12]);
                        if (false == String.IsNullOrEmpty(parsedTimeStamp))
                        {
                            m_prop_lastCalibration.Update(parsedTimeStamp);
                        }
                    }
                    catch
                    {
                        m_prop_lastCalibration.Update(String.Empty);
                    }
                }               

                // 5. Valid
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 13);
                // Written to the property without scaling; Valid reads it back and treats any
                // value above zero as calibrated.
                if (value.HasValue) { m_prop_isValid.Update(value.Value); }
            }
        }
        #endregion // Methods
    }
}
