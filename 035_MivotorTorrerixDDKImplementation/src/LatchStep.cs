using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class LatchStep : ProgramStep, ILatchStep
  {
    // ************************************************************
    internal LatchStep(RetentionTime retentionTime)
      : base(retentionTime)
    {
    }
    // ************************************************************

  }// clas
}
