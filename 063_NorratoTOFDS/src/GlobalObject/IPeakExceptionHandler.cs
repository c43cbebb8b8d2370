/*
 * Interface exposing a readable and replaceable list of PeakException entries.
 */
using System.Collections.Generic;

namespace Norrato.TOFDS.GlobalObject
{
  public interface IPeakExceptionHandler
  {
    List<PeakException> PeakExceptions{ get; set; }
  }
}
