/*
 * Wraps a data-layer custom field value that holds a string, so the SDK can read, write, validate
 * and format it. Reads and writes reach the text through the adaptee's IStringValue and throw
 * SdkException when the stored value is of another kind. The definition is asked first from the
 * host given at construction, by the field's short name; otherwise it is built from the adaptee's
 * custom field and kept. Validate walks from that definition to the SDK type wrapper and down to
 * the data-layer string type, returning an unknown-error result at the first missing link.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System.Diagnostics.CodeAnalysis;
  using log4net;
  using Brimerel.Torrerix.Sdk.Common;
  using Brimerel.Torrerix.Sdk.Interfaces.Types;
  using Brimerel.Torrerix.Sdk.Interfaces.Common;
  using Mivotor.Torrerix.Data;
  using Mivotor.Torrerix.Common.DataTypes;
  using Utilities;
  using Brimerel.Torrerix.Sdk.Properties;
  using Brimerel.Torrerix.Sdk.Data;

  internal class StringCustomField : NotificationAdapterItem<ICustomFieldValue>, IStringCustomField
  {
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof (StringCustomField));
    /// <summary>
    /// Definition built from the adaptee's custom field; reused only while the host supplies none.
    /// </summary>
    private IFieldDefinition m_FieldDefinitionAdapter;
    /// <summary>
    /// May be null, in which case the host lookup is skipped and the adaptee's own definition is
    /// always used.
    /// </summary>
    private readonly ISupportCustomFields m_SupportCustomFields;

 
    public StringCustomField(ISupportCustomFields supportCustomFields, ICustomFieldValue adaptee)
      : base(adaptee)
    {
      m_SupportCustomFields = supportCustomFields;
    }


    public string Value
    {
      get
      {
        Mivotor.Torrerix.Common.DataTypes.IStringValue stringValue = Adaptee.Value as Mivotor.Torrerix.Common.DataTypes.IStringValue;
        if (stringValue == null)
        {
          throw new SdkException(ImplResources.InternalError);
        }

        return stringValue.Value;
      }
      set
      {
        // The write lambda re-checks the stored value's kind when it runs, so a non-string value
        // surfaces as SdkException during assignment rather than before it.
        SetPropertyValue(value, () => Value,
                         newValue =>
                           {
                             Mivotor.Torrerix.Common.DataTypes.IStringValue val = Adaptee.Value as Mivotor.Torrerix.Common.DataTypes.IStringValue;
                             if (val == null)
                             {
                               throw new SdkException(ImplResources.InternalError);
                             }
                             val.Value = value;
                           });
      }
    }


    public IValidationResult Validate(string value)
    {
      // Goes through Definition, so whenever the host supplies a definition, validation follows
      // the host's rules rather than the adaptee's.
      var stringFieldDefinition = Definition as IStringFieldDefinition;
      if (stringFieldDefinition == null)
      {
        s_Logger.Error("Wrong field definition - unable to validate");
        return ValidationResult.FromUnknownError();
      }
      // The type must also be an ITypeAdapter to reach the data-layer type beneath it; wrappers
      // handed out by TypeCache are stored as ITypeAdapter.
      var cmType = stringFieldDefinition.CmType as ITypeAdapter;

      if (cmType == null)
      {
        s_Logger.Error("No type adapter - unable to validate");
        return ValidationResult.FromUnknownError();
      }

      var typeString = cmType.Adaptee as Mivotor.Torrerix.Common.DataTypes.ITypeString;
      if (typeString == null)
      {
        s_Logger.Error("Invalid internal type - unable to validate");
        return ValidationResult.FromUnknownError();
      }

      // The stored value is needed here only for its default format info, which the parser uses
      // for the candidate string.
      Mivotor.Torrerix.Common.DataTypes.IStringValue lowLevelValue = Adaptee.Value as Mivotor.Torrerix.Common.DataTypes.IStringValue;
      if (lowLevelValue == null)
      {
        s_Logger.Error("Invalid internal value - unable to validate");
        return ValidationResult.FromUnknownError();
      }

      string parsedValue;
      // The parsed string is discarded; only the parse result becomes the validation result.
      ParseResult result = TypeStringHelper.TryParse(typeString, value, out parsedValue, lowLevelValue.DefaultFormatInfo);

      return new ValidationResult(result);
    }


    public IFieldDefinition Definition
    {
      get
      {
        // The definition may change depending on host.
        // We will try to see if we get a new one from the host
        // If the host fails to create one for us, the one in the adaptee will be used.
        if(m_SupportCustomFields != null)
        {
          // Clearing the kept adapter on every host-backed read means that, if the host returns
          // nothing, the fallback below rebuilds it from the adaptee instead of reusing an older
          // one.
          m_FieldDefinitionAdapter = null;
          IFieldDefinition newdef = m_SupportCustomFields.GetFieldDefinition(Adaptee.CustomField.ShortName);
          if(newdef != null)
          {
            return newdef;
          }
        }
        if (m_FieldDefinitionAdapter == null)
        {
          // Built once and reused across reads while no host definition takes its place.
          m_FieldDefinitionAdapter = Adaptee.CustomField.GenerateAdapter();
        }
        return m_FieldDefinitionAdapter;
      }
    }


    public override string ToString()
    {
      // Both the custom field and the stored value are needed for string formatting; if either is
      // missing, the base text is returned.
      if (Adaptee.CustomField != null && Adaptee.Value != null)
      {
        var typeString = Adaptee.CustomField.TypeDefinition as Mivotor.Torrerix.Common.DataTypes.ITypeString;

        // Custom fields whose type is not a string type fall through to the base ToString.
        if (typeString != null)
          return TypeStringHelper.ToString(typeString, Value, Adaptee.Value.DefaultFormatInfo);
      }
      return base.ToString();
    }

  }
}
