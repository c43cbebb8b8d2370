/*
 * Polls an instrument over Driver.Comm and mirrors its readings into this device's properties, and
 * at start-up pushes configured setpoints to it. Each exchange goes through Driver.Comm.SendGetCmd
 * with a command ID from Driver.IDSets and a 32-byte buffer: the shorter forms read a value into
 * that buffer, and the five-argument form sends a value and takes a 2-byte reply.
 * UpdateDeviceStatus is the periodic entry point, alternating between two groups of reads on
 * successive calls; its rotary valve reads feed CheckStreamSelection in the same pass.
 * InitModuleVariables runs a one-time sequence that resets the stream valves, reads version and
 * identity strings, writes configured setpoints and then reads modes and values back.
 * UpdateWellnessData keeps current, previous and factory calibration entries in m_CalibrationData
 * and sends each one to the device.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.CmUsbTcpCommImp;

using System.Runtime.InteropServices;

namespace Mivotor.Torrerix.IntegralSS
{
    unsafe internal partial class IntegralSSDevice
    {
        /// <summary>
        /// Reads each enabled liquid level sensor as a 2-byte unsigned value and stores it in the
        /// matching LiquidLevelSensor_N property. A sensor whose flag is off is never queried. A
        /// failed read leaves that property unchanged. The property is assigned only when the
        /// reading differs, so its setter runs only on a real change.
        /// </summary>
        unsafe internal void UpdateLiquidSensorStatus()
        {
            // One 32-byte buffer is reused for all four reads; each read only decodes its first
            // two bytes.
            byte[] params_value = new byte[32]; 
            int liq_value;
            if(m_LiquidLevelSensor1Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.LiquidLevelSensor_1, params_value, 2))
                {
                    // The reply is decoded as an unsigned 16-bit value, so the stored level is
                    // always in 0..65535.
                    liq_value = (int)BitConverter.ToUInt16(params_value, 0);
                    if (liq_value != LiquidLevelSensor_1)
                        LiquidLevelSensor_1 = liq_value;
                }
            }
            
            if (m_LiquidLevelSensor2Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.LiquidLevelSensor_2, params_value, 2))
                {
                    liq_value = (int)BitConverter.ToUInt16(params_value, 0);
                    if (liq_value != LiquidLevelSensor_2)
                        LiquidLevelSensor_2 = liq_value;
                } 
            }
            if (m_LiquidLevelSensor3Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.LiquidLevelSensor_3, params_value, 2))
                {
                    liq_value = (int)BitConverter.ToUInt16(params_value, 0);
                    if (liq_value != LiquidLevelSensor_3)
                        LiquidLevelSensor_3 = liq_value;
                }
            }
            if (m_LiquidLevelSensor4Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.LiquidLevelSensor_4, params_value, 2))
                {
                    liq_value = (int)BitConverter.ToUInt16(params_value, 0);
                    if (liq_value != LiquidLevelSensor_4)
                        LiquidLevelSensor_4 = liq_value;
                }
            }            
        }
        
        /// <summary>
        /// Reads the actual position of each enabled rotary valve and stores it twice. The raw
        /// value goes into m_RotaryValveNActualPosition, which CheckStreamSelection compares
        /// against StreamPos. A possibly shifted value goes into RotaryValveActuaPosition_N.
        /// </summary>
        internal void UpdateRotaryValveStatus()
        {
            byte[] params_value = new byte[32]; 
            int rv_value;

            if (RotaryValve1Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveActuaPosition_1, params_value, 2))
                {
                    rv_value = (int)BitConverter.ToUInt16(params_value, 0);
                    // Keep the raw position before any style adjustment; CheckStreamSelection
                    // relies on this unshifted number.
                    m_RotaryValve1ActualPosition = rv_value;
                    // For valve styles 2 and 4 the reported position is one higher than the raw
                    // value: raw 0 becomes 1 and raw 5 becomes 6. Every other style reports the
                    // raw value unchanged.
                    if (2 == m_RotaryValve1Style || 4 == m_RotaryValve1Style)
                        RotaryValveActuaPosition_1 = rv_value + 1;
                    else
                        RotaryValveActuaPosition_1 = rv_value;
                }
            }

            if (RotaryValve2Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveActuaPosition_2, params_value, 2))
                {
                    rv_value = (int)BitConverter.ToUInt16(params_value, 0);
                    m_RotaryValve2ActualPosition = rv_value;
                    if (2 == m_RotaryValve2Style || 4 == m_RotaryValve2Style)
                        RotaryValveActuaPosition_2 = rv_value + 1;
                    else
                        RotaryValveActuaPosition_2 = rv_value;
                }
            }

            if (RotaryValve3Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveActuaPosition_3, params_value, 2))
                {
                    rv_value = (int)BitConverter.ToUInt16(params_value, 0);
                    m_RotaryValve3ActualPosition = rv_value;
                    if (2 == m_RotaryValve3Style || 4 == m_RotaryValve3Style)
                        RotaryValveActuaPosition_3 = rv_value + 1;
                    else
                        RotaryValveActuaPosition_3 = rv_value;
                }
            }
        }


        /// <summary>
        /// Reads the pressure transducer as a 4-byte float when it is enabled. The property is
        /// assigned only if the new reading is not exactly equal to the stored one.
        /// </summary>
        internal void UpdatePresTransducerStatus()
        {
            byte[] params_value = new byte[32];
            float pres_Value;
            if (m_PresTransducerEnabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PresTransducerMeasuredValue, params_value, 4))
                {
                    pres_Value = BitConverter.ToSingle(params_value, 0);
                    if (pres_Value != PresTransducerMeasuredValue)
                        PresTransducerMeasuredValue = pres_Value;
                }
            }
        }

        /// <summary>
        /// Decodes the solenoid group word. It holds a 3-bit field per solenoid for ten solenoids,
        /// 30 bits in all. Bit 0 of each field is the state and bit 2 marks the field as valid.
        /// Solenoid i uses bits 3i..3i+2.
        /// </summary>
        internal void UpdateSolenoidGroupStatus()
        {
            byte[] params_value = new byte[32];
            uint valves_state;

            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SolenoidGroupState, params_value, 4))
            {
                valves_state = BitConverter.ToUInt32(params_value, 0);
                // Both masks start at solenoid 0 (valid bit 4, state bit 1) and move three bits
                // per solenoid. For i = 2 that gives field_mask 256 and state_mask 64.
                uint field_mask = 4;   
                uint state_mask = 1;
                for (int i = 0; i < 10; i++)
                {
                    // A solenoid is updated only when the device marks its field valid and the
                    // solenoid is present in m_SolenoidOption. Otherwise its State keeps its
                    // previous value.
                    if (((valves_state & field_mask) > 0) && m_SolenoidOption[i])
                    {
                        int status = (valves_state & state_mask) > 0 ? 1 : 0;
                        if (status != Solenoid(i).State)
                        {
                            Solenoid(i).State = status;
                        }
                    }

                    // Both masks must advance every iteration, skipped solenoids included, so that
                    // later indices stay aligned with their 3-bit fields.
                    state_mask <<= 3;
                    field_mask <<= 3;
                }
                                
            }
        }

        /// <summary>
        /// Reads the relay group word when the IO board is enabled and maps bit i to relay i for
        /// nine relays (bits 0..8). Relays not present in m_RelayOption are skipped. Each relay's
        /// State is written only when it changes.
        /// </summary>
        unsafe internal void UpdateRelayGroupStatus()
        {
            byte[] params_value = new byte[32];
            uint relays_state;
            if (IOBoardEnabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RelayGroupState, params_value, 4))
                {
                    relays_state = BitConverter.ToUInt32(params_value, 0);
                    ushort state_mask = 1;
                    for (ushort i = 0; i < 9; i++)
                    {
                        if (m_RelayOption[i])
                        {
                            int status = (relays_state & state_mask) > 0 ? 1 : 0;
                            if (status != Relay(i).State)
                            {
                                Relay(i).State = status;
                            }
                        }

                        // The mask advances even for skipped relays, so relay i always reads bit
                        // i; for example, relay 8 reads mask 256.
                        state_mask <<= 1;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the TTL group word and maps bit i to TTL i for eight TTLs. On a change it updates
        /// both TTL(i).State and the matching m_OPCTTLStateProperty entry, so the two stay in step.
        /// A TTL whose state is unchanged causes neither update.
        /// </summary>
        unsafe internal void UpdateTTLGroupStatus()
        {
            byte[] params_value = new byte[32];
            uint TTLs_state;
            if (IOBoardEnabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLGroupState, params_value, 4))
                {
                    TTLs_state = BitConverter.ToUInt32(params_value, 0);
                    ushort state_mask = 1;
                    for (ushort i = 0; i < 8; i++)
                    {
                        if (m_TTLOption[i])
                        {
                            int status = (TTLs_state & state_mask) > 0 ? 1 : 0;
                            if (status != TTL(i).State)
                            {
                                TTL(i).State = status;
                                m_OPCTTLStateProperty[i].Update(status);
                            }
                        }                        
                        
                        state_mask <<= 1;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes TTL modes from a word that packs 2 bits per TTL, with TTL 0 in the lowest two
        /// bits. Eight TTLs therefore use 16 bits.
        /// </summary>
        unsafe internal void UpdateTTLGroupMode()
        {
            byte[] params_value = new byte[32];
            uint TTLs_mode;
            if (IOBoardEnabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLGroupMode, params_value, 4))
                {
                    TTLs_mode = BitConverter.ToUInt32(params_value, 0);
                    for (ushort i = 0; i < 8; i++)
                    {
                        if (m_TTLOption[i])
                        {
                            // Masking with 3 yields a mode in 0..3. For example, a word of 0x0009
                            // gives TTL 0 mode 1 and TTL 1 mode 2.
                            TTL(i).Mode = (int)(TTLs_mode & 0x0003);
                        }
                            
                        // The word is shifted for every index, enabled or not, so the next TTL's
                        // two bits always land in the low position.
                        TTLs_mode >>= 2;
                    }
                }
            }
        }

        /// <summary>
        /// Reads mixer motor 1 as a signed 16-bit value, so negative readings are kept. The
        /// property is assigned only when the value changes.
        /// </summary>
        unsafe internal void UpdateMixerMotorStatus()
        {
            byte[] params_value = new byte[32];
            short mm_Value;
            if (m_Mixermotor1Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.MixerMotorValue_1, params_value, 2))
                {
                    mm_Value = BitConverter.ToInt16(params_value, 0);
                    if (mm_Value != MixerMotorValue_1)
                        MixerMotorValue_1 = mm_Value;
                }
            }
        }

        /// <summary>
        /// Clears the stream-selection wait once the raw rotary valve position matches the
        /// requested StreamPos. It then sets StreamInUse to 1 and logs the change. It is called
        /// right after UpdateRotaryValveStatus, so it compares against positions read in the same
        /// poll.
        /// </summary>
        unsafe private void CheckStreamSelection()
        {
            if (StreamSelectionWait)
            {
                // Streams 0..7 are served by valve 1. Stream 0 matches when valve 1 is at 7, and
                // stream n (n >= 1) matches when valve 1 is at n - 1. For example, stream 3 needs
                // valve 1 at position 2.
                if (StreamPos < 8)
                {
                    if ((StreamPos == 0) && (m_RotaryValve1ActualPosition == 7) ||
                        (m_RotaryValve1ActualPosition == (StreamPos - 1)))
                    {
                        Driver.Main.AuditMessage(AuditLevel.Debug, "Set StreamInUse = True");
                        StreamInUse = 1;
                        StreamSelectionWait = false;
                    }
                }
                else if (StreamPos > 7 && StreamPos < 15)
                {
                    // Streams 8..14 are served by valve 2 at position StreamPos mod 8. Stream 8
                    // needs position 0 and stream 14 needs position 6.
                    if (m_RotaryValve2ActualPosition == StreamPos % 8)
                    {
                        Driver.Main.AuditMessage(AuditLevel.Debug, "Set StreamInUse = True");
                        StreamInUse = 1;
                        StreamSelectionWait = false;
                    }
                }
                else
                {
                    // Any higher stream is served by valve 3 at position StreamPos mod 15, so
                    // stream 15 needs position 0 and stream 17 needs position 2.
                    if (m_RotaryValve3ActualPosition == StreamPos % 15)
                    {
                        Driver.Main.AuditMessage(AuditLevel.Debug, "Set StreamInUse = True");
                        StreamInUse = 1;
                        StreamSelectionWait = false;
                    }
                }
            }
        }

        /// <summary>
        /// Periodic poll that splits the reads into two halves and runs one half per call, so a
        /// full refresh takes two calls. Even calls read solenoids, relays, TTLs, leak, liquid,
        /// pressure, pump and LED status. Odd calls read mixer, temperature, flow, rotary valve and
        /// analog input, then check stream selection.
        /// </summary>
        unsafe internal void UpdateDeviceStatus()
        {
            try
            {
                // Reducing the counter modulo 2 before testing keeps it at 0 or 1, so it never
                // grows without bound across calls.
                m_PollIndex = m_PollIndex % 2;
                if (m_PollIndex == 0)
                {
                    UpdateSolenoidGroupStatus();

                    UpdateRelayGroupStatus();

                    UpdateTTLGroupStatus();

                    UpdateLeakSensorStatus();

                    UpdateLiquidSensorStatus();

                    UpdatePresTransducerStatus();

                    UpdatePumpStatus();

                    UpdateLEDStatus();
                }

                else
                {
                    UpdateMixerMotorStatus();

                    UpdateTempStatus();

                    UpdateFlowSensorStatus();

                    // UpdateRotaryValveStatus must run before CheckStreamSelection, which reads
                    // the raw positions it stores.
                    UpdateRotaryValveStatus();

                    UpdateAnalogInputStatus();

                    CheckStreamSelection();
                }

                // The counter is incremented only when the whole half completes. If an exception
                // is thrown, the same half runs again on the next call.
                m_PollIndex++;
            }
            catch (SEHException e)
            {
                Device.AuditMessage(AuditLevel.Error, e.Message);
                Device.AuditMessage(AuditLevel.Exception, e.StackTrace);
                Driver.Comm.Disconnect();
            }
            catch (Exception e)
            {
                // Any other exception is logged at Debug level only, and polling carries on with
                // the next call.
                Device.AuditMessage(AuditLevel.Debug, e.Message);
            }
        }

        /// <summary>
        /// Reads a 32-byte field and decodes the whole buffer as ASCII into SerialNumber. The
        /// string length is always 32 characters, whatever the text inside. If the read fails,
        /// SerialNumber is left as it was.
        /// </summary>
        unsafe private void UpdateSerialNumber()
        {
            byte[] params_value = new byte[32];
            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SerialNumber, params_value, 32))
            {
                SerialNumber = System.Text.Encoding.ASCII.GetString(params_value);
            }

        }

        /// <summary>
        /// Builds the firmware and boot block version strings from three separate reads each. From
        /// every 2-byte reply it keeps only the first byte. Any part whose read fails stays 0, so a
        /// complete failure yields "0.0.0".
        /// </summary>
        unsafe private void UpdateDeviceVersion()
        {
            byte[] params_value = new byte[32]; 
            byte major = 0, minor = 0, build = 0;
            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.FirmwareMajorRevNum, params_value, 2))
            {
                major = params_value[0];
            }

            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.FirmwareMinorRevNum, params_value, 2))
            {
                minor = params_value[0];
            }

            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.FirmwareBuildRevNum, params_value, 2))
            {
                build = params_value[0];
            }

            Driver.Main.FirmwareVer = String.Format("{0}.{1}.{2}", major, minor, build);

            // The three parts are reset to zero here so a failed boot block read cannot reuse the
            // firmware numbers.
            major = 0;
            minor = 0;
            build = 0;
            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.BootBlockMajorRevNum, params_value, 2))
            {
                major = params_value[0];
            }

            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.BootBlockMinorRevNum, params_value, 2))
            {
                minor = params_value[0];
            }

            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.BootBlockBuildRevNum, params_value, 2))
            {
                build = params_value[0];
            }

            Driver.Main.BootBlockVer = String.Format("{0}.{1}.{2}", major, minor, build);

            // The boot block identifiers are decoded as full 32-byte ASCII strings, in the same
            // way as the serial number.
            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.BootBlockID, params_value, 32))
            {
                BootBlockID = System.Text.Encoding.ASCII.GetString(params_value);
            }
            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.BootBlockUniqueID, params_value, 32))
            {
                BootBlockUniqueID = System.Text.Encoding.ASCII.GetString(params_value);
            }

        }


        /// <summary>
        /// Reads mode, type and position for each enabled rotary valve. Each of these reads is
        /// independent, so one failure does not stop the others. The buffer is shared between all
        /// reads.
        /// </summary>
        private void UpdateRotaryValveValue()
        {
            byte[] params_value = new byte[32];
            ushort itmp;
            int vtmp;

            
            if (RotaryValve1Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveMode_1, params_value, 2))
                {
                    vtmp = BitConverter.ToInt32(params_value, 0);
                    // A device mode of 3 is folded into 2, so RotaryValveMode_N never receives 3
                    // from this method.
                    if(vtmp == 3)
                        vtmp = 2;

                    RotaryValveMode_1 = vtmp;
                }
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveType_1, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    // The raw type code is passed by reference and replaced with the value from
                    // Driver.ConvertOptionToIndex before it is stored.
                    Driver.ConvertOptionToIndex(ref itmp);
                    RotaryValveType_1 = itmp;
                }
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValvePosition_1, params_value, 2))
                {
                    RotaryValvePosition_1 = BitConverter.ToInt32(params_value, 0);
                }

            }

            if (RotaryValve2Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveMode_2, params_value, 2))
                {
                    vtmp = BitConverter.ToInt32(params_value, 0);
                    if (vtmp == 3)
                        vtmp = 2;
                    RotaryValveMode_2 = vtmp;
                }
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveType_2, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    Driver.ConvertOptionToIndex(ref itmp);
                    RotaryValveType_2 = itmp;
                }
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValvePosition_2, params_value, 2))
                {
                    RotaryValvePosition_2 = BitConverter.ToInt32(params_value, 0);
                }
            }


            if (RotaryValve3Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveMode_3, params_value, 2))
                {
                    vtmp = BitConverter.ToInt32(params_value, 0);
                    if (vtmp == 3)
                        vtmp = 2;
                    RotaryValveMode_3 = vtmp;
                }
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValveType_3, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    Driver.ConvertOptionToIndex(ref itmp);
                    RotaryValveType_3 = itmp;
                }
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.RotaryValvePosition_3, params_value, 2))
                {
                    RotaryValvePosition_3 = BitConverter.ToInt32(params_value, 0);
                }
            }
            
        }

        /// <summary>
        /// For each pump enabled in configuration, it first sends the configured flow rate as a
        /// 4-byte float. It then reads back mode, flow rate, delivered volume and stroke
        /// percentage. The write runs before the reads, so the flow rate read back comes after the
        /// configured rate has been sent.
        /// </summary>
        private void UpdatePumpValue()
        {
            byte [] params_value = new byte[32];
            byte [] flow_rate = new byte[32];
            int itmp;
            float ftmp;

            // for pump 1
            if (Driver.Cfg.PumpEnabled(1))
            {
                ftmp = (float)Driver.Cfg.GetPumpFlowRate(1);
                flow_rate = BitConverter.GetBytes(ftmp);
                // The return value and 2-byte reply of the set command are not checked. The reads
                // below go ahead whatever the outcome.
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetPumpFlowRate_1, flow_rate, 4, params_value, 2);
    
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpMode_1, params_value, 2))
                {
                    // Mode and stroke percentage are 2-byte unsigned values, while flow rate and
                    // delivered volume are 4-byte floats. Each read asks for the matching length.
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    PumpMode_1 = itmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpFlowRate_1, params_value, 4))
                {
                    ftmp = BitConverter.ToSingle(params_value, 0);
                    PumpFlowRate_1 = ftmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpDeliverVolume_1, params_value, 4))
                {
                    ftmp = BitConverter.ToSingle(params_value, 0);
                    PumpDeliverVolume_1 = ftmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpPercentageStroke_1, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    PumpPercentageStroke_1 = itmp;
                }
            }

            // for pump 2
            if (Driver.Cfg.PumpEnabled(2))
            {
                ftmp = (float)Driver.Cfg.GetPumpFlowRate(2);
                flow_rate = BitConverter.GetBytes(ftmp);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetPumpFlowRate_2, flow_rate, 4, params_value, 2);
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpMode_2, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    PumpMode_2 = itmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpFlowRate_2, params_value, 4))
                {
                    ftmp = BitConverter.ToSingle(params_value, 0);
                    PumpFlowRate_2 = ftmp;
                }
                
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpDeliverVolume_2, params_value, 4))
                {
                    ftmp = BitConverter.ToSingle(params_value, 0);
                    PumpDeliverVolume_2 = ftmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.PumpPercentageStroke_2, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    PumpPercentageStroke_2 = itmp;
                }

            }
        }

        /// <summary>
        /// Reads the mode of each enabled TTL with its own command, one at a time. TTLn maps to
        /// index n - 1 of TTL(). Nothing is read when the IO board is disabled.
        /// </summary>
        private void UpdateTTLsMode()
        {
            byte[] params_value = new byte[32];
            
            ushort mode;

            if (IOBoardEnabled)
            {
                if (TTL1Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_1, params_value, 2))
                    {
                        mode   = BitConverter.ToUInt16(params_value, 0);
                        TTL(0).Mode = mode;
                    }
                }
                if (TTL2Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_2, params_value, 2))
                    {
                        mode = BitConverter.ToUInt16(params_value, 0);
                        TTL(1).Mode = mode;
                    }
                }
                if (TTL3Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_3, params_value, 2))
                    {
                        mode = BitConverter.ToUInt16(params_value, 0);
                        TTL(2).Mode = mode;
                    }
                }
                if (TTL4Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_4, params_value, 2))
                    {
                        mode = BitConverter.ToUInt16(params_value, 0);
                        TTL(3).Mode = mode;
                    }
                }
                if (TTL5Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_5, params_value, 2))
                    {
                        mode = BitConverter.ToUInt16(params_value, 0);
                        TTL(4).Mode = mode;
                    }
                }
                if (TTL6Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_6, params_value, 2))
                    {
                        mode = BitConverter.ToUInt16(params_value, 0);
                        TTL(5).Mode = mode;
                    }
                }

                if (TTL7Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_7, params_value, 2))
                    {
                        mode = BitConverter.ToUInt16(params_value, 0);
                        TTL(6).Mode = mode;
                    }
                }

                if (TTL8Enabled)
                {
                    if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.TTLMode_8, params_value, 2))
                    {
                        mode = BitConverter.ToUInt16(params_value, 0);
                        TTL(7).Mode = mode;
                    }
                }
                
            }
        }

        /// <summary>
        /// Writes the configured mode of each enabled TTL to the device. Each mode is looked up
        /// through Driver.Cfg.GetTTLMode for the matching TTLinput value. Only the first two bytes
        /// of the converted value are sent, and the reply is not checked.
        /// </summary>
        unsafe private void SetTTLsMode()
        {
            byte[] params_value = new byte[32];

            byte[] temp = new byte[32];

            if (IOBoardEnabled)
            {
                if (TTL1Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput1));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_1, temp, 2, params_value, 2);
                }
                if (TTL2Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput2));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_2, temp, 2, params_value, 2);
                }
                if (TTL3Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput3));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_3, temp, 2, params_value, 2);
                }
                if (TTL4Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput4));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_4, temp, 2, params_value, 2);
                }
                if (TTL5Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput5));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_5, temp, 2, params_value, 2);
                }
                if (TTL6Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput6));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_6, temp, 2, params_value, 2);
                }

                if (TTL7Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput7));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_7, temp, 2, params_value, 2);
                }

                if (TTL8Enabled)
                {
                    temp = BitConverter.GetBytes(Driver.Cfg.GetTTLMode(TTLinput8));
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetTTLMode_8, temp, 2, params_value, 2);
                }
            }
        }

        /// <summary>
        /// For each enabled flow sensor, it first reads the current flow rate. It then takes the
        /// low limit (index 1) and high limit (index 2) from configuration. Each limit is stored on
        /// Driver.Main and then sent to the device as a 4-byte float.
        /// </summary>
        unsafe private void SetFlowSensorLimit()
        {
            byte[] params_value = new byte[32];
            byte[] flow = new byte[32];
            float limit;
            if (FlowSensor1Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.FlowSensorFlowRate_1, params_value, 4))
                {
                    limit = BitConverter.ToSingle(params_value, 0);
                    FlowSensorFlowRate_1 = limit;
                }

                limit = (float) Driver.Cfg.FlowSensorLimit(1, 1);
                Driver.Main.FlowSensorLowLimit_1 = limit;
                flow = BitConverter.GetBytes(limit);
                // The value stored on Driver.Main comes from configuration, not from the device,
                // so it holds even if this send fails.
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetFlowSensorLowLimit_1, flow, 4, params_value, 2);

                limit = (float) Driver.Cfg.FlowSensorLimit(1, 2);
                Driver.Main.FlowSensorHighLimit_1 = limit;
                flow = BitConverter.GetBytes(limit);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetFlowSensorHighLimit_1, flow, 4, params_value, 2);

            }

            if (FlowSensor2Enabled)
            {
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.FlowSensorFlowRate_2, params_value, 4))
                {
                    limit = BitConverter.ToSingle(params_value, 0);
                    FlowSensorFlowRate_2 = limit;
                }

                limit = (float) Driver.Cfg.FlowSensorLimit(2, 1);
                Driver.Main.FlowSensorLowLimit_2 = limit;
                flow = BitConverter.GetBytes(limit);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetFlowSensorLowLimit_2, flow, 4, params_value, 2);

                limit = (float) Driver.Cfg.FlowSensorLimit(2, 2);
                Driver.Main.FlowSensorHighLimit_2 = limit;
                flow = BitConverter.GetBytes(limit);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetFlowSensorHighLimit_2, flow, 4, params_value, 2);

            } 
        }

        /// <summary>
        /// Initialises solenoid positions from the same 3-bit-per-solenoid group word that
        /// UpdateSolenoidGroupStatus reads. Here it uses bit 1 (mask 2) as Position instead of bit
        /// 0 as State. It then sends the device-control flag for solenoids 9 and 10 when they are
        /// present.
        /// </summary>
        unsafe private void UpdateSolenoidGroupValue()
        {
            byte[] params_value = new byte[32];
            byte[] set_value = new byte[32];
            uint valves_state;

            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SolenoidGroupState, params_value, 4))
            {
                valves_state = BitConverter.ToUInt32(params_value, 0);
                uint field_mask = 4;
                // Starting at 2 selects the middle bit of each 3-bit field, so for solenoid i the
                // mask is 2 << 3i. For i = 1 that is 16.
                uint state_mask = 2;
                for (int i = 0; i < 10; i++)
                {
                    if (((valves_state & field_mask) > 0) && m_SolenoidOption[i])
                    {
                        Solenoid(i).Position = (valves_state & state_mask) > 0 ? 1 : 0;
                    }

                    state_mask <<= 3;
                    field_mask <<= 3;
                }
            }

            // This step runs even if the group read failed. It is gated only on the option flags,
            // and the bool flag is sent as a 2-byte 1 or 0.
            if (m_SolenoidOption[(int)Driver.SolenoidCmdSet.Solenoid_9])
            {
                set_value = BitConverter.GetBytes((ushort)(Driver.Main.m_Solenoid9DeviceControl ? 1 : 0));
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.Solenoid9DeviceControl, set_value, 2, params_value, 2);
            }

            if (m_SolenoidOption[(int)Driver.SolenoidCmdSet.Solenoid_10])
            {
                set_value = BitConverter.GetBytes((ushort)(Driver.Main.m_Solenoid10DeviceControl ? 1 : 0));
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.Solenoid10DeviceControl, set_value, 2, params_value, 2);
            }
        }

        /// <summary>
        /// For the vessel heater and the vial cooler, each when enabled, it sends the configured
        /// temperature as a 4-byte float. It then reads back the mode (2 bytes) and the set point
        /// (4-byte float).
        /// </summary>
        private void UpdateTempValue()
        {
            byte[] params_value = new byte[32];
            byte[] tempValue = new byte[32];

            int itmp;
            float temp;


            // For vessal heater
            if (VesselHeaterEnabled)
            {
                temp = (float)Driver.Cfg.GetVesselHeaterTemp();
                tempValue = BitConverter.GetBytes(temp);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetVesselHeaterTemp, tempValue, 4, params_value, 2);

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.VesselHeaterMode, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    VesselHeaterMode = itmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.VesselHeaterSetPoint, params_value, 4))
                {
                    temp = BitConverter.ToSingle(params_value, 0);
                    VesselHeaterSetPoint = temp;
                }
            }

            // for vial cooler

            if (VialCoolerEnabled)
            {
                temp = (float)Driver.Cfg.GetVialCoolerTemp();
                tempValue = BitConverter.GetBytes(temp);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetVialCoolerTemp, tempValue, 4, params_value, 2);

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.VialCoolerMode, params_value, 2))
                {
                    itmp = BitConverter.ToUInt16(params_value, 0);
                    VialCoolerMode = itmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.VialCoolerSetPoint, params_value, 4))
                {
                    temp = BitConverter.ToSingle(params_value, 0);
                    VialCoolerSetPoint = temp;
                }
            }
        }

        /// <summary>
        /// Mixer 1 is driven by a 2-byte speed and mixer 2 by a 4-byte float voltage. Each
        /// configured value is sent before that mixer's mode and nominal value are read.
        /// </summary>
        unsafe private void UpdateMixerMotorValue()
        {
            byte[] params_value = new byte[32];
            byte[] setValue = new byte[32];
            ushort utmp;

            // For mixer 1, use Speed to control
            if (Mixermotor1Enabled)
            {
                utmp = Driver.Cfg.GetMixerMotorSpeed();
                setValue = BitConverter.GetBytes(utmp);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetMixerMotorSpeed, setValue, 2, params_value, 2);

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.MixerMotorMode_1, params_value, 2, 1))
                {
                    utmp = BitConverter.ToUInt16(params_value, 0);
                    MixerMotorMode_1 = utmp;
                }

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.MixerMotorNominal_1, params_value, 2, 1))
                {
                    utmp = BitConverter.ToUInt16(params_value, 0);
                    MixerMotorNominal_1 = utmp;
                } 
            }

            // For mixer 2, use DC volt to control
            if (Mixermotor2Enabled)
            {

                float rtmp = (float) Driver.Cfg.GetDCVoltCtrlLevel();
                setValue = BitConverter.GetBytes(rtmp);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetMixerMotorVoltage, setValue, 4, params_value, 2);

                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.MixerMotorMode_2, params_value, 2, 1))
                {
                    utmp = BitConverter.ToUInt16(params_value, 0);
                    MixerMotorMode_2 = utmp;
                }

                // Mixer 2's nominal value is read as a 4-byte float, unlike mixer 1's 2-byte
                // unsigned value.
                if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.MixerMotorNominal_2, params_value, 4, 1))
                {
                    rtmp = BitConverter.ToSingle(params_value, 0);
                    MixerMotorNominal_2 = rtmp;
                }
            }            
        }

        /// <summary>
        /// Moves the stream rotary valves to their starting positions, but only when m_MaxStreamPos
        /// exceeds 1. Valve 1 goes to 0; valve 2 goes to 7 above 8 streams, and valve 3 goes to 7
        /// above 14. For example, m_MaxStreamPos 10 resets valves 1 and 2 and leaves valve 3 alone.
        /// </summary>
        private void ResetStreamPosition()
        {
            byte[] params_value = new byte[32];
            byte[] _newValue = new byte[32];
            ushort _zero = 0;
            ushort _seven = 7;

            if (m_MaxStreamPos > 1)
            {
                _newValue = BitConverter.GetBytes(_zero);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetRotaryValvePosition_1, _newValue, 2, params_value, 2);
                // The buffer is switched to 7 after valve 1 is sent, so both later sends use 7.
                _newValue = BitConverter.GetBytes(_seven);

                if (m_MaxStreamPos > 8)
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetRotaryValvePosition_2, _newValue, 2, params_value, 2);

                if (m_MaxStreamPos > 14)
                    Driver.Comm.SendGetCmd((ushort)Driver.IDSets.SetRotaryValvePosition_3, _newValue, 2, params_value, 2);

            }
        }

        /// <summary>
        /// Decodes the LED word, which holds 2 bits per LED for six LEDs, starting at bit 4. LED1
        /// uses bits 4-5, LED2 bits 6-7, and so on up to LED6 at bits 14-15. Each 2-bit value goes
        /// to the status property unchanged, and as a 0/1 "on" flag to the position property and
        /// the OPC status entry.
        /// </summary>
        private void UpdateLEDStatus()
        {

            byte[] params_value = new byte[32];

            int temp;

            if (Driver.Comm.SendGetCmd((ushort)Driver.IDSets.GetLEDState, params_value, 4))
            {
                uint value = BitConverter.ToUInt32(params_value, 0);
                // The first shift drops the low four bits, so that the first mask then reads LED1.
                // For example, a word of 0x0030 gives LED1 status 3 and position 1.
                value >>= 4;
                uint bit_mask = 3;
                temp = (int)(value & bit_mask);
                m_LED1StatusProperty.Update(temp);
                m_LED1PositionProperty.Update(temp > 0 ? 1 : 0);
                m_OPCLEDStatusProperty[(int)Driver.LEDIndex.LED_1].Update(temp > 0 ? 1 : 0);

                value >>= 2;
                temp = (int)(value & bit_mask);
                m_LED2StatusProperty.Update(temp);
                m_LED2PositionProperty.Update(temp > 0 ? 1 : 0);
                m_OPCLEDStatusProperty[(int)Driver.LEDIndex.LED_2].Update(temp > 0 ? 1 : 0);

                value >>= 2;
                temp = (int)(value & bit_mask);
                m_LED3StatusProperty.Update(temp);
                m_LED3PositionProperty.Update(temp > 0 ? 1 : 0);
                m_OPCLEDStatusProperty[(int)Driver.LEDIndex.LED_3].Update(temp > 0 ? 1 : 0);

                value >>= 2;
                temp = (int)(value & bit_mask);
                m_LED4StatusProperty.Update(temp);
                m_LED4PositionProperty.Update(temp > 0 ? 1 : 0);
                m_OPCLEDStatusProperty[(int)Driver.LEDIndex.LED_4].Update(temp > 0 ? 1 : 0);

                value >>= 2;
                temp = (int)(value & bit_mask);
                m_LED5StatusProperty.Update(temp);
                m_LED5PositionProperty.Update(temp > 0 ? 1 : 0);
                m_OPCLEDStatusProperty[(int)Driver.LEDIndex.LED_5].Update(temp > 0 ? 1 : 0);

                value >>= 2;
                temp = (int)(value & bit_mask);
                m_LED6StatusProperty.Update(temp);
                m_LED6PositionProperty.Update(temp > 0 ? 1 : 0);
                m_OPCLEDStatusProperty[(int)Driver.LEDIndex.LED_6].Update(temp > 0 ? 1 : 0);
            }
        }

        /// <summary>
        /// Sends one calibration slot of m_CalibrationData[offset] as an 8-byte payload: a 4-byte
        /// float value followed by a 4-byte date. Type 0 selects the current slot and 1 the
        /// previous slot; any other value selects the factory slot. Both fields are laid out in the
        /// byte order BitConverter uses.
        /// </summary>
        private void SetCalibrationData(ushort cmdID, int offset, int type)
        {
            byte[] params_value = new byte[32];
            byte[] temp = new byte[32];
            byte[] set_value = new byte[32];
            float value;
            uint date;
            

            if (type == 0)
            {
                value  = m_CalibrationData[offset].m_CurValue;
                date = m_CalibrationData[offset].m_CurDate;
            }
            else if (1 == type)
            {
                value = m_CalibrationData[offset].m_PrevValue;
                date = m_CalibrationData[offset].m_PrevDate;
            }
            else
            {
                value = m_CalibrationData[offset].m_FacValue;
                date = m_CalibrationData[offset].m_FacDate;
            }

            temp = BitConverter.GetBytes(value);
            // Only the first eight bytes of set_value are filled, and only those eight are sent.
            for (int i = 0; i<4; i++ )
                set_value[i] = temp[i];

            temp = BitConverter.GetBytes(date);
            for (int i = 0; i < 4; i++)
                set_value[4+i] = temp[i];

            Driver.Comm.SendGetCmd(cmdID, set_value, 8, params_value, 2);
        }

        private void SetAnalogInputSenseControl()
        {
            //AnalogInput: For mixer only now
            if (Mixermotor1Enabled)
            {
                byte[] params_value = new byte[32];
                byte[] temp = new byte[32];
                ushort senseControl;
                if (Driver.Cfg.GetMixerMotorSenseControl())
                    senseControl = 1;
                else
                    senseControl = 0;

		        temp = BitConverter.GetBytes(senseControl);
                Driver.Comm.SendGetCmd((ushort)Driver.IDSets.MixerMotorSenseControl, temp, 2, params_value, 2);
            }
        }

        /// <summary>
        /// Runs the one-time start-up sequence. It first reads the hardware option string, then
        /// resets the stream valves and reads versions and the serial number. It then pushes mixer,
        /// temperature, pump, flow, solenoid, TTL and sense-control settings and reads values back,
        /// and loads calibration data last.
        /// </summary>
        internal void InitModuleVariables()
        {
            // set known module configurations.
            m_OptionString = Driver.ReadHardwareOption(Driver.Comm);

            ResetStreamPosition();

            UpdateDeviceVersion();

            UpdateSerialNumber();

            UpdateMixerMotorValue();

            UpdateTempValue();

            UpdatePumpValue();

            UpdateRotaryValveValue();

            SetFlowSensorLimit();

            UpdateSolenoidGroupValue();

            // TTL modes are written before they are read, so UpdateTTLsMode sees the configured
            // modes rather than earlier device state.
            SetTTLsMode();

            UpdateTTLsMode();

            UpdateLEDStatus();

            SetAnalogInputSenseControl();

            InitCalibrationData();

        }

        /// <summary>
        /// Records a new calibration value as the current entry, rotates the old current entry into
        /// the previous slot, and sends all three slots to the device. Offsets at or beyond
        /// UPDATE_OPC_COUNT are ignored entirely.
        /// </summary>
        private void UpdateWellnessData(ushort cmdSetCurID, ushort cmdSetPrevID, ushort cmdSetFacID, int offset, float newValue, uint newCurrentDate)
        {
            if (offset < (int)Driver.CALIBRATION_ENUM.UPDATE_OPC_COUNT)
            {
                // A previous date of 0 means the slot has never been filled, so the new value
                // seeds it. Otherwise the old current entry moves into the previous slot. This
                // must happen before the current entry is overwritten below.
                if (0 == m_CalibrationData[offset].m_PrevDate)
                {
                    m_CalibrationData[offset].m_PrevValue = newValue;
                    m_CalibrationData[offset].m_PrevDate = newCurrentDate;
                }
                else
                {
                    m_CalibrationData[offset].m_PrevValue = m_CalibrationData[offset].m_CurValue;
                    m_CalibrationData[offset].m_PrevDate = m_CalibrationData[offset].m_CurDate;
                }
                SetCalibrationData(cmdSetPrevID, offset, 1);

                // The factory slot is filled only the first time, when its date is still 0, but it
                // is sent on every call. For example, with current 5.0 and a previous slot already
                // filled, a new 6.0 leaves previous at 5.0, current at 6.0 and factory unchanged.
                if (0 == m_CalibrationData[offset].m_FacDate)
                {
                    m_CalibrationData[offset].m_FacValue = newValue;
                    m_CalibrationData[offset].m_FacDate = newCurrentDate;
                }
                SetCalibrationData(cmdSetFacID, offset, 2);

                m_CalibrationData[offset].m_CurValue = newValue;
                m_CalibrationData[offset].m_CurDate = newCurrentDate;
                SetCalibrationData(cmdSetCurID, offset, 0);
            }

        }
    }
}
