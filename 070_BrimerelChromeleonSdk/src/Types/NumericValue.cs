/*
 * Wraps a data-layer numeric value for the SDK. Reads pass straight through. Writes go through
 * SetPropertyValue of the notifying base class, which gets an accessor for the current value and a
 * lambda that performs the actual assignment. Validate checks a candidate number against the
 * value's own numeric type and default format info without assigning it. It returns an
 * unknown-error result when the value carries no numeric type.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System.Diagnostics.CodeAnalysis;
  using log4net;
  using Mivotor.Torrerix.Common.DataTypes;
  using Brimerel.Torrerix.Sdk.Common;
  using Brimerel.Torrerix.Sdk.Interfaces.Types;

  internal class NumericValue : NotificationAdapterItem<Mivotor.Torrerix.Common.DataTypes.INumericValue>, Interfaces.Types.INumericValue
  {
    /// <summary>
    /// One logger is shared by all instances; it is only used when validation finds no numeric type
    /// on the wrapped value.
    /// </summary>
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof (NumericValue));

    public NumericValue(Mivotor.Torrerix.Common.DataTypes.INumericValue adaptee)
      : base(adaptee)
    {
    }


    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "We name our types the same way as in the UI")]
    public double? Value
    {
      get { return Adaptee.Value; }
      // The lambda is the only place the wrapped value is written; the base helper decides when to
      // invoke it.
      set { SetPropertyValue(value, () => Value, newValue => Adaptee.Value = newValue); }
    }


    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "We name our types the same way as in the UI")]
    public Interfaces.Types.ITypeNumeric CmType
    {
      get { return Adaptee.TorrerixType != null ? Adaptee.TorrerixType.GetSdkWrapper() as Interfaces.Types.ITypeNumeric : null; }
    }


    public IValidationResult Validate(double? value)
    {
      // TypeNumericHelper needs the data-layer numeric type, not the SDK wrapper that CmType
      // returns, so the cast is taken directly on the adaptee's type.
      var cmType = Adaptee.TorrerixType as Mivotor.Torrerix.Common.DataTypes.ITypeNumeric;

      if (cmType == null)
      {
        s_Logger.Error("Invalid internal type - unable to validate");
        return ValidationResult.FromUnknownError();
      }

      ParseResult result = TypeNumericHelper.CheckValue(cmType, value, Adaptee.DefaultFormatInfo);

      // An incompatible-format-info result is reported to SDK callers as a scaling-factor error;
      // every other result passes through unchanged.
      if (result.Error == ParseError.ErrorIncompatibleFormatInfo)
      {
        result = ParseResult.FromError(ParseError.ErrorScalingFactor);
      }

      return new ValidationResult(result);
    }


    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "We name our types the same way as in the UI")]
    public override string ToString()
    {
      // Formatting is left entirely to the wrapped value.
      return Adaptee.ToString();
    }

  }
}
