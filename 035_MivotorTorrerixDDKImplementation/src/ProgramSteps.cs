/*
 * Mutable list of program steps, exposed through the IProgramSteps interface.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  class ProgramSteps : List<IProgramStep>, IProgramSteps
  {
    public ProgramSteps()
    {
    }
  }
}
