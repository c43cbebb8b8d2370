/*
 * Registers the LPG3X00BM configuration under its driver ID and icon, passing CfgPumpType.LPG to
 * the shared Pump4000CommonConfig base.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  [DriverID("Mivotor.PumpLPG3X00BM"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpLPG3X00BMConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpLPG3X00BMConfig() : base(CfgPumpType.LPG) { }
  }    // class
}
