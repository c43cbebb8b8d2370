/*
 * Adapts an underlying stage node as an SDK stage. The node's children are wrapped in a
 * TimeStepList that has this stage as its owner. Time, duration, name and the timetable flag are
 * read straight from the node or its definition.
 */
using Brimerel.Torrerix.Sdk.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
  internal class Stage : ScriptElement, IStage
  {
    public Stage ( ScriptContext context, IStageNode adaptee )
      : base(context, adaptee)
    {
      Elements = new TimeStepList(context, ((ISyntaxNode)adaptee).Children, this);
    }

    public MethodTime Time
    {
      get { return StageAdaptee.Time.GetSdkMethodTime(); }
      // The SDK time is converted to the model time, and the assignment runs as a script action.
      set { PerformScriptAction(() => StageAdaptee.Time = ScriptHelpers.CmMethodTime(value)); }
    }

    public MethodTime Duration { get { return StageAdaptee.Duration.GetSdkMethodTime(); } }

    public bool IsTimeTableSection { get { return StageAdaptee.Definition.IsTimeTableSection; } }

    public ITimeStepList TimeSteps
    {
      // Elements holds the TimeStepList created in the constructor, so this cast yields that list.
      get { return Elements as ITimeStepList; }
    }

    public string Name
    {
      get { return StageAdaptee.Definition.Name; }
    }

    // Internal members ----------------------------------------------------------------------------

    internal IStageNode StageAdaptee { get { return Adaptee as IStageNode; } }
  }
}
