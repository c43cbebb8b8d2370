/*
 * Registers the LPG3X00SD configuration under its driver ID and icon, passing CfgPumpType.LPG to
 * the shared Pump4000CommonConfig base.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpLPG3X00SD"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpLPG3X00SDConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpLPG3X00SDConfig() : base(CfgPumpType.LPG) { }
  }  // class
}
