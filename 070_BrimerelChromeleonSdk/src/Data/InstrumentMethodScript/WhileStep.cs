/*
 * Adapts a while node as a step with a single parameter named "Condition", built over the node's
 * condition expression. Its validation state is taken from that same expression's ValueError.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class WhileStep : Step
    {
        private IStepParameterList m_ParameterList;

        public WhileStep(ScriptContext context, IWhileNode adaptee)
            : base(context, adaptee)
        {
            // The loop body is the node's children, exposed as a StepList.
            Elements = new StepList(context, adaptee.Children);
        }

        public override StepType StepType
        {
            get { return StepType.While; }
        }

        public override IValidationResult ParameterValidationState
        {
            get
            {
                return new ExpressionValidationResult(TypedAdaptee.ConditionExpression.ValueError);
            }
        }

        public override IStepParameterList Parameters
        {
            get {
                // Built on first access and reused, so every caller sees the same list over the
                // same condition expression.
                if (m_ParameterList == null) {
                    m_ParameterList = new SingleExpressionParameterList(Context, "Condition", TypedAdaptee.ConditionExpression);
                }
                return m_ParameterList;
            }
        }

        private IWhileNode TypedAdaptee => Adaptee as IWhileNode;
    }
}
