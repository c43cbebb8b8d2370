/*
 * Pairs a parameter description with the value expression that holds its value in the script. The
 * expression is exposed as an SDK Expression that is built on first access and reused afterwards.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class StepParameter : AdapterItem<IValueExpression>, IStepParameter
    {
        private Expression m_Expression;
        private readonly IParameter m_Parameter;

        public StepParameter(ScriptContext context, IParameter parameter, IValueExpression adaptee)
            : base(adaptee)
        {
            m_Parameter = parameter;
            Context = context;
        }

        /// <summary>
        /// The context is kept only to hand to the Expression adapter, which needs it together with
        /// the raw value expression.
        /// </summary>
        private ScriptContext Context { get; set; }

        #region IStepParameter Members

        public IParameter Parameter
        {
            get { return m_Parameter; }
        }

        public IExpression Expression
        {
            get
            {
                // Created on first read, so an unread parameter never builds an adapter; later
                // reads return the same instance.
                if (m_Expression == null) {
                    m_Expression = new Expression(Context, Adaptee);
                }
                return m_Expression;
            }
        }

        #endregion

    }
}
