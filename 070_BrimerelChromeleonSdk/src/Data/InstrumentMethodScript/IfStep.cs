/*
 * Adapts an if node as a step whose child nodes become nested steps. Its single parameter, named
 * "Condition", wraps the node's condition expression.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="IIfStep"/> based on the Torrerix InstrumentMethod adaptee.
    /// </summary>
    internal class IfStep : Step
    {
        #region Ctor

        public IfStep(ScriptContext context, IIfNode adaptee)
                : base(context, adaptee)
        {
            this.Elements = new StepList(context, adaptee.Children);
        }

        #endregion

        #region Step members

        public override StepType StepType
        {
            get
            {
                return StepType.If;
            }
        }

        public override IValidationResult ParameterValidationState
        {
            get
            {
                // Made afresh on each read from the condition's current error rather than cached,
                // so it tracks edits to the condition.
                return new ExpressionValidationResult(TypedAdaptee.ConditionExpression.ValueError);
            }
        }

        public override IStepParameterList Parameters
        {
            get
            {
                // Built once on first access; later reads return the same list and so the same
                // parameter object.
                if (m_ParameterList == null)
                {
                    m_ParameterList = new SingleExpressionParameterList(this.Context, "Condition", TypedAdaptee.ConditionExpression);
                }
                return m_ParameterList;
            }
        }

        #endregion

        #region Internal helper

        private IIfNode TypedAdaptee
        {
            get
            {
                // The constructor only takes an IIfNode, so this cast is expected to match the
                // node passed to the base class.
                return this.Adaptee as IIfNode;
            }
        }

        private IStepParameterList m_ParameterList;

        #endregion
    }
}
