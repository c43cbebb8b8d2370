/*
 * Supplies the degasser type choices, None then External, as localized resource strings.
 */
namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  class Pump4000ConfigConstants
  {
    private Pump4000ConfigConstants()
    {
    }

    internal static string[] DegasserTypes
    {
      get
      {
        // Each read builds a new array, so a caller's changes never reach later reads.
        return new string[] { Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties.Resources.None, Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties.Resources.External };
      }
    }
  }
}
