/*
 * Three attachment targets: the left side, the right side, or all of them.
 */
namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  public enum IsAttachedTo
  {
    Left,
    Right,
    All
  }
}
