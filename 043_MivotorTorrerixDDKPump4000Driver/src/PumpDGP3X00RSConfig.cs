/*
 * Registers the DGP3X00RS configuration under its driver ID and icon, and hands CfgPumpType.DGP to
 * the shared Pump4000CommonConfig base.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpDGP3X00RS"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpDGP3X00RSConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpDGP3X00RSConfig() : base(CfgPumpType.DGP)
    {
    }
  }
}
