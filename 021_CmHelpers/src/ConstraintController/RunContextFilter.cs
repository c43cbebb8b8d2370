/*
 * Decides from a run context and a controller's Fail flags whether that controller's checks should
 * run, returning false for a null context or controller.
 */
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// <para>Contains methods for testing <c>IRunContext</c> parameters.</para>
    /// </summary>
    internal class RunContextFilter
    {
        private readonly IConstraintController m_Controller;

        internal RunContextFilter(IConstraintController controller)
        {
            m_Controller = controller;
        }
        
        internal virtual bool ExecuteChecks(IRunContext runContext)
        {
            if (runContext != null && m_Controller != null)
            {
                // Because && binds tighter than ||, a semantic check with FailOnSemanticCheck set
                // returns true on its own. A ready or pre-execution check also needs one matching
                // run-mode flag, for example IsReadyCheck with FailOnReadyCheck plus IsManual with
                // FailOnManualExecution.
                if ((runContext.IsSemanticCheck && m_Controller.FailOnSemanticCheck) ||
                    ((runContext.IsReadyCheck && m_Controller.FailOnReadyCheck) ||
                     (runContext.IsPreExecCheck && m_Controller.FailOnPreExecutionCheck)) &&
                    ((runContext.IsManual && m_Controller.FailOnManualExecution) ||
                     (runContext.IsSample && m_Controller.FailOnSampleExecution) ||
                     (runContext.IsEmergency && m_Controller.FailOnEmergency) ||
                     (runContext.IsPowerFailure && m_Controller.FailOnPowerFailure) ||
                     (runContext.IsStandAlone && m_Controller.FailOnStandAlone)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
