using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{	
	/// <summary>
	/// To support a list of Property objects .
	/// Implements the custom type descriptor for the list of Property objects.
	/// </summary>
	public class PropertyRepository : ICustomTypeDescriptor
  {
    #region Constructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public PropertyRepository()
    {
      m_PropertyList = new List<PropertyData>();
    }
    #endregion

    #region Properties

    /// <summary>
    /// The properties in the repository.
    /// </summary>
    public List<PropertyData> Properties
    {
      // The live list, not a copy, so changes by the caller show up in the next GetProperties
      // call.
      get { return m_PropertyList; }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Searches for the given property.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>Reference to PropertyData if found, otherwise the null reference.</returns>
    public PropertyData FindProperty(string propertyName)
    {
      // A linear scan that returns the first exact, case-sensitive match, so of two entries with
      // one name the later one is never found; a null name throws.
      foreach (PropertyData propData in m_PropertyList)
      {
        if (propertyName.Equals(propData.Name))
        {
          return propData;
        }
      }
      return null;
    }
    #endregion

    #region Implementation of ICustomTypeDescriptor

    /// <see cref="ICustomTypeDescriptor.GetAttributes"/>
    AttributeCollection ICustomTypeDescriptor.GetAttributes()
    {
      return TypeDescriptor.GetAttributes(this, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetClassName"/>
    string ICustomTypeDescriptor.GetClassName()
    {
      return TypeDescriptor.GetClassName(this, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetComponentName"/>
    string ICustomTypeDescriptor.GetComponentName()
    {
      return TypeDescriptor.GetComponentName(this, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetConverter"/>
    TypeConverter ICustomTypeDescriptor.GetConverter()
    {
      return TypeDescriptor.GetConverter(this, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetDefaultEvent"/>
    EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
    {
      return TypeDescriptor.GetDefaultEvent(this, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetDefaultProperty"/>
    PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
    {
      // Takes the first entry as the default property; an empty repository has none.
      if (m_PropertyList.Count == 0)
      {
        return null;
      }
      return new PropertyDataDescriptor(Type.GetType(m_PropertyList[0].TypeName), typeof(PropertyRepository), m_PropertyList[0].Name, m_PropertyList[0].Attributes);
    }

    /// <see cref="ICustomTypeDescriptor.GetEditor"/>
    object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
    {
      return TypeDescriptor.GetEditor(this, editorBaseType, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetEvents"/>
    EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
    {
      return TypeDescriptor.GetEvents(this, attributes, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetEvents"/>
    EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
    {
      return TypeDescriptor.GetEvents(this, true);
    }

    /// <see cref="ICustomTypeDescriptor.GetProperties(Attribute[])"/>
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
    {
      ArrayList arrayPropDesc = new ArrayList();
      // Builds a new descriptor for every entry on each call, in list order; the attributes passed
      // in are not used to filter.
      foreach (PropertyData simpleData in m_PropertyList)
      {
        ArrayList attr = new ArrayList();
        if (simpleData.Description != null)
        {
          attr.Add(new System.ComponentModel.DescriptionAttribute(simpleData.Description));
        }
        if (simpleData.Attributes != null)
        {
          attr.AddRange(simpleData.Attributes);
        }
        // Always added last, so the ReadOnly flag overrides any read-only attribute supplied
        // through Attributes.
        attr.Add(new System.ComponentModel.ReadOnlyAttribute(simpleData.ReadOnly));

        System.Attribute[] attrs = (System.Attribute[])attr.ToArray(typeof(System.Attribute));
        PropertyDataDescriptor desc = new PropertyDataDescriptor(Type.GetType(simpleData.TypeName), typeof(PropertyRepository), simpleData.Name, attrs);
        arrayPropDesc.Add(desc);
      }
      return new PropertyDescriptorCollection((PropertyDescriptor[])arrayPropDesc.ToArray(typeof(PropertyDescriptor)));
    }

    /// <see cref="ICustomTypeDescriptor.GetProperties()"/>
    PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
    {
      return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
    }

    /// <see cref="ICustomTypeDescriptor.GetPropertyOwner"/>
    object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
    {
      // The repository itself is passed as the component to every descriptor, which is how each
      // one finds its PropertyData.
      return this;
    }
    #endregion

    #region Private member

    private List<PropertyData> m_PropertyList;
    #endregion
  }
}
