/*
 * Declares three browse states, Begin, Poll and End, numbered 0, 1 and 2 by default.
 */
namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  public enum BrowseState
  {
    Begin,
    Poll,
    End
  }
}
