/*
 * Bridges the workflow's pre-commit hook to the SDK. After rejecting null arguments, it wraps the
 * newly created sequence in an SDK Sequence and passes it, with the wizard context, to the
 * command's BeforeCommit.
 */
using Mivotor.Torrerix.VisualComponents.Procedures.ProcedureRun;
using Brimerel.Torrerix.Sdk.Addins.Workflow;

namespace Brimerel.Torrerix.Sdk.Data.Addins.Workflow
{
  internal class WizardRunExtensionAdapter : IWizardRunExtensionAdapter
  {
    public void BeforeSequenceCommit(IWorkflowEndCommand cmd, IWizardRunContext wizardRunContext, Mivotor.Torrerix.Data.ISequence createdSequence)
    {
      if (cmd == null)
      {
        throw new System.ArgumentNullException(nameof(cmd));
      }
      if (wizardRunContext == null)
      {
        throw new System.ArgumentNullException(nameof(wizardRunContext));
      }
      if (createdSequence == null)
      {
        throw new System.ArgumentNullException(nameof(createdSequence));
      }
      var seq = new Sequence(createdSequence);
      cmd.BeforeCommit(wizardRunContext, seq);
    }
  }
}
