/*
 * Registers the device's calibration and service-level commands and properties. Each block creates
 * a named item on the device, sets its audit level, attaches handler delegates and, where needed,
 * adds typed parameters with ranges, named values and the Nm unit name. CreateCalibrationItems
 * covers sensor replacement, fan calibration, wavelength calibration, peak finding and validation,
 * plus the peak result properties. CreateServiceLevelItems covers acquisition state, service code,
 * a raw command string, the wavelength and reference properties, a capabilities value, and three
 * commands built around a firmware property buffer that it first resets. No handler runs here;
 * handlers run only when the framework raises OnCommand, OnPreflightCommand or OnSetProperty.
 */
using System;
using Mivotor.Torrerix.Symbols;
using CmHelpers;
using CmSymbols;
using CmSymbolsExtensions;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.DAD3000
{
    internal partial class DAD3000_Main
    {
        /// <summary>
        /// Creates the ten calibration commands and the peak result properties, storing each in an
        /// m_cmd_ or m_prop_ field so handlers and other code can reach them later. Only delegates
        /// are attached here; the handlers themselves are not called.
        /// </summary>
        internal void CreateCalibrationItems()
        {
            // A single UnitConversion instance supplies the Nm unit name for every wavelength type
            // built in this method.
            CmHelpers.UnitConversion UC = new CmHelpers.UnitConversion();

            //---Calibration Service---

            m_cmd_ReplaceBrimerelSensorPrepare = Device.CreateCommand("ReplaceBrimerelSensorPrepare", Properties.Resources.hidReplaceBrimerelSensorPrepare);
            // Among the commands in this method, only WavelengthCalibration and
            // WavelengthValidation use Major; the other eight use Remarkable, as here.
            m_cmd_ReplaceBrimerelSensorPrepare.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_ReplaceBrimerelSensorPrepare.OnCommand += On_ReplaceBrimerelSensorPrepare;
            // Every one of the ten commands in this method sets ImmediateNotReady to true. None of
            // the commands in CreateServiceLevelItems sets it, so check this flag when moving a
            // command from one method to the other.
            m_cmd_ReplaceBrimerelSensorPrepare.ImmediateNotReady = true;

            m_cmd_ReplaceBrimerelSensorDone = Device.CreateCommand("ReplaceBrimerelSensorDone", Properties.Resources.hidReplaceBrimerelSensorDone);
            m_cmd_ReplaceBrimerelSensorDone.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_ReplaceBrimerelSensorDone.OnCommand += On_ReplaceBrimerelSensorDone;
            m_cmd_ReplaceBrimerelSensorDone.ImmediateNotReady = true;
            // The range 0..1 has both ends named, so PowerSupply (0) and Ambient (1) label every
            // value the Which parameter can take. Only the Done command gets this parameter; the
            // Prepare command takes none.
            ITypeInt replaceSensorWhichType = DDK.CreateInt(0, 1);
            replaceSensorWhichType.AddNamedValue("PowerSupply", 0);
            replaceSensorWhichType.AddNamedValue("Ambient", 1);
            IParameter replaceSensorWhichParam = m_cmd_ReplaceBrimerelSensorDone.AddParameter("Which", Properties.Resources.hidReplaceBrimerelSensorWhich, replaceSensorWhichType);
            // Marked Required, like At and String below; the firmware buffer parameters further
            // down are not.
            replaceSensorWhichParam.Required = true;

            // The field is named m_cmd_Fan_Lamp_Init, but the command is exposed as
            // RunFanCalibration, so search for both names when tracing it.
            m_cmd_Fan_Lamp_Init = Device.CreateCommand("RunFanCalibration", Properties.Resources.hidRunFanCalibration);
            m_cmd_Fan_Lamp_Init.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_Fan_Lamp_Init.OnCommand += On_Fan_Lamp_Init;
            m_cmd_Fan_Lamp_Init.ImmediateNotReady = true;

            m_cmd_WavelengthCalibration = Device.CreateCommand("WavelengthCalibration", Properties.Resources.hidWavelengthCalibration);
            m_cmd_WavelengthCalibration.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_cmd_WavelengthCalibration.OnCommand += On_WavelengthCalibration;
            // A preflight handler is attached to six commands: this one,
            // FWFullWavelengthCalibration, FWWavelengthCalibration, FWFindPeak,
            // WavelengthValidation and FWWavelengthValidation. The sensor replacement commands,
            // RunFanCalibration and FindPeak have none.
            m_cmd_WavelengthCalibration.OnPreflightCommand += On_PreflightWavelengthCalibration;
            m_cmd_WavelengthCalibration.ImmediateNotReady = true;

            m_cmd_FWFullWavelengthCalibration = Device.CreateCommand("FWFullWavelengthCalibration", Properties.Resources.hidFWFullWavelengthCalibration);
            m_cmd_FWFullWavelengthCalibration.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_FWFullWavelengthCalibration.OnCommand += On_FWFullWavelengthCalibration;
            m_cmd_FWFullWavelengthCalibration.OnPreflightCommand += On_PreflightFWFullWavelengthCalibration;
            m_cmd_FWFullWavelengthCalibration.ImmediateNotReady = true;

            m_cmd_FWWavelengthCalibration = Device.CreateCommand("FWWavelengthCalibration", Properties.Resources.hidFWWavelengthCalibration);
            m_cmd_FWWavelengthCalibration.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_FWWavelengthCalibration.OnCommand += On_FWWavelengthCalibration;
            m_cmd_FWWavelengthCalibration.OnPreflightCommand += On_PreflightFWWavelengthCalibration;
            m_cmd_FWWavelengthCalibration.ImmediateNotReady = true;

            // Unlike FWFindPeak, FindPeak has no preflight handler, and no property is created
            // alongside it.
            m_cmd_FindPeak = Device.CreateCommand("FindPeak", Properties.Resources.hidFindPeak);
            m_cmd_FindPeak.OnCommand += On_FindPeak;
            m_cmd_FindPeak.ImmediateNotReady = true;
            m_cmd_FindPeak.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            // The At range runs from MIN_WAVELENGTH to MAX_WAVELENGTH, with a third argument of 1,
            // while the Peak and grating properties below use 2.
            ITypeDouble wavelengthPeak = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthPeak.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            IParameter findPeakFindAtParam = m_cmd_FindPeak.AddParameter("At", Properties.Resources.hidAt, wavelengthPeak);
            findPeakFindAtParam.Required = true;

            m_cmd_FWFindPeak = Device.CreateCommand("FWFindPeak", Properties.Resources.hidFWFindPeak);
            m_cmd_FWFindPeak.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_FWFindPeak.OnCommand += On_FWFindPeak;
            m_cmd_FWFindPeak.OnPreflightCommand += On_PreflightFWFindPeak;
            m_cmd_FWFindPeak.ImmediateNotReady = true;
            // Built as its own type object instead of reusing wavelengthPeak, but with the same
            // range, third argument and unit.
            ITypeDouble fwWavelengthPeak = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            fwWavelengthPeak.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            IParameter fwFindPeakFindAtParam = m_cmd_FWFindPeak.AddParameter("At", Properties.Resources.hidAt, fwWavelengthPeak);
            fwFindPeakFindAtParam.Required = true;
            // The Peak property gets a separate type with a third argument of 2. That differs from
            // the At parameter, although the range is the same.
            ITypeDouble fwPeak = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 2);
            fwPeak.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            // m_prop_Peak is created in this block, but no OnSetProperty handler is attached, so
            // this code registers no reaction to a client setting it.
            m_prop_Peak = Device.CreateProperty("Peak", Properties.Resources.hidPeak, fwPeak);
            m_prop_Peak.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;

            m_cmd_WavelengthValidation = Device.CreateCommand("WavelengthValidation", Properties.Resources.hidWavelengthValidation);
            m_cmd_WavelengthValidation.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_cmd_WavelengthValidation.OnCommand += On_WavelengthValidation;
            m_cmd_WavelengthValidation.OnPreflightCommand += On_PreflightWavelengthValidation;
            m_cmd_WavelengthValidation.ImmediateNotReady = true;

            m_cmd_FWWavelengthValidation = Device.CreateCommand("FWWavelengthValidation", Properties.Resources.hidFWWavelengthValidation);
            m_cmd_FWWavelengthValidation.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_FWWavelengthValidation.OnCommand += On_FWWavelengthValidation;
            m_cmd_FWWavelengthValidation.OnPreflightCommand += On_PreflightFWWavelengthValidation;
            m_cmd_FWWavelengthValidation.ImmediateNotReady = true;
            // One fwNominalValue instance is passed to all seven theoretical properties, and one
            // FwMeasuredValue instance to all seven measured ones. Both have the same range and
            // third argument as the Peak type.
            ITypeDouble fwNominalValue = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 2);
            fwNominalValue.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            ITypeDouble FwMeasuredValue = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 2);
            FwMeasuredValue.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            // The theoretical properties 1 to 7 use the Grating_Val_Nom_n resource entries, with n
            // matching the peak number. All seven are audited Major and have no set handler.
            m_prop_WavelengthPeak1Theoretical = Device.CreateProperty("WavelengthPeak1Theoretical", Properties.Resources.hidGrating_Val_Nom_1, fwNominalValue);
            m_prop_WavelengthPeak1Theoretical.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak2Theoretical = Device.CreateProperty("WavelengthPeak2Theoretical", Properties.Resources.hidGrating_Val_Nom_2, fwNominalValue);
            m_prop_WavelengthPeak2Theoretical.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak3Theoretical = Device.CreateProperty("WavelengthPeak3Theoretical", Properties.Resources.hidGrating_Val_Nom_3, fwNominalValue);
            m_prop_WavelengthPeak3Theoretical.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak4Theoretical = Device.CreateProperty("WavelengthPeak4Theoretical", Properties.Resources.hidGrating_Val_Nom_4, fwNominalValue);
            m_prop_WavelengthPeak4Theoretical.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak5Theoretical = Device.CreateProperty("WavelengthPeak5Theoretical", Properties.Resources.hidGrating_Val_Nom_5, fwNominalValue);
            m_prop_WavelengthPeak5Theoretical.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak6Theoretical = Device.CreateProperty("WavelengthPeak6Theoretical", Properties.Resources.hidGrating_Val_Nom_6, fwNominalValue);
            m_prop_WavelengthPeak6Theoretical.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak7Theoretical = Device.CreateProperty("WavelengthPeak7Theoretical", Properties.Resources.hidGrating_Val_Nom_7, fwNominalValue);
            m_prop_WavelengthPeak7Theoretical.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            // The measured counterparts 1 to 7 use the Grating_Val_Measm_n entries, paired by
            // number with the theoretical ones above. They are likewise Major and have no set
            // handler.
            m_prop_WavelengthPeak1Measured = Device.CreateProperty("WavelengthPeak1Measured", Properties.Resources.hidGrating_Val_Measm_1, FwMeasuredValue);
            m_prop_WavelengthPeak1Measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak2Measured = Device.CreateProperty("WavelengthPeak2Measured", Properties.Resources.hidGrating_Val_Measm_2, FwMeasuredValue);
            m_prop_WavelengthPeak2Measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak3Measured = Device.CreateProperty("WavelengthPeak3Measured", Properties.Resources.hidGrating_Val_Measm_3, FwMeasuredValue);
            m_prop_WavelengthPeak3Measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak4Measured = Device.CreateProperty("WavelengthPeak4Measured", Properties.Resources.hidGrating_Val_Measm_4, FwMeasuredValue);
            m_prop_WavelengthPeak4Measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak5Measured = Device.CreateProperty("WavelengthPeak5Measured", Properties.Resources.hidGrating_Val_Measm_5, FwMeasuredValue);
            m_prop_WavelengthPeak5Measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak6Measured = Device.CreateProperty("WavelengthPeak6Measured", Properties.Resources.hidGrating_Val_Measm_6, FwMeasuredValue);
            m_prop_WavelengthPeak6Measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
            m_prop_WavelengthPeak7Measured = Device.CreateProperty("WavelengthPeak7Measured", Properties.Resources.hidGrating_Val_Measm_7, FwMeasuredValue);
            m_prop_WavelengthPeak7Measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Major;
        }

        /// <summary>
        /// Creates the service-level properties and commands, then resets the firmware property
        /// buffer before building the commands that take an index into it. Only AcqState and
        /// ServiceCode get OnSetProperty handlers here.
        /// </summary>
        internal void CreateServiceLevelItems()
        {
            // A separate UnitConversion instance serves the Wavelength and Reference types built
            // in this method.
            CmHelpers.UnitConversion UC = new CmHelpers.UnitConversion();

            //---Service Level---
            ITypeInt acqState = DDK.CreateInt(0, 1);
            // AcqState allows only 0 and 1, and both are named, so Stopped and Running are its
            // whole value set. On_AcqState is attached to handle sets.
            acqState.AddNamedValue("Stopped", 0);
            acqState.AddNamedValue("Running", 1);
            m_prop_acqState = Device.CreateProperty("AcqState", Properties.Resources.hidAcqState, acqState);
            m_prop_acqState.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_prop_acqState.OnSetProperty += On_AcqState;
            // The range is 0..99999999, but only 0 (NoService) and 1 (Service) are named. A value
            // such as 12345 lies inside the range but has no name attached.
            ITypeInt serviceCode = DDK.CreateInt(0, 99999999);
            serviceCode.AddNamedValue("NoService", 0);
            serviceCode.AddNamedValue("Service", 1);
            m_prop_serviceCode = Device.CreateProperty("ServiceCode", Properties.Resources.hidServiceCode, serviceCode);
            m_prop_serviceCode.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_prop_serviceCode.OnSetProperty += On_ServiceCode;

            // The field is m_cmd_GetServiceCode, but the command is exposed as RequestServiceCode.
            // It takes no parameters and, like every command in this method, leaves
            // ImmediateNotReady unset.
            m_cmd_GetServiceCode = Device.CreateCommand("RequestServiceCode", Properties.Resources.hidRequestServiceCode);
            m_cmd_GetServiceCode.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_GetServiceCode.OnCommand += On_GetServiceCode;

            m_cmd_CmdString = Device.CreateCommand("CmdString", Properties.Resources.hidCmdString);
            m_cmd_CmdString.OnCommand += On_CmdString;
            m_cmd_CmdString.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            // The String parameter type is created with 256, compared with 50 for the firmware
            // strValue and token strings below.
            ITypeString cmdStringString = DDK.CreateString(256);
            IParameter cmdStringStringParam = m_cmd_CmdString.AddParameter("String", Properties.Resources.hidString, cmdStringString);
            cmdStringStringParam.Required = true;
            // The eight Wavelength_A..H properties and the eight Reference_A..H properties each
            // get their own type object. All sixteen have the same range, a third argument of 1,
            // the Nm unit, Remarkable auditing and no set handler.
            ITypeDouble wavelengthA = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthA.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthA = Device.CreateProperty("Wavelength_A", Properties.Resources.hidWavelength_A, wavelengthA);
            m_prop_WavelengthA.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble wavelengthB = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthB.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthB = Device.CreateProperty("Wavelength_B", Properties.Resources.hidWavelength_B, wavelengthB);
            m_prop_WavelengthB.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble wavelengthC = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthC.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthC = Device.CreateProperty("Wavelength_C", Properties.Resources.hidWavelength_C, wavelengthC);
            m_prop_WavelengthC.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble wavelengthD = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthD.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthD = Device.CreateProperty("Wavelength_D", Properties.Resources.hidWavelength_D, wavelengthD);
            m_prop_WavelengthD.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble wavelengthE = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthE.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthE = Device.CreateProperty("Wavelength_E", Properties.Resources.hidWavelength_E, wavelengthE);
            m_prop_WavelengthE.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble wavelengthF = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthF.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthF = Device.CreateProperty("Wavelength_F", Properties.Resources.hidWavelength_F, wavelengthF);
            m_prop_WavelengthF.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble wavelengthG = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthG.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthG = Device.CreateProperty("Wavelength_G", Properties.Resources.hidWavelength_G, wavelengthG);
            m_prop_WavelengthG.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble wavelengthH = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            wavelengthH.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_WavelengthH = Device.CreateProperty("Wavelength_H", Properties.Resources.hidWavelength_H, wavelengthH);
            m_prop_WavelengthH.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            // The Reference_A..H block repeats the Wavelength pattern letter for letter, so a
            // change to one side's range or unit usually belongs on all sixteen.
            ITypeDouble referenceA = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceA.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceA = Device.CreateProperty("Reference_A", Properties.Resources.hidReference_A, referenceA);
            m_prop_ReferenceA.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble referenceB = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceB.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceB = Device.CreateProperty("Reference_B", Properties.Resources.hidReference_B, referenceB);
            m_prop_ReferenceB.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble referenceC = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceC.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceC = Device.CreateProperty("Reference_C", Properties.Resources.hidReference_C, referenceC);
            m_prop_ReferenceC.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble referenceD = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceD.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceD = Device.CreateProperty("Reference_D", Properties.Resources.hidReference_D, referenceD);
            m_prop_ReferenceD.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble referenceE = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceE.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceE = Device.CreateProperty("Reference_E", Properties.Resources.hidReference_E, referenceE);
            m_prop_ReferenceE.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble referenceF = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceF.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceF = Device.CreateProperty("Reference_F", Properties.Resources.hidReference_F, referenceF);
            m_prop_ReferenceF.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble referenceG = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceG.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceG = Device.CreateProperty("Reference_G", Properties.Resources.hidReference_G, referenceG);
            m_prop_ReferenceG.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            ITypeDouble referenceH = DDK.CreateDouble(MIN_WAVELENGTH, MAX_WAVELENGTH, 1);
            referenceH.Unit = UC.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Nm);
            m_prop_ReferenceH = Device.CreateProperty("Reference_H", Properties.Resources.hidReference_H, referenceH);
            m_prop_ReferenceH.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;

            // FeatureCapabilities shares ServiceCode's 0..99999999 range, but it has no named
            // values and no set handler.
            ITypeInt featureCapabilities = DDK.CreateInt(0, 99999999);
            m_prop_featureCapabilities = Device.CreateProperty("FeatureCapabilities", Properties.Resources.hidFeatureCapabilities, featureCapabilities);
            m_prop_featureCapabilities.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;

            //--- Firmware Properties ---
            for (int i = 0; i < 21; i++)
            {
                // The loop resets indices 0 through 20, which matches the 0..20 range of the
                // BufferFWProperty index parameter. The buffer must hold at least 21 entries or
                // this loop throws IndexOutOfRangeException, and the loop bound and that parameter
                // range must change together.
                m_firmwarePropertyBuffer[i] = string.Empty;
            }

            // The firmware commands pass plain string literals as their descriptions instead of
            // Properties.Resources entries.
            m_cmd_clearFWPropertyBuffer = m_dev.CreateCommand("ClearFWPropertyBuffer", "ClearFWPropertyBuffer");
            m_cmd_clearFWPropertyBuffer.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_clearFWPropertyBuffer.OnCommand += new CommandEventHandler(ClearFWPropertyBuffer_OnCommand);

            m_cmd_bufferFWProperty = m_dev.CreateCommand("BufferFWProperty", "BufferFWProperty");
            m_cmd_bufferFWProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            // An index range of 0..20 gives 21 slots, the same count the loop above resets.
            ITypeInt indexVal = m_ddk.CreateInt(0, 20);
            ITypeString strVal = m_ddk.CreateString(50);
            // intValue spans ±1,000,000,000. doubleValue spans Int32.MinValue to Int32.MaxValue
            // with a third argument of 0, which its description calls "double rounded as int".
            ITypeInt intValDef = m_ddk.CreateInt(-1000000000, 1000000000);
            ITypeDouble dblValDef = m_ddk.CreateDouble(Int32.MinValue, Int32.MaxValue, 0);
            // None of these four parameters sets Required, unlike At, Which and String above.
            m_cmd_bufferFWProperty.AddParameter("index", "index", indexVal);
            m_cmd_bufferFWProperty.AddParameter("strValue", "strValue", strVal);
            m_cmd_bufferFWProperty.AddParameter("intValue", "intValue", intValDef);
            m_cmd_bufferFWProperty.AddParameter("doubleValue", "double rounded as int", dblValDef);
            m_cmd_bufferFWProperty.OnCommand += new CommandEventHandler(BufferFWProperty_OnCommand);

            // SubmitFWProperty takes one token string of type size 50, and it is not marked
            // Required.
            m_cmd_submitFWProperty = m_dev.CreateCommand("SubmitFWProperty", "Assign Firmware Property");
            ITypeString token = m_ddk.CreateString(50);
            m_cmd_submitFWProperty.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Remarkable;
            m_cmd_submitFWProperty.AddParameter("token", "token", token);
            // Submit_OnCommand handles this command. Like ClearFWPropertyBuffer_OnCommand and
            // BufferFWProperty_OnCommand, it is attached with an explicit CommandEventHandler
            // wrapper rather than a method group.
            m_cmd_submitFWProperty.OnCommand += new CommandEventHandler(Submit_OnCommand);
        }

    }

}
