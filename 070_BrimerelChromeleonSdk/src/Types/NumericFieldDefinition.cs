/*
 * Presents a numeric custom field from the data layer through the SDK field-definition interface.
 * Description, name and type are read straight from the wrapped field, and only its value item
 * type is ever written. The type is resolved through TypeCache, so repeated reads of the same
 * underlying type return the wrapper cached there.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Brimerel.Torrerix.Sdk.Common;
  using Interfaces.Types;
  using Properties;
  using Mivotor.Torrerix.Data;
  using Brimerel.Torrerix.Sdk.Interfaces.Common;
  using Utilities;

  internal class NumericFieldDefinition : AdapterItem<Mivotor.Torrerix.Data.ICustomField>, INumericFieldDefinition
  {
    public NumericFieldDefinition(Mivotor.Torrerix.Data.ICustomField adaptee)
      : base(adaptee)
    {
    }


    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "We name our types the same way as in the UI")]
    public ITypeNumeric CmType
    {
      get
      {
        // Yields null when the field has no type definition, and also when the wrapper found is
        // not numeric, because the as cast does not throw.
        return (Adaptee.TypeDefinition != null) ? Adaptee.TypeDefinition.GetSdkWrapper() as ITypeNumeric : null;
      }
    }


    #region IFieldDefinition Members


    public string Description
    {
      get { return Adaptee.Description; }
    }


    public string Name
    {
      get { return Adaptee.ShortName; }
    }



    public FieldDefinitionContext Context
    {
      get
      {
        return Adaptee.ValueItemType.TryGetFieldDefinitionContext();
      }
      set
      {
        // Both is rejected before any mapping runs, so the wrapped field's value item type stays
        // unchanged and only single contexts reach it.
        if (value == FieldDefinitionContext.Both)
          throw new ArgumentException(ImplResources.InvalidFieldDefinitionContext);

        Adaptee.ValueItemType = value.GetValueItemType();
      }
    }


    /// <summary>
    /// Not backed by the wrapped field: the flag lives only on this wrapper instance and can be set
    /// only from inside the assembly.
    /// </summary>
    public bool Hidden { get; internal set; }


    #endregion

  }
}
