/*
 * Registers the NCP3200RS configuration with its driver ID and icon, and adds only a constructor
 * that selects CfgPumpType.NCP_32 in Pump4000CommonConfig.
 */
using System.Windows.Forms;

using Mivotor.Pump4000Utils;
using ConfigHelpers;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
    [DriverID("Mivotor.PumpNCP3200RS"), CustomIcon("Pump3X00RS.bmp")]
    public class PumpNCP3200RSConfig : Pump4000CommonConfig, IConfigurationPluginSharedInstruments
    {
        public PumpNCP3200RSConfig() : base(CfgPumpType.NCP_32) { }
    }   // class
}
