/*
 * Tracks whether the sensor expansion board and its pH and conductivity flowcells are present, and
 * exposes their serial numbers, as device properties. It raises administration-level audit
 * warnings when something previously present disappears. Parse decodes a comma-separated info
 * reply (serial, version, gain count, three resistances). ParseStatus decodes an integer bitmask
 * into board, pH and conductivity status, and the sensor serial setters are assigned from outside.
 * Every loss warning compares the incoming value with the one still stored, so each check must run
 * before the matching Update. IsSEBAvailable is a static test of a raw reply and touches no
 * property.
 */
using System;
using CmHelpers;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.DAD3000.SensorExpansionBoard;

namespace Mivotor.DAD3000
{
    internal class BoardInfo
    {
        #region SEB Status enum
        /// <summary>
        /// The values 0 to 2 match the named values of the status properties, so the getters cast
        /// the stored integer directly. Unavailable is an alias of NotAvailable, and Undefined is
        /// what the getters return when the cast fails.
        /// </summary>
        internal enum SEBStatus
        {
            Undefined = -1,
            NotAvailable = 0,
            Unavailable = NotAvailable,
            /// <summary>The board was there and is gone.</summary>
            Removed = 3,
            Available = 1,
            Error = 2
        }
        #endregion // SEB Status enum

        #region SEB Available bitmask
        /// <summary>
        /// Bits of the status reply. The board only counts as Available when bits 0x01, 0x10 and
        /// 0x20 are all set, for example 0x31 = 49. The unknownId bit only produces a warning.
        /// </summary>
        [Flags]
        private enum SEBAvailable
        {
            board = 0x01,
            pHSensor = 0x02,
            condSensor = 0x04,
            unknownId = 0x08,
            pHChannelADCTestOK = 0x10,
            condChannelADCTestOK = 0x20
        }
        #endregion // SEB Available bitmask 

        #region Members
        /// <summary>
        /// Target of the audit warnings emitted when the board or a sensor disappears.
        /// </summary>
        private IDevice m_device;

        private IIntProperty m_prop_BoardStatus;
        private IIntProperty m_prop_pHSensorStatus;
        private IIntProperty m_prop_CondSensorStatus;
        private IStringProperty m_prop_SerialNumber;
        private IStringProperty m_prop_pHSensorNumber;
        private IStringProperty m_prop_CondSensorNumber;
        private IIntProperty m_prop_BoardVersion;

        // calibration
        private int? m_NrGains;
        private double? m_DummyResistance;
        private double? m_NTCResistancePH;
        private double? m_NTCResistanceConductivity;
        #endregion // Members

        #region Constructor
        internal BoardInfo(IDDK ddk, IDevice parent)
        {
            m_device = parent;
            UnitConversion uc = new UnitConversion();        

            // BoardStatus
            ITypeInt typeBoardAvailable = ddk.CreateInt(0, 2);
            typeBoardAvailable.AddNamedValue("NotAvailable", 0);
            typeBoardAvailable.AddNamedValue("Available", 1);
            typeBoardAvailable.AddNamedValue("Error", 2);

            m_prop_BoardStatus = parent.CreateProperty("PCMBoardStatus", Resources.hidBoardStatus, typeBoardAvailable);
            m_prop_BoardStatus.AuditLevel = AuditLevel.Dynamic;

            // SEB Serial No
            ITypeString typeText = ddk.CreateString(13);

            m_prop_SerialNumber = parent.CreateProperty("PCMBoardSerialNo", Resources.hidBoardSerialNumber, typeText);
            m_prop_SerialNumber.AuditLevel = AuditLevel.Dynamic;
            m_prop_SerialNumber.Update("1234567890");

            // SEB Version
            ITypeInt typeByte = ddk.CreateInt(0, 255);
            m_prop_BoardVersion = parent.CreateProperty("PCMBoardVersion", Resources.hidBoardVersion, typeByte);
            m_prop_BoardVersion.AuditLevel = AuditLevel.Dynamic;

            // pH Status
            ITypeInt typeAvailable = ddk.CreateInt(0, 1);
            // The same 0..1 type is reused for the conductivity status property.
            typeAvailable.AddNamedValue("NotAvailable", 0);
            typeAvailable.AddNamedValue("Available", 1);
            m_prop_pHSensorStatus = parent.CreateProperty("pHFlowcellStatus", Resources.hidpHSensorStatus, typeAvailable);
            m_prop_pHSensorStatus.AuditLevel = AuditLevel.Dynamic;

            // pH Serial No
            m_prop_pHSensorNumber = parent.CreateProperty("pHFlowcellSerialNo", Resources.hidpHSensorSerialNumber, typeText);
            m_prop_pHSensorNumber.AuditLevel = AuditLevel.Dynamic;

            // Cond Status
            m_prop_CondSensorStatus = parent.CreateProperty("CondFlowcellStatus", Resources.hidCondSensorStatus, typeAvailable);
            m_prop_CondSensorStatus.AuditLevel = AuditLevel.Dynamic;

            // Cond Serial No
            m_prop_CondSensorNumber = parent.CreateProperty("CondFlowcellSerialNo", Resources.hidCondSensorSerialNumber, typeText);
            m_prop_CondSensorNumber.AuditLevel = AuditLevel.Dynamic;
        }
        #endregion // Constructor

