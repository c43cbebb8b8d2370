using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;

namespace CmHelpers
{
  /// <summary>
  /// Centralize setting of symbol attributes for diagnostic services.
  /// </summary>
  /// <remarks>
  /// Code is similar in many commands. But as attributes represents a
  /// dictionary in future implementation may provide solutions
  /// to solidify symbol definitions better.
  /// </remarks>
	public class AttachCMDiagnosticsAttributes
	{
    private const short CommandAttribute = 320;
    private const short TestNameAttribute = 321;
    private const short ParentCommandAttribute = 322;
    private const short IsOneCallTestAttribute = 323;

    /// <summary>
    /// Start and stop are told apart only by this char value stored under the same command
    /// attribute id.
    /// </summary>
    private const char StartCommand = '\0';
    private const char StopCommand = '\x0001';

    /// <summary>
    /// Marks a symbol as the start command of the named test. canBeScheduled additionally sets the
    /// one-call flag; when false the flag is not written at all.
    /// </summary>
    public static void AddStartCommandAttribute(ISymbol sym, string testName,
      bool canBeScheduled = false)
    {
      if (!(sym is IAttributeDefinition symDef)) return;
      symDef.AddSmall(CommandAttribute, StartCommand);
      symDef.AddString(TestNameAttribute, testName);
      if (canBeScheduled)
        symDef.AddSmall(IsOneCallTestAttribute, '\x0001');
    }


    public static void AddAbortCommandAttribute(ISymbol sym)
    {
      if (!(sym is IAttributeDefinition symDef))
        return;
      symDef.AddSmall(CommandAttribute, StopCommand);
    }


    /// <summary>
    /// command is dereferenced for its name, so it must not be null for a definition symbol.
    /// </summary>
    public static void ParentCommandNameOfProperty(ISymbol sym, ICommand command)
    {
      if (!(sym is IAttributeDefinition symDef))
        return;
      symDef.AddString(ParentCommandAttribute, command.Name);
    }
  }
}
