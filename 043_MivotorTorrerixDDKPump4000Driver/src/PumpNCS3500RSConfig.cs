/*
 * Registers the NCS3500RS configuration with its own NCS3X00.bmp icon, passing CfgPumpType.NCS_35
 * to the shared Pump4000CommonConfig base.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpNCS3500RS"), CustomIcon("NCS3X00.bmp")]
  public class PumpNCS3500RSConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpNCS3500RSConfig() : base(CfgPumpType.NCS_35) { }
  }   // class
}
