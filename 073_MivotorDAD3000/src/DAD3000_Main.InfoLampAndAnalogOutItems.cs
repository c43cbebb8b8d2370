/*
 * Registers the detector's Chromeleon symbol-table properties: device and service information,
 * controls for the visible and UV lamps, and settings for the two analog outputs. Each method
 * builds a typed descriptor through DDK, creates a property on Device, sets its audit level and,
 * for settable items, attaches set handlers. Descriptors are integer ranges with optional named
 * values, fixed-length strings, or doubles with a list of legal values. Lamp and analog-output
 * items are hidden from the symbol table when Driver.Cfg reports the matching hardware as not
 * configured, so Driver.Cfg must be usable before these methods run. Every created property is
 * stored in an m_prop_ field of the partial class.
 */
using Mivotor.Torrerix.Symbols;					// Chromeleon symbol table interface
using Mivotor.Torrerix.Acquisition.Common;			// Chromeleon DDK interface
using Mivotor.DAD3000.Properties;
using Mivotor.Torrerix.CmUsbTcpCommImp;							        // USB communication
using CmHelpers;

namespace Mivotor.DAD3000
{
	partial class DAD3000_Main
	{

		/// <summary>
		/// Creates the read-only information and service properties; this method attaches no
		/// OnSetProperty handler to any of them. String descriptors fix a maximum length per item,
		/// for example 17 for most serial numbers, 13 for the flow cell numbers and 256 for the
		/// last error text.
		/// </summary>
		internal void CreateInfoItems()
		{
			// Only used below, to get the unit name for the SystemRTC seconds value.
			UnitConversion uc = new UnitConversion();

		    // Ready is created through StandardPropertyID.Ready, so the DDK handles it as the
		    // device's standard ready flag. Its 0 to 1 range maps to NotReady and Ready.
		    var tiReady = DDK.CreateInt(0, 1);
            tiReady.AddNamedValue("NotReady", 0);	// ready flag
		    tiReady.AddNamedValue("Ready", 1);
            m_prop_ready = Device.CreateStandardProperty(StandardPropertyID.Ready, tiReady);


            // The firmware version string holds up to 12 characters; the FPGA version string below
            // holds up to 6.
            var tsFWVersion = DDK.CreateString(12);
			m_prop_FWVersion = Device.CreateProperty("FirmwareVersion", Resources.hidFirmwareVersion, tsFWVersion);
			m_prop_FWVersion.AuditLevel = AuditLevel.Driver;

            var tsFPGAVersion = DDK.CreateString(6);
            m_prop_FPGAVersion = Device.CreateProperty("FPGAVersion", Resources.hidFPGAVersion, tsFPGAVersion);
            m_prop_FPGAVersion.AuditLevel = AuditLevel.Driver;

            var tsSerialNo = DDK.CreateString(17);
            // The serial number is a standard DDK property and is audited at Instrument level,
            // while the mainboard, flow cell and optics serials use Driver level.
            m_prop_Serial = Device.CreateStandardProperty(StandardPropertyID.SerialNo, tsSerialNo);
            m_prop_Serial.AuditLevel = AuditLevel.Instrument;

            var tsMFGSN= DDK.CreateString(17);
            // The manufacturing serial number is audited at Regulatory level.
            m_prop_MfgSN = Device.CreateProperty("MfgSN", Resources.hidMfgSN, tsMFGSN);
			m_prop_MfgSN.AuditLevel = AuditLevel.Regulatory;


            var tsSerialNo_Mainboard = DDK.CreateString(17);
            m_prop_SerialNo_Mainboard = Device.CreateProperty("SerialNo_Mainboard", Resources.hidSerialNo_Mainboard, tsSerialNo_Mainboard);
            m_prop_SerialNo_Mainboard.AuditLevel = AuditLevel.Driver;

            var tsSerialNo_FlowCell = DDK.CreateString(13);
            m_prop_SerialNo_FlowCell = Device.CreateProperty("SerialNo_Flowcell", Resources.hidSerialNo_Flowcell, tsSerialNo_FlowCell);
            m_prop_SerialNo_FlowCell.AuditLevel = AuditLevel.Driver;

            var tsProductNumber_FlowCell = DDK.CreateString(13);
            m_prop_ProductNumber_FlowCell = Device.CreateProperty("ProductNumber_Flowcell", Resources.hidProductNumber_Flowcell, tsProductNumber_FlowCell);
            m_prop_ProductNumber_FlowCell.AuditLevel = AuditLevel.Driver;

            var tsType_FlowCell = DDK.CreateString(26);
            m_prop_Type_Flowcell = Device.CreateProperty("Type_Flowcell", Resources.hidType_Flowcell, tsType_FlowCell);
            m_prop_Type_Flowcell.AuditLevel = AuditLevel.Driver;

            var tsWettedMaterial_FlowCell = DDK.CreateString(9);
            m_prop_WettedMaterial_Flowcell = Device.CreateProperty("WettedMaterial_Flowcell", Resources.hidWettedMaterial_Flowcell, tsWettedMaterial_FlowCell);
            m_prop_WettedMaterial_Flowcell.AuditLevel = AuditLevel.Driver;


            // Array type of the optics, with the values 0 to 3 named A, B, N and W. It is audited
            // at Regulatory level.
            var tiOptics = DDK.CreateInt(0, 3);
            tiOptics.AddNamedValue("A", 0);
            tiOptics.AddNamedValue("B", 1);
            tiOptics.AddNamedValue("N", 2);
            tiOptics.AddNamedValue("W", 3);
            m_prop_Optics_ArrayType = Device.CreateProperty("ArrayType_Optics", Resources.hidHardwareRevision_Optics, tiOptics);
			m_prop_Optics_ArrayType.AuditLevel = AuditLevel.Regulatory;


            // The optics hardware revision accepts 0 to 255. The device hardware revision further
            // below accepts only 0 to 7.
            var ti = DDK.CreateInt(0, 255);
			m_prop_Optics_HardwareRevision = Device.CreateProperty("HardwareRevision_Optics", Resources.hidHardwareRevision_Optics, ti);
			m_prop_Optics_HardwareRevision.AuditLevel = AuditLevel.Driver;

			var ts = DDK.CreateString(18);
			m_prop_SerialNo_Optics = Device.CreateProperty("SerialNo_Optics", Resources.hidSerialNo_Optics, ts);
			m_prop_SerialNo_Optics.AuditLevel = AuditLevel.Driver;

			var hardwareRevisionType = DDK.CreateInt(0, 7);
			m_prop_HardwareRevision = Device.CreateProperty("HardwareRevision", Resources.hidHardwareRevision, hardwareRevisionType);
			m_prop_HardwareRevision.AuditLevel = AuditLevel.Driver;

            // Last error text and last error code (0 to 255) are both audited at Regulatory level,
            // so each change is recorded at that level.
            var tsErrorText = DDK.CreateString(256);
            m_prop_LastErrorText = Device.CreateProperty("LastErrorText", Resources.hidLastErrorText, tsErrorText);
            m_prop_LastErrorText.AuditLevel = AuditLevel.Regulatory;

            var tiErrorCode = DDK.CreateInt(0, 255);
            m_prop_LastErrorCode = Device.CreateProperty("LastErrorCode", Resources.hidLastErrorCode, tiErrorCode);
            m_prop_LastErrorCode.AuditLevel = AuditLevel.Regulatory;


            // Door state, with 0 as Closed and 1 as Open. No AuditLevel is set for it here, so it
            // keeps the property's default.
            var tiDoor = DDK.CreateInt(0, 1);
            tiDoor.AddNamedValue("Closed", 0);
            tiDoor.AddNamedValue("Open", 1);
            m_prop_Door = Device.CreateProperty("Door", Resources.hidDoor, tiDoor);

            // System clock value, shown with the seconds unit name from UnitConversion.
            var tiSystemRTC = DDK.CreateInt(0, 0);
            tiSystemRTC.Unit = uc.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Seconds);
            m_prop_SystemRTC = Device.CreateProperty("SystemRTC", Resources.hidSystemRTC, tiSystemRTC);
            m_prop_SystemRTC.AuditLevel = AuditLevel.Regulatory;

