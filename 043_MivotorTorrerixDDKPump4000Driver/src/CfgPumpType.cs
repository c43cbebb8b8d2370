/*
 * Six pump types; each driver config class passes one of them to its base constructor.
 */
namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  public enum CfgPumpType
  {
    HPG,
    LPG,
    DGP,
    Isocratic,
    NCP_32,
    NCS_35
  }
}
