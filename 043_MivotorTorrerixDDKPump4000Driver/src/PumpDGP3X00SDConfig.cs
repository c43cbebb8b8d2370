/*
 * Registers the DGP3X00SD configuration under its driver ID and icon, and leaves everything else
 * to Pump4000CommonConfig, built with CfgPumpType.DGP.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpDGP3X00SD"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpDGP3X00SDConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpDGP3X00SDConfig() : base(CfgPumpType.DGP)
    {
    }
  }
}
