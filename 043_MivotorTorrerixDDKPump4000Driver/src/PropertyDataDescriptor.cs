using System;
using System.ComponentModel;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  /// <summary>
  /// Implementation of PropertyDescriptor to be used in Custom Type Descriptor.
  /// It supports single property and defines the methods used to get and set
  /// value of the property.
  /// </summary>
  public class PropertyDataDescriptor : PropertyDescriptor
  {
    /// <summary>
    /// PropertyDataDescriptor constructor.
    /// </summary>
    /// <param name="propertyType">Type of property.</param>
    /// <param name="componentType">Type of object that associates this property.</param>
    /// <param name="name">Name of the property.</param>
    /// <param name="attrs">Attributes attached to this property.</param>
    public PropertyDataDescriptor(Type propertyType, Type componentType, string name, Attribute[] attrs)
      : base(name, attrs)
    {
      // Holds no value itself; every access looks the property up by name in the repository passed
      // as the component.
      m_ComponentType = componentType;
      m_PropertyType = propertyType;
    }

    #region Overrides of PropertyDescriptor

    /// <see cref="PropertyDescriptor.ComponentType"/>
    public override Type ComponentType
    {
      get { return m_ComponentType; }
    }

    /// <see cref="PropertyDescriptor.IsReadOnly"/>
    public override bool IsReadOnly
    {
      // Always false, so the grid's read-only state comes only from the ReadOnlyAttribute in the
      // attribute list.
      get { return false; }
    }

    /// <see cref="PropertyDescriptor.PropertyType"/>
    public override Type PropertyType
    {
      get { return m_PropertyType; }
    }

    /// <summary>
    /// Indicates whether reset causes the value to be different from default value.
    /// </summary>
    /// <param name="component"></param>
    /// <returns>true if different; false otherwise.</returns>
    public override bool CanResetValue(object component)
    {
      PropertyData propData = FindProperty(component as PropertyRepository);
      if (propData == null)
      {
        // A component of any other type fails in FindProperty before this point, with a different
        // message.
        throw new Exception("Property not found");
      }
      if (propData.DefaultValue == null)
      {
        return false;
      }
      // Compares the value GetValue returns, so a read-only "Type" property compares its resource
      // text with the raw default.
      return !object.Equals(GetValue(component), propData.DefaultValue);
    }

    /// <summary>
    /// Get the value of the property.
    /// </summary>
    /// <param name="component"></param>
    /// <returns>Value of the property object wrapped.</returns>
    public override object GetValue(object component)
    {
      PropertyData prop = FindProperty(component as PropertyRepository);
      if (prop == null)
      {
        throw new Exception(Properties.Resources.PropertyNotFound);
      }

      // For a read-only property named "Type", the resource under value + "Type" is shown instead,
      // e.g. a value of X looks up "XType"; if that key is missing, the raw value is shown. A null
      // value is shown as it is.
      if (prop.Name == "Type" && prop.ReadOnly && prop.Value != null)
      {
        string configType = ConfigResourceManager.GetString(prop.Value.ToString() + "Type");
        if(configType != null)
        {
          return configType;
        }
      }
      // Only the displayed text is replaced; the stored value is left unchanged.
      return prop.Value;
    }

    /// <summary>
    /// Finds the property.
    /// </summary>
    /// <param name="actRepos">The act repos.</param>
    /// <returns></returns>
    private PropertyData FindProperty(PropertyRepository actRepos)
    {
      if(actRepos != null)
      {
        return actRepos.FindProperty(this.Name);
      }
      throw new Exception(Properties.Resources.PropertyRepositoryNullReference);
    }

    /// <summary>
    /// Reset the value.
    /// </summary>
    /// <param name="component"></param>    
    public override void ResetValue(object component)
    {
      PropertyData propertyData = FindProperty(component as PropertyRepository);
      if (propertyData == null)
      {
        throw new Exception(Properties.Resources.PropertyNotFound);
      }
      // Reset goes through SetValue, so it follows the same lookup and null rules.
      SetValue(component, propertyData.DefaultValue);
    }

    /// <summary>
    /// Set the value of the property.
    /// </summary>
    /// <param name="component"></param>
    /// <param name="value"></param>    
    public override void SetValue(object component, object value)
    {
      PropertyData prop = FindProperty(component as PropertyRepository);
      if (prop == null)
      {        
        throw new Exception(Properties.Resources.PropertyNotFound);
      }
      // No type check or conversion; the grid's converter supplies the value.
      prop.Value = value;
    }

    /// <summary>
    /// Indicates whether to serialize the value of the property.
    /// </summary>
    /// <param name="component"></param>
    /// <returns>true if the value is set and differs from the default value; false otherwise.</returns>
    public override bool ShouldSerializeValue(object component)
    {
      PropertyData property = FindProperty(component as PropertyRepository);
      if(property == null)
      {
        throw new Exception(Properties.Resources.PropertyNotFound);
      }

      // No value means nothing to save, whatever the default.
      if ((property.DefaultValue == null) && (property.Value == null))
      {
        return false;
      }
      if (property.Value == null)
      {
        return false;
      }
      // A value that matches its default by Equals is not saved; for a boxed value this compares
      // content, not reference.
      return !(property.Value.Equals(property.DefaultValue));
    }
    #endregion

    #region Private member

    
    private Type m_PropertyType;    
    private Type m_ComponentType;
    #endregion
  }
}
