/*
 * Registers the HPG3X00RS configuration with its driver ID and icon, and adds only a constructor
 * that selects CfgPumpType.HPG in Pump4000CommonConfig.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpHPG3X00RS"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpHPG3X00RSConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpHPG3X00RSConfig() : base(CfgPumpType.HPG)
    {
    }
  }
  // class
}
