/*
 * Adapts a command step parameter from the underlying method model into an SDK step parameter. The
 * symbol is resolved through the context's symbol adapters on every read. The expression wrapper
 * is built once and then reused.
 */
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
  internal class CommandStepParameter : ScriptAdapterItem<ICommandStepParameter>, IStepParameter
  {
    public CommandStepParameter(ScriptContext context, ICommandStepParameter adaptee)
      : base(context, adaptee)
    {}

    #region IStepParameter Members

    public IParameter Parameter
    {
      get { return Context.Symbols.GetSymbolAdapter<IParameter>(Adaptee.Symbol); }
    }

    public IExpression Expression
    {
      get
      {
        // The wrapper is created on first access only, so every later read returns the same
        // Expression instance around Adaptee.Expression.
        if( m_Expression == null )
          m_Expression = new Expression(Context, Adaptee.Expression);
        return m_Expression;
      }
    }

    #endregion

    // Private members -----------------------------------------------------------------------------

    private Expression m_Expression;
  }
}
