/*
 * Adapts a trigger node as a step of type ExternalSignal and wraps the node's children as a
 * StepList. The node's step parameters are exposed both as a parameter list and as a validation
 * result.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class TriggerStep : Step
    {
        private IStepParameterList m_ParameterList;

        public TriggerStep(ScriptContext context, ITriggerNode adaptee)
            : base(context, adaptee)
        {
            Elements = new StepList(context, adaptee.Children);
        }

        #region IStep Members

        public override StepType StepType
        {
            get { return StepType.ExternalSignal; }
        }

        public override IValidationResult ParameterValidationState
        {
            // Validation comes only from the ValueError of the parameters' expression, and it is
            // read fresh on every call.
            get { return new ExpressionValidationResult(TypedAdaptee.StepParameters.Expression.ValueError); }
        }

        public override IStepParameterList Parameters
        {
            get {
                // Built on first access and reused afterwards, so every caller sees the same list
                // instance.
                if (m_ParameterList == null) {
                    m_ParameterList = new CommandStepParameterList(Context, TypedAdaptee.StepParameters);
                }
                return m_ParameterList;
            }
        }

        #endregion

        private ITriggerNode TypedAdaptee
        {
            get { return Adaptee as ITriggerNode; }
        }
    }
}