        #region Methods
        /// <summary>
        /// A null or empty message changes nothing. Position 0 is the quoted board serial: "*"
        /// leaves it as it is, and otherwise the quotes are trimmed and the result stored. The
        /// remaining positions follow the same skip-if-no-value rule as the calibration parser.
        /// </summary>
        internal void Parse(String message)
        {
            if (false == String.IsNullOrEmpty(message))
            {
                String[] parameterArray = message.Split(',');
                int? value;

                // 0. board serial no
                value = null;

                if (0 < parameterArray.Length)
                {
                    string serial = String.Empty;
                    if (parameterArray[0] != "*")
                    {
                        // omit the quotes in the serial number
                        serial = parameterArray[0].Trim('"');

                        if (String.IsNullOrEmpty(serial))
                        {
                            // Runs before the Update below, so it still sees the previous serial.
                            // A non-empty serial followed by an empty one logs a lost connection
                            // once, and an empty one followed by another empty one stays silent.
                            if (false == String.IsNullOrEmpty(m_prop_SerialNumber.Value))
                            {
                                // in a previous message, a international serial no was set.
                                // now, it is cleared. This means the connection is lost
                                m_device.AuditMessage(AuditLevel.Administration, Resources.WarningBoardConnectionLost);
                            }
                        }
                        m_prop_SerialNumber.Update(serial);
                    }
                }

                // 1. SEB Version
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 1);
                if (value.HasValue) { m_prop_BoardVersion.Update(value.Value); }

                // 2. Nr Gains
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 2);
                // Kept unscaled, unlike the resistances below.
                if (value.HasValue) { m_NrGains = value.Value; }
                
                // 3. DummyResistance
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 3);
                // Hundredths: a raw 4700 becomes 47.0.
                if (value.HasValue) { m_DummyResistance = value.Value / 100.0; }
                
