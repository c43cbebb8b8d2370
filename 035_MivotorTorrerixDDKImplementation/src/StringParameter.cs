using System;

using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // Note: The public methods defined in this class are published as a part of the public API of the product in the DDK programming
  // guide and the API documentation. Follow the process to update the API if you change any public signatures (update the API document).
  // Changes to internal and private methods also require this process since the API document is the contract between the product teams.

  /// <summary>
  /// String parameter for device Method
  /// </summary>
  public class StringParameter : Parameter, IStringParameter
  {
    /// <summary>
    /// Data type of the symbol
    /// </summary>
    public new ITypeString DataType { get { return SymType as ITypeString; } }

    /// <summary>
    /// Type of the symbol
    /// </summary>
    public override SymbolType Type { get { return SymbolType.StringParameter; } }

    /// <summary>
    /// Created only inside the DDK; the type passed in is expected to be an ITypeString, or
    /// DataType returns null.
    /// </summary>
    internal StringParameter(int index, string name, string helpText, Symbol owner, IType type)
      : base(index, name, helpText, owner, type)
    {
    }

    /// <summary>
    /// Wraps the raw parameter string without checking it against the string type's length.
    /// </summary>
    internal override IParameterValue ParameterValue(string parameterString)
    {
      return new StringParameterValue(this, parameterString);
    }
  }
}
