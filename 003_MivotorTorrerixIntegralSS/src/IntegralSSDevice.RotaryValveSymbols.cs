/*
 * Builds the symbol tree for up to three rotary valves, one struct per valve whose enable flag is
 * set. Three integer types are made once and shared: an eight-value position range, a valve-type
 * enumeration and a mode enumeration. Each enabled valve then gets its own two-value position
 * type, passed to AddRotaryValveSymbol by reference, followed by Mode, ValveType, SetPosition and
 * ActualPosition properties. The valve's style field decides whether the two position properties
 * use the two-value or the eight-value type, and it is also stored as the ValveType value. Mode
 * and SetPosition send writes through the shared OnSetPropertyRotary and
 * OnPreflightSetPropertyRotary handlers.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;

#pragma warning disable 169

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {
        #region Helper Functions

        #region Rotary Valves

        /// <summary>
        /// Needs m_DDK and m_CmDevice to be in place, because every type and struct comes from
        /// them. The three valve blocks are the same except for their field set and the number 1, 2
        /// or 3 used in the struct name and description.
        /// </summary>
        private void CreateRotaryValveSymbols()
        {
            // Covers 1 to 8 with a named value for each step, so each position shows by its
            // number. It is created once and shared by the SetPosition and ActualPosition of every
            // multi-position valve.
            ITypeInt TypePosInt9 = m_DDK.CreateInt(1, 8);
            TypePosInt9.AddNamedValue("1", 1);
            TypePosInt9.AddNamedValue("2", 2);
            TypePosInt9.AddNamedValue("3", 3);
            TypePosInt9.AddNamedValue("4", 4);
            TypePosInt9.AddNamedValue("5", 5);
            TypePosInt9.AddNamedValue("6", 6);
            TypePosInt9.AddNamedValue("7", 7);
            TypePosInt9.AddNamedValue("8", 8);

            // Values 0 to 4 match the style fields: 0, 1 and 3 are the two-position kinds and 2
            // and 4 are the multi-position kinds. The style checks further down rely on this
            // mapping.
            ITypeInt TypeValveType = m_DDK.CreateInt(0, 4);
            TypeValveType.AddNamedValue("Rheodyne_10port_2position", 0);
            TypeValveType.AddNamedValue("Rheodyne_6port_2position", 1);
            TypeValveType.AddNamedValue("Rheodyne_multiple_8position", 2);
            TypeValveType.AddNamedValue("Valco_RS232_2position", 3);
            TypeValveType.AddNamedValue("Valco_RS232_multiple_position", 4);

            // Only 1 and 2 are in range, so this type does not accept 0. Every valve's Mode starts
            // at 2, the BCD entry.
            ITypeInt TypeMode = m_DDK.CreateInt(1, 2);
            TypeMode.AddNamedValue("LevelLogic", 1);
            TypeMode.AddNamedValue("BCD", 2);

            // A disabled valve gets no struct, and this method leaves its m_RotaryValve1 property
            // fields untouched.
            if (RotaryValve1Enabled)
            {
                // Created inside the block rather than shared, so whatever AddRotaryValveSymbol
                // does to it through the ref parameter for this valve's style stays with this
                // valve.
                ITypeInt TypePosInt2 = m_DDK.CreateInt(0, 1);
                AddRotaryValveSymbol(m_RotaryValve1Style, ref TypePosInt2);

                // The resource string is a format pattern, and the valve number 1 fills its
                // placeholder to give the struct's description.
                var deviceDescription =
                    string.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve, 1);

                // Create the RV structs.
                m_RotaryValve1_Struct = m_CmDevice.CreateStruct("RotaryValve_1", deviceDescription);

                m_RotaryValve1ModeProperty = m_RotaryValve1_Struct.CreateProperty("Mode",
                    Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve_Mode, TypeMode);
                // Mode adds the SystemSetting and All audit flags to Session. The other three
                // properties use Session and Instrument instead.
                m_RotaryValve1ModeProperty.AuditLevel = AuditLevel.Session | AuditLevel.All | AuditLevel.SystemSetting;
                m_RotaryValve1ModeProperty.Update(2);
                // Both handlers are shared by Mode and SetPosition across all three valves, so
                // they must tell calls apart by the property passed to them.
                m_RotaryValve1ModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyRotary);
                m_RotaryValve1ModeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyRotary);

                // No set or preflight handler is attached to ValveType here; its value comes only
                // from the style field through Update.
                m_RotaryValve1TypeProperty = m_RotaryValve1_Struct.CreateProperty("ValveType",
                    Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve_Type, TypeValveType);
                m_RotaryValve1TypeProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                // Stores the raw style number, so a style of 2 appears as the third named entry of
                // TypeValveType.
                m_RotaryValve1TypeProperty.Update(m_RotaryValve1Style);

                // Styles 0, 1 and 3 take the 0 to 1 range. Any other value, including 2, 4 or one
                // outside TypeValveType, falls through to the eight-position type.
                if ((0 == m_RotaryValve1Style) || (1 == m_RotaryValve1Style) || (3 == m_RotaryValve1Style))
                {
                    m_RotaryValve1PositionProperty = m_RotaryValve1_Struct.CreateProperty("SetPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_SetRotaryValve, TypePosInt2);
                }
                else
                {
                    m_RotaryValve1PositionProperty = m_RotaryValve1_Struct.CreateProperty("SetPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_SetRotaryValve, TypePosInt9);
                }
                m_RotaryValve1PositionProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                // The requested position starts at 1, which is valid in both the 0 to 1 range and
                // the 1 to 8 range.
                m_RotaryValve1PositionProperty.Update(1);
                m_RotaryValve1PositionProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyRotary);
                m_RotaryValve1PositionProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyRotary);

                // Repeats the style test used for SetPosition so both position properties get the
                // same type. Changing one test without the other would give the requested and
                // actual positions different ranges.
                if ((0 == m_RotaryValve1Style) || (1 == m_RotaryValve1Style) || (3 == m_RotaryValve1Style))
                {
                    m_RotaryValve1ActualPositionProperty = m_RotaryValve1_Struct.CreateProperty("ActualPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_ActualRotaryValve, TypePosInt2);
                }
                else
                {
                    m_RotaryValve1ActualPositionProperty = m_RotaryValve1_Struct.CreateProperty("ActualPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_ActualRotaryValve, TypePosInt9);
                }
                m_RotaryValve1ActualPositionProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                // No set handlers are attached here, so writes to ActualPosition never reach the
                // shared rotary handlers.
                m_RotaryValve1ActualPositionProperty.Update(0);

                // Reading the RotaryValve_1 struct itself returns ActualPosition, and writing to
                // it goes to SetPosition. Both properties already exist at this point, which these
                // assignments depend on.
                m_RotaryValve1_Struct.DefaultGetProperty = m_RotaryValve1ActualPositionProperty;
                m_RotaryValve1_Struct.DefaultSetProperty = m_RotaryValve1PositionProperty;
                
            }

            // Repeats the valve 1 sequence with the m_RotaryValve2 fields and the number 2 in the
            // name and description.
            if (RotaryValve2Enabled)
            {
                ITypeInt TypePosInt2 = m_DDK.CreateInt(0, 1);
                AddRotaryValveSymbol(m_RotaryValve2Style, ref TypePosInt2);

                var deviceDescription =
                    string.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve, 2);

                // Create the RV structs.
                m_RotaryValve2_Struct = m_CmDevice.CreateStruct("RotaryValve_2", deviceDescription);

                m_RotaryValve2ModeProperty = m_RotaryValve2_Struct.CreateProperty("Mode",
                    Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve_Mode, TypeMode);
                m_RotaryValve2ModeProperty.AuditLevel = AuditLevel.Session | AuditLevel.All | AuditLevel.SystemSetting;
                m_RotaryValve2ModeProperty.Update(2);
                m_RotaryValve2ModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyRotary);
                m_RotaryValve2ModeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyRotary);

                m_RotaryValve2TypeProperty = m_RotaryValve2_Struct.CreateProperty("ValveType",
                    Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve_Type, TypeValveType);
                m_RotaryValve2TypeProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                m_RotaryValve2TypeProperty.Update(m_RotaryValve2Style);

                if ((0 == m_RotaryValve2Style) || (1 == m_RotaryValve2Style) || (3 == m_RotaryValve2Style))
                {
                    m_RotaryValve2PositionProperty = m_RotaryValve2_Struct.CreateProperty("SetPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_SetRotaryValve, TypePosInt2);
                }
                else
                {
                    m_RotaryValve2PositionProperty = m_RotaryValve2_Struct.CreateProperty("SetPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_SetRotaryValve, TypePosInt9);
                }
                m_RotaryValve2PositionProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                m_RotaryValve2PositionProperty.Update(1);
                m_RotaryValve2PositionProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyRotary);
                m_RotaryValve2PositionProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyRotary);

                if ((0 == m_RotaryValve2Style) || (1 == m_RotaryValve2Style) || (3 == m_RotaryValve2Style))
                {
                    m_RotaryValve2ActualPositionProperty = m_RotaryValve2_Struct.CreateProperty("ActualPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_ActualRotaryValve, TypePosInt2);
                }
                else
                {
                    m_RotaryValve2ActualPositionProperty = m_RotaryValve2_Struct.CreateProperty("ActualPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_ActualRotaryValve, TypePosInt9);
                }
                m_RotaryValve2ActualPositionProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                m_RotaryValve2ActualPositionProperty.Update(0);

                m_RotaryValve2_Struct.DefaultGetProperty = m_RotaryValve2ActualPositionProperty;
                m_RotaryValve2_Struct.DefaultSetProperty = m_RotaryValve2PositionProperty;

            }

            // Repeats the same sequence for the third valve, using m_RotaryValve3Style for both
            // position-type choices.
            if (RotaryValve3Enabled)
            {
                ITypeInt TypePosInt2 = m_DDK.CreateInt(0, 1);
                AddRotaryValveSymbol(m_RotaryValve3Style, ref TypePosInt2);

                var deviceDescription =
                    string.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve, 3);

                // Create the RV structs.
                m_RotaryValve3_Struct = m_CmDevice.CreateStruct("RotaryValve_3", deviceDescription);

                m_RotaryValve3ModeProperty = m_RotaryValve3_Struct.CreateProperty("Mode",
                    Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve_Mode, TypeMode);
                m_RotaryValve3ModeProperty.AuditLevel = AuditLevel.Session | AuditLevel.All | AuditLevel.SystemSetting;
                m_RotaryValve3ModeProperty.Update(2);
                m_RotaryValve3ModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyRotary);
                m_RotaryValve3ModeProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyRotary);

                m_RotaryValve3TypeProperty = m_RotaryValve3_Struct.CreateProperty("ValveType",
                    Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_RotaryValve_Type, TypeValveType);
                m_RotaryValve3TypeProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                m_RotaryValve3TypeProperty.Update(m_RotaryValve3Style);

                if ((0 == m_RotaryValve3Style) || (1 == m_RotaryValve3Style) || (3 == m_RotaryValve3Style))
                {
                    m_RotaryValve3PositionProperty = m_RotaryValve3_Struct.CreateProperty("SetPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_SetRotaryValve, TypePosInt2);
                }
                else
                {
                    m_RotaryValve3PositionProperty = m_RotaryValve3_Struct.CreateProperty("SetPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_SetRotaryValve, TypePosInt9);
                }
                m_RotaryValve3PositionProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                m_RotaryValve3PositionProperty.Update(1);
                m_RotaryValve3PositionProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPropertyRotary);
                m_RotaryValve3PositionProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropertyRotary);

                if ((0 == m_RotaryValve3Style) || (1 == m_RotaryValve3Style) || (3 == m_RotaryValve3Style))
                {
                    m_RotaryValve3ActualPositionProperty = m_RotaryValve3_Struct.CreateProperty("ActualPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_ActualRotaryValve, TypePosInt2);
                }
                else
                {
                    m_RotaryValve3ActualPositionProperty = m_RotaryValve3_Struct.CreateProperty("ActualPosition",
                        Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_ActualRotaryValve, TypePosInt9);
                }
                m_RotaryValve3ActualPositionProperty.AuditLevel = AuditLevel.Session | AuditLevel.Instrument;
                m_RotaryValve3ActualPositionProperty.Update(0);

                // As with the other valves, reading or writing RotaryValve_3 itself maps to its
                // actual and requested positions.
                m_RotaryValve3_Struct.DefaultGetProperty = m_RotaryValve3ActualPositionProperty;
                m_RotaryValve3_Struct.DefaultSetProperty = m_RotaryValve3PositionProperty;
                
            }
        }
        #endregion Rotary Valves

        #endregion
    }
}
