/*
 * Adapts a property-setting node as a step that names the symbol being set and exposes the value
 * to assign as its one parameter, named "Value". The symbol is resolved through the context on
 * each read, the parameter list is built once, and validation reflects the value expression's
 * current error.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    /// <summary>
    /// An implementation of <see cref="IPropertyStep"/> based on the Torrerix InstrumentMethod adaptee.
    /// </summary>
    internal class PropertyStep : Step
    {
        #region Ctor

        public PropertyStep(ScriptContext context, IPropertyStepNode adaptee)
                : base(context, adaptee)
        {
            // no implementation
        }

        #endregion

        #region Step members

        public override StepType StepType
        {
            get
            {
                return StepType.SetProperty;
            }
        }

        public override ISymbol Symbol
        {
            get
            {
                return Context.Symbols.GetSymbolAdapter(PropertyStepAdaptee.Symbol);
            }
        }

        public override IStepParameterList Parameters
        {
            get
            {
                if (m_StepParameters == null)
                {
                    // The list matches the name case-insensitively, so "value" also finds this
                    // parameter.
                    m_StepParameters = new SingleExpressionParameterList(Context, "Value", PropertyStepAdaptee.ValueExpression);
                }
                return m_StepParameters;
            }
        }

        public override IValidationResult ParameterValidationState
        {
            get
            {
                // Because Step reads its first parameter, ValueAsDouble and ValueAsString on this
                // step read and write this same value expression.
                return new ExpressionValidationResult(PropertyStepAdaptee.ValueExpression.ValueError); 
            }
        }

        #endregion

        #region Internal helper

        private IPropertyStepNode PropertyStepAdaptee
        {
            get
            {
                return this.Adaptee as IPropertyStepNode;
            }
        }

        IStepParameterList m_StepParameters;

        #endregion
    }
}
