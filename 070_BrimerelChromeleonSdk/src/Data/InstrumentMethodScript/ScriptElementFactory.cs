/*
 * Creates new script nodes in the context's underlying method and returns their SDK adapters. It
 * also maps existing syntax nodes to the matching SDK element classes. Each creator builds the
 * node, mostly inside Context.PerformScriptAction, and then asks Context.ElementMapper for the
 * adapter. Symbol steps must refer to a property or a command. An optional expression string is
 * parsed into the first command parameter, the property value or the condition. ScriptHelpers
 * converts method times and method types between the SDK and the underlying model.
 */
using System;
using System.Linq;

using Mivotor.Torrerix.Common.Symbols.Expressions;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Properties;
using ExpressionParseOptions = Mivotor.Torrerix.Common.Symbols.Expressions.ExpressionParseOptions;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
  internal class ScriptElementFactory : IScriptElementFactory
  {
    public ScriptElementFactory ( ScriptContext context )
    {
      Context = context;
    }

    public IStep CreateStep ( ISymbol symbol )
    {
      // The symbol is validated before any node is created, so a null symbol or a non-property,
      // non-command symbol never reaches the method.
      CheckSymbolArgument(symbol);
      var cmStep = CreateCmSymbolStep(symbol);
      return Context.ElementMapper.GetAdapter<IStep>(cmStep);
    }

    public IStep CreateStep ( string symbolPath )
    {
      if( symbolPath == null )
        throw new ArgumentNullException("symbolPath");

      var cmStep = CreateCmSymbolStep(symbolPath);
      // The path can only be checked after creation, because a null node or a node of the wrong
      // kind is what shows that the path did not resolve to a property or command.
      CheckResolvedSymbolPath(cmStep);
      return Context.ElementMapper.GetAdapter<IStep>(cmStep);
    }

    public IStep CreateStep ( string symbolPath, string parameterExpression )
    {
      if( symbolPath == null )
        throw new ArgumentNullException("symbolPath");

      var cmStep = CreateCmSymbolStep(symbolPath);
      CheckResolvedSymbolPath(cmStep);
      // A null expression leaves the step without one, because SetExpression returns early.
      SetExpression(cmStep, parameterExpression);
      return Context.ElementMapper.GetAdapter<IStep>(cmStep);
    }

    public IStep CreateStep ( ISymbol symbol, string parameterExpression )
    {
      CheckSymbolArgument(symbol);
      var cmStep = CreateCmSymbolStep(symbol);
      SetExpression(cmStep, parameterExpression);
      return Context.ElementMapper.GetAdapter<IStep>(cmStep);
    }

    /// <summary>
    /// Only the six conditional step kinds handled by CreateCmConditionalStep are accepted; any
    /// other StepType throws an ArgumentException.
    /// </summary>
    public IStep CreateConditionalStep ( StepType stepType )
    {
      var cmStep = CreateCmConditionalStep(stepType);
      return Context.ElementMapper.GetAdapter<IStep>(cmStep);
    }

    public ITimeStep CreateTimeStep ( MethodTime time )
    {
      // Invalid times are rejected here; otherwise CmMethodTime would silently turn them into a
      // default time.
      if( time.IsValid == false )
        throw new ArgumentException("Must be valid", "time");

      var cmTime = ScriptHelpers.CmMethodTime(time);
      ITimeStepNode cmTimeStep = null;
      // The lambda assigns the captured local, so the new node is read only after
      // PerformScriptAction has run it.
      Context.PerformScriptAction(() => cmTimeStep = Context.CmMethod.CreateTimeStep(cmTime));
      return Context.ElementMapper.GetAdapter<ITimeStep>(cmTimeStep);
    }

    public IStep CreateCommentStep ( string comment )
    {
      ICommentNode cmNode = null;
      Context.PerformScriptAction(() => cmNode = Context.CmMethod.CreateComment());

      // A null or empty comment keeps the node as created. Setting the text is a separate script
      // action.
      if( string.IsNullOrEmpty(comment) == false )
        Context.PerformScriptAction(() => cmNode.Comment = comment);

      return Context.ElementMapper.GetAdapter<IStep>(cmNode);
    }

    /// <summary>
    /// Type tests run in a fixed order and the first match wins. For example, IIfBlockNode is
    /// tested before IIfNode. An IMethod yields a Script built from the context alone. Any
    /// unrecognised node returns null.
    /// </summary>
    internal ScriptElement CreateElement ( ISyntaxNode cmNode )
    {
      var stageNode = cmNode as IStageNode;
      if( stageNode != null )
        return new Stage(Context, stageNode);

      var method = cmNode as IMethod;
      if( method != null )
        return new Script(Context);

      var timeStepNode = cmNode as ITimeStepNode;
      if( timeStepNode != null )
        return new TimeStep(Context, timeStepNode);

      var propertyStepNode = cmNode as IPropertyStepNode;
      if( propertyStepNode != null )
        return new PropertyStep(Context, propertyStepNode);

      var commandStepNode = cmNode as ICommandStepNode;
      if( commandStepNode != null )
        return new CommandStep(Context, commandStepNode);

      var unresolvedSymbolStep = cmNode as IUnresolvedStepNode;
      if( unresolvedSymbolStep != null )
        return new UnresolvedStep(Context, unresolvedSymbolStep);

      var commentStepNode = cmNode as ICommentNode;
      if( commentStepNode != null )
        return new CommentStep(Context, commentStepNode);

      var ifBlockNode = cmNode as IIfBlockNode;
      if( ifBlockNode != null )
        return new IfBlock(Context, ifBlockNode);

      var ifNode = cmNode as IIfNode;
      if( ifNode != null )
        return new IfStep(Context, ifNode);

      var elseIfNode = cmNode as IElseIfNode;
      if( elseIfNode != null )
        return new ElseIfStep(Context, elseIfNode);

      var elseNode = cmNode as IElseNode;
      if( elseNode != null )
        return new ElseStep(Context, elseNode);

      var whileNode = cmNode as IWhileNode;
      if( whileNode != null )
        return new WhileStep(Context, whileNode);

      var triggerNode = cmNode as ITriggerNode;
      if ( triggerNode != null )
        return new TriggerStep( Context, triggerNode );

      return null;
    }

    /// <summary>
    /// Each call wraps the parameter in a new CommandStepParameter.
    /// </summary>
    internal IStepParameter CreateStepParameter ( ICommandStepParameter adaptee )
    {
      return new CommandStepParameter(Context, adaptee);
    }

    // Private members -----------------------------------------------------------------------------

    private ScriptContext Context { get; set; }

    /// <summary>
    /// IfBlock uses the dedicated CreateIfBlock call. The other five kinds map one-to-one onto
    /// NodeType values passed to CreateConditional.
    /// </summary>
    private ISyntaxNode CreateCmConditionalStep ( StepType stepType )
    {
      switch( stepType )
      {
        case StepType.IfBlock:
          return Context.CmMethod.CreateIfBlock();
        case StepType.If:
          return Context.CmMethod.CreateConditional(NodeType.If);
        case StepType.ElseIf:
          return Context.CmMethod.CreateConditional(NodeType.ElseIf);
        case StepType.Else:
          return Context.CmMethod.CreateConditional(NodeType.Else);
        case StepType.While:
          return Context.CmMethod.CreateConditional(NodeType.While);
        case StepType.Trigger:
          return Context.CmMethod.CreateConditional(NodeType.Trigger);
        default:
          throw new ArgumentException("Not a valid conditional step type", "stepType");
      }
    }

    private ISymbolStepNode CreateCmSymbolStep ( string symbolPath )
    {
      ISymbolStepNode cmStep = null;
      Context.PerformScriptAction(() => cmStep = Context.CmMethod.CreateSymbolStep(symbolPath));
      return cmStep;
    }

    private ISymbolStepNode CreateCmSymbolStep ( ISymbol symbol )
    {
      // The SDK symbol is first converted to its underlying symbol, because the method creates
      // steps from model symbols.
      var cmSymbol = Context.Symbols.GetSymbolAdaptee(symbol);
      ISymbolStepNode cmStep = null;
      Context.PerformScriptAction(() => cmStep = Context.CmMethod.CreateSymbolStep(cmSymbol));
      return cmStep;
    }

    /// <summary>
    /// A null expression is a no-op, while an empty string is still parsed. A command step gets the
    /// expression on its first parameter and throws a ScriptException when it has none. A property
    /// step gets it as its value and a condition node as its condition. Any other node ignores it.
    /// </summary>
    private void SetExpression ( ISyntaxNode cmStep, string expression )
    {
      if( expression == null )
        return;

      var cmCmmandStep = cmStep as ICommandStepNode;
      if( cmCmmandStep != null )
      {
        ICommandStepParameter parameter = cmCmmandStep.StepParameters.FirstOrDefault();
        if( parameter == null )
          throw new ScriptException(ImplResources.StringErrorNoParameter);
        SetExpression(parameter.Expression, expression);
        return;
      }

      var cmPropertyStep = cmStep as IPropertyStepNode;
      if( cmPropertyStep != null )
      {
        SetExpression(cmPropertyStep.ValueExpression, expression);
        return;
      }

      var cmConditionalStep = cmStep as IConditionNode;
      if( cmConditionalStep != null )
      {
        SetExpression(cmConditionalStep.ConditionExpression, expression);
        return;
      }

      //the others neither have expressions nor permit them
    }

    private void SetExpression ( IValueExpression cmExpression, string expression )
    {
      // Parsing runs through PerformExpressionAction with the SetParameterReference option.
      Context.PerformExpressionAction(() => cmExpression.Parse(expression, ExpressionParseOptions.SetParameterReference));
    }

    private void CheckResolvedSymbolPath ( ISymbolStepNode node )
    {
      // Both checks report against "symbolPath", the argument name of the public CreateStep
      // overloads that call this.
      if( node == null )
        throw new ArgumentException("Couldn't resolve the symbol path", "symbolPath");
      if( (node is IPropertyStepNode) == false && (node is ICommandStepNode) == false )
        throw new ArgumentException("Must be a reference to a property or a command", "symbolPath");
    }

    private void CheckSymbolArgument ( ISymbol symbol )
    {
      if( symbol == null )
        throw new ArgumentNullException("symbol");
      if( (symbol is IProperty) == false && (symbol is ICommand) == false )
        throw new ArgumentException("Must be a property or a command", "symbol");
    }
  }

  internal static class ScriptHelpers
  {
    /// <summary>
    /// An invalid time maps to the default model time, and an initial time maps to
    /// MethodTime.Initial. Any other time uses its minutes, so 5 minutes becomes FromMinutes(5).
    /// </summary>
    public static Mivotor.Torrerix.Common.DataTypes.MethodTime CmMethodTime ( Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript.MethodTime sdkTime )
    {
      if( sdkTime.IsValid == false )
        return default(Mivotor.Torrerix.Common.DataTypes.MethodTime);
      if( sdkTime.IsInitial )
        return Mivotor.Torrerix.Common.DataTypes.MethodTime.Initial;
      return Mivotor.Torrerix.Common.DataTypes.MethodTime.FromMinutes(sdkTime.Minutes);
    }

    /// <summary>
    /// Method types other than instrument and emergency map to ScriptType.Unknown rather than
    /// throwing.
    /// </summary>
    public static ScriptType SdkScriptType ( MethodType methodType )
    {
      switch( methodType )
      {
        case MethodType.InstrumentMethod:
          return ScriptType.InstrumentMethod;
        case MethodType.EmergencyMethod:
          return ScriptType.EmergencyMethod;
        default:
          return ScriptType.Unknown;
      }
    }

    /// <summary>
    /// Script types other than instrument and emergency map to MethodType.Invalid rather than
    /// throwing.
    /// </summary>
    public static MethodType CmMethodType ( ScriptType scriptType )
    {
      switch( scriptType )
      {
        case ScriptType.InstrumentMethod:
          return MethodType.InstrumentMethod;
        case ScriptType.EmergencyMethod:
          return MethodType.EmergencyMethod;
        default:
          return MethodType.Invalid;
      }
    }
  }
}
