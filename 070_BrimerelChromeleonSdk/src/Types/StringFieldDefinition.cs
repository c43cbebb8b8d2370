/*
 * Presents a string custom field from the data layer through the SDK field-definition interface.
 * Description, short name and value item type map straight onto the wrapped field. CmType resolves
 * the field's type through TypeCache to its string wrapper.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Brimerel.Torrerix.Sdk.Common;
  using Interfaces.Types;
  using Properties;
  using Mivotor.Torrerix.Data;
  using Interfaces.Common;
  using Utilities;

  internal class StringFieldDefinition : AdapterItem<Mivotor.Torrerix.Data.ICustomField>, IStringFieldDefinition
  {
    public StringFieldDefinition(Mivotor.Torrerix.Data.ICustomField adaptee)
      : base(adaptee)
    {
    }


    public ITypeString CmType
    {
      get
      {
        // Null when the field has no type definition or when the wrapper returned is not a string
        // type.
        return (Adaptee.TypeDefinition != null) ? Adaptee.TypeDefinition.GetSdkWrapper() as ITypeString : null;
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
        // Rejecting Both throws before the wrapped field is touched, so its value item type keeps
        // its previous setting.
        if (value == FieldDefinitionContext.Both)
          throw new ArgumentException(ImplResources.InvalidFieldDefinitionContext);

        Adaptee.ValueItemType = value.GetValueItemType();
      }
    }


    /// <summary>
    /// Kept only on this wrapper and never written to the wrapped field; settable from inside the
    /// assembly alone.
    /// </summary>
    public bool Hidden { get; internal set; }


    #endregion

  }
}
