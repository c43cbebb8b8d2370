/*
 * Implements a driver for a USB-attached module. Connect picks a real USB link or a simulated one,
 * and Disconnect tears down whichever exists. A text command channel (OnSendReceive) lets a client
 * list module addresses, read serial number and firmware version, and stream a firmware file to
 * the module. The flag m_PreviousRealCommunicationExisted records whether a real link was active
 * before those client operations, so that they can restore it afterwards. Pressure values are kept
 * in psi internally and converted to the configured unit for display types and commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Mivotor.Torrerix;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using PhysUnitEnum = CmHelpers.UnitConversion.PhysUnitEnum;

namespace Mivotor.Torrerix.ASE350Driver
{
    [DriverID( "Mivotor.ASE350" )]
    public sealed class ASE350Driver : IDriver, IDriverSendReceive
    {
        /// <summary>
        /// Category passed to Trace.WriteLine when the serial number and firmware version string is
        /// logged.
        /// </summary>
        internal static readonly String TraceCategory = "CmDrv Mivotor.ASE350";
        /// <summary>
        /// GetDateString and DateTimeNowOffset both count whole minutes from this UTC base.
        /// </summary>
        private static DateTime m_DateTimeBase = new DateTime( 1990, 01, 01, 12, 00, 00, DateTimeKind.Utc );   // DO NOT CHANGE IT! DateTime base specified in the protocol document
        private String m_ConfigXml;
        private String m_UsbAddress;
        /// <summary>
        /// Address of the real link to restore after firmware-tab operations; set to Define.Demo
        /// for virtual links.
        /// </summary>
        private String m_OriginalUsbAddress;
        private ConfigInfo m_ConfigInfo;
        private IDDK m_DDK;
        private ASE350Device m_MainDevice;
        private MEnumUsbUdpDevices m_Enumerator;
        private RealCommunication m_RealCommunication;
        private VirtualCommunication m_VirtualCommunication;
        private FileStream m_Stream;
        /// <summary>
        /// True while a real link opened by Connect or a restore is considered live.
        /// CloseRealCommunication clears it, so callers that close temporarily save and restore it
        /// around the close.
        /// </summary>
        private Boolean m_PreviousRealCommunicationExisted;

        internal Byte FirmwareMajorVersion { get; set; }
        internal Byte FirmwareMinorVersion { get; set; }
        internal Byte FirmwareBuildVersion { get; set; }
        internal IDDK DDK { get { return m_DDK; } }
        internal ASE350Device MainDevice { get { return m_MainDevice; } }
        /// <summary>
        /// Prefers the real link and falls back to the virtual one; it is null only when neither
        /// exists.
        /// </summary>
        internal ICommunication Communication { get { return m_RealCommunication != null ? (ICommunication) m_RealCommunication : m_VirtualCommunication; } }
        internal ConfigInfo ConfigInfo { get { if ( String.IsNullOrEmpty( m_ConfigXml ) ) { m_ConfigInfo = new ConfigInfo( m_ConfigXml ); } return m_ConfigInfo; } }
        internal Boolean HasVialTrayInsert { get { return ConfigInfo.HasVialTrayInsert; } }
        internal String SolventTypeA { get { return ConfigInfo.SolventTypeA; } }
        internal String SolventTypeB { get { return ConfigInfo.SolventTypeB; } }
        internal String SolventTypeC { get { return ConfigInfo.SolventTypeC; } }
        /// <summary>
        /// The upper vial limit depends on whether the configuration declares a tray insert.
        /// </summary>
        internal Int32 MaximumVialPosition { get { return HasVialTrayInsert ? Define.VialPositionHighLimitWithTrayInsert : Define.VialPositionHighLimitNoTrayInsert; } }
        internal Boolean SimulationMode { get { return ConfigInfo.IsSimulationMode; } }
        /// <summary>
        /// Maps the configured pressure unit to a conversion unit; psi and any unlisted value map
        /// to PHYS_UNIT_ID_PSI.
        /// </summary>
        private PhysUnitEnum ConfigPressureUnitType
        {
            get
            {
                switch ( ConfigInfo.PressureUnitType )
                {
                    case PressureUnitType.MPa: return PhysUnitEnum.PHYS_UNIT_ID_MPA;
                    case PressureUnitType.Bar: return PhysUnitEnum.PHYS_UNIT_ID_BAR;
                    case PressureUnitType.kPa: return PhysUnitEnum.PHYS_UNIT_ID_kPa;
                    default: return PhysUnitEnum.PHYS_UNIT_ID_PSI;
                }
            }
        }

        /// <summary>
        /// Decimal places used for pressure types, for example 2 for MPa, 1 for bar and kPa, and 0
        /// for psi or anything else.
        /// </summary>
        private static Int32 GetNumberOfPressureDigits( PhysUnitEnum physicalUnit )
        {
            switch ( physicalUnit )
            {
                case PhysUnitEnum.PHYS_UNIT_ID_MPA: return 2;
                case PhysUnitEnum.PHYS_UNIT_ID_BAR: return 1;
                case PhysUnitEnum.PHYS_UNIT_ID_kPa: return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// Always false in simulation mode, so simulated sessions get the newer-firmware code paths
        /// such as remote mode.
        /// </summary>
        internal Boolean IsOldFirmware { get { return !SimulationMode && Define.IsOldFirmware( FirmwareMajorVersion, FirmwareMinorVersion, FirmwareBuildVersion ); } }
        internal String FirmwareVersion { get { return GetFirmwareVersion( FirmwareMajorVersion, FirmwareMinorVersion, FirmwareBuildVersion ); } }

        public ASE350Driver()
        {
            // Assigning through the property also parses the default Xml into m_ConfigInfo, so
            // Init can read ConfigInfo.DeviceName right after construction.
            Configuration = Resources.ASE350DefaultConfig;
        }

        #region IDriver members

        /// <summary>
        /// Stores the DDK for later type creation, then creates and initialises the main device
        /// under the configured name.
        /// </summary>
        public void Init( IDDK ddk )
        {
            m_DDK = ddk;
            m_MainDevice = new ASE350Device( this );
            m_MainDevice.Create( ddk, ConfigInfo.DeviceName );
            m_MainDevice.Init();
        }

        public void Exit()
        {
        }

        // There may be more than one Mivotor.ASE350Driver in a WS/PC
        // MEnumDevices finds all ASE350 IDs plugged into the WS/PC
        // AuditMessage() in Driver.Connect() writes one record into the driver audit trail
        public void Connect()
        {
            #region Simulation Mode

            // Simulation needs no USB enumeration; it goes straight to a virtual link bound to the
            // demo address.
            if ( SimulationMode )
            {
                CreateVirtualCommunication();
                return;
            }

            #endregion

            #region Real Mode

            m_RealCommunication = new RealCommunication();

            #endregion

            #region Get Available USB Addresses

            // Reads the configured address from the parsed config and passes it as the saved
            // address, so it is listed even if the availability check rejects it.
            m_UsbAddress = m_ConfigInfo.USBAddress;
            var usbAddresses = GetAvailableUSBAddresses( m_UsbAddress );

            if ( String.IsNullOrEmpty( usbAddresses ) )
            {
                m_MainDevice.AuditMessage( AuditLevel.Warning, Message.ModuleNotFound );

                // No module was found, so the original address becomes a fresh random 12-character
                // value that will not equal the configured one.
                m_OriginalUsbAddress = Guid.NewGuid().ToString().Substring( 0, 12 );
                return;
            }

            #endregion

            var firstAddress = new List<String>( usbAddresses.Split( Define.DelimiterChar ) );

            #region Found Device, but the USB Address in configuration XML is not the valid address

            // A module exists but not at the configured address, so the real link is dropped and
            // the driver runs on the virtual link instead.
            if ( !firstAddress.Contains( m_UsbAddress ) )
            {
                CloseRealCommunication();
                m_MainDevice.AuditMessage( AuditLevel.Warning, Message.USBAddressNotFound );

                CreateVirtualCommunication();
                return;
            }

            #endregion

            #region Found Device, and the USB Address in configuration XML is the valid address

            m_RealCommunication.Initialize( this, m_UsbAddress );

            MainDevice.OnConnect();

            // Marks a live real link so that firmware-tab operations later reconnect to
            // m_OriginalUsbAddress.
            m_PreviousRealCommunicationExisted = true;
            m_OriginalUsbAddress = m_UsbAddress;

            #endregion
        }

        /// <summary>
        /// Binds a virtual link to the demo address, notifies the device of the connection, and
        /// records that no real link preceded it.
        /// </summary>
        private void CreateVirtualCommunication()
        {
            m_UsbAddress = Define.Demo;
            m_VirtualCommunication = new VirtualCommunication();
            m_VirtualCommunication.Initialize( this, m_UsbAddress );
            MainDevice.OnConnect();
            m_VirtualCommunication.Attach( this );

            m_OriginalUsbAddress = Define.Demo;
            m_PreviousRealCommunicationExisted = false;
        }

        /// <summary>
        /// Opens a real link to usbAddress and returns false instead of throwing. On failure it
        /// closes the partial link but keeps the previous-link flag, which CloseRealCommunication
        /// would otherwise clear.
        /// </summary>
        private Boolean CreateRealCommunication( String usbAddress )
        {
            var result = false;

            try
            {
                m_RealCommunication = new RealCommunication();
                m_RealCommunication.Initialize( this, usbAddress );
                m_UsbAddress = usbAddress;
                result = true;
            }
            catch
            {
                var previousRealCommunicationExisted = m_PreviousRealCommunicationExisted;
                CloseRealCommunication();
                m_PreviousRealCommunicationExisted = previousRealCommunicationExisted;
                result = false;
            }

            return result;
        }

        // This function is only called by Torrerix's client, regardless of connected or not
        public void Disconnect()
        {
            // On a real link, remote mode is switched off only while the device is connected and
            // the firmware supports it. The device is told about the disconnect before the link
            // closes.
            if ( m_RealCommunication != null )
            {
                if ( MainDevice != null && MainDevice.IsDeviceConnected )
                {
                    if ( !IsOldFirmware )
                    {
                        SetRemoteMode( false );
                    }
                    m_MainDevice.OnDisconnect();
                }

                CloseRealCommunication();
            }
            else
            {
                if ( MainDevice != null )
                {
                    m_MainDevice.OnDisconnect();
                }

                CloseVirtualCommunication();
            }
        }

        public String Configuration
        {
            get
            {
                // An empty or null configuration falls back to the embedded default Xml.
                if ( String.IsNullOrEmpty( m_ConfigXml ) )
                {
                    m_ConfigXml = Resources.ASE350DefaultConfig;
                }

                return m_ConfigXml;
            }
            set
            {
                m_ConfigXml = value;
                // Each assignment re-parses the Xml, so ConfigInfo reflects the latest
                // configuration string.
                m_ConfigInfo = new ConfigInfo( m_ConfigXml );
            }
        }

        #endregion

        #region IDriverSendReceive members

        /// <summary>
        /// The command string is split on Define.DelimiterChar. Part 0 selects the action and later
        /// parts are its arguments, for example "StartDownloadFirmware", an address and a file
        /// name. Unknown commands return an empty response.
        /// </summary>
        public void OnSendReceive( IDDK ddk, String commandString, out String commandResponse )
        {
            #region Validation

            if ( ddk == null )
            {
                throw new ArgumentNullException( "ddk" );
            }

            if ( String.IsNullOrEmpty( commandString ) )
            {
                throw new ArgumentNullException( "commandString" );
            }

            #endregion

            commandResponse = String.Empty;
            var parts = commandString.Split( Define.DelimiterChar );
            switch ( parts[0] )
            {
                case "GetModuleUSBAddress": commandResponse = GetAvailableUSBAddresses( parts[1] ); break;
                case "GetSerialNoAndFirmwareVersion": commandResponse = GetSerialNumberFirmwareVersion( parts[1] ); break;
                case "EndGetSerialNoAndFirmwareVersion": EndGetSerialNumberFirmwareVersion(); break;
                // With no device created yet, the module reports itself as idle.
                case "IsModuleIdle": commandResponse = ( m_MainDevice == null || m_MainDevice.IsDeviceIdle ) ? Define.Yes : Define.No; break;
                case "StartDownloadFirmware": commandResponse = StartDownloadFirmware( parts[1], parts[2] ); break;
                case "DownloadFirmware": commandResponse = DownloadFirmware(); break;
                case "EndDownloadFirmware": commandResponse = EndDownloadFirmware(); break;
                // Closes the real link after a download sequence; this also clears the
                // previous-link flag.
                case "FirmwareDownloaded": CloseRealCommunication(); break;
            }
        }

        #endregion

        #region Support USB Address

        /// <summary>
        /// Reads one enumeration record and accepts it only when its class matches and its lookup
        /// string is non-empty. Because a false result ends the loop in GetAvailableUSBAddresses,
        /// the first non-matching record stops the enumeration.
        /// </summary>
        private Boolean GetOneUSBAddress( out String usbAddress )
        {
            var result = false;
            usbAddress = String.Empty;

            var deviceClass = String.Empty;
            var deviceManufacturer = String.Empty;
            var deviceProduct = String.Empty;
            var deviceSerialNumber = String.Empty;
            var lookup = String.Empty;

            m_Enumerator.DevQueryRead( ref deviceClass, ref deviceManufacturer, ref deviceProduct, ref deviceSerialNumber, ref lookup );
            if ( deviceClass == Define.ASE350 && !String.IsNullOrEmpty( lookup ) )
            {
                usbAddress = lookup;
                result = true;
            }

            return result;
        }

        // USB Address is set by users in the tab of Driver Configuration
        // MEnumDevices.DevGetSerialNumber() retrieves a List of available USB Addresses as a String
        // Each address is an empty string "" or a non-empty string "12-character alpha-numeric".
        private String GetAvailableUSBAddresses( String savedUsbAddress )
        {
            // Any enumeration left open from an earlier call is closed before a new one starts.
            if ( m_Enumerator != null )
            {
                m_Enumerator.DevQueryClose();
                m_Enumerator = null;
            }

            m_Enumerator = new MEnumUsbUdpDevices();
            var deviceId = new MUsbTcpDeviceId();
            // Restricts enumeration to devices reporting the configured product name.
            deviceId.SetProduct( Define.ProductName );
            m_Enumerator.Attach( deviceId );
            m_Enumerator.DevQueryStart();

            var usbAddresses = String.Empty;
            String usbAddress;
            while ( GetOneUSBAddress( out usbAddress ) )
            {
                // An address is kept when it equals the saved address or the link layer reports it
                // as available. For example, with matches "A" and "B" the result is "A", the
                // delimiter, then "B".
                if ( savedUsbAddress == usbAddress || RealCommunication.IsUsbAddressAvailable( usbAddress ) )
                {
                    if ( !String.IsNullOrEmpty( usbAddresses ) )
                    {
                        usbAddresses += Define.DelimiterChar;
                    }
                    usbAddresses += usbAddress;
                }
            }

            if ( m_Enumerator != null )
            {
                m_Enumerator.DevQueryClose();
                m_Enumerator = null;
            }

            usbAddresses.Trim();
            return usbAddresses;
        }

        #endregion

        #region GetSerialNoAndFirmware

        // So direct firmware update is supported
        private void EndGetSerialNumberFirmwareVersion()
        {
            // Restores the state from before GetSerialNumberFirmwareVersion. A previously live
            // real link is reopened at its original address if a different address was queried;
            // otherwise the temporary link is torn down.
            if ( m_PreviousRealCommunicationExisted )
            {
                if ( m_UsbAddress != m_OriginalUsbAddress )
                {
                    CloseRealCommunication();

                    // The last time is connected, now need to restore the last usb address.
                    m_PreviousRealCommunicationExisted = CreateRealCommunication( m_OriginalUsbAddress );
                }
            }
            else
            {
                // The last time is NOT connected, now need to disconnect
                Disconnect();
            }
        }

        // this function is used in FirmwareUpdateTab by calling the protermined of GetSerialNoAndFirmware
        private String GetSerialNumberFirmwareVersion( String usbAddress )
        {
            // The default version string is returned when no link could be opened at the requested
            // address.
            var defaultVersion = Define.DefaultFirmwareVersion;

            if ( m_RealCommunication != null )
            {
                // If the requested address is the already-connected one, the device is queried
                // without reconnecting.
                if ( m_UsbAddress == usbAddress && m_MainDevice != null && m_MainDevice.IsDeviceConnected )
                {
                    defaultVersion = GetSerialNumberFirmwareVersion();
                }
                else
                {
                    // Disconnect closes the real link and clears the previous-link flag, so the
                    // flag is saved and restored around it.
                    var previousRealCommunicationExisted = m_PreviousRealCommunicationExisted;
                    Disconnect();
                    m_PreviousRealCommunicationExisted = previousRealCommunicationExisted;

                    if ( CreateRealCommunication( usbAddress ) )
                    {
                        defaultVersion = GetSerialNumberFirmwareVersion();
                    }
                }
            }
            else
            {
                if ( CreateRealCommunication( usbAddress ) )
                {
                    defaultVersion = GetSerialNumberFirmwareVersion();
                }
            }

            // A link opened only for this query is closed again when no real link existed
            // beforehand.
            if ( !m_PreviousRealCommunicationExisted )
            {
                // The last time is NOT connected, we need to call Disconnect()
                Disconnect();
            }

            return defaultVersion;
        }

        /// <summary>
        /// Each version query returns two bytes and only the first is kept. The serial number comes
        /// back as a C-style ASCII string in a larger buffer. The result is the serial number,
        /// Define.Delimiter, then the formatted version.
        /// </summary>
        private String GetSerialNumberFirmwareVersion()
        {
            // Get major / minor / build versions
            var buffer = new Byte[2];
            m_RealCommunication.SendCommand( ( UInt16 ) CommandId.GetFirmwareMajorVersion, buffer, 2 );
            FirmwareMajorVersion = buffer[0];

            m_RealCommunication.SendCommand( ( UInt16 ) CommandId.GetFirmwareMinorVersion, buffer, 2 );
            FirmwareMinorVersion = buffer[0];

            m_RealCommunication.SendCommand( ( UInt16 ) CommandId.GetFirmwareBuildNumber, buffer, 2 );
            FirmwareBuildVersion = buffer[0];

            // Get Serial Number
            buffer = new Byte[Define.BufferSize];
            m_RealCommunication.SendCommand( ( UInt16 ) CommandId.GetModuleSerialNumber, buffer, ( UInt32 ) Define.BufferSize );
            var serialNumber = GetASCIIString( buffer );
            var firmwareVersion = String.Format( CultureInfo.CurrentCulture, Define.VersionFormat, FirmwareMajorVersion, FirmwareMinorVersion, FirmwareBuildVersion );
            var serialNumberFirmwareVersion = serialNumber + Define.Delimiter + firmwareVersion;

            Trace.WriteLine( "Serial Number # Firmware Version = \"" + serialNumberFirmwareVersion + "\"", TraceCategory );
            return serialNumberFirmwareVersion;
        }

        #endregion

        #region Download

        /// <summary>
        /// Text stops at the first zero byte and is trimmed. For example, bytes 'A', 'B', 0, 'C'
        /// give "AB"; with no zero byte the whole buffer is decoded.
        /// </summary>
        private static String GetASCIIString( Byte[] buffer )
        {
            if ( buffer == null || buffer.Length == 0 )
            {
                return String.Empty;
            }

            // 1. If buffer has a null character, contains a C string, so
            // 2. Get all chars from 0 to right before thei-th char
            return buffer.Any( ch => ch == 0 ) ?
                Encoding.ASCII.GetString( buffer.TakeWhile( ch => ch != 0 ).ToArray() ).Trim() :
                Encoding.ASCII.GetString( buffer ).Trim();
        }

        /// <summary>
        /// Opens a real link to the target address and opens the firmware file for DownloadFirmware
        /// to read. Any exception closes the link and returns Define.Abort.
        /// </summary>
        private String StartDownloadFirmware( String usbAddress, String fileName )
        {
            m_UsbAddress = usbAddress;
            var result = Define.Abort;

            try
            {
                // The flag is set to true only after Disconnect, because Disconnect closes the
                // real link and that clears the flag.
                m_PreviousRealCommunicationExisted = false;
                if ( m_RealCommunication != null )
                {
                    Disconnect();
                    m_PreviousRealCommunicationExisted = true;
                }

                CreateRealCommunication( m_UsbAddress );

                m_Stream = File.OpenRead( fileName );
                m_Stream.Seek( 0, SeekOrigin.Begin );

                // Define.OK is returned only when the module acknowledges the initial download
                // command.
                result = m_RealCommunication.SendCommand( ( UInt16 ) CommandId.DownloadAbortFirmware, null, 0, 3 ) ? Define.OK : Define.Abort;
            }
            catch ( SEHException se )
            {
                Trace.Write( se.Message );
                CloseRealCommunication();
            }
            catch ( Exception ex )
            {
                Trace.Write( ex.Message );
                CloseRealCommunication();
            }

            return result;
        }

        /// <summary>
        /// Sends the next chunk of the stream opened by StartDownloadFirmware. A full chunk returns
        /// OK, a short chunk returns Done, and end of file also returns Done. For example, a file
        /// two and a half chunks long yields OK, OK, then Done.
        /// </summary>
        private String DownloadFirmware()
        {
            var result = Define.Abort;

            try
            {
                var buffer = new Byte[Define.Size1K];
                var readBytesCount = m_Stream.Read( buffer, 0, ( Int32 ) Define.Size1K );

                if ( readBytesCount > 0 )
                {
                    // The whole chunk buffer is sent even on a short read; bytes past
                    // readBytesCount are the zeros from the new buffer.
                    if ( m_RealCommunication.SendCommand( ( UInt16 ) CommandId.Download, buffer, ( UInt32 ) Define.Size1K, null, 0, 3 ) )
                    {
                        if ( Define.Size1K == readBytesCount )
                        {
                            result = Define.OK;
                        }
                        else
                        {
                            result = Define.Done;
                        }
                    }
                }
                else
                {
                    result= Define.Done;
                }
            }
            catch ( SEHException se )
            {
                Trace.Write( se.Message );
                CloseRealCommunication();
            }
            catch ( Exception ex )
            {
                Trace.Write( ex.Message );
                CloseRealCommunication();
            }

            return result;
        }

        /// <summary>
        /// Closes the file and asks the module for the download result in a 2-byte reply. The real
        /// link is then closed, and after the wait the link to the original address is reopened if
        /// one was live before the download.
        /// </summary>
        private String EndDownloadFirmware()
        {
            var result = Define.Abort;

            try
            {
                var buffer = new Byte[2] { 0, 0 };

                m_Stream.Close();

                if ( m_RealCommunication.SendCommand( ( UInt16 ) CommandId.DownloadFirmware, buffer, 2, 3 ) )
                {
                    result = Define.Done;

                    // If buffer = 1, Firmware Download OK, ELSE if buffer = 0, Firmware Download Fail.
                    result = BitConverter.ToUInt16( buffer, 0 ) > 0 ? Resources.DownloadOK : Resources.DownloadFailed;
                }
                else
                {
                    result = Define.Abort;
                }

                // Because now the system is rebooting
                var previousRealCommunicationExisted = m_PreviousRealCommunicationExisted;
                CloseRealCommunication();

                // Wait for system reboot
                Thread.Sleep( 6000 );

                if ( previousRealCommunicationExisted )
                {
                    // The last time is connected, need to restore the last state by calling OnConnection()
                    m_PreviousRealCommunicationExisted = CreateRealCommunication( m_OriginalUsbAddress );
                }
            }
            catch ( SEHException se )
            {
                Trace.Write( se.Message );
                CloseRealCommunication();
            }
            catch ( Exception ex )
            {
                Trace.Write( ex.Message );
                CloseRealCommunication();
            }

            return result;
        }

        #endregion

        #region CloseCommunication

        /// <summary>
        /// Disconnects, detaches and disposes the real link, then clears the previous-link flag. It
        /// does nothing when no real link exists.
        /// </summary>
        private void CloseRealCommunication()
        {
            if ( m_RealCommunication != null )
            {
                Thread.Sleep( 500 );
                m_RealCommunication.Disconnect();
                m_RealCommunication.Detach();
                (m_RealCommunication as IDisposable)?.Dispose();
                m_RealCommunication = null;
                m_PreviousRealCommunicationExisted = false;
            }
        }

        private void CloseVirtualCommunication()
        {
            if ( m_VirtualCommunication != null )
            {
                Thread.Sleep( 500 );
                m_VirtualCommunication.Disconnect();
                m_VirtualCommunication.Detach();
                m_VirtualCommunication = null;
            }
        }

        #endregion

        #region Unit Conversion

        /// <summary>
        /// Values already in psi pass through unchanged; otherwise they are converted from psi to
        /// the configured unit.
        /// </summary>
        internal Double ConvertPressureFromPsi( Double pressure )
        {
            if ( ConfigPressureUnitType == PhysUnitEnum.PHYS_UNIT_ID_PSI )
            {
                return pressure;
            }

            var conversion = new CmHelpers.UnitConversion();
            return conversion.PhysUnitConvert( PhysUnitEnum.PHYS_UNIT_ID_PSI, ConfigPressureUnitType, pressure );
        }

        internal Double ConvertPressureToPsi( Double pressure )
        {
            if ( ConfigPressureUnitType == PhysUnitEnum.PHYS_UNIT_ID_PSI )
            {
                return pressure;
            }

            var conversion = new CmHelpers.UnitConversion();
            return conversion.PhysUnitConvert( ConfigPressureUnitType, PhysUnitEnum.PHYS_UNIT_ID_PSI, pressure );
        }

        /// <summary>
        /// Limits arrive in psi and are converted to physicalUnit in place, so callers of the ref
        /// overloads see the converted values. The resulting type carries the unit name for
        /// display.
        /// </summary>
        internal ITypeDouble CreatePressureType( ref Double lowLimit, ref Double highLimit, PhysUnitEnum physicalUnit, Int32 numberOfDigits )
        {
            var conversion = new CmHelpers.UnitConversion();

            if ( physicalUnit != PhysUnitEnum.PHYS_UNIT_ID_PSI )
            {
                lowLimit = conversion.PhysUnitConvert( PhysUnitEnum.PHYS_UNIT_ID_PSI, physicalUnit, lowLimit);
                highLimit = conversion.PhysUnitConvert( PhysUnitEnum.PHYS_UNIT_ID_PSI, physicalUnit, highLimit);
            }

            var type =  m_DDK.CreateDouble( lowLimit, highLimit, numberOfDigits);
            type.Unit = conversion.PhysUnitName( physicalUnit );
            return type;
        }

        private ITypeDouble CreatePressureType( ref Double lowLimit, ref Double highLimit, PhysUnitEnum physicalUnit )
        {
            return CreatePressureType( ref lowLimit, ref highLimit, physicalUnit, GetNumberOfPressureDigits( physicalUnit ) );
        }

        internal ITypeDouble CreatePressureType( ref Double lowLimit, ref Double highLimit )
        {
            return CreatePressureType( ref lowLimit, ref highLimit, ConfigPressureUnitType );
        }

        /// <summary>
        /// Copies the limits so the caller's values stay in psi.
        /// </summary>
        private ITypeDouble CreatePressureType( Double lowLimit, Double highLimit, PhysUnitEnum physicalUnit )
        {
            var low = lowLimit;
            var high = highLimit;
            return CreatePressureType( ref low, ref high, physicalUnit );
        }

        /// <summary>
        /// Uses the configured unit and its digit count; for example, bar gives one decimal place
        /// and limits converted from psi.
        /// </summary>
        internal ITypeDouble CreatePressureType( Double lowLimit, Double highLimit )
        {
            return CreatePressureType( lowLimit, highLimit, ConfigPressureUnitType );
        }

        #endregion

        /// <summary>
        /// Zero means no date and yields Define.Dashes. Otherwise the value counts minutes after
        /// the base, so 90 gives the base plus 90 minutes, shown in local short date and time.
        /// </summary>
        internal static String GetDateString( UInt32 date )
        {
            var result = Define.Dashes;
            if ( date > 0 )
            {
                var utc = m_DateTimeBase.AddMinutes( date );
                result = utc.ToLocalTime().ToString( "g", DateTimeFormatInfo.CurrentInfo ); /* g = Short date + short time */
            }
            return result;
        }

        /// <summary>
        /// Whole minutes since the base, truncated to an unsigned 32-bit count.
        /// </summary>
        private static UInt32 DateTimeNowOffset => ( UInt32 ) ( DateTime.UtcNow - m_DateTimeBase ).TotalMinutes;

        internal static String GetFirmwareVersion( Byte major, Byte minor, Byte build )
        {
            return String.Format( CultureInfo.CurrentCulture, Define.VersionFormat, major, minor, build );
        }

        /// <summary>
        /// Refused with an audit error when the device is busy or a software calibration is already
        /// marked as started. Otherwise the command is sent with its value, the stored calibration
        /// date is updated, and the started flag is set, which blocks further calls while it stays
        /// true.
        /// </summary>
        internal void Calibrate( Single value, CommandId cmdId, CommandId getId, CommandId setId )
        {
            if ( m_MainDevice == null )
            {
                return;
            }

            if ( !m_MainDevice.IsDeviceIdle || m_MainDevice.SoftwareStartedCalibration )
            {
                m_MainDevice.AuditMessage( AuditLevel.Error, Message.DeviceIsNotIdle );
                return;
            }

            Communication.Send( ( UInt16 ) cmdId, value );
            UpdateCalibrateDateTime( getId, setId );
            m_MainDevice.SoftwareStartedCalibration = true;
        }

        internal void Calibrate( CommandId cmdId, CommandId getId, CommandId setId )
        {
            if ( m_MainDevice == null )
            {
                return;
            }

            if ( !m_MainDevice.IsDeviceIdle || m_MainDevice.SoftwareStartedCalibration )
            {
                m_MainDevice.AuditMessage( AuditLevel.Error, Message.DeviceIsNotIdle );
                return;
            }

            Communication.Send( ( UInt16 ) cmdId );
            UpdateCalibrateDateTime( getId, setId );
            m_MainDevice.SoftwareStartedCalibration = true;
        }

        /// <summary>
        /// Reads the current calibration record, replaces only its date with the minutes since the
        /// base, and queues the set command so the record is written back.
        /// </summary>
        private void UpdateCalibrateDateTime( CommandId getId, CommandId setId )
        {
            var buffer = new Byte[Define.BufferSize];
            CalibrationStruct values;

            if ( Communication.SendCommand( ( UInt16 ) getId, buffer, 8 /* NOT sizeof(CalibrationStruct) */ ) )
            {
                values = ASE350Device.BytesToStruct<CalibrationStruct>( buffer );
                values.date = DateTimeNowOffset;
                m_MainDevice.QueueCommand( m_MainDevice.RetentionTimeZero, setId, values );
            }
        }

        internal void SetRemoteMode( Boolean remoteMode )
        {
            if ( !SimulationMode && !IsOldFirmware )
            {
                // Sends 1 or 0 as a two-byte Int16 in the platform's byte order.
                var buffer = BitConverter.GetBytes( remoteMode ? (Int16) 1 : (Int16) 0 );
                Communication.SendCommand( (UInt16) CommandId.RemoteMode, buffer, 2, null, 0, 1);
            }
        }
    }
}
