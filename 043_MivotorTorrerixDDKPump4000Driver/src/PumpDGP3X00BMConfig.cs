/*
 * Registers the DGP3X00BM configuration under its driver ID and icon, passing CfgPumpType.DGP to
 * Pump4000CommonConfig, which does all the work.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpDGP3X00BM"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpDGP3X00BMConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpDGP3X00BMConfig() : base(CfgPumpType.DGP)
    {
    }
  }
}
