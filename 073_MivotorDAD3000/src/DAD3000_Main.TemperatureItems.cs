/*
 * Builds the device's temperature properties on the device. Each gets its own double type from the
 * DDK, a temperature unit name from UnitConversion, a help text from Resources, and an audit
 * level, and is stored in a field of the partial class. Only the nominal lamphouse temperature and
 * the fan init value get set handlers attached to OnSetProperty. The other four are set up without
 * a handler here. CreateTemperatureItems assigns these fields, so it must run before any code that
 * reads them.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.Properties;
using CmHelpers;

namespace Mivotor.DAD3000
{
   internal partial class DAD3000_Main
   {
      /// <summary>
      /// Creates the device properties related to device's temperatures.
      /// </summary>
      internal void CreateTemperatureItems()
      {
         // One converter supplies the same temperature unit name for all five temperature types.
         UnitConversion unitConv = new UnitConversion();
         // The tmp variable is reused, but a new type object is created for every property, so
         // units and named values set on one never carry over to another.
         ITypeDouble tmp = this.DDK.CreateDouble(-10, 80, 1);
         tmp.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);  // [Â°C]
         m_prop_LamphouseTemp = Device.CreateProperty("LamphouseTemp",
                                                      Resources.hidLamphouseTemp,
                                                      tmp);
         m_prop_LamphouseTemp.AuditLevel = AuditLevel.WS_RS_RX_WX;

         tmp = this.DDK.CreateDouble(10, 50, 1);
         tmp.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);  // [Â°C]
         // The named value "Off" maps to 0.0, which is not between the 10 and 50 passed to
         // CreateDouble for this type.
         tmp.AddNamedValue("Off", 0.0);
         m_prop_LamphouseTempNominal = this.Device.CreateProperty("LamphouseTemp_Nominal",
                                                                  Resources.hidLamphouseTemp_Nominal,
                                                                  tmp);
         m_prop_LamphouseTempNominal.AuditLevel = AuditLevel.WS_WX;
         m_prop_LamphouseTempNominal.OnSetProperty += On_SetLamphouseTempNominal;

         // The system, supply, ambient and ADC temperatures all use the same -55 and 125 arguments
         // and the same audit level.
         tmp = this.DDK.CreateDouble(-55, 125, 1);
         tmp.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);  // [Â°C]
         m_prop_SystemTemp = this.Device.CreateProperty("SystemTemp",
                                                        Resources.hidSystemTemp,
                                                        tmp);
         m_prop_SystemTemp.AuditLevel = AuditLevel.WS_RS_RX_WX;

         tmp = this.DDK.CreateDouble(-55, 125, 1);
         tmp.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);  // [Â°C]
         m_prop_SupplyTemp = this.Device.CreateProperty("SupplyTemp",
                                                        Resources.hidSupplyTemp,
                                                        tmp);
         m_prop_SupplyTemp.AuditLevel = AuditLevel.WS_RS_RX_WX;

         tmp = this.DDK.CreateDouble(-55, 125, 1);
         tmp.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);  // [Â°C]
         m_prop_AmbientTemp = this.Device.CreateProperty("AmbientTemp",
                                                         Resources.hidAmbientTemp,
                                                         tmp);
         m_prop_AmbientTemp.AuditLevel = AuditLevel.WS_RS_RX_WX;

         tmp = this.DDK.CreateDouble(-55, 125, 1);
         tmp.Unit = unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);  // [Â°C]
         m_prop_AdcTemp = this.Device.CreateProperty("AdcTemp",
                                                     Resources.hidAdcTemp,
                                                     tmp);
         m_prop_AdcTemp.AuditLevel = AuditLevel.WS_RS_RX_WX;

         // Unlike the types above, this one gets no Unit. The property is published as
         // "AutoTarget_FanInit" with the service-code help text, while its field is named
         // m_prop_AutoTarget_InitPWM.
         tmp = this.DDK.CreateDouble(35, 60, 1);
         m_prop_AutoTarget_InitPWM = this.Device.CreateProperty("AutoTarget_FanInit",
                                                                Resources.hidServiceCode,
                                                                tmp);
         m_prop_AutoTarget_InitPWM.AuditLevel = AuditLevel.WS_WX;
         // Writes to this property are routed to On_SetAutoTargetInitPWM.
         m_prop_AutoTarget_InitPWM.OnSetProperty += On_SetAutoTargetInitPWM;

      }
   }
}
