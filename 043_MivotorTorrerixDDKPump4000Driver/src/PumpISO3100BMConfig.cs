using System.Windows.Forms;

using Mivotor.Torrerix.DDK.Utilities.Pump3X00RS;
using Mivotor.Torrerix.DDK.ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  /// <summary>
  /// Isocratic BM variant; the only difference from the SD variant is the DriverID string.
  /// </summary>
  [DriverID("Mivotor.PumpISO3100BM"), CustomIcon("Pump3X00RS.bmp")]
  public class PumpISO3100BMConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
  {
    public PumpISO3100BMConfig() : base(CfgPumpType.Isocratic) { }
  }  // class
}
