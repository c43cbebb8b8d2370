using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class SyncStep : ProgramStep, ISyncStep
  {
    // ************************************************************
    internal SyncStep(RetentionTime retentionTime)
      : base(retentionTime)
    {
    }
    // ************************************************************

  }// clas
}
