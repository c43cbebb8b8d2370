/*
 * Registers the ISO3100SD configuration under its driver ID and icon, passing
 * CfgPumpType.Isocratic to the shared Pump4000CommonConfig base.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpISO3100SD"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpISO3100SDConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpISO3100SDConfig() : base(CfgPumpType.Isocratic) { }
  }
}
