/*
 * Wraps a data-layer string value for the SDK. Reads pass straight through, and writes go through
 * the notifying base's SetPropertyValue. CmType resolves the value's data-layer type to its SDK
 * string wrapper via TypeCache. Validate tries to parse a candidate string against that type and
 * the value's default format info, leaving the stored value unchanged.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System.Diagnostics.CodeAnalysis;
  using log4net;
  using Mivotor.Torrerix.Common.DataTypes;
  using Brimerel.Torrerix.Sdk.Common;
  using Brimerel.Torrerix.Sdk.Interfaces.Types;

  internal class StringValue : NotificationAdapterItem<Mivotor.Torrerix.Common.DataTypes.IStringValue>, Interfaces.Types.IStringValue
  {
    /// <summary>
    /// Shared by all instances; only logs when no string type can be found for validation.
    /// </summary>
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof (StringValue));

    public StringValue(Mivotor.Torrerix.Common.DataTypes.IStringValue adaptee)
      : base(adaptee)
    {
    }


    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "We name our types the same way as in the UI")]
    public string Value
    {
      get { return Adaptee.Value; }
      // The lambda does the assignment to the wrapped value; the base helper decides when to
      // invoke it.
      set { SetPropertyValue(value, () => Value, newValue => Adaptee.Value = newValue); }
    }


    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "We name our types the same way as in the UI")]
    public Interfaces.Types.ITypeString CmType
    {
      get { return Adaptee.TorrerixType != null ? Adaptee.TorrerixType.GetSdkWrapper() as Interfaces.Types.ITypeString : null; }
    }


    public IValidationResult Validate(string value)
    {
      // Parsing needs the data-layer string type; a value whose type is missing or of another kind
      // gets an unknown-error result.
      var cmType = Adaptee.TorrerixType as Mivotor.Torrerix.Common.DataTypes.ITypeString;

      if (cmType == null)
      {
        s_Logger.Error("Invalid internal type - unable to validate");
        return ValidationResult.FromUnknownError();
      }

      string dummy;
      // The parsed output is ignored because only the ParseResult matters. Unlike numeric and date
      // validation, no error code is remapped here.
      ParseResult result = TypeStringHelper.TryParse(cmType, value, out dummy, Adaptee.DefaultFormatInfo);

      return new ValidationResult(result);
    }


    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "We name our types the same way as in the UI")]
    public override string ToString()
    {
      return Adaptee.ToString();
    }

  }
}
