/*
 * Registers the HPG3200BX configuration with its driver ID and icon, and adds only a constructor
 * that selects CfgPumpType.HPG in Pump4000CommonConfig.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpHPG3200BX"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpHPG3200BXConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpHPG3200BXConfig() : base(CfgPumpType.HPG)
    {
    }
  }
  // class
}