            var tiCellChangeCount = DDK.CreateInt(0, 0);
            m_prop_CellChangeCount = Device.CreateProperty("CellChangeCount", Resources.hidCellChangeCount, tiCellChangeCount);
            m_prop_CellChangeCount.AuditLevel = AuditLevel.Instrument;

            // The slit change counter is audited at Driver level and appears in the symbol table
            // only when Driver.Cfg.IsRS() returns true.
            var tiSlitChangeCount = DDK.CreateInt(0, 0);
            m_prop_SlitChangeCount = Device.CreateProperty("SlitChangeCount", Resources.hidSlitChangeCount, tiSlitChangeCount);
            m_prop_SlitChangeCount.AuditLevel = AuditLevel.Driver;
            m_prop_SlitChangeCount.ExcludeFromSymbolTable = !Driver.Cfg.IsRS();   //ExcludeFromSymbolTable

            // This one descriptor is passed to all fifteen intensity properties that follow: eight
            // ChannelIntensity items and seven ListIntensity items (190, 230, 300, 400, 500, 600
            // and 800). All of them share the hidServiceCode help text and Regulatory auditing.
            var tiChanTypes = DDK.CreateInt(0, 0);

            m_prop_ChannelIntensity1 = Device.CreateProperty("ChannelIntensity1", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity1.AuditLevel = AuditLevel.Regulatory;
            m_prop_ChannelIntensity2 = Device.CreateProperty("ChannelIntensity2", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity2.AuditLevel = AuditLevel.Regulatory;
            m_prop_ChannelIntensity3 = Device.CreateProperty("ChannelIntensity3", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity3.AuditLevel = AuditLevel.Regulatory;
            m_prop_ChannelIntensity4 = Device.CreateProperty("ChannelIntensity4", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity4.AuditLevel = AuditLevel.Regulatory;
            m_prop_ChannelIntensity5 = Device.CreateProperty("ChannelIntensity5", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity5.AuditLevel = AuditLevel.Regulatory;
            m_prop_ChannelIntensity6 = Device.CreateProperty("ChannelIntensity6", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity6.AuditLevel = AuditLevel.Regulatory;
            m_prop_ChannelIntensity7 = Device.CreateProperty("ChannelIntensity7", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity7.AuditLevel = AuditLevel.Regulatory;
            m_prop_ChannelIntensity8 = Device.CreateProperty("ChannelIntensity8", Resources.hidServiceCode, tiChanTypes);
            m_prop_ChannelIntensity8.AuditLevel = AuditLevel.Regulatory;
            m_prop_ListIntensity190 = Device.CreateProperty("ListIntensity190", Resources.hidServiceCode, tiChanTypes);
            m_prop_ListIntensity190.AuditLevel = AuditLevel.Regulatory;
            m_prop_ListIntensity230 = Device.CreateProperty("ListIntensity230", Resources.hidServiceCode, tiChanTypes);
            m_prop_ListIntensity230.AuditLevel = AuditLevel.Regulatory;
            m_prop_ListIntensity300 = Device.CreateProperty("ListIntensity300", Resources.hidServiceCode, tiChanTypes);
            m_prop_ListIntensity300.AuditLevel = AuditLevel.Regulatory;
            m_prop_ListIntensity400 = Device.CreateProperty("ListIntensity400", Resources.hidServiceCode, tiChanTypes);
            m_prop_ListIntensity400.AuditLevel = AuditLevel.Regulatory;
            m_prop_ListIntensity500 = Device.CreateProperty("ListIntensity500", Resources.hidServiceCode, tiChanTypes);
            m_prop_ListIntensity500.AuditLevel = AuditLevel.Regulatory;
            m_prop_ListIntensity600 = Device.CreateProperty("ListIntensity600", Resources.hidServiceCode, tiChanTypes);
            m_prop_ListIntensity600.AuditLevel = AuditLevel.Regulatory;
            m_prop_ListIntensity800 = Device.CreateProperty("ListIntensity800", Resources.hidServiceCode, tiChanTypes);
            m_prop_ListIntensity800.AuditLevel = AuditLevel.Regulatory;
        }

        /// <summary>
        /// Creates the six visible-lamp properties. Each is hidden when
        /// Driver.Cfg.IsVISLampConfigured() returns false, so a detector without that lamp hides
        /// the whole group at once.
        /// </summary>
        internal void CreateVisLampItems()
        {
            var tsVisWarmUp = DDK.CreateString(17);
            // The field named m_prop_VIS_PrepTime holds the lamp's first-usage time, as a string
            // of up to 17 characters.
            m_prop_VIS_PrepTime = Device.CreateProperty("VisLamp_FirstUsageTime", Resources.hidVisLamp_FirstUsageTime, tsVisWarmUp);
            m_prop_VIS_PrepTime.AuditLevel = AuditLevel.Regulatory;
            m_prop_VIS_PrepTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // The manufacturer string allows up to 33 characters; serial and product number allow
            // 17 each.
            var tsVisManufacturer = DDK.CreateString(33);
            m_prop_VIS_Manufacturer = Device.CreateProperty("VisLamp_Manufacturer", Resources.hidVisLamp_Manufacturer, tsVisManufacturer);
            m_prop_VIS_Manufacturer.AuditLevel = AuditLevel.Regulatory;
            m_prop_VIS_Manufacturer.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            var tsVisSN = DDK.CreateString(17);
            m_prop_VIS_SN = Device.CreateProperty("VisLamp_SerialNo", Resources.hidVisLamp_SerialNo, tsVisSN);
            m_prop_VIS_SN.AuditLevel = AuditLevel.Driver;
            m_prop_VIS_SN.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            var tsVisPN = DDK.CreateString(17);
            m_prop_VIS_PN = Device.CreateProperty("VisLamp_ProductNumber", Resources.hidVisLamp_ProductNumber, tsVisPN);
            m_prop_VIS_PN.AuditLevel = AuditLevel.Driver;
            m_prop_VIS_PN.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // Lamp state descriptor with four named states: Error -2, Ignition -1, Off 0, On 1.
            var tiLp = DDK.CreateInt(0, 1);
            tiLp.AddNamedValue("Error", -2);
            tiLp.AddNamedValue("Ignition", -1);
            tiLp.AddNamedValue("Off", 0);
            tiLp.AddNamedValue("On", 1);
            // Lamp on/off writes go through two handlers. On_PreflightSetVISLamp runs when the set
            // is checked in preflight, and On_SetVISLamp runs when the value is actually set.
            m_prop_VISLamp = Device.CreateProperty("Visible_Lamp", Resources.hidVisible_Lamp, tiLp);
            m_prop_VISLamp.OnSetProperty += On_SetVISLamp;
            m_prop_VISLamp.OnPreflightSetProperty += On_PreflightSetVISLamp;
            m_prop_VISLamp.ImmediateNotReady = true;
            m_prop_VISLamp.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // Auto-activation switch, 0 Off and 1 On, audited at Instrument level. Its
            // On_VISAutoOn handler is attached through the IProperty interface.
            var tiVISAutoOn = DDK.CreateInt(0, 1);
            tiVISAutoOn.AddNamedValue("Off", 0);
            tiVISAutoOn.AddNamedValue("On", 1);
            m_prop_VISAutoOn = Device.CreateProperty("AutoactivateVisible_Lamp", Resources.hidAutoactivateVisible_Lamp, tiVISAutoOn);
            m_prop_VISAutoOn.AuditLevel = AuditLevel.Instrument;
            ((IProperty)m_prop_VISAutoOn).OnSetProperty += On_VISAutoOn;
            m_prop_VISAutoOn.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();
        }

        /// <summary>
        /// Mirrors CreateVisLampItems for the UV lamp, but hides every property when
        /// Driver.Cfg.IsUVLampConfigured() returns false. Names, string lengths and audit levels
        /// match the visible-lamp set.
        /// </summary>
        internal void CreateUvLampItems()
        {
            var tsUvWarmUp = DDK.CreateString(17);
            m_prop_UV_PrepTime = Device.CreateProperty("UvLamp_FirstUsageTime", Resources.hidUvLamp_FirstUsageTime, tsUvWarmUp);
            m_prop_UV_PrepTime.AuditLevel = AuditLevel.Regulatory;
            m_prop_UV_PrepTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            var tsUvManufacturer = DDK.CreateString(33);
            m_prop_UV_Manufacturer = Device.CreateProperty("UvLamp_Manufacturer", Resources.hidUvLamp_Manufacturer, tsUvManufacturer);
            m_prop_UV_Manufacturer.AuditLevel = AuditLevel.Regulatory;
            m_prop_UV_Manufacturer.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();


            var tsUvSN = DDK.CreateString(17);
            m_prop_UV_SN = Device.CreateProperty("UvLamp_SerialNo", Resources.hidUvLamp_SerialNo, tsUvSN);
            m_prop_UV_SN.AuditLevel = AuditLevel.Driver;
            m_prop_UV_SN.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            var tsUvPN = DDK.CreateString(17);
            m_prop_UV_PN = Device.CreateProperty("UvLamp_ProductNumber", Resources.hidUvLamp_ProductNumber, tsUvPN);
            m_prop_UV_PN.AuditLevel = AuditLevel.Driver;
            m_prop_UV_PN.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // A separate lamp-state descriptor from the visible lamp's, with the same four named
            // states.
            var tiLp = DDK.CreateInt(0, 1);
            tiLp.AddNamedValue("Error", -2);
            tiLp.AddNamedValue("Ignition", -1);
            tiLp.AddNamedValue("Off", 0);
            tiLp.AddNamedValue("On", 1);
            // UV lamp writes are checked by On_PreflightSetUVLamp in preflight and carried out by
            // On_SetUVLamp.
            m_prop_UVLamp = Device.CreateProperty("UV_Lamp", Resources.hidUV_Lamp, tiLp);
            m_prop_UVLamp.OnSetProperty += On_SetUVLamp;
            m_prop_UVLamp.OnPreflightSetProperty += On_PreflightSetUVLamp;
            m_prop_UVLamp.ImmediateNotReady = true;
            m_prop_UVLamp.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // Auto-activation switch for the UV lamp, wired to On_UVAutoOn through the IProperty
            // interface.
            var tiUVAutoOn = DDK.CreateInt(0, 1);
            tiUVAutoOn.AddNamedValue("Off", 0);
            tiUVAutoOn.AddNamedValue("On", 1);
            m_prop_UVAutoOn = Device.CreateProperty("AutoactivateUV_Lamp", Resources.hidAutoactivateUV_Lamp, tiUVAutoOn);
            m_prop_UVAutoOn.AuditLevel = AuditLevel.Instrument;
            ((IProperty)m_prop_UVAutoOn).OnSetProperty += On_UVAutoOn;
            m_prop_UVAutoOn.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();
        }


        /// <summary>
        /// Builds the offset, resolution and range settings for analog outputs 1 and 2 (fields
        /// suffixed A and B). For each setting one descriptor serves both channels, while each
        /// channel gets its own set handler. All six properties are hidden when
        /// Driver.Cfg.IsDACBoardConfigured() returns false.
        /// </summary>
        internal void CreateAnalogOutItems()
        {
            UnitConversion uc = new UnitConversion();

            // Offset is an integer percentage from 0 to 100, audited at Driver level.
            var tiOvOffset = DDK.CreateInt(0, 100);
            tiOvOffset.Unit = uc.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Percent);
            m_prop_DacOffsetA = Device.CreateProperty("Analog1_Offset", Resources.hidAnalog1_Offset, tiOvOffset);
            m_prop_DacOffsetA.ExcludeFromSymbolTable = !Driver.Cfg.IsDACBoardConfigured();
            m_prop_DacOffsetA.AuditLevel = AuditLevel.Driver;
            m_prop_DacOffsetA.OnSetProperty += On_SetDacOffsetA;

            m_prop_DacOffsetB = Device.CreateProperty("Analog2_Offset", Resources.hidAnalog2_Offset, tiOvOffset);
            m_prop_DacOffsetB.ExcludeFromSymbolTable = !Driver.Cfg.IsDACBoardConfigured();
            m_prop_DacOffsetB.AuditLevel = AuditLevel.Driver;
            m_prop_DacOffsetB.OnSetProperty += On_SetDacOffsetB;

            // Resolution is a double from 0.01 to 5.0 with 2 decimal places, shown in absorbance
            // units.
            var tfVchannel = DDK.CreateDouble(0.01, 5.0, 2);
            tfVchannel.Unit = uc.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.AbsorbanceUnit);
            // With EnforceLegalValues set, input is restricted to these six steps. For example,
            // 0.2 lies inside the 0.01 to 5.0 range but is not one of the listed values.
            var areVL = new double[] { 0.01, 0.05, 0.1, 0.5, 1.0, 5.0 };
            tfVchannel.LegalValues = areVL;
            tfVchannel.EnforceLegalValues = true;
            m_prop_DacResolutionA = Device.CreateProperty("Analog1_Resolution", Resources.hidAnalog1_Resolution, tfVchannel);
            m_prop_DacResolutionA.ExcludeFromSymbolTable = !Driver.Cfg.IsDACBoardConfigured();
            m_prop_DacResolutionA.AuditLevel = AuditLevel.Instrument;
            m_prop_DacResolutionA.OnSetProperty += On_SetDacResolutionA;

            m_prop_DacResolutionB = Device.CreateProperty("Analog2_Resolution", Resources.hidAnalog2_Resolution, tfVchannel);
            m_prop_DacResolutionB.ExcludeFromSymbolTable = !Driver.Cfg.IsDACBoardConfigured();
            m_prop_DacResolutionB.AuditLevel = AuditLevel.Instrument;
            m_prop_DacResolutionB.OnSetProperty += On_SetDacResolutionB;

            // Output range: -1 switches the output Off, 0 selects 1V and 1 selects 10V. Both
            // channels are audited at Instrument level.
            var tiVrange = DDK.CreateInt(-1, 1);
            tiVrange.AddNamedValue("Off", -1);
            tiVrange.AddNamedValue("1V", 0);
            tiVrange.AddNamedValue("10V", 1);
            m_prop_DacRangeA = Device.CreateProperty("Analog1_Range", Resources.hidAnalog1_Range, tiVrange);
            m_prop_DacRangeA.ExcludeFromSymbolTable = !Driver.Cfg.IsDACBoardConfigured();
            m_prop_DacRangeA.AuditLevel = AuditLevel.Instrument;
            m_prop_DacRangeA.OnSetProperty += On_SetDacRangeA;

            m_prop_DacRangeB = Device.CreateProperty("Analog2_Range", Resources.hidAnalog2_Range, tiVrange);
            m_prop_DacRangeB.ExcludeFromSymbolTable = !Driver.Cfg.IsDACBoardConfigured();
            m_prop_DacRangeB.AuditLevel = AuditLevel.Instrument;
            m_prop_DacRangeB.OnSetProperty += On_SetDacRangeB;
        }


    }
}