                // 4. ΝTCResistancePH
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 4);
                if (value.HasValue) { m_NTCResistancePH = value.Value / 100.0; }
                
                // 5. ΝTCResistanceConductivity
                value = SEBDevice.ParseInt32FromParameterArray(parameterArray, 5);
                if (value.HasValue) { m_NTCResistanceConductivity = value.Value / 100.0; }
            }
        }

        /// <summary>
        /// A message that does not parse as an integer leaves all three statuses unchanged.
        /// Otherwise each status is rewritten from its bits on every call.
        /// </summary>
        internal void ParseStatus(String message)
        {
            if (false == String.IsNullOrEmpty(message))
            {
                int? value = DAD3000_Main.ParseInt32(message);
                if (value.HasValue)
                {
                    SEBAvailable status = (SEBAvailable)value.Value;

                    // board status
                    if ((status & SEBAvailable.board) == SEBAvailable.board &&
                        (status & SEBAvailable.pHChannelADCTestOK) == SEBAvailable.pHChannelADCTestOK &&
                        (status & SEBAvailable.condChannelADCTestOK) == SEBAvailable.condChannelADCTestOK
                        )
                    { m_prop_BoardStatus.Update(1); }
                    else
                    {
                        // Reads the stored status before overwriting it, so the warning fires only
                        // on a transition from Available. A board that stays missing or in Error
                        // is not reported again.
                        if (BoardStatus == SEBStatus.Available)
                        {
                            // in a previous state the SEB was there, now it is not there anymore
                            m_device.AuditMessage(AuditLevel.Administration, Resources.WarningBoardConnectionLost);
                        }
                        // A missing board bit gives NotAvailable (0). A present board with a
                        // failed ADC test gives Error (2). For example, 0x11 has the board and pH
                        // ADC bits but not the conductivity ADC bit, so it yields 2.
                        m_prop_BoardStatus.Update((status & SEBAvailable.board) == 0 ? 0 : 2);
                    }

                    // Not tied to a transition, so this warning repeats for every status reply
                    // that carries 0x08.
                    if ((status & SEBAvailable.unknownId) == SEBAvailable.unknownId)
                    {
                        m_device.AuditMessage(AuditLevel.Administration, Resources.WarningSEBUnknownID);
                    }

                    // pH
                    if ((status & SEBAvailable.pHSensor) == SEBAvailable.pHSensor)
                    { 
                        m_prop_pHSensorStatus.Update(1);
                    }
                    else
                    {
                        // Same transition rule as the board: the warning is only raised when the
                        // stored status was Available before this update.
                        if (pHSensorStatus == SEBStatus.Available)
                        {
                            // in a previous state the pH sensor was there, now it is not there anymore
                            m_device.AuditMessage(AuditLevel.Administration, Resources.WarningpHConnectionLost);
                        }

                        m_prop_pHSensorStatus.Update(0);
                    }

                    // cond
                    if ((status & SEBAvailable.condSensor) == SEBAvailable.condSensor)
                    {
                        m_prop_CondSensorStatus.Update(1);
                    }
                    else
                    {
                        if (CondSensorStatus == SEBStatus.Available)
                        {
                            // in a previous state the cond sensor was there, now it is not there anymore
                            m_device.AuditMessage(AuditLevel.Administration, Resources.WarningCondConnectionLost);
                        }

                        m_prop_CondSensorStatus.Update(0);
                    }
                }
            }
        }

        /// <summary>
        /// True only for a non-empty reply that, after trimming, is not "." and parses to a
        /// positive integer. So "0", "." and text give false, while "49" gives true.
        /// </summary>
        internal static bool IsSEBAvailable(String message)
        {
            bool status = false;
            if (false == String.IsNullOrEmpty(message) && message.Trim() != ".")
            {
                int? value = DAD3000_Main.ParseInt32(message);
                if (value.HasValue && value.Value > 0)
                {
                    status = true;
                }
            }

            return status;
        }

        #endregion // Methods

        #region Getter & Setter
        /// <summary>
        /// The stored value is a nullable integer; when it has no value the cast throws, and the
        /// catch turns that into Undefined.
        /// </summary>
        internal SEBStatus BoardStatus
        {
            get
            {
                try
                {
                    return (SEBStatus)m_prop_BoardStatus.Value; 
                }
                catch
                {
                    return SEBStatus.Undefined;
                }
            }
        }

        internal SEBStatus pHSensorStatus
        {
            get
            {
                try
                {
                    return (SEBStatus)m_prop_pHSensorStatus.Value; 
                }
                catch
                {
                    return SEBStatus.Undefined;
                }
            }
        }

        internal SEBStatus CondSensorStatus
        {
            get
            {
                try
                {
                    return (SEBStatus)m_prop_CondSensorStatus.Value; 
                }
                catch
                {
                    return SEBStatus.Undefined;
                }
            }
        }

        internal string BoardSerialNumber { get { return m_prop_SerialNumber.Value; } }

        internal string pHSensorSerialNumber
        {
            get { return m_prop_pHSensorNumber.Value; }
            // Null or empty clears the serial, and logs a pH connection loss only if a serial was
            // stored before. The check must stay ahead of the Update, or it would compare against
            // the new empty value.
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    if (false == String.IsNullOrEmpty(m_prop_pHSensorNumber.Value))
                    {
                        // in a previous message, a pHSensor was set.
                        // now, it is cleared. This means the pHSensor was removed
                        m_device.AuditMessage(AuditLevel.Administration, Resources.WarningpHConnectionLost);
                    }
                }
                m_prop_pHSensorNumber.Update(value);
            }
        }

        internal string CondSensorSerialNumber
        {
            get { return m_prop_CondSensorNumber.Value; }
            // Same rule as the pH setter: clearing a previously set serial logs a conductivity
            // connection loss before the new value is stored.
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    if (false == String.IsNullOrEmpty(m_prop_CondSensorNumber.Value))
                    {
                        // in a previous message, a Cond sensor was set.
                        // now, it is cleared. This means the Cond sensor was removed
                        m_device.AuditMessage(AuditLevel.Administration, Resources.WarningCondConnectionLost);
                    }
                }
                m_prop_CondSensorNumber.Update(value);
            }
        }

        internal int? BoardVersion { get { return m_prop_BoardVersion.Value; } }
        internal int? NrGains { get { return m_NrGains; } }
        internal double? DummyResistance_kOhm { get { return m_DummyResistance; } }
        internal double? NTCMeasurementResistancePH_kOhm { get { return m_NTCResistancePH; } }
        internal double? NTCMeasurementResistanceConductivity_kOhm { get { return m_NTCResistanceConductivity; } }

        #endregion // Getter & Setter
    }
}
