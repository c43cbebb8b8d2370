/*
 * Adapts an if-block node as a container step whose child nodes become nested steps. It carries no
 * condition of its own, so validation always succeeds and it uses the shared empty parameter list.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="IIfBlock"/> based on the Torrerix InstrumentMethod adaptee.
    /// </summary>
    internal class IfBlock : Step
    {
        #region Ctor

        public IfBlock(ScriptContext context, IIfBlockNode adaptee)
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
                return StepType.IfBlock;
            }
        }

        public override IValidationResult ParameterValidationState
        {
            get
            {
                // Nothing on the block itself is checked, so this result never reports an error.
                return ExpressionValidationResult.Success;
            }
        }

        public override IStepParameterList Parameters
        {
            get
            {
                return Step.EmptyParameterList;
            }
        }

        #endregion
    }
}
