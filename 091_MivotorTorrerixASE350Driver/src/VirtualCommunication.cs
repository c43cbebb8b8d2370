/*
 * Emulates the ASE350 link in memory instead of sending packets: each command id goes to Transmit,
 * which runs a handler that reads or writes a property of the attached driver's MainDevice on the
 * calling thread. Attach must run first to supply that device. Connect then starts a reader thread
 * and a writer thread from VirtualReceiver and VirtualSender, and Disconnect stops and joins them.
 * Values pass through m_UnionData: setters pad up to four command bytes into it and read an Int32
 * or float back, and getters store a value in it and copy its four bytes out. All SendCommand and
 * Send overloads funnel into Transmit.
 */
using System;
using System.Threading;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.Torrerix.ASE350Driver
{

    /// <summary>
    /// Implements ICommunication with no transport behind it, so every request is answered
    /// synchronously from the device model before the call returns.
    /// </summary>
    internal class VirtualCommunication : ICommunication
    {
        /// <summary>
        /// Set only by Attach and exposed through the Driver property; nothing else in this class
        /// reads it.
        /// </summary>
        private ASE350Driver m_Driver = null;
        /// <summary>
        /// Every Transmit handler dereferences this through MainDevice. It stays null until Attach,
        /// so a handled command sent before Attach throws NullReferenceException.
        /// </summary>
        private ASE350Device m_MainDevice;
        private VirtualSender m_Sender = null;
        private Thread m_SenderThread = null;
        private VirtualReceiver m_Receiver = null;
        private Thread m_ReceiverThread = null;
        private MUsbTcpComm m_MUsbTcp = null;
        /// <summary>
        /// Used only to size the buffer Connect allocates. The Send overloads later replace that
        /// buffer, so this limit is not enforced on data passed in.
        /// </summary>
        private static readonly UInt16 m_PacketCommandDataMaxsize = 1024;
        /// <summary>
        /// Scratch value shared by every handler: each handler writes it and reads it back within
        /// one call. Two calls running at once on different threads could interleave those steps,
        /// because nothing here locks around them.
        /// </summary>
        private UnionData m_UnionData;
        /// <summary>
        /// Connect allocates 1024 bytes here, but each numeric Send overload replaces it with the
        /// BitConverter result. After the first such Send its length equals that value's size, for
        /// example 2 for a UInt16.
        /// </summary>
        byte[] m_Buffer = null;

        #region Properties
        internal ASE350Driver Driver
        {
            get { return m_Driver; }
        }

        private ASE350Device MainDevice
        {
            get { return m_MainDevice; }
        }
        #endregion

        #region Initialization / Shutdown
        /// <summary>
        /// Must be called before any handled command. It copies the driver's MainDevice reference
        /// once, so a later reassignment of driver.MainDevice is not seen here until Attach runs
        /// again.
        /// </summary>
        public void Attach(ASE350Driver driver)
        {
            m_Driver = driver;
            m_MainDevice = driver.MainDevice;
        }
        
        public void Detach( )
        {
        }

        public void SetUSBAddress(string usBAddress)
        {
        }

        public void SetProductName(string productName)
        {
        }

        /// <summary>
        /// Only signals both workers; unlike Disconnect it does not join their threads, so the
        /// threads may still be running when it returns. The null checks make it harmless before
        /// Connect.
        /// </summary>
        public void Stop()
        {
            if (m_Sender != null)
            {
                m_Sender.Stop();
            }

            if (m_Receiver != null)
            {
                m_Receiver.Stop();
            }
        }

        public MUsbTcpComm GetMUsbTcp()
        {
            return m_MUsbTcp;
        }
        #endregion


        #region Connect
        /// <summary>
        /// Ignores both arguments and does not call Attach; it only runs Connect, so the caller
        /// still has to attach a driver for handlers to work.
        /// </summary>
        public void Initialize(ASE350Driver driver, string usbAddress)
        {
            Connect();
        }

        /// <summary>
        /// Every call creates a new UnionData, buffer, receiver and sender. Repeated calls
        /// overwrite the worker fields, so only the most recent pair can still be reached by Stop
        /// and Disconnect.
        /// </summary>
        public void Connect()
        {
            m_UnionData = new UnionData();
            m_Buffer = new byte[m_PacketCommandDataMaxsize];
            
            // Start Consumer 
            m_Receiver = new VirtualReceiver(this);
            m_ReceiverThread = new Thread(m_Receiver.ThreadReadProcedure);
            m_ReceiverThread.Name = "ASE350Driver.VirtualCommunication.ReaderThread";
            // The reader thread is started before the writer; Disconnect reverses this and stops
            // the writer first.
            m_ReceiverThread.Start();

            // Start Producer
            m_Sender = new VirtualSender(this);
            m_SenderThread = new Thread(m_Sender.ThreadWriteProcedure);
            m_SenderThread.Name = "Driver.VirtualASE350.WriterThread";
            m_SenderThread.Start();
        }

        /// <summary>
        /// Join blocks until each thread procedure returns, so this completes only once the
        /// workers' loops honor Stop. The fields are not cleared, so a second call calls Stop again
        /// and joins threads that have already finished, and Join returns at once for those.
        /// </summary>
        public void Disconnect()
        {
            // Stop Producer 
            if (m_Sender != null)
            {
                m_Sender.Stop();
            }

            if (m_SenderThread != null)
            {
                m_SenderThread.Join();
            }

            // Stop Consumer
            if (m_Receiver != null)
            {
                m_Receiver.Stop();
            }

            if (m_ReceiverThread != null)
            {
                m_ReceiverThread.Join();
            }
        }

        /// <summary>
        /// Always writes exactly four bytes, response[0] to response[3], whatever size the caller
        /// declared. A response array shorter than four throws IndexOutOfRangeException.
        /// </summary>
        private void GetValue(byte[] response)
        {
            response[0] = m_UnionData.Byte1;
            response[1] = m_UnionData.Byte2;
            response[2] = m_UnionData.Byte3;
            response[3] = m_UnionData.Byte4;
        }

        /// <summary>
        /// Pads the command bytes to four before storing them. For example, size 2 with cmdData
        /// {0x2C, 0x01} gives buffer {0x2C, 0x01, 0x00, 0x00}, and those four bytes become Byte1 to
        /// Byte4. A null cmdData or a size above 4 leaves m_UnionData as the previous call left it.
        /// </summary>
        private void SetValue(byte[] cmdData, UInt32 size)
        {
            if ((cmdData != null) && (size <= 4))
            {
                byte[] buffer = new Byte[4];
                for (int i = 0; i < size; ++i)
                {
                    buffer[i] = cmdData[i];
                }
                m_UnionData.Byte1 = buffer[0];
                m_UnionData.Byte2 = buffer[1];
                m_UnionData.Byte3 = buffer[2];
                m_UnionData.Byte4 = buffer[3];
            }
        }

        /// <summary>
        /// Returns true in every case, because Transmit has no failure result. For ids with no
        /// handler, responseData is left exactly as the caller passed it.
        /// </summary>
        public bool SendCommand(UInt16 cmdId, byte[] responseData, uint responseDataSize)
        {
            Transmit(cmdId, null, 0, responseData, responseDataSize, 0);
            return true;
        }

        /// <summary>
        /// The systemCmd passed here reaches Transmit, but Transmit never reads it, so this
        /// overload behaves the same as the one without it.
        /// </summary>
        public bool SendCommand(UInt16 cmdId, byte[] responseData, uint responseDataSize, byte systemCmd)
        {
            Transmit(cmdId, null, 0, responseData, responseDataSize, systemCmd);
            return true;
        }

        /// <summary>
        /// For setter ids, only the first cmdDataSize bytes of cmdData are used, and only when
        /// cmdDataSize is at most 4.
        /// </summary>
        public bool SendCommand(UInt16 cmdId, byte[] cmdData, uint cmdDataSize, byte[] responseData, uint responseDataSize)
        {
            Transmit(cmdId, cmdData, cmdDataSize, responseData, responseDataSize, 0);
            return true;
        }

        public bool SendCommand(UInt16 cmdId, byte[] cmdData, uint cmdDataSize, byte[] responseData, uint responseDataSize, byte systemCmd)
        {
            Transmit(cmdId, cmdData, cmdDataSize, responseData, responseDataSize, systemCmd);
            return true;
        }

        /// <summary>
        /// The cast to CommandId succeeds for any ushort, including values that name no member.
        /// Such values reach the default case. Neither systemCmd nor responseDataSize changes which
        /// handler runs, and no handler reads responseDataSize.
        /// </summary>
        private void Transmit(UInt16 cmdId, byte[] cmdData, uint cmdDataSize, byte[] responseData, uint responseDataSize, byte systemCmd)
        {
            CommandId command = (CommandId)cmdId;

            switch (command)
            {
                // These ids are accepted but do nothing: the response buffer is not written and
                // the device model is not touched.
                case CommandId.GetSerialNumber:
                case CommandId.GetMajorVersion:
                case CommandId.GetMinorVersion:
                case CommandId.GetBuildVersion:
                case CommandId.GetBootBlockMajorVersion:
                case CommandId.GetBootBlockMinorVersion:
                case CommandId.GetBootBlockBuildVersion:
                case CommandId.GetBootBlockIdString:
                case CommandId.GetBootBlockUniqueId:
                case CommandId.GetModuleOperatingMode:
                case CommandId.GetModuleOperatingStatus:
                case CommandId.GetOperatingElapsedTime: break;
                case CommandId.GetCellHeaterMode: GetCellHeaterMode(responseData, responseDataSize); break;
                case CommandId.SetCellHeaterMode: SetCellHeaterMode(cmdData, cmdDataSize); break;
                case CommandId.GetCellHeaterTemperatureSetPoint: GetCellHeaterTemperatureSetPoint(responseData, responseDataSize); break;
                case CommandId.SetCellHeaterTemperatureSetPoint: SetCellHeaterTemperatureSetPoint(cmdData, cmdDataSize); break;
                case CommandId.GetCellHeaterActualTemperature: GetCellHeaterActualTemperature(responseData, responseDataSize); break;
                // Slope and offset queries for the cell heater fall through to break, so callers
                // get back whatever their response buffer already held.
                case CommandId.GetCellHeaterTemperatureSlope:
                case CommandId.GetCellHeaterFactoryTemperatureSlope:
                case CommandId.GetCellHeaterTemperatureOffset:
                case CommandId.GetCellHeaterFactoryTemperatureOffset: break;
                case CommandId.GetPlateHeaterMode: GetPlateHeaterMode(responseData, responseDataSize); break;
                case CommandId.SetPlateHeaterMode: SetPlateHeaterMode(cmdData, cmdDataSize); break;
                case CommandId.GetPlateHeaterTemperatureSetPoint: GetPlateHeaterTemperatureSetPoint(responseData, responseDataSize); break;
                case CommandId.SetPlateHeaterTemperatureSetPoint: SetPlateHeaterTemperatureSetPoint(cmdData, cmdDataSize); break;
                case CommandId.GetPlateHeaterActualTemperature: GetPlateHeaterActualTemperature(responseData, responseDataSize); break;
                // This group, which covers plate heater calibration, pump volumes and the pressure
                // readings, has no emulated value and leaves the response buffer untouched.
                case CommandId.GetPlateHeaterTemperatureSlope:
                case CommandId.GetPlateHeaterFactoryTemperatureSlope:
                case CommandId.GetPlateHeaterTemperatureOffset:
                case CommandId.GetPlateHeaterFactoryTemperatureOffset:
                case CommandId.GetPumpTotalVolume:
                case CommandId.GetPumpVolume:
                case CommandId.GetSystemAirPressure:
                case CommandId.GetSystemAirPressureSlope:
                case CommandId.GetSystemAirFactoryPressureSlope:
                case CommandId.GetSystemAirPressureOffset:
                case CommandId.GetSystemAirFactoryPressureOffset:
                case CommandId.GetSolventBottlePressure:
                case CommandId.GetSolventBottlePressureSlope:
                case CommandId.GetSolventBottleFactoryPressureSlope:
                case CommandId.GetSolventBottlePressureOffset:
                case CommandId.GetSolventBottleFactoryPressureOffset:
                case CommandId.GetAutoSealPressure:
                case CommandId.GetAutoSealPressureSlope:
                case CommandId.GetAutoSealFactoryPressureSlope:
                case CommandId.GetAutoSealPressureOffset:
                case CommandId.GetAutoSealFactoryPressureOffset:
                case CommandId.GetClampPressure:
                case CommandId.GetClampPressureSlope:
                case CommandId.GetClampFactoryPressureSlope:
                case CommandId.GetClampPressureOffset:
                case CommandId.GetClampFactoryPressureOffset:
                case CommandId.GetCellPressure: break;
                // The rinse volume and rinse cycle ids map to getters and setters that share
                // SystemSetup fields, so a Set followed by a Get returns the stored value.
                case CommandId.GetSystemRinseVolume: GetSystemRinseVolume(responseData, responseDataSize); break;
                case CommandId.GetSystemRinseCycles: GetSystemRinseCycle(responseData, responseDataSize); break;
                case CommandId.SetSystemRinseVolume: SetSystemRinseVolume(cmdData, cmdDataSize);break;
                case CommandId.SetSystemRinseCycles: SetSystemRinseCycle(cmdData, cmdDataSize); break;
                case CommandId.SetSolventAGradientStart: SetSolventAGradientStart(cmdData, cmdDataSize); break;
                case CommandId.SetSolventBGradientStart: SetSolventBGradientStart(cmdData, cmdDataSize); break;
                case CommandId.SetSolventCGradientStart: SetSolventCGradientStart(cmdData, cmdDataSize); break;
                case CommandId.SetSolventAGradientEnd: SetSolventAGradientEnd(cmdData, cmdDataSize); break;
                case CommandId.SetSolventBGradientEnd: SetSolventBGradientEnd(cmdData, cmdDataSize); break;
                case CommandId.SetSolventCGradientEnd: SetSolventCGradientEnd(cmdData, cmdDataSize); break;
                case CommandId.SetFixedExtractionVolume: SetFixedExtractionVolume(cmdData, cmdDataSize); break;
                case CommandId.SetCellPosition: SetCellPosition(cmdData, cmdDataSize); break;
                case CommandId.SetVialPosition: SetVialPosition(cmdData, cmdDataSize); break;
                case CommandId.GetCellPosition: GetCellPosition(responseData, responseDataSize); break;
                case CommandId.GetVialPosition: GetVialPosition(responseData, responseDataSize); break;
                case CommandId.GetExtractionState: GetExtractionState(responseData, responseDataSize); break;
                case CommandId.GetMethodState: GetMethodState(responseData, responseDataSize); break;
                case CommandId.GetRinseState: GetRinseState(responseData, responseDataSize); break;
                case CommandId.SetRinseSolventARatio: SetRinseSolventARatio(cmdData, cmdDataSize); break;
                case CommandId.SetRinseSolventBRatio: SetRinseSolventBRatio(cmdData, cmdDataSize); break;
                case CommandId.SetRinseSolventCRatio: SetRinseSolventCRatio(cmdData, cmdDataSize); break;
                case CommandId.GetRinseSolventARatio: GetRinseSolventARatio(responseData, responseDataSize); break;
                case CommandId.GetRinseSolventBRatio: GetRinseSolventBRatio(responseData, responseDataSize); break;
                case CommandId.GetRinseSolventCRatio: GetRinseSolventCRatio(responseData, responseDataSize); break;
                case CommandId.GetFixedExtractionVolume: GetFixedExtractionVolume(responseData, responseDataSize); break;
                case CommandId.GetOvenTemperatureState: GetOvenTemperatureState(responseData, responseDataSize); break;
                case CommandId.GetOvenActualTemperature: GetOvenActualTemperature(responseData, responseDataSize); break;
                case CommandId.GetCellDetectionStatus: GetCellDetectionStatus(responseData, responseDataSize); break;
                // Also catches ids with no CommandId member; they are ignored without an error.
                default: break;
            }
        }

        /// <summary>
        /// Passes null for both command and response data. Every handler checks for null, so for
        /// handled ids this overload changes nothing and returns nothing.
        /// </summary>
        public void Send( UInt16 command )
        {
            Transmit(command, null, 0, null, 0, 0);
        }

        /// <summary>
        /// data.Length is read before Transmit, so a null array throws NullReferenceException here.
        /// An array longer than four bytes is ignored by SetValue.
        /// </summary>
        public void Send( UInt16 command, byte[] data )
        {
            uint size = (uint)data.Length;
            Transmit(command, data, size, null, 0, 0);
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, so on a little-endian host 300 becomes
        /// {0x2C, 0x01}, which SetValue then pads to four bytes.
        /// </summary>
        public void Send( UInt16 command, UInt16 data )
        {
            uint size = sizeof(UInt16);
            m_Buffer = BitConverter.GetBytes(data);
            Transmit(command, m_Buffer, size, null, 0, 0);
        }

        /// <summary>
        /// Passes systemCmd 1 unlike the other Send overloads, but Transmit does not read it, so
        /// the result is the same as for an unsigned value of equal size.
        /// </summary>
        public void Send( UInt16 subCmd, Int16 data )
        {
            uint size = sizeof(Int16);
            m_Buffer = BitConverter.GetBytes(data);
            Transmit(subCmd, m_Buffer, size, null, 0, 1);
        }

        /// <summary>
        /// Four bytes exactly fill SetValue's buffer, so no padding happens here.
        /// </summary>
        public void Send( UInt16 subCmd, Int32 data )
        {
            uint size = sizeof(Int32);
            m_Buffer = BitConverter.GetBytes(data);
            Transmit(subCmd, m_Buffer, size, null, 0, 1);
        }

        /// <summary>
        /// The float's four bytes go through SetValue unchanged, so a float setter such as the
        /// heater set point reads them back through Floats.
        /// </summary>
        public void Send( UInt16 command, Single data )
        {
            uint size = sizeof(Single);
            m_Buffer = BitConverter.GetBytes(data);
            Transmit(command, m_Buffer, size, null, 0, 0);
        }

        /// <summary>
        /// Eight bytes exceed SetValue's four-byte limit, so a setter handler reached through this
        /// overload stores whatever m_UnionData held from the previous call.
        /// </summary>
        public void Send( UInt16 command, Int64 data )
        {
            uint size = sizeof(Int64);
            m_Buffer = BitConverter.GetBytes(data);
            Transmit(command, m_Buffer, size, null, 0, 0);
        }

        /// <summary>
        /// Same size as the Int64 overload: eight bytes, so SetValue leaves m_UnionData unchanged.
        /// </summary>
        public void Send( UInt16 command, UInt64 data )
        {
            uint size = sizeof(UInt64);
            m_Buffer = BitConverter.GetBytes(data);
            Transmit(command, m_Buffer, size, null, 0, 0);
        }

        /// <summary>
        /// Getter pattern used by all the handlers below: skip when responseData is null, store the
        /// device value in m_UnionData, then copy its four bytes out with GetValue.
        /// </summary>
        private void GetCellHeaterMode(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.CellHeater.Mode;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Setter pattern used throughout: skip when cmdData is null, load the bytes with SetValue,
        /// then store the Int32 view on the device.
        /// </summary>
        private void SetCellHeaterMode(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.CellHeater.Mode = m_UnionData.Int32s;
            }
        }

        private void GetCellHeaterTemperatureSetPoint(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Floats = MainDevice.CellHeater.TemperatureSetPoint;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// A heater in mode 0 is switched to mode 1 before the value is loaded, so the mode change
        /// happens even when SetValue ignores an oversized input. The actual temperature is set
        /// equal to the set point, so GetCellHeaterActualTemperature reports the new value at once.
        /// </summary>
        private void SetCellHeaterTemperatureSetPoint(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                if (MainDevice.CellHeater.Mode == 0)
                {
                    MainDevice.CellHeater.Mode = 1;
                }
                SetValue(cmdData, cmdDataSize);
                MainDevice.CellHeater.TemperatureSetPoint = m_UnionData.Floats;
                MainDevice.CellHeater.ActualTemperature = m_UnionData.Floats;
            }
        }

        /// <summary>
        /// Returns whatever the last set point write left here, because nothing in this class
        /// changes ActualTemperature over time.
        /// </summary>
        private void GetCellHeaterActualTemperature(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Floats = MainDevice.CellHeater.ActualTemperature;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Reads the plate heater's mode through the Int32 view, as the cell heater getter does.
        /// </summary>
        private void GetPlateHeaterMode(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.PlateHeater.Mode;
                GetValue(responseData);
            }
        }
   
        private void SetPlateHeaterMode(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.PlateHeater.Mode = m_UnionData.Int32s;
            }
        }

        private void GetPlateHeaterTemperatureSetPoint(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Floats = MainDevice.PlateHeater.TemperatureSetPoint;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Same sequence as the cell heater: mode 0 becomes 1 before the value is loaded, and the
        /// actual temperature equals the new set point immediately.
        /// </summary>
        private void SetPlateHeaterTemperatureSetPoint(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                if (MainDevice.PlateHeater.Mode == 0)
                {
                    MainDevice.PlateHeater.Mode = 1;
                }
                SetValue(cmdData, cmdDataSize);
                MainDevice.PlateHeater.TemperatureSetPoint = m_UnionData.Floats;
                MainDevice.PlateHeater.ActualTemperature = m_UnionData.Floats;
            }
        }

        /// <summary>
        /// Returns the value stored by SetPlateHeaterTemperatureSetPoint, or whatever the device
        /// model held before any set.
        /// </summary>
        private void GetPlateHeaterActualTemperature(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Floats = MainDevice.PlateHeater.ActualTemperature;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Answers 1 regardless of any device state; no other handler reads or writes an oven
        /// state.
        /// </summary>
        private void GetOvenTemperatureState(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = 1; //Oven side always ready for ASE350
                GetValue(responseData);
            }
        }

        private void GetOvenActualTemperature(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                // The method temperature is cast to int and returned through Int32s, unlike the
                // heater temperatures, which go out through Floats.
                m_UnionData.Int32s = (int)MainDevice.Method.MethodStruct.Temperature;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Returns the stored volume without checks; SetSystemRinseVolume is the only handler here
        /// that changes it.
        /// </summary>
        private void GetSystemRinseVolume(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.SystemSetup.SystemRinseVolume;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Pairs with SetSystemRinseCycle through SystemSetup.SystemRinseCycles.
        /// </summary>
        private void GetSystemRinseCycle(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.SystemSetup.SystemRinseCycles;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Stores the value without range checks; zero or negative values are accepted as sent.
        /// </summary>
        private void SetSystemRinseVolume(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SystemSetup.SystemRinseVolume = m_UnionData.Int32s;
            }
        }

        private void SetSystemRinseCycle(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SystemSetup.SystemRinseCycles = m_UnionData.Int32s;
            }
        }

        /// <summary>
        /// The gradient start and end setters each write one SolventSelection field independently.
        /// No check ties a start to its end, so a start larger than its end is stored as sent.
        /// </summary>
        private void SetSolventAGradientStart(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SolventSelection.SolventAGradientStart = m_UnionData.Int32s;
            }
        }

        private void SetSolventBGradientStart(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SolventSelection.SolventBGradientStart = m_UnionData.Int32s;
            }
        }

        private void SetSolventCGradientStart(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SolventSelection.SolventCGradientStart = m_UnionData.Int32s;
            }
        }

        private void SetSolventAGradientEnd(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SolventSelection.SolventAGradientEnd = m_UnionData.Int32s;
            }
        }

        private void SetSolventBGradientEnd(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SolventSelection.SolventBGradientEnd = m_UnionData.Int32s;
            }
        }

        private void SetSolventCGradientEnd(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SolventSelection.SolventCGradientEnd = m_UnionData.Int32s;
            }
        }

        /// <summary>
        /// GetFixedExtractionVolume reads back the same field, so a Set followed by a Get
        /// round-trips the four bytes.
        /// </summary>
        private void SetFixedExtractionVolume(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.SolventSelection.FixedExtractionVolume = m_UnionData.Int32s;
            }
        }

        /// <summary>
        /// Positions are stored as sent, with no bounds check against any tray size.
        /// </summary>
        private void SetCellPosition(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.Extraction.CellPosition = m_UnionData.Int32s;
            }
        }

        private void SetVialPosition(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.Extraction.VialPosition = m_UnionData.Int32s;
            }
        }

        /// <summary>
        /// Returns the last value SetCellPosition stored, or the device model's initial value if
        /// none was sent.
        /// </summary>
        private void GetCellPosition(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.Extraction.CellPosition;
                GetValue(responseData);
            }
        }

        private void GetVialPosition(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.Extraction.VialPosition;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Read-only here: nothing in this class writes RinseState, so it reflects only what other
        /// code sets on the device model.
        /// </summary>
        private void GetRinseState(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.RinseController.RinseState;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Extraction and method states are also read-only here and come straight from
        /// MainDevice.Extraction.
        /// </summary>
        private void GetExtractionState(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.Extraction.ExtractionState;
                GetValue(responseData);
            }
        }

        private void GetMethodState(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.Extraction.MethodState;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// The three rinse ratios are stored independently, and nothing here checks that they add
        /// up to any total.
        /// </summary>
        private void SetRinseSolventARatio(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.RinseController.RinseSolventARatio = m_UnionData.Int32s;
            }
        }

        private void SetRinseSolventBRatio(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.RinseController.RinseSolventBRatio = m_UnionData.Int32s;
            }
        }

        private void SetRinseSolventCRatio(byte[] cmdData, uint cmdDataSize)
        {
            if (cmdData != null)
            {
                SetValue(cmdData, cmdDataSize);
                MainDevice.RinseController.RinseSolventCRatio = m_UnionData.Int32s;
            }
        }

        /// <summary>
        /// Reads back the value stored by SetRinseSolventARatio without conversion.
        /// </summary>
        private void GetRinseSolventARatio(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.RinseController.RinseSolventARatio;
                GetValue(responseData);
            }
        }

        private void GetRinseSolventBRatio(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.RinseController.RinseSolventBRatio;
                GetValue(responseData);
            }
        }

        private void GetRinseSolventCRatio(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.RinseController.RinseSolventCRatio;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Reads the same SolventSelection field that SetFixedExtractionVolume writes.
        /// </summary>
        private void GetFixedExtractionVolume(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.SolventSelection.FixedExtractionVolume;
                GetValue(responseData);
            }
        }

        /// <summary>
        /// Reports the method's CellSize plus one. For example, CellSize 0 is returned as 1 and
        /// CellSize 2 as 3.
        /// </summary>
        private void GetCellDetectionStatus(byte[] responseData, uint responseDataSize)
        {
            if (responseData != null)
            {
                m_UnionData.Int32s = MainDevice.Method.CellSize + 1;
                GetValue(responseData);
            }
        }
        #endregion
    }
}
